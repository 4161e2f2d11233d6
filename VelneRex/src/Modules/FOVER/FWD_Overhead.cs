using System;
using System.Collections.Generic;
using System.Linq;
using GartevoComponents;
using SimCards;

namespace VelneRex.Modules.FOVER {
    public class FWD_Overhead : SimMod_SCEth {
        private const SimDefinitions.Pot MotherPotCpCircuitBreaker = SimDefinitions.Pot.Pot0;
        private const SimDefinitions.Pot MotherPotCpPanelBright = SimDefinitions.Pot.Pot2;
        private const SimDefinitions.Pot MotherPotD9ContCab = SimDefinitions.Pot.Pot4;
        private const SimDefinitions.Pot MotherPotD9FwdCab = SimDefinitions.Pot.Pot6;
        private const SimDefinitions.Pot MotherPotD9AftCab = SimDefinitions.Pot.Pot8;

        public System.Collections.Generic.IEnumerable<System.Tuple<SimMod_IDC, SimDefinitions.CompDen, SimDefinitions.IFly.IFlyPanelCommand>>
            ReadIFlyAnalogInputs() {
            SimCards.SimCardMother mother = FindSimCardMotherBoard(0);
            if (mother == null) {
                yield break;
            }
            SimMod_IDC cp = FindMod_IDC(SimDefinitions.SimModType.CabinPressures_IDC, SimDefinitions.ModLoc.Unknown);
            SimMod_IDC d9 = FindMod_IDC(SimDefinitions.SimModType.D9_IDC, SimDefinitions.ModLoc.Unknown);
            if (cp != null && cp.Enabled &&
                mother.SupportsBacklightPwm(1)) {
                yield return System.Tuple.Create(cp, SimDefinitions.CompDen.CP_CABIN_PRESS_BRIGHT,
                    IFly.IFlyMapping.Command("GENERAL_CB_BRIGHT_SET",
                        MapIFlyPot(mother.GetPotVal((byte)MotherPotCpCircuitBreaker), 20), true, 0d));
                yield return System.Tuple.Create(cp, SimDefinitions.CompDen.CP_PRESSURE_BRIGHT,
                    IFly.IFlyMapping.Command("GENERAL_OVHT_PANEL_BRIGHT_SET",
                        MapIFlyPot(mother.GetPotVal((byte)MotherPotCpPanelBright), 20), true, 0d));
            }
            if (d9 != null && d9.Enabled) {
                yield return System.Tuple.Create(d9, SimDefinitions.CompDen.D9_TEMP_SEL_CONT_CAB,
                    IFly.IFlyMapping.Command("AIRSYSTEM_TEMP_SEL_1_SET",
                        MapIFlyPot(mother.GetPotVal((byte)MotherPotD9ContCab), 7), true, 0d));
                yield return System.Tuple.Create(d9, SimDefinitions.CompDen.D9_TEMP_SEL_FWD_CAB,
                    IFly.IFlyMapping.Command("AIRSYSTEM_TEMP_SEL_2_SET",
                        MapIFlyPot(mother.GetPotVal((byte)MotherPotD9FwdCab), 7), true, 0d));
                yield return System.Tuple.Create(d9, SimDefinitions.CompDen.D9_TEMP_SEL_AFT_CAB,
                    IFly.IFlyMapping.Command("AIRSYSTEM_TEMP_SEL_3_SET",
                        MapIFlyPot(mother.GetPotVal((byte)MotherPotD9AftCab), 7), true, 0d));
            }
        }

        public static int MapIFlyPot(int raw, int maximum) {
            return (Math.Max(0, Math.Min(1023, raw)) * maximum + 511) / 1023;
        }

        public FWD_Overhead(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPGartevoConnector.XPlaneConnector oXPConnector, SimDefinitions.ModLoc iLoc = SimDefinitions.ModLoc.Unknown)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc) {
            Denomination = "FWD Overhead";
            Module = SimDefinitions.SimModPF.FOver;
            Type = SimDefinitions.SimModType.FOver;
            GartevoApplication = SimDefinitions.GartevoApp.XPlane;
        }


        public FWD_Overhead(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, SimDefinitions.ModLoc iLoc = SimDefinitions.ModLoc.Unknown)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc) {
            Denomination = "FWD Overhead";
            Module = SimDefinitions.SimModPF.FOver;
            Type = SimDefinitions.SimModType.FOver;
            GartevoApplication = SimDefinitions.GartevoApp.FS2020;
        }

        public override void AddIDC_Mods() {
            base.AddIDC_Mods();
            switch (Version) {
                case "V1":
                case "V2":
                case "V3":
                case "V4":
                    AddIDC_ModsV2();
                    AddGauges();
                    break;
            }
            return;
        }
        private void AddIDC_ModsV2() {
            foreach (IdcModCfg oIdcMod in CfgMod.IdcModsList) {
                switch (oIdcMod.Type) {
                    case SimDefinitions.SimModType.Brakepressure_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.Fuel_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A20-0636");
                        break;
                    case SimDefinitions.SimModType.I2_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A15-0609");
                        break;
                    case SimDefinitions.SimModType.Fctls_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.I4_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.I5_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.ELEC_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.CabinPressures_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D1_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D2_IDC:
#if (!FS2020_DISABLE_SOUND || XP_DISABLE_SOUND)
                        if (GartevoApplication == SimDefinitions.GartevoApp.FS2020 && !moCylaRix.SimulatorInputRoutingEnabled) {
                            AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        }
#endif
                        break;
                    case SimDefinitions.SimModType.Door_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.Hydraulics_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.EngFire_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.ICE_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D7_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D8_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D9_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.D10_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimDefinitions.SimModType.Clock_Comps:
                        AddIDC_Mod(oIdcMod,"");
                        break;
                }
            }
        }
        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef) {
            SimMod_IDC oSimIDC = FindMod_IDC(oIdcMod.Type, oIdcMod.Location);
            if (oSimIDC == null) {
                switch (oIdcMod.Type) {
                    case SimDefinitions.SimModType.CabinPressures_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.CP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.CP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Door_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.DOOR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.DOOR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Hydraulics_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.HYD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.HYD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.EngFire_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.ICE_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.ICE_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.ICE_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Fuel_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.FUEL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.FUEL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.ELEC_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.ELEC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.ELEC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Fctls_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.FCTL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.FCTL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Brakepressure_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.BP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.BP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D9_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D9_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D9_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D8_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D8_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D8_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D7_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D7_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D7_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D2_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D1_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D1_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D1_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D10_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.D10_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.D10_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.Clock_Comps:
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.FWDO_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
                        oSimIDC = new FWD_Over.FWDO_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.I2_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.I2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.I2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.I4_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.I4_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.I4_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.I5_IDC:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            oSimIDC = new FWD_Over.I5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        }
#endif
                        oSimIDC = new FWD_Over.I5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;
                    case SimDefinitions.SimModType.D3_IDC:
                        break;
                    default:
                        oSimIDC = null;
                        break;
                }
                if (oSimIDC != null) {
                    oSimIDC = AddMod(oSimIDC);
                }
            }

            base.AddIDC_Mod(oIdcMod, sRef);
            return oSimIDC;
        }

        private void AddGauges() {
            Gauges.Gauge_ByServo gauges = null;
            foreach (GaugeCfg oGauge in CfgMod.GaugesList) {
                gauges = null;
                switch (oGauge.Type) {
                    case SimDefinitions.SimModType.FUEL_TEMP_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.FUEL_TEMP_IndicatorByServo(SimDefinitions.ServoNo.Servo01, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        {
                            gauges = new Gauges.FUEL_TEMP_IndicatorByServo(SimDefinitions.ServoNo.Servo01, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.EGT_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.EGT_IndicatorByServo(SimDefinitions.ServoNo.Servo02, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        {
                            gauges = new Gauges.EGT_IndicatorByServo(SimDefinitions.ServoNo.Servo02, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.CABIN_CLIMB_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.CABIN_CLIMB_IndicatorByServo(SimDefinitions.ServoNo.Servo03, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if(!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.CABIN_CLIMB_IndicatorByServo(SimDefinitions.ServoNo.Servo03, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.DIFF_PRESS_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.DIFF_PRESS_IndicatorByServo(SimDefinitions.ServoNo.Servo04, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if (!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.DIFF_PRESS_IndicatorByServo(SimDefinitions.ServoNo.Servo04, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.CABIN_ALT_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.CABIN_ALT_IndicatorByServo(SimDefinitions.ServoNo.Servo05, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if (!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.CABIN_ALT_IndicatorByServo(SimDefinitions.ServoNo.Servo05, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.DUCT_PRESS_L_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.DUCT_PRESS_L_IndicatorByServo(SimDefinitions.ServoNo.Servo06, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if (!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.DUCT_PRESS_L_IndicatorByServo(SimDefinitions.ServoNo.Servo06, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.DUCT_PRESS_R_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.DUCT_PRESS_R_IndicatorByServo(SimDefinitions.ServoNo.Servo07, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if (!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.DUCT_PRESS_R_IndicatorByServo(SimDefinitions.ServoNo.Servo07, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.TEMP_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.TEMP_IndicatorByServo(SimDefinitions.ServoNo.Servo08, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        {
                            gauges = new Gauges.TEMP_IndicatorByServo(SimDefinitions.ServoNo.Servo08, oGauge.AllGaugePos, this);
                        }
                        break;
                    case SimDefinitions.SimModType.VALVE_Gauge:
#if (!XP_DISABLE_COMPONENTS)
                        if (GartevoApplication == SimDefinitions.GartevoApp.XPlane) {
                            gauges = new Gauges.VALVE_IndicatorByServo(SimDefinitions.ServoNo.Servo11, oGauge.AllGaugePos, this, moXPConnector);
                        } else
#endif
                        if (!moCylaRix.SimulatorInputRoutingEnabled) {
                            gauges = new Gauges.VALVE_IndicatorByServo(SimDefinitions.ServoNo.Servo11, oGauge.AllGaugePos, this);
                        }
                        break;
                }
                if (gauges != null) {
                    AddGauge(gauges);
                }
            }
        }

        public override bool CreateMotherWiringSchedule() {
            bool iReturn = true;
            iReturn = base.CreateMotherWiringSchedule();
            switch (Version.Substring(0, 2)) {
                case "V1":
                    ReplaceWireSchedule(new FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V1", SimModel));
                    // wiring schedule for free wiring
                    moWireSchedule.CreateMotherWirSch_FreeWiring();
                    break;
                case "V2":
                case "V3":
                    ReplaceWireSchedule(new FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V3", SimModel));
                    // wiring schedule for backpanel V2.0
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;
                case "V4":
                    ReplaceWireSchedule(new FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V4", SimModel));
                    // wiring schedule for backpanel V3.0
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;
                default:
                    iReturn = false;
                    break;
            }
            return iReturn;
        }


        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimDefinitions.SimCardBoardID iBoardID) {
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(sMotherDen);

            bool iReturn = true;
            switch (Version) {
                case "V1":
                    // wiring schedule for free wiring
                    moWireSchedule.CreateDaughterWirSch_FreeWiring(oMother, iBoardID);
                    break;
                case "V2":
                case "V3":
                case "V4":
                    // wiring schedule for backpanelwiring
                    moWireSchedule.CreateDaughterWirSch_Backpanel(oMother, iBoardID);
                    break;
                default:
                    iReturn = false;
                    break;
            }
            return iReturn;
        }


        public override void ManageSimCardAnalogInputXP() {
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
            FWD_Over.D9_IDC oIDC = FindMod_IDC(SimDefinitions.SimModType.D9_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.D9_IDC;
            if (oMother == null || oIDC == null || !oIDC.Enabled) {
                return;
            }
            oIDC.ManageSimCardAnalogInputXP(SimDefinitions.Pot.Pot4, oMother.GetPotVal(4));
            oIDC.ManageSimCardAnalogInputXP(SimDefinitions.Pot.Pot6, oMother.GetPotVal(6));
            oIDC.ManageSimCardAnalogInputXP(SimDefinitions.Pot.Pot8, oMother.GetPotVal(8));
        }
        public override void ManageSimCardAnalogInputFS2020() {
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
            if (oMother == null) {
                return;
            }
            FWD_Over.D9_IDC oIDC = FindMod_IDC(SimDefinitions.SimModType.D9_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.D9_IDC;
            if (oIDC != null && oIDC.Enabled) {
                oIDC.ManageSimCardAnalogInputFS2020(SimDefinitions.Pot.Pot4, oMother.GetPotVal(4));
                oIDC.ManageSimCardAnalogInputFS2020(SimDefinitions.Pot.Pot6, oMother.GetPotVal(6));
                oIDC.ManageSimCardAnalogInputFS2020(SimDefinitions.Pot.Pot8, oMother.GetPotVal(8));
            }
            FWD_Over.CP_IDC cpIDC = FindMod_IDC(SimDefinitions.SimModType.CabinPressures_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.CP_IDC;
            if (cpIDC != null && cpIDC.Enabled) {
                cpIDC.ManageSimCardAnalogInputFS2020(SimDefinitions.Pot.Pot0, oMother.GetPotVal(0));
                cpIDC.ManageSimCardAnalogInputFS2020(SimDefinitions.Pot.Pot2, oMother.GetPotVal(2));
            }
        }
        public override void SynchronizeAnalogInputsFS2020() {
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
            if (oMother == null) {
                return;
            }
            FWD_Over.D9_IDC oIDC = FindMod_IDC(SimDefinitions.SimModType.D9_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.D9_IDC;
            if (oIDC != null && oIDC.Enabled) {
                oIDC.SynchronizeAnalogInputFS2020(SimDefinitions.Pot.Pot4, oMother.GetPotVal(4));
                oIDC.SynchronizeAnalogInputFS2020(SimDefinitions.Pot.Pot6, oMother.GetPotVal(6));
                oIDC.SynchronizeAnalogInputFS2020(SimDefinitions.Pot.Pot8, oMother.GetPotVal(8));
            }
            FWD_Over.CP_IDC cpIDC = FindMod_IDC(SimDefinitions.SimModType.CabinPressures_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.CP_IDC;
            if (cpIDC != null && cpIDC.Enabled) {
                cpIDC.SynchronizeAnalogInputFS2020(SimDefinitions.Pot.Pot0, oMother.GetPotVal(0));
                cpIDC.SynchronizeAnalogInputFS2020(SimDefinitions.Pot.Pot2, oMother.GetPotVal(2));
            }

        }

        public override void SubscribeXP() {
            base.SubscribeXP();
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
            FWD_Over.D9_IDC oIDC = FindMod_IDC(SimDefinitions.SimModType.D9_IDC, SimDefinitions.ModLoc.Unknown) as FWD_Over.D9_IDC;
            if (oMother == null || oIDC == null || !oIDC.Enabled) {
                return;
            }
            oIDC.SynchronizeAnalogInputXP(SimDefinitions.Pot.Pot4, oMother.GetPotVal(4));
            oIDC.SynchronizeAnalogInputXP(SimDefinitions.Pot.Pot6, oMother.GetPotVal(6));
            oIDC.SynchronizeAnalogInputXP(SimDefinitions.Pot.Pot8, oMother.GetPotVal(8));
        }

        public override void UnSubscribeXP() {
            base.UnSubscribeXP();
            SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
            if (oMother == null) {
                return;
            }
            SimCards.SimCardsMger.SendAllDigOuts_ActiveBoards(false, oMother.Den);
            SimCards.SimCardsMger.SendAllDisp_ActiveBoards(0, false, oMother.Den);
        }

    }
}
