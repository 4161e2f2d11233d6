/*
 * Links a hardware panel of light switches, APU and engine-start switches and two engine-start
 * knobs to X-Plane and to FS2020. For X-Plane, SubscribeXP requests datarefs.
 * ReceiveDataFromXplaneServer matches each update by its path and moves the matching hardware
 * component to the sim's position. ManageSimCardDigInputXP works the other way, turning pin
 * changes into X-Plane commands. ReceivePmdgDataFromFS2020Server and ManageSimCardDigInputFS2020
 * do the same two jobs for FS2020, using sim variables and numbered events. The two sides meet
 * through shared fields: knob positions written by the X-Plane receive path and read by the pin
 * path, and start-state flags that pulse a digital output registered under the engine-start
 * switch's name.
 */
using System;
using System.Collections.Generic;
using VelneRex.Events;
using VelneRex.Modules.BOARDS;
using VelneRex.Modules.SIMCONNECT;
using IOCards;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// The base handler is reached at different points in each method: last in the X-Plane receive
    /// path (and only while Enabled), first in both FS2020 paths, and not at all in
    /// ManageSimCardDigInputXP.
    /// </summary>
    public class BP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last starter knob position reported by X-Plane. It is passed by ref to SendXP_RotPos3
        /// when the matching knob pin changes, so the pin path receives the sim's last value and
        /// the helper may update it in place.
        /// </summary>
        private float eng1_RotPrevPos;
        private float eng2_RotPrevPos;
        /// <summary>
        /// One-shot latch shared by both engines. It is set while the starter dataref reads exactly
        /// 1 and cleared by whichever starter position dataref next reads 1; only the pos2 datarefs
        /// pulse the output when they clear it.
        /// </summary>
        private bool EngHasStarted;
        private float eng1_StartingValve;
        private float eng2_StartingValve;
        /// <summary>
        /// True when the last FS2020 start position received for this engine was 0. It decides
        /// whether the next position drives the digital output or the knob sync.
        /// </summary>
        private bool eng1_IsBeingStarted;
        private bool eng2_IsBeingStarted;

        /// <summary>
        /// The X-Plane connector defaults to null; while it stays null, ManageSimCardDigInputXP
        /// ignores every pin, though the FS2020 paths still work.
        /// </summary>
        public BP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Exterior Lights Control Panel";
            Type = SimModType.BP_IDC;
            EngHasStarted = false;
            eng1_IsBeingStarted = false;
            eng2_IsBeingStarted = false;
        }

        /// <summary>
        /// The component names registered here are the keys that the four handlers below switch on,
        /// so a new component needs a case there for this class to act on it.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.BP_IDC_Switch_Sw_Left_LandingLight_Retract, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_Right_LandingLight_Retract, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_Left_LandingLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_Right_LandingLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_Left_RunwayLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_Right_RunwayLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_TaxiLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_LogoLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_BeaconLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_WingLight, CompType.SWITCH, SwitchType.MOM_2P);
            AddComp(CompDen.BP_IDC_Switch_Sw_WheelLight, CompType.SWITCH, SwitchType.MOM_2P);
            // The APU and engine-start switches use three-position types, which are read later
            // through SyncroHW_Switch3P_WithXplane, SendXP_SW3P_Pos and SetValSC_ToggleSW_3P
            // rather than through a single set-or-cleared test.
            AddComp(CompDen.BP_IDC_Switch_Sw_ApuStart, CompType.SWITCH, SwitchType.REV_3P_M_SCREW);
            AddComp(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.SWITCH, SwitchType.REV_3P_M);
            AddComp(CompDen.BP_IDC_Switch_Sw_PositionLight, CompType.SWITCH, SwitchType.REV_3P_M);

            AddComp(CompDen.BP_IDC_Rotary_Rot_Left_StartEngine, CompType.ROTARY, RotaryType.STD_3POS);
            AddComp(CompDen.BP_IDC_Rotary_Rot_Right_StartEngine, CompType.ROTARY, RotaryType.STD_3POS);

            // This reuses the engine-start switch's name with a DIG_OUT type. SendShortCmd and
            // SendSolenoidDigOut address this output by that name paired with CompType.DIG_OUT,
            // not the switch.
            AddComp(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.DIG_OUT, ReleType.SINGLE_POS);
        }

        /// <summary>
        /// Updates for these datarefs arrive in ReceiveDataFromXplaneServer, which matches them by
        /// literal path text, so a subscription and its case string must agree exactly; the base
        /// class subscriptions are added after these.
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
        /// Event fired when data is received from XP Server
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Float updates are handled only while the module is Enabled. Each known path syncs one
        /// hardware component or updates the start latch, and then the base handler sees the same
        /// update.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Returning here also skips the base handler, so a disabled module passes no float
                // updates on at all.
                if (!Enabled)
                {
                    return;
                }

                switch (dataref)
                {
                    case "laminar/B738/switch/land_lights_ret_left_pos":
                        // Three-position sync takes the up command before the down command. The
                        // left retract pin handler below also pairs a set pin with up.
                        SyncroHW_Switch3P_WithXplane(CompDen.BP_IDC_Switch_Sw_Left_LandingLight_Retract, value, ZiboCommands.B738_switch_land_lights_ret_left_up, ZiboCommands.B738_switch_land_lights_ret_left_dn, false, 2, -1f, null);
                        break;

                    case "laminar/B738/switch/land_lights_ret_right_pos":
                        SyncroHW_Switch3P_WithXplane(CompDen.BP_IDC_Switch_Sw_Right_LandingLight_Retract, value, ZiboCommands.B738_switch_land_lights_ret_right_up, ZiboCommands.B738_switch_land_lights_ret_right_dn, false, 2, -1f, null);
                        break;

                    case "laminar/B738/toggle_switch/rwy_light_left":
                        // Two-position sync takes the sim value followed by the command for the
                        // set position and the command for the cleared position.
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_Left_RunwayLight, value, ZiboCommands.B738_switch_rwy_lights_left_on, ZiboCommands.B738_switch_rwy_lights_left_off, true, true);
                        break;

                    case "laminar/B738/toggle_switch/rwy_light_right":
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_Right_RunwayLight, value, ZiboCommands.B738_switch_rwy_lights_right_on, ZiboCommands.B738_switch_rwy_lights_right_off, true, true);
                        break;

                    case "laminar/B738/toggle_switch/taxi_light_brightness_pos":
                        // The taxi switch places the brightness down command in the first slot and
                        // up in the second. The pin handler below matches this, sending down for a
                        // set pin.
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_TaxiLight, value, ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_dn, ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_up, true, true);
                        break;

                    case "laminar/B738/spring_toggle_switch/APU_start_pos":
                        SyncroHW_Switch3P_WithXplane(CompDen.BP_IDC_Switch_Sw_ApuStart, value, ZiboCommands.B738_spring_toggle_switch_APU_start_pos_up, ZiboCommands.B738_spring_toggle_switch_APU_start_pos_dn, false, 2, -1f, null);
                        break;

                    case "laminar/B738/engine/starter":
                        // Exact float comparison: only a value of exactly 1 arms the latch, and
                        // any other value disarms it, even one already armed.
                        EngHasStarted = (value == 1);
                        break;

                    case "laminar/B738/engine/starter1_pos2":
                        // Trace: starter reads 1, so the latch is armed. Then starter1_pos2 reads
                        // 1, so the latch is cleared and one pulse goes to the engine-start
                        // output. A later 1 here sends nothing until starter reads 1 again.
                        if ((value == 1) && EngHasStarted)
                        {
                            // The latch is cleared before the pulse, so repeated updates of 1
                            // cannot pulse the output twice for one arming.
                            EngHasStarted = false;
                            SendShortCmd(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.DIG_OUT);
                        }
                        break;

                    case "laminar/B738/engine/starter1_pos":
                        // The position is stored before the sync call, so the knob pin handler
                        // sees the sim's value even if the sync call throws.
                        eng1_RotPrevPos = value;
                        SyncroHW_Rotary_WithXplane(CompDen.BP_IDC_Rotary_Rot_Left_StartEngine, value, ZiboCommands.B738_knob_eng1_start_right, ZiboCommands.B738_knob_eng1_start_left, true);
                        // Reading 1 here also clears the latch but sends no pulse. If this update
                        // arrives before starter1_pos2 reads 1, no pulse is sent for that arming.
                        if ((value == 1) && EngHasStarted)
                        {
                            EngHasStarted = false;
                        }
                        break;

                    case "laminar/B738/toggle_switch/eng_start_source":
                        // The engine-start source switch uses 1 in the slot where the retract and
                        // APU switches use 2.
                        SyncroHW_Switch3P_WithXplane(CompDen.BP_IDC_Switch_Sw_EngStart, value, ZiboCommands.B738_toggle_switch_eng_start_source_right, ZiboCommands.B738_toggle_switch_eng_start_source_left, false, 1, -1f, null);
                        break;

                    case "laminar/B738/engine/starter2_pos2":
                        // Same as the engine 1 case, using the same single latch, so whichever
                        // engine's starter position reports 1 first consumes the arming.
                        if ((value == 1) && EngHasStarted)
                        {
                            EngHasStarted = false;
                            SendShortCmd(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.DIG_OUT);
                        }
                        break;

                    case "laminar/B738/engine/starter2_pos":
                        // Same as the engine 1 knob: the position is stored before syncing the
                        // right knob, and a value of 1 clears the shared latch without pulsing.
                        eng2_RotPrevPos = value;
                        SyncroHW_Rotary_WithXplane(CompDen.BP_IDC_Rotary_Rot_Right_StartEngine, value, ZiboCommands.B738_knob_eng2_start_right, ZiboCommands.B738_knob_eng2_start_left, true);
                        if ((value == 1) && EngHasStarted)
                        {
                            EngHasStarted = false;
                        }
                        break;

                    case "laminar/B738/toggle_switch/logo_light":
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_LogoLight, value, ZiboCommands.B738_switch_logo_light_on, ZiboCommands.B738_switch_logo_light_off, true, true);
                        break;

                    case "laminar/B738/toggle_switch/position_light_pos":
                        SyncroHW_Switch3P_WithXplane(CompDen.BP_IDC_Switch_Sw_PositionLight, value, ZiboCommands.B738_toggle_switch_position_light_up, ZiboCommands.B738_toggle_switch_position_light_down, false, 1, -1f, null);
                        break;

                    case "sim/cockpit/electrical/beacon_lights_on":
                        // The beacon has only one toggle command, so this sync uses the overload
                        // that takes a single command.
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_BeaconLight, value, ZiboCommands.sim_lights_beacon_lights_toggle, true);
                        break;

                    case "laminar/B738/toggle_switch/wing_light":
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_WingLight, value, ZiboCommands.B738_switch_wing_light_on, ZiboCommands.B738_switch_wing_light_off, true, true);
                        break;

                    case "laminar/B738/toggle_switch/wheel_light":

                        // The wheel light places the off command in the first slot and on in the
                        // second. The pin handler below matches this, sending off for a set pin.
                        SyncroHW_Switch2P_WithXplane(CompDen.BP_IDC_Switch_Sw_WheelLight, value, ZiboCommands.B738_switch_wheel_light_off, ZiboCommands.B738_switch_wheel_light_on, true, true);
                        break;

                    default:
                        break;
                }

                // Runs after every case, including unknown paths, so the base class sees each
                // float update that reaches this point.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // The exception is logged with the module type and method name and not rethrown,
                // so a throw inside a case also skips the base handler for that update.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1}: {2} / {3}", Type, "ReceiveDataFromXplaneServer", ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Event fired when data is received from SimCard/Arduino Board. 
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Pins are ignored unless a connector exists, the module is Enabled and the
                // connector reports a local endpoint.
                if ((moXPConnector != null) && (Enabled))
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Each case turns one hardware component's pin change into X-Plane
                        // commands; components without a case here are ignored.
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.BP_IDC_Switch_Sw_Left_LandingLight_Retract:
                                if (oPin.State)
                                {
                                    // Each retract command is sent twice, one after the other,
                                    // with no check of the sim state between them.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_up);
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_up);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_dn);
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_left_dn);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_Right_LandingLight_Retract:
                                if (oPin.State)
                                {
                                    // Unlike the left retract switch, a set pin here sends down
                                    // and a cleared pin sends up.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_dn);
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_dn);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_up);
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_land_lights_ret_right_up);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_Left_RunwayLight:
                                if (oPin.State)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_left_on);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_left_off);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_Right_RunwayLight:
                                if (oPin.State)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_right_on);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_rwy_lights_right_off);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_TaxiLight:
                                if (oPin.State)
                                {
                                    // A set pin sends brightness down, the same pairing the
                                    // X-Plane sync above uses.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_dn);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_taxi_light_brightness_pos_up);
                                }

                                break;

                            case CompDen.BP_IDC_Switch_Sw_LogoLight:
                                if (oPin.State)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_logo_light_on);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_logo_light_off);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_BeaconLight:
                                // Both the set edge and the cleared edge send the same toggle
                                // command; the pin state is not read.
                                moXPConnector?.SendCommand(ZiboCommands.sim_lights_beacon_lights_toggle);
                                break;

                            case CompDen.BP_IDC_Switch_Sw_WingLight:
                                if (oPin.State)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_wing_light_on);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_wing_light_off);
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_WheelLight:
                                if (oPin.State)
                                {
                                    // A set pin sends off and a cleared pin sends on, the same
                                    // pairing as the sync above.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_wheel_light_off);
                                }
                                else
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_switch_wheel_light_on);
                                }

                                break;

                            case CompDen.BP_IDC_Switch_Sw_PositionLight:

                                // Three-position switches pass the whole pin to SendXP_SW3P_Pos,
                                // which selects between the two commands; here down is given
                                // first.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_position_light_down, ZiboCommands.B738_toggle_switch_position_light_up);
                                break;

                            case CompDen.BP_IDC_Switch_Sw_ApuStart:
                                moXPConnector.GetDataRefVal("laminar/B738/spring_toggle_switch/APU_start_pos");

                                // The APU switch is split by which of its pins changed. Pin
                                // denominations other than the two listed send nothing.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.BP_IDC_INT_Sw_Switch1_PosDig:
                                        if (oPin.State)
                                        {
                                            // The positive pin sends up when set and down when
                                            // cleared.
                                            moXPConnector?.SendCommand(ZiboCommands.B738_spring_toggle_switch_APU_start_pos_up);
                                        }
                                        else
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_spring_toggle_switch_APU_start_pos_dn);
                                        }
                                        break;

                                    case CompPinDen.BP_IDC_INT_Sw_Switch1_NegDig:
                                        if (oPin.State)
                                        {
                                            // The negative pin opens a held command while it is
                                            // set and ends it when cleared, so the sim sees a
                                            // press lasting as long as the pin stays set.
                                            moXPConnector?.BeginCommand(62f);
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(62f);
                                        }
                                        break;
                                }
                                break;

                            case CompDen.BP_IDC_Switch_Sw_EngStart:
                                // The engine-start source passes left before right, the reverse of
                                // the order in the X-Plane sync above.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_eng_start_source_left, ZiboCommands.B738_toggle_switch_eng_start_source_right);
                                break;

                            case CompDen.BP_IDC_Rotary_Rot_Left_StartEngine:
                                // The knob's last sim position is passed by ref, so SendXP_RotPos3
                                // works from the value stored by the receive path and may change
                                // it.
                                SendXP_RotPos3(oPin, ref eng1_RotPrevPos, ZiboCommands.B738_knob_eng1_start_right, ZiboCommands.B738_knob_eng1_start_left);
                                break;

                            case CompDen.BP_IDC_Rotary_Rot_Right_StartEngine:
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
                // Errors are logged and not rethrown, so one bad pin event does not stop later
                // ones.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1}: {2} / {3}", Type, "ManageSimCardDigInputXP", ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Unsubscribes all X-Plane DataRefs
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Event fired when data is received from a DLL connector
        /// </summary>
        /// <param name="iField">Variable of type SimVar that describes the variable received</param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only iField and sVal are passed on, so the base handler receives its default for
            // AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_LEFT_LANDING_RET_POS:
                    // The last argument matches the non-zero event value sent for a cleared pin in
                    // ManageSimCardDigInputFS2020: 2 for the four landing light switches and 1 for
                    // the other two-position switches.
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Left_LandingLight_Retract, PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_LANDING_RET, false, 2);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_RIGHT_LANDING_RET_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Right_LandingLight_Retract, PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_LANDING_RET, false, 2);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_LEFT_LANDING_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Left_LandingLight, PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_LANDING, false, 2);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_RIGHT_LANDING_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Right_LandingLight, PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_LANDING, false, 2);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_NOSE_TURNOFF_POS:
                    // The nose turnoff variable drives the right runway switch, the same pairing
                    // the pin handler uses for the right turnoff event.
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Right_RunwayLight, PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_TURNOFF, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_LEFT_TURNOFF_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_Left_RunwayLight, PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_TURNOFF, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_NOSE_TAXI_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_TaxiLight, PMDGEvents.EVT_OH_EXTLIGHTS_NOSE_TAXI, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_STROBE_POS:
                    // The strobe variable drives the beacon switch, matching the strobe event that
                    // the beacon pin raises below.
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_BeaconLight, PMDGEvents.EVT_OH_EXTLIGHTS_STROBE, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_WING_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_WingLight, PMDGEvents.EVT_OH_EXTLIGHTS_WING, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_WHEEL_WELL_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_WheelLight, PMDGEvents.EVT_OH_EXTLIGHTS_WHEEL_WELL, false, 1);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_LOGO_POS:
                    SyncroSC_ToggleSW_2P(CompDen.BP_IDC_Switch_Sw_LogoLight, PMDGEvents.EVT_OH_EXTLIGHTS_LOGO, false, 1);
                    break;

                case PMDG_NG3_SimVar.FORWARD_OVERHEAD_APU_SELECTOR_POSITION:
                    // Three-position sync takes the raw string value; the 2, 2 and 1 here match
                    // the arguments given to SetValSC_ToggleSW_3P for the same switches below.
                    SyncroSC_ToggleSW_3P(CompDen.BP_IDC_Switch_Sw_ApuStart, sVal, PMDGEvents.EVT_OH_APU_SELECTOR, 2, false);
                    break;
                case PMDG_NG3_SimVar.FORWARD_OVERHEAD_ENGINE_CRANK_POSITION:
                    SyncroSC_ToggleSW_3P(CompDen.BP_IDC_Switch_Sw_EngStart, sVal, PMDGEvents.EVT_OH_ENGINE_CRANK, 2, false);
                    break;
                case PMDG_NG3_SimVar.EXT_LIGHTS_LTS_POSITION_SWITCH:
                    SyncroSC_ToggleSW_3P(CompDen.BP_IDC_Switch_Sw_PositionLight, sVal, PMDGEvents.EVT_OH_EXTLIGHTS_POSITION_SWITCH, 1, false);
                    break;
                case PMDG_NG3_SimVar.START_ENGINE_1_POSITION:
                    // The flag tested here comes from the previous update, because it is only
                    // rewritten after the branch. Trace: "0" syncs the knob and sets the flag; a
                    // following "1" drives the output with 1 instead of syncing the knob and
                    // clears the flag; another "1" syncs the knob again.
                    if (eng1_IsBeingStarted)
                    {
                        // Both engines drive the same engine-start output, so a start on either
                        // engine reaches the one output.
                        SendSolenoidDigOut(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.DIG_OUT, Convert.ToInt32(sVal), true);
                    }
                    else
                    {
                        SyncroSC_RotPos(CompDen.BP_IDC_Rotary_Rot_Left_StartEngine, sVal, PMDGEvents.EVT_OH_ENGINE_START_LEFT_ROT, false, false);
                    }
                    // sVal must parse as an integer: Convert.ToInt32 throws on other text, and
                    // this method has no handler of its own. A null string converts to 0.
                    if (Convert.ToInt32(sVal) == 0)
                    {
                        eng1_IsBeingStarted = true;
                    }
                    else
                    {
                        eng1_IsBeingStarted = false;
                    }

                    break;
                case PMDG_NG3_SimVar.START_ENGINE_2_POSITION:
                    // Same two-step handling as engine 1, using its own flag but the same shared
                    // output.
                    if (eng2_IsBeingStarted)
                    {
                        SendSolenoidDigOut(CompDen.BP_IDC_Switch_Sw_EngStart, CompType.DIG_OUT, Convert.ToInt32(sVal), true);
                    }
                    else
                    {
                        SyncroSC_RotPos(CompDen.BP_IDC_Rotary_Rot_Right_StartEngine, sVal, PMDGEvents.EVT_OH_ENGINE_START_RIGHT_ROT, false, false);
                    }

                    if (Convert.ToInt32(sVal) == 0)
                    {
                        eng2_IsBeingStarted = true;
                    }
                    else
                    {
                        eng2_IsBeingStarted = false;
                    }
                    break;

                default:
                    // Unknown variables are logged rather than ignored, so every unlisted variable
                    // sent to this module writes a log entry.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Event fired when data is received from SimCard/Arduino Board. 
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // 0 marks no event: a case that does not set iEvt leaves it at 0, and the test at the
            // end then skips raising an event.
            PMDGEvents iEvt = 0;
            UInt32 uEvtData = 0;

            // The base handler runs first and sees every pin, including pins this method ignores.
            base.ManageSimCardDigInputFS2020(oPin);

            // Each case picks one event and its value; for the two-position switches a cleared pin
            // gives the non-zero value and a set pin gives 0.
            switch ((CompDen)oPin.ConnectedCompID)
            {
                case CompDen.BP_IDC_Switch_Sw_Left_LandingLight_Retract:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_LANDING_RET;
                    // Landing light switches send 2 when the pin is cleared and 0 when set,
                    // matching the 2 used when syncing them above.
                    if (!oPin.State)
                    {
                        uEvtData = 2;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_Right_LandingLight_Retract:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_LANDING_RET;
                    if (!oPin.State)
                    {
                        uEvtData = 2;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_Left_LandingLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_LANDING;
                    if (!oPin.State)
                    {
                        uEvtData = 2;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_Right_LandingLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_LANDING;
                    if (!oPin.State)
                    {
                        uEvtData = 2;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_Right_RunwayLight:
                    // The runway, taxi, beacon, wing, wheel and logo switches send 1 when the pin
                    // is cleared and 0 when set.
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_RIGHT_TURNOFF;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_Left_RunwayLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_LEFT_TURNOFF;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_TaxiLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_NOSE_TAXI;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_BeaconLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_STROBE;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_WingLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_WING;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_WheelLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_WHEEL_WELL;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_LogoLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_LOGO;
                    if (!oPin.State)
                    {
                        uEvtData = 1;
                    }
                    else
                    {
                        uEvtData = 0;
                    }
                    break;

                case CompDen.BP_IDC_Switch_Sw_ApuStart:
                    iEvt = PMDGEvents.EVT_OH_APU_SELECTOR;
                    // The three-position value comes from the pin through SetValSC_ToggleSW_3P; 2
                    // is used for the APU and engine-crank switches and 1 for the position switch.
                    uEvtData = SetValSC_ToggleSW_3P(oPin, 2);
                    break;

                case CompDen.BP_IDC_Switch_Sw_EngStart:
                    iEvt = PMDGEvents.EVT_OH_ENGINE_CRANK;
                    uEvtData = SetValSC_ToggleSW_3P(oPin, 2);
                    break;

                case CompDen.BP_IDC_Switch_Sw_PositionLight:
                    iEvt = PMDGEvents.EVT_OH_EXTLIGHTS_POSITION_SWITCH;
                    uEvtData = SetValSC_ToggleSW_3P(oPin, 1);
                    break;

                case CompDen.BP_IDC_Rotary_Rot_Left_StartEngine:
                    // Only the pin being cleared sends an event. Knob pins are numbered from 1.
                    // For example, pin 3 gives event value 2.
                    if (!oPin.State)
                    {
                        iEvt = PMDGEvents.EVT_OH_ENGINE_START_LEFT_ROT;
                        uEvtData = oPin.IOPinNo - 1;
                    }
                    break;

                case CompDen.BP_IDC_Rotary_Rot_Right_StartEngine:
                    // As the left knob, but its pins start at 5. For example, pin 6 gives 1.
                    if (!oPin.State)
                    {
                        iEvt = PMDGEvents.EVT_OH_ENGINE_START_RIGHT_ROT;
                        uEvtData = oPin.IOPinNo - 5;
                    }
                    break;
            }

            // No event is raised for unmapped components or for a knob's set edge.
            if (iEvt > 0)
            {
                // The event goes out through OnPmdgEvt with this module as sender; delivering it
                // to FS2020 is left to that event's handlers.
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, uEvtData));
            }
        }
    }
}
