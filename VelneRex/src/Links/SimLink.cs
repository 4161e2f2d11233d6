using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VelneRex.Links
{
    /// <summary>
    /// A link to a simulator over plain text lines on UDP: the program listens on a loopback port,
    /// the simulator's side says "hello" until the program answers "hello" and "bye" when it goes
    /// away, and what the program sends goes to the address that said hello.
    /// </summary>
    public abstract class SimLink : IDisposable
    {
        #region Members

        private readonly UdpClient moUdp;
        private IPEndPoint moSimEp;

        protected CylaRix moCylaRix;

        #endregion

        #region Constructors

        protected SimLink(CylaRix oCylaRix, int iPort)
        {
            moCylaRix = oCylaRix;
            moUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, iPort));
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
        }

        #endregion

        #region Methods

        protected void SendLine(string sLine)
        {
            IPEndPoint oSimEp = moSimEp;
            if (oSimEp == null) return;
            byte[] aBytes = Encoding.ASCII.GetBytes(sLine);
            moUdp.Send(aBytes, aBytes.Length, oSimEp);
        }

        private void ReceiveLoop()
        {
            try
            {
                while (true)
                {
                    IPEndPoint oFrom = new IPEndPoint(IPAddress.Any, 0);
                    string sText = Encoding.ASCII.GetString(moUdp.Receive(ref oFrom));
                    foreach (string sLine in sText.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        try
                        {
                            if (sLine == "hello")
                            {
                                moSimEp = oFrom;
                                SendLine("hello");
                                OnSimulatorConnected();
                            }
                            else if (sLine == "bye")
                            {
                                moSimEp = null;
                                OnSimulatorGone();
                            }
                            else
                            {
                                string[] a = sLine.Split(' ', 2);
                                OnValue(a[0], a.Length > 1 ? a[1] : "");
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine($"ERROR {GetType().Name}: '{sLine}': {e.Message}");
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }

        protected abstract void OnSimulatorConnected();

        protected abstract void OnSimulatorGone();

        /// <summary>
        /// One "&lt;name&gt; &lt;value&gt;" line from the simulator.
        /// </summary>
        protected abstract void OnValue(string sName, string sVal);

        public void Dispose()
        {
            // the socket itself: UdpClient.Dispose drops its socket before it counts as disposed,
            // and a Receive in between throws a NullReferenceException on the receive thread
            moUdp.Client.Dispose();
        }

        #endregion
    }
}
