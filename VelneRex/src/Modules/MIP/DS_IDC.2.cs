/*
 * Keeps two three-position rotary selectors in step with the simulator in both directions, for one
 * side of the panel. On the XP path, ReceiveDataFromXplaneServer stores each selector's latest
 * simulator position and re-syncs the hardware. ManageSimCardDigInputXP then turns a hardware move
 * into step commands by comparing against that same stored position, so the two methods share
 * mainDU_RotPrevPos and lowerDU_RotPrevPos. On the FS2020 path, simulator variables re-sync the
 * hardware, and a pin that goes false becomes an event whose parameter is computed from the pin
 * number. Location, taken from the config in the constructor, chooses the capt or fo identifiers
 * throughout.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using XPGartevoConnector;
using SimDefinitions.Events;

namespace VelneRex.Modules.MIP
{
    public class DS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last known position of the main selector. The incoming-data handler overwrites it, and
        /// SendXP_RotPos3 receives it by ref. One field serves both sides because SubscribeXP here
        /// registers only the datarefs of this instance's own side.
        /// </summary>
        private float mainDU_RotPrevPos;
        /// <summary>
        /// Same role as mainDU_RotPrevPos, but for the lower selector.
        /// </summary>
        private float lowerDU_RotPrevPos;

        public DS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "DS";

            // A Location other than LEFT or RIGHT leaves Type as the base constructor set it.
            if (oIdcMod.Location == ModLoc.LEFT)
                Type = SimModType.DS_LEFT_IDC;
            else if (oIdcMod.Location == ModLoc.RIGHT)
                Type = SimModType.DS_RIGHT_IDC;

            // Both positions read 0 until the first simulator value arrives.
            mainDU_RotPrevPos = 0;
            lowerDU_RotPrevPos = 0;
        }

        /// <summary>
        /// These CompDen ids are the values that both digital-input handlers switch on.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.IDC_V2_ROT_MainDU, CompType.RotaryMS, RotaryType.Rotary3POS);
            AddComp(CompDen.IDC_V2_ROT_LowerDU, CompType.RotaryMS, RotaryType.Rotary3POS);
        }

        public override void SubscribeXP()
        {
            // Only LEFT and RIGHT subscribe to selector datarefs here; any other location still
            // reaches base.SubscribeXP.
            switch (Location)
            {
                case ModLoc.LEFT:
                    SubscribeXP(ZiboDataRefs.B738_display_units_idu_cpt);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_lower_du_capt);
                    break;
                case ModLoc.RIGHT:
                    SubscribeXP(ZiboDataRefs.B738_display_units_idu_fo);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_lower_du_fo);
                    break;
            }

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {

            try
            {
                if (Enabled)
                {
                    #region traitements Boeing

                    // The case labels are literal dataref paths and must match what SubscribeXP
                    // registered; a mismatch means the value reaches only the base handler.
                    switch (dataref)
                    {
                        case "laminar/B738/display_units/idu_cpt":
                            // The position is stored before the hardware sync, so the next
                            // hardware move is compared with the simulator's latest value rather
                            // than an older hardware reading.
                            mainDU_RotPrevPos = value;
                            // The capt cases pass right then left, and the fo cases pass left then
                            // right. ManageSimCardDigInputXP uses the same order per side, so the
                            // receive and send directions agree.
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_V2_ROT_MainDU, value, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_right, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_left, true);
                            break;
                        case "laminar/B738/display_units/idu_fo":
                            mainDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_V2_ROT_MainDU, value, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_left, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_right, true);
                            break;
                        case "laminar/B738/toggle_switch/lower_du_capt":
                            lowerDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_V2_ROT_LowerDU, value, ZiboCommands.B738_toggle_switch_lower_du_capt_right, ZiboCommands.B738_toggle_switch_lower_du_capt_left, true);
                            break;
                        case "laminar/B738/toggle_switch/lower_du_fo":
                            lowerDU_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_V2_ROT_LowerDU, value, ZiboCommands.B738_toggle_switch_lower_du_fo_left, ZiboCommands.B738_toggle_switch_lower_du_fo_right, true);
                            break;
                    }

                    #endregion

                    // The base handler runs after the local handling, and only while Enabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, so one bad update does not stop
                // later data from being processed.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // No command is sent until a connector exists and has a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Any Location other than LEFT takes the else branch and uses the fo
                        // commands.
                        if (Location == ModLoc.LEFT)
                            #region traitements Boeing
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.IDC_V2_ROT_MainDU:
                                    // The position is passed by ref, so SendXP_RotPos3 works on
                                    // the same stored value that the receive handler overwrites.
                                    SendXP_RotPos3(oPin, ref mainDU_RotPrevPos, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_right, ZiboCommands.B738_toggle_switch_main_pnl_du_capt_left);
                                    break;
                                case CompDen.IDC_V2_ROT_LowerDU:
                                    SendXP_RotPos3(oPin, ref lowerDU_RotPrevPos, ZiboCommands.B738_toggle_switch_lower_du_capt_right, ZiboCommands.B738_toggle_switch_lower_du_capt_left);
                                    break;
                            }
                            #endregion
                        else
                            #region traitements Boeing
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.IDC_V2_ROT_MainDU:
                                    // This uses the same left-then-right command order as the fo
                                    // cases in ReceiveDataFromXplaneServer.
                                    SendXP_RotPos3(oPin, ref mainDU_RotPrevPos, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_left, ZiboCommands.B738_toggle_switch_main_pnl_du_fo_right);
                                    break;
                                case CompDen.IDC_V2_ROT_LowerDU:
                                    SendXP_RotPos3(oPin, ref lowerDU_RotPrevPos, ZiboCommands.B738_toggle_switch_lower_du_fo_left, ZiboCommands.B738_toggle_switch_lower_du_fo_right);
                                    break;
                            }
                        #endregion
                    }

                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bVal = false;

            if (sVal == "0") bVal = false;
            else if (sVal == "1") bVal = true;

            // The base handler runs first; AllPmdgData is not forwarded to it.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // Both sides' variables are handled whatever this instance's Location is; the fourth
            // argument is false for the left-side events and true for the right-side events. Any
            // other field only produces a log line.
            switch (iField)
            {
                case PMDG_NG3_SimVar.EICAS_MAIN_BRIGHTNESS_SELECTOR:
                    SyncroSC_RotPos(CompDen.IDC_V2_ROT_MainDU, sVal, PMDGEvents.EVT_OH_DISPLAY_SELECT_LEFT_MAIN_BRIGHT, false, false);
                    break;
                case PMDG_NG3_SimVar.LOWER_EICAS_DU_BRIGHTNESS_SELECTOR:
                    SyncroSC_RotPos(CompDen.IDC_V2_ROT_LowerDU, sVal, PMDGEvents.EVT_OH_DISPLAY_SELECT_LEFT_LOW_BRIGHT, false, false);
                    break;
                case PMDG_NG3_SimVar.EICAS_MAIN_DISPLEY_SELECT_PANEL_BRIGHTNESS_CONTROL:
                    SyncroSC_RotPos(CompDen.IDC_V2_ROT_MainDU, sVal, PMDGEvents.EVT_OH_DISPLAY_SELECT_RIGHT_MAIN_BRIGHT, true, false);
                    break;
                case PMDG_NG3_SimVar.LOWER_EICAS_DU_BRIGHTNESS_SELECTOR_RIGHT:
                    SyncroSC_RotPos(CompDen.IDC_V2_ROT_LowerDU, sVal, PMDGEvents.EVT_OH_DISPLAY_SELECT_RIGHT_LOW_BRIGHT, true, false);
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // An event id of 0 means no event was chosen; the check at the end relies on this.
            PMDGEvents iEvtID = 0;
            uint iParam = 0;

            // The base handler runs before the selector-specific mapping.
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.IDC_V2_ROT_MainDU:
                    // Only a pin going false produces an event; a pin going true leaves iEvtID at
                    // 0, so nothing is sent.
                    if (!oPin.State)
                    {
                        if (Location == ModLoc.LEFT)
                        {
                            iEvtID = PMDGEvents.EVT_OH_DISPLAY_SELECT_LEFT_MAIN_BRIGHT;
                            // Left main selector: pin 10 gives 1 and pin 11 gives 2.
                            iParam = oPin.IOPinNo - 9U;
                        }
                        else
                        {
                            iEvtID = PMDGEvents.EVT_OH_DISPLAY_SELECT_RIGHT_MAIN_BRIGHT;
                            // Right main selector counts downward: pin 28 gives 1 and pin 27 gives
                            // 2.
                            iParam = 29U - oPin.IOPinNo;
                        }

                    }
                    break;
                case CompDen.IDC_V2_ROT_LowerDU:
                    if (!oPin.State)
                    {
                        if (Location == ModLoc.LEFT)
                        {
                            iEvtID = PMDGEvents.EVT_OH_DISPLAY_SELECT_LEFT_LOW_BRIGHT;
                            // Left lower selector: pin 15 gives 1 and pin 16 gives 2.
                            iParam = oPin.IOPinNo - 14U;
                        }
                        else
                        {
                            iEvtID = PMDGEvents.EVT_OH_DISPLAY_SELECT_RIGHT_LOW_BRIGHT;
                            // Right lower selector counts downward: pin 31 gives 1 and pin 30
                            // gives 2.
                            iParam = 32U - oPin.IOPinNo;
                        }
                    }
                    break;

            }
            // Pins of other components, and releases, leave iEvtID at 0 and raise no event.
            if (iEvtID > 0)
                OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(iEvtID, iParam));
        }

    }
}
