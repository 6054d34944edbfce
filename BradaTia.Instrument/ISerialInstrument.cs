/*
 * Wraps a serial port for talking to an instrument, either with text commands ended by Terminator
 * or with binary telegrams framed by a four-byte marker. Each exchange locks on the instance and,
 * except ReceiveTelegram, clears pending input and writes. It then repeats a PollingTime wait and
 * a read until a stop condition: a break string, a full frame length, or a set number of empty
 * polls in a row. Waiting goes through Sleep, which pumps UI messages on a UI thread. Telegram
 * replies become CDatagram objects, and error replies update ErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using BradaTia.Protocols.Cppi;
using System.Windows.Forms;

namespace BradaTia.Instrument
{
    public class ISerialInstrument : SerialPort
    {
        /// <summary>
        /// Set only by the telegram methods when a reply parses as an error. A later reply that is
        /// not an error leaves the last code in place.
        /// </summary>
        private int errorCode = 0;

        public int ErrorCode
        {
            get { return errorCode; }
            private set { errorCode = value; }
        }

        private byte _address = 1;

        /// <summary>
        /// 仪表通讯地址
        /// </summary>
        public byte Address
        {
            get { return _address; }
            set { _address = value; }
        }


        /// <summary>
        /// Appended to every text command. Binary sends do not use it.
        /// </summary>
        private string terminator = "\0";

        /// <summary>
        /// 字符串截至符
        /// </summary>
        public string Terminator
        {
            get { return terminator; }
            set { terminator = value; }
        }

        private string[] trimChars = new string[] { "\0", "\r", "\n" };


        public string[] TrimChars
        {
            get { return trimChars; }
            set { trimChars = value; }
        }

        /// <summary>
        /// Wait in milliseconds before each read. Sleep works in 20 ms steps, so 30 becomes about
        /// 40. Silence before giving up is roughly PollingTime times emptyOutCount, e.g. 20 ms x 3
        /// = 60 ms.
        /// </summary>
        private int polling = 20;

        /// <summary>
        /// 轮询时间
        /// </summary>
        public int PollingTime
        {
            get { return polling; }
            set { polling = value; }
        }

        /// <summary>
        /// Defaults to COM1 at 9600 baud, no parity, 8 data bits and one stop bit.
        /// </summary>
        public ISerialInstrument() : base("COM1", 9600, Parity.None, 8, StopBits.One) { }

        /// <summary>
        /// Unlike the parameterless constructor, this one uses odd parity at 9600 baud.
        /// </summary>
        public ISerialInstrument(string portName)
            : base(portName, 9600, Parity.Odd, 8, StopBits.One)
        { }

        public ISerialInstrument(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {

        }

        /// <summary>
        /// Hides SerialPort.Close rather than overriding it, so a caller holding a SerialPort
        /// reference gets the base method. Exceptions while closing are swallowed.
        /// </summary>
        public void Close()
        {
            try
            {
                if (this.IsOpen)
                    base.Close();
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the port is already open or opens now, and false if opening throws.
        /// Only an actual open attempt is logged. It also hides the base method, which returns
        /// void.
        /// </summary>
        public bool Open()
        {
            try
            {
                if (!IsOpen)
                {
                    LogHelper.WriteInfo(typeof(ISerialInstrument), "Open " + this.PortName);
                    base.Open();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits in 20 ms steps and pumps the Windows Forms message queue, so the UI stays
        /// responsive during an exchange. Any wait is rounded up to at least one 20 ms step, even
        /// for 0. Queued UI event handlers can run while a call is still inside its lock.
        /// Only a thread with a message loop pumps: on a polling thread DoEvents has no queue of
        /// its own, and under Mono it would read the UI thread's X events and crash.
        /// </summary>
        private void Sleep(int milliSeconds)
        {
            // Elapsed time uses wall-clock DateTime.Now, so a clock change during the wait
            // lengthens or shortens it.
            DateTime t1 = DateTime.Now;
            while (true)
            {
                Thread.Sleep(20);
                if (Application.MessageLoop)
                    Application.DoEvents();
                TimeSpan t2 = DateTime.Now - t1;
                if (t2.TotalMilliseconds >= milliSeconds)
                    break;
            }
        }

        /// <summary>
        /// Sends command plus Terminator and gathers text until the accumulated reply contains
        /// breakFlag or emptyOutCount polls in a row return nothing. Any data resets that count, so
        /// a steady trickle keeps the loop going. If the port is closed, it returns an empty
        /// string. Example with PollingTime 20 and emptyOutCount 5: the call gives up about 100 ms
        /// after the last data.
        /// </summary>
        public string SendCommand(string command, string breakFlag, int emptyOutCount)
        {
            lock (this)
            {
                string strReceive = string.Empty;

                if (!IsOpen)
                    return string.Empty;

                // Drops bytes left from earlier traffic so they are not taken as part of this
                // reply.
                DiscardInBuffer();
                Write(string.Format("{0}{1}", command, Terminator));

                int count = 0;
                while (true)
                {
                    Sleep(PollingTime);

                    string strRead = base.ReadExisting();

                    // 无数据
                    if (strRead == string.Empty)
                    {
                        // An emptyOutCount of 0 or 1 stops at the first empty poll.
                        if (++count >= emptyOutCount)
                            break;
                    }
                    else
                    {
                        // 重置无返回数据值
                        count = 0;
                        strReceive += strRead;
                    }
                    // 完整结束
                    if (strReceive.IndexOf(breakFlag) != -1)
                    {
                        // The search covers the whole accumulated text, so a flag split across two
                        // reads is still found. An empty breakFlag matches at once, which ends the
                        // call after the first poll.
                        break;
                    }
                }
                return strReceive;
            }
        }

        /// <summary>
        /// Same exchange without a break string. It always runs until emptyOutCount consecutive
        /// empty polls, so every call lasts at least that many poll waits after the last byte
        /// arrives.
        /// </summary>
        public string SendCommand(string command, int emptyOutCount)
        {
            lock (this)
            {
                string strReceive = string.Empty;

                if (!IsOpen)
                    return string.Empty;

                DiscardInBuffer();
                Write(string.Format("{0}{1}", command, Terminator));

                int count = 0;
                while (true)
                {
                    Sleep(PollingTime);

                    string strRead = base.ReadExisting();

                    // 无数据
                    if (strRead == string.Empty)
                    {
                        if (++count >= emptyOutCount)
                            break;
                    }
                    else
                    {
                        // 重置无返回数据值
                        count = 0;
                        strReceive += strRead;
                    }
                }
                return strReceive;
            }
        }

        /// <summary>
        /// Write only: input is not discarded and no reply is read, so any answer stays in the
        /// port's input buffer.
        /// </summary>
        public void SendCommand(string command)
        {
            lock (this)
            {
                if (!IsOpen)
                    return;

                Write(string.Format("{0}{1}", command, Terminator));
            }
        }

        public void SendCommand(byte[] bytes)
        {
            lock (this)
            {
                if (!IsOpen)
                    return;

                // Clears bytes still waiting to be sent, not received input. No reply is read.
                DiscardOutBuffer();
                base.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// The usual exchange: up to three empty polls before the reply counts as timed out.
        /// </summary>
        public CDatagram SendTelegram(CTelegram message)
        {
            return SendTelegram(message, 3);
        }

        /// <summary>
        /// Writes the telegram bytes and collects one reply frame. Bytes pass through a four-byte
        /// window until the marker AA BB CC DD appears, and the bytes before it are dropped. Once
        /// ten bytes are held, the 16-bit value at offset 8 plus 16 gives the full frame length,
        /// and reading stops as soon as the buffer reaches it. Example: a value of 4 there means a
        /// 20-byte frame. Bytes after the frame stay in the port buffer until the next
        /// DiscardInBuffer.
        /// </summary>
        public CDatagram SendTelegram(CTelegram message, uint emptyOutCount)
        {
            lock (this)
            {
                List<byte> responseBuffers = new List<byte>();

                if (!IsOpen)
                    return new CDatagram();

                DiscardInBuffer();
                base.Write(message.Telegram, 0, message.Telegram.Length);

                int count = 0;
                bool isIdentify = false;
                byte[] iBuf = new byte[4];
                // A value of -1 never equals a buffer count, so the length test cannot end the
                // loop before the header is read.
                int messageLength = -1;
                while (true)
                {
                    Sleep(PollingTime);

                    int length = BytesToRead;

                    if (length > 0)
                    {
                        // Reads at most the bytes counted at the start of this poll and stops
                        // early if the port buffer runs dry, so ReadByte is only called when a
                        // byte is available.
                        do
                        {
                            if (!isIdentify)
                            {
                                // Shifts the window left by one byte and reads the next byte into
                                // its last slot.
                                iBuf[0] = iBuf[1];
                                iBuf[1] = iBuf[2];
                                iBuf[2] = iBuf[3];
                                iBuf[3] = (byte)ReadByte();

                                length--;
                                if (iBuf[0] == 0xAA && iBuf[1] == 0xBB && iBuf[2] == 0xCC && iBuf[3] == 0xDD)
                                {
                                    // The marker bytes become the first four bytes of the frame,
                                    // so Count jumps from 0 to 4.
                                    responseBuffers.AddRange(iBuf);
                                    isIdentify = true;
                                }
                            }
                            else
                            {
                                responseBuffers.Add((byte)ReadByte());
                                length--;
                            }

                            // Bytes after the marker are added one at a time, so Count passes 10
                            // exactly once and the length is computed once.
                            if (responseBuffers.Count == 10)
                            {
                                messageLength = IBitConverter.ToInt16(responseBuffers.ToArray(), 8, false) + 16;
                            }
                            if (responseBuffers.Count == messageLength)
                            {
                                break;
                            }
                        }
                        while (length > 0 && BytesToRead > 0);
                        // Data arrived, so the run of empty polls starts over.
                        count = 0;
                    }
                    else
                    {
                        // 接收超时
                        if (++count >= emptyOutCount)
                            break;
                    }

                    // Repeats the inner loop's test, because that break leaves only the inner
                    // loop; a completed frame must also end the polling loop.
                    if (responseBuffers.Count == messageLength)
                    {
                        break;
                    }
                }

                // Built from whatever was collected, which may be empty or a partial frame after a
                // timeout.
                CDatagram cdata = new CDatagram(responseBuffers.ToArray());
                if (cdata.Response == CResponse.Error)
                {
                    ErrorCode = cdata.ErrorCode;
                }
                if (cdata.Response != CResponse.Unknow)
                {
                    // Any reply whose response is not Unknow is written through WriteError, not
                    // only Error replies. The entry holds the port and the sent and returned bytes
                    // in hex.
                    LogHelper.WriteError(typeof(ISerialInstrument), string.Format("{0};Send:{1};Return:{2}", PortName, BitConverter.ToString(message.Telegram), BitConverter.ToString(cdata.MetaData)));
                }
                return cdata;
            }
        }

        /// <summary>
        /// Same framing and timeout rules as the CTelegram overload, for a raw byte message that is
        /// sent as given.
        /// </summary>
        public CDatagram SendTelegram(byte[] message, uint emptyOutCount)
        {
            lock (this)
            {
                List<byte> responseBuffers = new List<byte>();

                if (!IsOpen)
                    return new CDatagram();

                DiscardInBuffer();
                base.Write(message, 0, message.Length);

                int count = 0;
                bool isIdentify = false;
                byte[] iBuf = new byte[4];
                int messageLength = -1;
                while (true)
                {
                    Sleep(PollingTime);

                    int length = BytesToRead;

                    if (length > 0)
                    {
                        do
                        {
                            if (!isIdentify)
                            {
                                iBuf[0] = iBuf[1];
                                iBuf[1] = iBuf[2];
                                iBuf[2] = iBuf[3];
                                iBuf[3] = (byte)ReadByte();

                                length--;
                                if (iBuf[0] == 0xAA && iBuf[1] == 0xBB && iBuf[2] == 0xCC && iBuf[3] == 0xDD)
                                {
                                    responseBuffers.AddRange(iBuf);
                                    isIdentify = true;
                                }
                            }
                            else
                            {
                                responseBuffers.Add((byte)ReadByte());
                                length--;
                            }

                            if (responseBuffers.Count == 10)
                            {
                                messageLength = IBitConverter.ToInt16(responseBuffers.ToArray(), 8, false) + 16;
                            }
                            if (responseBuffers.Count == messageLength)
                            {
                                break;
                            }
                        }
                        while (length > 0 && BytesToRead > 0);
                        count = 0;
                    }
                    else
                    {
                        // 接收超时
                        if (++count >= emptyOutCount)
                            break;
                    }

                    if (responseBuffers.Count == messageLength)
                    {
                        break;
                    }
                }

                CDatagram cdata = new CDatagram(responseBuffers.ToArray());
                if (cdata.Response == CResponse.Error)
                {
                    ErrorCode = cdata.ErrorCode;
                }
                if (cdata.Response != CResponse.Unknow)
                {
                    LogHelper.WriteError(typeof(ISerialInstrument), string.Format("{0};Send:{1};Return:{2}", PortName, BitConverter.ToString(message), BitConverter.ToString(cdata.MetaData)));
                }
                return cdata;
            }

        }

        /// <summary>
        /// Waits for a frame without sending anything and without DiscardInBuffer. Bytes already
        /// buffered, including leftovers after an earlier frame, are scanned for the marker first.
        /// If the port is closed, it returns an empty CDatagram.
        /// </summary>
        public CDatagram ReceiveTelegram(uint emptyOutCount)
        {
            lock (this)
            {

                List<byte> responseBuffers = new List<byte>();

                if (!IsOpen)
                    return new CDatagram();

                int count = 0;
                bool isIdentify = false;
                byte[] iBuf = new byte[4];
                int messageLength = -1;
                while (true)
                {
                    Sleep(PollingTime);

                    int length = BytesToRead;

                    if (length > 0)
                    {
                        do
                        {
                            if (!isIdentify)
                            {
                                iBuf[0] = iBuf[1];
                                iBuf[1] = iBuf[2];
                                iBuf[2] = iBuf[3];
                                iBuf[3] = (byte)ReadByte();

                                length--;
                                if (iBuf[0] == 0xAA && iBuf[1] == 0xBB && iBuf[2] == 0xCC && iBuf[3] == 0xDD)
                                {
                                    responseBuffers.AddRange(iBuf);
                                    isIdentify = true;
                                }
                            }
                            else
                            {
                                responseBuffers.Add((byte)ReadByte());
                                length--;
                            }

                            if (responseBuffers.Count == 10)
                            {
                                messageLength = IBitConverter.ToInt16(responseBuffers.ToArray(), 8, false) + 16;
                            }
                            if (responseBuffers.Count == messageLength)
                            {
                                break;
                            }
                        }
                        while (length > 0 && BytesToRead > 0);
                        count = 0;
                    }
                    else
                    {
                        // 接收超时
                        if (++count >= emptyOutCount)
                            break;
                    }

                    if (responseBuffers.Count == messageLength)
                    {
                        break;
                    }
                }
                CDatagram cdata = new CDatagram(responseBuffers.ToArray());
                if (cdata.Response == CResponse.Error)
                {
                    ErrorCode = cdata.ErrorCode;
                }
                if (cdata.Response != CResponse.Unknow)
                {
                    // Logs only the port and the received bytes, since nothing was sent.
                    LogHelper.WriteError(typeof(ISerialInstrument), string.Format("ReceiveTelegram:{0},{1}", PortName, BitConverter.ToString(cdata.MetaData)));
                }
                return cdata;
            }
        }
    }
}
