/*
 * Bridges a hydraulic panel card of four pump switches and six lamps to three simulator back-ends:
 * iFly through static mapping methods, X-Plane through Zibo datarefs and commands, and PMDG NG3
 * through FS2020 variables and events. Inbound sim data turns lamps on or off and brings the
 * hardware switches into line, while hardware switch changes go out as commands or events to the
 * matching connector. AddComps registers the component IDs that the other methods drive. On both
 * the X-Plane and PMDG paths, each electric pump switch is paired with the other-numbered sim
 * command or event, and the inbound and outbound sides of each path use the same pairing.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;
using ZiboCmds = XPGartevoConnector.ZiboCommands;

namespace VelneRex.Modules.FWD_Over 
{
    public class HYD_IDC : SimMod_IDC
    {
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for a two-position switch on connector pin CP_01 or CP_02 when the
        /// position is negative. Any other component type, pin or position returns false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.sw2P
                && (pin.ConnectedPinDen == CompPinDen.CP_01 || pin.ConnectedPinDen == CompPinDen.CP_02)
                && position < 0;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Forwards the pin's fields to the static mapper so that the same mapping can be used
            // without a module instance.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null for any location other than FWD_Over, and for any component that is not one
        /// of the four pump switches on pin CP_05. The command value is the inverse of the pin
        /// state: a pin state of true sends 0 and false sends 1. For example, HYD_2_ELEC_PUMP with
        /// state false gives HYDRAULIC_ELECTRIC_PUMP_2_SET with 1. Here the pump numbers are not
        /// crossed, unlike the X-Plane and PMDG paths.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.FWD_Over)
                return null;

            if (id == CompDen.HYD_1_ENG_PUMP && type == CompType.sw2P && pin == CompPinDen.CP_05)
                return IFlyMapping.Command("HYDRAULIC_ENG_PUMP_1_SET", state ? 0 : 1);

            if (id == CompDen.HYD_2_ENG_PUMP && type == CompType.sw2P && pin == CompPinDen.CP_05)
                return IFlyMapping.Command("HYDRAULIC_ENG_PUMP_2_SET", state ? 0 : 1);

            if (id == CompDen.HYD_1_ELEC_PUMP && type == CompType.sw2P && pin == CompPinDen.CP_05)
                return IFlyMapping.Command("HYDRAULIC_ELECTRIC_PUMP_1_SET", state ? 0 : 1);

            if (id == CompDen.HYD_2_ELEC_PUMP && type == CompType.sw2P && pin == CompPinDen.CP_05)
                return IFlyMapping.Command("HYDRAULIC_ELECTRIC_PUMP_2_SET", state ? 0 : 1);

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Each lamp value from the mapper goes to SetExternalLight for the matching LED ID.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// A null snapshot turns all six lamps off. Because of the &amp;&amp; short-circuit,
        /// IFlyMapping.Lamp is not called in that case, so the default struct from
        /// GetValueOrDefault is never read.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.FWD_Over)
                return;

            bool enabled = snapshot.HasValue;
            IFlyData status = snapshot.GetValueOrDefault();
            light(CompDen.HYD_LP_CONTROL_LP_ENG_1, enabled && IFlyMapping.Lamp(status.ENG_1_HYD_LOW_PRESSURE_Light_Status));
            light(CompDen.HYD_LP_CONTROL_LP_ENG_2, enabled && IFlyMapping.Lamp(status.ENG_2_HYD_LOW_PRESSURE_Light_Status));
            light(CompDen.HYD_LP_CONTROL_LP_EL_1, enabled && IFlyMapping.Lamp(status.ELEC_1_HYD_LOW_PRESSURE_Light_Status));
            light(CompDen.HYD_LP_CONTROL_LP_EL_2, enabled && IFlyMapping.Lamp(status.ELEC_2_HYD_LOW_PRESSURE_Light_Status));
            light(CompDen.HYD_OH_CONTROL_OH_EL_1, enabled && IFlyMapping.Lamp(status.ELEC_1_HYD_OVERHEAT_Light_Status));
            light(CompDen.HYD_OH_CONTROL_OH_EL_2, enabled && IFlyMapping.Lamp(status.ELEC_2_HYD_OVERHEAT_Light_Status));
        }

        public HYD_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Hydraulic Panel";
            Type = SimModType.AFT_Over_p1;
        }

        public override void AddComps()
        {
            // The four pumps are OnOn two-position switches. The rest of the class reads or drives
            // them by these IDs.
            AddComp(CompDen.HYD_1_ENG_PUMP, CompType.sw2P, SwitchType.OnOn);
            AddComp(CompDen.HYD_2_ENG_PUMP, CompType.sw2P, SwitchType.OnOn);
            AddComp(CompDen.HYD_1_ELEC_PUMP, CompType.sw2P, SwitchType.OnOn);
            AddComp(CompDen.HYD_2_ELEC_PUMP, CompType.sw2P, SwitchType.OnOn);
            // The six LEDs are the four low-pressure lamps and the two electric-pump overheat
            // lamps. The order of registration does not match the order of the iFly or PMDG
            // handling.
            AddComp(CompDen.HYD_LP_CONTROL_LP_ENG_1, CompType.LED, LedType.Std_Led);
            AddComp(CompDen.HYD_LP_CONTROL_LP_EL_2, CompType.LED, LedType.Std_Led);
            AddComp(CompDen.HYD_OH_CONTROL_OH_EL_2, CompType.LED, LedType.Std_Led);
            AddComp(CompDen.HYD_LP_CONTROL_LP_ENG_2, CompType.LED, LedType.Std_Led);
            AddComp(CompDen.HYD_LP_CONTROL_LP_EL_1, CompType.LED, LedType.Std_Led);
            AddComp(CompDen.HYD_OH_CONTROL_OH_EL_1, CompType.LED, LedType.Std_Led);
        }

        public override void SubscribeXP()
        {
            // Six annunciator datarefs feed the lamps and four switch-position datarefs feed
            // switch synchronisation. Each subscription passes 25. base.SubscribeXP runs after
            // this class's subscriptions.
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_el_press_a, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_el_press_b, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_press_a, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_hyd_press_b, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_el_hyd_ovht_1, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_el_hyd_ovht_2, 25);

            SubscribeXP(ZiboDataRefs.B738_toggle_switch_hydro_pumps1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_hydro_pumps2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps1_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps2_pos, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued X-Plane updates have no effect in this module. All handling is in the
        /// float overload.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // Nothing is handled while the module is disabled, and that includes the base
                // class call.
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        // The electric-pump pressure lamps are crossed: hyd_el_press_a lights
                        // LP_EL_2 and hyd_el_press_b lights LP_EL_1. The engine-pump lamps are
                        // straight: hyd_press_a lights LP_ENG_1 and hyd_press_b lights LP_ENG_2.
                        case "laminar/B738/annunciator/hyd_el_press_a":
                            // The float value goes to the lamp output unchanged.
                            this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_EL_2, CompType.DigOut, value);
                            break;
                        case "laminar/B738/annunciator/hyd_el_press_b":
                            this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_EL_1, CompType.DigOut, value);
                            break;
                        case "laminar/B738/annunciator/hyd_press_a":
                            this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_ENG_1, CompType.DigOut, value);
                            break;
                        case "laminar/B738/annunciator/hyd_press_b":
                            this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_ENG_2, CompType.DigOut, value);
                            break;
                        case "laminar/B738/annunciator/el_hyd_ovht_1":
                            this.SendDigOut(CompDen.HYD_OH_CONTROL_OH_EL_1, CompType.DigOut, value);
                            break;
                        case "laminar/B738/annunciator/el_hyd_ovht_2":
                            this.SendDigOut(CompDen.HYD_OH_CONTROL_OH_EL_2, CompType.DigOut, value);
                            break;
                        case "laminar/B738/toggle_switch/hydro_pumps1_pos":
                            // The dataref value is compared with the hardware switch through
                            // SyncroHW_Switch2P_WithXplane, which also gets the toggle command for
                            // that pump.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.HYD_1_ENG_PUMP, value, ZiboCmds.B738_toggle_switch_hydro_pumps1, true);
                            break;
                        case "laminar/B738/toggle_switch/hydro_pumps2_pos":
                            this.SyncroHW_Switch2P_WithXplane(CompDen.HYD_2_ENG_PUMP, value, ZiboCmds.B738_toggle_switch_hydro_pumps2, true);
                            break;
                        // The electric-pump pairing is crossed here: electric_hydro_pumps1_pos
                        // drives the HYD_2_ELEC_PUMP switch with the pumps1 command, and
                        // pumps2_pos drives HYD_1_ELEC_PUMP with the pumps2 command.
                        // ManageSimCardDigInputXP uses the same pairing, so a change to one must
                        // be made in both.
                        case "laminar/B738/toggle_switch/electric_hydro_pumps1_pos":
                            this.SyncroHW_Switch2P_WithXplane(CompDen.HYD_2_ELEC_PUMP, value, ZiboCmds.B738_toggle_switch_electric_hydro_pumps1, true);
                            break;
                        case "laminar/B738/toggle_switch/electric_hydro_pumps2_pos":
                            this.SyncroHW_Switch2P_WithXplane(CompDen.HYD_1_ELEC_PUMP, value, ZiboCmds.B738_toggle_switch_electric_hydro_pumps2, true);
                            break;
                    }
                    // Runs for every dataref while enabled, including those that match no case
                    // above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the module type and are not rethrown.
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // A command is sent only when there is a connector, the module is enabled and
                // LocalEP returns non-null.
                if (this.moXPConnector != null && this.Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        // oPin.State is not read, so every switch change sends the same toggle
                        // command whichever way the switch moved. Pins of any other component,
                        // such as the LEDs, send nothing.
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.HYD_1_ENG_PUMP:
                                this.moXPConnector?.SendCommand(ZiboCmds.B738_toggle_switch_hydro_pumps1);
                                break;
                            case CompDen.HYD_2_ENG_PUMP:
                                this.moXPConnector?.SendCommand(ZiboCmds.B738_toggle_switch_hydro_pumps2);
                                break;
                            case CompDen.HYD_1_ELEC_PUMP:
                                // The crossed pairing here matches the electric-pump cases in the
                                // float handler: HYD_1_ELEC_PUMP sends the pumps2 command.
                                this.moXPConnector?.SendCommand(ZiboCmds.B738_toggle_switch_electric_hydro_pumps2);
                                break;
                            case CompDen.HYD_2_ELEC_PUMP:
                                this.moXPConnector?.SendCommand(ZiboCmds.B738_toggle_switch_electric_hydro_pumps1);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            // Delegates power handling to the base class and adds nothing.
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            // Delegates to the base class. No subscriptions added in SubscribeXP are removed here.
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(
          PMDG_NG3_SimVar iField,
          string sVal,
          List<PmdgData> AllPmdgData = null)
        {
          try
          {
            // Only the exact strings "0" and "1" set the lamp value. Any other string, such as
            // "1.0", leaves it false and the lamp off.
            bool sCVal = false;
            if (sVal == "0")
              sCVal = false;
            else if (sVal == "1")
              sCVal = true;
            // The base class gets the field and value before the switch, but it does not get
            // AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
              // Fault-light fields trigger switch synchronisation instead of a lamp. Each pump
              // switch is synchronised with the same PMDG event that ManageSimCardDigInputFS2020
              // sends for it.
              case PMDG_NG3_SimVar.LTS_HydPrimaryEngPump1FaultLight:
                this.SyncroSC_ToggleSW_2P(CompDen.HYD_1_ENG_PUMP, PMDGEvents.EVT_OH_HYD_ENG_PUMP1_SWITCH_Sw, false, 1U);
                break;
              case PMDG_NG3_SimVar.LTS_HydPrimaryEngPump2FaultLight:
                this.SyncroSC_ToggleSW_2P(CompDen.HYD_2_ENG_PUMP, PMDGEvents.EVT_OH_HYD_ENG_PUMP2_SWITCH, false, 1U);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump1FaultLight:
                // The aux pump 1 fault light syncs HYD_1_ELEC_PUMP using the AUX_PUMP2 event, the
                // same cross-pairing as the outbound handler.
                this.SyncroSC_ToggleSW_2P(CompDen.HYD_1_ELEC_PUMP, PMDGEvents.EVT_OH_HYD_AUX_PUMP2_SWITCH, false, 1U);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump2FaultLight:
                this.SyncroSC_ToggleSW_2P(CompDen.HYD_2_ELEC_PUMP, PMDGEvents.EVT_OH_HYD_AUX_PUMP1_SWITCH, false, 1U);
                break;
              case PMDG_NG3_SimVar.LTS_HydPrimaryEngPump1PressureLow:
                // The pressure-low and overheat lamps use straight pairing: aux pump 1 lights
                // LP_EL_1, unlike the crossed X-Plane lamps.
                this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_ENG_1, CompType.DigOut, sCVal);
                break;
              case PMDG_NG3_SimVar.LTS_HydPrimaryEngPump2PressureLow:
                this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_ENG_2, CompType.DigOut, sCVal);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump1PressureLow:
                this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_EL_1, CompType.DigOut, sCVal);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump2PressureLow:
                this.SendDigOut(CompDen.HYD_LP_CONTROL_LP_EL_2, CompType.DigOut, sCVal);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump1Overheat:
                this.SendDigOut(CompDen.HYD_OH_CONTROL_OH_EL_1, CompType.DigOut, sCVal);
                break;
              case PMDG_NG3_SimVar.LTS_HydAuxPump2Overheat:
                this.SendDigOut(CompDen.HYD_OH_CONTROL_OH_EL_2, CompType.DigOut, sCVal);
                break;
              default:
                // Any field this module does not handle is logged as not managed, after the base
                // class has already seen it.
                this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                break;
            }
          }
          catch (Exception ex)
          {
            this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
          }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored before the base class is called, which prevents
                // dereferencing it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }
                // sCode stays 0 for any component that is not a pump switch, and the check below
                // then sends no event.
                PMDGEvents sCode = 0;
                uint dwData = 0;
                // The base class handles the pin before this module picks its own event.
                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.HYD_1_ENG_PUMP:
                        sCode = PMDGEvents.EVT_OH_HYD_ENG_PUMP1_SWITCH_Sw;
                        // The data is the inverse of the pin state, as in MapIFlyInput: state
                        // false sends 1 and state true sends 0.
                        if (oPin.State == false)
                            dwData = (uint)1;
                        else
                            dwData = (uint)0;
                        break;
                    case CompDen.HYD_2_ENG_PUMP:
                        sCode = PMDGEvents.EVT_OH_HYD_ENG_PUMP2_SWITCH;
                        if (oPin.State == false)
                            dwData = (uint)1;
                        else
                            dwData = (uint)0;
                        break;
                    case CompDen.HYD_1_ELEC_PUMP:
                        // Crossed as on the inbound side: HYD_1_ELEC_PUMP raises the AUX_PUMP2
                        // event. For example, with state true it sends EVT_OH_HYD_AUX_PUMP2_SWITCH
                        // with 0.
                        sCode = PMDGEvents.EVT_OH_HYD_AUX_PUMP2_SWITCH;
                        if (oPin.State == false)
                            dwData = (uint)1;
                        else
                            dwData = (uint)0;
                        break;
                    case CompDen.HYD_2_ELEC_PUMP:
                        sCode = PMDGEvents.EVT_OH_HYD_AUX_PUMP1_SWITCH;
                        if (oPin.State == false)
                            dwData = (uint)1;
                        else
                            dwData = (uint)0;
                        break;
                }

                if (sCode != 0)
                {
                    // One PMDG event is raised for each handled switch change, with the data value
                    // chosen above.
                    OnPmdgEvt(this, new PmdgEvtArgs(sCode, dwData));
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Module power comes from ApplyPmdgModulePower, which is passed the incoming field,
            // value and variable list, the flag false, and the three bus-powered variables 1, 3
            // and 4.
            ApplyPmdgModulePower(miField, value, oListVars2, false, PMDG_NG3_SimVar.ELEC_BusPowered_1, PMDG_NG3_SimVar.ELEC_BusPowered_3, PMDG_NG3_SimVar.ELEC_BusPowered_4);
        }
    }
}
