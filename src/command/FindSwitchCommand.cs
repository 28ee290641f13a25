/*
 * Sends a FIND_SWITCH request with no parameters to one switch over UDP and ignores whatever send
 * returns, then tells the user in a modal message box that the switch is lighting.
 */
using System.Windows;
using SIW.entity;

namespace SIW.command
{
    class FindSwitchCommand
    {
        private SwitchInfo sw;
        public FindSwitchCommand(SwitchInfo sw)
        {
            this.sw = sw;
        }
        public void start()
        {
            Request packet = new Request(Protocol.TYPE_FIND_SWITCH);
            byte[] buffer = packet.toByte();
            SIW.comm.UDPComm comm = new SIW.comm.UDPComm(sw);
            comm.send(buffer, false);
            MessageBox.Show("Switch is lighting for 15 seconds.", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
