/*
 * Connects a panel of two two-position disconnect switches, one three-position standby power
 * selector and three blue lamps to three simulator back ends: an IFly mapping through static
 * helpers, X-Plane datarefs and commands, and PMDG variables and events under FS2020. Hardware pin
 * changes become simulator commands or events, and simulator values come back as lamp outputs and
 * switch sync calls. For X-Plane the class keeps the last cover and switch positions, with -1
 * meaning not yet received. This lets the first hardware-to-simulator sync include the guard cover
 * once both values are known. UnSubscribeXP resets that state so the next subscription starts the
 * sequence again.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.IFly;
using SimCards;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Component letters: B is the standby power selector, C and D are the disconnect switches, and
    /// I, J and K are the lamps, as registered in AddComps and used by the X-Plane, PMDG and IFly
    /// lamp handlers.
    /// </summary>
    public class I5_IDC : SimMod_IDC
    {
        public override bool SupportsIFly => true;
        /// <summary>
        /// Guard cover positions last reported by X-Plane: -1 until the first report, any positive
        /// value stored as 1, and zero or negative values stored as received.
        /// </summary>
        private float dis1Cover;
        private float dis2Cover;
        private float stbPwrCover;

        /// <summary>
        /// True until the first cover report after construction or UnSubscribeXP; that report
        /// clears it, so cover reports can trigger at most one switch sync per subscription.
        /// </summary>
        private bool mb_dis1Cover;
        private bool mb_dis2Cover;
        private bool mb_stbPwrCover;
        /// <summary>
        /// Switch positions last reported by X-Plane, -1 until the first report; a late first cover
        /// report uses them as the known switch position.
        /// </summary>
        private float dis1SW;
        private float dis2SW;
        private float stbPwrSW;

        /// <summary>
        /// Returns true only for a B or C pin of a three-position switch whose position is
        /// negative; every other pin, and any position of zero or more, returns false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.D_SWITCH_3P
                && (pin.ConnectedPinDen == CompPinDen.B || pin.ConnectedPinDen == CompPinDen.C))
                return position < 0;
            return false;
        }

        /// <summary>
        /// Unpacks the pin and this module's location into the static mapper, so the same mapping
        /// can be called without an instance.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
            => MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                            pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Disconnect commands send 0 when the pin state is true and 1 when false; the standby
        /// value is 2 minus the position, so position 0 sends 2, 1 sends 1 and 2 sends 0.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.FWD_Ove) return null;

            // IDG #1 DRIVE DISCONNECT (155CK).
            if ((int)id == 387 && type == CompType.D_SWITCH_3P && pin == CompPinDen.E)
                return IFlyMapping.Command("ELECTRICAL_IDG_1_DISCONNECT_SET", state ? 0 : 1);
            // IDG #2 DRIVE DISCONNECT (156CK).
            if ((int)id == 388 && type == CompType.D_SWITCH_3P && pin == CompPinDen.E)
                return IFlyMapping.Command("ELECTRICAL_IDG_2_DISCONNECT_SET", state ? 0 : 1);
            // STANDBY PWR 3-position.
            if (((int)id == 383 && type == CompType.D_SWITCH_3P)
                && (pin == CompPinDen.B || pin == CompPinDen.C)
                && position >= 0 && position <= 2)
                return IFlyMapping.Command("ELECTRICAL_STANDBY_POWER_SET", (double)(2 - position));
            // Reached for unmatched components and for a standby position outside 0 to 2, so
            // callers must handle a null command, as they must for another location.
            return null;
        }

        /// <summary>
        /// Lamps are written through SetExternalLight, which fits the callback the static form
        /// takes.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
            => ApplyIFlyData(Location, data, SetExternalLight);

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_Ove) return;
            // A null snapshot is replaced by an empty instance only so the field reads below do
            // not dereference null; the snapshot != null checks then force all three lamps off.
            var d = snapshot ?? new IFlyData();
            light(CompDen.I, snapshot != null && IFlyMapping.Lamp(d.STANDBY_PWR_OFF_Light_Status));
            light(CompDen.J, snapshot != null && IFlyMapping.Lamp(IFlyMapping.ArrayValue(d.ENG_DRIVE_Light_Status, 0)));
            light(CompDen.K, snapshot != null && IFlyMapping.Lamp(IFlyMapping.ArrayValue(d.ENG_DRIVE_Light_Status, 1)));
        }

        public I5_IDC(CylaRix oCylaRix,
                Aircraft iSimMod,
                IdcModCfg oIdcMod,
                string sRef,
                SimMod_SCEth oFatherEthMod,
                XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Generator Drive and Standby Power Panel";
            Type = SimModType.I5_IDC;
            // -1 marks every cover and switch position as not yet received, which is the sentinel
            // the X-Plane handler tests.
            dis1Cover = dis2Cover = stbPwrCover = -1f;
            dis1SW = dis2SW = stbPwrSW = -1f;
            // Flags start true so the first cover report can still trigger a sync if the switch
            // position is already known.
            mb_dis1Cover = mb_dis2Cover = mb_stbPwrCover = true;
        }

        /// <summary>
        /// Registers the three switches and three lamps under the component letters that the
        /// handlers below switch on.
        /// </summary>
        public override void AddComps()
        {
            // C and D are alternate and B is symmetric, yet all three use the three-position
            // switch type, while C and D go through the two-position sync and send helpers.
            AddComp(CompDen.C, CompType.D_SWITCH_3P, SwitchType.ALTERNATE);
            AddComp(CompDen.D, CompType.D_SWITCH_3P, SwitchType.ALTERNATE);
            AddComp(CompDen.B, CompType.D_SWITCH_3P, SwitchType.SYMMETRIC);
            AddComp(CompDen.I, CompType.D_LED, LedType.FORECOLORED_BLUE ); // STANDBY PWR OFF Light Status (Blue!)
            AddComp(CompDen.J, CompType.D_LED, LedType.FORECOLORED_BLUE ); // ENG DRIVE Light Status (Blue!)
            AddComp(CompDen.K, CompType.D_LED, LedType.FORECOLORED_BLUE ); // ENG DRIVE Light Status (Blue!)
        }

        /// <summary>
        /// Subscribes the three annunciators, the three guard covers and the three switch
        /// positions, all with the same value 25, before the base subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_drive1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_drive2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_standby_pwr_off, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position3, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position4, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position5, 25);
            SubscribeXP(ZiboDataRefs.B738_one_way_switch_drive_disconnect1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_one_way_switch_drive_disconnect2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electric_standby_bat_pos, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued updates are dropped here and are not passed on to the base class.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Nothing is processed while the module is disabled, not even the base handler; exceptions
        /// are logged instead of being thrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // Standby selector cover: the value is clamped and stored, and if the
                        // switch position came first and this is the first cover report, the
                        // selector syncs using the raw cover value.
                        case "laminar/B738/button_switch/cover_position[3]":
                            if (value > 0f)
                                stbPwrCover = 1f;
                            else
                                stbPwrCover = value;
                            if (stbPwrSW > -1f && mb_stbPwrCover) SyncroHW_Switch3P_WithXplane(CompDen.B, stbPwrSW, ZiboCommands.B738_switch_standby_bat_left, ZiboCommands.B738_switch_standby_bat_right, true, 1, value, ZiboCommands.B738_button_switch_cover03);
                            // Cleared whether or not a sync ran, so a cover report that comes
                            // before the switch position leaves the initial sync to the switch
                            // case.
                            mb_stbPwrCover = false;
                            break;
                        // Same cover handling for disconnect switch C, with its own cover command.
                        case "laminar/B738/button_switch/cover_position[4]":
                            if (value > 0f)
                                dis1Cover = 1f;
                            else
                                dis1Cover = value;
                            if (dis1SW > -1f && mb_dis1Cover) SyncroHW_Switch2P_WithXplane(CompDen.C, dis1SW, ZiboCommands.B738_one_way_switch_drive_disconnect1, ZiboCommands.B738_one_way_switch_drive_disconnect1_off, value, ZiboCommands.B738_button_switch_cover04);
                            mb_dis1Cover = false;
                            break;
                        // Same cover handling for disconnect switch D.
                        case "laminar/B738/button_switch/cover_position[5]":
                            if (value > 0f)
                                dis2Cover = 1f;
                            else
                                dis2Cover = value;
                            if (dis2SW > -1f && mb_dis2Cover) SyncroHW_Switch2P_WithXplane(CompDen.D, dis2SW, ZiboCommands.B738_one_way_switch_drive_disconnect2, ZiboCommands.B738_one_way_switch_drive_disconnect2_off, value, ZiboCommands.B738_button_switch_cover05);
                            mb_dis2Cover = false;
                            break;
                        // Any positive annunciator value is reduced to 1 before driving lamp J;
                        // zero or negative values pass unchanged.
                        case "laminar/B738/annunciator/drive1":
                            if (value > 0f) value = 1f;
                            SendDigOut(CompDen.J, CompType.D_OUTPUT, value);
                            break;
                        // Same clamp for lamp K.
                        case "laminar/B738/annunciator/drive2":
                            if (value > 0f) value = 1f;
                            SendDigOut(CompDen.K, CompType.D_OUTPUT, value);
                            break;
                        // Same clamp for lamp I.
                        case "laminar/B738/annunciator/standby_pwr_off":
                            if (value > 0f) value = 1f;
                            SendDigOut(CompDen.I, CompType.D_OUTPUT, value);
                            break;
                        case "laminar/B738/electric/standby_bat_pos":
                            // Example: cover 0 arrives first, so nothing syncs there because
                            // stbPwrSW is still -1; switch 1 then arrives with stbPwrCover 0 and
                            // stbPwrSW -1, so this call includes the cover, and every later switch
                            // report takes the call without it.
                            if (stbPwrCover > -1f && stbPwrSW == -1f) SyncroHW_Switch3P_WithXplane(CompDen.B, value, ZiboCommands.B738_switch_standby_bat_left, ZiboCommands.B738_switch_standby_bat_right, true, 1, stbPwrCover, ZiboCommands.B738_button_switch_cover03);
                            else SyncroHW_Switch3P_WithXplane(CompDen.B, value, ZiboCommands.B738_switch_standby_bat_left, ZiboCommands.B738_switch_standby_bat_right, true, 1);
                            // Stored after the sync, so the next switch report and any later first
                            // cover report treat the switch as known.
                            stbPwrSW = value;
                            break;
                        case "laminar/B738/one_way_switch/drive_disconnect1_pos":
                            // Disconnect switches follow the same first-report rule; the call
                            // without a cover passes false and true instead.
                            if (dis1Cover > -1f && dis1SW == -1f) SyncroHW_Switch2P_WithXplane(CompDen.C, value, ZiboCommands.B738_one_way_switch_drive_disconnect1, ZiboCommands.B738_one_way_switch_drive_disconnect1_off, dis1Cover, ZiboCommands.B738_button_switch_cover04);
                            else SyncroHW_Switch2P_WithXplane(CompDen.C, value, ZiboCommands.B738_one_way_switch_drive_disconnect1, ZiboCommands.B738_one_way_switch_drive_disconnect1_off, false, true);
                            dis1SW = value;
                            break;
                        case "laminar/B738/one_way_switch/drive_disconnect2_pos":
                            if (dis2Cover > -1f && dis2SW == -1f) SyncroHW_Switch2P_WithXplane(CompDen.D, value, ZiboCommands.B738_one_way_switch_drive_disconnect2, ZiboCommands.B738_one_way_switch_drive_disconnect2_off, dis2Cover, ZiboCommands.B738_button_switch_cover05);
                            else SyncroHW_Switch2P_WithXplane(CompDen.D, value, ZiboCommands.B738_one_way_switch_drive_disconnect2, ZiboCommands.B738_one_way_switch_drive_disconnect2_off, false, true);
                            dis2SW = value;
                            break;
                    }

                    // Every dataref, whether handled above or not, also reaches the base handler
                    // after the switch.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {e.Message} / {e.TargetSite}"));
            }
        }

        /// <summary>
        /// A hardware switch change is sent to X-Plane only when a connector with a local endpoint
        /// exists and the module is enabled.
        /// </summary>
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try {
                if (moXPConnector != null && Enabled && moXPConnector?.LocalEP() != null)
                    switch (oPin.ConnectedCompID) {
                        case CompDen.B:
                            // The stored cover value goes with each command and is still -1 if
                            // X-Plane has not reported that cover yet.
                            SendXP_SW3P_Pos(oPin, ZiboCommands.B738_switch_standby_bat_left, ZiboCommands.B738_switch_standby_bat_right, stbPwrCover, ZiboCommands.B738_button_switch_cover03);
                            break;
                        case CompDen.C:
                            SendXP_SW2P_Pos(oPin, ZiboCommands.B738_one_way_switch_drive_disconnect1, ZiboCommands.B738_one_way_switch_drive_disconnect1_off, dis1Cover, ZiboCommands.B738_button_switch_cover04);
                            break;
                        case CompDen.D:
                            SendXP_SW2P_Pos(oPin, ZiboCommands.B738_one_way_switch_drive_disconnect2, ZiboCommands.B738_one_way_switch_drive_disconnect2_off, dis2Cover, ZiboCommands.B738_button_switch_cover05);
                            break;
                    }
            }catch (Exception e) {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {e.Message} / {e.TargetSite}"));
            }

        }

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// After the base unsubscribes, every position returns to the -1 sentinel and the cover
        /// flags are re-armed, so a later subscription repeats the initial sync sequence.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            dis1Cover = -1f;
            dis2Cover = -1f;
            stbPwrCover = -1f;    
            dis1SW = -1f;
            dis2SW = -1f;
            stbPwrSW = -1f;
            mb_dis1Cover = true;
            mb_dis2Cover = true;
            mb_stbPwrCover = true;
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Only the exact string "1" gives true; "0", any other text or null give false.
                bool BIValue = false;
                if (sVal == "0") BIValue = false;
                else if (sVal == "1") BIValue = true;
                // The base handler runs first and gets a null list in place of AllPmdgData.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                switch (iField)
                {
                    // A switch status change resyncs hardware switch C against its guard and
                    // switch events; D follows the same pattern, and B uses the three-position
                    // helper with argument 1.
                    case PMDG_NG3_SimVar.EICAS_EngineX_GEN_DRIVE_DISC_Status:
                        SyncroSC_ToggleSW_WithGuard2P(
                            CompDen.C, PMDGEvents.EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_GUARD_SET,
                            PMDGEvents.EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_SW_SET);
                        break;
                    case PMDG_NG3_SimVar.EICAS_EngineY_GEN_DRIVE_DISC_Status:
                        SyncroSC_ToggleSW_WithGuard2P(
                            CompDen.D, PMDGEvents.EVT_OH_ELECTRICAL_ENGINEY_GEN_DRIVE_DISC_GUARD_SET,
                            PMDGEvents.EVT_OH_ELECTRICAL_ENGINEY_GEN_DRIVE_DISC_SW_SET);
                        break;
                    case PMDG_NG3_SimVar.EICAS_ST_PWR_SELECTOR_Status:
                        SyncroSC_ToggleSW_WithGuard3P(
                            CompDen.B,
                            PMDGEvents.EVT_OH_ELECTRICAL_STANDBY_POWER_SET,
                            PMDGEvents.EVT_OH_ELECTRICAL_STANDBY_POWER_GUARD_SET,
                            1
                        );
                        break;
                    case PMDG_NG3_SimVar.EICAS_STANDBY_PWR_OFF_Light_Status:
                        SendDigOut(CompDen.I, CompType.D_OUTPUT, BIValue);
                        break;
                    // Lights0 drives lamp J and Lights1 drives lamp K.
                    case PMDG_NG3_SimVar.EICAS_ENG_DRIVE_Lights1_Status:
                        SendDigOut(CompDen.K, CompType.D_OUTPUT, BIValue);
                        break;
                    case PMDG_NG3_SimVar.EICAS_ENG_DRIVE_Lights0_Status:
                        SendDigOut(CompDen.J, CompType.D_OUTPUT, BIValue);
                        break;
                    // Any field not listed is logged as not managed after the base handler has
                    // already seen it.
                    default:
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {e.Message} / {e.TargetSite}"));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored before the base handler is called.
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020"));
                    return;
                }

                // The guard event is collected here and sent after the switch statement, so it
                // always follows the switch event it belongs with.
                var PMDGEventType = PMDGEvents.NONE;
                uint PMDGEventParam = 0;
                base.ManageSimCardDigInputFS2020(oPin);
                
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.C: // IDG #1 DRIVE DISCONNECT 155CK
                        // Pin state false sends switch value 1 and then queues a guard event with
                        // 0; state true sends switch value 0 and leaves the guard alone.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_SW_SET, 1));
                            PMDGEventParam = 0;
                            PMDGEventType = PMDGEvents.EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_GUARD_SET;
                        }
                        else OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELECTRICAL_ENGINEX_GEN_DRIVE_DISC_SW_SET, 0));
                        break;
                    case CompDen.D: // IDG #2 DRIVE DISCONNECT 156CK
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELECTRICAL_ENGINEY_GEN_DRIVE_DISC_SW_SET, 1));
                            PMDGEventParam = 0;
                            PMDGEventType = PMDGEvents.EVT_OH_ELECTRICAL_ENGINEY_GEN_DRIVE_DISC_GUARD_SET;
                        }
                        else OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELECTRICAL_ENGINEY_GEN_DRIVE_DISC_SW_SET, 0));
                        break;
                    case CompDen.B: // STANDBY PWR 3P 150KH
                        // The standby selector goes through the three-position helper with
                        // argument 2, unlike the 1 used on the PMDG sync path.
                        SendSCEvent_ToggleSW_WithGuard_3P(oPin, 2, PMDGEvents.EVT_OH_ELECTRICAL_STANDBY_POWER_SET, PMDGEvents.EVT_OH_ELECTRICAL_STANDBY_POWER_GUARD_SET);
                        break;
                }

                // Skipped for B, for state true and for any other component, all of which leave
                // the type at NONE.
                if (PMDGEventType != PMDGEvents.NONE)
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEventType, PMDGEventParam));
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {e.Message} / {e.TargetSite}"));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Passes the two drive annunciators, the standby power off annunciator and the two IDG
            // disconnect switches to ApplyPmdgModulePower, together with false.
            ApplyPmdgModulePower(miField, value, oListVars2, false,
                PMDG_NG3_SimVar.ELEC_annunDRIVE_0,
                PMDG_NG3_SimVar.ELEC_annunDRIVE_1,
                PMDG_NG3_SimVar.ELEC_annunSTANDBY_POWER_OFF,
                PMDG_NG3_SimVar.ELEC_IDGDisconnectSw_0,
                PMDG_NG3_SimVar.ELEC_IDGDisconnectSw_1);
        }
    }
}
