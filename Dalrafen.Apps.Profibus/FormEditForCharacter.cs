using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.FieldBus.Profibus;

namespace Dalrafen.Apps.Profibus
{
    public class FormEditForCharacter : System.Windows.Forms.Form
    {
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnDone;
        private BradaTia.Windows.Forms.ucKeypad ucKeyboard1;
        private BradaTia.Windows.Forms.ucLabel lblTitle;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForCharacter));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.ucKeyboard1 = new BradaTia.Windows.Forms.ucKeypad();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            this.pnlTitle.Background = (System.Drawing.Image)(resources.GetObject("pnlTitle.Background"));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.btnDone);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Alignment = ((System.Drawing.ContentAlignment)(System.Drawing.ContentAlignment.TopCenter));
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 46;
            this.lblTitle.Transparent = true;
            this.btnClose.ActiveImage = (System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage"));
            this.btnClose.Image = (System.Drawing.Image)(resources.GetObject("btnClose.Image"));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(89, 73);
            this.btnClose.TabIndex = 41;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnDone.ActiveImage = (System.Drawing.Image)(resources.GetObject("btnDone.ActiveImage"));
            this.btnDone.Image = (System.Drawing.Image)(resources.GetObject("btnDone.Image"));
            this.btnDone.Location = new System.Drawing.Point(710, 0);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(89, 73);
            this.btnDone.TabIndex = 41;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            this.ucKeyboard1.BackColor = System.Drawing.Color.Black;
            this.ucKeyboard1.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Regular);
            this.ucKeyboard1.ForeColor = System.Drawing.Color.White;
            this.ucKeyboard1.Location = new System.Drawing.Point(28, 92);
            this.ucKeyboard1.Name = "ucKeyboard1";
            this.ucKeyboard1.Size = new System.Drawing.Size(745, 357);
            this.ucKeyboard1.TabIndex = 3;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucKeyboard1);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditForCharacter";
            this.Text = "FormEditForCharacter";
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private BradaTia.FieldBus.Profibus.Devices.Params.Param param = null;

        public FormEditForCharacter(string title, BradaTia.FieldBus.Profibus.Devices.Params.Param para)
        {
            InitializeComponent();

            this.lblTitle.Text = title;

            this.param = para;

            ucKeyboard1.OnPadEnter += new OnPadEnterEventHandler(ucKeyboard1_OnEnter);
        }

        public string KeyboardText
        {
            get
            {
                return this.ucKeyboard1.Text;
            }
            set
            {
                this.ucKeyboard1.Text = value;
            }
        }

        public int KeyboardTextMaxLength
        {
            get
            {
                return this.ucKeyboard1.MaxLength;
            }
            set
            {
                this.ucKeyboard1.MaxLength = value;
            }
        }

        private void ucKeyboard1_OnEnter(object sender, EventArgs e)
        {
            if (this.param != null)
            {
                DialogResult result = FormWaiting.Entity.ShowWritingDialog(this.param, this.ucKeyboard1.Text);
                if (result == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                    return;
                }
                else if (result == DialogResult.Abort)
                {
#if !SIMULATION
                    PAError error = FormWaiting.Result as PAError;
                    if (error != null)
                    {
                        IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(error), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
#endif
                    Exception ex = FormWaiting.Result as Exception;
                    if (ex != null)
                    {
                        IMessageBox.Show(ex.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    this.ucKeyboard1.SetTextSelected();
                }
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            this.ucKeyboard1_OnEnter(sender, e);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
