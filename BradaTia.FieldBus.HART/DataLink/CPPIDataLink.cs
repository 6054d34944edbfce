using System;
using System.Threading;
using BradaTia.BaseBus;
using BradaTia.Protocols.Cppi;

namespace BradaTia.FieldBus.HART.DataLink
{
    /*
     * The HART modem of the front-end chassis (FieldBus, CPPI address 3 on the internal bus COM1).
     * HART frames travel inside CPPI telegrams:
     *
     *   0x0301  send a HART frame on a loop and return the reply
     *           request data: channel (0..3), then the HART request frame, preambles to check byte
     *           reply block:  the HART reply bytes as the modem received them, preambles
     *                         included; empty when no device answered
     *
     * As with every FieldBus command, the reply comes with the 0x0A04 acknowledge query. While the
     * modem still waits for the field device, the acknowledge answers 0x0A04 with block [01]; [00]
     * means no command is running and it has to be sent again (as for the Profibus PA module, see
     * PADatalink).
     */
    public class CPPIDataLink : HartDataLink
    {
        /// <summary>
        /// Sends one HART frame on a channel and returns the reply (see above).
        /// </summary>
        public const ushort FUN_SEND_FRAME = 0x0301;

        /// <summary>
        /// The acknowledge query of every FieldBus command.
        /// </summary>
        private const ushort FUN_ACKNOWLEDGE = 0x0A04;

        /// <summary>
        /// Pause before asking a busy modem again. A HART exchange at 1200 baud takes some
        /// hundred ms.
        /// </summary>
        private const int BUSY_POLLING_TIME = 100;

        private readonly object syncObject = new object();

        public CPPIDataLink()
        {
        }

        /// <summary>
        /// Opens the internal bus. The bus is shared with the other boards, so Dispose leaves it
        /// open.
        /// </summary>
        public override bool Initialize()
        {
            return BaseBus.FieldBus.Entity.Open();
        }

        public override HartError SendFrame(HartFrame frame, byte retries, int emptyCount)
        {
            return SendFrame(frame, 0, retries, emptyCount);
        }

        /// <summary>
        /// Sends the frame up to 1 + retries times while no reply comes; emptyCount is how often a
        /// busy modem is asked again before an attempt is given up.
        /// </summary>
        public override HartError SendFrame(HartFrame frame, ushort channel, byte retries, int emptyCount)
        {
            if (frame == null) return HartError.NoError;
            if (!IBaseBus.IBaseEntity.IsOpen) return HartError.DatalinkNotReadyError;

            byte[] sendBuffer = frame.ToBuffer();
            byte[] data = new byte[sendBuffer.Length + 1];
            data[0] = (byte)channel;
            Array.Copy(sendBuffer, 0, data, 1, sendBuffer.Length);

            // One HART exchange at a time: its telegrams must not mix with another one's.
            lock (syncObject)
            {
                HartError error = null;
                for (int attempt = 0; attempt <= retries; attempt++)
                {
                    byte[] reply = Exchange(data, emptyCount);
                    if (reply != null && reply.Length > HartFrame.MIN_FRAME_LEN)
                        return OnDataReceived(reply, 0, reply.Length, frame);

                    if (reply == null || reply.Length == 0)
                        error = HartError.NoResponseError(frame.Command);
                    else
                        error = HartError.FrameParseError(frame.Command);
                }
                return error;
            }
        }

        /// <summary>
        /// Passes a HART request as it is (preambles to check byte) to loop 0 and gives back the
        /// reply bytes as the modem received them, unparsed; tried up to 1 + retries times while
        /// no reply comes.
        /// </summary>
        public HartError ForwardHARTCmd(byte[] rawCommand, out byte[] reply, int retries, int emptyCount)
        {
            reply = null;
            if (!IBaseBus.IBaseEntity.IsOpen) return HartError.DatalinkNotReadyError;

            byte[] data = new byte[rawCommand.Length + 1];
            Array.Copy(rawCommand, 0, data, 1, rawCommand.Length);
            lock (syncObject)
            {
                for (int attempt = 0; attempt <= retries; attempt++)
                {
                    reply = Exchange(data, emptyCount);
                    if (reply != null && reply.Length > 0)
                        return HartError.NoError;
                }
            }
            HartFrame request = HartFrame.Parse(rawCommand, 0, rawCommand.Length, false, null);
            return HartError.NoResponseError(request == null ? (byte)0 : request.Command);
        }

        /// <summary>
        /// The modem passes on replies to requests only; burst frames are not kept.
        /// </summary>
        public override HartError GetBurstFrame(HartFrame frame)
        {
            return HartError.NoBurstFrameError();
        }

        /// <summary>
        /// One 0x0301 exchange: the reply block, or null when the modem gave none.
        /// </summary>
        private byte[] Exchange(byte[] data, int emptyCount)
        {
            BaseBus.FieldBus bus = BaseBus.FieldBus.Entity;
            // The exchange and its acknowledges are not split by another user of the chassis.
            lock (bus)
            {
                CDatagram reply = bus.SendTelegram(FUN_SEND_FRAME, data, 3);
                // FieldBus gives an OK datagram only when the acknowledge carries the reply; otherwise
                // the modem may be busy, and the acknowledge is asked again while it says so.
                for (int count = 0; reply.Response != CResponse.OK && count < emptyCount; count++)
                {
                    Thread.Sleep(BUSY_POLLING_TIME);
                    CDatagram ack = IBaseBus.IBaseEntity.SendTelegram(new CTelegram(bus.Address, FUN_ACKNOWLEDGE, null), 3);
                    if (ack.Response != CResponse.OK)
                        break;
                    if (ack.Code == FUN_SEND_FRAME)
                        reply = ack;
                    else if (ack.Code != FUN_ACKNOWLEDGE || ack.DataLength == 0 || ack.Block[0] != 0x01)
                        break;
                }

                return reply.Response == CResponse.OK ? reply.Block : null;
            }
        }
    }
}
