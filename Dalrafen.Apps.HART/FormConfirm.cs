/*
 * Asks the user to confirm writing one value through a property. On Done, it performs the write
 * through FormWaiting and turns the outcome into this dialog's DialogResult. A success or a HART
 * warning closes the form with OK, and Close cancels it. Other HART errors and exceptions are
 * shown in a message box and leave the form open.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    /// <summary>
    /// 操作确认UI
    /// </summary>
    public partial class FormConfirm : Form
    {
        /// <summary>
        /// 通过属性发送命令
        /// </summary>
        private PropertyInfo sendProperty = null;

        /// <summary>
        /// 属性值
        /// </summary>
        private Object propertyValue = null;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="title">UI标题</param>
        /// <param name="sendProp">需要发送的属性</param>
        /// <param name="propValue">属性值</param>
        public FormConfirm(string title, PropertyInfo sendProp, Object propValue)
        {
            InitializeComponent();
            this.lblTitle.Text = title;
            // Property and value are only held here and passed unchanged to ShowWritingDialog when
            // Done is pressed.
            this.sendProperty = sendProp;
            this.propertyValue = propValue;
        }

        /// <summary>
        /// Close按钮事件
        /// </summary>
        /// <param name="sender">Close按钮</param>
        /// <param name="e">事件参数</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Done按钮事件
        /// </summary>
        /// <param name="sender">Done按钮</param>
        /// <param name="e">事件参数</param>
        private void btnDone_Click(object sender, EventArgs e)
        {
            // Abort means the write failed, and FormWaiting.Result is then read as the exception
            // that caused it.
            DialogResult res = FormWaiting.Entity.ShowWritingDialog(this.sendProperty, this.propertyValue);
            if (res == DialogResult.Abort)
            {
                System.Exception ex = FormWaiting.Result as System.Exception;
                // An Abort with no exception in Result shows nothing and keeps the form open.
                if (ex != null)
                {
                    if (ex is BradaTia.FieldBus.HART.HartException)
                    {
                        BradaTia.FieldBus.HART.HartException Ex = (BradaTia.FieldBus.HART.HartException)ex;
                        // A warning-class error is shown as information and still closes the
                        // dialog with OK.
                        if (Ex.Error.IsWarning)
                        {
                            IMessageBox.Show(uHARTApp.GetHartErrorMessage(Ex.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            // Errors leave DialogResult unset, so the modal form stays open for
                            // another attempt or Close.
                            IMessageBox.Show(uHARTApp.GetHartErrorMessage(Ex.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // Exceptions other than HartException are reported by their Message text.
                        IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else if (res == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
