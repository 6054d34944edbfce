using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BradaTia.Advantech;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Modal numeric entry: closes with OK only when the value lies within Lower and Upper,
    /// inclusive. A CompoundRange "v|(lo,hi)" accepts v or a value in lo..hi instead.
    /// </summary>
    public class INumericBox : Form
    {
        private ucToolBar tlbNumericBox;
        private ucNumericPad numPad;

        private double _lower = double.MinValue;
        private double _upper = double.MaxValue;
        private string _compoundRange = string.Empty;

        public INumericBox()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return this.tlbNumericBox.Text; }
            set { this.tlbNumericBox.Text = value; }
        }

        public double Lower
        {
            get { return this._lower; }
            set { this._lower = value; }
        }

        public double Upper
        {
            get { return this._upper; }
            set { this._upper = value; }
        }

        /// <summary>
        /// Writes through the pad's text, so Value reads back whatever the pad parses from it.
        /// </summary>
        public double Value
        {
            get { return numPad.Value; }
            set { numPad.Text = value.ToString(CultureInfo.InvariantCulture); }
        }

        public PadStyle Style
        {
            get { return numPad.Style; }
            set { numPad.Style = value; }
        }

        public string CompoundRange
        {
            get { return this._compoundRange; }
            set { this._compoundRange = value ?? string.Empty; }
        }

        private bool IsAccepted(double value)
        {
            if (this._compoundRange.Length == 0)
                return value >= this.Lower && value <= this.Upper;

            string[] parts = this._compoundRange.Split('|');
            string[] range = parts[1].Trim('(', ')', ' ').Split(',');
            return value == double.Parse(parts[0], CultureInfo.InvariantCulture)
                || (value >= double.Parse(range[0], CultureInfo.InvariantCulture) && value <= double.Parse(range[1], CultureInfo.InvariantCulture));
        }

        private void numPad_OnEnter(object sender, EventArgs e)
        {
            // NaN fails every comparison, so an entry that is no number is refused too.
            if (IsAccepted(this.numPad.Value))
                DialogResult = DialogResult.OK;
            else
            {
                ISusi.BeepError();
                this.numPad.SetError();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.tlbNumericBox = new ucToolBar();
            this.numPad = new ucNumericPad();
            this.SuspendLayout();
            // 
            // tlbNumericBox
            // 
            this.tlbNumericBox.Dock = DockStyle.Top;
            this.tlbNumericBox.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.tlbNumericBox.ForeColor = Color.White;
            this.tlbNumericBox.Name = "tlbNumericBox";
            this.tlbNumericBox.Size = new Size(800, 73);
            this.tlbNumericBox.OnDoneButtonClicked += new EventHandler(this.numPad_OnEnter);
            this.tlbNumericBox.OnCloseButtonClicked += new EventHandler(this.btnClose_Click);
            // 
            // numPad
            // 
            this.numPad.BackColor = Color.Black;
            this.numPad.Font = new Font("Lucida Sans Unicode", 22F, FontStyle.Regular);
            this.numPad.ForeColor = Color.White;
            this.numPad.Location = new Point(160, 79);
            this.numPad.Name = "numPad";
            this.numPad.Size = new Size(470, 383);
            this.numPad.Text = "0";
            this.numPad.OnPadEnter += new OnPadEnterEventHandler(this.numPad_OnEnter);
            // 
            // INumericBox
            // 
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 480);
            this.Controls.Add(this.numPad);
            this.Controls.Add(this.tlbNumericBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "INumericBox";
            this.ResumeLayout(false);
        }
    }
}
