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
    /// Pressurization Indicator Control Panel
    /// </summary>
    public class D1_IDC:SimMod_IDC
    {
        /// <summary>
        /// D1 only passes iFly input/output for the altitude-horn cutoff pushbutton.
        /// </summary>
        public override bool SupportsIFly { get { return true; } }

        /// <summary>
        /// Same rule as the other panels. The horn cutout is a pushbutton, so this returns false
        /// for it.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.SelPos1 || pin.ConnectedPinDen == CompPinDen.SelPos2)
                && position < 0;
        }

        /// <summary>
        /// Translate a single D1 pressurization indicator pin event into an iFly WebSocket panel command.
        /// Returns null if the pin change should be ignored.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Sends the pin's fields through the static mapper shared with the unit tests.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Pure translation of a D1 control panel pin event into an iFly command.
        /// Exposed for unit testing without hardware.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // A module at any other location sends no iFly command.
            if (location != ModLoc.FWD_OVER) return null;

            // Only the press edge maps to an iFly command. Releasing the button sends nothing.
            if (id == CompDen.AltHornCutout && type == CompType.Pushbutton && pin == CompPinDen.Pos1 && !state)
            {
                return IFlyMapping.Command("AIRSYSTEM_ALT_HORN_CUTOUT");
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

            // D1 has no indicator lights mapped to iFly data in this module.
            if (!snapshot.HasValue) return;
        }

        public D1_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null):
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is set here and appears in every log message this class writes.
            Denomination = "Pressurization Indicator Control Panel";
            Type = SimModType.D1;
        }

        public override void AddComps()
        {
            // This ID must match the cases in MapIFlyInput, ManageSimCardDigInputXP and
            // ManageSimCardDigInputFS2020.
            AddComp(CompDen.AltHornCutout, CompType.Pushbutton, PushbuttonType.Momentary);
        }

        public override void SubscribeXP()
        {
            // This panel adds no X-Plane subscription of its own.
            base.SubscribeXP();
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        //Manage the data received from X-Plane server 
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Every float update is passed to the base unfiltered, with no Enabled check.
            base.ReceiveDataFromXplaneServer(dataref, value);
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
                            case CompDen.AltHornCutout:
                                // A press begins the command and a release ends it, so the command
                                // stays active while the button is held. Begin and End must use
                                // the same value.
                                if (!oPin.State) moXPConnector?.BeginCommand(52f);
                                else moXPConnector?.EndCommand(52f);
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
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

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
                // A null pin is logged and dropped before the base call.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type.ToString())));
                    return;
                }
                // Zero means no event. The check below raises an event only after a case sets one.
                PMDGEvents PmdgEvent = (PMDGEvents)0;
                uint PmdgData = 0;

                // The base sees every non-null pin before this module's mapping.
                base.ManageSimCardDigInputFS2020(oPin);

                //Campute and managed the data to send to FS2020 server
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.AltHornCutout:
                        // Only the press raises an event. A release leaves PmdgEvent at zero and
                        // nothing is sent, whereas D2 sends both edges.
                        if (oPin.State == false)
                        {
                            PmdgEvent = PMDGEvents.EVT_OH_ALT_HORN_CUTOUT;
                            // This is the same press value D2 sends for its buttons.
                            PmdgData = 0x20000000; 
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
