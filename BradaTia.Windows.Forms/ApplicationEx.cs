/*
 * Static, process-wide settings and helpers for the forms layer. It provides a capture of the
 * primary screen, the folder of the running assembly, the host version text, and flags that other
 * code reads and writes, such as the touch beep switch. All state lives in static fields, so every
 * control in the process sees the same values. TouchingBeep checks TouchBeepEnabled on each call.
 * LockControls walks a control tree and sets Locked on the ucBaseControl leaves it finds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.OS;
using BradaTia.Windows.Forms;
using System.Reflection;
using System.IO;

namespace BradaTia.Windows.Forms
{
    public class ApplicationEx
    {
        private static bool touchBeepEnabled = true;
        private static string _InstructionName = string.Empty;
        private static bool _CompatibilityEnable = false;
        private static string _CompatibilityName = string.Empty;

        #region Public Properties

        /// <summary>
        /// Each get captures a new bitmap of the primary screen in 16-bit RGB565, so the caller
        /// owns the returned Bitmap and must dispose it.
        /// </summary>
        public static Bitmap ScreenSnapshot
        {
            get
            {
                Rectangle rect = Screen.PrimaryScreen.Bounds;

                // A zero window handle gives the device context of the whole screen, which is
                // released again once the copy is done.
                IntPtr bitDc = BradaTia.OS.Core.GetDC(IntPtr.Zero);
                Bitmap bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format16bppRgb565);

                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // The destination HDC is released before the Graphics is disposed, which is
                    // when the copied pixels belong to the bitmap.
                    IntPtr destDc = g.GetHdc();
                    Core.BitBlt(destDc, 0, 0, rect.Width, rect.Height, bitDc, 0, 0, (UInt32)CopyPixelOperation.SourceCopy);
                    g.ReleaseHdc(destDc);
                }

                BradaTia.OS.Core.ReleaseDC(IntPtr.Zero, bitDc);
                return bitmap;
            }
        }

        public static string StartupPath
        {
            get
            {
                // CodeBase is a URI; its local path gives the plain folder.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// The version of the host program, e.g. "V1.0.0.0".
        /// </summary>
        public static string HostVersionText
        {
            // GetEntryAssembly can return null, for example when called from an unmanaged host, so
            // the executing assembly is used as a fallback.
            get { return "V" + (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version; }
        }

        public static bool TouchBeepEnabled
        {
            get { return touchBeepEnabled; }
            set { touchBeepEnabled = value; }
        }

        public static string InstructionName
        {
            get { return _InstructionName; }
            set { _InstructionName = value; }
        }

        public static bool CompatibilityEnable
        {
            get { return _CompatibilityEnable; }
            set { _CompatibilityEnable = value; }
        }

        public static string CompatibilityName
        {
            get { return _CompatibilityName; }
            set { _CompatibilityName = value; }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Called by touch controls such as ucRangePad on each press. It does nothing while
        /// TouchBeepEnabled is false.
        /// </summary>
        public static void TouchingBeep()
        {
            if (TouchBeepEnabled)
            {
                ISusi.Blink();
            }
        }

        /// <summary>
        /// Recurses into every control that has children. Only childless controls deriving from
        /// ucBaseControl get Locked set, so a ucBaseControl that hosts child controls is walked
        /// into but not itself locked.
        /// </summary>
        public static void LockControls(Control form, bool locked)
        {
            foreach (Control c in form.Controls)
            {
                if (c.Controls.Count > 0)
                {
                    LockControls(c, locked);
                }
                else if (c is ucBaseControl)
                {
                    (c as ucBaseControl).Locked = locked;
                }
            }
        }

        #endregion
        
    }
}
