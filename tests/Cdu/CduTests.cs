/*
 * Covers the CDU path. One test sends FMC rows and the EXEC lamp from X-Plane datarefs through the
 * TCP server to a SimCdu client, and its key presses back as X-Plane commands. The theory checks
 * how one CduLine merges its text layers.
 */
using GartevoTCP;
using SimDefinitions;
using StandIns;
using System.Collections.Concurrent;
using VelneRex.Modules.CDU;
using VelneRex.Tests.Core;
using Xunit;
using static VelneRex.Tests.SimCards.BoardRig;

namespace VelneRex.Tests.Cdu
{
    public class CduTests
    {
        [Fact]
        public void FmcRowsAndLightsReachTheCduClientAndItsKeysBecomeFmcCommands()
        {
            using var oRig = new CockpitRig("xplane");
            var lPrinted = new BlockingCollection<string>();
            using var oCdu = new SimCdu(ModulesCfg.CduIP, ModulesCfg.CduPort, lPrinted.Add);
            oRig.XPlane.Set("laminar/B738/fmc1/Line01_L", "<INDEX          ROUTE>");
            oRig.XPlane.Set("laminar/B738/fmc1/Line01_S", "       small");
            oRig.XPlane.Set("laminar/B738/fmc1/Line01_I", "                ROUTE");
            oRig.XPlane.Set("laminar/B738/fmc1/Line02_X", "ppDEPpARRpp");
            oRig.XPlane.Set("laminar/B738/fmc1/Line06_L", "PPPPROG");
            oRig.XPlane.Set("laminar/B738/indicators/fmc_exec_lights", 1);
            Next(lPrinted, s => s == "R03 I  |" + "<INDEX small    ROUTE>".PadRight(24) + "|");
            Next(lPrinted, s => s == "R03 inv|" + "^^^^^".PadLeft(21).PadRight(24) + "|");
            Next(lPrinted, s => s == "R04 X  |" + "  DEP ARR".PadRight(24) + "|");
            Next(lPrinted, s => s == "R13 L  |" + "    ROG".PadRight(24) + "|");
            Next(lPrinted, s => s == "light EXEC = 1");

            // Only the known keys are checked, in order: LeftBar1, Exec and _1 must give Key_1L,
            // Key_EXEC and Key_1. "Bogus" has no expected command.
            foreach (string sKey in new[] { "LeftBar1", "Exec", "Bogus", "_1" }) oCdu.Press(sKey);
            foreach (string sKey in new[] { "1L", "EXEC", "1" }) Assert.NotNull(oRig.Next("XP command laminar/B738/FMC1/Key_" + sKey));
            oRig.CylaRix.StopTcpServer();
            Next(lPrinted, s => s == "CDU server closed");
        }

        [Theory]
        [InlineData("LSIMG", "G", "L:LLLLL", "S: SSSS", "I:  III", "M:   MM", "G:    G")]
        [InlineData("XYX", "LX", "X:XXX", "LX: Y")]
        [InlineData("AB", "L", "L:ABCDEF", "L:AB")]
        [InlineData("ABCDEF", "I", "L:ABCDEF", "I:  XY", "I:")]
        public void EachColumnShowsItsHighestLayerAndAValueIsItsWholeLayer(string sText, string sMode, params string[] aWrites)
        {
            var oLine = new CduLine(3, FmcLine.Line3, FmcLogicLine.Line1, "L");
            // Each write is "layer:text". In the first row, L, S, I, M and G each start one column
            // further, so column by column the later layer shows: "LSIMG". In the third row, "AB"
            // replaces the whole L layer and leaves no "CDEF".
            foreach (string sWrite in aWrites) oLine.UpdateString(sWrite.Split(':')[0], sWrite.Split(':')[1]);
            oLine.SendLine(new SismoAsyncTcpServer(0));
            Assert.Equal((sText.PadRight(24), sMode), (oLine.TextToShow, oLine.Mode));
        }

    }
}
