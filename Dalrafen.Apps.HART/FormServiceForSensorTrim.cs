/*
 * Runs a full-screen form that holds a pressure controller at a target pressure while showing the
 * connected HART device's primary variable (PV), and writes the value typed on the numeric pad to
 * a device property chosen by the caller. One shared instance is handed out by GetInstance. On
 * Load the form subscribes to the shared controller's events, then matches the controller's unit
 * and setpoint range to the device's sensor limits and PV unit. Controller events and asynchronous
 * HART reads arrive off the UI thread and are marshalled back before they touch the buttons. While
 * the form is active it queues reads of PV and its unit, Deactivate clears that queue, and Closing
 * removes the controller subscriptions added on Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BradaTia;
using BradaTia.Advantech;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using BradaTia.Resources;
using BradaTia.Text;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.Common.Unit;

namespace Dalrafen.Apps.HART
{
    public class FormServiceForSensorTrim : Form
    {
        #region 单例模式

        /// <summary>
        /// The shared instance; GetInstance creates it and ClearMemory resets it.
        /// </summary>
        private static FormServiceForSensorTrim entity = null;

        /// <summary>
        /// On reuse only the title, the write target and the default target change. The reflection
        /// lookups and handlers set up in the constructor stay as they were, and the new default
        /// target is used the next time InitializePVUnitAndUpdateControllerUnit runs.
        /// </summary>
        public static FormServiceForSensorTrim GetInstance(string title, PropertyInfo sendProp, float defaultTargetPressureValue)
        {
            if (entity == null)
                entity = new FormServiceForSensorTrim(title, sendProp, defaultTargetPressureValue);
            else
            {
                entity.lblTitle.Text = title;
                entity.sendProperty = sendProp;
                entity.defalutTargetPressureValue = defaultTargetPressureValue;
            }
            return entity;
        }

        /// <summary>
        /// Disposes the shared form and drops the reference, so the next GetInstance builds a fresh
        /// one and runs the constructor again.
        /// </summary>
        public static void ClearMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }
        }
        #endregion

        private ucPanel pnlTitle;
        private ucButton btnClose;
        private ucButton btnSend;
        private ucPropertyItemButton btnPressure;
        private ucPropertyItemButton btnPV;
        private ucButton btnFetch;
        private ucNumericPad ucNumericPad1;
        private ucButton btnControl;
        private ucButton btnMeasure;
        private ucButton btnVent;
        private ucLabel lblTitle;

        /// <summary>
        /// The controller is shared, so every handler attached in Load must be detached in Closing.
        /// </summary>
        private Controller _Controller = Controller.Entity;

        /// <summary>
        /// The device property that the pad's Enter writes; its PropertyType decides which numeric
        /// cast is applied to the pad value.
        /// </summary>
        private PropertyInfo sendProperty = null;
        /// <summary>
        /// Found by name on the device's runtime type; GetProcessValueText compares the call's
        /// property with these by reference to decide which part of btnPV to fill.
        /// </summary>
        private PropertyInfo pvProperty = null;
        private PropertyInfo pvUnitProperty = null;

        /// <summary>
        /// 设定的目标压力
        /// </summary>
        private float defalutTargetPressureValue = 0F;
        /// <summary>
        /// Setpoint range in the controller's current unit: the sensor limits clipped to the
        /// controller's setpoint limits. btnSetPressure_Click uses it to bound the numeric box, and
        /// the default target is applied only inside it.
        /// </summary>
        private double controlLRV = 0D;
        private double controlURV = 0D;

        private System.ComponentModel.IContainer components = null;

        private FormServiceForSensorTrim(string title, PropertyInfo sendProp, float defaultTargetPressureValue)
        {
            this.InitializeComponent();

            this.ucNumericPad1.OnPadEnter += ucNumericPad1_OnEnter;

            this.lblTitle.Text = title;
            this.sendProperty = sendProp;
            this.defalutTargetPressureValue = defaultTargetPressureValue;

            // Kept local because only btnPV_Click needs it, read back through
            // btnPV.AppendixProperty to look up the unit choices.
            PropertyInfo pvUnitCodeProp = null;
            // GetProperty returns null for a name the type lacks; the catch covers a failure while
            // reaching the device object and leaves pvProperty null.
            try
            {
                this.pvUnitProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PVUnit");
                this.pvProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PV");
                pvUnitCodeProp = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PVUnitCode");
            }
            catch
            {
                this.pvProperty = null;
            }

            // btnPV shows the PV value large, with the unit text in its appendix area; the async
            // reads fill both.
            this.btnPV.Property = this.pvProperty;
            this.btnPV.AppendixProperty = pvUnitCodeProp;
            this.btnPV.Text = uHARTApp.GetHartString("Dalrafen_Apps_HART_PV");
            this.btnPV.TextBounds = new Rectangle(15, 5, 200, 25);
            this.btnPV.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnPV.ValueAlignment = StringAlignment.Center;
            this.btnPV.ValueColor = Color.Chocolate;
            this.btnPV.ValueFont = new Font(btnPV.Font.Name, 40F, FontStyle.Regular);
            this.btnPV.AppendixBounds = new Rectangle(100, 30, 230, 25);
            this.btnPV.AppendixFont = new Font(btnPV.Font.Name, 16F, FontStyle.Regular);
            this.btnPV.Enabled = true;
            this.btnPV.Click += btnPV_Click;

            // btnPressure shows the target pressure and unit in Text, the live controller pressure
            // in ValueText and the unit name in its appendix.
            this.btnPressure.TextBounds = new Rectangle(15, 5, 300, 25);
            this.btnPressure.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnPressure.ValueAlignment = StringAlignment.Center;
            this.btnPressure.ValueFont = new Font(btnPressure.Font.Name, 40F, FontStyle.Regular);
            this.btnPressure.ValueColor = Color.Chocolate;
            this.btnPressure.AppendixBounds = new Rectangle(100, 30, 230, 25);
            this.btnPressure.AppendixFont = new Font(btnPressure.Font.Name, 16F, FontStyle.Regular);
        }

        /// <summary>
        /// Blanks values left from an earlier showing, subscribes to the controller, then aligns
        /// units and applies the default target (true).
        /// </summary>
        private void FormServiceForSensorTrim_Load(object sender, EventArgs e)
        {
            this.btnPV.ValueText = string.Empty;
            this.ucNumericPad1.Text = string.Empty;

            this._Controller.OnPressureValueChanged += _Controller_OnPressureValueChanged;
            this._Controller.OnPressureUnitChanged += _Controller_OnPressureUnitChanged;
            this._Controller.OnTargetPressureChanged += _Controller_OnTargetPressureChanged;
            this._Controller.OnPressureStabledChanged += _Controller_OnPressureStabledChanged;
            this._Controller.OnControllingModuleChanged += _Controller_OnPressureModuleChanged;
            this._Controller.OnControllingStatusChanged += _Controller_OnControllingStatusChanged;
            this._Controller.OnOverpressureChanged += _Controller_OnPressureOverrangeChanged;

            this.InitializePVUnitAndUpdateControllerUnit(true);
        }

        /// <summary>
        /// Works in two stages: first the sensor limits are turned into a range in the controller's
        /// current unit; then the device's PV unit decides whether the controller switches unit and
        /// how the default target is converted. isSetTargetPressure is false when called after a
        /// unit edit, so the target is not re-applied then.
        /// </summary>
        private void InitializePVUnitAndUpdateControllerUnit(bool isSetTargetPressure)
        {
            int ipressureId = 0;
            byte pvUnitCode = 0xff;
            bool flag = false;

            int ipresureId = 0;
            byte sensorUnitCode = 0xff;
            double sensorLRV = double.NaN;
            double sensorURV = double.NaN;
            PressureUnit sensorUnit = null;

            // Any exception while reading the device or converting drops to the catch, which uses
            // the controller's full setpoint range.
            try
            {
                pvUnitCode = uHARTApp.HartEntity.OnlineDevice.PVUnitCode;

                sensorUnitCode = uHARTApp.HartEntity.OnlineDevice.SensorUnitCode;
                sensorLRV = uHARTApp.HartEntity.OnlineDevice.SensorLowerLimit;
                sensorURV = uHARTApp.HartEntity.OnlineDevice.SensorUpperLimit;
                
                // Case one: the sensor unit code maps to a known controller unit, so the limits
                // stay in that unit.
                if (PressureUnitMap.GetDalrafenPressureUnitId(sensorUnitCode, out ipresureId))
                {
                    sensorUnit = PressureUnits.GetUnitByGuid(ipresureId);
                }
                else
                {
                    // Case two: the code is only known as a HART unit, so the limits are converted
                    // to kPa first.
                    HPressureUnit unit = HPressureUnit.GetUnitByCode(sensorUnitCode);
                    if (unit != null)
                    {
                        sensorLRV = unit.ConvertTokPa(sensorLRV);
                        sensorURV = unit.ConvertTokPa(sensorURV);
                        sensorUnit = PressureUnits.kPa;
                    }
                    else
                    {
                        // Case three: the unit is unknown, so the controller's own limits and unit
                        // stand in for the sensor's.
                        sensorLRV = this._Controller.SetpointLower;
                        sensorURV = this._Controller.SetpointUpper;
                        sensorUnit = this._Controller.PressureUnit;
                    }
                }

                // Converts to the controller unit, then clips to its setpoint limits; e.g. sensor
                // -100 to 700 kPa with a kPa controller limited to 0 to 600 gives a range of 0 to
                // 600.
                this.controlLRV = PressureUnits.Convert(sensorLRV, sensorUnit, this._Controller.PressureUnit);
                this.controlURV = PressureUnits.Convert(sensorURV, sensorUnit, this._Controller.PressureUnit);
                if (this.controlLRV < this._Controller.SetpointLower)
                    this.controlLRV = this._Controller.SetpointLower;
                if (this.controlURV > this._Controller.SetpointUpper)
                    this.controlURV = this._Controller.SetpointUpper;
            }
            catch
            {
                this.controlLRV = this._Controller.SetpointLower;
                this.controlURV = this._Controller.SetpointUpper;
            }

            // PV unit known to the controller: switch the controller to it and convert the range
            // from the previous unit. The default target is taken as already in this unit and is
            // not converted.
            if (PressureUnitMap.GetDalrafenPressureUnitId(pvUnitCode, out ipressureId))
            {
                flag = true;
                sensorUnit = this._Controller.PressureUnit;
                this._Controller.PressureUnit = PressureUnits.GetUnitByGuid(ipressureId);
                this.controlLRV = PressureUnits.Convert(this.controlLRV, sensorUnit, this._Controller.PressureUnit);
                this.controlURV = PressureUnits.Convert(this.controlURV, sensorUnit, this._Controller.PressureUnit);
            }
            else
            {
                // PV unit known only as a HART unit: the controller keeps its unit, and the
                // default target is converted from the PV unit through kPa into it.
                HPressureUnit hPressureUnit = HPressureUnit.GetUnitByCode(pvUnitCode);
                if (hPressureUnit != null)
                {
                    flag = true;
                    this.defalutTargetPressureValue = (float)
                        PressureUnits.Convert(hPressureUnit.ConvertTokPa(this.defalutTargetPressureValue), PressureUnits.kPa, this._Controller.PressureUnit);
                }
                else
                {
                    // Unknown PV unit: no target is set, Fetch is hidden, and Control mode is left
                    // below.
                    flag = false;
                }
            }

            if (flag)
            {
                // Rounds to the controller's decimals so the range check compares displayed
                // values; with 2 decimals a target of 99.999 becomes 100.00 and passes a 0 to 100
                // range.
                this.controlLRV = Math.Round(this.controlLRV, this._Controller.Decimals);
                this.controlURV = Math.Round(this.controlURV, this._Controller.Decimals);
                this.defalutTargetPressureValue = (float)Math.Round(this.defalutTargetPressureValue, this._Controller.Decimals);
                //设定压力
                if (isSetTargetPressure && this.defalutTargetPressureValue >= this.controlLRV
                    && this.defalutTargetPressureValue <= this.controlURV)
                {
                    // SetControl is only tried when SetTargetPressure succeeds, because || stops
                    // at the first false.
                    if (!this._Controller.SetTargetPressure(this.defalutTargetPressureValue) || !this._Controller.SetControl())
                    {
                    }
                }
                // Fetch is offered only when the PV unit was recognised in one of the two branches
                // above.
                this.btnFetch.Visible = true;
            }
            else
            {
                this.btnFetch.Visible = false;
                if (this._Controller.Status == ControlStatus.Control)
                    this._Controller.SetMeasure();
            }

            // Repaints the unit and target in case the controller's unit was switched above.
            this.btnPressure.AppendixText = this._Controller.PressureUnitName;
            this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);

            // Calls the handlers directly to paint the current status; overpressure is checked
            // first so its red is not replaced by the stable colour.
            this._Controller_OnControllingStatusChanged(this._Controller, this._Controller.Status);
            if (this._Controller.IsOverpressure)
            {
                this._Controller_OnPressureOverrangeChanged(this._Controller, this._Controller.IsOverpressure);
            }
            else
            {
                this._Controller_OnPressureStabledChanged(this._Controller, this._Controller.IsStabled);
            }
        }

        // 单位改变事件
        void _Controller_OnPressureUnitChanged(Controller sender, PressureUnit value)
        {
            // An event that reaches the screen once it has closed (no handle under Mono, or
            // disposed) makes Invoke throw an InvalidOperationException and is dropped, here and
            // in the controller handlers below.
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged), sender, value);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // Reads the unit name from the controller rather than from the event argument.
                this.btnPressure.AppendixText = this._Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        // 压力改变事件
        void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged), sender, value);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // PressureT is the controller's pressure as text; Fetch later copies it into the
                // pad.
                this.btnPressure.ValueText = this._Controller.PressureT;
            }
        }


        // 目标压力改变
        void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged), sender, value);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // Rebuilt from the controller so the current decimals and unit name are used.
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        // 控制状态改变事件
        void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged), sender, status);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // Highlights the button that matches the status; any other status leaves all three
                // unhighlighted.
                this.btnMeasure.Focused = (status == ControlStatus.Measure);
                this.btnControl.Focused = (status == ControlStatus.Control);
                this.btnVent.Focused = (status == ControlStatus.Vent);
            }
        }

        // 是否超压事件
        private void _Controller_OnPressureOverrangeChanged(Controller sender, bool isOverrange)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnOverpressureChangedEventHandler(_Controller_OnPressureOverrangeChanged), sender, isOverrange);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // Red while overpressured; clearing it returns to Chocolate, not to the stable
                // green, until the next stable event.
                this.btnPressure.ValueColor = (isOverrange ? Color.Red : Color.Chocolate);
            }
        }

        // 控制模块改变事件
        private void _Controller_OnPressureModuleChanged(Controller sender, PressureModule module)
        {
            // Audible cue for a change of controlling module.
            ISusi.Beep();
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnControllingModuleChangedEventHandler(_Controller_OnPressureModuleChanged), sender, module);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                this.btnPressure.AppendixText = this._Controller.PressureUnitName;
                this.btnPressure.Text = string.Format("{0:F" + this._Controller.Decimals + "} {1}", this._Controller.TargetPressure, this._Controller.PressureUnitName);
            }
        }

        // 压力稳定事件
        private void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged), sender, stabled);
                }
                catch(InvalidOperationException)
                {
                }
            }
            else
            {
                // Beeps only when pressure becomes stable, not when it is lost.
                if (stabled)
                {
                    ISusi.Beep();
                }
                this.btnPressure.ValueColor = (stabled ? Color.DarkGreen : Color.Chocolate);
            }
        }

        /// <summary>
        /// Leaves Control mode so the controller does not keep driving pressure after the form
        /// closes; setting DialogResult ends the modal loop.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (this._Controller.Status == ControlStatus.Control)
                this._Controller.SetMeasure();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Send and the pad's Enter key share one write path.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            this.ucNumericPad1_OnEnter(sender, e);
        }

        /// <summary>
        /// A NaN pad value means the text did not parse, which gives an error beep and marks the
        /// pad. Casting to uint or byte drops the fraction, e.g. 12.7 becomes 12.
        /// </summary>
        private void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            if (!double.IsNaN(this.ucNumericPad1.Value))
            {
                double val = this.ucNumericPad1.Value;
                if (this.sendProperty != null)
                {
                    object ret = null;
                    if (this.sendProperty.PropertyType == typeof(float))
                    {
                        ret = (float)val;
                    }
                    else if (this.sendProperty.PropertyType == typeof(uint))
                    {
                        ret = (uint)val;
                    }
                    else if (this.sendProperty.PropertyType == typeof(byte))
                    {
                        ret = (byte)val;
                    }

                    // The waiting dialog runs the write; Abort means it failed, with the exception
                    // left in FormWaiting.Result.
                    DialogResult sDialogResult = FormWaiting.Entity.ShowWritingDialog(this.sendProperty, ret);
                    if (sDialogResult == DialogResult.Abort)
                    {
                        Exception ex = FormWaiting.Result as Exception;
                        if (ex != null)
                        {
                            if (ex is HartException)
                            {
                                HartException hartEx = (HartException)ex;
                                // HART warnings are shown as information and other HART errors as
                                // warnings; either way the pad is marked as an error.
                                if (hartEx.Error.IsWarning)
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            this.ucNumericPad1.SetError();
                        }
                    }
                    // Brings this form back to the front after the message and waiting dialogs.
                    this.Activate();
                }
            }
            else
            {
                ISusi.BeepError();
                this.ucNumericPad1.SetError();
            }
            // Selects the pad text so the next keystroke replaces it.
            this.ucNumericPad1.SetTextSelected();
        }

        /// <summary>
        /// 获取校验值
        /// </summary>
        /// <param name="call">调用</param>
        /// <param name="callResult">调用结果</param>
        public void GetProcessValueText(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            // Runs as a callback from AsyncHartWorker; UserData carries the button that the result
            // goes to.
            PropertyInfo prop = call.Property;
            ucPropertyItemButton btn = (call.UserData as ucPropertyItemButton);

            // The no-value text is what is shown when a failed read is still allowed to update the
            // button.
            string textValue = ucPropertyItemButton.NoValueText;
            callResult = AsyncHartCallResult.Success;

            bool noResponse = false;
            try
            {
                //获取设备数值
                if (prop != null)
                {
                    if (prop.PropertyType == typeof(float))
                    {
                        // Reads through the getter on the online device. PV is formatted with the
                        // device's own PVDecimal, other float properties with 4.
                        float deviceValue = (float)prop.GetGetMethod().Invoke(HART.uHARTApp.HartEntity.OnlineDevice, null);
                        if(string.Equals(prop.Name, "PV", StringComparison.OrdinalIgnoreCase))
                        textValue = Formatter.Format((double)deviceValue, 6, HART.uHARTApp.HartEntity.OnlineDevice.PVDecimal);
                        else
                            textValue = Formatter.Format((double)deviceValue, 6, 4);
                    }
                    else if (prop.PropertyType == typeof(string))
                    {
                        textValue = (string)prop.GetValue(HART.uHARTApp.HartEntity.OnlineDevice, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps what the device property throws.
                if (ex is TargetInvocationException) ex = ex.InnerException;
                // Reflection wraps what the getter throws, so the inner exception is unwrapped
                // above before the HART error code is checked.
                if (ex is HartException)
                {
                    HartException hex = (HartException)ex;
                    if (hex.Error != null && hex.Error.ErrorCode == HartErrorCode.NoResponse)
                    {
                        noResponse = true;
                    }
                }
                callResult = AsyncHartCallResult.Failure;
            }
            finally
            {
                // Success always updates. A failure updates, with the no-value text, only when the
                // device did not respond or the call's CalledFailCount is 2; other failures leave
                // the last shown value in place.
                if ((callResult == AsyncHartCallResult.Success) ||
                    (callResult == AsyncHartCallResult.Failure && (noResponse || call.CalledFailCount == 2)))
                {
                    // PV goes to the button's value text and the PV unit to its appendix text; any
                    // other property is ignored.
                    if (prop == this.pvProperty)
                        this.SetBtnText(btn, 0, textValue);
                    else if (prop == this.pvUnitProperty)
                        this.SetBtnText(btn, 1, textValue);
                }
            }
        }
        /// <summary>
        /// Lets SetBtnText re-invoke itself on the UI thread.
        /// </summary>
        private delegate void SetBtnTextCallback(ucPropertyItemButton btn, int type, string text);
        /// <summary>
        /// Called from the worker thread, so it marshals through the form's Invoke; a form already
        /// disposed drops the update.
        /// </summary>
        public void SetBtnText(ucPropertyItemButton btn, int type, string text)
        {
            if (btn == null) return;
            if (btn.InvokeRequired)
            {
                SetBtnTextCallback d = new SetBtnTextCallback(SetBtnText);
                try
                {
                    Invoke(d, new object[] { btn, type, text });
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else
            {
                // Type 0 writes ValueText and type 1 AppendixText; any other type changes nothing.
                if (type == 0)
                    btn.ValueText = text;
                else if (type == 1)
                    btn.AppendixText = text;
            }
        }

        /// <summary>
        /// Queues the PV unit read and the PV read every time the form comes to the front; both use
        /// the same callback and the PV button.
        /// </summary>
        private void FormServiceForSensorTrim_Activated(object sender, EventArgs e)
        {
            AsyncHartCall pvUnitCall = new AsyncHartCall(this.pvUnitProperty, GetProcessValueText, 1, this.btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(pvUnitCall);

            AsyncHartCall sensorCall = new AsyncHartCall(this.pvProperty, GetProcessValueText, -1, this.btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(sensorCall);
        }

        /// <summary>
        /// Clearing the worker's list on deactivation stops device reads while another window, such
        /// as a dialog, is in front.
        /// </summary>
        private void FormServiceForSensorTrim_Deactivate(object sender, EventArgs e)
        {
            AsyncHartWorker.Entity.ClearList();
        }

        /// <summary>
        /// Copies the controller's measured pressure text into the pad so it can be sent to the
        /// device with Send.
        /// </summary>
        private void btnFetch_Click(object sender, EventArgs e)
        {
            this.ucNumericPad1.Text = this.btnPressure.ValueText.Trim();
            this.ucNumericPad1.SetTextSelected();
        }

        private void btnMeasure_Click(object sender, EventArgs e)
        {
            if (!this._Controller.SetMeasure())
            {
                ISusi.BeepError();
            }
        }

        private void btnVent_Click(object sender, EventArgs e)
        {
            if (!this._Controller.Vent())
            {
                ISusi.BeepError();
            }
        }

        /// <summary>
        /// Sends the current target again before entering Control, so a rejected target prevents
        /// the mode change.
        /// </summary>
        private void btnControl_Click(object sender, EventArgs e)
        {
            if (!this._Controller.SetTargetPressure(this._Controller.TargetPressure) || !this._Controller.SetControl())
            {
                ISusi.BeepError();
            }
        }

        /// <summary>
        /// Offers the PV unit choices listed in the device description: Static_Enum nodes for the
        /// appendix property, each value having a key and a label. A key that fails byte.Parse is
        /// skipped, and a duplicate key keeps the last label. If there are no choices, nothing
        /// happens. After a confirmed change the units are realigned without re-applying the
        /// target; DoEvents lets the splash box paint before that blocking work.
        /// </summary>
        void btnPV_Click(object sender, EventArgs e)
        {
            ucPropertyItemButton btn = sender as ucPropertyItemButton;
            if (btn == null) return;
            if (btn.AppendixProperty == null) return;
            string xpath = string.Format("/DD//Node[@usage='Static_Enum' and @property='{0}']/Values/Value[@key and @label]", btn.AppendixProperty.Name);
            XmlNodeList nodeList = uHARTApp.HartEntity.OnlineDevice.DeviceDescription.SelectNodes(xpath);
            Dictionary<byte, string> enumerators = null;
            if (nodeList.Count > 0)
            {
                enumerators = new Dictionary<byte, string>(nodeList.Count);
                foreach (XmlNode node in nodeList)
                {
                    XmlAttribute keyAtt = node.Attributes["key"];
                    XmlAttribute labelAtt = node.Attributes["label"];
                    if (keyAtt != null && labelAtt != null)
                    {
                        try
                        {
                            byte key = byte.Parse(keyAtt.Value);
                            enumerators[key] = labelAtt.Value;
                        }
                        catch { }
                    }
                }
            }
            if (enumerators != null && enumerators.Count > 0)
            {
                FormEditForEnumerator form = new FormEditForEnumerator(btn.Text, btn.AppendixProperty, enumerators);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ISplashingBox.ShowBox(this, Manager.GetString("Dalrafen_Apps_HART_Waiting"));
                    Application.DoEvents();
                    this.InitializePVUnitAndUpdateControllerUnit(false);
                    ISplashingBox.CloseBox();
                }
                form.Dispose();
            }
        }

        /// <summary>
        /// Asks for a setpoint bounded by the rounded control range. The title reads the setpoint
        /// label, then the range with up to four decimals, then the unit, e.g. "(0 to 600)kPa".
        /// Refresh repaints the form after the dialog closes.
        /// </summary>
        private void btnSetPressure_Click(object sender, EventArgs e)
        {
            INumericBox iNumericBox = new INumericBox();
            iNumericBox.Value = 0;
            iNumericBox.Lower = Math.Round(this.controlLRV, this._Controller.Decimals);
            iNumericBox.Upper = Math.Round(this.controlURV, this._Controller.Decimals);
            iNumericBox.Title = string.Format("{3} ({0:0.####} to {1:0.####}){2}", iNumericBox.Lower, iNumericBox.Upper, this._Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
            if (iNumericBox.ShowDialog() == DialogResult.OK)
            {
                float val = (float)iNumericBox.Value;
                //设定压力
                if (!this._Controller.SetTargetPressure(val) || !this._Controller.SetControl())
                {
                    ISusi.BeepError();
                }
            }
            iNumericBox.Dispose();
            this.Refresh();
        }
        
        /// <summary>
        /// Removes the seven controller handlers added in Load, so the shared controller stops
        /// calling into this form after it closes.
        /// </summary>
        private void FormServiceForSensorTrim_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this._Controller.OnPressureValueChanged -= _Controller_OnPressureValueChanged;
            this._Controller.OnPressureUnitChanged -= _Controller_OnPressureUnitChanged;
            this._Controller.OnTargetPressureChanged -= _Controller_OnTargetPressureChanged;
            this._Controller.OnPressureStabledChanged -= _Controller_OnPressureStabledChanged;
            this._Controller.OnControllingModuleChanged -= _Controller_OnPressureModuleChanged;
            this._Controller.OnControllingStatusChanged -= _Controller_OnControllingStatusChanged;
            this._Controller.OnOverpressureChanged -= _Controller_OnPressureOverrangeChanged;
        }

        /// <summary>
        /// Disposes the designer components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the 800 by 480 screen. btnPressure's click opens the setpoint
        /// dialog; btnPV's click is wired in the constructor instead.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForSensorTrim));
            this.pnlTitle = new ucPanel();
            this.lblTitle = new ucLabel();
            this.btnClose = new ucButton();
            this.btnSend = new ucButton();
            this.btnPressure = new ucPropertyItemButton();
            this.btnPV = new ucPropertyItemButton();
            this.btnFetch = new ucButton();
            this.ucNumericPad1 = new ucNumericPad();
            this.btnControl = new ucButton();
            this.btnMeasure = new ucButton();
            this.btnVent = new ucButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.btnSend);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Location = new Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(800, 73);
            this.pnlTitle.TextFont = new Font("微软雅黑", 12F, FontStyle.Regular);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = ContentAlignment.TopCenter;
            this.lblTitle.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(400, 60);
            this.lblTitle.TabIndex = 47;
            this.lblTitle.Transparent = true;
            // 
            // btnClose
            // 
            this.btnClose.ActiveImage = ((Image)(resources.GetObject("btnClose.ActiveImage")));
            this.btnClose.Image = ((Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(89, 73);
            this.btnClose.TabIndex = 41;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnSend
            // 
            this.btnSend.ActiveImage = ((Image)(resources.GetObject("btnSend.ActiveImage")));
            this.btnSend.Image = ((Image)(resources.GetObject("btnSend.Image")));
            this.btnSend.Location = new Point(710, 0);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(89, 73);
            this.btnSend.TabIndex = 41;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            // 
            // btnPressure
            // 
            this.btnPressure.AppendixText = "";
            this.btnPressure.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
            this.btnPressure.ForeColor = Color.White;
            this.btnPressure.Location = new Point(6, 246);
            this.btnPressure.Name = "btnPressure";
            this.btnPressure.Size = new Size(405, 160);
            this.btnPressure.TabIndex = 47;
            this.btnPressure.Click += new EventHandler(this.btnSetPressure_Click);
            // 
            // btnPV
            // 
            this.btnPV.AppendixText = "";
            this.btnPV.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
            this.btnPV.ForeColor = Color.White;
            this.btnPV.Location = new Point(6, 80);
            this.btnPV.Name = "btnPV";
            this.btnPV.Size = new Size(405, 160);
            this.btnPV.TabIndex = 46;
            // 
            // btnFetch
            // 
            this.btnFetch.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
            this.btnFetch.ForeColor = Color.White;
            this.btnFetch.LocalizableTextKeyword = "Dalrafen_Apps_HART_Fetch";
            this.btnFetch.Location = new Point(415, 416);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new Size(380, 55);
            this.btnFetch.TabIndex = 50;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.Click += new EventHandler(this.btnFetch_Click);
            // 
            // ucNumericPad1
            // 
            this.ucNumericPad1.BackColor = Color.Black;
            this.ucNumericPad1.Font = new Font("Lucida Sans Unicode", 22F, FontStyle.Regular);
            this.ucNumericPad1.ForeColor = Color.White;
            this.ucNumericPad1.Location = new Point(415, 80);
            this.ucNumericPad1.Name = "ucNumericPad1";
            this.ucNumericPad1.Size = new Size(380, 330);
            this.ucNumericPad1.TabIndex = 49;
            this.ucNumericPad1.Text = "0";
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new Font("Lucida Sans Unicode", 13F, FontStyle.Regular);
            this.btnControl.ForeColor = Color.White;
            this.btnControl.Image = ((Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new Point(276, 410);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new Size(135, 60);
            this.btnControl.TabIndex = 53;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new EventHandler(this.btnControl_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new Font("Lucida Sans Unicode", 13F, FontStyle.Regular);
            this.btnMeasure.ForeColor = Color.White;
            this.btnMeasure.Image = ((Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new Point(141, 410);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new Size(135, 60);
            this.btnMeasure.TabIndex = 52;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.AutoAdjustmentFont = true;
            this.btnVent.Font = new Font("Lucida Sans Unicode", 13F, FontStyle.Regular);
            this.btnVent.ForeColor = Color.White;
            this.btnVent.Image = ((Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new Point(6, 410);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new Size(135, 60);
            this.btnVent.TabIndex = 51;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new EventHandler(this.btnVent_Click);
            // 
            // FormServiceForSensorTrim
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnControl);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnVent);
            this.Controls.Add(this.btnFetch);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.ucNumericPad1);
            this.Controls.Add(this.btnPressure);
            this.Controls.Add(this.btnPV);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForSensorTrim";
            this.Text = "FormServiceForSensorTrim";
            this.Deactivate += new EventHandler(this.FormServiceForSensorTrim_Deactivate);
            this.Load += new EventHandler(this.FormServiceForSensorTrim_Load);
            this.Activated += new EventHandler(this.FormServiceForSensorTrim_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormServiceForSensorTrim_Closing);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
