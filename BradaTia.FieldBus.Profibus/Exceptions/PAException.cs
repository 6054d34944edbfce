using System;

namespace BradaTia.FieldBus.Profibus.Exceptions
{
    /// <summary>
    /// Thrown where a bus error cannot be returned, e.g. by the Device.Address setter.
    /// </summary>
    public class PAException : Exception
    {
        private readonly PAError error;

        public PAException(PAError error)
            : base(PAError.GetMessage(error))
        {
            this.error = error;
        }

        /// <summary>
        /// The error of the exchange that failed.
        /// </summary>
        public PAError Error
        {
            get { return error; }
        }
    }

    /// <summary>
    /// Thrown while a device description is read when one of its nodes is not correct.
    /// </summary>
    public class PADDException : Exception
    {
        public PADDException(string message)
            : base(message)
        {
        }

        public PADDException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
