/*
 * Implements a self-drawn numeric keypad that collects a short digit code and checks it against a
 * list of accepted codes. InitializeComponent works out a row of masked entry boxes and a
 * four-column grid of fifteen key rectangles from the current size and MaxLength, and it runs
 * again on every resize. OnPaint renders the whole control through an offscreen bitmap.
 * OnMouseDown and OnMouseUp draw the pressed and released key directly on screen, and the code is
 * edited between those two calls. The entered code, padError and the accepted list are shared by
 * DrawText, the Return key and the Password setter.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace BradaTia.Windows.Forms
{
    public class ucPasswordPad : ucBaseControl
    {
        /// <summary>
        /// Holds the label, key identity, hit rectangle and optional per-key images for one pad
        /// key. It only stores state; all drawing and hit testing happen in the outer control.
        /// </summary>
        private class NumericButton
        {
            private string _text = string.Empty;
            private RectangleF _clientRectangle = new RectangleF(0, 0, 0, 0);
            private bool _Enabled = true;
            private bool _visible = true;
            /// <summary>
            /// Key decides what a press does in OnMouseUp: D0 to D9 append Text, while Clear, Back
            /// and Return have their own branches.
            /// </summary>
            private Keys _key = Keys.D0;
            /// <summary>
            /// When Image or ActiveImage is null, the drawing code falls back to the control's
            /// shared Image or ActiveImage.
            /// </summary>
            private Image image = null;
            private Image activeImage = null;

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
                get
                {
                    return image;
                }
                set
                {
                    image = value;
                }
            }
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
        }

        public delegate void OnPadEnterEventHandler(object sender, System.EventArgs e);
        public event OnPadEnterEventHandler OnPadEnter
        {
            // Synchronized on an instance accessor takes a lock on this control, so adding and
            // removing handlers from several threads cannot lose updates to padEnterHandler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                padEnterHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                padEnterHandler -= value;
            }
        }
        /// <summary>
        /// Invoked from OnMouseUp each time Return is released over the Return key, whether or not
        /// the code matched.
        /// </summary>
        private OnPadEnterEventHandler padEnterHandler = null;

        public delegate void OnPadTextChangedHandler(object sender, string value);
        public event OnPadTextChangedHandler OnPadTextChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                padTextChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                padTextChangedHandler -= value;
            }
        }
        /// <summary>
        /// Raised only by the Password setter. Digits, Clear and Back typed on the pad change the
        /// password field directly and do not raise it.
        /// </summary>
        private OnPadTextChangedHandler padTextChangedHandler = null;

        private int maxLength = 4;
        [DefaultValue(4)]
        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            // A value of 12 or more is ignored and the previous length stays. Any other value
            // takes effect for typing at once, but the number of entry boxes only follows it after
            // the next layout.
            set
            {
                if (value >= 12)
                { }
                else
                {
                    maxLength = value;
                }
            }
        }

        private string password = string.Empty;
        public string Password
        {
            get
            {
                return password;
            }
            // Assigning recomputes the error flag from accepted-list membership before notifying
            // listeners. For example, with the list {"1234"}, assigning "1234" clears the red
            // state and assigning "12" sets it; both cases repaint.
            set
            {
                password = value;
                if (passwordCollection.Contains(password))
                {
                    ClearError();
                }
                else
                {
                    SetError();
                }
                if (padTextChangedHandler != null)
                { padTextChangedHandler(this, value); }
            }
        }

        private List<string> passwordCollection = new List<string>();
        /// <summary>
        /// The getter hands out a new array each time, so changing it does not touch the stored
        /// list. The setter replaces the whole list in the given order and keeps duplicates, which
        /// does not affect Contains checks.
        /// </summary>
        public string[] PasswordCollection
        {
            get
            {
                return passwordCollection.ToArray();
            }
            set
            {
                passwordCollection.Clear();
                for (int i = 0 ; i < value.Length ; i++)
                {
                    passwordCollection.Add(value[i]);
                }
            }
        }

        /// <summary>
        /// Shared key background used for any key without its own Image; the back and enter key
        /// images are also built from it during layout.
        /// </summary>
        private Image image = BradaTia.Windows.Properties.Resources.NumPadBackground;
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
        /// Pressed-state background used by OnMouseDown and by the active back and enter images.
        /// Setting it does not repaint, and already built key images keep the old picture until the
        /// next layout.
        /// </summary>
        private Image activeImage = BradaTia.Windows.Properties.Resources.NumPadBackgroundA;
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

        /// <summary>
        /// Index into _buttons of the key that received the last mouse-down, or -1 when the press
        /// hit no enabled key. OnMouseUp acts only when the release lands on this same index.
        /// </summary>
        private int _activeIndex = -1;
        /// <summary>
        /// InitializeComponent addresses these keys by position (9 is "0", 10 and 11 are disabled,
        /// 12 is back, 13 is clear, 14 is enter), so the order must stay as is. Back and Return
        /// have empty Text because their icon images carry the label.
        /// </summary>
        private NumericButton[] _buttons = new NumericButton[]{ 
                                                                new NumericButton("1" , Keys.D1)
                                                               ,new NumericButton("2" , Keys.D2)
                                                               ,new NumericButton("3" , Keys.D3)
                                                               ,new NumericButton("4" , Keys.D4)
                                                               ,new NumericButton("5" , Keys.D5)
                                                               ,new NumericButton("6" , Keys.D6)
                                                               ,new NumericButton("7" , Keys.D7)
                                                               ,new NumericButton("8" , Keys.D8)
                                                               ,new NumericButton("9" , Keys.D9)
                                                               ,new NumericButton("0" , Keys.D0)
                                                               ,new NumericButton("-" , Keys.Subtract)
                                                               ,new NumericButton("." , Keys.Decimal)
                                                               ,new NumericButton("" , Keys.Back)
                                                               ,new NumericButton("C" , Keys.Clear)
                                                                ,new NumericButton("" , Keys.Return)
                                                              };
        /// <summary>
        /// When true, DrawText paints the entered stars in red instead of black.
        /// </summary>
        private bool padError = false;

        /// <summary>
        /// Height of the strip above the keys that holds the entry boxes, set to 20 percent of the
        /// control height.
        /// </summary>
        private int textRectangleHeight;
        /// <summary>
        /// One square per allowed character, sized from MaxLength at the last layout; DrawText
        /// iterates this array, not MaxLength.
        /// </summary>
        private Rectangle[] textClientRectangle;

        /// <summary>
        /// Both error methods repaint the whole control at once, so the star colour changes
        /// immediately.
        /// </summary>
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
        /// Checks only the current password field; nothing is repainted and no flag changes.
        /// </summary>
        public bool IsValidPassword()
        {
            return passwordCollection.Contains(password);
        }

        public ucPasswordPad():base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout is recomputed on every size change so that boxes, keys and the built back and
        /// enter images match the new size.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The entry boxes are squares no wider than 80% of the strip height, spread across the
        /// width with equal gaps. Example: Width 200, Height 200, MaxLength 4 gives a strip of 40
        /// and an unclamped width of 40, which is over 32, so the width becomes 32 and the gap is
        /// (200-128)/5 = 14. The leftover (200-70-128)/4 is 0, so the boxes sit at x 14, 60, 106
        /// and 152, with y = (40-32)/2+1 = 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.textRectangleHeight = (int)(this.Height * 0.2);
            this.textClientRectangle = new System.Drawing.Rectangle[MaxLength];
            float rectInnerRate = 0.8f, rectArrayRate = 0.8f;
            int textRectangleX = (int)(Width * (1f - rectArrayRate) / (MaxLength + 1));
            int textRectangleWidth = (int)(Width * rectArrayRate / MaxLength);
            if (textRectangleWidth > (int)(textRectangleHeight * rectInnerRate))
            {
                textRectangleWidth = (int)(textRectangleHeight * rectInnerRate);
                textRectangleX = (Width - MaxLength * textRectangleWidth) / (MaxLength + 1);
            }
            textRectangleX = textRectangleX + (Width - (MaxLength + 1) * textRectangleX - MaxLength * textRectangleWidth) / MaxLength;
            int x = textRectangleX;
            for(int i = 0 ; i < this.textClientRectangle.Length ; i++)
            {
                this.textClientRectangle[i] = new System.Drawing.Rectangle(x , (textRectangleHeight - textRectangleWidth) / 2 + 1 ,textRectangleWidth , textRectangleWidth);
                x += textClientRectangle[i].Width + textRectangleX;
            }
            
            float buttonWidth = System.Math.Max(this.Width / 4f - 1f, 1f);
            float buttonHeight = System.Math.Max((this.Height - textRectangleHeight) / 4f, 1f);
            for (int i = 0; i < 9; i++)
            {
                float x1 = (i % 3) * buttonWidth + 3;
                float y1 = (i / 3) * buttonHeight + textRectangleHeight;
                this._buttons[i].ClientRectangle = new RectangleF(x1, y1, buttonWidth, buttonHeight);
            }

            this._buttons[9].ClientRectangle = new RectangleF(buttonWidth + 3, textRectangleHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            this._buttons[10].ClientRectangle = new RectangleF(3, textRectangleHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            this._buttons[10].Enabled = false;
            this._buttons[11].ClientRectangle = new RectangleF(buttonWidth * 2 + 3, textRectangleHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            this._buttons[11].Enabled = false;
            this._buttons[12].ClientRectangle = new RectangleF(buttonWidth * 3 + 3, textRectangleHeight, buttonWidth, buttonHeight);
            this._buttons[12].Image = CreateBackImage((int)this._buttons[12].ClientRectangle.Width,(int)this._buttons[12].ClientRectangle.Height,false);
            this._buttons[12].ActiveImage = CreateBackImage((int)this._buttons[12].ClientRectangle.Width, (int)this._buttons[12].ClientRectangle.Height, true);
            this._buttons[13].ClientRectangle = new RectangleF(buttonWidth * 3 + 3, textRectangleHeight + buttonHeight * 1, buttonWidth, buttonHeight);
            this._buttons[14].ClientRectangle = new RectangleF(buttonWidth * 3 + 3, textRectangleHeight + buttonHeight * 2, buttonWidth, buttonHeight * 2);
            this._buttons[14].Image = CreateEnterImage((int)this._buttons[14].ClientRectangle.Width, (int)this._buttons[14].ClientRectangle.Height, false);
            this._buttons[14].ActiveImage = CreateEnterImage((int)this._buttons[14].ClientRectangle.Width, (int)this._buttons[14].ClientRectangle.Height,true);
        }

        /// <summary>
        /// Hit testing includes the edges and takes the first enabled, visible key in array order.
        /// The pressed look is drawn straight onto the control via CreateGraphics, outside OnPaint,
        /// so any later full repaint brings back the normal look.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            _activeIndex = -1;
            Graphics g = this.CreateGraphics();
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Disabled or hidden keys are skipped, which keeps _activeIndex at -1 for a press
                // on them.
                if (!_buttons[i].Visible || !_buttons[i].Enabled)
                { }
                else
                {
                    if (e.X < _buttons[i].ClientRectangle.Left || e.X > _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width || e.Y < _buttons[i].ClientRectangle.Top || e.Y > _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                    { }
                    else
                    {
                        _activeIndex = i;
                        if (this._buttons[i].ActiveImage != null)
                        {
                            g.DrawImage(this._buttons[i].ActiveImage, new Rectangle((int)(_buttons[i].ClientRectangle.Left), (int)(_buttons[i].ClientRectangle.Top), (int)(_buttons[i].ClientRectangle.Width), (int)(this._buttons[i].ClientRectangle.Height)), new Rectangle(0, 0, this._buttons[i].ActiveImage.Width, this._buttons[i].ActiveImage.Height), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(this.ActiveImage, new Rectangle((int)(_buttons[i].ClientRectangle.Left), (int)(_buttons[i].ClientRectangle.Top), (int)(_buttons[i].ClientRectangle.Width), (int)(this._buttons[i].ClientRectangle.Height)), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
                        }
                        if (!string.IsNullOrEmpty(_buttons[i].Text))
                        {
                            System.Drawing.SizeF size = g.MeasureString(_buttons[i].Text, this.Font);
                            float tx = (_buttons[i].ClientRectangle.Width - size.Width) / 2;
                            float ty = (_buttons[i].ClientRectangle.Height - size.Height) / 2;
                            // Pressed labels are drawn in Chocolate to match the active arrow
                            // colour used in CreateBackImage and CreateEnterImage.
                            g.DrawString(_buttons[i].Text, this.Font, new System.Drawing.SolidBrush(Color.Chocolate), _buttons[i].ClientRectangle.Left + tx, _buttons[i].ClientRectangle.Top + ty);
                        }
                        break;
                    }
                }
            }
            g.Dispose();
        }
        /// <summary>
        /// A key acts only when the release is inside the same key that was pressed, so sliding off
        /// a key cancels it. The pressed key is redrawn in its normal look afterwards, whether or
        /// not the release hit it.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (!_buttons[i].Visible || !_buttons[i].Enabled)
                { }
                else
                {
                    if (e.X < _buttons[i].ClientRectangle.Left || e.X > _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width || e.Y < _buttons[i].ClientRectangle.Top || e.Y > _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                    { }
                    else
                    {
                        // If the release lands on a different enabled key, the loop still stops
                        // here, and no action is taken.
                        if (_activeIndex == i)
                        {
                            if (_buttons[i].Key >= System.Windows.Forms.Keys.D0 && _buttons[i].Key <= System.Windows.Forms.Keys.D9)
                            {
                                // Once MaxLength digits are entered, more digit presses are
                                // ignored. For example, with MaxLength 4 and "1234" entered,
                                // pressing 5 leaves "1234".
                                if (password.Length < MaxLength)
                                {
                                    // Digits go to the password field and not through Password, so
                                    // the error flag and OnPadTextChanged are left unchanged here.
                                    password += _buttons[i].Text;
                                }
                            }
                            else if (_buttons[i].Key == System.Windows.Forms.Keys.Clear)
                            {
                                password = string.Empty;
                                ClearError();
                            }
                            else if (_buttons[i].Key == System.Windows.Forms.Keys.Back)
                            {
                                if (password.Length > 0)
                                {
                                    // Removes only the last character; on an empty code only the
                                    // error is cleared.
                                    password = password.Remove(password.Length - 1, 1);
                                }
                                ClearError();
                            }
                            else if (_buttons[i].Key == System.Windows.Forms.Keys.Return)
                            {
                                // Return sets or clears the error flag from list membership and
                                // then notifies OnPadEnter listeners in both cases; they can call
                                // IsValidPassword to learn which case it was.
                                if (passwordCollection.Contains(password))
                                { 
                                    ClearError();
                                }
                                else
                                { 
                                    SetError();
                                }
                                if (this.padEnterHandler != null)
                                { padEnterHandler(this, new System.EventArgs()); }
                            }
                        }
                        break;
                    }
                }
            }

            // _activeIndex is not reset here, so it still names the key from the last press; -1
            // means nothing was pressed and nothing is redrawn.
            if (_activeIndex < 0 || !(_activeIndex < _buttons.Length))
            { }
            else
            {
                if (this._buttons[_activeIndex].Image != null)
                {
                    g.DrawImage(this._buttons[_activeIndex].Image, new Rectangle((int)(_buttons[_activeIndex].ClientRectangle.Left), (int)(_buttons[_activeIndex].ClientRectangle.Top), (int)(_buttons[_activeIndex].ClientRectangle.Width), (int)(this._buttons[_activeIndex].ClientRectangle.Height)), new Rectangle(0, 0, this._buttons[_activeIndex].Image.Width, this._buttons[_activeIndex].Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(this.Image, new Rectangle((int)(_buttons[_activeIndex].ClientRectangle.Left), (int)(_buttons[_activeIndex].ClientRectangle.Top), (int)(_buttons[_activeIndex].ClientRectangle.Width), (int)(this._buttons[_activeIndex].ClientRectangle.Height)), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
                }
                if (!string.IsNullOrEmpty(_buttons[_activeIndex].Text))
                {
                    System.Drawing.SizeF size = g.MeasureString(_buttons[_activeIndex].Text, this.Font);
                    float tx = (_buttons[_activeIndex].ClientRectangle.Width - size.Width) / 2;
                    float ty = (_buttons[_activeIndex].ClientRectangle.Height - size.Height) / 2;
                    g.DrawString(_buttons[_activeIndex].Text, this.Font, new System.Drawing.SolidBrush(this.ForeColor), _buttons[_activeIndex].ClientRectangle.Left + tx, _buttons[_activeIndex].ClientRectangle.Top + ty);
                }
            }

            // The entry boxes are redrawn after every release because digit, back and clear
            // changes bypass the Refresh that SetError and ClearError perform.
            this.DrawText(g);
            g.Dispose();
        }
        /// <summary>
        /// Everything is composed on a bitmap the size of the control and then copied in one call,
        /// so the screen never shows a half-drawn state. The order is background, border, entry
        /// boxes and then the keys on top.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Bitmap img = new System.Drawing.Bitmap(this.Width, this.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
            g.FillRectangle(new System.Drawing.SolidBrush(this.BackColor), this.ClientRectangle);
            g.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.Gray, 3f), this.ClientRectangle);
            this.DrawText(g);
            for (int i = 0; i < _buttons.Length; i++)
            {
                NumericButton button = this._buttons[i];
                if (button.Visible)
                {
                    if (button.Image != null)
                    {
                        g.DrawImage(button.Image, new Rectangle((int)button.ClientRectangle.Left, (int)button.ClientRectangle.Top, (int)button.ClientRectangle.Width, (int)button.ClientRectangle.Height), new Rectangle(0, 0, button.Image.Width, button.Image.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(this.Image, new Rectangle((int)button.ClientRectangle.Left, (int)button.ClientRectangle.Top, (int)button.ClientRectangle.Width, (int)button.ClientRectangle.Height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
                    }
                    if (!string.IsNullOrEmpty(button.Text))
                    {
                        System.Drawing.SizeF size = e.Graphics.MeasureString(button.Text, this.Font);
                        float tx = (button.ClientRectangle.Width - size.Width) / 2;
                        float ty = (button.ClientRectangle.Height - size.Height) / 2;
                        // Disabled keys get DimGray labels, which is how "-" and "." show as
                        // unavailable.
                        g.DrawString(button.Text, this.Font, new System.Drawing.SolidBrush(button.Enabled ? this.ForeColor : System.Drawing.Color.DimGray), button.ClientRectangle.Left + tx, button.ClientRectangle.Top + ty);
                    }
                }
            }
            e.Graphics.DrawImage(img,0,0);
            g.Dispose();
            img.Dispose();
        }
        /// <summary>
        /// Each box is drawn into its own bitmap as a white square with a grey outline, then scaled
        /// into its rectangle. Positions below password.Length show a star at 1.5 times the control
        /// font, and later positions stay empty.
        /// </summary>
        private void DrawText(Graphics g)
        {
            for (int i = 0; i < this.textClientRectangle.Length; i++)
            { 
                Bitmap bmp = new Bitmap(this.textClientRectangle[i].Width, this.textClientRectangle[i].Height);
                Graphics bg = Graphics.FromImage(bmp);
                Font font = new Font(this.Font.Name, this.Font.Size * 1.5f, FontStyle.Regular);
                bg.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, this.textClientRectangle[i].Width, this.textClientRectangle[i].Height));
                bg.DrawRectangle(new Pen(Color.Gray, 1f), new Rectangle(0, 0, this.textClientRectangle[i].Width, this.textClientRectangle[i].Height));
                if (i < password.Length)
                {
                    SizeF size = g.MeasureString("*", font);
                    // tx holds the vertical offset, computed from Height with the star height
                    // scaled by 0.8, and ty the horizontal one; they are passed to DrawString as x
                    // = ty, y = tx.
                    float tx = (this.textClientRectangle[i].Height - size.Height * 0.8f) / 2;
                    float ty = (this.textClientRectangle[i].Width - size.Width) / 2;
                    bg.DrawString("*", font, new SolidBrush(padError ? Color.Red : Color.Black), ty, tx);
                }
                g.DrawImage(bmp, this.textClientRectangle[i], new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                bg.Dispose();
                bmp.Dispose();
            }
        }
        /// <summary>
        /// Builds the enter key face: the background scaled to the key, then a return-arrow
        /// polygon. It has a left-pointing head at 3/8 of the width, a shaft of thickness w to 5/8,
        /// and an upright stem w*3/2 wide rising l pixels. Example: a 49 by 80 key gives the tip at
        /// (18, 40) and the shaft end at x = 30, all in integer arithmetic.
        /// </summary>
        private Image CreateEnterImage(int width , int height , bool active)
        {
            Bitmap img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);
            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            // w is the shaft thickness and l the arrowhead size in pixels; they are fixed, so the
            // arrow does not scale with the key.
            int w = 2, l = 8;
            List<Point> points = new List<Point>();
            points.Add(new Point(img.Width * 3 / 8 , img.Height / 2));
            points.Add(new Point(img.Width * 3 / 8 + l , img.Height / 2 + l - 1 ));
            points.Add(new Point(img.Width * 3 / 8 + l , img.Height / 2 + w / 2 ));
            points.Add(new Point(img.Width * 5 / 8, img.Height / 2 + w / 2 ));
            points.Add(new Point(img.Width * 5 / 8, img.Height / 2 - l ));
            points.Add(new Point(img.Width * 5 / 8 - w * 3 / 2, img.Height / 2 - l ));
            points.Add(new Point(img.Width * 5 / 8 - w * 3 / 2, img.Height / 2 - w / 2 ));
            points.Add(new Point(img.Width * 3 / 8 + l, img.Height / 2 - w / 2 ));
            points.Add(new Point(img.Width * 3 / 8 + l, img.Height / 2 - l - 1 ));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), points.ToArray());
            g.Dispose();
            return img;
        }
        /// <summary>
        /// Builds the back key face the same way, as a plain left arrow from 3/8 to 5/8 of the
        /// width with an l-pixel head and a shaft w pixels thick. The active variant uses
        /// ActiveImage and a Chocolate fill, and the normal one uses Image and ForeColor.
        /// </summary>
        private Image CreateBackImage(int width, int height,bool active)
        {
            Bitmap img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);
            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            int w = 2, l = 8;
            List<Point> points = new List<Point>();
            points.Add(new Point(img.Width * 3 / 8, img.Height / 2));
            points.Add(new Point(img.Width * 3 / 8 + l, img.Height / 2 + l));
            points.Add(new Point(img.Width * 3 / 8 + l , img.Height / 2 + w / 2 ));
            points.Add(new Point(img.Width * 5 / 8, img.Height / 2 + w / 2 ));
            points.Add(new Point(img.Width * 5 / 8, img.Height / 2 - w / 2));
            points.Add(new Point(img.Width * 3 / 8 + l, img.Height / 2 - w / 2 ));
            points.Add(new Point(img.Width * 3 / 8 + l , img.Height / 2 - l ));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), points.ToArray());
            g.Dispose();
            return img;
        }

        /// <summary>
        /// Left empty so the default background erase does not run; OnPaint covers the whole client
        /// area itself.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        { }
    }
}
