using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using BradaTia;
using BradaTia.Profile;
using BradaTia.Windows.Forms;
using BradaTia.Instrument.Controllers;
using BradaTia.Pressure;
using Dalrafen.Sockets;
using Dalrafen.Libs;

namespace Dalrafen.Instructions.DPI520
{
    /// <summary>
    /// Start the worker thread to save the socket command buffer.
    /// Then send the response message to user.
    /// Call the command handler to deal with socket's command.
    /// </summary>
    class DpiThread
    {
        #region DRIP 520
        /// <summary>
        /// The socket callback fills these lists and the worker thread drains them from the front,
        /// so the order in which commands arrive is the order in which they run.
        /// </summary>
        private System.Threading.Thread thread = null;
        private System.Threading.AutoResetEvent listenEvent = new System.Threading.AutoResetEvent(false);
        public List<DpiCommand> Commands = new List<DpiCommand>(); // Commands List
        public List<byte[]> CommandBufferList = new List<byte[]>(); // Buffers List
        #endregion

        #region Singleton
        /// <summary>
        /// This is a single shared instance. The handler manager starts and stops it, and every
        /// socket callback queues into it.
        /// </summary>
        private static volatile DpiThread _entity = null;
        private static object sycnObj = new object();

        public DpiThread()
        {
        }

        public static DpiThread Entity
        {
            get
            {
                if (_entity == null)
                {
                    lock (sycnObj)
                    {
                        if (_entity == null)
                        {
                            _entity = new DpiThread();
                        }
                    }
                }

                return _entity;
            }
        }
        #endregion

        #region Thread And Timer Methods
        /// <summary>
        /// Both queues are emptied before the new thread starts, so commands left over from an
        /// earlier session are never run. The old thread gets up to 100 ms to finish aborting
        /// before it is replaced.
        /// </summary>
        public void Start()
        {
            CommandBufferList.Clear();
            Commands.Clear();
            try
            {
                if (thread != null)
                {
                    thread.Abort();
                    thread.Join(100);
                }
            }
            finally
            {
                // The new thread is created in the finally block so that a failed abort or join
                // still leaves a running loop.
                thread = new System.Threading.Thread(new System.Threading.ThreadStart(RunCommandLoop));
                thread.Start();
            }
        }

        /// <summary>
        /// Aborting the thread can throw, and that exception is swallowed. The field is cleared in
        /// every case, so a later Start builds a fresh thread.
        /// </summary>
        public void Stop()
        {
            if (thread != null)
            {
                try
                {
                    try
                    {
                        thread.Abort();
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception e){}
                }
                finally
                {
                    thread = null;
                }
            }
        }

        /// <summary>
        /// Called from the socket side. Setting the event wakes the worker if it is blocked in
        /// WaitOne with an empty command queue. The list is locked against the worker's reads and
        /// removal.
        /// </summary>
        public void AddCommandBuffer(byte[] cmdBuffer)
        {
            lock (CommandBufferList)
                CommandBufferList.Add(cmdBuffer);

            listenEvent.Set();
        }

        /// <summary>
        /// If the buffer holds any byte other than CR or LF, its last byte is dropped. For example,
        /// "P100\r" becomes "P100". A buffer made only of CR and LF bytes is kept whole, so it can
        /// still produce read commands. An empty buffer gives an empty string.
        /// </summary>
        public string DealWithLastTerminater(byte[] buffer)
        {
            foreach (var val in buffer)
            {
                if (val != '\r' && val!='\n')
                {
                    return Encoding.ASCII.GetString(buffer, 0, buffer.Length - 1);
                }
            }
            return Encoding.ASCII.GetString(buffer, 0, buffer.Length);
        }

        #region DPI520
        /// <summary>
        /// Execute the node in the Commands list.
        /// </summary>
        public void RunCommandLoop()
        {
            // Each pass turns at most one raw buffer into commands and runs at most one command.
            // Parsing and execution therefore interleave, and the loop only blocks once the
            // command queue is empty.
            while (true)
            {
                #region CommandBufferList --> Commands
                if (CommandBufferList.Count > 0)
                {
                    try
                    {
                        // The buffer is removed in the finally block even if parsing throws, so
                        // one malformed buffer cannot stall the queue.
                        // Taken under the list's lock: an Add under way counts the buffer
                        // before it stores it.
                        byte[] buffer;
                        lock (CommandBufferList)
                            buffer = CommandBufferList[0];
                        var cmdStr = DealWithLastTerminater(buffer);
                        List<DpiCommand> cmds = DpiCommandFactory.ParseCommands(cmdStr);
                        foreach (DpiCommand cmd in cmds)
                        {
                            Commands.Add(cmd);
                        }
                    }
                    finally
                    {
                        lock (CommandBufferList)
                            CommandBufferList.RemoveAt(0);
                    }
                }
                #endregion

                #region Execute Command
                if (Commands.Count > 0)
                {
                    try
                    {
                        DpiCommand cmd = Commands[0];

                        // A command whose numeric parameter failed to convert is not executed. It
                        // only sets error "@01".
                        if (cmd.HasError)
                        {
                            DpiCommandFactory.SetCommandError();
                        }
                        else if (cmd.IsRead)
                        {
                            // A read command (CR, LF or BS in the input) answers with the current
                            // status text plus CR LF. The reply goes to the most recent client,
                            // because the socket is held in one static field.
                            var val = System.Text.Encoding.ASCII.GetBytes(DpiStatus.Entity.GetResponse()+"\r\n");
                            
                            DpiCommand.Socket.Send(val);
                        }
                        else if (cmd.CommandHandler != null)
                        {
                            cmd.CommandHandler(cmd);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing handler, or a reply to a client that has gone, is logged and
                        // the loop goes on with the next command.
                        LogHelper.WriteError(GetType(), String.Format("RunCommandLoop: Exception={0}", e.Message));
                    }
                    finally
                    {
                        // The command is dequeued even when its handler throws.
                        Commands.RemoveAt(0);
                    }

                    // The 10 ms pause spaces out consecutive commands sent to the controller.
                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    listenEvent.WaitOne();
                }
                #endregion
            }
        }
        #endregion
        #endregion
    }

    public class DpiCommandFactory
    {
        /// <summary>
        /// Commands within one buffer may be separated by a comma, colon, semicolon or space. Empty
        /// pieces between repeated separators produce no command.
        /// </summary>
        public static char[] Spliters = new char[] { ',', ':',';',' '};
        public static bool NeedCheckSum = false;
        public static string OutPut = string.Empty;
        public static int RespondTimes = 0;
        /// <summary>
        /// Auto checks a checksum only when one is present. None strips it without checking. Any
        /// other mode rejects input that has no checksum.
        /// </summary>
        public static CheckSumMode CheckSumSelection = CheckSumMode.Auto;

        #region Method
        public static object syncObject = new object();
        public static string path = string.Format("log.txt");
        /// <summary>
        /// Appends one line to the log file under a lock, so concurrent callers do not interleave
        /// their writes.
        /// </summary>
        public static void Write(string s)
        {
            System.IO.StreamWriter sw;
            lock (syncObject)
            {
                if (!System.IO.File.Exists(path))
                {
                    System.IO.File.Create(path).Close();
                }
                using (sw = System.IO.File.AppendText(path))
                {
                    sw.WriteLine(s);
                    sw.Flush();
                }
            }
        }

        /// <summary>
        /// Strips the checksum part from the command string and validates it according to the checksum mode.
        /// </summary>
        /// <param name="WholeDmdString">
        /// The received command string, optionally followed by '|' and a two-digit checksum.
        /// </param>
        /// <returns>The command string without checksum, or empty on a checksum error.</returns>
        public static string DealWithCheckSum(string WholeDmdString)
        {
            // Any exception here, such as fewer than two characters after '|' or a non-numeric
            // checksum, is reported as checksum error "@81", and no command runs.
            try
            {
                string cmdStr = string.Empty;
                string cmdSumStr = WholeDmdString;

                // The checksum is the two characters after '|'. Anything after those characters is
                // appended to the text before '|'.
                int pos = WholeDmdString.IndexOf('|');
                if (pos != -1)
                {
                    cmdStr = WholeDmdString.Substring(pos + 3);
                }

                if (CheckSumSelection == CheckSumMode.None)
                {
                    if (pos != -1)
                    {
                        cmdSumStr = WholeDmdString.Substring(0, pos);
                    }
                }
                else if (CheckSumSelection == CheckSumMode.Auto)
                {
                    if (pos != -1)
                    {
                        cmdSumStr = WholeDmdString.Substring(0, pos);

                        string CheckSumStr = WholeDmdString.Substring(pos, 3);
                        // The checksum covers only the text before '|'. It is the sum of its ASCII
                        // codes modulo 100. For example, "P1" is 80 + 49 = 129, so the checksum is
                        // 29 and the line is sent as "P1|29".
                        var inputCheckSum = int.Parse(CheckSumStr.Trim('|'));
                        if (GetCheckSum(cmdSumStr) != inputCheckSum)
                        {
                            SetCheckSumError();
                            return string.Empty;
                        }
                    }
                }
                else
                {
                    if (pos != -1)
                    {
                        cmdSumStr = WholeDmdString.Substring(0, pos);
                        string CheckSumStr = WholeDmdString.Substring(pos, 3);
                        var inputCheckSum = int.Parse(CheckSumStr.Trim('|'));
                        if (GetCheckSum(cmdSumStr) != inputCheckSum)
                        {
                            SetCheckSumError();
                            return string.Empty;
                        }
                    }
                    else
                    {
                        SetCheckSumError();
                        return string.Empty;
                    }
                }

                // Only spaces are trimmed here. CR, LF and BS remain so they can later become read
                // commands.
                return (cmdSumStr + cmdStr).Trim(' ');
            }
            catch (Exception e)
            {
                SetCheckSumError();
                return string.Empty;
            }
        }

        /// <summary>
        /// Parse the command string and turn them to list.
        /// </summary>
        /// <param name="sourceStr">
        /// eg."SU133" 
        /// </param>
        /// <returns>list</returns>
        public static List<DpiCommand> ParseCommands(string sourceStr)
        {
            var commands = new List<DpiCommand>();
            // An empty result means a checksum failure or empty input. Both yield no commands, and
            // a failure has already set the error code.
            string realCommandStr = DealWithCheckSum(sourceStr);

            if (String.IsNullOrEmpty(realCommandStr))
            {
                return commands;
            }

            // The input is upper-cased because handlers are registered under upper-case letters
            // only.
            string[] commandStrs = realCommandStr.ToUpper().Split(Spliters);

            foreach (var commandStr in commandStrs)
            {
                var curCommands = GetCommands(commandStr);

                foreach (var curCommand in curCommands)
                {
                    commands.Add(curCommand);
                }
            }

            return commands;
        }

        /// <summary>
        /// The result is always in the range 0 to 99, which matches the two-digit checksum field.
        /// </summary>
        public static int GetCheckSum(string str)
        {
            int val = 0;
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(str);
            foreach (var b in buffer)
            {
                val += (int)b;
            }
            return val % 100;
        }

        public static List<DpiCommand> GetCommands(string sourceStr)
        {
            var _commands = new List<DpiCommand>();

            var resolvableStrL = GetResolvableList(sourceStr);
            foreach (var resolvableStr in resolvableStrL)
            {
                // A lone CR, LF or BS becomes a parameterless read command that asks for a status
                // reply.
                if (resolvableStr == "\r" || resolvableStr == "\n" || resolvableStr == "\b")
                {
                    _commands.Add(new DpiCommand());
                    continue;
                }

                int start = 0; // record the left end of a substring
                int length = 0; // record the length of a substring

                for (int i = 0; i < resolvableStr.Length; i++)
                {
                    // A cut is made before every command character: a letter, '/', '@' or '*'.
                    // For example, "SU133" splits into "S" and "U133". Each piece is handed to
                    // CreateCommand, which keeps only pieces whose first character has a handler.
                    if (Char.IsLetter(resolvableStr[i]) || resolvableStr[i].Equals('/')
                      || resolvableStr[i].Equals('@') || resolvableStr[i].Equals('*'))
                    {
                        length = i - start;

                        if (length > 0)
                        {
                            var commandStr = resolvableStr.Substring(start, length);

                            CreateCommand(commandStr, ref _commands);
                        }

                        start = i;
                    }
                }

                // create a string representing to a command,
                // because there would be a command without any number behind it.
                var lastCommandStr = resolvableStr.Substring(start);

                CreateCommand(lastCommandStr, ref _commands);
            }

            return _commands;
        }


        /// <summary>
        /// Parse a string into several independent substrings.
        /// Each substring then is considered as an command.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static List<string> GetResolvableList(string str)
        {
            // The CR, LF and BS characters are kept as their own one-character entries, in
            // position, with the text between them grouped. For example, "P1\rS2" gives "P1", "\r"
            // and "S2".
            List<string> _strList = new List<string>();
            List<char> _charList = new List<char>();

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\r' || str[i] == '\n' || str[i] == '\b')
                {
                    if (_charList.Count != 0)
                    {
                        _strList.Add(new string(_charList.ToArray()));

                        _charList.Clear();
                    }
                    _strList.Add(new string(new char[] { str[i] }));
                }
                else
                {
                    _charList.Add(str[i]);
                }
            }

            if (_charList.Count > 0)
            {
                _strList.Add(new string(_charList.ToArray()));
            }

            return _strList;
        }

        /// <param name="cmdStr">
        /// eg."SU133".
        /// </param>
        /// <param name="cmds"></param>
        public static void CreateCommand(string cmdStr, ref List<DpiCommand> cmds)
        {
            try
            {
                // Pieces whose first character has no registered handler are silently dropped, so
                // unknown letters and stray digits produce no error.
                if (String.IsNullOrEmpty(cmdStr))
                {
                    return;
                }

                DpiCommandManager manager = DpiCommandManager.Entity;
                var cmdHandler = manager.GetHandler(cmdStr[0]);
                if (cmdHandler != null)
                {
                    // If the parameter conversion fails, the command is still queued with HasError
                    // set. The worker then reports "@01" instead of running it.
                    DpiCommand cmd = new DpiCommand(cmdStr);
                    cmd.CommandHandler = cmdHandler;
                    cmds.Add(cmd);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Sets the status error code for an invalid command.
        /// </summary>
        public static void SetCommandError()
        {
            // The status reply reports "@01" for an invalid command or parameter. It overwrites
            // any earlier error.
            DpiStatus.Entity.Error = "@01";
        }

        public static void SetCheckSumError()
        {
            DpiStatus.Entity.Error = "@81";
        }
        #endregion

        /// <summary>
        /// Every incoming buffer rebinds the reply socket to its sender, so replies always go to
        /// whichever client sent data last.
        /// </summary>
        public static void Dpi_OnCommandAdd(byte[] buffer, Dalrafen.Sockets.ISocket client)
        {
            DpiCommand.Socket = client;
            DpiThread.Entity.AddCommandBuffer(buffer);
        }
    }

    public class DpiCommand
    {
        /// <summary>
        /// W, P, V and B carry a floating-point value in ParaValue. All other codes carry an
        /// integer in ParaValueSelection.
        /// </summary>
        private bool isSelection = true; // Is it a command character is following a selection or a value.
        private char controlCode; // A character represents a command.
        /// <summary>
        /// A value of -1 means no parameter was given. A command written as "X-1" cannot be told
        /// apart from a bare "X".
        /// </summary>
        private int paraValueSelection = -1; // A command has a value correspond to a character immediately behind it.
        public float ParaValue = -1.0f;
        private bool hasError = false;// Distinguish the command created successfully from the command occurs some error.
        private bool isRead = false; // tell if this command is read command.
        public bool IsRead { get { return isRead; } set { isRead = value; } }
        #region DPI520
        private string constructStr = String.Empty; // Record this command's and its parameter's original form, used to construct the status string.
        public string ConstructStr { get { return constructStr; } set { constructStr = value; } }
        // use for resposing
        public static Dalrafen.Sockets.ISocket Socket { get { return socket; } set { socket = value; } }
        #endregion DPI520

        public Action<DpiCommand> CommandHandler = null;

        #region Method
        public DpiCommand(string str)
        {
            constructStr = str;
            controlCode = str[0];

            SetSelection();

            // A leading '=' in the parameter is allowed and ignored, so "P=5" and "P5" parse the
            // same way.
            var paraStr = str.Substring(1, str.Length - 1);
            if (!String.IsNullOrEmpty(paraStr))
            {
                try
                {
                    if (isSelection)
                    {
                        // The selection is converted as a 16-bit integer, so values outside -32768
                        // to 32767 set HasError.
                        paraValueSelection = System.Convert.ToInt16(paraStr.Trim('='));
                    }
                    else
                    {
                        ParaValue = System.Convert.ToSingle(paraStr.Trim('='), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e)
                {
                    hasError = true;
                }
            }
        }

        /// <summary>
        /// The parameterless constructor is used only for status read requests.
        /// </summary>
        public DpiCommand()
        {
            IsRead = true;
        }
        #endregion

        #region Propertie And Setter
        public char ControlCode { get { return controlCode; } }

        public bool IsSelection { get { return isSelection; } }

        public int ParaValueSelection { get { return paraValueSelection; } }

        public bool HasError { get { return hasError; } set { hasError = value; } }

        private void SetSelection()
        {
            switch (ControlCode.ToString().ToUpper())
            {
                case "W":
                case "P":
                case "V":
                case "B":
                    isSelection = false;
                    break;
                default:
                    isSelection = true;
                    break;
            }
        }
        #endregion

        private static Dalrafen.Sockets.ISocket socket = null;
    }
}
