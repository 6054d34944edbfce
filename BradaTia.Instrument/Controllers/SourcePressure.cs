using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// Shows the controller's source (supply or vacuum supply) pressure, SourcePressureT, and
    /// redraws on every pressure sample.
    /// </summary>
    public class SourcePressure : Control
    {
        private Controller controller = Controller.Entity;

        public SourcePressure()
        {
            BackColor = Color.Black;
            ForeColor = Color.Silver;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            controller.OnPressureValueChanged += Controller_OnPressureValueChanged;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            controller.OnPressureValueChanged -= Controller_OnPressureValueChanged;
            base.OnHandleDestroyed(e);
        }

        void Controller_OnPressureValueChanged(Controller sender, float value)
        {
            // The handle may go between the check and the call while the control closes.
            try
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(Invalidate));
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, controller.SourcePressureT, Font, ClientRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
