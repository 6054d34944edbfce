/*
 * Computes a gas pressure head from the standard-atmosphere barometric formula rather than from a
 * fixed density. GetHeadPressure first inverts the formula to find the height at which the
 * standard atmosphere has the measured pressure. It then adds the height difference, converted
 * from centimetres to metres, evaluates the pressure at that new height and returns the measured
 * pressure minus it. The reference pressure constant is in hPa, so pressures are in hPa. The
 * overload taking g also rescales the height difference by standard over local gravity.
 */
using System;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// 参考大气高度修正的计算公式，气体气压使用，为辅助GasHead所使用
    /// 用已知气压计算气压和高度的对应关系
    /// </summary>
    public class ReferenceATMHeightFactor
    {
        #region 公式里使用到的原始值

        //基准面位势高度(H0)	0 m
        //基准面气压(P0)	    1013.25 hPa
        private const double atm_h = 1013.25d;
        //基准面温度(T0)	    288.15 K
        private const double T0 = 288.15d;
        //气温垂直梯度(L)	    -0.0065 K/m
        private const double L = -0.0065d;
        //重力加速度(g)	        9.80665 m/s2
        private const double g0 = 9.80665d;
        //空气的摩尔气体常数(R)	287.05287 J/(kg·K)
        private const double R = 287.05287d;


        #endregion

        /// <summary>
        /// Single shared instance through which the static entry points reach the private instance
        /// helpers; the instance holds no fields of its own.
        /// </summary>
        private static volatile ReferenceATMHeightFactor ATMFactor = new ReferenceATMHeightFactor();

        /// <summary>
        /// 根据压力计算高度根据公式：
        /// </summary>
        /// <param name="pressure"></param>
        /// <returns></returns>
        private double PressureToHeight(double pressure)
        {
            // Inverse of HeightToPressure: h = (T0/L)·((p/P0)^(−R·L/g0) − 1). A pressure of
            // 1013.25 gives a ratio of 1 and thus height 0.
            double d = (T0 / L) * (System.Math.Pow((pressure / atm_h), (-(R * L) / g0)) - 1);
            return d;
        }

        private double HeightToPressure(double height)
        {
            // p = P0·(1 + L·h/T0)^(−g0/(R·L)), with an exponent of about 5.2559. At h = 1 m the
            // base is 1 − 2.2558e-5, giving about 1013.1299 hPa.
            double d = atm_h * System.Math.Pow(1 + ((L * height) / T0), -(g0 / (R * L)));
            return d;
        }

        /// <summary>
        /// 米转GPM
        /// </summary>
        /// <param name="meter"></param>
        /// <returns></returns>
        private double MeterToGpm(double meter, double g)
        {
            // Scales the height by the ratio g0/g; with g = 9.78, 1 m becomes about 1.0027.
            double d = meter * g0 / g;
            return d;
        }

        /// <summary>
        /// 得到气体压头的压力
        /// </summary>
        /// <param name="pressure">压力</param>
        /// <param name="diffHeight">高度差，cm</param>
        /// <returns></returns>
        public static double GetHeadPressure(double pressure, double diffHeight)
        {
            // A zero, NaN or infinite pressure or height difference returns 0 before reaching
            // Math.Pow. Example: pressure 1013.25 maps to height 0, and diffHeight 100 cm moves it
            // to 1 m, whose pressure is about 1013.1299. The head is therefore about 0.1201 hPa,
            // close to GasHead's air result.
            if (diffHeight == 0 || double.IsNaN(diffHeight)
                || double.IsInfinity(diffHeight)
                || pressure == 0 || double.IsInfinity(pressure)
                || double.IsNaN(pressure))
                return 0;
            //根据气压、温度、重力加速度以及设定的距离での気圧值计算标准大气压力的高度
            double d1 = ATMFactor.PressureToHeight(pressure);
            //此高度加上高度差，计算出指定高度的气压
            double d2 = ATMFactor.HeightToPressure(d1 + (diffHeight / 100.0));
            //根据测量的气压减去计算出的气压为气体压头的压力
            return pressure - d2;
        }

        /// <summary>
        /// 得到气体压头的压力
        /// </summary>
        /// <param name="pressure">压力</param>
        /// <param name="diffHeight">高度差 cm</param>
        /// <param name="g">重力加速度</param>
        /// <returns></returns>
        public static double GetHeadPressure(double pressure, double diffHeight, double g)
        {
            // Same guard and steps as the two-argument overload, except that the height difference
            // in metres passes through MeterToGpm with the supplied g before being added.
            if (diffHeight == 0 || double.IsNaN(diffHeight)
                || double.IsInfinity(diffHeight)
                || pressure == 0 || double.IsInfinity(pressure)
                || double.IsNaN(pressure))
                return 0;
            //根据气压、温度、重力加速度以及设定的距离での気圧值计算标准大气压力的高度
            double d1 = ATMFactor.PressureToHeight(pressure);
            //此高度加上高度差，计算出指定高度的气压
            double d2 = ATMFactor.HeightToPressure(d1 + ATMFactor.MeterToGpm((diffHeight / 100.0), g));
            //根据测量的气压减去计算出的气压为气体压头的压力
            return pressure - d2;
        }
    }
}
