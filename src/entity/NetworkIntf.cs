/*
 * Describes a host network interface by its name and IP address, with a temporary-IP flag and an
 * integer context value set after construction. It also serves as a WPF value converter that
 * ignores its input and always yields the interface name. ToString gives the same name, which
 * SwitchInfo uses for display.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SIW.entity
{
    public class NetworkIntf : IValueConverter
    {
        private string name;
        private string ip;
        private Int32 nteContext;

        /// <summary>
        /// The true default lasts only until the constructor, which always overwrites it.
        /// </summary>
        private bool tempIp = true;

        public NetworkIntf(string name, string ip, bool tempIp)
        {
            this.name = name;
            this.ip = ip;
            this.tempIp = tempIp;
        }
        
        public string getName()
        {
            return name;
        }

        public string getIp()
        {
            return ip;
        }

        public bool isTempIp()
        {
            return tempIp;
        }

        public Int32 getNteContext()
        {
            return nteContext;
        }

        public void setNteContext(int nteContext)
        {
            this.nteContext = nteContext;
        }

        public override String ToString()
        {
            return name;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
