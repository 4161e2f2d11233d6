/*
 * Connects the pressurization panel's single altitude test pushbutton to the simulator. On
 * X-Plane, a pin State of false begins command 52 and a change to true ends it, so the command
 * stays held while the button is down. On FS2020, every pin change raises one event, with 1 or 0.
 * The data, subscription and power handlers pass straight through to the base class, and
 * SubscribeXP adds no datarefs of its own.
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
    public class D1_IDC : SimMod_IDC
    {
        public D1_IDC(
                CylaRix oCylaRix,
                Aircraft iSimMod,
                IdcModCfg oIdcMod,
                string sRef,
                SimMod_SCEth oFatherEthMod,
                XPlaneConnector oXPConnector = null
            ) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Pressurization Indicator Control Panel";
            Type = SimModType.FWDOVER_D1;
        }

        public override void AddComps()
        {
            AddComp(CompDen.D1_BTN_ALT_TESTToggle, CompType.PUSHBUTTON, PushbuttonType.AS_SW);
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
                // Nothing is sent unless a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        if (oPin.ConnectedCompID == CompDen.D1_BTN_ALT_TESTToggle)
                        {
                            // State false is treated as pressed: it begins the command, and the
                            // next change to true ends it.
                            if (!oPin.State)
                            {
                                moXPConnector?.BeginCommand(52f);
                            }
                            else
                            {
                                moXPConnector?.EndCommand(52f);
                            }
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

            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.D1_BTN_ALT_TESTToggle:
                    tdEvt = PMDGEvents.EVT_OH_CABIN_ALTITUDE_TEST;
                    // State false maps to 1 and true to 0, so both pressing and releasing the
                    // button raise the event.
                    if (!oPin.State)
                    {
                        tuVal = 1;
                    }
                    else
                    {
                        tuVal = 0;
                    }
                    break;
            }
            // The event is raised only when a case has replaced NONE with an event above zero.
            if (tdEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(tdEvt, tuVal));
            }
        }
    }
}
