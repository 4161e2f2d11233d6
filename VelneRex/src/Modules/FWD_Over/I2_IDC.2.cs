/*
 * Connects a physical navigation control panel to two simulators. The panel has four
 * three-position toggle switches and one four-position rotary. For X-Plane, it subscribes to Zibo
 * datarefs and drives the hardware from incoming values. It also turns hardware pin changes into
 * Zibo commands. For FS2020, it maps PMDG variables onto the same five components and raises PMDG
 * events from pin changes. The rotary's last known position is kept in one field, which the
 * X-Plane receive path writes and the X-Plane hardware-input path reads.
 */
using System;
using System.Collections.Generic;

using SimCards;

using SimDefinitions;
using SimDefinitions.Events;

using GartevoComponents;

using VelneRex.Events;
using VelneRex;

using GartevoTCP.Client;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Panel module that fills in the component list, subscriptions and per-simulator mappings on
    /// top of the base module's shared plumbing.
    /// </summary>
    public class I2_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last rotary position reported by X-Plane. It is passed by reference to the rotary send
        /// helper, so that helper can both read it and update it.
        /// </summary>
        float dispScr_RotPrevPos;

        /// <summary>
        /// Sets the display name and module type; everything else passes straight to the base
        /// constructor.
        /// </summary>
        public I2_IDC(CylaRix oCylaRix ,
            Aircraft                            iSimMod                 ,
            IdcModCfg                           oIdcMod                 ,
            string                              sRef                    ,
            SimMod_SCEth                        oFatherEthMod           ,
            XPlaneConnector                     oXPConnector   = null   )
            : base (   oCylaRix,
                       iSimMod                ,
                       oIdcMod                ,
                       sRef                   ,
                       oFatherEthMod          ,
                       oXPConnector           )
        {
            Denomination = "Navigation Control Panel";
            Type         = SimModType.I2_IDC;
            // Stays zero until the first display-source dataref arrives.
            dispScr_RotPrevPos = 0f;
        }
        /// <summary>
        /// Registers the five components whose IDs are matched in every switch statement below. A
        /// component missing here cannot be matched by those cases.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.I2_NCP_SW1, CompType.SWITCH_3P, SwitchType.TOGGLE_SW);
            AddComp(CompDen.I2_NCP_SW2, CompType.SWITCH_3P, SwitchType.TOGGLE_SW);
            AddComp(CompDen.I2_NCP_SW3, CompType.SWITCH_3P, SwitchType.TOGGLE_SW);
            AddComp(CompDen.I2_NCP_SW4, CompType.SWITCH_3P, SwitchType.TOGGLE_SW);
            // The rotary is registered as four-position, while the X-Plane send path uses the
            // three-step rotary helper.
            AddComp(CompDen.I2_NCP_RotS1, CompType.ROTARY, RotaryType.ROTARY4);
        }

        /// <summary>
        /// Adds this panel's five datarefs before the base subscriptions, all with the same
        /// argument of 25.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_dspl_ctrl_pnl, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_fmc_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_vhf_nav_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_dspl_source,25);

            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued dataref updates are ignored by this panel.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Runs only while the module is enabled; otherwise incoming values are dropped entirely,
        /// base handling included.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    switch (dataref)
                    {

                        case ZiboDataRefs.B738_toggle_switch_dspl_ctrl_pnl:
                            // The sync helpers take the right command before the left, whereas the
                            // send helpers in ManageSimCardDigInputXP take left before right. Keep
                            // each call's order when adding a switch.
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_NCP_SW1, (float)value, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_right, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_left);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_fmc_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_NCP_SW2, (float)value, ZiboCommands.B738_toggle_switch_fmc_source_right, ZiboCommands.B738_toggle_switch_fmc_source_left);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_irs_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_NCP_SW3, (float)value, ZiboCommands.B738_toggle_switch_irs_source_right, ZiboCommands.B738_toggle_switch_irs_source_left);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_vhf_nav_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_NCP_SW4, (float)value, ZiboCommands.B738_toggle_switch_vhf_nav_source_rgt, ZiboCommands.B738_toggle_switch_vhf_nav_source_lft);
                            break;

                        case ZiboDataRefs.B738_toggle_switch_dspl_source:
                            // Stored before syncing, so a later hardware change on the rotary is
                            // measured against the position the simulator last reported.
                            dispScr_RotPrevPos = (float)value;
                            SyncroHW_Rotary_WithXplane(CompDen.I2_NCP_RotS1, (float)value, ZiboCommands.B738_toggle_switch_dspl_source_right, ZiboCommands.B738_toggle_switch_dspl_source_left, true);
                            break;

                        default:
                            break;
                    }
                    // Every dataref, matched or not, is also passed to the base handler, but only
                    // while enabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module type and the failing method, then
                // swallowed so one bad update does not stop later ones.
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type.ToString() + ": ReceiveDataFromXplaneServer: " + e.Message + " / " + e.TargetSite));
            }

        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Hardware input is forwarded to X-Plane only when a connector exists and the
                // module is enabled.
                if (moXPConnector != null && Enabled)
                {
                    // A connector without a local endpoint is treated as not connected, and the
                    // pin change is dropped.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.I2_NCP_SW1:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_left, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_right);
                                break;

                            case CompDen.I2_NCP_SW2:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_fmc_source_left, ZiboCommands.B738_toggle_switch_fmc_source_right);
                                break;

                            case CompDen.I2_NCP_SW3:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_irs_source_left, ZiboCommands.B738_toggle_switch_irs_source_right);
                                break;

                            case CompDen.I2_NCP_SW4:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_vhf_nav_source_lft, ZiboCommands.B738_toggle_switch_vhf_nav_source_rgt);
                                break;

                            case CompDen.I2_NCP_RotS1:
                                // The shared position field is passed by reference, so the helper
                                // can advance it as it sends commands.
                                SendXP_RotPos3(oPin, ref dispScr_RotPrevPos, ZiboCommands.B738_toggle_switch_dspl_source_right, ZiboCommands.B738_toggle_switch_dspl_source_left);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + this.Type.ToString() + ": ManageSimCardDigInputXP: " + e.Message + " / " + e.TargetSite));
            };

        }

        public override void SetModPowerXP(float value)
        {
            // Adds no behaviour; the base handles module power.
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            // Removal of subscriptions is left entirely to the base.
            base.UnSubscribeXP();
        }

        /// <summary>
        /// The base is called first, and always with null for the data list, whatever the caller
        /// passed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            switch (iField)
            {
                case PMDG_NG3_SimVar.CDU_BRIGHTNESS_KNOB_RIGHT:
                    // All four switches use the same argument of 2 and false, so they follow the
                    // same switch rule.
                    SyncroSC_ToggleSW_3P(CompDen.I2_NCP_SW1, sVal, PMDGEvents.EVT_OH_LIGHTING_DOMEWHITE_RHEOSTAT, 2, false);
                    break;
                case PMDG_NG3_SimVar.FMC_REMOTE_POSITION_SELECTOR:
                    SyncroSC_ToggleSW_3P(CompDen.I2_NCP_SW2, sVal, PMDGEvents.EVT_OH_FLIGHTNUMSELECTOR_OUTERKNOB, 2, false);
                    break;
                case PMDG_NG3_SimVar.FMC_STEP_SELECTOR:
                    SyncroSC_ToggleSW_3P(CompDen.I2_NCP_SW3, sVal, PMDGEvents.EVT_OH_FLIGHTNUMSELECTOR_INNERKNOB, 2, false);
                    break;
                case PMDG_NG3_SimVar.VOR_ADF_SELECTOR_LEFT:
                    SyncroSC_ToggleSW_3P(CompDen.I2_NCP_SW4, sVal, PMDGEvents.EVT_OH_FMC_NAV_SOURCE, 2, false);
                    break;

                case PMDG_NG3_SimVar.VOR_ADF_SELECTOR_RIGHT:
                    // The rotary is synced through the position helper rather than the
                    // toggle-switch helper.
                    SyncroSC_RotPos(CompDen.I2_NCP_RotS1, sVal, PMDGEvents.EVT_OH_LIGHTING_DOMERED_RHEOSTAT, false, false);
                    break;
                default:
                    // Any PMDG variable not listed above is logged as unmanaged rather than
                    // ignored silently.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }
        /// <summary>
        /// Builds at most one PMDG event per pin change. A zero event means there is nothing to
        /// send.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvent = 0;
            uint iVal = 0;

            // The base handles the pin first; this method then adds the panel-specific event.
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.I2_NCP_SW1:
                    iEvent = PMDGEvents.EVT_OH_LIGHTING_DOMEWHITE_RHEOSTAT;
                    // The value for each switch comes from the pin through the shared helper with
                    // the same argument of 2.
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.I2_NCP_SW2:
                    iEvent = PMDGEvents.EVT_OH_FLIGHTNUMSELECTOR_OUTERKNOB;
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.I2_NCP_SW3:
                    iEvent = PMDGEvents.EVT_OH_FLIGHTNUMSELECTOR_INNERKNOB;
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.I2_NCP_SW4:
                    iEvent = PMDGEvents.EVT_OH_FMC_NAV_SOURCE;
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.I2_NCP_RotS1:
                    // Only the pin going to false produces an event, so the opposite transition on
                    // a rotary pin sends nothing.
                    if (!oPin.State)
                    {
                        iEvent = PMDGEvents.EVT_OH_LIGHTING_DOMERED_RHEOSTAT;
                        // The event value is the pin number offset by 41; for example, pin 43
                        // gives a value of 2.
                        iVal = oPin.IOPinNo - 41;
                    }
                    break;
                default:
                    break;
            }
            // Skips sending for unknown components and for rotary pins that are not false, since
            // both leave the event at zero.
            if (iEvent > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iEvent, iVal));
            }
        }
    }
}
