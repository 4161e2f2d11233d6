/*
 * Drives an engine panel with two guarded pushbuttons and several annunciators from either an
 * X-Plane feed or a PMDG NG3 feed. On the X-Plane path, SubscribeXP registers the annunciator
 * datarefs and sends the two cover commands. The float overload of ReceiveDataFromXplaneServer
 * then mirrors incoming values onto the lights, and ManageSimCardDigInputXP turns button edges
 * into On and Off commands. On the PMDG path, each "0" or "1" string becomes a boolean light
 * state, and button edges become guard and engine control events. Both paths use the component
 * denominations registered in AddComps.
 */
using VelneRex.Events;

using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class ENGINE_IDC : SimMod_IDC
    {

        // ***********************************************************
        // Metodos de inicializacion
        // ***********************************************************

        public ENGINE_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is set after the base constructor runs and is the prefix of each exception and
            // unmanaged-variable message logged in this class.
            this.Denomination = "Engine Panel";
            this.Type = SimModType.ENGINE_IDC;
        }

        public override void AddComps()
        {
            // Both switches are registered as capped pushbuttons, and the pin handlers treat a
            // State of false as the press.
            AddComp(CompDen.ENGINE_SWITCH1, CompType.PB, PushbuttonType.PUSH_WITH_CAP);
            AddComp(CompDen.ENGINE_SWITCH2, CompType.PB, PushbuttonType.PUSH_WITH_CAP);
            AddComp(CompDen.ENGINE_LT_FADEC1, CompType.LIGHT, LedType.MainAnnunciator);
            AddComp(CompDen.ENGINE_LT_REV1, CompType.LIGHT, LedType.MainAnnunciator);
            AddComp(CompDen.ENGINE_LT_FADEC2, CompType.LIGHT, LedType.MainAnnunciator);
            AddComp(CompDen.ENGINE_LT_REV2, CompType.LIGHT, LedType.MainAnnunciator);
            AddComp(CompDen.ENGINE_LT_IGN, CompType.LIGHT, LedType.MainAnnunciator);

            // ENGINE_SWITCH1 and ENGINE_SWITCH2 are registered a second time as 7-segment lights.
            // The same denomination therefore serves both as the pin input and as the target of
            // the SendDigOut calls that light the switch.
            AddComp(CompDen.ENGINE_SWITCH1, CompType.LIGHT, LedType._7_Segment);
            AddComp(CompDen.ENGINE_LT_NOZ, CompType.LIGHT, LedType.MainAnnunciator);
            AddComp(CompDen.ENGINE_SWITCH2, CompType.LIGHT, LedType._7_Segment);
        }

        // ***********************************************************
        // Metodos de Sim XPlane
        // ***********************************************************

        public override void SubscribeXP()
        {
            // All seven subscriptions pass the same 25.0f argument.
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_fadec_fail_0, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_fadec_fail_1, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_fadec1_off, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_fadec2_off, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_reverser_fail_0, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_reverser_fail_1, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_one_way_switch_pax_oxy_pos, 25.0f);

            // Because of the ?. operator, both cover commands are skipped when the module has no
            // connector. They are sent before base.SubscribeXP runs.
            this.moXPConnector?.SendCommand(ZiboCommands.B738_button_switch_cover00);
            this.moXPConnector?.SendCommand(ZiboCommands.B738_button_switch_cover01);

            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued updates are ignored, so the panel reacts only to numeric values.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Values are mirrored only while the module is Enabled, and updates arriving while it is
        /// disabled skip the base call as well. Any exception is logged with the module Type and
        /// not rethrown, so the caller keeps running.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (this.Enabled == true)
                {
                    switch (dataref)
                    {
                        case ZiboDataRefs.B738_annunciator_fadec_fail_0:
                            this.SendDigOut(CompDen.ENGINE_LT_FADEC1, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_fadec_fail_1:
                            this.SendDigOut(CompDen.ENGINE_LT_FADEC2, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_fadec1_off:

                            // The switch light is the inverse of the FADEC-off annunciator, while
                            // ENGINE_LT_IGN gets the raw value. For example, value 1 sends 0 to
                            // ENGINE_SWITCH1 and 1 to ENGINE_LT_IGN, and value 0 or 0.5 lights the
                            // switch.
                            if (value == 1f)
                            {
                                this.SendDigOut(CompDen.ENGINE_SWITCH1, CompType.LED, 0f);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.ENGINE_SWITCH1, CompType.LED, 1f);
                            }
                            this.SendDigOut(CompDen.ENGINE_LT_IGN, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_fadec2_off:
                            // Engine 2 uses the same inversion, with ENGINE_LT_NOZ carrying the
                            // raw FADEC2-off value.
                            if (value == 1f)
                            {
                                this.SendDigOut(CompDen.ENGINE_SWITCH2, CompType.LED, 0f);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.ENGINE_SWITCH2, CompType.LED, 1f);
                            }
                            this.SendDigOut(CompDen.ENGINE_LT_NOZ, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_reverser_fail_0:
                            this.SendDigOut(CompDen.ENGINE_LT_REV1, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_annunciator_reverser_fail_1:
                            this.SendDigOut(CompDen.ENGINE_LT_REV2, CompType.LED, value);
                            break;
                    }

                    // The base handler runs after the case above for every dataref, including ones
                    // that have no case here.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Returns without action when there is no connector, when the module is disabled, or when
        /// LocalEP returns null. Exceptions are logged, not rethrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector == null)
                    return;

                if (this.Enabled == false)
                    return;

                if (this.moXPConnector?.LocalEP() != null)
                {
                    // Pins other than the two engine switches match no case and send nothing.
                    switch (oPin.ConnectedCompID)
                    {
                        // The covers are opened at subscription; a press sends the engine control On
                        // command and a release sends Off.
                        case CompDen.ENGINE_SWITCH1: 

                            if (oPin.State == false)
                            {
                                this.moXPConnector?.SendCommand(Commands.FadecFadec1On);
                            }
                            else
                            {
                                this.moXPConnector?.SendCommand(Commands.FadecFadec1Off);
                            }
                            break;
                        case CompDen.ENGINE_SWITCH2:
                            if (oPin.State == false)
                            {
                                this.moXPConnector?.SendCommand(Commands.FadecFadec2On);
                            }
                            else
                            {
                                this.moXPConnector?.SendCommand(Commands.FadecFadec2Off);
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Power handling is left entirely to the base, and any exception from it is
                // rethrown unchanged.
                base.SetModPowerXP(value);
                if (this.Power == true) { }
            }
            catch (Exception) { throw; }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        // ***********************************************************
        // Metodos de Sim PMDG NG3
        // ***********************************************************
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only the exact strings "0" and "1" map to off and on. Any other value, such as "2",
            // leaves Val false, so the light is sent off.
            Boolean Val = false;

            if (sVal == "0")
                Val = false;
            else
            {
                if (sVal == "1")
                    Val = true;
            }

            // The base receives the raw string before this switch runs. Variables with no case
            // here are logged as not managed.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {                
                case PMDG_NG3_SimVar.LIGHT_FadecReverserFail_0:
                    this.SendDigOut(CompDen.ENGINE_LT_REV1, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.LIGHT_FadecReverserFail_1:
                    this.SendDigOut(CompDen.ENGINE_LT_REV2, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.LIGHT_FadecFail_0:
                    this.SendDigOut(CompDen.ENGINE_LT_FADEC1, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.LIGHT_FadecFail_1:
                    this.SendDigOut(CompDen.ENGINE_LT_FADEC2, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.LIGHT_FadecOff_1:
                    this.SendDigOut(CompDen.ENGINE_LT_NOZ, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.LIGHT_FadecOff_0:
                    this.SendDigOut(CompDen.ENGINE_LT_IGN, CompType.LED, Val);
                    break;
                // Unlike the X-Plane path, the switch lights here follow the engine control switch
                // variable directly, without inversion.
                case PMDG_NG3_SimVar.SWITCH_Engine_Control_1:
                    this.SendDigOut(CompDen.ENGINE_SWITCH1, CompType.LED, Val);
                    break;
                case PMDG_NG3_SimVar.SWITCH_Engine_Control_2:
                    this.SendDigOut(CompDen.ENGINE_SWITCH2, CompType.LED, Val);
                    break;

                default:
                    this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }



        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // iEvt starts at 0 for pins other than the two switches, and the iEvt > 0 test at the
            // end is what stops those pins from sending an event.
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            // The base handles every pin before the engine switches are mapped.
            base.ManageSimCardDigInputFS2020(oPin);
            switch ((CompDen)oPin.ConnectedCompID)
            {
                case CompDen.ENGINE_SWITCH1: 
                    iEvt = PMDGEvents.EVT_OH_ENGINE_CONTROL_1;
                    // A press sends the guard event with 1 and then, through the final block, the
                    // control event with 1. For example, pressing SWITCH1 sends GUARD(1) and then
                    // CONTROL_1(1), while a release sends only CONTROL_1(0) and leaves the guard
                    // untouched.
                    if (oPin.State == false)
                    {
                        iVal = 1;
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ENGINE_CONTROL_1_GUARD, iVal));
                    }
                    else
                        iVal = 0;
                    break;
                case CompDen.ENGINE_SWITCH2:
                    iEvt = PMDGEvents.EVT_OH_ENGINE_CONTROL_2;
                    if (oPin.State == false)
                    {
                        iVal = 1;
                        this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_ENGINE_CONTROL_2_GUARD, iVal));
                    }
                    else
                        iVal = 0;
                    break;

            }

            if (iEvt > 0)
            {
                this.OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
            }
        }
    }
}
