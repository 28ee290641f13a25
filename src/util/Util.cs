using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SIW.util
{
    /// <summary>
    /// Shared helpers: the trace log, the main window's status line and the address checks of
    /// ConfigWindow.
    /// </summary>
    public class Util
    {
        private static object logLock = new object();

        private static Regex ipv4 = new Regex("^([0-9]{1,3})\\.([0-9]{1,3})\\.([0-9]{1,3})\\.([0-9]{1,3})$");

        /// <summary>
        /// Appends one timestamped line to SIW.log in the working directory; BroadcastTask calls it
        /// from several threads at once.
        /// </summary>
        public static void log(object obj)
        {
            lock (logLock)
            {
                File.AppendAllText("SIW.log", String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, obj, Environment.NewLine));
            }
        }

        public static void showStatus(object obj)
        {
            MainWindow.instance.setStatus(obj);
        }

        public static void clearStatus()
        {
            showStatus("");
        }

        public static string byteToIpv4(byte[] data)
        {
            return String.Format("{0}.{1}.{2}.{3}", data[0], data[1], data[2], data[3]);
        }

        public static bool IsNumericType(object obj)
        {
            switch (Type.GetTypeCode(obj.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Four dotted decimal parts, each 0-255, e.g. 192.168.1.1.
        /// </summary>
        public static bool isValidIP(string ip)
        {
            Match m = ipv4.Match(ip ?? "");
            if (!m.Success) return false;
            for (int i = 1; i <= 4; i++)
            {
                if (Int32.Parse(m.Groups[i].Value) > 255) return false;
            }
            return true;
        }

        /// <summary>
        /// A valid address whose bits are all ones then all zeros, e.g. 255.255.240.0.
        /// </summary>
        public static bool ckeckSubnetMask(string mask)
        {
            if (!isValidIP(mask)) return false;
            uint hostBits = ~toUInt(mask);
            return (hostBits & (hostBits + 1)) == 0;
        }

        /// <summary>
        /// True when all three are valid addresses and ip and gateway lie in the same network of mask.
        /// </summary>
        public static bool isSameSubnet(string mask, string ip, string gateway)
        {
            if (!isValidIP(mask) || !isValidIP(ip) || !isValidIP(gateway)) return false;
            uint m = toUInt(mask);
            return (toUInt(ip) & m) == (toUInt(gateway) & m);
        }

        private static uint toUInt(string ip)
        {
            uint value = 0;
            foreach (string part in ip.Split('.'))
            {
                value = (value << 8) | UInt32.Parse(part);
            }
            return value;
        }
    }
}
