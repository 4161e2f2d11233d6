/*
 * Connects the pedestal transponder panel's hardware (an ident button, two two-position switches,
 * a six-position mode knob, four code encoders, two two-digit displays, a data display and four
 * LEDs) to three simulator paths: the iFly command mapping, the X-Plane server, and the FS2020
 * PMDG/SimConnect server. On each path, hardware pin changes are turned into simulator commands or
 * events, and simulator values are written back to the switches, displays and LEDs. The four digit
 * fields and msStbyFreq hold the FS2020 code shown on the displays. Encoder turns and BCO16 code
 * updates write that state, and a power-on restores the displays from it. The X-Plane mode knob
 * position in sel_RotPrevPos is written both by incoming dataref values and by the knob input
 * handler.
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

namespace VelneRex.Modules.Pedestal
{
    public class ATC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Four-character code built from the digit fields, such as "1200". It stays null until an
        /// FS2020 encoder turn or a BCO16 update builds it, so the FS2020 power-on restore skips it
        /// until then.
        /// </summary>
        private string msStbyFreq;
        /// <summary>
        /// Thousands digit of the FS2020 code, kept between 0 and 7 by the encoder handler and by
        /// the BCO16 check.
        /// </summary>
        private int miStbyFreqD1;
        private int miStbyFreqD2;
        private int miStbyFreqD3;
        private int miStbyFreqD4;
        /// <summary>
        /// Last known X-Plane mode knob position, written from the transponder_pos dataref and
        /// passed by ref when the knob is moved on the hardware.
        /// </summary>
        private float sel_RotPrevPos;

        public override bool SupportsIFly => true;
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Static so the mapping can be called without a module instance. It returns null for any
        /// panel location other than CENTER and for any pin it does not handle. Only the B pin of
        /// the button and the switches is mapped.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.CENTER) return null;
            // The ident command is sent when the button pin goes false, and nothing is sent on the
            // opposite edge.
            if (type == CompType.PUSHBUTTON && id == CompDen._CTR_PED_ATC_BUTT_IDENT && pin == CompPinDen.B && !state) return IFlyMapping.Command("FMS_XPNDR_IDENT", 0, false, 0);

            if (type == CompType.SWITCH2P && pin == CompPinDen.B)
            {
                // The switch state is sent as 1 or 0, so each switch position maps directly to a
                // command value.
                if (id == CompDen._CTR_PED_ATC_SW_ALT) return IFlyMapping.Command("FMS_XPNDR_ALT_SOURCE_SET", state ? 1 : 0, true, 0);
                if (id == CompDen._CTR_PED_ATC_SW_ATC) return IFlyMapping.Command("FMS_XPNDR_ATC_SET", state ? 1 : 0, true, 0);
            }

            if (type == CompType.ROTSW6P && id == CompDen._CTR_PED_ATC_ROT_SEL && !state)
            {
                int selectedValue;
                // A tag that cannot be parsed or lies outside 1..5 sends nothing, so the sixth
                // knob position has no command.
                if (!int.TryParse(tag, out selectedValue) || selectedValue < 1 || selectedValue > 5) return null;
                // Tag 1 sets the reply selector to 0 and sends no mode command. Tags 2..5 set it
                // to 1 and chain a mode command of tag minus 2. For example, tag "4" sends
                // selector 1 and then mode 2.
                IFlyPanelCommand cmd = IFlyMapping.Command("FMS_XPNDR_REPLY_SELECTOR_SET", selectedValue == 1 ? 0 : 1, true, 0);
                if (selectedValue >= 2) cmd.Next = IFlyMapping.Command("FMS_XPNDR_MODE_SET", selectedValue - 2, true, 0);
                return cmd;
            }
            return null;
        }

        /// <summary>
        /// A null snapshot blanks both digit displays and turns every LED off. Otherwise each
        /// display shows two digits from the snapshot.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? snapshot)
        {
            // The left display gets the thousands and hundreds digits, and the right display below
            // gets tens and units.
            SetExternalDisplay(CompDen._CTR_PED_ATC_DISP_IZQ, snapshot.HasValue ? IFlyMapping.Digits(snapshot.Value.Transponder_Windows_Digital_1000_Status, snapshot.Value.Transponder_Windows_Digital_100_Status) : "  ");
            SetExternalDisplay(CompDen._CTR_PED_ATC_DISP_DCH, snapshot.HasValue ? IFlyMapping.Digits(snapshot.Value.Transponder_Windows_Digital_10_Status, snapshot.Value.Transponder_Windows_Digital_1_Status) : "  ");
            SetExternalDisplay(CompDen._CTR_PED_ATC_DATOS, " ");
            SetExternalLight(CompDen._CTR_PED_ATC_LED_FAIL, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.Transponder_Fail_Light_Status));
            // The ATC index value 0 lights ATC1 only, 1 lights ATC2 only, and 2 lights both. The
            // reply LED is lit for any index of 2 or less, so an index of 3 turns off all three
            // LEDs.
            SetExternalLight(CompDen._CTR_PED_ATC_LED_ATC1, snapshot.HasValue && (snapshot.Value.Transponder_num_ATC_Index_Status == 0 || snapshot.Value.Transponder_num_ATC_Index_Status == 2));
            SetExternalLight(CompDen._CTR_PED_ATC_LED_ATC2, snapshot.HasValue && (snapshot.Value.Transponder_num_ATC_Index_Status == 1 || snapshot.Value.Transponder_num_ATC_Index_Status == 2));
            SetExternalLight(CompDen._CTR_PED_ATC_LED_REP, snapshot.HasValue && snapshot.Value.Transponder_num_ATC_Index_Status <= 2);
        }

        /// <summary>
        /// The base constructor receives the optional X-Plane connector, which the XP methods below
        /// use. The four code digits start at 0, and msStbyFreq is left unset.
        /// </summary>
        public ATC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ATC";
            Type = SimModType._ATC;

            sel_RotPrevPos = 0.0f;
            miStbyFreqD1 = 0;
            miStbyFreqD2 = 0;
            miStbyFreqD3 = 0;
            miStbyFreqD4 = 0;
        }

        /// <summary>
        /// Each hardware part this module handles is registered here. A part missing from this list
        /// has its CompDen ignored by the input and output handlers below.
        /// </summary>
        public override void AddComps()
        {
            //------------------------------------------------- INPUTS ---------------------------------------
            AddComp(CompDen._CTR_PED_ATC_BUTT_IDENT, CompType.PUSHBUTTON, PushbuttonType._ATC_IDC_BUTT);
            AddComp(CompDen._CTR_PED_ATC_SW_ALT, CompType.SWITCH2P, SwitchType._ATC_IDC_SW2P);
            AddComp(CompDen._CTR_PED_ATC_SW_ATC, CompType.SWITCH2P, SwitchType._ATC_IDC_SW2P);
            AddComp(CompDen._CTR_PED_ATC_ROT_SEL, CompType.ROTSW6P, RotaryType._ATC_IDC_ROTSW6P);

            // The encoders are registered in the order 1, 2, 4, 3. Each one steps a single code
            // digit in the input handlers.
            AddComp(CompDen._CTR_PED_ATC_ENC1, CompType.ENCODER, EncoderType._ATCIDC_ENC);
            AddComp(CompDen._CTR_PED_ATC_ENC2, CompType.ENCODER, EncoderType._ATCIDC_ENC);
            AddComp(CompDen._CTR_PED_ATC_ENC4, CompType.ENCODER, EncoderType._ATCIDC_ENC);
            AddComp(CompDen._CTR_PED_ATC_ENC3, CompType.ENCODER, EncoderType._ATCIDC_ENC);

            //------------------------------------------------- OUTPUTS ---------------------------------------
            // DISPLAYS
            AddComp(CompDen._CTR_PED_ATC_DISP_DCH, CompType.DISP7SEG, Display7SegType._EXT_IFLY);
            AddComp(CompDen._CTR_PED_ATC_DISP_IZQ, CompType.DISP7SEG, Display7SegType._EXT_IFLY);
            // The data display uses a different display type from the two digit displays, which
            // both use the external iFly type.
            AddComp(CompDen._CTR_PED_ATC_DATOS, CompType.DISP7SEG, Display7SegType._ATC_IDC_DISPIZQ_7SEG);

            // LEDS
            AddComp(CompDen._CTR_PED_ATC_LED_FAIL, CompType.LED, LedType._ATC_IDC_LED);
            AddComp(CompDen._CTR_PED_ATC_LED_REP, CompType.LED, LedType._ATC_IDC_LED);
            AddComp(CompDen._CTR_PED_ATC_LED_ATC1, CompType.LED, LedType._ATC_IDC_LED);
            AddComp(CompDen._CTR_PED_ATC_LED_ATC2, CompType.LED, LedType._ATC_IDC_LED);
        }

        /// <summary>
        /// Subscribes to the code, the lights, the mode knob and both switch positions, so that
        /// changes made in the simulator reach ReceiveDataFromXplaneServer. The base subscriptions
        /// are added last.
        /// </summary>
        public override void SubscribeXP()
        {
            //XPlane Server Connection subscriptions
            SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_transponder_code, 25);
            SubscribeXP(DataRefs.CockpitRadiosTransponderLight, 25);
            SubscribeXP(ZiboDataRefs.B738_transponder_indicators_xpond_fail, 25);

            SubscribeXP(ZiboDataRefs.B738_knob_transponder_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_switch_xpndr_alt_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_switch_xpndr_atc_pos, 25);

            base.SubscribeXP();
        }

        /// <summary>
        /// Values from string datarefs are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Nothing is processed while the module is disabled, and that includes the base
                // handler call below.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/switch/xpndr_alt_pos":
                            // The hardware switch is brought into line with the simulator
                            // position. The toggle command is passed in case the two differ.
                            SyncroHW_Switch2P_WithXplane(CompDen._CTR_PED_ATC_SW_ALT, value, ZiboCommands.B738_toggle_switch_xpndr_alt);
                            break;
                        case "laminar/B738/switch/xpndr_atc_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen._CTR_PED_ATC_SW_ATC, value, ZiboCommands.B738_toggle_switch_xpndr_atc);
                            // Any ATC switch position update lights the reply LED. Position 0
                            // lights ATC1, and any other value lights ATC2.
                            SendDigOut(CompDen._CTR_PED_ATC_LED_REP, CompType.LED, 1);
                            if (value == 0)
                            {
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC1, CompType.LED, 1);
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC2, CompType.LED, 0);
                            }
                            else
                            {
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC1, CompType.LED, 0);
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC2, CompType.LED, 1);
                            }
                            break;
                        case "laminar/B738/knob/transponder_pos":
                            // The knob position is saved before syncing, so the next hardware knob
                            // move in ManageSimCardDigInputXP starts from the simulator's current
                            // position.
                            sel_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen._CTR_PED_ATC_ROT_SEL, value, ZiboCommands.B738_knob_transponder_mode_up, ZiboCommands.B738_knob_transponder_mode_dn, true);
                            break;
                        case "sim/cockpit2/radios/actuators/transponder_code":
                            // The float is turned into text and left-padded to four characters.
                            // For example, 1200 gives "1200", so the right display gets "00" (0)
                            // and the left gets "12" (12). A value of 7 gives "0007", which puts 7
                            // on the right and 0 on the left.
                            string squawk = value.ToString().PadLeft(4, '0'); // Padding
                            string sforFirstDisplay = squawk.Substring(2, 2);
                            string sForOtherDisplay = squawk.Substring(0, 2);
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, (float)Convert.ToDecimal(sforFirstDisplay), "0", 2);
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, (float)Convert.ToDecimal(sForOtherDisplay), "0", 2);
                            break;
                        case "laminar/B738/transponder/indicators/xpond_fail":
                            SendDigOut(CompDen._CTR_PED_ATC_LED_FAIL, CompType.LED, value);
                            break;
                        // These datarefs are recognised but need no local action, so they fall
                        // through to the base handler.
                        case "sim/cockpit/radios/transponder_code":
                            break;
                        case "sim/cockpit/radios/transponder_light":
                            break;
                    }
                    // Every dataref that arrives while the module is enabled is also passed to the
                    // base class after the local handling.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module type instead of being rethrown, so one bad
                // value does not stop later updates.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                        Type, e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// Commands are sent only when the connector exists, the module is enabled and the
        /// connector reports a local endpoint.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled && moXPConnector?.LocalEP() != null)
                {
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen._CTR_PED_ATC_BUTT_IDENT:
                            // Ident is pressed in the simulator only when the pin goes false.
                            if (!oPin.State) moXPConnector?.SendCommand(ZiboCommands.B738_push_button_transponder_ident_dn);
                            break;
                        case CompDen._CTR_PED_ATC_SW_ALT:
                            // Both switches send a toggle on every pin change and not a
                            // set-to-position command. The switch sync in
                            // ReceiveDataFromXplaneServer lines the hardware back up with the
                            // simulator.
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_xpndr_alt);
                            break;
                        case CompDen._CTR_PED_ATC_SW_ATC:
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_xpndr_atc);
                            break;
                        case CompDen._CTR_PED_ATC_ROT_SEL:
                            // The previous position is passed by ref so the helper can compare it
                            // with the new pin and update it, choosing between the up and down
                            // mode commands.
                            SendXP_RotPos3(oPin, ref sel_RotPrevPos, ZiboCommands.B738_knob_transponder_mode_up, ZiboCommands.B738_knob_transponder_mode_dn);
                            break;
                        case CompDen._CTR_PED_ATC_ENC1:
                            // Each encoder steps one digit in the simulator: ENC1 thousands, ENC2
                            // hundreds, ENC3 tens and ENC4 units.
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_knob_xpndr_1000_up, ZiboCommands.B738_knob_xpndr_1000_dn);
                            break;
                        case CompDen._CTR_PED_ATC_ENC2:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_knob_xpndr_100_up, ZiboCommands.B738_knob_xpndr_100_dn);
                            break;
                        case CompDen._CTR_PED_ATC_ENC3:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_knob_xpndr_10_up, ZiboCommands.B738_knob_xpndr_10_dn);
                            break;
                        case CompDen._CTR_PED_ATC_ENC4:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_knob_xpndr_1_up, ZiboCommands.B738_knob_xpndr_1_dn);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                        Type, e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// The base power handling runs first, so Power already holds the new state when it is
        /// tested here.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);

            if (Power == 1)
            {
                // On power-up the current code is read from the connector as text and split the
                // same way as in the dataref handler. The left display shows the first two digits
                // and the right display the last two.
                string squawk = moXPConnector.GetDataRefValStr("sim/cockpit2/radios/actuators/transponder_code").PadLeft(4, '0'); // Padding
                string sforFirstDisplay = squawk.Substring(2, 2);
                string sForOtherDisplay = squawk.Substring(0, 2);
                SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, (float)Convert.ToDecimal(sforFirstDisplay), "0", 2);
                SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, (float)Convert.ToDecimal(sForOtherDisplay), "0", 2);
            }
            else
            {
                // On power-off all three displays are set to 0.
                SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, 0f);
                SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, 0f);
                SetModDisplays(CompDen._CTR_PED_ATC_DATOS, 0f);
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// The value is true only when sVal is "1". Any other text, including null, leaves it
        /// false.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool value = false;
                switch (sVal)
                {
                    case "0":
                        value = false;
                        break;
                    case "1":
                        value = true;
                        break;
                }
                // The base class receives the field and value before the local switch runs. The
                // AllPmdgData list is not passed on.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                switch (iField)
                {
                    case PMDG_NG3_SimVar.XPDR_22_XPNDR_SELECTOR:
                        // The hardware switch is synced with the simulator through its toggle
                        // event. As in the XP path, the event is used to correct a mismatch.
                        SyncroSC_ToggleSW_2P(CompDen._CTR_PED_ATC_SW_ATC, PMDGEvents.EVT_OH_TRANSPONDER_ATC, true);
                        break;
                    case PMDG_NG3_SimVar.XPDR_22_MODE_SELECTOR:
                        SyncroSC_ToggleSW_2P(CompDen._CTR_PED_ATC_SW_ALT, PMDGEvents.EVT_OH_TRANSPONDER_ALT, true);
                        break;
                    case PMDG_NG3_SimVar.XPDR_22_MODE:
                        // After the knob sync, mode values "0" to "2" light ATC1 and "3" or "4"
                        // light ATC2. Any other value leaves both LEDs as they were.
                        SyncroSC_RotPos(CompDen._CTR_PED_ATC_ROT_SEL, sVal, PMDGEvents.EVT_OH_TRANSPONDER_MODE);
                        switch (sVal)
                        {
                            case "0":
                            case "1":
                            case "2":
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC1, CompType.LED, 1);
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC2, CompType.LED, 0);
                                break;
                            case "3":
                            case "4":
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC1, CompType.LED, 0);
                                SendDigOut(CompDen._CTR_PED_ATC_LED_ATC2, CompType.LED, 1);
                                break;
                        }
                        break;
                    case PMDG_NG3_SimVar.XPDR_22_FAIL:
                        SendDigOut(CompDen._CTR_PED_ATC_LED_FAIL, CompType.LED, value);
                        break;
                    // Fields this module does not handle are logged but otherwise have no effect.
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}",
                        Type, e.Message, e.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored before the base handler is called.
                if (oPin == null)
                {
                    OnLogMessage(
                        this,
                        new FsLogEventArgs(
                            String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }

                // iEvt stays at NONE unless a button, switch or knob case picks an event. The
                // encoder and display cases never assign it.
                PMDGEvents iEvt = PMDGEvents.NONE;
                uint miValue = 0;
                int nDif = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen._CTR_PED_ATC_BUTT_IDENT:
                        iEvt = PMDGEvents.EVT_OH_TRANSPONDER_IDENT;
                        // The ident event value depends on the edge: 0x20000000 when the pin goes
                        // false and 0x00020000 when it goes true.
                        miValue = (uint)(!oPin.State ? 0x20000000 : 0x00020000);
                        break;
                    case CompDen._CTR_PED_ATC_SW_ALT:
                        iEvt = PMDGEvents.EVT_OH_TRANSPONDER_ALT;
                        // The switch event value is 1 for a true pin and 0 otherwise.
                        miValue = (uint)(!oPin.State ? 0 : 1);
                        break;
                    case CompDen._CTR_PED_ATC_SW_ATC:
                        iEvt = PMDGEvents.EVT_OH_TRANSPONDER_ATC;
                        miValue = (uint)(!oPin.State ? 0 : 1);
                        break;
                    case CompDen._CTR_PED_ATC_ROT_SEL:
                        // Acts only when the pin goes false and its tag 1..5 yields position 0..4;
                        // otherwise no event is raised.
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, 1, 5, -1, out miValue)) iEvt = PMDGEvents.EVT_OH_TRANSPONDER_MODE;
                        break;
                    case CompDen._CTR_PED_ATC_ENC1:
                        // The helper's return value gives the turn direction: positive is up,
                        // negative is down, and zero is no step. Only its sign is used, so a
                        // multi-step return still moves the digit by one.
                        nDif = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_XPNDR,true);
                        if (nDif > 0)
                        {
                            // The digit moves by one and stops at 7 or 0 without wrapping. For
                            // example, a further up-turn at 7 stays at 7.
                            miStbyFreqD1 += 1;
                            if (miStbyFreqD1 > 7)
                                miStbyFreqD1 = 7;
                        }
                        else if (nDif < 0)
                        {
                            miStbyFreqD1 -= 1;
                            if (miStbyFreqD1 < 0)
                                miStbyFreqD1 = 0;
                        }
                        if (nDif != 0)
                        {
                            // The code string is rebuilt from all four digits. ENC1 changes only
                            // the first digit, so this case updates only the left display, while
                            // the other three encoders update both displays.
                            msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreq.Substring(0, 2), "", 2);
                        }
                        break;
                    case CompDen._CTR_PED_ATC_ENC2:
                        nDif = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_100, true);
                        if (nDif > 0)
                        {
                            miStbyFreqD2 += 1;
                            if (miStbyFreqD2 > 7)
                                miStbyFreqD2 = 7;
                        }
                        else if (nDif < 0)
                        {
                            miStbyFreqD2 -= 1;
                            if (miStbyFreqD2 < 0)
                                miStbyFreqD2 = 0;
                        }
                        if (nDif != 0)
                        {
                            msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                            // The right display gets the last two characters and the left display
                            // the first two. For example, digits 1,2,0,0 give "1200", so the right
                            // shows "00" and the left "12".
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, msStbyFreq.Substring(2), "", 2);
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreq.Substring(0, 2), "", 2);
                        }

                        break;
                    case CompDen._CTR_PED_ATC_ENC3:
                        nDif = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_10, true);
                        if (nDif > 0)
                        {
                            miStbyFreqD3 += 1;
                            if (miStbyFreqD3 > 7)
                                miStbyFreqD3 = 7;
                        }
                        else if (nDif < 0)
                        {
                            miStbyFreqD3 -= 1;
                            if (miStbyFreqD3 < 0)
                                miStbyFreqD3 = 0;
                        }
                        if (nDif != 0)
                        {
                            msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, msStbyFreq.Substring(2), "", 2);
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreq.Substring(0, 2), "", 2);
                        }
                        break;
                    case CompDen._CTR_PED_ATC_ENC4:
                        nDif = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_1, true);
                        if (nDif > 0)
                        {
                            miStbyFreqD4 += 1;
                            if (miStbyFreqD4 > 7)
                                miStbyFreqD4 = 7;
                        }
                        else if (nDif < 0)
                        {
                            miStbyFreqD4 -= 1;
                            if (miStbyFreqD4 < 0)
                                miStbyFreqD4 = 0;
                        }
                        if (nDif != 0)
                        {
                            msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, msStbyFreq.Substring(2), "", 2);
                            SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreq.Substring(0, 2), "", 2);
                        }
                        break;
                    // Display pins are accepted but do nothing.
                    case CompDen._CTR_PED_ATC_DISP_DCH:
                        break;
                    case CompDen._CTR_PED_ATC_DISP_IZQ:
                        break;
                    case CompDen._CTR_PED_ATC_DATOS:
                        break;
                }

                // The event is raised once per call, and only when a case set iEvt above zero.
                if (iEvt > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, miValue));
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}",
                        Type, e.Message, e.TargetSite)));
            }
        }

        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            try
            {
                // The base class receives the field before the local switch runs. The
                // AllSimConnectData list is not passed on.
                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case SeveralModsSimVar.TRANSPONDER_CODE_BCO16:
                        // A null, blank, non-numeric or over-16-bit value is logged and leaves the
                        // stored code and displays unchanged.
                        if (!uint.TryParse((sVal ?? string.Empty).Trim(), out uint miValue) || miValue > 0xFFFF)
                        {
                            OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid BCO16 transponder code '{1}'", Type, sVal)));
                            break;
                        }

                        // Each 4-bit group holds one code digit, from the thousands at the top
                        // down to the units. For example, 0x1200 (4608) gives digits 1, 2, 0, 0.
                        int nDigit1 = (int)((miValue >> 12) & 0x0F);
                        int nDigit2 = (int)((miValue >> 8) & 0x0F);
                        int nDigit3 = (int)((miValue >> 4) & 0x0F);
                        int nDigit4 = (int)(miValue & 0x0F);
                        // Any group above 7 is not a transponder digit, so the whole value is
                        // logged and dropped, with no partial update.
                        if (nDigit1 > 7 || nDigit2 > 7 || nDigit3 > 7 || nDigit4 > 7)
                        {
                            OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid BCO16 transponder digits in '{1}'", Type, sVal)));
                            break;
                        }

                        string msStbyFreqToDisplay = nDigit1.ToString() + nDigit2.ToString() + nDigit3.ToString() + nDigit4.ToString();
                        // The stored digits are updated so that later encoder turns step from the
                        // simulator's code and not from an older local value.
                        miStbyFreqD1 = nDigit1;
                        miStbyFreqD2 = nDigit2;
                        miStbyFreqD3 = nDigit3;
                        miStbyFreqD4 = nDigit4;
                        msStbyFreq = msStbyFreqToDisplay;
                        SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, msStbyFreqToDisplay.Substring(2, 2), "", 2);
                        SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreqToDisplay.Substring(0, 2), "", 2);
                        break;
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}",
                         Type, e.Message, e.TargetSite)));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                // The shared PMDG power helper is called with XPDR_POWER as this module's power
                // field. Any other field returns straight after that call.
                ApplyPmdgModulePower(miField, value, oListVars2, true, PMDG_NG3_SimVar.XPDR_POWER);
                if (miField != PMDG_NG3_SimVar.XPDR_POWER) return;
                // The reply LED follows the power value directly.
                SendDigOut(CompDen._CTR_PED_ATC_LED_REP, CompType.LED, value);
                // On power-on the displays are restored from the stored code. If no code has been
                // built yet, the displays are left as they are.
                if (Power == 1 && !string.IsNullOrEmpty(msStbyFreq) && msStbyFreq.Length >= 4)
                {
                    SetModDisplays(CompDen._CTR_PED_ATC_DISP_DCH, msStbyFreq.Substring(2), "", 2);
                    SetModDisplays(CompDen._CTR_PED_ATC_DISP_IZQ, msStbyFreq.Substring(0, 2), "", 2);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: SetModPowerSC: {1} / {2}",
                        Type, e.Message, e.TargetSite)));
            }
        }
    }
}
