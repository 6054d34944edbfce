/*
 * Holds one point of a multi-range calibration: its index, the reference and indicated readings,
 * and the pressure unit those readings are in.
 */
namespace BradaTia.Instrument.PressureModules
{
    /// <summary>
    /// 校准的数据点结构
    /// </summary>
    public class Cal_MultiRange_CaliData
    {
        /// <summary>
        /// 点索引
        /// </summary>
        public int PointIndex;

        /// <summary>
        /// 参考值
        /// </summary>
        public double Reference;

        /// <summary>
        /// 读数值
        /// </summary>
        public double Indication;

        /// <summary>
        /// 单位
        /// </summary>
        public BradaTia.Pressure.PressureUnit PUnit;

        /// <summary>
        /// 初始化
        /// </summary>
        public Cal_MultiRange_CaliData()
        {
            PointIndex = 0;
            Reference = 0;
            Indication = 0;
            PUnit = BradaTia.Pressure.PressureUnits.kPa;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public Cal_MultiRange_CaliData(int pointIndex, double reference, double indication, BradaTia.Pressure.PressureUnit pUnit)
        {
            PointIndex = pointIndex;
            // Both readings are converted to kPa and the unit is fixed at kPa, so points built
            // this way are always stored in kPa.
            Reference = BradaTia.Pressure.PressureUnits.ConverttoKPa(reference, pUnit);
            Indication = BradaTia.Pressure.PressureUnits.ConverttoKPa(indication, pUnit);
            PUnit = BradaTia.Pressure.PressureUnits.kPa;
        }

        /// <summary>
        /// 以offset为开始的数组中的[0] ~ [3]这4个字符解析出校准点数据结构
        /// </summary>
        public static Cal_MultiRange_CaliData Parse(string[] dataStrs, int offset)
        {
            // Unlike the four-argument constructor, Parse does not convert: Reference and
            // Indication stay in the unit named by the fourth string.
            Cal_MultiRange_CaliData caliData = new Cal_MultiRange_CaliData();

            // For offset 2 the array needs at least 6 entries and [2] to [5] are read. A null or
            // shorter array yields a point with index 0, zero readings and kPa.
            if (dataStrs != null 
                && dataStrs.Length >= 4 + offset)
            {
                caliData.PointIndex = PressureModule.TryParse(dataStrs[offset + 0], 0);
                caliData.Reference = PressureModule.TryParse(dataStrs[offset + 1], 0d);
                caliData.Indication = PressureModule.TryParse(dataStrs[offset + 2], 0d);

                BradaTia.Pressure.PressureUnit pUnit = BradaTia.Pressure.PressureUnits.GetUnitByName(dataStrs[offset + 3]);
                // An unrecognised unit name leaves the default kPa in place, while the numbers
                // keep their parsed values.
                if (pUnit != null)
                    caliData.PUnit = pUnit;
            }

            return caliData;
        }

    }
}
