namespace Dalrafen.Apps.HART
{
    partial class FormList
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dalrafen.Apps.HART.FormList));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.pnlPageList = new BradaTia.Windows.Forms.ucPagePanel();
            this.btnPre = new BradaTia.Windows.Forms.ucButton();
            this.btnNext = new BradaTia.Windows.Forms.ucButton();
            this.lblPages = new BradaTia.Windows.Forms.ucLabel();
            this.pnlPageIndicators = new BradaTia.Windows.Forms.ucPanel();
            this.pnlTitle.SuspendLayout();
            this.pnlPageIndicators.SuspendLayout();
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
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(200, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 60);
            this.lblTitle.TabIndex = 44;
            this.lblTitle.Transparent = true;
            // 
            // btnClose
            // 
            this.btnClose.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage")));
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(89, 73);
            this.btnClose.TabIndex = 0;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlPageList
            // 
            this.pnlPageList.ItemsPerPage = 7;
            this.pnlPageList.Location = new System.Drawing.Point(30, 77);
            this.pnlPageList.Name = "pnlPageList";
            this.pnlPageList.Size = new System.Drawing.Size(620, 396);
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
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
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
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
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
            // pnlPageIndicators
            // 
            this.pnlPageIndicators.BackColor = System.Drawing.Color.Black;
            this.pnlPageIndicators.Controls.Add(this.btnPre);
            this.pnlPageIndicators.Controls.Add(this.lblPages);
            this.pnlPageIndicators.Controls.Add(this.btnNext);
            this.pnlPageIndicators.Location = new System.Drawing.Point(670, 291);
            this.pnlPageIndicators.Name = "pnlPageIndicators";
            this.pnlPageIndicators.Size = new System.Drawing.Size(102, 160);
            // 
            // FormList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pnlPageIndicators);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.pnlPageList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormList";
            this.Text = "FormSetup";
            this.Load += new System.EventHandler(this.FormList_Load);
            this.pnlTitle.ResumeLayout(false);
            this.pnlPageIndicators.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private BradaTia.Windows.Forms.ucPagePanel pnlPageList;
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucButton btnPre;
        private BradaTia.Windows.Forms.ucButton btnNext;
        private BradaTia.Windows.Forms.ucLabel lblPages;
        private BradaTia.Windows.Forms.ucPanel pnlPageIndicators;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
    }
}
