/*
 * Builds and runs the main instrument panel module. It creates child modules and servo gauges from
 * configuration, sets up mother and daughter board wiring schedules by panel version, and forwards
 * raw pot readings from the first mother board to the children that use them. The constructor
 * chosen sets GartevoApplication, and most factory branches then pick the child constructor with
 * or without the X-Plane connector from that value. Version decides whether AddIDC_Mods builds any
 * child or gauge. CreateMotherWiringSchedule installs the schedule that
 * CreateDaughterWiringSchedule later works on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;
using SimCards;

using VelneRex;
using VelneRex.Gauges;

namespace VelneRex.Modules.MIP
{
    public class MIP : SimMod_SCEth
    {
        #region ----------- Constructeurs -----------
        /// <summary>
        /// Constructor with an X-Plane connector: marks the module SIMMODCONFIG, so the factories
        /// below hand that connector to children and gauges.
        /// </summary>
        public MIP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, String sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.None) :
            base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {
            Denomination = "Main Instrument Panel";

            Module = SimModPF.MIP;
            Type = SimModType.MIP;
            GartevoApplication = GartevoApp.SIMMODCONFIG;
        }

        /// <summary>
        /// Constructor without a connector: marks the module SERVICEMODAPP_FS2020, so the factories
        /// use the child and gauge constructors that take none.
        /// </summary>
        public MIP(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, String sRef, ModLoc iLoc = ModLoc.None) :
            base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            Denomination = "Main Instrument Panel";

            Module = SimModPF.MIP;
            Type = SimModType.MIP;
            GartevoApplication = GartevoApp.SERVICEMODAPP_FS2020;
        }
        #endregion

        #region ----------- Gestion des IDC -----------
        /// <summary>
        /// Base children come first. Only an exact Version of V2, V2.6, V3 or V3.1 then adds the
        /// configured children and gauges; any other string leaves just what base added.
        /// </summary>
        public override void AddIDC_Mods()
        {
            base.AddIDC_Mods();

            switch (Version)
            {
                case "V2":
                case "V2.6":
                case "V3":
                case "V3.1":
                    AddIDC_ModsV2();
                    // Gauges are added after the children, inside the same version check.
                    AddGauges();
                    break;
            }
        }

        /// <summary>
        /// Walks every configured child and hands each listed type to AddIDC_Mod with its reference
        /// string; types with no case here are skipped, and several types share one reference.
        /// </summary>
        private void AddIDC_ModsV2()
        {
            foreach (IdcModCfg oIdcMod in CfgMod.IdcModsList)
            {
                switch (oIdcMod.Type)
                {
                    case SimModType.DS:
                    case SimModType.DSAndSWS:
                        // DS and DSAndSWS both lead to a DS_IDC in AddIDC_Mod, which then sets its
                        // own Type from its location.
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;

                    case SimModType.EDC:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A20-0636");
                        break;

                    case SimModType.NwStSwitches:
                        AddIDC_Mod(oIdcMod, "S7NG-FOH-M-YL-A15-0609");
                        break;

                    case SimModType.MST:
                    case SimModType.MSG:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;

                    case SimModType.GPWS:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;

                    case SimModType.AFDS:
                    case SimModType.AFDSwithSPD:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;

                    case SimModType.LG_AND_GEARLEVER:
                        AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
                        break;

                    case SimModType.MIPCompsNG:
                    case SimModType.CWP:
                        AddIDC_Mod(oIdcMod, "");
                        break;

                    case SimModType.ISFD:
                        AddIDC_Mod(oIdcMod, "");
                        break;

                    case SimModType.CHRONO:
                    case SimModType.UndergndFireLight:
                        AddIDC_Mod(oIdcMod, "");
                        break;

                }
            }
        }

        /// <summary>
        /// Looks up an existing child by type and location first, so a type and location listed
        /// twice keeps the first instance. A new child is registered through AddMod, and AddMod's
        /// return value is what is kept. base.AddIDC_Mod runs in every case, even for an existing
        /// child or an unknown type; the result is null for unknown types.
        /// </summary>
        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, String sRef)
        {
            SimMod_IDC oMod = FindMod_IDC(oIdcMod.Type, oIdcMod.Location);

            if (oMod == null)
            {
                switch (oIdcMod.Type)
                {
                    case SimModType.DS:
                    case SimModType.DSAndSWS:
                            // GartevoApplication, fixed by the constructor used, decides whether
                            // the child receives moXPConnector.
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new DS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new DS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.EDC:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new EDC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new EDC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.NwStSwitches:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new NWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new NWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.MST:
                    case SimModType.MSG:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new SixPackIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new SixPackIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.AFDS:
                    case SimModType.AFDSwithSPD:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new AFDS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new AFDS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.LG_AND_GEARLEVER:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new LG_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new LG_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.GPWS:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new GPWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new GPWS_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.MIPCompsNG:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oMod = new MIP_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
                            else
                                oMod = new MIP_Comps(moCylaRix, SimModel, oIdcMod, sRef, this);
                            break;

                    case SimModType.CWP:
                            // This branch and the ones below pass a null connector whatever
                            // GartevoApplication is.
                            oMod = new CBC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                        break;

                    case SimModType.FLARE:
                            oMod = new FOBC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                            break;

                    case SimModType.MW:
                            oMod = new BALC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                            break;

                    case SimModType.ISFD:
                            oMod = new ISFD_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                            break;

                    case SimModType.CHRONO:
                    case SimModType.UndergndFireLight:
                            oMod = new CHRONO_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, null);
                            break;

                            default:
                                oMod = null;
                                break;
                        }

                        if (oMod != null)
                        {
                            oMod = AddMod(oMod);
                        }
                    }

                    base.AddIDC_Mod(oIdcMod, sRef);
                    return oMod;
                }

                /// <summary>
                /// Creates one servo gauge per supported config entry: flaps on servo T1, the HBP
                /// indicator on T2; other gauge types are ignored.
                /// </summary>
                private void AddGauges()
                {
                    Gauge_ByServo oGauge = null;

                    foreach (GaugeCfg oGaugeCfg in CfgMod.GaugesList)
                    {
                        // Reset on each pass so an unsupported entry does not re-add the gauge
                        // built on the previous pass.
                        oGauge = null;

                        switch (oGaugeCfg.Type)
                        {
                            case SimModType.Flaps_Indicator:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oGauge = new Flaps_IndicatorByServo(ServoNo.T1, oGaugeCfg.AllGaugePos, this, moXPConnector);
                            else
                                oGauge = new Flaps_IndicatorByServo(ServoNo.T1, oGaugeCfg.AllGaugePos, this);
                            break;

                            case SimModType.HBP_Indicator:
                            if (GartevoApplication == GartevoApp.SIMMODCONFIG)
                                oGauge = new HBP_IndicatorByServo(ServoNo.T2, oGaugeCfg.AllGaugePos, this, moXPConnector);
                            else
                                oGauge = new HBP_IndicatorByServo(ServoNo.T2, oGaugeCfg.AllGaugePos, this);
                            break;
                        }

                        if (oGauge != null)
                        {
                            AddGauge(oGauge);
                        }
                    }
                }
                #endregion

                #region ----------- Gestion des cablages -----------
                /// <summary>
                /// The base result is returned unless the version is unknown, which returns false.
                /// Only the first two characters of Version are matched, so V2.6 reaches the V2
                /// case and V3.1 the V3 case; Substring needs Version to have at least two
                /// characters.
                /// </summary>
                public override Boolean CreateMotherWiringSchedule() 
                {
                    Boolean bRes = true;

                    bRes = base.CreateMotherWiringSchedule();

                    switch (Version.Substring(0, 2))
                    {
                        case "V1":
                            // The mother schedule is built through moWireSchedule only after
                            // ReplaceWireSchedule, so these two calls keep this order; V1 gets
                            // free wiring, while V2 and V3 get the backpanel built from a schedule
                            // tagged V3.
                            ReplaceWireSchedule(new MIP_WirSch737(moCylaRix, this, "V1", SimModel));
                            moWireSchedule.CreateMotherWirSch_FreeWiring();
                            break;

                        case "V2":
                    case "V2.6":
                    case "V3":
                    case "V3.1":
                            ReplaceWireSchedule(new MIP_WirSch737(moCylaRix, this, "V3", SimModel));
                        moWireSchedule.CreateMotherWirSch_Backpanel();
                        break;
                    default:
                        bRes = false;
                        break;
                }

                return bRes;
            }

            /// <summary>
            /// Unlike the mother schedule, this matches the full Version string, and it works on
            /// the schedule CreateMotherWiringSchedule installed; the board found by name is passed
            /// on even when the lookup returns null.
            /// </summary>
            public override Boolean CreateDaughterWiringSchedule(String sMotherDen, SimCardBoardID iBoardID)
            {
                SimCards.SimCardMother oBoard = FindSimCardMotherBoard(sMotherDen);
                Boolean bRes = true;

                switch (Version)
                {
                    case "V1":
                    moWireSchedule.CreateDaughterWirSch_FreeWiring(oBoard, iBoardID);
                    break;
                case "V2":
                case "V2.6":
                case "V3":
                case "V3.1":
                        moWireSchedule.CreateDaughterWirSch_Backpanel(oBoard, iBoardID);
                    break;
                    default:
                        bRes = false;
                        break;
                }

                return bRes;
            }
            #endregion

            #region ----------- Control & Related FS Events Manager -----------
            /// <summary>
            /// Empty override: on the X-Plane path this module reads no analog inputs, and the base
            /// version does not run.
            /// </summary>
            public override void ManageSimCardAnalogInputXP()
            {
            }

            /// <summary>
            /// After base unsubscription, every digital output on the active boards of the first
            /// mother board is driven off; with no mother board found, outputs are left as they
            /// are.
            /// </summary>
            public override void UnSubscribeXP()
            {
            base.UnSubscribeXP();

            SimCards.SimCardMother oSimCardMotherBoard = FindSimCardMotherBoard(0);

            if (oSimCardMotherBoard != null)
                SimCardsMger.SendAllDigOuts_ActiveBoards(false, oSimCardMotherBoard.Den);
            }

            /// <summary>
            /// Lazy iterator: the checks run only when enumeration starts, and it yields nothing
            /// unless the first mother board exists and is an NG MIP and an enabled MIPCompsNG
            /// child is found. Each tuple pairs that child with an NG_ADC name numbered from index
            /// plus one (1, 2, 4, 5) and a brightness command.
            /// </summary>
            public IEnumerable<Tuple<SimMod_IDC, String, SimDefinitions.IFly.IFlyPanelCommand>> ReadIFlyAnalogInputs()
            {
                SimCards.SimCardMother oMother = FindSimCardMotherBoard(0);
                SimMod_IDC oOwner = FindMod_IDC(SimModType.MIPCompsNG, ModLoc.None);

                if (oMother == null || !oMother.IsNgMip || oOwner == null || !oOwner.Enabled)
                    yield break;

                // The entry without a command is skipped so the array indices stay aligned.
                String[] commands = {
                    "INSTRUMENT_CAPT_OUTBD_DU_BRIGHTNESS_SET",
                    "INSTRUMENT_CAPT_INBD_DU_BRIGHTNESS_SET",
                    null,
                    "INSTRUMENT_FO_OUTBD_DU_BRIGHTNESS_SET",
                    "INSTRUMENT_FO_INBD_DU_BRIGHTNESS_SET"
                };
                // Raw ADC pot per index.
                Pot[] pots = { Pot.Adc0, Pot.Adc2, Pot.Adc4, Pot.Adc6, Pot.Adc8 };

                for (int i = 0; i < commands.Length; i++)
                {
                    if (commands[i] == null)
                        continue;

                    // pots and commands are read with the same index, so both arrays keep the same
                    // length and order.
                    int iRaw = oMother.GetPotVal((Byte) pots[i]);
                    // Clamping comes first, then rounding to nearest: 0 gives 511/1023 = 0, 512
                    // gives 10751/1023 = 10, 1023 gives 20971/1023 = 20.
                    int iBrt = (Math.Max(0, Math.Min(1023, iRaw)) * 20 + 511) / 1023; // 0..1023 → 0..20

                    yield return Tuple.Create<SimMod_IDC, String, SimDefinitions.IFly.IFlyPanelCommand>(
                        oOwner,
                        "NG_ADC" + (i + 1),
                        VelneRex.IFly.IFlyMapping.Command(commands[i], iBrt, true));
                }
            }

            /// <summary>
            /// Forwards the five even pots, Adc0 to Adc8, of the first mother board to the CWP
            /// child in a fixed order; nothing is sent unless that child is a CBC_IDC, is enabled
            /// and a mother board is found.
            /// </summary>
            public override void ManageSimCardAnalogInputFS2020()
        {
            CBC_IDC oCBC_Mod = FindMod_IDC(SimModType.CWP, ModLoc.None) as CBC_IDC;
            SimCards.SimCardMother oSimCardMotherBoard = FindSimCardMotherBoard(0);

            // Controle preliminaire
            if ((oCBC_Mod == null) || (oSimCardMotherBoard == null) || (!oCBC_Mod.Enabled))
                return;

                oCBC_Mod.ManageSimCardAnalogInputFS2020(Pot.Adc0, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc0));
                oCBC_Mod.ManageSimCardAnalogInputFS2020(Pot.Adc2, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc2));
                oCBC_Mod.ManageSimCardAnalogInputFS2020(Pot.Adc4, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc4));
                oCBC_Mod.ManageSimCardAnalogInputFS2020(Pot.Adc6, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc6));
                oCBC_Mod.ManageSimCardAnalogInputFS2020(Pot.Adc8, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc8));
            }

            /// <summary>
            /// Same guard and pot order as ManageSimCardAnalogInputFS2020, but calls
            /// SynchronizeAnalogInputFS2020 on the child for each pot.
            /// </summary>
            public override void SynchronizeAnalogInputsFS2020()
            {
                CBC_IDC oCBC_Mod = FindMod_IDC(SimModType.CWP, ModLoc.None) as CBC_IDC;
                SimCards.SimCardMother oSimCardMotherBoard = FindSimCardMotherBoard(0);

                // Controle preliminaire
                if ((oCBC_Mod == null) || (oSimCardMotherBoard == null) || (!oCBC_Mod.Enabled))
                    return;

                    oCBC_Mod.SynchronizeAnalogInputFS2020(Pot.Adc0, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc0));
                    oCBC_Mod.SynchronizeAnalogInputFS2020(Pot.Adc2, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc2));
                    oCBC_Mod.SynchronizeAnalogInputFS2020(Pot.Adc4, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc4));
                    oCBC_Mod.SynchronizeAnalogInputFS2020(Pot.Adc6, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc6));
                    oCBC_Mod.SynchronizeAnalogInputFS2020(Pot.Adc8, oSimCardMotherBoard.GetPotVal((Byte) Pot.Adc8));
            }

            #endregion
        }
    }
