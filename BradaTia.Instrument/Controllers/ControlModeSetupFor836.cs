/*
 * A borderless dialog for editing the controller's work mode, display resolution and setpoint
 * limits. The constructor copies the current values from the shared Controller.Entity into the
 * controls. Choosing a work mode rebuilds the three resolution choices. The two limit buttons open
 * numeric entry boxes that write into cSetpoint. Done checks the limits, stores them on the
 * controller and in Controller.config, applies the chosen resolution and work mode, and closes
 * with OK. Close returns Cancel.
 */
using System;
using System.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using BradaTia.Profile;
using BradaTia.Resources;

namespace BradaTia.Instrument.Controllers
{
	public class ControlModeSetupFor836 : Form
	{
		#region #Component Designer generated code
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
			this.ucLabel7 = new BradaTia.Windows.Forms.ucLabel();
			this.chkSetpointLimitsEnabled = new BradaTia.Windows.Forms.ucCheckBox();
			this.btnSetpointUpper = new BradaTia.Windows.Forms.ucButton();
			this.btnSetpointLower = new BradaTia.Windows.Forms.ucButton();
			this.btnWorkMode = new BradaTia.Windows.Forms.ucTabButtonList();
			this.lbWorkMode = new BradaTia.Windows.Forms.ucLabel();
			this.btnResolution = new BradaTia.Windows.Forms.ucTabButtonList();
			this.ucLabel6 = new BradaTia.Windows.Forms.ucLabel();
			this.tlbControlSetup = new BradaTia.Windows.Forms.ucToolBar();
			this.SuspendLayout();
			this.ucLabel7.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel7.BackColor = System.Drawing.Color.Black;
			this.ucLabel7.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.ucLabel7.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel7.LocalizableTextKeyword = "Dalrafen_Setup_Control_SetpointLimits";
			this.ucLabel7.Location = new System.Drawing.Point(2, 261);
			this.ucLabel7.Name = "ucLabel7";
			this.ucLabel7.Size = new System.Drawing.Size(149, 50);
			this.ucLabel7.TabIndex = 95;
			this.ucLabel7.Text = "Setpoint Limits:";
			// 
			// chkSetpointLimitsEnabled
			// 
			this.chkSetpointLimitsEnabled.ForeColor = System.Drawing.Color.White;
			this.chkSetpointLimitsEnabled.Location = new System.Drawing.Point(157, 261);
			this.chkSetpointLimitsEnabled.Name = "chkSetpointLimitsEnabled";
			this.chkSetpointLimitsEnabled.Size = new System.Drawing.Size(192, 50);
			this.chkSetpointLimitsEnabled.TabIndex = 94;
			this.chkSetpointLimitsEnabled.Text = "ucCheckBox1";
			this.chkSetpointLimitsEnabled.CheckStateChanged += new System.EventHandler(this.chkSetpointLimitsEnabled_CheckStateChanged);
			// 
			// btnSetpointUpper
			// 
			this.btnSetpointUpper.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.btnSetpointUpper.ForeColor = System.Drawing.Color.White;
			this.btnSetpointUpper.Location = new System.Drawing.Point(541, 261);
			this.btnSetpointUpper.Name = "btnSetpointUpper";
			this.btnSetpointUpper.Size = new System.Drawing.Size(192, 50);
			this.btnSetpointUpper.TabIndex = 93;
			this.btnSetpointUpper.Text = "10MPa";
			this.btnSetpointUpper.Click += new System.EventHandler(this.btnSetpointURV_Click);
			// 
			// btnSetpointLower
			// 
			this.btnSetpointLower.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.btnSetpointLower.ForeColor = System.Drawing.Color.White;
			this.btnSetpointLower.Location = new System.Drawing.Point(349, 261);
			this.btnSetpointLower.Name = "btnSetpointLower";
			this.btnSetpointLower.Size = new System.Drawing.Size(192, 50);
			this.btnSetpointLower.TabIndex = 92;
			this.btnSetpointLower.Text = "0MPa";
			this.btnSetpointLower.Click += new System.EventHandler(this.btnSetpointLRV_Click);
			// 
			// btnWorkMode
			// 
			this.btnWorkMode.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.btnWorkMode.ButtonsCount = 3;
			this.btnWorkMode.Columns = 3;
			this.btnWorkMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.btnWorkMode.ForeColor = System.Drawing.Color.White;
			this.btnWorkMode.LocalizableTextKeywords = new string[] {
        "Dalrafen_Setup_Control_WorkMode0",
        "Dalrafen_Setup_Control_WorkMode1",
        "Dalrafen_Setup_Control_WorkMode2"};
			this.btnWorkMode.Location = new System.Drawing.Point(157, 137);
			this.btnWorkMode.Name = "btnWorkMode";
			this.btnWorkMode.Rows = 1;
			this.btnWorkMode.Size = new System.Drawing.Size(576, 50);
			this.btnWorkMode.TabIndex = 91;
			this.btnWorkMode.OnSelectIndexChanged += new BradaTia.Windows.Forms.ucTabButtonList.OnSelectIndexChangedEventHandler(this.btnWorkMode_OnSelectIndexChanged);
			// 
			// lbWorkMode
			// 
			this.lbWorkMode.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.lbWorkMode.BackColor = System.Drawing.Color.Black;
			this.lbWorkMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.lbWorkMode.ForeColor = System.Drawing.Color.DimGray;
			this.lbWorkMode.LocalizableTextKeyword = "Dalrafen_Setup_Control_WorkMode";
			this.lbWorkMode.Location = new System.Drawing.Point(2, 137);
			this.lbWorkMode.Name = "lbWorkMode";
			this.lbWorkMode.Size = new System.Drawing.Size(150, 50);
			this.lbWorkMode.TabIndex = 90;
			// 
			// btnResolution
			// 
			this.btnResolution.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.btnResolution.ButtonsCount = 3;
			this.btnResolution.Columns = 3;
			this.btnResolution.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.btnResolution.ForeColor = System.Drawing.Color.White;
			this.btnResolution.Location = new System.Drawing.Point(157, 199);
			this.btnResolution.Name = "btnResolution";
			this.btnResolution.Rows = 1;
			this.btnResolution.Size = new System.Drawing.Size(576, 50);
			this.btnResolution.TabIndex = 89;
			// 
			// ucLabel6
			// 
			this.ucLabel6.Alignment = System.Drawing.ContentAlignment.TopRight;
			this.ucLabel6.BackColor = System.Drawing.Color.Black;
			this.ucLabel6.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
			this.ucLabel6.ForeColor = System.Drawing.Color.DimGray;
			this.ucLabel6.LocalizableTextKeyword = "Dalrafen_Setup_Control_Resolution";
			this.ucLabel6.Location = new System.Drawing.Point(2, 199);
			this.ucLabel6.Name = "ucLabel6";
			this.ucLabel6.Size = new System.Drawing.Size(150, 50);
			this.ucLabel6.TabIndex = 88;
			this.ucLabel6.Text = "Resolution:";
			// 
			// tlbControlSetup
			// 
			this.tlbControlSetup.Dock = System.Windows.Forms.DockStyle.Top;
			this.tlbControlSetup.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.tlbControlSetup.ForeColor = System.Drawing.Color.White;
			this.tlbControlSetup.LocalizableTextKeyword = "Dalrafen_Setup_Control_Title";
			this.tlbControlSetup.Location = new System.Drawing.Point(0, 0);
			this.tlbControlSetup.Name = "tlbControlSetup";
			this.tlbControlSetup.Size = new System.Drawing.Size(800, 73);
			this.tlbControlSetup.TabIndex = 52;
			this.tlbControlSetup.Text = "Control Setup";
			this.tlbControlSetup.OnDoneButtonClicked += new System.EventHandler(this.tlbControlSetup_OnDoneButtonClicked);
			this.tlbControlSetup.OnCloseButtonClicked += new System.EventHandler(this.tlbControlSetup_OnCloseButtonClicked);
			// 
			// ControlModeSetupFor836
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.ucLabel7);
			this.Controls.Add(this.chkSetpointLimitsEnabled);
			this.Controls.Add(this.btnSetpointUpper);
			this.Controls.Add(this.btnSetpointLower);
			this.Controls.Add(this.btnWorkMode);
			this.Controls.Add(this.lbWorkMode);
			this.Controls.Add(this.btnResolution);
			this.Controls.Add(this.ucLabel6);
			this.Controls.Add(this.tlbControlSetup);
			this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ControlModeSetupFor836";
			this.Text = "Dalrafen_Setup_ControlModeSetup";
			this.ResumeLayout(false);

		}

		#endregion
		#endregion

		#region #UserControl generated code

		private ucToolBar tlbControlSetup;
		private ucTabButtonList btnWorkMode;
		private ucLabel lbWorkMode;
		private ucTabButtonList btnResolution;
		private ucLabel ucLabel6;
		private ucLabel ucLabel7;
		private ucCheckBox chkSetpointLimitsEnabled;
		private ucButton btnSetpointUpper;
		private ucButton btnSetpointLower;
		#endregion

		#region #Field
		private Controller _Controller = Controller.Entity;
		/// <summary>
		/// Replaced in the constructor by the controller's SetpointLimits. Edits collect here until
		/// Done assigns it back to the controller.
		/// </summary>
		private SetpointLimits cSetpoint = new SetpointLimits();

		/// <summary>
		/// Done writes the SetpointLimits, Pressure/Digits and WorkMode entries to this file.
		/// </summary>
		private iProfile profile = new iProfile(
			string.Format("{0}\\Profile\\Controller.config",
			ApplicationEx.StartupPath));
		#endregion

		#region #Constructor
		public ControlModeSetupFor836()
		{
			InitializeComponent();

			this.cSetpoint = _Controller.SetpointLimits;
			// The work mode enum is cast straight to a button index, and Done casts it back. The
			// button order must therefore match the WorkModes values.
			btnWorkMode.SelectedIndex = (byte)Controller.Entity.WorkMode;

			chkSetpointLimitsEnabled.Checked = _Controller.SetpointLimits.Enabled;
			// Both limit captions show the value rounded to the controller's Decimals, followed by
			// the unit.
			this.btnSetpointLower.Text = string.Format("{0} {1}",
				Math.Round(_Controller.SetpointLimits.Lower, _Controller.Decimals),
				_Controller.PressureUnit);

			this.btnSetpointUpper.Text = string.Format("{0} {1}",
				Math.Round(_Controller.SetpointLimits.Upper, _Controller.Decimals),
				_Controller.PressureUnit);
		}
		#endregion

		#region #Method

		private void chkSetpointLimitsEnabled_CheckStateChanged(object sender, EventArgs e)
		{
			bool setpointLimitsEnabled = ((ucCheckBox)sender).Checked;
			this.btnSetpointLower.Enabled = this.btnSetpointUpper.Enabled = setpointLimitsEnabled;
			// Only the flag is recorded here. Done skips every limit check when this is false, but
			// still saves the flag.
			cSetpoint.Enabled = setpointLimitsEnabled;
		}

		private void btnSetpointLRV_Click(object sender, EventArgs e)
		{
			INumericBox ibSetpointLRV = new INumericBox();
			{
				ibSetpointLRV.Value = 0.0;
				// The entry floor is 0 for booster drive or absolute pressure, and otherwise -100
				// kPa expressed in the current unit. Done repeats the same rule when it checks the
				// limits.
				if (_Controller.Driving == Drivings.Booster)
				{
					ibSetpointLRV.Lower = 0.0;
				}
				else if (_Controller.PressureType == PressureType.Absolute)
				{
					ibSetpointLRV.Lower = 0.0;
				}
				else
				{
					ibSetpointLRV.Lower = PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit);
				}
				// The entry ceiling is 999999999. Done accepts values up to 1000000000.
				ibSetpointLRV.Upper = 999999999;
				string keyword = Resources.Manager.GetString("Dalrafen_Setup_Control_SetpointLimitsLower");
				ibSetpointLRV.Title = string.Format("{0} ({1:0.#######} ~ {2:0.#######}){3}",
					keyword, ibSetpointLRV.Lower, ibSetpointLRV.Upper, _Controller.PressureUnit.Name);

				if ((ibSetpointLRV.ShowDialog() == DialogResult.OK))
				{
					// The value is rounded to Decimals and stored as float. Both buttons are reset
					// to white to clear any red mark left by a failed Done.
					cSetpoint.Lower = (float)(Math.Round(ibSetpointLRV.Value, _Controller.Decimals));
					((Control)sender).Text = string.Format("{0} {1}", cSetpoint.Lower, _Controller.PressureUnit);
					btnSetpointLower.ForeColor = System.Drawing.Color.White;
					btnSetpointUpper.ForeColor = System.Drawing.Color.White;
				}
				// The entry box is disposed whether the user confirmed or cancelled.
				ibSetpointLRV.Dispose();
			}
		}

		/// <summary>
		/// Same flow as the lower-limit handler, but it uses the upper-limit title and writes
		/// cSetpoint.Upper.
		/// </summary>
		private void btnSetpointURV_Click(object sender, EventArgs e)
		{
			INumericBox ibSetpointURV = new INumericBox();
			{
				ibSetpointURV.Value = 0.0;
				if (_Controller.Driving == Drivings.Booster)
				{
					ibSetpointURV.Lower = 0.0;
				}
				else if (_Controller.PressureType == PressureType.Absolute)
				{
					ibSetpointURV.Lower = 0.0;
				}
				else
				{
					ibSetpointURV.Lower = PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit);
				}
				ibSetpointURV.Upper = 999999999;
				string keyword = Resources.Manager.GetString("Dalrafen_Setup_Control_SetpointLimitsUpper");
				ibSetpointURV.Title = string.Format("{0} ({1:0.#######} ~ {2:0.#######}){3}",
					keyword, ibSetpointURV.Lower, ibSetpointURV.Upper, _Controller.PressureUnit.Name);

				if ((ibSetpointURV.ShowDialog() == DialogResult.OK))
				{
					cSetpoint.Upper = (float)(Math.Round(ibSetpointURV.Value, _Controller.Decimals));
					((Control)sender).Text = string.Format("{0} {1}", cSetpoint.Upper, _Controller.PressureUnit);
					btnSetpointLower.ForeColor = System.Drawing.Color.White;
					btnSetpointUpper.ForeColor = System.Drawing.Color.White;
				}
				ibSetpointURV.Dispose();
			}
		}

		private void btnWorkMode_OnSelectIndexChanged(object Sender, int SelectIndex)
		{
			if (SelectIndex >= 0)
			{
				// The selection is cleared first, so nothing stays selected if the current Digits
				// is not among the new enabled choices.
				btnResolution.SelectedIndex = -1;

				// Mode 1 offers 5/6/7 digits for a quartz sensor and 4/5/6 otherwise. Other modes
				// offer 4/5/6 for the SBHH category and 3/4/5 otherwise.
				if (SelectIndex == 1)
				{
					if (_Controller.ControllingModule.IsQuartzSensor)
					{
						btnResolution.Texts = new string[] { "5", "6", "7" };
					}
					else
					{
						btnResolution.Texts = new string[] { "4", "5", "6" };
					}
				}
				else
				{
					if (_Controller.Category == Categories.SBHH)
					{
						btnResolution.Texts = new string[] { "4", "5", "6" };
					}
					else
					{
						btnResolution.Texts = new string[] { "3", "4", "5" };
					}

				}

				// Mode 2 shows only two resolution buttons.
				btnResolution.SetButtonVisible(2, !(SelectIndex == 2));

				for (int i = 0; i < btnResolution.Texts.Length; i++)
				{
					int digit = int.Parse(btnResolution.Texts[i]);
					// In mode 2 the hidden third entry gets digit 0, so it stays disabled and
					// unselected unless MinimumDigits is 0 or less. For example, in mode 0 with a
					// non-SBHH controller, MinimumDigits 4 and Digits 5, the choices are 3/4/5:
					// "3" is disabled and index 2 is selected.
					if ((i == 2) && (SelectIndex == 2))
						digit = 0;

					btnResolution.SetButtonEnabled(i, digit >= _Controller.MinimumDigits);
					if (_Controller.Digits == digit && digit >= _Controller.MinimumDigits)
					{
						btnResolution.SelectedIndex = i;
					}
				}
			}
		}

		private void tlbControlSetup_OnDoneButtonClicked(object sender, EventArgs e)
		{
			if (cSetpoint.Enabled)
			{
				// Equal limits are rejected: both buttons turn red, an error beep sounds and the
				// dialog stays open.
				if (cSetpoint.Lower == cSetpoint.Upper)
				{
					this.btnSetpointLower.ForeColor = System.Drawing.Color.Red;
					this.btnSetpointUpper.ForeColor = System.Drawing.Color.Red;
					ISusi.BeepError();
					return;
				}

				float lower;
				float upper;
				float value;

				lower = 0;
				upper = 1000000000;

				// The floor follows the same rule as the entry boxes, and the ceiling is
				// 1000000000.
				if (_Controller.Driving == Drivings.Booster)
				{
					lower = 0.0f;
				}
				else if (_Controller.PressureType == PressureType.Absolute)
				{
					lower = 0.0f;
				}
				else
				{
					lower = (float)PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit);
				}

				if (cSetpoint.Lower < lower || cSetpoint.Lower > upper)
				{
					this.btnSetpointLower.ForeColor = System.Drawing.Color.Red;
					ISusi.BeepError();
					return;
				}

				if (cSetpoint.Upper < lower || cSetpoint.Upper > upper)
				{
					this.btnSetpointUpper.ForeColor = System.Drawing.Color.Red;
					ISusi.BeepError();
					return;
				}

				// Reversed limits are swapped rather than rejected. For example, Lower 10 and
				// Upper 2 become 2 to 10.
				if (cSetpoint.Lower > cSetpoint.Upper)
				{
					value = cSetpoint.Upper;
					cSetpoint.Upper = cSetpoint.Lower;
					cSetpoint.Lower = value;
				}

			}
			// This runs even with limits disabled. The profile stores the kPa forms, so saved
			// values do not depend on the display unit.
			_Controller.SetpointLimits = cSetpoint;
			profile.SetValue("SetpointLimits", "Enabled", cSetpoint.Enabled);
			profile.SetValue("SetpointLimits", "Lower", cSetpoint.LowerkPa);
			profile.SetValue("SetpointLimits", "Upper", cSetpoint.UpperkPa);

			// When no resolution is selected, this fallback of 6 is never applied. In that case
			// Digits, the work mode and its profile entry all stay unchanged.
			int digits = 6;
			if (btnResolution.SelectedIndex >= 0)
			{
				digits = int.Parse(btnResolution.Texts[btnResolution.SelectedIndex]);
				if (digits != _Controller.Digits)
				{
					_Controller.Digits = digits;
					profile.SetValue("Pressure", "Digits", _Controller.Digits.ToString());
				}

				// When switching to mode 2 while IsPreMaintenance is set, SetMeasure is called
				// before SetWorkMode.
				if (btnWorkMode.SelectedIndex == 2 && Controller.Entity.IsPreMaintenance) //General measure mode 
				{
					Controller.Entity.SetMeasure();
				}

				// If SetWorkMode returns false, only a beep results. The mode is still written to
				// the profile and the dialog still closes with OK.
				if (!_Controller.SetWorkMode((WorkModes)(byte)btnWorkMode.SelectedIndex))
				{
					ISusi.BeepError();
				}
				profile.SetValue("WorkMode", "Mode", btnWorkMode.SelectedIndex);
			}
			DialogResult = DialogResult.OK;
		}

		private void tlbControlSetup_OnCloseButtonClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		#endregion
	}
}
