using System;

namespace BradaTia.FieldBus.HART
{
    /// <summary>
    /// Thrown by the device properties when their exchange fails.
    /// </summary>
    public class HartException : Exception
    {
        public HartException(HartError error)
            : base(error == null ? "HART error" : error.Message)
        {
        }
    }
}
