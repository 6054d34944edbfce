/*
 * Implements a touch-style button split into three equal-width vertical zones, each with its own
 * pressed image, caption and click event. OnMouseDown picks the zone from the pointer's X
 * position, records it, copies that zone's image into the active image and sets Active, which
 * repaints. OnMouseUp clears Active. OnClick then raises the event of the zone recorded at mouse
 * down, so the recorded zone must be set before a click arrives. OnPaint builds the whole surface
 * in an offscreen bitmap: the idle, pressed or grayscale image, then the three captions, then one
 * copy to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace BradaTia.Windows.Forms
{
    public class ucTrebleButton : ucBaseControl
    {
        /// <summary>
        /// The new modifier hides a ButtonClicked member inherited from the base class. None holds
        /// only until the first mouse down.
        /// </summary>
        public new enum ButtonClicked { None, Left, Middle, Right };

        public event OnTrebleButtonClickedEventHandler OnLeftClick = null;
        public event OnTrebleButtonClickedEventHandler OnMiddleClick = null;
        public event OnTrebleButtonClickedEventHandler OnRightClick = null;

        /// <summary>
        /// Written by OnMouseDown and read by OnClick. While it is still None, OnClick falls
        /// through to its last branch and raises OnRightClick.
        /// </summary>
        private ButtonClicked OnButtonClicked = ButtonClicked.None;

        private ContentAlignment alignment = ContentAlignment.TopCenter;
        private Image image = null;
        /// <summary>
        /// Set only in OnMouseDown, from the zone image of the hit zone, and painted while Active
        /// is true. It has no setter, so only the three zone images can change what is shown when
        /// pressed.
        /// </summary>
        private Image activeImage = null;
        private Image imageLeft = null;
        private Image imageRight = null;
        private Image imageMiddle = null;

        /// <summary>
        /// The setter does not repaint, so a new value shows on the next paint. OnPaint tests only
        /// TopLeft and TopCenter; any other value right-aligns each caption within its third.
        /// </summary>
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
        /// <summary>
        /// OnPaint reads this image's Width and Height for the idle and disabled states, so it
        /// needs to be assigned before the control is first painted.
        /// </summary>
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
        public Image ActiveImage
        {
            get
            {
                return activeImage;
            }
        }
        /// <summary>
        /// The zone images do not repaint when set; they are only copied into activeImage on the
        /// next mouse down.
        /// </summary>
        public Image ImageLeft
        {
            get
            {
                return imageLeft;
            }
            set
            {
                imageLeft = value;
            }
        }
        public Image ImageMiddle
        {
            get
            {
                return imageMiddle;
            }
            set
            {
                imageMiddle = value;
            }
        }
        public Image ImageRight
        {
            get
            {
                return imageRight;
            }
            set
            {
                imageRight = value;
            }
        }

        private Boolean active = false;
        public Boolean Active
        {
            get
            {
                return active;
            }
            set
            {
                // Repaints only on a real change, so setting the same value again draws nothing.
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }

        private String _TextLeft = String.Empty;
        public String TextLeft
        {
            get
            {
                return _TextLeft;
            }
            set
            {
                _TextLeft = value;
                Refresh();
            }
        }
        private String _TextMiddle = String.Empty;
        public String TextMiddle
        {
            get
            {
                return _TextMiddle;
            }
            set
            {
                _TextMiddle = value;
                Refresh();
            }
        }
        private String _TextRight = String.Empty;
        public String TextRight
        {
            get
            {
                return _TextRight;
            }
            set
            {
                _TextRight = value;
                Refresh();
            }
        }

        public ucTrebleButton()
            : base()
        {

        }

        /// <summary>
        /// The zone comes from integer thirds of the width. With a width of 300, X from 0 to 100 is
        /// Left, 101 to 200 is Middle (300*2/3 = 200) and anything above is Right. Active is set
        /// after activeImage, so the repaint it triggers already uses the new zone image.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                if (e.X <= ClientRectangle.Width / 3)
                {
                    OnButtonClicked = ButtonClicked.Left;
                    activeImage = ImageLeft;
                }
                else if (e.X > ClientRectangle.Width / 3 && e.X <= ClientRectangle.Width * 2 / 3)
                {
                    OnButtonClicked = ButtonClicked.Middle;
                    activeImage = ImageMiddle;
                }
                else
                {
                    OnButtonClicked = ButtonClicked.Right;
                    activeImage = ImageRight;
                }
                Active = true;
                base.OnMouseDown(e);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Clearing Active repaints with the idle Image; activeImage keeps the last zone
                // image until the next press.
                Active = false;
                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Locked)
            {
                // The beep comes before any handler runs. base.OnClick then raises the ordinary
                // Click event after the zone event.
                ApplicationEx.TouchingBeep();
                if (OnButtonClicked == ButtonClicked.Left)
                {
                    if (OnLeftClick != null)
                        OnLeftClick(this, e);
                }
                else if (OnButtonClicked == ButtonClicked.Middle)
                {
                    if (OnMiddleClick != null)
                        OnMiddleClick(this, e);
                }
                else
                {
                    if (OnRightClick != null)
                        OnRightClick(this, e);
                }
                base.OnClick(e);
            }
        }

        /// <summary>
        /// A fast second tap is routed to the zone logic like a single click. Because
        /// base.OnDoubleClick is not called, the DoubleClick event is not raised.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole surface is drawn into this bitmap first. Since OnPaintBackground draws
            // nothing, this bitmap is the only thing that covers the control.
            Bitmap __bitmap = new Bitmap(Width, Height);
            Graphics __g = Graphics.FromImage(__bitmap);
            if (Enabled)
            {
                if (!Active)
                {
                    // The full source image is scaled to the control's size, so its aspect ratio
                    // is not kept.
                    __g.DrawImage(Image, new Rectangle(0, 0, Width, Height),
                                      new Rectangle(0, 0, Image.Width, Image.Height),
                                      GraphicsUnit.Pixel);
                }
                else
                {
                    __g.DrawImage(ActiveImage, new Rectangle(0, 0, Width, Height),
                                      new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height),
                                      GraphicsUnit.Pixel);
                }

            }
            else
            {
                // A grayscale copy is made on every disabled paint and disposed right after it is
                // drawn.
                Bitmap __bmp = BradaTia.Drawing.Imaging.GrayScale.ToGray(Image);
                __g.DrawImage(__bmp, new Rectangle(0, 0, Width, Height),
                                      new Rectangle(0, 0, Image.Width, Image.Height),
                                      GraphicsUnit.Pixel);
                __bmp.Dispose();
            }

            // A caption may use 85% of one third of the width, for example 85 px when the width is
            // 300. If it is wider, the font shrinks by one point. For the left caption only, if it
            // is still too wide, a line break is inserted after every ")".
            if (!String.IsNullOrEmpty(TextLeft))
            {
                String __text = TextLeft;
                Font __font = Font;
                SizeF __size = e.Graphics.MeasureString(TextLeft, Font);
                if (__size.Width > Width / 3f * 0.85f)
                {
                    __font = new Font(Font.Name, (Font.Size - 1), Font.Style);
                    if (e.Graphics.MeasureString(__text, __font).Width <= Width / 3f * 0.85f)
                        __size = e.Graphics.MeasureString(__text, __font);
                    else
                    {
                        __text = TextLeft.Replace(")", ")\r\n");  // wrap
                        __size = e.Graphics.MeasureString(__text, __font);
                    }
                }

                float __x = 0;
                // The text is centred vertically across the full height. Alignment only moves it
                // horizontally, even for the Top values.
                float __y = (ClientRectangle.Height - __size.Height) / 2;
                if (Alignment == ContentAlignment.TopLeft)
                {
                    __x = 0;
                }
                else if (Alignment == ContentAlignment.TopCenter)
                {
                    // The integer third is used before the float subtraction. With a width of 300
                    // and text 60 px wide, x = (100 - 60) / 2 = 20.
                    __x = (ClientRectangle.Width / 3 - __size.Width) / 2;
                }
                else
                {
                    __x = ClientRectangle.Width / 3 - __size.Width;
                }

                // Locked takes precedence and draws DimGray. Otherwise ForeColor is used when
                // enabled and Gray when disabled.
                if (Locked)
                    __g.DrawString(__text, __font, new SolidBrush(Color.DimGray), __x, __y);
                else
                    __g.DrawString(__text, __font, new SolidBrush((Enabled ? ForeColor : Color.Gray)), __x, __y);
            }

            if (!String.IsNullOrEmpty(TextMiddle))
            {
                String __text = TextMiddle;
                Font __font = Font;
                // The middle and right captions only shrink by one point and are never wrapped, so
                // text that is still too wide can spill into the next third.
                SizeF __size = e.Graphics.MeasureString(TextMiddle, Font);
                if (__size.Width > Width / 3f * 0.85f)
                {
                    __font = new Font(Font.Name, (Font.Size - 1), Font.Style);
                    __size = e.Graphics.MeasureString(__text, __font);
                }

                float __x = 0;
                float __y = (ClientRectangle.Height - __size.Height) / 2;
                if (Alignment == ContentAlignment.TopLeft)
                {
                    __x = ClientRectangle.Width / 3;
                }
                else if (Alignment == ContentAlignment.TopCenter)
                {
                    // The middle third starts at the integer third. With a width of 300 and text
                    // 60 px wide, x = 100 + 20 = 120.
                    __x = ClientRectangle.Width / 3 + (ClientRectangle.Width / 3 - __size.Width) / 2;
                }
                else
                {
                    __x = ClientRectangle.Width * 2 / 3 - __size.Width;
                }

                if (Locked)
                    __g.DrawString(__text, __font, new SolidBrush(Color.DimGray), __x, __y);
                else
                    __g.DrawString(__text, __font, new SolidBrush((Enabled ? ForeColor : Color.Gray)), __x, __y);
            }

            if (!String.IsNullOrEmpty(TextRight))
            {
                Font __font = Font;
                SizeF __size = e.Graphics.MeasureString(TextRight, Font);
                if (__size.Width > Width / 3f * 0.85f)
                {
                    __font = new Font(Font.Name, (Font.Size - 1), Font.Style);
                    __size = e.Graphics.MeasureString(TextRight, __font);
                }

                float __x = 0;
                float __y = (ClientRectangle.Height - __size.Height) / 2;
                if (Alignment == ContentAlignment.TopLeft)
                {
                    __x = ClientRectangle.Width * 2 / 3;
                }
                else if (Alignment == ContentAlignment.TopCenter)
                {
                    // With the same numbers, the right caption lands at 200 + 20 = 220.
                    __x = ClientRectangle.Width * 2 / 3 + (ClientRectangle.Width / 3 - __size.Width) / 2;
                }
                else
                {
                    __x = ClientRectangle.Width - __size.Width;
                }

                if (Locked)
                    __g.DrawString(TextRight, __font, new SolidBrush(Color.DimGray), __x, __y);
                else
                    __g.DrawString(TextRight, __font, new SolidBrush((Enabled ? ForeColor : Color.Gray)), __x, __y);
            }

            // The bitmap is drawn to the screen in one call, and only then are the bitmap and its
            // Graphics disposed.
            e.Graphics.DrawImage(__bitmap, 0, 0);
            __g.Dispose();
            __bitmap.Dispose();
        }

        /// <summary>
        /// Left empty on purpose: the bitmap drawn in OnPaint covers the whole client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
