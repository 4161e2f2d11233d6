/*
 * Maps an ISFD hardware module's six momentary pushbuttons and one rotary encoder to PMDG events
 * on the FS2020 path. AddComps picks the encoder type from Version before registering the
 * components. ManageSimCardDigInputFS2020 lets the base class handle the pin and then turns a
 * press into at most one event. The encoder is the exception: SendSC_EncoderEvt sends it directly.
 * The X-Plane overrides add nothing beyond gating on Enabled and forwarding to the base class.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex.Modules.EFB;
using VelneRex.Modules.MIP;
using System;
using System.Collections.Generic;
using System.Net;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
    public class ISFD_IDC : SimMod_IDC
    {
        /// <summary>
        /// Starts false, so the first BARO push press sends parameter 1, the second 0, the third 1
        /// again, and so on.
        /// </summary>
        private bool _baroPushPressed;

        public ISFD_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
                        SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
                        : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ISFD";
            Type = SimModType.ISFD_SC_ETH;
        }


        /// <summary>
        /// Adds ISFD components to internal list
        /// </summary>
        public override void AddComps()
        {
            EncoderType encoderType;

            // Any Version containing "V1", for example "V1.3", gets an optical encoder; every
            // other value, including "V2", gets a magnetic one.
            if (Version.Contains("V1"))
                encoderType = EncoderType.EncoderOptical;
            else
                encoderType = EncoderType.EncoderMagnetic;

            // PUSHBUTTONS -------------------------------------------
            AddComp(CompDen.ISFD_IN_ENCODER_SWITCH, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_BTN_MINIMUM, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_BTN_MINUNIT, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_BTN_METERUNIT, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_BTN_ALTIMETERUNIT, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_BTN_BAROPUSH, CompType.SC_DIG_INPUT, PushbuttonType.MomentaryNO);
            AddComp(CompDen.ISFD_IN_ENCODER, CompType.SC_ENCODER, encoderType);
        }

        /// <summary>
        /// Acquires (if necessary) and subscribes specified XP DataRefs / CMDs
        /// </summary>
        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }

        /// <summary>
        /// XP data sent from server, for one DataRef only. To be overriden by child classes
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Forwards only while Enabled; exceptions are logged with Type, message and
                // throwing method instead of propagating.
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
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    IPEndPoint xpLocalEP = moXPConnector?.LocalEP();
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
            switch (sVal)
            {
                case "0":

                    break;

                case "1":

                    break;
            }

            // Both value branches are empty, so the base class receives every update, without the
            // AllPmdgData list.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }


        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Zero is the no-event marker; only presses set evt, so releases send nothing.
            PMDGEvents evt = 0;
            uint param = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.ISFD_IN_ENCODER_SWITCH:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_RESET;
                    }
                    // Every button except BARO push sends parameter 1 with its press event.
                    param = 1;
                    break;

                case CompDen.ISFD_IN_BTN_MINIMUM:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_MINS;
                    }
                    param = 1;
                    break;
                case CompDen.ISFD_IN_BTN_MINUNIT:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_MINUNITS;
                    }
                    param = 1;
                    break;
                case CompDen.ISFD_IN_BTN_METERUNIT:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_HPA;
                    }
                    param = 1;
                    break;
                case CompDen.ISFD_IN_BTN_ALTIMETERUNIT:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_HPAUNITS;
                    }
                    param = 1;
                    break;
                case CompDen.ISFD_IN_BTN_BAROPUSH:
                    if (!oPin.State)
                    {
                        evt = PMDGEvents.EVT_OH_AIRCOND_ISFD_BARO_PUSH;
                                               
                        // BARO push alternates its parameter on each press instead of using a
                        // fixed 1; releases leave the flag unchanged.
                        if (_baroPushPressed)
                        {
                            param = 0;
                        }
                        else
                        {
                            param = 1;
                        }

                        _baroPushPressed = !_baroPushPressed;
                    }
                    break;

                case CompDen.ISFD_IN_ENCODER:
                    // The encoder bypasses evt and the press check and is sent straight away
                    // whenever its pin is handled.
                    SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_AIRCOND_ISFD_BARO, true);
                    break;
            }

            // No output state is recalculated after the event is sent.
            if (evt > (PMDGEvents)0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(evt, param));
            }

        }
    }

}
