using SimDefinitions;
using SimDefinitions.IFly;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelneRex.Tests.Core;
using Xunit;

namespace VelneRex.Tests.AftOverhead
{
    /// <summary>
    /// The aft overhead (board 5) as its users run it: a press on a board 5 input ends as the
    /// simulator's command, a simulator value as the lamp, display digit or servo that board 5
    /// shows. Inputs are "io" (mother 1-64) or "DV1 io"; one case a sub-panel.
    /// </summary>
    public class AftOverheadTests
    {
        // SWT, LE_DEV, ELT, IRS_DISP key 0, IRS mode L to ALIGN, FLIGHT_REC test 1, ACP MIC1,
        // ENGINE EEC 1, DOME DIM, OXY, AFTO_Comps service interphone
        private static readonly string[] Inputs = { "1", "3", "4", "5", "26", "34", "36", "61", "63", "64", "DV1 5" };

        private static void Press(CockpitRig oRig, string sInput, bool bPressed = true)
        {
            // The input number is always the last word; when there are two words, the first names
            // the sub-board, as in "DV1 5" giving DV1 and 5, while "26" goes to "MB".
            string[] a = sInput.Split(' ');
            oRig.Press(5, int.Parse(a[a.Length - 1]), bPressed, a.Length > 1 ? a[0] : "MB");
            // During these 150 ms the rig's 50 ms timer sends the board state about three more
            // times.
            Thread.Sleep(150);
        }

        /// <summary>
        /// Waits until board 5 has printed, for each wanted "&lt;output&gt; &lt;item&gt;" (e.g. "MB outputs on: 43",
        /// "SRV servo 1 = 128", "MB displays 10=5"), a line of that output holding the item (or, with
        /// bLit false, not holding it).
        /// </summary>
        private static void Shows(CockpitRig oRig, bool bLit, params string[] aWanted)
        {
            // Each wanted item is struck once a matching line arrives; the loop ends when all are
            // struck or no line comes for 2 s.
            var lLeft = aWanted.ToList();
            while (lLeft.Count > 0 && oRig.Printed.TryTake(out string sLine, 2000))
            {
                // The item splits at its last space, so "MB outputs on: 43" needs a line starting
                // "B5 MB outputs on:" whose space-padded text holds " 43 "; 43 at the end of the
                // line matches, while 4 or 143 does not. With bLit false, the first such line
                // lacking 43 strikes the item.
                lLeft.RemoveAll(item => sLine.StartsWith("B5 " + item.Substring(0, item.LastIndexOf(' ')))
                    && (" " + sLine + " ").Contains(item.Substring(item.LastIndexOf(' ')) + " ") == bLit);
            }
            // Lists what was never seen, so a failing run names the missing items and whether they
            // were expected lit or dark.
            Assert.True(lLeft.Count == 0, "not shown: " + string.Join(", ", lLeft) + " lit=" + bLit);
        }

        [Fact]
        public void XPlane_PressesSendTheCommandsAndDatarefsLightTheBoard()
        {
            // Board 5 gets DV1, DV3 and SRV; the other four boards get none.
            using var oRig = new CockpitRig("xplane", "", "", "", "", "DV1,DV3,SRV");
            string[] aCommands = { "begin laminar/B738/stall/warning_test_1", "begin laminar/B738/push/button_le_devices_test",
                "command laminar/B738/toggle_switch/elt_on", "command laminar/B738/push/button_irs_key_0",
                "command laminar/B738/toggle_switch/irs_L_right", "begin laminar/B738/button_switch/cover07",
                "command laminar/B738/audio/obs/mic_push1", "command sim/fadec/fadec1_on",
                "command laminar/B738/toggle_switch/cockpit_dome_up", "command laminar/B738/one_way_switch/pax_oxy_on",
                "command laminar/B738/toggle_switch/service_interphone" };
            for (int i = 0; i < Inputs.Length; i++)
            {
                Press(oRig, Inputs[i]);
                // Next skips unrelated lines and returns null only after 2 s without any printed
                // line.
                Assert.True(oRig.Next("XP " + aCommands[i]) != null, Inputs[i] + " -> " + aCommands[i]);
                Press(oRig, Inputs[i], false);
            }
            // the display selector is synchronised by its position tag: hardware at TK/GS (1), X-Plane at PPOS (2)
            Press(oRig, "22");
            // Setting 2 reaches the program through its subscription, and the assert expects it to
            // answer with the selector's left step.
            oRig.XPlane.Set("laminar/B738/toggle_switch/irs_dspl_sel", 2);
            Assert.NotNull(oRig.Next("XP command laminar/B738/toggle_switch/irs_dspl_sel_left"));

            // Battery on first; the same dataref at 0 further down must put lamp 43 and DV3 output
            // 11 out.
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            // Each pair is an annunciator below laminar/B738/ and the mother output that board 5
            // must switch on for it.
            foreach (var o in new[] { ("annunciator/elt", "43"), ("annunciator/irs_align_left", "33"), ("annunciator/slats_extend", "9"),
                ("annunciator/fadec_fail_0", "49"), ("annunciator/pax_oxy", "44"), ("annunciator/fdr_off", "45"), ("annunciator/left_gear_safe", "48") })
            {
                oRig.XPlane.Set("laminar/B738/" + o.Item1, 1);
                Shows(oRig, true, "MB outputs on: " + o.Item2);
            }
            // The MIC1 indicator is expected on DV3 output 11, and 1000 psi of oxygen on servo 1
            // at 128.
            oRig.XPlane.Set("laminar/B738/audio/obs/mic_indicator1", 1);
            oRig.XPlane.Set("sim/cockpit2/oxygen/indicators/o2_bottle_pressure_psi", 1000);
            Shows(oRig, true, "DV3 outputs on: 11", "SRV servo 1 = 128");
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 0);
            Shows(oRig, false, "MB outputs on: 43", "DV3 outputs on: 11");
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.XPlane.Set("laminar/B738/annunciator/elt", 0);
            oRig.XPlane.Set("laminar/B738/annunciator/elt", 1);
            Shows(oRig, true, "MB outputs on: 43");
            // X-Plane gone: the panel puts its board dark
            oRig.CylaRix.FindModPlugAndFly(SimModPF.AFT_OVERHEAD).UnSubscribeXP();
            // With bLit false, the first mother output line that lacks 43 meets the wait.
            Shows(oRig, false, "MB outputs on: 43");
        }

        [Fact]
        public void Fs2020_PressesRaisePmdgEventsAndVariablesLightTheBoard()
        {
            using var oRig = new CockpitRig("fs2020", "", "", "", "", "DV1,DV3,SRV");
            // Each PMDG event the program raises is queued as "event value".
            var lEvents = new BlockingCollection<string>();
            oRig.CylaRix.PmdgEvt += (s, e) => lEvents.Add(e.miEvt + " " + e.miVal);
            // ELT (input 4) raises no PMDG event: its code picks none
            string[] aEvents = { "EVT_MIP_STALL_WARNING_TEST_1 536870912", "EVT_LE_DEVICES_TEST_SWITCH 536870912", null,
                "PMDGEvt_OnMFCKeyboardIRS0 " + (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE, "EVT_MIP_IRS_LEFT 1",
                "EVT_21_ANNUNCIATOR_PANEL_MASTER_WARNING_CENTER_RESET_SWITCH 536870912", "EVT_MIC_SELECTOR_1_MIC1 536870912",
                "EVT_43DED_MIP_ENGINE_1_AUTOTHROTTLE_DISENGAGE_SWITCH 1", "OH_DOME_LIGHTS_SET 0", "OH_PASS_OXYGEN_ON 1",
                "EVT_OH_AFT_CABIN_SERVICE_INTERPHONE 1" };
            // aEvents[i] belongs to Inputs[i]. Since one press may raise several events, the
            // expected one only has to be among them.
            for (int i = 0; i < Inputs.Length; i++)
            {
                // Drains events left from the previous press until 300 ms pass without one.
                while (lEvents.TryTake(out _, 300)) { }
                Press(oRig, Inputs[i]);
                // The first event may take up to 2 s and each later one up to 300 ms; a longer gap
                // ends the collection.
                List<string> lGot = new List<string>();
                while (lEvents.TryTake(out string sEvt, lGot.Count == 0 ? 2000 : 300)) lGot.Add(sEvt);
                Assert.True(aEvents[i] == null ? lGot.Count == 0 : lGot.Contains(aEvents[i]), Inputs[i] + ": " + string.Join(", ", lGot));
                Press(oRig, Inputs[i], false);
            }
            // start-up: the IRS mode selectors and the EEC buttons held are sent once
            Press(oRig, "27");
            // Input 27, pressed above, and input 61 stay closed through the synchronisation below.
            Press(oRig, "61");
            while (lEvents.TryTake(out _, 300)) { }
            // Events raised before this call were drained just above, so lSync holds what the
            // synchronisation raised.
            oRig.CylaRix.SynchronizeDigitalInputsFS2020();
            // ToList copies what is queued at that moment without taking it out.
            var lSync = lEvents.ToList();
            Assert.Contains("EVT_MIP_IRS_LEFT 2", lSync);
            Assert.Contains("EVT_43DED_MIP_ENGINE_1_AUTOTHROTTLE_DISENGAGE_SWITCH 1", lSync);

            // lAll plays the full variable set, holding one entry per field with its latest value.
            var lAll = new List<PmdgData>();
            void Pmdg(PMDG_NG3_SimVar iField, string sVal)
            {
                // Removing the older entry keeps any field from appearing twice in the list.
                lAll.RemoveAll(item => item.miField == iField);
                lAll.Add(new PmdgData { miField = iField, msVal = sVal });
                // Power is updated before the panel's modules and gauges see the value, and each
                // of them gets the whole list.
                oRig.CylaRix.SetPower(iField, sVal, lAll);
                var oPanel = oRig.CylaRix.FindModPlugAndFly(SimModPF.AFT_OVERHEAD);
                oPanel.ModulesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
                oPanel.GaugesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
            }
            // Each triple is a field that powers the light, the light itself and the mother output
            // expected on; fields from earlier triples remain in lAll.
            foreach (var o in new[] { (PMDG_NG3_SimVar.IRS_POWER_OFF, PMDG_NG3_SimVar.IRS_Align_annunIRS_L, "33"),
                (PMDG_NG3_SimVar.ECAM_PFD, PMDG_NG3_SimVar.ENG_1_LOW_PRESSURE_LIGHT, "49"),
                (PMDG_NG3_SimVar.OVERHEAD_DOME_LIGHTS_POWER, PMDG_NG3_SimVar.PASS_OXYGEN_LIGHT, "44"),
                (PMDG_NG3_SimVar.ECAM_SD, PMDG_NG3_SimVar.STALL_WARNING_22, "45"),
                (PMDG_NG3_SimVar.LED_DOME_BRIGHTNESS, PMDG_NG3_SimVar.AFT_annunGearSafe_L, "48") })
            {
                Pmdg(o.Item1, "1");
                Pmdg(o.Item2, "1");
                Shows(oRig, true, "MB outputs on: " + o.Item3);
            }
            // External power with the left observer mic selector at 0 lights DV3 output 11;
            // turning external power off again puts it out.
            Pmdg(PMDG_NG3_SimVar.PMDG_NG3_ELECTRICAL_EXTERNAL_POWER_ON, "1");
            Pmdg(PMDG_NG3_SimVar.PMDG_NG3_Selector_AUDIO_OBSERVER_MIC_SELECTOR_LEFT, "0");
            Shows(oRig, true, "DV3 outputs on: 11");
            Pmdg(PMDG_NG3_SimVar.PMDG_NG3_ELECTRICAL_EXTERNAL_POWER_ON, "0");
            Shows(oRig, false, "DV3 outputs on: 11");
            // With the indicator on, IRS display value 53 and oxygen 100 are expected as digit 10
            // showing 5 and servo 1 at 128.
            Pmdg(PMDG_NG3_SimVar.IRS_CDUIndicator, "1");
            Pmdg(PMDG_NG3_SimVar.IRS_DisplayLeft_1, "53");
            Pmdg(PMDG_NG3_SimVar.PMDG_NG3_DATA_OXYGEN_YOKE, "100");
            Shows(oRig, true, "MB displays 10=5", "SRV servo 1 = 128");
        }

        [Fact]
        public void IFly_PressesMakeIFlyCommandsAndSnapshotsLightTheBoard()
        {
            using var oRig = new CockpitRig("ifly", "", "", "", "", "DV1,DV3,SRV");
            var lCommands = new BlockingCollection<string>();
            // Each input the program reports is read back as the iFly command it makes. Only
            // inputs that make one are queued, without the "KEY_COMMAND_" prefix and with Value2
            // appended.
            oRig.CylaRix.ExternalDigitalInput += (oIdc, oPin) =>
            {
                IFlyPanelCommand oCmd = oIdc.ReadIFlyInput(oPin, out _);
                if (oCmd != null) lCommands.Add(oCmd.Command.ToString().Replace("KEY_COMMAND_", "") + " " + oCmd.Value2);
            };
            // Each entry belongs to the input at the same index in Inputs and reads as "command
            // Value2".
            string[] aCommands = { "WARNING_STALL_1_TEST 0", "FLTCTRL_LE_TEST 0", "GENERAL_ELT_SET 1", "FMS_IRS_KEY_0 0",
                "FMS_IRS_L_MODE_SET 1", "WARNING_AIRSPEED_TEST1 0", "COMMUNICATION_ACP_OBS_MIC 0", "ENGAPU_EEC_1_SET 1",
                "GENERAL_DOME_LIGHT_SET 0", "GENERAL_PASS_OXYGEN_SET 1", "COMMUNICATION_SERVICE_INTERPHONE_SET 1" };
            for (int i = 0; i < Inputs.Length; i++)
            {
                while (lCommands.TryTake(out _, 300)) { }
                Press(oRig, Inputs[i]);
                // Only the first command after the press is compared.
                Assert.True(lCommands.TryTake(out string sCmd, 2000) && sCmd == aCommands[i], Inputs[i] + ": " + sCmd);
                Press(oRig, Inputs[i], false);
            }

            // One snapshot carries every value: lamps, the IRS window digits, the oxygen pointer
            // and one ACP mic light among 24.
            var oData = new IFlyData
            {
                ELT_Light_Status = 1, IRS_ALIGN_Light_Status = new byte[] { 1, 0 }, Slat_Left_Light_Status = 3,
                ENGINE_CONTROL_Light_Status = new byte[] { 1, 0 }, PASS_OXY_ON_Light_Status = 1, Flight_Recorder_Light_Status = 1,
                SYS2_LEFT_GEAR_GreenLight_Status = 1, ACP_MIC_Light_Status = new byte[24], IRS_Window_L_2_Status = 5,
                Oxygen_Pointer_Status = 1000, IRS_Window_L_1_Status = 12, IRS_Window_L_3_Status = 4, IRS_Window_L_point_1_Status = 1,
                IRS_Window_L_6_Status = 3, IRS_Window_R_1_Status = 15, IRS_Window_R_7_Status = 6
            };
            // Element 16 is the only ACP mic light on, and DV3 output 11 is among the expected
            // outputs.
            oData.ACP_MIC_Light_Status[16] = 1;
            // Shows then waits for all fifteen items, in any order.
            oRig.CylaRix.ReceiveIFlyData(oData);
            // the IRS lines on the digits FS2020 uses: left 9-14, right 1-7
            Shows(oRig, true, "MB outputs on: 43", "MB outputs on: 33", "MB outputs on: 9", "MB outputs on: 49", "MB outputs on: 44",
                "MB outputs on: 45", "MB outputs on: 48", "DV3 outputs on: 11", "MB displays 9=N", "MB displays 10=5", "MB displays 11=4.",
                "MB displays 14=3", "MB displays 1=W", "MB displays 7=6", "SRV servo 1 = 128");
        }

        [Fact]
        public void XPlane_IrsPositionShowsOnTheWiredDigits()
        {
            // No board gets daughters here, so only mother displays are checked.
            using var oRig = new CockpitRig("xplane");
            oRig.XPlane.Set("laminar/B738/electric/battery_pos", 1);
            oRig.XPlane.Set("laminar/B738/irs/gps2_pos", "N4012.3W07345.6");
            // The asserts check only the ends of each part: N on digit 9 and 3 on digit 14 for
            // N4012.3, and W on digit 1 and 6 on digit 7 for W07345.6.
            oRig.XPlane.Set("laminar/B738/ns_show", 1);
            oRig.XPlane.Set("laminar/B738/ew_show", 1);
            Shows(oRig, true, "MB displays 9=N", "MB displays 14=3", "MB displays 1=W", "MB displays 7=6");
        }
    }
}
