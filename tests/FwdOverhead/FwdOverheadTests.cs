/*
 * Exercises board 4's forward overhead sub-panels with two wirings. The V3 backpanel wiring comes
 * from config.ini; the free V1 wiring comes from a rewritten temp copy of it. Each simulator test
 * presses one input per sub-panel through PressEach, feeds lamp and display data back and moves
 * pots. It then removes power or data to check that the lamps go dark. Rig builds the rig and
 * drains start-up output, On reads the newest lamp line, and Panel gives the FWD_Overhead panel
 * that the assertions inspect.
 */
using SimDefinitions;
using SimDefinitions.IFly;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VelneRex.Modules.FOVER;
using VelneRex.Tests.Core;
using Xunit;

namespace VelneRex.Tests.FwdOverhead
{
    /// <summary>
    /// Forward overhead (board 4): the panel, its pots, its wiring (backpanel V3 from config.ini,
    /// free wiring V1) and the sub-panels BP, CP, D1, D2, D5, D7, D8, D9, D10, DOOR and FWDO_Comps.
    /// </summary>
    public class FwdOverheadTests
    {
        // one input of each sub-panel with inputs: board, input (V3 backpanel wiring)
        private static readonly (string sOn, int iIO)[] maInputs =
        {
            ("MB", 11),  // BP beacon
            ("MB", 23),  // BP APU switch START
            ("DV2", 43), // CP seatbelts ON
            ("MB", 28),  // D1 altitude horn cutout
            ("DV1", 1),  // D5 wing anti-ice
            ("DV1", 31), // D7 pressurization mode ALTN
            ("DV1", 13), // D8 left pack HIGH
            ("DV2", 18), // D9 temperature source, second position
            ("DV2", 10), // D10 voice recorder
        };

        private static CockpitRig Rig(string sSim, string sConfig = "config.ini")
        {
            // The board list puts DV1, DV2, DV3 and PWM1 in its fourth entry, the board whose
            // lines read B4.
            CockpitRig oRig = new CockpitRig(sSim, "Link", sConfig, new[] { "", "", "", "DV1,DV2,DV3,PWM1" });
            // Draining until 300 ms of silence keeps start-up lines out of the checks.
            while (oRig.Printed.TryTake(out _, 300)) { }
            return oRig;
        }

        /// <summary>
        /// The X-Plane rig with the forward overhead's V1 release (its free wiring).
        /// </summary>
        private static CockpitRig V1Rig()
        {
            string sConfig = Path.Combine(Path.GetTempPath(), "fwd_v1_config.ini");
            // Only the SIMMOD737_FOH line changes, its ";V3;" becoming ";V1;"; every other entry
            // is copied as it is.
            File.WriteAllLines(sConfig, File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "config.ini"))
                .Select(item => item.StartsWith("SIMMOD737_FOH=") ? item.Replace(";V3;", ";V1;") : item));
            return Rig("xplane", sConfig);
        }

        /// <summary>
        /// The outputs on in board 4's last "sOn outputs on" line.
        /// </summary>
        private static string[] On(List<string> lLines, string sOn)
        {
            // Skip(4) drops "B4", the board name, "outputs" and "on:", and "none" is removed. So
            // "B4 DV3 outputs on: none" and a missing line both give an empty array, which
            // Assert.Empty accepts alike.
            return lLines.LastOrDefault(item => item.StartsWith("B4 " + sOn + " outputs on:"))?.Split(' ').Skip(4).Where(item => item != "none").ToArray()
                ?? new string[0];
        }

        /// <summary>
        /// The cast throws InvalidCastException if the panel found is not a FWD_Overhead.
        /// </summary>
        private static FWD_Overhead Panel(CockpitRig oRig) => (FWD_Overhead)oRig.CylaRix.FindModPlugAndFly(SimModPF.FWD_OVERHEAD);

        [Fact]
        public void XPlane_PressesSendCommandsDatarefsLightLampsAndDisplaysPotWritesBatteryDarkens()
        {
            using CockpitRig oRig = Rig("xplane");
            // config entry -> panel switch -> sub-panel Type and Location, for every sub-panel but D2
            Assert.All(new[] { SimModType.Brakepressure_IDC, SimModType.CabinPressures_IDC, SimModType.D1_IDC, SimModType.Door_IDC,
                SimModType.EngFire_IDC, SimModType.D7_IDC, SimModType.D8_IDC, SimModType.D9_IDC, SimModType.D10_IDC, SimModType.Clock_Comps },
                item => Assert.Equal(item, Panel(oRig).FindMod_IDC(item, ModLoc.Unknown)?.Type));
            BlockingCollection<string> lXp = new BlockingCollection<string>();
            oRig.XPlane.Received += lXp.Add;
            // The nine messages follow maInputs. The APU start and the horn cutout go out as
            // "begin", the rest as commands.
            Assert.Equal(new[] { "command sim/lights/beacon_lights_toggle", "begin laminar/B738/spring_toggle_switch/APU_start",
                "command laminar/B738/toggle_switch/seatbelt_sign_dn", "begin laminar/B738/push/button_alt_horn_cutout",
                "command laminar/B738/toggle_switch/wing_heat", "command laminar/B738/toggle_switch/air_valve_ctrl_right",
                "command laminar/B738/toggle_switch/l_pack_dn", "command laminar/B738/toggle_switch/air_temp_source_right",
                "command laminar/B738/toggle_switch/vcr_on" }, oRig.PressEach(4, lXp, maInputs));

            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            foreach (string sRef in new[] { "smoke", "wing_ice_on_L", "zone_temp_cont_cab", "autofail", "aft_entry" })
                oRig.XPlane.Set("laminar/B738/annunciator/" + sRef, 1);
            List<string> lLines = oRig.Quiet();
            // Subset checks that the expected pins are among those lit, not that nothing else is
            // on.
            Assert.Subset(new HashSet<string>(On(lLines, "DV3")), new HashSet<string> { "17", "25", "26", "37" });
            Assert.Subset(new HashSet<string>(On(lLines, "MB")), new HashSet<string> { "13", "14", "33", "50" });
            // 12340 shows units first from display 25: 25=0, 26=4, 27=3, 28=2, 29=1.
            oRig.XPlane.Set("laminar/B738/pressurization/knobs/landing_alt", 12340);
            Assert.NotNull(oRig.Next("B4 MB displays 25=0 26=4 27=3 28=2 29=1"));
            // Boards[3] is board 4. Pot 2 at its top, 1023, is written to the cabin temperature
            // rheostat as 1.
            oRig.Boards[3].SetPot(2, 1023);
            Assert.NotNull(oRig.Next("XP write laminar/B738/air/cont_cab_temp_rheostat = 1"));

            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 0);
            Assert.Empty(On(oRig.Quiet(), "DV3"));
        }

        [Fact]
        public void Fs2020_PressesRaiseEventsVariablesLightLampsAndDigitsPotsSendPowerOffDarkens()
        {
            using CockpitRig oRig = Rig("fs2020");
            BlockingCollection<string> lEvents = new BlockingCollection<string>();
            oRig.CylaRix.PmdgEvt += (s, e) => lEvents.Add(e.miEvt + " " + e.miVal);
            // The voice recorder press raises no PmdgEvt, so its place in the list is null.
            Assert.Equal(new[] { "EVT_OH_LIGHTS_ANT_COL 1", "EVT_OH_LIGHTS_APU_START 2", "EVT_OH_CABIN_SEATBELTS_SIGN_SWITCH 2",
                "EVT_OH_ALT_HORN_CUTOUT 536870912", "EVT_OH_ICE_WINGS_HEAT_SWITCH 1", "EVT_OH_PRESS_OUTFLOW_VALVE_SWITCH 1",
                "EVT_OVHD_AIR_LEFT_PACK_SWITCH_Position 2", "EVT_OH_AIR_COND_AIR_TEMP_SOURCE 1", null }, oRig.PressEach(4, lEvents, maInputs));

            // the pots as moved, then all again at start-up
            foreach (Action oStep in new Action[] { () => { oRig.Boards[3].SetPot(0, 1023); oRig.Boards[3].SetPot(2, 1023); oRig.Boards[3].Send(); },
                oRig.CylaRix.SynchronizeAnalogInputsFS2020 })
            {
                // Each step starts from an empty queue, so only its own pot events count.
                while (lEvents.TryTake(out _, 300)) { }
                oStep();
                // Both steps must give these two events; other events may arrive alongside them.
                HashSet<string> lPots = new HashSet<string> { "EVT_OH_CIRCUIT_BREAKERS_BRIGHT 150", "EVT_OH_AIR_COND_CONT_CAB_TEMP 16383" };
                HashSet<string> lGot = new HashSet<string>();
                while (!lGot.IsSupersetOf(lPots) && lEvents.TryTake(out string sEvt, 2000)) lGot.Add(sEvt);
                Assert.Subset(lGot, lPots);
            }

            List<PmdgData> lAll = new List<PmdgData>();
            // Acts as one incoming variable: it grows the list of all values so far, offers the
            // value to SetPower and hands it to every sub-panel of the forward overhead.
            void Pmdg(PMDG_NG3_SimVar iField, string sVal)
            {
                lAll.Add(new PmdgData { miField = iField, msVal = sVal });
                oRig.CylaRix.SetPower(iField, sVal, lAll);
                Panel(oRig).ModulesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
            }
            // The left display unit acts as power here. With it at 1, O2Available lights DV3 pin
            // 33; at 0, further down, every DV3 lamp goes out.
            Pmdg(PMDG_NG3_SimVar.CDU_LEFT_DISPLAY_UNIT, "1");
            Pmdg(PMDG_NG3_SimVar.O2Available, "1");
            Assert.Contains("33", On(oRig.Quiet(), "DV3"));
            Pmdg(PMDG_NG3_SimVar.ELEC_BusPowered1, "1");
            // With the bus powered, a landing altitude of 53 shows 5 on display 25.
            Pmdg(PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude1, "53");
            Assert.NotNull(oRig.Next("B4 MB displays 25=5"));
            Pmdg(PMDG_NG3_SimVar.CDU_LEFT_DISPLAY_UNIT, "0");
            Assert.Empty(On(oRig.Quiet(), "DV3"));
        }

        [Fact]
        public void IFly_PressesBecomeCommandsSnapshotsLightLampsAndDisplaysPotsBecomeSelectors()
        {
            using CockpitRig oRig = Rig("ifly");
            BlockingCollection<string> lCmds = new BlockingCollection<string>();
            oRig.CylaRix.ExternalDigitalInput += (oIdc, oPin) =>
            {
                IFlyPanelCommand oCmd = oIdc.ReadIFlyInput(oPin, out _);
                if (oCmd != null) lCmds.Add(oCmd.Command.ToString().Replace("KEY_COMMAND_", "") + " " + oCmd.Value2);
            };
            Assert.Equal(new[] { "GENERAL_ANTI_COLLISION_LIGHT_SET 1", "ENGAPU_APU_SET 2", "GENERAL_FASTEN_BELTS_SET 2",
                "AIRSYSTEM_ALT_HORN_CUTOUT 0", "ANTIICE_WING_SET 1", "AIRSYSTEM_PRESSURIZATION_MODE_SET 1", "AIRSYSTEM_PACK_1_SET 2",
                "AIRSYSTEM_TEMP_SOURCE_SET 1", "COMMUNICATION_CVR_SWITCH 1", "COMMUNICATION_CVR_TEST 0" },
                oRig.PressEach(4, lCmds, maInputs.Append(("MB", 26)).ToArray()));

            // Send pushes the pot values, and the 1 s wait lets them arrive before
            // ReadIFlyAnalogInputs reads them.
            oRig.Boards[3].SetPot(2, 1023);
            oRig.Boards[3].Send();
            Thread.Sleep(1000);
            // Only the first three analog commands count. The untouched pots give 0 for both
            // brightnesses; pot 2 at full gives temperature selector 7.
            Assert.Equal(new[] { "GENERAL_CB_BRIGHT_SET 0", "GENERAL_OVHT_PANEL_BRIGHT_SET 0", "AIRSYSTEM_TEMP_SEL_1_SET 7" },
                Panel(oRig).ReadIFlyAnalogInputs().Select(item => item.Item3.Command.ToString().Replace("KEY_COMMAND_", "") + " " + item.Item3.Value2).Take(3));

            oRig.CylaRix.ReceiveIFlyData(new IFlyData { EQUIP_SMOKE_Light_Status = 1, AFT_ENTRY_Light_Status = 1, AUTO_FAIL_Light_Status = 1 });
            List<string> lLines = oRig.Quiet();
            Assert.Subset(new HashSet<string>(On(lLines, "MB")), new HashSet<string> { "13", "14", "33", "50" });
            // With no landing altitude in the data, displays 25 to 29 show 0 rather than blank.
            Assert.Contains(lLines, item => item.StartsWith("B4 MB displays 25=0 26=0 27=0 28=0 29=0"));
            oRig.CylaRix.ReceiveIFlyData(null);
            Assert.Empty(On(oRig.Quiet(), "MB"));
        }

        [Fact]
        public void FreeWiringV1_DaughterInputsAndOutputsAndMotherDisplaysMeetTheirSubPanels()
        {
            using CockpitRig oRig = V1Rig();
            BlockingCollection<string> lXp = new BlockingCollection<string>();
            oRig.XPlane.Received += lXp.Add;
            // Under V1 the same functions sit on other inputs: DV1 1 is the left pack and DV2 53
            // the beacon.
            Assert.Equal(new[] { "command laminar/B738/toggle_switch/l_pack_dn", "command sim/lights/beacon_lights_toggle" },
                oRig.PressEach(4, lXp, ("DV1", 1), ("DV2", 53)));
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/autofail", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/aft_entry", 1);
            // The autofail and aft entry lamps move to DV3 pins 18 and 52. The landing altitude
            // digits stay on the mother board's displays 25 to 29.
            Assert.Subset(new HashSet<string>(On(oRig.Quiet(), "DV3")), new HashSet<string> { "18", "52" });
            oRig.XPlane.Set("laminar/B738/pressurization/knobs/landing_alt", 12340);
            Assert.NotNull(oRig.Next("B4 MB displays 25=0 26=4 27=3 28=2 29=1"));
        }

        [Fact]
        public void FreeWiringV1_TheZoneAndBatDischargeLampsMeetTheirPanels()
        {
            using CockpitRig oRig = V1Rig();
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/zone_temp_cont_cab", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/zone_temp_fwd_cab", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/zone_temp_aft_cab", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/bat_discharge", 1);
            // The three zone temperature lamps and bat discharge must all be among the lit MB
            // pins.
            Assert.Subset(new HashSet<string>(On(oRig.Quiet(), "MB")), new HashSet<string> { "14", "59", "60", "61" });
        }
    }
}
