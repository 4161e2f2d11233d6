/*
 * Binds a cabin door panel's two-position switch, knob and two annunciators to X-Plane or FS2020.
 * In X-Plane mode, the switch is synced to the simulator once per subscription, after both the
 * stab trim override switch dataref and its cover dataref have arrived. dcSW, dcCover and mbCover
 * track that, with -1 and true meaning nothing received yet, and UnSubscribeXP resets them. Knob
 * positions C3 and C4 begin the main electric stab trim forward or aft command when their pin goes
 * false and end it when it goes true. In FS2020 mode, PMDG door variables drive the switch and
 * LEDs, and pin changes become door lock, unlock and knob events.
 */
using JoystickConnector;
using PMDGConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.Utils;
using SimCards;
using GartevoComponents;
using GartevoFsUipc;
using VelneRex.Events;
using VelneRex.Utils;
using GartevoTCP;
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;

namespace VelneRex.Modules.Pedestal
{
    public class CabDoorIDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover position, with any positive value stored as 1, or -1 until the first cover
        /// dataref. It is also passed along when the hardware switch moves.
        /// </summary>
        float dcCover;
        /// <summary>
        /// True until the first cover dataref is handled; the cover branch syncs only while it is
        /// still true.
        /// </summary>
        bool mbCover;
        /// <summary>
        /// Last override switch position, or -1 until the first switch dataref; the switch branch
        /// syncs only while it is still -1.
        /// </summary>
        float dcSW = -1;

        public CabDoorIDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Cab Door";
            Type = SimModType.CabDoor;
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }

        public override void AddComps()
        {
            AddComp(CompDen.COMP0112_swS9, CompType.Switch, SwitchType.Switch_2Pos);
            AddComp(CompDen.COMP0113_knobS9, CompType.Rotary, RotaryType.Rotary_DiscreteStepsFree);
            AddComp(CompDen.COMP0114_ledLock, CompType.Annunciator, LedType.LightLed_On_Off);
            AddComp(CompDen.COMP0115_ledAutoUnLock, CompType.Annunciator, LedType.LightLed_On_Off);
        }

        public override void SubscribeXP()
        {
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_door_lock_fail, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_door_auto_unlk, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_flt_dk_door, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_stab_trim_overide_cover_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_stab_trim_overide_pos, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_stab_trim_overide_cover_pos:
                            // Example: a cover value of 0.5 is stored as 1, and 0 is stored as 0.
                            if (value > 0)
                            {
                                dcCover = 1;
                            }
                            else
                            {
                                dcCover = value;
                            }
                            // If the switch is already known, this first cover update completes
                            // the pair and syncs the hardware. If the cover arrives first, nothing
                            // syncs here and the switch branch does it instead.
                            if (dcSW > -1)
                            {
                                if (mbCover)
                                {
                                    SyncroHW_Switch2P_WithXplane(CompDen.COMP0112_swS9, dcSW, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide_cover, true);
                                }
                            }
                            // Cleared on every cover update, so later cover changes never re-sync.
                            mbCover = false;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_stab_trim_overide_pos:
                            // With the cover known and the switch not yet, this first switch
                            // update syncs. Once dcSW is set below, further switch updates skip
                            // the sync.
                            if (dcCover > -1)
                            {
                                if (dcSW == -1)
                                {
                                    SyncroHW_Switch2P_WithXplane(CompDen.COMP0112_swS9, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide, dcCover, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide_cover, true);
                                }
                            }
                            dcSW = value;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_door_lock_fail:
                            // Lock-fail drives COMP0115 and auto-unlock drives COMP0114, the same
                            // pairing the FS2020 handler uses.
                            SendDigOut(CompDen.COMP0115_ledAutoUnLock, CompType.LightLed, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_door_auto_unlk:
                            SendDigOut(CompDen.COMP0114_ledLock, CompType.LightLed, value);
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// X-Plane input requires a connector, Enabled and a local endpoint.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if ((moXPConnector!=null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.COMP0112_swS9:
                                // The stored cover position goes with the switch command, and it
                                // is -1 if no cover dataref has arrived yet.
                                SendXP_SW2P_Pos(oPin, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide, dcCover, XPGartevoConnector.ZiboCommands.B738_toggle_switch_stab_trim_overide_cover);
                                break;
                            case CompDen.COMP0113_knobS9:
                                switch (oPin.ConnectedPinDen)
                                {
                                    // A false pin begins the trim command and a true pin ends it,
                                    // so the command runs between the two edges. Other knob
                                    // positions send nothing.
                                    case CompPinDen.RotPosC3:
                                        if (!oPin.State)
                                        {
                                            moXPConnector?.BeginCommand(XPGartevoConnector.ZiboCommands.B738_STAB_TRIM_MAIN_ELEC_forward);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPGartevoConnector.ZiboCommands.B738_STAB_TRIM_MAIN_ELEC_forward);
                                        }
                                        break;
                                    case CompPinDen.RotPosC4:
                                        if (!oPin.State)
                                        {
                                            moXPConnector?.BeginCommand(XPGartevoConnector.ZiboCommands.B738_STAB_TRIM_MAIN_ELEC_aft);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPGartevoConnector.ZiboCommands.B738_STAB_TRIM_MAIN_ELEC_aft);
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Resetting the sentinels makes the next subscription sync the switch again once both
            // datarefs arrive.
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // bVal is true only for "1"; anything else counts as off.
            bool bVal = false;
            if (sVal == "0") bVal = false;
            else if (sVal == "1") bVal = true;
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.VAR_ENTRY_DOOR_1:
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.COMP0112_swS9, PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_UNLOCK, PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_LOCK, false, true);
                    break;
                case PMDG_NG3_SimVar.VAR_ENTRY_DOOR_1_AUTO_UNLOCK:
                    SendDigOut(CompDen.COMP0114_ledLock, CompType.LightLed, bVal);
                    break;
                case PMDG_NG3_SimVar.VAR_ENTRY_DOOR_1_UNLOCK_FAIL:
                    SendDigOut(CompDen.COMP0115_ledAutoUnLock, CompType.LightLed, bVal);
                    break;
                // Open-fail is recognised but drives nothing, so it is not logged as unmanaged.
                case PMDG_NG3_SimVar.VAR_ENTRY_DOOR_1_OPEN_FAIL:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        /// <summary>
        /// Turns hardware pin changes into PMDG door events in FS2020 mode. Any event left in
        /// iPMDGEvt is sent once at the end.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iPMDGEvt = 0;
            uint iParam = 0;
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.COMP0112_swS9:
                    // A false pin sends unlock with 1 right away, then lock with 1 at the end. A
                    // true pin sends only unlock with 0, since iPMDGEvt stays 0.
                    if (!oPin.State)
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_UNLOCK, 1));
                        iParam = 1;
                        iPMDGEvt = PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_LOCK;
                    }
                    else
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_UNLOCK, 0));
                        iParam = 0;
                    }
                    break;
                case CompDen.COMP0113_knobS9:
                    iPMDGEvt = PMDGEvents.EVT_OVERHEAD_CABIN_DOOR_LEVEL_SET_KNOB;
                    // Every knob pin change, on either edge, sends the level-set event with 52
                    // minus the pin number, so pin 50 gives 2.
                    iParam = (uint)(52 - oPin.IOPinNo);
                    break;
            }
            if (iPMDGEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iPMDGEvt, iParam));
            }
        }

    }

}
