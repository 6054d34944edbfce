/*
 * Collects a number on the pad, checks it against limits taken from the parameter, and writes it
 * through the shared waiting dialog, whose result decides whether this form closes. The
 * constructor wires the pad's Enter to the same handler as the Done button and reads the limits.
 * On a failed write, the handler reads the failure object the waiting dialog leaves in
 * FormWaiting.Result. Callers can preload the pad through Value or ValueText before showing the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

using BradaTia.Advantech;
using BradaTia.Windows.Forms;

using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
    /// <summary>
    /// Dialog that edits one numeric parameter and writes it to the device. It closes with OK only
    /// after the write succeeds; Cancel closes without writing.
    /// </summary>
    public class FormEditForNumeric : System.Windows.Forms.Form
    {
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnDone;
        private BradaTia.Windows.Forms.ucNumericPad ucNumericPad1;
        private BradaTia.Windows.Forms.ucLabel lblTitle;

        /// <summary>
        /// Set once in the constructor. Its limits seed Lower and Upper, and every accepted value
        /// is written to it.
        /// </summary>
        private BradaTia.FieldBus.Profibus.Devices.Params.Param param = null;

        /// <summary>
        /// Lower and Upper are public and are read at each Enter, so a caller can change the range
        /// after construction.
        /// </summary>
        private double _lower = double.MinValue;
        private double _Upper = double.MaxValue;

        private System.ComponentModel.IContainer components = null;

        public FormEditForNumeric(string title, BradaTia.FieldBus.Profibus.Devices.Params.Param para)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Pressing Enter on the pad and clicking Done both reach ucNumericPad1_OnEnter, so
            // both follow one validation and write path.
            ucNumericPad1.OnPadEnter += new BradaTia.Windows.Forms.OnPadEnterEventHandler(ucNumericPad1_OnEnter);
            lblTitle.Text = title;

            param = para;
            // If MinValue or MaxValue cannot be converted, the empty catch keeps the remaining
            // bound at double.MinValue or double.MaxValue, so that side is unlimited. If Lower
            // converts but Upper throws, Lower stays set.
            try
            {
                this.Lower = Convert.ToDouble(param.MinValue);
                this.Upper = Convert.ToDouble(param.MaxValue);
            }
            catch
            {
            }
        }
        public double Value
        {
            get
            {
                // The pad's value can be NaN, for example for text that is not a number, and the
                // handler rejects it on that basis.
                return ucNumericPad1.Value;
            }
            set
            {
                // double.ToString() formats with the current culture, so 2.5 becomes "2.5" or
                // "2,5" depending on the system settings.
                ucNumericPad1.Text = value.ToString();
            }
        }

        public string ValueText
        {
            set
            {
                // Write-only. It takes raw text as it stands and then selects it, as the error
                // paths do before retyping.
                ucNumericPad1.Text = value;
                ucNumericPad1.SetTextSelected();
            }
        }

        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        public double Upper
        {
            get { return _Upper; }
            set { _Upper = value; }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a modal form, so Cancel returns without any write.
            DialogResult = DialogResult.Cancel;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // The sender passed on is the Done button, and the handler never reads it.
            ucNumericPad1_OnEnter(sender, e);
        }

        /// <summary>
        /// The Done button and the pad's Enter both run this path. A value that is not a number is
        /// rejected with a beep before any range check.
        /// </summary>
        private void ucNumericPad1_OnEnter(object sender, EventArgs e)
        {
            if (!double.IsNaN(ucNumericPad1.Value))
            {
                double newval = ucNumericPad1.Value;
                // Both bounds are inclusive.
                if (newval >= this.Lower && newval <= this.Upper)
                {

                    // Struct parameters are not written from this dialog. It returns without
                    // closing and without an error mark.
                    if (param == null || param is StructParam)
                        return;


                    // iswrite is true only for a one-byte-addressed parameter named "Address",
                    // matched case-insensitively.
                    bool iswrite = false;
                    if (null != param.Address && param.Address.Type == AddressingType.Property
                            && "Address".Equals(param.Name, StringComparison.OrdinalIgnoreCase))
                        iswrite = true;
                    // Blocks until the write ends. The value goes as a double together with the
                    // one-byte-address flag. Only OK and Abort are acted on below.
                    DialogResult result = FormWaiting.Entity.ShowWritingDialog(param, newval, iswrite);
                    // Results other than OK and Abort leave the dialog open with the entered
                    // value.
                    if (result == DialogResult.OK)
                        DialogResult = DialogResult.OK;
                    else if (result == DialogResult.Abort)
                    {
                        // An Abort with no Result shows no message and leaves the pad unmarked.
                        if (FormWaiting.Result != null)
                        {
                            // A PAError is only reported. Only other failures mark the pad as an
                            // error and reselect its text for retyping.
                            PAError error = FormWaiting.Result as PAError;
                            if (null != error)
                            {
                                IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(error), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                // A Result that is neither a PAError nor an exception shows no
                                // message, but the pad is still marked as an error.
                                if (FormWaiting.Result is System.Exception)
                                {
                                    Exception ex = FormWaiting.Result as System.Exception;
                                    IMessageBox.Show(ex.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                ucNumericPad1.SetError();
                                ucNumericPad1.SetTextSelected();
                            }
                        }
                    }
                }
                else
                {
                    // Example: with Lower 0 and Upper 100, entering 150 beeps, marks the pad and
                    // selects its text. The dialog stays open and nothing is written.
                    ISusi.BeepError();
                    ucNumericPad1.SetError();
                    ucNumericPad1.SetTextSelected();
                }
            }
            else
            {
                // Same treatment as an out-of-range value, but reached before the bounds are
                // consulted.
                ISusi.BeepError();
                ucNumericPad1.SetError();
                ucNumericPad1.SetTextSelected();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base Form disposes its child controls, including the pad whose event this form
            // subscribed to.
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForNumeric));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.ucNumericPad1 = new BradaTia.Windows.Forms.ucNumericPad();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.btnDone);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 47;
            this.lblTitle.Transparent = true;
            // 
            // btnClose
            // 
            this.btnClose.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage")));
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(89, 73);
            this.btnClose.TabIndex = 41;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnDone
            // 
            this.btnDone.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnDone.ActiveImage")));
            this.btnDone.Image = ((System.Drawing.Image)(resources.GetObject("btnDone.Image")));
            this.btnDone.Location = new System.Drawing.Point(710, 0);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(89, 73);
            this.btnDone.TabIndex = 41;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // ucNumericPad1
            // 
            this.ucNumericPad1.BackColor = System.Drawing.Color.Black;
            this.ucNumericPad1.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F);
            this.ucNumericPad1.ForeColor = System.Drawing.Color.White;
            this.ucNumericPad1.Location = new System.Drawing.Point(160, 84);
            this.ucNumericPad1.Name = "ucNumericPad1";
            this.ucNumericPad1.Size = new System.Drawing.Size(470, 383);
            this.ucNumericPad1.TabIndex = 15;
            this.ucNumericPad1.Text = "0";
            // 
            // FormEditForNumeric
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucNumericPad1);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditForNumeric";
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
