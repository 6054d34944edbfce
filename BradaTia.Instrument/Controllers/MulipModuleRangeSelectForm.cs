/*
 * Dialog that lets the user pick "Auto" or one of the distinct ranges passed in, with bounds shown
 * in the controller's current pressure type and unit. The constructor builds the labels and a map
 * from button index to the 1-based position of the range in the passed array, with 0 for Auto.
 * WhichSelect reads and writes through that map. Any checked button sets DialogResult to OK, and
 * the close button sets Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using BradaTia.Windows.Forms;
using BradaTia.Windows;

namespace BradaTia.Instrument.Controllers
{
	public class MulipModuleRangeSelectForm : Form
	{
		private ucToolBar toolBar;
		private ucRadioButtonList ucRadioButtons1;
        /// <summary>
        /// The getter turns the checked button into a range position. The setter finds the button
        /// for a position and falls back to button 0 (Auto) when no button maps to it.
        /// </summary>
        public int WhichSelect
        {
            get { return SelectIndexToRangeIndex[ucRadioButtons1.SelectedIndex]; }
            set { ucRadioButtons1.SelectedIndex = GetKey(value); }
        }

        private Dictionary<int, int> SelectIndexToRangeIndex = new Dictionary<int, int>();
        private IContainer components = null;
        public MulipModuleRangeSelectForm(PressureModules.RangeInfo[] range)
        {
            this.InitializeComponent();
            this.BackColor = Color.Black;

            this.toolBar.Text = BradaTia.Resources.Manager.GetString("Dalrafen_Apps_PressureRegulator_Range");
            this.toolBar.ButtonDoneVisible = false;
            this.toolBar.BtnClose.Click += new EventHandler(this.btnClose_Click);

            this.ucRadioButtons1.Layout = ButtonsLayout.Horizontal;
            this.ucRadioButtons1.Location = new Point(250, 100);

            // Ranges are keyed by 1-based position, then duplicates are dropped by RangeInfo
            // equality, keeping the first key. For ranges A, B, A, C the kept keys are 1, 2 and 4,
            // so buttons 1 to 3 map to positions 1, 2 and 4.
            Dictionary<int, PressureModules.RangeInfo> tempitems = new Dictionary<int, PressureModules.RangeInfo>();
            List<string> items = new List<string>();
            int i = 1;
            foreach (var v in range)
            {
                var range1 = v;
                tempitems[i] = range1;
                i ++;
            }
            Dictionary<int, PressureModules.RangeInfo> sortupItems = new Dictionary<int, PressureModules.RangeInfo>();

            for (int x = 1; x <= tempitems.Count; x++)
            {
                if (!sortupItems.ContainsValue(tempitems[x]))
                {
                    sortupItems.Add(x, tempitems[x]);
                }
            }

            SelectIndexToRangeIndex[0]=0; //auto
            i = 1;
            foreach (var v in sortupItems)
            {
                var range1 = v.Value;
                double min = 0;
                double max = 0;
                // A gauge display with an absolute module lowers the bounds by 100 kPa, expressed
                // in the module's own unit, before converting, as Controller.LRV does. The next
                // branch raises them for the reverse case.
                if (Controller.Entity.PressureType == Pressure.PressureType.Gauge && range1.Type != Pressure.PressureType.Gauge)
                {
                    min = range1.LRV - BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, (Pressure.PressureUnit)range1.PressureUnit);
                    max = range1.URV - BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, (Pressure.PressureUnit)range1.PressureUnit);
                }
                else if (Controller.Entity.PressureType != Pressure.PressureType.Gauge && range1.Type == Pressure.PressureType.Gauge)
                {
                    min = range1.LRV + BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, (Pressure.PressureUnit)range1.PressureUnit);
                    max = range1.URV + BradaTia.Pressure.PressureUnits.ConvertFromKPa(100, (Pressure.PressureUnit)range1.PressureUnit);
                }
                else
                {
                    min = range1.LRV;
                    max = range1.URV;
                }
                // The bounds, already shifted where needed, are converted from the module's unit
                // to the controller's unit. The label reads "(min ~ max)" followed by the unit
                // name.
                min = (float)BradaTia.Pressure.PressureUnits.Convert(min, (Pressure.PressureUnit)range1.PressureUnit, (Pressure.PressureUnit)Controller.Entity.PressureUnit);
                max = (float)BradaTia.Pressure.PressureUnits.Convert(max, (Pressure.PressureUnit)range1.PressureUnit, (Pressure.PressureUnit)Controller.Entity.PressureUnit);
                string str = string.Format("({0} ~ {1}){2}", Utils.TrimLRV((float)min,(float)max), Utils.TrimURV((float)min,(float)max), Controller.Entity.PressureUnitName);
                items.Add(str);
                SelectIndexToRangeIndex[i] = v.Key;
                i++;
            }
            // Inserted at the front so that button 0 matches the 0 → 0 entry in
            // SelectIndexToRangeIndex.
            items.Insert(0, "Auto");

            // The list has five rows, so more than five labels (Auto plus five or more ranges)
            // need two columns, and the list moves left to fit.
            if (items.Count > 5)
            {
                this.ucRadioButtons1.Columns = 2;
                this.ucRadioButtons1.Location = new Point(50, 100);
            }
            this.ucRadioButtons1.Texts = items.ToArray();
            for (int x = 0; x < items.Count; x++)
            {
                this.ucRadioButtons1.SetButtonVisible(x, true);
            }
            // Buttons past the label count are hidden.
            for (int x = items.Count; x < this.ucRadioButtons1.ButtonsCount; x++)
            {
                this.ucRadioButtons1.SetButtonVisible(x, false);
            }

            // Attached last, so any CheckedChanged raised while the buttons are set up does not
            // set DialogResult.
            this.ucRadioButtons1.CheckedChanged += new EventHandler(ucRadioButtons1_CheckedChanged);
        }
        void ucRadioButtons1_CheckedChanged(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Linear reverse lookup: returns the first button whose mapped position equals v, or 0.
        /// </summary>
        private int GetKey(int v)
        {
            foreach (var d in SelectIndexToRangeIndex)
            {
                if (d.Value == v) return d.Key;
            }
            return 0;
        }
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.toolBar = new BradaTia.Windows.Forms.ucToolBar();
			this.ucRadioButtons1 = new BradaTia.Windows.Forms.ucRadioButtonList();
			base.SuspendLayout();
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBar.Font = new Font("Lucida Sans Unicode", 12f, FontStyle.Regular);
			this.toolBar.ForeColor = Color.White;
			this.toolBar.LocalizableTextKeyword = "";
			this.toolBar.Location = new Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new Size(800, 73);
			this.toolBar.TabIndex = 106;

		    this.ucRadioButtons1.BackColor = Color.Black;
		    this.ucRadioButtons1.ButtonsCount = 10;
		    this.ucRadioButtons1.Columns = 1;
		    this.ucRadioButtons1.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Regular);
		    this.ucRadioButtons1.ForeColor = Color.White;
		    this.ucRadioButtons1.Location = new Point(58, 102);
		    this.ucRadioButtons1.Name = "ucRadioButtons1";
		    this.ucRadioButtons1.Rows = 5;
		    this.ucRadioButtons1.Size = new Size(683, 352);
		    this.ucRadioButtons1.TabIndex = 184;
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(800, 480);
			base.ControlBox = false;
			base.Controls.Add(this.ucRadioButtons1);
			base.Controls.Add(this.toolBar);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "MulipModuleRangeSelectForm";
			this.Text = "MulipModuleRangeSelectForm";
			base.ResumeLayout(false);
		}

    }
}
