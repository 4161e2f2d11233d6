/*
 * Connects the flight control panel hardware to the simulator in both directions. SubscribeXP
 * registers the annunciator, cover and switch datarefs. ReceiveDataFromXplaneServer then turns
 * each update into either a digital output or, on first arrival, a one-time sync of a hardware
 * switch with the simulator position. Covered switches cache their cover and switch positions in
 * float fields that start at -1, and they sync only once both values have arrived; the control's
 * SyncroRequired flag is then cleared. SendXP_Command works the other way, turning hardware pin
 * changes into simulator commands and reusing the cached cover positions.
 */
using SimCards;
using Gartevo;
using GartevoComponents;
using System;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    //Flight Control Panel
    public class I3_IDC : SimMod_IDC
    {
        /// <summary>
        /// One entry per control that is synced once with the simulator. Each entry's numeric value
        /// is its index into SyncroRequired, and LastItem gives the count (7), so new entries must
        /// go before LastItem.
        /// </summary>
        private enum Syncro : byte { YAW_DUMPER, SPOILER_A, SPOILER_B, FLT_CTRL_A, FLT_CTRL_B, ALT_FLAPS, ALT_FLAPS_CTRL, LastItem }

        /// <summary>
        /// Cached cover positions, -1 until the first update. After that they hold 1 for any
        /// positive reading and the raw reading otherwise, so 0.4 is stored as 1 and 0 stays 0.
        /// SendXP_Command hands them to the switch helpers together with the cover command.
        /// </summary>
        private float spA_Cover;
        private float spB_Cover;
        private float fltCtrlA_Cover;
        private float fltCtrlB_Cover;
        private float altFl_Cover;
        /// <summary>
        /// Cached raw switch positions, -1 until the first update. A covered switch syncs only once
        /// both its cover field and its switch field are above -1, whichever of the two datarefs
        /// arrives second.
        /// </summary>
        private float spA_SW;
        private float spB_SW;
        private float fltCtrlA_SW;
        private float fltCtrlB_SW;
        private float altFl_SW;


        /// <summary>
        /// Sets every cached position to the -1 not-yet-received marker and fills SyncroRequired
        /// with one true flag per Syncro entry, so each listed control is synced on its first
        /// qualifying update.
        /// </summary>
        public I3_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Flight Control Panel";
            Type = SimModType.I3;

            spA_Cover = -1;
            spB_Cover = -1;
            fltCtrlA_Cover = -1;
            fltCtrlB_Cover = -1;
            altFl_Cover = -1;
            spA_SW = -1;
            spB_SW = -1;
            fltCtrlA_SW = -1;
            fltCtrlB_SW = -1;
            altFl_SW = -1;

            SyncroRequired = new System.Collections.Generic.List<bool>();
            for (byte i = 0; i < (byte)Syncro.LastItem; i++)
                SyncroRequired.Add(true);
        }

        /// <summary>
        /// Registers the panel's hardware components by name. SendDigOut, the sync helpers and the
        /// ConnectedCompDen switch in SendXP_Command all look components up by these same strings,
        /// so renaming one here needs the same change there. YAW_DUMPER and ALT_FLAPS are
        /// registered under more than one CompType and are told apart by that type.
        /// </summary>
        public override void AddComps()
        {
            AddComp("YAW_DUMPER", CompType.SWITCH_2State, (byte)1);
            AddComp("SPOILER_A", CompType.SWITCH_2State, (byte)1);
            AddComp("SPOILER_B", CompType.SWITCH_2State, (byte)1);

            AddComp("FLT_CTRL_A", CompType.SWITCH_2State, (byte)2);
            AddComp("FLT_CTRL_B", CompType.SWITCH_2State, (byte)2);

            AddComp("ALT_FLAPS", CompType.SWITCH_2State, (byte)1);
            AddComp("ALT_FLAPS_CTRL", CompType.SWITCH_2State, (byte)5);


            // Annunciator outputs; those fed by ReceiveDataFromXplaneServer receive only on or off
            // values there.
            AddComp("YAW_DUMPER", CompType.DigOut, (byte)5);
            AddComp("FEEL_DIFF_PRESS", CompType.DigOut, (byte)5);
            AddComp("SPEED_TRIM_FAIL", CompType.DigOut, (byte)5);
            AddComp("MACH_TRIM_FAIL", CompType.DigOut, (byte)5);
            AddComp("AUTO_SLAT_FAIL", CompType.DigOut, (byte)5);
            AddComp("LOW_PRESS_A", CompType.DigOut, (byte)5);
            AddComp("LOW_PRESS_B", CompType.DigOut, (byte)5);
            AddComp("LOW_QUANT", CompType.DigOut, (byte)5);
            AddComp("LOW_PRESS", CompType.DigOut, (byte)5);
            AddComp("STBY_RUD_ON", CompType.DigOut, (byte)5);


            // Digital inputs; the YAW_DUMPER input is the target of SendShortCmd in the yaw damper
            // update.
            AddComp("ALT_FLAPS", CompType.DigIn, (byte)1);
            AddComp("YAW_DUMPER", CompType.DigIn, (byte)1);
        }

        /// <summary>
        /// Subscribes each dataref the receive handler matches, passing 25 for each, then lets the
        /// base class add its own subscriptions. The case labels in ReceiveDataFromXplaneServer
        /// compare literal paths, so each label must spell the path of a constant subscribed here.
        /// </summary>
        public override void SubscribeXP()
        {
            Subscribe(ZiboDataRefs.B738_annunciator_yaw_damp, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_std_rud_on, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_stdby_rud, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_feel_diff_press, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_auto_slat_fail, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_A_rud, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_B_rud, 25);

            // Covers are subscribed before switches, but the sync does not depend on arrival
            // order: each side caches its value, and whichever arrives second triggers the sync.
            Subscribe(ZiboDataRefs.B738_switches_spoiler_A_cover_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_spoiler_B_cover_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_flt_ctr_A_cover_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_flt_ctr_B_cover_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_alt_flaps_cover_pos, 25);

            Subscribe(ZiboDataRefs.B738_toggle_switch_yaw_dumper_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_spoiler_A_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_spoiler_B_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_flt_ctr_A_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_flt_ctr_B_pos, 25);
            Subscribe(ZiboDataRefs.B738_switches_alt_flaps_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_alt_flaps_ctrl, 25);

            base.SubscribeXP();
        }
        /// <summary>
        /// Text-valued updates are accepted and ignored.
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
        /// Dispatches numeric updates by dataref path, and after the switch also passes every
        /// update, handled or not, to the base class. An exception is logged with the module type
        /// and the failing method instead of propagating to the caller.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                switch (dataref)
                {
                    // Annunciator values above 0 are clamped to 1, so a partial level such as 0.5
                    // lights the output fully; 0 or below is sent unchanged.
                    case "laminar/B738/annunciator/yaw_damp":
                        if (value > 0) value = 1f;
                        SendDigOut("YAW_DUMPER", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/std_rud_on":
                        if (value > 0) value = 1f;
                        SendDigOut("STBY_RUD_ON", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/hyd_stdby_rud":
                        if (value > 0) value = 1f;
                        SendDigOut("LOW_PRESS", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/feel_diff_press":
                        if (value > 0) value = 1f;
                        SendDigOut("FEEL_DIFF_PRESS", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/auto_slat_fail":
                        if (value > 0) value = 1f;
                        SendDigOut("AUTO_SLAT_FAIL", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/hyd_A_rud":
                        if (value > 0) value = 1f;
                        SendDigOut("LOW_PRESS_A", CompType.DIGOUT, value);
                        break;
                    case "laminar/B738/annunciator/hyd_B_rud":
                        if (value > 0) value = 1f;
                        SendDigOut("LOW_PRESS_B", CompType.DIGOUT, value);
                        break;

                    // Stores the cover position. If SPOILER_A still needs its one-time sync and
                    // its switch position has already arrived, it syncs the hardware switch using
                    // the cached switch value and the cover value just received. It then clears
                    // the flag, so later cover updates only refresh the cache.
                    case "laminar/B738/switches/spoiler_A_cover_pos":
                        if (value > 0) spA_Cover = 1f;
                        else spA_Cover = value;
                        if (SyncroRequired[(byte)Syncro.SPOILER_A])
                        {
                            if (spA_SW > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("SPOILER_A", spA_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_A, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A_cover, true);
                                SyncroRequired[(byte)Syncro.SPOILER_A] = false;
                            }
                        }
                        break;
                    // Same pattern as SPOILER_A, applied to the SPOILER_B cover.
                    case "laminar/B738/switches/spoiler_B_cover_pos":
                        if (value > 0) spB_Cover = 1f;
                        else spB_Cover = value;
                        if (SyncroRequired[(byte)Syncro.SPOILER_B])
                        {
                            if (spB_SW > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("SPOILER_B", spB_SW,
                                    ZiboCommands.B738_toggle_switch_spoiler_B, value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover, true);
                                SyncroRequired[(byte)Syncro.SPOILER_B] = false;
                            }
                        }
                        break;
                    // Flight control A cover. It follows the same wait-for-both pattern but syncs
                    // through the three-position helper with the up and down commands, true, 1,
                    // and the cover value and command.
                    case "laminar/B738/switches/flt_ctr_A_cover_pos":
                        if (value > 0) fltCtrlA_Cover = 1f;
                        else fltCtrlA_Cover = value;
                        if (SyncroRequired[(byte)Syncro.FLT_CTRL_A])
                        {
                            if (fltCtrlA_SW > -1f)
                            {
                                SyncroHW_Switch3P_WithXplane("FLT_CTRL_A", fltCtrlA_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true, 1,
                                    value, ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);
                                SyncroRequired[(byte)Syncro.FLT_CTRL_A] = false;
                            }
                        }
                        break;
                    // Same pattern as the flight control A cover, for side B.
                    case "laminar/B738/switches/flt_ctr_B_cover_pos":
                        if (value > 0) fltCtrlB_Cover = 1f;
                        else fltCtrlB_Cover = value;
                        if (SyncroRequired[(byte)Syncro.FLT_CTRL_B])
                        {
                            if (fltCtrlB_SW > -1f)
                            {
                                SyncroHW_Switch3P_WithXplane("FLT_CTRL_B", fltCtrlB_SW,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true, 1,
                                    value, ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);
                                SyncroRequired[(byte)Syncro.FLT_CTRL_B] = false;
                            }
                        }
                        break;
                    // Alternate flaps cover, following the same two-position pattern as the
                    // spoiler covers.
                    case "laminar/B738/switches/alt_flaps_cover_pos":
                        if (value > 0) altFl_Cover = 1f;
                        else altFl_Cover = value;
                        if (SyncroRequired[(byte)Syncro.ALT_FLAPS])
                        {
                            if (altFl_SW > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("ALT_FLAPS", altFl_SW,
                                    ZiboCommands.B738_toggle_switch_alt_flaps, value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover, true);
                                SyncroRequired[(byte)Syncro.ALT_FLAPS] = false;
                            }
                        }
                        break;

                    // The yaw damper switch has no cover, so its first update syncs straight away,
                    // with false passed to the helper.
                    case "laminar/B738/toggle_switch/yaw_dumper_pos":
                        if (SyncroRequired[(byte)Syncro.YAW_DUMPER])
                        {
                            SyncroHW_Switch2P_WithXplane("YAW_DUMPER", value,
                                ZiboCommands.B738_toggle_switch_yaw_dumper, false);
                            SyncroRequired[(byte)Syncro.YAW_DUMPER] = false;
                        }
                        // This check runs on every update, not just the first. A short command
                        // goes to the YAW_DUMPER digital input when input 49 of the DigInputs_105
                        // daughter board found with 0 reads false while the simulator switch is at
                        // 0. If the lookup returns null, the resulting exception is caught and
                        // logged below.
                        if (!((DigInputsDaughter)FatherEthernetModule.FindSimCardDaughterBoard(0,
                            SimCardBoardID.DigInputs_105)).GetCuDigInput(49) && value == 0)
                        {
                            SendShortCmd("YAW_DUMPER", CompType.DigIn);
                        }
                        break;
                    // Switch side of the SPOILER_A pair: the raw position is cached for
                    // SendXP_Command, and the one-time sync runs here if the cover has already
                    // arrived.
                    case "laminar/B738/switches/spoiler_A_pos":
                        spA_SW = value;
                        if (SyncroRequired[(byte)Syncro.SPOILER_A])
                        {
                            if (spA_Cover > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("SPOILER_A", value,
                                    ZiboCommands.B738_toggle_switch_spoiler_A, spA_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_A_cover, true);
                                SyncroRequired[(byte)Syncro.SPOILER_A] = false;
                            }
                        }
                        break;
                    // Switch side of the SPOILER_B pair, mirroring SPOILER_A.
                    case "laminar/B738/switches/spoiler_B_pos":
                        spB_SW = value;
                        if (SyncroRequired[(byte)Syncro.SPOILER_B])
                        {
                            if (spB_Cover > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("SPOILER_B", value,
                                    ZiboCommands.B738_toggle_switch_spoiler_B, spB_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover, true);
                                SyncroRequired[(byte)Syncro.SPOILER_B] = false;
                            }
                        }
                        break;

                    // The alternate flaps control switch has no cover, so -1 and null are passed
                    // for the cover value and command, and it syncs on its first update.
                    case "laminar/B738/toggle_switch/alt_flaps_ctrl":
                        if (SyncroRequired[(byte)Syncro.ALT_FLAPS_CTRL])
                        {
                            SyncroHW_Switch3P_WithXplane("ALT_FLAPS_CTRL", value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn,
                                true, 1,
                                -1, null);
                            SyncroRequired[(byte)Syncro.ALT_FLAPS_CTRL] = false;
                        }
                        break;
                    // Switch side of the ALT_FLAPS pair; the sync waits for the alternate flaps
                    // cover position.
                    case "laminar/B738/switches/alt_flaps_pos":
                        altFl_SW = value;
                        if (SyncroRequired[(byte)Syncro.ALT_FLAPS])
                        {
                            if (altFl_Cover > -1f)
                            {
                                SyncroHW_Switch2P_WithXplane("ALT_FLAPS", value,
                                    ZiboCommands.B738_toggle_switch_alt_flaps, altFl_Cover,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover, true);
                                SyncroRequired[(byte)Syncro.ALT_FLAPS] = false;
                            }
                        }
                        break;

                    // Switch side of the FLT_CTRL_A pair, using the three-position helper once the
                    // cover position is known.
                    case "laminar/B738/switches/flt_ctr_A_pos":
                        fltCtrlA_SW = value;
                        if (SyncroRequired[(byte)Syncro.FLT_CTRL_A])
                        {
                            if (fltCtrlA_Cover > -1f)
                            {
                                SyncroHW_Switch3P_WithXplane("FLT_CTRL_A", value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    true, 1,
                                    fltCtrlA_Cover, ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);
                                SyncroRequired[(byte)Syncro.FLT_CTRL_A] = false;
                            }
                        }
                        break;
                    // Switch side of the FLT_CTRL_B pair, mirroring FLT_CTRL_A.
                    case "laminar/B738/switches/flt_ctr_B_pos":
                        fltCtrlB_SW = value;
                        if (SyncroRequired[(byte)Syncro.FLT_CTRL_B])
                        {
                            if (fltCtrlB_Cover > -1f)
                            {
                                SyncroHW_Switch3P_WithXplane("FLT_CTRL_B", value,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    true, 1,
                                    fltCtrlB_Cover, ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);
                                SyncroRequired[(byte)Syncro.FLT_CTRL_B] = false;
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Runs for every numeric dataref after the panel-specific handling, so the base
                // class sees each update too.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new Gartevo.Events.FsLogEventArgs(
                    string.Format("Exception {0}: SendXP_Command: {1} / {2}",
                        Type, ex.Message, ex.TargetSite), false));
            }
        }
        /// <summary>
        /// Turns a hardware pin change into simulator commands, chosen by the component name on the
        /// pin. Nothing is sent unless av exists and av.LocalEP() returns non-null; otherwise the
        /// pin change is dropped. Exceptions are logged rather than thrown.
        /// </summary>
        public override void SendXP_Command(BoardPin oPin)
        {
            float v = 0f;
            try
            {
                if (av != null)
                {
                    if (av.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompDen)
                        {
                            // Sends the yaw damper toggle on every pin change without checking
                            // oPin.State, so each hardware flip yields exactly one simulator
                            // toggle.
                            case "YAW_DUMPER":
                                v = av.GetDataRefVal("laminar/B738/toggle_switch/yaw_dumper_pos");
                                av.SendCommand(ZiboCommands.B738_toggle_switch_yaw_dumper);
                                break;
                            // Covered switches pass the cover position cached from the simulator,
                            // which is still -1 if no cover update has arrived yet.
                            case "SPOILER_A":
                                SendXP_SW2P_Pos(oPin,
                                    ZiboCommands.B738_toggle_switch_spoiler_A, spA_Cover,
                                    ZiboCommands.
                                    B738_toggle_switch_spoiler_A_cover);
                                break;
                            case "SPOILER_B":
                                SendXP_SW2P_Pos(oPin,
                                    ZiboCommands.B738_toggle_switch_spoiler_B, spB_Cover,
                                    ZiboCommands.B738_toggle_switch_spoiler_B_cover);
                                break;
                            // Three-position flight control switches pass both up and down
                            // commands plus the cached cover position and cover command.
                            case "FLT_CTRL_A":
                                SendXP_SW3P_Pos(oPin,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_A_dn,
                                    fltCtrlA_Cover, ZiboCommands.B738_toggle_switch_flt_ctr_A_cover);
                                break;
                            case "FLT_CTRL_B":
                                SendXP_SW3P_Pos(oPin,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_up,
                                    ZiboCommands.B738_toggle_switch_flt_ctr_B_dn,
                                    fltCtrlB_Cover, ZiboCommands.B738_toggle_switch_flt_ctr_B_cover);
                                break;
                            case "ALT_FLAPS":
                                SendXP_SW2P_Pos(oPin,
                                    ZiboCommands.B738_toggle_switch_alt_flaps, altFl_Cover,
                                    ZiboCommands.B738_toggle_switch_alt_flaps_cover);
                                break;
                            // Pin 30 of this component is handled as a held command: pin State
                            // false begins command 40 and true ends it, so the command stays
                            // active while the pin reads false. Other pins of the component go
                            // through the three-position helper with no cover.
                            case "ALT_FLAPS_CTRL":
                                v = av.GetDataRefVal("laminar/B738/toggle_switch/alt_flaps_ctrl");
                                if (oPin.ConnectedPinDen == 30)
                                {
                                    if (oPin.State == false)
                                        av.BeginCommand(40f);
                                    else
                                        av.EndCommand(40f);
                                }
                                else
                                    SendXP_SW3P_Pos(oPin,
                                        ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_up,
                                        ZiboCommands.B738_toggle_switch_alt_flaps_ctrl_dn);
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
        /// Adds nothing to the base power handling.
        /// </summary>
        public override void PowerOn(float value)
        {
            base.PowerOn(value);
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
