/*
 * A full-screen leak test setup dialog that edits a ParameterGroup: the pressurizing mode,
 * pressure type, unit, setpoint, wait time and test time. The constructor copies the group into
 * local fields and controls, then subscribes to the controller's pressure type and unit events.
 * The type tabs and the unit box change the controller at once, and the event handlers then shift
 * or convert the local setpoint and clamp it to the controller's limits. Done copies the local
 * values back into the group and returns OK. Close puts the controller's unit and type back to the
 * group's values and returns Cancel, and both paths unsubscribe.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BradaTia;
using BradaTia.Advantech;
using BradaTia.Instrument.Controllers;
using BradaTia.Profile;
using BradaTia.Resources;
using BradaTia.Text;
using BradaTia.Windows;
using BradaTia.Windows.Forms;
using BradaTia.Pressure;

namespace Dalrafen.Apps.LeakTest
{
    public class Setup : Form
    {
        /// <summary>
        /// Working setpoint, expressed in the unit held in `unit`. It is copied to parameter only
        /// on Done.
        /// </summary>
        float setPoint;
        /// <summary>
        /// The time click handlers pass these objects to TimeSet and, after OK, read their Text
        /// without reassigning them, so an edited time must come back through the object itself.
        /// </summary>
        Time waitTime = new Time();
        Time testTime = new Time();

        /// <summary>
        /// The unit setPoint is currently expressed in. It changes only after the unit handler has
        /// converted setPoint from it.
        /// </summary>
        PressureUnit unit;
        iProfile profile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
        /// <summary>
        /// Control parameter set whose PressureType is changed and sent to the controller, both
        /// from the type tabs and when Close restores the type.
        /// </summary>
        ControlParameters controllerCentrum;
        /// <summary>
        /// The caller's group. It is read in the constructor, written only in the Done handler and
        /// compared against in the Close handler to undo controller changes.
        /// </summary>
        ParameterGroup parameter;

        private ucToolBar tlbLeakTest;
        private ucPanel ucPanel1;
        private ucTabButtonList PressureTypeTabButtonList;
        private ucTabButtonList PressuringModeTabButtonList;
        private ucLabel ucLabel4;
        private ucButton btnUnit;
        private ucLabel ucLabel5;
        private ucLabel ucLabel9;
        private ucLabel ucLabel8;
        private ucButton btnTestTime;
        private ucLabel ucLabel3;
        private ucButton btnWaitTime;
        private ucLabel ucLabel2;
        private ucLabel labelUnit;
        private ucButton btnSetPoint;
        private ucLabel ucLabel1;
        private ucLabel lblPressurizing;
        private IContainer components = null;

        /// <summary>
        /// param is written only when Done is pressed. centrum is the controller parameter set used
        /// to send pressure type changes.
        /// </summary>
        public Setup(ParameterGroup param, ControlParameters centrum)
        {
            //必需要的Designer支援
            InitializeComponent();

            //將來自主視窗的 Parameter 存起來
            parameter = param;
            controllerCentrum = centrum;

            // Index 0 is internal pressurizing. Only internal pressurizing uses the setpoint and
            // wait time, so both buttons are disabled for external.
            if (parameter.IsInternelPressure == true)
            {
                PressuringModeTabButtonList.SelectedIndex = 0;
                btnSetPoint.Enabled = true;
                btnWaitTime.Enabled = true;
            }
            else
            {
                PressuringModeTabButtonList.SelectedIndex = 1;
                btnSetPoint.Enabled = false;
                btnWaitTime.Enabled = false;
            }

            // AF controllers do not offer the pressure type choice. The row is hidden and the
            // panel moves up 40 pixels to close the gap.
            if (Controller.Entity.Category == Categories.AF)
            {
                ucLabel5.Visible = PressureTypeTabButtonList.Visible = false;
                ucPanel1.Top -= 40;
            }

            // The enum is cast straight to a tab index. The selection is set even when the row is
            // hidden for AF.
            PressureTypeTabButtonList.SelectedIndex = (int)parameter.PressureType;

            this.labelUnit.Text = this.btnUnit.Text = parameter.Unit.Name;
            unit = parameter.Unit;

            // Only the button text is rounded to the controller's decimals. setPoint keeps the
            // full stored value.
            this.btnSetPoint.Text = Formatter.Format(parameter.SetPoint, Controller.Entity.Decimals);
            setPoint = parameter.SetPoint;

            // TotalSecond is the seconds count, and Done writes it back unchanged.
            waitTime.TotalSecond = parameter.WaitTime;
            this.btnWaitTime.Text = waitTime.Text;

            testTime.TotalSecond = parameter.TestTime;
            this.btnTestTime.Text = testTime.Text;

            // These subscriptions stay in place until the Done or Close handler removes them.
            // While they are active, every unit or type change on the controller rewrites
            // setPoint.
            Controller.Entity.OnPressureTypeChanged += Entity_OnPressureTypeChanged;
            Controller.Entity.OnPressureUnitChanged += Entity_OnPressureUnitChanged;
        }

        /// <summary>
        /// Converts and clamps the working setpoint when the controller's unit changes, then
        /// refreshes the unit label and button and the setpoint button.
        /// </summary>
        void Entity_OnPressureUnitChanged(BradaTia.Instrument.Controllers.Controller sender, PressureUnit value)
        {
            // Every exception is swallowed, so a failure part way through keeps whatever was
            // already updated and is not passed back to the controller raising the event.
            try
            {
                // Controller events may arrive on another thread, so the handler re-posts itself
                // to the UI thread with the same arguments.
                if (this.InvokeRequired)
                {
                    OnPressureUnitChangedEventHandler del = new OnPressureUnitChangedEventHandler(Entity_OnPressureUnitChanged);
                    // Invoke waits for the UI thread, so the raising thread is held until the
                    // update has run.
                    this.Invoke(del, new object[] { sender, value });
                }
                else
                {
                    this.labelUnit.Text = this.btnUnit.Text = value.Name;
                    // The conversion must use the old unit, so unit is updated only after it. The
                    // result is then clamped to the controller's limits in the new unit.
                    setPoint = (float)PressureUnits.Convert(setPoint, unit, value);
                    // For example, a converted value of 14.5 with SetpointUpper 10 becomes 10. A
                    // value inside the limits is kept as converted.
                    float minValue = Controller.Entity.SetpointLower;
                    float maxValue = Controller.Entity.SetpointUpper;
                    if (setPoint > maxValue)
                    {
                        setPoint = maxValue;
                    }
                    else if (setPoint < minValue)
                    {
                        setPoint = minValue;
                    }
                    unit = value;
                    btnSetPoint.Text = Formatter.Format(setPoint, Controller.Entity.Decimals);
                }
            }
            catch { }
        }

        /// <summary>
        /// Shifts the working setpoint by the controller's atmosphere value when the pressure type
        /// changes, clamps it and shows it. Exceptions are swallowed as in the unit handler.
        /// </summary>
        void Entity_OnPressureTypeChanged(BradaTia.Instrument.Controllers.Controller sender, BradaTia.Pressure.PressureType value)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    OnPressureTypeChangedEventHandler del = new OnPressureTypeChangedEventHandler(Entity_OnPressureTypeChanged);
                    this.Invoke(del, new object[] { sender, value });
                }
                else
                {
                    // Switching to absolute adds the controller's atmosphere value and switching
                    // to gauge subtracts it, so the setpoint keeps the same physical pressure. For
                    // example, with an atmosphere of 101.325, a gauge setpoint of 200 becomes
                    // 301.325 absolute.
                    float atm = Controller.Entity.Atmosphere;
                    // Any type other than Absolute subtracts, so moving back to gauge turns
                    // 301.325 absolute into 200 again with the same atmosphere of 101.325.
                    if (value != PressureType.Absolute)
                    {
                        atm *= -1;
                    }
                    setPoint += atm;
                    // The shifted value may leave the controller's range, so it is clamped to
                    // SetpointLower..SetpointUpper.
                    float minValue = Controller.Entity.SetpointLower;
                    float maxValue = Controller.Entity.SetpointUpper;
                    if (setPoint > maxValue)
                    {
                        setPoint = maxValue;
                    }
                    else if (setPoint < minValue)
                    {
                        setPoint = minValue;
                    }
                    btnSetPoint.Text = Formatter.Format(setPoint, Controller.Entity.Digits, Controller.Entity.Decimals);
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the same enabling rule as the constructor whenever the mode tab is clicked, so
        /// the setpoint and wait time buttons are enabled only for index 0.
        /// </summary>
        private void PressuringModeTabButtonList_Click(object sender, EventArgs e)
        {
            if (PressuringModeTabButtonList.SelectedIndex == 0)
            {
                btnSetPoint.Enabled = true;
                btnWaitTime.Enabled = true;
            }
            else
            {
                btnSetPoint.Enabled = false;
                btnWaitTime.Enabled = false;
            }
        }

        private void PressureTypeTabButtonList_Click(object sender, EventArgs e)
        {
            // Tab index 0 is gauge and 1 is absolute, matching the button keyword order and the
            // cast in the constructor. The type is sent straight to the controller, and the local
            // setpoint follows through Entity_OnPressureTypeChanged.
            controllerCentrum.PressureType = (PressureType)PressureTypeTabButtonList.SelectedIndex;
            // The whole parameter set is sent, not only the type.
            Controller.Entity.SetControlParameters(controllerCentrum);
        }

        private void btnUnit_Click(object sender, EventArgs e)
        {
            // The larger magnitude of URV and LRV is passed to the unit box as the range to show.
            double r1 = Math.Abs(Controller.Entity.URV);
            double r2 = Math.Abs(Controller.Entity.LRV);
            // For example, URV 700 and LRV -100 give 700.
            double CurrentPrressure = r1>r2?r1:r2;
            PressureUnitsBox f = new PressureUnitsBox(Controller.Entity.PressureUnit, CurrentPrressure, Controller.Entity.Digits);
            // The box opens with the controller's current unit preselected.
            f.SelectedUnit = Controller.Entity.PressureUnit;
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Only the controller's unit is set here. The label, button and setpoint update
                // when it raises OnPressureUnitChanged.
                Controller.Entity.PressureUnit = f.SelectedUnit;
            }
            f.Dispose();
        }

        /// <summary>
        /// Asks for a new setpoint within the controller's limits and stores it in setPoint only on
        /// OK.
        /// </summary>
        private void btnSetPoint_Click(object sender, EventArgs e)
        {
            INumericBox nb = new INumericBox();
            // The box starts at 0, not at the current setpoint.
            nb.Value = 0.0;
            // The limits are rounded to the controller's decimals so the title shows the same
            // range the box enforces.
            nb.Lower = Math.Round(Controller.Entity.SetpointLower, Controller.Entity.Decimals);
            nb.Upper = Math.Round(Controller.Entity.SetpointUpper, Controller.Entity.Decimals);
            // Argument 3 is the localized caption, followed by the range and then the unit. The
            // 0.####### format drops trailing zeros and keeps up to seven decimals, so the limits
            // -100 and 12.50 appear as "(-100 to 12.5)".
            nb.Title = string.Format("{3} ({0:0.#######} to {1:0.#######}){2}", nb.Lower, nb.Upper, Controller.Entity.PressureUnit, Manager.GetString("Dalrafen_Apps_LeakTest_SetPoint"));
            if (nb.ShowDialog() == DialogResult.OK)
            {
                setPoint = (float)(nb.Value);
                this.btnSetPoint.Text = Formatter.Format(setPoint, Controller.Entity.Digits, Controller.Entity.Decimals);
            }
            nb.Dispose();
        }

        /// <summary>
        /// Edits the wait time through TimeSet and refreshes its button only on OK. Cancelling
        /// leaves the button text unchanged.
        /// </summary>
        private void btnWaitTime_Click(object sender, EventArgs e)
        {
            string s = Manager.GetString("Dalrafen_Apps_LeakTest_WaitTime");
            TimeSet tf = new TimeSet(s);
            tf.Time = waitTime;
            if (tf.ShowDialog() == DialogResult.OK)
            {
                this.btnWaitTime.Text = waitTime.Text;
            }
            tf.Dispose();
        }

        /// <summary>
        /// Same as the wait time handler, but for the test time, and it also resets the button's
        /// red warning colour.
        /// </summary>
        private void btnTestTime_Click(object sender, EventArgs e)
        {
            string s = Manager.GetString("Dalrafen_Apps_LeakTest_TestTime");
            TimeSet tf = new TimeSet(s);
            tf.Time = testTime;
            if (tf.ShowDialog() == DialogResult.OK)
            {
                this.btnTestTime.ForeColor = System.Drawing.Color.White;
                this.btnTestTime.Text = testTime.Text;
            }
            tf.Dispose();
        }

        private void tlbLeakTest_OnCloseButtonClicked(object sender, EventArgs e)
        {
            
            // The dialog changes the controller's unit and type directly, so cancelling puts back
            // the values held in parameter when the dialog opened.
            if (Controller.Entity.PressureUnit.Guid != parameter.Unit.Guid) 
            {
                // Setting the unit makes the controller raise OnPressureUnitChanged while this
                // form is still subscribed, so setPoint is converted back as well.
                Controller.Entity.PressureUnit = parameter.Unit;
            }

            if (parameter.PressureType != Controller.Entity.PressureType)
            {
                controllerCentrum.PressureType = parameter.PressureType;
                Controller.Entity.SetControlParameters(controllerCentrum);
            }

            // Both close paths unsubscribe, so the controller no longer calls into this form after
            // it closes.
            Controller.Entity.OnPressureTypeChanged -= Entity_OnPressureTypeChanged;
            Controller.Entity.OnPressureUnitChanged -= Entity_OnPressureUnitChanged;
            // On a modal form, assigning DialogResult closes it, and ShowDialog returns Cancel to
            // the caller.
            DialogResult = DialogResult.Cancel;
        }

        private void tlbLeakTest_OnDoneButtonClicked(object sender, EventArgs e)
        {
            
            // A zero test time is refused. The button turns red until a new time is confirmed,
            // which sets it back to white.
            if (testTime.TotalSecond == 0)
            {
                this.btnTestTime.ForeColor = System.Drawing.Color.Red;
                ISusi.BeepError();
                return;
            }

            // The mode is taken from the tab selection, because no controller call follows mode
            // clicks.
            if (PressuringModeTabButtonList.SelectedIndex == 0)
            {
                parameter.IsInternelPressure = true;
            }
            else
            {
                parameter.IsInternelPressure = false;
            }

            // `unit` follows the controller's unit through the change event, so it matches the
            // unit setPoint is expressed in.
            parameter.Unit = unit;
            // The type is read from the controller rather than the tab list, because tab clicks
            // are applied to the controller immediately.
            parameter.PressureType = Controller.Entity.PressureType;
            parameter.SetPoint = setPoint;
            // Both times are stored as seconds counts.
            parameter.WaitTime = waitTime.TotalSecond;
            parameter.TestTime = testTime.TotalSecond;

            Controller.Entity.OnPressureTypeChanged -= Entity_OnPressureTypeChanged;
            Controller.Entity.OnPressureUnitChanged -= Entity_OnPressureUnitChanged;
            // Closes the modal form, and ShowDialog returns OK to the caller. Unlike the Close
            // handler, this path keeps the unit and type now set on the controller.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 此為 Windows Form 設計工具支援所必須的方法  - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tlbLeakTest = new BradaTia.Windows.Forms.ucToolBar();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.PressureTypeTabButtonList = new BradaTia.Windows.Forms.ucTabButtonList();
            this.PressuringModeTabButtonList = new BradaTia.Windows.Forms.ucTabButtonList();
            this.ucLabel4 = new BradaTia.Windows.Forms.ucLabel();
            this.btnUnit = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel5 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel9 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel8 = new BradaTia.Windows.Forms.ucLabel();
            this.btnTestTime = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.btnWaitTime = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.labelUnit = new BradaTia.Windows.Forms.ucLabel();
            this.btnSetPoint = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.lblPressurizing = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlbLeakTest
            // 
            this.tlbLeakTest.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbLeakTest.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbLeakTest.ForeColor = System.Drawing.Color.White;
            this.tlbLeakTest.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Title";
            this.tlbLeakTest.Location = new System.Drawing.Point(0, 0);
            this.tlbLeakTest.Name = "tlbLeakTest";
            this.tlbLeakTest.Size = new System.Drawing.Size(800, 73);
            this.tlbLeakTest.TabIndex = 39;
            this.tlbLeakTest.OnDoneButtonClicked += new System.EventHandler(this.tlbLeakTest_OnDoneButtonClicked);
            this.tlbLeakTest.OnCloseButtonClicked += new System.EventHandler(this.tlbLeakTest_OnCloseButtonClicked);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Controls.Add(this.PressureTypeTabButtonList);
            this.ucPanel1.Controls.Add(this.PressuringModeTabButtonList);
            this.ucPanel1.Controls.Add(this.ucLabel4);
            this.ucPanel1.Controls.Add(this.btnUnit);
            this.ucPanel1.Controls.Add(this.ucLabel5);
            this.ucPanel1.Controls.Add(this.ucLabel9);
            this.ucPanel1.Controls.Add(this.ucLabel8);
            this.ucPanel1.Controls.Add(this.btnTestTime);
            this.ucPanel1.Controls.Add(this.ucLabel3);
            this.ucPanel1.Controls.Add(this.btnWaitTime);
            this.ucPanel1.Controls.Add(this.ucLabel2);
            this.ucPanel1.Controls.Add(this.labelUnit);
            this.ucPanel1.Controls.Add(this.btnSetPoint);
            this.ucPanel1.Controls.Add(this.ucLabel1);
            this.ucPanel1.Controls.Add(this.lblPressurizing);
            this.ucPanel1.Location = new System.Drawing.Point(6, 79);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(788, 395);
            // 
            // PressureTypeTabButtonList
            // 
            this.PressureTypeTabButtonList.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.PressureTypeTabButtonList.ButtonsCount = 2;
            this.PressureTypeTabButtonList.Columns = 2;
            this.PressureTypeTabButtonList.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.PressureTypeTabButtonList.ForeColor = System.Drawing.Color.White;
            this.PressureTypeTabButtonList.LocalizableTextKeywords = new string[] {
        "Dalrafen_Setup_Control_PressureForm_Gauge",
        "Dalrafen_Setup_Control_PressureForm_Abs"};
            this.PressureTypeTabButtonList.Location = new System.Drawing.Point(266, 17);
            this.PressureTypeTabButtonList.Name = "PressureTypeTabButtonList";
            this.PressureTypeTabButtonList.Rows = 1;
            this.PressureTypeTabButtonList.Size = new System.Drawing.Size(384, 50);
            this.PressureTypeTabButtonList.TabIndex = 119;
            this.PressureTypeTabButtonList.Click += new System.EventHandler(this.PressureTypeTabButtonList_Click);
            // 
            // PressuringModeTabButtonList
            // 
            this.PressuringModeTabButtonList.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.PressuringModeTabButtonList.ButtonsCount = 2;
            this.PressuringModeTabButtonList.Columns = 2;
            this.PressuringModeTabButtonList.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.PressuringModeTabButtonList.ForeColor = System.Drawing.Color.White;
            this.PressuringModeTabButtonList.LocalizableTextKeywords = new string[] {
        "Dalrafen_Setup_PMCalibration_InternalPressurizing",
        "Dalrafen_Setup_PMCalibration_ExternalPressurizing"};
            this.PressuringModeTabButtonList.Location = new System.Drawing.Point(266, 79);
            this.PressuringModeTabButtonList.Name = "PressuringModeTabButtonList";
            this.PressuringModeTabButtonList.Rows = 1;
            this.PressuringModeTabButtonList.Size = new System.Drawing.Size(384, 50);
            this.PressuringModeTabButtonList.TabIndex = 118;
            this.PressuringModeTabButtonList.Click += new System.EventHandler(this.PressuringModeTabButtonList_Click);
            // 
            // ucLabel4
            // 
            this.ucLabel4.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel4.BackColor = System.Drawing.Color.Black;
            this.ucLabel4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel4.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Unit";
            this.ucLabel4.Location = new System.Drawing.Point(68, 142);
            this.ucLabel4.Name = "ucLabel4";
            this.ucLabel4.Size = new System.Drawing.Size(192, 50);
            this.ucLabel4.TabIndex = 117;
            // 
            // btnUnit
            // 
            this.btnUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnUnit.ForeColor = System.Drawing.Color.White;
            this.btnUnit.LocalizableTextKeyword = "";
            this.btnUnit.Location = new System.Drawing.Point(266, 142);
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Size = new System.Drawing.Size(192, 50);
            this.btnUnit.TabIndex = 116;
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // ucLabel5
            // 
            this.ucLabel5.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel5.BackColor = System.Drawing.Color.Black;
            this.ucLabel5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel5.LocalizableTextKeyword = "Dalrafen_Setup_Control_PressureType";
            this.ucLabel5.Location = new System.Drawing.Point(68, 17);
            this.ucLabel5.Name = "ucLabel5";
            this.ucLabel5.Size = new System.Drawing.Size(192, 50);
            this.ucLabel5.TabIndex = 115;
            this.ucLabel5.Text = "Presusre Form:";
            // 
            // ucLabel9
            // 
            this.ucLabel9.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel9.BackColor = System.Drawing.Color.Black;
            this.ucLabel9.Border = false;
            this.ucLabel9.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel9.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel9.LocalizableTextKeyword = "";
            this.ucLabel9.Location = new System.Drawing.Point(464, 328);
            this.ucLabel9.Name = "ucLabel9";
            this.ucLabel9.Size = new System.Drawing.Size(192, 50);
            this.ucLabel9.TabIndex = 114;
            this.ucLabel9.Text = "h:m:s";
            // 
            // ucLabel8
            // 
            this.ucLabel8.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel8.BackColor = System.Drawing.Color.Black;
            this.ucLabel8.Border = false;
            this.ucLabel8.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel8.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel8.LocalizableTextKeyword = "";
            this.ucLabel8.Location = new System.Drawing.Point(464, 266);
            this.ucLabel8.Name = "ucLabel8";
            this.ucLabel8.Size = new System.Drawing.Size(192, 50);
            this.ucLabel8.TabIndex = 113;
            this.ucLabel8.Text = "h:m:s";
            // 
            // btnTestTime
            // 
            this.btnTestTime.Active = false;
            this.btnTestTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnTestTime.ForeColor = System.Drawing.Color.White;
            this.btnTestTime.LocalizableTextKeyword = "";
            this.btnTestTime.Location = new System.Drawing.Point(266, 328);
            this.btnTestTime.Name = "btnTestTime";
            this.btnTestTime.Size = new System.Drawing.Size(192, 50);
            this.btnTestTime.TabIndex = 112;
            this.btnTestTime.Text = "0:0:0";
            this.btnTestTime.Click += new System.EventHandler(this.btnTestTime_Click);
            // 
            // ucLabel3
            // 
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Border = false;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel3.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_TestTime";
            this.ucLabel3.Location = new System.Drawing.Point(68, 328);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(192, 50);
            this.ucLabel3.TabIndex = 111;
            this.ucLabel3.Text = "TestTime:";
            // 
            // btnWaitTime
            // 
            this.btnWaitTime.Active = false;
            this.btnWaitTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnWaitTime.ForeColor = System.Drawing.Color.White;
            this.btnWaitTime.LocalizableTextKeyword = "";
            this.btnWaitTime.Location = new System.Drawing.Point(266, 266);
            this.btnWaitTime.Name = "btnWaitTime";
            this.btnWaitTime.Size = new System.Drawing.Size(192, 50);
            this.btnWaitTime.TabIndex = 110;
            this.btnWaitTime.Text = "0:0:0";
            this.btnWaitTime.Click += new System.EventHandler(this.btnWaitTime_Click);
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Border = false;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_WaitTime";
            this.ucLabel2.Location = new System.Drawing.Point(68, 266);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(192, 50);
            this.ucLabel2.TabIndex = 109;
            this.ucLabel2.Text = "WaitTime:";
            // 
            // labelUnit
            // 
            this.labelUnit.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.labelUnit.BackColor = System.Drawing.Color.Black;
            this.labelUnit.Border = false;
            this.labelUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.labelUnit.ForeColor = System.Drawing.Color.DimGray;
            this.labelUnit.LocalizableTextKeyword = "";
            this.labelUnit.Location = new System.Drawing.Point(464, 204);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(192, 50);
            this.labelUnit.TabIndex = 108;
            this.labelUnit.Text = "kPa";
            // 
            // btnSetPoint
            // 
            this.btnSetPoint.Active = false;
            this.btnSetPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetPoint.ForeColor = System.Drawing.Color.White;
            this.btnSetPoint.LocalizableTextKeyword = "";
            this.btnSetPoint.Location = new System.Drawing.Point(266, 204);
            this.btnSetPoint.Name = "btnSetPoint";
            this.btnSetPoint.Size = new System.Drawing.Size(192, 50);
            this.btnSetPoint.TabIndex = 107;
            this.btnSetPoint.Text = "0";
            this.btnSetPoint.Click += new System.EventHandler(this.btnSetPoint_Click);
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Border = false;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_SetPoint";
            this.ucLabel1.Location = new System.Drawing.Point(68, 204);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(192, 50);
            this.ucLabel1.TabIndex = 106;
            this.ucLabel1.Text = "Set Point:";
            // 
            // lblPressurizing
            // 
            this.lblPressurizing.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblPressurizing.BackColor = System.Drawing.Color.Black;
            this.lblPressurizing.Border = false;
            this.lblPressurizing.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblPressurizing.ForeColor = System.Drawing.Color.DimGray;
            this.lblPressurizing.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_PressurizingMode";
            this.lblPressurizing.Location = new System.Drawing.Point(68, 79);
            this.lblPressurizing.Name = "lblPressurizing";
            this.lblPressurizing.Size = new System.Drawing.Size(192, 50);
            this.lblPressurizing.TabIndex = 105;
            this.lblPressurizing.Text = "Pressurizing Mode:";
            // 
            // Setup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tlbLeakTest);
            this.Controls.Add(this.ucPanel1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Setup";
            this.Text = "Setup";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
