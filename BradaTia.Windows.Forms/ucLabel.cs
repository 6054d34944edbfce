using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// An owner-drawn label: Background image (SizeMode), Border, Text in Alignment.
    /// IsNumericTextAlign right-aligns text that is a number, IsVerticalTopAlignment puts the text
    /// at the top. A touch held for a second raises OnLabelLongTouched.
    /// </summary>
    public class ucLabel : ucBaseControl
    {
        public event OnLabelLongTouchedEventHandler OnLabelLongTouched = null;

        private Timer longTouch = new Timer();

        public ucLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            longTouch.Interval = 1000;
            longTouch.Tick += delegate
            {
                longTouch.Stop();
                if (OnLabelLongTouched != null)
                    OnLabelLongTouched(this, EventArgs.Empty);
            };
        }

        private ContentAlignment alignment = ContentAlignment.MiddleLeft;
        public ContentAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Invalidate();
            }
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

        private PictureBoxSizeMode sizeMode = PictureBoxSizeMode.StretchImage;
        public PictureBoxSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                sizeMode = value;
                Invalidate();
            }
        }

        public bool Border { get; set; }
        public bool IsNumericTextAlign { get; set; }
        public bool IsVerticalTopAlignment { get; set; }

        private bool transparent = false;
        public bool Transparent
        {
            get { return transparent; }
            set
            {
                transparent = value;
                if (value) BackColor = Color.Transparent;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (OnLabelLongTouched != null) longTouch.Start();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            longTouch.Stop();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (background != null)
                e.Graphics.DrawImage(background, ImageBounds(background));

            if (!string.IsNullOrEmpty(Text))
            {
                double number;
                ContentAlignment align = IsNumericTextAlign && double.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                    ? ContentAlignment.MiddleRight : alignment;
                StringFormat format = new StringFormat();
                int a = (int)align;
                // ContentAlignment holds one bit per cell: 0x111 left, 0x222 center, 0x444 right;
                // 0x007 top, 0x070 middle, 0x700 bottom.
                format.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                format.LineAlignment = IsVerticalTopAlignment || (a & 0x007) != 0 ? StringAlignment.Near : (a & 0x070) != 0 ? StringAlignment.Center : StringAlignment.Far;
                using (Brush brush = new SolidBrush(Enabled ? ForeColor : Color.Gray))
                    e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }

            if (Border)
            {
                using (Pen pen = new Pen(Color.Gray))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }

        private Rectangle ImageBounds(Image image)
        {
            switch (sizeMode)
            {
                case PictureBoxSizeMode.Normal:
                case PictureBoxSizeMode.AutoSize:
                    return new Rectangle(0, 0, image.Width, image.Height);
                case PictureBoxSizeMode.CenterImage:
                    return new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                case PictureBoxSizeMode.Zoom:
                    float scale = Math.Min((float)Width / image.Width, (float)Height / image.Height);
                    int w = (int)(image.Width * scale), h = (int)(image.Height * scale);
                    return new Rectangle((Width - w) / 2, (Height - h) / 2, w, h);
                default:
                    return ClientRectangle;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) longTouch.Dispose();
            base.Dispose(disposing);
        }
    }
}
