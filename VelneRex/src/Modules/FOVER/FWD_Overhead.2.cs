/*
 * Builds and manages the forward overhead module of the simulator cockpit. A constructor fixes
 * which simulator application is targeted: P3DV4 when an XPlaneConnector is given, MSFSV0 when it
 * is not. AddIDC_Mods turns the configured IDC and gauge lists into child modules and servo
 * gauges, passing the connector to each one only under P3DV4. CreateMotherWiringSchedule stores a
 * version-specific wiring schedule in moWireSchedule, and CreateDaughterWiringSchedule later calls
 * into that stored schedule, so the mother step has to run first. UnSubscribeXP drives the outputs
 * and displays of the module's first mother board to false and zero.
 */
using System;
using SimDefinitions;
using SimCards;
using XPGartevoConnector;

namespace VelneRex.Modules.FOVER
{
    /// <summary>
    /// Every override below checks GartevoApplication or Version, so both values must be set before
    /// the module-building and wiring methods are called.
    /// </summary>
    public class FWD_Overhead : SimMod_SCEth
    {
        /// <summary>
        /// Use this overload for P3DV4. The connector goes to the base constructor, and the factory
        /// branches below later pass this.moXPConnector to each child IDC and gauge they create.
        /// </summary>
        public FWD_Overhead(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.NONE)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            this.Denomination = "FWD Overhead";
            this.Module = SimModPF.FO;
            this.Type = SimModType.SimObj_EthC;
            this.GartevoApplication = GartevoApp.P3DV4;
        }

        /// <summary>
        /// Use this overload for MSFSV0, where there is no connector. Every later branch then takes
        /// its non-P3DV4 path: IDCs get a null connector, and several gauge types are not created
        /// at all.
        /// </summary>
        public FWD_Overhead(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, ModLoc iLoc = ModLoc.NONE)
            : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            this.Denomination = "FWD Overhead";
            this.Module = SimModPF.FO;
            this.Type = SimModType.SimObj_EthC;

            // Any value other than P3DV4 sends each factory branch in this class to its else path,
            // or to no action for gauges that have no else.
            this.GartevoApplication = GartevoApp.MSFSV0;
        }

        #region ModulesDefinitions
        public override void AddIDC_Mods()
        {
            // The base additions run first, so this class's IDCs and gauges are added after
            // whatever the base registers.
            base.AddIDC_Mods();

            // Version is compared as the whole string here. A value such as "V3.1" matches no case
            // and adds nothing beyond the base, even though the wiring code accepts it by its
            // first two characters.
            switch (this.Version)
            {
                case "V1":
                case "V2":
                case "V3":
                case "V4":
                    // IDCs are added before gauges. All four versions share the same IDC mapping
                    // and gauge set.
                    AddIDC_ModsV2();
                    AddGauges();
                    break;
            }
        }

        /// <summary>
        /// Maps each configured IDC entry to a reference string by its type and hands both to
        /// AddIDC_Mod. An entry whose type has no case here, TOP_PEDESTAL included, is skipped
        /// entirely, so AddIDC_Mod and its base call never run for it. Most types share one
        /// reference. FUEL, I2, CabinPress and FWDOVER each get their own.
        /// </summary>
        private void AddIDC_ModsV2()
        {
            foreach (IdcModCfg oIdcCfg in CfgMod.IdcModsList)
            {
                // Type is stored in the config in another form and cast to SimModType. A value
                // that matches no named member simply falls through the switch.
                switch ((SimModType)oIdcCfg.Type)
                {
                    // IDCs Connected
                    case SimModType.TOP_BANKPANEL:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.FUEL:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-YL-A20-0636"); // A20 wires BCKPNL=>25
                        break;
                    case SimModType.I2:			// ALL F/OVER<=>BCKPENL W O
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-YL-A15-0609"); // A15 wires BCKPNL=>45
                        break;
                    case SimModType.FCTL:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.I4:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.I5:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.ELEC:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.CabinPress:
                        AddIDC_Mod(oIdcCfg, "S7NG-PED-M-AL-Axx");
                        break;
                    case SimModType.D1:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.D2:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.DOOR:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.HYD:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.D5:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.ICE:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.D7:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.D8:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;
                    case SimModType.D9:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");
                        break;

                    case SimModType.D10:
                        AddIDC_Mod(oIdcCfg, "S7NG-FOH-M-AL-Axx");

                        break;
                    case SimModType.FWDOVER:
                        // FWDOVER receives an empty reference string, unlike every other connected
                        // type.
                        AddIDC_Mod(oIdcCfg, "");
                        break;

                }
            }
        }

        /// <summary>
        /// Returns an existing IDC with the same type and location when one is found. Otherwise it
        /// builds the type-specific IDC and registers it through AddMod. Each constructor gets the
        /// shared CylaRix, SimModel, the config, the reference and this module as owner. The
        /// connector is passed only under P3DV4 and is null otherwise. The result is null for
        /// TOP_PEDESTAL and for types with no case.
        /// </summary>
        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
        {

            SimMod_IDC oMod = null;
            // The lookup keys on both type and location. If the same pair is configured twice, the
            // second call reuses the first module instead of creating a duplicate, and still
            // reaches the base call below.
            oMod = this.FindMod_IDC(oIdcMod.Type, oIdcMod.Location);

            if (oMod == null)
            {
                switch ((SimModType)oIdcMod.Type)
                {
                    // IDCs Connected
                    case SimModType.CabinPress:
                        // Every case below repeats this pattern: same constructor arguments, with
                        // only the last one switching between moXPConnector under P3DV4 and null
                        // otherwise.
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.CP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.CP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.TOP_BANKPANEL:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.BP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.BP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;

                    case SimModType.FUEL:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.FUEL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.FUEL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }

                        break;
                    case SimModType.I2:			// ALL F/OVER<=>BCKPENL W O
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.I2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.I2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.FCTL:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.FCTL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.FCTL_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.I4:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.I4_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.I4_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.I5:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.I5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.I5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.ELEC:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.ELEC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.ELEC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.D1:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D1_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D1_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;

                    case SimModType.D2:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D2_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.DOOR:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.DOOR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.DOOR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.HYD:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.HYD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.HYD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.D5:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D5_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.ICE:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.ICE_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.ICE_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.D7:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D7_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D7_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.D8:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D8_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D8_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    case SimModType.D9:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D9_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D9_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;

                    case SimModType.D10:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.D10_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.D10_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    // FWDOVER builds FWDO_Comps rather than an *_IDC class, but it is created and
                    // registered in the same way as the others.
                    case SimModType.FWDOVER:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oMod = new Modules.FWD_Over.FWDO_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                        }
                        else
                        {
                            oMod = new Modules.FWD_Over.FWDO_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        }
                        break;
                    // TOP_PEDESTAL is recognised but deliberately creates nothing. oMod stays
                    // null, so nothing is added, yet the base call below still runs.
                    case SimModType.TOP_PEDESTAL:
                        break;

                    // Any unlisted type leaves oMod null, which skips AddMod and makes the method
                    // return null.
                    default:
                        oMod = null;
                        break;

                }

                if (oMod != null)
                {
                    // The value returned by AddMod replaces the local reference, so the caller
                    // receives whatever AddMod hands back rather than the freshly constructed
                    // object.
                    oMod = this.AddMod(oMod);
                }
            }

            // The base is called on every path: when an existing module was found, when one was
            // just created, and when nothing was created. This keeps base-level handling of the
            // config entry independent of the lookup result.
            base.AddIDC_Mod(oIdcMod, sRef);

            return oMod;
        }

        /// <summary>
        /// Creates one servo-driven gauge for each configured gauge entry of a known type. Each
        /// type is bound to a fixed servo number, for example GaugeEGT to S02, so two entries of
        /// the same type would produce two gauges on the same servo. Under MSFSV0 only
        /// GaugeFuelTmp, GaugeEGT and GaugeTemp produce a gauge; the other types have no else
        /// branch and are dropped.
        /// </summary>
        private void AddGauges()
        {
            Gauges.Gauge_ByServo oGauge = null;

            foreach (GaugeCfg oGaugeCfg in CfgMod.GaugesList)
            {
                // The reset is needed because oGauge is declared outside the loop. Without it, an
                // entry of an unhandled type, or a P3DV4-only type under MSFSV0, would re-add the
                // previous iteration's gauge.
                oGauge = null;

                switch ((SimModType)oGaugeCfg.Type)
                {
                    case SimModType.GaugeFuelTmp:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            // The P3DV4 overload takes the connector as a fourth argument. The
                            // MSFSV0 overload below omits it rather than passing null.
                            oGauge = new Gauges.FUEL_TEMP_IndicatorByServo(ServoNo.S01, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        else
                        {
                            oGauge = new Gauges.FUEL_TEMP_IndicatorByServo(ServoNo.S01, oGaugeCfg.AllGaugePos, this);
                        }
                        break;
                    case SimModType.GaugeEGT:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.EGT_IndicatorByServo(ServoNo.S02, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        else
                        {
                            oGauge = new Gauges.EGT_IndicatorByServo(ServoNo.S02, oGaugeCfg.AllGaugePos, this);
                        }
                        break;
                    // This type and the next four, plus GaugePackv, exist only under P3DV4. Under
                    // MSFSV0 oGauge stays null here and the entry is ignored.
                    case SimModType.GaugePackB:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.CABIN_CLIMB_IndicatorByServo(ServoNo.S03, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;
                    case SimModType.GaugeDPress:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.DIFF_PRESS_IndicatorByServo(ServoNo.S04, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;
                    case SimModType.GaugeCAltm:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.CABIN_ALT_IndicatorByServo(ServoNo.S05, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;
                    case SimModType.GaugeDuctPL:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.DUCT_PRESS_L_IndicatorByServo(ServoNo.S06, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;
                    case SimModType.GaugeDuctPR:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.DUCT_PRESS_R_IndicatorByServo(ServoNo.S07, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;
                    case SimModType.GaugeTemp:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.TEMP_IndicatorByServo(ServoNo.S08, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        else
                        {
                            oGauge = new Gauges.TEMP_IndicatorByServo(ServoNo.S08, oGaugeCfg.AllGaugePos, this);
                        }
                        break;
                    case SimModType.GaugePackv:
                        if (this.GartevoApplication == GartevoApp.P3DV4)
                        {
                            oGauge = new Gauges.VALVE_IndicatorByServo(ServoNo.S11, oGaugeCfg.AllGaugePos, this, this.moXPConnector);
                        }
                        break;

                }

                // Only non-null gauges are added, which filters out unknown types and the
                // application-specific skips above.
                if (oGauge != null)
                {
                    this.AddGauge(oGauge);
                }
            }
        }
        #endregion

        #region WiringScheduleDefinition

        /// <summary>
        /// Calls the base first and keeps its result as the return value for the four known version
        /// prefixes. The base result is replaced with false only when the prefix is unknown. Only
        /// the first two characters of Version are inspected, so "V3.1" is handled as V3. A Version
        /// shorter than two characters makes Substring throw instead of returning false.
        /// </summary>
        public override bool CreateMotherWiringSchedule()
        {
            bool bSuccess = true;

            bSuccess = base.CreateMotherWiringSchedule();

            switch (this.Version.Substring(0, 2))
            {
                case "V1":
                    // moWireSchedule is the shared field that CreateDaughterWiringSchedule calls
                    // into later. If this method never ran, or hit the default case, that field is
                    // not set here.
                    moWireSchedule = new Modules.FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V1", SimModel);
                    moWireSchedule.CreateMotherWirSch_FreeWiring();
                    break;
                // V2 and V3 both build the schedule with the "V3" label and the backpanel layout.
                // V4 uses the backpanel layout with its own label, and V1 alone uses free wiring.
                case "V2":
                case "V3":
                    moWireSchedule = new Modules.FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V3", SimModel);
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;
                case "V4":
                    moWireSchedule = new Modules.FWD_Over.FwdOver_WirSch737(moCylaRix, this, "V4", SimModel);
                    moWireSchedule.CreateMotherWirSch_Backpanel();
                    break;
                default:
                    bSuccess = false;
                    break;
            }

            return bSuccess;
        }

        /// <summary>
        /// Looks up the mother board by its denomination and delegates to the stored schedule's
        /// free-wiring variant for V1 or backpanel variant for V2–V4, matching the mother
        /// schedule's layout choice. Version is matched as the whole string here, not by prefix.
        /// The board lookup result is passed on without a null check. Success is decided only by
        /// whether Version matched, not by any outcome of the schedule call.
        /// </summary>
        public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            SimCardMother oMother = this.FindSimCardMotherBoard(sMotherDen);
            bool bSuccess = true;

            switch (this.Version)
            {
                case "V1":
                    moWireSchedule.CreateDaughterWirSch_FreeWiring(oMother, iBoardID);
                    break;
                case "V2":
                case "V3":
                case "V4":
                    moWireSchedule.CreateDaughterWirSch_Backpanel(oMother, iBoardID);
                    break;
                default:
                    bSuccess = false;
                    break;
            }

            return bSuccess;
        }
        #endregion

        #region Module External Events Processing

        public override void UnSubscribeXP()
        {
            // The base unsubscribe runs before this module's own outputs are cleared.
            base.UnSubscribeXP();

            // POWER OFF

            // Obtain the Mother Board of the Module
            SimCardMother oMother = this.FindSimCardMotherBoard(0);

            // Remove the Outputs from the PPanel
            if (oMother == null)
            {
                // With no mother board there is nothing to address, so the method returns after
                // the base unsubscribe without sending anything.
                return;
            }
            // All digital outputs on the active boards under this mother are sent false, and all
            // displays are then sent 0 with false, so the panel hardware is left dark once the
            // simulator link is dropped.
            SimCardsMger.SendAllDigOuts_ActiveBoards(false, oMother.Den);
            SimCardsMger.SendAllDisp_ActiveBoards(0, false, oMother.Den);
        }

        #endregion
    }
}
