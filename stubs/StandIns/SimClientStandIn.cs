// Stand-in for MSFS 2020 with the PMDG 737 and for iFly: the simulator side of the program's text
// link on loopback. It says "hello" every second from its start until the program answers and
// "bye" when its input ends, sends each typed "<name> <value>" line (PMDG or SimConnect
// variables; iFly snapshot fields, arrays as values separated by commas) and prints each event or
// command it receives.
using SimDefinitions;
using SimDefinitions.IFly;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    /// <summary>
    /// The simulator side of the program's FS2020 or iFly link.
    /// </summary>
    public class SimClientStandIn : IDisposable
    {
        #region Members

        private readonly UdpClient moUdp;
        private readonly IPEndPoint moProgramEp;
        private volatile bool mbAnswered;
        private Timer moHello;

        /// <summary>
        /// Each line received from the program.
        /// </summary>
        public event Action<string> Received;

        #endregion

        #region Constructors

        public SimClientStandIn(int iProgramPort)
        {
            moUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            moProgramEp = new IPEndPoint(IPAddress.Loopback, iProgramPort);
            UdpReceiver.Start(moUdp, (aBytes, oFrom) =>
            {
                mbAnswered = true;
                Received?.Invoke(Encoding.ASCII.GetString(aBytes));
            });
        }

        #endregion

        #region Methods

        public void Send(string sLine)
        {
            byte[] aBytes = Encoding.ASCII.GetBytes(sLine);
            moUdp.Send(aBytes, aBytes.Length, moProgramEp);
        }

        /// <summary>
        /// Says "hello" every second until the program answers: the program may start later.
        /// </summary>
        public void SayHello()
        {
            mbAnswered = false;
            moHello = new Timer(_ =>
            {
                if (mbAnswered) moHello?.Dispose();
                else Send("hello");
            }, null, 0, 1000);
        }

        public void Dispose()
        {
            // no hello may be under way when the socket closes
            using (ManualResetEvent oStopped = new ManualResetEvent(false))
            {
                if (moHello?.Dispose(oStopped) == true) oStopped.WaitOne();
            }
            moUdp.Client.Dispose();
        }

        /// <summary>
        /// The "fs2020" and "ifly" modes: the program's link on 127.0.0.1:port (default 49300).
        /// </summary>
        public static int Run(string sMode, string[] args)
        {
            int iPort = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 49300;
            using SimClientStandIn oSim = new SimClientStandIn(iPort);
            oSim.Received += Console.WriteLine;
            oSim.SayHello();
            Console.WriteLine($"{sMode} linked to 127.0.0.1:{iPort}; type: <name> <value>");
            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                string sName = sLine.Trim().Split(' ')[0];
                bool bKnown = sMode == "ifly" ? typeof(IFlyData).GetField(sName) != null
                    : Enum.TryParse(sName, out PMDG_NG3_SimVar _) || Enum.TryParse(sName, out SeveralModsSimVar _);
                if (bKnown) oSim.Send(sLine.Trim());
                else if (sName.Length > 0) Console.WriteLine("unknown: " + sName);
            }
            oSim.Send("bye");
            return 0;
        }

        #endregion
    }
}
