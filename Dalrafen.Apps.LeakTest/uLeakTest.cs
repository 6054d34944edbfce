/*
 * Runs a timed pressure leak test and shows the result. The constructor reads the test settings
 * from LeakTest.config, and the Load handler adapts the shared controller's unit and pressure type
 * to them and subscribes to pressure readings. Each reading updates realPressure and, while timer1
 * runs, adds a point to the graph. Pressing Execute starts a run: with internal pressurizing, the
 * controller is driven to the set point and the first stable event starts timer1; otherwise timer1
 * starts at once. Every tick counts down the wait time and then the test time, updating leakage
 * and leak rate, until StopTest ends the run. Exit restores the controller's original unit and
 * control parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BradaTia;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.PressureModules;
using BradaTia.Profile;
using BradaTia.Advantech;

namespace Dalrafen.Apps.LeakTest
{
    public partial class uLeakTest : Appbase
    {
        iProfile profile;
        /// <summary>
        /// Shared controller instance; its unit, pressure type and event subscriptions are changed
        /// by this form and put back on exit.
        /// </summary>
        Controller controller = Controller.Entity;
        /// <summary>
        /// True from a successful start until StopTest; Exit and Execute ask for confirmation while
        /// it is set.
        /// </summary>
        bool isExecuted;
        float startPressure;
        float endPressre;
        /// <summary>
        /// Latest reading, rounded to the controller's decimals; start and end pressures are copied
        /// from it.
        /// </summary>
        float realPressure;
        float leakage;
        float leakrate;
        /// <summary>
        /// Remaining seconds of each phase; timer1_Tick counts them down and StopTest reloads them
        /// from setupParameter.
        /// </summary>
        Time waitTime = new Time();
        Time testTime = new Time();
        /// <summary>
        /// Wall-clock time of the first plotted point of a run; later points are plotted at seconds
        /// elapsed since it.
        /// </summary>
        DateTime lastDateTime;
        bool isFirstPoint = true;

        ParameterGroup setupParameter;
        PressureUnit controllerPressureUnit;

        /// <summary>
        /// Holds the control parameters loaded when the form opens, so Exit can restore the
        /// controller's pressure type.
        /// </summary>
        ControlParameters controllerCentrum;
        /// <summary>
        /// Working copy that carries the chosen pressure type to the controller and is edited by
        /// the Setup dialog.
        /// </summary>
        ControlParameters centrum;

        public override bool DMMRequired
        {
            get
            {
                return false;
            }
        }
     
        /// <summary>
        /// Missing profile keys fall back to a 0 s wait, a 60 s test and the controller's upper set
        /// point, unit and pressure type.
        /// </summary>
        public uLeakTest()
        {
            InitializeComponent();
            this.AppName = tlbLeakTest.Text;
          
            profile = new iProfile(string.Format("{0}\\Profile\\LeakTest.config", ApplicationEx.StartupPath));
            this.setupParameter = new ParameterGroup();
            this.setupParameter.IsInternelPressure = bool.Parse(profile.GetValue("TestParameters", "IsInternelPressure","true"));
            // The chained assignment fills the configured value and the countdown with the same
            // number.
            this.setupParameter.WaitTime = this.waitTime.TotalSecond = int.Parse(profile.GetValue("TestParameters", "WaitTime", "0"));
            this.setupParameter.TestTime = this.testTime.TotalSecond = int.Parse(profile.GetValue("TestParameters", "TestTime", "60"));
            this.setupParameter.SetPoint = float.Parse(profile.GetValue("TestParameters", "SetPoint", this.controller.SetpointUpper.ToString()));
            this.setupParameter.Unit = PressureUnits.GetUnitByName(profile.GetValue("TestParameters", "Unit", this.controller.PressureUnit.Name));

            // A manual controller always runs in gauge mode, whatever the profile says.
            if (Controller.Entity.Category == Categories.ManualController)
            {
                this.setupParameter.PressureType = PressureType.Gauge;
            }
            else
            {
                setupParameter.PressureType = (PressureType)Enum.Parse(typeof(PressureType), profile.GetValue("TestParameters", "PressureType", controller.PressureType.ToString()), true);
            }

            centrum = new ControlParameters();
            controllerCentrum = new ControlParameters();

            // Replaces the designer's fixed captions with localized text.
            this.ucLabel2.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_WaitTime") + ":";
            this.ucLabel3.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_TestTime") + ":";

            // The wait countdown is only used with internal pressurizing, so its label is disabled
            // otherwise.
            if (this.setupParameter.IsInternelPressure)
            {
                this.ucLabel2.Enabled =this.lblWaitTime.Enabled= true;
            }
            else
            {
                this.ucLabel2.Enabled = this.lblWaitTime.Enabled = false;
            }
        }

        private void uLeakTest_Load(object sender, EventArgs e)
        {
            // Readings must come in measure mode before a run starts.
            if (this.controller.Status != ControlStatus.Measure)
            {
                this.controller.SetMeasure();
            }

            if (Controller.Entity.Driving == Drivings.CPC)
                Controller.Entity.SetWorkModeForApps(WorkModes.GaugeSlow);
            
            this.isExecuted = false;
            
            this.centrum.Load();
            this.controllerCentrum.Load();

            this.setupParameter.Decimals = Controller.Entity.Decimals;
   
            // Kept so ExitButton_Click can switch the controller back to the unit it had on entry.
            this.controllerPressureUnit =this.controller.PressureUnit;
            if (this.controller.PressureUnit.Guid != this.setupParameter.Unit.Guid)
            {

                // If the controller cannot use the configured unit, the set point is converted to
                // the controller's unit and that unit is adopted instead, so set point and
                // readings always share one unit.
                if (this.controller.IsQualifiedPressureUnit(this.setupParameter.Unit))
                {
                    this.controller.PressureUnit = this.setupParameter.Unit;
                }
                else
                {
                    this.setupParameter.SetPoint = (float)PressureUnits.Convert(this.setupParameter.SetPoint, this.setupParameter.Unit, this.controller.PressureUnit);
                    this.setupParameter.Unit = this.controller.PressureUnit;
                }
            }

            // The pressure type is sent to the controller only when it differs, using the working
            // copy of its control parameters.
            if (setupParameter.PressureType != this.controller.PressureType)
            {
                this.centrum.PressureType = setupParameter.PressureType;
                controller.SetControlParameters(this.centrum);
            }

            this.SetMessageLabel();

            this.graphicsBoard1.XTitle = "S";
            this.InitGraphicsBoard();
         
            this.setupParameter.Unit = this.controller.PressureUnit;
            string unitname = controller.PressureUnitName;
            // Pressure labels use the controller's unit name; leakage uses the setup unit, and
            // leak rate adds "/s" because it is per second.
            this.labelUnit1.Text = this.labelUnit2.Text = this.labelUnit3.Text = unitname;
            this.labelUnit4.Text = this.setupParameter.Unit.Name;
            this.labelUnit5.Text = this.setupParameter.Unit.Name + "/s";

            // "-" marks a value not yet measured; StopTest and AppSetupButton_Click test for it
            // before showing or converting a value.
            this.lblStartPressure.Text = "-";
            this.lblEndPressure.Text = "-";
            this.lblLeakage.Text = "-";
            this.lblLeakRate.Text = "-";
            this.btnExecute.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Start");

            this.lblTestTime.Text = this.testTime.Text;
            this.lblWaitTime.Text = this.waitTime.Text;

            // Removed again in ExitButton_Click; removing a new delegate with the same target and
            // method detaches this one.
            controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(OnPressureValueChanged);
            
        }

        /// <summary>
        /// The Y axis spans one percent of the controller's set point range on each side of the
        /// expected pressure: with limits 700 and -100, num is 8, so set point 500 gives 492 to
        /// 508. With internal pressurizing the X axis covers wait plus test seconds, because
        /// plotting begins when the wait starts.
        /// </summary>
        void InitGraphicsBoard()
        {
            this.graphicsBoard1.YTitle = controller.PressureUnitName;
            float num = (controller.SetpointUpper - controller.SetpointLower) / 100.0f;
            if (this.setupParameter.IsInternelPressure)
            {
                graphicsBoard1.XMin = 0;
                graphicsBoard1.XMax = this.setupParameter.WaitTime + this.setupParameter.TestTime;
                graphicsBoard1.YMin = setupParameter.SetPoint - num;
                graphicsBoard1.YMax = setupParameter.SetPoint + num;
            }
            else
            {
                graphicsBoard1.XMin = 0;
                graphicsBoard1.XMax = this.setupParameter.TestTime;
                graphicsBoard1.YMin = controller.Pressure - num;
                graphicsBoard1.YMax = controller.Pressure + num;
            }

            // Keeps the axes from having zero width, for example when wait and test time are both
            // 0 the X range becomes -1 to 1.
            if (graphicsBoard1.XMin == graphicsBoard1.XMax)
            {
                graphicsBoard1.XMin -= 1;
                graphicsBoard1.XMax += 1;
            }

            if (graphicsBoard1.YMin == graphicsBoard1.YMax)
            {
                graphicsBoard1.YMin -= 1;
                graphicsBoard1.YMax += 1;
            }

            graphicsBoard1.Refresh();
        }

        /// <summary>
        /// While a run is active, cancelling the question keeps the form open and the run going.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            if (isExecuted)
            {
                string text =BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_AskStop");
                if (IMessageBox.Show(text, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return;
                }

                this.StopTest();
            }

            this.controller.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(OnPressureValueChanged);

            graphicsBoard1.Clear();
            
            if (this.controller.PressureUnit.Guid != this.controllerPressureUnit.Guid)
            {
                this.controller.PressureUnit = this.controllerPressureUnit;
            }

            if (this.controllerCentrum.PressureType != Controller.Entity.PressureType)
            {
                Controller.Entity.SetControlParameters(this.controllerCentrum);
            }

            // Setting DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// External pressurizing shows only a status text, since no set point is applied to the
        /// controller.
        /// </summary>
        void SetMessageLabel()
        {
            string pressure = BradaTia.Text.Formatter.Format((double)this.setupParameter.SetPoint, controller.Decimals);
            string testStatus = "";
            if (this.setupParameter.IsInternelPressure)
            {
                testStatus = BradaTia.Resources.Manager.GetString("Dalrafen_Setup_PMCalibration_InternalPressurizing");
                this.MessageLabel.Text = string.Format("{0}{1}  {2}", pressure, this.controller.PressureUnitName, testStatus);
            }
            else
            {
                testStatus = BradaTia.Resources.Manager.GetString("Dalrafen_Setup_PMCalibration_ExternalPressurizing");
                this.MessageLabel.Text = testStatus;
            }     
        }

        /// <summary>
        /// Controller events can arrive off the UI thread, so the call is repeated through Invoke
        /// before any control is touched; any exception is caught and discarded.
        /// </summary>
        void OnPressureValueChanged(Controller sender, float value)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new OnPressureValueChangedEventHandler(OnPressureValueChanged), new object[] { sender, value });
                }
                else
                {
                    realPressure = (float)Math.Round(value, Controller.Entity.Decimals);
                    lblRealPressure.Text = BradaTia.Text.Formatter.Format((double)realPressure, controller.Digits, controller.Decimals);
                    if (timer1.Enabled)
                    {
                        // The first point after timer1 starts is drawn at x = 0 and sets
                        // lastDateTime; a point 12.4 s later is drawn at x = 12.4.
                        if (isFirstPoint)
                        {
                            this.lastDateTime = DateTime.Now;
                            this.graphicsBoard1.DrawPoint(0, realPressure);
                            this.isFirstPoint = false;
                        }
                        else
                        {
                            TimeSpan timeSpan = DateTime.Now - lastDateTime;
                            this.graphicsBoard1.DrawPoint((float)timeSpan.TotalSeconds, (float)Math.Round(realPressure, controller.Decimals));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        void OnPressureStabledChanged(Controller sender, bool stabled)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new OnPressureStabledChangedEventHandler(OnPressureStabledChanged), new object[] { sender, stabled });
                }
                else
                {
                    // The first stabilization of an active run starts the timer. With zero wait
                    // time, the start pressure is taken here. Otherwise timer1_Tick takes it when
                    // the wait countdown reaches zero.
                    if (stabled && isExecuted && !timer1.Enabled)
                    {
                        if (this.setupParameter.WaitTime == 0)
                        {
                            this.startPressure = realPressure;
                            this.lblStartPressure.Text = lblRealPressure.Text;
                        }

                        // Ends active control once the pressure is stable, so the countdown runs
                        // in measure mode; StopTest only calls SetMeasure if the status is still
                        // Control.
                        this.controller.SetMeasure();
                        timer1.Enabled = true;
                    }

                    // Dark green marks a stable reading, chocolate an unstable one.
                    this.lblRealPressure.ForeColor = stabled ? Color.DarkGreen : Color.Chocolate;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Subscribed only during an internal-pressurizing run; any system exception ends the run
        /// on the UI thread.
        /// </summary>
        private void Entity_OnSystemExceptionOccurred(Controller sender, IException exception)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new OnSystemExceptionOccurredEventHandler(Entity_OnSystemExceptionOccurred), new object[] { sender, exception });
                }
                else
                {
                    this.StopTest();
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Subscribed only during an internal-pressurizing run; a change of controlling module ends
        /// the run.
        /// </summary>
        private void controller_OnControllingModuleChanged(Controller sender, PressureModule module)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new OnControllingModuleChangedEventHandler(controller_OnControllingModuleChanged), new object[] { sender, module });
                }
                else
                {
                    this.StopTest();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set while btnExecute_Click runs; any click arriving before it is cleared, such as one
        /// during the confirmation dialog, is ignored. Every return path clears it.
        /// </summary>
        bool entryFlag = false;
        private void btnExecute_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                entryFlag = true;

                if (isExecuted)
                {
                    string text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_AskStop");
                    if (IMessageBox.Show(text, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        entryFlag = false;
                        return;
                    }

                    this.StopTest();
                }
                else
                {
                    // Setup is locked during a run, so the test mode cannot change between
                    // subscribing here and unsubscribing in StopTest.
                    this.AppSetupButton.Enabled = false;
                    this.btnExecute.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Stop");
                    if (this.setupParameter.IsInternelPressure)
                    {
                        // SetControl is called only if SetTargetPressure succeeds; if either fails
                        // the button returns to its idle state and nothing is subscribed.
                        if (!(this.controller.SetTargetPressure(this.setupParameter.SetPoint) && this.controller.SetControl()))
                        {
                            this.AppSetupButton.Enabled = true;
                            this.btnExecute.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Start");
                            ISusi.BeepError();
                            entryFlag = false;
                            return;
                        }

                        // The start pressure is taken later, when the pressure is stable and the
                        // wait has run out.
                        this.lblStartPressure.Text ="-";
                        controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(OnPressureStabledChanged);
                        controller.OnSystemExceptionOccurred += new OnSystemExceptionOccurredEventHandler(Entity_OnSystemExceptionOccurred);
                        controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(controller_OnControllingModuleChanged);
                    }
                    else
                    {
                        // Without internal pressurizing there is no wait phase, so the current
                        // reading is the start pressure and timing begins at once.
                        this.startPressure = realPressure;
                        this.lblStartPressure.Text = lblRealPressure.Text;
                        timer1.Enabled = true;
                    }

                    this.lblEndPressure.Text = "-";
                    this.lblLeakage.Text = "-";
                    this.lblLeakRate.Text = "-";
                    graphicsBoard1.Clear();
                    this.InitGraphicsBoard();

                    this.isExecuted = true;
                    // Makes the next plotted point the x = 0 origin of the new run.
                    isFirstPoint = true;
                }

                entryFlag = false;
            }
        }

        /// <summary>
        /// Final results are computed only if at least one test second has elapsed, which also
        /// avoids dividing by zero. With TestTime 60, stopped at 45 s remaining, start 100.0 and
        /// end 99.7: leakage 0.3 over 15 s gives 0.02 per second. At normal completion 0 s remain,
        /// so the divisor is the full TestTime.
        /// </summary>
        void StopTest()
        {
            float endPre = realPressure;
            if (this.setupParameter.TestTime > this.testTime.TotalSecond)
            {
                leakage = startPressure - endPre;
                lblLeakage.Text = BradaTia.Text.Formatter.Format((double)leakage, controller.Digits, controller.Decimals);

                leakrate = leakage / (setupParameter.TestTime - this.testTime.TotalSecond);
                lblLeakRate.Text = BradaTia.Text.Formatter.Format((double)leakrate, controller.Digits, controller.Decimals + 1);
            }

            // The end pressure is shown only when a start pressure was captured, so an early stop
            // in the wait phase leaves both as "-".
            if (lblStartPressure.Text != "-")
            {
                this.endPressre = endPre;
                lblEndPressure.Text = BradaTia.Text.Formatter.Format((double)endPre, controller.Digits, controller.Decimals);
            }

            this.AppSetupButton.Enabled = true;
            this.btnExecute.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Start");

            this.timer1.Enabled = false;
            this.isExecuted = false;

            // Reloads both countdowns so the next run starts from the configured times.
            this.testTime.TotalSecond = this.setupParameter.TestTime;
            this.waitTime.TotalSecond = this.setupParameter.WaitTime;
            this.lblTestTime.Text = testTime.Text;
            this.lblWaitTime.Text = waitTime.Text;

            // Only internal-pressurizing runs subscribed these handlers in btnExecute_Click.
            if (this.setupParameter.IsInternelPressure)
            {
                if (this.controller.Status == ControlStatus.Control)
                {
                    this.controller.SetMeasure();
                }

                controller.OnPressureStabledChanged -= new OnPressureStabledChangedEventHandler(OnPressureStabledChanged);
                controller.OnSystemExceptionOccurred -= new OnSystemExceptionOccurredEventHandler(Entity_OnSystemExceptionOccurred);
                controller.OnControllingModuleChanged -= new OnControllingModuleChangedEventHandler(controller_OnControllingModuleChanged);           
            }
        }

        /// <summary>
        /// Runs once per second while a run is active. With WaitTime 2 and TestTime 3, ticks 1 and
        /// 2 count the wait and tick 2 captures the start pressure; ticks 3 and 4 show leakage and
        /// rate over 1 and 2 s; tick 5 reaches zero and StopTest computes the result over 3 s.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            if (this.setupParameter.IsInternelPressure)
            {
                if (this.waitTime.TotalSecond > 0)
                {
                    this.waitTime.TotalSecond--;
                    this.lblWaitTime.Text = this.waitTime.Text;
                    if (this.waitTime.TotalSecond == 0)
                    {
                        this.startPressure = realPressure;
                        this.lblStartPressure.Text = lblRealPressure.Text;
                    }
                }
                else
                {
                    if (this.testTime.TotalSecond > 0)
                    {
                        this.testTime.TotalSecond--;
                        this.lblTestTime.Text = this.testTime.Text;
                        if (this.testTime.TotalSecond == 0)
                        {
                            this.StopTest();
                        }
                        else
                        {
                            // Leakage is a drop from the start pressure, so it is positive when
                            // pressure falls; the rate divides it by the test seconds elapsed,
                            // never zero here since at least one has passed.
                            this.leakage = this.startPressure - this.realPressure;
                            this.lblLeakage.Text = BradaTia.Text.Formatter.Format((double)this.leakage, controller.Digits, controller.Decimals);

                            this.leakrate = this.leakage / (this.setupParameter.TestTime - this.testTime.TotalSecond);
                            this.lblLeakRate.Text = BradaTia.Text.Formatter.Format((double)this.leakrate, controller.Digits, controller.Decimals + 1);
                        }
                    }
                }
            }
            else
            {
                // External pressurizing has no wait phase; the start pressure was taken when the
                // run began.
                if (this.testTime.TotalSecond > 0)
                {
                    this.testTime.TotalSecond--;
                    this.lblTestTime.Text = this.testTime.Text;
                    if (this.testTime.TotalSecond == 0)
                    {
                        this.StopTest();
                    }
                    else
                    {
                        this.leakage = this.startPressure - this.realPressure;
                        this.lblLeakage.Text = BradaTia.Text.Formatter.Format((double)this.leakage, controller.Digits, controller.Decimals);

                        this.leakrate = this.leakage / (this.setupParameter.TestTime - this.testTime.TotalSecond);
                        this.lblLeakRate.Text = BradaTia.Text.Formatter.Format((double)this.leakrate, controller.Digits, controller.Decimals + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The dialog edits setupParameter and centrum directly; the old unit and pressure type are
        /// saved first so shown results can be converted afterwards. Setup is disabled during a
        /// run, so this only runs between runs.
        /// </summary>
        private void AppSetupButton_Click(object sender, EventArgs e)
        {
            Setup setup = new Setup(this.setupParameter, this.centrum);
            PressureUnit oldUnit = this.setupParameter.Unit;
            PressureType oldPressureType = this.setupParameter.PressureType;
            if (setup.ShowDialog() == DialogResult.OK)
            {
                this.SetMessageLabel();
                 profile.SetValue("TestParameters", "IsInternelPressure", this.setupParameter.IsInternelPressure.ToString());
                 profile.SetValue("TestParameters", "WaitTime", this.setupParameter.WaitTime);
                 profile.SetValue("TestParameters", "TestTime", this.setupParameter.TestTime);
                 profile.SetValue("TestParameters", "SetPoint", this.setupParameter.SetPoint);
                 profile.SetValue("TestParameters", "Unit", this.setupParameter.Unit.Name);
                 profile.SetValue("TestParameters", "PressureType",this.setupParameter.PressureType.ToString());
                // New times take effect on the countdowns immediately, discarding any remaining
                // counts.
                this.waitTime.TotalSecond = this.setupParameter.WaitTime;
                this.testTime.TotalSecond = this.setupParameter.TestTime;
                this.lblTestTime.Text = this.testTime.Text;
                this.lblWaitTime.Text = this.waitTime.Text;

                if (this.setupParameter.IsInternelPressure)
                {
                    this.ucLabel2.Enabled = this.lblWaitTime.Enabled = true;
                }
                else
                {
                    this.ucLabel2.Enabled = this.lblWaitTime.Enabled = false;
                }
              
                string unit = this.controller.PressureUnitName;
                this.labelUnit1.Text = this.labelUnit2.Text = this.labelUnit3.Text = unit;
                this.labelUnit4.Text = this.setupParameter.Unit.Name;
                this.labelUnit5.Text = this.setupParameter.Unit.Name + "/s";
                
                // Only values already shown (not "-") are converted to the new unit, so stored
                // numbers and labels stay in step.
                if (oldUnit.Guid != this.setupParameter.Unit.Guid)
                {
                    if (lblStartPressure.Text != "-")
                    {
                        this.startPressure = (float)PressureUnits.Convert(this.startPressure, oldUnit, this.setupParameter.Unit);
                        this.lblStartPressure.Text = BradaTia.Text.Formatter.Format((double)this.startPressure, controller.Digits, controller.Decimals);
                    }

                    if (lblEndPressure.Text != "-")
                    {
                        this.endPressre = (float)PressureUnits.Convert(this.endPressre, oldUnit, this.setupParameter.Unit);
                        this.lblEndPressure.Text = BradaTia.Text.Formatter.Format((double)this.endPressre, controller.Digits, controller.Decimals);
                    }

                    if (lblLeakage.Text != "-")
                    {
                        this.leakage = (float)PressureUnits.Convert(this.leakage, oldUnit, this.setupParameter.Unit);
                        this.lblLeakage.Text = BradaTia.Text.Formatter.Format((double)this.leakage, controller.Digits, controller.Decimals);
                    }

                    if (lblLeakRate.Text != "-")
                    {
                        this.leakrate = (float)PressureUnits.Convert(this.leakrate, oldUnit, this.setupParameter.Unit);
                        this.lblLeakRate.Text = BradaTia.Text.Formatter.Format((double)this.leakrate, controller.Digits, controller.Decimals + 1);
                    }
                }

                // Switching to absolute adds the atmosphere and switching to gauge subtracts it:
                // with atmosphere 101.3, a gauge start of 50.0 becomes 151.3. Leakage and rate are
                // differences, so they are left unchanged.
                if (oldPressureType != setupParameter.PressureType)
                {
                    float atmos = controller.Atmosphere;
                    if (setupParameter.PressureType == PressureType.Gauge)
                    {
                        atmos = -atmos;
                    }

                    if (lblStartPressure.Text != "-")
                    {
                        this.startPressure += atmos;
                        this.lblStartPressure.Text = BradaTia.Text.Formatter.Format((double)this.startPressure, controller.Digits, controller.Decimals);
                    }

                    if (lblEndPressure.Text != "-")
                    {
                        this.endPressre += atmos;
                        this.lblEndPressure.Text = BradaTia.Text.Formatter.Format((double)this.endPressre, controller.Digits, controller.Decimals);
                    }
                }
       
                // Rescales the graph to the new set point, times and unit.
                this.InitGraphicsBoard();
            }

            // Disposed on both paths, whether the dialog was accepted or not.
            setup.Dispose();
        }
    }
}
