/*
 * Drives a hardware MCP panel against three simulator feeds. Board input pins become simulator
 * commands: iFly panel commands through MapIFlyInput, X-Plane commands in ManageSimCardDigInputXP,
 * and PMDG events in ManageSimCardDigInputFS2020. Simulator data goes back out to seven-segment
 * displays, button LEDs, the backlight and an A/T solenoid relay. A 500 ms timer flashes the speed
 * symbol, guarded by moDisplayTimerSync. The PMDG start-up fields are guarded by pmdgStartupSync.
 * For PMDG, ResetDigitalSynchronizationFS2020 must run before SynchronizeDigitalInputsFS2020,
 * which marks the module ready and replays the held switch positions.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using XPGartevoConnector;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneRex.Modules.MCP
{
    /// <summary>
    /// Single panel module. The same instance serves the iFly, X-Plane and PMDG paths; which path
    /// is active depends on which receive and input methods the caller invokes.
    /// </summary>
    public class MCP_IDC : SimMod_IDC
    {
        /// <summary>
        /// iFly input and output are handled only for the MCP panel at its own location (FwrdOfTheWing).
        /// </summary>
        public override bool SupportsIFly => Type == SimModType.Panel && Location == ModLoc.FwrdOfTheWing;

        /// <summary>
        /// Returns false for every pin and position, so this panel reports no iFly selector
        /// position to be dropped.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position) => false;

        /// <summary>
        /// Hands the pin's component id, type, pin denomination, state and tag, plus this module's
        /// Location, to the static MapIFlyInput, so the mapping can also be exercised without an
        /// instance.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
            => MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
                pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Maps a hardware input to an iFly command, or null when nothing should be sent. Only the MCP at
        /// its own location produces commands.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location,
            CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // The location check comes first, so a module placed anywhere else gets null for every
            // input, whatever the component.
            if (location != ModLoc.FwrdOfTheWing)
            {
                return null;
            }
            // Shared by the pushbutton dictionary lookup and both switch statements below; each
            // branch assigns it before use or returns.
            string control;
            // Pushbuttons produce a command only when state is false, the level every other input
            // handler here also acts on. A true state, or an id missing from McpButtons, yields
            // null. Example: N1_Switch with state false gives AUTOMATICFLIGHT_ with control "N1",
            // value 0 and flag false.
            if (type == CompType.Pushbutton)
            {
                return state || !McpButtons.TryGetValue(id, out control) ? null :
                    IFly.IFlyMapping.Create("AUTOMATICFLIGHT_", control, 0, false);
            }
            // Encoders need their INC or DEC pin and a direction of ±1 or ±2. The default
            // direction of 0, or any other number, returns null. Magnitude is ignored, so a step
            // of 2 still produces one command.
            if (type == CompType.Encoder)
            {
                if ((pin != CompPinDen.ENC_DECPin && pin != CompPinDen.ENC_INCPin) ||
                    (direction != -2 && direction != -1 && direction != 1 && direction != 2))
                {
                    return null;
                }
                // Only the sign matters: 1 and 2 are increases, -1 and -2 are decreases.
                bool increase = direction > 0;
                // Maps each dial to its control prefix. An encoder id outside these six returns
                // null.
                switch (id)
                {
                    case CompDen.CRS_1: control = "COURSE_1_"; break;
                    case CompDen.CRS_2: control = "COURSE_2_"; break;
                    case CompDen.SPDDIAL: control = "IAS_MACH_"; break;
                    case CompDen.HDGDIAL: control = "HDG_SEL_"; break;
                    case CompDen.ALTDIAL: control = "ALT_SEL_"; break;
                    case CompDen.VSDIAL: control = "VS_"; break;
                    default: return null;
                }
                // The VS dial is inverted relative to the others: an increase appends DOWN and a
                // decrease UP. Example: ALTDIAL with direction 2 gives "ALT_SEL_INC"; VSDIAL with
                // direction 1 gives "VS_DOWN".
                control += id == CompDen.VSDIAL ? (increase ? "DOWN" : "UP") : (increase ? "INC" : "DEC");
                return IFly.IFlyMapping.Create("AUTOMATICFLIGHT_", control, 0, false);
            }
            // The bank selector acts on the position pin that goes false. The position is the pin
            // tag parsed as an integer and must lie in 0..4. Example: tag "3" sends BANK_ANGLE_SET
            // with value 3 and flag true. A tag such as "x" or "5" yields null.
            if (type == CompType.Rotary && id == CompDen.MCP_BankAnglesSelectorSwitch && !state)
            {
                int position1;
                return int.TryParse(tag, out position1) && position1 >= 0 && position1 <= 4
                    ? IFly.IFlyMapping.Create("AUTOMATICFLIGHT_", "BANK_ANGLE_SET", position1, true)
                    : null;
            }
            // Past this point only the Switch pin of a toggle switch can produce a command; any
            // other type or pin returns null.
            if (type != CompType.Switch || pin != CompPinDen.Switch)
            {
                return null;
            }
            // Every toggle maps state false to value 1 and state true to 0. Example: Capt_FD with
            // state false gives LEFT_FD_SET with value 1. The disengage bar returns directly with
            // its own control name but follows the same value rule.
            switch (id)
            {
                case CompDen.ATHR_ARM: control = "AUTOTHROTTLE_ARM_SET"; break;
                case CompDen.Capt_FD: control = "LEFT_FD_SET"; break;
                case CompDen.FOff_FD: control = "RIGHT_FD_SET"; break;
                case CompDen.MCP_DisengageBar:
                    return IFly.IFlyMapping.Create("AUTOMATICFLIGHT_", "AUTOPILOT_DISENGAGE_BAR_SET",
                        state ? 0 : 1, true);
                default: return null;
            }
            return IFly.IFlyMapping.Create("AUTOMATICFLIGHT_", control, state ? 0 : 1, true);
        }

        /// <summary>
        /// Order matters: displays and lights come first, then backlight duty, then the A/T
        /// solenoid check. A null snapshot blanks every display and light, sets the backlight duty
        /// to 0 and clears the A/T tracking.
        /// </summary>
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            ApplyIFlyData(data, (id, text, point) => SetExternalDisplay(id, text, point),
                (id, value) => SetExternalLight(id, value));
            SetIFlyBacklight(GetIFlyBacklight(data));
            UpdateIFlyAtSolenoid(data);
        }

        /// <summary>
        /// Last AT_Switch_Status seen as 0 or 1 in consecutive snapshots. It is null when there is
        /// no data or the status is out of range, so a later valid sample is never read as a
        /// transition.
        /// </summary>
        private byte? iflyPreviousAtArm;

        private void UpdateIFlyAtSolenoid(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // Missing data, or a status above 1, resets the history and skips the solenoid.
            if (!snapshot.HasValue || snapshot.Value.AT_Switch_Status > 1)
            {
                iflyPreviousAtArm = null;
                return;
            }
            byte arm = snapshot.Value.AT_Switch_Status;
            // Only a change from 1 in the previous valid snapshot to 0 in this one counts.
            // Repeated 0 samples do nothing, so the relay gets one pulse per transition.
            bool rearmed = iflyPreviousAtArm == 1 && arm == 0;
            iflyPreviousAtArm = arm;
            if (!rearmed)
            {
                return;
            }
            // The pulse is sent only when the hardware ATHR_ARM switch pin reads false. If the
            // component or its pin is absent, the null-conditional chain gives null, the
            // comparison fails and no pulse is sent.
            Component control = FindComponent(CompDen.ATHR_ARM, CompType.Switch);
            if (control?.FindPinByDen(CompPinDen.Switch)?.State == false)
            {
                SendShortCmd(CompDen.MCP_ATHR_Solenoid, CompType.Relay);
            }
        }

        /// <summary>
        /// The on/off backlight output follows duty &gt; 0. PWM brightness is also set, but only
        /// when the main board reports PWM support on channel 1. The method is virtual so a derived
        /// panel can drive its backlight differently.
        /// </summary>
        protected virtual void SetIFlyBacklight(byte duty)
        {
            SendDigOutIndependentPower(CompDen.Backlight, CompType.LED, duty > 0);
            if (GetSimCardMB()?.SupportsBacklightPwm(1) == true)
            {
                GetSimCardMB()?.SetBacklightBrightness(duty, 1);
            }
        }

        /// <summary>
        /// Returns 0 when there is no snapshot, when the light switch status is above 20, or when
        /// no display digit is powered. Otherwise it scales 0..20 to 0..255 with rounding: 10 gives
        /// (2550+10)/20 = 128, 1 gives 265/20 = 13, and 20 gives 5110/20 = 255, which still fits
        /// the byte.
        /// </summary>
        public static byte GetIFlyBacklight(SimDefinitions.IFly.IFlyData? snapshot)
        {
            if (!snapshot.HasValue)
            {
                return 0;
            }
            var data = snapshot.Value;
            if (data.CAPT_Main_Panel_Light_Switch_Status > 20)
            {
                return 0;
            }
            if (!AreIFlyDisplaysPowered(snapshot))
            {
                return 0;
            }
            return (byte)((data.CAPT_Main_Panel_Light_Switch_Status * 255 + 10) / 20);
        }

        /// <summary>
        /// Counts the displays as powered when any course, heading or altitude digit status is
        /// 0..9. Only when all fourteen are above 9 are they unpowered. Speed and VS digit statuses
        /// are not consulted.
        /// </summary>
        public static bool AreIFlyDisplaysPowered(SimDefinitions.IFly.IFlyData? snapshot)
        {
            if (!snapshot.HasValue)
            {
                return false;
            }
            var d = snapshot.Value;
            return d.Course_1_100_Status <= 9 || d.Course_1_10_Status <= 9 || d.Course_1_1_Status <= 9 ||
                d.Course_2_100_Status <= 9 || d.Course_2_10_Status <= 9 || d.Course_2_1_Status <= 9 ||
                d.HDG_100_Status <= 9 || d.HDG_10_Status <= 9 || d.HDG_1_Status <= 9 ||
                d.ALT_10000_Status <= 9 || d.ALT_1000_Status <= 9 || d.ALT_100_Status <= 9 ||
                d.ALT_10_Status <= 9 || d.ALT_1_Status <= 9;
        }

        /// <summary>
        /// Static, so it can be tested with stub callbacks: display receives id, text and decimal
        /// point position; light receives id and on/off.
        /// </summary>
        public static void ApplyIFlyData(SimDefinitions.IFly.IFlyData? snapshot,
            Action<CompDen, string, short> display, Action<CompDen, bool> light)
        {
            // With no snapshot, GetValueOrDefault supplies a default struct so the text can still
            // be built. The set wrapper then swaps the text for the same number of spaces with
            // point 0, so each display is cleared across its full width.
            bool connected = snapshot.HasValue;
            var value = snapshot.GetValueOrDefault();
            // Text length is kept when blanking, so a cleared field overwrites exactly the
            // characters a connected update would have written.
            Action<CompDen, string, short> set = (id, text, point) =>
                display(id, connected ? text : new string(' ', text.Length), connected ? point : (short)0);
            set(CompDen.CRS_1, IFly.IFlyMapping.Digits(value.Course_1_100_Status,
                value.Course_1_10_Status, value.Course_1_1_Status), 0);
            set(CompDen.CRS_2, IFly.IFlyMapping.Digits(value.Course_2_100_Status,
                value.Course_2_10_Status, value.Course_2_1_Status), 0);
            set(CompDen.SPDDIAL, " " + IFly.IFlyMapping.Digits(value.SPD_100_Status,
                value.SPD_10_Status, value.SPD_1_Status), value.SPD_Point_Status == 1 ? (short)3 : (short)0);
            set(CompDen.SPDSYMB, IFly.IFlyMapping.Symbol(value.SPD_Symbol_Status).ToString(), 0);
            set(CompDen.HDGDIAL, IFly.IFlyMapping.Digits(value.HDG_100_Status, value.HDG_10_Status,
                value.HDG_1_Status), 0);
            set(CompDen.ALTDIAL, IFly.IFlyMapping.Digits(value.ALT_10000_Status, value.ALT_1000_Status,
                value.ALT_100_Status, value.ALT_10_Status, value.ALT_1_Status), 0);
            // VS sign character: status 11 gives '-', 12 gives '+', and any other value is drawn
            // as a digit. The sign is prefixed to the four VS digits on the VSSELECTOR display.
            char vsSymbol = value.VS_Symbol_Status == 11 ? '-' :
                value.VS_Symbol_Status == 12 ? '+' : IFly.IFlyMapping.Digit(value.VS_Symbol_Status);
            set(CompDen.VSSELECTOR, vsSymbol + IFly.IFlyMapping.Digits(value.VS_1000_Status,
                value.VS_100_Status, value.VS_10_Status, value.VS_1_Status), 0);
            // Button lights are forced off when disconnected; otherwise ButtonLight decides from
            // the status byte.
            Action<CompDen, byte> button = (id, status) => light(id, connected && IFly.IFlyMapping.ButtonLight(status));
            button(CompDen.N1_Switch, value.N1_Switch_Status);
            button(CompDen.SPEED_Switch, value.SPEED_Switch_Status);
            button(CompDen.LVLCHG_Switch, value.LVL_CHG_Switch_Status);
            button(CompDen.VNAV_Switch, value.VNAV_Switch_Status);
            button(CompDen.HDGSEL_Switch, value.HDG_SEL_Switch_Status);
            button(CompDen.APP_Switch, value.APP_Switch_Status);
            button(CompDen.VORLOC_Switch, value.VOR_LOC_Switch_Status);
            button(CompDen.LNAV_Switch, value.LNAV_Switch_Status);
            button(CompDen.MCP_ALTHLD, value.ALT_HLD_Switch_Status);
            button(CompDen.VSSELECTOR, value.VS_Switch_Status);
            button(CompDen.CMD_A_Switch, value.CMD_A_Switch_Status);
            button(CompDen.CMD_B_Switch, value.CMD_B_Switch_Status);
            button(CompDen.CWS_A_Switch, value.CWS_A_Switch_Status);
            button(CompDen.CWS_B_Switch, value.CWS_B_Switch_Status);
            // The FD and A/T indicators use Lamp rather than ButtonLight to read their status.
            light(CompDen.Capt_FD, connected && IFly.IFlyMapping.Lamp(value.MA_1_Light_Status));
            light(CompDen.FOff_FD, connected && IFly.IFlyMapping.Lamp(value.MA_2_Light_Status));
            light(CompDen.ATHR_ARM, connected && IFly.IFlyMapping.Lamp(value.AT_Light_Status));
        }

        /// <summary>
        /// moDisplayTimerSync guards the flash timer, its disposed flag and the tick drawing.
        /// pmdgStartupSync guards the PMDG A/T start-up fields.
        /// </summary>
        private readonly object moDisplayTimerSync = new object();
        private readonly object pmdgStartupSync = new object();

        public MCP_IDC(CylaRix oCylaRix, //the first pointer the the main manager
            SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector = null)//the simcard mother controller
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // SupportsIFly checks Type == Panel, so this assignment is what makes the iFly path
            // available.
            Denomination = "MCP";
            Type = SimModType.Panel;

            //these regard specific process of thiss modules!
            MachActivated = false;
            // Starting position for bank rotary comparisons until X-Plane reports bank_angle_pos.
            bank_RotPrevPos = 0;

            // The 500 ms timer repeats because AutoReset is true. Each tick flips the speed symbol
            // once, giving 500 ms on and 500 ms off. It is created stopped; Elapsed runs on a
            // thread-pool thread, hence the lock in OnTimedEvent.
            dispTimer = new System.Timers.Timer(500);
            dispTimer.Elapsed += OnTimedEvent;
            dispTimer.AutoReset = true;
            SetDisplayTimerEnabled(false);

            // The flash phase and both flash requests start cleared, so the first tick after a
            // flash starts draws the symbol.
            mbOn = false;
            mbIASOverspeedFlash = false;
            mbIASUnderspeedFlash = false;

        }//constructor

        bool MachActivated;
        /// <summary>
        /// Last bank selector position from X-Plane. It is passed by reference to SendXP_RotPos3 so
        /// hardware turns are compared against the simulator's position.
        /// </summary>
        float bank_RotPrevPos;

        private System.Timers.Timer dispTimer;
        /// <summary>
        /// Set once inside the lock by Dispose. Afterwards the timer handler and
        /// SetDisplayTimerEnabled both return without touching the timer.
        /// </summary>
        private bool mbDisplayTimerDisposed;
        /// <summary>
        /// Flash phase: true on a tick draws the symbol, false blanks it; flipped at the end of
        /// every tick.
        /// </summary>
        private bool mbOn;
        /// <summary>
        /// Picks the flashing character: true draws "A" (set by MCP_MachFlash), false draws 8 (set
        /// by MCP_SpeedMachFlash). The most recent flash request wins.
        /// </summary>
        private bool mbIsA;
        private bool mbIASOverspeedFlash;
        private bool mbIASUnderspeedFlash;

        /// <summary>
        /// Last parsed MCP_IASBlank value. While it is non-zero the flash ticks blank the symbol,
        /// and a flash start does not draw it immediately.
        /// </summary>
        private int miMCP_IASBlank;
        /// <summary>
        /// Last text SetIAS sent to the speed display, already transformed. It is replayed when the
        /// blank flag clears.
        /// </summary>
        private string msIAS;

        public override void Dispose()
        {
            // The flag is set inside the lock before the timer is stopped, so a tick already
            // waiting on the lock sees it and returns. A second call returns early and does not
            // reach base.Dispose again.
            lock (moDisplayTimerSync)
            {
                if (mbDisplayTimerDisposed)
                {
                    return;
                }
                mbDisplayTimerDisposed = true;
                dispTimer.Stop();
                // Unhooking the handler before Dispose keeps a late Elapsed from calling into this
                // module.
                dispTimer.Elapsed -= OnTimedEvent;
                dispTimer.Dispose();
            }

            base.Dispose();
        }

        private void SetDisplayTimerEnabled(bool enabled)
        {
            // After disposal, start and stop requests are ignored, so the disposed timer is never
            // touched.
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
        /// Each tick draws the selected symbol only when the phase is on and the IAS is not
        /// blanked; otherwise it blanks SPDSYMB. Then it flips the phase. Example: with mbIsA true
        /// and no blank, the ticks alternate "A", blank, "A".
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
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
                        SetModDisplays(CompDen.SPDSYMB, "A", "", 1, 0);
                    }
                    else
                    {                       
                        SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);
                    }
                }
                else
                {
                    if (mbOn && miMCP_IASBlank == 0)
                    {
                        SetModDisplays(CompDen.SPDSYMB, 8, "", 1, 0);
                    }
                    else
                    {
                        SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);
                    }
                }
                mbOn = !mbOn;
            }
        }

        #region "Base class methods"

        public override void AddComps()//here it is defining what REAL displays and controls is connected!!
        {

            //here we define all the COMPONENT of these kind of pystem
            //which kind of component?
            //what generation they will use? kind of data exchange (ENC types)
            EncoderType oEncType;
            // Boards whose Version text contains V1, V2 or V3 get TYPE_1_L encoders on the five
            // main dials; every other version gets TYPE_2_L. VSDIAL is always TYPE_3_L.
            if (Version.Contains("V1") || Version.Contains("V2") || Version.Contains("V3")) oEncType = EncoderType.TYPE_1_L;
            else oEncType = EncoderType.TYPE_2_L;

            // Several ids are registered under more than one type (pushbutton plus LED, encoder
            // plus display), so FindComponent and SendDigOut always take the type as well as the
            // id. The pushbutton here is ALTHLD_Switch, while its LED is MCP_ALTHLD.
            AddComp(CompDen.N1_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.SPEED_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CHGOVR_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.LVLCHG_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.VNAV_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.HDGSEL_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            // The bank selector is registered both as a pushbutton and, further down, as a rotary.
            // The handlers tell them apart by ConnectedCompType.
            AddComp(CompDen.MCP_BankAnglesSelectorSwitch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.APP_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.VORLOC_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.LNAV_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.ALTHLD_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.VSSELECTOR, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CWS_A_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CMD_A_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CWS_B_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CMD_B_Switch, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.SPD_INTV, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.ALT_INTV, CompType.Pushbutton, PushbuttonType.Standard);
            AddComp(CompDen.CRS_1, CompType.Encoder, oEncType);
            AddComp(CompDen.SPDDIAL, CompType.Encoder, oEncType);
            AddComp(CompDen.HDGDIAL, CompType.Encoder, oEncType);
            AddComp(CompDen.ALTDIAL, CompType.Encoder, oEncType);
            AddComp(CompDen.VSDIAL, CompType.Encoder, EncoderType.TYPE_3_L);
            AddComp(CompDen.CRS_2, CompType.Encoder, oEncType);
            AddComp(CompDen.Capt_FD, CompType.Switch, SwitchType.Toggle);
            AddComp(CompDen.ATHR_ARM, CompType.Switch, SwitchType.Toggle);
            AddComp(CompDen.MCP_DisengageBar, CompType.Switch, SwitchType.Toggle);
            AddComp(CompDen.FOff_FD, CompType.Switch, SwitchType.Toggle);
            // The rotary's pins carry their position in the tag, read by MapIFlyInput and
            // TryGetTaggedRotaryPosition.
            AddComp(CompDen.MCP_BankAnglesSelectorSwitch, CompType.Rotary, RotaryType.Toggle);
            AddComp(CompDen.CRS_1, CompType.Display, Display7SegType.MCP_Crs);
            AddComp(CompDen.SPDDIAL, CompType.Display, Display7SegType.MCP_IAS);
            AddComp(CompDen.SPDSYMB, CompType.Display, Display7SegType.MCP_Mach);
            AddComp(CompDen.HDGDIAL, CompType.Display, Display7SegType.MCP_Crs);
            AddComp(CompDen.ALTDIAL, CompType.Display, Display7SegType.MCP_Altitude);
            AddComp(CompDen.VSSELECTOR, CompType.Display, Display7SegType.MCP_Altitude);
            AddComp(CompDen.CRS_2, CompType.Display, Display7SegType.MCP_Crs);
            AddComp(CompDen.Capt_FD, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.ATHR_ARM, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.N1_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.SPEED_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.LVLCHG_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.VNAV_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.HDGSEL_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.APP_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.VORLOC_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.LNAV_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.MCP_ALTHLD, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.VSSELECTOR, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.CWS_A_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.CMD_A_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.CWS_B_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.CMD_B_Switch, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.FOff_FD, CompType.LED, LedType.OutputGroundedAnode);
            AddComp(CompDen.Backlight, CompType.LED, LedType.OutputGroundedAnode);
            // The solenoid relay is only ever pulsed with SendShortCmd, from the A/T handlers of
            // all three simulator paths.
            AddComp(CompDen.MCP_ATHR_Solenoid, CompType.Relay, ReleType.Relay1);
        }

        public override void SetModPowerXP(float value)
        {
            float fltTmp = 0;

            try
            {
                // Nothing happens while disabled. When enabled, base power handling runs first,
                // then the backlight output follows the raw power value.
                if (Enabled)
                {
                    base.SetModPowerXP(value);
                    SendDigOut(CompDen.Backlight, CompType.LED, value);

                    //XP 11.3: these are functional controls
                    //ENC
                    if ((Power) == 1)
                    {
                        fltTmp = moXPConnector.GetDataRefVal("laminar/B738/autopilot/course_pilot");
                        // A read above Single.MinValue counts as valid; anything else leaves that
                        // display untouched.
                        if (fltTmp > Single.MinValue) SetModDisplays(CompDen.CRS_1, fltTmp, "0", 3);

                        float valueSpdDial = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_speed_dial_kts_mach");
                        // Mach or knots is told apart by checking only the second character of the
                        // float's text for a comma or a dot, covering both decimal separators.
                        // Example: 0.78 gives "0.78", a dot at index 1, so Mach; 250 gives "250",
                        // so knots.
                        if (valueSpdDial > 0)
                        {
                            if (valueSpdDial.ToString().IndexOf(",", 1, 1) > 0 || valueSpdDial.ToString().IndexOf(".", 1, 1) > 0)
                            {
                                // Rounded to two decimals and formatted "0.00" because
                                // DisplaysMACH slices fixed character positions.
                                double valueSpeedDialRounded = Math.Round(valueSpdDial, 2);
                                DisplaysMACH(CompDen.SPDDIAL, valueSpeedDialRounded.ToString("0.00"));
                            }
                            else
                            {
                                SetModDisplays(CompDen.SPDDIAL, valueSpdDial, " ", 3);
                            }
                        }

                        // The digit_8 flag shows 8 on the speed symbol when it is exactly 1; any
                        // other value blanks it.
                        float value8 = moXPConnector.GetDataRefVal("laminar/B738/mcp/digit_8");
                        if (value8 == 1)
                            SetModDisplays(CompDen.SPDSYMB, 8, "", 1, 0);
                        else
                            SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);

                        fltTmp = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_hdg_dial");
                        if (fltTmp > Single.MinValue)
                            SetModDisplays(CompDen.HDGDIAL, fltTmp, "0", 3);

                        fltTmp = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_alt_dial");
                        if (fltTmp > Single.MinValue)
                            SetModDisplays(CompDen.ALTDIAL, fltTmp, " ", 0);

                        fltTmp = moXPConnector.GetDataRefVal("sim/cockpit2/autopilot/vvi_dial_fpm");
                        if (fltTmp > Single.MinValue)
                            SetModDisplays(CompDen.VSSELECTOR, fltTmp, " ", 0);

                        fltTmp = moXPConnector.GetDataRefVal("laminar/B738/autopilot/course_copilot");
                        if (fltTmp > Single.MinValue)
                            SetModDisplays(CompDen.CRS_2, fltTmp, "0", 3);
                    }
                    else
                    {
                        // Any power value other than 1 sends 0 to all displays on the active
                        // boards belonging to this module's main board.
                        SimCardsMger.SendAllDisp_ActiveBoards(0, false, GetSimCardMB().Den);
                    }

                }
            }
            catch (Exception)
            {
                // The catch rethrows unchanged, so failures in this method reach the caller,
                // unlike the receive handlers, which log.
                throw;
            }
        }

        /// <summary>
        /// Expects text shaped like "0.78" or "0,78". Substring(1,3) takes ".78", the separator
        /// becomes a space giving " 78", and a trailing space gives " 78 ", which is written to the
        /// first IO pin of the display. Shorter text makes Substring throw, and that is only
        /// logged.
        /// </summary>
        private void DisplaysMACH(CompDen iID, string sVal)
        {
            try
            {
                Component oComp = FindComponent(iID, CompType.Display);
                if (oComp != null)
                {
                    sVal = sVal.Substring(1, 3);
                    sVal = sVal.Replace(",", " ");
                    sVal = sVal.Replace(".", " ");
                    sVal = sVal + " ";
                    // The component state is updated before the send so it matches what the board
                    // shows.
                    oComp.SetState(sVal);
                    GetSimCardMB().SendDisplays(oComp.IOPinsList[0].PinNo, sVal, true, true, 3);
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: DisplaysMACH: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        public override void SubscribeXP()
        {
            try
            {

                // Each dataref is subscribed with the same argument 25 before base subscriptions
                // run. The receive handler below matches incoming data by literal dataref strings,
                // not by these names.
                SubscribeXP(ZiboDataRefs.B738_MCP_LightALTHLD, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightAPP, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightAT, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightCapMA, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightCMDA, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightCMDB, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightCWSA, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightCWSB, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightFOMA, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightHDGSEL, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightLNAV, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightLVLCHG, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightN1, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightSPEED, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightVNAV, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightVORLOC, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_LightVS, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_AT, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_CapFD_Pos, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_FOFD_Pos, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_ToggleSW_DIS_Pos, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_RotaryBankAnglePos, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispCapCRS, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS_Digit8, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispIAS_DigitA, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispHDG, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispALT, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispVVI, 25);
                SubscribeXP(ZiboDataRefs.B738_MCP_DispFOCRS, 25);
                SubscribeXP(ZiboDataRefs.B738_autopilot_show_ias, 25);
                SubscribeXP(ZiboDataRefs.B738_autopilot_vvi_dial_show, 25);

                base.SubscribeXP();
            }
            catch (Exception)
            {
                // Rethrown unchanged, so a failed subscription surfaces to the caller.
                throw;
            }
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float fltTmp = 0;

            try
            {
                // Everything is skipped while disabled, including the base call. When enabled, the
                // base handler runs after the switch for every dataref, matched or not.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        case "laminar/B738/autopilot/alt_hld_status":
                            // The raw float goes to SendDigOut, so the LED follows the simulator
                            // value directly.
                            SendDigOut(CompDen.MCP_ALTHLD, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/app_status":
                            SendDigOut(CompDen.APP_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/cmd_a_status":
                            SendDigOut(CompDen.CMD_A_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/cmd_b_status":
                            SendDigOut(CompDen.CMD_B_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/cws_a_status":
                            SendDigOut(CompDen.CWS_A_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/cws_b_status":
                            SendDigOut(CompDen.CWS_B_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/hdg_sel_status":
                            SendDigOut(CompDen.HDGSEL_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/lnav_status":
                            SendDigOut(CompDen.LNAV_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/lvl_chg_status":
                            SendDigOut(CompDen.LVLCHG_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/n1_status":
                            SendDigOut(CompDen.N1_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/speed_status1":
                            SendDigOut(CompDen.SPEED_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/vnav_status1":
                            SendDigOut(CompDen.VNAV_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/vorloc_status":
                            SendDigOut(CompDen.VORLOC_Switch, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/vs_status":
                            SendDigOut(CompDen.VSSELECTOR, CompType.LED, value);//LED: lit
                            break;
                        //this is very important! the following datarefs define the sync with Xplane!
                        case "laminar/B738/autopilot/autothrottle_status1":
                            SendDigOut(CompDen.ATHR_ARM, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/master_capt_status":
                            SendDigOut(CompDen.Capt_FD, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/master_fo_status":
                            SendDigOut(CompDen.FOff_FD, CompType.LED, value);//LED: lit
                            break;
                        case "laminar/B738/autopilot/show_ias":
                            // show_ias 0 blanks the speed display. Any other value re-reads the
                            // speed dial and draws it with the same Mach or knots test as
                            // SetModPowerXP, so the display returns as soon as it is unhidden.
                            if (value == 0)
                            {
                                SetModDisplays(CompDen.SPDDIAL, 0, " ", 3, 0, true);
                            }
                            else
                            {
                                float valueSpd = moXPConnector.GetDataRefVal("laminar/B738/autopilot/mcp_speed_dial_kts_mach");
                                if (valueSpd > 0)
                                {

                                    if (valueSpd.ToString().IndexOf(",", 1, 1) > 0 || valueSpd.ToString().IndexOf(".", 1, 1) > 0)
                                    {
                                        double valueSpeedRounded = Math.Round(valueSpd, 2);
                                        DisplaysMACH(CompDen.SPDDIAL, valueSpeedRounded.ToString("0.00"));
                                    }
                                    else
                                    {
                                        SetModDisplays(CompDen.SPDDIAL, valueSpd, " ", 3);
                                    }
                                }
                            }
                            break;
                            
                        case "laminar/B738/autopilot/vvi_dial_show":
                            // When vvi_dial_show is 1 the current fpm value is drawn; any other
                            // value blanks VSSELECTOR.
                            if (value == 1)
                            {
                                fltTmp = moXPConnector.GetDataRefVal("sim/cockpit2/autopilot/vvi_dial_fpm");
                                SetModDisplays(CompDen.VSSELECTOR, fltTmp, " ", 1);
                            }
                            else
                            {
                                SetModDisplays(CompDen.VSSELECTOR, value, " ", 0, 0, true);
                            }
                            break;

                        case "laminar/B738/autopilot/course_pilot":
                            SetModDisplays(CompDen.CRS_1, value, "0", 3);
                            break;

                        case "laminar/B738/autopilot/mcp_speed_dial_kts_mach":
                            {
                                // A speed dial change is drawn only when show_ias currently reads
                                // 1, so a hidden display stays blank.
                                float valueShowIas = moXPConnector.GetDataRefVal("laminar/B738/autopilot/show_ias");

                                if (valueShowIas == 1)
                                {
                                    // Mach is recognized when the text starts with "0," or "0.".
                                    if (value.ToString().Substring(0, 2).Replace(".", ",").Contains("0,"))
                                    {
                                        // Example: 0.82 gives "0." and then "0,", so the Mach path
                                        // formats "0.82" and DisplaysMACH writes " 82 ". 250 gives
                                        // "25", so the knots path is used.
                                        double valueSpeedRounded = Math.Round(value, 2);
                                        DisplaysMACH(CompDen.SPDDIAL, valueSpeedRounded.ToString("0.00"));
                                    }
                                    else
                                    {
                                        SetModDisplays(CompDen.SPDDIAL, value, " ", 3);
                                    }
                                }
                            }
                            break;

                        case "laminar/B738/mcp/digit_8":
                            // Same 8 or blank rule as in SetModPowerXP.
                            if (value == 1)
                                SetModDisplays(CompDen.SPDSYMB, 8, "", 1, 0);
                            else
                                SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);
                            break;

                        case "laminar/B738/autopilot/mcp_hdg_dial":
                            SetModDisplays(CompDen.HDGDIAL, value, "0", 3);
                            break;

                        case "laminar/B738/autopilot/mcp_alt_dial":
                            SetModDisplays(CompDen.ALTDIAL, value, " ", 4);
                            break;

                        case "sim/cockpit2/autopilot/vvi_dial_fpm":
                            // A fpm change is drawn only while vvi_dial_show is 1, so the display
                            // stays blank while the simulator hides it.
                            float valueShowVvi = moXPConnector.GetDataRefVal("laminar/B738/autopilot/vvi_dial_show");

                            if (valueShowVvi == 1)
                            {
                                SetModDisplays(CompDen.VSSELECTOR, value, " ", 3);
                            }
                            break;

                        case "laminar/B738/autopilot/course_copilot":
                            SetModDisplays(CompDen.CRS_2, value, "0", 3);
                            break;

                        case "laminar/B738/autopilot/bank_angle_pos":
                            // The simulator position is stored before synchronizing, so the next
                            // hardware turn handled by SendXP_RotPos3 starts from the simulator's
                            // view.
                            bank_RotPrevPos = value;
                            SyncroHW_Rotary_WithXplane(CompDen.MCP_BankAnglesSelectorSwitch, value, ZiboCommands.B738_MCP_ROT_BANK_UP, ZiboCommands.B738_MCP_ROT_BANK_DN, true);
                            
                            break;

                        case "laminar/B738/autopilot/autothrottle_arm_pos":
                            #region "ATHRCTL - athrarm"
                            // The solenoid pulse goes when digital input 4 reads false and the
                            // simulator reports position 0. Otherwise the switch (closed is on) is
                            // reconciled with the simulator, so an A/T the simulator dropped is not
                            // armed again while the solenoid releases the switch.
                            if (GetSimCardMB_DigInput(4) == false && value == 0)    // send auto release for the solenoid on A/T disconnect
                            {
                                SendShortCmd(CompDen.MCP_ATHR_Solenoid, CompType.Relay);
                            }
                            else
                            {
                                // This call runs only when the solenoid branch does not, so the
                                // hardware switch and the simulator arm position are reconciled on
                                // every other report.
                                SyncroHW_Switch2P_WithXplane(CompDen.ATHR_ARM, value, ZiboCommands.B738_MCP_SW_AUTOTHROTTLEARM);
                            }
                            #endregion

                            break;
                        
                        case "laminar/B738/autopilot/flight_director_pos":

                            #region "FD Switch - LeftFDarm"
                            // Each FD position report is reconciled with the matching hardware
                            // switch, passing the command to send when they differ.
                            SyncroHW_Switch2P_WithXplane(CompDen.Capt_FD, value, ZiboCommands.B738_MCP_SW_FD);
                            #endregion

                            break;

                        case "laminar/B738/autopilot/flight_director_fo_pos":

                            #region "FD Switch - RightFDarm"
                            SyncroHW_Switch2P_WithXplane(CompDen.FOff_FD, value, ZiboCommands.B738_MCP_SW_FOFD);
                            #endregion

                            break;

                        case "laminar/B738/autopilot/disconnect_pos":

                            #region "A/P Switch - Dis"
                            SyncroHW_Switch2P_WithXplane(CompDen.MCP_DisengageBar, value, ZiboCommands.B738_MCP_SW_DIS);
                            #endregion

                            break;
                    }
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        /// <summary>
        /// True when truncating to Int64 loses nothing. Example: 3.0 gives 0 and true; 3.5 gives
        /// 0.5 and false.
        /// </summary>
        public static bool isInteger(float n)
        {
            return ((n - (Int64)n) == 0);
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Input needs a connector, the module enabled and a local endpoint; otherwise the
                // pin is ignored.
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            #region "PUSHBUTTONS"
                            // Pushbuttons send their command once, when the pin goes false; the
                            // return to true sends nothing.
                            case CompDen.N1_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_N1);
                                break;

                            case CompDen.SPEED_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_SPEED);
                                break;

                            case CompDen.LVLCHG_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_LVLCHG);
                                break;

                            case CompDen.VNAV_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VNAV);
                                break;

                            case CompDen.LNAV_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_LNAV);
                                break;

                            case CompDen.VORLOC_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VORLOC);
                                break;
                            case CompDen.APP_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_APP);
                                break;

                            case CompDen.HDGSEL_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_HDGSEL);
                                break;

                            case CompDen.ALTHLD_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_ALTHLD);
                                break;

                            case CompDen.VSSELECTOR:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_VS);
                                break;

                            // The disengage bar and both FD switches, like the A/T switch below,
                            // send their command only when the simulator position differs from
                            // the hardware, so the start-up replay of a matching switch sends
                            // nothing.
                            case CompDen.MCP_DisengageBar:
                                SyncroHW_Switch2P_WithXplane(oPin.ConnectedCompID, moXPConnector.GetDataRefVal("laminar/B738/autopilot/disconnect_pos"), ZiboCommands.B738_MCP_SW_DIS);
                                break;

                            #endregion

                            #region "TOGGLES SWITCH"

                            case CompDen.ATHR_ARM:
                                #region "ATHRCTL - athrarm"
                                // The A/T switch is reconciled against the arm position currently
                                // reported by the simulator rather than sent blindly, so a switch
                                // already matching sends nothing.
                                float valueAtArm = moXPConnector.GetDataRefVal("laminar/B738/autopilot/autothrottle_arm_pos");

                                SyncroHW_Switch2P_WithXplane(oPin.ConnectedCompID, valueAtArm, ZiboCommands.B738_MCP_SW_AUTOTHROTTLEARM);

                                #endregion

                                break;

                            case CompDen.Capt_FD:
                                SyncroHW_Switch2P_WithXplane(oPin.ConnectedCompID, moXPConnector.GetDataRefVal("laminar/B738/autopilot/flight_director_pos"), ZiboCommands.B738_MCP_SW_FD);
                                break;

                            case CompDen.FOff_FD:
                                SyncroHW_Switch2P_WithXplane(oPin.ConnectedCompID, moXPConnector.GetDataRefVal("laminar/B738/autopilot/flight_director_fo_pos"), ZiboCommands.B738_MCP_SW_FOFD);
                                break;
                            
                            case CompDen.MCP_BankAnglesSelectorSwitch:

                                // bank_RotPrevPos is passed by reference so the helper can compare
                                // against it and update the stored position.
                                SendXP_RotPos3(oPin, ref bank_RotPrevPos, ZiboCommands.B738_MCP_ROT_BANK_UP, ZiboCommands.B738_MCP_ROT_BANK_DN);
                                break;

                            #endregion

                            #region "LSK/CDU CTRLS"
                            case CompDen.CMD_A_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CMDA);
                                break;

                            case CompDen.CMD_B_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CMDB);
                                break;

                            case CompDen.CWS_A_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CWSA);
                                break;

                            case CompDen.CWS_B_Switch:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_CWSB);
                                break;

                            case CompDen.CHGOVR_Switch:
                                // The changeover button uses the connector's generic knots/Mach
                                // toggle command, not a ZiboCommands entry.
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(XPGartevoConnector.Commands.AutopilotKnotsMachToggle);
                                break;

                            case CompDen.ALT_INTV:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_ALTINTV);
                                break;

                            case CompDen.SPD_INTV:
                                if (oPin.State == false)
                                    moXPConnector?.SendCommand(ZiboCommands.B738_MCP_PB_SPDINTV);
                                break;
                            #endregion

                            #region "ROTARY ENCODERS"
                            case CompDen.CRS_1:
                                // Encoders pass their up and down commands to SendXP_EncCommand,
                                // which picks one from the pin.
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_CRS_UP, ZiboCommands.B738_MCP_ENC_CRS_DN);
                                break;

                            case CompDen.SPDDIAL:
                                // The speed dial uses the generic autopilot airspeed commands
                                // rather than ZiboCommands.
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.AutopilotAirspeedUp, Commands.AutopilotAirspeedDown);
                                break;

                            case CompDen.HDGDIAL:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_HDG_UP, ZiboCommands.B738_MCP_ENC_HDG_DN);
                                break;

                            case CompDen.ALTDIAL:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_ALT_UP, ZiboCommands.B738_MCP_ENC_ALT_DN);
                                break;

                            case CompDen.VSDIAL:
                                // The VS dial passes Down in the up slot and Up in the down slot,
                                // the same inversion MapIFlyInput applies with VS_DOWN on an
                                // increase.
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.AutopilotVerticalSpeedDown, Commands.AutopilotVerticalSpeedUp);
                                break;

                            case CompDen.CRS_2:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_MCP_ENC_FOCRS_UP, ZiboCommands.B738_MCP_ENC_FOCRS_DN);
                                break;
                                #endregion
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Logged and swallowed, so one bad input does not stop later pins from being
                // handled.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        public override void UnSubscribeXP()
        {
            // No panel-specific unsubscription; base handles it.
            base.UnSubscribeXP();
        }

        #endregion

        /// <summary>
        /// Last MainPanelDU brightness that parsed as a byte; an unparseable value keeps the
        /// previous one.
        /// </summary>
        private byte miMainPanelBrightness;

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // bVal is true only for "1"; "0" and any other text leave it false, so LED cases
                // turn off on unexpected values.
                bool bVal = false;
                if (sVal == "0")
                {
                    bVal = false;
                }
                else if (sVal == "1")
                {
                    bVal = true;
                }
                // The base handler runs first for every field and is given null instead of the
                // snapshot list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                switch (iField)
                {
                    //control switch for MCP and other significant data         

                    #region "SWITCHES"

                    case PMDG_NG3_SimVar.MCP_annunFD_L:
                        // An FD annunciator update triggers a resend of the hardware switch
                        // position. SynchronizeKnownPmdgSwitch does nothing until digital
                        // synchronization is ready.
                        SynchronizeKnownPmdgSwitch(CompDen.Capt_FD,
                            PMDGEvents.EVT_MCP_FD_CAPT_SWITCH);
                        break;

                    case PMDG_NG3_SimVar.MCP_annunFD_R:
                        SynchronizeKnownPmdgSwitch(CompDen.FOff_FD,
                            PMDGEvents.EVT_MCP_FD_FO_SWITCH);
                        break;

                    case PMDG_NG3_SimVar.MCP_annunATArm:
                        // The observation is recorded first so start-up can settle before the
                        // solenoid check reads pmdgAtStartupPending.
                        ObservePmdgAtStartup(sVal);
                        if (FindComponent(CompDen.ATHR_ARM, CompType.Switch) != null)
                        {
                            // After start-up has settled, a "0" report while the hardware switch
                            // still requests armed pulses the solenoid to release the switch.
                            // While start-up is pending no pulse is sent.
                            if (!pmdgAtStartupPending && sVal == "0" && IsKnownPmdgAtArmed())
                            {
                                SendShortCmd(CompDen.MCP_ATHR_Solenoid, CompType.Relay);
                            }
                        }
                        else
                        {
                            OnLogMessage(this, new FsLogEventArgs($"{Type}: AT switch component not available while synchronizing PMDG", false));
                        }
                        // During start-up the hardware A/T position is sent again on every report
                        // until the simulator reports the target value.
                        if (pmdgAtStartupPending)
                        {
                            SynchronizeKnownPmdgSwitch(CompDen.ATHR_ARM,
                                PMDGEvents.EVT_MCP_AT_ARM_SWITCH);
                        }
                        break;

                    case PMDG_NG3_SimVar.MCP_DisengageBar:
                        SynchronizeKnownPmdgSwitch(CompDen.MCP_DisengageBar,
                            PMDGEvents.EVT_MCP_DISCONNECT_SWITCH);
                        break;

                    case PMDG_NG3_SimVar.MCP_BankSelector:
                        // A bank selector report replays the hardware position, under the same
                        // ready and single-pin rules as SynchronizeDigitalInputsFS2020.
                        SynchronizeKnownPmdgBank();
                        break;

                    #endregion

                    #region "DISPLAYS"

                    case PMDG_NG3_SimVar.MCP_CourseSelector_L:
                        // The display text is passed through as received.
                        SetModDisplays(CompDen.CRS_1, sVal, " ", 3);
                        break;

                    case PMDG_NG3_SimVar.MCP_CourseSelector_R:
                        SetModDisplays(CompDen.CRS_2, sVal, " ", 3);
                        break;

                    case PMDG_NG3_SimVar.MCP_IASMach:
                        SetIAS(sVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_SpeedMachFlash:
                        // "1" starts the overspeed flash of 8 and draws it at once unless the IAS
                        // is blanked, so it shows without waiting 500 ms. "0" clears only this
                        // flag; the timer stops and the symbol blanks only if the other flash is
                        // also off.
                        if (sVal == "1")
                        {
                            mbIASOverspeedFlash = true;
                            mbIsA = false;
                            SetDisplayTimerEnabled(true);
                            if (miMCP_IASBlank == 0)
                            {
                                SetModDisplays(CompDen.SPDSYMB, 8, "", 1, 0);
                            }
                        }
                        else
                        {
                            mbIASOverspeedFlash = false;
                            if (!mbIASUnderspeedFlash)
                            {
                                SetDisplayTimerEnabled(false);
                                SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);
                            }
                        }
                        break;

                    case PMDG_NG3_SimVar.MCP_MachFlash:
                        // Same pattern as the speed flash, but draws "A". Both flags are kept so
                        // that clearing one flash leaves the other running.
                        if (sVal == "1")
                        {
                            mbIASUnderspeedFlash = true;
                            mbIsA = true;
                            SetDisplayTimerEnabled(true);
                            if (miMCP_IASBlank == 0)
                            {
                                SetModDisplays(CompDen.SPDSYMB, "A", "", 1, 0);
                            }
                        }
                        else
                        {
                            mbIASUnderspeedFlash = false;
                            if (!mbIASOverspeedFlash)
                            {
                                SetDisplayTimerEnabled(false);
                                SetModDisplays(CompDen.SPDSYMB, 0, "", 1, 0, true);
                            }
                        }
                        break;

                    case PMDG_NG3_SimVar.MCP_Heading:
                        SetModDisplays(CompDen.HDGDIAL, sVal, " ", 3);
                        break;

                    case PMDG_NG3_SimVar.MCP_Altitude:
                        SetModDisplays(CompDen.ALTDIAL, sVal, " ", 3);
                        break;

                    case PMDG_NG3_SimVar.MCP_VS:
                        SetModDisplays(CompDen.VSSELECTOR, sVal, " ", 3);
                        break;

                    case PMDG_NG3_SimVar.MCP_IASBlank:
                        // A failed parse still sets miMCP_IASBlank to 0, since TryParse writes its
                        // out argument. The value is logged and the display is left as it is.
                        if (!int.TryParse(sVal, out miMCP_IASBlank))
                        {
                            OnLogMessage(this, new FsLogEventArgs($"{Type}: invalid MCP_IASBlank value '{sVal}'", false));
                            break;
                        }
                        // 1 blanks the speed display. Any other number redraws the last IAS text;
                        // SetIAS ignores null if none has arrived yet.
                        if (miMCP_IASBlank == 1)
                        {
                            SetModDisplaysOFF(CompDen.SPDDIAL);
                        }
                        else
                        {
                            SetIAS(msIAS);
                        }
                        break;

                    case PMDG_NG3_SimVar.MCP_VSDashes:
                        // "1" blanks VS; any other value changes nothing here, and the digits
                        // return with the next MCP_VS update.
                        if (sVal == "1")
                        {
                            SetModDisplaysOFF(CompDen.VSSELECTOR);
                        }
                        break;

                    #endregion

                    #region "LIGHTING"

                    case PMDG_NG3_SimVar.MCP_FD_L:   //FD Lights
                        // Each annunciator LED takes bVal, so only "1" lights it.
                        SendDigOut(CompDen.Capt_FD, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_FD_R:   //FD Lights
                        SendDigOut(CompDen.FOff_FD, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_ATArmSw:   //AT Light 
                        SendDigOut(CompDen.ATHR_ARM, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_N1Switch:   //N1 Pushbutton Light
                        SendDigOut(CompDen.N1_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_IASMachSwitch:   //Speed Pushbutton Light
                        SendDigOut(CompDen.SPEED_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_LVLCHGSwitch:   //LVLCHG Pushbutton Light
                        SendDigOut(CompDen.LVLCHG_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_VNAVSwitch:   //VNAV Pushbutton Light
                        SendDigOut(CompDen.VNAV_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_LNAVSwitch:   //LNAV Pushbutton Light
                        SendDigOut(CompDen.LNAV_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_VORLOCSwitch:   //VorLoc Pushbutton Light
                        SendDigOut(CompDen.VORLOC_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_HDGSelSwitch:   //HdgSel Pushbutton Light
                        SendDigOut(CompDen.HDGSEL_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_APP_L:   //AppSel Pushbutton Light
                        SendDigOut(CompDen.APP_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_ALTHOLDSwitch:   //Alt Hold Pushbutton Light  
                        SendDigOut(CompDen.MCP_ALTHLD, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_VSSwitch:   //VS PushButton Light  
                        SendDigOut(CompDen.VSSELECTOR, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_CMDA_Msw:   //CMD_A Pushbutton Light  
                        SendDigOut(CompDen.CMD_A_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_CWS_A:   //CWS_A Pushbutton Light   
                        SendDigOut(CompDen.CWS_A_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_CMDB_Msw:   //CMD_B Pushbutton Light  
                        SendDigOut(CompDen.CMD_B_Switch, CompType.LED, bVal);
                        break;

                    case PMDG_NG3_SimVar.MCP_CWS_B:   //CWS_B Pushbutton Light  
                        SendDigOut(CompDen.CWS_B_Switch, CompType.LED, bVal);
                        break;


                    case PMDG_NG3_SimVar.MCP_Backlighting:
                        // "0" turns module power off and any other text turns it on. The snapshot
                        // is passed so turning on can replay the display fields.
                        SetMCP_PowerSC((sVal == "0" ? 0 : 1), AllPmdgData);
                        break;

                    case PMDG_NG3_SimVar.MainPanelDU:
                        // The brightness is stored before recomputing lighting. The lighting call
                        // passes this field with value 0 and the snapshot to the bus check.
                        if (byte.TryParse(sVal, out var brightness))
                        {
                            miMainPanelBrightness = brightness;
                        }
                        UpdateMcpPanelLighting(iField, 0, AllPmdgData);
                        break;
                    #endregion

                    default:
                        // Fields without a case are only logged.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        private void SetIAS(string sVal)
        {
            // Null is ignored, so an early redraw before any IAS value does nothing.
            if (sVal != null)
            {
                // Text with a comma is treated as Mach. "0,78" becomes " 78"; "0,8" is first
                // padded to "0,80", then becomes " 80". Text without a comma, such as "250", is
                // drawn unchanged.
                if (sVal.Contains(","))
                {
                    if (sVal.Length < 4)
                    {
                        sVal += "0";
                    }
                    sVal = " " + sVal.Substring(2);
                    SetModDisplays(CompDen.SPDDIAL, sVal, "", 3);
                }
                else
                {
                    SetModDisplays(CompDen.SPDDIAL, sVal, "", 3);
                }
                // The transformed text is stored. A later redraw of " 78" has no comma and is
                // drawn as is, so replay is stable.
                msIAS = sVal;
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020", false));
                    return;
                }

                // iEvt stays 0 unless a case selects an event, and only a non-zero event is raised
                // at the end.
                PMDGEvents iEvt = 0;
                uint iCmdValue = 0;

                // Base input handling runs before the panel mapping for every non-null pin.
                base.ManageSimCardDigInputFS2020(oPin);

                #region "Switches"
                switch (oPin.ConnectedCompID)
                {
                    #region "PUSHBUTTONS"
                    case CompDen.N1_Switch:
                        // Pushbuttons select their event only when the pin is false. The value is
                        // set on release too, but with iEvt still 0 nothing is raised.
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_N1_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.SPEED_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_IAS_MACH_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.LVLCHG_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_LVLCHG_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.VNAV_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_VNAV_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.LNAV_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_LNAV_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.VORLOC_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_VORLOC_SW;

                        iCmdValue = 536870912;
                        break;
                    case CompDen.APP_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_APP_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.HDGSEL_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_HDG_HOLD_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.ALTHLD_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_ALT_HOLD_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.VSSELECTOR:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_VS_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.CMD_A_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_CMD_A_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.CMD_B_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_CMD_B_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.CWS_A_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_CWS_A_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.CWS_B_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_CWS_B_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.CHGOVR_Switch:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_CHANGEOVER_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.ALT_INTV:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_ALT_INTERVENTION_SW;

                        iCmdValue = 536870912;
                        break;

                    case CompDen.SPD_INTV:
                        if (oPin.State == false)
                            iEvt = PMDGEvents.EVT_MCP_SPEED_INTERVENTION_SW;

                        iCmdValue = 536870912;
                        break;
                    #endregion

                    #region "TOGGLES SWITCH"
                    case CompDen.MCP_DisengageBar:
                        // Toggle switches raise their event on both edges, carrying the position
                        // from PmdgMcpSwitchValue.
                        iEvt = PMDGEvents.EVT_MCP_DISCONNECT_SWITCH;
                        iCmdValue = PmdgMcpSwitchValue(oPin);
                        break;

                    case CompDen.ATHR_ARM:
                        iEvt = PMDGEvents.EVT_MCP_AT_ARM_SWITCH;
                        iCmdValue = PmdgMcpSwitchValue(oPin);
                        // The start-up target is the inverse of the sent value, matching the
                        // annunciator text. Example: pin false means requested on, value 0, target
                        // 1, and pending clears when "1" is observed.
                        TrackPmdgAtStartup(1u - iCmdValue);
                        break;

                    case CompDen.Capt_FD:
                        iEvt = PMDGEvents.EVT_MCP_FD_CAPT_SWITCH;
                        iCmdValue = PmdgMcpSwitchValue(oPin);
                        break;

                    case CompDen.FOff_FD:
                        iEvt = PMDGEvents.EVT_MCP_FD_FO_SWITCH;
                        iCmdValue = PmdgMcpSwitchValue(oPin);
                        break;

                    case CompDen.MCP_BankAnglesSelectorSwitch:
                        // The bank event is raised only on the pin going false with a tag position
                        // that TryGetTaggedRotaryPosition accepts for limit 4; otherwise nothing
                        // is sent.
                        if (oPin.State == false &&
                            TryGetTaggedRotaryPosition(oPin, 4, out iCmdValue))
                        {
                            iEvt = PMDGEvents.EVT_MCP_BANK_ANGLE_SET;
                        }
                        break;
                    #endregion

                    #region "ROTARY ENCODERS"
                    case CompDen.CRS_1:
                        // Encoders raise their events inside SendSC_EncoderEvt, given the DEC
                        // event and true; iEvt stays 0, so nothing is raised twice.
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_CRS_L_DEC, true);
                        break;

                    case CompDen.SPDDIAL:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_IAS_MACH_DEC, true);
                        break;

                    case CompDen.HDGDIAL:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_HDG_DEC, true);
                        break;

                    case CompDen.ALTDIAL:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_ALT_DEC, true);
                        break;

                    case CompDen.VSDIAL:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_VS_DEC, true);
                        break;

                    case CompDen.CRS_2:
                        SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_CRS_R_DEC, true);
                        break;
                    #endregion
                } 
                #endregion

                // Only a selected event is raised.
                if (iEvt != 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iCmdValue));
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        private void SetMCP_PowerSC(float value, List<PmdgData> oListVars2 = null)
        {
            // Power 0 blanks every display component. Power on replays eight display and flash
            // fields from the snapshot through the normal handler, so values show at once. The
            // flash fields can restart the timer.
            Power = value;
            if (Power == 0)
            {
                foreach (Component oComp in FindComponents(CompClass.Display))
                    SetModDisplaysOFF(oComp.ID);
            }
            else
            {
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_CourseSelector_L);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_CourseSelector_R);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_IASMach);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_SpeedMachFlash);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_MachFlash);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_Heading);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_Altitude);
                RefreshMCPField(oListVars2, PMDG_NG3_SimVar.MCP_VS);
            }
        }

        private void RefreshMCPField(List<PmdgData> data, PMDG_NG3_SimVar field)
        {
            // The enum value is used directly as the list index.
            int index = (int)field;
            // A missing list, an index out of range or a null entry is logged and that field is
            // skipped; the others still refresh.
            if (data == null || index < 0 || index >= data.Count || data[index] == null)
            {
                OnLogMessage(this, new FsLogEventArgs($"{Type}: PMDG snapshot not ready for {field}", false));
                return;
            }

            // Replayed without the list, the same as a live update of that field.
            ReceivePmdgDataFromFS2020Server(field, data[index].msVal);
        }

        private void UpdateMcpPanelLighting(PMDG_NG3_SimVar currentField, float currentValue, List<PmdgData> snapshot)
        {
            // The backlight output needs both a non-zero brightness and a powered AC utility bus,
            // as judged by IsPmdgBusPowered from the current field, value and snapshot.
            bool powered = IsPmdgBusPowered(currentField, currentValue, snapshot,
                PMDG_NG3_SimVar.Line_ELEC_115VAC_BusPowered_AC_UTIL);
            SendDigOutIndependentPower(CompDen.Backlight, CompType.LED,
                miMainPanelBrightness > 0 && powered);

            if (GetSimCardMB()?.SupportsBacklightPwm(1) == true)
            {
                // Brightness is clamped to 150 and scaled to 0..255 with rounding: 75 gives
                // (19125+75)/150 = 128, and 150 or more gives 255. An unpowered bus gives 0.
                byte pwmBrightness = powered
                    ? (byte)((Math.Min(150, (int)miMainPanelBrightness) * 255 + 75) / 150)
                    : (byte)0;
                GetSimCardMB()?.SetBacklightBrightness(pwmBrightness, 1);
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                // The latest snapshot is kept in AllPmdgDataList for later use.
                AllPmdgDataList = oListVars2;
                if (IsPmdgPowerField(miField, PMDG_NG3_SimVar.Line_ELEC_DCPowerOn,
                    PMDG_NG3_SimVar.Line_ELEC_ACPowerOn))
                {
                    // Power is on when either the DC or AC power line reads powered.
                    byte newPower = (byte)(IsAnyPmdgBusPowered(miField, value, oListVars2,
                        PMDG_NG3_SimVar.Line_ELEC_DCPowerOn,
                        PMDG_NG3_SimVar.Line_ELEC_ACPowerOn) ? 1 : 0);
                    // SetMCP_PowerSC runs only on a change, so displays are not blanked or
                    // replayed on every power update.
                    if (newPower != Power)
                    {
                        SetMCP_PowerSC(newPower, oListVars2);
                    }
                }
                // AC utility bus changes recompute the lighting, because the backlight depends on
                // that bus.
                if (miField == PMDG_NG3_SimVar.Line_ELEC_115VAC_BusPowered_AC_UTIL)
                {
                    UpdateMcpPanelLighting(miField, value, oListVars2);
                }
            }
            catch (Exception exc)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: SetModPowerSC: {1} / {2}", Type, exc.Message, exc.TargetSite), false));
            }
        }

        /// <summary>
        /// Held inputs whose position must be replayed: every pin of the bank rotary and the Switch
        /// pin of the four toggles. Pushbuttons and encoders are not included.
        /// </summary>
        public override bool IsMaintainedSimulatorInput(BoardPin pin)
            => pin != null && ((pin.ConnectedCompType == CompType.Rotary &&
                    pin.ConnectedCompID == CompDen.MCP_BankAnglesSelectorSwitch) ||
                (pin.ConnectedCompType == CompType.Switch &&
                    pin.ConnectedPinDen == CompPinDen.Switch &&
                    (pin.ConnectedCompID == CompDen.ATHR_ARM ||
                     pin.ConnectedCompID == CompDen.Capt_FD ||
                     pin.ConnectedCompID == CompDen.FOff_FD ||
                     pin.ConnectedCompID == CompDen.MCP_DisengageBar)));

        public override void ResetDigitalSynchronizationFS2020()
        {
            lock (pmdgStartupSync)
            {
                // Synchronization becomes not ready and the A/T start-up becomes pending again;
                // the target and last observation are forgotten so old values cannot settle the
                // new start-up.
                pmdgDigitalReady = false;
                pmdgAtStartupPending = true;
                pmdgAtStartupTarget = null;
                pmdgLastObservedAt = null;
            }
        }

        public override void PrepareDigitalSynchronizationFS2020()
        {
            // Written without the start-up lock; the field is volatile so other threads see it.
            pmdgDigitalReady = true;
        }

        public override void SynchronizeDigitalInputsFS2020()
        {
            if (!Enabled)
            {
                return;
            }
            // Ready is set before replay so the A/T replay's TrackPmdgAtStartup can clear pending
            // at once if the simulator already matches.
            PrepareDigitalSynchronizationFS2020();
            BoardPin[] pins = GetMaintainedInputSnapshot();
            foreach (BoardPin pin in pins)
            {
                // Toggle positions are replayed through the normal input handler, which raises
                // their events.
                if (pin.ConnectedCompType == CompType.Switch)
                {
                    ManageSimCardDigInputFS2020(pin);
                }
            }
            BoardPin[] rotaryPins = Array.FindAll(pins,
                pin => pin.ConnectedCompType == CompType.Rotary && pin.State == false);
            // The rotary is replayed only when exactly one position pin is false; no active pin or
            // several is ambiguous, and nothing is sent.
            if (rotaryPins.Length == 1)
            {
                ManageSimCardDigInputFS2020(rotaryPins[0]);
            }
        }

        private uint PmdgMcpSwitchValue(BoardPin pin)
        {
            // A false pin means on is requested. The disengage bar sends 1 for on and 0 for off;
            // the other toggles send the reverse. Example: Capt_FD pin false gives 0.
            bool requestedOn = !pin.State;
            return pin.ConnectedCompID == CompDen.MCP_DisengageBar
                ? (uint)(requestedOn ? 1 : 0)
                : (uint)(requestedOn ? 0 : 1);
        }

        private void SynchronizeKnownPmdgSwitch(CompDen id, PMDGEvents evt)
        {
            // Before PrepareDigitalSynchronizationFS2020 nothing is sent, so simulator updates
            // during a reset cannot push stale positions.
            if (!pmdgDigitalReady)
            {
                return;
            }
            BoardPin pin = Array.Find(GetMaintainedInputSnapshot(),
                item => item.ConnectedCompID == id && item.ConnectedCompType == CompType.Switch);
            // Without a held Switch pin for the id, nothing is sent.
            if (pin != null)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(evt, PmdgMcpSwitchValue(pin)));
            }
        }

        private void ObservePmdgAtStartup(string value)
        {
            lock (pmdgStartupSync)
            {
                // Only "0" and "1" count as observations; any other text stores null, which never
                // matches a target.
                pmdgLastObservedAt = value == "0" ? (byte?)0 : value == "1" ? (byte?)1 : null;
                // Pending clears only once ready, a target is known, and the observation equals
                // it.
                if (pmdgDigitalReady && pmdgAtStartupTarget.HasValue &&
                    pmdgLastObservedAt == pmdgAtStartupTarget.Value)
                {
                    pmdgAtStartupPending = false;
                }
            }
        }

        private void SynchronizeKnownPmdgBank()
        {
            if (!pmdgDigitalReady)
            {
                return;
            }
            // Same exactly-one-active-pin rule as the rotary replay in
            // SynchronizeDigitalInputsFS2020.
            BoardPin[] rotaryPins = Array.FindAll(GetMaintainedInputSnapshot(),
                pin => pin.ConnectedCompType == CompType.Rotary && pin.State == false);
            if (rotaryPins.Length == 1)
            {
                ManageSimCardDigInputFS2020(rotaryPins[0]);
            }
        }

        private bool IsKnownPmdgAtArmed()
        {
            BoardPin pin = Array.Find(GetMaintainedInputSnapshot(),
                item => item.ConnectedCompID == CompDen.ATHR_ARM &&
                        item.ConnectedCompType == CompType.Switch);
            // Armed means PmdgMcpSwitchValue gives 0, that is, the hardware pin reads false. A
            // missing pin counts as not armed.
            return pin != null && PmdgMcpSwitchValue(pin) == 0;
        }

        private void TrackPmdgAtStartup(uint target)
        {
            lock (pmdgStartupSync)
            {
                // Once start-up has settled, later switch moves do not change the target.
                if (!pmdgAtStartupPending)
                {
                    return;
                }
                pmdgAtStartupTarget = target;
                // The observation may have arrived before the switch replay, so the match is
                // checked here as well as in ObservePmdgAtStartup.
                if (pmdgDigitalReady && pmdgLastObservedAt == target)
                {
                    pmdgAtStartupPending = false;
                }
            }
        }

        /// <summary>
        /// False until PrepareDigitalSynchronizationFS2020. It gates switch and bank resends and
        /// settling of the A/T start-up.
        /// </summary>
        private volatile bool pmdgDigitalReady;
        /// <summary>
        /// Starts true, so the solenoid pulse stays blocked and the A/T position keeps being resent
        /// until the simulator first matches the hardware.
        /// </summary>
        private volatile bool pmdgAtStartupPending = true;
        /// <summary>
        /// Annunciator value the hardware A/T switch expects, 1 for armed and 0 for off; read and
        /// written under pmdgStartupSync.
        /// </summary>
        private uint? pmdgAtStartupTarget;
        /// <summary>
        /// Last A/T annunciator value reported as 0 or 1, or null.
        /// </summary>
        private byte? pmdgLastObservedAt;
        /// <summary>
        /// Pushbutton ids mapped to iFly control names appended to AUTOMATICFLIGHT_. An id not
        /// listed produces no command in MapIFlyInput.
        /// </summary>
        private static readonly Dictionary<CompDen, string> McpButtons = new Dictionary<CompDen, string>
        {
            { CompDen.N1_Switch, "N1" }, { CompDen.SPEED_Switch, "SPEED" },
            { CompDen.CHGOVR_Switch, "CHANGEOVER" }, { CompDen.LVLCHG_Switch, "LVL_CHG" },
            { CompDen.VNAV_Switch, "VNAV" }, { CompDen.HDGSEL_Switch, "HDG_SEL" },
            { CompDen.APP_Switch, "APP" }, { CompDen.VORLOC_Switch, "VORLOC" },
            { CompDen.LNAV_Switch, "LNAV" }, { CompDen.ALTHLD_Switch, "ALT_HLD" },
            { CompDen.VSSELECTOR, "VS" }, { CompDen.CMD_A_Switch, "CMD_A" },
            { CompDen.CMD_B_Switch, "CMD_B" }, { CompDen.CWS_A_Switch, "CWS_A" },
            { CompDen.CWS_B_Switch, "CWS_B" },
            { CompDen.SPD_INTV, "SPD_INTV" }, { CompDen.ALT_INTV, "ALT_INTV" }
        };
    }
}
