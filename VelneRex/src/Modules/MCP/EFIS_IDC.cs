/*
 * Connects one EFIS control panel module, left or right, to several simulator links in both
 * directions. Board pin changes come in through ManageSimCardDigInputXP,
 * ManageSimCardDigInputFS2020 or the static MapIFlyInput. Each of these turns a component ID and
 * pin state into a command, event or panel command for this side. In the other direction,
 * ReceiveDataFromXplaneServer and ReceivePmdgDataFromFS2020Server pass simulator values to
 * base-class sync helpers so the switches and rotaries stay in step. Location is fixed at
 * construction and picks captain or first-officer commands everywhere, while AddComps decides
 * which components exist for the configured aircraft.
 */
using System;
using System.Collections.Generic;
using VelneRex.Events;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using System.Linq;
using XPGartevoConnector;

namespace VelneRex.Modules.MCP
{
    public class EFIS_IDC : SimMod_IDC
    {
        /// <summary>
        /// Parameter sent with every pushbutton event in ManageSimCardDigInputFS2020. It is passed
        /// through unchanged and does not depend on the pin state.
        /// </summary>
        private const uint EFIS_PB_PRESS = 536870912;

        /// <summary>
        /// Gives the button name that MapIFlyInput sends for each pushbutton component ID. An ID
        /// missing from this table makes MapIFlyInput return null for that button. CTR, TFC and VSD
        /// have entries here even though AddComps adds them only for some aircraft, so an entry
        /// does not mean the component exists on this module.
        /// </summary>
        private static readonly Dictionary<CompDen, string> EfisButtons = new Dictionary<CompDen, string>
        {
            [CompDen.EFIS_MINS_RST] = "MINS_RST",
            [CompDen.EFIS_BARO_STD] = "BARO_STD",
            [CompDen.EFIS_MTRS] = "MTRS",
            [CompDen.EFIS_FPV] = "FPV",
            [CompDen.EFIS_CTR] = "CTR",
            [CompDen.EFIS_TFC] = "TFC",
            [CompDen.EFIS_WXR] = "WXR",
            [CompDen.EFIS_STA] = "STA",
            [CompDen.EFIS_WPT] = "WPT",
            [CompDen.EFIS_ARPT] = "ARPT",
            [CompDen.EFIS_DATA] = "DATA",
            [CompDen.EFIS_POS] = "POS",
            [CompDen.EFIS_TERR] = "TERR",
            [CompDen.EFIS_VSD] = "VSD",
        };

        public override bool SupportsIFly
        {
            // True only when Type agrees with Location, which the constructor sets up for Left and
            // Right. A module at any other location keeps the Type the base class gave it, so this
            // returns false.
            get { return (Type == SimModType.EFIS_MCP_L && Location == ModLoc.Left) || (Type == SimModType.EFIS_MCP_R && Location == ModLoc.Right); }
        }

        /// <summary>
        /// Returns false for every pin and position.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position) => false;

        /// <summary>
        /// Passes this module's Location plus the pin's component ID, type, pin denomination, state
        /// and tag to MapIFlyInput. The live input path and any direct static caller therefore
        /// build the same command for the same input.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
            MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Turns one input change into an IFly panel command, or null when the input has no
        /// mapping. It keeps no state. It checks the component type in a fixed order (EFIS
        /// pushbutton, Encoder, Rotary, Switch), and every combination it does not recognise ends
        /// in null instead of throwing. direction is read only for encoders, tag only for rotaries,
        /// and position only for the VOR switches.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            // Only the two sides have a panel, so any other location returns null before any
            // string is built.
            if (location != ModLoc.Left && location != ModLoc.Right) return null;
            // Panel id passed to every IFlyMapping.Create call: Left gives "INSTRUMENT_EFIS_L_"
            // and Right gives "INSTRUMENT_EFIS_R_".
            string panelId = "INSTRUMENT_EFIS_" + (location == ModLoc.Left ? "L_" : "R_");

            if (type == CompType.EFIS)
            {
                // Buttons act only on a false state, so one press cycle gives one command. A true
                // state, or an ID missing from EfisButtons, returns null.
                if (state || !EfisButtons.TryGetValue(id, out string button)) return null;
                // Pushbutton commands use the two-argument Create, with no value and no trailing
                // flag.
                return IFly.IFlyMapping.Create(panelId, button);
            }
            if (type == CompType.Encoder)
            {
                // Only the two encoder signal pins count, and only steps of one or two in either
                // direction. The default direction of 0 returns null, as does any magnitude of
                // three or more.
                if ((pin != CompPinDen.EFIS_ENC_EA && pin != CompPinDen.EFIS_ENC_EB)
                    || (direction != -2 && direction != -1 && direction != 1 && direction != 2)) return null;
                // The sign alone picks INC or DEC; the size of the step is used below only for DH.
                bool up = direction > 0;
                string value;
                // EFIS_ENC_RANGE is handled here as an Encoder and again below as a Rotary.
                // AddComps wires it as a KY040 encoder on FF777 and as a rotary on ZB738, so both
                // forms need a mapping.
                switch (id)
                {
                    case CompDen.EFIS_ENC_DH: value = "MINS_"; break;
                    case CompDen.EFIS_ENC_BARO: value = "BARO_"; break;
                    case CompDen.EFIS_ENC_RANGE: value = "RANGE_"; break;
                    default: return null;
                }
                // The suffix completes the command name, for example "BARO_" plus a negative
                // direction gives "BARO_DEC".
                value += up ? "INC" : "DEC";
                // The step size is sent only for DH. For example, direction -2 on EFIS_ENC_DH
                // gives "MINS_DEC" with value 2, while direction 2 on EFIS_ENC_BARO gives
                // "BARO_INC" with value 0.
                return IFly.IFlyMapping.Create(panelId, value, id == CompDen.EFIS_ENC_DH ? Math.Abs(direction) : 0);
            }
            if (type == CompType.Rotary)
            {
                // Highest zero-based detent index accepted from the pin tag for this rotary.
                int maximum;
                switch (id)
                {
                    case CompDen.EFIS_ENC_RANGE: maximum = 7; break;
                    case CompDen.EFIS_ENC_MODE: maximum = 3; break;
                    default: return null;
                }
                // Rotary positions are read from the tag, not from direction or position. The
                // input is dropped when the state is true, the tag is not an integer, or the index
                // is outside 0..maximum. For example, tag "8" on the range rotary returns null.
                if (state || maximum < 0 || !int.TryParse(tag, out int index) || index < 0 || index > maximum) return null;
                // Range indices are shifted up by 3 and mode indices are sent unchanged. Tag "2"
                // on the range rotary gives RANGE_SET with 5; tag "2" on the mode rotary gives
                // MODE_SET with 2. Rotary and switch commands pass true as the last argument,
                // while pushbutton and encoder commands do not pass it.
                return IFly.IFlyMapping.Create(panelId, id == CompDen.EFIS_ENC_MODE ? "MODE_SET" : "RANGE_SET",
                    id == CompDen.EFIS_ENC_RANGE ? index + 3 : index, true);
            }
            // Any component type other than the four above has no mapping.
            if (type != CompType.Switch) return null;
            // The VOR switches have three positions. Either throw pin is accepted, and position 0,
            // 1 or 2 is passed on unchanged. VOR1 maps to LEFT_VORADF_SET and VOR2 to
            // RIGHT_VORADF_SET.
            if (id == CompDen.EFIS_SW_VOR1 || id == CompDen.EFIS_SW_VOR2)
            {
                if ((pin != CompPinDen.EFIS_SW_3P_X && pin != CompPinDen.EFIS_SW_3P_Y) || position < 0 || position > 2) return null;
                return IFly.IFlyMapping.Create(panelId, id == CompDen.EFIS_SW_VOR1 ? "LEFT_VORADF_SET" : "RIGHT_VORADF_SET", position, true);
            }
            // Two-position switches count only on their R pin. Unlike pushbuttons, both states
            // produce a command here, so a true state is not ignored.
            if (pin != CompPinDen.EFIS_SW_2P_R) return null;
            // A true state selects the BARO minimums reference and a false state the RADIO one.
            if (id == CompDen.EFIS_SW_MINS) return IFly.IFlyMapping.Create(panelId, state ? "MINS_REF_BARO" : "MINS_REF_RADIO", 0, true);
            // A true state gives BARO_REF_IN and a false state BARO_REF_HPA. Any other switch ID
            // falls through to the null below.
            if (id == CompDen.EFIS_SW_BARO) return IFly.IFlyMapping.Create(panelId, state ? "BARO_REF_IN" : "BARO_REF_HPA", 0, true);
            return null;
        }

        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
        }

        /// <summary>
        /// Passes every argument to the base unchanged, then sets the display name and the Type for
        /// this side. The XP connector defaults to null; in that case ManageSimCardDigInputXP does
        /// nothing for this module.
        /// </summary>
        public EFIS_IDC(CylaRix oCylaRix,
                 Aircraft iSimMod,
                 IdcModCfg oIdcMod,
                 string sRef,
                 SimMod_SCEth oFatherEthMod,
                 XPlaneConnector oXPConnector = null) : base(oCylaRix,
                                                                 iSimMod,
                                                                 oIdcMod,
                                                                 sRef,
                                                                 oFatherEthMod,
                                                                 oXPConnector)
        {
            Denomination = "EFIS";

            // Location is taken from the config object. Only Left and Right set Type, and
            // SupportsIFly later compares Type against it.
            if (oIdcMod.Location == ModLoc.Left)
            {
                Type = SimModType.EFIS_MCP_L;
            }
            else if (oIdcMod.Location == ModLoc.Right)
            {
                Type = SimModType.EFIS_MCP_R;
            }  

            // Both stored rotary positions start at 0 until the first range or mode dataref
            // arrives in ReceiveDataFromXplaneServer.
            range_RotPrevPos = 0;
            mode_RotPrevPos = 0;
            // Starts false, so the first-officer MINS and BARO updates in
            // ReceivePmdgDataFromFS2020Server go ahead.
            mbMinsBaroSync = false;
        }

        /// <summary>
        /// Last known simulator positions of the range and mode controls.
        /// ReceiveDataFromXplaneServer overwrites them on each matching dataref, and the captain
        /// input path passes them by ref to SendXP_RotPos3. Captain and first-officer datarefs
        /// write the same two fields. That holds together because SubscribeXP subscribes only one
        /// side's datarefs per module.
        /// </summary>
        private float range_RotPrevPos, mode_RotPrevPos;
        /// <summary>
        /// While this is true, ReceivePmdgDataFromFS2020Server returns early on the first-officer
        /// MINS and BARO fields without syncing those switches.
        /// </summary>
        private bool mbMinsBaroSync;

        /// <summary>
        /// Registers the physical components for the current aircraft and board version. Every
        /// aircraft gets the common pushbuttons, both VOR switches, the mode rotary and the DH and
        /// BARO encoders. CTR, TFC, the MINS and BARO switches and the range control are added only
        /// for ZB738 and FF777, and VSD only for FF777. Any other SimModel therefore has no range
        /// control at all.
        /// </summary>
        public override void AddComps()
        {
            EncoderType oEncoderType;
            // The encoder part depends on substrings of Version. "V1", "V2" or "V3" select
            // EC12E24, and anything else selects EVQWGD001. The checks run in order, so the first
            // matching substring wins.
            if (Version.Contains("V1"))
            {
                oEncoderType = EncoderType.EC12E24;
            }
            else if (Version.Contains("V2"))
            {
                oEncoderType = EncoderType.EC12E24;
            }
            else if (Version.Contains("V3"))
            {
                oEncoderType = EncoderType.EC12E24;
            }
            else 
            {
                oEncoderType = EncoderType.EVQWGD001;
            }

            AddComp( CompDen.EFIS_MINS_RST, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_BARO_STD, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_WXR, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_STA, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_WPT, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_ARPT, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_DATA, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_POS, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_TERR, CompType.EFIS, PushbuttonType.PBs);
            // VSD is added only on FF777, though EfisButtons has a name for it whatever the
            // aircraft.
            if (SimModel == Aircraft.FF777)
            {
                AddComp(CompDen.EFIS_VSD, CompType.EFIS, PushbuttonType.PBs);
            }
            AddComp( CompDen.EFIS_FPV, CompType.EFIS, PushbuttonType.PBs);
            AddComp( CompDen.EFIS_MTRS, CompType.EFIS, PushbuttonType.PBs);

            AddComp( CompDen.EFIS_SW_VOR1, CompType.Switch, SwitchType.TS3P);
            AddComp( CompDen.EFIS_SW_VOR2, CompType.Switch, SwitchType.TS3P);

            AddComp( CompDen.EFIS_ENC_MODE, CompType.Rotary, RotaryType.NoInc_101);

            AddComp( CompDen.EFIS_ENC_DH, CompType.Encoder, oEncoderType);
            AddComp( CompDen.EFIS_ENC_BARO, CompType.Encoder, oEncoderType);

            // The form of the range control depends on the aircraft. ZB738 gets a NoInc_101
            // rotary, read through tags; FF777 gets a KY040 encoder, read through direction. This
            // choice decides which branch of MapIFlyInput and ManageSimCardDigInputFS2020 handles
            // range input.
            switch (SimModel)
            {
                case Aircraft.ZB738:
                    AddComp( CompDen.EFIS_ENC_RANGE, CompType.Rotary, RotaryType.NoInc_101);
                    break;
                case Aircraft.FF777:
                    // FF777 adds CTR, TFC and both two-position switches here. ZB738 adds the same
                    // four in the block after the switch, so the two aircraft differ only in the
                    // form of the range control and in VSD.
                    AddComp( CompDen.EFIS_CTR, CompType.EFIS, PushbuttonType.PBs);
                    AddComp( CompDen.EFIS_TFC, CompType.EFIS, PushbuttonType.PBs);
                    AddComp( CompDen.EFIS_SW_MINS, CompType.Switch, SwitchType.TS2P);
                    AddComp( CompDen.EFIS_SW_BARO, CompType.Switch, SwitchType.TS2P);
                    AddComp( CompDen.EFIS_ENC_RANGE, CompType.Encoder, EncoderType.KY040);
                    break;
            }

            // Same four components as the FF777 branch, added for ZB738 after its range rotary.
            if (SimModel == Aircraft.ZB738)
            {
                AddComp( CompDen.EFIS_CTR, CompType.EFIS, PushbuttonType.PBs);
                AddComp( CompDen.EFIS_TFC, CompType.EFIS, PushbuttonType.PBs);
                AddComp( CompDen.EFIS_SW_MINS, CompType.Switch, SwitchType.TS2P);
                AddComp( CompDen.EFIS_SW_BARO, CompType.Switch, SwitchType.TS2P);
            }                         
        }

        /// <summary>
        /// Subscribes this side's six datarefs (minimums, baro, both VOR switches, map range and
        /// map mode), each with the argument 25, then lets the base add its own. A location other
        /// than Left or Right subscribes none of these here.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.Left:
                    SubscribeXP( ZiboDataRefs.B738_EFIS_control_cpt_minimums, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_CapBARO, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_CaptVor1OffPos, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_CaptVor2OffPos, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_CaptMapRange, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_control_capt_map_mode_pos, 25);
                    break;
                case ModLoc.Right:
                    SubscribeXP( ZiboDataRefs.B738_EFIS_control_fo_minimums, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_FoBARO, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_FoVor1OffPos, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_FoVor2OffPos, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_FoMapRange, 25);
                    SubscribeXP( ZiboDataRefs.B738_EFIS_control_fo_map_mode_pos, 25);
                    break;
            }

            base.SubscribeXP();
        }

        /// <summary>
        /// Applies one dataref update to the matching hardware component while the module is
        /// Enabled. The case labels are literal dataref paths, so each must equal the string behind
        /// the ZiboDataRefs entry subscribed in SubscribeXP, or that case is never reached.
        /// Exceptions are logged with Type and the method name and are not rethrown, so one bad
        /// update does not stop later ones.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/EFIS_control/capt/vor1_off_pos":
                            // The sync helper takes the UP command before DN, while
                            // SendXP_SW3P_Pos in the input path takes DN first. Keep each helper's
                            // own argument order when adding switches.
                            SyncroHW_Switch3P_WithXplane( CompDen.EFIS_SW_VOR1, value, ZiboCommands.B738_EFIS_CAP_SW_VOR1_UP, ZiboCommands.B738_EFIS_CAP_SW_VOR1_DN, false);
                            break;
                        case "laminar/B738/EFIS_control/capt/vor2_off_pos":
                            SyncroHW_Switch3P_WithXplane( CompDen.EFIS_SW_VOR2, value, ZiboCommands.B738_EFIS_CAP_SW_VOR2_UP, ZiboCommands.B738_EFIS_CAP_SW_VOR2_DN, false);
                            break;

                        case "laminar/B738/EFIS_control/cpt/minimums":
                            // MINS and BARO both pass true last, but their first flag differs:
                            // false for MINS and true for BARO. The first-officer cases below use
                            // the same pattern.
                            SyncroHW_Switch2P_WithXplane( CompDen.EFIS_SW_MINS, value, ZiboCommands.B738_EFIS_CAP_ROT_MINS_UP, ZiboCommands.B738_EFIS_CAP_ROT_MINS_DN, false, true);
                            break;
                        case "laminar/B738/EFIS_control/capt/baro_in_hpa":
                            SyncroHW_Switch2P_WithXplane( CompDen.EFIS_SW_BARO, value, ZiboCommands.B738_EFIS_CAP_ROT_BARO_UP, ZiboCommands.B738_EFIS_CAP_ROT_BARO_DN, true, true);
                            break;
                        case "laminar/B738/EFIS/capt/map_range":
                            // The position is stored before syncing, so the next captain rotary
                            // input in ManageSimCardDigInputXPCapSide compares against the latest
                            // simulator value.
                            range_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane( CompDen.EFIS_ENC_RANGE, value, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_UP, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_DN, true);
                            break;
                        case "laminar/B738/EFIS_control/capt/map_mode_pos":
                            mode_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane( CompDen.EFIS_ENC_MODE, value, ZiboCommands.B738_EFIS_CAP_ROT_MODE_UP, ZiboCommands.B738_EFIS_CAP_ROT_MODE_DN, true);
                            break;

                        case "laminar/B738/EFIS_control/fo/vor1_off_pos":
                            SyncroHW_Switch3P_WithXplane( CompDen.EFIS_SW_VOR1, value, ZiboCommands.B738_EFIS_FO_SW_VOR1_UP, ZiboCommands.B738_EFIS_FO_SW_VOR1_DN, false);
                            break;
                        case "laminar/B738/EFIS_control/fo/vor2_off_pos":
                            SyncroHW_Switch3P_WithXplane( CompDen.EFIS_SW_VOR2, value, ZiboCommands.B738_EFIS_FO_SW_VOR2_UP, ZiboCommands.B738_EFIS_FO_SW_VOR2_DN, false);
                            break;

                        case "laminar/B738/EFIS_control/fo/minimums":
                            SyncroHW_Switch2P_WithXplane( CompDen.EFIS_SW_MINS, value, ZiboCommands.B738_EFIS_FO_ROT_MINS_UP, ZiboCommands.B738_EFIS_FO_ROT_MINS_DN, false, true);
                            break;
                        case "laminar/B738/EFIS_control/fo/baro_in_hpa":
                            SyncroHW_Switch2P_WithXplane( CompDen.EFIS_SW_BARO, value, ZiboCommands.B738_EFIS_FO_ROT_BARO_UP, ZiboCommands.B738_EFIS_FO_ROT_BARO_DN, true, true);
                            break;
                        case "laminar/B738/EFIS/fo/map_range":
                            // First-officer updates write the same fields as captain ones. The
                            // first-officer input path ignores these fields and reads the dataref
                            // directly instead.
                            range_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane( CompDen.EFIS_ENC_RANGE, value, ZiboCommands.B738_EFIS_FO_ROT_RANGE_UP, ZiboCommands.B738_EFIS_FO_ROT_RANGE_DN, true);
                            break;
                        case "laminar/B738/EFIS_control/fo/map_mode_pos":
                            mode_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane( CompDen.EFIS_ENC_MODE, value, ZiboCommands.B738_EFIS_FO_ROT_MODE_UP, ZiboCommands.B738_EFIS_FO_ROT_MODE_DN, true);
                            break;
                    }

                    // The base handler runs for every dataref, matched or not, after the
                    // side-specific sync.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type + ": " + "ReceiveDataFromXplaneServer" + ": " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Entry point for board input on the XP path. It acts only when there is a connector, the
        /// module is Enabled and the connector reports a local endpoint; otherwise the input is
        /// dropped. Left goes to the captain handler and every other location to the first-officer
        /// handler. Exceptions rethrown by those handlers are logged here.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (Enabled)
                    {
                        if (moXPConnector?.LocalEP() != null)
                        {
                            if (Location == ModLoc.Left)
                            {
                                ManageSimCardDigInputXPCapSide(oPin);
                            }
                            else
                            {
                                ManageSimCardDigInputXPFoSide(oPin);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type + ": " + "ManageSimCardDigInputXP" + ": " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Turns one captain pin change into ZiboCommands. It repeats the caller's guards, so
        /// calling it directly without a connector, while disabled or without a local endpoint does
        /// nothing. Exceptions go up to ManageSimCardDigInputXP, which logs them.
        /// </summary>
        private void ManageSimCardDigInputXPCapSide(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (Enabled)
                    {
                        if (moXPConnector?.LocalEP() != null)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                // Each pushbutton sends its command only when the pin state
                                // becomes false. The true change sends nothing, so one press cycle
                                // sends one command.
                                case CompDen.EFIS_WXR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_WXR);
                                    break;

                                case CompDen.EFIS_STA:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_STA);
                                    break;

                                case CompDen.EFIS_WPT:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_WPT);
                                    break;

                                case CompDen.EFIS_ARPT:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_ARPT);
                                    break;

                                case CompDen.EFIS_DATA:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_DATA);
                                    break;

                                case CompDen.EFIS_POS:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_POS);
                                    break;

                                case CompDen.EFIS_TERR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_TERR);
                                    break;

                                case CompDen.EFIS_MINS_RST:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_RST);
                                    break;

                                case CompDen.EFIS_CTR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_CTR);
                                    break;

                                case CompDen.EFIS_TFC:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_TFC);
                                    break;

                                case CompDen.EFIS_BARO_STD:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_STD);
                                    break;

                                case CompDen.EFIS_MTRS:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_MTRS);
                                    break;

                                case CompDen.EFIS_FPV:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_PB_FPV);
                                    break;

                                // Three-position switches pass the pin with the DN command before
                                // UP. This is the reverse of the order given to the sync helper in
                                // ReceiveDataFromXplaneServer.
                                case CompDen.EFIS_SW_VOR1:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_CAP_SW_VOR1_DN, ZiboCommands.B738_EFIS_CAP_SW_VOR1_UP);
                                    break;

                                case CompDen.EFIS_SW_VOR2:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_CAP_SW_VOR2_DN, ZiboCommands.B738_EFIS_CAP_SW_VOR2_UP);
                                    break;

                                // Two-position switches send on both changes: false sends MINS_UP
                                // and true sends MINS_DN. The BARO switch below uses the same
                                // polarity with its own commands.
                                case CompDen.EFIS_SW_MINS:
                                    if (oPin.State == false)
                                    {                                              
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_ROT_MINS_UP);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_ROT_MINS_DN);
                                    }
                                    break;

                                case CompDen.EFIS_SW_BARO:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_ROT_BARO_UP);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_CAP_ROT_BARO_DN);
                                    }
                                    break;

                                // Captain rotaries compare against the stored field passed by ref,
                                // which ReceiveDataFromXplaneServer keeps current from the
                                // simulator.
                                case CompDen.EFIS_ENC_MODE:
                                    SendXP_RotPos3(oPin, ref mode_RotPrevPos, ZiboCommands.B738_EFIS_CAP_ROT_MODE_UP, ZiboCommands.B738_EFIS_CAP_ROT_MODE_DN);
                                    break;

                                case CompDen.EFIS_ENC_RANGE:
                                    SendXP_RotPos3(oPin, ref range_RotPrevPos, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_UP, ZiboCommands.B738_EFIS_CAP_ROT_RANGE_DN);                                    
                                    break;

                                // Encoders pass the component ID and the pin to SendXP_EncCommand,
                                // with UP before DN.
                                case CompDen.EFIS_ENC_DH:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_CAP_ENC_DH_UP, ZiboCommands.B738_EFIS_CAP_ENC_DH_DN);
                                    break;

                                case CompDen.EFIS_ENC_BARO:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_CAP_ENC_BARO_UP, ZiboCommands.B738_EFIS_CAP_ENC_BARO_DN);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged so that ManageSimCardDigInputXP logs it under its own method
                // name.
                throw;
            }
        }

        /// <summary>
        /// Mirror of the captain handler using first-officer commands, with the same behaviour for
        /// pushbuttons, switches and encoders. The mode and range rotaries are handled differently.
        /// Each input reads the current dataref value from the connector and calls SendXP_RotPos,
        /// instead of using the stored fields and SendXP_RotPos3.
        /// </summary>
        private void ManageSimCardDigInputXPFoSide(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (Enabled)
                    {
                        if (moXPConnector?.LocalEP() != null)
                        {
                            switch (oPin.ConnectedCompID)
                            {
                                case CompDen.EFIS_WXR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_WXR);
                                    break;

                                case CompDen.EFIS_STA:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_STA);
                                    break;

                                case CompDen.EFIS_WPT:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_WPT);
                                    break;

                                case CompDen.EFIS_ARPT:  
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_ARPT);
                                    break;
                                    
                                case CompDen.EFIS_DATA:                                       
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_DATA);
                                    break;

                                case CompDen.EFIS_POS:
                                     if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_POS);
                                     break;

                                case CompDen.EFIS_TERR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_TERR);
                                    break;

                                case CompDen.EFIS_MINS_RST:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_RST);
                                    break;

                                case CompDen.EFIS_CTR:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_CTR);
                                    break;

                                case CompDen.EFIS_TFC:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_TFC);
                                    break;

                                case CompDen.EFIS_BARO_STD:                                      
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_STD);
                                    break;

                                case CompDen.EFIS_MTRS:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_MTRS);
                                    break;

                                case CompDen.EFIS_FPV:
                                    if (oPin.State == false) moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_PB_FPV);
                                    break;

                                case CompDen.EFIS_SW_VOR1:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_FO_SW_VOR1_DN, ZiboCommands.B738_EFIS_FO_SW_VOR1_UP);
                                    break;

                                case CompDen.EFIS_SW_VOR2:
                                    SendXP_SW3P_Pos(oPin, ZiboCommands.B738_EFIS_FO_SW_VOR2_DN, ZiboCommands.B738_EFIS_FO_SW_VOR2_UP);
                                    break;

                                case CompDen.EFIS_SW_MINS:
                                    if (oPin.State == false)
                                    {                                              
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_ROT_MINS_UP);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_ROT_MINS_DN);
                                    }
                                    break;

                                case CompDen.EFIS_SW_BARO:
                                    if (oPin.State == false)
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_ROT_BARO_UP);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand( ZiboCommands.B738_EFIS_FO_ROT_BARO_DN);
                                    }
                                    break;

                                case CompDen.EFIS_ENC_MODE:
                                    // The live position is read on every mode input, so this path
                                    // does not depend on mode_RotPrevPos having been set by an
                                    // earlier dataref update.
                                    float modePosition = moXPConnector.GetDataRefVal("laminar/B738/EFIS_control/fo/map_mode_pos");
                                    SendXP_RotPos(oPin, modePosition, ZiboCommands.B738_EFIS_FO_ROT_MODE_UP, ZiboCommands.B738_EFIS_FO_ROT_MODE_DN);
                                    break;

                                case CompDen.EFIS_ENC_RANGE:
                                    float rangePosition = moXPConnector.GetDataRefVal("laminar/B738/EFIS/fo/map_range");
                                    SendXP_RotPos(oPin, rangePosition, ZiboCommands.B738_EFIS_FO_ROT_RANGE_UP, ZiboCommands.B738_EFIS_FO_ROT_RANGE_DN);
                                    break;

                                case CompDen.EFIS_ENC_DH:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_FO_ENC_DH_UP, ZiboCommands.B738_EFIS_FO_ENC_DH_DN);
                                    break;

                                case CompDen.EFIS_ENC_BARO:
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_EFIS_FO_ENC_BARO_UP, ZiboCommands.B738_EFIS_FO_ENC_BARO_DN);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged so that ManageSimCardDigInputXP logs it.
                throw;
            }
        }

        /// <summary>
        /// Only calls the base; the side-specific subscriptions made in SubscribeXP are not removed
        /// here.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Syncs hardware from PMDG_NG3_SimVar values while the module is Enabled. The base handler
        /// runs first for every field, and it is called without the AllPmdgData list. Each case has
        /// a Location guard, so captain fields affect only a Left module and first-officer fields
        /// only a Right one; everything else reaches default. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                if (Enabled)
                {
                    base.ReceivePmdgDataFromFS2020Server(sField, sVal);

                    switch (sField)
                    {
                        // The when guard means a field for the other side matches no case and
                        // falls to default.
                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_VOR1_SWITCH_Position when Location == ModLoc.Left:
                            SyncroSC_ToggleSW_3P(CompDen.EFIS_SW_VOR1, sVal, PMDGEvents.EVT_EFIS_CPT_VOR1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_VOR1_SWITCH_Position when Location == ModLoc.Right:
                            SyncroSC_ToggleSW_3P(CompDen.EFIS_SW_VOR1, sVal, PMDGEvents.EVT_EFIS_FO_VOR1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_VOR2_SWITCH_Position when Location == ModLoc.Left:
                            SyncroSC_ToggleSW_3P(CompDen.EFIS_SW_VOR2, sVal, PMDGEvents.EVT_EFIS_CPT_VOR2);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_VOR2_SWITCH_Position when Location == ModLoc.Right:
                            SyncroSC_ToggleSW_3P(CompDen.EFIS_SW_VOR2, sVal, PMDGEvents.EVT_EFIS_FO_VOR2);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_MINIMUMS_RADIO when Location == ModLoc.Left:
                            // MINS passes true as the third argument and BARO passes false.
                            // ManageSimCardDigInputFS2020 shows the same split, sending BARO the
                            // opposite parameter to MINS for the same pin state. Both calls pass 1
                            // as the last argument.
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_SW_MINS, PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RADIO, true, 1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_MINIMUMS_RADIO when Location == ModLoc.Right:
                            // return, not break: when the flag is set the method exits here, after
                            // the base handler has already run.
                            if (mbMinsBaroSync) return;
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_SW_MINS, PMDGEvents.EVT_EFIS_FO_MINIMUMS_RADIO, true, 1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_BARO_MINIMUMS_STD when Location == ModLoc.Left:
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_SW_BARO, PMDGEvents.EVT_EFIS_CPT_BARO_MINIMUMS_STD, false, 1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_BARO_MINIMUMS_STD when Location == ModLoc.Right:
                            if (mbMinsBaroSync) return;
                            SyncroSC_ToggleSW_2P(CompDen.EFIS_SW_BARO, PMDGEvents.EVT_EFIS_FO_BARO_MINIMUMS_STD, false, 1);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_MODE_CONTROL_Type when Location == ModLoc.Left:
                            // Mode and range sync pass the raw string value and the matching
                            // side's event to SyncroSC_RotPos.
                            SyncroSC_RotPos(CompDen.EFIS_ENC_MODE, sVal, PMDGEvents.EVT_EFIS_CPT_MODE_CONTROL, true);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_MODE_CONTROL_Type when Location == ModLoc.Right:
                            SyncroSC_RotPos(CompDen.EFIS_ENC_MODE, sVal, PMDGEvents.EVT_EFIS_FO_MODE_CONTROL, true);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_CPT_RANGE_CONTROL_Type when Location == ModLoc.Left:
                            SyncroSC_RotPos(CompDen.EFIS_ENC_RANGE, sVal, PMDGEvents.EVT_EFIS_CPT_RANGE_CONTROL, true);
                            break;

                        case PMDG_NG3_SimVar.PMDG_NG3_Data_EFIS_FO_RANGE_CONTROL_Type when Location == ModLoc.Right:
                            SyncroSC_RotPos(CompDen.EFIS_ENC_RANGE, sVal, PMDGEvents.EVT_EFIS_FO_RANGE_CONTROL, true);
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type + ": " + "ReceivePmdgDataFromFS2020Server" + ": " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Turns one board input into at most one PmdgEvtArgs event raised through OnPmdgEvt. Each
        /// case picks this side's event and a parameter. The event is raised at the end only if
        /// oEvt is above 0, so any case that leaves it at 0 sends nothing. A null pin is logged and
        /// ignored, and exceptions are logged.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // 0 means no event and is tested after the switch.
                PMDGEvents oEvt = 0;
                uint uiParameter = 0;

                if (Enabled)
                {
                    if (oPin == null)
                    {
                        OnLogMessage(this, new FsLogEventArgs(Type + ": null BoardPin received in ManageSimCardDigInputFS2020", false));
                        return;
                    }

                    // The base handler runs before this class's own mapping, and only for a
                    // non-null pin.
                    base.ManageSimCardDigInputFS2020(oPin);

                    switch (oPin.ConnectedCompID)
                    {
                        // Pushbutton cases set oEvt only on a false state but set uiParameter in
                        // both states. On a true state oEvt stays 0, so nothing is raised and the
                        // parameter goes unused.
                        case CompDen.EFIS_WXR: 
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_WXR;
                                }
                                else 
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_WXR;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_STA:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_STA;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_STA;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_WPT:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_WPT;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_WPT;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_ARPT:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_ARPT;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_ARPT;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_DATA:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_DATA;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_DATA;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_POS:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_POS;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_POS;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_TERR:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_TERR;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_TERR;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_MINS_RST:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RST;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_MINIMUMS_RST;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_CTR:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_CTR;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_CTR;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_TFC:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_TFC;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_TFC;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_BARO_STD:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_STD;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_STD;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_MTRS:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_MTRS;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_MTRS;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        case CompDen.EFIS_FPV:
                            if (oPin.State == false)
                            {
                                if (Location == ModLoc.Left)
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_CPT_FPV;
                                }
                                else
                                {
                                    oEvt = PMDGEvents.EVT_EFIS_FO_FPV;
                                }
                            }
                            uiParameter = EFIS_PB_PRESS;
                            break;
                        // VOR switches raise an event on every change, in either state. The
                        // parameter comes from SetValSC_ToggleSW_3P(oPin, 1).
                        case CompDen.EFIS_SW_VOR1:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_VOR1;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_VOR1;
                            }                           
                            uiParameter = SetValSC_ToggleSW_3P(oPin, 1);
                            break;
                        case CompDen.EFIS_SW_VOR2:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_VOR2;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_VOR2;
                            }                                                        
                            uiParameter = SetValSC_ToggleSW_3P(oPin, 1);                          
                            break;
                        case CompDen.EFIS_ENC_DH:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_RADIO_MINIMUMS_SET;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_RADIO_MINIMUMS_SET;
                            }
                            // Encoders send their own event through SendSC_EncoderEvt. Clearing
                            // oEvt afterwards stops the shared dispatch at the end from raising a
                            // second event with parameter 0.
                            SendSC_EncoderEvt(oPin, oEvt, true);
                            oEvt = 0;
                            break;
                        case CompDen.EFIS_ENC_BARO:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_BARO_SET;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_BARO_SET;
                            }
                            SendSC_EncoderEvt(oPin, oEvt, true);
                            oEvt = 0;
                            break;
                        // Both states raise the event: false sends 0 and true sends 1.
                        case CompDen.EFIS_SW_MINS:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_MINIMUMS_RADIO;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_MINIMUMS_RADIO;
                            }
                            if (oPin.State == false)
                            {
                                uiParameter = 0;
                            }
                            else
                            {
                                uiParameter = 1;
                            }
                            break;
                        case CompDen.EFIS_SW_BARO:
                            if (Location == ModLoc.Left)
                            {
                                oEvt = PMDGEvents.EVT_EFIS_CPT_BARO_MINIMUMS_STD;
                            }
                            else
                            {
                                oEvt = PMDGEvents.EVT_EFIS_FO_BARO_MINIMUMS_STD;
                            }
                            // BARO is the reverse of MINS: false sends 1 and true sends 0.
                            if (oPin.State == false)
                            {
                                uiParameter = 1;
                            }
                            else
                            {
                                uiParameter = 0;
                            }                            
                            break;
                        case CompDen.EFIS_ENC_MODE:                                                       
                            // The mode rotary raises an event only on a false state and only when
                            // TryGetTaggedRotaryPosition, with limit 3, accepts the tag. That
                            // helper writes uiParameter directly.
                            if(oPin.State == false && TryGetTaggedRotaryPosition(oPin, 3, out uiParameter))
                            {
                                oEvt = Location == ModLoc.Left ? PMDGEvents.EVT_EFIS_CPT_MODE_CONTROL : PMDGEvents.EVT_EFIS_FO_MODE_CONTROL;
                            }
                            break;
                        case CompDen.EFIS_ENC_RANGE:
                            // Range is handled here only for ZB738, where it is a rotary. On FF777
                            // it is an encoder, so this case raises nothing and oEvt stays 0. The
                            // limit 7 matches the range maximum in MapIFlyInput.
                            if (SimModel == Aircraft.ZB738 && oPin.State == false && TryGetTaggedRotaryPosition(oPin, 7, out uiParameter))
                            {
                                oEvt = Location == ModLoc.Left ? PMDGEvents.EVT_EFIS_CPT_RANGE_CONTROL : PMDGEvents.EVT_EFIS_FO_RANGE_CONTROL;                                  
                            }                              
                            break;
                    }

                    if (oEvt > 0)
                    {                      
                        OnPmdgEvt(this, new PmdgEvtArgs(oEvt, uiParameter));
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Exception " + Type + ": " + "ManageSimCardDigInputFS2020" + ": " + ex.Message + " / " + ex.TargetSite, false));
            }
        }

        /// <summary>
        /// Sets the module Power from this side's lighting variable: ISFD lighting for Left, RMFD
        /// lighting for Right. The value is stored as given. Any other field leaves Power
        /// unchanged, and a module at any other location ignores every field.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            PMDG_NG3_SimVar oidLightsPower;
            if (Location == ModLoc.Left)
            {
                oidLightsPower = PMDG_NG3_SimVar.PMDG_NG3_Data_ELEC_ISFD_Lighting;
            }
            else if (Location == ModLoc.Right)
            {
                oidLightsPower = PMDG_NG3_SimVar.PMDG_NG3_Data_ELEC_RMFD_Lighting;
            }
            else
            {
                return;
            }      
            if (miField == oidLightsPower)               
            {                 
                Power = value;               
            }            
        }
    }
}
