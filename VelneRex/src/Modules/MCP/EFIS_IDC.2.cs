/*
 * Connects one EFIS control panel, captain or first-officer side, to a flight simulator over two
 * paths: X-Plane datarefs and commands, and FS2020 variables and events. The constructor picks the
 * side from the config, AddComps registers the panel's buttons, switches, selectors and encoders
 * by hardware version and aircraft model, and SubscribeXP requests that side's dataref updates.
 * Values coming from the sim go through ReceiveDataFromXplaneServer or
 * ReceivePmdgDataFromFS2020Server to bring the hardware component state in line. Pin changes go
 * through ManageSimCardDigInputXP, which splits by side, or through ManageSimCardDigInputFS2020,
 * and become commands or events. The two selector position fields are shared: the X-Plane receive
 * path writes them and the captain-side input handler reads and updates them by ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelneRex;

using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.MCP
{
    /// <summary>
    /// Every component ID used here carries the EFIS_CPT prefix, even on the first-officer side.
    /// The seat is told apart only by Location, which picks the command or event set in each
    /// handler.
    /// </summary>
    public class EFIS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last map range position reported by X-Plane for this panel. It is written in
        /// ReceiveDataFromXplaneServer and passed by ref to SendXP_RotPos3 by the captain-side
        /// input handler.
        /// </summary>
        float range_RotPrevPos;
        /// <summary>
        /// Last map mode position reported by X-Plane. It is shared between the receive path and
        /// the captain-side input handler in the same way as the range field.
        /// </summary>
        float mode_RotPrevPos;

        /// <summary>
        /// While true, the FO-side MINS and BARO updates from FS2020 are not pushed to the hardware
        /// switches. The captain-side cases never check it.
        /// </summary>
        bool mbMinsBaroSync;

        public EFIS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "EFIS";

            // A location other than Capt or FO leaves Type as the base constructor set it. The
            // handlers below still treat any non-Capt location as the FO side.
            if (oIdcMod.Location == ModLoc.Capt)
                Type = SimModType.EFIS_Panel;
            else if (oIdcMod.Location == ModLoc.FO)
                Type = SimModType.EFIS_Panel2;

            // Both selector positions start at 0. A captain-side selector input that arrives
            // before any X-Plane update is therefore handled against 0.
            this.range_RotPrevPos = 0f;
            this.mode_RotPrevPos = 0f;

            this.mbMinsBaroSync = false;

            return;
        }

        /// <summary>
        /// Registers components through AddComp. The set depends on Version and SimModel. A model
        /// other than PMDGB737 or ZIBO737 gets only the common elements, with no range control and
        /// no CTR, TFC, MINS or BARO controls.
        /// </summary>
        public override void AddComps()
        {
            EncoderType oEncoderType;

            // Contains matches anywhere in the string, so a version such as V12 or V31 also
            // selects AL_P15S_42AL. Every other version uses CTRTriple for both the DH and BARO
            // encoders.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3"))
            {
                oEncoderType = EncoderType.AL_P15S_42AL;
            }
            else
            {
                oEncoderType = EncoderType.CTRTriple;
            }

            #region Common Elements
            //  Pushbuttons
            AddComp(CompDen.EFIS_CPT_PB_RST, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_STD, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_WXR, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_STA, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_WPT, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_ARPT, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_DATA, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_POS, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_TERR, CompType.Pushbutton, PushbuttonType.Normal);

            if (this.SimModel == Aircraft.ZIBO737)
            {
                AddComp(CompDen.EFIS_CPT_PB_PRSU, CompType.Pushbutton, PushbuttonType.Normal);
            }

            AddComp(CompDen.EFIS_CPT_PB_FPV, CompType.Pushbutton, PushbuttonType.Normal);
            AddComp(CompDen.EFIS_CPT_PB_MTRS, CompType.Pushbutton, PushbuttonType.Normal);

            //  3P Switches
            AddComp(CompDen.EFIS_CPT_SW_VOR1, CompType.Switch3P, SwitchType.MaintainedCC);
            AddComp(CompDen.EFIS_CPT_SW_VOR2, CompType.Switch3P, SwitchType.MaintainedCC);

            // Rotaries
            AddComp(CompDen.EFIS_CPT_ROT_MODE, CompType.RotarySealed, RotaryType.RotCmdRel);

            // Encoders
            AddComp(CompDen.EFIS_CPT_ENC_DH, CompType.Encoder, oEncoderType);
            AddComp(CompDen.EFIS_CPT_ENC_BARO, CompType.Encoder, oEncoderType);
            #endregion

            #region Boeing

            // The range control is a sealed rotary here but a CTRSingle encoder in the ZIBO737
            // branch, under the same ID. The input handlers switch on the ID only, so both kinds
            // reach the same range cases.
            if (SimModel == Aircraft.PMDGB737)
            {
                AddComp(CompDen.EFIS_CPT_ROT_RANGE, CompType.RotarySealed, RotaryType.RotCmdRel);
            }
            else if (SimModel == Aircraft.ZIBO737)
            {
                //  Pushbuttons
                AddComp(CompDen.EFIS_CPT_PB_CTR, CompType.Pushbutton, PushbuttonType.Normal);
                AddComp(CompDen.EFIS_CPT_PB_TFC, CompType.Pushbutton, PushbuttonType.Normal);

                // Switches
                AddComp(CompDen.EFIS_CPT_SW_MINS, CompType.Switch3P, SwitchType.MomSupported);
                AddComp(CompDen.EFIS_CPT_SW_BARO, CompType.Switch3P, SwitchType.MomSupported);

                // Encoders
                AddComp(CompDen.EFIS_CPT_ROT_RANGE, CompType.Encoder, EncoderType.CTRSingle);
            }

            // This second PMDGB737 check adds CTR, TFC, MINS and BARO, so that model gets the same
            // set the ZIBO737 branch adds. MINS and BARO are Switch3P with SwitchType.MomSupported
            // in both.
            if (SimModel == Aircraft.PMDGB737)
            {
                //  Pushbuttons
                AddComp(CompDen.EFIS_CPT_PB_CTR, CompType.Pushbutton, PushbuttonType.Normal);
                AddComp(CompDen.EFIS_CPT_PB_TFC, CompType.Pushbutton, PushbuttonType.Normal);

                // Switches
                AddComp(CompDen.EFIS_CPT_SW_MINS, CompType.Switch3P, SwitchType.MomSupported);
                AddComp(CompDen.EFIS_CPT_SW_BARO, CompType.Switch3P, SwitchType.MomSupported);
            }
            #endregion
        }

        /// <summary>
        /// Subscribes the six datarefs for this side, then calls base. A location other than Capt
        /// or FO subscribes nothing here, so only the base subscriptions apply.
        /// </summary>
        public override void SubscribeXP()
        {
            #region Comp mode reception subscription

            switch (Location)
            {
                // Only one side's list is subscribed. ReceiveDataFromXplaneServer therefore
                // receives that side's dataref strings, even though it has cases for both sides.
                case ModLoc.Capt:
                    SubscribeXP(ZiboDataRefs.B738_EFIS_control_cpt_minimums, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_CapBARO, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_CaptVor1OffPos, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_CaptVor2OffPos, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_CaptMapRange, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_control_capt_map_mode_pos, 25);
                    break;
                case ModLoc.FO:
                    SubscribeXP(ZiboDataRefs.B738_EFIS_control_fo_minimums, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_FoBARO, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_FoVor1OffPos, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_FoVor2OffPos, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_FoMapRange, 25);
                    SubscribeXP(ZiboDataRefs.B738_EFIS_control_fo_map_mode_pos, 25);
                    break;
                default:
                    break;
            }
            #endregion

            base.SubscribeXP();
            return;
        }

        /// <summary>
        /// Brings hardware component state in line with X-Plane values, and only while Enabled;
        /// when disabled, neither the cases nor base run. Any exception, from the sync helpers or
        /// from base, is caught and logged with the module Type instead of being propagated.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    #region Comp mode reception
                    // Matching uses the exact dataref text, so these literals must equal the names
                    // the subscriptions request. A dataref that matches no case skips straight to
                    // base.
                    switch (dataref)
                    {
                        // Both sides map onto the same EFIS_CPT component IDs and differ only in
                        // which UP and DN commands the sync helper is given.
                        case "laminar/B738/EFIS_control/capt/vor1_off_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.EFIS_CPT_SW_VOR1, value, ZiboCommands.B738_EFIS_CAP_SW_VOR1_UP, ZiboCommands.B738_EFIS_CAP_SW_VOR1_DN, false);
                            break;
                        case "laminar/B738/EFIS_control/capt/vor2_off_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.EFIS_CPT_SW_VOR2, value, ZiboCommands.B738_EFIS_CAP_SW_VOR2_UP, ZiboCommands.B738_EFIS_CAP_SW_VOR2_DN, false);
                            break;
                        // On both sides, MINS and BARO use the two-position sync helper. They
                        // differ only in the first flag, which is false for MINS and true for
                        // BARO.
                        case "laminar/B738/EFIS_control/cpt/minimums":
                            SyncroHW_Switch2P_WithXplane(CompDen.EFIS_CPT_SW_MINS, value, ZiboCommands.B738_EFIS_CAP_ROT_MINS_UP, ZiboCommands.B738_EFIS_CAP_ROT_MINS_DN, false, true);
                            break;
                        case "laminar/B738/EFIS_control/capt/baro_in_hpa":
                            SyncroHW_Switch2P_WithXplane(CompDen.EFIS_CPT_SW_BARO, value, ZiboCommands.B738_EFIS_CAP_ROT_BARO_UP, ZiboCommands.B738_EFIS_CAP_ROT_BARO_DN, true, true);
                            break;
                        // The position is stored before syncing. A later captain-side range input
                        // passed to SendXP_RotPos3 then starts from the newest sim value.
                        case "laminar/B738/EFIS/capt/map_range":
                            this.range_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.EFIS_CPT_ROT_RANGE, value, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_UP, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_DN, true);
                            break;
                        // The mode position is stored for the same reason before its sync call.
                        case "laminar/B738/EFIS_control/capt/map_mode_pos":
                            this.mode_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.EFIS_CPT_ROT_MODE, value, ZiboCommands.B738_EFIS_CAP_ROT_MODE_UP, ZiboCommands.B738_EFIS_CAP_ROT_MODE_DN, true);
                            break;
                        case "laminar/B738/EFIS_control/fo/vor1_off_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.EFIS_CPT_SW_VOR1, value, ZiboCommands.B738_EFIS_FO_SW_VOR1_UP, ZiboCommands.B738_EFIS_FO_SW_VOR1_DN, false);
                            break;
                        case "laminar/B738/EFIS_control/fo/vor2_off_pos":
                            SyncroHW_Switch3P_WithXplane(CompDen.EFIS_CPT_SW_VOR2, value, ZiboCommands.B738_EFIS_FO_SW_VOR2_UP, ZiboCommands.B738_EFIS_FO_SW_VOR2_DN, false);
                            break;
                        case "laminar/B738/EFIS_control/fo/minimums":
                            SyncroHW_Switch2P_WithXplane(CompDen.EFIS_CPT_SW_MINS, value, ZiboCommands.B738_EFIS_FO_ROT_MINS_UP, ZiboCommands.B738_EFIS_FO_ROT_MINS_DN, false, true);
                            break;
                        case "laminar/B738/EFIS_control/fo/baro_in_hpa":
                            SyncroHW_Switch2P_WithXplane(CompDen.EFIS_CPT_SW_BARO, value, ZiboCommands.B738_EFIS_FO_ROT_BARO_UP, ZiboCommands.B738_EFIS_FO_ROT_BARO_DN, true, true);
                            break;
                        // The FO range and mode cases write the same fields as the captain cases.
                        // The FO input handler does not read those fields; it queries the
                        // connector instead.
                        case "laminar/B738/EFIS/fo/map_range":
                            this.range_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.EFIS_CPT_ROT_RANGE, value, ZiboCommands.B738_EFIS_FO_ROT_RANGE_UP, ZiboCommands.B738_EFIS_FO_ROT_RANGE_DN, true);
                            break;
                        case "laminar/B738/EFIS_control/fo/map_mode_pos":
                            this.mode_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.EFIS_CPT_ROT_MODE, value, ZiboCommands.B738_EFIS_FO_ROT_MODE_UP, ZiboCommands.B738_EFIS_FO_ROT_MODE_DN, true);
                            break;
                        default:
                            break;
                    }
                    #endregion

                    // Base runs after the EFIS cases, for every dataref, whether or not it matched
                    // a case.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception oEx)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, oEx.Message, oEx.TargetSite), false));
            }
        }

        /// <summary>
        /// Entry point for pin changes on the X-Plane path. It needs a connector, Enabled and a
        /// non-null LocalEP; otherwise the change is dropped without a log entry. Location Capt
        /// goes to the captain handler, and any other location goes to the FO handler. Exceptions
        /// rethrown by those handlers are caught and logged here.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null && Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        if (this.Location == ModLoc.Capt)
                            ManageSimCardDigInputXPCapSide(oPin);
                        else
                            ManageSimCardDigInputXPFoSide(oPin);
                    }
                }
            }
            catch (Exception oEx)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, oEx.Message, oEx.TargetSite), false));
            }
        }

        /// <summary>
        /// Maps captain-side pin changes to X-Plane commands. It repeats its caller's connector,
        /// Enabled and LocalEP checks. Component IDs with no case, such as PRSU, are ignored.
        /// </summary>
        void ManageSimCardDigInputXPCapSide(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null && Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            // A pushbutton sends one command when its pin reads false and sends
                            // nothing on the opposite transition. A full press-and-release cycle,
                            // which passes through both states once, therefore issues one command.
                            case CompDen.EFIS_CPT_PB_WXR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_WXR);
                                break;
                            case CompDen.EFIS_CPT_PB_STA:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_STA);
                                break;
                            case CompDen.EFIS_CPT_PB_WPT:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_WPT);
                                break;
                            case CompDen.EFIS_CPT_PB_ARPT:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_ARPT);
                                break;
                            case CompDen.EFIS_CPT_PB_DATA:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_DATA);
                                break;
                            case CompDen.EFIS_CPT_PB_POS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_POS);
                                break;
                            case CompDen.EFIS_CPT_PB_TERR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_TERR);
                                break;
                            case CompDen.EFIS_CPT_PB_RST:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_RST);
                                break;
                            case CompDen.EFIS_CPT_PB_CTR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_CTR);
                                break;
                            case CompDen.EFIS_CPT_PB_TFC:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_TFC);
                                break;
                            case CompDen.EFIS_CPT_PB_STD:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_STD);
                                break;
                            case CompDen.EFIS_CPT_PB_MTRS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_MTRS);
                                break;
                            case CompDen.EFIS_CPT_PB_FPV:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_PB_FPV);
                                break;
                            // VOR switches go to SendXP_SW3P_Pos with the DN command first and the
                            // UP command second. This is the reverse of the order given to the
                            // sync helper in ReceiveDataFromXplaneServer.
                            case CompDen.EFIS_CPT_SW_VOR1:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_CAP_SW_VOR1_DN, ZiboCommands.B738_EFIS_CAP_SW_VOR1_UP);
                                break;
                            case CompDen.EFIS_CPT_SW_VOR2:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_CAP_SW_VOR2_DN, ZiboCommands.B738_EFIS_CAP_SW_VOR2_UP);
                                break;
                            // MINS and BARO send on both transitions. A false pin sends the UP
                            // command and a true pin sends the DN command.
                            case CompDen.EFIS_CPT_SW_MINS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_ROT_MINS_UP);
                                else
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_ROT_MINS_DN);
                                break;
                            case CompDen.EFIS_CPT_SW_BARO:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_ROT_BARO_UP);
                                else
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_CAP_ROT_BARO_DN);
                                break;

                            // Selector inputs use SendXP_RotPos3 with the position field by ref.
                            // The helper reads the value last received from X-Plane, or 0 before
                            // any update, and any change it writes to the field is kept for the
                            // next pin.
                            case CompDen.EFIS_CPT_ROT_MODE:
                                SendXP_RotPos3(oPin, ref this.mode_RotPrevPos, ZiboCommands.B738_EFIS_CAP_ROT_MODE_UP, ZiboCommands.B738_EFIS_CAP_ROT_MODE_DN);
                                break;
                            case CompDen.EFIS_CPT_ROT_RANGE:
                                SendXP_RotPos3(oPin, ref this.range_RotPrevPos, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_UP, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_DN);
                                break;
                            // Encoders pass their component ID and the pin to SendXP_EncCommand,
                            // which is given both the UP and DN commands to choose from.
                            case CompDen.EFIS_CPT_ENC_DH:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_CAP_ENC_DH_UP, ZiboCommands.B738_EFIS_CAP_ENC_DH_DN);
                                break;
                            case CompDen.EFIS_CPT_ENC_BARO:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_CAP_ENC_BARO_UP, ZiboCommands.B738_EFIS_CAP_ENC_BARO_DN);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The catch only rethrows. Exceptions therefore reach ManageSimCardDigInputXP,
                // which logs them.
                throw;
            }
        }

        /// <summary>
        /// FO-side counterpart of the captain handler. The same component IDs map to the FO command
        /// set, with the same pushbutton, VOR, MINS, BARO and encoder handling.
        /// </summary>
        void ManageSimCardDigInputXPFoSide(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null && Enabled)
                {
                    if (this.moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.EFIS_CPT_PB_WXR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_WXR);
                                break;
                            case CompDen.EFIS_CPT_PB_STA:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_STA);
                                break;
                            case CompDen.EFIS_CPT_PB_WPT:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_WPT);
                                break;
                            case CompDen.EFIS_CPT_PB_ARPT:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_ARPT);
                                break;
                            case CompDen.EFIS_CPT_PB_DATA:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_DATA);
                                break;
                            case CompDen.EFIS_CPT_PB_POS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_POS);
                                break;
                            case CompDen.EFIS_CPT_PB_TERR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_TERR);
                                break;
                            case CompDen.EFIS_CPT_PB_RST:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_RST);
                                break;
                            case CompDen.EFIS_CPT_PB_CTR:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_CTR);
                                break;
                            case CompDen.EFIS_CPT_PB_TFC:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_TFC);
                                break;
                            case CompDen.EFIS_CPT_PB_STD:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_STD);
                                break;
                            case CompDen.EFIS_CPT_PB_MTRS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_MTRS);
                                break;
                            case CompDen.EFIS_CPT_PB_FPV:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_PB_FPV);
                                break;
                            case CompDen.EFIS_CPT_SW_VOR1:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_FO_SW_VOR1_DN, ZiboCommands.B738_EFIS_FO_SW_VOR1_UP);
                                break;
                            case CompDen.EFIS_CPT_SW_VOR2:
                                SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_FO_SW_VOR2_DN, ZiboCommands.B738_EFIS_FO_SW_VOR2_UP);
                                break;
                            case CompDen.EFIS_CPT_SW_MINS:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_ROT_MINS_UP);
                                else
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_ROT_MINS_DN);
                                break;
                            case CompDen.EFIS_CPT_SW_BARO:
                                if (!oPin.State)
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_ROT_BARO_UP);
                                else
                                    this.moXPConnector?.SendCommand(ZiboCommands.B738_EFIS_FO_ROT_BARO_DN);
                                break;

                            // Unlike the captain side, the current selector position is read from
                            // the connector on every pin change instead of from the stored field.
                            // SendXP_RotPos receives that value by value, so nothing is written
                            // back.
                            case CompDen.EFIS_CPT_ROT_MODE:
                                // Declared in the mode case but also assigned and used in the
                                // range case, because all sections of a switch share one scope.
                                // Each case assigns it before use.
                                float fCurRotState;

                                fCurRotState = this.moXPConnector.GetDataRefVal("laminar/B738/EFIS_control/fo/map_mode_pos");
                                SendXP_RotPos(oPin, fCurRotState, ZiboCommands.B738_EFIS_FO_ROT_MODE_UP, ZiboCommands.B738_EFIS_FO_ROT_MODE_DN);
                                break;
                            case CompDen.EFIS_CPT_ROT_RANGE:
                                fCurRotState = this.moXPConnector.GetDataRefVal("laminar/B738/EFIS/fo/map_range");
                                SendXP_RotPos(oPin, fCurRotState, ZiboCommands.B738_EFIS_FO_ROT_RANGE_UP, ZiboCommands.B738_EFIS_FO_ROT_RANGE_DN);
                                break;
                            case CompDen.EFIS_CPT_ENC_DH:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_FO_ENC_DH_UP, ZiboCommands.B738_EFIS_FO_ENC_DH_DN);
                                break;
                            case CompDen.EFIS_CPT_ENC_BARO:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_FO_ENC_BARO_UP, ZiboCommands.B738_EFIS_FO_ENC_BARO_DN);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown to the caller's logging catch, as on the captain side.
                throw;
            }
        }

        /// <summary>
        /// Delegates entirely to base; no EFIS-specific teardown happens here.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            return;
        }

        /// <summary>
        /// Brings hardware components in line with FS2020 variable updates, while Enabled. Base
        /// runs first and is passed null instead of the incoming AllPmdgData list. Fields for both
        /// seats are handled whatever this panel's Location is. Fields with no case are left to
        /// base alone.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, String sVal, List<PmdgData> AllPmdgData = null)
        {
            if (Enabled)
            {
                base.ReceivePmdgDataFromFS2020Server(sField, sVal, null);

                #region PMDG EvtId reception
                switch (sField)
                {
                    // Fields ending in _0 pair with the CPT events and fields ending in _1 with
                    // the FO events. Both drive the same EFIS_CPT component IDs.
                    case PMDG_NG3_SimVar.EFIS_VORADFSel1_0:
                        SyncroSC_ToggleSW_3P(CompDen.EFIS_CPT_SW_VOR1, sVal, PMDGEvents.EVT_EFIS_CPT_VOR_ADF_SELECTOR_L, 1);
                        break;
                    case PMDG_NG3_SimVar.EFIS_VORADFSel2_0:
                        SyncroSC_ToggleSW_3P(CompDen.EFIS_CPT_SW_VOR2, sVal, PMDGEvents.EVT_EFIS_CPT_VOR_ADF_SELECTOR_R, 1);
                        break;
                    // The MINS and BARO cases do not pass sVal. They pass only the event, a flag
                    // (true for MINS, false for BARO) and 1.
                    case PMDG_NG3_SimVar.EFIS_MinsSelBARO_0:
                        SyncroSC_ToggleSW_2P(CompDen.EFIS_CPT_SW_MINS, PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RADIO_BARO, true, 1);
                        break;
                    case PMDG_NG3_SimVar.EFIS_BaroSelHPA_0:
                        SyncroSC_ToggleSW_2P(CompDen.EFIS_CPT_SW_BARO, PMDGEvents.EVT_EFIS_CPT_BARO_IN_HPA, false, 1);
                        break;
                    // Selector positions pass sVal along with the event and true, while the switch
                    // helpers take a trailing 1 instead.
                    case PMDG_NG3_SimVar.EFIS_ModeSel_0:
                        SyncroSC_RotPos(CompDen.EFIS_CPT_ROT_MODE, sVal, PMDGEvents.EVT_EFIS_CPT_MODE, true);
                        break;
                    case PMDG_NG3_SimVar.EFIS_RangeSel_0:
                        SyncroSC_RotPos(CompDen.EFIS_CPT_ROT_RANGE, sVal, PMDGEvents.EVT_EFIS_CPT_RANGE, true);
                        break;
                    case PMDG_NG3_SimVar.EFIS_VORADFSel1_1:
                        SyncroSC_ToggleSW_3P(CompDen.EFIS_CPT_SW_VOR1, sVal, PMDGEvents.EVT_EFIS_FO_VOR_ADF_SELECTOR_L, 1);
                        break;
                    case PMDG_NG3_SimVar.EFIS_VORADFSel2_1:
                        SyncroSC_ToggleSW_3P(CompDen.EFIS_CPT_SW_VOR2, sVal, PMDGEvents.EVT_EFIS_FO_VOR_ADF_SELECTOR_R, 1);
                        break;
                    // The FO MINS and BARO syncs are skipped while mbMinsBaroSync is true. The
                    // matching captain cases have no such check.
                    case PMDG_NG3_SimVar.EFIS_MinsSelBARO_1:
                        if (!this.mbMinsBaroSync)
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_CPT_SW_MINS, PMDGEvents.EVT_EFIS_FO_MINIMUMS_RADIO_BARO, true, 1);
                        break;
                    case PMDG_NG3_SimVar.EFIS_BaroSelHPA_1:
                        if (!this.mbMinsBaroSync)
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_CPT_SW_BARO, PMDGEvents.EVT_EFIS_FO_BARO_IN_HPA, false, 1);
                        break;
                    case PMDG_NG3_SimVar.EFIS_ModeSel_1:
                        SyncroSC_RotPos(CompDen.EFIS_CPT_ROT_MODE, sVal, PMDGEvents.EVT_EFIS_FO_MODE, true);
                        break;
                    case PMDG_NG3_SimVar.EFIS_RangeSel_1:
                        SyncroSC_RotPos(CompDen.EFIS_CPT_ROT_RANGE, sVal, PMDGEvents.EVT_EFIS_FO_RANGE, true);
                        break;
                }
                #endregion
            }
        }

        /// <summary>
        /// While Enabled, turns a pin change into one FS2020 event with a parameter, after base has
        /// handled the pin. Each case picks iEvtId and iParam by seat, and the single send at the
        /// end fires only if iEvtId is non-zero. When disabled, neither base nor any event runs.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Zero means no event. A case that should stay silent either leaves it at 0 or resets
            // it to 0.
            PMDGEvents iEvtId = 0;
            uint iParam = 0;

            if (Enabled)
            {
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    #region Common
                    // For pushbuttons the event is chosen only when the pin reads false. iParam is
                    // set to 1 in both states, but on the other transition iEvtId is still 0, so
                    // nothing is sent. Any Location other than Capt uses the FO event.
                    case CompDen.EFIS_CPT_PB_WXR:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_WXR;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_WXR;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_STA:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_STA;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_STA;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_WPT:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_WPT;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_WPT;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_ARPT:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_ARPT;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_ARPT;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_DATA:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_DATA;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_DATA;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_POS:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_POS;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_POS;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_TERR:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_TERR;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_TERR;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_RST:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RST;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_MINIMUMS_RST;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_CTR:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_MODE_CTR;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_MODE_CTR;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_TFC:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_RANGE_TFC;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_RANGE_TFC;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_STD:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_BARO_STD;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_BARO_STD;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_MTRS:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_MTRS;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_MTRS;
                        }
                        iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_PB_FPV:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_FPV;
                            else
                                iEvtId = PMDGEvents.EVT_EFIS_FO_FPV;
                        }
                        iParam = 1;
                        break;

                    // VOR switches send on every transition. The parameter comes from
                    // SetValSC_ToggleSW_3P, based on the pin.
                    case CompDen.EFIS_CPT_SW_VOR1:
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_VOR_ADF_SELECTOR_L;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_VOR_ADF_SELECTOR_L;
                        iParam = SetValSC_ToggleSW_3P(oPin);
                        break;
                    case CompDen.EFIS_CPT_SW_VOR2:
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_VOR_ADF_SELECTOR_R;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_VOR_ADF_SELECTOR_R;
                        iParam = SetValSC_ToggleSW_3P(oPin);
                        break;
                    // Encoders send through SendSC_EncoderEvt with the seat's event and true.
                    // iParam is not used for them.
                    case CompDen.EFIS_CPT_ENC_DH:
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_MINIMUMS;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_MINIMUMS;
                        SendSC_EncoderEvt(oPin, iEvtId, true);
                        iEvtId = 0;
                        break;
                    case CompDen.EFIS_CPT_ENC_BARO:
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_BARO;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_BARO;
                        SendSC_EncoderEvt(oPin, iEvtId, true);
                        iEvtId = 0;
                        break;
                    #endregion

                    #region Boeing
                    // Each seat sends its own MINS and BARO event.
                    case CompDen.EFIS_CPT_SW_MINS:
                        // MINS sends 0 when the pin reads false and 1 when it reads true.
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RADIO_BARO;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_MINIMUMS_RADIO_BARO;
                        if (!oPin.State)
                            iParam = 0;
                        else
                            iParam = 1;
                        break;
                    case CompDen.EFIS_CPT_SW_BARO:
                        if (Location == ModLoc.Capt)
                            iEvtId = PMDGEvents.EVT_EFIS_CPT_BARO_IN_HPA;
                        else
                            iEvtId = PMDGEvents.EVT_EFIS_FO_BARO_IN_HPA;
                        // BARO inverts the MINS mapping: false sends 1 and true sends 0. Both
                        // switches send on every transition.
                        if (!oPin.State)
                            iParam = 1;
                        else
                            iParam = 0;
                        break;

                    // Only a pin going false picks a mode event. The parameter comes from which
                    // pin changed: an offset minus the pin number, 52 for captain and 20 for FO.
                    // For example, captain pin 50 gives 52 - 50 = 2, and FO pin 18 gives 20 - 18 =
                    // 2.
                    case CompDen.EFIS_CPT_ROT_MODE:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                            {
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_MODE;
                                iParam = 52 - oPin.IOPinNo;
                            }
                            else
                            {
                                iEvtId = PMDGEvents.EVT_EFIS_FO_MODE;
                                iParam = 20 - oPin.IOPinNo;
                            }
                        }
                        break;
                    // Range uses an offset of 64 for captain and 32 for FO. Captain pin 60 gives
                    // 64 - 60 = 4, and FO pin 29 gives 32 - 29 = 3. A pin going true leaves iEvtId
                    // at 0, so nothing is sent.
                    case CompDen.EFIS_CPT_ROT_RANGE:
                        if (!oPin.State)
                        {
                            if (Location == ModLoc.Capt)
                            {
                                iEvtId = PMDGEvents.EVT_EFIS_CPT_RANGE;
                                iParam = 64 - oPin.IOPinNo;
                            }
                            else
                            {
                                iEvtId = PMDGEvents.EVT_EFIS_FO_RANGE;
                                iParam = 32 - oPin.IOPinNo;
                            }
                        }
                        break;
                    #endregion
                }

                #region Evt Sending
                // Only cases that picked an event reach the simulator. These are released
                // pushbuttons, switch and selector changes, and the MINS and BARO
                // switches. Encoder cases send their own event and then clear iEvtId, so nothing
                // is sent twice.
                if (iEvtId > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvtId, iParam));
                #endregion
            }
        }
    }
}
