/*
 * Runs the HART screen. It opens the shared master on a CPPIDataLink, lets the user poll for a
 * device or keep the online one, and shows a process value and its unit. The async HART worker
 * reads both by reflection from the online device, next to the multimeter's loop current and the
 * controller's pressure. Open calls Initialize, which wires the instrument events, and then either
 * shows the poll settings form or prepares the online device and shows the dialog. Polling, setup
 * and service forms stop the queued reads with ClearList and queue them again afterwards. Events
 * from other threads reach the labels through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using BradaTia;
using BradaTia.Drawing;
using BradaTia.Text;
using BradaTia.Resources;
using BradaTia.Windows;
using BradaTia.Windows.Forms;
using BradaTia.Instrument;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Protocols;
using BradaTia.Protocols.SCPI;
using BradaTia.Instrument.Controllers;
using BradaTia.Advantech;
using Dalrafen.Module.Pressure;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Device;
using BradaTia.Profile;
using BradaTia.OS;

namespace Dalrafen.Apps.HART
{
    public partial class uHARTApp : Appbase
    {
        #region Ctor

        public uHARTApp()
        {
            InitializeComponent();
            this.AppName = "HART";
            this.Image = Dalrafen.Apps.HART.Properties.Resources.HARTNormal;
            this.ActiveImage = Dalrafen.Apps.HART.Properties.Resources.HARTActive;
            InitializeSCPICommands();


            // The profile keeps the step in kPa, with 1 as the default. For example, 1 kPa in MPa
            // with 3 decimals becomes 0.001 and is shown as "0.001".
            stepSize = float.Parse(profile.GetValue("Pressure", "SteppingSize", "1"));
            stepSize = (float)PressureUnits.ConvertFromKPa(stepSize, _Controller.PressureUnit);
            btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", stepSize);
        }
        #endregion

        #region Function

        /// <summary>
        /// 開啟HART功能
        /// </summary>
        public override void Open()
        {
            // Stays true, so a search runs, unless a device is already online and the user answers
            // No.
            bool isResearch = true;

            // Initialize(true) shows its own message when the link cannot be opened, so Open only
            // returns here.
            if (!Initialize(true))
                return;

            if (_Controller.Driving == Drivings.Computer)
                _Controller.SetWorkModeForApps(WorkModes.Apps);

            if (HartEntity != null && HartEntity.OnlineDevice != null)
            {
                // Answering No keeps the online device; the poll settings form is skipped and the
                // screen opens at once.
                if (DialogResult.No == IMessageBox.Show(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_ADeviceConnected_And_ReSearch"), "HART", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    isResearch = false;
                }
            }

            if (isResearch)
            {
                // Polling runs with 24 V on and the external bus, code 1 of SupplyMode.
                SupplyMode = 1;
                FormPollSetting fm = new FormPollSetting(this);

                // Only a Cancel result from the poll settings form calls ClearMemory.
                if (DialogResult.Cancel == fm.ShowDialog())
                {
                    ClearMemory();
                }

                fm.Dispose();
            }
            else
            {
                // The process properties have to be set before the dialog opens, because the reads
                // queued here fill its labels. Only this branch shows the screen from Open.
                SetOnlineDeviceAndProcess();
                base.ShowDialog();
            }

            // Mono drops the handle of a dialog when it closes; the controller, multimeter and
            // remote command handlers invoke on it.
            if (!IsHandleCreated) CreateHandle();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isUI">UI執行或是SCPI執行</param>
        /// <returns></returns>
        private bool Initialize(bool isUI)
        {
            // The master is built and its link opened only while hart is null; once hart holds an
            // instance, this block is skipped and only the event wiring below runs.
            if (hart == null)
            {
                // With null as the argument, GetInstance keeps the master's link if it is a
                // CPPIDataLink and otherwise builds a new one. It returns null when that fails.
                hart = Hart.GetInstance<CPPIDataLink>(null);


                if (hart != null && hart.Initialize())
                {
                    // A SCPI caller (isUI false) stops here without subscribing any screen
                    // handlers.
                    if (!isUI)
                        return true;
                }
                else
                {
                    if (isUI)
                        IMessageBox.Show(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_InitFail"), "HART", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return false;
                }
            }
            // The handlers are added on each UI call. The calls that follow run some of them once
            // by hand, so the buttons and labels show the present state before any event arrives.
            if (isUI)
            {
                _Controller.OnPressureUnitChanged += new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
                _Controller.OnTargetPressureChanged += new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
                _Controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
                _Controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(OnControllingModuleChanged);
                _Controller.OnPressureTypeChanged += new OnPressureTypeChangedEventHandler(_Controller_OnPressureTypeChanged);
                _Controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
                _Controller.OnOverpressureChanged += new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
                _Controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
                _Controller_OnControllingStatusChanged(_Controller, _Controller.Status);
                OnControllingModuleChanged(_Controller, _Controller.ControllingModule);
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
                btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                lblPressureUnit.Text = _Controller.PressureUnitName;

                // Overpressure colors the reading red; otherwise the stable state chooses green or
                // chocolate. Only one of the two handlers sets the first color.
                if (_Controller.IsOverpressure)
                {
                    _Controller_OnOverpressureChanged(_Controller, _Controller.IsOverpressure);
                }
                else
                {
                    _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
                }

                // Every multimeter reading updates the loop current label.
                Multimeter.Entity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);
            }

            return true;
        }

        /// <summary>
        /// 取出HART字典檔的翻譯文字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetHartString(string key)
        {
            // A null or empty key gives an empty string. A key without a translation is returned
            // unchanged, so the raw key appears on screen.
            if (!string.IsNullOrEmpty(key))
            {
                string result = BradaTia.Resources.Manager.GetString(key);

                if (!string.IsNullOrEmpty(result))
                    return result;
                else
                    return key;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 取出HART 140項目的字典檔
        /// </summary>
        /// <param name="processText"></param>
        /// <returns></returns>
        public static string GetHartProcessString(string processText)
        {
            if (!string.IsNullOrEmpty(processText))
            {
                // The key is the process text with the "Dalrafen_Apps_HART_" prefix, e.g. "PV" looks up
                // "Dalrafen_Apps_HART_PV".
                string result = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_" + processText);

                if (!string.IsNullOrEmpty(result))
                    return result;
                else
                    return processText;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 取出DD中HART 140項目的字典檔
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string GetHartDDLabel(string label)
        {
            if (!string.IsNullOrEmpty(label))
            {
                // DD labels use their own "Dalrafen_Apps_HART_Label_" prefix, so a label and a process
                // name with the same text map to separate entries.
                string result = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_Label_" + label);

                if (!string.IsNullOrEmpty(result))
                    return result;
                else
                    return label;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 取出HART Error Message字典檔的翻譯文字
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetHartErrorMessage(HartError error)
        {
            // The error's key is looked up under the same "Dalrafen_Apps_HART_" prefix as process
            // texts; without a translation the error's own message is shown.
            KeyValuePair<string, string> keyvalue = HartError.GetErrorMessage(error);
            string result = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_" + keyvalue.Key);

            if (string.IsNullOrEmpty(result))
                return keyvalue.Value;
            else
                return result;
        }

        /// <summary>
        /// 取出數值並轉換為字串
        /// </summary>
        /// <param name="call"></param>
        /// <param name="callResult"></param>
        public void GetProcessValueText(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            // The worker calls this once for each queued call. The property comes from the call,
            // and the label is the call's UserData, which is null when it is not a ucLabel.
            PropertyInfo prop = call.Property;
            ucLabel lbl = call.UserData as ucLabel;
            // Stays as the text when the property is null, is of another type, or fails.
            string valueText = "------";

            callResult = AsyncHartCallResult.Success;

            bool isErrorNewPolling = false;

            try
            {
                if (prop != null)
                {
                    if (prop.PropertyType == typeof(float))
                    {
                        float value = (float)prop.GetGetMethod().Invoke(HartEntity.OnlineDevice, null);

                        // PV is formatted with the device's own PVDecimal digits; every other
                        // float property gets 4.
                        if (string.Equals(prop.Name, "PV", StringComparison.OrdinalIgnoreCase))
                            valueText = Formatter.Format(value, 6, HartEntity.OnlineDevice.PVDecimal);
                        else
                            valueText = Formatter.Format(value, 6, 4);
                    }
                    else if (prop.PropertyType == typeof(string))
                    {
                        valueText = (string)prop.GetValue(HartEntity.OnlineDevice, null);
                    }
                }
            }
            catch (Exception ex )
            {
                // Reflection wraps what the device property throws.
                if (ex is TargetInvocationException) ex = ex.InnerException;
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    // Only a communication error marks a failure for immediate display; any other
                    // exception just counts as a failure.
                    if (err.Error != null && err.Error.ErrorCode == HartErrorCode.CommunicationError)
                    {
                        isErrorNewPolling = true;
                    }
                }
                callResult = AsyncHartCallResult.Failure;
            }

            finally
            {
                // A success always writes the text. A failure writes the dashes only for a
                // communication error or when the call's CalledFailCount is 2. For example, a
                // command error with a count of 0 leaves the last good value on the label.
                if (callResult == AsyncHartCallResult.Success
                    || (callResult == AsyncHartCallResult.Failure && (isErrorNewPolling || call.CalledFailCount == 2))
                    )
                {
                    //如失敗次數超過指定次數顯示錯誤訊息
                    SetLabelValueText(lbl, valueText);
                }
            }

        }

        /// <summary>
        /// 設定ucLabel的Text屬性
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="valueText"></param>
        public void SetLabelValueText(ucLabel lbl, string valueText)
        {
            // A null label is ignored, as happens when a call's UserData is not a ucLabel.
            if (lbl == null)
                return;

            // Invoke blocks the worker thread until the form's thread has run the same method,
            // which then takes the else branch.
            if (lbl.InvokeRequired)
            {
                SetLabelValueTextCallback d = new SetLabelValueTextCallback(SetLabelValueText);
                this.Invoke(d, new object[] { lbl, valueText });
            }
            else
            {
                lbl.Text = valueText;
            }
        }

        /// <summary>
        /// 開啟非同步通訊
        /// </summary>
        public void StartToReadHartProcessInfo()
        {
            // Dropping the queued calls first stops reads of a previous property or device.
            AsyncHartWorker.Entity.ClearList();

            if (UnitProperty != null)
            {
                AsyncHartCall call1 = new AsyncHartCall(UnitProperty, GetProcessValueText, 1, lblUnit);
                AsyncHartWorker.Entity.AddAsyncHartCall(call1);
            }

            if (ProcessProperty != null)
            {
                AsyncHartCall call2 = new AsyncHartCall(ProcessProperty, GetProcessValueText, -1, lblProcess);
                AsyncHartWorker.Entity.AddAsyncHartCall(call2);
            }
        }

        public void SetProcessNaviText(string text)
        {
            btnHartNavi.TextRight = text;
        }

        /// <summary>
        /// 設定Online Device物件,取得Online Device物件屬性
        /// </summary>                
        public void SetOnlineDeviceAndProcess()
        {
            if (HartEntity.OnlineDevice != null)
            {
                // GetProcessesForOnlineDevice returns null only when the device has no
                // description; the earlier ProcessProperty and UnitProperty then stay in place.
                processArray = GetProcessesForOnlineDevice();
                btnHartNavi.TextLeft = HartEntity.OnlineDevice.DeviceType;

                if (processArray != null)
                {
                    this.ProcessProperty = processArray[0].ProcessProperty;
                    this.UnitProperty = processArray[0].UnitProperty;
                    SetProcessNaviText(processArray[0].Text);
                }
            }

            // Only a device class with a PVUnitCode property drives the controller's unit. The
            // byte code is mapped to a controller unit; an unmapped code, an unknown id or a
            // failed read leaves the unit unchanged.
            PropertyInfo pityUnitCode = HartEntity.OnlineDevice.GetType().GetProperty("PVUnitCode");

            if (pityUnitCode != null)
            {
                try
                {

                    byte unitCode = (byte)pityUnitCode.GetValue(HartEntity.OnlineDevice, null);
                    int id;
                    if (PressureUnitMap.GetDalrafenPressureUnitId(unitCode, out id))
                    {
                        PressureUnit unit = PressureUnits.GetUnitByGuid(id);
                        
                        if (unit != null)
                            _Controller.PressureUnit = unit;
                    }
                }
                catch { }
            }

            // The reads are queued only after both properties are set, because the calls take the
            // properties as they are at this point.
            StartToReadHartProcessInfo();

            // Whatever the multimeter measures arrives through OnMeasuringValueChanged and is
            // shown as loop current.
            Multimeter.Entity.SetMeasurement(MeasuringMode.DCv);
        }

        /// <summary>
        /// 取得屬性和顯示的單位與名稱
        /// </summary>
        /// <returns></returns>
        private FormProcess.HartProcess[] GetProcessesForOnlineDevice()
        {
            // Selects the Dynamic children of the DD's UI node labeled Process. For example, a
            // Node with label 'PV', property 'PV' and appendix 'PVUnit' yields the PV value with
            // PVUnit as its unit.
            string query = "/DD/Node[@usage='UI' and @label='Process']/Node[@usage='Dynamic']";

            if (HartEntity.OnlineDevice.DeviceDescription == null)
                return null;

            XmlNodeList nodes = null;
            List<FormProcess.HartProcess> list = new List<FormProcess.HartProcess>();

            try
            {
                nodes = HartEntity.OnlineDevice.DeviceDescription.SelectNodes(query);
            }
            catch
            {

            }

            foreach (XmlNode node in nodes)
            {
                XmlAttribute xmlLabel = node.Attributes["label"];
                XmlAttribute xmlProperty = node.Attributes["property"];
                XmlAttribute xmlAppendix = node.Attributes["appendix"];

                if (xmlLabel != null && xmlProperty != null)
                {
                    try
                    {
                        // A property name the device class does not have gives a null
                        // PropertyInfo. The entry is still added, and StartToReadHartProcessInfo
                        // then queues no call for it.
                        PropertyInfo process = HartEntity.OnlineDevice.GetType().GetProperty(xmlProperty.Value);
                        PropertyInfo unit = null;

                        if (xmlAppendix != null)
                            unit = HartEntity.OnlineDevice.GetType().GetProperty(xmlAppendix.Value);
                        // The label text is translated with the "Dalrafen_Apps_HART_Label_"
                        // prefix.
                        list.Add(new FormProcess.HartProcess(process, unit, GetHartDDLabel(xmlLabel.Value)));
                    }
                    catch
                    {

                    }
                }
            }

            // When no node gave an entry, the list falls back to PV and PVUnit, so the array
            // returned here has at least one entry and callers can read index 0.
            if (list.Count == 0)
            {
                PropertyInfo process = HartEntity.OnlineDevice.GetType().GetProperty("PV");
                PropertyInfo unit = HartEntity.OnlineDevice.GetType().GetProperty("PVUnit");
                list.Add(new FormProcess.HartProcess(process, unit, GetHartString("PV")));
            }

            return list.ToArray();
        }

        #region Event Handler
        private void btnHartNavi_SetProcess_OnRightClick(object sender, EventArgs e)
        {
            // Shown modeless, so the screen and its queued reads keep running while the form is
            // open.
            FormProcess fm = new FormProcess(this);
            fm.Show();
        }

        private void btnHartNavi_Polling_OnLeftClick(object sender, EventArgs e)
        {
            // Reads stop while the polling form uses the link. OK rebuilds the process settings
            // for the new online device, and Cancel queues the previous reads again.
            AsyncHartWorker.Entity.ClearList();
            FormPolling.Entity.hartApp = this;
            DialogResult result = FormPolling.Entity.ShowDialog();

            if (result == DialogResult.OK)
            {
                SetOnlineDeviceAndProcess();
            }
            else if (result == DialogResult.Cancel)
            {
                StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// 進入設定組態視窗
        /// </summary>
        /// <param name="sender"></param>
        public void IntoSetupUI(object sender)
        {
            AsyncHartWorker.Entity.ClearList();
            // The XPath takes every child of the DD's DeviceSetup UI node; IntoServiceUI does the
            // same with the Service node.
            FormList fm = FormList.GetInstance("/DD//Node[@usage='UI' and @label='DeviceSetup']/Node");

            ucButton btn = sender as ucButton;

            // The form's title takes the clicked button's text when the sender is a ucButton.
            if (btn != null)
                fm.Title = btn.Text;

            DialogResult result = fm.ShowDialog();

            // Reads are queued again whatever result the form returned.
            StartToReadHartProcessInfo();
        }

        /// <summary>
        /// 進入服務組態視窗
        /// </summary>
        /// <param name="sender"></param>
        public void IntoServiceUI(object sender)
        {
            AsyncHartWorker.Entity.ClearList();
            FormList fm = FormList.GetInstance("/DD//Node[@usage='UI' and @label='Service']/Node");

            ucButton btn = sender as ucButton;

            if (btn != null)
                fm.Title = btn.Text;

            DialogResult result = fm.ShowDialog();

            StartToReadHartProcessInfo();
        }

        /// <summary>
        /// 退出HART功能
        /// </summary>
        /// <param name="bExitAppUI"></param>
        public void ExitHartApp(bool bExitAppUI)
        {
            // A call from another thread comes back through Invoke, so ClearMemory and the
            // DialogResult change run on the form's thread.
            if (this.InvokeRequired)
            {
                ExitHartAppCallback d = new ExitHartAppCallback(ExitHartApp);
                this.Invoke(d, new object[] { bExitAppUI });
            }
            else
            {
                ClearMemory();

                if (bExitAppUI)
                {
                    // Setting DialogResult closes the modal screen; with false only ClearMemory
                    // runs and the screen stays open.
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private void lblUnit_Click(object sender, EventArgs e)
        {
            // Only a writable property named PVUnit can be edited here; with any other unit
            // property a click does nothing.
            if (unitProperty != null && unitProperty.CanWrite && unitProperty.Name.Equals("PVUnit", StringComparison.OrdinalIgnoreCase))
            {
                // Collects the DD's PVUnit enumeration, where each Value that has both a key and a
                // label gives a unit code and its text.
                string queryUnit = "/DD//Node[@usage='Static_Enum' and @label='PVUnit']/Values/Value[@key and @label]";
                XmlNodeList nodes = HartEntity.OnlineDevice.DeviceDescription.SelectNodes(queryUnit);

                if (nodes.Count > 0)
                {
                    Dictionary<byte, string> dic = new Dictionary<byte, string>(nodes.Count);

                    foreach (XmlNode node in nodes)
                    {
                        XmlAttribute xmlKey = node.Attributes["key"];
                        XmlAttribute xmlLabel = node.Attributes["label"];

                        if (xmlKey != null && xmlLabel != null)
                        {
                            try
                            {
                                // A key that is not an integer from 0 to 255 is skipped; when a
                                // key repeats, its last label wins.
                                byte key = Byte.Parse(xmlKey.Value);
                                dic[key] = xmlLabel.Value;

                            }
                            catch { }
                        }
                    }

                    PropertyInfo pityCode = HartEntity.OnlineDevice.GetType().GetProperty("PVUnitCode");

                    if (pityCode != null)
                    {
                        // The editor is given the PVUnitCode property and the table of codes and
                        // labels, and is disposed when the using block ends.
                        using (FormEditForEnumerator fm = new FormEditForEnumerator(GetHartDDLabel("PVUnit"), pityCode, dic))
                        {
                            if (fm.ShowDialog() == DialogResult.OK)
                            {
                                ucLabel lbl = sender as ucLabel;

                                if (lbl != null)
                                {
                                    // The label is read again from the device, so it shows the
                                    // unit text the device now reports.
                                    lbl.Text = (string)unitProperty.GetValue(HartEntity.OnlineDevice, null);
                                }

                                // The new code is mapped to a controller unit the same way as in
                                // SetOnlineDeviceAndProcess, so the pressure display follows the
                                // device's unit.
                                byte unitCode = (byte)pityCode.GetValue(HartEntity.OnlineDevice, null);
                                int id;

                                if (PressureUnitMap.GetDalrafenPressureUnitId(unitCode, out id))
                                {
                                    PressureUnit unit = PressureUnits.GetUnitByGuid(id);

                                    if (unit != null)
                                    {
                                        _Controller.PressureUnit = unit;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region UI Function

        private void _Multimeter_OnMeasuringValueChanged(Multimeter sender, float value)
        {
            // Instrument events arrive on other threads. When the form is disposed during
            // teardown, or without a handle (Mono drops it as a dialog closes or opens again),
            // Invoke throws an InvalidOperationException, which is ignored. The controller
            // handlers below follow the same pattern.
            if (this.InvokeRequired)
            {
                try
                {
                    OnMeasuringValueChangedEventHandler d = new OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);
                    this.Invoke(d, new object[] { sender, value });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // Shows the multimeter's own PVText rather than the value passed in.
                lblLoopCurrent.Text = Multimeter.Entity.PVText;
            }
        }

        private void _Controller_OnOverpressureChanged(Controller sender, bool isOverrange)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnOverpressureChangedEventHandler d = new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
                    this.Invoke(d, new object[] { sender, isOverrange });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // Red while over range; when the overpressure clears, the color goes back to
                // chocolate until the next stable event.
                lblPressure.ForeColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }

        private void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnControllingStatusChangedEventHandler d = new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
                    this.Invoke(d, new object[] { sender, status });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // Only the button that matches the status is highlighted; any other status
                // highlights none of them.
                btnMeasure.Focused = (status == ControlStatus.On_Measure);
                btnControl.Focused = (status == ControlStatus.On_Controller);
                btnVent.Focused = (status == ControlStatus.On_Vent);
            }
        }

        private void _Controller_OnPressureTypeChanged(Controller sender, PressureType value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureTypeChangedEventHandler d = new OnPressureTypeChangedEventHandler(_Controller_OnPressureTypeChanged);
                    this.Invoke(d, new object[] { sender, value });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
                lblPressureUnit.Text = _Controller.PressureUnitName;

            }
        }

        private void OnControllingModuleChanged(Controller sender, BradaTia.Instrument.PressureModules.PressureModule module)
        {
            ISusi.Beep();

            if (this.InvokeRequired)
            {
                try
                {
                    OnControllingModuleChangedEventHandler d = new OnControllingModuleChangedEventHandler(OnControllingModuleChanged);
                    this.Invoke(d, new object[] { sender, module });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // The range handler is removed before it is added, so repeated module changes
                // leave a single subscription on the manager.
                if (module.IsMultiRangeDisplay && _Controller.ControllingModule.MultiModuleManager != null)
                {
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= MultiModuleManager_OnMultiRangeModuleRangeChanged;
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged += MultiModuleManager_OnMultiRangeModuleRangeChanged;
                }

                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
            }
        }

        private void MultiModuleManager_OnMultiRangeModuleRangeChanged()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged));
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
            }
        }

        private void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureStabledChangedEventHandler d = new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
                    this.Invoke(d, new object[] { sender, stabled });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                if (stabled)
                {
                    ISusi.Beep();
                }

                // Green with a beep once the pressure is stable, chocolate otherwise.
                lblPressure.ForeColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }

        private void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnTargetPressureChangedEventHandler d = new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
                    this.Invoke(d, new object[] { sender, value });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        private void _Controller_OnPressureUnitChanged(Controller sender, PressureUnit value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureUnitChangedEventHandler d = new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
                    this.Invoke(d, new object[] { sender, value });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                PressureUnit oldUnit = PressureUnits.GetUnitByName(lblPressureUnit.Text);
                // The stepping size, kept in kPa, follows the unit (the device's PV unit once
                // connected).
                stepSize = (float)PressureUnits.ConvertFromKPa(float.Parse(profile.GetValue("Pressure", "SteppingSize", "1")), _Controller.PressureUnit);
                btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals + "}", stepSize);

                lblPressureUnit.Text = _Controller.PressureUnitName;
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
                btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        private void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureValueChangedEventHandler d = new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
                    this.Invoke(d, new object[] { sender, value });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // The text comes from the controller's PressureT, not from the value passed in.
                lblPressure.Text = _Controller.PressureT;
            }
        }

        private void btnControl_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                // The current target is sent again before control starts. Because of the
                // short-circuit ||, SetControl is skipped when SetTargetPressure fails.
                if (!_Controller.SetTargetPressure(_Controller.TargetPressure) || !_Controller.SetControl())
                {
                }
            }

            entryFlag = false;
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                if (!_Controller.SetMeasure())
                {
                }
            }

            entryFlag = false;
        }

        private void btnVent_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                if (!_Controller.Vent())
                {
                }
            }

            entryFlag = false;
        }

        /// <summary>
        /// The right half of the pressure navigation button opens the setpoint entry, and the left
        /// half opens the unit choice.
        /// </summary>
        private void btnPressureNavi_OnRightClick(object sender, EventArgs e)
        {
            lblPressure_Click(lblPressure, new EventArgs());
        }

        private void btnPressureNavi_OnLeftClick(object sender, EventArgs e)
        {
            lblPressureUnit_Click(lblPressureUnit, new EventArgs());
        }

        private void lblPressureUnit_Click(object sender, EventArgs e)
        {
            // The scale is the larger absolute value of URV and LRV; for example, an LRV of -100
            // and a URV of 60 give 100.
            double scale = Math.Abs(Controller.Entity.URV) > Math.Abs(Controller.Entity.LRV) ? Math.Abs(Controller.Entity.URV) : Math.Abs(Controller.Entity.LRV);

            PressureUnitsBox frmUnits = new PressureUnitsBox(Controller.Entity.PressureUnit, scale, Controller.Entity.Digits);
            frmUnits.SelectedUnit = _Controller.PressureUnit;

            if (frmUnits.ShowDialog() == DialogResult.OK)
            {
                // The chosen unit is saved by its Guid in Controller.config before the controller
                // is switched to it.
                iProfile profileUnit = new iProfile(ApplicationEx.StartupPath + "\\Profile\\Controller.config");
                profileUnit.SetValue("Pressure", "UnitID", frmUnits.SelectedUnit.Guid);
                _Controller.PressureUnit = frmUnits.SelectedUnit;
            }
            frmUnits.Dispose();
            this.Refresh();
        }

        private void lblPressure_Click(object sender, EventArgs e)
        {
            INumericBox frmNumericBox = new INumericBox();

            frmNumericBox.Value = 0;
            // The limits are rounded to the controller's decimals. The title looks like "<setpoint
            // text> (0 ~ 60)MPa", and the entry starts at 0.
            frmNumericBox.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            frmNumericBox.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            frmNumericBox.Title = string.Format("{3} ({0:0.####} ~ {1:0.####}){2}", frmNumericBox.Lower, frmNumericBox.Upper, _Controller.PressureUnitName, BradaTia.Resources.Manager.GetString("Dalrafen_Setup_Control_Setpoint"));

            if (frmNumericBox.ShowDialog() == DialogResult.OK)
            {
                float s = (float)frmNumericBox.Value;

                // The entered value becomes the target and control starts; a failure of either
                // step beeps.
                if (!_Controller.SetTargetPressure(s) || !_Controller.SetControl())
                {
                    ISusi.BeepError();
                }
            }

            frmNumericBox.Dispose();
            this.Refresh();
        }

        private void btnSteppingUp_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                // The step is added to the current target. A result outside SetpointLower to
                // SetpointUpper beeps and sends nothing; for example, a target of 59.5 with a step
                // of 1 and an upper limit of 60 gives 60.5 and a beep.
                float value = _Controller.TargetPressure + stepSize;
                if (value < _Controller.SetpointLower || value > _Controller.SetpointUpper)
                {
                    ISusi.BeepError();
                }
                else
                {
                    if (!_Controller.SetTargetPressure(value) || !_Controller.SetControl())
                    {
                    }
                    else
                    {
                        // After a successful set, the navigation text shows the new target at
                        // once.
                        btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                    }
                }
            }

            entryFlag = false;
        }

        private void btnSteppingDown_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                float value = _Controller.TargetPressure - stepSize;

                // When the controller is not driven by the computer, stepping down works like
                // stepping up, with a beep on failure. When it is, a step onto the zero point
                // passes even outside the limits and vents instead of controlling.
                if (_Controller.Driving != Drivings.Computer)
                {
                    if (value < _Controller.SetpointLower || value > _Controller.SetpointUpper)
                    {
                        ISusi.BeepError();
                    }
                    else
                    {
                        if (!_Controller.SetTargetPressure(value) || !_Controller.SetControl())
                        {
                            ISusi.BeepError();
                        }
                        else
                        {
                            btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                        }
                    }
                }
                else
                {
                    float zeroValue = 0;

                    // Under vacuum, zero is 100 kPa in the current unit rounded to the display
                    // decimals, for example 0.1 in MPa with 3 decimals; otherwise it is 0.
                    if (_Controller.PressureType == PressureType.Vacuum)
                    {
                        zeroValue = (float)PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                        zeroValue = (float)Math.Round(zeroValue, _Controller.Decimals);
                    }

                    // Outside the limits, only an exact match with the zero point goes on.
                    if (value != zeroValue && (value < _Controller.SetpointLower || value > _Controller.SetpointUpper))
                    {
                        ISusi.BeepError();
                        entryFlag = false;
                        return;
                    }

                    // The target is set before venting as well, so the navigation text shows the
                    // zero point.
                    if (!_Controller.SetTargetPressure(value))
                    {
                        ISusi.BeepError();
                        entryFlag = false;
                        return;
                    }

                    btnPressureNavi.TextRight = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);

                    if (value == zeroValue)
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

        private void btnSteppingSize_Click(object sender, EventArgs e)
        {
            INumericBox frmNumericBox = new INumericBox();

            frmNumericBox.Value = 0;

            // The lower bound is one display step: 1 with no decimals, otherwise 10 to the power
            // of minus the decimals, for example 0.001 with 3. The upper bound is the setpoint
            // span, for example 60 for a range of 0 to 60.
            if (_Controller.Decimals == 0)
            {
                frmNumericBox.Lower = 1;
            }
            else
            {
                frmNumericBox.Lower = Math.Round(Math.Pow(0.1, _Controller.Decimals), _Controller.Decimals);
            }
            frmNumericBox.Upper = Math.Round(_Controller.SetpointUpper - _Controller.SetpointLower, _Controller.Decimals);
            frmNumericBox.Title = string.Format("{2} ({0} ~ {1})", frmNumericBox.Lower, frmNumericBox.Upper, BradaTia.Resources.Manager.GetString("Dalrafen_Setup_Control_SteppingSize"));

            if (frmNumericBox.ShowDialog() == DialogResult.OK)
            {
                stepSize = (float)frmNumericBox.Value;
                btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals + "}", stepSize);

                // Stored converted back to kPa, the way the constructor and the unit handler read
                // it, so the step keeps its physical size when the unit changes.
                profile.SetValue("Pressure", "SteppingSize", PressureUnits.ConverttoKPa(stepSize, _Controller.PressureUnit));
            }

            frmNumericBox.Dispose();
            this.Refresh();
        }

        private void btnPressureZero_Click(object sender, EventArgs e)
        {
            // The zeroing form lives in Dalrafen.exe beside this app and is loaded by reflection. A
            // missing file or type ends in the message box below.
            string DalrafenPath = string.Format(@"{0}\{1}", ApplicationEx.StartupPath, "Dalrafen.exe");

            try
            {
                Assembly obj = Assembly.LoadFrom(DalrafenPath);
                Form form = (Form)obj.CreateInstance("Dalrafen.UI.Setup.Zeroing");

                form.ShowDialog();
                form.Dispose();
            }
            catch (Exception ex)
            {
                IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Close Button

        private void ExitButton_Click(object sender, EventArgs e)
        {
            // Clears the state and closes the screen.
            ExitHartApp(true);

        }

        private void HartServiceButton_Click(object sender, EventArgs e)
        {
            IntoServiceUI(sender);
        }

        private void HartSetupButton_Click(object sender, EventArgs e)
        {
            IntoSetupUI(sender);
        }

        #endregion

        #region Close Button

        private void ControlSetupButton_Click(object sender, EventArgs e)
        {
            // Loads the control setup form from Dalrafen.exe the same way as the zeroing form; any
            // failure shows the exception's message.
            string DalrafenPath = string.Format(@"{0}\{1}", ApplicationEx.StartupPath, "Dalrafen.exe");

            try
            {
                Assembly obj = Assembly.LoadFrom(DalrafenPath);
                Form form = (Form)obj.CreateInstance("Dalrafen.UI.Setup.ControlSetup");

                form.ShowDialog();
                form.Dispose();
               
            }
            catch (Exception ex)
            {
                IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion
    }
}
