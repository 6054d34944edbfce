/*
 * Owner-drawn touch keypad that edits two numbers, a lower and an upper bound, shown side by side
 * in a text strip across the top. Text always holds the value being edited: setting it copies the
 * value into LowerText or UpperText, depending on UpperFoucused, and raises OnPadTextChanged. A
 * key is handled in two steps. OnMouseDown records the touched button in _activeIndex and draws it
 * pressed, and OnMouseUp applies that key only if the release lands on the same button. A
 * one-second timer toggles a blinking cursor in the strip. InitializeComponent rebuilds the button
 * grid at construction and on every resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BradaTia.Windows.Forms;
using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    public class ucRangePad : ucBaseControl
    {
        public event OnPadEnterEventHandler OnPadEnter = null;
        public event OnPadTextChangedHandler OnPadTextChanged = null;

        /// <summary>
        /// Height in pixels of the text strip at the top; the button grid fills the area below it.
        /// </summary>
        int textRectangleHeight = 55;
        /// <summary>
        /// Only digit keys check this limit; the minus and point keys can still lengthen Text past
        /// it.
        /// </summary>
        int maxLength = 10;
        string lowerText = string.Empty;
        string upperText = string.Empty;
        /// <summary>
        /// True while the upper (right-hand) value is the one being edited; false for the lower
        /// (left-hand) value.
        /// </summary>
        bool upperFoucused = false;
        /// <summary>
        /// Fallback backgrounds for buttons that have no image of their own: image for the normal
        /// state, activeImage for the pressed state.
        /// </summary>
        Image image = BradaTia.Windows.Properties.Resources.NumPadBackground;
        Image activeImage = BradaTia.Windows.Properties.Resources.NumPadBackgroundA;

        PadStyle _PadStyle = PadStyle.Double;

        /// <summary>
        /// When set, DrawText draws the edited value in red; any assignment through the Text setter
        /// clears it.
        /// </summary>
        bool padError = false;
        bool isTextSelected = false;

        Timer timer = null;
        /// <summary>
        /// Toggled on each timer tick. DrawText appends "_" when it is true and a space when it is
        /// false, which makes the cursor blink.
        /// </summary>
        bool jumpFlag = false;

        /// <summary>
        /// Index of the button hit by the last press, or -1 when the press hit no enabled, visible
        /// button.
        /// </summary>
        int _activeIndex = -1;
        /// <summary>
        /// Code elsewhere addresses these buttons by index: 10 and 11 (minus and point) are
        /// switched by Style, 12 is back, 13 clear and 14 enter. Back and enter have no label
        /// because generated arrow images are drawn on them instead.
        /// </summary>
        NumericButton[] _buttons = new NumericButton[] 
                    {new NumericButton("1", Keys.D1), 
                    new NumericButton("2", Keys.D2), 
                    new NumericButton("3", Keys.D3), 
                    new NumericButton("4", Keys.D4), 
                    new NumericButton("5", Keys.D5), 
                    new NumericButton("6", Keys.D6), 
                    new NumericButton("7", Keys.D7), 
                    new NumericButton("8", Keys.D8), 
                    new NumericButton("9", Keys.D9), 
                    new NumericButton("0", Keys.D0), 
                    new NumericButton("-", Keys.Subtract), 
                    new NumericButton(".", Keys.Decimal), 
                    new NumericButton("", Keys.Back), 
                    new NumericButton("C", Keys.Clear), 
                    new NumericButton("", Keys.Return),};

        #region Properties

        [DefaultValue(10)]
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        public bool UpperFoucused
        {
            get { return upperFoucused; }
            set { upperFoucused = value; }
        }

        public string LowerText
        {
            get { return lowerText; }
            set { lowerText = value; }
        }

        public string UpperText
        {
            get { return upperText; }
            set { upperText = value; }
        }

        /// <summary>
        /// Clears the selection and error state, then mirrors the value into the side being edited.
        /// Code that assigns base.Text directly, such as the Lower/Upper setters or a tap on the
        /// strip, bypasses all of this, and no event is raised.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                isTextSelected = false;
                padError = false;

                base.Text = value;
                
                if (!upperFoucused)
                    this.LowerText = value;
                else
                    this.UpperText = value;

                if (this.OnPadTextChanged != null)
                {
                    this.OnPadTextChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Parsed with the invariant culture; NaN whenever Formatter.IsNumber rejects Text.
        /// </summary>
        public double Value
        {
            get 
            {
              if (  BradaTia.Text.Formatter.IsNumber(Text))
                  return Double.Parse(Text, System.Globalization.CultureInfo.InvariantCulture);
              else
                  return Double.NaN;
            }
        }

        public double Lower
        {
            get 
            {
                if (BradaTia.Text.Formatter.IsNumber(LowerText))
                    return Double.Parse(LowerText, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return Double.NaN;
            }
            // Writes through base.Text only when the lower side is being edited, so
            // OnPadTextChanged is not raised and padError is kept.
            set 
            {
                LowerText = value.ToString();
                if ( !UpperFoucused )
                    base.Text = value.ToString();
            }
        }

        public double Upper
        {
            get
            {
                if (BradaTia.Text.Formatter.IsNumber(UpperText))
                    return Double.Parse(UpperText, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return Double.NaN;
            }
            // Same as Lower: the shown text changes only when the upper side is being edited.
            set
            {
                UpperText = value.ToString();
                if ( UpperFoucused )
                    base.Text = value.ToString();
            }
        }

        public Image Image
        {
            get { return image; }
            set 
            { 
                image = value;
                this.Refresh();
            }
        }

        public Image ActiveImage
        {
            get { return activeImage; }
            set { activeImage = value; }
        }

        /// <summary>
        /// Double enables the minus and point keys, and Integer and Password disable them. Any
        /// other style leaves both keys as they were.
        /// </summary>
        [DefaultValue(PadStyle.Double)]
        public PadStyle Style
        {
            get { return _PadStyle; }
            set 
            {
                _PadStyle = value;
                if (value == PadStyle.Double)
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = true;
                }
                else if ((value == PadStyle.Integer) || (value == PadStyle.Password))
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = false;
                }

                this.Refresh();
            }
        }

        #endregion

        #region Public Methods

        public void Clear()
        {
            Text = string.Empty;
        }

        public void SetError()
        {
            padError = true;
            Refresh();
        }

        public void ClearError()
        {
            padError = false;
            Refresh();
        }

        /// <summary>
        /// Chooses which side is edited and marks its text as selected. The next assignment through
        /// the Text setter clears the selection again.
        /// </summary>
        public void SetTextSelected(bool rightSelect)
        {
            upperFoucused = rightSelect;
            isTextSelected = true;
            Refresh();
        }
        #endregion

        /// <summary>
        /// The layout uses the current size, which is the base DefaultSize of 100x100 until the
        /// designer resizes the control.
        /// </summary>
        public ucRangePad():base()
        {
            InitializeComponent();
            
            // Each tick redraws only the text strip, through timer_Tick.
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }

         /// <summary>
         /// The timer is stopped and disposed before the base dispose, so no further tick draws on
         /// a disposed control.
         /// </summary>
         protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Dispose();
                    timer = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws straight onto a new Graphics for the control instead of invalidating it, so only
        /// the strip is repainted each second.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            jumpFlag = !jumpFlag;
            using (Graphics g = this.CreateGraphics())
            {
                DrawText(g);
            }
        }

        /// <summary>
        /// Rebuilds the button rectangles and regenerates the back and enter images at the new
        /// size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits the area below the strip into a 4x4 grid. Digits 1 to 9 fill three rows of three,
        /// and the bottom row holds minus, 0 and point. Back and clear sit in the right column, and
        /// enter spans its last two rows. For example, with a 100x100 control each cell is 25 wide
        /// and (100-55)/4 = 11.25 high, so "5" (index 4) sits at x=(4%3)*25=25 and
        /// y=(4/3)*11.25+55=66.25.
        /// </summary>
        void InitializeComponent()
        {
            float one_width = Width / 4f;
            float one_height = (Height - textRectangleHeight) / 4f;

            // layout 9 button
            for (int buttonIndex = 0; buttonIndex < 9; buttonIndex++)
            {
                float tx = (buttonIndex % 3) * one_width;
                float ty = (buttonIndex / 3) * one_height + textRectangleHeight;

                _buttons[buttonIndex].ClientRectangle = new RectangleF(tx, ty, one_width, one_height);
            }

            // layout 0 button
            _buttons[9].ClientRectangle = new RectangleF(one_width, textRectangleHeight + one_height * 3, one_width, one_height);

            _buttons[10].ClientRectangle = new RectangleF(0, textRectangleHeight + one_height * 3, one_width, one_height);

            _buttons[11].ClientRectangle = new RectangleF(one_width * 2, textRectangleHeight + one_height * 3, one_width, one_height);

            // layout back button
            _buttons[12].ClientRectangle = new RectangleF(one_width * 3, textRectangleHeight, one_width, one_height);
            _buttons[12].Image = this.CreateBackImage((int)_buttons[12].ClientRectangle.Width, (int)_buttons[12].ClientRectangle.Height, false);
            _buttons[12].ActiveImage = this.CreateBackImage((int)_buttons[12].ClientRectangle.Width, (int)_buttons[12].ClientRectangle.Height, true);

            // layout clear button
            _buttons[13].ClientRectangle = new RectangleF(one_width * 3, textRectangleHeight + one_height * 1, one_width, one_height);

            // layout enter button
            _buttons[14].ClientRectangle = new RectangleF(one_width * 3, textRectangleHeight + one_height * 2, one_width, one_height * 2);
            _buttons[14].Image = this.CreateEnterImage((int)_buttons[14].ClientRectangle.Width, (int)_buttons[14].ClientRectangle.Height, false);
            _buttons[14].ActiveImage = this.CreateEnterImage((int)_buttons[14].ClientRectangle.Width, (int)_buttons[14].ClientRectangle.Height, true);

        }

        /// <summary>
        /// ScreenSaver.Entity.ClearInnerTimer is called on every press, whether or not a button is
        /// hit. The pressed look is drawn right away, with Chocolate text, and the beep sounds only
        /// when an enabled, visible button is hit.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            ScreenSaver.Entity.ClearInnerTimer();

            // Reset first, so a press outside every button leaves nothing for OnMouseUp to apply.
            _activeIndex = -1;

            Graphics g = this.CreateGraphics();

            for (int buttonIndex = 0; buttonIndex < _buttons.Length; buttonIndex++)
            {
                if (!_buttons[buttonIndex].Visible || !_buttons[buttonIndex].Enabled)
                {
                    continue;
                }

                // The bounds are inclusive on all sides, so a point on an edge shared by two
                // buttons matches the lower index first, and the loop then stops.
                if (e.X >= _buttons[buttonIndex].ClientRectangle.Left && e.X <= (_buttons[buttonIndex].ClientRectangle.Left + _buttons[buttonIndex].ClientRectangle.Width) &&
                    e.Y >= _buttons[buttonIndex].ClientRectangle.Top && e.Y <= (_buttons[buttonIndex].ClientRectangle.Top + _buttons[buttonIndex].ClientRectangle.Height))
                {
                    _activeIndex = buttonIndex;

                    if (null != _buttons[buttonIndex].ActiveImage)
                    {
                        g.DrawImage(_buttons[buttonIndex].ActiveImage,
                            new Rectangle((int)_buttons[buttonIndex].ClientRectangle.Left, (int)_buttons[buttonIndex].ClientRectangle.Top,
                            (int)_buttons[buttonIndex].ClientRectangle.Width, (int)_buttons[buttonIndex].ClientRectangle.Height),
                            new Rectangle(0, 0, _buttons[buttonIndex].ActiveImage.Width, _buttons[buttonIndex].ActiveImage.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // A button without its own ActiveImage uses the pad-wide ActiveImage,
                        // stretched to the button rectangle.
                        g.DrawImage(ActiveImage,
                            new Rectangle((int)_buttons[buttonIndex].ClientRectangle.Left, (int)_buttons[buttonIndex].ClientRectangle.Top,
                            (int)_buttons[buttonIndex].ClientRectangle.Width, (int)_buttons[buttonIndex].ClientRectangle.Height),
                            new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                    }

                    if (!String.IsNullOrEmpty(_buttons[buttonIndex].Text))
                    {
                        SizeF size = g.MeasureString(_buttons[buttonIndex].Text, this.Font);

                        float leftOffset = (_buttons[buttonIndex].ClientRectangle.Width - size.Width) / 2;
                        float topOffset = (_buttons[buttonIndex].ClientRectangle.Height - size.Height) / 2;

                        g.DrawString(_buttons[buttonIndex].Text, this.Font, new SolidBrush(Color.Chocolate), _buttons[buttonIndex].ClientRectangle.Left + leftOffset, _buttons[buttonIndex].ClientRectangle.Top + topOffset);
                    }

                    ApplicationEx.TouchingBeep();

                    break;
                }
            }

            g.Dispose();
        }

        /// <summary>
        /// A release inside the strip switches the edited side instead of pressing a key. With
        /// Width 100, x=49 gives 49 &gt; 49, false, so the lower side is edited; x=50 selects the
        /// upper side. The shown text is set through base.Text, so no change event is raised, and
        /// the method returns before any button is redrawn.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Rectangle rightTextRect = new Rectangle(1, 0, Width - 2, textRectangleHeight);

            if (rightTextRect.Contains(e.X, e.Y))
            {
                isTextSelected = !isTextSelected;
                UpperFoucused = e.X > Width / 2 - 1;

                base.Text = (!UpperFoucused ? LowerText : UpperText);

                this.Refresh();
                return;
            }

            Graphics g = this.CreateGraphics();

            for (int buttonIndex = 0; buttonIndex < _buttons.Length; buttonIndex++)
            {
                if (!_buttons[buttonIndex].Visible || !_buttons[buttonIndex].Enabled)
                {
                    continue;
                }

                if (e.X >= _buttons[buttonIndex].ClientRectangle.Left && e.X <= (_buttons[buttonIndex].ClientRectangle.Left + _buttons[buttonIndex].ClientRectangle.Width) &&
                    e.Y >= _buttons[buttonIndex].ClientRectangle.Top && e.Y <= (_buttons[buttonIndex].ClientRectangle.Top + _buttons[buttonIndex].ClientRectangle.Height))
                {
                    // The key is applied only when the press and the release land on the same
                    // button. A release anywhere else only restores the pressed button's normal
                    // look below.
                    if (_activeIndex == buttonIndex)
                    {
                        if (_buttons[buttonIndex].Key >= Keys.D0 && _buttons[buttonIndex].Key <= Keys.D9)
                        {
                            // A lone "0" is replaced rather than extended, so pressing 5 after "0"
                            // gives "5", not "05".
                            if (Text == "0")
                                Text = string.Empty;

                            // Each += goes through the Text setter and raises OnPadTextChanged.
                            // With MaxLength 10 and ten characters already entered, further digits
                            // are ignored.
                            if (Text.Length < MaxLength)
                                Text += _buttons[buttonIndex].Text;
                        }
                        else if (_buttons[buttonIndex].Key == Keys.Clear)
                        {
                            Text = string.Empty;
                        }
                        else if (_buttons[buttonIndex].Key == Keys.Back)
                        {
                            if (Text.Length > 0)
                                Text = Text.Remove(Text.Length - 1, 1);
                        }
                        else if (_buttons[buttonIndex].Key == Keys.Decimal)
                        {
                            // Allows at most one point; on empty text it gives ".".
                            if (Text.IndexOf('.') == -1)
                                Text += ".";
                        }
                        else if (_buttons[buttonIndex].Key == Keys.Subtract)
                        {
                            // Toggles the sign: "12" becomes "-12" and "-12" becomes "12". Text
                            // starting with '0', such as "0" or "0.5", is replaced by "-", and
                            // empty text becomes "-".
                            if (Text.Length > 0)
                            {
                                if (Text[0] == '0')
                                {
                                    Text = "-";
                                }
                                else if ( Text[0] == '-' )
                                    Text = Text.Remove(0, 1);
                                else
                                    Text = Text.Insert(0, "-");
                            }
                            else
                            {
                                Text = "-";
                            }
                        }
                        else if (_buttons[buttonIndex].Key == Keys.Return)
                        {
                            // Enter leaves Text unchanged and only raises OnPadEnter.
                            if (this.OnPadEnter != null)
                            {
                                this.OnPadEnter(this, new EventArgs());
                            }
                        }
                    }

                    break;
                }
            }

            // Redraws the button from the last press in its normal look, with white text, whether
            // or not its key was applied. _activeIndex is only reset by the next press.
            if (_activeIndex >= 0 && _activeIndex < _buttons.Length)
            {
                if (null != _buttons[_activeIndex].Image)
                {
                    g.DrawImage(_buttons[_activeIndex].Image,
                        new Rectangle((int)_buttons[_activeIndex].ClientRectangle.Left, (int)_buttons[_activeIndex].ClientRectangle.Top,
                        (int)_buttons[_activeIndex].ClientRectangle.Width, (int)_buttons[_activeIndex].ClientRectangle.Height),
                        new Rectangle(0, 0, _buttons[_activeIndex].Image.Width, _buttons[_activeIndex].Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(Image,
                            new Rectangle((int)_buttons[_activeIndex].ClientRectangle.Left, (int)_buttons[_activeIndex].ClientRectangle.Top,
                            (int)_buttons[_activeIndex].ClientRectangle.Width, (int)_buttons[_activeIndex].ClientRectangle.Height),
                            new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }

                if (!String.IsNullOrEmpty(_buttons[_activeIndex].Text))
                {
                    SizeF size = g.MeasureString(_buttons[_activeIndex].Text, this.Font);

                    float leftOffset = (_buttons[_activeIndex].ClientRectangle.Width - size.Width) / 2;
                    float topOffset = (_buttons[_activeIndex].ClientRectangle.Height - size.Height) / 2;

                    g.DrawString(_buttons[_activeIndex].Text, this.Font, new SolidBrush(Color.White), _buttons[_activeIndex].ClientRectangle.Left + leftOffset, _buttons[_activeIndex].ClientRectangle.Top + topOffset);
                }
            }

            // Redraws the strip so an edit shows at once, without a full Refresh.
            DrawText(g);

            g.Dispose();
        }
        /// <summary>
        /// Everything is drawn into an off-screen bitmap that is copied to the screen in one step.
        /// Together with the empty OnPaintBackground, the control is never shown half drawn. Hidden
        /// buttons are skipped, and disabled buttons keep their background but draw their label in
        /// DimGray.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);

            DrawText(g);


            for (int buttonIndex = 0; buttonIndex < _buttons.Length; buttonIndex++)
            {
                NumericButton button = _buttons[buttonIndex]; 

                if (!button.Visible)
                {
                    continue;
                }

                if (null != button.Image)
                {
                    g.DrawImage(button.Image,
                        new Rectangle((int)button.ClientRectangle.Left, (int)button.ClientRectangle.Top,
                        (int)button.ClientRectangle.Width, (int)button.ClientRectangle.Height),
                        new Rectangle(0, 0, button.Image.Width, button.Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(Image,
                        new Rectangle((int)button.ClientRectangle.Left, (int)button.ClientRectangle.Top,
                        (int)button.ClientRectangle.Width, (int)button.ClientRectangle.Height),
                        new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }

                if (!String.IsNullOrEmpty(button.Text))
                {
                    SizeF size = e.Graphics.MeasureString(button.Text, this.Font);

                    float leftOffset = (button.ClientRectangle.Width - size.Width) / 2;
                    float topOffset = (button.ClientRectangle.Height - size.Height) / 2;

                    g.DrawString(button.Text, this.Font, new SolidBrush(button.Enabled ? this.ForeColor : System.Drawing.Color.DimGray), button.ClientRectangle.Left + leftOffset, button.ClientRectangle.Top + topOffset);
                }
            }


            e.Graphics.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }  

        /// <summary>
        /// Builds the strip in its own bitmap and copies it to g at 0,0. The edited side is drawn
        /// with the cursor character, in red when padError is set, and the other side is centred in
        /// its half. With Width 100 the strip is 98 wide, so the "~" separator is drawn at
        /// x=1+49-10=40. A value measuring 20 wide on the left side starts at
        /// x=1+(49-20-10)/2=10.5.
        /// </summary>
        void DrawText(Graphics g)
        {
            Rectangle rightTextRect = new Rectangle(1, 0, Width - 2, textRectangleHeight);
            Bitmap bitmap = new Bitmap(rightTextRect.Width, rightTextRect.Height);
            Graphics g2 = Graphics.FromImage(bitmap);

            Font boldFont = new Font(this.Font.Name, this.Font.Size * 1.2f, FontStyle.Regular);

            g2.FillRectangle(new SolidBrush(Color.White), rightTextRect);
            g2.DrawRectangle(new Pen(Color.Gray, 1.0f), rightTextRect);

            string leftString = (!UpperFoucused ? LowerText : UpperText);
            string text = (!UpperFoucused ? LowerText : UpperText);

            // This copy is used only for measuring; empty text is measured as "-", so the position
            // comes from a nonzero width.
            if (String.IsNullOrEmpty(text))
                text = "-";

            leftString = (jumpFlag ? leftString + "_" : leftString + " ");

            if (leftString.Length > 0)
            {
                // The size is measured on the caller's Graphics, but all drawing goes to g2, which
                // only the final copy brings to the screen.
                SizeF size = g.MeasureString(text, boldFont);

                float top = (rightTextRect.Height - size.Height) / 2;
                g2.DrawString("~", boldFont, new SolidBrush(Color.Black), rightTextRect.Left + rightTextRect.Width / 2 - 10, top);

                Rectangle upTextRect = new Rectangle(rightTextRect.Left + 4, (int)top, rightTextRect.Width / 2 - 10, rightTextRect.Height);
                Rectangle downTextRect = new Rectangle(rightTextRect.Left + rightTextRect.Width / 2 + 10, (int)top, rightTextRect.Width / 2 - 10, rightTextRect.Height);
               
                
                StringFormat format1 = new StringFormat();
                format1.Alignment = StringAlignment.Center;

                StringFormat format2 = new StringFormat();
                format2.Alignment = StringAlignment.Near;

                if (!UpperFoucused)
                {
                    g2.DrawString(leftString, boldFont, new SolidBrush(padError ? Color.Red : Color.Black), (rightTextRect.Left ) + (rightTextRect.Width / 2 - size.Width - 10) / 2, top);
                    g2.DrawString(UpperText, boldFont, new SolidBrush(Color.Black), downTextRect, format1);
                }
                else
                {
                    g2.DrawString(LowerText, boldFont, new SolidBrush(padError ? Color.Red : Color.Black), upTextRect, format1);
                    g2.DrawString(leftString, boldFont, new SolidBrush(padError ? Color.Red : Color.Black), (rightTextRect.Left + rightTextRect.Width / 2) + (rightTextRect.Width / 2 - size.Width - 10) / 2, top);
                }
            }
              

            g.DrawImage(bitmap, 0, 0);
            g2.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Draws the enter glyph: a left-pointing arrowhead at 3/8 of the width, a 2-pixel shaft to
        /// 5/8, and an 8-pixel stem rising at the right end. It is filled in Chocolate when active
        /// and in ForeColor otherwise, over the pad background stretched to the button. For a 25x22
        /// button, the tip is at (9,11).
        /// </summary>
        Image CreateEnterImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);

            if (active)
            {
                g.DrawImage(ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
            }

            int small_width = 2;
            int big_width = 8;

            List<Point> points = new List<Point>();

            points.Add(new Point((bitmap.Width * 3) / 8, bitmap.Height / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 + big_width - 1));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 + small_width / 2));
            points.Add(new Point((bitmap.Width * 5) / 8, bitmap.Height / 2 + small_width / 2));
            points.Add(new Point((bitmap.Width * 5) / 8, bitmap.Height / 2 - big_width));
            points.Add(new Point((bitmap.Width * 5) / 8 - small_width * 3 / 2, bitmap.Height / 2 - big_width));
            points.Add(new Point((bitmap.Width * 5) / 8 - small_width * 3 / 2, bitmap.Height / 2 - small_width / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 - small_width / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 - big_width - 1));

            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : ForeColor), points.ToArray());
            g.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Draws the back glyph over the stretched background: a left arrow with its tip at 3/8 of
        /// the width, an 8-pixel head and a 2-pixel shaft ending at 5/8 of the width.
        /// </summary>
        Image CreateBackImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);

            if (active)
            {
                g.DrawImage(ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
            }

            int small_width = 2;
            int big_width = 8;

            List<Point> points = new List<Point>();

            points.Add(new Point((bitmap.Width * 3) / 8, bitmap.Height / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 + big_width));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 + small_width / 2));
            points.Add(new Point((bitmap.Width * 5) / 8, bitmap.Height / 2 + small_width / 2));
            points.Add(new Point((bitmap.Width * 5) / 8, bitmap.Height / 2 - small_width / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 - small_width / 2));
            points.Add(new Point((bitmap.Width * 3) / 8 + big_width, bitmap.Height / 2 - big_width));

            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : ForeColor), points.ToArray());
            g.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area through its off-screen bitmap, so
        /// erasing here would only add a blank frame.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        #region Internal Class

        /// <summary>
        /// Holds one key's label, key code, hit rectangle, enabled and visible flags, and optional
        /// images. When an image is null, drawing falls back to the pad's Image or ActiveImage.
        /// </summary>
        class NumericButton
        {
            string _text = string.Empty;
            RectangleF _clientRectangle = new RectangleF(0, 0, 0, 0);

            bool _Enabled = true;
            bool _visible = true;

            Keys _key = Keys.D0;

            Image image = null;
            Image activeImage = null;

            public NumericButton(string text, Keys key)
            {
                Text = text;
                Key = key;
            }

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public RectangleF ClientRectangle
            {
                get { return _clientRectangle; }
                set { _clientRectangle = value; }
            }

            public bool Enabled
            {
                get { return _Enabled; }
                set { _Enabled = value; }
            }

            public bool Visible
            {
                get { return _visible; }
                set { _visible = value; }
            }

            public Keys Key
            {
                get { return _key; }
                set { _key = value; }
            }

            public Image Image
            {
                get { return image; }
                set { image = value; }
            }

            public Image ActiveImage
            {
                get { return activeImage; }
                set { activeImage = value; }
            }

            
        }
        #endregion
    }
}
