using System;

namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Thrown by the device properties when their exchange fails.
    /// </summary>
    public class HartException : Exception
    {
        private readonly HartError error;

        public HartException(HartError error)
            : base(error == null ? "HART error" : error.Message)
        {
            this.error = error;
        }

        public HartError Error
        {
            get { return error; }
        }
    }
}
