/*
 * Shows a single reused, borderless message window: a caption drawn across the top, an icon, a
 * message label, a Done button and an optional "do not prompt again" check box. Callers go through
 * Entity and one of the Show overloads. Each overload restores the default sizes, measures the
 * message, and shrinks the font when the text is too wide. It then sizes the label and window to
 * the text and centres the window on the primary screen. The longest overload can also store a
 * callback that Done invokes with the check box state, and can arm a timer that hides the window.
 * Done, the timer and deactivation hide the form instead of closing it, so the same instance
 * serves the next call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace BradaTia.Windows.Forms
{
    public class IExceptionBox : Form
    {
        #region WIndows Form Designer Define

        /// <summary>
        /// Disposed along with the form, but only when something has assigned it;
        /// InitializeComponent leaves it null.
        /// </summary>
        private IContainer components = null;

        private ucPanel ucPanel1;
        private ucPictureBox ucPictureBox1;
        private ucLabel lblMessage;
        private ucButton btnDone;
        private ucCheckBox cbxNotPrompt;
        private ucLabel lblNotPrompt;

        /// <summary>
        /// Disposes the component container when it exists, then lets the base form release its
        /// controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(IExceptionBox));
            ucPanel1 = new ucPanel();
            lblNotPrompt = new ucLabel();
            cbxNotPrompt = new ucCheckBox();
            btnDone = new ucButton();
            lblMessage = new ucLabel();
            ucPictureBox1 = new ucPictureBox();
            ucPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // ucPanel1
            //
            ucPanel1.BackColor = Color.Black;
            ucPanel1.Background = (System.Drawing.Image)resources.GetObject("ucPanel1.Background");
            ucPanel1.Controls.Add(this.lblNotPrompt);
            ucPanel1.Controls.Add(this.cbxNotPrompt);
            ucPanel1.Controls.Add(this.btnDone);
            ucPanel1.Controls.Add(this.lblMessage);
            ucPanel1.Controls.Add(this.ucPictureBox1);
            ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucPanel1.Location = new System.Drawing.Point(0, 0);
            ucPanel1.Name = "ucPanel1";
            ucPanel1.Size = new System.Drawing.Size(660, 204);
            ucPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.ucPanel1_Paint);
            //
            // lblNotPrompt
            //
            this.lblNotPrompt.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F,
                System.Drawing.FontStyle.Regular);
            this.lblNotPrompt.ForeColor = System.Drawing.Color.White;
            this.lblNotPrompt.LocalizableTextKeyword = "Exception_NotPrompt";
            this.lblNotPrompt.Location = new System.Drawing.Point(365, 150);
            this.lblNotPrompt.Name = "lblNotPrompt";
            this.lblNotPrompt.Size = new System.Drawing.Size(280, 40);
            this.lblNotPrompt.TabIndex = 7;
            this.lblNotPrompt.Text = "Do not prompt again.";
            this.lblNotPrompt.Transparent = true;
            //
            // cbxNotPrompt
            //
            this.cbxNotPrompt.Location = new System.Drawing.Point(300, 150);
            this.cbxNotPrompt.Name = "cbxNotPrompt";
            this.cbxNotPrompt.Size = new System.Drawing.Size(65, 40);
            this.cbxNotPrompt.TabIndex = 6;
            //
            // btnDone
            //
            this.btnDone.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F,
                System.Drawing.FontStyle.Regular);
            this.btnDone.ForeColor = System.Drawing.Color.White;
            this.btnDone.LocalizableTextKeyword = "Dalrafen_Done";
            this.btnDone.Location = new System.Drawing.Point(126, 150);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(154, 40);
            this.btnDone.TabIndex = 4;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            //
            // lblMessage
            //
            this.lblMessage.BackColor = System.Drawing.Color.Black;
            this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F,
                System.Drawing.FontStyle.Regular);
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(74, 45);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(564, 95);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "ucLabel1";
            //
            // ucPictureBox1
            //
            ucPictureBox1.BackColor = Color.Black;
            ucPictureBox1.Image = (System.Drawing.Image)resources.GetObject("ucPictureBox1.Image");
            ucPictureBox1.Location = new System.Drawing.Point(18, 67);
            ucPictureBox1.Name = "ucPictureBox1";
            ucPictureBox1.Size = new System.Drawing.Size(50, 50);
            ucPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            //
            // IExceptionBox
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(660, 204);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F,
                System.Drawing.FontStyle.Regular);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IExceptionBox";
            this.Text = "Exception";
            ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        #region Entity define

        /// <summary>
        /// Lazily created single instance shared by every caller of Entity.
        /// </summary>
        private static IExceptionBox _entity = null;

        /// <summary>
        /// Creates the form on first read and returns that same instance afterwards; because the
        /// form only ever hides itself, the instance is reused.
        /// </summary>
        public static IExceptionBox Entity
        {
            get
            {
                if (_entity == null)
                    _entity = new IExceptionBox();
                return _entity;
            }
        }

        #endregion

        /// <summary>
        /// A Windows Forms timer, so Tick is raised on the UI thread and can safely hide the form.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Set only when the check box is shown; Done passes it the check box state.
        /// </summary>
        private Action<bool> notPromptCheckAction = null;
        /// <summary>
        /// Restored at the start of every Show so that the widths from an earlier long message do
        /// not carry over.
        /// </summary>
        private Size defaultMessageSize = new Size(430, 95);
        private Size defaultWindowSize = new Size(530, 204);
        private Font defaultFont = new Font("Lucida Sans Unicode", 12f, FontStyle.Regular);

        #region publish method

        #region entity & member

        /// <summary>
        /// Private so that instances come only from Entity; the Tick handler is attached once here.
        /// </summary>
        private IExceptionBox()
        {
            InitializeComponent();
            timer.Tick += timer_Tick;
        }

        /// <summary>
        /// Hides the "do not prompt again" controls and never arms the auto-hide timer.
        /// </summary>
        public void Show(string message, string caption)
        {
            this.Text = caption;

            this.cbxNotPrompt.Visible = this.lblNotPrompt.Visible = false;

            #region show message

            this.Size = defaultWindowSize;
            this.lblMessage.Size = defaultMessageSize;
            this.lblMessage.Font = defaultFont;

            Graphics g = this.lblMessage.CreateGraphics();
            SizeF size = g.MeasureString(message, this.defaultFont);
            if (size.Width > lblMessage.Width) //Msg is too long
            {
                // The limit is the screen width minus 105; on a 1920-pixel-wide screen a message
                // up to 1815 pixels keeps the default font.
                if (size.Width > Screen.PrimaryScreen.Bounds.Width - 105)
                //msg too length for software, decrease message font
                {
                    // Tries sizes 12, 11.5, 11 and so on, and keeps the first one that fits. If
                    // none fits, the label keeps the default font while size holds the last
                    // measurement.
                    for (float fontSize = this.lblMessage.Font.Size; fontSize > 0; fontSize -= 0.5f)
                    {
                        Font f = new Font(this.lblMessage.Font.Name, fontSize, this.lblMessage.Font.Style);
                        size = g.MeasureString(message, f);
                        if (size.Width <= Screen.PrimaryScreen.Bounds.Width - 105)
                        //msg length can show in message label
                        {
                            this.lblMessage.Font = f;
                            break;
                        }
                    }
                }
            }
            g.Dispose();


            // For example, a 600-pixel message gives a 605-pixel label and a 705-pixel window; the
            // extra 100 pixels leave room for the icon at the left.
            this.lblMessage.Width = (int) size.Width + 5;
            this.Width = this.lblMessage.Width + 100;

            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width)/2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height)/2;

            this.btnDone.Left = (Width - this.btnDone.Width) / 2;

            this.lblMessage.Text = message;

            #endregion

            // Non-modal show, so the call returns immediately.
            Entity.Show();
        }

        /// <summary>
        /// Show the exception msg
        /// </summary>
        /// <param name="message">message content</param>
        /// <param name="caption">exception form caption</param>
        /// <param name="timeout">if timeout is equals or less zero , need to manually close the form, else the form will auto close when reach the preseting time</param>
        public void Show(string message, string caption, int timeout)
        {
            // Passes a timeout but no check box and no callback.
            Show(message, caption, timeout, false, null);
        }

        /// <summary>
        /// Show the exception msg
        /// </summary>
        /// <param name="message">message content</param>
        /// <param name="caption">exception form caption</param>
        /// <param name="timeout">if timeout is equals or less zero , need to manually close the form, else the form will auto close when reach the preseting time</param>
        /// <param name="isNotPromptVisible">determine whether the 'not prompt again' label&check box is visible</param>
        /// <param name="checkAction">the action to be invoked when click the 'done' button.External method can get the state of the 'not prompt again' check box</param>
        public void Show(string message, string caption, int timeout, bool isNotPromptVisible, Action<bool> checkAction)
        {
            this.Text = caption;

            #region show message

            this.Size = defaultWindowSize;

            if (isNotPromptVisible)
            {
                // Unchecked on every show so that the state from a previous prompt is not reported
                // again.
                cbxNotPrompt.Checked = false;
                this.cbxNotPrompt.Visible = this.lblNotPrompt.Visible = true;
                notPromptCheckAction = checkAction;
            }
            else
            {
                this.cbxNotPrompt.Visible = this.lblNotPrompt.Visible = false;
                notPromptCheckAction = null;
            }


            this.lblMessage.Size = defaultMessageSize;
            this.lblMessage.Font = defaultFont;

            Graphics g = this.lblMessage.CreateGraphics();
            SizeF size = g.MeasureString(message, this.defaultFont);
            if (size.Width > lblMessage.Width) //Msg is too long
            {
                if (size.Width > Screen.PrimaryScreen.Bounds.Width - 105)
                //msg too length for software, decrease message font
                {
                    for (float fontSize = this.lblMessage.Font.Size; fontSize > 0; fontSize -= 0.5f)
                    {
                        Font f = new Font(this.lblMessage.Font.Name, fontSize, this.lblMessage.Font.Style);
                        size = g.MeasureString(message, f);
                        if (size.Width <= Screen.PrimaryScreen.Bounds.Width - 105)
                        //msg length can show in message label
                        {
                            this.lblMessage.Font = f;
                            break;
                        }
                    }
                }
            }
            g.Dispose();


            this.lblMessage.Width = (int) size.Width + 5;
            // The label is resized to its own text, which may have been localized, so the window
            // width can account for it.
            Graphics notPromptGraphics = lblNotPrompt.CreateGraphics();
            var lblNotPromptSize = notPromptGraphics.MeasureString(lblNotPrompt.Text, lblNotPrompt.Font);
            lblNotPrompt.Width = (int) lblNotPromptSize.Width + 5;
            notPromptGraphics.Dispose();


            if (isNotPromptVisible)
            {
                // Example: with a 500-pixel message label and a 200-pixel check box label, 600 is
                // not at most 585, so the width is 600. With a 300-pixel message label the width
                // becomes 570.
                if (lblMessage.Width + 100 <= 365 + lblNotPrompt.Width + 20)
                    Width = 350 + lblNotPrompt.Width + 20;
                else
                    Width = lblMessage.Width + 100;
            }
            else
                this.Width = lblMessage.Width + 100;

            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width)/2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height)/2;

            if (isNotPromptVisible)
            {
                // Reserves 70 pixels on the left for the icon and centres the button, gap, box and
                // label in the rest. With width 570, button 154, box 65 and label 200, this gives
                // 70 + 61/2 = 100.
                int basePosX = 70 + (Width - 70 - btnDone.Width - 20 - cbxNotPrompt.Width - lblNotPrompt.Width)/2;
                btnDone.Left = basePosX;
                cbxNotPrompt.Left = btnDone.Right + 20;
                lblNotPrompt.Left = cbxNotPrompt.Right + 4;
            }
            else
                btnDone.Left = (Width - btnDone.Width)/2;


            this.lblMessage.Text = message;

            #endregion

            Entity.Show();
            // Disarmed before any re-arm so that a pending tick from an earlier call cannot hide
            // this message; the interval is in milliseconds.
            timer.Enabled = false;
            if (timeout > 0)
            {
                timer.Interval = timeout;
                timer.Enabled = true;
            }
        }

        #endregion

        #endregion

        #region common method

        /// <summary>
        /// One-shot: the timer stops itself and then hides the form.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Enabled = false;
            this.Visible = false;
        }

        /// <summary>
        /// Hides the window as soon as another window is activated, for example when the user
        /// clicks elsewhere.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Draws the caption centred horizontally and vertically within the top 40-pixel band of
        /// the panel.
        /// </summary>
        private void ucPanel1_Paint(object sender, PaintEventArgs e)
        {
            //show entity title
            if (!string.IsNullOrEmpty(this.Text))
            {
                Graphics graphics = e.Graphics;
                SizeF textSize = e.Graphics.MeasureString(this.Text, this.Font);

                float x = 0f;
                float y = 0f;

                x = (this.ClientRectangle.Width - textSize.Width)/2f;
                y = (40f - textSize.Height)/2f;

                graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), x,
                    y);
            }
        }


        #region common event

        /// <summary>
        /// Stops any pending auto-hide, reports the check box state when a callback was stored, and
        /// then hides the form.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            if (timer.Enabled)
            {
                timer.Enabled = false;
            }
            if (notPromptCheckAction != null)
                notPromptCheckAction(cbxNotPrompt.Checked);
            Visible = false;
        }

        #endregion

        #endregion
    }
}
