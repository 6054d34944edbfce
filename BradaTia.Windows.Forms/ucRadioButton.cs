using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// A round check mark before the text. Checking one unchecks the ucRadioButtons beside it in
    /// the same parent.
    /// </summary>
    public class ucRadioButton : ucBaseControl
    {
        public event EventHandler CheckedChanged = null;

        private bool _checked = false;
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                if (value && Parent != null)
                {
                    foreach (Control c in Parent.Controls)
                    {
                        if (c != this && c is ucRadioButton)
                            (c as ucRadioButton).Checked = false;
                    }
                }
                Invalidate();
                if (CheckedChanged != null)
                    CheckedChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (Enabled && !Locked)
            {
                ApplicationEx.TouchingBeep();
                Checked = true;
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int mark = Math.Min(Height - 4, 24);
            int top = (Height - mark) / 2;
            using (Pen pen = new Pen(ForeColor, 2))
                e.Graphics.DrawEllipse(pen, 2, top, mark, mark);
            if (Checked)
            {
                using (Brush brush = new SolidBrush(ForeColor))
                    e.Graphics.FillEllipse(brush, 2 + mark / 4, top + mark / 4, mark / 2, mark / 2);
            }
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : Color.Gray))
                e.Graphics.DrawString(Text, Font, brush, new RectangleF(mark + 8, 0, Width - mark - 8, Height), format);
        }
    }
}
