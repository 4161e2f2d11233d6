/*
 * Connects a hardware panel with two drive-disconnect switches, a guarded standby-power switch and
 * three annunciator lamps to either X-Plane or the FS2020 PMDG aircraft. On the X-Plane path,
 * subscribed datarefs arrive in ReceiveDataFromXplaneServer, which drives the lamps and caches
 * cover and switch positions so the hardware switches can be brought into line with the simulator.
 * Hardware pin changes go the other way through ManageSimCardDigInputXP, which passes the cached
 * cover value along with the switch commands. UnSubscribeXP puts those cached fields back to the
 * constructor's unknown values, so a later subscription starts the synchronisation afresh. On the
 * FS2020 path, PMDG variables update lamps and switches, and pin changes become PMDG events.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using SManager = VelneRex.CylaRix;
using GartevoComponents.Events;
using SimMod_IDC = VelneRex.Modules.SimMod_IDC;
using XPConnector = XPGartevoConnector.XPlaneConnector;
using XPDataRefState = XPGartevoConnector.DataRefState;
using XPProps = XPGartevoConnector.DataRefPropertyNames;
using XPCommandRefState = XPGartevoConnector.CommandRefState;
using XPCommands = XPGartevoConnector.ZiboCommands;
using XPDataRefs = XPGartevoConnector.ZiboDataRefs;
using VelneRex.Events;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// The component list, the simulator mappings and the switch synchronisation state all live in
    /// the overrides and fields below.
    /// </summary>
    public class I5_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover positions read from X-Plane, held at -1 until the first reading arrives; any
        /// positive reading is stored as 1, and other readings are stored as received.
        /// </summary>
        private float dis1Cover;
        private float dis2Cover;
        private float stbPwrCover;

        /// <summary>
        /// Set until the first reading of each cover has been handled, so the cover case syncs its
        /// switch at most once, on that first reading.
        /// </summary>
        private bool mb_dis1Cover;
        private bool mb_dis2Cover;
        private bool mb_stbPwrCover;

        /// <summary>
        /// Last switch positions read from X-Plane, held at -1 until the first reading; the cover
        /// and switch cases compare against -1 to tell whether the other value of the pair has
        /// already arrived.
        /// </summary>
        private float dis1SW;
        private float dis2SW;
        private float stbPwrSW;

        public I5_IDC(SManager oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Generator Drive and Standby Power Panel";
            this.Type = SimModType.I5_IDC;

            // special properties for XP controls

            this.dis1Cover = -1;
            this.dis2Cover = -1;
            this.stbPwrCover = -1;

            this.dis1SW = -1;
            this.dis2SW = -1;
            this.stbPwrSW = -1;

            // Starting true arms the one-time synchronisation that each cover case performs on its
            // first reading.
            this.mb_dis1Cover = true;
            this.mb_dis2Cover = true;
            this.mb_stbPwrCover = true;

        }

        /// <summary>
        /// Registers the six panel components; the CompDen values used here are the same ones that
        /// the input and output handlers below switch on.
        /// </summary>
        public override void AddComps()
        {
            AddComp(SimDefinitions.CompDen.I5_DriveDisconnect1SW, SimDefinitions.CompType.SWITCH,SimDefinitions.SwitchType.SPW_ON_OFF_9025);
            AddComp(SimDefinitions.CompDen.I5_DriveDisconnect2SW, SimDefinitions.CompType.SWITCH,SimDefinitions.SwitchType.SPW_ON_OFF_9025);
            AddComp(SimDefinitions.CompDen.I5_StandbyPwrSW, SimDefinitions.CompType.SWITCH,SimDefinitions.SwitchType.SPW_SWITCH_GUARD_9027);
            AddComp(SimDefinitions.CompDen.I5_StandbyPwrOFF_WH, SimDefinitions.CompType.LED, SimDefinitions.LedType.ANNUNCIATOR);
            AddComp(SimDefinitions.CompDen.I5_Drive1_AM, SimDefinitions.CompType.LED, SimDefinitions.LedType.ANNUNCIATOR);
            AddComp(SimDefinitions.CompDen.I5_Drive2_AM, SimDefinitions.CompType.LED, SimDefinitions.LedType.ANNUNCIATOR);
        }

        /// <summary>
        /// Each dataref is registered with the same argument 25 before the base subscriptions run;
        /// the cover and switch position refs must be among them for the synchronisation in
        /// ReceiveDataFromXplaneServer to happen.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(XPDataRefs.B738_annunciator_drive1, 25);
            SubscribeXP(XPDataRefs.B738_annunciator_drive2, 25);
            SubscribeXP(XPDataRefs.B738_annunciator_standby_pwr_off, 25);
            SubscribeXP(XPDataRefs.B738_button_switch_cover_position3, 25);
            SubscribeXP(XPDataRefs.B738_button_switch_cover_position4, 25);
            SubscribeXP(XPDataRefs.B738_button_switch_cover_position5, 25);
            SubscribeXP(XPDataRefs.B738_one_way_switch_drive_disconnect1_pos, 25);
            SubscribeXP(XPDataRefs.B738_one_way_switch_drive_disconnect2_pos, 25);
            SubscribeXP(XPDataRefs.B738_electric_standby_bat_pos, 25);

            base.SubscribeXP();
        }

        /// <summary>
        /// String dataref values are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value) { }

        /// <summary>
        /// While the module is enabled, handles each numeric dataref update: lamps get 0 or 1,
        /// cover and switch positions are cached, and the base handler then sees every dataref.
        /// Exceptions are logged rather than rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {

            // Syncronization between HW and XP. Manages the covers to click on the switches, and the switches

            try
            {
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        case XPDataRefs.B738_button_switch_cover_position3:
                            // Readings above zero are stored as 1, so a partly open cover reading
                            // such as 0.4 counts as open.
                            if (value > 0)
                                stbPwrCover = 1;
                            else
                                stbPwrCover = value;

                            // Covers the case where the cover arrives after the switch: the switch
                            // position is already known and this is the cover's first reading, so
                            // the switch is synced now with the fresh cover value and the cover
                            // command. For example, if a switch reading of 1 came first, stbPwrSW
                            // is 1 and this runs once; later cover readings skip it.
                            if (stbPwrSW > -1 && mb_stbPwrCover)
                                SyncroHW_Switch3P_WithXplane(CompDen.I5_StandbyPwrSW,stbPwrSW, XPCommands.B738_switch_standby_bat_left, XPCommands.B738_switch_standby_bat_right, true, 1, value, XPCommands.B738_button_switch_cover03);

                            // Cleared whichever branch ran, so a cover that arrives before its
                            // switch never syncs here; the switch case handles that order instead.
                            mb_stbPwrCover = false;

                            break;

                        case XPDataRefs.B738_button_switch_cover_position4:
                            if (value > 0)
                                dis1Cover = 1;
                            else
                                dis1Cover = value;

                            // Same first-reading synchronisation as the standby cover, but through
                            // the two-position helper with the drive 1 disconnect commands.
                            if (dis1SW > -1 && mb_dis1Cover)
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect1SW,dis1SW, XPCommands.B738_one_way_switch_drive_disconnect1, XPCommands.B738_one_way_switch_drive_disconnect1_off, value, XPCommands.B738_button_switch_cover04, false);

                            mb_dis1Cover = false;

                            break;

                        case XPDataRefs.B738_button_switch_cover_position5:
                            if (value > 0)
                                dis2Cover = 1;
                            else
                                dis2Cover = value;

                            // Drive 2 counterpart of the drive 1 cover synchronisation above.
                            if (dis2SW > -1 && mb_dis2Cover)
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect2SW, dis2SW, XPCommands.B738_one_way_switch_drive_disconnect2, XPCommands.B738_one_way_switch_drive_disconnect2_off, value, XPCommands.B738_button_switch_cover05, false);

                            mb_dis2Cover = false;

                            break;

                        case XPDataRefs.B738_annunciator_drive1:
                            // Annunciator readings are reduced to 0 or 1 before they drive the
                            // lamp output; for example, 0.7 becomes 1, while 0 and negative values
                            // pass through unchanged.
                            if (value > 0)
                                value = 1;

                            this.SendDigOut(CompDen.I5_Drive1_AM, CompType.OUTPUT, value);
                            break;

                        case XPDataRefs.B738_annunciator_drive2:
                            if (value > 0)
                                value = 1;

                            this.SendDigOut(CompDen.I5_Drive2_AM, CompType.OUTPUT, value);
                            break;

                        case XPDataRefs.B738_annunciator_standby_pwr_off:
                            if (value > 0)
                                value = 1;

                            this.SendDigOut(CompDen.I5_StandbyPwrOFF_WH, CompType.OUTPUT, value);
                            break;

                        case XPDataRefs.B738_electric_standby_bat_pos:

                            // Covers the case where the switch arrives after the cover: if the
                            // cover is known and this is the switch's first reading, the sync
                            // includes the cover value and cover command. Otherwise -1 and a null
                            // command go in the cover slots.
                            if (stbPwrCover > -1 && stbPwrSW == -1)
                                SyncroHW_Switch3P_WithXplane( CompDen.I5_StandbyPwrSW, value, XPCommands.B738_switch_standby_bat_left, XPCommands.B738_switch_standby_bat_right, true, 1, stbPwrCover, XPCommands.B738_button_switch_cover03);
                            else
                                SyncroHW_Switch3P_WithXplane(CompDen.I5_StandbyPwrSW ,value, XPCommands.B738_switch_standby_bat_left, XPCommands.B738_switch_standby_bat_right, true, 1, -1, null);
                            
                            // Stored after the sync, so the -1 test above is true only on the
                            // first reading, and so a later first cover reading can see this
                            // position.
                            stbPwrSW = value;
                            break;

                        case XPDataRefs.B738_one_way_switch_drive_disconnect1_pos:

                            // On the first switch reading with a known cover, the cover is
                            // included; otherwise the overload that takes two flags in place of
                            // the cover arguments is used.
                            if (dis1Cover > -1 && dis1SW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect1SW, value, XPCommands.B738_one_way_switch_drive_disconnect1, XPCommands.B738_one_way_switch_drive_disconnect1_off, dis1Cover, XPCommands.B738_button_switch_cover04, false);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect1SW, value, XPCommands.B738_one_way_switch_drive_disconnect1, XPCommands.B738_one_way_switch_drive_disconnect1_off, false, true);

                            // Stored after the sync for the same first-reading reason as the
                            // standby switch.
                            dis1SW = value;
                            break;

                        case XPDataRefs.B738_one_way_switch_drive_disconnect2_pos:

                            if (dis2Cover > -1 && dis2SW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect2SW,value, XPCommands.B738_one_way_switch_drive_disconnect2, XPCommands.B738_one_way_switch_drive_disconnect2_off, dis2Cover, XPCommands.B738_button_switch_cover05, false);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.I5_DriveDisconnect2SW,value, XPCommands.B738_one_way_switch_drive_disconnect2, XPCommands.B738_one_way_switch_drive_disconnect2_off, false, true);
                            
                            // Stored after the sync for the same first-reading reason as the
                            // standby switch.
                            dis2SW = value;
                            break;
                    }

                    // basic receive
                    base.ReceiveDataFromXplaneServer(dataref, value); 

                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Forwards hardware pin changes to X-Plane only when a connector exists, the module is
        /// enabled and the connector reports a local endpoint. Each switch sends its position
        /// commands together with its cached cover value and cover command; the cover value may
        /// still be -1 if no cover reading has arrived.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null && this.Enabled)
                {

                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // toogle switch input

                            case CompDen.I5_StandbyPwrSW:

                                SendXP_SW3P_Pos(oPin, XPCommands.B738_switch_standby_bat_left, XPCommands.B738_switch_standby_bat_right, stbPwrCover, XPCommands.B738_button_switch_cover03);

                                break;

                            case CompDen.I5_DriveDisconnect1SW:

                                SendXP_SW2P_Pos(oPin, XPCommands.B738_one_way_switch_drive_disconnect1, XPCommands.B738_one_way_switch_drive_disconnect1_off, dis1Cover, XPCommands.B738_button_switch_cover04);

                                break;

                            case CompDen.I5_DriveDisconnect2SW:

                                SendXP_SW2P_Pos(oPin, XPCommands.B738_one_way_switch_drive_disconnect2, XPCommands.B738_one_way_switch_drive_disconnect2_off, dis2Cover, XPCommands.B738_button_switch_cover05);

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
            // Power handling is done by the base class.
            base.SetModPowerXP(value);

            bool bPower = this.Power;

        }

        /// <summary>
        /// The base unsubscription runs first; then the cached covers, switches and one-time flags
        /// return to their constructor values, so the next subscription repeats the first-reading
        /// synchronisation.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

            // special properties for XP controls
            this.dis1Cover = -1;
            this.dis2Cover = -1;
            this.stbPwrCover = -1;

            this.dis1SW = -1;
            this.dis2SW = -1;
            this.stbPwrSW = -1;

            this.mb_dis1Cover = true;
            this.mb_dis2Cover = true;
            this.mb_stbPwrCover = true;
        }


        #region PMDG FS2020 Events

        /// <summary>
        /// Handles a PMDG variable update: the base handler sees it first, then the switch
        /// variables re-sync the hardware switches with their guard events and the lamp variables
        /// drive the annunciators.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar iField, string sVal,
                                                                    List<SimDefinitions.PmdgData> AllPmdgData = null)
        {
            // Only the strings "0" and "1" are recognised; any other text, including null, leaves
            // bVal false, so the lamp output is sent false.
            bool bVal = false;

            if (sVal == "0")
                bVal = false;
            else if (sVal == "1")
                bVal = true;

            // Called without AllPmdgData, so the base receives that parameter's default value.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // Syncronization with HW for switches
            switch (iField)
            {
                case SimDefinitions.PMDG_NG3_SimVar.B747_8_IDG1_DISC:
                    // Both disconnect switches use the two-position guard helper, while the
                    // standby switch uses the three-position helper with 1 as its last argument.
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.I5_DriveDisconnect1SW, PMDGEvents.EVT_OH_ELEC_IDG_1_DISCONNECT, PMDGEvents.EVT_OH_ELEC_IDG_1_DISCONNECT_GUARD, false, false);
                    break;

                case SimDefinitions.PMDG_NG3_SimVar.B747_8_IDG2_DISC:
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.I5_DriveDisconnect2SW, PMDGEvents.EVT_OH_ELEC_IDG_2_DISCONNECT, PMDGEvents.EVT_OH_ELEC_IDG_2_DISCONNECT_GUARD, false, false);
                    break;

                case SimDefinitions.PMDG_NG3_SimVar.B747_8_STBYPWRSW_Position:
                    SyncroSC_ToggleSW_WithGuard3P(CompDen.I5_StandbyPwrSW, PMDGEvents.EVT_OH_ELEC_STANDBY_POWER, PMDGEvents.EVT_OH_ELEC_STANDBY_POWER_GUARD, 1);
                    break;

                case SimDefinitions.PMDG_NG3_SimVar.B747_8_STBYPWRSW_OFF:
                    this.SendDigOut(CompDen.I5_StandbyPwrOFF_WH, CompType.OUTPUT, bVal);
                    break;

                case SimDefinitions.PMDG_NG3_SimVar.B747_8_IDG1_DISC_LIGHT:
                    this.SendDigOut(CompDen.I5_Drive1_AM, CompType.OUTPUT, bVal);
                    break;

                case SimDefinitions.PMDG_NG3_SimVar.B747_8_IDG2_DISC_LIGHT:
                    this.SendDigOut(CompDen.I5_Drive2_AM, CompType.OUTPUT, bVal);
                    break;

                // Any other variable is only logged as not handled.
                default:
                    this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Turns hardware pin changes into PMDG events after the base handler runs. miscEvent stays
        /// 0 unless a branch sets it, and only a nonzero value triggers the extra event at the end,
        /// so a guard event always follows its disconnect event.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents miscEvent = 0;
            UInt32 miscParm = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            // FS2020 events to manage, specific for Events generated in this module
            switch (oPin.ConnectedCompID)
            {
                case CompDen.I5_DriveDisconnect1SW:

                    // A false pin sends disconnect with parameter 1 and then queues the guard
                    // event; a true pin sends parameter 0 and queues nothing, because miscEvent
                    // stays 0.
                    if (!oPin.State)
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_IDG_1_DISCONNECT,1));
                        miscParm = 0;
                        miscEvent = PMDGEvents.EVT_OH_ELEC_IDG_1_DISCONNECT_GUARD;
                    }
                    else
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_IDG_1_DISCONNECT, 0));
                        miscParm = 0;
                    }

                    break;

                case CompDen.I5_DriveDisconnect2SW:

                    // Same pattern as drive 1: a false pin sends disconnect with parameter 1
                    // followed by the guard event.
                    if (!oPin.State)
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_IDG_2_DISCONNECT,1));
                        miscParm= 0;
                        miscEvent = PMDGEvents.EVT_OH_ELEC_IDG_2_DISCONNECT_GUARD;
                    }
                    else
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_IDG_2_DISCONNECT, 0));
                        miscParm = 0;
                    }

                    break;

                case CompDen.I5_StandbyPwrSW:

                    // The standby switch goes through the shared three-position helper, which
                    // receives 2 along with both the switch and guard events, so nothing is queued
                    // here for the final step.
                    SendSCEvent_ToggleSW_WithGuard_3P(oPin, 2, PMDGEvents.EVT_OH_ELEC_STANDBY_POWER, PMDGEvents.EVT_OH_ELEC_STANDBY_POWER_GUARD);

                    break;
            }

            // Determine if miscEvent is required to be called and execute
            if (miscEvent > 0)
            {
                // Sent with parameter 0, because every branch that sets miscEvent also sets
                // miscParm to 0.
                OnPmdgEvt(this, new PmdgEvtArgs(miscEvent, miscParm));
            }
        }

        #endregion

    }
}
