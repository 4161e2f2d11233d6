/*
 * Builds the panel: it creates child IDC modules and servo gauges from the config and picks a
 * wiring schedule by Version. The two constructors set GartevoApplication, and that value decides
 * whether each child receives the XP connector. AddIDC_Mods leads to AddIDC_ModsV2, which calls
 * AddIDC_Mod for each config entry with a reference string; AddIDC_Mod finds or creates the
 * module, then calls the base. AddGauges adds the servo gauges. CreateMotherWiringSchedule sets
 * moWireSchedule, which CreateDaughterWiringSchedule then uses, so the mother schedule must be
 * created first.
 */
using System;
using SimDefinitions;
using XPGartevoConnector;
using SimCards;
using VelneRex.Gauges;
using SimDefinitions.Events;

namespace VelneRex.Modules.MIP
{
    public class MIP : SimMod_SCEth
    {
        /// <summary>
        /// This constructor takes a connector and sets the XPlane backend; child modules built
        /// later receive that connector.
        /// </summary>
        public MIP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = 0) : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            Denomination = "Main Instrument Panel";
            Module = SimModPF.MIP;
            Type = SimModType.MIP;
            GartevoApplication = GartevoApp.XPlane;
        }

        /// <summary>
        /// This constructor has no connector and sets the FS2020 backend, so child modules are
        /// built without one.
        /// </summary>
        public MIP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, ModLoc iLoc = 0) : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            Denomination = "Main Instrument Panel";
            Module = SimModPF.MIP;
            Type = SimModType.MIP;
            GartevoApplication = GartevoApp.FS2020;
        }

        public override void AddIDC_Mods()
        {
            // The base runs first; only the four listed versions then add children and gauges
            // here, and any other Version adds nothing more.
            base.AddIDC_Mods();
            switch (Version)
            {
                case "V2":
                case "V2.6":
                case "V3":
                case "V3.1":
                    AddIDC_ModsV2();
                    AddGauges();
                    break;
            }
        }

        private void AddIDC_ModsV2()
        {
            // Config entries whose type is not listed, including CBC, FOBC and BALC, are skipped
            // here even though AddIDC_Mod can build them.
            foreach (IdcModCfg oIdcMod in CfgMod.IdcModsList)
            {
                switch (oIdcMod.Type)
                {
                    case SimModType.DS_LEFT_IDC:
                    case SimModType.DS_RIGHT_IDC:
                        // The reference string goes to the child constructor unchanged; several
                        // types share the same string, and the last three groups pass an empty
                        // one.
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.EDC_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A20-0636");
                        break;
                    case SimModType.NWS_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A15-0609");
                        break;
                    case SimModType.SixPack_LEFT_IDC:
                    case SimModType.SixPack_RIGHT_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.GPWS_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.AFDS_PFD_IDC:
                    case SimModType.AFDS_ND_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.LG_IDC:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.MIP_Comps:
                        AddIDC_Mod(oIdcMod, "");
                        break;
                    case SimModType.ISFD_IDC:
                        AddIDC_Mod(oIdcMod, "");
                        break;
                    case SimModType.CHRONO_LEFT_IDC:
                    case SimModType.CHRONO_RIGHT_IDC:
                        AddIDC_Mod(oIdcMod, "");
                        break;
                    default:
                        break;
                }
            }

        }

        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
        {
            // An existing module with the same type and location is reused, so a repeated config
            // entry does not create a duplicate.
            SimMod_IDC oSimMod_IDC = FindMod_IDC(oIdcMod.Type, oIdcMod.Location);

            if (oSimMod_IDC == null)
            {
                switch (oIdcMod.Type)
                {
                    case SimModType.DS_LEFT_IDC:
                    case SimModType.DS_RIGHT_IDC:
                        // On the FS2020 backend the connector argument defaults to null, and the
                        // XP input handlers of DS_IDC and LG_IDC then send nothing.
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new DS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new DS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.EDC_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new EDC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new EDC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.NWS_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new NWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new NWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.SixPack_LEFT_IDC:
                    case SimModType.SixPack_RIGHT_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new SixPackIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new SixPackIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.AFDS_PFD_IDC:
                    case SimModType.AFDS_ND_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new AFDS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new AFDS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.LG_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new LG_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new LG_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break; ;
                    case SimModType.GPWS_IDC:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new GPWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new GPWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.MIP_Comps:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oSimMod_IDC = new MIP_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        else
                            oSimMod_IDC = new MIP_Comps(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    // From here on, modules are built without a connector, whatever the backend.
                    case SimModType.CBC_IDC:
                        oSimMod_IDC = new CBC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.FOBC_IDC:
                        oSimMod_IDC = new FOBC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.BALC_IDC:
                        oSimMod_IDC = new BALC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.ISFD_IDC:
                        oSimMod_IDC = new ISFD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    case SimModType.CHRONO_LEFT_IDC:
                    case SimModType.CHRONO_RIGHT_IDC:
                        oSimMod_IDC = new CHRONO_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                        break;
                    default:
                        // An unknown type gives null, so nothing is added and the method returns
                        // null.
                        oSimMod_IDC = null;
                        break;
                }

                if (oSimMod_IDC != null)
                {
                    // The value returned by AddMod replaces the local reference, so the caller
                    // receives the module that was registered.
                    oSimMod_IDC = AddMod(oSimMod_IDC);
                }
            }

            // The base handler always runs, whether the module was found, newly built or null.
            base.AddIDC_Mod(oIdcMod, sRef);
            return oSimMod_IDC;

        }

        private void AddGauges()
        {
            // Each gauge type has a fixed servo: the flaps indicator uses SERVO1 and the HBP
            // indicator uses SERVO2.
            Gauge_ByServo oGauge = null;

            foreach (GaugeCfg oGaugeCfg in CfgMod.GaugesList)
            {
                // Each config entry is handled separately; other gauge types add nothing.
                oGauge = null;
                switch (oGaugeCfg.Type)
                {
                    case SimModType.FLAPS_IND:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oGauge = new Flaps_IndicatorByServo(ServoNo.SERVO1, oGaugeCfg.AllGaugePos, this, moXPConnector);
                        else
                            oGauge = new Flaps_IndicatorByServo(ServoNo.SERVO1, oGaugeCfg.AllGaugePos, this);
                        break;
                    case SimModType.HBP_IND:
                        if (GartevoApplication == GartevoApp.XPlane)
                            oGauge = new HBP_IndicatorByServo(ServoNo.SERVO2, oGaugeCfg.AllGaugePos, this, moXPConnector);
                        else
                            oGauge = new HBP_IndicatorByServo(ServoNo.SERVO2, oGaugeCfg.AllGaugePos, this);
                        break;
                }
                // oGauge is reset for each entry, so an unknown type adds nothing.
                if (oGauge != null)
                {
                    AddGauge(oGauge);
                }
            }
        }

        public override bool CreateMotherWiringSchedule()
        {
            bool b = true;
            // b takes the base result and becomes false only for an unknown version; a false from
            // the base is kept otherwise.
            b = base.CreateMotherWiringSchedule();
            // Only the first two characters are compared, so "V3.1" selects case "V3". A Version
            // shorter than two characters makes Substring throw.
            switch (Version.Substring(0, 2))
            {
                case "V1":
                    moWireSchedule = new MIP_WirSch737(moCylaRix, this, "V1", SimModel);
                    moWireSchedule.CreateMotherWirSch_FreeWiring();
                    break;
                case "V2":
                case "V2.6":
                case "V3":
                case "V3.1":
                    // Every backpanel version builds its schedule with the "V3" label.
                    moWireSchedule = new MIP_WirSch737(moCylaRix, this, "V3", SimModel);
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;
                default:
                    b = false;
                    break;
            }
            return b;
        }

        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            // The mother board is looked up by name and passed on without a null check.
            SimCardMother oMotherCard = FindSimCardMotherBoard(sMotherDen);
            bool b = true;
            // The full Version string is compared here, unlike in CreateMotherWiringSchedule.
            switch (Version)
            {
                case "V1":
                    moWireSchedule.CreateDaughterWirSch_FreeWiring(oMotherCard, iBoardID);
                    break;
                case "V2":
                case "V2.6":
                case "V3":
                case "V3.1":
                    moWireSchedule.CreateDaughterWirSch_Backpanel(oMotherCard, iBoardID);
                    break;
                default:
                    b = false;
                    break;
            }

            return b;
        }

        /// <summary>
        /// The body is empty and the base is not called, so no analog input is processed on the XP
        /// path.
        /// </summary>
        public override void ManageSimCardAnalogInputXP()
        {

        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // After the base unsubscribes, false is sent to every digital output of the active
            // boards under this mother board's Den. If no mother board is found, nothing is sent.
            SimCardMother oMotherBoard = FindSimCardMotherBoard();

            if (oMotherBoard != null)
                SimCardsMger.SendAllDigOuts_ActiveBoards(false, oMotherBoard.Den);

        }
    }

}
