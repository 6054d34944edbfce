/*
 * A single reusable dialog that writes a value from a numeric pad to a HART device property, while
 * it drives the shared pressure controller inside a setpoint range taken from the device's sensor
 * limits. GetInstance creates or reuses the form. Load subscribes to controller and multimeter
 * events and runs InitializePVUnitAndUpdateControllerUnit, which sets the controller unit and the
 * range and can start controlling. Activated queues PV and unit reads on AsyncHartWorker, and
 * GetProcessValueText feeds the results back through SetBtnText. Deactivate empties that queue,
 * and Closing removes the event handlers that Load added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BradaTia.FieldBus.HART;
using BradaTia.Windows.Forms;
using System.Reflection;
using System.Xml;
using BradaTia.Instrument.Controllers;

namespace Dalrafen.Apps.HART
{
    public partial class FormServiceForReRange : Form
    {
        /// <summary>
        /// This is the shared controller instance, so changes made here to its unit, target and
        /// mode act on the one object every user of Controller.Entity sees.
        /// </summary>
        private Controller _Controller = Controller.Entity;
        /// <summary>
        /// GetInstance returns this cached form, and ClearMemory disposes it and resets it.
        /// </summary>
        private static FormServiceForReRange entity = null;
        /// <summary>
        /// This is the device property written by ucNumericPad1_OnEnter; its type picks the float,
        /// uint or byte conversion of the pad value.
        /// </summary>
        private PropertyInfo sendProperty = null;
        /// <summary>
        /// These are looked up on the online device's runtime type; GetProcessValueText compares
        /// them by reference to decide whether a read result goes to the value text or the appendix
        /// text.
        /// </summary>
        private PropertyInfo pvProperty = null;
        private PropertyInfo pvUnitProperty = null;

        /// <summary>
        /// The caller gives this in the device's PV unit. InitializePVUnitAndUpdateControllerUnit
        /// overwrites it with a converted and rounded value.
        /// </summary>
        private float defalutTargetPressureValue = 0F;
        /// <summary>
        /// This is the allowed setpoint range in the controller's current unit. It bounds the
        /// INumericBox in btnSetPressure_Click and gates the automatic target.
        /// </summary>
        private double controlLRV = 0;
        private double controlURV = 0;

        /// <summary>
        /// The first call builds the form. Later calls only replace the title, the send property
        /// and the default target, so the constructor's reflection lookups and control layout run
        /// once per instance.
        /// </summary>
        public static FormServiceForReRange GetInstance(string title, PropertyInfo sendProp, float defaultTargetPressureValue)
        {
            if (entity == null)
                entity = new FormServiceForReRange(title, sendProp, defaultTargetPressureValue);
            else
            {
                entity.lblTitle.Text = title;
                entity.sendProperty = sendProp;
                entity.defalutTargetPressureValue = defaultTargetPressureValue;
            }
            return entity;
        }

        /// <summary>
        /// When no instance exists, this does nothing. Otherwise the next GetInstance builds a new
        /// form.
        /// </summary>
        public static void ClearMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }
        }


        /// <summary>
        /// The constructor is private, so forms are created only through GetInstance.
        /// </summary>
        private FormServiceForReRange(string title, PropertyInfo sendProp, float defaultTargetPressureValue)
        {
            InitializeComponent();
            // Both the pad's Enter and btnSend end in ucNumericPad1_OnEnter.
            ucNumericPad1.OnPadEnter += new OnPadEnterEventHandler(ucNumericPad1_OnEnter);
            this.lblTitle.Text = title;
            this.sendProperty = sendProp;
            this.defalutTargetPressureValue = defaultTargetPressureValue;

            PropertyInfo appendixPropInfo = null;
            // GetProperty returns null for a missing name. An exception from reaching the device
            // leaves pvProperty null, and a null pvProperty makes GetProcessValueText show
            // NoValueText on btnPV.
            try
            {
                pvUnitProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PVUnit");
                this.pvProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PV");
                appendixPropInfo = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PVUnitCode");
            }
            catch
            {
                this.pvProperty = null;
            }

            // The appendix shows the PV unit code, and btnPV_Click uses AppendixProperty to find
            // which enumeration to edit.
            btnPV.Property = this.pvProperty;
            btnPV.AppendixProperty = appendixPropInfo;
            btnPV.Text = uHARTApp.GetHartString("Dalrafen_Apps_HART_PV");
            // These are pixel rectangles inside the 405x96 button: the caption at the top, the
            // large value below it and the appendix to the right of the caption.
            btnPV.TextBounds = new Rectangle(15, 5, 200, 25);
            btnPV.ValueBounds = new Rectangle(15, 40, 280, 45);
            btnPV.ValueAlignment = StringAlignment.Center;
            btnPV.ValueColor = Color.Chocolate;
            btnPV.ValueFont = new Font(btnPV.Font.Name, 32, FontStyle.Regular);
            btnPV.AppendixBounds = new Rectangle(150, 15, 180, 25);
            btnPV.AppendixFont = new Font(btnPV.Font.Name, 16, FontStyle.Regular);
            btnPV.Enabled = true;

            // btnCurrent has no Property, so its value comes only from multimeter events.
            btnCurrent.Text = uHARTApp.GetHartString("Dalrafen_Apps_HART_LoopCurrent");
            btnCurrent.TextBounds = new Rectangle(15, 5, 200, 25);
            btnCurrent.ValueBounds = new Rectangle(15, 40, 280, 45);
            btnCurrent.ValueAlignment = StringAlignment.Center;
            btnCurrent.ValueColor = Color.Chocolate;
            btnCurrent.ValueFont = new Font(btnPV.Font.Name, 32, FontStyle.Regular);
            btnCurrent.AppendixBounds = new Rectangle(220, 15, 110, 25);
            btnCurrent.AppendixFont = new Font(btnPV.Font.Name, 16, FontStyle.Regular);
            btnCurrent.AppendixText = "mA";
            btnPV.Enabled = true;

            btnPV.Click += new EventHandler(btnPV_Click);

            // The designer wires btnPressure's Click to btnSetPressure_Click. Its Text holds the
            // target and its AppendixText holds the unit, and both are refreshed by the controller
            // handlers.
            btnPressure.TextBounds = new Rectangle(15, 5, 300, 25);
            btnPressure.ValueBounds = new Rectangle(15, 55, 280, 45);
            btnPressure.ValueAlignment = StringAlignment.Center;
            btnPressure.ValueFont = new Font(btnPressure.Font.Name, 32, FontStyle.Regular);
            btnPressure.ValueColor = Color.Chocolate;
            btnPressure.AppendixBounds = new Rectangle(100, 25, 230, 25);
            btnPressure.AppendixFont = new Font(btnPressure.Font.Name, 16, FontStyle.Regular);
        }

        /// <summary>
        /// Stale PV and pad text from an earlier showing of the reused form are cleared first.
        /// Closing removes each subscription with a new delegate of the same target and method,
        /// which C# treats as equal.
        /// </summary>
        private void FormServiceForReRange_Load(object sender, EventArgs e)
        {
            btnPV.ValueText = string.Empty;
            this.ucNumericPad1.Text = string.Empty;

            this._Controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            this._Controller.OnPressureUnitChanged += new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            this._Controller.OnTargetPressureChanged += new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            this._Controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            this._Controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
            this._Controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            this._Controller.OnOverpressureChanged += new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged);


            BradaTia.Instrument.Multimeters.Multimeter.Entity.OnMeasuringValueChanged += new BradaTia.Instrument.Multimeters.OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);

            // Passing true lets the default target be applied and controlling start.
            InitializePVUnitAndUpdateControllerUnit(true);
        }

        /// <summary>
        /// The sensor limits are converted into the controller unit and clamped to the controller's
        /// setpoint limits. The controller is then switched to the PV unit when it can be mapped.
        /// For example, sensor limits of 0 to 200 kPa and a controller in bar give 0 to 2 bar. A PV
        /// unit mapping to psi makes that 0 to 29.0075 psi, which rounds to 0 to 29.01 when
        /// Decimals is 2.
        /// </summary>
        private void InitializePVUnitAndUpdateControllerUnit(bool isSetTargetPressure)
        {
            int id;
            byte pvUnitCode = byte.MaxValue;
            bool isSignalUnitAvaiable = false;

            int unitId;
            
            byte sensorUnitCode = byte.MaxValue;
            double sensorLRV = Double.NaN;
            double sensorURV = Double.NaN;

            BradaTia.Pressure.PressureUnit unit = null;

            try
            {
                pvUnitCode = uHARTApp.HartEntity.OnlineDevice.PVUnitCode;
                sensorUnitCode = uHARTApp.HartEntity.OnlineDevice.SensorUnitCode;
                sensorLRV = uHARTApp.HartEntity.OnlineDevice.SensorLowerLimit;
                sensorURV = uHARTApp.HartEntity.OnlineDevice.SensorUpperLimit;

                // A mapped sensor unit means the limits are used as they are, in that controller
                // unit.
                if (PressureUnitMap.GetDalrafenPressureUnitId(sensorUnitCode, out unitId))
                {
                    unit = BradaTia.Pressure.PressureUnits.GetUnitByGuid(unitId);
                }
                else
                {
                    // Otherwise the HART unit table converts the limits to kPa. When the code is
                    // unknown there too, the controller's own limits and unit are used, which
                    // makes the conversion below an identity.
                    BradaTia.FieldBus.HART.Common.Unit.HPressureUnit su = BradaTia.FieldBus.HART.Common.Unit.HPressureUnit.GetUnitByCode(sensorUnitCode);
                    if (su != null)
                    {
                        sensorLRV = su.ConvertTokPa(sensorLRV);
                        sensorURV = su.ConvertTokPa(sensorURV);
                        unit = BradaTia.Pressure.PressureUnits.kPa;
                    }
                    else
                    {
                        sensorLRV = _Controller.SetpointLower;
                        sensorURV = _Controller.SetpointUpper;
                        unit = _Controller.PressureUnit;
                    }
                }

                // Clamping keeps the range inside what the controller can set, whatever the sensor
                // reports.
                controlLRV = BradaTia.Pressure.PressureUnits.Convert(sensorLRV, unit, _Controller.PressureUnit);
                controlURV = BradaTia.Pressure.PressureUnits.Convert(sensorURV, unit, _Controller.PressureUnit);

                if (controlLRV < _Controller.SetpointLower) controlLRV = _Controller.SetpointLower;
                if (controlURV > _Controller.SetpointUpper) controlURV = _Controller.SetpointUpper;
            }
            catch
            {
                // Any failure while reading the device or converting falls back to the
                // controller's full setpoint range.
                controlLRV = _Controller.SetpointLower;
                controlURV = _Controller.SetpointUpper;
            }


            // The controller unit is switched to the PV unit, so typed and shown targets match the
            // device. The variable unit is reused to hold the old unit for converting the range.
            // The default target needs no conversion because it is already in the PV unit.
            if (PressureUnitMap.GetDalrafenPressureUnitId(pvUnitCode, out id))
            {
                isSignalUnitAvaiable = true;
                unit = _Controller.PressureUnit;
                _Controller.PressureUnit = BradaTia.Pressure.PressureUnits.GetUnitByGuid(id);
                controlLRV = BradaTia.Pressure.PressureUnits.Convert(controlLRV, unit, _Controller.PressureUnit);
                controlURV = BradaTia.Pressure.PressureUnits.Convert(controlURV, unit, _Controller.PressureUnit);
            }
            else
            {
                // When the PV unit is known only to the HART table, the controller unit is kept
                // and the default target is converted from the PV unit through kPa into it.
                BradaTia.FieldBus.HART.Common.Unit.HPressureUnit pu = BradaTia.FieldBus.HART.Common.Unit.HPressureUnit.GetUnitByCode(pvUnitCode);
                if (pu != null)
                {
                    isSignalUnitAvaiable = true;
                    defalutTargetPressureValue = (float)BradaTia.Pressure.PressureUnits.Convert(pu.ConvertTokPa(defalutTargetPressureValue), BradaTia.Pressure.PressureUnits.kPa, _Controller.PressureUnit);
                }
                else
                {
                    isSignalUnitAvaiable = false;
                }
            }

            if (isSignalUnitAvaiable)
            {
                // Rounding to the controller's decimals makes the range check and the dialog
                // bounds match the displayed precision.
                controlLRV = Math.Round(controlLRV, _Controller.Decimals);
                controlURV = Math.Round(controlURV, _Controller.Decimals);
                defalutTargetPressureValue = (float)Math.Round(defalutTargetPressureValue, _Controller.Decimals);

                // The target is set only when requested and in range. For example, with a range of
                // 0 to 29.01 and a default of 30, nothing is set.
                if (isSetTargetPressure && defalutTargetPressureValue >= controlLRV && defalutTargetPressureValue <= controlURV)
                {
                    // The || short-circuits, so SetControl runs only after SetTargetPressure
                    // returned true.
                    if (!_Controller.SetTargetPressure(defalutTargetPressureValue) ||
                        !_Controller.SetControl())
                    {
                    }
                }
                btnFetch.Visible = true;
            }
            else
            {
                // Without a usable PV unit, Fetch is hidden so PV text cannot be copied into the
                // pad, and a controlling controller is switched to measure.
                btnFetch.Visible = false;

                if (_Controller.Status == ControlStatus.Controlling)
                    _Controller.SetMeasure();
            }

            // The display is refreshed in a unit that may be new; for example, with Decimals 3 and
            // a target of 1.5, Text becomes "1.500 bar".
            btnPressure.AppendixText = _Controller.PressureUnitName;
            btnPressure.Text = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);

            // The events report only changes, so the handlers are called directly to match the
            // current state. Overpressure red is shown instead of the stability colour.
            _Controller_OnControllingStatusChanged(_Controller, _Controller.Status);

            if (_Controller.IsOverpressure)
            {
                _Controller_OnPressureOverrangeChanged(_Controller, _Controller.IsOverpressure);
            }
            else
            {
                _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
            }
        }

        /// <summary>
        /// Events can come from another thread, so the handler re-invokes itself on the UI thread.
        /// An InvalidOperationException is ignored when the form is disposed or has no handle
        /// (Mono drops it as the dialog closes) before the Invoke, here and in the controller
        /// handlers below.
        /// </summary>
        void _Multimeter_OnMeasuringValueChanged(BradaTia.Instrument.Multimeters.Multimeter sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    BradaTia.Instrument.Multimeters.OnMeasuringValueChangedEventHandler th = new BradaTia.Instrument.Multimeters.OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);
                    this.Invoke(th, new object[] { sender, value });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // The text comes from the multimeter's PVText, not from the float argument.
                btnCurrent.ValueText = BradaTia.Instrument.Multimeters.Multimeter.Entity.PVText;
            }
        }

        void _Controller_OnPressureUnitChanged(Controller sender, BradaTia.Pressure.PressureUnit value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureUnitChangedEventHandler th = new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
                    this.Invoke(th, new object[] { sender, value });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                this.btnPressure.AppendixText = _Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureValueChangedEventHandler th = new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
                    this.Invoke(th, new object[] { sender, value });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // The text comes from the controller's PressureT, not from the float argument.
                btnPressure.ValueText = _Controller.PressureT;
            }
        }

        void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnTargetPressureChangedEventHandler th = new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
                    this.Invoke(th, new object[] { sender, value });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                this.btnPressure.Text = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnControllingStatusChangedEventHandler th = new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
                    this.Invoke(th, new object[] { sender, status });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // At most one mode button is highlighted; any other status highlights none.
                this.btnMeasure.Focused = status == ControlStatus.Measuring;
                this.btnControl.Focused = status == ControlStatus.Controlling;
                this.btnVent.Focused = status == ControlStatus.Venting;
            }
        }

        void _Controller_OnPressureOverrangeChanged(Controller sender, bool isOverrange)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnOverpressureChangedEventHandler th = new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged);
                    this.Invoke(th, new object[] { sender, isOverrange });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Leaving overrange restores Chocolate, not the stable green, until the next
                // stability event.
                this.btnPressure.ValueColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }

        void _Controller_OnPressureModuleChanged(Controller sender, BradaTia.Instrument.PressureModules.PressureModule module)
        {
            // The beep comes before the thread check, so an event raised on another thread beeps
            // both in that call and in the invoked call.
            BradaTia.Advantech.ISusi.Beep();

            if (this.InvokeRequired)
            {
                try
                {
                    OnControllingModuleChangedEventHandler th = new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
                    this.Invoke(th, new object[] { sender, module });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                this.btnPressure.AppendixText = _Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    OnPressureStabledChangedEventHandler th = new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
                    this.Invoke(th, new object[] { sender, stabled });
                }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Only the change to stable beeps.
                if (stabled) BradaTia.Advantech.ISusi.Beep();
                this.btnPressure.ValueColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }

        /// <summary>
        /// Closing leaves the controller measuring instead of controlling, and setting DialogResult
        /// ends the modal dialog.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_Controller.Status == ControlStatus.Controlling)
                _Controller.SetMeasure();

            this.DialogResult = DialogResult.Cancel;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            ucNumericPad1_OnEnter(sender, e);
        }

        /// <summary>
        /// NaN is rejected with an error beep. Float is passed unchanged, while uint and byte casts
        /// drop the fraction, so 3.7 becomes 3. Any other property type sends null to
        /// ShowWritingDialog.
        /// </summary>
        private void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            if (!double.IsNaN(this.ucNumericPad1.Value))
            {
                double val = ucNumericPad1.Value;
                if (sendProperty != null)
                {
                    object sendValue = null;
                    if (sendProperty.PropertyType == typeof(float))
                    {
                        sendValue = (float)val;
                    }
                    else if (sendProperty.PropertyType == typeof(uint))
                    {
                        sendValue = (uint)val;
                    }
                    else if (sendProperty.PropertyType == typeof(byte))
                    {
                        sendValue = (byte)val;
                    }

                    // Abort means the write failed, and FormWaiting.Result carries the exception.
                    DialogResult result = FormWaiting.Entity.ShowWritingDialog(sendProperty, sendValue);
                    if (result == DialogResult.Abort)
                    {
                        Exception exp = FormWaiting.Result as Exception;
                        if (exp != null)
                        {
                            if (exp is BradaTia.FieldBus.HART.HartException)
                            {
                                BradaTia.FieldBus.HART.HartException hexp = (BradaTia.FieldBus.HART.HartException)exp;
                                // HART errors flagged as warnings are shown with the information
                                // icon, and other errors with the warning icon.
                                if (hexp.Error.IsWarning)
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hexp.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hexp.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                IMessageBox.Show(exp.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            // The pad is marked in error only when an exception came back.
                            ucNumericPad1.SetError();
                        }
                    }
                    // Reactivating after the waiting dialog raises Activated, which queues the PV
                    // reads again.
                    this.Activate();
                }
            }
            else
            {
                BradaTia.Advantech.ISusi.BeepError();
                ucNumericPad1.SetError();
            }
            // The text is selected so the next typing replaces it.
            ucNumericPad1.SetTextSelected();
        }

        /// <summary>
        /// This is the callback AsyncHartWorker runs for each queued call. A float PV is formatted
        /// with the device's PVDecimal, other floats with 4 decimals, and strings pass unchanged.
        /// The outcome is reported through callResult, and SetBtnText accepts a call from any
        /// thread.
        /// </summary>
        public void GetProcessValueText(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            PropertyInfo prop = call.Property;
            ucPropertyItemButton btn = call.UserData as ucPropertyItemButton;

            // This stays the shown text for a null property, an unsupported type or a failure.
            string val = ucPropertyItemButton.NoValueText;

            callResult = AsyncHartCallResult.Success;
            bool all_static_var_read = false;
            try
            {
                if (prop != null)
                {
                    if (prop.PropertyType == typeof(float))
                    {
                        float fval = (float)prop.GetGetMethod().Invoke(uHARTApp.HartEntity.OnlineDevice, null);
                        if (string.Equals(prop.Name, "PV", StringComparison.OrdinalIgnoreCase))
                            val = BradaTia.Text.Formatter.Format(fval, 6, uHARTApp.HartEntity.OnlineDevice.PVDecimal);
                        else
                            val = BradaTia.Text.Formatter.Format(fval, 6, 4);
                    }
                    else if (prop.PropertyType == typeof(string))
                    {
                        val = (string)prop.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
                    }
                }
            }
            catch (Exception e)
            {
                // Reflection wraps what the device property throws.
                if (e is TargetInvocationException) e = e.InnerException;
                if (e is BradaTia.FieldBus.HART.HartException)
                {
                    BradaTia.FieldBus.HART.HartException he = (BradaTia.FieldBus.HART.HartException)e;
                    if (he.Error != null)
                    {
                        // NoDevice_Or_InValidCmd makes the failure final at once, so NoValueText
                        // is shown without waiting for more failed attempts.
                        if (he.Error.ErrorCode == HartErrorCode.NoDevice_Or_InValidCmd)
                        {
                            all_static_var_read = true;
                        }
                    }
                }
                callResult = AsyncHartCallResult.Failure;
            }
            finally
            {
                // A success always updates the button. A failure does so only in the case above or
                // when CalledFailCount is 2, so earlier failures keep the last shown text.
                if (callResult == AsyncHartCallResult.Success ||
                   (callResult == AsyncHartCallResult.Failure && (all_static_var_read || call.CalledFailCount == 2)))
                {
                    // With pvProperty null, a null prop matches this first branch.
                    if (prop == this.pvProperty) SetBtnText(btn, 0, val);
                    else if (prop == this.pvUnitProperty) SetBtnText(btn, 1, val);
                }
            }
        }

        private delegate void SetBtnTextCallback(ucPropertyItemButton btn, int type, string text);
        public void SetBtnText(ucPropertyItemButton btn, int type, string text)
        {
            // btn is null when UserData is not a ucPropertyItemButton.
            if (btn == null) return;

            if (btn.InvokeRequired)
            {
                SetBtnTextCallback cb = new SetBtnTextCallback(SetBtnText);
                try
                {
                    // Invoking on the form reaches the same UI thread as the button. A form
                    // already disposed raises ObjectDisposedException, which is ignored.
                    this.Invoke(cb, new object[] { btn, type, text });
                }
                catch (ObjectDisposedException)
                { }
            }
            else
            {
                // Type 0 sets the value text and 1 the appendix; other values change nothing.
                if (type == 0)
                    btn.ValueText = text;
                else if (type == 1)
                    btn.AppendixText = text;
            }
        }

        private void FormServiceForReRange_Activated(object sender, EventArgs e)
        {
            // The unit read and the PV read are queued with different third arguments, and both
            // deliver into btnPV.
            AsyncHartCall call = new AsyncHartCall(this.pvUnitProperty, new AsyncHartCallBack(GetProcessValueText), 1, btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(call);
            call = new AsyncHartCall(this.pvProperty, new AsyncHartCallBack(GetProcessValueText), -1, btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(call);
        }

        private void FormServiceForReRange_Deactivate(object sender, EventArgs e)
        {
            // This empties the worker's queue; Activated fills it again, so the two handlers work
            // as a pair.
            AsyncHartWorker.Entity.ClearList();
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            // Whatever btnPV shows is copied, NoValueText included, and the pad parses it into
            // Value.
            ucNumericPad1.Text = btnPV.ValueText.Trim();
            ucNumericPad1.SetTextSelected();
        }

        private void btnControl_Click(object sender, EventArgs e)
        {
            // The current target is applied again before control starts; the || means SetControl
            // runs only if that succeeds.
            if (!_Controller.SetTargetPressure(_Controller.TargetPressure) ||
                !_Controller.SetControl())
            {
                BradaTia.Advantech.ISusi.BeepError();
            }
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            if (!_Controller.SetMeasure())
            {
                BradaTia.Advantech.ISusi.BeepError();
            }
        }

        private void btnVent_Click(object sender,EventArgs e)
        {
            if (!_Controller.Vent())
            {
                BradaTia.Advantech.ISusi.BeepError();
            }
        }

        /// <summary>
        /// This builds the enumeration for the appendix property from the device description XML:
        /// Value nodes under a Static_Enum node for that property. A key that does not parse as a
        /// byte is skipped, and a repeated key keeps its last label. An empty result shows no
        /// editor.
        /// </summary>
        private void btnPV_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            if (btn == null) return;

            if (btn.AppendixProperty == null) return;

            string xpath = string.Format("/DD//Node[@usage='{0}' and @property='{1}']/Values/Value[@key and @label]", "Static_Enum", btn.AppendixProperty.Name);
            XmlNodeList nodeList = uHARTApp.HartEntity.OnlineDevice.DeviceDescription.SelectNodes(xpath);
            Dictionary<byte, string> enumItems = null;
            if (nodeList.Count > 0)
            {
                enumItems = new Dictionary<byte, string>(nodeList.Count);
                foreach (XmlNode node in nodeList)
                {
                    XmlAttribute keyNode = node.Attributes["key"];
                    XmlAttribute labelNode = node.Attributes["label"];
                    if (keyNode != null && labelNode != null)
                    {
                        try
                        {
                            byte key = byte.Parse(keyNode.Value);
                            enumItems[key] = labelNode.Value;
                        }
                        catch { }
                    }
                }
            }

            if (enumItems != null && enumItems.Count > 0)
            {
                FormEditForEnumerator frmEnum = new FormEditForEnumerator(btn.Text, btn.AppendixProperty, enumItems);
                if (frmEnum.ShowDialog() == DialogResult.OK)
                {
                    // DoEvents lets the splash paint before the blocking recalculation. Passing
                    // false recomputes the unit and range without applying the default target.
                    ISplashingBox.ShowBox(this, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_HART_Waiting"));
                    Application.DoEvents();
                    InitializePVUnitAndUpdateControllerUnit(false);
                    ISplashingBox.CloseBox();
                }
                frmEnum.Dispose();
            }
        }


        /// <summary>
        /// The box starts at 0 whatever the current target is. Its bounds are the rounded control
        /// range, so the title reads like "&lt;setpoint label&gt; (0 to 29.01)psi".
        /// </summary>
        private void btnSetPressure_Click(object sender, EventArgs e)
        {
            INumericBox lc = new INumericBox();
            lc.Value = 0D;
            lc.Lower = Math.Round(controlLRV, _Controller.Decimals);
            lc.Upper = Math.Round(controlURV, _Controller.Decimals);
            lc.Title = string.Format("{3} ({0:0.####} to {1:0.####}){2}", lc.Lower, lc.Upper, _Controller.PressureUnitName, BradaTia.Resources.Manager.GetString("Dalrafen_Setup_Control_Setpoint"));

            if (lc.ShowDialog() == DialogResult.OK)
            {
                float p = (float)lc.Value;
                if (!_Controller.SetTargetPressure(p) ||
                    !_Controller.SetControl())
                {
                    BradaTia.Advantech.ISusi.BeepError();
                }
            }
            lc.Dispose();
            // Repainting clears what the closed dialog left on the form.
            this.Refresh();
        }

        /// <summary>
        /// Removing the handlers matters because the instance lives on after closing, and the
        /// shared controller and multimeter would otherwise keep calling into it.
        /// </summary>
        private void FormServiceForReRange_Closing(object sender, CancelEventArgs e)
        {
            this._Controller.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            this._Controller.OnPressureUnitChanged -= new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            this._Controller.OnTargetPressureChanged -= new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            this._Controller.OnPressureStabledChanged -= new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            this._Controller.OnControllingModuleChanged -= new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged);
            this._Controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            this._Controller.OnOverpressureChanged -= new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged);

            BradaTia.Instrument.Multimeters.Multimeter.Entity.OnMeasuringValueChanged -= new BradaTia.Instrument.Multimeters.OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);
        }

    }
}
