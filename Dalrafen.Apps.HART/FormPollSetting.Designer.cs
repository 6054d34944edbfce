namespace Dalrafen.Apps.HART
{
    partial class FormPollSetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPollSetting));
            this.ucRadioButton2 = new BradaTia.Windows.Forms.ucRadioButton();
            this.ucRadioButton1 = new BradaTia.Windows.Forms.ucRadioButton();
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucRadioButton2
            // 
            this.ucRadioButton2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucRadioButton2.ForeColor = System.Drawing.Color.White;
            this.ucRadioButton2.LocalizableTextKeyword = "Dalrafen_Apps_HART_External_PowerAndResistor";
            this.ucRadioButton2.Location = new System.Drawing.Point(249, 191);
            this.ucRadioButton2.Name = "ucRadioButton2";
            this.ucRadioButton2.Size = new System.Drawing.Size(280, 50);
            this.ucRadioButton2.TabIndex = 43;
            this.ucRadioButton2.Tag = "2";
            this.ucRadioButton2.Text = "External Power and Resistor";
            this.ucRadioButton2.CheckedChanged += new System.EventHandler(this.ucRadioButton_CheckedChanged);
            // 
            // ucRadioButton1
            // 
            this.ucRadioButton1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucRadioButton1.ForeColor = System.Drawing.Color.White;
            this.ucRadioButton1.LocalizableTextKeyword = "Dalrafen_Apps_HART_Internal_PowerAndResistor";
            this.ucRadioButton1.Location = new System.Drawing.Point(249, 136);
            this.ucRadioButton1.Name = "ucRadioButton1";
            this.ucRadioButton1.Size = new System.Drawing.Size(280, 50);
            this.ucRadioButton1.TabIndex = 42;
            this.ucRadioButton1.Tag = "1";
            this.ucRadioButton1.Text = "Internal Power and Resistor";
            this.ucRadioButton1.CheckedChanged += new System.EventHandler(this.ucRadioButton_CheckedChanged);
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
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_HART_PollSettings";
            this.lblTitle.Location = new System.Drawing.Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 42;
            this.lblTitle.Text = "Poll Settings";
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
            // FormPollSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucRadioButton2);
            this.Controls.Add(this.ucRadioButton1);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormPollSetting";
            this.Text = "FormPollSetting";
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnDone;
        private BradaTia.Windows.Forms.ucRadioButton ucRadioButton2;
        private BradaTia.Windows.Forms.ucRadioButton ucRadioButton1;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
    }
}
