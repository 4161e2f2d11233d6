/*
 * Drives the main instrument panel through a CockpitRig for X-Plane, FS2020 and iFly. Each test
 * presses inputs of board 2 and waits for the simulator line the rig prints, then feeds simulator
 * values and waits for the lamp, backlight or servo lines. Rig adds the PMDG events and iFly
 * commands to the rig's Printed lines as "EV" and "IF" lines, next to the board lines. Press and
 * Lit read those lines back through Saw, and Pmdg pushes one PMDG value through power, then the
 * MIP modules, then the gauges. Several tests end by cutting the battery or the data and expecting
 * no mother-board output on.
 */
using SimDefinitions;
using SimDefinitions.IFly;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRex.Tests.Core;
using XPGartevoConnector;
using Xunit;
using P = SimDefinitions.PMDG_NG3_SimVar;

namespace VelneRex.Tests.MIP
{
    /// <summary>
    /// The main instrument panel (board 2) as config.ini builds it: inputs on the mother and on
    /// input daughter DV1, lamps on the mother and output daughter DV3, the two gauges on SRV.
    /// </summary>
    public class MipTests
    {
        #region Helpers

        /// <summary>
        /// sMip lists the MIP daughters to build, "DV1,DV3,SRV" unless a test asks for others, such
        /// as PWM1 or NGMIP.
        /// </summary>
        private static CockpitRig Rig(string sSim, string sMip = "DV1,DV3,SRV")
        {
            CockpitRig oRig = new CockpitRig(sSim, "", sMip);
            // Each PMDG event becomes "EV event value", so Press can match an exact line such as
            // "EV EVT_OVHD_GEAR_HANDLE_UP_DN 2".
            oRig.CylaRix.PmdgEvt += (s, e) => oRig.Printed.Add("EV " + e.miEvt + " " + e.miVal);
            oRig.CylaRix.ExternalDigitalInput += (oIdc, oPin) =>
            {
                // Only the first command from ReadIFlyInput is printed, as "IF command Value2". A
                // pin that yields null prints nothing, so the Press waiting for it fails.
                IFlyPanelCommand oCmd = oIdc.ReadIFlyInput(oPin, out _);
                if (oCmd != null) oRig.Printed.Add("IF " + oCmd.Command + " " + oCmd.Value2);
            };
            return oRig;
        }

        /// <summary>
        /// Presses input iIO of the MIP board (mother or DV1), waits for the line sLine (or, for
        /// X-Plane, a line that starts so and whose path ends with sPath), releases it.
        /// </summary>
        private static void Press(CockpitRig oRig, int iIO, string sLine, string sPath = null, string sOn = "MB")
        {
            oRig.Press(2, iIO, true, sOn);
            // With no sPath the line must equal sLine. With sPath, slashes become underscores and
            // the line must end with sPath. So a line ending in ".../push_button_gear_down"
            // matches "push_button_gear_down" when sLine is "XP command".
            Assert.True(Saw(oRig, sLine, s => sPath == null ? s == sLine : s.Replace('/', '_').EndsWith(sPath)), sLine + sPath);
            // The release comes only after the assert, so a failed match leaves the input pressed
            // for the rest of that test.
            oRig.Press(2, iIO, false, sOn);
        }

        /// <summary>
        /// Keeps taking lines from oRig.Next(sStart) until ok accepts one (true) or Next returns
        /// null (false). Lines that ok rejects are consumed and lost to later waits.
        /// </summary>
        private static bool Saw(CockpitRig oRig, string sStart, Func<string, bool> ok)
        {
            // The loop has no count of its own; it stops only when Next returns null.
            for (string s; (s = oRig.Next(sStart)) != null;)
                if (ok(s)) return true;
            return false;
        }

        /// <summary>
        /// Waits until output iIO of sBoard (MB, DV3) is printed on (or off).
        /// </summary>
        private static bool Lit(CockpitRig oRig, int iIO, bool bOn = true, string sBoard = "MB") =>
            Saw(oRig, "B2 " + sBoard + " outputs", s => s.Split(' ').Contains(iIO.ToString()) == bOn);

        /// <summary>
        /// A PMDG variable as the FS2020 link hands it on: panel power, then the sub-panels and gauges.
        /// </summary>
        private static void Pmdg(CockpitRig oRig, P iField, string sVal)
        {
            // The single-item list is passed as the full variable set to SetPower and to each
            // receiver.
            List<PmdgData> lAll = new List<PmdgData> { new PmdgData { miField = iField, msVal = sVal } };
            // Power is set before the sub-panels and gauges get the value, so a lamp field sent
            // with its power field can light at once.
            oRig.CylaRix.SetPower(iField, sVal, lAll);
            var oMip = oRig.CylaRix.FindModPlugAndFly(SimModPF.MIP);
            oMip.ModulesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
            oMip.GaugesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
        }

        #endregion

        [Fact]
        public void XPlaneTakesEachPartsCommandAndLightsItsLamps()
        {
            using CockpitRig oRig = Rig("xplane");
            // Battery on is what the backlight relays at output 63 wait for.
            oRig.XPlane.Set(ZiboDataRefs.B738_electric_battery_pos, 1);
            // the backlight relays follow the battery
            Assert.True(Lit(oRig, 63));
            // AFDS, DU selector, lights test, gear, NWS, six-pack, GPWS, EDC button and fuel flow
            Press(oRig, 5, "XP begin", "push_button_ap_disconnect");
            Press(oRig, 11, "XP command", "main_pnl_du_capt_right");
            Press(oRig, 20, "XP command", "bright_test_dn");
            Press(oRig, 24, "XP command", "push_button_gear_down");
            Press(oRig, 8, "XP command", "nose_steer_alt");
            Press(oRig, 18, "XP command", "master_caution1");
            Press(oRig, 44, "XP command", "push_button_gpws_test");
            Press(oRig, 54, "XP command", "MFD_ENG");
            Press(oRig, 64, "XP begin", "antiskid_both_positions_off");
            // Each pair is a Zibo annunciator dataref and the mother output it must light. Sending
            // 1 and awaiting that output one pair at a time ties every lamp to its own dataref.
            foreach (var (sRef, iIO) in new[] { (ZiboDataRefs.B738_annunciator_ap_disconnect1, 2), (ZiboDataRefs.B738_annunciator_gpws, 40),
                (ZiboDataRefs.B738_annunciator_left_gear_safe, 50), (ZiboDataRefs.B738_annunciator_six_pack_fuel, 13),
                (ZiboDataRefs.B738_annunciator_speedbrake_armed, 8), (ZiboDataRefs.B738_annunciator_anti_skid_inop, 57) })
            {
                oRig.XPlane.Set(sRef, 1);
                Assert.True(Lit(oRig, iIO), sRef);
            }
            // A flap handle ratio of 0.5 is expected to put SRV servo 1 at 80.
            oRig.XPlane.Set(DataRefs.sim_flightmodel2_controls_flap_handle_deploy_ratio, 0.5f);
            Assert.NotNull(oRig.Next("B2 SRV servo 1 = 80"));
            // Battery off is expected to turn every mother-board output off.
            oRig.XPlane.Set(ZiboDataRefs.B738_electric_battery_pos, 0);
            Assert.NotNull(oRig.Next("B2 MB outputs on: none"));
        }

        [Fact]
        public void Fs2020TakesEachPartsEventAndLightsItsLamps()
        {
            using CockpitRig oRig = Rig("fs2020", "DV1,DV3,SRV,PWM1");
            // start-up: the gear lever's released contacts are its OFF position
            oRig.CylaRix.SynchronizeDigitalInputsFS2020();
            // Synchronizing the released inputs sends the gear lever's OFF event with no press.
            Assert.NotNull(oRig.Next("EV EVT_OVHD_GEAR_HANDLE_OFF 536870912"));
            Press(oRig, 5, "EV EVT_MIP_AFDS_AUTOPILOT_A_DISENGAGE_SWITCH_1 536870912");
            Press(oRig, 11, "EV EVT_OH_EFIS_DSP_REFEREN_1_LEFT 2");
            Press(oRig, 25, "EV EVT_OH_EFIS_DSP_REFEREN_2_RIGHT 4");
            Press(oRig, 20, "EV EVT_OVHD_OVERHEAD_ANN_LIGHTS_TEST_SWITCH 2");
            Press(oRig, 24, "EV EVT_OVHD_GEAR_HANDLE_UP_DN 2");
            Press(oRig, 8, "EV EVT_OH_HYD_AUTONOSEWHEELSTEER_ALT 0");
            Press(oRig, 18, "EV EVT_MASTER_CAUTION_LIGHT_PILOT 536870912");
            Press(oRig, 44, "EV EVT_OH_WARNING_GPWS_TEST 536870912");
            Press(oRig, 59, "EV EVT_EFIS_MINIMUMS_SELECTOR 2");
            // The ISIS button is input 17 of daughter DV1, not of the mother.
            Press(oRig, 17, "EV EVT_MIP_INSTRUMENTS_ISIS 536870912", null, "DV1");
            // Pot 2 of Boards[1] at 700 must send the glareshield integral lights brightness event
            // with 86.
            oRig.Boards[1].SetPot(2, 700);
            Assert.NotNull(oRig.Next("EV EVT_MIP_BRIGHTNESS_GLARESHIELD_INTEGRAL_LIGHTS 86"));
            // Each triple is a power field, a lamp field and the mother output. The power field is
            // sent first, so each lamp is lit with its own power source present.
            foreach (var (iPower, iField, iIO) in new[] { (P.IND_Autopilot_Switch_Light_C, P.IND_Autopilot_Autopilot_Left_Red, 1),
                (P.Electrical_Avionics_Bus_IsPowered, P.Light_GPWSWarning, 40), (P.iFly_SYSTEMS_ELEC_Standby_Power, P.var_P7_TR_GREEN, 50),
                (P.ELEC_EXT_PWR_AVAILABLE, P.WARN_annunFUEL, 13), (P.ELEC_BUS_DC_1_POWERED, P.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_ARMED, 8),
                (P.OVHD_BATTERY_POWER, P.AP_STATUS_DISPLAY_EFIS_UPPER_HALF_AIRPORT, 57) })
            {
                Pmdg(oRig, iPower, "1");
                Pmdg(oRig, iField, "1");
                Assert.True(Lit(oRig, iIO), iField.ToString());
            }
            // The master caution value of 150 and the annunciator brightness breaker together must
            // light output 23 and set mother backlight 1 to 255.
            Pmdg(oRig, P.OVERHEAD_ANNUNCIATORS_CAPT_MASTER_CAUTION_LIGHT, "150");
            Pmdg(oRig, P.ELEC_CB_OVERHEAD_CAPT_ANNUN_BRIGHTNESS_CONTROL, "1");
            Assert.True(Lit(oRig, 23));
            Assert.NotNull(oRig.Next("B2 MB backlight 1 = 255"));
            // the clock: DOWN steps to the UTC date (DATE, GMT, LOC), ET starts the run lamp
            Pmdg(oRig, P.POWER_CAPT, "1");
            Press(oRig, 2, "EV EVT_MIP_CLOCK_DOWN 536870912", null, "DV1");
            // After one clock DOWN press, DV3's lit outputs must end in exactly 1 2 3 17.
            Assert.True(Saw(oRig, "B2 DV3 outputs", s => s.EndsWith(": 1 2 3 17")));
            Press(oRig, 7, "EV EVT_MIP_CLOCK_ET_SW 536870912", null, "DV1");
            Assert.True(Lit(oRig, 8, true, "DV3"));
            Pmdg(oRig, P.PMDG_NG3_DATA_PDL_TE_FLAP_ANGLE, "7.5");
            // Flap angle 7.5 is expected to put servo 1 at 70, and brake pressure 40 servo 2 at 2.
            Assert.NotNull(oRig.Next("B2 SRV servo 1 = 70"));
            Pmdg(oRig, P.PMDG_NG3_DATA_PRESSURE_BRAKE, "40");
            Assert.NotNull(oRig.Next("B2 SRV servo 2 = 2"));
            // Resetting the FS2020 hardware state must turn every mother-board output off.
            oRig.CylaRix.ResetHardwareStateFS2020();
            Assert.NotNull(oRig.Next("B2 MB outputs on: none"));
        }

        [Fact]
        public void IFlyTakesEachPartsCommandAndLightsItsLamps()
        {
            using CockpitRig oRig = Rig("ifly");
            Press(oRig, 5, "IF KEY_COMMAND_AUTOMATICFLIGHT_AUTOPILOT_DIS_L_LIGHT 0");
            Press(oRig, 20, "IF KEY_COMMAND_GENERAL_LIGHTS_TEST_TEST 0");
            Press(oRig, 24, "IF KEY_COMMAND_GEAR_LEVER_SET 1");
            Press(oRig, 8, "IF KEY_COMMAND_GEAR_STEERING_SWITCH_SET 0");
            Press(oRig, 19, "IF KEY_COMMAND_WARNING_MASTER_FIRE_WARN_LIGHT_L 0");
            Press(oRig, 46, "IF KEY_COMMAND_WARNING_GPWS_FLAP_INHIBIT_SET 0");
            Press(oRig, 59, "IF KEY_COMMAND_GEAR_AUTOBRAKE_SET 2");
            // The two DV1 inputs here map to the clock switch and the ISFD baro STD command.
            Press(oRig, 1, "IF KEY_COMMAND_INSTRUMENT_CAPT_CLOCK_SWITCH 0", null, "DV1");
            Press(oRig, 24, "IF KEY_COMMAND_INSTRUMENT_ISFD_BARO_STD 0", null, "DV1");
            // One snapshot sets all lamp fields together, with a panel light switch value of 10
            // and a brake pressure of 2000.
            oRig.CylaRix.ReceiveIFlyData(new IFlyData
            {
                AP_Indicators_Light_Status = new byte[] { 1, 0 }, GPWS_INOP_Light_Status = 1, RIGHT_GEAR_GreenLight_Status = 1,
                Warning_FUEL_Light_Status = 1, SPEED_BRAKE_ARMED_Light_Status = 1, AUTO_BRAKE_DISARM_Light_Status = 1,
                CAPT_Main_Panel_Light_Switch_Status = 10, Hydraulic_Brake_Pressure_Status = 2000
            });
            // The whole set of mother outputs lit by this snapshot must end in exactly 1 8 13 23
            // 24 40 51 58, so an extra lit output fails the match.
            Assert.True(Saw(oRig, "B2 MB outputs", s => s.EndsWith(": 1 8 13 23 24 40 51 58")));
            Assert.NotNull(oRig.Next("B2 SRV servo 2 = 128"));
            // A null snapshot must turn every mother-board output off.
            oRig.CylaRix.ReceiveIFlyData(null);
            Assert.NotNull(oRig.Next("B2 MB outputs on: none"));
        }

        /// <summary>
        /// The NG panel moves the first officer's AFDS buttons to the input daughter, adds the
        /// take-off config lamps on DV3 and gives iFly the DU brightness pots.
        /// </summary>
        [Fact]
        public void NgPanelWiresItsOwnPartsAndDuBrightness()
        {
            using CockpitRig oRig = Rig("ifly", "DV1,DV3,NGMIP");
            Press(oRig, 25, "IF KEY_COMMAND_AUTOMATICFLIGHT_AUTOPILOT_DIS_R_LIGHT 0", null, "DV1");
            Press(oRig, 37, "IF KEY_COMMAND_INSTRUMENT_MFD_SYS 0", null, "DV1");
            // Only the second take-off config flag is set, and it must light output 26 of DV3.
            oRig.CylaRix.ReceiveIFlyData(new IFlyData { TAKEOFF_CONFIG_Light_Status = new byte[] { 0, 1 } });
            Assert.True(Lit(oRig, 26, true, "DV3"));
            // Pot 0 at 1023 is sent, then the wait gives the sent value time to arrive before the
            // analog inputs are read.
            oRig.Boards[1].SetPot(0, 1023);
            oRig.Boards[1].Send();
            System.Threading.Thread.Sleep(1000);
            var oMip = (VelneRex.Modules.MIP.MIP)oRig.CylaRix.FindModPlugAndFly(SimModPF.MIP);
            var oFirst = oMip.ReadIFlyAnalogInputs().First();
            // The first analog input read must be NG_ADC1 carrying the captain's outboard DU
            // brightness command with Value2 20.
            Assert.Equal(("NG_ADC1", IFlyCommand.KEY_COMMAND_INSTRUMENT_CAPT_OUTBD_DU_BRIGHTNESS_SET, 20d), (oFirst.Item2, oFirst.Item3.Command, oFirst.Item3.Value2));
        }

        /// <summary>
        /// X-Plane's take-off config annunciator lights the NG panel's lamps.
        /// </summary>
        [Fact]
        public void XPlaneTakeoffConfigLightsTheNgLamps()
        {
            using CockpitRig oRig = Rig("xplane", "DV1,DV3,NGMIP");
            oRig.XPlane.Set(ZiboDataRefs.B738_electric_battery_pos, 1);
            // On the NG panel the take-off config dataref lights output 26 of DV3, with the
            // battery on beforehand.
            oRig.XPlane.Set(ZiboDataRefs.B738_annunciator_takeoff_config, 1);
            Assert.True(Lit(oRig, 26, true, "DV3"));
        }

        /// <summary>
        /// Both sides get every PMDG variable; each lights only its own lamps.
        /// </summary>
        [Fact]
        public void EachSideFollowsOnlyItsOwnPmdgLamps()
        {
            using CockpitRig oRig = Rig("fs2020");
            Pmdg(oRig, P.IND_Autopilot_Switch_Light_C, "1");
            Pmdg(oRig, P.ELEC_EXT_PWR_AVAILABLE, "1");
            Pmdg(oRig, P.IND_Autopilot_Autopilot_Left_Red, "1");
            Pmdg(oRig, P.IND_Autopilot_Autopilot_Right_Green, "1");
            // With both autopilot lamp fields and their power fields set, the lit outputs must end
            // in exactly 1 34.
            Assert.True(Saw(oRig, "B2 MB outputs", s => s.EndsWith(": 1 34")));
            Pmdg(oRig, P.WARN_annunMASTER_CAUTION_1, "1");
            // Master caution adds only 48, so the other lit outputs stay as they were.
            Assert.True(Saw(oRig, "B2 MB outputs", s => s.EndsWith(": 1 34 48")));
        }

        /// <summary>
        /// The gauges get every PMDG variable too; another variable's value must not hide the next
        /// flap angle.
        /// </summary>
        [Fact]
        public void FlapsNeedleIsNotHeldByOtherVariables()
        {
            using CockpitRig oRig = Rig("fs2020");
            Pmdg(oRig, P.PMDG_NG3_DATA_PDL_TE_FLAP_ANGLE, "5");
            Assert.NotNull(oRig.Next("B2 SRV servo 1 = 60"));
            // A GPWS value between two flap angles must not keep the needle at its last position:
            // angle 5 gives servo 1 = 60, then angle 1 must give 20.
            Pmdg(oRig, P.Light_GPWSWarning, "1");
            Pmdg(oRig, P.PMDG_NG3_DATA_PDL_TE_FLAP_ANGLE, "1");
            Assert.NotNull(oRig.Next("B2 SRV servo 1 = 20"));
        }
    }
}
