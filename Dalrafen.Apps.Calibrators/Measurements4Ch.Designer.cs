namespace Dalrafen.Apps.Calibrators {
    partial class Measurements4Ch {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Measurements4Ch));
      this.btnSetmV = new BradaTia.Windows.Forms.ucButton();
      this.btnSetV = new BradaTia.Windows.Forms.ucButton();
      this.btnSetmA = new BradaTia.Windows.Forms.ucButton();
      this.btnSetSwitch = new BradaTia.Windows.Forms.ucButton();
      this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
      this.btnSetHart = new BradaTia.Windows.Forms.ucButton();
      this.ucPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnSetmV
      // 
      this.btnSetmV.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetmV.ActiveImage")));
      this.btnSetmV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
      this.btnSetmV.ForeColor = System.Drawing.Color.White;
      this.btnSetmV.Image = ((System.Drawing.Image)(resources.GetObject("btnSetmV.Image")));
      this.btnSetmV.Location = new System.Drawing.Point(1, 83);
      this.btnSetmV.Name = "btnSetmV";
      this.btnSetmV.Size = new System.Drawing.Size(201, 40);
      this.btnSetmV.TabIndex = 39;
      this.btnSetmV.Tag = "3";
      this.btnSetmV.Text = "(-300 ~ 300)mV";
      this.btnSetmV.Click += new System.EventHandler(this.btnSetMeasurement_Click);
      // 
      // btnSetV
      // 
      this.btnSetV.Active = false;
      this.btnSetV.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetV.ActiveImage")));
      this.btnSetV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
      this.btnSetV.ForeColor = System.Drawing.Color.White;
      this.btnSetV.Image = ((System.Drawing.Image)(resources.GetObject("btnSetV.Image")));
      this.btnSetV.Location = new System.Drawing.Point(1, 42);
      this.btnSetV.Name = "btnSetV";
      this.btnSetV.Size = new System.Drawing.Size(201, 40);
      this.btnSetV.TabIndex = 38;
      this.btnSetV.Tag = "2";
      this.btnSetV.Text = "(-30 ~ 30)V";
      this.btnSetV.Click += new System.EventHandler(this.btnSetMeasurement_Click);
      // 
      // btnSetmA
      // 
      this.btnSetmA.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetmA.ActiveImage")));
      this.btnSetmA.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
      this.btnSetmA.ForeColor = System.Drawing.Color.White;
      this.btnSetmA.Image = ((System.Drawing.Image)(resources.GetObject("btnSetmA.Image")));
      this.btnSetmA.Location = new System.Drawing.Point(1, 1);
      this.btnSetmA.Name = "btnSetmA";
      this.btnSetmA.Size = new System.Drawing.Size(201, 40);
      this.btnSetmA.TabIndex = 37;
      this.btnSetmA.Tag = "1";
      this.btnSetmA.Text = "(-30 ~ 30)mA";
      this.btnSetmA.Click += new System.EventHandler(this.btnSetMeasurement_Click);
      // 
      // btnSetSwitch
      // 
      this.btnSetSwitch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetSwitch.ActiveImage")));
      this.btnSetSwitch.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
      this.btnSetSwitch.ForeColor = System.Drawing.Color.White;
      this.btnSetSwitch.Image = ((System.Drawing.Image)(resources.GetObject("btnSetSwitch.Image")));
      this.btnSetSwitch.LocalizableTextKeyword = "Switch";
      this.btnSetSwitch.Location = new System.Drawing.Point(1, 124);
      this.btnSetSwitch.Name = "btnSetSwitch";
      this.btnSetSwitch.Size = new System.Drawing.Size(201, 40);
      this.btnSetSwitch.TabIndex = 39;
      this.btnSetSwitch.Tag = "5";
      this.btnSetSwitch.Text = "Switch";
      this.btnSetSwitch.Click += new System.EventHandler(this.btnSetMeasurement_Click);
      // 
      // ucPanel1
      // 
      this.ucPanel1.BackColor = System.Drawing.Color.Black;
      this.ucPanel1.Border = true;
      this.ucPanel1.Controls.Add(this.btnSetHart);
      this.ucPanel1.Controls.Add(this.btnSetmA);
      this.ucPanel1.Controls.Add(this.btnSetSwitch);
      this.ucPanel1.Controls.Add(this.btnSetV);
      this.ucPanel1.Controls.Add(this.btnSetmV);
      this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ucPanel1.Location = new System.Drawing.Point(0, 0);
      this.ucPanel1.Name = "ucPanel1";
      this.ucPanel1.Size = new System.Drawing.Size(204, 207);
      // 
      // btnSetHart
      // 
      this.btnSetHart.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetHart.ActiveImage")));
      this.btnSetHart.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
      this.btnSetHart.ForeColor = System.Drawing.Color.White;
      this.btnSetHart.Image = ((System.Drawing.Image)(resources.GetObject("btnSetHart.Image")));
      this.btnSetHart.LocalizableTextKeyword = "";
      this.btnSetHart.Location = new System.Drawing.Point(1, 165);
      this.btnSetHart.Name = "btnSetHart";
      this.btnSetHart.Size = new System.Drawing.Size(201, 40);
      this.btnSetHart.TabIndex = 40;
      this.btnSetHart.Tag = "4";
      this.btnSetHart.Text = "Hart";
      this.btnSetHart.Click += new System.EventHandler(this.btnSetMeasurement_Click);
      // 
      // Measurements4Ch
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Black;
      this.ClientSize = new System.Drawing.Size(204, 207);
      this.ControlBox = false;
      this.Controls.Add(this.ucPanel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "Measurements4Ch";
      this.Text = "FormMeasurements";
      this.ucPanel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private BradaTia.Windows.Forms.ucButton btnSetmV;
    private BradaTia.Windows.Forms.ucButton btnSetV;
    private BradaTia.Windows.Forms.ucButton btnSetmA;
    private BradaTia.Windows.Forms.ucButton btnSetSwitch;
    private BradaTia.Windows.Forms.ucPanel ucPanel1;
    private BradaTia.Windows.Forms.ucButton btnSetHart;
  }
}
