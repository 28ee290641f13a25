/*
 * Asks one switch to restore its defaults with a SET request holding its switch key and a one-byte
 * restore TLV, then logs and shows whether the reply's first byte was TYPE_OK.
 */
using System.Windows;
using SIW.entity;

namespace SIW.command
{
    class RestoreCommand
    {
        private SwitchInfo sw;
        private bool keepIp;
        public RestoreCommand(SwitchInfo sw, bool keepIp)
        {
            this.sw = sw;
            this.keepIp = keepIp;
        }
        public void start()
        {
            // The switch key goes first, as in ConfigWindow's SET; a reply counts as success
            // only when its first byte is TYPE_OK.
            Request request = new Request(Protocol.TYPE_SET);
            request.addParameter(new TextParameter(Protocol.ATTR_SWITCH_KEY, sw.switchKey));
            // Keeping the IP maps to 1 and otherwise to 0, so with keepIp true this TLV is the
            // bytes 0x12 0x01 0x01.
            request.addParameter(new ByteParameter(Protocol.ATTR_RESTORE_DEFAULT, (byte)(keepIp ? 1 : 0)));
            byte[] buffer = new SIW.comm.UDPComm(sw).send(request.toByte());
            if (buffer != null)
            {
                bool resp_status = buffer[0] == Protocol.TYPE_OK;
                SIW.util.Util.log(resp_status ? "Restore default success!" : "Restore default fail!");
                SIW.util.Util.showStatus(resp_status ? "Restore default success!" : "Restore default fail!");
            }
            else
            {
                // Null means no reply arrived, and then only the status bar is updated.
                SIW.util.Util.showStatus("Can't receive response from switch.");
            }
        }
    }
}
