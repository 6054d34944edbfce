/*
 * A borderless 800×480 black form, shared as one static instance, appears after a period with no
 * reset and then moves a text label to a random spot every second. Start arms the one-second
 * timer, and Stop disarms it and hides the form. ClearInnerTimer restarts the countdown. A mouse
 * press on the form or the label also restarts it and hides the form, while the timer keeps
 * running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace BradaTia.Windows.Forms
{
    public class ScreenSaver : Form
    {
        private static ScreenSaver entity = new ScreenSaver();
        public ScreenSaver()
        {
            InitializeComponent();
            // These bounds keep the label fully inside the 800×480 client area: with the designer
            // size of 500×194 they are 300 and 286, the exclusive upper limits for Random.Next.
            xMax = 800 - ucLabel1.Width;
            yMax = 480 - ucLabel1.Height;
        }
        int xMax;
        int yMax;
        #region Public Methods
        public void Start()
        {
            innerTimer = 0;
            timer1.Enabled = true;
            started = true;
        }

        public void Stop()
        {
            timer1.Enabled = false;
            started = false;
            if (Visible)
            {
                Hide();
            }

        }

        public void ClearInnerTimer()
        {
            innerTimer = 0;
        }
        #endregion

        #region Properties
        int waitTime = 10;
        public int WaitTime
        {
            get { return waitTime; }
            set { waitTime = value; }
        }
        bool started = false;
        public bool Started
        {
            get { return started; }
        }
        string displayText;
        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        #endregion

        public static ScreenSaver Entity
        {
            get { return ScreenSaver.entity; }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            innerTimer++;
            // The timer ticks once per second, so WaitTime counts minutes: the default of 10 shows
            // the form on tick 600, and only once until the counter is reset.
            if (innerTimer == waitTime * 60)
            {
                Show();
                BringToFront();
            }
            if (innerTimer >= waitTime * 60)
            {
                if (started)
                {
                    ucLabel1.Text = displayText;
                    ucLabel1.Location = new System.Drawing.Point(random.Next(xMax), random.Next(yMax));
                }
            }
        }
        #region 이벤트 핸들러
        int innerTimer = 0;
        Random random = new Random();


        /// <summary>
        /// 폼 클릭 이벤트 핸들러
        /// </summary>
        void CloseForm(object sender, MouseEventArgs e)
        {
            innerTimer = 0;
            Hide();
        }
        #endregion

        private ucLabel ucLabel1;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.ucLabel1 = new ucLabel();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ucLabel1
            // 
            this.ucLabel1.Alignment = System.Drawing.ContentAlignment.TopRight;
            this.ucLabel1.BackColor = System.Drawing.Color.Black;
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 72F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.ForeColor = System.Drawing.Color.Chocolate;
            this.ucLabel1.Location = new System.Drawing.Point(123, 151);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(500, 194);
            this.ucLabel1.TabIndex = 10;
            this.ucLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CloseForm);
            // 
            // ScreenSaver
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.ucLabel1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ScreenSaver";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CloseForm);
            this.ResumeLayout(false);
        }

    }
}
