/*
 * Edits a date in a touch-screen dialog and writes it to a property of the online HART device. The
 * constructor copies the starting date into the value field and shows its year, month and day in
 * three labels. Plus and minus buttons step each part, and tapping a label opens a numeric pad for
 * direct entry. Each handler replaces value through the DateTime Add methods, which keep the time
 * of day, and then refreshes the labels that could have changed. The done button passes the
 * property and value to FormWaiting.Entity.ShowWritingDialog and uses its result and
 * FormWaiting.Result to decide whether to close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysEx = BradaTia;
using BradaTia.Resources;
using BradaTia.FieldBus.HART;
using BradaTia.Windows.Forms;
using except = BradaTia;


namespace Dalrafen.Apps.HART
{
	/// <summary>
	/// 编辑时间与日期特征码的属性。为Property.PropertyType为SYSEx:Date的属性提供编辑界面。
	/// </summary>
	public class FormEditForDate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Year bounds enforced by both the step buttons and the keypad entry.
		/// </summary>
		const int YEAR_MIN = 1900;
		const int YEAR_MAX = 2155;
		private BradaTia.Windows.Forms.ucPanel pnlTitle;
		private BradaTia.Windows.Forms.ucButton btnClose;
		private BradaTia.Windows.Forms.ucButton btnDone;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// February is stored as 28, and callers add the leap day using the Gregorian rule.
		/// </summary>
		private int[] dayInMonth = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };  
		private BradaTia.Windows.Forms.ucLabel lblDay;
		private BradaTia.Windows.Forms.ucLabel lblMonth;
		private BradaTia.Windows.Forms.ucLabel lblYear;
		private BradaTia.Windows.Forms.ucButton btnDayDown;
		private BradaTia.Windows.Forms.ucButton btnDayUp;
		private BradaTia.Windows.Forms.ucButton btnMonthDown;
		private BradaTia.Windows.Forms.ucButton btnYearDown;
		private BradaTia.Windows.Forms.ucButton btnMonthUp;
		private BradaTia.Windows.Forms.ucButton btnYearUp;

		/// <summary>
		/// The reflected property that receives the date. It is set once in the constructor and
		/// used both by the write dialog call and by WritingWork.
		/// </summary>
		System.Reflection.PropertyInfo property = null;
		/// <summary>
		/// The date being edited. Every step or pad handler replaces it, and the three labels
		/// always mirror its parts.
		/// </summary>
		DateTime value = new DateTime();
		private BradaTia.Windows.Forms.ucLabel lblTitle;

        /// <summary>
        /// The labels show plain numbers without padding, so March appears as "3".
        /// </summary>
        public FormEditForDate(string title, System.Reflection.PropertyInfo prop, DateTime date)
        {
			InitializeComponent();

			lblTitle.Text = title;
			this.property = prop;
			this.value = date;
			this.lblYear.Text = value.Year.ToString();
			this.lblMonth.Text = value.Month.ToString();
			this.lblDay.Text = value.Day.ToString();
		}

		#region Windows 窗体设计器生成的代码

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Each minus button is wired to the same Click handler as its plus button and differs only
		/// by a Tag of "-1" instead of "1". Each label opens the numeric pad for its own part.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForDate));
			this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
			this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
			this.btnClose = new BradaTia.Windows.Forms.ucButton();
			this.btnDone = new BradaTia.Windows.Forms.ucButton();
			this.lblDay = new BradaTia.Windows.Forms.ucLabel();
			this.lblMonth = new BradaTia.Windows.Forms.ucLabel();
			this.lblYear = new BradaTia.Windows.Forms.ucLabel();
			this.btnDayDown = new BradaTia.Windows.Forms.ucButton();
			this.btnDayUp = new BradaTia.Windows.Forms.ucButton();
			this.btnMonthDown = new BradaTia.Windows.Forms.ucButton();
			this.btnYearDown = new BradaTia.Windows.Forms.ucButton();
			this.btnMonthUp = new BradaTia.Windows.Forms.ucButton();
			this.btnYearUp = new BradaTia.Windows.Forms.ucButton();
			this.pnlTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTitle
			// 
			this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Controls.Add(this.btnClose);
			this.pnlTitle.Controls.Add(this.btnDone);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(800, 73);
			this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
			// 
			// lblTitle
			// 
			this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.LocalizableTextKeyword = "";
			this.lblTitle.Location = new System.Drawing.Point(200, 6);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 60);
			this.lblTitle.TabIndex = 47;
			this.lblTitle.Transparent = true;
			// 
			// btnClose
			// 
			this.btnClose.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage")));
			this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
			this.btnClose.Location = new System.Drawing.Point(0, 0);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(89, 73);
			this.btnClose.TabIndex = 41;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDone
			// 
			this.btnDone.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnDone.ActiveImage")));
			this.btnDone.Image = ((System.Drawing.Image)(resources.GetObject("btnDone.Image")));
			this.btnDone.Location = new System.Drawing.Point(711, 0);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(89, 73);
			this.btnDone.TabIndex = 41;
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// lblDay
			// 
			this.lblDay.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.lblDay.BackColor = System.Drawing.Color.Black;
			this.lblDay.Border = true;
			this.lblDay.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
			this.lblDay.ForeColor = System.Drawing.Color.White;
			this.lblDay.Location = new System.Drawing.Point(447, 219);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(101, 54);
			this.lblDay.TabIndex = 48;
			this.lblDay.Click += new System.EventHandler(this.lblDay_Click);
			// 
			// lblMonth
			// 
			this.lblMonth.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.lblMonth.BackColor = System.Drawing.Color.Black;
			this.lblMonth.Border = true;
			this.lblMonth.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
			this.lblMonth.ForeColor = System.Drawing.Color.White;
			this.lblMonth.Location = new System.Drawing.Point(328, 219);
			this.lblMonth.Name = "lblMonth";
			this.lblMonth.Size = new System.Drawing.Size(101, 54);
			this.lblMonth.TabIndex = 50;
			this.lblMonth.Click += new System.EventHandler(this.lblMonth_Click);
			// 
			// lblYear
			// 
			this.lblYear.Alignment = System.Drawing.ContentAlignment.TopCenter;
			this.lblYear.BackColor = System.Drawing.Color.Black;
			this.lblYear.Border = true;
			this.lblYear.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
			this.lblYear.ForeColor = System.Drawing.Color.White;
			this.lblYear.Location = new System.Drawing.Point(209, 219);
			this.lblYear.Name = "lblYear";
			this.lblYear.Size = new System.Drawing.Size(101, 54);
			this.lblYear.TabIndex = 49;
			this.lblYear.Click += new System.EventHandler(this.lblYear_Click);
			// 
			// btnDayDown
			// 
			this.btnDayDown.BackColor = System.Drawing.Color.Black;
			this.btnDayDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnDayDown.ForeColor = System.Drawing.Color.White;
			this.btnDayDown.Location = new System.Drawing.Point(447, 279);
			this.btnDayDown.Name = "btnDayDown";
			this.btnDayDown.Size = new System.Drawing.Size(101, 54);
			this.btnDayDown.TabIndex = 47;
			this.btnDayDown.Tag = "-1";
			this.btnDayDown.Text = "-";
			this.btnDayDown.Click += new System.EventHandler(this.btnDayUp_Click);
			// 
			// btnDayUp
			// 
			this.btnDayUp.BackColor = System.Drawing.Color.Black;
			this.btnDayUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnDayUp.ForeColor = System.Drawing.Color.White;
			this.btnDayUp.Location = new System.Drawing.Point(447, 159);
			this.btnDayUp.Name = "btnDayUp";
			this.btnDayUp.Size = new System.Drawing.Size(101, 54);
			this.btnDayUp.TabIndex = 46;
			this.btnDayUp.Tag = "1";
			this.btnDayUp.Text = "+";
			this.btnDayUp.Click += new System.EventHandler(this.btnDayUp_Click);
			// 
			// btnMonthDown
			// 
			this.btnMonthDown.BackColor = System.Drawing.Color.Black;
			this.btnMonthDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnMonthDown.ForeColor = System.Drawing.Color.White;
			this.btnMonthDown.Location = new System.Drawing.Point(328, 279);
			this.btnMonthDown.Name = "btnMonthDown";
			this.btnMonthDown.Size = new System.Drawing.Size(101, 54);
			this.btnMonthDown.TabIndex = 42;
			this.btnMonthDown.Tag = "-1";
			this.btnMonthDown.Text = "-";
			this.btnMonthDown.Click += new System.EventHandler(this.btnMonthUp_Click);
			// 
			// btnYearDown
			// 
			this.btnYearDown.BackColor = System.Drawing.Color.Black;
			this.btnYearDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnYearDown.ForeColor = System.Drawing.Color.White;
			this.btnYearDown.Location = new System.Drawing.Point(209, 279);
			this.btnYearDown.Name = "btnYearDown";
			this.btnYearDown.Size = new System.Drawing.Size(101, 54);
			this.btnYearDown.TabIndex = 45;
			this.btnYearDown.Tag = "-1";
			this.btnYearDown.Text = "-";
			this.btnYearDown.Click += new System.EventHandler(this.btnYearUp_Click);
			// 
			// btnMonthUp
			// 
			this.btnMonthUp.BackColor = System.Drawing.Color.Black;
			this.btnMonthUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnMonthUp.ForeColor = System.Drawing.Color.White;
			this.btnMonthUp.Location = new System.Drawing.Point(328, 159);
			this.btnMonthUp.Name = "btnMonthUp";
			this.btnMonthUp.Size = new System.Drawing.Size(101, 54);
			this.btnMonthUp.TabIndex = 44;
			this.btnMonthUp.Tag = "1";
			this.btnMonthUp.Text = "+";
			this.btnMonthUp.Click += new System.EventHandler(this.btnMonthUp_Click);
			// 
			// btnYearUp
			// 
			this.btnYearUp.BackColor = System.Drawing.Color.Black;
			this.btnYearUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
			this.btnYearUp.ForeColor = System.Drawing.Color.White;
			this.btnYearUp.Location = new System.Drawing.Point(209, 159);
			this.btnYearUp.Name = "btnYearUp";
			this.btnYearUp.Size = new System.Drawing.Size(101, 54);
			this.btnYearUp.TabIndex = 43;
			this.btnYearUp.Tag = "1";
			this.btnYearUp.Text = "+";
			this.btnYearUp.Click += new System.EventHandler(this.btnYearUp_Click);
			// 
			// FormEditForDate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.lblDay);
			this.Controls.Add(this.pnlTitle);
			this.Controls.Add(this.lblMonth);
			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.btnYearUp);
			this.Controls.Add(this.btnDayDown);
			this.Controls.Add(this.btnMonthUp);
			this.Controls.Add(this.btnDayUp);
			this.Controls.Add(this.btnYearDown);
			this.Controls.Add(this.btnMonthDown);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditForDate";
			this.Text = "FormEditForDate";
			this.pnlTitle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and returns Cancel to the caller.
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnDone_Click(object sender, System.EventArgs e)
		{
			// Done runs the same write routine that a numeric pad enter event would use.
			this.ucNumericPad1_OnEnter(sender, e);
		}

		private void ucNumericPad1_OnEnter(object sender, System.EventArgs e)
		{
			// Only OK and Abort are handled. Any other result leaves this dialog open without a
			// message.
			DialogResult dt = FormWaiting.Entity.ShowWritingDialog(this.property, this.value);
			if (dt == DialogResult.OK)
			{
				this.DialogResult = DialogResult.OK;
			}
			else if (dt == DialogResult.Abort)
			{
				// If FormWaiting.Result is null or is not an Exception, no message is shown and
				// the dialog stays open.
				Exception e1 = FormWaiting.Result as Exception;
				if (e1 != null)
				{
					if (e1 is HartException)
					{
						HartException e2 = (HartException)e1;
						// A HART warning counts as a completed write, so it is shown as
						// information and the dialog closes with OK. A HART error keeps the dialog
						// open for another try.
						if (e2.Error.IsWarning == true)
						{
							SysEx.Windows.Forms.IMessageBox.Show(uHARTApp.GetHartErrorMessage(e2.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
							this.DialogResult = DialogResult.OK;
							return;
						}
						SysEx.Windows.Forms.IMessageBox.Show(uHARTApp.GetHartErrorMessage(e2.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					// Any exception that is not a HART exception shows its message, and the dialog
					// stays open.
					SysEx.Windows.Forms.IMessageBox.Show(e1.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		public void WritingWork(object obj, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// Exceptions are stored in e.Result instead of thrown, so they can be reported
				// after the background work ends. Null means success.
				this.property.SetValue(uHARTApp.HartEntity.OnlineDevice, obj, null);
				e.Result = null;
			}
			catch (Exception e1)
			{
				e.Result = e1;
			}
		}

		private void btnYearUp_Click(object sender, System.EventArgs e)
		{
			// Up and down buttons share this handler, and the Tag string "1" or "-1" gives the
			// step.
			int t = int.Parse(((Control)sender).Tag.ToString());
			// The step is applied only when the new year stays inside the bounds. At 2155 the plus
			// button does nothing, because years do not wrap like months and days.
			if ((this.value.Year + t)>=FormEditForDate.YEAR_MIN && (this.value.Year + t)<=FormEditForDate.YEAR_MAX)
			{
				// AddYears moves 29 February to the 28th in a non-leap year (2024-02-29 plus one
				// year gives 2025-02-28), so the day label is refreshed too.
				this.value = this.value.AddYears(t);
				this.lblYear.Text = this.value.Year.ToString();
				this.lblMonth.Text = this.value.Month.ToString();
				this.lblDay.Text = this.value.Day.ToString();
			}
		}

		private void btnMonthUp_Click(object sender, System.EventArgs e)
		{
			int t = int.Parse(((Control)sender).Tag.ToString());
			// The month wraps inside the same year. January minus one gives December, December
			// plus one gives January, and the year stays unchanged.
			if (t + this.value.Month == 0)
			{
				// For example, 31 January minus one gives AddMonths(11), which is 31 December of
				// the same year.
				this.value = this.value.AddMonths(11);
			}
			else if (t + this.value.Month == 13)
			{
				this.value = this.value.AddMonths(-11);
			}
			else
			{
				// AddMonths clamps the day, for example 31 January plus one month gives 28 or 29
				// February.
				this.value = this.value.AddMonths(t);
			}
			this.lblMonth.Text = this.value.Month.ToString();
			this.lblDay.Text = this.value.Day.ToString();
		}

		private void btnDayUp_Click(object sender, System.EventArgs e)
		{
			int t = int.Parse(((Control)sender).Tag.ToString());
			// Month is 1-based, so the table index is Month-1.
			int days = this.dayInMonth[this.value.Month-1];
			// A year is leap if divisible by 4 and not by 100, unless also by 400. So February
			// 2000 has 29 days and February 1900 has 28.
			if (this.value.Year%4 == 0 && this.value.Month == 2)
			{
				if (this.value.Year%100 != 0 || this.value.Year%400 == 0)
				{
					days ++;
				}
			}
			// The day wraps inside the month. Day 1 minus one goes to the last day, and the last
			// day plus one goes to day 1.
			if(t + this.value.Day == 0)
			{
				// For example, 1 April minus one gives AddDays(29), which is 30 April.
				this.value = this.value.AddDays(days-1);
			}
			else if(t + this.value.Day == (days+1))
			{
				// For example, 30 April plus one matches days+1 = 31, so AddDays(-29) gives 1
				// April.
				this.value = this.value.AddDays(1-days);
			}
			else
			{
				this.value = this.value.AddDays(t);
			}
			this.lblDay.Text = this.value.Day.ToString();
		}

		private void lblYear_Click(object sender, System.EventArgs e)
		{
			// The pad returns its entry through Value, and only the OK result is applied.
			SysEx.Windows.Forms.INumericBox nb = new SysEx.Windows.Forms.INumericBox();
			nb.Style  = SysEx.Windows.Forms.PadStyle.AllKeys;
			nb.Value = this.value.Year;
			nb.Lower = FormEditForDate.YEAR_MIN;
			nb.Upper = FormEditForDate.YEAR_MAX;
			nb.Title = string.Format("{0} - {1}", nb.Lower, nb.Upper);
			// The date is changed by the difference from the current year, not by building a new
			// DateTime, so the time of day is kept.
			if (nb.ShowDialog() == DialogResult.OK)
			{
				// Applying the difference keeps month and day, except that 29 February clamps to
				// the 28th in a non-leap target year.
				int t = (int)nb.Value - this.value.Year;
				this.value = this.value.AddYears(t);
				this.lblYear.Text = this.value.Year.ToString();
				this.lblMonth.Text = this.value.Month.ToString();
				this.lblDay.Text = this.value.Day.ToString();
			}
			// The pad is disposed whether the entry was accepted or cancelled.
			nb.Dispose();
		}

		private void lblMonth_Click(object sender, System.EventArgs e)
		{
			SysEx.Windows.Forms.INumericBox nb = new SysEx.Windows.Forms.INumericBox();
			nb.Style  = SysEx.Windows.Forms.PadStyle.AllKeys;
			nb.Value = this.value.Month;
			nb.Lower = 1;
			nb.Upper = 12;
			nb.Title = string.Format("{0} - {1}", nb.Lower, nb.Upper);
			// For example, with month 11 and an entry of 2, t is -9, and 30 November becomes 28 or
			// 29 February of the same year.
			if (nb.ShowDialog() == DialogResult.OK)
			{
				// The year is kept. The day clamps to the target month's length, for example 31
				// March moved to April gives 30 April.
				int t = (int)nb.Value - this.value.Month;
				this.value = this.value.AddMonths(t);
				this.lblMonth.Text = this.value.Month.ToString();
				this.lblDay.Text = this.value.Day.ToString();
			}
			nb.Dispose();
		}

		private void lblDay_Click(object sender, System.EventArgs e)
		{
			SysEx.Windows.Forms.INumericBox nb = new SysEx.Windows.Forms.INumericBox();
			nb.Style  = SysEx.Windows.Forms.PadStyle.AllKeys;
			nb.Value = this.value.Day;
			nb.Lower = 1;
			// The upper bound is the current month's length, so AddDays never leaves the month.
			nb.Upper =this.dayInMonth[this.value.Month-1];
			if (this.value.Year%4 == 0 && this.value.Month == 2)
			{
				if (this.value.Year%100 != 0 || this.value.Year%400 == 0)
				{
					nb.Upper += 1 ;
				}
			}
			nb.Title = string.Format("{0} - {1}", nb.Lower, nb.Upper);
			if (nb.ShowDialog() == DialogResult.OK)
			{
				// For example, with day 10 and an entry of 25, t is 15, and AddDays moves to the
				// 25th of the same month.
				int t = (int)nb.Value - this.value.Day;
				this.value = this.value.AddDays(t);
				this.lblDay.Text = this.value.Day.ToString();
			}
			nb.Dispose();
		}
	}
}
