/*
 * Builds the aft overhead panel module for an X-Plane link. The constructors fix its identity and
 * choose X-Plane 11 or 10 mode. AddIDC_Mods turns the configured sub-panel and gauge entries into
 * child objects, and the wiring methods lay out its back-panel wiring. The mode chosen at
 * construction decides, for every child and gauge, whether the connector object is passed on.
 * CreateMotherWiringSchedule must run before CreateDaughterWiringSchedule, because only the former
 * assigns moWireSchedule. UnSubscribeXP drives the outputs of mother board 0 off after the base
 * unsubscribes.
 */
using System;
using SimCards;
using VelneRex.Gauges;
using VelneRex;
using SimDefinitions;
using XPGartevoConnector;
using VelneRex.Modules.AFT_Over;

namespace VelneRex.Modules.AOVER
{
    public class AFT_Overhead: SimMod_SCEth
    {
        //Constructor
        public AFT_Overhead(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod,
                   string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.FwrdOfTheWing)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            // Identity values are fixed here rather than read from oCfgMod. XPlane11 records that
            // a connector was supplied, and AddIDC_Mod and AddGauges test it to pick which child
            // constructor to call.
            Denomination = "AFT Overhead";
            Module = SimModPF.BACK_OVERHEAD;
            Type = SimModType.AFT_OVERHEAD;
            GartevoApplication = GartevoApp.XPlane11;
        }

        //Constructor for XPLANE_V10 (no XPlaneConnector object)
        public AFT_Overhead(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod,
                   string sRef, ModLoc iLoc = ModLoc.FwrdOfTheWing)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            // Same identity as the connector constructor, but XPlane10 makes AddIDC_Mod and
            // AddGauges build every child and gauge without a connector.
            Denomination = "AFT Overhead";
            Module = SimModPF.BACK_OVERHEAD;
            Type = SimModType.AFT_OVERHEAD;
            GartevoApplication = GartevoApp.XPlane10;
        }

        //Functions
        public override void AddIDC_Mods()
        {

            // Base setup runs before the version switch, so the base's own children are added
            // before any aft-overhead panel or gauge.
            base.AddIDC_Mods();

            // Version is matched whole. For example, V3 adds panels and gauges, while V3.1 or V4
            // fall to the default and get nothing beyond what the base added.
            switch (Version)
            {
                case "V2":
                case "V3":
                    //Add Panels
                    AddIDC_ModsV2();

                    //Add gauges
                    AddGauges();
                break;

                default:
                break;
            }
        }

        private void AddIDC_ModsV2()
        {
            string default_ref;

            // Walks the configured sub-panel list in order and passes each known aft-overhead type
            // to AddIDC_Mod with its default board reference. Entries of any other type are
            // skipped without error.
            foreach (var cfg_it in CfgMod.IdcModsList)
            {
                switch (cfg_it.Type)
                {
                    case SimModType.AFT_OVERHEAD_LE_DEV:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_ELT:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_IRS:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_IRS_DISP:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_DOME:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_OXY:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_ENGINE:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_ACP:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_SWT:
                        default_ref = "S7NG-AOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_FLIGHT_REC:
                        // The flight recorder is the only entry here given the FOH reference; the
                        // other built panels take the AOH one, except COMPS below.
                        default_ref = "S7NG-FOH-M-AL-Axx";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    case SimModType.AFT_OVERHEAD_COMPS:
                        default_ref = "";
                        AddIDC_Mod(cfg_it, default_ref);
                        break;

                    default:
                        break;
                }
            }
        }

        protected override SimMod_IDC AddIDC_Mod(IdcModCfg _IdcModCfg, string _Ref)
        {
            // A child with the same type and location is looked up first. A duplicate config entry
            // therefore reuses the earlier child instead of building a second one.
            SimMod_IDC IDC_mod = FindMod_IDC(_IdcModCfg.Type, _IdcModCfg.Location);

            // Only when no child exists is a new one built for the current mode.
            if (IDC_mod == null)
            {
                switch (_IdcModCfg.Type)
                {
                    case SimModType.AFT_OVERHEAD_LE_DEV:
                        // In XPlane11 mode children receive moXPConnector as an extra argument;
                        // the XPlane10 branch uses the overload without it. Every building case
                        // below follows this same pattern.
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new LE_DEV_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new LE_DEV_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_ELT:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new ELT_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new ELT_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_IRS:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new IRS_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new IRS_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_IRS_DISP:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new IRS_DISP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new IRS_DISP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_DOME:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new DOME_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new DOME_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_OXY:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new OXY_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new OXY_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_ENGINE:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new ENGINE_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new ENGINE_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_ACP:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new AFT_ACP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new AFT_ACP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_SWT:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new SWT_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else { IDC_mod = new SWT_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_FLIGHT_REC:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new FLIGHT_REC_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new FLIGHT_REC_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    case SimModType.AFT_OVERHEAD_COMPS:
                        if (GartevoApplication == GartevoApp.XPlane11)
                        {
                            IDC_mod = new AFTO_Comps(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                        }
                        else
                        {
                            IDC_mod = new AFTO_Comps(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                        }
                        break;

                    // OVERHEAD_AFT_I_B is recognised but, like unknown types, builds nothing, so
                    // the method returns null for it.
                    case SimModType.OVERHEAD_AFT_I_B:
                        IDC_mod = null;
                        break;

                    default:
                        IDC_mod = null;
                        break;
                }

                // Null means the type had no builder, so nothing is registered. AddMod's return
                // value replaces the local reference, and that is what the caller gets back.
                if (IDC_mod != null)
                {
                    IDC_mod = AddMod(IDC_mod);
                }
            }

            // The base method is called on every path: whether the child was found, newly built,
            // or not built at all.
            base.AddIDC_Mod(_IdcModCfg, _Ref);

            // Returns the found or registered child, or null for types with no builder.
            return IDC_mod;
        }

        private void AddGauges()
        {
            Gauge_ByServo new_gauge = null;


            // Only OXY_PRESS_INDICATOR entries produce a gauge, always on Servo1 with the entry's
            // full position list. Gauge entries of any other type are ignored.
            foreach (var gauge_cfg_it in CfgMod.GaugesList)
            {
                // Reset on each entry, so a non-matching entry does not re-add the gauge built for
                // an earlier one.
                new_gauge = null;

                if (gauge_cfg_it.Type == SimModType.OXY_PRESS_INDICATOR)
                {
                    //Add Gauge
                    if (GartevoApplication == GartevoApp.XPlane11)
                    {
                        new_gauge = new OXY_PRESS_IndicatorByServo(ServoNo.Servo1, gauge_cfg_it.AllGaugePos, this, moXPConnector);
                    }
                    else
                    {
                        new_gauge = new OXY_PRESS_IndicatorByServo(ServoNo.Servo1, gauge_cfg_it.AllGaugePos, this);
                    }
                }

                if (new_gauge != null)
                {
                    // Each matching config entry adds its own gauge; two OXY_PRESS_INDICATOR
                    // entries give two gauges.
                    AddGauge(new_gauge);
                }
            }
        }

        public override bool CreateMotherWiringSchedule()
        {
            bool OK_flag = true;
            string version_lab;

            // The base result is kept for V2 and V3 and only overwritten with false for other
            // versions. A false from the base therefore still reaches the caller.
            OK_flag = base.CreateMotherWiringSchedule();

            // Only the first two characters are compared, so for example V3.2 selects the V3
            // branch here. Version must be at least two characters long, or Substring throws
            // ArgumentOutOfRangeException.
            version_lab = Version.Substring(0, 2);

            switch (version_lab)
            {
                case "V2":
                case "V3":
                    // Both V2 and V3 build the schedule with the V3 label.
                    // CreateDaughterWiringSchedule later relies on this assignment.
                    moWireSchedule = new AftOver_WirSch737(moCylaRix, this, "V3", SimModel);
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;

                default:
                    // For other versions moWireSchedule is not assigned by this method.
                    OK_flag = false;
                    break;
            }

            return OK_flag;
        }

        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            bool OK_flag = true;
            SimCardMother simcard_moth;

            // The mother board is found by its denomination and handed to the schedule together
            // with the board id.
            simcard_moth = FindSimCardMotherBoard(sMotherDen);

            // Here Version is matched whole, not by prefix. The V2 and V3 branch uses
            // moWireSchedule, so CreateMotherWiringSchedule must have run first.
            switch (Version)
            {
                case "V2":
                case "V3":
                    moWireSchedule.CreateDaughterWirSch_Backpanel(simcard_moth, iBoardID);
                    break;

                default:
                    OK_flag = false;
                    break;
            }

            return OK_flag;
        }
        public override void UnSubscribeXP()
        {
            SimCardMother simcard_mother;

            // The base unsubscribe runs first; then this panel's outputs are driven to their off
            // state.
            base.UnSubscribeXP();

            //Turn-Off all digital outputs
            simcard_mother = FindSimCardMotherBoard(0);
            // If no board is found at index 0, nothing is sent. Otherwise every digital output on
            // the active boards of that mother goes false and every display gets 0 with false,
            // both keyed by the mother's denomination.
            if (simcard_mother != null)
            {
                SimCardsMger.SendAllDigOuts_ActiveBoards(false, simcard_mother.Den);
                SimCardsMger.SendAllDisp_ActiveBoards(0, false, simcard_mother.Den);
            }
        }
    }
}
