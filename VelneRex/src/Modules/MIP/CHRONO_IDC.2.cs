/*
 * Maps a chronometer hardware module's seven momentary pushbuttons to PMDG events and drives its
 * LEDs from a small local state model. The constructor fixes Type from the configured location,
 * and that Type later selects the pedestal or glareshield variant of each event. On the FS2020
 * path, ManageSimCardDigInputFS2020 lets the base class handle the pin first. It then updates
 * Mode, Field or Et on a press, sends at most one event, and finally calls RecalcLeds so the LEDs
 * mirror the new state. The X-Plane overrides only gate on Enabled or forward to the base class
 * and add no chronometer behavior.
 */
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex.Modules.MIP;
using System;
using System.Collections.Generic;
using System.Net;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Holds the display mode, elapsed-time state and field being set; all three have private
    /// setters and change only through button presses in ManageSimCardDigInputFS2020.
    /// </summary>
    public class CHRONO_IDC : SimMod_IDC
    {
        /// <summary>
        /// The declaration order is the cycle order, because MODE advances through these by their
        /// integer values 0 to 3 and wraps; RecalcLeds groups them as UTC or manual and as time or
        /// date.
        /// </summary>
        public enum DisplayMode
        {
            UtcTime,
            UtcDate,
            ManTime,
            ManDate
        }

        /// <summary>
        /// ET presses move Off to Run and then alternate Run and Hold; no code in this class sets
        /// Off again once the timer has started.
        /// </summary>
        public enum EtState
        {
            Off,
            Hold,
            Run
        }

        /// <summary>
        /// None means no field is selected; any MODE press returns Field to None.
        /// </summary>
        public enum SetField : byte { None, Hours, Minutes, Day, Month, Year }

        public DisplayMode Mode { get; private set; } = DisplayMode.UtcTime;
        public EtState Et { get; private set; } = EtState.Off;
        public SetField Field { get; private set; } = SetField.None;
        private bool _etPushed = false;

        // --------------------------------------------------------------------
        // CTOR ----------------------------------------------------------------
        // --------------------------------------------------------------------
        public CHRONO_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
                          SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Only PED and GLARE locations set Type here; for any other location Type is left
            // unchanged, and then no CHRONO event is chosen, because every press compares Type
            // against these two values.
            Denomination = "CHRONO";

            if (oIdcMod.Location == ModLoc.PED)
                Type = SimModType.CHRONO_SC_ETH_PED;

            else if (oIdcMod.Location == ModLoc.GLARE)
                Type = SimModType.CHRONO_SC_ETH_GLARE;

        }


        /// <summary>
        /// Adds CHRONO components to internal list
        /// </summary>
        public override void AddComps()
        {
            // PUSHBUTTONS -------------------------------------------
            AddComp(CompDen.CHRONO_IN_BTN_MAN, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_MODE, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_SET, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_RESET, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_CHR, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_ET, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.CHRONO_IN_BTN_CHR_FND, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);

            // LEDS -------------------------------------------------
            AddComp(CompDen.CHRONO_OUT_LED_UTC, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_UTC_JOUR, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_UTC_MOIS, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_UTC_ANNEE, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_CHR, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_MAN, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_SET, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
            AddComp(CompDen.CHRONO_OUT_LED_VOLETOUVERT, CompType.SC_DIG_OUTPUT, LedType.Led_Green);
        }

        /// <summary>
        /// Acquires (if necessary) and subscribes specified XP DataRefs / CMDs
        /// </summary>
        public override void SubscribeXP()
        {

            // Both cases only break, so all subscription work is done by the base class.
            switch (Location)
            {
                case ModLoc.PED:
                    break;
                case ModLoc.GLARE:

                    break;
            }
            base.SubscribeXP();
        }

        /// <summary>
        /// XP data sent from server, for one DataRef only. To be overriden by child classes
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Data reaches the base class only while Enabled; any exception is logged with the
            // module Type, message and throwing method and is not rethrown.
            try
            {
                if (Enabled)
                {
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Determines digital input value according to simulator and writes it to shared memory space.
        /// </summary>
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Does nothing without a connector or while disabled, and returns early when the
                // connector reports no local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    IPEndPoint xpLocalEP = moXPConnector?.LocalEP();

                    if (xpLocalEP == null)
                        return;

                    switch (Location)
                    {
                        case ModLoc.PED:

                            break;

                        case ModLoc.GLARE:
                            {
                                CompDen oCompId;

                                oCompId = oPin.ConnectedCompID;

                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// PMDG data sent from FS2020, for one DataRef only. To be overriden by child classes
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Both value branches are empty, so every update goes to the base class with only the
            // field and value.
            switch (sVal)
            {
                case "0":

                    break;

                case "1":

                    break;
            }

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }

        /// <summary>
        /// Determines digital input value according to simulator and writes it to shared memory space.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {

            // Zero marks no event: a case sets evt only when a Type matches, and the send at the
            // end is skipped while evt stays 0.
            PMDGEvents evt = 0;
            // Argument sent with the event; ET uses 1 on press and 0 on release, and every other
            // button uses 1.
            uint ext_cmd = 0;


            // The base class handles the pin first; the local state and event logic run after it
            // on every call.
            base.ManageSimCardDigInputFS2020(oPin);
            CompDen compId = oPin.ConnectedCompID;

            switch (compId)
            {
                // ---------------------------------------------------------------- MAN
                case CompDen.CHRONO_IN_BTN_MAN:
                    // A false pin State counts as the press; on release evt stays 0, so the
                    // ext_cmd set below is never sent.
                    if (!oPin.State)
                    {
                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_MAN;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_MAN;
                    }
                    ext_cmd = 1; // momentané : KeyDown seulement
                    break;

                // ---------------------------------------------------------------- MODE
                case CompDen.CHRONO_IN_BTN_MODE:
                    if (!oPin.State)
                    {
                        // Worked wrap: ManDate is 3, 3 + 1 = 4, and 4 % 4 = 0, so the next mode is
                        // UtcTime.
                        Mode = (DisplayMode)(((int)Mode + 1) % 4);
                        // Clearing Field stops a field selected in one manual mode from carrying
                        // over into the next mode.
                        Field = SetField.None;

                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_DATE;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_DATE;
                    }
                    ext_cmd = 1;
                    break;

                // ---------------------------------------------------------------- SET
                case CompDen.CHRONO_IN_BTN_SET:
                    // In ManDate the order is Day, Month, Year, then None; in the UTC modes Field
                    // is left unchanged, and it is None there because MODE cleared it. The SET
                    // event is still sent in every mode.
                    if (!oPin.State)
                    {
                        // cycle : heures → minutes → aucun …
                        if (Mode == DisplayMode.ManTime)
                            Field = (Field == SetField.None) ? SetField.Hours :
                                    (Field == SetField.Hours) ? SetField.Minutes : SetField.None;
                        else if (Mode == DisplayMode.ManDate)
                            Field = (Field == SetField.None) ? SetField.Day :
                                    (Field == SetField.Day) ? SetField.Month :
                                    (Field == SetField.Month) ? SetField.Year : SetField.None;

                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_SET;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_SET;
                    }
                    ext_cmd = 1;
                    break;

                // ---------------------------------------------------------------- RESET
                case CompDen.CHRONO_IN_BTN_RESET:
                    if (!oPin.State)
                    {

                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_RESET;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_RESET;
                    }
                    ext_cmd = 1;
                    break;

                // ---------------------------------------------------------------- CHR
                case CompDen.CHRONO_IN_BTN_CHR:
                    if (!oPin.State)
                    {

                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_CH;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_CH;
                    }
                    ext_cmd = 1; // momentané : KeyDown seulement
                    break;

                // ---------------------------------------------------------------- CHR FND
                case CompDen.CHRONO_IN_BTN_CHR_FND:
                    if (!oPin.State)
                    {
                        if (Type == SimModType.CHRONO_SC_ETH_PED)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_CHR_FND;
                        else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                            evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_CHR_FND;
                    }
                    ext_cmd = 1; // momentané : KeyDown seulement
                    break;

                // ---------------------------------------------------------------- ET
                case CompDen.CHRONO_IN_BTN_ET:
                    // ET toggles the state on press only, because this switch is guarded by the
                    // pin state. The default branch only catches values outside the
                    // enum.
                    if (!oPin.State)
                    switch (Et)
                    {
                        case EtState.Off: Et = EtState.Run; break;
                        case EtState.Run: Et = EtState.Hold; break;
                        case EtState.Hold: Et = EtState.Run; break;
                        default:
                            Et = EtState.Run;
                            break;
                    }
                    // Unlike the other buttons, the ET event is chosen on both press and release,
                    // so one full push sends two events, told apart by ext_cmd.
                    if (Type == SimModType.CHRONO_SC_ETH_PED)
                        evt = PMDGEvents.EVT_OH_UTIL_CHRONO_ET;
                    else if (Type == SimModType.CHRONO_SC_ETH_GLARE)
                        evt = PMDGEvents.EVT_OH_UTIL_CHRONO_GLARE_ET;


                    // impulsion seulement
                    if (!oPin.State)
                    {
                        ext_cmd = 1;
                    }
                    else
                    {
                        ext_cmd = 0;
                    }
                    break;
            }

            // ---- envoi unique en fin de cycle ------------------------
            if (evt > (PMDGEvents)0)
            {
                // At most one event is sent per call, after the switch has settled both the event
                // and its argument.
                OnPmdgEvt(this, new PmdgEvtArgs(evt, ext_cmd));
            }

            // LEDs are re-sent after every input, releases and pins of other components included,
            // so they follow the current Mode and Et.
            RecalcLeds();
        }


        /// <summary>
        /// LED states come only from Mode and Et; Field does not drive any LED here.
        /// </summary>
        private void RecalcLeds()
        {
            // Each flag covers two of the four modes: for example UtcDate lights UTC plus the day
            // and month LEDs, while ManTime lights only MAN.
            bool utcLed = Mode is DisplayMode.UtcTime or DisplayMode.UtcDate;
            bool groupManLed = Mode is DisplayMode.ManTime or DisplayMode.ManDate;  
            bool datLed = Mode is DisplayMode.UtcDate or DisplayMode.ManDate;

            // envoyer les états (ex. via SendDigOut pour chaque LED)
            SendDigOut(CompDen.CHRONO_OUT_LED_UTC, CompType.SC_DIG_OUTPUT, utcLed);
            SendDigOut(CompDen.CHRONO_OUT_LED_MAN, CompType.SC_DIG_OUTPUT, groupManLed);
            // Day and month share the same date flag, so they are always on or off together.
            SendDigOut(CompDen.CHRONO_OUT_LED_UTC_JOUR, CompType.SC_DIG_OUTPUT, datLed);
            SendDigOut(CompDen.CHRONO_OUT_LED_UTC_MOIS, CompType.SC_DIG_OUTPUT, datLed);
            // The chrono LED is on only while Et is Run, so Hold and Off both leave it dark.
            SendDigOut(CompDen.CHRONO_OUT_LED_CHR, CompType.SC_DIG_OUTPUT, Et == EtState.Run);

        }
    }


}
