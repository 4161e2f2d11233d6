using System;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;
using VelneRex.Events;
using System.Collections.Generic;
using static VelneRex.Modules.FWD_Over.ECAM_Up;
using static VelneRex.Modules.FWD_Over.ECAM_RA_Disp;
using static VelneRex.Modules.FWD_Over.ECAM_Mid_IDC;
using static VelneRex.Modules.FWD_Over.ECAM_Lo_IDC;
using static VelneRex.Modules.FWD_Over.ECAM_Up_IDC;
using static VelneRex.Modules.FWD_Over.ECAM_RA_Disp_IDC;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    ///  A Simulator IDC Module for the Window and Probe Heat Panel on Boeing, e.g B737. Implements commands and reactions for sim cards based on .cfg files 
    ///  See Module documentation to set-up the module
    /// </summary>
    public class ICE_IDC : SimMod_IDC
    {
        /// <summary>
        /// Typical constructor using a IdcModCfg structure
        /// Usually called in GartevoFlightSimModCreatorMger.CreateSimMod()
        /// </summary>
        /// <param name="oCylaRix">Main Gartevo SimModuleMger, used to send info to Gartevo's interfaces (cards or I/O board )</param>
        /// <param name="iSimMod">Type of Aircraft</param>
        /// <param name="oIdcMod">The IDC Module data definitions read from SimConfigFiles/Modules/ IDC module config</param>
        /// <param name="sRef">Name of the config file where IDC module read from </param>
        /// <param name="oFatherEthMod"> The Father Ethernet Module for pure Ethernet modules or null for PCles modules</param>
        /// <param name="oXPConnector"> the instance of XPlaneConnector running in the Main Form. May be null if mod not for XP</param>
        public ICE_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = ("Window and Probe Heat Panel");
            Type = SimModType.FwdOver_ICE_IDC;
        }

        /// <summary>
        /// Add to the current module Sim Cards added to the module
        /// According to the card it may be a single or a double card At the end it fails if all cards used
        /// </summary>
        public override void AddComps()
        {
            // Every component that the input and output handlers refer to must be registered here
            // first. The order of these calls follows how the panel is laid out and wired.
            AddComp(CompDen.ICE_UNUSED1, CompType.PUSHBUTTON, PushbuttonType.PG) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_L_SIDE, CompType.SWITCH, SwitchType.T2_2Pos) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_L_FWD, CompType.SWITCH, SwitchType.T2_2Pos) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_R_FWD, CompType.SWITCH, SwitchType.T2_2Pos) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_R_SIDE, CompType.SWITCH, SwitchType.T2_2Pos) ;
            AddComp(CompDen.ICE_CAPT_PROBES_POS, CompType.SWITCH, SwitchType.T2_2Pos) ;
            AddComp(CompDen.ICE_FO_PROBES_POS, CompType.SWITCH, SwitchType.T2_2Pos) ;
            // This is the only three-position component on the panel. It uses two input pins,
            // unlike the other switches.
            AddComp(CompDen.ICE_CAPT_LS_POS, CompType.SWITCH, SwitchType.T3wPG_3Pos) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_OVHT_LS, CompType.ANNUNCIATOR, LedType.ICE_AMBER) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_OVHT_LF, CompType.ANNUNCIATOR, LedType.ICE_AMBER) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_OVHT_RS, CompType.ANNUNCIATOR, LedType.ICE_AMBER) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_OVHT_RF, CompType.ANNUNCIATOR, LedType.ICE_AMBER) ;
            AddComp(CompDen.ICE_WINDOW_HEAT_L_SIDE_ON, CompType.ANNUNCIATOR, LedType.ICE_WHITE);
            AddComp(CompDen.ICE_WINDOW_HEAT_L_FWD_ON, CompType.ANNUNCIATOR, LedType.ICE_WHITE);
            AddComp(CompDen.ICE_WINDOW_HEAT_R_SIDE_ON, CompType.ANNUNCIATOR, LedType.ICE_WHITE);
            AddComp(CompDen.ICE_WINDOW_HEAT_R_FWD_ON, CompType.ANNUNCIATOR, LedType.ICE_WHITE);
            AddComp(CompDen.ICE_PROBE_CAPT_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROBE_CAPT_ON, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROB_CAPT_AOA_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROBE_TEMP_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROBE_FO_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROBE_FO_ON, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROB_FO_AOA_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
            AddComp(CompDen.ICE_PROBE_AUX_OFF, CompType.ANNUNCIATOR, LedType.ICE_AMBER);
        }

        /// <summary>
        /// Subscribes all Xplane data by calling AddXPMessageAndSubscription()
        /// </summary>
        public override void SubscribeXP()
        {
            // Every dataref handled in ReceiveDataFromXplaneServer must be subscribed here. A
            // dataref missing from this list never reaches that switch.
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_l_side);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_r_side);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_l_fwd);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_r_fwd);

            SubscribeXP(ZiboDataRefs.B738_annunciator_capt_pitot_off);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fo_pitot_off);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_ovht_lf);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_ovht_ls);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_ovht_rf);
            SubscribeXP(ZiboDataRefs.B738_annunciator_window_heat_ovht_rs);
            SubscribeXP(ZiboDataRefs.B738_annunciator_capt_aoa_off);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fo_aoa_off);


            // The switch-position datarefs are what allow the hardware switches to be
            // resynchronised with X-Plane.
            SubscribeXP(ZiboDataRefs.B738_ice_window_heat_l_side_pos);
            SubscribeXP(ZiboDataRefs.B738_ice_window_heat_r_side_pos);
            SubscribeXP(ZiboDataRefs.B738_ice_window_heat_l_fwd_pos);
            SubscribeXP(ZiboDataRefs.B738_ice_window_heat_r_fwd_pos);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_capt_probes_pos);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_fo_probes_pos);


            
            // The base subscriptions are added after the panel's own ones.
            base.SubscribeXP();
        }


        #region public methods to Receive data from XP Server  (rtd directly from server / not via modules server)
        //**************************************************************
        /// <summary>
        /// Public method to Receive text data (DataRefString) from the XPC server
        /// Not used in this module
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Public method to Receive data (DataRefString) from the XPC server
        /// Sends data to the simulator's cards, according to XplaneData value
        /// Notes: it includes the base method, called usually as last line
        /// </summary>
        /// <param name="dataref">The full path name of the dataref to Receive</param>
        /// <param name="value">The associated float value</param>
        protected override void ReceiveDataFromXplaneServer(String dataref, float value)
        {
            try
            {
                // While the module is disabled, all X-Plane data is ignored, including the call to
                // the base class further down.
                if (Enabled)
                {

                    switch (dataref)
                    {
                        case "laminar/B738/annunciator/window_heat_l_side":
                            // The float value from the dataref goes straight to the LED. Turning
                            // it into on or off is left to SendDigOut.
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_L_SIDE_ON, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_r_side":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_R_SIDE_ON, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_l_fwd":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_L_FWD_ON, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_r_fwd":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_R_FWD_ON, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_ovht_lf":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_LF, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_ovht_ls":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_LS, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_ovht_rf":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_RF, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/window_heat_ovht_rs":
                            SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_RS, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/capt_pitot_off":
                            SendDigOut(CompDen.ICE_PROBE_CAPT_OFF, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/capt_aoa_off":
                            SendDigOut(CompDen.ICE_PROB_CAPT_AOA_OFF, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/fo_pitot_off":
                            SendDigOut(CompDen.ICE_PROBE_FO_OFF, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/fo_aoa_off":
                            SendDigOut(CompDen.ICE_PROB_FO_AOA_OFF, CompType.LED, value);
                            break;

                        // SWITCHES
                        //********* 
                        case "laminar/B738/ice/window_heat_l_side_pos":
                            // The switch positions are compared with the hardware. When they
                            // differ, the given toggle command is sent so the simulator follows
                            // the physical switch.
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_WINDOW_HEAT_L_SIDE, value, ZiboCommands.B738_toggle_switch_window_heat_l_side);
                            break;
                        case "laminar/B738/ice/window_heat_r_side_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_WINDOW_HEAT_R_SIDE, value, ZiboCommands.B738_toggle_switch_window_heat_r_side);
                            break;
                        case "laminar/B738/ice/window_heat_l_fwd_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_WINDOW_HEAT_L_FWD, value, ZiboCommands.B738_toggle_switch_window_heat_l_fwd);
                            break;
                        case "laminar/B738/ice/window_heat_r_fwd_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_WINDOW_HEAT_R_FWD, value, ZiboCommands.B738_toggle_switch_window_heat_r_fwd);
                            break;
                        case "laminar/B738/toggle_switch/capt_probes_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_CAPT_PROBES_POS, value, ZiboCommands.B738_toggle_switch_capt_probes_pos);
                            break;
                        case "laminar/B738/toggle_switch/fo_probes_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.ICE_FO_PROBES_POS, value, ZiboCommands.B738_toggle_switch_fo_probes_pos);
                            break;
                        //********

                    }
                    // The base class also sees every dataref, including the ones handled above,
                    // but only while the module is enabled.
                    base.ReceiveDataFromXplaneServer(dataref, (float)value);
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while handling a dataref is logged, not rethrown, so one
                // bad value cannot stop the rest of the data stream.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        #endregion

        #region public methods to Process Sim Card Input // HW -> Sim

        /// <summary>
        /// Public method to process Sim Card Inputs status
        /// Usually called via ReceiveDataFromSimCard() in SimMod_SC
        /// </summary>
        /// <param name="oPin">The chgd Sim Card Pin with updated info</param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {   
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    // Commands are only sent once the connector has a local endpoint. Before that,
                    // switch changes are dropped without any message.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.ICE_UNUSED1: // pushbutton
                                // Pin state false starts the command and true ends it, so holding
                                // the pushbutton holds the command in X-Plane.
                                if (oPin.State == false)
                                    moXPConnector?.BeginCommand((float)PfdButton.PUSH_BUTTON_5);
                                else
                                    moXPConnector?.EndCommand((float)PfdButton.PUSH_BUTTON_5);

                                break;
                            case CompDen.ICE_WINDOW_HEAT_L_SIDE:
                                // X-Plane switches only have a toggle command here, so any pin
                                // change flips the switch. Whether the simulator matches the
                                // hardware relies on the dataref sync done in
                                // ReceiveDataFromXplaneServer.
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_l_side);
                                break;
                            case CompDen.ICE_WINDOW_HEAT_L_FWD:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_l_fwd);
                                break;
                            case CompDen.ICE_CAPT_LS_POS: // swtch-3pos
                                // The three-position switch uses two pins, D29 and D30, each
                                // driving its own command. The centre position is assumed to be
                                // the state where neither pin is active; any other pin on this
                                // component is ignored.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.D29:
                                        if (oPin.State == false)
                                            moXPConnector?.BeginCommand((float)PfdButton.PUSH_BUTTON_7);
                                        else
                                            moXPConnector?.EndCommand((float)PfdButton.PUSH_BUTTON_7);
                                        break;
                                    case CompPinDen.D30:
                                        if (oPin.State == false)
                                            moXPConnector?.BeginCommand((float)PfdButton.PUSH_BUTTON_6);
                                        else
                                            moXPConnector?.EndCommand((float)PfdButton.PUSH_BUTTON_6);
                                        break;
                                }
                                break;
                            case CompDen.ICE_WINDOW_HEAT_R_SIDE:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_r_side);
                                break;
                            case CompDen.ICE_WINDOW_HEAT_R_FWD:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_r_fwd);
                                break;
                            case CompDen.ICE_CAPT_PROBES_POS:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_capt_probes_pos);
                                break;
                            case CompDen.ICE_FO_PROBES_POS:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fo_probes_pos);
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


        #endregion


        #region Service methods (init, PowerList Management, outputs Sending to interface)

        /// <summary>
        /// Used at the end *before* mod Disabling to set some needed data to a forced ending modules state
        /// Generally used to force a Power UP or DOWN to the module and must be call after SyncroHW_ToggleSW_3P() or SyncroHW_Switch3P_WithXplane()
        /// </summary>
        /// <param name="value">The FS Simulator Data; he is used to get the module power in Xplane</param>
        public override void SetModPowerXP(float value)
        {
            try
            {
                // This only hands the power value to the base class; the panel itself adds nothing
                // to the power handling.
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Base Disabling of the module : Unsubscribe all XPconnector messages from XPGartevoConnector using RemoveXPMessage.
        /// Note : this could be improved if one module could be Disabled while others modules use the same datarefs subsbscriptions
        /// (e.g Ground_equipment and Vertical Speed Panel And ADiru GPS module both need Baro ALT setting)
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }




        #endregion methods

        #region UDP/PMDG interface


        /// <summary>
        /// Render the data from the whole PMDG packed class from FS2020 simulator or from the Server, even if not related to the module
        /// Note: This method transfers no AllPmdgData to the underlying module
        /// </summary>
        /// <param name="iField">the SimVar</param>
        /// <param name="sVal">the associated received Value</param>
        /// <param name="AllPmdgData">the Complete PMDG_SimVarData with data from Server or from FS2020 version changed</param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only the exact strings "0" and "1" change bval. Any other text, including an empty
            // string, leaves the lights off.
            bool bval = false;

            if (sVal == "0") bval = false;
            else if (sVal == "1") bval = true;

            // Null is passed on purpose, so the full PMDG data set is never handed down to the
            // base class. Only the single field and its value go through.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);


            switch (iField)
            {
                #region toggle switches  Processing
                //*****************************
                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_105:
                    // Each two-position switch is resynchronised from the hardware when its PMDG
                    // value changes. The received value itself is not used for these switches.
                    SyncroSC_ToggleSW_2P(CompDen.ICE_WINDOW_HEAT_L_SIDE, PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_1, false, 1);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_106:
                    SyncroSC_ToggleSW_2P(CompDen.ICE_WINDOW_HEAT_L_FWD, PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_2, false, 1);
                    break;
                
                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_109:
                    SyncroSC_ToggleSW_2P(CompDen.ICE_WINDOW_HEAT_R_FWD, PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_3, false, 1);
                    break;
                
                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_110:
                    SyncroSC_ToggleSW_2P(CompDen.ICE_WINDOW_HEAT_R_SIDE, PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_4, false, 1);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_119:
                    SyncroSC_ToggleSW_2P(CompDen.ICE_CAPT_PROBES_POS, PMDGEvents.EVT_OH_ICE_PROBE_HEAT_1, false, 1);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_TWO_POS_SW_120:
                    SyncroSC_ToggleSW_2P(CompDen.ICE_FO_PROBES_POS, PMDGEvents.EVT_OH_ICE_PROBE_HEAT_2, false, 1);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_THREE_POS_SW_130:
                    // The three-position switch gets the raw sVal string, unlike the two-position
                    // switches, so that the middle position can be told apart from the ends.
                    SyncroSC_ToggleSW_3P(CompDen.ICE_CAPT_LS_POS, sVal, PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_TEST, 2);
                    break;

                //*************************
                #endregion

                #region LEDs      Processing
                //*************************

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_115:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_LS, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_116:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_RS, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_117:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_LF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_118:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_OVHT_RF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_119:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_L_SIDE_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_120:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_L_FWD_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_121:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_R_FWD_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_122:
                    SendDigOut(CompDen.ICE_WINDOW_HEAT_R_SIDE_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_123:
                    SendDigOut(CompDen.ICE_PROBE_CAPT_OFF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_124:
                    SendDigOut(CompDen.ICE_PROBE_CAPT_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_125:
                    SendDigOut(CompDen.ICE_PROB_CAPT_AOA_OFF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_126:
                    SendDigOut(CompDen.ICE_PROBE_TEMP_OFF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_127:
                    SendDigOut(CompDen.ICE_PROBE_FO_OFF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_128:
                    SendDigOut(CompDen.ICE_PROBE_FO_ON, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_129:
                    SendDigOut(CompDen.ICE_PROB_FO_AOA_OFF, CompType.LED, bval);
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_ANNUNCIATORS_130:
                    SendDigOut(CompDen.ICE_PROBE_AUX_OFF, CompType.LED, bval);
                    break;
                    //*********************
                    #endregion 
    
                default:
                    // End if no events processed
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }


        /// <summary>
        /// Public method to process Sim Card Inputs status and send it as PMDG events
        /// Usually called via ReceiveDataFromSimCard() in SimMod_SC
        /// </summary>
        /// <param name="oPin">The chgd Sim Card Pin with updated info</param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Zero is the "no event" value: any pin whose component is not handled below leaves
            // iEvent at 0, and the test before OnPmdgEvt then drops it, so nothing is sent to the
            // simulator.
            PMDGEvents iEvent = 0;
            UInt32 uiParam = 0;

            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.ICE_UNUSED1:
                    // The pushbutton only raises the event on the false state. The opposite edge
                    // leaves iEvent at 0, so releasing the button sends nothing.
                    if (oPin.State == false) iEvent = PMDGEvents.EVT_OH_ICE_TAT_TEST;
                    break;
                
                case CompDen.ICE_WINDOW_HEAT_L_SIDE:
                    iEvent = PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_1;
                    // The hardware input is inverted here: a pin state of false is sent as POS_1
                    // and true as POS_0. The same mapping is repeated for every two-position
                    // switch below, so changing it in one case alone would make that switch
                    // disagree with the others.
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;
                
                case CompDen.ICE_WINDOW_HEAT_L_FWD:
                    iEvent = PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_2;
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;

                case CompDen.ICE_WINDOW_HEAT_R_FWD:
                    iEvent = PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_3;
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;
                
                case CompDen.ICE_WINDOW_HEAT_R_SIDE:
                    iEvent = PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_4;
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;

                case CompDen.ICE_CAPT_PROBES_POS:
                    iEvent = PMDGEvents.EVT_OH_ICE_PROBE_HEAT_1;
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;

                case CompDen.ICE_FO_PROBES_POS:
                    iEvent = PMDGEvents.EVT_OH_ICE_PROBE_HEAT_2;
                    if (oPin.State == false) uiParam = (uint)TwoPosSwState.POS_1;
                    else uiParam = (uint)TwoPosSwState.POS_0;
                    break;
                
                case CompDen.ICE_CAPT_LS_POS:
                    iEvent = PMDGEvents.EVT_OH_ICE_WINDOW_HEAT_TEST;
                    // The three-position switch takes its parameter from SetValSC_ToggleSW_3P with
                    // the value 2. The same 2 is passed to SyncroSC_ToggleSW_3P for this switch,
                    // so the two places must be changed together.
                    uiParam = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                
            }

            // A single event is sent per pin change, and only when one of the cases above has set
            // it. The base class has already handled the pin before this point.
            if (iEvent > 0) OnPmdgEvt(this, new PmdgEvtArgs(iEvent, uiParam));
        }

        #endregion UDP Interface
    }
}
