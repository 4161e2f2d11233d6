/*
 * Keeps the module's two rotary pots and the simulator's display-unit selectors in step, both on
 * the X-Plane path and on the FS2020 PMDG path. On X-Plane, SubscribeXP registers this location's
 * two datarefs. ReceiveDataFromXplaneServer stores each incoming value in the matching
 * previous-position field and resyncs the pot. ManageSimCardDigInputXP passes those same fields by
 * reference when a pot moves, so both directions share that state. On FS2020, four EFIS variables
 * resync the pots, and pot pin changes become PMDG events whose position parameter is mirrored on
 * the left location.
 */
using System;
using SimCards;
using VelneRex;
using VelneRex.Events;
using SimDefinitions;
using XPGartevoConnector;


namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// One instance per configured location; the location picks the dataref pair, command pair and
    /// PMDG event set that every handler below uses.
    /// </summary>
    public class DS_IDC : SimMod_IDC
    {
        #region -------- Attributs -----------		
        /// <summary>
        /// Last known Pot1 position, written by ReceiveDataFromXplaneServer and passed by ref to
        /// SendXP_RotPos3 in ManageSimCardDigInputXP; the captain and first-officer datarefs both
        /// write here, and one instance subscribes to only one of them.
        /// </summary>
        private Single mainDU_RotPrevPos;
        /// <summary>
        /// Same role as mainDU_RotPrevPos, for Pot2 and the lower-DU datarefs.
        /// </summary>
        private Single lowerDU_RotPrevPos;
        #endregion

        #region -------- Constructeur -----------		
        /// <summary>
        /// All arguments go to the base; the connector is optional, and MIP leaves it out when it
        /// builds this module for the FS2020 service.
        /// </summary>
        public DS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
        : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "DS";

            // Type is set only for the two side locations; any other location keeps the Type the
            // base constructor gave.
            if (oIdcMod.Location == ModLoc.RightSIdc)
                Type = SimModType.DS;
            else if (oIdcMod.Location == ModLoc.LeftSIdc)
                Type = SimModType.DSAndSWS;

            // Both positions start at 0 until the first dataref value or pot change arrives.
            mainDU_RotPrevPos = 0;
            lowerDU_RotPrevPos = 0;
        }
        #endregion

        #region -------- Add only used Comps & Hysteresis -----------	
        /// <summary>
        /// Declares the only two components the handlers below switch on; pins from any other
        /// component fall through their switches without effect.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.Pot1, CompType.Rotary, RotaryType.Rotary_Pot);
            AddComp(CompDen.Pot2, CompType.Rotary, RotaryType.Rotary_Pot);
        }
        #endregion

        #region -------- Sending XP Commands to XPServer on XP events (through DataRefs) -----------	
        /// <summary>
        /// RightSIdc subscribes the captain datarefs and LeftSIdc the first-officer ones; any other
        /// location subscribes nothing here but still reaches base.SubscribeXP.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.RightSIdc:

                    SubscribeXP(ZiboDataRefs.B738_display_units_idu_cpt, 25);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_lower_du_capt, 25);

                    break;

                case ModLoc.LeftSIdc:

                    SubscribeXP(ZiboDataRefs.B738_display_units_idu_fo, 25);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_lower_du_fo, 25);

                    break;
            }
            base.SubscribeXP();
        }

        /// <summary>
        /// Values are dropped while the module is disabled, and base is not called then either; any
        /// exception is logged with the module Type and not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(String dataref, Single value)  // Event controller for subscribed datarefs. 
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_display_units_idu_cpt:
                            // The position is stored before the hardware sync, so the field
                            // ManageSimCardDigInputXP passes by ref already holds the simulator's
                            // latest value.
                            mainDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.Pot1, value, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_right, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_left, true); 	// Clock behavior
                            break;

                        case ZiboDataRefs.B738_display_units_idu_fo:
                            mainDU_RotPrevPos = value;
                            // First-officer cases pass the left command before the right, the
                            // reverse of the captain cases, and ManageSimCardDigInputXP uses the
                            // same order for each side.
                            SyncroHW_Rotary_WithXplane(CompDen.Pot1, value, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_left, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_right, true); 	// Clock behavior
                            break;

                        case ZiboDataRefs.B738_toggle_switch_lower_du_capt:
                            lowerDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.Pot2, value, ZiboCommands.B738_toggle_switch_lower_du_capt_right, ZiboCommands.B738_toggle_switch_lower_du_capt_left, true); 	// Clock behavior
                            break;

                        case ZiboDataRefs.B738_toggle_switch_lower_du_fo:
                            lowerDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.Pot2, value, ZiboCommands.B738_toggle_switch_lower_du_fo_left, ZiboCommands.B738_toggle_switch_lower_du_fo_right, true); 	// Clock behavior
                            break;
                    }

                    // Base handling runs after the module-specific sync for every dataref,
                    // including ones not matched above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception Exc)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type.ToString(), Exc.Message, Exc.TargetSite)));
            }
        }
        #endregion

        #region -------- Sending Messages to Flight Sim on Sismocards Events -----------	
        /// <summary>
        /// Runs only when a connector with a local endpoint exists and the module is enabled.
        /// RightSIdc uses the captain commands; every other location falls into the else branch
        /// with the first-officer commands.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)   				// Switch Event Manager
        {
            try
            {
                if ((moXPConnector != null) && (Enabled) && (moXPConnector?.LocalEP() != null))
                {
                    if (Location == ModLoc.RightSIdc)
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.Pot1:
                                // The previous position goes by ref so SendXP_RotPos3 works on the
                                // same field that incoming datarefs update.
                                SendXP_RotPos3(oPin, ref mainDU_RotPrevPos, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_right, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_left);
                                break;

                            case CompDen.Pot2:
                                SendXP_RotPos3(oPin, ref lowerDU_RotPrevPos, ZiboCommands.B738_toggle_switch_lower_du_capt_right, ZiboCommands.B738_toggle_switch_lower_du_capt_left);
                                break;
                        }
                    else
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.Pot1:
                                SendXP_RotPos3(oPin, ref mainDU_RotPrevPos, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_left, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_right);
                                break;

                            case CompDen.Pot2:
                                SendXP_RotPos3(oPin, ref lowerDU_RotPrevPos, ZiboCommands.B738_toggle_switch_lower_du_fo_left, ZiboCommands.B738_toggle_switch_lower_du_fo_right);
                                break;
                        }
                }
            }
            catch (Exception Exc)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type.ToString(), Exc.Message, Exc.TargetSite)));
            }
        }
        #endregion

        #region -------- Sending Commands to FlightSim on PMDG Sim Events -----------		
        /// <summary>
        /// Base handling runs first for every field. The _L variables drive the pots only on
        /// RightSIdc and the _R ones only on other locations. A matched field on the wrong side is
        /// ignored silently, while any other field is logged as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, String sVal, System.Collections.Generic.List<PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, AllPmdgData);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_MinimumsMode_L:
                        if (Location == ModLoc.RightSIdc) SyncroSC_RotPos(CompDen.Pot1, sVal, PMDGEvents.EVT_OH_EFIS_DSP_REFEREN_1_LEFT, false, false);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_ND_Format_1_L:
                        if (Location == ModLoc.RightSIdc) SyncroSC_RotPos(CompDen.Pot2, sVal, PMDGEvents.EVT_OH_EFIS_DSP_LOWER_LEFT, false, false);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_MinimumsMode_R:
                        // The two non-RightSIdc cases pass true as the first flag, where the
                        // RightSIdc cases pass false.
                        if (Location != ModLoc.RightSIdc) SyncroSC_RotPos(CompDen.Pot1, sVal, PMDGEvents.EVT_OH_EFIS_DSP_REFEREN_2_RIGHT, true, false);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_ND_Format_1_R:
                        if (Location != ModLoc.RightSIdc) SyncroSC_RotPos(CompDen.Pot2, sVal, PMDGEvents.EVT_OH_EFIS_DSP_LOWER_RIGHT, true, false);
                        break;

                    default:
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception Exc)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type.ToString(), Exc.Message, Exc.TargetSite)));
            }
        }

        /// <summary>
        /// Acts only on a non-null pin whose State is false; pins reporting true return before base
        /// handling runs.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)          // Switch Event Manager
        {
            if (oPin == null || oPin.State)
                return;

            try
            {
                PMDGEvents iPMDG_Evt = 0;
                UInt32 iPMDG_EvtParam = 0;

                // Base handling runs before the pot mapping, even for pins that are not pots.
                base.ManageSimCardDigInputFS2020(oPin);

                // Pin denominations from 29 up map to selector positions, 29 giving index 0 and 33
                // giving 4; Pot1 accepts 0 to 4, Pot2 0 to 2, and anything outside returns with no
                // event.
                Int32 iRelIdx = (Int32)oPin.ConnectedPinDen - 29;

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.Pot1:
                        if (iRelIdx < 0 || iRelIdx >= 5) return;
                        if (Location == ModLoc.RightSIdc)
                        {
                            iPMDG_Evt = PMDGEvents.EVT_OH_EFIS_DSP_REFEREN_1_LEFT;
                            iPMDG_EvtParam = (UInt32)iRelIdx;
                        }
                        else if (Location == ModLoc.LeftSIdc)
                        {
                            iPMDG_Evt = PMDGEvents.EVT_OH_EFIS_DSP_REFEREN_2_RIGHT;
                            // The left location reverses the order: index 1 (pin 30) is sent as 4
                            // - 1 = 3, index 4 as 0.
                            iPMDG_EvtParam = (UInt32)(4 - iRelIdx);
                        }
                        break;

                    case CompDen.Pot2:
                        if (iRelIdx < 0 || iRelIdx >= 3) return;
                        if (Location == ModLoc.RightSIdc)
                        {
                            iPMDG_Evt = PMDGEvents.EVT_OH_EFIS_DSP_LOWER_LEFT;
                            iPMDG_EvtParam = (UInt32)iRelIdx;
                        }
                        else if (Location == ModLoc.LeftSIdc)
                        {
                            iPMDG_Evt = PMDGEvents.EVT_OH_EFIS_DSP_LOWER_RIGHT;
                            // Same mirroring over three positions: index 0 becomes 2, index 2
                            // becomes 0.
                            iPMDG_EvtParam = (UInt32)(2 - iRelIdx);
                        }
                        break;
                }

                // iPMDG_Evt stays 0 when the location is neither side or the component is not a
                // pot, so no event is raised then.
                if (iPMDG_Evt > 0)
                    OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(iPMDG_Evt, iPMDG_EvtParam));
            }
            catch (Exception Exc)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type.ToString(), Exc.Message, Exc.TargetSite)));
            }
        }
        #endregion
    }
}
