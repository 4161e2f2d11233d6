/*
 * Builds the MCP module. The constructors fix its identity and X-Plane mode. AddIDC_Mods adds the
 * MCP board itself from a config it creates, then one child per configured EFIS_Left or EFIS_Right
 * entry, and the wiring methods lay out its back-panel wiring. The XPlane11 mode decides whether
 * each child gets the connector. CreateMotherWiringSchedule assigns moWireSchedule, which
 * CreateDaughterWiringSchedule uses, so the mother call must come first. Each catch rethrows with
 * a bare throw, so the original exception and stack trace reach the caller unchanged.
 */
using System;
using SimCards;
using VelneRex.Gauges;
using VelneRex;
using SimDefinitions;
using XPGartevoConnector;

namespace VelneRex.Modules.MCP
{
    public class MCP : SimMod_SCEth
    {
        public MCP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod,
                   string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.FwrdOfTheWing)
                : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            // Identity is fixed here rather than taken from oCfgMod.
            Denomination = "MCP";
            Module = SimModPF.CPT_FLT_PNL_COMMANDS;
            Type = SimModType.MCP;
            // AddIDC_Mod compares GartevoApplication against XPlane11, so it must match the
            // constructor that was used.
            GartevoApplication = GartevoApp.XPlane11;
        }

        //Constructor for XPLANE_V10 (no XPlaneConnector object)
        public MCP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod,
                   string sRef, ModLoc iLoc = ModLoc.FwrdOfTheWing)
                : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            Denomination = "MCP";
            Module = SimModPF.CPT_FLT_PNL_COMMANDS;
            Type = SimModType.MCP;
            GartevoApplication = GartevoApp.XPlane10;
        }


        //Functions
        public override void AddIDC_Mods()
        {
            try
            {
                string default_ref;
                IdcModCfg idc_mod_cfg;

                // Base children are added before the MCP board and EFIS panels.
                base.AddIDC_Mods();

                //Add T board
                default_ref = "S7NG-MCP-F-XL-A45-2023";
                // The MCP board does not come from the config list. A config is built here at
                // FwrdOfTheWing from the module's own Version, Line and Model, so the board is
                // added even when the list holds no MCP entry. An MCP entry in the list is skipped
                // by the switch below.
                idc_mod_cfg = new IdcModCfg(ModLoc.FwrdOfTheWing, SimModType.MCP, Version, true, Line.ToString(), Model.ToString(), "");
                AddIDC_Mod(idc_mod_cfg, default_ref);

                //Add EFIS and/or MCP
                foreach (var idc_mod_cfg_it in CfgMod.IdcModsList)
                {
                    // Only the EFIS_Left and EFIS_Right entries are used here. Every other configured
                    // type is ignored by this panel.
                    switch (idc_mod_cfg_it.Type)
                    {
                        case SimModType.EFIS_Left:
                        case SimModType.EFIS_Right:
                            // Both EFIS sides share one default reference and are kept apart in
                            // AddIDC_Mod by their own type and location.
                            default_ref = "S7NG-MCP-M-AL-A40-2021";
                            //Add Panel
                            AddIDC_Mod(idc_mod_cfg_it, default_ref);
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        protected override SimMod_IDC AddIDC_Mod(IdcModCfg _IdcModCfg, string _Ref)
        {
            // An existing child with the same type and location is reused. Calling AddIDC_Mods
            // again therefore does not build a second MCP board or EFIS panel.
            SimMod_IDC IDC_mod = FindMod_IDC(_IdcModCfg.Type, _IdcModCfg.Location);

            try
            {

                if (IDC_mod == null)
                {
                    switch (_IdcModCfg.Type)
                    {
                        case SimModType.MCP:
                            if (GartevoApplication == GartevoApp.XPlane11)
                            {
                                IDC_mod = new MCP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                            }
                            else
                            {
                                IDC_mod = new MCP_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                            }
                            break;

                        case SimModType.EFIS_Left:
                        case SimModType.EFIS_Right:
                            // EFIS_Left and EFIS_Right both build an EFIS_IDC; the side comes only
                            // from the config passed in.
                            if (GartevoApplication == GartevoApp.XPlane11)
                            {
                                IDC_mod = new EFIS_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this, moXPConnector);
                            }
                            else
                            {
                                IDC_mod = new EFIS_IDC(moCylaRix, SimModel, _IdcModCfg, _Ref, this);
                            }
                            break;

                        default:
                            IDC_mod = null;
                            break;
                    }

                    if (IDC_mod != null)
                    {
                        // AddMod's return value replaces the local reference and is what the
                        // method returns.
                        IDC_mod = AddMod(IDC_mod);
                    }
                }

                // Called whether the child was found, newly built, or of an unknown type.
                base.AddIDC_Mod(_IdcModCfg, _Ref);

            }
            catch (Exception e)
            {
                throw;
            }
            return IDC_mod;
        }

        public override bool CreateMotherWiringSchedule()
        {
            bool OK_flag = true;
            string version_label4;

            try
            {
                // The base result is kept unless the version falls to the default branch, which
                // sets false.
                OK_flag = base.CreateMotherWiringSchedule();

                // Only two characters are compared; for example, Version V4.5 gives V4 here and
                // takes the shared branch. A Version shorter than two characters makes Substring
                // throw.
                version_label4 = Version.Substring(0, 2);
                switch (version_label4)
                {
                    case "V1":
                    case "V2":
                    case "V3":
                    case "V4":
                    case "V4.5":
                    case "V4.6":
                        // Every accepted version builds the schedule with the V4 label.
                        moWireSchedule = new MCP_WirSch737(moCylaRix, this, "V4", SimModel);
                        moWireSchedule.CreateMotherWirSch_Backpanel();
                        break;

                    default:
                        OK_flag = false;
                        break;
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return OK_flag;
        }

        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            bool OK_flag = true;
            SimCardMother simcard_moth;

            try
            {
                simcard_moth = FindSimCardMotherBoard(sMotherDen);

                // Version is matched whole here, so for example V4.5 is accepted by its own label.
                // The shared branch needs moWireSchedule from CreateMotherWiringSchedule.
                switch (Version)
                {
                    case "V1":
                    case "V2":
                    case "V3":
                    case "V4":
                    case "V4.5":
                    case "V4.6":
                        moWireSchedule.CreateDaughterWirSch_Backpanel(simcard_moth, iBoardID);
                        break;

                    default:
                        OK_flag = false;
                        break;
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return OK_flag;
        }

        public override void SetModPowerXP(float value)
        {
            // Adds nothing to the base behaviour.
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            SimCardMother simcard_mother;

            base.UnSubscribeXP();

            //Turn-Off all digital outputs
            simcard_mother = FindSimCardMotherBoard(0);
            // Only if board 0 exists: all digital outputs on its active boards are set false, and
            // all displays are set to 0 with false.
            if (simcard_mother != null)
            {
                SimCardsMger.SendAllDigOuts_ActiveBoards(false, simcard_mother.Den);
                SimCardsMger.SendAllDisp_ActiveBoards(0, false, simcard_mother.Den);
            }
        }
    }
}
