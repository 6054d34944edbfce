using System;
using System.Collections.Generic;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;

namespace Dalrafen.Module.Pressure
{
    /// <summary>
    /// A range end (LRV or URV) of one range of a multi-range module, in the split unit.
    /// </summary>
    public class SplitPoint
    {
        public SplitPoint(float standValue)
        {
            StandValue = standValue;
        }

        public float StandValue { get; private set; }

        /// <summary>
        /// The two ends of a range, converted to the unit.
        /// </summary>
        public static List<SplitPoint> GetSplitPoints(RangeInfo info, PressureUnit unit)
        {
            return new List<SplitPoint>
            {
                new SplitPoint((float)PressureUnits.Convert(info.LRV, info.PressureUnit, unit)),
                new SplitPoint((float)PressureUnits.Convert(info.URV, info.PressureUnit, unit))
            };
        }

        /// <summary>
        /// The points in ascending order, those within Tolerance of the one before dropped.
        /// </summary>
        public static List<SplitPoint> MergeSplitPoints(List<SplitPoint> points, PressureUnit unit)
        {
            List<SplitPoint> sorted = new List<SplitPoint>(points);
            sorted.Sort((a, b) => a.StandValue.CompareTo(b.StandValue));
            List<SplitPoint> merged = new List<SplitPoint>();
            foreach (SplitPoint point in sorted)
            {
                if (merged.Count == 0 || point.StandValue - merged[merged.Count - 1].StandValue > PressureMultiRangeManager.Tolerance)
                    merged.Add(point);
            }
            return merged;
        }
    }
}
