/*
 * Builds the pedestal's child IDC modules from the configured list and wires them to sim-card
 * boards. AddIDC_Mods walks the configuration for versions V2 to V3.1 and hands each recognised
 * entry to AddIDC_Mod. AddIDC_Mod picks a concrete module class per type and passes the X-Plane
 * connector only when the Crew application is active. While entries are added, the radio and ADF
 * entries record CapCommType, FoCommType and AdfModel. Those values are then passed to the
 * back-panel wiring schedule, so module creation must run before the mother and daughter schedules
 * are built.
 */
using System;

using SimCards;

using SimDefinitions;

using GartevoComponents;

using VelneRex.Aircraft;
using VelneRex.AnaInp;
using VelneRex.DigIn;
using VelneRex.DigOut;
using VelneRex.Features;
using VelneRex.IDC;
using VelneRex.Logging;
using VelneRex.ScheduleTools;

using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
  public class Pedestal : SimMod_SCEth
  {
    /// <summary>
    /// Captain radio panel kind: CommNone until a VHF Mini or Full entry is met in AddIDC_ModsV2,
    /// and the last such entry in the list wins.
    /// </summary>
    public CommType CapCommType { get; set; }
    /// <summary>
    /// First officer radio panel kind, set the same way as CapCommType but only by the FO radio
    /// entries.
    /// </summary>
    public CommType FoCommType { get; set; }
    public int NavDigits { get; set; }
    /// <summary>
    /// Model of the last ADF entry seen, captain or FO alike, which is handed unchanged to both
    /// wiring schedule builders.
    /// </summary>
    private ModModel AdfModel { get; set; }

    /// <summary>
    /// Constructor used with an X-Plane connection; it marks the module as GartevoCrew, which makes
    /// AddIDC_Mod build each child with the connector.
    /// </summary>
    public Pedestal(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector,
                  ModLoc iLoc = ModLoc.LocNone)
      : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
    {
      Denomination = "Pedestal";

      Module = SimModPF.Pedestal;
      Type = SimModType.TypePedestal;
      CapCommType = CommType.CommNone;
      FoCommType = CommType.CommNone;

      GartevoApplication = GartevoApp.GartevoCrew;
    }

    /// <summary>
    /// Constructor without a connector; it marks the module as GartevoCmd, so children are built
    /// through their connector-less constructors.
    /// </summary>
    public Pedestal(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef,
                    ModLoc iLoc = ModLoc.LocNone)
      : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
    {
      Denomination = "Pedestal";

      Module = SimModPF.Pedestal;
      Type = SimModType.TypePedestal;
      CapCommType = CommType.CommNone;
      FoCommType = CommType.CommNone;

      GartevoApplication = GartevoApp.GartevoCmd;
    }

    /// <summary>
    /// Adds the base class's modules first, then the pedestal ones; a Version outside the four
    /// listed values adds nothing beyond the base.
    /// </summary>
    public override void AddIDC_Mods()
    {
      try
      {
        base.AddIDC_Mods();

        switch (Version)
        {
          case "V2":
          case "V2.1":
          case "V3":
          case "V3.1":
          {
            AddIDC_ModsV2();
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
    /// Maps each configured IDC entry to a reference string and, for radios and ADF, records the
    /// panel data the wiring schedules need; entry types not listed here are skipped silently.
    /// </summary>
    private void AddIDC_ModsV2()
    {
      try
      {
        foreach (IdcModCfg oIdcMod in CfgMod.IdcModsList)
        {
          switch (oIdcMod.Type)
          {
            case SimModType.TypeNavPowerM:
            case SimModType.TypeNavPowerFO:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
              break;
            }

            case SimModType.TypeCommVHF_Mini:
            {
              // Recording the panel kind before AddIDC_Mod keeps it set even when a module of that
              // type and location already exists and no new one is built.
              CapCommType = CommType.CommMini;
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
              break;
            }

            case SimModType.TypeCommVHF_MiniFO:
            {
              FoCommType = CommType.CommMini;
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
              break;
            }

            case SimModType.TypeCommVHF_Full:
            {
              CapCommType = CommType.CommFull;
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
              break;
            }

            case SimModType.TypeCommVHF_FullFO:
            {
              FoCommType = CommType.CommFull;
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
              break;
            }

            case SimModType.TypeADF_Cpt:
            case SimModType.TypeADF_FO:
            {
              // Both captain and FO ADF entries overwrite the same field, so with two entries the
              // later one's model is used for wiring.
              AdfModel = oIdcMod.Model;
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeAtc:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeCargoCompartment:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeRudderTrim:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeSELCAL:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeWXR:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeBrightPan:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeAcp:
            case SimModType.TypeAcpFO:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeCabinDoorWarning:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypeFSP:
            {
              AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-Axx");
              break;
            }

            case SimModType.TypePedestalEtLights:
            {
              // Lighting components are added with an empty reference string.
              AddIDC_Mod(oIdcMod, "");
              break;
            }
          }
        }
      }

      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Returns the existing module for this type and location if one is found, otherwise creates,
    /// registers and returns a new one; null comes back for types with no case here.
    /// </summary>
    protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
    {
      // The lookup uses both type and location, so the same type at two locations gives two
      // separate modules, while a repeated entry reuses the first.
      SimMod_IDC SimModIdc = FindMod_IDC(oIdcMod.Type, oIdcMod.Location);

      try
      {
        if (SimModIdc == null)
        {
          switch (oIdcMod.Type)
          {
            case SimModType.TypeAcp:
            case SimModType.TypeAcpFO:
            {
              // Each case repeats this choice: GartevoCrew builds with moXPConnector, any other
              // application uses the shorter constructor.
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new ACP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new ACP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeADF_Cpt:
            case SimModType.TypeADF_FO:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new ADF_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new ADF_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeAtc:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new ATC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new ATC_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeBrightPan:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new BrightPanIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new BrightPanIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeCargoCompartment:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new CargoFireIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new CargoFireIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeCabinDoorWarning:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new CabDoorIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new CabDoorIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeFSP:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new FSP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new FSP_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeNavPowerM:
            case SimModType.TypeNavPowerFO:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new NAV_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new NAV_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeCommVHF_Full:
            case SimModType.TypeCommVHF_FullFO:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new RT_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new RT_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeRudderTrim:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new RudderTrimIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new RudderTrimIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              // The handler is attached only around AddPos, so log messages raised while the servo
              // positions load reach this module's OnLogMessage and no handler stays attached
              // afterwards.
              SimModIdc.LogMessage += OnLogMessage;
              (SimModIdc as RudderTrimIDC).AddPos(oIdcMod.AllServoPos);
              SimModIdc.LogMessage -= OnLogMessage;

              break;
            }

            case SimModType.TypeSELCAL:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new SelcalIDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new SelcalIDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeCommVHF_Mini:
            case SimModType.TypeCommVHF_MiniFO:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new VHF_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new VHF_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypeWXR:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new WXR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new WXR_IDC(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            case SimModType.TypePedestalEtLights:
            {
              if (GartevoApplication == GartevoApp.GartevoCrew)
              {
                SimModIdc = new PED_Comps(moCylaRix, SimModel, oIdcMod, sRef, this, moXPConnector);
              }

              else
              {
                SimModIdc = new PED_Comps(moCylaRix, SimModel, oIdcMod, sRef, this);
              }

              break;
            }

            default:
            {
              SimModIdc = null;
              break;
            }
          }

          if (SimModIdc != null)
          {
            // AddMod's return value replaces the local reference, and that returned object is what
            // this method hands back.
            SimModIdc = AddMod(SimModIdc);
          }
        }

        // The base call runs whether the module was new or already present.
        base.AddIDC_Mod(oIdcMod, sRef);
      }

      catch (Exception)
      {
        throw;
      }

      return SimModIdc;
    }

    /// <summary>
    /// Forwards the rudder trim actuator potentiometer reading from mother board 0 to the rudder
    /// trim module. Nothing happens if either the module or the board is missing.
    /// </summary>
    public override void ManageSimCardAnalogInputXP()
    {
      RudderTrimIDC SimModIdc = FindMod_IDC(SimModType.TypeRudderTrim) as RudderTrimIDC;
      SimCardMother SimCardMother = FindSimCardMotherBoard(0);

      if ((SimModIdc != null) && (SimCardMother != null))
      {
        // The enum value Pot.RudderTrim_Actuator, cast to byte, is the index passed to GetPotVal.
        SimModIdc.ManageSimCardAnalogInputXP(Pot.RudderTrim_Actuator, SimCardMother.GetPotVal((byte) Pot.RudderTrim_Actuator));
      }
    }

    /// <summary>
    /// Returns the base result unless the version prefix is unknown, in which case it returns false
    /// and leaves moWireSchedule unchanged.
    /// </summary>
    public override bool CreateMotherWiringSchedule()
    {
      bool bRes = true;

      try
      {
        bRes = base.CreateMotherWiringSchedule();

        // Only the first two characters are compared: "V2.1" becomes "V2" and "V3.1" becomes "V3",
        // so each pair builds the same schedule. A Version shorter than two characters makes
        // Substring throw.
        switch (Version.Substring(0, 2))
        {
          case "V2":
          case "V2.1":
          {
            // CapCommType, FoCommType and AdfModel must already be filled in by AddIDC_Mods, or
            // the back panel is wired for CommNone and an unset ADF model.
            moWireSchedule = new PedestalWirSch737NG(moCylaRix, this, "V2", SimModel);

            (moWireSchedule as PedestalWirSch737NG).CreateMotherWirSch_Backpanel(CapCommType, FoCommType, AdfModel);
            break;
          }

          case "V3":
          case "V3.1":
          {
            moWireSchedule = new PedestalWirSch737NG(moCylaRix, this, "V3", SimModel);

            (moWireSchedule as PedestalWirSch737NG).CreateMotherWirSch_Backpanel(CapCommType, FoCommType, AdfModel);
            break;
          }

          default:
          {
            bRes = false;
            break;
          }
        }
      }

      catch (Exception)
      {
        throw;
      }

      return bRes;
    }

    /// <summary>
    /// Builds the daughter back-panel wiring for one board under the named mother board, using the
    /// same radio and ADF data as the mother schedule.
    /// </summary>
    public override bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
    {
      bool bRes = true;

      try
      {
        // The mother board is looked up by its name here, unlike the index 0 lookups elsewhere,
        // and the result is passed on without a null check.
        SimCardMother SimCardMother = FindSimCardMotherBoard(sMotherDen);

        switch (Version)
        {
          case "V2":
          case "V2.1":
          case "V3":
          case "V3.1":
          {
            (moWireSchedule as PedestalWirSch737NG).CreateDaughterWirSch_Backpanel(SimCardMother, iBoardID, CapCommType, FoCommType, AdfModel);
            break;
          }

          default:
          {
            bRes = false;
            break;
          }
        }
      }

      catch (Exception)
      {
        throw;
      }

      return bRes;
    }

    /// <summary>
    /// After the base unsubscribes, every digital output is sent off and every display is sent 0
    /// with false on the active boards of mother board 0. If no such board exists, only the base
    /// step runs.
    /// </summary>
    public override void UnSubscribeXP()
    {
      base.UnSubscribeXP();

      SimCardMother SimCardMother = FindSimCardMotherBoard(0);

      if (SimCardMother != null)
      {
        SimCardsMger.SendAllDigOuts_ActiveBoards(false, SimCardMother.Den);
        SimCardsMger.SendAllDisp_ActiveBoards(0, false, SimCardMother.Den);
      }
    }
  }
}
