using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Modal text entry on the on-screen keyboard: Enter or Done closes with OK and PadText holds
    /// the text.
    /// </summary>
    public class IKeypadBox : Form
    {
        private ucToolBar tlbKeypadBox;
        private ucKeypad keypad;

        public IKeypadBox()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return this.tlbKeypadBox.Text; }
            set { this.tlbKeypadBox.Text = value; }
        }

        public int MaxLength
        {
            get { return this.keypad.MaxLength; }
            set { this.keypad.MaxLength = value; }
        }

        public string PadText
        {
            get { return this.keypad.Text; }
            set { this.keypad.Text = value; }
        }

        private void keypad_OnEnter(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.tlbKeypadBox = new ucToolBar();
            this.keypad = new ucKeypad();
            this.SuspendLayout();
            // 
            // tlbKeypadBox
            // 
            this.tlbKeypadBox.Dock = DockStyle.Top;
            this.tlbKeypadBox.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.tlbKeypadBox.ForeColor = Color.White;
            this.tlbKeypadBox.Name = "tlbKeypadBox";
            this.tlbKeypadBox.Size = new Size(800, 73);
            this.tlbKeypadBox.OnDoneButtonClicked += new EventHandler(this.keypad_OnEnter);
            this.tlbKeypadBox.OnCloseButtonClicked += new EventHandler(this.btnClose_Click);
            // 
            // keypad
            // 
            this.keypad.BackColor = Color.Black;
            this.keypad.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
            this.keypad.ForeColor = Color.White;
            this.keypad.Location = new Point(5, 79);
            this.keypad.Name = "keypad";
            this.keypad.Size = new Size(790, 396);
            this.keypad.OnPadEnter += new OnPadEnterEventHandler(this.keypad_OnEnter);
            // 
            // IKeypadBox
            // 
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.keypad);
            this.Controls.Add(this.tlbKeypadBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "IKeypadBox";
            this.ResumeLayout(false);
        }
    }
}
