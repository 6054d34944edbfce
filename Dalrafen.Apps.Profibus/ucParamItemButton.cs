/*
 * An item button that paints three pieces of text over its background image: a caption, a value
 * and a unit, each with its own font, colour, alignment and optional fixed box. When a box is
 * empty, the text is placed by measuring it, with the value at the bottom right and the unit at
 * the top right. The Value and Unit setters invalidate that same region, so only that area
 * repaints. Usage decides whether the value is drawn at all, and Parameter ties the button to the
 * device parameter whose readings feed it. Painting goes through an off-screen bitmap that is
 * copied to the screen in one step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.Resources;

namespace Dalrafen.Apps.Profibus
{
    public class ucParamItemButton : BradaTia.Windows.Forms.ucItemButton
    {
        #region 构造与初始化
        public ucParamItemButton()
        {
            Initialize();
        }
        /// <summary>
        /// Value and unit are stored before Initialize, which then sets only colours and fonts, so
        /// the given strings are kept.
        /// </summary>
        public ucParamItemButton(string text, string value, string unit)
        {
            this.Text = text;
            this.value = value;
            this.unit = unit;
            Initialize();
        }
        /// <summary>
        /// Sets grey colours and Lucida Sans Unicode fonts. Any exception from font creation is
        /// swallowed, so construction still completes.
        /// </summary>
        private void Initialize()
        {
            this.ForeColor = Color.DimGray;
            ValueColor = Color.DimGray;
            UnitColor = Color.DimGray;
            try
            {
                this.Font = new Font("Lucida Sans Unicode", 13, FontStyle.Regular);
                ValueFont = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);
                UnitFont = new Font("Lucida Sans Unicode", 11, FontStyle.Regular);
            }
            catch { }
        }

        #endregion

        #region 数值(Value)

        /// <summary>
        /// Placeholder shown until a real value is set; the pressure form also falls back to it
        /// when a read fails.
        /// </summary>
        public static readonly string defaultValue = "------";
        private string value = defaultValue;

        /// <summary>
        /// 显示值
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            // A null assignment is ignored. With no ValueBounds, the repaint area is sized to the
            // wider of the old and new text, so a shorter value still erases a longer one. It is
            // placed where OnPaint draws the value, 10 px from the right and 3 px from the bottom.
            // Example: on a 350 by 150 control, old text 60.4 by 20.7 and new text 35.2 wide give
            // 61 by 21 at (279, 126). The field changes only after measuring, because the old text
            // must be measured first.
            set
            {
                if (value != null)
                {
                    Rectangle rect = Rectangle.Empty;
                    if (valueBounds.IsEmpty)
                    {
                        Size preferred = new Size();
                        Graphics g = CreateGraphics();
                        SizeF size1 = g.MeasureString(this.value, valueFont);
                        SizeF size2 = g.MeasureString(value, valueFont);
                        if (size1.Width > size2.Width)
                        {
                            preferred.Width = (int)size1.Width + 1;
                            preferred.Height = (int)size1.Height + 1;
                        }
                        else
                        {
                            preferred.Width = (int)size2.Width + 1;
                            preferred.Height = (int)size2.Height + 1;
                        }
                        g.Dispose();
                        rect = new Rectangle(
                            base.ClientRectangle.Width - preferred.Width - 10,
                            base.ClientRectangle.Height - preferred.Height - 3,
                            preferred.Width,
                            preferred.Height);
                    }
                    else
                    {
                        rect = valueBounds;
                    }
                    this.value = value;
                    base.Invalidate(rect);
                }
            }
        }

        private Font valueFont = null;

        /// <summary>
        /// 显示值的字体
        /// </summary>
        public Font ValueFont
        {
            get
            {
                return valueFont;
            }
            set
            {
                valueFont = value;
            }
        }

        private Color valueColor = Color.Empty;

        /// <summary>
        /// 显示值的颜色
        /// </summary>
        public Color ValueColor
        {
            get
            {
                return valueColor;
            }
            set
            {
                valueColor = value;
            }
        }

        /// <summary>
        /// When set, both painting and invalidation use this box exactly as given.
        /// </summary>
        private Rectangle valueBounds = Rectangle.Empty;

        /// <summary>
        /// 显示值矩形框区域,设置为Empty则为View显示值时计算
        /// </summary>
        public Rectangle ValueBounds
        {
            get
            {
                return valueBounds;
            }
            set
            {
                valueBounds = value;
            }
        }

        /// <summary>
        /// Horizontal alignment of the value inside its box; it defaults to the far side.
        /// </summary>
        private StringAlignment valueAlignment = StringAlignment.Far;
        public StringAlignment ValueAlignment
        {
            get
            {
                return valueAlignment;
            }
            set
            {
                valueAlignment = value;
            }
        }


        #endregion

        #region 单位(Unit)
        private string unit = string.Empty;
        public string Unit
        {
            get
            {
                return unit;
            }
            // Any value, including null, is stored. With no UnitBounds, the repaint area covers
            // the wider of the old and new unit text in UnitFont. It sits 5 px from the right edge
            // and 2 px from the top, matching OnPaint.
            set
            {
                Rectangle rect = Rectangle.Empty;
                if (UnitBounds.IsEmpty)
                {
                    Size preferred = new Size();
                    Graphics g = CreateGraphics();
                    SizeF size1 = g.MeasureString(unit, unitFont);
                    SizeF size2 = g.MeasureString(value, unitFont);
                    if (size1.Width > size2.Width)
                    {
                        preferred.Width = (int)size1.Width + 1;
                        preferred.Height = (int)size1.Height + 1;
                    }
                    else
                    {
                        preferred.Width = (int)size2.Width + 1;
                        preferred.Height = (int)size2.Height + 1;
                    }
                    g.Dispose();
                    Rectangle des = base.ClientRectangle;
                    rect = new Rectangle(
                        des.Width - preferred.Width - 5,
                        2,
                        preferred.Width,
                        preferred.Height);
                }
                else
                {
                    rect = unitBounds;
                }
                unit = value;
                base.Invalidate(rect);
            }
        }

        private Font unitFont = null;

        /// <summary>
        /// 单位的字体
        /// </summary>
        public Font UnitFont
        {
            get
            {
                return unitFont;
            }
            set
            {
                unitFont = value;
            }
        }

        private Color unitColor = Color.Empty;

        /// <summary>
        /// 单位的颜色
        /// </summary>
        public Color UnitColor
        {
            get
            {
                return unitColor;
            }
            set
            {
                unitColor = value;
            }
        }

        private Rectangle unitBounds = Rectangle.Empty;

        /// <summary>
        /// 单位矩形框区域,设置为Empty则为View单位时计算
        /// </summary>
        public Rectangle UnitBounds
        {
            get
            {
                return unitBounds;
            }
            set
            {
                unitBounds = value;
            }
        }


        /// <summary>
        /// Backs the public AppendixAlignment property, and it is the field OnPaint uses to align
        /// the unit text.
        /// </summary>
        private StringAlignment UnitAlignment = StringAlignment.Far;
        public StringAlignment AppendixAlignment
        {
            get
            {
                return UnitAlignment;
            }
            set
            {
                UnitAlignment = value;
            }
        }

        #endregion

        #region 使用类型(Usage)
        private NodeUsage usage = NodeUsage.None;
        public NodeUsage Usage
        {
            get
            {
                return usage;
            }
            set
            {
                usage = value;
            }
        }

        public void SetUsage(string usageStr)
        {
            Usage = ToNodeUsage(usageStr);
        }

        /// <summary>
        /// Compares exactly and case-sensitively with the names Menu, Param and Method. Null, empty
        /// or any other string, including "None", gives None.
        /// </summary>
        private NodeUsage ToNodeUsage(string usageStr)
        {
            if (!string.IsNullOrEmpty(usageStr))
            {
                if (usageStr.Equals(NodeUsage.Menu.ToString()))
                    return NodeUsage.Menu;
                else if (usageStr.Equals(NodeUsage.Param.ToString()))
                    return NodeUsage.Param;
                else if (usageStr.Equals(NodeUsage.Method.ToString()))
                    return NodeUsage.Method;
            }
            return NodeUsage.None;
        }
        #endregion

        private object userData = null;
        public object UserData
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
            }
        }

        /// <summary>
        /// The pressure form's read callback compares each read parameter against this one and
        /// against its UnitParam to decide whether the result is the value or the unit.
        /// </summary>
        private BradaTia.FieldBus.Profibus.Devices.Params.Param parameter = null;
        public BradaTia.FieldBus.Profibus.Devices.Params.Param Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }

        private string xPath = null;

        /// <summary>
        /// 控件对应的XPath
        /// </summary>
        public string XPath
        {
            get
            {
                return xPath;
            }
            set
            {
                xPath = value;
            }
        }

        #region Paint
        /// <summary>
        /// Draws everything into a bitmap the size of the control and copies it to the screen once
        /// at the end, so the background and the texts appear together. Text sizes are measured on
        /// the paint event's Graphics, while drawing goes to the bitmap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            Bitmap tmp = new Bitmap(base.Width, base.Height);
            Graphics g = System.Drawing.Graphics.FromImage(tmp);

            #region DrawButton
            // An enabled button that is not grayed uses ActiveImage when active or focused and
            // Image otherwise; any other state uses DisableImage.
            if (Enabled && !IsGrayed)
            {
                if (Active || Focused)
                {
                    g.DrawImage(
                        ActiveImage,
                        new Rectangle(0, 0, base.Width, base.Height),
                        new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height),
                        GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(
                        Image,
                        new Rectangle(0, 0, base.Width, base.Height),
                        new Rectangle(0, 0, Image.Width, Image.Height),
                        GraphicsUnit.Pixel);
                }
            }
            else
            {
                g.DrawImage(
                       DisableImage,
                       new Rectangle(0, 0, base.Width, base.Height),
                       new Rectangle(0, 0, DisableImage.Width, DisableImage.Height),
                       GraphicsUnit.Pixel);
            }
            #endregion

            float x = 0;
            float y = 0;
            SizeF size = SizeF.Empty;
            System.Drawing.RectangleF rect2 = System.Drawing.RectangleF.Empty;

            #region DrawText
            if (!string.IsNullOrEmpty(Text))
            {
                string text = Text.Trim();
                // Without TextBounds, the caption sits 5 px from the left and is centred
                // vertically with 10 px taken off. For example, on a 150 px high control a 20 px
                // caption lands at y = (150 - 20 - 10) / 2 = 60.
                if (TextBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(text, this.Font);
                    x = 5;
                    y = (ClientRectangle.Height - size.Height - 10) / 2;
                    rect2 = new System.Drawing.RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    rect2 = TextBounds;
                }
                // A locked, enabled button shows its caption in Chocolate while active or focused;
                // in every other case the caption uses ForeColor.
                if (Enabled)
                {
                    if (!Locked)
                        g.DrawString(text, this.Font, new SolidBrush(this.ForeColor), rect2);
                    else
                        g.DrawString(text, this.Font, new SolidBrush(Active || Focused ? Color.Chocolate : this.ForeColor), rect2);
                }
                else
                {
                    g.DrawString(text, this.Font, new SolidBrush(this.ForeColor), rect2);
                }
            }
            #endregion

            #region 绘制单位

            if (!string.IsNullOrEmpty(Unit))
            {
                string u = Unit.Trim();
                // Default unit placement is 5 px from the right and 2 px from the top, the same
                // spot the Unit setter invalidates.
                if (UnitBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(u, UnitFont);
                    x = ClientRectangle.Width - size.Width - 5;
                    y = 2;
                    rect2 = new System.Drawing.RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    rect2 = UnitBounds;
                }

                // LineLimit keeps only whole lines inside the box. The unit is drawn in Chocolate
                // while the button is active or focused.
                StringFormat strFormat = new StringFormat(StringFormatFlags.LineLimit);
                strFormat.Alignment = UnitAlignment;

                g.DrawString(
                    u,
                    UnitFont,
                    new SolidBrush((Active || Focused) ? Color.Chocolate : UnitColor),
                    rect2,
                    strFormat);
            }

            #endregion

            #region 讲数值赋值给标签
            // The value is skipped when it is empty and for Menu and Method buttons; None and
            // Param buttons show it.
            if ((!string.IsNullOrEmpty(Value) && Usage != NodeUsage.Menu) && Usage != NodeUsage.Method)
            {
                string val = Value.Trim();

                if (ValueBounds.IsEmpty)
                {
                    size = e.Graphics.MeasureString(val, ValueFont);
                    x = ClientRectangle.Width - size.Width - 10;
                    y = ClientRectangle.Height - size.Height - 3;
                    rect2 = new System.Drawing.RectangleF(x, y, size.Width, size.Height);
                }
                else
                {
                    rect2 = valueBounds;
                }

                StringFormat strFormat = new StringFormat(StringFormatFlags.LineLimit);
                strFormat.Alignment = valueAlignment;
                g.DrawString(
                    val,
                    ValueFont,
                    new SolidBrush((Active || Focused) ? Color.Chocolate : ValueColor),
                    rect2,
                    strFormat);
            }
            #endregion

            // Copies the finished frame to the screen, then releases the bitmap and its Graphics.
            e.Graphics.DrawImage(tmp, 0, 0);
            g.Dispose();
            tmp.Dispose();
        }
        #endregion

        /// <summary>
        /// How the button is used: the pressure form's GetValuesCallBack ignores Param buttons, and
        /// OnPaint hides the value for Menu and Method buttons.
        /// </summary>
        public enum NodeUsage
        {
            None,
            Menu,
            Param,
            Method
        }
    }
}
