/*
 * TLV parameter that writes a numeric value as two big-endian bytes, once Util.IsNumericType has
 * accepted the value's type.
 */
using System;
using SIW.util;

namespace SIW.entity
{
    class Int16Parameter : Parameter
    {
        public Int16Parameter(byte type, object value)
            : base(type, value)
        {
            if (value != null && !Util.IsNumericType(value))
            {
                throw new InvalidCastException();
            }
        }

        protected override byte[] valueToByte()
        {
            if (value == null) return new byte[0];
            byte[] _4Byte = BitConverter.GetBytes(Convert.ToInt32(value));
            byte[] _2Byte = new byte[2];
            Buffer.BlockCopy(_4Byte, 0, _2Byte, 0, _2Byte.Length);
            // Only the low two bytes survive. 8080 (0x1F90) becomes 0x1F 0x90, and 70000 (0x11170)
            // becomes 0x11 0x70.
            Array.Reverse(_2Byte); // For converting from little-endian to big-endian
            return _2Byte;
        }
    }
}
