/*
 * Shows a dialog that picks the controller's display resolution and edits the setpoint-limit flag
 * and its lower and upper bounds, then writes them to the shared controller and to the
 * Controller.config profile. The constructor builds the resolution choices from the sensor type
 * and minimum digits and shows the current limits. Each limit button opens a numeric entry box
 * with the same floor that Done later checks, and the check box turns both limit buttons on or
 * off. Done validates the limits, swaps reversed ones, assigns and saves them with the digits, and
 * returns OK, while Close returns Cancel without saving.
 */
using System;
using System.Windows.Forms;
using BradaTia.Resources;
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace BradaTia.Instrument.Controllers
{
	/// <summary>
	/// Setup dialog for control resolution and setpoint limits.
	/// </summary>
	public class ControlModeSetup : System.Windows.Forms.Form
	{
        #region Entity/Pressure control ...control and tune page ....24/7/03...
        private BradaTia.Windows.Forms.ucToolBar tlbControlSetup;
        private BradaTia.Windows.Forms.ucLabel ucLabel7;
		private BradaTia.Windows.Forms.ucCheckBox chkSetpointLimitsEnabled;
		private BradaTia.Windows.Forms.ucButton btnSetpointUpper;
		private BradaTia.Windows.Forms.ucButton btnSetpointLower;
        private BradaTia.Windows.Forms.ucTabButtonList btnResolution;
        private BradaTia.Windows.Forms.ucLabel ucLabel6;

		/// <summary>
		/// Stays null unless the designer code adds components, which is why Dispose checks it
		/// before use.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This initial instance is replaced in the constructor by the controller's own limits
		/// object.
		/// </summary>
		SetpointLimits cSetpoint = new SetpointLimits();
		/// <summary>
		/// Every read and write in this dialog goes to the single controller held in
		/// Controller.Entity.
		/// </summary>
		private Controller _Controller = Controller.Entity;
		/// <summary>
		/// The profile file sits under the Profile folder of the application's startup path, and
		/// Done writes both limits and digits to it.
		/// </summary>
		private iProfile  profile= new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code ........
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tlbControlSetup = new BradaTia.Windows.Forms.ucToolBar();
            this.ucLabel7 = new BradaTia.Windows.Forms.ucLabel();
            this.chkSetpointLimitsEnabled = new BradaTia.Windows.Forms.ucCheckBox();
            this.btnSetpointUpper = new BradaTia.Windows.Forms.ucButton();
            this.btnSetpointLower = new BradaTia.Windows.Forms.ucButton();
            this.btnResolution = new BradaTia.Windows.Forms.ucTabButtonList();
            this.ucLabel6 = new BradaTia.Windows.Forms.ucLabel();
            this.SuspendLayout();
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
            this.tlbControlSetup.TabIndex = 53;
            this.tlbControlSetup.Text = "Control Setup";
            this.tlbControlSetup.OnDoneButtonClicked += new System.EventHandler(this.btnDone_Click);
            this.tlbControlSetup.OnCloseButtonClicked += new System.EventHandler(this.btnClose_Click);
            // 
            // ucLabel7
            // 
            this.ucLabel7.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel7.BackColor = System.Drawing.Color.Black;
            this.ucLabel7.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.ucLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel7.LocalizableTextKeyword = "Dalrafen_Setup_Control_SetpointLimits";
            this.ucLabel7.Location = new System.Drawing.Point(3, 217);
            this.ucLabel7.Name = "ucLabel7";
            this.ucLabel7.Size = new System.Drawing.Size(149, 50);
            this.ucLabel7.TabIndex = 101;
            this.ucLabel7.Text = "Setpoint Limits:";
            // 
            // chkSetpointLimitsEnabled
            // 
            this.chkSetpointLimitsEnabled.ForeColor = System.Drawing.Color.White;
            this.chkSetpointLimitsEnabled.Location = new System.Drawing.Point(158, 217);
            this.chkSetpointLimitsEnabled.Name = "chkSetpointLimitsEnabled";
            this.chkSetpointLimitsEnabled.Size = new System.Drawing.Size(192, 50);
            this.chkSetpointLimitsEnabled.TabIndex = 100;
            this.chkSetpointLimitsEnabled.Text = "ucCheckBox1";
            this.chkSetpointLimitsEnabled.CheckStateChanged += new System.EventHandler(this.chkSetpointLimitsEnabled_CheckStateChanged);
            // 
            // btnSetpointUpper
            // 
            this.btnSetpointUpper.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.btnSetpointUpper.ForeColor = System.Drawing.Color.White;
            this.btnSetpointUpper.Location = new System.Drawing.Point(542, 217);
            this.btnSetpointUpper.Name = "btnSetpointUpper";
            this.btnSetpointUpper.Size = new System.Drawing.Size(192, 50);
            this.btnSetpointUpper.TabIndex = 99;
            this.btnSetpointUpper.Text = "10MPa";
            this.btnSetpointUpper.Click += new System.EventHandler(this.btnSetpointURV_Click);
            // 
            // btnSetpointLower
            // 
            this.btnSetpointLower.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.btnSetpointLower.ForeColor = System.Drawing.Color.White;
            this.btnSetpointLower.Location = new System.Drawing.Point(350, 217);
            this.btnSetpointLower.Name = "btnSetpointLower";
            this.btnSetpointLower.Size = new System.Drawing.Size(192, 50);
            this.btnSetpointLower.TabIndex = 98;
            this.btnSetpointLower.Text = "0MPa";
            this.btnSetpointLower.Click += new System.EventHandler(this.btnSetpointLRV_Click);
            // 
            // btnResolution
            // 
            this.btnResolution.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.btnResolution.ButtonsCount = 3;
            this.btnResolution.Columns = 3;
            this.btnResolution.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.btnResolution.ForeColor = System.Drawing.Color.White;
            this.btnResolution.Location = new System.Drawing.Point(158, 155);
            this.btnResolution.Name = "btnResolution";
            this.btnResolution.Rows = 1;
            this.btnResolution.Size = new System.Drawing.Size(576, 50);
            this.btnResolution.TabIndex = 97;
            // 
            // ucLabel6
            // 
            this.ucLabel6.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel6.BackColor = System.Drawing.Color.Black;
            this.ucLabel6.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F, System.Drawing.FontStyle.Regular);
            this.ucLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel6.LocalizableTextKeyword = "Dalrafen_Setup_Control_Resolution";
            this.ucLabel6.Location = new System.Drawing.Point(3, 155);
            this.ucLabel6.Name = "ucLabel6";
            this.ucLabel6.Size = new System.Drawing.Size(150, 50);
            this.ucLabel6.TabIndex = 96;
            this.ucLabel6.Text = "Resolution:";
            // 
            // ControlModeSetup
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
            this.Controls.Add(this.btnResolution);
            this.Controls.Add(this.ucLabel6);
            this.Controls.Add(this.tlbControlSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ControlModeSetup";
            this.Text = "Dalrafen_Setup_ControlModeSetup";
            this.ResumeLayout(false);

		}
		#endregion
        #endregion-------------------------------------------------
        #region Entity/EntityChange........

        /// <summary>
        /// Resolution choices depend on the sensor: a quartz sensor offers 5 to 7 digits, other
        /// sensors 4 to 6.
        /// </summary>
        public ControlModeSetup()
		{
			InitializeComponent();

			if (_Controller.ControllingModule.IsQuartzSensor)
            {
                this.btnResolution.Texts = new string[3] { "5", "6", "7" };
            }
            else
            {
                this.btnResolution.Texts = new string[3] { "4", "5", "6" };
            }

			for (int i = 0; i < btnResolution.Texts.Length; i++)
			{
				// The parse cannot fail for these texts, because both arrays set above contain
				// only digit strings.
				int digits = int.Parse(btnResolution.Texts[i]);
				
				// Choices below the controller's minimum digits are disabled. If the current digit
				// count matches none of the choices, no button is preselected.
				if (digits < _Controller.MinimumDigits)
				{
					btnResolution.SetButtonEnabled(i, false);
				}

				if (_Controller.Digits == digits)
				{
					// The three choices are distinct, so at most one index can match and be
					// selected.
					btnResolution.SelectedIndex = i;
				}
			}

            // Edits are made through this reference to the controller's limits object, so they are
            // not held back until Done is pressed.
            cSetpoint = _Controller.SetpointLimits;
            chkSetpointLimitsEnabled.Checked = _Controller.SetpointLimits.Enabled;

			// The value is rounded to the controller's decimals, so a lower limit of 1.23456 with
			// 3 decimals shows as 1.235 followed by the unit.
			btnSetpointLower.Text = string.Format("{0} {1}", Math.Round(_Controller.SetpointLimits.Lower, _Controller.Decimals), _Controller.PressureUnit);
			btnSetpointUpper.Text = string.Format("{0} {1}", Math.Round(_Controller.SetpointLimits.Upper, _Controller.Decimals), _Controller.PressureUnit);
		}
		#region Private Methods -----
		#region ButtonClick .................
		/// <summary>
		/// Close button
		/// </summary>		
		private void btnClose_Click(object sender, System.EventArgs e)
		{			
			// Setting DialogResult closes the modal dialog, and nothing is written to the
			// controller or the profile.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// OK button
		/// </summary>
		private void btnDone_Click(object sender, System.EventArgs e)
		{			
			// Validation only runs when limits are enabled. Each failure marks the offending
			// button red, beeps and keeps the dialog open.
			if (cSetpoint.Enabled)
			{
				// Equal limits, such as 5 and 5, are rejected because they leave no range for the
				// setpoint.
				if (cSetpoint.Lower == cSetpoint.Upper)
				{
					btnSetpointLower.ForeColor = System.Drawing.Color.Red;
					btnSetpointUpper.ForeColor = System.Drawing.Color.Red;
					Advantech.ISusi.BeepError();
					return;
				}

				float minval = 0;
				// The ceiling of 1e9 lies just above the entry box's upper bound of 999999999, so
				// a value typed through the boxes passes this check.
				float maxval = 1e+9f;

				// A booster drive, or absolute pressure, has a floor of 0. Gauge pressure with
				// another drive allows down to -100 kPa in the current unit.
				if (_Controller.Driving == Drivings.Booster)
				{
					minval = 0;					
				}
				else
				{
					if (_Controller.PressureType == Pressure.PressureType.Absolute)
					{
						minval = 0;
					}
					else
					{
						minval = (float)(Pressure.PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit));
					}
				}

				// The lower limit is checked first, so when both limits are out of range only the
				// lower button is marked red.
				if (cSetpoint.Lower < minval || cSetpoint.Lower > maxval)
				{
					btnSetpointLower.ForeColor = System.Drawing.Color.Red;
					Advantech.ISusi.BeepError();
					return;
				}

				if (cSetpoint.Upper < minval || cSetpoint.Upper > maxval)
				{
					btnSetpointUpper.ForeColor = System.Drawing.Color.Red;
					Advantech.ISusi.BeepError();
					return;
				}

				// Reversed limits are swapped rather than rejected, so lower 10 and upper 2 are
				// saved as 2 to 10.
				if (cSetpoint.Lower > cSetpoint.Upper)
				{
					float tempval = cSetpoint.Upper;
					cSetpoint.Upper = cSetpoint.Lower;
					cSetpoint.Lower = tempval;
				}
			}

			// The limits are assigned back to the controller before saving, so the controller
			// holds the checked and possibly swapped values.
			_Controller.SetpointLimits = cSetpoint;

			// Limits are saved in kPa so the stored values do not depend on the display unit.
			profile.SetValue("SetpointLimits", "Enabled", cSetpoint.Enabled);
			profile.SetValue("SetpointLimits", "Lower", cSetpoint.LowerkPa);
			profile.SetValue("SetpointLimits", "Upper", cSetpoint.UpperkPa);

			// If no resolution button is selected, the current digit count is kept.
			if (btnResolution.SelectedIndex >= 0)
				_Controller.Digits = int.Parse(btnResolution.Texts[btnResolution.SelectedIndex]);
            // Digits are written every time Done succeeds, even when the selection did not change.
            profile.SetValue("Pressure", "Digits", _Controller.Digits.ToString());

			DialogResult = DialogResult.OK;

		}
		#endregion

		#region CheckBox ............
		/// <summary>
		/// Enables or disables both limit buttons to match the check box and records the state in
		/// the limits.
		/// </summary>
		private void chkSetpointLimitsEnabled_CheckStateChanged(object sender, System.EventArgs e)
		{
			// The sender is cast to ucCheckBox because this handler is wired only to the limits
			// check box.
			bool check = ((ucCheckBox)sender).Checked;

			btnSetpointLower.Enabled = btnSetpointUpper.Enabled = check;

			cSetpoint.Enabled = check;
		}
		#endregion

		#region Common ..............
		/// <summary>
		/// The entry box starts at 0 and uses the same floor as the Done validation. The accepted
		/// value is rounded to the display decimals.
		/// </summary>
		private void btnSetpointLRV_Click(object sender, System.EventArgs e)
		{
			INumericBox val = new INumericBox();

			// The box always opens at 0, not at the current limit.
			val.Value = 0;

			if (_Controller.Driving == Drivings.Booster)
			{
				val.Lower = 0;				
			}
			else
			{
				if (_Controller.PressureType == Pressure.PressureType.Absolute)
				{
					val.Lower = 0;
				}
				else
				{
					val.Lower = Pressure.PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit);
				}
			}
			
			val.Upper = 999999999;

			// The 0.####### format drops trailing zeros, so a floor of 0 shows as 0 and the
			// ceiling shows as 999999999.
			val.Title = string.Format("{0} ({1:0.#######} ~ {2:0.#######}){3}", Manager.GetString("Dalrafen_Setup_Control_SetpointLimitsLower"), val.Lower, val.Upper, _Controller.PressureUnit.Name);

			if (val.ShowDialog() == DialogResult.OK)
			{
				cSetpoint.Lower = (float)Math.Round(val.Value, _Controller.Decimals);
				((ucButton)sender).Text = string.Format("{0} {1}", cSetpoint.Lower, _Controller.PressureUnit);
				
				// A new entry clears the red error marking on both buttons.
				btnSetpointLower.ForeColor = System.Drawing.Color.White;
				btnSetpointUpper.ForeColor = System.Drawing.Color.White;
			}
			// The entry box is disposed whether the value was accepted or cancelled.
			val.Dispose();
		}

		/// <summary>
		/// Works like the lower-limit handler, with the same floor and ceiling, but stores the
		/// accepted value as the upper limit.
		/// </summary>
		private void btnSetpointURV_Click(object sender, System.EventArgs e)
		{
			INumericBox val = new INumericBox();

			val.Value = 0;

			if (_Controller.Driving == Drivings.Booster)
			{
				val.Lower = 0;				
			}
			else
			{
				if (_Controller.PressureType == Pressure.PressureType.Absolute)
				{
					val.Lower = 0;
				}
				else
				{
					val.Lower = Pressure.PressureUnits.ConvertFromKPa(-100, _Controller.PressureUnit);
				}
			}
			
			val.Upper = 999999999;

			val.Title = string.Format("{0} ({1:0.#######} ~ {2:0.#######}){3}", Manager.GetString("Dalrafen_Setup_Control_SetpointLimitsUpper"), val.Lower, val.Upper, _Controller.PressureUnit.Name);

			if (val.ShowDialog() == DialogResult.OK)
			{
				// Rounding here matches the decimals used when the button text is first built in
				// the constructor.
				cSetpoint.Upper = (float)Math.Round(val.Value, _Controller.Decimals);
				((ucButton)sender).Text = string.Format("{0} {1}", cSetpoint.Upper, _Controller.PressureUnit);
				
				btnSetpointLower.ForeColor = System.Drawing.Color.White;
				btnSetpointUpper.ForeColor = System.Drawing.Color.White;
			}
			val.Dispose();
		}
		#endregion

		#endregion
        #endregion-------------------------------------------------
	}
}
