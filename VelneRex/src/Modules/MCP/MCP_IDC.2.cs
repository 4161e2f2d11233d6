/*
 * Drives an MCP hardware panel module for two simulator paths. On the X-Plane path it subscribes
 * to datarefs, repaints LEDs and 7-segment displays from each received value, and turns board pin
 * changes into connector commands. On the FS2020 path it maps PMDG_NG3_SimVar fields to the same
 * displays and LEDs, and turns pin changes into PMDGEvents raised through OnPmdgEvt. AddComps
 * registers the components that every later lookup depends on. A 500 ms timer, started and stopped
 * by the two speed-flash fields, flashes the single IAS digit. bank_RotPrevPos is shared between
 * the X-Plane receive handler and the X-Plane input handler.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Threading;
using System.Timers;
using GartevoComponents;
using VelneRex.Events;
using SimDefinitions.Events;
using System.CodeDom;
using SimCards;
using XPGartevoConnector;
using System.Security.Cryptography;
using SimDefinitions;

namespace VelneRex.Modules.MCP
{
    /// <summary>
    /// Holds per-instance display state for both simulator paths. Only Dispose,
    /// SetDisplayTimerEnabled and OnTimedEvent take moDisplayTimerSync. The flash flags, mbIsA and
    /// miMCP_IASBlank are written by the FS2020 receive handler and read by the timer callback.
    /// </summary>
    public class MCP_IDC : SimMod_IDC
    {
        /// <summary>
        /// Serializes timer start and stop, disposal and each Elapsed callback, which
        /// System.Timers.Timer runs on a thread-pool thread. A tick therefore never touches
        /// dispTimer or mbOn while Dispose is tearing the timer down.
        /// </summary>
        readonly object moDisplayTimerSync = new object();
        /// <summary>
        /// Dispose sets this once, inside the lock. Every locked method checks it first, so nothing
        /// restarts the timer or draws with a disposed timer. A second Dispose call returns before
        /// base.Dispose runs again.
        /// </summary>
        bool mbDisplayTimerDisposed;
        /// <summary>
        /// Last bank-angle rotary position known to this module. ReceiveDataFromXplaneServer stores
        /// the sim's position here, and ManageSimCardDigInputXP passes it by ref to SendXP_RotPos3,
        /// so a hardware rotary move is compared against what the sim last reported.
        /// </summary>
        float bank_RotPrevPos;
        bool MachActivated;
        /// <summary>
        /// Fires every 500 ms with AutoReset true, and each tick flips mbOn. A flashing digit
        /// therefore spends 500 ms lit and 500 ms blank, a one-second cycle.
        /// </summary>
        System.Timers.Timer dispTimer;
        /// <summary>
        /// Phase of the flash: OnTimedEvent draws the digit when this is true and blanks it
        /// otherwise, then inverts it.
        /// </summary>
        bool mbOn;
        /// <summary>
        /// Chooses the flashing glyph: true draws "A" (set when the under-speed flash starts) and
        /// false draws 8 (set when the over-speed flash starts). The flash that started most
        /// recently decides it.
        /// </summary>
        bool mbIsA;
        /// <summary>
        /// The over-speed and under-speed flags share one timer. Clearing either flag stops the
        /// timer only when the other flag is also false.
        /// </summary>
        bool mbIASOverspeedFlash;
        bool mbIASUnderspeedFlash;
        /// <summary>
        /// Last MCP_DS_BLANK_IAS value as an integer. While it is nonzero, the timer draws only the
        /// blank phase of the IAS digit, and starting a flash skips the immediate lit draw.
        /// </summary>
        int miMCP_IASBlank;
        /// <summary>
        /// Last IAS text exactly as SetIAS drew it, after Mach reformatting, so un-blanking the IAS
        /// display can redraw it. It is null until the first IAS value arrives.
        /// </summary>
        string msIAS;

        /// <summary>
        /// Sets only identity, the timer and flag defaults; adding components is left to AddComps.
        /// The timer is wired to OnTimedEvent but stays stopped until a speed-flash field asks for
        /// it.
        /// </summary>
        public MCP_IDC(
            CylaRix oCylaRix,
            SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(
                  oCylaRix,
                  iSimMod,
                  oIdcMod,
                  sRef,
                  oFatherEthMod,
                  oXPConnector)
        {
            this.Denomination = "MCP";
            this.Type = SimModType.MCP_6DIG;

            MachActivated = false;
            this.bank_RotPrevPos = 0;
            dispTimer = new System.Timers.Timer(500);
            dispTimer.Elapsed += OnTimedEvent;
            dispTimer.AutoReset = true;
            // Goes through the locked helper; mbDisplayTimerDisposed is still false at this point,
            // so the call reaches dispTimer.Stop.
            SetDisplayTimerEnabled(false);
            // The first tick after construction finds mbOn false and draws the blank phase, which
            // follows the lit digit that the flash handlers draw when a flash starts. mbOn is not
            // reset when a later flash starts, so a later flash may begin on either phase.
            mbOn = false;
            mbIASOverspeedFlash = false;
            mbIASUnderspeedFlash = false;
        }

        /// <summary>
        /// Tears down the timer before calling base.Dispose. The flag is set first, and Stop and
        /// the Elapsed unhook happen under the same lock the callback takes. A tick that the timer
        /// had already queued therefore sees the disposed flag and returns instead of drawing.
        /// </summary>
        public override void Dispose()
        {
            lock (moDisplayTimerSync)
            {
                if (mbDisplayTimerDisposed)
                {
                    return;
                }

                mbDisplayTimerDisposed = true;
                dispTimer.Stop();
                dispTimer.Elapsed -= OnTimedEvent;
                dispTimer.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Single place that starts or stops dispTimer. It does nothing once Dispose has set the
        /// disposed flag, so late flash updates from the simulator cannot restart a disposed timer.
        /// </summary>
        private void SetDisplayTimerEnabled(bool enabled)
        {
            lock (moDisplayTimerSync)
            {
                if (mbDisplayTimerDisposed)
                {
                    return;
                }

                if (enabled)
                {
                    dispTimer.Start();
                }
                else
                {
                    dispTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Runs once per tick. On the lit phase, with miMCP_IASBlank at 0, it draws "A" or 8
        /// according to mbIsA. On the other phase, or whenever the IAS display is blanked, it sends
        /// the 0/true blank call, the same pair the digit_8 dataref uses. Example: mbIsA false and
        /// ticks with mbOn true, false, true draw 8, blank, 8.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            lock (moDisplayTimerSync)
            {
                if (mbDisplayTimerDisposed)
                {
                    return;
                }

                if (mbIsA)
                {
                    if (mbOn && miMCP_IASBlank == 0)
                    {
                        this.SetModDisplays(CompDen.MCP_IASDigit, "A", "", 1, 0, false);
                    }
                    else
                    {
                        this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);
                    }
                }
                else
                {
                    if (mbOn && miMCP_IASBlank == 0)
                    {
                        this.SetModDisplays(CompDen.MCP_IASDigit, 8f, "", 1, 0, false);
                    }
                    else
                    {
                        this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);
                    }
                }
                // Flipped after drawing, so the next tick draws the opposite phase.
                mbOn = !mbOn;
            }
        }

        /// <summary>
        /// Registers every component the handlers look up. One identifier can be registered under
        /// several CompTypes: MCP_IAS is both an encoder and a 4-digit display, and MCP_VS is a
        /// push button, a display and an LED. Lookups such as FindComponent take the identifier and
        /// type as a pair, so a type passed later must match the one used here.
        /// </summary>
        public override void AddComps()
        {
            SimDefinitions.EncoderType iEncoderType = SimDefinitions.EncoderType.MechEnc;
            // Contains is a case-sensitive substring test, so a version such as "V10" or "V21"
            // also matches and gets MechEnc. Every other version string gets POVDebEnc2bit for the
            // course, IAS, heading, altitude and FO course knobs.
            if (this.Version.Contains("V1") || this.Version.Contains("V2") || this.Version.Contains("V3"))
            {
                iEncoderType = SimDefinitions.EncoderType.MechEnc;
            }
            else
            {
                iEncoderType = SimDefinitions.EncoderType.POVDebEnc2bit;
            }
            this.AddComp(CompDen.MCP_N1, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_Spd, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_DispSel, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_LvlChg, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_VNAV, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_HDGSEL, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_BankAngle, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_APP, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_VORLOC, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_LNAV, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_AltHld, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_VS, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_CWSA, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_CMDA, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_CWSB, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_CMDB, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_SpdIntv, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_AltIntv, SimDefinitions.CompType.CT_Pushbutton, SimDefinitions.PushbuttonType.LitPush);
            this.AddComp(CompDen.MCP_Crs, SimDefinitions.CompType.CT_Encoder, iEncoderType);
            this.AddComp(CompDen.MCP_IAS, SimDefinitions.CompType.CT_Encoder, iEncoderType);
            this.AddComp(CompDen.MCP_HDG, SimDefinitions.CompType.CT_Encoder, iEncoderType);
            this.AddComp(CompDen.MCP_Alt, SimDefinitions.CompType.CT_Encoder, iEncoderType);
            // The vertical-speed knob is registered as MCP_EncVS with POVDebEnc1bit whatever the
            // version. It is separate from the MCP_VS push button, display and LED.
            this.AddComp(CompDen.MCP_EncVS, SimDefinitions.CompType.CT_Encoder, SimDefinitions.EncoderType.POVDebEnc1bit);
            this.AddComp(CompDen.MCP_FOCrs, SimDefinitions.CompType.CT_Encoder, iEncoderType);
            this.AddComp(CompDen.MCP_FD, SimDefinitions.CompType.CT_ToggleSW, SimDefinitions.SwitchType.TOG_BI_2P_NO);
            this.AddComp(CompDen.MCP_ATE, SimDefinitions.CompType.CT_ToggleSW, SimDefinitions.SwitchType.TOG_BI_2P_NO);
            this.AddComp(CompDen.MCP_Disco, SimDefinitions.CompType.CT_ToggleSW, SimDefinitions.SwitchType.TOG_BI_2P_NO);
            this.AddComp(CompDen.MCP_FOFD, SimDefinitions.CompType.CT_ToggleSW, SimDefinitions.SwitchType.TOG_BI_2P_NO);
            // MCP_BankAngle is registered both as a push button and as a four-position rotary.
            // Both input handlers key only on the identifier carried by the pin.
            this.AddComp(CompDen.MCP_BankAngle, SimDefinitions.CompType.CT_Rotary4Pos, SimDefinitions.RotaryType.POS4_BOUN);
            this.AddComp(CompDen.MCP_Crs, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_3DIG);
            this.AddComp(CompDen.MCP_IAS, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_4DIG);
            this.AddComp(CompDen.MCP_IASDigit, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_1DIG);
            this.AddComp(CompDen.MCP_HDG, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_3DIG);
            this.AddComp(CompDen.MCP_Alt, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_5DIG);
            this.AddComp(CompDen.MCP_VS, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_5DIG);
            this.AddComp(CompDen.MCP_FOCrs, SimDefinitions.CompType.CT_Display, SimDefinitions.Display7SegType.SEG7_3DIG);
            this.AddComp(CompDen.MCP_FD, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_ATE, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_N1, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_Spd, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_LvlChg, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_VNAV, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_HDGSEL, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_APP, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_VORLOC, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_LNAV, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            // The ALT HLD lamp has its own identifier, MCP_AltHldLight, distinct from the
            // MCP_AltHld push button. LED writes and button presses therefore never share an
            // entry.
            this.AddComp(CompDen.MCP_AltHldLight, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_VS, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_CWSA, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_CMDA, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_CWSB, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_CMDB, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_FOFD, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            this.AddComp(CompDen.MCP_Power, SimDefinitions.CompType.CT_Digital_LED, SimDefinitions.LedType.GreenLED);
            // The 12 V relay is registered as a CT_Prefix component. Both simulator paths pulse it
            // with SendShortCmd when the autothrottle arm position reports 0 under their own extra
            // condition.
            this.AddComp(CompDen.MCP_ATRelay, SimDefinitions.CompType.CT_Prefix, SimDefinitions.ReleType.REL_12V);
        }

        /// <summary>
        /// Handles X-Plane power only while Enabled. The base runs first, then the power LED gets
        /// the raw value. Power is tested after the base call rather than the argument. Power == 1
        /// repaints every display from current dataref values; any other value sends 0 to all
        /// displays through SimCardsMger for this module's main card.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                float lfVal = 0;

                if (this.Enabled)
                {
                    base.SetModPowerXP(value);

                    this.SendDigOut(CompDen.MCP_Power, CompType.CT_Digital_LED, value);

                    if (Power == 1)
                    {
                        lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/course_pilot");
                        // The guard skips only a return equal to float.MinValue, which leaves that
                        // display as it was. Heading, altitude, vertical speed and FO course below
                        // use the same guard.
                        if (lfVal > float.MinValue)
                            this.SetModDisplays(CompDen.MCP_Crs, lfVal, "0", 3, 0, false);

                        float MCP_Speed_Dial = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_speed_dial_kts_mach");
                        // Speed is drawn only for values above 0. The Mach test looks at whether
                        // the second character of the value's text is a comma or a period, so
                        // either culture separator is accepted. Example: 0.78 gives "0.78", whose
                        // second character is '.', so it takes the Mach path; 250 gives "250",
                        // whose second character is '5', so it takes the knots path.
                        if (MCP_Speed_Dial > 0)
                        {
                            ///MACH condition 
                            if (MCP_Speed_Dial.ToString().IndexOf(",", 1, 1) > 0 || MCP_Speed_Dial.ToString().IndexOf(".", 1, 1) > 0)
                            {
                                // 0.784 rounds to 0.78 and formats as "0.78", the four-character
                                // form that DisplaysMACH slices.
                                double Mach = Math.Round(MCP_Speed_Dial, 2);
                                this.DisplaysMACH(CompDen.MCP_IAS, Mach.ToString("0.00"));
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.MCP_IAS, MCP_Speed_Dial, " ", 3, 0, false);
                            }
                        }

                        // Redraws the single IAS digit from digit_8 at power-on, using the same
                        // draw and blank calls as the digit_8 case in ReceiveDataFromXplaneServer.
                        float lfValA = moXPConnector.GetDataRefVal("laminar/B738/mcp/digit_8");
                        if (lfValA == 1)
                            this.SetModDisplays(CompDen.MCP_IASDigit, 8f, "", 1, 0, false);
                        else
                            this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);

                        lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_hdg_dial");
                        if (lfVal > float.MinValue)
                            this.SetModDisplays(CompDen.MCP_HDG, lfVal, "0", 3, 0, false);

                        lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_alt_dial");
                        if (lfVal > float.MinValue)
                            this.SetModDisplays(CompDen.MCP_Alt, lfVal, " ", 0, 0, false);

                        lfVal = moXPConnector.GetDataRefVal("sim/cockpit2/autopilot/vvi_dial_fpm");
                        if (lfVal > float.MinValue)
                            this.SetModDisplays(CompDen.MCP_VS, lfVal, " ", 0, 0, false);

                        lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/course_copilot");
                        if (lfVal > float.MinValue)
                            this.SetModDisplays(CompDen.MCP_FOCrs, lfVal, "0", 3, 0, false);
                    }
                    else
                    {
                        SimCardsMger.SendAllDisp_ActiveBoards(0, false, ((SimCard)GetSimCardMB()).Den);
                    }
                }
            }
            catch (System.Exception Exc)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes a Mach string straight to the IAS display's first pin, bypassing SetModDisplays.
        /// It expects the "0.00" form. Substring(1, 3) drops the leading digit, the separator
        /// becomes a space, and a space is appended, so "0.78" becomes " 78 ". A string shorter
        /// than four characters makes Substring throw, and the catch logs it with the module type
        /// and the failing method.
        /// </summary>
        private void DisplaysMACH(CompDen iID, String sVal)
        {
            try
            {
                GartevoComponents.Component lComp = FindComponent(iID, CompType.CT_Display);
                if (lComp != null)
                {

                    sVal = sVal.Substring(1, 3);
                    sVal = sVal.Replace(",", " ");
                    sVal = sVal.Replace(".", " ");
                    sVal = sVal + " ";

                    lComp.SetState(sVal);
                    GetSimCardMB().SendDisplays(lComp.IOPinsList[0].PinNo, sVal, true, true, 3);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: DisplaysMACH: {1} / {2}",
                               this.Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Subscribes each listed ZiboDataRefs entry, all with the same second argument 25, then
        /// lets the base subscribe its own entries. Values arrive through
        /// ReceiveDataFromXplaneServer, whose switch matches dataref path strings. An update whose
        /// path has no case there still reaches the base handler.
        /// </summary>
        public override void SubscribeXP()
        {
            try
            {
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightALTHLD, 25);///Light ALTHLD
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightAPP, 25);///Light APP
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightAT, 25);///Light AT
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightCapMA, 25);///Light CapMA
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightCMDA, 25);///Light CMDA
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightCMDB, 25);///Light CMDB
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightCWSA, 25);///Light CWSA
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightCWSB, 25);///Light CWSB
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightFOMA, 25);///Light FOMA
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightHDGSEL, 25);///Light HDGSEL
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightLNAV, 25);///Light LNAV
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightLVLCHG, 25);///Light LVLCHG
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightN1, 25);///Light N1
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightSPEED, 25);///Light SPEED
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightVNAV, 25);///Light VNAV
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightVORLOC, 25);///Light VOR/LOC
                this.SubscribeXP(ZiboDataRefs.B738_MCP_LightVS, 25);///Light VS

                this.SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_AT, 25);///Switch AT
                this.SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_CapFD_Pos, 25);///Switch Capt FD
                this.SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_FOFD_Pos, 25);///Switch FO FD
                this.SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_DIS_Pos, 25);///Switch MCP Toggle SW DIS
                this.SubscribeXP(ZiboDataRefs.B738_MCP_RotaryBankAnglePos, 25);///Rotary Bank Angle Pos

                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispCapCRS, 25);///Display Cap CRS
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS, 25);///Display IAS
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS_Digit8, 25);///Display IAS Digit8
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS_DigitA, 25);///Display IAS DigitA
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispHDG, 25);///Display HDG
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispALT, 25);///Display Alt
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispVVI, 25);///Display VVI
                this.SubscribeXP(ZiboDataRefs.B738_MCP_DispFOCRS, 25);///Display FO CRS

                this.SubscribeXP(ZiboDataRefs.B738_autopilot_show_ias, 25);///Follow IAS-M
                this.SubscribeXP(ZiboDataRefs.B738_autopilot_vvi_dial_show, 25);///Follow VS display

                base.SubscribeXP();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Routes one dataref update, only while Enabled. Lamp datarefs go to LEDs and dial
        /// datarefs go to displays. Switch and rotary positions are synced back to the hardware.
        /// Every update, matched or not, then passes to the base handler. Exceptions are logged
        /// with the module type, message and failing method and are not rethrown, so one bad update
        /// does not reach the caller.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float lfVal = 0;

            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/autopilot/alt_hld_status":
                            this.SendDigOut(CompDen.MCP_AltHldLight, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/app_status":
                            this.SendDigOut(CompDen.MCP_APP, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/cmd_a_status":
                            this.SendDigOut(CompDen.MCP_CMDA, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/cmd_b_status":
                            this.SendDigOut(CompDen.MCP_CMDB, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/cws_a_status":
                            this.SendDigOut(CompDen.MCP_CWSA, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/cws_b_status":
                            this.SendDigOut(CompDen.MCP_CWSB, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/hdg_sel_status":
                            this.SendDigOut(CompDen.MCP_HDGSEL, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/lnav_status":
                            this.SendDigOut(CompDen.MCP_LNAV, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/lvl_chg_status":
                            this.SendDigOut(CompDen.MCP_LvlChg, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/n1_status":
                            this.SendDigOut(CompDen.MCP_N1, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/speed_status1":
                            this.SendDigOut(CompDen.MCP_Spd, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/vnav_status1":
                            this.SendDigOut(CompDen.MCP_VNAV, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/vorloc_status":
                            this.SendDigOut(CompDen.MCP_VORLOC, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/vs_status":
                            this.SendDigOut(CompDen.MCP_VS, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/autothrottle_status1":
                            this.SendDigOut(CompDen.MCP_ATE, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/master_capt_status":
                            this.SendDigOut(CompDen.MCP_FD, CompType.CT_Digital_LED, value);
                            break;
                        case "laminar/B738/autopilot/master_fo_status":
                            this.SendDigOut(CompDen.MCP_FOFD, CompType.CT_Digital_LED, value);
                            break;

                        // A show_ias value of 0 blanks the IAS display. Any other value fetches
                        // the current speed dial and draws it with the same second-character Mach
                        // test as SetModPowerXP. This matters because the speed-dial case below
                        // draws only while show_ias reads 1.
                        case "laminar/B738/autopilot/show_ias":
                            if (value == 0)
                            {
                                this.SetModDisplays(CompDen.MCP_IAS, 0f, " ", 3, 0, true);
                            }
                            else
                            {
                                lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_speed_dial_kts_mach");
                                if (lfVal > 0)
                                {
                                    ///MACH condition 
                                    if (lfVal.ToString().IndexOf(",", 1, 1) > 0 || lfVal.ToString().IndexOf(".", 1, 1) > 0)
                                    {
                                        double Mach = Math.Round(lfVal, 2);
                                        this.DisplaysMACH(CompDen.MCP_IAS, Mach.ToString("0.00"));
                                    }
                                    else
                                    {
                                        this.SetModDisplays(CompDen.MCP_IAS, lfVal, " ", 3, 0, false);
                                    }
                                }
                            }
                            break;
                        // A vvi_dial_show value of 1 reads the current vertical-speed dial and
                        // draws it. Any other value blanks the display by passing the received
                        // value with the final flag true.
                        case "laminar/B738/autopilot/vvi_dial_show":
                            if (value == 1)
                            {
                                lfVal = moXPConnector.GetDataRefVal("sim/cockpit2/autopilot/vvi_dial_fpm");
                                this.SetModDisplays(CompDen.MCP_VS, lfVal, " ", 1, 0, false);
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.MCP_VS, value, " ", 0, 0, true);
                            }
                            break;
                        case "laminar/B738/autopilot/course_pilot":
                            this.SetModDisplays(CompDen.MCP_Crs, value, "0", 3, 0, false);
                            break;
                        // A speed-dial change is drawn only when show_ias reads 1, so a blanked
                        // display stays blank. Mach is detected here by the first two characters
                        // being "0," or "0.". Example: 0.74 gives "0." and takes the Mach path;
                        // 280 gives "28" and takes the knots path.
                        case "laminar/B738/autopilot/mcp_speed_dial_kts_mach":
                            lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/show_ias");
                            if (lfVal == 1)
                            {
                                if (value.ToString().Substring(0, 2).Contains("0,") || value.ToString().Substring(0, 2).Contains("0."))
                                {
                                    double Mach = Math.Round(value, 2);
                                    this.DisplaysMACH(CompDen.MCP_IAS, Mach.ToString("0.00"));
                                }
                                else
                                {
                                    this.SetModDisplays(CompDen.MCP_IAS, value, " ", 3, 0, false);
                                }

                            }
                            break;
                        case "laminar/B738/mcp/digit_8":
                            if (value == 1)
                                this.SetModDisplays(CompDen.MCP_IASDigit, 8f, "", 1, 0, false);
                            else
                                this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);
                            break;
                        case "laminar/B738/autopilot/mcp_hdg_dial":
                            this.SetModDisplays(CompDen.MCP_HDG, value, "0", 3, 0, false);
                            break;
                        case "laminar/B738/autopilot/mcp_alt_dial":
                            this.SetModDisplays(CompDen.MCP_Alt, value, " ", 4, 0, false);
                            break;
                        // Dial changes reach the VS display only while vvi_dial_show reads 1, so
                        // they cannot overwrite a display that the show flag has blanked.
                        case "sim/cockpit2/autopilot/vvi_dial_fpm":
                            lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/vvi_dial_show");
                            if (lfVal == 1)
                            {
                                this.SetModDisplays(CompDen.MCP_VS, value, " ", 3, 0, false);
                            }
                            break;
                        case "laminar/B738/autopilot/course_copilot":
                            this.SetModDisplays(CompDen.MCP_FOCrs, value, "0", 3, 0, false);
                            break;

                        case "laminar/B738/autopilot/bank_angle_pos":
                            // The sim's bank-angle position is stored before the hardware rotary
                            // is synced, so the next hardware move handled in
                            // ManageSimCardDigInputXP starts from this value.
                            bank_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.MCP_BankAngle, value, ZiboCommands.B738_MCP_ROT_BANK_UP, ZiboCommands.B738_MCP_ROT_BANK_DN, true);
                            break;

                        case "laminar/B738/autopilot/autothrottle_arm_pos":
                            float lfVal2 = value;
                            // After the arm switch is synced, a reported position of 0 while
                            // main-board digital input 4 reads false pulses MCP_ATRelay with a
                            // short command. The FS2020 path does the same on
                            // MCP_COMMAND_AT_ARM_SW.
                            SyncroHW_Switch2P_WithXplane(CompDen.MCP_ATE, value, ZiboCommands.B738_MCP_SW_AUTOTHROTTLEARM, true);
                            if (!GetSimCardMB_DigInput(4) && lfVal2 == 0)
                                this.SendShortCmd(CompDen.MCP_ATRelay, CompType.CT_Prefix);
                            break;

                        case "laminar/B738/autopilot/flight_director_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.MCP_FD, value, ZiboCommands.B738_MCP_SW_FD, true);
                            break;
                        case "laminar/B738/autopilot/flight_director_fo_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.MCP_FOFD, value, ZiboCommands.B738_MCP_SW_FOFD, true);
                            break;
                        case "laminar/B738/autopilot/disconnect_pos":
                            SyncroHW_Switch2P_WithXplane(CompDen.MCP_Disco, value, ZiboCommands.B738_MCP_SW_DIS, true);
                            break;
                        default:
                            break;
                    }
                    // Runs for every dataref once the switch is done, including those already
                    // handled above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                               this.Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Returns true when x has no fractional part. x % 1 keeps the fraction with x's sign, and
        /// double.Epsilon is the smallest positive double, so only an exact zero passes. Example:
        /// 3.0 leaves 0 and returns true; -2.5 leaves -0.5 and returns false. NaN and infinity both
        /// yield NaN and return false.
        /// </summary>
        private static bool IsWholeNumber(float x)
        {
            return (Math.Abs(x % 1) < double.Epsilon);
        }

        /// <summary>
        /// Truncates toward zero with the long cast and compares the difference with zero. Example:
        /// 7.0 - 7 is 0, so true; -2.25 - (-2) is -0.25, so false.
        /// </summary>
        public static bool isInteger(float n)
        {
            return n - (long)n == 0;
        }

        /// <summary>
        /// Turns one board pin change into an X-Plane command. It does nothing unless the connector
        /// exists, the module is Enabled and the connector's LocalEP is set. Push buttons send only
        /// when the pin reports State false, so a call with State true sends nothing. The
        /// disconnect switch and both flight-director switches send their command on every call,
        /// whatever the state. Exceptions are logged, not rethrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            float lfVal;

            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector != null && moXPConnector.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.MCP_N1: ///Push N1
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_N1);
                                break;
                            case CompDen.MCP_Spd: ///Push Speed
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_SPEED);
                                break;
                            case CompDen.MCP_LvlChg: ///Push LVL CHG
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_LVLCHG);
                                break;
                            case CompDen.MCP_VNAV: ///Push VNAV
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VNAV);
                                break;
                            case CompDen.MCP_LNAV: ///Push LNAV
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_LNAV);
                                break;
                            case CompDen.MCP_VORLOC: ///Push VORLOC
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VORLOC);
                                break;
                            case CompDen.MCP_APP: ///Push APP
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_APP);
                                break;
                            case CompDen.MCP_HDGSEL: ///Push HDGSEL
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_HDGSEL);
                                break;
                            // The X-Plane path, like the FS2020 path, matches the ALT HLD
                            // push button under MCP_AltHld.
                            case CompDen.MCP_AltHld: ///Push ALT HLD
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_ALTHLD);
                                break;
                            case CompDen.MCP_VS: ///Push VSPEED
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VS);
                                break;
                            case CompDen.MCP_Disco: ///Toggle SW Disconnect
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_SW_DIS);
                                break;
                            // The autothrottle switch sends no command directly. It reads the
                            // sim's arm position and hands it to SyncroHW_Switch2P_WithXplane, the
                            // same call the autothrottle_arm_pos update uses.
                            case CompDen.MCP_ATE: ///Toggle SW AT1
                                lfVal = moXPConnector.GetDataRefVal("laminar/B738/autopilot/autothrottle_arm_pos");
                                SyncroHW_Switch2P_WithXplane(oPin.ConnectedCompID, lfVal, ZiboCommands.B738_MCP_SW_AUTOTHROTTLEARM, true);
                                break;
                            case CompDen.MCP_FD: ///Toggle SW CAPT FD
                                moXPConnector?.SendCommand(ZiboCommands.B738_MCP_SW_FD);
                                break;
                            case CompDen.MCP_FOFD: ///Toggle SW FO FD
                                moXPConnector?.SendCommand(ZiboCommands.B738_MCP_SW_FOFD);
                                break;
                            // bank_RotPrevPos is passed by ref, so SendXP_RotPos3 can update the
                            // position it shares with the bank_angle_pos update.
                            case CompDen.MCP_BankAngle: ///Rotary Enc Bank Angle
                                SendXP_RotPos3(oPin, ref bank_RotPrevPos, ZiboCommands.B738_MCP_ROT_BANK_UP, ZiboCommands.B738_MCP_ROT_BANK_DN);
                                break;
                            case CompDen.MCP_CMDA: ///Push CMD A
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CMDA);
                                break;
                            case CompDen.MCP_CMDB: ///Push CMD B
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CMDB);
                                break;
                            case CompDen.MCP_CWSA: ///Push CWSA
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CWSA);
                                break;
                            case CompDen.MCP_CWSB: ///Push CWSB
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CWSB);
                                break;
                            // The SPD/MACH select button sends the generic
                            // Commands.AutopilotKnotsMachToggle rather than a ZiboCommands entry,
                            // as do the IAS and vertical-speed knobs below.
                            case CompDen.MCP_DispSel: ///Push Disp SEL Spd MACH
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(Commands.AutopilotKnotsMachToggle);
                                break;
                            case CompDen.MCP_AltIntv: ///Push ALT INTV
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_ALTINTV);
                                break;
                            case CompDen.MCP_SpdIntv: ///Push SPD INTV
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_SPDINTV);
                                break;

                            // Each encoder passes its up command and then its down command to
                            // SendXP_EncCommand, together with the pin that changed.
                            case CompDen.MCP_Crs: /// encoder -/+ Course
                                this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_CRS_UP, ZiboCommands.B738_MCP_ENC_CRS_DN);
                                break;
                            case CompDen.MCP_IAS: /// encoder -/+ IAS
                                this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.AutopilotAirspeedUp, Commands.AutopilotAirspeedDown);
                                break;
                            case CompDen.MCP_HDG: /// encoder -/+ HDG
                                this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_HDG_UP, ZiboCommands.B738_MCP_ENC_HDG_DN);
                                break;
                            case CompDen.MCP_Alt: /// encoder -/+ Alt
                                this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_ALT_UP, ZiboCommands.B738_MCP_ENC_ALT_DN);
                                break;
                            // Here the down command fills the slot the other encoders use for up,
                            // so this knob's turning direction maps opposite to theirs. Swapping
                            // the two arguments reverses it.
                            case CompDen.MCP_EncVS: /// encoder -/+ Vert Spd
                                    this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.AutopilotVerticalSpeedDown, Commands.AutopilotVerticalSpeedUp);
                                break;
                            case CompDen.MCP_FOCrs: /// encoder -/+ FOCrs
                                this.SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_FOCRS_UP, ZiboCommands.B738_MCP_ENC_FOCRS_DN);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception Exc)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                            this.Type, Exc.Message, Exc.TargetSite), false));
            }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Handles one FS2020 field update. lbVal becomes true only for "1"; "0" and any other text
        /// leave it false. The base sees every update first, always with a null list. Switch fields
        /// resync hardware switches, MCP_DS_* fields drive displays and the flash timer,
        /// MCP_PANEL_* fields drive LEDs, and the MCP-on field powers the module. Unmatched fields
        /// are logged as not managed, even when the base handles them. Exceptions here are not
        /// caught.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(
            SimDefinitions.PMDG_NG3_SimVar iField,
            string sVal,
            List<SimDefinitions.PmdgData> AllPmdgData = null)
        {
            bool lbVal = false;
            if (sVal == "0")
                lbVal = false;
            else if (sVal == "1")
                lbVal = true;

            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);


            switch (iField)
            {
                case SimDefinitions.PMDG_NG3_SimVar.MCP_COMMAND_FD_SW_0:
                    SyncroSC_ToggleSW_2P(CompDen.MCP_FD, SimDefinitions.PMDGEvents.EVT_MCP_FD_SWITCH_CAPT, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_COMMAND_FD_SW_1:
                    SyncroSC_ToggleSW_2P(CompDen.MCP_FOFD, SimDefinitions.PMDGEvents.EVT_MCP_FD_SWITCH_FO, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_COMMAND_AT_ARM_SW:
                    GartevoComponents.Component lAte = FindComponent(CompDen.MCP_ATE, SimDefinitions.CompType.CT_ToggleSW);
                    // The relay pulse comes before the switch resync, and only when the sim
                    // reports "0" while the hardware toggle is not on.
                    if (sVal == "0" && lAte.IsON() == false)
                    {
                        this.SendShortCmd(CompDen.MCP_ATRelay, CompType.CT_Prefix);
                    }
                    SyncroSC_ToggleSW_2P(CompDen.MCP_ATE, SimDefinitions.PMDGEvents.EVT_MCP_AT_ARM_SWITCHES, true, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_COMMAND_DISENGAGE_BAR:
                    // The disconnect bar passes false as the third argument, where the
                    // flight-director and autothrottle syncs pass true.
                    SyncroSC_ToggleSW_2P(CompDen.MCP_Disco, SimDefinitions.PMDGEvents.EVT_MCP_AP_DISENGAGE_1, false, 1);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_COMMAND_CONSOLIDATED_bank_angle_sw:
                    // The bank-angle position arrives as text and is synced to the four-position
                    // rotary with SyncroSC_RotPos rather than a two-position toggle sync.
                    SyncroSC_RotPos(CompDen.MCP_BankAngle, sVal, SimDefinitions.PMDGEvents.EVT_MCP_BANK_ANGLE_SET, true, false);
                    break;
                ///#### Parse Data from Share Mems ####
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_COURSE_0:
                    // Course, heading, altitude and vertical-speed text from the sim is drawn as
                    // received, with no numeric parsing.
                    this.SetModDisplays(CompDen.MCP_Crs, sVal, " ", 3, 0, false);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_COURSE_1:
                    this.SetModDisplays(CompDen.MCP_FOCrs, sVal, " ", 3, 0, false);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_MACH:
                    // IAS goes through SetIAS, so Mach text is reformatted and cached for
                    // redrawing after blanking.
                    SetIAS(sVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_OVER_SPEED_FLASH:
                    ///Manage Flashing IAS
                    if (sVal == "1")
                    {
                        // Starting an over-speed flash selects 8, starts the shared timer and
                        // draws the lit 8 at once, because the first tick comes only after 500 ms.
                        // Clearing it stops the timer and blanks the digit only when the
                        // under-speed flash is off. Otherwise the timer keeps running with the
                        // glyph last chosen. Example: over-speed 1, under-speed 1, then over-speed
                        // 0 leaves "A" flashing.
                        mbIASOverspeedFlash = true;
                        mbIsA = false;

                        SetDisplayTimerEnabled(true);
                        if (miMCP_IASBlank == 0)
                        {
                            this.SetModDisplays(CompDen.MCP_IASDigit, 8f, "", 1, 0, false);
                        }
                    }
                    else
                    {
                        mbIASOverspeedFlash = false;
                        if (mbIASUnderspeedFlash == false)
                        {
                            SetDisplayTimerEnabled(false);
                            this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);
                        }
                    }
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_UNDER_SPEED_FLASH:
                    ///Manage Flashing IAS
                    if (sVal == "1")
                    {
                        // Mirrors the over-speed case with "A". Example: under-speed 1 then
                        // over-speed 1 flashes 8, and clearing under-speed leaves 8 flashing until
                        // over-speed also clears.
                        mbIASUnderspeedFlash = true;
                        mbIsA = true;

                        SetDisplayTimerEnabled(true);
                        if (miMCP_IASBlank == 0)
                        {
                            this.SetModDisplays(CompDen.MCP_IASDigit, "A", "", 1, 0, false);
                        }
                    }
                    else
                    {
                        mbIASUnderspeedFlash = false;
                        if (mbIASOverspeedFlash == false)
                        {
                            SetDisplayTimerEnabled(false);
                            this.SetModDisplays(CompDen.MCP_IASDigit, 0f, "", 1, 0, true);
                        }
                    }
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_HDG:
                    this.SetModDisplays(CompDen.MCP_HDG, sVal, " ", 3, 0, false);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_ALT:
                    this.SetModDisplays(CompDen.MCP_Alt, sVal, " ", 3, 0, false);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_VS:
                    this.SetModDisplays(CompDen.MCP_VS, sVal, " ", 3, 0, false);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_BLANK_IAS:
                    // Convert.ToInt32 turns a null string into 0 and throws FormatException on
                    // text that is not an integer; this method does not catch it. "1" turns the
                    // IAS display off. Any other value redraws msIAS, which SetIAS ignores while
                    // msIAS is still null.
                    miMCP_IASBlank = Convert.ToInt32(sVal);
                    if (sVal == "1")
                    {
                        this.SetModDisplaysOFF(CompDen.MCP_IAS);
                    }
                    else
                    {
                        SetIAS(msIAS);
                    }
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_DS_BLANK_VS:
                    // Only "1" acts. A 0 leaves the VS display as it is until the next MCP_DS_VS
                    // value draws it.
                    if (sVal == "1")
                    {
                        this.SetModDisplaysOFF(CompDen.MCP_VS);
                    }
                    break;

                ///#### Parse Data from Status Array ####
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_FD:
                    this.SendDigOut(CompDen.MCP_FD, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_FOFD:
                    this.SendDigOut(CompDen.MCP_FOFD, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_AT_ARM:
                    this.SendDigOut(CompDen.MCP_ATE, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_N1:
                    this.SendDigOut(CompDen.MCP_N1, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_SPEED:
                    this.SendDigOut(CompDen.MCP_Spd, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_V_N_A_V:
                    this.SendDigOut(CompDen.MCP_VNAV, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_LVL_CHG:
                    this.SendDigOut(CompDen.MCP_LvlChg, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_HDG_SEL:
                    this.SendDigOut(CompDen.MCP_HDGSEL, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_LNAV:
                    this.SendDigOut(CompDen.MCP_LNAV, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_VOR_LOC:
                    this.SendDigOut(CompDen.MCP_VORLOC, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_APP:
                    this.SendDigOut(CompDen.MCP_APP, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_ALT_HOLD:
                    this.SendDigOut(CompDen.MCP_AltHldLight, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_VS:
                    this.SendDigOut(CompDen.MCP_VS, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_A_P_A:
                    this.SendDigOut(CompDen.MCP_CMDA, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_CWS_A:
                    this.SendDigOut(CompDen.MCP_CWSA, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_A_P_B:
                    this.SendDigOut(CompDen.MCP_CMDB, CompType.CT_Digital_LED, lbVal);
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANEL_CWS_B:
                    this.SendDigOut(CompDen.MCP_CWSB, CompType.CT_Digital_LED, lbVal);
                    break;
                // Any value other than "0" powers the module on and hands the full data list to
                // SetMCP_PowerSC, which replays the display fields from that list.
                case SimDefinitions.PMDG_NG3_SimVar.MCP_PANELll_MCP_On:
                    if (sVal == "0")
                        SetMCP_PowerSC(0);
                    else
                        SetMCP_PowerSC(1, AllPmdgData);
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " +
                      this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Draws an IAS or Mach string and caches the drawn form in msIAS; a null is ignored and
        /// nothing is cached. Only a comma marks Mach here. A shorter value gets a "0" appended,
        /// then the first two characters are replaced by a single space. Example: "0,78" becomes "
        /// 78"; "0,8" becomes "0,80" and then " 80"; "250" is drawn unchanged. The cached " 78"
        /// holds no comma, so redrawing it takes the plain branch and shows the same text.
        /// </summary>
        private void SetIAS(string sVal)
        {
            if (sVal != null)
            {
                if (sVal.Contains(","))
                {
                    if (sVal.Length < 4)
                        sVal = sVal + "0";
                    sVal = " " + sVal.Substring(2);
                    this.SetModDisplays(CompDen.MCP_IAS, sVal, "", 3, 0, false);
                }
                else
                {
                    this.SetModDisplays(CompDen.MCP_IAS, sVal, "", 3, 0, false);
                }

                msIAS = sVal;
            }
        }

        /// <summary>
        /// Turns one board pin change into a PMDGEvents event after the base handling runs. Each
        /// case sets lEvt and a value, and the single OnPmdgEvt at the end raises it only when lEvt
        /// is not NONE. Push buttons set their event only on State false, so State true raises
        /// nothing even though the value is set to 1. Encoders send through SendSC_EncoderEvt and
        /// leave lEvt at NONE, so nothing more is raised for them.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            SimDefinitions.PMDGEvents lEvt = SimDefinitions.PMDGEvents.NONE;
            uint lPMDGEvtVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                case CompDen.MCP_N1:
                    ///Bouton PN1
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_N1;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_Spd:
                    ///Bouton speed
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_SPEED;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_LvlChg:
                    ///Bouton LvlChg
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_LEVEL_CHANGE;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_VNAV:
                    ///Bouton VNAV
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_VNAV;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_LNAV:
                    ///Bouton LNAV
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_LNAV;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_VORLOC:
                    ///Bouton VORLOC
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_VOR_LOC;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_APP:
                    ///Bouton APP
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_APP;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_HDGSEL:
                    ///Bouton HDGSEL
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_HDG_HOLD;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_AltHld:
                    ///Bouton ALT HLD
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_ALT_HOLD;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_VS:
                    ///Bouton VS
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_VS;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_CMDA:
                    ///Bouton CMDA
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_CMD_A;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_CMDB:
                    ///Bouton CMDB
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_CMD_B;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_CWSA:
                    ///Bouton CWSA
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_CWS_A;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_CWSB:
                    ///Bouton CWSB
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_CWS_B;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_DispSel:
                    ///Bouton Dispsel
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_IAS_MACH_TOGGLE;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_AltIntv:
                    ///Bouton ALT INTV
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_ALTITUDE_INTERVENTION;
                    }
                    lPMDGEvtVal = 1;
                    break;
                case CompDen.MCP_SpdIntv:
                    ///Bouton SPD INTV
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_SPEED_INTERVENTION;
                    }
                    lPMDGEvtVal = 1;
                    break;


                // The disconnect switch raises its event for both states, with the opposite
                // polarity to the other toggles. State false sends 1 here, while the autothrottle
                // and both flight-director switches send 0 for State false.
                case CompDen.MCP_Disco:
                    ///Toggle SW Disconnect
                    lEvt = SimDefinitions.PMDGEvents.EVT_MCP_AP_DISENGAGE_1;
                    if (oPin.State == false)
                    {
                        lPMDGEvtVal = 1;
                    }
                    else
                    {
                        lPMDGEvtVal = 0;
                    }
                    break;
                case CompDen.MCP_ATE:
                    ///Toggle SW AT1
                    lEvt = SimDefinitions.PMDGEvents.EVT_MCP_AT_ARM_SWITCHES;
                    if (oPin.State == false)
                    {
                        lPMDGEvtVal = 0;
                    }
                    else
                    {
                        lPMDGEvtVal = 1;
                    }
                    break;
                case CompDen.MCP_FD:
                    ///Toggle SW CAPT FD
                    lEvt = SimDefinitions.PMDGEvents.EVT_MCP_FD_SWITCH_CAPT;
                    if (oPin.State == false)
                    {
                        lPMDGEvtVal = 0;
                    }
                    else
                    {
                        lPMDGEvtVal = 1;
                    }
                    break;
                case CompDen.MCP_FOFD:
                    ///Toggle SW FO FD
                    lEvt = SimDefinitions.PMDGEvents.EVT_MCP_FD_SWITCH_FO;
                    if (oPin.State == false)
                    {
                        lPMDGEvtVal = 0;
                    }
                    else
                    {
                        lPMDGEvtVal = 1;
                    }
                    break;
                // Only State false raises the bank-angle event. Its value is 39 minus the pin
                // number, so a higher pin gives a lower value. Example: pin 37 gives 2 and pin 38
                // gives 1.
                case CompDen.MCP_BankAngle:
                    ///Rotary Bank Angle
                    if (oPin.State == false)
                    {
                        lEvt = SimDefinitions.PMDGEvents.EVT_MCP_BANK_ANGLE_SET;
                        lPMDGEvtVal = (uint)(39 - oPin.IOPinNo);
                    }
                    break;
                case CompDen.MCP_Crs:
                    /// encoder Course
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_CRS_L, true);
                    break;
                case CompDen.MCP_IAS:
                    /// encoder IAS
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_IAS_MACH, true);
                    break;
                case CompDen.MCP_HDG:
                    ///Encoder HDG
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_HEADING, true);
                    break;
                case CompDen.MCP_Alt:
                    /// encoder Alt
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_ALTITUDE, true);
                    break;
                case CompDen.MCP_EncVS:
                    ///Encoder Vert Spd
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_VERTICAL_SPEED, true);
                    break;
                case CompDen.MCP_FOCrs:
                    /// encoder FOCrs
                    this.SendSC_EncoderEvt(oPin, SimDefinitions.PMDGEvents.EVT_MCP_CRS_R, true);
                    break;
                default:
                    break;
            }
            if (lEvt != SimDefinitions.PMDGEvents.NONE)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(lEvt, lPMDGEvtVal));
            }
        }

        /// <summary>
        /// Sets Power and makes the displays follow it. At 0, every CC_Display component is
        /// switched off. Otherwise each display field is replayed through
        /// ReceivePmdgDataFromFS2020Server, which repaints course, IAS, heading, altitude and
        /// vertical speed, and starts or stops the flash timer to match the stored flash values.
        /// MCP_DS_BLANK_IAS and MCP_DS_BLANK_VS are not replayed.
        /// </summary>
        private void SetMCP_PowerSC(float value, List<SimDefinitions.PmdgData> oListVars2 = null)
        {
            SimDefinitions.PMDG_NG3_SimVar miField;
            SimDefinitions.PmdgData lPmdgData;

            miField = SimDefinitions.PMDG_NG3_SimVar.NONE;
            lPmdgData = null;

            Power = value;
            if (Power == 0)
            {
                foreach (Component oComponent in FindComponents(CompClass.CC_Display))
                {
                    SetModDisplaysOFF(oComponent.ID);
                }
            }
            else
            {
                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_COURSE_0;
                // The list is indexed by each field's enum value, so position (int)field must hold
                // that field. A null list throws NullReferenceException, and an index past the
                // list's end throws ArgumentOutOfRangeException; neither exception is caught in
                // this module.
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_COURSE_1;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_MACH;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_OVER_SPEED_FLASH;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_IAS_UNDER_SPEED_FLASH;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_HDG;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_ALT;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);

                miField = SimDefinitions.PMDG_NG3_SimVar.MCP_DS_VS;
                lPmdgData = oListVars2[(int)miField];
                this.ReceivePmdgDataFromFS2020Server(miField, lPmdgData.msVal);
            }


        }

        /// <summary>
        /// Reacts only to the MCP bus-powered field: it stores the value in Power and mirrors it on
        /// the power LED, and every other field is ignored. Displays are not touched here; they
        /// follow SetMCP_PowerSC through the MCP-on field.
        /// </summary>
        public override void SetModPowerSC(
                SimDefinitions.PMDG_NG3_SimVar miField,
                float value,
                List<SimDefinitions.PmdgData> oListVars2 = null)
        {
            switch (miField)
            {
                case SimDefinitions.PMDG_NG3_SimVar.PMDG_COMMAND_CONSOLIDATED_ELEC_MCP_Bus_Powered:
                    /// Pour ce module, on ne tient pas compte du signal en provenance du Simu, mais des variables propres au module
                    this.Power = value;
                    this.SendDigOut(CompDen.MCP_Power, CompType.CT_Digital_LED, value);
                    break;
                default:
                    break;
            }
        }
    }
}
