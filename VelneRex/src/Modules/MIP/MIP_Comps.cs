/*
 * Drives a centre-panel module's annunciator lamps, backlight relays, two PWM backlight channels
 * and a three-position lights test switch from three simulator feeds: IFly snapshots, Zibo X-Plane
 * datarefs and PMDG NG3 variables. Switch changes go out as IFly commands, X-Plane commands or
 * PMDG events, depending on the feed. Incoming values are routed to SendDigOut calls or relay
 * calls. AddComps registers every component that these methods later address. The cached PMDG knob
 * bytes let UpdateBacklighting recompute PWM levels when only a breaker changes and no brightness
 * field arrives.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex;
using VelneRex.Events;
using VelneRex.IFly;
using VelneRex.Modules.MCP;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
    public class MIP_Comps : SimMod_IDC
    {
        /// <summary>
        /// Raw PMDG knob values, kept between calls. They are written when their own field arrives
        /// or when ReadBacklightBrightness finds them in a snapshot. Only the captain and FO values
        /// scale PWM channels 1 and 2.
        /// </summary>
        private byte miCaptMainPanelBrightness;
        private byte miFoMainPanelBrightness;
        private byte miBackgroundBrightness;
        private byte miAfdsFloodBrightness;

        /// <summary>
        /// IFly handling is reported only for this module type at the centre location. Left and
        /// right instances answer false here even though ApplyIFlyData accepts those locations.
        /// </summary>
        public override bool SupportsIFly => Type == SimDefinitions.SimModType.MIP_Comps && Location == ModLoc.Center;

        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position) => false;

        /// <summary>
        /// Unpacks the pin into the static mapper's arguments, so the mapping can also run without
        /// an instance.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null unless the location is centre and the input is one of DIG_115's two switch
        /// pins with a position from 0 to 2. Position 0 builds "GENERAL_LIGHTS_TEST_DIM", 1 builds
        /// "GENERAL_LIGHTS_TEST_BRT" and 2 builds "GENERAL_LIGHTS_TEST_TEST". The third Command
        /// argument is false only for position 2.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(
            ModLoc location,
            CompDen id,
            CompType type,
            CompPinDen pin,
            bool state,
            string tag,
            int direction = 0,
            int position = -1)
        {
            if (location != ModLoc.Center)
                return null;
            // A position of -1 (the default) or 3 fails this range check, so it produces no
            // command.
            if (type == CompType.SWITCH3 && (pin == CompPinDen.SWITCHON3_INPUT || pin == CompPinDen.SWITCHON2_INPUT) &&
                position >= 0 && position <= 2 && id == CompDen.DIG_115)
            {
                var command = IFlyMapping.Command(
                    "GENERAL_LIGHTS_TEST_" + (position == 2 ? "TEST" : position == 0 ? "DIM" : "BRT"), 0, position != 2, 0);
                // The TEST position also carries a BRT command with the third argument true, as
                // its ReconnectState.
                if (position == 2)
                    command.ReconnectState = IFlyMapping.Command("GENERAL_LIGHTS_TEST_BRT", 0, true, 0);
                return command;
            }
            return null;
        }

        /// <summary>
        /// The steps run in order: annunciator lamps, then backlight relays, then PWM channel 1
        /// from MCP_IDC.GetIFlyBacklight, then PWM channel 2 from the FO main panel switch. Both
        /// PWM channels are skipped when the main board is missing or reports no PWM support for
        /// that channel.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
            ApplyIFlyBacklighting(data, SetIFlyBacklightRelay);
            if (GetSimCardMB()?.SupportsBacklightPwm(1) ?? false)
                GetSimCardMB().SetBacklightBrightness(MCP_IDC.GetIFlyBacklight(data), 1);
            if (GetSimCardMB()?.SupportsBacklightPwm(2) ?? false)
            {
                // A null snapshot yields 0 here, so channel 2 is set to 0.
                var fo = data?.FO_Main_Panel_Light_Switch_Status ?? 0;
                // Scales a switch value from 0..20 to 0..255, rounding to nearest: +10 is half the
                // divisor. For example, 10 gives (2550+10)/20 = 128 and 20 gives 5110/20 = 255.
                // Values above 20, or displays without power, give 0.
                var level = MCP_IDC.AreIFlyDisplaysPowered(data) && fo <= 20 ? (byte)((fo * 255 + 10) / 20) : (byte)0;
                GetSimCardMB().SetBacklightBrightness(level, 2);
            }
        }

        /// <summary>
        /// Virtual, so a derived type can change how IFly relay states reach the hardware; this
        /// version sends them with independent power.
        /// </summary>
        protected virtual void SetIFlyBacklightRelay(CompDen id, bool on)
        {
            SendDigOutIndependentPower(id, CompType.RELE1, on);
        }

        /// <summary>
        /// Each of the four panel switches controls one relay pair. A relay is on only when the
        /// displays are powered and the switch value is from 1 to 20, so 0 and anything above 20
        /// both turn it off. With a null snapshot, the switch values come from a fresh IFlyData,
        /// while the power check receives the null itself.
        /// </summary>
        public static void ApplyIFlyBacklighting(IFlyData? snapshot, Action<CompDen, bool> relay)
        {
            var d = snapshot ?? new IFlyData();
            var displays = MCP_IDC.AreIFlyDisplaysPowered(snapshot);
            var captMain = displays && d.CAPT_Main_Panel_Light_Switch_Status > 0 && d.CAPT_Main_Panel_Light_Switch_Status <= 20;
            var foMain = displays && d.FO_Main_Panel_Light_Switch_Status > 0 && d.FO_Main_Panel_Light_Switch_Status <= 20;
            var background = displays && d.Main_Background_Panel_Light_Switch_Status > 0 && d.Main_Background_Panel_Light_Switch_Status <= 20;
            var flood = displays && d.AFDS_Flood_Panel_Light_Switch_Status > 0 && d.AFDS_Flood_Panel_Light_Switch_Status <= 20;
            relay(CompDen.DIG_112, captMain);
            relay(CompDen.DIG_113, captMain);
            relay(CompDen.DIG_114, foMain);
            relay(CompDen.DIG_116, foMain);
            relay(CompDen.DIG_110, background);
            relay(CompDen.DIG_111, background);
            relay(CompDen.DIG_109, flood);
            relay(CompDen.DIG_108, flood);
        }

        /// <summary>
        /// Only the centre, left and right locations are handled; any other location returns
        /// without touching a light. When the snapshot is null, connected is false, which forces
        /// every lamp off whatever the fresh IFlyData holds.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.Center && location != ModLoc.Left && location != ModLoc.Right)
                return;
            var connected = snapshot != null;
            var d = snapshot ?? new IFlyData();

            // Lamps and button lights decode their status bytes through different IFlyMapping
            // helpers. Both helpers are gated by connected.
            void SetLamp(CompDen id, byte value) => light(id, connected && IFlyMapping.Lamp(value));
            void SetButton(CompDen id, byte value) => light(id, connected && IFlyMapping.ButtonLight(value));

            SetLamp(CompDen.DIG_208, d.SPEED_BRAKE_DO_NOT_ARM_Light_Status);
            SetLamp(CompDen.DIG_209, d.SPEED_BRAKE_ARMED_Light_Status);
            SetLamp(CompDen.DIG_210, d.SPEEDBRAKES_EXTENDED_Light_Status);
            // IFlyMapping.Side is called with index 0 and 1 on the same status, so one combined
            // value drives both lamps of a pair.
            SetLamp(CompDen.DIG_202, IFlyMapping.Side(d.TAKEOFF_CONFIG_Light_Status, 0));
            SetLamp(CompDen.DIG_211, IFlyMapping.Side(d.TAKEOFF_CONFIG_Light_Status, 1));
            SetLamp(CompDen.DIG_203, IFlyMapping.Side(d.CABIN_ALTITUDE_Light_Status, 0));
            SetLamp(CompDen.DIG_212, IFlyMapping.Side(d.CABIN_ALTITUDE_Light_Status, 1));
            SetLamp(CompDen.DIG_204, d.STAB_OUT_TRIM_Light_Status);
            SetButton(CompDen.DIG_205, IFlyMapping.Side(d.GS_Inhibit_Switch_Status, 0));
            SetButton(CompDen.DIG_213, IFlyMapping.Side(d.GS_Inhibit_Switch_Status, 1));

            // Any flap value above 6 or slat value above 8 turns both flap lamps off rather than
            // being decoded.
            var flapSlatValid = connected && d.Flap_Left_Light_Status <= 6 && d.Flap_Right_Light_Status <= 6
                && d.Slat_Left_Light_Status <= 8 && d.Slat_Right_Light_Status <= 8;
            // The transit lamp lights if any single surface is in transit. The extended lamp needs
            // all four surfaces extended. Example: flaps 5 and 3 with slats 3 and 3 light both
            // lamps, because 5 counts as both transit and extended. Flaps 0 and 3 with slats 3 and
            // 3 light neither lamp.
            var flapTransit = flapSlatValid && (FlapTransit(d.Flap_Left_Light_Status) || FlapTransit(d.Flap_Right_Light_Status)
                || SlatTransit(d.Slat_Left_Light_Status) || SlatTransit(d.Slat_Right_Light_Status));
            var allExtended = flapSlatValid && (FlapExtended(d.Flap_Left_Light_Status) && FlapExtended(d.Flap_Right_Light_Status)
                && SlatExtended(d.Slat_Left_Light_Status) && SlatExtended(d.Slat_Right_Light_Status));
            light(CompDen.DIG_320, flapTransit);
            light(CompDen.DIG_321, allExtended);
        }

        /// <summary>
        /// Flap states 5 and 6, and slat states 7 and 8, satisfy both the transit and extended
        /// tests. States 1 and 2 count as transit only.
        /// </summary>
        private static bool FlapTransit(byte state) => state == 1 || state == 2 || state == 5 || state == 6;
        private static bool FlapExtended(byte state) => state >= 3 && state <= 6;
        private static bool SlatTransit(byte state) => state == 1 || state == 2 || state == 7 || state == 8;
        private static bool SlatExtended(byte state) => state >= 3 && state <= 8;

        /// <summary>
        /// The base constructor does the shared setup. Type is then set here, and SupportsIFly and
        /// the log messages read it.
        /// </summary>
        public MIP_Comps(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Some MIP Components";
            Type = SimDefinitions.SimModType.MIP_Comps;
        }

        /// <summary>
        /// Registers the test switch, twelve annunciator LEDs and eight normally-closed relays. The
        /// relays pair up as 112/113, 114/116, 110/111 and 109/108 in every backlight method below.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.DIG_115, CompType.SWITCH3, SwitchType.SW2);
            AddComp(CompDen.DIG_202, CompType.LED2, LedType.RED);
            AddComp(CompDen.DIG_203, CompType.LED2, LedType.RED);
            AddComp(CompDen.DIG_208, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_209, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_204, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_205, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_320, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_321, CompType.LED3, LedType.GREEN);
            AddComp(CompDen.DIG_211, CompType.LED2, LedType.RED);
            AddComp(CompDen.DIG_212, CompType.LED2, LedType.RED);
            AddComp(CompDen.DIG_210, CompType.LED3, LedType.GREEN);
            AddComp(CompDen.DIG_213, CompType.LED3, LedType.RED);
            AddComp(CompDen.DIG_109, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_108, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_110, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_111, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_112, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_113, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_114, CompType.RELE1, ReleType.NC);
            AddComp(CompDen.DIG_116, CompType.RELE1, ReleType.NC);
        }

        /// <summary>
        /// Acts only when power actually changes, so repeated bus reports neither resend lamp
        /// states nor replay fields.
        /// </summary>
        private void SetAnnunciatorPower(float newPower, List<PmdgData> snapshot)
        {
            if (newPower == Power) return;
            Power = newPower;
            var replayFields = new[]
            {
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_AIL_PRESSED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SLATS_POSITION,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_DO_NOT_ARM,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_TRIM_PRESSED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_ARMED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_GS_INHIBIT_PRESSED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FLAPS_TRANSIT,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FLAPS_EXTENDED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_EXTENDED,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_GS_INHIBIT_PRESSED_FO
            };
            // At zero power, all twelve annunciator LEDs are switched off directly, whatever the
            // simulator lamp states are.
            if (Power == 0)
            {
                SendDigOut(CompDen.DIG_202, CompType.LED2, false);
                SendDigOut(CompDen.DIG_211, CompType.LED2, false);
                SendDigOut(CompDen.DIG_203, CompType.LED2, false);
                SendDigOut(CompDen.DIG_212, CompType.LED2, false);
                SendDigOut(CompDen.DIG_208, CompType.LED2, false);
                SendDigOut(CompDen.DIG_204, CompType.LED2, false);
                SendDigOut(CompDen.DIG_209, CompType.LED2, false);
                SendDigOut(CompDen.DIG_205, CompType.LED2, false);
                SendDigOut(CompDen.DIG_320, CompType.LED2, false);
                SendDigOut(CompDen.DIG_321, CompType.LED2, false);
                SendDigOut(CompDen.DIG_210, CompType.LED2, false);
                SendDigOut(CompDen.DIG_213, CompType.LED2, false);
                return;
            }
            // When power returns, the ten fields whose cases drive these lamps are passed to
            // ReplayPmdgField together with the snapshot.
            foreach (var field in replayFields)
                ReplayPmdgField(snapshot, field);
        }

        /// <summary>
        /// Subscribes ten Zibo datarefs, each with the same argument of 25, before the base
        /// subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_bright_test, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_takeoff_config, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cabin_alt, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_spd_brk_not_arm, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_speedbrake_armed, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_stab_out_of_trim, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_below_gs, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_slats_transit, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_slats_extend, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_speedbrake_extend, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// Each listed dataref forwards its float value unchanged to SendDigOut. The
        /// below-glideslope value lights both GS inhibit lamps (205 and 213). Every dataref, known
        /// or not, is then also passed to the base. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                switch (dataref)
                {
                    case "laminar/B738/annunciator/spd_brk_not_arm":
                        SendDigOut(CompDen.DIG_208, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/speedbrake_armed":
                        SendDigOut(CompDen.DIG_209, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/stab_out_of_trim":
                        SendDigOut(CompDen.DIG_204, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/below_gs":
                        SendDigOut(CompDen.DIG_205, CompType.LED2, value);
                        SendDigOut(CompDen.DIG_213, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/slats_transit":
                        SendDigOut(CompDen.DIG_320, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/slats_extend":
                        SendDigOut(CompDen.DIG_321, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/speedbrake_extend":
                        SendDigOut(CompDen.DIG_210, CompType.LED2, value);
                        break;
                    // Take-off config and cabin altitude each light both lamps of their pair.
                    case "laminar/B738/annunciator/takeoff_config":
                        SendDigOut(CompDen.DIG_202, CompType.LED2, value);
                        SendDigOut(CompDen.DIG_211, CompType.LED2, value);
                        break;
                    case "laminar/B738/annunciator/cabin_alt":
                        SendDigOut(CompDen.DIG_203, CompType.LED2, value);
                        SendDigOut(CompDen.DIG_212, CompType.LED2, value);
                        break;
                    // Matched on purpose so that this dataref is left to the base handler alone.
                    case "laminar/B738/toggle_switch/ap_discon_test1":
                        break;
                }
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {e.Message} / {e.TargetSite}", false));
            }
        }

        /// <summary>
        /// Does nothing until an X-Plane connector exists and reports a local endpoint.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if ((moXPConnector == null) || moXPConnector?.LocalEP() == null)
                    return;

                if (oPin.ConnectedCompID == CompDen.DIG_115)
                {
                    // The value is requested on each test switch change; its return value is not
                    // used here.
                    moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/bright_test");

                    switch (oPin.ConnectedPinDen)
                    {
                        // The two pins map in opposite senses. SWITCHON3 sends "up" when its state
                        // is false and "down" when true, while SWITCHON2 sends "down" when false
                        // and "up" when true.
                        case CompPinDen.SWITCHON3_INPUT:
                            if (!oPin.State)
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_up);
                            else
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_dn);
                            break;

                        case CompPinDen.SWITCHON2_INPUT:
                            if (!oPin.State)
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_dn);
                            else
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_up);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {e.Message} / {e.TargetSite}", false));
            }
        }

        /// <summary>
        /// The base runs first. All eight backlight relays then follow the raw module power value
        /// together, with no per-knob or per-breaker logic. Unlike the other handlers, exceptions
        /// here are rethrown instead of logged.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);

                SendDigOut(CompDen.DIG_109, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_108, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_110, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_111, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_112, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_113, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_114, CompType.RELE1, value);
                SendDigOut(CompDen.DIG_116, CompType.RELE1, value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(
            PMDG_NG3_SimVar iField,
            string sVal,
            List<PmdgData> AllPmdgData = null)
        {
            // Only the exact string "1" counts as on. "0", "2", "true" or an empty string all give
            // false.
            var oVal = sVal == "0" ? false : sVal == "1" ? true : false;

            // The base receives null in place of the snapshot list, so it sees only this single
            // field.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            switch (iField)
            {
                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_CAPT_MASTER_CAUTION_LIGHT:
                    // A value that does not parse as a byte (for example "300", "-1" or "1.5")
                    // keeps the previously cached brightness.
                    if (byte.TryParse(sVal, out var captBright))
                        miCaptMainPanelBrightness = captBright;
                    // currentField is the knob itself, so ReadBacklightBrightness skips it. The
                    // value just parsed therefore wins over a possibly older snapshot entry.
                    UpdateBacklighting(iField, 0, AllPmdgData);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FO_MASTER_CAUTION_LIGHT:
                    if (byte.TryParse(sVal, out var foBright))
                        miFoMainPanelBrightness = foBright;
                    UpdateBacklighting(iField, 0, AllPmdgData);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_LEFT_OUTBD_DISPLAY_BRIGHT:
                    if (byte.TryParse(sVal, out var backgroundBright))
                        miBackgroundBrightness = backgroundBright;
                    UpdateBacklighting(iField, 0, AllPmdgData);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_RIGHT_INBD_DISPLAY_BRIGHT:
                    if (byte.TryParse(sVal, out var floodBright))
                        miAfdsFloodBrightness = floodBright;
                    UpdateBacklighting(iField, 0, AllPmdgData);
                    break;

                // The aileron field drives the same lamp pair (202/211) as the X-Plane
                // takeoff-config dataref. The slats field drives the cabin-altitude pair
                // (203/212).
                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_AIL_PRESSED:
                    SendDigOut(CompDen.DIG_202, CompType.LED2, oVal);
                    SendDigOut(CompDen.DIG_211, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SLATS_POSITION:
                    SendDigOut(CompDen.DIG_203, CompType.LED2, oVal);
                    SendDigOut(CompDen.DIG_212, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_DO_NOT_ARM:
                    SendDigOut(CompDen.DIG_208, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_TRIM_PRESSED:
                    SendDigOut(CompDen.DIG_204, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_ARMED:
                    SendDigOut(CompDen.DIG_209, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_GS_INHIBIT_PRESSED:
                    SendDigOut(CompDen.DIG_205, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FLAPS_TRANSIT:
                    SendDigOut(CompDen.DIG_320, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FLAPS_EXTENDED:
                    SendDigOut(CompDen.DIG_321, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_SPEED_BRAKE_EXTENDED:
                    SendDigOut(CompDen.DIG_210, CompType.LED2, oVal);
                    break;

                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_GS_INHIBIT_PRESSED_FO:
                    SendDigOut(CompDen.DIG_213, CompType.LED2, oVal);
                    break;

                // Matched explicitly so that this field is not logged as unmanaged.
                case PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_TRIM_RELEASED:
                    break;

                default:
                    OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type.ToString()} / Variable: {iField.ToString()} not managed", false));
                    break;
            }
        }

        /// <summary>
        /// A null pin is ignored. The base always handles the pin before the test switch logic
        /// runs.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            if (oPin == null)
                return;

            try
            {
                var oEvt = PMDGEvents.NONE;
                uint uiNewPos = 0;
                base.ManageSimCardDigInputFS2020(oPin);

                // The switch has three positions but only two input pins. The position is derived
                // from both pins, so the other pin's state comes from the maintained input
                // snapshot.
                if (oPin.ConnectedCompID == CompDen.DIG_115)
                {
                    oEvt = PMDGEvents.EVT_OVHD_OVERHEAD_ANN_LIGHTS_TEST_SWITCH;
                    var maintainedInputs = GetMaintainedInputSnapshot();
                    var dim = Array.Find(maintainedInputs,
                        p => p.ConnectedCompID == CompDen.DIG_115 && p.ConnectedPinDen == CompPinDen.SWITCHON3_INPUT);
                    var brt = Array.Find(maintainedInputs,
                        p => p.ConnectedCompID == CompDen.DIG_115 && p.ConnectedPinDen == CompPinDen.SWITCHON2_INPUT);
                    // The pin that triggered this call replaces its snapshot entry, so its new
                    // state is what gets evaluated. Any other pin of DIG_115 raises no event.
                    if (oPin.ConnectedPinDen == CompPinDen.SWITCHON3_INPUT)
                        dim = oPin;
                    else if (oPin.ConnectedPinDen == CompPinDen.SWITCHON2_INPUT)
                        brt = oPin;
                    else
                        return;
                    // A pin counts as pressed when its state is false; a pin missing from the
                    // snapshot counts as not pressed.
                    var dimDown = dim != null && !dim.State;
                    var brtDown = brt != null && !brt.State;
                    // Both pins pressed at once is inconsistent, so no event is sent.
                    if (dimDown && brtDown)
                        return;
                    // With neither pin pressed, the middle position is sent only if both pins are
                    // known. Example: DIM released and BRT absent from the snapshot sends nothing.
                    if (!dimDown && !brtDown && (dim == null || brt == null))
                        return;
                    // DIM pressed gives 0, BRT pressed gives 2, and both released gives 1.
                    uiNewPos = (uint)(dimDown ? 0 : brtDown ? 2 : 1);
                }

                // For components other than DIG_115, oEvt keeps its initial value and only the
                // base handling applies.
                if (oEvt > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(oEvt, uiNewPos));
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {e.Message} / {e.TargetSite}", false));
            }
        }

        /// <summary>
        /// Refreshes the cached knobs from the snapshot, then reads the three brightness breakers.
        /// The captain breaker drives the captain and flood relay pairs. The FO breaker drives its
        /// own pair. The background pair is on when either the captain or the AFDS flood breaker is
        /// powered.
        /// </summary>
        private void UpdateBacklighting(
            PMDG_NG3_SimVar currentField,
            float currentValue,
            List<PmdgData> snapshot)
        {
            ReadBacklightBrightness(snapshot, currentField,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_CAPT_MASTER_CAUTION_LIGHT, ref miCaptMainPanelBrightness);
            ReadBacklightBrightness(snapshot, currentField,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_FO_MASTER_CAUTION_LIGHT, ref miFoMainPanelBrightness);
            ReadBacklightBrightness(snapshot, currentField,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_LEFT_OUTBD_DISPLAY_BRIGHT, ref miBackgroundBrightness);
            ReadBacklightBrightness(snapshot, currentField,
                PMDG_NG3_SimVar.OVERHEAD_ANNUNCIATORS_RIGHT_INBD_DISPLAY_BRIGHT, ref miAfdsFloodBrightness);

            var captMainBus = IsPmdgBusPowered(currentField, currentValue, snapshot,
                PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_CAPT_ANNUN_BRIGHTNESS_CONTROL);
            var foMainBus = IsPmdgBusPowered(currentField, currentValue, snapshot,
                PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_FO_ANNUN_BRIGHTNESS_CONTROL);
            var afdsFloodBus = IsPmdgBusPowered(currentField, currentValue, snapshot,
                PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_AFDS_FLOOD_BRIGHTNESS_CONTROL);
            var captMain = captMainBus;
            var foMain = foMainBus;
            var background = captMainBus || afdsFloodBus;
            var flood = captMainBus;
            SendDigOutIndependentPower(CompDen.DIG_112, CompType.RELE1, captMain);
            SendDigOutIndependentPower(CompDen.DIG_113, CompType.RELE1, captMain);
            SendDigOutIndependentPower(CompDen.DIG_114, CompType.RELE1, foMain);
            SendDigOutIndependentPower(CompDen.DIG_116, CompType.RELE1, foMain);
            SendDigOutIndependentPower(CompDen.DIG_110, CompType.RELE1, background);
            SendDigOutIndependentPower(CompDen.DIG_111, CompType.RELE1, background);
            SendDigOutIndependentPower(CompDen.DIG_109, CompType.RELE1, flood);
            SendDigOutIndependentPower(CompDen.DIG_108, CompType.RELE1, flood);

            // The knob is clamped to 150 and scaled to 0..255 with rounding. For example, 75 gives
            // (19125+75)/150 = 128, while 150 or any larger value gives 255. A breaker without
            // power gives 0.
            if (GetSimCardMB()?.SupportsBacklightPwm(1) ?? false)
                GetSimCardMB().SetBacklightBrightness(captMainBus
                    ? (byte)((Math.Min(150, (int)miCaptMainPanelBrightness) * 255 + 75) / 150)
                    : (byte)0,
                    1);
            if (GetSimCardMB()?.SupportsBacklightPwm(2) ?? false)
                GetSimCardMB().SetBacklightBrightness(foMainBus
                    ? (byte)((Math.Min(150, (int)miFoMainPanelBrightness) * 255 + 75) / 150)
                    : (byte)0,
                    2);
        }

        /// <summary>
        /// Leaves the value alone when the field being processed is this knob, because the caller
        /// already holds its newer value. A null snapshot, a missing entry or an unparsable value
        /// also leaves the cached byte unchanged.
        /// </summary>
        private static void ReadBacklightBrightness(
            List<PmdgData> snapshot,
            PMDG_NG3_SimVar currentField,
            PMDG_NG3_SimVar knob,
            ref byte brightness)
        {
            if (currentField == knob)
                return;

            // Find returns the first matching entry; null items in the list are skipped.
            var field = snapshot?.Find(item => item != null && item.miField == knob);
            if (field != null && byte.TryParse(field.msVal, out var value))
                brightness = value;
        }

        /// <summary>
        /// The snapshot is stored in AllPmdgDataList before the checks. The two checks are
        /// independent, so one field could feed both the annunciator power and the backlighting.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public override void SetModPowerSC(
            PMDG_NG3_SimVar miField,
            float value,
            List<PmdgData> oListVars2 = null)
        {
            try
            {
                AllPmdgDataList = oListVars2;
                if (IsPmdgPowerField(miField,
                    PMDG_NG3_SimVar.ELEC_BUS_AC_2_POWERED,
                    PMDG_NG3_SimVar.ELEC_BUS_DC_1_POWERED,
                    PMDG_NG3_SimVar.ELEC_BUS_DC_FLIGHT_INSTRUMENTS_1_POWERED))
                {
                    // Annunciator power becomes 1 when IsAnyPmdgBusPowered reports one of the AC
                    // 2, DC 1 or DC flight-instrument buses as on, and 0 otherwise.
                    // SetAnnunciatorPower ignores a value equal to the current power.
                    var newPower = IsAnyPmdgBusPowered(miField, value, oListVars2,
                        PMDG_NG3_SimVar.ELEC_BUS_AC_2_POWERED,
                        PMDG_NG3_SimVar.ELEC_BUS_DC_1_POWERED,
                        PMDG_NG3_SimVar.ELEC_BUS_DC_FLIGHT_INSTRUMENTS_1_POWERED)
                        ? 1f : 0f;
                    SetAnnunciatorPower(newPower, oListVars2);
                }
                if (IsPmdgPowerField(miField,
                    PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_CAPT_ANNUN_BRIGHTNESS_CONTROL,
                    PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_FO_ANNUN_BRIGHTNESS_CONTROL,
                    PMDG_NG3_SimVar.ELEC_CB_OVERHEAD_AFDS_FLOOD_BRIGHTNESS_CONTROL))
                {
                    // The breaker's own value is passed as currentValue, so the changed breaker is
                    // judged by this new value together with the snapshot.
                    UpdateBacklighting(miField, value, oListVars2);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: SetModPowerSC: {e.Message} / {e.TargetSite}", false));
            }
        }
    }
}
