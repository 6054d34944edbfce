/*
 * Lets the user edit the automatic-stepping settings held in the shared StepParameter.Entity,
 * checking them against the setpoint limits of Controller.Entity. The constructor copies the
 * stored values into the mode fields and into the Tags of the value buttons. Click handlers open
 * numeric pads that rewrite those Tags and fields and move the highlight between mode buttons. The
 * Done button validates the values and calls parameterSave, which writes them back and sets
 * DialogResult to OK; Close only sets Cancel. Custom points, and the per-mode step values
 * remembered by btnStepRate_Click, are written straight into stepParameters, so Cancel does not
 * undo those changes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using BradaTia.Windows.Forms;
using BradaTia.Resources;
using BradaTia.Advantech;
using BradaTia.Instrument.Controllers;

namespace Dalrafen.Apps.AutoStep
{
    #region AutoStepSetting
    public partial class AutoStepSetting : Form
    {
        #region Field

        /// <summary>
        /// 重複次數
        /// </summary>
        int repeats = 1;

        /// <summary>
        /// 重複是否無限
        /// </summary>
        bool repeatInfinite = false;

        /// <summary>
        /// 功能類別
        /// </summary>
        runMode runMode;

        /// <summary>
        /// 功能類別
        /// </summary>
        stepMode stepMode;

        /// <summary>
        /// 功能類別
        /// </summary>
        travelMode travelMode;

        /// <summary>
        /// 多國語言Start
        /// </summary>
        string lbStart = Manager.GetString("Dalrafen_Apps_AutoStepSetting_lbStart");

        /// <summary>
        /// 多國語言End
        /// </summary>
        string lbEnd = Manager.GetString("Dalrafen_Apps_AutoStepSetting_lbEnd");

        /// <summary>
        /// 步階單位
        /// </summary>
        string btnRateUnit = null;

        /// <summary>
        /// 控制器
        /// </summary>
        Controller _Controller = Controller.Entity;

        /// <summary>
        /// 自動步階參數
        /// </summary>
        StepParameter stepParameters = StepParameter.Entity;

        /// <summary>
        /// Point buttons built at run time inside btnCustomStepPoint by
        /// stepParameters_OnSetPointDisplay; the list owns them and they are disposed before each
        /// rebuild.
        /// </summary>
        List<ucButton> listPointButton = new List<ucButton>();

        /// <summary>
        /// Layout of the point buttons, in pixels inside btnCustomStepPoint: the first sits at (5,
        /// 5), each is 91 by 40, and rowNum buttons fill a row.
        /// </summary>
        int locationX = 5;
        int locationY = 5;
        int width = 91;
        int height = 40;
        int rowNum = 6;
        #endregion

        #region Method
        /// <summary>
        /// Dalrafen_Apps_AutoStepSetting_AutoStepSetting
        /// </summary>
        public AutoStepSetting()
        {
            // InitializeComponent has to run first, because parameterInitialize writes to the
            // controls it creates.
            InitializeComponent();
            parameterInitialize();
            // The shared parameters outlive this form, so the display handler is let go when it
            // closes.
            FormClosed += delegate { stepParameters.OnSetPointDisplay -= new OnSetPointDisplayEventHander(stepParameters_OnSetPointDisplay); };
        }

        /// <summary>
        /// 參數初始化
        /// </summary>
        private void parameterInitialize()
        {
            // The local mode fields stay the working copy; they reach stepParameters only when
            // parameterSave succeeds.
            runMode = stepParameters.RunMode;
            stepMode = stepParameters.StepMode;
            travelMode = stepParameters.TravelMode;
            repeats = stepParameters.Repeats;
            repeatInfinite = stepParameters.RepeatInfinite;
            btnCycleTimes.Text = string.Format("{0}", repeats);
            // Only Auto mode offers the infinite-repeat box, so Manual leaves it disabled.
            cbLoop.Enabled = runMode == runMode.A;
            cbLoop.Checked = repeatInfinite;
            // The repeat count can be edited only in Auto mode with a finite repeat count. For
            // example, Auto with the loop unchecked enables it, while Manual, or Auto with the
            // loop checked, disables it.
            btnCycleTimes.Enabled = runMode == runMode.M || repeatInfinite ? false : true;
            // Focused is used here as a highlight, marking which choice is active. Each choice
            // group sets one button true and the rest false.
            btnTravelSingle.Focused = travelMode == travelMode.oneway;
            btnTravelDouble.Focused = travelMode == travelMode.roundTrip;
            btnRunAtuto.Focused = runMode == runMode.A;
            btnRunMannual.Focused = runMode == runMode.M;
            // Both wait-time buttons apply only to Auto runs, so Manual disables them.
            this.btnMaxStepTime.Enabled = runMode == runMode.M ? false : true; ;
            this.btnStepTime.Enabled = runMode == runMode.M ? false : true; ;
            // Each step mode sets the unit text shown next to the step value, the caption of
            // lbStepSize and the highlighted mode button. isVisible then switches between the
            // range and step controls and the custom-point grid.
            switch (stepMode)
            {
                // Scale mode: the step value is a percentage of the start-to-end span.
                case stepMode.percent:
                    btnRateUnit = "%";
                    lbStepSize.Text = Manager.GetString("Dalrafen_Apps_AutoStepSetting_StepPercent");
                    btnStepPercent.Focused = true;
                    btnStepPoint.Focused = false;
                    btnStepUnitM.Focused = false;
                    Customization.Focused = false;
                    isVisible(false);
                    break;
                // Points mode: the step value is a count of points across the span.
                case stepMode.point:
                    btnRateUnit = Manager.GetString("Dalrafen_Apps_AutoStepSetting_PointNum");
                    lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepPoint";
                    lbStepSize.Refresh();
                    btnStepPercent.Focused = false;
                    btnStepPoint.Focused = true;
                    btnStepUnitM.Focused = false;
                    Customization.Focused = false;
                    isVisible(false);
                    break;
                // Engineering-unit mode: the step value is a pressure step in the controller's
                // unit.
                case stepMode.unit:
                    btnRateUnit = _Controller.PressureUnit.ToString();
                    // parameterSave stores the computed step as StepSize and the raw button value
                    // as StepRate. In unit mode these two are equal, so StepSize is copied back
                    // into StepRate before btnStepRate.Tag is filled from it below.
                    stepParameters.StepRate = stepParameters.StepSize;
                    lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbSzie";
                    lbStepSize.Refresh();
                    btnStepPercent.Focused = false;
                    btnStepPoint.Focused = false;
                    btnStepUnitM.Focused = true;
                    Customization.Focused = false;
                    isVisible(false);
                    break;
                // Custom mode uses the list of points in ListPointValue rather than a range and a
                // step, so the range and step controls are hidden.
                case stepMode.custom:
                    btnRateUnit = Manager.GetString("Dalrafen_Apps_AutoStepSetting_PointNum");
                    lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepPoint";
                    lbStepSize.Refresh();
                    btnStepPercent.Focused = false;
                    btnStepPoint.Focused = false;
                    btnStepUnitM.Focused = false;
                    Customization.Focused = true;
                    isVisible(true);
                    break;
                default:
                    break;
            }
            // These Tags hold the working values. parameterSave and the Done handler unbox them
            // with (float), so anything stored in them must be a boxed float. The three pressure
            // values are rounded to the controller's decimal places.
            btnStartPoint.Tag = (float)Math.Round(stepParameters.StartPoint, _Controller.Decimals);
            btnEndPoint.Tag = (float)Math.Round(stepParameters.EndPoint, _Controller.Decimals);
            btnStepRate.Tag = (float)Math.Round(stepParameters.StepRate, _Controller.Decimals);
            // The designer gives these Tags placeholder strings such as "1"; the stored values
            // replace them here.
            btnStepTime.Tag = stepParameters.StepTime;
            btnMaxStepTime.Tag = stepParameters.MaxStepTime;
            btnStartPoint.Text = string.Format("{0}", btnStartPoint.Tag);
            btnEndPoint.Text = string.Format("{0}", btnEndPoint.Tag);
            btnStepRate.Text = string.Format("{0}", btnStepRate.Tag);
            btnStepTime.Text = string.Format("{0}", btnStepTime.Tag);
            btnMaxStepTime.Text = string.Format("{0}", btnMaxStepTime.Tag);
            // The pressure unit name fills lbEndUnit, and the unit chosen by the step-mode switch
            // above fills lbRateUnit.
            lbEndUnit.Text = Controller.Entity.PressureUnitName;
            lbRateUnit.Text = string.Format(" {0}", btnRateUnit);
            // Removing before adding means the handler is attached once, even if this method runs
            // again. The constructor removes it again when the form closes.
            stepParameters.OnSetPointDisplay -= new OnSetPointDisplayEventHander(stepParameters_OnSetPointDisplay);
            stepParameters.OnSetPointDisplay += new OnSetPointDisplayEventHander(stepParameters_OnSetPointDisplay);
            // Every change to ListPointValue in this class is followed by assigning the list back
            // to itself. No code here calls stepParameters_OnSetPointDisplay directly, so keep
            // this step with any new change to the list.
            stepParameters.ListPointValue = stepParameters.ListPointValue;
        }



        /// <summary>
        /// 參數存
        /// </summary>
        private void parameterSave()
        {
            // The stored point count is the default. Only Points mode replaces it with the count
            // the user entered.
            int stepNum = stepParameters.StepNum;
            // The step size starts as the raw button value. This is what custom mode keeps,
            // because no case below matches it.
            float stepRate = (float)btnStepRate.Tag;
            switch (stepMode)
            {
                // The percentage becomes an absolute step. For example, start 0, end 200 and 10 %
                // give |0 - 200| * 10 / 100 = 20.
                case stepMode.percent:
                    stepRate = (float)Math.Abs((float)btnStartPoint.Tag - (float)btnEndPoint.Tag) * (float)btnStepRate.Tag / 100;
                    break;
                // A count of points gives count - 1 equal intervals. For example, 0 to 200 with 5
                // points gives 200 / 4 = 50. btnStepRate_Click limits the count to 2 through 100,
                // so the divisor is at least 1.
                case stepMode.point:
                    stepNum = int.Parse(btnStepRate.Tag.ToString());
                    stepRate = (float)Math.Abs((float)btnStartPoint.Tag - (float)btnEndPoint.Tag) / (int.Parse(btnStepRate.Tag.ToString()) - 1);
                    break;
                // In unit mode the entered value is already the step.
                case stepMode.unit:
                    stepRate = (float)btnStepRate.Tag;
                    break;
                default:
                    break;
            }
            // Rounding to the controller's decimals happens before the range check, so the check
            // sees the value that will be stored.
            stepRate = (float)Math.Round(stepRate, _Controller.Decimals);
            // In Scale, Points and Unit modes the step must be non-zero and no larger than the
            // start-to-end span. For example, 0 to 10 with a step of 12 is rejected. Custom mode
            // skips this check.
            bool isBool = !(stepRate == 0f || stepRate > (float)Math.Abs((float)btnStartPoint.Tag - (float)btnEndPoint.Tag)) || stepMode != stepMode.point && stepMode != stepMode.percent && stepMode != stepMode.unit;

            // On a failed check, btnStepRate turns red and nothing is stored. DialogResult stays
            // unset, so the form stays open for a correction.
            if (!isBool)
            {
                btnStepRate.ForeColor = Color.Red;
                ISusi.BeepError();
                return;
            }
            // Custom mode needs at least two points. Highlighting btnCustomStepPoint points the
            // user to the grid; pointvalue_Click removes the highlight once a second point is
            // added.
            isBool = stepParameters.ListPointValue.Count >= 2 || stepMode != stepMode.custom;
            if (!isBool)
            {
                btnCustomStepPoint.Focused = true;
                ISusi.BeepError();
                return;
            }
            // Values are written back only after every check passes, so a rejected Done leaves the
            // shared parameters as they were, apart from the changes written directly elsewhere in
            // this class.
            stepParameters.RunMode = runMode;
            stepParameters.StepMode = stepMode;
            stepParameters.TravelMode = travelMode;
            stepParameters.RepeatInfinite = repeatInfinite;
            stepParameters.Repeats = repeats;
            stepParameters.StepNum = stepNum;
            // StepSize receives the computed absolute step, and StepRate keeps what the user
            // typed. For example, in Scale mode with 0 to 200 and 10 %, StepSize is 20 and
            // StepRate is 10.
            stepParameters.StepSize = stepRate;
            // The float casts here assume every Tag has been replaced by a boxed float.
            // parameterInitialize does this for all of them before any save.
            stepParameters.StepRate = (float)btnStepRate.Tag;
            stepParameters.StartPoint = (float)btnStartPoint.Tag;
            stepParameters.EndPoint = (float)btnEndPoint.Tag;
            stepParameters.StepTime = (float)btnStepTime.Tag;
            stepParameters.MaxStepTime = (float)btnMaxStepTime.Tag;
            // Setting DialogResult is what ends a modal ShowDialog call and hands OK back to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 開始采樣點設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartPoint_Click(object sender, EventArgs e)
        {

            // The pad opens at 0 rather than at the current start value, and its bounds are the
            // controller's setpoint limits rounded to its decimal places.
            INumericBox numBox = new INumericBox();
            numBox.Value = 0;
            numBox.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            numBox.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            // The format string is built from Controller.Decimals. For example, 2 decimals gives
            // "{0:F2}", so the limits appear as 0.00 and 700.00.
            numBox.Title = string.Format("{3} ({0:F" + _Controller.Decimals + "} to {1:F" + _Controller.Decimals + "}) {2}", numBox.Lower, numBox.Upper, _Controller.PressureUnit, lbStart);

            // With dual-voltage driving, one extra value outside the normal limits is offered
            // alongside them. It is 100 kPa converted to the current unit for vacuum controllers
            // and 0 otherwise, and the pad receives it as "value|(lower,upper)". The Done handler
            // accepts the same value.
            if (_Controller.Driving == Drivings.DualVoltage)
            {
                float CompoundRange = 0;
                if (_Controller.PressureType == BradaTia.Pressure.PressureType.Vacuum)
                {
                    CompoundRange = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    CompoundRange = (float)Math.Round(CompoundRange, _Controller.Decimals);
                }
                numBox.CompoundRange = string.Format("{0:0.####}|({1:0.####},{2:0.####})", CompoundRange, numBox.Lower, numBox.Upper);
                numBox.Title = string.Format("{4} ({0:0.####},{1:0.####} ~ {2:0.####}){3}", CompoundRange, numBox.Lower, numBox.Upper, _Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
            }
            // A cancelled pad changes nothing.
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                // The start must stay below the current end. A value equal to or above it turns
                // the button red and is not stored.
                if ((float)numBox.Value >= Convert.ToSingle(btnEndPoint.Tag))
                {
                    btnStartPoint.ForeColor = Color.Red;
                    ISusi.BeepError();
                    return;
                }
                // The accepted value is rounded to the controller's decimal places and stored as a
                // boxed float, which is the form parameterSave unboxes.
                float value = (float)numBox.Value;
                btnStartPoint.Tag = (float)Math.Round(value, _Controller.Decimals);
                btnStartPoint.Text = string.Format("{0}", btnStartPoint.Tag);
                // Once start and end differ, both buttons lose any red mark left by an earlier
                // rejection or by the Done check.
                if (!btnEndPoint.Tag.Equals(btnStartPoint.Tag))
                {
                    btnStartPoint.ForeColor = Color.White;
                    btnEndPoint.ForeColor = Color.White;
                }
            }
            numBox.Dispose();
        }

        /// <summary>
        /// 結束采樣點設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEndPoint_Click(object sender, EventArgs e)
        {
            // Mirrors btnStartPoint_Click: same bounds, title and dual-voltage handling, with the
            // end-specific caption and check.
            BradaTia.Windows.Forms.INumericBox numBox = new BradaTia.Windows.Forms.INumericBox();
            numBox.Value = 0;
            numBox.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            numBox.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            numBox.Title = string.Format("{3} ({0:F" + _Controller.Decimals + "} to {1:F" + _Controller.Decimals + "}) {2}", numBox.Lower, numBox.Upper, _Controller.PressureUnit, lbEnd);

            if (_Controller.Driving == Drivings.DualVoltage)
            {
                float CompoundRange = 0;
                if (_Controller.PressureType == BradaTia.Pressure.PressureType.Vacuum)
                {
                    CompoundRange = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    CompoundRange = (float)Math.Round(CompoundRange, _Controller.Decimals);
                }
                numBox.CompoundRange = string.Format("{0:0.####}|({1:0.####},{2:0.####})", CompoundRange, numBox.Lower, numBox.Upper);
                numBox.Title = string.Format("{4} ({0:0.####},{1:0.####} ~ {2:0.####}){3}", CompoundRange, numBox.Lower, numBox.Upper, _Controller.PressureUnitName, Manager.GetString("Dalrafen_Setup_Control_Setpoint"));
            }
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                // The end must stay above the current start. For example, with start 10, an entry
                // of 10 or 5 turns the button red and is not stored.
                if ((float)numBox.Value <= Convert.ToSingle(btnStartPoint.Tag))
                {
                    btnEndPoint.ForeColor = Color.Red;
                    ISusi.BeepError();
                    return;
                }
                float value = (float)numBox.Value;
                btnEndPoint.Tag = (float)Math.Round(value, _Controller.Decimals);
                btnEndPoint.Text = string.Format("{0}", btnEndPoint.Tag);
                // Clears red marks on both range buttons, because the Done handler may have marked
                // either one.
                if (!btnEndPoint.Tag.Equals(btnStartPoint.Tag))
                {
                    btnStartPoint.ForeColor = Color.White;
                    btnEndPoint.ForeColor = Color.White;
                }
            }
            numBox.Dispose();
        }

        /// <summary>
        /// 步階寬設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepRate_Click(object sender, EventArgs e)
        {
            // The bounds of the pad depend on the step mode. Custom mode matches no case, but
            // isVisible hides btnStepRate in that mode.
            NumberBox numBox = new NumberBox();
            numBox.Value = 0;
            switch (stepMode)
            {
                // The point count must be 2 to 100, since parameterSave divides the span by count
                // - 1.
                case stepMode.point:
                    numBox.Lower = 2;
                    numBox.Upper = 100;
                    numBox.SetStyle(true);
                    numBox.Title = string.Format("{2}({0} to {1}) {3}", numBox.Lower, numBox.Upper, Manager.GetString("Dalrafen_Apps_AutoStepSetting_StepPoint"), btnRateUnit);
                    break;
                // The percentage of the span runs from 0 to 100. parameterSave rejects 0 when Done
                // is pressed.
                case stepMode.percent:
                    numBox.Lower = 0;
                    numBox.Upper = 100;
                    numBox.Title = string.Format("{2}({0} to {1}) {3}", numBox.Lower, numBox.Upper, Manager.GetString("Dalrafen_Apps_AutoStepSetting_StepPercent"), btnRateUnit);
                    break;
                // An engineering-unit step can be at most the whole setpoint range. For example,
                // limits of 0 to 700 allow steps from 0 to 700.
                case stepMode.unit:
                    numBox.Lower = 0;
                    numBox.Upper = Math.Round(Math.Abs(_Controller.SetpointUpper - _Controller.SetpointLower), _Controller.Decimals);
                    numBox.Title = string.Format("{2}({0} to {1}) {3}", numBox.Lower, numBox.Upper, Manager.GetString("Dalrafen_Apps_AutoStepSetting_UnitM"), btnRateUnit);
                    break;
                default:
                    break;
            }
            // A cancelled pad changes nothing.
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                // Rounding keeps the tag consistent with the values parameterSave compares it to.
                float value = (float)Math.Round(numBox.Value, _Controller.Decimals);
                btnStepRate.Tag = value;
                btnStepRate.Focused = false;
                btnStepRate.ForeColor = Color.White;
                btnStepRate.Text = string.Format("{0}", btnStepRate.Tag);
                lbRateUnit.Text = string.Format("  {0}", btnRateUnit);
                // The value is also remembered per mode in stepParameters right away. The mode
                // buttons restore it from there when the user switches back to that mode, whether
                // or not Done is pressed later.
                switch (stepMode)
                {
                    case stepMode.point:
                        stepParameters.RecordNum = (int)value;
                        break;
                    case stepMode.percent:
                        stepParameters.RecordScale = value;
                        break;
                    case stepMode.unit:
                        stepParameters.RecordEngineerU = value;
                        break;
                    default:
                        break;
                }

            }
            numBox.Dispose();
        }

        /// <summary>
        /// 等待時間設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepTime_Click(object sender, EventArgs e)
        {
            // The wait time is between 1 and 3600 seconds and is stored as a boxed float for
            // parameterSave.
            NumberBox numBox = new NumberBox();
            numBox.Value = 0;
            numBox.Lower = 1;
            numBox.Upper = 3600;
            numBox.SetStyle(true);
            string unit = Manager.GetString("Dalrafen_Apps_AutoStepSetting_TimeUnit");
            numBox.Title = string.Format("{4} ({0}{1} to {2}{3})", numBox.Lower, unit, numBox.Upper, unit, Manager.GetString("Dalrafen_Apps_AutoStepSetting_lbTime"));
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                float value = (float)numBox.Value;
                btnStepTime.Tag = value;
                btnStepTime.Text = string.Format("{0}", btnStepTime.Tag);
            }
            numBox.Dispose();
        }

        /// <summary>
        /// Same 1 to 3600 second pad as btnStepTime_Click, feeding MaxStepTime in parameterSave.
        /// </summary>
        private void btnMaxStepTime_Click(object sender, EventArgs e)
        {
            NumberBox numBox = new NumberBox();
            numBox.Value = 0;
            numBox.Lower = 1;
            numBox.Upper = 3600;
            numBox.SetStyle(true);
            string unit = Manager.GetString("Dalrafen_Apps_AutoStepSetting_TimeUnit");
            numBox.Title = string.Format("{4} ({0}{1} to {2}{3})", numBox.Lower, unit, numBox.Upper, unit, Manager.GetString("Dalrafen_Apps_AutoStepSetting_lbTime"));
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                float value = (float)numBox.Value;
                btnMaxStepTime.Tag = value;
                btnMaxStepTime.Text = string.Format("{0}", btnMaxStepTime.Tag);
            }
            numBox.Dispose();
        }
        /// <summary>
        /// 重複次數是否無限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbLoop_CheckStateChanged(object sender, EventArgs e)
        {
            // Checking the loop box means infinite repeats, so the repeat count button is disabled
            // while it is checked.
            repeatInfinite = cbLoop.Checked;
            btnCycleTimes.Enabled = repeatInfinite ? false : true;
        }

        /// <summary>
        /// 重複週期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCycleTimes_Click(object sender, EventArgs e)
        {
            // The repeat count is between 1 and 10000. It is kept in the repeats field rather than
            // in a Tag.
            NumberBox numBox = new NumberBox();
            numBox.Value = 0;
            numBox.Lower = 1;
            numBox.Upper = 10000;
            numBox.SetStyle(true);
            numBox.Title = string.Format("{2} ({0} to {1})", numBox.Lower, numBox.Upper, Manager.GetString("Dalrafen_Apps_AutoStepSetting_Repeats"));
            if (numBox.ShowDialog() == DialogResult.OK)
            {
                float value = (float)numBox.Value;
                // The pad value is cut to a whole number before it is stored and shown.
                repeats = (int)value;
                btnCycleTimes.Text = string.Format("{0}", repeats);
            }
            numBox.Dispose();
        }

        /// <summary>
        /// 運轉模式  自動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRunAtuto_Click(object sender, EventArgs e)
        {
            // Auto mode enables the repeat and timing controls again. The repeat count stays
            // disabled if infinite repeats are checked.
            runMode = runMode.A;
            // This follows the same rule as parameterInitialize, so switching back to Auto
            // respects the loop box.
            btnCycleTimes.Enabled = repeatInfinite ? false : true;
            cbLoop.Enabled = true;
            btnRunAtuto.Focused = true;
            btnRunMannual.Focused = false;
            this.btnStepTime.Enabled = runMode == runMode.M ? false : true; ;
            this.btnMaxStepTime.Enabled = runMode == runMode.M ? false : true;
        }

        /// <summary>
        /// 運轉模式 手動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRunMannual_Click(object sender, EventArgs e)
        {
            // Manual mode disables repeats, the loop box and both wait times. repeatInfinite
            // itself is not changed, so returning to Auto restores the earlier state.
            runMode = runMode.M;
            btnCycleTimes.Enabled = cbLoop.Enabled = false;
            btnRunAtuto.Focused = false;
            btnRunMannual.Focused = true;
            this.btnStepTime.Enabled = runMode == runMode.M ? false : true; ;
            this.btnMaxStepTime.Enabled = runMode == runMode.M ? false : true; ;
        }

        /// <summary>
        /// 模式單程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTravelSingle_Click(object sender, EventArgs e)
        {
            // Only the travel mode field and the highlight change. The value is stored when
            // parameterSave runs.
            travelMode = travelMode.oneway;
            btnTravelSingle.Focused = true;
            btnTravelDouble.Focused = false;
        }

        /// <summary>
        /// 模式往返
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTravelDouble_Click(object sender, EventArgs e)
        {
            travelMode = travelMode.roundTrip;
            btnTravelSingle.Focused = false;
            btnTravelDouble.Focused = true;
        }

        /// <summary>
        /// 步階模式百分比
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepPercent_Click(object sender, EventArgs e)
        {
            // The guard skips the reset when this mode is already active, so a value just entered
            // is not replaced by the remembered one.
            if (stepMode != stepMode.percent)
            {
                stepMode = stepMode.percent;
                lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbSzie";
                lbStepSize.Refresh();
                btnRateUnit = "%";
                lbRateUnit.Text = string.Format(" {0}", btnRateUnit);
                btnStepPercent.Focused = true;
                btnStepPoint.Focused = false;
                btnStepUnitM.Focused = false;
                Customization.Focused = false;
                // Shows the last percentage remembered by btnStepRate_Click, so each mode keeps
                // its own step value.
                btnStepRate.Tag = (float)Math.Round((float)stepParameters.RecordScale, _Controller.Decimals);
                btnStepRate.Text = string.Format("{0}", btnStepRate.Tag);
                isVisible(false);
                // The red mark came from the previous mode's value, so it is cleared once a
                // different value is shown.
                if (btnStepRate.ForeColor == Color.Red)
                {
                    btnStepRate.ForeColor = Color.White;
                }
            }
        }

        /// <summary>
        /// 步階模式Step
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepPoint_Click(object sender, EventArgs e)
        {
            // The guard skips the reset when Points mode is already active.
            if (stepMode != stepMode.point)
            {
                stepMode = stepMode.point;
                lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_StepPoint";
                lbStepSize.Refresh();
                btnRateUnit = Manager.GetString("Dalrafen_Apps_AutoStepSetting_PointNum");
                lbRateUnit.Text = string.Format(" {0}", btnRateUnit);
                btnStepPercent.Focused = false;
                btnStepPoint.Focused = true;
                btnStepUnitM.Focused = false;
                Customization.Focused = false;
                // The remembered count is stored as an int and is boxed here as a float to match
                // the other Tags; parameterSave parses it back through ToString.
                btnStepRate.Tag = (float)stepParameters.RecordNum;
                btnStepRate.Text = stepParameters.RecordNum.ToString();
                isVisible(false);
                if (btnStepRate.ForeColor == Color.Red)
                {
                    btnStepRate.ForeColor = Color.White;
                }
            }
        }

        /// <summary>
        /// 步階模式 自定義單位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStepUnitM_Click(object sender, EventArgs e)
        {
            // The guard skips the reset when unit mode is already active.
            if (stepMode != stepMode.unit)
            {
                stepMode = stepMode.unit;
                lbStepSize.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbSzie";
                lbStepSize.Refresh();
                btnRateUnit = _Controller.PressureUnit.ToString();
                lbRateUnit.Text = string.Format(" {0}", btnRateUnit);
                btnStepPercent.Focused = false;
                btnStepPoint.Focused = false;
                btnStepUnitM.Focused = true;
                Customization.Focused = false;
                // Restores the last engineering-unit step remembered by btnStepRate_Click, rounded
                // to the controller's decimals.
                btnStepRate.Tag = (float)Math.Round((float)stepParameters.RecordEngineerU, _Controller.Decimals);
                btnStepRate.Text = string.Format("{0}", btnStepRate.Tag);
                isVisible(false);
                if (btnStepRate.ForeColor == Color.Red)
                {
                    btnStepRate.ForeColor = Color.White;
                }
            }

        }

        /// <summary>
        /// Switches to custom points. Unlike the other mode buttons it does not touch btnStepRate,
        /// because that button is hidden in this mode.
        /// </summary>
        private void Customization_Click(object sender, EventArgs e)
        {
            // The guard keeps repeated clicks from redoing the switch.
            if (stepMode != stepMode.custom)
            {
                stepMode = stepMode.custom;

                // Sets the caption of the point-list label that isVisible(true) shows below.
                lbCustomStepPoint.LocalizableTextKeyword = "Dalrafen_Apps_AutoStepSetting_lbCustomStepPoint";
                lbCustomStepPoint.Refresh();
                btnRateUnit = _Controller.PressureUnit.ToString();
                btnStepPercent.Focused = false;
                btnStepPoint.Focused = false;
                btnStepUnitM.Focused = false;
                Customization.Focused = true;
                // Shows the point grid and hides the range and step controls.
                isVisible(true);
                if (btnStepRate.Focused)
                {
                    btnStepPoint.Focused = !btnStepPoint.Focused;
                }
            }

        }

        /// <summary>
        /// Switches between the two layouts that share the lower part of the form. true shows the
        /// custom-point grid with Edit and Delete; false shows start, end and step.
        /// </summary>
        private void isVisible(bool isv)
        {
            lbCustomStepPoint.Visible = isv;
            tbnDelete.Visible = isv;
            btnEdit.Visible = isv;
            btnCustomStepPoint.Visible = isv;
            lbStartPoint.Visible = !isv;
            btnStartPoint.Visible = !isv;
            btnEndPoint.Visible = !isv;
            lbEndUnit.Visible = !isv;
            lbStepSize.Visible = !isv;
            btnStepRate.Visible = !isv;
            lbRateUnit.Visible = !isv;
        }

        /// <summary>
        /// Rebuilds the point grid from the list in sender. The list is read from sender rather
        /// than from the field, so it draws whatever StepParameter raised the event.
        /// </summary>
        private void stepParameters_OnSetPointDisplay(StepParameter sender)
        {
            // Old buttons are disposed and removed first, so the grid never shows stale points.
            while (listPointButton.Count > 0)
            {
                listPointButton[0].Dispose();
                listPointButton.RemoveAt(0);
            }
            // One more button than there are points is built: the extra one, labelled "+", adds a
            // new point. For example, 3 points give 4 buttons.
            if (sender.ListPointValue.Count >= 0)
            {
                for (int i = 0; i <= sender.ListPointValue.Count; i++)
                {
                    ucButton bt = new ucButton();
                    bt.Size = new Size(width, height);
                    bt.Font = new Font("Lucida Sans Unicode", 12f, FontStyle.Regular);
                    bt.ForeColor = Color.White;
                    bt.Tag = i;
                    // Buttons 0 to 5 fill the first row, at x = 5, 96, 187 and so on, and buttons
                    // 6 to 11 fill the second row at y = 45. For example, button 7 lands at (96,
                    // 45).
                    if (i < rowNum)
                    {
                        bt.Location = new Point(locationX + i * width, locationY);

                    }
                    else if (i >= rowNum && i < rowNum * 2)
                        bt.Location = new Point(locationX + (i - rowNum) * width, locationY + height);
                    // A button whose index has a point shows that value, and the one past the end
                    // shows "+". The Tag holds the index, which pointvalue_Click uses to tell the
                    // two kinds apart.
                    if (sender.ListPointValue.Count > 0 && i < sender.ListPointValue.Count)
                    {
                        bt.Text = sender.ListPointValue[i].ToString();
                    }
                    else
                    {
                        bt.Text = "+";
                    }
                    // Only 12 buttons fit in two rows, and any further button is disposed. For
                    // example, with 12 points the "+" button has index 12 and is dropped, so no
                    // more points can be added from the grid.
                    if (i < rowNum * 2)
                    {
                        bt.Click += new EventHandler(pointvalue_Click);
                        btnCustomStepPoint.Controls.Add(bt);
                        listPointButton.Add(bt);
                    }
                    else
                        bt.Dispose();
                }
            }
        }

        /// <summary>
        /// A click on a point button selects that point for Edit and Delete. A click on the "+"
        /// button asks for a new point and appends it.
        /// </summary>
        private void pointvalue_Click(object sender, EventArgs e)
        {
            ucButton bt = sender as ucButton;
            // An index within the list means an existing point. The "+" button's index equals
            // Count, so it fails this test.
            if ((int)(sender as ucButton).Tag < stepParameters.ListPointValue.Count && (int)(sender as ucButton).Tag >= 0)
            {
                // Removes the highlight from the button that was selected before, found by
                // matching its Tag to select_Point.
                for (int i = 0; i < btnCustomStepPoint.Controls.Count; i++)
                {
                    if (btnCustomStepPoint.Controls[i] is ucButton)
                    {
                        if ((int)(btnCustomStepPoint.Controls[i] as ucButton).Tag == stepParameters.select_Point)
                        {
                            (btnCustomStepPoint.Controls[i] as ucButton).Focused = false;
                        }
                    }
                }
                // Highlights this button and records its index for btnEdit_Click and
                // tbnDelete_Click.
                bt.Focused = true;
                stepParameters.select_Point = (int)(sender as ucButton).Tag;
            }
            else
            {
                // The new-point pad uses the controller's setpoint limits. Unlike the range
                // buttons it has no dual-voltage option and no start-below-end rule.
                BradaTia.Windows.Forms.INumericBox numBox = new BradaTia.Windows.Forms.INumericBox();

                numBox.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
                numBox.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
                numBox.Title = string.Format("{3} ({0:F" + _Controller.Decimals + "} to {1:F" + _Controller.Decimals + "}) {2}", numBox.Lower, numBox.Upper, _Controller.PressureUnit, lbStart);

                // The button is hidden while the pad is open and shown again after it closes,
                // whether or not a value was entered.
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    (sender as ucButton).Visible = false;
                    float value = (float)numBox.Value;
                    (sender as ucButton).Text = string.Format("{0}", value);
                    // The point is appended to the shared list right away, so it stays even if the
                    // form is later closed with Close.
                    stepParameters.ListPointValue.Add(value);
                }
                numBox.Dispose();
                (sender as ucButton).Visible = true;
                // The self-assignment rule before each redraw, as in parameterInitialize.
                stepParameters.ListPointValue = stepParameters.ListPointValue;
                // Removes the highlight that parameterSave sets when custom mode has fewer than
                // two points, once a second point exists.
                if (btnCustomStepPoint.Focused && stepParameters.ListPointValue.Count >= 2)
                {
                    btnCustomStepPoint.Focused = false;
                }
            }
        }

        /// <summary>
        /// Deletes the selected point, if the selection still falls inside the list.
        /// </summary>
        private void tbnDelete_Click(object sender, EventArgs e)
        {
            // select_Point is -1 when nothing is selected, so the range test also covers "nothing
            // to delete".
            if (stepParameters.ListPointValue.Count > stepParameters.select_Point && stepParameters.select_Point >= 0)
            {
                stepParameters.ListPointValue.RemoveAt(stepParameters.select_Point);
                stepParameters.ListPointValue = stepParameters.ListPointValue;
                // Clearing the selection means a second Delete needs a new selection; later points
                // have moved down by one index after the removal.
                stepParameters.select_Point = -1;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucToolBar1_OnDoneButtonClicked(object sender, EventArgs e)
        {
            // Every check runs even after one fails, so all bad fields turn red together. The
            // values are saved only when all checks pass.
            bool isOk = true;
            float ctrLower = (float)Math.Round(_Controller.SetpointLower, _Controller.Decimals);
            float ctrUpper = (float)Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
            float EndPoint = (float)btnEndPoint.Tag;
            float StartPoint = (float)btnStartPoint.Tag;
            // Equal start and end leave no span to step across, so the end button turns red.
            if (EndPoint == StartPoint)
            {
                btnEndPoint.ForeColor = Color.Red;
                isOk = false;
            }
            // Without dual-voltage driving, start and end must both lie within the rounded
            // setpoint limits.
            if (Controller.Entity.Driving != Drivings.DualVoltage)
            {
                
                if (EndPoint > ctrUpper || EndPoint < ctrLower)
                {
                    btnEndPoint.ForeColor = Color.Red;
                    isOk = false;
                }
                if (StartPoint > ctrUpper || StartPoint < ctrLower)
                {
                    btnStartPoint.ForeColor = Color.Red;
                    isOk = false;
                }
            }
            else 
            {
                // With dual-voltage driving, the same extra value offered by the range pads is
                // also allowed. For a vacuum controller in kPa, a start of 100 passes even when
                // the upper limit is lower.
                float CompoundRange = 0;
                if (_Controller.PressureType == BradaTia.Pressure.PressureType.Vacuum)
                {
                    CompoundRange = (float)BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, _Controller.PressureUnit);
                    CompoundRange = (float)Math.Round(CompoundRange, _Controller.Decimals);
                }
                // A value passes if it is within the limits or equals the extra value. For
                // non-vacuum controllers the extra value is 0.
                if ((EndPoint > ctrUpper || EndPoint < ctrLower) && EndPoint != CompoundRange)
                {
                    btnEndPoint.ForeColor = Color.Red;
                    isOk = false;
                }
                if ((StartPoint > ctrUpper || StartPoint < ctrLower) && StartPoint != CompoundRange)
                {
                    btnStartPoint.ForeColor = Color.Red;
                    isOk = false;
                }
            }
            // Highlights the step button if its text is null.
            if (btnStepRate.Text == null)
            {
                btnStepRate.Focused = true;
                isOk = false;
            }
            // parameterSave runs further checks of its own and may still reject the values,
            // beeping without closing the form.
            if (isOk)
            {
                parameterSave();
            }
            else 
            {
                ISusi.BeepError();
            }
        }

        /// <summary>
        /// Closes with Cancel. Mode and value changes kept in fields and Tags are discarded, but
        /// changes written directly to stepParameters remain.
        /// </summary>
        private void ucToolBar1_OnCloseButtonClicked(object sender, EventArgs e)
        {
            // Setting DialogResult is what ends a modal ShowDialog call, here with Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void btnCustomStepPoint_Click(object sender, EventArgs e)
        {

        }

        private void AutoStepSetting_Load(object sender, EventArgs e)
        {
        }

        private void btnTabs_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the selected custom point with a new value from the pad.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // The same range test on select_Point as in tbnDelete_Click, so with nothing selected
            // Edit does nothing.
            if (stepParameters.ListPointValue.Count > stepParameters.select_Point && stepParameters.select_Point >= 0)
            {
                INumericBox numBox = new INumericBox();
                // Unlike the add pad, this pad opens at the point's current value.
                numBox.Value = (float)stepParameters.ListPointValue[stepParameters.select_Point];
                numBox.Lower = Math.Round(_Controller.SetpointLower, _Controller.Decimals);
                numBox.Upper = Math.Round(_Controller.SetpointUpper, _Controller.Decimals);
                numBox.Title = string.Format("{3} ({0:F" + _Controller.Decimals + "} to {1:F" + _Controller.Decimals + "}) {2}", numBox.Lower, numBox.Upper, _Controller.PressureUnit, lbStart);
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    (sender as ucButton).Visible = false;
                    float value = (float)numBox.Value;
                    // Removing and then inserting at the same index keeps the point's position in
                    // the list.
                    stepParameters.ListPointValue.RemoveAt(stepParameters.select_Point);
                    stepParameters.ListPointValue.Insert(stepParameters.select_Point, value);
                }
                numBox.Dispose();
                (sender as ucButton).Visible = true;
                // The selection is cleared whether or not the pad was confirmed, then the grid is
                // redrawn through the self-assignment.
                stepParameters.select_Point = -1;
                stepParameters.ListPointValue = stepParameters.ListPointValue;
            }
        }

        private void Parameter_backUp_Click(object sender, EventArgs e)
        {
        }

        private void ucTable1_StepParameterClick(object sender, TableUnit e)
        {

        }

        private void labMaxStepTime_Click(object sender, EventArgs e)
        {

        }
        #endregion

    }
    #endregion
}
