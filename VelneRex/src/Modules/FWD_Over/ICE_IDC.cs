/*
 * Drives a window and probe heat panel of seven switches, one pushbutton and sixteen LEDs, linking
 * it to three simulator paths. Hardware input arrives as BoardPin events, and each path handles it
 * differently. The XP path sends begin, end or toggle commands through moXPConnector. The FS2020
 * path raises PmdgEvt events that carry a numeric value. The IFly path maps input through the
 * static MapIFlyInput to named IFlyPanelCommands, and only when Location is FWD_OVER. Simulator
 * state flows back through ReceiveDataFromXplaneServer, ReceivePmdgDataFromFS2020Server and
 * ApplyIFlyData, which light the LEDs and resynchronise switch positions on the components that
 * AddComps declares.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;

namespace VelneRex.Modules.FWD_Over
{
    public class ICE_IDC : SimMod_IDC
    {
        /// <summary>
        /// Returning true opts this module into the IFly members below: TranslateIFlyInput,
        /// ForgetIFlySelector and ReceiveIFlyData.
        /// </summary>
        public override bool SupportsIFly
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Returns true only for a switch pin DIG_29 or DIG_30 with a negative position. Every
        /// other pin, and those two pins at position 0 or above, gives false. DIG_29 and DIG_30 are
        /// the same pins that MapIFlyInput reads as a three-position selector for component 240.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.SWITCH && (pin.ConnectedPinDen == CompPinDen.DIG_29 || pin.ConnectedPinDen == CompPinDen.DIG_30))
                return position < 0;
            return false;
        }
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Unpacks the pin into plain values so the mapping can live in a static method, which
            // can be called with hand-built values and no module instance.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Only the forward overhead location produces commands. Any other location gets null for every
            // input.
            if (location != ModLoc.FWD_OVER)
                return null;
            // Each two-position switch sends a fixed command name with value 0 when state is true
            // and 1 when state is false. Component IDs are compared as raw integers, so these
            // numbers must match the IDs that arrive on the pins, not the CompDen names used
            // elsewhere in this class.
            if ((int)id == 450 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_LEFT_SIDE_WINDOW_HEAT_SET", state ? 0 : 1);
            if ((int)id == 451 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_LEFT_FWD_WINDOW_HEAT_SET", state ? 0 : 1);
            if ((int)id == 453 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_RIGHT_FWD_WINDOW_HEAT_SET", state ? 0 : 1);
            if ((int)id == 452 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_RIGHT_SIDE_WINDOW_HEAT_SET", state ? 0 : 1);
            if ((int)id == 454 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_PROBE_A_HEAT_SET", state ? 0 : 1);
            if ((int)id == 455 && type == CompType.SWITCH && pin == CompPinDen.DIG_5)
                return IFlyMapping.Command("ANTIICE_PROBE_B_HEAT_SET", state ? 0 : 1);
            // Only positions 0 to 2 map, and the value is reversed: 0 sends 2, 1 sends 1, 2 sends
            // 0. A negative position falls through to null here, which matches the case that
            // ForgetIFlySelector reports as true.
            if ((int)id == 240 && type == CompType.SWITCH && (pin == CompPinDen.DIG_29 || pin == CompPinDen.DIG_30) && position >= 0 && position <= 2)
                return IFlyMapping.MomentaryPosition("ANTIICE_WINDOW_HEAT_TEST_SET", 2 - position);
            // The pushbutton produces a command only when state is false. A true state falls
            // through to the final null, so the button sends one command per cycle rather than one
            // per edge.
            if ((int)id == 456 && type == CompType.PUSHBUTTON && pin == CompPinDen.DIG_5 && !state)
                return IFlyMapping.Command("ANTIICE_TAT_TEST", 0, false);
            return null;
        }
        public override void ReceiveIFlyData(IFlyData? data)
        {
            // SetExternalLight is passed as the callback, so ApplyIFlyData never touches hardware
            // itself and can be driven with any Action in its place.
            ApplyIFlyData(Location, data, SetExternalLight);
        }
        /// <summary>
        /// With a null snapshot all lamps go dark, and any location other than the forward overhead leaves the
        /// lamps untouched.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // The location check comes first, so for other locations the snapshot is never read
            // and no callback is made.
            if (location != ModLoc.FWD_OVER)
                return;
            // When the snapshot is null, GetValueOrDefault yields a default IFlyData and live is
            // false, so every light call below receives false. Each of the sixteen LEDs is still
            // called, which turns the whole panel off rather than leaving stale lamps lit.
            bool live = snapshot != null;
            var d = snapshot.GetValueOrDefault();
            light(CompDen.LED_1, live && IFlyMapping.Lamp(d.Window_OVERHEAT_1_Light_Status));
            light(CompDen.LED_2, live && IFlyMapping.Lamp(d.Window_OVERHEAT_2_Light_Status));
            // Indices 3 and 4 go to LED_4 and LED_3, and the ON indices 3 and 4 below go to LED_8
            // and LED_7. This crossing matches the other two paths, where LED_3 and LED_7 take the
            // right-side signals and LED_4 and LED_8 take the right-forward ones. Keep the paths
            // in step when reassigning any LED.
            light(CompDen.LED_4, live && IFlyMapping.Lamp(d.Window_OVERHEAT_3_Light_Status));
            light(CompDen.LED_3, live && IFlyMapping.Lamp(d.Window_OVERHEAT_4_Light_Status));
            light(CompDen.LED_5, live && IFlyMapping.Lamp(d.Window_Heat_ON_1_Light_Status));
            light(CompDen.LED_6, live && IFlyMapping.Lamp(d.Window_Heat_ON_2_Light_Status));
            light(CompDen.LED_8, live && IFlyMapping.Lamp(d.Window_Heat_ON_3_Light_Status));
            light(CompDen.LED_7, live && IFlyMapping.Lamp(d.Window_Heat_ON_4_Light_Status));
            light(CompDen.LED_9, live && IFlyMapping.Lamp(d.CAPT_PITOT_Light_Status));
            light(CompDen.LED_10, live && IFlyMapping.Lamp(d.L_ELEV_PITOT_Light_Status));
            light(CompDen.LED_11, live && IFlyMapping.Lamp(d.L_ALPHA_VANE_Light_Status));
            light(CompDen.LED_12, live && IFlyMapping.Lamp(d.TEMP_PROBE_Light_Status));
            light(CompDen.LED_13, live && IFlyMapping.Lamp(d.FO_PITOT_Light_Status));
            light(CompDen.LED_14, live && IFlyMapping.Lamp(d.R_ELEV_PITOT_Light_Status));
            light(CompDen.LED_15, live && IFlyMapping.Lamp(d.R_ALPHA_VANE_Light_Status));
            light(CompDen.LED_16, live && IFlyMapping.Lamp(d.AUX_PITOT_Light_Status));
        }

        /// <summary>
        /// The base constructor runs first. Denomination and Type are then overwritten, and Type is
        /// the value printed in every log message this class writes.
        /// </summary>
        public ICE_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Window and Probe Heat Panel";

            // Every exception and unhandled-field log in this class formats this.Type, so the
            // panel's log lines are identified by this value.
            Type = SimModType.FWD_Overhead_ICE_Panel;
        }

        /// <summary>
        /// Declares one black pushbutton, seven three-position switches and sixteen 15 mm round
        /// LEDs. LEDs 1 to 4 and 9 to 16 are red, and 5 to 8 are blue. SW_25 uses a different
        /// switch type from SW_19 to SW_24. Every CompDen used in the input and output handlers
        /// below must be declared here.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.PBT_8, CompType.PUSHBUTTON, PushbuttonType.PUSHBUTTON_BLACK);
            AddComp(CompDen.SW_19, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_20, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_22, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_21, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_23, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_24, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_ON_CAPPED_DN);
            AddComp(CompDen.SW_25, CompType.SWITCH, SwitchType.SWITCH_3POS_ON_OFF_CAPPED_UP);
            AddComp(CompDen.LED_1, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_2, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_3, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_4, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_5, CompType.LIGHT, LedType.LED_ROUND_15_MM_BLUE);
            AddComp(CompDen.LED_6, CompType.LIGHT, LedType.LED_ROUND_15_MM_BLUE);
            AddComp(CompDen.LED_7, CompType.LIGHT, LedType.LED_ROUND_15_MM_BLUE);
            AddComp(CompDen.LED_8, CompType.LIGHT, LedType.LED_ROUND_15_MM_BLUE);
            AddComp(CompDen.LED_9, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_10, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_11, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_12, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_13, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_14, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_15, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
            AddComp(CompDen.LED_16, CompType.LIGHT, LedType.LED_ROUND_15_MM_RED);
        }

        /// <summary>
        /// Registers eighteen datarefs, all with the same second argument of 25: twelve
        /// annunciators and six switch positions. The base registration runs after them. Any
        /// dataref handled in ReceiveDataFromXplaneServer needs an entry here.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_l_side, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_r_side, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_l_fwd, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_r_fwd, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_capt_pitot_off, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_fo_pitot_off, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_lf, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_ls, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_rf, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_rs, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_capt_aoa_off, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_fo_aoa_off, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_l_side_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_r_side_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_l_fwd_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_r_fwd_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_capt_probes_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_fo_probes_pos, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Handles incoming values only while Enabled is true; when disabled, the value is dropped,
        /// including for the base class. Annunciator datarefs drive an LED with the raw float.
        /// Position datarefs go to SyncroHW_Switch2P_WithXplane together with the same toggle
        /// command that ManageSimCardDigInputXP sends for that switch. Exceptions are logged and
        /// swallowed.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_l_side:
                            // The right-hand mappings cross in the same way as ApplyIFlyData:
                            // right side goes to LED_7 and LED_3, and right forward goes to LED_8
                            // and LED_4.
                            SendDigOut(CompDen.LED_5, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_r_side:
                            SendDigOut(CompDen.LED_7, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_l_fwd:
                            SendDigOut(CompDen.LED_6, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_r_fwd:
                            SendDigOut(CompDen.LED_8, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_lf:
                            SendDigOut(CompDen.LED_2, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_ls:
                            SendDigOut(CompDen.LED_1, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_rf:
                            SendDigOut(CompDen.LED_4, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_window_heat_ovht_rs:
                            SendDigOut(CompDen.LED_3, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_capt_pitot_off:
                            SendDigOut(CompDen.LED_9, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_capt_aoa_off:
                            SendDigOut(CompDen.LED_11, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_fo_pitot_off:
                            SendDigOut(CompDen.LED_13, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_annunciator_fo_aoa_off:
                            SendDigOut(CompDen.LED_15, CompType.LED, value);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_l_side_pos:
                            // The switch-to-dataref pairs must match the pin handling in
                            // ManageSimCardDigInputXP, because both use the same command for each
                            // switch: SW_19 left side, SW_20 left forward, SW_21 right side, SW_22
                            // right forward, SW_23 and SW_24 the probes.
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_19, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_l_side);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_r_side_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_21, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_r_side);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_l_fwd_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_20, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_l_fwd);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_ice_window_heat_r_fwd_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_22, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_r_fwd);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_capt_probes_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_23, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_capt_probes_pos);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_fo_probes_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.SW_24, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_fo_probes_pos);
                            break;
                    }

                    // Runs after the switch for every dataref, matched or not, so the base class
                    // sees each value as long as the module is enabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this,
                                new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}"
                                                                    , this.Type
                                                                    , ex.Message
                                                                    , ex.TargetSite)));
            }
        }

        /// <summary>
        /// Acts only when a connector exists, the module is enabled and LocalEP() is non-null;
        /// otherwise the input is dropped without logging. Exceptions are logged, not rethrown.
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
                            case CompDen.PBT_8:
                                // A false state begins the probe heat test command and a true
                                // state ends it, so the command stays active for as long as the
                                // pin reads false.
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTest);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTest);
                                }
                                break;
                            case CompDen.SW_19:
                                // Two-position switches send one toggle command per input event,
                                // whatever oPin.State is. The switch position is not checked here;
                                // it is reconciled from the position datarefs in
                                // ReceiveDataFromXplaneServer.
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_l_side);
                                break;
                            case CompDen.SW_20:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_l_fwd);
                                break;
                            case CompDen.SW_25: //CPT WINDOW HEAT TEST
                                // Each of SW_25's two pins holds its own begin/end command: DIG_29
                                // drives the left-side test and DIG_30 the right-side test. Any
                                // other pin on SW_25 is ignored.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.DIG_29:
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.BeginCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTestLeftSide);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTestLeftSide);
                                        }
                                        break;
                                    case CompPinDen.DIG_30:
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.BeginCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTestRightSide);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPGartevoConnector.XPlaneJSBSim.ProbeHeatTestRightSide);
                                        }
                                        break;
                                }
                                break;
                            case CompDen.SW_21:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_r_side);
                                break;
                            case CompDen.SW_22:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_window_heat_r_fwd);
                                break;
                            case CompDen.SW_23:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_capt_probes_pos);
                                break;
                            case CompDen.SW_24:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_fo_probes_pos);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this,
                                new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}"
                                                                    , this.Type
                                                                    , ex.Message
                                                                    , ex.TargetSite)));
            }
        }

        /// <summary>
        /// Forwards to the base implementation. The catch rethrows with throw, so any exception
        /// reaches the caller with its original stack.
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

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// blnVal becomes true only when sVal is exactly "1". Any other string, including "0", an
        /// empty string or null, leaves it false, so LEDs below light only for "1". The base class
        /// is called first with the field and string. Fields not listed fall to the default case
        /// and are logged as not managed. Exceptions are logged and swallowed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool blnVal = false;
                if (sVal == "0")
                {
                    blnVal = false;
                }
                else if (sVal == "1")
                {
                    blnVal = true;
                }

                // AllPmdgData is not forwarded; the base call receives only the field and the
                // string value.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.EICAS_WINDOW_HEAT_INOP_L_FWD:
                        // Each INOP field resynchronises one switch through the same event that
                        // ManageSimCardDigInputFS2020 sends for that switch. Keep both tables
                        // paired when changing either, or a switch would be checked against a
                        // different event from the one it sends.
                        SyncroSC_ToggleSW_2P(CompDen.SW_19, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_LEFT_0, false);
                        break;
                    case PMDG_NG3_SimVar.EICAS_WINDOW_HEAT_INOP_L_SIDE:
                        SyncroSC_ToggleSW_2P(CompDen.SW_20, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_LEFT_SIDE_0, false);
                        break;
                    case PMDG_NG3_SimVar.EICAS_WINDOW_HEAT_INOP_R_SIDE:
                        SyncroSC_ToggleSW_2P(CompDen.SW_22, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_RIGHT_FWD_0, false);
                        break;
                    case PMDG_NG3_SimVar.EICAS_WINDOW_HEAT_INOP_R_FWD:
                        SyncroSC_ToggleSW_2P(CompDen.SW_21, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_RIGHT_SIDE_0, false);
                        break;
                    case PMDG_NG3_SimVar.EICAS_PROBE_HEAT_INOP_LEFT:
                        SyncroSC_ToggleSW_2P(CompDen.SW_23, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_LEFT_PROBE_HEAT, false);
                        break;
                    case PMDG_NG3_SimVar.EICAS_PROBE_HEAT_INOP_RIGHT:
                        SyncroSC_ToggleSW_2P(CompDen.SW_24, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_RIGHT_PROBE_HEAT, false);
                        break;
                    case PMDG_NG3_SimVar.LeftProbeHeat_AutoPosition:
                        // The raw sVal goes to the three-position sync together with the constant
                        // 2. ManageSimCardDigInputFS2020 passes the same 2 to SetValSC_ToggleSW_3P
                        // for SW_25, so the two must be changed together.
                        SyncroSC_ToggleSW_3P(CompDen.SW_25, sVal, PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_TEST, 2, false);
                        break;
                    case PMDG_NG3_SimVar.window_heat_overheat_ls:
                        // The LED assignments match the other paths: LED_1 to LED_4 are overheat
                        // lamps, LED_5 to LED_8 are window heat on lamps, and LED_9 to LED_16 are
                        // pitot, alpha vane and temperature probe lamps.
                        SendDigOut(CompDen.LED_1, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_overheat_lf:
                        SendDigOut(CompDen.LED_2, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_overheat_rs:
                        SendDigOut(CompDen.LED_3, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_overheat_rf:
                        SendDigOut(CompDen.LED_4, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_on_ls:
                        SendDigOut(CompDen.LED_5, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_on_lf:
                        SendDigOut(CompDen.LED_6, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_on_rf:
                        SendDigOut(CompDen.LED_8, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.window_heat_on_rs:
                        SendDigOut(CompDen.LED_7, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_captain:
                        SendDigOut(CompDen.LED_9, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_left_elevator:
                        SendDigOut(CompDen.LED_10, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_lalpha:
                        SendDigOut(CompDen.LED_11, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_oat:
                        SendDigOut(CompDen.LED_12, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_fo:
                        SendDigOut(CompDen.LED_13, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_right_elevator:
                        SendDigOut(CompDen.LED_14, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_ralpha:
                        SendDigOut(CompDen.LED_15, CompType.LED, blnVal);
                        break;
                    case PMDG_NG3_SimVar.pitot_off_aft:
                        SendDigOut(CompDen.LED_16, CompType.LED, blnVal);
                        break;
                    // Every field not matched above is logged on each update. Adding a field to
                    // the switch is enough to stop it being reported as not managed.
                    default:
                        OnLogMessage(this,
                            new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed")
                        );
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this,
                                new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}"
                                                                    , this.Type
                                                                    , ex.Message
                                                                    , ex.TargetSite)));
            }
        }

        /// <summary>
        /// Turns a pin change into a single PmdgEvt event. A null pin is logged, and the method
        /// returns before the base handler runs. Otherwise the base handler runs first, then the
        /// switch picks an event and a value. Exceptions are logged and swallowed.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", this.Type)));
                    return;
                }

                PMDGEvents eEvt = PMDGEvents.NONE;
                uint nInternalValue = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.PBT_8:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_TAT_TEST;
                            // The pushbutton sends one of two fixed constants, chosen by state:
                            // 0x20000000 when the pin reads false and 0x00020000 when it reads
                            // true.
                            nInternalValue = (uint)(oPin.State == false ? 0x20000000 : 0x00020000);
                            break;
                        }
                    case CompDen.SW_19:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_LEFT_0;
                            // A false pin state sends 1 and a true state sends 0. This is the
                            // reverse of the boolean, and the same rule is used for all six
                            // two-position switches.
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_20:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_LEFT_SIDE_0;
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_22:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_RIGHT_FWD_0;
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_21:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_RIGHT_SIDE_0;
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_23:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_LEFT_PROBE_HEAT;
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_24:
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_RIGHT_PROBE_HEAT;
                            if (oPin.State == false)
                            {
                                nInternalValue = 1;
                            }
                            else
                            {
                                nInternalValue = 0;
                            }

                            break;
                        }
                    case CompDen.SW_25: //CPT WINDOW HEAT TEST
                        {
                            eEvt = PMDGEvents.EVT_OH_WINDOW_HEAT_LS_WINDOW_HEAT_TEST;
                            // The three-position value comes from SetValSC_ToggleSW_3P using the
                            // same constant 2 that ReceivePmdgDataFromFS2020Server passes when
                            // syncing SW_25.
                            nInternalValue = SetValSC_ToggleSW_3P(oPin, 2);
                            break;
                        }
                }

                // An event is raised only when eEvt's numeric value is non-zero. A component
                // outside the switch leaves eEvt at PMDGEvents.NONE and nInternalValue at 0.
                if ((uint)(eEvt) > 0)
                {
                    OnPmdgEvt(this,
                                    new PmdgEvtArgs(eEvt
                                                        , nInternalValue));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this,
                               new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}"
                                                                   , this.Type
                                                                   , ex.Message
                                                                   , ex.TargetSite)));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Power handling is delegated to ApplyPmdgModulePower, with the two AC bus fields as
            // the list of relevant variables. Which of them must be powered is decided there.
            ApplyPmdgModulePower(miField, value, oListVars2, false, new PMDG_NG3_SimVar[] { PMDG_NG3_SimVar.ELEC_BusPowered_AC1, PMDG_NG3_SimVar.ELEC_BusPowered_AC2 });
        }
    }
}
