/*
 * Turns five brightness potentiometers on the main instrument panel into PMDG brightness events
 * for the FS2020 path. Analog readings enter through ManageSimCardAnalogInputFS2020, or through
 * SynchronizeAnalogInputFS2020 to force a send. Both go through ProcessAnalogInputFS2020, which
 * picks the event and its top value and scales the 0–1023 hardware reading onto that range. It
 * then filters small changes against per-pot caches guarded by one lock. Incoming PMDG data for
 * the panel's known variables goes to the base class and is accepted quietly, while any other
 * variable is logged as non-critical. Digital inputs are ignored.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    public class CBC_IDC : SimMod_IDC
    {
        /// <summary>
        /// Top of the hardware pot range: readings are clamped to 0..1023 and divided by this when
        /// scaled.
        /// </summary>
        private const int MaxHardwarePotValue = 1023;
        /// <summary>
        /// Minimum raw movement, in hardware units, before a new value can go out: a move of 3 is
        /// dropped, a move of 4 can pass.
        /// </summary>
        private const int AnalogHysteresis = 4;

        /// <summary>
        /// Taken around every read and write of the two caches, so that each compare and its update
        /// happen together.
        /// </summary>
        private readonly object moAnalogSync = new object();
        /// <summary>
        /// Last raw reading sent per pot. Both caches are written together, so they always hold the
        /// same keys.
        /// </summary>
        private readonly Dictionary<Pot, int> moLastAnalogRawValues = new Dictionary<Pot, int>();
        /// <summary>
        /// Last scaled PMDG value sent per pot. A pot with no entry has never been sent, so its
        /// first reading always goes out.
        /// </summary>
        private readonly Dictionary<Pot, uint> moLastAnalogPmdgValues = new Dictionary<Pot, uint>();

        #region Structors
        public CBC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "CBC";
            Type = SimModType.CBC;
        }

        public override void AddComps()
        {
            AddComp(CompDen.CBC_PANEL_IN, CompType.POT, PotType.LN);
            AddComp(CompDen.CBC_GLARESH_IN, CompType.POT, PotType.LN);
            AddComp(CompDen.CBC_THRUST_LEFT_IN, CompType.POT, PotType.LN);
            AddComp(CompDen.CBC_THRUST_RIGHT_IN, CompType.POT, PotType.LN);
            AddComp(CompDen.CBC_SWITCH_IN, CompType.POT, PotType.LN);
        }
        #endregion // Structors

        #region External Events Handlers
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The base class gets the field and string value but not AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.MIP_MAIN_PANEL_BRIGHTNESS_KNOB:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_SPEED_BRAKE_LEVER_CPT:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_SPEED_BRAKE_LEVER_FO:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_STAB_TRIM_KNOB_CPT:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_STAB_TRIM_KNOB_FO:
                case PMDG_NG3_SimVar.MIP_CDU_BRIGHTNESS_CPT:
                case PMDG_NG3_SimVar.MIP_CDU_BRIGHTNESS_FO:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the MIP. Variable: " + iField, false));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
        }

        public override void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            ProcessAnalogInputFS2020(iPot, iPotVal, force: false);
        }

        public void SynchronizeAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            // force bypasses the hysteresis once
            ProcessAnalogInputFS2020(iPot, iPotVal, force: true);
        }

        private void ProcessAnalogInputFS2020(Pot iPot, int iPotVal, bool force)
        {
            if (!Enabled)
                return;

            PMDGEvents iEvent;
            uint iMaxPmdgValue;
            // Pots without a brightness mapping are dropped before any scaling or caching.
            if (!TryGetBrightnessEvent(iPot, out iEvent, out iMaxPmdgValue))
                return;

            // On an NG MIP board, BRIGHTNESS_4 and BRIGHTNESS_5 are re-pointed to other events,
            // and BRIGHTNESS_5's top drops from 150 to 127. Every other pot keeps the mapping from
            // TryGetBrightnessEvent.
            var oMb = GetSimCardMB();
            if (oMb?.IsNgMip == true)
            {
                switch (iPot)
                {
                    case Pot.BRIGHTNESS_4:
                        iEvent = PMDGEvents.EVT_MIP_LIGHTING_GLARESHIELD_INTEGRAL_LIGHTS;
                        iMaxPmdgValue = 127;
                        break;
                    case Pot.BRIGHTNESS_5:
                        iEvent = PMDGEvents.EVT_MIP_LIGHTING_CDU_BRIGHTNESS;
                        iMaxPmdgValue = 127;
                        break;
                }
            }

            // Clamping keeps the scaled value within the event's top: -5 becomes 0 and 2000
            // becomes 1023.
            var iRaw = iPotVal;
            if (iRaw < 0)
                iRaw = 0;
            if (iRaw > MaxHardwarePotValue)
                iRaw = MaxHardwarePotValue;

            // Integer scaling rounds down. Raw 512 with top 127 gives 512*127/1023 = 63, and with
            // top 150 it gives 75. Raw 1023 gives the top itself.
            var iPmdgValue = (uint)((iRaw * (long)iMaxPmdgValue) / MaxHardwarePotValue);

            lock (moAnalogSync)
            {
                var bHasLastRaw = moLastAnalogRawValues.TryGetValue(iPot, out var iLastRaw);
                var bHasLastPmdg = moLastAnalogPmdgValues.TryGetValue(iPot, out var iLastPmdg);

                // Without force, a reading goes out only if its scaled value differs from the last
                // one sent and the raw value moved at least AnalogHysteresis. Either check alone
                // can drop it.
                if (!force && bHasLastPmdg && iLastPmdg == iPmdgValue)
                    return;

                if (!force && bHasLastRaw && Math.Abs(iRaw - iLastRaw) < AnalogHysteresis)
                    return;

                // The caches are updated before the event fires, so a forced send also becomes the
                // new baseline for later readings.
                moLastAnalogRawValues[iPot] = iRaw;
                moLastAnalogPmdgValues[iPot] = iPmdgValue;
            }

            // The event is raised outside the lock.
            OnPmdgEvt(this, new PmdgEvtArgs(iEvent, iPmdgValue));
        }

        /// <summary>
        /// Maps each brightness pot to its PMDG event and top value. Any other pot returns false
        /// with zeroed outputs.
        /// </summary>
        private static bool TryGetBrightnessEvent(Pot iPot, out PMDGEvents iEvent, out uint iMaxPmdgValue)
        {
            switch (iPot)
            {
                case Pot.BRIGHTNESS_1:
                    iEvent = PMDGEvents.EVT_MIP_BRIGHTNESS_AC_VOLUME;
                    iMaxPmdgValue = 127;
                    return true;
                case Pot.BRIGHTNESS_2:
                    iEvent = PMDGEvents.EVT_MIP_BRIGHTNESS_DC_VOLUME;
                    iMaxPmdgValue = 127;
                    return true;
                case Pot.BRIGHTNESS_3:
                    iEvent = PMDGEvents.EVT_MIP_BRIGHTNESS_GLARESHIELD_INTEGRAL_LIGHTS;
                    iMaxPmdgValue = 127;
                    return true;
                case Pot.BRIGHTNESS_4:
                    iEvent = PMDGEvents.EVT_MIP_BRIGHTNESS_GLARESHIELD_FLOOD_LIGHTS;
                    iMaxPmdgValue = 127;
                    return true;
                case Pot.BRIGHTNESS_5:
                    iEvent = PMDGEvents.EVT_MIP_BRIGHTNESS_PANEL_LIGHTS;
                    iMaxPmdgValue = 150;
                    return true;
                default:
                    iEvent = 0;
                    iMaxPmdgValue = 0;
                    return false;
            }
        }
        #endregion // External Events Handlers
    }
}
