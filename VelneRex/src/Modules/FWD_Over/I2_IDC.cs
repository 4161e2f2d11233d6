/*
 * Binds a navigation control panel of four three-position switches and one rotary selector to
 * three simulator paths: IFly panel commands, X-Plane datarefs and commands, and PMDG NG3 events
 * for FS2020. Hardware input arrives as BoardPin objects through TranslateIFlyInput,
 * ManageSimCardDigInputXP and ManageSimCardDigInputFS2020, and each is turned into a command or
 * event for the active simulator. Simulator state flows back through the two
 * ReceiveDataFromXplaneServer overloads and ReceivePmdgDataFromFS2020Server, which push it to the
 * hardware through base-class sync helpers. The rotary's last X-Plane position lives in
 * dispScr_RotPrevPos: it is written when X-Plane reports the dataref and read by reference when
 * the hardware knob moves. The component ids registered in AddComps are the keys every handler
 * switches on.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class I2_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last rotary position as a float. The constructor sets it to 0, each dspl_source dataref
        /// update overwrites it, and SendXP_RotPos3 receives it by reference when the knob moves.
        /// </summary>
        private float dispScr_RotPrevPos;

        public override bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// True only for a three-position switch's C_LEFT or C_RIGHT pin at a negative position.
        /// For example, position -1 on MAIN_SEL_C_LEFT gives true and position 0 gives false. The
        /// component id is not checked, so this applies to all four switches alike.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.SWITCH_3POS &&
                   (pin.ConnectedPinDen == CompPinDen.MAIN_SEL_C_LEFT ||
                    pin.ConnectedPinDen == CompPinDen.MAIN_SEL_C_RIGHT) &&
                   position < 0;
        }

        /// <summary>
        /// Unpacks the pin into the static mapper along with this module's Location. The mapper
        /// returns null for anything it does not match.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null for any location other than FWD_OVERHEAD. Because position defaults to -1,
        /// a call that omits it matches none of the switch branches.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.FWD_OVERHEAD) return null;

            // The command value is inverted as 2 - position, so position 0 sends 2, 1 sends 1 and
            // 2 sends 0. Positions outside 0..2 fall through to the final null. The next three
            // branches follow the same pattern with their own command names.
            if (id == CompDen.I2_SW_NAV_INST_CTRL && type == CompType.SWITCH_3POS &&
                (pin == CompPinDen.MAIN_SEL_C_LEFT || pin == CompPinDen.MAIN_SEL_C_RIGHT) &&
                position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("INSTRUMENT_CONTROL_PANEL_SET", 2 - position);

            if (id == CompDen.I2_SW_FMC_SOURCE_SELECT && type == CompType.SWITCH_3POS &&
                (pin == CompPinDen.MAIN_SEL_C_LEFT || pin == CompPinDen.MAIN_SEL_C_RIGHT) &&
                position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("FMS_FMC_SOURCE_SELECT_SET", 2 - position);

            if (id == CompDen.I2_SW_IRS_SOURCE_SELECT && type == CompType.SWITCH_3POS &&
                (pin == CompPinDen.MAIN_SEL_C_LEFT || pin == CompPinDen.MAIN_SEL_C_RIGHT) &&
                position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("FMS_IRS_TFR_SET", 2 - position);

            if (id == CompDen.I2_SW_VHF_NAV_SOURCE_SELECT && type == CompType.SWITCH_3POS &&
                (pin == CompPinDen.MAIN_SEL_C_LEFT || pin == CompPinDen.MAIN_SEL_C_RIGHT) &&
                position >= 0 && position <= 2)
                return IFly.IFlyMapping.Command("FMS_VHF_NAV_SET", 2 - position);

            // Only a rotary pin with State false is handled. Its tag must parse as an int from -1
            // to 1 and is shifted up by one, so tag "-1" sends 0 and tag "1" sends 2. A
            // non-numeric or out-of-range tag yields null.
            if (id == CompDen.I2_RK_NAV_INST_LEFT && type == CompType.ROT_SW && !state)
            {
                int value;
                return int.TryParse(tag, out value) && value >= -1 && value <= 1 ?
                    IFly.IFlyMapping.Command("INSTRUMENT_DISPLAYS_SOURCE_SET", value + 1) : null;
            }

            return null;
        }

        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            // Hands the snapshot to the static applier along with a callback that sets an external
            // light by component id.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Returns at once unless the location is FWD_OVERHEAD.
            if (location != ModLoc.FWD_OVERHEAD) return;
        }

        /// <summary>
        /// All arguments go straight to the base constructor, and the X-Plane connector is optional
        /// with a default of null. The body then sets the panel's display name and type and clears
        /// the stored rotary position.
        /// </summary>
        public I2_IDC(CylaRix oCylaRix, Aircraft iSimMod,
            IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Navigation Control Panel";
            Type = SimModType.NAV_PANEL;
            dispScr_RotPrevPos = 0;
        }

        public override void AddComps()
        {
            // The four switches are registered with SwitchType.INV and the rotary with
            // RotaryType.SWITCH. These ids must match the cases in every handler below, or the
            // input is silently ignored.
            AddComp(CompDen.I2_SW_NAV_INST_CTRL,
                CompType.SWITCH_3POS,
                SwitchType.INV);
            AddComp(CompDen.I2_SW_FMC_SOURCE_SELECT,
                CompType.SWITCH_3POS,
                SwitchType.INV);
            AddComp(CompDen.I2_SW_IRS_SOURCE_SELECT,
                CompType.SWITCH_3POS,
                SwitchType.INV);
            AddComp(CompDen.I2_SW_VHF_NAV_SOURCE_SELECT,
                CompType.SWITCH_3POS,
                SwitchType.INV);
            AddComp(CompDen.I2_RK_NAV_INST_LEFT,
                CompType.ROT_SW,
                RotaryType.SWITCH);
        }

        //Xplane subscribe
        public override void SubscribeXP()
        {
            // All five datarefs use the same second argument, 25. The base subscription runs after
            // them.
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_dspl_ctrl_pnl, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_fmc_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_vhf_nav_source, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_dspl_source, 25);
            base.SubscribeXP();
        }

        //Xplane receive data (string)
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        //Xplane receive data (float)
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception is logged with the module type and the failing method, and is not
            // rethrown.
            try
            {
                // While the module is disabled, updates are dropped entirely, and the base handler
                // is skipped too.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // B738_toggle_switch_dspl_ctrl_pnl

                        case ZiboDataRefs.B738_toggle_switch_dspl_ctrl_pnl:
                            // Command order here is right then left, while the matching send call
                            // in ManageSimCardDigInputXP passes left then right. Keep each pair
                            // consistent with its helper's parameter order.
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_SW_NAV_INST_CTRL, value,
                                ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_right,
                                ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_left);
                            break;

                            // B738_toggle_switch_fmc_source

                        case ZiboDataRefs.B738_toggle_switch_fmc_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_SW_FMC_SOURCE_SELECT, value,
                                ZiboCommands.B738_toggle_switch_fmc_source_right,
                                ZiboCommands.B738_toggle_switch_fmc_source_left);
                            break;

                            // B738_toggle_switch_irs_source

                        case ZiboDataRefs.B738_toggle_switch_irs_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_SW_IRS_SOURCE_SELECT, value,
                                ZiboCommands.B738_toggle_switch_irs_source_right,
                                ZiboCommands.B738_toggle_switch_irs_source_left);
                            break;

                            // B738_toggle_switch_vhf_nav_source

                        case ZiboDataRefs.B738_toggle_switch_vhf_nav_source:
                            SyncroHW_Switch3P_WithXplane(CompDen.I2_SW_VHF_NAV_SOURCE_SELECT, value,
                                ZiboCommands.B738_toggle_switch_vhf_nav_source_rgt,
                                ZiboCommands.B738_toggle_switch_vhf_nav_source_lft);
                            break;

                            // B738_toggle_switch_dspl_source

                        case ZiboDataRefs.B738_toggle_switch_dspl_source:
                            // The reported value is stored before the hardware sync, so the next
                            // knob movement in ManageSimCardDigInputXP starts from the position
                            // the simulator last reported.
                            dispScr_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.I2_RK_NAV_INST_LEFT, value,
                                ZiboCommands.B738_toggle_switch_dspl_source_right,
                                ZiboCommands.B738_toggle_switch_dspl_source_left, true);
                            break;
                    }
                    // The base handler sees every float dataref after this switch, including ones
                    // none of the cases matched.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        //Manage Interface Card Data -> XPlane
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // Input reaches X-Plane only when a connector exists and the module is enabled.
                // The next check also requires a non-null local endpoint.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            //    //I2_SW_NAV_INST_CTRL  

                            case CompDen.I2_SW_NAV_INST_CTRL:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_left, ZiboCommands.B738_toggle_switch_dspl_ctrl_pnl_right);
                                break;
                           
                            //    //I2_SW_FMC_SOURCE_SELECT  

                            case CompDen.I2_SW_FMC_SOURCE_SELECT:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_fmc_source_left, ZiboCommands.B738_toggle_switch_fmc_source_right);
                                break;

                            // I2_SW_IRS_SOURCE_SELECT

                            case CompDen.I2_SW_IRS_SOURCE_SELECT:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_irs_source_left, ZiboCommands.B738_toggle_switch_irs_source_right);
                                break;
                            
                            // I2_SW_VHF_NAV_SOURCE_SELECT
                            
                            case CompDen.I2_SW_VHF_NAV_SOURCE_SELECT:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_vhf_nav_source_lft, ZiboCommands.B738_toggle_switch_vhf_nav_source_rgt);
                                break;
                            
                            //I2_RK_NAV_INST_LEFT(dispScr)

                            case CompDen.I2_RK_NAV_INST_LEFT:
                                // The stored position is passed by reference so the helper can
                                // compare the new knob position with it and update it. The right
                                // command comes before the left here.
                                SendXP_RotPos3(oPin, ref dispScr_RotPrevPos, ZiboCommands.B738_toggle_switch_dspl_source_right,
                                    ZiboCommands.B738_toggle_switch_dspl_source_left);
                                break;
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }


        //set Power
        public override void SetModPowerXP(float value)
        {
            // Only delegates power handling to the base.
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            // Only delegates unsubscription to the base.
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal,
            List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // The base handler runs first for every field, with the field and value but
                // without the AllPmdgData list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                switch (iField)
                {
                    //INSTRUMENT_CONTROL_PANEL_SET

                    case PMDG_NG3_SimVar.Switch_NAV_INST_CONTR:
                        // Syncs the switch hardware to the reported value and passes the matching
                        // PMDG event to the helper.
                        SyncroSC_ToggleSW_3P(CompDen.I2_SW_NAV_INST_CTRL, sVal, PMDGEvents.EVT_INSTRUMENT_CONTROL_PANEL_SET);
                        break;

                    // FMS_FMC_SOURCE_SELECT_SET

                    case PMDG_NG3_SimVar.Switch_FMC_SOURCE_SELECT:
                        SyncroSC_ToggleSW_3P(CompDen.I2_SW_FMC_SOURCE_SELECT, sVal, PMDGEvents.EVT_FMS_FMC_SOURCE_SELECT_SET);
                        break;

                    // FMS_IRS_TFR_SET

                    case PMDG_NG3_SimVar.Switch_IRS_SOURCE_SELECT:
                        SyncroSC_ToggleSW_3P(CompDen.I2_SW_IRS_SOURCE_SELECT, sVal, PMDGEvents.EVT_FMS_IRS_TFR_SET);
                        break;

                    // FMS_VHF_NAV_SET

                    case PMDG_NG3_SimVar.Switch_VHF_NAV_SOURCE_SELECT:
                        SyncroSC_ToggleSW_3P(CompDen.I2_SW_VHF_NAV_SOURCE_SELECT, sVal, PMDGEvents.EVT_FMS_VHF_NAV_SET);
                        break;

                    // INSTRUMENT_DISPLAYS_SOURCE_SET
                        
                    case PMDG_NG3_SimVar.Rotary_NAV_INST_Left:
                        // The rotary is synced through the rotary helper, not the three-position
                        // switch helper.
                        SyncroSC_RotPos(CompDen.I2_RK_NAV_INST_LEFT, sVal, PMDGEvents.EVT_INSTRUMENT_DISPLAYS_SOURCE_SET);
                        break;

                    //InValid Data
                    default:
                        // Fields outside the five cases are logged as not managed, even though the
                        // base handler has already received them.
                        OnLogMessage(this,
                            new FsLogEventArgs(
                                "Received Data in " + Type +
                                " / Variable: " + iField + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            try
            {
                // A null pin is logged and rejected before the base handler or the switch can
                // dereference it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format(
                        "{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                // Zero serves as the no-event marker. Any case that does not assign evt leaves it
                // 0, and the check below then sends nothing.
                PMDGEvents evt = 0;
                uint val = 0;
                // The base handler runs for every non-null pin, whether or not an event is
                // produced here.
                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    // INSTRUMENT_CONTROL_PANEL_SET

                    case CompDen.I2_SW_NAV_INST_CTRL:
                        evt = PMDGEvents.EVT_INSTRUMENT_CONTROL_PANEL_SET;
                        val = SetValSC_ToggleSW_3P(oPin, 2); //2 pos (with RIGHT = 0, NORM = 1, LEFT = 2)
                        break;

                    // FMS_FMC_SOURCE_SELECT_SET

                    case CompDen.I2_SW_FMC_SOURCE_SELECT:
                        evt = PMDGEvents.EVT_FMS_FMC_SOURCE_SELECT_SET;
                        val = SetValSC_ToggleSW_3P(oPin, 2); //2 pos (with RIGHT = 0, NORM = 1, LEFT = 2)
                        break;

                    // FMS_IRS_TFR_SET

                    case CompDen.I2_SW_IRS_SOURCE_SELECT:
                        evt = PMDGEvents.EVT_FMS_IRS_TFR_SET;
                        val = SetValSC_ToggleSW_3P(oPin, 2); //2 pos (with RIGHT = 0, NORM = 1, LEFT = 2)
                        break;

                    // FMS_VHF_NAV_SET

                    case CompDen.I2_SW_VHF_NAV_SOURCE_SELECT:
                        evt = PMDGEvents.EVT_FMS_VHF_NAV_SET;
                        val = SetValSC_ToggleSW_3P(oPin, 2); //2 pos (with RIGHT = 0, NORM = 1, LEFT = 2)
                        break;

                    case CompDen.I2_RK_NAV_INST_LEFT:
                        // Only a pin with State false whose tagged position
                        // TryGetTaggedRotaryPosition accepts produces an event. Otherwise evt
                        // stays 0 and val is not sent.
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, -1, 1, 1, out val))
                        {
                            evt = PMDGEvents.EVT_INSTRUMENT_DISPLAYS_SOURCE_SET;
                        }
                        break;
                }

                // An event goes out only if a case set evt. Components this switch does not handle
                // produce no event.
                if ((uint)evt > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(evt, val));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }
    }
}
