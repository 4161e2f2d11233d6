/*
 * Bridges a hydraulic panel on an IDC board, with four pump switches and six annunciator LEDs, to
 * either X-Plane or the FS2020 PMDG aircraft. On the X-Plane path, SubscribeXP registers
 * annunciator and switch-position datarefs; float updates then light LEDs through SendDigOut or
 * resync the physical switches, and pin changes are sent back as toggle commands. On the FS2020
 * path, PMDG variable updates light LEDs from "0"/"1" strings or resync switches, and pin changes
 * raise a PMDG event carrying an on/off parameter. AddComps must register every CompDen ID that
 * the handlers switch on, because each handler looks components up by that ID.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using XPGartevoConnector;
using XPGartevoConnector.PMDGSDK;


namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// <para>The IDC module handles the inputs/outputs of the IDC PCB. This module has been testet with an IDC-I v1.12 board.</para>
    /// </summary>
    public class HYD_IDC : SimMod_IDC
    {
        #region Public

        /// <summary>
        /// Passes every argument to SimMod_IDC unchanged; oXPConnector may be left null, and then
        /// ManageSimCardDigInputXP sends nothing.
        /// </summary>
        public HYD_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is interpolated into every log message this class writes, so it identifies the
            // module in logs.
            Denomination = "Hydraulic Panel";
            Type = SimModType.IOC_ELEC_FWD_MAIN;
        }

        #endregion
        #region Abstract implementation

        /// <summary>
        /// Adding of components to the component dictionary. These components are added by serial interface and are field indipendent.
        /// </summary>
        public override void AddComps()
        {
            //Switches
            AddComp(CompDen.HYD_PUMP1, CompType.Switch2Pins, SwitchType.Maintened);
            // All four switches are two-pin maintained switches; each ID is matched in both
            // receive handlers and both digital-input handlers below, so adding a switch here
            // needs a case in all four to be handled by this class.
            AddComp(CompDen.HYD_PUMP2, CompType.Switch2Pins, SwitchType.Maintened);
            AddComp(CompDen.HYD_ELE_PUMP1, CompType.Switch2Pins, SwitchType.Maintened);
            AddComp(CompDen.HYD_ELE_PUMP2, CompType.Switch2Pins, SwitchType.Maintened);

            // Leds
            AddComp(CompDen.HYD_PRESS_A, CompType.Led, LedType.L2);
            // The six LEDs are lit only through SendDigOut calls in the two receive handlers.
            AddComp(CompDen.HYD_EL_PRESS_A, CompType.Led, LedType.L2);
            AddComp(CompDen.HYD_EL_OVHT_A, CompType.Led, LedType.L2);
            AddComp(CompDen.HYD_PRESS_B, CompType.Led, LedType.L2);
            AddComp(CompDen.HYD_EL_PRESS_B, CompType.Led, LedType.L2);
            AddComp(CompDen.HYD_EL_OVHT_B, CompType.Led, LedType.L2);
        }

        /// <summary>
        /// Subscribes a dataref. Once subscribed, the dataref will be monitored and action will be performed if the state of the dataref changes
        /// </summary>
        public override void SubscribeXP()
        {
            // These six annunciator datarefs drive the LEDs.
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_el_press_a, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_el_press_b, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_press_a, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_press_b, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_el_hyd_ovht_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_el_hyd_ovht_2, 25);
           

            // These four switch-position datarefs are used to resync the physical switches with
            // the simulator state.
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_hydro_pumps1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_hydro_pumps2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps2_pos, 25);

            // The base call comes after the module's own datarefs, so whatever the base subscribes
            // is added on top of them.
            base.SubscribeXP();
        }

        /// <summary>
        /// Receive data from XPlan server that are related to
        /// the state of the X-Plane target variable subscribed and
        /// changed its values (string)
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // Nothing to do, Idc panel does not get string variables from x-plane
        }

        /// <summary>
        /// Receive data from XPlan server that are related to
        /// the state of the X-Plane target variable subscribed and
        /// changed its values (float)
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception raised while handling an update is logged with the module Type and not
            // rethrown, so the caller keeps receiving later updates.
            try
            {
                // While the module is disabled, updates are dropped entirely, including the base
                // call.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_hyd_el_press_a:
                            // The float is passed through unchanged; how it maps to on or off is
                            // decided inside SendDigOut.
                            SendDigOut(CompDen.HYD_EL_PRESS_A, CompType.InputPin, value); // Feedback
                            break;
                        case ZiboDataRefs.B738_annunciator_hyd_el_press_b:
                            SendDigOut(CompDen.HYD_EL_PRESS_B, CompType.InputPin, value); // Feedback
                            break;
                        case ZiboDataRefs.B738_annunciator_hyd_press_a:
                            SendDigOut(CompDen.HYD_PRESS_A, CompType.InputPin, value); // Feedback
                            break;
                        case ZiboDataRefs.B738_annunciator_hyd_press_b:
                            SendDigOut(CompDen.HYD_PRESS_B, CompType.InputPin, value); // Feedback
                            break;
                        // The first overheat dataref drives the B LED and the second drives the A
                        // LED.
                        case ZiboDataRefs.B738_annunciator_el_hyd_ovht_1:
                            SendDigOut(CompDen.HYD_EL_OVHT_B, CompType.InputPin, value); // Feedback
                            break;
                        case ZiboDataRefs.B738_annunciator_el_hyd_ovht_2:
                            SendDigOut(CompDen.HYD_EL_OVHT_A, CompType.InputPin, value); // Feedback
                            break;
                        case ZiboDataRefs.B738_toggle_switch_hydro_pumps1_pos:
                            // The hardware switch is compared with the simulator position, and the
                            // matching toggle command is handed over for use when they differ.
                            SyncroHW_Switch2P_WithXplane(CompDen.HYD_PUMP1, value, ZiboCommands.B738_toggle_switch_hydro_pumps1, true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_hydro_pumps2_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.HYD_PUMP2, value, ZiboCommands.B738_toggle_switch_hydro_pumps2, true);
                            break;
                        // The electric pump pairing is crossed: the pumps1 position resyncs
                        // HYD_ELE_PUMP2 and the pumps2 position resyncs HYD_ELE_PUMP1.
                        // ManageSimCardDigInputXP keeps the same pairing when sending commands.
                        case ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps1_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.HYD_ELE_PUMP2, value, ZiboCommands.B738_toggle_switch_electric_hydro_pumps1, true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps2_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.HYD_ELE_PUMP1, value, ZiboCommands.B738_toggle_switch_electric_hydro_pumps2, true);
                            break;
                        default:
                            break;
                    }

                    // The base handler sees every dataref, including those already matched above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception Ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {Ex.Message} / {Ex.TargetSite}"));
            }
        }



        /// <summary>
        /// This methods get the given command related input from the IDC panel and forwards this
        /// command to X-Plane according with the X-Plane SDK
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Exceptions are logged rather than rethrown, so a failed send does not reach the
            // board input loop.
            try
            {
                // Both a connector and an enabled module are needed; otherwise the pin change is
                // ignored.
                if (moXPConnector != null && Enabled)
                {
                    // LocalEP must also be non-null before a command is sent.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // Toggle commands are sent, not set-state commands, so each pin change
                            // flips the simulator switch once regardless of the pin's State.
                            case CompDen.HYD_PUMP1:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_hydro_pumps1);
                                break;
                            case CompDen.HYD_PUMP2:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_hydro_pumps2);
                                break;
                            // This uses the same crossed electric pump pairing as the receive
                            // handler: HYD_ELE_PUMP1 sends the pumps2 command.
                            case CompDen.HYD_ELE_PUMP1:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_electric_hydro_pumps2);
                                break;
                            case CompDen.HYD_ELE_PUMP2:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_electric_hydro_pumps1);
                                break;
                            default:
                                // Not manages at this time
                                break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // The message includes Message and TargetSite but not the stack trace.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {Ex.Message} / {Ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Set the global power of the module, overriding the inherited method
        /// </summary>
        /// <param name="value"></param>
        public override void SetModPowerXP(float value)
        {
            try
            {
                // The base call runs first, so Power is read only after the base has handled the
                // new value.
                base.SetModPowerXP(value);


                if (Power)
                {
                    // Module / pannel power on
                }
                else
                {
                    // Module / pannel power off
                }
            }
            catch (Exception)
            {
                // Bare throw rethrows with the original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Unsubscribe all subscribed XP variables
        /// </summary>
        public override void UnSubscribeXP()
        {
            // No extra datarefs are tracked here, so unsubscribing is left entirely to the base.
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Receive data from FS2020 server that are related to
        /// the state of the FS2020 target variable subscribed and
        /// changed its values (Word)
        /// </summary>
        /// <param name="iField"></param>
        /// <param name="sVal"></param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {

            // Only "0" and "1" are recognised; any other text, such as "0.5" or "true", leaves
            // bVal false and turns the LED off.
            bool bVal = false;

            if (sVal == "0")
            {
                bVal = false;
            }
            else if (sVal == "1")
            {
                bVal = true;
            }


            // The base call runs before the local mapping, and it receives only the field and the
            // string, not AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                // Switch variables ignore bVal; SyncroSC_ToggleSW_2P is given the component and
                // the PMDG event that belongs to that switch.
                case PMDG_NG3_SimVar.var_SWITCH_HP_hydr_pump_SYS_A_Fwd:
                    SyncroSC_ToggleSW_2P(CompDen.HYD_PUMP1, PMDGEvents.EVT_MECH_HP_hydr_pump_SYS_A_Fwd, false, 1);
                    break;
                case PMDG_NG3_SimVar.var_SWITCH_AFT_hydr_pump_SYS_B_Aft:
                    SyncroSC_ToggleSW_2P(CompDen.HYD_PUMP2, PMDGEvents.EVT_MECH_AFT_hydr_pump_SYS_B_Aft, false, 1);
                    break;
                case PMDG_NG3_SimVar.var_SWITCH_AFT_ele_hyd_pump_OVHT:
                    SyncroSC_ToggleSW_2P(CompDen.HYD_ELE_PUMP1, PMDGEvents.EVT_MECH_AFT_ele_hyd_pump_OVHT, false, 1);
                    break;
                case PMDG_NG3_SimVar.var_SWITCH_HP_ele_hyd_pump_OVHT:
                    SyncroSC_ToggleSW_2P(CompDen.HYD_ELE_PUMP2, PMDGEvents.EVT_MECH_HP_ele_hyd_pump_OVHT, false, 1);
                    break;
                // Lamp variables use bVal, so "1" lights the LED and anything else turns it off.
                case PMDG_NG3_SimVar.var_LAMP_HYD_SYS_A_LOW_PRESSURE:
                    SendDigOut(CompDen.HYD_PRESS_A, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_HYD_SYS_B_LOW_PRESSURE:
                    SendDigOut(CompDen.HYD_PRESS_B, CompType.InputPin, bVal);
                    break;
                // The AFT electric pump lamps drive the A LEDs and the FWD lamps drive the B LEDs,
                // and the overheat lamps below follow the same pairing.
                case PMDG_NG3_SimVar.var_LAMP_EL_hyd_pump_LOW_PRESSURE_AFT:
                    SendDigOut(CompDen.HYD_EL_PRESS_A, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_EL_hyd_pump_LOW_PRESSURE_FWD:
                    SendDigOut(CompDen.HYD_EL_PRESS_B, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_EL_hyd_pump_OVHT_AFT:
                    SendDigOut(CompDen.HYD_EL_OVHT_A, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_EL_hyd_pump_OVHT_FWD:
                    SendDigOut(CompDen.HYD_EL_OVHT_B, CompType.InputPin, bVal);
                    break;

                default:
                    // Every update of a variable not listed above writes a log line, so frequent
                    // unmanaged updates add to the log volume.
                    OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type.ToString()} / Variable: {iField.ToString()} not managed"));
                    break;
            }
        }



        /// <summary>
        /// This methods get the id connected to in the given pin and actives (sets) the related action
        /// using the PMDG Sdk
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // These defaults stay in place for any component not matched below, and the check at
            // the end of the method then skips raising an event for them.
            PMDGEvents pmdgEvt = PMDGEvents.NO_EVENT;
            uint pmdgEvtPrm = 0;

            // The base handles the pin before this class maps it to an event.
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.HYD_PUMP1:
                    pmdgEvt = PMDGEvents.EVT_MECH_HP_hydr_pump_SYS_A_Fwd;
                    // The pin State is inverted: a pin reading false requests ModSW_ON and a pin
                    // reading true requests ModSW_OFF.
                    if (!oPin.State)
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_ON;
                    else
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_OFF;
                    break;

                case CompDen.HYD_PUMP2:
                    pmdgEvt = PMDGEvents.EVT_MECH_AFT_hydr_pump_SYS_B_Aft;
                    if (!oPin.State)
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_ON;
                    else
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_OFF;
                    break;

                // HYD_ELE_PUMP1 uses the AFT electric pump event, which matches the pairing used
                // in ReceivePmdgDataFromFS2020Server.
                case CompDen.HYD_ELE_PUMP1:
                    pmdgEvt = PMDGEvents.EVT_MECH_AFT_ele_hyd_pump_OVHT;
                    if (!oPin.State)
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_ON;
                    else
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_OFF;
                    break;

                case CompDen.HYD_ELE_PUMP2:
                    pmdgEvt = PMDGEvents.EVT_MECH_HP_ele_hyd_pump_OVHT;
                    if (!oPin.State)
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_ON;
                    else
                        pmdgEvtPrm = (uint)MCP_IDX_Events.ModSW_OFF;
                    break;
            }

            // An event is raised only if one of the cases assigned an event value above zero, so
            // pins on other components raise nothing here.
            if (pmdgEvt > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(pmdgEvt, pmdgEvtPrm));
        }

        #endregion
    }
}
