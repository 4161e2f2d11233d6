/*
 * Bridges the emergency locator transmitter panel, a guarded two-position switch plus an amber
 * annunciator, between the hardware and X-Plane. FS2020 PMDG data is received only to be logged.
 * The X-Plane path keeps the last switch and cover positions in dcSW and dcCover, both -1 until
 * their first dataref arrives. mbCover lets the switch be resynced together with its cover once
 * both are first known, whichever arrives second. Hardware switch changes go to X-Plane with the
 * current cover value and the cover command, and UnSubscribeXP restores the initial state.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Modules.CDU;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class ELT_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover position from X-Plane; any positive value is stored as 1, and -1 means none
        /// has been received yet.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// Stays true until the first cover dataref after construction or UnSubscribeXP, and gates
        /// the one-time combined resync in the cover case.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last raw switch position from X-Plane; -1 means none has been received yet.
        /// </summary>
        private float dcSW;
        private CDU_Eth oTempCDU;

        public ELT_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ELT Panel";
            Type = SimModType.SimMod_ELT;
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }
        public override void AddComps()
        {
            AddComp(CompDen.SwPos_ELT, CompType.PanSwitch, SwitchType.SW_2P_ON);
            // The same CompDen value is registered twice, once as the switch and once as the amber
            // LED, so the annunciator output below also targets SwPos_ELT.
            AddComp(CompDen.SwPos_ELT, CompType.PanLedInd, LedType.LedAmber_1);
        }
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_elt);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position8);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_elt);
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
                        case ZiboDataRefs.B738_button_switch_cover_position8:
                            // Example: a cover value of 0.6 is stored as 1, while 0 or a negative
                            // value is stored unchanged.
                            if (value > 0)
                            {
                                dcCover = 1;
                            }
                            else
                            {
                                dcCover = value;
                            }
                            // Runs only when the switch arrived first and this is the first cover
                            // update. The earlier switch sync ran without the cover, so this one
                            // adds it. The raw value is passed, not the clamped dcCover.
                            if ((dcSW > -1) && (mbCover == true))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.SwPos_ELT, dcSW, ZiboCommands.B738_toggle_switch_elt_on, ZiboCommands.B738_toggle_switch_elt_arm, value, ZiboCommands.B738_button_switch_cover08, true);
                            }
                            // Cleared on every cover update, so later cover changes only refresh
                            // dcCover.
                            mbCover = false;
                            break;
                        case ZiboDataRefs.B738_annunciator_elt:
                            // The annunciator float drives the digital output of the component
                            // registered under SwPos_ELT.
                            SendDigOut(CompDen.SwPos_ELT, CompType.PanDigitalOutput, value);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_elt:
                            // If the cover is already known and this is the first switch update,
                            // switch and cover are synced together. Otherwise the switch is synced
                            // alone with the on and arm commands. Example: cover 0 and then switch
                            // 1 takes the first branch, and a later switch 0 takes the second.
                            if ((dcCover > -1) && (dcSW == -1))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.SwPos_ELT, value, ZiboCommands.B738_toggle_switch_elt_on, ZiboCommands.B738_toggle_switch_elt_arm, dcCover, ZiboCommands.B738_button_switch_cover08, true);
                            }
                            else
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.SwPos_ELT, value, ZiboCommands.B738_toggle_switch_elt_on, ZiboCommands.B738_toggle_switch_elt_arm, false, true);
                            }
                            // Stored after the sync, so the check above still sees -1 on the first
                            // update.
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
                            case CompDen.SwPos_ELT:
                                // The on and arm commands go with dcCover and the cover command;
                                // dcCover is -1 if no cover dataref has arrived yet.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_elt_on, ZiboCommands.B738_toggle_switch_elt_arm, dcCover, ZiboCommands.B738_button_switch_cover08);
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
            if (sVal == "0") { } //Off
            else if (sVal == "1") { } //On

            // After base processing, every PMDG variable is logged as not managed by this panel.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));

        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            uint mValue = 0;
            PMDGEvents iEvtID = 0;

            // Base handling runs first for every pin.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.SwPos_ELT:
                    // Inverted mapping: a false pin state yields 1 and a true one yields 0.
                    if (oPin.State == false)
                        mValue = 1;
                    else
                        mValue = 0;
                    break;
                default:
                    break;
            }
            if (iEvtID > 0) OnPmdgEvt(this, new Events.PmdgEvtArgs(iEvtID, mValue));
        }
    }
}
