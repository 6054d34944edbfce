using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    public class ucPictureBox : PictureBox
    {
    }
}
