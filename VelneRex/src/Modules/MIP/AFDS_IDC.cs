/*
 * Connects one autoflight disconnect board of the MIP to three simulator links. The board has
 * three pushbuttons, a light-test switch and five LEDs. Input runs from BoardPin states to the
 * simulator in three ways: MapIFlyInput builds IFly panel commands, ManageSimCardDigInputXP begins
 * and ends ZiboCommands on the X-Plane connector, and ManageSimCardDigInputFS2020 raises
 * PmdgEvtArgs. Output runs the other way: ApplyIFlyData, ReceiveDataFromXplaneServer and
 * ReceivePmdgDataFromFS2020Server turn simulator state into light calls. Each path picks its side
 * from Location, which the constructor also uses to set Type. The X-Plane path keeps the last
 * annunciator values in fields so that every LED can be rebuilt from any single update.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;
using SimCards;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Left and Right boards mirror each other. The X-Plane and FS2020 paths treat any Location
    /// other than Left as the right side, while the IFly paths check the side for themselves.
    /// </summary>
    public class AFDS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last ap_disconnect value for this side. Together with xpApWarn it picks the red or green
        /// AP LED; like the other four fields it starts at 0, so both LEDs stay off until the
        /// datarefs arrive.
        /// </summary>
        private float miApVal;
        /// <summary>
        /// Last at_disconnect value for this side. It is paired with xpAtWarn to choose between the
        /// red and green A/T LEDs.
        /// </summary>
        private float miAtVal;
        /// <summary>
        /// Last at_fms_disconnect value for this side. It alone drives the FMC alert LED.
        /// </summary>
        private float miFmcVal;
        /// <summary>
        /// Last ap_warn value. Above zero it turns the lit AP LED red instead of green.
        /// </summary>
        private float xpApWarn;
        /// <summary>
        /// Last at_fms_warn value. Above zero it turns the lit A/T LED red instead of green, and it
        /// has no effect on the FMC alert LED.
        /// </summary>
        private float xpAtWarn;

        /// <summary>
        /// True only when Type and Location name the same side. The constructor sets Type only for
        /// Left or Right, so other locations keep the base Type.
        /// </summary>
        public override bool SupportsIFly =>
            (Type == SimModType.MIP_Autoflight_L && Location == ModLoc.Left) ||
            (Type == SimModType.MIP_Autoflight_R && Location == ModLoc.Right);
        public override bool ForgetIFlySelector(BoardPin pin, int position) => false;

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(
            BoardPin pin, int direction, int position)
        {
            // Unpacks the pin into plain values so that the static mapper below can run without a
            // BoardPin instance.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(
            ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag,
            int direction = 0, int position = -1)
        {
            // Only Left and Right boards map input; any other Location returns null.
            if (location != ModLoc.Left && location != ModLoc.Right) return null;
            // The side letter becomes part of the command name. For example, the AP button on a
            // Right board yields AUTOMATICFLIGHT_AUTOPILOT_DIS_R_LIGHT.
            string side = location == ModLoc.Right ? "R" : "L";
            if (type == CompType.Pushbutton)
            {
                // A pushbutton maps only on its command pin with state false, the same state that
                // begins commands in the X-Plane and FS2020 handlers. The other state returns
                // null.
                if (state || pin != CompPinDen.PushButton_Command) return null;
                if (id == CompDen.MIP_AP_A) return VelneRex.IFly.IFlyMapping.Command("AUTOMATICFLIGHT_AUTOPILOT_DIS_" + side + "_LIGHT", 0d, false, 0d);
                if (id == CompDen.MIP_AP_A_AT_Dis) return VelneRex.IFly.IFlyMapping.Command("AUTOMATICFLIGHT_AUTOTHROTTLE_DIS_" + side + "_LIGHT", 0d, false, 0d);
                if (id == CompDen.MIP_AP_FMC_ALERT) return VelneRex.IFly.IFlyMapping.Command("FMS_FMC_ALERT_" + side + "_LIGHT", 0d, false, 0d);
                return null;
            }
            // Accepts only the SW_To or SW_From pin with a position from 0 to 2. The value sent is
            // 2 - position, so position 0 sends 2, 1 sends 1 and 2 sends 0.
            if (type == CompType.Switch && (pin == CompPinDen.SW_To || pin == CompPinDen.SW_From) &&
                position >= 0 && position <= 2 && id == CompDen.MIP_AP_Dis_Light_Test_3PosSwitch)
                return VelneRex.IFly.IFlyMapping.MomentaryPosition("AUTOMATICFLIGHT_" + side + "_DISENGAGE_LIGHT_TEST_SET", 2 - position);
            return null;
        }

        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            // The static routine writes each lamp through this delegate, so it can drive lights
            // without holding an instance.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Unlike MapIFlyInput, this also accepts Center. Center reads index 0, the same as
            // Left.
            if (location != ModLoc.Center && location != ModLoc.Left && location != ModLoc.Right) return;
            // A null snapshot leaves connected false and data at its default, so every light below
            // is switched off.
            var connected = snapshot.HasValue;
            var data = snapshot.GetValueOrDefault();
            int idx = location == ModLoc.Right ? 1 : 0;
            // Wraps light so that a lamp is on only while connected and when Lamp accepts the
            // status byte.
            Action<CompDen, byte> send = (id, value) => light(id, connected && VelneRex.IFly.IFlyMapping.Lamp(value));
            // Side picks this board's entry from the per-side status using idx.
            var ap = VelneRex.IFly.IFlyMapping.Side(data.AP_Indicators_Light_Status, idx);
            var at = VelneRex.IFly.IFlyMapping.Side(data.AT_Indicators_Light_Status, idx);
            send(CompDen.MIP_AP_A_Light_Red, ap);
            send(CompDen.MIP_AP_A_AT_Dis_Red, at);
            // The green lamps skip Lamp: they light only for status 3 or 4. With ap = 3, for
            // example, green is on and red follows whatever Lamp(3) returns.
            light(CompDen.MIP_AP_A_Light_Green, connected && (ap == 3 || ap == 4));
            light(CompDen.MIP_AP_A_AT_Dis_Green, connected && (at == 3 || at == 4));
            send(CompDen.MIP_AP_FMC_ALERT, VelneRex.IFly.IFlyMapping.Side(data.FMC_Indicators_Light_Status, idx));
        }

        /// <summary>
        /// Sets Type only for Left or Right. Denomination is always AFDS.
        /// </summary>
        public AFDS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(
            oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "AFDS";
            if (oIdcMod.Location == ModLoc.Left)
                Type = SimModType.MIP_Autoflight_L;
            else if (oIdcMod.Location == ModLoc.Right)
                Type = SimModType.MIP_Autoflight_R;
        }

        /// <summary>
        /// MIP_AP_FMC_ALERT is registered twice, once as a pushbutton and once as an LED. Output
        /// calls pass CompType.Led to reach the lamp.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.MIP_AP_Dis_Light_Test_3PosSwitch, CompType.Switch, SwitchType.Switch2PosMom);
            AddComp(CompDen.MIP_AP_A, CompType.Pushbutton, PushbuttonType.Pushbutton_NO);
            AddComp(CompDen.MIP_AP_A_AT_Dis, CompType.Pushbutton, PushbuttonType.Pushbutton_NO);
            AddComp(CompDen.MIP_AP_FMC_ALERT, CompType.Pushbutton, PushbuttonType.Pushbutton_NO);
            AddComp(CompDen.MIP_AP_A_Light_Red, CompType.Led, LedType.Led5V);
            AddComp(CompDen.MIP_AP_A_Light_Green, CompType.Led, LedType.Led3V);
            AddComp(CompDen.MIP_AP_A_AT_Dis_Red, CompType.Led, LedType.Led5V);
            AddComp(CompDen.MIP_AP_A_AT_Dis_Green, CompType.Led, LedType.Led3V);
            AddComp(CompDen.MIP_AP_FMC_ALERT, CompType.Led, LedType.Led5V);
        }

        /// <summary>
        /// Subscribes six datarefs per side, each with 25. Other locations subscribe none here but
        /// still call base. The ap_discon_test dataref matches no branch in
        /// ReceiveDataFromXplaneServer, so it goes to the base handler.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.Left:
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_ap_discon_test1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_warn1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_disconnect1, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_warn1, 25);
                    break;
                case ModLoc.Right:
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_ap_discon_test2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_ap_warn2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_disconnect2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_at_fms_warn2, 25);
                    break;
            }

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref,
            float value)
        {
            // A disabled board ignores every dataref, including those the base would handle,
            // because it returns before any base call.
            if (!Enabled)
                return;

            // Any location other than Left compares against the names ending in 2, which matches
            // the Right branch of SubscribeXP.
            var isLeft = Location == ModLoc.Left;
            if (dataref == (isLeft ? "laminar/B738/annunciator/ap_disconnect1" : "laminar/B738/annunciator/ap_disconnect2")) 
                miApVal = value;
            else if (dataref == (isLeft ? "laminar/B738/annunciator/ap_warn1" : "laminar/B738/annunciator/ap_warn2")) 
                xpApWarn = value;
            else if (dataref == (isLeft ? "laminar/B738/annunciator/at_disconnect1" : "laminar/B738/annunciator/at_disconnect2")) 
                miAtVal = value;
            else if (dataref == (isLeft ? "laminar/B738/annunciator/at_fms_warn1" : "laminar/B738/annunciator/at_fms_warn2")) 
                xpAtWarn = value;
            else if (dataref == (isLeft ? "laminar/B738/annunciator/at_fms_disconnect1" : "laminar/B738/annunciator/at_fms_disconnect2")) 
                miFmcVal = value;
            else
            {
                // An unmatched dataref goes only to the base handler and returns without rewriting
                // the LEDs.
                base.ReceiveDataFromXplaneServer(dataref, value);
                return;
            }

            // Every matched update rebuilds all five LEDs from the cached fields. With
            // ap_disconnect 1 and ap_warn 0, green is on and red off; with ap_warn 1, red is on
            // and green off; with ap_disconnect 0, both are off whatever the warn value.
            SendDigOut(CompDen.MIP_AP_A_Light_Red, CompType.Led, miApVal > 0 && xpApWarn > 0);
            SendDigOut(CompDen.MIP_AP_A_Light_Green, CompType.Led, miApVal > 0 && xpApWarn <= 0);
            SendDigOut(CompDen.MIP_AP_A_AT_Dis_Red, CompType.Led, miAtVal > 0 && xpAtWarn > 0);
            SendDigOut(CompDen.MIP_AP_A_AT_Dis_Green, CompType.Led, miAtVal > 0 && xpAtWarn <= 0);
            SendDigOut(CompDen.MIP_AP_FMC_ALERT, CompType.Led, (miFmcVal > 0));
            // A matched dataref is also passed to the base handler, after the LEDs are set.
            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is dropped without a log entry unless both the connector and its LocalEP
                // are non-null.
                if (moXPConnector != null && moXPConnector?.LocalEP() != null)
                {
                    // Left uses the pilot commands. The else branch serves Right and any other
                    // location with the DiscR, COPLT and fms_light_fo commands.
                    if (Location == ModLoc.Left)
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.MIP_AP_Dis_Light_Test_3PosSwitch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    // A false state begins the command and true ends it, so the
                                    // simulator holds the test position for as long as the pin
                                    // stays false.
                                    case CompPinDen.SW_To:
                                        if (oPin.State == false)
                                            moXPConnector?.BeginCommand(ZiboCommands.B738_AP_DiscL_test_toward);
                                        else
                                            moXPConnector?.EndCommand(ZiboCommands.B738_AP_DiscL_test_toward);
                                        break;
                                    case CompPinDen.SW_From:
                                        if (oPin.State == false)
                                            moXPConnector?.BeginCommand(ZiboCommands.B738_AP_DiscL_test_away);
                                        else
                                            moXPConnector?.EndCommand(ZiboCommands.B738_AP_DiscL_test_away);
                                        break;
                                }

                                break;
                            // The FMC alert is a one-shot SendCommand on a false state; the true
                            // state sends nothing.
                            case CompDen.MIP_AP_FMC_ALERT:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fms_light_pilot);
                                break;
                            // AP disconnect is held from BeginCommand until EndCommand, mirroring
                            // the pin state.
                            case CompDen.MIP_AP_A:
                                {
                                    if (!oPin.State)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.B738_push_button_ap_disconnect);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.B738_push_button_ap_disconnect);
                                    }
                                }

                                break;
                            case CompDen.MIP_AP_A_AT_Dis:
                                {
                                    if (!oPin.State)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.B738_push_button_at_disconnect);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.B738_push_button_at_disconnect);
                                    }
                                }

                                break;
                        }
                    else
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.MIP_AP_Dis_Light_Test_3PosSwitch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.SW_To:
                                        if (oPin.State == false)
                                            moXPConnector.BeginCommand(ZiboCommands.B738_AP_DiscR_test_toward);
                                        else
                                            moXPConnector.EndCommand(ZiboCommands.B738_AP_DiscR_test_toward);
                                        break;
                                    case CompPinDen.SW_From:
                                        if (oPin.State == false)
                                            moXPConnector.BeginCommand(ZiboCommands.B738_AP_DiscR_test_away);
                                        else
                                            moXPConnector.EndCommand(ZiboCommands.B738_AP_DiscR_test_away);
                                        break;
                                }

                                break;
                            case CompDen.MIP_AP_FMC_ALERT:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fms_light_fo);
                                break;
                            case CompDen.MIP_AP_A:
                                {
                                    if (!oPin.State)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.B738_COPLT_push_button_ap_disconnect);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.B738_COPLT_push_button_ap_disconnect);
                                    }
                                }

                                break;
                            case CompDen.MIP_AP_A_AT_Dis:
                                {
                                    if (!oPin.State)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.B738_COPLT_push_button_at_disconnect);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.B738_COPLT_push_button_at_disconnect);
                                    }
                                }

                                break;
                        }
                }
            }
            catch (Exception ex)

            {
                // Exceptions are logged with Type and the failing method, then not rethrown, so
                // the caller keeps running after one bad pin.
                OnLogMessage(this, new FsLogEventArgs(
                    $"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(
            PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only the exact strings 0 and 1 are parsed; anything else, such as 2, leaves bVal
            // false and the LED off.
            bool bVal = false;
            switch (sVal)
            {
                case "0":
                    bVal = false;
                    break;
                case "1":
                    bVal = true;
                    break;
            }

            // The base handler runs before the side filtering, for every field, including fields
            // this switch ignores.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                // Each side follows only its own variables: the left ones on the Left board, the
                // right ones on the other.
                case PMDG_NG3_SimVar.IND_Autopilot_Switch_Light_L:
                    // The switch sync gets the raw sVal, not bVal, together with the same 1 that
                    // ManageSimCardDigInputFS2020 passes to SetValSC_ToggleSW_3P.
                    if (Location == ModLoc.Left) SyncroSC_ToggleSW_3P(CompDen.MIP_AP_Dis_Light_Test_3PosSwitch,sVal,
                        PMDGEvents.EVT_OH_FLT_CONTROL_L_AP_SWITCH_LIGHTS_TEST,1);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_Switch_Light_R:
                    if (Location != ModLoc.Left) SyncroSC_ToggleSW_3P(CompDen.MIP_AP_Dis_Light_Test_3PosSwitch,sVal,
                        PMDGEvents.EVT_OH_FLT_CONTROL_R_AP_SWITCH_LIGHTS_TEST,1);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_Autopilot_Left_Red:
                    if (Location == ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_Light_Red, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_Autopilot_Left_Green:
                    if (Location == ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_Light_Green, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_AutoThrottle_Left_Red:
                    if (Location == ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_AT_Dis_Red, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_AutoThrottle_Left_Green:
                    if (Location == ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_AT_Dis_Green, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_FMC_Alert_Light_Left:
                    if (Location == ModLoc.Left) SendDigOut(CompDen.MIP_AP_FMC_ALERT, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_Autopilot_Right_Red:
                    if (Location != ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_Light_Red, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_Autopilot_Right_Green:
                    if (Location != ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_Light_Green, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_AutoThrottle_Right_Red:
                    if (Location != ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_AT_Dis_Red, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_AutoThrottle_Right_Green:
                    if (Location != ModLoc.Left) SendDigOut(CompDen.MIP_AP_A_AT_Dis_Green, CompType.Led, bVal);
                    break;
                case PMDG_NG3_SimVar.IND_Autopilot_FMC_Alert_Light_Right:
                    if (Location != ModLoc.Left) SendDigOut(CompDen.MIP_AP_FMC_ALERT, CompType.Led, bVal);
                    break;
                default:
                    // The other side's variables match a case above and are dropped without a log
                    // entry. Only fields outside the list reach this log.
                    OnLogMessage(this,
                        new FsLogEventArgs(
                            "Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() +
                            " not managed", false));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // A null pin returns before the base handler runs.
            if (oPin == null)
                return;
            try
            {
                PMDGEvents evt = PMDGEvents.EMPTY;
                uint value = 0;
                // The base handler runs first for every pin, including those that match no case
                // below.
                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.MIP_AP_A:
                        // evt is set only on a false state; on true it stays EMPTY.
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Left)
                                evt = PMDGEvents.EVT_MIP_AFDS_AUTOPILOT_A_DISENGAGE_SWITCH_1;
                            else
                                evt = PMDGEvents.EVT_MIP_AFDS_AUTOPILOT_A_DISENGAGE_SWITCH_2;
                        }

                        // value is assigned in both states but is sent only when evt was set.
                        value = 0x20000000u;
                        break;
                    case CompDen.MIP_AP_A_AT_Dis:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Left)
                                evt = PMDGEvents.EVT_MIP_AFDS_AUTOPILOT_A_AT_DISENGAGE_SWITCH_1;
                            else
                                evt = PMDGEvents.EVT_MIP_AFDS_AUTOPILOT_A_AT_DISENGAGE_SWITCH_2;
                        }

                        value = 0x20000000u;
                        break;
                    case CompDen.MIP_AP_FMC_ALERT:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Left)
                                evt = PMDGEvents.EVT_MIP_AFDS_FMC_ALERT_CLEAR_1;
                            else
                                evt = PMDGEvents.EVT_MIP_AFDS_FMC_ALERT_CLEAR_2;
                        }

                        value = 0x20000000u;
                        break;
                    // The test switch sends on both pin states. Its value comes from
                    // SetValSC_ToggleSW_3P, not from the fixed constant used by the buttons.
                    case CompDen.MIP_AP_Dis_Light_Test_3PosSwitch:
                        if (Location == ModLoc.Left)
                            evt = PMDGEvents.EVT_OH_FLT_CONTROL_L_AP_SWITCH_LIGHTS_TEST;
                        else
                            evt = PMDGEvents.EVT_OH_FLT_CONTROL_R_AP_SWITCH_LIGHTS_TEST;
                        value = SetValSC_ToggleSW_3P(oPin, 1);
                        break;
                }

                // Raises an event only when evt's numeric value is above zero. This filters out
                // the cases left at EMPTY and pins with no matching case.
                if ((uint)evt > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(evt, value));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(
                    $"Exception {Type}: ManageSimCardDigInputFS2020: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, 
            List<PmdgData> oListVars2 = null)
        {
            // Passes miField, value and oListVars2 on unchanged, with false and
            // IND_Autopilot_Switch_Light_C as the only listed variable.
            ApplyPmdgModulePower(miField, value, oListVars2, false, new[] { PMDG_NG3_SimVar.IND_Autopilot_Switch_Light_C });
        }
    }
}
