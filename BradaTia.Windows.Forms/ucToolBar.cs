using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// The title bar of a dialog: the title (Text or LocalizableTextKeyword) with a Close button
    /// on the left and a Done button on the right.
    /// </summary>
    public class ucToolBar : ucBaseControl
    {
        public event EventHandler OnCloseButtonClicked = null;
        public event EventHandler OnDoneButtonClicked = null;

        private ucButton btnClose = new ucButton();
        private ucButton btnDone = new ucButton();

        public ucToolBar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            btnClose.Text = "X";
            btnDone.Text = "OK";
            btnClose.Click += delegate
            {
                if (OnCloseButtonClicked != null)
                    OnCloseButtonClicked(this, EventArgs.Empty);
            };
            btnDone.Click += delegate
            {
                if (OnDoneButtonClicked != null)
                    OnDoneButtonClicked(this, EventArgs.Empty);
            };
            Controls.Add(btnClose);
            Controls.Add(btnDone);
        }

        public ucButton BtnClose
        {
            get { return btnClose; }
        }

        public ucButton BtnDone
        {
            get { return btnDone; }
        }

        public bool ButtonDoneVisible
        {
            get { return btnDone.Visible; }
            set { btnDone.Visible = value; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int size = Math.Max(1, Height - 10);
            btnClose.Font = btnDone.Font = Font;
            btnClose.ForeColor = btnDone.ForeColor = ForeColor;
            btnClose.Bounds = new Rectangle(5, 5, size, size);
            btnDone.Bounds = new Rectangle(Width - size - 5, 5, size, size);
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            using (Brush brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            using (Pen pen = new Pen(Color.Gray))
                e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
        }
    }
}
