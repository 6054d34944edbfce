using System;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Base of the owner-drawn controls. A locked control ignores touches
    /// (ApplicationEx.LockControls).
    /// </summary>
    public class ucBaseControl : Control
    {
        private bool locked = false;

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }
    }

    public delegate void OnGridKeyEventHandler(object sender, KeyEventArgs e);
}
