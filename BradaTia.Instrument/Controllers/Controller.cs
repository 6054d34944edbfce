/*
 * Drives a serial-connected pressure controller. The static Entity property probes the port for
 * the firmware identity and builds the matching Controller subclass. Initialize then creates the
 * five pressure modules and reads live data, versions and serial number, and Start launches two
 * background loops. Ongoing polls live data, compares each reply with the previous snapshot to
 * raise change events, smooths small pressure steps and fills the sample buffer, while OnMeasuring
 * derives rates of change from whatever liveData currently holds. Properties convert the
 * controller's kPa readings into the chosen PressureUnit and gauge or absolute type, and derive
 * ranges, digits and setpoint limits from the controlling module. Commands are single telegrams
 * that succeed only when the reply carries NoErrors; booster, FRAM, tuning and firmware-upgrade
 * helpers reuse that path or talk to the bootloader directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.IO;
using System.Threading;
using BradaTia.OS;
using BradaTia.Text;
using BradaTia.CRC;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Protocols.Cppi;
using BradaTia.Advantech;
using BradaTia.Instrument;
using BradaTia.Instrument.Ware;
using BradaTia.Instrument.PressureModules;
using BradaTia.Instrument.Security;
using BradaTia.Instrument.DigitalBaroSensor;


namespace BradaTia.Instrument.Controllers
{
    public class Controller : ISerialInstrument
    {
        #region Constant

        public const float MotorCurrentLower = 1.41f;
        public const float MotorCurrentUpper = 2.49f;
        
        #endregion

        #region Private field

        /// <summary>
        /// Set only by Entity from the probe result. Initialize returns false while it is still
        /// Unknow.
        /// </summary>
        private Categories _Category;
        /// <summary>
        /// Latest live snapshot in kPa. Initialize fills it once and Ongoing replaces it after
        /// every successful poll, so most properties below reflect the last good poll. Until
        /// Initialize runs it has not been assigned.
        /// </summary>
        private LiveData liveData;
        /// <summary>
        /// Written as a side effect of every read of AutoDisableQuartzBraoSensor, which re-parses
        /// the profile each time.
        /// </summary>
        private bool autoDisableQuartzBraoSensor;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first switch change finds an enormous elapsed time
        /// and is never held back by damping.
        /// </summary>
        private DateTime lastSwtichDampingTime;
        /// <summary>
        /// Besides holding the polling thread, its null or non-null state is the signal OnMeasuring
        /// checks to keep running, so Stop ends both loops by nulling it.
        /// </summary>
        private Thread tOngoing = null;
        private Thread tOnMeasuring = null;
        /// <summary>
        /// Non-null from the moment ControllerStatusChanged starts OnVenting until a later non-Vent
        /// status aborts and nulls it. A finished OnVenting leaves it set, so no second run starts
        /// until that reset happens.
        /// </summary>
        private Thread tOnVenting = null;

        /// <summary>
        /// Backing field of the lazily built Entity singleton. Dispose sets it back to null, and
        /// the next Entity read probes the port again.
        /// </summary>
        private static Controller entity = null;

        #endregion

        #region Event

        /// <summary>
        /// Handlers run on whichever thread raises the event: most come from the Ongoing thread,
        /// OnPressureValueChanged from the OnMeasuring thread, and the rest from the caller's
        /// thread inside setters and command methods.
        /// </summary>
        public event OnPressureValueChangedEventHandler OnPressureValueChanged;
        public event OnTargetPressureChangedEventHandler OnTargetPressureChanged;
        public event OnPressureUnitChangedEventHandler OnPressureUnitChanged;
        public event OnPressureStabledChangedEventHandler OnPressureStabledChanged;
        public event OnControllingModuleChangedEventHandler OnControllingModuleChanged;
        public event OnControllingStatusChangedEventHandler OnControllingStatusChanged;
        public event OnSwitchStatusChangedEventHandler OnSwitchStatusChanged;
        public event On4ChSwitchStatusChangedEventHandler On4ChSwitchStatusChanged;
        public event OnPressureTypeChangedEventHandler OnPressureTypeChanged;
        public event OnOverpressureChangedEventHandler OnOverpressureChanged;
        public event OnSystemExceptionOccurredEventHandler OnSystemExceptionOccurred;
        public event OnHeadCorrectionChangedEventHandler OnHeadCorrectionChanged;
        public event OnBoosterConnectedChangedEventHandler OnBoosterConnectedChanged;
        public event OnBoosterPistonEndPositionChangedEventHandler OnBoosterPistonEndPositionChanged;
        public event OnContollerWorkModeChangedEventHandler OnControllerWorkModeChanged;
        public event OnControllerPreMaintenanceStatusEventHandler OnControllerPreMaintenanceStatusChanged;
        public event OnContollrerAutoZeroExecutedEventHandler OnControllerAutoZeroExcuted;
        public event OnControlModuleRangeChangedEventHandler OnControlModuleRangeChanged;
        public event OnContollerVerifyModeChangedEventHandler OnContollerVerifyModeChanged;
        public event OnControlParametersChangedEventHandler OnControlParametersChanged;

        #endregion

        #region Ctor

        /// <summary>
        /// Port settings go straight to the base class. The body then replaces the filter
        /// coefficient with the value stored in the profile.
        /// </summary>
        public Controller(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            // Parsing with the invariant culture lets "0.1" parse whatever the machine's decimal
            // separator is. A malformed stored value makes float.Parse throw, so construction
            // fails.
            _FirstOrderFilter = float.Parse(profile.GetValue("Filter", "FirstOrderFilter", "0.1"), System.Globalization.CultureInfo.InvariantCulture); 
        }

        #endregion

        /// <summary>
        /// Field initializers run before the base constructor call, so this profile already exists
        /// when the constructor body reads the filter setting.
        /// </summary>
        private iProfile profile = new iProfile(string.Format("{0}\\Profile\\Controller.config",BradaTia.Windows.Forms.ApplicationEx.StartupPath));

        /// <summary>
        /// This default lasts only until the constructor body overwrites it with the profile value,
        /// or with "0.1" when the profile has none.
        /// </summary>
        private float _FirstOrderFilter = 0.1f;
        public float FirstOrderFilterCoeff
        {
            get { return _FirstOrderFilter; }
            // The new value is written to the profile first and then used. Ongoing reads the
            // coefficient on every poll, so the change affects the next filtered step.
            set 
            {
                profile.SetValue("Filter", "FirstOrderFilter", value);
                _FirstOrderFilter = value; 
            }           
        }
        /// <summary>
        /// True from construction. Only Exit clears it and nothing sets it back, so after Exit any
        /// new Start produces loops that end at once.
        /// </summary>
        private bool _Runflag = true;
        public bool Runflag { get { return _Runflag; } }
        

        /// <summary>
        /// Milliseconds Ongoing sleeps between polls while sampling is off. The setter has no lower
        /// bound; 0 makes the loop poll back to back.
        /// </summary>
        private int pollingInterval = 500;
        public int PollingInterval
        {
            get { return pollingInterval; }
            set { pollingInterval = value; }
        }

        /// <summary>
        /// While true, Ongoing rewrites every polled status to Control before comparing. SetMeasure
        /// and VentMethod clear it; subclasses set it through the protected setter.
        /// </summary>
        protected bool _IsPreMaintenance = false;

        /// <summary>
        /// Empty until Initialize reads it. SetSerialNumber replaces it only after the device
        /// accepts the new number.
        /// </summary>
        string serialNumber = "";
        public string SerialNumber { get { return serialNumber; } }


        /// <summary>
        /// Filled by Initialize through GetSwitchTestVersion. Stays empty when the reply fails or
        /// does not match that method's pattern.
        /// </summary>
        string switchTestVersion = string.Empty;
        
        public string SwitchTestVersion
        {
            get { return switchTestVersion; }
            set { switchTestVersion = value; }
        }

        /// <summary>
        /// Zero means normal operation. Only SetSwitchTestMode changes it, and only after a
        /// NoErrors reply. SetControlStatus, VentMethod and SetTargetPressure test it for a value
        /// above zero and leave test mode before sending their own telegram.
        /// </summary>
        byte switchTestState = 0;
        public byte SwitchTestState { get { return switchTestState; } }

        /// <summary>
        /// Both version objects are replaced by Initialize through out parameters, so references
        /// taken earlier keep the old objects.
        /// </summary>
        private BradaTia.Instrument.Ware.IVersion hwVersion = new BradaTia.Instrument.Ware.IVersion();
        public BradaTia.Instrument.Ware.IVersion HwVersion { get { return hwVersion; } }

        private BradaTia.Instrument.Ware.IVersion fwVersion = new BradaTia.Instrument.Ware.IVersion();
        public BradaTia.Instrument.Ware.IVersion FwVersion { get { return fwVersion; } }

        private bool _IsSPBPCalibrationAutoTune = false;
        public bool IsSPBPCalibrationAutoTune
        {
            get { return _IsSPBPCalibrationAutoTune; }
            set { _IsSPBPCalibrationAutoTune = value; }
        }

        public Categories Category
        {
            get { return _Category; }
            protected set { _Category = value; }
        }

        /// <summary>
        /// The default Supply is overwritten by Entity with the probed driving, which may be Unknow
        /// when probing found nothing.
        /// </summary>
        private Drivings _Driving = Drivings.Supply;
        public Drivings Driving
        {
            get { return _Driving; }
            protected set { _Driving = value; }
        }

        /// <summary>
        /// Set by Entity when the firmware major version is 3. It selects the combined V03 telegram
        /// for leaving switch test mode and the TuneForV03 parser in GetTuningRequest.
        /// </summary>
        private bool _IsV03Version = false;
        public bool IsV03Version
        {
            get { return _IsV03Version; }
            protected set { _IsV03Version = value; }
        }

        public string ConfigCategoryAndVersion
        {
            get
            {
                // Only IPLD and IPLL get the suffix. For example, a V03 IPLD unit whose hardware
                // category text is "X" yields "XV03", while a V03 unit of any other category
                // yields plain "X".
                if (IsV03Version && (Category == Categories.IPLD || Category == Categories.IPLL))
                    return HwVersion.Category + "V03";
                else
                    return HwVersion.Category;
            }
        }

        public bool IsSPMLCatregoryWithVolumeSupport
        {
            // Reads the static Entity rather than this instance. True only for an SPML unit whose
            // firmware major version is 2.
            get { return Entity.Category == Categories.SPML && Entity.FwVersion.Major == 2; }
        }

        /// <summary>
        /// Seconds. After a recorded switch change, further changes are not reported until this
        /// time has passed. Zero or a negative value turns damping off.
        /// </summary>
        private float switchDampingTime = 0.1f;
        public float SwitchDampingTime
        {
            get { return switchDampingTime; }
            set { switchDampingTime = value; }
        }

        /// <summary>
        /// One rate per live pressure channel, in PressureUnit per second, rewritten by OnMeasuring
        /// about every 200 ms. The array itself is returned, so callers see updates in place.
        /// </summary>
        private float[] rates = new float[5];
        public float[] Rates { get { return rates; } }

        /// <summary>
        /// Booster-only rate of the main pressure in kPa per second, averaged by OnMeasuring over a
        /// window of up to 25 ticks, about five seconds.
        /// </summary>
        private float ratesForZeroReturn = 0f;
        public float RatesForZeroReturn { get { return ratesForZeroReturn; } }

        private float maintenancePressureValueLimit = 800f;
        public float MaintenancePressureValueLimit
        {
            get { return maintenancePressureValueLimit; }
            set { maintenancePressureValueLimit = value; }
        }

        private bool maintenanceBeforeControlEnable = true;
        public bool MaintenanceBeforeControlEnable
        {
            get { return maintenanceBeforeControlEnable; }
            set { maintenanceBeforeControlEnable = value; }
        }

        /// <summary>
        /// Default Auto. It is one of the conditions that send SetControl and Vent through the
        /// liquid-vapour separator path.
        /// </summary>
        private DO3UseModes do3UseMode = DO3UseModes.Auto;
        public DO3UseModes Do3UseMode
        {
            get { return do3UseMode; }
            set
            {
                // Nothing happens unless the mode really changes. Entering Auto also sends
                // doDeenergized(2); its result is ignored, so the mode changes even if that
                // telegram fails.
                if (value != do3UseMode)
                {
                    do3UseMode = value;
                    if (value == DO3UseModes.Auto)
                    {
                        doDeenergized(2);
                    }
                }
            }
        }

        #region Modules

        /// <summary>
        /// Holds five nulls until Initialize replaces the whole array. The accessors below fix the
        /// slots: 0 internal/high, 1 external/low, 2 supply, 3 vacuum supply, 4 barometer.
        /// </summary>
        private PressureModule[] modules = new PressureModule[5];
        public PressureModule[] Modules { get { return modules; } }
        /// <summary>
        /// High and Internal name the same object, and so do Low and External, so code using either
        /// name sees the same module state.
        /// </summary>
        public PressureModule InternalModule { get { return modules[0]; } }
        public PressureModule HighModule { get { return modules[0]; } }
        public PressureModule ExternalModule { get { return modules[1]; } }
        public PressureModule LowModule { get { return modules[1]; } }
        public PressureModule SupplyModule { get { return modules[2]; } }
        public PressureModule VSuppyModule { get { return modules[3]; } }
        public PressureModule BarometerModule { get { return modules[4]; } }

        #endregion

        /// <summary>
        /// This and the next two fields are diagnostics that Ongoing writes on every poll: the new
        /// unfiltered kPa reading, the previous filtered kPa reading, and their absolute
        /// difference.
        /// </summary>
        private float _PrevLivePressure = float.NaN;
        public float PrevLivePressure
        {
            get { return _PrevLivePressure; }
            set { _PrevLivePressure = value; }
        }

        private float _DifferencePressure = float.NaN;
        public float DifferencePressure
        {
            get { return _DifferencePressure; }
            set { _DifferencePressure = value; }
        }

        private float _PrevFilteredPressure = float.NaN;
        public float PrevFilteredPressure
        {
            get { return _PrevFilteredPressure; }
            set { _PrevFilteredPressure = value; }
        }

        public LiveData Livedata { get { return liveData; } }

        #region Sampling

        /// <summary>
        /// Filled by Ongoing in kPa, with the controlling module's absolute zero offset added while
        /// absolute zeroing is active. The oldest entry is dropped once the count passes
        /// SampleCount.
        /// </summary>
        public List<float> SamplePressures = new List<float>();

        private int sampleCount = 30;
        public int SampleCount
        {
            get { return sampleCount; }
            set
            {
                // Clearing on every change keeps readings taken under the old window size out of
                // the new window.
                sampleCount = value;
                SamplePressures.Clear();
            }
        }

        /// <summary>
        /// Milliseconds between polls while sampling is enabled; it replaces PollingInterval for
        /// that time.
        /// </summary>
        private int sampleInterval = 10;
        public int SampleInterval
        {
            get { return sampleInterval; }
            set { sampleInterval = value; }
        }

        private bool sampleEnable = false;
        public bool SampleEnable
        {
            get { return sampleEnable; }
            set
            {
                // Both enabling and disabling empty the buffer, so each sampling run starts fresh.
                sampleEnable = value;
                SamplePressures.Clear();
            }
        }

        #endregion

        private float autoZeroWaitTime = 10f;
        public float AutoZeroWaitTime
        {
            get { return autoZeroWaitTime; }
            set { autoZeroWaitTime = value; }
        }

        private bool autoZeroEnabled = false;
        public bool AutoZeroEnabled
        {
            get { return autoZeroEnabled; }
            set { autoZeroEnabled = value; }
        }

        public bool IsAbsoluteZeroing
        {
            // All three conditions must hold: absolute display type, an absolute controlling
            // module, and its offset enabled. This flag gates the offset in Pressure,
            // SetTargetPressure and the sample buffer.
            get { return PressureType == PressureType.Absolute && ControllingModule.Type == PressureType.Absolute && ControllingModule.AbsoluteZeroOffsetEnabled; }
        }

        public bool IsInternalAbsoluteZeroing
        {
            // Same test as IsAbsoluteZeroing, applied to the internal module whether or not it is
            // controlling; PressureInternal and ControllerStatusChanged use it.
            get { return PressureType == PressureType.Absolute && InternalModule.Type == PressureType.Absolute && InternalModule.AbsoluteZeroOffsetEnabled; }
        }

        public bool IsExternalAbsoluteZeroing
        {
            get { return PressureType == PressureType.Absolute && ExternalModule.Type == PressureType.Absolute && ExternalModule.AbsoluteZeroOffsetEnabled; }
        }

        #region Pressure values

        public float RawPressure
        {
            get
            {
                // Live pressure in the display unit with no head correction and no zero offset.
                // IsOverpressure works on this raw value.
                float value = (float)PressureUnits.ConvertFromKPa(Livedata.Pressure, PressureUnit);
                return value;
            }
        }

        public float Pressure
        {
            get
            {
                float value = (float)PressureUnits.ConvertFromKPa(Livedata.Pressure, PressureUnit);
                // HeadCorrection.Pressure is subtracted after conversion, so it is taken to be in
                // the current PressureUnit.
                if (HeadCorrection.Enabled)
                {
                    value -= HeadCorrection.Pressure;
                }
                if (IsAbsoluteZeroing)
                {
                    // The offset is stored in kPa and converted before being added. For example,
                    // with the unit in kPa, a live reading of 100.0 and an offset of 0.2 give
                    // 100.2.
                    value += (float)PressureUnits.ConvertFromKPa(ControllingModule.AbsoluteZeroOffset, PressureUnit);
                }
                return value;
            }
        }

        public string PressureT
        {
            get
            {
                // A booster with no external module online shows the internal reading. In absolute
                // mode the live atmosphere is added, converted into the display unit.
                if (Entity.Driving == Drivings.Booster && !liveData.IsExternalOnline)
                {
                    double atmosphere = 0d;
                    if (pressureType == PressureType.Absolute)
                        atmosphere = PressureUnits.Convert(AtmospherekPa, PressureUnits.kPa, pressureUnit);
                    return Formatter.Format(PressureInternal + atmosphere, digits, Decimals);
                }
                else
                {
                    return Formatter.Format(Pressure, Digits, Decimals);
                }
            }
        }

        public float PressureInternal
        {
            // The offset is added in kPa before conversion. For example, 1.0 kPa internal plus 0.3
            // kPa offset, shown in MPa, gives 0.0013.
            get { return (float)PressureUnits.ConvertFromKPa(IsInternalAbsoluteZeroing ? Livedata.Internal + InternalModule.AbsoluteZeroOffset : Livedata.Internal, PressureUnit); }
        }

        public float PressureExternal
        {
            get { return (float)PressureUnits.ConvertFromKPa(IsExternalAbsoluteZeroing ? liveData.External + ExternalModule.AbsoluteZeroOffset : Livedata.External, PressureUnit); }
        }

        public float PressureSupply
        {
            // Supply and vacuum-supply readings are only converted; no head correction or zero
            // offset applies to them.
            get { return (float)PressureUnits.ConvertFromKPa(Livedata.Supply, PressureUnit); }
        }

        public float PressureVSupply
        {
            get { return (float)PressureUnits.ConvertFromKPa(Livedata.VSupply, PressureUnit); }
        }

        public float Atmosphere
        {
            get { return (float)PressureUnits.ConvertFromKPa(Livedata.Atmosphere, PressureUnit); }
        }

        public float AtmospherekPa
        {
            // The raw kPa atmosphere. Several limits and the vent target use it unconverted.
            get { return Livedata.Atmosphere; }
        }

        public float AtmospherehPa
        {
            get { return (float)PressureUnits.ConvertFromKPa(Livedata.Atmosphere, PressureUnits.GetUnitByName("hPa")); }
        }

        public string AtmosphereT
        {
            get
            {
                // The decimals are picked so that 100 kPa, shown in hPa, fits six digits. If
                // Integerbits returns 4 for 1000, two decimals remain.
                int integerBits = Formatter.Integerbits((long)PressureUnits.ConvertFromKPa(100d, PressureUnits.GetUnitByName("hPa")));
                return Formatter.Format(AtmospherehPa, 6, 6 - integerBits);
            }
        }

        /// <summary>
        /// Cached in the current PressureUnit after the device accepts a setpoint. It holds the
        /// value actually sent, including head-correction and zero-offset adjustments, and the
        /// PressureUnit setter rescales it.
        /// </summary>
        private float targetPressure = 0f;
        public float TargetPressure
        {
            get { return targetPressure; }
        }

        private PressureUnit pressureUnit = PressureUnits.GetUnitByName("MPa");
        public PressureUnit PressureUnit
        {
            get { return pressureUnit; }
            set
            {
                // A unit is rejected when the full scale would need more integer digits than
                // Digits allows; assigning the same unit object does nothing. For example, with a
                // 20 MPa range and Digits 6, kPa (20000) is accepted, but a unit making it
                // 20000000 is rejected.
                if (IsQualifiedPressureUnit(value) && !ReferenceEquals(value, pressureUnit))
                {
                    // Only the local copy is converted. The device setpoint is held in kPa, so no
                    // telegram is needed.
                    targetPressure = (float)PressureUnits.Convert(TargetPressure, pressureUnit, value);
                    pressureUnit = value;
                    for (int i = 0; i < STActions.Count; i++)
                    {
                        // Each switch action is converted from its own recorded unit, so entries
                        // logged under different units all end up in the new one.
                        STActions[i].Pressure = (float)PressureUnits.Convert(STActions[i].Pressure, STActions[i].PressurUnit, pressureUnit);
                        STActions[i].PressurUnit = pressureUnit;
                    }
                    if (OnPressureUnitChanged != null)
                    {
                        OnPressureUnitChanged(this, value);
                    }
                    // Decimals, URV and LRV all depend on the unit, so the booster stability
                    // parameter is recomputed.
                    UpdateStabilityOptimized();
                }
            }
        }

        public string PressureUnitName
        {
            // For example, "MPa" in gauge mode and "MPa.a" in absolute mode.
            get { return string.Format("{0}{1}", PressureUnit.Name, PressureType == PressureType.Absolute ? ".a" : ""); }
        }

        public bool IsStabled
        {
            get { return Livedata.IsStabled; }
        }

        public ControlStatus Status
        {
            get { return Livedata.Status; }
        }

        #endregion

        #region Range

        public float LRV
        {
            get
            {
                double value = 0d;
                // When the display type and the module type differ, the range is shifted by a
                // fixed 100 kPa rather than the live atmosphere. For example, a gauge module
                // spanning 0 to 2 MPa shown as absolute becomes 0.1 to 2.1 MPa.
                if (PressureType == PressureType.Absolute && ControllingModule.Type != PressureType.Absolute)
                {
                    value = ControllingModule.LRV + PressureUnits.ConvertFromKPa(100d, ControllingModule.PressureUnit);
                }
                else if (PressureType != PressureType.Absolute && ControllingModule.Type == PressureType.Absolute)
                {
                    value = ControllingModule.LRV - PressureUnits.ConvertFromKPa(100d, ControllingModule.PressureUnit);
                }
                else
                {
                    value = ControllingModule.LRV;
                }
                // The shift is applied in the module's own unit, and the result is then converted
                // into the display unit.
                return (float)PressureUnits.Convert(value, ControllingModule.PressureUnit, PressureUnit);
            }
        }

        public string LowerT
        {
            // Both bounds are passed so Utils can trim the two texts consistently.
            get { return Utils.TrimLRV(LRV, URV); }
        }

        public float URV
        {
            get
            {
                double value = 0d;
                if (PressureType == PressureType.Absolute && ControllingModule.Type != PressureType.Absolute)
                {
                    value = ControllingModule.URV + PressureUnits.ConvertFromKPa(100d, ControllingModule.PressureUnit);
                }
                else if (PressureType != PressureType.Absolute && ControllingModule.Type == PressureType.Absolute)
                {
                    value = ControllingModule.URV - PressureUnits.ConvertFromKPa(100d, ControllingModule.PressureUnit);
                }
                else
                {
                    value = ControllingModule.URV;
                }
                return (float)PressureUnits.Convert(value, ControllingModule.PressureUnit, PressureUnit);
            }
        }

        public string UpperT
        {
            get { return Utils.TrimURV(LRV, URV); }
        }

        #endregion

        #region Switch

        /// <summary>
        /// Chooses between the four-channel SwitchInfo records and the two-entry STActions history,
        /// and which switch event Ongoing raises.
        /// </summary>
        private bool is4Channel = false;
        public bool Is4Channel
        {
            get { return is4Channel; }
            set { is4Channel = value; }
        }

        /// <summary>
        /// In single-channel mode ControllerSwtichStatusChanged keeps at most two entries: the
        /// oldest is removed before a third is appended.
        /// </summary>
        private List<STAction> stActions = new List<STAction>();
        public List<STAction> STActions
        {
            get { return stActions; }
        }

        public STStatus STStatus
        {
            get { return Livedata.STStatus; }
        }

        public float STPressure
        {
            get { return (float)PressureUnits.ConvertFromKPa(Livedata.STPressure, PressureUnit); }
        }

        /// <summary>
        /// One record per channel. ClearSwitchInfo and RefreshSwitchInfo assume exactly four.
        /// </summary>
        private SwitchInfo[] stInfo = new SwitchInfo[] { new SwitchInfo(), new SwitchInfo(), new SwitchInfo(), new SwitchInfo() };
        public SwitchInfo[] StInfo
        {
            get { return stInfo; }
        }

        /// <summary>
        /// -1 until the first recorded change. After that it holds the last recorded status, so a
        /// change that arrived during damping is still caught once the window expires, even though
        /// Livedata already shows the new status.
        /// </summary>
        private int lastSwitchStatus = -1;

        #endregion

        /// <summary>
        /// Updated from the parameters that SetControlParameters gets accepted.
        /// </summary>
        private float slewRate = 0.0f;

        public float SlewRate
        {
            get { return slewRate; }
            set { slewRate = value; }
        }

        private PressureType pressureType = PressureType.Gauge;

        /// <summary>
        /// The setter only stores the value. SetControlParameters is the path that also informs the
        /// device and rescales the target and switch actions.
        /// </summary>
        public PressureType PressureType
        {
            get { return pressureType; }
            set { pressureType = value; }
        }

        #region Digits

        public int MinimumDigits
        {
            get
            {
                // The larger magnitude of URV and LRV decides the count. For example, -100 to 250
                // gives 250, whose integer digits are the minimum.
                double fullScale = Math.Abs(URV) > Math.Abs(LRV) ? Math.Abs(URV) : Math.Abs(LRV);
                int integerBits = Formatter.Integerbits((long)fullScale);
                return integerBits;
            }
        }

        private int digits = 6;
        public int Digits
        {
            get { return digits; }
            set
            {
                // Values below MinimumDigits are silently ignored. An accepted change also
                // refreshes the booster stability parameter, because Decimals depends on Digits.
                if (value >= MinimumDigits)
                {
                    digits = value;
                    UpdateStabilityOptimized();
                }
            }
        }

        public int Decimals
        {
            get
            {
                float upper = 0f;
                float lower = 0f;
                // With multi-range display and a current sub-range, that sub-range sets the
                // decimals; otherwise the full module range does. Without a current range it falls
                // back to URV and LRV.
                if (ControllingModule.IsMultiRangeDisplay && ControllingModule.MultiModuleManager != null)
                {
                    if (ControllingModule.MultiModuleManager.CurrentRange != null)
                    {
                        upper = (float)PressureUnits.Convert(ControllingModule.MultiModuleManager.CurrentRange.URV, ControllingModule.MultiModuleManager.CurrentRange.PressureUnit, PressureUnit);
                        lower = (float)PressureUnits.Convert(ControllingModule.MultiModuleManager.CurrentRange.LRV, ControllingModule.MultiModuleManager.CurrentRange.PressureUnit, PressureUnit);
                        // Same fixed 100 kPa shift as in LRV and URV, applied here to the
                        // sub-range after it has been converted into the display unit.
                        if (PressureType == PressureType.Absolute && ControllingModule.Type != PressureType.Absolute)
                        {
                            upper += (float)PressureUnits.ConvertFromKPa(100d, PressureUnit);
                            lower += (float)PressureUnits.ConvertFromKPa(100d, PressureUnit);
                        }
                        else if (PressureType != PressureType.Absolute && ControllingModule.Type == PressureType.Absolute)
                        {
                            upper -= (float)PressureUnits.ConvertFromKPa(100d, PressureUnit);
                            lower -= (float)PressureUnits.ConvertFromKPa(100d, PressureUnit);
                        }
                    }
                    else
                    {
                        upper = URV;
                        lower = LRV;
                    }
                }
                else
                {
                    upper = URV;
                    lower = LRV;
                }
                double fullScale = Math.Abs(upper) > Math.Abs(lower) ? Math.Abs(upper) : Math.Abs(lower);
                int integerBits = Formatter.Integerbits((long)fullScale);
                // Decimals never go negative. For example, Digits 6 and a full scale of 2.1 give
                // one integer digit and so 5 decimals; a scale needing 8 integer digits gives 0.
                if (integerBits > Digits)
                    return 0;
                return Digits - integerBits;
            }
        }

        #endregion

        public bool IsOverpressure
        {
            get
            {
                float raw = RawPressure;
                // The allowed band is 10% of the larger module bound magnitude beyond each bound.
                // For example, Lower -0.1 and Upper 2 give a span of 2, so readings outside -0.3
                // to 2.2 count as overpressure.
                float span = (float)Math.Max(Math.Abs(ControllingModule.Upper), Math.Abs(ControllingModule.Lower));
                if (raw > ControllingModule.Upper + span * 0.1f || raw < ControllingModule.Lower - span * 0.1f)
                {
                    return true;
                }
                return false;
            }
        }

        private SetpointLimits setpointLimits = default(SetpointLimits);
        public SetpointLimits SetpointLimits
        {
            get { return setpointLimits; }
            set { setpointLimits = value; }
        }

        public bool AutoDisableQuartzBraoSensor
        {
            // Re-reads the profile on every access and caches the result in the field. Text that
            // is not "True" or "False" makes bool.Parse throw.
            get { return autoDisableQuartzBraoSensor = bool.Parse(profile.GetValue("QuartzBraoSensor", "AutoDisableQuartzBraoSensor", "True")); }
        }

        private HeadCorrection headCorrection = new HeadCorrection();
        public HeadCorrection HeadCorrection
        {
            get { return headCorrection; }
            set
            {
                // While the controller is controlling, the current target is sent again so the new
                // correction applies at once. The event follows the resend.
                headCorrection = value;
                if (Status == ControlStatus.Control)
                {
                    SetTargetPressure(TargetPressure);
                }
                if (OnHeadCorrectionChanged != null)
                    OnHeadCorrectionChanged(this, value);
            }
        }

        private bool ignoreModuleVacuumLimited = false;
        /// <summary>
        /// When set, SetpointLowerNoLimit uses fixed vacuum limits (0 absolute or -100 kPa gauge)
        /// instead of the module lower bounds.
        /// </summary>
        public bool IgnoreModuleVacuumLimited
        {
            get { return ignoreModuleVacuumLimited; }
            set { ignoreModuleVacuumLimited = value; }
        }

        /// <summary>
        /// ComboModules takes limits that fit both the internal and external module ranges;
        /// ControllingModule uses only the controlling module.
        /// </summary>
        private SetpointRule setPointRule = SetpointRule.ComboModules;
        public SetpointRule SetpointRule
        {
            get { return setPointRule; }
            set { setPointRule = value; }
        }

        public bool IsBoosterConnected
        {
            get { return Livedata.IsBoosterConnected; }
        }

        /// <summary>
        /// Kept in kPa absolute. InternalpumpVacuumability turns it into a display value.
        /// </summary>
        private float internalpumpVacuumA = 9.5f;
        public float InternalpumpVacuumabilityA
        {
            get { return internalpumpVacuumA; }
            set { internalpumpVacuumA = value; }
        }

        public float InternalpumpVacuumability
        {
            get
            {
                float value = (float)PressureUnits.ConvertFromKPa(InternalpumpVacuumabilityA, PressureUnit);
                if (PressureType == PressureType.Absolute)
                    return value;
                // In gauge mode the atmosphere is capped at 100 kPa before subtracting. For
                // example, 9.5 kPa with 101.3 kPa atmosphere becomes 9.5 - 100 = -90.5 kPa, then
                // converted.
                return value - (float)PressureUnits.ConvertFromKPa(AtmospherekPa > 100f ? 100f : AtmospherekPa, PressureUnit);
            }
        }

        /// <summary>
        /// When true, the controlling module follows whether the external module is online.
        /// SetControllingModule clears it and SetControllingModuleAutoSelected sets it again.
        /// </summary>
        private bool isControllingModuleAutoSelected = true;
        public bool IsControllingModuleAutoSelected
        {
            get { return isControllingModuleAutoSelected; }
            set { isControllingModuleAutoSelected = value; }
        }

        #region Source pressure

        public float SourcePressure
        {
            get
            {
                // SourcePressureType picks the supply or vacuum source from the target. NaN is
                // returned when that module is offline.
                if (SourcePressureType == SourcePressureType.Supply)
                {
                    if (SupplyModule.IsOnline)
                        return PressureSupply;
                    return float.NaN;
                }
                else
                {
                    if (VSuppyModule.IsOnline)
                        return PressureVSupply;
                    return float.NaN;
                }
            }
        }

        public string SourcePressureT
        {
            get
            {
                if (SourcePressureType == SourcePressureType.Supply)
                {
                    // For example, an absolute supply module gives text such as "0.5 MPa.a"; the
                    // module's own Digits and Decimals set the format.
                    if (SupplyModule.IsOnline)
                        return string.Format("{0} {1}{2}", Formatter.Format(PressureSupply, SupplyModule.Digits, SupplyModule.Decimals), PressureUnit, SupplyModule.Type == PressureType.Absolute ? ".a" : "");
                    return " ---.---";
                }
                else
                {
                    if (VSuppyModule.IsOnline)
                        return string.Format("{0} {1}{2}", Formatter.Format(PressureVSupply, VSuppyModule.Digits, VSuppyModule.Decimals), PressureUnit, VSuppyModule.Type == PressureType.Absolute ? ".a" : "");
                    return " ---.---";
                }
            }
        }

        public string SupplyPressureT
        {
            get
            {
                if (SupplyModule.IsOnline)
                {
                    // In absolute mode the atmosphere is added to the supply reading. The text has
                    // two decimals and is right-aligned to the module's digit count plus two.
                    return Formatter.Format(PressureType == PressureType.Gauge ? PressureSupply : PressureSupply + Atmosphere, 2).PadLeft(SupplyModule.Digits + 2);
                }
                return " ---.---";
            }
        }

        public string VSupplyPressureT
        {
            get
            {
                if (VSuppyModule.IsOnline)
                {
                    if (PressureType == PressureType.Gauge)
                    {
                        return Formatter.Format(PressureVSupply, 2).PadLeft(VSuppyModule.Digits + 2);
                    }
                    else
                    {
                        float value = PressureVSupply + Atmosphere;
                        // Absolute values get their decimals from Formatter.DecimalBits with 2 and
                        // 3 as arguments instead of a fixed two.
                        return Formatter.Format(value, Formatter.DecimalBits(value, 2, 3)).PadLeft(VSuppyModule.Digits + 2);
                    }
                }
                return " ---.---";
            }
        }

        public virtual SourcePressureType SourcePressureType
        {
            get
            {
                // For example, in absolute mode with 0.101 MPa atmosphere, a 0.05 MPa target needs
                // the vacuum source, while 0.2 MPa needs supply. In gauge mode the sign of the
                // target decides.
                if ((pressureType == PressureType.Absolute && targetPressure >= Atmosphere) || (pressureType != PressureType.Absolute && targetPressure >= 0f))
                    return SourcePressureType.Supply;
                return SourcePressureType.VSupply;
            }
        }

        public virtual bool IsSourcePressureOverRange
        {
            // The base class never reports over-range; being virtual, subclasses can override it.
            get { return false; }
        }

        #endregion

        public virtual string LocalizableTextKeywordModule1
        {
            // Localization keys used as labels for module 1 and 2. Subclasses can return different
            // keys.
            get { return "Dalrafen_Setup_Calibration_InternalModule"; }
        }

        public virtual string LocalizableTextKeywordModule2
        {
            get { return "Dalrafen_Setup_Calibration_ExternalModule"; }
        }

        public virtual PressureModule ControllingModule
        {
            get
            {
                if (IsControllingModuleAutoSelected)
                {
                    // The auto rule uses the online flag from the latest live data, not the module
                    // object.
                    if (Livedata.IsExternalOnline)
                        return modules[1];
                    return modules[0];
                }
                return modules[ControllingModuleSelectedIndex];
            }
        }

        private byte controllingModuleSelectedIndex = 0;
        public virtual byte ControllingModuleSelectedIndex
        {
            get
            {
                // In auto mode the index comes from ExternalModule.IsOnline. The setter stores a
                // manual index that is used once auto selection is turned off.
                if (IsControllingModuleAutoSelected)
                {
                    if (ExternalModule.IsOnline)
                        return 1;
                    return 0;
                }
                return controllingModuleSelectedIndex;
            }
            set { controllingModuleSelectedIndex = value; }
        }

        #region Setpoint limits

        public virtual float SetpointLowerNoLimit
        {
            get
            {
                // SPBP units in Box verify mode get a fixed floor, 45 kPa absolute or -55 kPa
                // gauge, whatever the modules' ranges.
                if (Category == Categories.SPBP && VerifyMode == VerifyModes.Box)
                {
                    if (pressureType == PressureType.Absolute)
                        return (float)PressureUnits.ConvertFromKPa(45d, PressureUnit);
                    return (float)PressureUnits.ConvertFromKPa(-55d, PressureUnit);
                }
                else if (IgnoreModuleVacuumLimited)
                {
                    if (PressureType == PressureType.Absolute)
                        return 0f;
                    return (float)PressureUnits.ConvertFromKPa(-100d, PressureUnit);
                }
                else
                {
                    float lower = 0f;
                    if (SetpointRule == SetpointRule.ControllingModule)
                    {
                        lower = ControllingModule.Lower;
                    }
                    else
                    {
                        // With both modules online the larger lower bound is taken, so the
                        // setpoint stays inside both ranges.
                        if (ExternalModule.IsOnline)
                            lower = ExternalModule.Lower > InternalModule.Lower ? ExternalModule.Lower : InternalModule.Lower;
                        else
                            lower = InternalModule.Lower;
                    }
                    // The bound is widened by 5% away from zero. For example, -0.1 becomes -0.105
                    // and 0.2 becomes 0.19; zero stays zero.
                    lower = lower > 0f ? lower * 0.95f : lower * 1.05f;
                    // A gauge floor cannot go below minus one atmosphere. For example, -0.105 MPa
                    // with 0.101 MPa atmosphere becomes -0.101.
                    if (PressureType != PressureType.Absolute && lower < -Atmosphere)
                    {
                        lower = -Atmosphere;
                    }
                    // Rounded to the display decimals so the limit matches what the user can type.
                    lower = (float)Math.Round(lower, Decimals);
                    return lower;
                }
            }
        }

        public virtual float SetpointUpperNoLimit
        {
            get
            {
                float upper = 0f;
                if (SetpointRule == SetpointRule.ControllingModule)
                {
                    upper = ControllingModule.Upper;
                }
                else
                {
                    // With both modules online the smaller upper bound is taken, again keeping
                    // within both ranges.
                    if (ExternalModule.IsOnline)
                        upper = ExternalModule.Upper > InternalModule.Upper ? InternalModule.Upper : ExternalModule.Upper;
                    else
                        upper = InternalModule.Upper;
                }
                // Widened by 5%. For example, 2 MPa becomes 2.1 and is then rounded to Decimals.
                upper *= 1.05f;
                upper = (float)Math.Round(upper, Decimals);
                return upper;
            }
        }

        public float SetpointLower
        {
            get
            {
                float lower = SetpointLowerNoLimit;
                if (SetpointLimits.Enabled)
                {
                    // A user limit applies only when enabled and below the upper hardware limit,
                    // and it can only raise the floor. For example, with a floor of -0.105: a user
                    // value of -0.2 gives -0.105, 0.5 gives 0.5, and 3 (above an upper of 2.1) is
                    // ignored.
                    if (SetpointLimits.Lower < SetpointUpperNoLimit)
                    {
                        return SetpointLimits.Lower < lower ? lower : SetpointLimits.Lower;
                    }
                }
                return lower;
            }
        }

        public float SetpointUpper
        {
            get
            {
                float upper = SetpointUpperNoLimit;
                if (SetpointLimits.Enabled)
                {
                    // Mirror of SetpointLower: the user ceiling counts only when above the
                    // hardware floor, and it can only lower the ceiling.
                    if (SetpointLimits.Upper > SetpointLowerNoLimit)
                    {
                        return SetpointLimits.Upper > upper ? upper : SetpointLimits.Upper;
                    }
                }
                return upper;
            }
        }

        #endregion

        public virtual float SlewRateLower
        {
            // Fixed slew-rate bounds for the base class; subclasses can override them.
            get { return 0.1f; }
        }

        public virtual float SlewRateUpper
        {
            get { return 1000f; }
        }

        public virtual float AutoVentPressureLower
        {
            // Stored by AutoVentParamManager, not in this instance.
            get { return AutoVentParamManager.AutoVentPressureLower; }
            set { AutoVentParamManager.AutoVentPressureLower = value; }
        }

        public virtual float AutoVentPressureUpper
        {
            get { return AutoVentParamManager.AutoVentPressureUpper; }
            set { AutoVentParamManager.AutoVentPressureUpper = value; }
        }

        private VerifyModes _VerifyMode = VerifyModes.Standard;
        public VerifyModes VerifyMode
        {
            // Cached locally. SetVerifyMode updates it only after the device accepts, and
            // SetpointLowerNoLimit checks it for SPBP units.
            get { return _VerifyMode; }
            set { _VerifyMode = value; }
        }

        /// <summary>
        /// Set by LiquidVaporSeperatorOnVentZero after switching to Measure. While set, Ongoing
        /// reports Measure as Vent; it clears when any other status arrives or when
        /// SetControlStatus runs.
        /// </summary>
        private bool isStopUpdateStatus = false;

        private WorkModes _WorkMode = WorkModes.FastMode;
        public WorkModes WorkMode
        {
            // Written only by Ongoing for booster units, from GetWorkMode on each poll.
            get { return _WorkMode; }
            private set { _WorkMode = value; }
        }

        public bool IsPreMaintenance
        {
            get { return _IsPreMaintenance; }
            protected set
            {
                // The event fires on every assignment, even when the value does not change.
                _IsPreMaintenance = value;
                if (OnControllerPreMaintenanceStatusChanged != null)
                    OnControllerPreMaintenanceStatusChanged(this, value);
            }
        }

        private bool isReControlOnPistonAtEndPosition = true;
        public bool IsReControlOnPistonAtEndPosition
        {
            get { return isReControlOnPistonAtEndPosition; }
            set { isReControlOnPistonAtEndPosition = value; }
        }

        public static Controller Entity
        {
            get
            {
                // Built on first access only. Later reads return the same object until Dispose
                // resets the field.
                if (entity == null)
                {
                    // Probing uses a fixed port at 57600 baud. After GetDrivingAndCategory,
                    // sp.BaudRate is 115200 if the first query failed, and that rate is passed on
                    // to the chosen subclass.
                    string portname = "COM4";
                    ISerialInstrument sp = new ISerialInstrument(portname, 57600, Parity.None, 8, StopBits.One);
                    Drivings driving = Drivings.Unknow;
                    Controllers.Categories category = Controllers.Categories.Unknow;
                    bool isV03Version = false;
                    GetDrivingAndCategory(sp, out driving, out category,out isV03Version);
                    // Pump with IPLD gives ControllerIPLD, other pumps ControllerPump, then supply
                    // and booster types. Anything else, including a port that would not open, gets
                    // the base Controller.
                    if (driving == Controllers.Drivings.Pump)
                    {
                        if (category == Categories.IPLD)
                        {
                            entity = new Controllers.ControllerIPLD(portname,sp.BaudRate,Parity.None,8,StopBits.One);
                        }
                        else
                        {
                            entity = new Controllers.ControllerPump(portname, sp.BaudRate, Parity.None, 8, StopBits.One);
                        }
                    }
                    else if (driving == Controllers.Drivings.Supply)
                    {
                        entity = new Controllers.ControllerSupply(portname, sp.BaudRate, Parity.None, 8, StopBits.One);
                    }
                    else if (driving == Controllers.Drivings.Booster)
                    {
                        entity = new Controllers.ControllerBooster(portname, sp.BaudRate, Parity.None, 8, StopBits.One);
                    }
                    else
                    {
                        entity = new Controllers.Controller(portname, sp.BaudRate, Parity.None, 8, StopBits.One);
                    }
                    // These setters are protected and the constructors do not take them, so they
                    // are filled in after construction.
                    entity.Driving = driving;
                    entity.Category = category;
                    entity.IsV03Version = isV03Version;
                }

                return entity;
            }
        }

        public static void GetDrivingAndCategory(ISerialInstrument serialInstrument, out Drivings drv, out Categories cat,out bool isV03Version)
        {
            // These defaults are what the caller gets when the port cannot be opened.
            drv = Drivings.Unknow;
            cat = Categories.Unknow;
            isV03Version = false;

            string fwTCategory = "";
            string tempDriving = "";


            //Try Open 
            if (!serialInstrument.Open())
                return;

            //Get firmware version.
            BradaTia.Instrument.Ware.IVersion fwVersion = new BradaTia.Instrument.Ware.IVersion();

            // A reply other than NoErrors makes the method switch to 115200 baud, wait 100 ms, and
            // retry with a different command code. If both fail, fwVersion stays empty.
            CDatagram datagram = serialInstrument.SendTelegram(new CTelegram(serialInstrument.Address, 6));
            string value = "";

            if (datagram.Response == CResponse.NoErrors)
            {
                // DataLength bytes of ASCII become the version text, which supplies Category and
                // Major below.
                value = Encoding.ASCII.GetString(datagram.Block, 0, (int)datagram.DataLength);
                fwVersion.Text = value;
            }
            else
            {
                serialInstrument.BaudRate = 115200;

                BradaTia.OS.OSThread.Sleep(100);

                datagram = serialInstrument.SendTelegram(new CTelegram(serialInstrument.Address, 8));
                if (datagram.Response == CResponse.NoErrors)
                {
                    value = Encoding.ASCII.GetString(datagram.Block, 0, (int)datagram.DataLength);
                    fwVersion.Text = value;
                }
            }

            // The probe port is closed so the subclass instance created next can open it.
            serialInstrument.Close();

            // Spaces and the "MPC-" prefix are removed. For example, a category of "MPC-IP-5"
            // would become "IP-5", whose first two letters select Pump.
            fwTCategory = fwVersion.Category.Replace(" ", string.Empty).Replace("MPC-", string.Empty);

            // Driving is read only when more than two characters remain, so a bare "IP" leaves it
            // Unknow.
            if (fwTCategory.Length > 2)
                tempDriving = fwTCategory.Substring(0, 2);

            // The V03 flag depends only on the firmware major version, not on the driving type.
            if (fwVersion.Major == 3)
            {

                isV03Version = true;
            }

            //MPC-IP-5 V02.05.08.04
            if (tempDriving == "IP")
            {
                drv = Controllers.Drivings.Pump;
            }
            //MPC-SP-20H V02.05.08.04
            else if (tempDriving == "SP")
            {
                drv = Controllers.Drivings.Supply;
            }
            else if (tempDriving == "SB")
            {
                drv = Controllers.Drivings.Booster;
            }

            // Enum.IsDefined with a string needs an exact, case-sensitive member name, so "IP-5"
            // or "ipld" leave the category Unknow. The ignoreCase flag in Parse never widens that.
            if (Enum.IsDefined(typeof(Categories), fwTCategory))
            {
                cat = (Categories)Enum.Parse(typeof(Categories), fwTCategory,true);
            }

            return;
        }

        #region Public Method

        #region 4 Channel Switch

        /// <summary>
        /// ClearSTActions
        /// </summary>
        public void ClearSTActions()
        {
            stActions.Clear();
        }

        public void ClearSwitchInfo()
        {
            // Assumes the fixed four entries of stInfo.
            for (int i = 0; i < 4; i++)
            {
                stInfo[i].Clear();
            }
        }

        public void RefreshSwitchInfo()
        {
            // Values arrive in kPa and are converted into the display unit before being stored. If
            // the telegram fails, no record gets a new entry.
            STStatus[] status = new STStatus[4];
            float[] temp = new float[4];
            if (Get4ChSwitchValue(status, temp))
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    stInfo[i].Add((float)PressureUnits.ConvertFromKPa(temp[i], PressureUnit), PressureUnit, status[i]);
                }
            }
        }

        public bool IsQualifiedPressureUnit(PressureUnit value)
        {
            // The larger bound magnitude is converted into the candidate unit and truncated to
            // whole units. The unit qualifies when its integer digits fit within Digits.
            double tempFS = Math.Abs(URV) > Math.Abs(LRV) ? Math.Abs(URV) : Math.Abs(LRV);
            tempFS = PressureUnits.Convert(tempFS, PressureUnit, value);
            int inter = Formatter.Integerbits((long)tempFS);
            return inter <= Digits;
        }

        

        /// <summary>
        /// Intialize Controller
        /// </summary>
        /// <returns></returns>
        public bool Initialize(bool is4Ch)
        {
            // Order matters: the modules must exist before live data and module updates, and
            // version, serial and switch-test reads come only after every online module updated.
            is4Channel = is4Ch;
            // The whole array is rebuilt on each call, so accessors return new module objects
            // afterwards. Only the internal and external modules get the extra true argument.
            modules = new PressureModule[] { new PressureModule(0, this, (byte)IModules.MaintenanceModuleAddress, (ushort)IPressureModule.ModMaintenancePressure, true),
                                            new PressureModule(1, this, (byte)IModules.ExternalModuleAddress, (ushort)IPressureModule.ModExternalPressure, true),
                                            new PressureModule(2, this, (byte)IModules.SupplyModuleAddress, (ushort)IPressureModule.ModSupplyPressure),
                                            new PressureModule(3, this, (byte)IModules.VacuumSupplyModuleAddress, (ushort)IPressureModule.ModVacuumSupplyPressure),
                                            new PressureModule(4, this, (byte)IModules.BaroModuleAddress, (ushort)IPressureModule.ModBaroPressure)};

            // Checked after the modules are built, so accessors find objects even when Initialize
            // returns false.
            if (_Category == Categories.Unknow)
            {
                return false;
            }

            if (!Open())
                return false;

            // Tells the firmware the switch layout: 1 for four channels, 0 for single channel. The
            // reply is not checked.
            if (is4Ch)
            {
                SetSwitchChannelType(1);
            }
            else
            {
                SetSwitchChannelType(0);
            }

            // The return value is ignored; liveData takes whatever the out parameter holds, even
            // after a failed read.
            GetLiveData(out liveData);

            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i].IsOnline)
                {
                    // The first module whose Update fails ends Initialize with false, leaving
                    // versions, serial number and switch-test version unread.
                    if (!modules[i].Update())
                    {
                        return false;
                    }
                }
            }

            // Thanks to short-circuiting, the hardware version is read only if the firmware read
            // succeeded. Both out parameters overwrite the fields even on failure.
            if (GetFirmwareVersion(out fwVersion) && GetHardwareVersion(out hwVersion))
            {

            }

            serialNumber = GetSerialNumber();

            switchTestVersion = GetSwitchTestVersion();

            // Sends a clear-exception telegram before polling starts; its result does not affect
            // the return value.
            ClearException();

            return true;
        }
        #endregion

        public void Start()
        {
            // Initialize must have run first, because OnMeasuring reads liveData.Pressures as soon
            // as it starts. Calling Start again creates a second pair of threads over the same
            // state.
            tOngoing = new Thread(Ongoing);
            tOngoing.IsBackground = true;
            tOngoing.Start();

            tOnMeasuring = new Thread(OnMeasuring);
            tOnMeasuring.IsBackground = true;
            tOnMeasuring.Start();
        }

        public void Stop()
        {
            try
            {
                // Only the polling thread is aborted. Nulling tOngoing makes OnMeasuring return at
                // its next check, so both loops stop, and _Runflag stays true so Start can run
                // again.
                if (tOngoing != null)
                    tOngoing.Abort();
            }
            catch
            { }
            finally
            {
                tOngoing = null;
            }

        }

        public void Dispose()
        {
            try
            {
                Stop();
                // Acts on the static singleton, which need not be this instance.
                if (entity != null)
                {
                    entity.Close();
                    // The port's own Dispose, not this method again.
                    ((IDisposable)entity).Dispose();
                }
            }
            catch
            { }
            finally
            {
                // Cleared even if closing threw, so the next Entity access builds and probes a new
                // controller.
                entity = null;
            }
        }

        public void Exit()
        {
            // Cleared first, so both loops leave at their next check even if Abort fails. Each
            // Join waits at most 100 ms.
            _Runflag = false;
            try
            {
                if (tOngoing != null)
                {
                    tOngoing.Abort();
                    tOngoing.Join(100);
                }
            }
            catch
            { }
            finally
            {
                tOngoing = null;
            }
            try
            {
                if (tOnMeasuring != null)
                {
                    tOnMeasuring.Abort();
                    tOnMeasuring.Join(100);
                }
            }
            catch
            { }
            finally
            {
                tOnMeasuring = null;
            }
        }

        public bool GetLiveData(out LiveData live)
        {
            // The out value starts as a fresh LiveData. It is accepted only when the reply has
            // NoErrors and parses through the current Livedata's TryParse; otherwise false is
            // returned.
            live = new LiveData();
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetLiveData));
            if (dg.Response == CResponse.NoErrors)
            {
                if (Livedata.TryParse(dg.Block, out live))
                {
                    return true;
                }
            }
            return false;
        }

        public bool SetMeasure()
        {
            // Clearing pre-maintenance first stops Ongoing from forcing the displayed status to
            // Control.
            IsPreMaintenance = false;
            return SetControlStatus(ControlStatus.Measure);
        }

        /// <summary>
        /// Set Control
        /// </summary>
        /// <returns></returns>
        virtual public bool SetControl()
        {
            // The separator path is taken only for a target of zero (within 1e-6) on a unit that
            // is neither IPLD nor booster, with the separator enabled-when-vented and DO3 in Auto.
            // Otherwise a plain Control status is sent.
            if (Category != Categories.IPLD && Driving != Drivings.Booster &&
                Math.Abs(targetPressure - 0) < 1e-6 && LiquidVaporSeperator.Entity.EnableLiquidVaporSeperatorWhenVented
                && Do3UseMode == DO3UseModes.Auto)
            {
                return LiquidVaporSeperatorOnVentZero(false);
            }

            return SetControlStatus(ControlStatus.Control);

        }

        private bool LiquidVaporSeperatorOnVentZero(bool isVent)
        {
            // The branch depends on the live pressure in kPa: positive readings follow the
            // threshold logic, zero or negative readings the vacuum path.
            if (liveData.Pressure > 0f)
            {
                // Above 1.2 times the separator's auto-vent pressure the separator is allowed and
                // the request goes ahead. For example, with a 10 kPa auto-vent pressure the
                // threshold is 12 kPa.
                if (liveData.Pressure > LiquidVaporSeperator.Entity.AutoVentPressurekPa * 1.2)
                {
                    LiquidVaporSeperator.Entity.IsCanActivedSeperator = true;
                    if (isVent)
                        return VentMethod();
                    return SetControlStatus(ControlStatus.Control);
                }
                else
                {
                    // Switching to Measure comes first. isStopUpdateStatus then makes Ongoing show
                    // that Measure as Vent while the separator works.
                    if (!SetMeasure())
                        return false;

                    isStopUpdateStatus = true;

                    LiquidVaporSeperator.Entity.IsCanActivedSeperator = true;
                    // The same snapshot is tested again; it can differ only if Ongoing replaced
                    // liveData in the meantime.
                    if (liveData.Pressure > LiquidVaporSeperator.Entity.AutoVentPressurekPa * 1.2)
                    {
                        if (isVent)
                            return VentMethod();

                        return SetControlStatus(ControlStatus.Control);
                    }

                    // The pressure at activation is handed to the separator. For a vent request
                    // the method sets NeedToVent and returns true without sending a vent telegram;
                    // the separator object takes it from there.
                    float valueForActived = liveData.Pressure;
                    LiquidVaporSeperator.Entity.ActivateLiquidVaporSeperator();
                    if (isVent)
                    {
                        LiquidVaporSeperator.Entity.NeedToVent = true;
                        LiquidVaporSeperator.Entity.valueForActived = valueForActived;
                        return true;
                    }

                    return SetControlStatus(ControlStatus.Control);
                }
            }
            else
            {
                // At zero or negative pressure the time and a flag are recorded for the separator,
                // and then the vent or control request goes ahead at once.
                LiquidVaporSeperator.Entity.IsCanActivedSeperator = true;
                LiquidVaporSeperator.Entity.NegPressureVentTime = System.DateTime.Now;
                LiquidVaporSeperator.Entity.NegPressureVentToActiceSeperator = true;
                if (isVent)
                    return VentMethod();
                return SetControlStatus(ControlStatus.Control);
            }
        }
        /// <summary>
        /// Set Vent
        /// </summary>
        /// <returns></returns>
        virtual public bool Vent()
        {
            // The separator path applies only when it is enabled for venting and DO3 is in Auto;
            // otherwise VentMethod runs directly.
            if (LiquidVaporSeperator.Entity.EnableLiquidVaporSeperatorWhenVented
                && Do3UseMode == DO3UseModes.Auto)
            {
                return LiquidVaporSeperatorOnVentZero(true);
            }
            else
            {
                return VentMethod();
            }
        }

        internal bool VentMethod()
        {
            // Clearing pre-maintenance stops Ongoing from showing Control during the vent.
            IsPreMaintenance = false;
            // 备压阀测试时往控制器发送Vent指令是无效的，所以下发之前必须退出备压阀测试
            if (switchTestState > 0)
            {
                if (!IsV03Version)
                {
                    this.SetSwitchTestMode(0, 0);
                }
                else
                {
                    SetSwichTestModeAndParameters(0, 0, 0.0f, 0.0f, 0.0f);
                }
            }

            // Payload 1 opens the vent; CloseVentvalve sends 0 with the same command.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetVent, new byte[] { (byte)0x01 }));
            if (dg.Response == CResponse.NoErrors)
            {
                // After a successful vent the target becomes 0 in gauge mode, or the live
                // atmosphere in kPa in absolute mode. Both pass through SetTargetPressure, so head
                // correction and zero offset apply.
                if (PressureType != PressureType.Absolute)
                    this.SetTargetPressure(0.0f);
                else
                    this.SetTargetPressure((float)this.AtmospherekPa, PressureUnits.kPa);
                return true;
            }

            return false;
        }

        public bool SetMaintenance()
        {
            return SetControlStatus(ControlStatus.Maintenance);
        }

        /// <summary>
        /// Zero Controller
        /// </summary>
        /// <returns></returns>
        public bool ZeroController()
        {
            // Logged at the fatal level so every zero request appears in the log. Payload 1 starts
            // the zero; ZeroControllerUndo sends 0.
            LogHelper.WriteFatal(GetType(), "Controller Zero");
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.ControllerZero, new byte[] { (byte)0x01 }));
            return dg.Response == CResponse.NoErrors;
        }

        /// <summary>
        /// Controller zero cancel
        /// </summary>
        /// <returns></returns>
        public bool ZeroControllerUndo()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.ControllerZero, new byte[] { (byte)0x00 }));
            return dg.Response == CResponse.NoErrors;
        }

        public bool GetZeroingDelta(out float kpa)
        {
            kpa = 0.0f;
            // The delta is one float in kPa at the start of the reply block; it stays 0 on
            // failure.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetAbsoluteZerioDelt));
            if (dg.Response == CResponse.NoErrors)
            {
                kpa = BradaTia.DataConverter.ToSingle(dg.Block, 0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Zeros procedure for specified module
        /// </summary>
        /// <param name="module">Basic Pressure Module</param>
        /// <returns></returns>
        public bool Zero(PressureModule module)
        {
            // In absolute mode only gauge modules can be zeroed. In gauge mode gauge modules are
            // zeroed directly, and an absolute module only when it is the controlling one.
            if (PressureType == PressureType.Absolute)//绝对压控模式
            {
                if (module.Type == PressureType.Absolute)
                {
                    return false;
                }
                else
                {
                    return module.Zeros();
                }
            }
            else//表压控制模式
            {
                if (module.Type == PressureType.Absolute)
                {
                    if (module.Index == ControllingModule.Index)
                    {
                        // ZeroController is passed as a callback so the module's zeroing can
                        // trigger the controller-level zero.
                        return module.Zeros(new ZeroFuction(ZeroController));
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return module.Zeros();
                }
            }
        }

        public bool SetTargetPressure(float value, PressureUnit unit)
        {
            //备压阀测试时往控制器发送SetTargetPressure指令是无效的，所以下发之前必须退出备压阀测试
            if (switchTestState > 0)
            {
                if (!IsV03Version)
                {
                    this.SetSwitchTestMode(0, 0);
                }
                else
                {
                    SetSwichTestModeAndParameters(0, 0, 0.0f, 0.0f, 0.0f);
                }
            }
            float target_kPa;
            // Everything below works in kPa, because that is what the device receives.
            target_kPa = (float)PressureUnits.ConverttoKPa(value, unit);

            if (HeadCorrection.Enabled)
            {
                // The correction term is added in kPa. If the corrected target passes a hardware
                // limit, it is clamped to that limit and value is recomputed for the log line
                // only.
                float temp = HeadCorrection.GetCorrectedValueKpa(value);
                target_kPa = target_kPa + temp;

                float temp2 = (float)PressureUnits.ConvertFromKPa(target_kPa, PressureUnit);
                // Clamping uses the NoLimit bounds, so user setpoint limits are not applied here.
                if (temp2 > this.SetpointUpperNoLimit)
                {
                    target_kPa = (float)PressureUnits.ConverttoKPa(SetpointUpperNoLimit, PressureUnit);
                    value = (float)PressureUnits.ConvertFromKPa(target_kPa - temp, PressureUnit); ;
                }
                else if (temp2 < SetpointLowerNoLimit)
                {
                    target_kPa = (float)PressureUnits.ConverttoKPa(SetpointLowerNoLimit, PressureUnit);
                    value = (float)PressureUnits.ConvertFromKPa(target_kPa - temp, PressureUnit); ;
                }
            }
            if (IsAbsoluteZeroing)
            {
                // In absolute zeroing the offset is removed before sending. For example, a 100 kPa
                // target with a 0.5 kPa offset sends 99.5 kPa, and TargetPressure then reads 99.5
                // in kPa.
                target_kPa -= ControllingModule.AbsoluteZeroOffset;

                float temp2 = (float)PressureUnits.ConvertFromKPa(target_kPa, PressureUnit);
                if (temp2 > this.SetpointUpperNoLimit)
                {
                    target_kPa = (float)PressureUnits.ConverttoKPa(SetpointUpperNoLimit, PressureUnit);
                    value = (float)PressureUnits.ConvertFromKPa(target_kPa + ControllingModule.AbsoluteZeroOffset, PressureUnit); ;
                }
                else if (temp2 < SetpointLowerNoLimit)
                {
                    target_kPa = (float)PressureUnits.ConverttoKPa(SetpointLowerNoLimit, PressureUnit);
                    value = (float)PressureUnits.ConvertFromKPa(target_kPa + ControllingModule.AbsoluteZeroOffset, PressureUnit); ;
                }
            }

            LogHelper.WriteFatal(GetType(), string.Format("Set Target Pressure:{0}{1},{2}kpa", value, unit.Name, target_kPa));
            // The adjusted kPa value is what gets sent and then cached.
            return SetTargetPressurekPaWithNolimit(target_kPa);
            
        }

        public bool SetTargetPressurekPaWithNolimit(float target_kPa)
        {
            // No range check happens here; callers pass kPa values already clamped, or
            // deliberately unclamped ones.
            byte[] target = BradaTia.DataConverter.GetBytes(target_kPa);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetTargetPressure, target));
            if (dg.Response == CResponse.NoErrors)
            {
                // Cached in the current display unit only after the device accepts, and the event
                // carries that display value.
                targetPressure = (float)PressureUnits.ConvertFromKPa(target_kPa, PressureUnit);
                if (OnTargetPressureChanged != null)
                {
                    OnTargetPressureChanged(this, targetPressure);
                }
                return true;
            }
            return false;
        }

        public bool SetTargetPressure(float value)
        {
            // Interprets the value in the current PressureUnit.
            return SetTargetPressure(value, PressureUnit);
        }

        /// <summary>
        /// Set Pressure Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool SetPressureType(PressureType type)
        {
            // The stored parameters are loaded, only the type is changed, and they are saved back
            // only when the device accepts them.
            LogHelper.WriteFatal(GetType(), string.Format("Set Pressure Type:{0}",type));
            ControlParameters controlParms = new ControlParameters();
            controlParms.Load();
            controlParms.PressureType = type;
            if (SetControlParameters(controlParms))
            {
                controlParms.Save();
                return true;
            }
            return false;

        }

        /// <summary>
        /// Set Control Parameters
        /// </summary>
        /// <param name="controlParms"></param>
        /// <returns></returns>
        public bool SetControlParameters(ControlParameters controlParms)
        {
            // IPLD units are always forced to gauge, and auto-zero is forced off in every
            // telegram. Both changes are made to the caller's object, so it sees them after the
            // call.
            if (Category == Categories.IPLD)
            {
                controlParms.PressureType = PressureType.Gauge;
            }
            controlParms.IsAutoZero = false;

            LogHelper.WriteFatal(GetType(), string.Format("Set Control Parameters:Type:{0},SlewRate:{1},Stability:{2},VentPressure:{3},AutoZero:{4}"
                                                                            ,controlParms.PressureType
                                                                            ,controlParms.SlewRatekPa
                                                                            ,controlParms.Stability
                                                                            ,controlParms.AutoVentPressurekPa
                                                                            ,controlParms.IsAutoZero));
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetControlParameters, controlParms.Telegram));
            if (dg.Response == CResponse.NoErrors)
            {
                // Cached only after the device accepts the parameters.
                slewRate = controlParms.SlewRate;

                // The rescaling below runs only on a real type change.
                if (controlParms.PressureType != PressureType)
                {
                    PressureType = controlParms.PressureType;
                    // PressureType is updated before the target is rescaled, so the clamp inside
                    // uses the new type's limits.
                    ChangeTargetPressureWhenTypeChanged();

                    
                    // Switch actions shift by the live atmosphere in display units. For example, a
                    // 0.2 MPa gauge action becomes 0.3013 MPa absolute at 0.1013 MPa atmosphere.
                    for (int i = 0; i < STActions.Count; i++)
                    {
                        if (PressureType == PressureType.Absolute)
                            STActions[i].Pressure += Atmosphere;
                        else
                            STActions[i].Pressure -= Atmosphere;
                    }

                    if (OnPressureTypeChanged != null)
                    {
                        OnPressureTypeChanged(this, PressureType);
                    }
                }
                // Raised on every accepted set, whether or not anything changed.
                if (OnControlParametersChanged != null)
                    OnControlParametersChanged(this, controlParms);


                return true;
            }
            return false;
        }

        #region Set For Switch Test
        public string GetSwitchTestVersion()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetSwitchTestVersion));
            if (dg.Response == CResponse.NoErrors)
            {
                // The whole block is decoded, not just DataLength bytes.
                string _txt = string.Format("{0}", Encoding.ASCII.GetString(dg.Block, 0, dg.Block.Length));

                // Because of the alternation, the text matches if it contains a lowercase v
                // anywhere, or an uppercase V followed by two digits, any character and two
                // digits.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"v|V\d{2}.\d{2}");
                System.Text.RegularExpressions.Match match = regex.Match(_txt);
                if (match.Success)
                {
                    // The whole reply text is returned, not only the matched part.
                    return _txt;
                }
            }
            return string.Empty;
        }

        // Set switch test state
        // state : 0:Normal, 1:Test.
        // mode : 0:HighTest,1:LowTest.
        public bool SetSwitchTestMode(byte state, byte mode)
        {
            // switchTestState changes only when the device answers NoErrors.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSwitchTestMode, new byte[] { state, mode }));
            if (dg.Response == CResponse.NoErrors)
            {
                switchTestState = state;
                return true;
            }
            return false;
        }


        public bool SetSwichTestParameters(float pressLower, float pressUpper, float maxSlewRate)
        {
            // The 12-byte payload is three floats in this order: lower pressure, upper pressure,
            // maximum slew rate, each encoded by DataConverter.
            byte[] temp = null;
            List<byte> listTelegram = new List<byte>();
            temp = DataConverter.GetBytes(pressLower);
            listTelegram.AddRange(temp);
            temp = DataConverter.GetBytes(pressUpper);
            listTelegram.AddRange(temp);
            temp = DataConverter.GetBytes(maxSlewRate);
            listTelegram.AddRange(temp);

            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSwichTestParameters, listTelegram.ToArray()));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool SetSwichTestModeAndParameters(byte state, byte mode, float pressLower, float pressUpper, float maxSlewRate)
        {
            // Same command code as SetSwichTestParameters, with two leading bytes for state and
            // mode, 14 bytes in all. V03 firmware uses it where older firmware uses
            // SetSwitchTestMode.
            byte[] temp = null;
            List<byte> listTelegram = new List<byte>();
            listTelegram.Add(state);
            listTelegram.Add(mode);
            temp = DataConverter.GetBytes(pressLower);
            listTelegram.AddRange(temp);
            temp = DataConverter.GetBytes(pressUpper);
            listTelegram.AddRange(temp);
            temp = DataConverter.GetBytes(maxSlewRate);
            listTelegram.AddRange(temp);

            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSwichTestParameters, listTelegram.ToArray()));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        #endregion

        public void UpdateStabilityOptimized()
        {
            // Only booster units with stability optimization switched on in the saved parameters
            // are affected.
            if (Entity.Driving == Drivings.Booster)
            {
                ControlParameters parms = new ControlParameters();
                parms.Load();
                if (parms.IsStabilityOptimize)
                {
                    float stability = parms.Stability;
                    if (Entity.Digits < 6)
                    {
                        // Below six digits the stability is one and a half display counts over the
                        // span. For example, Decimals 3 and a 20-unit span give 1.49e-3 / 20 =
                        // 7.45e-5, stored as 0.00745.
                        stability = (float)(1.49 * Math.Pow(0.1, Entity.Decimals) / (Entity.URV - Entity.LRV));
                    }
                    else
                    {
                        // At six or more digits it is 0.6 kPa over the span in kPa. For example,
                        // 20 MPa (20000 kPa) gives 3e-5, which becomes 0.003 after scaling and the
                        // floor.
                        stability = (float)(0.6f / PressureUnits.ConverttoKPa(Entity.URV - Entity.LRV, Entity.PressureUnit));
                    }

                    // Only values in (0, 1] are sent. They are stored times 100 with a floor of
                    // 0.003. SetControlParameters does not call back here, so there is no
                    // recursion.
                    if (stability <= 1.0f && stability > 0.0f)
                    {
                        parms.StabilityOptimize = (float)Math.Max(stability * 100.0f,0.003f);
                        SetControlParameters(parms);
                        parms.Save();
                    }
                }
            }
        }

        virtual public void ChangeTargetPressureWhenTypeChanged()
        {
            float target = 0.0f;
            // For example, a 0.5 MPa gauge target with 0.1013 MPa atmosphere becomes 0.6013 MPa
            // absolute before clamping.
            if (PressureType == PressureType.Absolute)
                target = TargetPressure + Atmosphere;
            else
                target = TargetPressure - Atmosphere;

            // Clamped to the user-limited setpoint range of the new type, then sent through
            // SetTargetPressure.
            if (target < SetpointLower)
                target = SetpointLower;
            else if (target > SetpointUpper)
                target = SetpointUpper;

            SetTargetPressure(target);
        }
        public bool JogUp(float slewrate, float maxPressure)
        {
            // Slew rate and maximum pressure arrive in the display unit and are sent in kPa.
            float jog_slewrate = (float)PressureUnits.ConverttoKPa(slewrate, PressureUnit);
            float jog_max = (float)PressureUnits.ConverttoKPa(maxPressure, PressureUnit);
            // JogUp and JogDown send 1 as the first argument and differ in the second (0 for up, 1
            // for down); JogStop sends 0 and 0.
            Jog jog = new Jog(1, 0, jog_slewrate, jog_max);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetJog, jog.Telegram));
            
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool JogDown(float slewrate, float maxPressure)
        {
            float jog_slewrate = (float)PressureUnits.ConverttoKPa(slewrate, PressureUnit);
            float jog_max = (float)PressureUnits.ConverttoKPa(maxPressure, PressureUnit);
            Jog jog = new Jog(1, 1, jog_slewrate, jog_max);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetJog, jog.Telegram));
            
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool JogStop(float slewrate, float maxPressure)
        {
            float jog_slewrate = (float)PressureUnits.ConverttoKPa(slewrate, PressureUnit);
            float jog_max = (float)PressureUnits.ConverttoKPa(maxPressure, PressureUnit);
            Jog jog = new Jog(0, 0, jog_slewrate, jog_max);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetJog, jog.Telegram));

            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool GetWorkMode(out WorkModes mode)
        {
            // FastMode is what the caller gets on failure or on an empty reply block.
            mode =  WorkModes.FastMode;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetMode));
            if (dg.Response == CResponse.NoErrors)
            {
                if (dg.Block.Length > 0)
                {
                    // The first reply byte is cast straight to WorkModes.
                    mode = (WorkModes)dg.Block[0];
                    return true;
                }                
            }
            return false;
        }

        public bool SetWorkMode(WorkModes mode)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetMode,new byte[]{(byte) mode}));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }
        public bool SetWorkModeForApps(WorkModes mode)
        {
            // HighStableMode is reported as applied without sending anything.
            if (mode == WorkModes.HighStableMode)
            {
                return true;
            }

            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetMode, new byte[] { (byte)mode }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool SetExternalModuleType(BradaTia.Instrument.PressureModules.ExternalModuleType value)
        {
            // The enum value is sent as a single byte.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetExternalModuleType, new byte[] { (byte)value }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public string FwModuleCommand(byte address,string command)
        {
            List<byte> temp = new List<byte>();
            // The frame is the module address, a colon, then the command text. TrimStart removes
            // every leading colon, so exactly one is sent. For example, address 0x05 with ":R"
            // sends 05 3A 52.
            temp.Add(address);//address
            temp.Add(0x3a);//:
            temp.AddRange(Encoding.ASCII.GetBytes(command.TrimStart(':')));//command
            // 100 is passed as SendTelegram's second argument.
            CDatagram dg = this.SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.FirwareModuleCommand, temp.ToArray()), 100);
            if (dg.Response == CResponse.NoErrors)
            {
                if (dg.Block != null && dg.Block.Length > 0)
                    return Encoding.ASCII.GetString(dg.Block, 0, dg.Block.Length);
            }

            return string.Empty;
            
        }

        public byte[] FwModuleCommand(byte[] command)
        {
            // Returns the raw block, or null on any error reply. The booster helpers test for that
            // null.
            CDatagram dg = this.SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.FirwareModuleCommand, command), 100);
            if (dg.Response == CResponse.NoErrors)
            {
                return dg.Block;
            }

            return null;
        }

        private void Ongoing()
        {
            // Overpressure state carried across polls, so the event fires only on transitions.
            bool isOverpressure = false;
            while (_Runflag)
            {
                LiveData live = new LiveData();
                bool moduleChanged = false;
                bool stableChanged = false;
                bool statusChanged = false;
                bool switchChanged = false;
                bool boosterConnectedChanged = false;
                bool pistonEndChanged = false;
                bool exceptionOccurred = false;

                // A failed poll skips all processing and keeps the old liveData; the loop just
                // sleeps and tries again.
                if (GetLiveData(out live))
                {
                    // Besides comparing, ControllingModuleChanged updates or initializes modules
                    // whose online state flipped.
                    if (ControllingModuleChanged(live))
                    {
                        moduleChanged = true;
                    }
                    // Every comparison must read the old snapshot before liveData is replaced
                    // further down.
                    if (Livedata.IsStabled != live.IsStabled)
                    {
                        stableChanged = true;
                    }
                    // Overrides the polled status before it is compared, so a forced Control
                    // raises no status change.
                    if (IsPreMaintenance)
                    {
                        live.Status = ControlStatus.Control;
                    }
                    // While the separator holds the controller in Measure, Measure is shown as
                    // Vent. The first other status clears the flag and is passed through.
                    if (isStopUpdateStatus)
                    {
                        if (live.Status == ControlStatus.Measure)
                        {
                            live.Status = ControlStatus.Vent;
                        }
                        else
                        {
                            isStopUpdateStatus = false;
                        }
                    }
                    if (Livedata.Status != live.Status)
                    {
                        statusChanged = true;
                        // Called while Livedata still holds the old snapshot; for booster units it
                        // starts or stops the OnVenting thread.
                        ControllerStatusChanged(live);
                    }
                    // Switch changes are recorded and damped inside ControllerSwtichStatusChanged.
                    switchChanged = ControllerSwtichStatusChanged(live);
                    if (Driving == Drivings.Booster)
                    {
                        if (Livedata.IsBoosterConnected != live.IsBoosterConnected)
                            boosterConnectedChanged = true;
                        // A piston end-position change is ignored while the previous snapshot's
                        // actual status is Maintenance.
                        if (Livedata.IsPistonAtEndingPosition != live.IsPistonAtEndingPosition && Livedata.ActualStatus != ControlStatus.Maintenance)
                            pistonEndChanged = true;
                    }
                    // Only a new non-None exception that differs from the previous one counts as
                    // occurred; repeats of the same exception do not.
                    if (live.Exception != IException.None && liveData.Exception != live.Exception)
                    {
                        exceptionOccurred = true;
                    }
                    // When the module itself changed, range syncing is skipped here and
                    // UpdateMultiRangeInfo sends the new module's ranges instead.
                    if (!moduleChanged && (liveData.RangeIndex != live.RangeIndex || ControllingModule.RangeIndex != live.RangeIndex))
                    {
                        ControllingModule.RangeIndex = live.RangeIndex;
                        if (OnControlModuleRangeChanged != null)
                            OnControlModuleRangeChanged(this, live.RangeIndex);
                    }

                    PrevLivePressure = live.Pressure;
                    PrevFilteredPressure = liveData.Pressure;
                    // Compares the new raw reading with the previous filtered one, both in kPa.
                    DifferencePressure = Math.Abs(live.Pressure - liveData.Pressure);
                    double urvkPa = PressureUnits.Convert(ControllingModule.URV, Entity.ControllingModule.PressureUnit, PressureUnits.kPa);
                    double lrvkPa = PressureUnits.Convert(ControllingModule.LRV, Entity.ControllingModule.PressureUnit, PressureUnits.kPa);
                    double span = Math.Abs(urvkPa - lrvkPa);
                    // Only steps within 0.005% of the span are smoothed. For example, with a 0 to
                    // 1000 kPa span the threshold is 0.05 kPa: coefficient 0.1, previous 100.00
                    // and new 100.04 give 100.004. Larger steps pass unfiltered.
                    if (DifferencePressure <= span * 5e-05)
                    {
                        float filtered = live.Pressure * FirstOrderFilterCoeff + (1f - FirstOrderFilterCoeff) * liveData.Pressure;
                        live.SetPressureKPa(filtered);
                    }
                    // From here on Livedata and every derived property see the new snapshot.
                    liveData = live;

                    if (moduleChanged)
                    {
                        LogHelper.WriteInfo(GetType(), string.Format("ControllingModule Changed:{0},IsOnline:{1}", ControllingModuleSelectedIndex, modules[ControllingModuleSelectedIndex].IsOnline));
                        // Digits is clamped to what the new controlling module supports, without
                        // going through the Digits setter.
                        if (digits < ControllingModule.MinDigit)
                        {
                            digits = ControllingModule.MinDigit;
                        }
                        else if (digits > ControllingModule.MaxDigit)
                        {
                            digits = ControllingModule.MaxDigit;
                        }
                        if (OnControllingModuleChanged != null)
                        {
                            OnControllingModuleChanged(this, ControllingModule);
                        }
                        // Runs after handlers have seen the new module.
                        UpdateMultiRangeInfo();
                    }
                    if (stableChanged && OnPressureStabledChanged != null)
                    {
                        OnPressureStabledChanged(this, IsStabled);
                    }
                    if (statusChanged && OnControllingStatusChanged != null)
                    {
                        OnControllingStatusChanged(this, live.Status);
                    }
                    if (switchChanged)
                    {
                        if (!is4Channel && OnSwitchStatusChanged != null)
                        {
                            OnSwitchStatusChanged(this, this.STStatus, STPressure);
                        }
                        if (is4Channel && On4ChSwitchStatusChanged != null)
                        {
                            On4ChSwitchStatusChanged(this, stInfo);
                        }
                    }
                    // The stored state changes only when a handler is attached, so overpressure is
                    // reported again once one subscribes.
                    bool overpressure = IsOverpressure;
                    if (isOverpressure != overpressure && OnOverpressureChanged != null)
                    {
                        isOverpressure = overpressure;
                        if (overpressure)
                        {
                            LogHelper.WriteWarn(GetType(), string.Format("Overpressure:{0}{1}", PressureT, PressureUnit.Name));
                        }
                        OnOverpressureChanged(this, overpressure);
                    }
                    // A clear telegram is sent on every poll that shows an exception, while the
                    // event fires only when the exception changes.
                    if (live.Exception != IException.None)
                    {
                        ClearException();
                    }
                    if (exceptionOccurred)
                    {
                        LogHelper.WriteWarn(GetType(), string.Format("Exception:{0}", live.Exception));
                        if (OnSystemExceptionOccurred != null)
                        {
                            OnSystemExceptionOccurred(this, live.Exception);
                        }
                    }
                    if (pistonEndChanged && OnBoosterPistonEndPositionChanged != null)
                    {
                        LogHelper.WriteInfo(GetType(), string.Format("Booster Piston EndingPosition Changed:{0}", liveData.IsPistonAtEndingPosition));
                        OnBoosterPistonEndPositionChanged(this, liveData.IsPistonAtEndingPosition);
                    }
                    // A newly connected booster has its details read again; on disconnect the
                    // capability falls back to 500.
                    if (boosterConnectedChanged)
                    {
                        LogHelper.WriteInfo(GetType(), string.Format("Booster Connected Changed:{0}", IsBoosterConnected ? "Connected" : "UnConnected"));
                        if (IsBoosterConnected)
                        {
                            UpdateBoosterInfomation();
                        }
                        else
                        {
                            boosterCapability = 500f;
                        }
                        if (OnBoosterConnectedChanged != null)
                        {
                            OnBoosterConnectedChanged(this, IsBoosterConnected);
                        }
                    }
                    // For booster units the work mode is read on every poll, and the event fires
                    // on each successful read, changed or not.
                    if (Driving == Drivings.Booster)
                    {
                        WorkModes mode = WorkModes.FastMode;
                        if (GetWorkMode(out mode))
                        {
                            WorkMode = mode;
                            if (OnControllerWorkModeChanged != null)
                            {
                                OnControllerWorkModeChanged(this, mode);
                            }
                        }
                    }
                    // Called once per successful poll.
                    dos.Entity.Drive();
                    if (SampleEnable)
                    {
                        // Stored in kPa. The buffer keeps the newest SampleCount entries and drops
                        // from the front.
                        SamplePressures.Add(IsAbsoluteZeroing ? liveData.Pressure + ControllingModule.AbsoluteZeroOffset : liveData.Pressure);
                        if (SamplePressures.Count > SampleCount)
                            SamplePressures.RemoveAt(0);
                    }
                }
                // Sampling polls every SampleInterval milliseconds instead of every
                // PollingInterval.
                Thread.Sleep(SampleEnable ? SampleInterval : PollingInterval);
            }
        }

        public virtual bool ControllerSwtichStatusChanged(LiveData live)
        {
            // Within the damping window the method returns false without recording anything.
            float elapsed = (float)(DateTime.Now - lastSwtichDampingTime).TotalSeconds;
            if (switchDampingTime > 0f && elapsed <= switchDampingTime)
            {
                return false;
            }

            // The second test catches a change that happened during damping. Livedata already
            // shows it by then, but lastSwitchStatus still holds the status recorded before.
            if (Livedata.STStatus != live.STStatus || (lastSwitchStatus != -1 && lastSwitchStatus != (int)live.STStatus))
            {
                lastSwitchStatus = (int)live.STStatus;
                lastSwtichDampingTime = DateTime.Now;
                if (is4Channel)
                {
                    // Four-channel units re-read all channels. Single-channel units append the
                    // switch pressure in the display unit and keep only the last two entries.
                    RefreshSwitchInfo();
                }
                else
                {
                    if (STActions.Count == 2)
                    {
                        STActions.RemoveAt(0);
                    }
                    STActions.Add(new STAction((float)PressureUnits.ConvertFromKPa(live.STPressure, PressureUnit), PressureUnit, live.STStatus));
                }
                return true;
            }
            return false;
        }

        public virtual void ControllerStatusChanged(LiveData live)
        {
            if (Driving == Drivings.Booster)
            {
                // Only booster units react. When a vent starts with internal pressure below 1 kPa
                // (offset included), one background OnVenting thread is started.
                if (live.Status == ControlStatus.Vent)
                {
                    float internalPressure = live.Internal;
                    if (IsInternalAbsoluteZeroing)
                        internalPressure += InternalModule.AbsoluteZeroOffset;
                    if (tOnVenting == null && internalPressure < 1f)
                    {
                        tOnVenting = new Thread(OnVenting);
                        tOnVenting.IsBackground = true;
                        tOnVenting.Start();
                    }
                }
                else
                {
                    // Any non-Vent status aborts the vent thread; the empty catch also covers the
                    // case where it is null.
                    try
                    {
                        tOnVenting.Abort();
                    }
                    catch
                    { }
                    finally
                    {
                        tOnVenting = null;
                    }
                }
            }
        }

        public void OnVenting()
        {
            bool zeroed = false;
            List<float> samples = new List<float>();
            while (true)
            {
                // One internal-module reading per second, in that module's units.
                samples.Add(InternalModule.Pressure);
                if (samples.Count >= 6)
                {
                    // Compares the newest and oldest of six samples, about five seconds apart. For
                    // example, 0.31 then 0.34 drift by 0.03, which is below 0.05 and starts the
                    // zero. A larger drift drops the oldest sample and continues.
                    float drift = Math.Abs(samples[samples.Count - 1] - samples[0]);
                    if (drift < 0.05)
                    {
                        // Waits, checking once a second, until the controller reports stable, then
                        // zeros the internal module once and ends the thread. Until stability
                        // comes, only an Abort ends this wait.
                        while (true)
                        {
                            if (Entity.IsStabled)
                            {
                                Zero(InternalModule);
                                zeroed = true;
                                break;
                            }
                            OSThread.Sleep(1000);
                        }
                    }
                    else
                    {
                        samples.RemoveAt(0);
                    }
                }
                if (zeroed)
                    return;
                OSThread.Sleep(1000);
            }
        }

        public virtual bool ControllingModuleChanged(LiveData live)
        {
            // Coming online triggers Update; going offline resets the module through Initialize.
            if (Livedata.IsInternalOnline != live.IsInternalOnline)
            {
                if (live.IsInternalOnline)
                    InternalModule.Update();
                else
                    InternalModule.Initialize();
            }
            if (Livedata.IsExternalOnline != live.IsExternalOnline)
            {
                if (live.IsExternalOnline)
                    ExternalModule.Update();
                else
                    ExternalModule.Initialize();
            }
            // True if either module's online state flipped, which Ongoing treats as a
            // controlling-module change.
            if (Livedata.IsInternalOnline != live.IsInternalOnline || Livedata.IsExternalOnline != live.IsExternalOnline)
            {
                return true;
            }
            return false;
        }

        public bool doEnergized(byte channel)
        {
            // Payload is the state byte and the channel: 1 energizes and doDeenergized sends 0.
            // SetDo3DriveMode sends 2 for channel 2.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetDoEnergized, new byte[] { 0x01,channel }));
            return dg.Response == CResponse.NoErrors;
        }

        public bool SetDo3DriveMode()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetDoEnergized, new byte[] { 0x02,0x02 }));
            return dg.Response == CResponse.NoErrors;           
        }

        public bool doDeenergized(byte channel)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetDoEnergized, new byte[] { 0x00, channel }));
            return dg.Response == CResponse.NoErrors;
        }

        public bool doGetStatus(byte channel, out int value)
        {
            value = 0;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetDoStatus, new byte[] { channel }));
            if (dg.Response == CResponse.NoErrors)
            {
                // The status is the first reply byte.
                value = dg.Block[0];
                return true;
            }
            return false;
        }
        private void OnMeasuring()
        {
            List<float[]> measuring = new List<float[]>();
            // Seeded from the current snapshot, which is why Start needs Initialize first.
            measuring.Add(liveData.Pressures);

            List<float> boosterMeasuring = new List<float>();
            boosterMeasuring.Add(liveData.Pressure);

            while (Runflag)
            {
                if (tOngoing != null)
                {
                    if (OnPressureValueChanged != null)
                        OnPressureValueChanged(this, Pressure);

                    // Ticks every 200 ms, so a window of count entries spans 0.2 times count
                    // seconds.
                    System.Threading.Thread.Sleep(200);
                    int count = measuring.Count;
                    for (int i = 0; i < liveData.Pressures.Length; i++)
                    {
                        // Change over the window divided by its length. For example, with five
                        // stored snapshots the oldest is one second back, so a rise of 2 kPa reads
                        // as 2 kPa/s in kPa.
                        Rates[i] = (float)(PressureUnits.ConvertFromKPa(liveData.Pressures[i] - measuring[0][i], PressureUnit) / (0.2 * count));
                    }
                    measuring.Add(liveData.Pressures);
                    // At most five snapshots are kept, so the rate averages over about one second.
                    if (measuring.Count > 5)
                        measuring.RemoveAt(0);


                    if (Driving == Drivings.Booster)
                    {
                        int boosterCount = boosterMeasuring.Count;
                        
                        // The booster rate uses up to 25 samples, about five seconds, in kPa per
                        // second.
                        ratesForZeroReturn = (float)((liveData.Pressure - boosterMeasuring[0]) / (0.2 * boosterCount));
                        boosterMeasuring.Add(liveData.Pressure);

                        if (boosterMeasuring.Count > 25)
                        {

                            boosterMeasuring.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    // Returns once Stop or Exit nulls tOngoing.
                    return;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Set control status
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool SetControlStatus(ControlStatus value)
        {
            // An explicit status change ends the Measure-as-Vent masking that the separator path
            // set up.
            isStopUpdateStatus = false;
            // The device ignores status changes during switch test, so test mode is left first,
            // using the V03 variant on V03 firmware.
            if (switchTestState > 0)
            {
                if (!IsV03Version)
                {
                    this.SetSwitchTestMode(0, 0);
                }
                else
                {
                    SetSwichTestModeAndParameters(0, 0, 0.0f, 0.0f, 0.0f);
                }
            }

            // The status is sent as its enum byte value.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetStatus, new byte[] { (byte)value }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        private bool GetTargetPressure(out float value)
        {
            // The device reply is a float in kPa; it stays 0 on failure.
            value = 0f;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetTargetPressure));
            if (dg.Response == CResponse.NoErrors)
            {
                value = DataConverter.ToSingle(dg.Block, 0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// CloseVentvalve
        /// </summary>
        /// <returns></returns>
        private bool CloseVentvalve()
        {
            // Same command as the vent request, with 0 instead of 1.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetVent, new byte[] { (byte)0x0 }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }
        #region Hardware Information

        public bool GetBaroSensorValue(out float atmosphere, out float temperature, out float atmosphereUncalibrated)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetBaroSensorValue));
            // All three outputs are zero unless the reply succeeds. The floats sit at offsets 0, 4
            // and 8.
            atmosphereUncalibrated = temperature = atmosphere = 0.0f;
            if (dg.Response == CResponse.NoErrors)
            {
                atmosphere = DataConverter.ToSingle(dg.Block, 0);
                temperature = DataConverter.ToSingle(dg.Block, 4);
                atmosphereUncalibrated = DataConverter.ToSingle(dg.Block, 8);
                return true;
            }

            return false;
        }
        public bool ClearException()
        {
            // Sent by Initialize and by Ongoing whenever live data shows an exception.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetClearException, new byte[] { 0x01 }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool ClearAutoZeroingShift()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetResetAutoZeroShift, new byte[] { 0x01 }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool SetControllingModule(byte moduleIndex)
        {
            // Payload 1 plus the module index selects a module by hand. Local state is updated and
            // the event raised only after acceptance.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetControllingModule, new byte[] { 0x01, moduleIndex }));
            if (dg.Response == CResponse.NoErrors)
            {
                IsControllingModuleAutoSelected = false;
                ControllingModuleSelectedIndex = moduleIndex;
                if (OnControllingModuleChanged != null)
                    OnControllingModuleChanged(this, ControllingModule);
                return true;
            }
            return false;
        }

        public bool SetControllingModuleAutoSelected()
        {
            // Payload 0, 0 returns to automatic choice. The event fires only if selection was
            // manual before.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetControllingModule, new byte[] { 0x00, 0x00 }));
            if (dg.Response == CResponse.NoErrors)
            {
                if (!IsControllingModuleAutoSelected)
                {
                    IsControllingModuleAutoSelected = true;
                    if (OnControllingModuleChanged != null)
                        OnControllingModuleChanged(this, ControllingModule);
                }

                return true;
            }
            return false;
        }

        public bool GetControllingModule(out bool isAuto, out byte module)
        {
            isAuto = true;
            module = 0x00;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetControllingModule));
            if (dg.Response == CResponse.NoErrors)
            {
                // Bit 0 clear means automatic, bit 1 gives module 0 or 1. For example, 0x03 reads
                // as manual with module 1, and 0x00 as automatic with module 0.
                isAuto = (dg.Block[0] & 0x01) == 0x00;
                module = (byte)((dg.Block[0] & 0x02) >> 1);
                return true;
            }
            return false;
        }

        public bool SetPumpTestingStatus(byte status)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetPumpTestingStatus, new byte[] { status }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool GetPumpTestingStatus(out byte value)
        {
            value = 0;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetPumpTestingStatus));
            if (dg.Response == CResponse.NoErrors)
            {
                // The status is the first reply byte.
                value = dg.Block[0];
                return true;
            }

            return false;
        }

        public bool GetPumpAmphere(out float value)
        {
            value = 0.0f;
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetPumpAmphere));
            if (dg.Response == CResponse.NoErrors)
            {
                // The current is one float at the start of the block.
                value = BradaTia.DataConverter.ToSingle(dg.Block, 0);
                return true;
            }
            return false;
        }

        public bool SetDiffPresHLConnectStatus(byte status)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetDiffPressHiLoConnectStatus,new byte[]{status}));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool SetSubDeviceIntoDirectTransmissionMode(byte address, int baudrate, byte databit, StopBits stopbit, Parity parity, Level level, byte packetsize, byte timeout)
        {
            // 11-byte payload: sub-device address, four-byte baud rate from IBitConverter with its
            // false flag, then data bits, stop bits, parity, level, packet size and timeout, one
            // byte each.
            List<byte> data = new List<byte>();
            data.Add(address);
            data.AddRange(IBitConverter.GetBytes(baudrate, false));
            data.Add(databit);
            data.Add((byte)stopbit);
            data.Add((byte)parity);
            data.Add((byte)level);
            data.Add(packetsize);
            data.Add(timeout);

            // 3 is passed as SendTelegram's second argument, as in the next two methods.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSubdeviceIntoDirectTransMode, data.ToArray()),3);
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool QuitDirectTransmissionMode()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.QuitDirectTransmissionMode), 3);
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool ForewardDirectTransmit(byte[] data)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.QuitDirectTransmissionMode, data), 3);
            if (dg.Response == CResponse.NoErrors)
            {
                    return true;                
            }

            return false;
        }

        public bool SetSwitchChannelType(byte type)
        {
            // Initialize calls this with 1 for four channels and 0 otherwise.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSwitchChannelType, new byte[] { type }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool Get4ChSwitchValue(STStatus[] status, float[] value)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.Get4ChSwitchValue));
            if (dg.Response == CResponse.NoErrors)
            {
                // The channel count comes from the array length. Status bit i of the first byte
                // and a float at offset 1 + 4i belong to channel i; for example, channel 2 uses
                // bit 2 and offset 9.
                for (int _index = 0; _index < value.Length; _index++)
                {
                    status[_index] = (STStatus)((dg.Block[0] >> _index) & 0x01);
                    value[_index] = DataConverter.ToSingle(dg.Block, 1 + _index * 4);
                }
                return true;
            }
            return false;
        }

        public bool SetControlValvePWM(float value)
        {
            // The duty value is encoded with IBitConverter using its false flag.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.CalSetControlValvePWM, IBitConverter.GetBytes(value, false)));
            {
                if (dg.Response == CResponse.NoErrors)
                {
                    return true;
                }
            }
            return false;
        }

        public bool SetVerifyMode(VerifyModes mode)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetVerifyMode, new byte[] { (byte)mode }));
            {
                if (dg.Response == CResponse.NoErrors)
                {
                    // Cached and announced only after acceptance; SetpointLowerNoLimit reads it
                    // for SPBP units.
                    VerifyMode = mode;
                    if (OnContollerVerifyModeChanged!=null)
                        OnContollerVerifyModeChanged(this,VerifyMode);
                    return true;
                }
            }
            return false;
        }

        public bool UpdateMultiRangeInfo()
        {
            // Single-range modules send nothing and return false.
            if (!ControllingModule.IsMultiRange)
                return false;

            List<byte> data = new List<byte>();
            // The first byte is 0 for auto-range, otherwise the selected range index plus one. For
            // example, range 1 sends 2.
            data.Add(ControllingModule.IsAutoRange ? (byte)0 : (byte)(ControllingModule.RangeIndex+1));

            foreach (var item in ControllingModule.RangeInfos)
            {
                // Each range adds 11 bytes: LRV and URV as kPa floats, the fixed 16-bit value
                // 1133, and the type byte. Two ranges make a 23-byte payload.
                data.AddRange(DataConverter.GetBytes((float)PressureUnits.ConverttoKPa(item.LRV, item.PressureUnit)));
                data.AddRange(DataConverter.GetBytes((float)PressureUnits.ConverttoKPa(item.URV, item.PressureUnit)));
                data.AddRange(DataConverter.GetBytes((ushort)1133));
                data.Add(Convert.ToByte(item.Type));
            }

            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetMultiRangeInfo, data.ToArray()));
            {
                if (dg.Response == CResponse.NoErrors)
                {
                   
                    return true;
                }
            }
            return false;
        }

        #region FRAM Functions

        public bool ReadFRAMSection(byte framIndex, ushort address, ushort length, out byte[] bytes)
        {
            bytes = new byte[0];
            // Five-byte header: FRAM index, then address and length, each as high byte followed by
            // low byte. For example, address 0x0120 sends 01 20.
            byte[] data = new byte[] { 
                framIndex, 
                (byte)(address >> 8), (byte)address,
                (byte)(length >> 8), (byte)length
            };

            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.ReadFRAMSection, data));
            if (dg.Response == CResponse.NoErrors)
            {
                // The block is returned as received; bytes stays empty on failure.
                bytes = dg.Block;
                return true;
            }

            return false;
        }

        public bool WriteFRAMSection(byte framIndex, ushort address, ushort length, byte[] bytes)
        {
            List<byte> data = new List<byte>();
            byte[] d = new byte[] { 
                framIndex, 
                (byte)(address >> 8), (byte)address,
                (byte)(length >> 8), (byte)length
            };
            data.AddRange(d);
            // The data follows the same five-byte header; length is taken from the caller, not
            // from bytes.
            data.AddRange(bytes);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.WriteFRAMSection, data.ToArray()));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool IsFRAMAutoTestSucceeded(byte fRamIndex)
        {
            // Writes 16 random GUID bytes at address 0 of the chosen FRAM, reads them back and
            // compares. The test overwrites whatever was stored there.
            Guid guid = Guid.NewGuid();
            byte[] txBytes = guid.ToByteArray();

            if (WriteFRAMSection(fRamIndex, 0, (ushort)txBytes.Length, txBytes))
            {
                byte[] rxBytes = new byte[txBytes.Length];
                if (ReadFRAMSection(fRamIndex, 0, (ushort)txBytes.Length, out rxBytes))
                {
                    return OS.Core.ArrayCompare(txBytes, rxBytes);
                }
            }

            return false;
        }

        #endregion

        #region Auto Tune

        public bool StartAutoTune(AccessRoles role)
        {
            // The role is the second payload byte.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetStartTune, new byte[] { 0x00, (byte)role }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool StopAutoTune()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetStartTune, new byte[] { 0x14, 0x00 }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }

            return false;
        }

        public bool GetTuningRequest(out Tune tune)
        {
            // V03 firmware replies are parsed as TuneForV03. The default object is what the caller
            // gets on failure.
            tune = IsV03Version ? new TuneForV03() : new Tune();
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetTuneRequest));
            if (dg.Response == CResponse.NoErrors)
            {
                tune = IsV03Version ? new TuneForV03(dg.Block) : new Tune(dg.Block);
                return true;
            }

            return false;
        }
        
        public bool GetTuningRequest20(out Tune20 tune)
        {
            tune = new Tune20();
            // Same request as GetTuningRequest, parsed with the Tune20 layout.
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetTuneRequest));
            if (dg.Response == CResponse.NoErrors)
            {
                tune = new Tune20(dg.Block);
                return true;
            }

            return false;
        }


        public bool RestoreAutoTune()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetRestoreATune, new byte[] { 0x00 }));
            // Success also needs the first reply byte to equal 1.
            if (dg.Response == CResponse.NoErrors && dg.Block[0] == 1)
            {
                return true;
            }

            return false;
        }

        #endregion

        public bool GetFirmwareVersion(out BradaTia.Instrument.Ware.IVersion v)
        {
            v = new BradaTia.Instrument.Ware.IVersion();
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetFirmwareVersion));
            if (dg.Response == CResponse.NoErrors)
            {
                // Only DataLength bytes are decoded, so trailing block bytes are ignored.
                string value = Encoding.ASCII.GetString(dg.Block, 0, (int)dg.DataLength);
                v.Text = value;
                return true;
            }
            return false;
        }

        public bool GetHardwareVersion(out BradaTia.Instrument.Ware.IVersion v)
        {
            v = new BradaTia.Instrument.Ware.IVersion();
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetHardwareVersion));
            if (dg.Response == CResponse.NoErrors)
            {
                string value = Encoding.ASCII.GetString(dg.Block, 0, (int)dg.DataLength);
                v.Text = value;
                return true;
            }
            return false;
        }

        public string GetSerialNumber()
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetSerialNumber));
            if (dg.Response == CResponse.NoErrors)
            {             
                // An empty string marks a failed read.
                return System.Text.ASCIIEncoding.ASCII.GetString(dg.Block, 0, (int)dg.DataLength); 
            }
            return string.Empty;
        }

        public bool SetSerialNumber(string value)
        {
            // The serial number is sent as ASCII; characters outside ASCII cannot round-trip.
            byte[] array = System.Text.ASCIIEncoding.ASCII.GetBytes(value);
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetSerialNumber,array));
            if (dg.Response == CResponse.NoErrors)
            {
                serialNumber = value;
                return true;
            }
            return false;
        }


        public bool GetMfrDate(out BradaTia.OS.SystemDate value)
        {
            value = new SystemDate();
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetMfrDate));
            if (dg.Response == CResponse.NoErrors)
            {
                // Three 16-bit values, each high byte first, from the first six reply bytes.
                value = new SystemDate((ushort)((dg.Block[0] << 8) | dg.Block[1]), (ushort)((dg.Block[2] << 8) | dg.Block[3]), (ushort)((dg.Block[4] << 8) | dg.Block[5]));
                return true;
            }
            return false;
        }

        public bool SetMfrDate(BradaTia.OS.SystemDate value)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetMfrDate, value.Telegram));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool SetDbsCalData(DBSCalData dbsData)
        {
            CDatagram dg = SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.SetDBSCalData, dbsData.Telegram));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }

        public bool GetDbsCalData(AccessRoles role, out DBSCalData dbsData)
        {
            dbsData = new DBSCalData();
            CDatagram dg = this.SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.GetDBSCalData, new byte[] { (byte)role }));
            if (dg.Response == CResponse.NoErrors)
            {
                // A reply that fails to parse also returns false.
                if (DBSCalData.TryParse(dg.Block, out dbsData))
                {
                    return true;
                }
            }
            return false;
        }

        public bool RestoreDbsCalData()
        {
            // Payload 1 asks the device to update its DBS calibration data.
            CDatagram dg = this.SendTelegram(new CTelegram(Address, (ushort)IControllerInitializes.UpdateDBSCalData, new byte[] { 0x01 }));
            if (dg.Response == CResponse.NoErrors)
            {
                return true;
            }
            return false;
        }


        #endregion

        #endregion

        #region Booster

        #region Field

        /// <summary>
        /// Zero until GetBoosterCapability runs. 500 is the fallback after a failed read or a
        /// disconnect.
        /// </summary>
        float boosterCapability;
        string boosterSerialNumber;
        IVersion boosterFirewareVersion = new IVersion();
        IVersion boosterHardwareVersion = new IVersion();
        #endregion

        #region Property

        public float BoosterCapability
        {
            get { return boosterCapability; }
        }
        public string BoosterSerialNumber
        {
            get { return boosterSerialNumber; }
        }
        public IVersion BoosterFirewareVersion
        {
            get { return boosterFirewareVersion; }
        }
        public IVersion BoosterHardwareVersion
        {
            get { return boosterHardwareVersion; }
        }

        #endregion

        #region Method

        public bool GetBoosterCapability()
        {
            // The payload starts at reply offset 6, after the six-byte echoed header.
            byte[] copresRange = FwModuleCommand(new byte[] { 0x86, 0x02, 0x02, 0x30, 0x00, 0x00 });

            if (copresRange != null && copresRange.Length >= 8)
            {
                // The 16-bit value at offsets 6 and 7 plus 200; for example, a reported 300 gives
                // 500. A short or missing reply sets 500 and returns false.
                boosterCapability = IBitConverter.ToUInt16(copresRange, 6, false) + 200;

                return true;
            }
            else
            {
                boosterCapability = 500f;
                return false;
            }
        }

        public bool SetBoosterCapability(ushort kpaValue)
        {
            // The two value bytes follow the six-byte header, and the reply is parsed like
            // GetBoosterCapability's.
            byte[] value = IBitConverter.GetBytes(kpaValue, false);
            byte[] command = new byte[] { 0x86, 0x02, 0x02, 0x2F, 0x00, 0x06 };
            List<byte> data = new List<byte>();
            data.AddRange(command);
            data.AddRange(value);
            byte[] copresRange = FwModuleCommand(data.ToArray());
            if (copresRange != null && copresRange.Length >= 8)
            {
                boosterCapability = IBitConverter.ToUInt16(copresRange, 6, false) + 200;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool GetBoosterSerialNumber(out string sn)
        {
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x00, 0x05, 0x00, 0x00 });
            if (response != null && response.Length >= 6)
            {
                // Needs at least six bytes, so a six-byte reply succeeds with an empty serial
                // number.
                sn = Encoding.ASCII.GetString(response, 6, response.Length - 6);
                return true;
            }
            else
            {
                sn = "";
                return false;
            }
        }

        public bool SetBoosterSerialNumber(string sn)
        {
            byte[] value = Encoding.ASCII.GetBytes(sn);
            List<byte> command = new List<byte>();
            command.AddRange(new byte[] { 0x86, 0x02, 0x00, 0x04 });
            // Two length bytes and then the ASCII text follow the four-byte header. Success also
            // needs reply byte 2 to be zero.
            command.AddRange(IBitConverter.GetBytes((ushort)value.Length, false));
            command.AddRange(value);
            byte[] response = FwModuleCommand(command.ToArray());
            if (response != null && response.Length >= 6 && response[2] == 0x00)
            {
                boosterSerialNumber = sn;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool GetBoosterFirewareVersion(out IVersion v)
        {
            v = new IVersion();
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x00, 0x06, 0x00, 0x00 });
            // At least one byte of text after offset 6 is required, unlike the serial-number read.
            if (response != null && response.Length >= 7)
            {
                v.Text = Encoding.ASCII.GetString(response, 6, response.Length - 6);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool GetBoosterHardwareVersion(out IVersion v)
        {
            v = new IVersion();
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x00, 0x08, 0x00, 0x00 });
            if (response != null && response.Length >= 7)
            {
                v.Text = Encoding.ASCII.GetString(response, 6, response.Length - 6);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool GetBoosterMotorCurrent(out float current)
        {
            current = 0f;
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x02, 0x35, 0x00, 0x00 });
            // The current is a float at offset 6, so at least ten bytes are needed.
            if (response != null && response.Length >= 10)
            {
                current = IBitConverter.ToSingle(response, 6, false);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetBoosterMotorCurrent(float cValue)
        {
            byte[] value = IBitConverter.GetBytes(cValue, false);
            byte[] command = new byte[] { 0x86, 0x02, 0x02, 0x34, 0x00, 0x04 };
            List<byte> data = new List<byte>();
            data.AddRange(command);
            data.AddRange(value);
            byte[] response = FwModuleCommand(data.ToArray());
            // Any non-null reply counts as success and is saved to BoosterParamProfile; its
            // content is not checked.
            if (response == null)
            {
                LogHelper.WriteDebug(typeof(Controller), "SetBoosterMotorCurrent  Set Failer");
                return false;
            }
            BoosterParamProfile.MotorCurrent = cValue;

            return true;
        }

        public bool GetBoosterStatus(out byte[] status)
        {
            status = null;
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x02, 0x26, 0x00, 0x00 });
            if (response != null && response.Length >= 7)
            {
                // Returns everything after the six-byte header.
                status = new byte[response.Length - 6];
                Array.Copy(response, 6, status, 0, response.Length - 6);
                return true;
            }
            else
            {
                return false;
            }
        }


        public bool GetBoosterTestRsult(out byte status)
        {
            status = 0;
            byte[] response = FwModuleCommand(new byte[] { 0x86, 0x02, 0x02, 0x2B, 0x00, 0x00 });
            if (response != null && response.Length >= 7)
            {
                // The result is the first payload byte.
                status = response[6];
                return true;
            }
            else
            {
                return false;
            }
        }

        public void UpdateBoosterInfomation()
        {
            // Capability first; the versions and serial number are read next through out
            // parameters straight into the fields.
            GetBoosterCapability();


            //基础信息
            GetBoosterFirewareVersion(out boosterFirewareVersion);
            GetBoosterHardwareVersion(out boosterHardwareVersion);
            GetBoosterSerialNumber(out boosterSerialNumber);

            //boosterParams
            float llimit = 0;
            // A failed read leaves 0, which differs from any nonzero profile value, so the stored
            // current is written to the booster.
            GetBoosterMotorCurrent(out llimit);
            if (llimit != BoosterParamProfile.MotorCurrent)
            {
                Entity.SetBoosterMotorCurrent(BoosterParamProfile.MotorCurrent);
            }

            int count = 0;

            // Up to three passes, each retrying one missing version, firmware before hardware. The
            // loop stops early once both are filled.
            while (count++ < 3)
            {
                if (string.IsNullOrEmpty(boosterFirewareVersion.Text))
                {
                    GetBoosterFirewareVersion(out boosterFirewareVersion);
                }
                else if (string.IsNullOrEmpty(boosterHardwareVersion.Text))
                {
                    GetBoosterHardwareVersion(out boosterHardwareVersion);
                }
                else
                {
                    break;
                }
            }
        }


        public static IVersion GetBoosterLocalFirmwareVersion(string fileName)
        {
            IVersion v = new IVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] array = new byte[fs.Length];
            fs.Read(array, 0, array.Length);
            fs.Close();
            // The whole file is decoded as ASCII and scanned for a version text.
            string txt = Encoding.ASCII.GetString(array, 0, array.Length);

            // The bracket is a character set, not a group, so the character after "HPB Vdd.dd"
            // must not be a digit, '.', '(', ')', '{' or '}'. That skips four-part versions and
            // keeps the two-part name.
            Regex reg = new Regex(@"(?<1>HPB V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            Match match = reg.Match(txt);
            if (match.Success)
            {
                v.Text = match.Groups[1].Value;
            }

            return v;
        }

        public static IVersion GetBoosterLocalHardwareVersion(string fileName)
        {
            IVersion v = new IVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] array = new byte[fs.Length];
            fs.Read(array, 0, array.Length);
            fs.Close();
            string txt = Encoding.ASCII.GetString(array, 0, array.Length);

            // Matches the full four-part text; each '.' matches any character.
            Regex reg = new Regex(@"HPB V\d{2}.\d{2}.\d{2}.\d{2}");
            Match match = reg.Match(txt);
            if (match.Success)
            {
                v.Text = match.Value;
            }

            return v;
        }

        public bool PowerOff()
        {
            // Channel 0 of ISusi is used for the power relay; PowerOn raises the same channel.
            return ISusi.PullDown(0);
        }

        public bool PowerOn()
        {
            return ISusi.PullUp(0);
        }

        /// <summary>
        /// Upgrade Controller Firmware
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public UpdateError Upgrade(string fileName)
        {
            this.Open();
            // Two stop bits are set before the bootloader handshake.
            this.StopBits = StopBits.Two;

            //Power off
            if (!PowerOff())
            {
                return UpdateError.PowerOffRelayFailed;
            }

            //Sleep 5s
            BradaTia.OS.OSThread.Sleep(5000);

            //Power on
            if (!PowerOn())
            {
                return UpdateError.PowerOnRelayFailed;
            }

            //Update Firmware
            ushort crc = 0;
            UpdateError error;
            if ((error = LoadFirmware(fileName, out crc)) == UpdateError.Succeed)
            {
                // The bootloader's CRC must equal the one computed from the file. A missing
                // acknowledgement leaves crc at 0, which gives CRCError unless the file's CRC is
                // also 0.
                if (crc != GetLocalCRC(fileName))
                {
                    return UpdateError.CRCError;
                }
                else
                {
                    return UpdateError.Succeed;
                }
            }

            return error;
        }

        public UpdateError LoadFirmware(string fileName, out ushort crc)
        {

            crc = 0;
            if (!File.Exists(fileName))
            {
                // Checked before any bytes are sent to the bootloader.
                return UpdateError.FileNotExist;
            }

            DateTime tx = DateTime.Now;

            string bootloader_content;
            while (true)
            {
                // "Update" is sent about every 20 ms until a '!' appears in the reply, for at most
                // five seconds.
                this.Write("Update\r\n");
                OSThread.Sleep(20);
                bootloader_content = ReadExisting();
                if (!(bootloader_content.IndexOf("!") == -1))
                {
                    break;
                }
                if ((DateTime.Now - tx).TotalSeconds > 5)
                {
                    return UpdateError.NotReceiveStartCharacter;
                }
            }

            OSThread.Sleep(200);

            // The '#' must be echoed within five seconds. DoEvents keeps the message loop running
            // during the wait.
            this.Write("#\r\n");

            tx = DateTime.Now;
            while (true)
            {
                OSThread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
                bootloader_content = ReadExisting();
                if (bootloader_content.IndexOf("#") != -1)
                {
                    break;
                }
                if ((DateTime.Now - tx).TotalSeconds > 5)
                {
                    return UpdateError.NotReceiveVerificationCharacter;
                }
            }

            // The whole image is read into memory before sending.
            FileStream fs = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();
            OSThread.Sleep(500);

            // Stale bytes from the handshake are discarded so the acknowledgement parse starts
            // clean.
            this.DiscardInBuffer();
            this.DiscardOutBuffer();
            this.Write(data, 0, data.Length);

            OSThread.Sleep(1000);
            tx = DateTime.Now;

            List<byte> rev = new List<byte>();
            while (true)
            {
                while (this.BytesToRead > 0)
                {
                    byte num = (byte)ReadByte();
                    rev.Add(num);
                }
                // Collection ends at seven bytes or after ten seconds, whichever comes first.
                if (rev.Count >= 7 || (DateTime.Now - tx).TotalSeconds > 10)
                {
                    break;
                }
                System.Windows.Forms.Application.DoEvents();
            }

            if (rev.Count >= 7)
            {
                // Bytes 1 and 2 must be AA 55 and bytes 5 and 6 must be 55 AA; the CRC in between
                // is high byte first. For example, xx AA 55 12 34 55 AA gives 0x1234.
                if (rev[1] == 0xAA && rev[2] == 0x55 && rev[5] == 0x55 && rev[6] == 0xAA)
                {
                    crc = (ushort)((rev[3] << 8) | rev[4]);
                }
            }
            // Succeed is returned once both handshakes finish, even without an acknowledgement;
            // Upgrade's CRC check catches that case.
            return UpdateError.Succeed;
        }

        public static IVersion GetLocalFirmwareVersion(string fileName)
        {
            IVersion v = new IVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] array = new byte[fs.Length];
            fs.Read(array, 0, array.Length);
            fs.Close();
            string txt = Encoding.ASCII.GetString(array, 0, array.Length);

            // Same pattern as the booster version reader, for text starting with "MPC-" and a name
            // without spaces.
            Regex reg = new Regex(@"(?<1>MPC-\S+ V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            Match match = reg.Match(txt);
            if (match.Success)
            {
                v.Text = match.Groups[1].Value;
            }

            return v;
        }

        public static IVersion GetLocalHardwareVersion(string fileName)
        {
            IVersion v = new IVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] array = new byte[fs.Length];
            fs.Read(array, 0, array.Length);
            fs.Close();
            string txt = Encoding.ASCII.GetString(array, 0, array.Length);

            // Full four-part version text after "MPC-" and the name.
            Regex reg = new Regex(@"MPC-\S+ V\d{2}.\d{2}.\d{2}.\d{2}");
            Match match = reg.Match(txt);
            if (match.Success)
            {
                v.Text = match.Value;
            }

            return v;
        }

        /// <summary>
        /// Get Local CRC.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static UInt16 GetLocalCRC(string fileName)
        {
            UInt16 crcResult = 0;
            if (!File.Exists(fileName))
            {
                // A missing file gives 0.
                return 0;
            }
            FileStream fs = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] array = new byte[fs.Length];
            fs.Read(array, 0, array.Length);
            fs.Close();

            CRCEntity crc = new CRCEntity(CRCCoding.CCITT);
            // The checksum covers the first 0xFF bytes plus everything from offset 0x1100 on,
            // skipping 0xFF to 0x10FF. For example, a 0x2100-byte file gives 0x10FF checked bytes.
            // A file shorter than 0x1100 bytes makes the allocation or the copy throw.
            byte[] data = new byte[array.Length - 0x1100 + 0xFF];

            Array.Copy(array, 0, data, 0, 0xFF);
            Array.Copy(array, 0x1100, data, 0xFF, array.Length - 0x1100);

            // CCITT coding from the CRC library, cut to 16 bits.
            crcResult = (UInt16)crc.Sum(data);

            return crcResult;
        }
        #endregion

        #endregion
    }
}
