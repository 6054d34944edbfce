namespace Dalrafen.Apps.HART
{
	partial class FormLeftNavi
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

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLeftNavi));
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.btnSetup = new BradaTia.Windows.Forms.ucButton();
            this.btnExit = new BradaTia.Windows.Forms.ucButton();
            this.btnService = new BradaTia.Windows.Forms.ucButton();
            this.btnSearch = new BradaTia.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(204, 166);
            // 
            // btnSetup
            // 
            this.btnSetup.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetup.ActiveImage")));
            this.btnSetup.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetup.ForeColor = System.Drawing.Color.White;
            this.btnSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnSetup.Image")));
            this.btnSetup.LocalizableTextKeyword = "Dalrafen_Apps_HART_Setup";
            this.btnSetup.Location = new System.Drawing.Point(1, 1);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(201, 40);
            this.btnSetup.TabIndex = 46;
            this.btnSetup.Tag = "1";
            this.btnSetup.Text = "Setup";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // btnExit
            // 
            this.btnExit.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnExit.ActiveImage")));
            this.btnExit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnExit.ForeColor = System.Drawing.Color.White;
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.LocalizableTextKeyword = "Dalrafen_Apps_HART_Exit";
            this.btnExit.Location = new System.Drawing.Point(1, 124);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(201, 40);
            this.btnExit.TabIndex = 49;
            this.btnExit.Tag = "4";
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnService
            // 
            this.btnService.Active = false;
            this.btnService.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnService.ActiveImage")));
            this.btnService.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnService.ForeColor = System.Drawing.Color.White;
            this.btnService.Image = ((System.Drawing.Image)(resources.GetObject("btnService.Image")));
            this.btnService.LocalizableTextKeyword = "Dalrafen_Apps_HART_Service";
            this.btnService.Location = new System.Drawing.Point(1, 42);
            this.btnService.Name = "btnService";
            this.btnService.Size = new System.Drawing.Size(201, 40);
            this.btnService.TabIndex = 47;
            this.btnService.Tag = "2";
            this.btnService.Text = "Diag/Service";
            this.btnService.Click += new System.EventHandler(this.btnService_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.ActiveImage")));
            this.btnSearch.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSearch.ForeColor = System.Drawing.Color.White;
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.LocalizableTextKeyword = "Dalrafen_Apps_HART_Polling";
            this.btnSearch.Location = new System.Drawing.Point(1, 83);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(201, 40);
            this.btnSearch.TabIndex = 48;
            this.btnSearch.Tag = "3";
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // FormLeftNavi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(204, 166);
            this.Controls.Add(this.btnSetup);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnService);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.ucPanel1);
            this.Name = "FormLeftNavi";
            this.Text = "FormLeftNavi";
            this.ResumeLayout(false);
        }
        #endregion

        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucButton btnSetup;
        private BradaTia.Windows.Forms.ucButton btnExit;
        private BradaTia.Windows.Forms.ucButton btnService;
        private BradaTia.Windows.Forms.ucButton btnSearch;
	}
}
