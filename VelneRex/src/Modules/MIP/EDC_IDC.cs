/*
 * Connects the EDC hardware module to three simulator paths: static IFly input and lamp mapping,
 * X-Plane via datarefs and commands, and FS2020 via PMDG variables and events. Hardware pin
 * changes come in through TranslateIFlyInput, ManageSimCardDigInputXP and
 * ManageSimCardDigInputFS2020, which turn them into simulator commands or events. Simulator
 * updates come back through ReceiveIFlyData, ReceiveDataFromXplaneServer and
 * ReceivePmdgDataFromFS2020Server, which drive the two LEDs and bring the rotaries back in line.
 * The three rotary position fields are shared: the X-Plane receive path writes them, and the
 * X-Plane input path passes them by ref to SendXP_RotPos3. AddComps must have registered the
 * components before FindComponent and the pin handlers can find them by CompDen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Specialises SimMod_IDC for the EDC module, mapping each registered component to the
    /// commands, events and lamps of each simulator.
    /// </summary>
    public class EDC_IDC : SimMod_IDC
    {

        /// <summary>
        /// Last autobrake knob position reported by X-Plane. The receive path sets it, and the
        /// hardware rotary handler passes it by ref to SendXP_RotPos3, so both directions read and
        /// update the same value.
        /// </summary>
        private float autoBrk_RotPrevPos;
        /// <summary>
        /// Last N1 set source position from X-Plane, shared the same way with the EDC_SRCTOGSW
        /// input handler.
        /// </summary>
        private float n1Set_RotPrevPos;
        /// <summary>
        /// Last speed reference position from X-Plane, shared the same way with the EDC_SPDTOGSW
        /// input handler.
        /// </summary>
        private float spdRef_RotPrevPos;

        /// <summary>
        /// IFly is offered only for an EDC module placed at MIP_L, which is also the only location
        /// MapIFlyInput accepts.
        /// </summary>
        public override bool SupportsIFly => Type == SimModType.EDC && Location == ModLoc.MIP_L;

        /// <summary>
        /// Returns false for every pin and position.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position) => false;

        /// <summary>
        /// Unpacks the pin's fields and passes them, with this module's location, to the static
        /// MapIFlyInput, so the mapping works on plain values rather than on a BoardPin.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
            MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Returns a command for each recognised input and null for everything else. Callers must
        /// treat null as "no command".
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(
            ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Inputs from any location other than the left MIP produce no command.
            if (location != ModLoc.MIP_L)
                return null;

            if (type == CompType.PUSHBUTTON)
            {
                // A pushbutton acts only on its espON pin going to state false, the same level the
                // other input handlers in this file act on. A release (true) or any other pin
                // gives null.
                if (state || pin != CompPinDen.espON)
                    return null;

                // Only the three MFD buttons are mapped. EDC_AD and EDC_BLDSYNC reach the final
                // null.
                if (id == CompDen.EDC_MFDENG)
                    return IFlyMapping.Command("INSTRUMENT_MFD_ENG", 0, false, 0);
                if (id == CompDen.EDC_MFDSTS)
                    return IFlyMapping.Command("INSTRUMENT_MFD_SYS", 0, false, 0);
                if (id == CompDen.EDC_MFDCR)
                    return IFlyMapping.Command("INSTRUMENT_MFD_CR", 0, false, 0);

                return null;
            }

            if (type == CompType.ROTARY)
            {
                // The autobrake position is the pin's Tag parsed as an integer and kept only
                // within 0 to 5. For example, tag "3" on the false state gives GEAR_AUTOBRAKE_SET
                // with 3, while tag "6", a non-numeric tag or a true state gives null.
                if (id != CompDen.EDC_AB_ROTARY || state || !int.TryParse(tag, out var brakePos) || brakePos < 0 || brakePos > 5)
                    return null;

                return IFlyMapping.Command("GEAR_AUTOBRAKE_SET", brakePos, true, 0);
            }

            // The three-position switch is mapped only for EDC_AFSW, only on its binON or ternON
            // pin, and only when the position argument is 0, 1 or 2. The default position of -1
            // therefore never matches.
            if (type == CompType.SWITCH_3P_SC &&
                (pin == CompPinDen.sw3p_binON || pin == CompPinDen.sw3p_ternON) &&
                position >= 0 && position <= 2 && id == CompDen.EDC_AFSW)
            {
                // The validated position is handed on unchanged as a momentary fuel-flow setting.
                return IFlyMapping.MomentaryPosition("ENGAPU_FUEL_FLOW_SET", position);
            }

            // Any other component type, such as an encoder or LED, maps to nothing.
            return null;
        }

        /// <summary>
        /// Routes lamp states to SetExternalLight through the shared static ApplyIFlyData.
        /// </summary>
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data) =>
            ApplyIFlyData(Location, data, SetExternalLight);

        /// <summary>
        /// Accepts the left, centre and right MIP, which is wider than the input mapping, which
        /// accepts only the left MIP.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.MIP_L && location != ModLoc.MIP_C && location != ModLoc.MIP_R)
                return;

            // A null snapshot means no IFly connection. The data then takes the struct's default,
            // but connected is false.
            var connected = snapshot.HasValue;
            var data = snapshot.GetValueOrDefault();

            // Because of the connected check, a null snapshot turns every lamp off whatever the
            // default bytes hold. When connected, IFlyMapping.Lamp decides each lamp from its
            // status byte.
            void light3(CompDen id, byte value) => light(id, connected && IFlyMapping.Lamp(value));

            // The autobrake disarm status drives EDC_AD_LIGHT and the anti-skid inop status drives
            // EDC_AF_LIGHT.
            light3(CompDen.EDC_AD_LIGHT, data.AUTO_BRAKE_DISARM_Light_Status);
            light3(CompDen.EDC_AF_LIGHT, data.ANTISKID_INOP_Light_Status);
        }

        /// <summary>
        /// Sets the module's denomination and type, which SupportsIFly and the log messages depend
        /// on, and starts all three shared rotary positions at 0 until X-Plane reports them.
        /// </summary>
        public EDC_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "EDC";
            Type = SimModType.EDC;
            //
            autoBrk_RotPrevPos = 0;
            n1Set_RotPrevPos = 0;
            spdRef_RotPrevPos = 0;
        }

        /// <summary>
        /// Registers every component the handlers below look up. A CompDen that is not added here
        /// cannot be found by FindComponent.
        /// </summary>
        public override void AddComps()
        {
            EncoderType oEncType;
            // The encoder type is chosen by a substring test on Version. "V2.1" contains "V2" and
            // gets ENC_SEL, any string containing "V1" also matches, and a version with none of
            // the three gets ENC_SEL_MPS.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3"))
            {
                oEncType = EncoderType.ENC_SEL;
            }
            else
            {
                oEncType = EncoderType.ENC_SEL_MPS;
            }


            // Both encoders use the same encoder type. EDC_TOGSW is registered as an encoder even
            // though its name reads like a toggle switch.
            AddComp(CompDen.EDC_SPDENC, CompType.ENCODER, oEncType);
            AddComp(CompDen.EDC_TOGSW, CompType.ENCODER, oEncType);
            //
            AddComp(CompDen.EDC_AD, CompType.PUSHBUTTON, PushbuttonType.PBSC_PUSH);
            AddComp(CompDen.EDC_MFDENG, CompType.PUSHBUTTON, PushbuttonType.PBSC_PUSH);
            AddComp(CompDen.EDC_BLDSYNC, CompType.PUSHBUTTON, PushbuttonType.PBSC_PUSH);
            AddComp(CompDen.EDC_MFDSTS, CompType.PUSHBUTTON, PushbuttonType.PBSC_PUSH);
            AddComp(CompDen.EDC_MFDCR, CompType.PUSHBUTTON, PushbuttonType.PBSC_PUSH);
            // The speed reference and N1 source selectors are rotaries with ONLY_SC. The FS2020
            // handlers read their active pin as one of the sw3p_* denominations.
            AddComp(CompDen.EDC_SPDTOGSW, CompType.ROTARY, RotaryType.ONLY_SC);
            AddComp(CompDen.EDC_SRCTOGSW, CompType.ROTARY, RotaryType.ONLY_SC);
            // The autobrake knob is a LINEAL rotary, and its Tag feeds the IFly position parse.
            AddComp(CompDen.EDC_AB_ROTARY, CompType.ROTARY, RotaryType.LINEAL);
            //
            AddComp(CompDen.EDC_AFSW, CompType.SWITCH_3P_SC, SwitchType.LEVER);
            //
            AddComp(CompDen.EDC_AD_LIGHT, CompType.LED, LedType.EDC_LIGHT);
            AddComp(CompDen.EDC_AF_LIGHT, CompType.LED, LedType.EDC_LIGHT);
        }

        /// <summary>
        /// Subscribes the three rotary positions and the two annunciators, each with the argument
        /// 25, then lets the base class add its own subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_autobrake_autobrake_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_n1_set_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_spd_ref, 25);
            SubscribeXP(ZiboDataRefs.B738_autobrake_autobrake_disarm, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_anti_skid_inop, 25);
            //
            base.SubscribeXP();
        }

        /// <summary>
        /// Every exception is logged with its message and TargetSite and is not rethrown. Nothing
        /// runs while the module is disabled.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        //AutoBrake
                        case ZiboDataRefs.B738_autobrake_autobrake_pos:
                            //Update Previous value
                            autoBrk_RotPrevPos = value;
                            // The value is stored first, so the field that SendXP_RotPos3 later
                            // receives by ref already holds the simulator's position when
                            // SyncroHW_Rotary_WithXplane brings the hardware into line.
                            SyncroHW_Rotary_WithXplane(
                                CompDen.EDC_AB_ROTARY,
                                value,
                                ZiboCommands.B738_knob_autobrake_up,
                                ZiboCommands.B738_knob_autobrake_dn,
                                true);
                            break;
                        //N1 Set Sel
                        case ZiboDataRefs.B738_toggle_switch_n1_set_source:
                            //Update Previous value
                            n1Set_RotPrevPos = value;
                            // The commands are passed in the same order (right, then left) as in
                            // the matching SendXP_RotPos3 call in ManageSimCardDigInputXP.
                            // Changing one call without the other would reverse a direction.
                            SyncroHW_Rotary_WithXplane(
                                CompDen.EDC_SRCTOGSW,
                                value,
                                ZiboCommands.B738_toggle_switch_n1_set_source_right,
                                ZiboCommands.B738_toggle_switch_n1_set_source_left,
                                true);
                            break;
                        //Speed Ref
                        case ZiboDataRefs.B738_toggle_switch_spd_ref:
                            //Update Previous value
                            spdRef_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(
                                CompDen.EDC_SPDTOGSW,
                                value,
                                ZiboCommands.B738_toggle_switch_spd_ref_right,
                                ZiboCommands.B738_toggle_switch_spd_ref_left,
                                true);
                            break;
                        //AutoBrakeDisarmed
                        case ZiboDataRefs.B738_autobrake_autobrake_disarm:
                            // The raw dataref float goes straight to SendDigOut as the disarm
                            // light's output value.
                            SendDigOut(CompDen.EDC_AD_LIGHT, CompType.DIG_OUTPUT, value);
                            break;
                        //AntiSkid Inop
                        case ZiboDataRefs.B738_annunciator_anti_skid_inop:
                            // The anti-skid inop annunciator drives EDC_AF_LIGHT in the same way.
                            SendDigOut(CompDen.EDC_AF_LIGHT, CompType.DIG_OUTPUT, value);
                            break;
                    }
                    //
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {e.Message} / {e.TargetSite}")); }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Commands go out only when a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if (moXPConnector != null && Enabled && moXPConnector?.LocalEP() != null)
                {
                    switch (oPin.ConnectedCompID)
                    {
                        //
                        case CompDen.EDC_AD:
                        // These inputs send nothing to X-Plane, and that includes the LED ids and
                        // EDC_MFDCR, which the IFly path does map.
                        case CompDen.EDC_BLDSYNC:
                        case CompDen.EDC_MFDCR:
                        case CompDen.EDC_AD_LIGHT:
                        case CompDen.EDC_AF_LIGHT:
                            break;
                        //
                        case CompDen.EDC_MFDENG:
                            // The MFD buttons send a single command when the pin goes to false.
                            // The return to true sends nothing.
                            if (!oPin.State) moXPConnector?.SendCommand(ZiboCommands.B738_LDU_control_push_button_MFD_ENG);
                            break;
                        case CompDen.EDC_MFDSTS:
                            if (!oPin.State) moXPConnector?.SendCommand(ZiboCommands.B738_LDU_control_push_button_MFD_SYS);
                            break;
                        case CompDen.EDC_AFSW:
                            // The anti-skid lever holds a command for as long as a pin is active:
                            // BeginCommand when the pin goes false and EndCommand when it goes
                            // true. The centre position has no pin here and sends nothing.
                            switch (oPin.ConnectedPinDen)
                            {
                                case CompPinDen.sw3p_binON: //AntiSkid OFF 
                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands125.B738_toggle_switch_antiskid_both_positions_off);
                                    else moXPConnector?.EndCommand(ZiboCommands125.B738_toggle_switch_antiskid_both_positions_off);
                                    break;
                                case CompPinDen.sw3p_ternON: //AntiSkid ON
                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands125.B738_toggle_switch_antiskid_both_positions_on);
                                    else moXPConnector?.EndCommand(ZiboCommands125.B738_toggle_switch_antiskid_both_positions_on);
                                    break;
                            }
                            break;
                        //
                        case CompDen.EDC_SRCTOGSW:
                            // The ref field shares its state with the dataref receive path, so a
                            // hardware move is interpreted relative to the last position X-Plane
                            // reported.
                            SendXP_RotPos3(
                                oPin,
                                ref n1Set_RotPrevPos,
                                ZiboCommands.B738_toggle_switch_n1_set_source_right,
                                ZiboCommands.B738_toggle_switch_n1_set_source_left);
                            break;
                        case CompDen.EDC_SPDTOGSW:
                            SendXP_RotPos3(
                                oPin,
                                ref spdRef_RotPrevPos,
                                ZiboCommands.B738_toggle_switch_spd_ref_right,
                                ZiboCommands.B738_toggle_switch_spd_ref_left);
                            break;
                        case CompDen.EDC_AB_ROTARY:
                            // For the autobrake knob, the up command comes before the down
                            // command, matching the order used when X-Plane resynchronises the
                            // knob.
                            SendXP_RotPos3(
                                oPin,
                                ref autoBrk_RotPrevPos,
                                ZiboCommands.B738_knob_autobrake_up,
                                ZiboCommands.B738_knob_autobrake_dn);
                            break;
                        //
                        case CompDen.EDC_TOGSW:
                            // The encoders send the left adjust command, then the right one,
                            // through SendXP_EncCommand, and keep no position state here.
                            SendXP_EncCommand(
                                oPin.ConnectedCompID,
                                oPin,
                                ZiboCommands.B738_toggle_switch_n1_set_source_adjust_left,
                                ZiboCommands.B738_toggle_switch_n1_set_source_adjust_right);
                            break;
                        case CompDen.EDC_SPDENC:
                            SendXP_EncCommand(
                                oPin.ConnectedCompID,
                                oPin,
                                ZiboCommands.B738_toggle_switch_spd_ref_adjust_left,
                                ZiboCommands.B738_toggle_switch_spd_ref_adjust_right);
                            break;
                    }
                }
            }
            catch (Exception e) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {e.Message} / {e.TargetSite}")); }
        }

        public override void ReceivePmdgDataFromFS2020Server(
            PMDG_NG3_SimVar iField,
            string sVal,
            List<PmdgData> AllPmdgData = null)
        {
            // lOn is true only for the exact string "1", so "1.0" or " 1" read as off. The base
            // class gets every field before this class handles it.
            try
            {
                // Parsing Value.
                var lOn = (sVal == "1");
                //
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, AllPmdgData);
                //
                switch (iField)
                {
                    // The ECON number field is used to bring the simulator in line with the N1
                    // source rotary. The active pin maps to 3, 2, 1 or 0, and an event is sent
                    // only when the simulator's value parses as a byte and differs. For example,
                    // pin ternON gives 2: sVal "3" sends the right ECON selector event with 2, and
                    // sVal "2" sends nothing.
                    case PMDG_NG3_SimVar.AIRCRAFT_FMC_ECON_NUMBER:
                        //
                        var oComp_EncPanel = FindComponent(CompDen.EDC_SRCTOGSW, CompType.ROTARY) as Rotary;
                        var oEncPpin = oComp_EncPanel?.FindPinON();
                        //
                        uint ivar_EDCSRCPanel;
                        //
                        if (oEncPpin != null && oEncPpin.Den != CompPinDen.NONE)
                        {
                            switch (oEncPpin.Den)
                            {
                                case CompPinDen.sw3p_binON:
                                    ivar_EDCSRCPanel = 3;
                                    break;
                                case CompPinDen.sw3p_ternON:
                                    ivar_EDCSRCPanel = 2;
                                    break;
                                case CompPinDen.sw3p_terbON:
                                    ivar_EDCSRCPanel = 1;
                                    break;
                                case CompPinDen.sw3p_tercON:
                                    ivar_EDCSRCPanel = 0;
                                    break;
                                // An unlisted pin leaves the whole method. That is harmless here
                                // because the base call has already run.
                                default: return;
                            }
                            //
                            // Parsing Value and Sending Event to FS.
                            if (byte.TryParse(sVal, out var iPosEDCSRCPanel) && iPosEDCSRCPanel != ivar_EDCSRCPanel) OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_EFIS_RIGHT_ECON_SELECTOR, ivar_EDCSRCPanel));
                        }
                        break;

                    // The speed reference rotary is checked the same way. Its seven pins map to 0,
                    // 6, 5, 4, 3, 2 and 1, the same table ManageSimCardDigInputFS2020 uses, so the
                    // two tables must change together.
                    case PMDG_NG3_SimVar.AIRCRAFT_FMC_MINUS_MACH_NUMBER:
                        //
                        var oComp_EncSpdRef = FindComponent(CompDen.EDC_SPDTOGSW, CompType.ROTARY) as Rotary;
                        var oEncPBpin = oComp_EncSpdRef?.FindPinON();
                        //
                        uint ivar_EDCSpdRef;
                        //
                        if (oEncPBpin != null && oEncPBpin.Den != CompPinDen.NONE)
                        {
                            switch (oEncPBpin.Den)
                            {
                                case CompPinDen.sw3p_binON:
                                    ivar_EDCSpdRef = 0;
                                    break;
                                case CompPinDen.sw3p_ternON:
                                    ivar_EDCSpdRef = 6;
                                    break;
                                case CompPinDen.sw3p_terbON:
                                    ivar_EDCSpdRef = 5;
                                    break;
                                case CompPinDen.sw3p_tercON:
                                    ivar_EDCSpdRef = 4;
                                    break;
                                case CompPinDen.sw3p_quaterON:
                                    ivar_EDCSpdRef = 3;
                                    break;
                                case CompPinDen.sw3p_getonON:
                                    ivar_EDCSpdRef = 2;
                                    break;
                                case CompPinDen.sw3p_getthreeON:
                                    ivar_EDCSpdRef = 1;
                                    break;
                                default: return;
                            }
                            //
                            // Parsing Value and Sending Event to FS.
                            if (byte.TryParse(sVal, out var iPosEDCSpdRef) && iPosEDCSpdRef != ivar_EDCSpdRef) OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_EFIS_ASPEED_SELECTOR, ivar_EDCSpdRef));
                        }
                        break;

                    case PMDG_NG3_SimVar.SwitchPanel_SC_EDC_ENCODER:
                        // The autobrake rotary is synchronised through SyncroSC_RotPos with the
                        // minimums selector event and both flags false.
                        SyncroSC_RotPos(
                            CompDen.EDC_AB_ROTARY,
                            sVal,
                            PMDGEvents.EVT_EFIS_MINIMUMS_SELECTOR,
                            false,
                            false);
                        break;
                    //
                    case PMDG_NG3_SimVar.CDU_EXEC_LIGHT_SYS1:
                        // The anti-skid lever is synchronised with the SC minimums event and the
                        // argument 1, the same argument SetValSC_ToggleSW_3P gets on the input
                        // side.
                        SyncroSC_ToggleSW_3P(
                            CompDen.EDC_AFSW,
                            sVal,
                            PMDGEvents.EVT_SC_EFIS_MINIMUMS_SELECTOR,
                            1,
                            false);
                        break;
                    //
                    case PMDG_NG3_SimVar.AP_STATUS_DISPLAY_EFIS_UPPER_HALF_AIRPORT:
                        // EDC_AF_LIGHT follows the airport display field and EDC_AD_LIGHT follows
                        // the terrain field, both on when sVal is "1".
                        SendDigOut(CompDen.EDC_AF_LIGHT, CompType.DIG_OUTPUT, lOn);
                        break;
                    case PMDG_NG3_SimVar.AP_STATUS_DISPLAY_EFIS_SEL_TERR:
                        SendDigOut(CompDen.EDC_AD_LIGHT, CompType.DIG_OUTPUT, lOn);
                        break;
                    //
                    default:
                        // Fields this module does not handle are logged rather than ignored
                        // silently.
                        OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type} / Variable: {iField} not managed"));
                        break;
                }
            }
            catch (Exception e) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {e.Message} / {e.TargetSite}")); }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin produces no event and does not reach the base handler.
                if (oPin == null) return;
                //
                //Incoming Digital SimCard variable from FS
                PMDGEvents iEvent = 0;
                uint iVar = 0;
                //
                base.ManageSimCardDigInputFS2020(oPin);
                //
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.EDC_MFDENG:
                        if (!oPin.State)
                        {
                            iEvent = PMDGEvents.EVT_MCP_FCU_VS_PRESSED;
                            // Both MFD buttons send the same value with their own event, and only
                            // when the pin goes to false.
                            iVar = 0x20000000;
                        }
                        break;
                    case CompDen.EDC_MFDSTS:
                        if (!oPin.State)
                        {
                            iEvent = PMDGEvents.EVT_MCP_FCU_SPEED_PRESSED;
                            iVar = 0x20000000;
                        }
                        break;
                    //
                    case CompDen.EDC_AFSW:
                        // The anti-skid lever sends on both states, with its value worked out by
                        // SetValSC_ToggleSW_3P using argument 1.
                        iEvent = PMDGEvents.EVT_SC_EFIS_MINIMUMS_SELECTOR;
                        iVar = SetValSC_ToggleSW_3P(oPin, 1);
                        break;
                    //
                    case CompDen.EDC_SRCTOGSW:
                        // The N1 source rotary uses the same 3 to 0 table as the receive path. An
                        // unlisted pin returns before any event is built.
                        if (!oPin.State)
                        {
                            switch (oPin.ConnectedPinDen)
                            {
                                case CompPinDen.sw3p_binON:
                                    iVar = 3;
                                    break;
                                case CompPinDen.sw3p_ternON:
                                    iVar = 2;
                                    break;
                                case CompPinDen.sw3p_terbON:
                                    iVar = 1;
                                    break;
                                case CompPinDen.sw3p_tercON:
                                    iVar = 0;
                                    break;
                                default:
                                    return;
                            }
                            iEvent = PMDGEvents.EVT_EFIS_RIGHT_ECON_SELECTOR;
                        }
                        break;
                    case CompDen.EDC_SPDTOGSW:
                        // The speed reference rotary uses the seven-entry table mirrored in the
                        // MINUS_MACH_NUMBER receive case.
                        if (!oPin.State)
                        {
                            switch (oPin.ConnectedPinDen)
                            {
                                case CompPinDen.sw3p_binON:
                                    iVar = 0;
                                    break;
                                case CompPinDen.sw3p_ternON:
                                    iVar = 6;
                                    break;
                                case CompPinDen.sw3p_terbON:
                                    iVar = 5;
                                    break;
                                case CompPinDen.sw3p_tercON:
                                    iVar = 4;
                                    break;
                                case CompPinDen.sw3p_quaterON:
                                    iVar = 3;
                                    break;
                                case CompPinDen.sw3p_getonON:
                                    iVar = 2;
                                    break;
                                case CompPinDen.sw3p_getthreeON:
                                    iVar = 1;
                                    break;
                                default:
                                    return;
                            }
                            iEvent = PMDGEvents.EVT_EFIS_ASPEED_SELECTOR;
                        }
                        break;
                    case CompDen.EDC_AB_ROTARY:
                        // The autobrake pins count upward: binON gives 0 and getonON gives 5, so
                        // terbON sends 2. getthreeON is not listed and returns with no event.
                        if (!oPin.State)
                        {
                            switch (oPin.ConnectedPinDen)
                            {
                                case CompPinDen.sw3p_binON:
                                    iVar = 0;
                                    break;
                                case CompPinDen.sw3p_ternON:
                                    iVar = 1;
                                    break;
                                case CompPinDen.sw3p_terbON:
                                    iVar = 2;
                                    break;
                                case CompPinDen.sw3p_tercON:
                                    iVar = 3;
                                    break;
                                case CompPinDen.sw3p_quaterON:
                                    iVar = 4;
                                    break;
                                case CompPinDen.sw3p_getonON:
                                    iVar = 5;
                                    break;
                                default:
                                    return;
                            }
                            iEvent = PMDGEvents.EVT_EFIS_MINIMUMS_SELECTOR;
                        }
                        break;

                    //
                    case CompDen.EDC_TOGSW:
                        // The encoders send their own events through SendSC_EncoderEvt and leave
                        // the event at 0, so the final send is skipped for them.
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_SC_EDC_N1_SET_ENCODER, true);
                        break;
                    case CompDen.EDC_SPDENC:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_SC_EDC_SPD_REF_ENCODER, true);
                        break;
                    //
                    case CompDen.EDC_AD:
                        // These buttons and the LED pin produce no FS2020 event. Their event stays
                        // 0.
                        break;
                    case CompDen.EDC_BLDSYNC:
                        break;
                    case CompDen.EDC_MFDCR:
                        break;
                    case CompDen.EDC_AF_LIGHT:
                        //Light
                        break;
                }
                //
                // Sending Event to FS.
                if ((uint)iEvent > 0) OnPmdgEvt(this, new PmdgEvtArgs(iEvent, iVar));
            }
            catch (Exception e) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {e.Message} / {e.TargetSite}")); }
        }

        #region To POWER the HARDWARE using PMD Vars

        /// <summary>
        /// Powers the module's hardware from PMDG variables. All of the decision is handed to
        /// ApplyPmdgModulePower, with the integral lights panel power, battery power and standby
        /// battery bus variables and the false flag.
        /// </summary>
        public override void SetModPowerSC(
            PMDG_NG3_SimVar miField,
            float value,
            List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(
                miField,
                value,
                oListVars2,
                false,
                PMDG_NG3_SimVar.OVHD_INTEGRAL_LIGHTS_PANEL_POWER,
                PMDG_NG3_SimVar.OVHD_BATTERY_POWER,
                PMDG_NG3_SimVar.OVHD_STANDBYPOWER_BAT_BUS_PUSH);
        }
        #endregion
    }
}
