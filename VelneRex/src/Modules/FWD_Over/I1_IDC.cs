/*
 * Bridges a fuel control panel's hardware with an X-Plane aircraft model. Simulator values arrive
 * through subscribed datarefs and light panel LEDs, while hardware switch changes go out as
 * simulator commands. The constructor names the module and marks four sync flags as pending,
 * AddComps registers every switch and LED under a string name, and SubscribeXP requests the
 * datarefs that the float handler then dispatches on. Pump and crossfeed position datarefs are
 * read once and then dropped, so the hardware switches are aligned with the simulator before later
 * changes go out through SendXP_Command. The component names are the shared keys across AddComps,
 * the SendDigOut calls and ConnectedCompDen, so a rename has to be made in every place.
 */
using SimCards;
using Sismo.Events;
using SismoComponents;
using System;
using System.Collections.Generic;
using XPSismoConnector;


// Fuel control panel

namespace VelneRex.Modules.FWD_Over
{
    public class I1_IDC : SimMod_IDC
    {
        /// <summary>
        /// Indexes the SyncroRequired list. LastItem is not a synced item but the count of the
        /// members before it, and the constructor uses it to size the list.
        /// </summary>
        private enum Syncro : byte
        {
            Range = 0,
            Mode = 1,
            VorAdf1 = 2,
            VorAdf2 = 3,
            LastItem = 4,
        }

        #region INIT
        /// <summary>
        /// Passes every argument to the base module, then fills the identity fields and the
        /// per-item sync flags that this subclass owns.
        /// </summary>
        public I1_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Fuel Control Panel";
            Type = SimModType.I1;

            // Data needed to be synchronized between here and XPlane
            SyncroRequired = new List<bool>();
            // Adds one true flag per Syncro member below LastItem, four here, so index N matches
            // the member with value N and every item starts out needing a sync; a member inserted
            // before LastItem is picked up without touching this loop.
            for (byte count = 0; count < (byte)Syncro.LastItem; count++) SyncroRequired.Add(true);
        }
        #endregion

        #region COMPONENT_ADDING
        /// <summary>
        /// Registers components under the names the rest of this class looks up; the third argument
        /// differs by group and is passed through unchanged.
        /// </summary>
        public override void AddComps()
        {
            // CROSS_FEED is the only two-position rotary here; SendXP_Command splits its pin
            // events by pin number.
            AddComp("CROSS_FEED", CompType.ROTARY_POS2, 3);

            AddComp("FUELPUMP_AFT1",     CompType.TOGGLE_2POS, 6);
            AddComp("FUELPUMP_FWD1",      CompType.TOGGLE_2POS, 6);
   
            AddComp("FUELPUMP_AFT2",      CompType.TOGGLE_2POS, 6);
            AddComp("FUELPUMP_FWD2",      CompType.TOGGLE_2POS, 6);
   
            AddComp("CTR_LEFT",   CompType.TOGGLE_2POS, 6);
            AddComp("CTR_RIGHT",  CompType.TOGGLE_2POS, 6);

            // Valve indicators come in pairs, a _BRIGHT LED and a plain LED, which the float
            // handler drives together to show up to three states.
            AddComp("VALVE_OPEN_BRIGHT",     CompType.DISP_LED1C, 1);
            AddComp("VALVE_OPEN",     CompType.DISP_LED1C, 1);

            AddComp("LOWPRESS_AFT1",       CompType.DISP_LED1C, 5);
            AddComp("LOWPRESS_FWD1",      CompType.DISP_LED1C, 5);
            AddComp("LOWPRESS_FWD2",      CompType.DISP_LED1C, 5);
            AddComp("LOWPRESS_AFT2",     CompType.DISP_LED1C, 5);
            AddComp("LOWPRESS_PUMPL",    CompType.DISP_LED1C, 5);
            AddComp("LOWPRESS_PUMPR",     CompType.DISP_LED1C, 5);
            AddComp("FILTER_BYPASSL", CompType.DISP_LED1C, 5);
            AddComp("FILTER_BYPASSR",    CompType.DISP_LED1C, 5);
            
            // The engine and spar valve pairs for each side are driven by the eng1/eng2 and
            // spar1/spar2 cases in the float handler.
            AddComp("ENG_VALVE_CLOSED_L_BRIGHT",    CompType.DISP_LED1C, 1);
            AddComp("ENG_VALVE_CLOSED_L",    CompType.DISP_LED1C, 1);
            AddComp("SPAR_VALVE_CLOSED_L_BRIGHT",   CompType.DISP_LED1C, 1);
            AddComp("SPAR_VALVE_CLOSED_L", CompType.DISP_LED1C, 1);
            AddComp("ENG_VALVE_CLOSED_R_BRIGHT",   CompType.DISP_LED1C, 1);
            AddComp("ENG_VALVE_CLOSED_R",CompType.DISP_LED1C, 1);
            AddComp("SPAR_VALVE_CLOSED_R_BRIGHT",  CompType.DISP_LED1C, 1);
            AddComp("SPAR_VALVE_CLOSED_R", CompType.DISP_LED1C, 1);
        }
        #endregion

        #region UPDATE_SIM_DATA
        /// <summary>
        /// Subscribes each dataref the float handler switches on, all with the same argument of 25,
        /// and calls the base subscription last.
        /// </summary>
        public override void SubscribeXP()
        {
            // Attention!!! XPlane probably sends values back, so use a different name for them
            // or you'll create a loop function between xplane/ECAM_PSU/xplane (non stop on 2 datarefs)

            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_c1, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_c2, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_l1, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_l2, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_r1, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_low_fuel_press_r2, 25);

            Subscribe(ZiboDataRefs.B738_annunciator_crossfeed, 25);
            Subscribe(ZiboDataRefs.B738_engine_spar1_valve, 25);
            Subscribe(ZiboDataRefs.B738_engine_spar2_valve, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_eng1_valve_closed, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_eng2_valve_closed, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_bypass_filter_1, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_bypass_filter_2, 25);

            // These tank switch-position datarefs and the crossfeed knob below are one-shot: the
            // handler unsubscribes each one on its first value.
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_lft1, 25);
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_lft2, 25);
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt1, 25);
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt2, 25);
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr1, 25);
            Subscribe(ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr2, 25);

            // Both crossfeed datarefs are needed: the knob position feeds the one-shot switch
            // sync, and the valve position drives the VALVE_OPEN pair.
            Subscribe(ZiboDataRefs.B738_knobs_cross_feed_pos, 25);
            Subscribe(ZiboDataRefs.B738_fuel_cross_feed_valve, 25);

            base.SubscribeXP();
        }

        /// <summary>
        /// Handles string dataref values by copying the dataref name into a local; nothing is sent
        /// to hardware, and the base handler is not called for strings.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // Process strings
            string svalue;
            svalue = dataref;
        }

        /// <summary>
        /// Dispatches one float dataref update to the panel, then lets the base class see it. The
        /// dataref path is matched as a string literal, so a subscribed dataref with no matching
        /// case here reaches only the base handler.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float fvalue = 0;
            try
            {
                switch (dataref)
                {
                    // The six low-pressure annunciators and the two filter-bypass annunciators
                    // each feed one LED, passing the simulator value itself to SendDigOut; c1/c2
                    // go to the pump LEDs, l1/l2 to AFT1/FWD1 and r1/r2 to AFT2/FWD2.
                    case "laminar/B738/annunciator/low_fuel_press_c1":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_PUMPL", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/low_fuel_press_c2":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_PUMPR", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/low_fuel_press_l1":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_AFT1", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/low_fuel_press_l2":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_FWD1", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/low_fuel_press_r1":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_AFT2", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/low_fuel_press_r2":
                        if (value > 0) fvalue = 1;
                        SendDigOut("LOWPRESS_FWD2", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/bypass_filter_1":
                        if (value > 0) fvalue = 1;
                        SendDigOut("FILTER_BYPASSL", CompType.DISP_LED, value);
                        break;

                    case "laminar/B738/annunciator/bypass_filter_2":
                        if (value > 0) fvalue = 1;
                        SendDigOut("FILTER_BYPASSR", CompType.DISP_LED, value);
                        break;

                    // Three-way mapping onto the LED pair: 0 turns both off, and a value strictly
                    // between 0 and 1 (for example 0.5) lights both. Anything else, such as 1 or a
                    // negative value, lights only VALVE_OPEN.
                    case "laminar/B738/fuel/cross_feed_valve":
                        if (value == 0)
                        {
                            SendDigOut("VALVE_OPEN_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("VALVE_OPEN", CompType.DISP_LED, 0);
                        }
                        else if (value > 0 && value < 1)
                        {
                            SendDigOut("VALVE_OPEN_BRIGHT", CompType.DISP_LED, 1);
                            SendDigOut("VALVE_OPEN", CompType.DISP_LED, 1);
                        }
                        else
                        {
                            SendDigOut("VALVE_OPEN_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("VALVE_OPEN", CompType.DISP_LED, 1);
                        }

                        break;

                    // Only 0 turns both LEDs off; every other value, fractional or not, lights
                    // ENG_VALVE_CLOSED_L and keeps the bright LED off.
                    case "laminar/B738/annunciator/eng1_valve_closed":
                        if (value == 0)
                        {
                            SendDigOut("ENG_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_L", CompType.DISP_LED, 0);
                        }
                        else if (value > 0 && value < 1)
                        {
                            SendDigOut("ENG_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_L", CompType.DISP_LED, 1);
                        }
                        else
                        {
                            SendDigOut("ENG_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_L", CompType.DISP_LED, 1);
                        }
                        break;

                    case "laminar/B738/annunciator/eng2_valve_closed":
                        if (value == 0)
                        {
                            SendDigOut("ENG_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_R", CompType.DISP_LED, 0);
                        }
                        else if (value > 0 && value < 1)
                        {
                            SendDigOut("ENG_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_R", CompType.DISP_LED, 1);
                        }
                        else
                        {
                            SendDigOut("ENG_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("ENG_VALVE_CLOSED_R", CompType.DISP_LED, 1);
                        }
                        break;


                    // The spar valve mapping runs the other way from the crossfeed one: 0 lights
                    // only the plain LED, and a value strictly between 0 and 1 lights both. A
                    // value of 1 or above, or a negative value, turns both off.
                    case "laminar/B738/engine/spar1_valve":
                        if (value == 0)
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("SPAR_VALVE_CLOSED_L", CompType.DISP_LED, 1);
                        }
                        else if (value > 0 && value < 1)
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 1);
                            SendDigOut("SPAR_VALVE_CLOSED_L", CompType.DISP_LED, 1);
                        }
                        else
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_L_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("SPAR_VALVE_CLOSED_L", CompType.DISP_LED, 0);
                        }
                        break;

                    // Same mapping as spar1, applied to the right-hand LED pair.
                    case "laminar/B738/engine/spar2_valve":
                        if (value == 0)
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("SPAR_VALVE_CLOSED_R", CompType.DISP_LED, 1);
                        }
                        else if (value > 0 && value < 1)
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 1);
                            SendDigOut("SPAR_VALVE_CLOSED_R", CompType.DISP_LED, 1);
                        }
                        else
                        {
                            SendDigOut("SPAR_VALVE_CLOSED_R_BRIGHT", CompType.DISP_LED, 0);
                            SendDigOut("SPAR_VALVE_CLOSED_R", CompType.DISP_LED, 0);
                        }
                        break;


                    // Position dataref for the left tank switch mapped to FUELPUMP_AFT1; the
                    // subscription is dropped before syncing, so this case acts on the first value
                    // received.
                    case "laminar/B738/fuel/fuel_tank_pos_lft1": // left boost pump

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                        // Passes the hardware switch name, the simulator position and the toggle
                        // command to the base sync helper. This aligns a two-position switch with
                        // the simulator before SendXP_Command starts sending toggles.
                        SyncroHW_Switch2P_WithXplane("FUELPUMP_AFT1", value, ZiboCommands.B738_toggle_switch_fuel_pump_lft1, true);
                        break;

                    case "laminar/B738/fuel/fuel_tank_pos_lft2":

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                         SyncroHW_Switch2P_WithXplane("FUELPUMP_FWD1", value, ZiboCommands.B738_toggle_switch_fuel_pump_lft2, true);
                        break;

                    case "laminar/B738/fuel/fuel_tank_pos_rgt1":

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                        SyncroHW_Switch2P_WithXplane("FUELPUMP_AFT2", value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt1, true);
                        break;

                    case "laminar/B738/fuel/fuel_tank_pos_rgt2":

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                         SyncroHW_Switch2P_WithXplane("FUELPUMP_FWD2", value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt2, true);
                        break;

                    case "laminar/B738/fuel/fuel_tank_pos_ctr1":

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                        SyncroHW_Switch2P_WithXplane("CTR_LEFT", value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr1, true);
                        break;

                    case "laminar/B738/fuel/fuel_tank_pos_ctr2":

                        // At the beginning, the toggle switch is in 0 position on startup
                        Unsubscribe(dataref);

                        SyncroHW_Switch2P_WithXplane("CTR_RIGHT", value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr2, true);
                        break;


                    // Same one-shot pattern for the crossfeed knob, but using the rotary helper
                    // with separate off and on commands instead of a single toggle.
                    case "laminar/B738/knobs/cross_feed_pos":

                        // At the beginning, the switch is in 0 position on startup
                        Unsubscribe(dataref);

                        SendXP_RotPos2("CROSS_FEED", value, ZiboCommands.B738_toggle_switch_crossfeed_valve_off, ZiboCommands.B738_toggle_switch_crossfeed_valve_on, true);
                        break;
                }

                // Runs for every float dataref after the switch, matched or not, unless a case
                // above threw.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception exc)
            {
                // Exceptions are logged with the module Type, the message and the throwing method,
                // and are not rethrown to the caller.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                                     Type, exc.Message, exc.TargetSite), false));
            }
        }

        // Send commands to XPLANE server
        // ==================================================================
        public override void SendXP_Command(BoardPin oPin)
        {
            // Turns a hardware pin event into a simulator command chosen by the connected
            // component name; nothing is sent unless both av and av.LocalEP() are non-null.
            try
            {
                if (av != null)
                {
                    if (av.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompDen)
                        {
                            // The pump and center switches send a toggle command on every pin
                            // event, whatever the pin state. The simulator therefore follows the
                            // hardware only while both started in the same position, which the
                            // one-shot sync in the float handler sets up.
                            case "FUELPUMP_AFT1":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft1);
                                break;
                            case "FUELPUMP_FWD1":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft2);
                                break;

                            case "FUELPUMP_AFT2":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt1);
                                break;
                            case "FUELPUMP_FWD2":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt2);
                                break;


                            case "CTR_LEFT":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr1);
                                break;
                            case "CTR_RIGHT":
                                av.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr2);
                                break;

                            case "CROSS_FEED":

                                // The crossfeed selector acts per pin: pin 29 sends valve_on and
                                // pin 30 sends valve_off, each only when that pin's State is
                                // false; events with State true send nothing.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case 29:
                                        if (oPin.State == false) av.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_on);
                                        break;
                                    case 30:
                                        if (oPin.State == false) av.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_off);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Same logging pattern as the float handler.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: SendXP_Command: {1} / {2}",
                                     Type, exc.Message, exc.TargetSite), false));
            }
        }

        #endregion

        #region POWER_MANAGEMENT
        public override void PowerOn(float value)
        {
            // base.PowerOn runs first, so Power already holds the updated value when it is
            // compared with 1.
            base.PowerOn(value);
            if (Power == 1)
            {
            }
            else
            {
            }
        }
        #endregion

        #region DESTRUCT
        public override void Close()
        {
            // Closing is left entirely to the base module.
            base.Close();
        }
        #endregion
    }
}
