/*
 * An image button drawn entirely in OnPaint into an off-screen bitmap, which is then copied to the
 * screen in one call. Mouse down and up toggle Active, and Active or Focused selects the active
 * image instead of the normal one. A disabled or grayed button shows a grayscale copy of Image
 * instead. The caption is measured, optionally shrunk to fit, then either centred vertically for
 * the number of lines it needs or pinned above BottomSpace, and coloured by state. Presses and
 * clicks are ignored while Locked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BradaTia.Windows.Properties;
using BradaTia.Text;
using BradaTia.Drawing.Imaging;

namespace BradaTia.Windows.Forms
{
    public class ucButton : ucBaseButton
    {
        public ucButton()
        {
        }
        #region Properties

        /// <summary>
        /// Hides the inherited Control.Focused; setting it repaints, so the highlighted image and
        /// the Chocolate caption follow the value.
        /// </summary>
        bool _focused = false;
        public bool Focused
        {
            get
            {
                return _focused;
            }
            set
            {
                _focused = value;
                Refresh();
            }
        }

        bool isBottomCenterAlignment = false;
        public bool IsBottomCenterAlignment
        {
            get
            {
                return isBottomCenterAlignment;
            }
            set
            {
                isBottomCenterAlignment = value;
            }
        }

        bool autoAdjustmentFont = false;
        [DefaultValue(false)]
        public bool AutoAdjustmentFont
        {
            get
            {
                return autoAdjustmentFont;
            }
            set
            {
                autoAdjustmentFont = value;
            }
        }

        ContentAlignment alignment = ContentAlignment.TopCenter;
        [DefaultValue(ContentAlignment.TopCenter)]
        public ContentAlignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }

        Image image = BradaTia.Windows.Properties.Resources.CrystalButton;
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                Refresh();
            }
        }

        /// <summary>
        /// Unlike Image, setting this does not repaint; the change shows at the next paint while
        /// Active or Focused.
        /// </summary>
        Image activeImage = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        public Image ActiveImage
        {
            get
            {
                return activeImage;
            }
            set
            {
                activeImage = value;
            }
        }

        PictureBoxSizeMode _SizeMode = PictureBoxSizeMode.StretchImage;
        [DefaultValue(PictureBoxSizeMode.StretchImage)]
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                return _SizeMode;
            }
            set
            {
                _SizeMode = value;
            }
        }

        bool active = false;
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // Repaints only on an actual change, so repeated mouse events with the same state
                // cause no extra redraw.
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }

        bool isGrayed = false;
        /// <summary>
        /// Affects only the image: a grayed but enabled button still draws its caption in the
        /// enabled colours.
        /// </summary>
        public bool IsGrayed
        {
            get
            {
                return isGrayed;
            }
            set
            {
                isGrayed = value;
            }
        }

        int bottomSpace = 25;
        [DefaultValue(25)]
        public int BottomSpace
        {
            get
            {
                return bottomSpace;
            }
            set
            {
                bottomSpace = value;
            }
        }
        #endregion
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                Active = true;
                base.OnMouseDown(e);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                Active = false;
                base.OnMouseUp(e);
            }
        }
        protected override void OnClick(EventArgs e)
        {
            if (!Locked)
            {
                // The beep sounds before the Click event handlers run.
                ApplicationEx.TouchingBeep();
                base.OnClick(e);
            }
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            // Routes a double-click to OnClick, so a quick second press still beeps and raises
            // Click.
            OnClick(e);
        }

        #region  Paint
        bool transparent = false;
        public bool Transparent
        {
            get { return transparent; }
            set { transparent = value; }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is composed on this bitmap first and copied to the screen once at the
            // end, so the image and text appear together.
            Bitmap bits = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bits);
            if (Enabled && !isGrayed)
            {
                if (Active || Focused)
                {
                    if (activeImage != null)
                    {
                        g.DrawImage(ActiveImage, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    if (image != null)
                    {
                        g.DrawImage(Image, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    }
                }
            }
            else
            {
                // When disabled or grayed, the grayscale bitmap is always built from Image, even
                // while Active, and is disposed right after drawing.
                Bitmap bmp = GrayScale.ToGray(Image);
                g.DrawImage(bmp, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                bmp.Dispose();
            }

            // Text
            string txt = this.Text;
            if (!string.IsNullOrEmpty(txt))
            {
                Font fnt = Font;
                SizeF size = e.Graphics.MeasureString(txt, fnt);
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time until the measured width is at most 95%
                    // of the button width, creating a new Font on each pass.
                    while (size.Width > Width * 0.95f)
                    {
                        fnt = new Font(fnt.Name, fnt.Size - 1, fnt.Style);
                        size = e.Graphics.MeasureString(txt, fnt);
                    }
                }

                // This is the number of lines the caption needs at this width, and y then centres
                // that many lines. For example, a 250 px measurement on a 100 px button gives 3
                // lines; with 20 px lines in a 100 px client area, y = (100 - 60) / 2 = 20.
                int leng = (int)Math.Ceiling(size.Width / Width);

                // 젤 아래쪽 Y 위치 계산 수정. 라벨 텍스트 보다 과도하게 여유공간을 부여 했을떄를 위하여
                float y = (ClientRectangle.Height - size.Height * leng) / 2;

                // Only a single unbroken word that overflows is passed to Formatter.AutoNewline
                // with the font and width; text with a space or hyphen is drawn as is.
                if (leng > 1 && txt.IndexOf(' ') == -1 && txt.IndexOf('-') == -1)
                {
                    txt = Formatter.AutoNewline(txt, fnt, Width);
                }

                StringFormat format = new StringFormat();

                // Only the horizontal part of Alignment is used: TopLeft maps to Near, TopCenter
                // to Center, and every other value, including the middle and bottom ones, to Far.
                if (Alignment == ContentAlignment.TopLeft)
                {
                    format.Alignment = StringAlignment.Near;
                }
                else if (Alignment == ContentAlignment.TopCenter)
                {
                    format.Alignment = StringAlignment.Center;
                }
                else
                {
                    format.Alignment = StringAlignment.Far;
                }
                if (IsBottomCenterAlignment)
                {
                    // Replaces the centred y, placing one line of text BottomSpace pixels above
                    // the bottom edge.
                    y = ClientRectangle.Height - size.Height - bottomSpace;
                }
                RectangleF drawRect = new RectangleF(0, y, ClientRectangle.Width, ClientRectangle.Height - y);
                // Disabled or Locked captions are DimGray; otherwise they are Chocolate while
                // Active or Focused, else ForeColor.
                if (!(Enabled && !Locked))
                {
                    g.DrawString(txt, fnt, new SolidBrush(Color.DimGray), drawRect, format);
                }
                else
                {
                    g.DrawString(txt, fnt, new SolidBrush((Active || Focused) ? Color.Chocolate : ForeColor), drawRect, format);
                }
            }
            e.Graphics.DrawImage(bits, 0, 0);
            g.Dispose();
            bits.Dispose();
        }
        
        /// <summary>
        /// Left empty, so no background fill is painted before OnPaint draws its bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

    }
}
