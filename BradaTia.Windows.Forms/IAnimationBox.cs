using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Busy animation: a ring of dots with one lit dot running round while the box is visible.
    /// </summary>
    public class IAnimationBox : Control
    {
        private const int Dots = 8;
        private int step = 0;
        private Timer timer = new Timer();

        public IAnimationBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            timer.Interval = 125;
            timer.Tick += delegate { step = (step + 1) % Dots; Invalidate(); };
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            timer.Enabled = Visible;
            base.OnVisibleChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int size = Math.Max(2, Math.Min(Width, Height) / 6);
            float radius = Math.Min(Width, Height) / 2f - size;
            for (int i = 0; i < Dots; i++)
            {
                double angle = 2 * Math.PI * i / Dots;
                float x = Width / 2f + radius * (float)Math.Cos(angle) - size / 2f;
                float y = Height / 2f + radius * (float)Math.Sin(angle) - size / 2f;
                using (Brush brush = new SolidBrush(i == step ? ForeColor : Color.DimGray))
                    e.Graphics.FillEllipse(brush, x, y, size, size);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
