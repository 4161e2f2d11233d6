/*
 * Bridges the flight data recorder panel between the hardware and either X-Plane or FS2020 with
 * PMDG. The panel has a guarded two-position switch, two cover pushbuttons and an amber OFF light.
 * On X-Plane, dcSW and dcCover hold the last switch and cover positions, -1 until received, and
 * mbCover lets the first cover update after subscription resync the switch with its cover;
 * UnSubscribeXP resets all three. Cover pushbuttons begin an X-Plane command on a false pin state
 * and end it on a true one. On FS2020, received variables resync the switch or light, pins become
 * PMDG events, and standby-power updates set Power.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class FLIGHT_REC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover position from X-Plane, with positive values stored as 1; -1 means none has
        /// been received yet.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// Stays true until the first cover dataref after construction or UnSubscribeXP, and gates
        /// the one-time combined resync.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last raw switch position from X-Plane; -1 means none has been received yet.
        /// </summary>
        private float dcSW;

        public FLIGHT_REC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Flight Recorder Panel";
            Type = SimModType.SimMod_fligh_rec;
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }
        public override void AddComps()
        {
            // The two cover pushbuttons map to different cover commands and events in the input
            // handlers below.
            AddComp(CompDen.SwPs_fdr_cover, CompType.PanPushButton, PushbuttonType.BT_ON);
            AddComp(CompDen.SwPs_fdr_cover0, CompType.PanPushButton, PushbuttonType.BT_ON);
            AddComp(CompDen.SwPs_fdr_toggle, CompType.PanSwitch, SwitchType.SW_2P_ON);
            AddComp(CompDen.Ind_fdr, CompType.PanLedInd, LedType.LedAmber_1);
        }
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_fdr_off);
            SubscribeXP(ZiboDataRefs.B738_switches_fdr_pos);
            SubscribeXP(ZiboDataRefs.B738_switches_fdr_cover_pos);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_switches_fdr_cover_pos:
                            // Example: 0.6 is stored as 1, while 0 or a negative value is kept as
                            // is.
                            if (value > 0)
                            {
                                dcCover = 1;
                            }
                            else
                            {
                                dcCover = value;
                            }
                            // Fires only when the switch position is already known and this is the
                            // first cover update. The raw value is passed, not the clamped
                            // dcCover.
                            if ((dcSW > -1) && (mbCover == true))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.SwPs_fdr_toggle, dcSW, ZiboCommands.B738_toggle_switch_fdr, value, ZiboCommands.B738_toggle_switch_fdr_cover, true);
                            }
                            // Cleared after any cover update, so later cover changes only refresh
                            // dcCover.
                            mbCover = false;
                            break;
                        case ZiboDataRefs.B738_annunciator_fdr_off:
                            // The OFF annunciator float drives the LED output directly.
                            SendDigOut(CompDen.Ind_fdr, CompType.PanDigitalOutput, value);
                            break;
                        case ZiboDataRefs.B738_switches_fdr_pos:
                            // Only the first switch update after the cover is known triggers a
                            // sync. Unlike the ELT panel there is no else branch, so later switch
                            // updates just record dcSW. Example: cover 0 and then switch 1 syncs,
                            // while a later switch 0 only stores 0.
                            if ((dcCover > -1) && (dcSW == -1))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.SwPs_fdr_toggle, value, ZiboCommands.B738_toggle_switch_fdr, dcCover, ZiboCommands.B738_toggle_switch_fdr_cover, true);
                            }
                            // Stored after the check, so -1 still marks the first update during
                            // it.
                            dcSW = value;
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled == true) // Si se creó la clase moXPConnector
                {
                    if (moXPConnector?.LocalEP() != null) //Connectado?
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.SwPs_fdr_cover:
                                // A false pin state begins the cover command and a true one ends
                                // it, so X-Plane sees the command held for as long as the pin
                                // stays false.
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(ZiboCommands.B738_button_switch_cover07);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(ZiboCommands.B738_button_switch_cover07);
                                }
                                break;
                            // This button drives cover08, the same command the ELT panel uses for
                            // its cover, while the first button drives cover07.
                            case CompDen.SwPs_fdr_cover0:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(ZiboCommands.B738_button_switch_cover08);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(ZiboCommands.B738_button_switch_cover08);
                                }
                                break;
                            case CompDen.SwPs_fdr_toggle:
                                // Sent with the single fdr toggle command, the current dcCover (-1
                                // if not yet received) and the cover command.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_fdr, dcCover, ZiboCommands.B738_toggle_switch_fdr_cover);
                                break;
                            default:
                                break;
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
                // Only forwards to the base; the catch rethrows unchanged.
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Restores the constructor state, so the next subscription repeats the first-update
            // resync logic.
            dcSW = -1; dcCover = -1; mbCover = true;
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool lbActiv = false;
            // Only the exact string "1" sets lbActiv; "0" and any other text leave it false.
            // Example: "1" lights the OFF LED below, but "2" does not.
            if (sVal == "0") { lbActiv = false; } //Off
            else if (sVal == "1") { lbActiv = true; } //On

            // Base processing runs first, before the panel cases.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.flight_recorder_switch:
                    // sVal is not passed here; the GUARD and NORM events go to the shared
                    // guarded-switch sync with false and true as its last two arguments.
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.SwPs_fdr_toggle, PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_GUARD, PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_NORM, false, true);
                    break;
                case PMDG_NG3_SimVar.flight_recorder_off_light:
                    // The light is driven from lbActiv, so only "1" turns it on.
                    SendDigOut(CompDen.Ind_fdr, CompType.PanDigitalOutput, lbActiv);
                    break;
                default:
                    // Unhandled variables are logged with the module type and the variable name.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }

        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            uint mValue = 0;
            PMDGEvents iEvtID = 0;

            // Base handling runs first for every pin.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.SwPs_fdr_cover:
                    iEvtID = PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_COVER0;
                    // Both cover pins send 1 on a false pin state and 131072 on a true one, each
                    // to its own COVER0 or COVER1 event.
                    if (oPin.State == false)
                        mValue = 1;
                    else
                        mValue = 131072;
                    break;
                case CompDen.SwPs_fdr_cover0:
                    iEvtID = PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_COVER1;
                    if (oPin.State == false)
                        mValue = 1;
                    else
                        mValue = 131072;
                    break;
                case CompDen.SwPs_fdr_toggle:
                    // A false state raises GUARD with 1 here, and the final line then raises NORM
                    // with 1. A true state raises only GUARD with 0, because iEvtID stays 0.
                    if (oPin.State == false)
                    {
                        OnPmdgEvt(this, new Events.PmdgEvtArgs(PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_GUARD, 1));
                        mValue = 1;
                        iEvtID = PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_NORM;
                    }
                    else
                    {
                        OnPmdgEvt(this, new Events.PmdgEvtArgs(PMDGEvents.EVT_OH_PANEL_ELEC_FLT_RECORDER_GUARD, 0));
                        mValue = 0;
                    }
                    break;
                default:
                    break;
            }
            // Raises the chosen event only when a case set it; for the toggle this comes after the
            // GUARD event.
            if (iEvtID > 0) OnPmdgEvt(this, new Events.PmdgEvtArgs(iEvtID, mValue));
        }
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only standby power updates Power; other variables are ignored, and the base method
            // is not called.
            switch (miField)
            {
                case PMDG_NG3_SimVar.electrical_standby_power:
                    Power = value;
                    break;
            }
        }

    }
}
