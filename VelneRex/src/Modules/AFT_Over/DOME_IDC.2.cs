/*
 * Bridges the aft overhead dome light three-position switch between the hardware panel and two
 * simulators. On X-Plane, the dome switch dataref is subscribed, and each incoming value resyncs
 * the hardware switch. Hardware pin changes go back as up or down commands, but only while the
 * module is enabled and connected. On FS2020 with PMDG, the dome variable resyncs the switch, and
 * a pin change on that switch becomes one PMDG panel event.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class DOME_IDC : SimMod_IDC
    {
        public DOME_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is also formatted into every exception log message below, so it identifies
            // which panel failed.
            Denomination = "DOME Panel";
            Type = SimModType.SimMod_DOME;
        }
        public override void AddComps()
        {
            // A single three-position switch is the only component, and every handler below
            // dispatches on this CompDen value.
            AddComp(CompDen.SwPos_DOME, CompType.PanSwitch, SwitchType.SW_3P_ON);
        }
        public override void SubscribeXP()
        {
            // The dome dataref is registered before the base subscriptions, and the float receiver
            // reacts to it by name.
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_cockpit_dome_pos);
            base.SubscribeXP();
        }
        /// <summary>
        /// String-valued datarefs are ignored by this panel.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, updates are dropped entirely, including the
                // base-class handling.
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_toggle_switch_cockpit_dome_pos:
                            // The float position is handed over together with both the up and the
                            // down command, so either direction can be used to match the hardware.
                            SyncroHW_Switch3P_WithXplane(CompDen.SwPos_DOME, value, ZiboCommands.B738_toggle_switch_cockpit_dome_up, ZiboCommands.B738_toggle_switch_cockpit_dome_dn);
                            break;
                    }
                    // Base handling runs for every dataref, after the dome-specific case.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the module type, the message and the throwing method
                // instead of propagating to whoever delivered the dataref.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled == true) // Si se creó la clase moXPConnector
                {
                    if (moXPConnector?.LocalEP() != null) //Connectado?
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.SwPos_DOME:
                                // The shared three-position sender turns the pin into the dome up
                                // or down command.
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_cockpit_dome_up, ZiboCommands.B738_toggle_switch_cockpit_dome_dn);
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
        public override void SetModPowerXP(float value)
        {
            try
            {
                // Only forwards to the base; the catch rethrows unchanged, so callers see the same
                // exception.
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            if (sVal == "0") { } //Off
            else if (sVal == "1") { } //On

            // Base processing runs first for every variable, before the dome-specific switch.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.dome:
                    // The received string state and the dome event go to the shared three-position
                    // sync, with 2 as its last argument.
                    SyncroSC_ToggleSW_3P(CompDen.SwPos_DOME, sVal, PMDGEvents.EVT_OH_PANEL_AFT_OVERHEAD_DOME, 2);
                    break;
                default:
                    // Any other variable is logged by its enum name rather than ignored silently.
                    OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the DOME. Variable: " + iField.ToString(), false));
                    break;
            }
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvtID = 0;
            uint mValue = 0;

            // Base handling runs first; afterwards only the dome pin chooses an event.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.SwPos_DOME:
                    iEvtID = PMDGEvents.EVT_OH_PANEL_AFT_OVERHEAD_DOME;
                    // The event value comes from the shared three-position helper, with the same
                    // last argument 2 used on the receive side.
                    mValue = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                default:
                    break;
            }
            // iEvtID stays 0 for unmatched pins, so no event is raised for them.
            if (iEvtID > 0) OnPmdgEvt(this, new Events.PmdgEvtArgs(iEvtID, mValue));
        }

    }
}
