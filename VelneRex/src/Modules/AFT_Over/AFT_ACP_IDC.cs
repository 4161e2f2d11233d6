/*
 * Bridges an audio control panel's hardware pins and lamps to the simulator in three ways: X-Plane
 * datarefs and commands, PMDG events and variables on the FS2020 path, and the IFly radio mapping,
 * which always uses index 2. AddComps registers the pushbuttons, switches, rotary encoder and
 * output lamps that every other method addresses by CompDen. On the X-Plane path, subscribed
 * datarefs arrive in ReceiveDataFromXplaneServer and light outputs, while pin changes go out as
 * commands in ManageSimCardDigInputXP. On the FS2020 path, pin changes become PmdgEvtArgs events,
 * and incoming mic-selector and receiver-mask variables are decoded into lamp states, the selected
 * mic and VolButtonsStateList. SetModPowerSC blanks all outputs when external power reads zero and
 * replays the two audio variables otherwise.
 */
using SimCards;
using System;
using SimDefinitions;
using GartevoComponents;
using VelneRex;
using XPGartevoConnector;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using System.Collections.Generic;
using VelneRex.Events;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Several overrides also call the SimMod_IDC base method, so the base handling runs alongside
    /// the panel-specific mapping done here.
    /// </summary>
    public class AFT_ACP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Indexes into VolButtonsStateList: VOL_VHF1 is 0 and each following member is one higher,
        /// so VOL_SPKR is 13 and the list is sized from VOL_SPKR + 1 = 14 entries.
        /// </summary>
        private enum VolButtons : byte
        {
            VOL_VHF1 = 0,
            VOL_VHF2,
            VOL_VHF3,
            VOL_HF1,
            VOL_HF2,
            VOL_FLT,
            VOL_SVC,
            VOL_PA,
            VOL_NAV1,
            VOL_NAV2,
            VOL_ADF1,
            VOL_ADF2,
            VOL_MKR,
            VOL_SPKR,
            LastItem = 0
        }

        /// <summary>
        /// Decided once by ManageOptionalAlphaOutput and then reused for all five optional X-Plane
        /// outputs: true sends their values to the outputs, false unsubscribes their datarefs.
        /// </summary>
        bool mbAlpha;   // flag for alphanumeric display module
        /// <summary>
        /// Starts true in the constructor and is cleared by the first ManageOptionalAlphaOutput
        /// call, so IsModuleAlpha is queried only for whichever optional output arrives first.
        /// </summary>
        bool mbFirstTelegram;  // flag to determine alpha modules at 1st outputs telegram

        /// <summary>
        /// Receiver lamp states indexed by (byte)VolButtons; created in the constructor only when
        /// no X-Plane connector is given, otherwise lazily by EnsureVolumeButtonStateList before
        /// the FS2020 paths write to it.
        /// </summary>
        List<bool> VolButtonsStateList;

        /// <summary>
        /// Output of the mic lamp last lit by SyncSelectedMicFromPmdg, or CompDen.None before any
        /// selection and after power drops to zero; used to turn that lamp off when another mic is
        /// chosen.
        /// </summary>
        SimDefinitions.CompDen miSelectedMic;

        /// <summary>
        /// Ignores the location and returns 2 for every panel, so every IFly call in this class
        /// uses the same radio-mapping index.
        /// </summary>
        private static int IFlyIndex(ModLoc location)
        {
            return 2;
        }

        /// <summary>
        /// Always true, because IFlyIndex never returns a negative value.
        /// </summary>
        public override bool SupportsIFly => IFlyIndex(Location) >= 0;

        /// <summary>
        /// For the two-position switches on digin_0 and digin_1 the result is true only when
        /// position is negative; every other pin gets false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.digin_0 || pin.ConnectedPinDen == CompPinDen.digin_1))
                return position < 0;
            return false;
        }

        /// <summary>
        /// Unpacks the pin's connected component, type, pin name, state and tag and hands them,
        /// with this module's Location, to MapIFlyInput.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
            MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag,
                         direction, position);

        /// <summary>
        /// Static, so it needs only a location and the pin fields; the IFly index comes from
        /// IFlyIndex(location), and the actual mapping is done by IFlyRadioMapping.AudioInput.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
                                                      CompPinDen pin, bool state, string tag,
                                                      int direction = 0, int position = -1)
        {
            return IFly.IFlyRadioMapping.AudioInput(IFlyIndex(location), id, type, pin, state, tag, position);
        }

        /// <summary>
        /// Passes SetExternalLight as the callback, so IFlyRadioMapping.AudioOutputs chooses which
        /// lamps to set from data, which may be null.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            IFly.IFlyRadioMapping.AudioOutputs(IFlyIndex(Location), data, SetExternalLight);
        }

        // ctor
        public AFT_ACP_IDC(CylaRix oCylaRix, Aircraft iSimMod,
                                IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "AFT ACP";
            Type = SimModType.AFT_ACP_IDC;
            // flag for alphanumeric display module
            mbAlpha = false;
            // flag to determine alpha modules at 1st outputs telegram
            mbFirstTelegram = true;

            // No mic is lit yet, so SyncSelectedMicFromPmdg skips turning off a previous lamp on
            // its first call.
            miSelectedMic = SimDefinitions.CompDen.None;

            // With an X-Plane connector the list stays null here; the FS2020 methods create it
            // through EnsureVolumeButtonStateList before use, so either way the list ends up with
            // 14 false entries.
            if (oXPConnector == null)
                VolButtonsStateList = new List<bool>(new bool[(int)VolButtons.VOL_SPKR + 1]);
        }



        /// <summary>
        /// Registers 22 pushbutton inputs digin_01 to digin_22, two two-position switches, one
        /// three-position switch, a rotary encoder, and 22 lamp outputs digout_01 to digout_22. The
        /// CompDen values here are the keys that every input switch and every SendDigOut call in
        /// this class use, so a pin renumbered here must be renumbered there too.
        /// </summary>
        public override void AddComps()
        {
            // Componentes digitales de entrada
            AddComp(SimDefinitions.CompDen.digin_01, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC1
            AddComp(SimDefinitions.CompDen.digin_02, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC2
            AddComp(SimDefinitions.CompDen.digin_03, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC3
            AddComp(SimDefinitions.CompDen.digin_04, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // VHF1
            AddComp(SimDefinitions.CompDen.digin_05, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // VHF2
            AddComp(SimDefinitions.CompDen.digin_06, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // VHF3
            AddComp(SimDefinitions.CompDen.digin_07, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // NAV1
            AddComp(SimDefinitions.CompDen.digin_08, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // NAV2
            AddComp(SimDefinitions.CompDen.digin_09, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // ADF1
            AddComp(SimDefinitions.CompDen.digin_10, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // ADF2
            AddComp(SimDefinitions.CompDen.digin_11, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // HF1
            AddComp(SimDefinitions.CompDen.digin_12, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // HF2
            AddComp(SimDefinitions.CompDen.digin_13, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC4
            AddComp(SimDefinitions.CompDen.digin_14, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC5
            AddComp(SimDefinitions.CompDen.digin_15, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC6
            AddComp(SimDefinitions.CompDen.digin_16, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC7
            AddComp(SimDefinitions.CompDen.digin_17, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MIC8
            AddComp(SimDefinitions.CompDen.digin_18, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // MKR
            AddComp(SimDefinitions.CompDen.digin_19, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // FLT
            AddComp(SimDefinitions.CompDen.digin_20, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // SVC
            AddComp(SimDefinitions.CompDen.digin_21, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // P.A.
            AddComp(SimDefinitions.CompDen.digin_22, SimDefinitions.CompType.DigIn, SimDefinitions.PushbuttonType.Normal);           // SPKR
            // These two switches report both positions: the FS2020 path sends 1 or 0 on every
            // change, and ForgetIFlySelector treats them specially.
            AddComp(SimDefinitions.CompDen.digin_0, SimDefinitions.CompType.Switch, SimDefinitions.SwitchType.Toggle2Pos);           // PMDG_NG3_Dta.NG3_AUDIO_OBSERVER_CABIN_SWITCH
            AddComp(SimDefinitions.CompDen.digin_1, SimDefinitions.CompType.Switch, SimDefinitions.SwitchType.Toggle2Pos);           // PMDG_NG3_Dta.NG3_AUDIO_OBSERVER_CAPTAIN_SWITCH
            // The value for this three-position switch is computed by SetValSC_ToggleSW_3P in
            // ManageSimCardDigInputFS2020.
            AddComp(SimDefinitions.CompDen.digin_2, SimDefinitions.CompType.Switch, SimDefinitions.SwitchType.Toggle3Pos);           // PMDG_NG3_Dta.NG3_AUDIO_OBSERVER_INTERPHONE_SWITCH
            // The encoder produces an event only when TryGetTaggedRotaryPosition yields a position
            // for the pin.
            AddComp(SimDefinitions.CompDen.digin_29, SimDefinitions.CompType.Rotary, SimDefinitions.RotaryType.RotaryEncoder);       // PMDG_NG3_Dta.NG3_AUDIO_OBSERVER_VOLUME_SELECTOR

            // Componentes digitales de salida
            AddComp(SimDefinitions.CompDen.digout_01, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 1
            AddComp(SimDefinitions.CompDen.digout_02, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 2
            AddComp(SimDefinitions.CompDen.digout_04, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // VHF1
            AddComp(SimDefinitions.CompDen.digout_05, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // VHF2
            AddComp(SimDefinitions.CompDen.digout_07, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // NAV1
            AddComp(SimDefinitions.CompDen.digout_08, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // NAV2
            AddComp(SimDefinitions.CompDen.digout_09, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // ADF1
            AddComp(SimDefinitions.CompDen.digout_10, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // ADF2
            AddComp(SimDefinitions.CompDen.digout_18, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MKR
            AddComp(SimDefinitions.CompDen.digout_19, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // FLT
            // The SPKR lamp is driven from the receiver mask on the FS2020 path, the same way as
            // the receiver lamps.
            AddComp(SimDefinitions.CompDen.digout_22, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // SPKR
            AddComp(SimDefinitions.CompDen.digout_13, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 4
            AddComp(SimDefinitions.CompDen.digout_14, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 5
            AddComp(SimDefinitions.CompDen.digout_15, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 6
            AddComp(SimDefinitions.CompDen.digout_16, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 7
            AddComp(SimDefinitions.CompDen.digout_17, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 8
            AddComp(SimDefinitions.CompDen.digout_11, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // HF1
            AddComp(SimDefinitions.CompDen.digout_12, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // HF2
            AddComp(SimDefinitions.CompDen.digout_20, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // SVC
            AddComp(SimDefinitions.CompDen.digout_21, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // P.A.
            AddComp(SimDefinitions.CompDen.digout_03, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // MIC 3
            AddComp(SimDefinitions.CompDen.digout_06, SimDefinitions.CompType.DigOut, SimDefinitions.LedType.Bi01);                 // VHF3
        }

        // Subscription of X-Plane datarefs for this module
        public override void SubscribeXP()
        {
            // The base subscriptions are made first; the eleven below add the lamp datarefs, all
            // with the same argument 25.
            base.SubscribeXP();

            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_com1, 25);                  // LED 'COM1'
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_com2, 25);                  // LED 'COM2'
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_nav1, 25);                    // LED 'NAV1'
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_nav2, 25);                   // LED 'NAV2'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator1, 25);                       // LED 'MIC 1'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator2, 25);                        // LED 'MIC 2'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator3, 25);                       // LED 'MIC 3'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator4, 25);                       // LED 'MIC 4'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator5, 25);                       // LED 'MIC 5'
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator6, 25);                       // LED 'MIC 6'
            // Five of these subscriptions (mic indicators 3 to 6 and the marker) may later be
            // dropped by ManageOptionalAlphaOutput.
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_marker, 25);                  // LED 'MARKER'

        }

        /// <summary>
        /// Routes each incoming dataref value to an output lamp by matching the literal dataref
        /// path; unmatched paths skip the switch and still reach the base handler.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // A disabled module ignores the value entirely, including the base handler.
                if (Enabled == false) return;

                switch (dataref)
                {
                    // These six lamps receive the raw float, with no clamping to 0 or 1.
                    case "laminar/B738/audio/obs/mic_indicator1":
                        SendDigOut(SimDefinitions.CompDen.digout_01, SimDefinitions.CompType.DigOut, value);    // MIC1
                        break;

                    case "laminar/B738/audio/obs/mic_indicator2":
                        SendDigOut(SimDefinitions.CompDen.digout_02, SimDefinitions.CompType.DigOut, value);    // MIC2
                        break;

                    // The COM1 and COM2 selector datarefs light the lamps registered as VHF1 and
                    // VHF2.
                    case "laminar/B738/comm/obs_audio_sel_com1":
                        SendDigOut(SimDefinitions.CompDen.digout_04, SimDefinitions.CompType.DigOut, value);    // COM1
                        break;

                    case "laminar/B738/comm/obs_audio_sel_com2":
                        SendDigOut(SimDefinitions.CompDen.digout_05, SimDefinitions.CompType.DigOut, value);    // COM2
                        break;

                    case "laminar/B738/comm/obs_audio_sel_nav1":
                        SendDigOut(SimDefinitions.CompDen.digout_07, SimDefinitions.CompType.DigOut, value);    // NAV1
                        break;

                    case "laminar/B738/comm/obs_audio_sel_nav2":
                        SendDigOut(SimDefinitions.CompDen.digout_08, SimDefinitions.CompType.DigOut, value);    // NAV2
                        break;

                    // These five go through ManageOptionalAlphaOutput, which may rewrite value by
                    // ref before the base call below sees it.
                    case "laminar/B738/audio/obs/mic_indicator3":
                        ManageOptionalAlphaOutput(dataref, SimDefinitions.CompDen.digout_03, ref value);        // MIC3 (LED or alpha module)
                        break;

                    case "laminar/B738/audio/obs/mic_indicator4":
                        ManageOptionalAlphaOutput(dataref, SimDefinitions.CompDen.digout_15, ref value);        // MIC4 (LED or alpha module)
                        break;

                    case "laminar/B738/audio/obs/mic_indicator5":
                        ManageOptionalAlphaOutput(dataref, SimDefinitions.CompDen.digout_16, ref value);        // MIC5 (LED or alpha module)
                        break;

                    case "laminar/B738/audio/obs/mic_indicator6":
                        ManageOptionalAlphaOutput(dataref, SimDefinitions.CompDen.digout_17, ref value);        // MIC6 (LED or alpha module)
                        break;

                    case "laminar/B738/comm/obs_audio_sel_marker":
                        ManageOptionalAlphaOutput(dataref, SimDefinitions.CompDen.digout_18, ref value);        // MKR (LED or alpha module)
                        break;
                }

                // Runs for every dataref after the switch; for the five optional outputs it
                // receives the normalized value, so 0.4 arrives here as 1.0.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(String.Format("Exception AFT_ACP_IDC: ReceiveDataFromXplaneServer: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true)); return; }
        }

        /// <summary>
        /// Handles outputs that may be wired as plain LEDs or as an alphanumeric module. Any
        /// positive value becomes 1.0 while zero and negatives pass unchanged, e.g. 0.25 becomes
        /// 1.0 and -1 stays -1; because value is by ref, the caller sees the change. The alpha
        /// check is made once, on the first call, for whichever component arrives first, and that
        /// answer applies to all five optional outputs. When it is false, nothing is sent and the
        /// dataref is passed to UnSubscribeXP.
        /// </summary>
        private void ManageOptionalAlphaOutput(string dataref, CompDen component, ref float value)
        {
            if (value > 0.0f)
                value = 1.0f;    // any positive value means ON

            // Determines if the alpha/led components are loaded, only firstly
            if (mbFirstTelegram == true)
            {
                // Cleared before the check so IsModuleAlpha is not queried again, even when a
                // later call names a different component.
                mbFirstTelegram = false;

                // Store 'true' if component is alpha
                mbAlpha = IsModuleAlpha(component, SimDefinitions.CompType.DigOut);
            }

            // Proceed depending on type of component
            if (mbAlpha == true)
                SendDigOut(component, SimDefinitions.CompType.DigOut, value);
            else
                UnSubscribeXP(dataref);
        }

        // Manage inputs from cockpit and send resulting commands to the X-plane simulator
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Commands need a connector with a local endpoint, an enabled module and a pin; if
                // any of these is missing, the input is dropped without a log entry.
                if (moXPConnector == null || Enabled == false || moXPConnector.LocalEP() == null || oPin == null) return;
                
                // Every handled button sends its command only when the pin state is false, so the
                // true state of the same button sends nothing.
                switch (oPin.ConnectedCompID)
                {
                    
                    case SimDefinitions.CompDen.digin_01:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push1);
                        break;
                        
                    case SimDefinitions.CompDen.digin_02:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push2);
                        break;

                    case SimDefinitions.CompDen.digin_03:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push3);
                        break;

                    // On this path digin_15, digin_16 and digin_17 send mic push commands 4, 5 and
                    // 6; digin_13 and digin_14 have no case here.
                    case SimDefinitions.CompDen.digin_15:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push4);
                        break;
                                            
                    case SimDefinitions.CompDen.digin_16:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push5);
                        break;
                        
                    case SimDefinitions.CompDen.digin_17:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_audio_obs_mic_push6);
                        break;
                                          
                    // Receiver buttons send selection commands for COM1, COM2, NAV1, NAV2 and the
                    // marker; the other receiver pins fall through to default.
                    case SimDefinitions.CompDen.digin_04:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_comm_obs_com1_audio_sel);
                        break;

                    case SimDefinitions.CompDen.digin_05:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_comm_obs_com2_audio_sel);
                        break;

                    case SimDefinitions.CompDen.digin_07:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_comm_obs_nav1_audio_sel);
                        break;

                    case SimDefinitions.CompDen.digin_08:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_comm_obs_nav2_audio_sel);
                        break;

                    case SimDefinitions.CompDen.digin_18:
                        if (oPin.State == false)
                            moXPConnector.SendCommand(ZiboCommands.B738_comm_obs_mark_audio_sel);
                        break;

                    // Any other pin, including the switches and the encoder, is ignored on the
                    // X-Plane path.
                    default:
                        break;
                }
            }
            catch (Exception ex) { OnLogMessage(this, new FsLogEventArgs(String.Format("Exception AFT_ACP_IDC: ManageSimCardDigInputXP: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true)); return; }
        }

        /// <summary>
        /// Only forwards to the base class; the X-Plane path has no panel-specific power handling.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            // 1) Set base class value
            base.SetModPowerXP(value);
        }

        // Release subscribed events
        public override void UnSubscribeXP()
        {
            // Releases the base subscriptions; per-dataref unsubscription of the optional outputs
            // happens separately in ManageOptionalAlphaOutput.
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Decodes the two audio variables this panel understands and logs every other field as not
        /// managed. The base handler runs first, with only iField and sVal, and exceptions from
        /// either step are logged, not rethrown.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_Selector_AUDIO_OBSERVER_MIC_SELECTOR_LEFT:
                        // MIC selector
                        SyncSelectedMicFromPmdg(sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_Switch_AUDIO_OBSERVER_RECEIVER_SWITCHES:
                        // Receiver switches + SPKR
                        SyncReceiverSwitchesFromPmdg(sVal);
                        break;

                    // Unhandled fields are logged on every delivery, not just the first.
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Converts one pin change into at most one PMDG event and value, raised through OnPmdgEvt
        /// at the end. A null pin is logged and returns before the base handler runs; otherwise the
        /// base handler runs first, and the volume state list is guaranteed to exist before the
        /// switch.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                // Stays EventNone unless a case below assigns it; in that case no event is raised
                // at the end.
                PMDGEvents eLVarId = PMDGEvents.EventNone;
                uint ulNewValue = 0;
                base.ManageSimCardDigInputFS2020(oPin);
                EnsureVolumeButtonStateList();

                switch (oPin.ConnectedCompID)
                {
                    // Pushbuttons set an event only when the pin state is false, each with the
                    // same constant value 536870912U; a true state leaves the event unset.
                    case SimDefinitions.CompDen.digin_01:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC1;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_02:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC2;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_03:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC3;
                            ulNewValue = 536870912U;
                        }
                        break;
                    // On this path digin_13 and digin_14 are MIC4 and MIC5, and digin_15 to
                    // digin_17 are MIC6 to MIC8.
                    case SimDefinitions.CompDen.digin_13:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC4;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_14:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC5;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_15:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC6;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_16:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC7;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_17:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_MIC_SELECTOR_1_MIC8;
                            ulNewValue = 536870912U;
                        }
                        break;
                    // Receiver pushbuttons raise PRESS events only; their lamps are set in
                    // SyncReceiverSwitchesFromPmdg, not here.
                    case SimDefinitions.CompDen.digin_04:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_VHF1_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_05:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_VHF2_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_06:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_VHF3_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_11:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_HF1_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_12:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_HF2_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_19:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_FLT_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_20:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_SVC_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_21:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_PA_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_07:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_NAV1_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_08:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_NAV2_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_09:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_ADF1_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_10:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_ADF2_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    case SimDefinitions.CompDen.digin_18:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_MKR_RECEIVER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    // SPKR is a pushbutton like the receivers and sends its press event with the
                    // same value.
                    case SimDefinitions.CompDen.digin_22:
                        if (oPin.State == false)
                        {
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_SPEAKER_PRESS;
                            ulNewValue = 536870912U;
                        }
                        break;
                    // The two-position switches send on both edges: true gives 1 and false gives
                    // 0.
                    case SimDefinitions.CompDen.digin_0:
                        eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_CABIN_SWITCH;
                        ulNewValue = (uint)(oPin.State ? 1 : 0);
                        break;
                    case SimDefinitions.CompDen.digin_1:
                        eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_CAPTAIN_SWITCH;
                        ulNewValue = (uint)(oPin.State ? 1 : 0);
                        break;
                    // The three-position value comes from SetValSC_ToggleSW_3P with argument 1 and
                    // is sent whatever the pin state.
                    case SimDefinitions.CompDen.digin_2:
                        eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_INTERPHONE_SWITCH;
                        ulNewValue = SetValSC_ToggleSW_3P(oPin, 1);
                        break;
                    case SimDefinitions.CompDen.digin_29:
                        // The volume encoder acts only on a false state and only when
                        // TryGetTaggedRotaryPosition succeeds with argument 2; its out value
                        // becomes the event value, and on failure no event ID is set.
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 2, out ulNewValue))
                            eLVarId = PMDGEvents.EVT_AUDIO_OBSERVER_VOLUME_SELECTOR;
                        break;
                }

                // An event is raised only when the ID, cast to uint, is above zero; every pin that
                // set no ID still holds the initial EventNone.
                if ((uint)eLVarId > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(eLVarId, ulNewValue));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Creates a 14-entry list of false values when the list is null or shorter than VOL_SPKR +
        /// 1; a list that is already large enough is kept, so stored states survive repeated calls.
        /// </summary>
        private void EnsureVolumeButtonStateList()
        {
            if (VolButtonsStateList != null && VolButtonsStateList.Count >= (int)VolButtons.VOL_SPKR + 1)
                return;

            VolButtonsStateList = new List<bool>(new bool[(int)VolButtons.VOL_SPKR + 1]);
        }

        /// <summary>
        /// Parses the selected mic index 0 to 7 and moves the lit lamp to match. Non-numeric text
        /// or an index outside that range is logged and changes nothing. Example: with digout_01
        /// lit, "3" turns digout_01 off, lights digout_13 and stores it; receiving "3" again only
        /// sends true to digout_13 again.
        /// </summary>
        private void SyncSelectedMicFromPmdg(string value)
        {
            if (!int.TryParse(value, out int iSelectedMic) || iSelectedMic < 0 || iSelectedMic > 7)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid observer selected microphone '{1}'", Type, value), false));
                return;
            }

            CompDen newMic;
            // Indexes 0 to 2 map to digout_01 to digout_03, and 3 to 7 map to digout_13 to
            // digout_17, matching MIC1 to MIC8 in AddComps.
            switch (iSelectedMic)
            {
                case 0: newMic = CompDen.digout_01;  break; // MIC1
                case 1: newMic = CompDen.digout_02;  break; // MIC2
                case 2: newMic = CompDen.digout_03;  break; // MIC3
                case 3: newMic = CompDen.digout_13;  break; // MIC4
                case 4: newMic = CompDen.digout_14;  break; // MIC5
                case 5: newMic = CompDen.digout_15;  break; // MIC6
                case 6: newMic = CompDen.digout_16;  break; // MIC7
                case 7: newMic = CompDen.digout_17; break; // MIC8
                // Unreachable after the range check above, but needed so newMic is definitely
                // assigned.
                default: return;
            }

            // Skipped when nothing was lit before or the same mic is selected again, so the
            // current lamp is not switched off and back on.
            if (miSelectedMic != CompDen.None && miSelectedMic != newMic)
                SendDigOut(miSelectedMic, SimDefinitions.CompType.DigOut, false);

            SendDigOut(newMic, SimDefinitions.CompType.DigOut, true);

            miSelectedMic = newMic;
        }

        /// <summary>
        /// Reads the receiver switch value as an unsigned bit mask and sets each of the 14 receiver
        /// lamps from its ACP_SEL_RECV flag. Text that is not a valid uint is logged and leaves the
        /// lamps and stored states unchanged. Each call rewrites every lamp, so a bit cleared in
        /// the mask turns its lamp off.
        /// </summary>
        private void SyncReceiverSwitchesFromPmdg(string value)
        {
            if (!uint.TryParse(value, out uint uiReceiver))
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid observer receiver mask '{1}'", Type, value), false));
                return;
            }

            // The list must exist before SetReceiverState indexes it by VolButtons.
            EnsureVolumeButtonStateList();

            SetReceiverState(CompDen.digout_04, AFT_ACP_IDC.VolButtons.VOL_VHF1, uiReceiver, ACP_SEL_RECV.VOL_VHF1);
            SetReceiverState(CompDen.digout_05, AFT_ACP_IDC.VolButtons.VOL_VHF2, uiReceiver, ACP_SEL_RECV.VOL_VHF2);
            SetReceiverState(CompDen.digout_06, AFT_ACP_IDC.VolButtons.VOL_VHF3, uiReceiver, ACP_SEL_RECV.VOL_VHF3);
            SetReceiverState(CompDen.digout_11, AFT_ACP_IDC.VolButtons.VOL_HF1, uiReceiver, ACP_SEL_RECV.VOL_HF1);
            SetReceiverState(CompDen.digout_12, AFT_ACP_IDC.VolButtons.VOL_HF2, uiReceiver, ACP_SEL_RECV.VOL_HF2);
            SetReceiverState(CompDen.digout_19, AFT_ACP_IDC.VolButtons.VOL_FLT, uiReceiver, ACP_SEL_RECV.VOL_FLT);
            SetReceiverState(CompDen.digout_20, AFT_ACP_IDC.VolButtons.VOL_SVC, uiReceiver, ACP_SEL_RECV.VOL_SVC);
            SetReceiverState(CompDen.digout_21, AFT_ACP_IDC.VolButtons.VOL_PA, uiReceiver, ACP_SEL_RECV.VOL_PA);
            SetReceiverState(CompDen.digout_07, AFT_ACP_IDC.VolButtons.VOL_NAV1, uiReceiver, ACP_SEL_RECV.VOL_NAV1);
            SetReceiverState(CompDen.digout_08, AFT_ACP_IDC.VolButtons.VOL_NAV2, uiReceiver, ACP_SEL_RECV.VOL_NAV2);
            SetReceiverState(CompDen.digout_09, AFT_ACP_IDC.VolButtons.VOL_ADF1, uiReceiver, ACP_SEL_RECV.VOL_ADF1);
            SetReceiverState(CompDen.digout_10, AFT_ACP_IDC.VolButtons.VOL_ADF2, uiReceiver, ACP_SEL_RECV.VOL_ADF2);
            SetReceiverState(CompDen.digout_18, AFT_ACP_IDC.VolButtons.VOL_MKR, uiReceiver, ACP_SEL_RECV.VOL_MKR);
            // SPKR is read from the same mask as the receivers, so its lamp follows the same bit
            // test.
            SetReceiverState(CompDen.digout_22, AFT_ACP_IDC.VolButtons.VOL_SPKR, uiReceiver, ACP_SEL_RECV.VOL_SPKR);
        }

        /// <summary>
        /// A lamp is on when any bit of flag is also set in mask; for example, if flag has one bit
        /// and mask has that bit plus others, state is true. The state goes both to the output and
        /// to list slot (byte)button, which must be below the list's 14 entries.
        /// </summary>
        private void SetReceiverState(CompDen component, AFT_ACP_IDC.VolButtons button, uint mask, ACP_SEL_RECV flag)
        {
            bool state = (mask & (uint)flag) != 0;
            SendDigOut(component, SimDefinitions.CompType.DigOut, state);
            VolButtonsStateList[(byte)button] = state;
        }

        /// <summary>
        /// Reacts only to the external-power variable; any other field returns before Power is
        /// touched.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField != PMDG_NG3_SimVar.PMDG_NG3_ELECTRICAL_EXTERNAL_POWER_ON)
                return;
            
            Power = value;

            // With power at zero every DigOut lamp is switched off and the selected mic is
            // forgotten, so the next mic update does not try to turn off a lamp that is already
            // dark.
            if (Power == 0)
            {
                foreach (Component compAux in FindComponents(CompClass.DigOut))
                    SendDigOut(compAux, false);

                miSelectedMic = CompDen.None;
            }
            else
            {
                // Any nonzero power, on each such call, passes oListVars2 to ReplayPmdgField for
                // the mic selector first and then the receiver switches.
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_Selector_AUDIO_OBSERVER_MIC_SELECTOR_LEFT);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_Switch_AUDIO_OBSERVER_RECEIVER_SWITCHES);
            }
        }
    }
}
