/*
 * Runs a pressure regulator test screen on the shared Controller: an optional leak test, then a
 * high and a low pressure stage. Each pressure stage drives the controller through its set points
 * up and back down, records the controller reading as the standard, and lets the operator enter
 * the displayed value as the indicator. The constructor reads both ParameterGroups from a profile,
 * Load matches their unit and type to the controller, and ReturnInitState resets the screen before
 * each run. Each Execute click dispatches on stage, with IndexOfStages walking ListStages and
 * highCurrentPoint and lowCurrentPoint counting points from -1. timer1 drives the leak countdown;
 * during the low stage SampleTimer watches for a falling pressure and raises OnSafetyValveOpened,
 * which can cut the rising stroke short.
 */
namespace Dalrafen.Apps.PressureRegulator
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using BradaTia.Advantech;
    using BradaTia.Instrument;
    using BradaTia.Instrument.Controllers;
    using BradaTia.OS;
    using BradaTia.Pressure;
    using BradaTia.Profile;
    using BradaTia.Resources;
    using BradaTia.Text;
    using BradaTia.Windows.Forms;
    using Timer = System.Windows.Forms.Timer;

    public partial class uPressureRegulator : Appbase
    {
        /// <summary>
        /// Designer-created controls. ucPanel1 holds the working area and StagePanel holds the
        /// stage captions lblStage1 to lblStage3, which ReturnInitState and the test methods show,
        /// hide and colour: Chocolate for the active stage, DimGray otherwise.
        /// </summary>
        private ucPanel ucPanel1;
        private Panel StagePanel;
        private ucLabel ucLabel5;
        private ucLabel ucLabel4;
        private ucLabel lblStage3;
        private ucLabel lblStage2;
        private ucLabel lblStage1;
        private ucLabel UnitLabel;
        private ucButton UnitButton;
        private ucLabel lblLeakage;
        private ucLabel ucLabel7;
        private ucTable LowProcessTable;
        private ucLabel SetPointLabel;
        private ucLabel ucLabel2;
        private ucTable HighProcessTable;
        private ucButton btnResult;
        private ucButton btnDone;
        private ucLabel lblTestTime;
        private ucButton btnIndicator;
        private ucLabel ucLabel1;
        private ucLabel ucLabel3;
        private ucLabel lblStandard;
        private ucButton btnExecute;
        private ucButton ExitButton;
        private ucButton AppSetupButton;
        private ucLabel tlbPressureRegulator;

        /// <summary>
        /// The High Pressure setting.
        /// </summary>
        private ParameterGroup highParameterGroup;
        /// <summary>
        /// The Low Pressure setting.
        /// </summary>
        private ParameterGroup lowParameterGroup;

        /// <summary>
        /// Overrides the base property with a constant false; nothing in this screen uses a DMM.
        /// </summary>
        public override bool DMMRequired { get { return false; } }

        /// <summary>
        /// Stage that the next Execute click runs. StartLeakage sets the intermediate OnLeakage
        /// value, and the other values are copied from ListStages at IndexOfStages.
        /// </summary>
        private TestStage stage;


        /// <summary>
        /// Taken from Controller.Entity once, when the form is created; the code reaches the
        /// controller both through this field and through Controller.Entity.
        /// </summary>
        private Controller controller = Controller.Entity;

        /// <summary>
        /// Controller unit recorded at Load, before any switch to the configured unit, so
        /// ExitButton_Click can put it back.
        /// </summary>
        private PressureUnit controllerPressureUnit;

        /// <summary>
        /// 最新的测试点
        /// </summary>
        private int highCurrentPoint;
        /// <summary>
        /// 最新的测试点
        /// </summary>
        private int lowCurrentPoint;
        /// <summary>
        /// 泄露测试的当前时间
        /// </summary>
        private int testTime;
        /// <summary>
        /// 泄露测试开始等待的时间(防止压力激烈波动，引起的泄露值误差过大)
        /// </summary>
        private int waiteTime;
        /// <summary>
        /// 泄露测试的起始压力
        /// </summary>
        private float startPressure;

        /// <summary>
        /// Position of the running stage in ListStages. It is -1 only until the first
        /// ReturnInitState, which sets it to 0. The leak timer, OnLeak and HighPressureTest advance
        /// it, and a value at or past ListStages.Count means every stage is done.
        /// </summary>
        private int IndexOfStages = -1;

        /// <summary>
        /// Stages in run order, defaulting to leak, high, low; AppSetupButton_Click replaces it
        /// with the Setup dialog's list. ReturnInitState reads element 0, so the list must not be
        /// empty.
        /// </summary>
        private List<TestStage> ListStages = new List<TestStage>();
        /// <summary>
        /// 是否检测安全阀门一直没开启
        /// </summary>
        private bool flag = false;
        /// <summary>
        /// 按钮过滤，防止多次进入
        /// </summary>
        private bool canEntry = true;
        /// <summary>
        /// 正在排气
        /// </summary>
        private bool isVenting = false;
        /// <summary>
        /// 正在测试
        /// </summary>
        private bool isTesting = false;

        /// <summary>
        /// Raised by SampleTimer_Tick with the current pressure when the reading keeps falling on
        /// the low rising stroke; Load subscribes uPressureRegulator_OnSafetyValveOpened and
        /// ExitButton_Click removes it.
        /// </summary>
        public event OnSafetyValveOpenEventHandler OnSafetyValveOpened;

        #region 过程漏气检测相关配置项

        /// <summary>
        /// Leak-test clock with a 1000 ms interval set in InitializeComponent, so waiteTime and
        /// testTime count seconds.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Polls the pressure every 200 ms during the low stage to spot a falling reading;
        /// LowPressureTest starts it and ResetSampleState stops it.
        /// </summary>
        private Timer SampleTimer;
        /// <summary>
        /// 过程漏气检测的漏气计数
        /// </summary>
        private int leakageCount = 0;
        /// <summary>
        /// 过程漏气检测的压力值缓冲池
        /// </summary>
        private List<double> PressureDatas = new List<double>();

        #endregion

        /// <summary>
        /// Loads both ParameterGroups from Profile\PressureRegulator.config under the startup path,
        /// using the High, Low and Common sections. int.Parse, float.Parse and bool.Parse throw on
        /// text that does not parse, so a malformed entry stops construction.
        /// </summary>
        public uPressureRegulator()
        {
            this.InitializeComponent();
            this.AppName = this.tlbPressureRegulator.Text;

            this.ListStages.Add(TestStage.Leakage);
            this.ListStages.Add(TestStage.HighPressure);
            this.ListStages.Add(TestStage.LowPressure);

            iProfile iProfile = new iProfile(string.Format(@"{0}\Profile\PressureRegulator.config", ApplicationEx.StartupPath));
            //读取高压参数
            this.highParameterGroup = new ParameterGroup();
            this.highParameterGroup.Name = Manager.GetString("Dalrafen_Apps_PressureRegulator_HighPressure");
            this.highParameterGroup.IndicatorError = float.Parse(iProfile.GetValue("High", "IndicatorError", "2.5"));
            this.highParameterGroup.HysteresisError = float.Parse(iProfile.GetValue("High", "HysteresisError", "2.5"));
            this.highParameterGroup.Point = int.Parse(iProfile.GetValue("High", "Point", "3"));
            // The range limits fall back to the controller's set point limits when the key is
            // absent.
            this.highParameterGroup.Lower = float.Parse(iProfile.GetValue("High", "Lower", controller.SetpointLower.ToString()));
            this.highParameterGroup.Upper = float.Parse(iProfile.GetValue("High", "Upper", controller.SetpointUpper.ToString()));

            // Unit and pressure type come from the shared Common section, and the low group copies
            // them below, so both groups start in the same unit and type.
            string unitName = iProfile.GetValue("Common", "Unit", controller.PressureUnit.Name);
            this.highParameterGroup.Unit = PressureUnits.GetUnitByName(unitName);
            // Enum.Parse with ignoreCase true accepts the type name in any letter case.
            this.highParameterGroup.Type = (PressureType)Enum.Parse(typeof(PressureType), iProfile.GetValue("Common", "PressureType", controller.PressureType.ToString()), true);
            this.highParameterGroup.GetPoints();
            // The points computed by GetPoints are joined into a comma list that serves as the
            // default, so a missing SetPoints key leaves them unchanged.
            string values = "";
            for (int i = 0; i < this.highParameterGroup.Setpoint.Length; i++)
            {
                values += (i > 0 ? "," : "") + this.highParameterGroup.Setpoint[i].ToString();
            }
            string temp = iProfile.GetValue("High", "SetPoints", values);
            string[] sps = temp.Split(',');
            // Stored set points replace the computed ones only when the counts match exactly. For
            // example, five stored values against six computed points are ignored as a whole.
            if (sps.Length == this.highParameterGroup.Setpoint.Length)
            {
                for (int i = 0; i < this.highParameterGroup.Setpoint.Length; i++)
                {
                    this.highParameterGroup.Setpoint[i] = float.Parse(sps[i]);
                }
            }
            //低压参数
            this.lowParameterGroup = new ParameterGroup();
            this.lowParameterGroup.IsCheckSaftyValveEnable = true;
            this.lowParameterGroup.Name = Manager.GetString("Dalrafen_Apps_PressureRegulator_LowPressure");
            this.lowParameterGroup.IndicatorError = float.Parse(iProfile.GetValue("Low", "IndicatorError", "2.5"));
            this.lowParameterGroup.HysteresisError = float.Parse(iProfile.GetValue("Low", "HysteresisError", "2.5"));
            this.lowParameterGroup.Point = int.Parse(iProfile.GetValue("Low", "Point", "3"));
            this.lowParameterGroup.Lower = float.Parse(iProfile.GetValue("Low", "Lower", controller.SetpointLower.ToString()));
            this.lowParameterGroup.Upper = float.Parse(iProfile.GetValue("Low", "Upper", controller.SetpointUpper.ToString()));
            // The default is true when the key is absent.
            this.lowParameterGroup.IsCheckSaftyValveEnable = bool.Parse(iProfile.GetValue("Low", "CheckSaftyValve", "true"));
            this.lowParameterGroup.Unit = this.highParameterGroup.Unit;
            this.lowParameterGroup.Type = this.highParameterGroup.Type;
            this.lowParameterGroup.GetPoints();
            values = "";
            for (int i = 0; i < this.lowParameterGroup.Setpoint.Length; i++)
            {
                values += (i > 0 ? "," : "") + this.lowParameterGroup.Setpoint[i].ToString();
            }
            temp = iProfile.GetValue("Low", "SetPoints", values);
            sps = temp.Split(',');
            if (sps.Length == this.lowParameterGroup.Setpoint.Length)
            {
                for (int i = 0; i < this.lowParameterGroup.Setpoint.Length; i++)
                {
                    this.lowParameterGroup.Setpoint[i] = float.Parse(sps[i]);
                }
            }
            //Initialize the process tables based on settings.
            this.InitProcessTables();
        }

        /// <summary>
        /// Runs base.Open with DO3 switched to Vent mode and restores the previous mode right after
        /// the call.
        /// </summary>
        public override void Open()
        {
            DO3UseModes use = Controller.Entity.Do3UseMode;
            Controller.Entity.Do3UseMode = DO3UseModes.Vent;
            base.Open();
            Controller.Entity.Do3UseMode = use;
        }

        /// <summary>
        /// 根据启参数初始化表格
        /// </summary>
        private void InitProcessTables()
        {
            InitProcessTable(this.highParameterGroup, HighProcessTable);
            InitProcessTable(this.lowParameterGroup, LowProcessTable);
        }

        /// <summary>
        /// Rebuilds one 9-column table: a title row, an ascend/descend row, a standard/indicator
        /// header row, then one row per point, numbered 1 to Point in column 1. Each data row
        /// merges column pairs 2-3, 4-5, 6-7 and 8-9, so values are written to columns 2, 4, 6 and
        /// 8.
        /// </summary>
        private void InitProcessTable(ParameterGroup paramGroup, ucTable table)
        {
            // Each row takes 25 px plus a 1 px rule, with one more pixel for the closing border:
            // Point 3 gives 6 rows and 6 * 26 + 1 = 157 px.
            int line = paramGroup.Point + 3;
            table.Height = 25 * line + line + 1;
            // Centres the table between the bottom of UnitButton and the top of btnExecute. With
            // the designer positions (UnitButton at y 3, 50 high; btnExecute at y 351) and a 157
            // px table, Top = (351 - 157 - 50 - 3) / 2 + 53 = 70 + 53 = 123, as integer division
            // drops the half.
            table.Top = (this.btnExecute.Location.Y - table.Height - this.UnitButton.Height - this.UnitButton.Location.Y) / 2 + this.UnitButton.Height + this.UnitButton.Location.Y;
            table.Line = line;
            table.ClearUnits();

            table.MergeUnits(1, 1, 1, 9);
            // The title carries the unit name in effect now, so the tables are rebuilt whenever
            // the unit changes.
            table.SetUnitText(1, 1, string.Format("{0}:({1} ~ {2}){3}", paramGroup.Name, paramGroup.Lower, paramGroup.Upper, Controller.Entity.PressureUnitName));

            table.MergeUnits(2, 2, 2, 5);
            table.SetUnitText(2, 2, Manager.GetString("Dalrafen_Apps_SwitchTest_Ascend"));
            table.MergeUnits(2, 6, 2, 9);
            table.SetUnitText(2, 6, Manager.GetString("Dalrafen_Apps_SwitchTest_Descend"));

            table.MergeUnits(3, 2, 3, 3);
            table.SetUnitText(3, 2, Manager.GetString("Dalrafen_Apps_PressureRegulator_Standard"));
            table.MergeUnits(3, 4, 3, 5);
            table.SetUnitText(3, 4, Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"));
            table.MergeUnits(3, 6, 3, 7);
            table.SetUnitText(3, 6, Manager.GetString("Dalrafen_Apps_PressureRegulator_Standard"));
            table.MergeUnits(3, 8, 3, 9);
            table.SetUnitText(3, 8, Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"));
            for (int row = 4; row <= line; row++)
            {
                for (int col = 2; col <= 8; col += 2)
                {
                    table.MergeUnits(row, col, row, col + 1);
                }
            }
            for (int row = 4; row <= line; row++)
            {
                table.SetUnitText(row, 1, Convert.ToString(row - 3));
            }
        }

        private void uPressureRegulator_Load(object sender, EventArgs e)
        {
            // Under the SUSI driving, the controller is switched to the QUPS work mode.
            if (Controller.Entity.Driving == Drivings.SUSI)
                Controller.Entity.SetWorkModeForApps(WorkModes.QUPS);

            // Module 0 is selected here; LowPressureTest switches to module 1 when the external
            // module is online, and CheckSetpoint and the end of the low stage switch back.
            this.controller.SetControllingModule(0);
            iProfile iProfile = new iProfile(string.Format(@"{0}\Profile\PressureRegulator.config", ApplicationEx.StartupPath));
            iProfile ControllerPro = new iProfile(string.Format(@"{0}\Profile\Controller.config", ApplicationEx.StartupPath));
            // Captured before the unit switch below, so exit restores the unit the controller had
            // before this screen.
            this.controllerPressureUnit = Controller.Entity.PressureUnit;
            // On a unit mismatch, the controller takes the configured unit if it accepts it.
            // Otherwise both groups are converted into the controller's unit, so set points and
            // readings share one unit either way.
            if (this.controller.PressureUnit.Guid != this.highParameterGroup.Unit.Guid)
            {
                if (this.controller.IsQualifiedPressureUnit(this.highParameterGroup.Unit))
                {
                    this.controller.PressureUnit = this.highParameterGroup.Unit;
                }
                else
                {
                    this.highParameterGroup.ConvertUnit(this.controller.PressureUnit);
                    this.lowParameterGroup.ConvertUnit(this.controller.PressureUnit);
                }
            }
            // Only the high group's type is compared, because the low group copied that type in
            // the constructor.
            if (this.highParameterGroup.Type != this.controller.PressureType)
            {
                this.highParameterGroup.ConvertType(this.controller.PressureType);
                this.lowParameterGroup.ConvertType(this.controller.PressureType);
            }
            // Shows the last rising high point (index Point - 1), the same point the leak test
            // targets.
            this.SetPointLabel.Text = Formatter.Format(this.highParameterGroup.Setpoint[this.highParameterGroup.Point - 1], this.controller.Digits, this.controller.Decimals);
            this.ReturnInitState();
            this.UnitButton.Text = this.controller.PressureUnitName;
            this.UnitLabel.Text = this.controller.PressureUnit.Name;
            // ExitButton_Click detaches both handlers with fresh delegates, which works because
            // delegate equality compares target and method.
            this.controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(this.controller_OnPressureValueChanged);
            this.OnSafetyValveOpened += new OnSafetyValveOpenEventHandler(this.uPressureRegulator_OnSafetyValveOpened);
        }

        /// <summary>
        /// Leaves the screen: asks for confirmation when a run is active, vents, waits a bounded
        /// time for the pressure to fall, then restores unit, module selection and sampling state.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            bool bTest = false;
            if (this.isTesting)
            {
                string message = Manager.GetString("Dalrafen_Apps_PressureRegulator_TestingMessage");
                if (IMessageBox.Show(message, Manager.GetString("Dalrafen_Apps_PressureRegulator_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    bTest = true;
                }
                else
                {
                    return;
                }
            }

            this.controller.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(this.controller_OnPressureValueChanged);
            this.OnSafetyValveOpened -= new OnSafetyValveOpenEventHandler(this.uPressureRegulator_OnSafetyValveOpened);
            //退出时排气
            this.controller.Vent();

            ISplashingBox.ShowBox(this, Manager.GetString("Dalrafen_Apps_PressureRegulator_WaitingVent"));

            // The vent wait targets 100 kPa expressed in the controller's unit.
            float tmAimPressure = (float)PressureUnits.ConvertFromKPa(100, this.controller.PressureUnit);
            int waitCount = 0;
            // Both waits share waitCount. The first makes up to 10 polls of 200 ms on
            // PressureInternal; after doEnergized(2), the second uses the rest of 20 polls on
            // Pressure. If the first wait used 4 polls, the second gets at most 16, so the whole
            // wait stays near 4 s at most.
            for (; this.controller.PressureInternal > tmAimPressure && waitCount < 10; waitCount++)
            {
                OSThread.Sleep(200);
            }
            this.controller.doEnergized(2);
            for (; this.controller.Pressure > tmAimPressure && waitCount < 20; waitCount++)
            {
                OSThread.Sleep(200);
            }

            OSThread.Sleep(500);
            this.controller.SetMeasure();
            ISplashingBox.CloseBox();
            // Only an interrupted run is reset to the initial display.
            if (bTest)
            {
                this.ReturnInitState();
            }
            //压力单位还原
            if (Controller.Entity.PressureUnit.Guid != this.controllerPressureUnit.Guid)
            {
                Controller.Entity.PressureUnit = this.controllerPressureUnit;
            }
            this.controller.SetControllingModuleAutoSelected();
            // ReturnInitState de-energizes output 2, so it is energized again as the last
            // controller step.
            this.controller.doEnergized(2);
            ResetSampleState();
            // Setting DialogResult closes the screen when it was shown modally.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Setup receives the current groups and stage list. On OK, all three are replaced, the
        /// tables are rebuilt and the run is reset; Cancel keeps everything.
        /// </summary>
        private void AppSetupButton_Click(object sender, EventArgs e)
        {
            using (Setup setup = new Setup(this.lowParameterGroup, this.highParameterGroup, this.ListStages))
            {
                if (setup.ShowDialog() == DialogResult.OK)
                {
                    this.ListStages = setup.Stages;
                    this.lowParameterGroup = setup.lowParameterGroup;
                    this.highParameterGroup = setup.highParameterGroup;
                    this.InitProcessTables();
                    this.btnResult.Visible = false;
                    this.ReturnInitState();
                }
            }
        }

        /// <summary>
        /// Runs on each controller pressure update; Invoke moves the call to the UI thread and
        /// waits for it. The reading turns green when the controller reports stable and Chocolate
        /// otherwise. Any exception, such as one from Invoke after the form is closed, is
        /// swallowed.
        /// </summary>
        private void controller_OnPressureValueChanged(Controller sender, float value)
        {
            try
            {
                if (InvokeRequired)
                {
                    OnPressureValueChangedEventHandler handler = new OnPressureValueChangedEventHandler(this.controller_OnPressureValueChanged);
                    Invoke(handler, new object[] { sender, value });
                }
                else
                {
                    this.lblStandard.Text = this.controller.PressureT;
                    if (this.controller.IsStabled)
                    {
                        this.lblStandard.ForeColor = Color.Green;
                    }
                    else
                    {
                        this.lblStandard.ForeColor = Color.Chocolate;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 安全阀门被强制打开
        /// </summary>
        /// <param name="CurrentPressure">当前压力</param>
        private void uPressureRegulator_OnSafetyValveOpened(float CurrentPressure)
        {
            // A Windows Forms timer ticks on the UI thread, so the Invoke path only matters when
            // the event is raised from another thread.
            if (InvokeRequired)
            {
                OnSafetyValveOpenEventHandler unSafetyValveOpen = new OnSafetyValveOpenEventHandler(this.uPressureRegulator_OnSafetyValveOpened);
                Invoke(unSafetyValveOpen, new object[] { CurrentPressure });
            }
            else
            {
                // Acts only in the low stage, with valve checking enabled, while the controller is
                // not stable. flag blocks re-entry while the message box below is open, because
                // further events can arrive while it is shown.
                if (!flag && this.lowParameterGroup.IsCheckSaftyValveEnable && this.stage == TestStage.LowPressure)
                {
                    if (!this.controller.IsStabled)
                    {
                        flag = true;
                        //开始保压
                        bool SetMeasure = this.controller.SetMeasure();
                        // A failed switch to measure mode only beeps; the question is still asked.
                        if (!SetMeasure)
                            ISusi.BeepError();
                        DialogResult res = IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveOpened"),
                            Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveCheck"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        // Yes accepts the automatic detection and records the pressure at
                        // detection as the opening value. No retargets the current low set point
                        // and resumes control.
                        if (res == DialogResult.Yes)
                        {
                            this.lowParameterGroup.IsSafetyValveFoundMannual = false;
                            DoWhenSafetyValveOpened(CurrentPressure);
                        }
                        else
                        {
                            this.controller.SetTargetPressure(this.lowParameterGroup.Setpoint[this.lowCurrentPoint]);
                            this.controller.SetControl();
                        }
                        flag = false;
                    }
                }
            }
        }

        /// <summary>
        /// 发现了安全阀门打开时要做的动作
        /// </summary>
        /// <param name="OpenThreshold">安全阀门启动值</param>
        private void DoWhenSafetyValveOpened(float OpenThreshold)
        {
            // Ends the rising stroke early once a valve opening is accepted: the remaining points
            // are marked "--" and control jumps to a later set point. Nothing happens at point 0
            // or before the stage has started.
            if (this.lowCurrentPoint > 0)
            {
                this.btnResult.Visible = false;
                //只有在这里才是正确
                this.btnResult.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Result";
                this.lowParameterGroup.IsSafetyValveOpened = true;
                this.lowParameterGroup.SafetyValveOpenThreshold = OpenThreshold;
                // Blanks the points from the current one up to count - 1, then resumes at index
                // count. With Point 3, six set points and lowCurrentPoint 1, count is 5: points 1
                // and 2 blank ascend rows 5 and 6, points 3 and 4 blank descend rows 6 and 5, and
                // control resumes at set point 5. If lowCurrentPoint is already at or past count,
                // nothing is blanked.
                int count = this.lowParameterGroup.Setpoint.Length - this.lowCurrentPoint;
                while (this.lowCurrentPoint < count)
                {
                    // Ascend points fill rows downward from row 4; descend points are mapped back
                    // up the table, so point Point lands on the last row and later points on the
                    // rows above it.
                    if (this.lowCurrentPoint < this.lowParameterGroup.Point)
                    {
                        LowProcessTable.SetUnitText(this.lowCurrentPoint + 4, 2, "--");
                        LowProcessTable.SetUnitText(this.lowCurrentPoint + 4, 4, "--");
                    }
                    else
                    {
                        LowProcessTable.SetUnitText(this.lowParameterGroup.Point - (this.lowCurrentPoint - this.lowParameterGroup.Point) + 3, 6, "--");
                        LowProcessTable.SetUnitText(this.lowParameterGroup.Point - (this.lowCurrentPoint - this.lowParameterGroup.Point) + 3, 8, "--");
                    }
                    this.lowCurrentPoint++;
                }
                this.btnIndicator.Text = this.SetPointLabel.Text = Formatter.Format(this.lowParameterGroup.Setpoint[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals);
                // The indicator defaults to the set point until the operator enters a value with
                // btnIndicator.
                this.lowParameterGroup.Indicator[this.lowCurrentPoint] = this.lowParameterGroup.Setpoint[this.lowCurrentPoint];
                this.controller.SetTargetPressure(this.lowParameterGroup.Setpoint[this.lowCurrentPoint]);
                this.controller.SetControl();
            }
        }

        /// <summary>
        /// 执行测试
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            // canEntry refuses a click that arrives while an earlier click is still inside this
            // handler, for example through a modal box it opened. When that happens during a vent,
            // a wait message is shown instead.
            if (this.canEntry)
            {
                this.canEntry = false;
                //执行前对本测试做一个设定点的测试是否有不合理的设定
                if (!isTesting)
                {
                    // isTesting marks a run in progress, so set points are checked only on its
                    // first click; ReturnInitState clears the flag.
                    this.isTesting = true;
                    // A set point out of range was reported: the stage does not start.
                    if (!CheckSetpoint())
                    {
                        // CheckSetpoint has already set canEntry back to true, so returning here
                        // leaves the button usable.
                        this.isTesting = false;
                        return;
                    }
                }
                // Dispatch on stage; each handler advances stage or its own point counter for the
                // next click.
                if (this.stage == TestStage.Leakage)
                {
                    this.StartLeakage();
                }
                else if (this.stage == TestStage.OnLeakage)
                {
                    this.OnLeak();
                }
                else if (this.stage == TestStage.HighPressure)
                {
                    this.HighPressureTest();
                }
                else if (this.stage == TestStage.LowPressure)
                {
                    this.LowPressureTest();
                }
                this.canEntry = true;
            }
            else
            {
                if (this.isVenting)
                    IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_WaitingVent"), Manager.GetString("Dalrafen_Apps_PressureRegulator_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 第一次执行测试时对测试设定点检测一次即可
        /// </summary>
        /// <returns>false when a set point is out of range (reported)</returns>
        private bool CheckSetpoint()
        {
            #region 检测高压设定点
            // Module 0 is reselected so that the internal module's limits apply to the high set
            // points.
            if (this.controller.ControllingModuleSelectedIndex != 0)
            {
                this.controller.SetControllingModule(0);
            }
            // Limits are rounded to the display decimals before comparing; for example, an upper
            // limit of 700.004 with 2 decimals becomes 700.00.
            float lower = (float)Math.Round(this.controller.InternalModule.Lower, this.controller.Decimals);
            float upper = (float)Math.Round(this.controller.InternalModule.Upper, this.controller.Decimals);
            if (ListStages.Contains(TestStage.HighPressure))
            {
                for (int i = 0; i < this.highParameterGroup.Setpoint.Length; i++)
                {
                    // The first set point outside the limits stops the check with an error beep
                    // and a box. The box shows the value in place of xxxx, the limits and the
                    // unit, for example 750 against 0~700.
                    if (this.highParameterGroup.Setpoint[i] < lower || this.highParameterGroup.Setpoint[i] > upper)
                    {
                        ISusi.BeepError();
                        string message = Manager.GetString("Dalrafen_Apps_PressureRegulator_OutOfRange");
                        message = message.Replace("xxxx", this.highParameterGroup.Setpoint[i].ToString());
                        IMessageBox.Show(string.Format("{0}:({1}~{2}){3}", message, lower, upper, this.controller.PressureUnit.Name),
                                        Manager.GetString("Dalrafen_Apps_PressureRegulator_HighPressure"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.canEntry = true;
                        return false;
                    }
                }
            }
            #endregion

            #region 检测低压设定点
            // Low set points are checked against the external module's limits when it is online,
            // otherwise against the internal limits still held in lower and upper.
            if (this.controller.ExternalModule.IsOnline)
            {
                lower = (float)Math.Round(this.controller.ExternalModule.Lower, this.controller.Decimals);
                upper = (float)Math.Round(this.controller.ExternalModule.Upper, this.controller.Decimals);
            }
            if (ListStages.Contains(TestStage.LowPressure))
            {
                for (int i = 0; i < this.lowParameterGroup.Setpoint.Length; i++)
                {
                    if (this.lowParameterGroup.Setpoint[i] < lower || this.lowParameterGroup.Setpoint[i] > upper)
                    {
                        ISusi.BeepError();
                        string message = Manager.GetString("Dalrafen_Apps_PressureRegulator_OutOfRange");
                        message = message.Replace("xxxx", this.lowParameterGroup.Setpoint[i].ToString());
                        IMessageBox.Show(string.Format("{0}:({1}~{2}){3}", message, lower, upper, this.controller.PressureUnit.Name),
                                        Manager.GetString("Dalrafen_Apps_PressureRegulator_LowPressure"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.canEntry = true;
                        return false;
                    }
                }
            }
            // Only pressure stages step through points, so only they relabel Execute as Next.
            if (ListStages.Contains(TestStage.LowPressure) || ListStages.Contains(TestStage.HighPressure))
                this.btnExecute.Text = Manager.GetString("Dalrafen_Setup_PMCalibration_Next");
            // Unit and setup changes stay locked for the run; ReturnInitState unlocks them.
            this.UnitButton.Enabled = this.AppSetupButton.Enabled = false;
            this.btnDone.Enabled = true;
            this.btnResult.Visible = false;
            #endregion
            return true;
        }

        /// <summary>
        /// 开始泄漏测试
        /// 1、将压力建到最高设定点,闭锁
        /// 2、等一段一段时间后开始检测
        /// </summary>
        private void StartLeakage()
        {
            this.controller.doDeenergized(2);
            // Pressure is built to the last rising high set point (index Point - 1), the same
            // value shown on Load.
            this.controller.SetTargetPressure(this.highParameterGroup.Setpoint[this.highParameterGroup.Point - 1]);
            this.controller.SetControl();
            this.SetPointLabel.Text = Formatter.Format(this.highParameterGroup.Setpoint[this.highParameterGroup.Point - 1], this.controller.Digits, this.controller.Decimals);
            // Both counters are in timer1 ticks of 1 s: 2 s of settling, then 60 s of measuring
            // once the controller is stable.
            this.waiteTime = 2;//2秒稳压时间
            this.testTime = 60;//1分钟泄露测试
            this.timer1.Enabled = true;
            // OnLeakage routes the next Execute click to OnLeak, which lets the operator end the
            // leak test early.
            this.stage = TestStage.OnLeakage;
            this.lblStage1.Visible = true;
            this.lblStage1.ForeColor = Color.Chocolate;
            // With no pressure stage after the leak test, Execute has nothing to do; the timer
            // ends the run by itself through ReturnInitState.
            if (!(ListStages.Contains(TestStage.HighPressure) || ListStages.Contains(TestStage.LowPressure)))
            {
                this.btnExecute.Visible = false;
            }
        }

        private void OnLeak()
        {
            // OK stops timer1, advances IndexOfStages and starts the next stage at once; Cancel
            // leaves the test running. Once the timer has finished, stage is no longer OnLeakage,
            // so this method is not reached.
            if (IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_LeakMessage"), Manager.GetString("Dalrafen_Apps_PressureRegulator_LeakTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.lblStage1.ForeColor = Color.DimGray;
                this.lblStage2.ForeColor = Color.Chocolate;
                this.timer1.Enabled = false;
                this.lblTestTime.Visible = false;
                this.btnIndicator.Visible = this.ucLabel3.Visible = true;
                this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = false;
                this.IndexOfStages++;
                // Past the end of the list, the run is reset.
                if (this.IndexOfStages >= this.ListStages.Count)
                {
                    //Reset the next test.
                    ReturnInitState();
                    return;
                }
                else
                {
                    this.stage = this.ListStages[this.IndexOfStages];
                    if (this.stage == TestStage.HighPressure)
                    {
                        HighPressureTest();
                    }
                    else
                    {
                        LowPressureTest();
                    }
                }
            }
        }

        /// <summary>
        /// 高压过程检测
        /// </summary>
        private void HighPressureTest()
        {
            #region 读取标准值
            // Each click records the point just reached and moves to the next. highCurrentPoint
            // starts at -1, so the first click only sets up the display and targets set point 0.
            // Later clicks store the rounded controller pressure as Standard for the current point
            // and write it, with its Indicator value, to the table.
            if (this.highCurrentPoint >= 0 && this.highCurrentPoint < this.highParameterGroup.Standard.Length)
            {
                this.highParameterGroup.Standard[this.highCurrentPoint] = (float)Math.Round(this.controller.Pressure, this.controller.Decimals);
                // Rising points fill ascend columns 2 and 4 from row 4; falling points fill
                // descend columns 6 and 8 in reverse. With Point 3, for example, points 3 and 4
                // land on rows 6 and 5.
                if (this.highCurrentPoint < this.highParameterGroup.Point)
                {
                    this.HighProcessTable.SetUnitText(this.highCurrentPoint + 4, 2, Formatter.Format(this.highParameterGroup.Standard[this.highCurrentPoint], this.controller.Digits, this.controller.Decimals));
                    this.HighProcessTable.SetUnitText(this.highCurrentPoint + 4, 4, Formatter.Format(this.highParameterGroup.Indicator[this.highCurrentPoint], this.controller.Digits, this.controller.Decimals));
                }
                else
                {
                    this.HighProcessTable.SetUnitText(this.highParameterGroup.Point - (this.highCurrentPoint - this.highParameterGroup.Point) + 3, 6, Formatter.Format(this.highParameterGroup.Standard[this.highCurrentPoint], this.controller.Digits, this.controller.Decimals));
                    this.HighProcessTable.SetUnitText(this.highParameterGroup.Point - (this.highCurrentPoint - this.highParameterGroup.Point) + 3, 8, Formatter.Format(this.highParameterGroup.Indicator[this.highCurrentPoint], this.controller.Digits, this.controller.Decimals));
                }
            }
            else
            {
                this.lblStage1.Visible = this.lblStage3.Visible = false;
                this.lblStage2.Visible = true;
                this.lblStage2.ForeColor = Color.Chocolate;
                this.lblTestTime.Visible = false;
                this.btnIndicator.Visible = this.ucLabel3.Visible = true;
                this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = false;
                this.HighProcessTable.Visible = true;
            }
            #endregion

            // When the counter reaches Standard.Length, the last point has just been recorded: the
            // system vents and the stage list advances. With six set points, the seventh click
            // records point 5 and vents.
            this.highCurrentPoint++;
            //到了最后一个设定点后再排气
            if (this.highCurrentPoint == this.highParameterGroup.Standard.Length)
            {
                //进行高压测试的排气
                if (this.controller.Status != ControlStatus.Vent)
                {
                    this.isVenting = true;
                    this.controller.Vent();
                    this.btnExecute.Active = false;
                    OSThread.Sleep(500);
                    // The wait target is 300 kPa in the controller's unit, polled every 200 ms
                    // after a 500 ms start delay.
                    float tmAimPressure = (float)PressureUnits.ConvertFromKPa(300, this.controller.PressureUnit);
                    // A vent that has not brought the pressure down in about 30 s ends the wait
                    // as a cleared isVenting does, so the screen does not hang.
                    for (int waitCount = 0; this.controller.Pressure > tmAimPressure; waitCount++)
                    {
                        if (!this.isVenting || waitCount == 150)
                        {
                            // An early return leaves IndexOfStages and stage unchanged. The next
                            // click comes back here with the counter at Standard.Length, refreshes
                            // the display and reaches the result branch.
                            this.canEntry = true;
                            return;
                        }
                        OSThread.Sleep(200);
                    }
                    this.isVenting = false;
                }
                // After the vent, the stage list advances. When High is the last stage, stage
                // stays HighPressure, so the next click takes the Standard.Length + 1 branch and
                // shows the high-only result.
                this.IndexOfStages++;
                if (this.IndexOfStages >= this.ListStages.Count)
                {
                    this.btnExecute.Text = Manager.GetString("Dalrafen_Apps_SwitchTest_Done");//是全部的测试项目做完后才会设置此标题
                }
                else
                {
                    this.stage = this.ListStages[this.IndexOfStages];
                }
            }
            else if (this.highCurrentPoint == this.highParameterGroup.Standard.Length + 1)
            {
                // Reached one click after the vent when no later stage took over: shows the high
                // result alone, resets, then shows btnResult so the result can be reopened.
                Result result = new Result(null, this.highParameterGroup);
                result.ShowDialog();
                result.Dispose();
                ReturnInitState();
                this.btnResult.Visible = true;
            }
            else
            {
                // Moving to the next point presets the indicator to the set point and drives the
                // controller to it.
                this.btnIndicator.Text = this.SetPointLabel.Text = Formatter.Format(this.highParameterGroup.Setpoint[this.highCurrentPoint], this.controller.Digits, this.controller.Decimals);
                this.highParameterGroup.Indicator[this.highCurrentPoint] = this.highParameterGroup.Setpoint[this.highCurrentPoint];
                this.controller.SetTargetPressure(this.highParameterGroup.Setpoint[this.highCurrentPoint]);
                this.controller.SetControl();
            }
        }

        /// <summary>
        /// 低压过程检测
        /// </summary>
        private void LowPressureTest()
        {
            #region 读取标准值
            // Same stepping scheme as HighPressureTest, plus safety-valve support. Recording point
            // 0 starts SampleTimer and turns btnResult into an end-of-upper-stroke button;
            // recording point Point - 1 turns it back. The button is therefore offered while
            // lowCurrentPoint is 1 to Point - 1, the range btnResult_Click checks.
            if (this.lowCurrentPoint >= 0 && this.lowCurrentPoint < this.lowParameterGroup.Standard.Length)
            {
                this.lowParameterGroup.Standard[this.lowCurrentPoint] = (float)Math.Round(this.controller.Pressure, this.controller.Decimals);
                if (this.lowCurrentPoint < this.lowParameterGroup.Point)
                {
                    this.LowProcessTable.SetUnitText(this.lowCurrentPoint + 4, 2, Formatter.Format(this.lowParameterGroup.Standard[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals));
                    this.LowProcessTable.SetUnitText(this.lowCurrentPoint + 4, 4, Formatter.Format(this.lowParameterGroup.Indicator[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals));
                }
                else
                {
                    this.LowProcessTable.SetUnitText(this.lowParameterGroup.Point - (this.lowCurrentPoint - this.lowParameterGroup.Point) + 3, 6, Formatter.Format(this.lowParameterGroup.Standard[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals));
                    this.LowProcessTable.SetUnitText(this.lowParameterGroup.Point - (this.lowCurrentPoint - this.lowParameterGroup.Point) + 3, 8, Formatter.Format(this.lowParameterGroup.Indicator[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals));
                }
                // Point 0 clears any valve result left from an earlier run before sampling starts.
                if (this.lowCurrentPoint == 0)
                {
                    this.lowParameterGroup.IsSafetyValveOpened = false;
                    this.lowParameterGroup.SafetyValveOpenThreshold = 0;
                    this.SampleTimer.Enabled = true;

                    this.btnResult.Visible = true;
                    this.btnResult.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_EndUpperStroke";
                }
                // With Point 1, this fires on the same click as point 0, so the end-stroke button
                // never stays visible.
                if (this.lowCurrentPoint == this.lowParameterGroup.Point - 1)
                {
                    this.btnResult.Visible = false;
                    this.btnResult.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Result";
                }
            }
            else
            {
                //前面的结果的显示
                this.lblStage1.Visible = this.lblStage2.Visible = false;
                this.lblStage3.Visible = true;
                this.lblStage3.ForeColor = Color.Chocolate;
                this.lblTestTime.Visible = false;
                this.btnIndicator.Visible = this.ucLabel3.Visible = true;
                this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = false;
                this.HighProcessTable.Visible = false;
                this.LowProcessTable.Visible = true;
                // The -1 case is the start of the stage. A call with the counter at
                // Standard.Length, after the vent, only refreshes the display and then reaches the
                // result branch.
                if (this.lowCurrentPoint == -1)
                {
                    // Output 2 is energized for the low stage; ReturnInitState de-energizes it
                    // again.
                    this.controller.doEnergized(2);
                    //外置模块在线时，检测满量程
                    if (this.controller.ExternalModule.IsOnline)
                    {
                        //选中外置模块，判断是否超过量程
                        this.controller.SetControllingModule(1);
                        // Module 1 stays selected for the whole stage; the result branch switches
                        // back to module 0.
                        float lower = (float)Math.Round(this.controller.ExternalModule.Lower, this.controller.Decimals);
                        float upper = (float)Math.Round(this.controller.ExternalModule.Upper, this.controller.Decimals);

                        // Unlike a failure in CheckSetpoint, a failure here resets the whole run.
                        for (int i = 0; i < this.lowParameterGroup.Setpoint.Length; i++)
                        {
                            if (this.lowParameterGroup.Setpoint[i] < lower || this.lowParameterGroup.Setpoint[i] > upper)
                            {
                                ISusi.BeepError();
                                string message = Manager.GetString("Dalrafen_Apps_PressureRegulator_OutOfRange");
                                message = message.Replace("xxxx", this.lowParameterGroup.Setpoint[i].ToString());
                                IMessageBox.Show(string.Format("{0}:({1}~{2}){3}", message, lower, upper, this.controller.PressureUnit.Name),
                                                Manager.GetString("Dalrafen_Apps_PressureRegulator_LowPressure"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                this.canEntry = true;
                                ReturnInitState();
                                return;
                            }
                        }
                    }
                    this.lblTestTime.Visible = false;
                    this.btnIndicator.Visible = this.ucLabel3.Visible = true;
                    this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = false;
                    this.lowParameterGroup.IsSafetyValveOpened = false;
                    this.lowParameterGroup.IsSafetyValveFoundMannual = false;
                    this.lowParameterGroup.SafetyValveOpenThreshold = 0;
                    this.SampleTimer.Enabled = true;
                }
            }
            #endregion

            this.lowCurrentPoint++;
            //到了最后一个设定点后再排气
            if (this.lowCurrentPoint == this.lowParameterGroup.Standard.Length + 1)
            {
                this.controller.SetMeasure();
                if (this.controller.ControllingModuleSelectedIndex != 0)
                    this.controller.SetControllingModule(0);
                this.lblStage3.ForeColor = Color.DimGray;

                Result result;
                if (ListStages.Contains(TestStage.HighPressure))
                {
                    result = new Result(this.lowParameterGroup, this.highParameterGroup);
                    result.ShowDialog();
                    result.Dispose();
                }
                else
                {
                    result = new Result(this.lowParameterGroup, null);
                    result.ShowDialog();
                    result.Dispose();
                }
                ReturnInitState();
                this.btnResult.Visible = true;

            }
            else if (this.lowCurrentPoint == this.lowParameterGroup.Standard.Length)
            {
                //进行低压测试的排气
                if (this.controller.Status != ControlStatus.Vent)
                {
                    this.isVenting = true;
                    this.controller.Vent();
                    this.btnExecute.Active = false;
                    OSThread.Sleep(500);
                    float tmAimPressure = (float)PressureUnits.ConvertFromKPa(300, this.controller.PressureUnit);
                    // A vent that has not brought the pressure down in about 30 s ends the wait
                    // as a cleared isVenting does, so the screen does not hang.
                    for (int waitCount = 0; this.controller.Pressure > tmAimPressure; waitCount++)
                    {
                        if (!this.isVenting || waitCount == 150)
                        {
                            this.canEntry = true;
                            return;
                        }
                        OSThread.Sleep(200);
                    }
                    this.isVenting = false;
                }
                this.btnExecute.Text = Manager.GetString("Dalrafen_Apps_SwitchTest_Done");//是全部的测试项目做完后才会设置此标题
                ResetSampleState();
            }
            else
            {
                // Next point: the indicator is preset to the set point, then the controller is
                // driven to it.
                this.btnIndicator.Text = this.SetPointLabel.Text = Formatter.Format(this.lowParameterGroup.Setpoint[this.lowCurrentPoint], this.controller.Digits, this.controller.Decimals);
                this.lowParameterGroup.Indicator[this.lowCurrentPoint] = this.lowParameterGroup.Setpoint[this.lowCurrentPoint];

                this.controller.SetTargetPressure(this.lowParameterGroup.Setpoint[this.lowCurrentPoint]);
                this.controller.SetControl();
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            //Reset the next test.
            string message = Manager.GetString("Dalrafen_Apps_PressureRegulator_TestingMessage");
            // Aborts the run after confirmation. ReturnInitState puts the controller in measure
            // mode and de-energizes output 2, but does not vent.
            if (IMessageBox.Show(message, Manager.GetString("Dalrafen_Apps_PressureRegulator_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ReturnInitState();
            }
        }

        private void btnResult_Click(object sender, EventArgs e)
        {
            //只有过程检测中途要检测安全阀门，其他时候都只能弹出正常的结果
            if (this.lowCurrentPoint > 0 && this.lowCurrentPoint < this.lowParameterGroup.Point)
            {
                // Measure mode holds the pressure while the operator answers; a failed switch only
                // beeps.
                if (!this.controller.SetMeasure())
                    ISusi.BeepError();
                if (IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_EndStrokeQuery"), Manager.GetString("Notification"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    // Yes marks the valve as found by hand and uses the present pressure as the
                    // opening value; No resumes control at the current set point.
                    this.lowParameterGroup.IsSafetyValveFoundMannual = true;
                    DoWhenSafetyValveOpened(this.controller.Pressure);
                }
                else
                {
                    this.controller.SetTargetPressure(this.lowParameterGroup.Setpoint[this.lowCurrentPoint]);
                    this.controller.SetControl();
                }
            }
            else
            {
                // Shows both groups when both stages are in the list, and the high group alone
                // when the low stage is absent (this also covers a list with neither). Otherwise
                // it shows the low group alone.
                if (ListStages.Contains(TestStage.HighPressure) && ListStages.Contains(TestStage.LowPressure))
                {
                    Result result = new Result(this.lowParameterGroup, this.highParameterGroup);
                    result.ShowDialog();
                    result.Dispose();
                }
                else if (!ListStages.Contains(TestStage.LowPressure))
                {
                    Result result = new Result(null, this.highParameterGroup);
                    result.ShowDialog();
                    result.Dispose();
                }
                else
                {
                    Result result = new Result(this.lowParameterGroup, null);
                    result.ShowDialog();
                    result.Dispose();
                }
            }
        }

        private void btnIndicator_Click(object sender, EventArgs e)
        {
            using (INumericBox key = new INumericBox())
            {
                // The allowed range is the controller's set point range widened by 5% of its span
                // on each side. For example, 0 to 600 gives a margin of 30, so the range is -30 to
                // 630, rounded to the controller's decimals.
                float fSpan = (Controller.Entity.SetpointUpper - Controller.Entity.SetpointLower) * 0.05F;
                key.Lower = Math.Round(Controller.Entity.SetpointLower - fSpan, Controller.Entity.Decimals);
                key.Upper = Math.Round(Controller.Entity.SetpointUpper + fSpan, Controller.Entity.Decimals);
                key.Title = string.Format("{0} ({1} ~ {2}){3}", Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"), key.Lower, key.Upper, this.controller.PressureUnitName);
                if (key.ShowDialog() == DialogResult.OK)
                {
                    btnIndicator.Text = Formatter.Format(key.Value, this.controller.Digits, this.controller.Decimals);
                    // The value goes to the high group in the high stage and otherwise to the low
                    // group, in each case only when the counter indexes a valid point. The next
                    // Execute click writes it to the table.
                    if (this.stage == TestStage.HighPressure && this.highCurrentPoint >= 0 && this.highCurrentPoint < this.highParameterGroup.Indicator.Length)
                    {
                        this.highParameterGroup.Indicator[this.highCurrentPoint] = (float)Math.Round(key.Value, this.controller.Decimals);
                    }
                    else if (this.lowCurrentPoint >= 0 && this.lowCurrentPoint < this.lowParameterGroup.Indicator.Length)
                    {
                        this.lowParameterGroup.Indicator[this.lowCurrentPoint] = (float)Math.Round(key.Value, this.controller.Decimals);
                    }
                }
            }
        }

        /// <summary>
        /// 测试流程结束后回到初始状态
        /// </summary>
        private void ReturnInitState()
        {
            // Puts every counter, flag and control back to the pre-run state on Load, after setup,
            // at the end of a run and on abort. The counters return to -1, so the next click
            // starts each pressure stage in its set-up branch.
            this.isTesting = false;
            this.IndexOfStages = 0;
            //泄露时间
            this.timer1.Enabled = this.lblTestTime.Visible = false;

            this.highCurrentPoint = -1;
            this.lowCurrentPoint = -1;
            this.UnitButton.Enabled = this.AppSetupButton.Enabled = true;
            this.lblStage1.Visible = this.lblStage2.Visible = this.lblStage3.Visible = false;
            this.lblStage1.ForeColor = this.lblStage2.ForeColor = this.lblStage3.ForeColor = Color.DimGray;
            this.btnResult.Visible = false;
            // Switches the controller to measure mode.
            this.controller.SetMeasure();
            this.isVenting = false;
            this.lblLeakage.Text = "---";

            //设置表格和设定点数值
            this.btnExecute.Visible = true;
            this.btnExecute.Text = Manager.GetString("Dalrafen_Apps_PressureRegulator_Execute");
            this.btnResult.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Result";

            this.btnDone.Enabled = false;
            this.btnDone.Active = false;
            // The tables are rebuilt empty, dropping the previous run's values.
            this.InitProcessTables();
            // The display is laid out for the first stage in the list; an empty list throws here.
            this.stage = this.ListStages[0];
            if (this.ListStages[0] == TestStage.Leakage)
            {
                this.controller.SetControllingModule(0);
                this.lblStage1.Visible = true;
                this.HighProcessTable.Visible = this.LowProcessTable.Visible = this.btnIndicator.Visible = this.ucLabel3.Visible = false;
                this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = true;
            }
            else
            {
                this.btnIndicator.Visible = this.ucLabel3.Visible = true;
                this.UnitLabel.Visible = this.ucLabel7.Visible = this.lblLeakage.Visible = false;
                this.HighProcessTable.Visible = true;
                if (this.ListStages[0] == TestStage.HighPressure)
                {
                    this.controller.SetControllingModule(0);
                    this.lblStage2.Visible = true;
                    this.HighProcessTable.Visible = true;
                    this.LowProcessTable.Visible = false;
                    this.btnIndicator.Text = this.SetPointLabel.Text = Formatter.Format(this.highParameterGroup.Setpoint[0], this.controller.Digits, this.controller.Decimals);
                }
                else
                {
                    this.lblStage3.Visible = true;
                    this.HighProcessTable.Visible = false;
                    this.LowProcessTable.Visible = true;
                    this.btnIndicator.Text = this.SetPointLabel.Text = Formatter.Format(this.lowParameterGroup.Setpoint[0], this.controller.Digits, this.controller.Decimals);
                }
            }
            // Output 2 ends de-energized after every reset.
            this.controller.doDeenergized(2);  
        }

        #region 泄漏测试

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Three phases share this handler. waiteTime counts down the settling seconds; once it
            // is 0 and the controller is stable, measure mode starts and waiteTime becomes -1 as
            // the measuring marker; then testTime counts down. An unstable controller keeps the
            // handler waiting at 0 with no limit.
            if (this.waiteTime > 0)
            {
                this.waiteTime -= 1;
            }
            if (this.waiteTime == 0 && Controller.Entity.IsStabled)
            {
                this.controller.SetMeasure();
                this.waiteTime = -1;
                // Leakage is the change from this start value: 500.00 falling to 499.62 shows
                // -0.38.
                this.startPressure = this.controller.Pressure;
                this.lblTestTime.Text = this.testTime.ToString();
                this.lblTestTime.Visible = true;
            }
            // The tick that starts measuring also enters this block, so the count drops from 60 to
            // 59 at once.
            if (this.waiteTime == -1)
            {
                if (this.testTime > 0)
                {
                    this.testTime -= 1;
                }
                this.lblTestTime.Text = this.testTime.ToString();
                float Difference = this.controller.Pressure - this.startPressure;
                this.lblLeakage.Text = Formatter.Format(Difference, this.controller.Digits, this.controller.Decimals);
                if (this.testTime == 0)
                {
                    // The timer is stopped before the modal box, so no tick runs while it is open.
                    // The stage then advances, or the run resets after the last stage.
                    this.timer1.Enabled = false;
                    IMessageBox.Show(Manager.GetString("Dalrafen_Apps_PressureRegulator_LeakTestCompleted"), Manager.GetString("Dalrafen_Apps_PressureRegulator_LeakTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.IndexOfStages++;
                    if (this.IndexOfStages >= this.ListStages.Count)
                    {
                        //Reset the next test.
                        ReturnInitState();
                        return;
                    }
                    this.stage = this.ListStages[this.IndexOfStages];
                }
            }
        }

        #endregion

        #region 过程漏气检测

        private void SampleTimer_Tick(object sender, EventArgs e)
        {
            // Any exception is swallowed, so a set point lookup past the end of Setpoint only
            // drops that tick.
            try
            {
                // Samples only after the low stage has moved lowCurrentPoint to 0 or more.
                if (this.lowCurrentPoint >= 0)
                {
                    PressureDatas.Add(this.controller.Pressure);
                    // Keeps the last 10 readings, the current one included.
                    if (PressureDatas.Count > 10) PressureDatas.RemoveAt(0);
                    double ave = CalculateFunc.Ave(PressureDatas.ToArray());
                    // Rounds to one decimal fewer than displayed, floored at 0, so jitter in the
                    // last digit is ignored. With 2 decimals, ave 250.08 over a reading of 250.00
                    // rounds to 0.1 and counts, while ave 250.04 rounds to 0.0 and resets the
                    // count.
                    int dec = controller.Decimals - 1 > 0 ? controller.Decimals - 1 : 0;
                    // A count needs the reading below ave and below the current set point while
                    // the controller is in control status.
                    if (Math.Round(ave - this.controller.Pressure, dec) > 0 && this.controller.Pressure < this.lowParameterGroup.Setpoint[this.lowCurrentPoint]
                        && this.controller.Status == ControlStatus.Control)
                    {
                        this.leakageCount++;
                        // More than 5 in a row, meaning 6 ticks or about 1.2 s, on the rising
                        // stroke (lowCurrentPoint below Point) raises the event. The count
                        // restarts, so the next event needs another 6 ticks.
                        if (this.leakageCount > 5 && this.lowCurrentPoint < lowParameterGroup.Point)
                        {
                            this.leakageCount = 0;
                            if (this.OnSafetyValveOpened != null) OnSafetyValveOpened(this.controller.Pressure);
                        }
                    }
                    else
                    {
                        this.leakageCount = 0;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 恢复采样状态
        /// </summary>
        private void ResetSampleState()
        {
            // Stops sampling and empties the buffer so the next low stage averages only fresh
            // readings; called after the low vent and on exit.
            this.SampleTimer.Enabled = false;
            this.PressureDatas.Clear();
            this.leakageCount = 0;
        }

        #endregion

        private void UnitButton_Click(object sender, EventArgs e)
        {
            // aim is the larger absolute range value; for example, URV 600 and LRV -100 give 600.
            // It is passed to the unit box together with the digit count.
            double aim = Math.Abs(Controller.Entity.URV) > Math.Abs(Controller.Entity.LRV) ? Math.Abs(Controller.Entity.URV) : Math.Abs(Controller.Entity.LRV);
            PressureUnitsBox punitbox = new PressureUnitsBox(Controller.Entity.PressureUnit, aim, Controller.Entity.Digits);
            punitbox.SelectedUnit = Controller.Entity.PressureUnit;
            if (punitbox.ShowDialog() == DialogResult.OK)
            {
                // The controller unit changes first, then both groups convert into it, keeping set
                // points in the same unit as readings. The tables are rebuilt because their titles
                // show the unit.
                this.controller.PressureUnit = punitbox.SelectedUnit;
                this.highParameterGroup.ConvertUnit(this.controller.PressureUnit);
                this.lowParameterGroup.ConvertUnit(this.controller.PressureUnit);
                this.UnitButton.Text = this.controller.PressureUnitName;
                this.UnitLabel.Text = this.controller.PressureUnit.Name;
                this.SetPointLabel.Text = Formatter.Format(this.highParameterGroup.Setpoint[this.highParameterGroup.Point - 1], this.controller.Digits, this.controller.Decimals);
                this.InitProcessTables();
            }
            punitbox.Dispose();
        }
    }
}

namespace Dalrafen.Apps.PressureRegulator
{
    using System.Windows.Forms;

    partial class uPressureRegulator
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
            // components is never assigned in InitializeComponent, so it stays null and only
            // base.Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dalrafen.Apps.PressureRegulator.uPressureRegulator));
            this.timer1 = new Timer();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.StagePanel = new Panel();
            this.ucLabel5 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel4 = new BradaTia.Windows.Forms.ucLabel();
            this.lblStage3 = new BradaTia.Windows.Forms.ucLabel();
            this.lblStage2 = new BradaTia.Windows.Forms.ucLabel();
            this.lblStage1 = new BradaTia.Windows.Forms.ucLabel();
            this.UnitLabel = new BradaTia.Windows.Forms.ucLabel();
            this.UnitButton = new BradaTia.Windows.Forms.ucButton();
            this.lblLeakage = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel7 = new BradaTia.Windows.Forms.ucLabel();
            this.LowProcessTable = new BradaTia.Windows.Forms.ucTable();
            this.SetPointLabel = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.HighProcessTable = new BradaTia.Windows.Forms.ucTable();
            this.btnResult = new BradaTia.Windows.Forms.ucButton();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.lblTestTime = new BradaTia.Windows.Forms.ucLabel();
            this.btnIndicator = new BradaTia.Windows.Forms.ucButton();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.lblStandard = new BradaTia.Windows.Forms.ucLabel();
            this.btnExecute = new BradaTia.Windows.Forms.ucButton();
            this.ExitButton = new BradaTia.Windows.Forms.ucButton();
            this.AppSetupButton = new BradaTia.Windows.Forms.ucButton();
            this.tlbPressureRegulator = new BradaTia.Windows.Forms.ucLabel();
            this.SampleTimer = new Timer();
            this.ucPanel1.SuspendLayout();
            this.StagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.StagePanel);
            this.ucPanel1.Controls.Add(this.UnitLabel);
            this.ucPanel1.Controls.Add(this.UnitButton);
            this.ucPanel1.Controls.Add(this.lblLeakage);
            this.ucPanel1.Controls.Add(this.ucLabel7);
            this.ucPanel1.Controls.Add(this.LowProcessTable);
            this.ucPanel1.Controls.Add(this.SetPointLabel);
            this.ucPanel1.Controls.Add(this.ucLabel2);
            this.ucPanel1.Controls.Add(this.HighProcessTable);
            this.ucPanel1.Controls.Add(this.btnResult);
            this.ucPanel1.Controls.Add(this.btnDone);
            this.ucPanel1.Controls.Add(this.lblTestTime);
            this.ucPanel1.Controls.Add(this.btnIndicator);
            this.ucPanel1.Controls.Add(this.ucLabel1);
            this.ucPanel1.Controls.Add(this.ucLabel3);
            this.ucPanel1.Controls.Add(this.lblStandard);
            this.ucPanel1.Controls.Add(this.btnExecute);
            this.ucPanel1.Location = new System.Drawing.Point(0, 75);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(800, 405);
            // 
            // StagePanel
            // 
            this.StagePanel.BackColor = System.Drawing.Color.Black;
            this.StagePanel.Controls.Add(this.ucLabel5);
            this.StagePanel.Controls.Add(this.ucLabel4);
            this.StagePanel.Controls.Add(this.lblStage3);
            this.StagePanel.Controls.Add(this.lblStage2);
            this.StagePanel.Controls.Add(this.lblStage1);
            this.StagePanel.Location = new System.Drawing.Point(183, 3);
            this.StagePanel.Name = "StagePanel";
            this.StagePanel.Size = new System.Drawing.Size(450, 50);
            // 
            // ucLabel5
            // 
            this.ucLabel5.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel5.BackColor = System.Drawing.Color.Black;
            this.ucLabel5.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel5.Location = new System.Drawing.Point(275, 2);
            this.ucLabel5.Name = "ucLabel5";
            this.ucLabel5.Size = new System.Drawing.Size(40, 45);
            this.ucLabel5.TabIndex = 124;
            // 
            // ucLabel4
            // 
            this.ucLabel4.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel4.BackColor = System.Drawing.Color.Black;
            this.ucLabel4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel4.Location = new System.Drawing.Point(119, 2);
            this.ucLabel4.Name = "ucLabel4";
            this.ucLabel4.Size = new System.Drawing.Size(40, 45);
            this.ucLabel4.TabIndex = 123;
            // 
            // lblStage3
            // 
            this.lblStage3.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblStage3.BackColor = System.Drawing.Color.Black;
            this.lblStage3.Border = false;
            this.lblStage3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblStage3.ForeColor = System.Drawing.Color.DimGray;
            this.lblStage3.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_LowPressure";
            this.lblStage3.Location = new System.Drawing.Point(315, 2);
            this.lblStage3.Name = "lblStage3";
            this.lblStage3.Size = new System.Drawing.Size(132, 45);
            this.lblStage3.TabIndex = 122;
            // 
            // lblStage2
            // 
            this.lblStage2.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblStage2.BackColor = System.Drawing.Color.Black;
            this.lblStage2.Border = false;
            this.lblStage2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblStage2.ForeColor = System.Drawing.Color.DimGray;
            this.lblStage2.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_HighPressure";
            this.lblStage2.Location = new System.Drawing.Point(159, 2);
            this.lblStage2.Name = "lblStage2";
            this.lblStage2.Size = new System.Drawing.Size(116, 45);
            this.lblStage2.TabIndex = 121;
            // 
            // lblStage1
            // 
            this.lblStage1.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblStage1.BackColor = System.Drawing.Color.Black;
            this.lblStage1.Border = false;
            this.lblStage1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblStage1.ForeColor = System.Drawing.Color.DimGray;
            this.lblStage1.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_LeakTest";
            this.lblStage1.Location = new System.Drawing.Point(0, 2);
            this.lblStage1.Name = "lblStage1";
            this.lblStage1.Size = new System.Drawing.Size(119, 45);
            this.lblStage1.TabIndex = 120;
            // 
            // UnitLabel
            // 
            this.UnitLabel.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.UnitLabel.BackColor = System.Drawing.Color.Black;
            this.UnitLabel.Border = false;
            this.UnitLabel.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.UnitLabel.ForeColor = System.Drawing.Color.DimGray;
            this.UnitLabel.LocalizableTextKeyword = "";
            this.UnitLabel.Location = new System.Drawing.Point(565, 152);
            this.UnitLabel.Name = "UnitLabel";
            this.UnitLabel.Size = new System.Drawing.Size(150, 82);
            this.UnitLabel.TabIndex = 144;
            // 
            // UnitButton
            // 
            this.UnitButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.UnitButton.ForeColor = System.Drawing.Color.White;
            this.UnitButton.Location = new System.Drawing.Point(639, 3);
            this.UnitButton.Name = "UnitButton";
            this.UnitButton.Size = new System.Drawing.Size(156, 50);
            this.UnitButton.TabIndex = 143;
            this.UnitButton.Click += new System.EventHandler(this.UnitButton_Click);
            // 
            // lblLeakage
            // 
            this.lblLeakage.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblLeakage.BackColor = System.Drawing.Color.Black;
            this.lblLeakage.Border = true;
            this.lblLeakage.Font = new System.Drawing.Font("Lucida Sans Unicode", 28F);
            this.lblLeakage.ForeColor = System.Drawing.Color.Chocolate;
            this.lblLeakage.LocalizableTextKeyword = "";
            this.lblLeakage.Location = new System.Drawing.Point(351, 152);
            this.lblLeakage.Name = "lblLeakage";
            this.lblLeakage.Size = new System.Drawing.Size(209, 82);
            this.lblLeakage.TabIndex = 142;
            this.lblLeakage.Text = "0";
            // 
            // ucLabel7
            // 
            this.ucLabel7.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel7.BackColor = System.Drawing.Color.Black;
            this.ucLabel7.Border = false;
            this.ucLabel7.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.ucLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel7.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Leakage";
            this.ucLabel7.Location = new System.Drawing.Point(183, 152);
            this.ucLabel7.Name = "ucLabel7";
            this.ucLabel7.Size = new System.Drawing.Size(163, 82);
            this.ucLabel7.TabIndex = 141;
            this.ucLabel7.Text = "Leakage:";
            // 
            // LowProcessTable
            // 
            this.LowProcessTable.BackColor = System.Drawing.Color.Black;
            this.LowProcessTable.BorderColor = System.Drawing.Color.White;
            this.LowProcessTable.Column = 9;
            this.LowProcessTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.LowProcessTable.ForeColor = System.Drawing.Color.White;
            this.LowProcessTable.Location = new System.Drawing.Point(183, 115);
            this.LowProcessTable.Name = "LowProcessTable";
            this.LowProcessTable.Size = new System.Drawing.Size(576, 30);
            this.LowProcessTable.TabIndex = 139;
            this.LowProcessTable.Visible = false;
            // 
            // SetPointLabel
            // 
            this.SetPointLabel.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.SetPointLabel.BackColor = System.Drawing.Color.Black;
            this.SetPointLabel.Border = false;
            this.SetPointLabel.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F);
            this.SetPointLabel.ForeColor = System.Drawing.Color.White;
            this.SetPointLabel.Location = new System.Drawing.Point(16, 59);
            this.SetPointLabel.Name = "SetPointLabel";
            this.SetPointLabel.Size = new System.Drawing.Size(150, 50);
            this.SetPointLabel.TabIndex = 138;
            this.SetPointLabel.Text = "---";
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Border = false;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.ucLabel2.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_SetPoint";
            this.ucLabel2.Location = new System.Drawing.Point(16, 3);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(150, 50);
            this.ucLabel2.TabIndex = 136;
            this.ucLabel2.Text = "设定点";
            // 
            // HighProcessTable
            // 
            this.HighProcessTable.BackColor = System.Drawing.Color.Black;
            this.HighProcessTable.BorderColor = System.Drawing.Color.White;
            this.HighProcessTable.Column = 9;
            this.HighProcessTable.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.HighProcessTable.ForeColor = System.Drawing.Color.White;
            this.HighProcessTable.Location = new System.Drawing.Point(183, 240);
            this.HighProcessTable.Name = "HighProcessTable";
            this.HighProcessTable.Size = new System.Drawing.Size(576, 86);
            this.HighProcessTable.TabIndex = 135;
            this.HighProcessTable.Visible = false;
            // 
            // btnResult
            // 
            this.btnResult.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnResult.ForeColor = System.Drawing.Color.White;
            this.btnResult.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Result";
            this.btnResult.Location = new System.Drawing.Point(302, 351);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(220, 49);
            this.btnResult.TabIndex = 134;
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // btnDone
            // 
            this.btnDone.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnDone.ForeColor = System.Drawing.Color.White;
            this.btnDone.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Done";
            this.btnDone.Location = new System.Drawing.Point(74, 351);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(220, 49);
            this.btnDone.TabIndex = 132;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // lblTestTime
            // 
            this.lblTestTime.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTestTime.BackColor = System.Drawing.Color.Black;
            this.lblTestTime.Border = false;
            this.lblTestTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F);
            this.lblTestTime.ForeColor = System.Drawing.Color.White;
            this.lblTestTime.LocalizableTextKeyword = "";
            this.lblTestTime.Location = new System.Drawing.Point(532, 60);
            this.lblTestTime.Name = "lblTestTime";
            this.lblTestTime.Size = new System.Drawing.Size(63, 50);
            this.lblTestTime.TabIndex = 130;
            this.lblTestTime.Visible = false;
            // 
            // btnIndicator
            // 
            this.btnIndicator.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F);
            this.btnIndicator.ForeColor = System.Drawing.Color.Chocolate;
            this.btnIndicator.Location = new System.Drawing.Point(16, 283);
            this.btnIndicator.Name = "btnIndicator";
            this.btnIndicator.Size = new System.Drawing.Size(150, 60);
            this.btnIndicator.TabIndex = 124;
            this.btnIndicator.Text = "0";
            this.btnIndicator.Visible = false;
            this.btnIndicator.Click += new System.EventHandler(this.btnIndicator_Click);
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Border = false;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.ucLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel1.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Pressure";
            this.ucLabel1.Location = new System.Drawing.Point(16, 115);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(150, 50);
            this.ucLabel1.TabIndex = 121;
            this.ucLabel1.Text = "标准值";
            // 
            // ucLabel3
            // 
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Border = false;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.ucLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.ucLabel3.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Indicator";
            this.ucLabel3.Location = new System.Drawing.Point(16, 227);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(150, 50);
            this.ucLabel3.TabIndex = 122;
            this.ucLabel3.Text = "示值";
            this.ucLabel3.Visible = false;
            // 
            // lblStandard
            // 
            this.lblStandard.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.lblStandard.BackColor = System.Drawing.Color.Black;
            this.lblStandard.Border = false;
            this.lblStandard.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F);
            this.lblStandard.ForeColor = System.Drawing.Color.Chocolate;
            this.lblStandard.IsNumericTextAlign = true;
            this.lblStandard.Location = new System.Drawing.Point(16, 171);
            this.lblStandard.Name = "lblStandard";
            this.lblStandard.Size = new System.Drawing.Size(150, 50);
            this.lblStandard.TabIndex = 123;
            this.lblStandard.Text = "---";
            // 
            // btnExecute
            // 
            this.btnExecute.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnExecute.ForeColor = System.Drawing.Color.White;
            this.btnExecute.LocalizableTextKeyword = "";
            this.btnExecute.Location = new System.Drawing.Point(529, 351);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(220, 49);
            this.btnExecute.TabIndex = 119;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("ExitButton.ActiveImage")));
            this.ExitButton.BackColor = System.Drawing.Color.Black;
            this.ExitButton.BottomSpace = 2;
            this.ExitButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ExitButton.ForeColor = System.Drawing.Color.White;
            this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
            this.ExitButton.IsBottomCenterAlignment = true;
            this.ExitButton.LocalizableTextKeyword = "Dalrafen_Apps_Exit";
            this.ExitButton.Location = new System.Drawing.Point(0, 0);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(105, 72);
            this.ExitButton.TabIndex = 133;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // AppSetupButton
            // 
            this.AppSetupButton.ActiveImage = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.ActiveImage")));
            this.AppSetupButton.BackColor = System.Drawing.Color.Black;
            this.AppSetupButton.BottomSpace = 2;
            this.AppSetupButton.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.AppSetupButton.ForeColor = System.Drawing.Color.White;
            this.AppSetupButton.Image = ((System.Drawing.Image)(resources.GetObject("AppSetupButton.Image")));
            this.AppSetupButton.IsBottomCenterAlignment = true;
            this.AppSetupButton.LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Setup";
            this.AppSetupButton.Location = new System.Drawing.Point(695, 0);
            this.AppSetupButton.Name = "AppSetupButton";
            this.AppSetupButton.Size = new System.Drawing.Size(105, 72);
            this.AppSetupButton.TabIndex = 132;
            this.AppSetupButton.Click += new System.EventHandler(this.AppSetupButton_Click);
            // 
            // tlbPressureRegulator
            // 
            this.tlbPressureRegulator.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tlbPressureRegulator.Background = ((System.Drawing.Image)(resources.GetObject("tlbPressureRegulator.Background")));
            this.tlbPressureRegulator.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.tlbPressureRegulator.ForeColor = System.Drawing.Color.White;
            this.tlbPressureRegulator.LocalizableTextKeyword = "Dalrafen_Apps_PressureRegulator_Title";
            this.tlbPressureRegulator.Location = new System.Drawing.Point(0, 0);
            this.tlbPressureRegulator.Name = "tlbPressureRegulator";
            this.tlbPressureRegulator.Size = new System.Drawing.Size(800, 73);
            this.tlbPressureRegulator.TabIndex = 131;
            // 
            // SampleTimer
            // 
            this.SampleTimer.Interval = 200;
            this.SampleTimer.Tick += new System.EventHandler(this.SampleTimer_Tick);
            // 
            // uPressureRegulator
            // 
            this.ActiveImage = ((System.Drawing.Image)(resources.GetObject("$this.ActiveImage")));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.AppSetupButton);
            this.Controls.Add(this.tlbPressureRegulator);
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.Name = "uPressureRegulator";
            this.Load += new System.EventHandler(this.uPressureRegulator_Load);
            this.ucPanel1.ResumeLayout(false);
            this.StagePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
