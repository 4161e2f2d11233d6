/*
 * Builds and wires the pedestal module. The constructors fix the target simulator, and AddIDC_Mods
 * creates one IDC submodule per configured entry for the supported hardware versions, passing the
 * X-Plane connector only when GartevoApplication is XPLANE. While doing so it records the fitted
 * comm and radio hardware in CapCommType, FoCommType and AdfModel, which both wiring schedules
 * read. AddIDC_Mods must therefore run before CreateMotherWiringSchedule, and that must run before
 * CreateDaughterWiringSchedule. The module also routes the rudder trim pot to its submodule and
 * clears board outputs when X-Plane unsubscribes.
 */
using System;
using SimCards;
using SimDefinitions;
using GartevoTCP;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class Pedestal : SimMod_SCEth
    {
        /// <summary>
        /// Read by both wiring schedules when they build the backpanel wiring.
        /// </summary>
        public CommType CapCommType { get; set; }
        public CommType FoCommType { get; set; }
        public int NavDigits { get; set; }

        /// <summary>
        /// Model of the last VHFL or VHFR entry seen in AddIDC_ModsV2; it keeps its default value
        /// when no such entry is configured.
        /// </summary>
        private ModModel AdfModel { get; set; }

        /// <summary>
        /// Constructor that keeps the X-Plane connector and targets XPLANE. AddIDC_Mod uses
        /// GartevoApplication to choose which submodule constructor to call.
        /// </summary>
        public Pedestal(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.UNK)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            // Both comm types start as JACK. AddIDC_ModsV2 changes them only when it finds
            // CAPCOMM, FOCOMM, CAPVHF or FOVHF entries.
            Denomination = "Pedestal";
            Module = SimModPF.PEDESTAL;
            Type = SimModType.PED;
            CapCommType = CommType.JACK;
            FoCommType = CommType.JACK;
            GartevoApplication = GartevoApp.XPLANE;
        }

        public Pedestal(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, ModLoc iLoc = ModLoc.UNK)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            Denomination = "Pedestal";
            Module = SimModPF.PEDESTAL;
            Type = SimModType.PED;
            CapCommType = CommType.JACK;
            FoCommType = CommType.JACK;
            // FS2020_SIM makes AddIDC_Mod build every submodule with the constructor overload that
            // takes no X-Plane connector.
            GartevoApplication = GartevoApp.FS2020_SIM;
        }

        public override void AddIDC_Mods()
        {
            try
            {
                // The base entries are added first. Pedestal submodules are built only for the
                // versions listed below, and any other Version adds none.
                base.AddIDC_Mods();

                switch (Version)
                {
                    case "V2":
                    case "V2.1":
                    case "V3":
                    case "V3.1":
                        AddIDC_ModsV2();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void AddIDC_ModsV2()
        {
            try
            {
                // Entries are handled in configuration order. If both CAPCOMM and CAPVHF appear,
                // the later one decides whether CapCommType is ARINC or VHF; the same holds for
                // FoCommType.
                foreach (IdcModCfg oIdcMod in CfgMod.IdcModsList)
                {
                    switch (oIdcMod.Type)
                    {
                        case SimModType.VOR:
                        case SimModType.ILS:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                        case SimModType.CAPCOMM:
                            CapCommType = CommType.ARINC;
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                        case SimModType.FOCOMM:
                            FoCommType = CommType.ARINC;
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                        case SimModType.CAPVHF:
                            CapCommType = CommType.VHF;
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                        case SimModType.FOVHF:
                            FoCommType = CommType.VHF;
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                        case SimModType.VHFL:
                        case SimModType.VHFR:
                            // Kept for the backpanel wiring; with two such entries, the later
                            // model wins.
                            AdfModel = oIdcMod.Model;
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.ATC:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.CARGO_FIRE:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.RUDDER_TRIM:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.SELCAL:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.WXR:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.BRIGHT_PANEL:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.CAPACP:
                        case SimModType.FOACP:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.CAB_DOOR:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.FSP:
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                            break;
                        case SimModType.Comps:
                            // Comps entries are added with an empty reference string.
                            AddIDC_Mod(oIdcMod, "");
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reuses a submodule already registered for the same type and location rather than
        /// building a second one. Otherwise it creates the class matching the type and registers it
        /// through AddMod. The base method runs in both cases, and the result is null for a type
        /// with no case here.
        /// </summary>
        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
        {
            SimMod_IDC newMod = FindMod_IDC(oIdcMod.Type, oIdcMod.Location);
            try
            {
                if (newMod == null)
                {
                    switch (oIdcMod.Type)
                    {
                        case SimModType.CAPACP:
                        case SimModType.FOACP:
                            // Outside X-Plane mode the connector is left out; every type below
                            // makes the same choice.
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new ACP_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new ACP_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.VHFL:
                        case SimModType.VHFR:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new ADF_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new ADF_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.ATC:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new ATC_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new ATC_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.BRIGHT_PANEL:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new BrightPanIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new BrightPanIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.CARGO_FIRE:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new CargoFireIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new CargoFireIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.CAB_DOOR:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new CabDoorIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new CabDoorIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.FSP:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new FSP_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new FSP_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.VOR:
                        case SimModType.ILS:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new NAV_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new NAV_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.CAPVHF:
                        case SimModType.FOVHF:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new RT_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new RT_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.RUDDER_TRIM:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new RudderTrimIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new RudderTrimIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            // The pedestal's log handler is attached only while AddPos loads the
                            // configured servo positions, so messages raised in that step reach
                            // this module's log. It is detached right after.
                            newMod.LogMessage += new EventHandler<SimDefinitions.Events.FsLogEventArgs>(OnLogMessage);
                            newMod.AddPos(oIdcMod.AllServoPos);
                            newMod.LogMessage -= new EventHandler<SimDefinitions.Events.FsLogEventArgs>(OnLogMessage);
                            break;
                        case SimModType.SELCAL:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new SelcalIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new SelcalIDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.CAPCOMM:
                        case SimModType.FOCOMM:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new VHF_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new VHF_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.WXR:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new WXR_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new WXR_IDC(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        case SimModType.Comps:
                            if (GartevoApplication != GartevoApp.XPLANE)
                                newMod = new PED_Comps(this.moCylaRix, SimModel, oIdcMod, sRef, this);
                            else
                                newMod = new PED_Comps(this.moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            break;
                        default:
                            newMod = null;
                            break;
                    }

                    // The instance returned by AddMod replaces newMod and is what the caller
                    // receives.
                    if (newMod != null)
                        newMod = AddMod(newMod);
                }
                base.AddIDC_Mod(oIdcMod, sRef);
            }
            catch (Exception)
            {
                throw;
            }
            return newMod;
        }

        /// <summary>
        /// Reads the rudder trim pot on the mother board and passes the raw value to the rudder
        /// trim submodule. Nothing happens if either one is missing or the submodule fails
        /// HasAnalogRudderTrim.
        /// </summary>
        public override void ManageSimCardAnalogInputXP()
        {
            RudderTrimIDC module = FindMod_IDC(SimModType.RUDDER_TRIM, ModLoc.UNK) as RudderTrimIDC;
            SimCardMother sc = FindSimCardMotherBoard();

            if (HasAnalogRudderTrim(module) && sc != null)
            {
                module.ManageSimCardAnalogInputXP(Pot.RUDDER_TRIM, sc.GetPotVal((byte)Pot.RUDDER_TRIM));
            }
        }

        /// <summary>
        /// Same pot path as the X-Plane variant, routed to the submodule's FS2020 handler.
        /// </summary>
        public override void ManageSimCardAnalogInputFS2020()
        {
            RudderTrimIDC module = FindMod_IDC(SimModType.RUDDER_TRIM, ModLoc.UNK) as RudderTrimIDC;
            SimCardMother sc = FindSimCardMotherBoard();

            if (HasAnalogRudderTrim(module) && sc != null)
            {
                module.ManageSimCardAnalogInputFS2020(Pot.RUDDER_TRIM, sc.GetPotVal((byte)Pot.RUDDER_TRIM));
            }
        }

        private static bool HasAnalogRudderTrim(RudderTrimIDC module)
        {
            // Version is matched as a substring, ignoring case: "V3" and "v3.1" qualify, while
            // "V2.1" and an empty version do not.
            return module != null && module.Enabled && !String.IsNullOrEmpty(module.Version) &&
                   module.Version.IndexOf("V3", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Returns the base result unless Version is not recognised, in which case it returns
        /// false. CapCommType, FoCommType and AdfModel must already reflect the configuration, so
        /// AddIDC_Mods has to run first.
        /// </summary>
        public override bool CreateMotherWiringSchedule()
        {
            bool bSchCreated = true;
            try
            {
                bSchCreated = base.CreateMotherWiringSchedule();

                // Only the first two characters are compared, so Version must be at least two
                // characters long; "V3.1" becomes "V3" and builds the V3 schedule.
                switch (this.Version.Substring(0, 2))
                {
                    case "V2":
                    case "V2.1":
                        ReplaceWireSchedule(new PedestalWirSch737NG(moCylaRix, this, "V2", SimModel));
                        // The backpanel wiring is built on moWireSchedule after
                        // ReplaceWireSchedule, so the replacement has to come first.
                        moWireSchedule.CreateMotherWirSch_Backpanel(CapCommType, FoCommType, AdfModel);
                        break;
                    case "V3":
                    case "V3.1":
                        ReplaceWireSchedule(new PedestalWirSch737NG(moCylaRix, this, "V3", SimModel));
                        moWireSchedule.CreateMotherWirSch_Backpanel(CapCommType, FoCommType, AdfModel);
                        break;
                    default:
                        bSchCreated = false;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return bSchCreated;
        }

        /// <summary>
        /// Version is matched in full here. The method reuses the moWireSchedule prepared by
        /// CreateMotherWiringSchedule and the mother board found by sMotherDen.
        /// </summary>
        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            bool bSchCreated = true;
            try
            {
                SimCardMother oMother = FindSimCardMotherBoard(sMotherDen);

                switch (Version)
                {
                    case "V2":
                    case "V2.1":
                    case "V3":
                    case "V3.1":
                        moWireSchedule.CreateDaughterWirSch_Backpanel(oMother, iBoardID, CapCommType, FoCommType, AdfModel);
                        break;
                    default:
                        bSchCreated = false;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return bSchCreated;
        }

        /// <summary>
        /// After the base unsubscribe, sends false to every digital output and 0/false to every
        /// display on the active boards of this module's mother card. With no mother board it only
        /// unsubscribes.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

            SimCardMother oSimCard = FindSimCardMotherBoard() as SimCardMother;

            if (oSimCard == null)
                return;

            SimCardsMger.SendAllDigOuts_ActiveBoards(false, oSimCard.Den);
            SimCardsMger.SendAllDisp_ActiveBoards(0, false, oSimCard.Den);
        }
    }
}
