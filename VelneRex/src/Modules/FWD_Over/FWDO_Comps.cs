using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.Modules.MCP;
using System;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class FWDO_Comps : SimMod_IDC
    {
        /// <summary>
        /// Last instrument-panel dim state from the PMDG aircraft. It starts at 0, so the PMDG path
        /// keeps the backlights off until a dim state has been received, even with the battery bus
        /// powered.
        /// </summary>
        byte miPanelBrightness = 0;

        /// <summary>
        /// Requires mod-level support for IFly
        /// </summary>
        override public bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// Checks whether the IFly backlighting should be turned on
        /// </summary>
        /// <param name="snapshot">Current IFly state</param>
        /// <returns>True if backlighting is on, false if it's off</returns>
        public static bool IsIFlyBacklightOn(IFlyData? snapshot)
        {
            return MCP.MCP_IDC.AreIFlyDisplaysPowered(snapshot);
        }

        override public void ReceiveIFlyData(IFlyData? snapshot)
        {
            bool backlightOn = IsIFlyBacklightOn(snapshot);
            // With iFly, the backlights follow display power alone. There is no dimmer check,
            // unlike the PMDG path.
            SendDigOutIndependentPower(CompDen.CDU_TouchscreenBacklight, CompType.DigOUT_Rele, backlightOn);
            SendDigOutIndependentPower(CompDen.CDUR_TouchscreenBacklight, CompType.DigOUT_Rele, backlightOn);
        }

        /// <summary>
        /// Constructor. Performs all the tasks in the constructor from the base class: creating the device
        /// specific behavior properties and setting-up the connection to the module should there be one. 
        /// </summary>
        /// <param name="oCylaRix">Reference to the Gartevo FlightSim Modules Manager</param>        
        /// <param name="iSimMod">This Gartevo-controlled module</param>
        /// <param name="oIdcMod">Values of this Gartevo module's IDs/Denominations as defined in the Gartevo config file</param>
        /// <param name="sRef">Reference name (primary key) as set in the Gartevo FlightSimulators configuration file</param>
        /// <param name="oFatherEthMod">Reference to the father Ethernet module</param>
        /// <param name="oXPConnector">Reference to this module's XPlane Connector, if any</param>
        public FWDO_Comps(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Some FWD Overhead Components";     // WARNING: Lexicographically apropiate Denomination is a must (within the constructor but AFTER the base constructor is invoked)
            Type = SimModType.Clock_Comps;
        }

        /// <summary>
        /// Adds all lights and displays of this module
        /// </summary>
        override public void AddComps()
        {
            AddComp(CompDen.CDU_TouchscreenBacklight, CompType.DigOUT_Rele, ReleType.RoundRele);
            AddComp(CompDen.CDUR_TouchscreenBacklight, CompType.DigOUT_Rele, ReleType.RoundRele);
        }

        override public void SubscribeXP()
        {
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            base.ReceiveDataFromXplaneServer(dataref, value);
        }



        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        int ID = (int)oPin.ConnectedCompID;
                    }
                }
            }
            catch (Exception x)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {x.Message} / {x.TargetSite}", false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);

                // Under X-Plane, the relays get the raw module power value directly, without the
                // brightness condition used for PMDG.
                SendDigOut(CompDen.CDU_TouchscreenBacklight, CompType.DigOUT_Rele, value);
                SendDigOut(CompDen.CDUR_TouchscreenBacklight, CompType.DigOUT_Rele, value);
            }
            catch (Exception)
            {

                // Unlike the other handlers here, exceptions from the X-Plane power path propagate
                // to the caller instead of being logged.
                throw;
            }

        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

            switch (iField)
            {
                case PMDG_NG3_SimVar.PMDG_NG3_Var_Data_OH_InstPnlDimState:
                {
                    // Text that does not parse as a byte (empty, negative, above 255, non-numeric)
                    // keeps the previous brightness. The relays are still refreshed below.
                    if (byte.TryParse(sVal, out byte bPanelBrightness))
                        miPanelBrightness = bPanelBrightness;

                    // Runs on every dim-state message, so moving the knob to or from zero switches
                    // the relays at once.
                    UpdatePanelBacklighting(iField, 0, AllPmdgData);
                }
                break;
            }
        }

        /// <summary>
        /// Manages inputs from the simulator which have impact on the output hardware/avionics connected to this module
        /// </summary>
        /// <param name="oPin">Which component on which pin received an input</param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents miNewEvt = 0;
            uint iNewVal = 0;

                    // PMDG EVENTS THIS MODULE CAN SEND, TOWARDS ITS FATHER COCKPIT ETHERNET MODULE (WHICH ITSELF FOWARDS THEM TO THE FS-CONNECTED AVIONICS COMPONENT, IF ANY)
                    base.ManageSimCardDigInputFS2020(oPin);

                    int ID = (int)oPin.ConnectedCompID;

            if (miNewEvt != 0)
                OnPmdgEvt(this, new PmdgEvtArgs(miNewEvt, iNewVal));
        }

        /// <summary>
        /// Updates the touchscreen backlighting state based on the instrument panel brightness knob status
        /// and the battery bus power
        /// </summary>
        /// <param name="currentField">Field of the current event</param>
        private void UpdatePanelBacklighting(PMDG_NG3_SimVar currentField, float currentValue, List<PmdgData> snapshot)
        {
            bool isPanelPowered = IsPmdgBusPowered(currentField, currentValue, snapshot, PMDG_NG3_SimVar.PMDG_NG3_Data_L_ELEC_BatBusIsPowered);
            
            // Both conditions are needed: a dim state of 0 turns the backlights off even with the
            // battery bus powered, and no bus power turns them off at any brightness.
            bool backlightOn = miPanelBrightness > 0 && isPanelPowered;

            // Both touchscreens always receive the same state.
            SendDigOutIndependentPower(CompDen.CDU_TouchscreenBacklight, CompType.DigOUT_Rele, backlightOn);
            SendDigOutIndependentPower(CompDen.CDUR_TouchscreenBacklight, CompType.DigOUT_Rele, backlightOn);
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                // The list is stored for every power field, not just the one handled below.
                AllPmdgDataList = oListVars2;

                switch (miField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_Data_L_ELEC_BatBusIsPowered:
                    {
                        // Only the battery-bus field refreshes the backlights. Other power fields
                        // change nothing here.
                        UpdatePanelBacklighting(miField, value, oListVars2);
                    }
                    break;
                }
            }
            catch (Exception x)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: SetModPowerSC: {x.Message} / {x.TargetSite}", false));
            }
        }
    }
}
