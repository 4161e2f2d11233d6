/*
 * Links an anti-ice panel of three hardware switches and ten lamps to three simulator paths: IFly,
 * X-Plane and FS2020. AddComps registers the board components by id, and every path reuses those
 * same ids. Switch input goes out as an IFly panel command, an X-Plane toggle command or an FS2020
 * event. Data coming back from the simulator sets the lamps and keeps the hardware switches in
 * step with the simulator. The IFly mapping and lamp methods are static and take the module
 * location as an argument, so they can be called without an instance; they act only for the
 * forward overhead location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using SimCards;
using VelneRex.IFly;
using System.Runtime.CompilerServices;

namespace VelneRex.Modules.FWD_Over
{
    public class D5_IDC : SimMod_IDC
    {
        /// <summary>
        /// Opts this module into the IFly overrides that follow: input goes through
        /// TranslateIFlyInput and lamp state comes in through ReceiveIFlyData.
        /// </summary>
        public override bool SupportsIFly => true;

        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            // True only when all three conditions hold: the pin is wired to a digital component,
            // on its UP or DN pin, and the position is negative. The default position of -1 in
            // MapIFlyInput meets the last test. Any other pin type or any position of zero or more
            // returns false.
            return pin.ConnectedCompType == CompType.Dig && (pin.ConnectedPinDen == CompPinDen.UP || pin.ConnectedPinDen == CompPinDen.DN) && position < 0;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Copies the fields off the board pin and passes them, with this instance's Location,
            // to the static mapper. The direction and position arguments go along too, but the
            // mapper does not read them.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Only the forward overhead location maps inputs; every other location returns null.
            if (location != ModLoc.FWD_OVER)
            {
                return null;
            }
            // Each of the three digital switches on pin DIG0 maps to one set-command, with the
            // value inverted. A pin state of true sends 0 and false sends 1; for example, DIG32
            // with state false sends ANTIICE_ENG_1_SET with value 1. Any other component, type or
            // pin falls through to null.
            if (id == CompDen.DIG109 && type == CompType.Dig && pin == CompPinDen.DIG0) return IFlyMapping.Command("ANTIICE_WING_SET", state ? 0 : 1, maintained: false, 0);
            if (id == CompDen.DIG32 && type == CompType.Dig && pin == CompPinDen.DIG0) return IFlyMapping.Command("ANTIICE_ENG_1_SET", state ? 0 : 1, maintained: false, 0);
            if (id == CompDen.DIG33 && type == CompType.Dig && pin == CompPinDen.DIG0) return IFlyMapping.Command("ANTIICE_ENG_2_SET", state ? 0 : 1, maintained: false, 0);
            return null;
        }

        // The state the library reports, onto the cockpit lamps.
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// The lamp setter is a callback, so the same mapping can run against an instance's
        /// SetExternalLight or against any other sink. On a location other than the forward
        /// overhead, nothing is written at all; the lamps keep whatever they last showed.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_OVER)
            {
                return;
            }
            // A null snapshot still writes every lamp: loaded is false, so each of the ten calls
            // passes false and the whole panel goes dark. The default struct from
            // GetValueOrDefault is never what decides a lamp.
            bool loaded = snapshot.HasValue;
            IFlyData data = snapshot.GetValueOrDefault();
            // The valve lamps come in pairs fed from one status byte. The first lamp of each pair
            // follows IFlyMapping.Lamp. The second lights only when the byte is exactly 2, so a
            // status of 1 never lights the second lamp.
            light(CompDen.DIG207, loaded && IFlyMapping.Lamp(data.L_VALVE_Light_Status));
            light(CompDen.DIG208, loaded && data.L_VALVE_Light_Status == (byte)2);
            light(CompDen.DIG209, loaded && IFlyMapping.Lamp(data.R_VALVE_Light_Status));
            light(CompDen.DIG210, loaded && data.R_VALVE_Light_Status == (byte)2);
            light(CompDen.DIG211, loaded && IFlyMapping.Lamp(data.COWL_VALVE_1_Light_Status));
            light(CompDen.DIG212, loaded && data.COWL_VALVE_1_Light_Status == (byte)2);
            light(CompDen.DIG213, loaded && IFlyMapping.Lamp(data.COWL_VALVE_2_Light_Status));
            light(CompDen.DIG214, loaded && data.COWL_VALVE_2_Light_Status == (byte)2);
            // The two cowl anti-ice lamps have no second lamp and follow only IFlyMapping.Lamp of
            // their own status byte.
            light(CompDen.DIG215, loaded && IFlyMapping.Lamp(data.COWL_ANTI_ICE_1_Light_Status));
            light(CompDen.DIG216, loaded && IFlyMapping.Lamp(data.COWL_ANTI_ICE_2_Light_Status));
        }

        public D5_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {

            // Set specific params for this setting
            Denomination = "Anti-Ice Control Panel";
            // Type is set here and goes into every log message this class writes, so it must be
            // set before any handler runs.
            Type = SimModType.D5_IDC;

        }

        #region General Procedures
        // Manages components of the SimMod
        public override void AddComps()
        {
            // SIMCARD BOARD PINS DEFINITION

            // Elements defined in the IDC3 SC
            // BOARD PINS DEFINITION
            // ALL PIN TYPES SHALL BE DEFINED EVEN IF THEY ARE NOT EXTERNALLY CONNECTED
            AddComp(CompDen.DIG109, CompType.Dig, SwitchType._2P_On_On);
            // The three switch ids registered here, DIG109, DIG32 and DIG33, are the only inputs
            // the IFly, X-Plane and FS2020 input handlers below map. The DIG207 to DIG216 LEDs are
            // the only outputs the data handlers write.
            AddComp(CompDen.DIG32, CompType.Dig, SwitchType.PB_NO);
            AddComp(CompDen.DIG33, CompType.Dig, SwitchType.PB_NO);
            AddComp(CompDen.DIG207, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG208, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG209, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG210, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG211, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG212, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG213, CompType.Led, LedType.Std);
            AddComp(CompDen.DIG214, CompType.Led, LedType.Std);
            // The two cowl anti-ice LEDs use the amber LED type; the other eight use the standard
            // type.
            AddComp(CompDen.DIG215, CompType.Led, LedType.Led577NormAmber);
            AddComp(CompDen.DIG216, CompType.Led, LedType.Led577NormAmber);
        }

        // Subscribe and request from Xplane server, all dataref's used to write values to SimCards or FlightSim
        public override void SubscribeXP()
        {
            // Request sims variables
            SubscribeXP(ZiboDataRefs.B738_annunciator_wing_ice_on_L, 25);
            // Nine datarefs are requested, all with the same argument of 25. Six feed lamps and
            // three report switch positions for the hardware sync in ReceiveDataFromXplaneServer.
            SubscribeXP(ZiboDataRefs.B738_annunciator_wing_ice_on_R, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_on_0, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_on_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_0, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cowl_ice_1, 25);
            SubscribeXP(ZiboDataRefs.B738_ice_eng1_heat_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_ice_eng2_heat_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_ice_wing_heat_pos, 25);
            // Subscribe via base
            base.SubscribeXP();
        }

        // Receive all datarefs as float from Xplane server and acts over simcard acoording the definition made in SubscribeXP
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        // Receive all datarefs as float from Xplane server and acts over simcard acoording the definition made in SubscribeXP
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, incoming values are dropped entirely and the base
                // handler is not called either.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_wing_ice_on_L:
                            // Each valve dataref drives a pair of lamps. At or below 0.5, the
                            // first lamp gets the raw value and the second is forced to 0. Above
                            // 0.5, both get the raw value. For example, 1.0 lights DIG207 and
                            // DIG208, and 0 turns both off.
                            if (value <= 0.5f)
                            {
                                SendDigOut(CompDen.DIG207, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG208, CompType.DigOut, 0);
                            }
                            else if (value > 0.5f)
                            {
                                SendDigOut(CompDen.DIG207, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG208, CompType.DigOut, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_wing_ice_on_R:
                            if (value <= 0.5f)
                            {
                                SendDigOut(CompDen.DIG209, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG210, CompType.DigOut, 0);
                            }
                            else if (value > 0.5f)
                            {
                                SendDigOut(CompDen.DIG209, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG210, CompType.DigOut, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_cowl_ice_on_0:
                            if (value <= 0.5f)
                            {
                                SendDigOut(CompDen.DIG211, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG212, CompType.DigOut, 0);
                            }
                            else if (value > 0.5f)
                            {
                                SendDigOut(CompDen.DIG211, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG212, CompType.DigOut, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_cowl_ice_on_1:
                            if (value <= 0.5f)
                            {
                                SendDigOut(CompDen.DIG213, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG214, CompType.DigOut, 0);
                            }
                            else if (value > 0.5f)
                            {
                                SendDigOut(CompDen.DIG213, CompType.DigOut, value);
                                SendDigOut(CompDen.DIG214, CompType.DigOut, value);
                            }
                            break;
                        case ZiboDataRefs.B738_annunciator_cowl_ice_0:
                            // Any positive value is raised to 1 before sending, so a reading of
                            // 0.4 or 0.7 both light the cowl anti-ice lamp fully.
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.DIG215, CompType.DigOut, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_cowl_ice_1:
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.DIG216, CompType.DigOut, value);
                            break;
                        case ZiboDataRefs.B738_ice_eng1_heat_pos:
                            // Modification to use 2 position switches
                            SyncroHW_Switch2P_WithXplane(CompDen.DIG32, value, ZiboCommands.B738_toggle_switch_eng1_heat, true);
                            break;
                        case ZiboDataRefs.B738_ice_eng2_heat_pos:
                            // Modification to use 2 position switches
                            SyncroHW_Switch2P_WithXplane(CompDen.DIG33, value, ZiboCommands.B738_toggle_switch_eng2_heat, true);
                            break;
                        case ZiboDataRefs.B738_ice_wing_heat_pos:
                            // Modification to use 2 position switches
                            SyncroHW_Switch2P_WithXplane(CompDen.DIG109, value, ZiboCommands.B738_toggle_switch_wing_heat, true);
                            break;
                    }
                    // The base handler runs after the local switch, for every dataref, including
                    // ones this class does not match.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and swallowed, so one bad value does not stop later
                // datarefs from being handled.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        // Manages digital input receive from simcard and routes it to XPlane Server
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is forwarded only when a connector exists, the module is enabled and the
                // connector reports a local endpoint. Otherwise a press is silently ignored.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // The pin state is not read: every change on one of the three switches
                        // sends its toggle command. Hardware and simulator therefore stay aligned
                        // only if each input event matches one real change of position. Any other
                        // component id sends nothing.
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.DIG32:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eng1_heat);
                                break;
                            case CompDen.DIG33:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_eng2_heat);
                                break;
                            case CompDen.DIG109:
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_wing_heat);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Unlike the other handlers, this log entry includes the stack trace and passes
                // true as its second argument.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1} in {2} in {3}", Type, exc.Message, exc.TargetSite.Name, exc.StackTrace), true));
            }
        }

        // Set embedded SimCards power status (On/Off)
        public override void SetModPowerXP(float value)
        {
            // Power handling belongs wholly to the base class. Any exception it throws is passed
            // on unchanged to the caller.
            try
            {
                // Do this first for power calcs
                base.SetModPowerXP(value);
            }
            catch (System.Exception)
            {
                // Throw exception upwards
                throw;
            }
        }

        // Unsubscribe XP DataRef's
        public override void UnSubscribeXP()
        {
            // Do it via base
            base.UnSubscribeXP();
        }

        #endregion
        #region FS2020
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Common Digital Vars
                bool state = false;
                // Only the exact strings "0" and "1" set state. Any other value, including "2",
                // leaves it false, so a cowl anti-ice lamp driven from state stays off for such
                // values.
                if (sVal == "0")
                {
                    state = false;
                }
                else if (sVal == "1")
                {
                    state = true;
                }

                // Do this first for power calcs
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                switch (iField)
                {
                    // The three switch variables do not use sVal here. They hand the switch id and
                    // its event to the base toggle sync helper, with the same false and 1
                    // arguments for each.
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_WING:
                        SyncroSC_ToggleSW_2P(CompDen.DIG109, PMDGEvents.EVT_OH_ICE_WINGS_HEAT_SWITCH, false, 1);
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_ENGINE_1:
                        SyncroSC_ToggleSW_2P(CompDen.DIG32, PMDGEvents.EVT_OH_ICE_ENGINE_1, false, 1);
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_ENGINE_2:
                        SyncroSC_ToggleSW_2P(CompDen.DIG33, PMDGEvents.EVT_OH_ICE_ENGINE_2, false, 1);
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_WING_STATE:
                        // The value is a three-level status: "0" turns both lamps off, "1" lights
                        // only the first and "2" lights both. Any other string leaves both lamps
                        // as they were.
                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.DIG207, CompType.DigOut, false);
                                SendDigOut(CompDen.DIG208, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.DIG207, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG208, CompType.DigOut, false);
                                break;
                            // Both on
                            case "2":
                                SendDigOut(CompDen.DIG207, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG208, CompType.DigOut, true);
                                break;
                        }
                        break;
                    // This variable drives the DIG209/DIG210 pair with the same three-level scheme
                    // as the wing state above.
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_R_WSHIELD_ON:
                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.DIG209, CompType.DigOut, false);
                                SendDigOut(CompDen.DIG210, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.DIG209, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG210, CompType.DigOut, false);
                                break;
                            // Both on
                            case "2":
                                SendDigOut(CompDen.DIG209, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG210, CompType.DigOut, true);
                                break;
                        }
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_COWL_ANTI_ICE_1:
                        // The cowl anti-ice lamps are single on/off outputs taken from the parsed
                        // state, not from the three-level switch.
                        SendDigOut(CompDen.DIG215, CompType.DigOut, state);
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_COWL_ANTI_ICE_2:
                        SendDigOut(CompDen.DIG216, CompType.DigOut, state);
                        break;
                    // The cowl fail variables drive the DIG211/DIG212 and DIG213/DIG214 pairs with
                    // the same 0/1/2 scheme.
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_COWL_FAIL_1:
                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.DIG211, CompType.DigOut, false);
                                SendDigOut(CompDen.DIG212, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.DIG211, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG212, CompType.DigOut, false);
                                break;
                            // Both on
                            case "2":
                                SendDigOut(CompDen.DIG211, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG212, CompType.DigOut, true);
                                break;
                        }
                        break;
                    case PMDG_NG3_SimVar.VAR_ANTI_ICE_COWL_FAIL_2:
                        switch (sVal)
                        {
                            case "0":
                                SendDigOut(CompDen.DIG213, CompType.DigOut, false);
                                SendDigOut(CompDen.DIG214, CompType.DigOut, false);
                                break;
                            case "1":
                                SendDigOut(CompDen.DIG213, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG214, CompType.DigOut, false);
                                break;
                            // Both on
                            case "2":
                                SendDigOut(CompDen.DIG213, CompType.DigOut, true);
                                SendDigOut(CompDen.DIG214, CompType.DigOut, true);
                                break;
                        }
                        break;
                    default:
                        // Variables this module does not map are only logged, so an unexpected
                        // field is never treated as an error.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;

                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored, before the base handler can see it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }
                PMDGEvents sendEvent = 0;
                uint sendData = 0;
                // The base handler always runs first, even for pins whose component this class
                // does not map.
                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.DIG32:
                        sendEvent = PMDGEvents.EVT_OH_ICE_ENGINE_1;
                        // The pin state is inverted, the same way as in MapIFlyInput. State false
                        // sends 1 and true sends 0; for example, DIG33 with state false raises
                        // EVT_OH_ICE_ENGINE_2 with data 1.
                        if (oPin.State == false)
                        {
                            sendData = (uint)1;
                        }
                        else
                        {
                            sendData = (uint)0;
                        }
                        break;
                    case CompDen.DIG33:
                        sendEvent = PMDGEvents.EVT_OH_ICE_ENGINE_2;
                        if (oPin.State == false)
                        {
                            sendData = (uint)1;
                        }
                        else
                        {
                            sendData = (uint)0;
                        }
                        break;
                    case CompDen.DIG109:
                        sendEvent = PMDGEvents.EVT_OH_ICE_WINGS_HEAT_SWITCH;
                        if (oPin.State == false)
                        {
                            sendData = (uint)1;
                        }
                        else
                        {
                            sendData = (uint)0;
                        }
                        break;
                }
                // A component not matched above leaves sendEvent at its initial zero, and no event
                // is raised.
                if ((uint)sendEvent > 0)
                {
                    // New way to call, new arguments, to be processed in lower layers
                    OnPmdgEvt(this, new Events.PmdgEvtArgs(sendEvent, sendData));
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        // Set SimCards power status (On/Off)
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Power comes from the shared helper, which takes the two AC bus powered variables.
            // The false flag is passed as blankDisplaysWhenOff.
            ApplyPmdgModulePower(miField, value, oListVars2, blankDisplaysWhenOff: false, PMDG_NG3_SimVar.VAR_ELEC_BUS_POWERED_AC_1, PMDG_NG3_SimVar.VAR_ELEC_BUS_POWERED_AC_2);
        }
        #endregion
    }
}
