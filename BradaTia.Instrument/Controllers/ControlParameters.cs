/*
 * Holds the controller's control parameters and persists them through the iProfile base in
 * ControlParameters.config under the startup path. Properties marked iProfileBinding are the
 * persisted ones. Pressure values are kept in kPa: SlewRate and AutoVentPressure convert to and
 * from Controller.Entity's current unit on every access, while their kPa twins are bound to the
 * file. Telegram packs a fixed sequence of these values into a byte array.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BradaTia.Profile;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;

namespace BradaTia.Instrument.Controllers
{
	public class ControlParameters : iProfile
	{
		#region #Field
		/// <summary>
		/// Defaults. Fields ending in _kpa hold kilopascals.
		/// </summary>
		private float slewRate_kpa = 100.0f;
		private float autoVentPressure_kpa = 100.0f;
		private float hpGasLimitPressure_kpa = 800.0f;
		private float volume = 0.1f;
		private bool isRecontrol = true;
		private bool isAutoZero = false;
		private PressureType mode = PressureType.Gauge;
		/// <summary>
		/// Stability and stabilityOptimize both exist, but Telegram sends only one of them, chosen
		/// by isStabilityOptimize.
		/// </summary>
		private float stability = 0.005f;
		private bool isStabilityOptimize = true;
		private float stabilityOptimize = 0.005f;
		private SlewType slewType = SlewType.Max;
		#endregion

		#region #Constructor
		public ControlParameters()
			: base(string.Format("{0}\\Profile\\ControlParameters.config", ApplicationEx.StartupPath))
		{
		}
		#endregion

		#region #Property
		#region >public float SlewRate
		public float SlewRate
		{
			// The getter and setter convert on every call, so a change to the controller's unit
			// changes what this reads without touching the stored kPa value.
			get { return (float)PressureUnits.ConvertFromKPa((double)slewRate_kpa, Controller.Entity.PressureUnit); }
			set { slewRate_kpa = (float)PressureUnits.ConverttoKPa(value, Controller.Entity.PressureUnit); }
		}

		/// <summary>
		/// This kPa form is the one bound to the profile, so the file never depends on the display
		/// unit.
		/// </summary>
		[iProfileBinding]
		public float SlewRatekPa
		{
			get { return slewRate_kpa; }
			set { slewRate_kpa = value; }
		}
		#endregion

		#region >public float AutoVentPressure
		public float AutoVentPressure
		{
			get { return (float)PressureUnits.ConvertFromKPa((double)autoVentPressure_kpa, Controller.Entity.PressureUnit); }
			set { autoVentPressure_kpa = (float)PressureUnits.ConverttoKPa(value, Controller.Entity.PressureUnit); }
		}

		[iProfileBinding]
		public float AutoVentPressurekPa
		{
			get { return autoVentPressure_kpa; }
			set { autoVentPressure_kpa = value; }
		}
		#endregion

		#region >public float HpGasLimitPressure_kpa
		/// <summary>
		/// Unlike slew rate and auto vent, this value has no unit-converted counterpart and is
		/// always in kPa.
		/// </summary>
		[iProfileBinding]
		public float HpGasLimitPressure_kpa
		{
			get { return hpGasLimitPressure_kpa; }
			set { hpGasLimitPressure_kpa = value; }
		}
		#endregion

		#region >public float Volume
		[iProfileBinding]
		public float Volume
		{
			get { return volume; }
			set { volume = value; }
		}
		#endregion

		#region >public bool IsRecontrol
		[iProfileBinding]
		public bool IsRecontrol
		{
			get { return isRecontrol; }
			set { isRecontrol = value; }
		}
		#endregion

		#region >public bool IsAutoZero
		[iProfileBinding]
		public bool IsAutoZero
		{
			get { return isAutoZero; }
			set { isAutoZero = value; }
		}
		#endregion

		#region >public PressureType PressureType
		[iProfileBinding]
		public PressureType PressureType
		{
			get { return mode; }
			set { mode = value; }
		}
		#endregion

		#region >public float Stability
		[iProfileBinding]
		public float Stability
		{
			get { return stability; }
			set { stability = value; }
		}
		#endregion

		#region >public bool IsStabilityOptimize
		[iProfileBinding]
		public bool IsStabilityOptimize
		{
			get { return isStabilityOptimize; }
			set { isStabilityOptimize = value; }
		}
		#endregion

		#region >public float StabilityOptimize
		[iProfileBinding]
		public float StabilityOptimize
		{
			get { return stabilityOptimize; }
			set { stabilityOptimize = value; }
		}
		#endregion

		#region >public SlewType SlewType
		[iProfileBinding]
		public SlewType SlewType
		{
			get { return slewType; }
			set { slewType = value; }
		}
		#endregion
		#endregion

		#region #Method
		#region >public byte[] Telegram
		/// <summary>
		/// The order is fixed: slew rate (kPa), auto-vent pressure (kPa), auto-zero byte,
		/// pressure-type byte, stability value, slew-type byte, HP gas limit (kPa), volume.
		/// IsRecontrol is not included.
		/// </summary>
		public byte[] Telegram
		{
			get
			{
				byte[] bytes = null;
				List<byte> telegram = new List<byte>();

				bytes = DataConverter.GetBytes(slewRate_kpa);
				telegram.AddRange(bytes);

				bytes = DataConverter.GetBytes(autoVentPressure_kpa);
				telegram.AddRange(bytes);

				// Booleans and enums each take a single byte. Auto-zero is sent as 1 or 0.
				telegram.Add(IsAutoZero ? (byte)1 : (byte)0);
				telegram.Add((byte)PressureType);

				// If IsStabilityOptimize is true, StabilityOptimize is sent; otherwise Stability
				// is sent.
				bytes = DataConverter.GetBytes(IsStabilityOptimize ? StabilityOptimize : Stability);
				telegram.AddRange(bytes);

				telegram.Add((byte)slewType);

				bytes = DataConverter.GetBytes(hpGasLimitPressure_kpa);
				telegram.AddRange(bytes);

				bytes = DataConverter.GetBytes(volume);
				telegram.AddRange(bytes);

				return telegram.ToArray();
			}
		}
		#endregion
		#endregion
	}
}
