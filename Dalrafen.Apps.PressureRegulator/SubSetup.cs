/*
 * Lets the user edit one ParameterGroup in a borderless form. The constructor clones the group,
 * and every button handler writes only to that clone and refreshes the setpoint buttons from it.
 * The original group changes only when Done passes validation. Done first rejects equal lower and
 * upper bounds, then rejects any setpoint outside the Lower/Upper properties. Those properties
 * take the external module's range when it is online and the group is flagged low, and the
 * internal module's range otherwise.
 */
using System;
using System.Windows.Forms;

using BradaTia;
using Dalrafen.Apps.PressureRegulator;
using BradaTia.Advantech;
using BradaTia.Pressure;
using BradaTia.Instrument.Controllers;
using BradaTia.Windows.Forms;

using System.Drawing;
using System.Text;

namespace Dalrafen.Apps.PressureRegulator
{
	public partial class SubSetup : Form
	{
		private bool isLowParameterGroup = false;
		public bool IsLowParameterGroup
		{
			get
			{
				return isLowParameterGroup;
			}
			set
			{
				isLowParameterGroup = value;
				// The safety-valve check box and its label are shown only for the low group; the
				// designer creates both hidden.
				lbCheckVavle.Visible = cbVavle.Visible = value;
			}
		}

		/// <summary>
		/// Setpoint limit in the current unit, rounded to Controller.Entity.Decimals; it is re-read
		/// on every call, so it follows the external module going online or offline.
		/// </summary>
		public float Lower
		{
			get
			{
				if (Controller.Entity.ExternalModule.IsOnline && IsLowParameterGroup)
				{
					return (float)Math.Round
						( Controller.Entity.ExternalModule.Lower,
						Controller.Entity.Decimals);
				}
				else
				{
					return (float)Math.Round
						( Controller.Entity.InternalModule.Lower,
						Controller.Entity.Decimals);
				}
			}
		}
		
		public float Upper
		{
			get
			{
				if (Controller.Entity.ExternalModule.IsOnline && IsLowParameterGroup)
				{
					return (float)Math.Round
						( Controller.Entity.ExternalModule.Upper,
						Controller.Entity.Decimals);
				}
				else
				{
					return (float)Math.Round
						( Controller.Entity.InternalModule.Upper,
						Controller.Entity.Decimals);
				}
			}
		}
		
		/// <summary>
		/// InitializeComponent must run first because the remaining lines fill its controls; the
		/// clone is the working copy that all handlers edit.
		/// </summary>
		public SubSetup(ParameterGroup paramGroup)
		{
			InitializeComponent();
			parameterGroup = paramGroup;
			copyedParameterGroup = parameterGroup.Clone();

			tlbPressureRegulator.Text = parameterGroup.Name;
			btnIndicatorError.Text = parameterGroup.IndicatorError.ToString();
			btnPoint.Text = parameterGroup.Point.ToString();
			btnLowPressure.Text = BradaTia.Text.Formatter.Format(parameterGroup.Lower, Controller.Entity.Decimals);
			btnHighPressure.Text = BradaTia.Text.Formatter.Format(parameterGroup.Upper, Controller.Entity.Decimals);
			unitLabel3.Text = Controller.Entity.PressureUnitName;
			SetPointsTabButtonList.ButtonsCount = parameterGroup.Point;
			// One button text per point, taken from the first Point entries of Setpoint.
			string[] sp = new string[parameterGroup.Point];
			for (int i = 0; i < sp.Length; i++)
			{
				sp[i] = parameterGroup.Setpoint[i].ToString();
			}
			SetPointsTabButtonList.Texts = sp;
			cbVavle.Checked = parameterGroup.IsCheckSaftyValveEnable;
			
		}

		private void btnIndicatorError_Click(object sender, EventArgs e)
		{
			using (BradaTia.Windows.Forms.INumericBox vBox = new BradaTia.Windows.Forms.INumericBox())
			{
				// Accepts 0.001 to 100 percent; the value goes only into the clone.
				vBox.Lower = 0.001;
				vBox.Upper = 100;
				vBox.Title = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_SwitchTest_Tolerance");
				if (vBox.ShowDialog() == DialogResult.OK)
				{
					btnIndicatorError.Text = vBox.Value.ToString();
					copyedParameterGroup.IndicatorError = (float)vBox.Value;
				}
			}
		}

		private void btnPoint_Click(object sender, EventArgs e)
		{
			using (BradaTia.Windows.Forms.INumericBox vBox = new BradaTia.Windows.Forms.INumericBox())
			{
				vBox.Style = PadStyle.INTLocation;
				vBox.Lower = 3;
				vBox.Upper = 8;
				vBox.Title = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_CalPoints") + "(3 to 8)";
				if (vBox.ShowDialog() == DialogResult.OK)
				{
					btnPoint.Text = vBox.Value.ToString();
					copyedParameterGroup.Point = (int)vBox.Value;
					// GetPoints runs after Point changes and before Setpoint is read back, and the
					// button count is set to the new point count.
					copyedParameterGroup.GetPoints();
					SetPointsTabButtonList.ButtonsCount = copyedParameterGroup.Point;
					string[] sp = new string[copyedParameterGroup.Point];
					for (int i = 0; i < sp.Length; i++)
					{
						sp[i] = copyedParameterGroup.Setpoint[i].ToString();
					}
					SetPointsTabButtonList.Texts = sp;
				}
			}
		}

		private void btnLowPressure_Click(object sender, EventArgs e)
		{
			using (BradaTia.Windows.Forms.INumericBox vBox = new BradaTia.Windows.Forms.INumericBox())
			{
				// Gauge types may go down to -100 kPa, converted to the display unit and rounded;
				// absolute pressure stops at zero. The top is 99000 kPa in the display unit.
				if (Controller.Entity.PressureType != PressureType.Absolute)
				{
					vBox.Lower =
						Math.Round
						(PressureUnits.ConvertFromKPa(-100, Controller.Entity.PressureUnit),
						Controller.Entity.Decimals);
				}
				else
				{
					vBox.Lower = 0;
				}
				vBox.Upper =
					Math.Round
					(PressureUnits.ConvertFromKPa(99000, Controller.Entity.PressureUnit),
					Controller.Entity.Decimals);
				vBox.Title = string.Format("({0:0.#######} ~ {1:0.#######}){2}",
					(float)vBox.Lower, (float)vBox.Upper, Controller.Entity.PressureUnitName);

				if (vBox.ShowDialog() == DialogResult.OK)
				{
					btnLowPressure.Text = BradaTia.Text.Formatter.Format(vBox.Value, Controller.Entity.Decimals);

					// 顯示顏色回白色
					btnHighPressure.ForeColor = Color.White;
					// Clears the red marking that Done puts on both bound buttons when the bounds
					// are equal.
					btnLowPressure.ForeColor = Color.White;

					// Both bounds are parsed back from the button texts, so the clone holds the
					// rounded values shown. If they cross they are swapped in the clone only:
					// entering low 500 while high shows 200 stores Lower 200 and Upper 500, yet
					// the buttons still read 500 and 200.
					copyedParameterGroup.Lower = float.Parse(btnLowPressure.Text);
					copyedParameterGroup.Upper = float.Parse(btnHighPressure.Text);
					if (copyedParameterGroup.Lower > copyedParameterGroup.Upper)
					{
						float tempVal = copyedParameterGroup.Lower;
						copyedParameterGroup.Lower = copyedParameterGroup.Upper;
						copyedParameterGroup.Upper = tempVal;
					}
					
					// ButtonsCount is left as is here because Point has not changed; only the
					// texts are refreshed.
					copyedParameterGroup.GetPoints();
					string[] sp = new string[copyedParameterGroup.Point];
					for (int i = 0; i < sp.Length; i++)
					{
						sp[i] = copyedParameterGroup.Setpoint[i].ToString();
					}
					SetPointsTabButtonList.Texts = sp;
				}
			}
		}

		/// <summary>
		/// Same input range, colour reset, parsing and swap as the low-bound handler, entered from
		/// the other button.
		/// </summary>
		private void btnHighPressure_Click(object sender, EventArgs e)
		{
			using (BradaTia.Windows.Forms.INumericBox vBox = new BradaTia.Windows.Forms.INumericBox())
			{
				if (Controller.Entity.PressureType != PressureType.Absolute)
				{
					vBox.Lower =
						Math.Round
						(PressureUnits.ConvertFromKPa(-100, Controller.Entity.PressureUnit),
						Controller.Entity.Decimals);
				}
				else
				{
					vBox.Lower = 0;
				}
				vBox.Upper =
					Math.Round
					(PressureUnits.ConvertFromKPa(99000, Controller.Entity.PressureUnit),
					Controller.Entity.Decimals);
				vBox.Title = string.Format("({0:0.#######} ~ {1:0.#######}){2}",
					(float)vBox.Lower, (float)vBox.Upper, Controller.Entity.PressureUnitName);

				if (vBox.ShowDialog() == DialogResult.OK)
				{
					btnHighPressure.Text = BradaTia.Text.Formatter.Format(vBox.Value, Controller.Entity.Decimals);
					// 顯示顏色回白色
					btnHighPressure.ForeColor = Color.White;
					btnLowPressure.ForeColor = Color.White;

					copyedParameterGroup.Lower = float.Parse(btnLowPressure.Text);
					copyedParameterGroup.Upper = float.Parse(btnHighPressure.Text);
					if (copyedParameterGroup.Lower > copyedParameterGroup.Upper)
					{
						float temp = copyedParameterGroup.Lower;
						copyedParameterGroup.Lower = copyedParameterGroup.Upper;
						copyedParameterGroup.Upper = temp;
					}

					copyedParameterGroup.GetPoints();
					string[] sp = new string[copyedParameterGroup.Point];
					for (int i = 0; i < sp.Length; i++)
					{
						sp[i] = copyedParameterGroup.Setpoint[i].ToString();
					}
					SetPointsTabButtonList.Texts = sp;
				}
			}
		}

		private void SetPointsTabButtonList_Click(object sender, EventArgs e)
		{
			// -1 means no setpoint button is selected.
			if (SetPointsTabButtonList.SelectedIndex == -1)
			{
				return;
			}
			else
			{
				// 顯示範圍 下限~上限 單位
				using (BradaTia.Windows.Forms.INumericBox vBox = new BradaTia.Windows.Forms.INumericBox())
				{
					// Limits come from the module range properties, not from the group's own
					// bounds.
					vBox.Lower = Lower;
					vBox.Upper = Upper;
					vBox.Title = string.Format("({0} to {1}){2}",
						(float)vBox.Lower, (float)vBox.Upper,
						Controller.Entity.PressureUnitName);

					if (vBox.ShowDialog() == DialogResult.OK)
					{
						// The rounded value is written to the chosen slot and to its mirror
						// counted from the end: with a Setpoint array of length 5, picking index 1
						// sets indexes 1 and 3, while index 2 is its own mirror.
						copyedParameterGroup.Setpoint[SetPointsTabButtonList.SelectedIndex] =
						copyedParameterGroup.Setpoint[copyedParameterGroup.Setpoint.Length - 1 - SetPointsTabButtonList.SelectedIndex]
							= (float)Math.Round(vBox.Value, Controller.Entity.Decimals);
						string[] sp = new string[copyedParameterGroup.Point];
						for (int i = 0; i < sp.Length; i++)
						{
							sp[i] = copyedParameterGroup.Setpoint[i].ToString();
						}
						SetPointsTabButtonList.Texts = sp;
					}
					// Selection is cleared whether or not OK was pressed, so no button stays
					// selected after the dialog.
					SetPointsTabButtonList.SelectedIndex = -1;
				}
			}
		}

		private void tlbPressureRegulator_OnCloseButtonClicked(object sender, EventArgs e)
		{
			// Only the clone was edited, so cancelling leaves the original group unchanged.
			this.DialogResult = DialogResult.Cancel;
		}

		private void tlbPressureRegulator_OnDoneButtonClicked(object sender, EventArgs e)
		{
			// Equal bounds leave no range: both bound buttons turn red and the form stays open
			// until one bound is changed.
			if (copyedParameterGroup.Lower == copyedParameterGroup.Upper)
			{
				ISusi.BeepError();
				btnHighPressure.ForeColor = Color.Red;
				btnLowPressure.ForeColor = Color.Red;
				return;
			}
			float lu = Lower;
			float uu = Upper;
			for (int i = 0; i < copyedParameterGroup.Setpoint.Length; i++)
			{
				// The first setpoint outside the module range is reported, with its value put in
				// place of the "xxxx" placeholder, and nothing is saved.
				if (copyedParameterGroup.Setpoint[i] < lu || copyedParameterGroup.Setpoint[i] > uu)
				{
					ISusi.BeepError();
					String Tmp = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_OutOfRange");
					Tmp = Tmp.Replace("xxxx", copyedParameterGroup.Setpoint[i].ToString());
					BradaTia.Windows.Forms.IMessageBox.Show(String.Format("{0}:({1}~{2}){3}", Tmp, lu, uu, Controller.Entity.PressureUnit.Name),
						BradaTia.Resources.Manager.GetString("Dalrafen_Setup_Control_Setpoint"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					return;
				}
			}
			// The check box is read directly rather than through the clone, and HysteresisError
			// receives the same value as IndicatorError.
			parameterGroup.IsCheckSaftyValveEnable = cbVavle.Checked;
			parameterGroup.HysteresisError = parameterGroup.IndicatorError = copyedParameterGroup.IndicatorError;
			parameterGroup.Point = copyedParameterGroup.Point;
			parameterGroup.Lower = copyedParameterGroup.Lower;
			parameterGroup.Upper = copyedParameterGroup.Upper;
			// GetPoints runs on the original after Point and both bounds are copied; the clone's
			// setpoints then overwrite the result, so hand-edited setpoints are kept.
			parameterGroup.GetPoints();
			for (int i = 0; i < copyedParameterGroup.Setpoint.Length; i++)
			{
				parameterGroup.Setpoint[i] = copyedParameterGroup.Setpoint[i];
			}
			// Setting DialogResult on a form shown as a dialog closes it.
			this.DialogResult = DialogResult.OK;
			

		}
	}
}
