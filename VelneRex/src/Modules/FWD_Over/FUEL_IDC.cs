/*
 * Connects a fuel control hardware panel to three simulator paths. The panel has six two-position
 * pump switches, a crossfeed rotary and eighteen LEDs. AddComps registers these components, and
 * every other method reads or writes them by CompDen. On the IFly path, MapIFlyInput maps inputs
 * and ApplyIFlyData maps lamp states, and both act only for the PC_CENTER location. On the X-Plane
 * path, SubscribeXP registers datarefs; incoming floats become LED outputs and switch re-sync
 * calls, and hardware pin changes become toggle commands. On the FS2020 path, the same is done
 * with PMDG_NG3_SimVar values and PMDGEvents, and on both simulator paths the crossfeed handlers
 * push the simulator toward the hardware knob when the two disagree.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using GartevoComponents;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Reflection;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Fuel Control Panel Class
    /// </summary>
    public class FUEL_IDC : SimMod_IDC
    {
        /// <summary>
        /// Returning true marks this module as taking part in the IFly path, whose entry points are
        /// the IFly overrides below.
        /// </summary>
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only when all three conditions hold: the pin's component is a two-position
        /// switch, its connected pin is BAS1 or BSS1, and position is negative. Any other component
        /// type, any other pin, or a position of zero or more gives false.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.PC_SWITCH2P &&
                (pin.ConnectedPinDen == CompPinDen.BAS1 || pin.ConnectedPinDen == CompPinDen.BSS1) &&
                position < 0;
        }

        /// <summary>
        /// Unpacks the pin into the plain values MapIFlyInput takes and adds this module's
        /// Location. Direction and position pass through unchanged, so the result is whatever the
        /// static mapper returns, null included.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(
                Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Maps one input change to an IFly command, or returns null when nothing applies. It is
        /// static and takes only plain values, so it reads no module state and can be exercised
        /// with made-up ids and states.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(
            SimDefinitions.ModLoc location, SimDefinitions.CompDen id, SimDefinitions.CompType type,
            SimDefinitions.CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Inputs from any location other than PC_CENTER never produce a command, whatever the
            // component.
            if (location != SimDefinitions.ModLoc.PC_CENTER)
                return null;

            // Ids 320 to 325 are matched as raw integers on the BSS pin of a two-position switch,
            // and each id selects one pump command. The argument is the pin state inverted: state
            // true sends 0 and state false sends 1.
            if ((int)id == 320 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_AFT_1_PUMP_SET", state ? 0 : 1);
            if ((int)id == 321 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_FWD_1_PUMP_SET", state ? 0 : 1);
            if ((int)id == 322 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_AFT_2_PUMP_SET", state ? 0 : 1);
            if ((int)id == 323 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_FWD_2_PUMP_SET", state ? 0 : 1);
            if ((int)id == 324 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_CTR_L_PUMP_SET", state ? 0 : 1);
            if ((int)id == 325 && type == SimDefinitions.CompType.PC_SWITCH2P && pin == SimDefinitions.CompPinDen.BSS)
                return VelneRex.IFly.IFlyMapping.Command("FUEL_CTR_R_PUMP_SET", state ? 0 : 1);
            // The rotary yields a command only for a pin whose state is false. The same rotary
            // reporting state true falls through to the final null.
            if ((int)id == 319 && type == SimDefinitions.CompType.PC_ST_FUEL_ROT_SW_3 && !state)
            {
                int selectedPosition;
                // The tag must parse as 1 or 2, and the command argument is the tag minus one, so
                // tag "1" sends 0 and tag "2" sends 1. A missing, non-numeric or out-of-range tag
                // such as "3" gives null rather than throwing.
                return int.TryParse(tag, out selectedPosition) && selectedPosition >= 1 && selectedPosition <= 2
                    ? VelneRex.IFly.IFlyMapping.Command("FUEL_CROSSFEED_SET", selectedPosition - 1)
                    : null;
            }
            // Unknown ids, other component types and pins other than BSS all end here with no
            // command.
            return null;
        }
        /// <summary>
        /// Passes SetExternalLight as the lamp sink, so ApplyIFlyData's decisions land on this
        /// module's LEDs. A null snapshot still reaches the mapper, which then reports every lamp
        /// as off.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) =>
            {
                SetExternalLight(id, value);
                return;
            });
        }

        /// <summary>
        /// Computes all 18 lamp states from one snapshot and reports each one through the light
        /// callback, always in the same order. Because the sink is a parameter, the mapping holds
        /// no module state and only the caller decides what "light" means.
        /// </summary>
        public static void ApplyIFlyData(SimDefinitions.ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.PC_CENTER)
                return;

            // A null snapshot is allowed: loaded becomes false, and since every lamp below is
            // ANDed with it, each of the 18 callbacks receives false.
            bool loaded = snapshot.HasValue;
            // GetValueOrDefault yields a default struct when there is no value, so the field reads
            // below do not fail on a null snapshot. Their results are then masked by loaded.
            IFlyData fuel = snapshot.GetValueOrDefault();

            // Lamps with the INL suffix go through IFlyMapping.Lamp, while each matching HIGH lamp
            // tests the same raw status for exactly 2. For example, a VALVE_OPEN status of 2 sets
            // HIGH true and passes 2 to Lamp for INL.
            light(CompDen.UI_LIGHT_VALVE_OPEN_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.VALVE_OPEN_Light_Status));
            light(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, loaded && fuel.VALVE_OPEN_Light_Status == 2);
            light(CompDen.UI_LIGHT_LOW_PRESSURE_L_AFT_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_L_AFT_Light_Status));
            light(CompDen.UI_LIGHT_LOW_PRESSURE_L_FWD_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_L_FWD_Light_Status));
            light(CompDen.UI_LIGHT_LOW_PRESSURE_R_AFT_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_R_AFT_Light_Status));
            light(CompDen.UI_LIGHT_LOW_PRESSURE_R_FWD_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_R_FWD_Light_Status));
            light(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_L_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_CENTER_L_Light_Status));
            light(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_R_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(fuel.LOW_PRESSURE_CENTER_R_Light_Status));
            // The filter-bypass, engine-valve and spar-valve statuses are arrays read through
            // ArrayValue. Index 0 feeds the left or number-1 lamp, and index 1 feeds the right or
            // number-2 lamp.
            light(CompDen.UI_LIGHT_FILTER_BYPASS_L_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.FILTER_BYPASS_Light_Status, 0)));
            light(CompDen.UI_LIGHT_FILTER_BYPASS_R_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.FILTER_BYPASS_Light_Status, 1)));
            light(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.ENG_VALVE_CLOSED_Light_Status, 0)));
            light(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.ENG_VALVE_CLOSED_Light_Status, 1)));
            light(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.SPAR_VALVE_CLOSED_Light_Status, 0)));
            light(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, loaded && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(fuel.SPAR_VALVE_CLOSED_Light_Status, 1)));
            // The HIGH variants reread the same array element and compare it with 2. For instance,
            // element 1 of ENG_VALVE_CLOSED_Light_Status equal to 2 lights
            // ENG_VALVE_2_CLOSED_HIGH.
            light(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, loaded && VelneRex.IFly.IFlyMapping.ArrayValue(fuel.ENG_VALVE_CLOSED_Light_Status, 0) == 2);
            light(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, loaded && VelneRex.IFly.IFlyMapping.ArrayValue(fuel.ENG_VALVE_CLOSED_Light_Status, 1) == 2);
            light(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, loaded && VelneRex.IFly.IFlyMapping.ArrayValue(fuel.SPAR_VALVE_CLOSED_Light_Status, 0) == 2);
            light(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, loaded && VelneRex.IFly.IFlyMapping.ArrayValue(fuel.SPAR_VALVE_CLOSED_Light_Status, 1) == 2);
        }

        /// <summary>
        /// All arguments go straight to the base constructor, and the X-Plane connector is optional
        /// with a default of null. The body sets only the denomination text and the module type.
        /// </summary>
        public FUEL_IDC(
            CylaRix oCylaRix,
            SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null
        ) : base(
            oCylaRix,
            iSimMod,
            oIdcMod,
            sRef,
            oFatherEthMod,
            oXPConnector)
        {
            //Module Denomination
            Denomination = "Fuel Control Panel";

            //Module Type
            Type = SimModType.PC_ST_FUEL_MOD;
        }

        /// <summary>
        /// Registers the six pump switches, the crossfeed rotary and 18 LEDs. The handlers look
        /// these up or write to them by CompDen. The X-Plane crossfeed case uses FindComponent's
        /// result without a null check, so the rotary's id and type here must keep matching that
        /// lookup.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.UI_FUEL_PUMP_LFT_AFT, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            AddComp(CompDen.UI_FUEL_PUMP_LFT_FWD, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            AddComp(CompDen.UI_FUEL_PUMP_RGT_AFT, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            AddComp(CompDen.UI_FUEL_PUMP_RGT_FWD, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            AddComp(CompDen.UI_FUEL_PUMP_CTR_L, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            AddComp(CompDen.UI_FUEL_PUMP_CTR_R, CompType.PC_SWITCH2P, SwitchType.IDC_SWITCH_FUEL_PUMP);
            // The rotary's type, PC_ST_FUEL_ROT_SW_3, is the type that MapIFlyInput and both
            // FindComponent calls test for.
            AddComp(CompDen.UI_FUEL_SWITCH_CROSSFEED_L, CompType.PC_ST_FUEL_ROT_SW_3, RotaryType.ROTARY_AXLE_HEIGHT_TYPE_M);

            // The crossfeed, engine-valve and spar-valve indicators each come as a HIGH and INL
            // pair. Every handler that sets one member of a pair also sets the other.
            AddComp(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            // The low-pressure and filter-bypass indicators are single red LEDs with no HIGH
            // partner, so each handler writes them as one output.
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_L_AFT_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_L_FWD_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_R_FWD_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_R_AFT_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_L_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_R_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_FILTER_BYPASS_L_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_FILTER_BYPASS_R_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_RED);
            AddComp(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
            AddComp(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, LedType.LED_GENERIC_AMBER);
           
        }

        /// <summary>
        /// Registers the datarefs the float handler reacts to, all with the same argument 25, then
        /// hands over to the base subscription list.
        /// </summary>
        public override void SubscribeXP()
        {
            //Subscribe
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_c1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_c2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_l1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_l2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_r1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_fuel_press_r2, 25);

            // The crossfeed annunciator and the two engine spar valve datarefs are subscribed, but
            // the float handler has no case for them, so they reach only the base handler.
            SubscribeXP(ZiboDataRefs.B738_annunciator_crossfeed, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_spar1_valve, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_spar2_valve, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_eng1_valve_closed, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_eng2_valve_closed, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_spar1_valve_closed, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_spar2_valve_closed, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_bypass_filter_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_bypass_filter_2, 25);

            // These six pump position datarefs and the crossfeed knob position re-sync hardware
            // and simulator state rather than driving lamps.
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_lft1, 25);
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_lft2, 25);
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt1, 25);
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt2, 25);
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr1, 25);
            SubscribeXP(ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr2, 25);
            SubscribeXP(ZiboDataRefs.B738_knobs_cross_feed_pos, 25);

            // The crossfeed valve dataref feeds the two VALVE_OPEN lamps through a three-band
            // split in the float handler.
            SubscribeXP(ZiboDataRefs.B738_fuel_cross_feed_valve, 25);


            //Call base
            base.SubscribeXP();

        }

        /// <summary>
        /// Receive string data from Xplane
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Receive float data from Xplane
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception inside, such as a non-numeric rotary tag in the crossfeed case, is
            // caught and logged rather than propagated to the caller.
            try
            {
                // When the module is disabled nothing happens at all, not even the base handler
                // call that follows the switch.
                if (Enabled)
                {
                    // Datarefs with no case here go straight to the base handler after the switch.
                    switch (dataref)
                    {
                        //Lampadine
                        case ZiboDataRefs.B738_annunciator_low_fuel_press_c1:
                            {
                                // Single-lamp annunciators pass the raw float to SendDigOut
                                // unchanged. The c1/c2, l1/l2 and r1/r2 pairs map to the center
                                // L/R, left aft/fwd and right aft/fwd lamps.
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_L_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_low_fuel_press_c2:
                            {
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_R_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_low_fuel_press_l1:
                            {
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_L_AFT_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_low_fuel_press_l2:
                            {
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_L_FWD_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_low_fuel_press_r1:
                            {
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_R_AFT_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_low_fuel_press_r2:
                            {
                                SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_R_FWD_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_bypass_filter_1:
                            {
                                SendDigOut(CompDen.UI_LIGHT_FILTER_BYPASS_L_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_bypass_filter_2:
                            {
                                SendDigOut(CompDen.UI_LIGHT_FILTER_BYPASS_R_INL, CompType.PC_DIG_LED, value);
                                break;
                            }

                        // The valve value is split three ways. Exactly 0 turns both lamps off, a
                        // value strictly between 0 and 1 lights both, and anything else (1 or
                        // above, or negative) lights INL only. For example, 0.4 lights both lamps
                        // and 1.0 lights only INL.
                        case ZiboDataRefs.B738_fuel_cross_feed_valve:
                            {
                                // This is an exact float comparison, so even a tiny nonzero value
                                // like 0.001 falls in the middle band and lights both lamps.
                                if (value == 0)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, 0);

                                }
                                else if (value > 0 && value < 1)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, 1);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, 1);

                                }
                                else
                                {
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, 1);

                                }

                                break;
                            }

                        // For the engine valves the middle and upper bands send identical outputs.
                        // Any nonzero value lights INL only, and HIGH is set off in every branch.
                        case ZiboDataRefs.B738_annunciator_eng1_valve_closed:
                            {
                                if (value == 0)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 0);

                                }
                                else if (value > 0 && value < 1)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                else
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_eng2_valve_closed:
                            {
                                if (value == 0)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 0);

                                }
                                else if (value > 0 && value < 1)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                else
                                {
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                break;
                            }

                        // The spar valves differ from the engine valves here: a value of 1 or
                        // above, or a negative value, lights HIGH as well as INL. A value strictly
                        // between 0 and 1 lights INL only.
                        case ZiboDataRefs.B738_annunciator_spar1_valve_closed:
                            {
                                if (value == 0)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 0);

                                }
                                else if (value > 0 && value < 1)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                else
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, 1);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                break;
                            }

                        case ZiboDataRefs.B738_annunciator_spar2_valve_closed:
                            {
                                if (value == 0)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 0);

                                }
                                else if (value > 0 && value < 1)
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 0);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 1);
                                }
                                else
                                {
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, 1);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, 1);

                                }
                                break;
                            }

                        //SyncroXP Switches 
                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_lft1:
                            {

                                // Hands the hardware switch, the reported position and the
                                // matching toggle command to the base helper. The pairing (lft1 to
                                // LFT_AFT, lft2 to LFT_FWD, and likewise for right and center) is
                                // the same one ManageSimCardDigInputXP uses, so the two must
                                // change together.
                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_LFT_AFT, value, ZiboCommands.B738_toggle_switch_fuel_pump_lft1, true);

                                break;
                            }

                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_lft2:
                            {

                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_LFT_FWD, value, ZiboCommands.B738_toggle_switch_fuel_pump_lft2, true);

                                break;
                            }

                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt1:
                            {

                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_RGT_AFT, value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt1, true);

                                break;
                            }

                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_rgt2:
                            {

                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_RGT_FWD, value, ZiboCommands.B738_toggle_switch_fuel_pump_rgt2, true);

                                break;
                            }

                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr1:
                            {

                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_CTR_L, value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr1, true);

                                break;
                            }

                        case ZiboDataRefs.B738_fuel_fuel_tank_pos_ctr2:
                            {

                                SyncroHW_Switch2P_WithXplane(CompDen.UI_FUEL_PUMP_CTR_R, value, ZiboCommands.B738_toggle_switch_fuel_pump_ctr2, true);

                                break;
                            }

                        // Makes the simulator's crossfeed valve follow the hardware knob whenever
                        // the reported knob position disagrees with it.
                        case ZiboDataRefs.B738_knobs_cross_feed_pos:
                            {
                                // Stays 0 when the rotary has no active pin. No case below matches
                                // 0, so nothing is sent.
                                int curr_selection = 0;
                                Component oRotary = FindComponent(CompDen.UI_FUEL_SWITCH_CROSSFEED_L, CompType.PC_ST_FUEL_ROT_SW_3);
                                if (oRotary.FindPinON() != null)
                                {
                                    // Convert.ToInt32 throws on a non-numeric tag, and the outer
                                    // catch logs it. A null tag converts to 0 and is ignored like
                                    // no selection.
                                    curr_selection = Convert.ToInt32((oRotary.FindPinON()).Tag);
                                }

                                switch (curr_selection)
                                {
                                    // With the hardware at position 1 and the simulator reporting
                                    // 0, the valve-on command is sent. If the simulator already
                                    // reports 1, nothing is sent. The null-conditional makes the
                                    // send a silent no-op when there is no connector.
                                    case 1:
                                        {
                                            if (value == 0) {
                                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_on);
                                            }

                                            break;
                                        }

                                    // With the hardware at position 2 and the simulator reporting
                                    // 1, valve-off is sent. Simulator values other than exactly 0
                                    // or 1 never trigger either command.
                                    case 2:
                                        {
                                            if (value == 1)
                                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_off);
                                            break;
                                        }
                                }
                                break;
                            }
                    }

                    //Call base function
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }

            }
            catch (Exception ex)
            {
                // The log line carries the module type, the exception message and the method in
                // which it was thrown.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        /// <summary>
        /// Manages Simulator Simcards Arduino Digital Inputs
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Inputs are dropped unless a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // Each pump switch sends its toggle command on every pin change,
                            // whatever the new state, so one flip of the hardware is one toggle in
                            // the simulator.
                            case CompDen.UI_FUEL_PUMP_LFT_AFT:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft1);
                                    break;
                                }

                            case CompDen.UI_FUEL_PUMP_LFT_FWD:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_lft2);
                                    break;
                                }

                            case CompDen.UI_FUEL_PUMP_RGT_AFT:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt1);
                                    break;
                                }

                            case CompDen.UI_FUEL_PUMP_RGT_FWD:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_rgt2);
                                    break;
                                }

                            case CompDen.UI_FUEL_PUMP_CTR_L:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr1);
                                    break;
                                }

                            case CompDen.UI_FUEL_PUMP_CTR_R:
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_fuel_pump_ctr2);
                                    break;
                                }

                            // The crossfeed rotary sends valve-on when its BAS1 pin goes false and
                            // valve-off when BSS1 goes false. States that are true, and any other
                            // pin, send nothing.
                            case CompDen.UI_FUEL_SWITCH_CROSSFEED_L:
                                {
                                    switch (oPin.ConnectedPinDen)
                                    {
                                        case CompPinDen.BAS1:
                                            {
                                                if (oPin.State == false)
                                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_on);
                                                break;
                                            }

                                        case CompPinDen.BSS1:
                                            {
                                                if (oPin.State == false)
                                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_crossfeed_valve_off);
                                                break;
                                            }
                                    }

                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the connector calls are logged with the module type and are not
                // rethrown.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        /// <summary>
        /// Set Module Power
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            // Power handling on the X-Plane path is left wholly to the base class.
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Unsubscribe list
        /// </summary>
        public override void UnSubscribeXP()
        {
            // Unsubscribing is left wholly to the base class.
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Applies one FS2020 variable update. The base handler sees it first; then pump status
        /// values re-sync hardware switches, the crossfeed value is reconciled with the knob, and
        /// lamp values drive the LEDs.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // bVal is true for "1" or "2" and false for "0". It stays false for any other
                // string, including null, so an unexpected value turns single lamps off.
                bool bVal = false;

                if (sVal == "0")
                {
                    bVal = false;
                }
                else if (sVal == "1" || sVal == "2")
                {
                    bVal = true;
                }

                // The base handler is called before any case here, for every variable, including
                // those this method later logs as unmanaged.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    // Pump status variables map to hardware switches in this order: 1 left fwd, 2
                    // right fwd, 3 left aft, 4 right aft, 5 center left, 6 center right. The value
                    // itself is not passed; the helper receives only the switch and that pump's
                    // event.
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_1_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_LFT_FWD, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_LEFT_FWD);

                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_2_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_RGT_FWD, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_RIGHT_FWD);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_3_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_LFT_AFT, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_LEFT_AFT);

                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_4_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_RGT_AFT, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_RIGHT_AFT);

                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_5_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_CTR_L, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_CENTER_LEFT);

                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_6_Status:
                        {
                            SyncroSC_ToggleSW_2P(CompDen.UI_FUEL_PUMP_CTR_R, PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_CENTER_RIGHT);

                            break;
                        }
                    // Reconciles the simulator's crossfeed position with the hardware knob, and
                    // sends an event only when the two differ.
                    case PMDG_NG3_SimVar.CDU_AFT_crossfeed_valve_switch:
                        {
                            Component crossfeedRotary = FindComponent(CompDen.UI_FUEL_SWITCH_CROSSFEED_L, CompType.PC_ST_FUEL_ROT_SW_3);
                            // The null-conditional covers a rotary that FindComponent does not
                            // return. In that case activePin is null, and the check below logs and
                            // stops.
                            var activePin = crossfeedRotary?.FindPinON();
                            // An active BAS pin counts as no valid position, the same as having no
                            // active pin.
                            if (activePin == null || activePin.Den == CompPinDen.BAS)
                            {
                                OnLogMessage(this, new FsLogEventArgs($"{Type}: CROSS_FEED rotary has no valid active position", false));
                                break;
                            }

                            int rotaryPosition;
                            int pmdgPosition;
                            // Both sides must be in range: the knob tag must be 1 or 2 and the
                            // simulator value 0 or 1. Anything else, such as tag "3" or value "2",
                            // is logged and ignored.
                            if (!int.TryParse(activePin.Tag, out rotaryPosition) ||
                                rotaryPosition < 1 || rotaryPosition > 2 ||
                                !int.TryParse(sVal, out pmdgPosition) ||
                                pmdgPosition < 0 || pmdgPosition > 1)
                            {
                                OnLogMessage(this, new FsLogEventArgs($"{Type}: invalid CROSS_FEED position (tag='{activePin.Tag}', PMDG='{sVal}')", false));
                                break;
                            }

                            // Knob positions 1 and 2 become event arguments 0 and 1. For example,
                            // with the knob at 2 and the simulator reporting "0", pmdgArg is 1,
                            // the two differ, and the select event goes out with 1. When the
                            // simulator then reports "1", the check below ends the exchange.
                            uint pmdgArg = (uint)(rotaryPosition - 1);
                            if ((int)pmdgArg == pmdgPosition)
                                break; // Echo of our own dispatch — no-op.

                            OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(PMDGEvents.EVT_OH_FUEL_PANEL_AFT_XFEED_VALVE_SELECT, pmdgArg));
                            break;
                        }
                    // The closed-valve and valve-open lamps use a three-state value. "0" turns
                    // both lamps of the pair off, "1" lights INL only, and "2" lights both. Any
                    // other string leaves both lamps as they were.
                    case PMDG_NG3_SimVar.CDU_AFT_eng1valveClosedL:
                        {
                            switch (sVal)
                            {
                                case "0":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, false);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "1":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "2":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, true);
                                    break;
                            }
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_eng2valveClosedL:
                        {
                            switch (sVal)
                            {
                                case "0":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, false);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "1":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "2":
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_ENG_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, true);

                                    break;
                            }
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_spar1valveClosedL:
                        {
                            switch (sVal)
                            {
                                case "0":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, false);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "1":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "2":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_1_CLOSED_HIGH, CompType.PC_DIG_LED, true);
                                    break;
                            }
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_spar2valveClosedL:
                        {
                            switch (sVal)
                            {
                                case "0":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, false);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "1":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "2":
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_SPAR_FLOW_VALVE_2_CLOSED_HIGH, CompType.PC_DIG_LED, true);
                                    break;
                            }
                            break;
                        }
                    // The filter bypass lamps follow bVal, so both "1" and "2" light them.
                    case PMDG_NG3_SimVar.CDU_AFT_filterBypassL:
                        {
                            SendDigOut(CompDen.UI_LIGHT_FILTER_BYPASS_L_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_filterBypassR:
                        {
                            SendDigOut(CompDen.UI_LIGHT_FILTER_BYPASS_R_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_xFeedValveOpenL:
                        {
                            switch (sVal)
                            {
                                case "0":
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, false);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "1":
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, false);
                                    break;
                                case "2":
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_INL, CompType.PC_DIG_LED, true);
                                    SendDigOut(CompDen.UI_LIGHT_VALVE_OPEN_HIGH, CompType.PC_DIG_LED, true);
                                    break;
                            }
                            break;
                        }
                    // The low-pressure pairing is fixed here and must be read from the code, not
                    // from the variable names: CenterL to L_FWD, CenterR to R_FWD, L_CTR to L_AFT,
                    // L_fwd to R_AFT, R_fwd to CENTER_L, R_AFT to CENTER_R.
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtCenterL:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_L_FWD_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtCenterR:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_R_FWD_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtL_CTR:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_L_AFT_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtL_fwd:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_R_AFT_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtR_fwd:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_L_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    case PMDG_NG3_SimVar.CDU_AFT_lowPressureFuelLtR_AFT:
                        {
                            SendDigOut(CompDen.UI_LIGHT_LOW_PRESSURE_CENTER_R_INL, CompType.PC_DIG_LED, bVal);
                            break;
                        }
                    // Pump switches 7 to 13 fall into this empty case, so the default branch does
                    // not report them as unmanaged.
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_7_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_8_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_9_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_10_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_11_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_12_Status:
                    case PMDG_NG3_SimVar.CDU_AFT_fuel_pump_switch_13_Status:
                        {
                            break;
                        }
                    default:
                        {
                            // Every variable with no case is logged, one line per update, after
                            // the base handler has already processed it.
                            OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type.ToString()} / Variable: {iField.ToString()} not managed", false));
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        /// <summary>
        /// Turns a hardware pin change into at most one event on the FS2020 path, after letting the
        /// base handler see the pin.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            try
            {
                // A null pin is logged and the method returns before the base handler is called.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020", false));
                    return;
                }
                // An eventId of 0 means no event was chosen. It stays 0 for components without a
                // case, such as the LEDs, and for crossfeed pins that fail their checks.
                PMDGEvents eventId = 0;
                uint arg = 0;

                // The base handler runs for every non-null pin, whether or not this method goes on
                // to send an event.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    // Each pump switch sends its own event with the pin state inverted: state
                    // false gives argument 1 and state true gives 0. This is the same inversion
                    // MapIFlyInput applies to IFly commands.
                    case CompDen.UI_FUEL_PUMP_LFT_AFT:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_LEFT_AFT;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_PUMP_LFT_FWD:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_LEFT_FWD;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_PUMP_RGT_AFT:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_RIGHT_AFT;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_PUMP_RGT_FWD:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_RIGHT_FWD;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_PUMP_CTR_L:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_CENTER_LEFT;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_PUMP_CTR_R:
                        {
                            eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_FUEL_PUMP_CENTER_RIGHT;
                            if (oPin.State == false)
                            {
                                arg = (uint)1;
                            }
                            else
                            {
                                arg = (uint)0;
                            }

                            break;
                        }

                    case CompDen.UI_FUEL_SWITCH_CROSSFEED_L:
                        {
                            // Only a pin going false counts. The base helper is given the bounds 1
                            // and 2 and an adjustment of -1. If it fails, eventId stays 0 and no
                            // event is raised.
                            if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 1, 2, -1, out arg))
                                eventId = PMDGEvents.EVT_OH_FUEL_PANEL_AFT_XFEED_VALVE_SELECT;

                            break;
                        }
                }

                // The event is raised only when a case chose one, carrying the arg that case set.
                if (eventId > 0)
                    OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(eventId, arg));
            }
            catch (Exception ex)
            {
                // Exceptions, including any thrown by the base handler, are logged with the module
                // type and are not rethrown.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        /// <summary>
        /// The base helper works out module power for the FS2020 path from this update and the
        /// optional variable list. It is passed false, plus the two DC buses, the two AC buses and
        /// the battery bus as the variables to consider.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(
                miField,
                value,
                oListVars2,
                false,
                PMDG_NG3_SimVar.ELEC_DC_BUS_1_Powered,
                PMDG_NG3_SimVar.ELEC_DC_BUS_2_Powered,
                PMDG_NG3_SimVar.ELEC_AC_BUS_1_Powered,
                PMDG_NG3_SimVar.ELEC_AC_BUS_2_Powered,
                PMDG_NG3_SimVar.ELEC_BATT_BUS_Powered
            );
        }
    }
}
