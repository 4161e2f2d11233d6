/*
 * Drives two 12 V relays from the sim and sends nothing back for any pin. Under X-Plane both
 * relays follow the power value passed to SetModPowerXP. Under FS2020 they follow one PMDG simvar
 * delivered through SetModPowerSC, which also becomes the module's Power. The other data and pin
 * handlers pass straight to the base class.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.FWD_Over { //DN_18
    public class FWDO_Comps : SimMod_IDC {
        public FWDO_Comps(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector) {
            Denomination = "Some FWD Overhead Components";
            Type = SimModType.DH18_FWDO_COMPS;
            //
            return;
            }
        /// <summary>
        /// Registers both relays as RELAY12V outputs; the same CompDen identifiers address them in
        /// the SendDigOut calls below.
        /// </summary>
        public override void AddComps() {
            AddComp(CompDen.DN18_emkshtPnlAccessHndle, CompType.Relay, ReleType.RELAY12V);
            AddComp(CompDen.DN18_emkshtPnlAccessEnabled, CompType.Relay, ReleType.RELAY12V);
            //
            return;
            }
        /// <summary>
        /// Adds no datarefs of its own, so the module receives only what the base class subscribes
        /// to.
        /// </summary>
        public override void SubscribeXP() {
            //
            base.SubscribeXP();
            //
            return;
            //
            }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value) {
            //
            base.ReceiveDataFromXplaneServer(dataref, value);
            //
            return;
            }
        /// <summary>
        /// No component has a case here, so any pin falls to the empty default and nothing is sent
        /// to X-Plane. An exception raised in the connector checks is logged rather than thrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin) {
            //
            try {
                //
                if (moXPConnector != null) {
                    //
                    if (moXPConnector?.LocalEP() != null) {
                        //
                        switch (oPin.ConnectedCompID) {
                            //
                            default:
                                //
                                break;
                            //
                            }
                        //
                        }
                    //
                    }
                //
                return;
                //
                }
            catch (Exception ex) {
                //
                OnLogMessage(
                    this,
                    new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", 
                    Type, 
                    ex.Message, 
                    ex.TargetSite)) 
                    );
                //
                }
            //
            return;
            //
            }
        /// <summary>
        /// Lets the base class apply the power value first, then writes the same value to both
        /// relays so they switch with module power. Exceptions are rethrown to the caller
        /// unchanged.
        /// </summary>
        public override void SetModPowerXP(float value) {
            //
            try {
                //
                base.SetModPowerXP(value);
                //
                SendDigOut(
                    CompDen.DN18_emkshtPnlAccessHndle,
                    CompType.Relay,
                    value 
                    );                    
                //
                SendDigOut(
                    CompDen.DN18_emkshtPnlAccessEnabled,
                    CompType.Relay,
                    value 
                    );                    
                //
                return;
                //
                }
            catch (Exception) {
                //
                throw;
                //
                }
            //
            }
        /// <summary>
        /// Only delegates. AllPmdgData is not forwarded to the base call.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null) {
            //
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            //
            return;
            //
            }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin) {
            //
            base.ManageSimCardDigInputFS2020(oPin);
            //
            return;
            //
            }
        /// <summary>
        /// Only the DN_EmrkhtSlideCvrCtr simvar is acted on: its value becomes Power and is written
        /// to both relays. Every other field is ignored here and does not reach the base class.
        /// Exceptions are rethrown.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null) {
            //
            try {
                //
                switch ((int)miField) {
                    //
                    case (int)PMDG_NG3_SimVar.DN_EmrkhtSlideCvrCtr:
                        //
                        Power = value;
                        //
                        SendDigOut(
                            CompDen.DN18_emkshtPnlAccessHndle,
                            CompType.Relay,
                            value
                            );
                        //
                        SendDigOut(
                            CompDen.DN18_emkshtPnlAccessEnabled,
                            CompType.Relay,
                            value
                            );
                        //
                        break;
                    //
                    default:
                        //
                        break;
                    //
                    }
                //
                return;
                //
                }
            catch (Exception) {
                //
                throw;
                //
                }
            //
            }
        }
    }
