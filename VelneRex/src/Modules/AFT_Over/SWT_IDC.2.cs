/*
 * Forwards two momentary test pushbuttons to either an X-Plane feed or a PMDG NG3 feed. The panel
 * registers no lights and subscribes to no datarefs of its own. In X-Plane, a press begins a
 * numbered command and the release ends the same command. On the PMDG path, each button maps to
 * one event whose value marks press or release. Incoming simulator data is only passed to the base
 * class.
 */
using VelneRex.Events;

using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class SWT_IDC : SimMod_IDC
    {

        // ***********************************************************
        // Metodos de inicializacion
        // ***********************************************************

        public SWT_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Stall Warning Test Panel";
            this.Type = SimModType.SWT_IDC;
        }

        public override void AddComps()
        {
            // Both buttons are registered as pushbuttons without a cap, and no cover or guard
            // handling is attached to them.
            AddComp(CompDen.STALL_SW1, CompType.PB, PushbuttonType.PUSH_NO_CAP);
            AddComp(CompDen.STALL_SW2, CompType.PB, PushbuttonType.PUSH_NO_CAP);
        }

        // ***********************************************************
        // Metodos de Sim XPlane
        // ***********************************************************

        public override void SubscribeXP()
        {
            // Only the base subscriptions are made, and no dataref has a case in this class.
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (this.Enabled == true)
                {
                    // Numeric updates reach the base only while Enabled. Exceptions are logged
                    // with the module Type and not rethrown.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Returns without action when there is no connector, when the module is disabled,
                // or when LocalEP returns null.
                if (this.moXPConnector == null)
                    return;

                if (this.Enabled == false)
                    return;

                if (this.moXPConnector?.LocalEP() != null)
                {
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.STALL_SW1: 
                            // State false begins command 71 and State true ends it, so the two
                            // calls pair up around one press. STALL_SW2 follows the same pattern
                            // with 72.
                            if (oPin.State == false)
                            {
                                this.moXPConnector?.BeginCommand(71f);
                            }
                            else
                            {
                                this.moXPConnector?.EndCommand(71f);
                            }
                            break;
                        case CompDen.STALL_SW2:
                            if (oPin.State == false)
                            {
                                this.moXPConnector?.BeginCommand(72f);
                            }
                            else
                            {
                                this.moXPConnector?.EndCommand(72f);
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                if (this.Power == true) { }
            }
            catch (Exception) { throw; }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        // ***********************************************************
        // Metodos de Sim PMDG NG3
        // ***********************************************************
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // No variables are mapped here, so every update goes only to the base.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            // The base handles every pin before the two buttons are mapped.
            base.ManageSimCardDigInputFS2020(oPin);
            switch ((CompDen)oPin.ConnectedCompID)
            {
                case CompDen.STALL_SW1: 
                    iEvt = PMDGEvents.EVT_OH_MASTER_CAUTION_RESET_TEST;
                    // A press sends 1 and a release sends 0x00020000 as the event value. For
                    // example, pressing STALL_SW2 sends EVT_OH_CABIN_ALTITUDE_TEST with 1, and
                    // releasing it sends the same event with 0x00020000.
                    if (oPin.State == false)
                        iVal = 1;
                    else
                        iVal = 0x00020000;
                    break;
                case CompDen.STALL_SW2:
                    iEvt = PMDGEvents.EVT_OH_CABIN_ALTITUDE_TEST;
                    if (oPin.State == false)
                        iVal = 1;
                    else
                        iVal = 0x00020000;
                    break;

            }

            // Pins other than the two buttons leave iEvt at 0 and send nothing.
            if (iEvt > 0)
            {
                this.OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
            }
        }
    }
}
