using System;
using SIW.entity;

namespace SIW.entity
{
    /// <summary>
    /// One TLV: type byte, one length byte, then the value; a null value encodes as just the type
    /// and a zero length.
    /// </summary>
    public abstract class Parameter
    {
        protected byte type;
        protected object value;
        
        public Parameter(byte type, object value) {
            this.type = type;
            this.value = value;
        }

        // The value part needs to be implemented in the derived class
        protected abstract byte[] valueToByte();

        // The following function does not require modification in most cases
        public byte[] toByte()
        {
            byte[] ret = new byte[size()];
            byte[] val = value == null ? new byte[0] : valueToByte();
            ret[0] = type;
            // The length is one byte, so values must stay at or below 255 bytes to match; e.g.
            // type 0x0F with "admin" gives 0F 05 61 64 6D 69 6E.
            ret[1] = (byte)(value == null ? 0 : val.Length);
            if (value != null)
            {
                Array.Copy(val, 0, ret, 2, val.Length);
            }
            return ret;
        }

        public int size()
        {
            if (value != null) {
                return valueToByte().Length + 2;
            }
            return 2;
        }
    }
}
