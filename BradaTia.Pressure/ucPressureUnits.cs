using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Windows.Forms;

namespace BradaTia.Pressure
{
    /// <summary>
    /// The units of Items as a grid of buttons, Rows high, filled column by column. A tap on an
    /// enabled unit selects it and raises Click; disabled units are grayed and ignore taps.
    /// </summary>
    public class ucPressureUnits : ucBaseControl
    {
        private List<PressureUnit> items = new List<PressureUnit>();
        private PressureUnit selected = null;
        private PressureUnit pressed = null;

        public ucPressureUnits()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public List<PressureUnit> Items
        {
            get { return items; }
        }

        private Image image = BradaTia.Windows.Properties.Resources.CrystalButton;
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        private Image activeImage = BradaTia.Windows.Properties.Resources.CrystalButtonA;
        public Image ActiveImage
        {
            get { return activeImage; }
            set { activeImage = value; Invalidate(); }
        }

        private int rows = 4;
        public int Rows
        {
            get { return rows; }
            set { rows = Math.Max(1, value); Invalidate(); }
        }

        public PressureUnit SelectedPressureUnit
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        private Rectangle UnitBounds(int index)
        {
            int columns = Math.Max(1, (items.Count + rows - 1) / rows);
            int w = Width / columns, h = Height / rows;
            return new Rectangle(index / rows * w + 2, index % rows * h + 2, w - 4, h - 4);
        }

        private PressureUnit HitTest(Point p)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (UnitBounds(i).Contains(p)) return items[i];
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = Locked ? null : HitTest(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (pressed != null && pressed.Enabled)
            {
                ApplicationEx.TouchingBeep();
                SelectedPressureUnit = pressed;
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            for (int i = 0; i < items.Count; i++)
            {
                Rectangle r = UnitBounds(i);
                Image face = items[i] == selected ? ActiveImage : Image;
                if (face != null)
                    e.Graphics.DrawImage(face, r);
                using (Brush brush = new SolidBrush(items[i].Enabled ? (items[i] == selected ? Color.Chocolate : ForeColor) : Color.DimGray))
                    e.Graphics.DrawString(items[i].Name, Font, brush, r, format);
            }
        }
    }
}
