using System;
using System.Collections.Generic;

namespace BradaTia.Protocols.SCPI
{
    /// <summary>
    /// The SCPI engine, one for the process: the registered commands and units, the out buffer
    /// the handlers answer into, the error queue and the status registers. ProcessCommand runs a
    /// line's commands (separated by ";" or a line end) on the caller's thread, each through the
    /// handler of the first pattern it fits; a line that fits none queues a command error.
    /// </summary>
    public class ScpiListener
    {
        private static readonly ScpiListener entity = new ScpiListener();

        public delegate void OnOutBufferWritedEventHandler();
        /// <summary>Raised on the handler's thread by each WriteToOutBuffer.</summary>
        public event OnOutBufferWritedEventHandler OnOutBufferWrited;

        private readonly List<SCommand> commands = new List<SCommand>();
        private readonly List<UnitInfo> units = new List<UnitInfo>();
        private readonly List<string> errorQueue = new List<string>();
        private string outBuffer;
        private int maxCountOfErrorQueue = 50;
        private StatusByteRegister statusByte;

        private ScpiListener()
        {
        }

        public static ScpiListener Entity
        {
            get { return entity; }
        }

        /// <summary>A handler for commands that are accepted and do nothing.</summary>
        public static void DoNothing(CommandInfo commandInfo)
        {
        }

        /// <summary>Rounds to the nearest whole number, halves away from zero.</summary>
        public static int DecimalRound(float value)
        {
            return (int)Math.Round((decimal)value, MidpointRounding.AwayFromZero);
        }

        /// <summary>A command whose pattern is already registered replaces the earlier one.</summary>
        public void AddCommands(params SCommand[] commands)
        {
            lock (this.commands)
            {
                foreach (SCommand command in commands)
                {
                    this.commands.RemoveAll(c => c.Pattern == command.Pattern);
                    this.commands.Add(command);
                }
            }
        }

        public void ClearCommands()
        {
            lock (commands) commands.Clear();
        }

        public void AddUnits(params UnitInfo[] units)
        {
            lock (this.units) this.units.AddRange(units);
        }

        public void ClearUnits()
        {
            lock (units) units.Clear();
        }

        public bool ProcessCommand(string line)
        {
            SCommand[] registered;
            lock (commands) registered = commands.ToArray();
            List<UnitInfo> known;
            lock (units) known = new List<UnitInfo>(units);

            bool done = true;
            foreach (string unit in Split(line, ";\r\n"))
            {
                string text = unit.Trim();
                if (text.Length == 0) continue;
                int space = text.IndexOfAny(new char[] { ' ', '\t' });
                CommandInfo info = new CommandInfo();
                info.HeaderPart = space < 0 ? text : text.Substring(0, space);
                info.ParamPart = space < 0 ? string.Empty : text.Substring(space + 1).Trim();
                string[] values = info.ParamPart.Length == 0 ? new string[0] : Split(info.ParamPart, ",");
                for (int i = 0; i < values.Length; i++) values[i] = values[i].Trim();

                CommandError error = CommandError.Undefined_header;
                SCommand found = null;
                foreach (SCommand command in registered)
                {
                    CommandError? result = command.Match(info, values, known);
                    if (result == null) { found = command; break; }
                    if (error == CommandError.Undefined_header) error = result.Value;
                }
                if (found == null)
                {
                    AddItemToErrorQueue(ErrorText((int)error, error.ToString(), info), ErrorType.CommandError);
                    done = false;
                    continue;
                }
                try
                {
                    found.Handler(info);
                }
                catch (Exception)
                {
                    AddItemToErrorQueue(ErrorText((int)ExecutionError.Execution_error, ExecutionError.Execution_error.ToString(), info), ErrorType.ExecutionError);
                    done = false;
                }
            }
            return done;
        }

        /// <summary>Splits at the separators that stand outside quotes.</summary>
        private static string[] Split(string text, string separators)
        {
            List<string> pieces = new List<string>();
            char quote = '\0';
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '"' || c == '\'') quote = c;
                else if (separators.IndexOf(c) >= 0) { pieces.Add(text.Substring(start, i - start)); start = i + 1; }
            }
            pieces.Add(text.Substring(start));
            return pieces.ToArray();
        }

        /// <summary>An error entry as the instructions write theirs: code,"Text;header params".</summary>
        private static string ErrorText(int code, string name, CommandInfo info)
        {
            return string.Format("{0},\"{1};{2}\"", code, name.Replace("_", " "), (info.HeaderPart + " " + info.ParamPart).Trim());
        }

        #region Out buffer
        /// <summary>No caller writes bytes: the out buffer holds text.</summary>
        public bool OutBufferDataIsByte
        {
            get { return false; }
        }

        public void WriteToOutBuffer(string text)
        {
            outBuffer = text;
            if (OnOutBufferWrited != null)
                OnOutBufferWrited();
        }

        public string ReadStringFromOutBuffer()
        {
            string text = outBuffer;
            outBuffer = null;
            return text;
        }

        public byte[] ReadBytesFromOutBuffer()
        {
            return System.Text.Encoding.ASCII.GetBytes(ReadStringFromOutBuffer() ?? string.Empty);
        }
        #endregion

        #region Error queue
        public int MaxCountOfErrorQueue
        {
            get { return maxCountOfErrorQueue; }
            set { maxCountOfErrorQueue = value; }
        }

        /// <summary>
        /// Queues an entry and sets its event bit in the standard event register. When the queue
        /// is full, its last entry becomes the overflow entry.
        /// </summary>
        public void AddItemToErrorQueue(string message, ErrorType type)
        {
            lock (errorQueue)
            {
                if (errorQueue.Count < maxCountOfErrorQueue)
                    errorQueue.Add(message);
                else
                    errorQueue[errorQueue.Count - 1] = string.Format("{0},\"Queue overflow\"", (int)DeviceSpecificError.Queue_overflow);
                StandardEventStatus |= new StandardEventStatusRegister[] {
                    StandardEventStatusRegister.CommandError, StandardEventStatusRegister.ExecutionError,
                    StandardEventStatusRegister.DeviceSpecificError, StandardEventStatusRegister.QueryError }[(int)type];
            }
        }

        /// <summary>Takes the oldest entry; null when the queue is empty.</summary>
        public string GetItemFromErrorQueue()
        {
            lock (errorQueue)
            {
                if (errorQueue.Count == 0) return null;
                string message = errorQueue[0];
                errorQueue.RemoveAt(0);
                return message;
            }
        }

        public void ClearErrorQueue()
        {
            lock (errorQueue) errorQueue.Clear();
        }
        #endregion

        #region Status registers
        /// <summary>
        /// The two user bits as set, and the summary bits as they stand: an error queued, the
        /// questionable, standard event and operation registers against their enable masks, a
        /// reply not yet read, and the service request when any of these is enabled.
        /// </summary>
        public StatusByteRegister StatusByte
        {
            get
            {
                StatusByteRegister value = statusByte & (StatusByteRegister.UserDefined1 | StatusByteRegister.UserDefined2);
                lock (errorQueue) if (errorQueue.Count > 0) value |= StatusByteRegister.ErrorQueue;
                if (((int)QuestionableDataStatus & (int)QuestionableDataStatusEnable) != 0) value |= StatusByteRegister.QuestionableData;
                if (outBuffer != null) value |= StatusByteRegister.MessageAvailable;
                if (((int)StandardEventStatus & (int)StandardEventStatusEnable) != 0) value |= StatusByteRegister.StandardEvent;
                if (((int)OperationStatus & (int)OperationStatusEnable) != 0) value |= StatusByteRegister.OperationStatus;
                if (((int)value & (int)StatusByteEnable) != 0) value |= StatusByteRegister.RequestService;
                return value;
            }
            set { statusByte = value; }
        }

        public StatusByteEnableRegister StatusByteEnable { get; set; }
        public StandardEventStatusRegister StandardEventStatus { get; set; }
        public StandardEventStatusEnableRegister StandardEventStatusEnable { get; set; }
        public QuestionableDataStatusRegister QuestionableDataStatus { get; set; }
        public QuestionableDataStatusEnableRegister QuestionableDataStatusEnable { get; set; }
        public OperationStatusRegister OperationStatus { get; set; }
        public OperationStatusEnableRegister OperationStatusEnable { get; set; }
        #endregion
    }
}
