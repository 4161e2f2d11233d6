/*
 * Drives a cabin pressurization panel module against two simulator back ends: an X-Plane
 * connection using datarefs and commands, and an FS2020 link carrying PMDG variables and events.
 * AddComps registers a switch, two encoders and a two-position rotary. Depending on the ethernet
 * module's application, it also registers either two cabin-altitude displays or ten single-digit
 * displays. Incoming simulator values update the hardware displays and resynchronize the switch
 * and rotary, while hardware pin changes become simulator commands or events. The valve rotary's
 * last position is kept in valve_RotPrevPos, which X-Plane updates write and the hardware-input
 * handler receives by reference, so both directions share one record of where the selector sits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRex.Events;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Cabin pressurization panel
    /// </summary>
    public class D7_IDC : SimMod_IDC
    {
        /// <summary>
        /// All wiring is done by the base constructor; this one only fixes the display name and
        /// module type. The X-Plane connector is optional and defaults to null, which
        /// ManageSimCardDigInputXP checks before sending anything.
        /// </summary>
        public D7_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPSismoConnector.XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Cabin Pressurization Panel";
            Type = SimModType.D7_IDC;
        }

        /// <summary>
        /// Last known position of the outflow valve selector, in the float units X-Plane reports
        /// for the valve control dataref. It is set on each such update and handed by reference to
        /// SendXP_RotPos3 when the hardware rotary moves.
        /// </summary>
        private float valve_RotPrevPos = 0;

        public override void AddComps()
        {
            EncoderType oEncType;
            // Versions whose string contains V1, V2 or V3 get encoders without speed sensing; any
            // other version string uses the speed variant.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3"))
            { oEncType = EncoderType.RES_NoSpeed; }
            else { oEncType = EncoderType.RES_Speed; }

            AddComp(CompDen.AutoAltitudeSw, CompType.SWITCH_DP, SwitchType.SW_2P_NoMech);
            AddComp(CompDen.CabinAlt, CompType.ENCODER, oEncType);
            AddComp(CompDen.CabinAltV, CompType.ENCODER, oEncType);
            AddComp(CompDen.ValveSel, CompType.ROTARY, RotaryType.ROT_2P);

            // The T2 application drives each altitude as one multi-digit display registered under
            // the encoder's own ID. Every other application gets five single-digit displays per
            // altitude, DR for the landing value and CA for the flight value, matching the
            // digit-by-digit FS2020 feed below.
            if (FatherEthernetModule.SismoApplication == SismoApp.FWD_OverT2)
            {
                AddComp(CompDen.CabinAlt, CompType.DIG_DISPLAY_7SEG, Display7SegType.Cabin_Alt);
                AddComp(CompDen.CabinAltV, CompType.DIG_DISPLAY_7SEG, Display7SegType.Cabin_Alt);
            }
            else
            {
                AddComp(CompDen.DR1, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.DR2, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.DR3, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.DR4, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.DR5, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);

                AddComp(CompDen.CA1, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.CA2, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.CA3, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.CA4, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
                AddComp(CompDen.CA5, CompType.DIG_DISPLAY_7SEG, Display7SegType.D);
            }
        }


        /// <summary>
        /// All four datarefs are subscribed with the same argument 25 before the base adds its own
        /// subscriptions. The manual air valve dataref is subscribed here but has no case in the
        /// float handler, so it reaches only the base handler.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(XPSismoConnector.ZiboDataRefs.B738_toggle_switch_air_valve_manual, 25);
            SubscribeXP(XPSismoConnector.ZiboDataRefs.B738_toggle_switch_air_valve_ctrl, 25);
            SubscribeXP(XPSismoConnector.DataRefs.sim_cockpit2_pressurization_actuators_max_allowable_altitude_ft, 25);
            SubscribeXP(XPSismoConnector.ZiboDataRefs.B738_pressurization_knobs_landing_alt, 25);
            base.SubscribeXP();
        }


        /// <summary>
        /// String-valued datarefs are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value) { }


        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Nothing is processed while the module is disabled, not even the base handler.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // Landing altitude goes to the CabinAlt display and the maximum allowable
                        // altitude to CabinAltV, both with the same formatting arguments.
                        case XPSismoConnector.ZiboDataRefs.B738_pressurization_knobs_landing_alt:
                            SetModDisplays(CompDen.CabinAlt, value, " ", 1, 0, false); break;

                        case XPSismoConnector.DataRefs.sim_cockpit2_pressurization_actuators_max_allowable_altitude_ft:
                            SetModDisplays(CompDen.CabinAltV, value, " ", 1, 0, false); break;

                        case XPSismoConnector.ZiboDataRefs.B738_toggle_switch_air_valve_ctrl:
                            // The position is stored before synchronizing so that the next
                            // hardware change on ValveSel is compared with the simulator's current
                            // value.
                            valve_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.ValveSel, value,
                                    XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_ctrl_right,
                                    XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_ctrl_left, true);
                            break;
                    }
                    // Runs after the module-specific case for every dataref, whether it was
                    // handled above or not.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the module type and failing method and are not
                // rethrown, so a bad value does not stop later updates.
                OnLogMessage(this,
                    new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}"));
            }
        }


        //==============================================
        // IO PINS Configuration Manager
        // Xplane: Digital Output pins management: Hardware-> XPlane
        //===============================================
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Commands are sent only when a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.AutoAltitudeSw:
                                switch (oPin.ConnectedPinDen)
                                {
                                    /// Swith on（Auto）
                                    case CompPinDen.SW_01: //Pin30
                                        // A false pin state begins the Auto command and a true
                                        // state ends it, so the command stays active for as long
                                        // as the pin reads false.
                                        if (oPin.State) { moXPConnector?.EndCommand(XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_auto); }
                                        else { moXPConnector?.BeginCommand(XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_auto); }
                                        break;
                                    /// Switch off（Manual）
                                    case CompPinDen.SW_02: //Pin29
                                        // The Manual position follows the same begin-on-false,
                                        // end-on-true pattern on its own pin.
                                        if (oPin.State)
                                        { moXPConnector?.EndCommand(XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_manual); }
                                        else { moXPConnector?.BeginCommand(XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_manual); }
                                        break;
                                }
                                break;

                            // Passes valve_RotPrevPos by reference along with the right and left
                            // commands, the same pair the X-Plane handler uses to resync the
                            // hardware rotary.
                            case CompDen.ValveSel: SendXP_RotPos3(oPin, ref valve_RotPrevPos,
                                            XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_ctrl_right,
                                            XPSismoConnector.ZiboCommands.B738_toggle_switch_air_valve_ctrl_left);
                                break;
                            // Each encoder maps to its own up/down command pair: CabinAlt to the
                            // landing altitude knob and CabinAltV to the flight altitude knob.
                            case CompDen.CabinAlt: SendXP_EncCommand(CompDen.CabinAlt, oPin,
                                XPSismoConnector.ZiboCommands.B738_knob_land_alt_press_up, XPSismoConnector.ZiboCommands.B738_knob_land_alt_press_dn); break;
                            case CompDen.CabinAltV: SendXP_EncCommand(CompDen.CabinAltV, oPin,
                                XPSismoConnector.ZiboCommands.B738_knob_flt_alt_press_up, XPSismoConnector.ZiboCommands.B738_knob_flt_alt_press_dn); break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this,
                    new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}"));
            }
        }


        ///<summary> Turn Modules on/Off </summary>      
        public override void SetModPowerXP(float value)
        {
            // Power handling is left to the base; any exception is rethrown unchanged to the
            // caller.
            try
            {
                /// Call xmod   
                base.SetModPowerXP(value);
                bool _power = Power;
            }
            catch (Exception) { throw; }
        }


        ///<summary> UnSubscribeXP DataRefs </summary>
        public override void UnSubscribeXP()
        { base.UnSubscribeXP(); }



        //==============================================
        //      FS2020 MANAGEMENT

        ///<summary> Process PMDG events from server </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The base runs first and always receives null for AllPmdgData, whatever the caller
            // passed.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            switch (iField)
            {
                case PMDG_NG3_SimVar.AIR_PressurizationModeSelector:
                    // Keeps the hardware auto switch in step, using the same Auto event and value
                    // 1 as the hardware path in ManageSimCardDigInputFS2020.
                    SyncroSC_ToggleSW_3P(CompDen.AutoAltitudeSw, sVal, PMDGEvents.EVT_OH_PRESSURIZATION_AUTO, 1, false);
                    break;
                case PMDG_NG3_SimVar.AIR_OutflowValveSwitch:
                    SyncroSC_RotPos(CompDen.ValveSel, sVal, PMDGEvents.EVT_OH_PRESSURIZATION_MANUAL_VALVE, false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_FltAltWindow_0: //Altitude
                    // sVal is parsed as an integer and used as a character code, not as a digit
                    // value, so sVal "5" gives character code 5. A parse failure throws out of
                    // this method, as there is no try block here. Window index 0 goes to CA5 and
                    // index 4 to CA1, so the digit order is reversed.
                    SetModDisplays(CompDen.CA5, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_FltAltWindow_1: //Altitude
                    SetModDisplays(CompDen.CA4, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_FltAltWindow_2: //Altitude
                    SetModDisplays(CompDen.CA3, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_FltAltWindow_3: //Altitude
                    SetModDisplays(CompDen.CA2, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_FltAltWindow_4: //Altitude
                    SetModDisplays(CompDen.CA1, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;

                case PMDG_NG3_SimVar.AIR_LandAltWindow_0: //Altitude
                    // Landing windows use the same reversed mapping onto DR5 through DR1.
                    SetModDisplays(CompDen.DR5, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_LandAltWindow_1: //Altitude
                    SetModDisplays(CompDen.DR4, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_LandAltWindow_2: //Altitude
                    SetModDisplays(CompDen.DR3, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_LandAltWindow_3: //Altitude
                    SetModDisplays(CompDen.DR2, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                case PMDG_NG3_SimVar.AIR_LandAltWindow_4: //Altitude
                    SetModDisplays(CompDen.DR1, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    break;
                // Window 5 and the two display variables are listed only so they are ignored
                // quietly instead of reaching the default log message.
                case PMDG_NG3_SimVar.AIR_FltAltWindow_5: //Altitude
                    break;
                case PMDG_NG3_SimVar.AIR_LandAltWindow_5: //Altitude
                    break;
                case PMDG_NG3_SimVar.AIR_DisplayFltAlt: //Altitude
                    break;
                case PMDG_NG3_SimVar.AIR_DisplayLandAlt: //Altitude
                    break;

                default:
                    // Any other variable is logged as not managed and otherwise ignored.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString()
                                               + " / Variable: " + iField.ToString() + " not managed")); break;
            }
        }


        ///<summary> Process commands from Hardware to Server </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // evtID stays 0 for pins that raise no PMDG event here; the check at the end relies on
            // that.
            PMDGEvents evtID = 0;
            uint dValue = 0;

            // The base handles the pin first, before this module decides on its own event.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.AutoAltitudeSw:
                    evtID = PMDGEvents.EVT_OH_PRESSURIZATION_AUTO;
                    // The switch value comes from SetValSC_ToggleSW_3P with the same 1 used when
                    // syncing this switch from the simulator.
                    dValue = SetValSC_ToggleSW_3P(oPin, 1);
                    break;
                case CompDen.ValveSel:
                    // Only the false pin state selects a position. The value is the pin number
                    // minus 30, so pin 31 sends 1 and pin 32 sends 2.
                    if (!oPin.State)
                    { evtID = PMDGEvents.EVT_OH_PRESSURIZATION_MANUAL_VALVE; dValue = oPin.IOPinNo - 30; }
                    break;
                // Encoders send their event inside SendSC_EncoderEvt and leave evtID at 0, so the
                // final raise is skipped for them.
                case CompDen.CabinAlt: SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_CABIN_ALTITUDE, bTrueIfPulse: true); break;
                case CompDen.CabinAltV: SendSC_EncoderEvt(oPin, PMDGEvents.EVT_OH_CABIN_ALTITUDE_AUTO, bTrueIfPulse: true); break;
            }
            // Raises a single event, and only for the auto switch or a valve position set above.
            if ((int)evtID > 0) { OnPmdgEvt(this, new PmdgEvtArgs(evtID, dValue)); }
        }



    }
}
