/*
 * TLV parameter whose value is a single byte. The constructor rejects any value whose runtime type
 * is not exactly byte, so an int literal such as 1 must be cast first.
 */
using System;
using SIW.entity;

namespace SIW.entity
{
    class ByteParameter : Parameter
    {
        public ByteParameter(byte type, object value)
            : base(type, value)
        {
            if (value != null && value.GetType() != typeof(byte))
            {
                throw new InvalidCastException();
            }
        }

        protected override byte[] valueToByte()
        {
            if (value == null) return new byte[0];
            return new byte[] { (byte)value };
        }
    }
}
