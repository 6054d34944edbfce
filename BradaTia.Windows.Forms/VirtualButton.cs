/*
 * Holds one button's text, tag, position, size and state flags as plain data; assigning a
 * non-empty localizable keyword also replaces the displayed text.
 */
using System;
using System.Drawing;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// One button of a ucTabButtonList: no control of its own, the list draws it.
    /// </summary>
    public class VirtualButton
    {
        public VirtualButton()
        {
        }

        private string text = string.Empty;
        /// <summary>
        /// Setting Text after the keyword overwrites the localized text but leaves the keyword as
        /// it was.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private string localizableTextKeyword = string.Empty;
        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // A null lookup result falls back to the keyword itself; a null or empty
                    // keyword leaves the current text untouched.
                    text = BradaTia.Resources.Manager.GetString(value) ?? value;
                }
            }
        }

        public object Tag { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        /// <summary>
        /// Width and Height only read Size, so they change by assigning a new Size.
        /// </summary>
        public int Width { get { return Size.Width; } }
        public int Height { get { return Size.Height; } }

        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public bool Active { get; set; }
    }
}
