/*
 * Checks the MCP and EFIS on board 1 against each simulator. Presses must turn into the right
 * command, event or panel command. Simulator values must come back as display, lamp, solenoid and
 * backlight lines in Printed. Saw is the wait used throughout, and it consumes the queue it reads,
 * so the checks in one test must follow the order in which the lines are produced. Mcp and
 * PmdgEvents supply the center panel module and an event queue for the fs2020 tests.
 */
using SimDefinitions;
using SimDefinitions.IFly;
using System.Collections.Concurrent;
using System.Threading;
using VelneRex.Modules;
using VelneRex.Tests.Core;
using Xunit;

namespace VelneRex.Tests.MCP
{
    /// <summary>
    /// MCP and EFIS on board 1 with input daughter DV1, as MCP_WirSch737 wires them. Inputs (IO):
    /// MB 1/2 CRS L encoder, 4 A/T arm, 5 N1, 19 ALT HLD, 22 V/S wheel, 43 capt WXR, 50 capt mode
    /// MAP; DV1 2 FO ADF 1, 36 bank 25°, 51 FO MINS switch, 53 FO BARO switch.
    /// Outputs: 3 N1 lamp, 12 V/S lamp, 22 A/T solenoid; displays 1-3 CRS L, 4-7 IAS/Mach and
    /// flag, 9-11 HDG, 17-21 V/S.
    /// </summary>
    public class McpTests
    {
        private static SimMod_IDC Mcp(CockpitRig oRig) => oRig.CylaRix.FindIDCMod(SimModPF.MCP, SimModType.Panel, ModLoc.Center);

        /// <summary>
        /// True once a line of lLines starts with sLine (sStart empty) or, among the lines starting
        /// with sStart, one contains sLine; false after 2 s without one.
        /// </summary>
        private static bool Saw(BlockingCollection<string> lLines, string sLine, string sStart = "")
        {
            // Each line taken is gone for good, match or not, so a later Saw on the same queue
            // sees only lines after the last match.
            while (lLines.TryTake(out string s, 2000))
            {
                // With sStart given, sLine need only appear somewhere in a line with that prefix;
                // " 22" after "B1 MB outputs on:" finds output 22 anywhere in the list. The
                // leading space keeps a pin such as 122 from matching.
                if (sStart == "" ? s.StartsWith(sLine) : s.StartsWith(sStart) && s.Contains(sLine)) return true;
            }
            return false;
        }

        private static BlockingCollection<string> PmdgEvents(CockpitRig oRig)
        {
            var lEvents = new BlockingCollection<string>();
            // Events are written as name and value, the form Saw compares against.
            oRig.CylaRix.PmdgEvt += (s, e) => lEvents.Add(e.miEvt + " " + e.miVal);
            return lEvents;
        }

        [Fact]
        public void XPlaneTakesButtonsKnobsAndSwitchesAndDrivesWindowsLampsAndPower()
        {
            using var oRig = new CockpitRig("xplane", "DV1");
            // The battery goes on first, so the windows and lamps checked later are powered.
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.Press(1, 5);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/MCP/PB_N1"));
            oRig.Press(1, 19);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/MCP/PB_ALTHLD"));
            oRig.Press(1, 1);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/MCP/ENC_CRS_UP"));
            oRig.Press(1, 43);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/EFIS/CAP_PB_WXR"));
            // Press takes the board name last for daughter inputs; MB inputs leave it out.
            oRig.Press(1, 53, true, "DV1");
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/EFIS/FO_ROT_BARO_UP"));
            oRig.Press(1, 50);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/EFIS/CAP_ROT_MODE_UP"));
            oRig.XPlane.Set("laminar/B738/EFIS_control/capt/map_mode_pos", 3);
            // After the mode press, a map mode of 3 from the simulator is answered with
            // CAP_ROT_MODE_DN.
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/EFIS/CAP_ROT_MODE_DN"));

            oRig.XPlane.Set("laminar/B738/autopilot/course_pilot", 123);
            // Course 123 shows units first: display 1 shows 3, 2 shows 2 and 3 shows 1.
            Assert.True(Saw(oRig.Printed, "B1 MB displays 1=3 2=2 3=1 "));
            oRig.XPlane.Set("laminar/B738/autopilot/show_ias", 1);
            oRig.XPlane.Set("laminar/B738/autopilot/mcp_speed_dial_kts_mach", 0.78f);
            // Speed 0.78 puts 8 and 7 on displays 5 and 6, leaving 4 blank and 7 as "_.".
            Assert.True(Saw(oRig.Printed, "4=_ 5=8 6=7 7=_.", "B1 MB displays"));
            oRig.XPlane.Set("laminar/B738/autopilot/vvi_dial_show", 1);
            oRig.XPlane.Set("sim/cockpit2/autopilot/vvi_dial_fpm", -1500);
            // -1500 fills displays 17 to 20 units first and puts the minus sign on 21.
            Assert.True(Saw(oRig.Printed, "B1 MB displays 17=0 18=0 19=5 20=1 21=- "));
            oRig.XPlane.Set("laminar/B738/autopilot/vvi_dial_show", 0);
            Assert.True(Saw(oRig.Printed, "B1 MB displays 17=_ 18=_ 19=_ 20=_ 21=_ "));
            oRig.XPlane.Set("laminar/B738/autopilot/n1_status", 1);
            Assert.True(Saw(oRig.Printed, "B1 MB outputs on: 3"));

            // Battery off turns every lamp off and blanks the CRS and speed windows.
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 0);
            Assert.True(Saw(oRig.Printed, "B1 MB outputs on: none"));
            Assert.True(Saw(oRig.Printed, "B1 MB displays 1=_ 2=_ 3=_ 4=_ 5=_ 6=_ 7=_ "));
        }

        [Fact]
        public void XPlaneReleasesTheAutothrottleSwitchWhenTheSimulatorDropsIt()
        {
            using var oRig = new CockpitRig("xplane");
            oRig.Press(1, 4);
            // The wait lets the press be handled before the simulator reports the arm going to 1
            // and back to 0, after which output 22, the A/T solenoid, must be on.
            Thread.Sleep(1000);
            oRig.XPlane.Set("laminar/B738/autopilot/autothrottle_arm_pos", 1);
            oRig.XPlane.Set("laminar/B738/autopilot/autothrottle_arm_pos", 0);
            Assert.True(Saw(oRig.Printed, " 22", "B1 MB outputs on:"));
        }

        [Fact]
        public void XPlaneFollowsTheClosedMcpSwitchesAsOnAndLeavesADroppedAutothrottleOff()
        {
            using var oRig = new CockpitRig("xplane");
            // Start-up must send no SW_ command.
            Assert.DoesNotContain(oRig.Quiet(), item => item.StartsWith("XP command laminar/B738/MCP/SW_"));
            oRig.Press(1, 4);
            Assert.True(Saw(oRig.Printed, "XP command laminar/B738/MCP/SW_AUTOTHROTTLEARM"));
            var lXp = new BlockingCollection<string>();
            // The listener is attached only now, so only what the release below causes can reach
            // lXp.
            oRig.XPlane.Received += lXp.Add;
            oRig.XPlane.Set("laminar/B738/autopilot/autothrottle_arm_pos", 1);
            oRig.XPlane.Set("laminar/B738/autopilot/autothrottle_arm_pos", 0);
            Assert.True(Saw(oRig.Printed, " 22", "B1 MB outputs on:"));
            // Releasing the switch after the simulator dropped the arm must not toggle it again;
            // Quiet waits out all output before the check.
            oRig.Press(1, 4, false);
            oRig.Quiet();
            Assert.DoesNotContain("command laminar/B738/MCP/SW_AUTOTHROTTLEARM", lXp);
        }

        [Fact]
        public void Fs2020TakesInputsSyncsAtStartAndDrivesWindowsLampsSolenoidPowerAndBacklight()
        {
            using var oRig = new CockpitRig("fs2020", "DV1,PWM1");
            var lEvents = PmdgEvents(oRig);
            oRig.Press(1, 5);
            Assert.True(Saw(lEvents, "EVT_MCP_N1_SW 536870912"));
            oRig.Press(1, 36, true, "DV1");
            Assert.True(Saw(lEvents, "EVT_MCP_BANK_ANGLE_SET 3"));
            oRig.Press(1, 51, true, "DV1");
            Assert.True(Saw(lEvents, "EVT_EFIS_FO_MINIMUMS_RADIO 0"));
            oRig.Press(1, 4);
            Assert.True(Saw(lEvents, "EVT_MCP_AT_ARM_SWITCH 0"));
            // The resync sends the current switch states again, including the still-held bank
            // angle input, which gives EVT_MCP_BANK_ANGLE_SET 3 once more.
            oRig.CylaRix.SynchronizeDigitalInputsFS2020();
            Assert.True(Saw(lEvents, "EVT_MCP_DISCONNECT_SWITCH 0"));
            Assert.True(Saw(lEvents, "EVT_MCP_BANK_ANGLE_SET 3"));

            var oMcp = Mcp(oRig);
            oRig.CylaRix.SetPower(PMDG_NG3_SimVar.Line_ELEC_DCPowerOn, "1", null);
            // With DC power on, heading 275 lands units first: 9=5, 10=7, 11=2.
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_Heading, "275");
            Assert.True(Saw(oRig.Printed, "B1 MB displays 9=5 10=7 11=2 "));
            // Given as "0,78", the value shows 8 and 7 on displays 4 and 5, with 6 blank.
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_IASMach, "0,78");
            Assert.True(Saw(oRig.Printed, "4=8 5=7 6=_", "B1 MB displays"));
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_SpeedMachFlash, "1");
            // The flag makes display 7 alternate: one line shows 8, a later one blank.
            Assert.True(Saw(oRig.Printed, "7=8", "B1 MB displays"));
            Assert.True(Saw(oRig.Printed, "7=_", "B1 MB displays"));
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_VSSwitch, "1");
            Assert.True(Saw(oRig.Printed, "B1 MB outputs on: 12"));
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_annunATArm, "1");
            // An A/T arm annunciator going 1 then 0 leaves output 22 on, next to V/S lamp 12.
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MCP_annunATArm, "0");
            Assert.True(Saw(oRig.Printed, "B1 MB outputs on: 12 22"));

            // The brightness 75 is stored first. Powering the AC utility bus then sets backlight 1
            // to 128.
            oMcp.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.MainPanelDU, "75");
            oRig.CylaRix.SetPower(PMDG_NG3_SimVar.Line_ELEC_115VAC_BusPowered_AC_UTIL, "1", null);
            Assert.True(Saw(oRig.Printed, "B1 MB backlight 1 = 128"));
            oRig.CylaRix.SetPower(PMDG_NG3_SimVar.Line_ELEC_DCPowerOn, "0", null);
            Assert.True(Saw(oRig.Printed, "9=_ 10=_ 11=_", "B1 MB displays"));
        }

        [Fact]
        public void EachEfisFollowsOnlyItsOwnSideOfThePmdgData()
        {
            using var oRig = new CockpitRig("fs2020", "DV1");
            var lEvents = PmdgEvents(oRig);
            oRig.Press(1, 2, true, "DV1");
            Assert.True(Saw(lEvents, "EVT_EFIS_FO_VOR1 2"));
            var oLeft = oRig.CylaRix.FindIDCMod(SimModPF.MCP, SimModType.EFIS_Left, ModLoc.Left);
            var oRight = oRig.CylaRix.FindIDCMod(SimModPF.MCP, SimModType.EFIS_Right, ModLoc.Right);
            // The left EFIS gets the FO field and the right EFIS the captain field; each of these
            // is the other side's data. Only the right EFIS with its own FO field answers. Exactly
            // one event follows, EVT_EFIS_FO_VOR1 2, and nothing more within 300 ms.
            oLeft.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_VOR1_SWITCH_Position, "1");
            oRight.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_VOR1_SWITCH_Position, "1");
            oRight.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_VOR1_SWITCH_Position, "1");
            Assert.True(lEvents.TryTake(out string sFirst, 2000));
            Assert.Equal("EVT_EFIS_FO_VOR1 2", sFirst);
            Assert.False(lEvents.TryTake(out _, 300));
        }

        [Fact]
        public void IFlyTakesInputsAndDrivesWindowsLampsSolenoidAndBacklight()
        {
            using var oRig = new CockpitRig("ifly", "DV1,PWM1");
            var lCommands = new BlockingCollection<string>();
            oRig.CylaRix.ExternalDigitalInput += (oMod, oPin) =>
            {
                IFlyPanelCommand oCmd = oMod.ReadIFlyInput(oPin, out _);
                if (oCmd != null) lCommands.Add(oCmd.Command + " " + oCmd.Value2);
            };
            oRig.Press(1, 5);
            Assert.True(Saw(lCommands, "KEY_COMMAND_AUTOMATICFLIGHT_N1 0"));
            // MB 22 is the V/S wheel, which gives VS_DOWN.
            oRig.Press(1, 22);
            Assert.True(Saw(lCommands, "KEY_COMMAND_AUTOMATICFLIGHT_VS_DOWN 0"));
            oRig.Press(1, 50);
            Assert.True(Saw(lCommands, "KEY_COMMAND_INSTRUMENT_EFIS_L_MODE_SET 2"));
            oRig.Press(1, 2, true, "DV1");
            Assert.True(Saw(lCommands, "KEY_COMMAND_INSTRUMENT_EFIS_R_LEFT_VORADF_SET 2"));
            oRig.Press(1, 4);
            Assert.True(Saw(lCommands, "KEY_COMMAND_AUTOMATICFLIGHT_AUTOTHROTTLE_ARM_SET 1"));

            // The heading comes one digit per field and shows as 9=5 10=7 11=2. The main panel
            // light switch value 10 gives backlight 128.
            var oData = new IFlyData
            {
                HDG_100_Status = 2, HDG_10_Status = 7, HDG_1_Status = 5, N1_Switch_Status = 1,
                CAPT_Main_Panel_Light_Switch_Status = 10, AT_Switch_Status = 1
            };
            oRig.CylaRix.ReceiveIFlyData(oData);
            Assert.True(Saw(oRig.Printed, "9=5 10=7 11=2", "B1 MB displays"));
            Assert.True(Saw(oRig.Printed, "B1 MB backlight 1 = 128"));
            // With the A/T switch dropped to 0, both N1 lamp 3 and solenoid 22 are on.
            oData.AT_Switch_Status = 0;
            oRig.CylaRix.ReceiveIFlyData(oData);
            Assert.True(Saw(oRig.Printed, "B1 MB outputs on: 3 22"));
            // Null data sets the backlight to 0.
            oRig.CylaRix.ReceiveIFlyData(null);
            Assert.True(Saw(oRig.Printed, "B1 MB backlight 1 = 0"));
        }
    }
}
