using System;
using System.Drawing;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// One cell of a ucTable. Line and Column count from 1; a merged cell spans LineCount lines
    /// and ColumnCount columns. Color.Empty as UnderLineColor draws no underline.
    /// </summary>
    public class TableUnit
    {
        public TableUnit()
        {
        }

        public Point Location { get; set; }
        public Size Size { get; set; }
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }

        private float borderWidth = 1f;
        public float BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }

        private Color underLineColor = Color.Empty;
        public Color UnderLineColor
        {
            get { return underLineColor; }
            set { underLineColor = value; }
        }

        public ContentAlignment Alignment { get; set; }
        public bool HasClickAction { get; set; }
        public bool MouseDownEffectDisable { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
        public int LineCount { get; set; }
        public int ColumnCount { get; set; }

        private string text = string.Empty;
        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }

        public Image Image { get; set; }
    }
}
