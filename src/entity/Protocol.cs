/*
 * Holds the byte codes of the switch protocol. Packet types go in the first byte of a request or
 * reply, and attribute IDs tag each TLV record that Request writes and SwitchInfo.valueOf reads.
 */
using System;
using SIW.entity;

namespace SIW.entity
{
    internal class Protocol
    {
        // Request packet type
        public static byte TYPE_DISCOVERY_REQUEST	= 0x01;
        public static byte TYPE_DISCOVERY_RESPONSE	= 0x02;
        public static byte TYPE_SET				    = 0x03;
        /// <summary>
        /// Commands treat a reply as successful when its first byte equals this code, and valueOf
        /// accepts it alongside TYPE_DISCOVERY_RESPONSE.
        /// </summary>
        public static byte TYPE_OK				    = 0x04;
        public static byte TYPE_FAILURE			    = 0x05;
        public static byte TYPE_LOGIN			    = 0x06;
        public static byte TYPE_FIND_SWITCH         = 0x07;
    
        // Function ID of the Type-Length-Value (TLV) packet
        public const byte ATTR_SERIAL_NUMBER	= 0x01;
        /// <summary>
        /// Attribute IDs are const so valueOf can use them as switch case labels; the packet types
        /// above are plain static fields and are compared with ==.
        /// </summary>
        public const byte ATTR_MAC_ADDRESS		= 0x02;
        public const byte ATTR_IP_ADDRESS		= 0x03;
        public const byte ATTR_FIRMWARE_VERSION = 0x04;
        public const byte ATTR_MODEL_NAME		= 0x05;
        public const byte ATTR_DEVICE_NAME      = 0x06;
        public const byte ATTR_SUBNET_MASK      = 0x07;
        public const byte ATTR_DEFAULT_ROUTER   = 0x08;
        public const byte ATTR_IS_DHCP          = 0x09;
        public const byte ATTR_LINK_LOCAL_ADDRESS = 0x0A;
        public const byte ATTR_DNS_SERVER       = 0x0B;
        public const byte ATTR_NTP_MODE         = 0x0C;
        public const byte ATTR_NTP_SERVER       = 0x0D;
        public const byte ATTR_TIMEZONE         = 0x0E;
        public const byte ATTR_ADMIN_USERNAME   = 0x0F;
        public const byte ATTR_ADMIN_PASSWORD   = 0x10;
        public const byte ATTR_REBOOT           = 0x11;
        public const byte ATTR_RESTORE_DEFAULT  = 0x12;

        public const byte ATTR_MANAGEMENT       = 0x13;
        public const byte ATTR_DEVICE_TYPE      = 0x14;
        public const byte ATTR_DNS_MODE         = 0x15;
        public const byte ATTR_DATETIME         = 0x16;

        /// <summary>
        /// Login, reboot and restore requests carry sw.switchKey under this ID, and valueOf has no
        /// case for it.
        /// </summary>
        public const byte ATTR_SWITCH_KEY       = 0xFF;
    }
}
