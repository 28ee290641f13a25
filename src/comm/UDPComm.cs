using SIW.entity;
using SIW.util;
using System;
using System.Net;
using System.Net.Sockets;

namespace SIW.comm
{
    /// <summary>
    /// One request to one switch, from the interface that found it, and at most one reply; the
    /// socket is closed after each send.
    /// </summary>
    class UDPComm
    {
        private const int TIMEOUT = 3000;
        private SwitchInfo sw;

        public UDPComm(SwitchInfo sw)
        {
            this.sw = sw;
        }

        public byte[] send(byte[] data)
        {
            return send(data, true);
        }

        /// <summary>
        /// Returns the reply, or null when waitReply is false or no reply came within TIMEOUT
        /// milliseconds.
        /// </summary>
        public byte[] send(byte[] data, bool waitReply)
        {
            IPEndPoint destination = new IPEndPoint(IPAddress.Parse(sw.getSwIp()), Setting.getInstance().broadcasePort);
            UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Parse(sw.hostIntf.getIp()), 0));
            try
            {
                socket.Client.ReceiveTimeout = TIMEOUT;
                Util.log(string.Format("Tx({0}) {1} --> {2}", data.Length, socket.Client.LocalEndPoint, destination));
                socket.Send(data, data.Length, destination);
                if (!waitReply) return null;
                IPEndPoint source = new IPEndPoint(IPAddress.Any, 0);
                byte[] reply = socket.Receive(ref source);
                Util.log(string.Format("Rx({0}) from {1}", reply.Length, source));
                return reply;
            }
            catch (SocketException e)
            {
                Util.log(string.Format("no reply from {0}: {1}", destination, e.Message));
                return null;
            }
            finally
            {
                socket.Close();
            }
        }
    }
}
