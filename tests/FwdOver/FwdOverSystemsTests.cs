using SimDefinitions;
using SimDefinitions.IFly;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelneRex.Tests.Core;
using Xunit;

namespace VelneRex.Tests.FwdOver
{
    /// <summary>
    /// Forward overhead (board 4) systems panels ELEC, FCTL, FUEL, HYD, I2, I4, I5, ICE and the
    /// nine servo gauges, through the program as the start joins them.
    /// </summary>
    public class FwdOverSystemsTests
    {
        // one input of each sub-panel: board, input, its mother/daughter wiring
        private static readonly (string sOn, int iIO)[] maInputs =
        {
            ("DV2", 1),  // ICE L SIDE window heat
            ("DV2", 49), // FCTL yaw damper
            ("MB", 51),  // FUEL left aft pump
            ("DV1", 5),  // HYD ENG 1 pump
            ("DV1", 33), // I2 instrument control panel, first position
            ("MB", 33),  // I4 GEN 1 ON
            ("MB", 31),  // I5 IDG 1 disconnect
            ("DV1", 46), // ELEC CAB/UTIL
        };

        private static CockpitRig Rig(string sSim)
        {
            // Only board 4 gets DV1, DV2, DV3 and SRV.
            CockpitRig oRig = new CockpitRig(sSim, "", "", "", "DV1,DV2,DV3,SRV");
            // Start-up prints are drained until 300 ms pass without one, so later checks see only
            // lines the test causes.
            while (oRig.Printed.TryTake(out _, 300)) { }
            return oRig;
        }

        /// <summary>
        /// Whether board 4's sOn printed outputs and the last line has all of aPins on (bOn) or all
        /// off.
        /// </summary>
        private static bool Lit(List<string> lLines, string sOn, bool bOn, params int[] aPins)
        {
            // Only the last outputs line of that board part counts. Split by spaces, its words
            // include the pins, so "B4 DV3 outputs on: 9 44" gives "9" and "44".
            string[] aOn = lLines.LastOrDefault(item => item.StartsWith("B4 " + sOn + " outputs on:"))?.Split(' ');
            // When no such line exists the result is false, even when checking that pins are off.
            return aOn != null && aPins.All(item => aOn.Contains(item.ToString()) == bOn);
        }

        [Fact]
        public void XPlane_InputsSendCommandsDatarefsLightLampsDisplaysAndGauges()
        {
            using CockpitRig oRig = Rig("xplane");
            BlockingCollection<string> oXp = new BlockingCollection<string>();
            oRig.XPlane.Received += oXp.Add;
            // PressEach returns one first line per maInputs entry, in order; only GEN 1 answers
            // with a begin, and the others with single commands.
            Assert.Equal(new[] { "command laminar/B738/toggle_switch/window_heat_l_side", "command laminar/B738/toggle_switch/yaw_dumper",
                "command laminar/B738/toggle_switch/fuel_pump_lft1", "command laminar/B738/toggle_switch/hydro_pumps1",
                "command laminar/B738/toggle_switch/dspl_ctrl_pnl_left", "begin sim/electrical/generator1_on",
                "command laminar/B738/button_switch/cover04", "command laminar/B738/autopilot/cab_util_toggle" },
                oRig.PressEach(4, oXp, maInputs));

            // Battery on before the lamps; at the end, battery off must put DV3 44 out.
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            // Each triple gives the annunciator name below laminar/B738/annunciator/, the board
            // part and the pin that must be on.
            foreach ((string sRef, string sOn, int iPin) in new[] { ("window_heat_l_side", "DV3", 9), ("yaw_damp", "DV3", 44),
                ("low_fuel_press_l1", "MB", 17), ("hyd_press_a", "DV3", 57), ("gen_off_bus1", "MB", 2), ("drive1", "DV3", 41), ("bat_discharge", "DV3", 39) })
            {
                oRig.XPlane.Set("laminar/B738/annunciator/" + sRef, 1);
                // Quiet waits for 400 ms of silence, and Lit reads the last outputs line of that
                // part.
                Assert.True(Lit(oRig.Quiet(), sOn, true, iPin), sRef);
            }
            // a simulator pump that differs from its switch gets that pump's own toggle
            while (oXp.TryTake(out _, 300)) { }
            // The pump goes to 1 and back to 0. Because oXp was emptied above, the first line
            // after this must be the expected toggle.
            oRig.XPlane.Set("laminar/B738/toggle_switch/electric_hydro_pumps1_pos", 1);
            oRig.XPlane.Set("laminar/B738/toggle_switch/electric_hydro_pumps1_pos", 0);
            Assert.True(oXp.TryTake(out string sPump, 2000) && sPump == "command laminar/B738/toggle_switch/electric_hydro_pumps1", sPump);
            // 12 amps is expected at the start of the display line as "1=2 2=1.".
            oRig.XPlane.Set("laminar/B738/dc_amp_value", 12);
            Assert.NotNull(oRig.Next("B4 MB displays 1=2 2=1."));

            // Each triple gives a dataref, its value and the servo number with its expected
            // position; duct pressure 40 on L gives 128, and 20 on R gives 64.
            foreach ((string sRef, float fVal, string sServo) in new[] { ("laminar/B738/engine/fuel_temp_real", 27.5f, "1 = 191"),
                ("laminar/B738/electrical/apu_temp", 100f, "2 = 127"), ("sim/cockpit2/pressurization/indicators/cabin_vvi_fpm", -1000f, "3 = 254"),
                ("sim/cockpit2/pressurization/indicators/pressure_diffential_psi", 5f, "4 = 128"),
                ("sim/cockpit2/pressurization/indicators/cabin_altitude_ft", 25000f, "5 = 128"), ("laminar/B738/indicators/duct_press_L", 40f, "6 = 128"),
                ("laminar/B738/indicators/duct_press_R", 20f, "7 = 64"), ("laminar/B738/zone_temp", 50f, "8 = 128"),
                ("sim/cockpit2/pressurization/indicators/outflow_valve", 0.5f, "11 = 128") })
            {
                oRig.XPlane.Set(sRef, fVal);
                // Next matches by prefix, so any text after the servo position is not compared.
                Assert.NotNull(oRig.Next("B4 SRV servo " + sServo));
            }

            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 0);
            Assert.True(Lit(oRig.Quiet(), "DV3", false, 44));
        }
    
        [Fact]
        public void Fs2020_InputsRaiseEventsVariablesLightLampsAndGaugesPowerOffDarkens()
        {
            using CockpitRig oRig = Rig("fs2020");
            BlockingCollection<string> lEvents = new BlockingCollection<string>();
            // Events are queued as "event value" for PressEach to pair with each press.
            oRig.CylaRix.PmdgEvt += (s, e) => lEvents.Add(e.miEvt + " " + e.miVal);
            Assert.Equal(new[] { "EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_LEFT_0 1", "EVT_OH_FLIGHTCONTROLS_YAW_DAMPER_TOGGLE 1",
                "EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_LEFT_AFT 1", "EVT_OH_HYD_ENG_PUMP1_SWITCH_Sw 1", "EVT_INSTRUMENT_CONTROL_PANEL_SET 0",
                "OH_ELEC_GEN1_SWITCH 10000", "EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_SW_SET 1", "EVT_OH_ELEC_CAB_UTIL 1" },
                oRig.PressEach(4, lEvents, maInputs));

            // Bus fields accumulate in lBuses, and SetPower gets the growing list each time.
            List<PmdgData> lBuses = new List<PmdgData>();
            foreach (PMDG_NG3_SimVar iBus in new[] { PMDG_NG3_SimVar.ELEC_BusPowered_AC1, PMDG_NG3_SimVar.ELEC_BusPowered_1, PMDG_NG3_SimVar.ELEC_DC_BUS_1_Powered,
                PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_1, PMDG_NG3_SimVar.ELEC_annunDRIVE_0, PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment5 })
            {
                lBuses.Add(new PmdgData { miField = iBus, msVal = "1" });
                oRig.CylaRix.SetPower(iBus, "1", lBuses);
            }
            // Light fields go straight to the module of the sub-panel type, each looked up with
            // ModLoc.Unknown.
            var oFwd = oRig.CylaRix.FindModPlugAndFly(SimModPF.FWD_OVERHEAD);
            // Each tuple gives the module type, the light field, the board part and the pin; ICE
            // and I5 appear twice, with different lights.
            foreach ((SimModType iType, PMDG_NG3_SimVar iField, string sOn, int iPin) in new[] {
                (SimModType.ICE_IDC, PMDG_NG3_SimVar.window_heat_on_ls, "DV3", 9), (SimModType.Fctls_IDC, PMDG_NG3_SimVar.FCTL_HYDSYSA_FLT_CONT_LOW_PRESSURE_Status, "DV3", 49),
                (SimModType.Fuel_IDC, PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtCenterL, "MB", 18), (SimModType.Hydraulics_IDC, PMDG_NG3_SimVar.LTS_HydPrimaryEngPump1PressureLow, "DV3", 57),
                (SimModType.I4_IDC, PMDG_NG3_SimVar.OVHD_ELEC_APU_FAULT_Light, "MB", 7), (SimModType.I5_IDC, PMDG_NG3_SimVar.EICAS_STANDBY_PWR_OFF_Light_Status, "DV3", 42),
                (SimModType.ELEC_IDC, PMDG_NG3_SimVar.BATT_DISCHARGE_Light, "DV3", 39),
                (SimModType.ICE_IDC, PMDG_NG3_SimVar.window_heat_overheat_lf, "DV3", 12), (SimModType.I5_IDC, PMDG_NG3_SimVar.EICAS_ENG_DRIVE_Lights0_Status, "DV3", 41) })
            {
                oFwd.FindMod_IDC(iType, ModLoc.Unknown).ReceivePmdgDataFromFS2020Server(iField, "1", lBuses);
                Assert.True(Lit(oRig.Quiet(), sOn, true, iPin), iField.ToString());
            }
            // For left DC frequency 52, the expected line has digits 1-5 as _ and digit 6 as 4.
            oFwd.FindMod_IDC(SimModType.ELEC_IDC, ModLoc.Unknown).ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_1, "52", lBuses);
            Assert.NotNull(oRig.Next("B4 MB displays 1=_ 2=_ 3=_ 4=_ 5=_ 6=4"));
            // a gauge given every variable: another field's value, number or text, is not its own
            Gauges.Gauge_ByServo oEgt = oRig.CylaRix.FindGauge(SimModPF.FWD_OVERHEAD, SimModType.EGT_Gauge);
            foreach (string sOther in new[] { "550", "N/A" }) oEgt.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.BATT_DISCHARGE_Light, sOther, lBuses);
            // The EGT field at 550 is expected as servo 2 at 128.
            oEgt.ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.PMDG_NG3_DATA_ENGINE_EXHAUST_GAS_TEMPERATURE1, "550", lBuses);
            Assert.NotNull(oRig.Next("B4 SRV servo 2 = 128"));
            // The TEMP gauge at 100 is expected as servo 8 at 128.
            oRig.CylaRix.FindGauge(SimModPF.FWD_OVERHEAD, SimModType.TEMP_Gauge).ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar.LEFT_TEMP_IND, "100", lBuses);
            Assert.NotNull(oRig.Next("B4 SRV servo 8 = 128"));

            // AC1 at 0 with an empty list is expected to put DV3 9 out; AC1 at 1 with the full
            // lBuses lights it again.
            oRig.CylaRix.SetPower(PMDG_NG3_SimVar.ELEC_BusPowered_AC1, "0", new List<PmdgData>());
            Assert.True(Lit(oRig.Quiet(), "DV3", false, 9));
            oRig.CylaRix.SetPower(PMDG_NG3_SimVar.ELEC_BusPowered_AC1, "1", lBuses);
            Assert.True(Lit(oRig.Quiet(), "DV3", true, 9));
        }

        [Fact]
        public void IFly_InputsBecomeCommandsSnapshotsLightLampsDisplaysAndGauges()
        {
            using CockpitRig oRig = Rig("ifly");
            BlockingCollection<string> lCmds = new BlockingCollection<string>();
            // Inputs that make an iFly command are queued as "command Value2", read back as in the
            // aft overhead tests.
            oRig.CylaRix.ExternalDigitalInput += (oIdc, oPin) =>
            {
                IFlyPanelCommand oCmd = oIdc.ReadIFlyInput(oPin, out _);
                if (oCmd != null) lCmds.Add(oCmd.Command.ToString().Replace("KEY_COMMAND_", "") + " " + oCmd.Value2);
            };
            // GEN 1 gives Value2 2; the others give 0 or 1.
            Assert.Equal(new[] { "ANTIICE_LEFT_SIDE_WINDOW_HEAT_SET 1", "FLTCTRL_YAW_DAMPER_SET 1", "FUEL_AFT_1_PUMP_SET 1",
                "HYDRAULIC_ENG_PUMP_1_SET 1", "INSTRUMENT_CONTROL_PANEL_SET 0", "ELECTRICAL_GENERATOR_1_SET 2",
                "ELECTRICAL_IDG_1_DISCONNECT_SET 1", "ELECTRICAL_CAB_UTIL_SET 1" },
                oRig.PressEach(4, lCmds, maInputs));

            // One snapshot carries the lamps, the ELEC text " 12" padded to 24 bytes, the air
            // temperature pointer and both duct pressures.
            oRig.CylaRix.ReceiveIFlyData(new IFlyData
            {
                Window_Heat_ON_1_Light_Status = 1, YAW_DAMPER_Light_Status = 1, LOW_PRESSURE_L_AFT_Light_Status = 1,
                ENG_1_HYD_LOW_PRESSURE_Light_Status = 1, ENG_GEN_OFF_BUS_Light_Status = new byte[] { 1, 0 }, ENG_DRIVE_Light_Status = new byte[] { 1, 0 },
                BAT_DISCHARGE_Light_Status = 1, ELEC_LED_TEXT = System.Text.Encoding.ASCII.GetBytes(" 12".PadRight(24)),
                Air_Temperature_Pointer_Status = 85, Duct_Pressure_Pointer_Status = new double[] { 40, 20 }
            });
            // A single Quiet read is shared by every check below.
            List<string> lLines = oRig.Quiet();
            // Lit reads only the last outputs line of each part, so all the listed pins must be in
            // that one line.
            Assert.True(Lit(lLines, "DV3", true, 9, 39, 41, 44, 57) && Lit(lLines, "MB", true, 2, 17));
            // Unlike Next's prefix match, this is a whole-line match, naming all eight digits and
            // brightness 8.
            Assert.Contains("B4 MB displays 1=2 2=1 3=_ 4=_ 5=_ 6=_ 7=_ 8=_ brightness 8", lLines);
            // Duct pressure 40 is expected on servo 6 at 128, as under X-Plane, and air
            // temperature pointer 85 on servo 8 at 128.
            Assert.Contains("B4 SRV servo 6 = 128 speed 0", lLines);
            Assert.Contains("B4 SRV servo 8 = 128 speed 0", lLines);

            // A null snapshot is expected to put out the DV3 lamps lit above.
            oRig.CylaRix.ReceiveIFlyData(null);
            Assert.True(Lit(oRig.Quiet(), "DV3", false, 9, 39, 41, 44, 57));
        }
    }
}
