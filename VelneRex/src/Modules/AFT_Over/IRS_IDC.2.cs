/*
 * Connects an IRS mode selector hardware panel to two simulator back-ends, X-Plane and FS2020 with
 * PMDG variables. AddComps registers two rotary switches and nine LED buttons, and their CompDen
 * IDs are what every later switch statement matches. On the X-Plane side, annunciator datarefs
 * drive LEDs and toggle-switch datarefs resync the rotaries. Those same dataref handlers also
 * store the last reported position in two fields, which the hardware input handler passes by
 * reference to SendXP_RotPos3. On the FS2020 side, "0"/"1" strings become LED states, selector
 * values resync the rotaries, and a rotary pin going false becomes a selector event whose
 * parameter comes from the pin number.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.Modules.Keyboard;
using GartevoTCP;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class IRS_IDC : SimMod_IDC
    {
        #region Private Variables (#6xx, 200-299)

        /// <summary>
        /// Last selector position reported by X-Plane for the left rotary; it stays 0 until the
        /// first toggle-switch dataref arrives. It is shared between the receive path, which
        /// overwrites it, and the hardware input path, which hands it by reference to
        /// SendXP_RotPos3.
        /// </summary>
        private float irsL_RotPrevPos = 0;
        /// <summary>
        /// Same role as irsL_RotPrevPos, for the right rotary.
        /// </summary>
        private float irsR_RotPrevPos = 0;

        #endregion

        #region Constructor and edit module Parameters

        // CONSTRUCTOR
        public IRS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Base module variables
            Denomination = "IRS Mode Selector Panel";
            // Type is the value the catch blocks and the unmanaged-variable log below print to
            // identify this module.
            Type = SimModType.IRS_IDC;
        }

        #endregion

        /// <summary>
        /// Each CompDen ID registered here is what oPin.ConnectedCompID is compared against and
        /// what SendDigOut targets, so a component left out here cannot be reached by those
        /// switches.
        /// </summary>
        public override void AddComps()
        {
            // CFG5
            AddComp(CompDen.IRS_IDC_ROT_L, CompType.ROT, RotaryType.Pos2Sw);
            AddComp(CompDen.IRS_IDC_ROT_R, CompType.ROT, RotaryType.Pos2Sw);
            AddComp(CompDen.IRS_IDC_BTN_L_Aligning, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_L_AlignFail, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_L_DCOn, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_L_DCFail, CompType.LEDBTN, LedType.Std);
            // Within this class the GPS LED is driven only by the PMDG handler; no X-Plane dataref
            // here maps to it.
            AddComp(CompDen.IRS_IDC_BTN_GPS, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_R_Aligning, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_R_AlignFail, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_R_DCOn, CompType.LEDBTN, LedType.Std);
            AddComp(CompDen.IRS_IDC_BTN_R_DCFail, CompType.LEDBTN, LedType.Std);
        }

        #region Subscribe to DataRefs (XP) & Variables (FS2020)

        /// <summary>
        /// Registers the eight annunciator datarefs and the two IRS toggle-switch datarefs, each
        /// with the same second argument, and then lets the base class add its own subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            // SC Subscriptions
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_align_left,          25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_align_right,         25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_on_dc_left,          25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_on_dc_right,         25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_dc_fail_left,        25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_dc_fail_right,       25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_align_fail_left,     25);
            SubscribeXP(
                ZiboDataRefs.B738_annunciator_irs_align_fail_right,    25);
            // CFG5
            SubscribeXP(
                ZiboDataRefs.B738_toggle_switch_irs_left,              25);
            SubscribeXP(
                ZiboDataRefs.B738_toggle_switch_irs_right,             25);
            // Base
            base.SubscribeXP();
        }

        // AIRCRAFT --> XPLANE
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        // XPLANE --> AIRCRAFT
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception from the LED or rotary updates is caught below and logged, so the
            // caller never sees it.
            try
            {
                // While the module is disabled the dataref is dropped entirely, including the
                // base-class call at the end.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // a b738/annunciator/irs_align_left
                        case ZiboDataRefs.B738_annunciator_irs_align_left:
                            // The float dataref value is passed straight through as the LED state,
                            // with no thresholding here.
                            SendDigOut(CompDen.IRS_IDC_BTN_L_Aligning, CompType.LED, value);
                            break;
                        // a b738/annunciator/irs/align_fail_left
                        case ZiboDataRefs.B738_annunciator_irs_align_fail_left:
                            SendDigOut(CompDen.IRS_IDC_BTN_L_AlignFail, CompType.LED, value);
                            break;
                        // a b738/annunciator/irs_on_dc_left
                        case ZiboDataRefs.B738_annunciator_irs_on_dc_left:
                            SendDigOut(CompDen.IRS_IDC_BTN_L_DCOn, CompType.LED, value);
                            break;

                        // a b738/annunciator/irs_dc_fail_left
                        case ZiboDataRefs.B738_annunciator_irs_dc_fail_left:
                            SendDigOut(CompDen.IRS_IDC_BTN_L_DCFail, CompType.LED, value);
                            break;
                        // a b738/annunciator/irs_align_right
                        case ZiboDataRefs.B738_annunciator_irs_align_right:
                            SendDigOut(CompDen.IRS_IDC_BTN_R_Aligning, CompType.LED, value);
                            break;
                        // a b738/annunciator/irs/align_fail_right
                        case ZiboDataRefs.B738_annunciator_irs_align_fail_right:
                            SendDigOut(CompDen.IRS_IDC_BTN_R_AlignFail, CompType.LED, value);
                            break;
                        // a b738/annunciator/irs_on_dc_right
                        case ZiboDataRefs.B738_annunciator_irs_on_dc_right:
                            SendDigOut(CompDen.IRS_IDC_BTN_R_DCOn, CompType.LED, value);
                            break;

                        // a b738/annunciator/irs_dc_fail_right
                        case ZiboDataRefs.B738_annunciator_irs_dc_fail_right:
                            SendDigOut(CompDen.IRS_IDC_BTN_R_DCFail, CompType.LED, value);
                            break;
                        // CFG5
                        // a b738/toggle_switch/irs_left
                        case ZiboDataRefs.B738_toggle_switch_irs_left:
                            // REC FOR SC
                            irsL_RotPrevPos = value;
                            // The position is recorded before the sync call, so the input handler
                            // compares against the newest X-Plane value. The right and left
                            // commands let the hardware rotary be brought into line with the
                            // simulator.
                            SyncroHW_Rotary_WithXplane(CompDen.IRS_IDC_ROT_L, value,
                                                       ZiboCommands.B738_toggle_switch_irs_L_right,
                                                       ZiboCommands.B738_toggle_switch_irs_L_left, true);
                            break;
                        // a b738/toggle_switch/irs_right
                        case ZiboDataRefs.B738_toggle_switch_irs_right:
                            irsR_RotPrevPos = value;
                            // Same as the left selector, using the right-hand field and commands.
                            SyncroHW_Rotary_WithXplane(CompDen.IRS_IDC_ROT_R, value,
                                                       ZiboCommands.B738_toggle_switch_irs_R_right,
                                                       ZiboCommands.B738_toggle_switch_irs_R_left, true);
                            break;
                        // Datarefs not handled here still reach the base-class call below.
                        default:
                            break;
                    }
                    // SC Related Subscription
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Logs the module type, the message and the failing method instead of rethrowing.
                OnLogMessage(this,
                    new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        // USER --> XP
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is ignored when there is no X-Plane connector or the module is disabled.
                if (null != moXPConnector && Enabled)
                {
                    // A null LocalEP also drops the input, even when a connector exists.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Pins of components other than the two rotaries fall through and do
                        // nothing.
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.IRS_IDC_ROT_L:
                            {
                                // The previous position goes in by reference together with both
                                // turn commands, so SendXP_RotPos3 sees the last position X-Plane
                                // reported.
                                SendXP_RotPos3(oPin, ref irsL_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_L_right,
                                               ZiboCommands.B738_toggle_switch_irs_L_left);
                                break;
                            }
                            case CompDen.IRS_IDC_ROT_R:
                            {
                                SendXP_RotPos3(oPin, ref irsR_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_R_right,
                                               ZiboCommands.B738_toggle_switch_irs_R_left);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this,
                    new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        // POWER MODULE
        public override void SetModPowerXP(float value)
        {
            // Only delegates to the base class; the catch rethrows the same exception unchanged.
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        // UN-SUBSCRIBE XP
        public override void UnSubscribeXP()
        {
            // No module-specific datarefs are removed here; the base class handles unsubscription.
            base.UnSubscribeXP();
        }

        #endregion


        #region Subscribe to DataRefs (XP) & Variables (FS2020)

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal,
            List<PmdgData> AllPmdgData = null)
        {
            // Only "0" and "1" are recognised; any other string, such as "2" or "", leaves Val
            // false and so turns an LED off.
            bool Val = false;
            if (sVal == "0") Val = false;
            else if (sVal == "1") Val = true;
            // The base class sees every variable first, and AllPmdgData is not forwarded (null is
            // passed).
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            switch (iField)
            {
                case PMDG_NG3_SimVar.IRS_ModeSelector_L:
                    // Rotary sync gets the raw string rather than Val, so multi-position selector
                    // values are not collapsed to true/false.
                    SyncroSC_RotPos(CompDen.IRS_IDC_ROT_L, sVal, PMDGEvents.EVT_OH_IRS_SELECTOR_L);
                    break;
                case PMDG_NG3_SimVar.IRS_ModeSelector_R:
                    SyncroSC_RotPos(CompDen.IRS_IDC_ROT_R, sVal, PMDGEvents.EVT_OH_IRS_SELECTOR_R);
                    break;
                case PMDG_NG3_SimVar.IRS_annunGPS:
                    SendDigOut(CompDen.IRS_IDC_BTN_GPS, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunALIGN_L:
                    SendDigOut(CompDen.IRS_IDC_BTN_L_Aligning, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunALIGN_R:
                    SendDigOut(CompDen.IRS_IDC_BTN_R_Aligning, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunON_DC_L:
                    SendDigOut(CompDen.IRS_IDC_BTN_L_DCOn, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunON_DC_R:
                    SendDigOut(CompDen.IRS_IDC_BTN_R_DCOn, CompType.LED, Val);
                    break;
                // The PMDG FAULT annunciators light the AlignFail LEDs on each side.
                case PMDG_NG3_SimVar.IRS_annunFAULT_L:
                    SendDigOut(CompDen.IRS_IDC_BTN_L_AlignFail, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunFAULT_R:
                    SendDigOut(CompDen.IRS_IDC_BTN_R_AlignFail, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunDC_FAIL_L:
                    SendDigOut(CompDen.IRS_IDC_BTN_L_DCFail, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.IRS_annunDC_FAIL_R:
                    SendDigOut(CompDen.IRS_IDC_BTN_R_DCFail, CompType.LED, Val);
                    break;
                default:
                    // Any variable not listed above is logged as not managed rather than ignored
                    // silently.
                    OnLogMessage(this,
                        new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        // UX ==> SIM (PMDG)
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // e stays PMDGEvents.NULL unless a rotary case below replaces it, and eParam stays 0.
            var e = PMDGEvents.NULL;
            uint eParam = 0;
            // The base class processes the pin before this module checks the rotaries.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.IRS_IDC_ROT_L:
                    // Only a pin going false produces an event; the matching true transition is
                    // ignored.
                    if (false == oPin.State)
                    {
                        e = PMDGEvents.EVT_OH_IRS_SELECTOR_L;
                        // The selector position is the pin number counted from 25; for example,
                        // pin 27 gives eParam 2. The subtraction is unsigned, so a pin below 25
                        // would wrap instead of going negative.
                        eParam = oPin.IOPinNo - 25;
                    }

                    break;
                case CompDen.IRS_IDC_ROT_R:
                    if (false == oPin.State)
                    {
                        e = PMDGEvents.EVT_OH_IRS_SELECTOR_R;
                        // The right selector is counted from pin 29; for example, pin 31 gives
                        // eParam 2.
                        eParam = oPin.IOPinNo - 29;
                    }

                    break;
            }

            // An event is raised only when e compares greater than zero, which in this method
            // follows a false state on one of the two rotary pins.
            if (e > 0) OnPmdgEvt(this, new PmdgEvtArgs(e, eParam));
        }

        #endregion
    }
}
