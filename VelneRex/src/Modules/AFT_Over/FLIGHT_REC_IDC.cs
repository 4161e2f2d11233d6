/*
 * Drives the flight recorder panel: two pushbuttons (ID__628, ID__629), a two-position switch with
 * a cover (ID__630) and one lamp (ID__632), bridged to the X-Plane, FS2020 and IFly paths. On the
 * X-Plane path, dcSW and dcCover hold the last switch and cover positions and start at -1, meaning
 * not yet received. Once both have arrived, whichever update completes the pair calls
 * SyncroHW_Switch2P_WithXplane. UnSubscribeXP restores the -1 markers so a new subscription syncs
 * again. Hardware switch moves sent to X-Plane reuse dcCover, and the static IFly helpers act only
 * for L_UPPER_ELEC_RACK_FRONT.
 */
using System;
using System.Collections.Generic;
using SimCards;
using VelneRex.Events;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.IFly;


namespace VelneRex.Modules.AFT_Over
{
    public class FLIGHT_REC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover position, with any positive value stored as 1; it is -1 until the first cover
        /// update.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// True until the first cover update after construction or UnSubscribeXP. Only that first
        /// cover update may trigger a sync.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last switch position received; -1 means none yet, and the cover handler tests this
        /// before syncing.
        /// </summary>
        private float dcSW;

        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for three-state LEFT or RIGHT pins with a negative position. ID__630
        /// is added as a plain SWITCH, so its P_SW pin returns false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.SWITCH
                && (pin.ConnectedPinDen == CompPinDen.P_3_STATE_SW_SWITCH_POSITION_LEFT
                    || pin.ConnectedPinDen == CompPinDen.P_3_STATE_SW_SWITCH_POSITION_RIGHT))
                return position < 0;
            return false;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Delegates to the static mapper, supplying this module's Location.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                pin.State, pin.Tag, direction, position);
        }

        static public IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            // Other locations return null. For ID__630, state true maps to 0 and false to 1 in
            // INSTRUMENT_FLIGHT_RECORD_MODE_SET. ID__628 and ID__629 return their test command
            // only when state is false; the opposite edge returns null, so only one edge of each
            // button sends a command.
            if (location != ModLoc.L_UPPER_ELEC_RACK_FRONT) return null;
            if (id == CompDen.ID__630 && type == CompType.SWITCH && pin == CompPinDen.P_SW)
                return IFlyMapping.Command("INSTRUMENT_FLIGHT_RECORD_MODE_SET", state ? 0 : 1, true, 1);
            if (id == CompDen.ID__628 && type == CompType.PUSHBUTTON && pin == CompPinDen.P_SW && !state)
                return IFlyMapping.Command("WARNING_AIRSPEED_TEST1", 0, false, 0);
            if (id == CompDen.ID__629 && type == CompType.PUSHBUTTON && pin == CompPinDen.P_SW && !state)
                return IFlyMapping.Command("WARNING_AIRSPEED_TEST2", 0, false, 0);
            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => { SetExternalLight(id, value); });
        }

        static public void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // A null snapshot sets ID__632 off; other locations leave the lamp untouched.
            if (location != ModLoc.L_UPPER_ELEC_RACK_FRONT) return;
            bool have = snapshot.HasValue;
            IFlyData r = snapshot ?? default;
            light(CompDen.ID__632, have && IFlyMapping.Lamp(r.Flight_Recorder_Light_Status));
        }
        public FLIGHT_REC_IDC(CylaRix oCylaRix,
            Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Flight Recorder Panel";
            Type = SimModType.FLIGHTREC_IDC;
            // These are the same starting values that UnSubscribeXP restores, so a fresh module
            // and a resubscribed one behave alike.
            dcSW = -1;
            dcCover = -1;
            mbCover = true;

        }

        public override void AddComps()
        {
            AddComp(CompDen.ID__628, CompType.PUSHBUTTON, PushbuttonType.TYPE1);
            AddComp(CompDen.ID__629, CompType.PUSHBUTTON, PushbuttonType.TYPE1);
            // ID__630 is the only switch, and both the X-Plane and FS2020 handlers sync it against
            // the simulator.
            AddComp(CompDen.ID__630, CompType.SWITCH, SwitchType.TYPE1);
            AddComp(CompDen.ID__632, CompType.LED, LedType.TYPE_3);

        }

        public override void SubscribeXP()
        {
            // Subscribes the lamp, switch and cover datarefs before the base ones. Both the switch
            // and the cover value must arrive before the sync in ReceiveDataFromXplaneServer runs.
            SubscribeXP(ZiboDataRefs.B738_annunciator_fdr_off, 0x19);
            SubscribeXP(ZiboDataRefs.B738_switches_fdr_pos, 0x19);
            SubscribeXP(ZiboDataRefs.B738_switches_fdr_cover_pos, 0x19);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/switches/fdr_cover_pos":
                            // Any positive cover value is stored as 1; zero and negative values
                            // are stored as they are.
                            if (value > 0f)
                            {
                                dcCover = 1;
                            }
                            else
                            {
                                dcCover = value;
                            }
                            // Syncs only when a switch position is already known and this is the
                            // first cover update. The raw cover value is passed, not the clamped
                            // one. Example: fdr_pos 1 arrives first, so dcSW is 1; cover 0.5 then
                            // syncs with switch 1 and cover 0.5.
                            if (dcSW > -1 && mbCover)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ID__630, dcSW, ZiboCommands.B738_toggle_switch_fdr, value, ZiboCommands.B738_toggle_switch_fdr_cover, true);
                            }
                            // Cleared after every cover update, so later cover changes never reach
                            // the sync above.
                            mbCover = false;
                            break;

                        case "laminar/B738/annunciator/fdr_off":
                            SendDigOut(CompDen.ID__632, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/switches/fdr_pos":
                            // Syncs only when the cover is already known and no switch value has
                            // been stored yet. Example: cover 0 arrives first, leaving dcCover at
                            // 0 without a sync; fdr_pos 1 then syncs with switch 1 and cover 0.
                            if (dcCover > -1 && dcSW == -1)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ID__630, value, ZiboCommands.B738_toggle_switch_fdr, dcCover, ZiboCommands.B738_toggle_switch_fdr_cover, true);
                            }
                            // Stored after the test, so the -1 check above still sees the previous
                            // value.
                            dcSW = value;
                            break;

                        default:
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }


        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (!(moXPConnector == null) && Enabled)
                {
                    if (!(moXPConnector.LocalEP() == null))
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.ID__628:
                                // State false begins command 73 and state true ends it, so the
                                // command stays held while the pin is false; ID__629 does the same
                                // with 74.
                                if (!oPin.State)
                                {
                                    moXPConnector?.BeginCommand(73f);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(73f);
                                }
                                break;
                            case CompDen.ID__629:
                                if (!oPin.State)
                                {
                                    moXPConnector?.BeginCommand(74f);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(74f);
                                }
                                break;
                            case CompDen.ID__630:
                                // Passes the cached cover position, which is -1 until the first
                                // cover update after subscribing.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_fdr, dcCover, ZiboCommands.B738_toggle_switch_fdr_cover);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                _ = Power;
            }
            catch (Exception)
            {
                throw;
            }
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Restores the not-received markers so the next subscription repeats the switch and
            // cover sync.
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bVal = false;
                // Only "0" and "1" are parsed; any other string leaves bVal false.
                if(sVal == "0")
                {
                    bVal = false;
                }
                else if(sVal == "1")
                {
                    bVal = true;
                }
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.STALL_WARNING_21:
                        // STALL_WARNING_21 triggers a sync of the ID__630 switch with the recorder
                        // OFF/ON events, and bVal is not used for it. STALL_WARNING_22 drives the
                        // ID__632 lamp, and any other field is logged as not managed.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.ID__630, PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_FLIGHT_RECORDER_SWITCH_OFF, PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_FLIGHT_RECORDER_SWITCH_ON, false, true);
                        break;
                    case PMDG_NG3_SimVar.STALL_WARNING_22:
                        SendDigOut(CompDen.ID__632, CompType.DIGITAL_OUTPUT, bVal);
                        break;

                    default:
                        OnLogMessage(this, new FsLogEventArgs(Convert.ToString("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"), false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                PMDGEvents eControlType = PMDGEvents.EVT_NOT_USED;
                uint addVal = 0;
                // The base handler runs for every non-null pin before the local mapping.
                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ID__628: //CAS reset button central
                        eControlType = PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_MASTER_WARNING_CENTER_RESET_SWITCH;
                        // Both reset buttons send the same values, each with its own event: state
                        // false gives 0x20000000 and state true gives 0x20000.
                        if (!oPin.State)
                        {
                            addVal = 0x20000000;
                        }
                        else
                        {
                            addVal = 0x20000;
                        }
                        break;

                    case CompDen.ID__629: //CAS reset button left
                        eControlType = PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_MASTER_WARNING_LEFT_RESET_SWITCH;
                        if (!oPin.State)
                        {
                            addVal = 0x20000000;
                        }
                        else
                        {
                            addVal = 0x20000;
                        }
                        break;

                    case CompDen.ID__630: //FDR FLIGHT RECORD/CVR ERASE SWITCH
                        // State false sends SWITCH_OFF with 1 and, after the switch, SWITCH_ON
                        // with 1. State true sends only SWITCH_OFF with 0, because eControlType
                        // stays EVT_NOT_USED.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_FLIGHT_RECORDER_SWITCH_OFF, 1u));
                            addVal = 1;
                            eControlType = PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_FLIGHT_RECORDER_SWITCH_ON;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_21_ANNUNCIATOR_PANEL_FLIGHT_RECORDER_SWITCH_OFF, 0u));
                            addVal = 0;
                        }
                        break;
                }
                // Components without a case, and the ID__630 state-true branch, skip this final
                // event.
                if (eControlType != PMDGEvents.EVT_NOT_USED)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(eControlType, addVal));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only the ECAM_SD field sets Power, which takes the value unchanged; every other
            // field is ignored.
            if (miField == PMDG_NG3_SimVar.ECAM_SD)
            {
                Power = value;
            }
        }
    }
}
