/*
 * Models a liquid pressure head, the hydrostatic pressure ρ·g·h of a liquid column. It uses either
 * the profile-bound hydraulic oil density or a custom density, selected through the inherited
 * DensityType. Density serves display in the current Dimension, while DensityInMe supplies the
 * metric value that CalculatedValue multiplies. Unlike the gas head, no temperature correction is
 * applied.
 */
using System;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// LiquidHead 的摘要说明。
    /// </summary>
    public class LiquidHead : Head
    {

        /// <summary>
        /// 装液密度：876 Kg/m3
        /// </summary>
        private double hydraulicOilDensity = 876;

        public LiquidHead()
        {
        }

        /// <summary>
        /// 支持的密度类型——液体
        /// </summary>
        public override DensityType[] SupportedDensityType
        {
            get
            {
                DensityType[] supporteds = new DensityType[2];
                supporteds[0] = DensityType.HydraulicOil;
                supporteds[1] = DensityType.Other;
                return supporteds;
            }
        }

        /// <summary>
        /// Bound by iProfileBinding so a stored profile can replace the 876 default; both Density
        /// and DensityInMe read it.
        /// </summary>
        [BradaTia.Profile.iProfileBinding]
        public double HydraulicOilDensity
        {
            get { return hydraulicOilDensity; }
            set { hydraulicOilDensity = value; }
        }

        /// <summary>
        /// Metric returns the stored oil density. Other dimensions convert it with
        /// Head.DensityMetrictoEng and round to four decimals. Custom types return CustomDensity as
        /// is.
        /// </summary>
        public override double Density
        {
            get
            {
                if (base.DensityType == DensityType.HydraulicOil)
                {
                    if (base.Dimension == Dimension.Metric)
                    {
                        return this.hydraulicOilDensity;
                    }
                    else
                    {
                        return System.Math.Round(Head.DensityMetrictoEng(this.hydraulicOilDensity), 4);
                    }
                }
                else
                {
                    return this.CustomDensity;
                }
            }
        }

        /// <summary>
        /// Unconverted density for the calculation; every type other than HydraulicOil uses
        /// CustomDensityInMe.
        /// </summary>
        public override double DensityInMe
        {
            get
            {
                if (base.DensityType == DensityType.HydraulicOil)
                {
                    return this.hydraulicOilDensity;
                }
                else
                {
                    return CustomDensityInMe;
                }
            }
        }


        /// <summary>
        /// 根据密度、重力加速度及高度差计算液体压头
        /// </summary>
        public override double CalculatedValue
        {
            get
            {
                // Example: oil 876, g 9.80665 and height 1 give 8590.6, which the 1E-2 factor
                // below turns into about 85.91. With SI inputs that is pascals scaled to
                // hectopascals.
                double d = this.DensityInMe * this.GravityInMe * this.HeightInMe;
                return d * 1E-2d;
            }
        }
    }
}
