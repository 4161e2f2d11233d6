/*
 * Connects an IRS display panel to three simulator paths: it turns keypad, system toggle, display
 * selector and brightness encoder inputs into commands, and it paints the panel's seven-segment
 * digits from simulator data. On the IFly path, MapIFlyInput turns pin changes into
 * IFlyPanelCommand objects and ApplyIFlyDisplays builds a 6-character left line and a 7-character
 * right line from status bytes. On the X-Plane path, the two ReceiveDataFromXplaneServer overloads
 * cache dataref values in fields, and every float update repaints through PaintDisplay and
 * PaintDisplay2, while ManageSimCardDigInputXP sends ZiboCommands. On the FS2020 path,
 * ReceivePmdgDataFromFS2020Server writes one character per digit and caches the four decimal-point
 * digits in the mcIRS_ fields so that later dot or brightness changes can redraw them. AddComps
 * registers either grouped or per-digit displays, depending on the father Ethernet module's
 * application.
 */
using System;
using System.Collections.Generic;

using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using SimCards;
using XPGartevoConnector;
using VelneRex.Events;
using VelneRex.IFly;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Panel del Display de la IRS
    /// </summary>
    public class IRS_DISP_IDC : SimMod_IDC
    {

        #region constructores
        public IRS_DISP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) :
            base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "IRS Display Panel";
            // Type is also the first value in every log message this class writes through
            // String.Format.
            Type = SimModType._932;
        }
        #endregion

        /// <summary>
        /// This always returns true; the answer does not depend on Version, Location or the father
        /// module's application.
        /// </summary>
        public override bool SupportsIFly { get { return true; } }

        /// <summary>
        /// This is true only for a pin wired to a Toggle3P component on pin t3ph_1t or t3ph_2 with
        /// a negative position. For example, t3ph_2 with position -1 (the MapIFlyInput default)
        /// gives true, the same pin with position 0 gives false, and any Rotary or Pushbutton pin
        /// gives false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompType == CompType.Toggle3P &&
                   (pin.ConnectedPinDen == CompPinDen.t3ph_1t ||
                    pin.ConnectedPinDen == CompPinDen.t3ph_2) &&
                   position < 0;
        }

        /// <summary>
        /// This copies the pin's component ID, type, pin denomination, state and tag into the
        /// static MapIFlyInput, together with this module's Location, so all of the mapping rules
        /// live in a method that needs no instance fields.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// The rules are checked in order and the first match returns. Every rule needs both the
        /// component ID and the CompType to match, so a component registered under another type
        /// maps to null. Any input that matches no rule also returns null.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // An input from a module at another location maps to no command.
            if (location != ModLoc.Center)
                return null;

            // Only the t3ph_2_t pin of the system toggle counts, and the value it sends is the
            // opposite of the pin state: state true sends 0 and state false sends 1.
            if (id == CompDen.MFC_IRS_9 && type == CompType.Toggle3P && pin == CompPinDen.t3ph_2_t)
                return IFlyMapping.Command("FMS_IRS_SYS_DSPL_SET", state ? 0 :1, true);
            // The selector acts only when its pin reads false, and the position comes from the
            // pin's Tag. For example, Tag "3" sends FMS_IRS_DSPL_SEL_SET with 3, while Tag "5",
            // "-1" or "x" returns null.
            if (id == CompDen.MFC_IRS_8_DSPL_SEL && type == CompType.Rotary && !state)
            {
                int idx;
                if (int.TryParse(tag, out idx) && idx >= 0 && idx <= 4)
                    return IFlyMapping.Command("FMS_IRS_DSPL_SEL_SET", idx, true);
                // This explicit null stops a selector input with a bad tag from being tested
                // against the keypad and encoder rules below.
                return null;
            }
            // Each of the twelve keypad buttons maps only from pin pb_2b reading false, and the
            // true state falls through to null. MFC_IRS_11 to MFC_IRS_20 give FMS_IRS_KEY_0 to
            // FMS_IRS_KEY_9 in order, MFC_IRS_21 gives ENT and MFC_IRS_22 gives CLR.
            if (id == CompDen.MFC_IRS_11_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_0");
            if (id == CompDen.MFC_IRS_12_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_1");
            if (id == CompDen.MFC_IRS_13_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_2");
            if (id == CompDen.MFC_IRS_14_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_3");
            if (id == CompDen.MFC_IRS_15_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_4");
            if (id == CompDen.MFC_IRS_16_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_5");
            if (id == CompDen.MFC_IRS_17_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_6");
            if (id == CompDen.MFC_IRS_18_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_7");
            if (id == CompDen.MFC_IRS_19_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_8");
            if (id == CompDen.MFC_IRS_20_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_9");
            if (id == CompDen.MFC_IRS_21_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_ENT");
            if (id == CompDen.MFC_IRS_22_KEYBOARD && type == CompType.Pushbutton && pin == CompPinDen.pb_2b && !state)
                return IFlyMapping.Command("FMS_IRS_KEY_CLR");
            // Only the sign of the direction matters, so a direction of 2 still sends a single
            // FMS_IRS_DSPL_BRT_INC and -2 sends a single DEC. A direction of 0 reaches the final
            // null.
            if (id == CompDen.MFC_IRS_5_INTENSITY && type == CompType.Encoder && direction != 0)
                return IFlyMapping.Command(direction > 0 ? "FMS_IRS_DSPL_BRT_INC" : "FMS_IRS_DSPL_BRT_DEC");
            return null;
        }

        /// <summary>
        /// Lights are applied first through SetExternalLight, and then the digit displays through
        /// SetExternalDisplay. Both use the same snapshot, which may be null.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, SetExternalLight);
            ReceiveIFlyExtras(data);
        }

        private void ReceiveIFlyExtras(IFlyData? data)
        {
            ApplyIFlyDisplays(data, SetExternalDisplay);
        }

        /// <summary>
        /// The display callback takes a component, the text for it and a short value. This method
        /// passes 0 as that value for every plain digit, and 0 or 1 for the four decimal-point
        /// digits.
        /// </summary>
        public static void ApplyIFlyDisplays(IFlyData? snapshot, Action<CompDen, string, short> display)
        {
            // Each status byte becomes one character through IrsDigit, starting with L_1. For
            // example, bytes 4, 0, 1, 2, 3, 4 give "401234", and bytes 12, 4, 0, 1, 2, 3 give
            // "N40123". Without a snapshot every byte is 0, which would give "000000"; the
            // no-snapshot branch below replaces that.
            string left = new string(Array.ConvertAll(new[]
            {
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_1_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_2_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_3_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_4_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_5_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_L_6_Status : (byte)0
            }, IrsDigit));
            // The right line is built the same way from the seven R_ bytes, so it is always 7
            // characters long before the overrides below.
            string right = new string(Array.ConvertAll(new[]
            {
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_1_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_2_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_3_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_4_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_5_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_6_Status : (byte)0,
                snapshot.HasValue ? snapshot.Value.IRS_Window_R_7_Status : (byte)0
            }, IrsDigit));

            // This tests the raw L_1 byte, not the mapped character, because IrsDigit turns 18
            // into a blank. When the byte is 18, the whole left line becomes six 8s, whatever the
            // other five bytes hold.
            if (snapshot.HasValue && snapshot.Value.IRS_Window_L_1_Status == 18)
                left = "888888";
            // In the same way, an R_1 byte of 19 fills all seven right digits with 8s. IrsDigit
            // alone would have shown a blank there.
            if (snapshot.HasValue && snapshot.Value.IRS_Window_R_1_Status == 19)
                right = "8888888";
            if (!snapshot.HasValue)
            {
                // The blank strings keep lengths 6 and 7, so the reads of every character below
                // stay in range.
                left = "      ";
                right = "       ";
            }

            // Both grouped displays always get the whole strings through IFlyMapping.DisplayGroup
            // with the same callback, even though AddComps registers IRS_1 and IRS_2 only for the
            // IFly client.
            IFlyMapping.DisplayGroup(CompDen.IRS_1, left, display);
            IFlyMapping.DisplayGroup(CompDen.IRS_2, right, display);
            // Each character also goes to its wired digit, where the PMDG handler puts it.
            for (int i = 0; i < left.Length; i++)
                display(maIRS_LeftDigits[i], left[i].ToString(), 0);
            for (int i = 0; i < right.Length; i++)
                display(maIRS_RightDigits[i], right[i].ToString(), 0);
            // Each decimal-point digit is redrawn with the character already placed above. Its
            // point flag is 1 only when the matching point status is exactly 1, and a missing
            // snapshot turns every point off.
            display(CompDen.IRS_2e, left[2].ToString(), snapshot.HasValue && snapshot.Value.IRS_Window_L_point_1_Status == 1 ? (short)1 : (short)0);
            // left[2] and left[4] are the characters the loop above sent to IRS_2e and IRS_2g,
            // because those are entries 2 and 4 of maIRS_LeftDigits. Only the point flag changes
            // in these calls.
            display(CompDen.IRS_2g, left[4].ToString(), snapshot.HasValue && snapshot.Value.IRS_Window_L_point_2_Status == 1 ? (short)1 : (short)0);
            // right[3] and right[5] are the characters already sent to IRS_4f and IRS_4d, entries
            // 3 and 5 of maIRS_RightDigits, whose order runs from IRS_4i down to IRS_4c.
            display(CompDen.IRS_4f, right[3].ToString(), snapshot.HasValue && snapshot.Value.IRS_Window_R_point_1_Status == 1 ? (short)1 : (short)0);
            display(CompDen.IRS_4d, right[5].ToString(), snapshot.HasValue && snapshot.Value.IRS_Window_R_point_2_Status == 1 ? (short)1 : (short)0);
        }

        /// <summary>
        /// Bytes 0 to 9 become the digits '0' to '9'. Bytes 11 to 17 index the letter string, so 11
        /// gives 'E', 12 gives 'N' and 17 gives 'H'. Bytes 10 and 18 to 255 become a space.
        /// </summary>
        public static char IrsDigit(byte value)
        {
            return value <= 9 ? (char)('0' + value) : (value >= 11 && value <= 17 ? "ENSTWMH"[value - 11] : ' ');
        }

        public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != ModLoc.Center)
                return;
        }


        #region métodos públicos
        /// <summary>
        /// These hold the X-Plane irs_left/irs_right values as text, padded with leading zeros to
        /// at least three characters. The float handler writes them and PaintDisplay2 reads them.
        /// </summary>
        string irs_left1 = "";
        string irs_left2 = "";
        string irs_right1 = "";
        string irs_right2 = "";
        /// <summary>
        /// The encoder type has to be known before the encoder is added. The display set chosen at
        /// the end decides which CompDen IDs the painting methods can reach on real hardware.
        /// </summary>
        public override void AddComps()
        {
            EncoderType oEncType;

            // A Version containing "V1", "V2" or "V3" anywhere gets a Disc16 encoder; for example,
            // "V2" and "V3.1" both do. Any other string, such as "V4", gets Disc32.
            if ((this.Version.Contains("V1")) ||
               (this.Version.Contains("V2")) ||
               (this.Version.Contains("V3")))
                oEncType = EncoderType.Disc16;
            else
                oEncType = EncoderType.Disc32;

            // All twelve keypad keys are latch pushbuttons. They map to the digits 0 to 9, ENT and
            // CLR in ID order on every input path.
            this.AddComp(CompDen.MFC_IRS_11_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_12_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_13_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_14_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_15_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_16_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_17_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_18_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_19_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_20_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_21_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);
            this.AddComp(CompDen.MFC_IRS_22_KEYBOARD, CompType.Pushbutton, PushbuttonType.Latch);

            // The system switch is registered as Toggle3P and the selector as Rotary. MapIFlyInput
            // checks exactly these types, so changing a type here silences the matching IFly rule.
            this.AddComp(CompDen.MFC_IRS_9, CompType.Toggle3P, SwitchType.Toggle);
            this.AddComp(CompDen.MFC_IRS_8_DSPL_SEL, CompType.Rotary, RotaryType.RotaryNoDetents8Steps);

            // The encoder drives panel brightness on the X-Plane and FS2020 paths and the
            // BRT_INC/DEC commands on the IFly path.
            this.AddComp(CompDen.MFC_IRS_5_INTENSITY, CompType.Encoder, oEncType);

            // The iFly client gets the grouped 6- and 7-digit displays plus single digits. Every
            // other application gets one display per digit, which the PMDG handlers, PaintDisplay
            // and ApplyIFlyDisplays address individually.
            if (this.FatherEthernetModule.GartevoApplication == GartevoApp.IFlyClient)
            {
                // IRS_1 and IRS_2 receive the PaintDisplay and ApplyIFlyDisplays strings. IRS_3,
                // IRS_4, IRS_5, IRS_10, IRS_11 and IRS_12 are the single digits that PaintDisplay2
                // writes.
                this.AddComp(CompDen.IRS_1, CompType.Display7Segment, Display7SegType._6DigNoDec);
                this.AddComp(CompDen.IRS_2, CompType.Display7Segment, Display7SegType._7DigNoDec);
                this.AddComp(CompDen.IRS_3, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4, CompType.Display7Segment, Display7SegType._1DigL6);
                this.AddComp(CompDen.IRS_5, CompType.Display7Segment, Display7SegType._1DigL7);
                this.AddComp(CompDen.IRS_10, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_11, CompType.Display7Segment, Display7SegType._1DigL7);
                this.AddComp(CompDen.IRS_12, CompType.Display7Segment, Display7SegType._1DigL7);
            }
            else
            {
                // Of these, IRS_2c to IRS_2h are maIRS_LeftDigits and IRS_4c to IRS_4i are
                // maIRS_RightDigits, so the per-digit loops and the FS2020 character handler reach
                // hardware only in this branch.
                this.AddComp(CompDen.IRS_2i, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2h, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2g, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2f, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2e, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2d, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_2c, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4b, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4c, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4d, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4e, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4f, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4g, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4h, CompType.Display7Segment, Display7SegType._1DigL5);
                this.AddComp(CompDen.IRS_4i, CompType.Display7Segment, Display7SegType._1DigL5);
            }
        }

        /// <summary>
        /// Every dataref is subscribed with the same value of 25, and base.SubscribeXP runs last.
        /// Updates for datarefs that the float handler's switch does not name still reach its
        /// repaint and base call.
        /// </summary>
        public override void SubscribeXP()
        {
            this.SubscribeXP(ZiboDataRefs.B738_ns_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_lat_deg_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_lat_min_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_ew_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_lon_deg_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_lon_min_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_left1_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_left1, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_left2_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_left2, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_right1_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_right1, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_right2_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_right2, 25);

            this.SubscribeXP(ZiboDataRefs.B738_irs_clr_light, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_ent_light, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_gps2_pos, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry0, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry1, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry2, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry3, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry4, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry5, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry6, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry7, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry8, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry9, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry10, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry11, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry_len, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry_hdg_show, 25);
            this.SubscribeXP(ZiboDataRefs.B738_irs_entry_pos_show, 25);

            this.SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_dspl_sel, 25);
            this.SubscribeXP(ZiboDataRefs.B738_toggle_switch_irs_sys_dspl, 25);
            base.SubscribeXP();
        }

        /// <summary>
        /// Only gps2_pos is handled here. This overload does not check Enabled and does not
        /// repaint; the parsed fields show up at the next float update, when PaintDisplay runs.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            try
            {
                switch (dataref)
                {
                    case "laminar/B738/irs/gps2_pos":
                        {
                            // The fixed offsets below read up to index 14, so a value shorter than
                            // 15 characters would make Substring throw. Such a value is ignored,
                            // and the previous fields stay.
                            if (string.IsNullOrEmpty(value) || value.Length < 15)
                                return;

                            // The value is cut at fixed offsets with the dots removed. For
                            // example, "N4012.3W07345.6" gives NS "N", LatDeg "40", LatMin "123",
                            // EW "W", LonDeg "073" and LonMin "456". PaintDisplay joins these into
                            // "N40123" and "W073456".
                            NS = value.Substring(0, 1);
                            LatDeg = value.Substring(1, 2);
                            LatMin = value.Substring(3, 4).Replace(".", "");
                            EW = value.Substring(7, 1);
                            LonDeg = value.Substring(8, 3);
                            LonMin = value.Substring(11, 4).Replace(".", "");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer(string): {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// lastKeyPressed records the last key on the X-Plane path. lastEntryLen holds the
        /// entry_len dataref and gates the N/S/U/E writes in ManageSimCardDigInputXP.
        /// dsplSel_RotPrevPos is the selector position last reported by X-Plane, and it is passed
        /// by ref to SendXP_RotPos3.
        /// </summary>
        float lastKeyPressed;
        float lastEntryLen;
        SimDefinitions.DispNo dispOffset;
        float dsplSel_RotPrevPos;

        /// <summary>
        /// These are the last characters received for the four digits that carry a decimal point.
        /// They start as '\0' and are refreshed only by the matching IRS_Display fields in
        /// ReceivePmdgDataFromFS2020Server. The IRS_DisplayShowsDots case and the encoder branch
        /// redraw from them, because those updates carry no character of their own.
        /// </summary>
        private char mcIRS_DisplayLeft_2;
        private char mcIRS_DisplayLeft_4;
        private char mcIRS_DisplayRight_3;
        private char mcIRS_DisplayRight_5;

        /// <summary>
        /// The wired digits of the left and right lines, first character first, as the PMDG
        /// handler writes IRS_DisplayLeft_0-5 and IRS_DisplayRight_0-6.
        /// </summary>
        private static readonly CompDen[] maIRS_LeftDigits = { CompDen.IRS_2c, CompDen.IRS_2d, CompDen.IRS_2e, CompDen.IRS_2f, CompDen.IRS_2g, CompDen.IRS_2h };
        /// <summary>
        /// The right line is wired in reverse letter order, so the first character goes to IRS_4i
        /// and the seventh to IRS_4c. Index 3 is IRS_4f and index 5 is IRS_4d, the two point
        /// digits.
        /// </summary>
        private static readonly CompDen[] maIRS_RightDigits = { CompDen.IRS_4i, CompDen.IRS_4h, CompDen.IRS_4g, CompDen.IRS_4f, CompDen.IRS_4e, CompDen.IRS_4d, CompDen.IRS_4c };

        /// <summary>
        /// nsShow and ewShow are compared with 0, 1 and 2 by PaintDisplay and PaintDisplay2. The
        /// six position strings are filled only by the gps2_pos string handler, and the deg/min
        /// show values are zeroed by UnSubscribeXP.
        /// </summary>
        float nsShow=0;
        float LatDegShow = 0;
        float LatMinShow = 0;
        string NS="";
        string LatDeg="";
        string LatMin="";
        float ewShow=0;
        float LonDegShow = 0;
        float LonMinShow = 0;
        string EW="";
        string LonDeg="";
        string LonMin="";
        float irs_left1_show=0;
        float irs_left2_show=0;
        float irs_right1_show=0;
        float irs_right2_show=0;
        /// <summary>
        /// Updates are dropped while the module is not Enabled. For every accepted dataref, handled
        /// or not, both displays are repainted from the cached fields and then the base handler
        /// runs. An exception in either paint skips the base call for that update, and it is
        /// logged.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/ns_show":
                            nsShow = value;
                            break;
                        case "laminar/B738/lat_deg_show":
                            LatDegShow=value;  
                            break; 
                        case "laminar/B738/lat_min_show":
                            LatMinShow=value;  
                            break;
                        case "laminar/B738/ew_show":
                            ewShow = value;
                            break;
                        case "laminar/B738/lon_deg_show":
                            LonDegShow = value;
                            break;
                        case "laminar/B738/lon_min_show":
                            LonMinShow = value;
                            break;
                        case "laminar/B738/irs_left1_show":
                            irs_left1_show = value;
                            break;
                        case "laminar/B738/irs_left2_show":
                            irs_left2_show = value;
                            break;
                        case "laminar/B738/irs_right1_show":
                            irs_right1_show = value;
                            break;
                        case "laminar/B738/irs_right2_show":
                            irs_right2_show = value;
                            break;
                        case "laminar/B738/irs_left1":
                            // The float becomes text padded with leading zeros to three
                            // characters. For example, 5 gives "005" and 42 gives "042", while
                            // 1234 stays "1234".
                            irs_left1 = value.ToString().PadLeft(3,'0');
                            break;
                        case "laminar/B738/irs_left2":
                            irs_left2 =  value.ToString().PadLeft(3, '0');
                            break;
                        case "laminar/B738/irs_right1":
                            irs_right1 = value.ToString().PadLeft(3, '0');
                            break;
                        case "laminar/B738/irs_right2":
                            irs_right2 = value.ToString().PadLeft(3, '0');
                            break;
                        case "laminar/B738/toggle_switch/irs_sys_dspl":
                            // The value is handed to SyncroHW_Switch2P_WithXplane together with
                            // the hardware toggle and the command that flips the simulator switch.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.MFC_IRS_9, value,ZiboCommands.B738_toggle_switch_irs_sys_dspl);
                            break;
                        case "laminar/B738/toggle_switch/irs_dspl_sel":
                            // The position is stored before syncing, so that the next hardware
                            // turn handled by SendXP_RotPos3 starts from the position the
                            // simulator last reported.
                            dsplSel_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.MFC_IRS_8_DSPL_SEL, value,
                                ZiboCommands.B738_toggle_switch_irs_dspl_sel_right, ZiboCommands.B738_toggle_switch_irs_dspl_sel_left, true);
                            break;
                        case "laminar/B738/irs_entry[0]":
                            break;
                        case "laminar/B738/irs_entry[1]":
                            break;
                        case "laminar/B738/irs_entry[2]":
                            break;  
                        case "laminar/B738/irs/entry_len":
                            // This entry length is read when keys 2, 4, 6 and 8 are pressed: 0
                            // enables the N/S write and 6 enables the U/E write.
                            lastEntryLen = value;
                            break;
                    }

                    PaintDisplay();
                    PaintDisplay2();
                    base.ReceiveDataFromXplaneServer(dataref, value);   
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// Each of the four blocks looks at its own show flag together with nsShow (left) or ewShow
        /// (right). With show 1 and side flag 0, the side digit is called with true and the value
        /// is painted. With show 1 and side flag 2, the side digit is called with false and the
        /// value is painted. If the show flag is not 1 but the side flag is 0, both digits get the
        /// 0,0,true call. Any other combination, such as a side flag of 1, leaves them untouched.
        /// </summary>
        private void PaintDisplay2()
        {
            if (irs_left1_show==1 && nsShow==0)
            {

                SetModDisplays(CompDen.IRS_3, 0,0,true);    
                SetModDisplays(CompDen.IRS_4, irs_left1,"0",2,0,false);
            
            }
            else if(irs_left1_show==1 && nsShow==2)
            {
                SetModDisplays(CompDen.IRS_3, 0, 0, false);
                SetModDisplays(CompDen.IRS_4, irs_left1, "0", 2, 0, false);
           
            }
            else if(nsShow==0)
            {
                SetModDisplays(CompDen.IRS_3, 0, 0, true);
                SetModDisplays(CompDen.IRS_4, 0, 0, true);
            }

            // IRS_3 is written by the irs_left1 block and again by this block, so this later block
            // decides its final state whenever one of its branches runs.
            if (irs_left2_show == 1 && nsShow == 0)
            {

                SetModDisplays(CompDen.IRS_3, 0, 0, true);
                SetModDisplays(CompDen.IRS_5, irs_left2, "", 3, 0, false);

            }
            else if (irs_left2_show == 1 && nsShow == 2)
            {
                SetModDisplays(CompDen.IRS_3, 0, 0, false);
                SetModDisplays(CompDen.IRS_5, irs_left2, "0", 2, 0, false);

            }
            else if (nsShow == 0)
            {
                SetModDisplays(CompDen.IRS_3, 0, 0, true);
                SetModDisplays(CompDen.IRS_5, 0, 0, true);
            }

            // IRS_10 is shared by the two right blocks in the same way, so the irs_right2 block
            // below overrides this block's call whenever one of its branches matches.
            if (irs_right1_show == 1 && ewShow == 0)
            {

                SetModDisplays(CompDen.IRS_10, 0, 0, true);
                SetModDisplays(CompDen.IRS_11, irs_right1, "0", 3, 0, false);

            }
            else if (irs_right1_show == 1 && ewShow == 2)
            {
                SetModDisplays(CompDen.IRS_10, 0, 0, false);
                SetModDisplays(CompDen.IRS_11, irs_right1, "0", 3, 0, false);

            }
            else if (ewShow == 0)
            {
                SetModDisplays(CompDen.IRS_10, 0, 0, true);
                SetModDisplays(CompDen.IRS_11, 0, 0, true);
            }
            if (irs_right2_show == 1 && ewShow == 0)
            {

                SetModDisplays(CompDen.IRS_10, 0, 0, true);
                SetModDisplays(CompDen.IRS_12, irs_right2, "", 3, 0, false);

            }
            else if (irs_right2_show == 1 && ewShow == 2)
            {
                SetModDisplays(CompDen.IRS_10, 0, 0, false);
                SetModDisplays(CompDen.IRS_12, irs_right2, "0", 3, 0, false);

            }
            else if (ewShow == 0)
            {
                SetModDisplays(CompDen.IRS_10, 0, 0, true);
                SetModDisplays(CompDen.IRS_12, 0, 0, true);
            }



        }
        /// <summary>
        /// The lines are painted only when the show flag is exactly 1. With 0 or 2, nothing is
        /// written here and the digits keep their last content, which PaintDisplay2 may then
        /// change.
        /// </summary>
        private void PaintDisplay()
        {

            
            
            // With the gps2_pos example, this joins "N", "40" and "123" into "N40123", which fills
            // the 6-digit left display one character per digit.
            string cadena=NS+LatDeg+LatMin;
            if (nsShow==1)
            {
                SetModDisplays(CompDen.IRS_1, cadena, "", 6, 0, false);
                // The loop stops at the shorter of the string and the digit array. An empty string
                // writes no digit, and any characters past the sixth reach only the grouped
                // display.
                for (int i = 0; i < cadena.Length && i < maIRS_LeftDigits.Length; i++)
                    SetModDisplays(maIRS_LeftDigits[i], cadena[i], false);
            
            }
           // With the example, this joins "W", "073" and "456" into "W073456", which fills all
           // seven right digits from IRS_4i to IRS_4c.
           string cadena2 = EW + LonDeg + LonMin;
            if (ewShow == 1)
            {
                SetModDisplays(CompDen.IRS_2, cadena2, "", 7, 0, false);
                for (int i = 0; i < cadena2.Length && i < maIRS_RightDigits.Length; i++)
                    SetModDisplays(maIRS_RightDigits[i], cadena2[i], false);

            }

        }

        /// <summary>
        /// Inputs are acted on only when a connector exists, the module is Enabled and the
        /// connector reports a local endpoint; otherwise the pin change is dropped. Any exception,
        /// including a bad selector tag, is logged rather than raised.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.MFC_IRS_5_INTENSITY:
                                // Encoder steps of ±1 and ±2 change the shared display brightness
                                // by the same amount, and any other direction leaves it unchanged.
                                // The repaint that follows runs whatever the direction.
                                switch (this.GetEncoderDir(oPin))
                                {
                                    case -1:
                                        GetSimCardMB().DisplaysBrightness -= 1;
                                        break;
                                    case -2:
                                        GetSimCardMB().DisplaysBrightness -= 2;
                                        break;
                                    case 1:
                                        GetSimCardMB().DisplaysBrightness += 1;
                                        break;
                                    case 2:
                                        GetSimCardMB().DisplaysBrightness += 2;
                                        break;
                                }
                                this.PaintDisplay();
                                PaintDisplay2();
                                break;

                            case CompDen.MFC_IRS_11_KEYBOARD:
                                // Every key sends its command only when its pin reads false, but
                                // lastKeyPressed is updated on both pin states. ENT is stored as
                                // -1 and CLR as -2.
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_0);
                                lastKeyPressed = 0;
                                break;
                            case CompDen.MFC_IRS_12_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_1);
                                lastKeyPressed = 1;
                                break;
                            case CompDen.MFC_IRS_13_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_2);
                                lastKeyPressed = 2;
                                // The variable selector is declared in this case section and
                                // reassigned in later ones, which C# allows because every section
                                // of a switch shares one scope. Each case reads the dataref again
                                // before using it.
                                float selector = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/irs_dspl_sel");
                                // With no entry typed (length 0) and the selector dataref at 2,
                                // key 2 writes "N" to IRS_1 and key 8 writes "S". This happens on
                                // both press and release, since the state is not checked here.
                                if (lastEntryLen == 0 && selector == 2)
                                    SetModDisplay(CompDen.IRS_1, 14, "N");
                                break;
                            case CompDen.MFC_IRS_14_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_3);
                                lastKeyPressed = 3;
                                break;
                            case CompDen.MFC_IRS_15_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_4);
                                lastKeyPressed = 4;
                                selector = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/irs_dspl_sel");
                                float clrLight = moXPConnector.GetDataRefVal("laminar/B738/irs_clr_light");
                                // When six characters have been entered, the selector is 2 and the
                                // CLR light dataref is 1, key 4 writes "U" and key 6 writes "E" to
                                // IRS_1 through SetModDisplay.
                                if (lastEntryLen == 6 && selector == 2 && clrLight == 1)
                                    SetModDisplay(CompDen.IRS_1, 7, "U");
                                break;
                            case CompDen.MFC_IRS_16_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_5);
                                lastKeyPressed = 5;
                                break;
                            case CompDen.MFC_IRS_17_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_6);
                                lastKeyPressed = 6;
                                selector = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/irs_dspl_sel");
                                clrLight = moXPConnector.GetDataRefVal("laminar/B738/irs_clr_light");
                                if (lastEntryLen == 6 && selector == 2 && clrLight == 1)
                                    SetModDisplay(CompDen.IRS_1, 7, "E");
                                break;
                            case CompDen.MFC_IRS_18_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_7);
                                lastKeyPressed = 7;
                                break;
                            case CompDen.MFC_IRS_19_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_8);
                                lastKeyPressed = 8;
                                selector = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/irs_dspl_sel");
                                if (lastEntryLen == 0 && selector == 2)
                                    SetModDisplay(CompDen.IRS_1, 14, "S");
                                break;
                            case CompDen.MFC_IRS_20_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_9);
                                lastKeyPressed = 9;
                                break;
                            case CompDen.MFC_IRS_21_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_ent);
                                lastKeyPressed = -1;
                                break;
                            case CompDen.MFC_IRS_22_KEYBOARD:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_push_button_irs_key_clr);
                                lastKeyPressed = -2;
                                break;
                            case CompDen.MFC_IRS_8_DSPL_SEL:
                                // Convert.ToInt32 throws on a non-numeric tag; the catch below
                                // logs it and nothing is sent. A pin that goes false at tag 0
                                // starts the command and a pin that goes true at tag 1 ends it.
                                // Every other combination is treated as a position change and sent
                                // through SendXP_RotPos3, which updates dsplSel_RotPrevPos by ref.
                                int value = Convert.ToInt32(oPin.Tag);
                                if (oPin.State == false && value == 0)
                                    moXPConnector?.BeginCommand(75f);
                                else if (oPin.State == true && value == 1)
                                    moXPConnector?.EndCommand(75f);
                                else
                                    SendXP_RotPos3(oPin, ref dsplSel_RotPrevPos, ZiboCommands.B738_toggle_switch_irs_dspl_sel_right,
                                       ZiboCommands.B738_toggle_switch_irs_dspl_sel_left);
                                break;
                            case CompDen.MFC_IRS_9: //Sys switch
                                // The toggle command is sent on every pin change, whatever the
                                // state, so the simulator switch flips once per hardware edge.
                                moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_irs_sys_dspl);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }


        


        public override void SetModPowerXP(float value)
        {
            try
            {
                // This forwards straight to the base, and any exception propagates to the caller.
                base.SetModPowerXP(value);
            }
            catch (System.Exception )
            {
                throw;
            }
        }


        /// <summary>
        /// The base unsubscribes first, and then the six position show values return to 0. After
        /// that, PaintDisplay writes nothing until new show values arrive, because nsShow and
        /// ewShow are no longer 1.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            nsShow=0;
            LatDegShow=0;
            LatMinShow=0;
            ewShow=0;
            LonDegShow=0;
            LonMinShow=0;   
        }

        #endregion


        /// <summary>
        /// Only the exact strings "0" and "1" give false and true; any other text leaves bVal
        /// false. The base handler runs before the switch, and it gets null instead of the list.
        /// Any exception is logged.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                bool bVal = false;

                if (sVal == "0")
                    bVal = false;
                else if (sVal == "1")
                    bVal = true;

                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.IRS_Mode:
                        // This syncs the hardware toggle using the IRS mode event, with the values
                        // false and 1 as given.
                        this.SyncroSC_ToggleSW_2P(CompDen.MFC_IRS_9, PMDGEvents.PMDGEvt_OnMFCToggleIRSMode, false, 1);
                        break;
                    case PMDG_NG3_SimVar.IRS_SelectorKnob:
                        // The raw sVal is passed as the rotary position for the selector, together
                        // with the selector event.
                        this.SyncroSC_RotPos(CompDen.MFC_IRS_8_DSPL_SEL, sVal, PMDGEvents.PMDGEvt_OnMFCRotatedIRSDisplaySelectorSwitch);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_0:
                        // Each IRS_Display field carries a character code for one wired digit.
                        // IRS_DisplayLeft_0 to _5 go to IRS_2c to IRS_2h and IRS_DisplayRight_0 to
                        // _6 go to IRS_4i to IRS_4c, the same order as maIRS_LeftDigits and
                        // maIRS_RightDigits.
                        this.SetPmdgDisplayCharacter(CompDen.IRS_2c, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_1:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_2d, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_2:
                        // The point digits parse the code directly so the character can also be
                        // stored in mcIRS_DisplayLeft_2. An invalid code is logged, and both the
                        // cache and the digit stay as they were.
                        if (TryGetPmdgDisplayCharacter(sVal, CompDen.IRS_2e, out char irsLeftChar2))
                        {
                            this.mcIRS_DisplayLeft_2 = irsLeftChar2;
                            SetModDisplays(CompDen.IRS_2e, this.mcIRS_DisplayLeft_2, false);
                        }
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_3:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_2f, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_4:
                        if (TryGetPmdgDisplayCharacter(sVal, CompDen.IRS_2g, out char irsLeftChar4))
                        {
                            this.mcIRS_DisplayLeft_4 = irsLeftChar4;
                            SetModDisplays(CompDen.IRS_2g, this.mcIRS_DisplayLeft_4, false);
                        }
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_5:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_2h, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_0:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_4i, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_1:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_4h, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_2:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_4g, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_3:
                        if (TryGetPmdgDisplayCharacter(sVal, CompDen.IRS_4f, out char irsRightChar3))
                        {
                            this.mcIRS_DisplayRight_3 = irsRightChar3;
                            SetModDisplays(CompDen.IRS_4f, this.mcIRS_DisplayRight_3, false);
                        }
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_4:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_4e, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_5:
                        if (TryGetPmdgDisplayCharacter(sVal, CompDen.IRS_4d, out char irsRightChar5))
                        {
                            this.mcIRS_DisplayRight_5 = irsRightChar5;
                            SetModDisplays(CompDen.IRS_4d, this.mcIRS_DisplayRight_5, false);
                        }
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayRight_6:
                        this.SetPmdgDisplayCharacter(CompDen.IRS_4c, sVal);
                        break;
                    case PMDG_NG3_SimVar.IRS_DisplayShowsDots:
                        // A single flag drives all four points. For example, sVal "1" redraws the
                        // four cached characters with true, while "0" or any other text redraws
                        // them with false. A digit that has not yet received a character is
                        // redrawn with '\0'.
                        SetModDisplays(CompDen.IRS_2e, this.mcIRS_DisplayLeft_2, false, bVal);
                        SetModDisplays(CompDen.IRS_2g, this.mcIRS_DisplayLeft_4, false, bVal);
                        SetModDisplays(CompDen.IRS_4f, this.mcIRS_DisplayRight_3, false, bVal);
                        SetModDisplays(CompDen.IRS_4d, this.mcIRS_DisplayRight_5, false, bVal);
                        break;
                    // These two fields are accepted without any display change and without the
                    // not-managed log entry that the default case writes.
                    case PMDG_NG3_SimVar.IRS_DisplayLeft_6:
                    case PMDG_NG3_SimVar.IRS_DisplayRight_7:
                        break;
                    default:
                        this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type + " / Variable: " + iField + " not managed"));
                        break;
                }
            }
            catch (Exception ex)
            {
                this.OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// A null pin is logged and ignored. The base handler runs before this switch for every
        /// non-null pin. At most one event is raised at the end, built from oEvent and iParam.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    this.OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }

                PMDGEvents oEvent = PMDGEvents.None;
                uint iParam = 0;
                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.MFC_IRS_11_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS0;
                        // A false pin sends PUSHBUTTON_RELEASE and a true pin sends
                        // PUSHBUTTON_PRESS, so each key raises one event for each state change.
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_12_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS1;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_13_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS2;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_14_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS3;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_15_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS4;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_16_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS5;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_17_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS6;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_18_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS7;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_19_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS8;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_20_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRS9;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_21_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRSENT;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_22_KEYBOARD:
                        oEvent = PMDGEvents.PMDGEvt_OnMFCKeyboardIRSCLR;
                        iParam = (oPin.State == false ? (uint)Pushbutton_Event_Param.PUSHBUTTON_RELEASE : (uint)Pushbutton_Event_Param.PUSHBUTTON_PRESS);
                        break;
                    case CompDen.MFC_IRS_9: //Sys switch
                        oEvent = PMDGEvents.PMDGEvt_OnMFCToggleIRSMode;
                        // A false pin maps to TOGGLE_POS_2 and a true pin to TOGGLE_POS_1.
                        if (oPin.State == false)
                            iParam = (uint)TOGGLE_STATE_2POS.TOGGLE_POS_2;
                        else
                            iParam = (uint)TOGGLE_STATE_2POS.TOGGLE_POS_1;
                        break;
                    case CompDen.MFC_IRS_8_DSPL_SEL:
                        // The selector raises its event only when the pin reads false and
                        // TryGetTaggedRotaryPosition, called with 4, returns a position. Otherwise
                        // oEvent stays None and nothing is sent.
                        if (oPin.State == false && TryGetTaggedRotaryPosition(oPin, 4, out iParam))
                            oEvent = PMDGEvents.PMDGEvt_OnMFCRotatedIRSDisplaySelectorSwitch;
                        break;
                    case CompDen.MFC_IRS_5_INTENSITY:
                        oEvent = PMDGEvents.PMDGEvt_DimMFDDisplays;
                        // The encoder sends its own event through SendSC_EncoderEvt and then sets
                        // oEvent back to None, so the dispatch at the end of this method does not
                        // raise it a second time.
                        SendSC_EncoderEvt(oPin, oEvent, true);
                        oEvent = PMDGEvents.None;

                        switch (this.GetEncoderDir(oPin))
                        {
                            case -1:
                                GetSimCardMB().DisplaysBrightness -= 1;
                                break;
                            case -2:
                                GetSimCardMB().DisplaysBrightness -= 2;
                                break;
                            case 1:
                                GetSimCardMB().DisplaysBrightness += 1;
                                break;
                            case 2:
                                GetSimCardMB().DisplaysBrightness += 2;
                                break;
                        }
                        // After a brightness change, the four point digits are redrawn from their
                        // cached characters with true as the extra argument, whatever the last
                        // IRS_DisplayShowsDots value was.
                        SetModDisplays(CompDen.IRS_2e, this.mcIRS_DisplayLeft_2, false, true);
                        SetModDisplays(CompDen.IRS_2g, this.mcIRS_DisplayLeft_4, false, true);
                        SetModDisplays(CompDen.IRS_4f, this.mcIRS_DisplayRight_3, false, true);
                        SetModDisplays(CompDen.IRS_4d, this.mcIRS_DisplayRight_5, false, true);
                        break;
                }


                // The encoder branch has already sent its event and reset oEvent before reaching
                // this check, and a selector input without a valid position never set it.
                if (oEvent > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(oEvent, iParam));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }

        /// <summary>
        /// The digit is written only when the code parses; on failure the attempt is logged and the
        /// digit keeps its last character.
        /// </summary>
        private void SetPmdgDisplayCharacter(CompDen component, string value)
        {
            if (TryGetPmdgDisplayCharacter(value, component, out char displayChar))
                SetModDisplays(component, displayChar, false);
        }

        /// <summary>
        /// The value must be a decimal integer from 0 to 0xffff, and the result is that character
        /// code. Code 0 becomes a space. For example, "65" gives 'A' and "0" gives ' ', while "-1",
        /// "70000" or "x" is logged and returns false with displayChar left as '\0'.
        /// </summary>
        private bool TryGetPmdgDisplayCharacter(string value, CompDen component, out char displayChar)
        {
            displayChar = '\0';

            if (!int.TryParse(value, out int characterCode) || characterCode < 0 || characterCode > 0xffff)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid IRS display character '{1}' for {2}", Type, value, component)));
                return false;
            }

            displayChar = (char)(characterCode == 0 ? 32 : characterCode);
            return true;
        }

        /// <summary>
        /// PMDG Scanner
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(miField, value, oListVars2, true,
                PMDG_NG3_SimVar.IRS_CDUIndicator,
                PMDG_NG3_SimVar.IRS_Align,
                PMDG_NG3_SimVar.IRS_Fail);
        }

    }
}
