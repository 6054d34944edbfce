using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Device;
using BradaTia.Windows.Forms;

namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// The HART master, one for the program: its data link, the devices found by polling and the
    /// online device. Every reply the link receives comes back here and goes to the device it
    /// addresses.
    /// </summary>
    public class Hart : IDisposable
    {
        /// <summary>
        /// The polling addresses of a loop.
        /// </summary>
        public const byte POLLING_ADDRESS_MIN = 0;
        public const byte POLLING_ADDRESS_MAX = 15;

        /// <summary>
        /// GetInstance builds a new one once this is disposed.
        /// </summary>
        private static Hart entity = null;
        private static readonly object creating = new object();

        private HartDataLink dataLink = null;
        private List<HartUniversalDevice> devices = new List<HartUniversalDevice>();
        private HartUniversalDevice onlineDevice = null;
        /// <summary>
        /// Command 0 replies by the request they answer, until StartPolling takes them.
        /// </summary>
        private Dictionary<HartFrame, HartFrame> pollingReplies = new Dictionary<HartFrame, HartFrame>();
        private bool isDisposed = false;

        private Hart()
        {
        }

        /// <summary>
        /// The shared instance on dataLink; with null on the link it has when that is a T, else on
        /// a new T. Null when the link cannot be built.
        /// </summary>
        public static Hart GetInstance<T>(T dataLink) where T : HartDataLink, new()
        {
            lock (creating)
            {
                try
                {
                    if (entity == null || entity.isDisposed)
                        entity = new Hart();

                    if (dataLink != null)
                        entity.DataLink = dataLink;
                    else if (!(entity.DataLink is T))
                        entity.DataLink = new T();

                    return entity;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public HartDataLink DataLink
        {
            get { return this.dataLink; }
            // A link that is replaced is disposed.
            private set
            {
                if (this.dataLink != null && this.dataLink != value)
                    this.dataLink.Dispose();
                this.dataLink = value;
                this.dataLink.Hart = this;
            }
        }

        /// <summary>
        /// Opens the data link; false when there is none or it cannot be opened.
        /// </summary>
        public bool Initialize()
        {
            return this.dataLink != null && this.dataLink.Initialize();
        }

        /// <summary>
        /// The devices polling has found, one object for each device.
        /// </summary>
        public List<HartUniversalDevice> Devices
        {
            get { return this.devices; }
        }

        /// <summary>
        /// The device the user works with; its replies go to it before the listed devices.
        /// </summary>
        public HartUniversalDevice OnlineDevice
        {
            get { return this.onlineDevice; }
        }

        /// <summary>
        /// Set to stop a search between two polling addresses; the search itself asks it.
        /// </summary>
        public bool IsPollingAbort { get; set; }

        /// <summary>
        /// Forgets the devices polling has found; the online device stays online.
        /// </summary>
        public void ClearAllConnectedDevices()
        {
            lock (this.devices)
                this.devices.Clear();
        }

        /// <summary>
        /// StartPolling on loop channel 0.
        /// </summary>
        public HartUniversalDevice StartPolling(byte pollingAddress)
        {
            return StartPolling(0, pollingAddress);
        }

        /// <summary>
        /// Asks the device at pollingAddress (0..15) on a loop channel who it is (command 0, short
        /// frame) and adds it to Devices. A device already listed is given back, now with this
        /// channel and address, and so is the online device. Null when nothing answers.
        /// </summary>
        public HartUniversalDevice StartPolling(ushort channel, byte pollingAddress)
        {
            HartDataLink link = this.dataLink;
            if (link == null) return null;

            HartFrame request = new HartFrame(pollingAddress);
            HartError error = link.SendFrame(request, channel, 1, 18);

            HartFrame reply;
            lock (this.pollingReplies)
            {
                if (this.pollingReplies.TryGetValue(request, out reply))
                    this.pollingReplies.Remove(request);
            }
            if (!HartError.IsNullOrNoError(error) || reply == null) return null;

            UniqueIdentifier identifier = new UniqueIdentifier(reply.Data, pollingAddress);
            lock (this.devices)
            {
                HartUniversalDevice device = this.devices.Find(d => identifier.IsEqual(d.IdentifierInfo));
                // The online device gets the replies to its address, so it is the object for it.
                if (device == null && this.onlineDevice != null && identifier.IsEqual(this.onlineDevice.IdentifierInfo))
                {
                    device = this.onlineDevice;
                    this.devices.Add(device);
                }
                if (device == null)
                {
                    device = new HartUniversalDevice(this, identifier);
                    this.devices.Add(device);
                }
                else
                {
                    device.IdentifierInfo.Polling_Address = pollingAddress;
                }
                device.Channel = channel;
                return device;
            }
        }

        /// <summary>
        /// Makes the device found at pollingAddress online with its device description,
        /// Devices\HART\{manufacturer id:X4}\{expanded device type:X4}.xml in the program's
        /// folder. Null when no device was found there or it has no description.
        /// </summary>
        public HartUniversalDevice ConnectToDeviceDescription(byte pollingAddress)
        {
            HartUniversalDevice device = FindPolledDevice(pollingAddress);
            if (device == null) return null;

            UniqueIdentifier id = device.IdentifierInfo;
            return ConnectTo(device, string.Format(@"{0:X4}\{1:X4}.xml", id.Manufacture_Id, id.Device_Type));
        }

        /// <summary>
        /// The same with the generic description Devices\HART\Default.xml.
        /// </summary>
        public HartUniversalDevice ConnectToDefaultDeviceDescription(byte pollingAddress)
        {
            HartUniversalDevice device = FindPolledDevice(pollingAddress);
            return device == null ? null : ConnectTo(device, "Default.xml");
        }

        /// <summary>
        /// Makes the device online again, in Devices in place of the object polling made for it.
        /// </summary>
        public HartUniversalDevice ConnectToDevice(HartUniversalDevice device)
        {
            lock (this.devices)
            {
                int index = this.devices.FindIndex(d => device.IdentifierInfo.IsEqual(d.IdentifierInfo));
                if (index >= 0)
                    this.devices[index] = device;
            }
            this.onlineDevice = device;
            return device;
        }

        private HartUniversalDevice FindPolledDevice(byte pollingAddress)
        {
            lock (this.devices)
                return this.devices.Find(d => d.IdentifierInfo.Polling_Address == pollingAddress);
        }

        /// <summary>
        /// The description's root names in its class attribute the device class (a driver
        /// VDD_*, HartCommonDevice, ...); the new object takes over what the polled one read.
        /// </summary>
        private HartUniversalDevice ConnectTo(HartUniversalDevice device, string file)
        {
            XmlDocument description = new XmlDocument();
            try
            {
                string path = string.Format(@"{0}\Devices\HART\{1}", ApplicationEx.StartupPath, file);
                if (!File.Exists(path)) return null;
                description.Load(path);

                Type type = typeof(HartCommonDevice);
                string className = description.DocumentElement.GetAttribute("class");
                if (!string.IsNullOrEmpty(className))
                    type = typeof(Hart).Assembly.GetType(className, true);

                HartUniversalDevice connected = (HartUniversalDevice)Activator.CreateInstance(type, this, device.IdentifierInfo);
                connected.MemberwiseCopy(device);
                connected.DeviceDescription = description;
                return ConnectToDevice(connected);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A reply the data link has parsed. The command 0 reply of a short frame is kept for
        /// StartPolling; a long-frame reply goes to the device with its unique address.
        /// </summary>
        internal HartError DispatchFrame(HartFrame rcvFrame, HartFrame sentFrame)
        {
            if (sentFrame.Address.Length == 1)
            {
                if (rcvFrame.IsCommStatus)
                    return new HartCommunicationError(rcvFrame.Command, (byte)(rcvFrame.Status[0] & 0x7F));
                if (rcvFrame.ResponseCode != 0)
                    return new HartCommandError(rcvFrame.Command, rcvFrame.ResponseCode);
                if (rcvFrame.Data == null || rcvFrame.Data.Length < 12)
                    return HartError.CommandParseError(rcvFrame.Command);

                lock (this.pollingReplies)
                    this.pollingReplies[sentFrame] = rcvFrame;
                return HartError.NoError;
            }

            HartUniversalDevice device = FindDevice(rcvFrame.Address);
            if (device == null)
                return HartError.UnexpectedDeviceError(rcvFrame.Command);

            return device.DispatchCommandData(rcvFrame);
        }

        private HartUniversalDevice FindDevice(byte[] address)
        {
            HartUniversalDevice online = this.onlineDevice;
            if (IsAddressOf(online, address)) return online;

            lock (this.devices)
                return this.devices.Find(d => IsAddressOf(d, address));
        }

        /// <summary>
        /// The master and burst bits of the received address are not compared.
        /// </summary>
        private static bool IsAddressOf(HartUniversalDevice device, byte[] address)
        {
            if (device == null || device.IdentifierInfo == null) return false;

            byte[] unique = device.IdentifierInfo.UniqueAddress;
            return (address[0] & 0x3F) == unique[0] && address[1] == unique[1]
                && address[2] == unique[2] && address[3] == unique[3] && address[4] == unique[4];
        }

        /// <summary>
        /// Errors of the devices that never reach the data link.
        /// </summary>
        public event EventHandler<HartErrorReceivedEventArgs> ErrorReceived;

        internal void ErrorPublished(HartErrorReceivedEventArgs e)
        {
            EventHandler<HartErrorReceivedEventArgs> handler = ErrorReceived;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// IEEE-754 single, most significant byte first as HART sends it.
        /// </summary>
        public static float BytesToFloat(byte[] data, int index)
        {
            return DataConverter.ToSingle(data, index);
        }

        public static byte[] FloatToBytes(float value)
        {
            return DataConverter.GetBytes(value);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the link and every device.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed) return;

            if (disposing)
            {
                if (this.dataLink != null)
                {
                    this.dataLink.Dispose();
                    this.dataLink = null;
                }

                lock (this.devices)
                {
                    foreach (HartUniversalDevice device in this.devices)
                        device.Dispose();
                    this.devices.Clear();
                }

                if (this.onlineDevice != null)
                {
                    this.onlineDevice.Dispose();
                    this.onlineDevice = null;
                }
            }

            this.isDisposed = true;
        }
    }
}
