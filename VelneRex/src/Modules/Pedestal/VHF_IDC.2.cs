/*
 * Runs one VHF radio panel: active and standby seven-segment displays, a transfer button, a send
 * button and two encoders that tune the standby frequency. Location picks the side, with
 * ModLoc.COPILOT using COM1 and other locations using COM2. For X-Plane, the encoders and buttons
 * become simulator commands and the displays follow the subscribed frequency datarefs. For FS2020,
 * the buttons and encoders raise PMDG events and the class keeps its own copies of both
 * frequencies. SimConnect updates overwrite those copies, encoder turns step the standby copy
 * locally and redraw it at once, and SetModPowerSC redraws both copies when power returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

using GartevoComponents;
using SimCards;
using GartevoTCP_Sockets;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.DataTypes;
using VelneRex.Events;

namespace VelneRex.Modules.Pedestal
{
    public class VHF_IDC : SimMod_IDC
    {
        #region Enumerations - Constants

        #endregion -------------------------------------------------

        #region Members

        /// <summary>
        /// Last active and standby frequencies parsed from SimConnect, held as whole numbers such
        /// as 118000. The FS2020 encoders also step the standby value, and SetModPowerSC redraws
        /// both values.
        /// </summary>
        protected double miActFreq;
        protected double miStbyFreq;
        protected int miStbyInnFreq;
        protected int miStbyOutFreq;

        #endregion -------------------------------------------------

        #region Properties

        /// <summary>
        /// Digit count passed with every SimConnect-path display string.
        /// </summary>
        public int DigitsQuantity { get; set; }

        #endregion -------------------------------------------------

        #region EventHandlers

        #endregion -------------------------------------------------

        #region Methods
        public VHF_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "VHF";
            // COPILOT and FO pick the module type; any other location keeps the Type that the base
            // constructor left.
            if (oIdcMod.Location == ModLoc.COPILOT)
            {
                Type = SimModType.VHF_CPT;
            }
            else if (oIdcMod.Location == ModLoc.FO)
            {
                Type = SimModType.VHF_FO;
            }

            // Frequencies start at 0. The outer encoder will not step this value because it has
            // too few digits, while the inner one moves it to 1000 on a first upward turn.
            miActFreq = 0;
            miStbyFreq = 0;
            miStbyInnFreq = 0;
            miStbyOutFreq = 0;
            DigitsQuantity = 6;
        }

        /// <summary>
        /// Declares the components that every input handler switches on; both encoders tune only
        /// the standby frequency.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.SW_XFER, CompType.PUSHBUTTON, PushbuttonType.STD);
            AddComp(CompDen.SW_SEND, CompType.PUSHBUTTON, PushbuttonType.STD);
            AddComp(CompDen.ENC_STBY_INN, CompType.ENCODER, EncoderType.FUTABA);
            AddComp(CompDen.ENC_STBY_OUT, CompType.ENCODER, EncoderType.FUTABA);
            AddComp(CompDen.DSP_VHF_ACT, CompType.DISPLAY, Display7SegType.C5V4_RED_LARGE);
            AddComp(CompDen.DSP_VHF_STBY, CompType.DISPLAY, Display7SegType.C5V4_RED_LARGE);
        }

        public override void SubscribeXP()
        {
            // COPILOT subscribes to COM1 power, the COM1 frequencies and a COM1 failure dataref,
            // and FO subscribes to COM2 power and frequencies. Any other location gets only the
            // base subscriptions.
            switch (this.Location)
            {
                case ModLoc.COPILOT:
                    // MIC COPILOTO VHF SWITCH

                    SubscribeXP(DataRefs.OperationFailuresRelCom1, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1Power, 25);
                    // VHF Frecuencias
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833, 25);

                    break;
                case ModLoc.FO:
                    // VHF FCOM

                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2Power, 25);
                    // VHF Frecuencias
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833, 25);

                    break;
            }
            base.SubscribeXP();
        }

        #region XP Communications functions

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    // COM1 and COM2 frequencies feed the same two displays, so which radio is
                    // shown depends on what SubscribeXP requested. The audio and power cases are
                    // accepted with no action.
                    switch (dataref)
                    {
                        case "sim/cockpit2/radios/actuators/com1_frequency_hz_833":
                            SetModDisplays(CompDen.DSP_VHF_ACT, value, (short)3);
                            break;
                        case "sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833":
                            SetModDisplays(CompDen.DSP_VHF_STBY, value, (short)3);
                            break;
                        case "sim/cockpit2/radios/actuators/com2_frequency_hz_833":
                            SetModDisplays(CompDen.DSP_VHF_ACT, value, (short)3);
                            break;
                        case "sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833":
                            SetModDisplays(CompDen.DSP_VHF_STBY, value, (short)3);
                            break;
                        case "sim/cockpit2/radios/actuators/audio_selection_com1":

                            break;
                        case "sim/cockpit2/radios/actuators/com1_power":

                            break;
                        case "sim/cockpit2/radios/actuators/com2_power":

                            break;
                        default:

                            break;
                    }

                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Unlike the input handlers, this one logs the error and then rethrows, so the
                // failure also reaches the caller.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));

                throw;
            }
        }

        #endregion ----------------------------

        // Gestion de las entradas digitales XP Gate

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            float floReceivedVal = 0;

            try
            {
                // Needs a connector, an enabled module and an X-Plane endpoint. Location then
                // picks the command set: COM1 for COPILOT and COM2 for every other location.
                if ((moXPConnector != null) && (this.Enabled == true))
                {
                    if (moXPConnector?.XplaneEP != null)
                    {
                        if (this.Location == ModLoc.COPILOT)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                // The inner encoder uses the coarse up/down pair and the outer one
                                // the fine ...833 pair; SendXP_EncCommand receives the pin
                                // together with both commands.
                                case CompDen.ENC_STBY_INN:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom1CoarseUp, Commands.RadiosStbyCom1CoarseDown);
                                    break;
                                case CompDen.ENC_STBY_OUT:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom1FineUp833, Commands.RadiosStbyCom1FineDown833);
                                    break;
                                // The flip is sent once per press, when the pin goes false; the
                                // return to true sends nothing.
                                case CompDen.SW_XFER:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(Commands.RadiosCom1StandyFlip);
                                    }
                                    break;
                                // While the pin reads false, both displays show 888888. When it
                                // goes back to true, the current frequencies are read from the
                                // simulator and shown again.
                                case CompDen.SW_SEND:
                                    if (oPin.State != false)
                                    {
                                        floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com1_frequency_hz_833");
                                        SetModDisplays(CompDen.DSP_VHF_ACT, floReceivedVal, (short)3);
                                        floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833");
                                        SetModDisplays(CompDen.DSP_VHF_STBY, floReceivedVal, (short)3);
                                    }
                                    else
                                    {
                                        SetModDisplays(CompDen.DSP_VHF_ACT, 888888, (short)3);
                                        SetModDisplays(CompDen.DSP_VHF_STBY, 888888, (short)3);
                                    }
                                    break;
                                default:

                                    break;
                            }
                        }
                        else
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.ENC_STBY_INN:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom2CoarseUp, Commands.RadiosStbyCom2CoarseDown);
                                    break;
                                case CompDen.ENC_STBY_OUT:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosStbyCom2FineUp833, Commands.RadiosStbyCom2FineDown833);
                                    break;
                                case CompDen.SW_XFER:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(Commands.RadiosCom2StandyFlip);
                                    }
                                    break;
                                case CompDen.SW_SEND:
                                    if (oPin.State != false)
                                    {
                                        floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com2_frequency_hz_833");
                                        SetModDisplays(CompDen.DSP_VHF_ACT, floReceivedVal, (short)3);
                                        floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833");
                                        SetModDisplays(CompDen.DSP_VHF_STBY, floReceivedVal, (short)3);
                                    }
                                    else
                                    {
                                        SetModDisplays(CompDen.DSP_VHF_ACT, 888888, (short)3);
                                        SetModDisplays(CompDen.DSP_VHF_STBY, 888888, (short)3);
                                    }
                                    break;
                                default:

                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }


        public override void SetModPowerXP(float value)
        {
            float floReceivedVal = 0;

            base.SetModPowerXP(value);

            // Only a Power of exactly 1 reads and shows the current frequencies, skipping any
            // reading equal to float.MinValue; any other power value writes 0 to both displays.
            if (this.Power == 1)
            {
                if (this.Location == ModLoc.COPILOT)
                {
                    // COPILOT reads COM1 and any other location reads COM2, the same split as in
                    // SubscribeXP.
                    floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com1_frequency_hz_833");
                    if (floReceivedVal > float.MinValue) SetModDisplays(CompDen.DSP_VHF_ACT, floReceivedVal, (short)3);
                    floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833");
                    if (floReceivedVal > float.MinValue) SetModDisplays(CompDen.DSP_VHF_STBY, floReceivedVal, (short)3);
                }
                else
                {
                    floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com2_frequency_hz_833");
                    if (floReceivedVal > float.MinValue) SetModDisplays(CompDen.DSP_VHF_ACT, floReceivedVal, (short)3);
                    floReceivedVal = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833");
                    if (floReceivedVal > float.MinValue) SetModDisplays(CompDen.DSP_VHF_STBY, floReceivedVal, (short)3);
                }
            }
            else
            {
                SetModDisplays(CompDen.DSP_VHF_ACT, 0);
                SetModDisplays(CompDen.DSP_VHF_STBY, 0);
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }
        
        /// <summary>
        /// Every PMDG variable is logged as unmanaged after the base call.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
        }

        // Gestion de mensajes desde el servidor SimConnect
        // https://docs.microsoft.com/es-es/previous-versions/microsoft-esp/cc526980(v%3Dmsdn.10)

        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            // Correccion error de redondeo
            if (sVal.Contains("NaN"))
            {
                sVal = "000000";
            }

            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                // The CPT and FO variables land in the same fields. The parsed number feeds later
                // redraws and encoder steps, while the raw string is what gets displayed now.
                case SeveralModsSimVar.SM_VHF_CPT_ACT:
                    this.miActFreq = Convert.ToDouble(sVal);
                    SetModDisplays(CompDen.DSP_VHF_ACT, sVal, "", this.DigitsQuantity);
                    break;
                case SeveralModsSimVar.SM_VHF_FO_ACT:
                    this.miActFreq = Convert.ToDouble(sVal);
                    SetModDisplays(CompDen.DSP_VHF_ACT, sVal, "", this.DigitsQuantity);
                    break;
                case SeveralModsSimVar.SM_VHF_CPT_STB:
                    this.miStbyFreq = Convert.ToDouble(sVal);
                    SetModDisplays(CompDen.DSP_VHF_STBY, sVal, "", this.DigitsQuantity);
                    break;
                case SeveralModsSimVar.SM_VHF_FO_STB:
                    this.miStbyFreq = Convert.ToDouble(sVal);
                    SetModDisplays(CompDen.DSP_VHF_STBY, sVal, "", this.DigitsQuantity);
                    break;
                // Any of the three power flags enables the module only for exactly "1", and every
                // other string disables it. Disabling also stops the X-Plane handlers, since they
                // check Enabled.
                case SeveralModsSimVar.SM_VHF_CPT_ON:
                case SeveralModsSimVar.SM_VHF_FO_ON:
                case SeveralModsSimVar.SM_VHF_ACTING_ON:
                    if (sVal == "1") { this.Enabled = true; }
                    else { this.Enabled = false; }
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        // Gestion ordenes SimCards

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = PMDGEvents.EVT_NONE;
            uint uiEvtVal = 0;
            int encCounterVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                #region SW XFER -----------------------

                // XFER and SEND raise their event with value 1 only when the pin goes false. The
                // return to true resets the event to EVT_NONE, so nothing is sent. Location picks
                // the first or second radio's event.
                case CompDen.SW_XFER:
                    if (this.Location == ModLoc.COPILOT)
                    {
                        iEvt = PMDGEvents.EVT_OH_TRANSFER_VHF;
                    }
                    else
                    {
                        iEvt = PMDGEvents.EVT_OH_TRANSFER_VHF2;
                    }

                    if (oPin.State == false) { uiEvtVal = 1; }
                    else { iEvt = PMDGEvents.EVT_NONE; uiEvtVal = 0; }
                    break;
                #endregion -----------------------

                #region SW SEND     -----------------------

                case CompDen.SW_SEND:
                    if (this.Location == ModLoc.COPILOT)
                    {
                        iEvt = PMDGEvents.EVT_OH_VHF_SEND;
                    }
                    else
                    {
                        iEvt = PMDGEvents.EVT_OH_VHF2_SEND;
                    }

                    if (oPin.State == false) 
                    { 
                        uiEvtVal = 1;
                    }
                    else 
                    { 
                        iEvt = PMDGEvents.EVT_NONE; 
                        uiEvtVal = 0; 
                    }
                    break;
                #endregion -----------------------

                #region ENC STBY INTERNAL         ------------------

                case CompDen.ENC_STBY_INN:
                    if (this.Location == ModLoc.COPILOT)
                    {
                        // Only the sign of the returned count decides the local step, not its
                        // size, so each call moves the copy by at most 1000.
                        encCounterVal = base.SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_VHF_STANDBY_F_SEL, true);

                        if (encCounterVal > 0)
                        {
                            this.miStbyFreq += 1000;
                            // Wraps within 118000 to 137000. For example, 137500 stepped up
                            // becomes 138500 - 19000 = 119500, and 118500 stepped down becomes
                            // 117500 + 19000 = 136500.
                            if (this.miStbyFreq > 137000) { this.miStbyFreq -= 19000; }
                        }
                        else if (encCounterVal < 0)
                        {
                            this.miStbyFreq -= 1000;
                            if (this.miStbyFreq < 118000) { this.miStbyFreq += 19000; }
                        }

                        // The display is redrawn only when the encoder reported a turn.
                        if (encCounterVal != 0)
                        {
                            SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                        }
                    }
                    else
                    {
                        // Same stepping and wrapping as the COPILOT branch, with the second
                        // radio's event.
                        encCounterVal = base.SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_VHF2_STANDBY_F_SEL, true);

                        if (encCounterVal > 0)
                        {
                            this.miStbyFreq += 1000;
                            if (this.miStbyFreq > 137000) { this.miStbyFreq -= 19000; }
                        }
                        else if (encCounterVal < 0)
                        {
                            this.miStbyFreq -= 1000;
                            if (this.miStbyFreq < 118000) { this.miStbyFreq += 19000; }
                        }

                        if (encCounterVal != 0)
                        {
                            SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                        }
                    }

                    break;
                #endregion -------------------------

                #region ENC STBY EXTERNAL ------------------

                case CompDen.ENC_STBY_OUT:
                    if (this.Location == ModLoc.COPILOT)
                    {
                        // Steps the last two digits. Going up adds 10 after an ending of 15, 40,
                        // 65 or 90 and adds 5 otherwise, so 118010 becomes 118015 and then 118025.
                        // Going down subtracts 10 from an ending of 00, 75, 50 or 25, so 118025
                        // becomes 118015 and 118000 becomes 117990. As a result, endings of 20,
                        // 45, 70 and 95 are skipped both ways.
                        encCounterVal = base.SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_VHF_STANDBY_KHZ_SEL, true);

                        if (encCounterVal > 0)
                        {
                            // A value of five characters or fewer is not stepped, but the display
                            // is still redrawn after a turn.
                            if (this.miStbyFreq.ToString().Length > 5)
                            {
                                // For a whole six-digit number such as 118015, this gives the two
                                // last characters. A longer string yields more characters, matches
                                // none of the endings, and steps by 5.
                                string _str_Fraction = miStbyFreq.ToString().Substring(4);

                                if ((_str_Fraction == "15") || (_str_Fraction == "40") || (_str_Fraction == "65") || (_str_Fraction == "90"))
                                {
                                    this.miStbyFreq += 10;
                                }
                                else
                                {
                                    this.miStbyFreq += 5;
                                }
                            }
                        }
                        else if (encCounterVal < 0)
                        {
                            if (this.miStbyFreq.ToString().Length > 5)
                            {
                                string _str_Fraction = miStbyFreq.ToString().Substring(4);

                                if ((_str_Fraction == "00") || (_str_Fraction == "75") || (_str_Fraction == "50") || (_str_Fraction == "25"))
                                {
                                    this.miStbyFreq -= 10;
                                }
                                else
                                {
                                    this.miStbyFreq -= 5;
                                }
                            }
                        }

                        if (encCounterVal != 0)
                        {
                            SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                        }
                    }
                    else
                    {
                        // Same fine stepping as the COPILOT branch, with the second radio's event.
                        encCounterVal = base.SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_VHF2_STANDBY_KHZ_SEL, true);

                        if (encCounterVal > 0)
                        {
                            if (this.miStbyFreq.ToString().Length > 5)
                            {
                                string _str_Fraction = miStbyFreq.ToString().Substring(4);

                                if ((_str_Fraction == "15") || (_str_Fraction == "40") || (_str_Fraction == "65") || (_str_Fraction == "90"))
                                {
                                    this.miStbyFreq += 10;
                                }
                                else
                                {
                                    this.miStbyFreq += 5;
                                }
                            }
                        }
                        else if (encCounterVal < 0)
                        {
                            if (this.miStbyFreq.ToString().Length > 5)
                            {
                                string _str_Fraction = miStbyFreq.ToString().Substring(4);

                                if ((_str_Fraction == "00") || (_str_Fraction == "75") || (_str_Fraction == "50") || (_str_Fraction == "25"))
                                {
                                    this.miStbyFreq -= 10;
                                }
                                else
                                {
                                    this.miStbyFreq -= 5;
                                }
                            }
                        }

                        if (encCounterVal != 0)
                        {
                            SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                        }
                    }

                    break;
                #endregion -------------------------

                default:
                    break;
            }

            // The encoder cases leave iEvt at EVT_NONE, so only XFER and SEND presses reach
            // OnPmdgEvt here.
            if (iEvt != PMDGEvents.EVT_NONE)
            {
               OnPmdgEvt(this, new PmdgEvtArgs(iEvt, uiEvtVal));
            }
        }

        /// <summary>
        /// Three PMDG variables control power. EFISControls blanks every display and sets Power to
        /// 0, TransponderLightKnobs sets power for the COPILOT panel, and FCC_Switches sets it for
        /// the FO panel. A nonzero value redraws both displays from the cached frequencies, not
        /// from a fresh reading.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                base.SetModPowerSC(miField, value);

                switch (miField)
                {
                    case PMDG_NG3_SimVar.PDMG_NG3_DataEx01_EFISControls:
                        // Blanks every display component the module finds, not only the two VHF
                        // displays.
                        foreach (Component _comp in FindComponents(CompClass.DISPLAY))
                        {
                            SetModDisplaysOFF(_comp.ID);
                        }   // foreach Compo

                        // Set after blanking, so this power-off applies whatever the Location.
                        this.Power = 0;

                        break;
                    case PMDG_NG3_SimVar.PDMG_NG3_DataEx01_TransponderLightKnobs:

                        // A variable meant for the other side is ignored, which leaves Power and
                        // the displays unchanged.
                        if (this.Location == ModLoc.COPILOT)
                        {
                            this.Power = value;

                            if (value == 0)
                            {
                                foreach (Component _comp in FindComponents(CompClass.DISPLAY))
                                {
                                    SetModDisplaysOFF(_comp.ID);
                                }   // foreach Compo
                            }
                            else
                            {
                                SetModDisplays(CompDen.DSP_VHF_ACT, this.miActFreq.ToString(), "", this.DigitsQuantity);
                                SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                            }
                        }

                        break;
                    case PMDG_NG3_SimVar.PDMG_NG3_DataEx01_FCC_Switches:

                        if (this.Location == ModLoc.FO)
                        {
                            this.Power = value;

                            if (value == 0)
                            {
                                foreach (Component _comp in FindComponents(CompClass.DISPLAY))
                                {
                                    SetModDisplaysOFF(_comp.ID);
                                }   // foreach Compo
                            }
                            else
                            {
                                SetModDisplays(CompDen.DSP_VHF_ACT, this.miActFreq.ToString(), "", this.DigitsQuantity);
                                SetModDisplays(CompDen.DSP_VHF_STBY, this.miStbyFreq.ToString(), "", this.DigitsQuantity);
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion -------------------------------------------------
    }
}
