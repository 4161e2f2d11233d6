/*
 * Connects the forward overhead central panel's hardware (pushbuttons, toggle switches, a wiper
 * selector, two brightness pots and LEDs) to three simulator back ends. Hardware inputs become
 * X-Plane commands, FS2020 event arguments or IFly panel commands; simulator data flows back as
 * LED outputs and as re-synchronisation of physical switch positions. The X-Plane path shares
 * mutable state between the dataref handler and the digital-input handler: the last wiper
 * position, and the emergency-exit cover and switch values. UnSubscribeXP resets that state to its
 * constructor values. Analog pot handling keeps its own per-pot history under a lock, so repeated
 * or jittery readings are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class CP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Top of the hardware pot's raw range; readings are clamped to 0..1023 before scaling.
        /// </summary>
        private const int MaxHardwarePotValue = 1023;
        /// <summary>
        /// Top of the brightness value sent with FS2020 events; a full-scale pot maps to exactly
        /// this value.
        /// </summary>
        private const uint MaxPmdgBrightnessValue = 150;
        /// <summary>
        /// Minimum raw change, in pot counts, that an unforced analog reading must show before it
        /// is sent again.
        /// </summary>
        private const int AnalogHysteresis = 4;
        /// <summary>
        /// Last wiper position reported by X-Plane; SendXP_RotPos3 receives it by ref when the
        /// hardware selector moves.
        /// </summary>
        private float rWiper_RotPrevPos;
        /// <summary>
        /// Emergency-exit guard cover state from X-Plane, with -1 meaning no update has arrived
        /// yet; any positive dataref value is stored as 1.
        /// </summary>
        private float emerCover;
        /// <summary>
        /// Last emergency-exit switch position from X-Plane, with -1 meaning no update has arrived
        /// yet.
        /// </summary>
        private float emerSW;
        /// <summary>
        /// Stays true until the first cover update has been handled, so the cover-aware switch sync
        /// in the cover case runs at most once per subscription.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last parsed CDU_0_BACKLIGHT value; the circuit-breaker LED lights only when this exceeds
        /// 0.5.
        /// </summary>
        private float mfCircuitBreakerKnob;

        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for guard pins (up or down) of a three-position switch whose position
        /// is negative, so this panel tells the base class to ignore those selector events.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            if (pin.ConnectedCompType != CompType.Switch_3P)
            {
                return false;
            }

            return (pin.ConnectedPinDen == CompPinDen.GuardSW_Up ||
                    pin.ConnectedPinDen == CompPinDen.GuardSW_Dn) &&
                position < 0;
        }

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(
            SimCards.BoardPin pin,
            int direction,
            int position)
        {
            // Unpacks the pin into plain values so the static mapper can be called without a live
            // BoardPin.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Pure lookup from one hardware event to an IFly command, or null when nothing matches,
        /// including any location other than FWD_OVER. The position-based switches accept only 0..2
        /// and invert it, so position 0 sends 2, 1 sends 1 and 2 sends 0.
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
            if (location != ModLoc.FWD_OVER)
            {
                return null;
            }

            if (id == CompDen.SW_EQUIP_SUPPLY && type == CompType.Switch_3P &&
                pin == CompPinDen.Switch_3P_Comm)
            {
                // A false common-pin state sends 1 and a true state sends 0; the exhaust switch
                // below follows the same rule.
                return IFlyMapping.Command("AIRSYSTEM_COOLING_SUPPLY_SET", state ? 0 : 1, true);
            }

            if (id == CompDen.SW_EQUIP_EXHAUST && type == CompType.Switch_3P &&
                pin == CompPinDen.Switch_3P_Comm)
            {
                return IFlyMapping.Command("AIRSYSTEM_COOLING_EXHAUST_SET", state ? 0 : 1, true);
            }

            if (id == CompDen.SW_EMERG_EXIT_LIGHT && type == CompType.Switch_3P &&
                (pin == CompPinDen.GuardSW_Up || pin == CompPinDen.GuardSW_Dn) &&
                position >= 0 && position <= 2)
            {
                return IFlyMapping.Command("GENERAL_EMER_LIGHT_SET", 2 - position, true);
            }

            if (id == CompDen.SW_NO_SMOKING && type == CompType.Switch_3P &&
                (pin == CompPinDen.GuardSW_Up || pin == CompPinDen.GuardSW_Dn) &&
                position >= 0 && position <= 2)
            {
                return IFlyMapping.Command("GENERAL_NO_SMOKING_SET", 2 - position, true);
            }

            if (id == CompDen.SW_SEATBELT && type == CompType.Switch_3P &&
                (pin == CompPinDen.GuardSW_Up || pin == CompPinDen.GuardSW_Dn) &&
                position >= 0 && position <= 2)
            {
                return IFlyMapping.Command("GENERAL_FASTEN_BELTS_SET", 2 - position, true);
            }

            // The wiper reacts only on the false pin state and takes its position from the pin
            // tag; a tag of "2" sends 2, while a non-numeric tag or one outside 0..3 yields null.
            if (id == CompDen.RSW_WIPER && type == CompType.RotarySelectorSwitch &&
                !state)
            {
                int selected;
                return int.TryParse(tag, out selected) && selected >= 0 &&
                    selected <= 3
                    ? IFlyMapping.Command("ANTIICE_RIGHT_WINDSHIELD_WIPER_SET",
                        selected, true)
                    : null;
            }

            // Both call buttons send a command only on the false pin state; the true state falls
            // through to the final null.
            if (id == CompDen.PUSHBUTTON_F_ATT && type == CompType.Pushbutton &&
                pin == CompPinDen.Switch_3P_Comm && !state)
            {
                return IFlyMapping.Command("COMMUNICATION_ATTENDANT_CALL", 0d, false);
            }

            if (id == CompDen.PUSHBUTTON_GROUND_CALL &&
                type == CompType.Pushbutton &&
                pin == CompPinDen.Switch_3P_Comm && !state)
            {
                return IFlyMapping.Command("COMMUNICATION_GROUND_CALL", 0d, false);
            }

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, SetExternalLight);
        }

        /// <summary>
        /// Drives the five LEDs through the supplied callback, so it can be tested without
        /// hardware. A null snapshot sets every LED off, because each value is ANDed with active.
        /// </summary>
        public static void ApplyIFlyData(
            ModLoc location,
            IFlyData? snapshot,
            Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_OVER)
            {
                return;
            }

            bool active = snapshot.HasValue;
            // With no snapshot this yields a default struct; its fields are read but never reach
            // the LEDs, since active is false.
            var data = snapshot.GetValueOrDefault();
            light(CompDen.LED_SMOKE,
                active && IFlyMapping.Lamp(data.EQUIP_SMOKE_Light_Status));
            light(CompDen.LED_EQUIP_COOL_SUPPLY_OFF,
                active && IFlyMapping.Lamp(data.Equip_Cooling_OFF_Light_1_Status));
            light(CompDen.LED_EQUIP_COOL_EXHAUST_OFF,
                active && IFlyMapping.Lamp(data.Equip_Cooling_OFF_Light_2_Status));
            light(CompDen.LED_EMERG_EXIT_LIGHT,
                active && IFlyMapping.Lamp(data.NOT_ARMED_Light_Status));
            light(CompDen.LED_PASSENGER_OXYGEN_ON,
                active && IFlyMapping.Lamp(0));
        }

        /// <summary>
        /// Lock object guarding the two per-pot history dictionaries, which
        /// ProcessAnalogInputFS2020 reads and writes together.
        /// </summary>
        private readonly object moAnalogSync = new object();
        /// <summary>
        /// Last raw (clamped) value accepted for each pot, used for the hysteresis test.
        /// </summary>
        private readonly Dictionary<Pot, int> moLastAnalogRawValues =
            new Dictionary<Pot, int>();
        /// <summary>
        /// Last scaled brightness value sent for each pot, used to suppress duplicate events.
        /// </summary>
        private readonly Dictionary<Pot, uint> moLastAnalogPmdgValues =
            new Dictionary<Pot, uint>();

        public CP_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Central Panel";
            Type = SimModType.CP_IDC;
            rWiper_RotPrevPos = 0;
            // -1 in emerCover and emerSW marks both as not yet received from X-Plane; the cover
            // and switch cases test for it.
            emerCover = -1;
            emerSW = -1;
            mbCover = true;
            mfCircuitBreakerKnob = 0;
        }

        public override void AddComps()
        {
            AddComp(CompDen.PUSHBUTTON_F_ATT, CompType.Pushbutton, PushbuttonType.MomentaryPushbutton);
            AddComp(CompDen.PUSHBUTTON_GROUND_CALL, CompType.Pushbutton, PushbuttonType.MomentaryPushbutton);
            AddComp(CompDen.SW_EQUIP_SUPPLY, CompType.Switch_3P, SwitchType.Switch_OnOn);
            AddComp(CompDen.SW_EQUIP_EXHAUST, CompType.Switch_3P, SwitchType.Switch_OnOn);
            AddComp(CompDen.SW_EMERG_EXIT_LIGHT, CompType.Switch_3P, SwitchType.Switch_3P);
            AddComp(CompDen.SW_NO_SMOKING, CompType.Switch_3P, SwitchType.Switch_3P);
            AddComp(CompDen.SW_SEATBELT, CompType.Switch_3P, SwitchType.Switch_3P);
            AddComp(CompDen.POT_BRIGHT_EMER, CompType.Pot_Var_Lin, PotType.Linear_260Deg_40KOhms_UnitVol);
            AddComp(CompDen.POT_BRIGHT_CIRCUIT_BREAKERS, CompType.Pot_Var_Lin, PotType.Linear_260Deg_40KOhms_UnitVol);
            AddComp(CompDen.RSW_WIPER, CompType.RotarySelectorSwitch, RotaryType.Selector_5Pos);
            AddComp(CompDen.LED_SMOKE, CompType.LED_Panel, LedType.RedLed5mm);
            AddComp(CompDen.LED_EQUIP_COOL_SUPPLY_OFF, CompType.LED_Panel, LedType.RedLed5mm);
            AddComp(CompDen.LED_EQUIP_COOL_EXHAUST_OFF, CompType.LED_Panel, LedType.RedLed5mm);
            AddComp(CompDen.LED_EMERG_EXIT_LIGHT, CompType.LED_Panel, LedType.RedLed5mm);
            AddComp(CompDen.LED_PASSENGER_OXYGEN_ON, CompType.LED_Panel, LedType.GreenLed5mm);
            AddComp(CompDen.LED_CIRCUIT_BREAKERS, CompType.LED_HDW_PPL_C, ReleType.Rele_5V);
        }

        /// <summary>
        /// Registers each annunciator and switch dataref this panel handles, all with the same
        /// second argument, then lets the base class add its own subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_emer_exit, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_smoke, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_equip_exhaust_off, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_equip_supply_off, 25);

            SubscribeXP(ZiboDataRefs.B738_switches_right_wiper_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_right_wiper_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_seatbelt_sign_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_no_smoking_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_emer_exit_lights, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_eq_cool_supply, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_eq_cool_exhaust, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position9, 25);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Updates are ignored while the module is disabled, including the base class's
                // handling, which is called inside this block.
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        // The cover and switch datarefs can arrive in either order, and only the
                        // second arrival runs the cover-aware sync. If the switch came first
                        // (emerSW > -1), the first cover update syncs using the raw cover value;
                        // otherwise the switch case performs it later using emerCover.
                        case "laminar/B738/button_switch/cover_position[9]":
                            if (value > 0)
                                emerCover = 1;
                            else
                                emerCover = value;
                            if (emerSW > -1 && mbCover)
                                SyncroHW_Switch3P_WithXplane(CompDen.SW_EMERG_EXIT_LIGHT, emerSW, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, false, iCase: 2, iCoverVal: value, oXplaneCmdCover: ZiboCommands.B738_button_switch_cover09);
                            // Cleared on every cover update, so later cover changes only refresh
                            // emerCover and no longer resync the switch.
                            mbCover = false;
                            break;

                        case "laminar/B738/annunciator/emer_exit":
                            SendDigOut(CompDen.LED_EMERG_EXIT_LIGHT, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/smoke":
                            SendDigOut(CompDen.LED_SMOKE, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/equip_supply_off":
                            // Any positive annunciator value is collapsed to 1 before it reaches
                            // the LED; the exhaust case below does the same.
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.LED_EQUIP_COOL_SUPPLY_OFF, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/equip_exhaust_off":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.LED_EQUIP_COOL_EXHAUST_OFF, CompType.LED, value);
                            break;

                        case "laminar/B738/toggle_switch/eq_cool_supply":
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_EQUIP_SUPPLY, value, ZiboCommands.B738_toggle_switch_eq_cool_supply, true);
                            break;

                        case "laminar/B738/toggle_switch/eq_cool_exhaust":
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_EQUIP_EXHAUST, value, ZiboCommands.B738_toggle_switch_eq_cool_exhaust, true);
                            break;

                        case "laminar/B738/toggle_switch/no_smoking_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.SW_NO_SMOKING, value, ZiboCommands.B738_toggle_switch_no_smoking_up, ZiboCommands.B738_toggle_switch_no_smoking_dn, iCase: 2);
                            break;

                        case "laminar/B738/toggle_switch/seatbelt_sign_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.SW_SEATBELT, value, ZiboCommands.B738_toggle_switch_seatbelt_sign_up, ZiboCommands.B738_toggle_switch_seatbelt_sign_dn, iCase: 2);
                            break;

                        case "laminar/B738/toggle_switch/emer_exit_lights":
                            // Uses the cover-aware sync only when the cover state is already known
                            // and this is the first switch update; every later update syncs
                            // without cover handling.
                            if (emerCover > -1 && emerSW == -1)
                                SyncroHW_Switch3P_WithXplane(CompDen.SW_EMERG_EXIT_LIGHT, value, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, iCase: 2, iCoverVal: emerCover, oXplaneCmdCover: ZiboCommands.B738_button_switch_cover09);
                            else
                                SyncroHW_Switch3P_WithXplane(CompDen.SW_EMERG_EXIT_LIGHT, value, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, iCase: 2);
                            emerSW = value;
                            break;

                        case "laminar/B738/switches/right_wiper_pos":
                            // Stored before syncing so the digital-input handler has the
                            // simulator's current position as its starting point.
                            rWiper_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.RSW_WIPER, value, ZiboCommands.B738_knob_right_wiper_up, ZiboCommands.B738_knob_right_wiper_dn, true);
                            break;
                    }

                    // Runs for every dataref, handled here or not, so the base class sees all
                    // updates.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Commands are sent only when a connector exists, the module is enabled and the
                // connector reports a local endpoint; otherwise the input is dropped silently.
                if (moXPConnector != null)
                {
                    if (Enabled == true)
                    {
                        if (moXPConnector?.LocalEP() != null)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.PUSHBUTTON_F_ATT:
                                    // A false pin state begins the command and a true state ends
                                    // it, so the simulator command stays held for as long as the
                                    // pin stays false.
                                    if (oPin.State == false)
                                        moXPConnector?.BeginCommand(60);
                                    else
                                        moXPConnector?.EndCommand(60);
                                    break;
                                case CompDen.PUSHBUTTON_GROUND_CALL:
                                    if (oPin.State == false)
                                        moXPConnector?.BeginCommand(61);
                                    else
                                        moXPConnector?.EndCommand(61);
                                    break;
                                case CompDen.SW_EQUIP_SUPPLY:
                                    // The equipment-cooling switches send one toggle command on
                                    // every pin change, whatever the new state is, and rely on the
                                    // dataref sync to correct any mismatch.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eq_cool_supply);
                                    break;
                                case CompDen.SW_EQUIP_EXHAUST:
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eq_cool_exhaust);
                                    break;
                                case CompDen.SW_NO_SMOKING:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_no_smoking_up, ZiboCommands.B738_toggle_switch_no_smoking_dn);
                                    break;
                                case CompDen.SW_SEATBELT:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_seatbelt_sign_up, ZiboCommands.B738_toggle_switch_seatbelt_sign_dn);
                                    break;
                                case CompDen.SW_EMERG_EXIT_LIGHT:
                                    // Passes the cached cover state so the helper can take the
                                    // guard cover into account along with the switch.
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, emerCover, ZiboCommands.B738_button_switch_cover09);
                                    break;
                                case CompDen.RSW_WIPER:
                                    // rWiper_RotPrevPos is passed by ref, so the helper can read
                                    // and update the stored wiper position.
                                    SendXP_RotPos3(oPin, ref rWiper_RotPrevPos, ZiboCommands.B738_knob_right_wiper_up, ZiboCommands.B738_knob_right_wiper_dn);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Base unsubscription runs first; then the shared X-Plane state goes back to its
        /// constructor values, so the cover/switch ordering logic starts fresh on the next
        /// subscription.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

            rWiper_RotPrevPos = 0;
            emerCover = -1;
            emerSW = -1;
            mbCover = true;
        }

        public override void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar iField, string sVal, List<SimDefinitions.PmdgData> AllPmdgData = null)
        {
            try
            {
                // Only the exact strings "0" and "1" set the flag; any other value, such as "2" or
                // "0.5", leaves it false, so the LED cases below switch their LEDs off.
                bool InVar = false;
                if (sVal == "0")
                    InVar = false;
                else if (sVal == "1")
                    InVar = true;

                // The base class gets the field and value but null in place of the full data list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case SimDefinitions.PMDG_NG3_SimVar.CDU_0_BACKLIGHT:
                        // Tries the invariant culture first, then the current one; if both fail,
                        // the previous knob value is kept and the backlight is still re-evaluated.
                        if (float.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ||
                            float.TryParse(sVal, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                        {
                            mfCircuitBreakerKnob = value;
                        }

                        // Re-evaluates the circuit-breaker LED whenever the knob value arrives,
                        // which combines it with bus power from the snapshot.
                        UpdateCircuitBreakerBacklight(iField, mfCircuitBreakerKnob, AllPmdgData);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.AIR_EQUIP_COOLING_TOGGLE:
                        SyncroSC_ToggleSW_2P(CompDen.SW_EQUIP_SUPPLY, PMDGEvents.EVT_OH_AIR_COND_EQUIP_COOLING_TOGGLE, false);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.AIR_EQUIP_COOLING_EXIT_TOGGLE:
                        SyncroSC_ToggleSW_2P(CompDen.SW_EQUIP_EXHAUST, PMDGEvents.EVT_OH_AIR_COND_EQUIP_COOLING_EXIT_TOGGLE, false);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.CABIN_NO_SMOKING_SWITCH:
                        SyncroSC_ToggleSW_3P(CompDen.SW_NO_SMOKING, sVal, PMDGEvents.EVT_OH_CABIN_NO_SMOKING_SWITCH, iCase: 2, bByTag: false);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.CABIN_SEATBELTS_SWITCH:
                        SyncroSC_ToggleSW_3P(CompDen.SW_SEATBELT, sVal, PMDGEvents.EVT_OH_CABIN_SEATBELTS_SIGN_SWITCH, iCase: 2, bByTag: false);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.CABIN_EMER_EXIT_LIGHTS_SWITCH:
                        SyncroSC_ToggleSW_WithGuard3P(CompDen.SW_EMERG_EXIT_LIGHT, PMDGEvents.EVT_OH_CABIN_EMER_EXIT_LIGHTS_SWITCH_ON, PMDGEvents.EVT_OH_CABIN_EMER_EXIT_LIGHTS_SWITCH_ARM, iCase: 2);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.AIR_WINDOW_HEAT_RIGHT_SIDE_TOGGLE_RACK:
                        SyncroSC_RotPos(CompDen.RSW_WIPER, sVal, iEvt: PMDGEvents.EVT_OH_AIR_WINDOW_HEAT_RACK);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.eqpCoolOvrd:
                        SendDigOut(CompDen.LED_EQUIP_COOL_SUPPLY_OFF, CompType.LED, InVar);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.eqpCoolExhaustOvrd:
                        SendDigOut(CompDen.LED_EQUIP_COOL_EXHAUST_OFF, CompType.LED, InVar);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.CABIN_EMER_EXIT_AVAIL_LIGHTS:
                        SendDigOut(CompDen.LED_EMERG_EXIT_LIGHT, CompType.LED, InVar);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.O2Available:
                        SendDigOut(CompDen.LED_PASSENGER_OXYGEN_ON, CompType.LED, InVar);
                        break;
                    // These fields are accepted without action, so they are not logged as
                    // unmanaged.
                    case SimDefinitions.PMDG_NG3_SimVar.CDU_9_BACKLIGHT:
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.POT_BRIGHTNESS_EMER_EXIT:
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.POT_BRIGHTNESS_CIRCUIT_BREAKERS:
                        break;
                    // smokeAvailable shares the default branch and is logged as not managed.
                    case SimDefinitions.PMDG_NG3_SimVar.smokeAvailable:
                    default:
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            try
            {
                SimDefinitions.PMDGEvents EvtPMDG = SimDefinitions.PMDGEvents.NONE;
                uint val = 0;

                // Returns before the base call, so a null pin never reaches the base class.
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                // The base class sees every pin before this panel picks its own event; the
                // emergency-exit case below sends its event directly.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.PUSHBUTTON_F_ATT:
                        // Only the false pin state sends value 1; the true state leaves EvtPMDG
                        // unchanged, so no release event follows.
                        if (oPin.State == false)
                        {
                            EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_CABIN_CALL_ATTENANT;
                            val = 1;
                        }
                        break;
                    case CompDen.PUSHBUTTON_GROUND_CALL:
                        if (oPin.State == false)
                        {
                            EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_COMMUNICATIONS_GROUND;
                            val = 1;
                        }
                        break;
                    case CompDen.SW_EQUIP_SUPPLY:
                        EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_AIR_COND_EQUIP_COOLING_TOGGLE;
                        // A false pin state sends 1 and a true state sends 0, giving an absolute
                        // position rather than a bare toggle.
                        if (oPin.State == false)
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                        break;
                    case CompDen.SW_EQUIP_EXHAUST:
                        EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_AIR_COND_EQUIP_COOLING_EXIT_TOGGLE;
                        if (oPin.State == false)
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                        break;
                    case CompDen.SW_NO_SMOKING:
                        EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_CABIN_NO_SMOKING_SWITCH;
                        // The helper turns the three-position pin into an event value; the 2
                        // matches the iCase used when syncing these switches from simulator data.
                        val = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                    case CompDen.SW_SEATBELT:
                        EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_CABIN_SEATBELTS_SIGN_SWITCH;
                        val = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                    case CompDen.SW_EMERG_EXIT_LIGHT:
                        // The guarded switch sends its own ON or ARM event inside the helper, so
                        // EvtPMDG stays unset and the shared send below is skipped.
                        SendSCEvent_ToggleSW_WithGuard_3P(oPin, 2, SimDefinitions.PMDGEvents.EVT_OH_CABIN_EMER_EXIT_LIGHTS_SWITCH_ON, SimDefinitions.PMDGEvents.EVT_OH_CABIN_EMER_EXIT_LIGHTS_SWITCH_ARM);
                        break;
                    case CompDen.RSW_WIPER:
                        // Raises the wiper event only on the false pin state and when the helper
                        // returns a tagged position into val.
                        if (!oPin.State &&
                            TryGetTaggedRotaryPosition(oPin, 0, 3, 0, out val))
                        {
                            EvtPMDG = SimDefinitions.PMDGEvents.EVT_OH_AIR_WINDOW_HEAT_RACK;
                        }
                        break;
                }

                // Raises an event only when a case set EvtPMDG to a positive value.
                if (EvtPMDG > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(EvtPMDG, val));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Normal input path: unchanged or jittery readings are filtered out.
        /// </summary>
        public override void ManageSimCardAnalogInputFS2020(SimDefinitions.Pot iPot, int iPotVal)
        {
            ProcessAnalogInputFS2020(iPot, iPotVal, false);
        }

        /// <summary>
        /// Forced path that bypasses both filters to push the current pot value, while still
        /// recording it as the new baseline.
        /// </summary>
        public void SynchronizeAnalogInputFS2020(SimDefinitions.Pot iPot, int iPotVal)
        {
            ProcessAnalogInputFS2020(iPot, iPotVal, true);
        }

        private void ProcessAnalogInputFS2020(
            SimDefinitions.Pot iPot,
            int iPotVal,
            bool force)
        {
            if (!Enabled)
            {
                return;
            }

            PMDGEvents pmdgEvent;
            // Only the two brightness pots produce events; any other pot is ignored before
            // clamping.
            if (!TryGetBrightnessEvent(iPot, out pmdgEvent))
            {
                return;
            }

            int clamped = iPotVal;
            if (clamped < 0)
            {
                clamped = 0;
            }

            if (clamped > MaxHardwarePotValue)
            {
                clamped = MaxHardwarePotValue;
            }

            // Integer scaling that truncates; for example 512 gives 512*150/1023 = 75, 1023 gives
            // 150 and 0 gives 0.
            uint pmdgValue =
                (uint)(clamped * MaxPmdgBrightnessValue / MaxHardwarePotValue);

            lock (moAnalogSync)
            {
                int previousRawValue;
                uint previousPmdgValue;
                bool hasRaw =
                    moLastAnalogRawValues.TryGetValue(iPot, out previousRawValue);
                bool hasPmdg =
                    moLastAnalogPmdgValues.TryGetValue(iPot, out previousPmdgValue);

                // An unforced reading must change the scaled value and also move the raw value by
                // at least 4 counts. For example, after a raw 500 (scaled 73), 503 gives 73 and is
                // dropped, while 507 gives 74 with a change of 7 and is sent.
                if (!force && hasPmdg &&
                    previousPmdgValue == pmdgValue)
                {
                    return;
                }

                if (!force && hasRaw &&
                    Math.Abs(clamped - previousRawValue) <
                        AnalogHysteresis)
                {
                    return;
                }

                // History is updated only when a value will be sent, so the next comparison is
                // against the last value actually sent.
                moLastAnalogRawValues[iPot] = clamped;
                moLastAnalogPmdgValues[iPot] = pmdgValue;
            }

            // Raised outside the lock, so event handlers never run while the history is locked.
            OnPmdgEvt(this, new PmdgEvtArgs(pmdgEvent, pmdgValue));
        }

        /// <summary>
        /// Maps each brightness pot to its FS2020 brightness event; any other pot returns false
        /// with NONE as the event.
        /// </summary>
        private static bool TryGetBrightnessEvent(
            SimDefinitions.Pot iPot,
            out SimDefinitions.PMDGEvents pmdgEvent)
        {
            switch (iPot)
            {
                case SimDefinitions.Pot.POT_BRIGHT_EMER:
                    pmdgEvent =
                        SimDefinitions.PMDGEvents.EVT_OH_CABIN_EMER_EXIT_LIGHTS_BRIGHT;
                    return true;
                case SimDefinitions.Pot.POT_BRIGHT_CIRCUIT_BREAKERS:
                    pmdgEvent =
                        SimDefinitions.PMDGEvents.EVT_OH_CIRCUIT_BREAKERS_BRIGHT;
                    return true;
                default:
                    pmdgEvent = SimDefinitions.PMDGEvents.NONE;
                    return false;
            }
        }

        /// <summary>
        /// The circuit-breaker LED is on only when the bus check reports power and the stored knob
        /// value is above 0.5. The currentValue argument goes only to the power check, while the
        /// knob test always uses the field.
        /// </summary>
        private void UpdateCircuitBreakerBacklight(
            SimDefinitions.PMDG_NG3_SimVar currentField,
            float currentValue,
            List<SimDefinitions.PmdgData> snapshot)
        {
            bool powerPresent = IsPmdgBusPowered(
                currentField,
                currentValue,
                snapshot,
                SimDefinitions.PMDG_NG3_SimVar.CDU_LEFT_INBD_PWR);

            // Uses the independent-power output, so this LED follows the bus check passed here
            // rather than the module's own power state.
            SendDigOutIndependentPower(
                CompDen.LED_CIRCUIT_BREAKERS,
                CompType.LED_HDW_PPL_C,
                powerPresent && mfCircuitBreakerKnob > 0.5f);
        }

        public override void SetModPowerSC(SimDefinitions.PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                // Module power is derived from the three CDU display-unit variables, with false
                // passed as the fourth argument.
                ApplyPmdgModulePower(
                    miField,
                    value,
                    oListVars2,
                    false,
                    SimDefinitions.PMDG_NG3_SimVar.CDU_LEFT_DISPLAY_UNIT,
                    SimDefinitions.PMDG_NG3_SimVar.CDU_RIGHT_DISPLAY_UNIT,
                    SimDefinitions.PMDG_NG3_SimVar.CDU_CENTER_DISPLAY_UNIT);

                // Refreshes the circuit-breaker LED when the bus it depends on changes, so it
                // follows power changes as well as knob changes.
                if (miField == SimDefinitions.PMDG_NG3_SimVar.CDU_LEFT_INBD_PWR)
                {
                    UpdateCircuitBreakerBacklight(
                        miField,
                        value,
                        oListVars2);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: SetModPowerSC: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
    }
}
