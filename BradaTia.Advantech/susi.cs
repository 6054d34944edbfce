/*
 * Wraps the native Susi.dll library through P/Invoke and exposes static helpers for digital I/O
 * pins, BIOS version text, temperature readings and registry save. Initialize has to succeed
 * first: it starts the library, checks that I/O pins exist and sends a zero direction mask for the
 * lower sixteen pins. Beeps pulse pin 13 low and then high on a new high-priority thread through
 * iBeep, so callers return at once. Failed reads come back as -1 or false, not as exceptions.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
namespace BradaTia.Advantech
{
    /// <summary>
    /// Holds declarations only; each entry point binds to Susi.dll by name, so a missing export
    /// shows up only on first call, as an EntryPointNotFoundException.
    /// </summary>
    class Susi
    {
        public Susi()
        {
        }
		[DllImport("Susi.dll")]
		public static extern int SusiDllGetLastError();

		[DllImport("Susi.dll")]
		public unsafe static extern void SusiDllGetVersion(uint* major, uint* minor);

		[DllImport("Susi.dll")]
		public static extern bool SusiDllInit();

		[DllImport("Susi.dll")]
		public static extern bool SusiDllUnInit();

		[DllImport("Susi.dll")]
		public static extern int SusiIOAvailable();

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOCountEx(uint* inCount, uint* outCount);

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOQueryMask(uint flag, uint* Mask);

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOReadEx(byte PinNum, int* status);

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOReadMultiEx(uint TargetPinMask, uint* StatusMask);

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOSetDirection(byte PinNum, byte IO, uint* PinDirMask);

		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiIOSetDirectionMulti(uint TargetPinMask, uint* PinDirMask);

		[DllImport("Susi.dll")]
		public static extern bool SusiIOWriteEx(byte PinNum ,int status);

		[DllImport("Susi.dll")]
		public static extern bool SusiIOWriteMultiEx(uint TargetPinMask, uint StatusMask);

		/// <summary>
		/// The size argument is a byte, so no value above 255 can be passed.
		/// </summary>
		[DllImport("Susi.dll")]
		public unsafe static extern int SusiGetPlatformName(char* PlatformName, byte size);

		[DllImport("Susi.dll")]
		public unsafe static extern int SusiGetBIOSVersion(char* BIOSVersion, byte size);


		[DllImport("Susi.dll")]
		public unsafe static extern bool SusiHWMGetTemperature(int tempType, float* retval, int* typeSupport);

		[DllImport("Susi.dll")]
		public static extern bool SusiCoreRegistrySave();

    }

    public class ISusi
    {
        public static unsafe bool Initialize()
        {
            if (Susi.SusiDllInit())
            {
                int count = Susi.SusiIOAvailable();
                if (count <= 0)
                    return false;
                uint flag = 0;
                // Mask 0xffff targets pins 0 through 15, and the zero in flag is passed by address
                // as their direction mask; true comes back only if the library starts, reports
                // pins and accepts this call.
                if (Susi.SusiIOSetDirectionMulti(0xffff,&flag))
                    return true;
            }
            return false;
        }

        public static void Blink()
        {
            ISusi.Beep(20);
        }

        public static void Beep()
        {
            ISusi.Beep(50);
        }

        public static void Beep(int milliSeconds)
        {
            ISusi.Beep(milliSeconds, 1);
        }

        public static void BeepError()
        {
            ISusi.Beep(100, 3);
        }

        /// <summary>
        /// Every call builds its own iBeep and thread, so the lock in go guards only that instance,
        /// and beeps from separate calls can overlap on pin 13.
        /// </summary>
        public static void Beep(int milliSeconds, int repeats)
        {
            iBeep c = new iBeep(milliSeconds, repeats);
            Thread t = new Thread(new ThreadStart(c.go));
            t.Priority = ThreadPriority.Highest;
            t.Start();
        }
        public static bool PullUp(byte pinNum)
        {
            return Susi.SusiIOWriteEx(pinNum, 1);
        }

        public static bool PullDown(byte pinNum)
        {
            return Susi.SusiIOWriteEx(pinNum, 0);
        }

        /// <summary>
        /// Returns the pin status on success and -1 on failure, so 0 stays a real reading; Read
        /// behaves the same.
        /// </summary>
        public static unsafe int GetIoStatus(byte pinNum)
        {
            int status = 0;
            if (Susi.SusiIOReadEx(pinNum, &status))
            {
                return status;
            }
            else return -1;
        }

        public static unsafe int Read(byte pinNum)
        {
            int status = 0;
            if (Susi.SusiIOReadEx(pinNum, &status))
            {
                return status;
            }
            else return -1;
        }

        public static unsafe string SusiGetBIOSVersion()
        {
            string BIOSVer = "";
            byte[] b;
            UnicodeEncoding enc = new UnicodeEncoding();
            // A null buffer with size 0 asks only for the length in characters, which is doubled
            // into UTF-16 bytes, so 12 characters need 24 bytes.
            int len = Susi.SusiGetBIOSVersion(null, 0);
            if (len > 0)
            {
                len *= 2;
                b = new byte[len];
                fixed (byte* pBuf = b)
                {
                    // The byte cast keeps only the low eight bits, so 400 would be passed as 144;
                    // a return of 0 counts as success, and all len bytes are decoded, including
                    // any trailing nul characters.
                    if (Susi.SusiGetBIOSVersion((char*)pBuf, (byte)len) == 0)
                    {
                        BIOSVer = enc.GetString(b, 0, len);
                    }
                    else
                    {
                        BIOSVer = "UnKnown ";
                    }
                }
            }
            else
            {
                if (len <= 0)
                {
                    BIOSVer = "UnKnown ";
                }
            }
            return BIOSVer;
        }

        public static unsafe bool GetCpuTemperature(out float value)
        {
            float temperature = 0;
            value = 0;
            // Sensor type 1 is read, and null for typeSupport skips the support report; on failure
            // value stays 0.
            if (Susi.SusiHWMGetTemperature(1, &temperature, null))
            {
                value = temperature;
                return true;
            }
            else return false;
        }

        public static unsafe bool GetSystemTemperature(out float value)
        {
            float temperature = 0;
            value = 0;
            // Type 2 is the system sensor (1 is the CPU's).
            if (Susi.SusiHWMGetTemperature(2, &temperature, null))
            {
                value = temperature;
                return true;
            }
            else return false;
        }

        public static bool SusiCoreRegistrySave()
        {
            return Susi.SusiCoreRegistrySave();
        }
    }

    class iBeep
    {
        /// <summary>
        /// These defaults are always overwritten by the constructor.
        /// </summary>
        int _milliSeconds = 20;
        int _repeats = 1;

        public iBeep(int milliSeconds, int repeats)
        {
            _milliSeconds = milliSeconds;
            _repeats = repeats;
        }

        public void go()
        {
            lock (this)
            {
                // A repeats value of 0 or less gives no pulse; each round holds the pin low for
                // _milliSeconds and then high for 20 ms, so BeepError lasts about 3 × 120 = 360
                // ms.
                for (int n = 0; n < _repeats; ++n)
                {
                    ISusi.PullDown(13);
                    Thread.Sleep(_milliSeconds);
                    ISusi.PullUp(13);
                    Thread.Sleep(20);
                }
            }
        }
    }
}
