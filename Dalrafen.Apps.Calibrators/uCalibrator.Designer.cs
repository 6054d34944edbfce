namespace Dalrafen.Apps.Calibrators
{
    partial class uCalibrator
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uCalibrator));
            this.ucPanel2 = new BradaTia.Windows.Forms.ucPanel();
            this.btnPressureNaviWithoutRange = new BradaTia.Windows.Forms.ucDualButton();
            this.sourcePressure1 = new BradaTia.Instrument.Controllers.SourcePressure();
            this.btnPressureNaviWithMode = new BradaTia.Windows.Forms.ucTrebleButton();
            this.btnZero = new BradaTia.Windows.Forms.ucButton();
            this.btnPressureNavi = new BradaTia.Windows.Forms.ucDualButton();
            this.ucPanel3 = new BradaTia.Windows.Forms.ucPanel();
            this.btnSteppingDown = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingSize = new BradaTia.Windows.Forms.ucButton();
            this.btnSteppingUp = new BradaTia.Windows.Forms.ucButton();
            this.lblPressure = new BradaTia.Windows.Forms.ucLabel();
            this.btnControl = new BradaTia.Windows.Forms.ucButton();
            this.lblPressureUnit = new BradaTia.Windows.Forms.ucLabel();
            this.btnMeasure = new BradaTia.Windows.Forms.ucButton();
            this.btnVent = new BradaTia.Windows.Forms.ucButton();
            this.pnlMeasurement = new BradaTia.Windows.Forms.ucPanel();
            this.SwitchStatusTable = new BradaTia.Windows.Forms.ucTable();
            this.lblMultimeter = new BradaTia.Windows.Forms.ucLabel();
            this.btnMultimeterNavi = new BradaTia.Windows.Forms.ucButton();
            this.lblMultimeterUnit = new BradaTia.Windows.Forms.ucLabel();
            this.btnMultimeterZero = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel2.SuspendLayout();
            this.ucPanel3.SuspendLayout();
            this.pnlMeasurement.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucPanel2
            // 
            this.ucPanel2.BackColor = System.Drawing.Color.Black;
            this.ucPanel2.Border = true;
            this.ucPanel2.Controls.Add(this.btnPressureNaviWithoutRange);
            this.ucPanel2.Controls.Add(this.sourcePressure1);
            this.ucPanel2.Controls.Add(this.btnPressureNaviWithMode);
            this.ucPanel2.Controls.Add(this.btnZero);
            this.ucPanel2.Controls.Add(this.btnPressureNavi);
            this.ucPanel2.Controls.Add(this.ucPanel3);
            this.ucPanel2.Controls.Add(this.lblPressure);
            this.ucPanel2.Controls.Add(this.btnControl);
            this.ucPanel2.Controls.Add(this.lblPressureUnit);
            this.ucPanel2.Controls.Add(this.btnMeasure);
            this.ucPanel2.Controls.Add(this.btnVent);
            this.ucPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucPanel2.Location = new System.Drawing.Point(0, 150);
            this.ucPanel2.Name = "ucPanel2";
            this.ucPanel2.Size = new System.Drawing.Size(800, 255);
            // 
            // btnPressureNaviWithoutRange
            // 
            this.btnPressureNaviWithoutRange.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnPressureNaviWithoutRange.ForeColor = System.Drawing.Color.White;
            this.btnPressureNaviWithoutRange.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithoutRange.Image")));
            this.btnPressureNaviWithoutRange.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithoutRange.ImageLeft")));
            this.btnPressureNaviWithoutRange.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithoutRange.ImageRight")));
            this.btnPressureNaviWithoutRange.Location = new System.Drawing.Point(177, -1);
            this.btnPressureNaviWithoutRange.Name = "btnPressureNaviWithoutRange";
            this.btnPressureNaviWithoutRange.Size = new System.Drawing.Size(170, 44);
            this.btnPressureNaviWithoutRange.TabIndex = 44;
            this.btnPressureNaviWithoutRange.TextLeft = "(0 to 60)MPa";
            this.btnPressureNaviWithoutRange.TextRight = "Setpoint: 0";
            this.btnPressureNaviWithoutRange.Visible = false;
            this.btnPressureNaviWithoutRange.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNaviWithoutRange_OnRightClick);
            this.btnPressureNaviWithoutRange.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnLeftClick);
            // 
            // sourcePressure1
            // 
            this.sourcePressure1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.sourcePressure1.Location = new System.Drawing.Point(6, 43);
            this.sourcePressure1.Name = "sourcePressure1";
            this.sourcePressure1.Size = new System.Drawing.Size(160, 54);
            this.sourcePressure1.TabIndex = 42;
            // 
            // btnPressureNaviWithMode
            // 
            this.btnPressureNaviWithMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnPressureNaviWithMode.ForeColor = System.Drawing.Color.White;
            this.btnPressureNaviWithMode.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithMode.Image")));
            this.btnPressureNaviWithMode.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithMode.ImageLeft")));
            this.btnPressureNaviWithMode.ImageMiddle = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithMode.ImageMiddle")));
            this.btnPressureNaviWithMode.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNaviWithMode.ImageRight")));
            this.btnPressureNaviWithMode.Location = new System.Drawing.Point(352, 0);
            this.btnPressureNaviWithMode.Name = "btnPressureNaviWithMode";
            this.btnPressureNaviWithMode.Size = new System.Drawing.Size(222, 44);
            this.btnPressureNaviWithMode.TabIndex = 40;
            this.btnPressureNaviWithMode.Visible = false;
            this.btnPressureNaviWithMode.OnMiddleClick += new BradaTia.Windows.Forms.OnTrebleButtonClickedEventHandler(this.lblPressure_Click);
            this.btnPressureNaviWithMode.OnRightClick += new BradaTia.Windows.Forms.OnTrebleButtonClickedEventHandler(this.btnPressureNaviWithMode_OnRightClick);
            this.btnPressureNaviWithMode.OnLeftClick += new BradaTia.Windows.Forms.OnTrebleButtonClickedEventHandler(this.btnPressureNavi_OnLeftClick);
            // 
            // btnZero
            // 
            this.btnZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnZero.ActiveImage")));
            this.btnZero.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnZero.ForeColor = System.Drawing.Color.White;
            this.btnZero.Image = ((System.Drawing.Image)(resources.GetObject("btnZero.Image")));
            this.btnZero.LocalizableTextKeyword = "Dalrafen_Setup_ZeroingA_Zero";
            this.btnZero.Location = new System.Drawing.Point(491, 194);
            this.btnZero.Name = "btnZero";
            this.btnZero.Size = new System.Drawing.Size(155, 49);
            this.btnZero.TabIndex = 38;
            this.btnZero.Text = "Zero";
            this.btnZero.Click += new System.EventHandler(this.btnZero_Click);
            // 
            // btnPressureNavi
            // 
            this.btnPressureNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnPressureNavi.ForeColor = System.Drawing.Color.White;
            this.btnPressureNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.Image")));
            this.btnPressureNavi.ImageLeft = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageLeft")));
            this.btnPressureNavi.ImageRight = ((System.Drawing.Image)(resources.GetObject("btnPressureNavi.ImageRight")));
            this.btnPressureNavi.Location = new System.Drawing.Point(1, -1);
            this.btnPressureNavi.Name = "btnPressureNavi";
            this.btnPressureNavi.Size = new System.Drawing.Size(170, 44);
            this.btnPressureNavi.TabIndex = 21;
            this.btnPressureNavi.TextLeft = "(0 to 60)MPa";
            this.btnPressureNavi.TextRight = "Setpoint: 0";
            this.btnPressureNavi.OnRightClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnRightClick);
            this.btnPressureNavi.OnLeftClick += new BradaTia.Windows.Forms.OnDualButtonClickedEventHandler(this.btnPressureNavi_OnLeftClick);
            // 
            // ucPanel3
            // 
            this.ucPanel3.Background = ((System.Drawing.Image)(resources.GetObject("ucPanel3.Background")));
            this.ucPanel3.Controls.Add(this.btnSteppingDown);
            this.ucPanel3.Controls.Add(this.btnSteppingSize);
            this.ucPanel3.Controls.Add(this.btnSteppingUp);
            this.ucPanel3.Location = new System.Drawing.Point(653, 24);
            this.ucPanel3.Name = "ucPanel3";
            this.ucPanel3.Size = new System.Drawing.Size(135, 219);
            // 
            // btnSteppingDown
            // 
            this.btnSteppingDown.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.ActiveImage")));
            this.btnSteppingDown.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingDown.Image")));
            this.btnSteppingDown.Location = new System.Drawing.Point(24, 147);
            this.btnSteppingDown.Name = "btnSteppingDown";
            this.btnSteppingDown.Size = new System.Drawing.Size(87, 61);
            this.btnSteppingDown.TabIndex = 0;
            this.btnSteppingDown.Click += new System.EventHandler(this.btnSteppingDown_Click);
            this.btnSteppingDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSteppingDown_MouseDown);
            this.btnSteppingDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnStepping_MouseUp);
            // 
            // btnSteppingSize
            // 
            this.btnSteppingSize.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.ActiveImage")));
            this.btnSteppingSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSteppingSize.ForeColor = System.Drawing.Color.White;
            this.btnSteppingSize.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingSize.Image")));
            this.btnSteppingSize.Location = new System.Drawing.Point(24, 74);
            this.btnSteppingSize.Name = "btnSteppingSize";
            this.btnSteppingSize.Size = new System.Drawing.Size(87, 69);
            this.btnSteppingSize.TabIndex = 0;
            this.btnSteppingSize.Tag = "1";
            this.btnSteppingSize.Text = "1MPa";
            this.btnSteppingSize.Click += new System.EventHandler(this.btnSteppingSize_Click);
            // 
            // btnSteppingUp
            // 
            this.btnSteppingUp.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.ActiveImage")));
            this.btnSteppingUp.Image = ((System.Drawing.Image)(resources.GetObject("btnSteppingUp.Image")));
            this.btnSteppingUp.Location = new System.Drawing.Point(24, 9);
            this.btnSteppingUp.Name = "btnSteppingUp";
            this.btnSteppingUp.Size = new System.Drawing.Size(87, 61);
            this.btnSteppingUp.TabIndex = 0;
            this.btnSteppingUp.Click += new System.EventHandler(this.btnSteppingUp_Click);
            this.btnSteppingUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSteppingUp_MouseDown);
            this.btnSteppingUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnStepping_MouseUp);
            // 
            // lblPressure
            // 
            this.lblPressure.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressure.BackColor = System.Drawing.Color.Black;
            this.lblPressure.Border = false;
            this.lblPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 56F, System.Drawing.FontStyle.Regular);
            this.lblPressure.ForeColor = System.Drawing.Color.Chocolate;
            this.lblPressure.IsNumericTextAlign = true;
            this.lblPressure.IsVerticalTopAlignment = true;
            this.lblPressure.Location = new System.Drawing.Point(169, 85);
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.Size = new System.Drawing.Size(401, 86);
            this.lblPressure.TabIndex = 13;
            this.lblPressure.Text = "0000.00";
            this.lblPressure.Click += new System.EventHandler(this.lblPressure_Click);
            this.lblPressure.OnLabelLongTouched += new BradaTia.Windows.Forms.OnLabelLongTouchedEventHandler(this.lblPressure_OnLabelLongTouched);
            // 
            // btnControl
            // 
            this.btnControl.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnControl.ActiveImage")));
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnControl.ForeColor = System.Drawing.Color.White;
            this.btnControl.Image = ((System.Drawing.Image)(resources.GetObject("btnControl.Image")));
            this.btnControl.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Control";
            this.btnControl.Location = new System.Drawing.Point(330, 194);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(155, 49);
            this.btnControl.TabIndex = 11;
            this.btnControl.Text = "Control";
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // lblPressureUnit
            // 
            this.lblPressureUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressureUnit.BackColor = System.Drawing.Color.Black;
            this.lblPressureUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblPressureUnit.ForeColor = System.Drawing.Color.White;
            this.lblPressureUnit.Location = new System.Drawing.Point(379, 44);
            this.lblPressureUnit.Name = "lblPressureUnit";
            this.lblPressureUnit.Size = new System.Drawing.Size(191, 40);
            this.lblPressureUnit.TabIndex = 14;
            this.lblPressureUnit.Text = "MPa";
            this.lblPressureUnit.Click += new System.EventHandler(this.lblPressureUnit_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMeasure.ActiveImage")));
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(169, 194);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(155, 49);
            this.btnMeasure.TabIndex = 10;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnVent
            // 
            this.btnVent.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnVent.ActiveImage")));
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnVent.ForeColor = System.Drawing.Color.White;
            this.btnVent.Image = ((System.Drawing.Image)(resources.GetObject("btnVent.Image")));
            this.btnVent.LocalizableTextKeyword = "Dalrafen_Apps_Controller_Vent";
            this.btnVent.Location = new System.Drawing.Point(8, 194);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(155, 49);
            this.btnVent.TabIndex = 12;
            this.btnVent.Text = "Vent";
            this.btnVent.Click += new System.EventHandler(this.btnVent_Click);
            // 
            // pnlMeasurement
            // 
            this.pnlMeasurement.BackColor = System.Drawing.Color.Black;
            this.pnlMeasurement.Border = true;
            this.pnlMeasurement.Controls.Add(this.SwitchStatusTable);
            this.pnlMeasurement.Controls.Add(this.lblMultimeter);
            this.pnlMeasurement.Controls.Add(this.btnMultimeterNavi);
            this.pnlMeasurement.Controls.Add(this.lblMultimeterUnit);
            this.pnlMeasurement.Controls.Add(this.btnMultimeterZero);
            this.pnlMeasurement.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMeasurement.Location = new System.Drawing.Point(0, 0);
            this.pnlMeasurement.Name = "pnlMeasurement";
            this.pnlMeasurement.Size = new System.Drawing.Size(800, 151);
            // 
            // SwitchStatusTable
            // 
            this.SwitchStatusTable.BackColor = System.Drawing.Color.Black;
            this.SwitchStatusTable.BorderColor = System.Drawing.Color.Silver;
            this.SwitchStatusTable.Column = 6;
            this.SwitchStatusTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.SwitchStatusTable.ForeColor = System.Drawing.Color.Silver;
            this.SwitchStatusTable.Line = 2;
            this.SwitchStatusTable.Location = new System.Drawing.Point(515, 51);
            this.SwitchStatusTable.Name = "SwitchStatusTable";
            this.SwitchStatusTable.Size = new System.Drawing.Size(270, 90);
            this.SwitchStatusTable.TabIndex = 22;
            this.SwitchStatusTable.Visible = false;
            // 
            // lblMultimeter
            // 
            this.lblMultimeter.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblMultimeter.BackColor = System.Drawing.Color.Black;
            this.lblMultimeter.Font = new System.Drawing.Font("Lucida Sans Unicode", 56F, System.Drawing.FontStyle.Regular);
            this.lblMultimeter.ForeColor = System.Drawing.Color.Chocolate;
            this.lblMultimeter.IsNumericTextAlign = true;
            this.lblMultimeter.Location = new System.Drawing.Point(8, 50);
            this.lblMultimeter.Name = "lblMultimeter";
            this.lblMultimeter.Size = new System.Drawing.Size(562, 97);
            this.lblMultimeter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.lblMultimeter.TabIndex = 13;
            this.lblMultimeter.Text = "0000.00";
            // 
            // btnMultimeterNavi
            // 
            this.btnMultimeterNavi.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMultimeterNavi.ActiveImage")));
            this.btnMultimeterNavi.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnMultimeterNavi.ForeColor = System.Drawing.Color.White;
            this.btnMultimeterNavi.Image = ((System.Drawing.Image)(resources.GetObject("btnMultimeterNavi.Image")));
            this.btnMultimeterNavi.Location = new System.Drawing.Point(1, 1);
            this.btnMultimeterNavi.Name = "btnMultimeterNavi";
            this.btnMultimeterNavi.Size = new System.Drawing.Size(302, 44);
            this.btnMultimeterNavi.TabIndex = 19;
            this.btnMultimeterNavi.Text = "(-30 ~ 30)mA";
            this.btnMultimeterNavi.Click += new System.EventHandler(this.btnMultimeterNavi_Click);
            // 
            // lblMultimeterUnit
            // 
            this.lblMultimeterUnit.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblMultimeterUnit.BackColor = System.Drawing.Color.Black;
            this.lblMultimeterUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblMultimeterUnit.ForeColor = System.Drawing.Color.White;
            this.lblMultimeterUnit.Location = new System.Drawing.Point(416, 7);
            this.lblMultimeterUnit.Name = "lblMultimeterUnit";
            this.lblMultimeterUnit.Size = new System.Drawing.Size(154, 32);
            this.lblMultimeterUnit.TabIndex = 14;
            this.lblMultimeterUnit.Text = "mA";
            // 
            // btnMultimeterZero
            // 
            this.btnMultimeterZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnMultimeterZero.ActiveImage")));
            this.btnMultimeterZero.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnMultimeterZero.ForeColor = System.Drawing.Color.White;
            this.btnMultimeterZero.Image = ((System.Drawing.Image)(resources.GetObject("btnMultimeterZero.Image")));
            this.btnMultimeterZero.LocalizableTextKeyword = "Dalrafen_Setup_ZeroingA_Zero";
            this.btnMultimeterZero.Location = new System.Drawing.Point(653, 64);
            this.btnMultimeterZero.Name = "btnMultimeterZero";
            this.btnMultimeterZero.Size = new System.Drawing.Size(135, 49);
            this.btnMultimeterZero.TabIndex = 18;
            this.btnMultimeterZero.Click += new System.EventHandler(this.btnMultimeterZero_Click);
            // 
            // uCalibrator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.ucPanel2);
            this.Controls.Add(this.pnlMeasurement);
            this.Name = "uCalibrator";
            this.Size = new System.Drawing.Size(800, 405);
            this.ucPanel2.ResumeLayout(false);
            this.ucPanel3.ResumeLayout(false);
            this.pnlMeasurement.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private BradaTia.Windows.Forms.ucPanel pnlMeasurement;
        private BradaTia.Windows.Forms.ucPanel ucPanel2;
        private BradaTia.Windows.Forms.ucLabel lblMultimeter;
        private BradaTia.Windows.Forms.ucLabel lblPressure;
        private BradaTia.Windows.Forms.ucLabel lblMultimeterUnit;
        private BradaTia.Windows.Forms.ucButton btnControl;
        private BradaTia.Windows.Forms.ucLabel lblPressureUnit;
        private BradaTia.Windows.Forms.ucButton btnMeasure;
        private BradaTia.Windows.Forms.ucButton btnVent;
        private BradaTia.Windows.Forms.ucPanel ucPanel3;
        private BradaTia.Windows.Forms.ucButton btnSteppingDown;
        private BradaTia.Windows.Forms.ucButton btnSteppingSize;
        private BradaTia.Windows.Forms.ucButton btnSteppingUp;
        private BradaTia.Windows.Forms.ucButton btnMultimeterZero;
        private BradaTia.Windows.Forms.ucButton btnMultimeterNavi;
        private BradaTia.Windows.Forms.ucDualButton btnPressureNavi;
        private BradaTia.Windows.Forms.ucTable SwitchStatusTable;
        private BradaTia.Windows.Forms.ucButton btnZero;
        private BradaTia.Windows.Forms.ucTrebleButton btnPressureNaviWithMode;
        private BradaTia.Instrument.Controllers.SourcePressure sourcePressure1;
        private BradaTia.Windows.Forms.ucDualButton btnPressureNaviWithoutRange;
    }
}
