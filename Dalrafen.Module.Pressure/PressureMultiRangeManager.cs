/*
 * Splits the pressure axis of a module with several measuring ranges into consecutive segments,
 * and for each segment picks the covering range with the smallest span-times-accuracy product.
 * Initialization converts every range to the target unit and, unless the model is DPS_EX, shifts
 * gauge ranges by 100 kPa into absolute ones. It then merges the ranges' split points and builds
 * hysteresis thresholds around each interior boundary. TriggerUpdateRange passes each reading in
 * kPa to UpdateCurrentRange, which keeps the current segment until the reading crosses its
 * thresholds. When the segment changes, OnMultiRangeModuleRangeChanged is raised, and
 * SetSelectRanges switches between this automatic choice and a fixed raw range.
 */
using System;
using System.Collections.Generic;
using BradaTia.Instrument;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using System.Linq;
using BradaTia;

namespace Dalrafen.Module.Pressure
{
    public class PressureMultiRangeManager
    {
        /// <summary>
        /// These are relative hysteresis margins: around a positive split point p, the band runs
        /// from p*1.02 to p*1.05, for example 102 to 105 for p = 100.
        /// </summary>
        public static readonly float HYSTERESIS_UPWARD = 0.05f;
        public static readonly float HYSTERESIS_DOWNWARD = 0.02f;
        /// <summary>
        /// Equals 1e-7, the slack allowed when checking whether a range covers a segment.
        /// </summary>
        public static readonly float Tolerance =(float)Math.Pow(0.1, 7);

        /// <summary>
        /// This SelectIndex value means automatic selection; any other value is an index into
        /// RawRangesInFinalPUnit.
        /// </summary>
        private const int AutoSelectIndex = 128;

        private BradaTia.Instrument.PressureModules.Models Model;

        #region 初始化参数

        private bool isInitializeSuccess = false;
        public bool IsInitializeSuccess
        {
            get { return isInitializeSuccess; }
            protected set { isInitializeSuccess = value; }
        }

        PressureUnit splitUnit = PressureUnits.kPa;
        public PressureUnit SplitUnit
        {
            get { return splitUnit; }
            protected set { splitUnit = value; }
        }

        #endregion

        #region 辅助参数

        private RangeInfo currentRange = null;
        public RangeInfo CurrentRange
        {
            get { return currentRange; }
            protected set { currentRange = value; }
        }

        /// <summary>
        /// Spans from the lowest LRV to the highest URV of the converted ranges, with the unit and
        /// type of the first one.
        /// </summary>
        private RangeInfo multiDisplayRangeCombineInAbs = null;
        public RangeInfo MultiDisplayRangeCombineInAbs
        {
            get { return multiDisplayRangeCombineInAbs; }
        }

        /// <summary>
        /// A value of -1 means no segment is chosen. In automatic mode the index points into
        /// StandSplitRangesInFinalPUnit and the trigger lists; in manual mode it points into
        /// RawRangesInFinalPUnit.
        /// </summary>
        private int currentRangeIndex = 0;
        public int CurrentRangeIndex
        {
            get { return currentRangeIndex; }
            protected set { currentRangeIndex = value; }
        }

        /// <summary>
        /// Records the direction of the last range search; it decides whether boundaries come from
        /// UpwardRangesPoints or DownwardRangesPoints.
        /// </summary>
        private bool isUpwared = false;
        public bool IsUpwared
        {
            get { return isUpwared; }
            protected set { isUpwared = value; }
        }

        /// <summary>
        /// Returns the type of the first chosen segment, or Absolute before initialization has
        /// produced any segments.
        /// </summary>
        public PressureType PType
        {
            get
            {
                if (StandSplitRangesInFinalPUnit != null)
                    return StandSplitRangesInFinalPUnit[0].Type;
                else
                    return PressureType.Absolute;
            }
        }

        #endregion

        #region 初始化结果

        private RangeInfo[] rawRangesInRawUnit = null;
        public RangeInfo[] RawRangesInRawUnit
        {
            get { return rawRangesInRawUnit; }
            protected set { rawRangesInRawUnit = value; }
        }
        private RangeInfo[] rawRangesInFinalPUnit = null;
        public RangeInfo[] RawRangesInFinalPUnit
        {
            get { return rawRangesInFinalPUnit; }
            protected set { rawRangesInFinalPUnit = value; }
        }

        /// <summary>
        /// Holds the converted ranges, with gauge ranges turned absolute except on DPS_EX; segments
        /// are built and chosen from these.
        /// </summary>
        private RangeInfo[] rawRangesInFinalPUnitInAbs = null;
        private RangeInfo[] RawRangesInFinalPUnitAndPType
        {
            get { return rawRangesInFinalPUnitInAbs; }
            set { rawRangesInFinalPUnitInAbs = value; }
        }

        private int splitRangesCount = 0;
        public int SplitRangesCount
        {
            get { return splitRangesCount; }
            protected set { splitRangesCount = value; }
        }

        private RangeInfo[] standSplitRangesInFinalPUnit = null;
        public RangeInfo[] StandSplitRangesInFinalPUnit
        {
            get { return standSplitRangesInFinalPUnit; }
            protected set { standSplitRangesInFinalPUnit = value; }
        }

        /// <summary>
        /// For segment k, TriggerRangeLRVs[k] is the lower exit threshold and TriggerRangeURVs[k]
        /// is the upper one; float.MinValue and float.MaxValue bound the first and last segments.
        /// </summary>
        private List<float> triggerRangeLRVs;
        public List<float> TriggerRangeLRVs
        {
            get { return triggerRangeLRVs; }
            protected set { triggerRangeLRVs = value; }
        }

        private List<float> triggerRangeURVs;
        public List<float> TriggerRangeURVs
        {
            get { return triggerRangeURVs; }
            protected set { triggerRangeURVs = value; }
        }

        /// <summary>
        /// The upward and downward lists each hold one entry more than there are segments, so the
        /// interval [points[i], points[i+1]] maps to segment i. The upward list uses the higher
        /// threshold of each boundary and the downward list the lower one.
        /// </summary>
        private List<float> upwardRangesPoints;
        public List<float> UpwardRangesPoints
        {
            get { return upwardRangesPoints; }
            protected set { upwardRangesPoints = value; }
        }

        private List<float> downwardRangesPoints;
        public List<float> DownwardRangesPoints
        {
            get { return downwardRangesPoints; }
            protected set { downwardRangesPoints = value; }
        }
        #endregion

        #region 选择模式

        private int selectIndex = AutoSelectIndex;
        public int SelectIndex
        {
            get { return selectIndex; }
            private set { selectIndex = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Returns null rather than a partly built manager when initialization fails.
        /// </summary>
        public static PressureMultiRangeManager CreateManager(RangeInfo[] rawRangesInRawUnit, PressureUnit targetUnit, BradaTia.Instrument.PressureModules.Models model)
        {
            PressureMultiRangeManager manager = new PressureMultiRangeManager(rawRangesInRawUnit, targetUnit,model);
            if (manager.IsInitializeSuccess)
                return manager;
            return null;
        }

        protected PressureMultiRangeManager(RangeInfo[] rawRangesInRawUnit, PressureUnit targetUnit , BradaTia.Instrument.PressureModules.Models model)
        {
            Model = model;
            SplitUnit = targetUnit;
            RawRangesInRawUnit = rawRangesInRawUnit;
            // Starting at -1 makes the first reading search all segments.
            CurrentRangeIndex = -1;
            IsUpwared = true;
            IsInitializeSuccess = Initialize();
        }

        #endregion

        #region Initialize
        private bool Initialize()
        {
            // At least two ranges are required, since one range leaves nothing to switch between.
            if (RawRangesInRawUnit == null || RawRangesInRawUnit.Length <= 1 || SplitUnit == null)
                return false;
            bool isSuccess = false;
            List<RangeInfo> lstTemp = new List<RangeInfo>();
            RangeInfo range;
            foreach (RangeInfo raw in RawRangesInRawUnit)
            {
                // A copy of each raw range is converted into SplitUnit, and the converted copies
                // form RawRangesInFinalPUnit.
                range = new RangeInfo(raw);
                RangeInfo.ConvertToUnit(raw, range, SplitUnit);
                lstTemp.Add(range);
            }
            RawRangesInFinalPUnit = lstTemp.ToArray();
            List<RangeInfo> rangesInFinalPUnitAndPType = new List<RangeInfo>();
            foreach (RangeInfo raw in RawRangesInFinalPUnit)
            {
                // Gauge ranges are raised by 100 kPa, expressed in their own unit, and relabelled
                // absolute; for example, gauge 0 to 200 kPa becomes absolute 100 to 300 kPa.
                if (raw.Type == PressureType.Gauge && Model != BradaTia.Instrument.PressureModules.Models.DPS_EX)
                {
                    float maxvalue = raw.URV + (float)PressureUnits.ConvertFromKPa(100, raw.PressureUnit);
                    float minvalue = raw.LRV + (float)PressureUnits.ConvertFromKPa(100, raw.PressureUnit);
                    RangeInfo convertRange = new RangeInfo(minvalue, maxvalue, raw.PressureUnitID, PressureType.Absolute, raw.Accuracy);
                    rangesInFinalPUnitAndPType.Add(convertRange);
                }
                else
                {
                    rangesInFinalPUnitAndPType.Add(new RangeInfo(raw.LRV, raw.URV, raw.PressureUnitID, raw.Type, raw.Accuracy));
                }
            }
            RawRangesInFinalPUnitAndPType = rangesInFinalPUnitAndPType.ToArray();

            // SplitPoint derives points from every range and merges them into one list; each
            // adjacent pair of merged points is one candidate segment.
            List<SplitPoint> lstSplitPoints = new List<SplitPoint>();
            foreach (RangeInfo info in RawRangesInFinalPUnitAndPType)
                lstSplitPoints.AddRange(SplitPoint.GetSplitPoints(info, SplitUnit));

            float minLRV = RawRangesInFinalPUnitAndPType[0].LRV;
            float maxURV = RawRangesInFinalPUnitAndPType[0].URV;

            foreach (RangeInfo item in RawRangesInFinalPUnitAndPType)
            {
                if (minLRV > item.LRV)
                    minLRV = item.LRV;
                if (maxURV < item.URV)
                    maxURV = item.URV;
            }

            byte pressureUnitID = RawRangesInFinalPUnitAndPType[0].PressureUnitID;
            PressureType type = RawRangesInFinalPUnitAndPType[0].Type;

            multiDisplayRangeCombineInAbs = new RangeInfo(minLRV, maxURV, pressureUnitID, type);

            // The second Initialize receives this merged list and removes points from it as
            // segments are joined.
            isSuccess = Initialize(SplitPoint.MergeSplitPoints(lstSplitPoints, SplitUnit));
            return isSuccess;
        }

        private bool Initialize(List<SplitPoint> mergedList)
        {
            bool isSuccess = false;

            // Two merged points make one segment, so fewer than two leave nothing to split.
            if (mergedList == null || mergedList.Count < 2 || RawRangesInFinalPUnitAndPType == null || RawRangesInFinalPUnitAndPType.Length <= 1)
                return false;

            try
            {
                int count = mergedList.Count - 1;
                List<List<RangeInfo>> splitRanges = new List<List<RangeInfo>>();
                for (int i = 0; i < count; i++)
                {
                    splitRanges.Add(new List<RangeInfo>());
                }
                SplitPoint currentMin;
                SplitPoint currentMax;
                float minSplitPointValue;
                float maxSplitPointValue;
                bool isFound = false;
                List<SplitPoint> temp = new List<SplitPoint>();
                for (int i = 0; i < mergedList.Count - 1; i++)
                {
                    currentMin = mergedList[i];
                    currentMax = mergedList[i + 1];
                    isFound = false;
                    foreach (RangeInfo raw in RawRangesInFinalPUnitAndPType)
                    {
                        minSplitPointValue = raw.LRV;
                        maxSplitPointValue = raw.URV;
                        // A range covers the segment when its LRV is at most the lower point plus
                        // Tolerance and its URV is at least the upper point minus Tolerance.
                        if ((currentMin.StandValue >= minSplitPointValue || currentMin.StandValue + Tolerance >= minSplitPointValue)
                            && (currentMax.StandValue <= maxSplitPointValue || currentMax.StandValue - Tolerance <= maxSplitPointValue))
                        {
                            splitRanges[i].Add(raw);
                            isFound = true;
                        }
                    }
                    // A segment that no range covers keeps an empty list, so item[0] below throws
                    // and initialization returns false.
                    if (!isFound)
                        temp.Add(currentMin);
                }
                if (temp != null && temp.Count > 0)
                {
                    foreach (SplitPoint item in temp)
                        mergedList.Remove(item);
                }

                List<RangeInfo> ranges = new List<RangeInfo>(count);
                RangeInfo range;
                double span;
                RangeInfo innerRange;
                double innerSpan;
                // Keeps the covering range with the smallest Span * Accuracy; for example, 0 to
                // 1000 with accuracy 0.001 gives 1 and 0 to 200 with 0.002 gives 0.4, so the 0 to
                // 200 range wins.
                foreach (List<RangeInfo> item in splitRanges)
                {
                    range = item[0];
                    span = range.Span * range.Accuracy;
                    innerRange = null;
                    innerSpan = double.NaN;
                    for (int i = 1; i < item.Count; i++)
                    {
                        innerRange = item[i];
                        innerSpan = innerRange.Span * innerRange.Accuracy;
                        if (innerSpan < span)
                        {
                            range = innerRange;
                            span = innerSpan;
                        }
                        else if (!(innerSpan > span))
                        {
                            // Reached when the products are equal or a product is NaN; in that
                            // case the narrower range wins.
                            if (innerRange.Span < range.Span)
                            {
                                range = innerRange;
                                span = innerSpan;
                            }
                        }
                    }
                    ranges.Add(range);
                }

                // Adjacent segments that chose the same range are joined. For example, choices [A,
                // A, B] over points p0 to p3 drop p1, which leaves p0, p2, p3 and the result [A,
                // B].
                List<RangeInfo> resultRanges = new List<RangeInfo>();
                for (int i = 0; i < ranges.Count - 1; i++)
                {
                    if (ranges[i] == ranges[i + 1])
                    {
                        // resultRanges.Count + 1 is the index of the boundary just after the
                        // ranges kept so far.
                        mergedList.RemoveAt(resultRanges.Count + 1);
                    }
                    else
                    {
                        resultRanges.Add(ranges[i]);
                    }
                }
                resultRanges.Add(ranges[ranges.Count - 1]);

                // After joining, mergedList holds one point more than there are segments, which
                // keeps the threshold lists aligned with the segments.
                SplitRangesCount = resultRanges.Count;
                StandSplitRangesInFinalPUnit = resultRanges.ToArray();

                TriggerRangeLRVs = new List<float>();
                TriggerRangeURVs = new List<float>();
                UpwardRangesPoints = new List<float>();
                DownwardRangesPoints = new List<float>();

                // The first segment has no lower exit, and both point lists start open-ended at
                // float.MinValue.
                TriggerRangeLRVs.Add(float.MinValue);
                UpwardRangesPoints.Add(float.MinValue);
                DownwardRangesPoints.Add(float.MinValue);

                float splitpoint;
                float lrv;
                float urv;
                // Only interior split points get thresholds; the outer ends of the whole span are
                // unbounded.
                for (int i = 1; i < mergedList.Count - 1; i++)
                {
                    splitpoint = mergedList[i].StandValue;
                    // Both thresholds lie beyond p, on the side away from zero: for p = 100 they
                    // are 102 and 105, and for p = -10 they are -10.5 and -10.2.
                    if (splitpoint > 0)
                    {
                        lrv = splitpoint + splitpoint * HYSTERESIS_DOWNWARD;
                        urv= splitpoint + splitpoint * HYSTERESIS_UPWARD;
                    }
                    else if (splitpoint < 0)
                    {
                        lrv = splitpoint + splitpoint * HYSTERESIS_UPWARD;
                        urv = splitpoint + splitpoint * HYSTERESIS_DOWNWARD;
                    }
                    else
                    {
                        // A split point at zero has no magnitude to scale, so the narrower
                        // neighbouring segment supplies the span. For a span of 50 with no
                        // negative bound the thresholds are -2.5 and -1; with a negative bound
                        // they are 1 and 2.5.
                        RangeInfo info = StandSplitRangesInFinalPUnit[i - 1];
                        if (info.Span > StandSplitRangesInFinalPUnit[i].Span)
                        {
                            info = StandSplitRangesInFinalPUnit[i];
                        }
                        if (info.URV < 0f || info.LRV < 0f)
                        {
                            lrv = info.Span * HYSTERESIS_DOWNWARD;
                            urv= info.Span * HYSTERESIS_UPWARD;
                        }
                        else
                        {
                            lrv = -info.Span * HYSTERESIS_UPWARD;
                            urv = -info.Span * HYSTERESIS_DOWNWARD;
                        }
                    }
                    // Because the LRV list started with an extra entry, this boundary becomes the
                    // lower exit of the segment above it and the upper exit of the segment below
                    // it.
                    TriggerRangeLRVs.Add(lrv);
                    TriggerRangeURVs.Add(urv);
                    UpwardRangesPoints.Add(urv);
                    DownwardRangesPoints.Add(lrv);
                }

                TriggerRangeURVs.Add(float.MaxValue);
                UpwardRangesPoints.Add(float.MaxValue);
                DownwardRangesPoints.Add(float.MaxValue);
                isSuccess = true;
            }
            catch (Exception)
            { }
            // Stays false when any step above threw, for example on an uncovered segment.
            return isSuccess;
        }

        #endregion

        #region Update
        private bool UpdateCurrentRange(float currentValue)
        {
            // A NaN reading never changes the range.
            if (float.IsNaN(currentValue))
                return false;
            float min;
            float max;
            List<float> points;
            // With no segment chosen, the code searches the list for the current direction and
            // then the other one, which leaves IsUpwared flipped. If neither search matches, it
            // returns false with the index still -1.
            if (CurrentRangeIndex < 0)
            {
                if (IsUpwared)
                    points = UpwardRangesPoints;
                else
                    points = DownwardRangesPoints;
                // A reading exactly on a point matches the lower segment first, because the bounds
                // are inclusive and the scan runs upward.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    min = points[i];
                    max = points[i + 1];
                    if (IsGreaterEqual(currentValue, min) && IsLessEqual(currentValue, max))
                    {
                        CurrentRangeIndex = i;
                        CurrentRange = StandSplitRangesInFinalPUnit[i];
                        return true;
                    }
                }
                    IsUpwared = !IsUpwared;
                    if (IsUpwared)
                        points = UpwardRangesPoints;
                    else
                        points = DownwardRangesPoints;
                    for (int i = 0; i < points.Count - 1; i++)
                    {
                        min = points[i];
                        max = points[i + 1];
                        if (IsGreaterEqual(currentValue, min) && IsLessEqual(currentValue, max))
                        {
                            CurrentRangeIndex = i;
                            CurrentRange = StandSplitRangesInFinalPUnit[i];
                            return true;
                        }
                    }
                    return false;
            }
            else
            {
                // Inside its own exit thresholds the segment is kept and false means no change.
                // With a boundary at 100, the lower segment holds up to 105 and the upper one
                // holds down to 102.
                min = TriggerRangeLRVs[CurrentRangeIndex];
                max = TriggerRangeURVs[CurrentRangeIndex];
                if (IsGreaterEqual(currentValue, min) && IsLessEqual(currentValue, max))
                {
                    return false;
                }

                // Dropping below the lower exit counts as moving down, so the lower thresholds in
                // the downward list place the reading.
                if (currentValue < min)
                    IsUpwared = false;
                else
                    IsUpwared = true;
                List<float> lst;
                if (IsUpwared)
                {
                    lst = UpwardRangesPoints;
                }
                else
                {
                    lst = DownwardRangesPoints;
                }
                for (int i = 0; i < lst.Count - 1; i++)
                {
                    min = lst[i];
                    max = lst[i + 1];
                    if (IsGreaterEqual(currentValue, min) && IsLessEqual(currentValue, max))
                    {

                        CurrentRange = StandSplitRangesInFinalPUnit[i];
                        CurrentRangeIndex = i;
                        return true;
                    }
                }

                // Reached when no interval matches, for example for an infinite reading that every
                // comparison rejects; the range is cleared and a change is reported.
                CurrentRange = null;
                CurrentRangeIndex = -1;
                return true;
            }
        }

        /// <summary>
        /// Converts the kPa reading to SplitUnit before comparing. Exceptions, such as a manual
        /// index outside RawRangesInFinalPUnit, are logged instead of thrown.
        /// </summary>
        public void TriggerUpdateRange(float currentValue_kPA)
        {
            try
            {
                if (selectIndex == AutoSelectIndex)
                {
                    float currentValue = (float)PressureUnits.ConvertFromKPa(currentValue_kPA, splitUnit);
                    if (UpdateCurrentRange(currentValue))
                    {
                        if (OnMultiRangeModuleRangeChanged != null)
                        {
                            OnMultiRangeModuleRangeChanged();
                        }
                    }
                }
                else
                {
                    // Manual mode ignores the reading and fires the event once per new selection,
                    // because CurrentRangeIndex then equals selectIndex.
                    if (selectIndex != currentRangeIndex)
                    {
                        CurrentRangeIndex = selectIndex;
                        CurrentRange = RawRangesInFinalPUnit[selectIndex];

                        if (OnMultiRangeModuleRangeChanged != null)
                        {
                            OnMultiRangeModuleRangeChanged();
                        }
                    }
                }
            } catch (Exception e)
            {
                LogHelper.WriteError(typeof(PressureMultiRangeManager), e.ToString());
            }
        }

        #endregion

        #region Set
        public void SetSelectRanges(int index)
        {
            // Resetting the index to -1 makes the next automatic update search from scratch; in
            // manual mode the index pointed into the raw ranges, not the trigger lists.
            if (SelectIndex != index)
            {
                SelectIndex = index;
                currentRangeIndex = -1;
            }
        }
        #endregion

        #region GetCurrentRangeText
        /// <summary>
        /// Returns "Auto:" plus the range text while a range is set, and an empty string otherwise.
        /// </summary>
        public string GetCurrentRangeText()
        {
            if (CurrentRange != null)
            {
                return "Auto:" + CurrentRange.RangeText;
            }
            return string.Empty;
        }
        #endregion

        #region Event
        public event OnMultiRangeModuleRangeChangedHandler OnMultiRangeModuleRangeChanged = null;
        #endregion
        internal void Dispose()
        {
            OnMultiRangeModuleRangeChanged = null;
        }

        #region 辅助函数
        static bool IsValid(float target)
        {
            bool result = true;
            if (float.IsNaN(target) || float.IsInfinity(target))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compares within 10^-(decimals+1), capped at 10^-7; for example, decimals 2 gives a
        /// tolerance of 0.001. NaN, infinite values or negative decimals give false.
        /// </summary>
        public static bool IsEqual(float a, float b, int decimals)
        {
            bool result = false;
            if (!IsValid(a) || !IsValid(b) || decimals < 0)
            {
                return result;
            }
            decimals++;
            if (decimals > 7)
            {
                decimals = 7;
            }
            if (Math.Abs(a - b) < Math.Pow(0.1, (double)decimals))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// With 7 decimals, IsEqual uses a 1e-7 tolerance; any NaN or infinite argument returns
        /// false, so such readings match no interval.
        /// </summary>
        public static bool IsLessEqual(float a, float b)
        {
            int decimals = 7;
            bool result = false;
            if (!IsValid(a) || !IsValid(b) || decimals < 0)
            {
                return result;
            }
            if (Math.Round((double)a, decimals) < Math.Round((double)b, decimals) || IsEqual(a, b, decimals))
            {
                result = true;
            }
            return result;
        }

        public static bool IsGreaterEqual(float a, float b)
        {
            int decimals = 7;
            bool result = false;
            if (!IsValid(a) || !IsValid(b) || decimals < 0)
            {
                return result;
            }
            if (Math.Round((double)a, decimals) > Math.Round((double)b, decimals) || IsEqual(a, b, decimals))
            {
                result = true;
            }
            return result;
        }
        #endregion
    }
}
