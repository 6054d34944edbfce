/*
 * Stores lower and upper setpoint limits in kPa with an enabled flag. Lower and Upper convert to
 * and from the instrument's current pressure unit on each access, so the stored limits stay the
 * same when that unit changes.
 */
using BradaTia.Pressure;

namespace BradaTia.Instrument.Controllers
{
	public struct SetpointLimits
	{
		bool enabled;
		float lower_kPa, upper_kPa;
		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}
		public float LowerkPa {
			get { return lower_kPa; }
			set { lower_kPa = value; }
		}
		public float Lower {
			get { return (float)PressureUnits.ConvertFromKPa(lower_kPa, Controller.Entity.PressureUnit); }
			set { lower_kPa = (float)PressureUnits.ConverttoKPa(value, Controller.Entity.PressureUnit); }
		}
		public float UpperkPa {
			get { return upper_kPa; }
			set { upper_kPa = value; }
		}
		public float Upper {
			get { return (float)PressureUnits.ConvertFromKPa(upper_kPa, Controller.Entity.PressureUnit); }
			set { upper_kPa = (float)PressureUnits.ConverttoKPa(value, Controller.Entity.PressureUnit); }
		}
	}
}
