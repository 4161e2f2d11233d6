/*
 * Connects the central panel's buttons, switches, rotary, lamps and relay to the simulator, over
 * an X-Plane link and an FS2020 link. On the X-Plane side, SubscribeXP registers the datarefs.
 * ReceiveDataFromXplaneServer turns each update into lamp outputs or switch resyncs, and
 * ManageSimCardDigInputXP turns pin changes into commands. On the FS2020 side,
 * ReceivePmdgDataFromFS2020Server and ManageSimCardDigInputFS2020 do the same with simulator
 * variables and events. The guarded emergency-lights switch can only be resynced with its guard
 * once both its cover and switch values are known, so four fields carry state between calls. The
 * constructor and UnSubscribeXP reset those fields to the same starting values.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using VelneRex;
using VelneRex.Events;
using XPGartevoConnector;
using TCPClientServer.Events;
using System.Windows.Forms;

namespace VelneRex.Modules.FWD_Over
{
    public class CP_IDC : SimMod_IDC
    {
        public CP_IDC(
                CylaRix oCylaRix,
                Aircraft iSimMod,
                IdcModCfg oIdcMod,
                string sRef,
                SimMod_SCEth oFatherEthMod,
                XPlaneConnector oXPConnector = null
            ) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Central Panel";
            Type = SimModType.FWDOVER_CLPNL;
            // Starting state: -1 marks the cover and the switch as not yet reported by the
            // simulator, and mbCover true means the first cover update has not arrived yet;
            // UnSubscribeXP restores exactly these values.
            rWiper_RotPrevPos = 0;
            emerCover = -1;
            emerSW = -1;
            mbCover = true;
        }

        public override void AddComps()
        {
            // The two test pushbuttons are handled on both pin states by the input handlers,
            // starting a command or event on one state and ending it on the other.
            AddComp(CompDen.CP_BTN_SMOKETEST, CompType.PUSHBUTTON, PushbuttonType.AS_SW);
            AddComp(CompDen.CP_BTN_EMER_TEST, CompType.PUSHBUTTON, PushbuttonType.AS_SW);
            AddComp(CompDen.CP_SW_EQ_SUPPLY, CompType.SWITCH, SwitchType.AS_MS_2P);
            AddComp(CompDen.CP_SW_EQ_EXHAUST, CompType.SWITCH, SwitchType.AS_MS_2P);
            AddComp(CompDen.CP_SW_EMER, CompType.SWITCH, SwitchType.AS_MS_3P);
            AddComp(CompDen.CP_SW_NOSMK, CompType.SWITCH, SwitchType.AS_MS_3P);
            AddComp(CompDen.CP_SW_SEATBELT, CompType.SWITCH, SwitchType.AS_MS_3P);
            // The two pots are registered but produce nothing on either path: the FS2020 handler
            // lists them with no event and the X-Plane handler does not match them.
            AddComp(CompDen.CP_POT_CABIN_TEMP, CompType.POT, PotType.PRESSURIZED_1);
            AddComp(CompDen.CP_POT_CAB_VENT, CompType.POT, PotType.PRESSURIZED_1);
            AddComp(CompDen.CP_ROT_WIPER, CompType.ROT, RotaryType.POINTED_1);
            AddComp(CompDen.CP_LED_SMOKE, CompType.LIGHT, LedType.GENERIC_5V);
            AddComp(CompDen.CP_LED_EMER, CompType.LIGHT, LedType.GENERIC_5V);
            AddComp(CompDen.CP_LED_EMER_MAST, CompType.LIGHT, LedType.GENERIC_5V);
            AddComp(CompDen.CP_LED_EMER_RIGHT, CompType.LIGHT, LedType.GENERIC_5V);
            AddComp(CompDen.CP_LED_NOSMK, CompType.LIGHT, LedType.GENERIC_3V_CLR);
            // Relay driven only by SetModPowerSC, from the cabin altitude horn field.
            AddComp(CompDen.CP_REL_NOSMK, CompType.RELE, ReleType.BLINK);
        }

        public override void SubscribeXP()
        {
            // Every dataref here is subscribed with the same argument 25, and the base class
            // subscriptions are added after the module's own.
            SubscribeXP(ZiboDataRefs.B738_annunciator_emer_exit, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_smoke, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_cabin_temp_flt_alt, 25);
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
                // Updates that arrive while the module is disabled are dropped entirely, including
                // the base class handling at the end.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_button_switch_cover_position9:
                            // The cover reading is normalised: any positive value becomes 1, while
                            // zero or below is kept as received, so emerCover leaves -1 once a
                            // non-negative reading arrives.
                            if (value > 0)
                            {
                                emerCover = 1;
                            }
                            else
                            {
                                emerCover = value;
                            }
                            // Guarded resync for the case where the switch value arrived before
                            // the first cover update. For example, switch 1 arrives first (plain
                            // sync, emerSW = 1), then cover 0 arrives: emerSW is above -1 and
                            // mbCover is still true, so this runs once with the stored switch
                            // value and the raw cover reading.
                            if (emerSW > -1 && mbCover)
                            {   // Desviación por NO cover Fixture
                                SyncroHW_Switch3P_WithXplane(CompDen.CP_SW_EMER, emerSW, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, false, 2, value, ZiboCommands.B738_button_switch_cover09);
                            }
                            // Cleared after the first cover update, so later cover changes only
                            // update emerCover and never trigger a resync from this case.
                            mbCover = false;
                            break;
                        case ZiboDataRefs.B738_annunciator_emer_exit:
                            SendDigOut(CompDen.CP_LED_EMER_RIGHT, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_smoke:
                            SendDigOut(CompDen.CP_LED_SMOKE, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_switches_cabin_temp_flt_alt:
                            // One dataref drives two lamps with the same value.
                            SendDigOut(CompDen.CP_LED_EMER, CompType.LED, value);
                            SendDigOut(CompDen.CP_LED_EMER_MAST, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_eq_cool_supply:
                            // Two-position switches are resynced using a single toggle command for
                            // both directions.
                            SyncroHW_Switch2P_WithXplane(CompDen.CP_SW_EQ_SUPPLY, value, ZiboCommands.B738_toggle_switch_eq_cool_supply, true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_eq_cool_exhaust:
                            SyncroHW_Switch2P_WithXplane(CompDen.CP_SW_EQ_EXHAUST, value, ZiboCommands.B738_toggle_switch_eq_cool_exhaust, true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_no_smoking_pos:
                            // Three-position switches are resynced using separate up and down
                            // commands.
                            SyncroHW_Switch3P_WithXplane(CompDen.CP_SW_NOSMK, value, ZiboCommands.B738_toggle_switch_no_smoking_up, ZiboCommands.B738_toggle_switch_no_smoking_dn);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_seatbelt_sign_pos:
                            SyncroHW_Switch3P_WithXplane(CompDen.CP_SW_SEATBELT, value, ZiboCommands.B738_toggle_switch_seatbelt_sign_up, ZiboCommands.B738_toggle_switch_seatbelt_sign_dn);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_emer_exit_lights:
                            // Guarded resync for the opposite order. For example, cover 1 arrives
                            // first (emerCover = 1, mbCover cleared, no resync), then switch 2
                            // arrives: emerCover is above -1 and emerSW is still -1, so this
                            // branch runs once. Later switch updates take the plain branch because
                            // emerSW is no longer -1.
                            if (emerCover > -1 && emerSW == -1)
                            {   // Desviación por NO cover Fixture
                                SyncroHW_Switch3P_WithXplane(CompDen.CP_SW_EMER, value, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, false, 2, emerCover, ZiboCommands.B738_button_switch_cover09);
                            }
                            else
                            {
                                SyncroHW_Switch3P_WithXplane(CompDen.CP_SW_EMER, value, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn);
                            }
                            // Recorded after the sync, so that both emergency checks can tell the
                            // first switch update apart from later ones.
                            emerSW = value;
                            break;
                        case ZiboDataRefs.B738_switches_right_wiper_pos:
                            // Stored before the resync, so the next wiper pin change in
                            // ManageSimCardDigInputXP compares against the simulator's latest
                            // position.
                            rWiper_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.CP_ROT_WIPER, value, ZiboCommands.B738_knob_right_wiper_up, ZiboCommands.B738_knob_right_wiper_dn, true);
                            break;
                    }
                    // The base class receives every dataref, whether or not it was handled above,
                    // after the module-specific work is done.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module type and are not rethrown to the caller.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Pin changes are ignored unless a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.CP_BTN_SMOKETEST:
                                // A pin State of false begins the command and true ends it, so the
                                // simulator command stays held for as long as the pin stays false.
                                if (!oPin.State)
                                {
                                    moXPConnector?.BeginCommand(60f);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(60f);
                                }
                                break;
                            case CompDen.CP_BTN_EMER_TEST:
                                if (!oPin.State)
                                {
                                    moXPConnector?.BeginCommand(61f);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(61f);
                                }
                                break;
                            case CompDen.CP_SW_EQ_SUPPLY:
                                // Each pin change sends the same toggle command, whichever
                                // position the switch moved to.
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eq_cool_supply);
                                break;
                            case CompDen.CP_SW_EQ_EXHAUST:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eq_cool_exhaust);
                                break;
                            case CompDen.CP_SW_NOSMK:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_no_smoking_up, ZiboCommands.B738_toggle_switch_no_smoking_dn);
                                break;
                            case CompDen.CP_SW_SEATBELT:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_seatbelt_sign_up, ZiboCommands.B738_toggle_switch_seatbelt_sign_dn);
                                break;
                            case CompDen.CP_SW_EMER:
                                // Unlike the other three-position switches, the emergency switch
                                // also passes the last cover value and the cover command to the
                                // helper.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_emer_exit_lights_up, ZiboCommands.B738_toggle_switch_emer_exit_lights_dn, emerCover, ZiboCommands.B738_button_switch_cover09);
                                break;
                            case CompDen.CP_ROT_WIPER:
                                // The previous wiper position is passed by reference, so the
                                // helper can read it and update it for the next pin change.
                                SendXP_RotPos3(oPin, ref rWiper_RotPrevPos, ZiboCommands.B738_knob_right_wiper_up, ZiboCommands.B738_knob_right_wiper_dn);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // All power handling belongs to the base class; the catch rethrows the original
                // exception unchanged.
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Desuscribe todos los datarefs de este módulo
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Resetting the emergency tracking to its constructor values means the one-time
            // guarded resync runs again on the first pair of cover and switch updates after the
            // next subscription.
            rWiper_RotPrevPos = 0;
            emerCover = -1;
            emerSW = -1;
            mbCover = true;
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only "0" and "1" are parsed; any other text leaves tbVal false.
            bool tbVal = false;
            if (sVal == "0")
            {
                tbVal = false;
            }
            else
            {
                if (sVal == "1")
                {
                    tbVal = true;
                }
            }
            // The base handler runs first for every field, before the module picks its own case.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.EQUIP_ANNUNCIATOR_COOL_SUPPLY_PRESSED:
                    // Annunciator updates resync the two-position cooling switches; sVal is not
                    // used here, and the helper gets the switch, its toggle event and fixed
                    // arguments.
                    SyncroSC_ToggleSW_2P(CompDen.CP_SW_EQ_SUPPLY, PMDGEvents.EVT_OH_AIR_COND_COOL_SUPPLY_SWITCH, false, 1u);
                    break;
                case PMDG_NG3_SimVar.EQUIP_ANNUNCIATOR_COOL_EXHAUST_PRESSED:
                    SyncroSC_ToggleSW_2P(CompDen.CP_SW_EQ_EXHAUST, PMDGEvents.EVT_OH_AIR_COND_COOL_EXHAUST_SWITCH, false, 1u);
                    break;
                case PMDG_NG3_SimVar.SWITCH_NOSMOKING:
                    SyncroSC_ToggleSW_3P(CompDen.CP_SW_NOSMK, sVal, PMDGEvents.EVT_OH_WARNING_NO_SMOKING_SWITCH_SET, 2, false);
                    break;
                case PMDG_NG3_SimVar.SWITCH_FASTEN_SEAT_BELT:
                    SyncroSC_ToggleSW_3P(CompDen.CP_SW_SEATBELT, sVal, PMDGEvents.EVT_OH_FASTEN_BELT_SWITCH_SET, 2, false);
                    break;
                case PMDG_NG3_SimVar.SWITCH_EMER_EXIT_LIGHT:
                    // The guarded switch is resynced with separate arm and on events instead of a
                    // single value.
                    SyncroSC_ToggleSW_WithGuard3P(CompDen.CP_SW_EMER, PMDGEvents.EVT_OH_WARNING_EMER_LIGHTS_ARM_SET, PMDGEvents.EVT_OH_WARNING_EMER_LIGHTS_ON_SET, 2);
                    break;
                case PMDG_NG3_SimVar.SWITCH_WIPER_RIGHT_DIAL_POSITION:
                    SyncroSC_RotPos(CompDen.CP_ROT_WIPER, sVal, PMDGEvents.EVT_OH_RIGHT_WIPER_DIAL_SET, false, false);
                    break;

                case PMDG_NG3_SimVar.LIGHTS_EMERGENCY_EXIT_LIGHT_VALUE:
                    // Lamp outputs use tbVal, so any value other than "0" or "1" turns the lamp
                    // off.
                    SendDigOut(CompDen.CP_LED_EMER, CompType.LED, tbVal);
                    break;
                case PMDG_NG3_SimVar.LIGHTS_NO_SMOKING_LEFT_VALUE:
                    SendDigOut(CompDen.CP_LED_NOSMK, CompType.LED, tbVal);
                    break;
                case PMDG_NG3_SimVar.LIGHTS_EMERGENCY_LIGHTS_ON_VALUE:
                    SendDigOut(CompDen.CP_LED_EMER_RIGHT, CompType.LED, tbVal);
                    break;
                case PMDG_NG3_SimVar.LIGHTS_EMERGENCY_LIGHTS_ARMED_VALUE:
                    SendDigOut(CompDen.CP_LED_EMER_MAST, CompType.LED, tbVal);
                    break;
                // These light fields are accepted silently; any other unlisted field is logged as
                // not managed, with one log line per update.
                case PMDG_NG3_SimVar.LIGHTS_NO_SMOKING_LEFT:
                    break;
                case PMDG_NG3_SimVar.LIGHTS_FASTEN_SEAT_BELT_VALUE:
                    break;
                case PMDG_NG3_SimVar.LIGHTS_FASTEN_SEAT_BELT:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents tdEvt = PMDGEvents.NONE;
            uint tuVal = 0;

            // The base handler sees every pin change before the module picks its event.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.CP_BTN_SMOKETEST:
                    tdEvt = PMDGEvents.EVT_OH_SMOKE_LAV_BTN;
                    // State false maps to 1 and true to 0. For example, pressing the smoke test
                    // button raises its event with 1, and releasing it raises the same event with
                    // 0.
                    if (!oPin.State)
                    {
                        tuVal = 1;
                    }
                    else
                    {
                        tuVal = 0;
                    }
                    break;
                case CompDen.CP_BTN_EMER_TEST:
                    tdEvt = PMDGEvents.EVT_OH_EMER_EXIT_LIGHTS_BTN;
                    if (!oPin.State)
                    {
                        tuVal = 1;
                    }
                    else
                    {
                        tuVal = 0;
                    }
                    break;
                case CompDen.CP_SW_EQ_SUPPLY:
                    tdEvt = PMDGEvents.EVT_OH_AIR_COND_COOL_SUPPLY_SWITCH;
                    // The two-position switches send their toggle event with 1 or 0 in the same
                    // way as the buttons, on every pin change.
                    if (!oPin.State)
                    {
                        tuVal = 1;
                    }
                    else
                    {
                        tuVal = 0;
                    }
                    break;
                case CompDen.CP_SW_EQ_EXHAUST:
                    tdEvt = PMDGEvents.EVT_OH_AIR_COND_COOL_EXHAUST_SWITCH;
                    if (!oPin.State)
                    {
                        tuVal = 1;
                    }
                    else
                    {
                        tuVal = 0;
                    }
                    break;
                case CompDen.CP_SW_NOSMK:
                    tdEvt = PMDGEvents.EVT_OH_WARNING_NO_SMOKING_SWITCH_SET;
                    // The three-position value comes from SetValSC_ToggleSW_3P, with 2 as its
                    // argument.
                    tuVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.CP_SW_SEATBELT:
                    tdEvt = PMDGEvents.EVT_OH_FASTEN_BELT_SWITCH_SET;
                    tuVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.CP_SW_EMER:
                    // The guarded switch sends its own events through the helper and leaves tdEvt
                    // as NONE, so nothing more is raised at the end.
                    SendSCEvent_ToggleSW_WithGuard_3P(oPin, 2, PMDGEvents.EVT_OH_WARNING_EMER_LIGHTS_ARM_SET, PMDGEvents.EVT_OH_WARNING_EMER_LIGHTS_ON_SET);
                    break;
                case CompDen.CP_ROT_WIPER:
                    // Only a pin going to State false selects a wiper position; a pin going to
                    // true sends nothing. The position is IOPinNo minus 35, so for example pin 37
                    // gives 2.
                    if (!oPin.State)
                    {
                        tdEvt = PMDGEvents.EVT_OH_RIGHT_WIPER_DIAL_SET;
                        tuVal = oPin.IOPinNo - 35;
                    }
                    break;
                case CompDen.CP_POT_CABIN_TEMP:
                    // No necesita evento
                    break;
                case CompDen.CP_POT_CAB_VENT:
                    // No necesita evento
                    break;
            }
            // tdEvt starts as NONE, and an event is raised only when a case has set it to a value
            // above zero.
            if (tdEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(tdEvt, tuVal));
            }
        }

        /// <summary>
        /// Apaga/enciende el modulo
        /// </summary>
        /// <param name="value">0 / 1 </param>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                // Only the cabin altitude horn field powers this module; every other field is
                // ignored.
                if (miField == PMDG_NG3_SimVar.EQU_CABIN_ALTITUDE_HORN_ON)
                {
                    base.SetModPowerSC(miField, value);

                    // The no-smoking relay follows the same value that was given to the base power
                    // call.
                    SendDigOut(CompDen.CP_REL_NOSMK, CompType.RELE, value);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region Vars
        /// <summary>
        /// Last known wiper position. It is written from the simulator's dataref and passed by
        /// reference to SendXP_RotPos3 on each wiper pin change.
        /// </summary>
        private float rWiper_RotPrevPos;
        /// <summary>
        /// -1 until the first cover update; after that, 1 for any positive reading and otherwise
        /// the reading itself.
        /// </summary>
        private float emerCover;
        /// <summary>
        /// -1 until the first emergency switch update, then the last value the simulator reported.
        /// </summary>
        private float emerSW;
        /// <summary>
        /// True until the first cover update after construction or UnSubscribeXP; it gates the
        /// one-time guarded resync in the cover case.
        /// </summary>
        private bool mbCover;
        #endregion
    }
}
