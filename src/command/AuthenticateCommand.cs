/*
 * Logs into a switch: startAuth sends one LOGIN request over UDP carrying the trimmed admin
 * username, the password and the switch's key, and treats a reply whose first byte is TYPE_OK as
 * success. On success it records the switch in the shared AuthTable under sw.key, so other code
 * can ask AuthTable.contains whether that switch has been logged into.
 */
using System;
using SIW.entity;

namespace SIW.command
{
    class AuthenticateCommand
    {
        private String username;
        private String password;
        private SwitchInfo sw;

        public AuthenticateCommand(String username, String password, SwitchInfo sw)
        {

            // Both strings are trimmed here, so callers must pass non-null values; " admin " is
            // sent as "admin".
            this.username = username.Trim();
            this.password = password.Trim();
            this.sw = sw;
        }

        public bool startAuth()
        {
            Request login = new Request(Protocol.TYPE_LOGIN);
            TextParameter _username = new TextParameter(Protocol.ATTR_ADMIN_USERNAME, username);
            TextParameter _password = new TextParameter(Protocol.ATTR_ADMIN_PASSWORD, password);
            TextParameter _switchKey = new TextParameter(Protocol.ATTR_SWITCH_KEY, sw.switchKey);
            login.addParameter(_username);
            login.addParameter(_password);
            login.addParameter(_switchKey);

            SIW.comm.UDPComm udp = new SIW.comm.UDPComm(sw);
            byte[] buffer = udp.send(login.toByte());
            // A null buffer means no reply came back; success and failure are both logged and
            // shown on the status bar.
            if (buffer != null)
            {
                bool resp_status = buffer[0] == Protocol.TYPE_OK;
                SIW.util.Util.log(resp_status ? "Authenticate success!" : "Authenticate fail!");
                SIW.util.Util.showStatus(resp_status ? "Authenticate success!" : "Authenticate fail!");
                if (resp_status)
                {
                    // 登入成功，把 switch key 與 username 加入 authentication table
                    AuthTable.getInstance().add(sw.key, username);
                }
                return resp_status;
            }
            else
            {
                SIW.util.Util.showStatus("Can't receive response from switch.");
                return false;
            }
        }
    }
}
