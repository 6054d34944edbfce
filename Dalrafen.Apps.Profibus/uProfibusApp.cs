/*
 * Runs the PROFIBUS PA screen. It powers the bus through the multimeter, searches for and connects
 * a PA device, shows one of its process variables read in the background, and drives the pressure
 * controller from the same screen. Open initializes the shared PA object, subscribes to controller
 * events and runs the search dialog, then shows the form modally through ShowOnlineDeviceProcess.
 * FreeMemory undoes all of that: it unsubscribes the handlers, releases the helper singletons and
 * disposes the PA object. Device reads go through the AsyncWorker queue, whose callbacks run off
 * the UI thread and marshal results back with Invoke. The constructor also registers the same
 * operations as SCPI commands, which share the static PA object and report failures as entries in
 * the SCPI error queue.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using BradaTia.Resources;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Protocols.SCPI;
using BradaTia.Pressure;
using BradaTia.Advantech;
using BradaTia.OS;
using BradaTia.Instrument.Multimeters;
using BradaTia.Profile;

namespace Dalrafen.Apps.Profibus
{
    /// <summary>
    /// Form shown modally by ShowOnlineDeviceProcess; its PA object is static, so it is shared
    /// between instances and with the SCPI handlers.
    /// </summary>
    public class uProfibusApp : Appbase
    {
        /// <summary>
        /// 步阶
        /// </summary>
        private float stepSize;
        /// <summary>
        /// Controls built in InitializeComponent; the pressure ones are kept in step with the
        /// controller by the _Controller_ event handlers, the process ones by the background reads.
        /// </summary>
        private BradaTia.Windows.Forms.ucPanel ucPanel3;
        private BradaTia.Windows.Forms.ucDualButton btnPressureNavi;
        private BradaTia.Windows.Forms.ucLabel lblPressure;
        private BradaTia.Windows.Forms.ucButton btnControl;
        private BradaTia.Windows.Forms.ucLabel lblPressureUnit;
        private BradaTia.Windows.Forms.ucButton btnMeasure;
        private BradaTia.Windows.Forms.ucButton btnVent;
        private BradaTia.Windows.Forms.ucPanel ucPanel2;
        private BradaTia.Windows.Forms.ucDualButton btnPANavi;
        private BradaTia.Windows.Forms.ucLabel lblProcess;
        private BradaTia.Windows.Forms.ucLabel lblProcessUnit;
        private BradaTia.Windows.Forms.ucButton ProfibusSetupButton;
        private BradaTia.Windows.Forms.ucButton ProfibusServiceButton;
        private BradaTia.Windows.Forms.ucButton ExitButton;
        private BradaTia.Windows.Forms.ucButton ControlSetupButton;
        private BradaTia.Windows.Forms.ucLabel tlbProfibusPA;
        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucButton btnSteppingDown;
        private BradaTia.Windows.Forms.ucButton btnSteppingSize;
        private BradaTia.Windows.Forms.ucButton btnSteppingUp;
        private BradaTia.Windows.Forms.ucButton btnPressureZero;
        private BradaTia.Instrument.Controllers.SourcePressure sourcePressure1;

        /// <summary>
        /// Controller singleton; every pressure action on this screen and every event handler below
        /// goes through it.
        /// </summary>
        private BradaTia.Instrument.Controllers.Controller _Controller = BradaTia.Instrument.Controllers.Controller.Entity;
        /// <summary>
        /// Settings file in the Profile folder under the startup path; its Pressure/SteppingSize
        /// entry holds the step in kPa and is converted to the current unit whenever it is read.
        /// </summary>
        private iProfile profile = new iProfile(string.Format("{0}\\Profile\\Calibrator.config", ApplicationEx.StartupPath));
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// PA实体
        /// </summary>
        private static PA paEntity = null;

        /// <summary>
        /// 过程变量参数数据
        /// </summary>
        private ProcessVariable[] processArray = null;

        /// <summary>
        /// 当前过程变量
        /// </summary>
        private Param processParam = null;

        #region 自定义错误类型

        /// <summary>
        /// Codes for failures specific to this app; AddMessageToErrorQueue writes the number and
        /// the name, with underscores turned into spaces, into the SCPI error queue, e.g. 1002
        /// becomes 1002,"PA NoOnlineDevice;...".
        /// </summary>
        public enum CustomError
        {
            PA_NoInitialize = 1001,
            PA_NoOnlineDevice = 1002,
            PA_Initialize_error = 1003,
            PA_NoConnectingDevices = 1004,
            PA_Config_error = 1005,
            PA_NotFoundDD = 1006,
            PA_Communication_error = 1007,
            PA_Device_NotSupport = 1008
        }

        #endregion

        #region 屬性

        /// <summary>
        /// Entry point of the screen. Initialize must succeed before the supply is switched and the
        /// search starts, because the search dialog and ShowOnlineDeviceProcess both work on
        /// PAEntity.
        /// </summary>
        public override void Open()
        {
            bool bChange = true;
            //1.初始化
            bool bSuccess = this.Initialize(true);
            // On failure Initialize has already shown its warning and has subscribed nothing, so
            // there is nothing to undo before returning.
            if (!bSuccess) return;
            
            //2.1 設置Calibrator程序設定為"Profibus"模式

            if (_Controller.Driving == BradaTia.Instrument.Controllers.Drivings.Source)
            {
                // Only a controller driving in Source mode is switched to the Profibus work mode;
                // other drivings keep their current mode.
                _Controller.SetWorkModeForApps(BradaTia.Instrument.Controllers.WorkModes.Profibus);
            }
            // Mode 1 turns the 24 V supply on and sets the bus connection to PA, as described at
            // SupplyMode.
            SupplyMode = 1;

            //2.可能之前已連接上設備
            if (PAEntity != null && PAEntity.OnlineDevice != null)
            {                
                // With a device still online from an earlier session the user chooses whether to
                // search again; answering No keeps the old connection and goes straight to showing
                // it.
                if (BradaTia.Windows.Forms.IMessageBox.Show(Manager.GetString("Dalrafen_Apps_HART_ADeviceConnected_And_ReSearch"), "PROFIBUS", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    bChange = false;
                }
            }

            if (bChange)
            {
                // The second argument is true here, while the left click of btnPANavi passes false
                // for the same dialog.
                FormSearching frm = FormSearching.GetEntity(this, true);
                DialogResult retVal = frm.ShowDialog();
                // OK means the search finished with a device, and ShowOnlineDeviceProcess(true)
                // then blocks here until the form closes; Cancel leaves the app and frees
                // everything; any other result does neither.
                if (retVal == DialogResult.OK)
                {
                    //1.同步已在线的设备
                    ShowOnlineDeviceProcess(true);
                }
                else if (retVal == DialogResult.Cancel)
                {
                    //点击退出
                    FreeMemory();
                }
            }
            else
            {
                //直接同步已在线的设备
                ShowOnlineDeviceProcess(true);
            }

            // Mono drops the handle of a dialog when it closes; the remote command handlers
            // invoke on it.
            if (!IsHandleCreated) CreateHandle();
        }
        /// <summary>
        /// Tears down what Open and Initialize set up: the supply goes back to mode 2 (24 V off,
        /// Normal bus), every controller handler is removed, the helper singletons are released and
        /// the PA object is disposed. Afterwards PAEntity is null, so the SCPI handlers answer
        /// PA_NoInitialize until a search initializes it again.
        /// </summary>
        public void FreeMemory()
        {
            SupplyMode = 2;


            _Controller.OnPressureUnitChanged -= _Controller_OnPressureUnitChanged;
            _Controller.OnTargetPressureChanged -= _Controller_OnTargetPressureChanged;
            _Controller.OnPressureStabledChanged -= _Controller_OnPressureStabledChanged;
            _Controller.OnControllingModuleChanged -= _Controller_OnPressureModuleChanged;
            _Controller.OnPressureTypeChanged -= _Controller_OnPressureTypeChanged;
            _Controller.OnControllingStatusChanged -= _Controller_OnControllingStatusChanged;
            _Controller.OnOverpressureChanged -= _Controller_OnOverpressureChanged;
            _Controller.OnPressureValueChanged -= _Controller_OnPressureValueChanged;
            // The multi-range handler is only attached by _Controller_OnPressureModuleChanged when
            // a manager exists, so it is only detached under the same condition.
            if (_Controller.ControllingModule.MultiModuleManager != null)
            {
                _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= MultiModuleManager_OnMultiRangeModuleRangeChanged;
            }

            FormSearching.FreeMemory();
            FormList.FreeMemory();
            AsyncWorker.FreeMemory();
            FormWaiting.FreeMemory();
            FormServiceForPressureZero.FreeMemory();
            FormServiceForSensorTrim.FreeMemory();

            // The null check makes a repeated call skip the dispose, and the static field is
            // cleared so later callers see no PA object.
            if (paEntity != null)
            {
                paEntity.Dispose();
                paEntity = null;
            }
        }
        /// <summary>
        /// Shared by every instance and by the static helpers; set by Initialize and cleared by
        /// FreeMemory, so callers must check it for null.
        /// </summary>
        public static PA PAEntity
        {
            get
            {
                return paEntity;
            }
        }
        /// <summary>
        /// Process variables built from the online device's description by ShowOnlineDeviceProcess;
        /// null until then. The numeric form of the SCPI PROCess? query indexes into it.
        /// </summary>
        public ProcessVariable[] ProcessArray
        {
            get
            {
                return processArray;
            }
        }
        /// <summary>
        /// The process variable shown in lblProcess; the internal setter lets code in this assembly
        /// switch it, and the display only follows after StartToUpdateProcessVariable runs.
        /// </summary>
        public Param ProcessParam
        {
            get
            {
                return processParam;
            }
            internal set
            {
                processParam = value;
            }
        }
        /// <summary>
        /// Maps the multimeter's 24 V and bus-mode state to a number: 1 = 24 V on with PA bus, 2 =
        /// 24 V off with Normal bus, 3 = 24 V in Measure, 0 = any other combination, such as 24 V
        /// on with a non-PA bus.
        /// </summary>
        public static byte SupplyMode
        {
            get
            {
                if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.ON)
                {
                    if (Multimeter.Entity.BusConnectionMode == Multimeter.BusConnectMode.PA)
                    {
                        return 1;
                    }
                    return 0;
                }
                else if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.OFF && Multimeter.Entity.BusConnectionMode == Multimeter.BusConnectMode.Normal)
                {
                    return 2;
                }
                else if (Multimeter.Entity.DC24VStatus == Multimeter.DC24V.Measure)
                {
                    return 3;
                }
                return 0;
            }
            // Setting 1 or 2 changes both the 24 V state and the bus mode; 3 changes only the 24 V
            // state and leaves the bus mode as it was; any other value changes nothing.
            set
            {
                if (value == 1)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.ON);
                else if (value == 2)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.OFF);
                else if (value == 3)
                    Multimeter.Entity.Set24VStatus(Multimeter.DC24V.Measure);

                if (value == 1)
                    Multimeter.Entity.SetBusConnectionMode(Multimeter.BusConnectMode.PA);
                else if (value == 2)
                    Multimeter.Entity.SetBusConnectionMode(Multimeter.BusConnectMode.Normal);
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public uProfibusApp()
        {
            // The controls must exist before the step button text is set below.
            this.InitializeComponent();

            this.AppName = "PROFIBUS PA";
            this.Image = global::Dalrafen.Apps.Profibus.Properties.Resources.PAImgNormal;
            this.ActiveImage = global::Dalrafen.Apps.Profibus.Properties.Resources.PAImgActive;

            // Commands are registered with the listener singleton at construction, so remote
            // commands work before Open is ever called; those handlers initialize PA themselves
            // when needed.
            InitializeSCPICommands();

            // The stored step is in kPa with a default of 1; it is converted to the current unit
            // for use and display. E.g. 1 kPa in MPa is 0.001.
            stepSize = float.Parse(profile.GetValue("Pressure", "SteppingSize", "1"));
            stepSize = (float)PressureUnits.ConvertFromKPa(stepSize, _Controller.PressureUnit);
            // The format string is built at runtime: with Decimals 2 it is {0:F2}, so a step of
            // 0.5 shows as 0.50.
            btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", stepSize);
        }

        #endregion

        #region 自定义函数

        /// <summary>
        /// Gets the PA singleton and initializes it. Only with isUI does it show a failure message,
        /// subscribe to controller events and seed the pressure controls; the SCPI handlers pass
        /// false, so no dialog blocks a remote command and no handlers get attached.
        /// </summary>
        private bool Initialize(bool isUI)
        {
            // paEntity is set before initialization is tried, so PAEntity is non-null after this
            // call even when it returns false.
            paEntity = PA.GetInstance();
            if (!paEntity.Initialize())
            {
                if (isUI)
                    IMessageBox.Show(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_Profibus_InitFail"), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            if (isUI)
            {
                // Each handler is added once per successful call and FreeMemory removes each one
                // once, so every Initialize(true) needs a matching FreeMemory.
                _Controller.OnPressureUnitChanged += new BradaTia.Instrument.Controllers.OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
                _Controller.OnTargetPressureChanged += new BradaTia.Instrument.Controllers.OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
                _Controller.OnPressureStabledChanged += new BradaTia.Instrument.Controllers.OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
                _Controller.OnControllingModuleChanged += new BradaTia.Instrument.Controllers.OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
                _Controller.OnPressureTypeChanged += new BradaTia.Instrument.Controllers.OnPressureTypeChangedEventHandler(_Controller_OnPressureTypeChanged);
                _Controller.OnControllingStatusChanged += new BradaTia.Instrument.Controllers.OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
                _Controller.OnOverpressureChanged += new BradaTia.Instrument.Controllers.OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
                _Controller.OnPressureValueChanged += new BradaTia.Instrument.Controllers.OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);

                // The handlers are called directly once to bring the controls to the controller's
                // present state at once instead of waiting for the next event.
                _Controller_OnControllingStatusChanged(_Controller, _Controller.Status);
                _Controller_OnPressureModuleChanged(_Controller, _Controller.ControllingModule);
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
                // The right half of the pressure navigation button shows the setpoint, e.g. target
                // 12.5 with Decimals 2 and unit name kPa gives "12.50 kPa".
                btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                lblPressureUnit.Text = _Controller.PressureUnitName;
                // Overpressure colouring takes priority; the stable or unstable colour is only
                // applied when there is no overpressure.
                if (this._Controller.IsOverpressure)
                {
                    _Controller_OnOverpressureChanged(_Controller, _Controller.IsOverpressure);
                }
                else
                {
                    _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
                }
            }

            return true;
        }

        /// <summary>
        /// 获取PROFIBUS DD 文本标签内容
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string GetProfibusDDLabel(string label)
        {
            // Localized text is looked up under the key prefix Dalrafen_Apps_Profibus_Label_, e.g.
            // label PV looks up Dalrafen_Apps_Profibus_Label_PV. When no text exists the raw label
            // is returned, and a null or empty label gives an empty string.
            if (!string.IsNullOrEmpty(label))
            {
                string textVal = Manager.GetString("Dalrafen_Apps_Profibus_Label_" + label);
                if (!string.IsNullOrEmpty(textVal))
                    return textVal.Trim();
                else
                    return label;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 获取PROFIBUS错误信息
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetProfibusErrorMessage(PAError error)
        {
            // The PA error is first turned into its message text, which then serves as the suffix
            // of a resource key; the trimmed localized text is used if present, otherwise the
            // message itself.
            string paMessage = PAError.GetMessage(error);
            string textVal = Manager.GetString("Dalrafen_Apps_Profibus_" + paMessage);
            if (string.IsNullOrEmpty(textVal))
                return paMessage;
            else
                return textVal.Trim();
        }

        public static string GetProfibusString(string key)
        {
            // Same lookup as GetProfibusDDLabel but with the caller's full key: a missing resource
            // returns the key unchanged, and a null or empty key returns an empty string.
            if (!string.IsNullOrEmpty(key))
            {
                string textVal = Manager.GetString(key);
                if (!string.IsNullOrEmpty(textVal))
                    return textVal.Trim();
                else
                    return key;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 异步线程获取过程变量文本
        /// </summary>
        /// <param name="work"></param>
        /// <param name="workResult"></param>
        public void GetProcessValueText(AsyncWork work, out AsyncWorkResult workResult)
        {
            // Runs on the AsyncWorker thread. The result stays Uncertain when there is no
            // parameter, becomes Success after a clean read and Failure after a read error or
            // exception; in every case the label receives either the value text or six dashes.
            workResult = AsyncWorkResult.Uncertain;
            Param param = work.Parameter;
            BradaTia.Windows.Forms.ucLabel callbackLabel = work.UserData as BradaTia.Windows.Forms.ucLabel;
            string displayText = "------";//读取过程变量超时或失败
            try
            {
                if (param != null)
                {
                    // The read happens on this worker thread, and param.ToString() below then
                    // reflects the value just read.
                    PAError error = PAEntity.OnlineDevice.ReadParam(param);
                    if (PAError.IsNullOrNoError(error))
                    {
                        workResult = AsyncWorkResult.Success;

                        displayText = param.ToString();
                    }
                    else
                    {
                        workResult = AsyncWorkResult.Failure;
                    }
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
            finally
            {
                // The label is updated in finally so that a failed or throwing read still replaces
                // the old value with dashes instead of leaving stale text.
                if (callbackLabel != null)
                    SetLabelValueText(callbackLabel, displayText);
            }
        }
        private delegate void SetLabelValueTextCallback(BradaTia.Windows.Forms.ucLabel lbl, string valueText);
        /// <summary>
        /// Label updates from worker threads are marshalled by re-invoking this method on the
        /// form's thread, where the text is then set; Invoke waits until that is done.
        /// </summary>
        public void SetLabelValueText(BradaTia.Windows.Forms.ucLabel lbl, string valueText)
        {
            if (lbl == null)
                return;
            if (lbl.InvokeRequired)
            {
                SetLabelValueTextCallback callback = new SetLabelValueTextCallback(SetLabelValueText);
                this.Invoke(callback, new object[] { lbl, valueText });
            }
            else
            {
                lbl.Text = valueText;
            }
        }
        /// <summary>
        /// 启动异步线程来更新过程变量单位和值
        /// </summary>
        public void StartToUpdateProcessVariable()
        {
            // Clearing the queue first drops any reads still queued for the previously shown
            // variable before the new ones are added.
            AsyncWorker.Entity.Clear();

            if (ProcessParam != null && ProcessParam.UnitParam != null)
            {
                // A unit already read successfully is shown at once; otherwise its read is queued
                // and GetProcessValueText fills the label when it completes.
                if (ProcessParam.UnitParam.IsGood)
                {
                    lblProcessUnit.Text = ProcessParam.UnitParam.ToString();
                }
                else
                {
                    // The label passed as user data is the one GetProcessValueText writes its text
                    // to.
                    AsyncWork work = new AsyncWork(ProcessParam.UnitParam, GetProcessValueText, 1, lblProcessUnit);
                    AsyncWorker.Entity.AddAsyncWork(work);
                }
            }
            if (ProcessParam != null)
            {   
                // Queued after the unit read, with -1 as its third argument rather than the 1 used
                // for the unit.
                AsyncWork work = new AsyncWork(ProcessParam, GetProcessValueText, -1, lblProcess);
                AsyncWorker.Entity.AddAsyncWork(work);
            }
        }
        /// <summary>
        /// 返回在线设备支持的过程变量参数
        /// </summary>
        /// <returns></returns>
        private ProcessVariable[] GetProcessVariablesForOnlineDevice()
        {
            // Selects the Param nodes under the description's Process menu; each node's name
            // attribute names the parameter to look up on the device.
            string XPath = "/DEVICE/UI/Node[@usage='Menu' and @label='Process']/Node[@usage='Param']";

            XmlNodeList nodeList = null;
            List<ProcessVariable> processVariableArray = new List<ProcessVariable>();

            // Without a device description there is no list: null is returned, and
            // ShowOnlineDeviceProcess then leaves the process controls as they were.
            if (PAEntity.OnlineDevice.DeviceDescription == null)
                return null;
            try
            {
                nodeList = PAEntity.OnlineDevice.DeviceDescription.SelectNodes(XPath);
            }
            catch
            {
            }

            // Nodes without a name attribute, names the device does not know and lookups that
            // throw are skipped, so the result can be shorter than the node list or empty.
            foreach(XmlNode node in nodeList)
            {
                XmlAttribute nameAttr = node.Attributes["name"];//参数替换名
                if (nameAttr != null)
                {
                    try
                    {
                        Param param = PAEntity.OnlineDevice.FindParam(nameAttr.Value);
                        if (param != null)
                            processVariableArray.Add(new ProcessVariable(param, GetProfibusDDLabel(param.Label)));
                    }
                    catch
                    {
                    }
                }                
            }
            
            // An empty array is possible; ShowOnlineDeviceProcess treats it like null and changes
            // no process control.
            return processVariableArray.ToArray();
        }
        public void SetProcessNaviText(string text)
        {
            this.btnPANavi.TextRight = text;
        }
        private delegate void ShowOnlineDeviceProcessCallback(bool bShowForm);
        /// <summary>
        /// 根据联机设备显示过程值
        /// </summary>
        /// <param name="bShowForm"></param>
        public void ShowOnlineDeviceProcess(bool bShowForm)
        {
            // Called from SCPI threads as well as from the UI; the whole body runs on the form's
            // thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowOnlineDeviceProcessCallback(ShowOnlineDeviceProcess), bShowForm);
                return;
            }
            //调整在线设备测量类型:OCR-->压力；非OCR-->差压
            if (PAEntity.OnlineDevice != null)
            {
                //过程变量
                if (PAEntity.OnlineDevice.TBClass == 0x0102 && _Controller.PressureType != PressureType.Gauge)
                {
                    // TBClass 0x0102 switches the controller to gauge pressure and 0x0101 or
                    // 0x0103 to differential; the type is only set when it differs, and any other
                    // class leaves it unchanged.
                    _Controller.SetPressureType(PressureType.Gauge);
                }
                else if ((PAEntity.OnlineDevice.TBClass == 0x0101 || PAEntity.OnlineDevice.TBClass == 0x0103) && _Controller.PressureType != PressureType.Differential)
                {
                    _Controller.SetPressureType(PressureType.Differential);
                }

            
                //处理 GetProcessVariablesForOnlineDevice方式
                processArray = GetProcessVariablesForOnlineDevice();
                // The device ID text fills the left half of btnPANavi.
                btnPANavi.TextLeft = PAEntity.OnlineDevice.DeviceIdParam.ToString().Trim();               
            }
            
            //更新控件文本和异步线程队列
            if (processArray != null && processArray.Length > 0)
            {
                // The first process variable becomes the shown one, its name goes on the right
                // half of btnPANavi and background reads start; with a null or empty list the
                // previous selection and labels stay.
                processParam = processArray[0].Parameter;

                SetProcessNaviText(processArray[0].Text);
                StartToUpdateProcessVariable();
            }

            // true shows the form modally and blocks the caller until the form closes; the SCPI
            // connect path passes false, so only the displayed data changes.
            if (bShowForm) this.ShowDialog();//模式对话框载入处理
        }

        #endregion

        #region 驱动和监听

        #region 过程变量---逻辑处理

        /// <summary>
        /// The left half of the process navigation button re-runs the device search; reads for the
        /// current device are dropped first so none are queued during the search.
        /// </summary>
        private void btnPANavi_OnLeftClick(object sender, EventArgs e)
        {
            AsyncWorker.Entity.Clear();            
            FormSearching frm = FormSearching.GetEntity(this, false);
            frm.ShowDialog();
        }
        private void btnPANavi_OnRightClick(object sender, EventArgs e)
        {
            // A new FormProcess is created on every click.
            Form frm = new FormProcess(this);
            frm.Show();//可能关联到Write对象,用模式对话框会引起死锁
        }

        #endregion

        #region ExitButton,ProfibusSetupButton,ProfibusServiceButton,ControlSetupButton---逻辑处理

        /// <summary>
        /// Opens the description's Setup menu in the shared FormList, titled with the pressed
        /// button's text; background reads are cleared while the list is open and restarted when it
        /// closes.
        /// </summary>
        public void IntoSetupUI(object sender)
        {
            AsyncWorker.Entity.Clear();
            // The XPath selects every child Node of the Setup menu, whatever its usage.
            FormList frmList = FormList.GetInstance("/DEVICE/UI/Node[@usage='Menu' and @label='Setup']/Node");
            BradaTia.Windows.Forms.ucButton ucBtn = sender as BradaTia.Windows.Forms.ucButton;
            if (ucBtn != null) frmList.Title = ucBtn.Text;
            DialogResult retVal = frmList.ShowDialog();

            //无论"写参数"还是"校准服务"成功与否,我们都应该启动异步线程来更新过程值
            StartToUpdateProcessVariable();            
        }
        public void IntoCalibrationUI(object sender)
        {
            AsyncWorker.Entity.Clear();
            // Same as IntoSetupUI but for the children of the Service menu.
            FormList frmList=FormList.GetInstance("/DEVICE/UI/Node[@usage='Menu' and @label='Service']/Node");
            BradaTia.Windows.Forms.ucButton ucBtn = sender as BradaTia.Windows.Forms.ucButton;
            if (ucBtn != null) frmList.Title = ucBtn.Text;
            DialogResult retVal = frmList.ShowDialog();

            //无论"写参数"还是"校准服务"成功与否,我们都应该启动异步线程来更新过程值
            StartToUpdateProcessVariable(); 
        }

        private delegate void ExitProfibusAppCallback(bool bExitAppUI);
        /// <summary>
        /// Closes the screen, from its button or from an SCPI command; a call from another thread
        /// is re-run on the form's thread. Setting DialogResult on the modal form closes it, which
        /// returns control to the ShowDialog call in ShowOnlineDeviceProcess.
        /// </summary>
        public void ExitProfibusApp(bool bExitAppUI)
        {
            if (this.InvokeRequired)
            {
                ExitProfibusAppCallback callback = new ExitProfibusAppCallback(ExitProfibusApp);
                this.Invoke(callback, bExitAppUI);
            }
            else
            {
                //为了与SCPI兼容逻辑,应在释放前清除异步线程队列
                AsyncWorker.Entity.Clear();
                //释放
                FreeMemory();

                // No becomes the result of the modal dialog.
                this.DialogResult = DialogResult.No;
            }
        }

        #endregion

        #region COntroller---Event Monitor and responses

        private void _Controller_OnOverpressureChanged(BradaTia.Instrument.Controllers.Controller sender, bool isOverrange)
        {
            // Controller events may arrive on another thread. If the form is already disposed, or
            // has no handle (Mono drops it as the dialog closes), Invoke throws an
            // InvalidOperationException, which is ignored here and in the other controller handlers.
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnOverpressureChangedEventHandler(this._Controller_OnOverpressureChanged), sender, isOverrange);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Red marks overpressure; leaving overpressure resets the colour to the unstable
                // one, and a later stability event may turn it green.
                this.lblPressure.ForeColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }
        private void _Controller_OnControllingStatusChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Instrument.Controllers.ControlStatus status)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnControllingStatusChangedEventHandler(this._Controller_OnControllingStatusChanged), sender, status);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Exactly one of the three buttons is highlighted for Measure, Control or Vent;
                // any other status clears all three.
                this.btnMeasure.Focused = (status == BradaTia.Instrument.Controllers.ControlStatus.Measure);
                this.btnControl.Focused = (status == BradaTia.Instrument.Controllers.ControlStatus.Control);
                this.btnVent.Focused = (status == BradaTia.Instrument.Controllers.ControlStatus.Vent);
            }
        }
        private void _Controller_OnPressureTypeChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Pressure.PressureType value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnPressureTypeChangedEventHandler(this._Controller_OnPressureTypeChanged), sender, value);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // A new pressure type can change both the range text and the unit name, so both
                // are read back from the controller.
                this.btnPressureNavi.TextLeft = this._Controller.ControllingModule.GetRangeText();
                this.lblPressureUnit.Text = this._Controller.PressureUnitName;
            }
        }
        private void _Controller_OnPressureModuleChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Instrument.PressureModules.PressureModule module)
        {
            // Beeps on the thread that raised the event, before any marshalling.
            ISusi.Beep();

            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnControllingModuleChangedEventHandler(this._Controller_OnPressureModuleChanged), sender, module);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // The range-change handler is removed before it is added, so repeated module
                // changes leave at most one subscription.
                if (module.IsMultiRangeDisplay && this._Controller.ControllingModule.MultiModuleManager != null)
                {
                    this._Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= MultiModuleManager_OnMultiRangeModuleRangeChanged;
                    this._Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged += MultiModuleManager_OnMultiRangeModuleRangeChanged;
                }
                this.btnPressureNavi.TextLeft = this._Controller.ControllingModule.GetRangeText();
            }
        }
        /// <summary>
        /// A range change on a multi-range module only updates the range text on the left of
        /// btnPressureNavi.
        /// </summary>
        private void MultiModuleManager_OnMultiRangeModuleRangeChanged() {
            if (this.InvokeRequired)
                try { this.Invoke(new Dalrafen.Module.Pressure.OnMultiRangeModuleRangeChangedHandler(this.MultiModuleManager_OnMultiRangeModuleRangeChanged)); }
                catch (InvalidOperationException) { }
            else
                this.btnPressureNavi.TextLeft = this._Controller.ControllingModule.GetRangeText();
        }
        private void _Controller_OnPressureStabledChanged(BradaTia.Instrument.Controllers.Controller sender, bool stabled)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnPressureStabledChangedEventHandler(this._Controller_OnPressureStabledChanged), sender, stabled);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // A stable reading beeps and turns the value green; an unstable one returns it to
                // chocolate.
                if (stabled)
                {
                    ISusi.Beep();
                }
                this.lblPressure.ForeColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }
        private void _Controller_OnTargetPressureChanged(BradaTia.Instrument.Controllers.Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnTargetPressureChangedEventHandler(this._Controller_OnTargetPressureChanged), sender, value);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Same setpoint text as set in Initialize, e.g. "12.50 kPa".
                this.btnPressureNavi.TextRight = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }
        private void _Controller_OnPressureUnitChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Pressure.PressureUnit value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnPressureUnitChangedEventHandler(this._Controller_OnPressureUnitChanged), sender, value);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                PressureUnit lastUnit = PressureUnits.GetUnitByName(this.lblPressureUnit.Text);
                // The step is recomputed from the kPa value stored in the profile, not from the
                // old step, so repeated unit changes do not chain conversions. E.g. a stored 1
                // shown in MPa is 0.001, which with 2 decimals displays as 0.00.
                this.stepSize = (float)PressureUnits.ConvertFromKPa(float.Parse(profile.GetValue("Pressure", "SteppingSize", "1")), this._Controller.PressureUnit);
                this.btnSteppingSize.Text = string.Format("{0:F" + this._Controller.Decimals.ToString() + "}", this.stepSize);

                this.lblPressureUnit.Text = this._Controller.PressureUnitName;
                this.btnPressureNavi.TextLeft = this._Controller.ControllingModule.GetRangeText();
                this.btnPressureNavi.TextRight = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }
        private void _Controller_OnPressureValueChanged(BradaTia.Instrument.Controllers.Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Controllers.OnPressureValueChangedEventHandler(this._Controller_OnPressureValueChanged), sender, value);
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // PressureT is the controller's ready-formatted reading; the float argument is not
                // used for the text.
                this.lblPressure.Text = this._Controller.PressureT;
            }
        }

        #endregion

        #region PressureArea---逻辑处理

        /// <summary>
        /// Guards the pressure buttons against running again while one of them is still inside a
        /// controller call; every normal exit path clears it.
        /// </summary>
        private bool entryFlag = false;
        private void btnControl_Click(object sender, EventArgs e)
        {
            if (entryFlag == false)
            {
                entryFlag = true;
                // Re-sends the current target before switching to Control; SetControl is only
                // tried when the target is accepted, and neither failure is signalled here.
                if (this._Controller.SetTargetPressure(this._Controller.TargetPressure) &&
                    this._Controller.SetControl())
                {
                }
                else
                {
                }
            }
            entryFlag = false;
        }
        private void btnMeasure_Click(object sender, EventArgs e)
        {
            if (entryFlag == false)
            {
                entryFlag = true;
                // The outcome shows only through the controller events, such as the status
                // buttons; a failure gives no beep here.
                if (this._Controller.SetMeasure())
                {
                }
                else
                {
                }
            }
            entryFlag = false;
        }
        private void btnVent_Click(object sender, EventArgs e)
        {
            if (entryFlag == false)
            {
                entryFlag = true;
                if (this._Controller.Vent())
                {
                }
                else
                {
                }
            }
            entryFlag = false;
        }

        private void btnPressureNavi_OnRightClick(object sender, EventArgs e)
        {
            // The right half of the pressure navigation button opens the setpoint entry, the same
            // as tapping the reading.
            lblPressure_Click(lblPressure, new EventArgs());
        }

        private void btnPressureNavi_OnLeftClick(object sender, EventArgs e)
        {
            // The left half opens the unit chooser, the same as tapping the unit label.
            lblPressureUnit_Click(lblPressureUnit, new EventArgs());
        }

        private void lblPressureUnit_Click(object sender, EventArgs e)
        {
            // The chooser gets the larger magnitude of the two range values, e.g. URV 60 and LRV
            // -1 give 60, together with the controller's digits.
            double value = Math.Abs(Controller.Entity.URV) > Math.Abs(Controller.Entity.LRV) ? Math.Abs(Controller.Entity.URV) : Math.Abs(Controller.Entity.LRV);
            PressureUnitsBox frm = new PressureUnitsBox(Controller.Entity.PressureUnit, value, Controller.Entity.Digits);
            frm.SelectedUnit = _Controller.PressureUnit;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The unit is saved by its Guid in Controller.config, a different file from the
                // profile field, and then applied to the controller.
                iProfile profile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
                profile.SetValue("Pressure", "UnitID", frm.SelectedUnit.Guid);
                _Controller.PressureUnit = frm.SelectedUnit;
            }
            frm.Dispose();
            this.Refresh();
        }

        private void lblPressure_Click(object sender, EventArgs e)
        {
            INumericBox frm = new INumericBox();
            frm.Value = 0;
            // Entry limits are the setpoint limits rounded to the controller's decimals; the title
            // reads like "<label> (0 to 60)MPa", with up to four decimals and no trailing zeros.
            frm.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            frm.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            frm.Title = string.Format("{3} ({0:0.####} to {1:0.####}){2}", frm.Lower, frm.Upper, _Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                float value = (float)frm.Value;
                // An accepted value is set as target and control starts; if either step fails the
                // instrument beeps.
                if (_Controller.SetTargetPressure(value) && _Controller.SetControl())
                {
                }
                else
                {
                    ISusi.BeepError();
                }
            }
            frm.Dispose();
            this.Refresh();
        }

        private void btnSteppingUp_Click(object sender, EventArgs e)
        {
            if (entryFlag == false)
            {
                entryFlag = true;
                // One step up from the current target; a result outside the setpoint limits only
                // beeps. E.g. target 59.5, step 1 and upper limit 60 give 60.5, which is refused.
                float pressure = _Controller.TargetPressure + stepSize;
                if (pressure < _Controller.SetpointLower || pressure > _Controller.SetpointUpper)
                {
                    ISusi.BeepError();
                }
                else if (_Controller.SetTargetPressure(pressure) && _Controller.SetControl())
                {
                    btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                }
            }
            entryFlag = false;
        }

        private void btnSteppingDown_Click(object sender, EventArgs e)
        {
            if (entryFlag == false)
            {
                entryFlag = true;
                float pressure = _Controller.TargetPressure - this.stepSize;
                // Outside Source driving, stepping down works like stepping up, with a beep for
                // any failure.
                if (this._Controller.Driving != BradaTia.Instrument.Controllers.Drivings.Source)
                {
                    if (pressure < _Controller.SetpointLower || pressure > _Controller.SetpointUpper)
                    {
                        ISusi.BeepError();
                    }
                    else if (_Controller.SetTargetPressure(pressure) && _Controller.SetControl())
                    {
                        btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                    }
                    else
                    {
                        ISusi.BeepError();
                    }
                }
                else
                {
                    // In Source driving one value is allowed even outside the limits and vents
                    // instead of controlling: 100 kPa for gauge pressure, converted and rounded to
                    // the display decimals, or 0 otherwise. E.g. in kPa with 2 decimals, target
                    // 101 and step 1 reach 100.00, which sets the target and vents.
                    float valueAvoidResetTo0 = 0f;
                    if (_Controller.PressureType == PressureType.Gauge)
                    {
                        valueAvoidResetTo0 = (float)PressureUnits.ConvertFromKPa(100.0, _Controller.PressureUnit);
                        valueAvoidResetTo0 = (float)Math.Round(valueAvoidResetTo0, _Controller.Decimals);
                    }

                    // The range check is skipped only when the new value equals that special value
                    // exactly, as a float.
                    if (pressure != valueAvoidResetTo0 && (pressure < _Controller.SetpointLower || pressure > _Controller.SetpointUpper))
                    {
                        ISusi.BeepError();
                        entryFlag = false;
                        return;
                    }

                    // A refused target beeps and stops before any mode change; entryFlag has to be
                    // cleared on these early returns as well.
                    if (!_Controller.SetTargetPressure(pressure))
                    {
                        ISusi.BeepError();
                        entryFlag = false;
                        return;
                    }

                    btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);

                    // Reaching the special value vents; any other value starts control.
                    if (pressure == valueAvoidResetTo0)
                    {
                        if (!_Controller.Vent())
                        {
                            ISusi.BeepError();
                        }
                    }
                    else
                    {
                        if (!_Controller.SetControl())
                        {
                            ISusi.BeepError();
                        }
                    }
                }                
            }
            entryFlag = false;
        }

        /// <summary>
        /// Lets the user type a new step size in the current unit. The lower bound is one unit of
        /// the last shown decimal, e.g. Decimals 2 gives 0.01 and Decimals 0 gives 1; the upper
        /// bound is the width of the setpoint range, e.g. limits 0 to 60 give 60.
        /// </summary>
        private void btnSteppingSize_Click(object sender, EventArgs e)
        {
            INumericBox frm = new INumericBox();
            frm.Value = 0;

            if (_Controller.Decimals == 0)
            {
                frm.Lower = 1;
            }
            else
            {
                frm.Lower = Math.Round(Math.Pow(0.1, _Controller.Decimals), _Controller.Decimals);
            }
            frm.Upper = Math.Round((_Controller.SetpointUpper - _Controller.SetpointLower), _Controller.Decimals);
            // Lower and Upper are concatenated into the format string itself, so only {2}, the
            // localized label, is a placeholder.
            frm.Title = string.Format("{2} (" + frm.Lower + " to " + frm.Upper + ")", frm.Lower, frm.Upper, Manager.GetString("Dalrafen_Setup_Control_SteppingSize"));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.stepSize = (float)frm.Value;
                this.btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", this.stepSize);
                // Saved back in kPa so the stored value does not depend on the unit; the
                // constructor and the unit handler convert it again when reading.
                profile.SetValue("Pressure", "SteppingSize", PressureUnits.ConverttoKPa(this.stepSize, _Controller.PressureUnit));
            }
            frm.Dispose();
            this.Refresh();
        }

        #endregion

        #region 压力归零

        private void btnPressureZero_Click(object sender, EventArgs e)
        {
            // The zeroing form comes from the main executable in the startup folder, loaded by
            // reflection on each click.
            string assemblyPath = string.Format("{0}\\{1}", ApplicationEx.StartupPath, "Dalrafen.exe");
            try
            {
                Assembly objAssembly = Assembly.LoadFrom(assemblyPath);
                // CreateInstance returns null for an unknown type name, and ShowDialog then
                // throws. Any such failure, like a missing Dalrafen.exe, is shown as a message instead
                // of propagating.
                Form objForm = (Form)objAssembly.CreateInstance("Dalrafen.UI.Setup.Zeroing");
                objForm.ShowDialog();
            }
            catch (Exception ex)
            {
                IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region ExitButton,ProfibusSetupButton,ProfibusServiceButton,ControlSetupButton---逻辑处理

        private void ExitButton_Click_1(object sender, EventArgs e)
        {
            // The screen's own exit button closes the form and frees everything through
            // ExitProfibusApp.
            ExitProfibusApp(true);
        }
        private void ProfibusSetupButton_Click(object sender, EventArgs e)
        {
            IntoSetupUI(sender);
        }
        private void ProfibusServiceButton_Click(object sender, EventArgs e)
        {
            IntoCalibrationUI(sender);
        }

        private void ControlSetupButton_Click_1(object sender, EventArgs e)
        {

            string assemblyPath = string.Format("{0}\\{1}", ApplicationEx.StartupPath, "Dalrafen.exe");
            try
            {
                // Same reflection pattern as btnPressureZero_Click, here with the ControlSetup
                // form; errors show as a warning with the PROFIBUS PA caption.
                Assembly objAssembly = Assembly.LoadFrom(assemblyPath);
                Form objForm = (Form)objAssembly.CreateInstance("Dalrafen.UI.Setup.ControlSetup");
                objForm.ShowDialog();
            }
            catch (Exception ex)
            {
                IMessageBox.Show(ex.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #endregion

        #region SCPI 支持

        /// <summary>
        /// 初始化PROFIBUS命令
        /// </summary>
        private void InitializeSCPICommands()
        {
            // Command patterns use | for alternatives and [] for optional parts; each handler
            // reads its arguments from ParamInfo in pattern order, e.g. for SEARCH index 0 is
            // Start and 1 and 2 are the two numerics.
            ScpiListener scpiListener = ScpiListener.Entity;
            scpiListener.AddCommands(new SCommand[] {
                new SCommand("APP:PROFIBUS:SUPPLYMODE?", QueryPASupplyMode),
                new SCommand("APP:PROFIBUS:SUPPLYMODE PA|Normal|1|2", SetPASupplyMode),
                new SCommand("APP:PROFIBUS:EXIT", SetPAToExit),
                new SCommand("APP:PROFIBUS:SEARCH Start[,<Numeric>,<Numeric>]", SetPAtToSearch),
                new SCommand("APP:PROFIBUS:SEARCHTest Start[, <Numeric>][,<Numeric>]", SetPAtToSearchForTest),
                new SCommand("APP:PROFIBUS:DEVICES?", QueryPADevices),
                new SCommand("APP:PROFIBUS:CONnect <Numeric>", SetPAToConnectDevice),
                new SCommand("APP:PROFIBUS:ONLDEVice:PARAmeter? <UnquoStr>", QueryPADeviceParameter),
                new SCommand("APP:PROFIBUS:ONLDEVice:PARAmeter <UnquoStr>, <QuoteStr>|<Numeric>", SetPADeviceParamter),
                new SCommand("APP:PROFIBUS:ONLDEVice:PROCess? <UnquoStr>|<Numeric>", QueryPADeviceProcessVariable),
                new SCommand("APP:PROFIBUS:ONLDEVice:ZERO", SetPADeviceToPVZero),
                new SCommand("APP:PROFIBUS:ONLDEVice:SENSORTRIM Low|High|Reset, <Numeric>", SetPADeviceToSensorTrim),
                new SCommand("APP:PROFIBUS:DD:PROCess? [<Numeric>]", QueryPADDProcessParameters),
                new SCommand("APP:PROFIBUS:DD:BLOCk? <UnquoStr>[,<Numeric>]", QueryPADDBlockParameters)
                });
        }

        private void QueryPASupplyMode(CommandInfo commandInfo)
        {
            // Answers 0 to 3, as mapped by SupplyMode.
            ScpiListener.Entity.WriteToOutBuffer(SupplyMode.ToString());
        }
        private void SetPASupplyMode(CommandInfo commandInfo)
        {
            byte mode = 0;
            // Accepted values are exactly PA or 1 and Normal or 2, compared case-sensitively; the
            // Measure mode cannot be set through this command.
            if (commandInfo.ParamInfo[0].Value == "PA" || commandInfo.ParamInfo[0].Value == "1")
            { mode = 1; }
            else if (commandInfo.ParamInfo[0].Value == "Normal" || commandInfo.ParamInfo[0].Value == "2")
            { mode = 2; }
            else
            { 
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                return; 
            }
            SupplyMode = mode;
        }

        private delegate bool IsActiveCallback(Form form);
        /// <summary>
        /// Returns whether the given form is the active window, evaluated on the form's thread;
        /// Invoke hands the boolean back as an object.
        /// </summary>
        private bool IsActive(Form form)
        {
            if (this.InvokeRequired)
            {
                IsActiveCallback callback = new IsActiveCallback(IsActive);
                return (bool)this.Invoke(callback, form);
            }
            else
            {
                if (Core.GetActiveWindow() == form.Handle)
                    return true;
                else
                    return false;
            }
        }

        private delegate bool IsVisibleCallback(Control control);
        /// <summary>
        /// Visibility check made on the form's thread; a null control counts as not visible.
        /// </summary>
        private bool IsVisible(Control control)
        {
            if (this.InvokeRequired)
            {
                IsVisibleCallback callback = new IsVisibleCallback(IsVisible);
                return (bool)this.Invoke(callback, control);
            }
            else
            {
                if (control != null && control.Visible)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Remote exit: a visible screen is only closed when it is the active window, so a
        /// sub-dialog on top makes the command fail with Invalid_operation; a hidden screen with a
        /// PA object is freed without UI; otherwise there is nothing to exit.
        /// </summary>
        private void SetPAToExit(CommandInfo commandInfo)
        {
            if (this.IsVisible(this))
            {
                if (this.IsActive(this))
                    ExitProfibusApp(true);
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_operation, commandInfo);
                }
            }
            else if (PAEntity != null)
            {
                ExitProfibusApp(false);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_operation, commandInfo);
            }
        }

        private void SetPAtToSearch(CommandInfo commandInfo)
        {
            // The default search range is the whole address range 1 to 126; either bound can be
            // given as one of the command's two numerics.
            byte addr_lo = 1;
            byte addr_hi = 126;

            //addr_lo
            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
            {
                try
                {
                    // byte.Parse throws for non-numbers and for values over 255, and both are
                    // reported as Invalid_parameter.
                    addr_lo = byte.Parse(commandInfo.ParamInfo[1].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                    return;
                }
            }
            //addr_hi
            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
            {
                try
                {
                    addr_hi = byte.Parse(commandInfo.ParamInfo[2].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                    return;
                }
            }
            // Bounds given in reverse order are swapped, e.g. 50,10 becomes 10 to 50; after
            // swapping, 0 as the low bound or anything above 126 as the high bound is refused.
            if (addr_lo > addr_hi)
            {
                byte temp = addr_lo;
                addr_lo = addr_hi;
                addr_hi = temp;
            }
            if ((addr_lo < 1) || (addr_hi > 126))
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                return;
            }
            if (PAEntity == null)
            {
                // The PA object is created without UI when the screen was never opened or has been
                // freed.
                if (Initialize(false) == false)
                {
                    AddMessageToErrorQueue(CustomError.PA_Initialize_error, commandInfo);
                    return;
                }
            }
            // Previous results are dropped and the worker is restarted before the search is
            // queued, so DEVICES? only lists devices from this search once it finishes; the
            // command itself returns before the search ends.
            PAEntity.ClearAllConnectedDevices();
            AsyncWorker.Entity.Clear();
            AsyncWorker.Entity.Start();
            // Both bounds travel in one ushort, low bound in the high byte: 1 and 126 give (1 <<
            // 8) | 126 = 382, which SearchCallBack splits back into 382 >> 8 = 1 and (byte)382 =
            // 126.
            AsyncWork work = new AsyncWork(null, this.SearchCallBack, 1, (ushort)((addr_lo << 8) | addr_hi));
            AsyncWorker.Entity.AddAsyncWork(work);
        }
        /// <summary>
        /// Same as SetPAtToSearch, but it also writes a reply to the output buffer: OK once the
        /// search is queued, or ERROR: followed by the error's enum name, e.g.
        /// ERROR:Invalid_parameter.
        /// </summary>
        private void SetPAtToSearchForTest(CommandInfo commandInfo)
        {
            byte addr_lo = 1;
            byte addr_hi = 126;
            //addr_lo
            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
            {
                try
                {
                    addr_lo = byte.Parse(commandInfo.ParamInfo[1].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("ERROR:{0}", (ExecutionError.Invalid_parameter)));
                    return;
                }
            }
            //addr_hi
            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
            {
                try
                {
                    addr_hi = byte.Parse(commandInfo.ParamInfo[2].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("ERROR:{0}", (ExecutionError.Invalid_parameter)));
                    return;
                }
            }

            if (addr_lo > addr_hi)
            {
                byte temp = addr_lo;
                addr_lo = addr_hi;
                addr_hi = temp;
            }
            if ((addr_lo < 1) || (addr_hi > 126))
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                ScpiListener.Entity.WriteToOutBuffer(string.Format("ERROR:{0}", (ExecutionError.Invalid_parameter)));
                return;
            }
            if (PAEntity == null)
            {
                if (Initialize(false) == false)
                {
                    AddMessageToErrorQueue(CustomError.PA_Initialize_error, commandInfo);
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("ERROR:{0}", (CustomError.PA_Initialize_error)));
                    return;
                }
            }
            PAEntity.ClearAllConnectedDevices();
            AsyncWorker.Entity.Clear();
            AsyncWorker.Entity.Start();
            AsyncWork work = new AsyncWork(null, this.SearchCallBack, 1, (ushort)((addr_lo << 8) | addr_hi));
            AsyncWorker.Entity.AddAsyncWork(work);
            ScpiListener.Entity.WriteToOutBuffer("OK");
        }
        /// <summary>
        /// 搜索PROFIBUS从设备的异步线程回调
        /// </summary>
        /// <param name="work"></param>
        /// <param name="workResult"></param>
        public void SearchCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            // Runs on the worker thread. After a search that finds devices the queue is cleared
            // and one configuration work per found address is queued, each carrying its address as
            // a byte; workResult becomes Failure only when something throws.
            workResult = AsyncWorkResult.Uncertain;
            try
            {
                //userData填的是地址数据,高位字节表示地址下限,低位字节表示地址上限
                if (work.UserData is ushort)
                {
                    ushort byteOrder = (ushort)work.UserData;
                    byte addr_lo = (byte)(byteOrder >> 8);
                    byte addr_hi = (byte)byteOrder;
                    // A count of zero queues no configuration work.
                    int count = PAEntity.SearchDevices(addr_lo, addr_hi);
                    if (count > 0)
                    {
                        //作配置之前先清空异步线程队列
                        AsyncWorker.Entity.Clear();
                        foreach (byte Addr in PAEntity.ConnectingDevices.Keys)
                        {
                            AsyncWork configWork = new AsyncWork(null, ConfigDevicesCallBack, 1, Addr);
                            AsyncWorker.Entity.AddAsyncWork(configWork);
                        }
                    }
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
        }
        /// <summary>
        /// 连接PROFIBUS从设备之后的通信配置异步线程回调
        /// </summary>
        /// <param name="work"></param>
        /// <param name="workResult"></param>
        public void ConfigDevicesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            workResult = AsyncWorkResult.Uncertain;
            // The address arrives as the boxed byte queued by SearchCallBack; ConfigDevice's
            // boolean does not change workResult, which becomes Failure only when the call throws.
            byte Addr = (byte)work.UserData;
            try
            {
                if (PAEntity.ConfigDevice(Addr))
                {
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
            }
        }

        private void QueryPADevices(CommandInfo commandInfo)
        {
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            // An address listed by a search but not configured, and the old address of a device
            // whose address changed, hold no device: they are left out.
            List<Device> devices = new List<Device>();
            foreach (Device device in PAEntity.ConnectingDevices.Values)
                if (device != null) devices.Add(device);
            if (devices.Count == 0)
            {
                AddMessageToErrorQueue(CustomError.PA_NoConnectingDevices, commandInfo); return;
            }
            // The reply is the count, then one ;-separated entry per device: three-digit address,
            // ManIdParam text, IdentNumber as four hex digits and DeviceIdParam text, e.g.
            // 2;005,<man>,1A2B,<id>;012,...
            int count = devices.Count;
            StringBuilder sb = new StringBuilder();
            sb.Append(count);
            foreach (Device device in devices)
            {
                sb.Append(';');
                sb.Append(device.Address.ToString("d3"));
                sb.Append(',');
                sb.Append(device.ManIdParam.ToString().Trim());
                sb.Append(',');
                sb.Append(device.IdentNumber.ToString("X4"));
                sb.Append(',');
                sb.Append(device.DeviceIdParam.ToString().Trim());
            }
            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
        }
        /// <summary>
        /// Connects to one found address and loads its device description, falling back to the
        /// default one, which still queues PA_NotFoundDD. If a description loaded, the screen's
        /// process display is refreshed without showing the form.
        /// </summary>
        private void SetPAToConnectDevice(CommandInfo commandInfo)
        {
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            byte Addr =0;
            try
            {
                Addr = byte.Parse(commandInfo.ParamInfo[0].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            if (PAEntity.ConnectToDevice(Addr) && PAEntity.OnlineDevice != null)
            {
                bool bLoadDevice = PAEntity.OnlineDevice.LoadDeviceDescription();
                if (!bLoadDevice)
                {
                    //用默认dd文件来设置在线设备的dd值
                    bLoadDevice = PAEntity.OnlineDevice.LoadDefaultDeviceDescription();
                    AddMessageToErrorQueue(CustomError.PA_NotFoundDD, commandInfo);
                }
                if (bLoadDevice)
                {
                    FormList.FreeMemory();
                    //显示联机的设备过程值
                    ShowOnlineDeviceProcess(false);
                }
            }
            else
            {
                AddMessageToErrorQueue(CustomError.PA_Config_error, commandInfo);
            }
        }
        /// <summary>
        /// Returns a parameter's value text. A value already marked good is answered without a bus
        /// read; otherwise it is read first. A communication error adds the localized error text as
        /// detail, and a read that succeeds without making the value good is Invalid_operation.
        /// </summary>
        private void QueryPADeviceParameter(CommandInfo commandInfo)
        {
            StringBuilder sb = new StringBuilder();
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            if (PAEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
            }
            if (string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }

            Param param = PAEntity.OnlineDevice.FindParam(commandInfo.ParamInfo[0].Value.Trim());
            if (param == null)
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            if (param.IsGood)
            {
                sb.Append(param.ToString());
            }
            else
            {
                PAError error = PAEntity.OnlineDevice.ReadParam(param);
                if (!PAError.IsNullOrNoError(error))
                {
                    AddMessageToErrorQueue(CustomError.PA_Communication_error, commandInfo, GetProfibusErrorMessage(error)); return;
                }
                if (param.IsGood)
                {
                    sb.Append(param.ToString());
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_operation, commandInfo);
                    return;
                }
            }
            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
        }
        /// <summary>
        /// Writes a parameter from the command's second argument; nothing is written to the output
        /// on success. A quoted string loses its first and last characters, e.g. "ABC" becomes ABC,
        /// before param.Parse turns it into the parameter's type.
        /// </summary>
        private void SetPADeviceParamter(CommandInfo commandInfo)
        {
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            if (PAEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
            }
            if (string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }

            Param param = PAEntity.OnlineDevice.FindParam(commandInfo.ParamInfo[0].Value.Trim());
            if (param == null)
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            if (commandInfo.ParamInfo[1].Type == ParameterType.Quotestring)
            {
                commandInfo.ParamInfo[1].Value = commandInfo.ParamInfo[1].Value.Remove(0, 1);
                commandInfo.ParamInfo[1].Value = commandInfo.ParamInfo[1].Value.Remove(commandInfo.ParamInfo[1].Value.Length - 1, 1);
            }
            try
            {
                object value = param.Parse(commandInfo.ParamInfo[1].Value);
                PAError error = PAEntity.OnlineDevice.WriteParam(param, value);
                if (!PAError.IsNullOrNoError(error))
                {
                    AddMessageToErrorQueue(CustomError.PA_Communication_error, commandInfo, GetProfibusErrorMessage(error)); return;
                }
            }
            catch
            {
                // Exceptions from parsing and from the write both end here as Invalid_parameter.
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
        }
        /// <summary>
        /// Reads one process value, either by parameter name or by its index in ProcessArray;
        /// unlike the parameter query it always reads from the device. The reply is value;unit,
        /// value; when the unit read fails, or only the value when the parameter has no unit.
        /// </summary>
        private void QueryPADeviceProcessVariable(CommandInfo commandInfo)
        {
            StringBuilder sb = new StringBuilder();
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            if (PAEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
            }
            if (string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            Param param = null;
            if (commandInfo.ParamInfo[0].Type == ParameterType.UnquoStr)
            {
                param = PAEntity.OnlineDevice.FindParam(commandInfo.ParamInfo[0].Value.Trim());
            }
            else if(commandInfo.ParamInfo[0].Type == ParameterType.Numeric && processArray!=null)
            {
                try
                {
                    // byte.Parse refuses negatives and values over 255; an index past the end of
                    // ProcessArray, e.g. 3 with three entries, is refused as well.
                    byte index = byte.Parse(commandInfo.ParamInfo[0].Value);
                    if(index >= ProcessArray.Length)
                    {   
                        AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return; 
                    }
                    param = ProcessArray[index].Parameter;
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
                }
            }
            else {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            if (param == null)
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            
            PAError error = PAEntity.OnlineDevice.ReadParam(param);
            if (!PAError.IsNullOrNoError(error))
            {
                AddMessageToErrorQueue(CustomError.PA_Communication_error, commandInfo, GetProfibusErrorMessage(error)); return;
            }
            sb.Append(param.ToString());
            if (param.UnitParam != null)
            {
                sb.Append(";");
                if (param.UnitParam.IsGood)
                    sb.Append(param.UnitParam.ToString());
                else
                {
                    error = PAEntity.OnlineDevice.ReadParam(param.UnitParam);
                    if (PAError.IsNullOrNoError(error))
                    {
                        sb.Append(param.UnitParam.ToString());
                    }
                }
            }
                
            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());

        }

        /// <summary>
        /// Runs the description's type-0 Service method: DoEntryProcess prepares it and, when it
        /// names a submit parameter that is not a StructParam, 0 is written to it. Nothing is
        /// written to the output on success, and a method missing from the description is
        /// PA_Device_NotSupport.
        /// </summary>
        private void SetPADeviceToPVZero(CommandInfo commandInfo)
        {
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            if (PAEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
            }
            if (PAEntity.OnlineDevice.DeviceDescription == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NotFoundDD, commandInfo); return;
            }

            string XPath = "/DEVICE/UI/Node[@usage='Menu' and @label='Service']/Node[@usage='Method' and @type='0']";

            XmlNode service0Node = PAEntity.OnlineDevice.DeviceDescription.SelectSingleNode(XPath);
            if (service0Node == null)
            {
                AddMessageToErrorQueue(CustomError.PA_Device_NotSupport, commandInfo); return;
            }

            try
            {
                MethodNodeInfo methodInfo = new MethodNodeInfo(service0Node);
                if (methodInfo == null) return;
                methodInfo.DoEntryProcess();
                if (methodInfo.SubmitParam != null && !(methodInfo.SubmitParam is StructParam))
                {
                    PAError error = PAEntity.OnlineDevice.WriteParam(methodInfo.SubmitParam, 0f);
                    if (!PAError.IsNullOrNoError(error))
                    {
                        AddMessageToErrorQueue(CustomError.PA_Communication_error, commandInfo, GetProfibusErrorMessage(error)); return;
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_operation, commandInfo); return;
            }
        }
        /// <summary>
        /// Runs one of the sensor trim methods from the Service menu, chosen case-insensitively:
        /// Low and High (type 1) write the command's numeric argument, Reset (type 2) writes the
        /// method's own SubmitValue.
        /// </summary>
        private void SetPADeviceToSensorTrim(CommandInfo commandInfo)
        {
            if (PAEntity == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
            }
            if (PAEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
            }
            if (PAEntity.OnlineDevice.DeviceDescription == null)
            {
                AddMessageToErrorQueue(CustomError.PA_NotFoundDD, commandInfo); return;
            }

            string XPath = "/DEVICE/UI/Node[@usage='Menu' and @label='Service']/";
            switch (commandInfo.ParamInfo[0].Value.ToLower())
            {
                case "low":
                    XPath += "Node[@usage='Method' and @type='1' and @label='Low_Trim']";
                    break;
                case "high":
                    XPath += "Node[@usage='Method' and @type='1' and @label='High_Trim']";
                    break;
                case "reset":
                    XPath += "Node[@usage='Method' and @type='2' and @label='Reset_Factory_Trim']";
                    break;
                default:
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }

            XmlNode sensorTrimNode = PAEntity.OnlineDevice.DeviceDescription.SelectSingleNode(XPath);
            if (sensorTrimNode == null)
            {
                AddMessageToErrorQueue(CustomError.PA_Device_NotSupport, commandInfo); return;
            }

            MethodNodeInfo methodInfo = new MethodNodeInfo(sensorTrimNode);
            if (methodInfo == null) return;
            object value = null;
            if (commandInfo.ParamInfo[0].Value.ToLower() == "reset")
            {
                // Reset ignores the numeric argument and writes the value the method itself
                // supplies.
                value = methodInfo.SubmitValue;
            }
            else
            {
                try
                {
                    value = float.Parse(commandInfo.ParamInfo[1].Value);
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo);
                    return;
                }
            }
            try
            {
                methodInfo.DoEntryProcess();
                if (methodInfo.SubmitParam != null && !(methodInfo.SubmitParam is StructParam))
                {
                    PAError error = PAEntity.OnlineDevice.WriteParam(methodInfo.SubmitParam, value);
                    if (!PAError.IsNullOrNoError(error))
                    {
                        AddMessageToErrorQueue(CustomError.PA_Communication_error, commandInfo, GetProfibusErrorMessage(error)); return;
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_operation, commandInfo); return;
            }
        }

        /// <summary>
        /// Lists a description's process parameters joined with ;. Without an argument the online
        /// device's list is used; with a TBClass number the static lookup is used, and a number
        /// that does not parse leaves the list null and ends as Invalid_parameter.
        /// </summary>
        private void QueryPADDProcessParameters(CommandInfo commandInfo)
        {
            List<string> DDParamList = null;
            if (string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
            {
                if (PAEntity == null)
                {
                    AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
                }
                if (PAEntity.OnlineDevice == null)
                {
                    AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
                }
                DDParamList = PAEntity.GetDDUIProcessParams();
            }
            else
            {
                try
                {
                    ushort TBClass = ushort.Parse(commandInfo.ParamInfo[0].Value);
                    DDParamList = PA.GetDDUIProcessParams(TBClass);
                }
                catch
                {
                }
            }
            if (DDParamList == null)
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (string s in DDParamList)
            {
                sb.Append(s.ToString());
                // A separator follows every item but the last: for three items the counts 0 and 1
                // add ; and 2 does not. An empty list gives an empty reply.
                if (count++ < DDParamList.Count - 1)
                    sb.Append(";");
            }
            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
        }
        private void QueryPADDBlockParameters(CommandInfo commandInfo)
        {
            List<string> DDParamList = null;
            // The branch depends on which parameters arrived (a left-out optional one is empty). A
            // block name alone uses the online device, and a block name with a TBClass uses the
            // static lookup.
            if (string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value) && !string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
            {
                if (PAEntity == null)
                {
                    AddMessageToErrorQueue(CustomError.PA_NoInitialize, commandInfo); return;
                }
                if (PAEntity.OnlineDevice == null)
                {
                    AddMessageToErrorQueue(CustomError.PA_NoOnlineDevice, commandInfo); return;
                }
                DDParamList = PAEntity.GetDDUIBlockParams(commandInfo.ParamInfo[0].Value);
            }
            else if (!string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value) && !string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
            {
                try
                {
                    ushort TBClass = ushort.Parse(commandInfo.ParamInfo[1].Value);
                    DDParamList = PA.GetDDUIBlockParams(TBClass, commandInfo.ParamInfo[0].Value);
                }
                catch
                {
                }
            }
            // This also covers an empty block name, where neither branch runs.
            if (DDParamList == null)
            {
                AddMessageToErrorQueue(ExecutionError.Invalid_parameter, commandInfo); return;
            }
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (string s in DDParamList)
            {
                sb.Append(s.ToString());
                if (count++ < DDParamList.Count - 1)
                    sb.Append(";");
            }
            ScpiListener.Entity.WriteToOutBuffer(sb.ToString());
        }

        /// <summary>
        /// Errors without detail use the same format with no detail part.
        /// </summary>
        private void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo)
        {
            AddMessageToErrorQueue(error, commandInfo, null);
        }
        private void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo, string detailMessage)
        {
            ISusi.Beep(100, 2);
            // Builds code,"NAME WITH SPACES;header params[;detail]" from the failing command, e.g.
            // 1007,"PA Communication error;<header> <params>;<detail>"; the header and parameters
            // are trimmed together.
            string errorMessage = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorDescription = string.Format("{0},\"{1};{2}", (int)error, error.ToString().Replace("_", " "), errorMessage.Trim());
            if (detailMessage != null)
            {
                errorDescription += ";" + detailMessage.Trim();
            }
            errorDescription += "\"";
            ScpiListener.Entity.AddItemToErrorQueue(errorDescription, ErrorType.ExecutionError);
        }
        /// <summary>
        /// Same format for the standard SCPI execution errors, never with a detail part.
        /// </summary>
        private void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            ISusi.Beep(100, 2);
            string errorMessage = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string errorDescription = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), errorMessage.Trim());
            ScpiListener.Entity.AddItemToErrorQueue(errorDescription, ErrorType.ExecutionError);
        }

        #endregion

        #region 设计代码

        /// <summary>
        /// Releases the designer container; the PA object and the controller handlers are released
        /// by FreeMemory, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout on an 800x480 form: the title label and four buttons along the top 73
        /// pixels, the process panel below them and the pressure panel at the bottom. Texts such as
        /// 1MPa and (0 to 60)MPa are replaced at runtime by the constructor and Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uProfibusApp));
            this.ucPanel3 = new BradaTia.Windows.Forms.ucPanel();
            this.sourcePressure1 = new BradaTia.Instrument.Controllers.SourcePressure();
            this.btnPressureZero = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.btnSteppingDown = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingSize = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingUp = new BradaTia.Windows.Forms.ucButton();
            this.btnPressureNavi = new BradaTia.Windows.Forms.ucDualButton();
            this.lblPressure = new BradaTia.Windows.Forms.ucLabel();
            this.btnControl = new BradaTia.Windows.Forms.ucButton();
            this.lblPressureUnit = new BradaTia.Windows.Forms.ucLabel();
            this.btnMeasure = new BradaTia.Windows.Forms.ucButton();
            this.btnVent = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel2 = new BradaTia.Windows.Forms.ucPanel();
            this.btnPANavi = new BradaTia.Windows.Forms.ucDualButton();
            this.lblProcess = new BradaTia.Windows.Forms.ucLabel();
            this.lblProcessUnit = new BradaTia.Windows.Forms.ucLabel();
            this.ProfibusSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.ProfibusServiceButton = new BradaTia.Windows.Forms.ucButton();
            this.ExitButton = new BradaTia.Windows.Forms.ucButton();
            this.ControlSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.tlbProfibusPA = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel3.SuspendLayout();
            this.ucPanel1.SuspendLayout();
            this.ucPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucPanel3
            // 
            this.ucPanel3.BackColor = System.Drawing.Color.Black;
            this.ucPanel3.Border = true;
            this.ucPanel3.Controls.Add(this.sourcePressure1);
            this.ucPanel3.Controls.Add(this.btnPressureZero);
            this.ucPanel3.Controls.Add(this.ucPanel1);
            this.ucPanel3.Controls.Add(this.btnPressureNavi);
            this.ucPanel3.Controls.Add(this.lblPressure);
            this.ucPanel3.Controls.Add(this.btnControl);
            this.ucPanel3.Controls.Add(this.lblPressureUnit);
            this.ucPanel3.Controls.Add(this.btnMeasure);
            this.ucPanel3.Controls.Add(this.btnVent);
            this.ucPanel3.Location = new System.Drawing.Point(0, 232);
            this.ucPanel3.Name = "ucPanel3";
            this.ucPanel3.Size = new System.Drawing.Size(800, 245);
            // 
            // sourcePressure1
            // 
            this.sourcePressure1.Font = new System.Drawing.Font("SimSun", 9F);
            this.sourcePressure1.Location = new System.Drawing.Point(3, 44);
            this.sourcePressure1.Name = "sourcePressure1";
            this.sourcePressure1.Size = new System.Drawing.Size(287, 58);
            this.sourcePressure1.TabIndex = 39;
            // 
            // btnPressureZero
            // 
            this.btnPressureZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPressureZero.ActiveImage")));
            this.btnPressureZero.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.btnPressureZero.ForeColor = System.Drawing.Color.White;
            this.btnPressureZero.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureZero.Image")));
            this.btnPressureZero.Location = new System.Drawing.Point(658, 192);
            this.btnPressureZero.Name = "btnPressureZero";
            this.btnPressureZero.Size = new System.Drawing.Size(125, 49);
            this.btnPressureZero.TabIndex = 35;
            this.btnPressureZero.Click += new System.EventHandler(this.btnPressureZero_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.Background = ((System.Drawing.Image)(resources.GetObject("ucPanel1.Background")));
            this.ucPanel1.Controls.Add(this.btnSteppingDown);
            this.ucPanel1.Controls.Add(this.btnSteppingSize);
            this.ucPanel1.Controls.Add(this.btnSteppingUp);
            this.ucPanel1.Location = new System.Drawing.Point(653, 1);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(135, 176);
            // 
            // btnSteppingDown
            // 
            this.btnSteppingDown.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.ActiveImage")));
            this.btnSteppingDown.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.Image")));
            this.btnSteppingDown.Location = new System.Drawing.Point(24, 119);
            this.btnSteppingDown.Name = "btnSteppingDown";
            this.btnSteppingDown.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingDown.TabIndex = 0;
            this.btnSteppingDown.Click += new System.EventHandler(this.btnSteppingDown_Click);
            // 
            // btnSteppingSize
            // 
            this.btnSteppingSize.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.ActiveImage")));
            this.btnSteppingSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnSteppingSize.ForeColor = System.Drawing.Color.White;
            this.btnSteppingSize.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.Image")));
            this.btnSteppingSize.Location = new System.Drawing.Point(24, 62);
            this.btnSteppingSize.Name = "btnSteppingSize";
            this.btnSteppingSize.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingSize.TabIndex = 0;
            this.btnSteppingSize.Tag = "1";
            this.btnSteppingSize.Text = "1MPa";
            this.btnSteppingSize.Click += new System.EventHandler(this.btnSteppingSize_Click);
            // 
            // btnSteppingUp
            // 
            this.btnSteppingUp.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.ActiveImage")));
            this.btnSteppingUp.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.Image")));
            this.btnSteppingUp.Location = new System.Drawing.Point(24, 6);
            this.btnSteppingUp.Name = "btnSteppingUp";
            this.btnSteppingUp.Size = new System.Drawing.Size(87, 50);
            this.btnSteppingUp.TabIndex = 0;
            this.btnSteppingUp.Click += new System.EventHandler(this.btnSteppingUp_Click);
            // 
            // btnPressureNavi
            // 
            this.btnPressureNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnPressureNavi.ForeColor = System.Drawing.Color.White;
            this.btnPressureNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.Image")));
            this.btnPressureNavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageLeft")));
            this.btnPressureNavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageRight")));
            this.btnPressureNavi.Location = new System.Drawing.Point(1, 1);
            this.btnPressureNavi.Name = "btnPressureNavi";
            this.btnPressureNavi.Size = new System.Drawing.Size(450, 42);
            this.btnPressureNavi.TabIndex = 21;
            this.btnPressureNavi.TextLeft = "(0 to 60)MPa";
            this.btnPressureNavi.TextRight = "Setpoint: 0";
            this.btnPressureNavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnRightClick);
            this.btnPressureNavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnLeftClick);
            // 
            // lblPressure
            // 
            this.lblPressure.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressure.BackColor = System.Drawing.Color.Black;
            this.lblPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 64F);
            this.lblPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblPressure.IsNumericTextAlign = true;
            this.lblPressure.Location = new System.Drawing.Point(69, 102);
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.Size = new System.Drawing.Size(526, 80);
            this.lblPressure.TabIndex = 13;
            this.lblPressure.Text = "0000.00";
            this.lblPressure.Click += new System.EventHandler(this.lblPressure_Click);
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnControl.ForeColor = System.Drawing.Color.White;
            this.btnControl.Image = ((System.Drawing.Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new System.Drawing.Point(436, 192);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(209, 49);
            this.btnControl.TabIndex = 11;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // lblPressureUnit
            // 
            this.lblPressureUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressureUnit.BackColor = System.Drawing.Color.Black;
            this.lblPressureUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.lblPressureUnit.ForeColor = System.Drawing.Color.White;
            this.lblPressureUnit.Location = new System.Drawing.Point(435, 48);
            this.lblPressureUnit.Name = "lblPressureUnit";
            this.lblPressureUnit.Size = new System.Drawing.Size(200, 32);
            this.lblPressureUnit.TabIndex = 14;
            this.lblPressureUnit.Text = "MPa";
            this.lblPressureUnit.Click += new System.EventHandler(this.lblPressureUnit_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(221, 192);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(209, 49);
            this.btnMeasure.TabIndex = 10;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnVent.ForeColor = System.Drawing.Color.White;
            this.btnVent.Image = ((System.Drawing.Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new System.Drawing.Point(6, 192);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(209, 49);
            this.btnVent.TabIndex = 12;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new System.EventHandler(this.btnVent_Click);
            // 
            // ucPanel2
            // 
            this.ucPanel2.BackColor = System.Drawing.Color.Black;
            this.ucPanel2.Border = true;
            this.ucPanel2.Controls.Add(this.btnPANavi);
            this.ucPanel2.Controls.Add(this.lblProcess);
            this.ucPanel2.Controls.Add(this.lblProcessUnit);
            this.ucPanel2.Location = new System.Drawing.Point(0, 74);
            this.ucPanel2.Name = "ucPanel2";
            this.ucPanel2.Size = new System.Drawing.Size(800, 160);
            // 
            // btnPANavi
            // 
            this.btnPANavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnPANavi.ForeColor = System.Drawing.Color.White;
            this.btnPANavi.Image = ((System.Drawing.Image)(resources.GetObject("btnPANavi.Image")));
            this.btnPANavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPANavi.ImageLeft")));
            this.btnPANavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPANavi.ImageRight")));
            this.btnPANavi.Location = new System.Drawing.Point(1, 1);
            this.btnPANavi.Name = "btnPANavi";
            this.btnPANavi.Size = new System.Drawing.Size(381, 42);
            this.btnPANavi.TabIndex = 25;
            this.btnPANavi.TextLeft = "";
            this.btnPANavi.TextRight = "";
            this.btnPANavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPANavi_OnRightClick);
            this.btnPANavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPANavi_OnLeftClick);
            // 
            // lblProcess
            // 
            this.lblProcess.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblProcess.BackColor = System.Drawing.Color.Black;
            this.lblProcess.Font = new System.Drawing.Font("Lucida Sans Unicode", 64F);
            this.lblProcess.ForeColor = System.Drawing.Color.Chocolate;
            this.lblProcess.IsNumericTextAlign = true;
            this.lblProcess.Location = new System.Drawing.Point(69, 73);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(523, 80);
            this.lblProcess.TabIndex = 8;
            this.lblProcess.Text = "-0000.00";
            // 
            // lblProcessUnit
            // 
            this.lblProcessUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblProcessUnit.BackColor = System.Drawing.Color.Black;
            this.lblProcessUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.lblProcessUnit.ForeColor = System.Drawing.Color.White;
            this.lblProcessUnit.Location = new System.Drawing.Point(435, 39);
            this.lblProcessUnit.Name = "lblProcessUnit";
            this.lblProcessUnit.Size = new System.Drawing.Size(200, 32);
            this.lblProcessUnit.TabIndex = 9;
            // 
            // ProfibusSetupButton
            // 
            this.ProfibusSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ProfibusSetupButton.ActiveImage")));
            this.ProfibusSetupButton.BackColor = System.Drawing.Color.Black;
            this.ProfibusSetupButton.BottomSpace = 2;
            this.ProfibusSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ProfibusSetupButton.ForeColor = System.Drawing.Color.White;
            this.ProfibusSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("ProfibusSetupButton.Image")));
            this.ProfibusSetupButton.IsBottomCenterAlignment = true;
            this.ProfibusSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_Setup";
            this.ProfibusSetupButton.Location = new System.Drawing.Point(485, 0);
            this.ProfibusSetupButton.Name = "ProfibusSetupButton";
            this.ProfibusSetupButton.Size = new System.Drawing.Size(105, 72);
            this.ProfibusSetupButton.TabIndex = 139;
            this.ProfibusSetupButton.Click += new System.EventHandler(this.ProfibusSetupButton_Click);
            // 
            // ProfibusServiceButton
            // 
            this.ProfibusServiceButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ProfibusServiceButton.ActiveImage")));
            this.ProfibusServiceButton.BackColor = System.Drawing.Color.Black;
            this.ProfibusServiceButton.BottomSpace = 2;
            this.ProfibusServiceButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ProfibusServiceButton.ForeColor = System.Drawing.Color.White;
            this.ProfibusServiceButton.Image = ((System.Drawing.Image)(resources.GetObject("ProfibusServiceButton.Image")));
            this.ProfibusServiceButton.IsBottomCenterAlignment = true;
            this.ProfibusServiceButton.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_Service";
            this.ProfibusServiceButton.Location = new System.Drawing.Point(590, 0);
            this.ProfibusServiceButton.Name = "ProfibusServiceButton";
            this.ProfibusServiceButton.Size = new System.Drawing.Size(105, 72);
            this.ProfibusServiceButton.TabIndex = 138;
            this.ProfibusServiceButton.Click += new System.EventHandler(this.ProfibusServiceButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ExitButton.ActiveImage")));
            this.ExitButton.BackColor = System.Drawing.Color.Black;
            this.ExitButton.BottomSpace = 2;
            this.ExitButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ExitButton.ForeColor = System.Drawing.Color.White;
            this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
            this.ExitButton.IsBottomCenterAlignment = true;
            this.ExitButton.LocalizableTextKeyword = "Dalrafen_Apps_Exit";
            this.ExitButton.Location = new System.Drawing.Point(0, 0);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(105, 72);
            this.ExitButton.TabIndex = 137;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click_1);
            // 
            // ControlSetupButton
            // 
            this.ControlSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ControlSetupButton.ActiveImage")));
            this.ControlSetupButton.BackColor = System.Drawing.Color.Black;
            this.ControlSetupButton.BottomSpace = 2;
            this.ControlSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ControlSetupButton.ForeColor = System.Drawing.Color.White;
            this.ControlSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("ControlSetupButton.Image")));
            this.ControlSetupButton.IsBottomCenterAlignment = true;
            this.ControlSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.ControlSetupButton.Location = new System.Drawing.Point(695, 0);
            this.ControlSetupButton.Name = "ControlSetupButton";
            this.ControlSetupButton.Size = new System.Drawing.Size(105, 72);
            this.ControlSetupButton.TabIndex = 136;
            this.ControlSetupButton.Click += new System.EventHandler(this.ControlSetupButton_Click_1);
            // 
            // tlbProfibusPA
            // 
            this.tlbProfibusPA.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tlbProfibusPA.Background = ((System.Drawing.Image)(resources.GetObject("tlbProfibusPA.Background")));
            this.tlbProfibusPA.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.tlbProfibusPA.ForeColor = System.Drawing.Color.White;
            this.tlbProfibusPA.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_Title";
            this.tlbProfibusPA.Location = new System.Drawing.Point(0, 0);
            this.tlbProfibusPA.Name = "tlbProfibusPA";
            this.tlbProfibusPA.Size = new System.Drawing.Size(800, 73);
            this.tlbProfibusPA.TabIndex = 135;
            this.tlbProfibusPA.Text = "PROFIBUS PA";
            // 
            // uProfibusApp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ProfibusSetupButton);
            this.Controls.Add(this.ProfibusServiceButton);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ControlSetupButton);
            this.Controls.Add(this.tlbProfibusPA);
            this.Controls.Add(this.ucPanel3);
            this.Controls.Add(this.ucPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "uProfibusApp";
            this.Text = "uProfibusApp";
            this.ucPanel3.ResumeLayout(false);
            this.ucPanel1.ResumeLayout(false);
            this.ucPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
