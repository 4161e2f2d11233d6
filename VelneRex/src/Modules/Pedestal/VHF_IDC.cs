/*
 * Drives one VHF COM radio head on the pedestal. It shows the simulator's active and standby
 * frequencies on two seven-segment displays and turns two pushbuttons and two encoders into
 * simulator commands. Location ModLoc.F works the COM1 side and ModLoc.G works the COM2 side. For
 * X-Plane, subscribed dataref values go straight to the displays and encoder turns become X-Plane
 * commands. For FS2020, the last active and standby frequencies are kept in kHz, the standby copy
 * is stepped locally as PMDG encoder events go out so the display moves at once, and the stored
 * values are shown again when avionics power returns. The IFly path hands inputs and outputs to
 * IFlyRadioMapping, keyed by the module's location.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    ///<summary>
    ///  VHF   module
    ///</summary>
    public class VHF_IDC : SimMod_IDC
    {
        #region Variables Declaration

        /// <summary>
        /// Last active frequency from SimConnect, in kHz after dividing the Hz value by 1000 and
        /// rounding, for example 121500 for 121.500 MHz. It is replayed on DISPLAY_1 when
        /// SetModPowerSC sees power come back.
        /// </summary>
        protected double miActFreq;
        /// <summary>
        /// Standby frequency in kHz. SimConnect updates overwrite it, and the FS2020 encoder
        /// handlers also step it locally, so it can be ahead of the simulator until the next
        /// COMSTANDBYFREQ value arrives.
        /// </summary>
        protected double miStbyFreq;
        protected int miStbyInnFreq;
        protected int miStbyOutFreq;
        /// <summary>
        /// Index of this location's radio in IFlyRadioMapping, which all IFly members below pass
        /// along.
        /// </summary>
        private static int IFlyIndex(ModLoc location)
        {
            return IFlyRadioMapping.RadioIndex(location);
        }

        /// <summary>
        /// True only when the mapping gives a non-negative index for this module's location.
        /// </summary>
        public override bool SupportsIFly => IFlyIndex(Location) >= 0;

        /// <summary>
        /// Returns true only for a selector pin wired to SELECT_UP or SELECT_DOWN when position is
        /// negative. Every other pin and position gives false.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.SELECTOR &&
                (pin.ConnectedPinDen == CompPinDen.SELECT_UP ||
                 pin.ConnectedPinDen == CompPinDen.SELECT_DOWN))
            {
                return position < 0;
            }
            return false;
        }

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Copies the pin's wiring and state into the static mapper below, so the instance and
            // static entry points share one translation.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Tag and position are accepted but not passed on. Only the radio index, component
            // identity, pin, state and direction reach RtpInput.
            return IFlyRadioMapping.RtpInput(IFlyIndex(location), id, type, pin, state, direction);
        }

        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            // SetExternalLight and SetExternalDisplay are handed over as callbacks, so the mapping
            // decides which lights and displays this head shows from the data.
            IFlyRadioMapping.RtpOutputs(IFlyIndex(Location), data, SetExternalLight, SetExternalDisplay);
        }


        /// <summary>
        /// Digit count for the SimConnect display writes. The constructor sets it to 6, matching
        /// the six-digit strings from FormatComFrequency.
        /// </summary>
        public int DigitsQuantity { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public VHF_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "VHF";

            // Type is set here only for F and G. For any other location it keeps whatever value
            // the base constructor gave it.
            if (oIdcMod.Location == ModLoc.F)
            {
                Type = SimModType.VHF_1_IDC;
            }
            else if (oIdcMod.Location == ModLoc.G)
            {
                Type = SimModType.VHF_2_IDC;
            }
            miActFreq = 0;
            miStbyFreq = 0;
            miStbyInnFreq = 0;
            miStbyOutFreq = 0;
            DigitsQuantity = 6;

        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds Components to Module
        /// </summary>
        public override void AddComps()
        {
            //Pushbuttons
            AddComp(CompDen.PB_1, CompType.PUSHBUTTON, PushbuttonType.PUSH);
            // PB_1 sends the flip or swap command and PB_2 drives the display test or transfer, as
            // handled in the input methods below.
            AddComp(CompDen.PB_2, CompType.PUSHBUTTON, PushbuttonType.PUSH);

            //Encoders
            AddComp(CompDen.ENCODER_1, CompType.ENCODER, EncoderType.RE_OPT);
            // ENCODER_1 steps whole MHz (coarse or outer) and ENCODER_2 steps the 8.33 kHz fine or
            // inner part, on the standby frequency only.
            AddComp(CompDen.ENCODER_2, CompType.ENCODER, EncoderType.RE_OPT);

            //Displays
            AddComp(CompDen.DISPLAY_1, CompType.DISPLAY_7SEG, Display7SegType.DISP8_1); //Active                       
            AddComp(CompDen.DISPLAY_2, CompType.DISPLAY_7SEG, Display7SegType.DISP8_1); //Standby                 
        }

        /// <summary>
        /// Subscribes XP to DataRefs
        /// </summary>
        public override void SubscribeXP()
        {
            // Only the radio side matching the location is subscribed. Any other location
            // subscribes nothing here but still reaches the base call.
            switch (Location)
            {
                case ModLoc.F:
                    // The failure dataref is subscribed for COM1 only. No COM2 counterpart appears
                    // in the G branch.
                    SubscribeXP(DataRefs.OperationFailuresRelCom1);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1Power);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                    break;

                case ModLoc.G:
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2Power);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                    break;
            }
            base.SubscribeXP();
        }

        /// <summary>
        /// Receives Data taht comes from X-Plane Server
        /// </summary>
        /// <param name="dataref"> Subscribed DataRef </param>
        /// <param name="value"> Value </param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    // The COM1 and COM2 cases write to the same two displays. Which of them
                    // actually arrives depends on the datarefs subscribed in SubscribeXP.
                    switch (dataref)
                    {
                        case DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833:
                            SetModDisplays(CompDen.DISPLAY_1, value, 3, false);
                            break;

                        case DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833:
                            SetModDisplays(CompDen.DISPLAY_2, value, 3, false);
                            break;

                        case DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833:
                            SetModDisplays(CompDen.DISPLAY_1, value, 3, false);
                            break;

                        case DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833:
                            SetModDisplays(CompDen.DISPLAY_2, value, 3, false);
                            break;

                        // Audio selection and power values need no display work here and only pass
                        // on to the base call below.
                        case DataRefs.Cockpit2RadiosActuatorsAudioSelectionCom1:
                            break;

                        case DataRefs.Cockpit2RadiosActuatorsCom1Power:
                            break;

                        case DataRefs.Cockpit2RadiosActuatorsCom2Power:
                            break;
                    }
                    // Every value that arrives while Enabled also goes to the base handler,
                    // including the ones handled above. Nothing at all is processed while
                    // disabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)));
                // Unlike the input and FS2020 handlers, this one logs the exception and then
                // rethrows it to the caller.
                throw;
            }
        }

        /// <summary>
        /// Manage SimCard inputs
        /// </summary>
        /// <param name="oPin">  Pin with changes </param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            float value = 0;
            try
            {
                // Input is ignored unless a connector with an endpoint exists and the module is
                // enabled. F sends COM1 commands, and any other location falls through to the COM2
                // branch.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.XplaneEP != null)
                    {
                        if (Location == ModLoc.F)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.ENCODER_1:
                                    // SendXP_EncCommand receives both the up and down commands, so
                                    // the encoder pin decides which one is sent.
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom1CoarseUp, Commands.RadiosStbyCom1CoarseDown);
                                    break;

                                case CompDen.ENCODER_2:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom1FineUp833, Commands.RadiosStbyCom1FineDown833);
                                    break;

                                case CompDen.PB_2:
                                    // While the pin state is false, both displays show 888888.
                                    // When the state turns true, both are refilled from the
                                    // current dataref values.
                                    if (!oPin.State)
                                    {
                                        SetModDisplays(CompDen.DISPLAY_1, 888888, 3, false);
                                        SetModDisplays(CompDen.DISPLAY_2, 888888, 3, false);
                                    }
                                    else
                                    {
                                        value = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                                        SetModDisplays(CompDen.DISPLAY_1, value, 3, false);
                                        value = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                                        SetModDisplays(CompDen.DISPLAY_2, value, 3, false);
                                    }
                                    break;

                                case CompDen.PB_1:

                                    // The flip command goes out only on the false state, so one
                                    // press-and-release cycle sends one flip.
                                    if (!oPin.State)
                                    {
                                        moXPConnector?.SendCommand(Commands.RadiosCom1StandyFlip);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.ENCODER_1:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom2CoarseUp, Commands.RadiosStbyCom2CoarseDown);
                                    break;

                                case CompDen.ENCODER_2:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom2FineUp833, Commands.RadiosStbyCom2FineDown833);
                                    break;

                                case CompDen.PB_2:
                                    if (!oPin.State)
                                    {
                                        SetModDisplays(CompDen.DISPLAY_1, 888888, 3, false);
                                        SetModDisplays(CompDen.DISPLAY_2, 888888, 3, false);
                                    }
                                    else
                                    {
                                        value = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                                        SetModDisplays(CompDen.DISPLAY_1, value, 3, false);
                                        value = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                                        SetModDisplays(CompDen.DISPLAY_2, value, 3, false);
                                    }
                                    break;

                                case CompDen.PB_1:

                                    if (!oPin.State)
                                    {
                                        moXPConnector?.SendCommand(Commands.RadiosCom2StandyFlip);
                                    }
                                    break;
                            }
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
        /// Set module power
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float fVal = 0;

            // The base call runs first because the Power test below reads the value it leaves
            // behind.
            base.SetModPowerXP(value);

            // Only Power exactly 1 counts as on. Any other value, fractional ones included, blanks
            // both displays.
            if (Power == 1)
            {
                if (Location == ModLoc.F)
                {
                    fVal = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                    // A value of float.MinValue is treated as no reading, and that display is left
                    // as it was.
                    if (fVal > float.MinValue)
                    {
                        SetModDisplays(CompDen.DISPLAY_1, fVal, 3, false);
                    }
                    fVal = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                    if (fVal > float.MinValue)
                    {
                        SetModDisplays(CompDen.DISPLAY_2, fVal, 3, false);
                    }
                }
                else
                {
                    fVal = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                    if (fVal > float.MinValue)
                    {
                        SetModDisplays(CompDen.DISPLAY_1, fVal, 3, false);
                    }
                    fVal = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                    if (fVal > float.MinValue)
                    {
                        SetModDisplays(CompDen.DISPLAY_2, fVal, 3, false);
                    }
                }
            }
            else
            {
                // Zero is written with the third argument also 0, unlike the 3 used in the powered
                // branches.
                SetModDisplays(CompDen.DISPLAY_1, 0, 0, false);
                SetModDisplays(CompDen.DISPLAY_2, 0, 0, false);
            }
        }

        /// <summary>
        /// Unsubscribe XP from DataRefs
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

        }

        /// <summary>
        /// Receives Data from FS2020 Server
        /// </summary>
        /// <param name="iField"> PMDG Variable </param> 
        /// <param name="sVal"> Value</param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // The base handler sees each PMDG variable first, and then every variable is
                // logged as not managed, because this radio reacts to none of them.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Receives Data from FS2020 Server
        /// </summary>
        /// <param name="iField"> SimConnect Variable </param> 
        /// <param name="sVal"> Value</param>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            try
            {
                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);
                switch (iField)
                {
                    // Each head takes only its own side (F COM1, G COM2); the other side's value
                    // goes to the default below.
                    case SeveralModsSimVar.COMACTIVEFREQ1 when Location != ModLoc.G:
                    case SeveralModsSimVar.COMACTIVEFREQ2 when Location != ModLoc.F:
                        // A frequency that will not parse is logged and dropped, so the stored
                        // value and the display keep their previous contents.
                        if (!TryParseFrequencyHz(sVal, out double actFreqHz))
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid active COM frequency '{1}'", Type, sVal)));
                            break;
                        }
                        // Example: sVal "118025000" is 118025000 Hz, which gives 118025 kHz and
                        // the display string "118025".
                        miActFreq = System.Math.Round(actFreqHz / 1000);
                        SetModDisplays(CompDen.DISPLAY_1, FormatComFrequency(miActFreq), "", DigitsQuantity, 0, false);
                        break;

                    case SeveralModsSimVar.COMSTANDBYFREQ1 when Location != ModLoc.G:
                    case SeveralModsSimVar.COMSTANDBYFREQ2 when Location != ModLoc.F:
                        if (!TryParseFrequencyHz(sVal, out double stbyFreqHz))
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid standby COM frequency '{1}'", Type, sVal)));
                            break;
                        }
                        miStbyFreq = System.Math.Round(stbyFreqHz / 1000);
                        SetModDisplays(CompDen.DISPLAY_2, FormatComFrequency(miStbyFreq), "", DigitsQuantity, 0, false);
                        break;

                    // Any of the three status variables sets Enabled, whatever the location. Only
                    // the exact string "1" enables, so "1.0" or "true" disables the module.
                    case SeveralModsSimVar.COM1STATUS:
                    case SeveralModsSimVar.COM2STATUS:
                    case SeveralModsSimVar.COM3STATUS:
                        Enabled = (sVal == "1");
                        break;

                    default:
                        // This also logs the other side's frequency variables, which the when
                        // guards turn away.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        private bool TryParseFrequencyHz(string value, out double frequencyHz)
        {
            // Invariant culture is tried first so that a value like "121500000.0" parses the same
            // on any machine. The current culture is only a fallback, and if both fail the result
            // is false with frequencyHz at 0.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out frequencyHz))
            {
                return true;
            }
            return double.TryParse(value, out frequencyHz);
        }

        private string FormatComFrequency(double frequencyKHz)
        {
            // Rounds and left-pads to at least six digits with invariant digits. Example: 121500
            // gives "121500" and 8330 gives "008330". Math.Round uses banker's rounding, so
            // 121500.5 becomes 121500.
            return System.Math.Round(frequencyKHz).ToString("000000", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits the standby value into MHz and kHz parts and accepts only 118–136 MHz with a kHz
        /// part of 0–990. Example: 121525 gives 121 and 525 and returns true. While miStbyFreq is
        /// still 0, or when the kHz part is 995, it returns false and the encoder steppers change
        /// nothing.
        /// </summary>
        private bool TryGetComFrequencyParts(out int wholeMHz, out int fractionalKHz)
        {
            int totalKHz = (int)System.Math.Round(miStbyFreq);
            wholeMHz = totalKHz / 1000;
            fractionalKHz = totalKHz % 1000;
            return wholeMHz >= 118 &&
                   wholeMHz <= 136 &&
                   fractionalKHz >= 0 &&
                   fractionalKHz <= 990;
        }

        /// <summary>
        /// Steps whole MHz by one and wraps at the band edges while the kHz part stays. Example:
        /// 136.250 up gives 118.250, and 118.250 down gives 136.250. Any non-positive direction
        /// counts as down.
        /// </summary>
        private bool StepComOuter(int direction)
        {
            if (!TryGetComFrequencyParts(out int wholeMHz, out int fractionalKHz))
            {
                return false;
            }

            wholeMHz += direction > 0 ? 1 : -1;
            if (wholeMHz > 136) wholeMHz = 118;
            if (wholeMHz < 118) wholeMHz = 136;

            miStbyFreq = (wholeMHz * 1000) + fractionalKHz;
            return true;
        }

        private bool StepComInner833(int direction)
        {
            if (!TryGetComFrequencyParts(out int wholeMHz, out int fractionalKHz))
            {
                return false;
            }

            // The phase is the kHz part within its 100 kHz block. Steps of 10 rather than 5 skip
            // the values ending in 20 and 45 and their matches at 70 and 95.
            int phase = fractionalKHz % 100;
            if (direction > 0)
            {
                // Example going up: 100, 105, 110, 115, then phase 15 adds 10 to reach 125, then
                // 130, 135, 140 and 150. From 990, phase 90 adds 10 to reach 1000, which wraps to
                // 0.
                fractionalKHz += phase == 15 ||
                                 phase == 40 ||
                                 phase == 65 ||
                                 phase == 90 ? 10 : 5;
                if (fractionalKHz >= 1000)
                {
                    fractionalKHz = 0;
                }
            }
            else if (direction < 0)
            {
                // Example going down: 125 has phase 25 and drops 10 to 115, then 110, 105, 100,
                // and phase 0 drops 10 to 90. From 0 the result is -10, which wraps to 990. MHz
                // never changes on a wrap.
                fractionalKHz -= phase == 0 ||
                                 phase == 25 ||
                                 phase == 50 ||
                                 phase == 75 ? 10 : 5;
                if (fractionalKHz < 0)
                {
                    fractionalKHz = 990;
                }
            }

            // A direction of 0 leaves the value as it was and still returns true.
            miStbyFreq = (wholeMHz * 1000) + fractionalKHz;
            return true;
        }

        /// <summary>
        /// Manage SimCard inputs for FS2020 (PMDG)
        /// </summary>
        /// <param name="oPin">  Pin with changes </param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }

                PMDGEvents eventID = PMDGEvents.NONE;
                uint data = 0;
                int direction = 0;

                // The base handler runs for every non-null pin before the radio-specific events
                // are chosen.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ENCODER_1:
                        if (Location == ModLoc.F)
                        {
                            // The nonzero result is used as the step direction for the local
                            // standby copy. A result of 0 leaves both the copy and the display
                            // alone.
                            direction = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_FCU_COM1_OUTER_DEC, true);
                        }
                        else
                        {
                            direction = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_FCU_COM2_OUTER_DEC, true);
                        }
                        // The display is updated at once from the locally stepped value, without
                        // waiting for the simulator. The next COMSTANDBYFREQ value replaces it.
                        if (direction != 0 && StepComOuter(direction))
                        {
                            SetModDisplays(CompDen.DISPLAY_2, FormatComFrequency(miStbyFreq), "", DigitsQuantity, 0, false);
                        }
                        break;

                    case CompDen.ENCODER_2:
                        if (Location == ModLoc.F)
                        {
                            direction = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_FCU_COM1_INNER_833, true);
                        }
                        else
                        {
                            direction = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_FCU_COM2_INNER_833, true);
                        }
                        if (direction != 0 && StepComInner833(direction))
                        {
                            SetModDisplays(CompDen.DISPLAY_2, FormatComFrequency(miStbyFreq), "", DigitsQuantity, 0, false);
                        }
                        break;

                    case CompDen.PB_2:
                        eventID = Location == ModLoc.F ? PMDGEvents.EVT_FCU_COM1_TRANSFER : PMDGEvents.EVT_FCU_COM2_TRANSFER;
                        // The transfer event is set for both pin states, with a different data
                        // constant for each.
                        data = !oPin.State ? 0x20000000u : 0x00020000u;
                        break;

                    case CompDen.PB_1:
                        if (!oPin.State)
                        {
                            // Swap is sent only on the false state, so one press-and-release cycle
                            // raises it once.
                            eventID = Location == ModLoc.F ? PMDGEvents.EVT_FCU_COM1_SWAP_LEFT : PMDGEvents.EVT_FCU_COM2_SWAP_LEFT;
                            data = 0x20000000;
                        }
                        break;
                }
                // Only the pushbutton cases assign eventID, and the event is raised only when that
                // value is above zero.
                if (eventID > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(eventID, data));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Send Data to SimCards 
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            PMDG_NG3_SimVar powerVar;
            if (Location == ModLoc.F)
            {
                powerVar = PMDG_NG3_SimVar.I_FCU_AVIONICS_SWITCH_COM1;
            }
            else if (Location == ModLoc.G)
            {
                powerVar = PMDG_NG3_SimVar.I_FCU_AVIONICS_SWITCH_COM2;
            }
            else
            {
                // Locations other than F and G ignore every power variable.
                return;
            }

            // Only this side's avionics switch variable changes Power. Every other field passed in
            // is ignored.
            if (miField != powerVar)
            {
                return;
            }

            Power = value;
            if (Power == 0)
            {
                //Turn off displays
                foreach (Component displayComp in FindComponents(CompClass.DISPLAY))
                {
                    // Every display-class component is switched off, not only DISPLAY_1 and
                    // DISPLAY_2.
                    SetModDisplaysOFF(displayComp.ID);
                }
            }
            else
            {
                //Turn on displays
                SetModDisplays(CompDen.DISPLAY_1, miActFreq.ToString(System.Globalization.CultureInfo.InvariantCulture), "", DigitsQuantity, 0, false);
                // The stored kHz values are written with a plain invariant ToString rather than
                // FormatComFrequency. Example: 121500 gives "121500", and a value still at 0 gives
                // "0".
                SetModDisplays(CompDen.DISPLAY_2, miStbyFreq.ToString(System.Globalization.CultureInfo.InvariantCulture), "", DigitsQuantity, 0, false);
            }
        }

        #endregion
    }
}
