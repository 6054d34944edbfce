/*
 * Models how a parameter is addressed as a four-byte big-endian block whose first byte is the
 * addressing type. Subclasses can override ToBigEndianBytes to fill the other bytes and override
 * Equals to compare more than the type. The static Equals treats identical references, including
 * two nulls, as equal. Otherwise it hands off to the virtual instance Equals, so any derived
 * comparison applies.
 */
namespace BradaTia.FieldBus.Profibus.Devices
{
    using System;

    public abstract class Addressing : IDisposable
    {
        /// <summary>
        /// Gets addressing size in byte.
        /// </summary>
        public const int Size = 4;

        private AddressingType type;

        protected Addressing(AddressingType addType)
        {
            type = addType;
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Addressing()
        {
            Dispose(false);
        }

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// The isDisposed guard makes repeated calls, whether from Dispose or from the finalizer,
        /// return without doing anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
            }

            isDisposed = true;
        }
        #endregion


        /// <summary>
        /// Gets addressing type.
        /// </summary>
        public AddressingType Type
        {
            get
            {
                return type;
            }
        }

        public virtual byte[] ToBigEndianBytes()
        {
            byte[] buf = new byte[Size];
            // Only byte 0 is written here, so bytes 1 to 3 stay zero unless an override fills
            // them.
            buf[0] = (byte)type;
            return buf;
        }

        public virtual bool Equals(Addressing addressing)
        {
            // The base rule compares the type alone, so two addressings of the same type are equal
            // here whatever their other bytes.
            if (addressing == null || Type != addressing.Type)
                return false;
            else
                return true;
        }

        /// <summary>
        /// A null first argument with a non-null second returns false. A non-null first argument
        /// calls the virtual Equals(Addressing), so a derived override decides the result.
        /// </summary>
        public static bool Equals(Addressing a, Addressing b)
        {
            if (object.ReferenceEquals(a, b))
                return true;
            else if (a != null)
            {
                return a.Equals(b);
            }
            else
                return false;
        }
    }
}
