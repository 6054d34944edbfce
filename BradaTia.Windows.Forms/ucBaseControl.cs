using System;
using System.Windows.Forms;

namespace BradaTia.Windows.Forms
{
    /// <summary>
    /// Base of the owner-drawn controls. A locked control ignores touches
    /// (ApplicationEx.LockControls). A LocalizableTextKeyword sets Text from the string table;
    /// designers set it before Text, so it is applied again when the control is created.
    /// </summary>
    public class ucBaseControl : Control
    {
        private bool locked = false;

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// The pads lay out their keys from the size in their constructors, so a new control
        /// starts with a size they can draw.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get { return new System.Drawing.Size(100, 100); }
        }

        private string localizableTextKeyword = string.Empty;

        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value;
                ApplyLocalizableText();
            }
        }

        private void ApplyLocalizableText()
        {
            if (!string.IsNullOrEmpty(localizableTextKeyword))
            {
                Text = BradaTia.Resources.Manager.GetString(localizableTextKeyword) ?? localizableTextKeyword;
            }
        }

        protected override void OnCreateControl()
        {
            ApplyLocalizableText();
            base.OnCreateControl();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }
    }

    public delegate void OnGridKeyEventHandler(object sender, KeyEventArgs e);
}
