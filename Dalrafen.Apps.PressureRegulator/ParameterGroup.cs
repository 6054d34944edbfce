/*
 * Holds one pressure range's test settings and readings. It builds an up-then-down list of
 * setpoints and computes errors as percentages of the span. When the unit or pressure type
 * changes, it rescales the stored values. GetPoints must run first: it sizes the setpoint,
 * standard and indicator arrays that callers fill and that CalculateErrors reads. ConvertUnit and
 * ConvertType rewrite the values in place, then save the range and setpoints to a profile file
 * whose section depends on the group name.
 */
using System;

using BradaTia.Instrument.Controllers;
using BradaTia.Profile;
using BradaTia.Pressure;
using BradaTia.Resources;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.PressureRegulator
{
    public class ParameterGroup
    {
        public ParameterGroup()
        {
        }
        /// <summary>
        /// When true, CalculateErrors zeroes every point whose setpoint is at or above
        /// SafetyValveOpenThreshold.
        /// </summary>
        private bool isSafetyValveOpened= false;

        public bool IsSafetyValveOpened
        {
            get { return isSafetyValveOpened; }
            set { isSafetyValveOpened = value; }
        }
        private bool isSafetyValveFoundMannual = false;

        public bool IsSafetyValveFoundMannual
        {
            get { return isSafetyValveFoundMannual; }
            set { isSafetyValveFoundMannual = value; }
        }
        /// <summary>
        /// Compared with each setpoint using &gt;=, so it must be in the group's current unit and
        /// type. Neither ConvertUnit nor ConvertType rescales it.
        /// </summary>
        private double safetyValveOpenThreshold;

        public double SafetyValveOpenThreshold
        {
            get { return safetyValveOpenThreshold; }
            set { safetyValveOpenThreshold = value; }
        }
        private bool isCheckSaftyValveEnable = false;

        /// <summary>
        /// 是否开启超压检查
        /// </summary>
        public bool IsCheckSaftyValveEnable
        {
            get { return isCheckSaftyValveEnable; }
            set { isCheckSaftyValveEnable = value; }
        }

        /// <summary>
        /// Points per direction. The setpoint, standard and indicator arrays hold 2 × point
        /// entries, ascending then descending.
        /// </summary>
        private int point;
        private float lower;
        private float upper;
        private PressureUnit unit;
        private PressureType type;

        private float[] setpoint;
        private float[] indicator;
        /// <summary>
        /// Indicator corrected by how far the standard strayed from the setpoint; filled only by
        /// CalculateErrors.
        /// </summary>
        private float[] modifiedIndicator;
        private float[] standard;

        private string name;
        private float indicatorError;
        private float[] calculatedIndicatorError;
        private float maxCalculatedIndicatorError;
        private float hysteresisError;

        private float[] calculatedHysteresisError;
        private float maxCalculatedHysteresisError;


        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public float IndicatorError
        {
            get { return indicatorError; }
            set { indicatorError = value; }
        }
        public float[] CalculatedIndicatorError
        {
            get { return calculatedIndicatorError; }
        }
        public float MaxCalculatedIndicatorError
        {
            get { return maxCalculatedIndicatorError; }
        }
        public float HysteresisError
        {
            get { return hysteresisError; }
            set { hysteresisError = value; }
        }
        public float[] CalculatedHysteresisError
        {
            get { return calculatedHysteresisError; }
        }
        public float MaxCalculatedHysteresisError
        {
            get { return maxCalculatedHysteresisError; }
        }
        public int Point {
            get { return point; }
            set { point = value; }
        }
        public float Lower
        {
            get { return lower; }
            // Rounded to the controller's decimal count on assignment. GetPoints and the convert
            // methods write the field directly and do their own rounding.
            set { lower = (float)Math.Round(value, Controller.Entity.Decimals); }
        }
        public float Upper
        {
            get { return upper; }
            set { upper = (float)Math.Round(value, Controller.Entity.Decimals); }
        }

        public PressureUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        public PressureType Type
        {
            get { return type; }
            set { type = value; }
        }
        
        public float[] Setpoint
        {
            get { return setpoint; }
        }
        public float[] Indicator
        {
            get { return indicator; }
        }
        public float[] ModifiedIndicator
        {
            get { return modifiedIndicator; }
        }
        public float[] Standard
        {
            get { return standard; }
        }
        
        public void GetPoints()
        {
            int decimals = Controller.Entity.Decimals;
            setpoint = new float[this.point * 2];
            // Both ends of the sweep are lower, and the middle pair (indices point−1 and point)
            // are upper, so the upper value is visited twice.
            setpoint[0] = setpoint[setpoint.Length - 1] = lower;
            setpoint[point - 1] = setpoint[point] = upper;
            // Example: point = 3, lower 0, upper 10 gives increment 5 and setpoints 0, 5, 10, 10,
            // 5, 0.
            float increment = (upper - lower) / (point-1);
            for (int i = 1; i < point-1; i++)
                setpoint[i] = setpoint[setpoint.Length - i - 1] = (float)Math.Round(increment + setpoint[i - 1], decimals);
            // Fresh zero-filled arrays that callers fill with readings. Calling GetPoints again
            // discards any readings already taken.
            standard = new float[setpoint.Length];
            indicator = new float[setpoint.Length];
        }

        public void CalculateErrors()
        {
            // Needs GetPoints first, since indicator, setpoint and standard must already exist
            // with matching lengths.
            modifiedIndicator = new float[indicator.Length];
            for (int i = 0; i < modifiedIndicator.Length; i++)
            {
                // Example: setpoint 5, standard 5.1, indicator 5.3 gives a corrected reading of
                // 5.2.
                modifiedIndicator[i] = indicator[i] + setpoint[i] - standard[i];
                // Zeroes indicator and standard in place as well, so the indicator error at these
                // points comes out as 0.
                if (isSafetyValveOpened && setpoint[i] >= SafetyValveOpenThreshold)
                    modifiedIndicator[i] = indicator[i] = standard[i] = 0;
            }

            // 迟滞误差
            calculatedHysteresisError = new float[point];
            maxCalculatedHysteresisError = 0;
            for (int i = 0; i < calculatedHysteresisError.Length; i++)
            {
                // Pairs ascending index i with its mirror, which has the same setpoint on the way
                // down. Example: span 10 with 5.0 up and 5.2 down gives 2%.
                calculatedHysteresisError[i] = 100 * (modifiedIndicator[modifiedIndicator.Length - 1 - i] - modifiedIndicator[i]) / (upper - lower);
                // Keeps the signed value with the largest magnitude. The comparison is strict, so
                // on ties the earlier point wins; the result stays 0 if all errors are 0.
                if (Math.Abs(calculatedHysteresisError[i]) > Math.Abs(maxCalculatedHysteresisError))
                {
                    maxCalculatedHysteresisError = calculatedHysteresisError[i];
                }
            }

            // 示值误差
            calculatedIndicatorError = new float[indicator.Length];
            maxCalculatedIndicatorError = 0;
            for (int i = 0; i < calculatedIndicatorError.Length; i++)
            {
                // Uses the raw indicator, not modifiedIndicator, measured against the standard as
                // a percentage of the span.
                calculatedIndicatorError[i] = 100 * (indicator[i] - standard[i]) / (upper - lower);
                if (Math.Abs(calculatedIndicatorError[i]) > Math.Abs(maxCalculatedIndicatorError))
                {
                    maxCalculatedIndicatorError = calculatedIndicatorError[i];
                }
            }
        }

        public void ConvertUnit(PressureUnit unit)
        {
            // Units are matched by Guid. A match skips both the rescaling and the profile save.
            if (this.unit.Guid == unit.Guid)
                return;
            int decimals = Controller.Entity.Decimals;
            // Each conversion reads this.unit as the source unit, so the assignment to this.unit
            // must come after every array has been converted.
            lower = (float)Math.Round(PressureUnits.Convert(lower, this.unit, unit), decimals);
            upper = (float)Math.Round(PressureUnits.Convert(upper, this.unit, unit), decimals);
            if (setpoint != null)
                for (int i = 0; i < setpoint.Length; i++)
                    setpoint[i] = (float)Math.Round(PressureUnits.Convert(setpoint[i], this.unit, unit), decimals);
            if (indicator != null)
                for (int i = 0; i < indicator.Length; i++)
                    indicator[i] = (float)Math.Round(PressureUnits.Convert(indicator[i], this.unit, unit), decimals);
            if (standard != null)
                for (int i = 0; i < standard.Length; i++)
                    standard[i] = (float)Math.Round(PressureUnits.Convert(standard[i], this.unit, unit), decimals);
            this.unit = unit;
            // Saves the converted range and setpoints so they persist. Indicator and standard
            // readings are converted but not saved.
            iProfile profile = new iProfile(string.Format("{0}\\Profile\\PressureRegulator.config", ApplicationEx.StartupPath));
            string section = "Low";
            // The group is saved under "High" only when its name equals the localized
            // high-pressure string; any other name uses "Low".
            if (name == Manager.GetString("Dalrafen_Apps_PressureRegulator_HighPressure"))
                section = "High";
            profile.SetValue(section, "Lower", lower);
            profile.SetValue(section, "Upper", upper);
            string[] values = new string[setpoint.Length];
            for (int i = 0; i < setpoint.Length; i++)
                values[i] = setpoint[i].ToString();
            profile.SetValue(section, "SetPoints", string.Join(",", values));
            profile.SetValue("Common", "Unit", unit.Name);
        }

        public void ConvertType(PressureType type)
        {
            if (this.type == type)
                return;
            float atmosphere = Controller.Entity.Atmosphere;
            int decimals = Controller.Entity.Decimals;
            // Leaving Absolute subtracts atmosphere. Example: with Atmosphere 100, upper 250
            // becomes 150.
            if (this.type == PressureType.Absolute && type != PressureType.Absolute)
            {
                lower = (float)Math.Round(lower - atmosphere, decimals);
                upper = (float)Math.Round(upper - atmosphere, decimals);
                if (setpoint != null)
                    for (int i = 0; i < setpoint.Length; i++)
                        setpoint[i] = (float)Math.Round(setpoint[i] - atmosphere, decimals);
            }
            else if (this.type != PressureType.Absolute && type == PressureType.Absolute)
            {
                // Entering Absolute adds atmosphere back. Switching between two non-absolute types
                // changes no values, only the stored type. Indicator and standard are never
                // shifted here.
                lower = (float)Math.Round(lower + atmosphere, decimals);
                upper = (float)Math.Round(upper + atmosphere, decimals);
                if (setpoint != null)
                    for (int i = 0; i < setpoint.Length; i++)
                        setpoint[i] = (float)Math.Round(setpoint[i] + atmosphere, decimals);
            }
            this.type = type;
            iProfile profile = new iProfile(string.Format("{0}\\Profile\\PressureRegulator.config", ApplicationEx.StartupPath));
            string section = "Low";
            if (name == Manager.GetString("Dalrafen_Apps_PressureRegulator_HighPressure"))
                section = "High";
            profile.SetValue(section, "Lower", lower);
            profile.SetValue(section, "Upper", upper);
            string[] values = new string[setpoint.Length];
            for (int i = 0; i < setpoint.Length; i++)
                values[i] = setpoint[i].ToString();
            profile.SetValue(section, "SetPoints", string.Join(",", values));
            // Stores the enum's name text, unlike ConvertUnit, which stores the unit's Name.
            profile.SetValue("Common", "PressureType", this.type.ToString());
        }

        public ParameterGroup Clone()
        {
            // MemberwiseClone makes a shallow copy, so array fields still point to the original's
            // arrays.
            ParameterGroup clone = (ParameterGroup)MemberwiseClone();
            // Only setpoint gets its own copy, so editing the clone's setpoints leaves the
            // original's unchanged. Indicator, standard and the error arrays stay shared.
            clone.setpoint = new float[this.setpoint.Length];
            for (int i = 0; i < clone.setpoint.Length; i++)
                clone.setpoint[i] = this.setpoint[i];
            return clone;
        }
    }
}
