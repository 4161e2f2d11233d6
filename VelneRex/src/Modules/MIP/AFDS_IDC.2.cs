/*
 * Drives one side's AP, AT and FMC lamps and buttons for two simulator back ends: X-Plane datarefs
 * and commands, and FS2020 variables and events. The constructor picks the captain or copilot
 * module type from the configured location, AddComps registers the panels switch, three push
 * buttons and the lamps, and SubscribeXP asks only for that side's six datarefs. On X-Plane,
 * disconnect and warn values are clamped and combined so that either the icon or the indicator
 * lamp of each AP and AT pair shows the disconnect state, and the last disconnect values are kept
 * in fields for later warn updates. Hardware presses become held or one-shot X-Plane commands, or
 * FS2020 events. On FS2020 each annunciator variable lights one lamp directly.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using VelneRex.Modules;
using System.Timers;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    public class AFDS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Sets the display name and takes the captain or copilot module type from the configured
        /// location; any other location leaves Type unchanged here.
        /// </summary>
        public AFDS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "AFDS";

            if (oIdcMod.Location == ModLoc.CAPTAIN)
            {
                Type = SimDefinitions.SimModType.ST_IDC_MIP_AFDS1;
            }
            else if (oIdcMod.Location == ModLoc.COPILOT)
            {
                Type = SimDefinitions.SimModType.ST_IDC_MIP_AFDS2;
            }
        }

        public override void AddComps()
        {
            // The FMC denomination is registered twice, once as a push button for input and once
            // as an LED, which the lamp writes below address with CT_LED.
            AddComp(CompDen.MIP_PANELS, CompType.CT_SWITCH, SwitchType.ST_34O2);
            AddComp(CompDen.MIP_AP_PUSH_BUTTON, CompType.CT_PUSH_BUTTON, PushbuttonType.PB_IND);
            AddComp(CompDen.MIP_AT_PB, CompType.CT_PUSH_BUTTON, PushbuttonType.PB_IND);
            AddComp(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_PUSH_BUTTON, PushbuttonType.PB_IND);
            AddComp(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, LedType.LT_AP_L);
            AddComp(CompDen.MIP_AP_ICON, CompType.CT_LED, LedType.LT_AP);
            AddComp(CompDen.MIP_AT_IND, CompType.CT_LED, LedType.LT_AP_L);
            AddComp(CompDen.MIP_AT_ICON, CompType.CT_LED, LedType.LT_AP);
            AddComp(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, LedType.LT_AP_L);

        }
        /// <summary>
        /// Last clamped AP disconnect value, 0 or 1 (or a non-positive value passed through as is);
        /// the AP warn cases redraw from it because a warn update carries no disconnect value.
        /// Before any disconnect update it is 0, so a warn update then leaves both AP lamps off.
        /// </summary>
        private float miApVal = 0;
        /// <summary>
        /// AT counterpart of miApVal, written by the AT disconnect cases and read by the AT warn
        /// cases.
        /// </summary>
        private float miAtVal = 0;
        private float miFmcVal = 0;

        /// <summary>
        /// Subscribes only to the datarefs of this module's side, each with the same argument 25,
        /// then lets the base add its own subscriptions; a location other than captain or copilot
        /// subscribes to none here.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.CAPTAIN:
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_ap_discon_test1, 25);
                    // The warn datarefs arrive as their own updates and are also read back by the
                    // disconnect cases through GetDataRefVal.
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_warn1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_warn1, 25);
                    break;
                case ModLoc.COPILOT:
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_ap_discon_test2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_warn2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_warn2, 25);
                    break;
            }

            base.SubscribeXP();
        }

        /// <summary>
        /// Turns one dataref update into lamp outputs, then forwards the value to the base handler.
        /// Nothing runs while the module is disabled, and any exception is logged as non-critical
        /// instead of propagating. Datarefs not named in the switch go straight to the base with
        /// their value unchanged.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_at_disconnect1:
                            // Reads this side's current AT warn value, so the lamp choice matches
                            // the warn state at the moment the disconnect value changes.
                            float fmcValC = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_annunciator_at_fms_warn1);

                            // Clamps any positive value to 1 so the LED gets a plain on; zero and
                            // negative values pass through unchanged. Example: 0.8 becomes 1 and 0
                            // stays 0. The clamped value is also what the base handler receives at
                            // the end.
                            if (value > 0)
                            {
                                value = 1;
                            }

                            // Stored for the AT warn cases. One field serves both sides because
                            // each module subscribes only to its own side's datarefs.
                            miAtVal = value;

                            // Only one lamp of the pair can be lit. With warn on, the icon is
                            // forced off and the indicator shows the disconnect state; with warn
                            // off, the indicator is forced off and the icon shows it. Example:
                            // disconnect 1 and warn 0 light the icon only.
                            if (fmcValC > 0)
                            {
                                //on master caution, if AT is off, LOW warning light
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, 0);

                                //AT indicator
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, value);
                            }
                            else
                            {
                                //no master caution, if AT is off, FULL warning light
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, 0);

                                //AT icon
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_at_disconnect2:
                            // Copilot copy of the captain AT case: the same clamp, store and lamp
                            // choice, driven by the copilot warn dataref.
                            float fmcValD = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_annunciator_at_fms_warn2);

                            if (value > 0)
                            {
                                value = 1;
                            }

                            miAtVal = value;

                            if (fmcValD > 0)
                            {
                                //on master caution, if AT is off, LOW warning light
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, 0);

                                //AT indicator
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, value);
                            }
                            else
                            {
                                //no master caution, if AT is off, FULL warning light
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, 0);

                                //AT icon
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_ap_disconnect1:
                            // AP counterpart of the AT case: this side's AP warn value picks the
                            // icon or the indicator, and the clamped disconnect value is stored in
                            // miApVal.
                            float apValC = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_annunciator_ap_warn1);

                            if (value > 0)
                            {
                                value = 1;
                            }

                            miApVal = value;

                            if (apValC > 0)
                            {
                                //on master caution, if AP is off, LOW warning light
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, 0);

                                //AP indicator
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, value);
                            }
                            else
                            {
                                //no master caution, if AP is off, FULL warning light
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, 0);

                                //AP icon
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_ap_disconnect2:
                            // Copilot copy of the captain AP case, driven by the copilot AP warn
                            // dataref.
                            float apValD = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_annunciator_ap_warn2);

                            if (value > 0)
                            {
                                value = 1;
                            }

                            miApVal = value;

                            if (apValD > 0)
                            {
                                //on master caution, if AP is off, LOW warning light
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, 0);

                                //AP indicator
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, value);
                            }
                            else
                            {
                                //no master caution, if AP is off, FULL warning light
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, 0);

                                //AP icon
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, value);
                            }
                            break;
                        // Either side's FMS disconnect drives the FMC push-button LED directly,
                        // with no warn pairing.
                        case ZiboDataRefs.B738_annunciator_at_fms_disconnect1:
                        case ZiboDataRefs.B738_annunciator_at_fms_disconnect2:
                            if (value > 0)
                            {
                                value = 1;
                            }

                            miFmcVal = value;
                            SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, value);
                            break;
                        // The same split as the disconnect cases: the incoming warn value chooses
                        // the lamp and the stored disconnect value is what gets shown. Example:
                        // miApVal 1, warn 0.7 gives icon 0, indicator 1; warn 0 gives icon 1.
                        case ZiboDataRefs.B738_annunciator_ap_warn1:
                        case ZiboDataRefs.B738_annunciator_ap_warn2:

                            // Copied before value is clamped. The stored AP disconnect state is
                            // what gets shown; the incoming warn value only chooses the lamp.
                            float currentAP = miApVal;

                            // Clamping does not change the test below for positive values. Its
                            // effect is on the value handed to the base handler afterwards.
                            if (value > 0)
                            {
                                value = 1;
                            }

                            if (value > 0)
                            {
                                //on master caution, if AP is off, LOW warning light
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, 0);

                                //AP indicator
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, currentAP);
                            }
                            else
                            {
                                //no master caution, if AP is off, FULL warning light
                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, 0);

                                //AP icon
                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, currentAP);
                            }

                            break;
                        case ZiboDataRefs.B738_annunciator_at_fms_warn1:
                        case ZiboDataRefs.B738_annunciator_at_fms_warn2:

                            // AT counterpart of the AP warn case: the warn value picks the lamp,
                            // and the miAtVal last set by an AT disconnect update is shown.
                            // Because both the disconnect and the warn updates redraw the pair,
                            // whichever arrives last settles both AT lamps.
                            float currentAT = miAtVal;

                            if (value > 0)
                            {
                                value = 1;
                            }

                            if (value > 0)
                            {
                                //on master caution, if AT is off, LOW warning light
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, 0);

                                //AT indicator
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, currentAT);
                            }
                            else
                            {
                                //no master caution, if AT is off, FULL warning light
                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, 0);

                                //AT icon
                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, currentAT);
                            }
                            break;
                    }

                    // Runs for matched and unmatched datarefs alike. For the matched cases it
                    // receives the clamped value, not the raw one.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception oException)
            {
                // Lamp writes that ran before the exception stay as sent, and the base handler is
                // skipped when the exception came before it.
                OnLogMessage(this, new FsLogEventArgs(message: String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, oException.Message, oException.TargetSite), bCritical: false));
            }
        }

        /// <summary>
        /// Maps a hardware pin change to X-Plane commands. Nothing runs unless the connector exists
        /// and reports a local endpoint. A false State begins or sends a command and a true State
        /// ends a held one. The captain panels switch goes to the simulator, while the copilot
        /// panels switch only lights lamps locally. Exceptions are logged as non-critical.
        /// </summary>
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && moXPConnector?.LocalEP() != null)
                {
                    switch (Location)
                    {
                        case SimDefinitions.ModLoc.CAPTAIN:
                            switch (oPin.ConnectedCompID)
                            {
                                case SimDefinitions.CompDen.MIP_PANELS:
                                    switch (oPin.ConnectedPinDen)
                                    {
                                        // Pole 1 holds the disconnect-test-1 command for as long
                                        // as the pole is closed. The Begin/End pair lets the
                                        // simulator see a held switch rather than a single tap.
                                        case SimDefinitions.CompPinDen.PD_SW_3POS_1:
                                            if (oPin.State == false)
                                            {
                                                // Each pole begins its command when it closes and
                                                // ends the same command when it opens.
                                                moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_ap_discon_test1);
                                            }
                                            else if (oPin.State == true)
                                            {
                                                moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_ap_discon_test1);
                                            }
                                            break;
                                        case SimDefinitions.CompPinDen.PD_SW_3POS_2:
                                            // Pole 2 holds the discon_down command in the same
                                            // begin-on-close, end-on-open way.
                                            if (oPin.State == false)
                                            {
                                                moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_ap_discon_down);
                                            }
                                            else if (oPin.State == true)
                                            {
                                                moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_ap_discon_down);
                                            }

                                            break;
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_FMC_PUSH_BUTTON:
                                    // The FMC and AP buttons fire one command on press, and their
                                    // release sends nothing.
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fms_light_pilot);
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_AP_PUSH_BUTTON:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_ap_light_pilot);
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_AT_PB:
                                    // The captain AT button holds its command from press to
                                    // release, while the copilot AT button below sends a single
                                    // command on press.
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.B738_push_button_at_light_pilot);
                                    }
                                    else if (oPin.State == true)
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.B738_push_button_at_light_pilot);
                                    }
                                    break;
                            }
                            break;
                        case SimDefinitions.ModLoc.COPILOT:
                            switch (oPin.ConnectedCompID)
                            {
                                // On the copilot side the panels switch sends nothing to the
                                // simulator. Each pole lights its own set of lamps while it is
                                // closed and clears them when it opens. A later dataref update for
                                // the same lamp overwrites these direct writes.
                                case SimDefinitions.CompDen.MIP_PANELS:
                                    switch (oPin.ConnectedPinDen)
                                    {
                                        case SimDefinitions.CompPinDen.PD_SW_3POS_1:
                                            // Pole 1 lights the AP indicator, the AT indicator and
                                            // the FMC LED.
                                            if (oPin.State == false)
                                            {
                                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, 1);

                                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, 1);

                                                SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, 1);
                                            }
                                            else
                                            {
                                                SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, 0);

                                                SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, 0);

                                                SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, 0);
                                            }
                                            break;
                                        case SimDefinitions.CompPinDen.PD_SW_3POS_2:
                                            // Pole 2 lights the AP icon, the AT icon and the FMC
                                            // LED. Opening either pole clears the FMC LED, even
                                            // while the other pole is still closed.
                                            if (oPin.State == false)
                                            {
                                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, 1);

                                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, 1);

                                                SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, 1);
                                            }
                                            else
                                            {
                                                SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, 0);

                                                SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, 0);

                                                SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, 0);
                                            }
                                            break;
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_FMC_PUSH_BUTTON:
                                    // The copilot FMC, AP and AT buttons each send one command on
                                    // press, and their release sends nothing.
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fms_light_fo);
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_AP_PUSH_BUTTON:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_ap_light_fo);
                                    }
                                    break;
                                case SimDefinitions.CompDen.MIP_AT_PB:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_at_light_fo);
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception oException)
            {
                OnLogMessage(this, new FsLogEventArgs(message: String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, oException.Message, oException.TargetSite), bCritical: false));
            }
        }

        /// <summary>
        /// Lights lamps from FS2020 variables. Each annunciator variable drives one LED directly,
        /// without the icon and indicator pairing used for X-Plane, and the two disconnect-test
        /// variables resynchronise the panels switch. Both sides' variables are handled whatever
        /// this module's location. Unlisted variables are logged as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bVal = false;

            // bVal is true only for the exact string "1". Any other text, such as "2", "1.0" or
            // null, leaves it false.
            if (sVal == "0")
            {
                bVal = false;
            }
            else if (sVal == "1")
            {
                bVal = true;
            }

            // The base handler always sees the value first, and it gets null in place of
            // AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

            switch (iField)
            {
                case PMDG_NG3_SimVar.B738_TOGGLE_SWITCH_AP_DISCON_TEST_1:
                    // Hands the raw string and this side's test event to SyncroSC_ToggleSW_3P for
                    // the panels switch component.
                    SyncroSC_ToggleSW_3P(CompDen.MIP_PANELS, sVal, PMDGEvents.EVT_OH_AUTOPILOT_DISCONNECT_TEST, 1, false);
                    break;
                case PMDG_NG3_SimVar.B738_TOGGLE_SWITCH_AP_DISCON_TEST_2:
                    SyncroSC_ToggleSW_3P(CompDen.MIP_PANELS, sVal, PMDGEvents.EVT_OH_AUTOPILOT_DISCONNECT_TEST_2, 1, false);
                    break;

                //CAPTAIN COMPONENTS
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AP_DISCONNECT_1:
                    // Captain mapping: AP disconnect goes to the icon, AP warn to the indicator,
                    // AT disconnect to the AT indicator, FMS AT disconnect to the AT icon, and FMS
                    // AT warn to the FMC LED.
                    SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AP_WARN_1:
                    SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AT_DISCONNECT_1:
                    SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_FMS_AT_DISCONNECT_1:
                    SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_FMS_AT_WARN_1:
                    SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, bVal);
                    break;


                //COPILOT COMPONENTS
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AP_DISCONNECT_2:
                    // The copilot variables use the same mapping onto the same lamps as the
                    // captain ones.
                    SendDigOut(CompDen.MIP_AP_ICON, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AP_WARN_2:
                    SendDigOut(CompDen.MIP_AP_INDICATOR, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_AT_DISCONNECT_2:
                    SendDigOut(CompDen.MIP_AT_IND, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_FMS_AT_DISCONNECT_2:
                    SendDigOut(CompDen.MIP_AT_ICON, CompType.CT_LED, bVal);
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_FMS_AT_WARN_2:
                    SendDigOut(CompDen.MIP_FMC_PUSH_BUTTON, CompType.CT_LED, bVal);
                    break;

                default:
                    OnLogMessage(this, new FsLogEventArgs(message: "Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", bCritical: false));
                    break;
            }
        }

        /// <summary>
        /// Turns a pin change into at most one FS2020 event for this module's side, after the base
        /// handler has run. oPmdgEvt stays 0 unless a case chooses an event, and an event of 0 is
        /// never sent.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            PMDGEvents oPmdgEvt = 0;

            uint iPmdgParam = 0;

            base.ManageSimCardDigInputFS2020(oPin);


            // For the three push buttons an event is chosen only on press (State false). A release
            // leaves oPmdgEvt at 0, so iPmdgParam is set to 1 but nothing is sent.
            switch (oPin.ConnectedCompID)
            {
                case CompDen.MIP_FMC_PUSH_BUTTON:
                    if (oPin.State == false)
                    {
                        // Every location other than captain falls to the _2 events, including
                        // locations that the X-Plane path ignores.
                        if (Location == ModLoc.CAPTAIN)
                        {
                            oPmdgEvt = PMDGEvents.EVT_MIP_MASTER_CAUTION_RESET_1;
                        }
                        else
                        {
                            oPmdgEvt = PMDGEvents.EVT_MIP_MASTER_CAUTION_RESET_2;
                        }
                    }


                    iPmdgParam = 1;

                    break;
                case CompDen.MIP_AP_PUSH_BUTTON:
                    if (oPin.State == false)
                    {
                        if (Location == ModLoc.CAPTAIN)
                        {
                            oPmdgEvt = PMDGEvents.EVT_MIP_AP_RESET_1;
                        }
                        else
                        {
                            oPmdgEvt = PMDGEvents.EVT_MIP_AP_RESET_2;
                        }
                    }
                    iPmdgParam = 1;

                    break;
                case CompDen.MIP_AT_PB:
                    if (oPin.State == false)
                    {
                        if (Location == ModLoc.CAPTAIN)
                        {
                            // The captain and copilot AT buttons use differently named events:
                            // EVT_MIP_MCP_AT_DISC_1 and EVT_MIP_AT_DISC_2.
                            oPmdgEvt = PMDGEvents.EVT_MIP_MCP_AT_DISC_1;
                        }
                        else
                        {
                            oPmdgEvt = PMDGEvents.EVT_MIP_AT_DISC_2;
                        }
                    }

                    iPmdgParam = 1;

                    break;

                case CompDen.MIP_PANELS:
                    // The panels switch chooses its event on every pin change, whatever the State,
                    // so both closing and opening raise an event. The parameter comes from
                    // SetValSC_ToggleSW_3P for this pin.
                    if (Location == ModLoc.CAPTAIN)
                    {
                        oPmdgEvt = PMDGEvents.EVT_OH_AUTOPILOT_DISCONNECT_TEST;
                    }
                    else
                    {
                        oPmdgEvt = PMDGEvents.EVT_OH_AUTOPILOT_DISCONNECT_TEST_2;
                    }
                    iPmdgParam = SetValSC_ToggleSW_3P(oPin, 1);

                    break;
            }

            // Uses the enum's numeric value: only values above 0 count as a chosen event.
            if (oPmdgEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(oPmdgEvt, iPmdgParam));
            }
        }




    }
}
