/*
 * Shows pressure-regulator test results for a low group, a high group or both as ucTable grids,
 * with one untrimmed and one trimmed table per group laid over each other in the same place. The
 * constructor works out which groups are present, runs CalculateErrors on each, sizes and places
 * the form from the row count, and fills all tables up front. Both table builders read the shared
 * unitWidth and unitHeight, so any change to those must happen before they run. The trim button
 * then only swaps which pair of tables is visible, and the Done button ends the dialog with OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using BradaTia;
using BradaTia.Windows.Forms;
using BradaTia.Instrument;
using BradaTia.Instrument.Controllers;
using BradaTia.Text;

namespace Dalrafen.Apps.PressureRegulator
{
    public partial class Result : Form
    {
        /// <summary>
        /// Which groups are shown: 0 for both, 1 for the high group only, -1 for the low group
        /// only. btnTrim_Click uses it to decide which tables to reveal.
        /// </summary>
        int state = 0;//0,1,-1
        /// <summary>
        /// Pixel size of one table cell. The tables are sized from these, so a 4-column table is
        /// 340 px wide, or 680 px once a single-group layout doubles the width.
        /// </summary>
        int unitWidth = 85;
        int unitHeight = 35;
        /// <summary>
        /// True while the trimmed tables are showing rather than the untrimmed ones.
        /// </summary>
        bool isTrimed = false;
        public Result(ParameterGroup lowParamGroup , ParameterGroup highParamGroup)
        {
            InitializeComponent();
            // Rows are 1 title, 2 and 3 headers, one row per point, then a summary row. That gives
            // 4 + Point; for example, 5 points give 9 rows. With both groups, the larger Point
            // count is used so both tables get the same height.
            int maxline = 4;
            if (lowParamGroup != null && highParamGroup != null)
            {
                state = 0;//正负测试
                maxline = 4 + lowParamGroup.Point;
                if (highParamGroup.Point > lowParamGroup.Point)
                {
                    maxline = 4 + highParamGroup.Point;
                }
                lowParamGroup.CalculateErrors();
                highParamGroup.CalculateErrors();
            }
            else if (lowParamGroup == null)
            {
                state = 1;//仅正
                maxline = 4 + highParamGroup.Point;
                highParamGroup.CalculateErrors();
            }
            else if (highParamGroup == null)
            {
                state = -1;//仅负
                maxline = 4 + lowParamGroup.Point;
                lowParamGroup.CalculateErrors();
            }
            else
            {
                return;
            }
            // The width fits two 4-column tables side by side: 4*2*85+15 = 695. The height for 9
            // rows is 9*35+50 = 365.
            this.Size = new System.Drawing.Size(4 * 2 * unitWidth  + 15, maxline * unitHeight + 50);
            // Centres the form horizontally on the primary screen and puts its bottom edge 10 px
            // above the bottom of the screen.
            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
            this.Top = Screen.PrimaryScreen.Bounds.Height - this.Height - 10;
            // Done goes at the bottom-right corner; Trim is centred on the same baseline, and the
            // valve label sits at the bottom-left.
            btnDone.Location = new System.Drawing.Point(this.Width - 10 - btnDone.Width, this.Height - 5 - btnDone.Height);
            this.btnTrim.Location = new System.Drawing.Point((this.Width - this.btnDone.Width) / 2, this.btnDone.Location.Y);
            // The button is labelled with the view it will switch to, so it starts as the trimmed
            // key while the untrimmed tables are showing.
            this.btnTrim.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Trimed");
            lbValveThreshold.Location = new System.Drawing.Point(10, this.Height - 5 - lbValveThreshold.Height);

            if (state == 0)
            {
                CreateUntrimedTable(highParamGroup, HighUntrimedTable, maxline);
                CreateUntrimedTable(lowParamGroup, LowUntrimedTable, maxline);
                CreateTrimedTable(highParamGroup, HighTrimedTable, maxline);
                CreateTrimedTable(lowParamGroup, LowTrimedTable, maxline);

                // Each trimmed table shares its untrimmed twin's location. The trimmed ones start
                // hidden from the designer, so only one of each pair is seen at a time.
                HighTrimedTable.Location = HighUntrimedTable.Location = new System.Drawing.Point(5,5);
                LowTrimedTable.Location = LowUntrimedTable.Location = new System.Drawing.Point(5 + this.HighUntrimedTable.Width + 5, 5);

                // The safety-valve label shows only when the low group has the valve check enabled
                // and the valve was not found manually. Its text ends in ":threshold unit" if the
                // valve opened, or "--" if not.
                this.lbValveThreshold.Visible = lowParamGroup.IsCheckSaftyValveEnable && !lowParamGroup.IsSafetyValveFoundMannual;
                this.lbValveThreshold.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveThreshold")
                    + (lowParamGroup.IsSafetyValveOpened ? String.Format(":{0} {1}", Formatter.Format(lowParamGroup.SafetyValveOpenThreshold, Controller.Entity.Decimals), Controller.Entity.PressureUnit) : "--");

            }
            else if (state == -1)
            {
                // Doubling the cell width before the tables are built lets one table span the
                // whole form width, 4*170 = 680 px.
                unitWidth = unitWidth * 2;
                this.HighUntrimedTable.Visible = false;
                CreateUntrimedTable(lowParamGroup, LowUntrimedTable, maxline);
                CreateTrimedTable(lowParamGroup, LowTrimedTable, maxline);
                LowTrimedTable.Location = LowUntrimedTable.Location = new System.Drawing.Point(5, 5);

                this.lbValveThreshold.Visible = lowParamGroup.IsCheckSaftyValveEnable && !lowParamGroup.IsSafetyValveFoundMannual;
                this.lbValveThreshold.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_SafetyValveThreshold")
                   + (lowParamGroup.IsSafetyValveOpened ? String.Format(":{0} {1}", Formatter.Format(lowParamGroup.SafetyValveOpenThreshold, Controller.Entity.Decimals), Controller.Entity.PressureUnit) : "--");
            }
            else
            {
                unitWidth = unitWidth * 2;
                this.LowUntrimedTable.Visible = false;
                CreateUntrimedTable(highParamGroup, HighUntrimedTable, maxline);
                CreateTrimedTable(highParamGroup, HighTrimedTable, maxline);
                HighTrimedTable.Location = HighUntrimedTable.Location = new System.Drawing.Point(5, 5);

                // With only the high group, the label stays hidden, because the valve values are
                // read only from the low group.
                this.lbValveThreshold.Visible = false;
            }

        }

        /// <summary>
        /// Builds the raw-readings table: title with range and unit, an ascending and a descending
        /// column pair of standard and indicator values, and a summary row with the worst
        /// hysteresis and indicator errors. Setpoint must be at least as long as Standard, because
        /// both are read with the same index.
        /// </summary>
        void CreateUntrimedTable(ParameterGroup paramGroup, ucTable table ,int maxline )
        {
            int dec = Controller.Entity.Decimals;
            table.Column = 4;
            table.Line = maxline;
            table.Size = new System.Drawing.Size(table.Column * unitWidth, table.Line * unitHeight);
          
            table.MergeUnits(1, 1, 1, 4);
            table.SetUnitText(1, 1, string.Format("{0}:({1} ~ {2}){3}", paramGroup.Name, paramGroup.Lower, paramGroup.Upper, Controller.Entity.PressureUnitName));
            table.MergeUnits(2, 1, 2, 2);
            table.SetUnitText(2, 1, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_SwitchTest_Ascend"));
            table.MergeUnits(2, 3, 2, 4);
            table.SetUnitText(2, 3, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_SwitchTest_Descend"));

            table.SetUnitText(3, 1, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Standard"));
            table.SetUnitText(3, 2, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"));
            table.SetUnitText(3, 3, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Standard"));
            table.SetUnitText(3, 4, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"));

            // The line walk pairs each descending reading with the ascending one at the same
            // setpoint. With Point=3 and 6 readings: i=0..2 fill rows 4,5,6 in columns 1/2. At i=3
            // the columns move to 3/4 but the row stays 6, then i=4 and i=5 go to rows 5 and 4.
            int line = 3;//从第三行开始
            int lp = 1;// low point
            int hp = 2;//high point
            for ( int i = 0; i < paramGroup.Standard.Length ; i++ )
            {
                if (i < paramGroup.Point) //在上部分
                {
                    line++;
                }
                else if (i == paramGroup.Point)//转为下行
                {
                    lp = lp + 2;
                    hp = hp + 2;
                }
                else
                {
                    line--;
                }
                // Once the safety valve has opened, readings at setpoints at or above its
                // threshold show "--" instead of values.
                if(!paramGroup.IsSafetyValveOpened)
                {
                    table.SetUnitText(line, lp, Formatter.Format(paramGroup.Standard[i], dec));
                    table.SetUnitText(line, hp, Formatter.Format(paramGroup.Indicator[i], dec));
                }
                else
                {
                    bool isSafetyValveOpen = paramGroup.Setpoint[i] >= paramGroup.SafetyValveOpenThreshold;
                    table.SetUnitText(line, lp, isSafetyValveOpen ? "--" : Formatter.Format(paramGroup.Standard[i], dec));
                    table.SetUnitText(line, hp, isSafetyValveOpen ? "--" : Formatter.Format(paramGroup.Indicator[i], dec));
                }
            }
            line = maxline;
            int right = 0;
            // right is the number of decimals in the hysteresis tolerance, used for rounding both
            // summary values. For example, 0.25 formats with "#.######" as ".25", the dot is at
            // index 0, and right = 3-0-1 = 2. A whole-number tolerance has no dot, and a zero
            // tolerance skips this step, so right stays 0 in both cases.
            if (paramGroup.HysteresisError != 0)
            {
                string s = paramGroup.HysteresisError.ToString("#.######", System.Globalization.CultureInfo.InvariantCulture);
                var idx = s.IndexOf('.');
                if (idx != -1)
                {
                    right = s.Length - idx - 1;
                }

            }

            table.MergeUnits(line, 1, line, 2);
            table.SetUnitText(line, 1, string.Format("{0}:{1:0." + new string('0', right) + "}%", BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_HysteresisError"), Math.Round((double)paramGroup.MaxCalculatedHysteresisError, right)));
            // A summary value is shown in red when its magnitude is larger than the group's
            // allowed error. Signs are ignored, so -0.3 against 0.25 is flagged.
            if (Math.Abs(paramGroup.MaxCalculatedHysteresisError) > Math.Abs(paramGroup.HysteresisError))
            {
                table.SetUnitForeColor(line, 1, Color.Red);
            }

            table.MergeUnits(line, 3, line, 4);
            table.SetUnitText(line, 3, string.Format("{0}:{1:0." + new string('0', right) + "}%", BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_IndicatorError"), Math.Round((double)paramGroup.MaxCalculatedIndicatorError, right)));
            if (Math.Abs(paramGroup.MaxCalculatedIndicatorError) > Math.Abs(paramGroup.IndicatorError))
            {
                table.SetUnitForeColor(line, 3, Color.Red);
            }

        }

        /// <summary>
        /// Builds the corrected-readings table. Standard spans header rows 2 to 3 in column 1, and
        /// Indicator spans columns 2 to 3 with ascend and descend under it. The hysteresis-error
        /// header spans rows 2 to 3 in column 4. There is one data row per point from row 4, and
        /// the same summary row as the untrimmed table.
        /// </summary>
        void CreateTrimedTable(ParameterGroup paramGroup, ucTable table, int maxline)
        {
            int dec = Controller.Entity.Decimals;
            table.Column = 4;
            table.Line = maxline;
            table.Size = new System.Drawing.Size(table.Column * unitWidth, table.Line * unitHeight);
         
            table.MergeUnits(1, 1, 1, 4);
            table.SetUnitText(1, 1, string.Format("{0}:({1} ~ {2}){3}", paramGroup.Name, paramGroup.Lower, paramGroup.Upper, Controller.Entity.PressureUnitName));
            table.MergeUnits(2, 1, 3, 1);
            table.SetUnitText(2, 1, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Standard"));
            table.MergeUnits(2, 2, 2, 3);
            table.SetUnitText(2, 2, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Indicator"));
            table.MergeUnits(2, 4, 3, 4);
            table.SetUnitText(2, 4, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_HysteresisError"));

            table.SetUnitText(3, 2, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_SwitchTest_Ascend"));
            table.SetUnitText(3, 3, BradaTia.Resources.Manager.GetString("Dalrafen_Apps_SwitchTest_Descend"));

            int right = 0;
            if (paramGroup.HysteresisError != 0)
            {
                string s = paramGroup.HysteresisError.ToString("#.######", System.Globalization.CultureInfo.InvariantCulture);
                var idx = s.IndexOf('.');
                if (idx != -1)
                {
                    right = s.Length - idx - 1;
                }

            }

            int line = 4;//从第四行开始
            // ModifiedIndicator holds the up run followed by the down run, so index Length-1-i is
            // the descending reading at the same setpoint. With 6 values, row 4 pairs indexes 0
            // and 5, and row 6 pairs indexes 2 and 3.
            for (int i = 0; i < paramGroup.Point; i++)
            {
                if(!paramGroup.IsSafetyValveOpened)
                {
                    table.SetUnitText(line + i, 1, Formatter.Format(paramGroup.Setpoint[i], dec));
                    table.SetUnitText(line + i, 2, Formatter.Format(paramGroup.ModifiedIndicator[i], dec));
                    table.SetUnitText(line + i, 3, Formatter.Format(paramGroup.ModifiedIndicator[paramGroup.ModifiedIndicator.Length - 1 - i], dec));
                    table.SetUnitText(line + i, 4, string.Format("{0:0." + new string('0', right) + "}%", Math.Round((double)paramGroup.CalculatedHysteresisError[i], right)));
                } 
                else
                {
                    // Past the valve threshold the setpoint is still listed, but the indicator
                    // readings and hysteresis error are shown as "--".
                    bool isSafetyValveOpen = paramGroup.Setpoint[i] >= paramGroup.SafetyValveOpenThreshold;
                    table.SetUnitText(line + i, 1, Formatter.Format(paramGroup.Setpoint[i], dec));
                    table.SetUnitText(line + i, 2, isSafetyValveOpen ? "--" : Formatter.Format(paramGroup.ModifiedIndicator[i], dec));
                    table.SetUnitText(line + i, 3, isSafetyValveOpen ? "--" : Formatter.Format(paramGroup.ModifiedIndicator[paramGroup.ModifiedIndicator.Length - 1 - i], dec));
                    table.SetUnitText(line + i, 4, isSafetyValveOpen ? "--" : string.Format("{0:0." + new string('0', right) + "}%", Math.Round((double)paramGroup.CalculatedHysteresisError[i], right)));
                }

            }
            line = maxline;

            table.MergeUnits(line, 1, line, 2);
            table.SetUnitText(line, 1, string.Format( "{0}:{1:0." + new string ('0', right) + "}%", BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_HysteresisError"),Math.Round( (double)paramGroup.MaxCalculatedHysteresisError,right)));
            if (Math.Abs(paramGroup.MaxCalculatedHysteresisError) > Math.Abs(paramGroup.HysteresisError))
            {
                table.SetUnitForeColor(line, 1, Color.Red);
            }
            table.MergeUnits(line, 3, line, 4);
            table.SetUnitText(line, 3, string.Format( "{0}:{1:0." + new string ('0', right) + "}%", BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_IndicatorError"),Math.Round( (double)paramGroup.MaxCalculatedIndicatorError,right )));
            if (Math.Abs(paramGroup.MaxCalculatedIndicatorError) > Math.Abs(paramGroup.IndicatorError))
            {
                table.SetUnitForeColor(line, 3, Color.Red);
            }

        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown with ShowDialog and hands OK to
        /// the caller.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Toggles between the untrimmed and trimmed views and relabels the button with the view it
        /// will switch to next. Visibility is set from state, so a table for an absent group is
        /// never revealed.
        /// </summary>
        private void btnTrim_Click(object sender, EventArgs e)
        {
            if (isTrimed)
            {
                this.btnTrim.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Trimed");
                HighUntrimedTable.Visible = state == 0 || state == 1;
                LowUntrimedTable.Visible = state == 0 || state == -1;
                HighTrimedTable.Visible = false;
                LowTrimedTable.Visible = false;
                isTrimed = false;
            }
            else
            {
                this.btnTrim.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Untrimed");
                HighUntrimedTable.Visible = false;
                LowUntrimedTable.Visible = false;
                HighTrimedTable.Visible = state == 0 || state == 1;
                LowTrimedTable.Visible = state == 0 || state == -1;
                isTrimed = true;
            }
        }
    }
}
