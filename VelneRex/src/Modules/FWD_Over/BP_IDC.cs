/*
 * Connects the forward lights, APU and engine-start panel hardware to three simulator back-ends.
 * The IFly back-end translates pins through MapIFlyInput. The X-Plane back-end uses datarefs and
 * commands, and the FS2020 back-end raises PMDG events. Hardware pin changes come in through
 * TranslateIFlyInput, ManageSimCardDigInputXP and ManageSimCardDigInputFS2020. Simulator values
 * come back through ReceiveDataFromXplaneServer and ReceivePmdgDataFromFS2020Server, which move
 * the hardware components to match. AddComps registers the components, and SubscribeXP asks for
 * the datarefs that the X-Plane receive switch acts on. A few private fields carry engine-start
 * state between callbacks. These are the start flag, the last known starter knob positions and the
 * per-engine "being started" flags.
 */
using SimDefinitions;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Panel module built on SimMod_IDC. Every override here either handles its own components or
    /// passes work to the base class, and every callback that reaches a switch over components
    /// ignores components it does not list.
    /// </summary>
    public class BP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Engine 1 starter knob position as last reported by X-Plane. ReceiveDataFromXplaneServer
        /// stores it, and ManageSimCardDigInputXP passes it by reference to SendXP_RotPos3, so that
        /// the hardware handler starts from the simulator's position.
        /// </summary>
        private float eng1_RotPrevPos;
        /// <summary>
        /// Engine 2 counterpart of eng1_RotPrevPos, written and read along the same path.
        /// </summary>
        private float eng2_RotPrevPos;
        /// <summary>
        /// Becomes true when the B738_engine_starter dataref reports 1. It is cleared by the first
        /// starter1/starter2 position or pos2 update that reports 1 while it is set. Only the pos2
        /// updates also pulse the ignition relay.
        /// </summary>
        private bool EngHasStarted;
        private float eng1_StartingValve;
        private float eng2_StartingValve;
        /// <summary>
        /// Holds whether the last PMDG ENG_StartSelector_0 value was 0. When it is set, the next
        /// selector update drives the ignition relay instead of moving the engine 1 rotary.
        /// </summary>
        private bool eng1_IsBeingStarted;
        /// <summary>
        /// Engine 2 counterpart of eng1_IsBeingStarted, updated from ENG_StartSelector_1.
        /// </summary>
        private bool eng2_IsBeingStarted;

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the result is true in two cases. The first is
        /// an APU_GEN toggle-switch pin while simulator input routing is disabled. The second is
        /// any pin the base class accepts. If moCylaRix is null, the ?. yields null, null == false
        /// is false, and only the base result counts.
        /// </summary>
        public override bool IsMaintainedSimulatorInput(SimCards.BoardPin pin)
        {
            return moCylaRix?.SimulatorInputRoutingEnabled == false
                && pin is not null
                && pin.ConnectedCompType == CompType.TOGGLE_SWITCH
                && pin.ConnectedCompID == CompDen.APU_GEN
                || base.IsMaintainedSimulatorInput(pin);
        }

        /// <summary>
        /// Declares that this module takes part in the IFly input and data paths below.
        /// </summary>
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true for any toggle-switch pin on the STATE_RIGHT or STATE_CENTER contact
        /// whenever position is negative. The component ID is not checked, so this covers the APU,
        /// ignition and position/strobe switches alike.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.TOGGLE_SWITCH
                && (pin.ConnectedPinDen == CompPinDen.STATE_RIGHT
                    || pin.ConnectedPinDen == CompPinDen.STATE_CENTER)
                && position < 0;
        }

        /// <summary>
        /// Unpacks the pin's component ID, type, contact, state and tag and hands them to the
        /// static mapper with this module's Location. The result is exactly what MapIFlyInput
        /// returns, including null when nothing matches.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(
            SimCards.BoardPin pin,
            int direction,
            int position)
        {
            return MapIFlyInput(
                Location,
                pin.ConnectedCompID,
                pin.ConnectedCompType,
                pin.ConnectedPinDen,
                pin.State,
                pin.Tag,
                direction,
                position);
        }

        /// <summary>
        /// Pure lookup from one input description to an IFly command, static so it can be called
        /// without a module instance. It returns null for any location other than FWD, for any
        /// combination it does not list, and for out-of-range positions or tags. The checks run in
        /// order and the first match wins.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(
            ModLoc location,
            CompDen id,
            CompType type,
            CompPinDen pin,
            bool state,
            string tag,
            int direction = 0,
            int position = -1)
        {
            // Only the forward panel has mappings, so every other location gets no command.
            if (location != ModLoc.FWD)
            {
                return null;
            }

            // Fixed landing lights send 0 when the pin state is true and 2 when it is false. The
            // third argument is true for every mapping except the APU start position.
            if (id == CompDen.LIGHTS_LANDING_LEFT
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_LANDING_LIGHT_1_SET",
                    state ? 0 : 2,
                    true);
            }

            if (id == CompDen.LIGHTS_LANDING_RIGHT
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_LANDING_LIGHT_2_SET",
                    state ? 0 : 2,
                    true);
            }

            // Runway turnoff, taxi, logo, beacon, wing and wheel well all send 1 for a false pin
            // state and 0 for a true one. This matches the X-Plane and FS2020 paths below, where a
            // false state selects the "on" command or parameter 1.
            if (id == CompDen.LIGHTS_RUNWAY_LEFT
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_RUNWAY_TURNOFF_LIGHT_1_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_RUNWAY_RIGHT
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_RUNWAY_TURNOFF_LIGHT_2_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_TAXI
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_TAXI_LIGHT_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_LOGO
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_LOGO_LIGHT_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_BEACON
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_ANTI_COLLISION_LIGHT_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_WING
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_WING_LIGHT_SET",
                    !state ? 1 : 0,
                    true);
            }

            if (id == CompDen.LIGHTS_WHEELWELL
                && type == CompType.TOGGLE_SWITCH
                && pin == CompPinDen.TOGGLE_SW)
            {
                return IFlyMapping.Command(
                    "GENERAL_WHEEL_WELL_LIGHT_SET",
                    !state ? 1 : 0,
                    true);
            }

            // Three-position switches accept only contact positions 0 to 2. The value is 2 -
            // position, so position 0 gives 2, position 1 gives 1 and position 2 gives 0.
            if (id == CompDen.APU_GEN
                && type == CompType.TOGGLE_SWITCH
                && (pin == CompPinDen.STATE_RIGHT || pin == CompPinDen.STATE_CENTER)
                && position >= 0
                && position <= 2)
            {
                int value = 2 - position;
                // The third argument is false only when value is 2. In that case a second command
                // with value 1 is also attached as the ReconnectState.
                IFlyPanelCommand command = IFlyMapping.Command(
                    "ENGAPU_APU_SET",
                    value,
                    value != 2);
                if (value == 2)
                {
                    command.ReconnectState = IFlyMapping.Command(
                        "ENGAPU_APU_SET",
                        1,
                        true);
                }
                return command;
            }

            // Uses the same reversal as the APU switch: position 0 sends 2 and position 2 sends 0.
            if (id == CompDen.ENG_IGNITION_SELECT
                && type == CompType.TOGGLE_SWITCH
                && (pin == CompPinDen.STATE_RIGHT || pin == CompPinDen.STATE_CENTER)
                && position >= 0
                && position <= 2)
            {
                return IFlyMapping.Command(
                    "ENGAPU_IGNITION_SELECT_SET",
                    2 - position,
                    true);
            }

            // Unlike the APU and ignition switches, the position/strobe switch sends its position
            // unchanged.
            if (id == CompDen.LIGHTS_POSITION_STROBE
                && type == CompType.TOGGLE_SWITCH
                && (pin == CompPinDen.STATE_RIGHT || pin == CompPinDen.STATE_CENTER)
                && position >= 0
                && position <= 2)
            {
                return IFlyMapping.Command(
                    "GENERAL_POSITION_LIGHT_SET",
                    position,
                    true);
            }

            // Start knobs act only on the pin whose state goes false. The pin's Tag must parse as
            // an integer from 0 to 3 and is sent as the knob position. For example, tag "2" sends
            // 2, while tag "5" or a non-numeric tag returns null.
            if (id == CompDen.ENG1_START
                && type == CompType.ROTARY_SWITCH
                && !state)
            {
                return int.TryParse(tag, out int engine)
                    && engine >= 0
                    && engine <= 3
                        ? IFlyMapping.Command(
                            "ENGAPU_ENG_1_START_SET",
                            engine,
                            true)
                        : null;
            }

            if (id == CompDen.ENG2_START
                && type == CompType.ROTARY_SWITCH
                && !state)
            {
                return int.TryParse(tag, out int engine)
                    && engine >= 0
                    && engine <= 3
                        ? IFlyMapping.Command(
                            "ENGAPU_ENG_2_START_SET",
                            engine,
                            true)
                        : null;
            }

            // Components not listed above, including the retractable landing lights, produce no
            // IFly command.
            return null;
        }

        /// <summary>
        /// Passes SetExternalLight as the callback that ApplyIFlyData receives for light updates.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, SetExternalLight);
        }

        /// <summary>
        /// Returns at once for any location other than FWD and for a snapshot with no value.
        /// </summary>
        public static void ApplyIFlyData(
            ModLoc location,
            IFlyData? snapshot,
            Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD)
            {
                return;
            }

            if (!snapshot.HasValue)
            {
                return;
            }
        }

        /// <summary>
        /// Sets the panel's display name and module type and starts with all engine-start flags
        /// cleared.
        /// </summary>
        public BP_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Exterior Lights Control Panel";
            Type = SimModType.FWD_Exterior_Lights_Control_Panel;


            EngHasStarted = false;
            eng1_IsBeingStarted = false;
            eng2_IsBeingStarted = false;
        }

        /// <summary>
        /// Each component added here is one that the input and receive switches below can address.
        /// ENG_IGNITION_SELECT is registered twice: once as a two-state toggle switch for pilot
        /// input, and once as a binary relay. The relay is the target of SendShortCmd and
        /// SendSolenoidDigOut.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.LIGHTS_LANDING_RET_LEFT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_LANDING_RET_RIGHT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_LANDING_LEFT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_LANDING_RIGHT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_RUNWAY_LEFT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_RUNWAY_RIGHT, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_TAXI, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_LOGO, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_BEACON, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_WING, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.LIGHTS_WHEELWELL, CompType.TOGGLE_SWITCH, SwitchType.SPST);
            AddComp(CompDen.APU_GEN, CompType.TOGGLE_SWITCH, SwitchType.THREEPOSITIONS);
            AddComp(CompDen.ENG_IGNITION_SELECT, CompType.TOGGLE_SWITCH, SwitchType.TWOSTATES);
            AddComp(CompDen.LIGHTS_POSITION_STROBE, CompType.TOGGLE_SWITCH, SwitchType.TWOSTATES);
            AddComp(CompDen.ENG1_START, CompType.ROTARY_SWITCH, RotaryType.SELECTOR);
            AddComp(CompDen.ENG2_START, CompType.ROTARY_SWITCH, RotaryType.SELECTOR);
            AddComp(CompDen.ENG_IGNITION_SELECT, CompType.RELEY, ReleType.BINARY);
        }

        /// <summary>
        /// Every dataref is requested with the same argument, 25, and the base subscriptions are
        /// added last. Datarefs subscribed here but not handled in ReceiveDataFromXplaneServer,
        /// such as the fixed landing light and starter position datarefs, still reach the base
        /// handler.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_switch_land_lights_ret_left_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switch_land_lights_ret_right_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switch_land_lights_left_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switch_land_lights_right_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_rwy_light_left, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_rwy_light_right, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_taxi_light_brightness_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_logo_light, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_wing_light, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_wheel_light, 25);

            SubscribeXP(ZiboDataRefs.sim_cockpit_electrical_beacon_lights_on, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_position_light_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_spring_toggle_switch_APU_start_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_eng_start_source, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_starter1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_starter1_pos2, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_starter2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_starter2_pos2, 25);
            SubscribeXP(ZiboDataRefs.B738_engine_starter, 25);

            base.SubscribeXP();
        }


        /// <summary>
        /// String-valued dataref updates are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Handles float dataref updates only while the module is Enabled. Each update first moves
        /// the matching hardware component, then always goes to the base handler, whether or not a
        /// case matched. Any exception is logged and not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {


                        case ZiboDataRefs.B738_switch_land_lights_ret_left_pos:
                            // The retractable landing lights are synced as three-position switches
                            // using their up and down commands.
                            SyncroHW_Switch3P_WithXplane(CompDen.LIGHTS_LANDING_RET_LEFT, value, ZiboCommands.B738_switch_land_lights_ret_left_up, ZiboCommands.B738_switch_land_lights_ret_left_dn, false);
                            break;

                        case ZiboDataRefs.B738_switch_land_lights_ret_right_pos:
                            SyncroHW_Switch3P_WithXplane(CompDen.LIGHTS_LANDING_RET_RIGHT, value, ZiboCommands.B738_switch_land_lights_ret_right_up, ZiboCommands.B738_switch_land_lights_ret_right_dn, false);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_rwy_light_left:
                            // The first command passed is the one ManageSimCardDigInputXP sends
                            // for a false pin state. Here that is "on" for runway lights, "dn" for
                            // taxi and "off" for wheel well, so the order of the two commands must
                            // match that method.
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_RUNWAY_LEFT, value, ZiboCommands.B738_switch_rwy_lights_left_on, ZiboCommands.B738_switch_rwy_lights_left_off, true, true);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_rwy_light_right:
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_RUNWAY_RIGHT, value, ZiboCommands.B738_switch_rwy_lights_right_on, ZiboCommands.B738_switch_rwy_lights_right_off, true, true);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_taxi_light_brightness_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_TAXI, value, ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_dn, ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_up, true, true);
                            break;

                        case ZiboDataRefs.B738_spring_toggle_switch_APU_start_pos:
                            // The APU switch is synced as three-position, with the same up/dn pair
                            // that the STATE_RIGHT contact sends in ManageSimCardDigInputXP.
                            SyncroHW_Switch3P_WithXplane(CompDen.APU_GEN, value, ZiboCommands.B738_spring_toggle_switch_APU_start_pos_up, ZiboCommands.B738_spring_toggle_switch_APU_start_pos_dn, false);
                            break;

                        case ZiboDataRefs.B738_engine_starter:
                            // Any value other than exactly 1 clears the flag.
                            EngHasStarted = (value == 1);
                            break;


                        case ZiboDataRefs.B738_engine_starter1_pos2:

                            // A value of 1 while the start flag is set consumes the flag and sends
                            // a short pulse to the ignition relay registered in AddComps.
                            if (value == 1 && EngHasStarted == true)
                            {
                                EngHasStarted = false;
                                SendShortCmd(CompDen.ENG_IGNITION_SELECT, CompType.RELEY);
                            }
                            break;

                        case ZiboDataRefs.B738_engine_starter1_pos:

                            // The position is stored before syncing so that the next hardware knob
                            // move in SendXP_RotPos3 starts from the simulator's value.
                            eng1_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.ENG1_START, value, ZiboCommands.B738_knob_eng1_start_right, ZiboCommands.B738_knob_eng1_start_left, true);


                            // The flag is cleared here without a relay pulse. So when this update
                            // arrives before the matching pos2 update, that pos2 update no longer
                            // pulses the relay.
                            if (value == 1 && EngHasStarted == true)
                            {
                                EngHasStarted = false;

                            }
                            break;

                        case ZiboDataRefs.B738_toggle_switch_eng_start_source:
                            // The trailing 1 is passed only for the ignition source and
                            // position/strobe switches, which are the two TWOSTATES toggles
                            // registered in AddComps.
                            SyncroHW_Switch3P_WithXplane(CompDen.ENG_IGNITION_SELECT, value, ZiboCommands.B738_toggle_switch_eng_start_source_right, ZiboCommands.B738_toggle_switch_eng_start_source_left, false, 1);
                            break;



                        case ZiboDataRefs.B738_engine_starter2_pos2:

                            // Works the same way as the engine 1 pos2 case. Either engine's pos2
                            // update can consume the shared flag.
                            if (value == 1 && EngHasStarted == true)
                            {
                                EngHasStarted = false;
                                SendShortCmd(CompDen.ENG_IGNITION_SELECT, CompType.RELEY);
                            }
                            break;

                        case ZiboDataRefs.B738_engine_starter2_pos:


                            eng2_RotPrevPos = value;
                            // Stores the engine 2 knob position for SendXP_RotPos3 before moving
                            // the hardware.
                            SyncroHW_Rotary_WithXplane(CompDen.ENG2_START, value, ZiboCommands.B738_knob_eng2_start_right, ZiboCommands.B738_knob_eng2_start_left, true);


                            if (value == 1 && EngHasStarted == true)
                            {
                                EngHasStarted = false;

                            }
                            break;

                        case ZiboDataRefs.sim_cockpit_electrical_beacon_lights_on:
                            // The beacon uses the overload with a single toggle command, matching
                            // the toggle that ManageSimCardDigInputXP sends on every beacon pin
                            // change.
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_BEACON, value, ZiboCommands.sim_lights_beacon_lights_toggle, true);
                            break;


                        case ZiboDataRefs.B738_toggle_switch_position_light_pos:
                            SyncroHW_Switch3P_WithXplane(CompDen.LIGHTS_POSITION_STROBE, value, ZiboCommands.B738_toggle_switch_position_light_up, ZiboCommands.B738_toggle_switch_position_light_down, false, 1);
                            break;









                        case ZiboDataRefs.B738_toggle_switch_logo_light:
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_LOGO, value, ZiboCommands.B738_switch_logo_light_on, ZiboCommands.B738_switch_logo_light_off, true, true);

                            break;




                        case ZiboDataRefs.B738_toggle_switch_wing_light:
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_WING, value, ZiboCommands.B738_switch_wing_light_on, ZiboCommands.B738_switch_wing_light_off, true, true);

                            break;

                        case ZiboDataRefs.B738_toggle_switch_wheel_light:
                            SyncroHW_Switch2P_WithXplane(CompDen.LIGHTS_WHEELWELL, value, ZiboCommands.B738_switch_wheel_light_off, ZiboCommands.B738_switch_wheel_light_on, true, true);

                            break;


                    }


                    // Runs for every dataref while the module is enabled, after any panel-specific
                    // handling above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Logs the module type, message and failing method, and swallows the exception.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: " + "{1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }


        /// <summary>
        /// Turns a hardware pin change into X-Plane commands. Nothing is sent unless a connector
        /// exists, the module is Enabled and the connector reports a local endpoint. Components not
        /// listed fall through without action, and exceptions are logged.
        /// </summary>
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                if ((this.moXPConnector != null) && Enabled == true)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {

                            // Retractable landing lights send "dn" for a false pin state and "up"
                            // for a true one.
                            case SimDefinitions.CompDen.LIGHTS_LANDING_RET_LEFT:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_dn);
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_dn);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_up);
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_up);
                                }

                                break;
                            case SimDefinitions.CompDen.LIGHTS_LANDING_RET_RIGHT:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_dn);
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_dn);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_up);
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_up);
                                }

                                break;

                            // A false runway light pin turns the light on, matching the
                            // 1-for-false mapping in the IFly and FS2020 paths.
                            case SimDefinitions.CompDen.LIGHTS_RUNWAY_LEFT:
                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_left_on);

                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_left_off);
                                }
                                break;

                            case SimDefinitions.CompDen.LIGHTS_RUNWAY_RIGHT:

                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_right_on);

                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_right_off);
                                }
                                break;




                            // For taxi, a false pin sends the brightness "dn" command.
                            // ReceiveDataFromXplaneServer passes "dn" as its first command for the
                            // same reason.
                            case SimDefinitions.CompDen.LIGHTS_TAXI:
                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_dn);
                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_up);
                                }
                                break;




                            case SimDefinitions.CompDen.LIGHTS_LOGO:
                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_logo_light_on);

                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_logo_light_off);
                                }

                                break;



                            // The beacon sends one toggle command for every pin change, whatever
                            // the pin state. The simulator-side state is then brought back to the
                            // hardware by the beacon dataref sync.
                            case SimDefinitions.CompDen.LIGHTS_BEACON:
                                moXPConnector?.SendCommand(ZiboCommands.sim_lights_beacon_lights_toggle);
                                break;


                            case SimDefinitions.CompDen.LIGHTS_WING:
                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_wing_light_on);
                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_wing_light_off);
                                }
                                break;






                            // Wheel well is the reverse of the other lights: a false pin sends
                            // "off" and a true pin sends "on".
                            case SimDefinitions.CompDen.LIGHTS_WHEELWELL:
                                if (oPin.State == false)
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_wheel_light_off);
                                }
                                else
                                {
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_switch_wheel_light_on);
                                }
                                break;

                            case SimDefinitions.CompDen.LIGHTS_POSITION_STROBE:
                                // Down is given first and up second, the reverse of the order used
                                // for this switch in ReceiveDataFromXplaneServer.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_position_light_down, ZiboCommands.B738_toggle_switch_position_light_up);
                                break;

                            // The APU switch reacts per contact. STATE_RIGHT sends discrete up or
                            // down commands. STATE_CENTER holds a command from the moment its pin
                            // goes false until it goes true.
                            case SimDefinitions.CompDen.APU_GEN:
                                moXPConnector.GetDataRefVal(ZiboDataRefs.B738_spring_toggle_switch_APU_start_pos);
                                switch (oPin.ConnectedPinDen)
                                {

                                    case CompPinDen.STATE_RIGHT:
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_spring_toggle_switch_APU_start_pos_up);
                                        }
                                        else
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_spring_toggle_switch_APU_start_pos_dn);

                                        }
                                        break;

                                    case CompPinDen.STATE_CENTER:
                                        if (oPin.State == false)
                                        {
                                            // BeginCommand and EndCommand are given the same
                                            // argument, so the hold started on a false state is
                                            // the one ended on a true state.
                                            moXPConnector?.BeginCommand(62f);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(62f);

                                        }
                                        break;


                                }

                                break;

                            case SimDefinitions.CompDen.ENG_IGNITION_SELECT:


                                // The ignition source switch is sent as a three-position switch,
                                // with left given first and right second.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_eng_start_source_left, ZiboCommands.B738_toggle_switch_eng_start_source_right);
                                break;
                            case SimDefinitions.CompDen.ENG1_START:
                                // SendXP_RotPos3 receives the stored knob position by reference,
                                // so it can read the last simulator-reported position and update
                                // it.
                                SendXP_RotPos3(oPin, ref eng1_RotPrevPos, ZiboCommands.B738_knob_eng1_start_right, ZiboCommands.B738_knob_eng1_start_left);

                                break;
                            case SimDefinitions.CompDen.ENG2_START:
                                SendXP_RotPos3(oPin, ref eng2_RotPrevPos, ZiboCommands.B738_knob_eng2_start_right, ZiboCommands.B738_knob_eng2_start_left);

                                break;
                            default:
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: " + "{1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            // Adds no behaviour of its own beyond the base power handling.
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Unsubscribe from Xplane datarefs
        /// </summary>
        public override void UnSubscribeXP()
        {
            // Removes the subscriptions through the base class only. This method adds no
            // per-dataref cleanup of its own.
            base.UnSubscribeXP();
        }



        /// <summary>
        /// Manage Data received from FS2020
        /// </summary>
        /// <param name="iField"></param>
        /// <param name="sVal"></param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Brings the hardware in line with a PMDG variable update. Unlisted variables are
            // logged as not managed. Exceptions are logged and swallowed.
            try
            {

                // The base class sees every update first, and is given null in place of the
                // optional data list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {



                    // Landing lights are synced with value 2 and all other two-position lights
                    // with 1. These are the same parameters ManageSimCardDigInputFS2020 sends for
                    // a false pin state, so both directions use the same encoding.
                    case SimDefinitions.PMDG_NG3_SimVar.LTS_LandingLtRetractableSw_0:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_LANDING_RET_LEFT, PMDGEvents.EVT_OH_LIGHTS_L_RETRACT, false, 2);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.LTS_LandingLtRetractableSw_1:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_LANDING_RET_RIGHT, PMDGEvents.EVT_OH_LIGHTS_R_RETRACT, false, 2);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_LandingLtFixedSw_0:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_LANDING_LEFT, PMDGEvents.EVT_OH_LIGHTS_L_FIXED, false, 2);
                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.LTS_LandingLtFixedSw_1:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_LANDING_RIGHT, PMDGEvents.EVT_OH_LIGHTS_R_FIXED, false, 2);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_RunwayTurnoffSw_0:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_RUNWAY_LEFT, PMDGEvents.EVT_OH_LIGHTS_L_TURNOFF, false, 1);

                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.LTS_RunwayTurnoffSw_1:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_RUNWAY_RIGHT, PMDGEvents.EVT_OH_LIGHTS_R_TURNOFF, false, 1);

                        break;
                    case SimDefinitions.PMDG_NG3_SimVar.LTS_TaxiSw:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_TAXI, PMDGEvents.EVT_OH_LIGHTS_TAXI, false, 1);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_AntiCollisionSw:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_BEACON, PMDGEvents.EVT_OH_LIGHTS_ANT_COL, false, 1);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_LogoSw:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_LOGO, PMDGEvents.EVT_OH_LIGHTS_LOGO, false, 1);

                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_WingSw:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_WING, PMDGEvents.EVT_OH_LIGHTS_WING, false, 1);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_WheelWellSw:
                        SyncroSC_ToggleSW_2P(CompDen.LIGHTS_WHEELWELL, PMDGEvents.EVT_OH_LIGHTS_WHEEL_WELL, false, 1);

                        break;


                    // Passes the raw string value on. The APU and ignition switches use 2 and the
                    // position/strobe switch uses 1, matching the values given to
                    // SetValSC_ToggleSW_3P in ManageSimCardDigInputFS2020.
                    case SimDefinitions.PMDG_NG3_SimVar.APU_Selector:
                        SyncroSC_ToggleSW_3P(CompDen.APU_GEN, sVal, PMDGEvents.EVT_OH_LIGHTS_APU_START, 2);
                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.ENG_IgnitionSelector:
                        SyncroSC_ToggleSW_3P(CompDen.ENG_IGNITION_SELECT, sVal, PMDGEvents.EVT_OH_LIGHTS_IGN_SEL, 2);

                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.LTS_PositionSw:
                        SyncroSC_ToggleSW_3P(CompDen.LIGHTS_POSITION_STROBE, sVal, PMDGEvents.EVT_OH_LIGHTS_POS_STROBE, 1);

                        break;


                    case SimDefinitions.PMDG_NG3_SimVar.ENG_StartSelector_0:
                        // A value that does not parse is logged, and the update is dropped without
                        // touching the rotary or the flag.
                        if (int.TryParse(sVal, out int iVal) == false)
                        {
                            OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: invalid ENG_StartSelector_0 value '{1}'", Type, sVal), false));
                            break;
                        }
                        // The update after a 0 goes to the ignition relay instead of the knob. For
                        // example, values 0 then 1 behave like this: the 0 syncs the knob and sets
                        // the flag. The 1 then drives the relay with 1 and clears the flag. A
                        // further 1 syncs the knob again.
                        if (eng1_IsBeingStarted == true)
                        {
                            SendSolenoidDigOut(CompDen.ENG_IGNITION_SELECT, CompType.RELEY, iVal, true);
                        }
                        else
                        {
                            SyncroSC_RotPos(CompDen.ENG1_START, sVal, PMDGEvents.EVT_OH_LIGHTS_L_ENGINE_START, false);

                        }

                        // Records whether this update was position 0, which decides how the next
                        // update is handled.
                        eng1_IsBeingStarted = iVal == 0;


                        break;

                    case SimDefinitions.PMDG_NG3_SimVar.ENG_StartSelector_1:
                        // Works the same way as ENG_StartSelector_0, using the engine 2 flag, knob
                        // and PMDG event.
                        if (int.TryParse(sVal, out int iVal1) == false)
                        {
                            OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: invalid ENG_StartSelector_1 value '{1}'", Type, sVal), false));
                            break;
                        }
                        if (eng2_IsBeingStarted == true)
                        {
                            SendSolenoidDigOut(CompDen.ENG_IGNITION_SELECT, CompType.RELEY, iVal1, true);
                        }
                        else
                        {
                            SyncroSC_RotPos(CompDen.ENG2_START, sVal, PMDGEvents.EVT_OH_LIGHTS_R_ENGINE_START, false);

                        }

                        eng2_IsBeingStarted = iVal1 == 0;

                        break;





                    default:
                        // Variables not listed above reach only the base handler and produce a log
                        // line.
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: " + "{1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Send Data to FS2020
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // Turns a hardware pin change into one PMDG event with a parameter. A null pin is
            // logged and returns before the base handler runs.
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                // An event value of 0 means "nothing to send". Only cases that assign an event
                // cause a dispatch at the end.
                PMDGEvents iEvt = 0;
                uint iPar = 0;

                // The base handler sees every non-null pin before this module's own mapping.
                base.ManageSimCardDigInputFS2020(oPin);






                switch (oPin.ConnectedCompID)
                {



                    // Landing light switches send 2 for a false pin state and 0 for a true one,
                    // the encoding also passed to SyncroSC_ToggleSW_2P when receiving.
                    case SimDefinitions.CompDen.LIGHTS_LANDING_RET_LEFT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_L_RETRACT;

                        if (oPin.State == false)
                        {
                            iPar = 2;
                        }
                        else
                        {
                            iPar = 0;
                        }

                        break;
                    case SimDefinitions.CompDen.LIGHTS_LANDING_RET_RIGHT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_R_RETRACT;

                        if (oPin.State == false)
                        {
                            iPar = 2;
                        }
                        else
                        {
                            iPar = 0;
                        }



                        break;

                    case SimDefinitions.CompDen.LIGHTS_LANDING_LEFT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_L_FIXED;

                        if (oPin.State == false)
                        {
                            iPar = 2;
                        }
                        else
                        {
                            iPar = 0;
                        }

                        break;

                    case SimDefinitions.CompDen.LIGHTS_LANDING_RIGHT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_R_FIXED;

                        if (oPin.State == false)
                        {
                            iPar = 2;
                        }
                        else
                        {
                            iPar = 0;
                        }

                        break;

                    // Runway, taxi, logo, beacon, wing and wheel well send 1 for a false pin and 0
                    // for a true one. Unlike the X-Plane path, the beacon here sends an explicit
                    // state instead of a toggle.
                    case SimDefinitions.CompDen.LIGHTS_RUNWAY_LEFT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_L_TURNOFF;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }
                        break;
                    case SimDefinitions.CompDen.LIGHTS_RUNWAY_RIGHT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_R_TURNOFF;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }
                        break;

                    case SimDefinitions.CompDen.LIGHTS_TAXI:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_TAXI;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }



                        break;

                    case SimDefinitions.CompDen.LIGHTS_LOGO:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_LOGO;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }

                        break;

                    case SimDefinitions.CompDen.LIGHTS_BEACON:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_ANT_COL;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }

                        break;

                    case SimDefinitions.CompDen.LIGHTS_WING:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_WING;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }



                        break;
                    case SimDefinitions.CompDen.LIGHTS_WHEELWELL:

                        iEvt = PMDGEvents.EVT_OH_LIGHTS_WHEEL_WELL;

                        if (oPin.State == false)
                        {
                            iPar = 1;
                        }
                        else
                        {
                            iPar = 0;
                        }


                        break;







                    case SimDefinitions.CompDen.APU_GEN:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_APU_START;
                        // SetValSC_ToggleSW_3P derives the parameter from the pin's contact and
                        // state. The 2 here, and the 1 for position/strobe, match the values used
                        // when syncing back from PMDG.
                        iPar = SetValSC_ToggleSW_3P(oPin, 2);
                        break;

                    case SimDefinitions.CompDen.ENG_IGNITION_SELECT:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_IGN_SEL;
                        iPar = SetValSC_ToggleSW_3P(oPin, 2);
                        break;


                    case SimDefinitions.CompDen.ENG1_START:
                        // Only the pin whose state goes false counts, and only when its tagged
                        // position is within 0 to 3. Otherwise the event stays 0 and nothing is
                        // sent for this knob.
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 0, 3, 0, out uint eng1StartPosition))
                        {
                            iEvt = PMDGEvents.EVT_OH_LIGHTS_L_ENGINE_START;
                            iPar = eng1StartPosition;
                        }
                        break;

                    case SimDefinitions.CompDen.ENG2_START:
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 0, 3, 0, out uint eng2StartPosition))
                        {
                            iEvt = PMDGEvents.EVT_OH_LIGHTS_R_ENGINE_START;
                            iPar = eng2StartPosition;
                        }
                        break;

                    case SimDefinitions.CompDen.LIGHTS_POSITION_STROBE:
                        iEvt = PMDGEvents.EVT_OH_LIGHTS_POS_STROBE;
                        iPar = SetValSC_ToggleSW_3P(oPin, 1);
                        break;

                    default:
                        break;

                }



                // Dispatches the chosen event with its parameter. Unlisted components and engine
                // start pins that fail the checks send nothing.
                if (iEvt > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iPar));
                }


            }
            catch (Exception ex)
            {
                // Logs the module type, message and failing method, and swallows the exception.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: " + "{1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }





        }






    }
}
