/*
 * LiveData decodes one raw live-data block from the controller into floats, status codes and an
 * assemblies bitmask, then derives online flags and combined arrays from them. TryParse reads each
 * field at a fixed byte offset through DataConverter.ToSingle or a single byte, and a block's
 * length decides whether the trailing external and range fields exist. While parsing it also
 * pushes the new pressure to the multi-module manager of Controller.Entity's controlling module,
 * so it reads that shared controller state. Every public value is read-only outside the struct
 * except Block and Status.
 */
using BradaTia;
using BradaTia.Instrument.PressureModules;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// Decoded snapshot of one live-data block from the device; fixed byte offsets below.
    /// </summary>
    public struct LiveData
    {
        #region Variables

        /// <summary>
        /// Holds the same array reference passed to TryParse, so later writes to that array show
        /// through Block.
        /// </summary>
        private byte[] _block;
        private float _pressure;
        private float _internal;
        /// <summary>
        /// NaN marks a block too short to carry the external value; only the External getter
        /// interprets it.
        /// </summary>
        private float _external;
        private float _supply;
        private float _vSupply;
        private float _atmosphere;
        private ControlStatus _status;
        /// <summary>
        /// Set to the same decoded status byte as _status, but unlike Status it has no public
        /// setter, so it keeps the parsed value after a caller overwrites Status.
        /// </summary>
        private ControlStatus actualStatus;
        /// <summary>
        /// Stays 0 when the block is shorter than 36 bytes.
        /// </summary>
        private byte _rangeIndex;
        private bool _isStabled;
        private IException _exception;
        private Zeropoint _zeroPoint;
        private byte _assemblies;

        private bool _isBoosterConnected;
        private float _stPressure;
        private STStatus _STStatus;

        #endregion

        #region Properties

        public byte[] Block
        {
            get { return _block; }
            set { _block = value; }
        }
        public float Pressure
        {
            get { return _pressure; }
            private set { _pressure = value; }
        }
        public float Internal
        {
            get { return _internal; }
            private set { _internal = value; }
        }
        /// <summary>
        /// Older blocks carry no external value (NaN); then it mirrors Pressure if the external
        /// module is flagged online, else 0.
        /// </summary>
        public float External
        {
            get
            {
                // Example: a 31-byte block with Assemblies 0x03 has the external bit set, so
                // External returns Pressure; with Assemblies 0x01 it returns 0.
                if (float.IsNaN(_external))
                {
                    if (IsExternalOnline)
                        return Pressure;
                    else
                        return 0;
                }
                else
                    return _external;
            }
        }
        public float Supply
        {
            get { return _supply; }
            private set { _supply = value; }
        }
        public float VSupply
        {
            get { return _vSupply; }
            private set { _vSupply = value; }
        }
        public float Atmosphere
        {
            get { return _atmosphere; }
            private set { _atmosphere = value; }
        }
        public ControlStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public ControlStatus ActualStatus
        {
            get { return actualStatus; }
            private set { actualStatus = value; }
        }
        public byte RangeIndex
        {
            get { return _rangeIndex; }
            private set { _rangeIndex = value; }
        }
        public bool IsStabled
        {
            // A stable zero point reports stable even if the stability byte is 0.
            get { return ZeroPoint == Zeropoint.Stabled ? true : _isStabled; }
            private set { _isStabled = value; }
        }
        public IException Exception
        {
            get { return _exception; }
            private set { _exception = value; }
        }

        /// <summary>
        /// Private and only read by IsStabled, where Stabled overrides the stability byte.
        /// </summary>
        private Zeropoint ZeroPoint
        {
            get { return _zeroPoint; }
            set { _zeroPoint = value; }
        }

        /// <summary>
        /// Bitmask: bits 0x01 to 0x40 are the module and piston flags below, and 0x80 is the
        /// controlling module index.
        /// </summary>
        public byte Assemblies
        {
            get { return _assemblies; }
            private set { _assemblies = value; }
        }
        /// <summary>
        /// Order matches Pressures: internal, external, supply, vacuum supply, barometer.
        /// </summary>
        public bool[] Onlines
        {
            get
            {
                // A new array is built on each read, so changing it does not change this struct.
                bool[] onlines = new bool[5];
                onlines[0] = IsInternalOnline;
                onlines[1] = IsExternalOnline;
                onlines[2] = IsSupplyOnline;
                onlines[3] = IsVSupplyOnline;
                onlines[4] = IsBarometerOnline;
                return onlines;
            }
        }
        public float[] Pressures
        {
            get
            {
                float[] pressures = new float[5];
                pressures[0] = Internal;
                pressures[1] = External;
                pressures[2] = Supply;
                pressures[3] = VSupply;
                pressures[4] = Atmosphere;
                return pressures;
            }
        }

        public bool IsInternalOnline
        {
            // Example: Assemblies 0x83 gives internal and external online, supply, vacuum supply
            // and barometer offline, and ControllingModuleIndex 1.
            get { return (Assemblies & 0x01) == 0 ? false : true; }
        }
        public bool IsExternalOnline
        {
            get { return (Assemblies & 0x02) == 0 ? false : true; }
        }
        public bool IsSupplyOnline
        {
            get { return (Assemblies & 0x04) == 0 ? false : true; }
        }
        public bool IsVSupplyOnline
        {
            get { return (Assemblies & 0x08) == 0 ? false : true; }
        }
        public bool IsPistonAtInitialPosition
        {
            get { return (Assemblies & 0x10) == 0 ? false : true; }
        }
        public bool IsPistonAtEndingPosition
        {
            get { return (Assemblies & 0x20) == 0 ? false : true; }
        }
        public bool IsBarometerOnline
        {
            get
            {
                return (Assemblies & 0x40) == 0 ? false : true;
            }
        }
        /// <summary>
        /// Top bit of the assemblies byte, so the result is only ever 0 or 1.
        /// </summary>
        public byte ControllingModuleIndex
        {
            get
            {
                // Example: 0x83 & 0x80 is 0x80, and shifted right by 7 gives 1.
                return (byte)((Assemblies & 0x80) >> 7);
            }
        }

        public bool IsBoosterConnected
        {
            get { return _isBoosterConnected; }
            private set { _isBoosterConnected = value; }
        }
        public float STPressure
        {
            get { return _stPressure; }
            private set { _stPressure = value; }
        }
        public STStatus STStatus
        {
            get { return _STStatus; }
            private set { _STStatus = value; }
        }

        #endregion

        #region Method

        /// <summary>
        /// Fills the out value rather than this instance; a short block throws inside and returns
        /// false with a partly filled result.
        /// </summary>
        public bool TryParse(byte[] block, out LiveData live)
        {
            // Assigned before the try so the out value is always set, even when parsing throws.
            live = new LiveData();
            try
            {
                live.Block = block;
                live.Pressure = DataConverter.ToSingle(block, 0);
                live.Supply = DataConverter.ToSingle(block, 4);
                live.VSupply = DataConverter.ToSingle(block, 8);
                // Casting to the enum does not check the value, so an undefined status byte is
                // kept as its number.
                byte status_byte = block[12];
                ControlStatus status = (ControlStatus)status_byte;
                live.Status = (ControlStatus)status_byte;
                live.actualStatus = status;

                // Any nonzero byte counts as stable.
                live.IsStabled = block[13] == 0 ? false : true;
                // Undefined exception codes likewise pass through as their numeric value.
                live.Exception = (IException)block[14];
                live.ZeroPoint = (Zeropoint)block[15];

                live.Assemblies = block[16];
                // Offsets overlap nothing: floats are 4 bytes, so 17–20 precede the booster byte
                // at 21.
                live.Internal = DataConverter.ToSingle(block, 17);

                // Any nonzero byte means the booster is connected.
                live.IsBoosterConnected = !(block[21] == 0);
                live.STPressure = DataConverter.ToSingle(block, 22);
                // Reading index 26 throws for a block shorter than 27 bytes, and the catch then
                // returns false.
                live.STStatus = (STStatus)block[26];

                live.Atmosphere = DataConverter.ToSingle(block, 27);
                // External float at 31–34 is present only in blocks of 35 bytes or more.
                if (block.Length >= 35)
                    live._external = DataConverter.ToSingle(block, 31);
                else
                    live._external = float.NaN;

                // Example: a 36-byte block sets RangeIndex from byte 35; a 35-byte block has an
                // external value but keeps RangeIndex 0.
                if (block.Length >= 36)
                    live._rangeIndex = block[35];
                // Reads the newly parsed Pressure and Atmosphere.
                if (Controller.Entity.ControllingModule.IsMultiRangeDisplay && Controller.Entity.ControllingModule.MultiModuleManager != null)
                {
                    // Example: a gauge reading of 50 with atmosphere 101.3 sends 151.3 to
                    // TriggerUpdateRange.
                    if (Controller.Entity.PressureType == BradaTia.Pressure.PressureType.Gauge)
                    {
                        // Gauge readings are turned into absolute by adding atmosphere before
                        // range selection.
                        Controller.Entity.ControllingModule.MultiModuleManager.TriggerUpdateRange(live.Pressure + live.Atmosphere);
                    }
                    else
                    {
                        // In absolute mode the pressure already includes atmosphere and is passed
                        // unchanged.
                        Controller.Entity.ControllingModule.MultiModuleManager.TriggerUpdateRange(live.Pressure);
                    }
                }

                return true;
            }
            catch
            {
                // Any exception in the try, including one thrown from the range update after every
                // field was filled, ends here and reports false.
                return false;
            }

        }

        /// <summary>
        /// Only Pressure changes. When External is NaN and the external module is online, External
        /// follows the new value. Because LiveData is a struct, the call changes only the copy it
        /// is made on.
        /// </summary>
        internal void SetPressureKPa(float pressure_kPa)
        {
            this.Pressure = pressure_kPa;
        }
        #endregion
    }
}
