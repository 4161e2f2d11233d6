/*
 * Connects a panel with a test button, three two-position switches, each paired with a cover
 * command, and a warning lamp to X-Plane and FS2020. On X-Plane, ReceiveDataFromXplaneServer
 * caches the last reported position of each switch and its cover in six fields. It re-syncs a
 * hardware switch only once both halves of its pair have arrived. ManageSimCardDigInputXP passes
 * the cached cover position along with each hardware switch change. On FS2020, each switch is
 * represented by a guard event followed by a toggle event.
 */
using System;
using System.Collections.Generic;
using XPGartevoConnector;
using SimDefinitions;
using SimCards;
using GartevoComponents;
using VelneRex.Events;
using SimDefinitions.Events;

namespace VelneRex.Modules.MIP
{
    public class GPWS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last values seen from X-Plane for each switch and its cover. -1 means nothing has
        /// arrived yet, and syncing waits until it changes. Covers are stored as 1 for any positive
        /// value; switch values are stored as received.
        /// </summary>
        private float flap_Cover;
        private float flap_SW;
        private float gear_Cover;
        private float gear_SW;
        private float terr_Cover;
        private float terr_SW;

        public GPWS_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "GPWS";
            Type = SimModType.SC_GPWS;

            flap_Cover = -1;
            flap_SW = -1;
            gear_Cover = -1;
            gear_SW = -1;
            terr_Cover = -1;
            terr_SW = -1;
        }

        public override void AddComps()
        {
            AddComp(CompDen.GPWS_TEST_PUSHBUTTON, CompType.SC_PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.GPWS_FLAPS_SWITCH, CompType.SC_TOGGLESW, SwitchType.SPST_NO_2POS);
            AddComp(CompDen.GPWS_GEAR_SWITCH, CompType.SC_TOGGLESW, SwitchType.SPST_NO_2POS);
            AddComp(CompDen.GPWS_TERR_SWITCH, CompType.SC_TOGGLESW, SwitchType.SPST_NO_2POS);
            AddComp(CompDen.GPWS_WARN_LED, CompType.SC_LED, LedType.VE);
        }

        /// <summary>
        /// Covers and switch positions are subscribed separately, because
        /// ReceiveDataFromXplaneServer needs both values of a pair before it syncs.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_gpws, 25);      // GPWS warning
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_flap_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_gear_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_terr_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_flap_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_gear_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_terr_pos, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, updates, including the base handling, are dropped.
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_gpws:
                            SendDigOut(CompDen.GPWS_WARN_LED, CompType.SC_LED, value);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_flap_cover_pos:
                            // The sync here uses the stored switch position, so it waits until a
                            // switch dataref has arrived. The cover value passed along is the raw
                            // dataref value.
                            if (value > 0) flap_Cover = 1;
                            else flap_Cover = value;
                            if (flap_SW > -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_FLAPS_SWITCH, flap_SW, ZiboCommands.B738_toggle_switch_gpws_flap, value, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_gear_cover_pos:
                            if (value > 0) gear_Cover = 1;
                            else gear_Cover = value;
                            if (gear_SW > -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_GEAR_SWITCH, gear_SW, ZiboCommands.B738_toggle_switch_gpws_gear, value, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_terr_cover_pos:
                            if (value > 0) terr_Cover = 1;
                            else terr_Cover = value;
                            if (terr_SW > -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_TERR_SWITCH, terr_SW, ZiboCommands.B738_toggle_switch_gpws_terr, value, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                            break;
                        // The sync uses the new value directly, and the field is written
                        // afterwards. Trace: flap_pos 1 arrives while flap_Cover is -1, so only
                        // flap_SW becomes 1. When cover 0 arrives later, flap_Cover becomes 0 and
                        // the flaps switch is synced with switch 1 and cover 0.
                        case ZiboDataRefs.B738_toggle_switch_gpws_flap_pos:
                            if (flap_Cover > -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_FLAPS_SWITCH, value, ZiboCommands.B738_toggle_switch_gpws_flap, flap_Cover, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                            flap_SW = value;
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_gear_pos:
                            if (gear_Cover > -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_GEAR_SWITCH, value, ZiboCommands.B738_toggle_switch_gpws_gear, gear_Cover, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                            gear_SW = value;
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_terr_pos:
                            if (terr_Cover > -1) 
                                SyncroHW_Switch2P_WithXplane(CompDen.GPWS_TERR_SWITCH, value, ZiboCommands.B738_toggle_switch_gpws_terr, terr_Cover, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                            terr_SW = value;
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module Type, the message and the failing method,
                // and are not rethrown.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type.ToString(), e.Message, e.TargetSite)));
            }
        }


        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Hardware changes reach X-Plane only with a connector, an enabled module and a
                // non-null LocalEP.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.GPWS_TEST_PUSHBUTTON:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gpws_test);
                                break;
                            case CompDen.GPWS_FLAPS_SWITCH:
                                // Each switch change is sent together with the cached cover
                                // position and the cover command. Before any cover dataref has
                                // arrived, that position is -1.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_flap, flap_Cover, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                                break;
                            case CompDen.GPWS_GEAR_SWITCH:
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_gear, gear_Cover, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                                break;
                            case CompDen.GPWS_TERR_SWITCH:
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_terr, terr_Cover, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                                break;
                            case CompDen.GPWS_WARN_LED:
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
        /// sVal only sets bOn for the warning lamp; the three switch fields do not pass it on. The
        /// base handler runs first, without AllPmdgData.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bOn = false;

            if (sVal == "0") bOn = false;
            else if (sVal == "1") bOn = true;

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                // Each switch field triggers two syncs on the same component, guard first with the
                // flag false, then toggle with the flag true.
                case SimDefinitions.PMDG_NG3_SimVar.B738_GPWS_Flaps_Switch:
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_FLAPS_SWITCH, PMDGEvents.SetGPWSFlapsGuard, false, 1);
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_FLAPS_SWITCH, PMDGEvents.SetGPWSFlapsToggleSw, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_GPWS_Gear_Switch:
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_GEAR_SWITCH, PMDGEvents.SetGPWSGearGuard, false, 1);
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_GEAR_SWITCH, PMDGEvents.SetGPWSGearToggleSw, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_GPWS_Terr_Switch:
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_TERR_SWITCH, PMDGEvents.SetGPWSTerrGuard, false, 1);
                    SyncroSC_ToggleSW_2P(CompDen.GPWS_TERR_SWITCH, PMDGEvents.SetGPWSTerrToggleSw, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_GPWS_Warning:
                    SendDigOut(CompDen.GPWS_WARN_LED, CompType.SC_LED, bOn);
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        /// <summary>
        /// A switch change can produce two events: the guard event, sent inside the case, and the
        /// toggle event, sent at the end.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = PMDGEvents.PMDG_NG3_None;
            uint attPar = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.GPWS_TEST_PUSHBUTTON:
                    // The test event is chosen only when State is false; attPar is 1 on both
                    // edges.
                    if (!oPin.State) iEvt = PMDGEvents.SetGPWS_TestOff;
                    attPar = 1;
                    break;
                // Trace for a false State: the guard event goes out with 1, then attPar is reset
                // to 0 and the toggle event follows at the end with 0. For a true State the guard
                // event goes out with 0, and iEvt stays unset, so no toggle event follows.
                case CompDen.GPWS_FLAPS_SWITCH:
                    if (!oPin.State)
                    {
                        attPar = 1;
                        iEvt = PMDGEvents.SetGPWSFlapsToggleSw;
                    }
                    else
                    {
                        attPar = 0;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.SetGPWSFlapsGuard, attPar));
                    if (!oPin.State)
                    {
                        attPar = 0;
                    }
                    else
                    {
                        attPar = 1;
                    }
                    break;
                // Same pattern as the flaps switch, using the gear guard and toggle events.
                case CompDen.GPWS_GEAR_SWITCH:
                    if (!oPin.State)
                    {
                        attPar = 1;
                        iEvt = PMDGEvents.SetGPWSGearToggleSw;
                    }
                    else
                    {
                        attPar = 0;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.SetGPWSGearGuard, attPar));
                    if (!oPin.State)
                    {
                        attPar = 0;
                    }
                    else
                    {
                        attPar = 1;
                    }
                    break;
                // Same pattern again, using the terrain guard and toggle events.
                case CompDen.GPWS_TERR_SWITCH:
                    if (!oPin.State)
                    {
                        attPar = 1;
                        iEvt = PMDGEvents.SetGPWSTerrToggleSw;
                    }
                    else
                    {
                        attPar = 0;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.SetGPWSTerrGuard, attPar));
                    if (!oPin.State)
                    {
                        attPar = 0;
                    }
                    else
                    {
                        attPar = 1;
                    }
                    break;
            }

            // Sends the chosen test or toggle event; cases that never set iEvt send nothing here.
            if ((uint)iEvt > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, attPar));
        }
    }
}
