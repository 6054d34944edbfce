using System;
using System.Runtime.InteropServices;

namespace BradaTia.OS
{
    /// <summary>
    /// The operating-system calls of the instrument (Windows CE, coredll.dll).
    /// </summary>
    public static class Core
    {
        private const int IOCTL_HAL_REBOOT = 0x0101003C;

        [DllImport("coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("coredll.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        [DllImport("coredll.dll")]
        public static extern int GetLastError();

        [DllImport("coredll.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("coredll.dll")]
        public static extern bool NTLMSetUserInfo(string userName, string password);

        [DllImport("coredll.dll", EntryPoint = "SetLocalTime")]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        [DllImport("coredll.dll")]
        private static extern bool KernelIoControl(int dwIoControlCode, IntPtr lpInBuf, int nInBufSize, IntPtr lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

        public static bool SetLocalTime(SYSTEMTIME time)
        {
            return SetLocalTime(ref time);
        }

        public static void Reboot()
        {
            int returned = 0;
            KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, IntPtr.Zero, 0, ref returned);
        }

        public static bool ArrayCompare(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length) return a == b;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i]) return false;
            }
            return true;
        }
    }

    public static class OSThread
    {
        public static void Sleep(int millisecondsTimeout)
        {
            System.Threading.Thread.Sleep(millisecondsTimeout);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;

        public SYSTEMTIME(DateTime time)
        {
            wYear = (ushort)time.Year;
            wMonth = (ushort)time.Month;
            wDayOfWeek = (ushort)time.DayOfWeek;
            wDay = (ushort)time.Day;
            wHour = (ushort)time.Hour;
            wMinute = (ushort)time.Minute;
            wSecond = (ushort)time.Second;
            wMilliseconds = (ushort)time.Millisecond;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MouseHookStruct
    {
        public int x;
        public int y;
        public IntPtr hwnd;
        public int wHitTestCode;
        public IntPtr dwExtraInfo;
    }

    /// <summary>
    /// A date as the device keeps it: year, month and day, each a big-endian word.
    /// </summary>
    public class SystemDate
    {
        private ushort year;
        private ushort month;
        private ushort day;

        public SystemDate() : this((ushort)DateTime.Today.Year, (ushort)DateTime.Today.Month, (ushort)DateTime.Today.Day)
        {
        }

        public SystemDate(ushort year, ushort month, ushort day)
        {
            this.year = year;
            this.month = month;
            this.day = day;
        }

        public byte[] Telegram
        {
            get { return new byte[] { (byte)(year >> 8), (byte)year, (byte)(month >> 8), (byte)month, (byte)(day >> 8), (byte)day }; }
        }
    }
}
