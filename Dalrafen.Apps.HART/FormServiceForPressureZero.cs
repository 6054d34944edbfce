/*
 * Shows the device's primary value and unit live while the pressure controller is vented, and
 * writes zero to a caller-chosen device property on request. GetInstance hands out one shared
 * instance and ClearMemory releases it. Activating the form queues two reads with the shared
 * AsyncHartWorker. The worker calls back into GetProcessValueText, which reads the device property
 * by reflection and hands the text to SetBtnText, which moves to the UI thread. Deactivating or
 * closing clears the worker's list, so polling runs only while the form is active.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using BradaTia;
using BradaTia.Text;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.HART;

using BradaTia.Instrument.Controllers;

namespace Dalrafen.Apps.HART
{
    public partial class FormServiceForPressureZero : Form
    {

        #region static instance

        private static FormServiceForPressureZero entity = null;

        /// <summary>
        /// The first call builds the form; later calls only swap the title and the property to
        /// zero, so the PV and PVUnit lookups from the first build stay in use.
        /// </summary>
        public static FormServiceForPressureZero GetInstance(string title, PropertyInfo zeroProp)
        {
            if (entity == null)
                entity = new FormServiceForPressureZero(title, zeroProp);
            else
            {
                entity.lblTitle.Text = title;
                entity.zeroProperty = zeroProp;
            }
            return entity;
        }

        public static void ClearMemory()
        {
            if (entity != null)
            {
                // Disposing and nulling lets the next GetInstance build a fresh form.
                entity.Dispose(true);
                entity = null;
            }
        }

        Controller _Controller=Controller.Entity;

        #endregion

        PropertyInfo zeroProperty = null;
 
        PropertyInfo pvProperty = null;
        PropertyInfo pvUnitProperty = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormServiceForPressureZero"/> class.
        /// </summary>
        private FormServiceForPressureZero(string title, PropertyInfo zeroProp)
        {
            InitializeComponent();

            // 设置PV按钮的自定义属性
            btnPV.Text = uHARTApp.GetHartString("Dalrafen_Apps_HART_PV");
            btnPV.TextBounds = new Rectangle(15, 5, 200, 25);
            btnPV.ValueBounds = new Rectangle(40, 60, 280, 60);
            btnPV.ValueAlignment = StringAlignment.Center;
            btnPV.ValueColor = Color.Chocolate;
            btnPV.ValueFont = new Font(btnPV.Font.Name, 40.0F, FontStyle.Regular);
            btnPV.AppendixBounds = new Rectangle(100, 30, 230, 25);
            btnPV.AppendixFont = new Font(btnPV.Font.Name, 16.0F, FontStyle.Regular);
            btnPV.Enabled = false;

            lblTitle.Text = title;

            this.zeroProperty = zeroProp;

            // GetProcessValueText compares against these two PropertyInfo objects to choose which
            // part of the button to fill. An online device must exist when the form is first
            // built.
            pvProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PV");
            pvUnitProperty = uHARTApp.HartEntity.OnlineDevice.GetType().GetProperty("PVUnit");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            AsyncHartWorker.Entity.ClearList();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 主站定时调用，获取PV值
        /// </summary>
        public void GetProcessValueText(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            PropertyInfo property = call.Property;
            ucPropertyItemButton btn = call.UserData as ucPropertyItemButton;
            string text = null;

            // Starts as success with the no-value text, so a property of a type other than float
            // or string reports success with no value.
            callResult = AsyncHartCallResult.Success;
            bool isSilent = false;
            text = ucPropertyItemButton.NoValueText;
            try
            {
                if (property != null)
                    if (property.PropertyType == typeof(float))
                    {
                        float value = (float)property.GetGetMethod().Invoke(uHARTApp.HartEntity.OnlineDevice, null);

                        // Only PV uses the device's own decimal count; other float properties get
                        // 4.
                        if (string.Equals(property.Name, "PV", StringComparison.OrdinalIgnoreCase))
                            text = Formatter.Format(value, 6,uHARTApp.HartEntity.OnlineDevice.PVDecimal);
                        else
                            text = Formatter.Format(value, 6, 4);
                    }
                else if (property.PropertyType == typeof(string))
                    text = (string)property.GetValue(uHARTApp.HartEntity.OnlineDevice, null);
            }
            catch (Exception ex)
            {
                // Reflection wraps what the device property throws.
                if (ex is TargetInvocationException) ex = ex.InnerException;
                if (ex is HartException)
                {
                    HartException eHart = (HartException)ex;
                    if (eHart.Error != null && eHart.Error.ErrorCode == HartErrorCode.CommunicationFailure)
                    {
                        // A lost connection counts as silent, so the button drops to the no-value
                        // text at once.
                        isSilent = true;
                    }
                }
                callResult = AsyncHartCallResult.Failure;
            }
            finally
            {
                // Other failures leave the last shown text in place unless the call's fail count
                // is 2. For example, a non-HART exception on a call with CalledFailCount 2
                // replaces the value with the no-value text.
                if (callResult == AsyncHartCallResult.Success
                    || (callResult == AsyncHartCallResult.Failure && (isSilent || call.CalledFailCount == 2)))
                {
                    // PV text goes to the large value slot (0) and the unit to the appendix slot
                    // (1).
                    if (property == pvProperty)
                        SetBtnText(btn, 0, text);
                    else if (property == pvUnitProperty)
                        SetBtnText(btn, 1, text);
                }
            }
        }

        delegate void SetBtnTextCallback(ucPropertyItemButton btn, int valType, string text);

        public void SetBtnText(ucPropertyItemButton btn, int valType, string text)
        {
            if (btn == null)
                return;

            // When called off the UI thread, the same call is replayed on the form's thread
            // through Invoke, which waits for it to finish.
            if (btn.InvokeRequired)
            {
                SetBtnTextCallback d = new SetBtnTextCallback(SetBtnText);
                this.Invoke(d, new object[] { btn, valType, text });
            }
            else
            {
                // Any valType other than 0 or 1 is ignored.
                if (valType == 0)
                    btn.ValueText = text;
                else if (valType == 1)
                    btn.AppendixText = text;
            }
        }

        private void FormServiceForPressureZero_Activated(object sender, EventArgs e)
        {
            // The unit call is queued before the PV call. Both target btnPV, which the worker
            // passes back as UserData.
            AsyncHartCall call = new AsyncHartCall(
            pvUnitProperty, new AsyncHartCallBack(GetProcessValueText), 1, btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(call);

            call = new AsyncHartCall(
            pvProperty, new AsyncHartCallBack(GetProcessValueText), -1, btnPV);
            AsyncHartWorker.Entity.AddAsyncHartCall(call);
        }
        private void FormServiceForPressureZero_Deactivate(object sender, EventArgs e)
        {
            // Stops the reads while another window, such as the writing dialog, is in front.
            AsyncHartWorker.Entity.ClearList();
        }

        private void FormServiceForPressureZero_Load(object sender, EventArgs e)
        {
            //1.先打开进气阀 绝对压力置为0
            if (!_Controller.Vent())
            {
                // A failed vent only beeps; the form still opens.
                BradaTia.Advantech.ISusi.BeepError();
            }
            // Clears any value left from an earlier showing of the shared instance.
            btnPV.ValueText = string.Empty;
        }

        private void btnPVZero_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.zeroProperty != null)
                {
                    // Writes 0 to the chosen property behind a waiting dialog. Abort means the
                    // write failed, and FormWaiting.Result holds the exception.
                    DialogResult dr = FormWaiting.Entity.ShowWritingDialog(this.zeroProperty, 0f);
                    if (dr == DialogResult.Abort)
                    {
                        Exception ex = FormWaiting.Result as Exception;
                        if (ex != null)
                        {
                            if (ex is HartException)
                            {
                                HartException eHart = (HartException)ex;
                                // HART warnings are shown as information, other HART errors as
                                // warnings, and any other exception by its message.
                                if (eHart.Error.IsWarning)
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(eHart.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else
                                    IMessageBox.Show(uHARTApp.GetHartErrorMessage(eHart.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }

                    // Brings the form back to the front so Activated queues the PV reads again
                    // after the dialog cleared them.
                    this.Activate();
                }
            }
            catch
            {
            }
        }
    }
}
