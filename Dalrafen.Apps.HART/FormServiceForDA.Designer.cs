namespace Dalrafen.Apps.HART
{
    partial class FormServiceForDA
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForDA));
            this.btnMeasure = new BradaTia.Windows.Forms.ucPropertyItemButton();
            this.btnAO = new BradaTia.Windows.Forms.ucPropertyItemButton();
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnSend = new BradaTia.Windows.Forms.ucButton();
            this.ucNumericPad1 = new BradaTia.Windows.Forms.ucNumericPad();
            this.btnFetch = new BradaTia.Windows.Forms.ucButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMeasure
            // 
            this.btnMeasure.AppendixText = "mA";
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnMeasure.Location = new System.Drawing.Point(17, 246);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(350, 160);
            this.btnMeasure.TabIndex = 3;
            this.btnMeasure.Text = "(-30~30)mA";
            this.btnMeasure.Click += new System.EventHandler(this.btnFetch_Click);
            // 
            // btnAO
            // 
            this.btnAO.AppendixText = "mA";
            this.btnAO.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnAO.Location = new System.Drawing.Point(17, 80);
            this.btnAO.Name = "btnAO";
            this.btnAO.Size = new System.Drawing.Size(350, 160);
            this.btnAO.TabIndex = 2;
            this.btnAO.Text = "PVAO";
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
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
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
            // ucNumericPad1
            // 
            this.ucNumericPad1.BackColor = System.Drawing.Color.Black;
            this.ucNumericPad1.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F, System.Drawing.FontStyle.Regular);
            this.ucNumericPad1.ForeColor = System.Drawing.Color.White;
            this.ucNumericPad1.Location = new System.Drawing.Point(400, 80);
            this.ucNumericPad1.Name = "ucNumericPad1";
            this.ucNumericPad1.Size = new System.Drawing.Size(380, 330);
            this.ucNumericPad1.TabIndex = 47;
            this.ucNumericPad1.Text = "0";
            // 
            // btnFetch
            // 
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnFetch.ForeColor = System.Drawing.Color.White;
            this.btnFetch.LocalizableTextKeyword = "Dalrafen_Apps_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(400, 416);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(380, 55);
            this.btnFetch.TabIndex = 48;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.Click += new System.EventHandler(this.btnFetch_Click);
            // 
            // FormServiceForDA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnFetch);
            this.Controls.Add(this.ucNumericPad1);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnAO);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForDA";
            this.Text = "FormServiceForLoopTest";
            this.Deactivate += new System.EventHandler(this.FormServiceForLoopTest_Deactivate);
            this.Load += new System.EventHandler(this.FormServiceForDA_Load);
            this.Activated += new System.EventHandler(this.FormServiceForLoopTest_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormServiceForDA_Closing);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnSend;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnAO;
        private BradaTia.Windows.Forms.ucPropertyItemButton btnMeasure;
        private BradaTia.Windows.Forms.ucNumericPad ucNumericPad1;
        private BradaTia.Windows.Forms.ucButton btnFetch;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
    }
}
