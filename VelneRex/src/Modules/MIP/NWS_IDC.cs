/*
 * Connects the nose wheel steering guarded toggle to IFly, X-Plane (Zibo datarefs and commands)
 * and MSFS 2020 (PMDG events). A hardware toggle change becomes a steering command or event, and
 * simulator updates resynchronize the toggle. For X-Plane, nws_Cover and nws_SW cache the last
 * cover and switch positions; both start at -1, and the toggle is synced only once both are known.
 * The module has no lamp, so its IFly data hook does nothing.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using XPGartevoConnector;
using VelneRex.Events;

// Nose wheel steering switch
namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// SupportsIFly below holds only while Type stays FMSPanel, as the constructor sets it, and the
    /// module's Location is the flight deck.
    /// </summary>
    public class NWS_IDC : SimMod_IDC
    {
        // IFly NWS panel: ALTERNATE / NORMAL guard switch.
        public override bool SupportsIFly { get { return this.Type == SimModType.FMSPanel && this.Location == ModLoc.FlightDeck; } }

        /// <summary>
        /// Returns false for every pin and position.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            return false; // single-position toggle, no lockable lever
        }

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            // Passes the pin's values and this module's location to the static mapper.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
                                                                        CompPinDen pin, bool state, string tag,
                                                                        int direction = 0, int position = -1)
        {
            if (location != ModLoc.FlightDeck) return null;
            // Only the SW1 pin of the toggle whose CompDen numeric value is 270 is mapped, with
            // 1.0 for a true state and 0.0 for false. Anything else, and any location other than
            // the flight deck, returns null.
            if (type == CompType.SW && pin == CompPinDen.SW1 && (int)id == 270)
                return IFly.IFlyMapping.Command("GEAR_STEERING_SWITCH_SET", state ? 1.0 : 0.0, true, 0.0);
            return null;
        }
        /// <summary>
        /// Takes the same arguments as the other IFly data helpers but drives no output.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
        }
        public NWS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod,
            string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "NWS";
            Type = SimModType.FMSPanel; //13    
            // -1 means the position has not been received yet; the receive handler waits for both
            // before syncing.
            nws_Cover = -1;
            nws_SW = -1;
        }

        /// <summary>
        /// Registers the single toggle, SW10, that the handlers below use.
        /// </summary>
        public override void AddComps()
        {
            //---Boutons-Lamp-Switch-Cadran---//
            AddComp(CompDen.SW10, CompType.SW, SwitchType.Switch1);//270-NWS Switch    
        }

        public override void SubscribeXP()
        {
            // Subscribe to switch and cover position
            SubscribeXP(ZiboDataRefs.B738_switches_nose_steer_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position10, 25);
            // The base subscriptions are added after the module's own.
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // While disabled, every dataref is dropped, including the base handler's share. This
            // handler has no exception guard, so errors reach the caller.
            if (Enabled)
            {
                switch (dataref)
                {
                    case ZiboDataRefs.B738_button_switch_cover_position10:
                        // Any positive cover value becomes 1; zero or negative values are kept as
                        // received.
                        if (value > 0) nws_Cover = 1;
                        else nws_Cover = value;

                        // Sync also needs the switch position. It is given both the ALT and NORM
                        // commands, the normalized cover cache and the cover command.
                        if (nws_SW > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW10, nws_SW, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                        break;
                    case ZiboDataRefs.B738_switches_nose_steer_pos:
                        // Caches the switch position and, once a cover value is known, syncs the
                        // toggle using it.
                        nws_SW = value;
                        if (nws_Cover > -1) SyncroHW_Switch2P_WithXplane(CompDen.SW10, value, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                        break;
                }
                // The base handler receives every dataref, including the two above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
        }
        // String datarefs are ignored by this module
        protected override void ReceiveDataFromXplaneServer(string dataref, string value) { }
       
        /// <summary>
        /// Last cover and switch positions from X-Plane, -1 until received; the receive handler
        /// writes them and the input handler reads the cover.
        /// </summary>
        private float nws_Cover, nws_SW;

        // Custom Command input for NWS Switch
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Commands go out only with a connector, an enabled module and a local endpoint.
                if (this.moXPConnector != null && Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID) {
                            case CompDen.SW10:
                                // Hands both steering commands, the cached cover value (-1 if none
                                // yet) and the cover command to SendXP_SW2P_Pos.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                                break; }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Logs the failure with the module type and method instead of propagating.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }

        // Custom dataref calls for the PMDG 737NGX
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The base handler runs first and is called without the full variable list.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.Switch_NoseGearSteeringSwitch:
                    // Synced against the NORM event with false and against the ALT event with
                    // true.
                    SyncroSC_ToggleSW_2P(CompDen.SW10, PMDGEvents.EVT_OH_HYD_AUTONOSEWHEELSTEER_NORM, false, 1); // SWITCH NO: 270-Toggle NWS Switch
                    SyncroSC_ToggleSW_2P(CompDen.SW10, PMDGEvents.EVT_OH_HYD_AUTONOSEWHEELSTEER_ALT, true, 1);
                    break;
                default:
                    // Any other field is logged as not belonging to this module.
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data from PMDG that is not for the NWS. Variable: " + iField.ToString(), false));
                    break;
            }
        }

        // Custom Command input for PMDG NWS switch
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // A null pin is ignored before anything is sent.
            if (oPin == null) return;
            try
            {
                PMDGEvents _EvtID = 0;
                uint _uiData = 0;
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.SW10:
                        // Trace: with State false, NORM is sent with 1, then ALT follows with 0.
                        // With State true, only NORM is sent, with 0, since _EvtID stays 0.
                        if (!oPin.State) { _uiData = 1; _EvtID = PMDGEvents.EVT_OH_HYD_AUTONOSEWHEELSTEER_ALT; } else _uiData = 0;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_HYD_AUTONOSEWHEELSTEER_NORM, _uiData));
                        if (!oPin.State) _uiData = 0; else _uiData = 1;
                        break;
                }

                // Sends only an event chosen above; a zero id means nothing more to send.
                if ((int)_EvtID > 0) OnPmdgEvt(this, new PmdgEvtArgs(_EvtID, _uiData));
            }
            catch (Exception Exc)
            {
                // Logs the failure with the module type and method instead of propagating.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }
    }
}
