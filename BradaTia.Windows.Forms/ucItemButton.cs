using System;
using System.Drawing;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// A list button of ucPagePanel. TextBounds, when not empty, is where a subclass draws its
    /// text; DisableImage is the face of a disabled button.
    /// </summary>
    public class ucItemButton : ucButton
    {
        private Image disableImage = BradaTia.Windows.Properties.Resources.CrystalButton;
        public Image DisableImage
        {
            get { return disableImage; }
            set { disableImage = value; }
        }

        private Rectangle textBounds = Rectangle.Empty;
        public Rectangle TextBounds
        {
            get { return textBounds; }
            set { textBounds = value; }
        }
    }
}
