/*
 * A plain holder for one on-screen key: its caption, the Keys value it stands for, its drawing
 * rectangle, its visible, enabled and selected flags, and a normal and an active image. No member
 * acts on the others; callers read and set them directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    public class KeyButton
    {
        private string _text = String.Empty;
        private RectangleF _clientRectangle = new RectangleF(0, 0, 0, 0);
        private bool _visible = true;
        private bool _enabled = true;
        private bool _active = false;
        private Keys _key = Keys.D0;

        private Image image = null;
        private Image activeImage = null;

        /// <summary>
        /// The caption and key go through their properties. A new instance is visible, enabled and
        /// not selected, has no images, and has an empty rectangle until ClientRectangle is set.
        /// </summary>
        public KeyButton(String Text, Keys key)
        {
            this.Text = Text;
            this.Key = key;
        }

        public String Text
        {
            get
            { return _text; }

            set
            { _text = value; }
        }

        public RectangleF ClientRectangle
        {
            get
            { return _clientRectangle; }

            set
            { _clientRectangle = value; }
        }

        public bool Visible
        {
            get
            { return _visible; }

            set
            { _visible = value; }
        }

        public bool Enabled
        {
            get
            { return _enabled; }

            set
            { _enabled = value; }
        }

        /// <summary>
        /// Selected is stored in the _active field.
        /// </summary>
        public bool Selected
        {
            get
            { return _active; }

            set
            { _active = value; }
        }

        public Keys Key
        {
            get
            { return _key; }

            set
            { _key = value; }
        }

        public Image Image
        {
         get
            {
                return image;
            }
         set
            {
                image = value;
            }   
        }
        public Image ActiveImage
        {
            get
            {
                return activeImage;
            }
            set
            {
                activeImage = value;
            }
        }
    }
}
