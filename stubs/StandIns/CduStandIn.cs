// Stand-in for a remote CDU (screen and keyboard): a TCP client of the program's CDU server.
// Server to client, fields each ending with '#': "<LineN>#<mode>#<text>#" (logic line 0-7, two screen
// rows each, line 7 the entry line), "Highlight#<LineN>#<length>#<start>#<end>#<diff>#" (inverse video
// on the row of that line that is not a label) and "<light>#<value>#". Client to server:
// "<group>#<key>#", group LeftBarPusshed, RightBarPusshed, BigButtonPusshed or KeyPadPusshed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    /// <summary>
    /// One CDU client: prints each screen row, inverse-video mark and light it gets and sends keys.
    /// </summary>
    public class SimCdu : IDisposable
    {
        #region Members

        private static readonly Dictionary<string, string> mdLights = new Dictionary<string, string>
        {
            { "B738_indicators_fmc_exec_lights", "EXEC" }, { "B738_fmc_fmc_message", "MSG" },
            { "B738_fmc_fmc_message_warn", "MSG WARN" }, { "B738_fmc_fmc_fail", "FAIL" },
            { "B738_fmc_fmc_dspy", "DSPY" }, { "B738_fmc_fmc_offset", "OFST" }
        };
        private static readonly string[] masBigButtons =
        {
            "InitRef", "Rte", "Clb", "Crz", "Des", "Menu", "Legs", "DepArr", "Hold", "Prog", "Exec", "N1Limit",
            "Fix", "PrevPage", "NextPage"
        };

        private readonly TcpClient moTcp;
        private readonly Action<string> moReceived;

        #endregion

        /// <summary>
        /// Connects to the CDU server (throws when it does not listen); oReceived gets each row, mark or
        /// light as one line: "R03 L  |text|", "R03 inv|  ^^^|", "ENT L  |text|", "light EXEC = 1".
        /// </summary>
        public SimCdu(string sIP, int iPort, Action<string> oReceived)
        {
            moReceived = oReceived;
            moTcp = new TcpClient(sIP, iPort);
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends key sKey (LeftBar1, Exec, A, _1, ...) in its group; the server refuses a name it has not.
        /// </summary>
        public string Press(string sKey)
        {
            string sGroup = sKey.StartsWith("LeftBar") ? "LeftBarPusshed" : sKey.StartsWith("RightBar") ? "RightBarPusshed"
                : masBigButtons.Contains(sKey) ? "BigButtonPusshed" : "KeyPadPusshed";
            string sMsg = sGroup + "#" + sKey + "#";
            byte[] abMsg = Encoding.UTF8.GetBytes(sMsg);
            moTcp.GetStream().Write(abMsg, 0, abMsg.Length);
            return sMsg;
        }

        private void ReceiveLoop()
        {
            Queue<string> qFields = new Queue<string>();
            StringBuilder sbPending = new StringBuilder();
            byte[] abBuffer = new byte[4096];
            Decoder oDecoder = Encoding.UTF8.GetDecoder();
            char[] acBuffer = new char[Encoding.UTF8.GetMaxCharCount(abBuffer.Length)];
            try
            {
                int iRead;
                while ((iRead = moTcp.GetStream().Read(abBuffer, 0, abBuffer.Length)) > 0)
                {
                    sbPending.Append(acBuffer, 0, oDecoder.GetChars(abBuffer, 0, iRead, acBuffer, 0));
                    string[] asFields = sbPending.ToString().Split('#');
                    sbPending.Clear().Append(asFields[^1]);
                    foreach (string sField in asFields[..^1]) qFields.Enqueue(sField);
                    string sLine;
                    while ((sLine = TakeMessage(qFields)) != null) moReceived(sLine);
                }
            }
            catch (Exception)
            {
                // closed by Dispose
            }
            moReceived("CDU server closed");
        }

        /// <summary>
        /// Decodes the first whole message of qFields into its printed line; null when it is not whole yet.
        /// </summary>
        private static string TakeMessage(Queue<string> qFields)
        {
            if (qFields.Count == 0) return null;
            string sHead = qFields.Peek();
            int iFields = sHead.StartsWith("Line") ? 3 : sHead == "Highlight" ? 6 : 2;
            if (qFields.Count < iFields) return null;
            string[] a = Enumerable.Range(0, iFields).Select(_ => qFields.Dequeue()).ToArray();
            if (sHead.StartsWith("Line"))
            {
                return Row(a[0], a[1]) + " " + a[1].PadRight(3) + "|" + a[2] + "|";
            }
            if (sHead == "Highlight")
            {
                return Row(a[1], "I") + " inv|" + (new string(' ', int.Parse(a[3])) + new string('^', int.Parse(a[2]))).PadRight(24) + "|";
            }
            return "light " + (mdLights.TryGetValue(a[0], out string sName) ? sName : a[0]) + " = " + a[1];
        }

        /// <summary>
        /// The screen row of logic line sLine that mode sMode writes: R00-R13 or ENT.
        /// </summary>
        private static string Row(string sLine, string sMode)
        {
            int iLine = int.Parse(sLine.Substring(4));
            if (iLine == 7) return "ENT";
            int iRow = iLine == 0 ? (sMode == "S" ? 1 : 0) : 2 * iLine + (sMode.Contains('X') ? 0 : 1);
            return "R" + iRow.ToString("00");
        }

        public void Dispose()
        {
            moTcp.Dispose();
        }
    }

    /// <summary>
    /// The "cdu" mode: a CDU client of the server at the argument (default 127.0.0.1:8091, config
    /// SERVER_CDU_IP and CDU_PORT); each typed line is a key.
    /// </summary>
    public static class CduStandIn
    {
        public static int Run(string[] args)
        {
            string[] aServer = (args.Length > 0 ? args[0] : "127.0.0.1:8091").Split(':');
            Console.WriteLine($"waiting for the CDU server at {aServer[0]}:{aServer[1]}");
            SimCdu oCdu = null;
            while (oCdu == null)
            {
                try
                {
                    oCdu = new SimCdu(aServer[0], int.Parse(aServer[1]), Console.WriteLine);
                }
                catch (SocketException)
                {
                    Thread.Sleep(1000);
                }
            }
            Console.WriteLine("connected; type a key: LeftBar1-6, RightBar1-6, InitRef, Rte, Clb, Crz, Des, Menu, Legs, DepArr, Hold, "
                + "Prog, Exec, N1Limit, Fix, PrevPage, NextPage, A-Z, SP, Del, Slash, Clr, _0-_9, Period, Minus");
            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                try
                {
                    if (sLine.Trim().Length > 0) Console.WriteLine("sent " + oCdu.Press(sLine.Trim()));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            oCdu.Dispose();
            return 0;
        }
    }
}
