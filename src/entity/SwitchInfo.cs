/*
 * Models one discovered switch and decodes discovery replies into it: valueOf walks the reply's
 * TLV records into fields and derives switchKey from the serial number. The ip property falls back
 * to linkLocalAddr when no real address is set, and key combines ip with mac, so the duplicate
 * check in SwitchList and the entries in AuthTable both depend on that fallback. CompareTo orders
 * switches by numeric IP, and clone copies fields into a new instance that shares hostIntf.
 */
using System;
using System.Net;
using SIW.util;

namespace SIW.entity
{
    public class SwitchInfo : IComparable
    {
        public const byte TYPE_MANAGED = 0x01;
        public const byte TYPE_UNMANAGED = 0x00;
        public const String NAME_MANAGED = "Managed";
        public const String NAME_UNMANAGED = "Unmanaged+";

        // Filter TLV
        public string sn { get; set; } = "";
        public string mac { get; set; } = "";
        private string _ip = "0.0.0.0";

        // 為了讓 ip 、 linkLocalAddr 「非空則空」回傳，不回傳 null 而已
        public string ip
        {
            get
            {
                return !String.IsNullOrWhiteSpace(_ip) && !_ip.Equals("0.0.0.0") ? _ip : linkLocalAddr;
            }
            set
            {
                _ip = value;
            }
        }
        public string firmware { get; set; } = "";

        // Set-able TLVs
        public string modelName { get; set; } = "";
        public string deviceName { get; set; } = "";
        public string subnetMask { get; set; } = "255.255.255.0";
        public string gateway { get; set; } = "0.0.0.0";

        public bool isStaticIp { get; set; }
        public string linkLocalAddr { get; set; } = "";
        public bool dnsMode { get; set; }
        public string dnsServer { get; set; } = "";
        public bool ntpMode { get; set; }
        public string ntpServer { get; set; } = "";
        public string datetime { get; set; } = "";
        /// <summary>
        /// tzOffset divides this by 10 to get minutes, so the default 2 yields an offset of 0
        /// through integer division; valueOf also substitutes 2 for a parsed 0.
        /// </summary>
        public int timezone { get; set; } = 2;
        public string adminUsername { get; set; } = "";
        public string adminPassword { get; set; } = "";

        // Password authentication
        public string authenticate { get; set; } = "";
        // SSH port number
        public int sshPort { get; set; } = 22;
        /// <summary>
        /// Filled by valueOf from the serial number through SwitchKeyBuilder.generate, and sent
        /// with login, reboot and restore requests.
        /// </summary>
        public string switchKey { get; set; } = "";

        public bool hasManagement { get; set; }

        // 軟硬體編號
        public int deviceType { get; set; }

        // 送出封包的網路介面
        public NetworkIntf hostIntf { get; set; }
        /// <summary>
        /// Returns linkLocalAddr rather than the ip property, so StartWebCommand links to the
        /// link-local address even when a real IP is known.
        /// </summary>
        public string getSwIp()
        {
            return linkLocalAddr;
        }

        /// <summary>
        /// Builds a new instance from the listed fields. hostIntf is a reference, so the clone
        /// shares the same NetworkIntf object. Assigning ip goes through the getter, so the clone
        /// stores the resolved address, link-local fallback included, in its own _ip.
        /// </summary>
        public SwitchInfo clone()
        {
            return new SwitchInfo
            {
                // Filter TLV
                sn = this.sn,
                mac = this.mac,
                ip = this.ip,
                firmware = this.firmware,

                // Set-able TLVs
                modelName = this.modelName,
                deviceName = this.deviceName,
                subnetMask = this.subnetMask,
                gateway = this.gateway,

                isStaticIp = this.isStaticIp,
                linkLocalAddr = this.linkLocalAddr,
                dnsMode = this.dnsMode,
                dnsServer = this.dnsServer,
                ntpMode = this.ntpMode,
                ntpServer = this.ntpServer,
                timezone = this.timezone,
                adminUsername = this.adminUsername,
                adminPassword = this.adminPassword,

                hasManagement = this.hasManagement,

                // Password authentication
                authenticate = this.authenticate,
                // SSH port number
                sshPort = this.sshPort,

                // Host network interface
                hostIntf = this.hostIntf,
            };
        }

        /// <summary>
        /// Returns false for anything that is not a SwitchInfo. Otherwise it compares ip through
        /// its getter and the settable fields listed, and leaves out mac, sn, firmware and the
        /// admin credentials among others.
        /// </summary>
        public bool equalsTo(object obj)
        {
            SwitchInfo sw = null;
            if (obj is SwitchInfo)
            {
                sw = (SwitchInfo)obj;
            }
            else
            {
                return false;
            }

            return  ip.Equals(sw.ip) && 
                    deviceName.Equals(sw.deviceName) &&
                    subnetMask.Equals(sw.subnetMask) &&
                    gateway.Equals(sw.gateway) &&
                    isStaticIp == sw.isStaticIp &&
                    dnsMode == sw.dnsMode &&
                    dnsServer == sw.dnsServer &&
                    ntpMode == sw.ntpMode &&
                    ntpServer.Equals(sw.ntpServer) &&
                    timezone == sw.timezone &&
                    hasManagement == sw.hasManagement;
        }

        public string tzstr
        {
            get
            {
                // Integer division truncates toward zero and the sign comes from hr. Timezone 4800
                // gives tzOffset 480 and "GMT+08:00", and -3300 gives -330, hr -5, min 30 and
                // "GMT-05:30".
                int hr = tzOffset / 60;
                int min = Math.Abs(tzOffset % 60);
                return string.Format("GMT{0}:{1}", hr.ToString("+00;-00;+00"), min.ToString("00"));
            }
        }
        public string intfstr
        {
            get
            {
                return hostIntf.ToString();
            }
        }
        public string staticIpstr
        {
            get
            {
                return isStaticIp ? "Yes" : "No";
            }
        }
        public string dhcpMode
        {
            get
            {
                return isStaticIp ? "No" : "Yes";
            }
        }
        public string key
        {
            get
            {
                return string.Format("{0}-{1}", this.ip, this.mac);
            }
        }
        public int tzOffset
        {
            get
            {
                return timezone / 10;
            }
        }

        /* real methods */
        public static SwitchInfo valueOf(byte[] buffer)
        {
            // Returns null for an empty buffer or for a packet type other than discovery response
            // or OK.
            if (buffer == null || buffer.Length == 0) return null;
            if (buffer[0] != Protocol.TYPE_DISCOVERY_RESPONSE && buffer[0] != Protocol.TYPE_OK) return null;
            // Skips the type byte and the six-byte message ID, the same header that Request
            // writes; each record after that is an ID, a length and a value.
            int pointer = 7; // (packet_type:1 + magicwd:6)
            SwitchInfo sw = new SwitchInfo();
            // The loop needs at least the ID and length bytes. A record whose value would run past
            // the buffer stops parsing, and zero-length records are stepped over.
            while (pointer + 1 < buffer.Length)
            {
                byte attrID = buffer[pointer];
                int len = buffer[pointer + 1];
                if (len == 0) { pointer += 2; continue; }
                if (pointer + 2 + len > buffer.Length) break;
                byte[] data = new byte[len];
                Buffer.BlockCopy(buffer, pointer + 2, data, 0, len);
                switch (attrID)
                {
                    case Protocol.ATTR_SERIAL_NUMBER:
                        sw.sn = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        // The switch key depends only on the serial number, so it is set here as
                        // soon as the serial arrives.
                        sw.switchKey = SwitchKeyBuilder.generate(sw.sn);
                        break;
                    case Protocol.ATTR_MAC_ADDRESS:
                        // A MAC shorter than six bytes is ignored. The six bytes 00 11 22 AA BB CC
                        // become "00:11:22:aa:bb:cc" in lowercase hex.
                        if (data.Length < 6) break;
                        sw.mac = string.Format("{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}:{5:x2}", data[0], data[1], data[2], data[3], data[4], data[5]);
                        break;
                    case Protocol.ATTR_IP_ADDRESS:
                        // IPAddress accepts only 4- or 16-byte arrays and throws ArgumentException
                        // otherwise, which ends the whole parse.
                        sw.ip = new IPAddress(data).ToString();
                        break;
                    case Protocol.ATTR_FIRMWARE_VERSION:
                        sw.firmware = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        break;
                    case Protocol.ATTR_MODEL_NAME:
                        sw.modelName = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        break;
                    case Protocol.ATTR_DEVICE_NAME:
                        sw.deviceName = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        break;
                    case Protocol.ATTR_SUBNET_MASK:
                        sw.subnetMask = new IPAddress(data).ToString();
                        break;
                    case Protocol.ATTR_DEFAULT_ROUTER:
                        sw.gateway = new IPAddress(data).ToString();
                        break;
                    case Protocol.ATTR_IS_DHCP:
                        // A DHCP flag of 0 means static addressing; any other first byte leaves
                        // isStaticIp false.
                        sw.isStaticIp = data[0] == 0;
                        break;
                    case Protocol.ATTR_LINK_LOCAL_ADDRESS:
                        sw.linkLocalAddr = Util.byteToIpv4(data);
                        break;
                    case Protocol.ATTR_DNS_SERVER:
                        sw.dnsServer = Util.byteToIpv4(data);
                        break;
                    case Protocol.ATTR_NTP_MODE:
                        sw.ntpMode = data[0] == 1;
                        break;
                    case Protocol.ATTR_NTP_SERVER:
                        sw.ntpServer = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        break;
                    case Protocol.ATTR_TIMEZONE:
                        string tzText = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        // The timezone arrives as ASCII digits, so "4800" becomes 4800;
                        // non-numeric text throws FormatException out of valueOf.
                        sw.timezone = System.Convert.ToInt16(tzText);
                        if (sw.timezone == 0) sw.timezone = 2;
                        break;
                    case Protocol.ATTR_ADMIN_USERNAME:
                        sw.adminUsername = System.Text.ASCIIEncoding.ASCII.GetString(data);
                        break;
                    case Protocol.ATTR_MANAGEMENT:
                        sw.hasManagement = data[0] == 1;
                        break;
                    case Protocol.ATTR_DEVICE_TYPE:
                        sw.deviceType = data[0];
                        break;
                    case Protocol.ATTR_DNS_MODE:
                        sw.dnsMode = data[0] == 1;
                        break;
                    default:
                        break;
                }

                pointer += (len + 2);
            }
            // Link-local address，若無法取得則填入預設值
            if (sw._ip.Equals("0.0.0.0") && !String.IsNullOrEmpty(sw.linkLocalAddr))
            {
                // Reached when no usable IP attribute arrived: the link-local address becomes the
                // stored ip and the mask is set to 255.255.0.0.
                sw.ip = sw.linkLocalAddr;
                sw.subnetMask = "255.255.0.0";
            }
            return sw;
        }

        public override String ToString()
        {
            return String.Format("{0}[{1}] ({2}/{3}) @{4})", this.ip, this.mac, this.modelName, this.deviceName, hostIntf.getName());
        }

        public int CompareTo(object obj)
        {
            // IPAddress.Parse throws if ip is not a valid address, and the cast throws for an
            // argument that is not a SwitchInfo.
            IPAddress _this = IPAddress.Parse(ip);
            IPAddress _obj = IPAddress.Parse(((SwitchInfo)obj).ip);
            
            byte[] __this = _this.GetAddressBytes();
            Array.Reverse(__this);
            byte[] __obj = _obj.GetAddressBytes();
            Array.Reverse(__obj);

            uint ___this = BitConverter.ToUInt32(__this, 0);
            uint ___obj = BitConverter.ToUInt32(__obj, 0);

            if (___this == ___obj) return 0;
            else if (___this > ___obj) return 1;
            else return -1;
        }
    }
}
