/*
 * Shows an IPv4 address as four octet strings across a top strip IPTextHeight tall, above a keypad
 * of fifteen buttons laid out in four columns. InitializeLocations places the buttons from the
 * current size; it runs from the constructor and on every resize. OnPaint composes the strip and
 * every visible button into an off-screen bitmap. A mouse down in the strip picks the octet and
 * character under the pointer and redraws the strip at once. A mouse down elsewhere draws the hit
 * button highlighted straight onto the control, stores its index in _activeIndex and beeps. The
 * IPAddress property converts between System.Net.IPAddress and ipAddressList through IpText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    public class ucIPAddressPad : ucBaseControl
    {
        /// <summary>
        /// Both accessors clamp any octet above 255 to "255" in place in ipAddressList, so even
        /// reading this property writes to the list. Octets go through int.Parse, which throws on
        /// non-numeric text.
        /// </summary>
        string IpText
        {
            get
            {
                for (int i = 0; i < ipAddressList.Length; i++)
                {
                    if (int.Parse(ipAddressList[i]) > 255)
                    {
                        ipAddressList[i] = "255";
                    }
                }
                return string.Join(".", ipAddressList);
            }
            set
            {
                string[] val;
                if (!string.IsNullOrEmpty(value))
                {
                    val = value.Split(new[] { '.' });
                    if (val != null && val.Length == 4)
                    {
                        // The split array itself becomes the list, so the clamping below edits it
                        // directly.
                        ipAddressList = val;
                        for (int i = 0; i < ipAddressList.Length; i++)
                        {
                            if (int.Parse(ipAddressList[i]) > 255)
                            {
                                ipAddressList[i] = "255";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Octet (0-3) that holds the cursor; it changes only when a character in the strip is
        /// clicked.
        /// </summary>
        int ipSelectedIndex = 0;
        /// <summary>
        /// Octets are held as strings so the cursor can address single characters within them.
        /// </summary>
        string[] ipAddressList = new string[] { "0", "0", "0", "0" };

        /// <summary>
        /// IPアドレステキストの高さ
        /// </summary>
        [System.ComponentModel.DefaultValue(50)]
        public int IPTextHeight
        {
            get { return _IPTextHeight; }
            set
            {
                // Buttons are not moved here; the new height affects the layout only at the next
                // resize.
                _IPTextHeight = value;
            }
        }

        public System.Net.IPAddress IPAddress
        {
            get { return System.Net.IPAddress.Parse(IpText); }
            set
            {
                // The address's text form is split on dots; for an IPv4 address its four parts
                // replace the list before the repaint.
                IpText = value.ToString();

                base.Refresh();
                
            }
        }
        /// <summary>
        /// Index order is fixed because InitializeLocations places buttons by position: 0-8 are
        /// digits 1-9, 9 is '0', 10 '-', 11 '.', 12 the back key, 13 'C' and 14 the "Tab" key.
        /// </summary>
        NumericButton[] buttons = null;
        public ucIPAddressPad()
        {
            // '-' and '.' are created disabled, so hit testing skips them and their text paints in
            // DimGray. The back key has empty text and gets its arrow from images built in
            // InitializeLocations.
            buttons = new NumericButton[]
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
                  new NumericButton("-", Keys.Subtract, false),
                  new NumericButton(".", Keys.Decimal, false),
                  new NumericButton("", Keys.Back),
                  new NumericButton("C", Keys.Clear),
                  new NumericButton("Tab", Keys.Return)
            };
            // Runs with the control's size at construction; OnResize repeats the layout for every
            // later size.
            InitializeLocations();
        }
        /// <summary>
        /// 数値ボタン
        /// </summary>
        private class NumericButton
        {
            /// <summary>
            /// This overload leaves Enabled at its default of true.
            /// </summary>
            public NumericButton(string text, Keys key)
            {
                this.Text = text;
                this.Key = key;
            }
            public NumericButton(string text, Keys key, bool enabled)
            {
                this.Text = text;
                this.Key = key;
                this.Enabled = enabled;
            }
            private string _text = string.Empty;
            /// <summary>
            /// テキスト
            /// </summary>
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }
            private RectangleF _clientRectangle = new RectangleF(0, 0, 0, 0);
            /// <summary>
            /// クライアント矩形
            /// </summary>
            public RectangleF ClientRectangle
            {
                get { return _clientRectangle; }
                set { _clientRectangle = value; }
            }
            private bool _Enabled = true;
            /// <summary>
            /// 有効な場合はtrue
            /// </summary>
            public bool Enabled
            {
                get { return _Enabled; }
                set { _Enabled = value; }
            }
            private bool _visible = true;
            /// <summary>
            /// 表示場合はtrue
            /// </summary>
            public bool Visible
            {
                get { return _visible; }
                set { _visible = value; }
            }
            private Keys _key = Keys.D0;
            /// <summary>
            /// キー
            /// </summary>
            public Keys Key
            {
                get { return _key; }
                set { _key = value; }
            }
            /// <summary>
            /// When set, per-button images replace the pad-wide Image and ActiveImage for that
            /// button; only the back key is given them here.
            /// </summary>
            Image image = null;
            /// <summary>
            /// 画像
            /// </summary>
            public Image Image
            {
                get { return image; }
                set { image = value; }
            }
            Image activeImage = null;
            /// <summary>
            /// アクティブイメージ
            /// </summary>
            public Image ActiveImage
            {
                get { return activeImage; }
                set { activeImage = value; }
            }
        }

        /// <summary>
        /// Background shared by every button without its own Image. Setting it repaints, but the
        /// back key keeps images built from the old background until the next resize.
        /// </summary>
        Image image = BradaTia.Windows.Properties.Resources.NumPadBackground;
        /// <summary>
        /// 背景画像
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;

                base.Refresh();
            }
        }
        /// <summary>
        /// Unlike Image, setting this does not repaint. It is read only when a button is pressed or
        /// the back key images are rebuilt.
        /// </summary>
        Image activeImage = BradaTia.Windows.Properties.Resources.NumPadBackgroundA;
        /// <summary>
        /// アクティブイメージ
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
        /// Holds -1 when the last press hit no button.
        /// </summary>
        int _activeIndex = -1;
        /// <summary>
        /// Character index within the selected octet. If the octet text later gets shorter, this
        /// can point past its end, and DrawIPAddress handles that case.
        /// </summary>
        int currentSelectChar = 0;
        int _IPTextHeight = 50;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ScreenSaver.Entity.ClearInnerTimer();
            // Reset first so a press that hits nothing leaves no button recorded as active.
            _activeIndex = -1;
            // Drawing goes straight to the control surface rather than through OnPaint, so the
            // highlight lasts only until the next full repaint. This Graphics is disposed on both
            // exit paths.
            var g = base.CreateGraphics();
            if (e.Y <= IPTextHeight)
            {
                for (int i = 0; i < 4; i++)
                {
                    // The strip has four equal columns. With Width 200 each is 50 px, so X=120
                    // falls in column 2 (100 to 150); an X exactly on a boundary matches no
                    // column.
                    if (e.X > i * (this.Width / 4f) && e.X < (i + 1) * (this.Width / 4f))
                    {
                        SizeF size = g.MeasureString(ipAddressList[i], this.Font);
                        float left = i * (this.Width / 4f) + ((this.Width / 4f) - size.Width) / 2;
                        for (int a = 0; a < ipAddressList[i].Length; a++)
                        {
                            // Characters are hit by equal slices of the measured text width. A
                            // 3-character octet 30 px wide, centred in column 2, starts at 110, so
                            // X=125 picks slice 1. A click outside the text or on a slice edge
                            // keeps the previous selection.
                            if (e.X > left + (a * size.Width) / ipAddressList[i].Length && e.X < left + ((a + 1) * size.Width) / ipAddressList[i].Length)
                            {
                                currentSelectChar = a;
                                ipSelectedIndex = i;

                                break;
                            }
                        }
                        break;
                    }
                }


                // Only the strip is redrawn, directly on screen, to show the moved cursor.
                this.DrawIPAddress(g);
            }

            else
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    // Hidden and disabled buttons are never hit-tested, so '-' and '.' do not
                    // react to presses.
                    if (buttons[i].Visible && buttons[i].Enabled)
                    {
                        // Edges are inclusive, so a point on a shared border goes to the
                        // lower-indexed button.
                        if (e.X >= buttons[i].ClientRectangle.Left && e.X <= buttons[i].ClientRectangle.Left + buttons[i].ClientRectangle.Width)
                        {
                            if (e.Y >= buttons[i].ClientRectangle.Top && e.Y <= buttons[i].ClientRectangle.Top + buttons[i].ClientRectangle.Height)
                            {
                                _activeIndex = i;

                                // Uses the button's own ActiveImage when it has one; otherwise the
                                // pad-wide ActiveImage is stretched to the button.
                                if (buttons[i].ActiveImage != null)
                                {
                                    g.DrawImage(buttons[i].ActiveImage, new Rectangle((int)buttons[i].ClientRectangle.Left, (int)buttons[i].ClientRectangle.Top, (int)buttons[i].ClientRectangle.Width, (int)buttons[i].ClientRectangle.Height), new Rectangle(0, 0, buttons[i].ActiveImage.Width, buttons[i].ActiveImage.Height), GraphicsUnit.Pixel);

                                }
                                else
                                {
                                    g.DrawImage(ActiveImage, new Rectangle((int)buttons[i].ClientRectangle.Left, (int)buttons[i].ClientRectangle.Top, (int)buttons[i].ClientRectangle.Width, (int)buttons[i].ClientRectangle.Height), new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                                }
                                if (!string.IsNullOrEmpty(buttons[i].Text))
                                {
                                    SizeF size = g.MeasureString(buttons[i].Text, this.Font);
                                    var left = (buttons[i].ClientRectangle.Width - size.Width) / 2;
                                    var top = (buttons[i].ClientRectangle.Height - size.Height) / 2;
                                    // Pressed text is drawn in Chocolate; OnPaint draws it in
                                    // ForeColor or DimGray.
                                    g.DrawString(buttons[i].Text, this.Font, new SolidBrush(System.Drawing.Color.Chocolate), buttons[i].ClientRectangle.Left + left, buttons[i].ClientRectangle.Top + top);
                                }
                                g.Dispose();

                                ApplicationEx.TouchingBeep();
                                // Leaves at the first hit, so each press highlights and beeps for
                                // at most one button.
                                return;
                            }
                        }
                    }
                }
            }
            g.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(image);

            // BackColor is laid under the whole bitmap before the strip and buttons are drawn over
            // it.
            g.FillRectangle(new SolidBrush(BackColor), this.ClientRectangle);

            DrawIPAddress(g);

            for (int i = 0; i < this.buttons.Length; i++)
            {
                NumericButton button = this.buttons[i];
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
                        SizeF size = e.Graphics.MeasureString(button.Text, this.Font);
                        var left = (button.ClientRectangle.Width - size.Width) / 2;
                        var top = (button.ClientRectangle.Height - size.Height) / 2;
                        // Disabled buttons draw their text in DimGray.
                        g.DrawString(button.Text, this.Font, new SolidBrush(button.Enabled ? this.ForeColor : System.Drawing.Color.DimGray), button.ClientRectangle.Left + left, button.ClientRectangle.Top + top);
                    }
                }
            }
            e.Graphics.DrawImage(image, 0, 0);
            g.Dispose();
            image.Dispose();
        }


        private void DrawIPAddress(Graphics g)
        {
            // The strip bitmap is 4 px narrower than the control and is drawn at (0,0); its fill
            // and border start at x=2.
            Bitmap image = new Bitmap(this.Width - 4, _IPTextHeight);
            Graphics graphics = Graphics.FromImage(image);
            graphics.FillRectangle(new SolidBrush(Color.White), new Rectangle(2, 0, image.Width, image.Height));
            graphics.DrawRectangle(new Pen(Color.Gray, 1), 2, 0, image.Width - 1, image.Height - 1);

            for (int i = 0; i < 3; i++)
            {
                // Three 2x2 black dots mark the column boundaries at a quarter, half and three
                // quarters of Width, at mid-height, to separate the octets.
                graphics.FillRectangle(new SolidBrush(Color.Black), (int)((i + 1) * (this.Width / 4f) - 1), this.IPTextHeight / 2 - 1, 2, 2);
            }
            for (int i = 0; i < 4; i++)
            {
                SizeF size = g.MeasureString(ipAddressList[i], this.Font);
                // The vertical offset comes from the height of the full IpText string, so each
                // pass also clamps the octets.
                float top = (this.IPTextHeight - g.MeasureString(IpText, this.Font).Height) / 2;
                float left = i * (this.Width / 4f) + ((this.Width / 4f) - size.Width) / 2;
                if (i == ipSelectedIndex)
                {
                    if (currentSelectChar < ipAddressList[i].Length)
                    {
                        // The cursor is a DarkBlue block one slice wide with its character redrawn
                        // in white. For "192" measured 30 px wide with currentSelectChar 1, the
                        // block starts 10 px into the text and is 10 px wide.
                        var _left = (int)(left + (size.Width * currentSelectChar) / ipAddressList[i].Length);
                        graphics.FillRectangle(new SolidBrush(Color.DarkBlue), new Rectangle(_left, (int)top, (int)size.Width / ipAddressList[i].Length, (int)size.Height));

                        graphics.DrawString(ipAddressList[i], this.Font, new SolidBrush(Color.Black), left, top);
                        graphics.DrawString(ipAddressList[i][currentSelectChar].ToString(), this.Font, new SolidBrush(Color.White), _left, top);
                    }
                    else
                    {
                        // Cursor past the end: the block goes just right of the text, with the
                        // same slice width.
                        var _lefft = (int)(left + (size.Width));
                        graphics.FillRectangle(new SolidBrush(Color.DarkBlue), new Rectangle(_lefft, (int)top, (int)size.Width / ipAddressList[i].Length, (int)size.Height));
                        graphics.DrawString(ipAddressList[i], this.Font, new SolidBrush(Color.Black), left, top);
                    }
                }
                else
                {
                    graphics.DrawString(ipAddressList[i], this.Font, new SolidBrush(Color.Black), left, top);
                }
            }
            g.DrawImage(image, 0, 0);
            graphics.Dispose();
            image.Dispose();
        }

        private void InitializeLocations()
        {
            float buttonWidth = (this.Width / 4f);
            // Four equal columns; the space under the strip is split into four rows. A 200x250 pad
            // with a 50 px strip gives 50x50 buttons.
            float buttonHeight = (float)(this.Height - _IPTextHeight) / 4f;
            for (int i = 0; i < 9; i++)
            {
                // Digits 1-9 fill the left three columns row by row, with i%3 as the column and
                // i/3 as the row. So '5' (i=4) lands at column 1, row 1.
                float left = (i % 3) * buttonWidth;
                float top = (i / 3) * buttonHeight + _IPTextHeight;
                buttons[i].ClientRectangle = new RectangleF(left, top, buttonWidth, buttonHeight);
            }
            //0
            buttons[9].ClientRectangle = new RectangleF(buttonWidth, _IPTextHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            //-
            buttons[10].ClientRectangle = new RectangleF(0, _IPTextHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            //.
            buttons[11].ClientRectangle = new RectangleF(buttonWidth * 2, _IPTextHeight + buttonHeight * 3, buttonWidth, buttonHeight);
            //Back 1
            buttons[12].ClientRectangle = new RectangleF(buttonWidth * 3, _IPTextHeight, buttonWidth, buttonHeight);
            // The back key has no text, so its arrow is baked into images at the current size;
            // they are rebuilt on every resize that leaves the key with a non-empty size.
            if ((int)buttons[12].ClientRectangle.Width > 0 && (int)buttons[12].ClientRectangle.Height > 0)
            {
                // The normal image draws the arrow in ForeColor over Image; the active image draws
                // it in Chocolate over ActiveImage.
                buttons[12].Image = CreateBackspaceImage((int)buttons[12].ClientRectangle.Width, (int)buttons[12].ClientRectangle.Height, false);
                buttons[12].ActiveImage = CreateBackspaceImage((int)buttons[12].ClientRectangle.Width, (int)buttons[12].ClientRectangle.Height, true);
            }
            //C 1
            buttons[13].ClientRectangle = new RectangleF(buttonWidth * 3, _IPTextHeight + buttonHeight * 1, buttonWidth, buttonHeight);
            //Enter 2
            buttons[14].ClientRectangle = new RectangleF(buttonWidth * 3, _IPTextHeight + buttonHeight * 2, buttonWidth, buttonHeight * 2);
        }

        /// <summary>
        /// Stretches the chosen background to width x height, then fills a seven-point
        /// left-pointing arrow. The tip is at 3/8 of the width, the head reaches width_inset px
        /// right and up or down from it, and a shaft width_press px thick runs on to 5/8 of the
        /// width. The caller owns the returned bitmap.
        /// </summary>
        private Image CreateBackspaceImage(int width, int height, bool active)
        {
            Bitmap _image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(_image);


            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }

            int width_press = 2;
            int width_inset = 8;

            //point
            List<Point> points = new List<Point>();
            // For a 50x50 key: tip (18,25), head corners (26,33) and (26,17), and the shaft from
            // x=26 to x=31 between y=24 and y=26.
            points.Add(new Point(_image.Width * 3 / 8, _image.Height / 2));
            points.Add(new Point(_image.Width * 3 / 8 + width_inset, _image.Height / 2 + width_inset));
            points.Add(new Point(_image.Width * 3 / 8 + width_inset, _image.Height / 2 + width_press / 2));

            points.Add(new Point(_image.Width * 5 / 8, _image.Height / 2 + width_press / 2));
            points.Add(new Point(_image.Width * 5 / 8, _image.Height / 2 - width_press / 2));

            points.Add(new Point(_image.Width * 3 / 8 + width_inset, _image.Height / 2 - width_press / 2));
            points.Add(new Point(_image.Width * 3 / 8 + width_inset, _image.Height / 2 - width_inset));

            g.FillPolygon(new SolidBrush(active ? System.Drawing.Color.Chocolate : this.ForeColor), points.ToArray());
            g.Dispose();
            return _image;

        }


        protected override void OnResize(EventArgs e)
        {
            // Every size change re-places all buttons and rebuilds the back key images before the
            // base handler runs.
            this.InitializeLocations();
            base.OnResize(e);
        }
        /// <summary>
        /// Left empty so nothing is erased before OnPaint, which fills the whole surface itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
