/*
 * Connects a door-7 cabin pressurization panel to three simulator back ends: X-Plane through
 * datarefs and commands, FS2020 PMDG through simvars and PMDG events, and iFly through data
 * snapshots and named commands. AddComps registers the hardware: a manual altitude switch, two
 * encoders, an air-mode rotary, and either two ILV470 readouts or ten single-character NHD023
 * displays. Hardware pin changes enter through ManageSimCardDigInputXP,
 * ManageSimCardDigInputFS2020 or TranslateIFlyInput and become simulator commands. Simulator data
 * enters through ReceiveDataFromXplaneServer, ReceivePmdgDataFromFS2020Server or ReceiveIFlyData
 * and updates displays and hardware state. The X-Plane rotary data and rotary input share
 * valve_RotPrevPos.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class D7_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last air-valve selector position reported by X-Plane. It is passed by reference to
        /// SendXP_RotPos3, so a hardware turn is compared against the simulator's own position.
        /// </summary>
        private float valve_RotPrevPos;

        /// <summary>
        /// Builds a five-character text for each readout from per-digit status bytes. The
        /// ten-thousands digit goes through AltitudeDigit and the other four through
        /// IFlyMapping.Digits. For example, a ten-thousands status of 3 followed by a Digits result
        /// of "5000" gives "35000". A null snapshot blanks both readouts with five spaces.
        /// </summary>
        public static void ApplyIFlyDisplays(IFlyData? snapshot, Action<CompDen, string, short> display)
        {
            // For a null snapshot this falls back to a default struct, so the digit reads below
            // still run. Their results are then discarded by the HasValue checks.
            IFlyData flight = snapshot ?? default;
            // Adding a char to a string concatenates them, so the result is a string and not a
            // numeric sum.
            var cabinAltitude = AltitudeDigit(flight.Flight_Altitude_Indicator_10000_Status) + IFlyMapping.Digits(flight.Flight_Altitude_Indicator_1000_Status, flight.Flight_Altitude_Indicator_100_Status, flight.Flight_Altitude_Indicator_10_Status, flight.Flight_Altitude_Indicator_1_Status);
            var landingAltitude = AltitudeDigit(flight.Landing_Altitude_Indicator_10000_Status) + IFlyMapping.Digits(flight.Landing_Altitude_Indicator_1000_Status, flight.Landing_Altitude_Indicator_100_Status, flight.Landing_Altitude_Indicator_10_Status, flight.Landing_Altitude_Indicator_1_Status);
            // The flight-altitude text goes to the FL REF readout ID and the landing-altitude text
            // to the LDG readout ID. Each ID is shared with the encoder of the same name.
            IFlyMapping.DisplayGroup(CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, snapshot.HasValue ? cabinAltitude : "     ", display);
            IFlyMapping.DisplayGroup(CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133, snapshot.HasValue ? landingAltitude : "     ", display);
        }

        /// <summary>
        /// A status of 10 renders as a dash. Every other value is handed to IFlyMapping.Digit.
        /// </summary>
        private static char AltitudeDigit(byte value) => value == 10 ? '-' : IFlyMapping.Digit(value);

        public override bool SupportsIFly => true;

        /// <summary>
        /// True only for pins 2 and 3 of a SwitchE component when the position is negative. The
        /// only SwitchE that AddComps registers is the manual altitude switch, so this applies to
        /// its two momentary sides.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.SwitchE && (pin.ConnectedPinDen == CompPinDen.COMPONENT_1_PIN_2 || pin.ConnectedPinDen == CompPinDen.COMPONENT_1_PIN_3) && position < 0;
        }

        /// <summary>
        /// Passes the pin's fields and this module's Location to the static mapper, so the same
        /// mapping can run without an instance.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) => MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Returns null for any location other than DOOR_7 and for any input not matched below. The
        /// manual altitude switch has no mapping here, so it always yields null. On the encoders,
        /// the sign of direction picks INC or DEC, and a direction of 0 produces nothing.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.DOOR_7) return null;

            // The rotary acts only when its pin goes false, and its tag must parse as a mode from
            // 0 to 2. For example, tag "1" sends the mode-set command with value 1. A tag that is
            // non-numeric or out of range falls through to null.
            if (id == CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147 && type == CompType.Rotative && !state && int.TryParse(tag, out int mode) && mode >= 0 && mode <= 2)
                return IFlyMapping.Command("AIRSYSTEM_PRESSURIZATION_MODE_SET", mode, true);

            if (id == CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133 && type == CompType.EncoderE && direction != 0)
                return IFlyMapping.Command(direction > 0 ? "AIRSYSTEM_LDG_ALT_INC" : "AIRSYSTEM_LDG_ALT_DEC");

            if (id == CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127 && type == CompType.EncoderE && direction != 0)
                return IFlyMapping.Command(direction > 0 ? "AIRSYSTEM_FLT_ALT_INC" : "AIRSYSTEM_FLT_ALT_DEC");

            return null;
        }

        /// <summary>
        /// Lights are applied before displays. For this location ApplyIFlyData only returns, so in
        /// practice only the displays change.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
            ReceiveIFlyExtras(data);
        }

        private void ReceiveIFlyExtras(IFlyData? data)
        {
            ApplyIFlyDisplays(data, SetExternalDisplay);
        }

        /// <summary>
        /// This panel has no iFly-driven lights. The method checks the location and never calls
        /// light.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.DOOR_7) return;
        }

        #region Constructor & Constants
        /// <summary>
        /// Only the name and module type are set here. Wiring and connector setup are left to the
        /// base constructor.
        /// </summary>
        public D7_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod,  sRef,  oFatherEthMod, oXPConnector)
        {
            Denomination = "Cabin Pressurization Panel";
            Type = SimModType.TWR_Pressurization_Panel_Door_07;

            #region Local Variables         
            #endregion
        }
        #endregion

        #region Public Methods

        public override void AddComps()
        {
            #region Local Constants
            EncoderType iEncoderType;
            // The encoder hardware type comes from substrings of Version: "V1", "V2" or "V3"
            // selects Eclipse, and any other version selects CTI.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3")) iEncoderType = EncoderType.Eclipse;
            else iEncoderType = EncoderType.CTI;
            #endregion

            #region Local Variables         
            #endregion

            #region Code
            // A momentary OFF/ON switch. Its pins 2 and 3 map to the decrement and increment sides
            // in the X-Plane input handler.
            AddComp(CompDen.CAB_PRESS_MAN_ALTITUDE_SW_ON_DOR7_SW_146, CompType.SwitchE, SwitchType.OFF_MOM_ON);
            // The encoder IDs are registered again below as Display7Segs for X-Plane and iFly. The
            // knob and its readout share one ID and differ only by CompType.
            AddComp(CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133, CompType.EncoderE, iEncoderType);
            AddComp(CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, CompType.EncoderE, iEncoderType);
            // Registered as six-position, but only positions 0 to 2 are mapped: iFly accepts tags
            // 0 to 2, and the FS2020 path passes a limit of 2.
            AddComp(CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147, CompType.Rotative, RotaryType.Type6Pos);
            // X-Plane and iFly write the two ILV470 readouts. PMDG gets ten single-character
            // NHD023 displays instead, fed one character at a time.
            if (moCylaRix?.GartevoApplication != GartevoApp.FS2020)
            {
                // A null moCylaRix also takes this branch, because the null-conditional comparison
                // with FS2020 is then true.
                AddComp(CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133, CompType.Display7Segs, Display7SegType.ILV470);
                AddComp(CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, CompType.Display7Segs, Display7SegType.ILV470);
            }
            else
            {
                // These ten displays are driven one character each by
                // ReceivePmdgDataFromFS2020Server. The five DIGIT IDs take the landing-altitude
                // characters, and the five DIG_IND IDs take the cabin-altitude characters.
                AddComp(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_1_ON_DOR7, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_2_ON_DOR7, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_3_ON_DOR7, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_4_ON_DOR7, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_5_ON_DOR7, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESSURE_LDG_ALTITUDE_ON_DOR7_DIG_IND_2_128, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_OUTFLOW_VALVE_POS_ON_DOR7_DIG_IND_1_129, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_CABIN_RATE_ON_DOR7_DIG_IND_2_130, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_CABIN_DELTA_PRESS_ON_DOR7_DIG_IND_3_131, CompType.Display7Segs, Display7SegType.NHD023);
                AddComp(CompDen.PRESS_CABIN_ALTITUDE_ON_DOR7_DIG_IND_1_132, CompType.Display7Segs, Display7SegType.NHD023);
            }
            #endregion
        }

        public override void SubscribeXP()
        {
            // All four datarefs use the same rate argument of 25. The manual-valve dataref has no
            // case of its own in the float handler and only reaches the base handler.
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_air_valve_manual, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_air_valve_ctrl, 25);
            SubscribeXP(DataRefs.sim_cockpit2_pressurization_actuators_max_allowable_altitude_ft, 25);
            SubscribeXP(ZiboDataRefs.B738_pressurization_knobs_landing_alt, 25);
            base.SubscribeXP();
        }

        #region ReceiveDataFromXplaneServer
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Nothing is processed while the module is disabled. When enabled, each dataref is
        /// forwarded to the base after any panel-specific handling. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/pressurization/knobs/landing_alt":
                            // The landing readout is driven from the Zibo knob dataref.
                            SetModDisplays(CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133, value, " ", 1);
                            break;
                        case "sim/cockpit2/pressurization/actuators/max_allowable_altitude_ft":
                            // The flight-altitude readout is driven from the generic sim
                            // max-allowable-altitude dataref, not from a Zibo one.
                            SetModDisplays(CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, value, " ", 1);
                            break;
                        case "laminar/B738/toggle_switch/air_valve_ctrl":
                            // The simulator position is stored before syncing, so the next
                            // hardware turn handled by SendXP_RotPos3 starts from where the
                            // simulator actually is.
                            valve_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147, value, ZiboCommands.B738_toggle_switch_air_valve_ctrl_right, ZiboCommands.B738_toggle_switch_air_valve_ctrl_left, true);
                            break;
                        default:
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false)); }
        }
        #endregion

        #region ManageSimCardDigInputXP
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is ignored unless a connector exists, the module is enabled, and the
                // connector reports a local endpoint.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            #region Special Case Cabin Altitude Switch
                            case CompDen.CAB_PRESS_MAN_ALTITUDE_SW_ON_DOR7_SW_146:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.COMPONENT_1_PIN_2:
                                        // A pin going false begins the command and going true ends
                                        // it, so the command keeps running while the switch is
                                        // held. Pin 2 decrements and pin 3 increments.
                                        if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.ckpt_cap_altimeter_barometric_setting_dec);
                                        else moXPConnector?.EndCommand(ZiboCommands.ckpt_cap_altimeter_barometric_setting_dec);
                                        break;
                                    case CompPinDen.COMPONENT_1_PIN_3:
                                        if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.ckpt_cap_altimeter_barometric_setting_inc);
                                        else moXPConnector?.EndCommand(ZiboCommands.ckpt_cap_altimeter_barometric_setting_inc);
                                        break;
                                }
                                break;
                            #endregion

                            #region Special Case Rotaries
                            case CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147:
                                // The turn direction is worked out against valve_RotPrevPos, and
                                // the result is sent as the right or left command.
                                SendXP_RotPos3(oPin, ref valve_RotPrevPos, ZiboCommands.B738_toggle_switch_air_valve_ctrl_right, ZiboCommands.B738_toggle_switch_air_valve_ctrl_left);
                                break;
                            #endregion

                            #region Special Case Encoders
                            case CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133:
                                // Each encoder maps to its own up and down command pair. The
                                // readout sharing the ID is refreshed through the X-Plane data
                                // path.
                                SendXP_EncCommand(CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133, oPin, ZiboCommands.B738_knob_land_alt_press_up, ZiboCommands.B738_knob_land_alt_press_dn);
                                break;
                            case CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127:
                                SendXP_EncCommand(CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, oPin, ZiboCommands.B738_knob_flt_alt_press_up, ZiboCommands.B738_knob_flt_alt_press_dn);
                                break;
                            #endregion

                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false)); }
        }
        #endregion

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                if (Power > 0)
                {
                }
            }
            catch
            {
                throw;
            }
        }

        public override void UnSubscribeXP()
        {
            #region Local Constants
            #endregion

            #region Local Variables         
            #endregion

            #region Code
            base.UnSubscribeXP();
            #endregion
        }
        #endregion

        #region ReceivePmdgDataFromFS2020Server
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                switch (sVal)
                {
                    case "0":
                        break;
                    case "1":
                        break;
                    default:    //Analog or string value
                        break;
                }
                // The base handler sees every field before the panel-specific switch below. It is
                // called with only the field and value.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    #region Special Cases
                    case PMDG_NG3_SimVar.AIRCOND_altitudeSwitch:
                        // Syncs the physical three-position switch and rotary state from the PMDG
                        // values.
                        SyncroSC_ToggleSW_3P(CompDen.CAB_PRESS_MAN_ALTITUDE_SW_ON_DOR7_SW_146, sVal, PMDGEvents.EVT_OH_PRESS_CABIN_ALTITUDE_SWITCH, 1);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_OutflowValveManual:
                        SyncroSC_RotPos(CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147, sVal, PMDGEvents.EVT_OH_PRESS_OUTFLOW_VALVE_SWITCH);
                        break;
                    #endregion

                    #region Rotaries

                    #endregion

                    #region Toggle Switches 3P

                    #endregion

                    #region ThumbWheels

                    #endregion

                    #region 7Segs Display Chars   
                    // The five cabin-altitude characters map in reverse order of the DIG_IND
                    // suffixes: character 5 goes to DIG_IND_1 and character 1 to DIG_IND_2_128.
                    // Landing characters map to the DIGIT IDs with matching numbers.
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude5:
                        SetPmdgDisplayCharacter(CompDen.PRESS_CABIN_ALTITUDE_ON_DOR7_DIG_IND_1_132, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude4:
                        SetPmdgDisplayCharacter(CompDen.PRESS_CABIN_DELTA_PRESS_ON_DOR7_DIG_IND_3_131, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude3:
                        SetPmdgDisplayCharacter(CompDen.PRESS_CABIN_RATE_ON_DOR7_DIG_IND_2_130, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude2:
                        SetPmdgDisplayCharacter(CompDen.PRESS_OUTFLOW_VALVE_POS_ON_DOR7_DIG_IND_1_129, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude1:
                        SetPmdgDisplayCharacter(CompDen.PRESSURE_LDG_ALTITUDE_ON_DOR7_DIG_IND_2_128, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude5:
                        SetPmdgDisplayCharacter(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_5_ON_DOR7, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude4:
                        SetPmdgDisplayCharacter(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_4_ON_DOR7, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude3:
                        SetPmdgDisplayCharacter(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_3_ON_DOR7, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude2:
                        SetPmdgDisplayCharacter(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_2_ON_DOR7, sVal);
                        break;
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude1:
                        SetPmdgDisplayCharacter(CompDen.PRESS_MAN_LDG_ALTITUDE_DIGIT_1_ON_DOR7, sVal);
                        break;
                    #endregion   

                    #region Encoder 1 Events
                    // These fields and the needle fields below are accepted without action, so
                    // they do not reach the "not managed" log in default.
                    case PMDG_NG3_SimVar.AIRCOND_LHManLandingAltitude: break;   //LHManLandingAltitude
                    case PMDG_NG3_SimVar.AIRCOND_LHManCabinAltitude: break;     //LHManCabinAltitude
                    #endregion
                    #region Encoder 2 Events
                    #endregion
                    #region Throttles

                    #endregion

                    #region Not Managed/Implemented
                    case PMDG_NG3_SimVar.AIRCOND_LHRateNeedle: break;           //LHRateNeedle
                    case PMDG_NG3_SimVar.AIRCOND_LHDeltaPNeedle: break;         //LHDeltaPNeedle
                    #endregion                                                  

                    default:
                        // Any field without a case here is logged by name, and processing
                        // continues.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false)); }
        }
        #endregion

        #region ManageSimCardDigInputFS2020
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and returns before the base handler or any event is sent.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                // evt stays unset unless a case assigns it. The final check only sends when its
                // numeric value is above zero.
                PMDGEvents evt = PMDGEvents.NOT_DEFINED;
                UInt32 value = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    #region Special Cases
                    
                    #endregion
                    #region Switches 3P
                    case CompDen.CAB_PRESS_MAN_ALTITUDE_SW_ON_DOR7_SW_146:
                        evt = PMDGEvents.EVT_OH_PRESS_CABIN_ALTITUDE_SWITCH;
                        value = SetValSC_ToggleSW_3P(oPin, 1);
                        break;
                    #endregion
                    #region Special Rotaries
                    case CompDen.PRESS_CTL_AIR_MODE_ROTARY_SELECTOR_147:
                        // The rotary sends an event only when its pin goes false and a tagged
                        // position no higher than 2 is read into value. Otherwise no event is
                        // sent.
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, 2, out value)) evt = PMDGEvents.EVT_OH_PRESS_OUTFLOW_VALVE_SWITCH;
                        break;
                    #endregion
                    #region Special Encoders
                    case CompDen.PRESS_LDG_ALTITUDE_IND_ON_DOR7_DIG_IND_4_133:
                        // The encoders send their events directly through SendSC_EncoderEvt and
                        // leave evt unset, so the generic send at the end does not fire for them.
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_PRESS_LDG_ALTITUDE_KNOB, true);
                        break;
                    case CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_PRESS_LIMIT_ALTITUDE_KNOB, true);
                        break;
                    #endregion
                    default:
                        break;
                }

                if ((uint)evt > 0) OnPmdgEvt(this, new PmdgEvtArgs(evt, value));
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false)); }
        }
        #endregion

        /// <summary>
        /// sVal is read as an integer character code. For example, "53" shows '5'. A value that is
        /// non-numeric or outside 0 to 65535 is logged, and the display keeps its previous content.
        /// </summary>
        private void SetPmdgDisplayCharacter(CompDen component, string value)
        {
            if (!int.TryParse(value, out int character) || character < 0 || character > ushort.MaxValue)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid display character value '{1}' for {2}", Type, value, component), false));
                return;
            }
            SetModDisplays(component, (char)character, false);
        }

        #region SetModPowerSC
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<SimDefinitions.PmdgData> oListVars2 = null)
        {
            // Module power is derived from bus-powered simvars 1, 3 and 4, which are passed to the
            // shared base routine.
            ApplyPmdgModulePower(miField, value, oListVars2, true, new PMDG_NG3_SimVar[] { PMDG_NG3_SimVar.ELEC_BusPowered1, PMDG_NG3_SimVar.ELEC_BusPowered3, PMDG_NG3_SimVar.ELEC_BusPowered4 });
        }
        #endregion
    }
}
