/*
 * Drives the HART app from SCPI and also tears it down. InitializeSCPICommands registers each
 * APP:HART and DIAGnostic:HART pattern with the shared listener. Most handlers read their
 * arguments from ParamInfo by position, check the static HartEntity link and its OnlineDevice, and
 * then read or write properties on that device object. Answers go to the listener's output buffer,
 * and failures go to its error queue through AddMessageToErrorQueue. Search queues one
 * PollingCallBack per address on AsyncHartWorker, and CONnect then picks one of the devices those
 * calls found and brings it online with its device description. ClearMemory removes the event
 * subscriptions, then disposes the worker and, last, the link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Xml;
using BradaTia;
using BradaTia.Drawing;
using BradaTia.Text;
using BradaTia.OS;
using BradaTia.Resources;
using BradaTia.Windows;
using BradaTia.Windows.Forms;
using BradaTia.Instrument;
using BradaTia.Instrument.Multimeters;
using BradaTia.Pressure;
using BradaTia.Protocols;
using BradaTia.Protocols.SCPI;
using BradaTia.Instrument.Controllers;
using BradaTia.Advantech;
using Dalrafen.Module.Pressure;
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.DataLink;
using BradaTia.FieldBus.HART.Device;
using BradaTia.Profile;

namespace Dalrafen.Apps.HART
{
    partial class uHARTApp
    {
        #region Const

        /// <summary>
        /// 清記憶體
        /// </summary>
        public void ClearMemory()
        {
            // Mode 3 sets the 24 V supply to NoContral and the bus to Normal once the app lets go
            // of the loop.
            SupplyMode = 3;

            // Mirrors every subscription made in Initialize. Removing a handler that was never
            // added does nothing, so these lines tolerate a second call.
            Multimeter.Entity.OnMeasuringValueChanged -= _Multimeter_OnMeasuringValueChanged;
            // Each -= has to name the same method that was added, since an event only drops a
            // delegate equal to one it holds. A handler left attached here would still be called
            // by the controller after the HART state below has been disposed.
            _Controller.OnPressureUnitChanged -= _Controller_OnPressureUnitChanged ;
            _Controller.OnTargetPressureChanged -= _Controller_OnTargetPressureChanged;
            _Controller.OnPressureStabledChanged -= _Controller_OnPressureStabledChanged;
            _Controller.OnControllingModuleChanged -= OnControllingModuleChanged;
            _Controller.OnPressureTypeChanged -= _Controller_OnPressureTypeChanged;
            _Controller.OnControllingStatusChanged -= _Controller_OnControllingStatusChanged;
            _Controller.OnOverpressureChanged -= _Controller_OnOverpressureChanged;
            _Controller.OnPressureValueChanged -= _Controller_OnPressureValueChanged;

            // The manager is checked for null before its event is touched, because removing a
            // handler through a member of a null reference throws NullReferenceException and would
            // stop the rest of the teardown.
            if (_Controller.ControllingModule.MultiModuleManager != null)
            {
                _Controller.ControllingModule.MultiModuleManager.OnMultiRangeModuleRangeChanged -= MultiModuleManager_OnMultiRangeModuleRangeChanged;
            }

            FormList.ClearFormListBuffer();
            FormPolling.ClearMemory();
            FormWaiting.ClearMemory();

            // Order: the worker is disposed first and the link last.
            if (AsyncHartWorker.Entity != null)
                AsyncHartWorker.Entity.Dispose();

            FormServiceForDA.ClearMemory();
            FormServiceForPressureZero.ClearMemory();
            FormServiceForSensorTrim.ClearMemory();
            FormServiceForReRange.ClearMemory();

            // Hart.Dispose disposes its data link, every device in Devices and the online device,
            // so after this block no device object from an earlier search or CONnect should be
            // used. GetInstance builds a fresh Hart once this one is disposed.
            if (hart != null)
            {
                hart.Dispose();
                // Cleared so that the next Initialize builds a new link.
                hart = null;
            }
        }
        #endregion

        #region SCPI
        /// <summary>
        /// Handlers can be called off the UI thread. This is why the window checks they use
        /// (IsVisible, IsActive, FindWindow) marshal themselves with Invoke before touching a
        /// control.
        /// </summary>
        private void InitializeSCPICommands()
        {
            // Registered on the shared listener. Each pattern fixes the parameter forms the
            // handler can receive.
            ScpiListener scpiListener = ScpiListener.Entity;

            // In a pattern, '|' separates accepted alternatives, square brackets mark optional
            // parameters, and <Numeric>, <UnquoStr> and <QuoteStr> name parameter types. Each
            // handler indexes ParamInfo in the order its pattern lists them, so reordering or
            // adding parameters here shifts the indices those handlers read.
            scpiListener.AddCommands(
                new SCommand("APP:HART:SUPPLYMODE?", QueryHartSupplyMode),
                new SCommand("APP:HART:SUPPLYMODE Int|Ext|Normal|1|2|3", SetHartSupplyMode),
                new SCommand("APP:HART:EXIT", SetHartToExit),
                new SCommand("APP:HART:SEARCH Start|Stop|Zero|ZeroForTest[,<Numeric>][,<Numeric>]", SetHartToSearch),
                new SCommand("APP:HART:DEVICES?", QueryHartDevices),
                new SCommand("APP:HART:CONnect <Numeric>|<UnquoStr>", SetHartToConnectDevice),
                new SCommand("APP:HART:ONLDEVice:INFO? [<UnquoStr>]", QueryHartDeviceInfomationParameters),
                new SCommand("APP:HART:ONLDEVice:INFO <UnquoStr>, <QuoteStr>|<Numeric>", SetHartDeviceInfomationParamter),
                new SCommand("APP:HART:ONLDEVice:SENSor? [<UnquoStr>]", QueryHartDeviceSensorParameters),
                new SCommand("APP:HART:ONLDEVice:OUTput? [<UnquoStr>]", QueryHartDeviceOutputParameters),
                new SCommand("APP:HART:ONLDEVice:OUTput <UnquoStr>,<UnquoStr>|<Numeric>", SetHartDeviceOutputParameters),
                new SCommand("APP:HART:ONLDEVice:PROCess? PV|AO|%|SV|0|1|2|3", QueryHartDeviceProcessVariable),
                new SCommand("APP:HART:ONLDEVice:LOOPTEST <Numeric>", SetHartDeviceToLoopTest),
                new SCommand("APP:HART:ONLDEVice:DATRIM 4|20|Zero|Gain, <Numeric>", SetHartDeviceToDATrim),
                new SCommand("APP:HART:ONLDEVice:PVZERO", SetHartDeviceToPVZero),
                new SCommand("APP:HART:ONLDEVice:SENSORTRIM Low|High|Reset, <Numeric>", SetHartDeviceToSensorTrim),

                new SCommand("DIAGnostic:HART:MODE IPIR|EPER|Normal|0|1|2", EntryHARTRemote),
                new SCommand("DIAGnostic:HART:FORWard <QuoteStr>", ForwardHARTCommand)
                );
        }

        /// <summary>
        /// 取得Hart檔案模式
        /// </summary>        
        private void QueryHartSupplyMode(CommandInfo commandInfo)
        {
            // SupplyMode is recomputed from the multimeter on every read. The answer is therefore
            // 0 whenever the 24 V state and the bus mode do not form one of the three known pairs,
            // even just after a valid mode was set.
            ScpiListener.Entity.WriteToOutBuffer(SupplyMode.ToString());
        }

        /// <summary>
        /// 設定Hart檔案模式
        /// </summary>        
        private void SetHartSupplyMode(CommandInfo commandInfo)
        {
            byte mode;

            // Names map to 1 for Int, 2 for Ext and 3 for Normal. A number is passed on as is, and
            // the SupplyMode setter ignores values other than 1 to 3.
            if (commandInfo.ParamInfo[0].Value == "Int")
            {
                mode = 1;
            }
            else if (commandInfo.ParamInfo[0].Value == "Ext")
            {
                mode = 2;
            }
            else if (commandInfo.ParamInfo[0].Value == "Normal")
            {
                mode = 3;
            }
            else
            {
                // A numeric argument arrives as text. For the pattern's 1, 2 and 3 it parses to
                // the same codes the names give, so "SUPPLYMODE 2" and "SUPPLYMODE Ext" do the
                // same thing.
                mode = byte.Parse(commandInfo.ParamInfo[0].Value);
            }

            // The setter makes two separate calls on the multimeter, the 24 V state first and then
            // the bus mode. A query between the two can see a mixed state and read 0.
            SupplyMode = mode;
        }

        /// <summary>
        /// 設定Hart視窗是否active
        /// </summary>
        private bool IsActive(Form form)
        {
            // Handles are compared on the UI thread, and Invoke returns the boolean to the SCPI
            // caller.
            if (this.InvokeRequired)
            {
                // The delegate re-enters this same method on the UI thread, where InvokeRequired
                // is false, so the else branch does the real work. Invoke blocks the caller until
                // it returns and hands back the boxed bool, which the cast unboxes.
                IsActiveCallback d = new IsActiveCallback(IsActive);
                return (bool)this.Invoke(d, new object[] { form });
            }
            else
            {
                // This compares the handle Core.GetActiveWindow returns with the form's handle.
                // Reading form.Handle belongs on the UI thread, which the marshaling above
                // guarantees.
                if (Core.GetActiveWindow() == form.Handle)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 檢查某視窗是否還存在
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        private bool FindWindow(Form form)
        {
            if (this.InvokeRequired)
            {
                FindWindowCallback d = new FindWindowCallback(FindWindow);
                // Same re-entry pattern as IsActive. The bool result comes back through Invoke.
                return (bool)this.Invoke(d, new object[] { form });
            }
            else
            {
                // Matches by window title only, so any top-level window with the same text counts.
                if (form != null && Core.FindWindow(null, form.Text) != IntPtr.Zero)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 檢查Control是否顯示
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private bool IsVisible(Control control)
        {
            if (this.InvokeRequired)
            {
                IsVisibleCallback d = new IsVisibleCallback(IsVisible);
                return (bool)this.Invoke(d, new object[] { control });
            }
            else
            {
                // A null control counts as hidden instead of throwing, so callers can pass a label
                // that may not exist yet.
                if (control != null && control.Visible)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 開啟或關閉HART視窗
        /// </summary>
        private void SetHartToExit(CommandInfo commandInfo)
        {
            // Visible and in front: close the screen. Visible but not active: Command_error.
            // Hidden with a link: release the HART state without touching the screen. Hidden
            // without a link: Command_error.
            if (IsVisible(this))
            {
                // IsVisible and IsActive each marshal on their own, so the window can change
                // between the two checks. Only the state seen by each call matters.
                if (IsActive(this))
                    ExitHartApp(true);
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                }
            }
            else
            {
                if (HartEntity != null)
                {
                    // ExitHartApp(false) releases the HART state and leaves the screen untouched.
                    // This branch serves a link that a remote Search or FORWard created with
                    // Initialize(false) while the screen was hidden.
                    ExitHartApp(false);
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                }
            }
        }

        /// <summary>
        /// 開啟Polling功能
        /// </summary>
        private void SetHartToSearch(CommandInfo commandInfo)
        {
            // Polling addresses run from 0 to 15. Start without arguments searches all of them.
            byte pollingAddressStart = 0;
            byte pollingAddressEnd = 15;
            bool isStart = true;
            bool isTest = false;

            // ParamInfo[1] and [2] are read by index even when the optional numbers were omitted.
            // The listener therefore has to supply empty entries for them, and IsNullOrEmpty then
            // keeps the defaults 0 and 15.
            if (commandInfo.ParamInfo[0].Value == "Start")
            {
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    try
                    {
                        // byte.Parse throws on text and on values above 255, and that is caught as
                        // DATA_TYPE_error. Values from 16 to 255 parse fine and are rejected by
                        // the range check that follows.
                        pollingAddressStart = byte.Parse(commandInfo.ParamInfo[1].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
                {
                    try
                    {
                        pollingAddressEnd = byte.Parse(commandInfo.ParamInfo[2].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                    }
                }

                // Addresses above 15 are rejected. This bound also keeps the byte loop below from
                // wrapping past 255.
                if (pollingAddressStart > 15 || pollingAddressEnd > 15)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);

                    if (isTest)
                        ScpiListener.Entity.WriteToOutBuffer("ERROR:" + ExecutionError.DATA_TYPE_error);

                    return;
                }

                // A reversed range is swapped, so "Start,9,3" polls 3 to 9.
                if (pollingAddressStart > pollingAddressEnd)
                {
                    byte t = pollingAddressStart;
                    pollingAddressStart = pollingAddressEnd;
                    pollingAddressEnd = t;
                }
            }
            else if (commandInfo.ParamInfo[0].Value == "Stop")
            {
                // Stop skips all address handling. Any numbers sent with it are ignored, and it
                // reaches the shared code below with isStart false.
                isStart = false;
            }
            else if (commandInfo.ParamInfo[0].Value == "Zero")
            {
                // Zero polls only address 0. ZeroForTest does the same and also answers "OK" on
                // the output buffer.
                pollingAddressStart = 0;
                pollingAddressEnd = 0;
            }
            else if (commandInfo.ParamInfo[0].Value == "ZeroForTest")
            {
                pollingAddressStart = 0;
                pollingAddressEnd = 0;
                isTest = true;
            }
            else
            {
                // Reached only when the first parameter is none of the four names the pattern
                // lists.
                AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);

                if (isTest)
                    ScpiListener.Entity.WriteToOutBuffer("ERROR:" + ExecutionError.DATA_TYPE_error);

                return;
            }

            // Search may be the first remote command, so the link is created here without the
            // screen.
            if (HartEntity == null)
            {
                // Initialize(false) is the same setup the screen uses, without showing it. On
                // failure the command ends here, before the worker or the device list is touched.
                if (!Initialize(false))
                {
                    AddMessageToErrorQueue(CustomError.HART_Initialize_error, commandInfo);

                    if (isTest)
                        ScpiListener.Entity.WriteToOutBuffer("ERROR:" + CustomError.HART_Initialize_error);

                    return;
                }
            }

            // ClearList runs for Start and Stop alike, before either branch touches the abort
            // flag. For Start it also comes before Start() and the new calls.
            AsyncHartWorker.Entity.ClearList();

            if (isStart)
            {
                // Previous results are discarded before the new search. One call per address is
                // then queued in ascending order.
                HartEntity.ClearAllConnectedDevices();
                // The flag must be reset before any call is queued. Each PollingCallBack checks it
                // first and would return at once if an earlier Stop had left it set.
                HartEntity.IsPollingAbort = false;
                AsyncHartWorker.Entity.Start();

                // For Zero and ZeroForTest, start and end are both 0, so exactly one call is
                // queued. For example, "Start,3,5" queues addresses 3, 4 and 5 in that order, and
                // the worker runs them one after another.
                for (byte address = pollingAddressStart; address <= pollingAddressEnd; address++)
                {
                    // The address travels boxed as UserData and is unboxed with (byte) in
                    // PollingCallBack. It has to stay a byte here, or that unboxing cast throws
                    // InvalidCastException.
                    AsyncHartCall call = new AsyncHartCall(null, new AsyncHartCallBack(PollingCallBack), 1,
                        address);
                    AsyncHartWorker.Entity.AddAsyncHartCall(call);
                }
            }
            else
            {
                // Stop only raises the abort flag. Calls already queued see it and return without
                // polling.
                HartEntity.IsPollingAbort = true;
            }

            // "OK" only confirms that the calls were queued or the flag was raised. The results
            // are read later with APP:HART:DEVICES?, once the worker has run the calls.
            if (isTest)
                ScpiListener.Entity.WriteToOutBuffer("OK");
        }

        /// <summary>
        /// 搜尋指定位址設備的非同步呼叫
        /// </summary>
        /// <param name="call"></param>
        /// <param name="callResult"></param>
        public void PollingCallBack(AsyncHartCall call, out AsyncHartCallResult callResult)
        {
            // Runs on the worker for the one address carried in UserData. Success is reported as
            // Uncertain, and only an exception gives Failure.
            callResult = AsyncHartCallResult.Uncertain;
            byte address = (byte)call.UserData;

            try
            {
                // Checked per call, so Stop takes effect between addresses, not in the middle of
                // one.
                if (HartEntity.IsPollingAbort)
                    return;

                // StartPolling polls on loop channel 0 and returns null when nothing answers. A
                // device already in Devices is handed back with its address and channel updated
                // instead of being added a second time.
                HartUniversalDevice device = HartEntity.StartPolling(address);

                if (device != null)
                {
                    // The value is not kept. The read only runs the Tag getter here on the worker
                    // thread, and any exception it throws turns this call's result into Failure
                    // like a failed poll.
                    string tag = device.Tag;
                }
            }
            catch
            {
                // The abort check, the poll and the Tag read all end up here on an exception. Only
                // Failure is reported, with no detail of what failed.
                callResult = AsyncHartCallResult.Failure;
            }

        }

        /// <summary>
        /// 查詢已Polling設備清單
        /// </summary>
        private void QueryHartDevices(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }

            byte count = 0;
            List<HartUniversalDevice> list = null;
            StringBuilder builder = new StringBuilder();

            if (HartEntity != null)
            {
                list = HartEntity.Devices;
                count = (byte)list.Count;
            }

            // The reply is the count followed by ";address,tag" per device, e.g. "2;0,PT1;3,PT2".
            // With no devices it is just "0".
            builder.Append(count);

            if (list != null && count > 0)
            {
                // Devices is Hart's own list, so entries appear in the order polling first added
                // them, not sorted by address. CONnect replaces an entry in place, which keeps its
                // position.
                foreach (HartUniversalDevice obj in list)
                {
                    builder.Append(';');
                    builder.Append(obj.IdentifierInfo.Polling_Address);
                    builder.Append(',');
                    builder.Append(obj.Tag);
                }
            }

            ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
        }

        /// <summary>
        /// 連接線上設備
        /// </summary>
        private void SetHartToConnectDevice(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }

            HartUniversalDevice device = null;
            byte addressForFind = 0;

            // A number selects by polling address and text selects by tag, ignoring case. The
            // first match wins.
            if (commandInfo.ParamInfo[0].Type == ParameterType.Number)
            {
                try
                {
                    // Values above 255 throw and are reported as DATA_TYPE_error.
                    addressForFind = byte.Parse(commandInfo.ParamInfo[0].Value);

                    // Only 0 to 15 are searched. The list is scanned from the start, and the first
                    // device with that polling address is taken even if another entry, polled on a
                    // different channel, has the same address.
                    if (addressForFind <= 15)
                    {
                        List<HartUniversalDevice> list = HartEntity.Devices;

                        foreach (HartUniversalDevice obj in list)
                        {
                            if (addressForFind == obj.IdentifierInfo.Polling_Address)
                            {
                                device = obj;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
            }
            else if (commandInfo.ParamInfo[0].Type == ParameterType.UnquoStr)
            {
                // An empty tag skips the scan, and device stays null.
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[0].Value))
                {
                    List<HartUniversalDevice> list = HartEntity.Devices;

                    foreach (HartUniversalDevice obj in list)
                    {
                        // The argument is the receiver of Equals, so a device whose Tag is null
                        // does not match and does not throw. "pt1" matches a device tagged "PT1".
                        if (commandInfo.ParamInfo[0].Value.Equals(obj.Tag, StringComparison.OrdinalIgnoreCase))
                        {
                            device = obj;
                            break;
                        }
                    }
                }
            }

            // No match, or an address above 15, gives DATA_TYPE_error and leaves the online device
            // as it was.
            if ((addressForFind != 0 && addressForFind > 15) || device == null)
            {
                AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
            }
            else
            {
                //找不到線上設備的DD,會無法取得process value
                HartUniversalDevice d = HartEntity.ConnectToDeviceDescription(device.IdentifierInfo.Polling_Address);

                // ConnectToDeviceDescription finds the polled device again by its polling address
                // and loads Devices\HART\{manufacturer:X4}\{device type:X4}.xml. It returns null
                // when that file is missing or cannot be loaded or instantiated. On success the
                // new object replaces the polled one in Devices and becomes OnlineDevice.
                if (d != null)
                {
                    device = d;
                }
                else
                {
                    // Without a matching DD the device is still connected with the default DD, and
                    // NotFoundDD is queued while the connection stays.
                    device = HartEntity.ConnectToDefaultDeviceDescription(device.IdentifierInfo.Polling_Address);
                    // The error is queued whether or not the default description worked. When
                    // ConnectToDefaultDeviceDescription also returns null, it never reaches
                    // ConnectToDevice, so the previous online device stays online.
                    AddMessageToErrorQueue(CustomError.HART_NotFoundDD, commandInfo);
                }
            }
        }

        /// <summary>
        /// Get Tag, Descriptor, Date, Message
        /// </summary>       
        private void QueryHartDeviceInfomationParameters(CommandInfo commandInfo)
        {
            // Returns one field, or every field joined by "|" when the argument is "all" or empty.
            StringBuilder builder = new StringBuilder();
            string value = null;
            const string seperator = "|";
            bool isQueryALL = false;

            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            if (commandInfo.ParamInfo.Length == 0)
            {
                isQueryALL = true;
            }

            try
            {
                // "all" enters at tag, and each case jumps to the next with goto case. The fixed
                // order is tag, manufacturer, device type, device id, date, write protect,
                // message, descriptor, final assembly, preambles, then universal, hardware,
                // software and device revision. A new field has to be linked into this chain.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    // An empty selector behaves exactly like "all".
                    case "all":
                    case "":
                        isQueryALL = true;
                        goto case "tag";

                    case "tag":
                        value = HartEntity.OnlineDevice.Tag;
                        builder.Append(value);

                        // A separator is appended only when another field follows, so a full
                        // answer has no trailing '|'. devicerev, the last field, has no such step.
                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "manufacturer";
                        }
                        break;

                    // mfr is an alias and enters the chain at the same point as manufacturer.
                    case "mfr":
                    case "manufacturer":
                        value = HartEntity.OnlineDevice.Manufacturer;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "devicetype";
                        }
                        break;

                    case "devicetype":
                        value = HartEntity.OnlineDevice.DeviceType;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "deviceid";
                        }
                        break;

                    case "deviceid":
                        value = HartEntity.OnlineDevice.DeviceId;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "date";
                        }
                        break;

                    case "date":
                        // Short date in the current culture.
                        value = HartEntity.OnlineDevice.Date.ToShortDateString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "writeprotect";
                        }
                        break;

                    case "writeprotect":
                        value = HartEntity.OnlineDevice.WriteProtectCode.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "message";
                        }
                        break;

                    case "message":
                        value = HartEntity.OnlineDevice.Message;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "descriptor";
                        }
                        break;

                    case "descriptor":
                        value = HartEntity.OnlineDevice.Descriptor;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "finalassemble";
                        }
                        break;

                    case "finalassemble":
                    case "assemble":
                        // finalassemble and assemble are aliases. The set handler accepts the same
                        // two spellings, so the two handlers should be changed together.
                        value = HartEntity.OnlineDevice.Final_Asmbly_Code.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "preambles";
                        }
                        break;

                    case "preambles":
                        value = HartEntity.OnlineDevice.Preambles.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "universalrev";
                        }
                        break;

                    case "universalrev":
                        value = HartEntity.OnlineDevice.UniversalRevision;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "hardwarerev";
                        }
                        break;

                    case "hardwarerev":
                        value = HartEntity.OnlineDevice.HardwareRevision;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "softwarerev";
                        }
                        break;

                    case "softwarerev":
                        value = HartEntity.OnlineDevice.SoftwareRevision;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "devicerev";
                        }
                        break;

                    case "devicerev":
                        value = HartEntity.OnlineDevice.DeviceRevision;
                        builder.Append(value);
                        // The last field has no separator and no goto, so "all" stops here. A full
                        // answer holds 14 fields joined by 13 '|' characters: tag, manufacturer,
                        // device type, device id, date, write protect, message, descriptor, final
                        // assembly, preambles, and the universal, hardware, software and device
                        // revisions.
                        break;

                    // Unknown selectors end here with DATA_TYPE_error, before anything is written
                    // to the output buffer.
                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                // Each read may go to the device. A HartException reports the device's error text,
                // and anything built so far is dropped.
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    // GetHartErrorMessage supplies the detail text, which AddMessageToErrorQueue
                    // appends after the echoed command in the same queue entry.
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }


            // An empty builder means the selected field came back empty, such as a blank tag. That
            // is reported as Command_error instead of an empty answer.
            if (builder.Length > 0)
            {
                ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
            }
        }

        /// <summary>
        /// Set Tag, Descriptor, Date, Message
        /// </summary>        
        private void SetHartDeviceInfomationParamter(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            // A quoted value arrives with its quotes, so the first and last characters are cut
            // off.
            if (commandInfo.ParamInfo[1].Type == ParameterType.QuoteStr)
            {
                // Remove(0, 1) drops the opening quote, and the next line removes the last
                // character by index. For example, "\"PT-101\"" becomes PT-101.
                commandInfo.ParamInfo[1].Value = commandInfo.ParamInfo[1].Value.Remove(0, 1);
                commandInfo.ParamInfo[1].Value = commandInfo.ParamInfo[1].Value.Remove(commandInfo.ParamInfo[1].Value.Length - 1, 1);
            }

            try
            {
                // Only tag, date, message, descriptor, final assembly and preambles are writable
                // here. Every other selector, including fields the query handler can read such as
                // manufacturer, gets DATA_TYPE_error.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "tag":
                        // The setter may exchange frames with the device. A HartException it
                        // throws lands in the HartException branch below, and the device's error
                        // text is queued.
                        HartEntity.OnlineDevice.Tag = commandInfo.ParamInfo[1].Value;
                        break;

                    case "date":
                        // DateTime.Parse follows the current culture.
                        DateTime date = DateTime.Parse(commandInfo.ParamInfo[1].Value);
                        HartEntity.OnlineDevice.Date = date;
                        break;

                    case "message":
                        HartEntity.OnlineDevice.Message = commandInfo.ParamInfo[1].Value;
                        break;

                    case "descriptor":
                        HartEntity.OnlineDevice.Descriptor = commandInfo.ParamInfo[1].Value;
                        break;

                    case "finalassemble":
                    case "assemble":
                        // Final assembly accepts only a number. Text falls through to the default
                        // case.
                        if (commandInfo.ParamInfo[1].Type == ParameterType.Number)
                        {
                            // uint.Parse throws OverflowException for negative numbers and for
                            // values above uint.MaxValue, and FormatException for text. Both are
                            // reported as DATA_TYPE_error.
                            uint value = uint.Parse(commandInfo.ParamInfo[1].Value);

                            HartEntity.OnlineDevice.Final_Asmbly_Code = value;
                        }
                        else
                            goto default;
                        break;

                    case "preambles":
                        // Preambles are writable only on a HartCommonDevice. Other device types
                        // get Device_NotSupport.
                        HartCommonDevice cmd = HartEntity.OnlineDevice as HartCommonDevice;

                        if (cmd != null)
                        {
                            if (commandInfo.ParamInfo[1].Type == ParameterType.Number)
                            {
                                // byte.Parse limits preambles to 0 to 255. "300" throws
                                // OverflowException and becomes DATA_TYPE_error.
                                byte value = byte.Parse(commandInfo.ParamInfo[1].Value);
                                cmd.Preambles = value;
                            }
                            else
                                goto default;
                        }
                        else
                        {
                            AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                            return;
                        }

                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is OverflowException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
                else
                {
                    // Other exceptions queue Command_error. The try is the last statement, so the
                    // method ends here without a return.
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                }
            }
        }

        /// <summary>
        /// Get SensorSN, SensorUnit, Limits, MinSpan
        /// </summary>       
        private void QueryHartDeviceSensorParameters(CommandInfo commandInfo)
        {
            StringBuilder builder = new StringBuilder();
            string value = null;
            const string seperator = "|";
            bool isQueryALL = false;

            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            if (commandInfo.ParamInfo.Length == 0)
            {
                isQueryALL = true;
            }

            try
            {
                // Same chaining as the information query, in the order serial number, unit, lower
                // limit, upper limit, minimum span.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        isQueryALL = true;
                        goto case "serialnumber";

                    case "serialnumber":
                    case "sn":
                        value = HartEntity.OnlineDevice.SensorSN.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "unit";
                        }
                        break;

                    case "unit":
                        value = HartEntity.OnlineDevice.SensorUnit;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "lrl";
                        }
                        break;

                    case "lrl":
                        value = HartEntity.OnlineDevice.SensorLowerLimit.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "url";
                        }
                        break;

                    case "url":
                        value = HartEntity.OnlineDevice.SensorUpperLimit.ToString();

                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "minspan";
                        }
                        break;

                    case "minspan":
                        value = HartEntity.OnlineDevice.SensorMinSpan.ToString();
                        builder.Append(value);
                        // minspan closes this chain. "all" gives five fields: serial number, unit,
                        // lower limit, upper limit and minimum span.
                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }

            if (builder.Length > 0)
            {
                ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
            }
        }

        /// <summary>
        /// Get PVUnit, 
        /// </summary>       
        private void QueryHartDeviceOutputParameters(CommandInfo commandInfo)
        {
            StringBuilder builder = new StringBuilder();
            string value = null;
            const string seperator = "|";
            bool isQueryALL = false;

            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            if (commandInfo.ParamInfo.Length == 0)
            {
                isQueryALL = true;
            }

            try
            {
                // Same chaining, in the order unit, LRV, URV, damping, transfer function, alarm,
                // burst mode, burst command.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        isQueryALL = true;
                        goto case "unit";

                    case "unit":
                        // PVUnit is the unit as text. The set handler also accepts a numeric unit
                        // code for the same field, but this query always answers with the text.
                        value = HartEntity.OnlineDevice.PVUnit;
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "lrv";
                        }
                        break;

                    case "lrv":
                        value = HartEntity.OnlineDevice.LRV.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "urv";
                        }
                        break;

                    case "urv":
                        value = HartEntity.OnlineDevice.URV.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "damping";
                        }
                        break;

                    case "damping":
                        value = HartEntity.OnlineDevice.Damping.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "transferfunction";
                        }
                        break;

                    case "transferfunction":
                    case "xfunc":
                        value = HartEntity.OnlineDevice.TransferFunctionCode.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "alarm";
                        }
                        break;
                    case "alarm":
                        value = HartEntity.OnlineDevice.AlarmCode.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "burstmode";
                        }
                        break;
                    case "burstmode":
                        value = HartEntity.OnlineDevice.BurstModeCode.ToString();
                        builder.Append(value);

                        if (isQueryALL)
                        {
                            builder.Append(seperator);
                            goto case "burstcommand";
                        }
                        break;
                    case "burstcommand":
                        value = HartEntity.OnlineDevice.BurstCommand.ToString();
                        builder.Append(value);
                        // burstcommand closes this chain. "all" gives eight fields: unit, LRV,
                        // URV, damping, transfer function, alarm, burst mode and burst command.
                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }

            if (builder.Length > 0)
            {
                ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
            }
        }

        /// <summary>
        /// 寫Hart設備資料
        /// </summary>     
        private void SetHartDeviceOutputParameters(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            // Writes need a HartCommonDevice. Other device types get Device_NotSupport.
            HartCommonDevice device = HartEntity.OnlineDevice as HartCommonDevice;

            // As in the other write handlers, the cast decides support. A device class named by
            // the DD that does not derive from HartCommonDevice cannot be written through this
            // command.
            if (device == null)
            {
                AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                return;
            }

            try
            {
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "unit":

                        // A number is taken as the device's unit code, and text as the unit name.
                        if (commandInfo.ParamInfo[1].Type == ParameterType.Number)
                        {
                            // byte.Parse limits the code to 0 to 255. Larger numbers throw
                            // OverflowException and are reported as DATA_TYPE_error.
                            byte value = byte.Parse(commandInfo.ParamInfo[1].Value);

                            device.PVUnitCode = value;
                        }
                        else
                        {
                            // The text goes to the PVUnit setter unchanged, and that setter
                            // decides how it maps to the device's unit.
                            device.PVUnit = commandInfo.ParamInfo[1].Value;
                        }

                        // The on-screen label is updated while it is visible, so a remote unit
                        // change shows at once.
                        if (IsVisible(lblUnit))
                            SetLabelValueText(lblUnit, device.PVUnit);

                        break;

                    case "lrv":
                        // float.Parse follows the current culture, as the date parse in the
                        // information setter does.
                        float lrv = float.Parse(commandInfo.ParamInfo[1].Value);

                        // LRV and URV are separate selectors, so a new range takes two commands,
                        // each one a separate write through its own property setter.
                        device.LRV = lrv;
                        break;

                    case "urv":
                        float urv = float.Parse(commandInfo.ParamInfo[1].Value);
                        device.URV = urv;
                        break;

                    case "damping":
                        float damping = float.Parse(commandInfo.ParamInfo[1].Value);

                        device.Damping = damping;
                        break;

                    case "transferfunction":
                    case "xfunc":
                        // The transfer function is accepted only as a numeric code. A name fails
                        // byte.Parse with FormatException and becomes DATA_TYPE_error, although
                        // the pattern lets text through.
                        byte t = byte.Parse(commandInfo.ParamInfo[1].Value);

                        device.TransferFunction = t;
                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is OverflowException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }
        }

        /// <summary>
        /// Get PV, SV
        /// </summary>
        private void QueryHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            StringBuilder builder = new StringBuilder();
            const string seperator = "|";
            bool isQueryALL = false;

            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            try
            {
                // Each selector returns "value|unit". "all" or "255" chains all four into
                // "PV|unit|AO|unit|%|unit|SV|unit".
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "255":
                        isQueryALL = true;
                        goto case "pv";

                    case "pv":
                    case "0":
                        // builder.Append formats PV with the current culture, and the unit follows
                        // after '|'.
                        builder.Append(HartEntity.OnlineDevice.PV);
                        builder.Append(seperator);
                        builder.Append(HartEntity.OnlineDevice.PVUnit);

                        if (isQueryALL)
                            builder.Append(seperator);
                        else
                            break;
                        // Reached only for "all". A single selector has already left with break,
                        // so goto case "ao" continues the chain.
                        goto case "ao";

                    case "ao":
                    case "1":
                        // For AO and %, the second item is the device object's appendix string,
                        // not a PV unit.
                        builder.Append(HartEntity.OnlineDevice.Current);
                        builder.Append(seperator);
                        builder.Append(HartEntity.OnlineDevice.CurrentAppendix);

                        if (isQueryALL)
                            builder.Append(seperator);
                        else
                            break;

                        goto case "%";

                    case "%":
                    case "2":
                        builder.Append(HartEntity.OnlineDevice.PercentOfRange);
                        builder.Append(seperator);
                        builder.Append(HartEntity.OnlineDevice.PercentOfRangeAppendix);

                        if (isQueryALL)
                            builder.Append(seperator);
                        else
                            break;

                        goto case "sv";

                    case "sv":
                    case "3":
                        builder.Append(HartEntity.OnlineDevice.SV);
                        builder.Append(seperator);
                        builder.Append(HartEntity.OnlineDevice.SVUnit);
                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is OverflowException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }


            // An empty answer is treated as a failure here too and queued as Command_error.
            if (builder.Length > 0)
                ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            else
                AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
        }

        /// <summary>
        /// 進入遠端Remote
        /// </summary>
        /// <param name="commandInfo"></param>
        private void EntryHARTRemote(CommandInfo commandInfo)
        {
            byte remoteStart;

            // Names map to the supply modes 1, 2 and 3, as a number n maps to n + 1, so "0" gives
            // 1 and "2" gives 3. An accepted value is written to SupplyMode and answered with "1",
            // otherwise the answer is "0" with the error text.
            if (commandInfo.ParamInfo[0].Value == "IPIR")
            {
                remoteStart = 1;
            }
            else if (commandInfo.ParamInfo[0].Value == "EPER")
            {
                remoteStart = 2;
            }
            else if (commandInfo.ParamInfo[0].Value == "Normal")
            {
                remoteStart = 3;
            }
            else
            {
                // A numeric selector is shifted up by one. "255" gives n + 1 = 256, which the
                // (byte) cast wraps to 0, so the range check below rejects it, just as it rejects
                // "3", which gives 4.
                byte n = byte.Parse(commandInfo.ParamInfo[0].Value);

                remoteStart = (byte)(n + 1);
            }

            if (remoteStart < 1 || remoteStart > 3)
            {
                // The rejection goes only to the output buffer, as 0 and the error name with
                // underscores turned into spaces. Nothing is added to the error queue and no beep
                // sounds.
                ScpiListener.Entity.WriteToOutBuffer("0,\"" + ExecutionError.DATA_TYPE_error.ToString().Replace("_", " ") + "\"");
            }
            else
            {
                // This is the same setter that APP:HART:SUPPLYMODE uses, so DIAGnostic:HART:MODE 0
                // has the same effect as SUPPLYMODE 1 (Int).
                SupplyMode = remoteStart;
                ScpiListener.Entity.WriteToOutBuffer("1");
            }
        }

        /// <summary>
        /// 轉送自訂協同
        /// </summary>
        /// <param name="commandInfo"></param>
        private void ForwardHARTCommand(CommandInfo commandInfo)
        {
            // The link may be created here without the screen. On failure, both the error queue
            // and the output buffer get the error.
            if (HartEntity == null)
            {
                if (!Initialize(false))
                {
                    AddMessageToErrorQueue(CustomError.HART_Initialize_error, commandInfo);
                    ScpiListener.Entity.WriteToOutBuffer("ERROR:" + CustomError.HART_Initialize_error);
                    return;
                }
            }

            string strCommand = string.Empty;

            // The quoted argument loses its first and last characters, and the rest is read as
            // Base64 for the raw command bytes.
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                // Substring(1, Length - 2) keeps everything between the first and last characters.
                // A value of length 6 keeps the 4 characters in between.
                strCommand = commandInfo.ParamInfo[0].Value.Substring(1, commandInfo.ParamInfo[0].Value.Length - 2);
            }

            byte[] command = Convert.FromBase64String(strCommand);
            // Forwarding needs the CPPI data link. Any other link answers "0" with "HART
            // NoInitialize".
            CPPIDataLink cppi = HartEntity.DataLink as CPPIDataLink;

            if (cppi == null)
            {
                ScpiListener.Entity.WriteToOutBuffer("0,\"" + CustomError.HART_NoInitialize.ToString().Replace("_", " ") + "\"");
                return;
            }

            byte[] result;
            HartError error = cppi.ForwardHARTCmd(command, out result, 2, 8);

            // The reply is Base64 again: 1,"<base64>" on success, otherwise 0,"<message>".
            if (HartError.IsNullOrNoError(error) && result != null && result.Length > 0)
            {
                string str = Convert.ToBase64String(result);
                ScpiListener.Entity.WriteToOutBuffer("1,\"" + str + "\"");
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer("0,\"" + error.Message + "\"");
            }
        }

        #endregion

        #region Command Data Helper

        /// <summary>
        /// 設定固定輸出電流
        /// </summary>        
        private void SetHartDeviceToLoopTest(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            HartCommonDevice device = HartEntity.OnlineDevice as HartCommonDevice;

            if (device == null)
            {
                AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                return;
            }

            try
            {
                // The value is parsed before any check, so text fails with FormatException and
                // becomes DATA_TYPE_error. The bounds 0 and 30 themselves are accepted.
                float value = float.Parse(commandInfo.ParamInfo[0].Value);

                // Values outside 0 to 30 are refused before anything reaches the device.
                if (value < 0 || value > 30)
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                    return;
                }

                // Setting FixedCurrent is the only device access in this command. A HartException
                // from it is reported with the device's error text.
                device.FixedCurrent = value;
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is ArgumentException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }
        }

        /// <summary>
        /// 設定DA Trim
        /// </summary>        
        private void SetHartDeviceToDATrim(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            HartCommonDevice device = HartEntity.OnlineDevice as HartCommonDevice;

            if (device == null)
            {
                AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                return;
            }

            try
            {
                // The value is parsed and range-checked before the selector, so a bad selector
                // with an out-of-range value reports Data_out_of_range.
                float value = float.Parse(commandInfo.ParamInfo[1].Value);

                if (value < 0 || value > 30)
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_range, commandInfo);
                    return;
                }

                // The selector is lowered, so Zero, ZERO and zero all match the "zero" case. "4"
                // and "20" are matched as plain text.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    // "4" and "zero" trim the zero point, and "20" and "gain" trim the gain.
                    case "zero":
                    case "4":
                        // The value is written as given. For example, DATRIM 4,4.012 writes 4.012
                        // to LoopCurrentZero.
                        device.LoopCurrentZero = value;
                        break;
                    case "gain":
                    case "20":
                        device.LoopCurrentGain = value;
                        break;
                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is ArgumentException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }
        }

        /// <summary>
        /// 執行壓力零點化
        /// </summary>       
        private void SetHartDeviceToPVZero(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            HartCommonDevice device = HartEntity.OnlineDevice as HartCommonDevice;

            if (device == null)
            {
                AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                return;
            }

            try
            {
                // Writing 0 to PVZero is the whole command. No argument is taken.
                device.PVZero = 0;
            }
            catch (Exception ex)
            {
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }
        }

        /// <summary>
        /// 執行Sensor Trim
        /// </summary>       
        private void SetHartDeviceToSensorTrim(CommandInfo commandInfo)
        {
            if (HartEntity == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return;
            }
            else if (HartEntity.OnlineDevice == null)
            {
                AddMessageToErrorQueue(CustomError.HART_NoOnlineDevice, commandInfo);
                return;
            }

            // The trim methods come from the DD, so a device without one is reported as not
            // supported.
            if (HartEntity.OnlineDevice.DeviceDescription == null)
            {
                AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                return;
            }

            try
            {
                string query = null;
                XmlNode node = null;
                // Parsed before the selector, so Reset also needs a valid number even when the DD
                // supplies its own value.
                float value = float.Parse(commandInfo.ParamInfo[1].Value);

                // The selector picks an XPath into the DD. Low and High look for type 4 methods
                // labelled LowTrim and HighTrim, and Reset looks for the type 5 method labelled
                // FactoryReset, anywhere below the DD root.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "low":
                        query = "/DD//Node[@usage='Method' and @type='4' and @label='LowTrim']";
                        break;

                    case "high":
                        query = "/DD//Node[@usage='Method' and @type='4' and @label='HighTrim']";
                        break;

                    case "reset":
                        query = "/DD//Node[@usage='Method' and @type='5' and @label='FactoryReset']";
                        break;

                    default:
                        AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                        return;
                }

                // SelectSingleNode returns the first match in document order, so with two nodes of
                // the same label only the first is used.
                node = HartEntity.OnlineDevice.DeviceDescription.SelectSingleNode(query);
                XmlAttribute xmlProperty = node.Attributes["property"];

                if (xmlProperty == null)
                {
                    AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                    return;
                }

                // The property attribute is "Name" or "Name=Value". With a value, e.g. "X=1", the
                // DD value converted to the property type is written and the argument is ignored.
                // With a name alone, the argument is written.
                string[] arr = xmlProperty.Value.Split('=');
                // GetProperty looks up a public property by exact name on the runtime type of the
                // online device. A property declared only on the class the DD selected is found
                // too.
                PropertyInfo process = HartEntity.OnlineDevice.GetType().GetProperty(arr[0].Trim());

                if (process == null)
                {
                    AddMessageToErrorQueue(CustomError.HART_Device_NotSupport, commandInfo);
                    return;
                }

                object obj = null;

                // FormList.ConvertFromString turns the DD text into the property's type. With a
                // name alone, the parsed float is boxed instead, and SetValue then needs a float
                // property or it throws ArgumentException, which is reported as DATA_TYPE_error.
                if (arr.Length >= 2)
                    obj = FormList.ConvertFromString(process.PropertyType, arr[1].Trim());
                else
                    obj = value;

                // SetValue runs the property setter on the online device object. null as the last
                // argument marks a property that is not indexed.
                process.SetValue(HartEntity.OnlineDevice, obj, null);

            }
            catch (Exception ex)
            {
                // Reflection wraps what the device property throws.
                if (ex is TargetInvocationException) ex = ex.InnerException;
                if (ex is HartException)
                {
                    HartException err = (HartException)ex;

                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, GetHartErrorMessage(err.Error));
                    return;
                }
                else if (ex is FormatException || ex is ArgumentException)
                {
                    AddMessageToErrorQueue(ExecutionError.DATA_TYPE_error, commandInfo);
                    return;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Command_error, commandInfo);
                    return;
                }
            }
        }

        #endregion

        #region Error Queue Helper

        /// <summary>
        /// 將錯誤碼加入錯誤訊息 
        /// </summary>        
        private void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo)
        {
            // Passing null selects the entry format without a detail part.
            AddMessageToErrorQueue(error, commandInfo, null);
        }

        /// <summary>
        /// 將錯誤碼加入錯誤訊息 
        /// </summary>        
        private void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo, string detailMessage)
        {
            // Every queued error also beeps.
            ISusi.Beep(100, 2);

            // HeaderPart and ParamPart are joined by a space and then trimmed, so a command
            // without parameters leaves no trailing space in the entry.
            string messge = commandInfo.HeaderPart + ' ' + commandInfo.ParamPart;
            // Entry format is code,"Name;header params;detail", e.g. 1004,"HART
            // NotFoundDD;APP:HART:CONnect 3". The closing quote follows the optional detail.
            string err = ((int)error) + ",\"" + error.ToString().Replace("_", " ") + ";" + messge.Trim();

            if (detailMessage != null)
            {
                // With a detail, the entry ends ";detail" followed by the closing quote. For
                // example: 1005,"HART Communication error;APP:HART:ONLDEVice:PVZERO;<detail>".
                err += ';' + detailMessage.Trim() + "\"";
            }
            else
            {
                err += "\"";
            }

            ScpiListener.Entity.AddItemToErrorQueue(err, ErrorType.Command);
        }

        /// <summary>
        /// 將錯誤碼加入錯誤訊息 
        /// </summary>        
        private void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            // ExecutionError codes come from the listener's own enum. The name is formatted the
            // same way as for CustomError, so DATA_TYPE_error is queued as "DATA TYPE error".
            ISusi.Beep(100, 2);

            string messge = commandInfo.HeaderPart + ' ' + commandInfo.ParamPart;
            // Same format, without a detail part.
            string err = ((int)error) + ",\"" + error.ToString().Replace("_", " ") + ";" + messge.Trim() + "\"";

            ScpiListener.Entity.AddItemToErrorQueue(err, ErrorType.Command);
        }
        #endregion
    }
}
