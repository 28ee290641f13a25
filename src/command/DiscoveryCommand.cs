using SIW.comm;
using SIW.entity;
using SIW.util;
using System.Threading;

namespace SIW.command
{
    /// <summary>
    /// One scan at a time: broadcasts a discovery request, listens for LISTEN_TIME milliseconds,
    /// then shows how many switches were found.
    /// </summary>
    class DiscoveryCommand
    {
        private const int LISTEN_TIME = 3000;
        private static DiscoveryCommand _instance = new DiscoveryCommand();
        private bool working = false;

        private DiscoveryCommand()
        {
        }

        public static DiscoveryCommand getInstance()
        {
            return _instance;
        }

        public bool isWorking()
        {
            return working;
        }

        public void start()
        {
            working = true;
            Util.log("discovery started");
            UDPBroadcast udp = new UDPBroadcast();
            udp.send(new Request(Protocol.TYPE_DISCOVERY_REQUEST).toByte());
            Thread.Sleep(LISTEN_TIME);
            udp.stop();
            working = false;
            Util.log("discovery stopped");
            MainWindow.instance.updateSwitchCount();
        }
    }
}
