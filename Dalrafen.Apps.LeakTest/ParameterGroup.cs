/*
 * Holds one leak test's settings: wait and test times, an internal-pressure flag, unit, pressure
 * type and a set point rounded to the controller's decimal count.
 */
using System;
using BradaTia.Pressure;
using BradaTia.Instrument.Controllers;

namespace Dalrafen.Apps.LeakTest
{
	public class ParameterGroup
	{
        public ParameterGroup()
        {
            // Decimals is read once here from the controller, so later controller changes don't
            // reach this group.
            this.decimals = Controller.Entity.Decimals;
        }
    
        private int waitTime = 0;
		public int WaitTime
		{
			get { return waitTime; }
			set { waitTime = value; }
		}

        private int testTime = 0;
		public int TestTime
		{
			get { return testTime; }
			set { testTime = value; }
		}

		private bool isInternelPressure;
		public bool IsInternelPressure
		{
			get { return isInternelPressure; }
			set { isInternelPressure = value; }
		}

		private int decimals;
		public int Decimals
		{
			get { return decimals; }
			set { decimals = value; }
		}

		private float setPoint;
		public float SetPoint
		{
			get { return setPoint; }
			// Rounded on assignment, so with Decimals 2 a value of 1.236 is stored as 1.24;
			// changing Decimals afterwards leaves the stored value unchanged.
			set { setPoint = (float)Math.Round(value, decimals); }
		}

		private PressureUnit unit;
		public PressureUnit Unit
		{
			get { return unit; }
			set { unit = value; }
		}

		private PressureType pressureType;
		public PressureType PressureType
		{
			get { return pressureType; }
			set { pressureType = value; }
		}

		public ParameterGroup Clone()
		{
			// MemberwiseClone makes a shallow field-by-field copy.
			return (ParameterGroup)MemberwiseClone();
		}
	}
}
