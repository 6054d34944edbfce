using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Advantech;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// The program's message box: a borderless pop-up with the caption, the text and one button
    /// per answer that MessageBoxButtons offers. An error or warning icon beeps.
    /// </summary>
    public class IMessageBox : Form
    {
        private ucLabel lblCaption = new ucLabel();
        private ucLabel lblText = new ucLabel();

        private IMessageBox(string text, string caption, MessageBoxButtons buttons)
        {
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            this.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(560, 280);

            this.lblCaption.Text = caption;
            this.lblCaption.Alignment = ContentAlignment.MiddleCenter;
            this.lblCaption.Border = true;
            this.lblCaption.Bounds = new Rectangle(0, 0, 560, 50);
            this.lblText.Text = text;
            this.lblText.Alignment = ContentAlignment.MiddleCenter;
            this.lblText.Bounds = new Rectangle(10, 55, 540, 145);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblText);

            DialogResult[] answers = Answers(buttons);
            for (int i = 0; i < answers.Length; i++)
            {
                ucButton button = new ucButton();
                button.Text = answers[i].ToString();
                button.Tag = answers[i];
                button.Bounds = new Rectangle(280 - answers.Length * 75 + i * 150 + 5, 210, 140, 60);
                button.Click += delegate(object sender, EventArgs e) { DialogResult = (DialogResult)((Control)sender).Tag; };
                this.Controls.Add(button);
            }
        }

        private static DialogResult[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new DialogResult[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new DialogResult[] { DialogResult.OK };
            }
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (icon == MessageBoxIcon.Error || icon == MessageBoxIcon.Warning)
                ISusi.BeepError();
            using (IMessageBox box = new IMessageBox(text, caption, buttons))
            {
                return box.ShowDialog();
            }
        }
    }
}
