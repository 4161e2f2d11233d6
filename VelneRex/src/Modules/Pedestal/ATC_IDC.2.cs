/*
 * Drives an ATC transponder panel (ident button, two switches, a mode rotary, four code encoders,
 * two-digit displays and LEDs) against either X-Plane or FS2020. In X-Plane mode, subscribed
 * datarefs flow into ReceiveDataFromXplaneServer to position the hardware and paint the displays,
 * while pin changes leave through ManageSimCardDigInputXP as commands. sel_RotPrevPos is shared
 * between those two paths so the rotary handler knows the last reported knob position. In FS2020
 * mode, the four code digits are mirrored in miStbyFreqD1..D4: encoder turns adjust them and the
 * SimConnect transponder code overwrites them, and the four-digit string is split across the two
 * displays. The power handlers blank or repaint the displays according to bus state.
 */
using JoystickConnector;
using PMDGConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.Utils;
using SimCards;
using VelneRex.Events;
using VelneRex.Utils;
using GartevoComponents;
using GartevoFsUipc;
using GartevoTCP;
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Xml.Serialization;
namespace VelneRex.Modules.Pedestal
{
    public class ATC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Four-character code built from the digit fields after an encoder turn. It stays null
        /// until the first turn that changes a digit, which is why SetModPowerSC checks it before
        /// repainting.
        /// </summary>
        string msStbyFreq;
        /// <summary>
        /// Local copy of the four code digits, thousands to ones, used in FS2020 mode. After each
        /// encoder turn the changed digit is clamped to 0..7, and
        /// ReceiveSimConnectDataFromFS2020Server overwrites all four from the simulator's code.
        /// </summary>
        int miStbyFreqD1;
        int miStbyFreqD2;
        int miStbyFreqD3;
        int miStbyFreqD4;
        /// <summary>
        /// Last mode-knob position reported by X-Plane. It is written on each knob dataref and
        /// handed by reference to SendXP_RotPos3 when the hardware rotary moves.
        /// </summary>
        float sel_RotPrevPos;

        public ATC_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ATC";
            Type = SimModType.ATC;
            sel_RotPrevPos = 0;
            miStbyFreqD1 = 0;
            miStbyFreqD2 = 0;
            miStbyFreqD3 = 0;
            miStbyFreqD4 = 0;
        }

        public override void AddComps()
        {
            AddComp(CompDen.idc_0044_cswATC_RG, CompType.Pushbutton, PushbuttonType.PB_DepressMomentary);
            AddComp(CompDen.idc_0039_swATC_ATCxALT_OFFxON, CompType.Switch, SwitchType.Switch_2Pos);
            AddComp(CompDen.idc_0038_swATC_ATCxSBY_NORMxTA, CompType.Switch, SwitchType.Switch_2Pos);
            AddComp(CompDen.idc_0040_rotATC_TCODE, CompType.Rotary, RotaryType.Rotary_DiscreteStepsFree);
            AddComp(CompDen.idc_0008_encATC_ThousKnob, CompType.Encoder, EncoderType.RotaryEncoder_NoRes_JoystickIncDec);
            AddComp(CompDen.idc_0009_encATC_HundKnob, CompType.Encoder, EncoderType.RotaryEncoder_NoRes_JoystickIncDec);
            AddComp(CompDen.idc_0012_encATC_OnesKnob, CompType.Encoder, EncoderType.RotaryEncoder_NoRes_JoystickIncDec);
            AddComp(CompDen.idc_0013_encATC_TensKnob, CompType.Encoder, EncoderType.RotaryEncoder_NoRes_JoystickIncDec);
            AddComp(CompDen.idc_0041_dispATC_Stby, CompType.Display7Seg, Display7SegType.Display7Seg_2D_NoDP);
            AddComp(CompDen.idc_0042_dispATC_Xpndr, CompType.Display7Seg, Display7SegType.Display7Seg_2D_NoDP);
            AddComp(CompDen.idc_0043_dispATC_XpndrVAL, CompType.Display7Seg, Display7SegType.Display7Seg_2D_Left_NoDP);
            AddComp(CompDen.idc_0037_ledATC_FAIL, CompType.LightLed, LedType.LightLed_On_Off);
            AddComp(CompDen.idc_0002_ledATC_SD1, CompType.LightLed, LedType.LightLed_On_Off);
            AddComp(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, LedType.LightLed_On_Off);
            AddComp(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, LedType.LightLed_On_Off);
        }

        public override void SubscribeXP()
        {
            SubscribeXP(XPGartevoConnector.DataRefs.sim_cockpit2_radios_actuators_transponder_code, 25);
            SubscribeXP(XPGartevoConnector.DataRefs.CockpitRadiosTransponderLight, 25);

            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_transponder_indicators_xpond_fail, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_knob_transponder_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_switch_xpndr_alt_pos, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_switch_xpndr_atc_pos, 25);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Handles numeric X-Plane datarefs while the module is enabled. Switch and knob datarefs
        /// re-sync the hardware, the ATC switch also sets the mode LEDs, the code dataref repaints
        /// both displays and the fail dataref drives the FAIL LED.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case XPGartevoConnector.ZiboDataRefs.B738_switch_xpndr_alt_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.idc_0039_swATC_ATCxALT_OFFxON, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_xpndr_alt, false);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_switch_xpndr_atc_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.idc_0038_swATC_ATCxSBY_NORMxTA, value, XPGartevoConnector.ZiboCommands.B738_toggle_switch_xpndr_atc, false);
                            // SD1 is lit on every update of this dataref, whatever its value.
                            SendDigOut(CompDen.idc_0002_ledATC_SD1, CompType.LightLed, 1);
                            // Position 0 lights ATCxALT and any other value lights ATCxSBY, so
                            // after this branch exactly one of the two is on.
                            if (value == 0)
                            {
                                SendDigOut(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, 1);
                                SendDigOut(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, 0);
                            }
                            else
                            {
                                SendDigOut(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, 0);
                                SendDigOut(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, 1);
                            }
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_knob_transponder_pos:
                            // Stored before the sync call so the hardware input path compares
                            // against the simulator's latest knob position.
                            sel_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.idc_0040_rotATC_TCODE, value, XPGartevoConnector.ZiboCommands.B738_knob_transponder_mode_up, XPGartevoConnector.ZiboCommands.B738_knob_transponder_mode_dn, true);
                            break;
                        case XPGartevoConnector.DataRefs.sim_cockpit2_radios_actuators_transponder_code:
                            // The code is left-padded to four characters and split into pairs. For
                            // example, 1200 gives Xpndr 12 and Stby 00, while 700 becomes 0700 and
                            // gives Xpndr 07 and Stby 00.
                            var NextFreq = value.ToString().PadLeft(4,'0');
                            var SecondDisplay = NextFreq.Substring(2,2);
                            var FirstDisplay = NextFreq.Substring(0,2);
                            SetModDisplays(CompDen.idc_0041_dispATC_Stby, (float)Convert.ToDecimal(SecondDisplay), "0", 2);
                            SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, (float)Convert.ToDecimal(FirstDisplay), "0", 2);
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_transponder_indicators_xpond_fail:
                            SendDigOut(CompDen.idc_0037_ledATC_FAIL, CompType.LightLed, value);
                            break;
                        // These datarefs take no action here; they only reach the base handler
                        // below.
                        case XPGartevoConnector.DataRefs.sim_cockpit_radios_transponder_code:
                            break;
                        case XPGartevoConnector.DataRefs.CockpitRadiosTransponderLight:
                            break;
                    }
                    // Every dataref, handled or not, is passed on to the base class, but only
                    // while Enabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with module type, message and failing method rather than
                // propagated to the caller.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Turns hardware pin changes into X-Plane commands. Nothing is sent unless a connector
        /// exists, the module is enabled and the connector reports a local endpoint.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if ((moXPConnector!=null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.idc_0008_encATC_ThousKnob:
                                // Each encoder is paired with the up and down commands of one code
                                // digit, and the pin is passed to SendXP_EncCommand together with
                                // both.
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_1000_up, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_1000_dn);
                                break;
                            case CompDen.idc_0009_encATC_HundKnob:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_100_up, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_100_dn);
                                break;
                            case CompDen.idc_0012_encATC_OnesKnob:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_1_up, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_1_dn);
                                break;
                            case CompDen.idc_0013_encATC_TensKnob:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_10_up, XPGartevoConnector.ZiboCommands.B738_knob_xpndr_10_dn);
                                break;
                            case CompDen.idc_0044_cswATC_RG:
                                // Ident is sent only when the pin state is false; the opposite
                                // edge sends nothing.
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_push_button_transponder_ident_dn);            
                                }
                                break;
                            // Both switches send a toggle on every pin change in either direction,
                            // without checking the pin state.
                            case CompDen.idc_0039_swATC_ATCxALT_OFFxON:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_xpndr_alt);
                                break;
                            case CompDen.idc_0038_swATC_ATCxSBY_NORMxTA:
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_xpndr_atc);
                                break;
                            case CompDen.idc_0040_rotATC_TCODE:
                                // sel_RotPrevPos is passed by reference, so SendXP_RotPos3 works
                                // on the same position that the knob dataref writes.
                                SendXP_RotPos3(oPin, ref sel_RotPrevPos, XPGartevoConnector.ZiboCommands.B738_knob_transponder_mode_up, XPGartevoConnector.ZiboCommands.B738_knob_transponder_mode_dn);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }
        
        /// <summary>
        /// After the base call, a Power of 1 repaints both displays from the code dataref, read as
        /// a string. Any other Power value sets all three displays to 0.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
            if (Power == 1)
            {
                // Example: a code string of 7700 gives Stby 00 and Xpndr 77; a shorter string is
                // left-padded with zeros first.
                string StrF = moXPConnector.GetDataRefValStr(XPGartevoConnector.DataRefs.sim_cockpit2_radios_actuators_transponder_code).PadLeft(4,'0');
                var SecondDisplay = StrF.Substring(2,2);
                var FirstDisplay = StrF.Substring(0,2);
                SetModDisplays(CompDen.idc_0041_dispATC_Stby, (float)Convert.ToDecimal(SecondDisplay), "0", 2);
                SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, (float)Convert.ToDecimal(FirstDisplay), "0", 2);
            }
            else
            {
                SetModDisplays(CompDen.idc_0041_dispATC_Stby, 0);
                SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, 0);
                // XpndrVAL is written only here, on power-off.
                SetModDisplays(CompDen.idc_0043_dispATC_XpndrVAL, 0);
            }
        }
        
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Handles PMDG variables in FS2020 mode. bVal is true only for "1", so any value other
        /// than "0" or "1" counts as off.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bVal = false;
            if (sVal == "0") bVal = false;
            else if (sVal == "1") bVal = true;
            // The base handler sees every variable before the module-specific switch below.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.VAR_ATC_ModeSw:
                    SyncroSC_ToggleSW_2P(CompDen.idc_0038_swATC_ATCxSBY_NORMxTA, PMDGEvents.EVT_OVERHEAD_TRANSPONDER_TEST_SWITCH, true, 1);
                    break;
                case PMDG_NG3_SimVar.VAR_ATC_Power:
                    SyncroSC_ToggleSW_2P(CompDen.idc_0039_swATC_ATCxALT_OFFxON, PMDGEvents.EVT_OVERHEAD_TRANSPONDER_SELECT, true, 1);
                    break;
                case PMDG_NG3_SimVar.VAR_ATC_MeasIn:
                    SyncroSC_RotPos(CompDen.idc_0040_rotATC_TCODE, sVal, PMDGEvents.EVT_OVERHEAD_TRANSPONDER_RANGE_SELECTOR_KNOB, false, false);
                    // Measurement positions 0 to 2 light ATCxALT and positions 3 or 4 light
                    // ATCxSBY. Any other string leaves both LEDs as they were.
                    switch (sVal)
                    {
                        case "0":
                        case "1":
                        case "2":
                            SendDigOut(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, 1);
                            SendDigOut(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, 0);
                            break;
                        case "3":
                        case "4":
                            SendDigOut(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, 0);
                            SendDigOut(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, 1);
                            break;
                    }
                    break;
                case PMDG_NG3_SimVar.VAR_ATC_Fail:
                    SendDigOut(CompDen.idc_0037_ledATC_FAIL, CompType.LightLed, bVal);
                    break;
                // Variables routed here but not handled are logged.
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        /// <summary>
        /// Turns hardware pin changes into PMDG events in FS2020 mode. The button, switch and
        /// rotary cases only choose an event and a parameter, which are sent once at the end. The
        /// encoder cases instead go through SendSC_EncoderEvt and update the local digit mirror and
        /// the displays.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // 0 means no event, so any case that leaves it untouched sends nothing at the end.
            PMDGEvents iPMDGEvt = 0;
            uint iParam = 0;
            int iDataChanged = 0;

            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.idc_0044_cswATC_RG:
                    iPMDGEvt = PMDGEvents.EVT_OVERHEAD_TRANSPONDER_IDENT_SWITCH_PUSH;
                    // The ident parameter is 1 when the pin is false and 0 otherwise, so both
                    // edges produce an event.
                    if (!oPin.State) iParam = 1;
                    else iParam = 0;
                    break;
                case CompDen.idc_0039_swATC_ATCxALT_OFFxON:
                    iPMDGEvt = PMDGEvents.EVT_OVERHEAD_TRANSPONDER_SELECT;
                    if (!oPin.State)
                        iParam = 0;
                    else
                        iParam = 1;
                    break;
                case CompDen.idc_0038_swATC_ATCxSBY_NORMxTA:
                    iPMDGEvt = PMDGEvents.EVT_OVERHEAD_TRANSPONDER_TEST_SWITCH;
                    if (!oPin.State)
                        iParam = 0;
                    else
                        iParam = 1;
                    break;
                case CompDen.idc_0040_rotATC_TCODE:
                    // The rotary reports only the position whose pin goes false. Its parameter is
                    // the pin number minus 60, so pin 62 gives position 2.
                    if (!oPin.State)
                    {
                        iPMDGEvt = PMDGEvents.EVT_OVERHEAD_TRANSPONDER_RANGE_SELECTOR_KNOB;
                        iParam = oPin.IOPinNo - 60;
                    }
                    break;
                case CompDen.idc_0008_encATC_ThousKnob:
                    // SendSC_EncoderEvt returns a positive, negative or zero change; only its sign
                    // is used here.
                    iDataChanged = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_XPNDR, true);
                    if (iDataChanged > 0)
                    {
                        miStbyFreqD1++;
                        // Digits are clamped to 0..7: turning up from 7 leaves 7, and turning down
                        // from 0 leaves 0.
                        if (miStbyFreqD1 > 7)
                            miStbyFreqD1 = 7;
                    }
                    else if (iDataChanged < 0)
                    {
                        miStbyFreqD1--;
                        if (miStbyFreqD1 < 0)
                            miStbyFreqD1 = 0;
                    }
                    if (iDataChanged != 0)
                    {
                        // Example: digits 1,2,0,0 give "1200". The thousands digit sits only in
                        // the first pair, so only the Xpndr display (12) is repainted.
                        msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                        SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, msStbyFreq.Substring(0, 2));
                    }
                    break;
                case CompDen.idc_0009_encATC_HundKnob:
                    iDataChanged = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_100, true);
                    if (iDataChanged > 0)
                    {
                        miStbyFreqD2++;
                        if (miStbyFreqD2 > 7)
                            miStbyFreqD2 = 7;
                    }
                    else if (iDataChanged < 0)
                    {
                        miStbyFreqD2--;
                        if (miStbyFreqD2 < 0)
                            miStbyFreqD2 = 0;
                    }
                    if (iDataChanged != 0)
                    {
                        msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                        // The hundreds, tens and ones cases repaint both displays, even though
                        // each digit sits in only one pair.
                        SetModDisplays(CompDen.idc_0041_dispATC_Stby, msStbyFreq.Substring(2, 2));
                        SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, msStbyFreq.Substring(0, 2));
                    }
                    break;
                case CompDen.idc_0012_encATC_OnesKnob:
                    iDataChanged = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_1, true);
                    if (iDataChanged > 0)
                    {
                        miStbyFreqD4++;
                        if (miStbyFreqD4 > 7)
                            miStbyFreqD4 = 7;
                    }
                    else if (iDataChanged < 0)
                    {
                        miStbyFreqD4--;
                        if (miStbyFreqD4 < 0)
                            miStbyFreqD4 = 0;
                    }
                    if (iDataChanged != 0)
                    {
                        msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                        SetModDisplays(CompDen.idc_0041_dispATC_Stby, msStbyFreq.Substring(2, 2));
                        SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, msStbyFreq.Substring(0, 2));
                    }
                    break;
                case CompDen.idc_0013_encATC_TensKnob:
                    iDataChanged = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_TRANSPONDER_10, true);
                    if (iDataChanged > 0)
                    {
                        miStbyFreqD3++;
                        if (miStbyFreqD3 > 7)
                            miStbyFreqD3 = 7;
                    }
                    else if (iDataChanged < 0)
                    {
                        miStbyFreqD3--;
                        if (miStbyFreqD3 < 0)
                            miStbyFreqD3 = 0;
                    }
                    if (iDataChanged != 0)
                    {
                        msStbyFreq = miStbyFreqD1.ToString() + miStbyFreqD2.ToString() + miStbyFreqD3.ToString() + miStbyFreqD4.ToString();
                        SetModDisplays(CompDen.idc_0041_dispATC_Stby, msStbyFreq.Substring(2, 2));
                        SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, msStbyFreq.Substring(0, 2));
                    }
                    break;
            }

            // Encoders leave iPMDGEvt at 0, so only the button, switches and rotary reach this
            // dispatch.
            if (iPMDGEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iPMDGEvt, iParam));
            }
        }

        /// <summary>
        /// Handles SimConnect values in FS2020 mode, and only the transponder code variable is
        /// used. It resets the local digits, so later encoder turns start from the simulator's
        /// code.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            // A NaN reading is replaced with zeros before the base handler or the parsing below
            // sees it.
            if (sVal.Contains("NaN")) sVal = "000000";
            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case SeveralModsSimVar.XPNDR_CodeBCD16:

                    // Shorter codes are left-padded, so 700 becomes 0700 and splits into digits
                    // 0,7,0,0.
                    while (sVal.Length < 4)
                    {
                        sVal = "0" + sVal;
                    }
                    miStbyFreqD1 = Convert.ToInt32(sVal.Substring(0, 1));
                    miStbyFreqD2 = Convert.ToInt32(sVal.Substring(1, 1));
                    miStbyFreqD3 = Convert.ToInt32(sVal.Substring(2, 1));
                    miStbyFreqD4 = Convert.ToInt32(sVal.Substring(3, 1));
                    // Substring(2) takes everything from the third character on, so 1200 shows
                    // Stby 00 and Xpndr 12.
                    SetModDisplays(CompDen.idc_0041_dispATC_Stby, sVal.Substring(2));
                    SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, sVal.Substring(0, 2));
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }

        }

        /// <summary>
        /// Reacts to FS2020 electrical variables. AC bus 1 and DC battery 1 both assign Power, so
        /// whichever arrives last sets it. The battery variable also drives SD1 and the mode LEDs.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                base.SetModPowerSC(miField, value);
                switch (miField)
                {
                    // AC bus 1 news sets Power to its value and blanks the displays when it is
                    // unpowered.
                    case PMDG_NG3_SimVar.VAR_ELEC_AcBus1Pwrd:
                        // This if governs only the foreach; Power is still assigned on every
                        // update.
                        if (value == 0)
                        foreach (var disp in FindComponents(CompClass.Disp7Seg))
                        {
                            SetModDisplaysOFF(disp.ID);
                        }
                        Power = value;
                        break;
                    case PMDG_NG3_SimVar.VAR_ELEC_DcBat1Pwrd:
                        Power = value;
                        SendDigOut(CompDen.idc_0002_ledATC_SD1, CompType.LightLed, value);
                        if (value == 0)
                        {
                            // Without battery power both mode LEDs are forced off. They are not
                            // relit here when power returns, only by the next VAR_ATC_MeasIn
                            // update.
                            SendDigOut(CompDen.idc_0045_ledATC_ATCxALT, CompType.LightLed, 0);
                            SendDigOut(CompDen.idc_0046_ledATC_ATCxSBY, CompType.LightLed, 0);
                        }
                        if (value == 0)
                        {
                            foreach (var disp in FindComponents(CompClass.Disp7Seg))
                            {
                                SetModDisplaysOFF(disp.ID);
                            }
                        }
                        else
                        {
                            // msStbyFreq is null until an encoder turn has built it, so on restore
                            // the displays are repainted only after such a turn.
                            if (msStbyFreq != null)
                            {
                                SetModDisplays(CompDen.idc_0041_dispATC_Stby, msStbyFreq.Substring(2, 2));
                                SetModDisplays(CompDen.idc_0042_dispATC_Xpndr, msStbyFreq.Substring(0, 2));
                            }
                        }
                        break;
                    // Backlight changes are accepted but produce no output.
                    case PMDG_NG3_SimVar.VAR_MCP_Backlight:
                        break;
                }
            }
            catch (Exception)
            {
                // Exceptions are rethrown to the caller, unlike the X-Plane handlers, which log
                // them.
                throw;
            }
        }
        
    }
}
