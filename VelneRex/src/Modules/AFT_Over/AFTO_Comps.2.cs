/*
 * Links a group of aft overhead hardware parts (a two-position service interphone switch and four
 * LEDs) to two simulator feeds. For X-Plane, incoming dataref values drive the LEDs or resync the
 * switch, and a switch flip becomes a toggle command, but only while the connector has a local
 * endpoint. For the PMDG feed, "0" and "1" strings become off and on for the same outputs, and the
 * switch pin state becomes a PMDG event. Every handler also hands the data to the base class, the
 * PMDG data handler before its own routing and the X-Plane data handler after it.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{

    public class AFTO_Comps :
        SimMod_IDC
    {

        public AFTO_Comps(
           CylaRix oCylaRix,
           SimDefinitions.Aircraft iSimMod,
           Sismotizator.HID.IdcModCfg oIdcMod,
           string sRef,
           SimMod_SCEth oFatherEthMod,
           XPlaneConnector oXPConnector = null
           ) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {

            this.Denomination = "Some AFT Overhead Components";
            this.Type = SimModType.AFT_COMPS;
        }

        /// <summary>
        /// Registers the five parts under their CompDen IDs; the handlers below address outputs and
        /// match input pins by these same IDs.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.AFTOVRHD_SERVICEINTERPHONE_SW, CompType.SWITCH, SwitchType.TOGGLE_2P);
            AddComp(CompDen.AFTOVRHD_ELECPANEL_ANNUNLED, CompType.IDC_LED, LedType.AMBER);
            AddComp(CompDen.AFTOVRHD_1H30_ELECPANEL_NGEARSAFELED, CompType.IDC_LED, LedType.GREEN);
            AddComp(CompDen.AFTOVRHD_1H00_ELECPANEL_LGEARSAFELED, CompType.IDC_LED, LedType.GREEN);
            AddComp(CompDen.AFTOVRHD_12H45_ELECPANEL_RGEARSAFELED, CompType.IDC_LED, LedType.GREEN);
        }

        public override void SubscribeXP()
        {
            // The four datarefs requested here are the ones the handler below matches by path; the
            // base subscriptions are added last.
            SubscribeXP(ZiboDataRefs.B738_annunciator_left_gear_safe, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_right_gear_safe, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_nose_gear_safe, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_service_interphone, 25);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {

            try
            {
                switch (dataref)
                {
                    case "laminar/B738/annunciator/left_gear_safe":
                        // Any positive value is turned into 1 so the LED gets a plain on state,
                        // e.g. 0.6 becomes 1; zero or negative values pass through unchanged.
                        if (value > 0)
                        {
                            value = 1;
                        }
                        SendDigOut(CompDen.AFTOVRHD_1H00_ELECPANEL_LGEARSAFELED, CompType.LED, value);
                        break;
                    case "laminar/B738/annunciator/right_gear_safe":
                        if (value > 0)
                        {
                            value = 1;
                        }
                        SendDigOut(CompDen.AFTOVRHD_12H45_ELECPANEL_RGEARSAFELED, CompType.LED, value);
                        break;
                    case "laminar/B738/annunciator/nose_gear_safe":
                        if (value > 0)
                        {
                            value = 1;
                        }
                        SendDigOut(CompDen.AFTOVRHD_1H30_ELECPANEL_NGEARSAFELED, CompType.LED, value);
                        break;
                    // Unlike the gear cases, this value goes to the LED without clamping.
                    case ZiboDataRefs.B738_flt_command_chronoleft_stop_bool:
                        SendDigOut(CompDen.AFTOVRHD_ELECPANEL_ANNUNLED, CompType.LED, value);
                        break;
                    case "laminar/B738/toggle_switch/service_interphone":
                        SyncroHW_Switch2P_WithXplane(CompDen.AFTOVRHD_SERVICEINTERPHONE_SW, value, ZiboCommands.B738_toggle_switch_service_interphone, true);
                        break;
                    default:
                        break;
                }


                // Runs for every dataref, matched or not, and receives the value after any
                // clamping above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // Exceptions are logged with message, target site and stack trace and are not
                // rethrown, so one bad update does not stop later ones.
                var _msg = string.Format("Exception AFTO_Comps: ReceiveDataFromXplaneServer: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace);
                OnLogMessage(this, new FsLogEventArgs(_msg, true));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {

            try
            {

                // Without a connector or local endpoint the pin change is dropped and nothing is
                // queued.
                if ((moXPConnector != null) && (moXPConnector?.LocalEP() != null))
                {


                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.AFTOVRHD_SERVICEINTERPHONE_SW:
                            // The pin state is not read; a flip in either direction sends the same
                            // toggle command.
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_service_interphone);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {

                var _msg = string.Format("Exception AFTO_Comps: ManageSimCardDigInputXP: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace);
                OnLogMessage(this, new FsLogEventArgs(_msg, true));
            }
        }

        /// <summary>
        /// Only delegates to the base class; the catch rethrows with the original stack intact.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(
            PMDG_NG3_SimVar iField,
            string sVal,
            List<PmdgData> AllPmdgData = null)
        {

            // Any string other than "0" or "1" leaves this false, so such a value turns the
            // matching LED off.
            bool bSwitchOn = false;

            if (sVal == "0")
            {
                bSwitchOn = false;
            }
            else if (sVal == "1")
            {
                bSwitchOn = true;
            }

            // The base handler runs before the routing below and is not given AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);


            switch (iField)
            {
                case PMDG_NG3_SimVar.COMM_ServiceInterphoneSw:
                    // Unlike the LED cases, this call does not use sVal or bSwitchOn.
                    SyncroSC_ToggleSW_2P(CompDen.AFTOVRHD_SERVICEINTERPHONE_SW, PMDGEvents.EVT_OH_SERVICE_INTERPHONE_SWITCH, false, 1u);
                    break;
                case PMDG_NG3_SimVar.WARN_annunPSEU:
                    SendDigOut(CompDen.AFTOVRHD_ELECPANEL_ANNUNLED, CompType.LED, bSwitchOn);
                    break;
                case PMDG_NG3_SimVar.AFT_annunGearSafe_L:
                    SendDigOut(CompDen.AFTOVRHD_1H00_ELECPANEL_LGEARSAFELED, CompType.LED, bSwitchOn);
                    break;
                case PMDG_NG3_SimVar.AFT_annunGearSafe_N:
                    SendDigOut(CompDen.AFTOVRHD_1H30_ELECPANEL_NGEARSAFELED, CompType.LED, bSwitchOn);
                    break;
                case PMDG_NG3_SimVar.AFT_annunGearSafe_R:
                    SendDigOut(CompDen.AFTOVRHD_12H45_ELECPANEL_RGEARSAFELED, CompType.LED, bSwitchOn);
                    break;
                default:
                    // Unmatched fields are logged with the second argument false, unlike the
                    // exception logs above, which pass true.
                    OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the AFT Comps. Variable: " + iField.ToString(), false));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvent = 0;
            uint iVal = 0;
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.AFTOVRHD_SERVICEINTERPHONE_SW:
                    iEvent = PMDGEvents.EVT_OH_SERVICE_INTERPHONE_SWITCH;
                    // The pin state is inverted: a true state sends 0 and a false state sends 1.
                    iVal = oPin.State ? 0u : 1u;
                    break;
                default:
                    break;
            }

            // iEvent stays 0 for unmatched pins, so an event is raised only when a case set it to
            // a value above zero.
            if (iEvent > 0)
            {
                OnPmdgEvt(this, new Events.PmdgEvtArgs(iEvent, iVal));
            }
        }
    }

}
