// Stand-in for a network switch, not a device: a console program that answers SIW's UDP protocol
// (shared/protocol.md) from the state of one switch that it holds, so that scan, login,
// configure, Find, reboot and restore have a peer on this machine. It prints each message it
// gets and what it does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SIW.entity;
using SIW.util;

namespace SIW.stubs
{
    /// <summary>
    /// A TLV whose value is already bytes.
    /// </summary>
    class RawParameter : Parameter
    {
        public RawParameter(byte type, byte[] value)
            : base(type, value)
        {
        }

        protected override byte[] valueToByte()
        {
            return (byte[])value;
        }
    }

    class StandInSwitch
    {
        // The attributes a SET may change; the others belong to the switch itself.
        private static byte[] SETTABLE = {
            Protocol.ATTR_IP_ADDRESS, Protocol.ATTR_DEVICE_NAME, Protocol.ATTR_SUBNET_MASK, Protocol.ATTR_DEFAULT_ROUTER,
            Protocol.ATTR_IS_DHCP, Protocol.ATTR_DNS_SERVER, Protocol.ATTR_NTP_MODE, Protocol.ATTR_NTP_SERVER,
            Protocol.ATTR_TIMEZONE, Protocol.ATTR_ADMIN_USERNAME, Protocol.ATTR_ADMIN_PASSWORD, Protocol.ATTR_MANAGEMENT,
            Protocol.ATTR_DNS_MODE, Protocol.ATTR_DATETIME };
        // What a restore keeps when it is asked to keep the IP settings.
        private static byte[] IP_SETTINGS = {
            Protocol.ATTR_IS_DHCP, Protocol.ATTR_IP_ADDRESS, Protocol.ATTR_SUBNET_MASK, Protocol.ATTR_DEFAULT_ROUTER };

        private Dictionary<byte, byte[]> factory;
        private Dictionary<byte, byte[]> state;

        public StandInSwitch(Dictionary<byte, byte[]> factory)
        {
            this.factory = factory;
            this.state = new Dictionary<byte, byte[]>(factory);
        }

        static void Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "--sn", "SN0001" }, { "--mac", "00:1a:2b:3c:4d:5e" }, { "--user", "admin" },
                { "--password", "admin" }, { "--address", "127.0.0.1" }, { "--port", "64515" },
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!options.ContainsKey(args[i])) throw new ArgumentException("unknown option " + args[i] + "; known: " + String.Join(" ", options.Keys));
                options[args[i]] = args[i + 1];
            }
            IPAddress address = IPAddress.Parse(options["--address"]);
            Dictionary<byte, byte[]> factory = new Dictionary<byte, byte[]>
            {
                { Protocol.ATTR_SERIAL_NUMBER, ascii(options["--sn"]) },
                { Protocol.ATTR_MAC_ADDRESS, options["--mac"].Split(':', '-').Select(b => Convert.ToByte(b, 16)).ToArray() },
                { Protocol.ATTR_IP_ADDRESS, address.GetAddressBytes() },
                { Protocol.ATTR_FIRMWARE_VERSION, ascii("1.0.0") },
                { Protocol.ATTR_MODEL_NAME, ascii("Stand-in 8-port") },
                { Protocol.ATTR_DEVICE_NAME, ascii("switch") },
                { Protocol.ATTR_SUBNET_MASK, new byte[] { 255, 0, 0, 0 } },
                { Protocol.ATTR_DEFAULT_ROUTER, new byte[] { 0, 0, 0, 0 } },
                { Protocol.ATTR_IS_DHCP, new byte[] { 0 } },
                { Protocol.ATTR_LINK_LOCAL_ADDRESS, address.GetAddressBytes() },
                { Protocol.ATTR_DNS_SERVER, new byte[] { 0, 0, 0, 0 } },
                { Protocol.ATTR_NTP_MODE, new byte[] { 0 } },
                { Protocol.ATTR_NTP_SERVER, new byte[0] },
                { Protocol.ATTR_TIMEZONE, ascii("2") },
                { Protocol.ATTR_ADMIN_USERNAME, ascii(options["--user"]) },
                { Protocol.ATTR_ADMIN_PASSWORD, ascii(options["--password"]) },
                { Protocol.ATTR_MANAGEMENT, new byte[] { 1 } },
                { Protocol.ATTR_DEVICE_TYPE, new byte[] { 0 } },
                { Protocol.ATTR_DNS_MODE, new byte[] { 0 } },
                { Protocol.ATTR_DATETIME, ascii(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) },
            };
            StandInSwitch sw = new StandInSwitch(factory);

            // Stays bound to the start address even after a SET changes ATTR_IP_ADDRESS, whereas a
            // switch given a new address answers there.
            UdpClient socket = new UdpClient(new IPEndPoint(address, Int32.Parse(options["--port"])));
            Console.WriteLine("stand-in switch {0} listening on {1}", options["--sn"], socket.Client.LocalEndPoint);
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] message = socket.Receive(ref from);
                Console.WriteLine("from {0}: {1}", from, BitConverter.ToString(message));
                byte[] reply = sw.answer(message);
                if (reply != null)
                {
                    socket.Send(reply, reply.Length, from);
                }
            }
        }

        private static byte[] ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static string text(byte[] value)
        {
            return value == null ? null : Encoding.ASCII.GetString(value);
        }

        /// <summary>
        /// The reply to one message, or null for none.
        /// </summary>
        public byte[] answer(byte[] message)
        {
            if (message.Length < 7)
            {
                Console.WriteLine("  too short, ignored");
                return null;
            }
            byte type = message[0];
            List<KeyValuePair<byte, byte[]>> tlvs = readTlvs(message);
            Dictionary<byte, byte[]> received = new Dictionary<byte, byte[]>();
            foreach (KeyValuePair<byte, byte[]> tlv in tlvs) received[tlv.Key] = tlv.Value;
            byte[] key;
            received.TryGetValue(Protocol.ATTR_SWITCH_KEY, out key);
            bool keyOk = text(key) == SwitchKeyBuilder.generate(text(state[Protocol.ATTR_SERIAL_NUMBER]));

            if (type == Protocol.TYPE_DISCOVERY_REQUEST)
            {
                Console.WriteLine("  discovery: answering with all attributes");
                return attributes(Protocol.TYPE_DISCOVERY_RESPONSE);
            }
            if (type == Protocol.TYPE_LOGIN)
            {
                byte[] user, password;
                received.TryGetValue(Protocol.ATTR_ADMIN_USERNAME, out user);
                received.TryGetValue(Protocol.ATTR_ADMIN_PASSWORD, out password);
                bool ok = keyOk && text(user) == text(state[Protocol.ATTR_ADMIN_USERNAME])
                    && text(password) == text(state[Protocol.ATTR_ADMIN_PASSWORD]);
                Console.WriteLine("  login of '{0}': {1}", text(user), ok ? "OK" : "FAILURE");
                return ok ? attributes(Protocol.TYPE_OK) : new Request(Protocol.TYPE_FAILURE).toByte();
            }
            if (type == Protocol.TYPE_SET)
            {
                if (!keyOk)
                {
                    Console.WriteLine("  set: wrong or missing switch key, FAILURE");
                    return new Request(Protocol.TYPE_FAILURE).toByte();
                }
                foreach (KeyValuePair<byte, byte[]> tlv in tlvs)
                {
                    apply(tlv.Key, tlv.Value);
                }
                return attributes(Protocol.TYPE_OK);
            }
            if (type == Protocol.TYPE_FIND_SWITCH)
            {
                Console.WriteLine("  find: blinking the LED for 15 seconds");
                return null;
            }
            Console.WriteLine("  unknown packet type {0:X2}, ignored", type);
            return null;
        }

        private void apply(byte id, byte[] value)
        {
            if (id == Protocol.ATTR_SWITCH_KEY) return;
            if (id == Protocol.ATTR_REBOOT)
            {
                Console.WriteLine("  set: {0} reboot", value.Length > 0 && value[0] == 1 ? "cold" : "warm");
            }
            else if (id == Protocol.ATTR_RESTORE_DEFAULT)
            {
                bool keepIp = value.Length > 0 && value[0] == 1;
                Dictionary<byte, byte[]> kept = IP_SETTINGS.ToDictionary(a => a, a => state[a]);
                state = new Dictionary<byte, byte[]>(factory);
                if (keepIp)
                {
                    foreach (KeyValuePair<byte, byte[]> a in kept) state[a.Key] = a.Value;
                }
                Console.WriteLine("  set: restored the factory values{0}", keepIp ? ", keeping the IP settings" : "");
            }
            else if (!SETTABLE.Contains(id) || value.Length == 0)
            {
                Console.WriteLine("  set: attribute {0:X2} with {1} bytes ignored", id, value.Length);
            }
            else
            {
                state[id] = value;
                Console.WriteLine("  set: attribute {0:X2} = {1}", id, BitConverter.ToString(value));
            }
        }

        /// <summary>
        /// A reply of the given type holding every attribute but the password.
        /// </summary>
        private byte[] attributes(byte type)
        {
            Request reply = new Request(type);
            foreach (KeyValuePair<byte, byte[]> a in state.OrderBy(a => a.Key))
            {
                if (a.Key == Protocol.ATTR_ADMIN_PASSWORD) continue;
                reply.addParameter(new RawParameter(a.Key, a.Value));
            }
            return reply.toByte();
        }

        private static List<KeyValuePair<byte, byte[]>> readTlvs(byte[] message)
        {
            List<KeyValuePair<byte, byte[]>> tlvs = new List<KeyValuePair<byte, byte[]>>();
            int pointer = 7;
            while (pointer + 1 < message.Length && pointer + 2 + message[pointer + 1] <= message.Length)
            {
                byte[] value = new byte[message[pointer + 1]];
                Buffer.BlockCopy(message, pointer + 2, value, 0, value.Length);
                tlvs.Add(new KeyValuePair<byte, byte[]>(message[pointer], value));
                pointer += value.Length + 2;
            }
            return tlvs;
        }
    }
}
