/*
 * Describes a pressure measuring range: lower and upper values, a unit ID that is resolved to a
 * PressureUnit on each read, a pressure type and a full-scale accuracy, plus absolute-zero offset
 * settings. The range values have internal setters, so outside the assembly a range is fixed once
 * built, while the absolute-zero fields stay publicly writable. GetRangeText shifts both ends
 * between absolute and non-absolute readings by a fixed 100 kPa in the range's unit before
 * formatting them. ConvertToUnit rewrites a range's ends into another unit.
 */
using System;
using BradaTia.Pressure;

namespace BradaTia.Instrument.PressureModules
{
    /// <summary>量程类</summary>
    public class RangeInfo
    {
        /// <summary>
        /// Defaults used by the parameterless constructor: zero range, unit ID 0, gauge type and
        /// 0.05 accuracy, the same accuracy the four-argument constructor passes on.
        /// </summary>
        private float _lrv = 0.00f;
        private float _urv = 0.00f;
        private byte _PressureUnitID = 0;
        private PressureType _type = PressureType.Gauge;
        private float _accuracy = 0.05F;

        /// <summary>构造函数</summary>
        public RangeInfo()
        {
        }

        /// <summary>构造函数</summary>
        /// <param name="range">量程</param>
        public RangeInfo(RangeInfo range) : this(range.LRV, range.URV, range.PressureUnitID, range.Type, range.Accuracy)
        {
            // The chained constructor sets only the five range values, so the absolute-zero
            // settings are copied here; without these lines a copy would lose them.
            AbsoluteZeroOffset = range.AbsoluteZeroOffset;
            AbsoluteZeroOffsetEnabled = range.AbsoluteZeroOffsetEnabled;
            AbsoluteZeroDate = range.AbsoluteZeroDate;
        }

        /// <summary>构造函数</summary>
        /// <param name="lrv">下限</param>
        /// <param name="urv">上限</param>
        /// <param name="pressureUnitId">量程单位ID</param>
        /// <param name="type">压力类型</param>
        public RangeInfo(float lrv, float urv, byte pressureUnitId, PressureType type) :
            this(lrv, urv, pressureUnitId, type, 0.05f)
        {
        }

        /// <summary>构造函数</summary>
        /// <param name="lrv">下限</param>
        /// <param name="urv">上限</param>
        /// <param name="pressureUnitId">量程单位ID</param>
        /// <param name="type">压力类型</param>
        /// <param name="accuracy">FS</param>
        public RangeInfo(float lrv, float urv, byte pressureUnitId, PressureType type, float accuracy)
        {
            LRV = lrv;
            URV = urv;
            PressureUnitID = pressureUnitId;
            Type = type;
            Accuracy = accuracy;
        }

        /// <summary>下限</summary>
        public float LRV
        {
            get { return _lrv; }
            internal set { _lrv = value; }
        }

        /// <summary>上限</summary>
        public float URV
        {
            get { return _urv; }
            internal set { _urv = value; }
        }

        /// <summary>量程单位ID</summary>
        public byte PressureUnitID
        {
            get { return _PressureUnitID; }
            internal set { _PressureUnitID = value; }
        }

        /// <summary>量程单位</summary>
        public PressureUnit PressureUnit
        {
            // Looked up from the stored ID on every read, so changing PressureUnitID also changes
            // the unit used for names and conversions.
            get { return PressureUnits.GetUnitByGuid(this.PressureUnitID); }
        }

        /// <summary>压力类型</summary>
        public PressureType Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

        /// <summary>精度(FS)</summary>
        public float Accuracy
        {
            get { return _accuracy; }
            internal set { _accuracy = value; }
        }

        /// <summary>跨度</summary>
        public float Span
        {
            // Absolute value, so a reversed range still has a positive span: LRV 100 and URV -100
            // give 200.
            get { return Math.Abs(URV - LRV); }
        }

        public string RangeText
        {
            // Uses the range's own type, so the values are unshifted and the ".a" suffix appears
            // only for an absolute range.
            get { return GetRangeText(this.Type); }
        }

        /// <summary>
        /// Builds the text with both ends moved to the requested type; only the unit's name and an
        /// ".a" suffix for absolute output follow the brackets.
        /// </summary>
        public string GetRangeText(PressureType dstPressureType)
        {
            float lrv = (float)Convert(this.LRV, this.PressureUnit, this.Type, dstPressureType);
            float urv = (float)Convert(this.URV, this.PressureUnit, this.Type, dstPressureType);
            return string.Format("({0} ~ {1}){2}{3}",
                    Utils.TrimLRV(lrv, urv),
                    Utils.TrimURV(lrv, urv),
                    this.PressureUnit.Name,
                    dstPressureType == PressureType.Absolute ? ".a" : ""
                );
        }

        private static double Convert(double value, PressureUnit pUnit, PressureType srcPType,
        PressureType dstPType)
        {
            // Shifts only when exactly one of the two types is absolute; gauge to any other
            // non-absolute type returns the value unchanged. If ConvertFromKPa gives 100 for the
            // unit, an absolute 100 to 300 range shown as gauge becomes 0 to 200.
            if (srcPType == PressureType.Absolute && dstPType != PressureType.Absolute)
            {
                value -= PressureUnits.ConvertFromKPa(100, pUnit);
            }
            else if (srcPType != PressureType.Absolute && dstPType == PressureType.Absolute)
            {
                value += PressureUnits.ConvertFromKPa(100, pUnit);
            }
            return value;
        }

        /// <summary>绝压零压偏移</summary>
        private float absoluteZeroOffset;
        /// <summary>绝压零压偏移</summary>
        public float AbsoluteZeroOffset
        {
            get { return this.absoluteZeroOffset; }
            set { this.absoluteZeroOffset = value; }
        }

        /// <summary>绝压零压偏移是否启用</summary>
        private bool absoluteZeroOffsetEnabled;
        /// <summary>绝压零压偏移是否启用</summary>
        public bool AbsoluteZeroOffsetEnabled
        {
            get { return this.absoluteZeroOffsetEnabled; }
            set { this.absoluteZeroOffsetEnabled = value; }
        }

        /// <summary>绝压零压偏移日期</summary>
        private string absoluteZeroDate;
        /// <summary>绝压零压偏移日期</summary>
        public string AbsoluteZeroDate
        {
            get { return this.absoluteZeroDate; }
            set { this.absoluteZeroDate = value; }
        }

        /// <summary>
        /// Writes converted ends and the new unit ID into tempRange, leaving its type, accuracy and
        /// absolute-zero fields as they were.
        /// </summary>
        internal static void ConvertToUnit(RangeInfo pRange, RangeInfo tempRange, PressureUnit SplitUnit)
        {
            tempRange.LRV = (float)PressureUnits.Convert(pRange.LRV, pRange.PressureUnit, SplitUnit);
            tempRange.URV = (float)PressureUnits.Convert(pRange.URV, pRange.PressureUnit, SplitUnit);
            // The unit ID is set last, so when pRange and tempRange are the same object the URV
            // conversion still reads the original unit.
            tempRange.PressureUnitID = (byte)SplitUnit.Guid;
        }
    }
}
