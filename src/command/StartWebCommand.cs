using System;
using SIW.entity;

namespace SIW.command
{
    class StartWebCommand
    {
        private SwitchInfo sw;
        public StartWebCommand(SwitchInfo sw)
        {
            this.sw = sw;
        }
        public void start()
        {
            // Built from the link-local address via getSwIp, not ip; Process.Start opens the URL
            // with the default handler.
            String url = string.Format("http://{0}", sw.getSwIp());
            SIW.util.Util.log(string.Format("link to {0}", url));
            System.Diagnostics.Process.Start(url);
        }
    }
}
