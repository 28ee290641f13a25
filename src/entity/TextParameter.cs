/*
 * TLV parameter holding a string, encoded as ASCII; any value that is not a string is rejected. An
 * empty string gives a TLV with length 0 and no value bytes.
 */
using System;
using System.Text;
using SIW.entity;

namespace SIW.entity
{
    public class TextParameter : Parameter
    {
        public TextParameter(byte type, object value)
            : base(type, value)
        {
            if (value != null && value.GetType() != typeof(string))
            {
                throw new InvalidCastException();
            }
        }

        protected override byte[] valueToByte()
        {
            if (value == null) return new byte[0];
            return ASCIIEncoding.ASCII.GetBytes((string)value);
        }
    }
}
