/*
 * Handles the standby flight display panel, made of six pushbuttons and a baro encoder. On the
 * FS2020 path, each button pin change raises its own PMDG instrument event with a value chosen by
 * pin state. The encoder is handed to SendSC_EncoderEvt with the manipulator event. For iFly, the
 * static MapIFlyInput turns button and encoder input on a CAPT module into named commands, and the
 * instance override feeds it pin data. X-Plane data is forwarded only while enabled, and power is
 * stored only from POWER_CAPT.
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
    public class ISFD_IDC : SimMod_IDC
    {
        private bool _baroPushPressed;

        /// <summary>
        /// iFly is available only for an ISFD module located at CAPT.
        /// </summary>
        public override bool SupportsIFly => Type == SimModType.ISFD
            && Location == ModLoc.CAPT;

        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return false;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(
                Location,
                pin.ConnectedCompID,
                pin.ConnectedCompType,
                pin.ConnectedPinDen,
                pin.State,
                pin.Tag,
                direction,
                position);
        }

        /// <summary>
        /// Buttons yield a command only on the CATHODE pin with a false state. The encoder yields
        /// one only on pin C1 or C2 with direction -2, -1, 1 or 2, and the sign chooses INC or DEC.
        /// For example, direction -2 on C1 gives INSTRUMENT_ISFD_BARO_DEC, while direction 0 gives
        /// null. A non-CAPT module always gets null.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(
            ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state,
            string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.CAPT)
                return null;

            if (type == CompType.DiscOut)
            {
                if (state || pin != CompPinDen.CATHODE)
                    return null;

                switch (id)
                {
                    case CompDen.ISFD_SEL_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_APP", 0d, false, 0d);
                    case CompDen.ISFD_MINS_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_HPIN", 0d, false, 0d);
                    case CompDen.ISFD_BRT_PLUS_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_BRT_INC", 0d, false, 0d);
                    case CompDen.ISFD_BRT_MINUS_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_BRT_DEC", 0d, false, 0d);
                    case CompDen.ISFD_NRST_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_RST", 0d, false, 0d);
                    case CompDen.ISFD_QNH_STD_BTN: return IFlyMapping.Command("INSTRUMENT_ISFD_BARO_STD", 0d, false, 0d);
                    default: return null;
                }
            }

            if (type == CompType.Enc1P && id == CompDen.ISFD_Baro_ENC &&
                (pin == CompPinDen.C1 || pin == CompPinDen.C2) &&
                (direction == -2 ||
                 direction == -1 ||
                 direction == 1 ||
                 direction == 2))
            {
                return IFlyMapping.Command("INSTRUMENT_ISFD_BARO_" + (direction > 0 ? "INC" : "DEC"), 0d, false, 0d);
            }

            return null;
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
        }

        #region Structors
        public ISFD_IDC(CylaRix oCylaRix, Aircraft iSimMod,
            IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ISFD";
            Type = SimModType.ISFD;
        }

        public override void AddComps()
        {
            // A version string containing V1 selects ENC1P and any other selects ENC2P. The
            // component itself is registered as Enc1P either way.
            var eEncoderType = Version.Contains("V1") ? EncoderType.ENC1P : EncoderType.ENC2P;

            AddComp(CompDen.ISFD_SEL_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_MINS_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_BRT_PLUS_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_BRT_MINUS_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_NRST_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_QNH_STD_BTN, CompType.DiscOut, PushbuttonType.NO);
            AddComp(CompDen.ISFD_Baro_ENC, CompType.Enc1P, eEncoderType);
        }
        #endregion

        #region External Events Handlers
        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // X-Plane values reach the base class only while enabled, and exceptions are
                // logged as non-critical.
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
                if (moXPConnector != null && Enabled == true)
                {
                    var oIP = moXPConnector?.LocalEP() ?? null;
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

            // The field and string value go to the base class, but AllPmdgData does not.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // A null pin returns before the base class sees it.
            if (oPin == null)
                return;
            try
            {
                var ev     = (PMDGEvents)0;
                var value  = (uint)0;

                // The base class handles each pin before the local mapping below.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ISFD_SEL_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISIS;
                        // All six buttons share this value pair, chosen by pin state, so both pin
                        // changes raise an event.
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_MINS_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISFD_HP_INHG;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_BRT_PLUS_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISFD_BRT_INC;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_BRT_MINUS_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISFD_BRT_DEC;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_NRST_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISFD_RST;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_QNH_STD_BTN:
                        ev    = PMDGEvents.EVT_MIP_INSTRUMENTS_ISFD_STD;
                        value = oPin.State ? 0x00020000u : 0x20000000u;
                        break;
                    case CompDen.ISFD_Baro_ENC:
                        // The encoder goes through the helper and leaves ev at zero, so no second
                        // event follows below.
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MIP_MANIPULATOR, true);
                        break;
                }

                if (ev > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(ev, value));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        #endregion

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only POWER_CAPT updates Power, and no outputs are changed here.
            if (miField == PMDG_NG3_SimVar.POWER_CAPT)
                Power = value;
        }
    }
}
