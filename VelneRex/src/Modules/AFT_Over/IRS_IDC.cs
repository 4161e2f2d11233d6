/*
 * Drives an IRS mode selector panel with two 12-step rotary selectors and nine amber annunciators,
 * on three simulator paths. On the X-Plane path it subscribes to annunciator and selector datarefs
 * and mirrors annunciator values onto LEDs. It also keeps the last selector position the simulator
 * reported in a per-side field, which ManageSimCardDigInputXP passes by reference when a hardware
 * rotary moves. On the FS2020 path, incoming string fields become LED states or selector resyncs,
 * rotary presses become PMDG events, and SetModPowerSC replays stored fields after power-up. On
 * the iFly path, selector positions map to mode-set commands and an optional snapshot drives the
 * same annunciators, only for the Behind location.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class IRS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last left selector position received from the irs_left dataref. It is written in
        /// ReceiveDataFromXplaneServer before the hardware resync and passed by ref to
        /// SendXP_RotPos3 when the left rotary pin changes, so both paths share one value.
        /// </summary>
        private float irsL_RotPrevPos;
        /// <summary>
        /// Right-side counterpart of irsL_RotPrevPos, fed by the irs_right dataref and used by the
        /// right rotary input.
        /// </summary>
        private float irsR_RotPrevPos;

        public override bool SupportsIFly => true;

        /// <summary>
        /// True only for a selector pin on IFly_Baud or IFly_Mode with a negative position. For
        /// example, position -1 (the MapIFlyInput default) on IFly_Mode gives true, position 0
        /// gives false, and any rotary or annunciator pin gives false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Selector &&
                   (pin.ConnectedPinDen == CompPinDen.IFly_Baud ||
                    pin.ConnectedPinDen == CompPinDen.IFly_Mode) &&
                   position < 0;
        }

        /// <summary>
        /// Maps the IRS L/R mode selectors onto the iEFB combined IRS setting words.
        /// The tag carries the resolved position 0-3.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Forwards the pin's fields to the static mapper so the same mapping can run without a
            // module instance; direction and position are passed on although the mapper does not
            // read them.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Maps the IRS_IDC L/R mode selectors onto the iEFB combined IRS setting
        /// words.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
                                                    CompPinDen pin, bool state, string tag,
                                                    int direction = 0, int position = -1)
        {
            // Any location other than Behind yields no command, so the mapping applies to one
            // panel placement only.
            if (location != ModLoc.Behind) return null;

            // Acts only when the left rotary pin's state is false; the true edge of the same pin
            // returns null.
            if (id == CompDen.IDC_IRS_IRSL_RSW && type == CompType.Rotary && !state)
            {
                // The tag must parse as an integer from 0 to 3. Tag "2" sends FMS_IRS_L_MODE_SET
                // with 2, while "4", "-1" or a non-numeric tag returns null instead of a clamped
                // value.
                if (int.TryParse(tag, out int mode) && mode >= 0 && mode <= 3)
                    return IFlyMapping.Command("FMS_IRS_L_MODE_SET", mode, true);
                return null;
            }
            // Same state and tag rule as the left selector, sending FMS_IRS_R_MODE_SET for the
            // right rotary.
            if (id == CompDen.IDC_IRS_IRSR_RSW && type == CompType.Rotary && !state)
            {
                if (int.TryParse(tag, out int mode) && mode >= 0 && mode <= 3)
                    return IFlyMapping.Command("FMS_IRS_R_MODE_SET", mode, true);
                return null;
            }

            // Annunciators and any other component produce no iFly command.
            return null;
        }

        /// <summary>
        /// Applies an authoritative iEFB snapshot to the IRS L/R annunciators: the
        /// per-ADIRU IRS align / fault / On DC / DC Fail warnings and the GPS label.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Routes each computed lamp state to SetExternalLight for this module's location.
            ApplyIFlyData(Location, data,
                delegate(CompDen id, bool value) { SetExternalLight(id, value); });
        }

        /// <summary>
        /// Applies an authoritative iEFB snapshot to the IRS L/R annunciators:
        /// per-ADIRU IRS align / fault / On DC / DC Fail warnings and the GPS label.
        /// Without a snapshot all of them are switched off.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.Behind) return;

            // With no snapshot, GetValueOrDefault supplies a default struct whose fields never
            // decide a lamp, because every lamp is ANDed with hasData. All nine lights are
            // therefore switched off instead of being left as they were.
            bool hasData = snapshot.HasValue;
            IFlyData data = snapshot.GetValueOrDefault();

            // Index 0 of each status array drives the left-side lamp and index 1 the right-side
            // lamp. Every lamp is written on each call, so one snapshot fully replaces the
            // previous lamp state.
            light(CompDen.IDC_IRS_IRSL_ALIGN, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_ALIGN_Light_Status, 0)));
            light(CompDen.IDC_IRS_IRSR_ALIGN, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_ALIGN_Light_Status, 1)));
            light(CompDen.IDC_IRS_IRSL_FAIL, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_FAULT_Light_Status, 0)));
            light(CompDen.IDC_IRS_IRSR_FAIL, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_FAULT_Light_Status, 1)));
            light(CompDen.IDC_IRS_IRSL_ONDC, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_ON_DC_Light_Status, 0)));
            light(CompDen.IDC_IRS_IRSR_ONDC, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_ON_DC_Light_Status, 1)));
            light(CompDen.IDC_IRS_IRSL_DCFAIL, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_DC_FAIL_Light_Status, 0)));
            light(CompDen.IDC_IRS_IRSR_DCFAIL, hasData && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.IRS_DC_FAIL_Light_Status, 1)));
            // GPS is one shared lamp read from a scalar status rather than from an array.
            light(CompDen.IDC_IRS_GPS, hasData && IFlyMapping.Lamp(data.GPS_Light_Status));
        }

        /// <summary>
        /// Sets the display name and module type after the base constructor runs. The X-Plane
        /// connector defaults to null, in which case ManageSimCardDigInputXP ignores all input.
        /// </summary>
        public IRS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) :
                                            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "IRS Mode Selector Panel";
            Type = SimModType.IDC_IRS;
        }

        public override void AddComps()
        {
            // Both selectors use the 30-degree 12-step wafer type, while the FS2020 input path
            // passes 3 as the position limit to TryGetTaggedRotaryPosition.
            AddComp(CompDen.IDC_IRS_IRSL_RSW, CompType.Rotary, RotaryType.WaferRot_30deg_12Steps);
            AddComp(CompDen.IDC_IRS_IRSR_RSW, CompType.Rotary, RotaryType.WaferRot_30deg_12Steps);

            // Registered as amber warning annunciators, while the simulator handlers below address
            // them with CompType.Led.
            AddComp(CompDen.IDC_IRS_IRSL_ALIGN, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSL_FAIL, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSL_ONDC, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSL_DCFAIL, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_GPS, CompType.Annunciator, LedType.Warning_Amber);

            AddComp(CompDen.IDC_IRS_IRSR_ALIGN, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSR_FAIL, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSR_ONDC, CompType.Annunciator, LedType.Warning_Amber);
            AddComp(CompDen.IDC_IRS_IRSR_DCFAIL, CompType.Annunciator, LedType.Warning_Amber);
        }

        public override void SubscribeXP()
        {
            // Nine annunciator datarefs and the two selector datarefs, each with the same second
            // argument 25. A dataref only has an effect if ReceiveDataFromXplaneServer has a case
            // for it.
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_align_left, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_align_right, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_on_dc_left, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_on_dc_right, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_dc_fail_left, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_dc_fail_right, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_align_fail_left, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_irs_align_fail_right, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_gps, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_left, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_right, 25);
            // The base subscriptions are added after this module's own.
            base.SubscribeXP();
        }

        /// <summary>
        /// String values carry nothing this panel uses; all IRS datarefs arrive through the float
        /// overload.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            //Nothing to do
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // When disabled, neither this switch nor the base handler runs, so updates
                // arriving meanwhile are dropped.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_irs_align_left:
                            // The float value goes unchanged to the LED output; the other
                            // annunciator cases follow the same pattern.
                            SendDigOut(CompDen.IDC_IRS_IRSL_ALIGN, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_align_fail_left:
                            SendDigOut(CompDen.IDC_IRS_IRSL_FAIL, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_on_dc_left:
                            SendDigOut(CompDen.IDC_IRS_IRSL_ONDC, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_dc_fail_left:
                            SendDigOut(CompDen.IDC_IRS_IRSL_DCFAIL, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_gps:
                            SendDigOut(CompDen.IDC_IRS_GPS, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_align_right:
                            SendDigOut(CompDen.IDC_IRS_IRSR_ALIGN, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_align_fail_right:
                            SendDigOut(CompDen.IDC_IRS_IRSR_FAIL, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_on_dc_right:
                            SendDigOut(CompDen.IDC_IRS_IRSR_ONDC, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_irs_dc_fail_right:
                            SendDigOut(CompDen.IDC_IRS_IRSR_DCFAIL, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_irs_left:
                            // Stores the simulator's position before resyncing the hardware, so
                            // the next hardware move hands SendXP_RotPos3 the position the
                            // simulator last reported.
                            irsL_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_IRS_IRSL_RSW, value, ZiboCommands.B738_toggle_switch_irs_L_right, ZiboCommands.B738_toggle_switch_irs_L_left, true);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_irs_right:
                            // Same order for the right selector: store the reported position
                            // first, then resync.
                            irsR_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.IDC_IRS_IRSR_RSW, value, ZiboCommands.B738_toggle_switch_irs_R_right, ZiboCommands.B738_toggle_switch_irs_R_left, true);
                            break;
                    }

                    // Every dataref, matched by the switch or not, is also passed to the base
                    // handler.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the method name and not rethrown, so one failing
                // update does not stop later ones.
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ReceiveDataFromXplaneServer: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored rather than reaching the switch.
                if (oPin == null) { OnLogMessage(this, new FsLogEventArgs(Type.ToString() + ": null BoardPin received in ManageSimCardDigInputXP")); return; }
                // Input is handled only with a connector present, the module enabled and a
                // non-null local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.IDC_IRS_IRSL_RSW:
                                // The ref argument lets SendXP_RotPos3 read and update the shared
                                // left position, the same field the dataref handler writes.
                                SendXP_RotPos3(oPin, ref irsL_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_L_right, ZiboCommands.B738_toggle_switch_irs_L_left);
                                break;

                            case CompDen.IDC_IRS_IRSR_RSW:
                                SendXP_RotPos3(oPin, ref irsR_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_R_right, ZiboCommands.B738_toggle_switch_irs_R_left);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ManageSimCardDigInputXP: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Any exception from the base goes to the caller unchanged, unlike the logging
                // handlers in this class.
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, System.Collections.Generic.List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bVal = false;

                // Only the exact strings "0" and "1" set the flag. Anything else, such as "2" or
                // an empty string, leaves it false, so a lamp field with such a value is switched
                // off.
                if (sVal == "0") bVal = false; else if (sVal == "1") bVal = true;

                // The base handler sees every field before the switch, and receives null instead
                // of AllPmdgData.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.IRS_OnDC_annunIRS_L:
                        SendDigOut(CompDen.IDC_IRS_IRSL_ONDC, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_OnDC_annunIRS_R:
                        SendDigOut(CompDen.IDC_IRS_IRSR_ONDC, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Fault_Fault_L:
                        SendDigOut(CompDen.IDC_IRS_IRSL_FAIL, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Fault_Fault_R:
                        SendDigOut(CompDen.IDC_IRS_IRSR_FAIL, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_DCFAIL_annunIRS_L:
                        SendDigOut(CompDen.IDC_IRS_IRSL_DCFAIL, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_DCFAIL_annunIRS_R:
                        SendDigOut(CompDen.IDC_IRS_IRSR_DCFAIL, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Align_annunIRS_L:
                        SendDigOut(CompDen.IDC_IRS_IRSL_ALIGN, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Align_annunIRS_R:
                        SendDigOut(CompDen.IDC_IRS_IRSR_ALIGN, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Align_annunGPS:
                        SendDigOut(CompDen.IDC_IRS_GPS, CompType.Led, bVal);
                        break;

                    case PMDG_NG3_SimVar.IRS_Switch_Selector_L:
                        // Selector fields pass the raw string, not the boolean, together with the
                        // PMDG event for that side.
                        SyncroSC_RotPos(CompDen.IDC_IRS_IRSL_RSW, sVal, PMDGEvents.EVT_MIP_IRS_LEFT);
                        break;

                    case PMDG_NG3_SimVar.IRS_Switch_Selector_R:
                        SyncroSC_RotPos(CompDen.IDC_IRS_IRSR_RSW, sVal, PMDGEvents.EVT_MIP_IRS_RIGHT);
                        break;

                    default:
                        // Fields without a case here are only logged.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ReceivePmdgDataFromFS2020Server: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null) { OnLogMessage(this, new FsLogEventArgs(Type.ToString() + ": null BoardPin received in ManageSimCardDigInputFS2020")); return; }

                PMDGEvents iEvent = PMDGEvents.EVT_UNKNOWN;
                uint uVal = 0;

                // The base handler runs first for every non-null pin.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.IDC_IRS_IRSL_RSW:
                        // An event is prepared only when the pin state is false and
                        // TryGetTaggedRotaryPosition, given 3 as its limit, succeeds. Its output
                        // position becomes the event value.
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, 3, out uVal))
                            iEvent = PMDGEvents.EVT_MIP_IRS_LEFT;
                        break;

                    case CompDen.IDC_IRS_IRSR_RSW:
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, 3, out uVal))
                            iEvent = PMDGEvents.EVT_MIP_IRS_RIGHT;
                        break;
                }

                // Pins that matched no case, or failed the checks, leave iEvent at EVT_UNKNOWN.
                // The event is raised only when the numeric value of iEvent is above zero.
                if ((uint)iEvent > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvent, uVal));
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ManageSimCardDigInputFS2020: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, System.Collections.Generic.List<PmdgData> oListVars2 = null)
        {
            // Returns early whenever ApplyPmdgModulePower reports false; IRS_POWER_OFF is the
            // field passed to it for this module.
            if (!ApplyPmdgModulePower(miField, value, oListVars2, false,
                    PMDG_NG3_SimVar.IRS_POWER_OFF))
                return;
            // Only at exactly full power (1) are the fields replayed from oListVars2: the two
            // selectors first, then the GPS and eight IRS annunciator fields. Any other power
            // value replays nothing.
            if (Power == 1F)
            {
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Switch_Selector_L);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Switch_Selector_R);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Align_annunGPS);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Align_annunIRS_L);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Align_annunIRS_R);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_OnDC_annunIRS_L);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_OnDC_annunIRS_R);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Fault_Fault_L);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_Fault_Fault_R);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_DCFAIL_annunIRS_L);
                ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.IRS_DCFAIL_annunIRS_R);
            }
        }
    }
}
