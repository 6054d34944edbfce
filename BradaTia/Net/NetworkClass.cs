using Microsoft.Win32;
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using BradaTia.Advantech;

namespace BradaTia.Net
{
    /// <summary>
    /// Reads and writes one adapter's TCP/IP values under HKLM\Comm\&lt;adapter&gt;\Parms\TcpIp.
    /// The setters only change the registry; the adapter picks the new values up after Apply
    /// rebinds it.
    /// </summary>
    public class NetworkClass
    {        
        /*--- PlatformBuilder imports ---*/
        const string TcpIpRegPath = @"HKEY_LOCAL_MACHINE\Comm\{0}\Parms\TcpIp";
        const int OPEN_EXISTING = 3;
        const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
        const int INVALID_HANDLE_VALUE = -1;
        const int IOCTL_NDIS_REBIND_ADAPTER = 0x17002E;
        const int IOCTL_NDIS_GET_ADAPTER_NAMES = 0x17003A;
        
        const int ERROR_NOT_SUPPORTED = 50;
        const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("Coredll.dll")]
        static extern int CreateFile (
            string lpFileName,           // file name
            int dwDesiredAccess,    // access mode
            int dwShareMode,        // share mode
            int lpSecurityAttributes,   // pointer to security descriptor
            int dwCreationDisposition,  // how to create
            int dwFlagsAndAttributes,   // file attributes
            int hTemplateFile           // handle to template file
            );

        [DllImport("Coredll.dll")]
        static extern int DeviceIoControl (
            int          hDevice,		    // Handle to device of interest to the IOCTL
            int			dwIoControlCode,	// IOCTL code being processed. 
            string		lpInBuffer,		    // Pointer to buffer containing the IOCTL specific params
            int			nInBufferSize,		// size of input buffer in bytes
            string		lpOutBuffer,	    // Pointer to buffer to be used for IOCTL results
            int			nOutBufferSize,	    // size of output buffer in bytes
            int		    lpBytesReturned,    // Pointer to variable to be filled with returned buffer size
            int			lpOverlapped  	    // Pointer to an OVERLAPPED structure
            );

        [DllImport("Coredll.dll", EntryPoint = "DeviceIoControl")]
        static extern int DeviceIoControl2(
           int hDevice,		    // Handle to device of interest to the IOCTL
           int dwIoControlCode,	// IOCTL code being processed. 
           string lpInBuffer,		    // Pointer to buffer containing the IOCTL specific params
           int nInBufferSize,		// size of input buffer in bytes
           string lpOutBuffer,	    // Pointer to buffer to be used for IOCTL results
           int nOutBufferSize,	    // size of output buffer in bytes
           ref int lpBytesReturned,    // Pointer to variable to be filled with returned buffer size
           int lpOverlapped  	    // Pointer to an OVERLAPPED structure
           );

        [DllImport("Coredll.dll")]
        static extern int CloseHandle(int hObject);        

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool KernelIoControl(
            [In] Int32 dwIoControlCode,     //IOCTL code being processed. 
            [In] IntPtr lpInBuf,            //Pointer to buffer containing the IOCTL specific params
            [In] Int32 nInBufSize,          //size of input buffer in bytes
            [In, Out] byte[] lpOutBuf,      //Pointer to buffer to be used for IOCTL results. 
            [In] Int32 nOutBufSize,         // size of output buffer in bytes.
            [Optional] ref Int32 lpBytesReturned); //Pointer to variable to be filled with returned buffer size

        //取得網卡實體MAC位址(根據遠端IP位址)
        [DllImport("Iphlpapi.dll")]
        static extern uint SendARP(uint DestIP, uint SrcIP, byte[] pMacAddr, ref uint PhyAddrLen);     

        private static int METHOD_BUFFERED = 0;
        private static int FILE_ANY_ACCESS = 0;
        private static int FILE_DEVICE_HAL = 0x00000101;
        /// <summary>
        /// Packs device type, access, function and method into one IOCTL code: (0x101 &lt;&lt; 16)
        /// | (0 &lt;&lt; 14) | (21 &lt;&lt; 2) | 0 = 0x01010054.
        /// </summary>
        private static int IOCTL_HAL_GET_DEVICEID = (FILE_DEVICE_HAL << 16) | (FILE_ANY_ACCESS << 14) | (21 << 2) | METHOD_BUFFERED;
        
        private string _adapterName = string.Empty;
        public NetworkClass(string adapterName)
        {
            _adapterName = adapterName;
        }

        /// <summary>
        /// CreateSubKey opens the Parms key, or creates it if it is missing, so a missing key gives
        /// an empty string rather than an exception.
        /// </summary>
        public string PhysicalAddress
        {
            get
            {
                // HKEY_LOCAL_MACHINE\Comm\EMP11_1\Parms

                RegistryKey item_key = Registry.LocalMachine.CreateSubKey(string.Format(@"Comm\{0}\Parms", _adapterName));
                
                var value = item_key.GetValue("MACAddress");
                if (value != null)
                {
                    // Only the first 12 characters are split into pairs, e.g. "384B7424B281"
                    // becomes "38:4B:74:24:B2:81". A shorter string does not match and is returned
                    // unchanged.
                    string s = value.ToString();
                    //384B7424B281
                    return Regex.Replace(s, "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})", "$1:$2:$3:$4:$5:$6");
                }
                else
                    return string.Empty;
            }
        }

        public string DhcpIpAddress
        {
            get
            {
                try
                {
                    var value = GetRegValue("DhcpIPAddress", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string DhcpSubnetMask
        {
            get
            {
                try
                {
                    var value = GetRegValue("DhcpSubnetMask", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string DhcpGateway
        {
            get
            {
                try
                {
                    var value = GetRegValue("DhcpDefaultGateway", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string DhcpDNS
        {
            get
            {
                try
                {
                    var value = GetRegValue("DhcpDNS", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string DhcpServer
        {
            get
            {
                try
                {
                    var value = GetRegValue("DhcpServer", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        /// <summary>
        /// Only an int (DWORD) value that is not 0 counts as enabled. A missing key (null) or a
        /// value of another type reads as false.
        /// </summary>
        public bool DpcpEnabled
        {
            get
            {
                var value = Registry.GetValue(string.Format(TcpIpRegPath, _adapterName), "EnableDHCP", 0);
                if (value != null)
                {
                    if (value.GetType() == typeof(int))
                    {
                        return (int)value != 0;
                    }
                }
                return false;
            }
        }

        public string IpAddress
        {
            get
            {
                try
                {
                    var value = GetRegValue("IpAddress", "0.0.0.0");                   
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string SubnetMask
        {
            get
            {
                try
                {
                    // SetSubnetMask writes this same value name, so a change to it must be made in
                    // both places.
                    var value = GetRegValue("Subnetmask", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        public string Gateway
        {
            get
            {
                try
                {
                    var value = GetRegValue("DefaultGateway", "0.0.0.0");                    
                    return value.ToString();
                }
                catch
                {
                    return "0.0.0.0";
                }
            }
        }

        /// <summary>
        /// Sends ARP for the first address in this host's own DNS entry. Returns an empty string
        /// when there is no address or SendARP fails.
        /// </summary>
        public static string GetMacAddressByDns()
        {
            uint DestIP = 0;
            string rst = string.Empty;
      

            IPAddress[] ips;             
            ips = Dns.GetHostEntry(Dns.GetHostName()).AddressList;            
            if (ips != null && ips.Length > 0)
            {
                var ipBytes = ips[0].GetAddressBytes();
                DestIP = (uint)(ipBytes[0] | (ipBytes[1] << 8) | (ipBytes[2] << 16) | (ipBytes[3] << 24));

                // 获取ip对应的MAC地址
                int RetValue;
                uint SrcIP = 0;       // local IP address 
                byte[] MacAddr = new byte[6];    //定义动态MAC数组.
                // In/out value: the buffer size going in, the length of the returned address
                // coming out.
                uint PhyAddrLen = 6;  // default to length of six bytes 
                //发送arp协议
                RetValue = (int)SendARP(DestIP, SrcIP, MacAddr, ref PhyAddrLen);

                if (RetValue == 0)
                {

                    rst = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", MacAddr[0], MacAddr[1], MacAddr[2], MacAddr[3], MacAddr[4], MacAddr[5]);
                }
            }

            return rst;
        }

        /// <summary>
        /// Order matters. The registry is saved first so the new values persist. The adapter is
        /// then rebound so it reloads them. The save runs even when the rebind fails.
        /// </summary>
        public bool Apply()
        {
            ISusi.SusiCoreRegistrySave();

            int hDevice = 0;            
            hDevice = CreateFile("NDS0:", 0, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, INVALID_HANDLE_VALUE);            

            if (hDevice == INVALID_HANDLE_VALUE)
            {
                return false;
            }            

            // The input size is the name in UTF-16 plus its terminating null, e.g. a 7-character
            // name gives 7 * 2 + 2 = 16 bytes. A return of 0 means failure.
            if (DeviceIoControl(hDevice, IOCTL_NDIS_REBIND_ADAPTER, _adapterName, (_adapterName.Length * 2 + 2), null, 0, 0, 0) == 0)
            {
                // The handle is closed on both the failure and the success path.
                CloseHandle(hDevice);
                return false;
            }

            CloseHandle(hDevice);

            return true;            
        }

        /// <summary>
        /// A null or empty value returns false without writing. Any other string is stored as
        /// given, and nothing changes on the adapter until Apply.
        /// </summary>
        public bool SetSubnetMask(string subnetMask)
        {
            if (string.IsNullOrEmpty(subnetMask))
                return false;

            return SetRegValue("Subnetmask", subnetMask);
        }

        public bool SetIpAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
                return false;

            return SetRegValue("IpAddress", ipAddress);
        }

        public bool SetDefaultGateway(string gateway)
        {
            if (string.IsNullOrEmpty(gateway))
                return false;

            return SetRegValue("DefaultGateway", gateway);
        }

        /// <summary>
        /// An int is stored as a DWORD 1 or 0, the type DpcpEnabled expects when it reads the value
        /// back.
        /// </summary>
        public bool SetDHCPEnabled(bool enabled)
        {
            try
            {
                Registry.SetValue(string.Format(TcpIpRegPath,_adapterName),"EnableDHCP", enabled ? 1 : 0);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Asks NDIS for its list of adapter names and returns only the first one. Returns an empty
        /// string if the device can't be opened or the call fails.
        /// </summary>
        public static string GetAdapterName()
        {
            string interfaceList = new string(' ', 255);
            int bytesReturned = 0;            

            //to use NDIS APIs for eVC to get the name of network interface.
                        
            int hDevice = CreateFile("NDS0:", 0, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, INVALID_HANDLE_VALUE);
            if (hDevice == INVALID_HANDLE_VALUE)
            {
                return string.Empty;
            }

            int result = DeviceIoControl2(hDevice, IOCTL_NDIS_GET_ADAPTER_NAMES, null, 0, interfaceList, 255, ref bytesReturned, 0);
            // Closed before the result is checked, so the handle is released on both paths.
            CloseHandle(hDevice);

            if (result == 0)
            {
                return string.Empty;
            }

            // Names in the returned list are null-separated, so the text up to the first null is
            // the first adapter.
            int ix = interfaceList.IndexOf('\0');
            var rst = interfaceList.Substring(0, ix);
            return rst;
        }           

        /// <summary>
        /// Returns defaultValue when the adapter name is empty, the value is missing, or the read
        /// throws. A multi-string value yields its first entry. An empty array throws inside the
        /// try and also falls back to the default.
        /// </summary>
        private object GetRegValue(string regItemName, object defaultValue)
        {
            if (!string.IsNullOrEmpty(_adapterName))
            {
                try
                {
                    var value = Registry.GetValue(string.Format(TcpIpRegPath, _adapterName), regItemName, defaultValue);
                    if (value != null)
                    {
                        if (value.GetType() == typeof(string))
                        {
                            return (string)value;
                        }
                        else if (value.GetType() == typeof(string[]))
                        {
                            return ((string[])value)[0];
                        }
                        else
                            return value.ToString();
                    }
                }
                catch (Exception)
                {
                    //no log
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Registry.SetValue creates the key if it is missing. Any exception becomes false.
        /// </summary>
        private bool SetRegValue(string regItemName, object value)
        {
            try
            {
                Registry.SetValue(string.Format(TcpIpRegPath,_adapterName), regItemName,value);
                return true;
            }
            catch (Exception)
            {
                //no log
                return false;
            }           
        }
    }
}
