/*
 * Routes cockpit outputs and synchronises hardware controls with the simulator for modules that
 * hang off a father Ethernet module. Display text, digital outputs, short pulses and servo
 * positions go out through the SimCard mother board (ID0) or a daughter board, chosen by the
 * SimCardID of the component's first pin. The board lookups null-propagate, so a missing board
 * turns a send into a no-op that returns 0 or false instead of throwing. Switch, rotary and
 * encoder states are compared with simulator values and turned into X-Plane commands or PMDG
 * events, and most of these comparisons run under the shared thisLock monitor. The Power field
 * gates output: displays blank unless Power is exactly 1, digital outputs cannot be turned on
 * while it is 0, and SetModPowerXP(0) drives every digital output off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules
{
    /// <summary>
    /// In Cockpit Component Module
    /// </summary>
    public abstract class SimMod_IDC : SimMod
    {
        /// <summary>
        /// Owner of the SimCard mother board that every hardware send goes through. When it is
        /// null, GetSimCardMB returns null and every send helper quietly returns 0 or false.
        /// </summary>
        protected SimMod_SCEth FatherEthernetModule;
        /// <summary>
        /// Replaced, not merged, on each ReceivePmdgDataFromFS2020Server and SetModPowerSC call; it
        /// becomes null whenever a caller leaves out the list argument.
        /// </summary>
        protected List<PmdgData> AllPmdgDataList;
        /// <summary>
        /// Replaced on each ReceiveSimConnectDataFromFS2020Server call, and becomes null when the
        /// caller leaves out the list argument.
        /// </summary>
        protected List<SimConnectData> AllSimConnectDataList;

        // lock object field  
        Object thisLock = new Object();

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the IDC class.
        /// Construcor SimMod_IDC
        /// </summary>
        /// <param name="oCylaRix"></param>
        /// <param name="iSimMod">Aircraft type Definition</param>
        /// <param name="oIdcMod">IDC Modules Configuration</param>
        /// <param name="sRef">IDC Module reference</param>
        /// <param name="oFatherEthMod">Father ethernet Module</param>
        /// <param name="oXPConnector">X-Plane connector instance</param>
        public SimMod_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(oCylaRix, iSimMod, oIdcMod, sRef)
        {
            // The enabled flag is copied from the module configuration before the components are
            // added.
            Enabled = oIdcMod.Enabled;
            FatherEthernetModule = oFatherEthMod;
            // The connector may be null; every X-Plane send in this class uses ?. so a null
            // connector drops commands without raising an error.
            moXPConnector = oXPConnector;

            //Add the components to the module used for
            AddComps();

            //Init varibles
            Power = 0f;
        } //End Constructor IDC

        #endregion Constructors

        /// <summary>
        /// Gets the primary SimCard mother board for the father Ethernet module.
        /// </summary>
        /// <returns>ID0 motherboard, or <see langword="null"/> when the father module is unavailable.</returns>
        protected SimCardMother GetSimCardMB()
        {
            // The board index is fixed at 0, so all mother-board traffic of this module goes to
            // that single board, and daughter boards are looked up beneath it.
            return FatherEthernetModule?.FindSimCardMotherBoard(0);
        }

        /// <summary>
        /// Reads a digital input from the primary SimCard mother board.
        /// </summary>
        protected bool GetSimCardMB_DigInput(int iDigInput)
        {
            var mother = GetSimCardMB();
            // A missing board and an input that is off both give false, so a caller cannot tell
            // the two apart from the result.
            return mother != null && mother.GetCuDigInput(iDigInput);
        }

        /// <summary>
        /// Gets a digital output daughter from the father Ethernet module.
        /// </summary>
        protected DigOutputsDaughter GetDigOutputsDaughter(SimCardBoardID iID)
        {
            // The as-cast yields null both when no daughter exists at that ID and when the
            // daughter there is another type, so a wrongly typed ID behaves like an absent board.
            return GetSimCardMB()?.FindDaughter(iID) as DigOutputsDaughter;
        }

        /// <summary>
        /// Gets a display daughter from the father Ethernet module.
        /// </summary>
        protected DisplaysDaughter GetDisplaysDaughter(SimCardBoardID iID)
        {
            // Same lookup as GetDigOutputsDaughter, but only a DisplaysDaughter passes the cast.
            return GetSimCardMB()?.FindDaughter(iID) as DisplaysDaughter;
        }

        /// <summary>
        /// Gets a servo daughter from the father Ethernet module.
        /// </summary>
        protected ServosDaughter GetServosDaughter(SimCardBoardID iID)
        {
            // Same lookup pattern, narrowed to ServosDaughter; SendServoToDaughter relies on the
            // null result to report failure.
            return GetSimCardMB()?.FindDaughter(iID) as ServosDaughter;
        }

        /// <summary>
        /// Sends a digital output through the primary SimCard mother board.
        /// </summary>
        protected int SendDigOutToSimCardMB(byte iPinNo, bool bVal)
        {
            // Returns 0 when there is no mother board; otherwise the board's own SendDigOut result
            // is passed back unchanged.
            return GetSimCardMB()?.SendDigOut(iPinNo, bVal) ?? 0;
        }

        /// <summary>
        /// Sends a dataref/PMDG numeric value as a digital output.
        /// </summary>
        protected int SendDigOutToSimCardMB(byte iPinNo, float iVal)
        {
            // Any value above zero counts as ON; 0, negatives and NaN count as OFF, because NaN >
            // 0 is false. For example 0.5 lights the output and -1 turns it off.
            return SendDigOutToSimCardMB(iPinNo, iVal > 0f);
        }

        /// <summary>
        /// Sends a digital output through a specific digital output daughter.
        /// </summary>
        protected int SendDigOutToDaughter(SimCardBoardID iID, byte iPinNo, bool bVal)
        {
            // Returns 0 when the daughter is missing or is not a DigOutputsDaughter.
            return GetDigOutputsDaughter(iID)?.SendDigOut(iPinNo, bVal) ?? 0;
        }

        /// <summary>
        /// Sends a dataref/PMDG numeric value as a digital output to a daughter.
        /// </summary>
        protected int SendDigOutToDaughter(SimCardBoardID iID, byte iPinNo, float iVal)
        {
            // Uses the same positive-means-ON rule as the mother-board overload.
            return SendDigOutToDaughter(iID, iPinNo, iVal > 0f);
        }

        /// <summary>
        /// Sends a display value through the primary SimCard mother board.
        /// </summary>
        protected int SendDisplaysToSimCardMB(byte iPinNo, string sVal, bool bKeepPrevValInGroup, bool bReverse, short iPointPos)
        {
            // All display options pass through unchanged; only the missing-board case is handled
            // here, and it returns 0.
            return GetSimCardMB()?.SendDisplays(iPinNo, sVal, bKeepPrevValInGroup, bReverse, iPointPos) ?? 0;
        }

        /// <summary>
        /// Sends a one-line display value through the primary SimCard mother board.
        /// </summary>
        protected int SendDisplayToSimCardMB(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bPoint = false)
        {
            // Defaults keep the other digits of the group and show no decimal point.
            return GetSimCardMB()?.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, bPoint) ?? 0;
        }

        /// <summary>
        /// Sends a display value to a specific display daughter.
        /// </summary>
        protected int SendDisplaysToDaughter(SimCardBoardID iID, byte iPinNo, string sVal, bool bKeepPrevValInGroup, bool bReverse, short iPointPos)
        {
            // Returns 0 when the ID does not resolve to a DisplaysDaughter.
            return GetDisplaysDaughter(iID)?.SendDisplays(iPinNo, sVal, bKeepPrevValInGroup, bReverse, iPointPos) ?? 0;
        }

        /// <summary>
        /// Sends a one-line display value to a specific display daughter.
        /// </summary>
        protected int SendDisplayToDaughter(SimCardBoardID iID, byte iDispNr, string sVal, bool bKeepPrevValInGroup, bool bPoint = false)
        {
            // Single-display variant used by the char overload of SetModDisplays and by
            // SetModDisplay.
            return GetDisplaysDaughter(iID)?.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, bPoint) ?? 0;
        }

        /// <summary>
        /// Sends a servo command through a specific servo daughter.
        /// </summary>
        protected bool SendServoToDaughter(SimCardBoardID iID, ServoNo iServoNo, byte iVal)
        {
            // False is returned only when the servo daughter cannot be found; once a daughter
            // exists the method returns true whatever SendServo does.
            var servoDaughter = GetServosDaughter(iID);
            if (servoDaughter == null)
            {
                return false;
            }

            // The activation API takes the servo number as a byte, while SendServo below takes the
            // ServoNo value itself.
            var iSrvNo = (byte)iServoNo;
            // Servos are activated on first use, so callers need no separate activation step; an
            // already active servo is left as it is.
            if (!servoDaughter.IsServoActivated(iSrvNo))
            {
                servoDaughter.ActivateServo(iSrvNo, true);
            }

            // The third argument is passed as the literal 0 for every call made from this class.
            servoDaughter.SendServo(iServoNo, iVal, 0);
            return true;
        }

        #region Manage SimCard Input
        /// <summary>
        /// The default implementation does nothing; derived modules override it to handle X-Plane
        /// potentiometer input.
        /// </summary>
        public virtual void ManageSimCardAnalogInputXP(Pot iPot, int iPotVal)
        {
            // Not used
        }

        /// <summary>
        /// Same empty default for the FS2020 path.
        /// </summary>
        public virtual void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
            // Not used
        }
        #endregion

        #region Functions to manage sim components

        /// <summary>
        /// This parameterised override does nothing; the constructor calls the parameterless
        /// AddComps instead.
        /// </summary>
        public override void AddComps(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen, byte[] iPins, byte iGndPin, byte iCompLoc)
        {
            // Cab Esta implementado en los Module Class
        }

        /// <summary>
        /// Decimal separators are dropped because the decimal position travels separately as
        /// iPointPos; for example "12.5" becomes "125" and null becomes an empty string.
        /// </summary>
        private static string NormalizeDisplayText(string sVal)
        {
            return (sVal ?? string.Empty).Replace(",", string.Empty).Replace(".", string.Empty);
        }

        /// <summary>
        /// Produces the digits-only text for a number, or an empty string for NaN and infinity so
        /// the float overloads of SetModDisplays return without touching the display.
        /// </summary>
        private static string FormatDisplayNumber(float iVal, short iPointPos)
        {
            if (float.IsNaN(iVal) || float.IsInfinity(iVal))
            {
                return string.Empty;
            }

            // A positive iPointPos rounds to that many decimals, while zero or a negative value
            // rounds to a whole number. Math.Round rounds halves to even by default, so 12.5 with
            // iPointPos 0 becomes 12.
            var rounded = iPointPos > 0
                ? Math.Round(iVal, iPointPos)
                : Math.Round(iVal);

            // Invariant culture fixes '.' as the separator before it is stripped, so the result
            // does not depend on the machine locale. Trailing zeros are not kept: 3.1 with
            // iPointPos 2 gives "3.1", then "31", not "310". A minus sign survives, so -4.5 with
            // iPointPos 1 becomes "-45".
            return NormalizeDisplayText(rounded.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The formatted length is used as the minimum digit count, so no extra zeros are added;
        /// with no left fill, short text is sent as is. For example 42.0f gives "42" with
        /// iMinDigits 2.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, float iVal, short iPointPos = 0, bool bOff = false)
        {
            string sVal = FormatDisplayNumber(iVal, iPointPos);
            // An empty result here comes only from NaN or infinity, and the display keeps its
            // previous content.
            if (sVal.Length == 0)
            {
                return;
            }

            SetModDisplays(iID, sVal, string.Empty, sVal.Length, iPointPos, bOff);
        }

        /// <summary>
        /// Shows one character on the display addressed by the component's first pin. Power is not
        /// consulted here; only bOff blanks the digit, by sending a single space.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, char cVal, bool bOff = false, bool bPoint = false)
        {
            // An unknown ID, or an ID that is not a display board, is ignored without a log entry.
            var Comp = FindComponent(iID, CompType.DispBoard);
            if (Comp == null)
            {
                return;
            }

            IReadOnlyList<SimCardPin> CompPinList = Comp.IOPinsList;
            // A display component with no pins cannot be addressed, so it is logged as a
            // configuration problem.
            if (CompPinList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            string sVal = bOff ? " " : cVal.ToString();
            // Component state is updated before the send, so it reflects the requested text even
            // if the board turns out to be missing.
            Comp.SetState(sVal);

            // Only the first pin is used: its SimCardID selects the board and its PinNo becomes
            // the display number.
            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                // ID0 is the mother board itself; the daughter branch below accepts only ID4 and
                // ID5 as display boards.
                case SimCardBoardID.ID0:
                    SendDisplayToSimCardMB(CompPin.PinNo, sVal, true, bPoint);
                    break;

                case SimCardBoardID.ID4:
                case SimCardBoardID.ID5:
                    SendDisplayToDaughter(CompPin.SimCardID, CompPin.PinNo, sVal, true, bPoint);
                    break;

                // Any other board ID is logged, and the state set above stays in place.
                default:
                    OnLogMessage(this, new FsLogEventArgs(string.Format("Unsupported display board {0} in module {1}.", CompPin.SimCardID, Denomination), true));
                    break;
            }
        }

        /// <summary>
        /// Formats the number like the two-argument float overload but keeps the caller's left-fill
        /// text and minimum digit count.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, float iDispVal, string sLeftVal, int iMinDigits, short iPointPos = 0, bool bOff = false)
        {
            // NaN or infinity gives an empty string, and the call then returns without any change
            // to the display.
            string sVal = FormatDisplayNumber(iDispVal, iPointPos);
            if (sVal.Length == 0)
            {
                return;
            }

            SetModDisplays(iID, sVal, sLeftVal, iMinDigits, iPointPos, bOff);
        }

        /// <summary>
        /// Sets a display component value and sends it to the configured display board.
        /// </summary>
        /// <param name="iID">Display component identifier.</param>
        /// <param name="sVal">Text to display. Decimal separators are removed because PointPos carries that information.</param>
        /// <param name="iPointPos">Decimal place index: 0 none, 1 after first digit, 2 after second digit, and so on.</param>
        /// <param name="bOff">True forces all display segments off.</param>
        public virtual void SetModDisplays(CompDen iID, string sVal, string sLeftVal, int iMinDigits, short iPointPos = 0, bool bOff = false)
        {
            // Steps in order: normalise the text, choose the digits (real value or blanks), store
            // them as the component state, then send them to the board from the first pin.
            var Comp = FindComponent(iID, CompType.DispBoard);
            if (Comp == null)
            {
                return;
            }

            IReadOnlyList<SimCardPin> CompPinList = Comp.IOPinsList;
            if (CompPinList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            // Normalising first means a caller may pass "1.25" or "125" with the same iPointPos
            // and get the same digits.
            sVal = NormalizeDisplayText(sVal);
            sLeftVal = sLeftVal ?? string.Empty;
            // Power must be exactly 1 and bOff false for real digits to show; any other Power
            // value, 0.5 included, blanks the display.
            if (Power == 1 && !bOff)
            {
                // For this one component the texts "-16960" and "0" blank the display instead of
                // being shown. The comparison runs on the normalised text, so "0.0" arrives as
                // "00" and is displayed.
                if (Comp.ID == CompDen.CU_A322_DispBox_LeFMSPerf2_Den && (sVal == "-16960" || sVal == "0"))
                {
                    sVal = SetDisplayValOFF(Comp);
                }
                else
                {
                    // Fits the text to the digit count, applying zero padding, left fill and
                    // truncation.
                    sVal = LoadDisplayVal(Comp, sVal, sLeftVal, iMinDigits);
                }
            }
            else
            {
                // Blanking sends one space per pin rather than an empty string, so every digit is
                // overwritten.
                sVal = SetDisplayValOFF(Comp);
            }

            Comp.SetState(sVal);

            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                case SimCardBoardID.ID0:
                    // Always sends with keep-previous and reverse set to true, and passes the
                    // caller's decimal-point position on.
                    SendDisplaysToSimCardMB(CompPin.PinNo, sVal, true, true, iPointPos);
                    break;

                // ID4 and ID5 are the only daughter IDs accepted for displays, matching the char
                // overload.
                case SimCardBoardID.ID4:
                case SimCardBoardID.ID5:
                    SendDisplaysToDaughter(CompPin.SimCardID, CompPin.PinNo, sVal, true, true, iPointPos);
                    break;

                // Unsupported boards are logged; the component state already holds the new text.
                default:
                    OnLogMessage(this, new FsLogEventArgs(string.Format("Unsupported display board {0} in module {1}.", CompPin.SimCardID, Denomination), true));
                    break;
            }
        }

        /// <summary>
        /// Blanks a display whatever Power is. Unlike SetModDisplays, an unsupported board ID is
        /// skipped without a log entry.
        /// </summary>
        public virtual void SetModDisplaysOFF(CompDen iID)
        {
            var Comp = FindComponent(iID, CompType.DispBoard);
            if (Comp == null)
            {
                return;
            }

            IReadOnlyList<SimCardPin> CompPinList = Comp.IOPinsList;
            if (CompPinList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            // Blank text has one space per pin; a component without pins cannot reach this point
            // because of the check above.
            string sVal = SetDisplayValOFF(Comp);
            Comp.SetState(sVal);

            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                case SimCardBoardID.ID0:
                    // Point position 0 is sent, so no decimal point stays lit on the blanked
                    // display.
                    SendDisplaysToSimCardMB(CompPin.PinNo, sVal, true, true, 0);
                    break;

                case SimCardBoardID.ID4:
                case SimCardBoardID.ID5:
                    SendDisplaysToDaughter(CompPin.SimCardID, CompPin.PinNo, sVal, true, true, 0);
                    break;
            }
        }

        /// <summary>
        /// Fits text to the display width, taking one pin per digit. Example with 4 pins: "7" and
        /// iMinDigits 3 gives "007"; with sLeftVal " " it then becomes " 007"; "123456" is cut to
        /// its last four digits, "3456".
        /// </summary>
        private string LoadDisplayVal(Component oComp, string sVal, string sLeftVal, int iMinDigits)
        {
            // A null component gives empty text; SetModDisplays has already rejected null before
            // it calls this method.
            if (oComp == null)
            {
                return string.Empty;
            }

            int iPinCount = oComp.IOPinsList.Count;
            // Without pins there is no width to fit, so the text is returned as given.
            if (iPinCount <= 0)
            {
                return sVal ?? string.Empty;
            }

            sVal = sVal ?? string.Empty;
            // The minimum digit count is clamped to the range 0 to pin count: 9 with 4 pins
            // becomes 4, and -1 becomes 0.
            iMinDigits = Math.Max(0, Math.Min(iMinDigits, iPinCount));
            if (sVal.Length < iMinDigits)
            {
                sVal = sVal.PadLeft(iMinDigits, '0');
            }

            // Only the first character of sLeftVal is used as the fill character, and fill is
            // applied only when the text is still shorter than the display.
            if (!string.IsNullOrEmpty(sLeftVal) && sVal.Length < iPinCount)
            {
                sVal = sVal.PadLeft(iPinCount, sLeftVal[0]);
            }

            // Too-long text keeps its rightmost digits, since the least significant ones matter
            // most on a fixed-width display.
            if (sVal.Length > iPinCount)
            {
                // A leading minus sign is kept and the remaining width is filled from the right:
                // "-12345" on 4 pins becomes "-345". A single-pin display gets just the last
                // character.
                if (sVal[0] == '-' && iPinCount > 1)
                {
                    sVal = "-" + sVal.Substring(sVal.Length - (iPinCount - 1));
                }
                else
                {
                    sVal = sVal.Substring(sVal.Length - iPinCount);
                }
            }

            return sVal;
        }

        /// <summary>
        /// Returns one space per pin, or an empty string for a null component or one with no pins.
        /// </summary>
        private string SetDisplayValOFF(Component oComp)
        {
            int iPinCount = oComp?.IOPinsList.Count ?? 0;
            if (iPinCount <= 0)
            {
                return string.Empty;
            }

            return new string(' ', iPinCount);
        }

        /// <summary>
        /// Public lookup by ID; an ID that FindComponent does not resolve yields an empty string.
        /// </summary>
        public string SetDisplayValOFF(CompDen oCompDen)
        {
            var oComp = FindComponent(oCompDen, CompType.DispBoard);
            return SetDisplayValOFF(oComp);
        }

        /// <summary>
        /// Writes text to the explicit display position iPos rather than to the first pin's number;
        /// the first pin is used only to pick the board. Null or empty text and unknown components
        /// are ignored, and Power is not checked.
        /// </summary>
        public virtual void SetModDisplay(CompDen iID, byte iPos, string sVal)
        {
            var Comp = FindComponent(iID, CompType.DispBoard);
            if (Comp == null || string.IsNullOrEmpty(sVal))
            {
                return;
            }

            IReadOnlyList<SimCardPin> CompPinList = Comp.IOPinsList;
            if (CompPinList.Count == 0)
            {
                // The log text differs from the other display methods, but the condition is the
                // same: the component has no pins.
                OnLogMessage(this, new FsLogEventArgs("Some daughter Cards not configured properly", true));
                return;
            }

            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                case SimCardBoardID.ID0:
                    // Keeps the group's other digits and uses the default of no decimal point.
                    SendDisplayToSimCardMB(iPos, sVal, true);
                    break;

                case SimCardBoardID.ID4:
                case SimCardBoardID.ID5:
                    SendDisplayToDaughter(CompPin.SimCardID, iPos, sVal, true);
                    // Boards other than ID0, ID4 and ID5 are skipped without a log entry.
                    break;
            }
        }

        public virtual void SendServo(ServoNo iServo, byte iVal)
        {
            // Servo commands always go to daughter ID3. A false result here means only that the
            // servo daughter is missing, because SendServoToDaughter returns true once the
            // daughter exists.
            if (!SendServoToDaughter(SimCardBoardID.ID3, iServo, iVal))
            {
                OnLogMessage(this, new FsLogEventArgs("The Servo Card is unavailable or the send operation failed.", false));
            }
        }

        /// <summary>
        /// A positive value fires a short pulse, but only while Power is exactly 1; zero or a
        /// negative value drives the output off whatever Power is. A positive value with Power at
        /// any other value does nothing.
        /// </summary>
        public virtual void SendSolenoidDigOut(CompDen iID, CompType iType, float iVal, bool bReset = true)
        {
            if (iVal > 0)
            {
                if (Power == 1)
                {
                    SendShortCmd(iID, iType);
                }
            }
            else
            {
                // The off path goes through SendDigOut, which never blocks switching off, so a
                // solenoid can always be released.
                var oComp = FindComponent(iID, iType);
                SendDigOut(oComp, iVal);
            }
        }

        public virtual void SendDigOut(CompDen iID, CompType iType, float iVal)
        {
            // Looks up the component by ID and type, then uses the positive-means-ON rule of the
            // float overload.
            var oComp = FindComponent(iID, iType);
            SendDigOut(oComp, iVal);
        }

        public virtual void SendDigOut(CompDen iID, CompType iType, bool bVal)
        {
            // Looks up the component by ID and type, then sends the boolean state unchanged.
            var oComp = FindComponent(iID, iType);
            SendDigOut(oComp, bVal);
        }

        public virtual void SendDigOut(Component oComp, float iVal)
        {
            // Any value above zero is ON, so 1, 0.01 and 255 all light the output.
            SendDigOut(oComp, iVal > 0);
        }

        /// <summary>
        /// Rules: a null component is ignored, turning ON is dropped while Power is exactly 0, and
        /// turning OFF is always allowed. This is what lets SetModPowerXP clear outputs after Power
        /// has been set to 0.
        /// </summary>
        public virtual void SendDigOut(Component oComp, bool bVal)
        {
            if (oComp == null)
            {
                return;
            }

            if (bVal && Power == 0)
            {
                return;
            }

            // A component with no pins has no physical output, so it is logged by its ID.
            IReadOnlyList<SimCardPin> CompPinList = oComp.IOPinsList;
            if (CompPinList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("The output does not exist: " + oComp.ID, true));
                return;
            }
            // The first pin's board ID picks the route: ID0 is the mother board, and ID1 and ID2
            // are digital-output daughters.
            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                case SimCardBoardID.ID0:
                    SendDigOutToSimCardMB(CompPin.PinNo, bVal);
                    break;

                case SimCardBoardID.ID1:
                case SimCardBoardID.ID2:
                    SendDigOutToDaughter(CompPin.SimCardID, CompPin.PinNo, bVal);
                    break;

                // Display daughters (ID4, ID5) and the servo daughter (ID3) are not valid here and
                // are logged as unsupported.
                default:
                    OnLogMessage(this, new FsLogEventArgs(string.Format("Unsupported digital output board {0} in module {1}.", CompPin.SimCardID, Denomination), true));
                    break;
            }
        }

        /// <summary>
        /// Sends a momentary pulse on the first pin of the component. Power is not checked here,
        /// since SendSolenoidDigOut gates it, and boards other than ID0, ID1 and ID2 are skipped
        /// without a log entry.
        /// </summary>
        public virtual void SendShortCmd(CompDen iID, CompType iType)
        {
            var Comp = FindComponent(iID, iType);
            if (Comp == null)
            {
                return;
            }

            IReadOnlyList<SimCardPin> CompPinList = Comp.IOPinsList;
            if (CompPinList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("The output does not exist: " + iID, true));
                return;
            }

            SimCardPin CompPin = CompPinList[0];
            switch ((SimCardBoardID)CompPin.SimCardID)
            {
                case SimCardBoardID.ID0:
                    // The fixed argument 50 is passed to the board's SendShortCmd for every
                    // component; a missing mother board makes the call a no-op.
                    GetSimCardMB()?.SendShortCmd(CompPin.PinNo, 50);
                    break;

                case SimCardBoardID.ID1:
                case SimCardBoardID.ID2:
                    // A missing daughter, or one that is not a DigOutputsDaughter, makes this a
                    // no-op.
                    GetDigOutputsDaughter(CompPin.SimCardID)?.SendShortCmd(CompPin.PinNo, 50);
                    break;
            }
        }

        /// <summary>
        /// Gives if a module is one alpha or an alpha.
        ///  One alpha   = The module is configured in the GartevoConnect 
        ///  An alpha = The module is in alpha status and is configurated by absoult positions in the code  
        /// </summary>
        /// <param name="iID">Module id</param>
        /// <param name="iType">Componnent type</param>
        public bool IsModuleAlpha(CompDen iID, CompType iType)
        {
            // True only when the component exists and has at least one configured pin; a missing
            // component gives false rather than an exception.
            var oComp = FindComponent(iID, iType);
            return oComp != null && oComp.IOPinsList.Count > 0;
        }
        #endregion

        #region Implementation IXPGartevoModule
        /// <summary>
        /// Subscribes X-Plane connector Events
        /// </summary>
        public override void SubscribeXP()
        {
            // needs to be implemented in children Class
        }

        /// <summary>
        /// Suscribe the X-plane datarefs to receibe XP changes in the DataRef
        /// </summary>
        /// <param name="datarefElem"> DataRefElement </param>
        /// <param name="frequency"> frequency </param>
        protected override void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            // Only forwards to the base subscription, so the default frequency of -1 is handled
            // there.
            base.SubscribeXP(datarefElem, frequency);
        }

        /// <summary>
        /// Suscribe the X-plane datarefs to receibe XP changes in the DataRef
        /// </summary>
        /// <param name="datarefElem">DataRefElement</param>
        /// <param name="frequency">frequency</param>
        protected override void SubscribeXP(StringDataRefElement datarefElem, int frequency = -1)
        {
            // String datarefs take the same base path as numeric ones.
            base.SubscribeXP(datarefElem, frequency);
        }

        /// <summary>
        /// Manage SimCard Input 
        /// </summary>
        /// <param name="oPin">SimCard Input Pin</param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Forwards to the base class; derived modules override this to react to their own
            // pins.
            base.ManageSimCardDigInputXP(oPin);
        }

        /// <summary>
        /// Return the direction of a encoder
        /// return -1 counter clokwise 1 clokwise
        /// </summary>
        /// <param name="oPin">SimCard Input Pin</param>
        public int GetEncoderDir(BoardPin oPin)
        {
            // Returns 0 for a null pin and for pins not wired to an encoder's positive or negative
            // line, so ordinary switch pins can be passed in without effect.
            if (oPin == null || (oPin.ConnectedPinDen != CompPinDen.EncoderPositive && oPin.ConnectedPinDen != CompPinDen.EncoderNegative))
            {
                return 0;
            }

            // The encoder is found by the component ID wired to the pin; a missing encoder is
            // logged and counts as no movement.
            var oComp = FindEncoder(oPin.ConnectedCompID);
            if (oComp == null)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Encoder {0} was not found in module {1}.", oPin.ConnectedCompID, Denomination), false));
                return 0;
            }

            // The pin's line and current state go to the encoder, and its direction and speed
            // result is returned unchanged.
            return oComp.CalculateRotDirAndSpeed(oPin.ConnectedPinDen, oPin.State);
        }

        /// <summary>
        /// Send a command to XPlane if a encoder has been rotate
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="oPin">SimCard Input Pin</param>
        /// <param name="oIncCmd">Command used if the encoder is incrementing</param>
        /// <param name="oDecCmd">Command used if the encoder is decrementing</param>
        /// <returns>
        /// -1 Encoder Negative 
        /// -2 Encoder Negative Fast
        /// 1 Encoder Positive 
        ///2 Encoder Positive Fast 
        /// </returns>
        public int SendXP_EncCommand(CompDen iID, BoardPin oPin, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            // Each direction maps to one command of the matching kind, and the fast values -2 and
            // 2 send three. A result of 0, or any other value, sends nothing. The direction is
            // returned so callers can act on it as well.
            int iEnc = GetEncoderDir(oPin);
            switch (iEnc)
            {
                case -1:
                    moXPConnector?.SendCommand(oDecCmd);
                    break;

                // Three commands per fast detent make the simulator value move three times as far
                // as a normal detent does.
                case -2:
                    moXPConnector?.SendCommand(oDecCmd);
                    moXPConnector?.SendCommand(oDecCmd);
                    moXPConnector?.SendCommand(oDecCmd);
                    break;

                case 1:
                    moXPConnector?.SendCommand(oIncCmd);
                    break;

                case 2:
                    moXPConnector?.SendCommand(oIncCmd);
                    moXPConnector?.SendCommand(oIncCmd);
                    moXPConnector?.SendCommand(oIncCmd);
                    break;
            }
            return iEnc;
        }

        /// <summary>
        /// Sets the power activated (1.0f) or deactivated (0.0f).
        /// </summary>
        /// <param name="value">Value sent.</param>
        public override void SetModPowerXP(float value)
        {
            // Power is stored first. Only an exact 0 triggers the output sweep, and powering back
            // on does not restore outputs; each stays off until its next update.
            Power = value;
            if (Power == 0f)
            {
                // Every digital-output component of the module is driven off, not just those that
                // were lit.
                List<Component> listDigOut = FindComponents(CompClass.DigitalOutput);
                foreach (Component oDigOut in listDigOut)
                {
                    // The literal 0 converts to float rather than bool, so the float overload runs
                    // and maps it to OFF; OFF is not gated by Power, so the order after the
                    // assignment above does not matter.
                    SendDigOut(oDigOut, 0);
                }
            }
        }

        /// <summary>
        /// Send a command to XP if a toggle switch 2P has been pressed
        /// </summary>
        /// <param name="oPin">SimCardPin</param>
        /// <param name="oXplaneCmd">XPlaneCommand</param>
        /// <param name="iCoverVal">Cover value 1 (open) or 0 (closed) </param>
        /// <param name="oXplaneCmdCover">(open) or 0 (closed)</param>
        protected void SendXP_SW2P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmd, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            // Posicion ON
            if (oPin.State) //Position ON
            {
                // lo abrimos si esta cerrado
                if (iCoverVal == 1)
                {
                    // The cover command is sent before the switch command, which is sent last for
                    // every pin state. Cover value 1 with the pin ON, or 0 with the pin OFF,
                    // triggers the cover toggle; other values such as -1 skip it.
                    moXPConnector?.SendCommand(oXplaneCmdCover);
                }
            }
            else//ON
            {
                //Lo cerramos si esta abierta
                if (iCoverVal == 0)
                {
                    // Floats are compared exactly, so only a cover value of exactly 0 sends the
                    // command on this path.
                    moXPConnector?.SendCommand(oXplaneCmdCover);
                }
            }
            //Send command
            moXPConnector?.SendCommand(oXplaneCmd);
        }

        /// <summary>
        /// Send a command to XP if a toggle switch 2P has been pressed
        /// </summary>
        /// <param name="oPin">SimCardPin</param>
        /// <param name="oXplaneCmd1">Position OFF</param>
        /// <param name="oXplaneCmd2">Position ON</param>
        /// <param name="iCoverVal">Cover value 1 (open) or 0 (closed) </param>
        /// <param name="oXplaneCmdCover">(open) or 0 (closed)</param>
        protected void SendXP_SW2P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            // Posicion ON
            if (!oPin.State)
            {
                // lo cerramos si esta abierta
                if (iCoverVal == 0)
                {
                    // On the OFF path the cover command goes first and the OFF command second.
                    moXPConnector?.SendCommand(oXplaneCmdCover);
                }
                moXPConnector?.SendCommand(oXplaneCmd1);   //Envia el SimConnect event
            }
            else //Posicion ON
            {
                // On the ON path the order is reversed: the ON command goes first, and the cover
                // command follows only when the cover value is exactly 1.
                moXPConnector?.SendCommand(oXplaneCmd2);
                // Lo abrimos si es que esta cerrado
                if (iCoverVal == 1)
                {
                    moXPConnector?.SendCommand(oXplaneCmdCover);
                }
            }
        }

        /// <summary>
        /// Send a command to XP if a toggle switch 3P has been pressed
        /// </summary>
        /// <param name="oPin">SimCardPin</param>
        /// <param name="oXplaneCmdUp">Position Up</param>
        /// <param name="oXplaneCmdDn">Position Down</param>
        protected void SendXP_SW3P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn)
        {
            // The pin that changed identifies the throw. A CompOnDown pin going false sends Up and
            // going true sends Down; a CompOnUp pin going false sends Down and going true sends
            // Up. Pins of any other kind send nothing.
            switch (oPin.ConnectedPinDen)
            {
                // Position Up
                case CompPinDen.CompOnDown:
                    //Position UP
                    if (!oPin.State)
                    {
                        moXPConnector?.SendCommand(oXplaneCmdUp);    //Envia el SimConnect event
                    }
                    else //Position Down
                    {
                        moXPConnector?.SendCommand(oXplaneCmdDn);    //Envia el SimConnect event
                    }
                    break;

                // Position Down
                case CompPinDen.CompOnUp:
                    //Position Down
                    if (!oPin.State)
                    {
                        moXPConnector?.SendCommand(oXplaneCmdDn);    //Envia el SimConnect event
                    }
                    else //Position UP
                    {
                        moXPConnector?.SendCommand(oXplaneCmdUp);    //Envia el SimConnect event
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// Send a command to XP if a toggle switch 3P has been pressed
        /// </summary>
        /// <param name="oPin">SimCardPin</param>
        /// <param name="oXplaneCmdUp">Position Up</param>
        /// <param name="oXplaneCmdDn">Position Down</param>
        /// <param name="iCoverVal">Cover value 1 (open) or 0 (closed)</param>
        /// <param name="oXplaneCmdCover">Cover command</param>
        protected void SendXP_SW3P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            // Same mapping as the plain three-position version, with cover handling added. On the
            // down throw the cover command comes first when the cover value is 0; when the switch
            // leaves that throw, Down is sent first and the cover command follows when the value
            // is 1.
            switch (oPin.ConnectedPinDen)
            {
                // posictio UP just cick it
                case CompPinDen.CompOnDown:
                    //Position UP
                    if (!oPin.State)
                    {
                        // Moving off the down-connected pin sends only Up; the cover is not
                        // touched on this path.
                        moXPConnector?.SendCommand(oXplaneCmdUp);    //Envia el SimConnect event
                    }
                    else //Position Down
                    {
                        //if cover is CLOSED it opens and wait for the signal
                        if (iCoverVal == 0)
                        {
                            moXPConnector?.SendCommand(oXplaneCmdCover);
                        }
                        //also need to send switch command
                        moXPConnector?.SendCommand(oXplaneCmdDn);    //Envia el SimConnect event
                    }
                    break;

                // position down is activated by other triggered command
                case CompPinDen.CompOnUp:
                    //Position Down
                    if (!oPin.State)
                    {
                        moXPConnector?.SendCommand(oXplaneCmdDn);    //Envia el SimConnect event
                        if (iCoverVal == 1)
                        {
                            moXPConnector?.SendCommand(oXplaneCmdCover);
                        }
                    }
                    else //Position UP
                    {
                        // Moving onto the up-connected pin sends the cover command first if the
                        // value is 0, then Up.
                        if (iCoverVal == 0)
                        {
                            moXPConnector?.SendCommand(oXplaneCmdCover);
                        }
                        moXPConnector?.SendCommand(oXplaneCmdUp);    //Envia el SimConnect event
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// Syncro HW and XP in ToggleSwitch 2P
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iSwitchVal">DataRef Value</param>
        /// <param name="oXplaneCmd">XPlaneCommand</param>
        /// <param name="bNegLogic">Reverse Logic </param>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iVal, XPlaneCommand oXplaneCmd, bool bNegLogic = false)
        {
            try
            {
                // Uses the same command for both directions and selects hardware-to-simulator
                // mode.
                SyncroHW_Switch2P_WithXplane(iID, iVal, oXplaneCmd, oXplaneCmd, bNegLogic, true);
            }
            catch (Exception)
            {
                // The catch rethrows unchanged, so exceptions reach the caller as they were.
                throw;
            }
        }

        /// <summary>
        /// Sends the update value of a switch to x plane
        /// </summary>
        /// <param name="iID">The identifier.</param>
        /// <param name="iVal">The i value.</param>
        /// <param name="oXplaneCmd1">The oXplane command1.</param>
        /// <param name="oXplaneCmd2">The oXplane command2.</param>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iVal, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, bool bNegLogic = false, bool bIsHwSwSyncro = true)
        {
            //iXplanePos Is HW syncro
            try
            {
                // The lock serialises every synchronisation method that shares thisLock, so the
                // command sequences of two calls are never interleaved.
                lock (thisLock)
                {
                    var oHWSwitch = FindComponent(iID, CompType.HWSwitch);

                    // When IsON() is false, the command is sent only if the simulator value
                    // disagrees with that hardware state; the exact value needed depends on
                    // bNegLogic and the sync direction.
                    if (!oHWSwitch.IsON())  // Esta en ON
                    {
                        if (!bNegLogic)
                        {
                            // Without negative logic, hardware-to-simulator mode needs a value of
                            // 1 and simulator-to-hardware mode needs 0 before the first command is
                            // sent. Example: IsON() false, bNegLogic false, bIsHwSwSyncro true and
                            // iVal 1 send the first command once.
                            if (bIsHwSwSyncro) //HW-SW syncro
                            {
                                if (iVal == 1)
                                {
                                    moXPConnector?.SendCommand(oXplaneCmd1);
                                }
                            }
                            else // SW->HW syncro
                            {
                                if (iVal == 0)
                                {
                                    moXPConnector?.SendCommand(oXplaneCmd1);
                                }
                            }
                        }
                        else
                        {
                            // With negative logic, the direction flag is not consulted and only a
                            // value of exactly 0 sends the command.
                            if (iVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                        }
                    }
                    else // Esta en OFF
                    {
                        // When IsON() is true, the second command is sent for 0 in positive logic
                        // or for 1 in negative logic; the direction flag is not consulted here.
                        if (!bNegLogic)
                        {
                            if (iVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                        else
                        {
                            if (iVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in ToggleSwitch 2P
        /// If the Switch has a cover this function manages it
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iSwitchVal">ToggleSwitch value</param>
        /// <param name="oXplaneCmd"> oXplaneCmd</param>
        /// <param name="iXplaneCoverVal">Cover Value</param>
        /// <param name="oXplaneCmdCover">XPlaneCommand Cover</param>
        /// <param name="bIsHwSwSyncro">If HW-SW syncro true if false SW-HW syncro is selected</param>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iSwitchVal, XPlaneCommand oXplaneCmd, float iCoverVal, XPlaneCommand oXplaneCmdCover, bool bIsHwSwSyncro = true)
        {
            //iXplanePos Is HW syncro
            try
            {
                // Reuses one command for both directions of the cover-aware variant below.
                SyncroHW_Switch2P_WithXplane(iID, iSwitchVal, oXplaneCmd, oXplaneCmd, iCoverVal, oXplaneCmdCover, bIsHwSwSyncro);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <param name="iID">Component ID</param>
        /// <param name="iSwitchVal">ToggleSwitch value</param>
        /// <param name="oXplaneCmd1"> oXplaneCmd SW Off</param>
        /// <param name="oXplaneCmd2"> oXplaneCmd SW On</param>
        /// <param name="iCoverVal">Cover Value</param>
        /// <param name="oXplaneCmdCover">XPlaneCommand Cover</param>
        /// <param name="bIsHwSwSyncro">If HW-SW syncro true if false SW-HW syncro is selected</param>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iSwitchVal, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, float iCoverVal, XPlaneCommand oXplaneCmdCover, bool bIsHwSwSyncro = true)
        {

            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    var oHWSwitch = FindComponent(iID, CompType.HWSwitch);
                    // The value needed to act depends only on the hardware state and the sync
                    // direction, and the cover command is always sent before the switch command.
                    if (!oHWSwitch.IsON())  // Esta en ON
                    {
                        if (bIsHwSwSyncro)   //HW->SW syncro
                        {
                            // Hardware-to-simulator with IsON() false acts on a switch value of 0:
                            // the cover command is sent first if the cover value is 0, then the
                            // first command.
                            if (iSwitchVal == 0)
                            {
                                if (iCoverVal == 0) //Cerrado
                                {
                                    moXPConnector?.SendCommand(oXplaneCmdCover);
                                }
                                moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                        }
                        else // SW->HW syncro
                        {
                            // Simulator-to-hardware with IsON() false acts on a switch value of 1
                            // instead, with the same cover-first order.
                            if (iSwitchVal == 1)
                            {
                                if (iCoverVal == 0) //Cerrado
                                {
                                    moXPConnector?.SendCommand(oXplaneCmdCover);
                                }
                                moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                        }
                    }
                    else // Esta en OFF
                    {
                        if (bIsHwSwSyncro)   //HW->SW syncro
                        {
                            // With IsON() true, hardware-to-simulator acts on 1; the cover command
                            // is sent here only when the cover value is 1, then the second
                            // command.
                            if (iSwitchVal == 1)
                            {
                                //Closen
                                if (iCoverVal == 1)
                                {
                                    moXPConnector?.SendCommand(oXplaneCmdCover);
                                }
                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                        else // SW->HW syncro
                        {
                            // Simulator-to-hardware with IsON() true acts on 0, using the same
                            // cover rule.
                            if (iSwitchVal == 0)
                            {
                                //Closen
                                if (iCoverVal == 1)
                                {
                                    moXPConnector?.SendCommand(oXplaneCmdCover);
                                }
                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in ToggleSwitch 3P if it has a capture cover
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iCapSwVal">ToggleSwitch value</param>
        /// <param name="oXplaneCmd">XPInCommand</param>
        /// <param name="bNegLogic">Logic type</param>
        protected void SyncroHW_Switch3PCap_WithXplane(CompDen iID, float iCapSwVal, XPlaneCommand oXplaneCmd, bool bNegLogic = false)
        {
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    CompPinDen enmCU_Swpos = CompPinDen.CompOnDown;
                    // The component must exist and be a ToggleSwitch; otherwise the cast or the
                    // call throws and the rethrow passes the exception on.
                    CompPin oCompPin = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos();
                    if (oCompPin != null)
                    {
                        // The position is taken from the pin's den, but a pin whose State is true
                        // is treated as CompOn, and a switch with no position pin also counts as
                        // CompOn.
                        enmCU_Swpos = oCompPin.Den;
                        if (oCompPin.State)
                        {
                            enmCU_Swpos = CompPinDen.CompOn;
                        }
                    }
                    else
                    {
                        //never has to happen!
                        enmCU_Swpos = CompPinDen.CompOn;
                    }

                    // One command is sent when the position and the value match: CompOnDown with
                    // 0, CompOn with 1, or CompOnUp with 1. Any other pairing, or any other den,
                    // sends nothing.
                    switch (enmCU_Swpos)
                    {
                        //Lo mismo here in one alpha the switch position is manage for close position
                        //bAbrireManually
                        case CompPinDen.CompOnDown:
                            if (iCapSwVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd);
                            }
                            break;

                        //Esto en one alpha esat config ManageSim con la posicion de close abierta
                        case CompPinDen.CompOn:
                            if (iCapSwVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd);
                            }
                            break;

                        //Lo mismo here in one alpha the switch position is manage for close position
                        //bAbrireManually
                        case CompPinDen.CompOnUp:
                            if (iCapSwVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmd);
                            }
                            break;
                    }
                }
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in a rotary
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iCuXP_RotPos">DataRef Value</param>
        /// <param name="oClockCmd">XPlaneCommand Clock position</param>
        /// <param name="oAntiClockCmd">XPlaneCommand Anti Clock position</param>
        // SyncroHW_Rotary_WithXplane
        protected void SyncroHW_Rotary_WithXplane(CompDen iID, float iCuXP_RotPos, XPlaneCommand oClockCmd, XPlaneCommand oAntiClockCmd, bool bByTag = false)
        {
            int iCuHW_RotPos = 0;
            try
            {
                // The hardware position comes from the ON pin, read either as its Tag converted to
                // an integer or as its pin number; with no pin ON it stays 0.
                var oHWRot = FindComponent(iID, CompType.RotSWDigMultiSmall);
                if (bByTag)
                {
                    // por SC_Pin.Tag
                    if (oHWRot.FindPinON() != null)
                    {
                        // The Tag must convert to an integer, or Convert.ToInt32 throws and the
                        // exception is rethrown.
                        iCuHW_RotPos = Convert.ToInt32(oHWRot.FindPinON().Tag);
                    }
                }
                else
                {
                    // por SC_PinNumber
                    if (oHWRot.FindPinON() != null)
                    {
                        iCuHW_RotPos = oHWRot.FindPinON().PinNo;
                    }
                }

                // Only one step is sent per call: clockwise when the hardware is above the
                // simulator value, anticlockwise when below, and nothing when they are equal.
                // Reaching a distant position takes further calls.
                if (iCuHW_RotPos > iCuXP_RotPos)
                {
                    moXPConnector?.SendCommand(oClockCmd);
                }
                else if (iCuHW_RotPos < iCuXP_RotPos)
                {
                    moXPConnector?.SendCommand(oAntiClockCmd);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region SyncroHW_Switch3P_WithXplane
        /// <summary>
        /// Syncro  HW and XP in a Switch3P with a cover
        /// </summary>
        /// <param name="iSwVal">ToggleSwitch value</param>
        /// <param name="oPin">SimCard Pin</param>
        /// <param name="oXplaneCmdUp">XPlaneCommand Up</param>
        /// <param name="oXplaneCmdDn">XPlaneCommand Down</param>
        /// <param name="bNegLogic">Logic type</param>
        /// <param name="iCoverVal">Cover value</param>
        /// <param name="oXplaneCmdCover">XPlaneCommand Cover</param>
        private void SyncroHW_Cover_Pos_Case1(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    //CAUTION; Only works if we have Switch_Up and Switch_Down (3P) and Switch_On (2P)

                    CompPinDen enmSwitchPos = oPin.ConnectedPinDen;
                    // A pin whose State is true is taken as the middle CompOn position; otherwise
                    // the pin's den gives Up or Down.
                    if (oPin.State)
                    {
                        enmSwitchPos = CompPinDen.CompOn;
                    }

                    switch (enmSwitchPos)
                    {
                        // In the down position the cover command is sent first when the cover
                        // value is 0. Then -1 and 0 send one Down, and 1 sends two Downs; negative
                        // logic swaps these for Ups.
                        case CompPinDen.CompOnDown:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        //On
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        // In the middle position the cover command is sent first when the cover
                        // value is 0. Then -1 sends Up, 0 sends nothing and 1 sends Down; negative
                        // logic swaps the direction.
                        case CompPinDen.CompOn:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 0:
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        // In the up position -1 sends two Ups, 0 sends one Up and 1 sends nothing;
                        // negative logic uses Down instead. The cover command is sent afterwards
                        // when the cover value is 1.
                        case CompPinDen.CompOnUp:
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    break;
                            }
                            if (iCoverVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in a Switch3P
        /// </summary>
        /// <param name="iSwVal">ToggleSwitch value</param>
        /// <param name="oPin">SimCard Pin</param>
        /// <param name="oXplaneCmdUp">XPlaneCommand Up</param>
        /// <param name="oXplaneCmdDn">XPlaneCommand Down</param>
        /// <param name="bNegLogic">Logic type</param>
        private void SyncroHW_SW3P_Pos_Case1(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    //CAUTION; Only works if we have Switch_Up and Switch_Down (3P) and Switch_On (2P)

                    CompPinDen enmSwitchPos = oPin.ConnectedPinDen;
                    // A pin whose State is true is taken as the middle CompOn position; otherwise
                    // the pin's den gives the throw.
                    if (oPin.State)
                    {
                        enmSwitchPos = CompPinDen.CompOn;
                    }

                    switch (enmSwitchPos)
                    {
                        // In the down position the cover command is sent first when the cover
                        // value is 0. Then 0 and 1 send one Down, and -1 sends nothing; negative
                        // logic uses Up.
                        case CompPinDen.CompOnDown:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    break;

                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        // In the middle position the cover command is sent first when the cover
                        // value is 0. Then -1 sends Up, 1 sends Down and 0 sends nothing; negative
                        // logic swaps the direction.
                        case CompPinDen.CompOn:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 0:
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        // In the up position -1 and 0 send one Up and 1 sends nothing, with Down
                        // under negative logic. The cover command follows when the cover value is
                        // 1, so on this side the switch moves before the cover.
                        case CompPinDen.CompOnUp:
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    break;
                            }
                            // A cover value of -1, the default of SyncroHW_Switch3P_WithXplane,
                            // matches neither 0 nor 1, so no cover command is sent.
                            if (iCoverVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in a Switch3P
        /// </summary>
        /// <param name="iSwVal">ToggleSwitch value</param>
        /// <param name="oPin">SimCard Pin</param>
        /// <param name="oXplaneCmdUp">XPlaneCommand Up</param>
        /// <param name="oXplaneCmdDn">XPlaneCommand Down</param>
        /// <param name="bNegLogic">Logic type</param>
        private void SyncroHW_SW3P_Pos_Case3(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    //CAUTION; Only works if we have Switch_Up and Switch_Down (3P) and Switch_On (2P)

                    CompPinDen enmSwitchPos = oPin.ConnectedPinDen;
                    if (oPin.State)
                    {
                        enmSwitchPos = CompPinDen.CompOn;
                    }

                    switch (enmSwitchPos)
                    {
                        // Same structure as Case1 with the opposite directions. In the down
                        // position -1 and 1 send one Up and 0 sends nothing, with Down under
                        // negative logic; the cover command is sent first when the cover value is
                        // 0.
                        case CompPinDen.CompOnDown:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 0:
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;
                            }
                            break;

                        // In the middle position -1 sends Down, 1 sends Up and 0 sends nothing,
                        // with the opposite direction under negative logic.
                        case CompPinDen.CompOn:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 0:
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;
                            }
                            break;

                        // In the up position -1 sends two Downs, 0 sends one Down and 1 sends
                        // nothing, with Up under negative logic; the cover command follows when
                        // the cover value is 1.
                        case CompPinDen.CompOnUp:
                            switch (iSwVal)
                            {
                                //Off
                                case -1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 1:
                                    break;
                            }
                            if (iCoverVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in a Switch3P
        /// </summary>
        /// <param name="iSwVal">ToggleSwitch value</param>
        /// <param name="oPin">SimCard Pin</param>
        /// <param name="oXplaneCmdUp">XPlaneCommand Up</param>
        /// <param name="oXplaneCmdDn">XPlaneCommand Down</param>
        /// <param name="bNegLogic">Logic type</param>
        private void SyncroHW_SW3P_Pos_Case2(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    //CAUTION; Only works if we have Switch_Up and Switch_Down (3P) and Switch_On (2P)

                    CompPinDen enmSwitchPos = oPin.ConnectedPinDen;
                    // Only a pin whose State is false keeps its own den, so the tagged positions
                    // below are reached only in that case.
                    if (oPin.State)
                    {
                        enmSwitchPos = CompPinDen.CompOn;
                    }

                    // This variant reads simulator values 0, 1 and 2; a value of -1 sends nothing
                    // in any position.
                    switch (enmSwitchPos)
                    {
                        // In the down position the cover command is sent first when the cover
                        // value is 0. Then 0 sends Up, 1 sends Down and 2 sends two Ups; negative
                        // logic swaps each direction.
                        case CompPinDen.CompOnDown:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //Down
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 2:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;
                            }
                            break;

                        // In the middle position 0 sends Down, 1 sends nothing and 2 sends Up,
                        // with the opposite direction under negative logic.
                        case CompPinDen.CompOn:
                            //Cerrado
                            if (iCoverVal == 0)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            switch (iSwVal)
                            {
                                //on
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 1:
                                    break;

                                case 2:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;
                            }
                            break;

                        //Tagged at +210 for DelCalls
                        case CompPinDen.TaggedPos4:
                            // TaggedPos4 sends Down for 0 and Up for 2, with the opposite under
                            // negative logic; the cover is never touched in the tagged positions.
                            switch (iSwVal)
                            {
                                //Union
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 1:
                                    break;

                                case 2:
                                    //Derecha to GEN. Left
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;
                            }
                            break;

                        //Tagged at +190 for DelCalls
                        case CompPinDen.TaggedPos5:
                            // TaggedPos5 uses the opposite direction from TaggedPos4: Up for 0 and
                            // Down for 2, and nothing for 1.
                            switch (iSwVal)
                            {
                                //Union
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    break;

                                case 2:
                                    //Derecha to GEN. Left
                                    //HF will manage it!
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        //Tagged at +170 for DelCalls
                        case CompPinDen.TaggedPos6:
                            // TaggedPos6 behaves exactly like TaggedPos5.
                            switch (iSwVal)
                            {
                                //Union
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    break;

                                case 2:
                                    //Derecha to GEN. Left
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            break;

                        // In the up position 0 sends Up, while 1 and 2 both send Down, with the
                        // opposite under negative logic. The cover command follows when the cover
                        // value is 1.
                        case CompPinDen.CompOnUp:
                            switch (iSwVal)
                            {
                                //Off
                                case 0:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    break;

                                case 1:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;

                                case 2:
                                    if (bNegLogic)
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    }
                                    else
                                    {
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    }
                                    break;
                            }
                            if (iCoverVal == 1)
                            {
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Syncro HW and XP in a Switch3P
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iSwVal">ToggleSwitch value</param>
        /// <param name="oXplaneCmdUp">XPlaneCommand Up</param>
        /// <param name="oXplaneCmdDn">XPlaneCommand Down</param>
        /// <param name="bNegLogic">Logic type</param>
        /// <param name="iCase">Selectin type</param>
        /// <param name="iCoverVal">Cover value</param>
        /// <param name="oXplaneCmdCover">XPlaneCommand Cover</param>
        protected void SyncroHW_Switch3P_WithXplane(CompDen iID, float iSwVal, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic = false, byte iCase = 1, float iCoverVal = -1, XPlaneCommand oXplaneCmdCover = null)
        {
            BoardPin Pin = null;
            CompPin oCompPin = null;

            try
            {
                // The component must exist and be a ToggleSwitch, or the cast or call throws and
                // the exception is rethrown.
                oCompPin = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos();
                if (oCompPin != null)
                {
                    // The switch's current pin den, state, function and tag are copied into a
                    // BoardPin, which is the form the case helpers take.
                    Pin = new BoardPin(oCompPin.Den, oCompPin.State, oCompPin.Function, oCompPin.Tag);
                }
                else
                {
                    // A switch with no position pin gets an empty BoardPin, so the helpers see no
                    // matching den and send nothing unless its State is true.
                    Pin = new BoardPin(); // empty pin , no function (SM_None)
                }

                // Only case values 1, 2 and 3 dispatch; any other value returns without sending.
                // With the defaults (case 1, cover value -1, null cover command) no cover command
                // is ever sent.
                switch (iCase)
                {
                    case 1:
                        SyncroHW_SW3P_Pos_Case1(iSwVal, Pin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;

                    case 2:
                        SyncroHW_SW3P_Pos_Case2(iSwVal, Pin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;

                    case 3:
                        SyncroHW_SW3P_Pos_Case3(iSwVal, Pin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Syncro HW and XP in a Rotary Encoder
        /// </summary>
        /// <param name="iID">Component ID</param>
        /// <param name="iVal">Value of the rotar</param>
        /// <param name="oIncCmd">Increment command</param>
        /// <param name="oDecCmd">Decrement command</param>
        // SyncroHW_Rot_WithXplane
        protected bool SyncroHW_RotWithXplane(CompDen iID, float iVal, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd, bool bByTag = false)
        {
            int iCuHW_RotPos = 0;
            bool okPos = true;
            try
            {
                // Shares thisLock with the other synchronisation methods.
                lock (thisLock)
                {
                    // The hardware position comes from the ON pin, by Tag or by pin number. With
                    // no pin ON, okPos becomes false, nothing is sent and false is returned.
                    Component oComp = FindComponent(iID, CompType.RotSWDigMultiSmall);

                    if (bByTag)
                    {
                        // por ComponentPin.Tag
                        if (oComp.FindPinON() != null)
                        {
                            iCuHW_RotPos = Convert.ToInt32(oComp.FindPinON().Tag);
                        }
                        else
                        {
                            okPos = false;
                        }
                    }
                    else
                    {
                        // por ComponentPinNumber
                        if (oComp.FindPinON() != null)
                        {
                            iCuHW_RotPos = oComp.FindPinON().PinNo;
                        }
                        else
                        {
                            okPos = false;
                        }
                    }

                    if (okPos)
                    {
                        // Sends one command per step of difference. Example: hardware 2 and
                        // simulator 5 send three decrement commands; hardware 6 and simulator 4
                        // send two increment commands; equal values fall through to the second
                        // loop and send none.
                        if (iCuHW_RotPos < iVal)
                        {
                            // The loop bound is a float, so a fractional simulator value rounds up
                            // the step count: simulator 3.5 against hardware 2 gives a bound of
                            // 1.5 and sends two commands.
                            for (int n = 0; n < (iVal - iCuHW_RotPos); n++)
                            {
                                moXPConnector?.SendCommand(oDecCmd);
                            }
                        }
                        else
                        {
                            for (int n = 0; n < (iCuHW_RotPos - iVal); n++)
                            {
                                moXPConnector?.SendCommand(oIncCmd);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return okPos;
        }

        /// <summary>
        /// Syncro HW and XP in a RotaryOneAlpha
        /// </summary>
        /// <param name="oPin">SimCard Pin</param>
        /// <param name="oIncCmd">Increment command</param>
        /// <param name="oDecCmd">Decrement command</param>
        protected void SendXP_RotPos(BoardPin oPin, float iPrevBankPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            // Acts only on a pin whose State is false. The target position is the pin's Tag, and
            // the start is the previous position the caller passes by value, so the caller must
            // track the new position itself.
            try
            {
                //RotaryOneAlpha
                if (!oPin.State)
                {
                    // por SC_Pin.Tag

                    int iRotPos = Convert.ToInt32(oPin.Tag);
                    // iRotPos > iPrevBankPos  =>> Familiar.oHWBankPos  >  Captain.c660_active_bank
                    // incrementamos familiar.oHWBankPos  con los clicks que sean necesarios hasta alcanzar el valor de Captain.c660_active_bank 
                    if (iRotPos > iPrevBankPos)
                    {
                        // Example: Tag 4 with a previous position of 1 sends three increment
                        // commands; Tag 1 with 4 sends three decrements, and equal values send
                        // none.
                        for (int n = 0; n < (iRotPos - iPrevBankPos); n++)
                        {
                            moXPConnector?.SendCommand(oIncCmd);
                        }
                    }
                    else
                    {
                        for (int n = 0; n < (iPrevBankPos - iRotPos); n++)
                        {
                            moXPConnector?.SendCommand(oDecCmd);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        //BankPosChanged
        protected void SendXP_RotPos2(BoardPin oPin, ref float iCuXP_RotPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            try
            {
                // Acts only on a pin whose State is false; the target position comes from the
                // pin's Tag.
                if (!oPin.State)
                {
                    // por SC_Pin.Tag

                    int iRotPos = Convert.ToInt32(oPin.Tag);

                    if (iRotPos > iCuXP_RotPos)
                    {
                        // Each command moves the caller's ref value by one, so after the call it
                        // holds the position the simulator was stepped to. Example: 2.5 toward Tag
                        // 4 sends two commands and leaves 4.5.
                        while (iCuXP_RotPos < iRotPos)
                        {
                            moXPConnector?.SendCommand(oIncCmd);
                            iCuXP_RotPos = iCuXP_RotPos + 1;
                        }
                    }
                    else
                    {
                        // The downward loop mirrors the upward one, decrementing the ref value
                        // once per command until it is no longer above the target.
                        while (iCuXP_RotPos > iRotPos)
                        {
                            moXPConnector?.SendCommand(oDecCmd);
                            iCuXP_RotPos = iCuXP_RotPos - 1;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SendXP_RotPos2(CompDen iID, float iCuXP_RotPos, XPlaneCommand oClockCmd, XPlaneCommand oAntiClockCmd, bool bByTag = false)
        {
            // Here the hardware position comes from the component's ON pin, and the simulator
            // position is a by-value float, so the counting changes only a local copy.
            int iRotPos = 0;
            try
            {
                // iRotPos = HW pos
                // iCuXP_RotPos=XPlaneRotpos 
                Component oComp = FindComponent(iID, CompType.RotSWDigMultiSmall);
                // In tag mode, no ON pin leaves the position at 0, and the loops then step the
                // simulator toward 0.
                if (bByTag)
                {
                    // por ComponentPin.Tag
                    if (oComp.FindPinON() != null)
                    {
                        iRotPos = Convert.ToInt32(oComp.FindPinON().Tag);
                    }
                }
                else
                {
                    // por ComponentPinNumber
                    iRotPos = oComp.FindPinON().PinNo;
                }

                if (iRotPos > iCuXP_RotPos)
                {
                    // Commands continue until the local simulator position reaches or passes the
                    // hardware position; a fractional start can overshoot by less than one step.
                    while (iCuXP_RotPos < iRotPos)
                    {
                        moXPConnector?.SendCommand(oClockCmd);
                        iCuXP_RotPos++;
                    }
                }
                else
                {
                    while (iCuXP_RotPos > iRotPos)
                    {
                        moXPConnector?.SendCommand(oAntiClockCmd);
                        iCuXP_RotPos--;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Used NO!?
        /// </summary>
        /// <param name="oPin">SimCard pin</param>
        /// <param name="iCuXP_RotPos">Xplane Datarefs</param>
        /// <param name="oIncCmd">Clockwise incr XPlane Value</param>
        /// <param name="oDecCmd">Counterclockwise decr XPlane Value</param>
        protected void SendXP_RotPos3(BoardPin oPin, ref float iCuXP_RotPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            try
            {
                // Moves at most one step per call toward the pin's Tag and updates the ref
                // position by one to match, so reaching a distant target takes repeated calls.
                if (!oPin.State)
                {
                    int iRotPos = Convert.ToInt32(oPin.Tag);
                    // RECIBE
                    if (iRotPos > iCuXP_RotPos)
                    {
                        moXPConnector?.SendCommand(oIncCmd);
                        iCuXP_RotPos = iCuXP_RotPos + 1;
                    }
                    else if (iRotPos < iCuXP_RotPos)
                    {
                        moXPConnector?.SendCommand(oDecCmd);
                        iCuXP_RotPos = iCuXP_RotPos - 1;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region IFsGartevoModule comunication to Core Cards
        /// <summary>
        /// Copies the state of a changed SimCard pin into the matching pin of the connected
        /// component. A null input or pin is ignored; a missing component or pin is logged at the
        /// non-error level and ignored.
        /// </summary>
        public void UpdateCompState(DigInput oInput)
        {
            var oSCPin = oInput?.SC_Pin;
            if (oSCPin == null)
            {
                return;
            }

            // The component is found by both the connected ID and the connected type, so a pin
            // whose ID is wired to a different type is not found.
            var oComp = FindComponent(oSCPin.ConnectedCompID, oSCPin.ConnectedCompType);
            if (oComp == null)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Component {0}/{1} was not found in module {2}.", oSCPin.ConnectedCompID, oSCPin.ConnectedCompType, Denomination), false));
                return;
            }

            // The pin is checked first, so SetPinState is only called for a den the component
            // actually has.
            if (oComp.FindPinByDen(oSCPin.ConnectedPinDen) == null)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Pin {0} was not found in component {1}.", oSCPin.ConnectedPinDen, oSCPin.ConnectedCompID), false));
                return;
            }

            oComp.SetPinState(oSCPin.ConnectedPinDen, oSCPin.State);
        }


        #endregion

        /// <summary>
        /// UnSubscribe the X-plane receibe XP changes in the DataRef
        /// </summary>
        public virtual void UnSubscribeXP()
        {
            // Every dataref name stored in DataRefsDictionary is unsubscribed, one call each.
            foreach (string sCuDataRef in DataRefsDictionary.Values)
            {
                UnSubscribeXP(sCuDataRef);
            }
        }

        #endregion

        #region Implementation IPMDGModule

        /// <summary>
        /// Receibes the change on the milicode of the simulator to syncro it with the module HW 
        /// The code is on a separated class because it was specific of the PMDG737M
        /// </summary>
        public override void SyncroSimAndPMDG()
        {
            // Only forwards to the base implementation.
            base.SyncroSimAndPMDG();
        }

        /// <summary>
        /// Receives the resulto from receibe PMDG_Item from the Server
        /// The milicode  is on a separated class because it was specific of the PMDG737M
        /// </summary>
        /// <param name="sField">PMDG field</param>
        /// <param name="sVal">PMDG new value</param>
        /// <param name="AllPmdgData">List of all PmdgData received from the server</param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The list reference is stored for derived modules and is not forwarded to the base
            // call; passing no list leaves the field null.
            AllPmdgDataList = AllPmdgData;
            base.ReceivePmdgDataFromFS2020Server(sField, sVal);
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Only forwards to the base implementation.
            base.ManageSimCardDigInputFS2020(oPin);
        }

        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar sField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            // Same pattern as the PMDG path: the list is kept here and only the field and value go
            // to the base call.
            AllSimConnectDataList = AllSimConnectData;
            base.ReceiveSimConnectDataFromFS2020Server(sField, sVal);
        }

        #region SimCards

        /// <summary>
        /// Raises a PMDG event to move the simulator rotary to the hardware position, and only when
        /// the two differ.
        /// </summary>
        protected void SyncroSC_RotPos(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt, bool bReverse, bool bByTag = false)
        {
            uint iPMDG_RotPos = 0;
            // The simulator text must parse into the byte range 0 to 255, or Convert.ToByte throws
            // before the try block is entered.
            byte iHW_RotPos = Convert.ToByte(sCuPMDG_RotPos);
            uint iNewSwPos = 0;
            try
            {
                // The ON pin of the hardware rotary supplies its position, by Tag or by pin
                // number, and the value is held in iPMDG_RotPos despite its name; with no pin ON
                // it stays 0.
                Component oComp = FindComponent(iID, CompType.RotSWDigMultiSmall);
                if (bByTag)
                {
                    // por ComponentPin.Tag
                    if (oComp.FindPinON() != null)
                    {
                        iPMDG_RotPos = Convert.ToByte(oComp.FindPinON().Tag);
                    }
                }
                else
                {
                    // por ComponentPinNumber
                    if (oComp.FindPinON() != null)
                    {
                        iPMDG_RotPos = oComp.FindPinON().PinNo;
                    }
                }

                // Reverse mode counts from the far end: with 5 pins and pin 2 ON the target is 3.
                // Normal mode is zero-based: pin 2 gives 1.
                if (bReverse)
                {
                    iNewSwPos = ((uint)oComp.IOPinsList.Count) - iPMDG_RotPos;
                }
                else if (iPMDG_RotPos > 0)
                {
                    iNewSwPos = iPMDG_RotPos - 1;
                }
                else
                {
                    // In normal mode a position of 0, which covers the case of no pin ON, raises
                    // no event.
                    return;
                }

                // tienen que ser distintos siempre ok
                if (iHW_RotPos != iNewSwPos)
                {
                    // The event is raised only when the computed position differs from the
                    // simulator's, so a matching rotary sends nothing.
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iNewSwPos));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SyncroSC_RotPos(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt)
        {
            // The simulator text is parsed to a byte, so "300" or non-numeric text throws before
            // the event is raised.
            byte iCu_Val = Convert.ToByte(sCuPMDG_RotPos);
            uint iNewSwPos = 0;
            try
            {
                FindComponent(iID, CompType.RotSWDigMultiSmall);
                iNewSwPos = iCu_Val;
                // The parsed value is sent unchanged as the event value, and the event is always
                // raised.
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iNewSwPos));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps a three-position pin to 10000, 20000 or 5000, the first two being the same values
        /// SendSC_EncoderEvt uses for its two directions. In case 1, CompOnDown going false gives
        /// 10000 and CompOnUp going false gives 20000; case 2 swaps them. A true state or a CompOn
        /// pin gives 5000, and anything else gives 0.
        /// </summary>
        public uint SetValSC_ToggleSW_3P_NON(BoardPin oPin, byte iCase = 1)
        {
            uint iNewSwPos = 0;
            switch (iCase)
            {
                case 1:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.CompOnDown:
                            if (!oPin.State)
                            {
                                iNewSwPos = 10000;
                            }
                            else
                            {
                                iNewSwPos = 5000;
                            }
                            break;

                        case CompPinDen.CompOnUp:
                            if (!oPin.State)
                            {
                                iNewSwPos = 20000;
                            }
                            else
                            {
                                iNewSwPos = 5000;
                            }
                            break;

                        case CompPinDen.CompOn:
                            iNewSwPos = 5000;
                            break;
                    }
                    break;

                case 2:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.CompOnDown:
                            if (!oPin.State)
                            {
                                iNewSwPos = 20000;
                            }
                            else
                            {
                                iNewSwPos = 5000;
                            }
                            break;

                        case CompPinDen.CompOnUp:
                            if (!oPin.State)
                            {
                                iNewSwPos = 10000;
                            }
                            else
                            {
                                iNewSwPos = 5000;
                            }
                            break;

                        case CompPinDen.CompOn:
                            iNewSwPos = 5000;
                            break;
                    }
                    break;
            }
            return iNewSwPos;
        }

        /// <summary>
        /// Maps a three-position pin to 0, 1 or 2. In case 1, CompOnDown going false gives 2 and
        /// CompOnUp going false gives 0; case 2 swaps them. A true state or a CompOn pin gives 1,
        /// and an unmatched case or den gives 0.
        /// </summary>
        public uint SetValSC_ToggleSW_3P(BoardPin oPin, byte iCase = 1)
        {
            uint iNewSwPos = 0;
            switch (iCase)
            {
                case 1:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.CompOnDown:
                            //Lo ponemos en la pos joystick
                            if (!oPin.State)
                            {
                                iNewSwPos = 2;
                            }
                            else
                            {
                                iNewSwPos = 1;
                            }
                            break;

                        case CompPinDen.CompOnUp:
                            //Lo ponemos en la pos ON
                            if (!oPin.State)
                            {
                                iNewSwPos = 0;
                            }
                            else
                            {
                                iNewSwPos = 1;
                            }
                            break;

                        case CompPinDen.CompOn:
                            iNewSwPos = 1;
                            break;
                    }
                    break;

                case 2:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.CompOnDown:
                            //Lo ponemos en la pos joystick
                            if (!oPin.State)
                            {
                                iNewSwPos = 0;
                            }
                            else
                            {
                                iNewSwPos = 1;
                            }
                            break;

                        case CompPinDen.CompOnUp:
                            //Lo ponemos en la pos ON
                            if (!oPin.State)
                            {
                                iNewSwPos = 2;
                            }
                            else
                            {
                                iNewSwPos = 1;
                            }
                            break;

                        case CompPinDen.CompOn:
                            iNewSwPos = 1;
                            break;
                    }
                    break;
            }
            return iNewSwPos;
        }

        /// <summary>
        /// Sends the guard event, and sometimes the switch event, from the switch's current den.
        /// The guard event always goes first, and the switch value is 1 when bNormalON is true and
        /// 0 otherwise.
        /// </summary>
        protected void SyncroSC_ToggleSW_WithGuard2P(CompDen iID, PMDGEvents iGuardEvt, PMDGEvents iSWEvt, bool bInvert, bool bNormalON)
        {
            uint iNewSwPos = 0;
            try
            {
                // The component must be a ToggleSwitch with a position pin, since its Den is read
                // without a null check.
                CompPin oSwPos = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos();

                if (bNormalON)
                {
                    iNewSwPos = 1;
                }
                else
                {
                    iNewSwPos = 0;
                }

                switch (oSwPos.Den)
                {
                    //No lo hemos pulsado
                    case CompPinDen.CompOn:
                        // With CompOn, inverted mode sends guard 1 and then the switch value,
                        // while normal mode sends only guard 0.
                        if (bInvert)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                            OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, iNewSwPos));
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                        }
                        break;

                    case CompPinDen.CompOff:

                        // With CompOff the roles swap: inverted mode sends only guard 0, and
                        // normal mode sends guard 1 and then the switch value.
                        if (bInvert)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                            OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, iNewSwPos));
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends one event whose value comes from the switch den: CompOn gives iOn when inverted
        /// and 0 otherwise, and CompOff gives 0 when inverted and iOn otherwise. Example: iOn 2,
        /// CompOff, not inverted sends 2.
        /// </summary>
        protected void SyncroSC_ToggleSW_2P(CompDen iID, PMDGEvents iEvt, bool bInvert, uint iOn = 1)
        {
            uint iNewSwPos = 0;
            try
            {
                CompPin oSwPos = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos();

                switch (oSwPos.Den)
                {
                    //No lo hemos pulsado
                    case CompPinDen.CompOn:

                        if (bInvert)
                        {
                            iNewSwPos = iOn;
                        }
                        else
                        {
                            iNewSwPos = 0;
                        }

                        break;

                    case CompPinDen.CompOff:

                        if (bInvert)
                        {
                            iNewSwPos = 0;
                        }
                        else
                        {
                            iNewSwPos = iOn;
                        }
                        break;
                }
                // The event is raised for every den; a den other than CompOn or CompOff sends 0.
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iNewSwPos));
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SyncroSC_ToggleSW_Rot2P(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt, bool bInvert, bool bByTag = false)
        {
            uint iNewSwPos = 0;
            try
            {
                Component HWSwitch = FindComponent(iID, CompType.HWSwitch);

                // A component State of 0 sends 1, or 0 when inverted; any other State sends 0, or
                // 1 when inverted. The event is raised on every call.
                if (HWSwitch.State == 0)
                {
                    if (bInvert)
                    {
                        iNewSwPos = 0;
                    }
                    else
                    {
                        iNewSwPos = 1;
                    }
                }
                else
                {
                    if (bInvert)
                    {
                        iNewSwPos = 1;
                    }
                    else
                    {
                        iNewSwPos = 0;
                    }
                }
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iNewSwPos));
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SendSCEvent_ToggleSW_WithGuard_3P(BoardPin oPin, byte iCase, PMDGEvents iGuardEvt, PMDGEvents iSWEvt)
        {
            try
            {
                // A pin whose State is true sends guard 1 and switch 1. Otherwise the value from
                // SetValSC_ToggleSW_3P decides which events are raised.
                if (!oPin.State)//Check PMDG
                {
                    // A value of 1 sends nothing, and 0 sends guard 1 then switch 0. A value of 2
                    // sends only guard 0 in case 1, but guard 1 then switch 2 in case 2. Example:
                    // case 1 with CompOnDown going false gives 2, which sends guard 0.
                    switch (SetValSC_ToggleSW_3P(oPin, iCase))
                    {
                        case 1:
                            break;

                        case 0:
                            // A case value other than 1 or 2 makes SetValSC_ToggleSW_3P return 0,
                            // and this inner switch then matches nothing, so no event is raised.
                            switch (iCase)
                            {
                                case 1:
                                    OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                                    OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 0));
                                    break;

                                case 2:
                                    OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                                    OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 0));
                                    break;
                            }
                            break;

                        case 2:
                            switch (iCase)
                            {
                                case 1:
                                    OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                                    break;

                                case 2:
                                    OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                                    OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 2));
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                    OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 1));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SyncroSC_ToggleSW_WithGuard3P(CompDen iID, PMDGEvents iGuardEvt, PMDGEvents iSWEvt, byte iCase)
        {
            try
            {
                // The den is used as it is, without turning a true pin state into CompOn; a null
                // position pin or a non-ToggleSwitch component throws.
                CompPinDen iHWSwitchPos = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos().Den;

                switch (iHWSwitchPos)
                {
                    // Down sends guard 1 then switch 0, and the middle position sends guard 1 then
                    // switch 1; the guard event always goes first.
                    case CompPinDen.CompOnDown:
                        OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                        OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 0));
                        break;

                    case CompPinDen.CompOn:
                        OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                        OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 1));
                        break;

                    case CompPinDen.CompOnUp:
                        // In the up position case 1 sends only guard 0, while case 2 sends guard 1
                        // then switch 2. Any other case value raises nothing.
                        switch (iCase)
                        {
                            case 1:
                                OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                                break;

                            case 2:
                                //Double Click position
                                OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                                OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 2));
                                break;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void SyncroSC_ToggleSW_3P(CompDen iID, string sSwVal, PMDGEvents iEvt, byte iCase, bool bByTag = false)
        {
            BoardPin oPin = null;
            CompPin oCompPin = null;

            try
            {
                //CAUTION; Only works if we have Switch_Up and Switch_Down (3P)

                oCompPin = ((ToggleSwitch)FindComponent(iID, CompType.HWSwitch)).SwithPos();
                if (oCompPin != null)
                {
                    // The switch's current pin is copied into a BoardPin so the same mapping used
                    // for live pin changes can be applied to the stored position.
                    oPin = new BoardPin(oCompPin.Den, oCompPin.State, oCompPin.Function, oCompPin.Tag);
                }
                else
                {
                    oPin = new BoardPin(); // empty pin , no function (SM_None)
                }

                // The 0, 1 or 2 value from the case mapping is raised as a single event on every
                // call.
                uint iNewSwPos = SetValSC_ToggleSW_3P(oPin, iCase);
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iNewSwPos));
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion


        #region Atending SimCards Input

        /// <summary>
        /// Turns an encoder step into one PMDG event: 10000 for negative directions and 20000 for
        /// positive ones, or 1 for both when bPmdgEvt is false. Fast steps send the same single
        /// event as normal steps, and 0 sends none.
        /// </summary>
        public int SendSC_EncoderEvt(BoardPin oPin, PMDGEvents iEvt, bool bPmdgEvt = true)
        {
            int iEnc = GetEncoderDir(oPin);
            uint iVal = 0;

            switch (iEnc)
            {
                // With bPmdgEvt false both directions send 1, so the direction is carried only by
                // the returned value.
                case -1:
                    if (bPmdgEvt)
                    {
                        iVal = 10000;
                    }
                    else
                    {
                        iVal = 1;
                    }

                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                    break;

                case -2:
                    if (bPmdgEvt)
                    {
                        iVal = 10000;
                    }
                    else
                    {
                        iVal = 1;
                    }

                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                    break;

                case 1:
                    if (bPmdgEvt)
                    {
                        iVal = 20000;
                    }
                    else
                    {
                        iVal = 1;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                    break;

                case 2:
                    if (bPmdgEvt)
                    {
                        iVal = 20000;
                    }
                    else
                    {
                        iVal = 1;
                    }
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                    break;
            }
            return iEnc;
        }
        #endregion


        #region Set Power PMDG

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only the audio control panel power field updates Power; any other field leaves it
            // unchanged.
            if (miField == PMDG_NG3_SimVar.ckpt_audio_control_panel_power)
            {
                Power = value;
            }

            // The stored list is replaced on every call, even for other fields, and becomes null
            // when no list is given. Unlike SetModPowerXP, this method does not turn digital
            // outputs off.
            AllPmdgDataList = oListVars2;
        }

        #endregion


        #endregion

    } // End Class

} // End Namespace
