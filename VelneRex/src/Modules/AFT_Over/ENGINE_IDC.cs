/*
 * Drives an engine panel against three simulator paths: X-Plane, FS2020 and IFly. The panel has
 * two pushbuttons, ID__618 and ID__619, which also carry lamps, and six more LEDs. Incoming data
 * arrives through the Receive… overrides and becomes lamp states through SendDigOut or
 * SetExternalLight. Pushbutton changes go back out through ManageSimCardDigInputXP,
 * ManageSimCardDigInputFS2020 or TranslateIFlyInput. The static MapIFlyInput and ApplyIFlyData
 * take everything as parameters and act only for ModLoc.L_UPPER_ELEC_RACK_FRONT, and the instance
 * overrides feed them Location and pin data. On every path ID__620/ID__622 and ID__621/ID__623
 * form side 0/side 1 pairs.
 */
using System;
using System.Collections.Generic;
using SimCards;
using VelneRex.Events;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.IFly;


namespace VelneRex.Modules.AFT_Over
{
    public class ENGINE_IDC : SimMod_IDC
    {
        /// <summary>
        /// Reports the ID__618 and ID__619 pushbutton pins as maintained inputs. A null pin,
        /// another component type or another id falls through to the base rule, so these two ids
        /// only add to it.
        /// </summary>
        public override bool IsMaintainedSimulatorInput(BoardPin pin)
        {
            return (pin != null && pin.ConnectedCompType == CompType.PUSHBUTTON
                    && (pin.ConnectedCompID == CompDen.ID__618 || pin.ConnectedCompID == CompDen.ID__619))
                || base.IsMaintainedSimulatorInput(pin);
        }

        /// <summary>
        /// Only the P_SW pin of a pushbutton maps to a command, and only for ID__618 and ID__619;
        /// every other combination returns null. The pin state is inverted into the command value:
        /// ID__619 with state false gives ENGAPU_EEC_2_SET with 1, and state true gives 0. The
        /// location, tag, direction and position arguments are accepted but not read here.
        /// </summary>
        static private IFlyPanelCommand MapAdditionalIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction, int position)
        {
            if (type != CompType.PUSHBUTTON || pin != CompPinDen.P_SW) return null;
            switch (id)
            {
                case CompDen.ID__618: return IFlyMapping.Command("ENGAPU_EEC_1_SET", state ? 0 : 1, true, 1);
                case CompDen.ID__619: return IFlyMapping.Command("ENGAPU_EEC_2_SET", state ? 0 : 1, true, 1);
            }
            return null;
        }

        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for the LEFT or RIGHT position pins of a three-state switch when
        /// position is negative, and false for every other pin. AddComps here adds no switch, so
        /// for this panel's own pins the result is false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.SWITCH
                && (pin.ConnectedPinDen == CompPinDen.P_3_STATE_SW_SWITCH_POSITION_LEFT
                    || pin.ConnectedPinDen == CompPinDen.P_3_STATE_SW_SWITCH_POSITION_RIGHT))
                return position < 0;
            return false;
        }

        /// <summary>
        /// Passes the pin's component id, type, pin denomination, state and tag to the static
        /// mapper together with this module's Location, so instance and static callers share one
        /// mapping.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Any location other than L_UPPER_ELEC_RACK_FRONT yields null before any component check.
        /// When a caller omits them, direction defaults to 0 and position to -1.
        /// </summary>
        static public IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.L_UPPER_ELEC_RACK_FRONT) return null;
            return MapAdditionalIFlyInput(location, id, type, pin, state, tag, direction, position);
        }

        /// <summary>
        /// ApplyIFlyData sets ID__620 to ID__623 and is filtered by Location. ReceiveIFlyExtras
        /// then sets ID__618, ID__619, ID__624 and ID__625 with no location check, so those four
        /// are written even when ApplyIFlyData returned early.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => { SetExternalLight(id, value); });
            ReceiveIFlyExtras(data);
        }

        private void ReceiveIFlyExtras(IFlyData? data)
        {
            // Runs once per side: side 0 drives ID__618 and ID__624, and side 1 drives ID__619 and
            // ID__625.
            for (int side = 0; side < 2; side++)
            {
                // With no snapshot the status reads as 0, and valid is false, so the lamp is off.
                byte status = data.HasValue ? IFlyMapping.ArrayValue(data.Value.EEC_Switch_Status, side) : (byte)0;
                // Only statuses 0 to 11 count as valid. Anything above 11 turns the lamp off even
                // though it would pass the status >= 8 test.
                bool valid = data.HasValue && status <= 11;
                // The lamp lights for statuses 2 to 5 and 8 to 11. Status 9 is valid and at least
                // 8, so it lights; 6 or 7 stays off; 12 fails valid and stays off.
                SetExternalLight(side == 0 ? CompDen.ID__618 : CompDen.ID__619,
                    valid && (status == 2 || status == 3 || status == 4 || status == 5 || status >= 8));
                // ID__624 and ID__625 are forced off on every IFly update, whatever the snapshot
                // holds.
                SetExternalLight(side == 0 ? CompDen.ID__624 : CompDen.ID__625, false);
            }
        }

        /// <summary>
        /// Sets the four fault lamps through the supplied callback: index 0 feeds ID__620 and
        /// ID__621, and index 1 feeds ID__622 and ID__623. When snapshot is null, r is the default
        /// struct and have is false, so the &amp;&amp; short-circuits and every lamp is set off
        /// rather than left as it was. Other locations return before the callback runs, so those
        /// lamps keep their state.
        /// </summary>
        static public void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.L_UPPER_ELEC_RACK_FRONT) return;
            bool have = snapshot.HasValue;
            IFlyData r = snapshot ?? default;
            light(CompDen.ID__620, have && IFlyMapping.Lamp(IFlyMapping.ArrayValue(r.ENGINE_CONTROL_Light_Status, 0)));
            light(CompDen.ID__622, have && IFlyMapping.Lamp(IFlyMapping.ArrayValue(r.ENGINE_CONTROL_Light_Status, 1)));
            light(CompDen.ID__621, have && IFlyMapping.Lamp(IFlyMapping.ArrayValue(r.REVERSER_LIMITED_Light_Status, 0)));
            light(CompDen.ID__623, have && IFlyMapping.Lamp(IFlyMapping.ArrayValue(r.REVERSER_LIMITED_Light_Status, 1)));
        }
        /// <summary>
        /// Hands every dependency to the base unchanged. The XPlaneConnector is optional, and the
        /// X-Plane input handler checks it for null before use.
        /// </summary>
        public ENGINE_IDC(CylaRix oCylaRix,
            Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Engine Panel";
            Type = SimModType.ENGINE_IDC;
        }

        public override void AddComps()
        {
            // ID__618 and ID__619 are registered twice, once as TYPE2 pushbuttons and once as
            // LIGHT_ON LEDs. The same id is therefore read as an input and also sent lamp outputs
            // by the data handlers.
            AddComp(CompDen.ID__618, CompType.PUSHBUTTON, PushbuttonType.TYPE2);
            AddComp(CompDen.ID__619, CompType.PUSHBUTTON, PushbuttonType.TYPE2);

            AddComp(CompDen.ID__620, CompType.LED, LedType.TYPE_3);
            AddComp(CompDen.ID__621, CompType.LED, LedType.TYPE_3);
            AddComp(CompDen.ID__622, CompType.LED, LedType.TYPE_3);
            AddComp(CompDen.ID__623, CompType.LED, LedType.TYPE_3);

            // ID__624 is listed next to the ID__618 lamp and ID__625 next to the ID__619 lamp. The
            // X-Plane handler writes each pair from the same dataref.
            AddComp(CompDen.ID__624, CompType.LED, LedType.TYPE_3);
            AddComp(CompDen.ID__618, CompType.LED, LedType.LIGHT_ON);

            AddComp(CompDen.ID__625, CompType.LED, LedType.TYPE_3);
            AddComp(CompDen.ID__619, CompType.LED, LedType.LIGHT_ON);

        }

        public override void SubscribeXP()
        {
            // Adds the six annunciator datarefs before the base subscriptions.
            // ReceiveDataFromXplaneServer matches on dataref strings, so only the names in its
            // cases reach the lamps.
            SubscribeXP(ZiboDataRefs.B738_annunciator_fadec_fail_0, 0x19);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fadec_fail_1, 0x19);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fadec1_off, 0x19);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fadec2_off, 0x19);
            SubscribeXP(ZiboDataRefs.B738_annunciator_reverser_fail_0, 0x19);
            SubscribeXP(ZiboDataRefs.B738_annunciator_reverser_fail_1, 0x19);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled nothing runs, not even the base handler. Exceptions
                // are logged and swallowed rather than passed to the caller.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/annunciator/fadec_fail_0":
                            SendDigOut(CompDen.ID__620, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/annunciator/fadec_fail_1":
                            SendDigOut(CompDen.ID__622, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/annunciator/fadec1_off":
                            // fadec1_off drives two lamps in opposite sense. Value 1 gives ID__618
                            // 0 and ID__624 1, and value 0 gives ID__618 1 and ID__624 0. Any
                            // value other than exactly 1f, such as 0.5, counts as not 1, so
                            // ID__618 gets 1 and ID__624 gets 0.5.
                            if (value == 1f)
                            {
                                SendDigOut(CompDen.ID__618, CompType.DIGITAL_OUTPUT, 0f);
                            }
                            else
                            {
                                SendDigOut(CompDen.ID__618, CompType.DIGITAL_OUTPUT, 1f);
                            }
                            SendDigOut(CompDen.ID__624, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/annunciator/fadec2_off":
                            // Applies the same inversion for side 2, onto ID__619 and ID__625.
                            if (value == 1f)
                            {
                                SendDigOut(CompDen.ID__619, CompType.DIGITAL_OUTPUT, 0f);
                            }
                            else
                            {
                                SendDigOut(CompDen.ID__619, CompType.DIGITAL_OUTPUT, 1f);
                            }
                            SendDigOut(CompDen.ID__625, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/annunciator/reverser_fail_0":
                            SendDigOut(CompDen.ID__621, CompType.DIGITAL_OUTPUT, value);
                            break;
                        case "laminar/B738/annunciator/reverser_fail_1":
                            SendDigOut(CompDen.ID__623, CompType.DIGITAL_OUTPUT, value);
                            break;

                        default:
                            break;
                    }
                    // The base handler sees every dataref after the local switch, including the
                    // six handled here.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }


        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Sends nothing unless the pin is non-null, a connector exists, the module is
                // enabled and the connector reports a local endpoint. Only a null pin is logged;
                // the other failed checks return silently.
                if (!(oPin == null))
                {
                    if (!(moXPConnector == null) && Enabled)
                    {
                        if (!(moXPConnector.LocalEP() == null))
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.ID__618:
                                    // State false sends the On command and state true sends the
                                    // Off command. Other component ids send nothing.
                                    moXPConnector.SendCommand((!oPin.State) ? Commands.FadecFadec1On : Commands.FadecFadec1Off);
                                    break;

                                case CompDen.ID__619:
                                    moXPConnector.SendCommand((!oPin.State) ? Commands.FadecFadec2On : Commands.FadecFadec2Off);
                                    break;
                            }
                        }
                    }
                    return;
                }
                OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputXP", Type), false));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                _ = Power;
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

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bVal = false;
                // Only the strings "0" and "1" are parsed. Any other text, including "1.0" or
                // null, leaves bVal false and so switches the mapped lamp off.
                if (sVal == "0")
                {
                    bVal = false;
                }
                else if (sVal == "1")
                {
                    bVal = true;
                }
                // The base handler sees the raw string before the lamps are updated, and it
                // receives null instead of AllPmdgData.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.REVERSER_1_DEPLOYED:
                        SendDigOut(CompDen.ID__621, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.REVERSER_2_DEPLOYED:
                        SendDigOut(CompDen.ID__623, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_1_LOW_PRESSURE_LIGHT:
                        SendDigOut(CompDen.ID__620, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_2_LOW_PRESSURE_LIGHT:
                        SendDigOut(CompDen.ID__622, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_RESERVE_THRUST_LIGHT_1:
                        SendDigOut(CompDen.ID__624, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_RESERVE_THRUST_LIGHT_2:
                        SendDigOut(CompDen.ID__625, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_1_AUTOTHROTTLE_DISENGAGED:
                        SendDigOut(CompDen.ID__618, CompType.DIGITAL_OUTPUT, bVal);
                        break;
                    case PMDG_NG3_SimVar.ENG_2_AUTOTHROTTLE_DISENGAGED:
                        SendDigOut(CompDen.ID__619, CompType.DIGITAL_OUTPUT, bVal);
                        break;

                    default:
                        // Fields outside the eight handled above are logged as not managed instead
                        // of being dropped silently.
                        OnLogMessage(this, new FsLogEventArgs(Convert.ToString("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed"), false));
                        break;
                }

            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and returns before the base handler runs.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", this.Type), false));
                    return;
                }

                PMDGEvents eControlType = PMDGEvents.EVT_NOT_USED;
                uint addVal = 0;
                // The base handler runs for every non-null pin before the local mapping, whatever
                // the component.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ID__618: //ENG 1 AUTOTHROTTLE DISENGAGE SWITCH
                        eControlType = PMDGEvents.EVT_43DED_MIP_ENGINE_1_AUTOTHROTTLE_DISENGAGE_SWITCH;
                        // State true sends only the main event, with 0. State false first sends
                        // the DOWN event with 1, and then, after the switch, the main event with
                        // 1, so DOWN always comes first.
                        if (oPin.State)
                        {
                            addVal = 0;
                        }
                        else
                        {
                            addVal = 1;
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_43DED_MIP_ENGINE_1_AUTOTHROTTLE_DISENGAGE_SWITCH_DOWN, addVal));
                        }
                        break;

                    case CompDen.ID__619: //ENG 2 AUTOTHROTTLE DISENGAGE SWITCH
                        eControlType = PMDGEvents.EVT_43DED_MIP_ENGINE_2_AUTOTHROTTLE_DISENGAGE_SWITCH;
                        if (oPin.State)
                        {
                            addVal = 0;
                        }
                        else
                        {
                            addVal = 1;
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_43DED_MIP_ENGINE_2_AUTOTHROTTLE_DISENGAGE_SWITCH_DOWN, addVal));
                        }
                        break;

                    default:
                        break;
                }
                // Pins other than ID__618 and ID__619 keep EVT_NOT_USED and produce no event.
                if (eControlType != PMDGEvents.EVT_NOT_USED)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(eControlType, addVal));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // ApplyPmdgModulePower, given the four ECAM fields, decides whether to continue; a
            // false result ends the call.
            if (!ApplyPmdgModulePower(miField, value, oListVars2, false, new PMDG_NG3_SimVar[]
                {
                    PMDG_NG3_SimVar.ECAM_PFD,
                    PMDG_NG3_SimVar.ECAM_ND,
                    PMDG_NG3_SimVar.ECAM_SD,
                    PMDG_NG3_SimVar.ECAM_EWD
                }))
            {
                return;
            }
            // Only at full power, exactly 1f, are the eight fields mapped in
            // ReceivePmdgDataFromFS2020Server passed to ReplayPmdgField. Any other Power value
            // replays nothing.
            if (Power != 1f)
            {
                return;
            }
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_1_AUTOTHROTTLE_DISENGAGED);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_2_AUTOTHROTTLE_DISENGAGED);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.REVERSER_1_DEPLOYED);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.REVERSER_2_DEPLOYED);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_1_LOW_PRESSURE_LIGHT);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_2_LOW_PRESSURE_LIGHT);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_RESERVE_THRUST_LIGHT_1);
            ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.ENG_RESERVE_THRUST_LIGHT_2);
		}
	}

}
