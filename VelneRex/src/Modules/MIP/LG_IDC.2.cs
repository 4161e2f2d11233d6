/*
 * Links a lever switch and six indicator LEDs to the simulator's gear state. miCuPos holds the
 * simulator's lever position, set from the handle dataref on the XP path or from LAMPE_6H on the
 * FS2020 path. miCuSwPos holds the position read from the hardware pins, and
 * ManageSimCardDigInputXP sends a command only when the two differ, choosing the command from the
 * pair. Safe and transit annunciator values switch the Up and Dn LEDs. On the FS2020 path, a
 * change on pin 0x17 or 0x18 becomes a lever event, gated by miCuPos.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using XPGartevoConnector;
using SimDefinitions.Events;
using System.Diagnostics;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    public class LG_IDC : SimMod_IDC
    {
        /// <summary>
        /// The underlying values are UP=0, OFF=1 and DN=2. The Enum.Parse in
        /// ReceivePmdgDataFromFS2020Server depends on this order, so the string "2" parses to DN.
        /// </summary>
        private enum Pos : byte { UP, OFF, DN }

        /// <summary>
        /// The simulator's lever position as last reported; it is UP (value 0) until data arrives.
        /// </summary>
        private Pos miCuPos;
        /// <summary>
        /// The lever position derived from the LGWOW pins; it is compared with miCuPos to decide
        /// whether to send a command.
        /// </summary>
        private Pos miCuSwPos;

        public LG_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "LG";
            Type = SimModType.LG_IDC;
        }

        public override void AddComps()
        {
            // LGWOW is the one switch component whose pins 0x17 and 0x18 both input handlers read.
            AddComp(CompDen.LGWOW, CompType.Switch, SwitchType.Default);

            //LEDs
            AddComp(CompDen.IDC_V2_LED_LGRightDn, CompType.LED, LedType.DoubleColor2);
            AddComp(CompDen.IDC_V2_LED_LGRightUp, CompType.LED, LedType.DoubleColor1);
            AddComp(CompDen.IDC_V2_LED_LGLeftDn, CompType.LED, LedType.DoubleColor2);
            AddComp(CompDen.IDC_V2_LED_LGLeftUp, CompType.LED, LedType.DoubleColor1);
            AddComp(CompDen.IDC_V2_LED_LGNoseDn, CompType.LED, LedType.DoubleColor2);
            AddComp(CompDen.IDC_V2_LED_LGNoseUp, CompType.LED, LedType.DoubleColor1);
        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_left_gear_safe);
            SubscribeXP(ZiboDataRefs.B738_annunciator_right_gear_safe);
            SubscribeXP(ZiboDataRefs.B738_annunciator_nose_gear_safe);
            SubscribeXP(ZiboDataRefs.B738_annunciator_left_gear_transit);
            SubscribeXP(ZiboDataRefs.B738_annunciator_right_gear_transit);
            SubscribeXP(ZiboDataRefs.B738_annunciator_nose_gear_transit);
            // The handle dataref feeds miCuPos, which the XP input handler needs before it can
            // choose the right command.
            SubscribeXP(ZiboDataRefs.B738_controls_gear_handle_down);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    #region traitements BOEING
                    switch (dataref)
                    {
                        case "laminar/B738/controls/gear_handle_down":
                            // A value of 0 maps to UP and 1 maps to DN; any other value, such as
                            // 0.5, maps to OFF.
                            if (value == 0) { miCuPos = Pos.UP; }
                            else if (value == 1) { miCuPos = Pos.DN; }
                            else { miCuPos = Pos.OFF; }
                            break;
                        case "laminar/B738/annunciator/left_gear_safe":
                            // Any positive value, such as 0.4, is forced to 1; zero or negative
                            // values pass through unchanged. The changed value is also what
                            // reaches the base handler.
                            if (value > 0) { value = 1; }
                            // Safe annunciators drive the LEDs named Up, and transit annunciators
                            // drive those named Dn.
                            SendDigOut(CompDen.IDC_V2_LED_LGLeftUp, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/right_gear_safe":
                            if (value > 0) { value = 1; }
                            SendDigOut(CompDen.IDC_V2_LED_LGRightUp, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/nose_gear_safe":
                            if (value > 0) { value = 1; }
                            SendDigOut(CompDen.IDC_V2_LED_LGNoseUp, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/left_gear_transit":
                            if (value > 0) { value = 1; }
                            SendDigOut(CompDen.IDC_V2_LED_LGLeftDn, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/right_gear_transit":
                            if (value > 0) { value = 1; }
                            SendDigOut(CompDen.IDC_V2_LED_LGRightDn, CompType.LED, value);
                            break;
                        case "laminar/B738/annunciator/nose_gear_transit":
                            if (value > 0) { value = 1; }
                            SendDigOut(CompDen.IDC_V2_LED_LGNoseDn, CompType.LED, value);
                            break;
                    }
                    #endregion


                    // For the annunciator datarefs, the base handler receives the clamped value,
                    // not the raw one.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    // Only pins of the LGWOW component are handled here; other components are
                    // ignored.
                    if ((moXPConnector?.LocalEP() != null) && (oPin.ConnectedCompID == CompDen.LGWOW))
                    {
                        // A pin going false sets UP for 0x17 or DN for 0x18. Any LGWOW pin going
                        // true sets OFF. A different pin number going false leaves miCuSwPos
                        // unchanged.
                        if (!oPin.State)
                        {
                            if (oPin.IOPinNo == 0x17)
                                miCuSwPos = Pos.UP;
                            if (oPin.IOPinNo == 0x18)
                                miCuSwPos = Pos.DN;
                        }
                        else
                        {
                            miCuSwPos = Pos.OFF;
                        }

                        // Nothing is sent while the hardware matches the simulator, so repeated
                        // pin events do not resend commands. Example: the simulator is UP and the
                        // switch is released (OFF), so gear_off is sent.
                        if (miCuSwPos != miCuPos)
                        {
                            // The outer switch is on the simulator's position and the inner one on
                            // the hardware's; together they cover all six mismatched pairs, and
                            // each pair sends the command for the hardware position.
                            switch (miCuPos)
                            {
                                case Pos.UP:
                                    switch (miCuSwPos)
                                    {
                                        case Pos.OFF:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_off);
                                            break;
                                        case Pos.DN:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_down);
                                            break;
                                    }
                                    break;
                                case Pos.DN:
                                    switch (miCuSwPos)
                                    {
                                        case Pos.UP:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_up);
                                            break;
                                        case Pos.OFF:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_off);
                                            break;
                                    }
                                    break;
                                case Pos.OFF:
                                    switch (miCuSwPos)
                                    {
                                        case Pos.UP:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_up);
                                            break;
                                        case Pos.DN:
                                            moXPConnector?.SendCommand(ZiboCommands.B738_push_button_gear_down);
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
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // "0" gives false and "1" gives true; any other string leaves bVal false, so its LED
            // is switched off.
            bool bVal = false;

            if (sVal == "0") bVal = false;
            else if (sVal == "1") bVal = true;

            // The base handler runs first, and without AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.LAMPE_6H:
                    // Accepts a member name or a number. There is no local try block, so text that
                    // matches neither throws to the caller.
                    miCuPos = (Pos)Enum.Parse(typeof(Pos), sVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10F:
                    // Variables 10F–10H drive the Up LEDs and 10C–10E drive the Dn LEDs, with
                    // right, left and nose in that order within each group.
                    SendDigOut(CompDen.IDC_V2_LED_LGRightUp, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10G:
                    SendDigOut(CompDen.IDC_V2_LED_LGLeftUp, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10H:
                    SendDigOut(CompDen.IDC_V2_LED_LGNoseUp, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10C:
                    SendDigOut(CompDen.IDC_V2_LED_LGRightDn, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10D:
                    SendDigOut(CompDen.IDC_V2_LED_LGLeftDn, CompType.LED, bVal);
                    break;
                case PMDG_NG3_SimVar.LAMPE_10E:
                    SendDigOut(CompDen.IDC_V2_LED_LGNoseDn, CompType.LED, bVal);
                    break;
                default:
                    // Any other variable is only logged.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // An event id of 0 means no event was chosen; the check at the end relies on this.
            PMDGEvents iEvtID = 0;
            uint iParam = 0;
            base.ManageSimCardDigInputFS2020(oPin);
            // Only the two LGWOW pins are mapped; every other pin leaves iEvtID at 0.
            if (oPin.ConnectedCompID == CompDen.LGWOW)
            {
                switch (oPin.IOPinNo)
                {
                    case 0x17:
                        if (!oPin.State)
                        {
                            // Pin 0x17 going false sends the lever event only when the simulator
                            // lever is OFF or DN; if it is already UP, nothing is sent. Example:
                            // miCuPos is DN, so the event is sent with parameter 512.
                            switch (miCuPos)
                            {
                                case Pos.OFF:
                                    iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER;
                                    iParam = 512;
                                    break;
                                case Pos.DN:
                                    iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER;
                                    iParam = 512;
                                    break;
                            }
                        }
                        else
                        {
                            // Releasing either pin sends the OFF event with parameter 131072,
                            // whatever miCuPos is.
                            iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER_OFF;
                            iParam = 131072;
                        }
                        break;
                    case 0x18:
                        if (!oPin.State)
                        {
                            // Pin 0x18 going false sends the same lever event with 512, but only
                            // when the simulator lever is UP or OFF; if it is already DN, nothing
                            // is sent.
                            switch (miCuPos)
                            {
                                case Pos.UP:
                                    iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER;
                                    iParam = 512;
                                    break;
                                case Pos.OFF:
                                    iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER;
                                    iParam = 512;
                                    break;
                            }
                        }
                        else
                        {
                            iEvtID = PMDGEvents.EVT_OH_GEAR_LEVER_OFF;
                            iParam = 131072;
                        }
                        break;
                }
            }
            // A pin that changes nothing leaves iEvtID at 0, so no event is raised.
            if (iEvtID > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(iEvtID, iParam));
        }
    }
}
