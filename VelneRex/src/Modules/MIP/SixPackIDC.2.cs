/*
 * Drives a Six Pack annunciator module from either the captain or first officer panel, with
 * `Location` deciding which LEDs are declared, which X-Plane datarefs are subscribed and which
 * commands or PMDG events the buttons produce. In the X-Plane path, subscribed dataref values
 * arrive in the float receive handler, are clamped to 0/1 and written to the matching LED, while
 * pin changes from the SimCards become X-Plane commands. In the FS2020 PMDG path, string values
 * "0"/"1" become LED states and pin changes become PMDG events raised through `OnPmdgEvt`. Every
 * handler does nothing while `Enabled` is false.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using XPSismoConnector;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Class managing the Six Pack IDC of the MIP
    /// </summary>
    public class SixPackIDC : SimMod_IDC
    {
        #region Constructors
        /// <summary>
        /// Parent module constructor
        /// </summary>
        /// <param name="oCylaRix"></param>
        /// <param name="iSimMod"></param>
        /// <param name="oIdcMod"></param>
        /// <param name="sRef"></param>
        /// <param name="oFatherEthMod"></param>
        /// <param name="oXPConnector"></param>
        public SixPackIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // The name is the same for both sides; only `Type` tells a captain module from a first
            // officer one.
            Denomination = "SixPack";

            // `Type` is assigned only for the captain and first officer locations; any other
            // location leaves it as the base constructor set it.
            if (oIdcMod.Location == ModLoc.CaptainPanel)
            {
                Type = SimModType.SixPack_CPT;
            }
            else if (oIdcMod.Location == ModLoc.FOPanel)
            {
                Type = SimModType.SixPack_FO;
            }
        }
        #endregion


        #region Module components declaration and dataref subscription

        /// <summary>
        /// Description of all the module's PIN
        /// </summary>
        public override void AddComps()
        {
            // The three pushbuttons are declared whatever the location; the input handlers choose
            // the side-specific command from `Location`, not from a different component.
            AddComp(CompDen.SixPack_Btn, CompType.HardwarePushbutton, PushbuttonType.Momentary);    // SixPack_Btn
            AddComp(CompDen.FireBell, CompType.HardwarePushbutton, PushbuttonType.Momentary);    // FireBell_Btn
            AddComp(CompDen.MasterCaution, CompType.HardwarePushbutton, PushbuttonType.Momentary);    // Master Caution Btn

            // Each side gets its own six LEDs, captain the left group and first officer the right
            // group; a module at any other location gets none of them, only the master caution and
            // fire bell LEDs added after the switch.
            switch (Location)
            {
                // The captain side is the only one that declares `SixPack_FireWarn`; no dataref
                // case in the X-Plane receive handler writes to it, so only the PMDG path drives
                // it.
                case ModLoc.CaptainPanel:
                    // Left LEDS always on the Captain Side
                    AddComp(CompDen.SixPack_FltCont, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck FlightControl
                    AddComp(CompDen.SixPack_Elec, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Elec
                    AddComp(CompDen.SixPack_IRS, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck IRS
                    AddComp(CompDen.SixPack_APU, CompType.Led, LedType.Ind5Lap_Amb_Lo);    // SixPAck APU
                    AddComp(CompDen.SixPack_Fuel, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Fuel
                    AddComp(CompDen.SixPack_FireWarn, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck FireWarn
                    break;

                case ModLoc.FOPanel:
                    // Right LEDS always on the Co-pilot side
                    AddComp(CompDen.SixPack_AntiIce, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Ice
                    AddComp(CompDen.SixPack_Eng, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Eng
                    AddComp(CompDen.SixPack_Hyd, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Hydraulic
                    AddComp(CompDen.SixPack_Overhead, CompType.Led, LedType.Ind5Lap_Amb_Lo);    // SixPAck Overhead
                    AddComp(CompDen.SixPack_Doors, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Door
                    AddComp(CompDen.SixPack_AirCond, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // SixPAck Cond
                    break;
            }
            // `MasterCaution` and `FireBell` are declared a second time, now as LEDs; the
            // `CompType` argument keeps them apart from the pushbuttons of the same name, which is
            // why `SendDigOut` calls pass `CompType.Led`.
            AddComp(CompDen.MasterCaution, CompType.Led, LedType.Ind5Lap_Ylw_Lo);    // Master Caution LED
            AddComp(CompDen.FireBell, CompType.Led, LedType.Ind5Lap_Amb_Lo);    // Fire bell LED
        }

        /// <summary>
        /// Dataref subscriptions
        /// </summary>
        public override void SubscribeXP()
        {

            // Master caution is subscribed on both sides, with the same second argument 25 used by
            // every subscription in this method.
            SubscribeXP(ZiboDataRefs.B738_annunciator_master_caution_light, 25);

            switch (Location)
            {
                // The captain side also subscribes both fire bell datarefs; the first officer side
                // subscribes neither, so on that side the fire bell LED is not driven from X-Plane
                // data by this class.
                case ModLoc.CaptainPanel:
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_flt_cont, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_apu, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_elec, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_fuel, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_fire_bell_annun, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_fire_bell_annun2, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_irs, 25);
                    break;
                // These six datarefs match the six right-hand LEDs declared for the first officer
                // panel in `AddComps`.
                case ModLoc.FOPanel:
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_air_cond, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_doors, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_eng, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_hyd, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_ice, 25);
                    SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_overhead, 25);
                    break;
            }
            // The base subscriptions are added after this module's own ones.
            base.SubscribeXP();
        }
        #endregion


        #region Receive data
        /// <summary>
        /// Treats the dataref received from X-Plane and sends data to arduinos
        /// </summary>
        /// <param name="dataref">dataref path</param>
        /// <param name="value">new dataref value</param>
        /// 
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Exceptions are logged and not rethrown, so a failure while sending to the hardware
            // does not reach the caller.
            try
            {
                // While disabled, values are dropped entirely, including the base class handling
                // below.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // Every case follows the same rule: any positive value becomes 1, 0 stays
                        // 0, and negative values pass unchanged; for example 0.5 arrives, is set
                        // to 1 and the LED is written with 1.
                        case ZiboDataRefs.B738_annunciator_master_caution_light:
                         if ((value) > 0)
                             {  
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                             }
                                // `SendDigOut` receives the float, so after the clamp it sees
                                // exactly 1 for any lit state.
                                SendDigOut(CompDen.MasterCaution, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_flt_cont:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_FltCont, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_apu:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_APU, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_elec:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Elec, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_fuel:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Fuel, CompType.Led, value);
                            break;

                        // Both fire bell datarefs drive the single FireBell LED, so whichever
                        // arrives last decides it; for example annun at 1 followed by annun2 at 0
                        // leaves the LED off.
                        case ZiboDataRefs.B738_annunciator_fire_bell_annun:
                        case ZiboDataRefs.B738_annunciator_fire_bell_annun2:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.FireBell, CompType.Led, value);
                            break;

                        // Captain-side IRS light, subscribed only when `Location` is the captain
                        // panel.
                        case ZiboDataRefs.B738_annunciator_six_pack_irs:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_IRS, CompType.Led, value);
                            break;

                        // The cases from here down handle the first officer datarefs; the switch
                        // itself does not check `Location`, the subscriptions made in
                        // `SubscribeXP` limit what arrives.
                        case ZiboDataRefs.B738_annunciator_six_pack_air_cond:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_AirCond, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_doors:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Doors, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_eng:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Eng, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_hyd:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Hyd, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_ice:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_AntiIce, CompType.Led, value);
                            break;

                        case ZiboDataRefs.B738_annunciator_six_pack_overhead:
                            if ((value) > 0)
                            {
                                value = 1;  //all values greater than 0 are possible casualy for the LED to be on.
                            }
                                SendDigOut(CompDen.SixPack_Overhead, CompType.Led, value);
                            break;
                    }
                    // `value` may already have been reassigned by a case above, so the base class
                    // sees the clamped number: 0.7 arrives, the base receives 1.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // The log line carries the module `Type`, so a captain failure can be told apart
                // from a first officer one.
                OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
            }
        }

        #endregion


        #region Manage hardware input XP
        /// <summary>
        /// Manage hardware input from the SimCards for this module
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is sent only with a connector, an enabled module and a non-null
                // `LocalEP()`; otherwise the pin change is dropped without any log.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Only the captain panel takes the first branch; the else branch serves
                        // the first officer panel and any other location alike.
                        if (Location == ModLoc.CaptainPanel)
                        {
                            switch (Convert.ToInt16(oPin.ConnectedCompID))
                            {
                                // The captain Six Pack button holds its command: `BeginCommand`
                                // when `State` is false and `EndCommand` when it goes true, so the
                                // command lasts for as long as the pin stays false.
                                case 232: //  main PCB Six Pack Button
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.BeginCommand(ZiboCommands.Sixpack_CaptPanel);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(ZiboCommands.Sixpack_CaptPanel);
                                    }
                                    break;

                                // Master caution and fire bell send one command only when `State`
                                // is false; the opposite transition sends nothing.
                                case 233: //  main PCB Master Caution Btn
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_master_caution1);
                                    }
                                    break;

                                case 234: //  main PCB Fire Bell Btn
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fire_bell_light1);
                                    }
                                    break;
                            }
                        }
                        else
                            {
                                // The first officer side uses the numbered "2" or FO commands for
                                // the same three pin IDs as the captain side.
                                switch (Convert.ToInt16(oPin.ConnectedCompID))
                                {
                                    // Unlike the captain side, the first officer Six Pack button
                                    // sends a single command when `State` is false, and the return
                                    // to true is ignored.
                                    case 232: //  main PCB CoPilot Six Pack Button
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fo_six_pack);
                                        }
                                        break;

                                    case 233: //  main PCB Master Caution Btn
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_master_caution2);
                                        }
                                        break;

                                    case 234: //  main PCB Fire Bell Btn
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_fire_bell_light2);
                                        }
                                        break;
                                }
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #endregion


        #region Manage PMDG data ONLY
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only the exact strings "0" and "1" are recognised; anything else, such as "2" or an
            // empty string, leaves `bLedState` at its false default and turns the LED off.
            bool bLedState = false;
            if (sVal == "0")
            {
                bLedState = false;
            }
            else
            {
                if (sVal == "1")
                {
                    bLedState = true;
                }
            }

            // The string is parsed before the `Enabled` check, but the result is only used inside
            // it.
            if (Enabled)
            {
                // The base class is called only while enabled and without `AllPmdgData`, which
                // this override does not use.
                base.ReceivePmdgDataFromFS2020Server(sField, sVal);

                // The switch ignores `Location`, so captain and first officer variables both reach
                // `SendDigOut` on either module; what happens to an LED not declared on this side
                // depends on `SendDigOut`.
                switch (sField)
                {
                    // `MSTR_CAUTION_Capt` and `MSTR_CAUTION_FO` write the same LED, and likewise
                    // the two fire bell variables, so the last update of either side wins.
                    case PMDG_NG3_SimVar.MSTR_CAUTION_Capt:
                        SendDigOut(CompDen.MasterCaution, CompType.Led, bLedState);   //Common for both sides (MISC_PCB)
                        break;

                    case PMDG_NG3_SimVar.FIRE_BELL_Capt:
                        SendDigOut(CompDen.FireBell, CompType.Led, bLedState);   //Common for both sides (MISC_PCB)
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_FC_Capt:
                        SendDigOut(CompDen.SixPack_FltCont, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_ELEC_Capt:
                        SendDigOut(CompDen.SixPack_Elec, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_IRS_Capt:
                        SendDigOut(CompDen.SixPack_IRS, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_APU_Capt:
                        SendDigOut(CompDen.SixPack_APU, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_FUEL_Capt:
                        SendDigOut(CompDen.SixPack_Fuel, CompType.Led, bLedState);
                        break;

                    // This is the only place in the class that drives the captain Fire Warn LED.
                    case PMDG_NG3_SimVar.SIXPACK_FIRE_Capt:
                        SendDigOut(CompDen.SixPack_FireWarn, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.MSTR_CAUTION_FO:
                        SendDigOut(CompDen.MasterCaution, CompType.Led, bLedState);   //Common for both sides (MISC_PCB)
                        break;

                    case PMDG_NG3_SimVar.FIRE_BELL_FO:
                        SendDigOut(CompDen.FireBell, CompType.Led, bLedState);   //Common for both sides (MISC_PCB)
                        break;

                    // From here on only first officer variables are handled, each matching one of
                    // the right-hand LEDs declared for the first officer panel.
                    case PMDG_NG3_SimVar.SIXPACK_ICE_FO:
                        SendDigOut(CompDen.SixPack_AntiIce, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_ENG_FO:
                        SendDigOut(CompDen.SixPack_Eng, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_HYD_FO:
                        SendDigOut(CompDen.SixPack_Hyd, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_OH_FO:
                        SendDigOut(CompDen.SixPack_Overhead, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_DOORS_FO:
                        SendDigOut(CompDen.SixPack_Doors, CompType.Led, bLedState);
                        break;

                    case PMDG_NG3_SimVar.SIXPACK_AIR_FO:
                        SendDigOut(CompDen.SixPack_AirCond, CompType.Led, bLedState);
                        break;

                }
            }
        }
        #endregion


        #region Manage hardware inputs FS2020 PMDG
        /// <summary>
        /// Manage hardware input from the SimCards for this module to PMDG 
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // An `iEvt` of 0 means no event; it is raised at the end only if a case assigned one.
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            // Unlike the X-Plane handler, this one has no try/catch, so exceptions from the base
            // call or the event reach the caller.
            if (Enabled)
            {
                base.ManageSimCardDigInputFS2020(oPin);

                switch (Convert.ToInt16(oPin.ConnectedCompID))
                {
                    // `Location` picks the left or right panel event, and both pin states produce
                    // an event: 1 when `State` is false, 131072 when it is true.
                    case 232: // Six Pack Button
                        if (Location == ModLoc.CaptainPanel)
                        {
                            iEvt = PMDGEvents.EVT_SYSTEM_ANNUNCIATOR_PANEL_LEFT;
                        }
                        else
                        {
                            iEvt = PMDGEvents.EVT_SYSTEM_ANNUNCIATOR_PANEL_RIGHT;
                        }

                        if (oPin.State == false)
                        {
                            iVal = 1;
                        }
                        else

                        {
                            iVal = 131072;
                        }
                        break;

                    // Master caution raises its event only when `State` is false; on the other
                    // state `iEvt` stays 0 and nothing is sent.
                    case 233: // Master Caution Button
                        if ((oPin.State == false))
                        {
                            if (Location == ModLoc.CaptainPanel)
                            {
                                iEvt = PMDGEvents.EVT_MASTER_CAUTION_LIGHT_LEFT;
                            }
                            else
                            {
                                iEvt = PMDGEvents.EVT_MASTER_CAUTION_LIGHT_RIGHT;
                            }
                            iVal = 1;
                        }
                        break;

                    // Fire bell works like master caution: a side-specific event with value 1 when
                    // `State` is false, nothing otherwise.
                    case 234: // Fire Bell Button
                        if ((oPin.State == false))
                        {
                            if (Location == ModLoc.CaptainPanel)
                            {
                                iEvt = PMDGEvents.EVT_FIRE_WARN_LIGHT_LEFT;
                            }
                            else
                            {
                                iEvt = PMDGEvents.EVT_FIRE_WARN_LIGHT_RIGHT;
                            }
                            iVal = 1;
                        }
                        break;
                }

                // Pins other than 232, 233 and 234 leave `iEvt` at 0, so they produce no event
                // here beyond whatever the base call did.
                if (iEvt > 0)
                {
                    // At most one PMDG event is raised for each pin change.
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                }

            }
        }
        #endregion
    }
}
