/*
 * Runs a cockpit chronometer panel for the captain side (Left) or the first officer side (Right),
 * chosen in the constructor from the module's location. On the FS2020 path, each button pin change
 * raises the matching captain or FO PMDG clock event. The same pin change also steps a local state
 * machine of display mode, field being set and elapsed-time state, which RecalcLeds turns into LED
 * outputs. For iFly, MapIFlyInput maps only the UP button, to a clock switch command. Power
 * updates on POWER_CAPT either switch all LGRP_IN components off or redraw the LEDs from the local
 * state.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using GartevoComponents;

namespace VelneRex.Modules.MIP
{
    public class CHRONO_IDC : SimMod_IDC
    {
        // Mode/field/ET state machine local to this IDC
        public enum DisplayMode { UtcTime = 0, UtcDate = 1, ManTime = 2, ManDate = 3 }
        public enum SetField : byte { None = 0, Hours, Minutes, Day, Month, Year }
        public enum EtState { Off = 0, Hold, Run }

        /// <summary>
        /// Display mode, stepped by each DOWN pin going false in the order UtcTime, UtcDate,
        /// ManTime, ManDate and back. It drives the LEDs and decides which fields SET walks
        /// through.
        /// </summary>
        public DisplayMode Mode { get; private set; }
        /// <summary>
        /// Elapsed-time state, stepped by the ET_SW pin going false. Only Run lights the HFE LED.
        /// </summary>
        public EtState Et { get; private set; }
        /// <summary>
        /// Field being set. It resets to None whenever the mode changes.
        /// </summary>
        public SetField Field { get; private set; }
        private bool _etPushed;

        /// <summary>
        /// iFly is supported only when the clock type matches its side: the captain clock on Left
        /// or the FO clock on Right.
        /// </summary>
        public override bool SupportsIFly => (Type == SimModType.COCKPIT_CLOCK
                && Location == ModLoc.Left)
            || (Type == SimModType.COCKPIT_CLOCK_FO
                && Location == ModLoc.Right);

        public override bool ForgetIFlySelector(BoardPin pin, int position) => false;

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction,
            int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns a command only for a Left or Right module, a DiscOut component, the CATHODE pin
        /// and a false state, and then only for CHRONO_UP_BTN; every other input yields null. For
        /// example, UP on a Right module gives INSTRUMENT_FO_CLOCK_SWITCH, and on a Left module it
        /// gives INSTRUMENT_CAPT_CLOCK_SWITCH.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(
            ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state,
            string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.Left && location != ModLoc.Right)
                return null;
            // first is true for the Right location and selects the FO command name.
            var first = location == ModLoc.Right;
            if (type == CompType.DiscOut)
            {
                if (state || pin != CompPinDen.CATHODE)
                    return null;
                return id == CompDen.CHRONO_UP_BTN
                    ? IFlyMapping.Command("INSTRUMENT_" + (first ? "FO" : "CAPT") + "_CLOCK_SWITCH", 0d, false, 0d)
                    : null;
            }
            return null;
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen,
            bool> light)
        {
        }

        #region Structors
        public CHRONO_IDC(CylaRix oCylaRix, Aircraft iSimMod,
            IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "CHRONO";
            // A location other than Left or Right leaves Type unassigned in this constructor.
            if (oIdcMod.Location == ModLoc.Left)
            {
                Type = SimModType.COCKPIT_CLOCK;
            }
            else if (oIdcMod.Location == ModLoc.Right)
            {
                Type = SimModType.COCKPIT_CLOCK_FO;
            }
        }

        /// <summary>
        /// Registers seven normally-open pushbuttons and eight LEDs.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.CHRONO_UP_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_DOWN_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_SET_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_ET_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_TIME_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_DATE_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_ET_SW_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.CHRONO_DATE_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_GMT_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_LOC_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_SEC_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_ET_HLD_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_MIN_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_HFE_LED, CompType.DiscIn, LedType.NO);
            AddComp(CompDen.CHRONO_RUN_LED, CompType.DiscIn, LedType.NO);
        }
        #endregion

        #region External Events Handlers
        public override void SubscribeXP()
        {
            var mode = Location;
            switch (mode)
            {
                case ModLoc.Left:
                    break;
            }
            base.SubscribeXP();
        }

        /// <summary>
        /// Incoming X-Plane values are ignored while the module is disabled. An exception from the
        /// base handler is logged as non-critical instead of propagating.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                    base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Work is done only with an X-Plane connector and an enabled module, and
                // exceptions are logged as non-critical.
                if (moXPConnector != null && Enabled == true)
                {
                    var oIP = moXPConnector?.LocalEP() ?? null;
                    if (Location != ModLoc.Left)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                        }
                    }
                    else
                    {
                        switch (oPin.ConnectedCompID)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            _ = iField;
            var dVal = 0;
            switch (sVal)
            {
                case "0":
                    dVal = 0;
                    break;
                case "1":
                    dVal = 1;
                    break;
            }

            // AllPmdgData is not forwarded to the base class.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // A null pin is ignored before any work or base call.
            if (oPin == null)
                return;
            try
            {
                var ev = (PMDGEvents)0;
                var value = (uint)0;

                // The base class sees every pin first, and the local handling below runs after it.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.CHRONO_UP_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_UP
                            : PMDGEvents.EVT_MIP_CLOCK_FO_UP;
                        // Every button here uses the same value pair, picked by pin state, so a
                        // pin change in either direction raises one event.
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.CHRONO_DOWN_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_DOWN
                            : PMDGEvents.EVT_MIP_CLOCK_FO_DOWN;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        if (!oPin.State)
                        {
                            // The mode advances only on the false state. From ManDate, (3 + 1) % 4
                            // = 0 returns to UtcTime, and Field resets so the new mode starts with
                            // nothing selected.
                            Mode = (DisplayMode)(((int)Mode + 1) % 4);
                            Field = SetField.None;
                        }
                        break;
                    case CompDen.CHRONO_SET_BTN:
                        if (!oPin.State)
                        {
                            // The next field depends on the current mode. In ManTime it cycles
                            // None, Hours, Minutes, None; in ManDate it cycles None, Day, Month,
                            // Year, None; in the UTC modes Field stays as it is.
                            Field = Mode switch
                            {
                                // Time : Hrs -> Min -> none
                                DisplayMode.ManTime =>
                                    Field == SetField.None ? SetField.Hours :
                                    Field == SetField.Hours ? SetField.Minutes :
                                    SetField.None,
                                // Date : Day -> Month -> Year -> none
                                DisplayMode.ManDate =>
                                    Field == SetField.None ? SetField.Day :
                                    Field == SetField.Day ? SetField.Month :
                                    Field == SetField.Month ? SetField.Year :
                                    SetField.None,
                                _ => Field
                            };
                        }
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_SET
                            : PMDGEvents.EVT_MIP_CLOCK_FO_SET;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.CHRONO_ET_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_ET
                            : PMDGEvents.EVT_MIP_CLOCK_FO_ET;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.CHRONO_TIME_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_TIME
                            : PMDGEvents.EVT_MIP_CLOCK_FO_TIME;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.CHRONO_DATE_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_DATE
                            : PMDGEvents.EVT_MIP_CLOCK_FO_DATE;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.CHRONO_ET_SW_BTN:
                        ev = Type == SimModType.COCKPIT_CLOCK
                            ? PMDGEvents.EVT_MIP_CLOCK_ET_SW
                            : PMDGEvents.EVT_MIP_CLOCK_FO_ET_SW;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        if (!oPin.State)
                        {
                            // Off and Hold both go to Run, Run goes to Hold, and the default arm
                            // also gives Run.
                            Et = Et switch
                            {
                                EtState.Off => EtState.Run,
                                EtState.Run => EtState.Hold,
                                EtState.Hold => EtState.Run,
                                _ => EtState.Run
                            };
                        }
                        break;
                }

                // ev stays zero for pins not handled above, so no PMDG event is raised for them.
                if (ev > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(ev, value));
                // LEDs are redrawn after every pin, whether it was handled or not.
                RecalcLeds();
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Derives LED states from Mode and Et alone. For example, ManDate lights MIN, GMT and LOC
        /// and clears DATE, while UtcTime lights only DATE. The SEC, ET_HLD and RUN LEDs are not
        /// written by this method.
        /// </summary>
        private void RecalcLeds()
        {
            var DayDate = Mode == DisplayMode.UtcTime || Mode == DisplayMode.UtcDate;
            var Chrono = Mode == DisplayMode.ManTime || Mode == DisplayMode.ManDate;
            var AnyDate = Mode == DisplayMode.UtcDate || Mode == DisplayMode.ManDate;
            SendDigOut(CompDen.CHRONO_DATE_LED, CompType.DiscIn, DayDate);
            SendDigOut(CompDen.CHRONO_MIN_LED, CompType.DiscIn, Chrono);
            SendDigOut(CompDen.CHRONO_GMT_LED, CompType.DiscIn, AnyDate);
            SendDigOut(CompDen.CHRONO_LOC_LED, CompType.DiscIn, AnyDate);
            SendDigOut(CompDen.CHRONO_HFE_LED, CompType.DiscIn, Et == EtState.Run);
        }
        #endregion

        /// <summary>
        /// Only POWER_CAPT is used, for clocks on either side. Zero power switches every LGRP_IN
        /// component off. Any other value redraws the LEDs from the stored Mode and Et, so that
        /// state is kept across a power drop.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField != PMDG_NG3_SimVar.POWER_CAPT)
                return;

            Power = value;
            if (Power == 0)
            {
                foreach (var c in FindComponents(CompClass.LGRP_IN))
                    SendDigOut(c, false);
            }
            else
            {
                RecalcLeds();
            }
        }
    }
}
