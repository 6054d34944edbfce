/*
 * A picture box that resizes itself to its image. The user can drag it with the left mouse button
 * to pan an image larger than its parent, moving only along an axis where it overflows the parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    public class ucTouchPictureBox : PictureBox
    {
        #region attribute

        private bool isMouseDown = false;
        private Point mouseOffset;

        #endregion

        #region attribute Override

        /// <summary>
        /// image
        /// </summary>
        public new Image Image
        {
            get { return base.Image; }
            // The control takes the image's pixel dimensions before the image is assigned.
            set
            {
                Width = value.Width;
                Height = value.Height;
                base.Image = value;
            }
        }

        #endregion


        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The grab point is recorded in control coordinates.
                mouseOffset.X = e.X;
                mouseOffset.Y = e.Y;
                this.isMouseDown = true;
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isMouseDown)
            {
                if (this.Parent != null)
                {
                    //determine postion
                    var x = Left;
                    var y = Top;

                    // Because e.X is relative to the control, which itself moves, e.X minus the
                    // grab offset is the drag distance since the last move.
                    if (Width > Parent.Width)
                    {
                        x = Left + e.X - mouseOffset.X;
                    }

                    if (Height > Parent.Height)
                    {
                        y = Top + e.Y - mouseOffset.Y;
                    }

                    Location = new Point(x, y);

                    // Repaints the parent so the area the box has uncovered is redrawn.
                    Parent.Refresh();
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                isMouseDown = false;
            base.OnMouseUp(e);
        }
    }
}
