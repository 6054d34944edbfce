/*
 * Adds a set of HART common-practice commands to the universal device: damping, range, fixed
 * current, PV zero, PV unit, loop current trim, transfer function, preambles and burst settings.
 * Each Write method marks the cached values it affects Bad, packs its arguments into data bytes
 * and passes them to SendCommand with the command number. GetCommandParser maps a reply's command
 * number to the parse method here, which decodes the reply data into the cached HValueStatus
 * fields and marks them Good. The property setters wrap the Write methods and turn any non-null
 * error into a HartException, while the getters return the base class values.
 */
using System;
using BradaTia.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device
{
    public class HartCommonDevice : HartUniversalDevice
    {
        /// <summary>
        /// Holds 0 or 1 as set by Command40_ParseData; until a command 40 reply is parsed it keeps
        /// whatever state a new HValueStatus starts with.
        /// </summary>
        protected HValueStatus<byte> _iFixed_Current_Flag = new HValueStatus<byte>();

        public HartCommonDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        /// <summary>
        /// Gives base parsers first claim and only adds 34, 35, 40, 43 to 47, 59, 108 and 109; for
        /// example command 36 gets null from the base, hits its break and ends at the final return
        /// null, as do 37 to 39, 41, 42 and every unlisted number.
        /// </summary>
        protected override CommandParserHandler GetCommandParser(byte command)
        {
            // Asking the base first means a base parser for the same number wins over the one
            // below.
            CommandParserHandler handler = base.GetCommandParser(command);
            if (handler != null)
                return handler;

            switch (command)
            {
                case 34:
                    return new CommandParserHandler(Command34_ParseData);
                case 35:
                    return new CommandParserHandler(Command35_ParseData);
                case 36:
                    break;
                case 37:
                    break;
                case 38:
                    break;
                case 39:
                    break;
                case 40:
                    return new CommandParserHandler(Command40_ParseData);
                case 41:
                    break;
                case 42:
                    break;
                case 43:
                    return new CommandParserHandler(Command43_ParseData);
                case 44:
                    return new CommandParserHandler(Command44_ParseData);
                case 45:
                    return new CommandParserHandler(Command45_ParseData);
                case 46:
                    return new CommandParserHandler(Command46_ParseData);
                case 47:
                    return new CommandParserHandler(Command47_ParseData);
                case 59:
                    return new CommandParserHandler(Command59_ParseData);
                case 108:
                    return new CommandParserHandler(Command108_ParseData);
                case 109:
                    return new CommandParserHandler(Command109_ParseData);
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns the field object itself, so callers see later updates to its Value and Status.
        /// </summary>
        public HValueStatus<byte> iFixed_Current_Flag
        {
            get { return _iFixed_Current_Flag; }
        }
#region Master

#region AfterCommand
        /// <summary>
        /// Reads reply bytes 0 to 3 as the float damping value.
        /// </summary>
        HartError Command34_ParseData(HartFrame rcvFrame)
        {
            _iDamping.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            _iDamping.Status = HValueStatus.Good;
            return HartError.NoError;
        }

        /// <summary>
        /// Uses the same layout that WriteRange sends: byte 0 is the unit code, bytes 1 to 4 the
        /// URV and bytes 5 to 8 the LRV.
        /// </summary>
        HartError Command35_ParseData(HartFrame rcvFrame)
        {
            _iRange_Unit_Code.Value = rcvFrame.Data[0];
            _iRange_Unit_Code.Status = HValueStatus.Good;
            _iURV.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
            _iURV.Status = HValueStatus.Good;
            _iLRV.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
            _iLRV.Status = HValueStatus.Good;
            return HartError.NoError;
        }

        /// <summary>
        /// Reads reply bytes 0 to 3 as the loop current, then derives the fixed current flag from
        /// it.
        /// </summary>
        HartError Command40_ParseData(HartFrame rcvFrame)
        {
            _iCurrent.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            _iCurrent.Status = HValueStatus.Good;

            // A reply current of exactly 0 means the loop left fixed current mode (flag 0); any
            // other value is the current the loop is fixed at (flag 1).
            if (_iCurrent.Value == 0)
                _iFixed_Current_Flag.Value = 0;
            else
                _iFixed_Current_Flag.Value = 1;
            _iFixed_Current_Flag.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        /// <summary>
        /// The reply stores nothing, so no cached value or status changes here.
        /// </summary>
        HartError Command43_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        /// <summary>
        /// Only the unit code becomes Good; the range and sensor values that WritePVUnit marked Bad
        /// stay Bad here.
        /// </summary>
        HartError Command44_ParseData(HartFrame rcvFrame)
        {
            _iPV_Unit_Code.Value = rcvFrame.Data[0];
            _iPV_Unit_Code.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        /// <summary>
        /// Same decoding as command 40 but without touching the fixed current flag.
        /// </summary>
        HartError Command45_ParseData(HartFrame rcvFrame)
        {
            _iCurrent.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            _iCurrent.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        HartError Command46_ParseData(HartFrame rcvFrame)
        {
            _iCurrent.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            _iCurrent.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        HartError Command47_ParseData(HartFrame rcvFrame)
        {
            _iTransfer_Function_Code.Value = rcvFrame.Data[0];
            _iTransfer_Function_Code.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        /// <summary>
        /// Read Preambles
        /// </summary>
        HartError Command59_ParseData(HartFrame rcvFrame)
        {
            // Stores the count directly in IdentifierInfo, which carries no status.
            IdentifierInfo.Preambles = rcvFrame.Data[0];
            return HartError.NoError;
        }
        HartError Command108_ParseData(HartFrame rcvFrame)
        {
            // Byte 0 is the command number the device reports for burst mode.
            _iBurst_Command.Value = rcvFrame.Data[0];
            _iBurst_Command.Status = HValueStatus.Good;
            return HartError.NoError;
        }
        HartError Command109_ParseData(HartFrame rcvFrame)
        {
            _iBurst_Mode_Code.Value = rcvFrame.Data[0];
            _iBurst_Mode_Code.Status = HValueStatus.Good;

            // After a burst mode change, the burst command status goes back to Initial, so its
            // cached value no longer reads as Good.
            _iBurst_Command.Status = HValueStatus.Initial;
            return HartError.NoError;
        }

#endregion

#region SendCommand
        /// <summary>
        /// Marking Bad before sending keeps the old damping from reading as Good until the command
        /// 34 reply is parsed.
        /// </summary>
        public HartError WriteDamping(float damping)
        {
            _iDamping.Status = HValueStatus.Bad;
            byte[] data = Hart.FloatToBytes(damping);//4字节
            return SendCommand(34, data);
        }
        public HartError WriteRange(byte rangeUnitCode, float lrv, float urv)
        {

            _iRange_Unit_Code.Status = HValueStatus.Bad;
            _iLRV.Status = HValueStatus.Bad;
            _iURV.Status = HValueStatus.Bad;
            _iPVDecimal.Status = HValueStatus.Bad;

            // Nine bytes: for unit 7, lrv 0 and urv 100 this is byte 0 = 7, bytes 1 to 4 = 100f
            // and bytes 5 to 8 = 0f.
            byte[] data = new byte[9];//1+4+4
            data.SetValue(rangeUnitCode, 0);
            // URV goes first even though the parameters list lrv before urv.
            Array.Copy(Hart.FloatToBytes(urv), 0, data, 1, 4);
            Array.Copy(Hart.FloatToBytes(lrv), 0, data, 5, 4);
            return SendCommand(35, data);

        }

        /// <summary>
        /// Sends command 40; the parser later sets the flag to 0 for a current of 0 and to 1 for
        /// anything else.
        /// </summary>
        public HartError WriteFixedCurrent(float current)
        {
            _iCurrent.Status = HValueStatus.Bad;
            byte[] data = Hart.FloatToBytes(current);//4字节
            return SendCommand(40, data);
        }
        /// <summary>
        /// Sends no data bytes and marks no cached value Bad.
        /// </summary>
        public HartError WritePVZero()
        {
            return SendCommand(43, null);
        }
        public HartError WritePVUnit(byte pvUnitCode)
        {
          // Unlike the other Write methods, this one sets the statuses and sends while holding
          // syncObject.
          lock (syncObject)
          {
            // A unit change makes every value listed here unknown, so each stays Bad until its own
            // reply refreshes it.
            _iPV_Unit_Code.Status = HValueStatus.Bad;
            _iURV.Status = HValueStatus.Bad;
            _iLRV.Status = HValueStatus.Bad;
            _iRange_Unit_Code.Status = HValueStatus.Bad;
            _iSensor_Unit_Code.Status = HValueStatus.Bad;
            _iSensor_Lower_Limit.Status = HValueStatus.Bad;
            _iSensor_Upper_Limit.Status = HValueStatus.Bad;
            _iSensor_Min_Span.Status = HValueStatus.Bad;
            _iPVDecimal.Status = HValueStatus.Bad;
            return SendCommand(44, new byte[] {pvUnitCode});
          }
        }
        /// <summary>
        /// Sends the measured current as four bytes under command 45; the reply refreshes the
        /// cached current.
        /// </summary>
        public HartError WriteLoopCurrentZero(float measuredCurrent)
        {
            _iCurrent.Status = HValueStatus.Bad;
            byte[] data = Hart.FloatToBytes(measuredCurrent);//4字节
            return SendCommand(45, data);
        }

        /// <summary>
        /// Same as the zero trim but under command 46.
        /// </summary>
        public HartError WriteLoopCurrentGain(float measuredCurrent)
        {
            _iCurrent.Status = HValueStatus.Bad;
            byte[] data = Hart.FloatToBytes(measuredCurrent);//4字节
            return SendCommand(46, data);
        }

        public HartError WriteTransferFunction(byte transferFunc)
        {
            _iTransfer_Function_Code.Status = HValueStatus.Bad;
            return SendCommand(47, new byte[] {transferFunc });
        }

        /// <summary>
        /// Marks nothing Bad; the command 59 reply writes the new count into IdentifierInfo.
        /// </summary>
        public HartError WritePreambles(byte preambles)
        {
            return SendCommand(59, new byte[] {preambles});
        }

        /// <summary>
        /// Burst-mode command number.
        /// </summary>
        public HartError WriteBurstCommand(byte commandNumber)
        {
            _iBurst_Command.Status = HValueStatus.Bad;
            return SendCommand(108, new byte[] { commandNumber});
        }

        public HartError WriteBurstModeCode(byte burstModeCode)
        {
            _iBurst_Mode_Code.Status = HValueStatus.Bad;
            return SendCommand(109, new byte[] { burstModeCode });
        }
#endregion

#region GetSet
        /// <summary>
        /// Like each setter below, this throws HartException unless HartError.IsNullOrNoError
        /// accepts the returned error.
        /// </summary>
        public new float Damping
        {
            get { return base.Damping; }
            set
            {
                HartError error = WriteDamping(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        public new float LRV
        {
            get { return base.LRV; }
            set
            {
                // Resends the whole range using the cached unit code and URV even if their status
                // is Bad; with a cached URV of 100, setting LRV to 10 sends WriteRange(unit, 10,
                // 100).
                HartError error = WriteRange(iRange_Unit_Code.Value, value, iURV.Value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public new float URV
        {
            get { return base.URV; }
            set
            {
                // Likewise keeps the cached unit code and LRV and replaces only the URV.
                HartError error = WriteRange(iRange_Unit_Code.Value, iLRV.Value, value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        /// <summary>
        /// Write-only; the current that results is read through the base class values after the
        /// reply is parsed.
        /// </summary>
        public virtual float FixedCurrent
        {
            set
            {
                HartError error = WriteFixedCurrent(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public new string PVUnit
        {
            get { return base.PVUnit; }
            set
            {
                // An unknown name gives null, and then nothing is sent and no exception is thrown.
                HUnit hUnit = HUnit.GetUnitByName(value);
                if (hUnit != null)
                {
                    HartError error = WritePVUnit(hUnit.Code);
                    if (!HartError.IsNullOrNoError(error))
                        throw new HartException(error);
                }
            }
        }
        public new byte PVUnitCode
        {
            get { return base.PVUnitCode; }
            set
            {
                HartError error = WritePVUnit(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public virtual float LoopCurrentZero
        {
            set
            {
                HartError error = WriteLoopCurrentZero(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public virtual float LoopCurrentGain
        {
            set
            {
                HartError error = WriteLoopCurrentGain(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public new byte TransferFunction
        {
            // Reads base.TransferFunctionCode, not a property named TransferFunction.
            get { return base.TransferFunctionCode; }
            set
            {
                HartError error = WriteTransferFunction(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public new byte BurstCommand
        {
            get { return base.BurstCommand; }
            set
            {
                HartError error = WriteBurstCommand(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        public new byte BurstModeCode
        {
            get { return base.BurstModeCode; }
            set
            {
                HartError error = WriteBurstModeCode(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        /// <summary>
        /// The assigned bool is ignored: true and false both send command 40 with 0, which the
        /// parser maps to flag 0.
        /// </summary>
        public virtual bool ExitFixedCurrent
        {
            set
            {
                this.FixedCurrent = 0f;
            }
        }
        /// <summary>
        /// Any assignment fixes the loop at 4 through the FixedCurrent setter, so errors surface as
        /// HartException.
        /// </summary>
        public virtual bool EntryDAZero
        {
            set
            {
                this.FixedCurrent = 4f;
            }
        }
        /// <summary>
        /// Any assignment fixes the loop at 20, the upper end of the loop range, through the same
        /// path.
        /// </summary>
        public virtual bool EntryDAGain
        {
            set
            {
                this.FixedCurrent = 20f;
            }
        }
        public new byte Preambles
        {
            get { return base.Preambles; }
            set
            {
                HartError error = WritePreambles(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }
        /// <summary>
        /// The assigned value is ignored; any assignment sends command 43 with no data.
        /// </summary>
        public virtual float PVZero
        {
            set
            {
                HartError error = WritePVZero();
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        #endregion

#endregion
    }
}
