/*
 * Links one overhead panel's hardware to three simulator back-ends: it registers the panel's
 * switches, selector knobs, lamps and numeric displays, shows simulator state on them, and turns
 * hardware input into simulator commands or events. The IFly path uses static mappers
 * (MapIFlyInput, ApplyIFlyData, ApplyIFlyDisplays) that take the location and callbacks as
 * arguments, so they hold no instance state. The X-Plane path subscribes to datarefs and handles
 * them in ReceiveDataFromXplaneServer, where cover, battery-switch and knob positions are kept in
 * fields that ManageSimCardDigInputXP later reads. The FS2020 path maps PMDG_NG3_SimVar fields to
 * lamps, switches and single-digit displays, and maps pin changes to PMDGEvents. The -1 sentinels
 * set in the constructor are set again by UnSubscribeXP, so the cover and battery handshake runs
 * again after each resubscription.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using SimDefinitions;
using SimDefinitions.IFly;
using SimCards;
using VelneRex.Events;
using VelneRex.IFly;

using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Panel module that keeps the hardware and the simulator in step in both directions, with one
    /// set of handlers for each supported back-end.
    /// </summary>
    public class ELEC_IDC : SimMod_IDC
    {
        #region Internal variables
        /// <summary>
        /// Last DC selector position reported by X-Plane, passed by ref to SendXP_RotPos3; -1 until
        /// the first knob dataref arrives.
        /// </summary>
        private float dc_RotPrevPos;
        /// <summary>
        /// Last AC selector position reported by X-Plane, used the same way as dc_RotPrevPos; -1
        /// until the first knob dataref arrives.
        /// </summary>
        private float ac_RotPrevPos;
        /// <summary>
        /// Battery guard cover state from X-Plane: 1 for any positive reading, otherwise the raw
        /// value; -1 while unknown. Passed to the battery-switch sync and to SendXP_SW2P_Pos.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// Last battery_pos value from X-Plane; -1 until one arrives, which decides whether the
        /// cover or the battery dataref performs the guarded sync.
        /// </summary>
        private float dcSW;
        /// <summary>
        /// True until the first cover dataref is handled after construction or UnSubscribeXP, so
        /// the cover case can run a guarded battery sync only once.
        /// </summary>
        private bool mbCover;
        #endregion

        #region IFly

        /// <summary>
        /// Static so it can run without a module instance; a null snapshot passes a null byte
        /// array, and each display group reads a fixed slice of ELEC_LED_TEXT (start 0 len 3, 8/3,
        /// 12/2, 16/2, 19/3).
        /// </summary>
        public static void ApplyIFlyDisplays(IFlyData? snapshot, Action<CompDen, string, short> display)
        {
            byte[] led = snapshot.HasValue ? snapshot.Value.ELEC_LED_TEXT : null;
            IFlyMapping.DisplayGroup(CompDen.ELEC_C_DCMeter_Disp, IFlyMapping.AsciiDisplay(led, 0, 3), display, 0);
            IFlyMapping.DisplayGroup(CompDen.ELEC_C_DCAMPMeter, IFlyMapping.AsciiDisplay(led, 8, 3), display, 0);
            IFlyMapping.DisplayGroup(CompDen.ELEC_C_VOLTMeter, IFlyMapping.AsciiDisplay(led, 12, 2), display, 0);
            IFlyMapping.DisplayGroup(CompDen.ELEC_C_DCVOLTMeter, IFlyMapping.AsciiDisplay(led, 16, 2), display, 0);
            IFlyMapping.DisplayGroup(CompDen.ELEC_C_FREQMeter, IFlyMapping.AsciiDisplay(led, 19, 3), display, 0);
        }

        /// <summary>
        /// Opts this module into the IFly input and output paths.
        /// </summary>
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for switch pins wired to DCR_Values or ACR_Values when position is
        /// negative; every other pin or position returns false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.DCR_Values ||
                    pin.ConnectedPinDen == CompPinDen.ACR_Values))
                return position < 0;
            return false;
        }

        /// <summary>
        /// Passes this module's Location and the pin's component, type, state and tag to the static
        /// mapper.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null when the location is not FWD_OVER and when no rule below matches, so
        /// callers receive no command for unhandled input.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
            CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.FWD_OVER) return null;

            // The three toggle switches send inverted values: pin state true gives 0 and false
            // gives 1. The battery command is the only one that passes 1d as the last argument.
            if (id == CompDen.ELEC_C_Cabin_PWR && type == CompType.Switch && pin == CompPinDen.Sw1_DO1)
                return IFlyMapping.Command("ELECTRICAL_CAB_UTIL_SET", state ? 0 : 1, true, 0d);
            if (id == CompDen.ELEC_C_PCS_PWR && type == CompType.Switch && pin == CompPinDen.Sw1_DO1)
                return IFlyMapping.Command("ELECTRICAL_IFE_PASS_SEAT_SET", state ? 0 : 1, true, 0d);
            if (id == CompDen.ELEC_C_BATT_SWITCH && type == CompType.Switch && pin == CompPinDen.Sw1_DO1)
                return IFlyMapping.Command("ELECTRICAL_BAT_SET", state ? 0 : 1, true, 1d);
            // Selector knobs act only on a pin whose state is false, and the position comes from
            // the pin tag, e.g. tag "3" gives ELECTRICAL_DC_METER_SET 3; a non-numeric tag or one
            // above 7 gives null.
            if (id == CompDen.ELEC_C_DCMeter && type == CompType.Rotary && !state)
            {
                if (int.TryParse(tag, out int dc) && dc >= 0 && dc <= 7)
                    return IFlyMapping.Command("ELECTRICAL_DC_METER_SET", dc, true, 0d);
                return null;
            }
            // Same as the DC knob, except the valid tag range is 0 to 6.
            if (id == CompDen.ELEC_C_ACMeter && type == CompType.Rotary && !state)
            {
                if (int.TryParse(tag, out int ac) && ac >= 0 && ac <= 6)
                    return IFlyMapping.Command("ELECTRICAL_AC_METER_SET", ac, true, 0d);
                return null;
            }
            // The maintenance pushbutton sends its command only on a false state; a true state
            // falls through to null.
            if (id == CompDen.ELEC_C_MaintMode && type == CompType.Pushbutton && pin == CompPinDen.Sw1_DO1 && !state)
                return IFlyMapping.Command("ELECTRICAL_MAINT", 0d, false, 0d);
            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Lamps are set first, then the numeric displays, both from the same snapshot.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
            ReceiveIFlyExtras(data);
        }

        private void ReceiveIFlyExtras(IFlyData? data)
        {
            ApplyIFlyDisplays(data, SetExternalDisplay);
        }

        /// <summary>
        /// Static like the display mapper; with no snapshot every lamp gets false, so a lost data
        /// stream turns all three lamps off.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_OVER) return;
            light(CompDen.ELEC_L_MaintMode, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.ELEC_Light_Status));
            light(CompDen.ELEC_L_BATT_DCHARGE, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.BAT_DISCHARGE_Light_Status));
            light(CompDen.ELEC_L_TR_UNIT, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.TR_UNIT_Light_Status));
        }
        #endregion

        /// <summary>
        /// Last value shown on each display. The -100 start cannot match a real reading, so the
        /// first dataref of each kind is always drawn: the exact != checks and the 0.1/0.2 epsilon
        /// checks against -100 all fail.
        /// </summary>
        private float dc_amp_value = -100;
        private float ac_amp_value = -100;
        private float dc_volt_value = -100;
        private float ac_freq_value = -100;
        private float ac_volt_value = -100;

        /// <summary>
        /// The caller may leave the X-Plane connector null; the X-Plane input handler tests it
        /// before use.
        /// </summary>
        public ELEC_IDC
        (
            CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod,
            string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null
        ) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "AC and DC Metering Panel";
            this.Type = SimModType.ELEC_Mod;

            // The same sentinels are set again in UnSubscribeXP, so both places must change
            // together.
            this.dcCover = -1; // Initialize to an invalid value
            this.dcSW = -1; // Initialize to an invalid value

            this.dc_RotPrevPos = -1; // Initialize to an invalid value
            this.ac_RotPrevPos = -1; // Initialize to an invalid value

            this.mbCover = true;
        }

        /// <summary>
        /// Registers every component the handlers refer to; a component not added here is not
        /// driven by the display, lamp or input code.
        /// </summary>
        public override void AddComps()
        {
            this.AddComp(CompDen.ELEC_C_MaintMode, CompType.Pushbutton, PushbuttonType.Latching);
            
            this.AddComp(CompDen.ELEC_C_Cabin_PWR, CompType.Switch, SwitchType.BaseOnOff);
            this.AddComp(CompDen.ELEC_C_PCS_PWR, CompType.Switch, SwitchType.BaseOnOff);
            this.AddComp(CompDen.ELEC_C_BATT_SWITCH, CompType.Switch, SwitchType.BaseOnOff);

            this.AddComp(CompDen.ELEC_C_DCMeter, CompType.Rotary, RotaryType.R_v2);
            this.AddComp(CompDen.ELEC_C_ACMeter, CompType.Rotary, RotaryType.R_v2);

            this.AddComp(CompDen.ELEC_L_MaintMode, CompType.LED, LedType.White_1011mm);
            this.AddComp(CompDen.ELEC_L_BATT_DCHARGE, CompType.LED, LedType.White_1011mm);
            this.AddComp(CompDen.ELEC_L_TR_UNIT, CompType.LED, LedType.White_1011mm);

            // When moCylaRix is null the comparison is still true, so the multi-digit displays are
            // registered. FS2020 instead gets single-digit displays that are fed one character at
            // a time.
            if (moCylaRix?.GartevoApplication != GartevoApp.FS2020)
            {
                this.AddComp(CompDen.ELEC_C_DCMeter_Disp, CompType.Display, Display7SegType.Sev16_v3);
                this.AddComp(CompDen.ELEC_C_VOLTMeter, CompType.Display, Display7SegType.Sev16_v3);
                this.AddComp(CompDen.ELEC_C_DCVOLTMeter, CompType.Display, Display7SegType.Sev16_v3);
                // ELEC_C_ACMeter_Disp is registered in both branches, because the X-Plane path
                // writes the first AC amp digit to it.
                this.AddComp(CompDen.ELEC_C_ACMeter_Disp, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQMeter, CompType.Display, Display7SegType.FunBoard3Digits_v3);
                this.AddComp(CompDen.ELEC_C_DCAMPMeter, CompType.Display, Display7SegType.FunBoard3Digits_v3);
            }
            else
            { 
                this.AddComp(CompDen.ELEC_C_FREQ_Disp_Hund, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQ_Disp_Deci, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQ_Disp_Unit, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_VOLTMeter_DispD, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_VOLTMeter_DispU, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_DCVOLTM_DispD, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_DCVOLTM_DispU, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_ACMeter_Disp, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQMeter_DispH, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQMeter_DispD, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_FREQMeter_DispU, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_ACMeter_DispH, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_ACMeter_DispD, CompType.Display, Display7SegType.Sev16_v2);
                this.AddComp(CompDen.ELEC_C_ACMeter_DispU, CompType.Display, Display7SegType.Sev16_v2);
            }

        }

        /// <summary>
        /// Each dataref named here must have a matching string case in ReceiveDataFromXplaneServer;
        /// the base subscriptions are added after this module's own.
        /// </summary>
        public override void SubscribeXP()
        {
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
            SubscribeXP(ZiboDataRefs.B738_annunciator_elec, 25);

            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued datarefs are accepted and ignored; this module reacts only to float
        /// values.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Does nothing while the module is disabled. Otherwise it dispatches on the dataref path,
        /// then passes every dataref to the base handler, and logs any exception rather than
        /// rethrowing it.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float mfDispVal = 0f;
            string strDispVal = "";
            string strN;

            try
            {
                if (this.Enabled == true)
                {
                    switch (dataref)
                    {
                        // Cover and battery datarefs can arrive in either order. Whichever of the
                        // two arrives second after a reset runs the sync that includes the guard
                        // cover, and the first one does not.
                        case "laminar/B738/button_switch/cover_position[2]":

                            if (value > 0)
                            {
                                this.dcCover = 1;
                            }
                            else
                            {
                                this.dcCover = value;
                            }


                            // If the battery position is already known and this is the first cover
                            // update since the reset, the switch is synced together with the
                            // cover. The new cover value is passed as well as the stored dcSW.
                            if ((this.dcSW > -1) && (this.mbCover == true))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ELEC_C_BATT_SWITCH, this.dcSW, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, value, ZiboCommands.B738_button_switch_cover02, false);
                            }
                            // Cleared even when no sync ran, so later cover changes only update
                            // dcCover.
                            this.mbCover = false;

                            break;

                        case "laminar/B738/dc_amp_value":

                            // Zero bypasses the epsilon check, so the display always returns to 0
                            // and the cache is set to 0 for the next comparison.
                            if (value != 0)
                            {

                                // A reading that ApproximatelyEqualEpsilon matches within 0.2 of
                                // the last shown value is dropped, and the cache is not updated.
                                if (SimDefs.ApproximatelyEqualEpsilon(value, this.dc_amp_value, 0.2f) == true)
                                {
                                    break;
                                }
                                else
                                {
                                    this.dc_amp_value = value;

                                    // Reduces the amp reading to at most two leading characters of
                                    // value.ToString() (current culture). For example, 12.5 gives
                                    // "12.5", then "12.", then "12", which shows as 12. A comma
                                    // becomes a point, so a comma-decimal culture gives the same digits.
                                    if(value.ToString().Length > 2)
                                    {
                                        // For a negative reading the truncation keeps the sign,
                                        // e.g. -5.3 gives "-5." and then "-5", which parses to -5.
                                        strN = value.ToString().Substring(0, 3);
                                    }
                                    else
                                    {
                                        strN = value.ToString();
                                    }

                                    strN = strN.Replace(",", ".");

                                    if (strN.Length > 2)
                                    {
                                        strN = strN.Substring(0, 2);
                                    }

                                    // Parsed with the invariant culture because the comma has
                                    // already been replaced by a point.
                                    mfDispVal = float.Parse(strN, NumberFormatInfo.InvariantInfo);

                                    SetModDisplays(CompDen.ELEC_C_DCMeter_Disp, mfDispVal, " ", 2, iPointPos: 1);

                                }

                            }
                            else
                            {
                                this.dc_amp_value = value;
                                SetModDisplays(CompDen.ELEC_C_DCMeter_Disp, 0f, " ", 2, iPointPos: 1);
                            }


                            break;

                        case "laminar/B738/ac_amp_value":

                            strDispVal = "";

                            // Any reading of zero or below takes the else branch and clears both
                            // displays.
                            if (value > 0)
                            {

                                // The change threshold is 0.1 here, tighter than the 0.2 used for
                                // DC amps.
                                if (SimDefs.ApproximatelyEqualEpsilon(value, this.ac_amp_value, 0.1f) == true)
                                {
                                    break;
                                }
                                else
                                {
                                    this.ac_amp_value = value;

                                    // The reading's text is split in two: the first character goes
                                    // to ELEC_C_ACMeter_Disp and the next up to three characters
                                    // go to ELEC_C_DCVOLTMeter. For example, 12.5 gives "1" and
                                    // "2.5", so 1 and 2.5 are shown; 5.5 gives "5" and ".5", which
                                    // parses to 0.5.
                                    if (value.ToString().Length > 2)
                                    {
                                        strN = value.ToString().Substring(0, 1);
                                        strDispVal = value.ToString().Substring(1, Math.Min(3, value.ToString().Length - 1));

                                        mfDispVal = float.Parse(strN, NumberFormatInfo.InvariantInfo);
                                        SetModDisplays(CompDen.ELEC_C_ACMeter_Disp, mfDispVal, " ", 1);
                                    }
                                    else
                                    {
                                        // A reading of one or two characters, e.g. 7, goes only to
                                        // ELEC_C_DCVOLTMeter, and ELEC_C_ACMeter_Disp keeps its
                                        // previous content.
                                        strDispVal = value.ToString();
                                    }

                                    mfDispVal = float.Parse(strDispVal, NumberFormatInfo.InvariantInfo);
                                    SetModDisplays(CompDen.ELEC_C_DCVOLTMeter, mfDispVal, "", 2, iPointPos: 1);
                                }

                            }
                            else
                            {
                                // The cache is set to the non-positive value, so the next positive
                                // reading is always shown.
                                this.ac_amp_value = value;
                                SetModDisplays(CompDen.ELEC_C_DCVOLTMeter, 0f, " ", 2, iPointPos: 1);
                                SetModDisplays(CompDen.ELEC_C_ACMeter_Disp, 0f, 0, true);

                            }

                            break;

                        case "laminar/B738/dc_volt_value":

                            // Exact comparison: any change, however small, redraws the display,
                            // and the cache is updated whether or not it changed.
                            if (value != this.dc_volt_value)
                            {
                                SetModDisplays(CompDen.ELEC_C_VOLTMeter, value, " ", 2);
                            }

                            this.dc_volt_value = value;
                            break;


                        case "laminar/B738/ac_freq_value":

                            if (value != this.ac_freq_value)
                            {
                                // The AC frequency reading is drawn on the component registered as
                                // ELEC_C_DCAMPMeter.
                                SetModDisplays(CompDen.ELEC_C_DCAMPMeter, value, " ", 2);
                            }

                            this.ac_freq_value = value;
                            break;


                        case "laminar/B738/ac_volt_value":

                            if (value != this.ac_volt_value)
                            { 
                                // The AC voltage reading is drawn on the component registered as
                                // ELEC_C_FREQMeter.
                                SetModDisplays(CompDen.ELEC_C_FREQMeter, value, " ", 2);
                            }

                            this.ac_volt_value = value;

                            break;

                        case "laminar/B738/annunciator/bat_discharge":

                            // Positive values are clamped to 1 before being sent to the lamp; zero
                            // and negative values pass through unchanged.
                            if (value > 0)
                            {
                                value = 1;
                            }

                            SendDigOut(CompDen.ELEC_L_BATT_DCHARGE, CompType.Light, value);

                            break;

                        case "laminar/B738/annunciator/tr_unit":
                           
                            // Unlike the other two annunciators, this value is sent without
                            // clamping.
                            SendDigOut(CompDen.ELEC_L_TR_UNIT, CompType.Light, value);

                            break;


                        case "laminar/B738/annunciator/elec":

                            if (value > 0)
                            {
                                value = 1;
                            }

                            SendDigOut(CompDen.ELEC_L_MaintMode, CompType.Light, value);

                            break;

                        case "laminar/B738/toggle_switch/cab_util_pos":

                            // The cabin-power switch has a single toggle command; the sync helper
                            // receives the sim position and compares it with the hardware switch.
                            SyncroHW_Switch2P_WithXplane(CompDen.ELEC_C_Cabin_PWR, value, ZiboCommands.B738_autopilot_cab_util_toggle, true);

                            break;

                        case "laminar/B738/toggle_switch/ife_pass_seat_pos":

                            SyncroHW_Switch2P_WithXplane(CompDen.ELEC_C_PCS_PWR, value, ZiboCommands.B738_autopilot_ife_pass_seat_toggle, true);

                            break;

                        case "laminar/B738/electric/battery_pos":

                            // Cover known and no battery position yet: the first battery position
                            // is synced together with the stored cover state. Any other case uses
                            // the unguarded overload.
                            if ((this.dcCover > -1) && (this.dcSW == -1))
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ELEC_C_BATT_SWITCH, value, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, this.dcCover, ZiboCommands.B738_button_switch_cover02, false);
                            }
                            else
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ELEC_C_BATT_SWITCH, value, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, false, true);
                            }

                            // Stored after the sync, so a first battery dataref still sees dcSW ==
                            // -1 in the test above.
                            this.dcSW = value;

                            break;

                        case "laminar/B738/knob/dc_power":

                            Console.WriteLine("B738_knob_dc_power: " + value.ToString());

                            // Stored before the hardware sync so that SendXP_RotPos3 compares
                            // later knob moves with the position X-Plane last reported.
                            this.dc_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.ELEC_C_DCMeter, value, ZiboCommands.B738_knob_dc_power_up, ZiboCommands.B738_knob_dc_power_dn, true);
                            break;

                        case "laminar/B738/knob/ac_power":
                            this.ac_RotPrevPos = value;

                            SyncroHW_Rotary_WithXplane(CompDen.ELEC_C_ACMeter, value, ZiboCommands.B738_knob_ac_power_up, ZiboCommands.B738_knob_ac_power_dn, true);
                            break;
                    };

                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (System.Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }


        }

        /// <summary>
        /// Sends commands only when a connector exists, the module is enabled and the connector has
        /// a local endpoint; otherwise pin changes are ignored without logging.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if ((this.moXPConnector != null) && (this.Enabled == true))
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.ELEC_C_MaintMode:

                                // The command starts on a false pin state and ends on a true one,
                                // so it stays active while the pin is false.
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(ZiboDataRefs.B738_button_nd_max_range);
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(ZiboDataRefs.B738_button_nd_max_range);
                                }

                                break;

                            case CompDen.ELEC_C_BATT_SWITCH:
                                // Passes the stored cover state so the helper can include the
                                // guard command ZiboCommands.B738_button_switch_cover02.
                                SendXP_SW2P_Pos(oPin, ZiboCommands.B738_switch_battery_up, ZiboCommands.B738_switch_battery_dn, dcCover, ZiboCommands.B738_button_switch_cover02);
                                break;

                            case CompDen.ELEC_C_Cabin_PWR:

                                // The toggle is sent on every pin change, whatever the state, so
                                // hardware and sim stay aligned only if they start in agreement;
                                // the cab_util dataref sync handles the mismatch case.
                                this.moXPConnector?.SendCommand(ZiboCommands.B738_autopilot_cab_util_toggle);
                                break;

                            case CompDen.ELEC_C_PCS_PWR:
                                this.moXPConnector?.SendCommand(ZiboCommands.B738_autopilot_ife_pass_seat_toggle);
                                break;

                            case CompDen.ELEC_C_DCMeter:

                                // The previous-position field is passed by ref so the helper can
                                // read it to pick up or down commands and update it.
                                this.SendXP_RotPos3(oPin, ref this.dc_RotPrevPos, ZiboCommands.B738_knob_dc_power_up, ZiboCommands.B738_knob_dc_power_dn);

                                break;

                            case CompDen.ELEC_C_ACMeter:

                                this.SendXP_RotPos3(oPin, ref this.ac_RotPrevPos, ZiboCommands.B738_knob_ac_power_up, ZiboCommands.B738_knob_ac_power_dn);

                                break;

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }

        }

        /// <summary>
        /// Calls the base first, then, when Power is 1, reads four datarefs directly so the
        /// displays fill at once instead of waiting for the next update.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float mfValue = 0.0f;

            try
            {
                base.SetModPowerXP(value);

                if (this.Power == 1)
                {
                    mfValue = this.moXPConnector.GetDataRefVal("laminar/B738/dc_amp_value");
                    // A result equal to float.MinValue is skipped, leaving that display as it was.
                    // These refreshes use point position 0, while the dataref handler uses 1 for
                    // DC amps.
                    if (mfValue > float.MinValue) { SetModDisplays(CompDen.ELEC_C_DCMeter_Disp, mfValue, "", 2, iPointPos: 0); }
                    mfValue = this.moXPConnector.GetDataRefVal("laminar/B738/dc_volt_value");
                    if (mfValue > float.MinValue) { SetModDisplays(CompDen.ELEC_C_VOLTMeter, mfValue, " ", 2, iPointPos: 0); }
                    mfValue = this.moXPConnector.GetDataRefVal("laminar/B738/ac_freq_value");
                    if (mfValue > float.MinValue) { SetModDisplays(CompDen.ELEC_C_DCAMPMeter, mfValue, " ", 2, iPointPos: 0); }
                    mfValue = this.moXPConnector.GetDataRefVal("laminar/B738/ac_volt_value");
                    if (mfValue > float.MinValue) { SetModDisplays(CompDen.ELEC_C_FREQMeter, mfValue, " ", 2, iPointPos: 0); }

                }
                else
                {
                    // Without power every display on this module's board is blanked.
                    SimCardsMger.SendAllDisp_ActiveBoards(0, false, GetSimCardMB().Den);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            this.dcCover = -1; // Initialize to an invalid value
            this.dcSW = -1; // Initialize to an invalid value

            this.dc_RotPrevPos = -1; // Initialize to an invalid value
            this.ac_RotPrevPos = -1; // Initialize to an invalid value

            this.mbCover = true;
        }

        /// <summary>
        /// Converts sVal to a bool for the lamp cases: "1" is true, "0" is false, and any other
        /// string stays false. The base receives the field and value but not the list.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bVal = false;

                if (sVal == "0")
                {
                    bVal = false;
                }
                else if (sVal == "1")
                {
                    bVal = true;
                }

                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.Battery_Switch:
                        // The battery switch is synced through the guarded helper, which uses both
                        // the guard event and the switch event.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.ELEC_C_BATT_SWITCH, PMDGEvents.EVT_OH_ELEC_BATTERY_SWITCH_GUARD, PMDGEvents.EVT_OH_ELEC_BATTERY_SWITCH, false, false);
                        break;

                    case PMDG_NG3_SimVar.Cabin_Util_Switch:
                        SyncroSC_ToggleSW_2P(CompDen.ELEC_C_Cabin_PWR, PMDGEvents.EVT_OH_ELEC_CAB_UTIL, false, 1);
                        break;

                    case PMDG_NG3_SimVar.IFE_Passenger_Seat_Swt:
                        SyncroSC_ToggleSW_2P(CompDen.ELEC_C_PCS_PWR, PMDGEvents.EVT_OH_ELEC_IFE_PASSENGER_SEATS, false, 1);
                        break;

                    case PMDG_NG3_SimVar.DC_METER_SELECTOR:
                        SyncroSC_RotPos(CompDen.ELEC_C_DCMeter, sVal, PMDGEvents.EVT_OH_DC_METER_SELECTOR, false, false);
                        break;

                    case PMDG_NG3_SimVar.AC_METER_SELECTOR:
                        SyncroSC_RotPos(CompDen.ELEC_C_ACMeter, sVal, PMDGEvents.EVT_OH_AC_METER_SELECTOR, false, false);
                        break;

                    case PMDG_NG3_SimVar.BATT_DISCHARGE_Light:
                        SendDigOut(CompDen.ELEC_L_BATT_DCHARGE, CompType.Light, bVal);
                        break;

                    case PMDG_NG3_SimVar.TR_UNIT_Light:
                        SendDigOut(CompDen.ELEC_L_TR_UNIT, CompType.Light, bVal);
                        break;

                    case PMDG_NG3_SimVar.ELEC_Light:
                        SendDigOut(CompDen.ELEC_L_MaintMode, CompType.Light, bVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_2:
                        // The second and third DC amp characters go to the FREQ_Disp_Deci and
                        // FREQ_Disp_Hund digits; DC_AMPS_1 is in the ignored list below.
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_FREQ_Disp_Deci, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_3:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_FREQ_Disp_Hund, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_1:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_ACMeter_DispU, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_2:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_ACMeter_DispD, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_3:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_ACMeter_DispH, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_5:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_VOLTMeter_DispU, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_6:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_VOLTMeter_DispD, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_9:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_DCVOLTM_DispU, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_10:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_DCVOLTM_DispD, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_1:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_FREQMeter_DispU, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_2:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_FREQMeter_DispD, sVal);
                        break;

                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_3:
                        SetPmdgDisplayCharacter(CompDen.ELEC_C_FREQMeter_DispH, sVal);
                        break;

                    // These fields are acknowledged and ignored so they are not logged. Any field
                    // that is neither handled nor listed here reaches the default branch and
                    // produces a log message.
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_Segment1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_Segment2:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_Segment3:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_Segment4:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_AMPS_Segment5:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment2:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_Segment1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_Segment2:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_DC_Segment1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment1:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment2:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment3:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment4:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment5:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment3:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment4:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_CHAR_4:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_Segment3:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_DC_CHAR_8:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_DC_Segment2:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_DC_Segment3:
                    case PMDG_NG3_SimVar.PMDG_NG3_LED_GEAR_Transit:
                    case PMDG_NG3_SimVar.PMDG_NG3_LED_L_Clk_Minute:
                    case PMDG_NG3_SimVar.PMDG_NG3_LED_L_Clk_Hour:
                    case PMDG_NG3_SimVar.PMDG_NG3_LED_R_Clk_Minute:
                    case PMDG_NG3_SimVar.PMDG_NG3_LED_R_Clk_Hour:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_7:
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_CHAR_11:
                        break;
                    default: OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false)); break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }

        }

        /// <summary>
        /// Converts one pin change into at most one simulator event, plus extra guard events for
        /// the battery switch. A null pin is logged and ignored before the base sees it.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {

            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", this.Type), false));
                    return;
                }

                // NO_EVENT marks a case that chose not to send; the final check relies on every
                // real event comparing greater than NO_EVENT.
                PMDGEvents iEvent = PMDGEvents.NO_EVENT;
                uint dValue = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ELEC_C_MaintMode:

                        // Only a false pin state produces an event; a true state leaves iEvent as
                        // NO_EVENT.
                        if (oPin.State == false)
                        {
                            iEvent = PMDGEvents.EVT_OH_ELEC_MAINT_CLOCK_NORMAL;
                            dValue = 536870912;
                        }

                        break;

                    case CompDen.ELEC_C_BATT_SWITCH:

                        // False state: the guard event is sent with 1, then the switch event with
                        // 0 is sent at the end. True state: only the guard event with 0 is sent,
                        // because iEvent stays NO_EVENT.
                        if (oPin.State == false)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_BATTERY_SWITCH_GUARD, 1));
                            dValue = 0;
                            iEvent = PMDGEvents.EVT_OH_ELEC_BATTERY_SWITCH;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_BATTERY_SWITCH_GUARD, 0));
                            dValue = 0;
                        }

                        break;

                    case CompDen.ELEC_C_Cabin_PWR:

                        iEvent = PMDGEvents.EVT_OH_ELEC_CAB_UTIL;
                        // Inverted mapping: pin state false sends 1 and true sends 0, the same as
                        // the IFly mapping.
                        if (oPin.State == false)
                        {
                            dValue = 1;
                        }
                        else
                        {
                            dValue = 0;
                        }

                        break;

                    case CompDen.ELEC_C_PCS_PWR:

                        iEvent = PMDGEvents.EVT_OH_ELEC_IFE_PASSENGER_SEATS;
                        if (oPin.State == false)
                        {
                            dValue = 1;
                        }
                        else
                        {
                            dValue = 0;
                        }

                        break;

                    case CompDen.ELEC_C_DCMeter:
                        // Only a false pin whose tag gives a position from 0 to 7 sends the
                        // selector event; otherwise nothing is sent.
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 0, 7, 0, out dValue))
                        {
                            iEvent = PMDGEvents.EVT_OH_DC_METER_SELECTOR;
                        }
                        break;

                    case CompDen.ELEC_C_ACMeter:
                        // Same as the DC selector, with the range 0 to 6.
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 0, 6, 0, out dValue))
                        {
                            iEvent = PMDGEvents.EVT_OH_AC_METER_SELECTOR;
                        }
                        break;

                }

                if (iEvent > PMDGEvents.NO_EVENT) 
                { 
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvent, dValue)); 
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }


        /// <summary>
        /// Accepts only integer strings from 0 to 65535 so the cast to char cannot wrap; anything
        /// else is logged and the display is left unchanged.
        /// </summary>
        private void SetPmdgDisplayCharacter(CompDen component, string value)
        {
            if (!int.TryParse(value, out int iVal) || iVal < 0 || iVal > ushort.MaxValue)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(String.Format("{0}: invalid display character value '{1}' for {2}", this.Type, value, component), false));
                return;
            }

            SetModDisplays(component, (char)iVal, false, false);
        }

        /// <summary>
        /// Hands power handling to the shared helper, together with five SimVars that this module
        /// names to it.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(miField, value, oListVars2, true,
                PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_DC_FREQ_Segment5, PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment3,
                PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_AC_METER_Segment4, PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_CHAR_4, PMDG_NG3_SimVar.PMDG_NG3_DATA_LEFT_VOLTS_AC_Segment3);
        }
    }
}
