/*
 * Draws a grid of virtual tab buttons inside one control and tracks which one is selected.
 * InitializeComponent rebuilds the button objects in uTabButtons whenever the count changes.
 * ReLayout then gives every button the same size, worked out from the control size, Rows or
 * Columns and Gap, and places each one according to Layout. The mouse handlers hit-test the stored
 * button rectangles, and a press on an enabled button goes through SelectedIndex, which marks one
 * button active and raises OnSelectIndexChanged. Most setters end in an invalidation, and OnPaint
 * redraws all buttons into an off-screen bitmap that is copied to the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BradaTia.Windows.Properties;
namespace BradaTia.Windows.Forms
{
    public class ucTabButtonList : ucBaseControl
    {
        #region Variable

        public delegate void OnSelectIndexChangedEventHandler(object Sender, int SelectIndex);
        private Point mouseLocation;
        private List<VirtualButton> uTabButtons = new List<VirtualButton>();
        /// <summary>
        /// Number of VirtualButton objects to build; changed through ButtonsCount, which rebuilds
        /// the list.
        /// </summary>
        private int btnCount = 1;
        private Color backColor = Color.Black;
        private Image image = BradaTia.Windows.Properties.Resources.CrystalButton;
        private Image activeImage = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        private int gap = 0;
        private int rows = 1;
        private int columns = 1;
        private ButtonsLayout layout = ButtonsLayout.TopLeftToRight;
        private ContentAlignment alignment = ContentAlignment.TopCenter;
        /// <summary>
        /// These three lists keep every entry assigned, even past the current button count, so that
        /// a later rebuild can reapply texts and tags.
        /// </summary>
        private List<string> localizableTextKeywords = new List<string>();
        private List<string> texts = new List<string>();
        private List<object> tags = new List<object>();
        /// <summary>
        /// -1 means no button is selected.
        /// </summary>
        private int selectedIndex = -1;
        private OnSelectIndexChangedEventHandler selectIndexChanged = null;
        #endregion
        public ucTabButtonList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replaces every button with a new VirtualButton, so enabled, visible and active flags set
        /// earlier are not carried over. Stored texts and tags are reapplied by position, but
        /// localizable keywords are not.
        /// </summary>
        private void InitializeComponent()
        {
            uTabButtons.Clear();
            for (int i = 0; i < btnCount; i++)
            {
                uTabButtons.Add(new VirtualButton());
                if (i < texts.Count)
                {
                    uTabButtons[i].Text = texts[i];
                }
                if (i < tags.Count)
                {
                    uTabButtons[i].Tag = tags[i];
                }
            }
            ReLayout();

        }
        protected override void OnResize(EventArgs e)
        {
            ReLayout();          
        }
        /// <summary>
        /// Every button gets the same size. With Width 300, Columns 3 and Gap 6, each is (300 -
        /// 2*6) / 3 = 96 pixels wide. Rows and Columns must not be zero, because both are divisors
        /// here.
        /// </summary>
        private void ReLayout()
        {            
            Size btnSize = new Size((Width - (columns - 1) * gap) / columns, (Height - (rows - 1) * gap) /rows);
            int colCount;
            int rowCount;
            // Row-first layout: with 5 buttons and Columns 3, colCount is 3, so button 4 lands in
            // column 1, row 1, at x = 1 * (96 + 6) = 102.
            if (layout == ButtonsLayout.TopLeftToRight)
            {
                colCount= ButtonsCount > columns ? columns : ButtonsCount;
                rowCount= ButtonsCount % columns == 0 ? ButtonsCount / columns : ButtonsCount / columns + 1;
                for (int i = 0; i < btnCount; i++)
                {
                    uTabButtons[i].Size = btnSize;
                    uTabButtons[i].Location = new Point((i % colCount) * (uTabButtons[i].Width + gap), (i / colCount) * (uTabButtons[i].Height + gap));
                }
            }
            else if (layout == ButtonsLayout.TopRightToLeft)
            {
                colCount = ButtonsCount > columns ? columns : ButtonsCount;
                rowCount = ButtonsCount % columns == 0 ? ButtonsCount / columns : ButtonsCount / columns + 1;
                for (int i = 0; i < btnCount; i++)
                {
                    uTabButtons[i].Size = btnSize;
                    uTabButtons[i].Location = new Point(Width - ((i % colCount) * (uTabButtons[i].Width + gap)) - uTabButtons[i].Width, (i / colCount) * (uTabButtons[i].Height + gap));
                }
            }
            else if (layout == ButtonsLayout.TopLeftToDown)
            {
                rowCount = ButtonsCount > rows ? rows : ButtonsCount;
                colCount = ButtonsCount %  rows == 0 ? ButtonsCount / rows : ButtonsCount / rows + 1 ;
                for (int i = 0; i < btnCount; i++)
                {
                    uTabButtons[i].Size = btnSize;
                    uTabButtons[i].Location = new Point((i / rowCount * (uTabButtons[i].Width + gap)), (i % rowCount) * (uTabButtons[i].Height + gap));
                }
            }
            else
            {
                rowCount = ButtonsCount > rows ? rows : ButtonsCount;
                colCount = ButtonsCount % rows == 0 ? ButtonsCount / rows : ButtonsCount / rows + 1;
                for (int i = 0; i < btnCount; i++)
                {
                    uTabButtons[i].Size = btnSize;
                    uTabButtons[i].Location = new Point(Width - ((i / rowCount * (uTabButtons[i].Width + gap)))- uTabButtons[i].Width, (i % rowCount) * (uTabButtons[i].Height + gap));
                }
            }

            // Invalidating even a 1x1 area is enough to trigger OnPaint, which redraws the whole
            // control through CreateGraphics, so the clip area does not limit the repaint.
            Invalidate(new Rectangle(0, 0, 1, 1));
        }

        #region Public
        public int ButtonsCount
        {
            get { return btnCount; }
            set
            {
                btnCount = value;
                InitializeComponent();
            }
        }
        /// <summary>
        /// Stored without invalidating, so the new colour shows at the next repaint; OnPaint fills
        /// the background with it.
        /// </summary>
        public override Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public Image ActiveImage
        {
            get { return activeImage; }
            set
            {
                activeImage = value;
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public int Gap
        {
            get { return gap; }
            set {
                // Number of occupied columns and rows for the current orientation, used to bound
                // the gap against the control's size.
                int cols;
                int rws;
                if (layout == ButtonsLayout.TopLeftToRight || layout == ButtonsLayout.TopRightToLeft)
                {
                    cols = ButtonsCount > columns ? columns : ButtonsCount;
                    rws = ButtonsCount / columns + 1;
                }
                else
                {
                    rws = ButtonsCount > rows ? rows : ButtonsCount;
                    cols = ButtonsCount / rows + 1;
                }
                if (!(gap >= ((Width - cols) / Math.Max(cols - 1, 1)) && gap >= ((Height - rws) / Math.Max(rws - 1, 1))))
                {
                    gap = value;
                }
                // The layout is recomputed whether or not the value was stored.
                ReLayout();
            }
        }
        public int Rows
        {
            get { return rows; }
            // Takes effect immediately through ReLayout; zero makes ReLayout divide by zero.
            set
            {
                rows = value;
                ReLayout();
            }
        }
        public int Columns
        {
            get { return columns; }
            set
            {
                columns = value;
                ReLayout();
            }
        }
        public ButtonsLayout Layout
        {
            get { return layout; }
            set
            {
                layout = value;
                ReLayout();
            }
        }
        public ContentAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public string[] LocalizableTextKeywords
        {
            get { return localizableTextKeywords.ToArray(); }
            // Copies the array, so later changes to the caller's array have no effect. A null
            // array fails on value.Length. Only the first min(entries, buttons) entries are pushed
            // to buttons.
            set
            {
                localizableTextKeywords.Clear();
                for (int i = 0; i < value.Length; i++)
                {
                    localizableTextKeywords.Add(value[i]);
                }
                for (int i = 0; i < (localizableTextKeywords.Count < uTabButtons.Count ? localizableTextKeywords.Count : uTabButtons.Count); i++)
                {
                    uTabButtons[i].LocalizableTextKeyword = localizableTextKeywords[i];
                }
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public string[] Texts
        {
            get { return texts.ToArray(); }
            // Same copy-then-apply rule as LocalizableTextKeywords. Because texts are also
            // reapplied by InitializeComponent, extra entries appear once ButtonsCount grows.
            set
            {
                texts.Clear();
                for (int i = 0; i < value.Length; i++)
                {
                    texts.Add(value[i]);
                }
                for (int i = 0; i < (texts.Count < uTabButtons.Count ? texts.Count : uTabButtons.Count); i++)
                {
                    uTabButtons[i].Text = texts[i];
                }
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public object[] Tags
        {
            get { return tags.ToArray(); }
            // No invalidation here, since tags are never drawn.
            set
            {
                tags.Clear();
                for (int i = 0; i < value.Length; i++)
                {
                    tags.Add(value[i]);
                }
                for (int i = 0; i < (tags.Count < uTabButtons.Count ? tags.Count : uTabButtons.Count); i++)
                {
                    uTabButtons[i].Tag = tags[i];
                }
            }
        }
        public int SelectedIndex
        {
            get { return selectedIndex; }
            // A valid index activates that button and raises the event even if it was already
            // selected. -1 clears every active flag and raises the event with -1. Any other value
            // is ignored without an event.
            set
            {
                if (value < uTabButtons.Count && value >= 0)
                {
                    selectedIndex = value;
                    LoadTabByIndex(selectedIndex);
                    if (selectIndexChanged != null) selectIndexChanged(this, value);
                }
                else
                {
                    if (value == -1)
                    {
                        selectedIndex = value;
                        for (int i = 0; i < uTabButtons.Count; i++)
                        {
                            uTabButtons[i].Active = false;
                        }

                        if (selectIndexChanged != null) selectIndexChanged(this, value);
                    }
                }
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        /// <summary>
        /// Hides the base property so that toggling it also repaints: OnPaint checks this.Enabled
        /// to choose grey images and DimGray text.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                Invalidate(new Rectangle(0, 0, 1, 1));
            }
        }
        public void SetButtonEnabled(int index,bool isEnabled)
        {
            // A hidden button stays disabled even when isEnabled is true. An index outside the
            // list throws from the List indexer.
            uTabButtons[index].Enabled = isEnabled && uTabButtons[index].Visible;
            // Sets the field directly rather than going through SelectedIndex, so no
            // OnSelectIndexChanged is raised.
            if (!isEnabled && index == selectedIndex) selectedIndex = -1;
            Invalidate(new Rectangle(0, 0, 1, 1));
        }
        public void SetButtonVisible(int index, bool isVisible)
        {
            uTabButtons[index].Visible = isVisible;
            // Visibility and enabled state change together, so a hidden button can't be hit by the
            // mouse handlers.
            uTabButtons[index].Enabled = isVisible;
            if (!isVisible && index == selectedIndex) selectedIndex = -1;
            Invalidate(new Rectangle(0, 0, 1, 1));
        }
        #endregion
        #region Private
        /// <summary>
        /// The SelectedIndex setter only calls this with an index already checked to be in range;
        /// an index at or past the count falls back to 0. All other buttons are deactivated first,
        /// so exactly one ends up active.
        /// </summary>
        private void LoadTabByIndex(int index)
        {

            if (!(index < uTabButtons.Count))
            {
                index = 0;
            }
            for (int i = 0; i < uTabButtons.Count; i++)
            {
                if (i != index)
                {
                    uTabButtons[i].Active = false;
                }
            }
            uTabButtons[index].Active = true;
        }
        #endregion
        #region Event
        public event OnSelectIndexChangedEventHandler OnSelectIndexChanged
        {
            add { selectIndexChanged += value; }
            remove { selectIndexChanged -= value; }
        }

        /// <summary>
        /// Click and DoubleClick carry no coordinates, so the press location is kept for OnClick
        /// and OnDoubleClick to hit-test against. A press outside every enabled button raises no
        /// MouseDown at all.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseLocation = new Point(e.X, e.Y);

            if (Enabled)
                for (int i = 0; i < uTabButtons.Count; i++)
                {
                    if (uTabButtons[i].Enabled)
                    {
                        Rectangle r = new Rectangle(uTabButtons[i].Location.X, uTabButtons[i].Location.Y, uTabButtons[i].Size.Width, uTabButtons[i].Size.Height);
                        if (r.Contains(e.X, e.Y))
                        {
                            // Selecting before raising base MouseDown means handlers already see
                            // the new SelectedIndex.
                            SelectedIndex = i;
                            base.OnMouseDown(e);
                        }
                    }
                }
        }

        /// <summary>
        /// Uses the release coordinates; MouseUp is raised only when the release falls on an
        /// enabled button.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled)
                for (int i = 0; i < uTabButtons.Count; i++)
                {
                    if (uTabButtons[i].Enabled)
                    {
                        Rectangle r = new Rectangle(uTabButtons[i].Location.X, uTabButtons[i].Location.Y, uTabButtons[i].Size.Width, uTabButtons[i].Size.Height);
                        if (r.Contains(e.X, e.Y))
                        {
                            base.OnMouseUp(e);
                        }
                    }
                }

        }

        /// <summary>
        /// Hit-tests the location stored by the last OnMouseDown. The beep and base Click happen
        /// only when that press was on an enabled button.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (Enabled)
                for (int i = 0; i < uTabButtons.Count; i++)
                {
                    if (uTabButtons[i].Enabled)
                    {
                        Rectangle r = new Rectangle(uTabButtons[i].Location.X, uTabButtons[i].Location.Y, uTabButtons[i].Size.Width, uTabButtons[i].Size.Height);
                        if (r.Contains(mouseLocation.X, mouseLocation.Y))
                        {
                            ApplicationEx.TouchingBeep();
                            base.OnClick(e);
                        }
                    }
                }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (Enabled)
                for (int i = 0; i < uTabButtons.Count; i++)
                {
                    if (uTabButtons[i].Enabled)
                    {
                        Rectangle r = new Rectangle(uTabButtons[i].Location.X, uTabButtons[i].Location.Y, uTabButtons[i].Size.Width, uTabButtons[i].Size.Height);
                        if (r.Contains(mouseLocation.X, mouseLocation.Y))
                        {
                            base.OnDoubleClick(e);
                        }
                    }
                }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into an off-screen bitmap and then copied to the screen in one
            // DrawImage, rather than painting through e.Graphics.
            using (Bitmap target = new Bitmap(Width, Height))
            using (Graphics g = Graphics.FromImage((Image)target))
            {
                g.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);
                for (int i = 0; i < uTabButtons.Count; i++)
                {
                    Rectangle r = new Rectangle(uTabButtons[i].Location.X, uTabButtons[i].Location.Y, uTabButtons[i].Width, uTabButtons[i].Height);
                    if (uTabButtons[i].Visible)
                    {
                        if (uTabButtons[i].Enabled && this.Enabled)
                        {
                            if (uTabButtons[i].Active)
                            {
                                // The whole source image is scaled into the button rectangle.
                                g.DrawImage(activeImage, r, new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                            }
                            else
                            {
                                g.DrawImage(image, r, new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            // Disabled buttons, and all buttons when the control is disabled, use
                            // a bitmap made from Image by GrayScale.ToGray, whatever their active
                            // state. It is disposed once drawn.
                            Bitmap bmp = BradaTia.Drawing.Imaging.GrayScale.ToGray(Image);
                            g.DrawImage(bmp, r, new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                            bmp.Dispose();
                        }
                        string showtext = uTabButtons[i].Text;
                        if (!string.IsNullOrEmpty(showtext))
                        {
                            SizeF size = e.Graphics.MeasureString(showtext, Font);

                            // Estimated line count: single-line text 250 pixels wide in a 96-pixel
                            // button gives ceil(250 / 94) = 3. The next line uses it to centre
                            // three line heights vertically.
                            int CharacterWidth = (int)Math.Ceiling(size.Width / (r.Width - 2));
                            float y = r.Y + (r.Height - (size.Height * CharacterWidth)) / 2;

                            // Text with spaces or hyphens is left for DrawString to wrap within
                            // the layout rectangle. A single unbroken word that needs more than
                            // one line goes through Formatter.AutoNewline with the inner width
                            // instead.
                            if (CharacterWidth > 1 && showtext.IndexOf(' ') == -1 && showtext.IndexOf('-') == -1)
                            {
                                showtext = BradaTia.Text.Formatter.AutoNewline(showtext, Font, r.Width - 2);
                            }


                            StringFormat sf = new StringFormat();

                            // Only the horizontal part of Alignment is used: TopLeft gives Near,
                            // TopCenter gives Center, and every other value gives Far. The
                            // vertical position comes from y.
                            if (Alignment == ContentAlignment.TopLeft)
                            {
                                sf.Alignment = StringAlignment.Near;
                            }
                            else if (Alignment == ContentAlignment.TopCenter)
                            {
                                sf.Alignment = StringAlignment.Center;
                            }
                            else
                            {
                                sf.Alignment = StringAlignment.Far;
                            }

                            // Inset by 1 pixel on each side, running from the centred y down to
                            // the button's bottom edge.
                            RectangleF rectangle = new RectangleF(r.X + 1, y, r.Width - 2, r.Height + r.Y - y);

                            if (uTabButtons[i].Enabled && this.Enabled)
                            {
                                g.DrawString(showtext, Font, new SolidBrush(ForeColor), rectangle, sf);
                            }
                            else
                            {
                                // Disabled captions are drawn in DimGray instead of ForeColor.
                                g.DrawString(showtext, Font, new SolidBrush(Color.DimGray), rectangle, sf);
                            }
                        }
                    }
                }
                // The finished bitmap is copied through a Graphics created for the control and
                // then disposed.
                using (Graphics screen = this.CreateGraphics())
                    screen.DrawImage(target, 0, 0);
            }
        }
        #endregion
    }
}
