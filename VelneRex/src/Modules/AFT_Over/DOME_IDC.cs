/*
 * Ties a single three-position dome light switch, registered under CompDen.IRS_DOME_PANEL_L, to
 * three simulator paths. On the IFly path, a switch position 0 to 2 becomes a
 * GENERAL_DOME_LIGHT_SET command. On the XP path, the cockpit dome position dataref is subscribed
 * to, and hardware moves are sent as up/down commands. On the FS2020 path, the
 * OVERHEAD_DOME_LIGHTS_POSITION variable is synced, and pin changes are raised as
 * OH_DOME_LIGHTS_SET events. Each path checks the component ID before acting, so the same switch
 * feeds all three without sharing state.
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
    /// Dome light panel module; it keeps no fields of its own, so every handler works only from its
    /// arguments and the base class state.
    /// </summary>
    public class DOME_IDC : SimMod_IDC
    {
        public override bool SupportsIFly
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true only for a SWITCH2P pin with a negative position whose pin is VAL_L or
        /// VAL_R. For example, VAL_L at position -1 gives true, while VAL_L at position 0 or VAL_C
        /// at -1 gives false. The single '|' evaluates both comparisons, but the result is the same
        /// as '||'.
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
            // Forwards the pin's fields to the static mapper, so the mapping can be called without
            // an instance; the Location of this module is passed along.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Returns null for any module not at LOC_MAIN, for any other component or pin, and for a
        /// position outside 0..2. Only a matching switch at a valid position produces a command.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            if (location != ModLoc.LOC_MAIN)
                return null;
            // DOME_EADI
            // EFIS DOME PANEL L, DOME_EADI

            // DOME_ADI
            // EFIS DOME PANEL R, DOME_ADI

            if (id == CompDen.IRS_DOME_PANEL_L && type == CompType.SWITCH2P)
            {
                if (pin == CompPinDen.VAL_L | pin == CompPinDen.VAL_R)
                {
                    if (position >= 0 && position <= 2)
                    {
                        // The position is inverted before sending. Position 0 sends 2, position 1
                        // sends 1, and position 2 sends 0.
                        return IFlyMapping.Command("GENERAL_DOME_LIGHT_SET", 2 - position, true, 1.0);
                    }
                }
            }

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Hands SetExternalLight to the static applier as the lamp callback, so lamp output
            // goes through the module's own light setter.
            ApplyIFlyData(Location, data, SetExternalLight);
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.LOC_MAIN)
                return;
        }

        /// <summary>
        /// Stores a fixed display name and module type; every connection argument is passed
        /// unchanged to the base constructor.
        /// </summary>
        public DOME_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            //Common properties definition
            Denomination = @"DOME Panel";
            Type = SimModType.DOME;
        }

        public override void AddComps()
        {
            // The only component on this panel; every handler below matches on this same CompDen.
            AddComp(CompDen.IRS_DOME_PANEL_L, CompType.SWITCH2P, SwitchType.TURNER);
        }


        public override void SubscribeXP()
        {
            //laminar/B738/toggle_switch/cockpit_dome_pos
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_cockpit_dome_pos, 25);
            // The base subscription runs after the dome dataref is registered.
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value) //Slots for receiving data from IXPlaneConnectorTCP: Booleans
        {
        }
        /// <summary>
        /// Handles incoming values only while Enabled. The dome dataref is matched against the
        /// hardware switch, using the up/down commands to step it. Every dataref, including this
        /// one, is then passed to the base handler. Exceptions are logged with the module Type and
        /// are not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value) //Slots for receiving data from IXPlaneConnectorTCP: Floats
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        //Interruptores de 3 posiciones
                        case ZiboDataRefs.B738_toggle_switch_cockpit_dome_pos:
                            SyncroHW_Switch3P_WithXplane(CompDen.IRS_DOME_PANEL_L, value,
                                ZiboCommands.B738_toggle_switch_cockpit_dome_up,
                                ZiboCommands.B738_toggle_switch_cockpit_dome_dn);
                            break;
                    }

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
                //It adds a guard to prevent send anything when simcard is disabled
                if (moXPConnector == null || !Enabled)
                    return;

                // Commands go out only when the connector reports a local endpoint, in addition to
                // the non-null and Enabled guard above.
                if (moXPConnector?.LocalEP() != null)
                {
                    //A condition for each Board Pin that affects output
                    //Control based on ConnectedComp IDs instead of rows
                    if (oPin.ConnectedCompID == CompDen.IRS_DOME_PANEL_L)
                    {
                        // Sends the pin's position to the sim as up/down steps on the dome switch.
                        SendXP_SW3P_Pos(oPin,
                            ZiboCommands.B738_toggle_switch_cockpit_dome_up,
                            ZiboCommands.B738_toggle_switch_cockpit_dome_dn);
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
                // The catch rethrows unchanged, so unlike the other handlers here, failures reach
                // the caller instead of being logged.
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
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool val = false;
                if (sVal == "0") val = false;
                else if (sVal == "1") val = true;

                // The base handler sees every variable before the dome-specific check below.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                if (iField == PMDG_NG3_SimVar.OVERHEAD_DOME_LIGHTS_POSITION)
                {
                    // Syncs the hardware switch with the reported position. The 2 matches the
                    // value SetValSC_ToggleSW_3P receives in the FS2020 input handler.
                    SyncroSC_ToggleSW_3P(CompDen.IRS_DOME_PANEL_L, sVal, PMDGEvents.OH_DOME_LIGHTS_SET, 2, false);
                }
                else
                    OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the DOME. Variable: " + iField.ToString(), false));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// A null pin is logged and ignored. The base handler runs first for every pin. Only the
        /// dome switch sets an event; any other component leaves iEvt at NoEvent, so nothing is
        /// raised.
        /// </summary>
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

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.IRS_DOME_PANEL_L:
                        iEvt = PMDGEvents.OH_DOME_LIGHTS_SET;
                        // Converts the pin into the value sent with OH_DOME_LIGHTS_SET, using the
                        // same 2 as the incoming sync.
                        uiEvtVal = SetValSC_ToggleSW_3P(oPin, 2);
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


        /// <summary>
        /// Only OVERHEAD_DOME_LIGHTS_POWER updates Power; every other variable is ignored without
        /// logging.
        /// </summary>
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
