/*
 * Connects a temperature control panel's hardware (a trim air switch, a six-position source
 * selector, three potentiometers and three lights) to either X-Plane or the FS2020 PMDG aircraft.
 * On the X-Plane side, float dataref values flow into ReceiveDataFromXplaneServer, which drives
 * the lights and brings the switch and selector into line with the sim. Pin changes go back out as
 * commands from ManageSimCardDigInputXP. On the FS2020 side, simvar strings drive the lights and
 * resync the controls, and pin changes become PMDG events. The selector's last known position is a
 * field shared by the X-Plane receive and send paths.
 */
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using System;
using System.Collections.Generic;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.FWD_Over { //DN18
    public class D9_IDC : SimMod_IDC {
        /// <summary>
        /// The selector's remembered position starts at 0 and keeps that value until X-Plane
        /// reports a value through the temp source dataref.
        /// </summary>
        public D9_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector) {
            Denomination = "Temp Control Panel";
            Type = SimModType.DH18_D9_IDC;
            //
            airTemp_RotPrevPos = 0;
            //
            return;
            }
        /// <summary>
        /// Registers the panel's eight components with their hardware types. These CompDen
        /// identifiers are the ones the handlers below compare with oPin.ConnectedCompID and pass
        /// to SendDigOut.
        /// </summary>
        public override void AddComps() {
            AddComp(CompDen.DN18_airTrimSw, CompType.Switch, SwitchType.LATCH_2_STABLE_POSITIONS_SPDT);
            AddComp(CompDen.DN18_airTempSelRotSw, CompType.Rotary, RotaryType.ROTARY_6POS);
            AddComp(CompDen.DN18_contairTempRot, CompType.Pot, PotType.PotXPLANE_DAC);
            AddComp(CompDen.DN18_fwdairTempRot, CompType.Pot, PotType.PotXPLANE_DAC);
            AddComp(CompDen.DN18_aftairTempRot, CompType.Pot, PotType.PotXPLANE_DAC);
            AddComp(CompDen.DN18_trimAirToRmvOvrhdLight, CompType.Led, LedType.LED_HS_LOGIC);
            AddComp(CompDen.DN18_trimAirToFwdOvrhdLight, CompType.Led, LedType.LED_HS_LOGIC);
            AddComp(CompDen.DN18_trimAirEquipCoolingLight, CompType.Led, LedType.LED_HS_LOGIC);
            }
        /// <summary>
        /// Subscribes to the three cabin temperature rheostats, the trim air switch position and
        /// the temperature source selector, each with the same argument of 25. The base class then
        /// adds its own subscriptions.
        /// </summary>
        public override void SubscribeXP() {
            SubscribeXP(ZiboDataRefs.B738_air_cont_cab_temp_rheostat, 25);
            SubscribeXP(ZiboDataRefs.B738_air_fwd_cab_temp_rheostat, 25);
            SubscribeXP(ZiboDataRefs.B738_air_aft_cab_temp_rheostat, 25);
            SubscribeXP(ZiboDataRefs.B738_air_trim_air_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_air_temp_source, 25);
            //
            base.SubscribeXP();
            //
            return;
            }
        /// <summary>
        /// String-valued datarefs are ignored by this panel; only the float overload below acts on
        /// incoming data.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value) {
            //
            return;
            }
        /// <summary>
        /// Acts only while the module is Enabled; when it is disabled, the value is dropped without
        /// reaching the base handler either. Any exception is logged with the module type and
        /// swallowed, so a failing update does not propagate to the caller.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value) {
            try {
                //
                if (Enabled) {
                    // DC power is copied straight to all three lights. The trim air position (0
                    // down, 1 up) and the source selector value are handed to the sync helpers
                    // together with the X-Plane commands that operate those controls. The selector
                    // value is stored in airTemp_RotPrevPos first, so the hardware send path works
                    // from the sim's last reported position. Every dataref, matched or not, then
                    // also goes to the base handler.
                    switch (dataref) {
                        //
                        case ZiboDataRefs.B738_dc_power:
                            //
                            SendDigOut(
                                CompDen.DN18_trimAirToRmvOvrhdLight, 
                                CompType.Out, 
                                value
                                );
                            //
                            SendDigOut(
                                CompDen.DN18_trimAirToFwdOvrhdLight, 
                                CompType.Out, 
                                value
                                );
                            //
                            SendDigOut(
                                CompDen.DN18_trimAirEquipCoolingLight, 
                                CompType.Out, 
                                value
                                );
                            //
                            break;
                        //
                        case ZiboDataRefs.B738_air_trim_air_pos: //1LS SPDT
                            //
                            SyncroHW_Switch2P_WithXplane(                        // value I: 0 = Down, 1 = Up
                                CompDen.DN18_airTrimSw, 
                                value, 
                                ZiboCommands.B738_toggle_switch_trim_air
                                );
                            //
                            break;
                        //
                        case ZiboDataRefs.B738_toggle_switch_air_temp_source: //1RS
                            //
                            airTemp_RotPrevPos = value;
                            //
                            SyncroHW_Rotary_WithXplane(
                                CompDen.DN18_airTempSelRotSw, 
                                value, 
                                ZiboCommands.B738_toggle_switch_air_temp_source_right, 
                                ZiboCommands.B738_toggle_switch_air_temp_source_left
                                );
                            //
                            break;
                        //
                        }
                    //
                    base.ReceiveDataFromXplaneServer(
                        dataref, 
                        value
                        );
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
                    new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)) 
                    );
                //
                }
            //
            return;
            //
            }
        /// <summary>
        /// Turns a hardware pin change into X-Plane commands, but only when a connector exists, the
        /// module is Enabled and the connector reports a local endpoint. The trim air switch sends
        /// the same toggle command for either pin state, so hardware and sim agree only if their
        /// positions already matched. The selector goes through SendXP_RotPos3 with
        /// airTemp_RotPrevPos passed by reference, which lets that call read and update the shared
        /// position. Pins of other components are ignored, and exceptions are logged, not thrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin) {
            //
            try {
                //
                if (moXPConnector != null) {
                    //
                    if (Enabled) {
                        //
                        if (moXPConnector?.LocalEP() != null) {
                            //
                            switch (oPin.ConnectedCompID) {
                                //
                                case CompDen.DN18_airTrimSw:
                                    //
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_trim_air);
                                    //
                                    break;
                                //
                                case CompDen.DN18_airTempSelRotSw:
                                    //
                                    SendXP_RotPos3(
                                        oPin,
                                        ref airTemp_RotPrevPos,
                                        ZiboCommands.B738_toggle_switch_air_temp_source_right,
                                        ZiboCommands.B738_toggle_switch_air_temp_source_left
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
        /// Delegates power handling to the base class. The catch rethrows unchanged, so exceptions
        /// reach the caller just as they would without the try.
        /// </summary>
        public override void SetModPowerXP(float value) {
            try {
                //
                base.SetModPowerXP(value);
                //
                return;
                //
                }
            catch (Exception) {
                //
                throw;
                //
                }
            }
        /// <summary>
        /// Removing subscriptions is left entirely to the base class.
        /// </summary>
        public override void UnSubscribeXP() {
            //
            base.UnSubscribeXP();
            //
            return;
            //
            }
        /// <summary>
        /// The string is first read as a flag: "1" gives true, while "0" and any other text give
        /// false, so "2" would turn a fault light off. The base class sees every field before the
        /// switch runs. The trim air field goes to SyncroSC_ToggleSW_2P with its PMDG event and
        /// without sVal, while the source selector is resynced from sVal. The three override fault
        /// fields set their lights from the flag, and any other field is logged as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null) {
            //
            bool sVal_dec = false;
            //
            switch (sVal) {
                //
                case "0":
                    //
                    sVal_dec = false;
                    //
                    break;
                //
                case "1":
                    //
                    sVal_dec = true;
                    //
                    break;
                //
                default:
                    //
                    break;
                //
                }
            //
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            //
            switch (iField) {
                //
                case PMDG_NG3_SimVar.DN_AirTemp_CabTrmOut:
                    //
                    SyncroSC_ToggleSW_2P(
                        CompDen.DN18_airTrimSw, 
                        PMDGEvents.EVT_OH_AIR_TEMP_CONTROL_TRIM_AIR, 
                        false
                        );
                    //
                    break;
                //
                case PMDG_NG3_SimVar.DN_AirTemp_Source:
                    //
                    SyncroSC_RotPos(
                        CompDen.DN18_airTempSelRotSw, 
                        sVal,
                        PMDGEvents.EVT_OH_AIR_TEMP_SOURCE_SELECT, 
                        false
                        ); 
                    //
                    break;
                //
                case PMDG_NG3_SimVar.DN_AirTemp_MainDeckLeft_Ovrd_Fault:
                    //
                    SendDigOut(
                        CompDen.DN18_trimAirToRmvOvrhdLight, 
                        CompType.Out, 
                        sVal_dec
                        );
                    //
                    break;
                //
                case PMDG_NG3_SimVar.DN_AirTemp_MainDeckRight_Ovrd_Fault:
                    //
                    SendDigOut(
                        CompDen.DN18_trimAirToFwdOvrhdLight, 
                        CompType.Out, 
                        sVal_dec
                        );
                    //
                    break;
                //
                case PMDG_NG3_SimVar.DN_AirTemp_EquipCool_Ovrd_Fault:
                    //
                    SendDigOut(
                        CompDen.DN18_trimAirEquipCoolingLight, 
                        CompType.Out, 
                        sVal_dec
                        );
                    //
                    break;
                //
                default:
                    //
                    OnLogMessage(
                        this,
                        new FsLogEventArgs(
                            "Received Data in " +
                            Type.ToString() +
                            " / Variable: " +
                            iField.ToString() +
                            " not managed"
                            ) 
                        );
                    //
                    break;
                //
                }
            //
            return;
            //
            }
        /// <summary>
        /// Turns a pin change into a PMDG event after the base class has seen the pin. The trim air
        /// switch sends its event in both states: pin low (down) requests trim air on with
        /// parameter 1, and pin high (up) requests off with parameter 0.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin) {
            // Zero stands for no event chosen; only a case that assigns an event makes the check
            // at the end raise OnPmdgEvt.
            PMDGEvents mEvent = 0;
            uint iEventParam = 0;
            //
            base.ManageSimCardDigInputFS2020(oPin);
            //
            switch (oPin.ConnectedCompID) {
                //
                case CompDen.DN18_airTrimSw:
                    //
                    mEvent = PMDGEvents.EVT_OH_AIR_TEMP_CONTROL_TRIM_AIR;
                    //
                    if (!oPin.State) //Down, TRIM AIR ON
                        iEventParam = (uint)1;
                    //
                    else //Up, TRIM AIR OFF
                        iEventParam = (uint)0;
                    //
                    break;
                //
                case CompDen.DN18_airTempSelRotSw:
                    //
                    if (!oPin.State) {
                        // A selector pin going high sends nothing; only a pin going low reports
                        // the position.
                        mEvent = PMDGEvents.EVT_OH_AIR_TEMP_SOURCE_SELECT;
                        // The position parameter is the pin number minus 17: pin 17 gives 0 and
                        // pin 20 gives 3.
                        iEventParam = (uint)(oPin.IOPinNo - 17);
                        }
                    //
                    break;
                //
                default:
                    //
                    break;
                //
                }
            //
            if (mEvent > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(mEvent, iEventParam));
            //
            return;
            //
            }
        #region Private Fields
        /// <summary>
        /// Last selector position reported by X-Plane. It is written by the temp source dataref
        /// case and passed by reference to SendXP_RotPos3 on hardware moves.
        /// </summary>
        private float airTemp_RotPrevPos;
        #endregion Private Fields
        }
    }
