namespace BradaTia.Pressure.Properties {
    /// <summary>
    /// The images of the pressure-unit dialogs (Resources.resx).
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
                    resourceMan = new global::System.Resources.ResourceManager("BradaTia.Pressure.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Drawing.Bitmap CustomPressureUnits {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CustomPressureUnits")));
            }
        }

        public static global::System.Drawing.Bitmap CustomPressureUnits2 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CustomPressureUnits2")));
            }
        }
    }
}
