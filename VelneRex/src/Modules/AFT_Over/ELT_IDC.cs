/*
 * Drives one guarded two-position ELT switch and its annunciator LED, both registered under
 * CompDen.ELT and told apart by CompType. On the XP path, three datarefs (annunciator, cover
 * position 8, switch) come in. The cover value is kept in dcCover and the last switch value in
 * dcSW, so the switch is synced together with its cover whichever arrives first; mbCover marks the
 * first cover value. UnSubscribeXP puts all three fields back to their start values, so a later
 * subscription repeats that first-value handling. The IFly path maps the switch to GENERAL_ELT_SET
 * and lights the LED from the ELT lamp status.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.IFly;
using SimDefinitions.Events;
using SimCards;
using VelneRex.Events;
using VelneRex.Modules.CDU;
using VelneRex.IFly;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Emergency locator transmitter panel
    /// </summary>
    public class ELT_IDC : SimMod_IDC

    {
        /// <summary>
        /// -1 until the first cover dataref arrives. After that, any positive value is stored as 1,
        /// while 0 or a negative value is kept as is.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// True until the first cover dataref has been handled, which allows the one-time switch
        /// resync at that point.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last switch dataref value; -1 means no switch value has arrived since construction or
        /// the last UnSubscribeXP.
        /// </summary>
        private float dcSW;
        private CDU_Eth oTempCDU;

        public override bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// True only for a SWITCH2P pin with a negative position on VAL_L or VAL_R; every other pin
        /// or any position of 0 or more gives false.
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
        /// Only the VAL_C pin of the ELT switch maps to a command, and only on LOC_MAIN. The pin
        /// state is inverted: true sends 0 and false sends 1. Everything else returns null.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.LOC_MAIN)
                return null;
            if (id == CompDen.ELT && type == CompType.SWITCH2P && pin == CompPinDen.VAL_C)
            {
                return IFlyMapping.Command("GENERAL_ELT_SET", state ? 0 : 1, true, 1.0);
            }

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

            // A null snapshot turns the lamp off rather than leaving it unchanged.
            light(CompDen.ELT, snapshot.HasValue && IFlyMapping.Lamp(snapshot.Value.ELT_Light_Status));
        }
        #region Constructors and Destructors
        /// <summary>
        /// The -1 values and mbCover = true mark that no cover or switch value has been seen yet;
        /// the dataref handler depends on these start values.
        /// </summary>
        public ELT_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            //Common properties definition
            Denomination = @"ELT Panel";
            Type = SimModType.ELT;
            dcSW = -1;
            dcCover = -1;
            mbCover = true;
        }
        #endregion

        #region Overrides

        public override void AddComps()
        {
            AddComp(CompDen.ELT, CompType.SWITCH2P, SwitchType.STATIONARY);
            // Shares CompDen.ELT with the switch. SendDigOut picks the LED by passing
            // CompType.LED.
            AddComp(CompDen.ELT, CompType.LED, LedType.ON_OFF);
        }

        public override void SubscribeXP()
        {

            // Registers the annunciator, the guard cover 8 and the switch position, in that order,
            // before the base subscriptions.
            SubscribeXP(ZiboDataRefs.B738_annunciator_elt, 25);
            SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position8, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_elt, 25);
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
                        case ZiboDataRefs.B738_button_switch_cover_position8:
                            // Clamps the cover value; for example, 0.6 is stored as 1 and 0 stays
                            // 0.
                            dcCover = value > 0 ? 1 : value;

                            // on first cover value, set switch position immediately
                            if (dcSW > -1 && mbCover)
                            {
                                SyncroHW_Switch2P_WithXplane(CompDen.ELT, dcSW,
                            ZiboCommands.B738_toggle_switch_elt_on,
                            ZiboCommands.B738_toggle_switch_elt_arm,
                            value,
                            ZiboCommands.B738_button_switch_cover08);
                            }

                            // Cleared on every cover value, so the resync above happens at most
                            // once per subscription.
                            mbCover = false;
                            break;

                        case ZiboDataRefs.B738_annunciator_elt:
                            // The raw dataref value drives the ELT annunciator LED.
                            SendDigOut(CompDen.ELT, CompType.LED, value);
                            break;

                        //Interruptores de 2 posiciones
                        case ZiboDataRefs.B738_toggle_switch_elt:
                            // The cover-aware sync runs only for the first switch value after a
                            // cover value has been seen. For example, cover 1 then switch 0 takes
                            // this branch once; every later switch value takes the else branch,
                            // because dcSW is no longer -1.
                            if (dcCover > -1 && dcSW == -1)
                            {
                                // Yes! wait until we receive the cover to synchronize the switch
                                SyncroHW_Switch2P_WithXplane(CompDen.ELT, value,
                                    ZiboCommands.B738_toggle_switch_elt_on,
                                    ZiboCommands.B738_toggle_switch_elt_arm,
                                    dcCover,
                                    ZiboCommands.B738_button_switch_cover08);
                            }
                            else
                            {
                                // No! we want our switch in sync at any time
                                SyncroHW_Switch2P_WithXplane(CompDen.ELT, value,
                                    ZiboCommands.B738_toggle_switch_elt_on,
                                    ZiboCommands.B738_toggle_switch_elt_arm,
                                    false, true);
                            }
                            // Stored after the sync, so the first-value checks above and in the
                            // cover case see the previous value, which is -1 the first time.
                            dcSW = value;
                            break;
                    }
                    // Every dataref reaches the base handler after the ELT-specific handling.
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
                    if (oPin.ConnectedCompID == CompDen.ELT)
                    {
                        // Passes the current dcCover along with the cover command. Before any
                        // cover dataref has arrived, that value is still -1.
                        SendXP_SW2P_Pos(oPin,
                            ZiboCommands.B738_toggle_switch_elt_on,
                            ZiboCommands.B738_toggle_switch_elt_arm,
                            dcCover,
                            ZiboCommands.B738_button_switch_cover08);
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
                bool val = false;
                if (sVal == "0") val = false;
                else if (sVal == "1") val = true;

                // Runs the base handler first. The switch below has only a default case, so every
                // variable that reaches it is then logged as not managed.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {

                    default:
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
                // A null pin is logged with the module Type and ignored; the base handler does not
                // run for it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                PMDGEvents iEvt = PMDGEvents.NoEvent;
                uint uiEvtVal = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ELT:
                        if (!oPin.State)
                            uiEvtVal = 1;
                        else
                            uiEvtVal = 0;
                        break;
                    default:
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
                case PMDG_NG3_SimVar.OVERHEAD_GEAR_LIGHTS_POSITION:
                    Power = value;
                    break;
            }
        }
        #endregion
    }
}
