/*
 * Keeps a hardware metering panel in step with either X-Plane or an FS2020 PMDG aircraft. The
 * panel has a pushbutton, three toggle switches, two rotary selectors, three annunciators and
 * seven-segment displays. AddComps registers the components and picks the display set from the
 * parent module's Gartevo application. Simulator values arrive through ReceiveDataFromXplaneServer
 * or ReceivePmdgDataFromFS2020Server and drive LEDs, displays and switch syncs. Pin changes flow
 * back through ManageSimCardDigInputXP or ManageSimCardDigInputFS2020 as commands or events.
 * Cached fields hold the last cover, switch, knob and reading values; UnSubscribeXP resets the
 * cover, switch and knob caches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using XPGartevoConnector;
using GartevoConnectorLib;
using static SimDefinitions.XPData;
using SimCards;
using static SimDefinitions.gff;
using VelneRex.Events;
using VelneRex.ModTasks;
using SimDefinitions.Events;
using static SimDefinitions.FSUIPC;
using static SimDefinitions.PMDG;
using static resource.ModuleRes;
using boardSimulatorEvents;
using SimDefinitions;


namespace VelneRex.Modules.FWD_Over
{
    public class ELEC_IDC : SimMod_IDC
    {
        /// <summary>
        /// These hold the last knob positions X-Plane reported, with -1 meaning none received yet.
        /// The pin handler passes them by ref to SendXP_RotPos3 so it can update them.
        /// </summary>
        private float dc_RotPrevPos;
        private float ac_RotPrevPos;
        /// <summary>
        /// Holds the last cover position. It is -1 until the cover dataref arrives, then 1 for any
        /// positive reading or the raw value otherwise.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// Holds the last battery switch position from X-Plane, with -1 until the first reading.
        /// Whether it is -1 changes how the cover and battery cases sync the battery switch.
        /// </summary>
        private float dcSW;
        /// <summary>
        /// These hold the last displayed readings, starting at -100. The volt and frequency caches
        /// are checked by exact inequality, so any first reading other than -100 is displayed.
        /// </summary>
        private float dc_amp_value = -100;
        private float ac_amp_value = -100;
        private float dc_volt_value = -100;
        private float ac_freq_value = -100;
        private float ac_volt_value = -100;
        /// <summary>
        /// Stays true until the first cover reading. It lets only that first cover reading sync the
        /// battery switch, and UnSubscribeXP sets it back to true.
        /// </summary>
        private bool mbCover;
        public ELEC_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "AC and DC Metering Panel";
            this.Type = SimModType.ELEC_IDC;
            // UnSubscribeXP restores these same starting values, so each new subscription begins
            // as if nothing had been received.
            dcCover = -1;
            dcSW = -1;
            dc_RotPrevPos = -1;
            ac_RotPrevPos = -1;
            mbCover = true;
        }

        public override void AddComps()
        {
            AddComp(CompDen.CompD1_372, CompType.CompTypePushbutton, PushbuttonType.PushbuttonTypeGeneric);
            AddComp(CompDen.CompD1_389, CompType.CompTypeSwitch, SwitchType.Toggle2PL);
            AddComp(CompDen.CompD1_390, CompType.CompTypeSwitch, SwitchType.Toggle2PL);
            AddComp(CompDen.CompD1_393, CompType.CompTypeSwitch, SwitchType.Toggle2PL);
            AddComp(CompDen.CompD1_391, CompType.CompTypeRotary, RotaryType.RotaryTypeGenericSW_2);
            AddComp(CompDen.CompD1_392, CompType.CompTypeRotary, RotaryType.RotaryTypeGenericSW_2);
            AddComp(CompDen.CompD1_236, CompType.CompTypeAnnunciator, LedType.Led1X);
            AddComp(CompDen.CompD1_394, CompType.CompTypeAnnunciator, LedType.Led1X);
            AddComp(CompDen.CompD1_395, CompType.CompTypeAnnunciator, LedType.Led1X);
            // The FSUIPC branch registers exactly the displays that the X-Plane reading cases
            // write. The other branch registers fourteen single-character displays, twelve of
            // which the PMDG CDU cases fill.
            if (FatherEthernetModule.GartevoApplication == GartevoApp.FSUIPC)
            {
                AddComp(CompDen.CompD1_396, CompType.Comp7Seg, Display7SegType.Display2D);
                AddComp(CompDen.CompD1_405, CompType.Comp7Seg, Display7SegType.Display2D);
                AddComp(CompDen.CompD1_408, CompType.Comp7Seg, Display7SegType.Display2D);
                AddComp(CompDen.CompD1_404, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_411, CompType.Comp7Seg, Display7SegType.Display3D);
                AddComp(CompDen.CompD1_400, CompType.Comp7Seg, Display7SegType.Display3D);
            }
            else
            {
                AddComp(CompDen.CompD1_397, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_398, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_399, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_406, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_407, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_409, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_410, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_404, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_412, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_413, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_414, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_401, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_402, CompType.Comp7Seg, Display7SegType.Display1D);
                AddComp(CompDen.CompD1_403, CompType.Comp7Seg, Display7SegType.Display1D);
            }
        }

        public override void SubscribeXP()
        {
            // Each dataref subscribed here has a case in ReceiveDataFromXplaneServer; a dataref
            // added without a case only reaches the base handler.
            SubscribeXP(ZiboDataRefs.B738_electric_battery_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_cab_util_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_ife_pass_seat_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_knob_dc_power, 25);
            SubscribeXP(ZiboDataRefs.B738_knob_ac_power, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position2, 25);
            SubscribeXP(ZiboDataRefs.B738_dc_amp_value, 25);
            SubscribeXP(ZiboDataRefs.B738_dc_volt_value, 25);
            SubscribeXP(ZiboDataRefs.B738_ac_freq_value, 25);
            SubscribeXP(ZiboDataRefs.B738_ac_volt_value, 25);
            SubscribeXP(ZiboDataRefs.B738_ac_amp_value, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_bat_discharge, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_tr_unit, 25);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(String dataref, String value)
        {
        }
        /// <summary>
        /// Routes each X-Plane float update by dataref name, but only while Enabled. Every dataref,
        /// handled or not, then reaches the base handler. Exceptions are logged, not thrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float val = 0;
            string sVal = "";
            string ssVal = "";
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_button_switch_cover_position2:
                            // Any positive cover reading is stored as 1 and other readings are
                            // kept as they are. dcCover also gates the battery sync in the battery
                            // case.
                            if (value > 0) dcCover = 1;
                            else dcCover = value;
                            // Only the first cover reading after subscription syncs the battery
                            // switch, and only if a battery position has already arrived. mbCover
                            // is cleared right after on either path.
                            if (dcSW > -1 && mbCover)
                                SyncroHW_Switch2P_WithXplane(CompDen.CompD1_393, dcSW, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn,
                                    value, ZiboCommands.B738_button_switch_cover02);
                            mbCover = false;
                            break;
                        // A nonzero reading is shown as its first two digits. For example 12.7
                        // gives "12.", then "12", and 12 is displayed. A value of 0 always
                        // clears the display.
                        case ZiboDataRefs.B738_dc_amp_value:
                            if (value != 0)
                            {
                                // Readings within 0.2 of the cached value are skipped, so small
                                // changes do not redraw the display.
                                if (!ApproximatelyEqualEpsilon(value, dc_amp_value, (float)0.2)){
                                    dc_amp_value = value;
                                    // The text is formatted with the invariant culture, matching
                                    // the parsing below; the Replace only strips a comma.
                                    if (value.ToString(CultureInfo.InvariantCulture).Length > 2) sVal = value.ToString(CultureInfo.InvariantCulture).Substring(0, 3);
                                    else sVal = value.ToString(CultureInfo.InvariantCulture);
                                    sVal = sVal.Replace(",", "");
                                    // A single-digit reading such as 5.3 becomes "5.3", then "5.",
                                    // and 5 is displayed. A negative reading such as -3.2 gives
                                    // "-3." and then -3.
                                    if (sVal.Length > 2)
                                        sVal = sVal.Substring(0, 2);

                                    val = float.Parse(sVal, CultureInfo.InvariantCulture.NumberFormat);
                                    SetModDisplays(CompDen.CompD1_396, val, " ", 2, 1);
                                }
                            }
                            else
                            {
                                // Zero is cached too, so the next nonzero reading is compared
                                // against 0.
                                dc_amp_value = value;
                                SetModDisplays(CompDen.CompD1_396, 0,  " ", 2, 1);
                            }
                            break;
                        case ZiboDataRefs.B738_ac_amp_value:
                            // Only positive readings are displayed; zero or negative readings
                            // clear both AC amp displays.
                            if (value >0)
                            {
                                if (!ApproximatelyEqualEpsilon(value, ac_amp_value, (float)0.1))
                                {
                                    ac_amp_value = value;
                                    // The first character goes to display 404 and up to three
                                    // following characters go to display 408. For example, 45.6
                                    // sends 4 to 404 and 5.6 to 408, and 7.5 sends 7 to 404 and
                                    // .5, parsed as 0.5, to 408.
                                    if (value.ToString().Length > 2)
                                    {
                                        ssVal = value.ToString().Substring(0, 1);
                                        sVal = value.ToString().Substring(1, Math.Min(3, value.ToString().Length - 1));
                                        val = float.Parse(ssVal, CultureInfo.InvariantCulture.NumberFormat);
                                        SetModDisplays(CompDen.CompD1_404, val, " ", 1, 0);
                                    }
                                    else sVal = value.ToString();
                                    // A reading of one or two characters, such as 7, leaves
                                    // display 404 untouched and goes whole to display 408.
                                    val = float.Parse(sVal, CultureInfo.InvariantCulture.NumberFormat);
                                    SetModDisplays(CompDen.CompD1_408, val, "",  2, 1);
                                }
                            }
                            else{
                                // Caching the zero or negative value means the next positive
                                // reading is compared against it.
                                ac_amp_value = value;
                                SetModDisplays(CompDen.CompD1_408, 0, " ", 2, 1);
                                SetModDisplays(CompDen.CompD1_404, 0, 0, true);
                            }
                            break;
                        case ZiboDataRefs.B738_dc_volt_value:
                            // The check is exact, so any change redraws the display; the cache is
                            // stored on every reading.
                            if (value != dc_volt_value) SetModDisplays(CompDen.CompD1_405, value, " ", 2, 0);
                            dc_volt_value = value;
                            break;
                        case ZiboDataRefs.B738_ac_freq_value:
                            if (value != ac_freq_value) SetModDisplays(CompDen.CompD1_400, value, " ", 2, 0);
                            ac_freq_value = value;
                            break;
                        case ZiboDataRefs.B738_ac_volt_value:
                            if (value != ac_volt_value) SetModDisplays(CompDen.CompD1_411, value, " ", 2, 0);
                            ac_volt_value = value;
                            break;
                        case ZiboDataRefs.B738_annunciator_bat_discharge:
                            // Positive readings are forced to 1 before they reach the LED, while
                            // the TR unit reading below is passed through as it is.
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.CompD1_394, CompType.CompTypeLed, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_tr_unit:
                            SendDigOut(CompDen.CompD1_395, CompType.CompTypeLed, value);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_cab_util_pos:
                            // Both toggle switches are synced using the single toggle command each
                            // one uses.
                            SyncroHW_Switch2P_WithXplane(CompDen.CompD1_389, value, ZiboCommands.B738_autopilot_cab_util_toggle, true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_ife_pass_seat_pos:
                            SyncroHW_Switch2P_WithXplane(CompDen.CompD1_390, value, ZiboCommands.B738_autopilot_ife_pass_seat_toggle, true);
                            break;
                        case ZiboDataRefs.B738_electric_battery_pos:
                            // While no battery reading has been stored and a cover reading exists,
                            // the sync includes the cover state and the cover command. Otherwise
                            // the plain overload is used. Once dcSW holds a reading other than -1,
                            // only the plain path runs.
                            if (dcCover > -1 && dcSW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.CompD1_393, value, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn,
                                    dcCover, ZiboCommands.B738_button_switch_cover02);
                            else SyncroHW_Switch2P_WithXplane(CompDen.CompD1_393, value, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, false, true);
                            dcSW = value;
                            break;
                        case ZiboDataRefs.B738_knob_dc_power:
                            Console.WriteLine("B738_knob_dc_power: " + value.ToString());
                            // This cache is the value the DC selector pin handler passes by ref to
                            // SendXP_RotPos3.
                            dc_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.CompD1_391, value, ZiboCommands.B738_knob_dc_power_up, ZiboCommands.B738_knob_dc_power_dn, true);
                            break;
                        case ZiboDataRefs.B738_knob_ac_power:
                            ac_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.CompD1_392, value, ZiboCommands.B738_knob_ac_power_up, ZiboCommands.B738_knob_ac_power_dn, true);
                            break;

                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }
            }
            catch (Exception e)
            {
                // TargetSite names the method that threw, which helps place the failure in the
                // log.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Pin changes are acted on only with a connector, while Enabled and with a
                // non-null LocalEP; pins for unlisted components are ignored.
                if (this.moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.CompD1_372: //Cover Switch map without guard to be able to open and close cover from gartevo console
                                // Pin low begins the cover command and pin high ends it, so the
                                // command stays active while the pin is low.
                                if (!oPin.State)
                                {
                                    moXPConnector?.BeginCommand(ZiboCommands.B738_button_switch_cover);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(ZiboCommands.B738_button_switch_cover);
                                }
                                break;
                            case CompDen.CompD1_393: //switch DC Elec has cover to avoid switch it by accident. Guard is checked, switch can be accessed
                                // dcCover supplies the last known cover state, along with the
                                // cover command, to the battery switch send.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, dcCover, ZiboCommands.B738_button_switch_cover02);
                                break;
                            case CompDen.CompD1_389:
                                // Each change of either toggle pin sends the same toggle command,
                                // whatever its direction.
                                moXPConnector?.SendCommand(ZiboCommands.B738_autopilot_cab_util_toggle);
                                break;
                            case CompDen.CompD1_390:
                                moXPConnector?.SendCommand(ZiboCommands.B738_autopilot_ife_pass_seat_toggle);
                                break;
                            case CompDen.CompD1_391:
                                // The cached knob position travels by ref, so SendXP_RotPos3 can
                                // read and change it.
                                SendXP_RotPos3(oPin, ref dc_RotPrevPos, ZiboCommands.B738_knob_dc_power_up, ZiboCommands.B738_knob_dc_power_dn);
                                break;
                            case CompDen.CompD1_392:
                                SendXP_RotPos3(oPin, ref ac_RotPrevPos, ZiboCommands.B738_knob_ac_power_up, ZiboCommands.B738_knob_ac_power_dn);
                                break;

                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }
        /// <summary>
        /// Runs the base power handling first. When Power is 1, it redraws four readings fetched
        /// straight from the connector; any other value calls SendAllDisp_ActiveBoards with 0 for
        /// this module's sim card board.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float val = 0;
            try
            {
                base.SetModPowerXP(value);
                if (Power == 1)
                {
                    val = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_dc_amp_value);
                    // A value equal to float.MinValue is not displayed.
                    if (val > float.MinValue) SetModDisplays(CompDen.CompD1_396, val, "", 2, 0);
                    val = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_dc_volt_value);
                    if (val > float.MinValue) SetModDisplays(CompDen.CompD1_405, val, " ", 2, 0);

                    val = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_ac_freq_value);
                    if (val > float.MinValue) SetModDisplays(CompDen.CompD1_400, val,  " ", 2, 0);

                    val = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_ac_volt_value);
                    if (val > float.MinValue) SetModDisplays(CompDen.CompD1_411, val,  " ", 2, 0);
                }
                else
                {
                    SimCardsMger.SendAllDisp_ActiveBoards(0, false, this.GetSimCardMB().Den);
                }

            }
            catch (Exception)
            {

                throw;
            }
        }
        public override void UnSubscribeXP()
        {
            // After the base unsubscription, the cover, switch and knob caches and mbCover go back
            // to their constructor values. The reading caches keep their last values.
            base.UnSubscribeXP();
            dcCover = -1;
            dcSW = -1;
            dc_RotPrevPos = -1;
            ac_RotPrevPos = -1;
            mbCover = true;
        }
        /// <summary>
        /// Maps PMDG NG3 variable updates to switch syncs, LEDs and single-character displays. Only
        /// the text "1" sets b to true; any other text leaves b false, so an LED driven by such a
        /// value is switched off.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool b = false;

            if (sVal == "0") b = false;
            else if (sVal == "1") b = true;

            // The base handler receives the value first, without AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.B744_AFT_ELEC_BATTERY_Switch:
                    {
                        // The battery switch is synced together with its guard event, unlike the
                        // two plain toggles below.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.CompD1_393, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_BATTERY_SWITCH_GUARD, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_BATTERY_SWITCH, false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_UTILITY_Switch:
                    {
                        SyncroSC_ToggleSW_2P(CompDen.CompD1_389, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_UTILITY_POWER, false, 1);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_IFE_PASS_SEAT_Switch:
                    {
                        SyncroSC_ToggleSW_2P(CompDen.CompD1_390, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_PASSENGER_OXYGEN_ON, false, 1);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_DC_METER_Selector:
                    {
                        // The raw sVal is passed on, so SyncroSC_RotPos interprets the selector
                        // position text.
                        SyncroSC_RotPos(CompDen.CompD1_391, sVal, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_DC_METER_SELECTOR, false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_AC_METER_Selector:
                    {
                        SyncroSC_RotPos(CompDen.CompD1_392, sVal, PMDGEvents.EVT_OVERHEAD_AFT_ELEC_AC_METER_SELECTOR, false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_BAT_DISCHARGE_Light:
                    {
                        SendDigOut(CompDen.CompD1_394, CompType.CompTypeLed, b);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_TR_UNIT_Light:
                    {
                        SendDigOut(CompDen.CompD1_395, CompType.CompTypeLed, b);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_AFT_ELEC_EQUIP_COOLING_SWITCH_Guard:
                    {
                        // The equipment cooling guard state drives annunciator 236, the only use
                        // of that component in this class.
                        SendDigOut(CompDen.CompD1_236, CompType.CompTypeLed, b);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_L_5:
                    {
                        // Each CDU cell value is a character code in text form; for example "65"
                        // becomes 65 and is shown as 'A'. Text that is not an integer makes
                        // Convert.ToInt32 throw out of this method, which has no catch.
                        SetModDisplays(CompDen.CompD1_398, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_L_4:
                    {
                        SetModDisplays(CompDen.CompD1_397, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_L_0:
                    {
                        SetModDisplays(CompDen.CompD1_403, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_L_1:
                    {
                        SetModDisplays(CompDen.CompD1_402, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_L_2:
                    {
                        SetModDisplays(CompDen.CompD1_401, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_2:
                    {
                        SetModDisplays(CompDen.CompD1_407, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_3:
                    {
                        SetModDisplays(CompDen.CompD1_406, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_5:
                    {
                        SetModDisplays(CompDen.CompD1_410, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_4:
                    {
                        SetModDisplays(CompDen.CompD1_409, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_0:
                    {
                        SetModDisplays(CompDen.CompD1_414, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                case PMDG_NG3_SimVar.B744_CDU_R_1:
                    {
                        SetModDisplays(CompDen.CompD1_413, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                    case PMDG_NG3_SimVar.B744_CDU_R_6:
                    {
                        SetModDisplays(CompDen.CompD1_412, Convert.ToChar(Convert.ToInt32(sVal)), false, false);
                    }
                    break;
                // These CDU cells are accepted with no effect, which keeps them out of the
                // unmanaged-variable log below.
                case PMDG_NG3_SimVar.B744_CDU_L_3:
                case PMDG_NG3_SimVar.B744_CDU_L_6:
                case PMDG_NG3_SimVar.B744_CDU_L_7:
                case PMDG_NG3_SimVar.B744_CDU_L_8:
                case PMDG_NG3_SimVar.B744_CDU_L_9:
                case PMDG_NG3_SimVar.B744_CDU_L_10:
                case PMDG_NG3_SimVar.B744_CDU_R_7:
                case PMDG_NG3_SimVar.B744_CDU_R_8:
                case PMDG_NG3_SimVar.B744_CDU_R_9:
                case PMDG_NG3_SimVar.B744_CDU_R_10:
                case PMDG_NG3_SimVar.B744_CDU_R_11:
                case PMDG_NG3_SimVar.B744_CDU_R_12:
                case PMDG_NG3_SimVar.B744_CDU_C_0:
                case PMDG_NG3_SimVar.B744_CDU_C_1:
                case PMDG_NG3_SimVar.B744_CDU_C_2:
                case PMDG_NG3_SimVar.B744_CDU_C_3:
                case PMDG_NG3_SimVar.B744_CDU_C_4:
                case PMDG_NG3_SimVar.B744_CDU_C_5:
                case PMDG_NG3_SimVar.B744_CDU_C_6:
                case PMDG_NG3_SimVar.B744_CDU_C_7:
                case PMDG_NG3_SimVar.B744_CDU_C_8:
                case PMDG_NG3_SimVar.B744_CDU_C_9:
                case PMDG_NG3_SimVar.B744_CDU_C_10:
                case PMDG_NG3_SimVar.B744_CDU_C_11:
                case PMDG_NG3_SimVar.B744_CDU_C_12:
                case PMDG_NG3_SimVar.B744_CDU_C_13:
                case PMDG_NG3_SimVar.B744_CDU_C_14:
                case PMDG_NG3_SimVar.B744_CDU_C_15:
                case PMDG_NG3_SimVar.B744_CDU_C_16:
                case PMDG_NG3_SimVar.B744_CDU_C_17:
                case PMDG_NG3_SimVar.B744_CDU_C_18:
                case PMDG_NG3_SimVar.B744_CDU_C_19:
                    break;
                default:
                    // Any other variable is only logged.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;

            }
        }
        /// <summary>
        /// Turns a pin change into at most one PMDG event sent at the end, plus an immediate guard
        /// event for the battery switch. Evt stays NONE, and nothing is sent at the end, for
        /// unlisted pins and for a selector pin going high.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents Evt = PMDGEvents.NONE;
            uint uiVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.CompD1_372: //Cockpit Entrance Light, ON when push
                    {
                        Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_COCKPIT_DOOR_LIGHT_SWITCH_TOGGLE;
                        // Pin low sends 1 and pin high sends 0.
                        if (!oPin.State) uiVal = 1;
                        else uiVal = 0;
                    }
                    break;
                case CompDen.CompD1_393:
                    {
                        // Pin low first sends the guard event with 1, then the battery event with
                        // 0. Pin high sends only the guard event with 0, with no battery event.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVERHEAD_AFT_ELEC_BATTERY_SWITCH_GUARD, 1));
                            uiVal = 0;
                            Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_BATTERY_SWITCH;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVERHEAD_AFT_ELEC_BATTERY_SWITCH_GUARD, 0));
                            uiVal = 0;
                        }
                    }
                    break;
                case CompDen.CompD1_389: //Toggle UTILITY - ELEC
                    {
                        Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_UTILITY_POWER;
                        // The same low-to-1, high-to-0 mapping is used for the utility and IFE
                        // toggles.
                        if (!oPin.State) uiVal = 1;
                        else uiVal = 0;
                    }
                    break;
                case CompDen.CompD1_390: //Toggle IFE/PASS SEAT - ELEC
                    {
                        Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_PASSENGER_OXYGEN_ON;
                        if (!oPin.State) uiVal = 1;
                        else uiVal = 0;
                    }
                    break;
                case CompDen.CompD1_391: // 4 pos for 2 Rotary SW. Send event when changes
                    {
                        if (!oPin.State)
                        {
                            Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_DC_METER_SELECTOR;
                            // The position comes from which pin went low: pin 49 gives 0 and pin
                            // 52 gives 3, so the selector pins must be numbered from 49 upward.
                            uiVal = oPin.IOPinNo - 49;
                        }
                    }
                    break;
                case CompDen.CompD1_392: // 4 pos for 2 Rotary SW. Send event when changes
                    {
                        if (!oPin.State)
                        {
                            Evt = PMDGEvents.EVT_OVERHEAD_AFT_ELEC_AC_METER_SELECTOR;
                            // The AC selector pins start at 57: pin 57 gives 0 and pin 60 gives 3.
                            uiVal = oPin.IOPinNo - 57;
                        }
                    }
                    break;
            }
            // A single send point at the end carries whichever event and value the switch chose.
            if (Evt != PMDGEvents.NONE)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(Evt, uiVal));
            }
        }
    }
}
