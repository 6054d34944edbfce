using System.Collections.Generic;

namespace BradaTia.FieldBus.HART.Device
{
    /// <summary>
    /// A pressure transmitter: the common-practice device with a sensor trim. The drivers of the
    /// device descriptions (DD\VDD_*) send the trim through their makers' own commands and
    /// register a parser for each reply in SensorTrimCommandParsers; the trim points and the
    /// restore value written last are kept here.
    /// </summary>
    public class HartPresureTransmitterDevice : HartCommonDevice
    {
        /// <summary>
        /// Parsers of the vendor sensor-trim commands, by command number. Asked for the commands
        /// the common-practice device has no parser for.
        /// </summary>
        protected Dictionary<byte, CommandParserHandler> SensorTrimCommandParsers = new Dictionary<byte, CommandParserHandler>();

        private float lowTrimPoint = float.NaN;
        private float highTrimPoint = float.NaN;
        private byte trimRestore = 0;

        public HartPresureTransmitterDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        protected override CommandParserHandler GetCommandParser(byte command)
        {
            CommandParserHandler handler = base.GetCommandParser(command);
            if (handler == null)
                SensorTrimCommandParsers.TryGetValue(command, out handler);
            return handler;
        }

        /// <summary>
        /// The lower sensor trim point, in the PV unit.
        /// </summary>
        public virtual float LowTrimPoint
        {
            get { return lowTrimPoint; }
            set { lowTrimPoint = value; }
        }

        /// <summary>
        /// The upper sensor trim point, in the PV unit.
        /// </summary>
        public virtual float HighTrimPoint
        {
            get { return highTrimPoint; }
            set { highTrimPoint = value; }
        }

        /// <summary>
        /// Writing it restores the sensor trim of the factory.
        /// </summary>
        public virtual byte TrimRestore
        {
            get { return trimRestore; }
            set { trimRestore = value; }
        }
    }
}
