using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using BradaTia.Protocols.Cppi;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Concurrent;
using BradaTia.Windows.Forms;
using BradaTia.Instrument.Controllers;

namespace BradaTia.Instrument.Controllers
{
    #region Enums
    /// <summary>
    /// 控压状态。
    /// </summary>
    public enum ControlStatus
    {
        Measure = 0x00,
        Control = 0x01,
        Vent = 0x02,
        Maintenance = 0x03,
        Test = 0x04,
        // The names other versions' callers use.
        Normal = Control,
        已受控 = Control,
        On_Measure = Measure,
        On_Controller = Control,
        On_Vent = Vent,
        Measuring = Measure,
        Controlling = Control,
        Venting = Vent,
        Controling = Control,
        // Neither controlling nor venting (AutoStep).
        Idle = Measure,
    }
    public enum VerifyModes : byte
    {
        Standard = 0x00,
        Box = 0x01,
    }
    public enum WorkModes : byte
    {
        ///<summary>快速模式</summary>
        FastMode = 0x00,
        ///<summary>稳定模式</summary>
        HighStableMode = 0x01,
        ///<summary>手动模式</summary>
        ManualMode = 0x02,
        // The names other versions' callers use (Dalrafen_Setup_Control_WorkMode0..2).
        Norm = FastMode,
        Auto = HighStableMode,
        Manual = ManualMode,
        // The HART app's mode while it drives the controller (SetWorkModeForApps accepts it
        // without a command).
        Apps = HighStableMode,
        // The name the Profibus app gives the mode it sets for itself: the stable mode, which
        // SetWorkModeForApps accepts without a command.
        Profibus = HighStableMode,
        // The name the pressure-regulator app asks for: the stable mode (SetWorkModeForApps
        // accepts it without a command).
        QUPS = HighStableMode,
        // The name LeakTest uses for the slow, stable mode it sets for its run.
        GaugeSlow = HighStableMode,
        // "Fixed set point", the plain set-point control that AutoStep asks for (WorkMode0).
        固定设定点 = FastMode,
    }


    /// <summary>
    /// 压力控制器异常(过压，压力单控制单元量程变化的时候)
    /// </summary>
    public enum IException
    {
        None = 0x00,
        Leakage = 200,//泄露过大
        Stabilization = 201,//未稳定
        PumpOverload = 202,//手泵过载
        SupplyTooHigh = 203,//供气源压力过高
        SupplyTooLow = 204,//供气源压力过低
        InternalModuleUnconnected = 205,//内部压力模块未接通
        SupplyModuleUnconnected = 206,//供气源压力模块未接通
        VSupplyModuleUnconnected = 207,//真空供气源压力模块未接通
        ExternalModuleUnconnected = 208,//外部压力模块未接通
        OverPressure = 209,//压力已超量程
        BarometerUnconnected = 210,//大气压力模块未接通
        BarometerMeasuringException = 211,//大气压模块测量异常
        AutoZeroingFailed = 212,//自动调零校验失败
        PistonToEnd = 213,//活塞到底
        ExternalModuleNotConnectToOutlet = 214,//外部模块未连接到出气口
        PrePressurizeFail = 215,//预加载失败
        LiquidPressureFall = 216,//手油泵下行压力大幅下降
        IsolationValveFailure = 217,//主被动隔离阀开启失败
        PressureControlFailure = 218,//压力控制失败
        /// <summary>
        /// 在低真空IPLD模式下，内部模块测量值超出真空供气源范围
        /// </summary>
        VacuumPressureTooLow = 219,
        VacuumModuleMeasuredError= 220
    }

    /// <summary>
    /// Stabled forces LiveData.IsStabled to true.
    /// </summary>
    public enum Zeropoint
    {
        Unstabled = 0x00,
        Stabled = 0x01,
    }

    public enum STStatus
    {
        Open = 0x00,
        Closed = 0x01,
        // The name other versions' callers use.
        Off = Open,
    }

    public enum SetpointRule
    {
        ComboModules,
        ControllingModule,
    }
    public enum SourcePressureType
    {
        /// <summary>
        /// 气体源压力
        /// </summary>
        Supply,
        /// <summary>
        /// 真空源压力
        /// </summary>
        VSupply
    }

    public enum Drivings
    {
        Unknow,
        Pump,
        Supply,
        Booster,
        // The name other versions' callers use: the booster-driven controllers, the only ones
        // whose work mode this driver reads (ControlModeSetupFor836 is their setup).
        RC836S = Booster,
        // The name the Profibus app uses for the same controllers (a step down onto the vent
        // threshold vents, as on the calibrator page).
        Source = Booster,
        // The name the pressure-regulator app uses for the supply-driven controllers (MPC-SP...).
        SUSI = Supply,
        // PACE's name for an outside pressure source with no limit of its own; this driver never
        // detects one.
        External = 4,
        // A driving of other versions' models, which this driver never reports.
        CPC = 5,
        // The names of AutoStep's two revisions for the same models: besides its range, a set
        // point may be the vent threshold (0, or 100 kPa when absolute).
        NumberGauge = Booster,
        DualVoltage = Booster,
        // The HART app's name for the same (a controller driven from a computer).
        Computer = CPC,
    }

    public enum TuningProgress
    {
        InProgress,
        Exception,
        Completed,
    }

    /// <summary>
    /// Device-side codes, unlike the sequential TuningProgress.
    /// </summary>
    public enum TuningProgress20
    {
        InProgress = 00,
        Exception = 0x15,
        Completed = 0xff,
    }
    public enum SlewType
    {
        Max = 0,
        Custom = 1,
        // The name PACE uses.
        Line = Custom,
    }
    public enum DensityType
    {
        Nitrogen = 0,
        Air = 1,
        HydraulicOil = 2,
        Other = 3,
        // The name PACE uses.
        Custom = Other,
    }

    public enum Dimension
    {
        Metric = 0x00,//公制
        English = 0x01,//英制
    }
    public enum Level
    { 
        TTL = 0x00,
        RS232 = 0x01,
    }
    /// <summary>
    /// Manual makes the liquid-vapour separator ignore status and pressure events.
    /// </summary>
    public enum DO3UseModes
    {
        Auto = 0x00,
        Manual = 0x01,
        // The name other versions' callers use: "manual? no", the state in which the automatic
        // helpers (separator, zero returner) drive the output.
        否 = Auto,
        // The name the pressure-regulator app uses while it drives output 2 itself (venting the
        // low side): as Manual, the automatic helpers leave the output alone.
        Vent = Manual,
    }
    /// <summary>
    /// Selects the auto-vent defaults in AutoVentParamManager.Init.
    /// </summary>
    public enum Categories
    {
        Unknow = 0x00,
        IPLD = 0x01,
        IPLL = 0x02,
        IPM = 0x03,
        SPML = 0x04,
        SPMM = 0x05,
        SPMH = 0x06,
        SPBP = 0x07,
        SBMH = 0x08,
        SBHH = 0x09,
        // The name other versions' callers use: the category with the Box verify mode.
        PPC = SPBP,
        // Categories of other versions' models, which this driver never reports.
        ManualController = SBHH + 1,
        AF,
    }
    #endregion

    #region Delegates
    public delegate void OnControllingStatusChangedEventHandler(Controller sender, ControlStatus status);
    public delegate void OnTargetPressureChangedEventHandler(Controller sender, float value);
    public delegate void OnSwitchStatusChangedEventHandler(Controller sender, STStatus status, float pressure);

    public delegate void OnOverpressureChangedEventHandler(Controller sender, bool isOverrange);
    public delegate void OnSystemExceptionOccurredEventHandler(Controller sender, IException exception);

    public delegate void OnPressureUnitChangedEventHandler(Controller sender, PressureUnit value);
    public delegate void OnPressureTypeChangedEventHandler(Controller sender, PressureType value);

    public delegate void OnPressureValueChangedEventHandler(Controller sender, float value);
    
    
    /// <summary>
    /// 控压过程中完成归零/清零/自动校零时,返回是否成功
    /// </summary>
    /// <param name="success">成功与否标记</param>
    public delegate void OnContollrerAutoZeroExecutedEventHandler(Controller sender, bool success);
    public delegate void OnPressureStabledChangedEventHandler(Controller sender, bool stabled);
    /// <summary>
    /// 捆绑活塞到底的状态发生变化时
    /// </summary>
    /// <param name="sender">发送对象</param>
    /// <param name="IsAtEnding">是否到底</param>
    public delegate void OnBoosterPistonEndPositionChangedEventHandler(Controller sender, bool IsAtEnding);
    /// <summary>
    /// 捆绑连接上开启连接关闭状态发生变化后
    /// </summary>
    /// <param name="sender">发送对象</param>
    /// <param name="isConnected">捆绑状态</param>
    public delegate void OnBoosterConnectedChangedEventHandler(Controller sender, bool isConnected);
    /// <summary>
    /// 控压校验模式改变
    /// </summary>
    /// <param name="sender">发送对象</param>
    /// <param name="value">控压校验模式枚举</param>
    public delegate void OnContollerVerifyModeChangedEventHandler(Controller sender, VerifyModes value);

    /// <summary>
    /// 控压气动压力控制模式发生变化
    /// </summary>
    public delegate void OnContollerWorkModeChangedEventHandler(Controller sender, WorkModes value);
    /// <summary>
    /// 模块状态发送变化
    /// </summary>
    public delegate void On4ChSwitchStatusChangedEventHandler(Controller sender, SwitchInfo[] stInfo);
    /// <summary>
    /// 压力控制参数发送变化
    /// </summary>
    public delegate void OnControlParametersChangedEventHandler(Controller sender, ControlParameters parameters);
    /// <summary>
    /// 准备排气状态改变执行
    /// </summary>
    public delegate void OnControllerPreMaintenanceStatusEventHandler(Controller sender, bool IsPreMaintenance);
    /// <summary>
    /// 控制源量程发生切换
    /// </summary>
    public delegate void OnControlModuleRangeChangedEventHandler(Controller sender, int rangeIndex);

    /// <summary>
    /// 控压单元量程变化
    /// </summary>
    /// <param name="sender">控压单元</param>
    /// <param name="correction">头部高度修正对象</param>
    public delegate void OnHeadCorrectionChangedEventHandler(Controller sender, HeadCorrection correction);

    /// <summary>
    /// 控压过程中
    /// 控压单元发生了切换
    /// </summary>
    /// <param name="sender">切换后的控压单元</param>
    public delegate void OnControllingModuleChangedEventHandler(Controller sender, PressureModule module);

    public delegate void OnSetPointDisplayEventHander(Controller sender, List<ucButton> btnSetPoint);
    #endregion
}
