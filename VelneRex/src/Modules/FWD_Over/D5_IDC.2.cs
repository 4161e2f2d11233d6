/*
 * Drives an anti-ice panel's hardware, with three two-position switches and eleven lamps, from two
 * simulator paths. On the X-Plane path, subscribed datarefs arrive as floats and light lamp pairs
 * or re-align the switches. Switch pins are sent back as toggle commands through the connector. On
 * the FS2020 PMDG path, string variable values set the same lamp pairs plus two blue lamps, and
 * switch pins become PMDG events raised through OnPmdgEvt with an explicit state. Both receive
 * paths hand each value to the base class as well: X-Plane after its own switch, and only while
 * enabled, PMDG before its switch.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;  
using SimDefinitions.Events;
using SimDefinitions.QPACMessages;
using VelneRex.Events;
using XPGartevoConnector;


namespace VelneRex.Modules.FWD_Over
{        
    /// <summary>
    /// Panel module built on SimMod_IDC; every hardware item it touches is addressed by its CompDen
    /// identity, so the names registered in AddComps must match those used in the receive and input
    /// handlers.
    /// </summary>
    public class D5_IDC : SimMod_IDC
    {
        /// <summary>
        /// Passes every argument to the base unchanged; the connector defaults to null, and the
        /// X-Plane input handler then does nothing.
        /// </summary>
        public D5_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod,oXPConnector)
        {
            // Set Denomination
            this.Denomination = "Anti-Ice Control Panel";
            // Type appears in the exception log messages written by the handlers below.
            Type = SimModType.IDC;

        }

        /// <summary>
        /// Registers the panel's components with the base so later SendDigOut calls and pin events
        /// can find them by CompDen.
        /// </summary>
        public override void AddComps()
        {
            // The wing switch is a ToggOnOn type while both engine switches are ToggOnOff; all
            // three are synchronised the same way in both simulator paths.
            AddComp(CompDen.Anti_Ice_WingsSW, CompType.Sw2P, SwitchType.ToggOnOn);
            AddComp(CompDen.Anti_Ice_Eng1SW, CompType.Sw2P, SwitchType.ToggOnOff);
            AddComp(CompDen.Anti_Ice_Eng2SW, CompType.Sw2P, SwitchType.ToggOnOff);
            // Lamps come in pairs per side (WingsOn_01/02 left, 03/04 right, EngsOn_01/02 engine
            // 1, 03/04 engine 2); the second lamp of a pair lights only at the higher level of the
            // incoming value.
            AddComp(CompDen.Anti_Ice_WingsOn_01, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_WingsOn_02, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_WingsOn_03, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_WingsOn_04, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_EngsOn_01, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_EngsOn_02, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_EngsOn_03, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_EngsOn_04, CompType.Led, LedType.FilSingle);
            AddComp(CompDen.Anti_Ice_EngsOn_05, CompType.Led, LedType.FilSingle);
            // These two blue lamps are driven only by the PMDG path, each from a single on/off
            // variable.
            AddComp(CompDen.Anti_Ice_EngsOn_06, CompType.Led, LedType.FilSingleBlue);
            AddComp(CompDen.Anti_Ice_EngsOn_07, CompType.Led, LedType.FilSingleBlue); ;
        }

        //****************************************************************************//
        //              X-Plane RELATED METHODS
        //****************************************************************************//
        #region "X-PLANE RELATED METHODS"

        //****************************************************************************//
        //                      SUBSCRIBE XPLANE DATAREFS
        //****************************************************************************//

        public override void SubscribeXP()
        {
            //Wings
            SubscribeXP(ZiboDataRefs.B738_annunciator_wing_ice_on_L, 25);
            // Each side's wing lamp dataref feeds one lamp pair in ReceiveDataFromXplaneServer.
            SubscribeXP(ZiboDataRefs.B738_annunciator_wing_ice_on_R, 25);
            //Engines
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_on_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_on_2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_2, 25); 
            // The three position datarefs are what keep the hardware switches matched to the
            // simulator.
            SubscribeXP(ZiboDataRefs.B738_ice_eng1_heat_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_ice_eng2_heat_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_ice_wing_heat_pos, 25);
            // The base subscriptions run after this panel's own.
            base.SubscribeXP();
        }

        //****************************************************************************//
        //                  RECEIVE DATA FROM XPLANE SERVER
        //****************************************************************************//

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Routes each float dataref to its lamp pair or switch, then forwards it to the base.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While disabled, updates are dropped entirely, including the base call.
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        // Wings
                        #region Wing

                        case ZiboDataRefs.B738_annunciator_wing_ice_on_L:
                            // The raw value goes to the first lamp and the second follows the 0.5
                            // threshold; e.g. 0.3 sends 0.3 and 0.0, while 0.8 sends 0.8 to both.
                            // A NaN value satisfies neither comparison, so nothing is sent.
                            if (value <= 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_01, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_02, CompType.LedMon, 0.0f);
                            }
                            else if (value > 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_01, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_02, CompType.LedMon, value);
                            }
                            break;

                        // Same threshold rule as the left wing, on lamps 03 and 04.
                        case ZiboDataRefs.B738_annunciator_wing_ice_on_R:
                            if (value <= 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_03, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_04, CompType.LedMon, 0.0f);
                            }
                            else if (value > 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_03, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_WingsOn_04, CompType.LedMon, value);
                            }
                            break;

                        #endregion Wing

                        // Engines
                        #region Engines

                        case ZiboDataRefs.B738_annunciator_cowl_ice_on_1:
                            // Engine 1 uses lamps EngsOn_01/02 with the same 0.5 split as the
                            // wings.
                            if (value <= 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_01, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_02, CompType.LedMon, 0.0f);
                            }
                            else if (value > 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_01, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_02, CompType.LedMon, value);
                            }
                            break;

                        // Engine 2 uses lamps EngsOn_03/04.
                        case ZiboDataRefs.B738_annunciator_cowl_ice_on_2:
                            if (value <= 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_03, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_04, CompType.LedMon, 0.0f);
                            }
                            else if (value > 0.5f)
                            {
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_03, CompType.LedMon, value);
                                this.SendDigOut(CompDen.Anti_Ice_EngsOn_04, CompType.LedMon, value);
                            }
                            break;

                        #endregion Engines

                        // Passes the hardware switch, the reported position and the matching
                        // toggle command to the base synchronisation helper, with the flag set to
                        // true for all three switches.
                        case ZiboDataRefs.B738_ice_eng1_heat_pos:
                            this.SyncroHW_Switch2P_WithXplane(CompDen.Anti_Ice_Eng1SW, value, ZiboCommands.B738_toggle_switch_eng1_heat, true);
                            break;

                        case ZiboDataRefs.B738_ice_eng2_heat_pos:
                            this.SyncroHW_Switch2P_WithXplane(CompDen.Anti_Ice_Eng2SW, value, ZiboCommands.B738_toggle_switch_eng2_heat, true);
                            break;

                        case ZiboDataRefs.B738_ice_wing_heat_pos:
                            this.SyncroHW_Switch2P_WithXplane(CompDen.Anti_Ice_WingsSW, value, ZiboCommands.B738_toggle_switch_wing_heat, true);
                            break;

                    }

                    // Every dataref, handled here or not, is also given to the base.
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }

            }
            catch (Exception ex)
            {
                // The exception is logged with its message and target site and does not propagate
                // to the caller.
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type + ": ReceiveDataFromXplaneServer: " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        //****************************************************************************//
        //                 MANAGE SISMOCONNECT SIMCARD INPUTS
        //****************************************************************************//

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Without a connector or a local endpoint, no command can be sent, so the pin
                // change is ignored.
                if (this.moXPConnector != null)
                {
                    if (this.Enabled)
                    {
                        if (this.moXPConnector?.LocalEP() != null)
                        {
                            // oPin.State is not read, so each pin change on a switch sends the
                            // same toggle command, whichever way the switch moved.
                            switch (oPin.ConnectedCompID)
                            {
                                //Engine
                                case CompDen.Anti_Ice_Eng1SW:
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eng1_heat);

                                    break;
                                case CompDen.Anti_Ice_Eng2SW:
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eng2_heat);
                                    break;
                                //Wing
                                case CompDen.Anti_Ice_WingsSW:
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_wing_heat);

                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type + ": ManageSimCardDigInputXP: " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        //****************************************************************************//
        //                   OTHER OVERRIDED METHODS
        //****************************************************************************//

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Only the base power handling has effect; any exception is rethrown unchanged.
                base.SetModPowerXP(value);

                if (Power) { }
            }
            catch (Exception) { throw; }
        }

        #endregion "X-PLANE RELATED METHODS"

        //****************************************************************************//
        //                  UNSUBSCRIBE XPLANE DATAREFS
        //****************************************************************************//

        public override void UnSubscribeXP()
        {
            // Unsubscription is left entirely to the base.
            base.UnSubscribeXP();
        }

        //****************************************************************************//
        //                    PMDG RELATED METHODS
        //****************************************************************************//
        #region "PMDG RELATED METHODS"

        //****************************************************************************//
        //                  RECEIVE DATA FROM FSUIPC SERVER
        //****************************************************************************//
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // bLampState is used only by the two blue single-lamp cases; any value other than "1",
            // including "2", leaves it false.
            bool bLampState = false;

            if (sVal == "0") { bLampState = false; }
            else if (sVal == "1") { bLampState = true; }

            // The base is called first and without the AllPmdgData list.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.B737_ANTI_ICE_WING:
                    // Switch variables do not use sVal here; the helper gets the switch, its PMDG
                    // event, false and 1u, identical for all three.
                    SyncroSC_ToggleSW_2P(CompDen.Anti_Ice_WingsSW, PMDGEvents.EVT_OH_COND_WING_ANTI_ICE, false, 1u);
                    break;
                case PMDG_NG3_SimVar.B737_ANTI_ICE_LEFT_ENGINE:
                    SyncroSC_ToggleSW_2P(CompDen.Anti_Ice_Eng1SW, PMDGEvents.EVT_OH_ENG1_ANTI_ICE, false, 1u);
                    break;
                case PMDG_NG3_SimVar.B737_ANTI_ICE_RIGHT_ENGINE:
                    SyncroSC_ToggleSW_2P(CompDen.Anti_Ice_Eng2SW, PMDGEvents.EVT_OH_ENG2_ANTI_ICE, false, 1u);
                    break;
                case PMDG_NG3_SimVar.B737_LAMP_WING_ANTI_ICE:
                    // Three-level lamp: "0" turns both lamps off, "1" lights only the first, "2"
                    // lights both. Any other string sends nothing and leaves the lamps as they
                    // were.
                    if (sVal == "0")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_01, CompType.LedMon, false);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_02, CompType.LedMon, false);
                    }
                    else if (sVal == "1")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_01, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_02, CompType.LedMon, false);
                    }
                    else if (sVal == "2")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_01, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_02, CompType.LedMon, true);
                    }
                    break;
                // Same three-level mapping on the right wing lamps 03 and 04.
                case PMDG_NG3_SimVar.B737_LAMP_RIGHT_WING_ANTI_ICE:
                    if (sVal == "0")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_03, CompType.LedMon, false);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_04, CompType.LedMon, false);
                    }
                    else if (sVal == "1")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_03, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_04, CompType.LedMon, false);
                    }
                    else if (sVal == "2")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_03, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_WingsOn_04, CompType.LedMon, true);
                    }
                    break;
                // A value of "2" would turn this lamp off, since only "1" sets bLampState.
                case PMDG_NG3_SimVar.B737_LAMP_WING_THERMAL_ANTI_ICE:
                    this.SendDigOut(CompDen.Anti_Ice_EngsOn_06, CompType.LedMon, bLampState);
                    break;
                case PMDG_NG3_SimVar.B737_LAMP_EXHAUST_THERMAL_ANTI_ICE:
                    this.SendDigOut(CompDen.Anti_Ice_EngsOn_07, CompType.LedMon, bLampState);
                    break;
                // Same three-level mapping as the wings, on engine 1 lamps EngsOn_01/02.
                case PMDG_NG3_SimVar.B737_LAMP_LEFT_ENGINE_THERMAL_ANTI_ICE:
                    if (sVal == "0")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_01, CompType.LedMon, false);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_02, CompType.LedMon, false);
                    }
                    else if (sVal == "1")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_01, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_02, CompType.LedMon, false);
                    }
                    else if (sVal == "2")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_01, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_02, CompType.LedMon, true);
                    }
                    break;
                // Engine 2 uses lamps EngsOn_03/04 with the same mapping.
                case PMDG_NG3_SimVar.B737_LAMP_RIGHT_ENGINE_THERMAL_ANTI_ICE:
                    if (sVal == "0")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_03, CompType.LedMon, false);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_04, CompType.LedMon, false);
                    }
                    else if (sVal == "1")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_03, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_04, CompType.LedMon, false);
                    }
                    else if (sVal == "2")
                    {
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_03, CompType.LedMon, true);
                        this.SendDigOut(CompDen.Anti_Ice_EngsOn_04, CompType.LedMon, true);
                    }
                    break;
                // Fields not listed are logged as not managed even though the base has already
                // received them.
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }


        /// <summary>
        /// Converts a switch pin change into a PMDG event carrying the new state, rather than a
        /// toggle as on the X-Plane path.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // A zero event acts as "no match" for pins that belong to other components.
            PMDGEvents PmdgEvent = 0;
            uint State = 0;
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.Anti_Ice_Eng1SW: PmdgEvent = PMDGEvents.EVT_OH_ENG1_ANTI_ICE;
                    // The pin level is inverted: State false sends 1 and true sends 0, the same
                    // for all three switches.
                    if (!oPin.State) { State = 0x1; }
                    else { State = 0x0; }
                    break;
                case CompDen.Anti_Ice_Eng2SW: PmdgEvent = PMDGEvents.EVT_OH_ENG2_ANTI_ICE;
                    if (!oPin.State) { State = 0x1; }
                    else { State = 0x0; }
                    break;
                case CompDen.Anti_Ice_WingsSW: PmdgEvent = PMDGEvents.EVT_OH_COND_WING_ANTI_ICE;
                    if (!oPin.State) { State = 0x1; }
                    else { State = 0x0; }
                    break;
            }
            // An event is raised only when a case above matched, once per pin change.
            if ((int)PmdgEvent != 0x0) { OnPmdgEvt(this, new PmdgEvtArgs(PmdgEvent, State)); }
        }
        #endregion"PMDG RELATED METHODS"
    }

}
