using SimCards;
using static SimDefinitions.Structs;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using XPSismoConnector;
using System.Timers;
using System.Reflection;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Class managing the Voice Recorder IDC of the FWD_Over (Forward Overhead panel)
    /// </summary>
    public class D10_IDC : SimMod_IDC
    {
        #region Constructors
        /// <summary>
        /// Parent module constructor
        /// </summary>
        /// <param name="oCylaRix"></param>
        /// <param name="iSimMod"></param>
        /// <param name="oIdcMod"></param>
        /// <param name="sRef"></param>
        /// <param name="oFatherEthMod"></param>
        /// <param name="oXPConnector"></param>
        public D10_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Denomination and Type identify this module; Type appears in the logged exception
            // messages.
            Denomination = "Voice Recorder Control Panel";
            Type = SimModType.VCR_D10;
        }
        #endregion


        #region Module components declaration and dataref subscription

        /// <summary>
        /// Description of all the module's PIN
        /// </summary>
        public override void AddComps()
        {
            // The single two-position switch is identified as component ID 531 in the input
            // handlers.
            AddComp(CompDen.VCR_Switch, CompType.HardwareSwitch, SwitchType.Switch2Positions);    // VCR Control Switch
        }

        /// <summary>
        /// Dataref subscriptions
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_vcr, 25);
            // The base subscriptions are added after the module's own.
            base.SubscribeXP();
        }
        #endregion

        #region Receive data
        /// <summary>
        /// Receives Strings from Xplane Server
        /// </summary>
        /// <param name="dataref">Dataref Path</param>
        /// <param name="value">Dataref value</param>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Treat the multiple datarefs one by one as they all come freely to that function
        /// </summary>
        /// <param name="dataref">dataref path</param>
        /// <param name="value">new dataref value</param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_toggle_switch_vcr:
                            // Every dataref update resyncs the hardware switch with X-Plane's VCR
                            // position, using the on and auto commands for the two positions.
                            SyncroHW_Switch2P_WithXplane(CompDen.VCR_Switch, value, ZiboCommands.B738_toggle_switch_vcr_on, ZiboCommands.B738_toggle_switch_vcr_auto, true, true);
                            break;
                    }
                    // The base handler receives every dataref, including unhandled ones.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #endregion


        #region Manage hardware input from sim cards (Xplane)
        /// <summary>
        /// Manage hardware input from the SimCards for this module
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // 531 is the VCR switch; other pins are ignored.
                        if (Convert.ToInt16(oPin.ConnectedCompID) == 531) // VCR Control Switch
                        {
                            // Every pin change sends a command. A closed pin (false) selects on,
                            // and an open pin selects auto.
                            if (oPin.State == false)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_vcr_on);
                            }
                            else
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_vcr_auto);
                            }
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown.
                OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #endregion


        #region Xplane Connection override for the Overhead module
        public override void SetModPowerXP(float value)
        {
            try
            {
                // Unlike the data handlers, errors here propagate to the caller.
                base.SetModPowerXP(value);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
            // Unsubscribe from all simulation variables related to the aircraft
            public override void UnSubscribeXP()
        {
            // Unsubscription is left entirely to the base module.
            base.UnSubscribeXP();
        }
        #endregion


        #region Manage PMDG data ONLY
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The base handler runs first, then every field is logged as unmanaged, because this
            // module maps no PMDG variable.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
        }
        #endregion


        #region Manage hardware inputs FS2020 PMDG
        /// <summary>
        /// Manage hardware input from the SimCards for this module to PMDG 
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            // The base handler runs for every pin before the VCR check.
            base.ManageSimCardDigInputFS2020(oPin);

            if ((int)oPin.ConnectedCompID == 531)   // VCR Control Switch
            {
                if (oPin.State == false)
                {
                    iVal = 1;
                }
                else
                {
                    iVal = 0;
                }
            }

            if (iEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
            }
        }
        #endregion
    }
}
