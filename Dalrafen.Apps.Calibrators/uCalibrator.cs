/*
 * Drives a calibrator screen that pairs a pressure controller with a multimeter readout. It
 * listens to events from the shared Controller.Entity and Multimeter.Entity objects, moves each
 * onto the UI thread with Invoke, and repaints the labels, the navigation buttons and a two-row
 * switch table. Button and label actions call back into the controller (vent, measure, set target,
 * control, jog, zero), after checking setpoint limits where they apply. Three navigation buttons
 * sit stacked at one spot, and the controller's Driving, Category and WorkMode decide which one is
 * visible and which receive the range, setpoint and mode text. The stepping size is kept in
 * Calibrator.config in kPa and converted to the current unit whenever it is loaded or the unit
 * changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Instrument.PressureModules;
using BradaTia.Instrument.Controllers;
using BradaTia.Advantech;
using BradaTia.Instrument.Multimeters;
using BradaTia.Resources;
using BradaTia.Windows.Forms;
using BradaTia;
using BradaTia.Pressure;
using BradaTia.Profile;
using BradaTia.Text;
using BradaTia.OS;
using Dalrafen.Module.Pressure;
using Dalrafen.Apps.Calibrators.Properties;

namespace Dalrafen.Apps.Calibrators
{
    public partial class uCalibrator : UserControl
    {
        /// <summary>
        /// Exposes the open-switch picture used as the multimeter readout background when the
        /// switch status is Off; the field is loaded once from the project resources.
        /// </summary>
        public Image ImageSwitchOpen
        {
            get
            {
                return imageSwitchOpen;
            }
        }
        /// <summary>
        /// Counterpart picture shown for any switch status other than Off, both on live switch
        /// events and when the STC mission is selected.
        /// </summary>
        public Image ImageSwitchClosed
        {
            get
            {
                return imageSwitchClosed;
            }
        }
        
        /// <summary>
        /// 设定量程数值
        /// </summary>
        /// <param name="value"></param>
        public string RangeT
        {
            set
            {
                // RC836S drivers and PPC controllers can show any of the three stacked buttons, so
                // all three get the range text; otherwise only btnPressureNavi can become visible,
                // so only it is updated.
                if( _Controller.Driving == Drivings.RC836S || _Controller.Category == Categories.PPC)
                {
                        btnPressureNavi.TextLeft  =  btnPressureNaviWithMode.TextLeft  =  btnPressureNaviWithoutRange.TextLeft  =  value ;
                }
                else
                {
                        btnPressureNavi.TextLeft= value ;
                }
            }
        }
        /// <summary>
        /// 设定目标压力
        /// </summary>
        /// <param name="value"></param>
        public string TargetPressureT
        {
            set
            {
                // The treble button carries the setpoint in its middle section;
                // btnPressureNaviWithoutRange gets no setpoint because its right section holds the
                // work mode (see WorkModeT).
                if (_Controller.Driving == Drivings.RC836S || _Controller.Category == Categories.PPC)
                {
                    btnPressureNavi.TextRight = btnPressureNaviWithMode.TextMiddle = value;
                }
                else
                {
                    btnPressureNavi.TextRight = value;
                }
            }
        }
        /// <summary>
        /// 设定工作模式名称 
        /// </summary>
        /// <param name="value"></param>
        public string WorkModeT
        {
            set
            {
                // RC836S writes the mode to both mode-bearing buttons and PPC only to the treble
                // button; for any other controller the value is dropped because no visible button
                // shows a mode.
                if (_Controller.Driving == Drivings.RC836S)
                    btnPressureNaviWithoutRange.TextRight = btnPressureNaviWithMode.TextRight = value;
                else if (_Controller.Category == Categories.PPC)
                    btnPressureNaviWithMode.TextRight = value ;
            }
        }
        public bool IsManualMode
        {
            get
            {
                // True only for an RC836S driver in Manual work mode. In that state the
                // click-based setpoint entry and stepping return early, and the arrow buttons jog
                // through MouseDown/MouseUp instead.
                return (_Controller.Driving == Drivings.RC836S) && (_Controller.WorkMode == WorkModes.Manual);
            }
        }
        /// <summary>
        /// Profile file under the startup folder; its Pressure/SteppingSize key holds the step in
        /// kPa, and "1" is used when the key is absent.
        /// </summary>
        iProfile  profile = new iProfile(string.Format("{0}\\Profile\\Calibrator.config", ApplicationEx.StartupPath));
        /// <summary>
        /// Re-entry guard shared by btnVent_Click and btnMeasure_Click, so a second press of either
        /// is ignored while one command is running.
        /// </summary>
        bool entryFlag = false;
        /// <summary>
        /// Captured once at construction; every controller event subscription below is made on this
        /// instance.
        /// </summary>
        Controller _Controller = Controller.Entity;
        /// <summary>
        /// Last work mode applied to the layout. It starts at Norm, so a work-mode event reporting
        /// Norm while this still holds Norm changes nothing.
        /// </summary>
        WorkModes ControllerWorkMode = WorkModes.Norm;
        /// <summary>
        /// Set while the down arrow is held in manual mode and cleared on release or on a mode
        /// change; while it is set, status updates leave btnVent's highlight as it is.
        /// </summary>
        bool IsFastWorkModeDown = false;
        Multimeter _Multimeter = Multimeter.Entity;
        Image imageSwitchOpen = Properties.Resources .SwitchOpen ;
        Image imageSwitchClosed = Properties.Resources .SwitchClosed ;
        /// <summary>
        /// Row (1 or 2) of SwitchStatusTable that the next switch event writes. It alternates after
        /// each write, so the table keeps the two most recent transitions.
        /// </summary>
        int currentSTIndex = 1;

        /// <summary>
        /// Separate guard for btnControl_Click, so a control request is not blocked by the
        /// Vent/Measure guard.
        /// </summary>
        bool controlEntryFlag = false;
        /// <summary>
        /// The designer layout must exist before the handlers and property setters below touch its
        /// controls; the setters read _Controller, which the field initialisers have already
        /// assigned.
        /// </summary>
        public uCalibrator()
        {
            InitializeComponent();
            // Each handler subscribed here can be raised off the UI thread and re-posts itself
            // through Invoke before it touches any control.
            _Controller.OnPressureUnitChanged += new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            _Controller.OnTargetPressureChanged += new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            _Controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            _Controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(OnControllingModuleChanged);
            _Controller.OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(_Controller_OnSwitchStatusChanged);
            _Controller.OnPressureTypeChanged += new OnPressureTypeChangedEventHandler(_Controller_OnPressureTypeChanged);
            _Controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            _Controller.OnOverpressureChanged += new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
            _Controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            _Controller.OnControllerWorkModeChanged += new OnContollerWorkModeChangedEventHandler(_Controller_OnControllerWorkModeChanged);
            _Controller.OnControlModuleRangeChanged += new OnControlModuleRangeChangedEventHandler(_Controller_OnControlModuleRangeChanged);
            _Controller.OnContollerVerifyModeChanged += new OnContollerVerifyModeChangedEventHandler(_Controller_OnContollerVerifyModeChanged);
           
            // Called directly after subscribing so the button highlights and range text match the
            // controller's present state without waiting for an event.
            _Controller_OnControllingStatusChanged(_Controller, _Controller.Status);
            OnControllingModuleChanged(_Controller, _Controller.ControllingModule);
            // Widens the three navigation buttons beyond their designer sizes and places all three
            // on one spot; visibility then decides which one the user sees.
            btnPressureNavi .Size =new Size (450,44 );
            btnPressureNaviWithMode .Size =new Size (630,44 );
            btnPressureNaviWithoutRange.Size = new Size(433, 44);
            btnPressureNaviWithoutRange.Location = btnPressureNaviWithMode.Location = btnPressureNavi.Location;
            // RC836S: Auto shows the treble button, Manual the range-less dual button and Norm the
            // plain dual button. The right-click handlers wired by the designer are removed from
            // the first two, so their right sections do nothing for this driver.
            if ( (_Controller.Driving == Drivings.RC836S ))
            {
                btnPressureNaviWithMode.Visible =  BradaTia.Instrument.Controllers.Controller.Entity.WorkMode == WorkModes.Auto ;
                btnPressureNaviWithoutRange.Visible =  IsManualMode ;
                btnPressureNavi.Visible = BradaTia.Instrument.Controllers.Controller.Entity.WorkMode == WorkModes.Norm;
                btnPressureNaviWithMode.OnRightClick -= new OnTrebleButtonClickedEventHandler(btnPressureNaviWithMode_OnRightClick);
                btnPressureNaviWithoutRange.OnRightClick -= new OnDualButtonClickedEventHandler(btnPressureNaviWithoutRange_OnRightClick);
            }
            // PPC always shows the treble button. Because this block runs after the RC836S one, it
            // overrides that choice, and its mode text is the verify mode instead of the work
            // mode.
            if (  _Controller.Category == Categories.PPC)
            {
                btnPressureNaviWithMode.Visible  =  true;
                btnPressureNaviWithoutRange.Visible =  IsManualMode;
                btnPressureNavi.Visible = false;
                WorkModeT  = Manager.GetString(_Controller .VerifyMode == VerifyModes .Standard ?   "Dalrafen_Setup_Control_Verify_Standard" : "Dalrafen_Setup_Control_Verify_Box" );
            }
            else WorkModeT  = Manager.GetString("Dalrafen_Setup_Control_WorkMode0");
            RangeT  = _Controller.ControllingModule.GetRangeText();
            // Example: Decimals 2, TargetPressure 12.5 and unit name "MPa" give "12.50 MPa".
            TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            lblPressureUnit.Text = _Controller.PressureUnitName;
            // Both handlers set lblPressure.ForeColor, so only one is called: the red overpressure
            // colour takes priority over the stable or unstable colour.
            if (_Controller.IsOverpressure == true)
            {
                _Controller_OnOverpressureChanged(_Controller, _Controller.IsOverpressure);
            }
            else
            {
                _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
            }
            // Initial multimeter texts come from the current mission; the STC layout (switch
            // picture and table) is applied only when OnMeasurementChanged fires.
            btnMultimeterNavi.Text = Multimeter.Entity.Mission.Name;
            lblMultimeterUnit.Text = Multimeter.Entity.Mission.UnitName;
            _Multimeter.OnMeasurementChanged += new OnMeasurementChangedEventHandler(_Multimeter_OnMeasurementChanged);
            _Multimeter.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged);
            // The stored step is in kPa. For example "1" with the MPa unit becomes 0.001, and the
            // button shows it with the controller's decimals. float.Parse uses the current culture
            // and throws on a value it cannot read.
            this.stepSize = float.Parse(profile.GetValue("Pressure", "SteppingSize", "1"));
            this.stepSize = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa((double)stepSize, _Controller.PressureUnit);
            btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", stepSize);
            // Builds the 2×6 table. In each row, column 1 holds the switch image, columns 2–3
            // merge into the pressure cell and columns 4–6 into the unit cell, and every cell
            // starts as "---".
            SwitchStatusTable.MergeUnits(1, 2, 1, 3);
            SwitchStatusTable.MergeUnits(1, 4, 1, 6);
            SwitchStatusTable.SetUnitText(1, 1, "---");
            SwitchStatusTable.SetUnitText(1, 2, "---");
            SwitchStatusTable.SetUnitText(1, 4, "---");
            SwitchStatusTable.MergeUnits(2, 2, 2, 3);
            SwitchStatusTable.MergeUnits(2, 4, 2, 6);
            SwitchStatusTable.SetUnitText(2, 1, "---");
            SwitchStatusTable.SetUnitText(2, 2, "---");
            SwitchStatusTable.SetUnitText(2, 4, "---");
        }

        /// <summary>
        /// Empty override with no call to base, so the control does not raise EnabledChanged from
        /// here when its enabled state changes.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
        }

        void _Controller_OnControllerWorkModeChanged(Controller sender, WorkModes value)
        {
            // Invoke runs the same handler synchronously on the UI thread and blocks the raising
            // thread until it finishes; the else branch is the UI-thread body.
            if (this.InvokeRequired)
                this.Invoke(new OnContollerWorkModeChangedEventHandler(_Controller_OnControllerWorkModeChanged), sender, value);
            else
            {
                // Only RC836S reacts, and only when the controller's mode differs from the cached
                // ControllerWorkMode, so repeated notifications do not redo the layout.
                if (_Controller.Driving != Drivings.RC836S || ControllerWorkMode == BradaTia.Instrument.Controllers.Controller.Entity.WorkMode)
                    return;
                else
                {
                    // A mode switch ends any held down-jog state before the new layout is applied.
                    IsFastWorkModeDown = false;
                    this.ControllerWorkMode =  BradaTia.Instrument.Controllers.Controller.Entity.WorkMode ;
                    // In manual mode the step-size, Control and Measure buttons are hidden,
                    // because setpoint-based actions don't apply while jogging.
                    btnSteppingSize.Visible = !IsManualMode;
                    btnControl.Visible =  !IsManualMode;
                    btnMeasure.Visible =  !IsManualMode;
                    // The resource key is built from the enum's integer value: a mode whose value
                    // is n reads Dalrafen_Setup_Control_WorkModen.
                    WorkModeT =  Manager.GetString(string.Format("Dalrafen_Setup_Control_WorkMode{0}",(int)_Controller.WorkMode ));
                    if (_Controller.WorkMode == WorkModes.Manual)
                    {
                        // With the size button hidden, the arrows move closer together inside
                        // ucPanel3 (y 29 and 127 instead of 9 and 147).
                        btnSteppingUp.Location = new Point(24, 29);
                        btnSteppingDown.Location = new Point(24, 127);
                    }
                    else
                    {
                        btnSteppingUp.Location = new Point(24, 9);
                        btnSteppingDown.Location = new Point(24, 147);
                    }
                    // Same visibility rule as the constructor's RC836S block: Auto shows the
                    // treble button, Manual the range-less button and Norm the plain one.
                    btnPressureNaviWithMode.Visible =  BradaTia.Instrument.Controllers.Controller.Entity.WorkMode == WorkModes.Auto;
                    btnPressureNaviWithoutRange.Visible = IsManualMode;
                    btnPressureNavi.Visible = BradaTia.Instrument.Controllers.Controller.Entity.WorkMode == WorkModes.Norm;
                }
            }
        }
        void _Controller_OnContollerVerifyModeChanged(Controller sender, VerifyModes value)
        {
            // Any verify-mode change refreshes the mode text from the controller's current
            // VerifyMode and ignores the value argument; WorkModeT drops the text unless the
            // driver is RC836S or the category is PPC.
            if (this.InvokeRequired)
                this.Invoke(new OnContollerVerifyModeChangedEventHandler(_Controller_OnContollerVerifyModeChanged), sender, value);
            else
            {
                WorkModeT = Manager.GetString(_Controller.VerifyMode == VerifyModes.Standard ? "Dalrafen_Setup_Control_Verify_Standard" : "Dalrafen_Setup_Control_Verify_Box");
            }
        }
        void _Controller_OnSwitchStatusChanged(Controller sender, STStatus status, float pressure)
        {
            if (this.lblMultimeter.InvokeRequired)
                this.Invoke(new OnSwitchStatusChangedEventHandler(_Controller_OnSwitchStatusChanged), sender, status, pressure);
            else
            {
                // Switch transitions are shown only while the multimeter runs the STC mission;
                // otherwise the event is ignored.
                if (_Multimeter.Mission.Mode == MeasuringMode.STC)
                {
                    ISusi.Beep();
                    lblMultimeter.Background = status == STStatus.Off ? ImageSwitchOpen : ImageSwitchClosed;
                    // Column 1's text is cleared so only the small switch image shows in that
                    // cell.
                    SwitchStatusTable.SetUnitText(currentSTIndex, 1, "");
                    if (status == STStatus.Off)
                    {
                        SwitchStatusTable.SetUnitImage(currentSTIndex, 1, Properties.Resources.SwitchOpen1);
                    }
                    else
                    {
                        SwitchStatusTable.SetUnitImage(currentSTIndex, 1, Properties.Resources.SwitchClosed1);
                    }
                    // Pressure at which the switch changed, formatted with the controller's digits
                    // and decimals, then the unit name into the merged unit cell.
                    SwitchStatusTable.SetUnitText(currentSTIndex, 2, Formatter.Format((double)(pressure), _Controller.Digits, _Controller.Decimals));
                    SwitchStatusTable.SetUnitText(currentSTIndex, 4, _Controller.PressureUnitName);

                    // The row just written is highlighted in Chocolate. The index then flips (1 to
                    // 2 or 2 to 1), and the row that will be overwritten next is dimmed to Silver.
                    SwitchStatusTable.SetUnitForeColor(currentSTIndex, 2, Color.Chocolate);
                    SwitchStatusTable.SetUnitForeColor(currentSTIndex, 4, Color.Chocolate);
                    if (currentSTIndex == 1)
                        currentSTIndex = 2;
                    else
                        currentSTIndex = 1;
                    SwitchStatusTable.SetUnitForeColor(currentSTIndex, 2, Color.Silver);
                    SwitchStatusTable.SetUnitForeColor(currentSTIndex, 4, Color.Silver);
                }
            }
        }

        void _Multimeter_OnMeasuringValueChanged(Multimeter sender, float value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnMeasuringValueChangedEventHandler(_Multimeter_OnMeasuringValueChanged), sender, value);
            else
            {
                // In STC mode the large label shows a switch picture, so numeric readings are not
                // written over it.
                if (_Multimeter.Mission.Mode != MeasuringMode.STC)
                {
                    lblMultimeter.Text = _Multimeter.PVText;
                }
            }
        }

        void _Multimeter_OnMeasurementChanged(Multimeter sender, MeasuringMission value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnMeasurementChangedEventHandler(_Multimeter_OnMeasurementChanged), sender, value);
            else
            {
                // Switches the top panel between two layouts. STC shows the switch picture and the
                // history table and hides the zero button and unit label; any other mission clears
                // the picture and restores the numeric readout, unit and zero button.
                if (_Multimeter.Mission.Mode == MeasuringMode.STC)
                {
                    btnMultimeterZero.Visible = lblMultimeterUnit.Visible  = false;
                    btnMultimeterNavi.Text = Multimeter.Entity.Mission.Name;
                    lblMultimeter.Text = string.Empty;
                    // The initial picture comes from the controller's present switch status
                    // instead of waiting for the next switch event.
                    lblMultimeter.Background = Controller.Entity.STStatus == STStatus.Off ? ImageSwitchOpen : ImageSwitchClosed;
                    SwitchStatusTable.Visible = true;
                }
                else
                {
                    lblMultimeter.Background = null;
                    btnMultimeterZero.Visible = lblMultimeterUnit.Visible = true;
                    lblMultimeterUnit.Text = Multimeter.Entity.Mission.UnitName; ;
                    btnMultimeterNavi.Text = Multimeter.Entity.Mission.Name;
                    SwitchStatusTable.Visible = false;
                }
            }
        }

        void _Controller_OnOverpressureChanged(Controller sender, bool isOverrange)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged), sender, isOverrange);
            else
            {
                // True paints the reading red; false returns it to Chocolate, which also replaces
                // a green stable colour.
                this.lblPressure.ForeColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }

        /// <summary>
        /// 当控制状态发生改变时执行的函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status"></param>
        void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged), sender, status);
            else
            {
                // Focused is used as a highlight: Measure and Control are lit by the status, and
                // the Vent highlight is left untouched while a manual down-jog is held.
                btnMeasure.Focused = (status == ControlStatus.Measure);
                btnControl.Focused = (status == ControlStatus.Normal);
                if ((IsManualMode) && (IsFastWorkModeDown)) return;
                else btnVent.Focused = (status == ControlStatus.Vent);
            }
        }

        /// <summary>
        /// 当设备的压力类型发生修改时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void _Controller_OnPressureTypeChanged(Controller sender, PressureType value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnPressureTypeChangedEventHandler(_Controller_OnPressureTypeChanged), sender, value);
            else
            {
                // A change of pressure type can alter the range text, the setpoint display and the
                // unit, so all three are rewritten.
                RangeT  = _Controller.ControllingModule.GetRangeText();
                TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                lblPressureUnit.Text = _Controller.PressureUnitName;
                if (_Multimeter.Mission.Mode == MeasuringMode.STC)
                {
                    // Rewrites the stored switch-point pressures. With two actions, when
                    // currentSTIndex is 2 the order is swapped so STActions[1] goes to row 1 and
                    // STActions[0] to row 2. With one action only row 1 is refreshed, and any
                    // other count leaves the table alone.
                    if (_Controller.STActions.Count == 2)
                    {
                        STAction st1 = _Controller.STActions[0];
                        STAction st2 = _Controller.STActions[1];
                        if (currentSTIndex == 2)
                        {
                            st1 = _Controller.STActions[1];
                            st2 = _Controller.STActions[0];
                        }
                        SwitchStatusTable.SetUnitText(1, 2, Formatter.Format((double)(st1.Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(2, 2, Formatter.Format((double)(st2.Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(1, 4, _Controller.PressureUnitName);
                        SwitchStatusTable.SetUnitText(2, 4, _Controller.PressureUnitName);
                    }
                    else if (_Controller.STActions.Count == 1)
                    {
                        SwitchStatusTable.SetUnitText(1, 2, Formatter.Format((double)(_Controller.STActions[0].Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(1, 4, _Controller.PressureUnitName);
                    }
                }
            }
        }

        void OnControllingModuleChanged(Controller sender, PressureModule module)
        {
            ISusi.Beep();
            if (this.InvokeRequired)
                this.Invoke(new OnControllingModuleChangedEventHandler(OnControllingModuleChanged), sender, module);
            else
            {
                // A multi-range module reports its range through the manager's own event instead.
                // Unsubscribing before subscribing keeps a single handler when the same manager is
                // seen again. Other modules get their range text set directly.
                if (module.IsMultiRangeDisplay && _Controller.ControllingModule.MultiModuleManager != null)
                {
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= new OnMultiRangeModuleRangeChangedHandler (MultiModuleManager_OnMultiRangeModuleRangeChanged);
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged += new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged);
                }
                else
                {
                    RangeT  = _Controller.ControllingModule.GetRangeText();
                }
            }
        }

        /// <summary>
        /// Raised by the multi-range manager without arguments; the text is re-read from the
        /// controlling module.
        /// </summary>
        void MultiModuleManager_OnMultiRangeModuleRangeChanged()
        {
            if (this.InvokeRequired)
                this.Invoke(new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged));
            else
            {
                RangeT  = _Controller.ControllingModule.GetRangeText();
            }
        }

        void _Controller_OnControlModuleRangeChanged(Controller sender, int rangeIndex)
        {
            // Checked before the thread marshal, so while btnZero_Click is zeroing, range changes
            // from any thread are dropped and the range text keeps its earlier value.
            if (this.isManualZeroing) return;

            if (this.InvokeRequired)
                this.Invoke(new OnControlModuleRangeChangedEventHandler(_Controller_OnControlModuleRangeChanged), sender, rangeIndex);
            else
            {
                RangeT  = _Controller.ControllingModule.GetRangeText();
            }
        }

        void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged), sender, stabled);
            else
            {
                // Beeps once on reaching stability and shows the reading in DarkGreen; losing
                // stability returns it to Chocolate, which also replaces a red overpressure
                // colour.
                if (stabled)
                {
                    ISusi.Beep();
                }
                this.lblPressure.ForeColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }

        void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged), sender, value);
            else
            {
                // Uses _Controller.TargetPressure rather than the argument, so the text always
                // shows the controller's stored setpoint.
                TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }

        void _Controller_OnPressureUnitChanged(Controller sender, PressureUnit value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged), sender, value);
            else
            {
                // The step is reloaded from the kPa value in the profile and converted to the new
                // unit, so it keeps its physical size: a stored 500 shows as 0.5 in MPa or 500 in
                // kPa, given enough decimals.
                this.stepSize =   float.Parse(profile.GetValue("Pressure", "SteppingSize", "1"));
                this.stepSize = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa((double)stepSize,_Controller.PressureUnit );
                btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", stepSize);
                RangeT  = _Controller.ControllingModule.GetRangeText();
                TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                lblPressureUnit.Text = _Controller.PressureUnitName;
                // Same table refresh as the pressure-type handler: switch pressures are re-read
                // from STActions and labelled with the new unit name.
                if (_Multimeter.Mission.Mode == MeasuringMode.STC)
                {
                    if (_Controller.STActions.Count == 2)
                    {
                        STAction st1 = _Controller.STActions[0];
                        STAction st2 = _Controller.STActions[1];
                        if (currentSTIndex == 2)
                        {
                            st1 = _Controller.STActions[1];
                            st2 = _Controller.STActions[0];
                        }
                        SwitchStatusTable.SetUnitText(1, 2, Formatter.Format((double)(st1.Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(2, 2, Formatter.Format((double)(st2.Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(1, 4, _Controller.PressureUnitName);
                        SwitchStatusTable.SetUnitText(2, 4, _Controller.PressureUnitName);
                    }
                    else if (_Controller.STActions.Count == 1)
                    {
                        SwitchStatusTable.SetUnitText(1, 2, Formatter.Format((double)(_Controller.STActions[0].Pressure), _Controller.Digits, _Controller.Decimals));
                        SwitchStatusTable.SetUnitText(1, 4, _Controller.PressureUnitName);
                    }
                }
            }
        }

        void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
                this.Invoke(new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged), sender, value);
            else
            {
                // Shows the controller's own formatted text PressureT rather than the raw float
                // argument.
                lblPressure.Text = _Controller.PressureT;
            }
        }

        /// <summary>
        /// 执行排空动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVent_Click(object sender, EventArgs e)
        {
            LogHelper.WriteInfo(this.GetType(), "Local: Vent");
            // The log line above is written even when the guard rejects a repeated press; the flag
            // is cleared after Vent returns, whatever its result.
            if (entryFlag) return;
            else entryFlag = true;
            if (!_Controller.Vent())
            {
            }
            entryFlag = false;
        }

        /// <summary>
        /// 执行测量动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMeasure_Click(object sender, EventArgs e)
        {
            LogHelper.WriteInfo(this.GetType(), "Local: Measure");
            // Shares entryFlag with btnVent_Click, so Measure is ignored while a Vent call is
            // still running, and the reverse.
            if (entryFlag) return;
            else entryFlag = true;
            if (!_Controller.SetMeasure())
            {
            }
            entryFlag = false;
        }

        /// <summary>
        /// 执行调节动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnControl_Click(object sender, EventArgs e)
        {
            // The stored target must lie within [SetpointLower, SetpointUpper]; otherwise an error
            // beep and a localized notice with the limits and unit are shown and nothing is sent.
            if ((BradaTia.Instrument.Controllers.Controller.Entity.TargetPressure  > BradaTia.Instrument.Controllers.Controller.Entity.SetpointUpper) || (BradaTia.Instrument.Controllers.Controller.Entity.TargetPressure < BradaTia.Instrument.Controllers.Controller.Entity.SetpointLower))
            {
                ISusi.BeepError();
                IExceptionBox.Entity.Show(string.Format("{0}: {1} ~ {2} {3}", Manager.GetString("Dalrafen_Setup_Control_SetpointLimits"), BradaTia.Instrument.Controllers.Controller.Entity.SetpointLower , BradaTia.Instrument.Controllers.Controller.Entity.SetpointUpper , BradaTia.Instrument.Controllers.Controller.Entity.PressureUnitName ), Manager.GetString("Notification"), 5000);
            }
            else
            {
                if (controlEntryFlag) return;
                controlEntryFlag = true;
                LogHelper.WriteInfo(this.GetType(), "Local: Control");
                // The target is re-sent before SetControl. Because && short-circuits, SetControl
                // is skipped when SetTargetPressure fails, and either failure beeps.
                if (!(_Controller.SetTargetPressure(_Controller.TargetPressure) && _Controller.SetControl()))
                {
                    ISusi.BeepError();
                }
                controlEntryFlag = false;
            }
        }

        /// <summary>
        /// 执行步进增加目标压力动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        float stepSize = 1.0f;
        /// <summary>
        /// Click stepping is disabled in manual mode, where the arrows jog on MouseDown/MouseUp
        /// instead.
        /// </summary>
        private void btnSteppingUp_Click(object sender, EventArgs e)
        {
            if (IsManualMode ) return;
            LogHelper.WriteInfo(this.GetType(), "Local: Stepping Up");
            // Adds the step and rounds to the controller's decimals. For example, target 10.00,
            // step 0.5 and Decimals 2 give 10.5, and the rounding removes float residue such as
            // 10.4999.
            float value = (float)System.Math.Round((double)(_Controller.TargetPressure + stepSize), _Controller.Decimals);
            // An out-of-limit result beeps and leaves the target unchanged. On a set or control
            // failure the method returns without a beep, and the setpoint text is not refreshed.
            if ((value < _Controller.SetpointLower) || (value > _Controller.SetpointUpper))
            {
                ISusi.BeepError();
                return;
            }
            else
            {
                if (!(_Controller.SetTargetPressure(value) && _Controller.SetControl())) return;
                else
                {
                    TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                }
            }
        }

        /// <summary>
        /// 执行步进降低目标压力动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSteppingDown_Click(object sender, EventArgs e)
        {
            if (IsManualMode ) return;
            LogHelper.WriteInfo(this.GetType(), "Local: Stepping Down");
            // Same arithmetic as stepping up, with the step subtracted.
            float value = (float)System.Math.Round((double)(_Controller.TargetPressure - stepSize), _Controller.Decimals);
            
            // Non-RC836S controllers use the plain limit check, then set and control the target,
            // beeping on any failure.
            if(_Controller.Driving != Drivings.RC836S)
            {
                if ((value < _Controller.SetpointLower) || (value > _Controller.SetpointUpper))
                {
                    ISusi.BeepError();
                    return;
                }
                else
                {
                    if (!(_Controller.SetTargetPressure(value) && _Controller.SetControl()))
                    {
                        ISusi.BeepError();
                        return;
                    }
                    else
                    {
                        TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                    }
                }
            }
            else
            {
                // RC836S: a value equal to the vent threshold is accepted even outside the limits,
                // and it vents instead of controlling. The threshold is 0 for gauge pressure and
                // 100 kPa in the current unit for absolute, rounded to the display decimals; with
                // MPa and 3 decimals it is 0.1, so stepping 0.6 down by 0.5 reaches it and vents.
                float abVentThreshold = 0f;
                if (_Controller.PressureType == PressureType.Absolute)
                {
                    abVentThreshold = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    abVentThreshold = (float)System.Math.Round((double)abVentThreshold, _Controller.Decimals);
                }
                if ((value != abVentThreshold  )  && ((value < _Controller.SetpointLower) || (value > _Controller.SetpointUpper)))
                {
                    ISusi.BeepError();
                    entryFlag = false;
                    return;
                }
                // The target is stored and displayed first; the branch below then picks Vent or
                // SetControl, and each beeps on failure.
                if (!(_Controller.SetTargetPressure(value)))
                {
                    ISusi.BeepError();
                    entryFlag = false;
                    return;
                }
                TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                if ((value == abVentThreshold))
                {
                    if (!_Controller.Vent())
                    {
                        ISusi.BeepError();
                    }
                }
                else
                {
                    if (!_Controller.SetControl())
                    {
                        ISusi.BeepError();
                    }
                }                
            }
        }

        /// <summary>
        /// 执行设置步进大小动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSteppingSize_Click(object sender, EventArgs e)
        {
            INumericBox box = new INumericBox();
            box.Value = 0;
            // Dialog bounds: the smallest step is one display digit (Decimals 2 gives 0.01,
            // Decimals 0 gives 1), and the largest is the full setpoint span, so limits of -0.1
            // and 60 give 60.1.
            if (_Controller.Decimals == 0) box.Lower = 1;
            else
            {
                box.Lower = (double)System.Math.Round(System.Math.Pow(0.1, (double)_Controller.Decimals), _Controller.Decimals);
            }
            box.Upper =(double) System.Math.Round((double)(_Controller.SetpointUpper - _Controller.SetpointLower), _Controller.Decimals);
            // The 0.####### pattern drops trailing zeros, so the title reads like "(0.01 ~ 60.1)"
            // after the localized label.
            box.Title = string.Format("{2} ({0:0.#######} ~ {1:0.#######})", box.Lower, box.Upper, Manager.GetString("Dalrafen_Setup_Control_SteppingSize"));
            if (box.ShowDialog() == DialogResult.OK)
            {
                // The entered value is in the current unit. It is used as-is for stepping but
                // saved converted to kPa, so 0.5 entered in MPa is written as 500.
                this.stepSize = (float)box.Value;
                LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Stepping Size:{0}{1}", stepSize, _Controller.PressureUnit.Name));
                btnSteppingSize.Text = string.Format("{0:F" + _Controller.Decimals.ToString() + "}", stepSize);
                profile.SetValue("Pressure", "SteppingSize", BradaTia.Pressure.PressureUnits.ConverttoKPa ( (double)stepSize,_Controller.PressureUnit ));
            }
            // Disposed on both paths; cancelling leaves stepSize and the profile unchanged.
            box.Dispose();
            this.Refresh();
        }

        private void btnPressureNavi_OnLeftClick(object sender, EventArgs e)
        {
            // Left section of the three navigation buttons: a multi-range module opens a range
            // picker, and any other module falls through to the unit dialog.
            if (BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.IsMultiRangeDisplay
                && BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager != null)
            {
                using (MulipModuleRangeSelectForm box = new MulipModuleRangeSelectForm(BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager.StandSplitRangesInFinalPUnit))
                {
                    // The picker's entry 0 matches the manager's selection 128, and entry n
                    // matches range n-1. So CurrentRangeIndex 2 preselects entry 3, and choosing
                    // entry 1 calls SetSelectRanges(0).
                    if (BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager.SelectIndex == 128)
                    {
                        box.WhichSelect = 0;
                    }
                    else
                    {
                        box.WhichSelect = BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager.CurrentRangeIndex + 1;
                    }
                    if (box.ShowDialog() == DialogResult.OK)
                    {
                        if (box.WhichSelect == 0)
                        {
                            BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager.SetSelectRanges(128);
                        }
                        else
                        {
                            BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.MultiModuleManager.SetSelectRanges(box.WhichSelect - 1);
                        }
                        // The range text is refreshed directly after a confirmed choice;
                        // cancelling changes nothing.
                        RangeT = _Controller.ControllingModule.GetRangeText();
                    }
                }
            }
            else
            {
                lblPressureUnit_Click(lblPressureUnit, new EventArgs());
            }
            
        }
        private void btnPressureNavi_OnRightClick(object sender, EventArgs e)
        {
            // The right section of the plain dual button opens the setpoint dialog, the same as
            // tapping the reading.
            lblPressure_Click(lblPressure, new EventArgs());
        }
        private void btnPressureNaviWithMode_OnRightClick(object sender, EventArgs e)
        {
            // Opens a verify-mode chooser at fixed coordinates, modeless and without a dispose
            // here; only PPC controllers react.
            if (_Controller.Category == Categories.PPC)
            {
                VerifyModeSelect vms = new VerifyModeSelect(431, 226);
                vms.Show();
            }
        }
        private void btnPressureNaviWithoutRange_OnRightClick(object sender, EventArgs e)
        {
            // Opens the control-mode chooser modeless at fixed coordinates; the constructor
            // unhooks this handler for RC836S drivers.
            ControlModes cm = new ControlModes(229, 226);
            cm.Show();
        }

        /// <summary>
        /// 执行设置目标压力动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblPressure_Click(object sender, EventArgs e)
        {
            // Blocked in manual mode. The limits are rounded to the display decimals before they
            // become the dialog bounds.
            if (IsManualMode ) return;
            INumericBox box = new INumericBox();
            box.Value = 0;
            box.Lower = (double)System.Math.Round((double)_Controller.SetpointLower, _Controller.Decimals);
            box.Upper = (double)System.Math.Round((double)_Controller.SetpointUpper, _Controller.Decimals);
            // Non-RC836S: any value within the bounds is set and then controlled, and a failure of
            // either step beeps.
            if (_Controller.Driving != Drivings.RC836S)
            {
                box.Title = string.Format("{3} ({0:0.#######} ~ {1:0.#######}){2}", box.Lower, box.Upper, _Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
                if (box.ShowDialog() == DialogResult.OK)
                {
                    float setpoint = (float)box.Value;
                    LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Pressure:{0}{1}", setpoint, _Controller.PressureUnit.Name));
                    if (!(_Controller.SetTargetPressure(setpoint) && _Controller.SetControl()))
                    {
                        ISusi.BeepError();
                    }
                }
            }
            else
            {
                // RC836S adds the vent threshold (0 for gauge, 100 kPa converted for absolute) as
                // one extra allowed value, passed as a compound range such as "0|(-0.1,60)".
                float abVentThreshold = 0f;
                if (_Controller.PressureType == PressureType.Absolute)
                {
                    abVentThreshold = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    abVentThreshold = (float)System.Math.Round((double)abVentThreshold, _Controller.Decimals);
                }
                box.CompoundRange = string.Format("{0:0.####}|({1:0.####},{2:0.####})", abVentThreshold, box.Lower, box.Upper);
                box.Title = string.Format("{4} ({0:0.####},{1:0.####} ~ {2:0.####}){3}", abVentThreshold, box.Lower, box.Upper, _Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
                if (box.ShowDialog() == DialogResult.OK)
                {
                    float setpoint = (float)box.Value;
                    LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Pressure:{0}{1}", setpoint, _Controller.PressureUnit.Name));
                    // On success the setpoint text is updated; choosing exactly the threshold then
                    // vents, and any other value starts control. A rejected setpoint only beeps.
                    if (_Controller.SetTargetPressure(setpoint))
                    {
                        TargetPressureT = string.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                        if (setpoint == abVentThreshold)
                        {
                            if (!_Controller.Vent())
                            {
                                ISusi.BeepError();
                            }
                        }
                        else
                        {
                            if (!_Controller.SetControl())
                            {
                                ISusi.BeepError();
                            }
                        }
                    }
                    else
                        ISusi.BeepError();
                }
            }
            // Runs after either branch, including when the dialog was cancelled.
            box.Dispose();
            this.Refresh();
        }

        /// <summary>
        /// 执行设置压力单位动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblPressureUnit_Click(object sender, EventArgs e)
        {
            // Takes the larger magnitude of the controller's range ends (LRV -0.1 and URV 60 give
            // 60) and passes it to the unit box with the current unit and digit count.
            double max = Math.Abs ( _Controller .URV)> Math.Abs(_Controller .LRV)? Math.Abs ( _Controller .URV):Math.Abs  (_Controller .LRV );
            PressureUnitsBox box = new PressureUnitsBox(BradaTia.Instrument.Controllers.Controller.Entity.PressureUnit,max , BradaTia.Instrument.Controllers.Controller.Entity.Digits);
            box.SelectedUnit = _Controller.PressureUnit;

            // 为了保证压力单位变更通知顺序，需先判断。
            if (box.ShowDialog() == DialogResult.OK)
            {
                // A local profile on Controller.config, separate from the field that points at
                // Calibrator.config; the unit's Guid is saved there before the controller's unit
                // is switched.
                iProfile profile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
                profile.SetValue("Pressure", "UnitID", box.SelectedUnit.Guid);
                _Controller.PressureUnit = box.SelectedUnit;
                LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Pressure Unit:{0}", box.SelectedUnit.Name));
            }
            box.Dispose();
            this.Refresh();
        }

        /// <summary>
        /// 执行设备零点校正动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMultimeterZero_Click(object sender, EventArgs e)
        {
            // Zeroes the multimeter; a false result only beeps.
            LogHelper.WriteInfo(this.GetType(), "Local: Multimeter Zero");
            if ( !_Multimeter .Zero())
            {
                ISusi.BeepError();
            }
        }
        private void btnMultimeterNavi_Click(object sender, EventArgs e)
        {
            // Opens the Measurements window modeless; this panel changes only when the multimeter
            // raises OnMeasurementChanged.
            Measurements measurements = new Measurements();
            measurements.Show();
        }

        /// <summary>
        /// 按钮松开时触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepping_MouseUp(object sender, MouseEventArgs e)
        {
            // Shared release handler for both arrows. In manual mode it stops jogging, passing 0
            // and SetpointUpper as the jog calls do, and clears the held-down flag; otherwise it
            // does nothing.
            if ( IsManualMode)
            {
                if (_Controller.JogStop(0, BradaTia.Instrument.Controllers.Controller.Entity.SetpointUpper) == false)
                {
                    ISusi.BeepError();
                }
                this.IsFastWorkModeDown = false;  
            }
        }
        private void btnSteppingUp_MouseDown(object sender, MouseEventArgs e)
        {
            // In manual mode a press starts an upward jog and beeps if the controller refuses; the
            // held-down flag is left alone for this direction.
            if (IsManualMode )
            {
                if (_Controller.JogUp(0, BradaTia.Instrument.Controllers.Controller.Entity.SetpointUpper) == false)
                {
                    ISusi.BeepError();
                }
            }
        }
        private void btnSteppingDown_MouseDown(object sender, MouseEventArgs e)
        {
            // A down jog also sets IsFastWorkModeDown, which freezes btnVent's highlight until
            // release.
            if (IsManualMode )
            {
                if (_Controller.JogDown(0, BradaTia.Instrument.Controllers.Controller.Entity.SetpointUpper) == false)
                {
                    ISusi.BeepError();
                }
                this.IsFastWorkModeDown = true;
            }
        }
        /// <summary>
        /// Set during the vent, settle and zero sequence of btnZero_Click; while it is true,
        /// control-module range events are ignored.
        /// </summary>
        bool isManualZeroing = false;
        private void btnZero_Click(object sender, EventArgs e)
        {
            // Both the controller reading and the module must be absolute to use the
            // password-gated absolute-zero dialog; any other combination runs the vent-and-zero
            // sequence below.
            if (BradaTia.Instrument.Controllers.Controller.Entity.PressureType  == PressureType.Absolute &&
                BradaTia.Instrument.Controllers.Controller.Entity.ControllingModule.Type  == PressureType.Absolute)
            {
                IPasswordBox pwd = new IPasswordBox(new string[]{"PASSWORD_1","PASSWORD_2"});
                if (pwd.ShowDialog() == DialogResult.OK)
                {
                    PMZeroAbs zero = new PMZeroAbs(Controller.Entity.ControllingModule);
                    zero.ShowDialog();
                    zero.Dispose();
                }
                pwd.Dispose();
            }
            else
            {
                // Tolerance is 1% of the module's larger range end, converted from the module unit
                // to the controller unit: LRV -100 and URV 700 kPa give 7 kPa, or 0.007 in MPa.
                float min = Math.Abs(Controller.Entity.ControllingModule.LRV);
                float max = Math.Abs(Controller.Entity.ControllingModule.URV);
                float value = (min < max) ? max : min;
                value *= 0.01f;
                value = (float)PressureUnits.Convert(value, Controller.Entity.ControllingModule.PressureUnit,
                    Controller.Entity.PressureUnit);

                float min1, max1;
                // Absolute readings must lie within Atmosphere ± tolerance. Gauge readings pass
                // when their magnitude is at most the tolerance, since min1 is negative. Outside
                // the window, a warning with the window is shown and nothing is vented.
                if (Controller.Entity.PressureType  == PressureType.Absolute)
                {
                    min1 = Controller.Entity.Atmosphere - value;
                    max1 = Controller.Entity.Atmosphere + value;
                }
                else
                {
                    min1 = -value;
                    max1 = value;
                }
                
                if (Math.Abs(Controller.Entity.Pressure) < min1 || Math.Abs(Controller.Entity.Pressure)  > max1)
                {
                    IMessageBox.Show(
                        string.Format(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroingMessage1"),
                            min1, max1, Controller.Entity.PressureUnit.Name),
                        Manager.GetString("Dalrafen_Setup_ZeroingA_Zero"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Once the wait splash is shown, both the vent-failure path and the normal path
                // close it before any message box appears.
                BradaTia.Windows.Forms.ISplashingBox.ShowBox(this,   BradaTia.Resources.Manager.GetString("Dalrafen_Setup_Zeroing_ZeroingWaitMessage"));
               
                bool result = Controller.Entity.Vent();
                if (result == false)
                {
                    BradaTia.Windows.Forms.ISplashingBox.CloseBox();
                    ISusi.BeepError();
                    IMessageBox.Show(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroFailedMessage"),
                     Manager.GetString("Dalrafen_Setup_ZeroingA_Zero"),
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Raised only after a successful vent, and lowered after the zero result has been
                // shown.
                isManualZeroing = true;
                DateTime entry = DateTime.Now;
                // Polls every 500 ms until the controller reports stable or 60 seconds pass, then
                // waits a fixed 10 seconds more before zeroing.
                while (true)
                {
                    OSThread.Sleep(500);
                    if (Controller.Entity.IsStabled) break;
                    if ((DateTime.Now - entry).TotalSeconds > 60) break;
                }
                OSThread.Sleep(10 * 1000);
                BradaTia.Windows.Forms.ISplashingBox.CloseBox();
                // Zero is requested for the controlling module after the splash closes; success or
                // failure is reported in a message box with the zeroing title.
                result = Controller.Entity.Zero(Controller.Entity.ControllingModule);
                if (result == false)
                {
                    IMessageBox.Show(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroFailedMessage"),
                        Manager.GetString("Dalrafen_Setup_Zeroing_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    IMessageBox.Show(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroSuccessfulMessage"),
                        Manager.GetString("Dalrafen_Setup_Zeroing_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                this.isManualZeroing = false;
            }
        }

        private void lblPressure_OnLabelLongTouched(object sender, EventArgs e)
        {
            // A long touch on the reading opens the RC836S control-mode setup dialog modally and
            // disposes it afterwards; other drivers ignore the gesture.
            if (_Controller.Driving == Drivings.RC836S)
            {
                ControlModeSetupFor836 box = new ControlModeSetupFor836();
                box.ShowDialog();
                box.Dispose();
            }
        }
    }
}
