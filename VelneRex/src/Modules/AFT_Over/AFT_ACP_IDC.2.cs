/*
 * Drives an aft audio control panel module under two simulators. In X-Plane mode, subscribed
 * datarefs arrive in ReceiveDataFromXplaneServer and are mirrored onto panel LEDs, while board pin
 * changes go out as commands in ManageSimCardDigInputXP. In FS2020 mode, pin changes become PMDG
 * events in ManageSimCardDigInputFS2020, latched volume buttons keep their state in
 * VolButtonsStateList, and module power follows the overhead integrated lighting variable.
 * AddComps declares the inputs and LEDs, each keyed by a component denomination plus a component
 * type. Whether an X-Plane connector is passed to the constructor decides whether the FS2020 latch
 * list exists.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex.Surfaces;
using XPGartevoConnector;
using static VelneRex.Surfaces.Surface_Radar;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Specialises the shared IDC module base for this panel. Most of the overrides below call the
    /// base version, either before or after their own work.
    /// </summary>
    public class AFT_ACP_IDC : SimMod_IDC
    {

        /// <summary>
        /// Passes every argument unchanged to the base, then sets this module's name and type and
        /// the start state of the alpha check. The optional connector decides the mode: without
        /// one, the FS2020 latch list is created; with one, the list stays null.
        /// ManageSimCardDigInputFS2020 indexes that list, so that path needs an instance built
        /// without a connector.
        /// </summary>
        public AFT_ACP_IDC(
            CylaRix oCylaRix
            , Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null
        ) : base(oCylaRix, iSimMod
            , oIdcMod, sRef
            , oFatherEthMod, oXPConnector)
        {

            // Denomination and Type identify the module to the base, and Type is printed in the
            // log line written by ReceivePmdgDataFromFS2020Server.
            Denomination = "AFT ACP";
            Type = SimModType.AftAcp;

            // No alpha answer is known yet, and the first qualifying dataref that arrives will run
            // the check.
            mbAlpha = false;
            mbFirstTelegram = true;

            // The latch list is only needed when pin changes are turned into PMDG events, and that
            // happens on the path without an X-Plane connector.
            if (oXPConnector == null)
            {
                // Fourteen latched states, all off at start, in the same order as the VolButtons
                // enum. ManageSimCardDigInputFS2020 reaches them by literal position, 0 for COM1
                // audio up to 13 for the speaker, so the order must not change.
                VolButtonsStateList = new List<bool>
                {
                    false // BUTTON1_VOL_VHF1
                    ,false // BUTTON2_VOL_VHF2
                    ,false // BUTTON3_VOL_VHF3
                    ,false // BUTTON4_VOL_HF1
                    ,false // BUTTON5_VOL_HF2
                    ,false // BUTTON6_VOL_FLT
                    ,false // BUTTON7_VOL_SVC
                    ,false // BUTTON8_VOL_PA
                    ,false // BUTTON9_VOL_NAV1
                    ,false // BUTTON10_VOL_NAV2
                    ,false // BUTTON11_VOL_ADF1
                    ,false // BUTTON12_VOL_ADF2
                    ,false // BUTTON13_VOL_MKR
                    ,false // BUTTON14_VOL_SPKR
                };
            }
        }


        /// <summary>
        /// Declares the panel's hardware components. Inputs and LEDs reuse the same denomination
        /// with a different CompType, and the handlers address them by that pair. For example, pin
        /// events for ACP_com1_audio_sel arrive as the pushbutton, while
        /// SendDigOut(ACP_com1_audio_sel, Led) drives the lamp. Trailing comments name the
        /// simulator command or dataref each entry is tied to.
        /// </summary>
        public override void AddComps()
        {

            AddComp(CompDen.ACP_audio_obs_mic_push1, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push1
            AddComp(CompDen.ACP_audio_obs_mic_push2, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push2
            AddComp(CompDen.ACP_audio_obs_mic_push3, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push3
            AddComp(CompDen.ACP_com1_audio_sel, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_comm_obs_com1_audio_sel
            AddComp(CompDen.ACP_com2_audio_sel, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_comm_obs_com2_audio_sel
            AddComp(CompDen.ACP_nav1_audio_sel, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_comm_obs_nav1_audio_sel
            AddComp(CompDen.ACP_nav2_audio_sel, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_comm_obs_nav2_audio_sel
            AddComp(CompDen.ACP_VOL_ADF1, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_VOL_ADF2, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_VOL_HF1, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_MIC_HF1, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_MIC_HF2, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_audio_obs_mic_push4, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push4
            AddComp(CompDen.ACP_audio_obs_mic_push5, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push5
            AddComp(CompDen.ACP_audio_obs_mic_push6, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_audio_obs_mic_push6
            AddComp(CompDen.ACP_VOL_MKR, CompType.Pushbutton, PushbuttonType.Pushbutton); // B738_comm_obs_mark_audio_sel
            AddComp(CompDen.ACP_VOL_PA, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_VOL_SVC, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_VOL_FLT, CompType.Pushbutton, PushbuttonType.Pushbutton);
            AddComp(CompDen.ACP_VOL_SPKR, CompType.Pushbutton, PushbuttonType.Pushbutton);
            // The two COM switches are read as plain on/off pin states in
            // ManageSimCardDigInputFS2020. The call switch's value comes from
            // SetValSC_ToggleSW_3P.
            AddComp(CompDen.ACP_com1, CompType.Switch, SwitchType.TripleTwoPosSwitchLeft);
            AddComp(CompDen.ACP_com2, CompType.Switch, SwitchType.TripleTwoPosSwitchLeft);
            AddComp(CompDen.ACP_rcall, CompType.Switch, SwitchType.ThreePSwitch);
            // The single rotary encoder; the FS2020 handler turns the number of the pin that
            // changed into the speaker event parameter.
            AddComp(CompDen.ACP_rad2_8, CompType.Rotary, RotaryType.RotaryEncoderLeft);
            // The LEDs for the first six audio-select and mic buttons are driven straight from
            // their datarefs. The LEDs for mic indicators 3 to 6 and the marker are driven only
            // when the alpha check passes.
            AddComp(CompDen.ACP_audio_obs_mic_push1, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator1
            AddComp(CompDen.ACP_audio_obs_mic_push2, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator2
            AddComp(CompDen.ACP_com1_audio_sel, CompType.Led, LedType.InternalLedB); // laminar/B738/comm/obs_audio_sel_com1
            AddComp(CompDen.ACP_com2_audio_sel, CompType.Led, LedType.InternalLedB); // laminar/B738/comm/obs_audio_sel_com2
            AddComp(CompDen.ACP_nav1_audio_sel, CompType.Led, LedType.InternalLedB); // laminar/B738/comm/obs_audio_sel_nav1
            AddComp(CompDen.ACP_nav2_audio_sel, CompType.Led, LedType.InternalLedB); // laminar/B738/comm/obs_audio_sel_nav2
            AddComp(CompDen.ACP_VOL_ADF1, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_ADF2, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_MKR, CompType.Led, LedType.InternalLedB); // laminar/B738/comm/obs_audio_sel_marker
            AddComp(CompDen.ACP_VOL_PA, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_SPKR, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_MIC_HF1, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_MIC_HF2, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_audio_obs_mic_push4, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator4
            AddComp(CompDen.ACP_audio_obs_mic_push5, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator5
            AddComp(CompDen.ACP_audio_obs_mic_push6, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator6
            AddComp(CompDen.ACP_VOL_HF1, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_HF2, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_SVC, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_VOL_FLT, CompType.Led, LedType.InternalLedB);
            AddComp(CompDen.ACP_audio_obs_mic_push3, CompType.Led, LedType.InternalLedB); // laminar/B738/audio/obs/mic_indicator3
            AddComp(CompDen.ACP_VOL_VHF3, CompType.Led, LedType.InternalLedB);

        }

        /// <summary>
        /// Adds this panel's datarefs to whatever the base subscribes, all with the same second
        /// argument. Each one needs a matching case in ReceiveDataFromXplaneServer; otherwise its
        /// updates reach only the base handler.
        /// </summary>
        public override void SubscribeXP()
        {

            base.SubscribeXP();
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_com1, 25);
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_com2, 25);
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_nav1, 25);
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_nav2, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator1, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator2, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator3, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator4, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator5, 25);
            SubscribeXP(ZiboDataRefs.B738_audio_obs_mic_indicator6, 25);
            SubscribeXP(ZiboDataRefs.B738_comm_obs_audio_sel_marker, 25);

        }


        /// <summary>
        /// Cached result of IsModuleAlpha. It decides whether the five alpha-only LEDs (mic
        /// indicators 3 to 6 and the marker) are written or their datarefs are unsubscribed.
        /// </summary>
        bool mbAlpha;
        /// <summary>
        /// Stays true until any of those five datarefs first arrives. The flag is shared by all
        /// five, so the alpha check runs once, against the LED of whichever dataref comes first.
        /// </summary>
        bool mbFirstTelegram;

        /// <summary>
        /// Maps one X-Plane dataref update onto an LED. Cases compare against the prefixed dataref
        /// name, so the prefix constant and the names subscribed in SubscribeXP must agree.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled the update is dropped entirely, including the base
                // call at the end.
                if (Enabled)
                {
                    switch (dataref)
                    {

                        // These six datarefs drive their LEDs with the raw value and are never
                        // unsubscribed here.
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator1:
                            SendDigOut(CompDen.ACP_audio_obs_mic_push1, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator2:
                            SendDigOut(CompDen.ACP_audio_obs_mic_push2, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_comm_obs_audio_sel_com1:
                            SendDigOut(CompDen.ACP_com1_audio_sel, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_comm_obs_audio_sel_com2:
                            SendDigOut(CompDen.ACP_com2_audio_sel, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_comm_obs_audio_sel_nav1:
                            SendDigOut(CompDen.ACP_nav1_audio_sel, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_comm_obs_audio_sel_nav2:
                            SendDigOut(CompDen.ACP_nav2_audio_sel, CompType.Led, value);
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator3:
                            // Any positive value becomes exactly 1, so 0.4 is sent as 1, while
                            // zero and negative values pass unchanged. The adjusted value also
                            // reaches the base call after the switch.
                            if (value > 0) { value = 1; }
                            // Only the first of the five alpha-only datarefs to arrive runs
                            // IsModuleAlpha; later arrivals reuse mbAlpha.
                            if (mbFirstTelegram) { mbFirstTelegram = false; mbAlpha = IsModuleAlpha(CompDen.ACP_audio_obs_mic_push3, CompType.Led); }
                            // When the module is not alpha, the LED is not written and this
                            // dataref is unsubscribed instead. Each of the other four is
                            // unsubscribed on its own next arrival.
                            if (mbAlpha) { SendDigOut(CompDen.ACP_audio_obs_mic_push3, CompType.Led, value); }
                            else { UnSubscribeXP(dataref); }
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator4:
                            if (value > 0) { value = 1; }
                            if (mbFirstTelegram) { mbFirstTelegram = false; mbAlpha = IsModuleAlpha(CompDen.ACP_audio_obs_mic_push4, CompType.Led); }
                            if (mbAlpha) { SendDigOut(CompDen.ACP_audio_obs_mic_push4, CompType.Led, value); }
                            else { UnSubscribeXP(dataref); }
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator5:
                            if (value > 0) { value = 1; }
                            if (mbFirstTelegram) { mbFirstTelegram = false; mbAlpha = IsModuleAlpha(CompDen.ACP_audio_obs_mic_push5, CompType.Led); }
                            if (mbAlpha) { SendDigOut(CompDen.ACP_audio_obs_mic_push5, CompType.Led, value); }
                            else { UnSubscribeXP(dataref); }
                            break;
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_audio_obs_mic_indicator6:
                            if (value > 0) { value = 1; }
                            if (mbFirstTelegram) { mbFirstTelegram = false; mbAlpha = IsModuleAlpha(CompDen.ACP_audio_obs_mic_push6, CompType.Led); }
                            if (mbAlpha) { SendDigOut(CompDen.ACP_audio_obs_mic_push6, CompType.Led, value); }
                            else { UnSubscribeXP(dataref); }
                            break;
                        // The marker follows the same clamp, check and unsubscribe rule. Its LED
                        // is ACP_VOL_MKR, the same denomination whose pushbutton sends the marker
                        // audio-select command.
                        case XPlaneConnector.DatarefPrefix + ZiboDataRefs.B738_comm_obs_audio_sel_marker:
                            if (value > 0) { value = 1; }
                            if (mbFirstTelegram) { mbFirstTelegram = false; mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_MKR, CompType.Led); }
                            if (mbAlpha) { SendDigOut(CompDen.ACP_VOL_MKR, CompType.Led, value); }
                            else { UnSubscribeXP(dataref); }
                            break;

                    }
                    // Runs after the switch for every dataref, matched or not, so the base sees
                    // each update, with the clamped value wherever one was applied.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step are logged with their message, target site and stack
                // trace, and are not rethrown to the caller.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception AFT_ACP_IDC: ReceiveDataFromXplaneServer: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true));
            }
        }

        /// <summary>
        /// Turns a board pin change into an X-Plane command. It needs a connector, an enabled
        /// module and a non-null local endpoint; if any is missing, the pin change is dropped. A
        /// command goes out only when the pin's State is false, so a full false/true cycle sends
        /// one command and the true edge is ignored.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {

            try
            {
                if (null != moXPConnector && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Components not listed here, such as the COM switches, the call switch,
                        // the rotary and the volume buttons other than MKR, have no X-Plane action
                        // in this method.
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.ACP_audio_obs_mic_push1:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push1); }
                                break;
                            case CompDen.ACP_audio_obs_mic_push2:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push2); }
                                break;
                            case CompDen.ACP_audio_obs_mic_push3:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push3); }
                                break;
                            case CompDen.ACP_audio_obs_mic_push4:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push4); }
                                break;
                            case CompDen.ACP_audio_obs_mic_push5:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push5); }
                                break;
                            case CompDen.ACP_audio_obs_mic_push6:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_audio_obs_mic_push6); }
                                break;
                            case CompDen.ACP_com1_audio_sel:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_comm_obs_com1_audio_sel); }
                                break;
                            case CompDen.ACP_com2_audio_sel:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_comm_obs_com2_audio_sel); }
                                break;
                            case CompDen.ACP_nav1_audio_sel:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_comm_obs_nav1_audio_sel); }
                                break;
                            case CompDen.ACP_nav2_audio_sel:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_comm_obs_nav2_audio_sel); }
                                break;
                            // The MKR pushbutton sends the marker audio-select command, which
                            // matches the marker dataref that drives its LED.
                            case CompDen.ACP_VOL_MKR:
                                if (!oPin.State) { moXPConnector?.SendCommand(ZiboCommands.B738_comm_obs_mark_audio_sel); }
                                break;

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // As in the dataref handler, failures are only logged, and the method returns
                // normally.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception AFT_ACP_IDC: ManageSimCardDigInputXP: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true));
            }

        }

        /// <summary>
        /// Names the fourteen positions of VolButtonsStateList, numbered 0 to 13 in the same order
        /// as the comments in the constructor's list.
        /// </summary>
        private enum VolButtons:byte
        {
              VOL_VHF1=0
            , VOL_VHF2
            , VOL_VHF3
            , VOL_HF1
            , VOL_HF2
            , VOL_FLT
            , VOL_SVC
            , VOL_PA
            , VOL_NAV1
            , VOL_NAV2
            , VOL_ADF1
            , VOL_ADF2
            , VOL_MKR
            , VOL_SPKR
            , LastItem = VOL_VHF1
        }


        /// <summary>
        /// Latched on/off state of each volume button for the FS2020 path. It is created only when
        /// no X-Plane connector is given, and it is changed only on false pin edges.
        /// </summary>
        List<bool> VolButtonsStateList;

        public override void SetModPowerXP(float value)
        {
            // The base call runs first, so the Power test below reads Power after the base has
            // handled the new value.
            base.SetModPowerXP(value);

            if (Power == 1)
            {
                string sDescLocation = Location;
            }
        }



        public override void UnSubscribeXP()
        {

            base.UnSubscribeXP();

        }

        /// <summary>
        /// No PMDG variable is handled here: after the base call, each received field is logged as
        /// not managed, with the module type and field name. The optional data list is not
        /// forwarded, so the base call falls back on its own default for that argument.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
        }
        /// <summary>
        /// Translates a board pin change into at most one PMDG event, after the base has seen the
        /// pin. Three patterns are used: momentary buttons follow the pin, latched volume buttons
        /// send their stored state, and switches and the rotary send values derived from the pin.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Zero means no event chosen. Only cases that assign an event move it above 0 and get
            // past the check at the end.
            PMDGEvents eEventToSend = 0;
            uint parameter = 0;
            int iVolButton = 0;

            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                // A momentary mic button sends 1 while State is false and 0 when State is true, so
                // both edges raise the event.
                case CompDen.ACP_audio_obs_mic_push1:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_1;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_audio_obs_mic_push2:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_2;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_audio_obs_mic_push3:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_3;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                // The HF mic buttons map to reset events 4 and 5, and obs mic pushes 4 to 6 map to
                // events 6 to 8, so the event number does not follow the button number.
                case CompDen.ACP_MIC_HF1:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_4;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_MIC_HF2:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_5;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_audio_obs_mic_push4:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_6;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_audio_obs_mic_push5:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_7;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_audio_obs_mic_push6:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_RESET_MIC_8;

                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                // Latched button: only the false edge flips the stored state, but both edges send
                // it. Starting from off, the false edge flips it to true and sends 1, the true
                // edge sends 1 again, and the next false edge flips it to false and sends 0.
                case CompDen.ACP_com1_audio_sel:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_COM1_AUDIO;
                    // Literal position in VolButtonsStateList. Each latched case uses its own
                    // position, and across this method positions 2 and 5 are never read or
                    // changed.
                    iVolButton = 0;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_com2_audio_sel:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_COM2_AUDIO;
                    iVolButton = 1;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                // The HF volume buttons latch at positions 3 and 4 and send HF volume events
                // rather than the HF mic reset events used by ACP_MIC_HF1 and ACP_MIC_HF2.
                case CompDen.ACP_VOL_HF1:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_HF1_VOLUME;
                    iVolButton = 3;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_HF2:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_HF2_VOLUME;
                    iVolButton = 4;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_PA:
                    if (!oPin.State) { parameter = 1; }
                    else { parameter = 0; }

                    break;
                case CompDen.ACP_VOL_SVC:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_SVC_VOLUME;
                    iVolButton = 6;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_FLT:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_FLT_VOLUME;
                    iVolButton = 7;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                // On this path the NAV1 and NAV2 audio-select buttons send volume events, while
                // the X-Plane path sends audio-select commands for the same buttons.
                case CompDen.ACP_nav1_audio_sel:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_NAV1_VOLUME;
                    iVolButton = 8;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_nav2_audio_sel:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_NAV2_VOLUME;
                    iVolButton = 9;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_ADF1:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_ADF1_VOLUME;
                    iVolButton = 10;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_ADF2:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_ADF2_VOLUME;
                    iVolButton = 11;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_MKR:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_MKR_VOLUME;
                    iVolButton = 12;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                case CompDen.ACP_VOL_SPKR:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_SPKR_VOLUME;
                    iVolButton = 13;
                    if (!oPin.State)
                    {
                        VolButtonsStateList[iVolButton] = !VolButtonsStateList[iVolButton];
                    }
                    if (VolButtonsStateList[iVolButton]) { parameter = 1; }
                    else { parameter = 0; }
                    break;
                // The COM switches use the opposite mapping to the buttons: 0 when State is false
                // and 1 when State is true. Both positions raise the event.
                case CompDen.ACP_com1:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_COM1_SWITCH;
                    if (!oPin.State) { parameter = 0; }
                    else { parameter = 1; }
                    break;
                case CompDen.ACP_com2:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_COM2_SWITCH;
                    if (!oPin.State) { parameter = 0; }
                    else { parameter = 1; }
                    break;
                case CompDen.ACP_rcall:
                    eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_VOICE_CALL;
                    // The three-position value is computed by SetValSC_ToggleSW_3P from the pin,
                    // with 1 as its second argument, and is sent unchanged.
                    parameter = SetValSC_ToggleSW_3P(oPin, 1);
                    break;
                // The rotary raises the speaker event only on a false pin. Its parameter is the
                // pin number less 58, so pin 61 gives 3 and pin 58 gives 0; a true pin sends
                // nothing.
                case CompDen.ACP_rad2_8:
                    if (!oPin.State)
                    {
                        eEventToSend = PMDGEvents.EVT_OVHD_AUDIO_SPKR;
                        parameter = oPin.IOPinNo - 58;
                    }
                    break;
            }
            // Single exit for every case. The comparison with 0 is what skips components left
            // without an event, including unlisted ones.
            if (eEventToSend > 0) { OnPmdgEvt(this, new Events.PmdgEvtArgs(eEventToSend, parameter)); }
        }

        /// <summary>
        /// Power follows only the overhead integrated-lights variable. Every other field and the
        /// optional list are ignored, and the base is not called.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField == PMDG_NG3_SimVar.PMDG_NG3_DATA_LIGHTING_OVERHEAD_INTEG_LIGHTS)
            {
                Power = value;
            }
        }
    }
}
