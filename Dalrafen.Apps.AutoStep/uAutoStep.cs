/*
 * Runs a pressure step sequence, automatic or manual, on the shared Controller and shows live
 * pressure, setpoint, range and optional meter readings. Load subscribes to controller and meter
 * events, reloads the saved step parameters, brings them into the controller's unit and pressure
 * type, and builds targetPoints; Closing removes the same handlers and saves the points back. In
 * auto mode Start creates a Windows Forms timer whose Tick sends the next point through
 * ControlOnce, and stability events start and stop that timer so each dwell counts from a stable
 * reading. In manual mode each Start click calls the same Tick logic directly. targetIndex, timer,
 * pauseFlag, loopCount and entryFlag make up the run state, which Stop and setDefalt reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using BradaTia.Resources;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;

using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Instrument.PressureModules;

using Dalrafen.Module.Pressure;

namespace Dalrafen.Apps.AutoStep
{
    public partial class uAutoStep : Appbase
    {
        /// <summary>
        /// 初始化类的新实例。
        /// </summary>
        public uAutoStep()
        {
            // InitializeComponent runs first so the designer controls exist before AppName or any
            // handler here touches them; AppName is read from the localized resource key.
            InitializeComponent();
            base.AppName = Manager.GetString("Dalrafen_Apps_AutoStep_AppName");
        }
        /// <summary>
        /// Windows 窗体初始化，添加自定义变量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uAutoStep_Load(object sender, EventArgs e)
        {
            #region AutoStep
            // Any status other than Idle is switched to measure before anything else runs, so the
            // screen opens with no setpoint being driven.
            bool isStatusIdle = _Controller.Status == ControlStatus.Idle;
            if (!isStatusIdle)
            {
                _Controller.SetMeasure();
            }

            // NumberGauge drives get WorkModes.固定设定点 before the handlers are attached; other
            // drives keep their current work mode.
            if (_Controller.Driving == Drivings.NumberGauge)
                _Controller.SetWorkModeForApps(WorkModes.固定设定点);

            // Every handler added here is removed in uAutoStep_Closing from a matching list; one
            // added here without its removal would keep the closed form referenced by the
            // singleton Controller.
            _Controller.OnPressureUnitChanged += new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            _Controller.OnTargetPressureChanged += new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            _Controller.OnPressureStabledChanged += new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            _Controller.OnControllingModuleChanged += new OnControllingModuleChangedEventHandler(OnControllingModuleChanged);
            _Controller.OnOverpressureChanged += new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
            _Controller.OnPressureValueChanged += new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            _Controller.OnSystemExceptionOccurred += new OnSystemExceptionOccurredEventHandler(_Controller_OnSystemExceptionOccurred);
            // Called directly once so the range text, multi-range subscription, unit digit check
            // and setpoint limits are set up for the module already in control, since no change
            // event comes for it.
            OnControllingModuleChanged(_Controller, _Controller.ControllingModule);
            btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
            // The format string is built at run time from Decimals: with Decimals 2 it becomes
            // "{0:F2} {1}", so a target of 5 shows as "5.00" followed by the unit name.
            btnPressureNavi.TextRight = String.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            lblPressureUnit.Text = _Controller.PressureUnitName;

            #region 初始化测量值显示
            // Meter events are wired only when the meter is enabled; otherwise both meter labels
            // are hidden for the life of this screen.
            if (Multimeter.Entity.Enabled)
            {
                Multimeter.Entity.OnMeasurementChanged += new OnMeasurementChangedEventHandler(Entity_OnMeasurementChanged);
                Multimeter.Entity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(Entity_OnMeasuringValueChanged);

                // Called once by hand with a null mission so the labels match the meter's current
                // mode; the handler reads sender.Mission and never the value argument.
                Entity_OnMeasurementChanged(Multimeter.Entity, null);
            }
            else
            {
                lblEle.Visible = false;
                lblEleItem.Visible = false;
            }
            #endregion
            #region 初始化
            try
            {
                // The shared list is emptied first, so points from an earlier session don't mix
                // with the ones parsed below.
                while (stepParameters.ListPointValue.Count > 0)
                {
                    stepParameters.ListPointValue.RemoveAt(0);
                }
                // The key passed to Load is the stepParameter_backUp name obtained by parsing
                // StepParameterBackUp's hash code text back into that enum; every Save in this
                // class builds the key the same way, so loads and saves address the same parameter
                // set.
                stepParameters.Load(Enum.Parse(typeof(stepParameter_backUp), stepParameters.StepParameterBackUp.GetHashCode().ToString()).ToString());
                // ListPointText is comma-joined; each piece goes through Convert.ToSingle, and the
                // first piece that fails throws into the catch with the points parsed so far
                // already in the list.
                string[] strText = stepParameters.ListPointText.Split(',');
                for (int i = 0; i < strText.Length; i++)
                {
                    stepParameters.ListPointValue.Add(Convert.ToSingle(strText[i]));
                }
            }
            catch
            {
                // On failure the text is rebuilt from whatever values were added before the throw
                // and saved, so text "1,x,3" leaves one point 1 and saves "1" as the new
                // ListPointText.
                string s = "";
                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
                {
                    s = s + stepParameters.ListPointValue[i].ToString();
                    if (i != stepParameters.ListPointValue.Count - 1)
                    {
                        s = s + ",";
                    }
                }
                stepParameters.ListPointText = s;
                stepParameters.Save(Enum.Parse(typeof(stepParameter_backUp), stepParameters.StepParameterBackUp.GetHashCode().ToString()).ToString());
            }

            // StepSize comes from the mode: a percent of the span, the span split into StepNum - 1
            // gaps (point and custom), or StepRate taken as a fixed step (unit); any other mode
            // leaves 0.
            float stepSize = 0;
            switch (stepParameters.StepMode)
            {
                case stepMode.percent:
                    // Percent example: start 0, end 60, StepRate 10 gives 60 × 0.10 = 6 per step.
                    stepSize = Math.Abs(stepParameters.StartPoint - stepParameters.EndPoint) * ((float)stepParameters.StepRate / 100);
                    break;
                case stepMode.point:
                    // Point example: start 0, end 60, StepNum 5 gives 60 / 4 = 15, so
                    // CalculatePoints later yields 0, 15, 30, 45, 60.
                    stepSize = Math.Abs(stepParameters.StartPoint - stepParameters.EndPoint) / (stepParameters.StepNum - 1);
                    break;
                case stepMode.unit:
                    stepSize = stepParameters.StepRate;
                    break;
                case stepMode.custom:
                    stepSize = Math.Abs(stepParameters.StartPoint - stepParameters.EndPoint) / (stepParameters.StepNum - 1);
                    break;
                default:
                    break;
            }
            // Rounded to the controller's decimals before the unit conversion below; UpdateRange
            // rounds the converted value again.
            stepParameters.StepSize = (float)Math.Round(stepSize, _Controller.Decimals);//设定步间距,    使用參數压力单位
            //工作模式 A:自动    M:手动
            if (stepParameters.RunMode == runMode.A)
            {
                // StepTime is shown in seconds after the localized auto label, e.g. StepTime 2
                // appends "2s".
                lbStepMode.Text = string.Format("{0} {1}s", Manager.GetString("Dalrafen_Apps_AutoStepSetting_Auto"), stepParameters.StepTime);
            }
            else
            {
                lbStepMode.Text = Manager.GetString("Dalrafen_Apps_AutoStepSetting_Mannual");
            }

            //單位轉換  依設定使用的壓力單位
            stepParameters.PressureUnit = PressureUnits.GetUnitByGuid(stepParameters.PressureGuid);
            // The saved unit is resolved from PressureGuid just above; when it differs from the
            // controller's, start, end, step and every custom point are converted, e.g. 100 kPa
            // becomes 0.1 with the controller in MPa, and PressureUnit is set last so later
            // conversions start from the unit the values are now in.
            if (stepParameters.PressureUnit != _Controller.PressureUnit)
            {
                stepParameters.StartPoint = (float)PressureUnits.Convert(stepParameters.StartPoint, stepParameters.PressureUnit, _Controller.PressureUnit);
                stepParameters.EndPoint = (float)PressureUnits.Convert(stepParameters.EndPoint, stepParameters.PressureUnit, _Controller.PressureUnit);
                stepParameters.StepSize = (float)PressureUnits.Convert(stepParameters.StepSize, stepParameters.PressureUnit, _Controller.PressureUnit);

                List<float> lstTemp = new List<float>();
                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
                {
                    lstTemp.Add((float)PressureUnits.Convert(stepParameters.ListPointValue[i], stepParameters.PressureUnit, _Controller.PressureUnit));
                }
                // The list is replaced by the new converted list rather than edited in place;
                // ListPointValue then refers to lstTemp.
                stepParameters.ListPointValue = null;
                stepParameters.ListPointValue = lstTemp;
                stepParameters.PressureUnit = _Controller.PressureUnit;
            }
            //自动模式显示运行次数   
            lbLoop.Visible = lbLoopCount.Visible = (stepParameters.RunMode == runMode.A && (stepParameters.RepeatInfinite || stepParameters.Repeats > 1));
            // UpdateRange must run before CalculatePoints: it rounds the parameters and shifts
            // them between pressure types, and the points are built from the adjusted values.
            UpdateRange();
            // Parameters that fail validation here make IsParametersValid show its error box
            // during load, and targetPoints stays empty.
            CalculatePoints();

            // Sets the first pressure colour: red when already over pressure, otherwise the
            // stabled handler picks green or chocolate; timer is still null, so that call starts
            // nothing.
            if (_Controller.IsOverpressure)
            {
                _Controller_OnOverpressureChanged(_Controller, _Controller.IsOverpressure);
            }
            else
            {
                _Controller_OnPressureStabledChanged(_Controller, _Controller.IsStabled);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Windows 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uAutoStep_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            #region adi
            // Mirrors the subscriptions made in uAutoStep_Load; removing a handler that was never
            // added (meter disabled, single-range module) does nothing, so only the multi-range
            // manager needs its null check.
            _Controller.OnPressureUnitChanged -= new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged);
            _Controller.OnTargetPressureChanged -= new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged);
            _Controller.OnPressureStabledChanged -= new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged);
            _Controller.OnControllingModuleChanged -= new OnControllingModuleChangedEventHandler(OnControllingModuleChanged);
            _Controller.OnOverpressureChanged -= new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged);
            _Controller.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged);
            _Controller.OnSystemExceptionOccurred -= new OnSystemExceptionOccurredEventHandler(_Controller_OnSystemExceptionOccurred);
            Multimeter.Entity.OnMeasurementChanged -= new OnMeasurementChangedEventHandler(Entity_OnMeasurementChanged);
            Multimeter.Entity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(Entity_OnMeasuringValueChanged);
            if (_Controller.ControllingModule.MultiModuleManager != null)
            {
                _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged);
            }

            // The points are saved as comma-joined text in the unit and pressure type they hold
            // now, which can differ from those read at load after this session's conversions and
            // shift.
            string s = "";
            for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
            {
                s = s + stepParameters.ListPointValue[i].ToString();
                if (i != stepParameters.ListPointValue.Count - 1)
                {
                    s = s + ",";
                }
            }
            stepParameters.ListPointText = s;
            stepParameters.Save(Enum.Parse(typeof(stepParameter_backUp), stepParameters.StepParameterBackUp.GetHashCode().ToString()).ToString());
            #endregion
        }

        #region adi

        #region 測量值改变
        /// <summary>
        /// 测量值類型改变时,如果是外接表,更改萬用表的显示.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="value">测量值</param>
        void Entity_OnMeasurementChanged(Multimeter sender, MeasuringMission value)
        {
            // Controller and meter events can arrive on other threads, so re-enter on the UI
            // thread before touching labels. One that reaches the screen once it has closed (no
            // handle under Mono, or disposed) makes Invoke throw an InvalidOperationException,
            // which drops it here and in the handlers below.
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnMeasurementChangedEventHandler(Entity_OnMeasurementChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                //压力表模式时隐藏外接表显示,否则显示
                if (sender.Mission.Mode == MeasuringMode.Manometer)
                {
                    lblEle.Visible = false;
                    lblEleItem.Visible = false;
                }
                else
                {
                    lblEle.Visible = true;
                    lblEleItem.Visible = true;
                    if (sender.Mission.Mode == MeasuringMode.LPM) //若为流量,文字串位置将格式化
                    {
                        // LPM widens the name label by 10 px and moves the value label 15 px right
                        // (153 to 168); every other mode puts back the designer's 145 px width and
                        // 153 x, so switching modes back and forth leaves no drift.
                        lblEleItem.Size = new System.Drawing.Size(155, 50);
                        lblEle.Location = new System.Drawing.Point(168, 277);
                    }
                    else//若不为流量,恢复位置
                    {
                        lblEleItem.Size = new System.Drawing.Size(145, 50);
                        lblEle.Location = new System.Drawing.Point(153, 277);
                    }
                    // The mission name gets a trailing colon, e.g. a mission named Current shows
                    // "Current:".
                    lblEleItem.Text = String.Format("{0}:", sender.Mission.Name);
                }
            }
        }
        #endregion

        #region 萬用表测量值改变
        /// <summary>
        /// 外接表测量值改变
        /// </summary>
        /// <param name="sender">触发事件者</param>
        /// <param name="value">测量值</param>
        void Entity_OnMeasuringValueChanged(Multimeter sender, float value)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnMeasuringValueChangedEventHandler(Entity_OnMeasuringValueChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Combines the meter's preformatted PVText with the mission's unit name; the float
                // value argument is not read.
                lblEle.Text = String.Format("{0} {1}", sender.PVText, sender.Mission.UnitName);
            }
        }
        #endregion

        #region 系统异常信息,异常报警
        /// <summary>
        /// 系统异常发生时
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="exception">错误信息</param>
        void _Controller_OnSystemExceptionOccurred(Controller sender, BradaTia.Instrument.Controllers.IException exception)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnSystemExceptionOccurredEventHandler(_Controller_OnSystemExceptionOccurred), sender, exception); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // In auto mode a controller exception pauses a running, unpaused run: the timer
                // stops, and the label and pauseFlag flip as in the pause branch of
                // btnStartControl_Click. Either mode then switches to measure.
                if (stepParameters.RunMode == runMode.A && timer != null && !pauseFlag)
                {
                    //自动模式下暂停
                    if (timer != null) timer.Enabled = false;
                    // pauseFlag is still false here, so the button reads Continue once the flag
                    // turns true; the next Start click then takes the resume branch, which
                    // re-sends TargetPressure and control.
                    btnStart.LocalizableTextKeyword = pauseFlag ? "Dalrafen_Apps_AutoStep_Pause" : "Dalrafen_Apps_AutoStep_Continue";
                    this.btnStart.Refresh();
                    pauseFlag = !pauseFlag;
                }
                // MeasureOnce(0) blocks the UI thread for about 100 ms before sending measure, and
                // it runs for every exception, with or without a run in progress.
                MeasureOnce(0);
            }
        }
        #endregion

        #region 过压改变
        /// <summary>
        /// /异常发生时显示红色,正常时显示橘色.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="isOverrange">是否超压 true 超压</param>
        void _Controller_OnOverpressureChanged(Controller sender, bool isOverrange)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnOverpressureChangedEventHandler(_Controller_OnOverpressureChanged), sender, isOverrange); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Overpressure and stability both write lblPressure.ForeColor, so whichever event
                // arrives last decides the colour.
                lblPressure.ForeColor = isOverrange ? Color.Red : Color.Chocolate;
            }
        }
        #endregion

        #region 控制器模块改变
        /// <summary>
        /// 控制模块改变时依照压力还是真空模式切换.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="module">压力模块</param>
        void OnControllingModuleChanged(Controller sender, PressureModule module)
        {
            // Beeps on each module change, including the direct call made from uAutoStep_Load.
            BradaTia.Advantech.ISusi.Beep();
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnControllingModuleChangedEventHandler(OnControllingModuleChanged), sender, module); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Remove then add keeps exactly one subscription when the same manager reports
                // several module changes.
                if (module.IsMultiRangeDisplay && _Controller.ControllingModule.MultiModuleManager != null)
                {
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged);
                    _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged += new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged);
                }
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
                // When the current unit can't give the module's minimum digits, units are tried in
                // Collection order starting after the current one until one does: with three units
                // and the current at index 1, the order is 2, 0, 1. If none fits, the loop ends
                // back on the starting unit after units.Length tries.
                if (_Controller.MinimumDigits > _Controller.Digits)
                {
                    PressureUnit[] units = PressureUnits.Collection;
                    int index = 0;
                    int i = 0;
                    for (; i < units.Length; i++)
                    {
                        if (units[i].Guid == _Controller.PressureUnit.Guid)
                        {
                            index = i;
                            break;
                        }
                    }
                    for (i = 0; i < units.Length; i++)
                    {
                        index++;
                        index %= units.Length;
                        _Controller.PressureUnit = units[index];
                        if (_Controller.MinimumDigits <= _Controller.Digits)
                            break;
                    }
                }
                // A target outside the new module's limits is replaced by Atmosphere for vacuum
                // type and by 0 otherwise; the replacement is not checked against the limits
                // again.
                if (_Controller.TargetPressure < _Controller.SetpointLower || _Controller.TargetPressure > _Controller.SetpointUpper)
                {
                    if (_Controller.PressureType == PressureType.Vaccum)
                    {
                        _Controller.SetTargetPressure(_Controller.Atmosphere);
                    }
                    else
                    {
                        _Controller.SetTargetPressure(0);
                    }
                }
            }
        }
        #endregion

        #region 程式模块发生改变
        /// <summary>
        /// 多量程模块量程改变时更新量程显示
        /// </summary>
        void MultiModuleManager_OnMultiRangeModuleRangeChanged()
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnMultiRangeModuleRangeChangedHandler(MultiModuleManager_OnMultiRangeModuleRangeChanged)); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // Only the range text is refreshed; step parameters and targetPoints are left
                // alone on a range change.
                btnPressureNavi.TextLeft = _Controller.ControllingModule.GetRangeText();
            }
        }
        #endregion

        #region 压力稳定改变
        /// <summary>
        /// 当压力改变后数值未稳定,压力显示为笼色Chocolate.当压力稳定时如果是步间时间则开启.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="stabled">资料是否稳定中</param>
        void _Controller_OnPressureStabledChanged(Controller sender, bool stabled)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnPressureStabledChangedEventHandler(_Controller_OnPressureStabledChanged), sender, stabled); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // In auto mode the dwell timer runs only while pressure is stable and the run is not
                // paused. It starts when stability is reached and stops when stability is lost, so
                // each point's StepTime is counted from stabilisation. Losing stability discards the
                // time already counted.
                if (stabled)
                {
                    // Beeps on each change to stable, whether or not a run is active.
                    BradaTia.Advantech.ISusi.Beep();
                    if (stepParameters.RunMode == runMode.A && timer != null && !pauseFlag)
                    {
                        timer.Enabled = true;
                    }
                }
                else
                {
                    if (stepParameters.RunMode == runMode.A && timer != null)
                    {
                        timer.Enabled = false;
                    }
                }
                lblPressure.ForeColor = stabled ? Color.DarkGreen : Color.Chocolate;
            }
        }
        #endregion

        #region 目标压力改变
        /// <summary>
        /// 当目标压力改变时
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="value">目标压力值</param>
        void _Controller_OnTargetPressureChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnTargetPressureChangedEventHandler(_Controller_OnTargetPressureChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // The unit name is read from the controller when formatting, so the text always
                // pairs the target with the current unit.
                btnPressureNavi.TextRight = String.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
            }
        }
        #endregion

        #region 压力单位改变
        /// <summary>
        /// 当压力单位改变时
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="value">压力单位</param>
        void _Controller_OnPressureUnitChanged(Controller sender, PressureUnit value)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnPressureUnitChangedEventHandler(_Controller_OnPressureUnitChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                //控制的压力范围内压力值

                btnPressureNavi.TextLeft = String.Format("({0} ~ {1}){2}", _Controller.LowerT, _Controller.UpperT, _Controller.PressureUnitName);
                //目标压力
                btnPressureNavi.TextRight = String.Format("{0:F" + _Controller.Decimals + "} {1}", _Controller.TargetPressure, _Controller.PressureUnitName);
                //显示当前压力控制器的压力单位
                lblPressureUnit.Text = _Controller.PressureUnitName;
                // Each value is converted from stepParameters.PressureUnit, the unit it is still
                // held in, to the controller's new unit, e.g. StepSize 0.5 MPa becomes 500 kPa;
                // PressureUnit is updated only after the range label, since converting after it
                // would turn into a conversion from the new unit to itself.
                stepParameters.StepSize = (float)PressureUnits.Convert(stepParameters.StepSize, stepParameters.PressureUnit, _Controller.PressureUnit);
                stepParameters.StartPoint = (float)PressureUnits.Convert(stepParameters.StartPoint, stepParameters.PressureUnit, _Controller.PressureUnit);
                stepParameters.EndPoint = (float)PressureUnits.Convert(stepParameters.EndPoint, stepParameters.PressureUnit, _Controller.PressureUnit);
                List<float> lstTemp = new List<float>();
                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
                {
                    lstTemp.Add((float)PressureUnits.Convert(stepParameters.ListPointValue[i], stepParameters.PressureUnit, _Controller.PressureUnit));
                }
                stepParameters.ListPointValue = null;
                stepParameters.ListPointValue = lstTemp;
                // Custom mode has no start and end to show, so the range label is blanked.
                lbstepRange.Text = stepParameters.StepMode == stepMode.custom ? "" : string.Format("{0:F" + _Controller.Decimals + "} ~ {1:F" + _Controller.Decimals + "}", stepParameters.StartPoint, stepParameters.EndPoint);
                stepParameters.PressureUnit = _Controller.PressureUnit;
                // Points are rebuilt in the new unit; targetIndex is not changed by the rebuild,
                // so a run in progress keeps its position number in the new list.
                CalculatePoints();
            }
        }
        #endregion

        #region 实际压力值改变
        /// <summary>
        /// 当实际压力值改变时
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="value">压力值</param>
        void _Controller_OnPressureValueChanged(Controller sender, float value)
        {
            if (this.InvokeRequired)
            {
                try { this.Invoke(new OnPressureValueChangedEventHandler(_Controller_OnPressureValueChanged), sender, value); }
                catch (InvalidOperationException) { }
            }
            else
            {
                // PressureT is the controller's own formatted reading; the value argument is not
                // read.
                lblPressure.Text = _Controller.PressureT;
            }
        }
        #endregion

        #region 压力控制器Data输出
        /// <summary>
        /// 显示压力矩形内左侧压力值(设定模式),右侧压力目标值触发事件;左侧压力值用于选定/关闭压力控制器模块
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void ucDualButton1_OnLeftClick(object sender, EventArgs e)
        {
            // The left half of the dual button opens the unit dialog and the right half the
            // setpoint dialog, each by calling that click handler directly.
            lblPressureUnit_Click(lblPressureUnit, new EventArgs());
        }
        private void ucDualButton1_OnRightClick(object sender, EventArgs e)
        {
            lblPressure_Click(lblPressure, new EventArgs());
        }
        #endregion

        #region 压力控制器Data輸出
        /// <summary>
        /// 选择压力单位并保存到控制器配置
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void lblPressureUnit_Click(object sender, EventArgs e)
        {
            // The dialog gets the larger magnitude of URV and LRV: URV 60 and LRV -0.1 give 60.
            double absoluteMax = Math.Abs(BradaTia.Instrument.Controllers.Controller.Entity.URV) > Math.Abs(BradaTia.Instrument.Controllers.Controller.Entity.LRV) ? Math.Abs(BradaTia.Instrument.Controllers.Controller.Entity.URV) : Math.Abs(BradaTia.Instrument.Controllers.Controller.Entity.LRV);
            PressureUnitsBox pub = new PressureUnitsBox(BradaTia.Instrument.Controllers.Controller.Entity.PressureUnit, absoluteMax, BradaTia.Instrument.Controllers.Controller.Entity.Digits);
            pub.SelectedUnit = _Controller.PressureUnit;
            if (pub.ShowDialog() == DialogResult.OK)
            {
                // The chosen unit's Guid is written to Profile\Controller.config under the startup
                // path, section Pressure, key UnitID, before the controller switches to it.
                BradaTia.Profile.iProfile iProfile = new BradaTia.Profile.iProfile(string.Format("{0}\\Profile\\Controller.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath));
                iProfile.SetValue("Pressure", "UnitID", pub.SelectedUnit.Guid);
                _Controller.PressureUnit = pub.SelectedUnit;
            }
            // Disposed on both outcomes; Refresh repaints the screen after the dialog closes.
            pub.Dispose();
            this.Refresh();
        }

        /// <summary>
        /// 输入目标压力并开始控制.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void lblPressure_Click(object sender, EventArgs e)
        {
            INumericBox inb = new INumericBox();
            // The box opens at 0 with bounds rounded to the controller's decimals: limits -0.1234
            // and 60.00001 with Decimals 2 give -0.12 and 60.
            inb.Value = 0;
            inb.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            inb.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            inb.Title = string.Format("Setpoint ({0:0.####} ~ {1:0.####}){2}", inb.Lower, inb.Upper, _Controller.PressureUnit);
            if (inb.ShowDialog() == DialogResult.OK)
            {
                float val = (float)inb.Value;
                // && short-circuits, so SetControl is sent only after the setpoint is accepted,
                // and either failure gives the error beep; this sets one setpoint outside any step
                // run.
                bool cmd = _Controller.SetTargetPressure(val) && _Controller.SetControl();
                if (!cmd)
                {
                    BradaTia.Advantech.ISusi.BeepError();
                }
            }
            inb.Dispose();
            this.Refresh();
        }
        #endregion

        #region 退出按鍵
        /// <summary>
        /// 压力控制器通过退出按钮退出.
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void ExitButton_Click_1(object sender, EventArgs e)
        {
            string question = Manager.GetString("Dalrafen_Apps_AutoStep_Quit");
            // The question is asked only while the controller is controlling or a timer exists (an
            // auto run, running or paused); otherwise the screen closes at once, and Cancel keeps
            // it open.
            if (!(_Controller.Status == ControlStatus.Control || timer != null) || IMessageBox.Show(question, Manager.GetString("Dalrafen_Apps_AutoStep_AppName"), System.Windows.Forms.MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.Cancel)
            {
                // Stop asks the controller to measure and resets the run state before DialogResult
                // is set, which closes a form shown with ShowDialog.
                Stop();
                this.DialogResult = DialogResult.Cancel;
            }
        }
        #endregion

        #region 初始化设置值
        /// <summary>
        /// autostep设置完成,开始初始化一系列的设置值
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void AppSetupButton_Click(object sender, EventArgs e)
        {
            #region 调用autostep设置
            AutoStepSetting autostep = new AutoStepSetting();
            // After OK the current ListPointValue is serialised and saved under the same key built
            // in load, then targetPoints is rebuilt from stepParameters.
            if (autostep.ShowDialog() == DialogResult.OK)
            {
                string s = "";
                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
                {
                    s = s + stepParameters.ListPointValue[i].ToString();
                    if (i != stepParameters.ListPointValue.Count - 1)
                    {
                        s = s + ",";
                    }
                }
                stepParameters.ListPointText = s;
                stepParameters.Save(Enum.Parse(typeof(stepParameter_backUp), stepParameters.StepParameterBackUp.GetHashCode().ToString()).ToString());
                // CalculatePoints validates first, so invalid new settings show the error box and
                // keep the old targetPoints.
                CalculatePoints();
                // The two branches differ only in the range label: blank for custom, start ~ end
                // formatted with the controller's decimals otherwise.
                if (stepParameters.StepMode == stepMode.custom)
                {
                    lbstepRange.Text = "";
                    if (stepParameters.RunMode == runMode.A)
                    {
                        lbStepMode.Text = string.Format("{0} {1}s", Manager.GetString("Dalrafen_Apps_AutoStepSetting_Auto"), stepParameters.StepTime);
                    }
                    else
                    {
                        lbStepMode.Text = Manager.GetString("Dalrafen_Apps_AutoStepSetting_Mannual");
                    }
                    lbLoop.Visible = lbLoopCount.Visible = (stepParameters.RunMode == runMode.A && (stepParameters.RepeatInfinite || stepParameters.Repeats > 1));
                    // The setup button is disabled from Start until setDefalt, and loopCount only
                    // rises inside a run, so the value shown here is 0.
                    lbLoopCount.Text = loopCount.ToString();
                }
                else
                {
                    lbstepRange.Text = string.Format("{0:F" + _Controller.Decimals + "} ~ {1:F" + _Controller.Decimals + "}", stepParameters.StartPoint, stepParameters.EndPoint);
                    if (stepParameters.RunMode == runMode.A)
                    {
                        lbStepMode.Text = string.Format("{0} {1}s", Manager.GetString("Dalrafen_Apps_AutoStepSetting_Auto"), stepParameters.StepTime);
                    }
                    else
                    {
                        lbStepMode.Text = Manager.GetString("Dalrafen_Apps_AutoStepSetting_Mannual");
                    }
                    lbLoop.Visible = lbLoopCount.Visible = (stepParameters.RunMode == runMode.A && (stepParameters.RepeatInfinite || stepParameters.Repeats > 1));
                    lbLoopCount.Text = loopCount.ToString();
                }
            }
            autostep.Dispose();

            #endregion
        }
        #endregion

        #region 停止按鍵(执行)
        /// <summary>
        /// 停止控制ATM,退出自动操作
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // entryFlag blocks a second Stop or Start click while the confirmation box is open or
            // the handler is running; both exit paths here clear it.
            if (!entryFlag)
            {
                entryFlag = true;
                string tip = Manager.GetString("Dalrafen_Apps_AutoStep_StopControl");
                if (IMessageBox.Show(tip, Manager.GetString("Dalrafen_Apps_AutoStep_AppName"), System.Windows.Forms.MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    entryFlag = false;
                    return;
                }

                Stop();
                entryFlag = false;
            }
        }
        #endregion

        #region AutoStep参数验证(执行)
        /// <summary>
        /// autostep参数验证 初始化加载autostep参数列表和ATM设定,完成下入执行动作
        /// </summary> 
        private bool IsParametersValid()
        {
            // isinvalid true means invalid; the limit checks run only when the shape check passed,
            // so the list indexing below never meets fewer than two points.
            bool isinvalid;
            if (stepParameters.StepMode == stepMode.custom)
            {
                // Custom needs at least two points; the other modes need a positive step and
                // distinct ends, so start 10 with end 10 fails.
                isinvalid = stepParameters.ListPointValue.Count < 2;
            }
            else
            {
                isinvalid = stepParameters.StepSize <= 0 || stepParameters.StartPoint == stepParameters.EndPoint;
            }
            // Drives other than NumberGauge must keep both ends of a valid list or range inside the
            // setpoint limits (an empty list has no ends).
            if (!isinvalid && _Controller.Driving != Drivings.NumberGauge)
            {
                if (stepParameters.StepMode == stepMode.custom)
                {
                    // Only the first and last custom points are compared with the limits; points
                    // between them are not checked.
                    isinvalid |= (stepParameters.ListPointValue[0] > _Controller.SetpointUpper) || (stepParameters.ListPointValue[0] < _Controller.SetpointLower) || (stepParameters.ListPointValue[stepParameters.ListPointValue.Count - 1] > _Controller.SetpointUpper) || (stepParameters.ListPointValue[stepParameters.ListPointValue.Count - 1] < _Controller.SetpointLower);
                }
                else
                {
                    isinvalid |= (stepParameters.StartPoint > _Controller.SetpointUpper) || (stepParameters.StartPoint < _Controller.SetpointLower) || (stepParameters.EndPoint > _Controller.SetpointUpper) || (stepParameters.EndPoint < _Controller.SetpointLower);
                }
            }
            else if (!isinvalid)
            {
                // For NumberGauge, an end below SetpointLower still passes when it equals num
                // exactly: 0 for non-vacuum types, or 100 kPa in the controller's unit rounded to
                // its decimals for vacuum (100.00 in kPa with 2 decimals, 0.1 in MPa). Ends above
                // SetpointUpper always fail.
                float num = 0f;
                if (_Controller.PressureType == PressureType.Vaccum)
                {
                    num = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    num = (float)Math.Round(num, _Controller.Decimals);
                }
                if (stepParameters.StepMode == stepMode.custom)
                {
                    isinvalid |= (stepParameters.ListPointValue[0] > _Controller.SetpointUpper) || (stepParameters.ListPointValue[stepParameters.ListPointValue.Count - 1] > _Controller.SetpointUpper);

                    isinvalid |= (stepParameters.ListPointValue[0] < _Controller.SetpointLower && stepParameters.ListPointValue[0] != num);
                    isinvalid |= (stepParameters.ListPointValue[stepParameters.ListPointValue.Count - 1] < _Controller.SetpointLower && stepParameters.ListPointValue[stepParameters.ListPointValue.Count - 1] != num);
                }
                else
                {
                    isinvalid |= (stepParameters.StartPoint > _Controller.SetpointUpper) || (stepParameters.EndPoint > _Controller.SetpointUpper);

                    isinvalid |= (stepParameters.StartPoint < _Controller.SetpointLower && stepParameters.StartPoint != num);
                    isinvalid |= (stepParameters.EndPoint < _Controller.SetpointLower && stepParameters.EndPoint != num);
                }
            }
            if (isinvalid)
            {
                // The box appears on every failed check, including calls from CalculatePoints at
                // load, after setup and after a unit change.
                IMessageBox.Show(Manager.GetString("Dalrafen_Apps_AutoStep_ParameterError"), Manager.GetString("Dalrafen_Apps_AutoStep_AppName"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        #endregion

        #region 上次压力点(执行动作)
        /// <summary>
        /// 模式下进行上一次压力点
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void btnLast_Click(object sender, EventArgs e)
        {
            // Only manual runs use Previous; targetIndex points one past the point being
            // controlled, so going back two and letting ControlOnce add one lands on the previous
            // point.
            if (stepParameters.RunMode == runMode.M)
            {
                //使用targetIndex表示当前压力点,targetIndex回退2个
                if (targetIndex > 1 && targetIndex <= targetPoints.Count)
                {
                    // One-way example with a, b, c: after a and b targetIndex is 2, it becomes 0,
                    // a is sent and targetIndex ends at 1, which disables Previous.
                    targetIndex -= 2;
                    ControlOnce(targetPoints[targetIndex]);
                }
                else if (targetIndex > targetPoints.Count && targetIndex < 2 * targetPoints.Count)
                {
                    // On the return leg the index maps through the same formula as timer_Tick:
                    // with three points, after c then b (targetIndex 4) it becomes 2, the formula
                    // gives index 2, so c is sent again and targetIndex becomes 3.
                    targetIndex -= 2;
                    ControlOnce(targetPoints[targetPoints.Count - 1 - (targetIndex - targetPoints.Count + 1)]);
                }

                if (targetIndex <= 1)
                {
                    btnLast.Enabled = false;
                }
                // Stepping back from the last point undoes the Finish label, so the next Start
                // click steps forward instead of stopping.
                if (btnStart.LocalizableTextKeyword == "Dalrafen_Apps_AutoStep_Finish")
                {
                    btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Next";
                    this.btnStart.Refresh();
                }
            }
        }
        #endregion

        #region ATM启动执行按键(执行动作)
        /// <summary>
        /// 开始压力控制,运行程序
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void btnStartControl_Click(object sender, EventArgs e)
        {
            if (!entryFlag)
            {
                // Validated before entryFlag is set, so returning on an error leaves the flag
                // clear.
                if (!IsParametersValid())
                {
                    return; //参数不合法
                }
                entryFlag = true;
                //运行中设置按钮失效

                btnStop.Visible = true;

                // The setup button stays disabled until setDefalt, including while paused, so
                // parameters can't be edited mid-run.
                AppSetupButton.Enabled = false;
                // A non-null timer means an auto run already exists, so the click toggles pause;
                // manual runs never create a timer and always take the else branch.
                if (timer != null)
                {
                    if (pauseFlag)
                    {
                        // Resume re-sends the held TargetPressure and control; || short-circuits,
                        // so SetControl is skipped when the setpoint is refused.
                        if (!_Controller.SetTargetPressure(_Controller.TargetPressure) || !_Controller.SetControl())
                        {
                            BradaTia.Advantech.ISusi.BeepError();
                            // A failed resume ends the run without Stop, so no measure command is
                            // sent; setDefalt clears entryFlag.
                            setDefalt();
                            return;
                        }
                        // Already stable at the held point, no stabled event comes: the dwell
                        // restarts now.
                        timer.Enabled = _Controller.IsStabled;
                    }
                    else
                    {
                        // Pausing sends measure and stops the dwell; targetIndex is kept, so
                        // resume continues at the same point.
                        MeasureOnce(0);
                        if (timer != null && stepParameters.RunMode == runMode.A)
                            timer.Enabled = false;
                    }
                    // pauseFlag holds the state before the click: false (running) relabels to
                    // Continue, true (paused) relabels to Pause, then it flips.
                    btnStart.LocalizableTextKeyword = pauseFlag ? "Dalrafen_Apps_AutoStep_Pause" : "Dalrafen_Apps_AutoStep_Continue";
                    this.btnStart.Refresh();
                    pauseFlag = !pauseFlag;
                }
                else
                {
                    // With nothing to step through, the error box is shown and setDefalt restores
                    // the idle buttons and clears entryFlag.
                    if (targetPoints.Count == 0)
                    {
                        IMessageBox.Show("TargetPoin ==0", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        setDefalt();
                        return;
                    }
                    if (stepParameters.RunMode == runMode.A)
                    {
                        timer = new System.Windows.Forms.Timer();
                        // Interval is in milliseconds, so StepTime 2.5 gives 2500, and the Timer
                        // rejects values below 1; the first point is sent on the first Tick, not
                        // at the click.
                        timer.Interval = (int)(stepParameters.StepTime * 1000);//设定间隔时间转换成毫秒,設定步間時間
                        timer.Tick += new EventHandler(timer_Tick);
                        timer.Enabled = true;
                        // A new auto run starts at the first point with the loop count shown as 0.
                        targetIndex = 0;
                        loopCount = 0;
                        lbLoopCount.Text = loopCount.ToString();
                        btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Pause";
                        this.btnStart.Refresh();
                    }
                    else
                    {
                        // In manual mode each Start click sends one point through timer_Tick;
                        // Previous appears on the first click and is enabled from the second point
                        // on (targetIndex 2).
                        if (!btnLast.Visible) btnLast.Visible = true;
                        if (targetIndex == 0)
                        {
                            btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Next";
                            this.btnStart.Refresh();
                        }
                        // timer is null in manual mode, so timer_Tick's timer steps and
                        // UpdateTimer calls are skipped.
                        timer_Tick(btnStart, new EventArgs());
                        if (targetIndex > 1 && !btnLast.Enabled)
                        {
                            btnLast.Enabled = true;
                            btnLast.Active = false;
                        }
                    }
                }
                // Cleared on every path that reaches here; the early returns clear it through
                // setDefalt.
                entryFlag = false;
            }
        }
        #endregion

        #region ATM启动执行时间操作
        /// <summary>
        /// Autostep运行触发时间
        /// </summary> 
        /// <param name="sender">触发事件者</param>
        /// <param name="e">事件附带参数</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            #region timer.Enabled
            if (timer != null)
            {
                // The timer is stopped while this tick works so ticks can't pile up; ControlOnce
                // or the stabled event turns it back on.
                timer.Enabled = false;
            }
            if (stepParameters.RunMode == runMode.A)
            {
                // Auto mode sends measure between points and holds the UI thread about 200 ms in
                // all, 100 before the command and 100 after it.
                MeasureOnce(100);
            }
            #endregion

            #region stepParameters.TravelMode == travelMode.oneway
            if (stepParameters.TravelMode == travelMode.oneway)
            {
                #region 单程
                if (stepParameters.RunMode == runMode.A)
                {
                    // UpdateTimer compares targetIndex before ControlOnce raises it, so the point
                    // at index Count-1, the last one, gets MaxStepTime as its dwell.
                    UpdateTimer(targetPoints.Count - 1, stepParameters.MaxStepTime);
                }
                //递增达到结束值
                if (targetIndex < targetPoints.Count)
                {
                    // Manual example with a, b, c: three clicks send a, b, c; after the third,
                    // targetIndex equals 3 and the button reads Finish, and a fourth click reaches
                    // Stop.
                    ControlOnce(targetPoints[targetIndex]);
                }
                else  //测试达最大档位
                {
                    if (stepParameters.RunMode == runMode.A)
                    {
                        // Repeats 3 stops after the third full pass; with RepeatInfinite set the
                        // count only grows.
                        loopCount++;
                        lbLoopCount.Text = loopCount.ToString();

                        if (!stepParameters.RepeatInfinite && loopCount >= stepParameters.Repeats)//循环压力直到按下“结束”按钮 或步骤运行指定的次数后停止
                        {
                            Stop();
                            return;
                        }

                        //重新循环
                        targetIndex = 0;
                        if (stepParameters.RunMode == runMode.A)
                        {
                            // Back at the first point, the interval returns from MaxStepTime to
                            // StepTime.
                            UpdateTimer(0, stepParameters.StepTime);
                        }
                        ControlOnce(targetPoints[targetIndex]);
                    }
                    else
                    {
                        Stop();
                    }
                }
                if (targetIndex == targetPoints.Count && stepParameters.RunMode == runMode.M)
                {
                    btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Finish";
                    this.btnStart.Refresh();
                }
                #endregion
            }
            #endregion
            #region stepParameters.TravelMode == travelMode.twoway
            else//双程
            {
                //递增达到结束值

                if (targetIndex < targetPoints.Count)
                {
                    // Two-way runs up through indices 0 to Count-1, then back down without
                    // repeating the peak: a, b, c gives a, b, c, b, a, which is 2·Count-1 sends.
                    if (stepParameters.RunMode == runMode.A)
                    {
                        UpdateTimer(targetPoints.Count - 1, stepParameters.MaxStepTime);
                    }
                    ControlOnce(targetPoints[targetIndex]);
                }//递减达到起始值
                else if (targetIndex < 2 * targetPoints.Count - 1)
                {
                    if (stepParameters.RunMode == runMode.A)
                    {
                        // The first return point (targetIndex equal to Count) restores StepTime
                        // after the peak's MaxStepTime dwell.
                        UpdateTimer(targetPoints.Count, stepParameters.StepTime);
                    }
                    // Maps the return-leg index onto the list: with three points, targetIndex 3
                    // gives 3-1-1 = 1 (b) and 4 gives 0 (a).
                    ControlOnce(targetPoints[targetPoints.Count - 1 - (targetIndex - targetPoints.Count + 1)]);

                }
                else  //测试达最大档位
                {
                    if (stepParameters.RunMode == runMode.A)
                    {
                        loopCount++;
                        lbLoopCount.Text = loopCount.ToString();
                        if (!stepParameters.RepeatInfinite && loopCount >= stepParameters.Repeats)//循环压力直到按下“结束”按钮 或步骤运行指定的次数后停止
                        {
                            Stop();
                            return;
                        }

                        targetIndex = 0;
                        // A new two-way pass starts without an UpdateTimer call; the interval was
                        // already set back to StepTime at the first return point.
                        ControlOnce(targetPoints[targetIndex]);
                    }
                    else
                    {
                        Stop();
                    }
                }
                // Finish appears once the last return point has been sent (targetIndex 2·Count-1);
                // the next click reaches Stop.
                if (targetIndex == 2 * targetPoints.Count - 1 && stepParameters.RunMode == runMode.M)
                {
                    btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Finish";
                    this.btnStart.Refresh();
                }
            }
            #endregion
        }

        /// <summary>
        /// Needs a non-null timer, so it is only called in auto mode. The restart is brief:
        /// ControlOnce sets the timer again right after, so only the new Interval carries over to
        /// the next dwell.
        /// </summary>
        private void UpdateTimer(int targetPoints_count, float pointStepTime)
        {
            // The caller passes the index of the point that needs a new dwell, so the interval
            // changes only on the one tick that reaches that point.
            if (targetIndex == targetPoints_count)
            {
                timer.Enabled = false;
                timer.Interval = (int)(pointStepTime * 1000);
                timer.Enabled = true;
            }
        }
        #endregion

        #region 执行压力控制


        /// <summary>
        /// 执行控制指定压力
        /// </summary> 
        /// <param name="TargetPressure">目标压力</param>
        /// <returns>true 正常</returns>
        private bool ControlOnce(float TargetPressure)
        {
            bool ret = true;
            #region 执行压力控制并作出每次压力控制,时间间隔的压力控制处理
            // A refused setpoint or control command gives the error beep and false, but no caller
            // here reads the result.
            bool cmd = _Controller.SetTargetPressure(TargetPressure) && _Controller.SetControl();
            if (!cmd)
            {
                BradaTia.Advantech.ISusi.BeepError();
                ret = false;
            }

            #endregion
            // targetIndex advances even after a failure, so the sequence moves past a refused
            // point.
            targetIndex++;
            // The dwell waits for the stabled event for the new setpoint. A point the pressure
            // already stands at, stable, gives no such event: its dwell starts now (a stale stable
            // flag is put right by the unstable event that follows).
            if (stepParameters.RunMode == runMode.A && timer != null)
            {
                timer.Enabled = _Controller.IsStabled;
            }
            return ret;
        }
        #endregion

        #region 测量退出
        /// <summary>
        /// 测量操作退出
        /// </summary>        
        /// <returns>执行状态 true 正常</returns>
        private bool MeasureOnce(int time)
        {
            bool ret = true;
            // Both sleeps block the calling UI thread: 100 ms always before the command, then time
            // ms after it.
            Thread.Sleep(100);
            if (!_Controller.SetMeasure())
            {
                BradaTia.Advantech.ISusi.BeepError();
                ret = false;
            }
            Thread.Sleep(time);
            return ret;
        }
        #endregion

        #region 停止ATM测试
        /// <summary>
        /// 停止ATM
        /// </summary>
        private void Stop()
        {
            // Measure is sent before the run state is cleared.
            MeasureOnce(0);
            setDefalt();
        }

        private void setDefalt()
        {
            if (timer != null)
            {
                // Disposing and nulling the timer marks the auto run as over: Exit, the stabled
                // handler, the exception handler and the Start click all test timer for null.
                timer.Dispose();
                timer = null;
            }
            // After this reset the next Start begins at the first point, with the Start label,
            // hidden Stop and Previous, and the setup button enabled again.
            targetIndex = 0;
            loopCount = 0;
            pauseFlag = false;
            entryFlag = false;
            btnStart.LocalizableTextKeyword = "Dalrafen_Apps_AutoStep_Start";
            this.btnStart.Refresh();
            btnStop.Visible = false;
            btnLast.Visible = false;
            btnLast.Enabled = false;
            //执行模式(manually, automatically)
            if (stepParameters.RunMode == runMode.A)
            {
                lbStepMode.Text = string.Format("{0} {1}s", Manager.GetString("Dalrafen_Apps_AutoStepSetting_Auto"), stepParameters.StepTime);
            }
            else
            {
                lbStepMode.Text = Manager.GetString("Dalrafen_Apps_AutoStepSetting_Mannual");
            }
            AppSetupButton.Enabled = true;
            //自动模式显示运行次数
            lbLoop.Visible = lbLoopCount.Visible = (stepParameters.RunMode == runMode.A && (stepParameters.RepeatInfinite || stepParameters.Repeats > 1));
        }
        #endregion

        #region 控制参数验证
        /// <summary>
        /// 按控制器精度和压力类型调整步进参数并更新范围显示
        /// </summary>
        private void UpdateRange()
        {
            //按控制器小数位数取整
            stepParameters.StartPoint = (float)Math.Round(stepParameters.StartPoint, _Controller.Decimals);//起始压力
            // All three values are rounded to the controller's decimals, so 12.346 with Decimals 2
            // becomes 12.35.
            stepParameters.EndPoint = (float)Math.Round(stepParameters.EndPoint, _Controller.Decimals);//结束压力
            stepParameters.StepSize = (float)Math.Round(stepParameters.StepSize, _Controller.Decimals);//压力步间值
            //如果控制器的压力类型和步骤步进里的压力类型不一样
            //表压<->(表压-大气压)
            if (stepParameters.PressureType != _Controller.PressureType)
            {
                // Parameters saved under one pressure type are shifted by Atmosphere when the
                // controller uses the other; a 0 gauge point becomes 101.3 if Atmosphere is 101.3.
                // Start, end and every custom point move.
                float shift = _Controller.PressureType == PressureType.Vaccum ? _Controller.Atmosphere : -_Controller.Atmosphere;
                //表压->[(表压-大气压)真空压力], [(表压-大气压)真空压力]->表压
                stepParameters.StartPoint += shift;
                stepParameters.EndPoint += shift;
                //调整后的参数有效性
                if (stepParameters.StartPoint < _Controller.SetpointLower) stepParameters.StartPoint = _Controller.SetpointLower;
                else if (stepParameters.StartPoint > _Controller.SetpointUpper) stepParameters.StartPoint = _Controller.SetpointUpper;
                // After the shift each end is clamped into the setpoint limits: with limits 0 to
                // 100, a shifted end of 110 becomes 100. StepSize is a gap between points and gets
                // no shift.
                if (stepParameters.EndPoint < _Controller.SetpointLower) stepParameters.EndPoint = _Controller.SetpointLower;
                else if (stepParameters.EndPoint > _Controller.SetpointUpper) stepParameters.EndPoint = _Controller.SetpointUpper;

                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)
                {
                    float point = stepParameters.ListPointValue[i] + shift;
                    if (point < _Controller.SetpointLower)
                    {
                        point = _Controller.SetpointLower;
                    }
                    else if (point > _Controller.SetpointUpper)
                    {
                        point = _Controller.SetpointUpper;
                    }//else无需调整
                    stepParameters.ListPointValue[i] = point;
                }

                // Recording the controller's type means the shift is not applied again while the
                // types match.
                stepParameters.PressureType = _Controller.PressureType;
            }

            if (stepParameters.StepMode == stepMode.custom)
            {
                lbstepRange.Text = "";
            }
            else
            {
                lbstepRange.Text = string.Format("{0:F" + _Controller.Decimals + "} ~ {1:F" + _Controller.Decimals + "}", stepParameters.StartPoint, stepParameters.EndPoint);
            }
        }
        #endregion

        #region 传统模式压力值与压力步间看上限与下限判断
        /// <summary>
        /// 压力步间进以及范围计算
        /// </summary>
        private void CalculatePoints()
        {
            // Invalid parameters leave targetPoints as it was; the error box comes from
            // IsParametersValid.
            if (!IsParametersValid())
            {
                return;
            }
            targetPoints.Clear();
            //使用List添加压力点
            if (stepMode.custom == stepParameters.StepMode)//自定义步进压力显示
            {
                for (int i = 0; i < stepParameters.ListPointValue.Count; i++)//step压力值赋值
                {
                    float point = stepParameters.ListPointValue[i];
                    targetPoints.Add(point);
                }
            }
            else//按步进值计算压力点
            {
                // sp and ep are the smaller and larger ends; rising runs build up from sp and
                // falling runs down from ep, so the list starts at StartPoint either way.
                float sp = Math.Min(stepParameters.EndPoint, stepParameters.StartPoint);
                float ep = Math.Max(stepParameters.EndPoint, stepParameters.StartPoint);

                // Unit example: start 0, end 10, step 3 adds 0, 3, 6, 9, then appends 10 because
                // the loop stopped short of it.
                if (stepParameters.EndPoint > stepParameters.StartPoint) // 往上一直加到结束值
                {
                    for (float point = sp; point <= ep; point += stepParameters.StepSize)
                    {

                        targetPoints.Add(point);
                        // Point mode stops after StepNum - 1 stepped points and lets the end be
                        // appended, so StepNum 5 over 0 to 60 gives 0, 15, 30, 45 plus 60.
                        if (stepParameters.StepMode == stepMode.point && targetPoints.Count == stepParameters.StepNum - 1) break;
                    }
                    // The end is appended unless a stepped point equals it exactly; a step of 15
                    // over 0 to 60 in unit mode already holds 60 and adds nothing.
                    if (!targetPoints.Contains(ep))//不包含当前结束值就加入此步进
                    {
                        targetPoints.Add(ep);
                    }
                }

                else // 往下一直减到起始值
                {
                    // Falling example: start 60, end 0, step 15 gives 60, 45, 30, 15, 0, and 0 is
                    // already present so nothing is appended.
                    for (float point = ep; point >= sp; point -= stepParameters.StepSize)
                    {
                        targetPoints.Add(point);
                        if (stepParameters.StepMode == stepMode.point && targetPoints.Count == stepParameters.StepNum - 1) break;
                    }
                    if (!targetPoints.Contains(sp))//不包含当前结束值就加入此步进
                    {
                        targetPoints.Add(sp);
                    }
                }

            }
        }
        #endregion
        #endregion

    }
}
