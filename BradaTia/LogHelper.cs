using System;
using System.IO;
using System.Reflection;

namespace BradaTia
{
    /// <summary>
    /// Writes one line per message, with time, level and the writing type, to Log\yyyyMMdd.log
    /// beside the program. A log that cannot be written is skipped.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object locker = new object();

        public static void WriteDebug(Type type, string message) { Write("DEBUG", type, message); }
        public static void WriteInfo(Type type, string message) { Write("INFO", type, message); }
        public static void WriteWarn(Type type, string message) { Write("WARN", type, message); }
        public static void WriteError(Type type, string message) { Write("ERROR", type, message); }
        public static void WriteFatal(Type type, string message) { Write("FATAL", type, message); }

        private static void Write(string level, Type type, string message)
        {
            try
            {
                string folder = Path.Combine(BradaTia.Windows.Forms.ApplicationEx.StartupPath, "Log");
                lock (locker)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        string.Format("{0:HH:mm:ss.fff} {1} {2}: {3}{4}", DateTime.Now, level, type == null ? "" : type.FullName, message, Environment.NewLine));
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
