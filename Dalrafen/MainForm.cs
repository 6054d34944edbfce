using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Instrument.Multimeters;
using BradaTia.Windows.Forms;
using Dalrafen.Apps;
using Dalrafen.Apps.Calibrators;

namespace Dalrafen
{
    /// <summary>
    /// The 800x480 screen: a 75-px header whose two buttons switch the page below between the
    /// calibrator page and the apps page.
    /// </summary>
    public class MainForm : Form
    {
        private ucButton btnCalibrator = new ucButton();
        private ucButton btnApps = new ucButton();
        public readonly uCalibrator Calibrator = new uCalibrator();
        public readonly uApplication Apps = new uApplication();

        public MainForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            ClientSize = new Size(800, 480);
            BackColor = Color.Black;
            Text = "Dalrafen";

            btnCalibrator.Bounds = new Rectangle(1, 1, 198, 73);
            btnApps.Bounds = new Rectangle(200, 1, 198, 73);
            btnCalibrator.Text = "Calibrator";
            btnApps.Text = "Apps";
            foreach (ucButton b in new ucButton[] { btnCalibrator, btnApps })
            {
                b.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
                b.ForeColor = Color.White;
                b.Click += new EventHandler(Header_Click);
                Controls.Add(b);
            }

            Calibrator.Location = Apps.Location = new Point(0, 75);
            Controls.Add(Calibrator);
            Controls.Add(Apps);
            Apps.Load(AppEnabled);
            ShowPage(Calibrator);
        }

        /// <summary>
        /// An app that needs the multimeter is offered only when the multimeter answered.
        /// </summary>
        public static bool AppEnabled(Appbase app)
        {
            return !app.DMMRequired || Multimeter.Entity.Enabled;
        }

        private void Header_Click(object sender, EventArgs e)
        {
            ShowPage(sender == btnApps ? (Control)Apps : Calibrator);
        }

        public void ShowPage(Control page)
        {
            Calibrator.Visible = page == Calibrator;
            Apps.Visible = page == Apps;
            btnCalibrator.Focused = page == Calibrator;
            btnApps.Focused = page == Apps;
        }
    }
}
