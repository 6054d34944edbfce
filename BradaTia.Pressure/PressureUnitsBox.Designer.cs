namespace BradaTia.Pressure
{
    partial class PressureUnitsBox
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PressureUnitsBox));
            this.ucPressureUnits1 = new BradaTia.Pressure.ucPressureUnits();
            this.tlbPressureUnits = new BradaTia.Windows.Forms.ucToolBar();
            this.SuspendLayout();
            // 
            // ucPressureUnits1
            // 
            this.ucPressureUnits1.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ucPressureUnits1.ActiveImage")));
            this.ucPressureUnits1.BackColor = System.Drawing.Color.Black;
            this.ucPressureUnits1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucPressureUnits1.ForeColor = System.Drawing.Color.White;
            this.ucPressureUnits1.Image = ((System.Drawing.Image)(resources.GetObject("ucPressureUnits1.Image")));
            this.ucPressureUnits1.Location = new System.Drawing.Point(0, 74);
            this.ucPressureUnits1.Name = "ucPressureUnits1";
            this.ucPressureUnits1.Size = new System.Drawing.Size(800, 400);
            this.ucPressureUnits1.TabIndex = 0;
            this.ucPressureUnits1.Text = "ucPressureUnits1";
            this.ucPressureUnits1.Click += new System.EventHandler(this.ucPressureUnits1_Click);
            // 
            // tlbPressureUnits
            // 
            this.tlbPressureUnits.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbPressureUnits.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbPressureUnits.ForeColor = System.Drawing.Color.White;
            this.tlbPressureUnits.LocalizableTextKeyword = "Unit";
            this.tlbPressureUnits.Location = new System.Drawing.Point(0, 0);
            this.tlbPressureUnits.Name = "tlbPressureUnits";
            this.tlbPressureUnits.Size = new System.Drawing.Size(800, 73);
            this.tlbPressureUnits.TabIndex = 1;
            this.tlbPressureUnits.OnDoneButtonClicked += new System.EventHandler(this.btnDone_Click);
            this.tlbPressureUnits.OnCloseButtonClicked += new System.EventHandler(this.btnClose_Click);
            // 
            // PressureUnitsBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tlbPressureUnits);
            this.Controls.Add(this.ucPressureUnits1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PressureUnitsBox";
            this.Text = "Dalrafen_Setup_PressureUnitsBox";
            this.ResumeLayout(false);
        }

        private BradaTia.Pressure.ucPressureUnits ucPressureUnits1;
        private BradaTia.Windows.Forms.ucToolBar tlbPressureUnits;
    }
}
