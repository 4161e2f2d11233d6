/*
 * Links one cockpit panel's hardware (five three-position toggles, a guarded bus-tie switch, a
 * wiper rotary and a row of annunciator lamps) to either X-Plane or the FS2020 PMDG aircraft. On
 * the X-Plane side, subscribed datarefs arrive as floats. Annunciators are forced to 0/1 and sent
 * to lamps, and switch and rotary positions resync the hardware through correction commands.
 * Hardware pin changes become begin/end commands. On the FS2020 side, PMDG SimVar strings drive
 * lamps and resyncs, and pin changes become PMDG events. The fields busCover, busSW, mb_busCover
 * and lwiper_RotPrevPos carry state between callbacks, and UnSubscribeXP restores them to their
 * constructor values.
 */
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.FlightSimStructs;
using SimCards;
using VelneRex.Events;
using VelneRex.Modules;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;
using static VelneRex.Modules.SimMod_IDC;

namespace VelneRex.Modules.FWD_Over
{
    public class I4_IDC : SimMod_IDC
    {

        /// <summary>
        /// Last wiper position reported by X-Plane. It is passed by ref to SendXP_RotPos3, so the
        /// hardware input path reads it and may update it.
        /// </summary>
        float lwiper_RotPrevPos;

        /// <summary>
        /// Bus-tie cover state from X-Plane. It is -1 until the first cover dataref arrives, then 1
        /// for any positive value, otherwise the received value.
        /// </summary>
        float busCover;
        /// <summary>
        /// Last cross-tie value from X-Plane, or -1 while none has arrived yet. That -1 marks the
        /// first cross-tie update as the one that needs a guarded resync.
        /// </summary>
        float busSW;
        /// <summary>
        /// True until the first cover dataref is handled, which limits the cover case to at most
        /// one bus-tie resync per subscription.
        /// </summary>
        bool mb_busCover;

        public I4_IDC(
           CylaRix oCylaRix,
           Aircraft iSimMod,
           IdcModCfg oIdcMod,
           string sRef,
           SimMod_SCEth oFatherEthMod,
           XPlaneConnector oXPConnector = null) :
           base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Ground Power and Bus Switching Panel";
            Type = SimModType.I4_IDC;


            // The -1 values mean "not yet received", and the same four values are restored in
            // UnSubscribeXP so a new subscription starts with the first-arrival logic again.
            busCover = -1;
            busSW = -1;
            lwiper_RotPrevPos = 0;
            mb_busCover = true;

        }

        #region AddComps

        /// <summary>
        /// Definition des composants du module
        /// </summary>
        public override void AddComps()
        {


            // The bus tie is registered as a three-position RC switch but with a two-position box
            // switch type, and it is later synchronised with the two-position helpers.
            AddComp(CompDen.BAC_X6067_SW_BUS_TIE, CompType.RCSwitch3P, SwitchType.Box2P_QoS_0);


            AddComp(CompDen.BAC_X6067_SW_GPU_VOLT, CompType.RCSwitch3P, SwitchType.Toggle3PA);
            AddComp(CompDen.BAC_X6067_SW_EXTPWR, CompType.RCSwitch3P, SwitchType.Toggle3PA);
            AddComp(CompDen.BAC_X6067_SW_APU, CompType.RCSwitch3P, SwitchType.Toggle3PA);
            AddComp(CompDen.BAC_X6067_SW_L_GRD, CompType.RCSwitch3P, SwitchType.Toggle3PA);
            AddComp(CompDen.BAC_X6067_SW_R_GRD, CompType.RCSwitch3P, SwitchType.Toggle3PA);
            // The wiper knob is the only rotary. Its position is kept in sync by
            // SyncroHW_Rotary_WithXplane, SendXP_RotPos3 and, for FS2020, the pin-number
            // arithmetic further down.
            AddComp(CompDen.BAC_X6067_KNOB_L_WIP, CompType.RCRotary, RotaryType.Rotary1P10);

            AddComp(CompDen.BAC_X6114_APU_MAINT, CompType.LedCockpit, LedType.LED);
            AddComp(CompDen.BAC_X6114_L_GEN_BUS_OFF, CompType.LedCockpit, LedType.LED);
            AddComp(CompDen.BAC_X6114_AUX_GEN_BUS_OFF, CompType.LedCockpit, LedType.LED);
            AddComp(CompDen.BAC_X6114_R_GEN_BUS_OFF, CompType.LedCockpit, LedType.LED);
            AddComp(CompDen.BAC_X6114_EXT_PWR_AVAIL, CompType.LedCockpit, LedType.LED);
            // These three APU lamps, and the four source/transfer lamps below, use the
            // PUSH_BUTTON_1 LED type, while the bus-off, maintenance and external power lamps use
            // plain LED.
            AddComp(CompDen.BAC_X6114_APU_LOW_OIL, CompType.LedCockpit, LedType.PUSH_BUTTON_1);
            AddComp(CompDen.BAC_X6114_APU_FAULT, CompType.LedCockpit, LedType.PUSH_BUTTON_1);
            AddComp(CompDen.BAC_X6114_APU_OVERSPEED, CompType.LedCockpit, LedType.PUSH_BUTTON_1);

            AddComp(CompDen.BAC_X6114_L_SOURCE_OFF, CompType.LedCockpit, LedType.PUSH_BUTTON_1);
            AddComp(CompDen.BAC_X6114_L_TR_BUS_OFF, CompType.LedCockpit, LedType.PUSH_BUTTON_1);
            AddComp(CompDen.BAC_X6114_R_SOURCE_OFF, CompType.LedCockpit, LedType.PUSH_BUTTON_1);
            AddComp(CompDen.BAC_X6114_R_TR_BUS_OFF, CompType.LedCockpit, LedType.PUSH_BUTTON_1);

        }
        #endregion


        #region SubscribeXP

        /// <summary>
        /// Abonnements aux evenements XP via XPCOnnector
        /// </summary>
        public override void SubscribeXP()
        {


            // Every subscription in this method passes the same second argument, 25.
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


            // The wiper position feeds both lwiper_RotPrevPos and the rotary resync in the float
            // receiver.
            SubscribeXP(ZiboDataRefs.B738_switches_left_wiper_pos, 25);

            SubscribeXP(ZiboDataRefs.B738_electrical_gen1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_gen2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_gen1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_gen2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_electrical_gpu_pos, 25);

            // The cross-tie switch position arrives through this generic dataref, while its guard
            // cover arrives separately below. The two are combined through busSW and busCover.
            SubscribeXP(ZiboDataRefs.sim_cockpit2_electrical_cross_tie, 25);


            // Subscribing to the cover lets busCover leave -1, which the bus-tie resync and
            // SendXP_SW2P_Pos depend on.
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position6, 25);

            // The base subscriptions are added after this module's own.
            base.SubscribeXP();
        }
        #endregion


        #region Receive XP Data

        /// <summary>
        /// Received Strinf Data from XPlane Server
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {


        }

        /// <summary>
        /// Received Float Data from XPlane Server
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // All handling, including the base call, is skipped while the module is disabled. Any
            // exception is logged instead of propagating to the connector.
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {

                        // Example: a cover value of 0.6 stores busCover = 1, while 0 stores 0. The
                        // resync below passes the raw value rather than the clamped busCover.
                        case ZiboDataRefs.B738_button_switch_cover_position6:
                            if (value > 0)
                                busCover = 1;
                            else { busCover = value; }
                            // This runs only when the cross-tie value arrived before the first
                            // cover update. Together with the check in the cross-tie case, it
                            // gives exactly one guarded resync whichever dataref comes first.
                            if (busSW > -1 && mb_busCover)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.BAC_X6067_SW_BUS_TIE, busSW, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, value, ZiboCommands.B738_button_switch_cover06, false);
                            }
                            // This is cleared unconditionally, so later cover changes never resync
                            // the switch from here.
                            mb_busCover = false;




                            break;

                        case ZiboDataRefs.B738_annunciator_gen_off_bus1:

                            // Any positive level becomes 1, so an annunciator value such as 0.4
                            // lights the lamp fully. Zero and negative values pass through
                            // unchanged. The same clamp is used for every lamp case below.
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_L_GEN_BUS_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_gen_off_bus2:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_R_GEN_BUS_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_source_off1:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_L_SOURCE_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_source_off2:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_R_SOURCE_OFF, CompType.Led, value);

                            break;
                        case ZiboDataRefs.B738_annunciator_trans_bus_off1:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_L_TR_BUS_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_trans_bus_off2:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_R_TR_BUS_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_gen_off_bus:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_AUX_GEN_BUS_OFF, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_ground_power_avail:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_EXT_PWR_AVAIL, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_fault:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_APU_FAULT, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_apu_low_oil:

                            if (value > 0) value = 1;
                            SendDigOut(CompDen.BAC_X6114_APU_LOW_OIL, CompType.Led, value);
                            break;


                        #region SW3Positions

                        case ZiboDataRefs.B738_electrical_gpu_pos:

                            // The GPU dataref drives the hardware switch registered as SW_GPU_VOLT,
                            // with the GPU up and down commands used for correction.
                            SyncroHW_Switch3P_WithXplane(CompDen.BAC_X6067_SW_GPU_VOLT, value, ZiboCommands.B738_toggle_switch_gpu_up, ZiboCommands.B738_toggle_switch_gpu_dn, false);
                            break;

                        case ZiboDataRefs.sim_cockpit2_electrical_cross_tie:

                            // If the cover arrived first and this is the first cross-tie value,
                            // the switch is resynced with cover state and cover command. Otherwise
                            // the overload without guard data is used. Example: cover 0 arrives,
                            // then cross-tie 1, so the guarded branch runs once; the next
                            // cross-tie update takes the else branch.
                            if (busCover > -1 && busSW == -1)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.BAC_X6067_SW_BUS_TIE, value, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, busCover, ZiboCommands.B738_button_switch_cover06, false);

                            }
                            else
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.BAC_X6067_SW_BUS_TIE, value, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, false, true);

                            }
                            // Stored after the resync so the check above sees -1 only on the first
                            // cross-tie value. It also feeds the cover case and its resync.
                            busSW = value;


                            break;

                        # endregion





                        #region Rotary

                        case ZiboDataRefs.B738_switches_left_wiper_pos:

                            // Stored before the resync so the hardware input path compares the
                            // knob against the simulator's current position.
                            lwiper_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.BAC_X6067_KNOB_L_WIP, value, ZiboCommands.B738_knob_left_wiper_up, ZiboCommands.B738_knob_left_wiper_dn, true);
                            break;

                        #endregion


                    }

                    // The base receives every dataref after the switch, including ones not handled
                    // here.
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }

            }
            catch (Exception ex)
            {
                // The log line carries the module type, the exception message and the method that
                // threw.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }

        }


        #endregion

        #region Manage SimCard Input XP

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Exceptions are logged with the module type instead of reaching the board input
            // caller.
            try
            {

                // Inputs are dropped when there is no connector, when the module is disabled, or
                // below when the connector reports no local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {

                        switch (oPin.ConnectedCompID)
                        {

                            #region GPU /apuvolt/REAR

                            // Each three-position toggle maps pin P2_MP_R to its "dn" command and
                            // P3_MP_L to its "up" command. A false pin state begins the command
                            // and a true state ends it, so the command is held while that contact
                            // is active. Other pins of the component are ignored.
                            case CompDen.BAC_X6067_SW_GPU_VOLT:

                                //Toggle GPU DOWN
                                if (oPin.ConnectedPinDen == CompPinDen.P2_MP_R)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gpu_dn);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gpu_dn);

                                }

                                //Toggle GPU UP
                                else if (oPin.ConnectedPinDen == CompPinDen.P3_MP_L)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gpu_up);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gpu_up);

                                }

                                break;

                            #endregion

                            #region SW_EXTPWR

                            // This hardware switch drives the gen1 toggle commands.
                            case CompDen.BAC_X6067_SW_EXTPWR:

                                //Toggle EPWR DOWN
                                if (oPin.ConnectedPinDen == CompPinDen.P2_MP_R)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen1_dn);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen1_dn);

                                }

                                //Toggle EPWR UP
                                else if (oPin.ConnectedPinDen == CompPinDen.P3_MP_L)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen1_up);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen1_up);

                                }

                                break;
                            #endregion

                            #region SW_APU

                            case CompDen.BAC_X6067_SW_APU:

                                //Toggle APU DOWN
                                if (oPin.ConnectedPinDen == CompPinDen.P2_MP_R)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_apu_dn);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_apu_dn);

                                }

                                //Toggle APU UP
                                else if (oPin.ConnectedPinDen == CompPinDen.P3_MP_L)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_apu_up);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_apu_up);

                                }
                                break;
                            #endregion

                            #region SW_L_GRD

                            // This hardware switch drives the gen2 toggle commands.
                            case CompDen.BAC_X6067_SW_L_GRD:

                                //Toggle DOWN
                                if (oPin.ConnectedPinDen == CompPinDen.P2_MP_R)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen2_dn);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen2_dn);

                                }

                                //Toggle UP
                                else if (oPin.ConnectedPinDen == CompPinDen.P3_MP_L)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen2_up);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen2_up);

                                }
                                break;
                            #endregion

                            #region SW_GEN_R

                            // This hardware switch drives the gen3 toggle commands.
                            case CompDen.BAC_X6067_SW_R_GRD:

                                //Toggle DOWN
                                if (oPin.ConnectedPinDen == CompPinDen.P2_MP_R)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen3_dn);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen3_dn);

                                }

                                //Toggle UP
                                else if (oPin.ConnectedPinDen == CompPinDen.P3_MP_L)
                                {

                                    if (!oPin.State) moXPConnector?.BeginCommand(ZiboCommands.B738_toggle_switch_gen3_up);
                                    else moXPConnector?.EndCommand(ZiboCommands.B738_toggle_switch_gen3_up);

                                }
                                break;
                            #endregion

                            #region Cross Tie
                            case CompDen.BAC_X6067_SW_BUS_TIE:
                                // The cover state and cover command are passed along with the two
                                // cross-tie commands, so the helper can take the guard into
                                // account when setting the switch position.
                                SendXP_SW2P_Pos(oPin, Commands.ElectricalCrossTieOff, Commands.ElectricalCrossTieOn, busCover, ZiboCommands.B738_button_switch_cover06);
                                break;
                            #endregion

                            #region Rotary

                            // lwiper_RotPrevPos goes by ref, so the position last set from X-Plane
                            // or from a previous pin change is shared with this helper.
                            case CompDen.BAC_X6067_KNOB_L_WIP:
                                //Rot Begin
                                SendXP_RotPos3(oPin, ref lwiper_RotPrevPos, ZiboCommands.B738_knob_left_wiper_up,
                                    ZiboCommands.B738_knob_left_wiper_dn);
                                //Rot End
                                break;

                                #endregion


                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The log line carries the module type, the exception message and the method that
                // threw.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }

        }

        #endregion


        #region SetModPowerXP

        /// <summary>
        /// Mise à jour de l'alim du module
        /// </summary>
        /// <param name="value"></param>
        public override void SetModPowerXP(float value)
        {

            // There is no module-specific power handling; this method only delegates.
            base.SetModPowerXP(value);

        }

        #endregion

        #region UnSubscribeXP

        /// <summary>
        /// Desabonnement aux evenemts XP via SimBridge
        /// </summary>
        public override void UnSubscribeXP()
        {
            // The base unsubscribes first, then the first-arrival state is reset, so the next
            // X-Plane session repeats the guarded bus-tie resync and the wiper tracking.
            base.UnSubscribeXP();

            busCover = -1;
            busSW = -1;
            lwiper_RotPrevPos = 0;
            mb_busCover = true;


        }
        #endregion

        #region Receive FS2020 Data

        /// <summary>
        /// Reception des evenement de la simu pour synchro en analogique
        /// </summary>
        /// <param name="iField"></param>
        /// <param name="sVal"></param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {

            // bVal is true only for the exact string "1". Every other string, including empty,
            // leaves the lamps off.
            bool bVal = false;

            if (sVal == "0") bVal = false;
            else if (sVal == "1") bVal = true;

            // The base sees every variable before the switch. AllPmdgData is not forwarded.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);


            switch (iField)
            {
                case PMDG_NG3_SimVar.SwitchBusTie:

                    // The bus tie is resynced with both the cover event and the button event,
                    // because the hardware switch sits under a guard.
                    SyncroSC_ToggleSW_WithGuard2P(CompDen.BAC_X6067_SW_BUS_TIE, PMDGEvents.PUSH_OH_ELECTRIC_CROSSTIE_COVER, PMDGEvents.PUSH_OH_ELECTRIC_CROSSTIE_COVER_BTN);

                    break;


                case PMDG_NG3_SimVar.SwitchGpu:

                    // Three-position switches receive the raw string, not bVal, since a position
                    // can be other than 0 or 1.
                    SyncroSC_ToggleSW_3P(CompDen.BAC_X6067_SW_GPU_VOLT, sVal, PMDGEvents.PUSH_OH_ELEC_TOGGLE_6);

                    break;


                case PMDG_NG3_SimVar.SwitchEpwr:

                    SyncroSC_ToggleSW_3P(CompDen.BAC_X6067_SW_EXTPWR, sVal, PMDGEvents.PUSH_OH_ELEC_TOGGLE_13);

                    break;

                case PMDG_NG3_SimVar.SwitchURightGrd:

                    SyncroSC_ToggleSW_3P(CompDen.BAC_X6067_SW_R_GRD, sVal, PMDGEvents.PUSH_OH_ELEC_TOGGLE_16);

                    break;

               

                case PMDG_NG3_SimVar.SwitchULeftGrd:

                    SyncroSC_ToggleSW_3P(CompDen.BAC_X6067_SW_L_GRD, sVal, PMDGEvents.PUSH_OH_ELEC_TOGGLE_7);

                    break;


                case PMDG_NG3_SimVar.SwitchApu:

                    SyncroSC_ToggleSW_3P(CompDen.BAC_X6067_SW_APU, sVal, PMDGEvents.PUSH_OH_ELEC_TOGGLE_14);

                    break;




                case PMDG_NG3_SimVar.KnobWiperLeft:

                    // The wiper knob is resynced from the raw string, using the same event that
                    // ManageSimCardDigInputFS2020 sends for it.
                    SyncroSC_RotPos(CompDen.BAC_X6067_KNOB_L_WIP, sVal, PMDGEvents.KNOB_WIPER_LEFT);

                    break;

                case PMDG_NG3_SimVar.LightApuMaint:

                    // The lamp cases below all send bVal, so any value other than "1" turns the
                    // lamp off.
                    SendDigOut(CompDen.BAC_X6114_APU_MAINT, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightApuFlt:

                    SendDigOut(CompDen.BAC_X6114_APU_FAULT, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightApuLow:

                    SendDigOut(CompDen.BAC_X6114_APU_LOW_OIL, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightApuOverSpeed:

                    SendDigOut(CompDen.BAC_X6114_APU_OVERSPEED, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightEpwrAvail:

                    SendDigOut(CompDen.BAC_X6114_EXT_PWR_AVAIL, CompType.Led, bVal);

                    break;


                case PMDG_NG3_SimVar.LightLeftSourceOff:

                    SendDigOut(CompDen.BAC_X6114_L_SOURCE_OFF, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightRightSourceOff:

                    SendDigOut(CompDen.BAC_X6114_R_SOURCE_OFF, CompType.Led, bVal);

                    break;

                case PMDG_NG3_SimVar.LightLeftTransferOff:

                    SendDigOut(CompDen.BAC_X6114_L_TR_BUS_OFF, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightRightTransferOff:

                    SendDigOut(CompDen.BAC_X6114_R_TR_BUS_OFF, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightLeftGenOff:

                    SendDigOut(CompDen.BAC_X6114_L_GEN_BUS_OFF, CompType.Led, bVal);

                    break;
                case PMDG_NG3_SimVar.LightRightGenOff:

                    SendDigOut(CompDen.BAC_X6114_R_GEN_BUS_OFF, CompType.Led, bVal);

                    break;


                case PMDG_NG3_SimVar.LightL_APU_GenOff:

                    SendDigOut(CompDen.BAC_X6114_AUX_GEN_BUS_OFF, CompType.Led, bVal);

                    break;


                #region Unmanaged
                // Every variable without a case, including ones handled only by the base, produces
                // a log message on each update.
                default:

                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
                #endregion
            }
        }
        #endregion

        #region Manage SimCard Output FS2020


        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {




            // sEvt and iVal start at 0. The check at the end sends nothing unless a case sets an
            // event, so unknown components and the knob's true state emit no event.
            PMDGEvents sEvt = 0;
            uint iVal = 0;

            // The base handles the pin before this module's own events are raised.
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {

                #region Cross Tie

                case CompDen.BAC_X6067_SW_BUS_TIE:

                    // A false state sends the cover event with 1 at once, then queues the button
                    // event with value 0 for the final send. A true state sends only the cover
                    // event with 0, and sEvt stays 0 so nothing else goes out.
                    if (!oPin.State)
                    {
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.PUSH_OH_ELECTRIC_CROSSTIE_COVER, 1));
                        iVal = 0; sEvt = PMDGEvents.PUSH_OH_ELECTRIC_CROSSTIE_COVER_BTN;
                    }

                    else OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.PUSH_OH_ELECTRIC_CROSSTIE_COVER, 0));

                    break;
                #endregion

                #region GPU

                case CompDen.BAC_X6067_SW_GPU_VOLT:

                    sEvt = PMDGEvents.PUSH_OH_ELEC_TOGGLE_6;
                    // The helper returns the value to send for this pin change. A return of 5000
                    // suppresses the event in the final check, as for the other three-position
                    // switches below.
                    iVal = SetValSC_ToggleSW_3P_NON(oPin, 1);
                    break;

                #endregion

                #region APU

                case CompDen.BAC_X6067_SW_APU:

                    sEvt = PMDGEvents.PUSH_OH_ELEC_TOGGLE_14;
                    iVal = SetValSC_ToggleSW_3P_NON(oPin, 1);
                    break;

                #endregion

                #region Epwr

                case CompDen.BAC_X6067_SW_EXTPWR:

                    sEvt = PMDGEvents.PUSH_OH_ELEC_TOGGLE_13;
                    iVal = SetValSC_ToggleSW_3P_NON(oPin, 1);
                    break;

                #endregion

                #region SW_L_GRD

                case CompDen.BAC_X6067_SW_L_GRD:
                    sEvt = PMDGEvents.PUSH_OH_ELEC_TOGGLE_7;
                    iVal = SetValSC_ToggleSW_3P_NON(oPin, 1);
                    break;

                #endregion

                #region SW_R_GRD
                case CompDen.BAC_X6067_SW_R_GRD:

                    sEvt = PMDGEvents.PUSH_OH_ELEC_TOGGLE_16;
                    iVal = SetValSC_ToggleSW_3P_NON(oPin, 1);
                    break;

                #endregion


                #region Rotary L wiper

                case CompDen.BAC_X6067_KNOB_L_WIP:

                    if (!oPin.State)
                    {
                        sEvt = PMDGEvents.KNOB_WIPER_LEFT;
                        // The knob position is taken from the board pin number minus 44. For
                        // example, pin 47 sends 3 with the wiper event, and only the pin going
                        // false produces an event.
                        iVal = (uint)oPin.IOPinNo - 44;
                    }

                    break;
                    #endregion


            }

            // Example: the APU switch helper returns 2, so PUSH_OH_ELEC_TOGGLE_14 is sent with 2.
            // If it returns 5000, or no case set sEvt, no event is raised.
            if ((int)sEvt > 0 && iVal != 5000) OnPmdgEvt(this, new PmdgEvtArgs(sEvt, iVal));

        }
        #endregion

    }
}
