/*
 * Drives one side of the cockpit six-pack annunciator module: three pushbuttons and a set of lamps
 * whose selection depends on whether the module sits LEFT or RIGHT. The same lamps are fed from
 * three simulator sources, X-Plane datarefs, PMDG variables from FS2020 and iFly snapshots, each
 * mapped onto one shared set of LED ids. Button presses go the other way, as X-Plane commands,
 * PMDG events or iFly panel commands. Location, fixed at construction, decides which lamps are
 * registered, which datarefs are subscribed and which pilot or first-officer command a button
 * sends. Most handlers do nothing unless the module is Enabled.
 */
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using SimCards;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Module for the six-pack annunciator panel on either side; all per-side behaviour keys off
    /// Location, and the X-Plane and iFly paths also use the Type chosen in the constructor.
    /// </summary>
    public class SixPackIDC : SimMod_IDC
    {
        #region Constructor and destructor ******************************************************

        /// <summary>
        /// Passes every argument through to the base module, then names the module and sets its
        /// side-specific Type.
        /// </summary>
        public SixPackIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "SixPack";

            // Suivant l'emplacement, on indique le type de module
            if (oIdcMod.Location == ModLoc.LEFT)
            {
                // Only LEFT and RIGHT set a Type here; any other location keeps whatever Type the
                // base constructor left, so SupportsIFly is false for it.
                Type = SimModType.SIXPACK_LEFT;
            }
            else if (oIdcMod.Location == ModLoc.RIGHT)
            {
                Type = SimModType.SIXPACK_RIGHT;
            }
        }
        #endregion

        #region Public methods ******************************************************************

        /// <summary>
        /// True when the module type matches its location
        /// </summary>
        public override bool SupportsIFly
        {
            get
            {
                // Holds for any left or right module as long as Type still has the value the
                // constructor derived from the same location; a mismatch between the two turns
                // iFly support off.
                return (Type == SimModType.SIXPACK_LEFT && Location == ModLoc.LEFT)
                    || (Type == SimModType.SIXPACK_RIGHT && Location == ModLoc.RIGHT);
            }
        }

        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            // Always false, so no selector position on this panel is ever dropped from iFly
            // handling.
            return false;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Unpacks the pin into plain values so the static MapIFlyInput can be called, and
            // tested, without a BoardPin.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Translate a pushbutton press into an iFly panel command
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Locations other than LEFT and RIGHT have no iFly command, so they map to null.
            if (location != ModLoc.LEFT && location != ModLoc.RIGHT)
                return null;

            // The suffix picks the captain or first-officer copy of the command, e.g. a right
            // module's master dim button gives "WARNING_MASTER_CAUTION_R".
            string side = location == ModLoc.RIGHT ? "R" : "L";

            if (type != CompType.PUSHBUTTON)
                return null;

            // Only a normally-open pushbutton pin in the false state produces a command; the
            // FS2020 handler treats false as pushed, so a release or any other pin type yields
            // null and nothing is sent.
            if (state || pin != CompPinDen.NO)
                return null;

            switch (id)
            {
                case CompDen.PB_IAE_APU_FIRE:
                    // Each button maps to a fixed command name plus side suffix; direction and
                    // position are not used by any of the three.
                    return IFlyMapping.Command("WARNING_SYSTEM_ANNUNCIATOR_" + side, 0d, false, 0d);
                case CompDen.PB_IAE_MASTER_DIM:
                    return IFlyMapping.Command("WARNING_MASTER_CAUTION_" + side, 0d, false, 0d);
                case CompDen.PB_IAE_MASTER_WARNING:
                    return IFlyMapping.Command("WARNING_MASTER_FIRE_WARN_LIGHT_" + side, 0d, false, 0d);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Receive data from iFly
        /// </summary>
        /// <param name="data">iFly data snapshot</param>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Hands the snapshot to the static mapper with this module's side; a null snapshot
            // reaches it too and switches every lamp off.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// Add the different components
        /// </summary>
        public override void AddComps()
        {
            // The three pushbuttons exist on both sides; the lamps added after them differ per
            // side.
            AddComp(CompDen.PB_IAE_APU_FIRE, CompType.PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.PB_IAE_MASTER_WARNING, CompType.PUSHBUTTON, PushbuttonType.NO);
            AddComp(CompDen.PB_IAE_MASTER_DIM, CompType.PUSHBUTTON, PushbuttonType.NO);

            if (Location == ModLoc.LEFT)
            {
                // Left side lamps; the ids do not describe the annunciators they show, and the
                // pairing of each id to an annunciator is kept the same in the X-Plane, PMDG and
                // iFly handlers below.
                AddComp(CompDen.LED_CL_CABIN_ALT, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_CL_BLEED, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_FUEL_REFUEL, CompType.LED, LedType.AMBER_3MM);
                // Red lamp on the left side, the others amber.
                AddComp(CompDen.LED_APU_FIRE, CompType.LED, LedType.RED_3MM);
                AddComp(CompDen.LED_FUEL_FUEL, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_BLEED_FIRE, CompType.LED, LedType.AMBER_3MM);
            }
            else if (Location == ModLoc.RIGHT)
            {
                AddComp(CompDen.LED_FIRE_AFT_CARGO, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_FIRE_FWD_CARGO, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_ENG1_FIRE, CompType.LED, LedType.AMBER_3MM);
                // Red lamp on the right side, the others amber.
                AddComp(CompDen.LED_ENG2_FIRE, CompType.LED, LedType.RED_3MM);
                AddComp(CompDen.LED_HYD_COMMON, CompType.LED, LedType.AMBER_3MM);
                AddComp(CompDen.LED_DOOR_OVERHEAD, CompType.LED, LedType.AMBER_3MM);
            }

            // The master dim and master warning ids are registered a second time as LEDs so the
            // lit buttons can be driven with SendDigOut under the same id as their pushbutton.
            AddComp(CompDen.PB_IAE_MASTER_DIM, CompType.LED, LedType.AMBER_3MM);
            AddComp(CompDen.PB_IAE_MASTER_WARNING, CompType.LED, LedType.RED_3MM);
        }

        /// <summary>
        /// Subscribe to XP required data
        /// </summary>
        public override void SubscribeXP()
        {
            // Master caution is wanted on both sides; every call passes the same 25 as its second
            // argument.
            SubscribeXP(ZiboDataRefs.B738_annunciator_master_caution_light, 25);

            if (Location == ModLoc.LEFT)
            {
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_flt_cont, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_apu, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_elec, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_fuel, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_fire, 25);
                // The left module follows the first fire bell annunciator and the right module
                // follows the second, which both light the master warning button.
                SubscribeXP(ZiboDataRefs.B738_annunciator_fire_bell_annun, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_irs, 25);
            }
            else if (Location == ModLoc.RIGHT)
            {
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_air_cond, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_fire_bell_annun2, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_doors, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_eng, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_hyd, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_ice, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_six_pack_overhead, 25);
            }

            // Base subscriptions are added after the six-pack ones.
            base.SubscribeXP();
        }

        /// <summary>
        /// Receives data from XPlane server
        /// For more details about XP SDK commands : http://www.xsquawkbox.net/xpsdk/docs/DataRefs.html
        /// </summary>
        /// <param name="dataref">Sim dataref</param>
        /// <param name="value">Data value</param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // A disabled module ignores data entirely, including the base handling below.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // Every dataref is handled whatever the side, but a module only receives
                        // the ones SubscribeXP asked for on its side.
                        case "laminar/B738/annunciator/master_caution_light":
                            // Positive values are forced to 1, e.g. 0.6 becomes 1.0 so a dimmed
                            // annunciator still lights the LED fully; zero and negative values
                            // pass through unchanged.
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.PB_IAE_MASTER_DIM, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_flt_cont":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_CL_CABIN_ALT, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_apu":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_APU_FIRE, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_elec":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_CL_BLEED, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_fuel":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_FUEL_FUEL, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_fire":
                            // This case passes a bool built from value > 0 instead of clamping the
                            // float, so the LED gets true for any positive value and false
                            // otherwise.
                            SendDigOut(CompDen.LED_BLEED_FIRE, CompType.LED, (value > 0.0f));
                            break;
                        case "laminar/B738/annunciator/fire_bell_annun":
                        // Both fire bell datarefs drive the same master warning button light;
                        // which one arrives depends on the side that subscribed.
                        case "laminar/B738/annunciator/fire_bell_annun2":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.PB_IAE_MASTER_WARNING, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_irs":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_FUEL_REFUEL, CompType.LED, value);
                            break;

                        case "laminar/B738/annunciator/six_pack_air_cond":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_DOOR_OVERHEAD, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_doors":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_HYD_COMMON, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_eng":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_FIRE_FWD_CARGO, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_hyd":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_ENG1_FIRE, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_ice":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_FIRE_AFT_CARGO, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/six_pack_overhead":
                            if (value > 0.0f) value = 1.0f;
                            SendDigOut(CompDen.LED_ENG2_FIRE, CompType.LED, value);
                            break;
                    }

                    // The base receives the value after the clamping above, so it sees 1.0 rather
                    // than the raw value for any matched dataref.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the module type, message and failing method and then
                // swallowed, so one bad update does not stop later ones.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Manage Simcards input state (to XPlane)
        /// </summary>
        /// <param name="oPin">Pin concerned</param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Nothing is sent unless a connector exists, the module is enabled and the
                // connector reports a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        if (Location == SimDefinitions.ModLoc.LEFT)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                // Begins the starter command on press and ends it on release, so
                                // it stays active exactly as long as the button is held; the left
                                // module uses engine 1, the right engine 2.
                                case CompDen.PB_IAE_APU_FIRE:
                                    // Don't know the exact command. Use start 1 or 2 commands instead
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.BeginCommand(XPGartevoConnector.ZiboCommands.A320_starter_engine1);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(XPGartevoConnector.ZiboCommands.A320_starter_engine1);
                                    }
                                    break;

                                case CompDen.PB_IAE_MASTER_WARNING:
                                    {
                                        if (oPin.State == false)
                                        {
                                            // Master warning and master dim send a one-shot
                                            // command on press only; the release is ignored.
                                            moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_push_button_fire_bell_light1);
                                        }
                                        break;
                                    }
                                case CompDen.PB_IAE_MASTER_DIM:
                                    {
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_push_button_master_caution1);
                                        }
                                        break;
                                    }
                            }
                        }
                        else if (Location == SimDefinitions.ModLoc.RIGHT)
                        {
                            // Same handling as the left side, using the second-side commands; a
                            // module at any other location sends nothing.
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.PB_IAE_APU_FIRE:
                                    // Don't know the exact command. Use start 1 or 2 commands instead
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.BeginCommand(XPGartevoConnector.ZiboCommands.A320_starter_engine2);
                                    }
                                    else
                                    {
                                        moXPConnector?.EndCommand(XPGartevoConnector.ZiboCommands.A320_starter_engine2);
                                    }
                                    break;

                                case CompDen.PB_IAE_MASTER_WARNING:
                                    {
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_push_button_fire_bell_light2);
                                        }
                                        break;
                                    }
                                case CompDen.PB_IAE_MASTER_DIM:
                                    {
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_push_button_master_caution2);
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Receive data from Pmdg module
        /// </summary>
        /// <param name="sField">PMDG variable</param>
        /// <param name="sVal">PMDG value</param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only "0" and "1" are recognised; any other string leaves the flag false, so the lamp
            // is switched off.
            bool bTmpVal = false;

            if (sVal == "0")
                bTmpVal = false;
            else if (sVal == "1")
                bTmpVal = true;

            if (Enabled)
            {
                // The base handles the variable first, and is called without the AllPmdgData list.
                base.ReceivePmdgDataFromFS2020Server(sField, sVal);
                switch (sField)
                {
                    // Six pack; the lit buttons follow only their own side (_0 left, _1 right)
                    case PMDG_NG3_SimVar.WARN_annunMASTER_CAUTION_0:
                        // Master caution and fire warning come as pilot (_0) and first-officer
                        // (_1) copies; the left module takes _0, every other location takes _1, so
                        // each lit button follows only its own side.
                        if (Location == ModLoc.LEFT) SendDigOut(CompDen.PB_IAE_MASTER_DIM, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunFIRE_WARN_0:
                        if (Location == ModLoc.LEFT) SendDigOut(CompDen.PB_IAE_MASTER_WARNING, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunFLT_CONT:
                        // The annunciator variables are not filtered by side; each is sent to its
                        // LED id on both modules.
                        SendDigOut(CompDen.LED_CL_CABIN_ALT, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunELEC:
                        SendDigOut(CompDen.LED_CL_BLEED, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunIRS:
                        SendDigOut(CompDen.LED_FUEL_REFUEL, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunAPU:
                        SendDigOut(CompDen.LED_APU_FIRE, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunFUEL:
                        SendDigOut(CompDen.LED_FUEL_FUEL, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunOVHT_DET:
                        SendDigOut(CompDen.LED_BLEED_FIRE, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunMASTER_CAUTION_1:
                        if (Location != ModLoc.LEFT) SendDigOut(CompDen.PB_IAE_MASTER_DIM, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunFIRE_WARN_1:
                        if (Location != ModLoc.LEFT) SendDigOut(CompDen.PB_IAE_MASTER_WARNING, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunANTI_ICE:
                        SendDigOut(CompDen.LED_FIRE_AFT_CARGO, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunENG:
                        SendDigOut(CompDen.LED_FIRE_FWD_CARGO, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunHYD:
                        SendDigOut(CompDen.LED_ENG1_FIRE, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunOVERHEAD:
                        SendDigOut(CompDen.LED_ENG2_FIRE, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunDOORS:
                        SendDigOut(CompDen.LED_HYD_COMMON, CompType.LED, bTmpVal);
                        break;
                    case PMDG_NG3_SimVar.WARN_annunAIR_COND:
                        SendDigOut(CompDen.LED_DOOR_OVERHEAD, CompType.LED, bTmpVal);
                        break;
                    default:
                    break;
                }
            }
        }

        /// <summary>
        /// Manage Simcards input state (to FS2020)
        /// </summary>
        /// <param name="oPin">Pin concerned</param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin != null)
                {
                    // Zero doubles as "nothing to send"; cases that do not pick an event leave it
                    // at zero.
                    PMDGEvents event_id = 0;
                    uint value = 0;

                    if (Enabled)
                    {
                        // Base handling runs before this module's own mapping, for every pin while
                        // enabled.
                        base.ManageSimCardDigInputFS2020(oPin);
                        switch (oPin.ConnectedCompID)
                        {
                            //-----------------------------------------------------------------------
                            case CompDen.PB_IAE_APU_FIRE:
                                // The left module sends the pilot event and every other location
                                // the first-officer event.
                                if (Location == ModLoc.LEFT)
                                    event_id = PMDGEvents.EVT_SYSTEM_ANNUNCIATOR_PANEL_LIGHT_PILOT;
                                else
                                    event_id = PMDGEvents.EVT_SYSTEM_ANNUNCIATOR_PANEL_LIGHT_FO;

                                if (oPin.State == false) // Button pushed
                                {
                                    // Unlike the other buttons, this one sends an event on both
                                    // press and release, with a different value for each.
                                    value = 0x20000000;
                                }
                                else
                                {
                                    value = 0x00020000;
                                }
                                break;

                            //-----------------------------------------------------------------------
                            case CompDen.PB_IAE_MASTER_DIM:
                                // Master dim and master warning only produce an event on press; on
                                // release event_id stays zero and nothing is raised.
                                if (oPin.State == false)
                                {
                                    if (Location == ModLoc.LEFT)
                                        event_id = PMDGEvents.EVT_MASTER_CAUTION_LIGHT_PILOT;
                                    else
                                        event_id = PMDGEvents.EVT_MASTER_CAUTION_LIGHT_FO;

                                    value = 0x20000000;
                                }
                                break;
                            //-----------------------------------------------------------------------
                            case CompDen.PB_IAE_MASTER_WARNING:
                                if (oPin.State == false)
                                {
                                    if (Location == ModLoc.LEFT)
                                        event_id = PMDGEvents.EVT_FIRE_WARN_LIGHT_PILOT;
                                    else
                                        event_id = PMDGEvents.EVT_FIRE_WARN_LIGHT_FO;

                                    value = 0x20000000;
                                }
                                break;
                        }

                        // Raises one PMDG event carrying the chosen value for the button, or
                        // nothing if no case applied.
                        if (event_id != 0)
                        {
                            // Need to build a valid object since flags_or_value is part of it...
                            OnPmdgEvt(this, new PmdgEvtArgs(event_id, value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed like in the X-Plane handlers.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Manage module power
        /// </summary>
        /// <param name="miField">PMDG state</param>
        /// <param name="value">Data value</param>
        /// <param name="oListVars2">List of PMDG variables</param>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Power handling is left to the shared helper, given the two PMDG variables this
            // module's power depends on.
            ApplyPmdgModulePower(miField, value, oListVars2, false, new[]
            {
                PMDG_NG3_SimVar.ELEC_EXT_PWR_AVAILABLE,
                PMDG_NG3_SimVar.ELEC_STANDBY_POWER_OFF
            });
        }

        /// <summary>
        /// Turns an iFly snapshot into lamp states through the supplied callback, so it can be used
        /// by the instance method or elsewhere without a module.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, System.Action<CompDen, bool> light)
        {
            // LEFT, RIGHT and NO_LOCATION pass this check; NO_LOCATION then falls through to the
            // right-side lamp list with side index 0.
            if (location != ModLoc.NO_LOCATION && location != ModLoc.LEFT && location != ModLoc.RIGHT) return;

            // A null snapshot means no iFly connection; data becomes the default struct and every
            // light below is called with false.
            bool connected = snapshot.HasValue;
            IFlyData data = snapshot.GetValueOrDefault();
            // Side index 0 for left and 1 for right selects the captain or first-officer copy of
            // the master caution and fire warning values.
            int side = location == ModLoc.RIGHT ? 1 : 0;

            // Annunciator lamps and button lights decode their raw bytes with different
            // IFlyMapping functions; both are forced off when not connected.
            System.Action<CompDen, byte> lamp = (id, value) => light(id, connected && IFlyMapping.Lamp(value));
            System.Action<CompDen, byte> button = (id, value) => light(id, connected && IFlyMapping.ButtonLight(value));

            if (location == ModLoc.LEFT)
            {
                // Left side lamps, using the same id pairing as the X-Plane and PMDG handlers.
                lamp(CompDen.LED_CL_CABIN_ALT, data.Warning_FLTCONT_Light_Status);
                lamp(CompDen.LED_FUEL_REFUEL, data.Warning_IRS_Light_Status);
                lamp(CompDen.LED_FUEL_FUEL, data.Warning_FUEL_Light_Status);
                lamp(CompDen.LED_CL_BLEED, data.Warning_ELEC_Light_Status);
                lamp(CompDen.LED_APU_FIRE, data.Warning_APU_Light_Status);
                lamp(CompDen.LED_BLEED_FIRE, data.Warning_OVHT_Light_Status);
                button(CompDen.PB_IAE_MASTER_DIM, IFlyMapping.Side(data.Master_Caution_Light_Status, side));
                button(CompDen.PB_IAE_MASTER_WARNING, IFlyMapping.Side(data.Fire_Warning_Light_Status, side));
                // Returns so the left module never touches the right-side lamps below.
                return;
            }

            // Right side lamps, reached for RIGHT and NO_LOCATION.
            lamp(CompDen.LED_FIRE_AFT_CARGO, data.Warning_ANTIICE_Light_Status);
            lamp(CompDen.LED_ENG1_FIRE, data.Warning_HYD_Light_Status);
            lamp(CompDen.LED_HYD_COMMON, data.Warning_DOORS_Light_Status);
            lamp(CompDen.LED_FIRE_FWD_CARGO, data.Warning_ENG_Light_Status);
            lamp(CompDen.LED_ENG2_FIRE, data.Warning_OVERHEAD_Light_Status);
            lamp(CompDen.LED_DOOR_OVERHEAD, data.Warning_AIR_COND_Light_Status);
            // The master buttons light from the same iFly fields on both sides; only the side
            // index differs.
            button(CompDen.PB_IAE_MASTER_DIM, IFlyMapping.Side(data.Master_Caution_Light_Status, side));
            button(CompDen.PB_IAE_MASTER_WARNING, IFlyMapping.Side(data.Fire_Warning_Light_Status, side));
        }
        #endregion
    }
}
