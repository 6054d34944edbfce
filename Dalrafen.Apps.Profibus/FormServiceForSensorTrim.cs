/*
 * Binds a PROFIBUS PA device parameter to the shared pressure controller so a displayed device
 * value can be trimmed against a generated pressure. The device's unit, control range and control
 * value are read (from cache or over the bus) and mapped onto the controller's unit, setpoint
 * limits and target. Controller events update the pressure button, background reads fill the
 * parameter button, and numeric pad entries are written to the submit parameter. Load subscribes
 * the controller events and snapshots the controller's target and unit, Closing unsubscribes, and
 * Close restores the snapshot. Activated queues the background reads and Deactivate clears them.
 */
using System.ComponentModel;
using BradaTia.Advantech;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Common;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using BradaTia.Resources;
using BradaTia.Windows.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrafen.Apps.Profibus
{
    public partial class FormServiceForSensorTrim : Form
    {
        /// <summary>
        /// The single shared instance, created or reused by GetInstance and released by FreeMemory.
        /// </summary>
        static FormServiceForSensorTrim entity = null;

        /// <summary>
        /// May be null; when it is, nothing is read from or written to the device, and the
        /// controller leaves control mode.
        /// </summary>
        private MethodNodeInfo nodeInfo;

        /// <summary>
        /// The shared controller instance: this form changes its unit, target and mode, and
        /// outlives the form, which is why its events are unsubscribed on Closing.
        /// </summary>
        private Controller _Controller = Controller.Entity;
        /// <summary>
        /// Setpoint range in the controller's current unit, computed by
        /// InitializePVUnitAndUpdateControllerUnit and used as the bounds of the setpoint dialog.
        /// They are left unchanged when no device unit was obtained, so they may still be 0.
        /// </summary>
        double controlLRV = 0;
        double controlURV = 0;

        /// <summary>
        /// Controller target and unit as they were on Load; btnClose_Click puts them back.
        /// </summary>
        float oldTargetPressure = 0;
        PressureUnit oldPressureUnit = null;

        /// <summary>
        /// Private so that instances come only through GetInstance. The pad's Enter handler is
        /// attached here, once per instance.
        /// </summary>
        private FormServiceForSensorTrim(string title, MethodNodeInfo nodeInfo)
        {
            InitializeComponent();
            this.ucNumericPad1.OnPadEnter += new OnPadEnterEventHandler(ucNumericPad1_OnEnter);
            lblTitle.Text = title;
            this.nodeInfo = nodeInfo;

            // Rectangles are in pixels inside the 405x160 button: label at the top, large value
            // below, unit in between.
            this.btnPV.TextBounds = new Rectangle(15, 5, 300, 25);
            this.btnPV.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnPV.ValueAlignment = StringAlignment.Near;
            this.btnPV.ValueColor = Color.Chocolate;
            this.btnPV.ValueFont = new Font(this.btnPV.Font.Name, 40f);
            this.btnPV.UnitBounds = new Rectangle(100, 30, 220, 25);
            this.btnPV.UnitFont = new Font(this.btnPV.Font.Name, 16f);
            this.btnPV.Enabled = true;
            // Opens the unit selection, which acts only when the shown parameter's unit is an
            // enumerator.
            this.btnPV.Click += new EventHandler(btnPV_Click);

            //InternalPressure
            this.btnPressure.Text = uProfibusApp.GetProfibusString("Pressure");
            // Shows the controller's live pressure as its value and the target with unit as its
            // text; its click, wired by the designer, opens the setpoint dialog.
            this.btnPressure.TextBounds = new Rectangle(15, 5, 300, 25);
            this.btnPressure.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnPressure.ValueAlignment = StringAlignment.Near;
            this.btnPressure.ValueFont = new Font(this.btnPressure.Font.Name, 40f);
            this.btnPressure.ValueColor = Color.Chocolate;
            this.btnPressure.UnitBounds = new Rectangle(100, 30, 220, 25);
            this.btnPressure.UnitFont = new Font(this.btnPressure.Font.Name, 16f);
        }

        /// <summary>
        /// The first call builds the form; later calls reuse it and only swap title and node. The
        /// parameter button is rebound on every call, so a null node or a null ShowParam clears its
        /// parameter, while the label is only replaced when ShowParam exists.
        /// </summary>
        public static FormServiceForSensorTrim GetInstance(string title, MethodNodeInfo nodeInfo)
        {
            if (entity == null)
                entity = new FormServiceForSensorTrim(title, nodeInfo);
            else
            {
                entity.lblTitle.Text = title;
                entity.nodeInfo = nodeInfo;
            }

            if (entity.nodeInfo != null)
            {
                if (entity.nodeInfo.ShowParam != null)
                    entity.btnPV.Text = uProfibusApp.GetProfibusDDLabel(entity.nodeInfo.ShowParam.Label);

                entity.btnPV.Parameter = entity.nodeInfo.ShowParam;
            }
            else
            {
                entity.btnPV.Parameter = null;
            }

            return entity;
        }

        /// <summary>
        /// Disposing and nulling means the next GetInstance builds a fresh form.
        /// </summary>
        public static void FreeMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }
        }

        /// <summary>
        /// Clears the displayed values, subscribes seven controller events, snapshots the
        /// controller state, then maps units and pushes the device's control value as target.
        /// </summary>
        private void FormServiceForSensorTrim_Load(object sender, EventArgs e)
        {
            this.btnPV.Value = string.Empty;
            this.ucNumericPad1.Text = string.Empty;

            this._Controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            this._Controller.OnPressureUnitChanged += new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            this._Controller.OnTargetPressureChanged += new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            this._Controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            this._Controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
            this._Controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            this._Controller.OnOverpressureChanged += new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged);

            // Taken before the call below, because that call may change the controller's unit and
            // target.
            this.oldTargetPressure = this._Controller.TargetPressure;
            this.oldPressureUnit = this._Controller.PressureUnit;

            InitializePVUnitAndUpdateControllerUnit(true);
        }

        /// <summary>
        /// Each device value is taken from the cache when it is good, or read from the device
        /// otherwise. The unit then picks one of three paths: a unit with a direct controller
        /// equivalent switches the controller to it and uses the controller's full setpoint range;
        /// a unit with a known conversion maps the device range and value into the controller's
        /// unit via kPa; any other unit keeps the controller's range, hides Fetch and stops
        /// control. The flag decides whether the control value may also become the controller's
        /// target.
        /// </summary>
        void InitializePVUnitAndUpdateControllerUnit(bool isSetTargetPressure)
        {
            // Marker for no unit obtained: it stays set when node, ShowParam or unit parameter is
            // missing, when the read fails or when an exception occurs, and then the whole mapping
            // block is skipped.
            ushort dalrafenPressureUnit = 0xffff;
            int controllerPressureUnit;
            bool isUpdatedControllerParam = false;

            // Values that cannot be read stay NaN; NaN fails every comparison, so the range check
            // below never accepts it as a target.
            double ctrlValue = double.NaN;
            double controlLRVByDD = double.NaN;
            double controlURVByDD = double.NaN;

            PAError error;
            PAPressureUnit dd_PressureUnit;

            if (this.nodeInfo != null && this.nodeInfo.ShowParam != null && this.nodeInfo.ShowParam.UnitParam != null)
            {
                // Any exception in the reads or conversions is swallowed; values read before it
                // keep their result, the rest stay at their defaults.
                try
                {
                    if (!this.nodeInfo.ShowParam.UnitParam.IsGood)
                    {
                        // A value that is not yet good is read from the device; on error the
                        // default is kept.
                        error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(this.nodeInfo.ShowParam.UnitParam);
                        if (PAError.IsNullOrNoError(error))
                            dalrafenPressureUnit = Convert.ToUInt16(this.nodeInfo.ShowParam.UnitParam.GetValue());
                    }
                    else
                        dalrafenPressureUnit = Convert.ToUInt16(this.nodeInfo.ShowParam.UnitParam.GetValue());

                    if (this.nodeInfo.ControlURVParam != null)
                    {
                        if (!this.nodeInfo.ControlURVParam.IsGood)
                        {
                            error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(this.nodeInfo.ControlURVParam);
                            if (PAError.IsNullOrNoError(error))
                                controlURVByDD = Convert.ToSingle(this.nodeInfo.ControlURVParam.GetValue());
                        }
                        else
                            controlURVByDD = Convert.ToSingle(this.nodeInfo.ControlURVParam.GetValue());
                    }

                    if (this.nodeInfo.ControlLRVParam != null)
                    {
                        if (!this.nodeInfo.ControlLRVParam.IsGood)
                        {
                            error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(this.nodeInfo.ControlLRVParam);
                            if (PAError.IsNullOrNoError(error))
                                controlLRVByDD = Convert.ToSingle(this.nodeInfo.ControlLRVParam.GetValue());
                        }
                        else
                            controlLRVByDD = Convert.ToSingle(this.nodeInfo.ControlLRVParam.GetValue());
                    }

                    if (this.nodeInfo.ControlParam != null)
                    {
                        if (!this.nodeInfo.ControlParam.IsGood)
                        {
                            error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(this.nodeInfo.ControlParam);
                            if (PAError.IsNullOrNoError(error))
                                ctrlValue = Convert.ToSingle(this.nodeInfo.ControlParam.GetValue());
                        }
                        else
                            ctrlValue = Convert.ToSingle(this.nodeInfo.ControlParam.GetValue());
                    }
                }
                catch { }
            }
            else
            {
                // Without a unit parameter there is nothing to map, so any running control is
                // stopped.
                if (this._Controller.Status == ControlStatus.Control)
                    this._Controller.SetMeasure();
            }
            if (dalrafenPressureUnit != 0xffff)
            {
                if (PressureUnitMap.GetDalrafenPressureUnitId(dalrafenPressureUnit, out controllerPressureUnit))
                {
                    // Here the device unit is also the controller's unit, so the device control
                    // value is used without conversion.
                    isUpdatedControllerParam = true;

                    this._Controller.PressureUnit = PressureUnits.GetUnitByGuid(controllerPressureUnit);

                    // Read after the unit assignment above.
                    this.controlLRV = this._Controller.SetpointLower;
                    this.controlURV = this._Controller.SetpointUpper;
                }
                else
                {
                    // The unit has no direct controller equivalent but a conversion to kPa.
                    dd_PressureUnit = PAPressureUnit.GetUnitById(dalrafenPressureUnit);
                    if (dd_PressureUnit != null)
                    {
                        isUpdatedControllerParam = true;

                        // For example, if the device URV converts to 200 kPa and the controller
                        // uses kPa, controlURV becomes 200; with a controller upper limit of 150,
                        // the clamp below lowers it to 150.
                        controlLRVByDD = dd_PressureUnit.ConvertTokPa(controlLRVByDD);
                        controlURVByDD = dd_PressureUnit.ConvertTokPa(controlURVByDD);

                        this.controlLRV = PressureUnits.Convert(controlLRVByDD, PressureUnits.kPa, this._Controller.PressureUnit);
                        this.controlURV = PressureUnits.Convert(controlURVByDD, PressureUnits.kPa, this._Controller.PressureUnit);

                        // Clamping keeps the setpoint dialog within what the controller accepts.
                        if (this.controlLRV < this._Controller.SetpointLower)
                            this.controlLRV = this._Controller.SetpointLower;
                        if (this.controlURV > this._Controller.SetpointUpper)
                            this.controlURV = this._Controller.SetpointUpper;

                        // The control value goes through the same kPa step so that it can be
                        // compared with the converted range.
                        ctrlValue = (float)PressureUnits.Convert(dd_PressureUnit.ConvertTokPa(ctrlValue), PressureUnits.kPa, this._Controller.PressureUnit);
                    }
                    else
                    {
                        isUpdatedControllerParam = false;

                        // Unknown unit: the controller's own limits remain the range.
                        this.controlLRV = this._Controller.SetpointLower;
                        this.controlURV = this._Controller.SetpointUpper;
                    }
                }
            }

            if (isUpdatedControllerParam)
            {
                // Rounding to the controller's decimals happens before the range check, so with
                // Decimals 2 a URV of 100.004 and a value of 100.001 both become 100.00 and the
                // value passes.
                this.controlLRV = Math.Round(this.controlLRV, this._Controller.Decimals);
                this.controlURV = Math.Round(this.controlURV, this._Controller.Decimals);
                ctrlValue = Math.Round(ctrlValue, this._Controller.Decimals);

                // Only the Load path passes true; after a unit edit the range is recomputed but
                // the target is not pushed. Out-of-range or NaN values leave the controller's
                // target as it is.
                if (isSetTargetPressure && ctrlValue >= this.controlLRV && ctrlValue <= this.controlURV)
                {
                    // Short-circuit: control starts only if the target was accepted.
                    if (!this._Controller.SetTargetPressure((float)ctrlValue) ||
                    !this._Controller.SetControl())
                    {
                    }
                }

                // Fetch copies the controller pressure into the pad for writing, so it is offered
                // only when the units could be matched.
                this.btnFetch.Visible = true;
            }
            else
            {
                this.btnFetch.Visible = false;

                if (this._Controller.Status == ControlStatus.Control)
                    this._Controller.SetMeasure();
            }

            this.btnPressure.Unit = this._Controller.PressureUnitName;
            // With Decimals 3 the format becomes "{0:F3} {1}", so a target of 12.5 shows as 12.500
            // followed by the unit name.
            this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);

            // The handlers are called directly because the events fire only on change;
            // overpressure takes precedence over the stable colour.
            _Controller_OnControllingStatusChanged(_Controller, _Controller.Status);

            if (this._Controller.IsOverpressure)
            {
                _Controller_OnPressureOverrangeChanged(_Controller, _Controller.IsOverpressure);
            }
            else
            {
                _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
            }
        }

        void _Controller_OnPressureUnitChanged(Controller sender, PressureUnit value)
        {
            // Controller events can arrive off the UI thread, so they are marshalled with Invoke.
            // An InvalidOperationException is swallowed when the form is already disposed or has
            // no handle (Mono drops it as the dialog closes).
            if (InvokeRequired)
            {
                try { Invoke(new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // A unit change also rewrites the target text in the new unit.
                this.btnPressure.Unit = this._Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (InvokeRequired)
            {
                try { Invoke(new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // The button shows the controller's PressureT property rather than the event
                // argument.
                this.btnPressure.Value = this._Controller.PressureT;
            }
        }

        void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (InvokeRequired)
            {
                try { Invoke(new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Reformatted with the current decimals and unit name on every target change.
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (InvokeRequired)
            {
                try { Invoke(new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged), sender, status); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // At most one mode button is highlighted; any other status highlights none.
                this.btnMeasure.Focused = status == ControlStatus.Measure;
                this.btnControl.Focused = status == ControlStatus.Control;
                this.btnVent.Focused = status == ControlStatus.Vent;
            }
        }

        void _Controller_OnPressureOverrangeChanged(Controller sender, bool isOverrange)
        {
            if (InvokeRequired)
            {
                try { Invoke(new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged), sender, isOverrange); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Red while over range; otherwise the neutral colour, which also removes a stable
                // green.
                this.btnPressure.ValueColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }

        void _Controller_OnPressureModuleChanged(Controller sender, PressureModule module)
        {
            ISusi.Beep();
            if (InvokeRequired)
            {
                try { Invoke(new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged), sender, module); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Unit and decimals may change with the module, so both unit and target text are
                // refreshed.
                this.btnPressure.Unit = this._Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (InvokeRequired)
            {
                try { Invoke(new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged), sender, stabled); }
                catch (InvalidOperationException) { }
            }
            else
            {
                if (stabled)
                {
                    // Audible only when pressure becomes stable, not when it leaves stability.
                    ISusi.Beep();
                }
                // Shares ValueColor with the overrange handler, so the last of the two events sets
                // the colour.
                this.btnPressure.ValueColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }

        /// <summary>
        /// Control is stopped before the Load snapshot of unit and target is put back. The node's
        /// exit process runs next, and setting DialogResult then closes the form when it was shown
        /// with ShowDialog, which raises Closing.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_Controller.Status == ControlStatus.Control)
                _Controller.SetMeasure();

            _Controller.PressureUnit = oldPressureUnit;
            _Controller.SetTargetPressure(oldTargetPressure);

            if (nodeInfo != null)
            {
                nodeInfo.DoExitProcess();
            }

            DialogResult = DialogResult.Cancel;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Send does the same as pressing Enter on the pad.
            ucNumericPad1_OnEnter(sender, e);
        }

        /// <summary>
        /// An unparsable entry (NaN) beeps and marks the pad. Otherwise the value is written to the
        /// submit parameter through the waiting dialog; an Abort carrying a result shows either the
        /// PA error text or the exception message and marks the pad. The text is selected at the
        /// end in every case so that the next entry overwrites it.
        /// </summary>
        void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            double newValue;
            DialogResult dlgResult;
            PAError result;

            if (double.IsNaN(ucNumericPad1.Value))
            {
                // Beep.
                ISusi.BeepError();

                ucNumericPad1.SetError();
            }
            else
            {
                newValue = ucNumericPad1.Value;
                // Without a node or submit parameter, or with a structured one, nothing is
                // written.
                if (this.nodeInfo != null && this.nodeInfo.SubmitParam != null && !(this.nodeInfo.SubmitParam is StructParam))
                {
                    dlgResult = FormWaiting.Entity.ShowWritingDialog(this.nodeInfo.SubmitParam, newValue);
                    if (dlgResult == DialogResult.Abort && FormWaiting.Result != null)
                    {
                        result = FormWaiting.Result as PAError;
                        if (result != null)
                        {
                            IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(result), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            Exception catchedEx = FormWaiting.Result as Exception;
                            if (catchedEx != null)
                            {
                                IMessageBox.Show(catchedEx.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        ucNumericPad1.SetError();
                        ucNumericPad1.SetTextSelected();
                    }
                    // Brings this form back to the front after the waiting dialog.
                    Activate();
                }
            }
            ucNumericPad1.SetTextSelected();
        }

        /// <summary>
        /// Called for each queued work item and may run off the UI thread, which is why the text
        /// update goes through SetItemButtonValueText. The result starts as Uncertain and becomes
        /// Failure only when an exception is raised.
        /// </summary>
        public void GetValuesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            workResult = AsyncWorkResult.Uncertain;
            if (work == null)
                return;

            Param param = work.Parameter;
            if (param == null)
                return;

            ucParamItemButton btn = work.UserData as ucParamItemButton;
            // Buttons used as plain parameter items are not updated here.
            if (btn == null || btn.Usage == ucParamItemButton.NodeUsage.Param)
                return;
            // Type 0 targets the button's value, type 1 its unit; the text starts as the button's
            // placeholder.
            int type = 0;
            string str = ucParamItemButton.defaultValue;
            Color itemBtnValueColor = Color.Empty;

            try
            {
                if (param == btn.Parameter)
                {
                    type = 0;

                    // Dynamic values are shown in chocolate, writable ones in white; others keep
                    // their colour.
                    if (param.Storeage == StoreClass.D)
                        itemBtnValueColor = Color.Chocolate;
                    else if (param.IsCanWrite)
                        itemBtnValueColor = Color.White;
                    else
                        itemBtnValueColor = btn.ValueColor;
                }
                else if (param == btn.Parameter.UnitParam)
                {
                    type = 1;
                    itemBtnValueColor = btn.UnitColor;
                }

                // A cached value is used only when it is good and not dynamic, so dynamic values
                // are read again each time the work runs; a failed read keeps the placeholder.
                if (param.IsGood && param.Storeage != StoreClass.D)
                    str = param.ToString();
                else
                {
                    PAError error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(param);
                    if (PAError.IsNullOrNoError(error))
                    {
                        str = param.ToString();
                    }
                }
            }
            catch
            {
                // The finally block still applies this red colour and the placeholder text.
                workResult = AsyncWorkResult.Failure;
                itemBtnValueColor = Color.Red;
            }
            finally
            {
                if (type == 0)
                    btn.ValueColor = itemBtnValueColor;
                else if (type == 1)
                    btn.UnitColor = itemBtnValueColor;
                this.SetItemButtonValueText(btn, type, str);
            }
        }
        /// <summary>
        /// Matches SetItemButtonValueText so it can be passed to Invoke.
        /// </summary>
        delegate void SetItemButtonValueTextCallback(ucParamItemButton btn, int type, string text);
        void SetItemButtonValueText(ucParamItemButton btn, int type, string text)
        {
            if (btn == null)
                return;

            //判断该调用控件的(thet)创建句柄是否是在另外一个线程
            if (btn.InvokeRequired)
            {
                //定义一个Invoke,是为了这个方法传参数.
                SetItemButtonValueTextCallback d = new SetItemButtonValueTextCallback(this.SetItemButtonValueText);
                // Runs this method again on the UI thread, where InvokeRequired is false and the
                // text is applied.
                this.Invoke(d, btn, type, text);
            }
            else
            {
                if (type == 1) btn.Unit = text;
                else btn.Value = text;
            }
        }

        #region Events

        /// <summary>
        /// Acts only on a button whose parameter has an enumerator unit. Pending background reads
        /// are dropped before the selection dialog opens. After OK a waiting box is shown, DoEvents
        /// lets it paint, and units and range are recomputed without pushing a new target.
        /// </summary>
        private void btnPV_Click(object sender, EventArgs e)
        {
            ucParamItemButton btn = sender as ucParamItemButton;
            if (btn == null)
                return;
            if (btn.Parameter == null || btn.Parameter.UnitParam == null)
                return;
            if (!(btn.Parameter.UnitParam is EnumeratorParam))
                return;

            AsyncWorker.Entity.Clear();

            FormEditForEnumerator dlgForEnumerator = new FormEditForEnumerator(uProfibusApp.GetProfibusDDLabel(btn.Parameter.UnitParam.Label), (EnumeratorParam)btn.Parameter.UnitParam, true);
            if (dlgForEnumerator.ShowDialog() == DialogResult.OK)
            {
                ISplashingBox.ShowBox(this, Manager.GetString("Dalrafen_Apps_Profibus_Waiting"));
                System.Windows.Forms.Application.DoEvents();
                this.InitializePVUnitAndUpdateControllerUnit(false);
                ISplashingBox.CloseBox();
            }
            dlgForEnumerator.Dispose();
        }

        /// <summary>
        /// Queues a read of the unit (when present) and then of the shown value, both delivered to
        /// btnPV through GetValuesCallBack.
        /// </summary>
        private void FormServiceForSensorTrim_Activated(object sender, EventArgs e)
        {
            if (this.nodeInfo != null && this.nodeInfo.ShowParam != null)
            {
                if (this.nodeInfo.ShowParam.UnitParam != null)
                {
                    AsyncWork work1 = new AsyncWork(this.nodeInfo.ShowParam.UnitParam, new AsyncWorkCallBack(GetValuesCallBack), 1, btnPV);
                    AsyncWorker.Entity.AddAsyncWork(work1);
                }

                AsyncWork work = new AsyncWork(this.nodeInfo.ShowParam, new AsyncWorkCallBack(GetValuesCallBack), -1, btnPV);
                AsyncWorker.Entity.AddAsyncWork(work);
            }
        }

        private void FormServiceForSensorTrim_Deactivate(object sender, EventArgs e)
        {
            // Stops queued reads while another window is in front.
            AsyncWorker.Entity.Clear();
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            // Copies the displayed controller pressure into the pad, selected so that it can be
            // edited or sent.
            this.ucNumericPad1.Text = this.btnPressure.Value.Trim();
            this.ucNumericPad1.SetTextSelected();
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            // SetMeasure reports failure by returning false, answered with an error beep.
            if (!_Controller.SetMeasure())
            {
                // Beep.
                ISusi.BeepError();
            }
        }

        private void btnVent_Click(object sender, EventArgs e)
        {
            if (!_Controller.Vent())
            {
                // Beep.
                ISusi.BeepError();
            }
        }

        private void btnControl_Click(object sender, EventArgs e)
        {
            // Re-applies the current target before entering control; control is not attempted if
            // the target is refused.
            if (!_Controller.SetTargetPressure(_Controller.TargetPressure)
                || !_Controller.SetControl())
            {
                // Beep.
                ISusi.BeepError();
            }
        }

        /// <summary>
        /// The limits come from controlLRV and controlURV rounded to the controller's decimals; the
        /// title shows them with up to four decimals, for example limits 0 and 150 give "(0 to
        /// 150)" after the setpoint label, followed by the unit name. An accepted value becomes the
        /// target and starts control.
        /// </summary>
        private void btnSetPressure_Click(object sender, EventArgs e)
        {
            INumericBox dlg = new INumericBox();
            dlg.Value = 0;
            dlg.Lower = Math.Round(this.controlLRV, this._Controller.Decimals);
            dlg.Upper = Math.Round(this.controlURV, this._Controller.Decimals);
            dlg.Title = string.Format("{3} ({0:0.####} to {1:0.####}){2}", dlg.Lower, dlg.Upper, this._Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));               
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                float newValue = (float)dlg.Value;
                if (!_Controller.SetTargetPressure(newValue) || !_Controller.SetControl())
                {
                    // Beep.
                    ISusi.BeepError();
                }
            }
            dlg.Dispose();
            // Repaints the form after the dialog has closed.
            this.Refresh();
        }

        /// <summary>
        /// Removes the same seven handlers added on Load, so the controller stops calling into this
        /// form once it closes.
        /// </summary>
        private void FormServiceForSensorTrim_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this._Controller.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            this._Controller.OnPressureUnitChanged -= new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            this._Controller.OnTargetPressureChanged -= new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            this._Controller.OnPressureStabledChanged -= new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            this._Controller.OnControllingModuleChanged -= new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
            this._Controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            this._Controller.OnOverpressureChanged -= new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged);
        }

        #endregion
    }
}
