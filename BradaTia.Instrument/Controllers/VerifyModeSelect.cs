/*
 * Shows a small borderless popup with two buttons for choosing the controller's verify mode,
 * standard or box. Each button's Tag holds its mode number, so one click handler parses the tag
 * and asks Controller.Entity to switch. On success the handler saves the mode to
 * Controller.config, logs it and closes the popup. When the popup is activated, the button for the
 * current mode is marked focused, and when it loses activation it closes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Instrument;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;

namespace BradaTia.Instrument.Controllers
{
    public class VerifyModeSelect : Form
    {
        private ucButton btnBoxMode;
        private ucButton btnStandardMode;
        private ucPanel ucPanel1;

        /// <summary>
        /// Shared instance, created lazily by Entity; each call to Initialize replaces it with a
        /// new form.
        /// </summary>
        private static VerifyModeSelect _entity = null;

        public static VerifyModeSelect Entity
        {
            get 
            {
                if (_entity == null)
                    _entity = new VerifyModeSelect();
                return VerifyModeSelect._entity; 
            }
        }

        private ucButton[] items = null;

        private System.ComponentModel.IContainer components = null;

        public VerifyModeSelect()
        {
            this.InitializeComponent();
            // OnActivated scans this array and compares each button's Tag with the controller's
            // current verify mode.
            this.items = new ucButton[] { this.btnStandardMode, this.btnBoxMode };

            this.Left = 502;
            this.Top = 76;
            this.Width = 204;
            this.Height = 85;
        }

        public VerifyModeSelect(int left,int top)
        {
            this.InitializeComponent();
            this.items = new ucButton[] { this.btnStandardMode, this.btnBoxMode };

            this.Left = left;
            this.Top = top;
            this.Width = 204;
            this.Height = 85;
        }

        public static void Initialize()
        {
            _entity = new VerifyModeSelect();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            this.Close();
        }

        private void btnSetVerifyMode_Click(object sender, EventArgs e)
        {
            // Tag is "0" for standard and "1" for box, as set in InitializeComponent, and the
            // parsed byte is cast directly to VerifyModes.
            byte mode = byte.Parse(((ucButton)sender).Tag.ToString());

            if (Controller.Entity.SetVerifyMode((VerifyModes)mode))
            {
                iProfile local = new iProfile(
                    string.Format(@"{0}\Profile\Controller.config", ApplicationEx.StartupPath)
                    );

                // The mode is stored under the controller's category-and-version section with the
                // key VerifyMode, and only after the controller has accepted it.
                local.SetValue(Controller.Entity.ConfigCategoryAndVersion, "VerifyMode", mode.ToString());
                LogHelper.WriteInfo(this.GetType(),"Local: Set VerifyModeModes:" + (VerifyModes)mode);
                this.Close();
            }
            else
            {
                // When the controller rejects the mode, the popup stays open and beeps.
                ISusi.Beep(100, 3);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            for (int i = 0; i < items.Length; i++)
            {
                int tag = int.Parse(items[i].Tag.ToString());
                if ((byte)Controller.Entity.VerifyMode == (byte)tag)
                {
                    items[i].Focused = true;
                }
                else
                {
                    items[i].Focused = false;
                }
            }
        }

        /// <summary>
        /// Left empty so that no background is painted; the docked black panel fills the whole
        /// client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerifyModeSelect));
            this.btnBoxMode = new ucButton();
            this.btnStandardMode = new ucButton();
            this.ucPanel1 = new ucPanel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBoxMode
            // 
            this.btnBoxMode.Active = false;
            this.btnBoxMode.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnBoxMode.ActiveImage")));
            this.btnBoxMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnBoxMode.ForeColor = System.Drawing.Color.White;
            this.btnBoxMode.Image = ((System.Drawing.Image)(resources.GetObject("btnBoxMode.Image")));
            this.btnBoxMode.LocalizableTextKeyword = "Dalrafen_Setup_Control_Verify_Box";
            this.btnBoxMode.Location = new System.Drawing.Point(1, 42);
            this.btnBoxMode.Name = "btnBoxMode";
            this.btnBoxMode.Size = new System.Drawing.Size(201, 40);
            this.btnBoxMode.TabIndex = 38;
            this.btnBoxMode.Tag = "1";
            this.btnBoxMode.Click += new System.EventHandler(this.btnSetVerifyMode_Click);
            // 
            // btnStandardMode
            //
            this.btnStandardMode.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnStandardMode.ActiveImage")));
            this.btnStandardMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnStandardMode.ForeColor = System.Drawing.Color.White;
            this.btnStandardMode.Image = ((System.Drawing.Image)(resources.GetObject("btnStandardMode.Image")));
            this.btnStandardMode.LocalizableTextKeyword = "Dalrafen_Setup_Control_Verify_Standard";
            this.btnStandardMode.Location = new System.Drawing.Point(1, 1);
            this.btnStandardMode.Name = "btnStandardMode";
            this.btnStandardMode.Size = new System.Drawing.Size(201, 40);
            this.btnStandardMode.TabIndex = 37;
            this.btnStandardMode.Tag = "0";
            this.btnStandardMode.Click += new System.EventHandler(this.btnSetVerifyMode_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.btnStandardMode);
            this.ucPanel1.Controls.Add(this.btnBoxMode);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(204, 83);
            // 
            // ExamModes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(204, 83);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExamModes";
            this.Text = "FormMeasurements";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
