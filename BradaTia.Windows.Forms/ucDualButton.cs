using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// One button split in halves, the two-part sibling of ucTrebleButton: a tap on the left half
    /// raises OnLeftClick, on the right half OnRightClick. The pressed half shows ImageLeft or
    /// ImageRight.
    /// </summary>
    public class ucDualButton : ucBaseControl
    {
        public event OnDualButtonClickedEventHandler OnLeftClick = null;
        public event OnDualButtonClickedEventHandler OnRightClick = null;

        private bool leftPressed = false;
        private bool active = false;

        private Image image = BradaTia.Windows.Properties.Resources.CrystalButton;
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Refresh();
            }
        }

        private Image imageLeft = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        public Image ImageLeft
        {
            get { return imageLeft; }
            set { imageLeft = value; }
        }

        private Image imageRight = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        public Image ImageRight
        {
            get { return imageRight; }
            set { imageRight = value; }
        }

        private String _TextLeft = String.Empty;
        public String TextLeft
        {
            get { return _TextLeft; }
            set
            {
                _TextLeft = value;
                Refresh();
            }
        }

        private String _TextRight = String.Empty;
        public String TextRight
        {
            get { return _TextRight; }
            set
            {
                _TextRight = value;
                Refresh();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                leftPressed = e.X <= ClientRectangle.Width / 2;
                active = true;
                Refresh();
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                active = false;
                Refresh();
                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Locked)
            {
                ApplicationEx.TouchingBeep();
                OnDualButtonClickedEventHandler handler = leftPressed ? OnLeftClick : OnRightClick;
                if (handler != null)
                    handler(this, e);
                base.OnClick(e);
            }
        }

        /// <summary>
        /// Every tap counts as a click, as on ucTrebleButton.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bits = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bits);
            Image face = active ? (leftPressed ? ImageLeft : ImageRight) : Image;
            if (face != null)
            {
                if (Enabled)
                    g.DrawImage(face, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, face.Width, face.Height), GraphicsUnit.Pixel);
                else
                {
                    Bitmap gray = BradaTia.Drawing.Imaging.GrayScale.ToGray(face);
                    g.DrawImage(gray, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, face.Width, face.Height), GraphicsUnit.Pixel);
                    gray.Dispose();
                }
            }

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            Brush brush = new SolidBrush(Locked ? Color.DimGray : (Enabled ? ForeColor : Color.Gray));
            g.DrawString(TextLeft, Font, brush, new RectangleF(0, 0, Width / 2f, Height), format);
            g.DrawString(TextRight, Font, brush, new RectangleF(Width / 2f, 0, Width / 2f, Height), format);
            brush.Dispose();

            e.Graphics.DrawImage(bits, 0, 0);
            g.Dispose();
            bits.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
