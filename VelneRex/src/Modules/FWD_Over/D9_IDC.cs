using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex;
using VelneRex.Events;
using VelneRex.IFly;
using GartevoTCP;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class D9_IDC : SimMod_IDC
    {
        public override bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true only for a switch pin wired to OBS_MFD_BRT or OBS_FWD_BRT whose position is
        /// negative; every other pin returns false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.OBS_MFD_BRT
                    || pin.ConnectedPinDen == CompPinDen.OBS_FWD_BRT))
                return position < 0;
            return false;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Hands the instance's own location and the pin's wiring to the static mapper, so the
            // same mapping can also be called without an instance.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Any location other than FWD_Overhead maps to no command, so every other panel gets
            // null here.
            if (location != ModLoc.FWD_Overhead)
                return null;

            // The command value is inverted: an active ON pin sends 0 and an inactive one sends 1.
            if (id == CompDen.TemperatureControlPanelPB1
                && type == CompType.Switch
                && pin == CompPinDen.Pin_ON)
                return IFlyMapping.Command("AIRSYSTEM_TRIM_AIR_SET", state ? 0 : 1);

            // The rotary reports its position in the pin tag and acts only on the edge where state
            // is false.
            if (id == CompDen.TemperatureControlPanelSW1
                && type == CompType.Rotary
                && !state)
            {
                int sourceIndex;
                // The tag must parse as an integer from 0 to 6. Tag "3" sends source 3, while "7"
                // or a non-numeric tag falls through to null.
                if (int.TryParse(tag, out sourceIndex) && sourceIndex >= 0 && sourceIndex <= 6)
                    return IFlyMapping.Command("AIRSYSTEM_TEMP_SOURCE_SET", sourceIndex);
            }

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Routes each lamp result to SetExternalLight on this instance.
            ApplyIFlyData(Location, data, delegate(CompDen id, bool value)
            {
                SetExternalLight(id, value);
            });
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_Overhead)
                return;

            // With no snapshot, hasSnapshot is false, so all three lamps are driven off rather
            // than left in their old state.
            bool hasSnapshot = snapshot.HasValue;
            IFlyData data = snapshot.GetValueOrDefault();
            // Status array indexes 0, 1 and 2 feed lamps Leth1, Leth2 and Leth3 in that order.
            light(CompDen.TemperatureControlPanelLeth1, hasSnapshot && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ZONE_TEMP_Light_Status, 0)));
            light(CompDen.TemperatureControlPanelLeth2, hasSnapshot && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ZONE_TEMP_Light_Status, 1)));
            light(CompDen.TemperatureControlPanelLeth3, hasSnapshot && IFlyMapping.Lamp(IFlyMapping.ArrayValue(data.ZONE_TEMP_Light_Status, 2)));
        }
        /// <summary>
        /// Raw pot readings are clamped to 0..MaxHardwarePotValue. This is the divisor for both the
        /// XP normalisation and the PMDG axis scaling.
        /// </summary>
        private const int MaxHardwarePotValue = 1023;
        /// <summary>
        /// A new raw reading must differ from the last one sent by at least this much, unless the
        /// call is forced.
        /// </summary>
        private const int AnalogHysteresis = 4;
        /// <summary>
        /// PmdgAxisMin and PmdgAxisMax bound the signed axis range that raw 0..1023 is scaled onto
        /// before it is sent as a PMDG event value.
        /// </summary>
        private const int PmdgAxisMin = -16384;
        private const int PmdgAxisMax = 16383;

        /// <summary>
        /// Guards all three per-pot dictionaries, because the XP and PMDG analog paths read and
        /// write them.
        /// </summary>
        private readonly object moAnalogSync = new object();
        private readonly Dictionary<Pot, int> moLastAnalogRawValuesXP = new Dictionary<Pot, int>();
        private readonly Dictionary<Pot, int> moLastAnalogRawValuesPmdg = new Dictionary<Pot, int>();
        private readonly Dictionary<Pot, uint> moLastAnalogPmdgValues = new Dictionary<Pot, uint>();
        /// <summary>
        /// Updated from the source dataref, and also passed by ref to SendXP_RotPos3 so that helper
        /// can compare and update it on each rotary move.
        /// </summary>
        private float airTemp_RotPrevPos;

        public D9_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Temp Control Panel";
            Type = SimModType.SIMMOD_TYPE_IDC_REFCTLI9_PANEL;
            airTemp_RotPrevPos = 0.0f;
        }

        public override void AddComps()
        {
            //Dig In Pins
            AddComp(CompDen.TemperatureControlPanelPB1, CompType.Switch, SwitchType.Switch_2P);
            // The rotary is registered with ten positions, while MapIFlyInput and the PMDG path
            // accept only positions 0 to 6.
            AddComp(CompDen.TemperatureControlPanelSW1, CompType.Rotary, RotaryType.Rotary_10P);

            //Analog Pins
            AddComp(CompDen.TemperatureControlPanelPT1, CompType.Analog, PotType.Pot_Analog);
            AddComp(CompDen.TemperatureControlPanelPT2, CompType.Analog, PotType.Pot_Analog);
            AddComp(CompDen.TemperatureControlPanelPT3, CompType.Analog, PotType.Pot_Analog);

            //Lethals
            AddComp(CompDen.TemperatureControlPanelLeth1, CompType.Lethal, LedType.LED_5C);
            AddComp(CompDen.TemperatureControlPanelLeth2, CompType.Lethal, LedType.LED_5C);
            AddComp(CompDen.TemperatureControlPanelLeth3, CompType.Lethal, LedType.LED_5C);
        }

        /// <summary>
        /// Subscribes the lamp, rheostat, trim-air and source-rotary datarefs before the base
        /// subscriptions, so ReceiveDataFromXplaneServer gets updates for each of them.
        /// </summary>
        public override void SubscribeXP()
        {
            //SUBSCRIBE TO THE LEDS CHANGING EVENT
            SubscribeXP(ZiboDataRefs.B738_annunciator_zone_temp_aft_cab, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_zone_temp_cont_cab, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_zone_temp_fwd_cab, 25);

            //SUBSCRIBE TO POTs CHANGES EVENT
            SubscribeXP(ZiboDataRefs.B738_air_cont_cab_temp_rheostat, 25);
            SubscribeXP(ZiboDataRefs.B738_air_fwd_cab_temp_rheostat, 25);
            SubscribeXP(ZiboDataRefs.B738_air_aft_cab_temp_rheostat, 25);

            SubscribeXP(ZiboDataRefs.B738_air_trim_air_pos, 25);

            //SUBSCRIBE TO ROTARIES CHANGE EVENT
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_air_temp_source, 25);

            //PROCEED AS USUAL
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                //Dataref management
                if (Enabled)
                {
                    // The three zone datarefs are not in lamp order: cont feeds Leth1, fwd feeds
                    // Leth2 and aft feeds Leth3. Any positive value is reduced to 1, and zero or
                    // negative values pass through unchanged.
                    switch (dataref)
                    {
                        //Leds
                        case ZiboDataRefs.B738_annunciator_zone_temp_aft_cab: if (value > 0) value = 1; SendDigOut(CompDen.TemperatureControlPanelLeth3, CompType.LED, value); break;
                        case ZiboDataRefs.B738_annunciator_zone_temp_cont_cab: if (value > 0) value = 1; SendDigOut(CompDen.TemperatureControlPanelLeth1, CompType.LED, value); break;
                        case ZiboDataRefs.B738_annunciator_zone_temp_fwd_cab: if (value > 0) value = 1; SendDigOut(CompDen.TemperatureControlPanelLeth2, CompType.LED, value); break;

                        //Switches
                        case ZiboDataRefs.B738_air_trim_air_pos: SyncroHW_Switch2P_WithXplane(CompDen.TemperatureControlPanelPB1, value, ZiboCommands.B738_toggle_switch_trim_air, true); break;

                        //Rotaries
                        case ZiboDataRefs.B738_toggle_switch_air_temp_source: airTemp_RotPrevPos = value; SyncroHW_Rotary_WithXplane(CompDen.TemperatureControlPanelSW1, value, ZiboCommands.B738_toggle_switch_air_temp_source_right, ZiboCommands.B738_toggle_switch_air_temp_source_left, true); break;
                    }

                    //Extend
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, exc.Message, exc.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                //Check that the Xplane Server is connected
                if (moXPConnector != null && Enabled)
                {
                    // Commands are sent only once the connector reports a local endpoint, which
                    // means a live connection.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.TemperatureControlPanelPB1:
                                {
                                    // Each pushbutton pin event sends one toggle command. The
                                    // simulator is not given an absolute position here.
                                    moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_trim_air);
                                    break;
                                }

                            case CompDen.TemperatureControlPanelSW1:
                                {
                                    // Uses the stored previous position to choose right or left
                                    // source commands for the new rotary position.
                                    SendXP_RotPos3(oPin, ref airTemp_RotPrevPos, ZiboCommands.B738_toggle_switch_air_temp_source_right, ZiboCommands.B738_toggle_switch_air_temp_source_left);
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, exc.Message, exc.TargetSite)));
            }
        }
        public override void ManageSimCardAnalogInputXP(Pot iPot, int iPotVal)
        {
            // A normal input is subject to hysteresis, while the Synchronize variant forces the
            // value through to resync the simulator.
            ProcessAnalogInputXP(iPot, iPotVal, false);
        }

        public void SynchronizeAnalogInputXP(Pot iPot, int iPotVal)
        {
            ProcessAnalogInputXP(iPot, iPotVal, true);
        }

        private void ProcessAnalogInputXP(Pot iPot, int iPotVal, bool force)
        {
            try
            {
                // If the module is disabled or has no connected XP endpoint, the input is dropped
                // and its reading is not recorded.
                if (!Enabled || moXPConnector == null || moXPConnector.LocalEP() == null)
                    return;

                string datarefPath;
                // Only the three cabin-temperature pots map to a dataref, so any other pot is
                // ignored.
                if (!TryGetZiboTemperatureDataRef(iPot, out datarefPath))
                    return;

                int rawValue = ClampRawPot(iPotVal);
                float normalizedValue;

                lock (moAnalogSync)
                {
                    int lastRawValue;
                    // The comparison is against the last value sent, not the last value read. Slow
                    // drift therefore still gets through: after 500 is sent, 502 is dropped and
                    // 504 is sent.
                    if (!force
                        && moLastAnalogRawValuesXP.TryGetValue(iPot, out lastRawValue)
                        && Math.Abs(rawValue - lastRawValue) < AnalogHysteresis)
                    {
                        return;
                    }

                    // The new reading is recorded even on a forced call, so the hysteresis
                    // baseline follows whatever was last sent.
                    moLastAnalogRawValuesXP[iPot] = rawValue;
                }

                // Scales the reading to 0..1 for the rheostat dataref. For example, 512 becomes
                // about 0.5005 and 1023 becomes 1.0.
                normalizedValue = rawValue / (float)MaxHardwarePotValue;
                moXPConnector.SetDataRefValue(datarefPath, normalizedValue);
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ProcessAnalogInputXP: {1} / {2}", Type, exc.Message, exc.TargetSite)));
            }
        }

        private static bool TryGetZiboTemperatureDataRef(Pot iPot, out string dataref)
        {
            switch (iPot)
            {
                // Pot_AUTO drives the cont cabin rheostat, Pot_NNCL the fwd cabin and Pot_TERO the
                // aft cabin, matching TryGetPmdgTemperatureEvent.
                case Pot.Pot_AUTO:
                    dataref = ZiboDataRefs.B738_air_cont_cab_temp_rheostat;
                    return true;

                case Pot.Pot_NNCL:
                    dataref = ZiboDataRefs.B738_air_fwd_cab_temp_rheostat;
                    return true;

                case Pot.Pot_TERO:
                    dataref = ZiboDataRefs.B738_air_aft_cab_temp_rheostat;
                    return true;

                default:
                    dataref = null;
                    return false;
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Any exception from the base power handler is rethrown unchanged to the caller.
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

        //PMDG VARS
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bstate = false;

                // Only the exact strings "0" and "1" set the lamp state, and any other text leaves
                // bstate false.
                if (sVal == "0")
                {
                    bstate = false;
                }
                else if (sVal == "1")
                {
                    bstate = true;
                }

                //HMI
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    // Syncs the hardware pushbutton with the simulator's trim-air value, sending
                    // the trim-air event with value 1 when they differ.
                    case PMDG_NG3_SimVar.PMDG_NG3_VAR_MAX_AIR_TEMP_TRIM_SWITCH_VALUE3: SyncroSC_ToggleSW_2P(CompDen.TemperatureControlPanelPB1, PMDGEvents.EVT_OH_AIR_COND_TRIM_AIR, false, 1); break;
                    // The raw simulator string is passed through so the rotary sync can read the
                    // source position from it.
                    case PMDG_NG3_SimVar.PMDG_NG3_VAR_MAX_AIR_COND_AIR_TEMP_SOURCE: SyncroSC_RotPos(CompDen.TemperatureControlPanelSW1, sVal, PMDGEvents.EVT_OH_AIR_COND_AIR_TEMP_SOURCE, false, false); break;

                    //Lethals
                    case PMDG_NG3_SimVar.PMDG_NG3_VAR_MAX_LIGHT_TEST_CUE_VALUES5: SendDigOut(CompDen.TemperatureControlPanelLeth1, CompType.LED, bstate); break;
                    case PMDG_NG3_SimVar.PMDG_NG3_VAR_MAX_LIGHT_TEST_CUE_VALUES6: SendDigOut(CompDen.TemperatureControlPanelLeth2, CompType.LED, bstate); break;
                    case PMDG_NG3_SimVar.PMDG_NG3_VAR_MAX_LIGHT_TEST_CUE_VALUES7: SendDigOut(CompDen.TemperatureControlPanelLeth3, CompType.LED, bstate); break;
                    // Any variable not listed above is logged as not managed, which can include
                    // variables the base handler has already used.
                    default: OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed")); break;
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, exc.Message, exc.TargetSite)));
            }
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and dropped before the base handler can use it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }

                // pmdgSW stays 0 for any component not handled below, and the check after the
                // switch then suppresses the event.
                PMDGEvents pmdgSW = 0; uint value = 0;
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.TemperatureControlPanelPB1:
                        {
                            pmdgSW = PMDGEvents.EVT_OH_AIR_COND_TRIM_AIR;
                            // As on the IFly path, the value is inverted: an inactive pin sends 1
                            // and an active pin sends 0.
                            if (oPin.State == false) { value = 1; }
                            else value = 0; break;
                        }

                    case CompDen.TemperatureControlPanelSW1:
                        {
                            // Only the false-state edge with a tag position that
                            // TryGetTaggedRotaryPosition accepts against the limit 6 sends a
                            // source event. Otherwise pmdgSW stays 0 and nothing is sent.
                            if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 6, out value))
                            {
                                pmdgSW = PMDGEvents.EVT_OH_AIR_COND_AIR_TEMP_SOURCE;
                            }

                            break;
                        }
                }

                if ((uint)pmdgSW > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(pmdgSW, value));
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, exc.Message, exc.TargetSite)));
            }
        }

        public override void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            ProcessAnalogInputFS2020(iPot, iPotVal, false);
        }

        public void SynchronizeAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            ProcessAnalogInputFS2020(iPot, iPotVal, true);
        }

        private void ProcessAnalogInputFS2020(Pot iPot, int iPotVal, bool force)
        {
            // Unlike the XP path, this path needs no connector and has no try/catch around the
            // event.
            if (!Enabled)
                return;

            PMDGEvents pmdgEvent;
            if (!TryGetPmdgTemperatureEvent(iPot, out pmdgEvent))
                return;

            int rawValue = ClampRawPot(iPotVal);
            // Scales 0..1023 linearly onto PmdgAxisMin..PmdgAxisMax with rounding. For example,
            // raw 512 gives round(512*32767/1023)=16400, so the axis is 16, and raw 1023 gives
            // 16383. Negative results are cast to uint with their bit pattern kept in the default
            // unchecked context, so -16384 becomes 4294950912.
            uint axisValue = (uint)(PmdgAxisMin + (int)Math.Round(rawValue * (PmdgAxisMax - PmdgAxisMin) / (double)MaxHardwarePotValue));

            lock (moAnalogSync)
            {
                int lastRawValue;
                uint lastAxisValue;
                bool hasPreviousRaw = moLastAnalogRawValuesPmdg.TryGetValue(iPot, out lastRawValue);
                bool hasPreviousAxis = moLastAnalogPmdgValues.TryGetValue(iPot, out lastAxisValue);

                // Two filters apply: an unchanged axis value is dropped first, and then a raw
                // change below the hysteresis is dropped. A forced call skips both.
                if (!force && hasPreviousAxis && lastAxisValue == axisValue)
                    return;

                if (!force && hasPreviousRaw && Math.Abs(rawValue - lastRawValue) < AnalogHysteresis)
                    return;

                // Both baselines are updated together so the next call compares against what was
                // actually sent.
                moLastAnalogRawValuesPmdg[iPot] = rawValue;
                moLastAnalogPmdgValues[iPot] = axisValue;
            }

            // The event is raised outside the lock, so event handlers never run while the lock is
            // held.
            OnPmdgEvt(this, new PmdgEvtArgs(pmdgEvent, axisValue));
        }

        private static int ClampRawPot(int rawValue)
        {
            // Out-of-range readings are pinned: -5 becomes 0 and 1100 becomes 1023.
            if (rawValue < 0)
                return 0;

            if (rawValue > MaxHardwarePotValue)
                return MaxHardwarePotValue;

            return rawValue;
        }

        private static bool TryGetPmdgTemperatureEvent(Pot iPot, out PMDGEvents pmdgEvent)
        {
            switch (iPot)
            {
                case Pot.Pot_AUTO:
                    pmdgEvent = PMDGEvents.EVT_OH_AIR_COND_CONT_CAB_TEMP;
                    return true;

                case Pot.Pot_NNCL:
                    pmdgEvent = PMDGEvents.EVT_OH_AIR_COND_FWD_CAB_TEMP;
                    return true;

                case Pot.Pot_TERO:
                    pmdgEvent = PMDGEvents.EVT_OH_AIR_COND_AFT_CAB_TEMP;
                    return true;

                default:
                    pmdgEvent = 0;
                    return false;
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Applies module power from the given variable, passing ELEC_BusPowered as the only
            // variable to use.
            ApplyPmdgModulePower(miField, value, oListVars2, false, new PMDG_NG3_SimVar[] { PMDG_NG3_SimVar.PMDG_NG3_VAR_ELEC_BusPowered });
        }
    }
}
