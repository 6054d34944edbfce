namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// A cached device value with its status. A struct, so a field that is never assigned reads as
    /// default(T) with status Initial, and Value and Status can be set on a field in place.
    /// </summary>
    public struct HValueStatus<T>
    {
        private T _Value;
        private HValueStatus _Status;

        /// <summary>
        /// A start value, still Initial: the first read goes to the device.
        /// </summary>
        public HValueStatus(T value)
            : this(value, HValueStatus.Initial)
        {
        }

        public HValueStatus(T value, HValueStatus status)
        {
            _Value = value;
            _Status = status;
        }

        public T Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public HValueStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public bool IsGood
        {
            get { return _Status == HValueStatus.Good; }
        }
    }
}
