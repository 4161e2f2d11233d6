/*
 * Connects the voice recorder panel's two test pushbuttons to the simulator. Only the FS2020 path
 * acts on them: a pin going to State false raises the matching event with value 1, and a change to
 * true raises nothing. The X-Plane input handler recognises both buttons but sends no command for
 * either. The data, subscription and power handlers pass straight through to the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using VelneRex;
using VelneRex.Events;
using XPGartevoConnector;
using TCPClientServer;
using TCPClientServer.Events;

namespace VelneRex.Modules.FWD_Over
{
    public class D2_IDC : SimMod_IDC
    {
        public D2_IDC(
                CylaRix oCylaRix,
                Aircraft iSimMod,
                IdcModCfg oIdcMod,
                string sRef,
                SimMod_SCEth oFatherEthMod,
                XPlaneConnector oXPConnector = null
            ) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Cockpit Voice Recorder Control Panel";
            Type = SimModType.FWDOVER_D2;
        }

        public override void AddComps()
        {
            AddComp(CompDen.D2_BTN_SYSTEST, CompType.PUSHBUTTON, PushbuttonType.AS_SW);
            AddComp(CompDen.D2_BTN_INTTEST, CompType.PUSHBUTTON, PushbuttonType.AS_SW);
        }

        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Every dataref update goes to the base class with no module-specific handling.
            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // Both buttons are matched here but send nothing on the X-Plane path.
                            case CompDen.D2_BTN_SYSTEST:
                                break;
                            case CompDen.D2_BTN_INTTEST:
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module type and are not rethrown.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Desuscribe todos los datarefs de este módulo
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents tdEvt = PMDGEvents.NONE;
            uint tuVal = 0;

            // The base handler sees every pin change before the module picks its event.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.D2_BTN_SYSTEST:
                    // Only State false selects the event. tuVal is set to 1 either way, but on
                    // State true tdEvt stays NONE and nothing is raised.
                    if (!oPin.State)
                    {
                        tdEvt = PMDGEvents.EVT_OH_VOICE_RECORDER_TEST;
                    }
                    tuVal = 1;
                    break;
                case CompDen.D2_BTN_INTTEST:
                    if (!oPin.State)
                    {
                        tdEvt = PMDGEvents.EVT_OH_VOICE_RECORDER_ERASE;
                    }
                    tuVal = 1;
                    break;
            }
            // For example, pressing the system test button raises its test event with 1, and
            // releasing it raises nothing.
            if (tdEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(tdEvt, tuVal));
            }
        }
    }
}
