namespace Dalrafen.Apps.PressureRegulator
{
    partial class Result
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Result));
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.lbValveThreshold = new BradaTia.Windows.Forms.ucLabel();
            this.LowTrimedTable = new BradaTia.Windows.Forms.ucTable();
            this.HighTrimedTable = new BradaTia.Windows.Forms.ucTable();
            this.btnTrim = new BradaTia.Windows.Forms.ucButton();
            this.LowUntrimedTable = new BradaTia.Windows.Forms.ucTable();
            this.HighUntrimedTable = new BradaTia.Windows.Forms.ucTable();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Background = ((System.Drawing.Image)(resources.GetObject("ucPanel1.Background")));
            this.ucPanel1.Controls.Add(this.lbValveThreshold);
            this.ucPanel1.Controls.Add(this.LowTrimedTable);
            this.ucPanel1.Controls.Add(this.HighTrimedTable);
            this.ucPanel1.Controls.Add(this.btnTrim);
            this.ucPanel1.Controls.Add(this.LowUntrimedTable);
            this.ucPanel1.Controls.Add(this.HighUntrimedTable);
            this.ucPanel1.Controls.Add(this.btnDone);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(700, 460);
            // 
            // lbValveThreshold
            // 
            this.lbValveThreshold.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.lbValveThreshold.BackColor = System.Drawing.Color.Black;
            this.lbValveThreshold.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.lbValveThreshold.ForeColor = System.Drawing.Color.White;
            this.lbValveThreshold.Location = new System.Drawing.Point(16, 422);
            this.lbValveThreshold.Name = "lbValveThreshold";
            this.lbValveThreshold.Size = new System.Drawing.Size(200, 35);
            this.lbValveThreshold.TabIndex = 188;
            this.lbValveThreshold.Text = "ucLabel2";
            this.lbValveThreshold.Visible = false;
            // 
            // LowTrimedTable
            // 
            this.LowTrimedTable.BackColor = System.Drawing.Color.Black;
            this.LowTrimedTable.BorderColor = System.Drawing.Color.White;
            this.LowTrimedTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.LowTrimedTable.ForeColor = System.Drawing.Color.White;
            this.LowTrimedTable.Location = new System.Drawing.Point(392, 212);
            this.LowTrimedTable.Name = "LowTrimedTable";
            this.LowTrimedTable.Size = new System.Drawing.Size(230, 199);
            this.LowTrimedTable.TabIndex = 186;
            this.LowTrimedTable.Text = "ucTable1";
            this.LowTrimedTable.Visible = false;
            // 
            // HighTrimedTable
            // 
            this.HighTrimedTable.BackColor = System.Drawing.Color.Black;
            this.HighTrimedTable.BorderColor = System.Drawing.Color.White;
            this.HighTrimedTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.HighTrimedTable.ForeColor = System.Drawing.Color.White;
            this.HighTrimedTable.Location = new System.Drawing.Point(16, 207);
            this.HighTrimedTable.Name = "HighTrimedTable";
            this.HighTrimedTable.Size = new System.Drawing.Size(266, 194);
            this.HighTrimedTable.TabIndex = 185;
            this.HighTrimedTable.Text = "ucTable1";
            this.HighTrimedTable.Visible = false;
            // 
            // btnTrim
            // 
            this.btnTrim.BackColor = System.Drawing.Color.Black;
            this.btnTrim.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.btnTrim.ForeColor = System.Drawing.Color.White;
            this.btnTrim.LocalizableTextKeyword = "";
            this.btnTrim.Location = new System.Drawing.Point(273, 422);
            this.btnTrim.Name = "btnTrim";
            this.btnTrim.Size = new System.Drawing.Size(137, 35);
            this.btnTrim.TabIndex = 184;
            this.btnTrim.Text = "修正前";
            this.btnTrim.Click += new System.EventHandler(this.btnTrim_Click);
            // 
            // LowUntrimedTable
            // 
            this.LowUntrimedTable.BackColor = System.Drawing.Color.Black;
            this.LowUntrimedTable.BorderColor = System.Drawing.Color.White;
            this.LowUntrimedTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.LowUntrimedTable.ForeColor = System.Drawing.Color.White;
            this.LowUntrimedTable.Location = new System.Drawing.Point(392, 7);
            this.LowUntrimedTable.Name = "LowUntrimedTable";
            this.LowUntrimedTable.Size = new System.Drawing.Size(230, 199);
            this.LowUntrimedTable.TabIndex = 183;
            this.LowUntrimedTable.Text = "ucTable1";
            // 
            // HighUntrimedTable
            // 
            this.HighUntrimedTable.BackColor = System.Drawing.Color.Black;
            this.HighUntrimedTable.BorderColor = System.Drawing.Color.White;
            this.HighUntrimedTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.HighUntrimedTable.ForeColor = System.Drawing.Color.White;
            this.HighUntrimedTable.Location = new System.Drawing.Point(16, 7);
            this.HighUntrimedTable.Name = "HighUntrimedTable";
            this.HighUntrimedTable.Size = new System.Drawing.Size(266, 194);
            this.HighUntrimedTable.TabIndex = 182;
            this.HighUntrimedTable.Text = "ucTable1";
            // 
            // btnDone
            // 
            this.btnDone.BackColor = System.Drawing.Color.Black;
            this.btnDone.Font = new System.Drawing.Font("Lucida Sans Unicode", 10F);
            this.btnDone.ForeColor = System.Drawing.Color.White;
            this.btnDone.LocalizableTextKeyword = "Dalrafen_Done";
            this.btnDone.Location = new System.Drawing.Point(549, 422);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(137, 35);
            this.btnDone.TabIndex = 181;
            this.btnDone.Text = "Ok";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // Result
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Result";
            this.Text = "Service Packpage";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucButton btnDone;
        private BradaTia.Windows.Forms.ucTable HighUntrimedTable;
        private BradaTia.Windows.Forms.ucTable LowUntrimedTable;
        private BradaTia.Windows.Forms.ucButton btnTrim;
        private BradaTia.Windows.Forms.ucTable LowTrimedTable;
        private BradaTia.Windows.Forms.ucTable HighTrimedTable;
        private BradaTia.Windows.Forms.ucLabel lbValveThreshold;

    }
}
