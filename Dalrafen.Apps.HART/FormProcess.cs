/*
 * Shows a borderless popup with one stacked button per entry in the app's process list, so the
 * user can choose which process value to read. The constructor tags each button with its process
 * PropertyInfo and marks the current selection as focused. A click finds the matching entry,
 * passes its label, process property and unit property to the app, starts reading, and then closes
 * the form. Losing activation also closes it, so the list works like a dropdown.
 */
#region Using directives

using BradaTia;
using BradaTia.Advantech;
using BradaTia.Resources;
using BradaTia.Windows.Forms;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
#endregion

namespace Dalrafen.Apps.HART
{
    public class FormProcess : Form
    {
        /// <summary>
        /// Pairs a process property with its unit property and a label key, and it cannot be
        /// changed after construction.
        /// </summary>
        public struct HartProcess
        {
            string text;
            PropertyInfo processProperty;
            PropertyInfo unitProperty;

            public string Text
            {
                get
                {
                    // Looks up a localized name under "Dalrafen_Apps_Hart_" plus the raw text, and
                    // falls back to the raw text when the lookup gives null or empty.
                    string getString = Manager.GetString("Dalrafen_Apps_Hart_" + text);
                    if (!string.IsNullOrEmpty(getString)) return getString;
                    return text;
                }
            }

            public PropertyInfo ProcessProperty { get { return processProperty; } }

            public PropertyInfo UnitProperty { get { return unitProperty; } }

            public HartProcess(PropertyInfo processProp, PropertyInfo unitProp, string text)
            {
                this.processProperty = processProp;
                this.unitProperty = unitProp;
                this.text = text;
            }
        }

        uHARTApp hartApp = null;

        public FormProcess(uHARTApp hartApp)
        {
            InitializeComponent();
            this.Left = 195;
            this.Top = 76;
            this.hartApp = hartApp;
            // Holds the running y position. Each button is 40 high with a 1-pixel gap, so three
            // entries sit at 1, 42 and 83, and top ends at 124.
            var top = 1;
            var res = new System.ComponentModel.ComponentResourceManager(typeof(FormProcess));
            SuspendLayout();
            foreach (var process in this.hartApp.ProcessArray)
            {
                var btn = new ucButton();
                btn.Click += new EventHandler(btnSetMeasurement_Click);
                btn.Active = false;
                btn.Image = (Image)res.GetObject("btnProcess.Image");
                btn.ActiveImage = (Image)res.GetObject("btnProcess.ActiveImage");
                btn.Font = new Font("Lucida Sans Unicode", 12F);
                btn.ForeColor = Color.White;
                btn.Width = 201;
                btn.Height = 40;
                btn.Left = 1;
                btn.Top = top;
                top = top + btn.Height + 1;
                // The tag is the only link back to the entry, and the click handler matches on it.
                btn.Tag = process.ProcessProperty;
                btn.Text = uHARTApp.GetHartProcessString(process.Text);
                btn.Parent = this.pnlList;
                // Marks as focused only the entry whose process property equals the app's current
                // one, compared with ==.
                if (process.ProcessProperty == this.hartApp.ProcessProperty)
                    btn.Focused = true;
                else
                    btn.Focused = false;
            }
            // Fits the client area to the stacked buttons plus a 1-pixel margin, replacing the
            // designer's height of 166. With three entries the size is 204 by 125.
            ClientSize = new Size(204, top + 1);
            ResumeLayout(false);
        }

        void btnSetMeasurement_Click(object sender, EventArgs e)
        {
            var btn = sender as ucButton;
            // A sender that is not a ucButton, or a button without a tag, gives a short beep and
            // leaves the form open.
            if (btn != null && btn.Tag != null)
            {
                var processProp = btn.Tag as PropertyInfo;
                foreach (var process in hartApp.ProcessArray)
                {
                    if (process.ProcessProperty == processProp)
                    {
                        hartApp.SetProcessNaviText(uHARTApp.GetHartProcessString(process.Text));
                        hartApp.ProcessProperty = process.ProcessProperty;
                        hartApp.UnitProperty = process.UnitProperty;
                        // The app's process and unit properties are set before reading starts, so
                        // the read uses the new selection.
                        hartApp.StartToReadHartProcessInfo();
                        break;
                    }
                }
                // The form closes even when no entry matched the tag, and in that case the app's
                // selection stays unchanged.
                this.Close();
            }
            else
            {
                ISusi.Beep(100, 3);
            }
        }

        /// <summary>
        /// Closes the popup as soon as another window takes focus.
        /// </summary>
        void FormProcess_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        private ucPanel pnlList;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.pnlList = new BradaTia.Windows.Forms.ucPanel();
            this.SuspendLayout();

            this.pnlList.BackColor = Color.Black;
            this.pnlList.Border = true;
            this.pnlList.Dock = DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(204, 166);

            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.ClientSize = new System.Drawing.Size(204, 166);
            this.Controls.Add(this.pnlList);
            this.Name = "FormProcess";
            this.Text = "FormProcess";
            this.Deactivate += new System.EventHandler(this.FormProcess_Deactivate);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
