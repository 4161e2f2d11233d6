/*
 * Links a hardware flight-control panel (guarded switches, three-position selectors, annunciator
 * lamps and relays) to three simulator paths. The first is an IFly path made of static mappers.
 * The second is X-Plane with the Zibo datarefs and commands. The third is FS2020/P3D with PMDG
 * variables and events. Simulator values flow in and become lamp outputs or hardware switch syncs,
 * and pin changes flow out as Zibo commands or PMDG events. On X-Plane, each guard cover and its
 * switch report through separate datarefs that can arrive in either order. The cover and position
 * fields start at -1, and the mb_ flags let the first pairing after subscription run one combined
 * switch-and-cover sync. UnSubscribeXP restores these sentinels so that a reconnect goes through
 * the same pairing again.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Uses the same CompDen for several component types: the yaw damper is a switch, an LED and a
    /// relay, and the alternate flaps switch is both a switch and a relay. Outputs therefore always
    /// name the CompType as well.
    /// </summary>
    public class FCTL_IDC: SimMod_IDC
    {

        #region Variables

        // XP Variables (Guard Covers)
        private float spA_Cover, spB_Cover, fltCtrlA_Cover, fltCtrlB_Cover, altFl_Cover;
        /// <summary>
        /// Each flag starts true and is cleared by the first cover message after construction or
        /// UnSubscribeXP, whether or not that message triggered a sync. The cover fields hold -1
        /// until a cover value arrives, then 1 for any positive value or the raw value otherwise.
        /// The switch fields hold -1 until a position arrives, then the raw position.
        /// </summary>
        private bool mb_spA_Cover, mb_spB_Cover, mb_fltCtrlA_Cover, mb_fltCtrlB_Cover, mb_altFl_Cover;

        // XP Variables (Switches Position)
        private float spA_SW, spB_SW, fltCtrlA_SW, fltCtrlB_SW, altFl_SW;

        #endregion

        #region Properties

        /// <summary>
        /// Marks this panel as having an IFly mapping, supplied by MapIFlyInput for inputs and
        /// ApplyIFlyData for lamps.
        /// </summary>
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for a SWITCH2P pin on PIN29 or PIN30 with a negative position.
        /// MapIFlyInput maps no command for that case, because its three-position branches accept
        /// only positions 0 to 2.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position) =>
            pin.ConnectedCompType == CompType.SWITCH2P &&
            (pin.ConnectedPinDen == CompPinDen.PIN29 || pin.ConnectedPinDen == CompPinDen.PIN30) &&
            position < 0;

        /// <summary>
        /// Pins of other modules are filtered out by the location check in MapIFlyInput.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
            MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Static, so it can be called without a panel instance, and it yields null for anything it
        /// does not map. Two-position switches read PIN05 and send the inverted pin state. The
        /// three selectors read PIN29 or PIN30 and send 2 minus the position, so the order of
        /// positions is reversed.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Inputs from panels at any other location produce no command, which lets one mapper
            // be shared safely.
            if (location != ModLoc.FWD_OVER) return null;
            // Traced: a closed yaw damper pin (state true) sends 0, and an open pin sends 1. The
            // spoiler and alternate flaps master branches below use the same inversion.
            if (id == CompDen.FCTL_YAW_DAMPER && type == CompType.SWITCH2P && pin == CompPinDen.PIN05)
                return IFly.IFlyMapping.Command("FLTCTRL_YAW_DAMPER_SET", state ? 0 : 1, true, 0.0);
            if (id == CompDen.FCTL_SPOILER_A && type == CompType.SWITCH2P && pin == CompPinDen.PIN05)
                return IFly.IFlyMapping.Command("FLTCTRL_SPOILER_A_SET", state ? 0 : 1, true, 0.0);
            if (id == CompDen.FCTL_SPOILER_B && type == CompType.SWITCH2P && pin == CompPinDen.PIN05)
                return IFly.IFlyMapping.Command("FLTCTRL_SPOILER_B_SET", state ? 0 : 1, true, 0.0);
            if (id == CompDen.FCTL_ALT_FLAPS_SW && type == CompType.SWITCH2P && pin == CompPinDen.PIN05)
                return IFly.IFlyMapping.Command("FLTCTRL_ALTERNATE_FLAPS_MASTER_SET", state ? 0 : 1, true, 1.0);
            // Traced: position 0 sends 2, position 1 sends 1, and position 2 sends 0. A position
            // of 3 or a negative position falls through to null.
            if (id == CompDen.FCTL_MAIN_FLT_CTL_A && type == CompType.SWITCH2P && (pin == CompPinDen.PIN29 || pin == CompPinDen.PIN30) && position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("FLTCTRL_FLIGHT_CONTROL_A_SET", 2 - position, true, 1.0);
            if (id == CompDen.FCTL_MAIN_FLT_CTL_B && type == CompType.SWITCH2P && (pin == CompPinDen.PIN29 || pin == CompPinDen.PIN30) && position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("FLTCTRL_FLIGHT_CONTROL_B_SET", 2 - position, true, 1.0);
            // The alternate flaps selector is momentary, so it goes through MomentaryPosition
            // rather than Command. It still uses the reversed 2 minus position value.
            if (id == CompDen.FCTL_ALT_FLAPS && type == CompType.SWITCH2P && (pin == CompPinDen.PIN29 || pin == CompPinDen.PIN30) && position >= 0 && position <= 2)
                return IFly.IFlyMapping.MomentaryPosition("FLTCTRL_ALTERNATE_FLAPS_SET", 2 - position);
            // LED and relay pins, PIN05 on a selector, and unmapped components all end here.
            return null;
        }

        /// <summary>
        /// Hands SetExternalLight to the static mapper as the lamp setter, so each lamp state is
        /// written straight to the panel outputs.
        /// </summary>
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data) => ApplyIFlyData(Location, data, SetExternalLight);

        /// <summary>
        /// Sets all ten lamps on every call. When no snapshot is present, each lamp is switched off
        /// instead of being left in its last state.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, System.Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_OVER) return;
            // Taken once, so every lamp below sees the same answer.
            bool hasValue = snapshot.HasValue;
            // With no snapshot this is the default struct. Because each lamp expression is guarded
            // by hasValue with a short-circuit &&, Lamp is never called on those default fields.
            var v = snapshot.GetValueOrDefault();
            
            // The lamp order here does not matter: each call writes one independent output.
            light(CompDen.FCTL_YAW_DAMPER, hasValue && IFly.IFlyMapping.Lamp(v.YAW_DAMPER_Light_Status));
            light(CompDen.FCTL_FLT_FD, hasValue && IFly.IFlyMapping.Lamp(v.FEEL_DIFF_PRESS_Light_Status));
            light(CompDen.FCTL_SPEED_TRIM_FAIL, hasValue && IFly.IFlyMapping.Lamp(v.SPEED_TRIM_FAIL_Light_Status));
            light(CompDen.FCTL_MACH_TRIM_FAIL, hasValue && IFly.IFlyMapping.Lamp(v.MACH_TRIM_FAIL_Light_Status));
            light(CompDen.FCTL_AUTO_SLAT_FAIL, hasValue && IFly.IFlyMapping.Lamp(v.AUTO_SLAT_FAIL_Light_Status));
            light(CompDen.FCTL_FLT_CTRL_HYD_A_LP, hasValue && IFly.IFlyMapping.Lamp(v.FLT_CTL_A_LOW_PRESSURE_Light_Status));
            light(CompDen.FCTL_FLT_CTRL_HYD_B_LP, hasValue && IFly.IFlyMapping.Lamp(v.FLT_CTL_B_LOW_PRESSURE_Light_Status));
            light(CompDen.FCTL_STBY_RUD_HYD_LOW_QUANT, hasValue && IFly.IFlyMapping.Lamp(v.STBY_HYD_LOW_QUANTITY_Light_Status));
            light(CompDen.FCTL_STBY_RUD_HYD_LOW_PRESS, hasValue && IFly.IFlyMapping.Lamp(v.STBY_HYD_LOW_PRESSURE_Light_Status));
            light(CompDen.FCTL_STBY_RUD_ON, hasValue && IFly.IFlyMapping.Lamp(v.STBY_RUD_ON_Light_Status));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the panel's name and type, then puts every X-Plane sync field into its "nothing
        /// received yet" state. That state matches what UnSubscribeXP restores later.
        /// </summary>
        public FCTL_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Initialization the Denomination of the module and its type
            Denomination = "Flight Control Panel";
            Type = SimModType.Flight_Control;

            // Variables Initialization for Xplane Case (Guard Covers)
            spA_Cover = -1;
            // -1 is the sentinel that means no cover value yet. Any real cover value becomes 1 or
            // stays 0 or below, and the position handlers compare against -1 to detect this state.
            spB_Cover = -1;
            fltCtrlA_Cover = -1;
            fltCtrlB_Cover = -1;
            altFl_Cover = -1;

            // Variables Initialization for Xplane Case (Switches Position)
            spA_SW = -1;
            // The switch sentinels are tested with > -1 in the cover handlers and with == -1 in
            // the position handlers. Storing -1 as a real position would therefore look like
            // "never received".
            spB_SW = -1;
            fltCtrlA_SW = -1;
            fltCtrlB_SW = -1;
            altFl_SW = -1;

            // Variable used to synchronize the switch with its guard
            // only the first time the guard position is received
            mb_spA_Cover = true;
            // true means the next cover message is the first since reset and may still trigger the
            // combined switch-and-cover sync.
            mb_spB_Cover = true;
            mb_fltCtrlA_Cover = true;
            mb_fltCtrlB_Cover = true;
            mb_altFl_Cover = true;
        }

        #endregion

        #region Methods

        // AddComps to add Comps to the SC Module

        public override void AddComps()
        {
            // Adding comps (SW, Rotaries, ...) to the module
            AddComp(CompDen.FCTL_YAW_DAMPER, CompType.SWITCH2P, SwitchType.ORANGE);
            // Seven switches are registered here. The first four are ORANGE two-position toggles,
            // the two main flight control selectors are THREE_POS, and the alternate flaps
            // selector is THREE_POS_MOMENTARY. That type matches the MomentaryPosition mapping
            // used for IFly.
            AddComp(CompDen.FCTL_SPOILER_A, CompType.SWITCH2P, SwitchType.ORANGE);
            AddComp(CompDen.FCTL_SPOILER_B, CompType.SWITCH2P, SwitchType.ORANGE);
            AddComp(CompDen.FCTL_ALT_FLAPS_SW, CompType.SWITCH2P, SwitchType.ORANGE);
            AddComp(CompDen.FCTL_MAIN_FLT_CTL_A, CompType.SWITCH2P, SwitchType.THREE_POS);
            AddComp(CompDen.FCTL_MAIN_FLT_CTL_B, CompType.SWITCH2P, SwitchType.THREE_POS);
            AddComp(CompDen.FCTL_ALT_FLAPS, CompType.SWITCH2P, SwitchType.THREE_POS_MOMENTARY);

            // Adding comps (LEDs, 8-segments,...) to the module
            AddComp(CompDen.FCTL_YAW_DAMPER, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            // Ten annunciator lamps are registered, one for each light driven by the X-Plane, PMDG
            // and IFly handlers.
            AddComp(CompDen.FCTL_FLT_FD, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_SPEED_TRIM_FAIL, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_MACH_TRIM_FAIL, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_AUTO_SLAT_FAIL, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_FLT_CTRL_HYD_A_LP, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_FLT_CTRL_HYD_B_LP, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_STBY_RUD_HYD_LOW_QUANT, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_STBY_RUD_HYD_LOW_PRESS, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);
            AddComp(CompDen.FCTL_STBY_RUD_ON, CompType.LED_BUTTON, LedType.WHITE_BUTTON_TOP);

            // Adding comps of relay or flags to communicate status to the module, and the HW in general
            AddComp(CompDen.FCTL_ALT_FLAPS_SW, CompType.RELE, ReleType.TOGGLE_3ST);
            // The yaw damper relay is the one the X-Plane yaw damper handler pulses with
            // SendShortCmd.
            AddComp(CompDen.FCTL_YAW_DAMPER, CompType.RELE, ReleType.TOGGLE_3ST);
        }

        /// <summary>
        /// Subscribes 22 datarefs, every one at a 25 ms refresh: ten annunciators, five guard
        /// covers and seven switch positions. The base subscriptions are added afterwards.
        /// </summary>
        public override void SubscribeXP()
        {

            // The SubscribeXP function defines the Zibo Variables (to be managed in the
            // ReceiveDataFromXPlaneServer in float or string) 

            // Zibo Variables

            // Annunciator Variables
            // the first value is the variable in Zibo, the reference is in the ZiboDataRefs List
            // the second value is the refresh rate in ms
            SubscribeXP(ZiboDataRefs.B738_annunciator_yaw_damp, 25);
            // Each annunciator dataref listed here needs a matching case in the float handler, or
            // its lamp never changes.
            SubscribeXP(ZiboDataRefs.B738_annunciator_std_rud_on, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_stdby_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_feel_diff_press, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_auto_slat_fail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_A_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_B_rud, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_speed_trim_fail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_mach_trim_fail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_low_quantity_stdby_hyd, 25);

            // Switches Covers
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_A_cover_pos, 25);
            // The five covers pair with the spoiler A, spoiler B, flight control A, flight control
            // B and alternate flaps switches. The float handler relies on receiving both the cover
            // and the position for each of these.
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_B_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_A_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_B_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_alt_flaps_cover_pos, 25);

            // Switches Position
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_yaw_dumper_pos, 25);
            // The yaw damper and the alternate flaps control selector have no cover subscription,
            // so their handlers always sync without a guard.
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_A_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_spoiler_B_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_A_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_flt_ctr_B_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switches_alt_flaps_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_alt_flaps_ctrl, 25);

            // Calling the base class subscriptions
            base.SubscribeXP();

        }

        #region Manage String Values from Zibo

        /// <summary>
        /// Every subscribed dataref is handled by the float overload, so string values are ignored
        /// here.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // No string values are managed by this panel
        }

        #endregion

        #region Manage Float Values from Zibo

        /// <summary>
        /// Routes each subscribed float to a lamp, a stored cover or switch state, or a hardware
        /// switch sync. While the module is disabled nothing happens, and the base listeners are
        /// not notified either.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {

                // floats are received from Zibo

                if (Enabled)
                {
                    // A dataref with no case falls through to the base notification below
                    // unchanged.
                    switch (dataref)
                    {

                        // Receiving values from ANNUNCIATORS - meaning sending to the related LED

                        // Normally these datarefs are "0" (off) or "1" (on), but sometimes use in-between values,
                        // So we manage all the states > 0 as State ON. 

                        case ZiboDataRefs.B738_annunciator_yaw_damp:
                            // Traced: 0.4 becomes 1, while 0 and negative values pass through
                            // unchanged to SendDigOut.
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_YAW_DAMPER, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_std_rud_on:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_STBY_RUD_ON, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_hyd_stdby_rud:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_STBY_RUD_HYD_LOW_PRESS, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_feel_diff_press:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_FLT_FD, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_auto_slat_fail:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_AUTO_SLAT_FAIL, CompType.LED, value);
                            break;   
                        case ZiboDataRefs.B738_annunciator_hyd_A_rud:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_FLT_CTRL_HYD_A_LP, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_hyd_B_rud:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_FLT_CTRL_HYD_B_LP, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_speed_trim_fail:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_SPEED_TRIM_FAIL, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_mach_trim_fail:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_MACH_TRIM_FAIL, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_low_quantity_stdby_hyd:
                            if (value > 0)
                                value = 1;
                            SendDigOut(CompDen.FCTL_STBY_RUD_HYD_LOW_QUANT, CompType.LED, value);
                            break;

                        // SWITCHES COVERS (OPEN/CLOSE)

                        case ZiboDataRefs.B738_switches_spoiler_A_cover_pos:

                            // Saving Spoiler A Guard Position
                            if (value > 0)
                            {
                                // Covers are stored clamped to 1 so that later switch syncs
                                // receive a plain open or closed value. Note that the immediate
                                // sync below is passed the raw value instead.
                                spA_Cover = 1;
                            }
                            else
                            {
                                spA_Cover = value;
                            }

                            // Switch position already received
                            if (spA_SW > -1 && mb_spA_Cover)
                            {
                                // This runs only when the position came first: the switch state is
                                // already known and this is the first cover since reset. Traced:
                                // position 1 arrives and is synced alone, then cover 0 arrives and
                                // this combined sync runs once.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_A, spA_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_A,
                                    value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A_cover,
                                    true);
                            }

                            // Cleared even when no sync ran. If the cover came first, the position
                            // handler does the combined sync instead, so this path must not repeat
                            // it later.
                            mb_spA_Cover = false;

                            break;

                        // Follows the same pattern as spoiler A, using its own fields and
                        // commands.
                        case ZiboDataRefs.B738_switches_spoiler_B_cover_pos:

                            // Saving Spoiler B Guard Position
                            if (value > 0)
                            {
                                spB_Cover = 1;
                            }
                            else
                            {
                                spB_Cover = value;
                            }

                            // Switch position already received
                            if (spB_SW > -1 && mb_spB_Cover)
                            {
                                // Combined sync for spoiler B when its position was already known
                                // before this first cover value.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_B, spB_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_B,
                                    value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover,
                                    true);
                            }


                            mb_spB_Cover = false;

                            break;

                        // Follows the same pattern as spoiler A, but the three-position sync takes
                        // both an up and a down command and is given the cover value last.
                        case ZiboDataRefs.B738_switches_flt_ctr_A_cover_pos:

                            // Saving Flight Control A Guard Position
                            if (value > 0)
                            {
                                fltCtrlA_Cover = 1;
                            }
                            else
                            {
                                fltCtrlA_Cover = value;
                            }

                            // Switch position already received
                            if (fltCtrlA_SW > -1 && mb_fltCtrlA_Cover)
                            {
                                // Combined sync for the flight control A selector when its
                                // position was already known before this first cover value.
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_A, fltCtrlA_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up, ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);
                            }


                            mb_fltCtrlA_Cover = false;

                            break;

                        // Follows the same pattern for flight control B.
                        case ZiboDataRefs.B738_switches_flt_ctr_B_cover_pos:

                            // Saving Flight Control B Guard Position
                            if (value > 0)
                            {
                                fltCtrlB_Cover = 1;
                            }
                            else
                            {
                                fltCtrlB_Cover = value;
                            }

                            // Switch position already received
                            if (fltCtrlB_SW > -1 && mb_fltCtrlB_Cover)
                            {
                                // Combined sync for the flight control B selector when its
                                // position was already known before this first cover value.
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_B, fltCtrlB_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1,
                                    value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);
                            }

                            mb_fltCtrlB_Cover = false;

                            break;

                        // Follows the same pattern for the alternate flaps master switch.
                        case ZiboDataRefs.B738_switches_alt_flaps_cover_pos:

                            // Saving Alternate Flaps Guard Position
                            if (value > 0)
                            {
                                altFl_Cover = 1;
                            }
                            else
                            {
                                altFl_Cover = value;
                            }

                            // Switch position already received
                            if (altFl_SW > -1 && mb_altFl_Cover)
                            {
                                // Combined sync for the alternate flaps master switch when its
                                // position was already known before this first cover value.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_ALT_FLAPS_SW, altFl_SW,
                                    ZiboCommands.B738_toggle_switch_alt_flaps,
                                    value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover,
                                    true);
                            }

                            mb_altFl_Cover = false;

                            break;

                        // SWITCHES POS

                        case ZiboDataRefs.B738_toggle_switch_yaw_dumper_pos:

                            // Manage target and pos (floats from 0 to 1)
                            SyncroHW_Switch2P_WithXplane(CompDen.FCTL_YAW_DAMPER, value,
                                ZiboCommands.B738_toggle_switch_yaw_dumper,
                                true);

                            // Check Board associated with ID_IDC_7
                            SimCards.DigInputsDaughter _board = (SimCards.DigInputsDaughter)FatherEthernetModule.FindSimCardDaughterBoard(0, SimCardBoardID.ID_IDC_7);

                            // Now checking if the input is active or the value is different from 0
                            if (_board.GetCuDigInput(49) || value != 0)
                            {
                                // Nothing to send

                            }
                            else
                            {
                                // Yaw damper off in the model while the HW input is not active:
                                // sending a short command to the relay
                                SendShortCmd(CompDen.FCTL_YAW_DAMPER, CompType.RELE);

                            }

                            // The switch is synced before the board lookup, so an exception from
                            // FindSimCardDaughterBoard or from the cast is caught only after the
                            // hardware sync. That exception also skips the base notification for
                            // this dataref.
                            break;

                        case ZiboDataRefs.B738_switches_spoiler_A_pos:

                            // This runs only when the cover came first and this is the first
                            // position since reset. Traced: cover 0 was stored earlier, spA_SW is
                            // still -1, so this sync also applies the cover. Every later position
                            // takes the else branch.
                            if (spA_Cover > -1 && spA_SW == -1)
                            {
                                // Cover state variable received before the switch state variable
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_A, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A,
                                    spA_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_A_cover,
                                    true);
                            }
                            else
                            {
                                // Plain sync once a position has been stored, or while no cover
                                // value has arrived yet.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_A, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A,
                                    true);
                            }

                            // Stored after the sync. This means the test above sees -1 only on the
                            // very first position, and the cover handler can tell that a position
                            // has arrived.
                            spA_SW = value;

                            break;

                        case ZiboDataRefs.B738_switches_spoiler_B_pos:

                            // Follows the same first-pairing rule as spoiler A, using the spoiler
                            // B fields.
                            if (spB_Cover > -1 && spB_SW == -1)
                            {
                                // Cover state variable received before the switch state variable
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_B, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B,
                                    spB_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover,
                                    true);

                            }
                            else
                            {
                                // Plain sync for spoiler B once a position has been stored, or
                                // while no cover value has arrived yet.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_SPOILER_B, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B,
                                    true);

                            }

                            // Stored after the sync, so only the first position after reset sees
                            // -1.
                            spB_SW = value;

                            break;
                        // The alternate flaps control selector has no guard, so every value goes
                        // straight to a sync.
                        case ZiboDataRefs.B738_toggle_switch_alt_flaps_ctrl:

                            // The down command is passed in the first command slot, which is the
                            // reverse of the flight control selectors below. The XP input handler
                            // passes up first for this selector.
                            SyncroHW_Switch3P_WithXplane(CompDen.FCTL_ALT_FLAPS, value,
                                 ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn,
                                 ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                 true,
                                 1);

                            break;
                        case ZiboDataRefs.B738_switches_alt_flaps_pos:

                            // Follows the same first-pairing rule, using the alternate flaps
                            // master switch fields.
                            if (altFl_Cover > -1 && altFl_SW == -1)
                            {
                                // Cover state variable received before the switch state variable
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_ALT_FLAPS_SW, value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps,
                                    altFl_Cover,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover,
                                    true);

                            }
                            else
                            {
                                // Plain sync for the alternate flaps master switch once a position
                                // has been stored, or while no cover value has arrived yet.
                                SyncroHW_Switch2P_WithXplane(CompDen.FCTL_ALT_FLAPS_SW, value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps,
                                    true);

                            }

                            // Stored after the sync, so only the first position after reset sees
                            // -1.
                            altFl_SW = value;

                            break;
                        case ZiboDataRefs.B738_switches_flt_ctr_A_pos:

                            // Follows the same first-pairing rule for the three-position flight
                            // control A selector. The cover value is passed last.
                            if (fltCtrlA_Cover > -1 && fltCtrlA_SW == -1)
                            {
                                // Cover state variable received before the switch state variable
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_A, value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up, ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1,
                                    fltCtrlA_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);

                            }
                            else
                            {
                                // Plain three-position sync for flight control A once a position
                                // has been stored, or while no cover value has arrived yet.
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_A, value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up, ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true,
                                    1);

                            }

                            // Stored after the sync, so only the first position after reset sees
                            // -1.
                            fltCtrlA_SW = value;

                            break;
                        case ZiboDataRefs.B738_switches_flt_ctr_B_pos:

                            // Follows the same first-pairing rule for flight control B.
                            if (fltCtrlB_Cover > -1 && fltCtrlB_SW == -1)
                            {
                                // Cover state variable received before the switch state variable
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_B, value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up, ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1,
                                    fltCtrlB_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);

                            }
                            else
                            {
                                // Plain three-position sync for flight control B once a position
                                // has been stored, or while no cover value has arrived yet.
                                SyncroHW_Switch3P_WithXplane(CompDen.FCTL_MAIN_FLT_CTL_B, value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up, ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true,
                                    1);

                            }

                            // Stored after the sync, so only the first position after reset sees
                            // -1.
                            fltCtrlB_SW = value;

                            break;

                    }

                    // By calling the base function, we'll to notify 
                    // about all the datarefs that are on Listening, in case
                    // a simdata action is subscribed
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }
            }
            catch (Exception e)
            {
                // Any exception thrown inside the switch ends processing of that one dataref,
                // including its base notification. Later datarefs are still handled.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {e.Message} / {e.TargetSite}", false));
            }
        }

        #endregion

        // ManageSimCardDigInputXP is called when the user moves a component in the HW panel

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Turns a hardware pin change into Zibo commands. Guarded switches receive the last
            // cover value seen, which is still -1 if no cover message has arrived since
            // subscription.
            try
            {
                // Nothing is sent without a connector or while the module is disabled.
                if (moXPConnector != null && Enabled)
                {
                    // A connector without a local endpoint is also skipped, so input made before
                    // the link is up is dropped rather than queued.
                    if (moXPConnector?.LocalEP() != null)
                    {

                        // Moving the switch in the right position in case conflict(s) with the guard

                        switch (oPin.ConnectedCompID)
                        {

                            // Every call for this component sends exactly one toggle, whatever
                            // oPin.State is. Keeping the simulated switch aligned depends on
                            // getting one call per physical change.
                            case CompDen.FCTL_YAW_DAMPER:

                                // Yaw Damper, there is no cover or guard on this switch

                                float YawDumperPos = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_yaw_dumper_pos);

                                // Sending the toggle command
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_yaw_dumper);

                                break;


                            case CompDen.FCTL_SPOILER_A:

                                // Passes the stored spoiler A cover state together with the cover
                                // command, so the switch command can account for the guard
                                // position.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_spoiler_A,
                                    spA_Cover, ZiboCommands.B738_toggle_switch_spoiler_A_cover);


                                break;


                            case CompDen.FCTL_SPOILER_B:

                                // Same as spoiler A, using the spoiler B cover state and commands.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_spoiler_B,
                                    spB_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover);


                                break;

                            case CompDen.FCTL_MAIN_FLT_CTL_A:

                           
                                // The three-position helper takes the up command first and the
                                // down command second, followed by the stored cover state and the
                                // cover command.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn, fltCtrlA_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);

                                break;

                            case CompDen.FCTL_MAIN_FLT_CTL_B:

                                // Same as flight control A, using the flight control B cover state
                                // and commands.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn, fltCtrlB_Cover,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);

                                break;

                            case CompDen.FCTL_ALT_FLAPS_SW:

                                // Same pattern as the spoilers, using the alternate flaps master
                                // cover state.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_alt_flaps,
                                    altFl_Cover,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover);

                                break;

                            case CompDen.FCTL_ALT_FLAPS:

                                // The only unguarded three-position input, so only the up and down
                                // commands are passed.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn);

                                break;

                        }

                    }
                }

            }
            catch (Exception e)
            {

                // Exceptions are logged with the module type and are not rethrown, so one bad pin
                // event does not stop later input.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {e.Message} / {e.TargetSite}", false));
            }

        }

        // Function that manages the power status of the module
        public override void SetModPowerXP(float value)
        {
            // Power handling for X-Plane is entirely the base behaviour. The override adds
            // nothing.
            base.SetModPowerXP(value);
        }


        // Unsubscribing the variables when closing the connection (or in case of restart)
        public override void UnSubscribeXP()
        {

            // Call to base class to unsubscribe
            base.UnSubscribeXP();

            // Variables Initialization for Xplane Case (Guard Covers)

            spA_Cover = -1;
            // The base unsubscribe runs first. These sentinels are then reset so that, after a new
            // subscription, the first cover and position messages take the combined-sync branches
            // again.
            spB_Cover = -1;
            fltCtrlA_Cover = -1;
            fltCtrlB_Cover = -1;
            altFl_Cover = -1;

            // Variables Initialization for Xplane Case (Switches Position)
            spA_SW = -1;
            spB_SW = -1;
            fltCtrlA_SW = -1;
            fltCtrlB_SW = -1;
            altFl_SW = -1;

            // Variables used to synchronize the switches with their guards
            // at the next guard position received
            mb_spA_Cover = true;
            // Re-arms the one-time cover-triggered sync for each guarded switch.
            mb_spB_Cover = true;
            mb_fltCtrlA_Cover = true;
            mb_fltCtrlB_Cover = true;
            mb_altFl_Cover = true;
        }

        #endregion

        #region FS2020/P3D + PMDG Aircraft Handler

        // This function manages the values from PMDG 737 Variables to the module
        // (switches synchronization and lights)

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {

            // Handles one PMDG field at a time. Switch fields resync the hardware, and light
            // fields drive LEDs from a "0" or "1" string.
            try
            {

                // lights status are sent in string format ("0"/"1")

                bool bVal = false;

                // Translating values
                switch (sVal)
                {
                    // Any string other than "0" or "1" leaves bVal false, so that lamp is switched
                    // off.
                    case "0":
                        bVal = false;
                        break;
                    case "1":
                        bVal = true;
                        break;
                }


                // Calling the function in base class with shared functions
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);


                // Shared fields go through the base call above first. Any field without a case
                // here, including one the base handled, is still logged as not managed by the
                // default branch.
                switch (iField)
                {

                    // Managing Switches
                    case PMDG_NG3_SimVar.FCTL_SpoilerA_SW_Status:
                        // The two boolean arguments differ from the alternate flaps master switch,
                        // which passes true as its last argument.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.FCTL_SPOILER_A, PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_ANTISKID_ARM_OFF, PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_ANTISKID_ARM_ON, false, false);
                        break;
                    case PMDG_NG3_SimVar.FCTL_SpoilerB_SW_Status:
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.FCTL_SPOILER_B, PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_AUTO_ARM_OFF, PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_AUTO_ARM_ON, false, false);
                        break;
                    case PMDG_NG3_SimVar.FCTL_YawDamper_SW_Sts:
                        SyncroSC_ToggleSW_2P(CompDen.FCTL_YAW_DAMPER, PMDGEvents.EVT_OH_FLIGHTCONTROLS_YAW_DAMPER_TOGGLE, false, 1u);
                        break;
                    case PMDG_NG3_SimVar.FCTL_AltFlaps_FlapSw_Status:
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.FCTL_ALT_FLAPS_SW, PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_SW_OFF, PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_SW_ON, false, true);
                        break;

                    // Managing Guards
                    case PMDG_NG3_SimVar.FCTL_MainFltCtl_A_Status:
                        // Flight control A passes AUTO first, while flight control B below passes
                        // its events in the opposite order. ManageSimCardDigInputFS2020 uses the
                        // same order for each side, so keep the two methods matching.
                        SyncroSC_ToggleSW_WithGuard3P(CompDen.FCTL_MAIN_FLT_CTL_A, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_A_AUTO, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_A, 1);
                        break;
                    case PMDG_NG3_SimVar.FCTL_MainFltCtl_B_Status:
                        SyncroSC_ToggleSW_WithGuard3P(CompDen.FCTL_MAIN_FLT_CTL_B, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_B, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_B_AUTO, 1);
                        break;
                    case PMDG_NG3_SimVar.FCTL_AltFlaps_Ctrl_Status:
                        // The only switch sync that receives the raw sVal. The 2 is the same value
                        // the input handler passes to SetValSC_ToggleSW_3P for this selector.
                        SyncroSC_ToggleSW_3P(CompDen.FCTL_ALT_FLAPS, sVal, PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_CONTROL, 2, false);
                        break;                                  

                    // Managing Lights
                    case PMDG_NG3_SimVar.FCTL_HYDSYSA_FLT_CONT_LOW_PRESSURE_Status:
                        SendDigOut(CompDen.FCTL_FLT_CTRL_HYD_A_LP, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FCTL_HYDSYSB_FLT_CONT_LOW_PRESSURE_Status:
                        SendDigOut(CompDen.FCTL_FLT_CTRL_HYD_B_LP, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FC_YAWDAMPER_Status:
                        SendDigOut(CompDen.FCTL_YAW_DAMPER, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.HYDSYS_STBYRUD_OFF_Status:
                        SendDigOut(CompDen.FCTL_STBY_RUD_HYD_LOW_QUANT, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.HYDSYS_STBYRUD_ON_Status:
                        SendDigOut(CompDen.FCTL_STBY_RUD_HYD_LOW_PRESS, CompType.LED, bVal);
                        break;
                    case PMDG_NG3_SimVar.STAB_STBYRUD_ON:
                        SendDigOut(CompDen.FCTL_STBY_RUD_ON, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FC_FEELDIFF:
                        SendDigOut(CompDen.FCTL_FLT_FD, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FC_SpeedTrimFail:
                        SendDigOut(CompDen.FCTL_SPEED_TRIM_FAIL, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FC_MachTrimFail:
                        SendDigOut(CompDen.FCTL_MACH_TRIM_FAIL, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.FC_AutoSlatsFail:
                        SendDigOut(CompDen.FCTL_AUTO_SLAT_FAIL, CompType.LED, bVal);
                        break;

                    default:
                        // Logged rather than thrown, so an unexpected variable does not stop the
                        // remaining updates.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }


            }
            catch (Exception e)
            {
                // Any exception is logged with the field context lost. Only the message and the
                // target site are kept.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {e.Message} / {e.TargetSite}", false));
            }
        }

        // This function is the opposite of previous one, and manages the events issued by the User on the HW Panel
        // sending the matching PMDG events

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Turns a hardware pin change into PMDG events. Some cases send an event immediately
            // and set a second, deferred event that is sent once after the switch.
            try
            {
                // A null pin is logged and dropped before the base handler is called.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(this.Type + ": null BoardPin received in ManageSimCardDigInputFS2020", false));
                    return;
                }

                // Default values to override
                PMDGEvents _event = PMDGEvents.NONE;
                // When a case leaves _event at NONE, no deferred event is sent.
                uint eventValue = 0;

                // Calling base Module function to manage shared comps
                base.ManageSimCardDigInputFS2020(oPin);

                // Traced for spoiler A with state false: ARM_OFF is sent with 1, then ARM_ON is
                // sent with 0 after the switch. With state true, only ARM_OFF with 0 is sent.
                switch (oPin.ConnectedCompID)
                {
                    // Managing ON/OFF Switches with Guards
                    case CompDen.FCTL_SPOILER_A:
                        // state false stands for the switch moving to ON, judged by the ON event
                        // deferred below.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_ANTISKID_ARM_OFF, 1u));
                            eventValue = 0u;
                            _event = PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_ANTISKID_ARM_ON;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_ANTISKID_ARM_OFF, 0u));
                            eventValue = 0u;
                        }
                        break;

                    case CompDen.FCTL_SPOILER_B:
                        // Uses the same two-step sequence as spoiler A, with the auto-arm events.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_AUTO_ARM_OFF, 1u));
                            eventValue = 0u;
                            _event = PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_AUTO_ARM_ON;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLIGHTCONTROLS_SPOIL_AUTO_ARM_OFF, 0u));
                            eventValue = 0u;
                        }
                        break;

                    case CompDen.FCTL_YAW_DAMPER:
                        // Toggle value follows the pin: a closed pin sends 0 and an open pin sends
                        // 1. This is the same inversion used by the IFly mapping.
                        _event = PMDGEvents.EVT_OH_FLIGHTCONTROLS_YAW_DAMPER_TOGGLE;
                        eventValue = (oPin.State) ? 0u : 1u;
                        break;
                    case CompDen.FCTL_ALT_FLAPS_SW:
                        // Traced: state false sends ALTERNATE_FLAPS_SW_OFF with 1 and then defers
                        // SW_ON with 1. State true sends only SW_OFF with 0.
                        if (!oPin.State)
                        {
                            eventValue = 1u;
                            _event = PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_SW_ON;
                        }
                        else
                        {
                            eventValue = 0u;
                        }
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_SW_OFF, eventValue));
                        break;
                    // Managing Guards/Triple Switches Launchers
                    case CompDen.FCTL_MAIN_FLT_CTL_A:
                        // The helper sends its own events, so _event stays NONE and nothing more
                        // is sent after the switch.
                        SendSCEvent_ToggleSW_WithGuard_3P(oPin, 1, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_A_AUTO, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_A);
                        break;

                    case CompDen.FCTL_MAIN_FLT_CTL_B:
                        SendSCEvent_ToggleSW_WithGuard_3P(oPin, 1, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_B, PMDGEvents.EVT_OH_FLIGHTCONTROLS_MAIN_B_AUTO);
                        break;

                    case CompDen.FCTL_ALT_FLAPS:
                        _event = PMDGEvents.EVT_OH_FLIGHTCONTROLS_ALTERNATE_FLAPS_CONTROL;
                        // The event value comes from the pin's three-position state, with 2 as the
                        // selector setting also used by the receive side.
                        eventValue = SetValSC_ToggleSW_3P(oPin, 2);
                        break;

                }

                // The deferred event is sent last, so for the spoilers and the alternate flaps
                // master switch the OFF event always goes out before the ON event.
                if(_event > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(_event, eventValue));


            }
            catch (Exception e)
            {
                // Exceptions, including those from the base handler, are logged and not rethrown.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {e.Message} / {e.TargetSite}", false));
            }
        }

        // This function manages the power of the module for the PMDG 737NG3
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Applying Power and Variables for the Module
            ApplyPmdgModulePower(
                miField,
                value,
                oListVars2,
                false,
                new PMDG_NG3_SimVar[] { PMDG_NG3_SimVar.ELEC_BusPowered_1, PMDG_NG3_SimVar.ELEC_BusPowered_3, PMDG_NG3_SimVar.ELEC_BusPowered_4 }                
            );
        }


        #endregion

    }
}
