using System;

namespace BradaTia.Instrument.Controllers
{
    public class Head : BradaTia.Profile.iProfile
    {
        /// <summary>
        /// The backing fields hold stored values, and the gravity, height and custom-density fields
        /// hold metric values. The unit-aware properties convert them on each read and write, so
        /// only metric numbers ever reach these fields.
        /// </summary>
        private bool enabled = false;
        private Dimension dimension = Dimension.Metric;
        private int valueType = 0;
        private DensityType densityType = DensityType.Nitrogen;
        private double customDensity = 1.205;
        private double gravity = 9.8;
        private double temperature = 25;
        private double height = 0;
        private double constantValue = 0;

        /// <summary>
        /// Hands the base class the path of Head.config in the Profile folder under the
        /// application's startup path.
        /// </summary>
        public Head() : base(string.Format("{0}\\Profile\\Head.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath)) { }

        #region iProfile Members

        /// <summary>
        /// Properties marked iProfileBinding are the stored settings. The converting wrappers such
        /// as Gravity and Height carry no such mark and only reshape the bound metric values.
        /// </summary>
        [BradaTia.Profile.iProfileBinding]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        [BradaTia.Profile.iProfileBinding]
        public Dimension Dimension
        {
            get
            {
                return dimension;
            }
            set
            {
                dimension = value;
            }
        }

        /// <summary>
        /// Correction reads this: 0 selects CalculatedValue, and any other number selects
        /// ConstantValue.
        /// </summary>
        [BradaTia.Profile.iProfileBinding]
        public int ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        [BradaTia.Profile.iProfileBinding]
        public DensityType DensityType
        {
            get { return densityType; }
            set { densityType = value; }
        }

        /// <summary>
        /// Returns null here. Because it is virtual, a subclass can supply its own list.
        /// </summary>
        public virtual DensityType[] SupportedDensityType
        {
            get { return null; }
        }

        [BradaTia.Profile.iProfileBinding]
        public double CustomDensityInMe
        {
            get { return customDensity; }
            set { customDensity = value; }
        }

        public double CustomDensity
        {
            get
            {
                // Only English triggers conversion here. For example, a stored 1.205 reads as
                // 1.205 × 0.062421972534 ≈ 0.07522, which rounds to 0.0752.
                if (dimension == Dimension.English) return System.Math.Round(DensityMetrictoEng(CustomDensityInMe), 4);
                return CustomDensityInMe;
            }
            set
            {
                // The English value is converted and rounded to four places before it is stored,
                // so a read after a write may differ slightly from the written value.
                if (dimension == Dimension.English) CustomDensityInMe = System.Math.Round(DensityEngtoMetric(value), 4);
                else CustomDensityInMe = value;
            }
        }

        /// <summary>
        /// Both density properties return 0 in this class, which makes CalculatedValue 0 unless a
        /// subclass overrides DensityInMe.
        /// </summary>
        public virtual double DensityInMe { get { return 0; } }

        public virtual double Density { get { return 0; } }

        [BradaTia.Profile.iProfileBinding]
        public double GravityInMe
        {
            get { return gravity; }
            set { gravity = value; }
        }

        public double Gravity
        {
            get
            {
                // Unlike CustomDensity, this tests for Metric, so any non-Metric dimension
                // converts.
                if (this.Dimension == Dimension.Metric) return GravityInMe;
                return System.Math.Round(GravityMetrictoEng(GravityInMe), 4);
            }
            set
            {
                // Example: writing 32.174 in English stores 32.174 × 0.3048 = 9.8066352, which
                // rounds to 9.8066. Reading it back gives 9.8066 × 3.280839895013 ≈ 32.1739, so
                // the round trip loses precision.
                if (this.Dimension == Dimension.Metric) GravityInMe = value;
                else GravityInMe = System.Math.Round(GravityEngtoMetric(value), 4);
            }
        }

        [BradaTia.Profile.iProfileBinding]
        public double Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }

        [BradaTia.Profile.iProfileBinding]
        public double HeightInMe
        {
            get { return height; }
            set { height = value; }
        }

        public double Height
        {
            get
            {
                if (this.Dimension == Dimension.Metric) return HeightInMe;
                return System.Math.Round(HeightMetrictoEng(HeightInMe), 4);
            }
            set
            {
                // English input is converted with HeightEngtoMetric and rounded to four places
                // before storage. HeightMetrictoEng multiplies by the reciprocal factor.
                if (this.Dimension == Dimension.Metric) HeightInMe = value;
                else HeightInMe = System.Math.Round(HeightEngtoMetric(value), 4);
            }
        }

        [BradaTia.Profile.iProfileBinding]
        public double ConstantValue
        {
            get { return constantValue; }
            set { constantValue = value; }
        }

        public virtual double CalculatedValue
        {
            get
            {
                // The formula uses the metric-stored values and never the unit-converted ones. The
                // temperature factor treats Temperature as Celsius: at 25 it is 273.15 / 298.15 ≈
                // 0.9162.
                double result = DensityInMe * GravityInMe * HeightInMe * (273.15 / (273.15 + Temperature));
                return result * 0.01;
            }
        }

        public double Correction
        {
            get
            {
                // With the default valueType of 0, the result comes from CalculatedValue.
                if (valueType == 0)
                {
                    return CalculatedValue;
                }
                else
                {
                    return ConstantValue;
                }
            }
        }

        #endregion

        #region static method
        /// <summary>
        /// Convert Height from English to Metric System.
        /// </summary>
        public static double HeightEngtoMetric(double value)
        {
            // This factor and the one in HeightMetrictoEng are reciprocals, so converting one way
            // and then back returns the original value, apart from the four-place rounding the
            // setters apply.
            return value * 0.254;
        }

        /// <summary>
        /// Convert Height from Metric to English System.
        /// </summary>
        public static double HeightMetrictoEng(double value)
        {
            return value * 3.937007874016;
        }

        /// <summary>
        /// Convert Density from Metric to English System.
        /// </summary>
        public static double DensityMetrictoEng(double value)
        {
            // This factor is 1 / 16.02, the reciprocal of the one DensityEngtoMetric uses.
            return value * 0.062421972534;
        }

        /// <summary>
        /// Convert Density from English to Metric System.
        /// </summary>
        public static double DensityEngtoMetric(double value)
        {
            return value * 16.02;
        }

        /// <summary>
        /// Convert Gravity from Metric to English System.
        /// </summary>
        public static double GravityMetrictoEng(double value)
        {
            // This factor is the reciprocal of the 0.3048 that GravityEngtoMetric uses.
            return value * 3.280839895013;
        }

        /// <summary>
        /// Convert Gravity from English to Metric System.
        /// </summary>
        public static double GravityEngtoMetric(double value)
        {
            return value * 0.3048;
        }

        #endregion
    }
}
