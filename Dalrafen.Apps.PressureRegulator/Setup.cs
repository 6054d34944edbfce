/*
 * A Windows Forms dialog lets the operator choose which pressure regulator test stages to run
 * (leakage, high pressure, low pressure) and edit the high and low parameter groups. The
 * constructor ticks the check boxes from the caller's earlier stage list and works on clones of
 * both parameter groups. Each visible button opens SubSetup on its clone and records that dialog's
 * result. On Done, the ticked stages are gathered in a fixed order, compared with the earlier
 * list, and each group confirmed with OK is written to the PressureRegulator.config profile. The
 * form then closes with OK if anything changed, and with Cancel otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BradaTia.Resources;
using BradaTia.Profile;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.PressureRegulator
{
    public class Setup : Form
    {
        /// <summary>
        /// Filled only by the Done handler, always in the order Leakage, HighPressure, LowPressure,
        /// so the caller should read it only after an OK result.
        /// </summary>
        public List<TestStage> Stages = new List<TestStage>();
        /// <summary>
        /// Kept by reference and compared with Stages position by position, so the same stages in a
        /// different order count as a change.
        /// </summary>
        List<TestStage> PreStages;
      
        /// <summary>
        /// Clones of the caller's groups, edited in place by SubSetup; the caller's own objects
        /// stay untouched unless it copies these back.
        /// </summary>
        public ParameterGroup lowParameterGroup;
        public ParameterGroup highParameterGroup;

        /// <summary>
        /// Both start at Cancel, and each button click overwrites them, so the last SubSetup result
        /// wins: OK followed by Cancel means that group is not saved.
        /// </summary>
        DialogResult highPressureDialogResult;
        DialogResult lowPressureDialogResult;

        private IContainer components = null;
        private ucToolBar tlbPressureRegulator;
        private ucButton btnLowPressure;
        private ucButton btnHighPressure;
        private ucLabel lbCheckVavle;
        private ucLabel ucLabel1;
        private ucLabel ucLabel2;
        private ucCheckBox cbLeakage;
        private ucCheckBox cbLowPressure;
        private ucCheckBox cbHighPressure;

        public Setup(ParameterGroup lowParamGroup, ParameterGroup highParamGroup, List<TestStage> stages)
        {
            InitializeComponent();

            this.PreStages = stages;

            // An empty list leaves every box unticked, and a null list throws at Count.
            if (this.PreStages.Count != 0)
            {
                foreach (TestStage stage in this.PreStages)
                {
                    switch (stage)
                    {
                        case TestStage.Leakage:
                            this.cbLeakage.Checked = true;
                            break;
                        case TestStage.HighPressure:
                            this.cbHighPressure.Checked = true;
                            break;
                        case TestStage.LowPressure:
                            this.cbLowPressure.Checked = true;
                            break;
                    }
                }
            }

            // The buttons are shown only for ticked stages, and the CheckStateChanged handlers
            // keep this in step afterwards.
            this.btnLowPressure.Visible = this.cbLowPressure.Checked;
            this.btnHighPressure.Visible = this.cbHighPressure.Checked;

            this.lowParameterGroup = lowParamGroup.Clone();
            this.highParameterGroup = highParamGroup.Clone();

            this.lowPressureDialogResult = DialogResult.Cancel;
            this.highPressureDialogResult = DialogResult.Cancel;
        }

        private void btnLowPressure_Click(object sender, EventArgs e)
        {
            SubSetup subSetup = new SubSetup(this.lowParameterGroup);
            // Only the low group sets this flag; the high dialog keeps SubSetup's default.
            subSetup.IsLowParameterGroup = true;
            this.lowPressureDialogResult = subSetup.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            subSetup.Dispose();
        }

        private void btnHighPressure_Click(object sender, EventArgs e)
        {
            SubSetup subSetup = new SubSetup(this.highParameterGroup);
            this.highPressureDialogResult = subSetup.ShowDialog();
            subSetup.Dispose();
        }

        private void cbHighPressure_CheckStateChanged(object sender, EventArgs e)
        {
            this.btnHighPressure.Visible = this.cbHighPressure.Checked;
        }

        private void cbLowPressure_CheckStateChanged(object sender, EventArgs e)
        {
            this.btnLowPressure.Visible = this.cbLowPressure.Checked;
        }

        private void tlbPressureRegulator_OnDoneButtonClicked(object sender, EventArgs e)
        {
            if (this.cbLeakage.Checked == true) this.Stages.Add(TestStage.Leakage);
            if (this.cbHighPressure.Checked == true) this.Stages.Add(TestStage.HighPressure);
            if (this.cbLowPressure.Checked == true) this.Stages.Add(TestStage.LowPressure);


            // With nothing ticked, a warning is shown and DialogResult is left unset, so the form
            // stays open.
            if (this.Stages.Count < 1)
            {
                IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_Setup_SelectItem"),
                                Manager.GetString("Notification"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            else
            {
                bool stagesChagned = false;
                // For example, earlier [Leakage, LowPressure] and now [Leakage, HighPressure] have
                // equal counts but differ at index 1, so the lists count as changed; unequal
                // counts are always a change.
                if (this.PreStages.Count == this.Stages.Count)
                {
                    for (int i = 0; i < this.PreStages.Count; i++)
                    {
                        if (this.PreStages[i] != this.Stages[i])
                        {
                            stagesChagned = true;
                            break;
                        }
                    }
                }
                else
                {
                    stagesChagned = true;
                }

                // A stage change alone returns OK without writing the profile; each group is saved
                // only if its own SubSetup returned OK.
                if (lowPressureDialogResult == DialogResult.OK ||
                   highPressureDialogResult == DialogResult.OK ||
                   stagesChagned == true)
                {
                    if (lowPressureDialogResult == DialogResult.OK)
                    {
                        // The profile sits under the startup folder; the Low section also stores
                        // the safety-valve flag, which the High section does not.
                        iProfile profile = new iProfile(string.Format(@"{0}\Profile\PressureRegulator.config", ApplicationEx.StartupPath));
                        profile.SetValue("Low", "IndicatorError", this.lowParameterGroup.IndicatorError);
                        profile.SetValue("Low", "HysteresisError", this.lowParameterGroup.HysteresisError);
                        profile.SetValue("Low", "CheckSaftyValve", this.lowParameterGroup.IsCheckSaftyValveEnable);
                        profile.SetValue("Low", "Point", this.lowParameterGroup.Point);
                        profile.SetValue("Low", "Lower", this.lowParameterGroup.Lower);
                        profile.SetValue("Low", "Upper", this.lowParameterGroup.Upper);

                        // Setpoints are stored as one comma-joined string, so setpoints 0.2 and
                        // 0.4 become "0.2,0.4".
                        string[] value = new string[this.lowParameterGroup.Setpoint.Length];

                        for (int i = 0; i < this.lowParameterGroup.Setpoint.Length; i++)
                        {
                            value[i] = this.lowParameterGroup.Setpoint[i].ToString();
                        }

                        profile.SetValue("Low", "SetPoints", string.Join(",", value));
                    }

                    if (highPressureDialogResult == DialogResult.OK)
                    {
                        iProfile profile = new iProfile(string.Format(@"{0}\Profile\PressureRegulator.config", ApplicationEx.StartupPath));
                        profile.SetValue("High", "IndicatorError", this.highParameterGroup.IndicatorError);
                        profile.SetValue("High", "HysteresisError", this.highParameterGroup.HysteresisError);
                        profile.SetValue("High", "Point", this.highParameterGroup.Point);
                        profile.SetValue("High", "Lower", this.highParameterGroup.Lower);
                        profile.SetValue("High", "Upper", this.highParameterGroup.Upper);

                        string[] value = new string[this.highParameterGroup.Setpoint.Length];

                        for (int i = 0; i < this.highParameterGroup.Setpoint.Length; i++)
                        {
                            value[i] = this.highParameterGroup.Setpoint[i].ToString();
                        }

                        profile.SetValue("High", "SetPoints", string.Join(",", value));
                    }

                    // Setting DialogResult on a modal form closes it and returns this value from
                    // ShowDialog.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Copies the safety-valve flag, point and limits into parameterGroup, then calls GetPoints
        /// before overwriting the setpoints. HysteresisError takes the copy's IndicatorError
        /// through the chained assignment. The loop runs over the copy's length, so the target's
        /// Setpoint array must be at least as long.
        /// </summary>
        private void SetClassValue(ParameterGroup parameterGroup, ParameterGroup copyedParameterGroup)
        {
            parameterGroup.IsCheckSaftyValveEnable = copyedParameterGroup.IsCheckSaftyValveEnable;
            parameterGroup.HysteresisError = parameterGroup.IndicatorError = copyedParameterGroup.IndicatorError;
            parameterGroup.Point = copyedParameterGroup.Point;
            parameterGroup.Lower = copyedParameterGroup.Lower;
            parameterGroup.Upper = copyedParameterGroup.Upper;
            parameterGroup.GetPoints();

            for (int i = 0; i < copyedParameterGroup.Setpoint.Length; i++)
                parameterGroup.Setpoint[i] = copyedParameterGroup.Setpoint[i];
        }

        /// <summary>
        /// Closing cancels without saving anything and leaves Stages empty.
        /// </summary>
        private void tlbPressureRegulator_OnCloseButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each label and button gets its text from the resource key in LocalizableTextKeyword. The
        /// two stage check boxes are wired to CheckStateChanged so that their buttons show and
        /// hide, and the toolbar's Done and Close events lead to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbHighPressure = new BradaTia.Windows.Forms.ucCheckBox();
            this.cbLowPressure = new BradaTia.Windows.Forms.ucCheckBox();
            this.cbLeakage = new BradaTia.Windows.Forms.ucCheckBox();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.lbCheckVavle = new BradaTia.Windows.Forms.ucLabel();
            this.btnHighPressure = new BradaTia.Windows.Forms.ucButton();
            this.btnLowPressure = new BradaTia.Windows.Forms.ucButton();
            this.tlbPressureRegulator = new BradaTia.Windows.Forms.ucToolBar();
            this.SuspendLayout();
            // 
            // cbHighPressure
            // 
            this.cbHighPressure.Active = false;
            this.cbHighPressure.Location = new System.Drawing.Point(289, 264);
            this.cbHighPressure.Name = "cbHighPressure";
            this.cbHighPressure.Size = new System.Drawing.Size(162, 50);
            this.cbHighPressure.TabIndex = 123;
            this.cbHighPressure.CheckStateChanged += new System.EventHandler(this.cbHighPressure_CheckStateChanged);
            // 
            // cbLowPressure
            // 
            this.cbLowPressure.Active = false;
            this.cbLowPressure.Location = new System.Drawing.Point(289, 362);
            this.cbLowPressure.Name = "cbLowPressure";
            this.cbLowPressure.Size = new System.Drawing.Size(162, 50);
            this.cbLowPressure.TabIndex = 122;
            this.cbLowPressure.CheckStateChanged += new System.EventHandler(this.cbLowPressure_CheckStateChanged);
            // 
            // cbLeakage
            // 
            this.cbLeakage.Active = false;
            this.cbLeakage.Location = new System.Drawing.Point(289, 164);
            this.cbLeakage.Name = "cbLeakage";
            this.cbLeakage.Size = new System.Drawing.Size(162, 50);
            this.cbLeakage.TabIndex = 121;
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_HighPressureTest";
            this.ucLabel2.Location = new System.Drawing.Point(22, 264);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(261, 50);
            this.ucLabel2.TabIndex = 120;
            this.ucLabel2.Text = "高压表检测";
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_LowPressureTest";
            this.ucLabel1.Location = new System.Drawing.Point(22, 362);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(261, 50);
            this.ucLabel1.TabIndex = 119;
            this.ucLabel1.Text = "低压表检测";
            // 
            // lbCheckVavle
            // 
            this.lbCheckVavle.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lbCheckVavle.BackColor = System.Drawing.Color.Black;
            this.lbCheckVavle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lbCheckVavle.ForeColor = System.Drawing.Color.DimGray;
            this.lbCheckVavle.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Leak";
            this.lbCheckVavle.Location = new System.Drawing.Point(22, 164);
            this.lbCheckVavle.Name = "lbCheckVavle";
            this.lbCheckVavle.Size = new System.Drawing.Size(261, 50);
            this.lbCheckVavle.TabIndex = 118;
            this.lbCheckVavle.Text = "泄漏检测";
            // 
            // btnHighPressure
            // 
            this.btnHighPressure.BackColor = System.Drawing.Color.Black;
            this.btnHighPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnHighPressure.ForeColor = System.Drawing.Color.White;
            this.btnHighPressure.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_HighPressure";
            this.btnHighPressure.Location = new System.Drawing.Point(451, 264);
            this.btnHighPressure.Name = "btnHighPressure";
            this.btnHighPressure.Size = new System.Drawing.Size(226, 50);
            this.btnHighPressure.TabIndex = 109;
            this.btnHighPressure.Click += new System.EventHandler(this.btnHighPressure_Click);
            // 
            // btnLowPressure
            // 
            this.btnLowPressure.BackColor = System.Drawing.Color.Black;
            this.btnLowPressure.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnLowPressure.ForeColor = System.Drawing.Color.White;
            this.btnLowPressure.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_LowPressure";
            this.btnLowPressure.Location = new System.Drawing.Point(451, 362);
            this.btnLowPressure.Name = "btnLowPressure";
            this.btnLowPressure.Size = new System.Drawing.Size(226, 50);
            this.btnLowPressure.TabIndex = 108;
            this.btnLowPressure.Click += new System.EventHandler(this.btnLowPressure_Click);
            // 
            // tlbPressureRegulator
            // 
            this.tlbPressureRegulator.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbPressureRegulator.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbPressureRegulator.ForeColor = System.Drawing.Color.White;
            this.tlbPressureRegulator.LocalizableTextKeyword = "Dalrafen_Apps_HART_Setup";
            this.tlbPressureRegulator.Location = new System.Drawing.Point(0, 0);
            this.tlbPressureRegulator.Name = "tlbPressureRegulator";
            this.tlbPressureRegulator.Size = new System.Drawing.Size(800, 73);
            this.tlbPressureRegulator.TabIndex = 39;
            this.tlbPressureRegulator.OnDoneButtonClicked += new System.EventHandler(this.tlbPressureRegulator_OnDoneButtonClicked);
            this.tlbPressureRegulator.OnCloseButtonClicked += new System.EventHandler(this.tlbPressureRegulator_OnCloseButtonClicked);
            // 
            // Setup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.cbHighPressure);
            this.Controls.Add(this.cbLowPressure);
            this.Controls.Add(this.cbLeakage);
            this.Controls.Add(this.ucLabel2);
            this.Controls.Add(this.ucLabel1);
            this.Controls.Add(this.lbCheckVavle);
            this.Controls.Add(this.btnHighPressure);
            this.Controls.Add(this.btnLowPressure);
            this.Controls.Add(this.tlbPressureRegulator);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Setup";
            this.Text = "Setup";
            this.ResumeLayout(false);
        }
    }
}
