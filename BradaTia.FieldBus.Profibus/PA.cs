/*
 * Manages one shared PA master: GetInstance returns a process-wide instance bound to a PADatalink
 * that reports replies and errors back to it. Scanning, configuring and connecting each build a
 * command, run it through DataLink.Send, and reduce the PAError to a count or a Boolean. The
 * detailed error reaches subscribers of ErrorReceived. ConnectToDevice succeeds only for an
 * address already in ConnectingDevices, so a scan has to come first. The UI methods read parameter
 * names through XPath from a device description XML, either the online device's or one looked up
 * by ident number.
 */
using BradaTia.FieldBus.Profibus.Commands;
using BradaTia.FieldBus.Profibus.Datalink;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Xml;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

namespace BradaTia.FieldBus.Profibus
{
    /// <summary>
    /// 定义使用标准FAC methods的PA设备实例。
    /// </summary>
    public class PA : IDisposable
    {
        /// <summary>
        /// Dispose resets this to null, and GetInstance replaces it when it is null or disposed.
        /// </summary>
        private static PA entity = null;

        #region 通用设备实现
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        ~PA()
        {
            this.Dispose(false);
        }
        private bool isDisposed = false;
        /// <summary>
        /// Disposes the link and every device in ConnectingDevices, then clears the static instance
        /// so the next GetInstance builds a new one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            if (disposing)
            {
                if (this.DataLink != null)
                {
                    this.DataLink.Dispose();
                    this.dataLink = null;
                }

                if (this.connectingDevices != null)
                {
                    foreach (KeyValuePair<Byte, Device> device in this.connectingDevices)
                    {
                        if (device.Value != null)
                            device.Value.Dispose();
                    }

                    this.connectingDevices.Clear();
                    this.connectingDevices = null;
                }

                entity = null;
            }

            isDisposed = true;
        }
        #endregion

        #region 构造

        /// <summary>
        /// 指定可使用此构造。
        /// </summary>
        private PA()
        {
        }

        #endregion

        #region 字段

        private PADatalink dataLink = null;
        /// <summary>
        /// Devices keyed by PA address, which ConnectToDevice looks up here.
        /// </summary>
        private Dictionary<Byte, Device> connectingDevices = new Dictionary<Byte, Device>(16);
        /// <summary>
        /// Reset at the start of each connect and set only by a successful ConnectToDevice.
        /// </summary>
        private Device onlineDevie = null;
        #endregion

        #region 属性

        /// <summary>
        /// 获取或私有设置数据链路层对象。
        /// </summary>
        public PADatalink DataLink
        {
            get { return this.dataLink; }
            // Each assignment wires the link back to this instance. The back-link lets Send
            // publish errors, and DataReceived routes matching replies to OnDataReceived.
            private set
            {
                this.dataLink = value;
                this.dataLink.PA = this;
                this.dataLink.DataReceived = new PADatalink.DataReceivedHandler(OnDataReceived);
            }
        }

        #endregion

        #region 通过数据链路层通讯

        /// <summary>
        /// 获取 <see cref="BradaTia.FieldBus.Profibus.PA" /> 设备的实例对象。
        /// </summary>
        /// <param name="datalink">
        /// 指定使用用户的的 <see cref="BradaTia.FieldBus.Profibus.Datalink.PADatalink" /> 。
        /// 如果值是<see langword="null"/> ，将使用默认的值。</param>
        /// <returns><see cref="BradaTia.FieldBus.Profibus.PA" /> 设备的实例对象。</returns>
        public static PA GetInstance(PADatalink datalink)
        {
            // The instance is reused, but its DataLink is replaced on every call. GetInstance()
            // binds a fresh default link each time, so a link passed earlier is no longer used.
            // The new link is not opened, and Initialize does that.
            if (entity == null || entity.isDisposed)
            {
                entity = new PA();
            }

            if (datalink == null)
                entity.DataLink = (PADatalink)Activator.CreateInstance(typeof(PADatalink));
            else
                entity.DataLink = datalink;
            return entity;
        }

        /// <summary>
        /// 获取 <see cref="BradaTia.FieldBus.Profibus.PA" /> 设备的实例对象。
        /// </summary>
        /// <returns><see cref="BradaTia.FieldBus.Profibus.PA" /> 设备的实例对象。</returns>
        public static PA GetInstance()
        {
            return GetInstance(null);
        }

        /// <summary>
        /// 将初始化 <see cref="BradaTia.FieldBus.Profibus.PA" /> 设备。
        /// </summary>
        public Boolean Initialize()
        {
            // Returns false when no link is bound or the port fails to open. An already open port
            // counts as success.
            if (this.DataLink == null)
                return false;

            if (!this.DataLink.Initialize())
                return false;

            return true;
        }

        /// <summary>
        /// Target of DataReceived: the command decodes the reply block itself, and its PAError
        /// becomes Send's result.
        /// </summary>
        private PAError OnDataReceived(PACommand paCommand, Byte[] resDatas, Int32 startIndex, Int32 length)
        {
            if (paCommand == null)
                return PAError.ArgumentNullError;

            return paCommand.Parse(resDatas, startIndex, length);
        }

        #endregion

        #region 设备配置

        /// <summary>
        /// 扫描可用的PA设备。
        /// </summary>
        /// <returns>扫描到的可用设备数。</returns>
        public Int32 SearchDevices()
        {
            // The dictionary is emptied before scanning, and the address-list command is built
            // with this instance. The count is read only after a successful Send. Any error yields
            // 0, with the detail published through ErrorReceived.
            this.connectingDevices.Clear();

            ConfigPACommand configPACommand = ConfigPACommand.GetInstanceForAddressList(this);
            // Allows six polls per attempt, while ConnectToDevice allows three.
            PAError error = this.DataLink.Send(configPACommand, 6);
            if (PAError.IsNullOrNoError(error))
                return this.connectingDevices.Count;
            else
                return 0;
        }

        /// <summary>
        /// 扫描指定地址区间可用的PA设备。
        /// </summary>
        /// <param name="start">起始地址。</param>
        /// <param name="end">结束地址。</param>
        /// <returns>扫描到的可用设备数。</returns>
        public Int32 SearchDevices(Byte start, Byte end)
        {
            this.connectingDevices.Clear();

            // Works like the full scan, with the address range start to end handed to the command.
            ConfigPACommand configPACommand = ConfigPACommand.GetInstanceForAddressList(this, start, end);
            PAError error = this.DataLink.Send(configPACommand, 6);
            if (PAError.IsNullOrNoError(error))
                return this.connectingDevices.Count;
            else
                return 0;
        }

        /// <summary>
        /// 配置一个指定的设备至默认地址。
        /// </summary>
        /// <param name="address">原地址。</param>
        /// <returns>
        /// 如果成功返回<see langword="true"/>，其它情况返回<see langword="false"/>。
        /// </returns>
        public Boolean ConfigDevice(Byte address)
        {
            // Any error collapses to false, and the PAError itself only reaches ErrorReceived
            // subscribers.
            ConfigPACommand configPACommand = ConfigPACommand.GetInstanceForConfigDevice(address, this);
            PAError error = this.DataLink.Send(configPACommand, 6);
            if (PAError.IsNullOrNoError(error))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 连接指定地址的PA设备以确定要使用的设备。
        /// </summary>
        /// <param name="address">在线的PA设备地址。</param>
        /// <returns>
        /// 如果成功返回<see langword="true"/>，其它情况返回<see langword="false"/>。
        /// </returns>
        public Boolean ConnectToDevice(Byte address)
        {
            // Cleared first, so a failed connect leaves no online device.
            this.onlineDevie = null;
            ConnectPACommand connectPACommand = ConnectPACommand.GetInstance(address);
            PAError error = this.dataLink.Send(connectPACommand, 3);
            if (PAError.IsNullOrNoError(error))
            {
                try
                {
                    // The address must come from an earlier scan. One missing from
                    // ConnectingDevices gives false even though the connect command succeeded.
                    this.onlineDevie = this.connectingDevices[address];
                    return true;
                }
                catch (KeyNotFoundException)
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 清除所有可用设备。
        /// </summary>
        public void ClearAllConnectedDevices()
        {
            // Neither disposes the devices nor resets OnlineDevice.
            if (connectingDevices.Count != 0)
            {
                this.connectingDevices.Clear();
            }
        }

        /// <summary>
        /// 获取可用设备集合。
        /// </summary>
        public Dictionary<Byte, Device> ConnectingDevices
        {
            // Returns the live dictionary, so changes made by callers alter the set
            // ConnectToDevice looks in.
            get { return this.connectingDevices; }
        }

        /// <summary>
        /// 获取连接的设备。
        /// </summary>
        public Device OnlineDevice
        {
            get { return this.onlineDevie; }
        }
        #endregion

        #region 设备事件

        /// <summary>
        /// PA的操作错误通知事件。
        /// </summary>
        public event EventHandler<PAErrorReceivedEventArgs> ErrorReceived;

        /// <summary>
        /// Called by PADatalink.Send for every error result.
        /// </summary>
        internal void ErrorPublished(PAErrorReceivedEventArgs e)
        {
            Raise(e, this, ref ErrorReceived);
        }

        /// <summary>
        /// 让所有接收者知道一些事件。
        /// </summary>
        /// <typeparam name="T">指定事件参数的类型。</typeparam>
        /// <param name="e">
        /// <see cref="System.EventArgs" /> 或其派生自该类的对象，
        /// 提供有关此事件的信息。
        /// </param>
        /// <param name="sender">
        /// 事件的源，即彰显事件发生。
        /// </param>
        /// <param name="eventDelegate">
        /// 定义 <see cref="System.EventHandler&lt;T&gt;"/> 事件处理程序的引用。
        /// </param>
        /// <remarks>
        /// 调用此方法将依次调用已注册的事件。
        /// </remarks>
        protected static void Raise<T>(T e, object sender, ref EventHandler<T> eventDelegate)
            where T : EventArgs
        {
            // The delegate is read once into a local, so handlers removed during the call do not
            // affect it. An exception from a handler is swallowed, and the handlers after it in
            // the invocation list are not called.
            EventHandler<T> temp = null;
            Object snapshot = eventDelegate;
            temp = (EventHandler<T>)Interlocked.Exchange(ref snapshot, temp);
            if (temp != null)
            {
                try
                {
                    temp(sender, e);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region UI

        /// <summary>
        /// Selects the Param nodes of the Process menu. The block path puts the block name in place
        /// of {0} as is, so a name with an apostrophe makes the expression invalid and the lookup
        /// returns null.
        /// </summary>
        private static readonly String ddUIProcessPath = "/DEVICE/UI/Node[@usage='Menu' and @label='Process']/Node[@usage='Param']";
        private static readonly String ddUIBlockRootPath = "/DEVICE/UI/Node[@usage='Menu' and @label='Setup']/Node[@usage='Menu' and @label='{0}']/Node[@usage='Param']";


        /// <summary>
        /// Returns null for a null document, an empty path, no matching nodes or an XPath
        /// exception. Otherwise it returns the non-empty name attributes in document order, which
        /// is an empty list when no node has one.
        /// </summary>
        private static List<String> GetUIDDParams(XmlDocument doc, String xPath)
        {
            if (doc == null || String.IsNullOrEmpty(xPath))
                return null;

            try
            {
                XmlNodeList nodes = doc.SelectNodes(xPath);
                if (nodes.Count == 0)
                    return null;

                List<String> result = new List<String>();
                foreach (XmlNode node in nodes)
                {
                    XmlAttribute attruibute = node.Attributes["name"];
                    if (attruibute != null && !String.IsNullOrEmpty(attruibute.Value))
                    {
                        result.Add(attruibute.Value);
                    }
                }

                return result;
            }
            catch { return null; }
        }

        /// <summary>
        /// 获取连接的设备 PROCESS 参数菜单。
        /// </summary>
        /// <returns>菜单名称集合。</returns>
        /// <remarks>
        /// 返回的集合可能为空，由调用者自行处理。
        /// </remarks>
        public List<String> GetDDUIProcessParams()
        {
            // Returns null when no device is connected or the connected device has no description.
            if (this.onlineDevie == null || this.onlineDevie.DeviceDescription == null)
                return null;

            return GetUIDDParams(this.onlineDevie.DeviceDescription, ddUIProcessPath);
        }

        /// <summary>
        /// 获取指定的设备 PROCESS 参数菜单。
        /// </summary>
        /// <param name="identNumber">设备的 IDENT_NUMBER 值。</param>
        /// <returns>菜单名称集合。</returns>
        /// <remarks>
        /// 返回的集合可能为空，由调用者自行处理。
        /// </remarks>
        public static List<String> GetDDUIProcessParams(ushort identNumber)
        {
            // A null document gives null through GetUIDDParams.
            XmlDocument doc = XmlDevice.GetXMLDeviceDescription(0, identNumber, 0);
            return GetUIDDParams(doc, ddUIProcessPath);
        }

        /// <summary>
        /// 获取连接的设备指定 BLOCK 菜单。
        /// </summary>
        /// <param name="blockName">指定块名称。</param>
        /// <returns>菜单名称集合。</returns>
        /// <remarks>
        /// 返回的集合可能为空，由调用者自行处理。
        /// </remarks>
        public List<String> GetDDUIBlockParams(String blockName)
        {
            if (this.onlineDevie == null || this.onlineDevie.DeviceDescription == null)
                return null;

            // For example, blockName "TB" selects the Param nodes under the Setup menu's TB
            // submenu.
            return GetUIDDParams(this.onlineDevie.DeviceDescription, string.Format(ddUIBlockRootPath, blockName));
        }

        /// <summary>
        /// 获取设备指定 BLOCK 参数菜单。
        /// </summary>
        /// <param name="identNumber">设备的 IDENT_NUMBER 值。</param>
        /// <param name="blockName">指定块名称。</param>
        /// <returns>菜单名称集合。</returns>
        /// <remarks>
        /// 返回的集合可能为空，由调用者自行处理。
        /// </remarks>
        public static List<String> GetDDUIBlockParams(ushort identNumber, String blockName)
        {
            XmlDocument doc = XmlDevice.GetXMLDeviceDescription(0, identNumber, 0);
            return GetUIDDParams(doc, string.Format(ddUIBlockRootPath, blockName));
        }

        #endregion
    }
}
