/*
 * Edits a text value for a device property on an on-screen keypad and writes it to the device
 * through the shared FormWaiting dialog. Keypad Enter and the Done button both start the write,
 * and this form then reads the outcome from FormWaiting. The form closes with OK on success or on
 * a warning-level HART error, and with Cancel only through the close button.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using BradaTia.FieldBus.HART;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    public partial class FormEditForCharacter : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 表示當前正在編輯的屬性
        /// </summary>
        private PropertyInfo property = null;

        /// <summary>
        /// title goes to the header label. prop is the property a confirmed entry is written to;
        /// when it is null, Enter and Done do nothing.
        /// </summary>
        public FormEditForCharacter(string title, PropertyInfo prop)
        {
            InitializeComponent();
            lblTitle.Text = title;

            property = prop;
            
            ucKeyboard1.Style = BradaTia.Windows.Forms.KeypadStyle.Ascii;
            ucKeyboard1.OnPadEnter += new BradaTia.Windows.Forms.OnPadEnterEventHandler(ucNumericPad1_OnEnter);
        }

        /// <summary>
        /// 表示文本輸入框的文本
        /// </summary>
        public string KeyboardText
        {
            get {return ucKeyboard1.Text;}
            set { ucKeyboard1.Text = value;}
        }

        /// <summary>
        /// 表示文本輸入框的允許最大字符長度，當該值大於或等於32時，則採用全鍵盤輸入
        /// </summary>
        public int KeyboardTextMaxLength
        {
            get { return ucKeyboard1.MaxLength; }
            set 
            { 
                ucKeyboard1.MaxLength = value;

                // This only switches upward: setting 40 and then 20 keeps the full keypad, because
                // lower values never restore the ASCII style.
                if (value >= 32) ucKeyboard1.Style = BradaTia.Windows.Forms.KeypadStyle.Full;
            }
        }

        private void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            if (property != null)
            {
                // This blocks until the waiting dialog closes. OK means the write succeeded. Abort
                // means it failed, with the exception in FormWaiting.Result. Cancel means the user
                // aborted the wait; it falls through and leaves this form open.
                DialogResult result = FormWaiting.Entity.ShowWritingDialog(property, ucKeyboard1.Text);

                if (result == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else if (result == DialogResult.Abort)
                {
                    Exception ex = FormWaiting.Result as Exception;
                    if (ex != null)
                    {
                        if (ex is HartException)
                        {
                            HartException hartEx = (HartException)ex;

                            // A warning-level HART error means the device still took the value, so
                            // it is shown as information and the form closes with OK. Returning
                            // here skips the reselection below.
                            if (hartEx.Error.IsWarning)
                            {
                                IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);

                                this.DialogResult = DialogResult.OK;
                                return;
                            }
                            else
                                IMessageBox.Show(uHARTApp.GetHartErrorMessage(hartEx.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                            IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // After any failed write the typed text is selected, so the user can overwrite
                    // it straight away.
                    ucKeyboard1.SetTextSelected();
                }
            }
        }

        public void WritingWork(object obj, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                property.SetValue(uHARTApp.HartEntity.OnlineDevice, obj, null);

                e.Result = null;
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }
        
        private void btnDone_Click(object sender, EventArgs e)
        {
            ucNumericPad1_OnEnter(sender, e);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }        
    }
}
