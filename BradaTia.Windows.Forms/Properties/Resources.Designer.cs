namespace BradaTia.Windows.Properties {
    /// <summary>
    /// The images of the BradaTia.Windows.Forms controls (Resources.resx).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BradaTia.Windows.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Drawing.Bitmap CrystalButton {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CrystalButton")));
            }
        }

        public static global::System.Drawing.Bitmap CrystalButtonA {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CrystalButtonA")));
            }
        }

        public static global::System.Drawing.Bitmap NumPadBackground {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("NumPadBackground")));
            }
        }

        public static global::System.Drawing.Bitmap NumPadBackgroundA {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("NumPadBackgroundA")));
            }
        }

        public static global::System.Drawing.Bitmap PagePanelBackground {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PagePanelBackground")));
            }
        }

        public static global::System.Drawing.Bitmap CheckboxChecked {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CheckboxChecked")));
            }
        }

        public static global::System.Drawing.Bitmap CheckBoxUnchecked {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CheckBoxUnchecked")));
            }
        }
    }
}
