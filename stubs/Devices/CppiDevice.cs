// Stand-in: the CPPI side shared by the stand-in devices (stubs/Devices), framed by the project's
// own CTelegram and CDatagram.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BradaTia;
using BradaTia.Protocols.Cppi;

namespace Devices
{
    /// <summary>
    /// Reads the command frames a driver sends to a port's far end and writes the replies. Answer
    /// gives the payload of each reply; a refused command is answered with the code's top bit set
    /// and the error number, big-endian, as payload (what CDatagram.ErrorCode reads).
    /// </summary>
    public abstract class CppiDevice
    {
        /// <summary>
        /// Error number of a command the device does not know, and of one whose payload is too
        /// short or names a channel it does not have.
        /// </summary>
        public const ushort UnknownCommand = 1;
        public const ushort BadPayload = 2;

        private static readonly byte[] Header = new byte[] { 0xAA, 0xBB, 0xCC, 0xDD };

        public abstract byte[] Answer(ushort code, byte[] data);

        /// <summary>
        /// The code a reply carries: the command's own, unless a device answers for another.
        /// </summary>
        protected virtual ushort ReplyCode(ushort code)
        {
            return code;
        }

        /// <summary>
        /// Serves the port on a background thread until the port goes away (its socat ends), once
        /// the version query, which the drivers' probes send first, has been rehearsed.
        /// </summary>
        public Thread Serve(string path)
        {
            Rehearse(6);
            Stream port = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            Thread thread = new Thread(() => Run(port));
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Answers one command in memory, through the same path as a port's frames: Mono compiles
        /// that path on the first frame, which on a busy machine takes longer than a driver's
        /// probe waits for its reply.
        /// </summary>
        private void Rehearse(ushort code)
        {
            byte[] frame = new CTelegram(0, code).Telegram;
            MemoryStream memory = new MemoryStream();
            memory.Write(frame, 0, frame.Length);
            memory.Position = 0;
            Run(memory);
        }

        private void Run(Stream port)
        {
            try
            {
                CDatagram command;
                while ((command = Read(port)) != null)
                {
                    // A frame with a wrong checksum gets no answer, as on the wire.
                    if (command.Response != CResponse.OK)
                        continue;
                    ushort code = command.Code;
                    byte[] reply;
                    try
                    {
                        reply = Answer(code, command.Block);
                        code = ReplyCode(code);
                    }
                    catch (Refused refused)
                    {
                        code |= 0x8000;
                        reply = IBitConverter.GetBytes(refused.Error, false);
                    }
                    catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException)
                    {
                        code |= 0x8000;
                        reply = IBitConverter.GetBytes(BadPayload, false);
                    }
                    byte[] frame = new CTelegram(command.Address, command.Control, code, reply).Telegram;
                    port.Write(frame, 0, frame.Length);
                    port.Flush();
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                port.Dispose();
            }
        }

        /// <summary>
        /// One frame: bytes before the header AA BB CC DD are dropped, and the big-endian length
        /// at offset 8 plus 16 gives the frame size. Null when the port has closed.
        /// </summary>
        public static CDatagram Read(Stream port)
        {
            List<byte> frame = new List<byte>();
            int size = -1;
            while (size < 0 || frame.Count < size)
            {
                int b = port.ReadByte();
                if (b < 0)
                    return null;
                frame.Add((byte)b);
                if (frame.Count <= Header.Length && b != Header[frame.Count - 1])
                {
                    frame.Clear();
                    if (b == Header[0])
                        frame.Add((byte)b);
                }
                if (frame.Count == 10)
                    size = (frame[8] << 8 | frame[9]) + 16;
            }
            return new CDatagram(frame.ToArray());
        }
    }

    /// <summary>
    /// Thrown by Answer when the device refuses a command.
    /// </summary>
    public class Refused : Exception
    {
        public readonly ushort Error;

        public Refused(ushort error)
        {
            Error = error;
        }
    }
}
