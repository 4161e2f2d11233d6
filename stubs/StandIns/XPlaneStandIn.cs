// Stand-in for X-Plane: plays the simulator over its own UDP protocol on loopback. It answers
// RREF subscriptions with the values it holds (0 until set), prints each command (once, begin,
// end) and each dataref write, and sets a value typed as "<dataref> <value>".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace StandIns
{
    /// <summary>
    /// X-Plane as its UDP clients see it. A string dataref is a byte array: its element i is the
    /// dataref "path[i]".
    /// </summary>
    public class XPlaneStandIn : IDisposable
    {
        #region Members

        private readonly UdpClient moUdp;
        private readonly object moLock = new object();
        private readonly Dictionary<string, float> mdValues = new Dictionary<string, float>();
        private readonly Dictionary<string, string> mdStrings = new Dictionary<string, string>();
        // subscriptions: (client, index) -> dataref
        private readonly Dictionary<(IPEndPoint, int), string> mdSubscriptions = new Dictionary<(IPEndPoint, int), string>();

        /// <summary>
        /// Each command and write received, as one line.
        /// </summary>
        public event Action<string> Received;

        #endregion

        #region Constructors

        public XPlaneStandIn(int iPort)
        {
            moUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, iPort));
            // the CDU alone subscribes about a thousand datarefs at once
            moUdp.Client.ReceiveBufferSize = 4 << 20;
            UdpReceiver.Start(moUdp, OnTelegram);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets a numeric dataref and sends it to its subscribers.
        /// </summary>
        public void Set(string sDataRef, float fVal)
        {
            lock (moLock)
            {
                mdValues[sDataRef] = fVal;
                foreach (var oSub in mdSubscriptions.Where(item => item.Value == sDataRef))
                {
                    Reply(oSub.Key.Item1, oSub.Key.Item2, fVal);
                }
            }
        }

        /// <summary>
        /// Sets a string dataref, one character an element, the rest zero.
        /// </summary>
        public void Set(string sDataRef, string sVal)
        {
            lock (moLock)
            {
                mdStrings[sDataRef] = sVal;
                foreach (string sElem in mdSubscriptions.Values.Where(item => item.StartsWith(sDataRef + "[")).Distinct().ToList())
                {
                    Set(sElem, Value(sElem));
                }
            }
        }

        /// <summary>
        /// The value held for a dataref, or for element "path[i]" of a string dataref its
        /// character i.
        /// </summary>
        private float Value(string sDataRef)
        {
            if (mdValues.TryGetValue(sDataRef, out float fVal)) return fVal;
            int iOpen = sDataRef.LastIndexOf('[');
            if (iOpen < 0 || !mdStrings.TryGetValue(sDataRef.Substring(0, iOpen), out string sVal)) return 0;
            int i = int.Parse(sDataRef.Substring(iOpen + 1).TrimEnd(']'));
            return i < sVal.Length ? (byte)sVal[i] : 0;
        }

        private void Reply(IPEndPoint oClient, int iIndex, float fVal)
        {
            byte[] aTel = Encoding.ASCII.GetBytes("RREF,").Concat(BitConverter.GetBytes(iIndex)).Concat(BitConverter.GetBytes(fVal)).ToArray();
            moUdp.Send(aTel, aTel.Length, oClient);
        }

        private void OnTelegram(byte[] aTel, IPEndPoint oFrom)
        {
            if (aTel.Length < 5) return;
            string sHead = Encoding.ASCII.GetString(aTel, 0, 4);
            if (sHead == "RREF")
            {
                int iFreq = BitConverter.ToInt32(aTel, 5);
                int iIndex = BitConverter.ToInt32(aTel, 9);
                string sDataRef = Encoding.ASCII.GetString(aTel, 13, aTel.Length - 13).TrimEnd('\0');
                lock (moLock)
                {
                    if (iFreq == 0) mdSubscriptions.Remove((oFrom, iIndex));
                    else
                    {
                        mdSubscriptions[(oFrom, iIndex)] = sDataRef;
                        Reply(oFrom, iIndex, Value(sDataRef));
                    }
                }
            }
            else if (sHead == "CMND")
            {
                string sCmd = Encoding.ASCII.GetString(aTel, 5, aTel.Length - 5);
                string sKind = sCmd.EndsWith("/begin") ? "begin" : sCmd.EndsWith("/end") ? "end" : "command";
                Received?.Invoke(sKind + " " + (sKind == "command" ? sCmd : sCmd.Substring(0, sCmd.LastIndexOf('/'))));
            }
            else if (sHead == "DREF")
            {
                float fVal = BitConverter.ToSingle(aTel, 5);
                string sDataRef = Encoding.ASCII.GetString(aTel, 9, aTel.Length - 9).TrimEnd('\0');
                Received?.Invoke("write " + sDataRef + " = " + fVal.ToString(CultureInfo.InvariantCulture));
                Set(sDataRef, fVal);
            }
        }

        public void Dispose()
        {
            moUdp.Client.Dispose();
        }

        /// <summary>
        /// The "xplane" mode: X-Plane on 127.0.0.1:port (default 49000); a typed line
        /// "&lt;dataref&gt; &lt;value&gt;" sets a value, a number or else a string.
        /// </summary>
        public static int Run(string[] args)
        {
            int iPort = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 49000;
            using XPlaneStandIn oXPlane = new XPlaneStandIn(iPort);
            oXPlane.Received += Console.WriteLine;
            Console.WriteLine($"X-Plane at 127.0.0.1:{iPort}; type: <dataref> <value>");
            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                string[] a = sLine.Trim().Split(' ', 2);
                if (a.Length < 2) continue;
                if (float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float fVal)) oXPlane.Set(a[0], fVal);
                else oXPlane.Set(a[0], a[1]);
            }
            return 0;
        }

        #endregion
    }
}
