using System;
using System.Windows.Forms.ComponentModel;
namespace Dalrafen.Apps.Profibus
{
    partial class FormSearching
    {
        #region Private Member

        private BradaTia.Windows.Forms.IAnimationBox iAnimationBox;
        private BradaTia.Windows.Forms.ucPagePanel pnlDeviceList;
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnSearch;
        private BradaTia.Windows.Forms.ucPanel pnlPageIndicators;
        private BradaTia.Windows.Forms.ucButton btnPre;
        private BradaTia.Windows.Forms.ucLabel lblPages;
        private BradaTia.Windows.Forms.ucButton btnNext;
        private System.Windows.Forms.Label lblTip;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSearching));
            this.lblTip = new System.Windows.Forms.Label();
            this.pnlPageIndicators = new BradaTia.Windows.Forms.ucPanel();
            this.btnPre = new BradaTia.Windows.Forms.ucButton();
            this.lblPages = new BradaTia.Windows.Forms.ucLabel();
            this.btnNext = new BradaTia.Windows.Forms.ucButton();
            this.iAnimationBox = new BradaTia.Windows.Forms.IAnimationBox();
            this.pnlDeviceList = new BradaTia.Windows.Forms.ucPagePanel();
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnSearch = new BradaTia.Windows.Forms.ucButton();
            this.pnlPageIndicators.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.lblTip.ForeColor = System.Drawing.Color.LightGray;
            this.lblTip.Location = new System.Drawing.Point(447, 113);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(327, 78);
            this.lblTip.Text = "Please start to search manually until the PA device is powed on.";
            // 
            // pnlPageIndicators
            // 
            this.pnlPageIndicators.BackColor = System.Drawing.Color.Black;
            this.pnlPageIndicators.Controls.Add(this.btnPre);
            this.pnlPageIndicators.Controls.Add(this.lblPages);
            this.pnlPageIndicators.Controls.Add(this.btnNext);
            this.pnlPageIndicators.Location = new System.Drawing.Point(414, 305);
            this.pnlPageIndicators.Name = "pnlPageIndicators";
            this.pnlPageIndicators.Size = new System.Drawing.Size(102, 171);
            this.pnlPageIndicators.Visible = false;
            // 
            // btnPre
            // 
            this.btnPre.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPre.ActiveImage")));
            this.btnPre.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.btnPre.ForeColor = System.Drawing.Color.White;
            this.btnPre.Image = ((System.Drawing.Image)(resources.GetObject("btnPre.Image")));
            this.btnPre.Location = new System.Drawing.Point(4, 12);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(95, 50);
            this.btnPre.TabIndex = 2;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // lblPages
            // 
            this.lblPages.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblPages.BackColor = System.Drawing.Color.Black;
            this.lblPages.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblPages.ForeColor = System.Drawing.Color.White;
            this.lblPages.Location = new System.Drawing.Point(4, 63);
            this.lblPages.Name = "lblPages";
            this.lblPages.Size = new System.Drawing.Size(95, 50);
            this.lblPages.TabIndex = 6;
            this.lblPages.Text = "ucLabel1";
            // 
            // btnNext
            // 
            this.btnNext.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnNext.ActiveImage")));
            this.btnNext.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.Location = new System.Drawing.Point(4, 114);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(95, 50);
            this.btnNext.TabIndex = 3;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // iAnimationBox
            // 
            this.iAnimationBox.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular);
            this.iAnimationBox.Location = new System.Drawing.Point(587, 130);
            this.iAnimationBox.Name = "iAnimationBox";
            this.iAnimationBox.Size = new System.Drawing.Size(70, 70);
            this.iAnimationBox.TabIndex = 16;
            // 
            // pnlDeviceList
            // 
            this.pnlDeviceList.ItemsPerPage = 7;
            this.pnlDeviceList.Location = new System.Drawing.Point(5, 78);
            this.pnlDeviceList.Name = "pnlDeviceList";
            this.pnlDeviceList.Size = new System.Drawing.Size(390, 401);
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
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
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
            // FormSearching
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.pnlPageIndicators);
            this.Controls.Add(this.iAnimationBox);
            this.Controls.Add(this.pnlDeviceList);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSearching";
            this.Text = "FormSearching";
            this.Load += new System.EventHandler(this.FormSearching_Load);
            this.pnlPageIndicators.ResumeLayout(false);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
