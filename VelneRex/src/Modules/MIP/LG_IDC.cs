using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.IFly;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.MIP
{
 /// <summary>
 ///  Class travail Commandes Sim IDC
 /// </summary>
 public class LG_IDC : SimMod_IDC
 {
  /// <summary>
  /// The numeric values are the lever positions themselves. The PMDG lever value is cast straight
  /// to Pos, and the PMDG event sends 0 for up and 2 for down, so UP, OFF and DN must stay 0, 1 and
  /// 2.
  /// </summary>
  private enum Pos : byte
  {
   UP = 0,
   OFF = 1,
   DN = 2
  }

  private Pos miCuPos;
  private Pos miCuSwPos;

  public override bool SupportsIFly => Type == SimModType.LG_IDC && Location == ModLoc.MIP;
  /// <summary>
  /// The middle position of the gear key is dropped, matching the null returned for it in
  /// MapIFlyInput.
  /// </summary>
  public override bool ForgetIFlySelector(BoardPin pin, int position) =>
   pin.ConnectedCompID == CompDen.LG_P7_S3_KEY && position == 1;

  protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
   MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State,
    pin.Tag, direction, position);

  public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
   bool state, string tag, int direction = 0, int position = -1)
  {
   if (location != ModLoc.MIP) return null;
   if (type != CompType.SWITCH || (pin != CompPinDen.SW_3POS_ON1 && pin != CompPinDen.SW_3POS_ON2) ||
    position < 0 || position > 2 || id != CompDen.LG_P7_S3_KEY) return null;
   // The middle position sends nothing. Position 2 sets the lever to 0 and position 0 sets it to
   // 1.
   return position == 1 ? null : IFlyMapping.Command("GEAR_LEVER_SET", position == 2 ? 0 : 1);
  }

  public override void ReceiveIFlyData(IFlyData? data)
  {
   ApplyIFlyData(Location, data, SetExternalLight);
  }

  public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
  {
   // Only these three locations drive the lamps. Any other location leaves them untouched.
   if (location != ModLoc.MIP && location != ModLoc.OH && location != ModLoc.P_8) return;
   // With no snapshot, every lamp is switched off. The one helper below serves both the red and
   // the green lamps.
   var connected = snapshot.HasValue;
   var data = snapshot.GetValueOrDefault();
   Action<CompDen, byte> red = (id, value) => light(id, connected && IFlyMapping.Lamp(value));
   // Nose lamps are top-left, left gear top-right and right gear bottom-left, the same as in the
   // X-Plane and PMDG handlers.
   red(CompDen.LG_P7_TL_RED, data.NOSE_GEAR_RedLight_Status);
   red(CompDen.LG_P7_TL_GRN, data.NOSE_GEAR_GreenLight_Status);
   red(CompDen.LG_P7_TR_RED, data.LEFT_GEAR_RedLight_Status);
   red(CompDen.LG_P7_TR_GRN, data.LEFT_GEAR_GreenLight_Status);
   red(CompDen.LG_P7_BL_RED, data.RIGHT_GEAR_RedLight_Status);
   red(CompDen.LG_P7_BL_GRN, data.RIGHT_GEAR_GreenLight_Status);
  }

  /// <summary>
  ///  Constructeur
  /// </summary>
  /// <param name="oCylaRix"></param>
  /// <param name="iSimMod"></param>
  /// <param name="oIdcMod"></param>
  /// <param name="sRef"></param>
  /// <param name="oFatherEthMod"></param>
  /// <param name="oXPConnector"></param>
  public LG_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
   SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
   : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
  {
   Denomination = "LG";
   // SupportsIFly checks this Type, so it must stay LG_IDC.
   Type = SimModType.LG_IDC;
  }

  /// <summary>
  ///  Ajout des composants
  /// </summary>
  public override void AddComps()
  {
   AddComp(CompDen.LG_P7_S3_KEY, CompType.SWITCH, SwitchType.THREE_POS_ON_ON_ON);
   AddComp(CompDen.LG_P7_BL_RED, CompType.LED, LedType.RED);
   AddComp(CompDen.LG_P7_BL_GRN, CompType.LED, LedType.GREEN);
   AddComp(CompDen.LG_P7_TR_RED, CompType.LED, LedType.RED);
   AddComp(CompDen.LG_P7_TR_GRN, CompType.LED, LedType.GREEN);
   AddComp(CompDen.LG_P7_TL_RED, CompType.LED, LedType.RED);
   AddComp(CompDen.LG_P7_TL_GRN, CompType.LED, LedType.GREEN);
  }

  /// <summary>
  ///  Subscribe to XPlane DataRefs
  /// </summary>
  public override void SubscribeXP()
  {
   SubscribeXP(ZiboDataRefs.B738_annunciator_left_gear_safe, 25);
   SubscribeXP(ZiboDataRefs.B738_annunciator_right_gear_safe, 25);
   SubscribeXP(ZiboDataRefs.B738_annunciator_nose_gear_safe, 25);
   SubscribeXP(ZiboDataRefs.B738_annunciator_left_gear_transit, 25);
   SubscribeXP(ZiboDataRefs.B738_annunciator_right_gear_transit, 25);
   SubscribeXP(ZiboDataRefs.B738_annunciator_nose_gear_transit, 25);
   SubscribeXP(ZiboDataRefs.B738_controls_gear_handle_down, 25);
   base.SubscribeXP();
  }

  /// <summary>
  ///  Reception message XPlane
  /// </summary>
  /// <param name="dataref">DataRef</param>
  /// <param name="value">Valeur</param>
  protected override void ReceiveDataFromXplaneServer(string dataref, float value)
  {
   try
   {
    if (!Enabled) return;
    switch (dataref)
    {
     case ZiboDataRefs.B738_controls_gear_handle_down: // Position selecteur train
      // Only exactly 0 and exactly 1 are end positions. Any other value counts as the middle
      // position.
      if (value == 0)
       miCuPos = Pos.UP;
      else if (value == 1)
       miCuPos = Pos.DN;
      else
       miCuPos = Pos.OFF;
      break;
     case ZiboDataRefs.B738_annunciator_left_gear_safe: // voyant gauche vert
      // Lamp values above zero become 1 so the output only sees on or off. The base class also
      // receives this clamped value.
      if (value > 0) value = 1; // pour n'avoir que des 0 ou des 1
      SendDigOut(CompDen.LG_P7_TR_GRN, CompType.LED, value);
      break;
     case ZiboDataRefs.B738_annunciator_right_gear_safe: // voyant droite vert
      if (value > 0) value = 1; // pour n'avoir que des 0 ou des 1
      SendDigOut(CompDen.LG_P7_BL_GRN, CompType.LED, value);
      break;
     case ZiboDataRefs.B738_annunciator_nose_gear_safe: // voyant centre vert
      if (value > 0) value = 1; // pour n'avoir que des 0 ou des 1
      SendDigOut(CompDen.LG_P7_TL_GRN, CompType.LED, value);
      break;
     case ZiboDataRefs.B738_annunciator_left_gear_transit: // voyant gauche rouge
      if (value > 0) value = 1;  // pour n'avoir que des 0 ou des 1 
      SendDigOut(CompDen.LG_P7_TR_RED, CompType.LED, value);
      break;
     case ZiboDataRefs.B738_annunciator_right_gear_transit: // voyant droite rouge
      if (value > 0) value = 1;  // pour n'avoir que des 0 ou des 1
      SendDigOut(CompDen.LG_P7_BL_RED, CompType.LED, value);
      break;
     case ZiboDataRefs.B738_annunciator_nose_gear_transit: // voyant centre rouge
      if (value > 0) value = 1;  // pour n'avoir que des 0 ou des 1
      SendDigOut(CompDen.LG_P7_TL_RED, CompType.LED, value);
      break;
    }
    base.ReceiveDataFromXplaneServer(dataref, value);
   }
   catch (Exception ex)
   {
    // Exceptions are logged and not rethrown, so one bad message does not reach the caller.
    OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
   }
  }  // ReceiveDataFromXplaneServer()

  /// <summary>
  ///  Managing command to simulator
  /// </summary>
  /// <param name="oPin"></param>
  public override void ManageSimCardDigInputXP(BoardPin oPin)
  {
   try
   {
    // si on a une carte et que l'on est connecté
    if (moXPConnector != null && Enabled)
    {
     if (moXPConnector?.LocalEP() != null)
      if ((oPin.ConnectedCompID == CompDen.LG_P7_S3_KEY)) // 3 Pos switch
      {
       // State false means the contact is closed. Releasing either contact sets the position to
       // OFF.
       if (!oPin.State)
       {
        if (oPin.ConnectedPinDen == CompPinDen.SW_3POS_ON1)
         miCuSwPos = Pos.UP;
        else if (oPin.ConnectedPinDen == CompPinDen.SW_3POS_ON2) miCuSwPos = Pos.DN; // si poussoir appuyé (on met donc à l'état ON le on1 ou on2) 
       }
       else
        miCuSwPos = Pos.OFF; // si position non valide, on met à off
       // A command goes out only when the switch differs from the lever position last reported by
       // the simulator. Once the simulator catches up, repeated pin events send nothing.
       if (miCuSwPos != miCuPos)
       {
        // Each branch sends the command for the switch's new position. The case where both
        // positions match is already excluded above.
        switch (miCuPos)
        {
         case Pos.UP: // position haute
          switch (miCuSwPos)
          {
           case Pos.OFF: // si moyen
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_off);
            break;
           case Pos.DN: // si bas
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_down);
            break;
          }
          break;
         case Pos.OFF: // position moyenne
          switch (miCuSwPos)
          {
           case Pos.UP: // si position haute
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_up);
            break;
           case Pos.DN: // si position basse
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_down);
            break;
          }
          break;
         case Pos.DN: // position basse
          switch (miCuSwPos)
          {
           case Pos.UP: // si position haute
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_up);
            break;
           case Pos.OFF: // si position moyenne
            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_off);
            break;
          }
          break;
        }
       }
      }
    }
   }
   catch (Exception ex)
   {
    OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
   }
  } // ManageSimCardDigInputXP()

  // -------------------  PMDG PART ---------------

  /// <summary>
  /// reception message pmdg
  /// </summary>
  /// <param name="iField">variable PMDG</param>
  /// <param name="sVal">valeur en string</param>
  /// <param name="AllPmdgData">Liste PmdgData (si besoin)</param>
  public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
  {
   try
   {
    bool bVal; // valeur booleenne pour variables ToggleSwitch
    // Only the exact string "1" lights a lamp; anything else turns it off.
    bVal = (sVal == "1");
    // The base class sees every value before the switch below, including lever values that are
    // then rejected.
    base.ReceivePmdgDataFromFS2020Server(iField, sVal, AllPmdgData);
    switch (iField) // traitement variables PMDG
    {
     case PMDG_NG3_SimVar.var_P7_gear_lever: // selecteur train rentrer/sortir
      // Values other than 0, 1 or 2 are logged and leave the last lever position unchanged.
      if (!byte.TryParse(sVal, out byte iPos) || iPos > 2)
      {
       OnLogMessage(this, new FsLogEventArgs("Invalid PMDG landing gear position '" + sVal + "'.", false));
       return;
      }
      miCuPos = (Pos)iPos;
      break;
     case PMDG_NG3_SimVar.var_P7_BL_GREEN: // droite vert
      SendDigOut(CompDen.LG_P7_BL_GRN, CompType.LED, bVal);
      break;
     case PMDG_NG3_SimVar.var_P7_TR_GREEN: // gauche vert
      SendDigOut(CompDen.LG_P7_TR_GRN, CompType.LED, bVal);
      break;
     case PMDG_NG3_SimVar.var_P7_TL_GREEN: // centre vert
      SendDigOut(CompDen.LG_P7_TL_GRN, CompType.LED, bVal);
      break;
     case PMDG_NG3_SimVar.var_P7_BL_RED: // droite rouge
      SendDigOut(CompDen.LG_P7_BL_RED, CompType.LED, bVal);
      break;
     case PMDG_NG3_SimVar.var_P7_TR_RED: // gauche rouge
      SendDigOut(CompDen.LG_P7_TR_RED, CompType.LED, bVal);
      break;
     case PMDG_NG3_SimVar.var_P7_TL_RED: // centre rouge
      SendDigOut(CompDen.LG_P7_TL_RED, CompType.LED, bVal);
      break;
     default:
      OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
      break;
    }
   }
   catch (Exception ex)
   {
    OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
   }
  } // ReceivePmdgDataFromFS2020Server()

  /// <summary>
  ///  Manage Digital Input to Simulator events
  /// </summary>
  /// <param name="oPin">Pin</param>
  public override void ManageSimCardDigInputFS2020(BoardPin oPin)
  {
   if (oPin == null ||
    oPin.ConnectedCompID != CompDen.LG_P7_S3_KEY || // if not this component
    oPin.ConnectedCompType != CompType.SWITCH || // if not a switch
    (oPin.ConnectedPinDen != CompPinDen.SW_3POS_ON1 && oPin.ConnectedPinDen != CompPinDen.SW_3POS_ON2))
    return;

   BoardPin[] snapshot = GetMaintainedInputSnapshot();
   BoardPin up = Array.Find(snapshot, p => p.ConnectedCompID == CompDen.LG_P7_S3_KEY &&
    p.ConnectedPinDen == CompPinDen.SW_3POS_ON1);
   BoardPin down = Array.Find(snapshot, p => p.ConnectedCompID == CompDen.LG_P7_S3_KEY &&
    p.ConnectedPinDen == CompPinDen.SW_3POS_ON2);
   // The pin that raised this call replaces its snapshot entry, so the decision uses this event's
   // state even if the snapshot does not hold it yet.
   if (oPin.ConnectedPinDen == CompPinDen.SW_3POS_ON1)
    up = oPin;
   else
    down = oPin;
   // A pin reads as pressed when its State is false. A pin missing from the snapshot never counts
   // as pressed.
   bool upPressed = up != null && !up.State;
   bool downPressed = down != null && !down.State;
   // Both positions active at once is contradictory, so no event is sent.
   if (upPressed && downPressed)
    return;
   if (upPressed || downPressed)
   {
    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_GEAR_HANDLE_UP_DN, upPressed ? 0u : 2u));
    return;
   }
   // The middle position is sent only when both pins are known and both are released. If either
   // pin is missing from the snapshot, nothing is sent.
   if (up != null && down != null)
    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_GEAR_HANDLE_OFF, 536870912u));
  }  // ManageSimCardDigInputFS2020()

  /// <summary>
  ///  Set power to module InterfaceCard
  /// </summary>
  /// <param name="miField"></param>
  /// <param name="value"></param>
  /// <param name="oListVars2"></param>
  public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
  {
   ApplyPmdgModulePower(miField, value, oListVars2, false,
    PMDG_NG3_SimVar.iFly_SYSTEMS_ELEC_Standby_Power);
  } // SetModPowerSC()
 }
}
