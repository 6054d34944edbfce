/*
 * Models a gas pressure head: the hydrostatic pressure of a gas column of a given height. The
 * density is nitrogen, air or custom, chosen by the inherited DensityType. DensityInMe feeds
 * CalculatedValue with the stored densities unconverted. Density gives the value for display,
 * converted and rounded when the Dimension is not metric. Both fixed densities carry the
 * iProfileBinding attribute.
 */
namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// GasHead 的摘要说明。
    /// </summary>
    public class GasHead : Head
    {

        /// <summary>
        /// 氮气密度：1.251 Kg/m3
        /// </summary>
        private double nitrogenDensity = 1.251;
        /// <summary>
        /// 空气密度：1.293 Kg/m3
        /// </summary>
        private double airDensity = 1.293;

        public GasHead()
        {
        }

        /// <summary>
        /// Exposes the nitrogen density for iProfileBinding. No range check is applied, so any
        /// value set here goes straight into both Density and CalculatedValue.
        /// </summary>
        [BradaTia.Profile.iProfileBinding]
        public double NitrogenDensity
        {
            get { return nitrogenDensity; }
            set { nitrogenDensity = value; }
        }

        [BradaTia.Profile.iProfileBinding]
        public double AirDensity
        {
            get { return airDensity; }
            set { airDensity = value; }
        }


        public override double CalculatedValue
        {
            get
            {
                // Scales ρ·g·h by 273.15/(273.15+Temperature), correcting the density for
                // temperature with 273.15 as the Celsius-to-Kelvin offset. Example: air 1.293, g
                // 9.80665, height 1 and Temperature 20 give 12.680 × 0.93178 ≈ 11.815.
                double d = this.DensityInMe * this.GravityInMe * this.HeightInMe * (273.15 / (273.15 + this.Temperature));
                // For SI inputs ρ·g·h is in pascals, so the 1E-2 factor gives hectopascals; the
                // example above becomes about 0.1181.
                return d * 1E-2d;
            }
        }

        public override DensityType[] SupportedDensityType
        {
            get
            {
                DensityType[] supporteds = new DensityType[3];
                supporteds[1] = DensityType.Air;
                supporteds[2] = DensityType.Other;
                return supporteds;
            }
        }

        /// <summary>
        /// Returns the density that CalculatedValue multiplies, with no unit conversion. Any type
        /// other than Air or Nitrogen falls through to CustomDensityInMe.
        /// </summary>
        public override double DensityInMe
        {
            get
            {
                if (base.DensityType == DensityType.Air)
                {
                    return this.airDensity;
                }
                else if (base.DensityType == DensityType.Nitrogen)
                {
                    return this.nitrogenDensity;
                }
                else
                {
                    return CustomDensityInMe;
                }
            }
        }

        /// <summary>
        /// Display density in the current Dimension. Metric returns the stored value; otherwise
        /// Head.DensityMetrictoEng converts it and the result is rounded to four decimals. Custom
        /// types return CustomDensity as is.
        /// </summary>
        public override double Density
        {
            get
            {
                if (base.DensityType == DensityType.Nitrogen)
                {
                    if (base.Dimension == Dimension.Metric)
                    {
                        return this.nitrogenDensity;
                    }
                    else
                    {
                        return System.Math.Round(Head.DensityMetrictoEng(this.nitrogenDensity), 4);
                    }
                }
                else if (base.DensityType == DensityType.Air)
                {
                    if (base.Dimension == Dimension.Metric)
                    {
                        return this.airDensity;
                    }
                    else
                    {
                        return System.Math.Round(Head.DensityMetrictoEng(this.airDensity), 4);
                    }
                }
                else
                {
                    return this.CustomDensity;
                }
            }
        }
    }
}
