/*
 * Drives the passenger oxygen switch, which sits under guard cover 7, and its annunciator LED. On
 * the XP path, it tracks the cover and switch datarefs in dcCover, dcSW and mbCover, so the switch
 * is synced together with its cover whichever value arrives first. UnSubscribeXP resets that
 * state. On the FS2020 path, PASS_OXYGEN_SWITCH and PASS_OXYGEN_LIGHT are synced from incoming
 * data, and pin changes are sent as OH_PASS_OXYGEN_AUTO, followed by OH_PASS_OXYGEN_ON when the
 * pin state is false. The IFly path maps the switch to GENERAL_PASS_OXYGEN_SET and lights
 * PASS_OXYGEN_LIGHT from the passenger oxygen lamp status.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.IFly;
using SimDefinitions.Events;
using SimCards;
using VelneRex.Events;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Passenger oxygen panel
    /// </summary>
    public class OXY_IDC : SimMod_IDC

    {
        /// <summary>
        /// -1 until the first cover 7 dataref arrives. After that, any positive value is stored as
        /// 1, while 0 or a negative value is kept as is.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// True until the first cover dataref has been handled, which allows the one-time switch
        /// resync at that point.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last switch dataref value; -1 means none has arrived since construction or the last
        /// UnSubscribeXP.
        /// </summary>
        private float dcSW;

        public override bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// True only for a SWITCH2P pin with a negative position on VAL_L or VAL_R; every other
        /// case gives false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.SWITCH2P && position < 0)
            {
                if (pin.ConnectedPinDen == CompPinDen.VAL_L | pin.ConnectedPinDen == CompPinDen.VAL_R)
                {
                    return true;
                }
            }

            return false;
        }

        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Only LOC_MAIN maps, and only the VAL_C pin of a SWITCH2P with ID OXY_EADI. The pin state
        /// is inverted: true sends 0 and false sends 1. Everything else returns null.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.LOC_MAIN)
                return null;
            // PASS OXYGEN
            // OXY_EADI
            // OXY 2 O; OXY_ON; ST
            // OXY 1 C; OXY_NORM; NT
            if (id == CompDen.OXY_EADI && type == CompType.SWITCH2P && pin == CompPinDen.VAL_C)
            {
                return IFlyMapping.Command("GENERAL_PASS_OXYGEN_SET", state ? 0 : 1, true, 1.0);
            }

            // OXY_ADI
            // ADI OXY 1, OXY_EADI
            // ADI OXY 1, OXY_EADI->LED OXY

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, SetExternalLight);
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.LOC_MAIN)
                return;
            // OXY_EADI
            // L MASTER CAUTION CONT + LED OXY

            // OXY_ADI
            // L MASTER CAUTION AFT + LED OXY

            light(CompDen.PASS_OXYGEN_LIGHT, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.PASS_OXY_ON_Light_Status));
        }

        /// <summary>
        /// The -1 values and mbCover = true mark that no cover or switch value has been seen yet;
        /// the dataref handler depends on these start values.
        /// </summary>
        public OXY_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            //Common properties definition
            Denomination = @"Oxygen Panel";
            Type = SimModType.OXY;
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }

        public override void AddComps()
        {
            // The switch and the LED use separate CompDen values, so each handler below matches on
            // the ID alone.
            AddComp(CompDen.PASS_OXYGEN_SW, CompType.SWITCH2P, SwitchType.STATIONARY);
            AddComp(CompDen.PASS_OXYGEN_LIGHT, CompType.LED, LedType.ON_OFF);
        }


        public override void SubscribeXP()
        {
            // Registers the annunciator, the guard cover 7 and the switch position before the base
            // subscriptions.
            SubscribeXP(ZiboDataRefs.B738_annunciator_pax_oxy, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position7, 25);
            SubscribeXP(ZiboDataRefs.B738_one_way_switch_pax_oxy_pos, 25);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value) //Slots for receiving data from IXPlaneConnectorTCP: Booleans
        {
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value) //Slots for receiving data from IXPlaneConnectorTCP: Floats
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_button_switch_cover_position7:
                            // Clamps the cover value; for example, 0.4 is stored as 1 and 0 stays
                            // 0.
                            dcCover = value > 0 ? 1 : value;

                            // on first cover value, set switch position immediately
                            if (dcSW > -1 && mbCover)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.PASS_OXYGEN_SW, dcSW,
                            ZiboCommands.B738_one_way_switch_pax_oxy_on,
                            ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                            value,
                            ZiboCommands.B738_button_switch_cover07);
                            }
                            // Cleared on every cover value, so the resync above happens at most
                            // once per subscription.
                            mbCover = false;
                            break;

                        case ZiboDataRefs.B738_annunciator_pax_oxy:
                            // The raw annunciator value drives the oxygen LED.
                            SendDigOut(CompDen.PASS_OXYGEN_LIGHT, CompType.LED, value);
                            break;

                        //Interruptores de 2 posiciones
                        case ZiboDataRefs.B738_one_way_switch_pax_oxy_pos:
                            // The cover-aware sync runs only for the first switch value after a
                            // cover value has been seen, because dcSW is no longer -1 after that.
                            // For example, cover 0, switch 1, then switch 0 takes this branch only
                            // for the first switch value.
                            if (dcCover > -1 && dcSW == -1)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.PASS_OXYGEN_SW, value,
                                    ZiboCommands.B738_one_way_switch_pax_oxy_on,
                                    ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                    dcCover,
                                    ZiboCommands.B738_button_switch_cover07);
                            }
                            else
                            {
                                // Every later switch value, and a switch value that arrives before
                                // any cover value, is synced with the on/norm commands only,
                                // without the cover command.
                                SyncroHW_Switch2P_WithXplane(CompDen.PASS_OXYGEN_SW, value,
                                    ZiboCommands.B738_one_way_switch_pax_oxy_on,
                                    ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                    true, true);
                            }

                            // Stored after the sync, so the first-value checks see the previous
                            // value, which is -1 the first time.
                            dcSW = value;
                            break;

                    }
                    // Every dataref reaches the base handler after the oxygen-specific handling.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// This method is called when a user signals a Sim Card Input that affects this Sim Card
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {

            try
            {
                //It adds a guard to prevent null exceptions while executing this code
                if ((moXPConnector == null) || (!Enabled))
                    return;

                if (moXPConnector?.LocalEP() != null)
                {
                    //A condition for each Board Pin that affects output
                    //Control based on ConnectedComp IDs instead of rows
                    if (oPin.ConnectedCompID == CompDen.PASS_OXYGEN_SW)
                    {
                        // Passes the current dcCover and the cover 7 command. Before any cover
                        // dataref has arrived, dcCover is still -1.
                        SendXP_SW2P_Pos(oPin,
                            ZiboCommands.B738_one_way_switch_pax_oxy_on,
                            ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                            dcCover,
                            ZiboCommands.B738_button_switch_cover07);
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }


        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Reset after the base unsubscribe, so the next subscription goes through the
            // first-cover and first-switch handling again.
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Only "1" gives true; "0" and any other string leave val false. Here val is used
                // only for the LED case.
                bool val = false;
                if (sVal == "0") val = false;
                else if (sVal == "1") val = true;

                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.PASS_OXYGEN_SWITCH:

                        // Syncs the guarded hardware switch with the AUTO and ON events; sVal is
                        // not passed on.
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.PASS_OXYGEN_SW, PMDGEvents.OH_PASS_OXYGEN_AUTO, PMDGEvents.OH_PASS_OXYGEN_ON);

                        break;

                    case PMDG_NG3_SimVar.PASS_OXYGEN_LIGHT:
                        {
                            // For example, sVal "1" lights the LED, while "0" or any other text
                            // turns it off.
                            SendDigOut(CompDen.PASS_OXYGEN_LIGHT, CompType.LED, val);
                            break;
                        }
                    default:
                        // Any other variable is logged as not managed, after the base handler has
                        // already seen it.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                PMDGEvents iEvt = PMDGEvents.NoEvent;
                uint uiEvtVal = 0;

                // The base handler runs for every non-null pin before the oxygen handling.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.PASS_OXYGEN_SW:
                        // A false state sends AUTO with value 1 at once, then ON with value 1
                        // through the shared send below, so AUTO always goes out first. A true
                        // state sends only AUTO with value 0; iEvt stays NoEvent, so no ON event
                        // follows.
                        if (!oPin.State)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.OH_PASS_OXYGEN_AUTO, 1));
                            uiEvtVal = 1;
                            iEvt = PMDGEvents.OH_PASS_OXYGEN_ON;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.OH_PASS_OXYGEN_AUTO, 0));
                            uiEvtVal = 0;
                        }
                        break;
                }

                if (iEvt != PMDGEvents.NoEvent)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, uiEvtVal));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }


        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            switch (miField)
            {
                case PMDG_NG3_SimVar.OVERHEAD_DOME_LIGHTS_POWER:
                    Power = value;
                    break;
            }
        }
    }
}
