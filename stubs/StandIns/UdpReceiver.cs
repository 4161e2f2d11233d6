// Stand-ins: the receive loop of each UDP stand-in.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
    internal static class UdpReceiver
    {
        /// <summary>
        /// Hands each datagram that oUdp receives, with its sender, to oOnTel on a background
        /// thread, until the socket is closed (an empty datagram or an exception). The owner closes
        /// oUdp.Client: UdpClient.Dispose drops its socket before it counts as disposed, and a
        /// Receive in between throws a NullReferenceException on this thread.
        /// </summary>
        public static void Start(UdpClient oUdp, Action<byte[], IPEndPoint> oOnTel)
        {
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint oFrom = new IPEndPoint(IPAddress.Any, 0);
                        byte[] aTel = oUdp.Receive(ref oFrom);
                        if (aTel.Length == 0) return;
                        oOnTel(aTel, oFrom);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }
    }
}
