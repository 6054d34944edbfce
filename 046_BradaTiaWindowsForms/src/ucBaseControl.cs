using System;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Integer and Password disable the sign and decimal keys on ucRangePad, while Double enables
    /// them.
    /// </summary>
    public enum PadStyle { Integer, Double, Password }

    public delegate void OnPadEnterEventHandler(object sender, EventArgs e);
    public delegate void OnPadTextChangedHandler(object sender, string text);
    public delegate void OnGridKeyEventHandler(object sender, KeyEventArgs e);
}
