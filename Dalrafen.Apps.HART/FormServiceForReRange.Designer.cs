namespace Dalrafen.Apps.HART
{
    partial class FormServiceForReRange
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;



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

        #region 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForReRange));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnSend = new BradaTia.Windows.Forms.ucButton();
            this.btnFetch = new BradaTia.Windows.Forms.ucButton();
            this.ucNumericPad1 = new BradaTia.Windows.Forms.ucNumericPad();
            this.btnControl = new BradaTia.Windows.Forms.ucButton();
            this.btnMeasure = new BradaTia.Windows.Forms.ucButton();
            this.btnVent = new BradaTia.Windows.Forms.ucButton();
            this.btnPressure = new BradaTia.Windows.Forms.ucPropertyItemButton();
            this.btnPV = new BradaTia.Windows.Forms.ucPropertyItemButton();
            this.btnCurrent = new BradaTia.Windows.Forms.ucPropertyItemButton();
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
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnFetch.ForeColor = System.Drawing.Color.White;
            this.btnFetch.LocalizableTextKeyword = "Dalrafen_Apps_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(415, 416);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(380, 55);
            this.btnFetch.TabIndex = 52;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.Click += new System.EventHandler(this.btnFetch_Click);
            // 
            // ucNumericPad1
            // 
            this.ucNumericPad1.BackColor = System.Drawing.Color.Black;
            this.ucNumericPad1.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F);
            this.ucNumericPad1.ForeColor = System.Drawing.Color.White;
            this.ucNumericPad1.Location = new System.Drawing.Point(415, 80);
            this.ucNumericPad1.Name = "ucNumericPad1";
            this.ucNumericPad1.Size = new System.Drawing.Size(380, 330);
            this.ucNumericPad1.TabIndex = 51;
            this.ucNumericPad1.Text = "0";
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F);
            this.btnControl.ForeColor = System.Drawing.Color.White;
            this.btnControl.Image = ((System.Drawing.Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new System.Drawing.Point(276, 410);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(135, 60);
            this.btnControl.TabIndex = 58;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F);
            this.btnMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(141, 410);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(135, 60);
            this.btnMeasure.TabIndex = 57;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.AutoAdjustmentFont = true;
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F);
            this.btnVent.ForeColor = System.Drawing.Color.White;
            this.btnVent.Image = ((System.Drawing.Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new System.Drawing.Point(6, 410);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(135, 60);
            this.btnVent.TabIndex = 56;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new System.EventHandler(this.btnVent_Click);
            // 
            // btnPressure
            // 
            this.btnPressure.AppendixText = "";
            this.btnPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnPressure.ForeColor = System.Drawing.Color.White;
            this.btnPressure.Location = new System.Drawing.Point(6, 277);
            this.btnPressure.Name = "btnPressure";
            this.btnPressure.Size = new System.Drawing.Size(405, 130);
            this.btnPressure.TabIndex = 55;
            this.btnPressure.Click += new System.EventHandler(this.btnSetPressure_Click);
            // 
            // btnPV
            // 
            this.btnPV.AppendixText = "";
            this.btnPV.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnPV.ForeColor = System.Drawing.Color.DimGray;
            this.btnPV.Location = new System.Drawing.Point(6, 80);
            this.btnPV.Name = "btnPV";
            this.btnPV.Size = new System.Drawing.Size(405, 96);
            this.btnPV.TabIndex = 54;
            // 
            // btnCurrent
            // 
            this.btnCurrent.AppendixText = "";
            this.btnCurrent.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.btnCurrent.ForeColor = System.Drawing.Color.DimGray;
            this.btnCurrent.Location = new System.Drawing.Point(6, 178);
            this.btnCurrent.Name = "btnCurrent";
            this.btnCurrent.Size = new System.Drawing.Size(405, 96);
            this.btnCurrent.TabIndex = 59;
            // 
            // FormServiceForReRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnCurrent);
            this.Controls.Add(this.btnControl);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnVent);
            this.Controls.Add(this.btnPressure);
            this.Controls.Add(this.btnPV);
            this.Controls.Add(this.btnFetch);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.ucNumericPad1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForReRange";
            this.Text = "FormServiceForReRange";
            this.Deactivate += new System.EventHandler(this.FormServiceForReRange_Deactivate);
            this.Load += new System.EventHandler(this.FormServiceForReRange_Load);
            this.Activated += new System.EventHandler(this.FormServiceForReRange_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormServiceForReRange_Closing);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnSend;
        private BradaTia.Windows.Forms.ucButton btnFetch;
        private BradaTia.Windows.Forms.ucNumericPad ucNumericPad1;
        private BradaTia.Windows.Forms.ucButton btnControl;
        private BradaTia.Windows.Forms.ucButton btnMeasure;
        private BradaTia.Windows.Forms.ucButton btnVent;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnPressure;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnPV;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnCurrent;
    }
}
