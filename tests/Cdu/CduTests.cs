using GartevoTCP;
using SimCards;
using SimDefinitions;
using StandIns;
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VelneRex.Modules.CDU;
using Xunit;
using static VelneRex.Tests.SimCards.BoardRig;

namespace VelneRex.Tests.Cdu
{
    public class CduTests
    {
        [Fact]
        public void FmcRowsAndLightsReachTheCduClientAndItsKeysBecomeFmcCommands()
        {
            using var oXPlane = new XPlanePeer();
            var lBoards = Enumerable.Range(1, 5).Select(i => new SimBoard(i, 1100 + i, 1024, new string[0])).ToList();
            using var oSending = new Timer(_ => lBoards.ForEach(item => item.Send()), null, 0, 50);
            using CylaRix oCylaRix = Program.Start("xplane", Path.Combine(AppContext.BaseDirectory, "config.ini"), "Link", "127.0.0.1:" + oXPlane.Port);
            var lPrinted = new BlockingCollection<string>();
            try
            {
                for (int i = 0; i < 100 && oCylaRix.FindModPlugAndFly(SimModPF.CDU) == null; i++) Thread.Sleep(50);
                Next(oXPlane.Received, s => s == "RREF laminar/B738/indicators/fmc_exec_lights");
                using var oCdu = new SimCdu(ModulesCfg.CduIP, ModulesCfg.CduPort, lPrinted.Add);
                oXPlane.Set("laminar/B738/fmc1/Line01_L", "<INDEX          ROUTE>");
                oXPlane.Set("laminar/B738/fmc1/Line01_S", "       small");
                oXPlane.Set("laminar/B738/fmc1/Line01_I", "                ROUTE");
                oXPlane.Set("laminar/B738/fmc1/Line02_X", "ppDEPpARRpp");
                oXPlane.Set("laminar/B738/fmc1/Line06_L", "PPPPROG");
                oXPlane.Set("laminar/B738/indicators/fmc_exec_lights", 1);
                Next(lPrinted, s => s == "R03 I  |" + "<INDEX small    ROUTE>".PadRight(24) + "|");
                Next(lPrinted, s => s == "R03 inv|" + "^^^^^".PadLeft(21).PadRight(24) + "|");
                Next(lPrinted, s => s == "R04 X  |" + "  DEP ARR".PadRight(24) + "|");
                Next(lPrinted, s => s == "R13 L  |" + "    ROG".PadRight(24) + "|");
                Next(lPrinted, s => s == "light EXEC = 1");

                foreach (string sKey in new[] { "LeftBar1", "Exec", "Bogus", "_1" }) oCdu.Press(sKey);
                foreach (string sKey in new[] { "1L", "EXEC", "1" }) Next(oXPlane.Received, s => s == "CMND laminar/B738/FMC1/Key_" + sKey);
                oCylaRix.StopTcpServer();
                Next(lPrinted, s => s == "CDU server closed");
            }
            finally
            {
                oSending.Dispose();
                SimCardsMger.Close();
                SimCardsMger.MotherBoardsList.Clear();
                lBoards.ForEach(item => item.Dispose());
            }
        }

        [Theory]
        [InlineData("LSIMG", "G", "L:LLLLL", "S: SSSS", "I:  III", "M:   MM", "G:    G")]
        [InlineData("XYX", "LX", "X:XXX", "LX: Y")]
        [InlineData("AB", "L", "L:ABCDEF", "L:AB")]
        [InlineData("ABCDEF", "I", "L:ABCDEF", "I:  XY", "I:")]
        public void EachColumnShowsItsHighestLayerAndAValueIsItsWholeLayer(string sText, string sMode, params string[] aWrites)
        {
            var oLine = new CduLine(3, FmcLine.Line3, FmcLogicLine.Line1, "L");
            foreach (string sWrite in aWrites) oLine.UpdateString(sWrite.Split(':')[0], sWrite.Split(':')[1]);
            oLine.SendLine(new SismoAsyncTcpServer(0));
            Assert.Equal((sText.PadRight(24), sMode), (oLine.TextToShow, oLine.Mode));
        }

        /// <summary>
        /// Plays X-Plane on a loopback port: Received gets "RREF <dataref>" (the first character of a
        /// string dataref) and "CMND <command>"; Set answers the subscriptions of a dataref.
        /// </summary>
        private sealed class XPlanePeer : IDisposable
        {
            private readonly UdpClient moUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            private readonly ConcurrentDictionary<string, int> mdIndex = new ConcurrentDictionary<string, int>();
            private IPEndPoint moClient;
            public BlockingCollection<string> Received { get; } = new BlockingCollection<string>();
            public int Port => ((IPEndPoint)moUdp.Client.LocalEndPoint).Port;

            public XPlanePeer()
            {
                moUdp.Client.ReceiveBufferSize = 1 << 22; // the subscriptions come in one burst
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            IPEndPoint oFrom = null;
                            byte[] ab = moUdp.Receive(ref oFrom);
                            moClient = oFrom;
                            int iText = ab[0] == 'C' ? 5 : 13;
                            string sText = Encoding.ASCII.GetString(ab, iText, ab.Length - iText).Split('\0')[0];
                            if (iText == 5) Received.Add("CMND " + sText);
                            else mdIndex[sText] = BinaryPrimitives.ReadInt32LittleEndian(ab.AsSpan(9));
                            if (iText == 13 && (!sText.EndsWith("]") || sText.EndsWith("[0]"))) Received.Add("RREF " + sText.Replace("[0]", ""));
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Set(string sDataRef, float fValue) => Reply((mdIndex[sDataRef], fValue));

            public void Set(string sDataRef, string sValue) =>
                Reply(Enumerable.Range(0, 24).Select(i => (mdIndex[sDataRef + "[" + i + "]"], i < sValue.Length ? (float)sValue[i] : 0f)).ToArray());

            private void Reply(params (int, float)[] aValues)
            {
                byte[] ab = new byte[5 + 8 * aValues.Length];
                Encoding.ASCII.GetBytes("RREF").CopyTo(ab, 0);
                for (int i = 0; i < aValues.Length; i++)
                {
                    BinaryPrimitives.WriteInt32LittleEndian(ab.AsSpan(5 + 8 * i), aValues[i].Item1);
                    BinaryPrimitives.WriteSingleLittleEndian(ab.AsSpan(9 + 8 * i), aValues[i].Item2);
                }
                moUdp.Send(ab, ab.Length, moClient);
            }

            public void Dispose() => moUdp.Dispose();
        }
    }
}
