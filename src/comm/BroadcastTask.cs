/*
 * Runs one UDP discovery exchange over a single local interface. run() binds a socket to the
 * interface's IP on a port chosen by the OS, sends commData.message once to destAddress:destPort,
 * then treats each datagram received on that socket as a switch reply and passes it to
 * commData.parent.addSwitch. commData must be set before run(), which blocks until stop() is
 * called from another thread. A reply that fails to parse is logged and skipped. A send failure is
 * logged and receiving is still attempted.
 */
using SIW.entity;
using SIW.util;
using System;
using System.Net;
using System.Net.Sockets;

namespace SIW.comm
{
    class BroadcastTask
    {
        /// <summary>
        /// volatile so the false written by stop() on another thread is seen by the receive loop.
        /// </summary>
        private volatile Boolean running = true;
        private UdpClient txsocket;

        public BroadcastCommData commData { get; set; }

        /// <summary>
        /// A separate method from Object.ToString; stop() uses it for its log line.
        /// </summary>
        public String toString()
        {
            if (commData != null)
            {
                return String.Format("BroadcastTask for {0}", commData.intf.getIp());
            }
            return "BroadcastTask for unknown";
        }

        public void run()
        {
            Util.log(string.Format("Sending UPD broadcast to {0}:{1} thru {2}({3})",
                commData.destAddress, commData.destPort, commData.intf.getName(), commData.intf.getIp()));

            IPAddress BROADCAST_HOST = IPAddress.Parse(commData.intf.getIp());
            // Port 0 lets the OS pick the local port; the port actually bound is read back into
            // localPort for the log lines.
            IPEndPoint destination = new IPEndPoint(BROADCAST_HOST, 0);
            int localPort = 0;
            try
            {
                // If this constructor throws, txsocket stays null, the first Receive throws, and
                // the outer catch ends run().
                txsocket = new UdpClient(destination);
                txsocket.EnableBroadcast = true;
                txsocket.MulticastLoopback = false;
                txsocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                localPort = ((IPEndPoint)txsocket.Client.LocalEndPoint).Port;

                IPAddress destinationAddress = IPAddress.Parse(commData.destAddress);
                Util.log(string.Format("broadcast scan command via {0}:{1}", BROADCAST_HOST, localPort));
                IPEndPoint destinationEndPoint = new IPEndPoint(destinationAddress, commData.destPort);
                txsocket.Send(commData.message, commData.message.Length, destinationEndPoint);
            }
            catch (Exception e)
            {
                Util.log(string.Format("Tx exception {0}:{1}", BROADCAST_HOST, localPort));
                Util.log(e.ToString());
            }

            try
            {
                // The loop ends when stop() clears the flag, or when Receive throws, for example
                // because stop() closed the socket while it waited.
                while (running)
                {
                    IPEndPoint sourceEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    // Receive overwrites sourceEndPoint with the sender, whose address becomes
                    // linkLocalAddr in dotted form.
                    byte[] data = txsocket.Receive(ref sourceEndPoint);
                    Util.log(string.Format("receive from {0} --> {1}:{2}", Util.byteToIpv4(sourceEndPoint.Address.GetAddressBytes()), commData.intf.getIp(), localPort));
                    try
                    {
                        // An exception from parsing or adding one reply is caught here, so the
                        // loop goes on to the next datagram.
                        SwitchInfo info = SwitchInfo.valueOf(data);
                        info.linkLocalAddr = Util.byteToIpv4(sourceEndPoint.Address.GetAddressBytes());
                        info.hostIntf = commData.intf;

                        commData.parent.addSwitch(info);
                        Util.log(string.Format("Rx({0}): {1}/{2}", data.Length, info.ToString(),info.linkLocalAddr));
                    }
                    catch (Exception e)
                    {
                        Util.log(string.Format("Error: {0}", e.ToString()));
                    }
                }
            }
            catch (Exception e)
            {
                Util.log(string.Format("Rx exception {0}:{1}", BROADCAST_HOST, localPort));
                Util.log(e.ToString());
            }

            // Closing again after stop() already closed the socket is covered by the catch, which
            // only logs.
            if (txsocket != null)
            {
                try
                {
                    txsocket.Close();
                }
                catch (Exception e)
                {
                    Util.log(string.Format("close scan socket exception: {0}", e.ToString()));
                }
            }
        }

        /// <summary>
        /// If called before run() starts, the flag alone makes run() send once, skip the loop and
        /// close its socket.
        /// </summary>
        public void stop()
        {
            Util.log(string.Format("stopping {0}", this.toString()));
            running = false;
            // Closing the socket ends a Receive that is still waiting for a reply.
            if (txsocket != null) txsocket.Close();
        }

        /// <summary>
        /// Reports the flag only: true from construction until stop(), not whether run() is
        /// executing.
        /// </summary>
        public Boolean isRunning()
        {
            return running;
        }

        public BroadcastCommData getCommData()
        {
            return commData;
        }
        
    }
}
