using System;
using System.Collections.Generic;
using System.Text;
using SIW.entity;
using Xunit;

namespace SIW.Tests
{
    public class SwitchInfoTests
    {
        private static byte[] packet(byte type, params byte[][] tlvs)
        {
            List<byte> bytes = new List<byte> { type, 0x40, 0xC7, 0xA1, 0xB2, 0xC3, 0xD4 };
            foreach (byte[] tlv in tlvs) bytes.AddRange(tlv);
            return bytes.ToArray();
        }

        private static byte[] tlv(byte id, params byte[] value)
        {
            // The cast keeps only the low 8 bits, so this helper builds correct TLVs only for
            // values of up to 255 bytes.
            List<byte> bytes = new List<byte> { id, (byte)value.Length };
            bytes.AddRange(value);
            return bytes.ToArray();
        }

        private static byte[] text(byte id, string value)
        {
            return tlv(id, Encoding.ASCII.GetBytes(value));
        }

        [Fact]
        public void valueOfReadsAFullDiscoveryResponse()
        {
            SwitchInfo sw = SwitchInfo.valueOf(packet(Protocol.TYPE_DISCOVERY_RESPONSE,
                text(Protocol.ATTR_SERIAL_NUMBER, "SN0001"),
                tlv(Protocol.ATTR_MAC_ADDRESS, 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E),
                tlv(Protocol.ATTR_IP_ADDRESS, 192, 168, 1, 10),
                text(Protocol.ATTR_FIRMWARE_VERSION, "1.0.2"),
                text(Protocol.ATTR_MODEL_NAME, "GS-108"),
                text(Protocol.ATTR_DEVICE_NAME, "lab-switch"),
                tlv(Protocol.ATTR_SUBNET_MASK, 255, 255, 255, 0),
                tlv(Protocol.ATTR_DEFAULT_ROUTER, 192, 168, 1, 1),
                tlv(Protocol.ATTR_IS_DHCP, 0),
                tlv(Protocol.ATTR_LINK_LOCAL_ADDRESS, 169, 254, 7, 8),
                tlv(Protocol.ATTR_DNS_SERVER, 8, 8, 8, 8),
                tlv(Protocol.ATTR_NTP_MODE, 1),
                text(Protocol.ATTR_NTP_SERVER, "pool.ntp.org"),
                text(Protocol.ATTR_TIMEZONE, "4804"),
                text(Protocol.ATTR_ADMIN_USERNAME, "admin"),
                tlv(Protocol.ATTR_MANAGEMENT, 1),
                tlv(Protocol.ATTR_DEVICE_TYPE, 1),
                tlv(Protocol.ATTR_DNS_MODE, 1)));

            Assert.Equal("SN0001", sw.sn);
            // No TLV carries the key, so switchKey is derived from sn.
            Assert.Equal("33ab02be055c838aa4fb2abd05026efe", sw.switchKey);
            Assert.Equal("00:1a:2b:3c:4d:5e", sw.mac);
            Assert.Equal("192.168.1.10", sw.ip);
            Assert.Equal("1.0.2", sw.firmware);
            Assert.Equal("GS-108", sw.modelName);
            Assert.Equal("lab-switch", sw.deviceName);
            Assert.Equal("255.255.255.0", sw.subnetMask);
            Assert.Equal("192.168.1.1", sw.gateway);
            // An IS_DHCP byte of 0 reads as a static address.
            Assert.True(sw.isStaticIp);
            Assert.Equal("169.254.7.8", sw.linkLocalAddr);
            Assert.Equal("8.8.8.8", sw.dnsServer);
            Assert.True(sw.ntpMode);
            Assert.Equal("pool.ntp.org", sw.ntpServer);
            // TIMEZONE travels as ASCII digits and is read as an int.
            Assert.Equal(4804, sw.timezone);
            Assert.Equal("admin", sw.adminUsername);
            Assert.True(sw.hasManagement);
            Assert.Equal(DeviceType.GALMEBEX, sw.deviceType);
            Assert.True(sw.dnsMode);
        }

        [Fact]
        public void valueOfRefusesOtherPacketTypes()
        {
            Assert.Null(SwitchInfo.valueOf(packet(Protocol.TYPE_FAILURE, text(Protocol.ATTR_SERIAL_NUMBER, "SN0001"))));
            // An empty buffer gives null rather than throwing.
            Assert.Null(SwitchInfo.valueOf(new byte[0]));
        }

        [Fact]
        public void valueOfSkipsAZeroLengthTlvAndStopsAtATruncatedOne()
        {
            // The last TLV claims 9 value bytes but carries 1, so it is dropped and reading stops
            // there.
            byte[] buffer = packet(Protocol.TYPE_OK,
                tlv(Protocol.ATTR_DEVICE_NAME),
                text(Protocol.ATTR_MODEL_NAME, "GS-108"),
                new byte[] { Protocol.ATTR_FIRMWARE_VERSION, 0x09, 0x31 });
            SwitchInfo sw = SwitchInfo.valueOf(buffer);
            Assert.Equal("", sw.deviceName);
            Assert.Equal("GS-108", sw.modelName);
            // A field with no usable TLV reads as empty text, not null.
            Assert.Equal("", sw.firmware);
        }

        [Fact]
        public void valueOfReadsTimezoneZeroAsGmt()
        {
            SwitchInfo sw = SwitchInfo.valueOf(packet(Protocol.TYPE_OK, text(Protocol.ATTR_TIMEZONE, "0")));
            // A timezone of 0 is not kept: it reads as 2, which tzstr shows as GMT+00:00.
            Assert.Equal(2, sw.timezone);
            Assert.Equal("GMT+00:00", sw.tzstr);
        }

        [Fact]
        public void ipFallsBackToTheLinkLocalAddressAndMakesTheKey()
        {
            // ip is never set, so reading it yields linkLocalAddr.
            SwitchInfo sw = new SwitchInfo { linkLocalAddr = "169.254.7.8", mac = "00:1a:2b:3c:4d:5e" };
            Assert.Equal("169.254.7.8", sw.ip);
            sw.ip = "";
            // key is ip-mac, and with ip empty it takes the link-local address in its place.
            Assert.Equal("169.254.7.8-00:1a:2b:3c:4d:5e", sw.key);
            sw.ip = "10.0.0.5";
            Assert.Equal("10.0.0.5-00:1a:2b:3c:4d:5e", sw.key);
        }

        [Fact]
        public void tzstrShowsOffsetsEitherSideOfGmt()
        {
            Assert.Equal("GMT+05:30", new SwitchInfo { timezone = 3300 }.tzstr);
            // A negative timezone shows as an offset west of GMT.
            Assert.Equal("GMT-03:30", new SwitchInfo { timezone = -2100 }.tzstr);
        }

        [Fact]
        public void equalsToComparesTheSetableFields()
        {
            SwitchInfo a = new SwitchInfo { ip = "10.0.0.5", deviceName = "lab", sn = "SN0001" };
            SwitchInfo b = new SwitchInfo { ip = "10.0.0.5", deviceName = "lab", sn = "SN0002" };
            // The serial numbers differ, yet the two are equal, because only the settable fields
            // are compared.
            Assert.True(a.equalsTo(b));
            b.ntpMode = true;
            Assert.False(a.equalsTo(b));
            // An argument that is not a SwitchInfo gives false, not an exception.
            Assert.False(a.equalsTo("10.0.0.5"));
        }

        [Fact]
        public void compareToOrdersByAddressValue()
        {
            SwitchInfo nine = new SwitchInfo { ip = "10.0.0.9" };
            SwitchInfo ten = new SwitchInfo { ip = "10.0.0.10" };
            Assert.Equal(-1, nine.CompareTo(ten));
            Assert.Equal(1, ten.CompareTo(nine));
            Assert.Equal(0, ten.CompareTo(new SwitchInfo { ip = "10.0.0.10" }));
        }
    }
}
