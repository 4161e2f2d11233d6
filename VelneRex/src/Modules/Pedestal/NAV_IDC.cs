/*
 * Drives a NAV radio panel on the left or right pedestal. It turns two pushbuttons and two
 * encoders into simulator commands and shows the active and standby frequencies on two
 * seven-segment displays. Three backends are served side by side: an IFly path that maps inputs to
 * panel commands and renders digit snapshots, an X-Plane path that subscribes to per-side datarefs
 * and sends commands, and an FS2020 path that raises PMDG events and receives SimConnect frequency
 * strings. In the input and power handlers the left pedestal uses radio 1 and every other location
 * takes the radio 2 branch. On the FS2020 path the module keeps its own standby frequency, stepped
 * by the encoders and overwritten by each valid simulator value, plus the last valid active text,
 * so power-on can redraw both displays without a new query. DigitsQuantity, from the module
 * configuration, selects a five-digit layout when it is 5 and a six-digit one otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimDefinitions;
using GartevoComponents;
using SimCards;
using VelneRex.Events;
using GartevoTCP;
using SimDefinitions.Events;
using XPGartevoConnector;


namespace VelneRex.Modules.Pedestal
{
    public class NAV_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last valid active frequency text produced by GetActDigits. It starts empty and is kept,
        /// not cleared, when a new value fails to parse, so SetModPowerSC can redraw it.
        /// </summary>
        protected string msActFreq;
        /// <summary>
        /// Standby frequency split into the MHz part (outer) and the fraction (inner). The fraction
        /// is in tens of kHz when DigitsQuantity is 5 and in kHz otherwise, so 113.45 MHz is 113/45
        /// or 113/450. Both start at zero and change through the FS2020 encoders and GetStbDigits.
        /// </summary>
        int miStbyInnFreq, miStbyOutFreq;

        /// <summary>
        /// IFly handling applies only to the left and right pedestal placements; MapIFlyInput and
        /// ApplyIFlyDisplays repeat the same check themselves.
        /// </summary>
        public override bool SupportsIFly => Location == ModLoc.LFTPD || Location == ModLoc.RTPD;

        /// <summary>
        /// Unpacks the board pin into the plain values MapIFlyInput takes, adding this module's
        /// Location.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                                pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Uses no instance state, since everything including the placement comes in as arguments.
        /// A command is returned only for a pushbutton on pin COMPPIN5 in state false on a left or
        /// right pedestal. Every other input yields null, including the true state of the same
        /// button, so one state change produces at most one momentary command.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(
            SimDefinitions.ModLoc location, SimDefinitions.CompDen id,
            SimDefinitions.CompType type, SimDefinitions.CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            if (((location != SimDefinitions.ModLoc.LFTPD && location != SimDefinitions.ModLoc.RTPD)
                 || type != SimDefinitions.CompType.PUSHBUTTON) || state
                || pin != SimDefinitions.CompPinDen.COMPPIN5)
                return null;

            // Left pedestal drives radio 1 and right drives radio 2; for example, COMPDEN33 on
            // RTPD yields FMS_NAV_2_TEST.
            string prefix = location == SimDefinitions.ModLoc.LFTPD ? "FMS_NAV_1_" : "FMS_NAV_2_";
            if (id == SimDefinitions.CompDen.COMPDEN32)  // NAV_1/2_PB_TFR
                return VelneRex.IFly.IFlyMapping.Command(prefix + "TFR", 0, maintained: false);
            if (id == SimDefinitions.CompDen.COMPDEN33)  // NAV_1/2_PB_TEST
                return VelneRex.IFly.IFlyMapping.Command(prefix + "TEST", 0, maintained: false);
            return null;
        }

        /// <summary>
        /// Forwards to the static renderer, with SetExternalDisplay as the sink for each display's
        /// text and dim level.
        /// </summary>
        public override void ReceiveIFlyData(System.Nullable<SimDefinitions.IFly.IFlyData> snapshot)
        {
            ApplyIFlyDisplays(Location, snapshot,
                (compDen, display, dimLevel) => SetExternalDisplay(compDen, display, dimLevel));
        }

        /// <summary>
        /// Renders one pedestal's pair of displays from a snapshot whose digit arrays hold four
        /// entries, two per radio. A null snapshot still writes both displays, as six blanks with
        /// dim 0, so old digits are cleared.
        /// </summary>
        public static void ApplyIFlyDisplays(
            SimDefinitions.ModLoc location,
            System.Nullable<SimDefinitions.IFly.IFlyData> snapshot,
            System.Action<SimDefinitions.CompDen, string, short> display
        )
        {
            if (location != SimDefinitions.ModLoc.LFTPD && location != SimDefinitions.ModLoc.RTPD)
                return;
            // A null snapshot becomes the default struct here. Its null arrays read as 10 through
            // the value helper below, and the text built from them is replaced by blanks before
            // display.
            var data = snapshot.GetValueOrDefault();

            int radioOffset = location == SimDefinitions.ModLoc.LFTPD ? 0 : 1;
            for (int display_target = 0; display_target < 2; display_target++)
            {
                // Left uses entries 0 and 1 and right uses 2 and 3; for example, RTPD with
                // display_target 1 reads index 3 of every array.
                int index = radioOffset * 2 + display_target;
                // An array that is null or not exactly four long yields 10 instead of throwing on
                // the index.
                Func<byte[], byte> value = a => a == null || a.Length != 4 ? (byte)10 : a[index];

                // Six characters, one per array from the hundreds digit down to the thousandths.
                // Each position has its own code that renders as '8', and 0x0B renders as '-' in
                // any position.
                string digits = new string(new[]
                {
                    NavDigit(value(data.NAV_num_100_Status), 0xFF),
                    NavDigit(value(data.NAV_num_10_Status), 0x0C),
                    NavDigit(value(data.NAV_num_1_Status), 0x0D),
                    NavDigit(value(data.NAV_num_01_Status), 0x0C),
                    NavDigit(value(data.NAV_num_001_Status), 0x0E),
                    NavDigit(value(data.NAV_num_0001_Status), 0xFF),
                });

                // Point1 set wins and gives dim level 2, otherwise Point2 set gives 3, and neither
                // gives 0. Only the value 0x01 counts as set.
                short dimLevel = value(data.NAV_num_Point1_Status) == 0x01
                    ? (short)2
                    : value(data.NAV_num_Point2_Status) == 0x01 ? (short)3 : (short)0;

                // Target 0 goes to COMPDEN16, the display the other backends use for the active
                // frequency, and target 1 to COMPDEN17, the standby display.
                display(display_target == 0 ? SimDefinitions.CompDen.COMPDEN16 : SimDefinitions.CompDen.COMPDEN17,
                        snapshot != null ? digits : "      ", snapshot != null ? dimLevel : (short)0);
            }
        }

        /// <summary>
        /// Checked in order: 0x0B first, then the position's own code, and only then the shared
        /// digit mapping. A position code therefore never reaches IFlyMapping.Digit.
        /// </summary>
        private static char NavDigit(byte value, byte fullCode)
            => value == 0x0B ? '-' : value == fullCode ? '8' : VelneRex.IFly.IFlyMapping.Digit(value);
        
        // digits constant
        public int DigitsQuantity {get; set;}

        /// <summary>
        /// Type is set only for LFTPD and RTPD; other placements keep whatever the base assigned.
        /// The frequency state starts empty or zero until the simulator or the encoders supply
        /// values.
        /// </summary>
        public NAV_IDC(CylaRix oCylaRix,
               SimDefinitions.Aircraft iSimMod,
               IdcModCfg oIdcMod,
               string sRef,
               SimMod_SCEth oFatherEthMod,
               XPlaneConnector oXPConnector = null) :
            base(oCylaRix,
                 iSimMod,
                 oIdcMod,
                 sRef,
                 oFatherEthMod,
                 oXPConnector)
        {
            Denomination = "NAV";
            if(oIdcMod.Location == ModLoc.LFTPD)
                Type = SimModType.PNL_LFT_COM_NAV;
            else if (oIdcMod.Location == ModLoc.RTPD)
                Type = SimModType.PNL_RGT_COM_NAV;
            msActFreq = "";
            miStbyInnFreq = 0;
            miStbyOutFreq = 0;
            // The configured Tag must convert to an integer, or Convert.ToInt32 throws out of the
            // constructor. 5 selects the two-decimal standby layout everywhere in this class, and
            // any other value the three-decimal one.
            DigitsQuantity = Convert.ToInt32(oIdcMod.Tag);
        }

        /// <summary>
        /// Every input and display switch in this class matches on these IDs: 32 and 33 are the two
        /// pushbuttons, 22 and 23 the two encoders, and 16 and 17 the active and standby displays.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.COMPDEN32, CompType.PUSHBUTTON, PushbuttonType.PB_TFR);
            AddComp(CompDen.COMPDEN33, CompType.PUSHBUTTON, PushbuttonType.PB_TFR);
            AddComp(CompDen.COMPDEN22, CompType.ENCODER, EncoderType.ENC_NAV_ACT_INN);
            AddComp(CompDen.COMPDEN23, CompType.ENCODER, EncoderType.ENC_NAV_ACT_INN);
            AddComp(CompDen.COMPDEN16, CompType.DISPLAY, Display7SegType.DSP_A320_NAV_ACT);
            AddComp(CompDen.COMPDEN17, CompType.DISPLAY, Display7SegType.DSP_A320_NAV_ACT);
        }

        /// <summary>
        /// Registers this side's four radio datarefs, each with the same argument 25, before the
        /// base subscriptions. Placements other than the two pedestals add none here.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.LFTPD:
                    SubscribeXP(XPGartevoConnector.DataRefs.OperationFailuresRelNav1, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1Power, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1FrequencyHz, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1StandbyFrequencyHz, 25);
                    break;
                case ModLoc.RTPD:
                    SubscribeXP(XPGartevoConnector.DataRefs.OperationFailuresRelNav2, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav2Power, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav2FrequencyHz, 25);
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav2StandbyFrequencyHz, 25);
                    break;
                default:
                    break;
            }
            base.SubscribeXP();
        }

        /*
         *  Receive data from the XP server
         */
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Works only while Enabled, and the base handler is skipped too when disabled.
            // Location is not checked: any NAV1 or NAV2 frequency that arrives is shown, active on
            // COMPDEN16 and standby on COMPDEN17, so which radio appears depends on what
            // SubscribeXP registered. Exceptions are logged, not rethrown.
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1FrequencyHz:
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, value, " ", 5, (short)2);
                            break;
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1StandbyFrequencyHz:
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, value, " ", 5, (short)2);
                            break;
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav2FrequencyHz:
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, value, " ", 5, (short)2);
                            break;
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav2StandbyFrequencyHz:
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, value, " ", 5, (short)2);
                            break;

                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsNav1Power:
                            break;

                        default:
                            break;
                    }

                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                                                        Type, ex.Message, ex.TargetSite)));
            }
        }

        /************************************************************************
        * The logic to manage the DigInputs to send them to the XP Serve
        ************************************************************************/
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Input is dropped silently unless a connector exists, the module is Enabled and the
            // connector reports a local endpoint.
            float fValue = 0;

            try
            {
                if (moXPConnector != null)
                {
                    if (Enabled)
                    {
                        if (moXPConnector?.LocalEP() != null)
                        {
                            if (Location == ModLoc.LFTPD)
                            {
                                switch (oPin.ConnectedCompID)
                                {
                                    // SendXP_EncCommand gets both directions for each encoder:
                                    // COMPDEN22 the StbCourse pair and COMPDEN23 the StbFineCourse
                                    // pair.
                                    case CompDen.COMPDEN22:     // ENC_NAV_ACT_INN
                                        SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV1_StbCourseUp, Commands.RadiosNAV1_StbCourseDn);
                                        break;
                                    case CompDen.COMPDEN23:     // ENC_NAV_ACT_OUT
                                        SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV1_StbFineCourseUp, Commands.RadiosNAV1_StbFineCourseDn);
                                        break;

                                    case CompDen.COMPDEN32:     // NAV_1_PB_TFR
                                            // Only the false state sends the transfer command; the
                                            // true state does nothing.
                                            if (!oPin.State)
                                            {
                                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_NAV1_PB_TFR_PRESS);
                                            }
                                        break;

                                    case CompDen.COMPDEN33:     // NAV_1_PB_TEST
                                        // Lamp test: while the pin is false both displays show
                                        // 888888. On true, the current active and standby datarefs
                                        // are read back and redrawn, which restores the normal
                                        // view.
                                        if (!oPin.State)
                                        {
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, 888888, (short)2);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, 888888, (short)2);
                                        }
                                        else
                                        {
                                            fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav1FrequencyHz);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, fValue, " ", 5, (short)2);
                                            fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav1StandbyFrequencyHz);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, fValue, " ", 5, (short)2);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                switch (oPin.ConnectedCompID)
                                {
                                    case CompDen.COMPDEN22:     // ENC_NAV_ACT_INN
                                        SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV2_StbCourseUp, Commands.RadiosNAV2_StbCourseDn);
                                        break;
                                    case CompDen.COMPDEN23:     // ENC_NAV_ACT_OUT
                                        SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.RadiosNAV2_StbFineCourseUp, Commands.RadiosNAV2_StbFineCourseDn);
                                        break;

                                    case CompDen.COMPDEN32:     // NAV_2_PB_TFR
                                        if (!oPin.State)
                                        {
                                            moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_NAV2_PB_TFR_PRESS);
                                        }
                                        break;

                                    case CompDen.COMPDEN33:     // NAV_2_PB_TEST
                                        if (!oPin.State)
                                        {
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, 888888, (short)2);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, 888888, (short)2);
                                        }
                                        else
                                        {
                                            fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav2FrequencyHz);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN16, fValue, " ", 5, (short)2);
                                            fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav2StandbyFrequencyHz);
                                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, fValue, " ", 5, (short)2);
                                        }
                                        break;
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                                                        Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// The base runs first, and Power is tested after it. Only exactly 1 redraws from the
        /// datarefs; any other value, 0.5 included, writes zero at dim 0 to both displays.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float fValue = 0f;
            base.SetModPowerXP(value);
            if (Power == 1f)
            {
                if (Location == ModLoc.LFTPD)
                {
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav1FrequencyHz);
                    // A read equal to float.MinValue is not shown and leaves that display as it
                    // was.
                    if (fValue > float.MinValue)
                        SetModDisplays(SimDefinitions.CompDen.COMPDEN16, fValue, (short)2);
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav1StandbyFrequencyHz);
                    if (fValue > float.MinValue)
                        SetModDisplays(SimDefinitions.CompDen.COMPDEN17, fValue, (short)2);
                }
                else
                {
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav2FrequencyHz);
                    if (fValue > float.MinValue)
                        SetModDisplays(SimDefinitions.CompDen.COMPDEN16, fValue, (short)2);
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsNav2StandbyFrequencyHz);
                    if (fValue > float.MinValue)
                        SetModDisplays(SimDefinitions.CompDen.COMPDEN17, fValue, (short)2);
                }
            }
            else
            {
                SetModDisplays(SimDefinitions.CompDen.COMPDEN16, 0f, (short)0);
                SetModDisplays(SimDefinitions.CompDen.COMPDEN17, 0f, (short)0);
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /************************************************************************
        * The logic to manage the simvars received from the FS2020 server via network
        ************************************************************************/
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Forwards to the base without the AllPmdgData list, then logs the field as not
                // managed on every call, since this class handles none of these variables.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}",
                                                        Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Encoders update the local standby state and redraw COMPDEN17 at once, without waiting
        /// for the simulator. Pushbuttons only set eEvent and iParam, which are raised once at the
        /// end. A null pin is logged and ignored before the base sees it.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents eEvent = 0;
            uint iParam = 0;
            int iSignedMovement = 0;
            string sVal = "";

            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.COMPDEN22:     // ENC_NAV_ACT_INN
                        if(Location == ModLoc.LFTPD)
                            iSignedMovement = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_NAV1_OUTER_SELECTOR, true);
                        else
                            iSignedMovement = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_NAV2_OUTER_SELECTOR, true);
                        // The outer encoder steps the MHz part by one and wraps within 108–117:
                        // 117 up gives 108, and 108 down gives 117.
                        if (iSignedMovement > 0)
                        {
                            if (DigitsQuantity == 5)
                            {
                                miStbyOutFreq++;
                                if (miStbyOutFreq > 117)
                                    miStbyOutFreq = 108;
                            }
                            else
                            {
                                miStbyOutFreq++;
                                if (miStbyOutFreq > 117)
                                    miStbyOutFreq = 108;
                            }
                        }
                        else if (iSignedMovement < 0)
                        {
                            if (DigitsQuantity == 5)
                            {
                                miStbyOutFreq--;
                                if (miStbyOutFreq < 108)
                                    miStbyOutFreq = 117;
                            }
                            else
                            {
                                miStbyOutFreq--;
                                if (miStbyOutFreq < 108)
                                    miStbyOutFreq = 117;
                            }

                        }
                        // Redraws only when the encoder moved. For example, 110 and 5 give '11005'
                        // in the five-digit layout, and 110 and 50 give '110050' in the six-digit
                        // one.
                        if (iSignedMovement != 0)
                        {
                            if (DigitsQuantity == 5)
                                sVal = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                            else
                                sVal = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("000");
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, sVal, "", DigitsQuantity);
                        }
                        break;
                    case CompDen.COMPDEN23:     // ENC_NAV_ACT_FINE
                        if(Location == ModLoc.LFTPD)
                            iSignedMovement = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_NAV1_INNER_SELECTOR, true);
                        else
                            iSignedMovement = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_NAV2_INNER_SELECTOR, true);
                        // The inner encoder steps 50 kHz. In the five-digit layout that is 5
                        // units, wrapping 95 up to 0 and 0 down to 95. In the six-digit layout it
                        // is 50 units, wrapping 950 up to 0 and 0 down to 950.
                        if (iSignedMovement > 0)
                        {
                            if (DigitsQuantity == 5)
                            {
                                miStbyInnFreq+=5;
                                if (miStbyInnFreq > 95)
                                    miStbyInnFreq = 0;
                            }
                            else
                            {
                                miStbyInnFreq+=50;
                                if (miStbyInnFreq > 950)
                                    miStbyInnFreq = 0;
                            }
                        }
                        else if (iSignedMovement < 0)
                        {
                            if (DigitsQuantity == 5)
                            {
                                miStbyInnFreq-=5;
                                if (miStbyInnFreq < 0)
                                    miStbyInnFreq = 95;
                            }
                            else
                            {
                                miStbyInnFreq-=50;
                                if (miStbyInnFreq < 0)
                                    miStbyInnFreq = 950;
                            }
                        }
                        if (iSignedMovement != 0)
                        {
                            if (DigitsQuantity == 5)
                                sVal = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                            else
                                sVal = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("000");
                            SetModDisplays(SimDefinitions.CompDen.COMPDEN17, sVal, "", DigitsQuantity);
                        }
                        break;

                    case CompDen.COMPDEN32:     // NAV_PB_TFR
                        if (!oPin.State)
                        {
                            eEvent = Location == ModLoc.LFTPD ? PMDGEvents.EVT_NAV1_TRANSFER_SWITCH : PMDGEvents.EVT_NAV2_TRANSFER_SWITCH;
                            iParam = (uint)PMDGevar.MOUSE_FLAG_LEFTSINGLE;
                        }
                        break;

                    case CompDen.COMPDEN33: // NAV_TEST
                        // TEST raises an event in both states, a left release flag for true and a
                        // left single click for false, so the simulator sees both press and
                        // release.
                        if (Location == ModLoc.LFTPD)
                        {
                            eEvent = PMDGEvents.EVT_NAV1_TEST_SWITCH;
                            iParam = oPin.State ? (uint)PMDGevar.MOUSE_FLAG_LEFTRELEASE : (uint)PMDGevar.MOUSE_FLAG_LEFTSINGLE;
                        }
                        else
                        {
                            eEvent = PMDGEvents.EVT_NAV2_TEST_SWITCH;
                            iParam = oPin.State ? (uint)PMDGevar.MOUSE_FLAG_LEFTRELEASE : (uint)PMDGevar.MOUSE_FLAG_LEFTSINGLE;
                        }
                        break;

                    default:
                        break;
                }

                // eEvent stays 0 for the encoders, which sent their own event through
                // SendSC_EncoderEvt, and for the transfer button in the true state; nothing more
                // is raised then.
                if (eEvent != 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(eEvent, iParam));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}",
                                                        Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Active values go to COMPDEN16 and standby values to COMPDEN17 whichever radio the field
        /// names. The availability fields set Enabled, which is true only for the exact text '1'.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            string sOut;

            try
            {
                // Empty, null or NaN text becomes '000000', which the base also receives. As a
                // frequency it parses to 0 kHz, fails the range check and leaves the previous
                // digits shown; for an availability field it sets Enabled to false.
                if (string.IsNullOrEmpty(sVal) || sVal.Contains("NaN"))
                    sVal = "000000";
                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case SeveralModsSimVar.NAV_1_ACT_FREQ:
                        sOut = GetActDigits(sVal);
                        SetModDisplays(CompDen.COMPDEN16, sOut, "", DigitsQuantity);
                        break;
                    case SeveralModsSimVar.NAV_2_ACT_FREQ:
                        sOut = GetActDigits(sVal);
                        SetModDisplays(CompDen.COMPDEN16, sOut, "", DigitsQuantity);
                        break;

                    case SeveralModsSimVar.NAV_1_STB_FREQ:
                        SetModDisplays(CompDen.COMPDEN17, GetStbDigits(sVal), "", DigitsQuantity);
                        break;
                    case SeveralModsSimVar.NAV_2_STB_FREQ:
                        SetModDisplays(CompDen.COMPDEN17, GetStbDigits(sVal), "", DigitsQuantity);
                        break;

                    case SeveralModsSimVar.NAV_1_AVAILABLE:
                    case SeveralModsSimVar.NAV_2_AVAILABLE:
                        Enabled = sVal == "1";
                        break;

                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}",
                                                        Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Returns the formatted active frequency and caches it. On a bad value it logs and returns
        /// the cached text, which is empty if no valid value has arrived yet.
        /// </summary>
        string GetActDigits(string sVal)
        {
            if (!TryParseNavFrequencyKHz(sVal, out var iFrequencyKHz))
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format(
                    "{0}: invalid NAV active frequency '{1}'", Type, sVal)));
                return msActFreq;
            }

            msActFreq = FormatNavFrequency(iFrequencyKHz);
            return msActFreq;
        }

        /// <summary>
        /// A valid standby value also resets the encoder state, so later encoder steps start from
        /// the simulator's frequency. A bad value is logged and the current local standby digits
        /// are returned unchanged.
        /// </summary>
        string GetStbDigits(string sVal)
        {
            if (!TryParseNavFrequencyKHz(sVal, out var iFrequencyKHz))
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format(
                    "{0}: invalid NAV standby frequency '{1}'", Type, sVal)));

                return miStbyOutFreq.ToString() + miStbyInnFreq.ToString(DigitsQuantity == 5 ? "00" : "000");
            }

            // For example, 113450 kHz gives 113 and 450, then 45 in the five-digit layout, so the
            // result is '11345' or '113450'.
            miStbyOutFreq = iFrequencyKHz / 1000;
            var miStbyDecimal = iFrequencyKHz % 1000;
            miStbyInnFreq = DigitsQuantity == 5 ? miStbyDecimal / 10 : miStbyDecimal;

            return miStbyOutFreq.ToString() + miStbyInnFreq.ToString(DigitsQuantity == 5 ? "00" : "000");
        }

        /// <summary>
        /// The input is taken as Hz, divided by 1000 and rounded to whole kHz. Only 108000–117950
        /// kHz in 50 kHz steps passes: '113450000' gives 113450 and true, while '108125000' gives
        /// 108125 and false. frequencyKHz keeps the rounded value even when false is returned, so
        /// callers must check the result.
        /// </summary>
        bool TryParseNavFrequencyKHz(string value, out int frequencyKHz)
        {
            frequencyKHz = 0;

            // The invariant culture is tried first, so a dot decimal parses under any locale; the
            // current culture is only the fallback.
            if (!double.TryParse(value, System.Globalization.NumberStyles.Float,
                                 System.Globalization.CultureInfo.InvariantCulture, out var dValue) &&
                !double.TryParse(value, out dValue))
                return false;

            // Math.Round with no mode rounds midpoints to even.
            frequencyKHz = (int)Math.Round(dValue / 1000d);
            return frequencyKHz >= 108000 && frequencyKHz <= 117950 && frequencyKHz % 50 == 0;
        }

        /// <summary>
        /// The five-digit layout drops the last kHz digit, so 108050 becomes '10805'; otherwise all
        /// six digits are kept as '108050'. Its only caller passes values already checked to be
        /// six-digit kHz.
        /// </summary>
        string FormatNavFrequency(int frequencyKHz)
        {
            return DigitsQuantity == 5
                ? (frequencyKHz / 10).ToString("00000", System.Globalization.CultureInfo.InvariantCulture)
                : frequencyKHz.ToString("000000", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only pedestal placements react, and only to the audio tune power variable. Power 0 turns
        /// every display component off. Any other value redraws both displays from the cached state
        /// without asking the simulator, so the active display stays empty until a valid active
        /// frequency has been received.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            PMDG_NG3_SimVar eUsedVarCode;

            if (Location == ModLoc.LFTPD || Location == ModLoc.RTPD)
                eUsedVarCode = PMDG_NG3_SimVar.OVERHEAD_AUDIOTUNEFREQ_CONTROLS_POWER;
            else
                return;

            if (miField == eUsedVarCode)
            {
                Power = value;
                if (Power == 0f)
                {
                    foreach (Component oComp in FindComponents(CompClass.DISPLAY))
                        SetModDisplaysOFF(oComp.ID);
                }
                else
                {
                    string sStbyDigLeadingZeros = DigitsQuantity == 5 ? "00" : "000";
                    SetModDisplays(CompDen.COMPDEN16, msActFreq, "", DigitsQuantity);
                    SetModDisplays(CompDen.COMPDEN17, miStbyOutFreq.ToString() + miStbyInnFreq.ToString(sStbyDigLeadingZeros), "", DigitsQuantity);
                }
            }
        }
    }
}
