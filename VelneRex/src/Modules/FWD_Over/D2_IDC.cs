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
    /// Cockpit Voice Recorder Control Panel
    /// </summary>
    public class D2_IDC:SimMod_IDC
    {
        /// <summary>
        /// D2 only passes iFly input/output for the CVR test and erase pushbuttons.
        /// The CVR ON/AUTO switch lives on D10, not on this module.
        /// </summary>
        public override bool SupportsIFly { get { return true; } }

        /// <summary>
        /// Same rule as the other overhead panels. Both D2 components are pushbuttons, so this
        /// returns false for them.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.SelPos1 || pin.ConnectedPinDen == CompPinDen.SelPos2)
                && position < 0;
        }

        /// <summary>
        /// Translate a single D2 CVR control panel pin event into an iFly WebSocket panel command.
        /// Returns null if the pin change should be ignored.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Passes the pin's fields to the static mapper, so tests and hardware share one
            // translation.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Pure translation of a D2 control panel pin event into an iFly command.
        /// Exposed for unit testing without hardware.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Any location other than FWD_OVER yields no command.
            if (location != ModLoc.FWD_OVER) return null;

            // Only the press (State false) sends the test command. The release returns null, so
            // each press produces exactly one command.
            if (id == CompDen.CVRTest && type == CompType.Pushbutton && pin == CompPinDen.Pos1 && !state)
            {
                return IFlyMapping.Command("COMMUNICATION_CVR_TEST");
            }
            // The erase command follows the same rule: it is sent on press only, with nothing on
            // release.
            if (id == CompDen.CVREraseCover && type == CompType.Pushbutton && pin == CompPinDen.Pos1 && !state)
            {
                return IFlyMapping.Command("COMMUNICATION_CVR_ERASE");
            }
            return null;
        }

        /// <summary>
        /// Receives an iFly data snapshot and syncs the hardware indicators.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
        }

        /// <summary>
        /// Pure indicator mapping from an iFly snapshot to a light setter.
        /// Exposed for unit testing without hardware.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Other locations leave the lights untouched.
            if (location != ModLoc.FWD_OVER) return;

            // D2 has no indicators mapped from iFly data.
            if (!snapshot.HasValue) return;
        }

        public D2_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null):
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is set after the base constructor and is used in every log message.
            Denomination = "Cockpit Voice Recorder Control Panel";
            Type = SimModType.D2;
        }

        public override void AddComps()
        {
            // These IDs are the ones matched in MapIFlyInput and in the FS2020 switch. Renaming
            // one place only leaves that button unhandled.
            AddComp(CompDen.CVRTest, CompType.Pushbutton, PushbuttonType.Momentary);
            AddComp(CompDen.CVREraseCover, CompType.Pushbutton, PushbuttonType.Momentary);
        }

        public override void SubscribeXP()
        {
            // This panel subscribes no X-Plane dataref of its own; only the base registrations
            // apply.
            base.SubscribeXP();
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // There is no Enabled check or filtering here. Every float update goes straight to the
            // base.
            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Nothing is attempted without a connector that has a local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.CVRTest:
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
                // The list argument is not forwarded; the base always gets null.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and dropped before the base call.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type.ToString())));
                    return;
                }
                // Zero means no event. A pin that matches no case leaves it at zero, and nothing
                // is raised.
                PMDGEvents PmdgEvent = (PMDGEvents)0;
                uint PmdgData = 0;

                // The base handles every non-null pin before the module-specific mapping.
                base.ManageSimCardDigInputFS2020(oPin);

                //Computing
                switch (oPin.ConnectedCompID)
                {
                    // Unlike the iFly path, both edges go out under the same event: a press gives
                    // 0x20000000 and a release gives 0x00020000.
                    case CompDen.CVRTest:
                        PmdgEvent = PMDGEvents.EVT_OH_ELEC_CVR_TEST;
                        PmdgData = (uint)((!oPin.State) ? 0x20000000 : 0x00020000);
                        break;
                    // Erase uses the same press and release values as test.
                    case CompDen.CVREraseCover:
                        PmdgEvent = PMDGEvents.EVT_OH_ELEC_CVR_ERASE;
                        PmdgData = (uint)((!oPin.State) ? 0x20000000 : 0x00020000);
                        break;
                    default:
                        break;
                }

                // Fires only when a case above set an event, so pins from other components raise
                // nothing.
                if ((uint)PmdgEvent > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(PmdgEvent, PmdgData));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type.ToString(), ex.Message, ex.TargetSite)));
            }
        }



    }
}
