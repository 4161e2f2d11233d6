/*
 * Connects a rudder trim panel module to X-Plane, an iFly bridge and PMDG/SimConnect under FS2020,
 * in both directions. Button, switch and potentiometer changes become simulator commands or
 * events, and the simulator's rudder trim value comes back as a 0..254 position for servo ID001.
 * RudTrimDir, set from the module configuration or by SetDir, picks the mapping: OPT1/OPT2 scale
 * linearly, OPT3 is inverted for X-Plane and interpolated from the left/center/right entries of
 * ServoPosList for iFly and SimConnect, and OPT2 reverses the pot's direction. Digital inputs are
 * active low: pin state false starts an action and true ends it. The pot handlers share
 * mbLeftBegan and mbRightBegan with the FS2020 helpers, so each movement sends one start and one
 * stop however many readings arrive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimCards;
using SimDefinitions;
using VelneRex.Events;
using VelneRex.IFly;
using SimDefinitions.IFly;
using XPGartevoConnector;
namespace VelneRex.Modules.Pedestal
{    
    public class RudderTrimIDC : SimMod_IDC
    {
        /// <summary>
        /// Center reading of the trim potentiometer, set to 500 in the constructor. Both analog
        /// handlers measure their thresholds from it: for example, below 450 counts as a left
        /// deflection and 475..525 counts as centered.
        /// </summary>
        private int miRudderMiddleVal;
#pragma warning disable CS0169
#pragma warning disable
        /// <summary>
        /// Set while a left trim movement has been started and not yet stopped. It is shared by the
        /// X-Plane and FS2020 analog paths, so a held pot sends one start and one stop rather than
        /// one per reading.
        /// </summary>
        private bool mbLeftBegan;

        /// <summary>
        /// Right-hand counterpart of mbLeftBegan, with the same start/stop bookkeeping.
        /// </summary>
        private bool mbRightBegan;
        public override bool SupportsIFly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Forwards to the static mapper with this module's Location and with the connected
        /// component, type, pin, state and tag of the pin that changed.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType,
                pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        /// <summary>
        /// Only the MCP_LEFT location yields commands; any other location returns null. Only
        /// presses (state false) produce a command, and releases fall through to null, so each
        /// press is one discrete step.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag,
            int direction = 0, int position = -1)
        {
            if (location != ModLoc.MCP_LEFT)
            {
                return null;
            }

            // The two trim pushbuttons report on pin Pib_57: ID105 decrements the rudder trim and
            // ID106 increments it.
            if (type == CompType.Pushbutton && pin == CompPinDen.Pib_57 && !state)
            {
                if (id == CompDen.ID105)
                {
                    return IFlyMapping.Command("FLTCTRL_RUDDER_TRIM_DEC", 0.0, false, 0.0);
                }

                if (id == CompDen.ID106)
                {
                    return IFlyMapping.Command("FLTCTRL_RUDDER_TRIM_INC", 0.0, false, 0.0);
                }
            }

            // On the three-position switches ID102/ID103 the iFly mapping drives aileron trim, not
            // rudder trim: Spb_1 decrements and Spb_2 increments.
            if (type == CompType.Switch_off_on_3P)
            {
                if (id == CompDen.ID102 || id == CompDen.ID103)
                {
                    if (pin == CompPinDen.Pin_Spb_1 || pin == CompPinDen.Pin_Spb_2)
                    {
                        if (!state)
                        {
                            return IFlyMapping.Command(
                                pin == CompPinDen.Pin_Spb_1 ? "FLTCTRL_AILERON_TRIM_DEC" : "FLTCTRL_AILERON_TRIM_INC",
                                0.0, false, 0.0);
                        }
                    }
                }
            }

            return null;
        }

        public override void ReceiveIFlyData(IFlyData? snapshot)
        {
            byte position;
            // A missing snapshot is treated as 0.0, which maps to the centered position. The servo
            // is driven only when the mapping succeeds and daughter card ID001 is present.
            if (TryMapIFlyTrim(snapshot.HasValue ? snapshot.Value.Rudder_Trim_Pointer_Status : 0.0,
                    RudTrimDir,
                    ServoPosList,
                    out position) && GetServosDaughter(SimCardBoardID.ID001) != null)
            {
                SendServo(ServoNo.ID001, position);
            }
        }

        /// <summary>
        /// Converts a trim value in -1..1 to a servo byte. Non-finite input returns false with
        /// position 0, and out-of-range values are clamped first. OPT3 requires at least three
        /// calibration entries, each in 0..254, read as left, middle and right. Every other
        /// direction uses a fixed linear scale around 128.
        /// </summary>
        public static bool TryMapIFlyTrim(double value, RudderDir direction, IList<int> calibration, out byte position)
        {
            position = 0;
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            value = Math.Max(-1.0, Math.Min(1.0, value));
            double raw;
            if (direction == RudderDir.OPT3)
            {
                if (calibration == null || calibration.Count < 3)
                {
                    return false;
                }

                for (var i = 0; i < 3; i++)
                {
                    if (calibration[i] < 0 || calibration[i] > 254)
                    {
                        return false;
                    }
                }

                // Interpolates from the middle entry toward the left or right entry. With
                // calibration {40, 120, 220}, value -0.5 gives 120 + 0.5 × (40 − 120) = 80, and
                // value 0.25 gives 120 + 0.25 × 100 = 145.
                raw = value < 0.0
                    ? calibration[1] + ((-value) * (calibration[0] - calibration[1]))
                    : calibration[1] + (value * (calibration[2] - calibration[1]));
            }
            else
            {
                // Linear scale: -1 gives 1, 0 gives 128, and 1 gives 255, which the final clamp
                // reduces to 254.
                raw = 128.0 + (value * 127.0);
            }

            // Rounding and then clamping to 0..254 keeps the byte cast in range for both branches.
            position = (byte)Math.Max(0.0, Math.Min(254.0, Math.Round(raw)));
            return true;
        }

        /// <summary>
        /// Selects how trim values map onto the servo and which way the pot drives. It is taken
        /// from the module configuration at construction and can be changed through SetDir.
        /// </summary>
        public RudderDir RudTrimDir { get; set; }
        public RudderTrimIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null): base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Rudder Trim";
            Type = SimModType.T42_RudderTrim;
            // Pot reading treated as center by both analog handlers.
            miRudderMiddleVal = 500;
            RudTrimDir = oIdcMod.RudTrimDir;
            // Starts empty, so OPT3 mapping in TryMapIFlyTrim and in the SimConnect handler cannot
            // produce a calibrated position until three entries are present.
            ServoPosList = new List<int>();
        }

        public override void AddComps()
        {
            // The two three-position switches and the trim servo are registered for every version.
            AddComp(CompDen.ID102, CompType.Switch_off_on_3P, SwitchType.Switch_1P);
            AddComp(CompDen.ID103, CompType.Switch_off_on_3P, SwitchType.Switch_1P);
            AddComp(CompDen.ID104, CompType.Servo, ServoType.F001);
            // Modules whose Version contains "V3" get a potentiometer on ID104 in place of the
            // pushbuttons ID105/ID106, so a given module has only one of the two trim-input
            // styles.
            if (Version.Contains("V3"))
            {
                AddComp(CompDen.ID104, CompType.Pot, PotType.Pot_Pin1);
            }
            else
            {
                AddComp(CompDen.ID105, CompType.Pushbutton, PushbuttonType.Pushbutton_Pin1);
                AddComp(CompDen.ID106, CompType.Pushbutton, PushbuttonType.Pushbutton_Pin1);
            }
        }

        /// <summary>
        /// Strings other than exactly "OPT1", "OPT2" or "OPT3" (matched case-sensitively) leave
        /// RudTrimDir unchanged.
        /// </summary>
        public void SetDir(string sDir)
        {
            switch (sDir)
            {
                case "OPT1":
                    RudTrimDir = RudderDir.OPT1;
                    break;
                case "OPT2":
                    RudTrimDir = RudderDir.OPT2;
                    break;
                case "OPT3":
                    RudTrimDir = RudderDir.OPT3;
                    break;
            }
        }
        public override void SubscribeXP()
        {
            // Registers the rudder trim dataref before the base subscriptions; the float overload
            // of ReceiveDataFromXplaneServer matches that dataref's name.
            SubscribeXP(DataRefs.sim_cockpit2_controls_rudder_trim, 25);
            base.SubscribeXP();
        }
        /// <summary>
        /// String values are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value) { }

        /// <summary>
        /// Mirrors the rudder trim dataref, expected in -1..1, onto servo ID001; other datarefs are
        /// only passed to the base. Nothing happens while the module is disabled, and any exception
        /// is logged rather than thrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float dServoPos = 0;
            try
            {
                if (Enabled)
                {
                    if (dataref == "sim/cockpit2/controls/rudder_trim")
                    {
                        switch(RudTrimDir)
                        {
                            case RudderDir.OPT1:
                            case RudderDir.OPT2:
                                // Both branches reduce to (value + 1) × 127: -1 gives 0, 0 gives
                                // 127, and 1 gives 254.
                                if (value < 0)
                                {
                                    dServoPos = ((90 - (value * 90 * -1)) * 254) / 180;
                                }
                                else
                                {
                                    dServoPos = (((value * 90) + 90) * 254) / 180;
                                }
                                break;
                            case RudderDir.OPT3:
                                // Inverted scale: both branches equal (1 − value) × 127, so -1
                                // gives 254, 0 gives 127, and 1 gives 0.
                                if (value < 0)
                                {
                                    dServoPos = (((value * 90 * -1) + 90) * 254) / 180;
                                }
                                else
                                {
                                    dServoPos = ((90 - (value * 90)) * 254) / 180;
                                }
                                break;
                        }
                        // Clamping covers values outside -1..1, keeping the Convert.ToByte
                        // argument within 0..254.
                        if (dServoPos > 254) dServoPos = 254;
                        if (dServoPos < 0) dServoPos = 0;
                        SendServo(ServoNo.ID001, Convert.ToByte(dServoPos));
                    }
                                        
                    // The base receives every dataref while enabled, including the rudder trim one
                    // already handled above.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Pin state false begins the X-Plane command and true ends it, so a command runs for as
        /// long as the input is held. Nothing is sent while the module is disabled or without a
        /// connector whose local endpoint is set.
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
                            case CompDen.ID105:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_left); // Left.
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_left);
                                }
                                break;
                            case CompDen.ID106:
                                if (oPin.State == false)
                                {
                                    moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_right); // Right.
                                }
                                else
                                {
                                    moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_right);
                                }
                                break;
                            // In X-Plane the three-position switches drive the rudder trim center
                            // commands: Spb_1 sends center_down and Spb_2 sends center_up. Other
                            // pins on those switches are ignored.
                            case CompDen.ID102:
                            case CompDen.ID103:
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.Pin_Spb_1:
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_center_down); // Down.
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_center_down);
                                        }
                                        break;
                                    case CompPinDen.Pin_Spb_2:
                                        if (oPin.State == false)
                                        {
                                            moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_center_up); // Up.
                                        }
                                        else
                                        {
                                            moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_center_up);
                                        }
                                        break;
                                }                                
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Turns the pot into held left/right trim commands around miRudderMiddleVal (500). A start
        /// needs a deflection of more than 50, meaning a reading below 450 or above 550. The
        /// commands stop only once the reading is back within 475..525. Readings in 450..474 or
        /// 526..550 change nothing, which keeps a reading hovering near a threshold from toggling
        /// commands.
        /// </summary>
        public override void ManageSimCardAnalogInputXP(Pot iPot, int iPotVal)
        {
            var dMaxJoyVal = 50;                        
            if (iPotVal < miRudderMiddleVal - 25)
            {
                if (miRudderMiddleVal - iPotVal > dMaxJoyVal)
                {
                    // OPT1 and OPT3 treat a low reading as left; OPT2 reverses this.
                    switch (RudTrimDir)
                    {
                        case RudderDir.OPT1:
                        case RudderDir.OPT3:
                            // The flag keeps repeated readings from sending BeginCommand again
                            // while the movement is already running.
                            if (!mbLeftBegan)
                            {
                                moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_left);
                                mbLeftBegan = true;
                            }
                            break;
                        case RudderDir.OPT2:
                            if (!mbRightBegan)
                            {
                                moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_right);
                                mbRightBegan = true;
                            }
                            break;
                    }
                }
            }
            else if (iPotVal > miRudderMiddleVal + 25)
            {
                if (iPotVal - miRudderMiddleVal > dMaxJoyVal)
                {
                    switch (RudTrimDir)
                    {
                        case RudderDir.OPT1:
                        case RudderDir.OPT3:
                            if (!mbRightBegan)
                            {
                                moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_right);
                                mbRightBegan = true;
                            }
                            break;
                        case RudderDir.OPT2:
                            if (!mbLeftBegan)
                            {
                                moXPConnector?.BeginCommand(XPlaneCommands.sim_flight_controls_rudder_trim_left);
                                mbLeftBegan = true;
                            }
                            break;
                    }
                }
            }
            else
            {
                // EndCommand is sent only for a command that was begun, and both flags are cleared
                // either way.
                if (mbLeftBegan)
                {
                    moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_left);
                }
                mbLeftBegan = false;
                if (mbRightBegan)
                {
                    moXPConnector?.EndCommand(XPlaneCommands.sim_flight_controls_rudder_trim_right);
                }
                mbRightBegan = false;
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
        /// <summary>
        /// Passes the field to the base with a null list. PMDG_NG3_DATA_RUDDER_TRIM is accepted
        /// with no further action, and any other field is logged as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                switch (iField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_RUDDER_TRIM:
                        break;
                    default:
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }  
      /// <summary>
      /// Translates pin changes into PMDG events: pressing a trim button (state false) starts
      /// trimming in its direction, and releasing it sends OFF. The base handler runs first, and a
      /// null pin is logged and ignored.
      /// </summary>
      public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
                    return;
                }

                PMDGEvents ePmdgEvt = 0;
                uint dValSC = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    case CompDen.ID105:
                        ePmdgEvt = PMDGEvents.EVT_GAUGES_RUD_TRIM;
                        if (oPin.State == false)
                        {
                            dValSC = (uint)(SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_LEFT); // Left.
                        }
                        else
                        {
                            dValSC = (uint)(SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_OFF);
                        }
                        break;
                    case CompDen.ID106:
                        ePmdgEvt = PMDGEvents.EVT_GAUGES_RUD_TRIM;
                        if (oPin.State == false)
                        {
                            dValSC = (uint)(SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_RIGHT);// Right.
                        }
                        else
                        {
                            dValSC = (uint)(SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_OFF);
                        }
                        break;
                    case CompDen.ID102:
                    case CompDen.ID103:
                        ePmdgEvt = PMDGEvents.EVT_FLIGHT_INSTRUMENTS_AIL_TRIM;
                        // The three-position switches send the aileron trim event, with a value
                        // that SetValSC_ToggleSW_3P works out from the pin.
                        dValSC = SetValSC_ToggleSW_3P(oPin, 2);
                        break;
                }
                // ePmdgEvt stays 0 for any component not listed above, so such pins send no event.
                if ((uint)ePmdgEvt > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(ePmdgEvt, dValSC));
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Indexes into ServoPosList for the left limit, the center and the right limit, in that
        /// order. This is the same order TryMapIFlyTrim reads.
        /// </summary>
        private enum TrimPos : byte
        {
            L = 0,
            _0 = 1,
            R = 2
        }

        /// <summary>
        /// Maps the simulator's rudder trim percent onto servo ID001, and logs other variables as
        /// not managed. Exceptions are logged, not thrown.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(
            SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            try
            {
                const int rudderLeft = 0;
                const int rudderRight = 2;
                double dServoPos = 0;
                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal, null);
                switch (iField)
                {
                    case SeveralModsSimVar.RUDDER_TRIM_PCT:
                        // Invariant parsing is tried first and the current culture second. As a
                        // result, "0.5" is accepted everywhere, and "0,5" is accepted where the
                        // machine's culture uses a decimal comma.
                        if (!double.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out double rudderTrim) &&
                            !double.TryParse(sVal, out rudderTrim))
                        {
                            OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format(
                                "{0}: invalid rudder trim position '{1}'",
                                Type, sVal), false));
                            break;
                        }

                        // The value is clamped to -1..1 before mapping; for example, 1.3 is
                        // treated as 1.
                        var normalized = rudderTrim;
                        if (normalized < -1.0)
                        {
                            normalized = -1.0;
                        }

                        if (normalized > 1.0)
                        {
                            normalized = 1.0;
                        }

                        switch (RudTrimDir)
                        {
                            case RudderDir.OPT1:
                            case RudderDir.OPT2:
                                // Linear scale centered on 127: -1 gives 0, 0 gives 127, and 1
                                // gives 254.
                                dServoPos = 127.0 + (normalized * 127.0);
                                if (dServoPos < 0)
                                {
                                    dServoPos = 0;
                                }

                                if (dServoPos > 254)
                                {
                                    dServoPos = 254;
                                }
                                break;
                            case RudderDir.OPT3:
                                // Needs entries for L, 0 and R, that is, at least three, before
                                // the calibration can be read.
                                if (ServoPosList == null || ServoPosList.Count <= (int)TrimPos.R)
                                {
                                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format(
                                        "{0}: rudder servo calibration requires L;0;R positions",
                                        Type), false));
                                    break;
                                }

                                // Interpolates from the center entry toward the left or right
                                // limit; with {40, 120, 220}, normalized 0.5 gives 120 + 0.5 ×
                                // (220 − 120) = 170. Unlike TryMapIFlyTrim, entries are not
                                // range-checked here, so the clamp below is what keeps the result
                                // within 0..254.
                                var middlePos = ServoPosList[(int)TrimPos._0]; // 0 value.
                                if (normalized < 0.0)
                                {
                                    var leftPos = ServoPosList[(int)TrimPos.L]; // Left Limit.
                                    dServoPos = middlePos + ((-normalized) * (leftPos - middlePos));
                                }
                                else
                                {
                                    var rightPos = ServoPosList[(int)TrimPos.R]; // Right Limit.
                                    dServoPos = middlePos + (normalized * (rightPos - middlePos));
                                }
                                break;
                        }
                        // Final clamp to 0..254 (rudderRight × 127), so the rounded value fits in
                        // a byte.
                        if (dServoPos < rudderLeft)
                        {
                            dServoPos = rudderLeft;
                        }

                        if (dServoPos > rudderRight * 127)
                        {
                            dServoPos = rudderRight * 127;
                        }
                        // Math.Round uses its default midpoint rounding, so 126.5 becomes 126.
                        SendServo(ServoNo.ID001, Convert.ToByte(Math.Round(dServoPos)));
                        break;
                    default:
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}", Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Only Pot_Pin1 on an enabled module is handled. A reading below 450 or above 550 starts a
        /// movement, and a reading in 475..525 stops it. The bands in between keep whatever
        /// movement is already running, and OPT2 reverses which side is left.
        /// </summary>
        public override void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            if (!Enabled || iPot != Pot.Pot_Pin1)
            {
                return;
            }

            if (iPotVal < miRudderMiddleVal - 50)
            {
                SetPmdgRudderTrimMovement(RudTrimDir != RudderDir.OPT2);
            }
            else if (iPotVal > miRudderMiddleVal + 50)
            {
                SetPmdgRudderTrimMovement(RudTrimDir == RudderDir.OPT2);
            }
            else if (iPotVal >= miRudderMiddleVal - 25 && iPotVal <= miRudderMiddleVal + 25)
            {
                StopPmdgRudderTrimMovement();
            }
        }

        /// <summary>
        /// Starts PMDG rudder trim in one direction. A call for a direction that is already running
        /// sends nothing. If the opposite direction is running, OFF is sent first, so the flags end
        /// with only the requested direction set.
        /// </summary>
        private void SetPmdgRudderTrimMovement(bool left)
        {
            if (left)
            {
                if (mbLeftBegan)
                {
                    return;
                }

                if (mbRightBegan)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(
                        PMDGEvents.EVT_GAUGES_RUD_TRIM,
                        (uint)SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_OFF));
                    mbRightBegan = false;
                }

                OnPmdgEvt(this, new PmdgEvtArgs(
                    PMDGEvents.EVT_GAUGES_RUD_TRIM,
                    (uint)SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_LEFT));
                mbLeftBegan = true;
                return;
            }

            if (mbRightBegan)
            {
                return;
            }

            if (mbLeftBegan)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(
                    PMDGEvents.EVT_GAUGES_RUD_TRIM,
                    (uint)SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_OFF));
                mbLeftBegan = false;
            }

            OnPmdgEvt(this, new PmdgEvtArgs(
                PMDGEvents.EVT_GAUGES_RUD_TRIM,
                (uint)SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_RIGHT));
            mbRightBegan = true;
        }

        /// <summary>
        /// Sends a single OFF, which clears both directions, and only when a movement was started.
        /// Repeated centered readings therefore send no events.
        /// </summary>
        private void StopPmdgRudderTrimMovement()
        {
            if (!mbLeftBegan && !mbRightBegan)
            {
                return;
            }

            OnPmdgEvt(this, new PmdgEvtArgs(
                PMDGEvents.EVT_GAUGES_RUD_TRIM,
                (uint)SD_RUDDER_TRIM.PMDG_NG3_Rudder_Trim_OFF));
            mbLeftBegan = false;
            mbRightBegan = false;
        }
        /// <summary>
        /// Only the PMDG_NG3_DATA_POWER field updates Power; any other field leaves it unchanged.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            switch(miField)
            {
                case PMDG_NG3_SimVar.PMDG_NG3_DATA_POWER:
                    Power = value;
                    break;
            }
        }
    }
}
