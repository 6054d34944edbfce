/*
 * Turns a head-correction setting, stored in pascals and copied from a Head, into a pressure
 * value; Pressure gives it in the instrument's current unit and GetCorrectedValueKpa gives it in
 * kPa, both reading live state through Controller.Entity. In booster driving, or when valueType is
 * not 0, the correction is just converted. Otherwise it is scaled by the measured absolute
 * pressure over 101.325 kPa, and for gauge readings a head pressure from atmosphere, height and
 * gravity is then subtracted.
 */
using BradaTia.Pressure;

namespace BradaTia.Instrument.Controllers
{
	public class HeadCorrection
	{
		bool enabled = false;
		int valueType = 0;
		double correction;
		double gravity;
		double height;
		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}
		public double Correction {
			get { return correction; }
			set { correction = value; }
		}
		double ATM_hpa {
			get { return Controller.Entity.AtmospherehPa; }
		}
		public float Pressure {
			get {
				float ret = (float)PressureUnits.Convert(correction, PressureUnits.GetUnitByName("Pa"), Controller.Entity.PressureUnit);
				if (Controller.Entity.Driving == Drivings.Booster) return ret;
				else {
					if(valueType == 0) {
						float pressure = Controller.Entity.Livedata.Pressure;
						if(Controller.Entity.IsAbsoluteZeroing) pressure += Controller.Entity.ControllingModule.AbsoluteZeroOffset;
						pressure = (float)PressureUnits.ConvertFromKPa(pressure, Controller.Entity.PressureUnit);
						float atm1013 = (float)PressureUnits.ConvertFromKPa(101.325, Controller.Entity.PressureUnit);
						// Example: 202.65 kPa absolute with a 1000 Pa correction gives 202.65 × 1
						// / 101.325 = 2 kPa.
						if(Controller.Entity.PressureType == PressureType.Absolute) return (float)(pressure * ret / atm1013);
						else {
							pressure += Controller.Entity.Atmosphere;
							// A gauge reading below minus atmosphere would make the scaled result
							// negative, so the absolute pressure is held at zero.
							if(pressure < 0) {
								pressure = 0;
							}
							// The head-pressure result is multiplied by 0.1 before being treated
							// as kPa.
							return (float)(pressure * ret / atm1013 - (float)PressureUnits.ConvertFromKPa(ReferenceATMHeightFactor.GetHeadPressure(ATM_hpa, height, gravity) * 0.1, Controller.Entity.PressureUnit));
						}
					} else {
						return ret;
					}
				}
			}
		}
		public HeadCorrection()
		{
		}
		public HeadCorrection(Head head)
		{
			enabled = head.Enabled;
			valueType = head.ValueType;
			correction = head.Correction;
			gravity = head.GravityInMe;
			height = head.HeightInMe;
		}
		public float GetCorrectedValueKpa(float pressure)
		{
			float ret = (float)PressureUnits.ConverttoKPa(correction, PressureUnits.GetUnitByName("Pa"));			
			// The caller passes pressure in the current display unit, not in kPa.
			pressure = (float)PressureUnits.ConverttoKPa(pressure, Controller.Entity.PressureUnit);
			if (Controller.Entity.Driving == Drivings.Booster) return ret;
			else {
				if (valueType == 0) {
					//Corrected KPa = Setpoint * Receive pressure KPa	 / 101.325
					float atm1013 = 101.325f;
					if (Controller.Entity.PressureType == PressureType.Absolute) return pressure * ret / atm1013;
					else {
						pressure += Controller.Entity.AtmospherekPa;
						if (pressure < 0) {
							pressure = 0;
						}
						return (float)(pressure * ret / atm1013 - ReferenceATMHeightFactor.GetHeadPressure(ATM_hpa, height, gravity) * 0.1);
					}
				} else {
					return ret;
				}
			}
		}
	}
}
