/*
 * Connects a panel of momentary keys, a two-position mode toggle, a continuous display selector, a
 * push encoder and seven-segment displays to a simulated aircraft, either through X-Plane datarefs
 * and commands or through PMDG SimVar updates and events. AddComps registers the hardware, and the
 * set of displays depends on the host application. On the X-Plane side, SubscribeXP requests the
 * datarefs and the two ReceiveDataFromXplaneServer overloads cache strings and flags in fields.
 * Every float update then repaints through PaintDisplay and PaintDisplay2, while
 * ManageSimCardDigInputXP turns pin changes into commands. On the PMDG side, incoming character
 * codes go straight to single digits, and ManageSimCardDigInputFS2020 turns pin changes into event
 * ids and values raised through OnPmdgEvt. The selector position, the entry length and four cached
 * digit characters are shared between the receive and input paths.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Overrides hooks of SimMod_IDC. Where an override calls its base version, the order is fixed.
    /// SubscribeXP and the float receive call base after their own work, UnSubscribeXP calls it
    /// before its resets, and both PMDG methods call it first. AddComps and the string receive do
    /// not call base at all.
    /// </summary>
    public class IRS_DISP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last known position of the display selector. The float handler overwrites it with the
        /// simulator's value, and ManageSimCardDigInputXP passes it by reference to SendXP_RotPos3,
        /// so both paths read and update the same value.
        /// </summary>
        private float dsplSel_RotPrevPos;
        /// <summary>
        /// Set in ManageSimCardDigInputXP on every edge of a key pin, whatever the pin state, to a
        /// number fixed per key, with -1 and -2 for the last two keys.
        /// </summary>
        private float lastKeyPressed;
        /// <summary>
        /// Last value of the entry length dataref. The KEY1, KEY3, KEY5 and KEY7 branches compare
        /// it with 0 or 6 before they write a letter into COMP_DISNS.
        /// </summary>
        private float lastEntryLen;


        DispNo dispOffset;
        /// <summary>
        /// These hold the last character codes received for NS_3, NS_5, EW_4 and EW_6. The
        /// brightness paths use them to rewrite those four digits with a different last flag
        /// without waiting for new data. Each is '\0' until its first PMDG update arrives.
        /// </summary>
        char mcIRS_DisplayLeft_2;
        char mcIRS_DisplayLeft_4;
        char mcIRS_DisplayRight_3;
        char mcIRS_DisplayRight_5;

        /// <summary>
        /// The XP connector is optional and defaults to null. While it is null,
        /// ManageSimCardDigInputXP returns without sending anything, although the PMDG paths still
        /// work.
        /// </summary>
        public IRS_DISP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "IRS Display Panel";
            Type = SimModType.IRS_DISP_IDC;

        }

        #region HW Mapping

        public override void AddComps()
        {

            EncoderType dimmer;
            // Contains is a substring test, so a version such as "V10" or "V21" also matches "V1"
            // or "V2" and selects the single-speed encoder. Any version without these substrings
            // gets the dual-speed type.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3"))
            {
                dimmer = EncoderType.SINGLE_SPEED;
            }
            else
            {
            dimmer = EncoderType.DUAL_SPEED;
            }
            AddComp(CompDen.COMP_CLR, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY0, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY1, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY2, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY3, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY4, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY5, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY6, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY7, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY8, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEY9, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_KEYENT, CompType.PUSHBUTTON, PushbuttonType.MOMENTARY);
            AddComp(CompDen.COMP_MODEIRS, CompType.TOGGLE_2P, SwitchType.LATCHING);
            AddComp(CompDen.COMP_SEL, CompType.ROTARY_SEL_6_TP, RotaryType.CONTINUOS);
            AddComp(CompDen.COMP_BRIGHT, CompType.PUSH_ENCODER, dimmer);
            // The X-Plane paint methods write COMP_DISNS, COMP_DISEW and COMP_DISET0 to
            // COMP_DISET5, which are registered only in this branch. The PMDG handlers write the
            // COMP_DISIRS and COMP_DISIRE digits registered in the other branch.
            if (FatherEthernetModule.GartevoApplication == GartevoApp.P3D)
            {
                AddComp(CompDen.COMP_DISNS, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_7x6);
                AddComp(CompDen.COMP_DISEW, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_8x7);
                AddComp(CompDen.COMP_DISET0, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISET1, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5b);
                AddComp(CompDen.COMP_DISET2, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5c);
                AddComp(CompDen.COMP_DISET3, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISET4, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5c);
                AddComp(CompDen.COMP_DISET5, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5c);

            }
            else
            {
                // Seven NS digits and eight EW digits are registered here, all with the same 5x5a
                // type. The PMDG handler numbers these digits in reverse order of the incoming
                // fields.
                AddComp(CompDen.COMP_DISIRS0, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS1, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS2, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS3, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS4, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS5, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRS6, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE0, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE1, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE2, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE3, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE4, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE5, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE6, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
                AddComp(CompDen.COMP_DISIRE7, CompType.DISPLAY7S_TP2, Display7SegType.TP2_740_5x5a);
            }
        }

        #endregion

        #region XP

        /// <summary>
        /// Every subscription uses the same rate of 25. The entry datarefs are subscribed, but apart
        /// from the entry length ReceiveDataFromXplaneServer does nothing with them beyond triggering a repaint.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_ns_show, 25);
            SubscribeXP(ZiboDataRefs.B738_lat_deg_show, 25);
            SubscribeXP(ZiboDataRefs.B738_lat_min_show, 25);


            SubscribeXP(ZiboDataRefs.B738_ew_show, 25);
            SubscribeXP(ZiboDataRefs.B738_lon_deg_show, 25);
            SubscribeXP(ZiboDataRefs.B738_lon_min_show, 25);


            SubscribeXP(ZiboDataRefs.B738_irs_left1_show, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_left1, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_left2_show, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_left2, 25);


            SubscribeXP(ZiboDataRefs.B738_irs_right1_show, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_right1, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_right2_show, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_right2, 25);

            SubscribeXP(ZiboDataRefs.B738_irs_clr_light, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_ent_light, 25);

            SubscribeXP(ZiboDataRefs.B738_irs_gps2_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry0, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry1, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry2, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry3, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry4, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry5, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry6, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry7, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry8, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry9, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry10, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry11, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry_len, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry_hdg_show, 25);
            SubscribeXP(ZiboDataRefs.B738_irs_entry_pos_show, 25);


            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_sys_dspl, 25);
            // The base subscriptions are requested after the panel's own datarefs.
            base.SubscribeXP();

        }

        /// <summary>
        /// Splits the packed GPS position string by fixed offsets, so the string needs at least 15
        /// characters. A shorter one is ignored and the cached position is kept. For
        /// example, "N4012.3W07345.6" gives NS "N", LatDeg "40", LatMin "123", EW "W", LonDeg "073"
        /// and LonMin "456".
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // Unlike the float overload, this one does not check Enabled and does not repaint. A
            // new position reaches COMP_DISNS and COMP_DISEW only on the next float update, which
            // calls PaintDisplay.
            if (dataref == ZiboDataRefs.B738_irs_gps2_pos && value != null && value.Length >= 15)
            {
                NS = value.Substring(0, 1);
                LatDeg = value.Substring(1, 2);
                LatMin = value.Substring(3, 4);
                LatMin = LatMin.Replace(".", "");
                EW = value.Substring(7, 1);
                LonDeg = value.Substring(8, 3);
                LonMin = value.Substring(11, 4);
                LonMin = LonMin.Replace(".", "");

            }
        }

        /// <summary>
        /// The show values are compared against 0, 1 and 2 in the paint methods. NS, LatDeg,
        /// LatMin, EW, LonDeg and LonMin stay null until the first GPS position string arrives.
        /// </summary>
        float nsShow, LatDegShow, LatMinShow;
        string NS;
        string LatDeg;
        string LatMin;

        float ewShow, LonDegShow, LonMinShow;
        string EW;
        string LonDeg;
        string LonMin;

        float irs_left1_show, irs_left2_show, irs_right1_show, irs_right2_show;
        /// <summary>
        /// These start as "" so PaintDisplay2 has a string to pass before the first value arrives.
        /// </summary>
        string irs_left1 = "", irs_left2 = "", irs_right1 = "", irs_right2 = "";


        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // While the module is disabled, updates are dropped completely: nothing is cached,
                // nothing is repainted and base is not called.
                if (Enabled)
                {
                    switch (dataref)
                    {

                        case ZiboDataRefs.B738_ns_show:
                            nsShow = value;
                            break;
                        case ZiboDataRefs.B738_lat_deg_show:
                            LatDegShow = value;
                            break;
                        case ZiboDataRefs.B738_lat_min_show:
                            LatMinShow = value;
                            break;
                        case ZiboDataRefs.B738_ew_show:
                            ewShow = value;
                            break;
                        case ZiboDataRefs.B738_lon_deg_show:
                            LonDegShow = value;
                            break;
                        case ZiboDataRefs.B738_lon_min_show:
                            LonMinShow = value;
                            break;

                        case ZiboDataRefs.B738_irs_left1_show:
                            irs_left1_show = value;
                            break;
                        case ZiboDataRefs.B738_irs_left2_show:
                            irs_left2_show = value;
                            break;
                        case ZiboDataRefs.B738_irs_right1_show:
                            irs_right1_show = value;
                            break;
                        case ZiboDataRefs.B738_irs_right2_show:
                            irs_right2_show = value;
                            break;

                        case ZiboDataRefs.B738_irs_left1:
                            // The float is turned into text and padded on the left to three
                            // characters, so 7 becomes "007". Text already three or more
                            // characters long, such as "123.5", is kept as it is.
                            irs_left1 = value.ToString().PadLeft(3, '0');
                            break;
                        case ZiboDataRefs.B738_irs_left2:
                            irs_left2 = value.ToString().PadLeft(3, '0');
                            break;
                        case ZiboDataRefs.B738_irs_right1:
                            irs_right1 = value.ToString().PadLeft(3, '0');
                            break;
                        case ZiboDataRefs.B738_irs_right2:
                            irs_right2 = value.ToString().PadLeft(3, '0');
                            break;

                        case ZiboDataRefs.B738_toggle_switch_irs_sys_dspl:
                            // Aligns the hardware mode toggle with the simulator's switch value.
                            // The command and SetSimCardVar are passed so the helper can act on a
                            // mismatch.
                            SyncroHW_Switch2P_WithXplane(CompDen.COMP_MODEIRS, value, ZiboCommands.B738_toggle_switch_irs_sys_dspl, SetSimCardVar: true);
                            break;
                        case ZiboDataRefs.B738_toggle_switch_irs_dspl_sel:
                            // The simulator's position is stored before syncing, so the next
                            // hardware change on COMP_SEL is compared against the position the
                            // aircraft reports.
                            dsplSel_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.COMP_SEL, value, ZiboCommands.B738_toggle_switch_irs_dspl_sel_right, ZiboCommands.B738_toggle_switch_irs_dspl_sel_left, SetSimCardVar: true);
                            break;
                        case ZiboDataRefs.B738_irs_entry_len:
                            lastEntryLen = value;
                            break;
                        // The entry0 to entry2 cases only exit the switch, and the other entry
                        // datarefs have no case. All of them still reach the repaint below.
                        case ZiboDataRefs.B738_irs_entry0:

                            break;
                        case ZiboDataRefs.B738_irs_entry1:

                            break;
                        case ZiboDataRefs.B738_irs_entry2:

                            break;
                      

                    }

                    // Both displays are repainted after every float update, not just after
                    // display-related ones. A change to a show value therefore takes effect at
                    // once, using whatever strings are cached.
                    PaintDisplay();
                    PaintDisplay2();

                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                // The exception is logged with the module type, message and failing method, and is
                // not rethrown. If a paint step throws, base is skipped for that update, but later
                // updates are still processed.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// Handles the four IRS value groups. Each block picks a branch from its show value and
        /// nsShow or ewShow. When the show value is 1 and nsShow or ewShow is 1, or when the show
        /// value is not 1 and the flag is 2, no branch matches and those displays keep their
        /// previous content.
        /// </summary>
        private void PaintDisplay2()
        {
            // Trace for nsShow = 2 and irs_left1_show = 1: the second branch runs, COMP_DISET0
            // gets false and COMP_DISET1 gets irs_left1 padded with "0" to width 2. With nsShow =
            // 0, COMP_DISET0 gets true whatever the show value is.
            if (irs_left1_show == 1 && nsShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET1, irs_left1, "0", 2, 0, false);
            }
            else if (irs_left1_show == 1 && nsShow == 2)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, false);
                SetModDisplays(CompDen.COMP_DISET1, irs_left1, "0", 2, 0, false);
            }
            else if (nsShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET1, 0, 0, true);
            }

            // COMP_DISET0 is written again by this block. Its flag follows the same rule as in the
            // block above, so the two agree. A change to either block's COMP_DISET0 call must be
            // matched in the other, or the later call wins.
            if (irs_left2_show == 1 && nsShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET2, irs_left2, "", 3, 0, false);
            }
            else if (irs_left2_show == 1 && nsShow == 2)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, false);
                SetModDisplays(CompDen.COMP_DISET2, irs_left2, "0", 2, 0, false);
            }
            else if (nsShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET0, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET2, 0, 0, true);
            }

            // The right-hand groups mirror the left-hand ones, using ewShow. COMP_DISET3 is shared
            // by this block and the next one, just as COMP_DISET0 is shared above.
            if (irs_right1_show == 1 && ewShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET4, irs_right1, "0", 3, 0, false);
            }
            else if (irs_right1_show == 1 && ewShow == 2)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, false);
                SetModDisplays(CompDen.COMP_DISET4, irs_right1, "0", 3, 0, false);
            }
            else if (ewShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET4, 0, 0, true);
            }

            if (irs_right2_show == 1 && ewShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET5, irs_right2, "", 3, 0, false);
            }
            else if (irs_right2_show == 1 && ewShow == 2)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, false);
                SetModDisplays(CompDen.COMP_DISET5, irs_right2, "0", 3, 0, false);
            }
            else if (ewShow == 0)
            {
                SetModDisplays(CompDen.COMP_DISET3, 0, 0, true);
                SetModDisplays(CompDen.COMP_DISET5, 0, 0, true);
            }

        }



        /// <summary>
        /// Writes the cached coordinate strings to the position displays, each only while its show
        /// value is exactly 1. Any other value leaves that display as it was.
        /// </summary>
        private void PaintDisplay()
        {
            // Concatenating null strings gives "", so before any position arrives coordNS is
            // empty. With the cached "N", "40" and "123", it is "N40123".
            string coordNS = NS + LatDeg + LatMin;

            if (nsShow == 1 )
            {

                SetModDisplays(CompDen.COMP_DISNS, coordNS, "", 6, 0, false);

            }

            string coordEW = EW + LonDeg + LonMin;
            if (ewShow == 1)
            {
                SetModDisplays(CompDen.COMP_DISEW, coordEW, "", 7, 0, false);
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {

                // A null connector, a disabled module or a connector with no local endpoint makes
                // every pin change a no-op.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.COMP_BRIGHT:
                                // GetEncoderDir gives -2, -1, 1 or 2 for a step. Any other result
                                // leaves the brightness unchanged, but the repaint below still
                                // runs.
                                switch (this.GetEncoderDir(oPin))
                                {
                                    case -1:
                                        GetSimCardMB().DisplaysBrightness--;
                                        break;

                                    case -2:
                                        GetSimCardMB().DisplaysBrightness -= 2;
                                        break;
                                    case 1:
                                        GetSimCardMB().DisplaysBrightness++;
                                        break;

                                    case 2:
                                        GetSimCardMB().DisplaysBrightness += 2;
                                        break;
                                }
                                PaintDisplay();
                                PaintDisplay2();
                                break;
                            case CompDen.COMP_CLR:
                                // Each key sends its command only when the pin state is false.
                                // lastKeyPressed is set on both edges.
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_0);
                                }

                                lastKeyPressed = 0;
                                break;

                            case CompDen.COMP_KEY0:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_1);
                                }

                                lastKeyPressed = 1;
                                break;
                            case CompDen.COMP_KEY1:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_2);
                                }
                                lastKeyPressed = 2;
                                // The selector value is read from the connector on each press, not
                                // from dsplSel_RotPrevPos. With an entry length of 0 and the
                                // selector at 2, digit 14 of COMP_DISNS is set to "N". The break
                                // that follows runs whether or not the if matches.
                                float irs_dspl = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel);
                                if (lastEntryLen == 0.0f && irs_dspl == 2.0f)
                                    SetModDisplay(CompDen.COMP_DISNS, 14, "N");
                                    break;

                            case CompDen.COMP_KEY2:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_3);
                                }

                                lastKeyPressed = 3;
                                break;

                            case CompDen.COMP_KEY3:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_4);
                                }

                                lastKeyPressed = 4;
                                 // Reuses irs_dspl, which is declared in the COMP_KEY1 section,
                                 // because a switch block is one scope in C#. Moving or renaming
                                 // that declaration breaks this case and the later ones.
                                 // irs_clr_light, declared here, is reused in the same way by
                                 // COMP_KEY5.
                                 irs_dspl = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel);
                                 float irs_clr_light = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_irs_clr_light);

                                // All three conditions must hold: an entry length of exactly 6,
                                // the selector at 2 and the clear light at 1. Only then is digit 7
                                // of COMP_DISNS overwritten.
                                if (lastEntryLen == 6.0f && irs_dspl == 2.0f && irs_clr_light == 1.0f)
                                    SetModDisplay(CompDen.COMP_DISNS, 7, "U");
                                    break;
                            case CompDen.COMP_KEY4:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_5);
                                }

                                lastKeyPressed = 5;
                                break;

                            case CompDen.COMP_KEY5:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_6);
                                }

                                lastKeyPressed = 6;
                                irs_dspl = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel);
                                irs_clr_light = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_irs_clr_light);

                                if (lastEntryLen == 6.0f && irs_dspl == 2.0f && irs_clr_light == 1.0f)
                                    SetModDisplay(CompDen.COMP_DISNS, 7, "E");
                                break;

                            case CompDen.COMP_KEY6:
                                lastKeyPressed = 7;
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_7);
                                }

                                break;

                            case CompDen.COMP_KEY7:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_8);
                                }

                                lastKeyPressed = 8;
                                irs_dspl = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel);

                                // Same test as COMP_KEY1, with an entry length of 0 and the
                                // selector at 2, but it writes "S" at digit 14.
                                if (lastEntryLen == 0.0f && irs_dspl == 2.0f)
                                    SetModDisplay(CompDen.COMP_DISNS, 14, "S");
                                break;

                            case CompDen.COMP_KEY8:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_9);

                                }
                                lastKeyPressed = 9;
                                break;

                            case CompDen.COMP_KEY9:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_ent);

                                }
                                lastKeyPressed = -1;
                                break;

                            case CompDen.COMP_KEYENT:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_clr);

                                }
                                lastKeyPressed = -2;
                                break;

                            case CompDen.COMP_SEL:
                                // The pin Tag is converted to an int, and a null Tag gives 0.
                                int pinTag = Convert.ToInt32(oPin.Tag);
                                // A false state on tag 0 starts a held right command and a true
                                // state on tag 1 ends it. Every other state and tag combination is
                                // passed to SendXP_RotPos3, which compares against
                                // dsplSel_RotPrevPos.
                                if (oPin.State == false && pinTag == 0)
                                {
                                    moXPConnector?.BeginCommand(XPlaneConnector.ZiboDommandsID.B738_toggle_switch_irs_dspl_sel_right);
                                }

                                else if (oPin.State == true && pinTag == 1)
                                {
                                    moXPConnector?.EndCommand(XPlaneConnector.ZiboDommandsID.B738_toggle_switch_irs_dspl_sel_right);
                                }
                                else
                                {
                                    SendXP_RotPos3(oPin, ref dsplSel_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_dspl_sel_right, ZiboCommands.B738_toggle_switch_irs_dspl_sel_left);
                                }

                                break;

                            case CompDen.COMP_MODEIRS:
                                // Sends the toggle command on every change of the mode pin, on
                                // both edges.
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_irs_sys_dspl);
                                break;


                        }
                    }
                }

            }
            catch (Exception e)
            {

                // Failures are logged with the module type and failing method and not rethrown, so
                // one bad pin event does not stop later input.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, e.Message, e.TargetSite)));
            }

        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // Delegates to base. The catch only rethrows with throw, which keeps the original
                // stack trace.
                base.SetModPowerXP(value);

            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Resets only the six coordinate show values. After resubscribing, PaintDisplay writes
        /// nothing and PaintDisplay2 takes its nsShow or ewShow == 0 branches until the simulator
        /// sends new show values.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            nsShow = 0f;
            LatDegShow = 0f; 
            LatMinShow = 0f;

             ewShow = 0f; 
             LonDegShow = 0f; 
             LonMinShow = 0f;

        }
        #endregion

        #region PMDG

        /// <summary>
        /// Each PMDG field is routed to one hardware component. No try/catch is used here, so a
        /// non-numeric sVal makes Convert.ToInt32 throw to the caller.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {

            bool valB = false;
            // valB is true only for "1". Both "0" and any other string give false, and it is used
            // only by the brightness case.
            if (sVal == "0")
            {
                valB = false;
            }
            else if (sVal == "1")
            {
                valB = true;
            }
            // Base gets the field and value first, and the AllPmdgData list is not passed on.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            switch (iField)
            {
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Mode:
                    // Syncs the hardware mode toggle with the PMDG mode selector event, using 1 as
                    // the end value.
                    SyncroSC_ToggleSW_2P(CompDen.COMP_MODEIRS, PMDGEvents.EVT_OH_IRS_MODE_SELECTOR, endValue: 1);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_DisplaySelector:
                    SyncroSC_RotPos(CompDen.COMP_SEL, sVal, PMDGEvents.EVT_OH_IRS_DISPLAY_SELECTOR);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_1:
                    // sVal is a character code, so "52" becomes '4' on the digit. NS_1 goes to
                    // COMP_DISIRS6 and NS_6 to COMP_DISIRS1, so the field order runs against the
                    // component numbering.
                    SetModDisplays(CompDen.COMP_DISIRS6, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_2:
                    SetModDisplays(CompDen.COMP_DISIRS5, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_3:
                    // The character is cached before it is written so the brightness cases can
                    // redraw this digit later.
                    mcIRS_DisplayLeft_2 = Convert.ToChar(Convert.ToInt32(sVal));
                    SetModDisplays(CompDen.COMP_DISIRS4, mcIRS_DisplayLeft_2);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_4:
                    SetModDisplays(CompDen.COMP_DISIRS3, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_5:
                    mcIRS_DisplayLeft_4 = Convert.ToChar(Convert.ToInt32(sVal));
                    SetModDisplays(CompDen.COMP_DISIRS2, mcIRS_DisplayLeft_4);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_6:
                    SetModDisplays(CompDen.COMP_DISIRS1, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_1:
                    SetModDisplays(CompDen.COMP_DISIRE7, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_2:
                    SetModDisplays(CompDen.COMP_DISIRE6, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_3:
                    SetModDisplays(CompDen.COMP_DISIRE5, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_4:
                    mcIRS_DisplayRight_3 = Convert.ToChar(Convert.ToInt32(sVal));
                    SetModDisplays(CompDen.COMP_DISIRE4, mcIRS_DisplayRight_3);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_5:
                    SetModDisplays(CompDen.COMP_DISIRE3, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_6:
                    mcIRS_DisplayRight_5 = Convert.ToChar(Convert.ToInt32(sVal));
                    SetModDisplays(CompDen.COMP_DISIRE2, mcIRS_DisplayRight_5);
                    break;
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_7:
                    SetModDisplays(CompDen.COMP_DISIRE1, Convert.ToChar(Convert.ToInt32(sVal)));
                    break;

                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_DisplayPlaneDsplBrightness:
                    // Redraws the four cached digits with valB as the last flag. Digits that have
                    // not received data yet are redrawn with '\0'.
                    SetModDisplays(CompDen.COMP_DISIRS4, mcIRS_DisplayLeft_2, false, valB);
                    SetModDisplays(CompDen.COMP_DISIRS2, mcIRS_DisplayLeft_4, false, valB);
                    SetModDisplays(CompDen.COMP_DISIRE4, mcIRS_DisplayRight_3, false, valB);
                    SetModDisplays(CompDen.COMP_DISIRE2, mcIRS_DisplayRight_5, false, valB);
                    break;
                // These two fields are accepted and ignored, so they do not produce the "not
                // managed" log line.
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_NS_7:
                case PMDG_NG3_SimVar.PMDG_NG3_Data_IRS_Display_EW_8:
                    break;

                default:
                    // Any other field is logged as not managed and changes no display.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Maps each pin change to a PMDG event id and value. Only one event is raised, at the end,
        /// and only if an id was set.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // An id of 0 means no event. It stays 0 for components not listed below and for
            // selector pins in the true state.
            PMDGEvents pmdgId = 0;
            uint sVal = 0;
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.COMP_CLR:

                    pmdgId = PMDGEvents.EVT_OH_IRS_ALIGN_CANCEL;
                    // CLR sends 1 on both pin states, so each edge raises the align-cancel event
                    // with value 1.
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 1;
                    }
                    break;
                case CompDen.COMP_KEY0:
                    pmdgId = PMDGEvents.EVT_OH_IRS_0;
                    // The numeric keys, ENTER and the mode toggle all send 1 when the pin state is
                    // false and 0 when it is true.
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY1:
                    pmdgId = PMDGEvents.EVT_OH_IRS_1;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY2:
                    pmdgId = PMDGEvents.EVT_OH_IRS_2;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY3:
                    pmdgId = PMDGEvents.EVT_OH_IRS_3;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY4:
                    pmdgId = PMDGEvents.EVT_OH_IRS_4;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY5:
                    pmdgId = PMDGEvents.EVT_OH_IRS_5;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY6:
                    pmdgId = PMDGEvents.EVT_OH_IRS_6;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY7:
                    pmdgId = PMDGEvents.EVT_OH_IRS_7;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY8:
                    pmdgId = PMDGEvents.EVT_OH_IRS_8;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEY9:
                    pmdgId = PMDGEvents.EVT_OH_IRS_9;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;
                case CompDen.COMP_KEYENT:
                    pmdgId = PMDGEvents.EVT_OH_IRS_ENTER;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;

                case CompDen.COMP_MODEIRS:
                    pmdgId = PMDGEvents.EVT_OH_IRS_MODE_SELECTOR;
                    if (oPin.State == false)
                    {
                        sVal = 1;
                    }
                    else
                    {
                        sVal = 0;
                    }
                    break;

                case CompDen.COMP_SEL:
                    // Only false-state selector pins send an event, and the value is 23 minus the
                    // pin number, so pin 20 sends 3 and pin 18 sends 5.
                    if (oPin.State == false)
                    {
                        pmdgId = PMDGEvents.EVT_OH_IRS_DISPLAY_SELECTOR;
                        sVal = 23u - oPin.IOPinNo;
                    }
                    break;
                case CompDen.COMP_BRIGHT:
                    pmdgId = PMDGEvents.EVT_OH_IRS_DISPLAY_BRIGHTNESS;
                    // The brightness event goes out at once through SendSC_EncoderEvt.
                    SendSC_EncoderEvt(oPin, pmdgId);
                    // pmdgId is cleared so the final OnPmdgEvt does not send the brightness event
                    // a second time.
                    pmdgId = 0;
                    switch (this.GetEncoderDir(oPin))
                    {
                        case -1:
                            GetSimCardMB().DisplaysBrightness--;
                            break;

                        case -2:
                            GetSimCardMB().DisplaysBrightness -= 2;
                            break;
                        case 1:
                            GetSimCardMB().DisplaysBrightness++;
                            break;

                        case 2:
                            GetSimCardMB().DisplaysBrightness += 2;
                            break;
                    }

                    // After the brightness change, the four cached digits are redrawn with true as
                    // the last flag, whatever valB last was.
                    SetModDisplays(CompDen.COMP_DISIRS4, mcIRS_DisplayLeft_2, false, true);
                    SetModDisplays(CompDen.COMP_DISIRS2, mcIRS_DisplayLeft_4, false, true);
                    SetModDisplays(CompDen.COMP_DISIRE4, mcIRS_DisplayRight_3, false, true);
                    SetModDisplays(CompDen.COMP_DISIRE2, mcIRS_DisplayRight_5, false, true);
                    break;
            }



            
                // Raises the event chosen above with its value. Cases that left pmdgId at 0 send
                // nothing.
                if (pmdgId > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(pmdgId, sVal));
                }

           



        }
        #endregion
    }
}
