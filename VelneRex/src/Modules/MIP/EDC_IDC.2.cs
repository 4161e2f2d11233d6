/*
 * Binds one hardware panel module to two simulator back ends: X-Plane datarefs and commands on one
 * side, FS2020 variables and OnPmdgEvt events on the other. AddComps declares the panel's
 * encoders, pushbuttons, rotaries, toggle switch and two lamps. SubscribeXP requests the datarefs
 * that ReceiveDataFromXplaneServer then mirrors onto the rotaries and lamps. Hardware pin changes
 * arrive through ManageSimCardDigInputXP or ManageSimCardDigInputFS2020 and are turned into
 * commands or events. The three rotary position fields are shared state between the two X-Plane
 * paths: incoming datarefs overwrite them, and outgoing rotary moves are passed them by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;
using SimDefinitions;
using SimCards;
using GartevoComponents;
using VelneRex.Events;
using SimDefinitions.Events;

namespace VelneRex.Modules.MIP
{
    public class EDC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last rotary positions reported by X-Plane for the autobrake, N1 set source and speed
        /// reference selectors. Each is overwritten on every matching dataref and passed by
        /// reference to SendXP_RotPos3, so that helper works from the simulator's latest value. All
        /// three start at 0 until the first dataref arrives.
        /// </summary>
        private float autoBrk_RotPrevPos;
        private float n1Set_RotPrevPos;
        private float spdRef_RotPrevPos;

        /// <summary>
        /// Passes all wiring to the base, then sets the Denomination and Type; Type is what the
        /// exception log messages below print.
        /// </summary>
        public EDC_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "EDC";
            Type = SimModType.SC_EDC;

            autoBrk_RotPrevPos = 0;
            n1Set_RotPrevPos = 0;
            spdRef_RotPrevPos = 0;
        }

        public override void AddComps()
        {
            EncoderType iencType;

            // Version is matched by substring, so any text containing V1, V2 or V3 gets EncO
            // encoders; "V12", for example, contains "V1". Every other version gets EncA1B2, and
            // both encoders share the chosen type.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3"))
                iencType = EncoderType.EncO;
            else
                iencType = EncoderType.EncA1B2;

            AddComp(CompDen.AUTOSPEED_ENCODER, CompType.SC_ENCODER, iencType);
            AddComp(CompDen.TAKEOFF_ENCODER, CompType.SC_ENCODER, iencType);
            AddComp(CompDen.AUTOSPEED_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.MFD_ENG_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.CHRONO2_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.MFD_SYS_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.AUTOSPEED_SW, CompType.SC_ROTARY, RotaryType.ON_7P_ROTARY);
            AddComp(CompDen.TAKEOFF_SW, CompType.SC_ROTARY, RotaryType.ON_7P_ROTARY);
            AddComp(CompDen.AUTOBRAKE_SW, CompType.SC_ROTARY, RotaryType.ON_6P_ROTARY);
            AddComp(CompDen.LA_T4_SW, CompType.SC_TOGGLESW, SwitchType.TRS_NC_NA_2POS);
            AddComp(CompDen.LED_AUTOBRAKE_DISARM, CompType.SC_ANNUNCIATOR, LedType.VE);
            AddComp(CompDen.LED_ANTI_SKID, CompType.SC_ANNUNCIATOR, LedType.VE);
        }

        public override void SubscribeXP()
        {
            // Subscribes to the five datarefs handled in ReceiveDataFromXplaneServer, all with the
            // same second argument 25, before the base adds its own subscriptions.
            SubscribeXP(ZiboDataRefs.B738_autobrake_autobrake_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_n1_set_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_spd_ref, 25);
            SubscribeXP(ZiboDataRefs.B738_autobrake_autobrake_disarm, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_anti_skid_inop, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, updates are dropped entirely, including the base
                // handling.
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_autobrake_autobrake_pos:
                            // The position is stored before syncing so a later hardware move on
                            // AUTOBRAKE_SW starts from it. The up/down command pair here is in the
                            // same order as in ManageSimCardDigInputXP.
                            autoBrk_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.AUTOBRAKE_SW, value, ZiboCommands.B738_knob_autobrake_up, ZiboCommands.B738_knob_autobrake_dn);
                            break;
                        // For both selectors the right command is passed before the left, matching
                        // the order used for them in ManageSimCardDigInputXP.
                        case ZiboDataRefs.B738_toggle_switch_n1_set_source:
                            n1Set_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.TAKEOFF_SW, value, ZiboCommands.B738_toggle_switch_n1_set_source_right, ZiboCommands.B738_toggle_switch_n1_set_source_left);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_spd_ref:
                            spdRef_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.AUTOSPEED_SW, value,ZiboCommands.B738_toggle_switch_spd_ref_right, ZiboCommands.B738_toggle_switch_spd_ref_left);
                            break;
                        case ZiboDataRefs.B738_autobrake_autobrake_disarm:
                            // The raw dataref float is handed to SendDigOut for the lamp, whereas
                            // the FS2020 path passes a bool.
                            SendDigOut(CompDen.LED_AUTOBRAKE_DISARM, CompType.SC_LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_anti_skid_inop:
                            SendDigOut(CompDen.LED_ANTI_SKID, CompType.SC_LED, value);
                            break;
                    }
                    // The base handler runs after this switch for every dataref, matched or not.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the handlers are logged with the module Type, the message and
                // the failing method, and are not rethrown.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type.ToString(), e.Message, e.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // A pin change is forwarded only when there is a connector, the module is enabled
                // and LocalEP returns non-null. Otherwise it is ignored without logging.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.AUTOSPEED_PUSHBUTTON:
                            case CompDen.CHRONO2_PUSHBUTTON:
                            case CompDen.CHRONO_PUSHBUTTON:
                            case CompDen.LED_AUTOBRAKE_DISARM:
                            case CompDen.LED_ANTI_SKID:
                                break;
                            case CompDen.MFD_ENG_PUSHBUTTON:
                                // The MFD buttons send a single command only when State is false;
                                // a true State is ignored.
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_LDU_control_push_button_MFD_ENG);
                                break;
                            case CompDen.MFD_SYS_PUSHBUTTON:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_LDU_control_push_button_MFD_SYS);
                                break;
                            case CompDen.LA_T4_SW:
                                // Each side of the toggle switch has its own pin: OUT_2 drives the
                                // out command and OUT_3 the in command. A false State begins the
                                // command and a true State ends it, so the simulator sees it held
                                // for as long as that pin stays false.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.OUT_2:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(ZiboCommands.B738_LA_T4_switch_out);
                                        else
                                            moXPConnector?.EndCommand(ZiboCommands.B738_LA_T4_switch_out);
                                        break;
                                    case CompPinDen.OUT_3:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(ZiboCommands.B738_LA_T4_switch_in);
                                        else
                                            moXPConnector?.EndCommand(ZiboCommands.B738_LA_T4_switch_in);
                                        break;
                                }
                                break;
                            case CompDen.AUTOBRAKE_SW:
                                // The last X-Plane position is passed by reference, so
                                // SendXP_RotPos3 works on the same field the dataref handler
                                // writes.
                                SendXP_RotPos3(oPin, ref autoBrk_RotPrevPos, ZiboCommands.B738_knob_autobrake_up, ZiboCommands.B738_knob_autobrake_dn);
                                break;
                            case CompDen.TAKEOFF_ENCODER:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_knob_EICAS_TO_FLEX_T0_left, ZiboCommands.B738_knob_EICAS_TO_FLEX_T0_right);
                                break;
                            case CompDen.AUTOSPEED_ENCODER:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_toggle_switch_spd_ref_adjust_left, ZiboCommands.B738_toggle_switch_spd_ref_adjust_right);
                                break;
                            case CompDen.TAKEOFF_SW:
                                SendXP_RotPos3(oPin, ref n1Set_RotPrevPos, ZiboCommands.B738_toggle_switch_n1_set_source_right, ZiboCommands.B738_toggle_switch_n1_set_source_left);
                                break;
                            case CompDen.AUTOSPEED_SW:
                                SendXP_RotPos3(oPin, ref spdRef_RotPrevPos, ZiboCommands.B738_toggle_switch_spd_ref_right, ZiboCommands.B738_toggle_switch_spd_ref_left);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type.ToString(), e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// sVal counts as a lamp state only when it is exactly "0" or "1"; any other text leaves
        /// bOn false. The base handler runs first, without AllPmdgData.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bOn = false;
            uint uiPinNo = 0;
            // uiRotPos starts at 7 (0b111), the same code both tables below give for an unmatched
            // pin.
            uint uiRotPos = 7;
            Component oComp = null;

            if (sVal == "0") bOn = false;
            else if (sVal == "1") bOn = true;

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // For the two selectors the code sent comes from the hardware rotary's active pin, not
            // from sVal. Each update of those fields therefore pushes the panel's physical
            // position back to the simulator.
            switch (iField)
            {
                case SimDefinitions.PMDG_NG3_SimVar.B738_EDC_N1_SpdMach:
                    oComp = FindComponent(CompDen.TAKEOFF_SW, CompType.SC_ROTARY);
                    // With no active pin, uiPinNo stays 0 and the default gives 0b111. Pins 1 to 4
                    // send descending codes: pin 1 sends 3 and pin 4 sends 0.
                    if (oComp.FindPinON() != null) uiPinNo = oComp.FindPinON().PinNo;
                    switch (uiPinNo)
                    {
                        case 1:
                            uiRotPos = 0b011;
                            break;
                        case 2:
                            uiRotPos = 0b010;
                            break;
                        case 3:
                            uiRotPos = 0b001;
                            break;
                        case 4:
                            uiRotPos = 0b000;
                            break;
                        default:
                            uiRotPos = 0b111;
                            break;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.SetEDCN1SpdMachRotarySw, uiRotPos));
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_EDC_Speed_Ref:
                    oComp = FindComponent(CompDen.AUTOSPEED_SW, CompType.SC_ROTARY);
                    if (oComp.FindPinON() != null) uiPinNo = oComp.FindPinON().PinNo;
                    // Seven positions here: pin 1 sends 0, and pins 2 to 7 send 6 down to 1.
                    switch (uiPinNo)
                    {
                        case 1:
                            uiRotPos = 0b000;
                            break;
                        case 2:
                            uiRotPos = 0b110;
                            break;
                        case 3:
                            uiRotPos = 0b101;
                            break;
                        case 4:
                            uiRotPos = 0b100;
                            break;
                        case 5:
                            uiRotPos = 0b011;
                            break;
                        case 6:
                            uiRotPos = 0b010;
                            break;
                        case 7:
                            uiRotPos = 0b001;
                            break;
                        default:
                            uiRotPos = 0b111;
                            break;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.SetEDCSpeedRefRotarySw, uiRotPos));
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_EDC_TO:
                    // The autobrake rotary and the T4 switch are synced through base helpers that
                    // take sVal directly, unlike the two selectors above.
                    SyncroSC_RotPos(CompDen.AUTOBRAKE_SW, sVal, PMDGEvents.SetEDCAutobrakeRotarySw);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_LA_T4_Switch:
                    SyncroSC_ToggleSW_3P(CompDen.LA_T4_SW, sVal, PMDGEvents.SetT4SwitchPos, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_EDC_Autobrake_Fail:
                    SendDigOut(CompDen.LED_ANTI_SKID, CompType.SC_LED, bOn);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_EDC_Autobrake_Disarm:
                    SendDigOut(CompDen.LED_AUTOBRAKE_DISARM, CompType.SC_LED, bOn);
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        /// <summary>
        /// Turns a hardware pin change into at most one event at the end, chosen in the switch with
        /// attPar as its value. The base handler runs first. The encoders send their own events
        /// through SendSC_EncoderEvt and leave iEvt unset.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = PMDGEvents.PMDG_NG3_None;
            uint attPar = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.AUTOSPEED_PUSHBUTTON:
                    break;
                case CompDen.CHRONO2_PUSHBUTTON:
                    break;
                case CompDen.LA_T4_SW:
                    iEvt = PMDGEvents.SetT4SwitchPos;
                    // The T4 event is chosen on both edges, with the value worked out from the pin
                    // by SetValSC_ToggleSW_3P.
                    attPar = SetValSC_ToggleSW_3P(oPin, 1);
                    break;
                case CompDen.TAKEOFF_SW:
                    // The selectors act only on a false State. Each IOPinNo maps to the codes of
                    // the PinNo table in ReceivePmdgDataFromFS2020Server; for example, IOPinNo 52
                    // sends 0b011. An unlisted IOPinNo still sends the event with attPar left at
                    // 0.
                    if (!oPin.State)
                    {
                        iEvt = PMDGEvents.SetEDCN1SpdMachRotarySw;
                        switch (oPin.IOPinNo)
                        {
                            case 55: attPar = 0b001; break;
                            case 53: attPar = 0b010; break;
                            case 56: attPar = 0b000; break;
                            case 52: attPar = 0b011; break;
                        }
                    }
                    break;
                case CompDen.AUTOSPEED_SW:
                    if (!oPin.State)
                    {
                        iEvt = PMDGEvents.SetEDCSpeedRefRotarySw;
                        // IOPinNo 36 sends 0, and the six pins from 37 to 45 send 6 down to 1.
                        switch (oPin.IOPinNo)
                        {
                            case 36:
                                attPar = 0b000;
                                break;
                            case 37:
                                attPar = 0b110;
                                break;
                            case 39:
                                attPar = 0b101;
                                break;
                            case 40:
                                attPar = 0b100;
                                break;
                            case 42:
                                attPar = 0b011;
                                break;
                            case 43:
                                attPar = 0b010;
                                break;
                            case 45:
                                attPar = 0b001;
                                break;
                        }
                    }
                    break;
                case CompDen.CHRONO_PUSHBUTTON:
                    break;
                case CompDen.AUTOBRAKE_SW:
                    if (!oPin.State)
                    {
                        iEvt = PMDGEvents.SetEDCAutobrakeRotarySw;
                        // The autobrake code is the pin number minus 57, so IOPinNo 59 sends 2.
                        attPar = oPin.IOPinNo - 57;
                    }
                    break;
                case CompDen.TAKEOFF_ENCODER:
                    SendSC_EncoderEvt(oPin, PMDGEvents.SetEDCTOEncoderPos, true);
                    break;
                case CompDen.AUTOSPEED_ENCODER:
                    SendSC_EncoderEvt(oPin, PMDGEvents.SetEdcAutospdEncoderPos, true);
                    break;
                case CompDen.MFD_ENG_PUSHBUTTON:
                    // attPar is set to 1 on both edges, but the event is chosen only when State is
                    // false, so a true State sends nothing.
                    if (!oPin.State) iEvt = PMDGEvents.PMDG_NG3_MFD_RIGHT_Calls_ENG;
                    attPar = 1;
                    break;
                case CompDen.MFD_SYS_PUSHBUTTON:
                    if (!oPin.State) iEvt = PMDGEvents.PMDG_NG3_MFD_RIGHT_Calls_SYS;
                    attPar = 1;
                    break;
                case CompDen.LED_ANTI_SKID:
                    break;
            }

            // An event is sent only when its numeric value is above zero. Every case that does not
            // assign iEvt keeps PMDG_NG3_None.
            if ((uint)iEvt > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, attPar));
        }
    }
}
