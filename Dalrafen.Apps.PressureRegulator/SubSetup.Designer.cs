using Dalrafen.Apps.PressureRegulator;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.PressureRegulator
{
	partial class SubSetup 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubSetup));
			this.cbVavle = new BradaTia.Windows.Forms.ucCheckBox();
			this.lbCheckVavle = new BradaTia.Windows.Forms.ucLabel();
			this.SetPointsTabButtonList = new BradaTia.Windows.Forms.ucTabButtonList();
			this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
			this.unitLabel3 = new BradaTia.Windows.Forms.ucLabel();
			this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
			this.btnIndicatorError = new BradaTia.Windows.Forms.ucButton();
			this.unitLabel1 = new BradaTia.Windows.Forms.ucLabel();
			this.tlbPressureRegulator = new BradaTia.Windows.Forms.ucToolBar();
			this.ucLabel4 = new BradaTia.Windows.Forms.ucLabel();
			this.btnHighPressure = new BradaTia.Windows.Forms.ucButton();
			this.btnPoint = new BradaTia.Windows.Forms.ucButton();
			this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
			this.btnLowPressure = new BradaTia.Windows.Forms.ucButton();
			this.SuspendLayout();
			// 
			// cbVavle
			// 
			this.cbVavle.ActiveImage = ((System.Drawing.Image)(resources.GetObject("cbVavle.ActiveImage")));
			this.cbVavle.Background = ((System.Drawing.Image)(resources.GetObject("cbVavle.Background")));
			this.cbVavle.Location = new System.Drawing.Point(747, 79);
			this.cbVavle.Name = "cbVavle";
			this.cbVavle.Size = new System.Drawing.Size(50, 50);
			this.cbVavle.TabIndex = 118;
			this.cbVavle.Visible = false;
			// 
			// lbCheckVavle
			// 
			this.lbCheckVavle.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.lbCheckVavle.BackColor = System.Drawing.Color.Black;
			this.lbCheckVavle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.lbCheckVavle.ForeColor = System.Drawing.Color.DimGray;
			this.lbCheckVavle.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_SafetyValveCheck";
			this.lbCheckVavle.Location = new System.Drawing.Point(506, 79);
			this.lbCheckVavle.Name = "lbCheckVavle";
			this.lbCheckVavle.Size = new System.Drawing.Size(240, 50);
			this.lbCheckVavle.TabIndex = 117;
			this.lbCheckVavle.Text = "Check SafetyValve State";
			this.lbCheckVavle.Visible = false;
			// 
			// SetPointsTabButtonList
			// 
			this.SetPointsTabButtonList.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.SetPointsTabButtonList.Columns = 3;
			this.SetPointsTabButtonList.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.SetPointsTabButtonList.ForeColor = System.Drawing.Color.White;
			this.SetPointsTabButtonList.Location = new System.Drawing.Point(170, 314);
			this.SetPointsTabButtonList.Name = "SetPointsTabButtonList";
			this.SetPointsTabButtonList.Rows = 3;
			this.SetPointsTabButtonList.Size = new System.Drawing.Size(600, 150);
			this.SetPointsTabButtonList.TabIndex = 105;
			this.SetPointsTabButtonList.Click += new System.EventHandler(this.SetPointsTabButtonList_Click);
			// 
			// ucLabel2
			// 
			this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel2.BackColor = System.Drawing.Color.Black;
			this.ucLabel2.Border = false;
			this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Setup_Control_Setpoint";
			this.ucLabel2.Location = new System.Drawing.Point(14, 314);
			this.ucLabel2.Name = "ucLabel2";
			this.ucLabel2.Size = new System.Drawing.Size(150, 50);
			this.ucLabel2.TabIndex = 104;
			this.ucLabel2.Text = "设定点";
			// 
			// unitLabel3
			// 
			this.unitLabel3.BackColor = System.Drawing.Color.Black;
			this.unitLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.unitLabel3.ForeColor = System.Drawing.Color.DimGray;
			this.unitLabel3.Location = new System.Drawing.Point(576, 176);
			this.unitLabel3.Name = "unitLabel3";
			this.unitLabel3.Size = new System.Drawing.Size(165, 50);
			this.unitLabel3.TabIndex = 103;
			this.unitLabel3.Text = "%";
			// 
			// ucLabel1
			// 
			this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel1.BackColor = System.Drawing.Color.Black;
			this.ucLabel1.Border = false;
			this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel1.LocalizableTextKeyword = "Dalrafen_Apps_SwitchTest_Tolerance";
			this.ucLabel1.Location = new System.Drawing.Point(14, 107);
			this.ucLabel1.Name = "ucLabel1";
			this.ucLabel1.Size = new System.Drawing.Size(150, 50);
			this.ucLabel1.TabIndex = 91;
			this.ucLabel1.Text = "示值误差";
			// 
			// btnIndicatorError
			// 
			this.btnIndicatorError.Active = false;
			this.btnIndicatorError.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.btnIndicatorError.ForeColor = System.Drawing.Color.White;
			this.btnIndicatorError.LocalizableTextKeyword = "";
			this.btnIndicatorError.Location = new System.Drawing.Point(170, 107);
			this.btnIndicatorError.Name = "btnIndicatorError";
			this.btnIndicatorError.Size = new System.Drawing.Size(200, 50);
			this.btnIndicatorError.TabIndex = 1;
			this.btnIndicatorError.Text = "0";
			this.btnIndicatorError.Click += new System.EventHandler(this.btnIndicatorError_Click);
			// 
			// unitLabel1
			// 
			this.unitLabel1.BackColor = System.Drawing.Color.Black;
			this.unitLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.unitLabel1.ForeColor = System.Drawing.Color.DimGray;
			this.unitLabel1.Location = new System.Drawing.Point(376, 107);
			this.unitLabel1.Name = "unitLabel1";
			this.unitLabel1.Size = new System.Drawing.Size(122, 50);
			this.unitLabel1.TabIndex = 100;
			this.unitLabel1.Text = "%";
			// 
			// tlbPressureRegulator
			// 
			this.tlbPressureRegulator.Dock = System.Windows.Forms.DockStyle.Top;
			this.tlbPressureRegulator.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.tlbPressureRegulator.ForeColor = System.Drawing.Color.White;
			this.tlbPressureRegulator.LocalizableTextKeyword = "";
			this.tlbPressureRegulator.Location = new System.Drawing.Point(0, 0);
			this.tlbPressureRegulator.Name = "tlbPressureRegulator";
			this.tlbPressureRegulator.Size = new System.Drawing.Size(800, 73);
			this.tlbPressureRegulator.TabIndex = 39;
			this.tlbPressureRegulator.OnDoneButtonClicked += new System.EventHandler(this.tlbPressureRegulator_OnDoneButtonClicked);
			this.tlbPressureRegulator.OnCloseButtonClicked += new System.EventHandler(this.tlbPressureRegulator_OnCloseButtonClicked);
			// 
			// ucLabel4
			// 
			this.ucLabel4.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel4.BackColor = System.Drawing.Color.Black;
			this.ucLabel4.Border = false;
			this.ucLabel4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.ucLabel4.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel4.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Range";
			this.ucLabel4.Location = new System.Drawing.Point(14, 176);
			this.ucLabel4.Name = "ucLabel4";
			this.ucLabel4.Size = new System.Drawing.Size(150, 50);
			this.ucLabel4.TabIndex = 97;
			this.ucLabel4.Text = "测量范围";
			// 
			// btnHighPressure
			// 
			this.btnHighPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.btnHighPressure.ForeColor = System.Drawing.Color.White;
			this.btnHighPressure.LocalizableTextKeyword = "";
			this.btnHighPressure.Location = new System.Drawing.Point(370, 176);
			this.btnHighPressure.Name = "btnHighPressure";
			this.btnHighPressure.Size = new System.Drawing.Size(200, 50);
			this.btnHighPressure.TabIndex = 1;
			this.btnHighPressure.Click += new System.EventHandler(this.btnHighPressure_Click);
			// 
			// btnPoint
			// 
			this.btnPoint.Active = false;
			this.btnPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.btnPoint.ForeColor = System.Drawing.Color.White;
			this.btnPoint.LocalizableTextKeyword = "";
			this.btnPoint.Location = new System.Drawing.Point(170, 245);
			this.btnPoint.Name = "btnPoint";
			this.btnPoint.Size = new System.Drawing.Size(200, 50);
			this.btnPoint.TabIndex = 1;
			this.btnPoint.Text = "0";
			this.btnPoint.Click += new System.EventHandler(this.btnPoint_Click);
			// 
			// ucLabel3
			// 
			this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel3.BackColor = System.Drawing.Color.Black;
			this.ucLabel3.Border = false;
			this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.ucLabel3.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel3.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_CalPoints";
			this.ucLabel3.Location = new System.Drawing.Point(14, 245);
			this.ucLabel3.Name = "ucLabel3";
			this.ucLabel3.Size = new System.Drawing.Size(150, 50);
			this.ucLabel3.TabIndex = 95;
			this.ucLabel3.Text = "点数";
			// 
			// btnLowPressure
			// 
			this.btnLowPressure.Active = false;
			this.btnLowPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.btnLowPressure.ForeColor = System.Drawing.Color.White;
			this.btnLowPressure.LocalizableTextKeyword = "";
			this.btnLowPressure.Location = new System.Drawing.Point(170, 176);
			this.btnLowPressure.Name = "btnLowPressure";
			this.btnLowPressure.Size = new System.Drawing.Size(200, 50);
			this.btnLowPressure.TabIndex = 1;
			this.btnLowPressure.Click += new System.EventHandler(this.btnLowPressure_Click);
			// 
			// SubSetup
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.cbVavle);
			this.Controls.Add(this.lbCheckVavle);
			this.Controls.Add(this.SetPointsTabButtonList);
			this.Controls.Add(this.ucLabel2);
			this.Controls.Add(this.unitLabel3);
			this.Controls.Add(this.ucLabel1);
			this.Controls.Add(this.btnIndicatorError);
			this.Controls.Add(this.unitLabel1);
			this.Controls.Add(this.tlbPressureRegulator);
			this.Controls.Add(this.ucLabel4);
			this.Controls.Add(this.btnHighPressure);
			this.Controls.Add(this.btnPoint);
			this.Controls.Add(this.ucLabel3);
			this.Controls.Add(this.btnLowPressure);
			this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SubSetup";
			this.Text = "Setup";
			this.ResumeLayout(false);

		}

		#endregion

		 
		private ucToolBar tlbPressureRegulator; 
		private ucButton btnIndicatorError;
		private ucLabel ucLabel1;
		private ucLabel unitLabel1;
		private ucButton btnPoint;
		private ucLabel ucLabel3;
		private ucButton btnLowPressure;
		private ucButton btnHighPressure;
		private ucLabel ucLabel4;
		private ucLabel unitLabel3;
		private ucLabel ucLabel2;
		private ucTabButtonList SetPointsTabButtonList;
		private ucCheckBox cbVavle;
		private ucLabel lbCheckVavle;
		private ParameterGroup parameterGroup;
		private ParameterGroup copyedParameterGroup;
	}
}
