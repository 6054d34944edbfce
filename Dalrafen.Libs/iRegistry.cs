/*
 * Static helpers that write HKEY_LOCAL_MACHINE settings for boot-time programs, the touch-screen
 * driver, the FTP server, USB client prompts, font linking and automatic daylight-saving. Each
 * method opens or creates its key and sets fixed values. InitializeAllRegistry runs the main
 * setup: it registers the two programs from this assembly's folder and applies the new
 * touch-driver values. Only SetLanuchExplorer flushes the hive itself.
 */
using Microsoft.Win32;
using BradaTia.OS;
using System.Reflection;
using System.IO;

namespace Dalrafen.Libs
{
    public class iRegistry
    {
        /// <summary>
        /// Overwrites the Launch50 value under the init key. OpenSubKey returns null when that key
        /// is missing, and SetValue then throws a NullReferenceException.
        /// </summary>
        public static void SetBootApp(string fullName)
        {
            RegistryKey root = Registry.LocalMachine;
            RegistryKey key = root.OpenSubKey("init", true);
            key.SetValue("Launch50", fullName);
        }

        /// <summary>
        /// 謗極潔睛萇極笭狟
        /// </summary>
        /// <param name="value">0=USB, 1=COM1, 2=COM2, 3=COM3, 4=COM4</param>
        public static void SetTouchScreenPort(int value)
        {
            RegistryKey root = Registry.LocalMachine;
            RegistryKey key = root.OpenSubKey(@"\Drivers\BuiltIn\PMSer", true);
            // The cast throws when Port is missing (null) or is not a DWORD; the write is skipped
            // when the stored port already matches.
            int port = (int)key.GetValue("Port");
            if (port != value)
            {
                key.SetValue("Port", value);
            }
        }
        
        /// <summary>
        /// 扢离豖攵硉珨跺汜傖よ
        /// </summary>
        public static void SetLanuchDalrafen()
        {
            // Takes the folder of the executing assembly from its CodeBase, so Dalrafen.exe is
            // expected in that same folder.
            string currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            string path = string.Format("{0}\\Dalrafen.exe", currentPath);
            SetBootApp(path);
        }

        /// <summary>
        /// 扢离豖攵硉珨跺汜傖よ
        /// </summary>
        public static void SetLanuchExplorer()
        {
            SetBootApp("explorer.exe");
            // Flush writes pending LocalMachine changes to storage; no other method here calls it.
            Registry.LocalMachine.Flush();
        }

        public static void SetLaunchMafia()
        {
            string currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            string path1 = string.Format("{0}\\Mafia.EXE", currentPath);

            RegistryKey root = Registry.LocalMachine;
            RegistryKey key = root.OpenSubKey("init", true);
            // Launch70 is a separate value from the Launch50 that SetBootApp writes, so both boot
            // entries coexist.
            key.SetValue("Launch70", path1);
        }

        /// <summary>
        /// 扢离FTP
        /// </summary>
        public static void InitializeFTPServer()
        {
            // CreateSubKey opens the key or creates it when missing, so unlike the OpenSubKey
            // calls above it does not fail on a registry lacking the key.
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"Comm\FTPD");
            keySvcs.SetValue("BaseDir", @"\");
            keySvcs.SetValue("DefaultDir", @"\");
            keySvcs.SetValue("UseAuthentication", 1);
            keySvcs.SetValue("UserList", @"admin");
            keySvcs.SetValue("AllowAnonymousUpload", 1);
            keySvcs.SetValue("IsEnabled", 1);
            // Sets NTLM credentials through Core for the admin account named in UserList; the
            // server requires authentication per the value above.
            Core.NTLMSetUserInfo("admin", "admin");
        }

        /// <summary>
        /// 壽掖USB LinkCenter藩跺
        /// </summary>
        public static void CloseUSBPrompt()
        {
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"Drivers\USB\LoadClients");
            keySvcs.SetValue("DoNotPromptUser", 1);
        }

        /// <summary>
        /// 扢离GDI笭腤
        /// </summary>
        public static void InitializeSystemFonts()
        {
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"SYSTEM\GDI");
            keySvcs.SetValue("FontLinkMethods", 1);
            RegistryKey keySvcsLink = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\FontLink\SystemLink");
            // Font linking sends characters missing from Tahoma and Lucida Sans Unicode to the
            // NSimSun face in simsun.ttc in the program's Fonts folder.
            keySvcsLink.SetValue("Tahoma", @"\Hard Disk\dalrafen\Fonts\simsun.ttc,NSimSun");
            keySvcsLink.SetValue("Lucida Sans Unicode", @"\Hard Disk\dalrafen\Fonts\simsun.ttc,NSimSun"); 
            RegistryKey keySvcsLink2 = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\FontLink\SkipTable");
            // Code points in these ranges are excluded from linking, so Tahoma draws them itself.
            keySvcsLink2.SetValue("Tahoma", @"005c,00a5,007e,0391-03c9,2026,2116,221a,25a0-25ff"); 
            RegistryKey keySvcsLink3 = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\FontPath");
            keySvcsLink3.SetValue("FontPath", @"\Hard Disk\dalrafen\Fonts");
        }

        /// <summary>
        /// 壽掖奀潔堎趼
        /// </summary>
        public static void CloseAutoDST()
        {
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Clock");
            keySvcs.SetValue("AutoDST", 0);
        }

        /// <summary>
        /// 壽掖ASB贷妏 扢离囥腔奀潔摹
        /// </summary>
        public static void InitializeNewTouchDriverRegistry()
        {
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"Drivers\BuiltIn\PMSER");
            keySvcs.SetValue("Protocol", 1);
            RegistryKey keySvcs2 = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\Touch");
            keySvcs2.SetValue("CalibrationData", @"203,3911 223,179 3847,171 3831,3889");
        }

        /// <summary>
        /// 壽掖ASB贷妏 扢离覃腔奀潔摹
        /// </summary>
        public static void InitializeObsoleteTouchDriverRegistry()
        {
            RegistryKey keySvcs = Registry.LocalMachine.CreateSubKey(@"Drivers\BuiltIn\PMSER");
            // The new and obsolete setups differ only in the Protocol value (1 against 3) and the
            // CalibrationData string, so whichever runs last decides the driver settings.
            keySvcs.SetValue("Protocol", 3);
            RegistryKey keySvcs2 = Registry.LocalMachine.CreateSubKey(@"Hardware\DeviceMap\Touch");
            keySvcs2.SetValue("CalibrationData", @"3827,143,3823,3895,207,3863,255,127");
        }
        /// <summary>
        /// 扢离謠
        /// </summary>
        public static void InitializeAllRegistry()
        {
            // No two of these calls write the same value, so their order does not change the
            // result. SetTouchScreenPort and the obsolete touch setup are not included, and
            // nothing here calls Flush.
            SetLanuchDalrafen();
            SetLaunchMafia();
            CloseUSBPrompt();
            CloseAutoDST();
            InitializeFTPServer();
            InitializeSystemFonts();
            InitializeNewTouchDriverRegistry();
        }
    }
}
