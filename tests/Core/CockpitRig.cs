using SimCards;
using StandIns;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace VelneRex.Tests.Core
{
    /// <summary>
    /// The program as its users run it: Program.Start with VelneRex/config.ini, the five panels
    /// played by board stand-ins 1-5 (MCP, MIP, pedestal, forward and aft overhead on host ports
    /// 1101-1105) with the daughters and features given, and the stand-in of the simulator: X-Plane,
    /// or the simulator side of the FS2020 or iFly link (Sim; its "hello" is the test's to send).
    /// Everything the stand-ins print is collected ("XP ...", "SIM ...", "B1 ...").
    /// </summary>
    public sealed class CockpitRig : IDisposable
    {
        private const int XPLANE_PORT = 49100;
        public const int LINK_PORT = 49301;
        private readonly IDisposable moLink;
        private readonly Timer moSending;

        public CylaRix CylaRix { get; }
        public SimBoard[] Boards { get; }
        public XPlaneStandIn XPlane { get; }
        public SimClientStandIn Sim { get; }
        public BlockingCollection<string> Printed { get; } = new BlockingCollection<string>();

        /// <summary>
        /// sSim: xplane, fs2020 or ifly; aBoardOptions[i]: the options of board i+1, e.g. "DV3,DY1".
        /// </summary>
        public CockpitRig(string sSim, params string[] aBoardOptions) : this(sSim, "Link", "config.ini", aBoardOptions)
        {
        }

        /// <summary>
        /// As above, with config.ini lines "KEY=VALUE" replacing the lines of the same key.
        /// </summary>
        public CockpitRig(string sSim, string[] aConfigLines, params string[] aBoardOptions) : this(sSim, "Link", ConfigWith(aConfigLines), aBoardOptions)
        {
        }

        private static string ConfigWith(string[] aConfigLines)
        {
            string sConfig = Path.Combine(AppContext.BaseDirectory, "config.ini");
            var lLines = File.ReadAllLines(sConfig).Where(item => !aConfigLines.Any(line => item.StartsWith(line.Split('=')[0] + "=")));
            sConfig = Path.Combine(Path.GetTempPath(), "velnerex_rig_" + Environment.ProcessId + ".ini");
            File.WriteAllLines(sConfig, lLines.Concat(aConfigLines));
            return sConfig;
        }

        /// <summary>
        /// The same with the application kind sApp (Link, Connector, Albatross) reading sConfig
        /// (a path relative to the test folder, or a full path).
        /// </summary>
        public CockpitRig(string sSim, string sApp, string sConfig, string[] aBoardOptions) : this(sSim, sApp, sConfig, aBoardOptions, null)
        {
        }

        /// <summary>
        /// The same with X-Plane holding the values aXplaneValues before the program starts.
        /// </summary>
        public CockpitRig(string sSim, string sApp, string sConfig, string[] aBoardOptions, (string sDataRef, float fVal)[] aXplaneValues)
        {
            // a rig that fails to start closes what it opened, so the next test finds its ports free
            try
            {
                Boards = new SimBoard[5];
                for (int i = 1; i <= 5; i++) Boards[i - 1] = new SimBoard(i, 1100 + i, 1024,
                    (i <= aBoardOptions.Length ? aBoardOptions[i - 1] : "").Split(',', StringSplitOptions.RemoveEmptyEntries));
                foreach (SimBoard oBoard in Boards) oBoard.Received += Printed.Add;
                if (sSim == "xplane")
                {
                    XPlane = new XPlaneStandIn(XPLANE_PORT);
                    XPlane.Received += s => Printed.Add("XP " + s);
                    Array.ForEach(aXplaneValues ?? [], item => XPlane.Set(item.sDataRef, item.fVal));
                }
                moSending = new Timer(_ => Array.ForEach(Boards, item => item.Send()), null, 0, 50);
                CylaRix = Program.Start(sSim, Path.Combine(AppContext.BaseDirectory, sConfig), sApp, "127.0.0.1:" + XPLANE_PORT);
                moLink = Program.StartLink(CylaRix, LINK_PORT);
                if (moLink != null)
                {
                    Sim = new SimClientStandIn(LINK_PORT);
                    Sim.Received += s => Printed.Add("SIM " + s);
                }
                for (int i = 0; i < 100 && CylaRix.PlugFlyModsList.Count < 5; i++) Thread.Sleep(50);
                Thread.Sleep(200);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Closes (bPressed) or opens input iIO of board iBoard ("MB" or DV1/DV2) and sends it.
        /// </summary>
        public void Press(int iBoard, int iIO, bool bPressed = true, string sOn = "MB")
        {
            Boards[iBoard - 1].SetInput(sOn, iIO, bPressed);
            Boards[iBoard - 1].Send();
        }

        /// <summary>
        /// Presses and releases each input (board aInputs.sOn, input iIO) of board iBoard: what
        /// lGot first receives for each press (null when nothing comes within 2 s).
        /// </summary>
        public string[] PressEach(int iBoard, BlockingCollection<string> lGot, params (string sOn, int iIO)[] aInputs)
        {
            return aInputs.Select(item =>
            {
                Press(iBoard, item.iIO, true, item.sOn);
                lGot.TryTake(out string sGot, 2000);
                Press(iBoard, item.iIO, false, item.sOn);
                Thread.Sleep(300);
                while (lGot.TryTake(out _) | Printed.TryTake(out _)) { }
                return sGot;
            }).ToArray();
        }

        /// <summary>
        /// What the stand-ins printed until they fell silent.
        /// </summary>
        public List<string> Quiet()
        {
            List<string> lLines = new List<string>();
            while (Printed.TryTake(out string sLine, 400)) lLines.Add(sLine);
            return lLines;
        }

        /// <summary>
        /// The next printed line that starts with sStart, skipping others; null after 2 s.
        /// </summary>
        public string Next(string sStart)
        {
            while (Printed.TryTake(out string sLine, 2000))
            {
                if (sLine.StartsWith(sStart)) return sLine;
            }
            return null;
        }

        public void Dispose()
        {
            // the boards are closed only once no sending is running
            try
            {
                using (ManualResetEvent oStopped = new ManualResetEvent(false))
                {
                    if (moSending?.Dispose(oStopped) == true) oStopped.WaitOne();
                }
                moLink?.Dispose();
                Sim?.Dispose();
                CylaRix?.Dispose();
                SimCardsMger.Close();
                SimCardsMger.MotherBoardsList.Clear();
            }
            finally
            {
                Array.ForEach(Boards, item => item?.Dispose());
                XPlane?.Dispose();
            }
        }
    }
}
