namespace BradaTia.Pressure
{
    partial class SystemPressureUnitsBox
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
            this.ucPressureUnits = new BradaTia.Pressure.ucPressureUnits();
            this.tlbSystemPressureUnitsBox = new BradaTia.Windows.Forms.ucToolBar();
            this.SuspendLayout();
            // 
            // ucPressureUnits
            // 
            this.ucPressureUnits.BackColor = System.Drawing.Color.Black;
            this.ucPressureUnits.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucPressureUnits.ForeColor = System.Drawing.Color.White;
            this.ucPressureUnits.Location = new System.Drawing.Point(0, 75);
            this.ucPressureUnits.Name = "ucPressureUnits";
            this.ucPressureUnits.Rows = 4;
            this.ucPressureUnits.Size = new System.Drawing.Size(800, 401);
            this.ucPressureUnits.TabIndex = 1;
            this.ucPressureUnits.Text = "ucPressureUnits1";
            this.ucPressureUnits.Click += new System.EventHandler(this.ucPressureUnits_Click);
            // 
            // tlbSystemPressureUnitsBox
            // 
            this.tlbSystemPressureUnitsBox.ButtonDoneVisible = false;
            this.tlbSystemPressureUnitsBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbSystemPressureUnitsBox.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbSystemPressureUnitsBox.ForeColor = System.Drawing.Color.White;
            this.tlbSystemPressureUnitsBox.LocalizableTextKeyword = "Unit";
            this.tlbSystemPressureUnitsBox.Location = new System.Drawing.Point(0, 0);
            this.tlbSystemPressureUnitsBox.Name = "tlbSystemPressureUnitsBox";
            this.tlbSystemPressureUnitsBox.Size = new System.Drawing.Size(800, 73);
            this.tlbSystemPressureUnitsBox.TabIndex = 0;
            this.tlbSystemPressureUnitsBox.OnDoneButtonClicked += new System.EventHandler(this.btnClose_Click);
            this.tlbSystemPressureUnitsBox.OnCloseButtonClicked += new System.EventHandler(this.btnClose_Click);
            // 
            // SystemPressureUnitsBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucPressureUnits);
            this.Controls.Add(this.tlbSystemPressureUnitsBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SystemPressureUnitsBox";
            this.Text = "SystemPressureUnitsBox";
            this.ResumeLayout(false);
        }

        private BradaTia.Windows.Forms.ucToolBar tlbSystemPressureUnitsBox;
        private BradaTia.Pressure.ucPressureUnits ucPressureUnits;
    }
}
