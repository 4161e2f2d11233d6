using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using SimDefinitions.IFly;
using VelneRex.IFly;
using VelneRex.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// Cockpit Voice Recorder Panel
    /// </summary>
    public class D10_IDC:SimMod_IDC
    {
        /// <summary>
        /// D10 only passes iFly input/output for the CVR control panel (COMMUNICATION_CVR_SWITCH).
        /// </summary>
        public override bool SupportsIFly { get { return true; } }

        /// <summary>
        /// Returns true only for a switch pin on SelPos1 or SelPos2 with a negative position.
        /// CVRPower is wired on Pos1, so its changes never match this rule.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.SelPos1 || pin.ConnectedPinDen == CompPinDen.SelPos2)
                && position < 0;
        }

        /// <summary>
        /// Translate a single D10 CVR control panel pin event into an iFly WebSocket panel command.
        /// Returns null if the pin change should be ignored.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Routes the hardware pin's fields through the static mapper, so the hardware path and
            // unit tests apply the same rules.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Pure translation of a D10 control panel pin event into an iFly command.
        /// Exposed for unit testing without hardware.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // The same class placed at any other location produces no iFly command.
            if (location != ModLoc.FWD_OVER) return null;

            if (id == CompDen.CVRPower && type == CompType.Switch && pin == CompPinDen.Pos1)
            {
                // Inverted on purpose: State false gives 1 and State true gives 0. This matches
                // the X-Plane path, where State false sends the ON command and State true sends
                // AUTO.
                return IFlyMapping.Command("COMMUNICATION_CVR_SWITCH", !state ? 1 : 0, true);
            }
            return null;
        }

        /// <summary>
        /// Receives an iFly data snapshot and syncs the hardware indicators.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Indicator changes reach the hardware only through SetExternalLight.
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// Pure indicator mapping from an iFly snapshot to a light setter.
        /// Exposed for unit testing without hardware.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // At any other location the lights are left untouched.
            if (location != ModLoc.FWD_OVER) return;

            // D10 has no indicators mapped from iFly data.
            if (!snapshot.HasValue) return;
        }

        public D10_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null):
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is set here and appears in every log message this class writes.
            Denomination = "Voice Recorder Control Panel";
            Type = SimModType.D10;
        }

        public override void AddComps()
        {
            // The component ID added here is the one the input switches below test for. Renaming
            // it in only one place leaves the input unhandled.
            AddComp(CompDen.CVRPower, CompType.Switch, SwitchType.TwoPos);
        }

        public override void SubscribeXP()
        {
            // The dataref string tested in the float handler below must be the one subscribed
            // here.
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_vcr, 25);

            base.SubscribeXP();
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Exceptions are logged with Type and TargetSite and are not rethrown, so one bad
            // update does not reach the caller.
            try
            {
                // A disabled module ignores the update and does not pass it to the base either.
                if (Enabled)
                {
                    // This string must match the dataref subscribed in SubscribeXP. Otherwise the
                    // hardware switch is never brought back in step with the simulator.
                    if (dataref == "laminar/B738/toggle_switch/vcr")
                    {
                        // The ON and AUTO commands are in the same order as in
                        // ManageSimCardDigInputXP, where State false sends ON.
                        SyncroHW_Switch2P_WithXplane(CompDen.CVRPower, value, ZiboCommands.B738_toggle_switch_vcr_on, ZiboCommands.B738_toggle_switch_vcr_auto, true, true);
                    }
                    // Every float dataref still reaches the base handler, whether it matched above
                    // or not.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                //We don't manage any error management here, to avoid long response time that many errors may subcentury... but record the error
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Commands are sent only when the connector exists and reports a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.CVRPower:
                                // State false sends ON and State true sends AUTO, matching the
                                // iFly mapping of 1 and 0.
                                if (!oPin.State) moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_vcr_on);
                                else moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_vcr_auto);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //We don't manage any error management here, to avoid long response time that many errors may subcentury... but record the error
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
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
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // The list argument is not forwarded; the base always receives null.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                // Every field that reaches this module is logged as not managed, whatever its
                // value.
                OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
            }
            catch (Exception ex)
            {
                //We don't manage any error management here, to avoid long response time that many errors may subcentury... but record the error
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and dropped before the base sees it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type.ToString())));
                    return;
                }
                // Zero means no event. Only a nonzero event is raised below.
                PMDGEvents PmdgEvent = (PMDGEvents)0;
                uint PmdgData = 0;

                // The base runs for every non-null pin, before this module's own mapping.
                base.ManageSimCardDigInputFS2020(oPin);

                //Campute and managed the data to send to FS2020 server
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.CVRPower:
                        if (oPin.State == false)
                        {
                            PmdgData = 0x00000001;
                        }
                        else
                        {
                            PmdgData = 0x00000000;
                        }
                        break;
                    default:
                        break;
                }

                if ((uint)PmdgEvent > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(PmdgEvent, PmdgData));
                }
            }
            catch (Exception ex)
            {
                //We don't manage any error management here, to avoid long response time that many errors may subcentury... but record the error
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
            }
        }

    }

}
