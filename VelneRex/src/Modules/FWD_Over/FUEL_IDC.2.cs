/*
 * Connects a fuel control panel's hardware (six pump toggles, a two-position crossfeed rotary and
 * eighteen lights) to two simulator back ends. AddComps registers the components by name, and the
 * other methods find them and drive them by those same names. On the X-Plane path, SubscribeXP
 * asks for datarefs, ReceiveDataFromXplaneServer turns their float values into light outputs,
 * switch resyncs or crossfeed commands, and ManageSimCardDigInputXP turns hardware pin changes
 * into toggle commands. On the PMDG path, ReceivePmdgDataFromFS2020Server decodes string values
 * into lights and resyncs, and ManageSimCardDigInputFS2020 raises PMDG events from pin changes.
 */
using System;
using System.Collections.Generic;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using SimCards;
using GartevoComponents;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Overrides the SimMod_IDC hooks for this panel. Most overrides also call the base version,
    /// either before or after their own work.
    /// </summary>
    public class FUEL_IDC : SimMod_IDC
    {
        /// <summary>
        /// All arguments go unchanged to the base constructor. The connector argument is optional,
        /// so the X-Plane input handler below must cope with a null moXPConnector, which it does by
        /// sending nothing.
        /// </summary>
        public FUEL_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Fuel Control Panel";
            // Type is placed in every exception and "not managed" log message this class writes,
            // so it identifies which module logged it.
            this.Type = SimModType.FUEL_IDC;
        }

        #region Components
        /// <summary>
        /// The names and kinds registered here must match the lookups below. FindComponent looks up
        /// FUEL_CROSSFEED as CompType.ROTARY, so changing its kind here would break both crossfeed
        /// handlers.
        /// </summary>
        public override void AddComps()
        {
            // In the PMDG path suffix 1 pairs with the FWD pump and suffix 2 with the AFT pump.
            // Examples: LFT1 with LEFT_FWD, CTR2 with CENTER_AFT.
            this.AddComp(CompDen.FUEL_PUMPS_LFT1, CompType.SWITCH, SwitchType.TOGGLE);
            this.AddComp(CompDen.FUEL_PUMPS_LFT2, CompType.SWITCH, SwitchType.TOGGLE);
            this.AddComp(CompDen.FUEL_PUMPS_RGHT1, CompType.SWITCH, SwitchType.TOGGLE);
            this.AddComp(CompDen.FUEL_PUMPS_RGHT2, CompType.SWITCH, SwitchType.TOGGLE);
            this.AddComp(CompDen.FUEL_PUMPS_CTR1, CompType.SWITCH, SwitchType.TOGGLE);
            this.AddComp(CompDen.FUEL_PUMPS_CTR2, CompType.SWITCH, SwitchType.TOGGLE);

            // The rotary's active pin is read three ways: by Tag (1 or 2) in the X-Plane receive
            // path, by PinNo (1 or 2) in the PMDG receive path, and by IOPinNo minus 49 in the
            // PMDG input path.
            this.AddComp(CompDen.FUEL_CROSSFEED, CompType.ROTARY, RotaryType.ROTARY_2_POS);

            // The white crossfeed lights LT3 and LT4 work as a pair that shows the valve state.
            // The amber LT1 and LT2 below are driven from separate values: the bypass filter
            // datarefs on X-Plane, and XFEED_VALVE and ENGINE_VALVE on PMDG.
            this.AddComp(CompDen.FUEL_CROSSFEED_LT3, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_CROSSFEED_LT4, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            // The light numbers do not follow source order. On X-Plane, c1/c2 go to LT1/LT2, l1/l2
            // to LT3/LT4, r1 to LT6 and r2 to LT5. On PMDG, center main/aux go to LT1/LT2, left
            // aux to LT3, left main to LT4, right main to LT5 and right aux to LT6.
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT3, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT4, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT5, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT6, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT1, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_LOWPRESSURE_LT2, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_CROSSFEED_LT1, CompType.LIGHT, LedType.AMBER_LED_4P5W);
            this.AddComp(CompDen.FUEL_CROSSFEED_LT2, CompType.LIGHT, LedType.AMBER_LED_4P5W);

            // Each engine and spar valve has two lights, LT1 and LT2. The receive handlers light
            // none, one or both of them to show a three-state value.
            this.AddComp(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
            this.AddComp(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LIGHT, LedType.WHITE_LED_1W_TN);
        }
        #endregion

        #region XPlane
        /// <summary>
        /// Each dataref that ReceiveDataFromXplaneServer switches on is subscribed here. A new case
        /// in that switch needs a matching line here, or its value will never arrive.
        /// </summary>
        public override void SubscribeXP()
        {
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_c1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_c2, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_l1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_l2, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_r1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_r2, 25);

            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_crossfeed, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_engine_spar1_valve, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_engine_spar2_valve, 25);

            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_eng1_valve_closed, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_eng2_valve_closed, 25);

            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_bypass_filter_1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_bypass_filter_2, 25);

            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_lft1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_lft2, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt2, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr1, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr2, 25);

            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_knobs_cross_feed_pos, 25);
            this.SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_fuel_cross_feed_valve, 25);

            // Runs after this module's own subscriptions, adding whatever the base class
            // subscribes.
            base.SubscribeXP();
        }

        /// <summary>
        /// This module uses only float datarefs, so string-valued updates are dropped here.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Does nothing while Enabled is false, not even the base call. When enabled, it routes by
        /// dataref name and then always passes the update on to the base. Any exception is logged
        /// and swallowed, so one bad update does not stop later ones.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // Low-pressure values are passed through unchanged as the LED level. Note
                        // the crossed right side: r1 lights LT6 and r2 lights LT5.
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_c1:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT1, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_c2:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT2, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_l1:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT3, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_l2:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT4, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_r1:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT6, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_low_fuel_press_r2:
                            this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT5, CompType.LED, value);
                            break;
                        // The bypass filter annunciators drive the amber crossfeed lights, not a
                        // light of their own.
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_bypass_filter_1:
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT1, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_bypass_filter_2:
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT2, CompType.LED, value);
                            break;
                        // The valve value is decoded into three states. Exactly 0 turns both
                        // lights off. A value strictly between 0 and 1, such as 0.5, lights both.
                        // Any other value, such as 1.0, a negative number or NaN (which fails both
                        // earlier tests), lights LT4 alone.
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_cross_feed_valve:
                            if (value == 0)
                            {                           
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, 0);
                            }
                            else if (value > 0 && value < 1)
                            {
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, 1);
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, 1);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, 1);
                            }
                            break;
                        //ENGINE
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_eng1_valve_closed:
                            if (value == 0)
                            {                               
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, 0);
                            }
                            else if (value > 0 && value < 1)
                            {                               
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else
                            {                               
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            break;
                        // Same decoding as engine 1: 0 turns both off, and any nonzero value
                        // lights LT2 alone.
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_eng2_valve_closed:
                            if (value == 0)
                            {                              
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, 0);
                            }
                            else if (value > 0 && value < 1)
                            {                              
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            break;
                        // The spar valve decodes the other way round from the engine valve. 0
                        // lights LT2 alone, a value strictly between 0 and 1 lights both, and 1 or
                        // any other value turns both off.
                        case XPGartevoConnector.ZiboDataRefs.B738_engine_spar1_valve:
                            if (value == 0)
                            {                            
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else if (value > 0 && value < 1)
                            {                                
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, 1);
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else
                            {                               
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, 0);
                            }
                            break;
                        // Same decoding as spar 1, applied to the spar 2 lights.
                        case XPGartevoConnector.ZiboDataRefs.B738_engine_spar2_valve:
                            if (value == 0)
                            {
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else if (value > 0 && value < 1)
                            {
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, 1);
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, 1);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, 0);
                                this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, 0);
                            }
                            break;

                        // Each pump dataref is paired with the same toggle command that
                        // ManageSimCardDigInputXP sends for that switch. If a pairing changes,
                        // change it in both places or the two paths will disagree.
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_lft1:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_LFT1, value, ZiboCommands.B738_toggle_switch_fuel_pump_lft1, true);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_lft2:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_LFT2, value, ZiboCommands.B738_toggle_switch_fuel_pump_lft2, true);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt1:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_RGHT1, value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt1, true);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt2:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_RGHT2, value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt2, true);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr1:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_CTR1, value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr1, true);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr2:
                            SyncroHW_Switch2P_WithXplane(CompDen.FUEL_PUMPS_CTR2, value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr2, true);
                            break;
                        // Compares the hardware knob with the simulator knob and sends a command
                        // only when they differ in one of two known ways.
                        case XPGartevoConnector.ZiboDataRefs.B738_knobs_cross_feed_pos:
                            int iCur = 0;
                            Component orotaryBT = this.FindComponent(CompDen.FUEL_CROSSFEED, CompType.ROTARY);
                            // If no pin is on, iCur stays 0 and no command is sent. A Tag that
                            // cannot be converted to an int throws and ends up in the catch below.
                            if (orotaryBT.FindPinON() != null) iCur = Convert.ToInt32(orotaryBT.FindPinON().Tag);
                            switch (iCur)
                            {
                                // Worked example: the hardware rests on the Tag 1 position while
                                // the simulator reports 0, so the valve-on command is sent. Tag 2
                                // with a value of 1 sends valve-off instead. All other
                                // combinations send nothing.
                                case 1:
                                    if (value == 0) //= ON
                                        moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_on);
                                    break;
                                case 2:
                                    if (value == 1) //= OFF
                                        moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_off);
                                    break;
                            }
                            break;
                    }
                    // Called for every dataref, including the ones handled above, so base-level
                    // handling still runs for this module's datarefs.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // ex.TargetSite is added to the message to show which method threw. The exception
                // is not rethrown.
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type + ": ReceiveDataFromXplaneServer: " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Sends commands only when a connector exists, the module is enabled and the connector
        /// reports a local endpoint. Otherwise the pin change is silently ignored. Exceptions are
        /// logged and swallowed, as in the receive handler.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && this.Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // The pump cases send their toggle command without looking at
                            // oPin.State. As a result, each call for a pump pin toggles that pump
                            // once.
                            case CompDen.FUEL_PUMPS_LFT1:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft1);
                                break;
                            case CompDen.FUEL_PUMPS_LFT2:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft2);
                                break;
                            case CompDen.FUEL_PUMPS_RGHT1:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt1);
                                break;
                            case CompDen.FUEL_PUMPS_RGHT2:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt2);
                                break;
                            case CompDen.FUEL_PUMPS_CTR1:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr1);
                                break;
                            case CompDen.FUEL_PUMPS_CTR2:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr2);
                                break;
                            // Crossfeed commands go out only when the given pin's State is false.
                            // The AB_TO_I pin asks for valve-on and the J_TO_AC pin asks for
                            // valve-off. A true State, or any other pin, sends nothing.
                            case CompDen.FUEL_CROSSFEED:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.AB_TO_I:
                                        if (!oPin.State)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_on);
                                        break;
                                    case CompPinDen.J_TO_AC:
                                        if (!oPin.State)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_off);
                                        break;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type + ": ManageSimCardDigInputXP: " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Only forwards to the base class, adding no panel-specific power handling.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Only forwards to the base class. The datarefs added in SubscribeXP are handled there, if
        /// at all.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }
        #endregion

        #region PMDG  
        /// <summary>
        /// Unlike the X-Plane handler, this one has no Enabled check and no try/catch. The base
        /// call runs before the switch.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // bVal treats "1" and "2" as on and "0" as off. Any other string also leaves it false,
            // so the single-light cases below turn their light off for it.
            bool bVal = false;
            if (sVal == "0") bVal = false;
            else if (sVal == "1" || sVal == "2") bVal = true;

            base.ReceivePmdgDataFromFS2020Server( iField,  sVal);

            switch (iField)
            {
                // The AFT and FWD pump fields are paired with the same suffix 2 and suffix 1
                // switches as in ManageSimCardDigInputFS2020. sVal is not used in these cases.
                case PMDG_NG3_SimVar.FUELPUMPS_LEFT_AFT:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_LFT2, PMDGEvents.EVT_OH_FUEL_PUMP_LEFT_AFT, false, 1u);
                    break;
                case PMDG_NG3_SimVar.FUELPUMPS_RIGHT_AFT:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_RGHT2, PMDGEvents.EVT_OH_FUEL_PUMP_RIGHT_AFT, false, 1u);
                    break;
                case PMDG_NG3_SimVar.FUELPUMPS_LEFT_FWD:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_LFT1, PMDGEvents.EVT_OH_FUEL_PUMP_LEFT_FWD, false, 1u);
                    break;
                case PMDG_NG3_SimVar.FUELPUMPS_RIGHT_FWD:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_RGHT1, PMDGEvents.EVT_OH_FUEL_PUMP_RIGHT_FWD, false, 1u);
                    break;
                case PMDG_NG3_SimVar.FUELPUMPS_CENTER_AFT:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_CTR2, PMDGEvents.EVT_OH_FUEL_PUMP_CENTER_AFT, false, 1u);
                    break;
                case PMDG_NG3_SimVar.FUELPUMPS_CENTER_FWD:
                    this.SyncroSC_ToggleSW_2P(CompDen.FUEL_PUMPS_CTR1, PMDGEvents.EVT_OH_FUEL_PUMP_CENTER_FWD, false, 1u);
                    break;
                // Ignores sVal and reports the hardware rotary's position back as the switch
                // event. Pin 1 sends 0 and pin 2 sends 1. If no pin is on, or some other pin is, 0
                // is sent. For example, with the knob on pin 2 every update of this field raises
                // the event with value 1.
                case PMDG_NG3_SimVar.XFEED_VALVE_SWITCH_POS:
                    uint iCur = 0;
                    Component oRot = this.FindComponent(CompDen.FUEL_CROSSFEED, CompType.ROTARY);
                    if (oRot.FindPinON() != null)
                    {
                        switch (oRot.FindPinON().PinNo)
                        {
                            case 1:
                                iCur = 0;
                                break;
                            case 2:
                                iCur = 1;
                                break;
                        }
                    }
                    // Raised on every update of this field, even when the hardware position has
                    // not changed.
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_XFEED_VALVE_SWITCH, iCur));
                    break;

                // Three-state decoding shared by the engine and spar valve fields. "0" turns both
                // lights off, "1" lights LT2 alone and "2" lights both. Any other string leaves
                // the lights as they were.
                case PMDG_NG3_SimVar.CLOSED_1:
                    switch (sVal)
                    {
                        case "0":
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, false);
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "1":
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "2":
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_ENG1_VALVE_CLSD_LT1, CompType.LED, true);
                            break;
                    }
                    break;
                case PMDG_NG3_SimVar.CLOSED_2:
                    switch (sVal)
                    {
                        case "0":
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, false);
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "1":
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "2":
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_ENG2_VALVE_CLSD_LT1, CompType.LED, true);
                            break;
                    }
                    break;
                case PMDG_NG3_SimVar.SPAR_VALVE_CLOSED_1:
                    switch (sVal)
                    {
                        case "0":
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, false);
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "1":
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "2":
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_SPAR1_VALVE_CLSD_LT1, CompType.LED, true);
                            break;
                    }
                    break;
                case PMDG_NG3_SimVar.SPAR_VALVE_CLOSED_2:
                    switch (sVal)
                    {
                        case "0":
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, false);
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "1":
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, false);
                            break;
                        case "2":
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT2, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_SPAR2_VALVE_CLSD_LT1, CompType.LED, true);
                            break;
                    }
                    break;
                // Both amber crossfeed lights use bVal, so they are lit for "2" as well as "1".
                case PMDG_NG3_SimVar.XFEED_VALVE:
                    this.SendDigOut(CompDen.FUEL_CROSSFEED_LT1, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.ENGINE_VALVE:
                    this.SendDigOut(CompDen.FUEL_CROSSFEED_LT2, CompType.LED, bVal);
                    break;
                // "1" lights LT4 alone and "2" lights LT3 too. This mirrors the pairing of the
                // X-Plane valve decoding, except that other strings change nothing.
                case PMDG_NG3_SimVar.XFEED_VALVE_OPEN:
                    switch (sVal)
                    {
                        case "0":
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, false);
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, false);
                            break;
                        case "1":
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, false);
                            break;
                        case "2":
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT4, CompType.LED, true);
                            this.SendDigOut(CompDen.FUEL_CROSSFEED_LT3, CompType.LED, true);
                            break;
                    }
                    break;
                // Main and aux annunciators map onto the low-pressure lights by the numbering
                // noted in AddComps.
                case PMDG_NG3_SimVar.ANNUNCIATORS_LEFT_MAIN:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT4, CompType.LED, bVal);
                    break; 
                case PMDG_NG3_SimVar.ANNUNCIATORS_RIGHT_MAIN:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT5, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.ANNUNCIATORS_LEFT_AUX:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT3, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.ANNUNCIATORS_RIGHT_AUX:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT6, CompType.LED, bVal);
                    break; 
                case PMDG_NG3_SimVar.ANNUNCIATORS_CENTER_MAIN:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT1, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.ANNUNCIATORS_CENTER_AUX:
                    this.SendDigOut(CompDen.FUEL_LOWPRESSURE_LT2, CompType.LED, bVal);
                    break;
                // These fields are listed so that they reach no output and also skip the "not
                // managed" log in the default branch.
                case PMDG_NG3_SimVar.FUELPUMPS_AUX_FWD_1:
                case PMDG_NG3_SimVar.FUELPUMPS_AUX_FWD_2:
                case PMDG_NG3_SimVar.FUELPUMPS_AUX_AFT_1:
                case PMDG_NG3_SimVar.FUELPUMPS_AUX_AFT_2:
                case PMDG_NG3_SimVar.FWD_BLEED:
                case PMDG_NG3_SimVar.AFT_BLEED:
                case PMDG_NG3_SimVar.GND_XFR:
                    break;
                default:
                    // Any field not listed above is logged on each update, so a frequently sent,
                    // unlisted field can fill the log.
                    this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// The base handler runs first. The pin is then mapped to at most one PMDG event, which is
        /// raised at the end only if one was chosen.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // 0 serves as "no event". Components not listed below, and a crossfeed pin whose State
            // is true, leave it at 0 and raise nothing.
            PMDGEvents prmdgevent = 0;
            uint uiPMDGEVal = 0;
            base.ManageSimCardDigInputFS2020( oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.FUEL_PUMPS_LFT2:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_LEFT_AFT;
                    // The mapping is inverted: State false sends 1 and State true sends 0. The
                    // same rule holds for all six pump switches.
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                case CompDen.FUEL_PUMPS_RGHT2:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_RIGHT_AFT;
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                case CompDen.FUEL_PUMPS_LFT1:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_LEFT_FWD;
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                case CompDen.FUEL_PUMPS_RGHT1:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_RIGHT_FWD;
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                case CompDen.FUEL_PUMPS_CTR2:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_CENTER_AFT;
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                case CompDen.FUEL_PUMPS_CTR1:
                    prmdgevent = PMDGEvents.EVT_OH_FUEL_PUMP_CENTER_FWD;
                    if (!oPin.State)
                        uiPMDGEVal = 1;
                    else
                        uiPMDGEVal = 0;
                    break;
                // Only State false counts. The event value comes from the physical pin number, so
                // IOPinNo 49 gives 0 and 50 gives 1. These match the 0 and 1 the receive handler
                // reports for rotary pins 1 and 2.
                case CompDen.FUEL_CROSSFEED:
                    if (!oPin.State)
                    {
                        prmdgevent = PMDGEvents.EVT_OH_XFEED_VALVE_SWITCH;
                        // This is unsigned arithmetic, so a pin number below 49 would wrap to a
                        // very large value (in the default unchecked context) rather than go
                        // negative.
                        uiPMDGEVal = (uint)oPin.IOPinNo - 49;
                    }
                    break;
            }
            // The int cast tests the sentinel. An event whose underlying value is 0 or negative
            // could never be raised through this path.
            if ((int)prmdgevent > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(prmdgevent, uiPMDGEVal));
        }
        #endregion
    }
}
