/*
 * Holds one HART command number with its response bytes, both fixed at construction and read-only.
 */
namespace BradaTia.FieldBus.HART
{

    public class HartResponseData
    {
        private byte _Command;

        public byte Command
        {
            get
            {
                return _Command;
            }
        }

        private byte[] _Data = null;

        public byte[] Data
        {
            get
            {
                return _Data;
            }
        }

        public HartResponseData(byte command, byte[] data)
        {
            _Command = command;
            // The array itself is kept, not copied, so later caller edits show through Data; null
            // stays null.
            _Data = data;

        }
    }

}
