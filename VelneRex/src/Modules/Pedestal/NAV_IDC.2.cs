/*
 * Drives a NAV radio head with an active and a standby 7-segment display, two encoders and two
 * pushbuttons, for the side picked by the module location: LC uses NAV1 and RC uses NAV2. With
 * X-Plane, encoder turns and button presses become commands, and subscribed dataref floats are
 * written straight to the displays. With FS2020 the module keeps its own copy of the standby
 * frequency in two integer counters: SimConnect digit strings seed them, and encoder turns step
 * and wrap them, redraw the standby display at once and send the PMDG event. The cached active
 * digits and the counters also redraw the displays when the bus power variable for the module's
 * side comes back. DigitsQuantity, read from the configuration tag, picks a 5-digit layout with
 * two fractional digits or a 6-digit layout with three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex;
using GartevoComponents;
using XPGartevoConnector;
using SimCards;

namespace VelneRex.Modules.Pedestal
{
    public class NAV_IDC : SimMod_IDC
    {
        /// <summary>
        /// Holds the last active-frequency string from GetActDigits so SetModPowerSC can redraw the
        /// active display after power returns; it is empty until the first SimConnect active
        /// update.
        /// </summary>
        protected string msActFreq;
        /// <summary>
        /// Standby fractional part: 0 to 95 in steps of 5 for 5 digits, or 0 to 950 in steps of 50
        /// otherwise.
        /// </summary>
        int miStbyInnFreq;
        /// <summary>
        /// Standby integer part, wrapped between 108 and 117 by the outer encoder.
        /// </summary>
        int miStbyOutFreq;

        /// <summary>
        /// The value 5 selects two fractional digits and any other value gives three; it is also
        /// passed as the digit count to SetModDisplays.
        /// </summary>
        public int DigitsQuantity { get; set; }

        public NAV_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "NAV";
            // For a location other than LC or RC, Type is left unchanged here.
            if (oIdcMod.Location == ModLoc.LC)
            {
                Type = SimModType.Zibo737_NAV1;
            }
            else if (oIdcMod.Location == ModLoc.RC)
            {
                Type = SimModType.Zibo737_NAV2;
            }
            msActFreq = "";
            miStbyInnFreq = 0;
            miStbyOutFreq = 0;

            // Tag is converted once, at construction, and a value Convert.ToInt32 cannot parse
            // makes the constructor throw.
            DigitsQuantity = Convert.ToInt32(oIdcMod.Tag);
            }

        public override void AddComps()
        {

            AddComp(CompDen.PSBNAVTransfer, CompType.Pushbutton, PushbuttonType.OnOff);
            AddComp(CompDen.PSBNAVLight, CompType.Pushbutton, PushbuttonType.OnOff);

            // In the FS2020 path IDCENC7 steps the standby integer part and IDCENC8 the fractional
            // part.
            AddComp(CompDen.IDCENC7, CompType.Encoder, EncoderType.ISN);
            AddComp(CompDen.IDCENC8, CompType.Encoder, EncoderType.ISN);

            AddComp(CompDen.Disp7SegNAVActFreq, CompType.Display, Display7SegType.Complex);
            AddComp(CompDen.Disp7SegNAVStbyFreq, CompType.Display, Display7SegType.Complex);
        }
        public override void SubscribeXP()
        {
            // Only the datarefs for this side are subscribed, and any other location subscribes
            // none of them before the base call.
            switch (Location)
            {
                case ModLoc.LC:
                    SubscribeXP(DataRefs.OperationFailuresRelNav1, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav1Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav1FrequencyHz, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav1StandbyFrequencyHz, 25);
                    break;
                case ModLoc.RC:
                    SubscribeXP(DataRefs.OperationFailuresRelNav2, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav2Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav2FrequencyHz, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsNav2StandbyFrequencyHz, 25);
                    break;
            }
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    // NAV1 and NAV2 datarefs are both matched whatever the location, but only the
                    // side's own ones are subscribed, so only its own frequencies are expected to
                    // arrive.
                    switch (dataref)
                    {
                        case "sim/cockpit2/radios/actuators/nav1_frequency_hz":
                            SetModDisplays(CompDen.Disp7SegNAVActFreq, value, " ", 5, (short)2);
                            break;
                        case "sim/cockpit2/radios/actuators/nav1_standby_frequency_hz":
                            SetModDisplays(CompDen.Disp7SegNAVStbyFreq, value, " ", 5, (short)2);
                            break;
                        case "sim/cockpit2/radios/actuators/nav2_frequency_hz":
                            SetModDisplays(CompDen.Disp7SegNAVActFreq, value, " ", 5, (short)2);
                            break;
                        case "sim/cockpit2/radios/actuators/nav2_standby_frequency_hz":
                            SetModDisplays(CompDen.Disp7SegNAVStbyFreq, value, " ", 5, (short)2);
                            break;
                        // nav1_power is accepted without display work, and it and every other
                        // dataref still reach the base call below.
                        case "sim/cockpit2/radios/actuators/nav1_power":
                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}"));
            }
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            float fValue = 0;
            try
            {
                if ((moXPConnector != null) && (Enabled == true))
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Any location other than LC takes the NAV2 branch.
                        if (Location == ModLoc.LC)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                // IDCENC7 sends the StbCourse command pair and IDCENC8 the
                                // StbFineCourse pair, and SendXP_EncCommand gets both directions
                                // together with the pin.
                                case CompDen.IDCENC7:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV1_StbCourseUp, Commands.RadiosNAV1_StbCourseDn);
                                    break;
                                case CompDen.IDCENC8:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV1_StbFineCourseUp, Commands.RadiosNAV1_StbFineCourseDn);
                                    break;
                                // Transfer sends its command only on press, and release does
                                // nothing.
                                case CompDen.PSBNAVTransfer:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_NAV1_PB_TFR_PRESS);
                                    }
                                    break;
                                // Pressing shows 888888 on both displays. On release both displays
                                // are redrawn from the connector's current dataref values, because
                                // the X-Plane path keeps no cached frequency.
                                case CompDen.PSBNAVLight:
                                    if (oPin.State == false)
                                    {
                                        SetModDisplays(CompDen.Disp7SegNAVActFreq, 888888, (short)2);
                                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, 888888, (short)2);
                                    }
                                    else
                                    {
                                        // The connector is used here without the null-conditional
                                        // because the outer check already ruled out null.
                                        fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav1_frequency_hz");
                                        SetModDisplays(CompDen.Disp7SegNAVActFreq, fValue, (short)2);
                                        fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav1_standby_frequency_hz");
                                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, fValue, (short)2);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.IDCENC7:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV2_StbCourseUp, Commands.RadiosNAV2_StbCourseDn);
                                    break;
                                case CompDen.IDCENC8:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV2_StbFineCourseUp, Commands.RadiosNAV2_StbFineCourseDn);
                                    break;
                                case CompDen.PSBNAVTransfer:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_NAV2_PB_TFR_PRESS);
                                    }
                                    break;
                                case CompDen.PSBNAVLight:
                                    if (oPin.State == false)
                                    {
                                        SetModDisplays(CompDen.Disp7SegNAVActFreq, 888888, (short)2);
                                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, 888888, (short)2);
                                    }
                                    else
                                    {
                                        fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav2_frequency_hz");
                                        SetModDisplays(CompDen.Disp7SegNAVActFreq, fValue, (short)2);
                                        fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav2_standby_frequency_hz");
                                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, fValue, (short)2);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}"));
            }
        }
        public override void SetModPowerXP(float value)
        {
            float fValue = 0;

            base.SetModPowerXP(value);
            // Only a power of exactly 1 redraws the frequencies; any other value writes 0 with no
            // decimals to both displays.
            if (Power == 1f)
            {
                if (Location == ModLoc.LC)
                {
                    fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav1_frequency_hz");
                    // A read that is not above float.MinValue is skipped, so that display keeps
                    // its previous content.
                    if (fValue > float.MinValue)
                    {
                        SetModDisplays(CompDen.Disp7SegNAVActFreq, fValue, (short)2);
                    }
                    fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav1_standby_frequency_hz");
                    if (fValue > float.MinValue)
                    {
                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, fValue, (short)2);
                    }
                }
                else
                {
                    fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav2_frequency_hz");
                    if (fValue > float.MinValue)
                    {
                        SetModDisplays(CompDen.Disp7SegNAVActFreq, fValue, (short)2);
                    }
                    fValue = moXPConnector.GetDataRefVal("sim/cockpit2/radios/actuators/nav2_standby_frequency_hz");
                    if (fValue > float.MinValue)
                    {
                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, fValue, (short)2);
                    }
                }
            }
            else
            {
                SetModDisplays(CompDen.Disp7SegNAVActFreq, 0, (short)0);
                SetModDisplays(CompDen.Disp7SegNAVStbyFreq, 0, (short)0);
            }
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Every PMDG variable goes to the base and is then logged as not managed, because this
            // module takes its frequency data from SimConnect variables.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            OnLogMessage(this, new FsLogEventArgs($"Received Data in {this.Type.ToString()} / Variable: {iField.ToString()} not managed"));
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // The encoder cases leave oEvent at EVT_NULL, so the send at the end is skipped for
            // them, and their PMDG event is given to SendSC_EncoderEvt instead.
            PMDGEvents oEvent = PMDGEvents.EVT_NULL;
            uint uiEvtValue =0;
            int iEnc = 0;
            string sEvtValue = "";

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.IDCENC7:
                    if (Location == ModLoc.LC)
                    {
                        // Only the sign of the returned value is used: positive steps up, negative
                        // steps down, and zero leaves the counters and the display untouched.
                        iEnc = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_OUTER, true);
                    }
                    else
                    {
                        iEnc = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_OUTER2, true);
                    }
                    // Stepping wraps within 108 to 117: 117 + 1 = 118 is reset to 108, and 108 − 1
                    // = 107 is reset to 117. Each bound is checked only in the direction of
                    // travel, so the counter needs to have been seeded in range by GetStbDigits.
                    if (iEnc > 0)
                    {
                        miStbyOutFreq += 1;
                        if (miStbyOutFreq > 117)
                        {
                            miStbyOutFreq = 108;
                        }
                    }
                    else if (iEnc < 0)
                    {
                        miStbyOutFreq -= 1;
                        if (miStbyOutFreq < 108)
                        {
                            miStbyOutFreq = 117;
                        }
                    }
                    // Redraws the standby display locally without waiting for the simulator. For
                    // example, integer 110 with fraction 5 gives "110" + "05" = "11005" for 5
                    // digits, and with fraction 50 gives "110" + "050" = "110050" for 6 digits.
                    if (iEnc != 0)
                    {
                        if (DigitsQuantity == 5)
                        {
                            sEvtValue = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                        }
                        else
                        {
                            sEvtValue = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("000");
                        }
                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, sEvtValue, "", DigitsQuantity);
                    }
                    break;
                case CompDen.IDCENC8:
                    if (Location == ModLoc.LC)
                    {
                        iEnc = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_INNER, true);
                    }
                    else
                    {
                        iEnc = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_INNER2, true);
                    }
                    // For 5 digits the step is 5, so 95 + 5 = 100 wraps to 0; for 6 digits the
                    // step is 50, so 950 + 50 = 1000 wraps to 0. Going down, 0 − 5 wraps to 95 and
                    // 0 − 50 wraps to 950.
                    if (iEnc > 0)
                    {
                        if (DigitsQuantity == 5)
                        {
                            miStbyInnFreq += 5;
                            if (miStbyInnFreq > 95)
                            {
                                miStbyInnFreq = 0;
                            }
                        }
                        else
                        {
                            miStbyInnFreq += 50;
                            if (miStbyInnFreq > 950)
                            {
                                miStbyInnFreq = 0;
                            }
                        }
                    }
                    else if (iEnc < 0)
                    {
                        if (DigitsQuantity == 5)
                        {
                            miStbyInnFreq -= 5;
                            if (miStbyInnFreq < 0)
                            {
                                miStbyInnFreq = 95;
                            }
                        }
                        else
                        {
                            miStbyInnFreq -= 50;
                            if (miStbyInnFreq < 0)
                            {
                                miStbyInnFreq = 950;
                            }
                        }
                    }
                    if (iEnc != 0)
                    {
                        if (DigitsQuantity == 5)
                        {
                            sEvtValue = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                        }
                        else
                        {
                            sEvtValue = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("000");
                        }
                        SetModDisplays(CompDen.Disp7SegNAVStbyFreq, sEvtValue, "", DigitsQuantity);
                    }
                    break;
                case CompDen.PSBNAVTransfer:
                    if (Location == ModLoc.LC)
                    {
                        oEvent = PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_TRANSFER;
                    }
                    else
                    {
                        oEvent = PMDGEvents.EVT_MAIN_PANEL_STANDBY_RADIO_TUNING_TRANSFER2;
                    }
                    // Only the press is sent, because release resets oEvent to EVT_NULL.
                    if (oPin.State == false)
                    {
                        uiEvtValue = (uint)PmdgData936.Press;
                    }
                    else
                    {
                        oEvent = PMDGEvents.EVT_NULL;
                        uiEvtValue = 0;
                    }
                    break;
                case CompDen.PSBNAVLight:
                    // On release oEvent is still EVT_NULL, so no event is sent even though
                    // uiEvtValue is set to Press below.
                    if (oPin.State == false)
                    {
                        if (Location == ModLoc.LC)
                        {
                            oEvent = PMDGEvents.EVT_MAIN_PANEL_RADIO_SNB;
                        }
                        else
                        {
                            oEvent = PMDGEvents.EVT_MAIN_PANEL_RADIO_SNB2;
                        }
                    }
                    uiEvtValue = (uint)PmdgData936.Press;
                    break;
            }
            if (oEvent > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(oEvent, uiEvtValue));
            }
        }

        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            string sTemp = "";

            // Any string containing NaN becomes six zeros so that the Substring calls in
            // GetActDigits and GetStbDigits have enough characters.
            if (sVal.Contains("NaN"))
            {
                sVal = "000000";
            }

            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                // Active digits for NAV1 and NAV2 go to the same display whatever the location,
                // and the last string received is cached in msActFreq.
                case SeveralModsSimVar.B738_Nav_1_Active_0_Digits:
                    sTemp = GetActDigits(sVal);
                    SetModDisplays(CompDen.Disp7SegNAVActFreq, sTemp, "",DigitsQuantity);
                    break;
                case SeveralModsSimVar.B738_Nav_2_Active_0_Digits:
                    sTemp = GetActDigits(sVal);
                    SetModDisplays(CompDen.Disp7SegNAVActFreq, sTemp, "", DigitsQuantity);
                    break;
                // Standby strings also reseed the encoder counters, so the next encoder turn
                // continues from the simulator's value.
                case SeveralModsSimVar.B738_Nav_1_Standby_0_Digits:
                    SetModDisplays(CompDen.Disp7SegNAVStbyFreq, GetStbDigits(sVal), "", DigitsQuantity);
                    break;
                case SeveralModsSimVar.B738_Nav_2_Standby_0_Digits:
                    SetModDisplays(CompDen.Disp7SegNAVStbyFreq, GetStbDigits(sVal), "", DigitsQuantity);
                    break;
                // Either avionics power switch variable enables the module on "1" and disables it
                // on any other string.
                case SeveralModsSimVar.B738_AVIONICS_POWER_SW_ON:
                case SeveralModsSimVar.B738_AVIONICS_POWER_SW_ON_2:
                    if (sVal == "1")
                    {
                        Enabled = true;
                    }
                    else
                    {
                        Enabled = false;
                    }
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs($"Received Data in {this.Type.ToString()} / Variable: {iField.ToString()} not managed"));
                    break;
            }
        }
        private string GetActDigits(string sVal)
        {
            // For 5 digits the first five characters are kept, so "110500" becomes "11050";
            // otherwise the string is used whole, and a string shorter than five characters
            // throws.
            if (DigitsQuantity == 5)
            {
                msActFreq = sVal.Substring(0, 5);
            }
            else
            {
                msActFreq = sVal;
            }
            return (msActFreq);
        }
        private string GetStbDigits(string sVal)
        {
            string sLenFormat = "";
            // The first three characters give the integer part, so "110500" gives 110. For 5
            // digits Substring(3,2) gives "50" → 50 → "11050"; for 6 digits "500" → 500 →
            // "110500". The "00" or "000" format puts back leading zeros, so a fraction "05"
            // parses to 5 and prints again as "05".
            miStbyOutFreq = Convert.ToInt32(sVal.Substring(0, 3));
            if (DigitsQuantity == 5)
            {
                miStbyInnFreq = Convert.ToInt32(sVal.Substring(3, 2));
                sLenFormat = "00";
            }
            else
            {
                miStbyInnFreq = Convert.ToInt32(sVal.Substring(3, 3));
                sLenFormat = "000";
            }
            return miStbyOutFreq.ToString() + miStbyInnFreq.ToString(sLenFormat);

        }

        /// <summary>
        /// This module don't use SimConnect vars but has the need for using variables managed by a SimConnect CDU
        /// </summary>
        /// <param name="miField">Variable that will be changed</param>
        /// <param name="value">New value for the variable</param>
        /// <param name="oListVars2">Normally not needed because it refers to this module variables</param>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            string sNumDis = "";

            try
            {
                // Base handling runs first, and the switch then sets Power for the variables
                // below.
                base.SetModPowerSC(miField, value);
                switch (miField)
                {
                    // An IRS failure switches off every display component and sets Power to 0,
                    // whatever the value.
                    case PMDG_NG3_SimVar.FCTL_IRS_Failure:
                        foreach (Component oComp in FindComponents(CompClass.Display))
                        {
                            SetModDisplaysOFF(oComp.ID);
                        }
                        Power = 0;
                        break;
                    // DC bus power is used only by the LC module and AC bus power only by the RC
                    // module, and the other side ignores it. A value of 0 switches all displays
                    // off; any other value redraws both from msActFreq and the standby counters,
                    // so they show the last values seen rather than a fresh read.
                    case PMDG_NG3_SimVar.ELEC_DC_Bus_Powered:
                        if (Location == ModLoc.LC)
                        {
                            Power = value;
                            if (value == 0)
                            {
                                foreach (Component oComp in FindComponents(CompClass.Display))
                                {
                                    SetModDisplaysOFF(oComp.ID);
                                }
                            }
                            else
                            {
                                if (DigitsQuantity == 5)
                                {
                                    sNumDis = "00";
                                }
                                else
                                {
                                    sNumDis = "000";
                                }
                                SetModDisplays(CompDen.Disp7SegNAVActFreq, msActFreq, "", DigitsQuantity);
                                SetModDisplays(CompDen.Disp7SegNAVStbyFreq, miStbyOutFreq.ToString() + miStbyInnFreq.ToString(sNumDis), "", DigitsQuantity);
                            }
                        }
                        break;
                    case PMDG_NG3_SimVar.ELEC_AC_Bus_IsPowered:
                        if (Location == ModLoc.RC)
                        {
                            Power = value;
                            if (value == 0)
                            {
                                foreach (Component oComp in FindComponents(CompClass.Display))
                                {
                                    SetModDisplaysOFF(oComp.ID);
                                }
                            }
                            else
                            {
                                if (DigitsQuantity == 5)
                                {
                                    sNumDis = "00";
                                }
                                else
                                {
                                    sNumDis = "000";
                                }
                                SetModDisplays(CompDen.Disp7SegNAVActFreq, msActFreq, "", DigitsQuantity);
                                SetModDisplays(CompDen.Disp7SegNAVStbyFreq, miStbyOutFreq.ToString() + miStbyInnFreq.ToString(sNumDis), "", DigitsQuantity);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged to the caller.
                throw;
            }
        }
    }
}
