/*
 * Connects a GPWS panel module to three simulator back ends: IFly, X-Plane through the Zibo
 * datarefs and commands, and MSFS 2020 through PMDG events. The panel has one test push button,
 * three inhibit toggles (flap, gear, terrain) and one warning LED. Board pin changes become
 * commands or events for the back end in use, and simulator updates come back to drive the LED and
 * resynchronize the toggles. For X-Plane, six float fields cache the last cover and switch
 * positions. Each cache starts at -1, and a toggle is resynchronized only after both its cover and
 * its switch dataref have arrived. The IFly helpers are static and take the location as a
 * parameter; the instance overrides forward to them.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using XPGartevoConnector;
using VelneRex.Events;

// Warning light (GPWS panel)
namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// SupportsIFly below holds only while Type stays MCPPanel, as the constructor sets it, and the
    /// module's Location is the flight deck.
    /// </summary>
    public class GPWS_IDC : SimMod_IDC
    {
        // IFly GPWS panel: GPWS SYS TEST push button + FLAP / GEAR / TERR inhibit switches.
        public override bool SupportsIFly { get { return this.Type == SimModType.MCPPanel && this.Location == ModLoc.FlightDeck; } }

        /// <summary>
        /// Returns false for every pin and position.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            return false; // single-position toggles / momentary push button, no lockable lever
        }

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            // Unpacks the pin into plain values and hands them, with this module's location, to
            // the static mapper.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null for anything it does not map, and for any location other than the flight
        /// deck.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
                                                                        CompPinDen pin, bool state, string tag,
                                                                        int direction = 0, int position = -1)
        {
            if (location != ModLoc.FlightDeck) return null;
            if (type == CompType.Btn)
            {
                // A false pin state counts as the press. The true edge and any pin other than
                // BTN_A return null, so each press yields one SYS TEST command.
                if (state || pin != CompPinDen.BTN_A) return null; // press only
                if (id == CompDen.BTN00) return IFly.IFlyMapping.Command("WARNING_GPWS_SYS_TEST", 0.0, false, 0.0);
                return null;
            }
            // Only a toggle's SW1 pin is mapped; other pins fall through to the final null.
            if (type == CompType.SW && pin == CompPinDen.SW1)
            {
                string suffix;
                switch (id)
                {
                    case CompDen.SW01: suffix = "FLAP"; break;
                    case CompDen.SW02: suffix = "GEAR"; break;
                    case CompDen.SW03: suffix = "TERR"; break;
                    default: suffix = null; break;
                }
                // Example: SW02 with state true builds WARNING_GPWS_GEAR_INHIBIT_SET with value
                // 1.0, and state false sends the same command with 0.0. An unknown switch id
                // leaves suffix null and ends in the final null.
                if (suffix != null) return IFly.IFlyMapping.Command("WARNING_GPWS_" + suffix + "_INHIBIT_SET", state ? 1.0 : 0.0, true, 0.0);
            }
            return null;
        }

        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            // Routes each lamp result to SetExternalLight on this instance.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        // Drive the GPWS INOP lamp.
        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Lamp data is applied for the flight deck, overhead and CTR locations, a wider set
            // than MapIFlyInput accepts; any other location leaves the LED untouched.
            if (location != ModLoc.FlightDeck && location != ModLoc.Overhead && location != ModLoc.CTR) return;
            // A null snapshot means no data. The default struct is read instead, and connected is
            // false, so every lamp is driven off.
            bool connected = snapshot != null;
            SimDefinitions.IFly.IFlyData d = snapshot ?? default(SimDefinitions.IFly.IFlyData);
            Action<CompDen, byte> lamp = (id, value) => light(id, connected && IFly.IFlyMapping.Lamp(value));
            // LED06 lights only when a snapshot is present and IFlyMapping.Lamp accepts the INOP
            // status byte.
            lamp(CompDen.LED06, d.GPWS_INOP_Light_Status);
        }
        public GPWS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod,
            string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "GPWS";
            Type = SimModType.MCPPanel; //15
            // -1 in each cover and switch cache means no value has been received from X-Plane yet;
            // the receive handler skips synchronization until both values of a pair are above -1.
            flap_Cover = -1;
            flap_SW = -1;
            gear_Cover = -1;
            gear_SW = -1;
            terr_Cover = -1;
            terr_SW = -1;
        }

        /// <summary>
        /// Registers the five components this module handles; these ids must match the cases in the
        /// input and output handlers below.
        /// </summary>
        public override void AddComps()
        {
            //---Boutons-Lamp-Switch-Cadran---//
            AddComp(CompDen.BTN00, CompType.Btn, PushbuttonType.Pushbutton1);//33-PushBTn GPWS-TEST 
            AddComp(CompDen.SW01, CompType.SW, SwitchType.Switch1);//271-Toggle GPWS-FLAP
            AddComp(CompDen.SW02, CompType.SW, SwitchType.Switch1);//272-Toggle GPWS-GEAR
            AddComp(CompDen.SW03, CompType.SW, SwitchType.Switch1);//273-Toggle GPWS-TERR
            AddComp(CompDen.LED06, CompType.Led, LedType.LedUIDC);//274-Led GPWS_Warning Light
        }

        // Custom dataref subscription for GPWS
        public override void SubscribeXP()
        {
            // Subscribes seven datarefs: the GPWS annunciator, plus a cover position and a switch
            // position for each of the three toggles.
            SubscribeXP(ZiboDataRefs.B738_annunciator_gpws, 25); //WARNING LIGHT
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_flap_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_gear_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_terr_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_flap_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_gear_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_gpws_terr_pos, 25);

            // The base subscriptions are added after the module-specific ones.
            base.SubscribeXP();
        }
        // Custom dataref receive for GPWS
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, every dataref is dropped, including the base
                // handler's share.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_gpws:
                            // The raw float value is passed straight to the LED output.
                            SendDigOut(CompDen.LED06, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_gpws_flap_cover_pos:
                            // Any positive cover value, such as 0.4, is stored as 1; zero or
                            // negative values are stored as received.
                            if (value > 0) flap_Cover = 1;
                            else flap_Cover = value;
                            // Resync runs only once the matching switch position has been cached,
                            // so whichever dataref of the pair arrives second triggers the first
                            // sync; this call passes the event's raw cover value.
                            if (flap_SW > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW01, flap_SW, ZiboCommands.B738_toggle_switch_gpws_flap, value, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_gear_cover_pos:
                            if (value > 0) gear_Cover = 1;
                            else gear_Cover = value;
                            if (gear_SW > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW02, gear_SW, ZiboCommands.B738_toggle_switch_gpws_gear, value, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_terr_cover_pos:
                            if (value > 0) terr_Cover = 1;
                            else terr_Cover = value;
                            if (terr_SW > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW03, terr_SW, ZiboCommands.B738_toggle_switch_gpws_terr, value, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_flap_pos:
                            // Caches the switch position as received and, once a cover position
                            // exists, syncs the hardware toggle using the normalized cover cache.
                            flap_SW = value;
                            if (flap_Cover > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW01, value, ZiboCommands.B738_toggle_switch_gpws_flap, flap_Cover, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_gear_pos:
                            gear_SW = value;
                            if (gear_Cover > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW02, value, ZiboCommands.B738_toggle_switch_gpws_gear, gear_Cover, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_gpws_terr_pos:
                            terr_SW = value;
                            if (terr_Cover > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW03, value, ZiboCommands.B738_toggle_switch_gpws_terr, terr_Cover, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                            break;
                    }

                    // The base handler receives every dataref, including the ones handled above.
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }
            }
            catch (Exception Exc)
            {
                // Any exception is logged with the module type, message and failing method instead
                // of propagating.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }
        // Custom Command input for GPWS
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Commands go out only when a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if (this.moXPConnector != null && Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.BTN00:
                                // The test command is sent only on the false pin state, once per
                                // press.
                                if (!oPin.State) this.moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gpws_test);
                                break;
                            case CompDen.SW01:
                                // Each toggle sends its switch command with the cached cover value
                                // and the cover command; the cover value is still -1 if no cover
                                // dataref has arrived yet.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_flap, flap_Cover, ZiboCommands.B738_toggle_switch_gpws_flap_cover);
                                break;
                            case CompDen.SW02:
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_gear, gear_Cover, ZiboCommands.B738_toggle_switch_gpws_gear_cover);
                                break;
                            case CompDen.SW03:
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_gpws_terr, terr_Cover, ZiboCommands.B738_toggle_switch_gpws_terr_cover);
                                break;
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Logs the failure with the module type and method instead of propagating.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }

        /// <summary>
        /// Last cover and switch positions reported by X-Plane for each toggle, -1 until the first
        /// dataref arrives; the receive handler writes them and the input handler reads the covers.
        /// </summary>
        private float flap_Cover, flap_SW, gear_Cover, gear_SW, terr_Cover, terr_SW;

        // Custom dataref calls for the PMDG 737NGX
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only the exact string "1" gives true; "0", any other text or null leaves the state
            // false.
            bool _bState = false;
            if (sVal == "0") _bState = false;
            else if (sVal == "1") _bState = true;

            // The base handler runs first and is called without the full variable list.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.Switch_GPWS_Flap_Off_Position:
                    // Each toggle is synced twice: once against its OFF event with false and once
                    // against its ON event with true, both with 1 as the last argument.
                    SyncroSC_ToggleSW_2P(CompDen.SW01, PMDGEvents.EVT_OH_WARNING_GPWS_FLAP_OVRD_OFF, false, 1);// SWITCH NO: 271-Toggle GPWS-FLAP
                    SyncroSC_ToggleSW_2P(CompDen.SW01, PMDGEvents.EVT_OH_WARNING_GPWS_FLAP_OVRD_ON, true, 1);
                    break;
                case PMDG_NG3_SimVar.Switch_GPWS_Gear_Down_Position:
                    SyncroSC_ToggleSW_2P(CompDen.SW02, PMDGEvents.EVT_OH_WARNING_GPWS_GEARDN_OVRD_OFF, false, 1);// SWITCH NO: 272-Toggle GPWS-Gear
                    SyncroSC_ToggleSW_2P(CompDen.SW02, PMDGEvents.EVT_OH_WARNING_GPWS_GEARDN_OVRD_ON, true, 1);
                    break;
                case PMDG_NG3_SimVar.Switch_GPWS_Terr_Off_Position:
                    SyncroSC_ToggleSW_2P(CompDen.SW03, PMDGEvents.EVT_OH_WARNING_GPWS_TERRAIN_OVRD_OFF, false, 1);// SWITCH NO: 273-Toggle Terr
                    SyncroSC_ToggleSW_2P(CompDen.SW03, PMDGEvents.EVT_OH_WARNING_GPWS_TERRAIN_OVRD_ON, true, 1);
                    break;
                case PMDG_NG3_SimVar.Light_GPWSWarning:
                    // The warning LED follows the parsed state, not the raw string.
                    SendDigOut(CompDen.LED06, CompType.Led, _bState);//274-Led GPWS_Warning Light
                    break;
                default:
                    // Every other field is logged as unmanaged.
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        // Custom Command input for PMDG 737NGX
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // A null pin is ignored before anything is sent.
            if (oPin == null) return;
            try
            {
                // _EvtID stays 0 unless a case picks an event, and then the final send is skipped.
                PMDGEvents _EvtID = 0;
                uint _uiData = 0;
                // The base input handler runs before this module's cases.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.BTN00:
                        if (!oPin.State) _EvtID = PMDGEvents.EVT_OH_WARNING_GPWS_TEST;
                        // The data word is set on either pin state, but it is sent only with the
                        // test event, on a false pin state.
                        _uiData = 0x20000000;
                        break;
                    case CompDen.SW01:
                        // Trace for a toggle: with State false, the OFF event is sent with 1, then
                        // _uiData becomes 0 and the ON event follows with 0. With State true, the
                        // OFF event is sent with 0, and no ON event follows because _EvtID stays
                        // 0.
                        if (!oPin.State) { _uiData = 1; _EvtID = PMDGEvents.EVT_OH_WARNING_GPWS_FLAP_OVRD_ON; } else _uiData = 0;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_WARNING_GPWS_FLAP_OVRD_OFF, _uiData));
                        if (!oPin.State) _uiData = 0; else _uiData = 1;
                        break;
                    case CompDen.SW02:
                        if (!oPin.State) { _uiData = 1; _EvtID = PMDGEvents.EVT_OH_WARNING_GPWS_GEARDN_OVRD_ON; } else _uiData = 0;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_WARNING_GPWS_GEARDN_OVRD_OFF, _uiData));
                        if (!oPin.State) _uiData = 0; else _uiData = 1;
                        break;
                    case CompDen.SW03:
                        if (!oPin.State) { _uiData = 1; _EvtID = PMDGEvents.EVT_OH_WARNING_GPWS_TERRAIN_OVRD_ON; } else _uiData = 0;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_WARNING_GPWS_TERRAIN_OVRD_OFF, _uiData));
                        if (!oPin.State) _uiData = 0; else _uiData = 1;
                        break;
                }

                // Sends the event chosen above, if any, after the toggle cases have already sent
                // their OFF event.
                if ((int)_EvtID > 0) OnPmdgEvt(this, new PmdgEvtArgs(_EvtID, _uiData));
            }
            catch (Exception Exc)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Module power follows a single PMDG variable, the avionics bus powered state.
            ApplyPmdgModulePower(miField, value, oListVars2, false, new PMDG_NG3_SimVar[] { PMDG_NG3_SimVar.Electrical_Avionics_Bus_IsPowered });
        }
    }
}
