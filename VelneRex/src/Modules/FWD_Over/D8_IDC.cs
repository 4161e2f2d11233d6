/*
 * Drives a forward-overhead bleed-air hardware panel from three simulator feeds and sends its
 * switch and pushbutton changes back to them. AddComps registers the component IDs that every
 * other method keys on. Pin changes arrive through TranslateIFlyInput and the two
 * ManageSimCardDigInput overrides and become commands or events. Simulator values arrive through
 * ReceiveIFlyData, ReceiveDataFromXplaneServer and ReceivePmdgDataFromFS2020Server and become lamp
 * outputs. The IFly mapping lives in static methods that take the module location and a light
 * callback, and the instance overrides only feed them.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Panel module on top of SimMod_IDC; it declares no fields, so all state it touches (Location,
    /// Enabled, Type, moXPConnector) comes from the base.
    /// </summary>
    public class D8_IDC : SimMod_IDC
    {
        public override bool SupportsIFly => true;

        /// <summary>
        /// For a pin wired to a switch on DIG6 or DIG7, the two pins MapIFlyInput reads for
        /// three-position switches, this returns true only when position is negative: -1 gives
        /// true, and 0, 1 or 2 give false. Any other pin gives false whatever the position.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Switch && (pin.ConnectedPinDen == CompPinDen.DIG6 || pin.ConnectedPinDen == CompPinDen.DIG7)
                ? position < 0
                : false;
        }

        /// <summary>
        /// Flattens the pin into plain values plus this module's Location, so the static
        /// MapIFlyInput does all the mapping and can also be called without an instance.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
            => MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Turns one panel input into at most one IFly command by testing fixed component IDs in
        /// order; the first matching rule returns and anything unmatched returns null. Each rule
        /// also checks the component type and pin, so the same ID on another pin yields null. The
        /// id is compared as a plain integer, so a rule fires only while the CompDen value keeps
        /// that exact number.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Only the forward location is mapped; a module with any other ModLoc gets null for
            // every input before any ID is tested.
            if (location != ModLoc.Fwd)
                return null;
            // Two-position switches read DIG5 and send the inverted pin state: state true sends 0
            // and state false sends 1. They also pass true as the flag, where the pushbutton rules
            // pass false.
            if ((int)id == 490 && type == CompType.Switch && pin == CompPinDen.DIG5)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_RECIRC_L_FAN_SET", state ? 0 : 1, true, 0d);
            if ((int)id == 491 && type == CompType.Switch && pin == CompPinDen.DIG5)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_RECIRC_R_FAN_SET", state ? 0 : 1, true, 0d);
            if ((int)id == 487 && type == CompType.Switch && pin == CompPinDen.DIG5)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_ENG_1_BLEED_SET", state ? 0 : 1, true, 0d);
            if ((int)id == 488 && type == CompType.Switch && pin == CompPinDen.DIG5)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_ENG_2_BLEED_SET", state ? 0 : 1, true, 0d);
            if ((int)id == 238 && type == CompType.Switch && pin == CompPinDen.DIG5)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_APU_BLEED_SET", state ? 0 : 1, true, 0d);
            // Three-position switches accept a position from 0 to 2 on either DIG6 or DIG7 and
            // send it reversed as 2 - position, so 0 sends 2, 1 sends 1 and 2 sends 0. A position
            // outside that range, such as -1, skips the rule and ends in null.
            if ((int)id == 496 && type == CompType.Switch && (pin == CompPinDen.DIG7 || pin == CompPinDen.DIG6) && position >= 0 && position <= 2)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_PACK_1_SET", 2 - position, true, 0d);
            if ((int)id == 499 && type == CompType.Switch && (pin == CompPinDen.DIG7 || pin == CompPinDen.DIG6) && position >= 0 && position <= 2)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_PACK_2_SET", 2 - position, true, 0d);
            if ((int)id == 489 && type == CompType.Switch && (pin == CompPinDen.DIG7 || pin == CompPinDen.DIG6) && position >= 0 && position <= 2)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_ISOLATION_VALVE_SET", 2 - position, true, 0d);
            // Pushbuttons fire only when the DIG5 state is false, the state the XP pushbutton
            // handler treats as held down. The opposite state returns null, so each press yields a
            // single command with value 0 and a false flag.
            if ((int)id == 492 && type == CompType.Pushbutton && pin == CompPinDen.DIG5 && !state)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_TRIP_RESET", 0d, false, 0d);
            if ((int)id == 240 && type == CompType.Pushbutton && pin == CompPinDen.DIG5 && !state)
                return VelneRex.IFly.IFlyMapping.Command("AIRSYSTEM_WINGBODY_OVHT_TEST", 0d, false, 0d);
            // Reached for unknown IDs, a wrong pin or type, out-of-range positions and pushbutton
            // releases.
            return null;
        }

        /// <summary>
        /// Routes the snapshot through the static mapper with SetExternalLight as the lamp sink, so
        /// every LED update from this path goes through that one call.
        /// </summary>
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// Pushes all fifteen lamp states on every call, one light call per FWDOVER LED from 1 to
        /// 15. A null snapshot does not skip the update; it turns every lamp off. Any location
        /// other than forward returns before light is called at all.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.Fwd)
                return;
            // data records whether a snapshot arrived, and value unwraps it, falling back to the
            // default struct, so fields can be read. Because each line starts with data &&, Lamp
            // and ArrayValue are not evaluated when data is false.
            var data = snapshot.HasValue;
            var value = snapshot ?? default;
            // The four single-valued statuses map one to one onto LEDs 1 to 4.
            light(CompDen.FWDOVER_LED_1, data && VelneRex.IFly.IFlyMapping.Lamp(value.AUTO_FAIL_Light_Status));
            light(CompDen.FWDOVER_LED_2, data && VelneRex.IFly.IFlyMapping.Lamp(value.OFF_SCHED_DESCENT_Light_Status));
            light(CompDen.FWDOVER_LED_3, data && VelneRex.IFly.IFlyMapping.Lamp(value.ALTN_Light_Status));
            light(CompDen.FWDOVER_LED_4, data && VelneRex.IFly.IFlyMapping.Lamp(value.MANUAL_Light_Status));
            // Two-element status arrays are split by index: index 0 drives the lower LED of each
            // pair and index 1 the next. For example, PACK_Light_Status index 1 drives LED_6 and
            // BLEED_Light_Status index 0 drives LED_9.
            light(CompDen.FWDOVER_LED_5, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.PACK_Light_Status, 0)));
            light(CompDen.FWDOVER_LED_6, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.PACK_Light_Status, 1)));
            light(CompDen.FWDOVER_LED_7, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.WING_BODY_OVERHEAT_Light_Status, 0)));
            light(CompDen.FWDOVER_LED_8, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.WING_BODY_OVERHEAT_Light_Status, 1)));
            light(CompDen.FWDOVER_LED_9, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.BLEED_Light_Status, 0)));
            light(CompDen.FWDOVER_LED_10, data && VelneRex.IFly.IFlyMapping.Lamp(VelneRex.IFly.IFlyMapping.ArrayValue(value.BLEED_Light_Status, 1)));
            light(CompDen.FWDOVER_LED_11, data && VelneRex.IFly.IFlyMapping.Lamp(value.DUAL_BLEED_Light_Status));
            // LEDs 12 to 15 are fed a constant 0 rather than a snapshot field. With data present
            // they show whatever Lamp returns for 0, and without data they are off.
            light(CompDen.FWDOVER_LED_12, data && VelneRex.IFly.IFlyMapping.Lamp(0));
            light(CompDen.FWDOVER_LED_13, data && VelneRex.IFly.IFlyMapping.Lamp(0));
            light(CompDen.FWDOVER_LED_14, data && VelneRex.IFly.IFlyMapping.Lamp(0));
            light(CompDen.FWDOVER_LED_15, data && VelneRex.IFly.IFlyMapping.Lamp(0));
        }

        /// <summary>
        /// Passes every dependency straight to the base, then sets the panel name and module type;
        /// Type appears in every log message this class writes.
        /// </summary>
        public D8_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Bleed Air Controls and Indicators Panel";
            Type = SimModType.D8_IDC;
        }

        /// <summary>
        /// Registers 25 components: 2 pushbuttons, 8 switches and 15 LEDs, each under the CompDen
        /// ID that the input switches and SendDigOut calls below use. ROT_1 and ROT_2 are
        /// two-position, ROT_3 to ROT_5 use the bleed-air type, and ROT_6 to ROT_8 are
        /// three-position. Those last three are the ones every path handles with three-position
        /// helpers.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.FWDOVER_PB_1, CompType.Pushbutton, PushbuttonType.PB_Standard);
            AddComp(CompDen.FWDOVER_PB_2, CompType.Pushbutton, PushbuttonType.PB_Standard);
            AddComp(CompDen.FWDOVER_ROT_1, CompType.Switch, SwitchType.Switch2P);
            AddComp(CompDen.FWDOVER_ROT_2, CompType.Switch, SwitchType.Switch2P);
            AddComp(CompDen.FWDOVER_ROT_3, CompType.Switch, SwitchType.Switch_BleedAir);
            AddComp(CompDen.FWDOVER_ROT_4, CompType.Switch, SwitchType.Switch_BleedAir);
            AddComp(CompDen.FWDOVER_ROT_5, CompType.Switch, SwitchType.Switch_BleedAir);
            AddComp(CompDen.FWDOVER_ROT_6, CompType.Switch, SwitchType.Switch3P);
            AddComp(CompDen.FWDOVER_ROT_7, CompType.Switch, SwitchType.Switch3P);
            AddComp(CompDen.FWDOVER_ROT_8, CompType.Switch, SwitchType.Switch3P);
            // LEDs 1 to 11 are registered as switch lamps and 12 to 15 as standard lamps. The
            // registration order is not numeric (6 after 9, 13 before 12, 15 before 14), but each
            // ID is registered exactly once.
            AddComp(CompDen.FWDOVER_LED_1, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_2, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_3, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_4, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_5, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_7, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_9, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_6, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_8, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_10, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_11, CompType.Led, LedType.Led_Switch);
            AddComp(CompDen.FWDOVER_LED_13, CompType.Led, LedType.Led_Std);
            AddComp(CompDen.FWDOVER_LED_12, CompType.Led, LedType.Led_Std);
            AddComp(CompDen.FWDOVER_LED_15, CompType.Led, LedType.Led_Std);
            AddComp(CompDen.FWDOVER_LED_14, CompType.Led, LedType.Led_Std);
        }

        /// <summary>
        /// Asks for 21 datarefs, thirteen annunciators and eight switch positions, each with the
        /// same second argument 25. The base adds its own subscriptions last.
        /// </summary>
        public override void SubscribeXP()
           {
           // Add data refs to monitor here
           SubscribeXP(ZiboDataRefs.B738_annunciator_pack_left, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_pack_right, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_wing_body_ovht_left, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_wing_body_ovht_right, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_bleed_trip_1, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_bleed_trip_2, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_autofail, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_off_sched_descent, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_altn_press, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_manual_press, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_dual_bleed, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_ram_door_open1, 25);
           SubscribeXP(ZiboDataRefs.B738_annunciator_ram_door_open2, 25);
           SubscribeXP(ZiboDataRefs.B738_toggle_switch_bleed_air_1_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_toggle_switch_bleed_air_2_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_toggle_switchbleed_air_apu_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_air_l_recirc_fan_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_air_r_recirc_fan_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_air_l_pack_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_air_r_pack_pos, 25);
           SubscribeXP(ZiboDataRefs.B738_air_isolation_valve_pos, 25);
           base.SubscribeXP();
           }

       /// <summary>
       /// String-valued updates are dropped here and never reach the base handler; only the float
       /// overload below drives this panel.
       /// </summary>
       protected override void ReceiveDataFromXplaneServer(string dataref, string value)
           {
           }

       /// <summary>
       /// Handles float dataref updates: annunciators become LED outputs and switch positions go to
       /// the SyncroHW helpers, after which the base handler gets the same dataref and value.
       /// Everything is skipped while Enabled is false. Any exception is logged rather than thrown,
       /// so one bad update does not stop later ones.
       /// </summary>
       protected override void ReceiveDataFromXplaneServer(string dataref, float value)
           {
           try
               {
               if (Enabled == true)
                   {
                   // Leds
                   switch (dataref)
                       {
                       case ZiboDataRefs.B738_annunciator_autofail:
                           // Any positive reading is clamped to 1 before output, so 0.4 sends 1
                           // and 0 sends 0. Because value itself is overwritten, the base handler
                           // after the switch also receives the clamped 1.
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_1, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_off_sched_descent:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_2, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_altn_press:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_3, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_manual_press:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_4, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_dual_bleed:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_11, CompType.DigOut, value);
                           break;
                       // Ram door 1 and door 2 map to LED_12 and LED_14; LED_13 and LED_15 are set
                       // only by the FS2020 handler.
                       case ZiboDataRefs.B738_annunciator_ram_door_open1:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_12, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_ram_door_open2:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_14, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_wing_body_ovht_right:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_8, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_bleed_trip_1:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_9, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_bleed_trip_2:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_10, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_wing_body_ovht_left:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_7, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_pack_left:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_5, CompType.DigOut, value);
                           break;
                       case ZiboDataRefs.B738_annunciator_pack_right:
                           if (value > 0) value = 1;
                           SendDigOut(CompDen.FWDOVER_LED_6, CompType.DigOut, value);
                           break;
                       // Switches with 2 positions
                       case ZiboDataRefs.B738_toggle_switch_bleed_air_1_pos:
                           // Each two-position switch hands the reported position, the toggle
                           // command that flips it and true to SyncroHW_Switch2P_WithXplane. The
                           // switch-to-command pairs here are the same ones
                           // ManageSimCardDigInputXP sends on a pin change.
                           SyncroHW_Switch2P_WithXplane(CompDen.FWDOVER_ROT_3, value, ZiboCommands.B738_toggle_switch_bleed_air_1, true);
                           break;
                       case ZiboDataRefs.B738_toggle_switch_bleed_air_apu_pos:
                           SyncroHW_Switch2P_WithXplane(CompDen.FWDOVER_ROT_4, value, ZiboCommands.B738_toggle_switch_bleed_air_apu, true);
                           break;
                       case ZiboDataRefs.B738_toggle_switch_bleed_air_2_pos:
                           SyncroHW_Switch2P_WithXplane(CompDen.FWDOVER_ROT_5, value, ZiboCommands.B738_toggle_switch_bleed_air_2, true);
                           break;
                       case ZiboDataRefs.B738_air_l_recirc_fan_pos:
                           SyncroHW_Switch2P_WithXplane(CompDen.FWDOVER_ROT_1, value, ZiboCommands.B738_toggle_switch_l_recirc_fan, true);
                           break;
                       case ZiboDataRefs.B738_air_r_recirc_fan_pos:
                           SyncroHW_Switch2P_WithXplane(CompDen.FWDOVER_ROT_2, value, ZiboCommands.B738_toggle_switch_r_recirc_fan, true);
                           break;
                       // Switches with 3 positions
                       case ZiboDataRefs.B738_air_l_pack_pos:
                           // Three-position switches pass their up and down command pair, with the
                           // same trailing arguments false, 2, -1f and null for all three. ROT_6
                           // and ROT_8 are the left and right packs and ROT_7 the isolation valve,
                           // the same assignment both input handlers use.
                           SyncroHW_Switch3P_WithXplane(CompDen.FWDOVER_ROT_6, value, ZiboCommands.B738_toggle_switch_l_pack_up, ZiboCommands.B738_toggle_switch_l_pack_dn, false, 2, -1f, null);
                           break;
                       case ZiboDataRefs.B738_air_r_pack_pos:
                           SyncroHW_Switch3P_WithXplane(CompDen.FWDOVER_ROT_8, value, ZiboCommands.B738_toggle_switch_r_pack_up, ZiboCommands.B738_toggle_switch_r_pack_dn, false, 2, -1f, null);
                           break;
                       case ZiboDataRefs.B738_air_isolation_valve_pos:
                           SyncroHW_Switch3P_WithXplane(CompDen.FWDOVER_ROT_7, value, ZiboCommands.B738_toggle_switch_iso_valve_up, ZiboCommands.B738_toggle_switch_iso_valve_dn, false, 2, -1f, null);
                           break;
                       }
                   // Runs after the switch for every dataref, including ones with no case above,
                   // but only while Enabled is true.
                   base.ReceiveDataFromXplaneServer(dataref, value);
                   }
               }
           catch (Exception ex)
               {
               // Logs the module type, message and failing method; the exception is not rethrown.
               OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
               }
           }

        /// <summary>
        /// Turns a hardware pin change into commands on moXPConnector. Nothing is sent unless the
        /// connector exists, the module is enabled and the connector reports a local endpoint.
        /// Exceptions are logged, not thrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
           {
           try
               {
               if (moXPConnector != null && Enabled == true)
                  {
                  if (moXPConnector?.LocalEP() != null)
                     {
                     switch (oPin.ConnectedCompID)
                        {
                        // Pin changes that report one of these lamp IDs leave the switch without
                        // sending anything, as does any ID with no case.
                        case CompDen.FWDOVER_LED_1: // only lamps
                        case CompDen.FWDOVER_LED_2:
                        case CompDen.FWDOVER_LED_4:
                        case CompDen.FWDOVER_LED_7:
                        case CompDen.FWDOVER_LED_9:
                           break;
                        // Bleed and recirculation switches send a plain toggle on every pin
                        // change, whatever the new state. The sim switch therefore follows the
                        // hardware only while the two start in the same position.
                        case CompDen.FWDOVER_ROT_3:
                           moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_1);
                           break;
                        case CompDen.FWDOVER_ROT_4:
                           moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_apu);
                           break;
                        case CompDen.FWDOVER_ROT_5:
                           moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_2);
                           break;
                        case CompDen.FWDOVER_ROT_6:
                           // Three-position switches leave the choice between the up and down
                           // command to SendXP_SW3P_Pos, which gets the whole pin.
                           SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_l_pack_up, ZiboCommands.B738_toggle_switch_l_pack_dn);
                           break;
                        case CompDen.FWDOVER_ROT_7:
                           SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_iso_valve_up, ZiboCommands.B738_toggle_switch_iso_valve_dn);
                           break;
                        case CompDen.FWDOVER_ROT_8:
                           SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_r_pack_up, ZiboCommands.B738_toggle_switch_r_pack_dn);
                           break;
                        // Rotaries with 2 positions
                        case CompDen.FWDOVER_ROT_1:
                           moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_l_recirc_fan);
                           break;
                        case CompDen.FWDOVER_ROT_2:
                           moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_r_recirc_fan);
                           break;

                        // The pushbutton holds a command while the button is down: State false
                        // begins it and State true ends it, so the two calls must come in pairs.
                        case CompDen.FWDOVER_PB_1:
                           // Press test on switch - Hold down
                           if (oPin.State == false)
                              moXPConnector?.BeginCommand(ZiboCommands.B738_push_low_pressure_reset);
                           //Released
                           else
                              moXPConnector?.EndCommand(ZiboCommands.B738_push_low_pressure_reset);
                           break;

                        // Same begin/end pairing as PB_1, using the wing-body overheat test
                        // command.
                        case CompDen.FWDOVER_PB_2:
                        // Press test on switch - Hold down
                        if (oPin.State == false)
                              moXPConnector?.BeginCommand(ZiboCommands.B738_annunciator_wing_body_ovht);
                           //Released
                           else
                              moXPConnector?.EndCommand(ZiboCommands.B738_annunciator_wing_body_ovht);
                        break;
                        };
                     }
                  }
               }
           catch (Exception ex)
               {
               OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
               }
           }

        /// <summary>
        /// Delegates to the base. The catch rethrows unchanged, so a failure here reaches the
        /// caller, unlike the other handlers in this class, which log and continue.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only the base unsubscription runs; this class adds no teardown of its own.
        /// </summary>
        public override void UnSubscribeXP()
            {
                base.UnSubscribeXP();
            }

        /// <summary>
        /// Handles one simulator variable update given as text. The base handler runs first; switch
        /// variables then go to the SyncroSC helpers and lamp variables to SendDigOut. A few
        /// pressurisation variables are accepted silently, and anything else is logged as not
        /// managed. Exceptions are logged, not thrown.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {

                // Only the exact strings "0" and "1" are parsed. Any other text, such as "2" or
                // "1.0", leaves bval false, so the single-lamp cases read it as off.
                bool bval = false;

                if (sVal == "0")
                    bval = false;
                else if (sVal == "1")
                    bval = true;

                // The base sees the field and text before this panel reacts to them.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                // Buttons with leds
                switch (iField)
                {
                    // Two-position switch variables pass the event and the fixed arguments false
                    // and 1u to SyncroSC_ToggleSW_2P, but not sVal. Each hardware ID is paired
                    // with the same event that ManageSimCardDigInputFS2020 sends from it; for
                    // example, ROT_1 goes with the right recirculation fan event.
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_TEMP_SOURCE_SWITCH_Position:
                        SyncroSC_ToggleSW_2P(CompDen.FWDOVER_ROT_2, PMDGEvents.EVT_OVHD_AIR_TEMP_SOURCE_SWITCH_Position, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_RECIRC_FAN_R_SWITCH_Position:
                        SyncroSC_ToggleSW_2P(CompDen.FWDOVER_ROT_1, PMDGEvents.EVT_OVHD_RECIRC_FAN_R_SWITCH_Position, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_ENG1_BLEED_AIR_SWITCH_Position:
                        SyncroSC_ToggleSW_2P(CompDen.FWDOVER_ROT_3, PMDGEvents.EVT_OVHD_AIR_ENG1_BLEED_AIR_SWITCH_Position, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_ENG2_BLEED_AIR_SWITCH_Position:
                        SyncroSC_ToggleSW_2P(CompDen.FWDOVER_ROT_5, PMDGEvents.EVT_OVHD_AIR_ENG2_BLEED_AIR_SWITCH_Position, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_APU_BLEED_AIR_SWITCH_Position:
                        SyncroSC_ToggleSW_2P(CompDen.FWDOVER_ROT_4, PMDGEvents.EVT_OVHD_AIR_APU_BLEED_AIR_SWITCH_Position, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_LEFT_PACK_SWITCH_Position:
                        // Three-position switches do pass sVal, together with 2, the same number
                        // ManageSimCardDigInputFS2020 gives SetValSC_ToggleSW_3P for these
                        // switches.
                        SyncroSC_ToggleSW_3P(CompDen.FWDOVER_ROT_6, sVal, PMDGEvents.EVT_OVHD_AIR_LEFT_PACK_SWITCH_Position, 2, false);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_RIGHT_PACK_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.FWDOVER_ROT_8, sVal, PMDGEvents.EVT_OVHD_AIR_RIGHT_PACK_SWITCH_Position, 2, false);
                        break;
                    case PMDG_NG3_SimVar.EVT_OVHD_AIR_ISOL_VALVE_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.FWDOVER_ROT_7, sVal, PMDGEvents.EVT_OVHD_AIR_ISOL_VALVE_SWITCH_Position, 2, false);
                        break;

                    // Leds
                    case PMDG_NG3_SimVar.Overhead_AirCond_DualBleedLight:
                        // Single lamps follow bval directly: "1" lights the LED, and "0" or any
                        // other text turns it off.
                        SendDigOut(CompDen.FWDOVER_LED_11, CompType.DigOut, bval);
                        break;

                    // Trim-air state is a three-step value shown on two LEDs: "0" turns LED_12 and
                    // LED_13 off, "1" lights only LED_12, and "2" lights both. Any other text
                    // leaves both as they were.
                    case PMDG_NG3_SimVar.Overhead_AirCond_trim_air_press_state:

                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.FWDOVER_LED_12, CompType.DigOut, false);
                                SendDigOut(CompDen.FWDOVER_LED_13, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.FWDOVER_LED_12, CompType.DigOut, true);
                                SendDigOut(CompDen.FWDOVER_LED_13, CompType.DigOut, false);
                                break;
                            case "2":
                                SendDigOut(CompDen.FWDOVER_LED_12, CompType.DigOut, true);
                                SendDigOut(CompDen.FWDOVER_LED_13, CompType.DigOut, true);
                                break;
                        }
                        break;
                    // Ram-door state uses the same three-step scheme on LED_14 and LED_15.
                    case PMDG_NG3_SimVar.Overhead_AirCond_ram_door:
                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.FWDOVER_LED_14, CompType.DigOut, false);
                                SendDigOut(CompDen.FWDOVER_LED_15, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.FWDOVER_LED_14, CompType.DigOut, true);
                                SendDigOut(CompDen.FWDOVER_LED_15, CompType.DigOut, false);
                                break;
                            case "2":
                                SendDigOut(CompDen.FWDOVER_LED_14, CompType.DigOut, true);
                                SendDigOut(CompDen.FWDOVER_LED_15, CompType.DigOut, true);
                                break;
                        }
                        break;

                    // Leds
                    case PMDG_NG3_SimVar.Overhead_AirCond_left_pack_light:
                        // Pack, wing-body overheat and bleed lamps come in left/right pairs on
                        // consecutive LEDs, left first: 5/6, 7/8 and 9/10. This matches the index
                        // 0/1 split in ApplyIFlyData.
                        SendDigOut(CompDen.FWDOVER_LED_5, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_right_pack_light:
                        SendDigOut(CompDen.FWDOVER_LED_6, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_left_wing_body_ovht_light:
                        SendDigOut(CompDen.FWDOVER_LED_7, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_right_wing_body_ovht_light:
                        SendDigOut(CompDen.FWDOVER_LED_8, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_left_bleed_light:
                        SendDigOut(CompDen.FWDOVER_LED_9, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_right_bleed_light:
                        SendDigOut(CompDen.FWDOVER_LED_10, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_autofailLight:
                        // The pressurisation lamps drive LEDs 1 to 4, the same four that the IFly
                        // mapping and the XP annunciators use.
                        SendDigOut(CompDen.FWDOVER_LED_1, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_OffSchedDescentLight:
                        SendDigOut(CompDen.FWDOVER_LED_2, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_AltnLight:
                        SendDigOut(CompDen.FWDOVER_LED_3, CompType.DigOut, bval);
                        break;
                    case PMDG_NG3_SimVar.Overhead_AirCond_ManualLight:
                        SendDigOut(CompDen.FWDOVER_LED_4, CompType.DigOut, bval);
                        break;

                    // These pressurisation variables produce no output; listing them keeps them
                    // out of the default branch and its log line.
                    case PMDG_NG3_SimVar.Overhead_AirCond_FltAltAdjusted:
                    case PMDG_NG3_SimVar.Overhead_AirCond_FltAltAdjusted_Scaled:
                    case PMDG_NG3_SimVar.EVT_OVHD_PRESS_DUMP_EVENT_ACTIVE:
                    case PMDG_NG3_SimVar.EVT_OVHD_PRESS_MANUAL_ALT:
                    case PMDG_NG3_SimVar.EVT_OVHD_PRESS_MANUAL_VS:
                        break;

                    // Every variable without a case is logged, so each update of an unhandled
                    // variable adds a log entry.
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type + " / Variable: " + iField + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Turns a hardware pin change into one OnPmdgEvt event carrying an event code and a data
        /// word. A null pin is logged and returns before the base runs. Otherwise the base handler
        /// runs first, the switch picks the event and data, and the event is raised only if a case
        /// chose one. Exceptions are logged, not thrown.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // 0 means "no event" for the check at the end, so this relies on none of the event
                // codes used here having the value 0.
                PMDGEvents evntToCall = 0;
                uint dwdata = 0;
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    // Pushbuttons send a mouse flag: State false sends a left single click and
                    // State true a left release, the same false-means-held reading the XP
                    // pushbutton handler uses.
                    case CompDen.FWDOVER_PB_1:
                        evntToCall = PMDGEvents.EVT_OVHD_PRESS_LDG_ALT_RCL;
                        dwdata = (oPin.State == false) ? (uint)MOUSE_FLAG.MOUSE_FLAG_LEFTSINGLE : (uint)MOUSE_FLAG.MOUSE_FLAG_LEFTRELEASE;
                        break;
                    case CompDen.FWDOVER_PB_2:
                        evntToCall = PMDGEvents.EVT_OVHD_PRESS_DUMP;
                        dwdata = (oPin.State == false) ? (uint)MOUSE_FLAG.MOUSE_FLAG_LEFTSINGLE : (uint)MOUSE_FLAG.MOUSE_FLAG_LEFTRELEASE;
                        break;


                    // Buttons without leds
                    case CompDen.FWDOVER_ROT_1:
                        // Two-position switches send 1 when State is false and 0 when it is true,
                        // the same inversion MapIFlyInput applies to DIG5 switches.
                        evntToCall = PMDGEvents.EVT_OVHD_RECIRC_FAN_R_SWITCH_Position;
                        if (oPin.State == false)
                            dwdata = 1;
                        else
                            dwdata = 0;
                        break;
                    case CompDen.FWDOVER_ROT_2:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_TEMP_SOURCE_SWITCH_Position;
                        if (oPin.State == false)
                            dwdata = 1;
                        else
                            dwdata = 0;
                        break;
                    case CompDen.FWDOVER_ROT_3:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_ENG1_BLEED_AIR_SWITCH_Position;
                        if (oPin.State == false)
                            dwdata = 1;
                        else
                            dwdata = 0;
                        break;
                    case CompDen.FWDOVER_ROT_4:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_APU_BLEED_AIR_SWITCH_Position;
                        if (oPin.State == false)
                            dwdata = 1;
                        else
                            dwdata = 0;
                        break;
                    case CompDen.FWDOVER_ROT_5:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_ENG2_BLEED_AIR_SWITCH_Position;
                        if (oPin.State == false)
                            dwdata = 1;
                        else
                            dwdata = 0;
                        break;
                    // Buttons without leds
                    case CompDen.FWDOVER_ROT_6:
                        // Three-position switches get their data word from SetValSC_ToggleSW_3P
                        // with 2, the same 2 passed to SyncroSC_ToggleSW_3P when these variables
                        // come back.
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_LEFT_PACK_SWITCH_Position;
                        dwdata = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                    case CompDen.FWDOVER_ROT_7:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_ISOL_VALVE_SWITCH_Position;
                        dwdata = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                    case CompDen.FWDOVER_ROT_8:
                        evntToCall = PMDGEvents.EVT_OVHD_AIR_RIGHT_PACK_SWITCH_Position;
                        dwdata = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                }

                // Pins on lamps, or on any unlisted ID, leave evntToCall at 0 and raise nothing.
                if (evntToCall != 0)
                {
                    OnPmdgEvt(this, new Events.PmdgEvtArgs(evntToCall, dwdata));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Passes the field, value and list to ApplyPmdgModulePower with a false flag and five
        /// overhead air-conditioning variables. Three are the trim-air, ram-door and dual-bleed
        /// lamp variables handled above; the other two are the flight-altitude variables the
        /// receive handler accepts without output.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(miField, value, oListVars2, false,
                PMDG_NG3_SimVar.Overhead_AirCond_FltAltAdjusted,
                PMDG_NG3_SimVar.Overhead_AirCond_FltAltAdjusted_Scaled,
                PMDG_NG3_SimVar.Overhead_AirCond_trim_air_press_state,
                PMDG_NG3_SimVar.Overhead_AirCond_ram_door,
                PMDG_NG3_SimVar.Overhead_AirCond_DualBleedLight);
        }
    }
}
