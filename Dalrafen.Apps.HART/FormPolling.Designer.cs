namespace Dalrafen.Apps.HART
{
    partial class FormPolling
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計器產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPolling));
            this.lblPollingAddress = new BradaTia.Windows.Forms.ucLabel();
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnSearch = new BradaTia.Windows.Forms.ucButton();
            this.pnlDeviceList = new BradaTia.Windows.Forms.ucPagePanel();
            this.pnlPageIndicators = new BradaTia.Windows.Forms.ucPanel();
            this.btnPre = new BradaTia.Windows.Forms.ucButton();
            this.lblPages = new BradaTia.Windows.Forms.ucLabel();
            this.btnNext = new BradaTia.Windows.Forms.ucButton();
            this.iAnimationBox = new BradaTia.Windows.Forms.IAnimationBox();
            this.pnlTitle.SuspendLayout();
            this.pnlPageIndicators.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPollingAddress
            // 
            this.lblPollingAddress.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPollingAddress.BackColor = System.Drawing.Color.Black;
            this.lblPollingAddress.Border = false;
            this.lblPollingAddress.Font = new System.Drawing.Font("Lucida Sans Unicode", 24F, System.Drawing.FontStyle.Bold);
            this.lblPollingAddress.ForeColor = System.Drawing.Color.Chocolate;
            this.lblPollingAddress.Location = new System.Drawing.Point(570, 110);
            this.lblPollingAddress.Name = "lblPollingAddress";
            this.lblPollingAddress.Size = new System.Drawing.Size(70, 70);
            this.lblPollingAddress.TabIndex = 2;
            this.lblPollingAddress.Text = "0";
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.btnSearch);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_HART_Polling";
            this.lblTitle.Location = new System.Drawing.Point(206, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 43;
            this.lblTitle.Text = "Polling";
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
            // btnSearch
            // 
            this.btnSearch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.ActiveImage")));
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.Location = new System.Drawing.Point(710, 0);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(89, 73);
            this.btnSearch.TabIndex = 41;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // pnlDeviceList
            // 
            this.pnlDeviceList.ItemsPerPage = 7;
            this.pnlDeviceList.Location = new System.Drawing.Point(5, 76);
            this.pnlDeviceList.Name = "pnlDeviceList";
            this.pnlDeviceList.Size = new System.Drawing.Size(390, 401);
            // 
            // pnlPageIndicators
            // 
            this.pnlPageIndicators.BackColor = System.Drawing.Color.Black;
            this.pnlPageIndicators.Controls.Add(this.btnPre);
            this.pnlPageIndicators.Controls.Add(this.lblPages);
            this.pnlPageIndicators.Controls.Add(this.btnNext);
            this.pnlPageIndicators.Location = new System.Drawing.Point(398, 314);
            this.pnlPageIndicators.Name = "pnlPageIndicators";
            this.pnlPageIndicators.Size = new System.Drawing.Size(102, 160);
            // 
            // btnPre
            // 
            this.btnPre.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPre.ActiveImage")));
            this.btnPre.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.btnPre.ForeColor = System.Drawing.Color.White;
            this.btnPre.Image = ((System.Drawing.Image)(resources.GetObject("btnPre.Image")));
            this.btnPre.Location = new System.Drawing.Point(4, 4);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(95, 50);
            this.btnPre.TabIndex = 2;
            // 
            // lblPages
            // 
            this.lblPages.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPages.BackColor = System.Drawing.Color.Black;
            this.lblPages.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblPages.ForeColor = System.Drawing.Color.White;
            this.lblPages.Location = new System.Drawing.Point(4, 56);
            this.lblPages.Name = "lblPages";
            this.lblPages.Size = new System.Drawing.Size(95, 50);
            this.lblPages.TabIndex = 6;
            this.lblPages.Text = "ucLabel1";
            // 
            // btnNext
            // 
            this.btnNext.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnNext.ActiveImage")));
            this.btnNext.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.Location = new System.Drawing.Point(4, 107);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(95, 50);
            this.btnNext.TabIndex = 3;
            // 
            // iAnimationBox
            // 
            this.iAnimationBox.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F);
            this.iAnimationBox.Location = new System.Drawing.Point(570, 202);
            this.iAnimationBox.Name = "iAnimationBox";
            this.iAnimationBox.Size = new System.Drawing.Size(70, 70);
            this.iAnimationBox.TabIndex = 4;
            // 
            // FormPolling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.iAnimationBox);
            this.Controls.Add(this.pnlPageIndicators);
            this.Controls.Add(this.pnlDeviceList);
            this.Controls.Add(this.lblPollingAddress);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPolling";
            this.Text = "FormPolling";
            this.Load += new System.EventHandler(this.FormPolling_Load);
            this.pnlTitle.ResumeLayout(false);
            this.pnlPageIndicators.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnSearch;
        private BradaTia.Windows.Forms.ucLabel lblPollingAddress;
        private BradaTia.Windows.Forms.ucPagePanel pnlDeviceList;
        private BradaTia.Windows.Forms.ucPanel pnlPageIndicators;
        private BradaTia.Windows.Forms.ucButton btnPre;
        private BradaTia.Windows.Forms.ucLabel lblPages;
        private BradaTia.Windows.Forms.ucButton btnNext;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private BradaTia.Windows.Forms.IAnimationBox iAnimationBox;
    }
}
