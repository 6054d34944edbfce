using System;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Base of the buttons: a locked button ignores touches, and a LocalizableTextKeyword sets the
    /// text from the string table.
    /// </summary>
    public class ucBaseButton : ucBaseControl
    {
    }
}
