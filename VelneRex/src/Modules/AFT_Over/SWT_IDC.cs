/*
 * Handles a stall warning test panel with two pushbuttons and no lamps. On X-Plane, a press
 * becomes a held command that is begun on state false and ended on state true. On FS2020, each
 * edge becomes a PMDG event with its own value, and at the Behind location the false edge maps to
 * an iFly test command. Simulator data is only forwarded to the base handlers, and iFly snapshots
 * drive nothing.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class SWT_IDC : SimMod_IDC
    {
        public override bool SupportsIFly => true;

        /// <summary>
        /// True only for selector pins on IFly_Baud or IFly_Mode with a negative position; this
        /// panel's own pushbuttons always give false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Selector &&
                   (pin.ConnectedPinDen == CompPinDen.IFly_Baud ||
                    pin.ConnectedPinDen == CompPinDen.IFly_Mode) &&
                   position < 0;
        }

        /// <summary>
        /// Maps the test-panel pushbuttons onto the iEFB stall-warning tests.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Forwards the pin's fields to the static mapper so the mapping can run without an
            // instance; direction, position and tag are not read by it.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Maps the SWT_IDC test-panel pushbuttons onto the iEFB stall-warning
        /// tests.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
                                                    CompPinDen pin, bool state, string tag,
                                                    int direction = 0, int position = -1)
        {
            // Any location other than Behind yields no command.
            if (location != ModLoc.Behind) return null;

            // Stall warning test pushbuttons trigger on press.
            if (id == CompDen.IDC_SWT_STALL_WARN_1 && type == CompType.Pushbutton && pin == CompPinDen.Button_Out && !state)
                return IFlyMapping.Command("WARNING_STALL_1_TEST", 0);

            // The second button follows the same pin and state rule with its own test command;
            // Button_Out in the true state maps to nothing.
            if (id == CompDen.IDC_SWT_STALL_WARN_2 && type == CompType.Pushbutton && pin == CompPinDen.Button_Out && !state)
                return IFlyMapping.Command("WARNING_STALL_2_TEST", 0);

            // Any other pin or component returns null.
            return null;
        }

        /// <summary>
        /// Applies an authoritative iEFB snapshot to the Stall Warning Test panel.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            // Kept for the shared iFly interface, although the static method drives no lamps.
            ApplyIFlyData(Location, data,
                delegate(CompDen id, bool value) { SetExternalLight(id, value); });
        }

        /// <summary>
        /// Applies an authoritative iEFB snapshot to the Stall Warning Test panel.
        /// STALL_WARN_1/2 are test pushbuttons with no corresponding indicator
        /// component, so nothing is driven.
        /// </summary>
        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Both checks only return, so the method has no effect for any input.
            if (location != ModLoc.Behind) return;
            if (snapshot == null) return;
        }

        /// <summary>
        /// Sets the display name and module type after the base constructor; the X-Plane connector
        /// is optional and defaults to null.
        /// </summary>
        public SWT_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) :
                                            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Stall Warning Test Panel";
            Type = SimModType.IDC_SWT;
        }

        public override void AddComps()
        {
            // Two single-pole pushbuttons; they are the only components the input handlers act on.
            AddComp(CompDen.IDC_SWT_STALL_WARN_1, CompType.Pushbutton, PushbuttonType.Spst);
            AddComp(CompDen.IDC_SWT_STALL_WARN_2, CompType.Pushbutton, PushbuttonType.Spst);
        }

        public override void SubscribeXP()
        {
            // No panel-specific datarefs are subscribed, only the base ones.
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            //Nothing to do
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // When disabled, the base handler is skipped too; exceptions below are logged, not
                // rethrown.
                if (Enabled)
                    base.ReceiveDataFromXplaneServer(dataref, value);

            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ReceiveDataFromXplaneServer: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is handled only with a connector present, the module enabled and a
                // non-null local endpoint.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.IDC_SWT_STALL_WARN_1:
                                // The command is begun on state false and ended on state true, so
                                // the test runs for as long as the button is held.
                                if (!oPin.State)
                                    moXPConnector?.BeginCommand(ZiboCommands.B738_stall_warning_test_1);
                                else
                                    moXPConnector?.EndCommand(ZiboCommands.B738_stall_warning_test_1);

                                break;

                            case CompDen.IDC_SWT_STALL_WARN_2:
                                if (!oPin.State)
                                    moXPConnector?.BeginCommand(ZiboCommands.B738_stall_warning_test_2);
                                else
                                    moXPConnector?.EndCommand(ZiboCommands.B738_stall_warning_test_2);

                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ManageSimCardDigInputXP: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Any exception from the base goes to the caller unchanged.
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

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, System.Collections.Generic.List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Only the base handler runs, with null instead of AllPmdgData, since this panel
                // has no lamps or selectors to update.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ReceivePmdgDataFromFS2020Server: " + e.Message + " / " + e.TargetSite));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored before any event is built.
                if (oPin == null) { OnLogMessage(this, new FsLogEventArgs(Type.ToString() + ": null BoardPin received in ManageSimCardDigInputFS2020")); return; }

                PMDGEvents iEvent = PMDGEvents.EVT_UNKNOWN;
                uint uVal = 0;

                // The base handler runs first for every non-null pin.
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.IDC_SWT_STALL_WARN_1:
                        iEvent = PMDGEvents.EVT_MIP_STALL_WARNING_TEST_1;
                        // Both edges raise the event: state false sends 0x20000000 and state true
                        // sends 0x00020000. This differs from the IRS rotaries, which act on one
                        // edge only.
                        if (!oPin.State) uVal = 0x20000000; else uVal = 0x00020000;
                        break;

                    case CompDen.IDC_SWT_STALL_WARN_2:
                        iEvent = PMDGEvents.EVT_MIP_STALL_WARNING_TEST_2;
                        if (!oPin.State) uVal = 0x20000000; else uVal = 0x00020000;
                        break;
                }

                // Pins with no case leave iEvent at EVT_UNKNOWN, and the event is raised only when
                // its numeric value is above zero.
                if ((uint)iEvent > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvent, uVal));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the method name and not rethrown.
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type.ToString() + ": ManageSimCardDigInputFS2020: " + e.Message + " / " + e.TargetSite));
            }
        }
    }
}
