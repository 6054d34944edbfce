using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Advantech;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Modal code entry: closes with OK only when the code typed is one of the passwords given.
    /// </summary>
    public class IPasswordBox : Form
    {
        private ucToolBar tlbPasswordBox;
        private ucPasswordPad passwordPad;

        public IPasswordBox(string[] passwords)
        {
            InitializeComponent();
            this.passwordPad.PasswordCollection = passwords;
        }

        private void passwordPad_OnEnter(object sender, EventArgs e)
        {
            if (this.passwordPad.IsValidPassword())
                DialogResult = DialogResult.OK;
            else
            {
                ISusi.BeepError();
                this.passwordPad.SetError();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.tlbPasswordBox = new ucToolBar();
            this.passwordPad = new ucPasswordPad();
            this.SuspendLayout();
            // 
            // tlbPasswordBox
            // 
            this.tlbPasswordBox.Dock = DockStyle.Top;
            this.tlbPasswordBox.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.tlbPasswordBox.ForeColor = Color.White;
            this.tlbPasswordBox.Name = "tlbPasswordBox";
            this.tlbPasswordBox.Size = new Size(800, 73);
            this.tlbPasswordBox.OnDoneButtonClicked += new EventHandler(this.passwordPad_OnEnter);
            this.tlbPasswordBox.OnCloseButtonClicked += new EventHandler(this.btnClose_Click);
            // 
            // passwordPad
            // 
            this.passwordPad.BackColor = Color.Black;
            this.passwordPad.Font = new Font("Lucida Sans Unicode", 22F, FontStyle.Regular);
            this.passwordPad.ForeColor = Color.White;
            this.passwordPad.Location = new Point(160, 79);
            this.passwordPad.Name = "passwordPad";
            this.passwordPad.Size = new Size(470, 383);
            this.passwordPad.OnPadEnter += new ucPasswordPad.OnPadEnterEventHandler(this.passwordPad_OnEnter);
            // 
            // IPasswordBox
            // 
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.passwordPad);
            this.Controls.Add(this.tlbPasswordBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "IPasswordBox";
            this.ResumeLayout(false);
        }
    }
}
