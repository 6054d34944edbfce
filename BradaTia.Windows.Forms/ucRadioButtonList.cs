using System;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// A ucTabButtonList whose one chosen button is the checked option; CheckedChanged follows
    /// the selection.
    /// </summary>
    public class ucRadioButtonList : ucTabButtonList
    {
        public event EventHandler CheckedChanged = null;

        public ucRadioButtonList()
        {
            OnSelectIndexChanged += delegate
            {
                if (CheckedChanged != null)
                    CheckedChanged(this, EventArgs.Empty);
            };
        }
    }
}
