using SimDefinitions.Events;
using SimDefinitions;
using System;
using System.Collections.Generic;
using SimCards;
using VelneRex.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{

    /// <summary>
    /// <para>The IDC module handles the inputs/outputs of the IDC PCB. This module has been testet with an IDC-I v1.12 board.</para>
    /// </summary>
    public class DOOR_IDC: SimMod_IDC
    {
        /// <summary>
        /// Wires this panel to the manager, the aircraft profile, its IDC configuration and the
        /// parent Ethernet module. The X-Plane connector is optional and may be null when another
        /// simulator is used.
        /// </summary>
        public DOOR_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Exterior Door Annunciator Lights Panel";
            Type = SimModType.IOC_DOORS;
            // ClearSyncro is called here in the constructor, after Denomination and Type are set.
            // The hydraulic panel's constructor does not call it.
            ClearSyncro();
        }
        #region Abstract implementation

        /// <summary>
        /// Adding of components to the component dictionary. These components are added by serial interface and are field indipendent.
        /// </summary>
        public override void AddComps()
        {
            // Every lamp registered here needs a matching case in both receive methods below. A
            // component with no case is registered but never lit.
            AddComp(CompDen.DOORS_EQUIPMENT, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_AFT_ENTRY, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_LEFT_AFT_OVERWING, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_LEFT_FWD_OVERWING, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_FWD_SERVICE, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_AFT_SERVICE, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_RIGHT_AFT_OVERWING, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_RIGHT_FWD_OVERWING, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_FWD_ENTRY, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_AFT_CARGO, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_FWD_CARGO, CompType.Led, LedType.L2);
            AddComp(CompDen.DOORS_AIRSTAIR, CompType.Led, LedType.L2);
        }

        /// <summary>
        /// Subscribes a dataref. Once subscribed, the dataref will be monitored and action will be performed if the state of the dataref changes
        /// </summary>
        public override void SubscribeXP()
        {
            // Each dataref subscribed here must also have a case in the float handler. Otherwise
            // its updates reach only the base class.
            SubscribeXP(ZiboDataRefs.B738_annunciator_equip_door, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_entry, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_aft_entry, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_left_aft_overwing, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_left_fwd_overwing, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_right_aft_overwing, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_right_fwd_overwing, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_aft_service, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_service, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_aft_cargo, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_cargo, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_airstair, 25);
            
            
            // Base subscriptions are added after this panel's own, so overriding this method does
            // not drop them.
            base.SubscribeXP();
        }

        /// <summary>
        /// Receive data from XPlan server that are related to
        /// the state of the X-Plane target variable subscribed and
        /// changed its values (string)
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // Nothing to do, Idc panel does not get string variables from x-plane
        }

        /// <summary>
        /// Receive data from XPlan server that are related to
        /// the state of the X-Plane target variable subscribed and
        /// changed its values (float)
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // While the module is disabled nothing is sent to the lamps, and the base handler is
            // skipped too.
            if (Enabled)
            {
                switch (dataref)
                {
                    case ZiboDataRefs.B738_annunciator_equip_door:
                        // The float from X-Plane is passed straight to the lamp output with no
                        // rounding or threshold applied here.
                        SendDigOut(CompDen.DOORS_EQUIPMENT, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_aft_entry:
                        SendDigOut(CompDen.DOORS_AFT_ENTRY, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_left_aft_overwing:
                        SendDigOut(CompDen.DOORS_LEFT_AFT_OVERWING, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_left_fwd_overwing:
                        SendDigOut(CompDen.DOORS_LEFT_FWD_OVERWING, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_fwd_service:
                        SendDigOut(CompDen.DOORS_FWD_SERVICE, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_aft_service:
                        SendDigOut(CompDen.DOORS_AFT_SERVICE, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_right_aft_overwing:
                        SendDigOut(CompDen.DOORS_RIGHT_AFT_OVERWING, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_right_fwd_overwing:
                        SendDigOut(CompDen.DOORS_RIGHT_FWD_OVERWING, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_fwd_entry:
                        SendDigOut(CompDen.DOORS_FWD_ENTRY, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_aft_cargo:
                        SendDigOut(CompDen.DOORS_AFT_CARGO, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_fwd_cargo:
                        SendDigOut(CompDen.DOORS_FWD_CARGO, CompType.InputPin, value); // Feedback
                        break;
                    case ZiboDataRefs.B738_annunciator_airstair:
                        SendDigOut(CompDen.DOORS_AIRSTAIR, CompType.InputPin, value); // Feedback
                        break;

                    // Datarefs this panel does not own fall through silently and are still passed
                    // to the base handler below.
                    default:
                        break;
                }

                // The base handler runs for every dataref while enabled, including those already
                // handled above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }

        }

        /// <summary>
        /// This methods get the given command related input from the IDC panel and forwards this
        /// command to X-Plane according with the X-Plane SDK
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Commands are sent only when a connector exists, the module is enabled, and the
                // connector reports a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // No hardware inputs are mapped on this panel, so every pin falls to the
                        // default and nothing is sent to X-Plane.
                        switch (oPin.ConnectedCompID)
                        {
                           
                            default:
                                // Not manages at this time
                                break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Exceptions are logged and not rethrown, so a failing pin does not stop later
                // inputs from being handled.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {Ex.Message} / {Ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Set the global power of the module, overriding the inherited method
        /// </summary>
        /// <param name="value"></param>
        public override void SetModPowerXP(float value)
        {
            try
            {
                // The base call runs first so that Power already reflects the new value when it is
                // tested below.
                base.SetModPowerXP(value);
                

                if (Power)
                {
                    // Module / pannel power on
                }
                else
                {
                    // Module / pannel power off
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged and the original stack is kept.
                throw;
            }
        }

        /// <summary>
        /// Unsubscribe all subscribed XP variables
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }


        /// <summary>
        /// Receive data from FS2020 server that are related to
        /// the state of the FS2020 target variable subscribed and
        /// changed its values (Word)
        /// </summary>
        /// <param name="iField"></param>
        /// <param name="sVal"></param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {

            // Only "0" and "1" are recognised. Any other value, including null or empty, leaves
            // bVal false and turns the lamp off.
            bool bVal = false;

            if (sVal == "0")
            {
                bVal = false;
            }
            else if (sVal == "1")
            {
                bVal = true;
            }


            // The base runs before the lamp update. AllPmdgData is not forwarded to it.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // PMDG lamp names map onto the hardware lamps here: passenger entry drives FWD_ENTRY,
            // cabin entry drives AFT_ENTRY, and electronics cooling drives EQUIPMENT.
            switch (iField)
            {
                case PMDG_NG3_SimVar.var_LAMP_FWD_SERVICE_DOOR:
                    SendDigOut(CompDen.DOORS_FWD_SERVICE, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_AFT_SERVICE_DOOR:
                    SendDigOut(CompDen.DOORS_AFT_SERVICE, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_PASSENGER_ENTRY_DOOR:
                    SendDigOut(CompDen.DOORS_FWD_ENTRY, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_LEFT_OVERWING_EXIT:
                    SendDigOut(CompDen.DOORS_LEFT_FWD_OVERWING, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_LEFT_AFT_OVERWING_EXIT:
                    SendDigOut(CompDen.DOORS_LEFT_AFT_OVERWING, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_RIGHT_AFT_OVERWING_EXIT:
                    SendDigOut(CompDen.DOORS_RIGHT_AFT_OVERWING, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_RIGHT_OVERWING_EXIT:
                    SendDigOut(CompDen.DOORS_RIGHT_FWD_OVERWING, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_AIRSTAIR_DOOR:
                    SendDigOut(CompDen.DOORS_AIRSTAIR, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_ELECTRONICS_COOLING_DOOR:
                    SendDigOut(CompDen.DOORS_EQUIPMENT, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_CABIN_ENTRY_DOOR:
                    SendDigOut(CompDen.DOORS_AFT_ENTRY, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_FWD_CARGO_DOOR:
                    SendDigOut(CompDen.DOORS_FWD_CARGO, CompType.InputPin, bVal);
                    break;
                case PMDG_NG3_SimVar.var_LAMP_AFT_CARGO_DOOR:
                    SendDigOut(CompDen.DOORS_AFT_CARGO, CompType.InputPin, bVal);
                    break;
                default:
                    // Every unmatched field is logged each time it arrives, so frequent updates
                    // can fill the log.
                    OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type.ToString()} / Variable: {iField.ToString()} not managed"));
                    break;
            }
        }



        /// <summary>
        /// This methods get the id connected to in the given pin and actives (sets) the related action
        /// using the PMDG Sdk
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // This panel has no inputs of its own to send to the simulator. Handling is left
            // entirely to the base.
            base.ManageSimCardDigInputFS2020(oPin);
        }


        #endregion
    }
}
