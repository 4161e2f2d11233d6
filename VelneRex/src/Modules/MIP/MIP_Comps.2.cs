/*
 * Maps a cockpit panel module between sim-card hardware and two simulator feeds: X-Plane datarefs
 * and commands, and PMDG values delivered by the FS2020 server. AddComps registers one
 * two-position switch, eight annunciator lamps and eight relays. Incoming X-Plane datarefs or PMDG
 * values are turned into LED outputs, and panel power is copied onto all eight relays. The
 * parking-brake switch pins send X-Plane test-switch commands. Each override hands the same data
 * to the base class as well, so base behaviour still runs alongside this mapping.
 */
namespace VelneRex.Modules.MIP
{
    using SimCards;
    using SimDefinitions;
    using SimDefinitions.Events;
    using VelneRex.Events;
    using System;
    using System.Collections.Generic;
    using XPGartevoConnector;



    public class MIP_Comps : SimMod_IDC
    {

        /// <summary>
        /// Passes every argument to the base unchanged, then sets the display name and module type.
        /// The X-Plane connector is optional and defaults to null, so the X-Plane handlers below
        /// must cope without one.
        /// </summary>
        public MIP_Comps(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Some MIP Components";
            Type = SimModType.IDC_A320_MIP_COMPS;
        }

        /// <summary>
        /// Registers the hardware this module drives; the CompDen keys used here are the ones later
        /// SendDigOut calls and pin checks refer to.
        /// </summary>
        public override void AddComps()
        {
            this.AddComp(CompDen.BRK_PARK_SW, CompType.SWITCH_, SwitchType.switch_2_position);

            // Eight annunciator lamps, each with a fixed red or green LED type.
            this.AddComp(CompDen.SPEEDBRK_NOT_ARM, CompType.ANNUNCIATOR, LedType.RED);
            this.AddComp(CompDen.SPEEDBRK_ARMED, CompType.ANNUNCIATOR, LedType.RED);
            this.AddComp(CompDen.STAB_OUT_TRIM, CompType.ANNUNCIATOR, LedType.RED);
            this.AddComp(CompDen.BELOW_G_S, CompType.ANNUNCIATOR, LedType.RED);
            this.AddComp(CompDen.TRAILING_EDGE_FLAPS, CompType.ANNUNCIATOR, LedType.RED);
            this.AddComp(CompDen.LEADING_EDGE_FLAPS, CompType.ANNUNCIATOR, LedType.GREEN);
            this.AddComp(CompDen.SPEEDBRAKE_EXTEND, CompType.ANNUNCIATOR, LedType.GREEN);
            this.AddComp(CompDen.BELOW_G_S_2, CompType.ANNUNCIATOR, LedType.RED);

            // Eight single-channel relays; neither sim's data drives them one by one, only the
            // power handlers switch all of them together.
            this.AddComp(CompDen.ALTN_FLAPS_ARM, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.ALTN_FLAPS_CONTROL, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.AUTOBRAKE_FAILED, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.AUTOBRAKE_DISARMED, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.AUTOPILOT_FAIL_LIGHT, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.AUTOTHROTTLE_FAILED, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.AUTOPILOT_DISENGAGED, CompType.RELAY, ReleType.minirelay_1ch);
            this.AddComp(CompDen.FLT_GSTATUS_ND_XFER, CompType.RELAY, ReleType.minirelay_1ch);
        }

        /// <summary>
        /// Subscribes ten datarefs with the same second argument, then lets the base add its own
        /// subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            // The bright-test, takeoff-config and cabin-altitude datarefs have no case of their
            // own in ReceiveDataFromXplaneServer and only reach the base handler.
            this.SubscribeXP(ZiboDataRefs.B738_toggle_switch_bright_test, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_takeoff_config, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_cabin_alt, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_spd_brk_not_arm, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_speedbrake_armed, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_stab_out_of_trim, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_below_gs, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_slats_transit, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_slats_extend, 25);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_speedbrake_extend, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// Routes one dataref update to the matching lamp, passing the raw float on, then always
        /// forwards it to the base handler. Any exception is logged with the module type and not
        /// rethrown, so one bad update does not stop later ones.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                switch (dataref)
                {
                    case ZiboDataRefs.B738_annunciator_spd_brk_not_arm:
                        this.SendDigOut(CompDen.SPEEDBRK_NOT_ARM, CompType.LED, value);
                        break;
                    case ZiboDataRefs.B738_annunciator_speedbrake_armed:
                        this.SendDigOut(CompDen.SPEEDBRK_ARMED, CompType.LED, value);
                        break;
                    case ZiboDataRefs.B738_annunciator_stab_out_of_trim:
                        this.SendDigOut(CompDen.STAB_OUT_TRIM, CompType.LED, value);
                        break;
                    // One below-glideslope dataref lights both BELOW_G_S lamps at once, while the
                    // PMDG path drives each lamp from its own value.
                    case ZiboDataRefs.B738_annunciator_below_gs:
                        this.SendDigOut(CompDen.BELOW_G_S, CompType.LED, value);
                        this.SendDigOut(CompDen.BELOW_G_S_2, CompType.LED, value);
                        break;
                    // Slats-transit feeds the TRAILING_EDGE_FLAPS lamp and slats-extend feeds
                    // LEADING_EDGE_FLAPS.
                    case ZiboDataRefs.B738_annunciator_slats_transit:
                        this.SendDigOut(CompDen.TRAILING_EDGE_FLAPS, CompType.LED, value);
                        break;
                    case ZiboDataRefs.B738_annunciator_slats_extend:
                        this.SendDigOut(CompDen.LEADING_EDGE_FLAPS, CompType.LED, value);
                        break;
                    case ZiboDataRefs.B738_annunciator_speedbrake_extend:
                        this.SendDigOut(CompDen.SPEEDBRAKE_EXTEND, CompType.LED, value);
                        break;
                    case ZiboDataRefs.B738_toggle_switch_ap_discon_test1:
                        break;
                }
                // Runs after the switch, so the base sees every dataref, including ones already
                // mapped to a lamp here.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                FsLogEventArgs eFsLogEvent = new FsLogEventArgs(string.Format("Exception {0}: " + "ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false);
                this.OnLogMessage(this, eFsLogEvent);
            }
        }

        /// <summary>
        /// Handles a changed input pin, and acts only when a connector exists and reports a local
        /// endpoint. Only the BRK_PARK_SW pins are handled, and they send bright-test up or down
        /// commands.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                #region Triggers SimCards Inputs
                if (this.moXPConnector != default)
                {
                    if (this.moXPConnector?.LocalEP() != default)
                    {
                        if (oPin.ConnectedCompID == CompDen.BRK_PARK_SW)
                        {
                            // Reads the bright-test dataref before any command is sent.
                            this.moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_bright_test);
                            switch (oPin.ConnectedPinDen)
                            {
                                // Pin A and pin B map to opposite commands. For example, A going
                                // true and B going false both send the down command, so the two
                                // pins of one throw agree.
                                case CompPinDen.switch_2_position_A: // SwitchPos1Pin
                                    if (oPin.State == false)
                                    {
                                        this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_up);
                                    }
                                    else
                                    {
                                        this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_dn);
                                    }
                                    break;
                                case CompPinDen.switch_2_position_B:// SwitchPos2Pin
                                    if (oPin.State == false)
                                    {
                                        this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_dn);
                                    }
                                    else
                                    {
                                        this.moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bright_test_up);
                                    }
                                    break;
                            }

                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                FsLogEventArgs eFsLogEvent = new FsLogEventArgs(string.Format("Exception {0}: " + "ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false);
                this.OnLogMessage(this, eFsLogEvent);
            }
        }

        /// <summary>
        /// Runs the base power handling first, then copies the same power value to all eight
        /// relays. Exceptions are rethrown unchanged.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                this.SendDigOut(CompDen.ALTN_FLAPS_ARM, CompType.RELAY, value);
                this.SendDigOut(CompDen.ALTN_FLAPS_CONTROL, CompType.RELAY, value);
                this.SendDigOut(CompDen.AUTOBRAKE_FAILED, CompType.RELAY, value);
                this.SendDigOut(CompDen.AUTOBRAKE_DISARMED, CompType.RELAY, value);
                this.SendDigOut(CompDen.AUTOPILOT_FAIL_LIGHT, CompType.RELAY, value);
                this.SendDigOut(CompDen.AUTOTHROTTLE_FAILED, CompType.RELAY, value);
                this.SendDigOut(CompDen.AUTOPILOT_DISENGAGED, CompType.RELAY, value);
                this.SendDigOut(CompDen.FLT_GSTATUS_ND_XFER, CompType.RELAY, value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns the PMDG string into a bool: only "1" gives true, so "0", an empty string or any
        /// other text turns the lamp off. The base handler runs first and gets no variable list.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bVal = false;
            if (sVal == "0") { bVal = false; }
            else if (sVal == "1") { bVal = true; }

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.MAIN_annunSPEEDBRAKE_DO_NOT_ARM:
                    this.SendDigOut(CompDen.SPEEDBRK_NOT_ARM, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.MAIN_annunSTAB_OUT_OF_TRIM:
                    this.SendDigOut(CompDen.STAB_OUT_TRIM, CompType.LED, bVal);
                    break;
                // The SPEEDBRAKE_ARMED value drives the SPEEDBRK_ARMED lamp.
                case PMDG_NG3_SimVar.MAIN_annunBELOW_GS_0:
                    this.SendDigOut(CompDen.BELOW_G_S, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.MAIN_annunSPEEDBRAKE_ARMED:
                    this.SendDigOut(CompDen.SPEEDBRK_ARMED, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.MAIN_annunBELOW_GS_1:
                    this.SendDigOut(CompDen.BELOW_G_S_2, CompType.LED, bVal);
                    break;
                // The flaps-transit value lights the TRAILING_EDGE_FLAPS lamp and the
                // flaps-extended value lights LEADING_EDGE_FLAPS, matching the X-Plane mapping
                // above.
                case PMDG_NG3_SimVar.MAIN_annunLE_FLAPS_TRANSIT:
                    this.SendDigOut(CompDen.TRAILING_EDGE_FLAPS, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.MAIN_annunLE_FLAPS_EXT:
                    this.SendDigOut(CompDen.LEADING_EDGE_FLAPS, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.MAIN_annunSPEEDBRAKE_EXTENDED:
                    this.SendDigOut(CompDen.SPEEDBRAKE_EXTEND, CompType.LED, bVal);
                    break;
                // These three values are accepted silently, so they are not logged as unmanaged.
                case PMDG_NG3_SimVar.MAIN_annunTAKEOFF_CONFIG:
                case PMDG_NG3_SimVar.MAIN_annunCABIN_ALTITUDE_0:
                case PMDG_NG3_SimVar.MAIN_annunCABIN_ALTITUDE_1:
                    break;
                // Every other field is logged as not managed, naming the module type and the
                // field.
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }

        }

        /// <summary>
        /// Lets the base handle the pin first, then computes a value for the parking-brake switch.
        /// A PMDG event is raised only if iPMDGEvent ends above zero.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iPMDGEvent = 0;
            uint iVal4FSUIPC = 0;
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.BRK_PARK_SW:
                    // Gets the value for the parking-brake pin from SetValSC_ToggleSW_3P with
                    // argument 1.
                    iVal4FSUIPC = this.SetValSC_ToggleSW_3P(oPin, 1);
                    break;
                default:
                    // Pass through lower level;
                    break;
            }
            if (iPMDGEvent > 0)
            {
                this.OnPmdgEvt(this, new PmdgEvtArgs(iPMDGEvent, iVal4FSUIPC));
            }
        }

        /// <summary>
        /// Always runs the base power handling. The relays and Power are updated only when miField
        /// is FMCAnnunMSGLight, and then all eight relays get the same value. Exceptions are
        /// rethrown.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                base.SetModPowerSC(miField, value);
                if (miField != PMDG_NG3_SimVar.EICAS_exists && miField == PMDG_NG3_SimVar.FMCAnnunMSGLight)
                {
                    this.Power = value;
                    this.SendDigOut(CompDen.ALTN_FLAPS_ARM, CompType.RELAY, value);
                    this.SendDigOut(CompDen.ALTN_FLAPS_CONTROL, CompType.RELAY, value);
                    this.SendDigOut(CompDen.AUTOBRAKE_FAILED, CompType.RELAY, value);
                    this.SendDigOut(CompDen.AUTOBRAKE_DISARMED, CompType.RELAY, value);
                    this.SendDigOut(CompDen.AUTOPILOT_FAIL_LIGHT, CompType.RELAY, value);
                    this.SendDigOut(CompDen.AUTOTHROTTLE_FAILED, CompType.RELAY, value);
                    this.SendDigOut(CompDen.AUTOPILOT_DISENGAGED, CompType.RELAY, value);
                    this.SendDigOut(CompDen.FLT_GSTATUS_ND_XFER, CompType.RELAY, value);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
