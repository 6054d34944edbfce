/*
 * Provides a base form for sub-applications that a launcher loads by reflection. Each one carries
 * a display name and a normal and an active image for its launcher button. Subclasses can override
 * DMMRequired, which returns true here, and Open, which shows the form modally.
 */
using System.Drawing;
using System.Windows.Forms;
using Dalrafen;

namespace Dalrafen.Apps
{
	public class Appbase : Form
	{
        private string appName = string.Empty;
        private System.Drawing.Image image = null;
        private System.Drawing.Image activeImage = null;

        public Appbase()
        { 
        }

        public virtual bool DMMRequired
        {
            get
            {
                return true;
            }
        }

        public string AppName
        {
            get
            {
                return appName;
            }
            set
            {
                appName = value;
            }
        }

        public System.Drawing.Image Image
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

        public System.Drawing.Image ActiveImage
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

        /// <summary>
        /// The launcher calls this when the app's button is clicked; ShowDialog blocks until the
        /// form closes.
        /// </summary>
        public virtual void Open()
        {
            ShowDialog();
        }
	}
}
