using System.ComponentModel;

namespace Dalrafen.Apps.Profibus
{
    partial class FormServiceForSensorTrim
    {
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForSensorTrim));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnSend = new BradaTia.Windows.Forms.ucButton();
            this.btnFetch = new BradaTia.Windows.Forms.ucButton();
            this.ucNumericPad1 = new BradaTia.Windows.Forms.ucNumericPad();
            this.btnControl = new BradaTia.Windows.Forms.ucButton();
            this.btnMeasure = new BradaTia.Windows.Forms.ucButton();
            this.btnVent = new BradaTia.Windows.Forms.ucButton();
            this.btnPV = new Dalrafen.Apps.Profibus.ucParamItemButton();
            this.btnPressure = new Dalrafen.Apps.Profibus.ucParamItemButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.btnSend);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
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
            // btnSend
            // 
            this.btnSend.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSend.ActiveImage")));
            this.btnSend.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.Image")));
            this.btnSend.Location = new System.Drawing.Point(710, 0);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(89, 73);
            this.btnSend.TabIndex = 41;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnFetch
            // 
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnFetch.ForeColor = System.Drawing.Color.White;
            this.btnFetch.LocalizableTextKeyword = "Dalrafen_Apps_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(415, 416);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(380, 55);
            this.btnFetch.TabIndex = 50;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.Click += new System.EventHandler(this.btnFetch_Click);
            // 
            // ucNumericPad1
            // 
            this.ucNumericPad1.BackColor = System.Drawing.Color.Black;
            this.ucNumericPad1.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F, System.Drawing.FontStyle.Regular);
            this.ucNumericPad1.ForeColor = System.Drawing.Color.White;
            this.ucNumericPad1.Location = new System.Drawing.Point(415, 80);
            this.ucNumericPad1.Name = "ucNumericPad1";
            this.ucNumericPad1.Size = new System.Drawing.Size(380, 330);
            this.ucNumericPad1.TabIndex = 49;
            this.ucNumericPad1.Text = "0";
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F, System.Drawing.FontStyle.Regular);
            this.btnControl.ForeColor = System.Drawing.Color.White;
            this.btnControl.Image = ((System.Drawing.Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new System.Drawing.Point(276, 410);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(135, 60);
            this.btnControl.TabIndex = 53;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F, System.Drawing.FontStyle.Regular);
            this.btnMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(141, 410);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(135, 60);
            this.btnMeasure.TabIndex = 52;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F, System.Drawing.FontStyle.Regular);
            this.btnVent.ForeColor = System.Drawing.Color.White;
            this.btnVent.Image = ((System.Drawing.Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new System.Drawing.Point(6, 410);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(135, 60);
            this.btnVent.TabIndex = 51;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new System.EventHandler(this.btnVent_Click);
            // 
            // btnPV
            // 
            this.btnPV.ForeColor = System.Drawing.Color.White;
            this.btnPV.Location = new System.Drawing.Point(6, 80);
            this.btnPV.Name = "btnPV";
            this.btnPV.Size = new System.Drawing.Size(405, 160);
            this.btnPV.TabIndex = 55;
            this.btnPV.Text = "ucParamItemButton1";
            // 
            // btnPressure
            // 
            this.btnPressure.ForeColor = System.Drawing.Color.White;
            this.btnPressure.Location = new System.Drawing.Point(6, 246);
            this.btnPressure.Name = "btnPressure";
            this.btnPressure.Size = new System.Drawing.Size(405, 160);
            this.btnPressure.TabIndex = 56;
            this.btnPressure.Text = "ucParamItemButton1";
            this.btnPressure.Click += new System.EventHandler(this.btnSetPressure_Click);
            // 
            // FormServiceForSensorTrim
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnPressure);
            this.Controls.Add(this.btnPV);
            this.Controls.Add(this.btnControl);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnVent);
            this.Controls.Add(this.btnFetch);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.ucNumericPad1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForSensorTrim";
            this.Text = "FormServiceForSensorTrim";
            this.Deactivate += new System.EventHandler(this.FormServiceForSensorTrim_Deactivate);
            this.Load += new System.EventHandler(this.FormServiceForSensorTrim_Load);
            this.Activated += new System.EventHandler(this.FormServiceForSensorTrim_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormServiceForSensorTrim_Closing);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnSend;
        private BradaTia.Windows.Forms.ucButton btnFetch;
        private BradaTia.Windows.Forms.ucNumericPad ucNumericPad1;
        private BradaTia.Windows.Forms.ucButton btnControl;
        private BradaTia.Windows.Forms.ucButton btnMeasure;
        private BradaTia.Windows.Forms.ucButton btnVent;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private ucParamItemButton btnPV;
        private ucParamItemButton btnPressure;
    }
}
