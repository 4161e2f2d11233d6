/*
 * Connects the generator drive and standby power panel to the simulator. Meter datarefs feed the
 * amp, volt and frequency displays, and the last value shown is kept in fields initialised to -100
 * so unchanged readings are not rewritten. Annunciator datarefs feed digital outputs. Switches and
 * the DC and AC selector knobs are synced once from the simulator, the battery switch only after
 * both its cover and its position have arrived. SendXP_Command turns later hardware changes into
 * simulator commands, and PowerOn rewrites most displays from current simulator values.
 */
using SimCards;
using Gartevo;
using GartevoComponents;
using System;
using System.Globalization;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    //Generator Drive and Standby Power
    public class I6_IDC : SimMod_IDC
    {
        /// <summary>
        /// Entries index SyncroRequired, and LastItem gives the count (5).
        /// </summary>
        private enum Syncro : byte { DC_BAT, CAB_UTIL, IFE_PASS, DC, AC, LastItem }

        /// <summary>
        /// Last reading shown on each display. Starting at -100 means any first reading other than
        /// -100 counts as a change and is written.
        /// </summary>
        private float dc_amp_value = -100;
        private float ac_amp_value = -100;
        private float dc_volt_value = -100;
        private float ac_freq_value = -100;
        private float ac_volt_value = -100;

        /// <summary>
        /// Latest knob positions from the simulator, refreshed on every knob update and handed to
        /// SendXP_RotPos when the hardware knob moves.
        /// </summary>
        private float dc_RotPrevPos = 0f;
        private float ac_RotPrevPos = 0f;

        /// <summary>
        /// Battery switch cover and position, -1 until their first update; the DC_BAT sync waits
        /// until both are above -1.
        /// </summary>
        private float dcCover;
        private float dcSW;

        /// <summary>
        /// Starts the battery cover and switch at -1 and fills SyncroRequired with one true flag
        /// per Syncro entry.
        /// </summary>
        public I6_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Generator Drive and Standby Power Panel";
            Type = SimModType.I6;

            dcCover = -1;
            dcSW = -1;

            SyncroRequired = new System.Collections.Generic.List<bool>();
            for (byte i = 0; i < (byte)Syncro.LastItem; i++)
                SyncroRequired.Add(true);
        }

        /// <summary>
        /// Registers the panel components by name; ReceiveDataFromXplaneServer, PowerOn and
        /// SendXP_Command address them by these same strings. AC_AMPS2 is a separate display that
        /// takes the leading character of longer AC amp readings.
        /// </summary>
        public override void AddComps()
        {
            AddComp("CAB_UTIL", CompType.SWITCH_2State, (byte)1);
            AddComp("IFE_PASS", CompType.SWITCH_2State, (byte)1);
            AddComp("MAIN", CompType.LED, (byte)1);
            AddComp("DC", CompType.ROTARY_6Position, (byte)2);
            AddComp("AC", CompType.ROTARY_6Position, (byte)2);
            AddComp("DC_BAT", CompType.SWITCH_2State, (byte)1);


            AddComp("ELEC", CompType.DigOut, (byte)5);
            AddComp("BAT_DIS", CompType.DigOut, (byte)5);
            AddComp("TR_UNIT", CompType.DigOut, (byte)5);

            AddComp("DC_AMPS", CompType.DoubleDisplay, (byte)9);
            AddComp("DC_VOLTS", CompType.DoubleDisplay, (byte)9);
            AddComp("AC_AMPS", CompType.DoubleDisplay, (byte)9);
            AddComp("AC_AMPS2", CompType.DoubleDisplay, (byte)8);
            AddComp("AC_VOLTS", CompType.DoubleDisplay, (byte)10);
            AddComp("CPS_FREQ", CompType.DoubleDisplay, (byte)10);
        }

        /// <summary>
        /// Subscribes the switch, knob, cover, meter and annunciator datarefs, passing 25 for each,
        /// then adds the base class subscriptions. The literal paths in the receive handler must
        /// match these datarefs.
        /// </summary>
        public override void SubscribeXP()
        {
            Subscribe(ZiboDataRefs.B738_electric_battery_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_cab_util_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_ife_pass_seat_pos, 25);
            Subscribe(ZiboDataRefs.B738_knob_dc_power, 25);
            Subscribe(ZiboDataRefs.B738_knob_ac_power, 25);
            Subscribe(ZiboDataRefs.B738_button_switch_cover_position2, 25);

            Subscribe(ZiboDataRefs.B738_dc_amp_value, 25);
            Subscribe(ZiboDataRefs.B738_dc_volt_value, 25);
            Subscribe(ZiboDataRefs.B738_ac_freq_value, 25);
            Subscribe(ZiboDataRefs.B738_ac_volt_value, 25);
            Subscribe(ZiboDataRefs.B738_ac_amp_value, 25);

            Subscribe(ZiboDataRefs.B738_annunciator_bat_discharge, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_tr_unit, 25);

            base.SubscribeXP();
        }
        /// <summary>
        /// Text-valued updates are ignored.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            switch (dataref)
            {
                default:
                    break;
            }
        }
        /// <summary>
        /// Dispatches numeric updates by dataref path, then passes each one to the base class.
        /// Exceptions are logged with the module type rather than thrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float fDisp = 0f;
            string s = "";
            string sO = "";
            string sAmp2 = "";
            try
            {
                switch (dataref)
                {
                    // Battery cover: positive values are stored as 1, others as received. If the
                    // DC_BAT sync is still pending and the switch position has arrived, it syncs
                    // using the cached position, the battery up and down commands, and the cover
                    // value just received with its command, then clears the flag.
                    case "laminar/B738/button_switch/cover_position[2]":
                        if (value > 0) dcCover = 1f;
                        else dcCover = value;
                        if (SyncroRequired[(byte)Syncro.DC_BAT])
                        {
                            if (dcSW > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("DC_BAT", dcSW,
                                    ZiboCommands.B738_switch_battery_up,
                                    ZiboCommands.B738_switch_battery_dn, value,
                                    ZiboCommands.B738_button_switch_cover02, false);
                                SyncroRequired[(byte)Syncro.DC_BAT] = false;
                            }
                        }
                        break;

                    case "laminar/B738/dc_amp_value":
                        // A zero reading skips the change check and writes 0 to DC_AMPS. Any other
                        // reading, negative ones included, is shown only when
                        // gpf.ApproximatelyEqualEpsilon with 0.2 reports it differs from the last
                        // reading shown.
                        if (value != 0)
                        {
                            if (!Gartevo.gpf.ApproximatelyEqualEpsilon(value, dc_amp_value, 0.2f))
                            {
                                dc_amp_value = value;
                                // Keeps the whole-number part of the reading, written in the
                                // invariant culture. For example, 12.5 is shown as 12 and 1.5
                                // as 1.
                                sO = ((int)value).ToString(CultureInfo.InvariantCulture);
                                fDisp = float.Parse(sO, CultureInfo.InvariantCulture.NumberFormat);
                                DisplaysON("DC_AMPS", fDisp, " ", 2, 1, false);
                            }
                        }
                        else
                        {
                            dc_amp_value = value;
                            DisplaysON("DC_AMPS", 0f, " ", 2, 1, false);
                        }
                        break;
                    case "laminar/B738/ac_amp_value":
                        // Readings of 0 or below clear both AC amp displays. Positive readings are
                        // written only when gpf.ApproximatelyEqualEpsilon with 0.1 reports a
                        // change from the last reading shown.
                        if (value > 0)
                        {
                            if (!Gartevo.gpf.ApproximatelyEqualEpsilon(value, ac_amp_value, .1f))
                            {
                                ac_amp_value = value;
                                if (value.ToString().Length > 2)
                                {
                                    // For values longer than two characters, the first character
                                    // goes to AC_AMPS2 and characters 1–3 go to AC_AMPS. For
                                    // example, "123.4" shows 1 and 23.; with a "," separator,
                                    // "23," may fail to parse under the invariant culture, and the
                                    // exception is then logged. A value of exactly three
                                    // characters passes its last two characters to AC_AMPS.
                                    sAmp2 = value.ToString().Substring(0, 1);
                                    s = value.ToString().Substring(1, Math.Min(3, value.ToString().Length - 1));
                                    fDisp = float.Parse(sAmp2, CultureInfo.InvariantCulture.NumberFormat);
                                    DisplaysON("AC_AMPS2", fDisp, " ", 1, 0, false);
                                }
                                else
                                {
                                    // Readings of one or two characters, such as 7 or 12, go to
                                    // AC_AMPS whole, and AC_AMPS2 is not written in this branch.
                                    s = value.ToString();
                                }
                                fDisp = float.Parse(s, CultureInfo.InvariantCulture.NumberFormat);
                                DisplaysON("AC_AMPS", fDisp, "", 2, 1, false);
                            }
                        }
                        else
                        {
                            ac_amp_value = value;
                            DisplaysON("AC_AMPS", 0f, " ", 2, 1, false);
                            // AC_AMPS2 is cleared through a different DisplaysON overload from the
                            // one used for AC_AMPS.
                            DisplaysON("AC_AMPS2", 0f, 0, true);
                        }
                        break;
                    case "laminar/B738/dc_volt_value":
                        // Volts and frequency use an exact comparison, so any change, however
                        // small, rewrites the display; the cache is refreshed on every update.
                        if (value != dc_volt_value) DisplaysON("DC_VOLTS", value, " ", 2, 0, false);
                        dc_volt_value = value;
                        break;
                    case "laminar/B738/ac_freq_value":
                        if (value != ac_freq_value) DisplaysON("CPS_FREQ", value, " ", 2, 0, false);
                        ac_freq_value = value;
                        break;
                    case "laminar/B738/ac_volt_value":
                        if (value != ac_volt_value) DisplaysON("AC_VOLTS", value, " ", 2, 0, false);
                        ac_volt_value = value;
                        break;

                    case "laminar/B738/annunciator/bat_discharge":
                        // Battery discharge is clamped to 1 for any positive value. The TR unit
                        // annunciator below is passed through unchanged, so a reading such as 0.5
                        // reaches its output as 0.5.
                        if (value > 0) value = 1f;
                        SendDigOut("BAT_DIS", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/tr_unit":
                        SendDigOut("TR_UNIT", CompType.DIGOUT, value);
                        break;


                    case "laminar/B738/toggle_switch/cab_util_pos":
                        // This switch is synced from the reading just received, after its dataref
                        // is unsubscribed; no SyncroRequired flag is checked for it.
                        Unsubscribe(dataref);
                        SyncroHW_Switch2P_WithXplane("CAB_UTIL", value,
                            ZiboCommands.B738_autopilot_cab_util_toggle, true);
                        break;
                    case "laminar/B738/toggle_switch/ife_pass_seat_pos":
                        // Same handling as CAB_UTIL, for the IFE/passenger seat switch.
                        Unsubscribe(dataref);
                        SyncroHW_Switch2P_WithXplane("IFE_PASS", value,
                            ZiboCommands.B738_autopilot_ife_pass_seat_toggle, true);
                        break;

                    case "laminar/B738/electric/battery_pos":
                        // Switch side of the battery pair: caches the position for SendXP_Command
                        // and runs the pending DC_BAT sync if the cover has already arrived.
                        dcSW = value;
                        if (SyncroRequired[(byte)Syncro.DC_BAT])
                        {
                            if (dcCover > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("DC_BAT", value,
                                    ZiboCommands.B738_switch_battery_up,
                                    ZiboCommands.B738_switch_battery_dn, dcCover,
                                    ZiboCommands.B738_button_switch_cover02, false);
                                SyncroRequired[(byte)Syncro.DC_BAT] = false;
                            }
                        }
                        break;

                    case "laminar/B738/knob/dc_power":
                        // The knob position is cached on every update. The hardware selector is
                        // synced once through SendXP_RotPos2 with the up and down commands, and
                        // then the DC flag is cleared.
                        dc_RotPrevPos = value;
                        if (SyncroRequired[(byte)Syncro.DC])
                        {
                            SendXP_RotPos2("DC", value,
                                ZiboCommands.B738_knob_dc_power_up,
                                ZiboCommands.B738_knob_dc_power_dn, true);
                            SyncroRequired[(byte)Syncro.DC] = false;
                        }
                        break;
                    case "laminar/B738/knob/ac_power":
                        // Same as the DC knob, for the AC selector.
                        ac_RotPrevPos = value;
                        if (SyncroRequired[(byte)Syncro.AC])
                        {
                            SendXP_RotPos2("AC", value,
                                ZiboCommands.B738_knob_ac_power_up,
                                ZiboCommands.B738_knob_ac_power_dn, true);
                            SyncroRequired[(byte)Syncro.AC] = false;
                        }
                        break;

                    default:
                        break;
                }

                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new Gartevo.Events.FsLogEventArgs(
                    string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                        Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Forwards hardware pin changes as simulator commands chosen by component name. Nothing is
        /// sent unless av and av.LocalEP() are both non-null, and exceptions are logged rather than
        /// thrown.
        /// </summary>
        public override void SendXP_Command(BoardPin oPin)
        {
            try
            {
                if (av != null)
                {
                    if (av.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompDen)
                        {
                            case "MAIN":
                                // MAIN is treated as a held command: pin State false begins
                                // command 41 and true ends it.
                                if (oPin.State == false)
                                    av.BeginCommand(41f);
                                else
                                    av.EndCommand(41f);
                                break;
                            case "DC_BAT":
                                // The battery switch passes the cached cover position, which is
                                // still -1 if no cover update has arrived.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_switch_battery_up,
                                    ZiboCommands.B738_switch_battery_dn,
                                    dcCover, ZiboCommands.B738_button_switch_cover02);
                                break;
                            case "CAB_UTIL":
                                // Sends a toggle on every pin change without checking oPin.State.
                                av.SendCommand(ZiboCommands.B738_autopilot_cab_util_toggle);
                                break;
                            case "IFE_PASS":
                                av.SendCommand(ZiboCommands.B738_autopilot_ife_pass_seat_toggle);
                                break;
                            case "DC":
                                // Knobs pass the last simulator position along with the knob's up
                                // and down commands.
                                SendXP_RotPos(oPin, dc_RotPrevPos, ZiboCommands.B738_knob_dc_power_up, ZiboCommands.B738_knob_dc_power_dn);
                                break;
                            case "AC":
                                SendXP_RotPos(oPin, ac_RotPrevPos, ZiboCommands.B738_knob_ac_power_up, ZiboCommands.B738_knob_ac_power_dn);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new Gartevo.Events.FsLogEventArgs(
                    string.Format("Exception {0}: SendXP_Command: {1} / {2}",
                        Type, ex.Message, ex.TargetSite), false));
            }
        }
        /// <summary>
        /// Calls the base class first, then reads Power. When Power is exactly 1, it reads DC amps,
        /// DC volts, AC frequency and AC volts from the simulator and writes each value only if it
        /// is greater than float.MinValue. DC_AMPS is written with the raw value rather than its
        /// whole-number part, and the AC amp displays are not rewritten here. Any other power value
        /// calls SendAllDisp_ActiveBoards with 0 and false for the mother board found with 0.
        /// Exceptions are rethrown to the caller.
        /// </summary>
        public override void PowerOn(float value)
        {
            float fDisp = 0f;
            try
            {
                base.PowerOn(value);

                if (Power == 1f)
                {
                    fDisp = av.GetDataRefVal("laminar/B738/dc_amp_value");
                    if (fDisp > float.MinValue)
                        DisplaysON("DC_AMPS", fDisp, "", 2, 0, false);
                    fDisp = av.GetDataRefVal("laminar/B738/dc_volt_value");
                    if (fDisp > float.MinValue)
                        DisplaysON("DC_VOLTS", fDisp, " ", 2, 0, false);
                    fDisp = av.GetDataRefVal("laminar/B738/ac_freq_value");
                    if (fDisp > float.MinValue)
                        DisplaysON("CPS_FREQ", fDisp, " ", 2, 0, false);
                    fDisp = av.GetDataRefVal("laminar/B738/ac_volt_value");
                    if (fDisp > float.MinValue)
                        DisplaysON("AC_VOLTS", fDisp, " ", 2, 0, false);
                }
                else
                {
                    SimCardsMger.SendAllDisp_ActiveBoards(0, false, FatherEthernetModule.FindSimCardMotherBoard(0).Den);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds nothing to the base close handling.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }
    }
}
