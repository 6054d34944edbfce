/*
 * Runs HART frame exchanges over a serial instrument set to 1200 baud, odd parity, eight data bits
 * and one stop bit. Each SendFrame call locks the serial object, clears pending input, writes the
 * encoded frame, and polls for reply bytes until the line stays quiet. A reply of usable length
 * goes to OnDataReceived, which raises OnDataBytesReceived with a copy before the base class
 * parses it. Initialize must succeed first, or sends return DatalinkNotReadyError. Burst frames
 * are not supported.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using BradaTia.Instrument;
using System.IO.Ports;
using BradaTia.BaseBus;

namespace BradaTia.FieldBus.HART.DataLink
{
    public class PDUDataLink : HartDataLink
    {
        /// <summary>
        /// Raised with a copy of each reply buffer, before the base class parses it.
        /// </summary>
        public event OnDataBytesEventHandler OnDataBytesReceived;
        /// <summary>
        /// Raised with the encoded frame just before it is written to the port.
        /// </summary>
        public  event OnDataBytesEventHandler OnDataBytesSend;
        private ISerialInstrument dLinkStub = null;
        /// <summary>
        /// Reserves room for 512 bytes up front; dLinkStub_DataReceived fills it.
        /// </summary>
        private List<Byte> rcvBuffer = new List<byte>(512);

        /// <summary>
        /// Keeps the instrument only when it is non-null; otherwise dLinkStub stays null and every
        /// SendFrame returns DatalinkNotReadyError.
        /// </summary>
        public PDUDataLink(Hart hart, ISerialInstrument instrument)
            : base(hart)
        {
            if (instrument != null)
                dLinkStub = instrument;
        }

        /// <summary>
        /// Builds, but does not open, a serial instrument on the named port with the HART line
        /// settings, using the base class's parameterless constructor.
        /// </summary>
        public PDUDataLink(string portName)
        {
            if(dLinkStub == null)
                dLinkStub = new ISerialInstrument(portName, 1200, Parity.Odd, 8, StopBits.One);
        }
        public PDUDataLink()
        {
            if (dLinkStub == null)
                dLinkStub = new ISerialInstrument("COM1", 1200, Parity.Odd, 8, StopBits.One);
        }

        ~PDUDataLink()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Does not dispose the serial object when it is the same object as IBaseBus.IBaseEntity.
        /// It clears the field so that a second call skips the serial object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (dLinkStub != null && dLinkStub != IBaseBus.IBaseEntity)
            {
                dLinkStub.Dispose();
                dLinkStub = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises DTR and RTS before opening, and returns whether the open succeeded.
        /// </summary>
        public override bool Initialize()
        {
            dLinkStub.DtrEnable = true;
            dLinkStub.RtsEnable = true;
           
            return dLinkStub.Open();
        }

        /// <summary>
        /// Reads every waiting byte in one call and appends it to rcvBuffer.
        /// </summary>
        private void dLinkStub_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int nBytes = dLinkStub.BytesToRead;

            if (nBytes > 0)
            {
                byte[] inBytes = new byte[nBytes];
                dLinkStub.Read(inBytes, 0, nBytes);

                rcvBuffer.AddRange(inBytes);
            }
        }
        public override HartError SendFrame(HartFrame frame, byte retries, int emptyCount)
        {
            // Checked before the lock because locking on a null reference throws.
            if (dLinkStub == null) return HartError.DatalinkNotReadyError;
            // Serialises whole transactions, so two threads cannot interleave their writes and
            // reply reads on one port.
            lock (dLinkStub)
            {
                // A null frame returns NoError without touching the port.
                if (frame == null) return HartError.NoError;
                if (dLinkStub == null || dLinkStub.IsOpen == false) return HartError.DatalinkNotReadyError;

                List<Byte> rBuffer = new List<byte>();

                // Drops stale input so that it is not taken as part of this reply.
                dLinkStub.DiscardInBuffer();                
                byte[] sendBuffer = frame.ToBuffer();

                if (OnDataBytesSend != null) OnDataBytesSend(sendBuffer);

                dLinkStub.Write(sendBuffer, 0, sendBuffer.Length);

                // Gives the device time to start answering before polling begins.
                Thread.Sleep(50);

                // Each read resets the counter, so a long reply keeps the loop going. Ten empty
                // checks 20 ms apart end it, so with no reply at all the call returns after about
                // 50 + 10 × 20 = 250 ms.
                int retryCount = 0;
                while (true)
                {
                    int nBytes = dLinkStub.BytesToRead;
                    if (nBytes > 0)
                    {
                        byte[] inBytes = new byte[nBytes];
                        dLinkStub.Read(inBytes, 0, nBytes);
                       
                        rBuffer.AddRange(inBytes);

                        retryCount = 0;
                    }
                    else
                    {
                        if (retryCount >= 10)
                           break;

                        Thread.Sleep(20);
                        retryCount++;
                    }
                }

                // A reply longer than MIN_FRAME_LEN is parsed. Zero bytes means no response, and a
                // shorter non-empty reply is reported as a parse error.
                if (rBuffer.Count > HartFrame.MIN_FRAME_LEN)//收到的资料数>最小Frame长度
                {
                    byte[] rcvBuffer = rBuffer.ToArray();

                    return OnDataReceived(rcvBuffer, 0, rcvBuffer.Length,frame);
                }
                else if (rBuffer.Count == 0)
                    return HartError.NoResponseError(frame.Command);
                else
                    return HartError.FrameParseError(frame.Command);
            }
        }

        /// <summary>
        /// Always returns NoBurstFrameError.
        /// </summary>
        public override HartError GetBurstFrame(HartFrame frame)
        {
            return HartError.NoBurstFrameError();
        }

        /// <summary>
        /// Same exchange as the other overload. The channel, retries and emptyCount arguments are
        /// not used.
        /// </summary>
        public override HartError SendFrame(HartFrame frame, ushort channel, byte retries, int emptyCount)
        {
            if (dLinkStub == null) return HartError.DatalinkNotReadyError;
            lock (dLinkStub)
            {
                if (frame == null) return HartError.NoError;
                if (dLinkStub == null || dLinkStub.IsOpen == false) return HartError.DatalinkNotReadyError;

                List<Byte> rBuffer = new List<byte>();

                dLinkStub.DiscardInBuffer();
                byte[] sendBuffer = frame.ToBuffer();

                if (OnDataBytesSend != null) OnDataBytesSend(sendBuffer);

                dLinkStub.Write(sendBuffer, 0, sendBuffer.Length);

                Thread.Sleep(50);

                int retryCount = 0;
                while (true)
                {
                    int nBytes = dLinkStub.BytesToRead;
                    if (nBytes > 0)
                    {
                        byte[] inBytes = new byte[nBytes];
                        dLinkStub.Read(inBytes, 0, nBytes);

                        rBuffer.AddRange(inBytes);

                        retryCount = 0;
                    }
                    else
                    {
                        if (retryCount >= 10)
                            break;

                        Thread.Sleep(20);
                        retryCount++;
                    }
                }

                if (rBuffer.Count > HartFrame.MIN_FRAME_LEN)//收到的资料数>最小Frame长度
                {
                    byte[] rcvBuffer = rBuffer.ToArray();

                    return OnDataReceived(rcvBuffer, 0, rcvBuffer.Length,frame);
                }
                else if (rBuffer.Count == 0)
                    return HartError.NoResponseError(frame.Command);
                else
                    return HartError.FrameParseError(frame.Command);
            }
        }

        /// <summary>
        /// Copies all of frameBuffer, whatever startIdx and bufferLength are, so subscribers get
        /// their own array. The original goes on to the base parser.
        /// </summary>
        protected override HartError OnDataReceived(byte[] frameBuffer, int startIdx, int bufferLength, HartFrame sendFrame)
        {
            if (OnDataBytesReceived != null)
            {
               byte[] rcvBuffer = new Byte[frameBuffer.Length]; 
               for(int i = 0 ; i < frameBuffer.Length ; i++)
                  rcvBuffer[i] = frameBuffer[i];

               OnDataBytesReceived(rcvBuffer);
            }

            return base.OnDataReceived(frameBuffer, startIdx, bufferLength, sendFrame);
        }
    }
}
