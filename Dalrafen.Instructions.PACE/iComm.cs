/*
 * Runs as a single shared instance that registers SCPI command handlers and volt units with
 * ScpiListener, hooks controller and multimeter events into the status registers, and runs a
 * worker thread that processes queued remote commands one at a time. Incoming bytes are queued by
 * WriteToCommandBuffer. Go takes the head of the queue and handles it in one of two ways. Commands
 * prefixed "129:" to "133:" go to Controller.FwModuleCommand, and the reply is sent straight back.
 * All other commands go to ScpiListener.ProcessCommand, whose handlers write replies to the
 * listener's out buffer; Entity_OnOutBufferWrited joins string replies into the output field, and
 * Go sends that field after processing. Initialize must run before commands arrive, and
 * Uninitialize undoes every registration and stops the worker. Auto-zero runs on its own thread,
 * coordinated with the command handlers through lockObj, _ZeroRuning and manualEvetn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Threading;
using BradaTia;
using BradaTia.Net.WIFI;
using BradaTia.Instrument;
using BradaTia.Instrument.Ware;
using BradaTia.Instrument.Controllers;
using BradaTia.Instrument.Multimeters;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using BradaTia.Text;
using BradaTia.Profile;
using BradaTia.BaseBus;
using BradaTia.Protocols.SCPI;
using System.IO.Ports;
using Dalrafen.Sockets;
using BradaTia.Windows.Forms;

namespace Dalrafen.Instructions.PACE
{
    public class iComm
    {
        /// <summary>
        /// Created when the type is first used; with the constructor private, Entity always returns
        /// this one object.
        /// </summary>
        private static iComm _entity = new iComm();
        /// <summary>
        /// True here, so every handler that tests it puts a short command header such as ":INST:MAC
        /// " before its value; a few handlers write their header without testing it.
        /// </summary>
        private static bool IsRespHeaderWithPace = true;

        #region 平台公共器件及命令
        /// <summary>
        /// Auto-zero state. _ZeroRuning is set by ":ZERO:AUTO 1" and cleared either by ":ZERO:AUTO
        /// 0" or by SCPIZero when it ends. manualEvetn lets a "0" end the worker's wait early, and
        /// ZeroCommandInfo keeps the starting command so errors raised on the worker thread can
        /// quote it.
        /// </summary>
        Thread _ZeroThread = null;
        bool _ZeroRuning = false;
        object lockObj = new object();
        ManualResetEvent manualEvetn = new ManualResetEvent(false);
        CommandInfo ZeroCommandInfo = new CommandInfo();

        /// <summary>
        /// Held by Go for each whole loop pass, including its 10 ms sleep, so only one command is
        /// ever being processed at a time.
        /// </summary>
        static object commLocker = new object();
        /// <summary>
        /// Reply target. Go replaces it with the sending client's socket before processing each
        /// command, which is how byte replies written from Entity_OnOutBufferWrited reach the right
        /// client.
        /// </summary>
        ISocket socket = ISerialSocket.Socket;
        /// <summary>
        /// Pending commands, oldest first. The entry being processed stays at index 0 until Go's
        /// finally block removes it, so it counts against the limit of 10.
        /// </summary>
        List<CommandBuffer> commandBuffer = new List<CommandBuffer>();
        int commandBufferSize = 10;
        /// <summary>
        /// Text of the most recent controller exceptions, capped at 50 by
        /// Entity_OnSystemExceptionOccurred; the list is created in Initialize.
        /// </summary>
        List<string> controllerExceptions;

        /// <summary>
        /// iComm的单例模式
        /// </summary>
        public static iComm Entity
        {
            get
            {
                return _entity;
            }
        }

        /// <summary>
        /// Private so that the static _entity is the only instance; Initialize is what actually
        /// sets the object up.
        /// </summary>
        private iComm()
        {
            Initialized = false;
        }


        #region 属性
        /// <summary>
        /// Guards Initialize against a second run; Uninitialize clears it so a later Initialize
        /// registers everything again.
        /// </summary>
        private bool _Initialized = false;
        bool Initialized
        {
            get
            {
                return _Initialized;
            }
            set
            {
                _Initialized = value;
            }
        }
        #endregion

        /// <summary>
        /// Keeps a window of 50 entries. When the list already holds 50, the oldest is dropped
        /// first, so 50 becomes 49 and the Add brings it back to 50.
        /// </summary>
        void Entity_OnSystemExceptionOccurred(Controller sender, IException exception)
        {
            if (controllerExceptions.Count == 50)
            {
                controllerExceptions.RemoveAt(0);
            }
            controllerExceptions.Add(exception.ToString());
        }

        #region 初始化及反初始化
        /// <summary>
        /// Registers commands, units and event handlers, sets the initial status masks, and starts
        /// the worker thread. A repeat call does nothing until Uninitialize has run.
        /// </summary>
        public void Initialize()
        {
            #region 初始化
            if (Initialized)
                return;
            Initialized = true;
            #endregion

            #region 添加系统指令
            // Each numeric-suffix range in a pattern, such as "#(1:2)", is read by its handler
            // from NumericSuffix in the order it appears. For example, QueryCompensate reads the
            // second range as NumericSuffix[1], and SetCustomUnits reads the DEFine index the same
            // way.
            ScpiListener.Entity.AddCommands(
                #region 公共命令集
                new SCommand("*CLS", new OnCommandEventHandler(ClearStatus)),
                new SCommand("*ESE  <Numeric>", new OnCommandEventHandler(SetStandardEventStatusEnableRegister)),
                new SCommand("*ESE?", new OnCommandEventHandler(QueryStandardEventStatusEnableRegister)),
                new SCommand("*ESR?", new OnCommandEventHandler(QueryStandardEventStatusRegister)),
                new SCommand("*IDN?", new OnCommandEventHandler(QueryIdentification)),
                new SCommand("*OPC", new OnCommandEventHandler(SetOperationCompleteStatus)),
                new SCommand("*OPC?", new OnCommandEventHandler(QueryOperationCompleteStatus)),
                new SCommand("*RST", new OnCommandEventHandler(Reset)),
                new SCommand("*SRE  <Numeric>", new OnCommandEventHandler(SetStatusByteEnableRegister)),
                new SCommand("*SRE?", new OnCommandEventHandler(QueryStatusByteEnableRegister)),
                new SCommand("*STB?", new OnCommandEventHandler(QueryStatusByteRegister)),
                new SCommand("*WAI", new OnCommandEventHandler(ScpiListener.DoNothing)),
                #endregion

                #region 系统命令集
                new SCommand(":SYSTem:ERRor[:NEXT]?", new OnCommandEventHandler(PACE_QueryErrorMessage)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:SLEW?", new OnCommandEventHandler(QueryPressureSlewRate)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:RANGe?", new OnCommandEventHandler(QuerySensorRange)),

                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:HEAD AIR|NITRogen|<Numeric>,<Numeric>", new OnCommandEventHandler(SetHeadCorrectionParam)),
                new SCommand(":SENSe#(1:2)[:PRESsure#(1:6)]?", new OnCommandEventHandler(PACE_getPressure)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:BARometer?", new OnCommandEventHandler(getAtmosphere)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:RESolution 4|5|6|7|MINimum|MAXimum", new OnCommandEventHandler(SetPressureDigit)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:RESolution? [MINimum|MAXimum]", new OnCommandEventHandler(QueryPressureDigit)),

                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:HEAD?", new OnCommandEventHandler(QueryPressureReferenceMediumAndHeight)),

                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:HEAD:STATe <Boolean>|ON|OFF", new OnCommandEventHandler(SetPressureReferenceState)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:HEAD:STATe?", new OnCommandEventHandler(QueryPressureReferenceState)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:OFFSet <Numeric>", new OnCommandEventHandler(PACE_SetPressureReferenceValue)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:OFFSet?", new OnCommandEventHandler(PACE_QueryPressureReferenceValue)),

                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection:OFFSet:STATe <Boolean>|ON|OFF", new OnCommandEventHandler(SetPressureOFFSetState)),
                new SCommand(":SENSe#(1:2)[:PRESsure]:CORRection[:HEAD]:OFFSet:STATe?", new OnCommandEventHandler(PACE_QueryPressureOFFSetState)),


                new SCommand(":SENSe#(1:2)[:PRESsure]:INLimits?", new OnCommandEventHandler(Pace_QueryPressureStabilizeState)),
                #endregion

                #region 供气部子系统
                new SCommand(":OUTPut#(1:2):STATe?", new OnCommandEventHandler(GetOutputState)),
                new SCommand(":OUTPut#(1:2):STATe <Boolean>", new OnCommandEventHandler(SetOutputState)),

                new SCommand(":SOURce#(1:2)[:PRESsure]:COMPensate#(1:2)?", new OnCommandEventHandler(QueryCompensate)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:INLimits <Numeric>", new OnCommandEventHandler(SetPressureTolerance)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:INLimits?", new OnCommandEventHandler(QueryPressureTolerance)),
                new SCommand(":SOURce#(1:2)[:PRESsure][:LEVel][:IMMediate][:AMPLitude] <Numeric>", new OnCommandEventHandler(SetPressure)),
                new SCommand(":SOURce#(1:2)[:PRESsure][:LEVel][:IMMediate][:AMPLitude]?", new OnCommandEventHandler(QueryPressure)),
                new SCommand(":SOURce#(1:2)[:PRESsure][:LEVel][:IMMediate][:AMPLitude]:VENT <Boolean>", new OnCommandEventHandler(SetPressureVentState)),
                new SCommand(":SOURce#(1:2)[:PRESsure][:LEVel][:IMMediate][:AMPLitude]:VENT?", new OnCommandEventHandler(GetPressureVentState)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:RANGe:LOW?", new OnCommandEventHandler(QueryPressureRangeLower)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:RANGe?", new OnCommandEventHandler(PACE_QueryPressureRange)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:SLEW <Numeric>", new OnCommandEventHandler(SetPressureSlew)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:SLEW? [LOWer|UPPer]", new OnCommandEventHandler(QueryPressureSlew)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:SLEW:MODE MAXimum|LINear", new OnCommandEventHandler(SetPressureSlewType)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:SLEW:MODE?", new OnCommandEventHandler(QueryPressureSlewType)),
                new SCommand(":SOURce#(1:2)[:PRESsure]:EFFort?", new OnCommandEventHandler(PACE_QueryPressureSetpointEffort)),
                #endregion

                #region 锁定时的指令
                new SCommand(":LOC", new OnCommandEventHandler(PACE_SetLocalMode)),
                new SCommand(":REMOTE", new OnCommandEventHandler(PACE_SetRemoteMode)),
                #endregion

                new SCommand(":INSTrument:MACaddress?", new OnCommandEventHandler(QueryEthernetMac)),              
                new SCommand(":INSTrument:VERSion[#(1:15)]?", new OnCommandEventHandler(QueryVersionByIndex)),
                
                
                new SCommand(":SYSTem:COMMunicate:SERial:BAUD <Numeric>", new OnCommandEventHandler(SetBaudRate)),
                new SCommand(":SYSTem:COMMunicate:SERial:BAUD?", new OnCommandEventHandler(QueryBaudRate)),
                new SCommand(":SYSTem:COMMunicate:SERial[:TYPE]:PARity EVEN|ODD|NONE", new OnCommandEventHandler(SetParity)),
                new SCommand(":SYSTem:COMMunicate:SERial[:TYPE]:PARity?", new OnCommandEventHandler(QueryParity)),

                new SCommand(":INSTrument:SN#(1:7)?", new OnCommandEventHandler(QuerySerialNumber)),

                #region 調零指令
                new SCommand(":CALibration#(1:2)[:PRESsure]:ZERO:AUTO <Boolean>", new OnCommandEventHandler(SetPressureZero)),
                new SCommand(":CALibration#(1:2)[:PRESsure]:ZERO:AUTO?", new OnCommandEventHandler(QueryPressureZero)),
                #endregion
                #region 單位設置
                new SCommand(":UNIT#(1:2)[:PRESsure]?", new OnCommandEventHandler(GetPressureUnitName)),
                new SCommand(":UNIT#(1:2)[:PRESsure] <UnquoStr>", new OnCommandEventHandler(PACE_SetPressureUnitName)),
               
                new SCommand(":UNIT#(1:2)[:PRESsure]:DEFine#(1:6) <QuoteStr>|<UnquoStr>,<Numeric>", new OnCommandEventHandler(SetCustomUnits)),
                new SCommand(":UNIT#(1:2)[:PRESsure]:DEFine#(1:6)?", new OnCommandEventHandler(QueryCustomUnits)),
                
                //非標準指令
                new SCommand(":INStrument:UNIT?", new OnCommandEventHandler(QueryInstrumentUnitsAvailable)),
                new SCommand(":UNIT:CONVert?", new OnCommandEventHandler(PACE_GetUnitConvertCoefficients)),
                #endregion

                #region 狀態報告系統
                new SCommand(":STATus:OPERation:PRESsure:CONDition?", new OnCommandEventHandler(PACE_GetOperationCondition)),
                #endregion

                #region 測試用指令
                new SCommand("TEST#(1:10) [<UnquoStr>]", new OnCommandEventHandler(ScpiListener.DoNothing))
                #endregion
                );
            #endregion

            #region 添加壓力單位
            // The factor scales each unit to the base "v"; for example, 5 "mv" is 5 × 0.001 =
            // 0.005 v.
            ScpiListener.Entity.AddUnits(
                new UnitInfo(UnitType.Volt, "nv", "v", 0.000000001),
                new UnitInfo(UnitType.Volt, "uv", "v", 0.000001),
                new UnitInfo(UnitType.Volt, "mv", "v", 0.001),
                new UnitInfo(UnitType.Volt, "v", "v", 1),
                new UnitInfo(UnitType.Volt, "kv", "v", 1000),
                new UnitInfo(UnitType.Volt, "mav", "v", 1000000)
                );
            #endregion

            #region 添加事件處理函數
            // Uninitialize removes these handlers with new delegates built from the same methods,
            // and C# matches a delegate for removal by its target and method.
            Multimeter.Entity.OnMeasureValueOverranged += new OnMeasureValueOverrangedEventHandler(MeasureValueOverrangedEvent);
            Controller.Entity.OnOverpressureChanged += new OnOverpressureChangedEventHandler(PressureOverrangeChangedEvent);
            Controller.Entity.OnPressureValueChanged += new OnPressureValueChangedEventHandler(PressureValueChangedEvent);
            Controller.Entity.OnSystemExceptionOccurred += new OnSystemExceptionOccurredEventHandler(Entity_OnSystemExceptionOccurred);
            #endregion

            #region 狀態配置
            // Built here on each Initialize, so an Uninitialize/Initialize cycle starts with an
            // empty exception history.
            controllerExceptions = new List<string>();
            // The listener's error queue is capped at 50 items, the same size as the controller
            // exception window.
            ScpiListener.Entity.MaxCountOfErrorQueue = 50;

            // Fixed enable masks, written on every Initialize, so values a client set with *SRE or
            // *ESE do not survive a reinitialization.
            ScpiListener.Entity.StatusByteEnable = (StatusByteEnableRegister)236;// B11101100

            ScpiListener.Entity.StandardEventStatusEnable = (StandardEventStatusEnableRegister)185;// B10111001

            // 1表示已電源丟失
            ScpiListener.Entity.StandardEventStatus |= StandardEventStatusRegister.PowerLost;// 控制器斷電或重置

            // 允許"有壓力溢出報警"及"測量值溢出報警"報告
            ScpiListener.Entity.QuestionableDataStatusEnable = (QuestionableDataStatusEnableRegister)515;// B1000000011

            // PACE已經沒有壓力是否停止變化的區分，低四位都用於儀器的其他設置，故設為16
            ScpiListener.Entity.OperationStatusEnable = (OperationStatusEnableRegister)16;
            #endregion

            // Subscribed before the worker starts, so replies to the very first queued command are
            // collected.
            ScpiListener.Entity.OnOutBufferWrited += new ScpiListener.OnOutBufferWritedEventHandler(Entity_OnOutBufferWrited);
            StartGoThread();
        }

        /// <summary>
        /// Undoes Initialize: commands and units are cleared, all five event handlers are removed,
        /// and the worker is stopped before Initialized is reset.
        /// </summary>
        public void Uninitialize()
        {
            #region 反相加指令
            ScpiListener.Entity.ClearCommands();
            #endregion

            #region 反相加單位
            ScpiListener.Entity.ClearUnits();
            #endregion

            #region 反添加事件處理函數
            Multimeter.Entity.OnMeasureValueOverranged -= new OnMeasureValueOverrangedEventHandler(MeasureValueOverrangedEvent);
            Controller.Entity.OnOverpressureChanged -= new OnOverpressureChangedEventHandler(PressureOverrangeChangedEvent);
            Controller.Entity.OnPressureValueChanged -= new OnPressureValueChangedEventHandler(PressureValueChangedEvent);
            Controller.Entity.OnSystemExceptionOccurred -= new OnSystemExceptionOccurredEventHandler(Entity_OnSystemExceptionOccurred);
            ScpiListener.Entity.OnOutBufferWrited -= new ScpiListener.OnOutBufferWritedEventHandler(Entity_OnOutBufferWrited);
            #endregion
            // Stopped before Initialized is cleared, so a following Initialize does not find a
            // thread still referenced in onGoingThread.
            StopGoThread();
            Initialized = false;
        }
        #endregion

        #region 事件處理函數集
        /// <summary>
        /// Called from the transport side. The bytes are read as ASCII and trimmed, and the socket
        /// is stored so the reply goes back to the same client. When 10 commands are already
        /// waiting, the command is dropped and only a beep is given; nothing is queued as an error.
        /// The queue is locked against Go's reads and removal on the worker thread.
        /// </summary>
        public void WriteToCommandBuffer(byte[] buffer, ISocket socket)
        {
            // Trim removes surrounding whitespace, which includes line endings such as "\r\n",
            // before the text reaches the SCPI parser or the "129:" prefix checks in Go.
            string result = Encoding.ASCII.GetString(buffer, 0, buffer.Length).Trim();
            // The limit of 10 includes the command Go is currently running, because that entry is
            // removed only after processing.
            if (commandBuffer.Count < commandBufferSize)
            {
                lock (commandBuffer)
                    commandBuffer.Add(new CommandBuffer(result, socket));
            }
            else
            {
                // A full queue gives only an audible signal: no reply is sent and nothing is added
                // to the SCPI error queue.
                BeepError();
            }
        }

        /// <summary>
        /// Called each time a handler writes to the out buffer. Byte data is sent at once to the
        /// current command's socket. String data is accumulated in output, joined with ";", so a
        /// line holding two queries returns one reply: "A" followed by "B" becomes "A;B".
        /// </summary>
        void Entity_OnOutBufferWrited()
        {
            if(ScpiListener.Entity.OutBufferDataIsByte)//如果是byte数据
            {
                byte[] _buffer = ScpiListener.Entity.ReadBytesFromOutBuffer();
                socket.Send(_buffer);
            }
            else
            {
                    string _buffer = ScpiListener.Entity.ReadStringFromOutBuffer();
                    // Go sets output to empty before each command, so the first reply of a command
                    // starts the string and later replies are appended.
                    if (output != string.Empty)
                    {
                        output += ";" + _buffer;
                    }
                    else
                    {
                        output = _buffer;
                    }
            }
        }
        #endregion

        #region 錯誤處理出隊列函數

        /// <summary>
        /// Reply text for the command currently being processed. Go resets it and sends it; only
        /// Entity_OnOutBufferWrited fills it.
        /// </summary>
        string output;


        /// <summary>
        /// 向錯誤隊列加入執行錯誤。
        /// </summary>
        /// <param name="error">執行錯誤。</param>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo)
        {
            BeepError();
            string aString;
            // When ParamPart is empty, the Trim in the next line removes the trailing space this
            // format leaves.
            aString = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string message = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), aString.Trim());
            LogHelper.WriteError(typeof(iComm), message);
            // Only codes whose magnitude is 200–299 (execution) or 300–399 (device-specific) are
            // queued; a CustomError outside both ranges is beeped and logged but never reaches
            // :SYST:ERR?.
            if ((Math.Abs((int)error) >= 200) && (Math.Abs((int)error) <= 299))
            {
                ScpiListener.Entity.AddItemToErrorQueue(message, ErrorType.ExecutionError);
            }
            else if ((Math.Abs((int)error) >= 300) && (Math.Abs((int)error) <= 399))
            {
                ScpiListener.Entity.AddItemToErrorQueue(message, ErrorType.DeviceSpecificError);
            }
        }

        /// <summary>
        /// 向錯誤隊列加入執行錯誤。
        /// </summary>
        /// <param name="error">執行錯誤。</param>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            BeepError();
            string aString;
            aString = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string message = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), aString.Trim());
            LogHelper.WriteError(typeof(iComm), message);
            ScpiListener.Entity.AddItemToErrorQueue(message, ErrorType.ExecutionError);

        }
        /// <summary>
        /// 向錯誤隊列加入執行錯誤。
        /// </summary>
        /// <param name="error">執行錯誤。</param>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void AddMessageToErrorQueue(DeviceSpecificError error, CommandInfo commandInfo)
        {
            BeepError();
            string aString;
            aString = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string message = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), aString.Trim());
            LogHelper.WriteError(typeof(iComm), message);
            ScpiListener.Entity.AddItemToErrorQueue(message, ErrorType.DeviceSpecificError);
        }
        /// <summary>
        /// 向錯誤隊列加入執行錯誤。
        /// </summary>
        /// <param name="error">執行錯誤。</param>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void AddMessageToErrorQueue(CommandError error, CommandInfo commandInfo)
        {
            BeepError();
            string aString;
            aString = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string message = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), aString.Trim());
            LogHelper.WriteError(typeof(iComm), message);
            ScpiListener.Entity.AddItemToErrorQueue(message, ErrorType.CommandError);
        }
        #endregion

        #region 壓力控制及讀取線程

        /// <summary>
        /// Clears the exit flag first, so a restart after StopGoThread loops again. A new thread is
        /// created only when none is recorded.
        /// </summary>
        void StartGoThread()
        {
            exitGoThread = false;
            if (onGoingThread == null)
            {
                onGoingThread = new Thread(Go);
                onGoingThread.Start();
            }
        }

        /// <summary>
        /// Sets the exit flag and allows 100 ms for Go to finish its current pass before aborting
        /// it. Any exception from the abort is swallowed, and the field is always cleared so
        /// StartGoThread can create a fresh thread.
        /// </summary>
        void StopGoThread()
        {
            if (onGoingThread != null)
            {
                exitGoThread = true;
                Thread.Sleep(100);
                try
                {
                    onGoingThread.Abort();
                    Thread.Sleep(100);
                }
                catch
                {
                }
                finally
                {
                    onGoingThread = null;
                }
            }
        }
        bool exitGoThread = false;
        Thread onGoingThread = null;
        /// <summary>
        /// Worker loop. Each pass peeks at the oldest command, processes it with the reply target
        /// set to its own socket, and removes it in finally whatever happens. It then sleeps 10 ms,
        /// so the queue is polled about every 10 ms even when empty.
        /// </summary>
        void Go()
        {
            while (!exitGoThread)
            {
                lock (commLocker)
                {
                    if (commandBuffer.Count > 0)
                    {
                        // Taken under the queue's lock: an Add under way counts the entry
                        // before it stores it.
                        CommandBuffer next;
                        lock (commandBuffer)
                            next = commandBuffer[0];
                        string command = next.Command;
                        // Every reply path below, and byte output from Entity_OnOutBufferWrited,
                        // uses this field, so it must be set before processing starts.
                        socket = next.Socket;
                        // Only the first 200 characters of a long command are logged; the command
                        // itself is processed in full.
                        if (command.Length > 200)
                        {
                            LogHelper.WriteInfo(typeof(iComm), string.Format("Remote: {0},{1}", socket.ToString(), command.Substring(0, 200)));
                        }
                        else
                        {
                            LogHelper.WriteInfo(typeof(iComm), string.Format("Remote: {0},{1}", socket.ToString(), command));
                        }
                        // Cleared before processing so a reply never carries text left over from
                        // the previous command.
                        output = string.Empty;
                        try
                        {
                            // Routes module pass-through commands by a three-digit prefix. For
                            // "131:ABC", moduleIndex is 131, Remove(0, 4) leaves "ABC", and the
                            // module's reply is sent as is without using the SCPI out buffer.
                            if (command.StartsWith("129:") || command.StartsWith("130:") || command.StartsWith("131:") 
                                || command.StartsWith("132:") || command.StartsWith("133:"))
                            {
                                byte moduleIndex = byte.Parse(command.Split(':')[0]);
                                string newCommand = command.Remove(0, 4);
                                string fwRsp = Controller.Entity.FwModuleCommand(moduleIndex, newCommand);
                                socket.Send(fwRsp);
                            }
                            else
                            {
                                #region PACE
                                // A command the listener rejects still gets output sent, which may
                                // be empty; the beep is the only extra signal here.
                                if (!ScpiListener.Entity.ProcessCommand(command))
                                {
                                    BeepError();
                                }
                                socket.Send(output);
                                #endregion
                            }
                        }
                        catch (Exception ex)
                        {
                            BeepError();
                            LogHelper.WriteError(GetType(), string.Format("iComm: {0}", ex.Message));
                        }
                        finally
                        {
                            // Always runs, so a command that throws cannot block the queue by
                            // staying at index 0.
                            lock (commandBuffer)
                                commandBuffer.RemoveAt(0);
                        }
                    }
                    Thread.Sleep(10);
                }
            }
        }

        #endregion

        /// <summary>
        /// The single audible failure signal used for a full queue, rejected commands, handler
        /// exceptions and every queued error.
        /// </summary>
        private void BeepError()
        {
            BradaTia.Advantech.ISusi.Beep(100, 2);
        }
        #region ho指令集實現
        /// <summary>
        /// ':LOC'指令，切換到本地模式。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void PACE_SetLocalMode(CommandInfo commandInfo)
        {
            Dalrafen.Libs.ScreenLocker.Entity.Lcoked = false;
        }

        /// <summary>
        /// ':REMOTE指令，':REMote'、':REMote ON'或':REMote 1'設置到遠程模式禁用按鍵功能(例外: Local鍵)。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void PACE_SetRemoteMode(CommandInfo commandInfo)
        {
            // Sets the screen lock for the duration of remote control; :LOC clears it.
            Dalrafen.Libs.ScreenLocker.Entity.Lcoked = true;
        }
        #endregion

        #region TCP/IP interface
        /// <summary>
        /// The adapter's physical address is sent in double quotes after the optional header.
        /// </summary>
        private void QueryEthernetMac(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":INST:MAC " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}\"{1}\"", temp, Dalrafen.Libs.NetworkAdapter.Entity.PhysicalAddress));
        }
        #endregion

        #region 系統信息及命令
        /// <summary>
        /// Host的固件版本。
        /// </summary>
        public void QueryVersionByIndex(CommandInfo commandInfo)
        {
            string response;
            switch (commandInfo.NumericSuffix[0])
            {
                case 2:
                    response = string.Format("{0} {1}", "MPC-HOST", Assembly.GetEntryAssembly().GetName().Version.ToString());
                    break;
                case 3:
                    // An empty version text is treated as a failed read, the same as the false
                    // returns in the cases below.
                    response = Controller.Entity.FwVersion.ToString();
                    if (response == string.Empty)
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    break;
                case 4:
                    response = Controller.Entity.HwVersion.ToString();
                    if (response == string.Empty)
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    break;
                case 5:
                    IVersion aFwVersion = new IVersion();
                    if (!Multimeter.Entity.GetFirmwareVersion(out aFwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = aFwVersion.Text;
                    break;
                case 6:
                    IVersion aHwVersion = new IVersion();
                    if (!Multimeter.Entity.GetHardwareVersion(out aHwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = aHwVersion.Text;
                    break;
                case 7: //BIOS版次
                    response = BradaTia.Advantech.ISusi.SusiGetBIOSVersion();
                    break;
                case 8: //04版次
                    IVersion _aFwVersion = new IVersion();
                    if (!FieldBus.Entity.GetFirmwareVersion(out _aFwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = _aFwVersion.Text;
                    break;
                case 9: //04版次
                    IVersion _aHwVersion = new IVersion();
                    if (!FieldBus.Entity.GetHardwareVersion(out _aHwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = _aHwVersion.Text;
                    break;
                case 10:
                    IVersion aBoosterFwVersion = new IVersion();
                    if (!Controller.Entity.GetBoosterFirewareVersion(out aBoosterFwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = aBoosterFwVersion.Text;
                    break;
                case 11:
                    IVersion aBoosterHwVersion = new IVersion();
                    if (!Controller.Entity.GetBoosterHardwareVersion(out aBoosterHwVersion))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    response = aBoosterHwVersion.Text;
                    break;
                default:
                    response = "1999.0";
                    break;
            }
            string _response = IsRespHeaderWithPace
                                   ? string.Format(":INST:VERS{0} ", commandInfo.NumericSuffix[0] > 1
                                                                         ? commandInfo.NumericSuffix[0].ToString()
                                                                         : string.Empty)
                                   : string.Empty;
            // The version text is always sent in double quotes.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}\"{1}\"", _response, response));
        }

        /// <summary>
        /// Parsed as a float and truncated, so "9600.0" gives 9600. The new rate is applied to the
        /// serial client first and then written from the client's property into section SerialPort
        /// of Serialport.config.
        /// </summary>
        private void SetBaudRate(CommandInfo commandInfo)
        {
            iProfile _iProfile = new iProfile(string.Format("{0}\\Profile\\Serialport.config", ApplicationEx.StartupPath));
            iSerialClient.Entity.BaudRate = (int)float.Parse(commandInfo.ParamInfo[0].Value);
            _iProfile.SetValue("SerialPort", "Baudrate", iSerialClient.Entity.BaudRate);
        }

        private void SetParity(CommandInfo commandInfo)
        {
            iProfile _iProfile = new iProfile(string.Format("{0}\\Profile\\Serialport.config", ApplicationEx.StartupPath));
            // Parsed without regard to case, so "even" and "EVEN" both give Parity.Even before the
            // value is saved to the profile.
            iSerialClient.Entity.Parity = (Parity)Enum.Parse(typeof(Parity), commandInfo.ParamInfo[0].Value, true);
            _iProfile.SetValue("SerialPort", "Parity", iSerialClient.Entity.Parity);
        }

        private void QueryBaudRate(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SYST:COMM:SER:BAUD " : string.Empty;
            // Reports the value held by the serial client, not the one stored in the profile file.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, iSerialClient.Entity.BaudRate.ToString()));
        }

        private void QueryParity(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SYST:COMM:SER:TYPE:PAR " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, iSerialClient.Entity.Parity.ToString()));
        }

        /// <summary>
        /// 查詢序列號。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        public void QuerySerialNumber(CommandInfo commandInfo)
        {
            string serialNumber;
            string SrvNumber = string.Empty;
            switch (commandInfo.NumericSuffix[0])
            {
                case 1:
                    iProfile aHostProfile = new iProfile(string.Format("{0}\\Profile\\Host.config", ApplicationEx.StartupPath));
                    serialNumber = aHostProfile.GetValue("Host", "SerialNumber", "?");
                    break;
                case 2:
                    serialNumber = Controller.Entity.SerialNumber;
                    break;
                case 3:
                    if(!Multimeter.Entity.GetSerialNumber(out SrvNumber))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    serialNumber = SrvNumber;
                    break;
                case 4:
                    if (!FieldBus.Entity.GetSerialNumber(out SrvNumber))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    serialNumber = SrvNumber;
                    break;
                case 5:
                    if (!Controller.Entity.GetBoosterSerialNumber(out SrvNumber))
                    {
                        AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                        return;
                    }
                    serialNumber = SrvNumber;
                    break;
                default:
                    serialNumber = string.Empty;
                    return;
            }
            string _response = IsRespHeaderWithPace ? ":INST:SN " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, serialNumber));
        }
        #endregion

        #region 供氣部子系統
        /// <summary>
        /// 查詢輸出的狀態。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void GetOutputState(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":OUTP:STAT " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(_response + (Controller.Entity.Status == ControlStatus.Control ? "1" : "0"));
        }

        /// <summary>
        /// 設置輸出的狀態。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void SetOutputState(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo[0].Value == "1")
            {
                if (!Controller.Entity.SetControl())
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                }
            }
            else
            {
                if (!Controller.Entity.SetMeasure())
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                }
            }
        }

        /// <summary>
        /// The second suffix selects the value: COMP1 reports PressureSupply, and COMP2 (any other
        /// value) reports PressureVSupply.
        /// </summary>
        private void QueryCompensate(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:COMP " : string.Empty;
            string PReference = string.Empty;
            if (commandInfo.NumericSuffix[1] == 1)
            {
                PReference = Controller.Entity.PressureSupply.ToString();
            }
            else
            {
                PReference = Controller.Entity.PressureVSupply.ToString();
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, PReference));
        }
        /// <summary>
        /// 設置壓力調整容許值。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void SetPressureTolerance(CommandInfo commandInfo)
        {
            float stabilityMinimum = 0.003f;
            float stabilityMaximum = 1;
            float values = float.Parse(commandInfo.ParamInfo[0].Value);

            if (values >= stabilityMinimum && values <= stabilityMaximum)
            {
                ControlParameters aControlParameters = new ControlParameters();
                aControlParameters.Load();
                aControlParameters.Stability = values;
                if (Controller.Entity.SetControlParameters(aControlParameters))
                {
                    aControlParameters.Save();
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_configure_control_parameters, commandInfo);
                }
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
            }
        }

        /// <summary>
        /// 查詢壓力調整容許值。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryPressureTolerance(CommandInfo commandInfo)
        {
            // Reads Stability from the saved control parameters rather than from the controller.
            ControlParameters aControlParameters = new ControlParameters();
            aControlParameters.Load();
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:INL " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, aControlParameters.Stability));
        }
        #endregion

        #region 壓力控制子系統
        #region 壓力設置控制
        /// <summary>
        /// 設置壓力。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void SetPressure(CommandInfo commandInfo)
        {
            float value = float.Parse(commandInfo.ParamInfo[0].Value);
            float vacuum = 0;
            if (Controller.Entity.Driving != Drivings.External)
            {
                // The limits are rounded to the display decimals first, so a value typed at
                // display resolution can equal a limit whose stored value has more digits.
                if (value >= (float)Math.Round(Controller.Entity.SetpointLower,Controller.Entity.Decimals) && value <= (float)Math.Round(Controller.Entity.SetpointUpper, Controller.Entity.Decimals))
                {
                    //ok
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                    return;
                }
            }
            else
            {
                if (Controller.Entity.PressureType == PressureType.Absolute)
                {
                    // Only computed for absolute pressure, so for gauge pressure vacuum stays 0
                    // and a target of 0 is the vent value.
                    vacuum = (float)PressureUnits.ConvertFromKPa(100, Controller.Entity.PressureUnit);
                    vacuum = (float)Math.Round(vacuum, Controller.Entity.Decimals);
                }
                if (value == vacuum || (value >= (float)Math.Round(Controller.Entity.SetpointLower, Controller.Entity.Decimals) && value <= (float)Math.Round(Controller.Entity.SetpointUpper, Controller.Entity.Decimals)))
                {
                    //PACE 的雙回路無限制
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                    return;
                }
            }
            // The target is stored before the mode changes. If SetTargetPressure fails, no mode
            // change is attempted.
            if (!Controller.Entity.SetTargetPressure(value))
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_target_pressure, commandInfo);
            }
            else
            {
                if (Controller.Entity.Driving == Drivings.External)
                {
                    // Exact float comparison against the rounded vacuum value, so only text that
                    // parses to that same number vents; 100.0001 with 3 decimals does not.
                    if (value == vacuum)
                    {
                        if (!Controller.Entity.Vent())
                        {
                            AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                        }
                        return;
                    }
                }
                if (!Controller.Entity.SetControl())
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                }
            }
        }

        /// <summary>
        /// 查詢設置的壓力。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryPressure(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:LEV:IMM:AMPL " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, Controller.Entity.TargetPressure));
        }

        /// <summary>
        /// 設置壓力源是否處於大氣狀態，效果與0壓力相同。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        public void SetPressureVentState(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo[0].Value == "1")
            {
                if (!Controller.Entity.Vent())
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                    return;
                }
            }
            else
            {
                if (!Controller.Entity.SetMeasure())
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_set_pressure_mode, commandInfo);
                    return;
                }
            }

        }

        /// <summary>
        /// 獲取壓力源是否處於大氣狀態。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void GetPressureVentState(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:LEV:IMM:AMPL:VENT " : string.Empty;
            int ventState = 0;

            if (Controller.Entity.Status == ControlStatus.Vent)
            {
                float pressure = 0f;
                if (Controller.Entity.PressureType == PressureType.Absolute)
                    pressure = Math.Abs(Controller.Entity.Pressure - Controller.Entity.Atmosphere);
                else
                    pressure = Math.Abs(Controller.Entity.Pressure);
                float range = Math.Max(Math.Abs(Controller.Entity.URV), Math.Abs(Controller.Entity.LRV));
                ventState = pressure <= range * 0.01 ? 0 : 1;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, ventState));
        }

        #endregion

        #region 壓力控制相關状态查询
        /// <summary>
        /// 查詢壓力下限。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryPressureRangeLower(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:RANG:LOW " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}\"{1}{2}{3}\"",
                                                               _response,
                                                               Controller.Entity.LRV,
                                                               Controller.Entity.PressureUnit.Alias,
                                                               Controller.Entity.PressureType == PressureType.Absolute ? "a" : "g"
                                                               ));
        }

        /// <summary>
        /// 查詢壓力上限。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void PACE_QueryPressureRange(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SOUR:PRES:RANG " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}\"{1}{2}{3}\"",
                                                               temp,
                                                               Controller.Entity.URV,
                                                               Controller.Entity.PressureUnit.Alias,
                                                               Controller.Entity.PressureType == PressureType.Absolute ? "a" : "g"
                                                               ));
        }

        /// <summary>
        /// Limits come from Controller.config under the controller's category key and fall back to
        /// SlewRateLower/Upper. They are treated as kPa, converted to the current unit and rounded
        /// to 4 places; a 10 kPa limit becomes 0.1 in bar. "min" or "max", in any case, take the
        /// limit exactly. Other values are range-checked, then applied and saved like the
        /// tolerance.
        /// </summary>
        private void SetPressureSlew(CommandInfo commandInfo)
        {
            iProfile aProfile = new iProfile(string.Format("{0}\\Profile\\Controller.config", ApplicationEx.StartupPath));
            float minSlewRate = float.Parse(aProfile.GetValue(Controller.Entity.ConfigCategoryAndVersion, "MinSlewrate", Controller.Entity.SlewRateLower.ToString()));
            float maxSlewRate = float.Parse(aProfile.GetValue(Controller.Entity.ConfigCategoryAndVersion, "MaxSlewrate", Controller.Entity.SlewRateUpper.ToString()));
            float slewRateMinimum = (float)Math.Round(PressureUnits.ConvertFromKPa(minSlewRate, Controller.Entity.PressureUnit), 4);
            float slewRateMaximum = (float)Math.Round(PressureUnits.ConvertFromKPa(maxSlewRate, Controller.Entity.PressureUnit), 4);
            float value;
            if ("min".Equals(commandInfo.ParamInfo[0].Value, StringComparison.InvariantCultureIgnoreCase))
                value = slewRateMinimum;
            else if ("max".Equals(commandInfo.ParamInfo[0].Value, StringComparison.InvariantCultureIgnoreCase))
                value = slewRateMaximum;
            else
                value = float.Parse(commandInfo.ParamInfo[0].Value);

            if (value >= slewRateMinimum && value <= slewRateMaximum)
            {
                ControlParameters aControlParameters = new ControlParameters();
                aControlParameters.Load();
                aControlParameters.SlewRate = value;
                if (Controller.Entity.SetControlParameters(aControlParameters))
                {
                    aControlParameters.Save();
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_configure_control_parameters, commandInfo);
                }
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
            }
        }
        /// <summary>
        /// Reads SlewRate from the saved control parameters; the optional LOWer/UPPer parameter is
        /// not examined.
        /// </summary>
        private void QueryPressureSlew(CommandInfo commandInfo)
        {
            ControlParameters aControlParameters = new ControlParameters();
            aControlParameters.Load();
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:SLEW " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, aControlParameters.SlewRate));
        }
        /// <summary>
        /// The parameter is compared with the full word "MAXimum", ignoring case; any other value,
        /// including "LINear", selects linear mode. The change is saved only when the controller
        /// accepts it.
        /// </summary>
        private void SetPressureSlewType(CommandInfo commandInfo)
        {
            ControlParameters aControlParameters = new ControlParameters();
            aControlParameters.Load();
            if (commandInfo.ParamInfo[0].Value.Equals("MAXimum", StringComparison.CurrentCultureIgnoreCase))
            {
                aControlParameters.SlewType = SlewType.Max;
            }
            else
            {
                aControlParameters.SlewType = SlewType.Line;
            }

            if (Controller.Entity.SetControlParameters(aControlParameters))
            {
                aControlParameters.Save();
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Failed_to_configure_control_parameters, commandInfo);
            }
        }
        private void QueryPressureSlewType(CommandInfo commandInfo)
        {
            ControlParameters aControlParameters = new ControlParameters();
            aControlParameters.Load();
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:SLEW:MODE " : string.Empty;
            // Sends the short forms "MAX" or "LIN" for the saved slew mode.
            ScpiListener.Entity.WriteToOutBuffer(_response + (aControlParameters.SlewType == SlewType.Max ? "MAX" : "LIN"));
        }
        /// <summary>
        /// 查設定量效能。
        /// </summary>
        private void PACE_QueryPressureSetpointEffort(CommandInfo commandInfo)
        {
            string _response = IsRespHeaderWithPace ? ":SOUR:PRES:EFF " : string.Empty;
            float aRate = 0f;
            if (Controller.Entity.Status == ControlStatus.Control)
            {
                float targetpressure = Controller.Entity.TargetPressure;
                float pressure = Controller.Entity.Pressure;
                // A target within ±0.00001 is treated as zero to avoid dividing by it: a positive
                // pressure gives −100, a negative one 100, and exactly zero gives 0.
                if ((targetpressure > -0.00001 && targetpressure < 0.00001) )
                {
                    if (pressure > 0)
                        aRate = -100;
                    else if (pressure < 0)
                        aRate = 100;
                    else
                        aRate = 0;
                }
                else
                    aRate = (targetpressure - pressure) * 100 / targetpressure;
                if (aRate > 100)
                    aRate = 100;
                else if (aRate < -100)
                    aRate = -100;
            }
            ScpiListener.Entity.WriteToOutBuffer(_response + aRate.ToString());
        }
        #endregion
        #endregion

        #region 狀態報告系統

        /// <summary>
        /// 獲取操作狀態的狀態條件。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void PACE_GetOperationCondition(CommandInfo commandInfo)
        {
            ushort aResult = 0;
            aResult |= 0x01;
            if (Controller.Entity.IsStabled)
                aResult |= 0x04;
            aResult |= 0x08;
            aResult |= 0x10;
            aResult |= 0x100;
            string _response = ":STAT:OPER:PRES:COND ";
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", _response, aResult));
        }

        /// <summary>
        /// 有壓力溢出發生時，設置問題數據狀態的壓力溢出位。
        /// </summary>
        private void PressureOverrangeChangedEvent(Controller sender, bool isOverrange)
        {
            if (isOverrange)
            {
                ScpiListener.Entity.QuestionableDataStatus |= QuestionableDataStatusRegister.Pressure_overrange;
            }
        }

        /// <summary>
        /// 有測量值溢出發生時，設置問題數據狀態的溢出位。
        /// </summary>
        private void MeasureValueOverrangedEvent(Multimeter sender, bool isOverrange)
        {
            if (isOverrange)
            {
                if (Multimeter.Entity.Mission.Mode == MeasuringMode.AuxiliaryMeasure)
                {
                    ScpiListener.Entity.QuestionableDataStatus |= QuestionableDataStatusRegister.Auxiliary_overrange;
                }
                else
                {
                    ScpiListener.Entity.QuestionableDataStatus |= QuestionableDataStatusRegister.Primary_overrange;
                }
            }
        }

        /// <summary>
        /// 補壓值發生變化。
        /// </summary>
        private void PressureValueChangedEvent(Controller sender, float value)
        {
            ScpiListener.Entity.OperationStatus |= OperationStatusRegister.Setpoint_changed;
        }

        /// <summary>
        /// 設置操作狀態的狀態允許寄存器。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void SetOperationEnableRegister(CommandInfo commandInfo)
        {
            int _value = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value));
            if (!(_value >= 0 && _value <= 65535))
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            ScpiListener.Entity.OperationStatusEnable = (OperationStatusEnableRegister)_value;
        }

        /// <summary>
        /// 獲取操作狀態的狀態條件。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryOperationEnableRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.OperationStatusEnable));
        }

        /// <summary>
        /// 獲取操作狀態的事件條件。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryOperationEventRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.OperationStatus));
            ScpiListener.Entity.OperationStatus = 0;
        }
        #region 系統錯誤與異常狀态

        /// <summary>
        /// 設置問題數據狀態的狀態允許寄存器。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void SetQuestionableEnableRegister(CommandInfo commandInfo)
        {
            int _value = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value));
            if (!(_value >= 0 && _value <= 65535))
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            ScpiListener.Entity.QuestionableDataStatusEnable = (QuestionableDataStatusEnableRegister)_value;
        }

        /// <summary>
        /// 獲取問題數據狀態的狀態條件。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryQuestionableEnableRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.QuestionableDataStatusEnable));
        }

        /// <summary>
        /// 獲取問題數據狀態的事件條件。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryQuestionableEventRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.QuestionableDataStatus));
            ScpiListener.Entity.QuestionableDataStatus = 0;
        }
        #endregion

        /// <summary>
        /// 恢復狀態。
        /// </summary>
        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void PresetStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.QuestionableDataStatusEnable = 0;
            ScpiListener.Entity.OperationStatusEnable = 0;
        }


        #endregion
        #region IEEE-488 公共指令子系統

        /// <summary>
        /// Clears the status byte, all three event registers and the error queue; the enable masks
        /// are left unchanged.
        /// </summary>
        private void ClearStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.StatusByte = 0;
            ScpiListener.Entity.StandardEventStatus = 0;
            ScpiListener.Entity.QuestionableDataStatus = 0;
            ScpiListener.Entity.OperationStatus = 0;
            ScpiListener.Entity.ClearErrorQueue();
        }

        /// <summary>
        /// The rounded value must fit in 0–255; anything else queues Data_out_of_range and leaves
        /// the mask unchanged.
        /// </summary>
        private void SetStandardEventStatusEnableRegister(CommandInfo commandInfo)
        {
            int _value = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value));
            if (!(_value >= 0 && _value <= 255))
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            ScpiListener.Entity.StandardEventStatusEnable = (StandardEventStatusEnableRegister)_value;
        }

        private void QueryStandardEventStatusEnableRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.StandardEventStatusEnable));
        }

        /// <summary>
        /// Read-and-clear, so the PowerLost bit set in Initialize appears in the first *ESR? only.
        /// </summary>
        private void QueryStandardEventStatusRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.StandardEventStatus));
            ScpiListener.Entity.StandardEventStatus = 0;
        }

        /// <param name="commandInfo">SCPI命令解釋類型。</param>
        private void QueryIdentification(CommandInfo commandInfo)
        {
            iProfile aProfile = new iProfile(string.Format("{0}\\Profile\\Host.config", ApplicationEx.StartupPath));
            string SrvNumber = aProfile.GetValue("Host", "SerialNumber", "?");
            string manufacturer = SrvNumber.Trim(new char[] { '\0' });
            ScpiListener.Entity.WriteToOutBuffer(string.Format("'{0}',{1} {2}", manufacturer, "MPC-HOST", ApplicationEx.HostVersionText));
        }

        private void SetOperationCompleteStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.StandardEventStatus |= StandardEventStatusRegister.Operation_complete;
        }

        /// <summary>
        /// Replies "1" at once without checking any pending state.
        /// </summary>
        private void QueryOperationCompleteStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer("1");
        }

        /// <summary>
        /// Without the reboot helper next to the application, the operating system is rebooted.
        /// With it, the wireless adapter is reset first when open and the helper is started with
        /// the program's location as its argument.
        /// </summary>
        private void Reset(CommandInfo commandInfo)
        {
            string filePath = string.Format("{0}\\App.Reboot.exe", ApplicationEx.StartupPath);
            if (!File.Exists(filePath))
            {
                BradaTia.OS.Core.Reboot();
            }
            else
            {
                if (WLAN.Entity.IsOpen)
                {
                    WLAN.Entity.NetworkReset();
                    WLAN.Entity.SoftwareReset();
                }
                // The entry assembly's CodeBase is passed as the helper's argument; this process
                // is not stopped here.
                Process.Start(filePath, Assembly.GetEntryAssembly().GetName().CodeBase);
            }
        }

        private void SetStatusByteEnableRegister(CommandInfo commandInfo)
        {
            int _value = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value));
            if (!(_value >= 0 && _value <= 255))
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            ScpiListener.Entity.StatusByteEnable = (StatusByteEnableRegister)_value;
        }

        private void QueryStatusByteEnableRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.StatusByteEnable));
        }

        /// <summary>
        /// Unlike the event register queries, the status byte is reported without being cleared.
        /// </summary>
        private void QueryStatusByteRegister(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)ScpiListener.Entity.StatusByte));
        }
        #endregion

        #region SCPI系統指令
        /// <summary>
        /// ho指令集
        /// </summary>
        private void PACE_QueryErrorMessage(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SYST:ERR " : string.Empty;
            string errorStr = ScpiListener.Entity.GetItemFromErrorQueue();
            if (errorStr == null)
                errorStr = string.Empty;
            errorStr = errorStr.Replace('"', ' ');
            ScpiListener.Entity.WriteToOutBuffer(temp + errorStr);
        }
        #endregion

        #region 單位
        private void GetPressureUnitName(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":UNIT:PRES " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", temp, Controller.Entity.PressureUnit.Alias));
        }

        /// <summary>
        /// The unit must be known by name and accepted by the controller; otherwise an execution
        /// error is queued and the unit stays as it was. The cast to object compares against null
        /// by reference, bypassing any == overload on PressureUnit.
        /// </summary>
        private void PACE_SetPressureUnitName(CommandInfo commandInfo)
        {
            string unitName = commandInfo.ParamInfo[0].Value.Trim();
            PressureUnit unit = PressureUnits.GetUnitByName(unitName);
            if ((object)unit != null && Controller.Entity.IsQualifiedPressureUnit(unit))
            {
                Controller.Entity.PressureUnit = unit;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
            }
        }

        /// <summary>
        /// The second numeric suffix 1–6 selects a slot, stored 0-based: DEF3 writes slot 2 and the
        /// profile section "2"; a slot past the custom units (5 by default) is out of range. The name,
        /// without its quotes, and the factor are changed in memory first and then written to
        /// Pressure.config.
        /// </summary>
        private void SetCustomUnits(CommandInfo commandInfo)
        {
            int index = commandInfo.NumericSuffix[1] - 1;
            if (index >= PressureUnits.Customs.Length)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            // The factor is parsed before anything changes, so a malformed number throws and
            // leaves both memory and the profile untouched.
            double factor = double.Parse(commandInfo.ParamInfo[1].Value);
            string name = commandInfo.ParamInfo[0].Value.Trim('"');
            PressureUnits.Customs[index].Name = name;
            PressureUnits.Customs[index].Factor = factor;
            iProfile _iProfile = new iProfile(string.Format("{0}\\Profile\\Pressure.config", ApplicationEx.StartupPath));
            _iProfile.SetValue(index.ToString(), "Name", name);
            _iProfile.SetValue(index.ToString(), "Factor", factor);
        }

        /// <summary>
        /// The check "suffix &gt; Length" covers the same slots as SetCustomUnits' "suffix − 1
        /// &gt;= Length". The reply is the slot's name and factor, comma-separated.
        /// </summary>
        private void QueryCustomUnits(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":UNIT:PRES:DEF " : string.Empty;
            if (commandInfo.NumericSuffix[1] > PressureUnits.Customs.Length)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1},{2}",
                                                               temp,
                                                               PressureUnits.Customs[commandInfo.NumericSuffix[1] - 1].Name,
                                                               PressureUnits.Customs[commandInfo.NumericSuffix[1] - 1].Factor));
        }

        /// <summary>
        /// Lists the units in which the full range still fits the controller's digit setting. The
        /// range is the larger of |URV| and |LRV|, converted into each unit and rounded up. The
        /// unit is listed when Formatter.Integerbits of that value is no more than Digits; for
        /// example, a 700 kPa range is tested as 700000 in Pa and 7 in bar.
        /// </summary>
        private void QueryInstrumentUnitsAvailable(CommandInfo commandInfo)
        {
            double range = Math.Abs(Controller.Entity.URV) > Math.Abs(Controller.Entity.LRV) ? Math.Abs(Controller.Entity.URV) : Math.Abs(Controller.Entity.LRV);
            List<string> units = new List<string>();
            foreach (PressureUnit unit in PressureUnits.Collection)
            {
                double value = PressureUnits.Convert(range, Controller.Entity.PressureUnit, unit);
                int integerBits = Formatter.Integerbits((long)Math.Ceiling(value));
                if (integerBits <= Controller.Entity.Digits)
                {
                    units.Add(unit.ToString());
                }
            }
            string temp = IsRespHeaderWithPace ? ":INST:UNIT " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(temp + string.Join(",", units.ToArray()));
        }

        /// <summary>
        /// Sends the conversion factor of the current pressure unit.
        /// </summary>
        private void PACE_GetUnitConvertCoefficients(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":UNIT:CONV " : string.Empty;
            ScpiListener.Entity.WriteToOutBuffer(temp + Controller.Entity.PressureUnit.Factor);
        }
        #endregion

        /// <summary>
        /// 設置壓力歸零。
        /// </summary>
        private void SetPressureZero(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo.Length < 1)
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return;
            }
            // Kept for SCPIZero, which reports its errors against this command from its own
            // thread.
            ZeroCommandInfo = commandInfo;
            string value = commandInfo.ParamInfo[0].Value.Trim();
            lock (lockObj)
            {
                if (value == "0")
                {
                    if (_ZeroRuning)
                    {
                        manualEvetn.Set();
                        _ZeroRuning = false;
                    }
                }
                else if (value == "1")
                {
                    if (!_ZeroRuning)
                    {
                        _ZeroRuning = true;
                        _ZeroThread = new Thread(new ThreadStart(SCPIZero));
                        _ZeroThread.Start();
                        // Clears any signal left by an earlier "0", which would otherwise end the
                        // new run's wait at once.
                        manualEvetn.Reset();
                    }
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_zero_pressure_module, commandInfo);
                }
            }
        }

        /// <summary>
        /// Reads the running flag under the same lock that SetPressureZero uses. The header is
        /// always included.
        /// </summary>
        private void QueryPressureZero(CommandInfo commandInfo)
        {
            lock (lockObj)
            {

                string temp = ":CAL:PRES:ZERO:AUTO ";
                if (_ZeroRuning)
                    ScpiListener.Entity.WriteToOutBuffer(temp + "1");
                else
                    ScpiListener.Entity.WriteToOutBuffer(temp + "0");
            }
        }

        /// <summary>
        /// Takes a medium (AIR, NITRogen or a custom density in kg/m³) and a height in m, which is
        /// multiplied by 100 before the range check. The custom density must be between 0 and
        /// 10, or the English-unit equivalent; the height must end up within ±1000, or its English
        /// equivalent. Either failure queues an out-of-range error and saves nothing. Medium names
        /// are compared exactly as written, so only the full "NITRogen" and "AIR" spellings are
        /// matched.
        /// </summary>
        public void SetHeadCorrectionParam(CommandInfo commandInfo)
        {
            //本机数据
            GasHead aGasHead = new GasHead();
            // The saved settings are loaded first, so values this command does not set are kept
            // when it saves.
            aGasHead.Load();

            #region 氣體密度
            if (commandInfo.ParamInfo[0].Value == "NITRogen")
            {
                aGasHead.DensityType = DensityType.Nitrogen;
            }
            else if (commandInfo.ParamInfo[0].Value == "AIR")
            {
                aGasHead.DensityType = DensityType.Air;
            }
            else   //自定义密度值
            {
                double densityMin =  0;
                // With English dimensions the limit is the English-unit equivalent of 10 kg/m³,
                // given by Head.DensityMetrictoEng.
                double densityMax = aGasHead.Dimension==Dimension.Metric?10:Head.DensityMetrictoEng(10);
                double density = double.Parse(commandInfo.ParamInfo[0].Value);
                if (density >= densityMin && density <= densityMax)
                {
                    aGasHead.CustomDensity = density;
                    aGasHead.DensityType = DensityType.Custom;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                    return;
                }
            }
            #endregion

            #region 校正參考位置
            double heightMin = aGasHead.Dimension == Dimension.Metric ? -1000 : Head.HeightMetrictoEng(-1000);
            double heightMax = aGasHead.Dimension == Dimension.Metric ? 1000 : Head.HeightMetrictoEng(1000);
            // "2.5" becomes 250, which is inside ±1000, so the metric input limit is ±10 m.
            double height = double.Parse(commandInfo.ParamInfo[1].Value) * 100;//PACE寫的是米，儀器按厘米儲存
            if (height >= heightMin && height <= heightMax)
            {
                aGasHead.Height = height;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                return;
            }
            #endregion

            // Saved only after both checks pass; a new HeadCorrection is then built from the saved
            // settings and given to the controller.
            aGasHead.Save();
            Controller.Entity.HeadCorrection = new HeadCorrection(aGasHead);
        }

        #region 大氣壓力
        /// <summary>
        /// The atmosphere in hPa is formatted to one decimal place, and the header is always
        /// included.
        /// </summary>
        private void getAtmosphere(CommandInfo commandInfo)
        {
            string SendStr = BradaTia.Text.Formatter.Format(Controller.Entity.AtmospherehPa, 1).ToString();
            ScpiListener.Entity.WriteToOutBuffer(":SENS:PRES:BAR "+SendStr);
        }

        /// <summary>
        /// 設置壓力分辨率。
        /// </summary>
        private void SetPressureDigit(CommandInfo commandInfo)
        {
            int value = Controller.Entity.MinimumDigits;
            if (commandInfo.ParamInfo[0].Value == "MINimum")
            {
                if (value < Controller.Entity.ControllingModule.MinDigit)
                {
                    value = Controller.Entity.ControllingModule.MinDigit;
                }
                Controller.Entity.Digits = value;
            }
            else if (commandInfo.ParamInfo[0].Value == "MAXimum")
            {
                Controller.Entity.Digits = Controller.Entity.ControllingModule.MaxDigit;
            }
            else
            {
                int value2 = int.Parse(commandInfo.ParamInfo[0].Value);
                if (value2 >= Controller.Entity.ControllingModule.MinDigit && value2 <= Controller.Entity.ControllingModule.MaxDigit)
                {
                    if (value2 >= value)
                    {
                        Controller.Entity.Digits = value2;
                    }
                    else
                    {
                        AddMessageToErrorQueue(ExecutionError.Settings_conflict, commandInfo);
                    }
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Settings_conflict, commandInfo);
                }
            }
        }

        /// <summary>
        /// 查詢壓力分辨率。
        /// </summary>
        private void QueryPressureDigit(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo[0].Value == "MINimum")
            {
                int value = Controller.Entity.MinimumDigits;
                if (value < Controller.Entity.ControllingModule.MinDigit)
                {
                    value = Controller.Entity.ControllingModule.MinDigit;
                }
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", (int)value));
            }
            else if (commandInfo.ParamInfo[0].Value == "MAXimum")
            {
                ScpiListener.Entity.WriteToOutBuffer(":SENS:PRES:RES "+Controller.Entity.ControllingModule.MaxDigit.ToString());
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer(string.Format(":SENS:PRES:RES {0}",Controller.Entity.Digits));
            }
        }
        #endregion

        #region 壓頭修正
        /// <summary>
        /// 查詢壓頭修正介質和高度。
        /// </summary>
        public void QueryPressureReferenceMediumAndHeight(CommandInfo commandInfo)
        {
            //本机数据
            GasHead aGasHead = new GasHead();
            aGasHead.Load();

            // Height is stored in centimetres and reported in metres: 250 is sent as "2.5 m" after
            // the density type name.
            ScpiListener.Entity.WriteToOutBuffer(":SENSe:PRES:CORR:HEAD " + string.Format("{0},{1} m", aGasHead.DensityType, (float)aGasHead.Height / 100f));
        }

        /// <summary>
        /// 設置壓頭修正狀態。
        /// </summary>
        private void SetPressureReferenceState(CommandInfo commandInfo)
        {
            SetCorrectionHeadState(commandInfo);
        }
        /// <summary>
        /// "ON" or "1" enables head correction and any other value disables it; the settings are
        /// saved and a new HeadCorrection is given to the controller.
        /// </summary>
        private void SetCorrectionHeadState(CommandInfo commandInfo)
        {
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            if (commandInfo.ParamInfo[0].Value == "ON" || commandInfo.ParamInfo[0].Value == "1")
            {
                aGasHead.Enabled = true;
            }
            else
            {
                aGasHead.Enabled = false;
            }
            aGasHead.Save();
            Controller.Entity.HeadCorrection = new HeadCorrection(aGasHead);
        }

        /// <summary>
        /// 查詢壓頭修正狀態。
        /// </summary>
        private void QueryPressureReferenceState(CommandInfo commandInfo)
        {
            QueryCorrectionHeadState(commandInfo);
        }

        private void QueryCorrectionHeadState(CommandInfo commandInfo)
        {
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            // Reports the saved Enabled flag from the loaded settings, not a state read from the
            // controller.
            if (aGasHead.Enabled)
            {
                ScpiListener.Entity.WriteToOutBuffer(":SENS:PRES:CORR:HEAD:STAT 1");
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer(":SENS:PRES:CORR:HEAD:STAT 0");
            }
        }
        #endregion

        #region 壓力修正
        /// <summary>
        /// 設置壓力修正值，修正為絕壓，即量測值 -　參考值。
        /// </summary>
        private void PACE_SetPressureReferenceValue(CommandInfo commandInfo)
        {
            //本机数据
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            // The offset is stored in Pa. With the unit set to kPa, "1.5" is saved as 1500, and
            // the query converts it back to whatever unit is current.
            aGasHead.ConstantValue = PressureUnits.Convert(double.Parse(commandInfo.ParamInfo[0].Value), Controller.Entity.PressureUnit, PressureUnits.GetUnitByName("Pa"));
            
            aGasHead.Save();
            Controller.Entity.HeadCorrection = new HeadCorrection(aGasHead);
        }

        /// <summary>
        /// 查詢壓力修正值。
        /// </summary>
        private void PACE_QueryPressureReferenceValue(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SENS:PRES:CORR:OFFS " : string.Empty;

            //本机数据
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}{1}", temp, PressureUnits.Convert(aGasHead.ConstantValue, PressureUnits.GetUnitByName("Pa"), Controller.Entity.PressureUnit)));
        }

        /// <summary>
        /// HO指令集,區別於09，09指令集沒有這兩個指令
        /// </summary>
        public void SetPressureOFFSetState(CommandInfo commandInfo)
        {
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            if (commandInfo.ParamInfo[0].Value == "ON" || commandInfo.ParamInfo[0].Value == "1")
            {
                // ValueType is 1 for "ON" or "1" and 0 for anything else. It is saved and applied
                // through a new HeadCorrection, as in the other correction setters.
                aGasHead.ValueType = 1;
            }
            else
            {
                aGasHead.ValueType = 0;
            }
            aGasHead.Save();
            Controller.Entity.HeadCorrection = new HeadCorrection(aGasHead);
        }

        /// <summary>
        /// The reply reflects GasHead.ValueType, which :OFFSet:STATe sets.
        /// </summary>
        public void PACE_QueryPressureOFFSetState(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SENS:PRES:CORR:OFFS:STAT " : string.Empty;

            //本机数据
            GasHead aGasHead = new GasHead();
            aGasHead.Load();
            ScpiListener.Entity.WriteToOutBuffer(temp + (aGasHead.ValueType == 1 ? "1" : "0"));
        }
        #endregion

        #region 測量子系統

        /// <summary>
        /// Only suffix 1 (or any value outside 2–6) gets a reply, the controller pressure; suffixes
        /// 2–6 return with no reply and no error.
        /// </summary>
        public void PACE_getPressure(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SENS:PRES " : string.Empty;
            int index = commandInfo.NumericSuffix[0];
            if (index >= 2 && index <= 6)
            {
                return;
            }
            ScpiListener.Entity.WriteToOutBuffer(temp + Controller.Entity.Pressure.ToString());
        }

        /// <summary>
        /// SENS1 reads Modules[0] and SENS2 reads Modules[1]. The reply holds the module's Upper
        /// value, its unit and the controller's pressure type, run together in double quotes.
        /// </summary>
        public void QuerySensorRange(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SENS:PRES:RANG " : string.Empty;

            PressureModule _pressureModule = Controller.Entity.Modules[commandInfo.NumericSuffix[0] - 1];
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}\"{1}{2}{3}\"",
                                                               temp,
                                                               _pressureModule.Upper,
                                                               _pressureModule.PressureUnit,
                                                               Controller.Entity.PressureType
                                                               ));

        }

        /// <summary>
        /// The module index is the suffix minus 1; with the registered suffix range 1–2 it is 0 or
        /// 1, so the first branch applies. That branch sends the rate without a header when the
        /// module is online and queues External_module_is_not_connected when it is not.
        /// </summary>
        public void QueryPressureSlewRate(CommandInfo commandInfo)
        {
            string temp = IsRespHeaderWithPace ? ":SENS:PRES:SLEW " : string.Empty;

            int value = commandInfo.NumericSuffix[0] - 1;
            PressureModule _pressureModule = Controller.Entity.Modules[value];
            if (value < 4)
            {
                if (_pressureModule.IsOnline)
                    ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.Rates[value].ToString());
                else
                    AddMessageToErrorQueue(CustomError.External_module_is_not_connected, commandInfo);
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer(temp + Controller.Entity.Rates[value].ToString());
            }
        }

        /// <summary>
        /// Replies with PressureT and then 1 when stable or 0 otherwise, always with the header.
        /// </summary>
        private void Pace_QueryPressureStabilizeState(CommandInfo commandInfo)
        {
            string result = "0";
            if (Controller.Entity.IsStabled)
                result = "1";
            else
                result = "0";
            
            ScpiListener.Entity.WriteToOutBuffer(":SENS:PRES:INL " + string.Format("{0},{1}", Controller.Entity.PressureT, result));
        }
        #endregion

        #region 線程處理
        /// <summary>
        /// Vents, then checks every 100 ms, for up to 60 s, whether the pressure is stable. At the
        /// first stable check it zeroes once and ends, whether the zero succeeds or fails. A stop
        /// signal, a cleared flag or the timeout ends the run without zeroing, and the running flag
        /// is always cleared at the end.
        /// </summary>
        void SCPIZero()
        {
            Controller.Entity.Vent();
            // TickCount is in milliseconds, so the check below ends the wait after 60000 ms.
            long _start = Environment.TickCount;

            while (_ZeroRuning)
            {
                // Serves both as the 100 ms poll delay and as the way a ":ZERO:AUTO 0" ends the
                // wait early.
                if (manualEvetn.WaitOne(100, false))
                {
                    break;
                }
                if (Environment.TickCount - _start >= 60000)
                {
                    break;
                }
                if (Controller.Entity.IsStabled)
                {
                    bool zeroResult = false;

                    // An absolute module under absolute display gets a software offset against the
                    // atmosphere reading; every other combination uses the controller's own Zero.
                    if(Controller.Entity.PressureType == PressureType.Absolute && Controller.Entity.ControllingModule.Type == PressureType.Absolute)
                    {
                        float brange= 0.1f;
                        if (Controller.Entity.BarometerModule.IsOnline)
                        {
                            // The tolerance is the barometer's full scale in kPa times its
                            // accuracy as a percentage: URV 110 kPa at 0.01 gives 110 × 0.01 / 100
                            // = 0.011. Without an online barometer the default 0.1 is used.
                            brange = (float)PressureUnits.ConverttoKPa(Controller.Entity.BarometerModule.URV,
                                Controller.Entity.BarometerModule.PressureUnit) * Controller.Entity.BarometerModule.Accuracy / 100;
                        }
                        if(!Controller.Entity.ControllingModule.IsCanAutoAbsZeroed(brange))
                        {
                           AddMessageToErrorQueue(ExecutionError.Settings_conflict, ZeroCommandInfo);
                           break;
                        }


                        float setPresure = Controller.Entity.AtmospherekPa;
                        PressureModule _module = Controller.Entity.ControllingModule;
                        _module.AbsoluteZeroOffsetEnabled = true;
                        // The offset is the atmosphere reading minus the module reading, so an
                        // atmosphere of 101.3 with a module reading of 101.1 gives 0.2.
                        _module.AbsoluteZeroOffset = setPresure - _module.Pressure;
                        _module.AbsoluteZeroDate = System.DateTime.Now.ToString("yyyy/MM/dd");

                        // Saved only when the module has a serial number, keyed by it in
                        // Zero.config so the offset stays with that module; otherwise the offset
                        // is held in memory only.
                        if(!string.IsNullOrEmpty(_module.SerialNumber))
                        {                                                       
                            iProfile _iProfile = new iProfile(string.Format("{0}\\Profile\\Zero.config", ApplicationEx.StartupPath));
                            _iProfile.SetValue(_module.SerialNumber, "AbsoluteZeroOffset", _module.AbsoluteZeroOffset);
                            _iProfile.SetValue(_module.SerialNumber, "AbsoluteZeroOffsetEnabled", _module.AbsoluteZeroOffsetEnabled);
                            _iProfile.SetValue(_module.SerialNumber, "AbsoluteZeroDate", _module.AbsoluteZeroDate);
                        }
                            zeroResult = true;
                    }
                    else
                    {
                        zeroResult = Controller.Entity.Zero(Controller.Entity.ControllingModule);
                    }
                    if (!zeroResult)
                    {
                        AddMessageToErrorQueue(CustomError.Failed_to_zero_pressure_module, ZeroCommandInfo);
                        break;
                    }
                    // One zero attempt per run: a stable reading ends the loop whether or not the
                    // zero succeeded.
                    break;
                }
            }
            // Clearing the flag here makes ":ZERO:AUTO?" report 0 and lets a new "1" start another
            // run.
            _ZeroRuning = false;
        }
        #endregion
        #endregion




    }
}
