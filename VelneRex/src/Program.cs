using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Concurrent;
using System.Threading;
using VelneRex.Links;
using VelneRex.Modules;

namespace VelneRex
{
    /// <summary>
    /// The start: reads config.ini, creates the manager for the simulator named on the command line
    /// and one mother board per configured panel, receives from the boards and logs to the console
    /// until the input ends or Ctrl+C.
    /// </summary>
    public static class Program
    {
        #region Start

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: VelneRex xplane|fs2020|ifly [--config <config.ini>] [--app Link|Connector|Albatross] [--xplane <ip>:<port>] [--link-port <port>]");
                return 1;
            }

            using CylaRix oCylaRix = Start(args[0], Arg(args, "--config", System.IO.Path.Combine(AppContext.BaseDirectory, "config.ini")),
                Arg(args, "--app", "Link"), Arg(args, "--xplane", "127.0.0.1:49000"));
            using SimLink oLink = StartLink(oCylaRix, int.Parse(Arg(args, "--link-port", "49300")));

            using ManualResetEvent oStop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; oStop.Set(); };
            new Thread(() => { while (Console.ReadLine() != null) { } oStop.Set(); }) { IsBackground = true }.Start();
            oStop.WaitOne();

            Stop(oCylaRix);
            return 0;
        }

        /// <summary>
        /// Reads the configuration, creates the manager for sSim (xplane, fs2020, ifly) and a mother
        /// board for each configured panel, and starts receiving from the boards.
        /// </summary>
        public static CylaRix Start(string sSim, string sConfig, string sApp, string sXplane)
        {
            // its constructor resets the client port, which the configuration then sets
            new SimCardsMger();
            new ModulesCfg();
            ModulesCfg.SetConfigFilePath(sConfig);
            ModulesCfg.ReadConfigData(Enum.Parse<GartevoApp>("Sismo" + sApp + "APP", true));

            string[] aXplane = sXplane.Split(':');
            CylaRix oCylaRix = sSim.ToLowerInvariant() switch
            {
                "xplane" => new CylaRix(GartevoApp.XPL, Aircraft.B737NG, aXplane[0], int.Parse(aXplane[1])),
                "fs2020" => new CylaRix(GartevoApp.FS2020, Aircraft.B737NG),
                "ifly" => new CylaRix(GartevoApp.IFlyClient, Aircraft.B737NG),
                _ => throw new ArgumentException("unknown simulator: " + sSim)
            };
            // an iFly client takes the panels' inputs only as an observer (the iFly link)
            oCylaRix.SimulatorInputRoutingEnabled = oCylaRix.GartevoApplication != GartevoApp.IFlyClient;
            oCylaRix.LogMessage += (s, e) => Console.WriteLine((e.IsError ? "ERROR " : "") + e.Message);
            oCylaRix.MotherConnected += (s, e) => Console.WriteLine($"board {e.Den} at {e.IP} connected: {e.Owner}");
            oCylaRix.DaughterConnected += (s, e) => Console.WriteLine($"daughter {e.Den} connected");
            oCylaRix.DaughterDisconnected += (s, e) => Console.WriteLine($"daughter {e.Den} disconnected");
            if (oCylaRix.GartevoApplication == GartevoApp.XPL)
            {
                // a panel takes its X-Plane data once its boards, daughters included, are wired and
                // their inputs read: a quarter second after its mother board's input snapshot or a
                // daughter's connection, whichever is last (a board sends its telegrams together);
                // a daughter that comes later subscribes it afresh
                ConcurrentDictionary<string, Timer> dSubscribe = new ConcurrentDictionary<string, Timer>();
                Action<string> oSubscribeLater = sOwner => dSubscribe.GetOrAdd(sOwner,
                    item => new Timer(_ => SubscribeXP(oCylaRix, item))).Change(250, Timeout.Infinite);
                oCylaRix.DigInputsChanged += (s, e) => { if (e.IsInitialSnapshot) oSubscribeLater(e.Owner); };
                oCylaRix.DaughterConnected += (s, e) => oSubscribeLater(e.Owner);
                // a board's connection builds the CDU: its server for CDU clients, then its datarefs
                oCylaRix.MotherConnected += (s, e) => { oCylaRix.StartTcpServer(); oCylaRix.FindModPlugAndFly(SimModPF.CDU)?.SubscribeXP(); };
            }

            for (int iPort = ModulesCfg.ScanFirstPort; iPort <= ModulesCfg.ScanLastPort; iPort++)
            {
                EthModCfg oCfg = ModulesCfg.FindByHostPort(iPort);
                if (oCfg == null) continue;
                SimCardsMger.CreateMotherBoard(iPort, oCfg.Type.ToString());
                Console.WriteLine($"panel {oCfg.Type} ({oCfg.Denomination}) waits on port {iPort}");
            }
            SimCardsMger.AsyncRecInputs_AllSC();
            return oCylaRix;
        }

        /// <summary>
        /// The end: in X-Plane mode each panel leaves X-Plane and switches its outputs off; the CDU
        /// server stops; the boards are closed.
        /// </summary>
        public static void Stop(CylaRix oCylaRix)
        {
            if (oCylaRix.GartevoApplication == GartevoApp.XPL) oCylaRix.PlugFlyModsList.ForEach(item => item.UnSubscribeXP());
            oCylaRix.StopTcpServer();
            SimCardsMger.Close();
        }

        /// <summary>
        /// The link to MSFS 2020 or iFly on loopback port iPort; none for X-Plane.
        /// </summary>
        public static SimLink StartLink(CylaRix oCylaRix, int iPort)
        {
            if (oCylaRix.GartevoApplication == GartevoApp.FS2020) return new Fs2020Link(oCylaRix, iPort);
            if (oCylaRix.GartevoApplication == GartevoApp.IFlyClient) return new IFlyLink(oCylaRix, iPort);
            return null;
        }

        /// <summary>
        /// The panel of board owner sOwner leaves X-Plane and subscribes again, so it gets every
        /// value anew.
        /// </summary>
        private static void SubscribeXP(CylaRix oCylaRix, string sOwner)
        {
            try
            {
                SimMod_PlugAndFly oPanel = oCylaRix.FindModPlugAndFly(Enum.Parse<SimModPF>(sOwner, true));
                oPanel?.UnSubscribeXP();
                oPanel?.SubscribeXP();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"ERROR {sOwner} X-Plane subscription: {ex.Message}");
            }
        }

        private static string Arg(string[] args, string sName, string sDefault)
        {
            int i = Array.IndexOf(args, sName);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : sDefault;
        }

        #endregion
    }
}
