/*
 * A reusable service dialog that writes a typed number to one HART device property. It polls the
 * device's Current value into the read-only AO button through AsyncHartWorker while the form is
 * active. It also mirrors multimeter readings into the Measure button while the form is loaded.
 * The Fetch button and the Measure button both copy the meter text into the numeric pad. Enter or
 * Send checks that the pad value lies strictly between 0 and 30, casts it to the send property's
 * type and writes it through the FormWaiting dialog. Close writes true to the exit property and
 * then dismisses the form with Cancel, whether or not that write succeeded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using BradaTia.FieldBus;
using BradaTia.FieldBus.HART;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.Text;
using Dalrafen.Apps.HART;
using BradaTia.Instrument.Multimeters;

namespace Dalrafen.Apps.HART
{
    public partial class FormServiceForDA : Form
    {
        #region ========== Delegate and Event ==========
        /// <summary>
        /// Has the same signature as SetBtnText, so that method can be marshalled to the UI thread
        /// through Invoke.
        /// </summary>
        delegate void SetBtnTextCallback(ucPropertyItemButton btn, int type, string text);
        #endregion Delegate and Event

        #region ========== Variables and Properties ==========
        /// <summary>
        /// The one shared form. GetInstance creates it or refreshes its parameters, and ClearMemory
        /// disposes it so the next GetInstance builds a new one.
        /// </summary>
        private static FormServiceForDA entity = null;
        /// <summary>
        /// Written with the value true when the form is closed.
        /// </summary>
        private PropertyInfo exitProperty = null;
        /// <summary>
        /// Receives the validated pad value, cast to the property's own type.
        /// </summary>
        private PropertyInfo sendProperty = null;
        /// <summary>
        /// Read by GetProcessValueText for the AO display; while it is null, that display keeps the
        /// no-value text.
        /// </summary>
        private PropertyInfo aoProperty = null;

        private int daType = 0;
        #endregion Variables and Properties

        #region ========== Singleton Implementation ==========
        /// <summary>
        /// Private so that instances come only from GetInstance; layout and event wiring done here
        /// persist across reuse.
        /// </summary>
        private FormServiceForDA(int daType, string title, PropertyInfo sendProp, PropertyInfo exitProp)
        {
            this.InitializeComponent();

            this.ucNumericPad1.OnPadEnter += new OnPadEnterEventHandler(this.ucNumericPad1_OnEnter);
            this.daType = daType;
            this.lblTitle.Text = title;
            this.sendProperty = sendProp;
            this.exitProperty = exitProp;
            try
            {
                // If reading OnlineDevice or the reflection lookup throws, the catch leaves the
                // property null; GetProperty also yields null when no such property exists.
                aoProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("Current");
            }
            catch
            {
                aoProperty = null;
            }
            //Get hart string resource.
            this.btnAO.Text = uHARTApp.GetHartString("Dalrafen_Apps_HART_PVAO");

            // Lays out the value area for the AO readout; the button is disabled because it only
            // shows the polled value.
            this.btnAO.TextBounds = new Rectangle(15, 5, 200, 25);
            this.btnAO.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnAO.ValueAlignment = StringAlignment.Center;
            this.btnAO.ValueColor = Color.Chocolate;
            this.btnAO.ValueFont = new Font(this.btnAO.Font.Name, 40);
            this.btnAO.AppendixBounds = new Rectangle(100, 30, 220, 25);
            this.btnAO.AppendixFont = new Font(this.btnAO.Font.Name, 16);
            this.btnAO.Enabled = false;

            this.btnMeasure.TextBounds = new Rectangle(15, 5, 200, 25);
            this.btnMeasure.ValueBounds = new Rectangle(15, 70, 280, 60);
            this.btnMeasure.ValueAlignment = StringAlignment.Center;
            this.btnMeasure.ValueFont = new Font(this.btnMeasure.Font.Name, 40);
            this.btnMeasure.ValueColor = Color.Chocolate;
            this.btnMeasure.AppendixBounds = new Rectangle(100, 30, 220, 25);
            this.btnMeasure.AppendixFont = new Font(this.btnMeasure.Font.Name, 16);
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns></returns>
        public static FormServiceForDA GetInstance(int daType, string title, PropertyInfo sendProp, PropertyInfo exitProp)
        {
            // An existing instance is reused, and only the per-call title and properties are
            // replaced; the constructor's layout and handlers stay as they were.
            if (FormServiceForDA.entity == null)
                entity = new FormServiceForDA(daType, title, sendProp, exitProp);
            else
            {
                entity.daType = daType;
                entity.lblTitle.Text = title;
                entity.sendProperty = sendProp;
                entity.exitProperty = exitProp;
            }
            return entity;
        }

        /// <summary>
        /// Clears the memory resource.
        /// </summary>
        public static void ClearMemory()
        {
            if (FormServiceForDA.entity != null)
            {
                // Dispose is called from inside the class, which is why the protected overload is
                // reachable here.
                FormServiceForDA.entity.Dispose(true);
                FormServiceForDA.entity = null;
            }
        }
        #endregion Singleton Implementation

        #region ========== Event Handler ==========
        /// <summary>
        /// The meter can raise this off the UI thread, so the call is marshalled. If the form is
        /// disposed or has no handle (Mono drops it as the dialog closes) before Invoke runs, the
        /// event is dropped.
        /// </summary>
        private void _Multimeter_OnMeasuringValueChanged(BradaTia.Instrument.Multimeters.Multimeter sender, float value)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new BradaTia.Instrument.Multimeters.OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged), sender, value);
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                // Shows the meter's own PVText, not the value argument passed with the event.
                this.btnMeasure.ValueText = Multimeter.Entity.PVText;
            }
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            // An Abort result means the exit write failed, and FormWaiting.Result then holds the
            // exception.
            System.Windows.Forms.DialogResult rst = FormWaiting.Entity.ShowWritingDialog(exitProperty, true);

            if (rst == System.Windows.Forms.DialogResult.Abort)
            {
                Exception err = FormWaiting.Result as Exception;

                if (err != null)
                {
                    if (err is HartException)
                    {
                        HartException hartErr = (HartException)err;

                        IExceptionBox.Entity.Show(uHARTApp.GetHartErrorMessage(hartErr.Error), "Notification");
                    }
                    else
                    {
                        IExceptionBox.Entity.Show(err.Message, "Notification");
                    }
                }
            }
            // The dialog closes with Cancel even after a failed exit write.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Send goes through the same validation and write path as pressing Enter on the pad.
            this.ucNumericPad1_OnEnter(sender, e);
        }

        private void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            // NaN means the pad text is not a usable number; the else branch beeps and flags the
            // pad.
            if (!double.IsNaN(this.ucNumericPad1.Value))
            {
                double value = this.ucNumericPad1.Value;

                // Both bounds are excluded: 0 and 30 are rejected and 29.9 is accepted. The early
                // return leaves the text selected so it can be retyped.
                if ((value <= 0) || (value >= 30))
                {
                    ISusi.BeepError();
                    this.ucNumericPad1.SetError();
                    this.ucNumericPad1.SetTextSelected();
                    return;
                }

                // With no send property, the value is validated but nothing is written.
                if (sendProperty != null)
                {
                    object val = null;

                    // The uint and byte casts drop the fraction, so 12.7 is written as 12. For any
                    // other property type, val stays null.
                    if (sendProperty.PropertyType == typeof(float))
                    {
                        val = (float)(value);
                    }
                    else if (sendProperty.PropertyType == typeof(uint))
                    {
                        val = (uint)(value);
                    }
                    else if (sendProperty.PropertyType == typeof(byte))
                    {
                        val = (byte)(value);
                    }


                    System.Windows.Forms.DialogResult rst =
                        FormWaiting.Entity.ShowWritingDialog(sendProperty, val);

                    // HART warnings use the Information icon, and every other error uses the
                    // Warning icon.
                    if (rst == System.Windows.Forms.DialogResult.Abort)
                    {
                        Exception err = FormWaiting.Result as Exception;

                        if (err != null)
                        {
                            if (err is HartException)
                            {
                                HartException hartErr = (HartException)err;

                                if (hartErr.Error.IsWarning)
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartErr.Error), "HART", MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Information);
                                else
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartErr.Error), "HART", MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Warning);

                            }
                            else
                            {
                                IMessageBox.Show(err.Message, "HART", MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            // The pad is flagged only when the failed write produced an exception.
                            this.ucNumericPad1.SetError();
                        }
                    }
                    // Brings this form back to the front once the wait dialog has closed.
                    this.Activate();
                }
            }
            else
            {
                ISusi.BeepError();
                this.ucNumericPad1.SetError();
            }
            // Runs on every path except an out-of-range value, which returns early after doing the
            // same.
            this.ucNumericPad1.SetTextSelected();
        }
        #endregion Event Handler

        #region ========== Async Call Back Methods ==========
        /// <summary>
        /// The callback that AsyncHartWorker runs for the call queued in the Activated handler. A
        /// float property is formatted to 6 digits, with the device's PV decimals for PV and 4
        /// decimals otherwise. A string property is shown as read. Any other type, or a null
        /// property, leaves NoValueText.
        /// </summary>
        public void GetProcessValueText(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            PropertyInfo prop = call.Property;
            ucPropertyItemButton btn = call.UserData as ucPropertyItemButton;
            string valueText = ucPropertyItemButton.NoValueText;


            // Starts as Success, and only the catch turns it into Failure.
            callResult = AsyncHartCallResult.Success;

            bool notExecuteFlag = false;

            try
            {
                if (prop != null)
                {
                    if (prop.PropertyType == typeof(float))
                    {
                        float data = (float)prop.GetGetMethod().Invoke(uHARTApp.HartEntity.OnlineDevice, null);

                        if (String.Equals(prop.Name, "PV", StringComparison.OrdinalIgnoreCase))
                            valueText = Formatter.Format(data, 6, uHARTApp.HartEntity.OnlineDevice.PVDecimal);
                        else
                            valueText = Formatter.Format(data, 6, 4);
                    }
                    else if (prop.PropertyType == typeof(string))//string value
                    {
                        valueText = (string)prop.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps what the device property throws.
                if (ex is TargetInvocationException) ex = ex.InnerException;

                if (ex is HartException)
                {
                    HartException hartException = ex as HartException;

                    // A DeviceBusy error is marked so the button still gets updated below, with
                    // the no-value text.
                    if (hartException.Error != null && hartException.Error.ErrorCode == HartErrorCode.DeviceBusy)
                    {
                        notExecuteFlag = true;
                    }
                }

                callResult = AsyncHartCallResult.Failure;
            }
            finally
            {
                // The button is updated on success, on a DeviceBusy failure, or when
                // CalledFailCount is exactly 2. Any other failure leaves the previous text shown.
                // For example, a failure with CalledFailCount 1 and no busy error changes nothing.
                if (callResult == AsyncHartCallResult.Success ||
                    (callResult == AsyncHartCallResult.Failure &&
                    (notExecuteFlag ||
                     (call.CalledFailCount == 2))))
                {
                    // On a failure valueText is still NoValueText, so that marker replaces the old
                    // value.
                    this.SetBtnText(btn, 0, valueText);
                }
            }
        }
        #endregion Async Call Back Methods

        #region ========== Method ==========
        /// <summary>
        /// Type 0 sets the value text, type 1 sets the appendix text, and any other type or a null
        /// button does nothing. The button's InvokeRequired is checked, but the call is marshalled
        /// through this form.
        /// </summary>
        public void SetBtnText(ucPropertyItemButton btn, int type, string text)
        {
            if (btn == null)
                return;

            if (btn.InvokeRequired)
            {
                SetBtnTextCallback callback = new SetBtnTextCallback(this.SetBtnText);
                this.Invoke(callback, btn, type, text);
            }
            else
            {
                if (type == 0)
                    btn.ValueText = text;
                else if (type == 1)
                    btn.AppendixText = text;
            }
        }
        #endregion Method

        #region ========== Form Events ==========
        private void FormServiceForLoopTest_Activated(object sender, EventArgs e)
        {
            // btnAO travels as UserData and is cast back in GetProcessValueText to find which
            // button to update.
            AsyncHartCall call = new AsyncHartCall(aoProperty, new AsyncHartCallBack(this.GetProcessValueText), -1, btnAO);
            AsyncHartWorker.Entity.AddAsyncHartCall(call);
        }

        private void FormServiceForLoopTest_Deactivate(object sender, EventArgs e)
        {
            // Empties the worker's list whenever the form loses focus, which also drops the AO
            // call queued on activation.
            AsyncHartWorker.Entity.ClearList();
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            // Copies the meter reading into the pad and selects it, so Enter or Send can write it
            // straight away.
            this.ucNumericPad1.Text = btnMeasure.ValueText.Trim();
            this.ucNumericPad1.SetTextSelected();
        }

        private void FormServiceForDA_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A new delegate instance still removes the handler, because delegate equality
            // compares the target and the method.
            Multimeter.Entity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(this._Multimeter_OnMeasuringValueChanged);
        }

        private void FormServiceForDA_Load(object sender, EventArgs e)
        {
            // Clears the values left from the previous showing of this reused form.
            this.btnAO.ValueText = string.Empty;
            this.ucNumericPad1.Text = string.Empty;
            // Paired with the unsubscribe in Closing, so each showing of the form holds exactly
            // one subscription.
            Multimeter.Entity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(this._Multimeter_OnMeasuringValueChanged);
        }
        #endregion Form Events
    }
}
