// Stand-in for the maker's TCP library: the async TCP server that the CDU uses.
// Text is UTF-8 both ways. Server to client: each message is written as it is, with nothing added
// (the CDU's messages are fields that each end with '#'). Client to server: ClientMessageReceived gets
// the received text one whole "<field>#<field>#" pair per event, so a pair its handler refuses does not
// take the pairs after it along; a part pair waits in the client's buffer until the rest arrives.

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GartevoTCP
{
    /// <summary>
    /// TCP server: accepts clients, raises their messages and sends text to all or some of them.
    /// </summary>
    public class SismoAsyncTcpServer : IDisposable
    {
        #region Fields
        private readonly IPEndPoint moEndPoint;
        private readonly object moSync = new object();
        private readonly List<Client> mlClients = new List<Client>();
        private TcpListener moListener;
        private CancellationTokenSource moCts;
        #endregion

        #region Events
        /// <summary>Raised when the server listens; the argument is its local endpoint.</summary>
        public event EventHandler<string> ServerConnected;
        /// <summary>Raised when the server has stopped listening.</summary>
        public event EventHandler ServerDisconnected;
        /// <summary>Raised for each accepted client (already able to receive); the argument is its IP.</summary>
        public event EventHandler<string> ClientConnected;
        /// <summary>Raised when a client has gone; the argument is its IP.</summary>
        public event EventHandler<string> ClientDisconnected;
        /// <summary>Raised with each whole "field#field#" pair from a client.</summary>
        public event EventHandler<string> ClientMessageReceived;
        #endregion

        #region Constructors
        /// <summary>
        /// Listens on every local address.
        /// </summary>
        public SismoAsyncTcpServer(int iPort)
        {
            moEndPoint = new IPEndPoint(IPAddress.Any, iPort);
        }

        public SismoAsyncTcpServer(string sIP, int iPort)
        {
            moEndPoint = new IPEndPoint(IPAddress.Parse(sIP), iPort);
        }
        #endregion

        #region Server
        /// <summary>
        /// Listens and accepts clients until StopServer; the task ends then (faults if the address
        /// cannot be bound).
        /// </summary>
        public async Task StartServerAsync()
        {
            CancellationTokenSource oCts = new CancellationTokenSource();
            TcpListener oListener = new TcpListener(moEndPoint);
            lock (moSync)
            {
                moCts = oCts;
                moListener = oListener;
            }
            oListener.Start();
            Raise(ServerConnected, oListener.LocalEndpoint.ToString());
            try
            {
                while (true)
                {
                    TcpClient oTcp = await oListener.AcceptTcpClientAsync(oCts.Token);
                    _ = ServeClientAsync(oTcp, oCts.Token);
                }
            }
            catch (Exception) when (oCts.IsCancellationRequested)
            {
                // StopServer
            }
            finally
            {
                oListener.Stop();
                try { ServerDisconnected?.Invoke(this, EventArgs.Empty); } catch (Exception) { }
            }
        }

        /// <summary>
        /// Stops listening and closes every client.
        /// </summary>
        public void StopServer()
        {
            lock (moSync)
            {
                moCts?.Cancel();
                moListener?.Stop();
                foreach (Client oClient in mlClients)
                {
                    oClient.moTcp.Close();
                }
            }
        }

        private async Task ServeClientAsync(TcpClient oTcp, CancellationToken oToken)
        {
            Client oClient = new Client(oTcp);
            lock (moSync)
            {
                mlClients.Add(oClient);
            }
            Raise(ClientConnected, oClient.msIP);
            Decoder oDecoder = Encoding.UTF8.GetDecoder();
            byte[] abBuffer = new byte[4096];
            char[] acBuffer = new char[Encoding.UTF8.GetMaxCharCount(abBuffer.Length)];
            StringBuilder sbPending = new StringBuilder();
            try
            {
                int iRead;
                while ((iRead = await oClient.moStream.ReadAsync(abBuffer, 0, abBuffer.Length, oToken)) > 0)
                {
                    sbPending.Append(acBuffer, 0, oDecoder.GetChars(abBuffer, 0, iRead, acBuffer, 0));
                    foreach (string sPair in TakeWholePairs(sbPending))
                    {
                        Raise(ClientMessageReceived, sPair);
                    }
                }
            }
            catch (Exception)
            {
                // closed by the client, by StopServer or by a failed send
            }
            lock (moSync)
            {
                mlClients.Remove(oClient);
            }
            oTcp.Close();
            Raise(ClientDisconnected, oClient.msIP);
        }

        /// <summary>
        /// Removes and returns each whole "field#field#" pair at the start of the buffer.
        /// </summary>
        private static List<string> TakeWholePairs(StringBuilder sbPending)
        {
            List<string> lPairs = new List<string>();
            int iStart = 0;
            int iHashes = 0;
            for (int i = 0; i < sbPending.Length; i++)
            {
                if (sbPending[i] == '#' && ++iHashes % 2 == 0)
                {
                    lPairs.Add(sbPending.ToString(iStart, i + 1 - iStart));
                    iStart = i + 1;
                }
            }
            sbPending.Remove(0, iStart);
            return lPairs;
        }

        /// <summary>
        /// A handler's exception is dropped, so one bad message does not stop the client.
        /// </summary>
        private void Raise(EventHandler<string> oHandler, string sArg)
        {
            try
            {
                oHandler?.Invoke(this, sArg);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Send
        public void SendToAllClients(string sMsg)
        {
            Send(sMsg, null);
        }

        /// <summary>
        /// Sends only to the clients whose address is sIP.
        /// </summary>
        public void SendToAllClientsWithSameIP(string sIP, string sMsg)
        {
            Send(sMsg, sIP);
        }

        private void Send(string sMsg, string sIP)
        {
            byte[] abMsg = Encoding.UTF8.GetBytes(sMsg);
            Client[] aClients;
            lock (moSync)
            {
                aClients = mlClients.ToArray();
            }
            foreach (Client oClient in aClients)
            {
                if (sIP != null && oClient.msIP != sIP)
                {
                    continue;
                }
                try
                {
                    lock (oClient)
                    {
                        oClient.moStream.Write(abMsg, 0, abMsg.Length);
                    }
                }
                catch (Exception)
                {
                    oClient.moTcp.Close(); // its read loop then ends and removes it
                }
            }
        }
        #endregion

        public void Dispose()
        {
            StopServer();
        }

        private sealed class Client
        {
            public readonly TcpClient moTcp;
            public readonly NetworkStream moStream;
            public readonly string msIP;

            public Client(TcpClient oTcp)
            {
                moTcp = oTcp;
                moStream = oTcp.GetStream();
                msIP = ((IPEndPoint)oTcp.Client.RemoteEndPoint).Address.ToString();
            }
        }
    }
}
