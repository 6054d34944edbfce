/*
 * Draws a list-style button with three text parts over one of the base class's background images:
 * a caption at the left, a small appendix at the top right and a value at the bottom right. The
 * ValueText and AppendixText setters measure the old and new text and invalidate only the area
 * either one occupies. OnPaint then rebuilds the whole face in an off-screen bitmap and copies it
 * to the screen. A usage kind, set directly or parsed from a string by SetUsage, decides whether
 * the value is drawn. The reflection, path and user-data fields are only stored; nothing in this
 * class reads them.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace BradaTia.Windows.Forms
{
    public class ucPropertyItemButton : ucItemButton
    {
        #region Constants

        /// <summary>
        /// Placeholder shown as the value until a real value is set; it is also the starting value
        /// of valueText.
        /// </summary>
        public static readonly string NoValueText = "-----";

        #endregion

        #region Constructors

        public ucPropertyItemButton()
        {
            this.Initialize();
        }

        /// <summary>
        /// Assigns the value and appendix fields directly rather than through the ValueText and
        /// AppendixText setters, which would measure with fonts that Initialize has not yet
        /// created.
        /// </summary>
        public ucPropertyItemButton(string text, string value, string appendix)
        {
            this.Text = text;

            this.valueText = value;
            this.appendixText = appendix;

            this.Initialize();
        }

        #endregion

        #region Inner Types

        /// <summary>
        /// OnPaint hides the value for UI and Method, and so also for the Node alias, which equals
        /// UI.
        /// </summary>
        public enum NodeUsage
        {
            None,
            UI,
            StaticVariable,
            StaticEnumVariable,
            DynamicVariable,
            Method,
            // The names other versions' callers use (the HART app's menus).
            Node = UI,
            Editable = StaticVariable,
            Enumerable = StaticEnumVariable,
        }

        #endregion

        #region Private Fields

        private string valueText = NoValueText;
        private Font valueFont = null;
        private Color valueColor = Color.Empty;
        /// <summary>
        /// Empty bounds mean the value is placed automatically at the bottom right; non-empty
        /// bounds are used as given, both for painting and for invalidation.
        /// </summary>
        private Rectangle valueBounds = Rectangle.Empty;
        /// <summary>
        /// Far alignment right-aligns the value inside fixed bounds; with automatic bounds the
        /// rectangle is already the size of the text.
        /// </summary>
        private StringAlignment valueAlignment = StringAlignment.Far;

        private string appendixText = string.Empty;
        private Font appendixFont = null;
        private Color appendixColor = Color.Empty;
        private Rectangle appendixBounds = Rectangle.Empty;
        private StringAlignment appendixAlignment = StringAlignment.Far;

        /// <summary>
        /// Held for callers only; setting any of these triggers no repaint.
        /// </summary>
        private object userData = null;
        private PropertyInfo property = null;
        private object propertyValue = null;
        private PropertyInfo appendixProperty = null;
        private string xPath = null;
        /// <summary>
        /// None still shows the value; only UI and Method hide it.
        /// </summary>
        private NodeUsage usage = NodeUsage.None;

        #endregion

        #region Public Properties

        public string ValueText
        {
            get { return this.valueText; }
            set 
            {
                // A null value is ignored, keeping the old text and causing no repaint.
                if (value != null)
                {
                    Rectangle updateRectangle = Rectangle.Empty;

                    // With automatic placement, the area to repaint must cover both the old and
                    // the new text, so that a longer old value is fully erased when a shorter one
                    // replaces it.
                    if (this.valueBounds.IsEmpty)
                    {
                        Size s = new Size();
                        Graphics g = this.CreateGraphics();
                        SizeF s1 = g.MeasureString(this.valueText, this.valueFont);
                        SizeF s2 = g.MeasureString(value, this.valueFont);

                        // The wider text sets both dimensions. For example, an old text 40.6 wide
                        // and a new one 22.3 wide give a width of 41, because truncating and
                        // adding one rounds up to a whole pixel.
                        if (s1.Width > s2.Width)
                        {
                            s.Width = (int)s1.Width + 1;
                            s.Height = (int)s1.Height + 1;
                        }
                        else
                        {
                            s.Width = (int)s2.Width + 1;
                            s.Height = (int)s2.Height + 1;
                        }

                        g.Dispose();

                        // Uses the same offsets as OnPaint: 10 from the right and 3 from the
                        // bottom. For example, on a 200x60 control a 41x19 text gives x=149 and
                        // y=38.
                        updateRectangle = new Rectangle (
                            this.ClientRectangle.Width - s.Width - 10,
                            this.ClientRectangle.Height - s.Height - 3,
                            s.Width,
                            s.Height
                            );
                    }
                    else
                    {
                        updateRectangle = this.valueBounds;
                    }

                    // The text is stored only after measuring, so the old text could still be
                    // measured above.
                    this.valueText = value;

                    this.Invalidate(updateRectangle);
                }
            }
        }
        public Font ValueFont
        {
            get { return this.valueFont; }
            set { valueFont = value; }
        }
        public Color ValueColor
        {
            get { return this.valueColor; }
            set { this.valueColor = value; }
        }
        public Rectangle ValueBounds
        {
            get { return this.valueBounds; }
            set { this.valueBounds = value; }
        }
        public StringAlignment ValueAlignment
        {
            get { return valueAlignment; }
            set { valueAlignment = value; }
        }


        public string AppendixText
        {
            get { return this.appendixText; }
            set 
            {
                Rectangle updateRectangle = Rectangle.Empty;

                // Mirrors ValueText: it repaints the wider of the old and new appendix text,
                // placed 5 pixels from the right edge and 2 from the top, where OnPaint draws it.
                if (this.AppendixBounds.IsEmpty)
                {
                    Size s = new Size();
                    Graphics g = this.CreateGraphics();
                    SizeF s1 = g.MeasureString(this.appendixText, this.appendixFont);
                    SizeF s2 = g.MeasureString(value, this.appendixFont);

                    if (s1.Width > s2.Width)
                    {
                        s.Width = (int)s1.Width + 1;
                        s.Height = (int)s1.Height + 1;
                    }
                    else
                    {
                        s.Width = (int)s2.Width + 1;
                        s.Height = (int)s2.Height + 1;
                    }

                    g.Dispose();

                    updateRectangle = this.ClientRectangle;
                    updateRectangle = new Rectangle (
                        updateRectangle.Width - s.Width - 5,
                        2,
                        s.Width,
                        s.Height
                        );
                }
                else
                {
                    updateRectangle = this.appendixBounds;
                }

                this.appendixText = value;

                this.Invalidate(updateRectangle);
            }
        }

        public Font AppendixFont
        {
            get { return this.appendixFont; }
            set { this.appendixFont = value; }
        }

        public Color AppendixColor
        {
            get { return this.appendixColor; }
            set { this.appendixColor = value; }
        }

        public Rectangle AppendixBounds
        {
            get { return this.appendixBounds; }
            set { this.appendixBounds = value; }
        }

        public StringAlignment AppendixAlignment
        {
            get { return appendixAlignment; }
            set { appendixAlignment = value; }
        }


        public object UserData
        {
            get { return this.userData; }
            set { this.userData = value; }
        }

        public PropertyInfo Property
        {
            get { return this.property; }
            set { this.property = value; }
        }

        public object PropertyValue
        {
            get { return this.propertyValue; }
            set { this.propertyValue = value; }
        }

        public PropertyInfo AppendixProperty
        {
            get { return this.appendixProperty; }
            set { this.appendixProperty = value; }
        }

        public string XPath
        {
            get { return this.xPath; }
            set { this.xPath = value; }
        }

        public NodeUsage Usage
        {
            get { return this.usage; }
            set { this.usage = value; }
        }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the parsed kind; whether the value shows takes effect on the next paint.
        /// </summary>
        public void SetUsage(string usageStr)
        {
            this.Usage = ToNodeUsage(usageStr);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "Static" gives StaticVariable, while "static",
        /// null, empty or any other string gives None; the alias names such as "Editable" are not
        /// recognised.
        /// </summary>
        private NodeUsage ToNodeUsage (string usageStr)
        {
            if (!string.IsNullOrEmpty(usageStr))
            {
                if (usageStr.Equals("UI")) return NodeUsage.UI;
                if (usageStr.Equals("Static")) return NodeUsage.StaticVariable;
                if (usageStr.Equals("Static_Enum")) return NodeUsage.StaticEnumVariable;
                if (usageStr.Equals("Dynamic")) return NodeUsage.DynamicVariable;
                if (usageStr.Equals("Method")) return NodeUsage.Method;
            }
            
            return NodeUsage.None;
        }

        #endregion

        #region Overriden Methods

        #region Initialization and setup

        /// <summary>
        /// Sets grey for all three texts, then creates the Lucida Sans Unicode fonts at 13, 12 and
        /// 11 points. Any exception from font creation is swallowed, leaving the fonts not yet
        /// assigned at their earlier values, which is null for the value and appendix fonts.
        /// </summary>
        private void Initialize()
        {
            this.ForeColor = Color.DimGray;
            this.ValueColor = Color.DimGray;
            this.AppendixColor = Color.DimGray;

            try
            {
                this.Font = new Font("Lucida Sans Unicode", 13, FontStyle.Regular);
                this.ValueFont = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);
                this.AppendixFont = new Font("Lucida Sans Unicode", 11, FontStyle.Regular);
            }
            catch { }
        }

        #endregion

        #region Events

        /// <summary>
        /// Every part is drawn into a bitmap the size of the control, while text is measured with
        /// the screen Graphics from the event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // When the button is enabled and not grayed, it uses ActiveImage if active or focused
            // and Image otherwise. When disabled or grayed, it uses DisableImage. The chosen image
            // is stretched over the whole control.
            if (this.Enabled && !this.IsGrayed)
            {
                if (this.Active || this.Focused)
                {
                    graphics.DrawImage(this.ActiveImage,
                        new Rectangle(0, 0, this.Width, this.Height),
                        new Rectangle(0, 0, this.ActiveImage.Width, this.ActiveImage.Height),
                        GraphicsUnit.Pixel
                    );
                }
                else
                {
                    graphics.DrawImage(this.Image,
                        new Rectangle(0, 0, this.Width, this.Height),
                        new Rectangle(0, 0, this.Image.Width, this.Image.Height),
                        GraphicsUnit.Pixel
                    );
                }
            }
            else
            {
                graphics.DrawImage(this.DisableImage,
                    new Rectangle(0, 0, this.Width, this.Height),
                    new Rectangle(0, 0, this.DisableImage.Width, this.DisableImage.Height),
                    GraphicsUnit.Pixel
                );
            }

            // Draws text
            float x = 0;
            float y = 0;
            SizeF size = SizeF.Empty;
            RectangleF drawRectangle = RectangleF.Empty;
            if (!string.IsNullOrEmpty(this.Text))
            {
                // Automatic caption placement is 5 pixels from the left, centred vertically in the
                // height less 10. For example, a 60 pixel high control and a 20 pixel high caption
                // give y = (60 - 20 - 10) / 2 = 15.
                if (this.TextBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(this.Text, this.Font);
                    x = 5;
                    y = (this.ClientRectangle.Height - size.Height - 10) / 2;
                    drawRectangle = new RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    drawRectangle = this.TextBounds;
                }

                // The caption turns Chocolate only when enabled, not Locked, and active or
                // focused; a locked or disabled caption keeps ForeColor.
                if (this.Enabled)
                {
                    if (this.Locked)
                        graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), drawRectangle);
                    else
                        graphics.DrawString(this.Text, this.Font, new SolidBrush((this.Active || this.Focused ? Color.Chocolate : this.ForeColor)), drawRectangle);
                }
                else
                {
                    graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), drawRectangle);
                }
            }

            // Draws appendix
            if (!string.IsNullOrEmpty(this.AppendixText))
            {
                // Automatic appendix placement is 5 pixels from the right and 2 from the top,
                // sized to the measured text.
                if (this.AppendixBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(this.AppendixText, this.AppendixFont);
                    x = this.ClientRectangle.Width - size.Width - 5;
                    y = 2;
                    drawRectangle = new RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    drawRectangle = this.AppendixBounds;
                }

                // NoWrap keeps the appendix on one line even when fixed bounds are narrower than
                // the text.
                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
                stringFormat.Alignment = this.appendixAlignment;
                // There is no Locked or Enabled check here, so the appendix turns Chocolate
                // whenever the button is active or focused.
                graphics.DrawString(this.AppendixText, this.AppendixFont, new SolidBrush((this.Active || this.Focused ? Color.Chocolate : this.AppendixColor)), drawRectangle, stringFormat);
            }

            // Draws value
            if (!string.IsNullOrEmpty(this.ValueText) && this.Usage != NodeUsage.UI && this.Usage != NodeUsage.Method)
            {
                // The value is trimmed before it is measured and drawn, while the ValueText setter
                // measures the untrimmed text.
                string text = this.ValueText.Trim();

                // Automatic value placement is 10 pixels from the right and 3 from the bottom. For
                // example, a 200x60 control and a 40x18 value give x=150 and y=39.
                if (this.valueBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(text, this.ValueFont);
                    x = this.ClientRectangle.Width - size.Width - 10;
                    y = this.ClientRectangle.Height - size.Height - 3;
                    drawRectangle = new RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    drawRectangle = this.valueBounds;
                }

                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
                stringFormat.Alignment = this.valueAlignment;
                // Like the appendix, the value turns Chocolate when active or focused, regardless
                // of Locked.
                graphics.DrawString(text, this.ValueFont, new SolidBrush((this.Active || this.Focused ? Color.Chocolate : this.ValueColor)), drawRectangle, stringFormat);
            }

            // Copying the finished bitmap once puts the whole face on screen in a single draw
            // instead of layer by layer.
            e.Graphics.DrawImage(bitmap, 0, 0);

            // The bitmap and its Graphics are created on every paint and released here.
            graphics.Dispose();
            bitmap.Dispose();
        }

        #endregion

        #endregion
    }
}
