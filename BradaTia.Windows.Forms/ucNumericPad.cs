/*
 * A touch keypad control that edits its own Text from taps on fifteen painted buttons arranged
 * below a text strip. InitializeComponent works out each button's rectangle from the control size
 * and builds the Back and Enter glyph bitmaps; OnResize runs it again. OnMouseDown stores the
 * button under the pointer in _activeIndex and paints it in its pressed look. OnMouseUp applies
 * that button's key only when the release lands on the same button, restores its normal look and
 * redraws the text strip. Every Text assignment clears the selection and error flags and raises
 * OnPadTextChanged, and the Enter key raises OnPadEnter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Formatter = BradaTia.Text.Formatter;
using System;

using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Draws everything itself: a text strip textRectangleHeight pixels tall at the top and a
    /// four-column button grid filling the rest of the client area.
    /// </summary>
    public class ucNumericPad : ucBaseControl
    {
        /// <summary>
        /// Holds the per-button layout and appearance; when Image or ActiveImage is null, the pad's
        /// shared Image or ActiveImage is stretched over the button instead.
        /// </summary>
        class NumericButton
        {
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
            public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }
            public bool Visible { get { return _visible; } set { _visible = value; } }
            public Keys Key
            {
                get { return _key; }
                set { _key = value; }
            }
            public Image Image { get { return image; } set { image = value; } }
            public Image ActiveImage { get { return activeImage; } set { activeImage = value; } }

            private string _text = string.Empty;
            private RectangleF _clientRectangle = new RectangleF(0, 0, 0, 0);
            private bool _Enabled = true;
            private bool _visible = true;
            private Keys _key = Keys.D0;
            private Image image = null;
            private Image activeImage = null;


            public NumericButton(String text, Keys key)
            {
                this.Text = text;
                Key = key;
            }
        }

        /// <summary>
        /// Pixel height of the text strip; button rows start at this y offset and share the
        /// remaining height in four equal rows.
        /// </summary>
        private int textRectangleHeight = 55;
        private OnPadEnterEventHandler padEnterHandler = null;
        public event OnPadEnterEventHandler OnPadEnter
        {
            add { padEnterHandler += value; }
            remove { padEnterHandler -= value; }
        }
        private OnPadTextChangedHandler padTextChangedHandler = null;
        public event OnPadTextChangedHandler OnPadTextChanged
        {
            add { padTextChangedHandler += value; }
            remove { padTextChangedHandler -= value; }
        }


        /// <summary>
        /// Only the digit keys check this limit before appending.
        /// </summary>
        private int maxLength = 12;

        [DefaultValue(12)]
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }
        /// <summary>
        /// Shared default backgrounds, stretched over every button without its own image, and the
        /// base that the Back and Enter glyph bitmaps are drawn onto.
        /// </summary>
        private Image image = BradaTia.Windows.Properties.Resources.NumPadBackground;
        private Image activeImage = BradaTia.Windows.Properties.Resources.NumPadBackgroundA;

        /// <summary>
        /// The array order is relied on by index elsewhere: 0 to 8 are digits 1 to 9 placed in a
        /// 3×3 grid, 9 is 0, 10 is minus and 11 is decimal (both switched by Style), and 12 to 14
        /// are Back, Clear and Enter. Back and Enter have empty text and show glyph bitmaps
        /// instead.
        /// </summary>
        private NumericButton[] _buttons =
    {
        new NumericButton("1", Keys.D1),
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
        new NumericButton("", Keys.Return)
    };

        /// <summary>
        /// Lays out the buttons for the initial size so hit testing and painting have rectangles
        /// before the first resize.
        /// </summary>
        public ucNumericPad()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Recomputes every button rectangle and rebuilds the glyph bitmaps for the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            InitializeComponent();
        }

        /// <summary>
        /// With Width 240 and Height 255, rw is 60 and rh is (255 - 55) / 4 = 50, so button 4 ("5")
        /// sits at x = 60, y = 1 * 50 + 55 = 105. The bottom row at y = 205 holds minus, 0 and
        /// decimal at x = 0, 60 and 120. The fourth column at x = 180 holds Back at 55 and Clear at
        /// 105, and Enter starts at 155 and spans two rows, 100 pixels tall.
        /// </summary>
        private void InitializeComponent()
        {
            float rw = this.Width / 4f;
            float rh = (this.Height - textRectangleHeight) / 4f;
            for (int i = 0; i < 9; i++)
            {
                float x = (i % 3) * rw;
                float y = (i / 3) * rh + textRectangleHeight;


                this._buttons[i].ClientRectangle = new RectangleF(x, y, rw, rh);
            }
            this._buttons[9].ClientRectangle = new RectangleF(rw, textRectangleHeight + rh * 3, rw, rh);
            this._buttons[10].ClientRectangle = new RectangleF(0, textRectangleHeight + rh * 3, rw, rh);
            this._buttons[11].ClientRectangle = new RectangleF(rw * 2, textRectangleHeight + rh * 3, rw, rh);
            this._buttons[12].ClientRectangle = new RectangleF(rw * 3, textRectangleHeight, rw, rh);
            this._buttons[12].Image = CreateBackImage((int)this._buttons[12].ClientRectangle.Width, (int)this._buttons[12].ClientRectangle.Height, false);
            this._buttons[12].ActiveImage = CreateBackImage((int)this._buttons[12].ClientRectangle.Width, (int)this._buttons[12].ClientRectangle.Height, true);
            this._buttons[13].ClientRectangle = new RectangleF(rw * 3, textRectangleHeight + rh * 1, rw, rh);
            this._buttons[14].ClientRectangle = new RectangleF(rw * 3, textRectangleHeight + rh * 2, rw, rh * 2);
            this._buttons[14].Image = CreateEnterImage((int)this._buttons[14].ClientRectangle.Width, (int)this._buttons[14].ClientRectangle.Height, false);
            this._buttons[14].ActiveImage = CreateEnterImage((int)this._buttons[14].ClientRectangle.Width, (int)this._buttons[14].ClientRectangle.Height, true);
        }


        /// <summary>
        /// Hit-tests the press, marks the pressed button and paints it at once in its pressed look
        /// on the screen graphics, without a full repaint.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Called on every press, before the hit test.
            ScreenSaver.Entity.ClearInnerTimer();

            // Reset first, so a press that hits no enabled button leaves no active button and the
            // following release applies no key.
            _activeIndex = -1;
            Graphics g = CreateGraphics();
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Hidden and disabled buttons never become active, which is how Style blocks minus
                // and decimal.
                if (!_buttons[i].Visible || !_buttons[i].Enabled)
                    continue;
                // Edges count as inside, so a point on the border shared by two buttons goes to
                // the one earlier in the array.
                if (e.X < _buttons[i].ClientRectangle.Left)
                    continue;
                if (e.X > _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                    continue;
                if (e.Y < _buttons[i].ClientRectangle.Top)
                    continue;
                if (e.Y > _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                    continue;

                _activeIndex = i;

                // Back and Enter have their own pressed bitmaps with the glyph already drawn; the
                // other buttons use the shared ActiveImage stretched to the cell.
                if (_buttons[i].ActiveImage != null)
                {
                    g.DrawImage(_buttons[i].ActiveImage, new Rectangle((int)_buttons[i].ClientRectangle.Left, (int)_buttons[i].ClientRectangle.Top, (int)_buttons[i].ClientRectangle.Width, (int)_buttons[i].ClientRectangle.Height), new Rectangle(0, 0, _buttons[i].ActiveImage.Width, _buttons[i].ActiveImage.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(ActiveImage, new Rectangle((int)_buttons[i].ClientRectangle.Left, (int)_buttons[i].ClientRectangle.Top, (int)_buttons[i].ClientRectangle.Width, (int)_buttons[i].ClientRectangle.Height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                }
                // Centres the label in the cell: a 60-pixel-wide cell with a 20-pixel-wide label
                // gives rx = 20. Pressed labels are drawn in Chocolate.
                if (!String.IsNullOrEmpty(_buttons[i].Text))
                {
                    SizeF textSize = g.MeasureString(_buttons[i].Text, this.Font);
                    float rx = (_buttons[i].ClientRectangle.Width - textSize.Width) / 2;
                    float ry = (_buttons[i].ClientRectangle.Height - textSize.Height) / 2;
                    g.DrawString(_buttons[i].Text, this.Font, new SolidBrush(Color.Chocolate), _buttons[i].ClientRectangle.Left + rx, _buttons[i].ClientRectangle.Top + ry);
                }


                // Only the first matching button is handled, so at most one button becomes active
                // per press.
                ApplicationEx.TouchingBeep();
                break;
            }

            g.Dispose();
        }

        /// <summary>
        /// A release inside the text strip only toggles selection; anywhere else it may apply a key
        /// and then restores the pressed button's look.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Same rectangle that DrawText paints, so a tap on the visible strip toggles
            // selection.
            Rectangle rect = new Rectangle(1, 0, Width - 2, this.textRectangleHeight);
            if (rect.Contains(e.X, e.Y))
            {
                // While selected, the next key other than Enter empties Text before it acts;
                // Refresh repaints with or without the highlight.
                this.isTextSelected = !this.isTextSelected;
                Refresh();
            }
            else
            {
                Graphics g = CreateGraphics();
                for (int i = 0; i < _buttons.Length; i++)
                {
                    if (!_buttons[i].Visible || !_buttons[i].Enabled)
                        continue;
                    if (e.X < _buttons[i].ClientRectangle.Left)
                        continue;
                    if (e.X > _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                        continue;
                    if (e.Y < _buttons[i].ClientRectangle.Top)
                        continue;
                    if (e.Y > _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                        continue;

                    // A key acts only when the press and the release hit the same button; pressing
                    // one button and releasing on another does nothing.
                    if (_activeIndex == i)
                    {
                        // Assigning Text clears isTextSelected, so only the first key after
                        // selecting replaces the text. With "125" selected, tapping 7 gives "" and
                        // then "7".
                        if (isTextSelected && _buttons[i].Key != Keys.Return)
                            this.Text = string.Empty;
                        if ((int)_buttons[i].Key >= (int)Keys.D0 && (int)_buttons[i].Key <= (int)Keys.D9)
                        {
                            // A lone "0" is replaced rather than extended, so tapping 5 gives "5"
                            // and not "05".
                            if (this.Text == "0")
                            {
                                this.Text = string.Empty;
                            }
                            // With MaxLength 12, a thirteenth digit is ignored.
                            if (this.Text.Length < MaxLength)
                            {
                                this.Text += _buttons[i].Text;
                            }
                        }
                        else if (_buttons[i].Key == Keys.Clear)
                        {
                            this.Text = string.Empty;
                        }
                        else if (_buttons[i].Key == Keys.Back)
                        {
                            // Backspace on empty text does nothing.
                            if (this.Text.Length > 0)
                            {
                                this.Text = this.Text.Remove(this.Text.Length - 1, 1);
                            }
                        }
                        else if (_buttons[i].Key == Keys.Decimal)
                        {
                            // At most one decimal point is added; a second tap is ignored.
                            if (this.Text.IndexOf('.') == -1)
                            {
                                this.Text += ".";
                            }
                        }
                        else if (_buttons[i].Key == Keys.Subtract)
                        {
                            // Toggles a leading minus: "12" becomes "-12" and "-12" becomes "12".
                            // Text starting with '0' is replaced by "-" alone, so "0.5" becomes
                            // "-". Empty text becomes "-".
                            if (this.Text.Length > 0)
                            {
                                if (this.Text[0] == '0')
                                {
                                    this.Text = "-";
                                }
                                else if (this.Text[0] == '-')
                                {
                                    this.Text = this.Text.Remove(0, 1);
                                }
                                else
                                {
                                    this.Text = this.Text.Insert(0, "-");
                                }
                            }
                            else
                            {
                                this.Text = "-";
                            }
                        }
                        else if (_buttons[i].Key == Keys.Return)
                        {
                            // Enter leaves Text unchanged and only notifies subscribers, if there
                            // are any.
                            if (padEnterHandler != null)
                            {
                                padEnterHandler(this, new EventArgs());
                            }
                        }

                    }
                    // Stops after the first button whose rectangle contains the point, whether or
                    // not it was the pressed one.
                    break;
                }

                // Restores the normal look of the button that was pressed even when the release
                // landed elsewhere; labels return to White here.
                if (_activeIndex >= 0 && _activeIndex < _buttons.Length)
                {
                    if (_buttons[_activeIndex].Image != null)
                    {
                        g.DrawImage(_buttons[_activeIndex].Image, new Rectangle((int)_buttons[_activeIndex].ClientRectangle.Left, (int)_buttons[_activeIndex].ClientRectangle.Top, (int)_buttons[_activeIndex].ClientRectangle.Width, (int)_buttons[_activeIndex].ClientRectangle.Height), new Rectangle(0, 0, _buttons[_activeIndex].Image.Width, _buttons[_activeIndex].Image.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(Image, new Rectangle((int)_buttons[_activeIndex].ClientRectangle.Left, (int)_buttons[_activeIndex].ClientRectangle.Top, (int)_buttons[_activeIndex].ClientRectangle.Width, (int)_buttons[_activeIndex].ClientRectangle.Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    }
                    if (!String.IsNullOrEmpty(_buttons[_activeIndex].Text))
                    {
                        SizeF textSize = g.MeasureString(_buttons[_activeIndex].Text, this.Font);
                        float rx = (_buttons[_activeIndex].ClientRectangle.Width - textSize.Width) / 2;
                        float ry = (_buttons[_activeIndex].ClientRectangle.Height - textSize.Height) / 2;
                        g.DrawString(_buttons[_activeIndex].Text, this.Font, new SolidBrush(Color.White), _buttons[_activeIndex].ClientRectangle.Left + rx, _buttons[_activeIndex].ClientRectangle.Top + ry);
                    }
                }
                // Redraws the text strip directly on screen so the edited Text shows right away.
                DrawText(g);
                g.Dispose();
            }
        }


        /// <summary>
        /// Composes the whole control in an off-screen bitmap and copies it to the screen in one
        /// draw; the empty OnPaintBackground relies on this fill covering the client area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap flashBitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage((Image)flashBitmap);

            g.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);

            DrawText(g);

            for (int i = 0; i < _buttons.Length; i++)
            {
                var btn = _buttons[i];
                // Hidden buttons are skipped; disabled ones are still drawn, with their label in
                // DimGray.
                if (!btn.Visible)
                    continue;

                if (btn.Image != null)
                {
                    g.DrawImage(btn.Image, new Rectangle((int)btn.ClientRectangle.Left, (int)btn.ClientRectangle.Top, (int)btn.ClientRectangle.Width, (int)btn.ClientRectangle.Height), new Rectangle(0, 0, btn.Image.Width, btn.Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(Image, new Rectangle((int)btn.ClientRectangle.Left, (int)btn.ClientRectangle.Top, (int)btn.ClientRectangle.Width, (int)btn.ClientRectangle.Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }

                if (!String.IsNullOrEmpty(btn.Text))
                {
                    SizeF textSize = e.Graphics.MeasureString(btn.Text, this.Font);
                    float rx = (btn.ClientRectangle.Width - textSize.Width) / 2;
                    float ry = (btn.ClientRectangle.Height - textSize.Height) / 2;
                    g.DrawString(btn.Text, this.Font, new SolidBrush(btn.Enabled ? ForeColor : Color.DimGray), btn.ClientRectangle.Left + rx, btn.ClientRectangle.Top + ry);
                }
            }


            // The single copy to the screen; the temporary graphics and bitmap are released
            // afterwards.
            e.Graphics.DrawImage((Image)flashBitmap, 0, 0);
            g.Dispose();
            flashBitmap.Dispose();
        }

        /// <summary>
        /// Renders the text strip into its own bitmap and copies it to g at the origin, so callers
        /// can pass either the screen or the OnPaint buffer. Text is drawn in a font 1.5 times the
        /// control's font size.
        /// </summary>
        private void DrawText(Graphics g)
        {
            Rectangle rect = new Rectangle(1, 0, Width - 2, this.textRectangleHeight);
            Bitmap flashBitmap = new Bitmap(rect.Width, rect.Height);
            Graphics flashGraphics = Graphics.FromImage((Image)flashBitmap);

            Font font = new Font(Font.Name, Font.Size * 1.5f, FontStyle.Regular);

            // White fill and grey border are drawn even when Text is empty, so clearing the text
            // leaves a blank strip.
            flashGraphics.FillRectangle(new SolidBrush(Color.White), rect);
            flashGraphics.DrawRectangle(new Pen(Color.Gray, 1), rect);
            if (this.Text.Length > 0)
            {
                SizeF size = g.MeasureString(this.Text, font);
                float ry = (rect.Height - g.MeasureString(this.Text, font).Height) / 2;
                // The selection shows as a black box behind the text, and the text itself then
                // turns white.
                if (isTextSelected)
                    flashGraphics.FillRectangle(new SolidBrush(Color.Black), rect.Left + 2, (int)ry + 2, (int)size.Width + 4, (int)size.Height - 4);


                // Password style shows one asterisk per character, so the text length stays
                // visible.
                if (this.Style == PadStyle.Password)
                {
                    string pwd = new string('*', this.Text.Length);
                    // Colour priority: error red, then selected white, then black.
                    flashGraphics.DrawString(pwd, font, new SolidBrush(this.padError ? Color.Red : isTextSelected ? Color.White : Color.Black), rect.Left + 4, ry);
                }
                else
                {
                    flashGraphics.DrawString(this.Text, font, new SolidBrush(this.padError ? Color.Red : isTextSelected ? Color.White : Color.Black), rect.Left + 4, ry);
                }
            }

            g.DrawImage((Image)flashBitmap, 0, 0);
            flashGraphics.Dispose();
            flashBitmap.Dispose();
        }

        /// <summary>
        /// Every assignment, including one from a key, clears selection and error and raises
        /// OnPadTextChanged with the new value, even if it equals the old one.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                this.isTextSelected = false;
                padError = false;
                base.Text = value;
                if (padTextChangedHandler != null)
                {
                    padTextChangedHandler(this, value);
                }
            }
        }

        /// <summary>
        /// Returns NaN when the text is not a number per Formatter.IsNumber, for example "" or "-".
        /// The decimal key types '.', so the text is read in the invariant culture as IsNumber reads it.
        /// </summary>
        public double Value
        {
            get
            {
                if (Formatter.IsNumber(this.Text))
                {
                    return Double.Parse(this.Text, System.Globalization.CultureInfo.InvariantCulture);

                }
                return Double.NaN;
            }
        }

        /// <summary>
        /// Setting the image repaints at once, but the Back and Enter glyph bitmaps keep the old
        /// background until the layout is rebuilt on the next resize.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Refresh();
            }
        }
        /// <summary>
        /// No repaint here: this image only shows on pressed buttons and inside glyph bitmaps built
        /// during layout.
        /// </summary>
        public Image ActiveImage
        {
            get { return activeImage; }
            set
            {
                activeImage = value;
            }
        }

        /// <summary>
        /// Double is the default, matching the enabled state the minus and decimal buttons start
        /// with.
        /// </summary>
        private PadStyle _PadStyle = PadStyle.Double;

        [DefaultValue(PadStyle.Double)]
        public PadStyle Style
        {
            get { return _PadStyle; }
            // Double enables the minus and decimal buttons; Integer and Password disable them, so
            // hit tests skip them and their labels turn grey. Any other value leaves them as they
            // were.
            set
            {
                _PadStyle = value;
                if (value == PadStyle.Double)
                {
                    this._buttons[10].Enabled = this._buttons[11].Enabled = true;
                }
                else if (value == PadStyle.Integer || value == PadStyle.Password)
                {
                    this._buttons[10].Enabled = this._buttons[11].Enabled = false;
                }
                Refresh();
            }
        }


        /// <summary>
        /// Goes through the Text setter, so selection and error are cleared and OnPadTextChanged
        /// fires.
        /// </summary>
        public void Clear()
        {
            this.Text = string.Empty;
        }

        /// <summary>
        /// Text stays red until ClearError or the next Text assignment, since the setter resets the
        /// flag.
        /// </summary>
        public void SetError()
        {
            this.padError = true;
            Refresh();
        }

        public void ClearError()
        {
            this.padError = false;
            Refresh();
        }

        /// <summary>
        /// Shows the highlight so the next key other than Enter replaces the whole text.
        /// </summary>
        public void SetTextSelected()
        {
            this.isTextSelected = true;
            Refresh();
        }

        /// <summary>
        /// Read by DrawText to draw the text in red.
        /// </summary>
        private bool padError = false;

        /// <summary>
        /// Toggled by tapping the text strip and cleared by any Text assignment.
        /// </summary>
        private bool isTextSelected = false;

        /// <summary>
        /// Index into _buttons of the button pressed last, or -1 after a press that hit nothing;
        /// OnMouseUp compares against it.
        /// </summary>
        private int _activeIndex = -1;

        #region

        /// <summary>
        /// Stretches the normal or pressed background to width × height, then fills a return-key
        /// shape: a left-pointing head with a fixed 8-pixel size and a stem rising at 5/8 of the
        /// width. For 60 × 100 the tip is at (22, 50), the head corners at (30, 57) and (30, 41),
        /// and the stem runs along x = 34 to 37 up to y = 42.
        /// </summary>
        private Image CreateEnterImage(int width, int height, bool active)
        {
            Bitmap flashBitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage((Image)flashBitmap);

            if (active)
            {
                g.DrawImage(ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
            }

            int step = 2;
            int pointStep = 8;
            List<Point> pl = new List<Point>();
            pl.Add(new Point(flashBitmap.Width * 3 / 8, flashBitmap.Height / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 + pointStep - 1));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 + step / 2));
            pl.Add(new Point(flashBitmap.Width * 5 / 8, flashBitmap.Height / 2 + step / 2));
            pl.Add(new Point(flashBitmap.Width * 5 / 8, flashBitmap.Height / 2 - pointStep));
            pl.Add(new Point(flashBitmap.Width * 5 / 8 - step * 3 / 2, flashBitmap.Height / 2 - pointStep));
            pl.Add(new Point(flashBitmap.Width * 5 / 8 - step * 3 / 2, flashBitmap.Height / 2 - step / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 - step / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 - pointStep - 1));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), pl.ToArray());
            g.Dispose();
            return flashBitmap;
        }

        /// <summary>
        /// Stretches the normal or pressed background, then fills a left-pointing arrow: the tip at
        /// 3/8 of the width and mid height, an 8-pixel head, and a 2-pixel-thick shaft reaching 5/8
        /// of the width. It is drawn in Chocolate when pressed and in ForeColor otherwise.
        /// </summary>
        private Image CreateBackImage(int width, int height, bool active)
        {
            Bitmap flashBitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage((Image)flashBitmap);

            if (active)
            {
                g.DrawImage(ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
            }

            int step = 2;
            int pointStep = 8;
            List<Point> pl = new List<Point>();
            pl.Add(new Point(flashBitmap.Width * 3 / 8, flashBitmap.Height / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 + pointStep));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 + step / 2));
            pl.Add(new Point(flashBitmap.Width * 5 / 8, flashBitmap.Height / 2 + step / 2));
            pl.Add(new Point(flashBitmap.Width * 5 / 8, flashBitmap.Height / 2 - step / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 - step / 2));
            pl.Add(new Point(flashBitmap.Width * 3 / 8 + pointStep, flashBitmap.Height / 2 - pointStep));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), pl.ToArray());
            g.Dispose();
            return flashBitmap;
        }
        #endregion

        /// <summary>
        /// Left empty so the background is not erased separately; OnPaint fills every pixel itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
