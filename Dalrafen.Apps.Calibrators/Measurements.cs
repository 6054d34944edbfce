/*
 * A borderless pop-up menu form offers four measurement ranges, each a button whose Tag holds a
 * MeasuringMode number. Clicking a button asks Multimeter.Entity to switch to that mode, then logs
 * and closes on success or beeps on rejection. On activation the button for the meter's current
 * mode is highlighted, and losing focus closes the form. One instance is handed out through
 * Entity, and Initialize can replace it.
 */
using System;
using System.Drawing;
using BradaTia;
using BradaTia.Instrument.Multimeters;
using BradaTia.Windows.Forms;
namespace Dalrafen.Apps.Calibrators
{


    internal class Measurements : System.Windows.Forms.Form
    {
            


        private BradaTia.Windows.Forms.ucButton btnSetmV;
        private BradaTia.Windows.Forms.ucButton btnSetV;
        private BradaTia.Windows.Forms.ucButton btnSetmA;
        private BradaTia.Windows.Forms.ucButton btnSetSwitch;
        private BradaTia.Windows.Forms.ucPanel ucPanel1;


        protected override void Dispose(bool disposing)
        {
            // Frees the designer container only on an explicit Dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Buttons stack at y = 1, 42, 83 and 124, each 40 pixels tall with a 1-pixel gap, inside a
        /// panel filling the 204x166 client area. All four route Click to one shared handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Measurements));
            this.btnSetmV = new BradaTia.Windows.Forms.ucButton();
            this.btnSetV = new BradaTia.Windows.Forms.ucButton();
            this.btnSetmA = new BradaTia.Windows.Forms.ucButton();
            this.btnSetSwitch = new BradaTia.Windows.Forms.ucButton();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSetmV
            // 
            this.btnSetmV.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetmV.ActiveImage")));
            this.btnSetmV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetmV.ForeColor = System.Drawing.Color.White;
            this.btnSetmV.Image = ((System.Drawing.Image)(resources.GetObject("btnSetmV.Image")));
            this.btnSetmV.Location = new System.Drawing.Point(1, 83);
            this.btnSetmV.Name = "btnSetmV";
            this.btnSetmV.Size = new System.Drawing.Size(201, 40);
            this.btnSetmV.TabIndex = 39;
            this.btnSetmV.Tag = "3";
            this.btnSetmV.Text = "(-300 ~ 300)mV";
            this.btnSetmV.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetV
            // 
            this.btnSetV.Active = false;
            this.btnSetV.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetV.ActiveImage")));
            this.btnSetV.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetV.ForeColor = System.Drawing.Color.White;
            this.btnSetV.Image = ((System.Drawing.Image)(resources.GetObject("btnSetV.Image")));
            this.btnSetV.Location = new System.Drawing.Point(1, 42);
            this.btnSetV.Name = "btnSetV";
            this.btnSetV.Size = new System.Drawing.Size(201, 40);
            this.btnSetV.TabIndex = 38;
            this.btnSetV.Tag = "2";
            this.btnSetV.Text = "(-30 ~ 30)V";
            this.btnSetV.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetmA
            // 
            this.btnSetmA.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetmA.ActiveImage")));
            this.btnSetmA.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetmA.ForeColor = System.Drawing.Color.White;
            this.btnSetmA.Image = ((System.Drawing.Image)(resources.GetObject("btnSetmA.Image")));
            this.btnSetmA.Location = new System.Drawing.Point(1, 1);
            this.btnSetmA.Name = "btnSetmA";
            this.btnSetmA.Size = new System.Drawing.Size(201, 40);
            this.btnSetmA.TabIndex = 37;
            this.btnSetmA.Tag = "1";
            this.btnSetmA.Text = "(-30 ~ 30)mA";
            this.btnSetmA.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // btnSetSwitch
            // 
            this.btnSetSwitch.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnSetSwitch.ActiveImage")));
            this.btnSetSwitch.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnSetSwitch.ForeColor = System.Drawing.Color.White;
            this.btnSetSwitch.Image = ((System.Drawing.Image)(resources.GetObject("btnSetSwitch.Image")));
            this.btnSetSwitch.LocalizableTextKeyword = "Switch";
            this.btnSetSwitch.Location = new System.Drawing.Point(1, 124);
            this.btnSetSwitch.Name = "btnSetSwitch";
            this.btnSetSwitch.Size = new System.Drawing.Size(201, 40);
            this.btnSetSwitch.TabIndex = 39;
            this.btnSetSwitch.Tag = "5";
            this.btnSetSwitch.Text = "Switch";
            this.btnSetSwitch.Click += new System.EventHandler(this.btnSetMeasurement_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;

            this.ucPanel1.Controls.Add(this.btnSetmA);
            this.ucPanel1.Controls.Add(this.btnSetSwitch);
            this.ucPanel1.Controls.Add(this.btnSetV);
            this.ucPanel1.Controls.Add(this.btnSetmV);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(204, 166);
            // 
            // Measurements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(204, 166);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Measurements";
            this.Text = "Dalrafen_Menu_Measurements";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        
        /// <summary>
        /// Creates the form lazily on first use; Initialize replaces it with a fresh instance.
        /// </summary>
        public static Measurements Entity
        {
            get
            {
                if (_entity == null)
                    _entity = new Measurements();
                return _entity;
            }
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Null until the first Entity read or an Initialize call.
        /// </summary>
        private static Measurements _entity = null;
        private BradaTia.Windows.Forms.ucButton[] items = null;
        #region decleare/Init
        public Measurements()
        {
            InitializeComponent();
            // OnActivated walks this array and parses each Tag, so any button added here needs a
            // numeric Tag.
            this.items = new BradaTia.Windows.Forms.ucButton[]{btnSetmA,btnSetV,btnSetmV,btnSetSwitch};
            // Runs after InitializeComponent, so it fixes the form at (2, 76) and restates the
            // designer's 204x166 size.
            Left = 2;
            Top = 76;
            Width = 204;
            Height = 166;
        }

        public static void Initialize()
        {
            _entity = new Measurements();
        }
        #endregion

        /// <summary>
        /// Losing focus closes the menu, so clicking elsewhere dismisses it like a pop-up.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            this.Close();

        }

        private void btnSetMeasurement_Click(object sender, EventArgs e)
        {
            // Each button's Tag holds the MeasuringMode value as text (mA=1, V=2, mV=3, Switch=5),
            // so a new button needs a numeric Tag or int.Parse throws.
            var m = (MeasuringMode)int.Parse(((ucButton)sender).Tag.ToString());
            // The menu closes only when the meter accepts the mode; on rejection it stays open and
            // beeps so the operator can pick again.
            if (Multimeter.Entity.SetMeasurement(m))
            {
                LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Measurement:{0}", m));
                this.Close();
            }
            else
            {
                BradaTia.Advantech.ISusi.Beep(100, 3);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            for (int i = 0; i < this.items.Length; i++)
            {
                int tag = int.Parse(items[i].Tag.ToString());
                // Highlights the button whose Tag equals the meter's current mode; if no Tag
                // matches, none is highlighted.
                if ((int)Multimeter.Entity.Mission.Mode == tag)
                    this.items[i].Focused = true;
                else this.items[i].Focused = false;
            }
        }

        /// <summary>
        /// Left empty so the background is never erased before painting.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

    }
}
