/*
 * Implements an on-screen touch keyboard control. A text strip 55 pixels high across the top shows
 * the entered string and its caret, and a four-row grid of 36 keys fills the rest. Four parallel
 * KeyButton arrays hold the lower-case, upper-case and two symbol layouts; the keys field points
 * at the one in use, and Initialize must run after every switch or resize so rectangles and baked
 * images match the control size. OnMouseDown hit-tests a press, highlights the key and starts the
 * repeat timer; OnMouseUp commits the key through OnKeyResponse only if the release lands on the
 * same key. OnKeyResponse edits Text at the caret index and raises OnPadEnter for Return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using BradaTia.Windows.Properties;

namespace BradaTia.Windows.Forms
{
    public class ucKeypad : ucBaseControl
    {
        /// <summary>
        /// Raised by OnKeyResponse when Return is pressed and released on the same key, with empty
        /// EventArgs. The repeat timer never raises it, since the timer only runs for character and
        /// Back keys.
        /// </summary>
        public event OnPadEnterEventHandler OnPadEnter = null;
        #region

        /// <summary>
        /// True while the upper-case layout is shown; the Shift handler flips it and the
        /// HartPackedASCII style forces it on.
        /// </summary>
        bool CapsLock = false;
        /// <summary>
        /// Height in pixels of the text strip. Key rows start at this y and share the remaining
        /// height equally, and DrawText renders a strip 5 pixels shorter.
        /// </summary>
        private int textRectangleHeight = 55;
        /// <summary>
        /// Every layout array must hold 36 keys in the same slots, because Initialize and the
        /// handlers address keys by index: 26 is Shift in the letter layouts, 27 Back, 28 the
        /// layout toggle, 31 space and 35 Return.
        /// </summary>
        KeyButton[] LowerKeys = new KeyButton[]
        {
            new KeyButton("q",Keys.NoName),new KeyButton("w",Keys.NoName),new KeyButton("e",Keys.NoName),new KeyButton("r",Keys.NoName),new KeyButton("t",Keys.NoName),new KeyButton("y",Keys.NoName),new KeyButton("u",Keys.NoName),new KeyButton("i",Keys.NoName),new KeyButton("o",Keys.NoName),new KeyButton("p",Keys.NoName),
            new KeyButton("a",Keys.NoName),new KeyButton("s",Keys.NoName),new KeyButton("d",Keys.NoName),new KeyButton("f",Keys.NoName),new KeyButton("g",Keys.NoName),new KeyButton("h",Keys.NoName),new KeyButton("j",Keys.NoName),new KeyButton("k",Keys.NoName),new KeyButton("l",Keys.NoName),
            new KeyButton("z",Keys.NoName),new KeyButton("x",Keys.NoName),new KeyButton("c",Keys.NoName),new KeyButton("v",Keys.NoName),new KeyButton("b",Keys.NoName),new KeyButton("n",Keys.NoName),new KeyButton("m",Keys.NoName),new KeyButton("",Keys.Shift),new KeyButton("",Keys.Back),
            new KeyButton("123",Keys.Control),new KeyButton("(",Keys.NoName),new KeyButton(")",Keys.NoName),new KeyButton(" ",Keys.NoName),new KeyButton(",",Keys.NoName),new KeyButton(".",Keys.NoName),new KeyButton("/",Keys.NoName),new KeyButton("",Keys.Return)
        };
        /// <summary>
        /// Same slots as LowerKeys with capitals. In the HartPackedASCII style this layout is
        /// forced and its Shift key at 26 is disabled, so it stays upper case.
        /// </summary>
        KeyButton[] UpperKeys = new KeyButton[]
        {
            new KeyButton("Q",Keys.NoName),new KeyButton("W",Keys.NoName),new KeyButton("E",Keys.NoName),new KeyButton("R",Keys.NoName),new KeyButton("T",Keys.NoName),new KeyButton("Y",Keys.NoName),new KeyButton("U",Keys.NoName),new KeyButton("I",Keys.NoName),new KeyButton("O",Keys.NoName),new KeyButton("P",Keys.NoName),
            new KeyButton("A",Keys.NoName),new KeyButton("S",Keys.NoName),new KeyButton("D",Keys.NoName),new KeyButton("F",Keys.NoName),new KeyButton("G",Keys.NoName),new KeyButton("H",Keys.NoName),new KeyButton("J",Keys.NoName),new KeyButton("K",Keys.NoName),new KeyButton("L",Keys.NoName),
            new KeyButton("Z",Keys.NoName),new KeyButton("X",Keys.NoName),new KeyButton("C",Keys.NoName),new KeyButton("V",Keys.NoName),new KeyButton("B",Keys.NoName),new KeyButton("N",Keys.NoName),new KeyButton("M",Keys.NoName),new KeyButton("",Keys.Shift),new KeyButton("",Keys.Back),
            new KeyButton("123",Keys.Control),new KeyButton("(",Keys.NoName),new KeyButton(")",Keys.NoName),new KeyButton(" ",Keys.NoName),new KeyButton(",",Keys.NoName),new KeyButton(".",Keys.NoName),new KeyButton("/",Keys.NoName),new KeyButton("",Keys.Return)
        };
        /// <summary>
        /// Symbol layout for the Normal style, reached through the 123 key at 28. Index 26 here is
        /// an ordinary character key, so Initialize gives it no Shift image.
        /// </summary>
        KeyButton[] SymbolKeys = new KeyButton[]
        {
            new KeyButton("1",Keys.NoName),new KeyButton("2",Keys.NoName),new KeyButton("3",Keys.NoName),new KeyButton("4",Keys.NoName),new KeyButton("5",Keys.NoName),new KeyButton("6",Keys.NoName),new KeyButton("7",Keys.NoName),new KeyButton("8",Keys.NoName),new KeyButton("9",Keys.NoName),new KeyButton("0",Keys.NoName),
            new KeyButton("!",Keys.NoName),new KeyButton("@",Keys.NoName),new KeyButton("#",Keys.NoName),new KeyButton("$",Keys.NoName),new KeyButton("%",Keys.NoName),new KeyButton("^",Keys.NoName),new KeyButton("&",Keys.NoName),new KeyButton("*",Keys.NoName),new KeyButton("\\",Keys.NoName),
            new KeyButton("[",Keys.NoName),new KeyButton("]",Keys.NoName),new KeyButton("{",Keys.NoName),new KeyButton("}",Keys.NoName),new KeyButton("\"",Keys.NoName),new KeyButton("'",Keys.NoName),new KeyButton("|",Keys.NoName),new KeyButton("°",Keys.NoName),new KeyButton("",Keys.Back),
            new KeyButton("abc",Keys.Control),new KeyButton("<",Keys.NoName),new KeyButton(">",Keys.NoName),new KeyButton(" ",Keys.NoName),new KeyButton(":",Keys.NoName),new KeyButton(";",Keys.NoName),new KeyButton("?",Keys.NoName),new KeyButton("",Keys.Return)
        };
        /// <summary>
        /// Symbol layout used instead of SymbolKeys in the HartPackedASCII style; it has the same
        /// 36 slots with a different set of punctuation.
        /// </summary>
        KeyButton[] HartSymbolKeys = new KeyButton[]
        {
            new KeyButton("1",Keys.NoName),new KeyButton("2",Keys.NoName),new KeyButton("3",Keys.NoName),new KeyButton("4",Keys.NoName),new KeyButton("5",Keys.NoName),new KeyButton("6",Keys.NoName),new KeyButton("7",Keys.NoName),new KeyButton("8",Keys.NoName),new KeyButton("9",Keys.NoName),new KeyButton("0",Keys.NoName),
            new KeyButton("!",Keys.NoName),new KeyButton("@",Keys.NoName),new KeyButton("#",Keys.NoName),new KeyButton("$",Keys.NoName),new KeyButton("%",Keys.NoName),new KeyButton("^",Keys.NoName),new KeyButton("&",Keys.NoName),new KeyButton("*",Keys.NoName),new KeyButton("\\",Keys.NoName),
            new KeyButton("[",Keys.NoName),new KeyButton("]",Keys.NoName),new KeyButton("<",Keys.NoName),new KeyButton(">",Keys.NoName),new KeyButton("\"",Keys.NoName),new KeyButton("'",Keys.NoName),new KeyButton("?",Keys.NoName),new KeyButton("=",Keys.NoName),new KeyButton("",Keys.Back),
            new KeyButton("abc",Keys.Control),new KeyButton(":",Keys.NoName),new KeyButton(";",Keys.NoName),new KeyButton(" ",Keys.NoName),new KeyButton(",",Keys.NoName),new KeyButton(".",Keys.NoName),new KeyButton("/",Keys.NoName),new KeyButton("",Keys.Return)
        };
        /// <summary>
        /// Layout in use. The constructor replaces this array with LowerKeys, and later code swaps
        /// it among the four arrays by reference, so Enabled or rectangle changes made through keys
        /// land on the shared array.
        /// </summary>
        KeyButton[] keys = new KeyButton[35 + 1];
        /// <summary>
        /// Milliseconds the current key has been held; the timer advances it and a release resets
        /// it to 0.
        /// </summary>
        private int delay = 0;
        private Timer timerKeyboard = new Timer();
        private int _MaxLength = 32;
        /// <summary>
        /// The limit applies only to characters typed through the keys in OnKeyResponse. Assigning
        /// Text directly is not checked, and the setter accepts any value.
        /// </summary>
        [DefaultValue(32)]
        public int MaxLength
        {
            get { return _MaxLength; }
            set
            {
                _MaxLength = value;
            }
        }

        private KeypadStyle _PadStyle = KeypadStyle.Normal;
        /// <summary>
        /// 키패드 스타일
        /// </summary>
        [DefaultValue(KeypadStyle.Normal)]
        public KeypadStyle Style
        {
            get { return _PadStyle; }
            set
            {
                // Only an actual change rebuilds the layout; assigning the current value does
                // nothing.
                if (_PadStyle != value)
                {

                    _PadStyle = value;
                    // The Hart style locks the keypad in upper case: CapsLock on, the capital
                    // layout, and its Shift key disabled. Enabled is set before Initialize because
                    // the Shift images read it to choose a grey glyph.
                    if (value == KeypadStyle.HartPackedASCII)
                    {
                        CapsLock = true;
                        keys = UpperKeys;
                        keys[26].Enabled = false;
                    }
                    else
                    {
                        // Leaving the Hart style re-enables the capital layout's Shift key and
                        // returns to lower case.
                        CapsLock = false;
                        UpperKeys[26].Enabled = true;
                        keys = LowerKeys;
                    }
                    // Initialize lays out the newly chosen array and rebuilds its images before
                    // the repaint.
                    Initialize();
                    this.Refresh();
                }
                
            }
        }
        #endregion
        /// <summary>
        /// 키패드 문자열
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Any assignment, including the ones made by key input, drops the double-click
                // selection.
                isTextSelected = false;
                base.Text = value;
                if (base.Text == null)
                {
                    base.Text = string.Empty;
                }
                // A caret index past the new end falls back to -1, meaning the caret sits after
                // the last character. Example: caret 4 with new text "ab" becomes -1, while caret
                // 2 stays.
                if (currentSelectChar > base.Text.Length)
                {
                    currentSelectChar = -1;
                }
                // charWidth ends up with one entry per character, rebuilt from scratch here.
                // Widths added by OnKeyResponse just before the assignment are therefore replaced.
                charWidth.Clear();
                //캐릭터 크기 리스트
                if (!string.IsNullOrEmpty(value))
                {
                    // For a value of "ab" the list is rebuilt as two entries, the widths of "a" and "b"
                    // measured one at a time.
                    Graphics g = this.CreateGraphics();
                    for (int i = 0; i < value.Length; i++)
                    {
                        SizeF s = g.MeasureString(value[i].ToString(), this.Font);
                        charWidth.Add(s.Width);
                    }
                    g.Dispose();
                }
            }
        }
        /// <summary>
        /// Set by a double-click on the text or by SetTextSelected. While set, DrawText draws the
        /// text inverted, and the next character or Back key clears the text first.
        /// </summary>
        bool isTextSelected = false;
        /// <summary>
        /// Marks the current text selected from outside, so the first character key typed replaces
        /// it, and repaints to show the highlight.
        /// </summary>
        public void SetTextSelected()
        {
            isTextSelected = true;
            Refresh();
        }
        /// <summary>
        /// Default key background, stretched over each key that has no Image of its own. The setter
        /// repaints, but the baked Shift, Back, space and Return images keep the old background
        /// until Initialize runs again.
        /// </summary>
        Image image = BradaTia.Windows.Properties.Resources.NumPadBackground;
        /// <summary>
        /// 키패드 이미지
        /// </summary>
        public Image Image { get { return image; } set { image = value; Refresh(); } }
        /// <summary>
        /// Pressed-key background. The setter does not repaint, and the baked images only pick up a
        /// change at the next Initialize.
        /// </summary>
        Image activeImage = BradaTia.Windows.Properties.Resources.NumPadBackgroundA;
        /// <summary>
        /// 키패드 활성화 상태 이미지
        /// </summary>
        public Image ActiveImage { get { return activeImage; } set { activeImage = value; } }

        /// <summary>
        /// Caret position as a character index into Text: 0 is before the first character, and -1
        /// means after the last.
        /// </summary>
        int currentSelectChar = -1;
        /// <summary>
        /// Measured width of each character of Text in this.Font, summed by DrawText to place the
        /// caret.
        /// </summary>
        List<float> charWidth = new List<float>();
        #region 생성자/소멸자

        public ucKeypad()
        {
            // Initialize is not called here; OnResize or a Style change lays the keys out.
            keys = LowerKeys;
            // A tick every 100 ms drives auto-repeat for a held key. OnMouseDown enables the timer
            // and OnMouseUp disables it.
            timerKeyboard.Interval = 100;
            timerKeyboard.Tick += new EventHandler(timerKeyboard_Tick);
        }

        /// <summary>
        /// Auto-repeat for the held key. delay is checked before it grows, so the first repeat
        /// fires on the twelfth tick, when delay is 1100, about 1.2 s after the press, and then on
        /// every tick until release. The strip is redrawn only when OnKeyResponse reports a change,
        /// so nothing is drawn once MaxLength is reached.
        /// </summary>
        private void timerKeyboard_Tick(object sender, EventArgs e)
        {
            if (delay > 1000)
            {
                if (OnKeyResponse(keys[_activeIndex]))
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        DrawText(g);
                    }
                }
            }
            delay += timerKeyboard.Interval;
        }
        #endregion

        #region 이벤트
        /// <summary>
        /// Index in keys of the key pressed in OnMouseDown, or -1 when none. OnMouseUp commits a
        /// key only if the release hits this same index, and the timer repeats this key.
        /// </summary>
        private int _activeIndex = -1; //활성화된 키
        protected override void OnMouseDown(MouseEventArgs e)
        {
            ScreenSaver.Entity.ClearInnerTimer();
            // A press in the top strip moves the caret instead of hitting a key, and clears any
            // selection.
            Rectangle textRegion = new Rectangle(1, 0, this.Width - 2, this.textRectangleHeight);//x,y,width,height
            if (textRegion.Contains(e.X, e.Y))
            {
                isTextSelected = false;
                //텍스트 영역 화면 클릭
                Graphics g = this.CreateGraphics();
                SizeF s = g.MeasureString(this.Text, this.Font);
                g.Dispose();
                // A click right of the text end puts the caret at the end (-1). Otherwise the
                // index is estimated from the whole text width as if characters were evenly wide,
                // minus DrawText's 5-pixel margin. Example: for "abcd" 40 pixels wide, a click at
                // x=25 gives 20*4/40 = 2, between b and c.
                if (e.X > s.Width)
                {
                    currentSelectChar = -1;
                }
                else
                {
                    currentSelectChar = (int)(((e.X - 5) * this.Text.Length / s.Width));
                }
                this.Refresh();
                return;
            }

            // Reset first so a press that misses every key leaves no key active, and OnMouseUp
            // then commits nothing.
            _activeIndex = -1;//초기화
            // The hit test includes the rectangle edges and stops at the first match in array
            // order, so a point on a shared border goes to the lower index. Hidden and disabled
            // keys are skipped.
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i].Visible && keys[i].Enabled)
                    if (!(e.X < keys[i].ClientRectangle.Left || e.X > keys[i].ClientRectangle.Left + keys[i].ClientRectangle.Width) &&
                        !(e.Y < keys[i].ClientRectangle.Top || e.Y > keys[i].ClientRectangle.Top + keys[i].ClientRectangle.Height))
                    {//이벤트가 발생한 버튼을 선별
                        // The pressed look is painted straight onto the screen with a Chocolate
                        // label. It uses the key's own active image, or the control's ActiveImage
                        // stretched, and lasts until OnMouseUp or the next OnPaint restores it.
                        _activeIndex = i;
                        keys[i].Selected = true;
                        //활성화 이미지 드로잉
                        Graphics g = this.CreateGraphics();
                        if (keys[i].ActiveImage != null)
                        {
                            g.DrawImage(keys[i].ActiveImage, new Rectangle((int)keys[i].ClientRectangle.Left, (int)keys[i].ClientRectangle.Top, (int)keys[i].ClientRectangle.Width, (int)keys[i].ClientRectangle.Height), new Rectangle(0, 0, keys[i].ActiveImage.Width, keys[i].ActiveImage.Height), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(this.ActiveImage, new Rectangle((int)keys[i].ClientRectangle.Left, (int)keys[i].ClientRectangle.Top, (int)keys[i].ClientRectangle.Width, (int)keys[i].ClientRectangle.Height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
                        }
                        if (!string.IsNullOrEmpty(keys[i].Text))
                        {
                            SizeF s = g.MeasureString(keys[i].Text, this.Font);
                            float x = (keys[i].ClientRectangle.Width - s.Width) / 2;
                            float y = (keys[i].ClientRectangle.Height - s.Height) / 2;
                            g.DrawString(keys[i].Text, this.Font, new SolidBrush(Color.Chocolate), keys[i].ClientRectangle.Left + x, keys[i].ClientRectangle.Top + y);
                        }
                        // Only character keys and Back repeat while held. The first input is made
                        // on release in OnMouseUp, not here.
                        if (keys[i].Key == Keys.NoName || keys[i].Key == Keys.Back)
                        {
                            //입력키 삽입

                            timerKeyboard.Enabled = true;
                        }
                        g.Dispose();
                        ApplicationEx.TouchingBeep();
                        break;
                    }
            }
        }

        /// <summary>
        /// Applies one key to the text and returns true when the text strip needs redrawing.
        /// Character keys insert at the caret within MaxLength, Back deletes before the caret, and
        /// Return raises OnPadEnter and returns false. Shift and the layout toggle do nothing here.
        /// </summary>
        private bool OnKeyResponse(KeyButton kb)
        {
            if (kb.Key == Keys.NoName)
            {
                // A full text ignores further characters and returns false, which also keeps the
                // timer from redrawing.
                if (this.Text.Length < this.MaxLength)
                {
                    Graphics g = CreateGraphics();
                    SizeF s = g.MeasureString(kb.Text, this.Font);
                    g.Dispose();
                    //입력
                    if (currentSelectChar == -1)
                    {
                        // With the caret at the end the character is appended.
                        charWidth.Add(s.Width);
                        this.Text += kb.Text;
                    }
                    else
                    {

                        // Otherwise the character is inserted at the caret and the caret moves
                        // past it. Example: "ac" with caret 1 and key "b" gives "abc" with caret
                        // 2.
                        charWidth.Insert(currentSelectChar, s.Width);
                        this.Text = this.Text.Insert(currentSelectChar, kb.Text);
                        currentSelectChar++;
                    }
                    return true;
                }
            }
            else if (kb.Key == Keys.Back)
            {
                // Back on empty text returns false. With the caret at 0 nothing is deleted, but
                // true is still returned.
                if (this.Text.Length > 0)
                {
                    if (currentSelectChar != 0)
                    {
                        if (currentSelectChar == -1)
                        {//커서가 없음
                            // With no caret the last character goes.
                            charWidth.RemoveAt(charWidth.Count - 1);
                            this.Text = this.Text.Remove(this.Text.Length - 1, 1);
                        }
                        else
                        {
                            // The character left of the caret is removed and the caret steps back:
                            // "abc" with caret 2 becomes "ac" with caret 1. The Text setter runs
                            // before the decrement, so caret 3 on "abc" is reset to -1 there and
                            // stays at the end.
                            charWidth.RemoveAt(currentSelectChar - 1);
                            this.Text = this.Text.Remove(currentSelectChar - 1, 1);
                            if (currentSelectChar > 0)
                            {
                                currentSelectChar--;
                            }
                        }
                    }
                    
                    return true;
                }
            }
            else if (kb.Key == Keys.Return)
            {
                // Return only raises the event. It leaves the text unchanged and returns false, so
                // no redraw is requested.
                if (OnPadEnter != null)
                {
                    OnPadEnter(this, new EventArgs());
                }
            }
            return false;
        }

        /// <summary>
        /// Commits the key only when the release falls on the key that was pressed; a release
        /// elsewhere just restores the pressed key's look. Shift and the toggle return early after
        /// a full Refresh. Other paths repaint the pressed key and the text strip and stop the
        /// repeat timer.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i].Visible && keys[i].Enabled)
                    if (!(e.X < keys[i].ClientRectangle.Left || e.X > keys[i].ClientRectangle.Left + keys[i].ClientRectangle.Width) &&
                        !(e.Y < keys[i].ClientRectangle.Top || e.Y > keys[i].ClientRectangle.Top + keys[i].ClientRectangle.Height))
                    {//이벤트가 발생한 버튼을 선별
                        //선별된 버튼 이벤트 발생
                        if (_activeIndex == i)
                        {
                            // Selected text is cleared before a character or Back is applied, so
                            // typing replaces it. Return, Shift and the toggle keep it.
                            if (this.isTextSelected && keys[i].Key != Keys.Return && keys[i].Key != Keys.Shift && keys[i].Key != Keys.Control)
                            {
                                this.Text = string.Empty;
                                this.currentSelectChar = -1;
                                this.charWidth.Clear();
                            }
                            if (keys[i].Key == Keys.NoName || keys[i].Key == Keys.Back || keys[i].Key == Keys.Return)
                            {//입력할 문자열을 가진경우 입력
                                // This is the single input made by a press-and-release; a held key
                                // gets more from the timer.
                                this.OnKeyResponse(keys[i]);
                            }
                            else
                            {//문자 입력이 아닌 나머지 키값 이벤트
                                if (keys[i].Key == Keys.Shift)
                                {//대/소문자 전환
                                    // Shift flips the case and swaps to the matching letter array.
                                    // That array then needs Initialize for its rectangles and its
                                    // Shift image, a capital or lower-case letter.
                                    this.CapsLock = !this.CapsLock;
                                    this.keys = this.CapsLock ? UpperKeys : LowerKeys;
                                    Initialize();
                                    this.Refresh();
                                    return;
                                }
                                else if (keys[i].Key == Keys.Control)
                                {//기타키보드 전환
                                    // The toggle key swaps between letters and symbols. Coming
                                    // back from symbols, the Hart style forces upper case. The
                                    // letter array chosen follows CapsLock, so the Normal style
                                    // keeps the case in use before the switch.
                                    if (keys == SymbolKeys || keys == HartSymbolKeys)
                                    {
                                        if (this.Style == KeypadStyle.HartPackedASCII)
                                        {
                                            this.CapsLock = true;
                                            this.keys[26].Enabled = false;
                                        }
                                        else
                                        {
                                            this.keys[26].Enabled = true;
                                        }
                                        keys = CapsLock ? UpperKeys : LowerKeys;
                                    }
                                    else
                                    {
                                        if (this.Style == KeypadStyle.HartPackedASCII)
                                        {
                                            // The Hart style uses its own symbol set; in both
                                            // symbol arrays index 26 is a character key and is
                                            // enabled.
                                            keys = this.HartSymbolKeys;
                                            this.keys[26].Enabled = true;

                                        }
                                        else
                                        {
                                            keys = SymbolKeys;
                                            this.keys[26].Enabled = true;

                                        }
                                    }
                                    Initialize();
                                    this.Refresh();
                                    return;
                                }
                            }
                        }
                        break;
                    }

            }

            //버튼 상태 초기화
            Graphics g = CreateGraphics();
            // Restores the pressed key's normal image and its label in ForeColor. The bounds check
            // covers a press that missed every key (-1).
            if (_activeIndex >= 0 && _activeIndex < keys.Length)
            {
                if (keys[_activeIndex].Image != null)
                {
                    g.DrawImage(keys[_activeIndex].Image, new Rectangle((int)keys[_activeIndex].ClientRectangle.Left, (int)keys[_activeIndex].ClientRectangle.Top, (int)keys[_activeIndex].ClientRectangle.Width, (int)keys[_activeIndex].ClientRectangle.Height), new Rectangle(0, 0, keys[_activeIndex].Image.Width, keys[_activeIndex].Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(this.Image, new Rectangle((int)keys[_activeIndex].ClientRectangle.Left, (int)keys[_activeIndex].ClientRectangle.Top, (int)keys[_activeIndex].ClientRectangle.Width, (int)keys[_activeIndex].ClientRectangle.Height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
                }
                if (!string.IsNullOrEmpty(keys[_activeIndex].Text))
                {
                    SizeF s = g.MeasureString(keys[_activeIndex].Text, this.Font);
                    float x = (keys[_activeIndex].ClientRectangle.Width - s.Width) / 2;
                    float y = (keys[_activeIndex].ClientRectangle.Height - s.Height) / 2;
                    g.DrawString(keys[_activeIndex].Text, this.Font, new SolidBrush(this.ForeColor), keys[_activeIndex].ClientRectangle.Left + x, keys[_activeIndex].ClientRectangle.Top + y);
                }
            }
            // The text strip is redrawn after every release so edits show up without a full
            // repaint.
            DrawText(g);
            g.Dispose();
            // Stopping the timer and zeroing delay makes the next press wait afresh before
            // repeating.
            timerKeyboard.Enabled = false;
            delay = 0;
        }

        /// <summary>
        /// A double-click marks the text selected only when it falls on the drawn text plus 5
        /// pixels; elsewhere it does nothing. The OnMouseDown that came before it in the strip has
        /// already moved the caret.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {

            Graphics g = this.CreateGraphics();
            SizeF s = g.MeasureString(this.Text, this.Font);
            g.Dispose();
            Rectangle textRegion = new Rectangle(1, 0, (int)s.Width + 5, this.textRectangleHeight);//x,y,width,height
            // MousePosition is in screen coordinates, so it is converted to client coordinates
            // before the test.
            if (textRegion.Contains(PointToClient(MousePosition)))
            {
                isTextSelected = true;
                this.Refresh();
                return;
            }
        }
        /// <summary>
        /// Renders the text strip into an off-screen bitmap and copies it to g at the top-left, so
        /// it serves both the screen and OnPaint's buffer. The strip is white with a grey border.
        /// Text starts at x=5, centred vertically in the 55-pixel height, and a vertical line marks
        /// the caret.
        /// </summary>
        private void DrawText(Graphics g)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.textRectangleHeight - 5);
            Graphics g2 = Graphics.FromImage(bitmap);
            g2.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            g2.DrawRectangle(new Pen(Color.Gray, 1f), 0, 0, bitmap.Width - 1, bitmap.Height - 1);


            if (!string.IsNullOrEmpty(this.Text))
            {
                SizeF s = g.MeasureString(this.Text, this.Font);
                Font f;
                // Text at least as wide as the control is drawn at 80% of the font size; it is not
                // shrunk further.
                if (s.Width >= this.Width)
                {
                    f = new Font(this.Font.Name, this.Font.Size * 0.8f, this.Font.Style);
                    s = g.MeasureString(this.Text, f);
                }
                else
                {
                    f = this.Font;
                }
                // Centres against textRectangleHeight, not the bitmap height. Example: text 20
                // pixels high gives y=17.5, and the caret line runs from 17 to 55-17=38.
                float y = (textRectangleHeight - s.Height) / 2;
                // The selection shows as a black box with white text, 3 pixels above and below the
                // text and 4 pixels past its right end.
                if (this.isTextSelected) g2.FillRectangle(new SolidBrush(Color.Black), 5, (int)y - 3, (int)s.Width + 4, (int)s.Height + 6);
                int x = 5;
                g2.DrawString(this.Text, f, new SolidBrush(isTextSelected ? Color.White : Color.Black), x, y);
                if (currentSelectChar == -1)
                {
                    g2.DrawLine(new Pen(Color.Black), x + (int)s.Width, (int)y, x + (int)s.Width, textRectangleHeight - (int)y);
                }
                else
                {
                    // The caret x is the left margin plus the widths of the characters before it.
                    // Example: for "abc" with widths 8, 7 and 9 and caret 2, xLoc = 5+8+7 = 20.
                    float xLoc = x;
                    for (int i = 0; i < currentSelectChar; i++)
                    {
                        xLoc += charWidth[i];
                    }
                    g2.DrawLine(new Pen(Color.Black), (int)xLoc, (int)y, (int)xLoc, textRectangleHeight - (int)y);
                }
            }
            g.DrawImage(bitmap, 0, 0);

            g2.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// A new size needs a new layout, and the next paint uses the recomputed rectangles.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Draws the whole control into one bitmap and copies it to the screen in one step:
        /// background, text strip, then each visible key with its image and centred label. Disabled
        /// keys get a DimGray label.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(Width, Height);//이미지 생성
            //키버튼들 이미지 그려놓기
            Graphics g = Graphics.FromImage(bitmap);

            g.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);


            DrawText(g);

            for (int i = 0; i < keys.Length; i++)
            {
                KeyButton kb = keys[i];
                if (kb.Visible)
                {
                    if (kb.Image != null)
                    {
                        g.DrawImage(kb.Image, new Rectangle((int)kb.ClientRectangle.Left, (int)kb.ClientRectangle.Top, (int)kb.ClientRectangle.Width, (int)kb.ClientRectangle.Height), new Rectangle(0, 0, kb.Image.Width, kb.Image.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(this.Image, new Rectangle((int)kb.ClientRectangle.Left, (int)kb.ClientRectangle.Top, (int)kb.ClientRectangle.Width, (int)kb.ClientRectangle.Height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
                    }
                    if (!string.IsNullOrEmpty(kb.Text))
                    {
                        SizeF s = e.Graphics.MeasureString(kb.Text, this.Font);
                        float x = (kb.ClientRectangle.Width - s.Width) / 2;
                        float y = (kb.ClientRectangle.Height - s.Height) / 2;

                        g.DrawString(kb.Text, this.Font, new SolidBrush(kb.Enabled ? this.ForeColor : Color.DimGray), kb.ClientRectangle.Left + x, kb.ClientRectangle.Top + y);
                    }
                }
            }
            e.Graphics.DrawImage(bitmap, 0, 0);

            g.Dispose();
            bitmap.Dispose();
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty: OnPaint fills the background itself in its buffer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Lays the current array out on a grid ten units wide with four rows below the strip, and
        /// bakes images for the wide keys. Example: a 500 x 255 control gives 50 x 50 units, with
        /// row 0 at y=55 and row 1 shifted half a key right. Row 2 has seven keys from x=75 between
        /// Shift (x=0) and Back (x=425), 75 wide. Row 3 has the toggle, two keys, a 100-pixel space
        /// at x=175, three keys and Return at x=425.
        /// </summary>
        private void Initialize()
        {
            float kbuttonWidth = this.Width / 10f;
            float kbuttonHeight = (this.Height - this.textRectangleHeight) / 4f;

            float kbuttonY = textRectangleHeight;
            for (int i = 0; i < 10; i++)
            {
                keys[i].ClientRectangle = new RectangleF(kbuttonWidth * i, kbuttonY, kbuttonWidth, kbuttonHeight);
            }

            //20s
            kbuttonY = this.textRectangleHeight + kbuttonHeight;

            for (int i = 0; i < 9; i++)
            {
                keys[10 + i].ClientRectangle = new RectangleF(kbuttonWidth * 0.5f + kbuttonWidth * i, kbuttonY, kbuttonWidth, kbuttonHeight);
            }


            kbuttonY = textRectangleHeight + kbuttonHeight * 2;

            for (int i = 0; i < 7; i++)
            {
                keys[19 + i].ClientRectangle = new RectangleF(kbuttonWidth * 1.5f + kbuttonWidth * i, kbuttonY, kbuttonWidth, kbuttonHeight);
            }
            keys[26].ClientRectangle = new RectangleF(0, kbuttonY, kbuttonWidth * 1.5f, kbuttonHeight);
            // Only the letter layouts have Shift at 26. A symbol key there keeps its text label
            // and the default background.
            if (keys[26].Key == Keys.Shift)
            {
                if (CapsLock)
                {
                    // A capital A is shown while CapsLock is on and a lower-case a otherwise. Both
                    // images read keys[26].Enabled to grey out a disabled Shift.
                    keys[26].Image = CreateSHIFTImage((int)keys[26].ClientRectangle.Width, (int)keys[26].ClientRectangle.Height, false);
                    keys[26].ActiveImage = CreateSHIFTImage((int)keys[26].ClientRectangle.Width, (int)keys[26].ClientRectangle.Height, true);
                }
                else
                {
                    keys[26].Image = CreateShiftImage((int)keys[26].ClientRectangle.Width, (int)keys[26].ClientRectangle.Height, false);
                    keys[26].ActiveImage = CreateShiftImage((int)keys[26].ClientRectangle.Width, (int)keys[26].ClientRectangle.Height, true);
                }
                
            }

            keys[27].ClientRectangle = new RectangleF(kbuttonWidth * 8.5f, kbuttonY, kbuttonWidth * 1.5f, kbuttonHeight);
            keys[27].Image = this.CreateBackImage((int)keys[27].ClientRectangle.Width, (int)keys[27].ClientRectangle.Height, false);
            keys[27].ActiveImage = this.CreateBackImage((int)keys[27].ClientRectangle.Width, (int)keys[27].ClientRectangle.Height, true);

            //30s
            kbuttonY = this.textRectangleHeight + kbuttonHeight * 3;
            keys[28].ClientRectangle = new RectangleF(0, kbuttonY, kbuttonWidth * 1.5f, kbuttonHeight);
            keys[29].ClientRectangle = new RectangleF(kbuttonWidth * 1.5f, kbuttonY, kbuttonWidth, kbuttonHeight);
            keys[30].ClientRectangle = new RectangleF(kbuttonWidth * 2.5f, kbuttonY, kbuttonWidth, kbuttonHeight);

            keys[31].ClientRectangle = new RectangleF(kbuttonWidth * 3.5f, kbuttonY, kbuttonWidth * 2, kbuttonHeight);
            keys[31].Image = this.CreateSpaceImage((int)keys[31].ClientRectangle.Width, (int)keys[31].ClientRectangle.Height, false);
            keys[31].ActiveImage = this.CreateSpaceImage((int)keys[31].ClientRectangle.Width, (int)keys[31].ClientRectangle.Height, true);

            keys[32].ClientRectangle = new RectangleF(kbuttonWidth * 5.5f, kbuttonY, kbuttonWidth, kbuttonHeight);
            keys[33].ClientRectangle = new RectangleF(kbuttonWidth * 6.5f, kbuttonY, kbuttonWidth, kbuttonHeight);
            keys[34].ClientRectangle = new RectangleF(kbuttonWidth * 7.5f, kbuttonY, kbuttonWidth, kbuttonHeight);

            keys[35].ClientRectangle = new RectangleF(kbuttonWidth * 8.5f, kbuttonY, kbuttonWidth * 1.5f, kbuttonHeight);
            keys[35].Image = this.CreateEnterImage((int)keys[35].ClientRectangle.Width, (int)keys[35].ClientRectangle.Height, false);
            keys[35].ActiveImage = this.CreateEnterImage((int)keys[35].ClientRectangle.Width, (int)keys[35].ClientRectangle.Height, true);
        }

        /// <summary>
        /// Draws the Return key: the chosen background stretched to the key size, then a
        /// left-pointing arrow. Its 2-pixel shaft runs from 3/8 to 5/8 of the width and turns up 6
        /// pixels at the right end. It is Chocolate when active and ForeColor otherwise. Example:
        /// width 75 puts the tip at x=28 and a riser 3 pixels wide ending at x=46.
        /// </summary>
        private Image CreateEnterImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            int a = 2;
            int s = 6;
            List<Point> ps = new List<Point>();
            ps.Add(new Point(bitmap.Width * 3 / 8, bitmap.Height / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 + s - 1));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 - s));
            ps.Add(new Point(bitmap.Width * 5 / 8 - a * 3 / 2, bitmap.Height / 2 - s));
            ps.Add(new Point(bitmap.Width * 5 / 8 - a * 3 / 2, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 - s - 1));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), ps.ToArray());
            g.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Draws the space key: a bracket lying open side up between 3/8 and 5/8 of the width. Its
        /// strokes are 2 pixels thick, and its sides rise 4 pixels above the base bar.
        /// </summary>
        private Image CreateSpaceImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);

            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            int a = 2;
            int s = 4;
            List<Point> ps = new List<Point>();
            ps.Add(new Point(bitmap.Width * 3 / 8, bitmap.Height / 2 - a / 2 - s));
            ps.Add(new Point(bitmap.Width * 3 / 8, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 - a / 2 - s));
            ps.Add(new Point(bitmap.Width * 5 / 8 - a, bitmap.Height / 2 - a / 2 - s));
            ps.Add(new Point(bitmap.Width * 5 / 8 - a, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + a, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + a, bitmap.Height / 2 - a / 2 - s));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), ps.ToArray());
            g.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Draws the lower-case Shift key: a bold italic a centred inside a box with 3 pixels of
        /// padding. It is Chocolate when active, otherwise ForeColor, or DimGray while keys[26] is
        /// disabled.
        /// </summary>
        private Image CreateShiftImage(int width,int height,bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }

            Font font2 = new Font(this.Font.Name, this.Font.Size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            SizeF s = g.MeasureString("a", font2);
            g.DrawString("a", font2, new SolidBrush(active?Color.Chocolate:keys[26].Enabled ? this.ForeColor : Color.DimGray), (bitmap.Width - s.Width) / 2, (bitmap.Height - s.Height) / 2);
            g.DrawRectangle(new Pen(active ? Color.Chocolate : keys[26].Enabled ? this.ForeColor : Color.DimGray),
                new Rectangle((int)((bitmap.Width - s.Width) / 2)-3, (int)((bitmap.Height - s.Height) / 2)-3, (int)(s.Width)+6, (int)(s.Height)+6));
            g.Dispose();
            return bitmap;
        }
        /// <summary>
        /// Upper-case counterpart of CreateShiftImage, drawing a capital A the same way.
        /// </summary>
        private Image CreateSHIFTImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            Font font2 = new Font(this.Font.Name, this.Font.Size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            SizeF s = g.MeasureString("A", font2);
            g.DrawString("A", font2, new SolidBrush(active ? Color.Chocolate : keys[26].Enabled ? ForeColor : Color.DimGray), (bitmap.Width - s.Width) / 2, (bitmap.Height - s.Height) / 2);
            g.DrawRectangle(new Pen(active ? Color.Chocolate : keys[26].Enabled ? this.ForeColor : Color.DimGray),
                new Rectangle((int)((bitmap.Width - s.Width) / 2)-3, (int)((bitmap.Height - s.Height) / 2)-3, (int)(s.Width)+6, (int)(s.Height)+6));
            g.Dispose();
            return bitmap;
        }
        /// <summary>
        /// Draws the Back key: the same left-pointing arrow as Return, with the shaft ending at 5/8
        /// of the width and no upward turn.
        /// </summary>
        private Image CreateBackImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);

            if (active)
            {
                g.DrawImage(this.ActiveImage, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height), GraphicsUnit.Pixel);
            }
            else
            {
                g.DrawImage(this.Image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, this.Image.Width, this.Image.Height), GraphicsUnit.Pixel);
            }
            int a = 2;
            int s = 6;
            List<Point> ps = new List<Point>();
            ps.Add(new Point(bitmap.Width * 3 / 8, bitmap.Height / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 + s - 1));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 + a / 2));
            ps.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 - a / 2));
            ps.Add(new Point(bitmap.Width * 3 / 8 + s, bitmap.Height / 2 - s - 1));
            g.FillPolygon(new SolidBrush(active ? Color.Chocolate : this.ForeColor), ps.ToArray());
            g.Dispose();
            return bitmap;
        }
    }
}
