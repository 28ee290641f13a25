/*
 * TLV parameter carrying an IPAddress, encoded as its address bytes in network order: four bytes
 * for IPv4 and sixteen for IPv6. Any other value type is rejected.
 */
using System;
using System.Net;

namespace SIW.entity
{
    public class IPParameter : Parameter
    {
        public IPParameter(byte type, object value)
            : base(type, value)
        {
            if (value != null && value.GetType() != typeof(IPAddress))
            {
                throw new InvalidCastException();
            }
        }

        protected override byte[] valueToByte()
        {
            if (value == null ) return new byte[0];
            return ((IPAddress)value).GetAddressBytes();
        }
    }
}
