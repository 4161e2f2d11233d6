/*
 * Connects a cargo fire panel to two simulators: X-Plane datarefs for the Zibo 737, and PMDG NG3
 * data and events through an FS2020 server. AddComps registers the buttons, two three-position
 * composite switches and the LEDs. SubscribeXP requests the two datarefs whose float updates drive
 * the LEDs. On the X-Plane side only the PSBCargoFire pin is used, as a command that is held while
 * the button is down. On the FS2020 side each button and switch pin becomes a PMDG event with a
 * press/release or Dn/Mid/Up value, while incoming PMDG variables light LEDs or make the module
 * resend the hardware switch positions.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex;
using GartevoComponents;
using XPGartevoConnector;
using SimCards;

namespace VelneRex.Modules.Pedestal
{
    public class CargoFireIDC : SimMod_IDC
    {
        public CargoFireIDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Cargo Fire";
            Type = SimModType.Zibo737_CargoFire;
        }

        /// <summary>
        /// ReceivePmdgDataFromFS2020Server looks up CompPSBRwrSwitch1 and CompPSBRwrSwitch2 by ID
        /// with type Composite, so they must stay registered as Composite here.
        /// </summary>
        public override void AddComps()
        {

            AddComp(CompDen.PSBCargoFire, CompType.Pushbutton, PushbuttonType.OnOff);
            AddComp(CompDen.PSBCargoFireDischarge, CompType.Pushbutton, PushbuttonType.OnOff);
            AddComp(CompDen.PSBCargoFireTest, CompType.Pushbutton, PushbuttonType.OnOff);
            AddComp(CompDen.PSBCargoFireTest2, CompType.Pushbutton, PushbuttonType.OnOff);
            // These two ThreeSwitch composites feed the ENGINE1 and ENGINE2 EXT_SWITCH events,
            // both as pin inputs and, through FindPinON, as the current position.
            AddComp(CompDen.CompPSBRwrSwitch1, CompType.Composite, RotaryType.ThreeSwitch);
            AddComp(CompDen.CompPSBRwrSwitch2, CompType.Composite, RotaryType.ThreeSwitch);
            AddComp(CompDen.LedCargoFireTest, CompType.LED, LedType.Normal);
            AddComp(CompDen.LedCargoFireTest2, CompType.LED, LedType.Normal);
            AddComp(CompDen.LedCargoBagDisch, CompType.MultiLED, LedType.Special);
            AddComp(CompDen.LedCargoBagDisch2, CompType.MultiLED, LedType.Special);
            AddComp(CompDen.LedCargoFireAwakeTest2, CompType.MultiLED, LedType.Dimmable);
            AddComp(CompDen.LedCargoFire, CompType.MultiLED, LedType.Dimmable);
        }
        /// <summary>
        /// Both datarefs are subscribed with the same second argument before the base
        /// subscriptions, and their float updates arrive in ReceiveDataFromXplaneServer(string,
        /// float).
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_push_botton_cargo_fire_test, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_cargo_fire, 25);

            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued updates are ignored, and all LED handling is in the float overload.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, updates are dropped, including the base handling.
                if (Enabled == true)
                {
                    switch (dataref)
                    {
                        // The test pushbutton value goes to both test LEDs, so the two panel
                        // halves show the same state.
                        case "laminar/B738/push_botton/cargo_fire_test":
                            SendDigOut(CompDen.LedCargoFireTest, CompType.LED, value);
                            SendDigOut(CompDen.LedCargoFireTest2, CompType.LED, value);
                            break;
                        // One annunciator value drives both bag-discharge LEDs and the second
                        // awake-test LED.
                        case "laminar/B738/annunciator/cargo_fire":
                            SendDigOut(CompDen.LedCargoBagDisch, CompType.LED, value);
                            SendDigOut(CompDen.LedCargoBagDisch2, CompType.LED, value);
                            SendDigOut(CompDen.LedCargoFireAwakeTest2, CompType.LED, value);
                            break;
                    }
                    // Base handling runs after the local switch for every dataref, whether or not
                    // it matched a case.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the module type and the failing method instead of
                // reaching the caller.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}"));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input is ignored when there is no connector, when the module is disabled, or
                // when the connector reports no local endpoint.
                if ((moXPConnector != null) && (Enabled == true))
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Only PSBCargoFire is acted on here, and the other buttons and switches
                        // have no X-Plane mapping. A pin state of false is treated as pressed, so
                        // the command begins on press and ends on release.
                        if ((oPin.ConnectedCompID == CompDen.PSBCargoFire))
                        {
                            if (oPin.State == false)
                            {
                                moXPConnector?.BeginCommand(1f);
                            }
                            else
                            {
                                moXPConnector?.EndCommand(1f);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}"));
            }
        }
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // blVal stays false for any sVal other than "1", so an unexpected string switches the
            // target LED off.
            bool blVal = false;
            uint uiValue = 0;
            byte bValue = 0;

            if (sVal == "0")
            {
                blVal = false;
            }
            else
            {
                if (sVal == "1")
                {
                    blVal = true;
                }
            }

            // Base handling runs before the field switch and gets only the field and the raw
            // string.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                // The incoming value is not used here: the event value is taken from the hardware
                // switch's active pin, so the simulator is set to match the physical switch. Pin 1
                // maps to 0, pin 2 to 1 and pin 13 to 2, and any other pin number leaves uiValue
                // at 0; for example, with pin 13 on, the ENGINE1 event is sent with 2.
                case PMDG_NG3_SimVar.LTS_CargoFireExtGuardCoverPos:
                    bValue = FindComponent(CompDen.CompPSBRwrSwitch1, CompType.Composite).FindPinON().PinNo;
                    switch (bValue)
                    {
                        case 1:
                            uiValue = 0;
                            break;
                        case 2:
                            uiValue = 1;
                            break;
                        case 13:
                            uiValue = 2;
                            break;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FIRE_CARGO_ENGINE1_EXT_SWITCH, uiValue));
                    break;
                // Uses the same pin mapping on the second switch and sends the ENGINE2 event.
                case PMDG_NG3_SimVar.PMDG_NG3_Data_LTS_CargoFireExtGuardCoverPos:
                    bValue = FindComponent(CompDen.CompPSBRwrSwitch2, CompType.Composite).FindPinON().PinNo;
                    switch (bValue)
                    {
                        case 1:
                            uiValue = 0;
                            break;
                        case 2:
                            uiValue = 1;
                            break;
                        case 13:
                            uiValue = 2;
                            break;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FIRE_CARGO_ENGINE2_EXT_SWITCH, uiValue));
                    break;
                // Each light variable drives one LED, using the bool parsed above.
                case PMDG_NG3_SimVar.LTS_CargoFireExtGuardCoverOpen:
                    SendDigOut(CompDen.LedCargoFireTest, CompType.LED, blVal);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_LTS_CargoFireExtGuardCoverOpen:
                    SendDigOut(CompDen.LedCargoFireTest2, CompType.LED, blVal);
                    break;
                case PMDG_NG3_SimVar.LTS_CargoFireBagDisch:
                    SendDigOut(CompDen.LedCargoBagDisch, CompType.LED, blVal);
                    break;
                case PMDG_NG3_SimVar.LTS_CargoFireBagDischarged:
                    SendDigOut(CompDen.LedCargoBagDisch2, CompType.LED, blVal);
                    break;
                case PMDG_NG3_SimVar.LTS_CargoFirePushAwakeTest:
                    SendDigOut(CompDen.LedCargoFire, CompType.LED, blVal);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_LTS_CargoFirePushAwakeTest:
                    SendDigOut(CompDen.LedCargoFireAwakeTest2, CompType.LED, blVal);
                    break;
                // Fault variables are accepted without action so that they do not reach the
                // default log.
                case PMDG_NG3_SimVar.LTS_CargoFireFault:
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_LTS_CargoFireFault:
                    break;
                // Any field without a case is logged as not managed.
                default:
                    OnLogMessage(this, new FsLogEventArgs($"Received Data in {this.Type.ToString()} / Variable: {iField.ToString()} not managed"));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // oEvent is sent at the end only if a case replaced EVT_NULL with a value above zero,
            // so pins of unlisted components send nothing.
            PMDGEvents oEvent = PMDGEvents.EVT_NULL;
            uint uiEvtValue = 0;

            // Base handling of the pin runs before any event is raised here.
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                // For these pushbuttons a false pin state is a press, sent as PmdgData910.Press,
                // and true is a release.
                case CompDen.PSBCargoFire:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_TEST;
                    if (oPin.State == false)
                    {
                        uiEvtValue = (uint)PmdgData910.Press;
                    }
                    else
                    {
                        uiEvtValue = (uint)PmdgData910.Release;
                    }
                    break;
                case CompDen.PSBCargoFireDischarge:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_DISCH;
                    if (oPin.State == false)
                    {
                        uiEvtValue = (uint)PmdgData910.Press;
                    }
                    else
                    {
                        uiEvtValue = (uint)PmdgData910.Release;
                    }
                    break;
                case CompDen.PSBCargoFireTest:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_TEST2;
                    if (oPin.State == false)
                    {
                        uiEvtValue = (uint)PmdgData910.Press;
                    }
                    else
                    {
                        uiEvtValue = (uint)PmdgData910.Release;
                    }
                    break;
                // Pressing this button sends two events. The awake test event is sent right away,
                // and the discharge event is sent after the switch. Releasing it sends the awake
                // test release and the discharge release in the same order.
                case CompDen.PSBCargoFireTest2:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_DISCH2;
                    if (oPin.State == false)
                    {
                        uiEvtValue = (uint)PmdgData910.Press;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FIRE_CARGO_AWAKE_TEST2, uiEvtValue));
                    }
                    else
                    {
                        uiEvtValue = (uint)PmdgData910.Release;
                        OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_FIRE_CARGO_AWAKE_TEST2, uiEvtValue));
                    }
                    break;
                // The three-position switch has two pins, 39Down and 39Up. Closing a pin sends Dn
                // or Up. Opening either pin sends Mid, so both edges back to centre report the
                // centre position.
                case CompDen.CompPSBRwrSwitch1:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_ENGINE1_EXT_SWITCH;
                    if (oPin.State == false)
                    {
                        // If the pin is neither _39Down nor _39Up, uiEvtValue stays 0 but the
                        // switch event is still sent with it.
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen._39Down:
                                uiEvtValue = (uint)PmdgData636.Dn;
                                break;
                            case CompPinDen._39Up:
                                uiEvtValue = (uint)PmdgData636.Up;
                                break;
                        }
                    }
                    else
                    {
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen._39Down:
                                uiEvtValue = (uint)PmdgData636.Mid;
                                break;
                            case CompPinDen._39Up:
                                uiEvtValue = (uint)PmdgData636.Mid;
                                break;
                        }
                    }
                    break;
                case CompDen.CompPSBRwrSwitch2:
                    oEvent = PMDGEvents.EVT_OH_FIRE_CARGO_ENGINE2_EXT_SWITCH;
                    if (oPin.State == false)
                    {
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen._39Down:
                                uiEvtValue = (uint)PmdgData636.Dn;
                                break;
                            case CompPinDen._39Up:
                                uiEvtValue = (uint)PmdgData636.Up;
                                break;
                        }
                    }
                    else
                    {
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen._39Down:
                                uiEvtValue = (uint)PmdgData636.Mid;
                                break;
                            case CompPinDen._39Up:
                                uiEvtValue = (uint)PmdgData636.Mid;
                                break;
                        }
                    }
                    break;
            }
            // The final event goes out after any extra event raised inside a case, such as the
            // awake-test event for PSBCargoFireTest2.
            if (oEvent > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(oEvent, uiEvtValue));
            }
        }
    }
}
