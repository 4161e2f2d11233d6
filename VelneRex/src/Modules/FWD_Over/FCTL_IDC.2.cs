/*
 * Connects a flight control hardware panel to the simulator in both directions. On the XP path,
 * subscribed datarefs light the panel LEDs and bring physical switches and their guard covers into
 * line with the sim, while changed input pins become sim commands. On the FS2020 path the same
 * parts are handled through sim variables and PMDGEvents. AddComps registers the switch, LED and
 * relay components that both paths address by CompDen and CompType. On the XP path, cover and
 * switch positions sit in paired float fields that start at -1 and fill as datarefs arrive, so one
 * cover-aware resync happens once both halves of a pair are known, in whichever order they come;
 * UnSubscribeXP restores that starting state.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Cmd.IDC;
using VelneRex.Cmd.IDC.Rece;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using XPSismoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Panel module built on SimMod_IDC; it overrides the base hooks for component setup,
    /// subscription, data reception, pin handling and power, and keeps per-switch state only for
    /// the XP path.
    /// </summary>
    public class FCTL_IDC : SimMod_IDC
    {
        /**
         * Les (-1) signifient que le cache ou la manette n'existe pas.
         * Sinon elle contient la valeur de son état.
         */
        private float spA_Cover;
        private float spB_Cover;
        private float fltCtrlA_Cover;
        private float fltCtrlB_Cover;
        private float altFl_Cover;

        // permettre à la 1ère itération de changer la valeur du cache
        private bool mb_spA_Cover;
        private bool mb_spB_Cover;
        private bool mb_fltCtrlA_Cover;
        private bool mb_fltCtrlB_Cover;
        private bool mb_altFl_Cover;

        /// <summary>
        /// Last switch positions received from the sim, -1 until the first dataref for that switch
        /// arrives; the cover handlers test these to decide whether a cover-aware resync is due,
        /// and the switch handlers test them to decide whether to include the cover.
        /// </summary>
        private float spA_SW;
        private float spB_SW;
        private float fltCtrlA_SW;
        private float fltCtrlB_SW;
        private float altFl_SW;

        /// <summary>
        /// Sets every cover and switch field to -1 and every first-pass flag to true, the same
        /// state UnSubscribeXP restores; the handlers rely on -1 to mark a position that has not
        /// yet arrived.
        /// </summary>
        public FCTL_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is also written into every log message this module produces.
            this.Denomination = "Flight Control Panel";
            this.Type = SimModType.FCTL;

            this.spA_Cover = -1f;
            this.spB_Cover = -1f;
            this.fltCtrlA_Cover = -1f;
            this.fltCtrlB_Cover = -1f;
            this.altFl_Cover = -1f;
            this.spA_SW = -1f;
            this.spB_SW = -1f;
            this.fltCtrlA_SW = -1f;
            this.fltCtrlB_SW = -1f;
            this.altFl_SW = -1f;
            this.mb_spA_Cover = true;
            this.mb_spB_Cover = true;
            this.mb_fltCtrlA_Cover = true;
            this.mb_fltCtrlB_Cover = true;
            this.mb_altFl_Cover = true;
        }

        /// <summary>
        /// Registers each panel part under its CompDen for every card type that serves it, so
        /// FCTL_YawDumper exists as a switch, an LED and a relay, and FCTL_AltflapsCover as a
        /// switch and a relay; SendDigOut, SendShortCmd and pin routing later pick among them by
        /// CompType. The switch type set here for each part matches the two- or three-position sync
        /// helpers the handlers use for it.
        /// </summary>
        public override void AddComps()
        {
            /* Il faut spécifier toutes les cartes qui prennent en charge le control.
             */
            // yaw dumper (inop)
            this.AddComp(CompDen.FCTL_YawDumper, CompType.SW_CARD, SwitchType.SWITCH_2_POS);
            // spoiler A
            this.AddComp(CompDen.FCTL_SpoilerA, CompType.SW_CARD, SwitchType.SWITCH_2_POS);
            // spoiler B
            this.AddComp(CompDen.FCTL_SpoilerB, CompType.SW_CARD, SwitchType.SWITCH_2_POS);
            // alt flap
            this.AddComp(CompDen.FCTL_AltflapsCover, CompType.SW_CARD, SwitchType.SWITCH_2_POS);
            // flight control A
            this.AddComp(CompDen.FCTL_FlightCtrlF_Aup, CompType.SW_CARD, SwitchType.SWITCH_3_POS_GUARDED_2UP);
            // flight control B
            this.AddComp(CompDen.FCTL_FlightCtrlF_Bup, CompType.SW_CARD, SwitchType.SWITCH_3_POS_GUARDED_2UP);
            // alt flap ctrl
            this.AddComp(CompDen.FCTL_ALT_M, CompType.SW_CARD, SwitchType.SWITCH_3POS_DETENT_CENTER);

            // FAULT_INDC_YawDumper
            this.AddComp(CompDen.FCTL_YawDumper, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_Feel
            this.AddComp(CompDen.FCTL_Feel, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_SpeedTrim
            this.AddComp(CompDen.FCTL_SpeedTrim, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_MachTrim
            this.AddComp(CompDen.FCTL_MachTrim, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_AutoSlat
            this.AddComp(CompDen.FCTL_AutoSlat, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_HydA
            this.AddComp(CompDen.FCTL_HydA, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_HydB
            this.AddComp(CompDen.FCTL_HydB, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_Rudder
            this.AddComp(CompDen.FCTL_Rudder, CompType.LED_CARD, LedType.LED);
            // FAULT_INDC_StdBy
            this.AddComp(CompDen.FCTL_StdBy, CompType.LED_CARD, LedType.LED);
            // FAULT_RudderStdBy
            this.AddComp(CompDen.FCTL_RudderStdBy, CompType.LED_CARD, LedType.LED);

            // Alt Flaps
            this.AddComp(CompDen.FCTL_AltflapsCover, CompType.RELAY_CARD, ReleType.RELAY_01);
            // FAULT_INDC_YawDumper
            this.AddComp(CompDen.FCTL_YawDumper, CompType.RELAY_CARD, ReleType.RELAY_01);
        }

        /// <summary>
        /// Subscribes seven annunciator datarefs and twelve switch and cover position datarefs,
        /// each with the argument 25, before the base subscription. The float handler matches
        /// incoming datarefs against literal path strings, so a constant added or renamed here
        /// needs a matching case label there, or its values fall to the default branch and reach
        /// only the base handler.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_yaw_damp, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_std_rud_on, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_stdby_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_feel_diff_press, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_auto_slat_fail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_A_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_B_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_A_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_B_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_A_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_B_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_alt_flaps_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_yaw_dumper_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_A_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_B_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_A_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_B_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_alt_flaps_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_alt_flaps_ctrl, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// DataRef is string
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// DataRef is float
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception during dispatch is caught below and logged instead of propagating to
            // the caller.
            try
            {
                // While the module is disabled every float dataref is dropped, including the base
                // call at the end.
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        /**
                         *   ANNONCIATORS
                         */
                        case "laminar/B738/annunciator/yaw_damp":
                            // Annunciator values above 0 are clamped to 1 before driving the LED,
                            // so 0.4 becomes 1 and 0 stays 0; zero or negative values pass through
                            // unchanged. The same clamp repeats for each annunciator below, and
                            // the clamped value is also what the base handler receives at the end.
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_YawDumper, CompType.LED, value);
                            break;

                        // The standby rudder annunciator drives FCTL_RudderStdBy, and the
                        // hydraulic standby one further down drives FCTL_StdBy; the FCTL_Rudder,
                        // FCTL_SpeedTrim and FCTL_MachTrim LEDs have no dataref on this path and
                        // are driven only from the FS2020 handler.
                        case "laminar/B738/annunciator/std_rud_on":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_RudderStdBy, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/hyd_stdby_rud":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_StdBy, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/feel_diff_press":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_Feel, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/auto_slat_fail":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_AutoSlat, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/hyd_A_rud":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_HydA, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/hyd_B_rud":
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_HydB, CompType.LED, value);
                            break;

                        /**
                         *  Récupération de l'état de la position du cache des manettes
                         */
                        case "laminar/B738/switches/spoiler_A_cover_pos":
                            // Any positive cover position is stored as 1, so 0.6 becomes 1; 0 and
                            // below are stored as received. Only the field is clamped: the sync
                            // call below gets the raw value.
                            if (0 < value)
                                this.spA_Cover = 1;
                            else
                                this.spA_Cover = value;

                            // The cover-aware resync runs only on the first cover update after
                            // subscription, and only if the switch position is already known.
                            // Trace: if spoiler_A_pos arrived earlier with 1, spA_SW is 1 and the
                            // flag is still true, so the helper gets switch 1, the cover value and
                            // both commands; if the cover arrives first, spA_SW is -1, nothing is
                            // sent here, and the switch case makes the cover-aware call instead.
                            if (spA_SW > -1 && mb_spA_Cover)
                                SyncroHW_Switch2P_WithXplane(
                                    CompDen.FCTL_SpoilerA,
                                    this.spA_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_A,
                                    value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A_cover,
                                    true
                                );

                            // Cleared whether or not the resync ran, so later cover movements only
                            // update spA_Cover, which the pin handler passes along with panel
                            // input.
                            this.mb_spA_Cover = false;
                            break;

                        // Same pairing as spoiler A, using the spoiler B fields and commands.
                        case "laminar/B738/switches/spoiler_B_cover_pos":
                            if (0 < value)
                                this.spB_Cover = 1;
                            else
                                this.spB_Cover = value;

                            if (spB_SW > -1 && mb_spB_Cover)
                                SyncroHW_Switch2P_WithXplane(
                                    CompDen.FCTL_SpoilerB,
                                    this.spB_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_B,
                                    value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover,
                                    true
                                );

                            this.mb_spB_Cover = false;
                            break;

                        // Same pairing as spoiler A, but through the three-position helper, which
                        // also receives the up and down commands, true and 1 ahead of the cover
                        // value and cover command.
                        case "laminar/B738/switches/flt_ctr_A_cover_pos":
                            if (0 < value)
                                this.fltCtrlA_Cover = 1;
                            else
                                this.fltCtrlA_Cover = value;

                            if (fltCtrlA_SW > -1 && mb_fltCtrlA_Cover)
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Aup,
                                    this.fltCtrlA_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_cover
                                );

                            this.mb_fltCtrlA_Cover = false;
                            break;

                        // Same pairing as flight control A, using the B fields and commands.
                        case "laminar/B738/switches/flt_ctr_B_cover_pos":
                            if (0 < value)
                                this.fltCtrlB_Cover = 1;
                            else
                                this.fltCtrlB_Cover = value;

                            if (fltCtrlB_SW > -1 && mb_fltCtrlB_Cover)
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Bup,
                                    this.fltCtrlB_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_cover
                                );

                            this.mb_fltCtrlB_Cover = false;
                            break;

                        // Same pairing as spoiler A, for the alternate flaps switch and its cover.
                        case "laminar/B738/switches/alt_flaps_cover_pos":
                            if (0 < value)
                                this.altFl_Cover = 1;
                            else
                                this.altFl_Cover = value;

                            if (altFl_SW > -1 && mb_altFl_Cover)
                                SyncroHW_Switch2P_WithXplane(
                                    CompDen.FCTL_AltflapsCover,
                                    this.altFl_SW,
                                    ZiboCommands.B738_toggle_switch_alt_flaps,
                                    value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover,
                                    true
                                );

                            this.mb_altFl_Cover = false;
                            break;

                        /**
                         *  Récupération de l'état de la position des manettes
                         */
                        case "laminar/B738/toggle_switch/yaw_dumper_pos":
                            // The yaw dumper switch has no cover pairing; it is synced directly
                            // each time its position dataref arrives.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.FCTL_YawDumper, value, ZiboCommands.B738_toggle_switch_yaw_dumper, true);

                            // Mettre en téléchargement si non InOp
                            if (((DigInputsDaughter)this.FatherEthernetModule.FindSimCardDaughterBoard(0, SimCardBoardID.IDC_COL14_DIGINPUT_024)).GetCuDigInput(49) == false
                                && value == 0)
                            {
                                // Sent only when input 49 of daughter board IDC_COL14_DIGINPUT_024
                                // on board 0 reads false and the sim position is exactly 0; a true
                                // input or any nonzero position skips the relay command.
                                this.SendShortCmd(
                                    CompDen.FCTL_YawDumper,
                                    CompType.RELAY_CARD
                                );
                            }
                            break;

                        case "laminar/B738/switches/spoiler_A_pos":
                            // The cover-aware call is made only for the first switch value that
                            // follows a known cover, i.e. the cover is already above -1 and spA_SW
                            // is still -1; later switch updates use the plain call. Trace: cover 1
                            // arrives, then switch 0 arrives, giving the cover-aware call with 0
                            // and 1; the next switch value of 1 takes the else branch.
                            if (spA_Cover > -1 && spA_SW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SpoilerA, value, ZiboCommands.B738_toggle_switch_spoiler_A, spA_Cover, ZiboCommands.B738_toggle_switch_spoiler_A_cover, true);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SpoilerA, value, ZiboCommands.B738_toggle_switch_spoiler_A, true);

                            // Stored after the sync so the test above sees the previous value;
                            // once set, later updates take the plain branch until UnSubscribeXP
                            // resets it or the sim itself reports -1.
                            this.spA_SW = value;
                            break;

                        case "laminar/B738/switches/spoiler_B_pos":
                            // Same logic as spoiler A, using the spoiler B fields.
                            if (spB_Cover > -1 && spB_SW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SpoilerB, value, ZiboCommands.B738_toggle_switch_spoiler_B, spB_Cover, ZiboCommands.B738_toggle_switch_spoiler_B_cover, true);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SpoilerB, value, ZiboCommands.B738_toggle_switch_spoiler_B, true);

                            this.spB_SW = value;
                            break;

                        case "laminar/B738/toggle_switch/alt_flaps_ctrl":
                            // The alternate flaps control has no cover and no stored state; every
                            // update goes straight to the three-position sync, here with the down
                            // command before the up command.
                            SyncroHW_Switch3P_WithXplane(
                                CompDen.FCTL_ALT_M,
                                value,
                                ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn,
                                ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                true,
                                1
                            );
                            break;

                        case "laminar/B738/switches/alt_flaps_pos":
                            // Same cover and switch pairing as the spoilers, for the alternate
                            // flaps.
                            if (altFl_Cover > -1 && altFl_SW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_AltflapsCover, value, ZiboCommands.B738_toggle_switch_alt_flaps, altFl_Cover, ZiboCommands.B738_toggle_switch_alt_flaps_cover, true);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_AltflapsCover, value, ZiboCommands.B738_toggle_switch_alt_flaps, true);
                            // Stored after the sync for the same reason as spA_SW.
                            this.altFl_SW = value;
                            break;

                        case "laminar/B738/switches/flt_ctr_A_pos":
                            // Same first-pairing test as the spoilers; the cover-aware variant
                            // appends the stored cover and the cover command to the plain
                            // arguments.
                            if (fltCtrlA_Cover > -1 && fltCtrlA_SW == -1)
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Aup,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1,
                                    this.fltCtrlA_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_cover
                                );
                            else
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Aup,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1
                                );

                            // Stored after the sync so the cover handler can see that this switch
                            // is known.
                            this.fltCtrlA_SW = value;
                            break;

                        case "laminar/B738/switches/flt_ctr_B_pos":
                            // Same logic as flight control A, using the B fields and commands.
                            if (fltCtrlB_Cover > -1 && fltCtrlB_SW == -1)
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Bup,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1,
                                    this.fltCtrlB_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_cover
                                );
                            else
                                SyncroHW_Switch3P_WithXplane(
                                    CompDen.FCTL_FlightCtrlF_Bup,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1
                                );

                            this.fltCtrlB_SW = value;
                            break;


                        // Unmatched datarefs are not handled here but still reach the base handler
                        // below.
                        default:
                            break;
                    }
                    // Called after the switch for every dataref while enabled, with the clamped
                    // value for annunciators and the received value otherwise.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception exception)
            {
                // The failure is logged with the module type, the message and the throwing method,
                // and is not rethrown.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, exception.Message, exception.TargetSite), false));
            }
        }

        /// <summary>
        /// Turns a changed panel input pin into X-Plane commands, routed by the component the pin
        /// is wired to. Guarded switches also pass their stored cover field and cover command to
        /// the send helper; that field is -1 until the matching cover dataref has arrived.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Nothing is sent without a connector, while disabled, or while the connector has
                // no local endpoint.
                if (this.moXPConnector != null && this.Enabled && this.moXPConnector?.LocalEP() != null)
                {
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.FCTL_YawDumper:
                            // B738_toggle_switch_yaw_dumper
                            this.moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/yaw_dumper_pos");
                            // The toggle command is sent without reading the pin state, so each
                            // pin change flips the sim switch once, after the current position
                            // dataref has been requested.
                            this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_yaw_dumper);
                            break;

                        case CompDen.FCTL_SpoilerA:
                            // TS_184_SPOIL_Arm
                            SendXP_SW2P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_spoiler_A,
                                this.spA_Cover,
                                ZiboCommands.B738_toggle_switch_spoiler_A_cover
                            );
                            break;

                        case CompDen.FCTL_SpoilerB:
                            // TS_185_SPOIL_Arm
                            SendXP_SW2P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_spoiler_B,
                                this.spB_Cover,
                                ZiboCommands.B738_toggle_switch_spoiler_B_cover
                            );
                            break;

                        case CompDen.FCTL_FlightCtrlF_Aup:
                            // TGL_FlCont_AUp
                            SendXP_SW3P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                this.fltCtrlA_Cover,
                                ZiboCommands.B738_toggle_switch_flt_ctr_A_cover
                            );
                            break;

                        case CompDen.FCTL_FlightCtrlF_Bup:
                            // TGL_FlCont_BUp
                            SendXP_SW3P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                this.fltCtrlB_Cover,
                                ZiboCommands.B738_toggle_switch_flt_ctr_B_cover
                            );
                            break;

                        case CompDen.FCTL_AltflapsCover:
                            // TS_264_AltFlapFail_ArmOpen
                            SendXP_SW2P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_alt_flaps,
                                this.altFl_Cover,
                                ZiboCommands.B738_toggle_switch_alt_flaps_cover
                           );
                            break;

                        // The alternate flaps control has no cover, so only its up and down
                        // commands are passed.
                        case CompDen.FCTL_ALT_M:
                            // TS_187_ALTPOSL
                            SendXP_SW3P_Pos(
                                oPin,
                                ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn
                            );
                            break;

                        // Pins of any other component are ignored on this path.
                        default:
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Same logging as the dataref handler; the exception does not leave this method.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, exception.Message, exception.TargetSite), false));
            }
        }

        /// <summary>
        /// Adds nothing to the base power handling.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Runs the base unsubscription first, then returns every position field to -1 and every
        /// first-pass flag to true, as in the constructor, so after a new SubscribeXP the first
        /// cover and switch values pair up again and trigger the cover-aware resync again.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

            /*
             * réinitialiser à cause du changement d'avion
             */
            this.spA_Cover = -1f;
            this.spB_Cover = -1f;
            this.fltCtrlA_Cover = -1f;
            this.fltCtrlB_Cover = -1f;
            this.altFl_Cover = -1f;
            this.spA_SW = -1f;
            this.spB_SW = -1f;
            this.fltCtrlA_SW = -1f;
            this.fltCtrlB_SW = -1f;
            this.altFl_SW = -1f;
            this.mb_spA_Cover = true;
            this.mb_spB_Cover = true;
            this.mb_fltCtrlA_Cover = true;
            this.mb_fltCtrlB_Cover = true;
            this.mb_altFl_Cover = true;
        }

        /// <summary>
        /// Handles FS2020 sim variables: LED variables map the string to a bool and drive their
        /// LED, while switch variables go to the guarded or plain sync helpers, which receive the
        /// components and events but not the string itself, except for ALT_M.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // valeur par défaut
            bool Val = false;

            // 0 false / 1 true
            if (sVal == "0")
            {
                Val = false;
            }
            else
            if (sVal == "1")
            {
                // Only the exact string "1" sets true; "0", any other text such as "2" or "1.0",
                // and null all leave Val false.
                Val = true;
            }

            // The base handler runs before this class's own dispatch and receives only the field
            // and the string.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.FCTL_SpoilerA:
                    // Spoiler A uses the UP variants of the arm and cover events and spoiler B the
                    // DOWN variants; the pin handler uses the same pairing.
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.FCTL_SpoilerA, PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_UP, PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_COVER_UP, false, false);
                    break;

                case PMDG_NG3_SimVar.FCTL_SpoilerB:
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.FCTL_SpoilerB, PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_DOWN, PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_COVER_DOWN, false, false);
                    break;

                case PMDG_NG3_SimVar.FCTL_YawDumper:
                    // The yaw dumper switch uses the plain two-position helper with 1 as its last
                    // argument, while its annunciator comes through the separate FCTL_YawDamper
                    // variable further down.
                    SyncroSC_ToggleSW_2P(CompDen.FCTL_YawDumper, PMDGEvents.EVT_OH_YAW_DUMPER_NORMAL_ON, false, 1);
                    break;

                case PMDG_NG3_SimVar.FCTL_AltflapsCover:
                    // The alternate flaps cover passes TRANS_DOWN first and TRANS_UP second, with
                    // true as the last argument where the spoilers pass false; the pin handler
                    // raises the same two events.
                    SyncroSC_ToggleSW_WithGuard2P(
                        CompDen.FCTL_AltflapsCover,
                        PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS_TRANS_DOWN,
                        PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS_TRANS_UP,
                        false,
                        true
                    );
                    break;

                case PMDG_NG3_SimVar.FCTL_FlightCtrlF_Aup:
                    // The guarded three-position helper takes the cover event before the switch
                    // event, then 1.
                    SyncroSC_ToggleSW_WithGuard3P(
                        CompDen.FCTL_FlightCtrlF_Aup,
                        PMDGEvents.EVT_OH_FLT_CTRL_A_COVER_UP,
                        PMDGEvents.EVT_OH_FLT_CTRL_A_UP,
                        1
                    );
                    break;

                case PMDG_NG3_SimVar.FCTL_FlightCtrlF_Bup:
                    SyncroSC_ToggleSW_WithGuard3P(
                        CompDen.FCTL_FlightCtrlF_Bup,
                        PMDGEvents.EVT_OH_FLT_CTRL_B_COVER_UP,
                        PMDGEvents.EVT_OH_FLT_CTRL_B_UP,
                        1
                    );
                    break;

                case PMDG_NG3_SimVar.FCTL_ALT_M:
                    // ALT_M is the only case that hands the raw string to its helper, together
                    // with 2; the pin handler also uses 2 when computing this switch's value.
                    SyncroSC_ToggleSW_3P(CompDen.FCTL_ALT_M, sVal, PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS, 2);
                    break;

                case PMDG_NG3_SimVar.FCTL_YawDamper:
                    // Each annunciator variable drives its LED with the bool from above, so only
                    // "1" lights it.
                    SendDigOut(CompDen.FCTL_YawDumper, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_AutoSlat:
                    SendDigOut(CompDen.FCTL_AutoSlat, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_Feel:
                    SendDigOut(CompDen.FCTL_Feel, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_Rudder:
                    SendDigOut(CompDen.FCTL_Rudder, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_RudderStdBy:
                    SendDigOut(CompDen.FCTL_RudderStdBy, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_StdBy:
                    SendDigOut(CompDen.FCTL_StdBy, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_HydA:
                    SendDigOut(CompDen.FCTL_HydA, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_HydB:
                    SendDigOut(CompDen.FCTL_HydB, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_SpeedTrim:
                    SendDigOut(CompDen.FCTL_SpeedTrim, CompType.LED, Val);
                    break;

                case PMDG_NG3_SimVar.FCTL_MachTrim:
                    SendDigOut(CompDen.FCTL_MachTrim, CompType.LED, Val);
                    break;

                default:
                    // Variables without a case are logged with the module type and variable name.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Turns a changed panel pin into PMDG events for FS2020. Some cases raise events at once,
        /// others only set iEvt and Val for the single send at the end, and the flight control
        /// switches leave everything to their helper.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // event de la valeur qui force la sortie de sims connect
            PMDGEvents iEvt = 0;
            // valeur
            uint Val = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.FCTL_YawDumper:
                    iEvt = PMDGEvents.EVT_OH_YAW_DUMPER_NORMAL_ON;

                    // On ou Off
                    if (oPin.State == false)
                        Val = 1;
                    else
                        Val = 0;
                    break;

                case CompDen.FCTL_SpoilerA:
                    // Pin false: the arm event with 1 is raised at once, then the cover event with
                    // 0 at the end. Pin true: only the arm event with 0, since iEvt stays 0 and
                    // the final send is skipped.
                    if (oPin.State == false)
                    {
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_UP, 1));
                        Val = 0;
                        iEvt = PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_COVER_UP;
                    }
                    else
                    {
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_UP, 0));
                        Val = 0;
                    }
                    break;

                case CompDen.FCTL_SpoilerB:
                    // Same sequence as spoiler A with the DOWN events.
                    if (oPin.State == false)
                    {
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_DOWN, 1));
                        Val = 0;
                        iEvt = PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_COVER_DOWN;
                    }
                    else
                    {
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLT_CTRL_SPLR_ARM_PLS_DOWN, 0));
                        Val = 0;
                    }
                    break;

                case CompDen.FCTL_AltflapsCover:
                    // Pin false: TRANS_DOWN with 1 now, then TRANS_UP with 1 at the end. Pin true:
                    // TRANS_DOWN with 0 only.
                    if (oPin.State == false)
                    {
                        Val = 1;
                        iEvt = PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS_TRANS_UP;
                    }
                    else
                    {
                        Val = 0;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS_TRANS_DOWN, Val));
                    break;

                case CompDen.FCTL_FlightCtrlF_Aup:
                    // The helper raises the cover and switch events itself; iEvt stays 0, so the
                    // final send does nothing for this case.
                    SendSCEvent_ToggleSW_WithGuard_3P(
                        oPin,
                        1,
                        PMDGEvents.EVT_OH_FLT_CTRL_A_COVER_UP,
                        PMDGEvents.EVT_OH_FLT_CTRL_A_UP
                    );
                    break;

                case CompDen.FCTL_FlightCtrlF_Bup:
                    SendSCEvent_ToggleSW_WithGuard_3P(
                        oPin,
                        1,
                        PMDGEvents.EVT_OH_FLT_CTRL_B_COVER_UP,
                        PMDGEvents.EVT_OH_FLT_CTRL_B_UP
                    );
                    break;

                case CompDen.FCTL_ALT_M:
                    iEvt = PMDGEvents.EVT_OH_FLT_CTRL_ALTFLAPS;
                    // The value for the three-position switch is derived from the pin by the
                    // helper with 2, matching the 2 used in the sim-variable sync.
                    Val = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
            }

            // Zero marks "no event": components that set no event, including any without a case,
            // send nothing here.
            if (iEvt > 0)
                this.OnPmdgEvt(this, new PmdgEvtArgs(iEvt, Val));
        }

        /// <summary>
        /// Désactivé :  
        /// - LEDs lariane
        /// - MBus
        /// 
        /// Pour FS2020.
        /// </summary>
        /// <param name="miField"></param>
        /// <param name="value"></param>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only the Pwr variable is handled: its value is stored in Power as received, and
            // every other field is ignored.
            switch (miField)
            {
                case PMDG_NG3_SimVar.Pwr:
                    // mettre à jour la variable Power selon la valeur récupérée
                    Power = value;
                    break;

                default:
                    break;
            }
        }
    }
}
