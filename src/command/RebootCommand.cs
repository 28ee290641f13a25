/*
 * Asks one switch to reboot by sending a SET request over UDP with its switch key and a one-byte
 * reboot TLV, then reports the outcome on the status bar and in the log.
 */
using System.Windows;
using SIW.entity;

namespace SIW.command
{
    class RebootCommand
    {
        private SwitchInfo sw;
        private bool isCold;
        public RebootCommand(SwitchInfo sw, bool isCold)
        {
            this.sw = sw;
            this.isCold = isCold;
        }

        public void start()
        {
            // The switch key goes first, as in ConfigWindow's SET; a reply counts as success
            // only when its first byte is TYPE_OK.
            Request request = new Request(Protocol.TYPE_SET);
            request.addParameter(new TextParameter(Protocol.ATTR_SWITCH_KEY, sw.switchKey));
            // Cold maps to 1 and warm to 0, so a cold reboot encodes this TLV as the bytes 0x11
            // 0x01 0x01.
            request.addParameter(new ByteParameter(Protocol.ATTR_REBOOT, (byte)(isCold ? 1 : 0)));
            byte[] buffer = new SIW.comm.UDPComm(sw).send(request.toByte());
            if (buffer != null)
            {
                bool resp_status = buffer[0] == Protocol.TYPE_OK;
                SIW.util.Util.log(resp_status ? "Reboot success!" : "Reboot fail!");
                SIW.util.Util.showStatus(resp_status ? "Reboot success!" : "Reboot fail!");
            }
            else
            {
                // Null means no reply arrived, and in that case nothing is logged.
                SIW.util.Util.showStatus("Can't receive response from switch.");
            }
        }
    }
}
