/*
 * Connects one forward-overhead hardware panel of generator, APU generator, ground-power and
 * bus-transfer switches, a window-heat rotary and twelve lights to three simulator links. On the
 * X-Plane link, subscribed float datarefs drive the lights and resynchronise the switches, and pin
 * changes become begin/end commands. On the FS2020 link, PMDG_NG3_SimVar updates drive lights and
 * switch sync, and pin changes become PMDGEvents. On the IFly link, static mapping methods turn
 * pins into panel commands and a data snapshot into light states. The bus-transfer cover and
 * switch datarefs share the busCover, busSW and mb_busCover fields, so both values must be known
 * before the switch is synchronised; UnSubscribeXP puts those fields back to their constructor
 * values.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;

using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;

using SimCards;

using GartevoComponents;

using VelneRex.Events;
using VelneRex.IFly;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Every handler below picks components by CompDen, so each one it touches must also be
    /// registered in AddComps for this module's hardware.
    /// </summary>
    public class I4_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last known left wiper rotary position. ReceiveDataFromXplaneServer writes it from the
        /// sim, and ManageSimCardDigInputXP passes it by ref to SendXP_RotPos3, which can read and
        /// update it. It starts at 0 and goes back to 0 in UnSubscribeXP.
        /// </summary>
        float lwiper_RotPrevPos = 0;

        /// <summary>
        /// Cover state taken from B738_button_switch_cover_position6. It stays -1 until that
        /// dataref arrives, then holds 1 for any positive value or the raw value otherwise.
        /// </summary>
        float busCover;
        /// <summary>
        /// Last cross-tie dataref value, or -1 until the first one arrives. The cross-tie case
        /// reads it to tell whether this is the first switch update.
        /// </summary>
        float busSW;

        /// <summary>
        /// One-shot flag. The cover case may sync the bus switch only while this is true, and it
        /// clears the flag on its first run.
        /// </summary>
        bool mb_busCover;

        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for an up or down pin of a 3-position toggle that reports a negative
        /// position. For example, PosUp with position -1 gives true, while PosUp with position 0 or
        /// an In3 pin gives false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Toggle_Switch_3P_Type
                && (pin.ConnectedPinDen == CompPinDen.PosUp || pin.ConnectedPinDen == CompPinDen.PosDown)
                && position < 0;
        }

        /// <summary>
        /// Passes this module's Location and the pin's fields to the static MapIFlyInput, which
        /// holds all the mapping logic.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(
                Location,
                pin.ConnectedCompID,
                pin.ConnectedCompType,
                pin.ConnectedPinDen,
                pin.State,
                pin.Tag,
                direction,
                position);
        }

        /// <summary>
        /// Rules are checked in order and the first match returns. The result is null when the
        /// location is not FWD_OVER or when no rule matches. With the default position of -1, none
        /// of the five guarded-switch rules can match.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(
            ModLoc location,
            CompDen id,
            CompType type,
            CompPinDen pin,
            bool state,
            string tag,
            int direction = 0,
            int position = -1)
        {
            if (location != ModLoc.FWD_OVER)
            {
                return null;
            }

            // Only the In3 pin maps, and its state is inverted. A pin state of true sends 0, and
            // false sends 1.
            if (id == CompDen.CabinCfg_BuTransMan_Switch && type == CompType.Toggle_Switch_3P_Type && pin == CompPinDen.In3)
            {
                return IFlyMapping.Command("ELECTRICAL_BUS_TRANSFER_SET", state ? 0 : 1, true, 1d);
            }

            // Position must be 0, 1 or 2. A negative position, as on a release that
            // ForgetIFlySelector flags, or a value above 2 falls through to the later rules and
            // ends as null.
            if (id == CompDen.I4_GEN1LRU_Switch
                && type == CompType.Toggle_Switch_3P_Type
                && (pin == CompPinDen.PosUp || pin == CompPinDen.PosDown)
                && position >= 0 && position <= 2)
            {
                return IFlyMapping.MomentaryPosition("ELECTRICAL_GENERATOR_1_SET", position);
            }

            if (id == CompDen.I4_GEN2LRU_Switch
                && type == CompType.Toggle_Switch_3P_Type
                && (pin == CompPinDen.PosUp || pin == CompPinDen.PosDown)
                && position >= 0 && position <= 2)
            {
                return IFlyMapping.MomentaryPosition("ELECTRICAL_GENERATOR_2_SET", position);
            }

            if (id == CompDen.I4_APUGEN1_Switch
                && type == CompType.Toggle_Switch_3P_Type
                && (pin == CompPinDen.PosUp || pin == CompPinDen.PosDown)
                && position >= 0 && position <= 2)
            {
                return IFlyMapping.MomentaryPosition("ELECTRICAL_APU_GENERATOR_1_SET", position);
            }

            if (id == CompDen.I4_APUGEN2_Switch
                && type == CompType.Toggle_Switch_3P_Type
                && (pin == CompPinDen.PosUp || pin == CompPinDen.PosDown)
                && position >= 0 && position <= 2)
            {
                return IFlyMapping.MomentaryPosition("ELECTRICAL_APU_GENERATOR_2_SET", position);
            }

            // Same shape as the generator rules, for the ground-power switch.
            if (id == CompDen.I4_GPU_Switch
                && type == CompType.Toggle_Switch_3P_Type
                && (pin == CompPinDen.PosUp || pin == CompPinDen.PosDown)
                && position >= 0 && position <= 2)
            {
                return IFlyMapping.MomentaryPosition("ELECTRICAL_GRD_PWR_SET", position);
            }

            // Fires only while the pin state is false and the pin's tag parses as an integer from
            // 0 to 3. For example, tag "2" sends value 2, while tag "4" or a non-numeric tag
            // returns null.
            if (id == CompDen.OVHD_ICE_windsh_Pot
                && type == CompType.Rotary_Switch_Type
                && !state
                && int.TryParse(tag, out int windshield)
                && windshield >= 0 && windshield <= 3)
            {
                return IFlyMapping.Command("ANTIICE_LEFT_WINDSHIELD_WIPER_SET", windshield, true, 0d);
            }

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Sends each light state to SetExternalLight through the static ApplyIFlyData.
            ApplyIFlyData(Location, data, (compId, value) => SetExternalLight(compId, value));
        }

        /// <summary>
        /// Writes all twelve lights on every call. With a null snapshot, valid is false, so each
        /// light is set to false instead of keeping its previous state.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_OVER)
            {
                return;
            }

            bool valid = snapshot.HasValue;
            // GetValueOrDefault lets the fields below be read even when the snapshot is null.
            // Every result is then ANDed with valid.
            IFlyData data = snapshot.GetValueOrDefault();
            // Engine-indexed arrays use element 0 for generator 1 and element 1 for generator 2.
            light(CompDen.I4_GEN1OFFBUS_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_GEN_OFF_BUS_Light_Status, 0)));
            light(CompDen.I4_GEN2OFFBUS_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_GEN_OFF_BUS_Light_Status, 1)));
            light(CompDen.I4_APUOFFBUS_Light, valid && IFlyMapping.Lamp(data.APU_GEN_OFF_BUS_Light_Status));
            light(CompDen.I4_GPOWER_Light, valid && IFlyMapping.Lamp(data.GRD_POWER_AVAILABLE_Light_Status));
            light(CompDen.I4_APULOWOIL_Light, valid && IFlyMapping.Lamp(data.LOW_OIL_PRESSURE_Light_Status));
            light(CompDen.I4_APUFAULT_L, valid && IFlyMapping.Lamp(data.FAULT_Light_Status));
            light(CompDen.I4_APUSPEED_Light, valid && IFlyMapping.Lamp(data.OVER_SPEED_Light_Status));
            light(CompDen.I4_GEN1OFF_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_SOURCE_OFF_Light_Status, 0)));
            light(CompDen.I4_GEN2OFF_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_SOURCE_OFF_Light_Status, 1)));
            light(CompDen.I4_GEN1TRANSOFF_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_TRANSFER_BUS_OFF_Light_Status, 0)));
            light(CompDen.I4_GEN2TRANSOFF_Light, valid && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ENG_TRANSFER_BUS_OFF_Light_Status, 1)));
            light(CompDen.I4_GPOWERON_Light, valid && IFlyMapping.Lamp(0));
        }

        /// <summary>
        /// Sets the module's description and type, then puts the sync fields into their "not yet
        /// received" state. UnSubscribeXP restores the same values.
        /// </summary>
        public I4_IDC(CylaRix oCylaRix, Aircraft iSimMod,
            IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Ground Power and Bus Switching Panel";
            Type = SimModType.I4_Comp;

            // -1 marks a value not yet received. The cover and cross-tie cases test for it to
            // decide which of them syncs the switch.
            busCover = -1;
            busSW = -1;

            lwiper_RotPrevPos = 0;

            // Arms the one-time sync in the cover case.
            mb_busCover = true;
        }

        /// <summary>
        /// Registers seven inputs and twelve lights. The inputs are the bus-transfer toggle, five
        /// guarded 3-position toggles and the window-heat rotary. The lights are five amber and
        /// seven master-caution annunciators.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.CabinCfg_BuTransMan_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Up_Status);
            AddComp(CompDen.I4_GEN1LRU_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Guarded_3P);
            AddComp(CompDen.I4_APUGEN1_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Guarded_3P);
            AddComp(CompDen.I4_APUGEN2_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Guarded_3P);
            AddComp(CompDen.I4_GEN2LRU_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Guarded_3P);
            AddComp(CompDen.I4_GPU_Switch, CompType.Toggle_Switch_3P_Type, SwitchType.Switch_Guarded_3P);
            AddComp(CompDen.OVHD_ICE_windsh_Pot, CompType.Rotary_Switch_Type, RotaryType.Switch_Pos3_Type);
            AddComp(CompDen.I4_GPOWERON_Light, CompType.Light_Annunciator_Type, LedType.Led_Amber_Type);
            AddComp(CompDen.I4_GEN1OFFBUS_Light, CompType.Light_Annunciator_Type, LedType.Led_Amber_Type);
            AddComp(CompDen.I4_APUOFFBUS_Light, CompType.Light_Annunciator_Type, LedType.Led_Amber_Type);
            AddComp(CompDen.I4_GEN2OFFBUS_Light, CompType.Light_Annunciator_Type, LedType.Led_Amber_Type);
            AddComp(CompDen.I4_GPOWER_Light, CompType.Light_Annunciator_Type, LedType.Led_Amber_Type);
            AddComp(CompDen.I4_APULOWOIL_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_APUFAULT_L, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_APUSPEED_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_GEN1OFF_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_GEN1TRANSOFF_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_GEN2OFF_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
            AddComp(CompDen.I4_GEN2TRANSOFF_Light, CompType.Light_Annunciator_Type, LedType.Led_MasterCaution_Type);
        }

        /// <summary>
        /// Subscribes every dataref that ReceiveDataFromXplaneServer handles, then calls the base
        /// subscription last.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_gen_off_bus1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_gen_off_bus2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_source_off1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_source_off2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_trans_bus_off1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_trans_bus_off2, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_apu_gen_off_bus, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_ground_power_avail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_apu_fault, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_apu_low_oil, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_over_speed_apu, 25);

            SubscribeXP(ZiboDataRefs.B738_switches_left_wiper_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_electrical_gen1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_gen2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_gen1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_gen2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_gpu_pos, 25);
            SubscribeXP(ZiboDataRefs.sim_cockpit2_electrical_cross_tie, 25);

            // The cover dataref is needed together with the cross-tie value before the
            // bus-transfer switch can be synchronised; see the two cases that read busCover and
            // busSW.
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position6, 25);


            base.SubscribeXP();
        }

        /// <summary>
        /// Has no handling; every value this module reacts to arrives through the float overload.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            //NOTHING TO DO HERE

        }

        /// <summary>
        /// Works only while Enabled. It dispatches on the dataref name and then passes the same
        /// dataref and value to the base class. Exceptions are logged and not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_button_switch_cover_position6:
                            // Stores any positive cover value as 1 and zero or negative values
                            // unchanged. For example, 0.5 becomes 1 and 0 stays 0.
                            if(value > 0)
                                busCover = 1;
                            else
                                busCover = value;

                            // Runs when the cross-tie value arrived before the first cover update.
                            // The switch is then synced once here, using the stored switch value
                            // and the cover value just received.
                            if (busSW > -1 && mb_busCover)
                                SyncroHW_Switch2P_WithXplane(CompDen.CabinCfg_BuTransMan_Switch, busSW, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, value, ZiboCommands.B738_button_switch_cover06, false);

                            // Cleared whether or not the sync ran, so later cover updates never
                            // resync the switch from this case.
                            mb_busCover = false;
                            break;

                        // Every annunciator case clamps a positive value to 1 and leaves zero or
                        // negative values unchanged. For example, 0.7 becomes 1. Because value
                        // itself is reassigned, the base call at the end of the method receives
                        // the clamped number.
                        case ZiboDataRefs.B738_annunciator_gen_off_bus1:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN1OFFBUS_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_gen_off_bus2:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN2OFFBUS_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_source_off1:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN1OFF_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_source_off2:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN2OFF_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_trans_bus_off1:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN1TRANSOFF_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_trans_bus_off2:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GEN2TRANSOFF_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_gen_off_bus:
                            if (value > 0)
                                value = 1;
                            
                            SendDigOut(CompDen.I4_APUOFFBUS_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_ground_power_avail:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_GPOWER_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_fault:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_APUFAULT_L, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_low_oil:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_APULOWOIL_Light, CompType.Light_Indicator_Type, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_over_speed_apu:
                            if (value > 0)
                                value = 1;

                            SendDigOut(CompDen.I4_APUSPEED_Light, CompType.Light_Indicator_Type, value);
                            break;

                        // Syncs the 3-position GPU toggle, using separate up and down commands to
                        // move the sim to the hardware position.
                        case ZiboDataRefs.B738_electrical_gpu_pos:
                            SyncroHW_Switch3P_WithXplane(CompDen.I4_GPU_Switch, value, ZiboCommands.B738_toggle_switch_gpu_up, ZiboCommands.B738_toggle_switch_gpu_dn, false, 1);
                            break;

                        // If the cover arrived first (busCover set, busSW still -1), this first
                        // switch update syncs with the cover state and cover command. Otherwise it
                        // syncs without them. Traced both ways: cover first means no sync in the
                        // cover case, then a sync here with the cover; switch first means a plain
                        // sync here, then one sync with the cover in the cover case.
                        case ZiboDataRefs.sim_cockpit2_electrical_cross_tie:
                            //Because of Zibo cover special cmd we need to know both SW and the cover status before syncronize
                            if (busCover > -1 && busSW == -1)
                                SyncroHW_Switch2P_WithXplane(CompDen.CabinCfg_BuTransMan_Switch, value, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, busCover, ZiboCommands.B738_button_switch_cover06, false);
                            else
                                SyncroHW_Switch2P_WithXplane(CompDen.CabinCfg_BuTransMan_Switch, value, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, false, true);

                            // Stored after the sync so that the test above sees -1 only on the
                            // very first cross-tie update.
                            busSW = value;
                            break; 

                        case ZiboDataRefs.B738_switches_left_wiper_pos:
                            // Stored before the sync so that the next hardware rotary input
                            // compares against the sim's position.
                            lwiper_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.OVHD_ICE_windsh_Pot, value, ZiboCommands.B738_knob_left_wiper_up, ZiboCommands.B738_knob_left_wiper_dn, true);
                            break;

                        default:
                            break;
                    }

                    // The base class also receives every dataref, including those handled above,
                    // and for annunciators it gets the clamped value.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }

            }
            catch(Exception ex)
            {
                // Logs the module type, message and failing method. The exception is not rethrown,
                // so the caller's data loop keeps running.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Runs only with a connector, Enabled set and a non-null local endpoint. Guarded toggles
        /// follow an active-low pattern: pin state false begins the matching command and true ends
        /// it, so the command is held while the contact is closed.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // Up and down are separate commands, each with its own begin/end pair.
                            // Other pins of the switch are ignored.
                            case CompDen.I4_GEN1LRU_Switch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.PosUp:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGenerator1On);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGenerator1On);
                                        break;

                                    case CompPinDen.PosDown:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGenerator1Off);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGenerator1Off);
                                        break;

                                    default:
                                        break;
                                }
                                break;

                            case CompDen.I4_APUGEN1_Switch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.PosUp:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalApuGenerator1On);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalApuGenerator1On);
                                        break;

                                    case CompPinDen.PosDown:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalApuGenerator1Off);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalApuGenerator1Off);
                                        break;

                                    default:
                                        break;
                                }
                                break;

                            case CompDen.I4_APUGEN2_Switch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.PosUp:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalApuGenerator2On);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalApuGenerator2On);
                                        break;

                                    case CompPinDen.PosDown:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalApuGenerator2Off);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalApuGenerator2Off);
                                        break;

                                    default:
                                        break;
                                }
                                break;

                            case CompDen.I4_GEN2LRU_Switch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.PosUp:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGenerator2On);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGenerator2On);
                                        break;

                                    case CompPinDen.PosDown:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGenerator2Off);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGenerator2Off);
                                        break;

                                    default:
                                        break;
                                }
                                break;

                            case CompDen.CabinCfg_BuTransMan_Switch:
                                // The bus-transfer switch goes through SendXP_SW2P_Pos with the
                                // current busCover and the cover command. busCover is still -1 if
                                // no cover dataref has arrived since subscribing.
                                SendXP_SW2P_Pos(oPin, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, busCover, ZiboCommands.B738_button_switch_cover06);
                                break;


                            case CompDen.I4_GPU_Switch:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.PosUp:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGpuOn);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGpuOn);
                                        break;

                                    case CompPinDen.PosDown:
                                        if (!oPin.State)
                                            moXPConnector?.BeginCommand(Commands.ElectricalGpuOff);
                                        else
                                            moXPConnector?.EndCommand(Commands.ElectricalGpuOff);
                                        break;

                                    default:
                                        break;
                                }

                                break;

                            case CompDen.OVHD_ICE_windsh_Pot:
                                // Passes the shared previous position by ref so that the helper
                                // can pick the up or down knob command relative to it.
                                SendXP_RotPos3(oPin, ref lwiper_RotPrevPos, ZiboCommands.B738_knob_left_wiper_up, ZiboCommands.B738_knob_left_wiper_dn);
                                break;

                            default:
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            // Power handling is left to the base class.
            base.SetModPowerXP(value);

            _ = Power;
        }

        /// <summary>
        /// After the base unsubscribes, the sync fields return to their constructor values. A later
        /// SubscribeXP then repeats the one-time cover and switch synchronisation.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

            busCover = -1;
            busSW = -1;

            lwiper_RotPrevPos = 0;

            mb_busCover = true;
        }

        /// <summary>
        /// Converts sVal to a bool for the light cases. "1" gives true, and "0" or any other string
        /// gives false. The base class sees every field first. Fields that are not listed are
        /// logged as not managed, and exceptions are logged.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Starts false, so any sVal other than "1" leaves it false.
                bool b = false;

                if (sVal == "0")
                {
                    b = false;
                }
                else if (sVal == "1")
                {
                    b = true;
                }

                // The base call gets iField and sVal but not AllPmdgData.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                
                switch (iField)
                {
                    case PMDG_NG3_SimVar.OVHD_ELEC_CAB_UTIL_SWITCH_Pushed:
                        // The cab/util switch is synced from its guard state, so sVal is not
                        // passed.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.CabinCfg_BuTransMan_Switch, PMDGEvents.EVT_OH_ELEC_CAB_UTIL_SWITCH_UP,
                            PMDGEvents.EVT_OH_ELEC_CAB_UTIL_SWITCH_DOWN, false, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GRD_POWER_SWITCH_Position:
                        // 3-position switches are synced from sVal through the same helper, each
                        // with its own PMDG event.
                        SyncroSC_ToggleSW_3P(CompDen.I4_GPU_Switch, sVal, PMDGEvents.EVT_OH_ELEC_GRD_POWER_SWITCH, 1, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN1_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.I4_GEN1LRU_Switch, sVal, PMDGEvents.OH_ELEC_GEN1_SWITCH, 1, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN2_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.I4_GEN2LRU_Switch, sVal, PMDGEvents.OH_ELEC_GEN2_SWITCH, 1, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_GEN1_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.I4_APUGEN1_Switch, sVal, PMDGEvents.OH_ELEC_APU_GEN1_SWITCH, 1, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_GEN2_SWITCH_Position:
                        SyncroSC_ToggleSW_3P(CompDen.I4_APUGEN2_Switch, sVal, PMDGEvents.OH_ELEC_APU_GEN2_SWITCH, 1, false);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ANTI_ICE_WINDOW_HEAT_Position_Pos:
                        // The window-heat rotary is synced from sVal as a position.
                        SyncroSC_RotPos(CompDen.OVHD_ICE_windsh_Pot, sVal, PMDGEvents.EVT_OH_ANTI_ICE_WINDOW_HEAT, false, false);
                        break;



                    case PMDG_NG3_SimVar.OVHD_ELEC_GRD_POWER_AVAILABLE_Light:
                        // Each light case writes the bool parsed above to its lamp.
                        SendDigOut(CompDen.I4_GPOWER_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GRD_POWER_ON_Light:
                        SendDigOut(CompDen.I4_GPOWERON_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_LOW_OIL_PRESSURE_Light:
                        SendDigOut(CompDen.I4_APULOWOIL_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_FAULT_Light:
                        SendDigOut(CompDen.I4_APUFAULT_L, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_OVERSPEED_Light:
                        SendDigOut(CompDen.I4_APUSPEED_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN1_OFF_Light:
                        SendDigOut(CompDen.I4_GEN1OFF_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN1TRANSFER_OFF_Light:
                        SendDigOut(CompDen.I4_GEN1TRANSOFF_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN2_OFF_Light:
                        SendDigOut(CompDen.I4_GEN2OFF_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN2TRANSFER_OFF_Light:
                        SendDigOut(CompDen.I4_GEN2TRANSOFF_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_APU_GEN_OFFLINE_Light:
                        SendDigOut(CompDen.I4_APUOFFBUS_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN1_OFFLINE_Light:
                        SendDigOut(CompDen.I4_GEN1OFFBUS_Light, CompType.Light_Indicator_Type, b);
                        break;

                    case PMDG_NG3_SimVar.OVHD_ELEC_GEN2_OFFLINE_Light:
                        SendDigOut(CompDen.I4_GEN2OFFBUS_Light, CompType.Light_Indicator_Type, b);
                        break;


                    default:
                        // Every field not listed above reaches this log line, even when the base
                        // call has already handled it.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// A null pin is logged and ignored. The base class sees the pin first. Each case may set
        /// myEvt and ch, and a single event is sent at the end only if an event was chosen and ch
        /// is not 5000.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020", false));
                    return;
                }

                // A myEvt of 0 means no event, so cases that set nothing send nothing at the end.
                PMDGEvents myEvt = 0;
                uint ch = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.CabinCfg_BuTransMan_Switch:
                        // Pressing (state false) sends UP with 1 right away and then queues DOWN
                        // with channel 0 for the final send. So one press emits (UP,1) then
                        // (DOWN,0), and a release emits only (UP,0).
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_CAB_UTIL_SWITCH_UP, 1u));
                            ch = 0;
                            myEvt = PMDGEvents.EVT_OH_ELEC_CAB_UTIL_SWITCH_DOWN;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ELEC_CAB_UTIL_SWITCH_UP, 0u));
                        }
                        
                        break;

                    case CompDen.I4_GPU_Switch:
                        myEvt = PMDGEvents.EVT_OH_ELEC_GRD_POWER_SWITCH;

                        // The helper works out the event channel from the pin. A returned 5000
                        // suppresses the event at the end.
                        ch = SetValSC_ToggleSW_3P_NON(oPin, 1);
                        break;

                    case CompDen.I4_GEN1LRU_Switch:
                        myEvt = PMDGEvents.OH_ELEC_GEN1_SWITCH;

                        ch = SetValSC_ToggleSW_3P_NON(oPin, 1);
                        break;

                    case CompDen.I4_GEN2LRU_Switch:
                        myEvt = PMDGEvents.OH_ELEC_GEN2_SWITCH;

                        ch = SetValSC_ToggleSW_3P_NON(oPin, 1);
                        break;

                    case CompDen.I4_APUGEN1_Switch:
                        myEvt = PMDGEvents.OH_ELEC_APU_GEN1_SWITCH;

                        ch = SetValSC_ToggleSW_3P_NON(oPin, 1);
                        break;

                    case CompDen.I4_APUGEN2_Switch:
                        myEvt = PMDGEvents.OH_ELEC_APU_GEN2_SWITCH;

                        ch = SetValSC_ToggleSW_3P_NON(oPin, 1);
                        break;

                    case CompDen.OVHD_ICE_windsh_Pot:
                        // Sends only on a false pin state and only when TryGetTaggedRotaryPosition
                        // succeeds. On failure myEvt stays 0, so nothing is sent.
                        if (!oPin.State && TryGetTaggedRotaryPosition(oPin, 0, 3, 0, out ch))
                        {
                            myEvt = PMDGEvents.EVT_OH_ANTI_ICE_WINDOW_HEAT;
                        }

                        break;

                    default:
                        break;
                }

                // Both checks must pass. An unset event or a channel of 5000 produces no PMDG
                // event.
                if (myEvt > 0 && ch != 5000)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(myEvt, ch));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }

        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Module power comes from the five OVHD_ELEC_BUS_POWERED fields, and
            // ApplyPmdgModulePower works out the result from them and the update it receives.
            ApplyPmdgModulePower(miField, value, oListVars2, false
                ,PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_1
                ,PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_2
                ,PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_3
                ,PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_4
                ,PMDG_NG3_SimVar.OVHD_ELEC_BUS_POWERED_5
                );
        }
    }
}
