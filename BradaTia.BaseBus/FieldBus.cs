/*
 * Talks to one device over a shared serial link: every request goes through the static IBaseEntity
 * serial instrument, and each successful send is followed by a second, fixed 0x0A04 telegram whose
 * reply is what callers get back. The getters and setters for serial number, tag, manufacture date
 * and versions build telegrams with fixed function codes on top of that two-step exchange. They
 * read or write the reply's Block as ASCII text or raw bytes. Only one FieldBus is created,
 * through Entity, so its Address and its cached serial number and versions are shared by all
 * callers. Two static helpers work offline: they pull the data bytes out of a colon-separated hex
 * file and search the decoded text for a version string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using BradaTia.Protocols.Cppi;
using BradaTia.Instrument.Ware;

namespace BradaTia.BaseBus
{
    /// <summary>
    /// 现场总线类
    /// </summary>
    public class FieldBus : IBaseBus
    {
        /////////////////////////////
        // private member //
        /////////////////////////////
        #region private member
        static FieldBus _entity = null;
        /// <summary>
        /// 目标设备地址
        /// </summary>
        private byte _address = 3;
        ///前级机箱固件版本
        private BradaTia.Instrument.Ware.IVersion fwVersion = null;
        /// 前级机箱硬件版本
        private BradaTia.Instrument.Ware.IVersion hwVersion = null;
        /// 前级序列号
        private string sn = null;
        #endregion
        /////////////////////////////
        // static property //
        /////////////////////////////
        #region static property
        /// <summary>
        /// 仪表静态对象
        /// </summary>
        public static FieldBus Entity
        {
            get
            {
                // Created on first read; later reads return the same instance, so an Address set
                // once applies to every caller.
                if (FieldBus._entity == null)
                {
                    FieldBus._entity = new FieldBus();
                }

                return FieldBus._entity;
            }
        }
        #endregion
        /////////////////////////////
        // public property //
        /////////////////////////////
        #region public property
        /// <summary>
        /// 目标设备地址
        /// </summary>
        public byte Address
        {
            get { return _address; }
            // The funCode overload uses this as the target of both the request and the follow-up
            // telegram; the other two overloads use it only for the follow-up. Set it before
            // sending.
            set { _address = value; }
        }

        /// <summary>
        /// 前级机箱固件版本
        /// </summary>
        public IVersion FwVersion
        {
            // GetFirmwareVersion assigns a new IVersion even when the query fails, so after the
            // first read the field is non-null and the device is not asked again; a failed read
            // leaves the default IVersion cached.
            get { if (fwVersion == null) GetFirmwareVersion(out fwVersion); return fwVersion; }
        }

        /// <summary>
        /// 前级机箱硬件版本
        /// </summary>
        public IVersion HwVersion
        {
            // Same caching as FwVersion, using function code 8 instead of 6.
            get { if (hwVersion == null) GetHardwareVersion(out hwVersion); return hwVersion; }
        }

        /// <summary>
        /// 前级序列号
        /// </summary>
        public string SN
        {
            // Unlike the versions, a failed query leaves an empty string, which IsNullOrEmpty
            // treats as missing, so the device is asked again on the next read.
            get { if (string.IsNullOrEmpty(sn)) GetSerialNumber(out sn); return sn; }
        }
        #endregion


        /////////////////////////////
        // constructor function //
        /////////////////////////////
        #region construct function
        /// <summary>
        /// 为不引起误操作 强制使用该单件模式
        /// </summary>
        private FieldBus()
        {

        }
        #endregion
        /////////////////////////////
        // public function //
        /////////////////////////////
        #region public function
        /// <summary>
        /// 代理IBaseBus的SendTelegram函数
        /// </summary>
        /// <param name="funCode">应用层功能码</param>
        /// <param name="data">应用层不包含功能码的数据</param>
        /// <param name="emptyOutCount">清空发送缓冲区数据的字节数 当发送数据时首先清空显示缓冲区中对应个数的数据 设置该变量为 0 时为不清空缓冲区</param>
        /// <returns></returns>
        public CDatagram SendTelegram(ushort funCode, byte[] data, uint emptyOutCount)
        {
            // First step: send the request built from Address, funCode and data, after clearing
            // emptyOutCount bytes.
            CDatagram rspnse = IBaseEntity.SendTelegram(new CTelegram(Address, funCode, data), emptyOutCount);
            if (rspnse.Response == CResponse.OK)
            {
                // 发送成功后查询 ACK 报文
                rspnse = IBaseEntity.SendTelegram(new CTelegram(Address, (ushort)0x0A04, null), 3);
                // The follow-up reply counts only if it is OK and its Code echoes funCode. For
                // example, a GetTag call (code 10) whose follow-up reply carries any other code
                // falls through to the failure datagram.
                if (rspnse.Response == CResponse.OK && rspnse.Code == funCode)
                {
                    return rspnse;
                }
            }

            // Failure in either step yields a datagram built from null; callers in this class test
            // only Response == CResponse.OK.
            return new CDatagram(null);
        }

        /// <summary>
        /// 代理IBaseBus的SendTelegram函数
        /// </summary>
        /// <param name="message">Telegram实例</param>
        /// <param name="emptyOutCount">清空发送缓冲区数据的字节数 当发送数据时首先清空显示缓冲区中对应个数的数据 设置该变量为 0 时为不清空缓冲区</param>
        /// <returns></returns>
        public CDatagram SendTelegram(CTelegram message, uint emptyOutCount)
        {
            CDatagram rspnse = IBaseEntity.SendTelegram(message, emptyOutCount);
            if (rspnse.Response == CResponse.OK)
            {
                // 发送成功后查询 ACK 报文
                rspnse = IBaseEntity.SendTelegram(new CTelegram(Address, (ushort)0x0A04, null), 3);
                // Unlike the funCode overload, the follow-up reply's Code is not compared with the
                // sent telegram.
                if (rspnse.Response == CResponse.OK)
                {
                    return rspnse;
                }
            }

            return new CDatagram(null);
        }

        /// <summary>
        /// 代理IBaseBus的SendTelegram函数
        /// </summary>
        /// <param name="bytes">此次所发送的所有数据</param>
        /// <param name="emptyOutCount">清空发送缓冲区数据的字节数 当发送数据时首先清空显示缓冲区中对应个数的数据 设置该变量为 0 时为不清空缓冲区</param>
        /// <returns></returns>
        public CDatagram SendTelegram(byte[] bytes, uint emptyOutCount)
        {
            // The raw bytes go out as they are, so Address appears only in the follow-up telegram.
            CDatagram rspnse = IBaseEntity.SendTelegram(bytes, emptyOutCount);
            if (rspnse.Response == CResponse.OK)
            {
                // 发送成功后查询 ACK 报文
                rspnse = IBaseEntity.SendTelegram(new CTelegram(Address, (ushort)0x0A04, null), 3);
                if (rspnse.Response == CResponse.OK)
                {
                    return rspnse;
                }
            }

            return new CDatagram(null);
        }

        /// <summary>
        /// 获取机箱序列号
        /// </summary>
        /// <param name="value">序列号</param>
        /// <returns>成功返回True</returns>
        public bool GetSerialNumber(out string value)
        {
            value = string.Empty;
            // Function code 4 with no data, clearing 3 bytes; the whole reply Block is read as the
            // ASCII serial number.
            CDatagram rspnse = this.SendTelegram((ushort)4, null, 3);
            if (rspnse.Response == CResponse.OK)
            {
                value = Encoding.ASCII.GetString(rspnse.Block, 0, rspnse.Block.Length);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置机箱序列号
        /// </summary>
        /// <param name="value">序列号</param>
        /// <returns>成功返回True</returns>
        public bool SetSerialNumber(string value)
        {
            byte[] data = Encoding.ASCII.GetBytes(value);
            CDatagram rspnse = this.SendTelegram((ushort)5, data, 3);
            if (rspnse.Response == CResponse.OK)
            {
                // Refresh the cached value so SN returns the new number without another query.
                sn = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取机箱标记信息
        /// </summary>
        /// <param name="value">机箱标记信息</param>
        /// <returns>成功返回True</returns>
        public bool GetTag(out string value)
        {
            value = string.Empty;
            CDatagram rspnse = this.SendTelegram((ushort)10, null, 3);
            if (rspnse.Response == CResponse.OK)
            {
                value = Encoding.ASCII.GetString(rspnse.Block, 0, rspnse.Block.Length);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置机箱标记信息
        /// </summary>
        /// <param name="value">机箱标记信息</param>
        /// <returns>成功返回True</returns>
        public bool SetTag(string value)
        {
            byte[] data = Encoding.ASCII.GetBytes(value);
            // Unlike SetSerialNumber, nothing is cached for the tag; GetTag always asks the
            // device.
            CDatagram rspnse = this.SendTelegram((ushort)11, data, 3);
            if (rspnse.Response == CResponse.OK)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 获取机箱出厂日期
        /// </summary>
        /// <param name="date">机箱出厂日期</param>
        /// <returns>成功返回True</returns>
        public bool GetMFRDate(out DateTime date)
        {
            date = default(DateTime);
            CDatagram rspnse = this.SendTelegram((ushort)14, null, 3);
            if (rspnse.Response == CResponse.OK)
            {
                // Block holds the year's high byte, the year's low byte, then month and day. For
                // example, {0x07, 0xD0, 6, 15} gives (7 << 8) | 208 = 2000, month 6, day 15.
                date = new DateTime((rspnse.Block[0] << 8) | rspnse.Block[1], rspnse.Block[2], rspnse.Block[3]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置机箱出厂日期
        /// </summary>
        /// <param name="date">机箱出厂日期</param>
        /// <returns>成功返回True</returns>
        public bool SetMFRDate(DateTime date)
        {
            // Mirrors GetMFRDate's layout: the year is split big-endian into two bytes, followed
            // by month and day as one byte each.
            byte[] data = new byte[] { (byte)(date.Year >> 8), (byte)date.Year, (byte)date.Month, (byte)date.Day };
            CDatagram rspnse = this.SendTelegram((ushort)15, data, 3);
            if (rspnse.Response == CResponse.OK)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 获取目标设备固件版本
        /// </summary>
        /// <returns>成功时确认信息带设备固件版本</returns>
        public bool GetFirmwareVersion(out IVersion v)
        {
            v = new IVersion();
            // Code 6 asks for firmware and GetHardwareVersion uses code 8; both parse the ASCII
            // reply through the IVersion string constructor.
            CDatagram rspnse = this.SendTelegram((ushort)6, null, 3);
            if (rspnse.Response == CResponse.OK)
            {
                string str = Encoding.ASCII.GetString(rspnse.Block, 0, rspnse.Block.Length);
                v = new IVersion(str);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取目标设备硬件版本
        /// </summary>
        /// <returns>成功时确认信息带设备硬件版本</returns>
        public bool GetHardwareVersion(out IVersion v)
        {
            v = new IVersion();
            CDatagram rspnse = this.SendTelegram((ushort)8, null, 3);
            if (rspnse.Response == CResponse.OK)
            {
                string str = Encoding.ASCII.GetString(rspnse.Block, 0, rspnse.Block.Length);
                v = new IVersion(str);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取本地固件版本信息
        /// </summary>
        /// <param name="fileName">文件完整路径</param>
        /// <returns>固件版本信息</returns>
        public static IVersion GetLocalFirmwareVersion(string fileName)
        {
            //读取文件数据
            StreamReader sr = File.OpenText(fileName);
            // Only CRLF pairs are removed, so all records join into one string before it is split
            // on ':'.
            string line = sr.ReadToEnd().Replace("\r\n",string.Empty);
            sr.Close();

            string[] lines = line.Split(':');
            List<byte> lstBytes = new List<byte>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Segments of 10 characters or fewer carry no data bytes and are skipped, as is
                // the empty segment before the first ':'.
                if (lines[i].Length > 10)
                {
                    // The first 8 hex characters and the last 2 of each segment are skipped. For
                    // example, the 12-character segment "0100000011FF" runs only j = 8, giving
                    // byte 0x11, while an 18-character segment yields the four bytes at j = 8, 10,
                    // 12 and 14.
                    for (int j = 8; j < lines[i].Length - 2; j += 2)
                    {
                        // Convert.ToByte throws FormatException on a pair that is not hex, so a
                        // malformed file ends the method with an exception.
                        lstBytes.Add(Convert.ToByte(lines[i].Substring(j, 2), 16));
                    }
                }
            }

            IVersion ver = new IVersion();
            string str1 = Encoding.ASCII.GetString(lstBytes.ToArray(), 0, lstBytes.Count);
            Regex regex1 = new Regex(@"(?<1>FBM V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            Match mth1 = regex1.Match(str1);
            if (mth1.Success)
            {
                // Only the captured group is kept, without the trailing character the pattern
                // needed; with no match, ver keeps its default Text.
                ver.Text = mth1.Groups[1].Value;
            }

            return ver;
        }

        /// <summary>
        /// 获取本地硬件版本信息
        /// </summary>
        /// <param name="fileName">文件完整路径</param>
        /// <returns>硬件版本信息</returns>
        public static IVersion GetLocalHardwareVersion(string fileName)
        {
            //读取文件数据
            StreamReader sr = File.OpenText(fileName);
            // The file is read and decoded exactly as in GetLocalFirmwareVersion; only the pattern
            // below differs.
            string line = sr.ReadToEnd().Replace("\r\n", string.Empty);
            sr.Close();

            //提取出固件数据
            string[] lines = line.Split(':');
            List<byte> lstBytes = new List<byte>();
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Length > 10)
                {
                    for (int j = 8; j < lines[i].Length - 2; j += 2)
                    {
                        lstBytes.Add(Convert.ToByte(lines[i].Substring(j, 2), 16));
                    }
                }
            }

            IVersion ver = new IVersion();
            string str1 = Encoding.ASCII.GetString(lstBytes.ToArray(), 0, lstBytes.Count);
            Regex regex1 = new Regex(@"FBM V\d{2}.\d{2}.\d{2}.\d{2}");
            Match mth1 = regex1.Match(str1);
            if (mth1.Success)
            {
                // The whole match is kept because the pattern has no group; with no match, the
                // default IVersion is returned.
                ver.Text = mth1.Value;
            }

            return ver;
        }

        #endregion


    }
}
