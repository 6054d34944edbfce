using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// A panel with a stretched Background image, an optional Border and its Text drawn as a
    /// title in TextFont.
    /// </summary>
    public class ucPanel : Panel
    {
        public ucPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        private Image background = null;
        public Image Background
        {
            get { return background; }
            set
            {
                background = value;
                Invalidate();
            }
        }

        private bool border = false;
        public bool Border
        {
            get { return border; }
            set
            {
                border = value;
                Invalidate();
            }
        }

        private Font textFont = null;
        public Font TextFont
        {
            get { return textFont ?? Font; }
            set
            {
                textFont = value;
                Invalidate();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (background != null)
                e.Graphics.DrawImage(background, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);
            if (!string.IsNullOrEmpty(Text) && textFont != null)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                using (Brush brush = new SolidBrush(ForeColor))
                    e.Graphics.DrawString(Text, TextFont, brush, new RectangleF(0, 8, Width, TextFont.Height + 8), format);
            }
            if (border)
            {
                using (Pen pen = new Pen(Color.Gray))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            base.OnPaint(e);
        }
    }
}
