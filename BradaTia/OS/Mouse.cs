using System;
using System.Runtime.InteropServices;

namespace BradaTia.OS
{
    /// <summary>
    /// Singleton. Creating the instance installs a journal-record hook through
    /// QASetWindowsJournalHook.
    /// </summary>
    public class Mouse
    {
        public const int WH_JOURNALRECORD = 0;
        public const int WH_MOUSE = 7;
        public const int WH_MOUSE_LL = 14;

        private const int WM_MOUSEMOVE = 0x200;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_MBUTTONDOWN = 0x207;
        private const int WM_LBUTTONUP = 0x202;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_MBUTTONUP = 0x208;
        private const int WM_LBUTTONDBLCLK = 0x203;
        private const int WM_RBUTTONDBLCLK = 0x206;
        private const int WM_MBUTTONDBLCLK = 0x209;


        [DllImport("Coredll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public extern static IntPtr QASetWindowsJournalHook(int idHook, MouseResponseEventHandler lpfn, ref MouseHookStruct dwThreadId);

        public delegate int MouseResponseEventHandler(int nCode, IntPtr wParam, ref MouseHookStruct hook);
        /// <summary>
        /// 單件模式
        /// </summary>
        private static Mouse _entity = null;
        public static Mouse Entity
        {
            get
            {
                if (_entity == null) _entity = new Mouse();
                return _entity;
            }
        }

        MouseHookStruct mHook = new MouseHookStruct();

        private Mouse()
        {
            Start();
        }

        ~Mouse()
        {
            Stop();
        }

        public void Start()
        {
            MouseResponseEventHandler mouseEventFn = new MouseResponseEventHandler(MouseHookProc);

            try
            {
                // mHook is passed by reference as the third argument and lives as long as the
                // instance.
                IntPtr hHook = QASetWindowsJournalHook(WH_JOURNALRECORD, mouseEventFn, ref mHook);
                if (hHook == IntPtr.Zero)
                {
                    // A zero handle does not throw. Only an exception raised by the call itself is
                    // rethrown as a new Exception.
                    int i = Core.GetLastError();
                }
            }
            catch
            {
                throw (new Exception("SetWindowsHookEx failed."));
            }
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Returns 0 for every call without looking at nCode, wParam or the hook struct.
        /// </summary>
        private int MouseHookProc(int nCode, IntPtr wParam, ref MouseHookStruct hook)
        {
            return 0;
        } //MouseHookProc
    }//classMouse        
}
