using System.Net.Sockets;
using SIW.comm;

namespace SIW.entity
{
    /// <summary>
    /// One outgoing broadcast: sending interface, encoded packet, destination and the sender to
    /// report back to.
    /// </summary>
    class BroadcastCommData
    {
        // 主機的網路介面
        public NetworkIntf intf { get; set; }
        // TLV 訊包
        public byte[] message { get; set; }
        // 目的位址
        public string destAddress { get; set; }
        // 目的 Port
        public int destPort { get; set; }
        // send 成功後，回拋給 control layer
        public UDPBroadcast parent { get; set; }
    }
}
