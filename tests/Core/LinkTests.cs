/*
 * Checks the simulator links end to end through CockpitRig: X-Plane datarefs, the fs2020 and iFly
 * lines sent on oRig.Sim, and the events and commands that come back. Each test expects the panels
 * to go dark when power or the link goes away, and held inputs to be resent when a simulator says
 * hello again. Printed lines are matched by their board prefix: B1 for the MCP, B2 for the MIP and
 * B4 for the forward overhead.
 */
using System.Linq;
using Xunit;

namespace VelneRex.Tests.Core
{
    /// <summary>
    /// The simulator links as the start joins them, shown on the MCP (board 1): N1 button IO 5,
    /// A/T arm IO 4, bank angle 25° on input daughter DV1 IO 36; HDG window displays 9-11, V/S lamp 12;
    /// on the MIP (board 2): brake pressure servo 2, captain outboard DU brightness pot 0; on the
    /// forward overhead (board 4): APU switch START IO 23, momentary: iFly gets its reconnect state 1.
    /// </summary>
    public class LinkTests
    {
        [Fact]
        public void XPlaneBatteryDarkensAndRestoresThePanelAndTheEndSwitchesEverythingOff()
        {
            using var oRig = new CockpitRig("xplane");
            // The lines of this first Quiet are ignored; the checks read only what later calls
            // return.
            oRig.Quiet();
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.XPlane.Set("laminar/B738/autopilot/mcp_hdg_dial", 275);
            oRig.XPlane.Set("laminar/B738/autopilot/n1_status", 1);
            var lLines = oRig.Quiet();
            // The heading 275 shows its ones on display 9, its tens on 10 and its hundreds on 11:
            // 9=5 10=7 11=2.
            Assert.Contains(lLines, item => item.StartsWith("B1 MB displays 9=5 10=7 11=2"));
            Assert.Contains(lLines, item => item.StartsWith("B1 MB outputs on: 3"));
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 0);
            lLines = oRig.Quiet();
            Assert.Contains(lLines, item => item.StartsWith("B1 MB displays 9=_ 10=_ 11=_"));
            // Battery off must blank the digits to "_" and leave no output on; Last picks the
            // newest outputs line of the batch.
            Assert.Equal("B1 MB outputs on: none", lLines.Last(item => item.StartsWith("B1 MB outputs")));
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            lLines = oRig.Quiet();
            Assert.Contains(lLines, item => item.StartsWith("B1 MB displays 9=5 10=7 11=2"));
            // the lamp whose dataref did not change comes back with the battery
            Assert.Equal("B1 MB outputs on: 3", lLines.Last(item => item.StartsWith("B1 MB outputs")));
            // Program.Stop must turn every output of board 1 off.
            Program.Stop(oRig.CylaRix);
            Assert.NotNull(oRig.Next("B1 MB outputs on: none"));
        }

        [Fact]
        public void XPlaneDataReachesThePanelOnceItsBoardsAreWiredAndRead()
        {
            // Board 4 starts with only daughters DV1 and DV2, and the battery and bat_discharge
            // datarefs are both set from the start.
            using var oRig = new CockpitRig("xplane", "Link", "config.ini", new[] { "", "", "", "DV1,DV2" },
                new[] { ("laminar/B738/electric/battery_pos", 1f), ("laminar/B738/annunciator/bat_discharge", 1f) });
            // BAT DISCHARGE on the forward overhead's output daughter DV3, which comes after the start
            oRig.Quiet();
            // Boards is zero-based: Boards[3] is board 4, whose lines start with "B4".
            oRig.Boards[3].SetDaughter("DV3", true);
            Assert.Contains(oRig.Quiet(), item => item.StartsWith("B4 DV3 outputs on:") && (item + " ").Contains(" 39 "));
        }

        [Fact]
        public void Fs2020SimulatorStartedFirstIsHeardAndSynchronized()
        {
            // The simulator client is created and says hello before the rig exists. After the rig
            // starts, the test expects hello back and then the flight director switch event.
            using var oSim = new StandIns.SimClientStandIn(CockpitRig.LINK_PORT);
            var lGot = new System.Collections.Concurrent.BlockingCollection<string>();
            oSim.Received += lGot.Add;
            oSim.SayHello();
            using var oRig = new CockpitRig("fs2020");
            Assert.True(lGot.TryTake(out string sLine, 3000) && sLine == "hello");
            Assert.True(lGot.TryTake(out sLine, 2000) && sLine == "EVT_MCP_FD_CAPT_SWITCH 1");
        }

        [Fact]
        public void Fs2020LinkCarriesEventsVariablesPowerSynchronizationAndLoss()
        {
            using var oRig = new CockpitRig("fs2020", "DV1");
            // DV1 input 36 is held before the hello, so the bank angle event can only come from
            // the synchronisation that follows it.
            oRig.Press(1, 36, true, "DV1");
            oRig.Sim.Send("hello");
            Assert.NotNull(oRig.Next("SIM EVT_MCP_BANK_ANGLE_SET 3"));
            oRig.Press(1, 5);
            Assert.NotNull(oRig.Next("SIM EVT_MCP_N1_SW 536870912"));

            oRig.Sim.Send("Line_ELEC_DCPowerOn 1");
            oRig.Sim.Send("MCP_Heading 275");
            Assert.NotNull(oRig.Next("B1 MB displays 9=5 10=7 11=2"));
            oRig.Sim.Send("MCP_VSSwitch 1");
            Assert.NotNull(oRig.Next("B1 MB outputs on: 12"));
            oRig.Sim.Send("Line_ELEC_DCPowerOn 0");
            Assert.NotNull(oRig.Next("B1 MB displays 9=_ 10=_ 11=_"));
            oRig.Sim.Send("Line_ELEC_DCPowerOn 1");
            Assert.NotNull(oRig.Next("B1 MB displays 9=5 10=7 11=2"));
            // After "bye" the outputs must go off, and no further bank angle event may arrive.
            oRig.Sim.Send("bye");
            Assert.NotNull(oRig.Next("B1 MB outputs on: none"));
            Assert.Null(oRig.Next("SIM EVT_MCP_BANK_ANGLE_SET"));
        }

        [Fact]
        public void IFlyLinkCarriesCommandsAndSnapshotAndReplaysPositionsOnReconnect()
        {
            using var oRig = new CockpitRig("ifly", "", "SRV,NGMIP");
            oRig.Sim.Send("hello");
            oRig.Press(1, 5);
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_AUTOMATICFLIGHT_N1 0 0"));
            oRig.Press(1, 4);
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_AUTOMATICFLIGHT_AUTOTHROTTLE_ARM_SET 1 0"));

            // The digits come one field each: HDG_100 2, HDG_10 7 and HDG_1 5 show the same 9=5
            // 10=7 11=2 as heading 275 does for X-Plane.
            oRig.Sim.Send("HDG_100_Status 2\nHDG_10_Status 7\nHDG_1_Status 5");
            Assert.NotNull(oRig.Next("B1 MB displays 9=5 10=7 11=2"));
            oRig.Sim.Send("N1_Switch_Status 1");
            Assert.NotNull(oRig.Next("B1 MB outputs on: 3"));
            oRig.Sim.Send("Hydraulic_Brake_Pressure_Status 3000");
            // Only the prefix of the servo line is checked, not its value.
            Assert.NotNull(oRig.Next("B2 SRV servo 2 = "));
            oRig.Boards[1].SetPot(0, 512);
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_INSTRUMENT_CAPT_OUTBD_DU_BRIGHTNESS_SET 10 0"));

            // Input 4 was never released, so the second hello must resend the A/T arm command with
            // its held value 1.
            oRig.Sim.Send("hello");
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_AUTOMATICFLIGHT_AUTOTHROTTLE_ARM_SET 1 0"));

            // APU START is momentary: the press sends 2, and on the next hello its reconnect state
            // sends 1 rather than replaying 2.
            oRig.Press(4, 23);
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_ENGAPU_APU_SET 2 0"));
            oRig.Sim.Send("hello");
            Assert.NotNull(oRig.Next("SIM KEY_COMMAND_ENGAPU_APU_SET 1 0"));
        }

        [Fact]
        public void IFlyGoneBlanksThePanels()
        {
            using var oRig = new CockpitRig("ifly");
            oRig.Sim.Send("hello");
            oRig.Sim.Send("HDG_100_Status 2\nHDG_10_Status 7\nHDG_1_Status 5\nN1_Switch_Status 1");
            Assert.NotNull(oRig.Next("B1 MB outputs on: 3"));
            oRig.Sim.Send("bye");
            // After "bye" the heading digits must blank, and every output of board 1 must go off.
            Assert.NotNull(oRig.Next("B1 MB displays 9=_ 10=_ 11=_"));
            Assert.NotNull(oRig.Next("B1 MB outputs on: none"));
        }
    }
}
