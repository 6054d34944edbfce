namespace Dalrafen.Apps.HART
{
    partial class FormServiceForPressureZero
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForPressureZero));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnPV = new BradaTia.Windows.Forms.ucPropertyItemButton();
            this.btnPVZero = new BradaTia.Windows.Forms.ucButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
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
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(199, 6);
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
            // btnPV
            // 
            this.btnPV.Enabled = false;
            this.btnPV.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnPV.Location = new System.Drawing.Point(224, 121);
            this.btnPV.Name = "btnPV";
            this.btnPV.Size = new System.Drawing.Size(350, 150);
            this.btnPV.TabIndex = 2;
            this.btnPV.Text = "ucRichButton1";
            // 
            // btnPVZero
            // 
            this.btnPVZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPVZero.ActiveImage")));
            this.btnPVZero.Image = ((System.Drawing.Image)(resources.GetObject("btnPVZero.Image")));
            this.btnPVZero.Location = new System.Drawing.Point(279, 336);
            this.btnPVZero.Name = "btnPVZero";
            this.btnPVZero.Size = new System.Drawing.Size(240, 60);
            this.btnPVZero.TabIndex = 42;
            this.btnPVZero.Click += new System.EventHandler(this.btnPVZero_Click);
            // 
            // FormServiceForPressureZero
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnPVZero);
            this.Controls.Add(this.btnPV);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForPressureZero";
            this.Text = "FormServiceForPressureZero";
            this.Deactivate += new System.EventHandler(this.FormServiceForPressureZero_Deactivate);
            this.Load += new System.EventHandler(this.FormServiceForPressureZero_Load);
            this.Activated += new System.EventHandler(this.FormServiceForPressureZero_Activated);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnPV;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private BradaTia.Windows.Forms.ucButton btnPVZero;
    }
}
