using System;
using System.Net;
using SIW.entity;
using Xunit;

namespace SIW.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void loginRequestEncodesTypeMessageIdAndTlvs()
        {
            Request login = new Request(Protocol.TYPE_LOGIN);
            login.addParameter(new TextParameter(Protocol.ATTR_ADMIN_USERNAME, "admin"));
            login.addParameter(new TextParameter(Protocol.ATTR_ADMIN_PASSWORD, null));
            // After the type byte and six more header bytes, each parameter is id, length, value.
            // The null password encodes as 0x10 0x00.
            Assert.Equal(new byte[] { 0x06, 0x40, 0xC7, 0xA1, 0xB2, 0xC3, 0xD4, 0x0F, 0x05, 0x61, 0x64, 0x6D, 0x69, 0x6E, 0x10, 0x00 }, login.toByte());
        }

        [Fact]
        public void eachParameterKindEncodesItsValue()
        {
            Assert.Equal(new byte[] { 0x09, 0x01, 0x01 }, new ByteParameter(Protocol.ATTR_IS_DHCP, (byte)1).toByte());
            Assert.Equal(new byte[] { 0x03, 0x04, 192, 168, 1, 10 }, new IPParameter(Protocol.ATTR_IP_ADDRESS, IPAddress.Parse("192.168.1.10")).toByte());
            // 0x116 (278) is written high byte first, as 0x01 0x16.
            Assert.Equal(new byte[] { 0x0E, 0x02, 0x01, 0x16 }, new Int16Parameter(Protocol.ATTR_TIMEZONE, 0x116).toByte());
            // A short and an int with the same value encode alike.
            Assert.Equal(new byte[] { 0x0E, 0x02, 0x01, 0x16 }, new Int16Parameter(Protocol.ATTR_TIMEZONE, (short)0x116).toByte());
            Assert.Equal(new byte[] { 0x07, 0x00 }, new IPParameter(Protocol.ATTR_SUBNET_MASK, null).toByte());
        }

        [Fact]
        public void eachParameterKindRefusesAWrongValueType()
        {
            // A boxed int is refused even though its value fits in a byte.
            Assert.Throws<InvalidCastException>(() => new ByteParameter(Protocol.ATTR_IS_DHCP, 1));
            Assert.Throws<InvalidCastException>(() => new IPParameter(Protocol.ATTR_IP_ADDRESS, "192.168.1.10"));
            Assert.Throws<InvalidCastException>(() => new TextParameter(Protocol.ATTR_DEVICE_NAME, 6));
            Assert.Throws<InvalidCastException>(() => new Int16Parameter(Protocol.ATTR_TIMEZONE, "4804"));
        }
    }
}
