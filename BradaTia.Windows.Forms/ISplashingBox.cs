using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// A wait box over the owner form: the message with a busy animation, shown by ShowBox until
    /// CloseBox. Only one is shown at a time.
    /// </summary>
    public class ISplashingBox : Form
    {
        private static ISplashingBox box = null;

        private ISplashingBox(string message)
        {
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            this.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 120);

            IAnimationBox animation = new IAnimationBox();
            animation.ForeColor = Color.White;
            animation.Bounds = new Rectangle(20, 30, 60, 60);
            ucLabel label = new ucLabel();
            label.Text = message;
            label.Border = false;
            label.Bounds = new Rectangle(90, 10, 360, 100);
            this.Controls.Add(animation);
            this.Controls.Add(label);
        }

        /// <summary>Centred over the owner, a form or a control on one (the calibrator page).</summary>
        public static void ShowBox(Control owner, string message)
        {
            CloseBox();
            box = new ISplashingBox(message);
            if (owner != null)
            {
                box.StartPosition = FormStartPosition.Manual;
                Rectangle r = owner.RectangleToScreen(owner.ClientRectangle);
                box.Location = new Point(r.X + (r.Width - box.Width) / 2, r.Y + (r.Height - box.Height) / 2);
            }
            box.Show(owner == null ? null : owner.FindForm());
            box.Refresh();
        }

        public static void CloseBox()
        {
            if (box != null)
            {
                box.Close();
                box.Dispose();
                box = null;
            }
        }
    }
}
