using System;
using System.Collections.Generic;
using System.IO;

namespace SIW.util
{
    /// <summary>
    /// Process-wide settings: the texts of the windows and where the discovery goes. Each line
    /// key=value of ./cust/setting.ini overrides the default of that key.
    /// </summary>
    public class Setting
    {
        public const string KEY_VERSION = "version";
        public const string KEY_MAIN_TITLE = "mainTitle";
        public const string KEY_MAIN_BUTTON_SCAN = "mainButtonScan";
        public const string KEY_MAIN_BUTTON_CONFIG = "mainButtonConfig";
        public const string KEY_MAIN_BUTTON_FIND = "mainButtonFind";
        public const string KEY_MAIN_BUTTON_WEB = "mainButtonWeb";
        public const string KEY_MAIN_HEADER_NO = "mainHeaderNo";
        public const string KEY_MAIN_HEADER_MODELNAME = "mainHeaderModelName";
        public const string KEY_MAIN_HEADER_DEVICENAME = "mainHeaderDeviceName";
        public const string KEY_MAIN_HEADER_MAC = "mainHeaderMac";
        public const string KEY_MAIN_HEADER_DHCP = "mainHeaderDhcp";
        public const string KEY_MAIN_HEADER_IP = "mainHeaderIp";
        public const string KEY_MAIN_HEADER_FW = "mainHeaderFw";
        public const string KEY_MAIN_HEADER_SN = "mainHeaderSn";
        public const string KEY_BROADCAST_ADDRESS = "broadcastAddress";
        /// <summary>
        /// The key text is broadcasePort, so that is the spelling setting.ini must use.
        /// </summary>
        public const string KEY_BROADCAST_PORT = "broadcasePort";

        /// <summary>
        /// A relative path, so it is resolved against the working directory, not the folder of the
        /// executable.
        /// </summary>
        public const string SETTING_FILE = "./cust/setting.ini";

        /// <summary>
        /// Every value is a string, the port included, and an ini value replaces the default text
        /// exactly as written.
        /// </summary>
        private Dictionary<string, object> settings = new Dictionary<string, object>
        {
            { KEY_VERSION, "" },
            { KEY_MAIN_TITLE, "SIW" },
            { KEY_MAIN_BUTTON_SCAN, "Scan" },
            { KEY_MAIN_BUTTON_CONFIG, "Configure" },
            { KEY_MAIN_BUTTON_FIND, "Find" },
            { KEY_MAIN_BUTTON_WEB, "Web" },
            { KEY_MAIN_HEADER_NO, "No." },
            { KEY_MAIN_HEADER_MODELNAME, "Model Name" },
            { KEY_MAIN_HEADER_DEVICENAME, "Device Name" },
            { KEY_MAIN_HEADER_MAC, "MAC" },
            { KEY_MAIN_HEADER_DHCP, "DHCP" },
            { KEY_MAIN_HEADER_IP, "IP" },
            { KEY_MAIN_HEADER_FW, "Firmware" },
            { KEY_MAIN_HEADER_SN, "Serial No." },
            { KEY_BROADCAST_ADDRESS, "255.255.255.255" },
            { KEY_BROADCAST_PORT, "64515" },
        };

        // 單例 (singleton); the file is read when the class is first used
        private static Setting _instance = new Setting();

        private Setting()
        {
            // A missing file leaves the defaults. An unreadable file throws here, so the first use
            // of Setting fails with a TypeInitializationException.
            if (!File.Exists(SETTING_FILE)) return;
            Util.log(String.Format("loading {0}", SETTING_FILE));
            foreach (string line in File.ReadAllLines(SETTING_FILE))
            {
                int i = line.IndexOf('=');
                // Skips lines with no '=' and lines that start with '='. Only the first '='
                // splits, so a value may contain more of them.
                if (i <= 0) continue;
                settings[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }

        public static Setting getInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Null for an unknown key.
        /// </summary>
        public object getSetting(string key)
        {
            object value;
            settings.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// The UDP port of the switches, for discovery and for each request.
        /// </summary>
        public int broadcasePort
        {
            get
            {
                // Parsed on every read, so a non-numeric port in the file throws FormatException
                // here, not when the file is loaded.
                return Int32.Parse((string)getSetting(KEY_BROADCAST_PORT));
            }
        }
    }
}
