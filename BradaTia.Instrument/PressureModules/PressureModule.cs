/*
 * Drives one pressure module through its owning controller. Each request goes out as
 * colon-separated text through Owner.FwModuleCommand, and a call succeeds when the reply contains
 * the matching "F:" marker. Update is the entry point. It reads the firmware, which GetModels
 * turns into model, version, digit limits and the factory-cal flag. It then reads the serial
 * number, and InitialRangeInfos fills rangeInfos, which LRV, URV, unit, type and accuracy all
 * index through rangeIndex. Display values such as Lower, Upper, Decimals, GetRangeText and
 * GetCalPoints shift by 100 kPa between gauge and absolute and convert into the controller unit.
 * The calibration, zeroing and multi-range calls pick their command family by Model and by
 * AccessRoles.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BradaTia.Instrument.Controllers;
using BradaTia;
using BradaTia.Text;
using BradaTia.Pressure;
using BradaTia.OS;
using Dalrafen.Module.Pressure;
using BradaTia.Protocols.Cppi;
using System.Text.RegularExpressions;
using BradaTia.Instrument.Security;

namespace BradaTia.Instrument.PressureModules
{
    /// <summary>
    /// Driver for one pressure module reached through its owning controller. Module replies are
    /// colon-separated text; a command counts as successful only when the reply contains the
    /// expected "F:&lt;command&gt;" or "F:&lt;command&gt;:OK" marker. Most reads are retried up to
    /// three times by the callers.
    /// </summary>
    public class PressureModule
    {
        /// <summary>
        /// Set only by InitialRangeInfos, and only on the single-range path for slots 0 and 1 when
        /// the module reports more than one display range and the manager initialises; otherwise it
        /// is null. Lower, Upper, Type and GetRangeText test it for null before use.
        /// </summary>
        private PressureMultiRangeManager multiModuleManager = null;

        public PressureMultiRangeManager MultiModuleManager
        {
            get { return multiModuleManager; }
        }

        #region データメン All About PressureModel，Such as LRV，URV...

        /// <summary>
        /// Slot of this module in the controller's live data. Pressure and IsOnline index
        /// Owner.Livedata arrays with it, and multi-display detection in InitialRangeInfos runs
        /// only when it is 0 or 1.
        /// </summary>
        private int _Index = 0;
        public int Index
        {
            get { return _Index; }
            private set { _Index = value; }
        }
        /// <summary>
        /// Module address passed as the first argument to every FwModuleCommand call in this class;
        /// it is set once by the constructor.
        /// </summary>
        private byte _Address = 1;
        public byte Address
        {
            get { return _Address; }
            private set { _Address = value; }
        }
        /// <summary>
        /// Sent as the telegram code when InitialRangeInfos asks the controller for the binary
        /// range of a single-range module.
        /// </summary>
        private ushort _Code = 0;
        public ushort Code
        {
            get { return _Code; }
            private set { _Code = value; }
        }
        /// <summary>
        /// Filled by GetModels from the firmware string and 0 until a version parses. It decides
        /// quartz detection, the factory-cal flag, Accuracy and CalDateSupportType.
        /// </summary>
        private int _Major = 0;
        public int Major
        {
            get { return _Major; }
            private set { _Major = value; }
        }
        /// <summary>
        /// Second number of the firmware version. CDP and PMK compare it against Major 1, and
        /// CalDateSupportType compares it against Major 2 and 8.
        /// </summary>
        private int _Minor = 0;
        public int Minor
        {
            get { return _Minor; }
            private set { _Minor = value; }
        }
        /// <summary>
        /// Filled by Update through the out parameter of GetFirmwareVersion, which sets it to empty
        /// on every failed try, and matched by substring in GetModels.
        /// </summary>
        private string _vFirmware = "";
        public string vFirmware
        {
            get { return _vFirmware; }
            private set { _vFirmware = value; }
        }
        /// <summary>
        /// Model detection goes by substring, so the order of the checks matters. "DPS-EX" must be
        /// tested before "DPS", since every DPS-EX string also contains "DPS". Any firmware string
        /// that matches nothing, including an empty one, falls through to CDP.
        /// </summary>
        public void GetModels()
        {
            // IndexOf with a string argument is case-sensitive by default, so a lower-case "dps"
            // would not match any test and the string would fall through to CDP.
            if (_vFirmware.IndexOf("DPS-EX") != -1)
            {
                _model = Models.DPS_EX;
            }
            else if (_vFirmware.IndexOf("DPS") != -1)
            {
                _model = Models.DPS;
            }
            else if (_vFirmware.IndexOf("PMK") != -1)
            {
                _model = Models.PMK;
            }
            else if (_vFirmware.IndexOf("273") != -1)
            {
                // Any firmware string with the digits "273" in it counts as DPG. Because this test
                // comes after PMK, a string that contains both is classed as PMK.
                _model = Models.DPG;
            }
            else
            {
                _model = Models.CDP;
            }

            // Pulls major and minor out of a string such as "xxxV2.15". Because of ExplicitCapture
            // only the named groups 1 and 2 are captured, and the "." matches any character. If
            // there is no match, Major and Minor keep their earlier values.
            Match match = Regex.Match(_vFirmware
                , @"^\S*V(?<1>\d+).(?<2>\d+)(.\S*)?"
                , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                // Both groups are \d+, so int.Parse only ever sees digits. Example: "xxxV2.15"
                // gives Major 2 and Minor 15.
                this.Major = int.Parse(match.Groups[1].Value);
                this.Minor = int.Parse(match.Groups[2].Value);
                // Example: CDP firmware at version 1.01 gives Major 1 and Minor 1, so the flag is
                // cleared, while 1.02 leaves it as it was. The flag is only ever cleared here and
                // never set back to true.
                if (this.Model == Models.CDP)
                {
                    if (this.Major == 1 && this.Minor < 2)
                    {
                        this.IsFactoryCalibratable = false; // no Factory Cal Instruction Code
                    }
                }
                else if (this.Model == Models.PMK)
                {
                    if (this.Major == 1 && this.Minor < 3)
                    {
                        this.IsFactoryCalibratable = false; // no Factory Cal Instruction Code
                    }
                }
            }

            // The digit limits depend on Model and Major, so they are only right after the
            // firmware version has been parsed. Quartz sensors get one more display digit than
            // other sensors.
            if (this.Model == Models.CDP && (this.Major == 3 || this.Major == 4 || this.Major == 8))
            {
                // isQuartzSensor controls the filter and sensor steps in Update, SetFilterEnable,
                // PressureForCal_kPa, GetCalPoints and the ForPM calibration helpers.
                isQuartzSensor = true;
                minDigit = 5;
                maxDigit = 7;
            }
            else
            {
                isQuartzSensor = false;
                minDigit = 4;
                maxDigit = 6;
            }
        }
        /// <summary>
        /// Sends ":R:OVER" and returns the fourth colon field with trailing NUL characters
        /// stripped. A reply without the marker, or with fewer than four fields, returns false and
        /// leaves value empty.
        /// </summary>
        public bool GetFirmwareVersion(out string value)
        {
            value = string.Empty;
            string response = Owner.FwModuleCommand(this.Address, ":R:OVER");
            if (response.IndexOf("F:OVER") != -1)
            {
                // Split always returns an array, so the Length test is the check that keeps tmp[3]
                // in range.
                string[] tmp = response.Split(':');
                if (tmp != null && tmp.Length >= 4)
                {
                    value = tmp[3].TrimEnd('\0');

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Filled by Update and used as the profile key in InitialRangeInfos and GetRangeInfo.
        /// While it is empty, GetRangeInfo loads no zero offsets.
        /// </summary>
        private string _serialNumber = string.Empty;
        public string SerialNumber
        {
            get { return _serialNumber; }
            private set { _serialNumber = value; }
        }
        /// <summary>
        /// DPG modules give their serial through OCODE and all other models through OTYPE. Both
        /// paths take the fourth field, but only the OTYPE path strips trailing NULs. Model must
        /// already be set by GetModels, which is why Update reads the firmware first.
        /// </summary>
        public bool GetSerialNumber(out string value)
        {
            value = string.Empty;

            string response;
            if (this.Model == Models.DPG)
            {
                response = this.Owner.FwModuleCommand(this.Address, ":R:OCODE");
                if (response.IndexOf("F:OCODE") != -1)
                {
                    string[] tmp = response.Split(':');
                    if (tmp != null && tmp.Length >= 4)
                    {
                        value = tmp[3];

                        return true;
                    }
                }
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, ":R:OTYPE");
                if (response.IndexOf("F:OTYPE") != -1)
                {
                    string[] tmp = response.Split(':');
                    if (tmp != null && tmp.Length >= 4)
                    {
                        value = tmp[3].TrimEnd('\0');

                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// The defaults 5 and 7 hold only until GetModels runs; after that, non-quartz modules get
        /// 4 and 6 and quartz modules get 5 and 7.
        /// </summary>
        private int minDigit = 5;
        public int MinDigit
        {
            get
            {
                return this.minDigit;
            }
        }
        /// <summary>
        /// Also exposed as Digits, which Decimals uses as the total number of digits available for
        /// display.
        /// </summary>
        private int maxDigit = 7;
        public int MaxDigit
        {
            get
            {
                return this.maxDigit;
            }
        }
        
        /// <summary>
        /// Returns the same value as MaxDigit. Decimals subtracts the integer digits of the range
        /// from it.
        /// </summary>
        public int Digits
        {
            get
            {
                return maxDigit;
            }
        }
        /// <summary>
        /// The decimals are the digits left once the integer part of the larger end of the range,
        /// taken as an absolute value, has been shown. Example: 6 digits and a range of -100 to
        /// 2000 gives 4 integer digits, so 2 decimals remain. The result is never negative.
        /// </summary>
        public int Decimals
        {
            get
            {
                // The limits are converted from the module unit into the controller unit before
                // the digits are counted, so changing the controller unit changes Decimals. Unlike
                // Lower and Upper, no gauge/absolute shift or auto-range widening is applied.
                float lower = (float)PressureUnits.Convert(this.LRV, this.PressureUnit, this.Owner.PressureUnit);
                float upper = (float)PressureUnits.Convert(this.URV, this.PressureUnit, this.Owner.PressureUnit);

                double max = System.Math.Abs(lower) > System.Math.Abs(upper) ? System.Math.Abs(lower) : System.Math.Abs(upper);

                // The cast to long drops the fraction before Formatter.Integerbits counts the
                // integer digits, so 999.9 is counted as 999.
                int integerBits = Formatter.Integerbits((long)max);

                // If the integer part needs more digits than Digits allows, 0 is returned rather
                // than a negative count.
                if (integerBits > this.Digits)
                    return 0;
                else
                    return this.Digits - integerBits;
            }
        }

        public float LRV
        {
            get
            {
                // Reads the active range. The default entry that the constructor adds keeps this
                // readable before Update, and InitialRangeInfos resets rangeIndex to 0 before it
                // replaces the list.
                return this.rangeInfos[this.rangeIndex].LRV;
            }
        }
        public float URV
        {
            get
            {
                return this.rangeInfos[this.rangeIndex].URV;
            }
        }

        /// <summary>
        /// Order: start from the active range; in auto-range take the lowest LRV of all ranges; a
        /// multi-display module overrides that with its own range; then shift by 100 kPa between
        /// gauge and absolute to match the controller; and only then convert to the controller
        /// unit. The shift must use the module unit, so it has to happen before the unit
        /// conversion.
        /// </summary>
        public float Lower
        {
            get
            {
                // tmpLower is a double, so the 100 kPa shifts and the unit conversion run at
                // double precision before the final cast to float.
                double tmpLower = this.LRV;
                if (this.isMultiRange && this.isAutoRange)
                {
                    // Example: two ranges with LRV -100 and 0 in auto-range give -100, so the
                    // lower bound covers every range the module can switch to. The values are
                    // compared as stored, without unit conversion.
                    foreach (RangeInfo info in this.rangeInfos)
                    {
                        if (info.LRV < tmpLower)
                            tmpLower = info.LRV;
                    }
                }

                //      2011.12.02 MultiDisplay Module 相关的问题解决。
                if (this.IsMultiRangeDisplay && this.multiModuleManager != null)
                {
                    // For any selection other than 0x80, the value of CurrentRange.LRV is taken
                    // without conversion and is later converted from this module's unit.
                    if (this.multiModuleManager.SelectIndex != 0x80 
                        && this.multiModuleManager.CurrentRange != null)
                    {
                        tmpLower = this.multiModuleManager.CurrentRange.LRV;
                    }
                    else if (this.multiModuleManager.SelectIndex == 0x80//Auto:Absolute
                        && this.multiModuleManager.MultiDisplayRangeCombineInAbs != null)
                    {
                        // The combined absolute range is first converted from its own unit into
                        // the module unit, so the 100 kPa subtraction below is done in the module
                        // unit.
                        tmpLower = PressureUnits.Convert(this.multiModuleManager.MultiDisplayRangeCombineInAbs.LRV
                           , this.multiModuleManager.MultiDisplayRangeCombineInAbs.PressureUnit, this.PressureUnit);
                        // MultiDisplayRangeCombineInAbs is absolute, so it is moved to gauge by
                        // subtracting 100 kPa when the module type is not absolute. The
                        // gauge/absolute adjustment below then applies on top of this.
                        if (this.Type != PressureType.Absolute )//是绝对值的时候，就不管啦。
                        {
                            // Together with the adjustment below, a gauge-type module on an
                            // absolute controller gets the combined absolute range back unchanged,
                            // while on a gauge controller the range ends up 100 kPa lower.
                            tmpLower = tmpLower - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                        }
                    }
                }
                //2011.12.02 MultiDisplay Module 相关的问题解决。

                if (this.Owner.PressureType == PressureType.Absolute && this.Type != PressureType.Absolute)
                {
                    // Example: a gauge range of 0 to 200 kPa on an absolute controller gives 100
                    // to 300 kPa. The offset is a fixed 100 kPa, not the live atmosphere.
                    tmpLower = tmpLower + PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                else if (this.Owner.PressureType != PressureType.Absolute && this.Type == PressureType.Absolute)
                {
                    // Example: an absolute range of 0 to 700 kPa on a gauge controller gives -100
                    // to 600 kPa.
                    tmpLower = tmpLower - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                // The conversion to the controller unit comes last, after every shift has been
                // made in the module unit.
                return (float)PressureUnits.Convert(tmpLower, this.PressureUnit, this.Owner.PressureUnit);
            }
        }
        /// <summary>
        /// Works like Lower, but in auto-range it takes the highest URV over all ranges.
        /// </summary>
        public float Upper
        {
            get
            {
                // Goes through the same steps as Lower. The same shift rules also appear in
                // GetRangeText, so the three give matching limits only while they are changed
                // together.
                double tmpUpper = this.URV;
                if (this.isMultiRange && this.isAutoRange)
                {
                    foreach (RangeInfo info in this.rangeInfos)
                    {
                        // Example: ranges with URV 100 and 700 in auto-range give 700.
                        if (info.URV > tmpUpper)
                            tmpUpper = info.URV;
                    }
                }

                //      2011.12.02 MultiDisplay Module 相关的问题解决。
                if (this.IsMultiRangeDisplay && this.multiModuleManager != null)
                {
                    // As in Lower, any selection other than 0x80 uses CurrentRange.URV as stored,
                    // and that value is later converted from the module unit.
                    if (this.multiModuleManager.SelectIndex != 0x80 
                        && this.multiModuleManager.CurrentRange != null)
                    {
                        tmpUpper = this.multiModuleManager.CurrentRange.URV;
                    }
                    else if (this.multiModuleManager.SelectIndex == 0x80//Auto:Absolute
                        && this.multiModuleManager.MultiDisplayRangeCombineInAbs != null)
                    {
                        // The combined absolute URV is converted into the module unit before the
                        // gauge adjustment, just as for the lower limit.
                        tmpUpper = PressureUnits.Convert(this.multiModuleManager.MultiDisplayRangeCombineInAbs.URV
                            , this.multiModuleManager.MultiDisplayRangeCombineInAbs.PressureUnit, this.PressureUnit);
                        if (this.Type != PressureType.Absolute)
                        {
                            tmpUpper = tmpUpper - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                        }
                    }
                }
                //2011.12.02 MultiDisplay Module 相关的问题解决。

                if (this.Owner.PressureType == PressureType.Absolute && this.Type != PressureType.Absolute)
                {
                    tmpUpper = tmpUpper + PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                else if (this.Owner.PressureType != PressureType.Absolute && this.Type == PressureType.Absolute)
                {
                    tmpUpper = tmpUpper - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                return (float)PressureUnits.Convert(tmpUpper, this.PressureUnit, this.Owner.PressureUnit);
            }
        }

        /// <summary>
        /// Unit id of the active range as InitialRangeInfos stored it. PressureUnit turns it into a
        /// unit object through PressureUnits.GetUnitByGuid.
        /// </summary>
        public byte PressureUnitID
        {
            get
            {
                return this.rangeInfos[this.rangeIndex].PressureUnitID;
            }
        }
        /// <summary>
        /// Every shift and conversion in this class that starts from LRV or URV treats those values
        /// as being in this unit.
        /// </summary>
        public PressureUnit PressureUnit
        {
            get
            {
                return PressureUnits.GetUnitByGuid(this.PressureUnitID);
            }
        }

        /// <summary>
        /// A multi-display module reports the pressure type of its manager and ignores the type
        /// stored in the active range.
        /// </summary>
        public PressureType Type
        {
            get
            {
                // Both the flag and a manager are required. If the flag is set but the manager is
                // null, the type of the active range is used.
                if (this.IsMultiRangeDisplay && this.multiModuleManager != null)
                {
                    return this.multiModuleManager.PType;
                }
                else
                {
                    // For a single-range module this is the type the module reported, taken from
                    // the telegram's type byte or from the ORAN type field.
                    return this.rangeInfos[this.rangeIndex].Type;
                }
            }
        }

        /// <summary>
        /// In every other case this is the accuracy stored with the active range. Ranges built by
        /// GetRangeInfo use RangeInfo's four-argument constructor, which is given no accuracy
        /// value.
        /// </summary>
        public float Accuracy
        {
            get
            {
                // Major version 6 always reports 0.01 whatever the range says.
                if ((this.Major == 6))
                {
                    return 0.01f;
                }
                else
                    return this.rangeInfos[this.rangeIndex].Accuracy;
            }
        }

        public float Pressure
        {
            // No module command is sent; the value comes from Owner.Livedata at this module's
            // Index, so that array must hold at least Index+1 entries.
            get { return this.Owner.Livedata.Pressures[this.Index]; }
        }

        /// <summary>
        /// Like Pressure, this reads the controller's live data by Index rather than asking the
        /// module.
        /// </summary>
        public bool IsOnline
        {
            get { return this.Owner.Livedata.Onlines[this.Index]; }
        }

        /// <summary>
        /// Set only by the constructor; the four-argument constructor passes false.
        /// </summary>
        private bool _Controllable = false;
        public bool Controllable
        {
            get { return _Controllable; }
            private set { _Controllable = value; }
        }

        /// <summary>
        /// Written only by GetModels, which sets it only for CDP firmware with Major 3, 4 or 8.
        /// </summary>
        private bool isQuartzSensor = false;
        public bool IsQuartzSensor
        {
            get { return this.isQuartzSensor; }
        }
        /// <summary>
        /// Starts as true. GetModels may clear it for CDP below version 1.2 and for PMK below 1.3.
        /// </summary>
        private bool _IsFactoryCalibratable = true;
        public bool IsFactoryCalibratable
        {
            get { return _IsFactoryCalibratable; }
            private set { _IsFactoryCalibratable = value; }
        }

        /// <summary>
        /// CDP is both the default and the fallback in GetModels, so a module whose firmware was
        /// never read takes the CDP branch in every Model test.
        /// </summary>
        private Models _model = Models.CDP;
        public Models Model
        {
            get { return _model; }
            private set { _model = value; }
        }

        /// <summary>
        /// Set once by the constructor. FwModuleCommand, SendTelegram, the live data and the
        /// controller's unit and pressure type all come through it.
        /// </summary>
        private Controller _Owner = null;
        public Controller Owner
        {
            get { return _Owner; }
        }
        #endregion

        /// <summary>
        /// Chains to the full constructor with controllable set to false.
        /// </summary>
        public PressureModule(int index, Controller owner, byte address, ushort code)
            : this(index, owner, address, code, false)
        {
        }
        /// <summary>
        /// Sends no command. Update must run before firmware, serial number and ranges reflect the
        /// module.
        /// </summary>
        public PressureModule(int index, Controller owner, byte address, ushort code, bool controllable)
        {
            this._Owner = owner;
            this.Index = index;
            this.Address = address;
            this.Code = code;
            this.Controllable = controllable;

            // One default range is added so that LRV, URV and the unit can be indexed before
            // Update has read the module.
            this.rangeInfos.Add(new RangeInfo());
        }

        /// <summary>
        /// Builds the text "(lower ~ upper)unit" in controller units, with the same 100 kPa
        /// gauge/absolute shift as Lower and Upper. For a multi-display module with a current
        /// range, auto selection (0x80) adds an "Auto:" prefix.
        /// </summary>
        public string GetRangeText()
        {
            // With a current range on a multi-display module, this works in CurrentRange's own
            // unit and makes the shift in that unit; otherwise it uses the active range and the
            // module unit.
            double tmpLower = 0;
            double tmpUpper = 0;
            // Unlike Lower and Upper, this never widens to all ranges in auto-range and never uses
            // the combined absolute range. It shows only the current or the active range.
            if (this.IsMultiRangeDisplay && this.MultiModuleManager != null && this.MultiModuleManager.CurrentRange != null)
            {
                //2011.12.02 MultiDisplay Module 相关的问题解决。
                if (this.Owner.PressureType == PressureType.Absolute && this.Type != PressureType.Absolute)
                {
                    // Example: a current range of 0 to 200 kPa of gauge type on an absolute
                    // controller in kPa gives 100 and 300 before Utils.TrimLRV and TrimURV format
                    // them.
                    tmpLower = this.MultiModuleManager.CurrentRange.LRV + PressureUnits.ConvertFromKPa(100d, this.MultiModuleManager.CurrentRange.PressureUnit);
                    tmpUpper = this.MultiModuleManager.CurrentRange.URV + PressureUnits.ConvertFromKPa(100d, this.MultiModuleManager.CurrentRange.PressureUnit);
                }
                else if (this.Owner.PressureType != PressureType.Absolute && this.Type == PressureType.Absolute)
                {
                    tmpLower = this.MultiModuleManager.CurrentRange.LRV - PressureUnits.ConvertFromKPa(100d, this.MultiModuleManager.CurrentRange.PressureUnit);
                    tmpUpper = this.MultiModuleManager.CurrentRange.URV - PressureUnits.ConvertFromKPa(100d, this.MultiModuleManager.CurrentRange.PressureUnit);
                }
                else
                {
                    tmpLower = this.MultiModuleManager.CurrentRange.LRV;
                    tmpUpper = this.MultiModuleManager.CurrentRange.URV;
                }
                // Both limits are cast to float here and again in the Format call, so they are
                // rounded to float precision before they are trimmed.
                tmpLower = (float)PressureUnits.Convert(tmpLower, this.MultiModuleManager.CurrentRange.PressureUnit, this.Owner.PressureUnit);
                tmpUpper = (float)PressureUnits.Convert(tmpUpper, this.MultiModuleManager.CurrentRange.PressureUnit, this.Owner.PressureUnit);
                //2011.12.02 MultiDisplay Module 相关的问题解决。

                if (multiModuleManager.SelectIndex == 0x80)
                {
                    // The unit name comes from the controller, matching the unit the limits were
                    // converted into.
                    return string.Format("Auto:({0} ~ {1}){2}"
                       , Utils.TrimLRV((float)tmpLower, (float)tmpUpper)
                       , Utils.TrimURV((float)tmpLower, (float)tmpUpper), this.Owner.PressureUnitName);
                }
                else
                {
                    return string.Format("({0} ~ {1}){2}"
                       , Utils.TrimLRV((float)tmpLower, (float)tmpUpper)
                       , Utils.TrimURV((float)tmpLower, (float)tmpUpper), this.Owner.PressureUnitName);
                }
            }
            else
            {
                //2011.12.02 MultiDisplay Module 相关的问题解决。
                if (this.Owner.PressureType == PressureType.Absolute && this.Type != PressureType.Absolute)
                {
                    tmpLower = this.LRV + PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                    tmpUpper = this.URV + PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                else if (this.Owner.PressureType != PressureType.Absolute && this.Type == PressureType.Absolute)
                {
                    tmpLower = this.LRV - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                    tmpUpper = this.URV - PressureUnits.ConvertFromKPa(100d, this.PressureUnit);
                }
                else
                {
                    tmpLower = this.LRV;
                    tmpUpper = this.URV;
                }
                tmpLower = (float)PressureUnits.Convert(tmpLower, this.PressureUnit, this.Owner.PressureUnit);
                tmpUpper = (float)PressureUnits.Convert(tmpUpper, this.PressureUnit, this.Owner.PressureUnit);
                //2011.12.02 MultiDisplay Module 相关的问题解决。

                return string.Format("({0} ~ {1}){2}"
                    , Utils.TrimLRV((float)tmpLower, (float)tmpUpper)
                    , Utils.TrimURV((float)tmpLower, (float)tmpUpper), this.Owner.PressureUnitName);
            }
        }

        #region OCEAN Function

        /// <summary>
        /// Order matters here: the firmware has to be read before the serial number, because DPG
        /// uses a different serial command. Both must come before InitialRangeInfos, which needs
        /// the model and uses the serial number as the profile key. It must also come before the
        /// quartz steps, which depend on GetModels. Read failures are tolerated, and the method
        /// always returns true.
        /// </summary>
        public bool Update()
        {
            for (int i = 0; i < 3; i++)
            {
                // On failure _vFirmware is set to empty. If all three tries fail, GetModels is
                // never called, so the model stays as it was before.
                if (GetFirmwareVersion(out this._vFirmware))
                {
                    GetModels();

                    break;
                }
            }

            // The serial read depends on Model, so it relies on GetModels having run in the loop
            // above. If all three tries fail, _serialNumber is left empty, and GetRangeInfo then
            // skips loading zero offsets.
            for (int i = 0; i < 3; i++)
            {
                if (GetSerialNumber(out this._serialNumber))
                {
                    break;
                }
            }

            // Runs even when both reads failed, so ranges are rebuilt on every Update.
            this.InitialRangeInfos();

            //如果是高精度石英晶体传感器，则需要设置滤波参数。
            if (this.IsQuartzSensor)
            {
                // Both filter flags are sent as 0 with parameter 1. SetFilterEnable sends only for
                // CDP quartz sensors, and GetModels sets the quartz flag only for CDP.
                for (int i = 0; i < 3; i++)
                {
                    if (SetFilterEnable(false, false, 1))
                    {
                        break;
                    }
                }
            }
            //end 如果是高精度石英晶体传感器，则需要设置滤波参数

            if (this.IsQuartzSensor)
            {
                // AutoDisableQuartzBraoSensor is a controller setting. When it is on, the module's
                // BMPAG flag is read and, if it reads 1, written back as 0.
                if (this.Owner.AutoDisableQuartzBraoSensor)
                {
                    // If all three reads fail, brao stays false and nothing is written.
                    bool brao = false;
                    for (int i = 0; i < 3; i++)
                    {
                        if (GetQuartzBraoSensorEnable(out brao))
                        {
                            break;
                        }
                    }

                    // The write is tried once, and its result is not checked.
                    if (brao)
                    {
                        SetQuartzBraoSensorDisable(false);
                    }
                }
            }
            // Update returns true even when every module read above failed.
            return true;
        }
        /// <summary>
        /// Resets only the identity fields. Ranges, version numbers, digit limits, the quartz flag
        /// and multi-range state keep their values until the next Update.
        /// </summary>
        public void Initialize()
        {
            this.SerialNumber = string.Empty;
            this.Model = Models.CDP;
            this.vFirmware = string.Empty;
        }

        /// <summary>
        /// Rebuilds rangeInfos from the module. Any previous multi-display manager is disposed
        /// first. rangeIndex is reset to 0 before the list is replaced so that it can never point
        /// past the new list.
        /// </summary>
        private void InitialRangeInfos()
        {
            this.rangeIndex = 0;

            // The old manager is disposed before the ranges are read again. If the module no
            // longer reports multi-display, the field stays null afterwards.
            if (this.multiModuleManager != null)
            {
                this.multiModuleManager.Dispose();
                this.multiModuleManager = null;
            }

            // A new list is built and swapped in when complete, so LRV and URV keep reading the
            // old list until then.
            List<RangeInfo> ranges = new List<RangeInfo>();

            int i = 0;
            byte rangeUnitId = 0;
            float rangeLRV = 0.0f, rangeURV = 0.0f, rangeAccuracy = 0.0f;
            PressureType rangeType;

            // If all three tries fail, the out parameter leaves isMultiRange false, and the
            // single-range path is taken.
            for (i = 0; i < 3; i++)
            {
                if (GetMultiRangeFlag(out this.isMultiRange))
                {
                    break;
                }
            }

            // Single-range path: one range at index 0, read first through the controller and then
            // through ORAN as the fallback.
            if (!this.isMultiRange)
            {
                rangeUnitId = 0;
                rangeLRV = 0.0f;
                rangeURV = 0.0f;
                rangeAccuracy = 0.0f;
                rangeType = PressureType.Gauge;

                // First tries a controller telegram that returns LRV and URV as floats, followed
                // by a unit byte and a type byte. Only if that fails does it fall back to the
                // module's ORAN text command.
                CDatagram response = this.Owner.SendTelegram(new CTelegram(this.Owner.Address, this.Code, (byte[])null), 3u);
                // Block layout: bytes 0 to 3 hold LRV, 4 to 7 URV, byte 8 is the controller's unit
                // code mapped to the system unit id, and byte 9 is the pressure type. No accuracy
                // comes back on this path.
                if (response.Response == CResponse.OP_OK)
                {
                    rangeLRV = DataConverter.ToSingle(response.Block, 0);
                    rangeURV = DataConverter.ToSingle(response.Block, 4);
                    rangeUnitId = (byte)ControllerPressureUnitsMap.GetSystemPressureUnitId(response.Block[8]);
                    rangeType = (PressureType)response.Block[9];
                }
                else
                {
                    // GetRange resets its outputs to zeros, unit id 0 and Absolute on failure. If
                    // all tries fail, the range is still added with those values.
                    for (i = 0; i < 3; i++)
                    {
                        if (GetRange(out rangeLRV, out rangeURV, out rangeUnitId, out rangeType, out rangeAccuracy))
                        {
                            break;
                        }
                    }
                }
                // Index 0 is passed for the zero-offset key, but on this path isMultiRange is
                // false, so the bare key names are used.
                ranges.Add(GetRangeInfo(0, rangeLRV, rangeURV, rangeUnitId, rangeType));
                this.rangeInfos = ranges;

                // Multi-display detection is only tried for module slots 0 and 1. If rangeCount is
                // greater than 1 but building the manager fails, isMultiRangeDisplay is cleared.
                if (this.Index == 0 || this.Index == 1)
                {
                    // rangeCount stays 0 if OMRSUM never answers, which counts as not
                    // multi-display.
                    int rangeCount = 0;
                    for (i = 0; i < 3; i++)
                    {
                        if (GetIsMultipDisplayModule(out rangeCount))
                        {
                            break;
                        }
                    }

                    // A single display range, or none, clears the multi-display flag, while the
                    // manager field stays null after the disposal above.
                    if (rangeCount > 1)
                    {
                        PressureMultiRangeManager manager = null;
                        // Each try rebuilds the list from scratch. CreateManager receives this
                        // module's unit and Model, so both must already be final here.
                        for (i = 0; i < 3; i++)
                        {
                            List<RangeInfo> rangeItems = new List<RangeInfo>();
                            if (this.GetMultipDisplayModuleRanges_ByLoop(rangeCount, out rangeItems))
                            {
                                manager = PressureMultiRangeManager.CreateManager(rangeItems.ToArray(), this.PressureUnit, this.Model);
                                break;
                            }
                        }
                        // The manager is accepted only when it reports a successful
                        // initialisation; otherwise the flag is cleared and the field stays null.
                        if (manager != null && manager.IsInitializeSuccess)
                        {
                            this.isMultiRangeDisplay = true;
                            this.multiModuleManager = manager;
                        }
                        else
                            this.isMultiRangeDisplay = false;
                    }
                    else
                        this.isMultiRangeDisplay = false;
                }
            }
            else
            {
                // Multi-range path: the ranges are read from the module, then auto state and index
                // are restored from the profile or, failing that, read back from the module.
                try
                {
                    // Multi-range modules are read as exactly two ranges, 0 and 1. If a range
                    // cannot be read, it is stored as zeros.
                    for (byte rangeNo = 0; rangeNo < 2; rangeNo++)
                    {
                        rangeUnitId = 0;
                        rangeLRV = 0.0f;
                        rangeURV = 0.0f;
                        rangeAccuracy = 0.0f;
                        rangeType = PressureType.Gauge;

                        for (i = 0; i < 3; i++)
                        {
                            if (GetMultiRangeByIndex(rangeNo, out rangeLRV, out rangeURV, out rangeUnitId, out rangeType, out rangeAccuracy))
                            {
                                break;
                            }
                        }
                        // rangeNo is also the key suffix in GetRangeInfo, so range 0 loads
                        // "AbsoluteZeroOffset0" and range 1 loads "AbsoluteZeroOffset1".
                        ranges.Add(GetRangeInfo(rangeNo, rangeLRV, rangeURV, rangeUnitId, rangeType));
                    }
                    this.rangeInfos = ranges;

                    #region 从配置文件中获取默认的Index

                    // Auto-range state and range index come from a per-serial profile. If a value
                    // is missing or unparsable, bool.Parse, float.Parse or byte.Parse throws, and
                    // the catch block then reads the current state back from the module instead.
                    BradaTia.Profile.iProfile profile = new BradaTia.Profile.iProfile(BradaTia.Windows.Forms.ApplicationEx.StartupPath + @"\Profile\PressureModuleRange.config");
                    // All three values are looked up under the serial number read earlier in
                    // Update.
                    string valueiAutoRange = profile.GetValue(this.SerialNumber, "IsAutoRange");
                    string valueAutoRangeThreshold = profile.GetValue(this.SerialNumber, "AutoRangeThreshold");
                    string valuerangeIndex = profile.GetValue(this.SerialNumber, "RangeIndex");

                    for (int retryTimes = 0; retryTimes < 3; retryTimes++)
                    {
                        // If all three writes fail without throwing, the catch path is not taken,
                        // and the local auto flag and threshold keep their earlier values.
                        if (this.SetMultiRangeAutoState(bool.Parse(valueiAutoRange), float.Parse(valueAutoRangeThreshold)))
                        {
                            break;
                        }
                    }

                    // The index is restored only in manual mode. In auto mode the module picks the
                    // range, and rangeIndex stays at 0 from the reset at the top.
                    if (!this.isAutoRange)
                    {
                        for (int retryTimes = 0; retryTimes < 3; retryTimes++)
                        {
                            // A successful write also stores the index in rangeIndex directly,
                            // without the clamp in the RangeIndex setter.
                            if (this.SetMultiRangeIndex(byte.Parse(valuerangeIndex)))
                            {
                                break;
                            }
                        }
                    }

                    #endregion
                }
                catch
                {
                    // Any exception in the try block ends up here after rangeInfos already holds
                    // the two ranges, so this path only reads back the auto state and the index
                    // from the module.
                    for (i = 0; i < 3; i++)
                    {
                        if (GetMultiRangeAutoState(out this.isAutoRange, out this.autoRangeThreshold))
                        {
                            break;
                        }
                    }

                    // If all three index reads fail, the out parameter leaves rangeIndex at 0.
                    for (i = 0; i < 3; i++)
                    {
                        if (GetMultiRangeIndex(out this.rangeIndex))
                        {
                            break;
                        }
                    }
                }

                // Called on every multi-range initialisation, whichever path was taken above.
                Controller.Entity.UpdateMultiRangeInfo();
            }
        }

        /// <summary>
        /// For absolute ranges, zero-offset settings are loaded from Zero.config under the serial
        /// number. Multi-range modules append the range index to each key, for example
        /// "AbsoluteZeroOffset1". Any parse error is swallowed, and the range is then left without
        /// an offset.
        /// </summary>
        private RangeInfo GetRangeInfo(int rangeIndex, float lrv, float urv, byte pressureUnitId, PressureType type)
        {
            // The zero-offset fields are copied only when both the offset and the enabled string
            // are non-empty; the date may be empty.
            RangeInfo info = new RangeInfo(lrv, urv, pressureUnitId, type);
            // Only absolute ranges of a module with a known serial number look up zero offsets;
            // gauge ranges return the bare RangeInfo.
            if (type == PressureType.Absolute && !string.IsNullOrEmpty(this.SerialNumber))
            {
                try
                {
                    if (!string.IsNullOrEmpty(this.SerialNumber))
                    {
                        BradaTia.Profile.iProfile profile = new BradaTia.Profile.iProfile(BradaTia.Windows.Forms.ApplicationEx.StartupPath + @"\Profile\Zero.config");

                        // rangeIndex.ToString("") formats like ToString(), so index 1 gives the
                        // key suffix "1". Single-range modules use the bare key names.
                        string valueAbsoluteZeroOffset = profile.GetValue(this.SerialNumber, "AbsoluteZeroOffset" + ((this.isMultiRange)?rangeIndex.ToString(""):string.Empty));
                        string valueAbsoluteZeroOffsetEnabled = profile.GetValue(this.SerialNumber, "AbsoluteZeroOffsetEnabled"+ ((this.isMultiRange)?rangeIndex.ToString(""):string.Empty));
                        string valueAbsoluteZeroDate = profile.GetValue(this.SerialNumber, "AbsoluteZeroDate" + ((this.isMultiRange) ? rangeIndex.ToString("") : string.Empty));

                        if (!string.IsNullOrEmpty(valueAbsoluteZeroOffset) && !string.IsNullOrEmpty(valueAbsoluteZeroOffsetEnabled))
                        {
                            // If float.Parse succeeds but bool.Parse throws, AbsoluteZeroOffset is
                            // already set while the enabled flag keeps its default.
                            info.AbsoluteZeroOffset = float.Parse(valueAbsoluteZeroOffset);
                            info.AbsoluteZeroOffsetEnabled = bool.Parse(valueAbsoluteZeroOffsetEnabled);
                            info.AbsoluteZeroDate = valueAbsoluteZeroDate;
                        }
                    }
                }
                catch
                {
                }
            }

            return info;
        }
        /// <summary>
        /// 获得是否是多量程模块。
        /// </summary>
        /// <param name="rangeCount"></param>
        /// <returns></returns>
        private bool GetIsMultipDisplayModule(out int rangeCount)
        {
            // rangeCount is set to 0 first. A failed or unparsable reply therefore always reports
            // 0 ranges, because int.Parse throws before the assignment.
            rangeCount = 0;
            try
            {
                string response = this.Owner.FwModuleCommand(this.Address, ":R:OMRSUM");
                // The module is expected to answer with the "1:F:OMRSUM:" prefix. A count that
                // does not parse is logged and treated as a failure.
                if (response.IndexOf(@"1:F:OMRSUM:") != -1)
                {
                    // The count is the fourth colon field, counting the leading address and marker
                    // fields.
                    string[] parms = response.Split(':');

                    if (parms != null && parms.Length >= 4)
                    {
                        string countStr = parms[3].Trim();
                        // Example: a fourth field of " 3 " trims to "3" and gives 3, which
                        // InitialRangeInfos treats as a multi-display module.
                        rangeCount = int.Parse(countStr);
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Exceptions from the command itself are also caught and logged here, and the call
                // returns false.
                LogHelper.WriteError(typeof(PressureModule), e.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the ranges in blocks: the first block, and a second block only when rangeCount is
        /// above 5. Every field must have exactly 5 "_"-separated parts, otherwise the whole read
        /// fails.
        /// </summary>
        private bool GetMultipDisplayModuleRanges(int rangeCount, PressureType type, out List<RangeInfo> ranges)
        {
            // Each field after the third has the form a_b_c_d_e. Part 0 is ignored, parts 1 and 2
            // are LRV and URV, part 3 is the unit name and part 4 the accuracy. Every range gets
            // the type passed in, because this reply carries none.
            ranges = new List<RangeInfo>();
            try
            {   //  #1
                // The first block is always requested; a reply without the marker fails the whole
                // read.
                string response = this.Owner.FwModuleCommand(this.Address, @":R:ALLRANGE:1");

                if (response.IndexOf(@"1:F:ALLRANGE") != -1)
                {
                    string[] parms = response.Split(':');

                    if (parms.Length > 3)
                    {
                        // Every field from index 3 to the end must parse, so one malformed field
                        // drops the whole block.
                        for (int i = 3; i < parms.Length; i++)
                        {
                            string[] infos = parms[i].Split('_');
                            if (infos.Length == 5)
                            {
                                float tmpLRV = float.Parse(infos[1].Trim());
                                float tmpURV = float.Parse(infos[2].Trim());
                                // If GetUnitByName finds no unit and returns null, reading Guid
                                // throws and the outer catch returns false.
                                PressureUnit tmpPUnit = PressureUnits.GetUnitByName(infos[3].Trim());
                                float accuracy = float.Parse(infos[4].Trim());
                                RangeInfo rangeItem = new RangeInfo(tmpLRV, tmpURV, (byte)tmpPUnit.Guid, type, accuracy);
                                ranges.Add(rangeItem);
                            }
                            else
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                //#2
                if (rangeCount <= 5)
                {
                    // A count of 5 or less returns after the first block, however many fields it
                    // held.
                    return true;
                }
                // The second block is appended after the first, so the list order follows block
                // order.
                response = this.Owner.FwModuleCommand(this.Address, @":R:ALLRANGE:2");

                if (response.IndexOf(@"1:F:ALLRANGE") != -1)
                {
                    string[] parms = response.Split(':');

                    if (parms.Length > 3)
                    {
                        for (int i = 3; i < parms.Length; i++)
                        {
                            string[] infos = parms[i].Split('_');
                            if (infos.Length == 5)
                            {
                                float tmpLRV = float.Parse(infos[1].Trim());
                                float tmpURV = float.Parse(infos[2].Trim());
                                PressureUnit tmpPUnit = PressureUnits.GetUnitByName(infos[3].Trim());
                                float accuracy = float.Parse(infos[4].Trim());
                                RangeInfo rangeItem = new RangeInfo(tmpLRV, tmpURV, (byte)tmpPUnit.Guid, type, accuracy);
                                ranges.Add(rangeItem);
                            }
                            else
                                return false;
                        }

                        // The second block counts as read only if it has at least one field after
                        // the marker fields.
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads ranges 1..rangeCount one at a time, with up to three tries each. A reply with the
        /// right marker but not exactly 9 fields fails at once without a retry. Any parse exception
        /// makes the whole call fail, and the list built so far is dropped by the caller.
        /// </summary>
        private bool GetMultipDisplayModuleRanges_ByLoop(int rangeCount, out List<RangeInfo> ranges)
        {
            // The list is created before the try, so a failed call still hands back an empty or
            // partial list, which InitialRangeInfos does not use.
            ranges = new List<RangeInfo>();
            try
            {   //  #1
                // Range numbers are 1-based on the wire: i = 0 sends ":R:RANGE:1". Ranges are
                // appended in order, so list index 0 is range 1.
                for (int i = 0; i < rangeCount; i++)
                {
                    // The range number is formatted with ToString(), so it carries no padding.
                    string sAsk = ":R:RANGE:" + (i + 1).ToString();
                    bool bRead = false;
                    for (int n = 0; n < 3; n++)
                    {
                        string response = this.Owner.FwModuleCommand(this.Address, sAsk);

                        if (response.IndexOf(@"1:F:RANGE:") != -1)
                        {

                            string[] aryRangeRead = response.Split(':');
                            // Fields 4 to 8 hold LRV, URV, unit name, type text and accuracy;
                            // field 3 is not read.
                            if (aryRangeRead.Length == 9)
                            {
                                float tmpLRV = float.Parse(aryRangeRead[4].Trim());
                                float tmpURV = float.Parse(aryRangeRead[5].Trim());

                                PressureUnit tmpPUnit = PressureUnits.GetUnitByName(aryRangeRead[6].Trim());
                                
                                // Unlike the block read, each range here carries its own pressure
                                // type from the reply.
                                PressureType tmpType = PressureTypeConverter.Convert(aryRangeRead[7].Trim());
                                float accuracy = float.Parse(aryRangeRead[8].Trim());
                                RangeInfo rangeItem = new RangeInfo(tmpLRV, tmpURV, (byte)tmpPUnit.Guid, tmpType, accuracy);
                                ranges.Add(rangeItem);
                                bRead = true;
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // bRead stays false only when none of the three replies contained the marker.
                    if (!bRead)
                        return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Does a full ORAN read and keeps only the accuracy. A false result and 0 accuracy come
        /// straight from GetRange.
        /// </summary>
        public bool GetAccuracy(out float accuracy)
        {
            float lower = 0.0f;
            float upper = 0.0f;
            byte pressureUnitId = 0;
            PressureType type = PressureType.Absolute;

            accuracy = 0.0f;

            return this.GetRange(out lower, out upper, out pressureUnitId, out type, out accuracy);
        }
        /// <summary>
        /// Overload that drops the accuracy value.
        /// </summary>
        public bool GetRange(out float lower, out float upper, out byte pressureUnitId, out PressureType type)
        {
            float accuracy = 0.0f;

            return this.GetRange(out lower, out upper, out pressureUnitId, out type, out accuracy);
        }
        /// <summary>
        /// The ORAN reply carries LRV and URV with the unit stuck to the number. The unit is taken
        /// from the first letter in the LRV field onward. An optional seventh field encodes
        /// accuracy: codes 1 to 5 map to fixed values, and 101 to 255 map to (code-100)/100, so 150
        /// gives 0.5. Any other code leaves accuracy at 0.
        /// </summary>
        public bool GetRange(out float lower, out float upper, out byte pressureUnitId, out PressureType type, out float accuracy)
        {
            // The outputs are set before the try, so a thrown parse leaves zeros, unit id 0 and
            // Absolute type.
            lower = upper = 0.0f;
            pressureUnitId = 0;
            type = PressureType.Absolute;
            accuracy = 0.0f;

            try
            {
                // Exceptions from the command are caught by the same handler as parse errors and
                // give false.
                string response = this.Owner.FwModuleCommand(this.Address, ":R:ORAN");
                if (response.IndexOf("F:ORAN") != -1)
                {
                    string[] result = response.Split(':');
                    if (result != null && result.Length >= 6)
                    {
                        //2010.3.5♀出'.',导致得不到有效的单位
                        string pressureUnitStr = string.Empty;
                        for (int i = 0; i < result[3].Length; i++)
                        {
                            // Scanning for the first letter, instead of cutting at a fixed place,
                            // keeps the decimal point and digits out of the unit name.
                            if ((result[3][i] >= 'A' && result[3][i] <= 'Z') || (result[3][i] >= 'a' && result[3][i] <= 'z'))
                            {
                                pressureUnitStr = result[3].Substring(i, result[3].Length - i);
                                break;
                            }
                        }

                        // A null unit makes the call return false without parsing any numbers.
                        PressureUnit unit = PressureUnits.GetUnitByName(pressureUnitStr);
                        if (unit != null)
                        {
                            pressureUnitId = (byte)unit.Guid;
                            // Example: a field of "0.000kPa" gives the unit text "kPa", and after
                            // Replace "0.000" is parsed as the LRV.
                            lower = float.Parse(result[3].Trim().Replace(pressureUnitStr, string.Empty));
                            // The URV field must carry the same unit text, because only that text
                            // is removed before parsing.
                            upper = float.Parse(result[4].Trim().Replace(pressureUnitStr, string.Empty));
                            type = PressureTypeConverter.Convert(result[5].Trim());
                            if (result.Length >= 7)
                            {
                                string strAccuracy = result[6].Trim();
                                // The regex only asks for one digit anywhere, so byte.Parse
                                // decides. Text such as "2a" or "300" throws, and the catch makes
                                // the whole read return false even though the range values had
                                // already parsed.
                                if (Regex.IsMatch(strAccuracy, @"\d+"))
                                {
                                    // Codes 6 to 100 match no branch below, and accuracy stays 0.
                                    byte accuracyValue = byte.Parse(strAccuracy);
                                    if (accuracyValue == 1)
                                        accuracy = 0.2f;
                                    else if (accuracyValue == 2)
                                        accuracy = 0.1f;
                                    else if (accuracyValue == 3)
                                        accuracy = 0.05f;
                                    else if (accuracyValue == 4)
                                        accuracy = 0.02f;
                                    else if (accuracyValue == 5)
                                        accuracy = 0.025f;
                                    else if (accuracyValue > 100 && accuracyValue <= 255)
                                    {
                                        // Example: code 101 gives 0.01, and code 255 gives 1.55.
                                        accuracy = (float)((accuracyValue - 100f) / 100f);
                                    }
                                }
                            }

                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Non-DPS modules have range switching turned off (OSRAN:0) before the new range is
        /// written and turned back on afterwards. DPS modules accept OCRAN directly. On failure
        /// errorMessage holds the last reply. If the write fails, OSRAN may be left at 0.
        /// </summary>
        public bool Rerange(float lower, float upper, PressureUnit pUnit, out string errorMessage)
        {
            // The local rangeInfos are not changed here. LRV and URV reflect the new range only
            // after the next Update.
            errorMessage = string.Empty;

            string response = string.Empty;

            //DPS模块需要不一样的控制方式.
            if (this._model != Models.DPS)
            {
                // Only the DPS model takes the direct path. DPS-EX counts as non-DPS here, unlike
                // the substring test in GetModels.
                response = this.Owner.FwModuleCommand(this.Address, ":W:OSRAN:0");
                if (response.IndexOf("F:OSRAN:OK") != -1)
                {
                    // The numbers use the current culture's default float format. Example: 0 and
                    // 700 with unit alias kPa send ":W:OCRAN:0:700:KPA".
                    response = this.Owner.FwModuleCommand(this.Address
                        , string.Format(":W:OCRAN:{0}:{1}:{2}", lower, upper, pUnit.Alias.ToUpper()));

                    if (response.IndexOf("F:OCRAN:OK") != -1)
                    {
                        response = this.Owner.FwModuleCommand(this.Address, ":W:OSRAN:1");

                        if (response.IndexOf("F:OSRAN:OK") != -1)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Same OCRAN text as above, sent without the OSRAN steps around it.
                response = this.Owner.FwModuleCommand(this.Address
                       , string.Format(":W:OCRAN:{0}:{1}:{2}", lower, upper, pUnit.Alias.ToUpper()));

                if (response.IndexOf("F:OCRAN:OK") != -1)
                {
                    return true;
                }
            }

            // Reached on any failure, with response set to the last reply received.
            errorMessage = response;

            return false;
        }
        /// <summary>
        /// 允许由另一个函数对零，动态确定对零条件
        /// </summary>
        /// <returns></returns>
        public bool Zeros()
        {
            // Wraps Zero as the zero function, so plain zeroing goes through the same auto-range
            // handling.
            return Zeros(new ZeroFuction(Zero));
        }

        /// <summary>
        /// Auto-range modules are zeroed one range at a time. Auto mode is turned off, each range
        /// is selected and given 5 s to settle, then zeroed, and finally auto mode is turned back
        /// on. The results of the individual zero calls are ignored; only the last auto-state write
        /// decides the return value.
        /// </summary>
        public bool Zeros(ZeroFuction zeroFunc)
        {
            // In single-range mode, or in manual multi-range mode, the zero function runs once
            // against the current range.
            if (this.isMultiRange && this.isAutoRange)
            {
                // The results of the auto-off write and of each index write are not checked
                // either.
                this.SetMultiRangeAutoState(false);
                OSThread.Sleep(50);

                // Each successful SetMultiRangeIndex also clears isAutoRange and sets rangeIndex,
                // so after the loop rangeIndex points at the last range.
                for (byte i = 0; i < this.rangeInfos.Count; i++)
                {
                    this.SetMultiRangeIndex(i);
                    // Example: two ranges block the caller for about 2 × (5000 + 50) + 50 = 10150
                    // ms in total.
                    OSThread.Sleep(5000);

                    zeroFunc();
                    OSThread.Sleep(50);
                }

                // Restores auto mode with the stored threshold; the earlier auto-off write re-sent
                // that same threshold, so it is unchanged.
                return this.SetMultiRangeAutoState(true);
            }
            else
            {
                // The result of the zero function is the result of the call.
                return zeroFunc();
            }
        }
        public bool Zero()
        {
            // The log entry is written before the command, whether or not the module answers.
            LogHelper.WriteFatal(GetType(), string.Format("Module{0} Zero", this.Index));
            string response = this.Owner.FwModuleCommand(this.Address, ":W:OZERO");

            if (response.IndexOf("F:OZERO:OK") != -1)
            {
                return true;
            }

            return false;
        }
        public bool GetQuartzBraoSensorEnable(out bool enable)
        {
            enable = false;

            // Model is not checked here; Update calls it only for quartz sensors, which GetModels
            // sets only for CDP.
            string response = this.Owner.FwModuleCommand(this.Address, ":R:BMPAG");
            if (response.IndexOf("F:BMPAG") != -1)
            {
                string[] tmp = response.Split(':');
                if (tmp != null && tmp.Length >= 4)
                {
                    // Trailing NULs and spaces are removed first, so only an exact "1" makes
                    // enable true.
                    enable = tmp[3].TrimEnd('\0').Trim() == "1" ? true : false;

                    return true;
                }
            }

            return false;
        }
        public bool SetQuartzBraoSensorDisable(bool enable)
        {
            // The argument is sent as the flag value: false writes 0 and true writes 1. Update
            // passes false.
            string response = this.Owner.FwModuleCommand(this.Address
                , string.Format(":W:BMPAG:{0}", (enable == false) ? "0" : "1"));
            if (response.IndexOf("F:BMPAG:OK") != -1)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Maintainer restores with OFALT, sent without an argument for CDP, PMK and DPS-EX and
        /// with ":0" for the others. Every other role sends OCFCL:0.
        /// </summary>
        public bool Restore(AccessRoles role)
        {
            string response;
            if (role == AccessRoles.Maintainer)
            {
                // For CDP, PMK and DPS-EX the OFALT command carries no argument; the other models
                // take ":0".
                if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OFALT");
                    if (response.IndexOf("F:OFALT:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OFALT:0");
                    if (response.IndexOf("F:OFALT:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // For other roles Model is not checked, and every model gets OCFCL:0.
                response = this.Owner.FwModuleCommand(this.Address, ":W:OCFCL:0");
                if (response.IndexOf("F:OCFCL:OK") != -1)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// CDP, PMK and DPS-EX use the OC* command family, and the other models use the OCP*
        /// family. Non-maintainer roles use the OCF* family on both.
        /// </summary>
        public bool CalStart(AccessRoles role)
        {
            string response;

            // The same model split appears in every single-range Cal method below: CDP, PMK and
            // DPS-EX on one side, DPS and DPG on the other.
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCS");
                    if (response.IndexOf("F:OCS:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFS");
                    if (response.IndexOf("F:OCFS:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    // DPS and DPG maintainers start with OCPS; the factory start OCFS is the same
                    // for every model.
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCPS");
                    if (response.IndexOf("F:OCPS:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFS");
                    if (response.IndexOf("F:OCFS:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 这里的正负压的命令和差不多
        /// </summary>
        /// <param name="kpa"></param>
        /// <returns></returns>
        public bool CalLowpoint(AccessRoles role, float kpa)
        {
            string response;
            // On CDP, PMK and DPS-EX the maintainer path sends kPa after an ":R:" prefix with five
            // decimals, for example ":R:MCPAZ:100.00000", and the factory path converts to the
            // module unit and sends no unit text. The other models always send kPa with a ":KPA"
            // suffix.
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MCPAZ:{0:F5}", kpa));
                    if (response.IndexOf("F:MCPAZ:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    // Example: 100 kPa on a module whose unit is bar becomes 1, which is sent as
                    // "1.00000".
                    float fUserDefPoiont = (float)PressureUnits.ConvertFromKPa(kpa, this.PressureUnit);
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:Z:{0:F5}", fUserDefPoiont));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    // The value is sent in kPa, and the ":KPA" suffix names the unit explicitly.
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCP:Z:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCP:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:Z:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 这里的正负压的命令和差不多
        /// </summary>
        /// <param name="kpa"></param>
        /// <returns></returns>
        public bool CalMidpoint(AccessRoles role, float kpa)
        {
            // Same layout as CalLowpoint, with M in place of Z and MCPAM for the maintainer path
            // on CDP, PMK and DPS-EX.
            string response;
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    // Example: 50 kPa sends ":R:MCPAM:50.00000".
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MCPAM:{0:F5}", kpa));
                    if (response.IndexOf("F:MCPAM:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    float fUserDefPoiont = (float)PressureUnits.ConvertFromKPa(kpa, this.PressureUnit);
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:M:{0:F5}", fUserDefPoiont));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCP:M:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCP:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:M:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 这里的正负压的命令和差不多
        /// </summary>
        /// <param name="kpa"></param>
        /// <returns></returns>
        public bool CalHighpoint(AccessRoles role, float kpa)
        {
            // Same layout as CalLowpoint, with F in place of Z and MCPAF for the maintainer path
            // on CDP, PMK and DPS-EX.
            string response;
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    // Example: 700 kPa sends ":R:MCPAF:700.00000".
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MCPAF:{0:F5}", kpa));
                    if (response.IndexOf("F:MCPAF:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    float fUserDefPoiont = (float)PressureUnits.ConvertFromKPa(kpa, this.PressureUnit);
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:F:{0:F5}", fUserDefPoiont));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCP:F:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCP:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OCF:F:{0:F5}:KPA", kpa));
                    if (response.IndexOf("F:OCF:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Abort sends the OK commands with 0 (OCFOK:0 or OCPOK:0), while the maintainer path on
        /// CDP, PMK and DPS-EX has its own OCNO. CalSubmit sends the same commands with 1.
        /// </summary>
        public bool CalAbort(AccessRoles role)
        {
            string response;
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCNO");
                    if (response.IndexOf("F:OCNO:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    // Factory abort is OCFOK:0 on every model, matching CalSubmit's OCFOK:1.
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFOK:0");
                    if (response.IndexOf("F:OCFOK:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCPOK:0");
                    if (response.IndexOf("F:OCPOK:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFOK:0");
                    if (response.IndexOf("F:OCFOK:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// The counterpart of CalAbort: where CalAbort sends 0 or OCNO, this sends 1 or OCOK.
        /// </summary>
        public bool CalSubmit(AccessRoles role)
        {
            string response;
            if (this.Model == Models.CDP || this.Model == Models.PMK || this.Model == Models.DPS_EX)
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCOK");
                    if (response.IndexOf("F:OCOK:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    // Factory submit is OCFOK:1 on every model.
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFOK:1");
                    if (response.IndexOf("F:OCFOK:OK") != -1)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (role == AccessRoles.Maintainer)
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCPOK:1");
                    if (response.IndexOf("F:OCPOK:OK") != -1)
                    {
                        return true;
                    }
                }
                else
                {
                    response = this.Owner.FwModuleCommand(this.Address, ":W:OCFOK:1");
                    if (response.IndexOf("F:OCFOK:OK") != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        public bool GetThreeCalPointsEnable(out bool enable)
        {
            enable = false;

            // Other models return false without sending, so callers cannot tell unsupported from
            // failed.
            if (this.Model == Models.CDP || this.Model == Models.DPS_EX)
            {
                string response = this.Owner.FwModuleCommand(this.Address, ":R:OCALD");
                if (response.IndexOf("F:OCALD:") != -1)
                {
                    string[] tmp = response.Split(':');
                    // The enable flag is taken from the last field of the reply. Only CDP and
                    // DPS-EX support this; other models always return false.
                    enable = tmp[tmp.Length - 1].Trim() == "1" ? true : false;

                    return true;
                }
            }

            return false;
        }
        public bool SetThreeCalPointsEnabel(bool enable)
        {
            if (this.Model == Models.CDP || this.Model == Models.DPS_EX)
            {
                // Example: true sends ":W:OCALD:1". Models other than CDP and DPS-EX return false
                // without sending.
                string response = this.Owner.FwModuleCommand(this.Address, enable ? ":W:OCALD:1" : ":W:OCALD:0");
                if (response.IndexOf("F:OCALD:OK") != -1)
                {
                    return true;
                }
            }

            return false;
        }
        public bool SetFilterEnable(bool Slidingfilter, bool Firstfilter, float param)
        {
            // Does anything only for CDP quartz sensors, so on other models Update's retries all
            // return false.
            if (this.Model == Models.CDP && this.IsQuartzSensor)
            {
                // param uses the current culture's float format, so Update's call sends
                // ":W:OPFILT:0:0:1".
                string response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OPFILT:{0}:{1}:{2}", Slidingfilter ? 1 : 0, Firstfilter ? 1 : 0, param));
                if (response.IndexOf("F:OPFILT:OK") != -1)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region MultiRange All Function
        /// <summary>
        /// 是否为多量程模式
        /// </summary>
        private bool isMultiRange = false;
        /// <summary>
        /// Set from the MRANEN read in InitialRangeInfos or by a successful SetMultiRangeFlag. It
        /// selects between the two-range and single-range paths and turns on the auto-range
        /// widening in Lower and Upper.
        /// </summary>
        public bool IsMultiRange
        {
            get { return this.isMultiRange; }
            private set { this.isMultiRange = value; }
        }

        /// <summary>
        /// 是否为多量程显示模块
        /// </summary>
        private bool isMultiRangeDisplay = false;
        /// <summary>
        /// Written only on the single-range path for slots 0 and 1; elsewhere it keeps its earlier
        /// value, which is why the display code also tests multiModuleManager.
        /// </summary>
        public bool IsMultiRangeDisplay
        {
            get { return this.isMultiRangeDisplay; }
            private set { this.isMultiRangeDisplay = value; }
        }

        /// <summary>
        /// 是否为自动量程
        /// </summary>
        private bool isAutoRange = false;
        /// <summary>
        /// Changed only by successful auto-state or index writes and by the read-back fallback in
        /// InitialRangeInfos.
        /// </summary>
        public bool IsAutoRange
        {
            get { return this.isAutoRange; }
            private set { this.isAutoRange = value; }
        }

        /// <summary>
        /// AutoRange阀值,0~1.0-10%-90%
        /// </summary>
        private float autoRangeThreshold = 0.1f;
        /// <summary>
        /// Stored together with the auto flag on each successful write. The SetMultiRangeAutoState
        /// overload without a threshold re-sends this value.
        /// </summary>
        public float AutoRangeThreshold
        {
            get { return this.autoRangeThreshold; }
            private set { this.autoRangeThreshold = value; }
        }

        /// <summary>
        /// 当前量程index.
        /// </summary>
        private byte rangeIndex = 0;
        /// <summary>
        /// SetMultiRangeIndex and InitialRangeInfos write the field directly, so only internal
        /// callers of this setter get the clamp. Example: with 2 ranges, setting 5 stores 1.
        /// </summary>
        public byte RangeIndex
        {
            get { return this.rangeIndex; }
            // The value is clamped to the last valid index. An empty list would wrap around to
            // 255.
            internal set
            {
                if (value < this.rangeInfos.Count)
                    this.rangeIndex = value;
                else
                    this.rangeIndex = (byte)(this.rangeInfos.Count - 1);
            }
        }

        /// <summary>
        /// 当前量程列表。
        /// </summary>
        private List<RangeInfo> rangeInfos = new List<RangeInfo>();
        /// <summary>
        /// Returns the live list, so callers share it. InitialRangeInfos replaces the list instead
        /// of clearing it, so a caller holding the old reference keeps seeing the previous ranges.
        /// </summary>
        public List<RangeInfo> RangeInfos
        {
            get { return this.rangeInfos; }
            protected set { this.rangeInfos = value; }
        }


        /// <summary>
        /// Builds a new array on every read, with one RangeText per range in list order.
        /// </summary>
        public string[] RangeTexts
        {
            get
            {
                List<string> arystrTmp = new List<string>();
                foreach (RangeInfo rangeTmp in this.rangeInfos) 
                { 
                    arystrTmp.Add(rangeTmp.RangeText);
                }
                return arystrTmp.ToArray();
            }
        }

        /// <summary>
        /// Get Multi-Range MODE Flag.
        /// </summary>
        /// <param name="flag">Multi-Range MODE Flag.</param>
        /// <returns>success or failed.</returns>
        public bool GetMultiRangeFlag(out bool flag)
        {
            // flag starts false, so a failed read reports single-range mode.
            flag = false;
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MRANEN"));
            
            if (response.IndexOf("F:MRANEN") != -1)
            {
                //将响应首尾空格去除，避面出现空indexOf('').Split(':)=0.1609 响应结果.
                string[] bytes = response.Trim(new char[] { ' ', '\0' }).Split(':');

                // The fourth field is the flag after NULs and spaces have been trimmed from both
                // ends of the reply.
                if (bytes != null && bytes.Length >= 4)
                {
                    // Only an exact "1" means multi-range; any other text returns true with flag
                    // false.
                    flag = bytes[3].Trim() == "1";
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Set Multi-Range MODE Flag.
        /// </summary>
        /// <param name="flag">Multi-Range MODE Flag.</param>
        /// <returns>success or failed.</returns>
        public bool SetMultiRangeFlag(bool flag)
        {
            // Example: true sends ":W:MRANEN:1".
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:MRANEN:{0}", flag ? "1" : "0"));

            if (response.IndexOf("F:MRANEN:OK") != -1)
            {
                // Only the local flag is updated; rangeInfos is rebuilt only when
                // InitialRangeInfos runs again.
                this.isMultiRange = flag;

                return true;
            }

            return false;
        }
        /// <summary>
        /// 获得当前量程的序号。
        /// </summary>
        /// <param name="index"></param>
        /// <returns>success or failed.</returns>
        public bool GetMultiRangeIndex(out byte index)
        {
            index = 0;

            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MRANSW"));
            if (response.IndexOf("F:MRANSW") != -1)
            {
                string[] parms = response.Split(':');

                // Example: a fourth field of "1" gives index 1.
                if (parms != null && parms.Length >= 4 && Regex.IsMatch(parms[3].Trim(), @"\d"))
                {
                    // The regex only checks that some digit is present, so byte.Parse can still
                    // throw, and nothing here catches it.
                    index = byte.Parse(parms[3]);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 设置当前量程的值。
        /// </summary>
        /// <param name="index">切换量程的序号。</param>
        /// <returns>success or failed.</returns>
        public bool SetMultiRangeIndex(byte index)
        {
            // The index is sent in decimal, for example ":W:MRANSW:1".
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:MRANSW:{0}", index));

            if (response.IndexOf("F:MRANSW:OK") != -1)
            {
                // A successful manual switch also clears the local auto flag, to match the module.
                this.isAutoRange = false;
                // rangeIndex is written without the RangeIndex clamp, so index must be below
                // rangeInfos.Count for LRV and URV to stay readable.
                this.rangeIndex = index;

                return true;
            }

            return false;
        }
        /// <summary>
        /// 根据序号获得量程信息。
        /// </summary>
        /// <param name="index">序号。</param>
        /// <param name="lower">下限。</param>
        /// <param name="upper">上限。</param>
        /// <param name="pressureUnitId">单位。</param>
        /// <param name="type">压力类型。</param>
        /// <param name="accuracy">精度。</param>
        /// <returns>success or failed.</returns>
        public bool GetMultiRangeByIndex(int index, out float lower, out float upper, out byte pressureUnitId, out PressureType type, out float accuracy)
        {
            // Parses the MRAN reply the same way GetRange parses ORAN, with the same unit scan and
            // accuracy code table, but for the range number given.
            lower = upper = 0.0f;
            pressureUnitId = 0;
            type = PressureType.Absolute;
            accuracy = 0.0f;

            try
            {
                // index is sent as given; InitialRangeInfos asks for 0 and 1.
                string response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MRAN:{0}", index));
                if (response.IndexOf("F:MRAN") != -1)
                {
                    string[] result = response.Split(':');
                    if (result != null && result.Length >= 6)
                    {
                        //2010.3.5♀出'.',导致得不到有效的单位
                        string pressureUnitStr = string.Empty;
                        // As in GetRange, the unit text starts at the first ASCII letter of the
                        // LRV field.
                        for (int i = 0; i < result[3].Length; i++)
                        {
                            if ((result[3][i] >= 'A' && result[3][i] <= 'Z') || (result[3][i] >= 'a' && result[3][i] <= 'z'))
                            {
                                pressureUnitStr = result[3].Substring(i, result[3].Length - i);
                                break;
                            }
                        }

                        PressureUnit unit = PressureUnits.GetUnitByName(pressureUnitStr);
                        if (unit != null)
                        {
                            pressureUnitId = (byte)unit.Guid;
                            lower = float.Parse(result[3].Trim().Replace(pressureUnitStr, string.Empty));
                            upper = float.Parse(result[4].Trim().Replace(pressureUnitStr, string.Empty));
                            type = PressureTypeConverter.Convert(result[5].Trim());
                            if (result.Length >= 7)
                            {
                                string strAccuracy = result[6].Trim();
                                if (Regex.IsMatch(strAccuracy, @"\d+"))
                                {
                                    byte accuracyValue = byte.Parse(strAccuracy);
                                    if (accuracyValue == 1)
                                        accuracy = 0.2f;
                                    else if (accuracyValue == 2)
                                        accuracy = 0.1f;
                                    else if (accuracyValue == 3)
                                        accuracy = 0.05f;
                                    else if (accuracyValue == 4)
                                        accuracy = 0.02f;
                                    else if (accuracyValue == 5)
                                        accuracy = 0.025f;
                                    else if (accuracyValue > 100 && accuracyValue <= 255)
                                    {
                                        // Example: code 120 gives 0.2, the same value as code 1.
                                        accuracy = (float)((accuracyValue - 100f) / 100f);
                                    }
                                }
                            }

                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获得自动量程状态。
        /// </summary>
        /// <param name="enbled">是否开启自动量程模式。</param>
        /// <param name="threshold">自动量程阀值。</param>
        /// <returns>success or failed.</returns>
        public bool GetMultiRangeAutoState(out bool enbled, out float threshold)
        {
            // Both outputs are reset first, so a failed read reports auto off with threshold 0.
            enbled = false;
            threshold = 0.0f;

            // Example: a reply whose fourth and fifth fields are "1" and "0.1" gives enabled true
            // and threshold 0.1.
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:MRANAUTO"));
            if (response.IndexOf("F:MRANAUTO") != -1)
            {
                string[] parms = response.Split(':');

                if (parms != null && parms.Length >= 4)
                {
                    try
                    {
                        // Only an exact "1" turns auto mode on; any other text reads as off.
                        enbled = parms[3].Trim() == "1";
                        // Needs a fifth field. If it is missing, the index error is caught and the
                        // call returns false even though the marker was present.
                        threshold = float.Parse(parms[4]);
                        return true;
                    }
                    catch { }
                }
            }

            return false;
        }
        /// <summary>
        /// 设置压力模块自动量程的状态。
        /// </summary>
        /// <param name="enbled">是否开启</param>
        /// <returns>success or failed.</returns>
        public bool SetMultiRangeAutoState(bool enbled)
        {
            // Re-sends the stored threshold, so switching auto on or off keeps it unchanged.
            return this.SetMultiRangeAutoState(enbled, this.autoRangeThreshold);
        }
        /// <summary>
        /// 设置压力模块自动量程的状态。
        /// </summary>
        /// <param name="enbled">是否开启</param>
        /// <param name="threshold">阀值。</param>
        /// <returns>success or failed.</returns>
        public bool SetMultiRangeAutoState(bool enbled, float threshold)
        {
            // The threshold uses the current culture's float format. Example: enabling with 0.1
            // sends ":W:MRANAUTO:1:0.1" where the culture's decimal separator is ".".
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:MRANAUTO:{0}:{1}", enbled ? "1" : "0", threshold));
            if (response.IndexOf("F:MRANAUTO:OK") != -1)
            {
                // Local state changes only after the module confirms, so a failed write leaves
                // both fields as they were.
                this.isAutoRange = enbled;
                this.autoRangeThreshold = threshold;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 绝压零点偏移量，用于计算绝压量程LRV 
        /// 负压、绝压：由下位机函数Zero(float kPa)运算得出
        /// </summary>
        public float AbsoluteZeroOffset
        {
            // The getters always return fixed defaults; only the setters write to the active
            // range.
            get
            {
                // Returns 0 whatever the active range holds.
                return 0.0f;
            }
            set
            {
                // Writes into the active range object, so each range keeps its own offset when
                // rangeIndex changes later.
                this.rangeInfos[this.rangeIndex].AbsoluteZeroOffset = value;
            }
        }
        /// <summary>
        /// 绝压零点偏移量开关
        /// </summary>
        public bool AbsoluteZeroOffsetEnabled
        {
            get
            {
                return false;
            }
            set
            {
                // Like the offset setter, this writes only into the range at rangeIndex.
                this.rangeInfos[this.rangeIndex].AbsoluteZeroOffsetEnabled = value;
            }
        }

        /// <summary>
        /// 自动绝压对零时间
        /// </summary>
        public string AbsoluteZeroDate
        {
            get
            {
                return string.Empty;
            }
            set
            {
                // Stored as given on the active range; no date format is checked.
                this.rangeInfos[this.rangeIndex].AbsoluteZeroDate = value;
            }
        }

        /// <summary>
        /// 判断，对零时的压力，是否能保证精度，从而自动对零
        /// </summary>
        /// <param name="referenceSensorMaxError"></param>
        /// <returns></returns>
        public bool IsCanAutoAbsZeroed(float referenceSensorMaxError)
        {
            // Auto absolute zeroing is allowed only if the reference error is within a third of
            // 0.005 % of (100 kPa + URV in kPa). Example: URV 700 kPa gives (100+700)*0.005/100/3
            // = 0.01333 kPa, so a reference error of 0.013 kPa passes and 0.014 fails.
            return (referenceSensorMaxError <= (100 + PressureUnits.ConverttoKPa(this.URV, this.PressureUnit)) * 0.005 / 100 / 3);
        }
        /// <summary>
        /// 绝压零点偏移
        /// </summary>
        /// <param name="kPa">当前压力, 用于绝压模式</param>
        /// <returns></returns>
        public bool Zero(float kPa)
        {
            // kPa is formatted with four decimals. Example: 101.325 sends ":W:ABSZ:101.3250:KPA".
            string response = this.Owner.FwModuleCommand(this.Address
                         , string.Format(":W:ABSZ:{0:F4}:KPA", kPa));

            if (response.IndexOf("F:ABSZ:OK") != -1)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 取消绝压对零
        /// </summary>
        /// <returns></returns>
        public bool SetAbsZeroCancel()
        {
            // Only the module is told to cancel; the zero-offset fields on the active range are
            // left unchanged.
            string response = this.Owner.FwModuleCommand(this.Address
                         , string.Format(":W:MZERO"));

            if (response.IndexOf("F:MZERO:OK") != -1)
            {
                return true;
            }

            return false;
        }
        #endregion
        #region 校准面部分，关于模块的差异

        /// <summary>
        /// 不同模块的校准写日期的支持类型
        /// </summary>
        public PressureModuleCalDateSupportType CalDateSupportType
        {
            // Example for CDP: version 2.2 gives None, 2.3 gives Both, 8.1 gives OnlyOne and 8.0
            // gives Both. An unparsed version, with Major 0, also gives Both.
            get
            {
                PressureModuleCalDateSupportType ret = PressureModuleCalDateSupportType.Both;
                switch (this.Model)
                {
                    case Models.CDP:
                        // The None list is tested before the OnlyOne list, so Major 4 gives None
                        // even though it is a quartz version.
                        if (this.Major == 1 || this.Major == 4 || this.Major == 5 ||
                                (this.Major == 2 && this.Minor < 3))
                        {
                            ret = PressureModuleCalDateSupportType.None;
                        }
                        else
                            if (this.Major == 3 || this.Major == 6 || (this.Major == 8 && this.Minor == 1))
                            {
                                ret = PressureModuleCalDateSupportType.OnlyOne;
                            }
                            else
                            {
                                ret = PressureModuleCalDateSupportType.Both;
                            }
                        break;
                    // These models never get a date written; Cal_MultiRange_WriteDate reports
                    // success for them without sending.
                    case Models.DPS:
                    case Models.PMK:
                    case Models.DPG:
                        ret = PressureModuleCalDateSupportType.None;
                        break;
                    case Models.DPS_EX:
                    // DPS-EX and any model outside the cases above get Both.
                    default:
                        ret = PressureModuleCalDateSupportType.Both;
                        break;
                }
                return ret;
            }
        }

        #region 多量程校准命令，

        /// <summary>
        /// 获取校准状态
        /// </summary>
        /// <param name="isFactoryCalibrated"></param>
        /// <param name="isUserCalibrated"></param>
        /// <param name="calPointCount"></param>
        /// <returns></returns>
        public bool Cal_MultiRange_GetCalState(out bool isFactoryCalibrated, out bool isUserCalibrated, out int calPointCount)
        {
            isFactoryCalibrated = false;
            isUserCalibrated = false;
            calPointCount = 0;

            // TryParse with the int default 0 picks the int overload, so "1" counts as calibrated
            // and any other or unparsable text counts as not calibrated.
            string response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:OMCALI"));

            if (response.IndexOf("F:OMCALI:") != -1)
            {
                string[] strPara = response.Split(':');
                // Fields 3 to 5 are factory state, user state and the count of calibration points.
                if (strPara.Length >= 6)
                {
                    // Returns true whenever the marker is present, even when there are fewer than
                    // 6 fields and the outputs stay false and 0.
                    isFactoryCalibrated = TryParse(strPara[3], 0) == 1 ? true : false;
                    isUserCalibrated = TryParse(strPara[4], 0) == 1 ? true : false;
                    calPointCount = TryParse(strPara[5], 0);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 开始进入校准模式
        /// </summary>
        /// <param name="role">权限管理。</param>
        /// <returns>success or failed.</returns>
        public bool Cal_MultiRange_Start(AccessRoles role)
        {
            // Each later Cal_MultiRange call picks its command family by role in the same way:
            // OMC* for maintainers and OMF* for every other role.
            string response;

            if (role == AccessRoles.Maintainer)
            {

                response = this.Owner.FwModuleCommand(this.Address, ":W:OMCCS");
                if (response.IndexOf("F:OMCCS:OK") != -1)
                {
                    return true;
                }
            }
            else
            {
                // Every role other than Maintainer takes this factory branch.
                response = this.Owner.FwModuleCommand(this.Address, ":W:OMFCS");
                if (response.IndexOf("F:OMFCS:OK") != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取校准点的数量
        /// </summary>
        /// <param name="role">权限管理。</param>
        /// <param name="pointCount">校准点数量。</param>
        /// <returns>success or failed.</returns>
        public bool Cal_MultiRange_GetCalPointCount(AccessRoles role, out int pointCount)
        {
            pointCount = 0;
            string response;
            if (role == AccessRoles.Maintainer)
            {
                response = this.Owner.FwModuleCommand(this.Address, ":R:OMCCSUM");
                if (response.IndexOf("F:OMCCSUM:") != -1)
                {
                    string[] strPara = response.Split(':');
                    // The count is taken from the last field. Example: a reply ending in ":4"
                    // gives 4, while an unparsable last field gives 0 and the call still returns
                    // true.
                    pointCount = TryParse(strPara[strPara.Length - 1], 0);

                    return true;
                }

            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, ":R:OMFCSUM");
                if (response.IndexOf("F:OMFCSUM:") != -1)
                {
                    string[] strPara = response.Split(':');
                    pointCount = TryParse(strPara[strPara.Length - 1], 0);

                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// 设置校准点的数量
        /// </summary>
        /// <param name="role"></param>
        /// <param name="pointCount">校准点数量。</param>
        /// <returns>success or failed.</returns>
        public bool Cal_MultiRange_SetCalPointCount(AccessRoles role, int pointCount)
        {
            string response;
            if (role == AccessRoles.Maintainer)
            {
                // Example: 5 sends ":W:OMCCSUM:5" for a maintainer.
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OMCCSUM:{0}", pointCount));
                if (response.IndexOf("F:OMCCSUM:OK") != -1)
                {
                    string[] strPara = response.Split(':');
                    // Only the local copy of the parameter is changed; the caller never sees the
                    // parsed value.
                    pointCount = TryParse(strPara[strPara.Length - 1], 0);
                    return true;
                }

            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OMFCSUM:{0}", pointCount));
                if (response.IndexOf("F:OMFCSUM:OK") != -1)
                {
                    string[] strPara = response.Split(':');
                    pointCount = TryParse(strPara[strPara.Length - 1], 0);

                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// 按顺序，读取单个校准点信息
        /// </summary>
        /// <param name="pointIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Cal_MultiRange_ReadCalibrationData(AccessRoles role, int pointIndex, out Cal_MultiRange_CaliData data)
        {
            data = new Cal_MultiRange_CaliData();
            string response;
            if (role == AccessRoles.Maintainer)
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:OMCCRAM:{0}", pointIndex));
                if (response.IndexOf("F:OMCCRAM:") != -1)
                {
                    string[] strPara = response.Split(':');
                    // The fields are parsed by Cal_MultiRange_CaliData.Parse from index 3. A reply
                    // with the marker returns true, whatever Parse produced.
                    data = Cal_MultiRange_CaliData.Parse(strPara, 3);
                    return true;
                }
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":R:OMFCRAM:{0}", pointIndex));
                if (response.IndexOf("F:OMFCRAM:") != -1)
                {
                    string[] strPara = response.Split(':');
                    data = Cal_MultiRange_CaliData.Parse(strPara, 3);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 按index指示的校准点，保存信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Cal_MultiRange_WriteCalibratonData(AccessRoles role, ref Cal_MultiRange_CaliData data)
        {
            // Reference and indication are converted from the point's unit to kPa before they are
            // sent.
            return Cal_MultiRange_WriteCalibratonData(role, data.PointIndex, PressureUnits.ConverttoKPa(data.Reference, data.PUnit), PressureUnits.ConverttoKPa(data.Indication, data.PUnit));
        }
        /// <summary>
        /// 按index指示的校准点，保存信息
        /// </summary>        
        public bool Cal_MultiRange_WriteCalibratonData(AccessRoles role, int pointIndex, double ref_kPa, double indi_KPa)
        {
            string response;
            if (role == AccessRoles.Maintainer)
            {
                // Reference and indication are sent in kPa with five decimals. Example: point 2
                // with 100 and 99.998 kPa sends ":W:OMCCRAM:2:100.00000:99.99800" for a
                // maintainer.
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OMCCRAM:{0}:{1:F5}:{2:F5}", pointIndex, ref_kPa, indi_KPa));
                if (response.IndexOf("F:OMCCRAM:OK") != -1)
                {
                    return true;
                }
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OMFCRAM:{0}:{1:F5}:{2:F5}", pointIndex, ref_kPa, indi_KPa));
                if (response.IndexOf("F:OMFCRAM:OK") != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 结束校准，保存数据
        /// </summary>
        public bool Cal_MultiRange_Finish(AccessRoles role)
        {
            // The success counterpart of Cal_MultiRange_Abort; both pick the family by role.
            string response;
            if (role == AccessRoles.Maintainer)
            {
                response = this.Owner.FwModuleCommand(this.Address, ":W:OMCCOK");

                if (response.IndexOf("F:OMCCOK:OK") != -1)
                {
                    return true;
                }
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, ":W:OMFCOK");

                if (response.IndexOf("F:OMFCOK:OK") != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Modules without date support are reported as written, without sending anything.
        /// </summary>
        public bool Cal_MultiRange_WriteDate(AccessRoles role, string date)
        {
            bool ret = false;
            switch(CalDateSupportType)
            {
                case PressureModuleCalDateSupportType.None:
                    // None returns true without sending, so the caller cannot tell a skipped write
                    // from a written one.
                    ret = true;
                    break;
                default:
                    ret = Cal_MultiRange_SetDate(role, date);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Maintainers write ODCAL and other roles OFDCAL. The date text is sent as given, without
        /// any format check.
        /// </summary>
        private bool Cal_MultiRange_SetDate(AccessRoles role, string date)
        {
            string response;
            if (role == AccessRoles.Maintainer)
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:ODCAL:{0}", date));
                if (response.IndexOf("F:ODCAL:OK") != -1)
                {
                    return true;
                }
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, string.Format(":W:OFDCAL:{0}", date));
                if (response.IndexOf("F:OFDCAL:OK") != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 取消并退出校准状态
        /// </summary>
        public bool Cal_MultiRange_Abort(AccessRoles role)
        {
            // Maintainers send OMCCNO and other roles OMFCNO; no local state changes.
            string response;
            if (role == AccessRoles.Maintainer)
            {
                response = this.Owner.FwModuleCommand(this.Address, ":W:OMCCNO");
                if (response.IndexOf("F:OMCCNO:OK") != -1)
                {
                    return true;
                }

                
            }
            else
            {
                response = this.Owner.FwModuleCommand(this.Address, ":W:OMFCNO");
                if (response.IndexOf("F:OMFCNO:OK") != -1)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion

        #region Private Functions
        /// <summary>
            /// 解析单精度数，失败时返回默认值。
            /// </summary>
            /// <param name="s"></param>
            /// <param name="defaultValue"></param>
            /// <returns></returns>
        public static float TryParse(string s, float defaultValue)
        {
            // Each overload parses the trimmed text and returns the default when the text is null,
            // empty or cannot be parsed.
            try
            {
                if (!string.IsNullOrEmpty(s))
                {
                    float ret = float.Parse(s.Trim());
                    return ret;
                }
            }
            catch
            {
            }

            return defaultValue;
        }
        /// <summary>
            /// 解析双精度数，失败时返回默认值。
            /// </summary>
            /// <param name="s"></param>
            /// <param name="defaultValue"></param>
            /// <returns></returns>
        public static double TryParse(string s, double defaultValue)
        {
            try
            {
                if (!string.IsNullOrEmpty(s))
                {
                    double ret = double.Parse(s.Trim());
                    return ret;
                }
            }
            catch
            {
            }

            return defaultValue;
        }
        /// <summary>
            /// 解析整数，失败时返回默认值。
            /// </summary>
            /// <param name="s"></param>
            /// <param name="defaultValue"></param>
            /// <returns></returns>
        public static int TryParse(string s, int defaultValue)
        {
            // Overload resolution picks this int version when the default is an int literal such
            // as 0, as it is at every call in this class.
            try
            {
                if (!string.IsNullOrEmpty(s))
                {
                    int ret = int.Parse(s.Trim());
                    return ret;
                }
            }
            catch
            {
            }

            return defaultValue;
        }
        #endregion

        #region Job Functions
        /// <summary>
        /// 当前MultiRange模块在进行OCEAN 功能测试的时候，应该使用多量程显示的那个量程
        /// </summary>
        private PressureType MultiDisplayRangeType
        {
            get
            {
                // Uses the type of the first raw range. This needs a manager with at least one
                // range, and a null manager throws.
                return this.MultiModuleManager.RawRangesInRawUnit[0].Type;
            }
        }

        /// <summary>
        /// Quartz gauge modules on a gauge controller calibrate against the controller's live
        /// pressure. Every other case uses this module's own reading.
        /// </summary>
        public float PressureForCal_kPa()
        {
            if (IsQuartzSensor)
            {
                PressureType pType = PressureType.Absolute;
                // pType starts as Absolute and is then overwritten on both branches below.
                if (this.IsMultiRangeDisplay)
                {
                    pType = MultiDisplayRangeType;
                }
                else
                {
                    pType = Type;
                }
                if (pType == PressureType.Gauge
                    && this.Owner.PressureType == PressureType.Gauge)
                {
                    // This is the controller's own reading, unlike Pressure, which is the value
                    // for this module's slot.
                    return this.Owner.Livedata.Pressure;
                }
            }

            // Also used for every non-quartz module and for any quartz module where either the
            // module type or the controller type is absolute.
            return Pressure;
        }
        /// <summary>
        /// 当前模块的实际压力类型
        /// </summary>
        /// <returns></returns>
        public PressureType GetCalPType()
        {
            // Makes the same choice as PressureForCal_kPa: multi-display modules report the type
            // of the first raw range, and all others report Type.
            if (IsMultiRangeDisplay)
            {
                return MultiDisplayRangeType;
            }
            else
                return Type;
        }
        /// <summary>
        /// 获取该承受模块当前使用的量程尺。（【多量程模块，左右都是相对于当前选定量程尺的；针对控制器的压力模式，很重要】）
        /// </summary>
        /// <param name="role"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public bool GetIsNeedSetControllerPressureType(AccessRoles role, out PressureType targetType)
        {
            // Returns true when the controller must change pressure type before calibration. In
            // factory mode a multi-display module always needs absolute. In maintainer mode the
            // target stays as it is even when true is returned.
            targetType = this.Owner.PressureType;
            if (this.isMultiRangeDisplay)
            {
                // Every role other than Maintainer takes the factory branch.
                if (role != AccessRoles.Maintainer)
                {
                    //Factory mode
                    if (this.Owner.PressureType == PressureType.Gauge)
                    {
                        targetType = PressureType.Absolute;
                        return true;
                    }
                }
                else
                {
                    if (this.MultiDisplayRangeType == PressureType.Absolute
                            && this.Owner.PressureType == PressureType.Gauge)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Example: a single-range absolute module on a gauge controller returns true with
                // target Absolute; when the types match, the result is false.
                if (this.Owner.PressureType != this.Type)
                {
                    targetType = this.Type;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unlike the method above, role is not used and the target is the type of the first raw
        /// range, which needs the multi-display manager to be set up.
        /// </summary>
        public bool GetDXP_EX_MultiIsNeedSetControllerPressureType(AccessRoles role, out PressureType targetType)
        {
            // Starts from the controller's current type, so a false result leaves it unchanged.
            targetType = this.Owner.PressureType;
            
            if (this.Owner.PressureType != this.MultiDisplayRangeType)
            {
                targetType = this.MultiDisplayRangeType;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Builds the calibration pressures in controller units, rounded to controller decimals. A
        /// range that crosses zero gets lower, 0 and upper. Otherwise the list starts from the end
        /// nearer to zero. For example, -100 to 0 becomes 0, -100. Three-point calibration is
        /// enabled only for quartz sensors with at least three points.
        /// </summary>
        public float[] GetCalPoints(out RangeInfo range, out bool enableCalThree)
        {
            List<float> lst = new List<float>();
            PressureModule singleton = this;
            enableCalThree = false;
            // Starts as the module type and may be replaced by the multi-display type or by
            // Absolute; it becomes the type of the returned range.
            PressureType pType = this.Type;
            // By default the limits are the active range converted into controller units and
            // rounded to Owner.Decimals; the multi-display branches overwrite them.
            float lower = (float)Math.Round(PressureUnits.Convert(this.LRV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
            float upper = (float)Math.Round(PressureUnits.Convert(this.URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
            // DPS-EX multi-display uses the combined absolute range with step points and makes no
            // gauge/absolute shift at all.
            if (this.Model == Models.DPS_EX && this.IsMultiRangeDisplay && this.multiModuleManager != null)
            {
                #region 支持阶梯对零测试的压力点
                pType = this.MultiDisplayRangeType;
                RangeInfo displayRange = this.MultiModuleManager.MultiDisplayRangeCombineInAbs;//代表了用户看到的当前的量程范围。
                float LowerDisp = (float)Math.Round(PressureUnits.Convert(displayRange.LRV, displayRange.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                float UpperDisp = (float)Math.Round(PressureUnits.Convert(displayRange.URV, displayRange.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                // Both limits are already in controller units and rounded, so the checks below
                // compare them directly against 0.
                lower = LowerDisp;
                upper = UpperDisp;

                // DPS-EX multi-display ranges add the URVs of the split ranges as step points
                // between the ends. With 2 splits there is one extra point, with 3 there are two,
                // and with 4 or more there are three. When the range crosses zero, the third point
                // is left out.
                int splitRangeCount = MultiModuleManager.StandSplitRangesInFinalPUnit.Length;
                //这个兼容性dxp模块时有效。
                float third = float.NaN;
                float second = float.NaN;
                float first = float.NaN;
                // The URVs of the split ranges are converted from this module's unit, so they are
                // treated as being in it.
                if (splitRangeCount == 2)
                {
                    first = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[0].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                }
                else if (splitRangeCount == 3)
                {
                    second = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[1].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                    first = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[0].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                }
                else if (splitRangeCount >= 4)
                {
                    third = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[2].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                    second = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[1].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                    first = (float)Math.Round(PressureUnits.Convert(MultiModuleManager.StandSplitRangesInFinalPUnit[0].URV, this.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                }

                // Example: 2 splits, display range -100 to 700 and a first split URV of 300 give
                // -100, 0, 300, 700.
                if (lower < 0 && upper > 0)
                {
                    lst.Add(lower);
                    lst.Add(0f);
                    if (!float.IsNaN(first))
                    {
                        lst.Add(first);
                    }
                    if (!float.IsNaN(second))
                    {
                        lst.Add(second);
                    }
                    lst.Add(upper);
                }
                else
                {
                    // Example: 3 splits, range 0 to 1000 and split URVs 200 and 500 give 0, 200,
                    // 500, 1000, starting at the end nearer zero.
                    if (Math.Abs(lower) < Math.Abs(upper))
                    {
                        lst.Add(lower);
                        if (!float.IsNaN(first))
                        {
                            lst.Add(first);
                        }
                        if (!float.IsNaN(second))
                        {
                            lst.Add(second);
                        }
                        if (!float.IsNaN(third))
                        {
                            lst.Add(third);
                        }
                        lst.Add(upper);
                    }
                    else
                    {
                        // When the upper end is nearer zero, the step points are added in reverse,
                        // so the list walks from upper down to lower.
                        lst.Add(upper);
                        if (!float.IsNaN(third))
                        {
                            lst.Add(third);
                        }
                        if (!float.IsNaN(second))
                        {
                            lst.Add(second);
                        }
                        if (!float.IsNaN(first))
                        {
                            lst.Add(first);
                        }
                        lst.Add(lower);
                    }
                }
                // The returned range carries the controller unit id, so callers read it in
                // controller units rather than the module's.
                range = new RangeInfo(lower, upper, (byte)this.Owner.PressureUnit.Guid, pType);

                if (isQuartzSensor && lst.Count >= 3)
                {
                    enableCalThree = true;
                }
                #endregion
            }
            else
            {
                // Other multi-display modules start from the combined absolute range and get no
                // step points.
                if (this.IsMultiRangeDisplay && this.multiModuleManager != null)
                {
                    pType = this.MultiDisplayRangeType;
                    RangeInfo displayRange = this.MultiModuleManager.MultiDisplayRangeCombineInAbs;
                    float displayLower = (float)Math.Round(PressureUnits.Convert(displayRange.LRV, displayRange.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                    float displayUpper = (float)Math.Round(PressureUnits.Convert(displayRange.URV, displayRange.PressureUnit, this.Owner.PressureUnit), this.Owner.Decimals);
                    if (this.MultiDisplayRangeType == PressureType.Absolute)
                    {
                        lower = displayLower;
                        upper = displayUpper;
                    }
                    else
                    {
                        // The display range is absolute, so a gauge type is brought back by
                        // subtracting 100 kPa, rounded in the controller unit. A controller
                        // running in absolute then adds it back.
                        lower = displayLower - (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                        upper = displayUpper - (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                    }

                    if (this.MultiDisplayRangeType == this.Owner.PressureType)
                    {;
                    }
                    else
                    {
                        // Example: a combined range of 0 to 800 kPa of gauge type becomes -100 to
                        // 700 above; an absolute controller then brings it back to 0 to 800 and
                        // sets pType to Absolute.
                        if (this.Owner.PressureType == PressureType.Absolute)
                        {
                            pType = PressureType.Absolute;
                            lower = lower + (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                            upper = upper + (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                        }
                        else
                        {
                        }
                    }

                }
                else if (this.IsQuartzSensor)
                {
                    //如果控制器的压力类型和模块的不同
                    //模块上的绝压要转成表压否则命令不识别
                    //模块上的表压压转成绝压，命令也不识别
                    if (this.Type == this.Owner.PressureType)
                    {
                        ;
                    }
                    else
                    {
                        // Example: a quartz gauge range of 0 to 200 kPa on an absolute controller
                        // becomes 100 to 300 kPa with pType Absolute. An absolute module on a
                        // gauge controller is not shifted.
                        if (this.Owner.PressureType == PressureType.Absolute)
                        {
                            pType = PressureType.Absolute;
                            lower = lower + (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                            upper = upper + (float)Math.Round(PressureUnits.Convert(100d, PressureUnits.kPa, this.Owner.PressureUnit), this.Owner.Decimals);
                        }
                        else
                        {
                        }
                    }
                }
                else
                {
                    // Non-quartz single-range modules keep the active range as converted and
                    // rounded.
                    ;
                }
                //手动模式手都要
                if (lower < 0 && upper > 0)
            {
                // Example: -100 to 600 kPa gives -100, 0, 600, which is three points and turns on
                // three-point calibration for a quartz sensor.
                lst.Add(lower);
                lst.Add(0f);
                lst.Add(upper);
            }
            else
            {
                // Example: 100 to 300 gives 100, 300, and -300 to -100 gives -100, -300.
                if (Math.Abs(lower) < Math.Abs(upper))
                {
                    lst.Add(lower);
                    lst.Add(upper);
                }
                else
                {
                    lst.Add(upper);
                    lst.Add(lower);
                }
            }
                range = new RangeInfo(lower, upper, (byte)this.Owner.PressureUnit.Guid, pType);

            // Without a zero crossing this path has only two points, so three-point calibration
            // stays off.
            if (isQuartzSensor && lst.Count >= 3)
            {
                enableCalThree = true;
            }
            }

            
            // The points come back in controller units, in the order the calibration should visit
            // them.
            return lst.ToArray();
        }

        /// <summary>
        /// Low, mid and high use the same condition. Livedata.Atmosphere is added directly as a kPa
        /// value. Example: a gauge point of 50 kPa with an atmosphere of 101.3 is sent as 151.3.
        /// </summary>
        public bool CalLowpointForPM(AccessRoles role, float kpa)
        {
            if (this.IsQuartzSensor && this.Owner.PressureType == PressureType.Gauge && this.GetCalPType() == PressureType.Gauge)
            {
                // Quartz gauge calibration points get the live atmosphere added, which turns them
                // into absolute kPa before they are sent.
                kpa += this.Owner.Livedata.Atmosphere;
            }
            // The adjusted value then goes through CalLowpoint's model and role branches
            // unchanged.
            return this.CalLowpoint(role, kpa);
        }
        /// <summary>
        /// Same atmosphere adjustment as CalLowpointForPM, then sent through CalMidpoint.
        /// </summary>
        public bool CalMidpointForPM(AccessRoles role, float kpa)
        {
            if (this.IsQuartzSensor && this.Owner.PressureType == PressureType.Gauge && this.GetCalPType() == PressureType.Gauge)
            {
                kpa += this.Owner.Livedata.Atmosphere;
            }
            return this.CalMidpoint(role, kpa);
        }
        /// <summary>
        /// Same atmosphere adjustment as CalLowpointForPM, then sent through CalHighpoint.
        /// </summary>
        public bool CalHighpointForPM(AccessRoles role, float kpa)
        {
            if (this.IsQuartzSensor && this.Owner.PressureType == PressureType.Gauge && this.GetCalPType() == PressureType.Gauge)
            {
                kpa += this.Owner.Livedata.Atmosphere;
            }
            return this.CalHighpoint(role, kpa);
        }
        #endregion
    }
}
