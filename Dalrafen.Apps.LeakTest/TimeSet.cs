/*
 * A modal dialog for entering an hours, minutes and seconds value. The three number buttons hold
 * the values being edited as text. Arrow buttons step those values by the integer stored in their
 * Tag and wrap at the range ends, and tapping a number opens a numeric pad to type it in directly.
 * Setting Time copies its fields onto the buttons. Done parses the button texts back into the
 * stored time and returns OK, while Close returns Cancel, so Time is read after an OK result.
 */
using BradaTia.Windows.Forms;


namespace Dalrafen.Apps.LeakTest
{
    public class TimeSet : System.Windows.Forms.Form
    {
        private ucButton btnHourUp;
        private ucButton btnMinuteUp;
        private ucButton btnSecondUp;

        private ucButton btnHourDown;
        private ucButton btnMinuteDown;
        private ucButton btnSecondDown;

        private ucToolBar tlbTime;

        private ucButton btnHour;
        private ucButton btnMinute;
        private ucButton btnSecond;

        private ucLabel ucLabel1;
        private ucLabel ucLabel2;
        private ucLabel ucLabel3;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.ucLabel3 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel2 = new BradaTia.Windows.Forms.ucLabel();
            this.ucLabel1 = new BradaTia.Windows.Forms.ucLabel();
            this.btnSecond = new BradaTia.Windows.Forms.ucButton();
            this.btnMinute = new BradaTia.Windows.Forms.ucButton();
            this.btnHour = new BradaTia.Windows.Forms.ucButton();
            this.tlbTime = new BradaTia.Windows.Forms.ucToolBar();
            this.btnSecondDown = new BradaTia.Windows.Forms.ucButton();
            this.btnSecondUp = new BradaTia.Windows.Forms.ucButton();
            this.btnMinuteDown = new BradaTia.Windows.Forms.ucButton();
            this.btnHourDown = new BradaTia.Windows.Forms.ucButton();
            this.btnMinuteUp = new BradaTia.Windows.Forms.ucButton();
            this.btnHourUp = new BradaTia.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // ucLabel3
            // 
            this.ucLabel3.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel3.BackColor = System.Drawing.Color.Black;
            this.ucLabel3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel3.ForeColor = System.Drawing.Color.White;
            this.ucLabel3.LocalizableTextKeyword = "Second";
            this.ucLabel3.Location = new System.Drawing.Point(453, 92);
            this.ucLabel3.Name = "ucLabel3";
            this.ucLabel3.Size = new System.Drawing.Size(101, 47);
            this.ucLabel3.TabIndex = 9;
            this.ucLabel3.Text = "s";
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel2.BackColor = System.Drawing.Color.Black;
            this.ucLabel2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel2.ForeColor = System.Drawing.Color.White;
            this.ucLabel2.LocalizableTextKeyword = "Minute";
            this.ucLabel2.Location = new System.Drawing.Point(334, 92);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new System.Drawing.Size(101, 47);
            this.ucLabel2.TabIndex = 8;
            this.ucLabel2.Text = "m";
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.White;
            this.ucLabel1.LocalizableTextKeyword = "Hour";
            this.ucLabel1.Location = new System.Drawing.Point(215, 92);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(101, 47);
            this.ucLabel1.TabIndex = 7;
            this.ucLabel1.Text = "h";
            // 
            // btnSecond
            // 
            this.btnSecond.BackColor = System.Drawing.Color.Black;
            this.btnSecond.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnSecond.ForeColor = System.Drawing.Color.White;
            this.btnSecond.Location = new System.Drawing.Point(453, 216);
            this.btnSecond.Name = "btnSecond";
            this.btnSecond.Size = new System.Drawing.Size(101, 42);
            this.btnSecond.TabIndex = 6;
            this.btnSecond.Tag = "";
            this.btnSecond.Text = "0";
            this.btnSecond.Click += new System.EventHandler(this.btnSecond_Click_1);
            // 
            // btnMinute
            // 
            this.btnMinute.BackColor = System.Drawing.Color.Black;
            this.btnMinute.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnMinute.ForeColor = System.Drawing.Color.White;
            this.btnMinute.Location = new System.Drawing.Point(334, 216);
            this.btnMinute.Name = "btnMinute";
            this.btnMinute.Size = new System.Drawing.Size(101, 42);
            this.btnMinute.TabIndex = 5;
            this.btnMinute.Tag = "";
            this.btnMinute.Text = "0";
            this.btnMinute.Click += new System.EventHandler(this.btnMinute_Click_1);
            // 
            // btnHour
            // 
            this.btnHour.BackColor = System.Drawing.Color.Black;
            this.btnHour.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.btnHour.ForeColor = System.Drawing.Color.White;
            this.btnHour.Location = new System.Drawing.Point(215, 216);
            this.btnHour.Name = "btnHour";
            this.btnHour.Size = new System.Drawing.Size(101, 42);
            this.btnHour.TabIndex = 4;
            this.btnHour.Tag = "";
            this.btnHour.Text = "0";
            this.btnHour.Click += new System.EventHandler(this.btnHour_Click_1);
            // 
            // tlbTime
            // 
            this.tlbTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbTime.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.tlbTime.ForeColor = System.Drawing.Color.White;
            this.tlbTime.LocalizableTextKeyword = "";
            this.tlbTime.Location = new System.Drawing.Point(0, 0);
            this.tlbTime.Name = "tlbTime";
            this.tlbTime.Size = new System.Drawing.Size(800, 73);
            this.tlbTime.TabIndex = 3;
            this.tlbTime.Text = "Time";
            this.tlbTime.OnDoneButtonClicked += new System.EventHandler(this.btnDone_Click);
            this.tlbTime.OnCloseButtonClicked += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSecondDown
            // 
            this.btnSecondDown.BackColor = System.Drawing.Color.Black;
            this.btnSecondDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnSecondDown.ForeColor = System.Drawing.Color.White;
            this.btnSecondDown.Location = new System.Drawing.Point(453, 264);
            this.btnSecondDown.Name = "btnSecondDown";
            this.btnSecondDown.Size = new System.Drawing.Size(101, 54);
            this.btnSecondDown.TabIndex = 1;
            this.btnSecondDown.Tag = "-1";
            this.btnSecondDown.Text = "∨";
            this.btnSecondDown.Click += new System.EventHandler(this.btnSecond_Click);
            // 
            // btnSecondUp
            // 
            this.btnSecondUp.BackColor = System.Drawing.Color.Black;
            this.btnSecondUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnSecondUp.ForeColor = System.Drawing.Color.White;
            this.btnSecondUp.Location = new System.Drawing.Point(453, 156);
            this.btnSecondUp.Name = "btnSecondUp";
            this.btnSecondUp.Size = new System.Drawing.Size(101, 54);
            this.btnSecondUp.TabIndex = 1;
            this.btnSecondUp.Tag = "1";
            this.btnSecondUp.Text = "∧";
            this.btnSecondUp.Click += new System.EventHandler(this.btnSecond_Click);
            // 
            // btnMinuteDown
            // 
            this.btnMinuteDown.BackColor = System.Drawing.Color.Black;
            this.btnMinuteDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnMinuteDown.ForeColor = System.Drawing.Color.White;
            this.btnMinuteDown.Location = new System.Drawing.Point(334, 264);
            this.btnMinuteDown.Name = "btnMinuteDown";
            this.btnMinuteDown.Size = new System.Drawing.Size(101, 54);
            this.btnMinuteDown.TabIndex = 1;
            this.btnMinuteDown.Tag = "-1";
            this.btnMinuteDown.Text = "∨";
            this.btnMinuteDown.Click += new System.EventHandler(this.btnMinute_Click);
            // 
            // btnHourDown
            // 
            this.btnHourDown.BackColor = System.Drawing.Color.Black;
            this.btnHourDown.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnHourDown.ForeColor = System.Drawing.Color.White;
            this.btnHourDown.Location = new System.Drawing.Point(215, 264);
            this.btnHourDown.Name = "btnHourDown";
            this.btnHourDown.Size = new System.Drawing.Size(101, 54);
            this.btnHourDown.TabIndex = 1;
            this.btnHourDown.Tag = "-1";
            this.btnHourDown.Text = "∨";
            this.btnHourDown.Click += new System.EventHandler(this.btnHour_Click);
            // 
            // btnMinuteUp
            // 
            this.btnMinuteUp.BackColor = System.Drawing.Color.Black;
            this.btnMinuteUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnMinuteUp.ForeColor = System.Drawing.Color.White;
            this.btnMinuteUp.Location = new System.Drawing.Point(334, 156);
            this.btnMinuteUp.Name = "btnMinuteUp";
            this.btnMinuteUp.Size = new System.Drawing.Size(101, 54);
            this.btnMinuteUp.TabIndex = 1;
            this.btnMinuteUp.Tag = "1";
            this.btnMinuteUp.Text = "∧";
            this.btnMinuteUp.Click += new System.EventHandler(this.btnMinute_Click);
            // 
            // btnHourUp
            // 
            this.btnHourUp.BackColor = System.Drawing.Color.Black;
            this.btnHourUp.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnHourUp.ForeColor = System.Drawing.Color.White;
            this.btnHourUp.Location = new System.Drawing.Point(215, 156);
            this.btnHourUp.Name = "btnHourUp";
            this.btnHourUp.Size = new System.Drawing.Size(101, 54);
            this.btnHourUp.TabIndex = 1;
            this.btnHourUp.Tag = "1";
            this.btnHourUp.Text = "∧";
            this.btnHourUp.Click += new System.EventHandler(this.btnHour_Click);
            // 
            // TimeSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucLabel3);
            this.Controls.Add(this.ucLabel2);
            this.Controls.Add(this.ucLabel1);
            this.Controls.Add(this.btnSecond);
            this.Controls.Add(this.btnMinute);
            this.Controls.Add(this.btnHour);
            this.Controls.Add(this.tlbTime);
            this.Controls.Add(this.btnSecondDown);
            this.Controls.Add(this.btnSecondUp);
            this.Controls.Add(this.btnMinuteDown);
            this.Controls.Add(this.btnHourDown);
            this.Controls.Add(this.btnMinuteUp);
            this.Controls.Add(this.btnHourUp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TimeSet";
            this.Text = "FormDatetime";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The setter stores the value and shows each field on its number button. The getter
        /// returns the stored value, which only Done updates, so arrow or pad edits are not visible
        /// here before Done is clicked.
        /// </summary>
        public Time Time
        {
            get
            {
                return time;
            }

            set
            {
                time = value;
                btnHour.Text = time.Hour.ToString();
                btnMinute.Text = time.Minute.ToString();
                btnSecond.Text = time.Second.ToString();
            }
        }

        private Time time;

        public TimeSet(string title)
        {
            InitializeComponent();
            // Replaces the designer's caption with the caller's title.
            this.tlbTime.Text = title;
        }

        /// <summary>
        /// Parsing cannot fail on the handlers' own output, since every handler writes only
        /// non-negative integer text to the three number buttons.
        /// </summary>
        private void btnDone_Click(object sender, System.EventArgs e)
        {
            time.Hour = int.Parse(btnHour.Text);
            time.Minute = int.Parse(btnMinute.Text);
            time.Second = int.Parse(btnSecond.Text);

            // Setting DialogResult on a form shown with ShowDialog closes it and hands this result
            // to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Both hour arrows share this handler, and the sign of the step comes from the sender's
        /// Tag ("1" or "-1"). The hour wraps across 0..999, so a down step at 0 gives 999 and an up
        /// step at 999 gives 0.
        /// </summary>
        private void btnHour_Click(object sender, System.EventArgs e)
        {
            int i = int.Parse(btnHour.Text);
            int j = int.Parse(((System.Windows.Forms.Control)sender).Tag.ToString());
            i = i + j;
            if (i < 0)
            {
                btnHour.Text = "999";
            }
            else if (i > 999)
            {
                btnHour.Text = "0";
            }
            else
            {
                btnHour.Text = i.ToString();
            }

        }

        /// <summary>
        /// Minutes use the same Tag-driven step and wrap across 0..59, for example 59 plus 1
        /// becomes 0.
        /// </summary>
        private void btnMinute_Click(object sender, System.EventArgs e)
        {
            int i = int.Parse(btnMinute.Text);
            int j = int.Parse(((System.Windows.Forms.Control)sender).Tag.ToString());
            i = i + j;
            if (i < 0)
            {
                btnMinute.Text = "59";
            }
            else if (i > 59)
            {
                btnMinute.Text = "0";
            }
            else
            {
                btnMinute.Text = i.ToString();
            }
        }

        /// <summary>
        /// Seconds follow the same 0..59 wrapping as minutes.
        /// </summary>
        private void btnSecond_Click(object sender, System.EventArgs e)
        {
            int i = int.Parse(btnSecond.Text);
            int j = int.Parse(((System.Windows.Forms.Control)sender).Tag.ToString());
            i = i + j;
            if (i < 0)
            {
                btnSecond.Text = "59";
            }
            else if (i > 59)
            {
                btnSecond.Text = "0";
            }
            else
            {
                btnSecond.Text = i.ToString();
            }
        }

        /// <summary>
        /// Opens a numeric pad limited to 0..999 and starting at 0. The hour text changes only on
        /// OK, and the pad is disposed after either result.
        /// </summary>
        private void btnHour_Click_1(object sender, System.EventArgs e)
        {
            BradaTia.Windows.Forms.INumericBox inNumeric = new BradaTia.Windows.Forms.INumericBox();
            inNumeric.Style = BradaTia.Windows.Forms.PadStyle.LongStyle;
            inNumeric.Value = 0;
            inNumeric.Lower = 0;
            inNumeric.Upper = 999;
            // The title shows the allowed range, here "0 - 999".
            inNumeric.Title = $"{inNumeric.Lower} - {inNumeric.Upper}";
            if (inNumeric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                btnHour.Text = inNumeric.Value.ToString();
            }
            inNumeric.Dispose();
        }

        /// <summary>
        /// The minute pad works the same way, limited to 0..59.
        /// </summary>
        private void btnMinute_Click_1(object sender, System.EventArgs e)
        {
            BradaTia.Windows.Forms.INumericBox inNumeric = new BradaTia.Windows.Forms.INumericBox();
            inNumeric.Style = BradaTia.Windows.Forms.PadStyle.LongStyle;
            inNumeric.Value = 0;
            inNumeric.Lower = 0;
            inNumeric.Upper = 59;
            inNumeric.Title = $"{inNumeric.Lower} - {inNumeric.Upper}";
            if (inNumeric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                btnMinute.Text = inNumeric.Value.ToString();
            }
            inNumeric.Dispose();
        }

        /// <summary>
        /// The second pad works the same way, limited to 0..59.
        /// </summary>
        private void btnSecond_Click_1(object sender, System.EventArgs e)
        {
            BradaTia.Windows.Forms.INumericBox inNumeric = new BradaTia.Windows.Forms.INumericBox();
            inNumeric.Style = BradaTia.Windows.Forms.PadStyle.LongStyle;
            inNumeric.Value = 0;
            inNumeric.Lower = 0;
            inNumeric.Upper = 59;
            inNumeric.Title = $"{inNumeric.Lower} - {inNumeric.Upper}";
            if (inNumeric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                btnSecond.Text = inNumeric.Value.ToString();
            }
            inNumeric.Dispose();
        }
    }
}
