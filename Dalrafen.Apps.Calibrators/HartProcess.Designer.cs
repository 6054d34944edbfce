namespace Dalrafen.Apps.Calibrators
{
    partial class HartProcess
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HartProcess));
            this.btnSetPercent = new BradaTia.Windows.Forms.ucButton();
            this.btnSetPVAO = new BradaTia.Windows.Forms.ucButton();
            this.btnSetPV = new BradaTia.Windows.Forms.ucButton();
            this.btnSetLoopCurrent = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSetPercent
            // 
            this.btnSetPercent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetPercent.ActiveImage")));
            this.btnSetPercent.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetPercent.ForeColor = System.Drawing.Color.White;
            this.btnSetPercent.Image = ((System.Drawing.Image)(resources.GetObject("btnSetPercent.Image")));
            this.btnSetPercent.LocalizableTextKeyword = "Dalrafen_Apps_HART_PercentOfRange";
            this.btnSetPercent.Location = new System.Drawing.Point(1, 83);
            this.btnSetPercent.Name = "btnSetPercent";
            this.btnSetPercent.Size = new System.Drawing.Size(201, 40);
            this.btnSetPercent.TabIndex = 2;
            this.btnSetPercent.Tag = "%";
            this.btnSetPercent.Text = "%";
            this.btnSetPercent.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetPVAO
            // 
            this.btnSetPVAO.Active = false;
            this.btnSetPVAO.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetPVAO.ActiveImage")));
            this.btnSetPVAO.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetPVAO.ForeColor = System.Drawing.Color.White;
            this.btnSetPVAO.Image = ((System.Drawing.Image)(resources.GetObject("btnSetPVAO.Image")));
            this.btnSetPVAO.LocalizableTextKeyword = "Dalrafen_Apps_HART_PVAO";
            this.btnSetPVAO.Location = new System.Drawing.Point(1, 42);
            this.btnSetPVAO.Name = "btnSetPVAO";
            this.btnSetPVAO.Size = new System.Drawing.Size(201, 40);
            this.btnSetPVAO.TabIndex = 1;
            this.btnSetPVAO.Tag = "mA";
            this.btnSetPVAO.Text = "PVAO";
            this.btnSetPVAO.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetPV
            // 
            this.btnSetPV.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetPV.ActiveImage")));
            this.btnSetPV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetPV.ForeColor = System.Drawing.Color.White;
            this.btnSetPV.Image = ((System.Drawing.Image)(resources.GetObject("btnSetPV.Image")));
            this.btnSetPV.LocalizableTextKeyword = "Dalrafen_Apps_HART_PV";
            this.btnSetPV.Location = new System.Drawing.Point(1, 1);
            this.btnSetPV.Name = "btnSetPV";
            this.btnSetPV.Size = new System.Drawing.Size(201, 40);
            this.btnSetPV.TabIndex = 0;
            this.btnSetPV.Tag = "mA";
            this.btnSetPV.Text = "PV";
            this.btnSetPV.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetLoopCurrent
            // 
            this.btnSetLoopCurrent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetLoopCurrent.ActiveImage")));
            this.btnSetLoopCurrent.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetLoopCurrent.ForeColor = System.Drawing.Color.White;
            this.btnSetLoopCurrent.Image = ((System.Drawing.Image)(resources.GetObject("btnSetLoopCurrent.Image")));
            this.btnSetLoopCurrent.LocalizableTextKeyword = "Dalrafen_Apps_HART_LoopCurrent";
            this.btnSetLoopCurrent.Location = new System.Drawing.Point(1, 124);
            this.btnSetLoopCurrent.Name = "btnSetLoopCurrent";
            this.btnSetLoopCurrent.Size = new System.Drawing.Size(201, 40);
            this.btnSetLoopCurrent.TabIndex = 3;
            this.btnSetLoopCurrent.Tag = "mA";
            this.btnSetLoopCurrent.Text = "LoopCurrent";
            this.btnSetLoopCurrent.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.btnSetPV);
            this.ucPanel1.Controls.Add(this.btnSetLoopCurrent);
            this.ucPanel1.Controls.Add(this.btnSetPVAO);
            this.ucPanel1.Controls.Add(this.btnSetPercent);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(204, 166);
            // 
            // HartProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(204, 166);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HartProcess";
            this.Text = "FormMeasurements";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BradaTia.Windows.Forms.ucButton btnSetPercent;
        private BradaTia.Windows.Forms.ucButton btnSetPVAO;
        private BradaTia.Windows.Forms.ucButton btnSetPV;
        private BradaTia.Windows.Forms.ucButton btnSetLoopCurrent;
        private BradaTia.Windows.Forms.ucPanel ucPanel1;

    }
}
