/*
 * Sends one PA command to the device at Address and collects the answer by polling. Send writes
 * the request telegram. Once the link acknowledges it from this address, Send polls with 0x0A04
 * telegrams until a reply carries the command's code, a refusal arrives, or the polls run out. The
 * whole exchange is repeated up to three times. A matching reply goes to DataReceived, whose
 * result becomes Send's result, and any error is published through the PA given by the PA
 * property. Initialize has to open the link first, or Send returns DatalinkNotReadyError.
 */
using BradaTia.BaseBus;
using BradaTia.FieldBus.Profibus.Commands;
using BradaTia.Instrument;
using BradaTia.Protocols.Cppi;
using System;
using System.IO.Ports;

namespace BradaTia.FieldBus.Profibus.Datalink
{
    /// <summary>
    /// 定义PA设备的数据链路层。
    /// </summary>
    public class PADatalink : IDisposable
    {
        /// <summary>
        /// PA设备收到数据时的通知委托。
        /// </summary>
        /// <param name="paCommand">初始化的PA设备指令。</param>
        /// <param name="resDatas">收到的数据。</param>
        /// <param name="length">数据的长度。</param>
        /// <returns>PA错误。</returns>
        internal delegate PAError DataReceivedHandler(PACommand paCommand, Byte[] resDatas, int startIndex, int length);

        /// <summary>
        /// Called only for a poll reply whose code equals the command's function code, and its
        /// return value becomes Send's result. When it is null, such a reply still ends the
        /// exchange and Send returns NoError.
        /// </summary>
        internal DataReceivedHandler DataReceived = null;

        /// <summary>
        /// Write-only back-link filled by PA's DataLink setter. Send calls its ErrorPublished for
        /// every error result.
        /// </summary>
        internal PA PA
        {
            set
            {
                this._PA = value;
            }
        }

        #region 通用设备实现
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        ~PADatalink()
        {
            this.Dispose(false);
        }

        private PA _PA = null;
        private bool isDisposed = false;
        /// <summary>
        /// References are dropped only when called from Dispose(), and the instrument is not closed
        /// here. Later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            if (disposing)
            {
                this._PA = null;
                this.dLinkStub = null;
                this.DataReceived = null;
            }

            isDisposed = true;
        }

        #endregion

        #region 构造

        private ISerialInstrument dLinkStub = null;
        /// <summary>
        /// 初始化 <see cref="BradaTia.FieldBus.Profibus.Datalink.PADatalink" /> 类的新实例。
        /// </summary>
        /// <param name="instrument"><see cref="BradaTia.Instrument.ISerialInstrument"/> 类的实例。</param>
        /// <param name="address">PA设备地址。</param>
        public PADatalink(ISerialInstrument instrument, Byte address)
        {
            // A null instrument falls back to the shared IBaseBus.IBaseEntity.
            this.dLinkStub = instrument;
            if (dLinkStub == null)
                this.dLinkStub = IBaseBus.IBaseEntity;
            this.address = address;
        }

        /// <summary>
        /// 初始化 <see cref="BradaTia.FieldBus.Profibus.Datalink.PADatalink" /> 类的新实例。
        /// </summary>
        public PADatalink()
        {
            // Address keeps its field default 0x03. PA.GetInstance creates links through this
            // constructor when none is supplied.
            this.dLinkStub = IBaseBus.IBaseEntity;
        }

        /// <summary>
        /// 获取 <see cref="BradaTia.Instrument.ISerialInstrument"/> 类的实例
        /// 。
        /// </summary>
        public ISerialInstrument DLinkStub
        { get { return this.dLinkStub; } }
        #endregion

        #region 常规属性

        private Byte address = 0x03;
        /// <summary>
        /// 获取或设置PA通讯地址。
        /// </summary>
        public Byte Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        #endregion

        #region 字段

        /// <summary>
        /// Send takes this lock first and then BaseBus.FieldBus.Entity.
        /// </summary>
        private Object synObject = new Object();

        #endregion

        #region 方法
        /// <summary>
        /// The cast requires the instrument to be a SerialPort. Only a closed port is opened, and
        /// an already open port counts as success.
        /// </summary>
        private Boolean Open()
        {
            if (!((SerialPort)this.dLinkStub).IsOpen)
                return this.dLinkStub.Open();

            return true;
        }

        private void Close()
        {
            this.dLinkStub.Close();
        }

        /// <summary>
        /// 将初始化此<see cref="BradaTia.FieldBus.Profibus.Datalink.PADatalink"/>类。
        /// </summary>
        public Boolean Initialize()
        {
            return this.Open();
        }

        /// <summary>
        /// emptyCount is the number of 0x0A04 polls per attempt. For example, with emptyCount 6,
        /// each attempt sleeps 200 ms plus up to 6 × 300 ms, so up to 2 s per attempt and 6 s over
        /// three attempts, all while both locks are held.
        /// </summary>
        internal PAError Send(PACommand paCommand, Int32 emptyCount)
        {
            // Allows one exchange at a time, so the send and poll telegrams of two callers cannot
            // interleave on the link, nor with the exchanges of the other users of the chassis
            // (multimeter, HART modem).
            lock (synObject)
            lock (BaseBus.FieldBus.Entity)
            {
                if (paCommand == null)
                    return PAError.ArgumentNullError;

                // The port is not opened here. This failure and the null-command one return
                // without publishing an error.
                if (this.dLinkStub == null || !((SerialPort)this.dLinkStub).IsOpen)
                    return PAError.DatalinkNotReadyError;

                PAError paError = PAError.NoError;
                Boolean isResponsed = false;

                Int32 count = 0;
                Int32 retrys = 3;
                // The failing test also increments count, so three unanswered attempts leave it at
                // 4, while a break leaves it at 1 to 3. The check after the loop relies on this.
                while (count++ < retrys)
                {
                    //发送数据链路层‘请求/响应’指令
                    CDatagram sendDatagram = this.dLinkStub.SendTelegram(
                        new CTelegram(
                            this.Address,
                            paCommand.FunCode,
                            paCommand.ReqData
                            ),
                        2
                        );

                    //数据链路层‘确认’
                    if (sendDatagram.Response == CResponse.OK && sendDatagram.Address == this.Address)
                    {
                        // Polling starts only after the request is acknowledged from this address;
                        // otherwise the next attempt follows at once.
                        System.Threading.Thread.Sleep(200);
                        Byte cnt = 0;
                        while (cnt++ < emptyCount)
                        {
                            System.Threading.Thread.Sleep(300);
                            CDatagram resDatagram = this.DLinkStub.SendTelegram(
                                new CTelegram(this.Address, 0x0A04, null),
                                3);

                            // Replies from another address, or with a response other than OK or
                            // EXED, are ignored but still use up a poll.
                            if (resDatagram.Address == this.Address)
                            {
                                if (resDatagram.Response == CResponse.OK)
                                {
                                    if (resDatagram.Code == paCommand.FunCode)
                                    {
                                        if (this.DataReceived != null)
                                            paError = this.DataReceived(paCommand, resDatagram.Block, 0, resDatagram.Block.Length);
                                        isResponsed = true;
                                        break;
                                    }
                                    else if (resDatagram.Code == 0x0A04 && resDatagram.DataLength > 0)
                                    {
                                        // In a 0x0A04 reply, first byte 0x01 keeps polling. 0x00
                                        // ends this attempt, so the request is sent again. Any
                                        // other value, or none, also keeps polling.
                                        if (resDatagram.Block[0] == 0x01)
                                            continue;
                                        else if (resDatagram.Block[0] == 0x00)
                                            break;
                                    }
                                }
                                else if (resDatagram.Response == CResponse.EXED)
                                {
                                    // A refusal with the command's code carries a four-byte
                                    // big-endian error word. The bytes are reversed because
                                    // BitConverter reads in machine order, so on a little-endian
                                    // machine block 12 34 56 78 gives 0x12345678. Any other EXED
                                    // reply becomes UnDefinedError.
                                    if (resDatagram.Code == paCommand.FunCode && resDatagram.Block.Length == 4)
                                    {
                                        Byte[] reverseArray = new byte[] 
                                        { 
                                            resDatagram.Block[3], 
                                            resDatagram.Block[2],
                                            resDatagram.Block[1],
                                            resDatagram.Block[0]
                                        };
                                        paError = new PAResponseError(
                                            BitConverter.ToUInt32(
                                                reverseArray,
                                                0
                                            )
                                        );
                                    }
                                    else paError = PAError.UnDefinedError;

                                    // Every EXED reply from this address ends the exchange, even
                                    // one with a different code, so no further attempt follows.
                                    isResponsed = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (isResponsed)
                        break;
                }

                // count exceeds three only when all attempts ended without a matching reply or
                // refusal, and NoError is then replaced.
                if (count > retrys)
                    paError = PAError.NoResponseError;

                // Any error is raised as ErrorReceived on the PA before being returned, whether it
                // came from DataReceived or from a refusal.
                if (!PAError.IsNullOrNoError(paError))
                {
                    PAErrorReceivedEventArgs e = new PAErrorReceivedEventArgs(paError);
                    this._PA.ErrorPublished(e);
                }

                return paError;
            }
        }
        #endregion
    }
}
