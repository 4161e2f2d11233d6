/*
 * Bridges a module's simulator-card hardware to the simulator back ends. Hardware inputs become
 * X-Plane commands, PMDG events for FS2020, or iFly commands, and simulator values come back as
 * digital outputs, multi-digit displays and servo positions. Each output is routed by the board
 * and pin number of its component's first I/O pin, through the father Ethernet module's mother
 * board or one of its daughter boards. Power-enforced digital writes and display writes are cached
 * per component, so CommitPowerStateFS2020 can darken or relight them when Power changes.
 * UpdateCompState records maintained pins, which SynchronizeDigitalInputsFS2020 later filters and
 * replays. Three lock objects guard the maintained-input map, the power caches and most X-Plane
 * sync helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimCards;
using GartevoComponents;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using XPGartevoConnector;

namespace VelneRex.Modules
{
    /// <summary>
    /// Subclasses override the virtual hooks for iFly, analog and simulator input, while this base
    /// keeps the board routing, the power caching and the value mappings they call.
    /// </summary>
    public abstract class SimMod_IDC : SimMod
    {
        /// <summary>
        /// Last display write requested for a component, kept so CommitPowerStateFS2020 can resend
        /// the same text, point position and single-digit mode once power returns.
        /// </summary>
        private sealed class DisplayOutputState
        {
            public string Value { get; set; }
            public short PointPos { get; set; }
            /// <summary>
            /// SingleCharacter selects the one-digit board call in SendPhysicalDisplay, and Point
            /// is the decimal point used only on that path.
            /// </summary>
            public bool SingleCharacter { get; set; }
            public bool Point { get; set; }
        }

        /// <summary>
        /// Stays false until the first CommitPowerStateFS2020, so that first call pushes outputs
        /// even if Power has not changed; ResetHardwareStateFS2020 sets it true.
        /// </summary>
        private bool mbPhysicalPowerStateInitialized;
        /// <summary>
        /// Power level last pushed to the hardware, true meaning Power was exactly 1; a commit that
        /// finds the same level returns at once.
        /// </summary>
        private bool mbLastPhysicalPowerOn;
        /// <summary>
        /// Set through ApplyPmdgModulePower and cleared by the reset; while false, commits switch
        /// only digital outputs and leave displays as they are.
        /// </summary>
        private bool mbBlankDisplaysWithModulePower;
        /// <summary>
        /// All board access goes through this module's mother board at index 0. When this is null,
        /// every send returns 0 or false and nothing reaches the hardware.
        /// </summary>
        protected SimMod_SCEth FatherEthernetModule;
        /// <summary>
        /// Holds the list reference given with the latest PMDG receive or power call; it is
        /// replaced rather than merged, and may be null.
        /// </summary>
        protected List<PmdgData> AllPmdgDataList;
        /// <summary>
        /// Holds the list reference given with the latest SimConnect receive; it is replaced on
        /// every call and may be null.
        /// </summary>
        protected List<SimConnectData> AllSimConnectDataList;
        private readonly object maintainedInputsSync = new object();
        /// <summary>
        /// Latest copy of each maintained input pin, keyed by component ID and pin denomination
        /// joined with a slash. Each pin of a rotary or switch keeps its own entry, and a later
        /// change overwrites it.
        /// </summary>
        private readonly Dictionary<string, BoardPin> maintainedInputs = new Dictionary<string, BoardPin>();
        /// <summary>
        /// Held by most X-Plane sync helpers while they read component positions and send commands,
        /// so their command bursts do not interleave.
        /// </summary>
        private object thisLock = new object();
        /// <summary>
        /// Guards both output caches and the three power-state flags. CommitPowerStateFS2020
        /// releases it before it writes to the boards.
        /// </summary>
        private readonly object moModulePoweredOutputSync = new object();
        /// <summary>
        /// Requested on/off state of every output written with module power enforced. It is stored
        /// even while unpowered, so the state can be restored later.
        /// </summary>
        private readonly Dictionary<Component, bool> moModulePoweredDigitalStates = new Dictionary<Component, bool>();
        private readonly Dictionary<Component, DisplayOutputState> moModulePoweredDisplayStates = new Dictionary<Component, DisplayOutputState>();

        /// <summary>
        /// Rotaries always count as maintained. Switches count only for the four switch subtypes
        /// listed. Any other component type, a null pin, or a switch whose component or subtype
        /// cannot be found gives false. UpdateCompState uses the answer to decide which pins to
        /// remember for later replay.
        /// </summary>
        public virtual bool IsMaintainedSimulatorInput(BoardPin pin)
        {
            if (pin == null)
                return false;

            if (pin.ConnectedCompType == CompType.Rotary)
                return true;

            if (pin.ConnectedCompType != CompType.Switch)
                return false;

            Component component = FindComponent(pin.ConnectedCompID, pin.ConnectedCompType);
            // The as-cast yields null when SubType is not a SwitchType; null falls to the default
            // branch and compares unequal to SW_3P_CON.
            SwitchType? switchType = component?.SubType as SwitchType?;
            switch (switchType)
            {
                case SwitchType.SW_2P_NON:
                case SwitchType.SW_2P_DOF:
                case SwitchType.SW_3P_NON:
                    return true;
                default:
                    return switchType == SwitchType.SW_3P_CON;
            }
        }

        /// <summary>
        /// Replays the current hardware positions to FS2020. The prepare hook runs first, then each
        /// pin of the filtered snapshot goes through ManageSimCardDigInputFS2020 in order. A
        /// disabled module sends nothing, and its prepare hook is not called.
        /// </summary>
        public virtual void SynchronizeDigitalInputsFS2020()
        {
            if (!Enabled)
                return;

            PrepareDigitalSynchronizationFS2020();
            foreach (BoardPin pin in GetDigitalSynchronizationSnapshot())
            {
                ManageSimCardDigInputFS2020(pin);
            }
        }

        /// <summary>
        /// Empty here; an override runs before any pin of a replay pass is handled.
        /// </summary>
        public virtual void PrepareDigitalSynchronizationFS2020()
        {
        }

        public virtual void ResetDigitalSynchronizationFS2020()
        {
        }

        /// <summary>
        /// Copies the values under the lock and returns an array, so callers can iterate while
        /// UpdateCompState keeps writing the map. The order follows the dictionary's enumeration.
        /// </summary>
        public BoardPin[] GetMaintainedInputSnapshot()
        {
            lock (maintainedInputsSync)
            {
                return new List<BoardPin>(maintainedInputs.Values).ToArray();
            }
        }

        /// <summary>
        /// Reduces the maintained pins to one pin per physical position. A rotary pin passes only
        /// when it is low (State false) and is the only low pin recorded for that rotary, so a
        /// rotary between positions or with two low pins sends nothing. A POS_ON2 or POS_ON3 pin
        /// passes only when both pins of that switch are recorded and at least one is low, and then
        /// only the active one passes. Every other pin passes unchanged.
        /// </summary>
        public BoardPin[] GetDigitalSynchronizationSnapshot()
        {
            BoardPin[] maintainedSnapshot = GetMaintainedInputSnapshot();
            List<BoardPin> snapshot = new List<BoardPin>();

            foreach (BoardPin pin in maintainedSnapshot)
            {
                if (pin.ConnectedCompType == CompType.Rotary)
                {
                    if (pin.State)
                        continue;

                    // Counts the low pins of the same rotary. For a five-position rotary with
                    // position 3 low and all others high the count is 1, so pin 3 is kept.
                    if (Array.FindAll(maintainedSnapshot, p => p.ConnectedCompID == pin.ConnectedCompID
                        && p.ConnectedCompType == CompType.Rotary && !p.State).Length != 1)
                        continue;
                }
                else if (pin.ConnectedPinDen == CompPinDen.POS_ON2 || pin.ConnectedPinDen == CompPinDen.POS_ON3)
                {
                    // Both pins of the same switch are looked up by component ID, so the decision
                    // uses the recorded states of the pair rather than this pin alone.
                    BoardPin positionOne = Array.Find(maintainedSnapshot, p => p.ConnectedCompID == pin.ConnectedCompID
                        && p.ConnectedPinDen == CompPinDen.POS_ON2);
                    BoardPin positionTwo = Array.Find(maintainedSnapshot, p => p.ConnectedCompID == pin.ConnectedCompID
                        && p.ConnectedPinDen == CompPinDen.POS_ON3);

                    // Both pins high is the centre position, which yields no pin. A switch
                    // recorded on only one pin is also skipped.
                    if (positionOne == null || positionTwo == null || (!positionOne.State && !positionTwo.State))
                        continue;

                    // A low POS_ON3 wins, even if POS_ON2 is also low; otherwise POS_ON2 is the
                    // low one. For POS_ON2 low and POS_ON3 high, only the POS_ON2 entry is added.
                    CompPinDen activePin = !positionTwo.State ? CompPinDen.POS_ON3 : CompPinDen.POS_ON2;
                    if (pin.ConnectedPinDen != activePin)
                        continue;
                }

                snapshot.Add(pin);
            }

            return snapshot.ToArray();
        }

        /// <summary>
        /// False by default, which makes ReadIFlyInput return null for every input until a subclass
        /// returns true.
        /// </summary>
        public virtual bool SupportsIFly => false;

        /// <summary>
        /// Empty by default; an override receives each iFly snapshot, which may be null.
        /// </summary>
        public virtual void ReceiveIFlyData(IFlyData? snapshot)
        {
        }

        /// <summary>
        /// The default keeps every selector. An override returns true to set ReadIFlyInput's
        /// forgetSelector for this pin and position.
        /// </summary>
        public virtual bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return false;
        }

        /// <summary>
        /// The default translation yields no command. The direction is the encoder code, or 0 for
        /// non-encoders; the position is the three-position reading, or -1 when it does not apply.
        /// </summary>
        protected virtual IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            return null;
        }

        /// <summary>
        /// Converts one module input into an iFly command without touching X-Plane datarefs or simulator state.
        /// </summary>
        public IFlyPanelCommand ReadIFlyInput(BoardPin pin, out bool forgetSelector)
        {
            // forgetSelector is cleared first, so every early return leaves it false.
            forgetSelector = false;
            if (!SupportsIFly || !Enabled || pin == null)
                return null;

            // Only encoder pins get a direction from GetEncoderDir; other pin types pass 0.
            int direction = pin.ConnectedCompType == CompType.Encoder ? GetEncoderDir(pin) : 0;
            // The position is read from the component's stored pin states, not from the incoming
            // pin. It therefore reflects this pin only after UpdateCompState has applied it.
            // Anything but a POS_ON2 or POS_ON3 switch pin gives -1.
            int position = pin.ConnectedCompType == CompType.Switch
                && (pin.ConnectedPinDen == CompPinDen.POS_ON2 || pin.ConnectedPinDen == CompPinDen.POS_ON3)
                    ? GetExternalThreePosition(pin.ConnectedCompID) : -1;
            // The forget decision is taken before translation and uses the same position.
            forgetSelector = ForgetIFlySelector(pin, position);
            return TranslateIFlyInput(pin, direction, position);
        }

        /// <summary>
        /// Power is set to 0 after the components are added, so every power-enforced write stays
        /// dark until a power source sets Power.
        /// </summary>
        public SimMod_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(oCylaRix, iSimMod, oIdcMod, sRef)
        {
            Enabled = oIdcMod.Enabled;
            FatherEthernetModule = oFatherEthMod;
            moXPConnector = oXPConnector;
            AddComps();
            Power = 0f;
        }

        /// <summary>
        /// The mother board is always looked up at index 0 of the father module. The result is null
        /// when there is no father module or no board.
        /// </summary>
        protected SimCardMother GetSimCardMB()
        {
            return FatherEthernetModule?.FindSimCardMotherBoard(0);
        }

        /// <summary>
        /// Reads a digital input straight from the mother board; the result is false when the board
        /// is missing.
        /// </summary>
        protected bool GetSimCardMB_DigInput(int iDigInput)
        {
            SimCardMother mother = GetSimCardMB();
            return mother != null && mother.GetCuDigInput(iDigInput);
        }

        /// <summary>
        /// The as-casts in these three helpers return null when the board under that ID is missing
        /// or is a different kind of daughter. Callers treat that null as an absent board.
        /// </summary>
        protected DigOutputsDaughter GetDigOutputsDaughter(SimCardBoardID iID)
        {
            return GetSimCardMB()?.FindDaughter(iID) as DigOutputsDaughter;
        }

        protected DisplaysDaughter GetDisplaysDaughter(SimCardBoardID iID)
        {
            return GetSimCardMB()?.FindDaughter(iID) as DisplaysDaughter;
        }

        protected ServosDaughter GetServosDaughter(SimCardBoardID iID)
        {
            return GetSimCardMB()?.FindDaughter(iID) as ServosDaughter;
        }

        /// <summary>
        /// The board's own result is passed back, and 0 stands for no board.
        /// </summary>
        protected int SendDigOutToSimCardMB(byte iPinNo, bool bVal)
        {
            return GetSimCardMB()?.SendDigOut(iPinNo, bVal) ?? 0;
        }

        /// <summary>
        /// Any positive value switches the output on. Zero, negatives and NaN switch it off, since
        /// NaN &gt; 0 is false.
        /// </summary>
        protected int SendDigOutToSimCardMB(byte iPinNo, float iVal)
        {
            return SendDigOutToSimCardMB(iPinNo, iVal > 0);
        }

        protected int SendDigOutToDaughter(SimCardBoardID iID, byte iPinNo, bool bVal)
        {
            return GetDigOutputsDaughter(iID)?.SendDigOut(iPinNo, bVal) ?? 0;
        }

        protected int SendDigOutToDaughter(SimCardBoardID iID, byte iPinNo, float iVal)
        {
            return SendDigOutToDaughter(iID, iPinNo, iVal > 0);
        }

        /// <summary>
        /// Group write starting at iPinNo, with the caller's keep, reverse and point-position
        /// arguments passed through. The single-display overload below writes one digit with an
        /// optional point.
        /// </summary>
        protected int SendDisplaysToSimCardMB(byte iPinNo, string sVal, bool bKeepPrevValInGroup, bool bReverse, short iPointPos)
        {
            return GetSimCardMB()?.SendDisplays(iPinNo, sVal, bKeepPrevValInGroup, bReverse, iPointPos) ?? 0;
        }

        protected int SendDisplayToSimCardMB(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bPoint = false)
        {
            return GetSimCardMB()?.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, bPoint) ?? 0;
        }

        protected int SendDisplaysToDaughter(SimCardBoardID iID, byte iPinNo, string sVal, bool bKeepPrevValInGroup, bool bReverse, short iPointPos)
        {
            return GetDisplaysDaughter(iID)?.SendDisplays(iPinNo, sVal, bKeepPrevValInGroup, bReverse, iPointPos) ?? 0;
        }

        protected int SendDisplayToDaughter(SimCardBoardID iID, byte iDispNr, string sVal, bool bKeepPrevValInGroup, bool bPoint = false)
        {
            return GetDisplaysDaughter(iID)?.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, bPoint) ?? 0;
        }

        /// <summary>
        /// Returns false only when the servo daughter is absent. Otherwise the servo is activated
        /// on first use, the value is sent, and true is returned without checking the send.
        /// </summary>
        protected bool SendServoToDaughter(SimCardBoardID iID, ServoNo iServoNo, byte iVal)
        {
            ServosDaughter servos = GetServosDaughter(iID);
            if (servos == null)
                return false;

            // The servo number doubles as the board pin number used for activation.
            byte pin = (byte)iServoNo;
            // Activation is requested only when the board reports the servo inactive, so later
            // sends skip it.
            if (!servos.IsServoActivated(pin))
                servos.ActivateServo(pin, true);

            servos.SendServo(iServoNo, iVal);
            return true;
        }
        /// <summary>
        /// The analog hooks for X-Plane and FS2020 are empty here; overrides receive the pot and
        /// its raw value.
        /// </summary>
        public virtual void ManageSimCardAnalogInputXP(Pot iPot, int iPotVal)
        {
        }
        public virtual void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
        }

        /// <summary>
        /// Parses the pin's Tag as an invariant-culture integer, checks that it lies within
        /// minTag..maxTag, adds valueOffset and checks that the sum fits a uint. Any failure logs a
        /// non-error message and returns false with position 0. With tag "3", range 1..5 and offset
        /// -1 the result is 2. Tag "1" with offset -2 gives -1 and is rejected, and tag "7" with
        /// range 1..5 is rejected before the offset is applied.
        /// </summary>
        protected bool TryGetTaggedRotaryPosition(BoardPin oPin, int minTag, int maxTag, int valueOffset, out uint position)
        {
            position = 0;
            if (oPin == null || string.IsNullOrWhiteSpace(oPin.Tag)
                || !int.TryParse(oPin.Tag, NumberStyles.Integer, CultureInfo.InvariantCulture, out int hardwarePosition)
                || hardwarePosition < minTag || hardwarePosition > maxTag)
            {
                // The message uses null-conditional reads because the pin itself may be null on
                // this path.
                OnLogMessage(this, new FsLogEventArgs(
                    $"{Type}: invalid rotary tag '{oPin?.Tag}' for {oPin?.ConnectedCompID}; expected {minTag}..{maxTag}",
                    false));
                return false;
            }

            // The sum is taken in long, so even int.MaxValue plus a positive offset cannot
            // overflow before the range check.
            long outputPosition = hardwarePosition + valueOffset;
            if (outputPosition < 0 || outputPosition > uint.MaxValue)
            {
                OnLogMessage(this, new FsLogEventArgs(
                    $"{Type}: rotary tag '{oPin.Tag}' for {oPin.ConnectedCompID} produces invalid simulator value {outputPosition}",
                    false));
                return false;
            }

            position = (uint)outputPosition;
            return true;
        }

        /// <summary>
        /// Uses the range 0..maxPosition with no offset, so tag "4" with maxPosition 6 gives 4.
        /// </summary>
        protected bool TryGetTaggedRotaryPosition(BoardPin oPin, int maxPosition, out uint position)
        {
            return TryGetTaggedRotaryPosition(oPin, 0, maxPosition, 0, out position);
        }

        /// <summary>
        /// Empty override; this class adds no components through the array-based overload.
        /// </summary>
        public override void AddComps(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen, byte[] iPins, byte iGndPin, byte iCompLoc)
        {
            
        }

        /// <summary>
        /// Removes both commas and dots, so a decimal separator never reaches the hardware and the
        /// point is carried by the point position instead. Null becomes empty.
        /// </summary>
        private static string NormalizeDisplayText(string sVal)
        {
            return (sVal ?? string.Empty).Replace(",", string.Empty).Replace(".", string.Empty);
        }

        /// <summary>
        /// NaN and infinities give an empty string, and the numeric SetModDisplays overloads then
        /// skip the write entirely.
        /// </summary>
        private static string FormatDisplayNumber(float iVal, short iPointPos)
        {
            if (float.IsNaN(iVal) || float.IsInfinity(iVal))
                return string.Empty;

            // Math.Round rounds halves to even: 2.5 at point position 0 gives 2, and 7.25 at point
            // position 1 gives 7.2, shown as "72". Trailing zeros are not kept, so 12.5 at point
            // position 2 shows as "125".
            double value = iPointPos > 0 ? Math.Round(iVal, iPointPos) : Math.Round(iVal);
            return NormalizeDisplayText(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The formatted digit count becomes the minimum digit count and no left fill is used. For
        /// example, 42.7 at point position 1 becomes "427" with a minimum of three digits, so no
        /// zero padding is added here.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, float iVal, short iPointPos = 0, bool bOff = false)
        {
            string normalized = FormatDisplayNumber(iVal, iPointPos);
            if (normalized.Length == 0)
                return;

            SetModDisplays(iID, normalized, string.Empty, normalized.Length, iPointPos, bOff);
        }
        /// <summary>
        /// Caches the requested character as a single-character state before deciding what to show,
        /// so a later commit can restore it. The character and its point reach the board only when
        /// Power is exactly 1; otherwise a space without a point is sent. With bOff set, a space is
        /// cached as well.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, char cVal, bool bOff = false, bool bPoint = false)
        {
            Component oComp = FindComponent(iID, CompType.Display);
            if (oComp == null)
                return;

            // A display without mapped pins is logged as an error, and nothing is cached or sent.
            if (oComp.IOPinsList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            string virtualVal = bOff ? " " : cVal.ToString();
            CacheModulePoweredDisplayState(oComp, virtualVal, 0, true, bPoint);
            // Any Power value other than exactly 1, fractions included, shows a space.
            string physicalVal = Power == 1f ? virtualVal : " ";
            SendPhysicalDisplay(oComp, physicalVal, 0, true, Power == 1f && bPoint);
        }

        /// <summary>
        /// Works like the plain numeric overload, but the caller's left fill and minimum digits are
        /// applied by the string overload.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, float iDispVal, string sLeftVal, int iMinDigits, short iPointPos = 0, bool bOff = false)
        {
            string normalized = FormatDisplayNumber(iDispVal, iPointPos);
            if (normalized.Length == 0)
                return;

            SetModDisplays(iID, normalized, sLeftVal, iMinDigits, iPointPos, bOff);
        }
        /// <summary>
        /// Normalises the text and chooses either the blank text or the padded and trimmed text. It
        /// caches that text with the point position, then sends it only when Power is exactly 1;
        /// otherwise the same number of spaces goes out with point position 0. While unpowered, the
        /// cache keeps the real text.
        /// </summary>
        public virtual void SetModDisplays(CompDen iID, string sVal, string sLeftVal, int iMinDigits, short iPointPos = 0, bool bOff = false)
        {
            Component oComp = FindComponent(iID, CompType.Display);
            if (oComp == null)
                return;

            if (oComp.IOPinsList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            sVal = NormalizeDisplayText(sVal);
            // A null left fill becomes empty, which means no fill beyond the minimum digits.
            sLeftVal = sLeftVal ?? string.Empty;
            string sDispVal;
            // DSP_NAV1_STBY is blanked for the two texts "-16960" and "0", and any display is
            // blanked when bOff is set. The check runs after normalisation, and the float
            // overloads turn a numeric zero into "0", so a zero value blanks it while a text such
            // as "00" does not.
            if (bOff || (oComp.ID == CompDen.DSP_NAV1_STBY && (sVal == "-16960" || sVal == "0")))
                sDispVal = SetDisplayValOFF(oComp);
            else
                sDispVal = LoadDisplayVal(oComp, sVal, sLeftVal, iMinDigits);

            CacheModulePoweredDisplayState(oComp, sDispVal, iPointPos, false, false);
            string physicalDisplayVal = Power == 1f ? sDispVal : SetDisplayValOFF(oComp);
            // While unpowered the point position is forced to 0, so no decimal point lights on the
            // blank display.
            SendPhysicalDisplay(oComp, physicalDisplayVal, Power == 1f ? iPointPos : (short)0, false, false);
        }

        /// <summary>
        /// Writes straight to the hardware and the component state, bypassing both the module power
        /// check and the display cache. A missing component is ignored further down.
        /// </summary>
        public virtual void SetExternalDisplay(CompDen id, string text, short pointPos = 0)
        {
            Component component = FindComponent(id, CompType.Display);
            // One character with point position 1 (a DisplayGroup child, an IRS point digit) goes
            // as one digit with its point, which the group write never gives a first character.
            bool bPoint = text?.Length == 1 && pointPos == 1;
            SendPhysicalDisplay(component, text, pointPos, bPoint, bPoint);
        }

        /// <summary>
        /// Drives the light whatever the module power, and does not record it in the digital cache.
        /// </summary>
        public virtual void SetExternalLight(CompDen id, bool value)
        {
            SendDigOutIndependentPower(id, CompType.Output, value);
        }

        /// <summary>
        /// Gives the same reading as GetExternalThreePosition.
        /// </summary>
        public int GetExternalVorAdfPosition(CompDen id)
        {
            return GetExternalThreePosition(id);
        }

        /// <summary>
        /// Maps the stored states of POS_ON2 and POS_ON3 to a position. POS_ON3 low with POS_ON2
        /// not low gives 0, neither low gives 1, and POS_ON2 low alone gives 2. Both low, or no
        /// switch, gives -1.
        /// </summary>
        public int GetExternalThreePosition(CompDen id)
        {
            Component component = FindComponent(id, CompType.Switch);
            if (component == null)
                return -1;

            // A pin missing from the component gives null here, which is not equal to false, so it
            // counts as not low.
            bool first = component.FindPinByDen(CompPinDen.POS_ON2)?.State == false;
            bool third = component.FindPinByDen(CompPinDen.POS_ON3)?.State == false;

            if (first && third)
                return -1;
            if (!first)
                return third ? 0 : 1;

            return 2;
        }
        /// <summary>
        /// Blanks the display on the hardware whatever the power, and caches the blank, so a later
        /// power-on commit keeps it blank instead of restoring older text.
        /// </summary>
        public virtual void SetModDisplaysOFF(CompDen iID)
        {
            Component oComp = FindComponent(iID, CompType.Display);
            if (oComp == null)
                return;

            if (oComp.IOPinsList.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Module not configured properly: " + Denomination, true));
                return;
            }

            string sDispVal = SetDisplayValOFF(oComp);
            CacheModulePoweredDisplayState(oComp, sDispVal, 0, false, false);
            SendPhysicalDisplay(oComp, sDispVal, 0, false, false);
        }

        /// <summary>
        /// The number of I/O pins, one per digit, sets the width. The text is zero-padded to
        /// iMinDigits clamped to 0..width, then padded to full width with the first character of
        /// sLeftVal if one is given, then cut from the left to the width while keeping a leading
        /// minus. With width 5, "42", minimum 3 and left fill " ", the steps give "042" and then "
        /// 042".
        /// </summary>
        private string LoadDisplayVal(Component oComp, string sVal, string sLeftVal, int iMinDigits)
        {
            if (oComp == null)
                return string.Empty;

            int size = oComp.IOPinsList.Count;
            if (size <= 0)
                return sVal ?? string.Empty;

            sVal = sVal ?? string.Empty;
            // A minimum larger than the display is cut to the display width, and a negative
            // minimum becomes 0.
            iMinDigits = Math.Max(0, Math.Min(iMinDigits, size));
            if (sVal.Length < iMinDigits)
                sVal = sVal.PadLeft(iMinDigits, '0');

            // Only the first character of sLeftVal is used, so a four-digit display with "7" and
            // left fill "-" shows "---7".
            if (!string.IsNullOrEmpty(sLeftVal) && sVal.Length < size)
                sVal = sVal.PadLeft(size, sLeftVal[0]);

            if (sVal.Length > size)
            {
                // The minus stays in the first digit and the rightmost size-1 characters follow
                // it. With width 4, "-12345" becomes "-345" and "123456" becomes "3456"; a
                // one-digit display keeps only the last character.
                if (sVal[0] == '-' && size > 1)
                    sVal = "-" + sVal.Substring(sVal.Length - (size - 1));
                else
                    sVal = sVal.Substring(sVal.Length - size);
            }

            return sVal;
        }

        /// <summary>
        /// Gives one space per I/O pin, so a four-digit display gets four spaces. A null component,
        /// or one without pins, gives an empty string.
        /// </summary>
        private string SetDisplayValOFF(Component oComp)
        {
            int size = oComp?.IOPinsList.Count ?? 0;
            if (size <= 0)
                return string.Empty;

            return new string(' ', size);
        }

        /// <summary>
        /// Public lookup by denomination for the same blank text.
        /// </summary>
        public string SetDisplayValOFF(CompDen oCompDen)
        {
            Component oComp = FindComponent(oCompDen, CompType.Display);
            return SetDisplayValOFF(oComp);
        }

        /// <summary>
        /// Writes one digit at iPos on the board of the display's first pin and keeps the rest of
        /// the group. It neither checks module power nor updates the cache, so a later commit can
        /// overwrite the digit with cached text. A board other than the mother board or the display
        /// daughters is ignored.
        /// </summary>
        public virtual void SetModDisplay(CompDen iID, byte iPos, string sVal)
        {
            Component oComp = FindComponent(iID, CompType.Display);
            if (oComp == null)
                return;

            // Null or empty text is ignored before the pin check.
            if (String.IsNullOrEmpty(sVal))
                return;

            IReadOnlyList<SimCardPin> oIOPins = oComp.IOPinsList;
            if (oIOPins.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("Some daughter Cards not configured properly", true));
                return;
            }

            SimCardPin oPin = oIOPins[0];
            switch (oPin.SimCardID)
            {
                case SimCardBoardID.MOTHER:
                    SendDisplayToSimCardMB(iPos, sVal, true);
                    return;
                case SimCardBoardID.DISPLAYS_01:
                case SimCardBoardID.DISPLAYS_02:
                    SendDisplayToDaughter(oPin.SimCardID, iPos, sVal, true);
                    return;
            }
        }

        /// <summary>
        /// A non-error message is logged only when the servo daughter is missing.
        /// </summary>
        public virtual void SendServo(ServoNo iServo, byte iVal)
        {
            if (!SendServoToDaughter(SimCardBoardID.SERVOS, iServo, iVal))
                OnLogMessage(this, new FsLogEventArgs("The Servo Card is unavailable or the send operation failed.", false));            
        }
        /// <summary>
        /// A positive value fires a short pulse on the output, but only while Power is exactly 1. A
        /// zero or negative value goes through the power-enforced path, which caches off and drives
        /// the pin low.
        /// </summary>
        public virtual void SendSolenoidDigOut(CompDen iID, CompType iType, float iVal, bool bReset = true)
        {
            if (iVal > 0)
            {
                // A positive value while unpowered sends nothing and leaves the cache as it was,
                // so a later power-on does not pulse the output.
                if (Power == 1f)
                    SendShortCmd(iID, iType);
            }
            else
            {
                Component oComp = FindComponent(iID, iType);
                SendDigOut(oComp, iVal);                
            }                   
        }

        /// <summary>
        /// These overloads resolve the component and feed the power-enforced path, where a missing
        /// component is ignored.
        /// </summary>
        public virtual void SendDigOut(CompDen iID, CompType iType, float iVal)
        {
            Component oComp = FindComponent(iID, iType);
            SendDigOut(oComp, iVal);
        }

        public virtual void SendDigOut(CompDen iID, CompType iType, bool bVal)
        {
            Component oComp = FindComponent(iID, iType);
            SendDigOut(oComp, bVal);
        }

        public virtual void SendDigOut(Component oComp, float iVal)
        {
            SendDigOut(oComp, iVal > 0);
        }

        public virtual void SendDigOut(Component oComp, bool bVal)
        {
            SendDigOutCore(oComp, bVal, true);
        }

        /// <summary>
        /// These writes bypass both module power and the cache. The pin follows the value even at
        /// Power 0, and a power commit revisits it only if the same component was also written
        /// through the enforced path.
        /// </summary>
        protected void SendDigOutIndependentPower(CompDen iID, CompType iType, float iVal)
        {
            SendDigOutIndependentPower(iID, iType, iVal > 0);
        }

        protected void SendDigOutIndependentPower(CompDen iID, CompType iType, bool bVal)
        {
            SendDigOutCore(FindComponent(iID, iType), bVal, false);
        }

        /// <summary>
        /// With enforcement, the requested state is stored first and the pin is then forced low if
        /// Power is exactly 0. Recording before the check is what lets CommitPowerStateFS2020
        /// relight the output later. Any non-zero Power, fractions included, lets the requested
        /// value through, whereas the display paths need Power to be exactly 1.
        /// </summary>
        private void SendDigOutCore(Component oComp, bool bVal, bool enforceModulePower)
        {
            if (oComp == null)
                return;

            if (enforceModulePower)
            {
                lock (moModulePoweredOutputSync)
                {
                    moModulePoweredDigitalStates[oComp] = bVal;
                }
                // Only Power exactly 0 blanks the pin; other values fall through to the requested
                // state.
                if (Power == 0f)
                {
                    SendPhysicalDigOut(oComp, false);
                    return;
                }
            }

            SendPhysicalDigOut(oComp, bVal);
        }

        /// <summary>
        /// The board and pin come from the component's first I/O pin. Only the mother board and the
        /// two digital-output daughters are served, and any other board logs an error. A component
        /// without pins also logs an error that names its ID.
        /// </summary>
        private void SendPhysicalDigOut(Component oComp, bool bVal)
        {
            if (oComp == null)
                return;

            IReadOnlyList<SimCardPin> oIOPins = oComp.IOPinsList;
            if (oIOPins.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("The output does not exist: " + oComp.ID.ToString(), true));
                return;
            }

            SimCardPin oPin = oIOPins[0];
            switch (oPin.SimCardID)
            {
                case SimCardBoardID.MOTHER:
                    SendDigOutToSimCardMB(oPin.PinNo, bVal);
                    return;
                case SimCardBoardID.DIG_OUTS_01:
                case SimCardBoardID.DIG_OUTS_02:
                    SendDigOutToDaughter(oPin.SimCardID, oPin.PinNo, bVal);
                    return;
                default:
                    OnLogMessage(this, new FsLogEventArgs(
                        $"Unsupported digital output board {oPin.SimCardID} in module {Denomination}.", true));
                    return;
            }
        }

        /// <summary>
        /// Replaces any earlier entry for the component, keeping only the latest request. A null
        /// value is stored as empty.
        /// </summary>
        private void CacheModulePoweredDisplayState(Component component, string value, short pointPos, bool singleCharacter, bool point)
        {
            if (component == null)
                return;

            lock (moModulePoweredOutputSync)
            {
                moModulePoweredDisplayStates[component] = new DisplayOutputState
                {
                    Value = value ?? string.Empty,
                    PointPos = pointPos,
                    SingleCharacter = singleCharacter,
                    Point = point
                };
            }
        }

        /// <summary>
        /// Single-character writes go digit by digit with their point flag. All other writes are
        /// group writes from the first pin number, with keep and reverse set and the given point
        /// position. A component without pins is skipped without a log.
        /// </summary>
        private void SendPhysicalDisplay(Component component, string value, short pointPos, bool singleCharacter, bool point)
        {
            if (component == null)
                return;

            IReadOnlyList<SimCardPin> pins = component.IOPinsList;
            if (pins.Count == 0)
                return;

            value = value ?? string.Empty;
            // The component's state is set to the text being sent before the board write, so it
            // holds that text even when the board is missing.
            component.SetState(value);
            SimCardPin pin = pins[0];
            if (singleCharacter)
            {
                switch (pin.SimCardID)
                {
                    case SimCardBoardID.MOTHER:
                        SendDisplayToSimCardMB(pin.PinNo, value, true, point);
                        return;
                    case SimCardBoardID.DISPLAYS_01:
                    case SimCardBoardID.DISPLAYS_02:
                        SendDisplayToDaughter(pin.SimCardID, pin.PinNo, value, true, point);
                        return;
                    default:
                        OnLogMessage(this, new FsLogEventArgs(
                            $"Unsupported display board {pin.SimCardID} in module {Denomination}.", true));
                        return;
                }
            }

            switch (pin.SimCardID)
            {
                case SimCardBoardID.MOTHER:
                    SendDisplaysToSimCardMB(pin.PinNo, value, true, true, pointPos);
                    return;
                case SimCardBoardID.DISPLAYS_01:
                case SimCardBoardID.DISPLAYS_02:
                    SendDisplaysToDaughter(pin.SimCardID, pin.PinNo, value, true, true, pointPos);
                    return;
                default:
                    OnLogMessage(this, new FsLogEventArgs(
                        $"Unsupported display board {pin.SimCardID} in module {Denomination}.", true));
                    return;
            }
        }

        /// <summary>
        /// Pushes the current power level to the hardware once per change. Under the lock it
        /// compares the level with the last one pushed, returns if it is unchanged after the first
        /// commit, and copies the caches; the board writes then run outside the lock. Each cached
        /// output gets its stored value when on and low when off. Displays are touched only while
        /// blanking with module power is enabled: they get their cached text when on and spaces
        /// when off.
        /// </summary>
        internal void CommitPowerStateFS2020()
        {
            // Power is read once, before the lock. Exactly 1 counts as on and anything else as
            // off.
            bool powered = Power == 1f;
            List<KeyValuePair<Component, bool>> digitalSnapshot;
            List<KeyValuePair<Component, DisplayOutputState>> displaySnapshot = null;
            lock (moModulePoweredOutputSync)
            {
                // After a reset, the last level is off and the state is marked initialised, so a
                // commit at Power 0 returns here and only a change to 1 goes through.
                if (mbPhysicalPowerStateInitialized && mbLastPhysicalPowerOn == powered)
                    return;

                mbPhysicalPowerStateInitialized = true;
                mbLastPhysicalPowerOn = powered;
                digitalSnapshot = new List<KeyValuePair<Component, bool>>(moModulePoweredDigitalStates);
                // The display cache is copied only while blanking is enabled; otherwise
                // displaySnapshot stays null.
                if (mbBlankDisplaysWithModulePower)
                    displaySnapshot = new List<KeyValuePair<Component, DisplayOutputState>>(moModulePoweredDisplayStates);
            }

            foreach (KeyValuePair<Component, bool> item in digitalSnapshot)
            {
                // For a cached true output, the pin goes low on a change from 1 to 0 and high
                // again on a change from 0 to 1.
                SendPhysicalDigOut(item.Key, powered && item.Value);
            }

            if (displaySnapshot == null)
                return;

            foreach (KeyValuePair<Component, DisplayOutputState> item in displaySnapshot)
            {
                DisplayOutputState state = item.Value;
                if (state == null)
                    continue;

                string value = powered ? state.Value : SetDisplayValOFF(item.Key);
                // The point position and point are restored only when powered; a blanked display
                // goes out with point position 0 and no point.
                SendPhysicalDisplay(item.Key, value, powered ? state.PointPos : (short)0, state.SingleCharacter, powered && state.Point);
            }
        }

        /// <summary>
        /// Returns the module to an unpowered, empty state. Power is set to 0, the PMDG list is
        /// dropped, both caches are cleared, and the flags are set as if off had already been
        /// pushed, with display blanking disabled. Every digital output is then driven low and
        /// every display blanked directly. Because the caches are empty, a later power-on relights
        /// nothing until outputs are written again.
        /// </summary>
        public void ResetHardwareStateFS2020()
        {
            Power = 0f;
            AllPmdgDataList = null;
            lock (moModulePoweredOutputSync)
            {
                moModulePoweredDigitalStates.Clear();
                moModulePoweredDisplayStates.Clear();
                // Marking off as already pushed keeps the next commit at Power 0 from repeating
                // the work.
                mbPhysicalPowerStateInitialized = true;
                mbLastPhysicalPowerOn = false;
                mbBlankDisplaysWithModulePower = false;
            }

            // These loops write to every digital output and display of the module, whether cached
            // or not.
            foreach (Component component in FindComponents(CompClass.DigOut))
            {
                SendPhysicalDigOut(component, false);
            }

            foreach (Component component in FindComponents(CompClass.Display))
            {
                SendPhysicalDisplay(component, SetDisplayValOFF(component), 0, false, false);
            }
        }

        /// <summary>
        /// Sends a short pulse command on the board of the first I/O pin without checking module
        /// power. Other board kinds are ignored silently, and a component without pins logs an
        /// error.
        /// </summary>
        public virtual void SendShortCmd(CompDen iID, CompType iType)
        {
            Component oComp = FindComponent(iID, iType);
            if (oComp == null)
                return;

            IReadOnlyList<SimCardPin> oIOPins = oComp.IOPinsList;
            if (oIOPins.Count == 0)
            {
                OnLogMessage(this, new FsLogEventArgs("The output does not exist: " + iID.ToString(), true));
                return;
            }

            SimCardPin oPin = oIOPins[0];
            switch (oPin.SimCardID)
            {
                case SimCardBoardID.MOTHER:
                    // A missing mother board or daughter is skipped through the null-conditional
                    // call.
                    GetSimCardMB()?.SendShortCmd(oPin.PinNo);
                    return;
                case SimCardBoardID.DIG_OUTS_01:
                case SimCardBoardID.DIG_OUTS_02:
                    GetDigOutputsDaughter(oPin.SimCardID)?.SendShortCmd(oPin.PinNo);
                    return;
            }
        }

        /// <summary>
        /// True when the component exists and has at least one mapped I/O pin.
        /// </summary>
        public bool IsModuleAlpha(CompDen iID, CompType iType)
        {
            Component oComp = FindComponent(iID, iType);
            return oComp != null && oComp.IOPinsList.Count > 0;
        }

        public override void SubscribeXP()
        {

        }
        protected override void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            base.SubscribeXP(datarefElem, frequency);
        }
        protected override void SubscribeXP(StringDataRefElement datarefElem, int frequency = -1)
        {
            base.SubscribeXP(datarefElem, frequency);
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            base.ManageSimCardDigInputXP(oPin);

            _ = moXPConnector;
        }
        /// <summary>
        /// Only ENC_A and ENC_B pins are read. Any other pin, a null pin, or an encoder that cannot
        /// be found gives 0, and the missing encoder is also logged as a non-error. Otherwise the
        /// encoder works out the direction code from the pin denomination and the pin's new state.
        /// </summary>
        public int GetEncoderDir(BoardPin oPin)
        {
            if (oPin == null || (oPin.ConnectedPinDen != CompPinDen.ENC_A &&
                                 oPin.ConnectedPinDen != CompPinDen.ENC_B))
            {
                return 0;
            }

            RotaryEncoder oEncoder = FindEncoder(oPin.ConnectedCompID);
            if (oEncoder == null)
            {
                OnLogMessage(this, new FsLogEventArgs(
                    $"Encoder {oPin.ConnectedCompID} was not found in module {Denomination}.", false));
                return 0;
            }

            return oEncoder.CalculateRotDirAndSpeed(oPin.ConnectedPinDen, oPin.State);
        }

        public int SendXP_EncCommand(CompDen iID, BoardPin oPin, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            // 1 = aceleracion normal
            // 2 = aceleracion fuerte
            // 0 = no hay movimiento
            int iDirCode = GetEncoderDir(oPin);

            // One command goes out for speed 1 and three for speed 2: the decrement command for
            // negative codes and the increment command for positive ones. Any other code,
            // including 0, sends nothing, and the code is returned unchanged.
            switch (iDirCode)
            {
                case -1:
                    moXPConnector?.SendCommand(oDecCmd);
                    break;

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

            return iDirCode;
        }

        /// <summary>
        /// Going to zero drives the outputs low and keeps their cached states, and power on
        /// relights them from the cache, as the power commit does for FS2020. Displays are not
        /// touched.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            // Power is set before the commit because the commit reads it to decide what to push.
            Power = value;
            CommitPowerStateFS2020();
            return;
        }       
        /// <summary>
        /// The cover command goes before the switch command when the pin is low and the cover value
        /// is 0, or when the pin is high and the cover value is 1. The switch command always
        /// follows. With the pin low and the cover value 1, only the switch command goes out.
        /// </summary>
        protected void SendXP_SW2P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmd, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            if (oPin.State == false)
            {
                if (iCoverVal == 0)
                    moXPConnector?.SendCommand(oXplaneCmdCover);
            }
            else
            {
                if (iCoverVal == 1)
                    moXPConnector?.SendCommand(oXplaneCmdCover);
            }

            moXPConnector?.SendCommand(oXplaneCmd);

            return;
        }        
        /// <summary>
        /// A low pin sends the cover command first when the cover value is 0, then the first
        /// command. A high pin sends the second command first, then the cover command when the
        /// cover value is 1.
        /// </summary>
        protected void SendXP_SW2P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            if (oPin.State == false)
            {
                if (iCoverVal == 0)
                    moXPConnector?.SendCommand(oXplaneCmdCover);

                moXPConnector?.SendCommand(oXplaneCmd1);
            }
            else
            {
                moXPConnector?.SendCommand(oXplaneCmd2);

                if (iCoverVal == 1)
                    moXPConnector?.SendCommand(oXplaneCmdCover);
            }
        }
        /// <summary>
        /// Each edge gives one command. POS_ON2 low or POS_ON3 high sends up; POS_ON2 high or
        /// POS_ON3 low sends down. Other pins send nothing.
        /// </summary>
        protected void SendXP_SW3P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn)
        {
            switch (oPin.ConnectedPinDen)
            {
                case CompPinDen.POS_ON2:
                    if (oPin.State == false)
                        moXPConnector?.SendCommand(oXplaneCmdUp);
                    else
                        moXPConnector?.SendCommand(oXplaneCmdDn);
                    break;
                case CompPinDen.POS_ON3:
                    if (oPin.State == false)
                        moXPConnector?.SendCommand(oXplaneCmdDn);
                    else
                        moXPConnector?.SendCommand(oXplaneCmdUp);
                    break;
            }
            return;
        }        
        /// <summary>
        /// Same mapping with cover handling. POS_ON2 low sends up alone. POS_ON2 high and POS_ON3
        /// high send the cover command first when the cover value is 0. POS_ON3 low sends down and
        /// then the cover command when the cover value is 1.
        /// </summary>
        protected void SendXP_SW3P_Pos(BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            switch (oPin.ConnectedPinDen)
            {
                case CompPinDen.POS_ON2:
                    if (oPin.State == false)
                        moXPConnector?.SendCommand(oXplaneCmdUp);
                    else
                    {
                        if (iCoverVal == 0)
                            moXPConnector?.SendCommand(oXplaneCmdCover);

                        moXPConnector?.SendCommand(oXplaneCmdDn);
                    }
                    break;
                case CompPinDen.POS_ON3:
                    if (oPin.State == false)
                    {
                        moXPConnector?.SendCommand(oXplaneCmdDn);

                        if (iCoverVal == 1)
                            moXPConnector?.SendCommand(oXplaneCmdCover);
                    }
                    else
                    {
                        if (iCoverVal == 0)
                            moXPConnector?.SendCommand(oXplaneCmdCover);

                        moXPConnector?.SendCommand(oXplaneCmdUp);
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// Uses the same command for both directions, with hardware sync on.
        /// </summary>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iVal, XPlaneCommand oXplaneCmd, bool bNegLogic = false)
        {
            try
            {
                SyncroHW_Switch2P_WithXplane(iID, iVal, oXplaneCmd, oXplaneCmd, bNegLogic, true);   
            }
            catch (System.Exception)
            {
                throw;
            }
           
        }

        /// <summary>
        /// Compares the stored switch state with the simulator value. With the switch off, normal
        /// logic sends the first command when the value is 1, or when it is 0 with hardware sync
        /// off; negated logic sends it when the value is 0. With the switch on, normal logic sends
        /// the second command when the value is 0, and negated logic when it is 1. IsON is called
        /// on the lookup result, so the switch must exist; any exception is rethrown.
        /// </summary>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iVal, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, bool bNegLogic = false, bool bIsHwSwSyncro = true)
        {
            try
            {
                lock (thisLock)
                {
                    if (!FindComponent(iID, CompType.Switch).IsON())
                    {
                        if (!bNegLogic)
                        {
                            if (bIsHwSwSyncro)
                            {
                                if (iVal == 1)
                                    moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                            else if (iVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmd1);
                        }
                        else
                        {
                            if (iVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmd1);
                        }
                    }
                    else
                    {
                        if (!bNegLogic)
                        {
                            if (iVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmd2);
                        }
                        else
                        {
                            if (iVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmd2);
                        }
                    }
                }           
            }
            catch (System.Exception)
            {
                throw;
            }            
        }
        /// <summary>
        /// Uses one command for both directions and passes the cover value and cover command
        /// through.
        /// </summary>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iSwitchVal, XPlaneCommand oXplaneCmd, float iCoverVal, XPlaneCommand oXplaneCmdCover, bool bIsHwSwSyncro = true)
        {
            try
            {
                SyncroHW_Switch2P_WithXplane(iID, iSwitchVal, oXplaneCmd, oXplaneCmd, iCoverVal, oXplaneCmdCover, bIsHwSwSyncro);
                
            }
            catch (System.Exception)
            {
                throw;
            }          
        }

        /// <summary>
        /// With the switch off, the value checked is 0 when hardware sync is on and 1 when it is
        /// off; a match sends the cover command first if the cover value is 0, then the first
        /// command. With the switch on, the value checked is 1 with sync on and 0 with sync off; a
        /// match sends the cover command first if the cover value is 1, then the second command.
        /// </summary>
        protected void SyncroHW_Switch2P_WithXplane(CompDen iID, float iSwitchVal, XPlaneCommand oXplaneCmd1, XPlaneCommand oXplaneCmd2, float iCoverVal, XPlaneCommand oXplaneCmdCover, bool bIsHwSwSyncro = true)
        {
            try
            {
                lock (thisLock)
                {
                    if (!FindComponent(iID, CompType.Switch).IsON())
                    {
                        if (bIsHwSwSyncro)
                        {
                            if (iSwitchVal == 0)
                            {
                                if (iCoverVal == 0)
                                    moXPConnector?.SendCommand(oXplaneCmdCover);

                                moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                        }
                        else
                        {
                            if (iSwitchVal == 1)
                            {
                                if (iCoverVal == 0)
                                    moXPConnector?.SendCommand(oXplaneCmdCover);

                                moXPConnector?.SendCommand(oXplaneCmd1);
                            }
                        }
                    }
                    else
                    {
                        if (bIsHwSwSyncro)
                        {
                            if (iSwitchVal == 1)
                            {
                                if (iCoverVal == 1)
                                    moXPConnector?.SendCommand(oXplaneCmdCover);

                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                        else
                        {
                            if (iSwitchVal == 0)
                            {
                                if (iCoverVal == 1)
                                    moXPConnector?.SendCommand(oXplaneCmdCover);

                                moXPConnector?.SendCommand(oXplaneCmd2);
                            }
                        }
                    }
                }               
            }
            catch (System.Exception)
            {
                throw;
            }            
        }

        /// <summary>
        /// Reads the switch's reported position, treating a high pin or no position as the centre
        /// A. POS_ON2 sends the command when the cap value is 0; centre and POS_ON3 send it when
        /// the cap value is 1.
        /// </summary>
        protected void SyncroHW_Switch3PCap_WithXplane(CompDen iID, float iCapSwVal, XPlaneCommand oXplaneCmd, bool bNegLogic = false)
        {
            try
            {
                lock(thisLock)
                {
                    // The lookup is cast to ToggleSwitch, so a missing or different component
                    // throws, and the exception is rethrown.
                    ToggleSwitch oSw = (ToggleSwitch)FindComponent(iID, CompType.Switch);
                    CompPinDen posState;

                    CompPin oSwPos = oSw.SwithPos();
                    if (oSwPos != null)
                    {
                        posState = oSwPos.Den;
                        if (oSwPos.State == true)
                            posState = CompPinDen.A;
                    }
                    else
                        posState = CompPinDen.A;

                    switch (posState)
                    {
                        case CompPinDen.POS_ON2:
                            if (iCapSwVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmd);
                            break;

                        case CompPinDen.A:
                            if (iCapSwVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmd);
                            break;

                        case CompPinDen.POS_ON3:
                            if (iCapSwVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmd);
                            break;
                    }
                }           
            }
            catch (System.Exception)
            {
                throw;
            }          
        }
        /// <summary>
        /// Sends at most one command per call: clockwise when the hardware position is above the
        /// simulator value, anticlockwise when below. The hardware position is the engaged pin's
        /// Tag or pin number, or 0 when nothing is engaged. With no pin on and a simulator value of
        /// 3, one anticlockwise command goes out. This helper does not take the sync lock.
        /// </summary>
        protected void SyncroHW_Rotary_WithXplane(CompDen iID, float iCuXP_RotPos, XPlaneCommand oClockCmd, XPlaneCommand oAntiClockCmd, bool bByTag = false)
        {
            int iHwRotPos = 0;

            try
            {
                Component cmp_rotary = FindComponent(iID, CompType.Rotary);

                if (bByTag == true)
                {
                    // A Tag that is not an integer makes Convert.ToInt32 throw FormatException,
                    // which is rethrown, while a null Tag gives 0.
                    if (cmp_rotary.FindPinON() != null)
                        iHwRotPos = Convert.ToInt32(cmp_rotary.FindPinON().Tag);
                }
                else if (cmp_rotary.FindPinON() != null)
                    iHwRotPos = cmp_rotary.FindPinON().PinNo;

                // Equal positions send nothing.
                if (iHwRotPos > iCuXP_RotPos)
                    moXPConnector?.SendCommand(oClockCmd);
                else if (iHwRotPos < iCuXP_RotPos)
                    moXPConnector?.SendCommand(oAntiClockCmd);
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends two commands where the switch is two steps away. With normal logic, POS_ON2 low
        /// sends down once for value 0 and twice for value 1. Centre sends up for value 1 and
        /// nothing for 0. POS_ON3 low sends up twice for value 0 and down once for 1. Negated logic
        /// swaps up and down. The cover command goes first for POS_ON2 and centre when the cover
        /// value is 0, and last for POS_ON3 when it is 1.
        /// </summary>
        private void SyncroHW_Cover_Pos_Case1(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                lock (thisLock)
                {
                    // A high pin is treated as the centre position A, whatever its denomination.
                    CompPinDen posState = oPin.ConnectedPinDen;
                    if (oPin.State == true)
                        posState = CompPinDen.A;

                    switch (posState)
                    {
                        case CompPinDen.POS_ON2:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            // A value of -1 skips the switch commands, while the cover rule still
                            // applies.
                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 1)
                                {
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
                                }
                            }
                            break;

                        case CompPinDen.A:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.POS_ON3:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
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
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }

                            if (iCoverVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            break;
                    }
                }               
            }
            catch (System.Exception)
            {
                throw;
            }
            
        }
        /// <summary>
        /// Copies the switch's reported position into a fresh BoardPin and hands it to one of three
        /// case tables; any other case number sends nothing. With the default cover value of -1 no
        /// cover command is sent, since the tables react only to 0 or 1. A component that is
        /// missing or is not a ToggleSwitch makes the cast throw, and the exception is rethrown.
        /// </summary>
        protected void SyncroHW_Switch3P_WithXplane(CompDen iID, float iSwVal, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic = false, byte iCase = 1, float iCoverVal = -1, XPlaneCommand oXplaneCmdCover = null)
        {
            BoardPin oPin = null;
            try
            {
                CompPin oSwPin = ((ToggleSwitch)FindComponent(iID, CompType.Switch)).SwithPos();

                // The copy keeps the denomination, state, function and tag. When no position is
                // reported, an empty BoardPin is used instead.
                if (oSwPin != null)
                    oPin = new BoardPin(oSwPin.Den, oSwPin.State, oSwPin.Function, oSwPin.Tag);
                else
                    oPin = new BoardPin();

                switch (iCase)
                {
                    case 1:
                        SyncroHW_SW3P_Pos_Case1(iSwVal, oPin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;
                    case 2:
                        SyncroHW_SW3P_Pos_Case2(iSwVal, oPin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;
                    case 3:
                        SyncroHW_SW3P_Pos_Case3(iSwVal, oPin, oXplaneCmdUp, oXplaneCmdDn, bNegLogic, iCoverVal, oXplaneCmdCover);
                        break;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }      
        /// <summary>
        /// Case 1 table, normal logic: POS_ON2 low sends down for value 0 or 1. Centre sends up for
        /// value 1 and nothing for 0. POS_ON3 low sends up for 0 and down for 1. Negated logic
        /// swaps up and down, and a value of -1 sends no switch command. The cover command goes
        /// first for POS_ON2 and centre when the cover value is 0, and after the switch command for
        /// POS_ON3 when it is 1.
        /// </summary>
        private void SyncroHW_SW3P_Pos_Case1(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                lock (thisLock)
                {
                    // A high pin is treated as the centre position A, so only a low pin keeps its
                    // denomination.
                    CompPinDen posState = oPin.ConnectedPinDen;
                    if (oPin.State == true)
                        posState = CompPinDen.A;

                    switch (posState)
                    {
                        case CompPinDen.POS_ON2:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }
                            break;

                        case CompPinDen.A:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.POS_ON3:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }

                            if (iCoverVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            break;
                    }
                }            
            }
            catch (System.Exception)
            {
                throw;
            }            
        }        
        /// <summary>
        /// Case 3 table, normal logic: POS_ON2 low sends up for value 0 or 1. Centre sends up for 1
        /// and nothing for 0. POS_ON3 low sends up for 0 and down for 1. Negated logic swaps up and
        /// down. A value of -1 sends no switch command, and the cover rule is the same as in case
        /// 1.
        /// </summary>
        private void SyncroHW_SW3P_Pos_Case3(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                lock (thisLock)
                {
                    CompPinDen posState = oPin.ConnectedPinDen;
                    if (oPin.State == true)
                        posState = CompPinDen.A;

                    switch (posState)
                    {
                        case CompPinDen.POS_ON2:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.A:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.POS_ON3:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }

                            if (iCoverVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            break;
                    }
                }              
            }
            catch (System.Exception)
            {
                throw;
            }        
        }        
        /// <summary>
        /// Case 2 table, normal logic, with values up to 2: POS_ON2 low sends up for 0 and 2 and
        /// down for 1. Centre sends down for 0, up for 2 and nothing for 1. POS_ON3 low sends down
        /// for 0 and 1. Negated logic swaps up and down, and the cover rule is the same as in case
        /// 1.
        /// </summary>
        private void SyncroHW_SW3P_Pos_Case2(float iSwVal, BoardPin oPin, XPlaneCommand oXplaneCmdUp, XPlaneCommand oXplaneCmdDn, bool bNegLogic, float iCoverVal, XPlaneCommand oXplaneCmdCover)
        {
            try
            {
                lock (thisLock)
                {
                    CompPinDen posState = oPin.ConnectedPinDen;
                    if (oPin.State == true)
                        posState = CompPinDen.A;

                    switch (posState)
                    {
                        case CompPinDen.POS_ON2:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 2)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.A:
                            if (iCoverVal == 0)
                                moXPConnector?.SendCommand(oXplaneCmdCover);

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 2)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }
                            break;

                        case CompPinDen.POS_ON3:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }

                            if (iCoverVal == 1)
                                moXPConnector?.SendCommand(oXplaneCmdCover);
                            break;

                        // A low momentary pin also reaches this table. MOM_UP_DN sends up and
                        // MOM_DN_UP sends down for values 0 and 1, swapped under negated logic,
                        // and no cover command is sent.
                        case CompPinDen.MOM_UP_DN:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                }
                            }

                            break;

                        case CompPinDen.MOM_DN_UP:

                            if (iSwVal != -1)
                            {
                                if (iSwVal == 0)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                                else if (iSwVal == 1)
                                {
                                    if (bNegLogic)
                                        moXPConnector?.SendCommand(oXplaneCmdUp);
                                    else
                                        moXPConnector?.SendCommand(oXplaneCmdDn);
                                }
                            }

                            break;
                    }
                }              
            }
            catch (System.Exception)
            {
                throw;
            }
            
        }
        /// <summary>
        /// Sends one command per step of difference. When the hardware is below the simulator it
        /// decrements, otherwise it increments, so hardware 2 and sim 5 give three decrements. A
        /// fractional sim value rounds the count up: sim 3.5 and hardware 2 give two commands.
        /// Returns false when no position is engaged, and nothing is sent in that case.
        /// </summary>
        protected bool SyncroHW_RotWithXplane(CompDen iID, float iVal, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd, bool bByTag = false)
        {
            int iHwRotPos = 0;
            bool bOut = true;

            try
            {
                // The whole lookup, comparison and command burst runs under the sync lock. A
                // missing rotary throws, and the exception is rethrown.
                lock (thisLock)
                {
                    Component oComp = FindComponent(iID, CompType.Rotary);

                    if (bByTag == true)
                    {
                        // A Tag that is not an integer throws FormatException, which is rethrown,
                        // while a null Tag gives 0.
                        if (oComp.FindPinON() != null)
                            iHwRotPos = Convert.ToInt32(oComp.FindPinON().Tag);
                        else
                            bOut = false;
                    }
                    else if (oComp.FindPinON() != null)
                        iHwRotPos = oComp.FindPinON().PinNo;
                    else
                        bOut = false;

                    if (bOut == true)
                    {
                        // Equal positions run neither loop body, so nothing is sent and true is
                        // still returned.
                        if (iHwRotPos < iVal)
                        {
                            for (int i = 0; i < (iVal - iHwRotPos); i++)
                            {
                                moXPConnector?.SendCommand(oDecCmd);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < iHwRotPos - iVal; i++)
                            {
                                moXPConnector?.SendCommand(oIncCmd);
                            }
                        }
                    }
                }               
            }
            catch (System.Exception)
            {
                throw;
            }
            return bOut;
        }

        /// <summary>
        /// On a pin going low, the difference between its Tag and the previous position sets how
        /// many commands go out. Previous 1 and tag 4 give three increments; previous 5 and tag 2
        /// give three decrements. The previous position is passed by value and not updated, and
        /// high pins send nothing.
        /// </summary>
        protected void SendXP_RotPos(BoardPin oPin, float iPrevBankPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            try
            {
                if (!oPin.State)
                {
                    int iCurPos = Convert.ToInt32(oPin.Tag);

                    // A fractional previous position rounds the count up, so previous 1.5 and tag
                    // 3 give two increments.
                    if (iCurPos > iPrevBankPos)
                    {
                        for (int i = 0; i < iCurPos - iPrevBankPos; i++)
                        {
                            moXPConnector?.SendCommand(oIncCmd);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < iPrevBankPos - iCurPos; i++)
                        {
                            moXPConnector?.SendCommand(oDecCmd);
                        }
                    }
                }               
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends one command per unit and writes the result back to the caller's tracked position.
        /// </summary>
        protected void SendXP_RotPos2(BoardPin oPin, ref float iCuXP_RotPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            try
            {
                // Only a low pin moves the position: tracked 2 and tag 5 send three increments and
                // leave 5. A fractional tracked value keeps its fraction, so 2.5 with tag 4 sends
                // two increments and ends at 4.5.
                if (oPin.State == false)
                {
                    int iCurPos = Convert.ToInt32(oPin.Tag);

                    if (iCurPos > iCuXP_RotPos)
                    {
                        while (iCuXP_RotPos < iCurPos)
                        {
                            moXPConnector?.SendCommand(oIncCmd);
                            iCuXP_RotPos++;
                        }
                    }
                    else
                    {
                        while (iCuXP_RotPos > iCurPos)
                        {
                            moXPConnector?.SendCommand(oDecCmd);
                            iCuXP_RotPos--;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }            
        }
        
        /// <summary>
        /// Steps from the simulator value to the engaged pin's Tag or pin number, one command per
        /// step. The value is a copy, so the caller's variable is not updated. With no pin engaged
        /// the target is 0. This overload looks the rotary up itself and does not take the sync
        /// lock.
        /// </summary>
        protected void SendXP_RotPos2(CompDen iID, float iCuXP_RotPos, XPlaneCommand oClockCmd, XPlaneCommand oAntiClockCmd, bool bByTag = false)
        {
            int iHwRotPos = 0;

            try
            {
                Component cmp_rotary = FindComponent(iID, CompType.Rotary);

                if (bByTag == true)
                {
                    if (cmp_rotary.FindPinON() != null)
                        iHwRotPos = Convert.ToInt32(cmp_rotary.FindPinON().Tag);
                }
                else if (cmp_rotary.FindPinON() != null)
                    iHwRotPos = cmp_rotary.FindPinON().PinNo;

                if (iHwRotPos > iCuXP_RotPos)
                {
                    while (iCuXP_RotPos < iHwRotPos)
                    {
                        moXPConnector?.SendCommand(oClockCmd);
                        iCuXP_RotPos++;
                    }
                }
                else if (iHwRotPos < iCuXP_RotPos)
                {
                    while (iCuXP_RotPos > iHwRotPos)
                    {
                        moXPConnector?.SendCommand(oAntiClockCmd);
                        iCuXP_RotPos--;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Moves at most one step per call towards the low pin's Tag and adjusts the tracked
        /// position by one, so tracked 2 and tag 5 send one increment and leave 3. Repeated calls
        /// converge, and equal values send nothing.
        /// </summary>
        protected void SendXP_RotPos3(BoardPin oPin, ref float iCuXP_RotPos, XPlaneCommand oIncCmd, XPlaneCommand oDecCmd)
        {
            try
            {
                if (oPin.State == false)
                {
                    int iCurPos = Convert.ToInt32(oPin.Tag);

                    if (iCurPos > iCuXP_RotPos)
                    {                        
                        moXPConnector?.SendCommand(oIncCmd);
                        iCuXP_RotPos++;                       
                    }
                    else if (iCurPos < iCuXP_RotPos)
                    {                       
                        moXPConnector?.SendCommand(oDecCmd);
                        iCuXP_RotPos--;                       
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /*
        updateCompState
        Given an input pin and its new state, update the state of the component
        attached to that pin. No output parameters, the updated state is stored
        internally.
        */
        public void UpdateCompState(DigInput oInput)
        {
            // A null input or pin is ignored. A component or component pin that cannot be found is
            // logged as a non-error and ignored before any state changes.
            BoardPin oPin = oInput?.SC_Pin;
            if (oPin == null)
                return;

            Component component = FindComponent(oPin.ConnectedCompID, oPin.ConnectedCompType);
            if (component == null)
            {
                OnLogMessage(this, new FsLogEventArgs(
                    $"Component {oPin.ConnectedCompID}/{oPin.ConnectedCompType} was not found in module {Denomination}.", false));
                return;
            }

            CompPin componentPin = component.FindPinByDen(oPin.ConnectedPinDen);
            if (componentPin == null)
            {
                OnLogMessage(this, new FsLogEventArgs(
                    $"Pin {oPin.ConnectedPinDen} was not found in component {oPin.ConnectedCompID}.", false));
                return;
            }

            // The component's pin state is set first, so readers such as GetExternalThreePosition
            // see the new position before the maintained copy is stored.
            component.SetPinState(oPin.ConnectedPinDen, oPin.State);

            if (IsMaintainedSimulatorInput(oPin))
            {
                // A separate BoardPin copies the routing fields, the state and the tag, so the
                // stored entry does not follow later changes to the incoming pin object.
                BoardPin snapshot = new BoardPin
                {
                    ConnectedModType = oPin.ConnectedModType,
                    ConnectedModLoc = oPin.ConnectedModLoc,
                    ConnectedCompID = oPin.ConnectedCompID,
                    ConnectedCompType = oPin.ConnectedCompType,
                    ConnectedPinDen = oPin.ConnectedPinDen,
                    State = oPin.State,
                    Tag = oPin.Tag
                };
                lock (maintainedInputsSync)
                {
                    // There is one entry per component and pin denomination, for example separate
                    // POS_ON2 and POS_ON3 entries for a switch, so the latest state of each pin
                    // replaces the earlier one.
                    maintainedInputs[oPin.ConnectedCompID.ToString() + "/" + oPin.ConnectedPinDen.ToString()] = snapshot;
                }
            }
        }
        public virtual void UnSubscribeXP()
        {
            // Unsubscribes every dataref string held as a value in DataRefsDictionary.
            foreach (string dataRef in DataRefsDictionary.Values)
            {
                UnSubscribeXP(dataRef);
            }
        }
        public override void SyncroSimAndPMDG()
        {
            base.SyncroSimAndPMDG();
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The list is stored here, and the base call receives null instead of the list.
            AllPmdgDataList = AllPmdgData;
            base.ReceivePmdgDataFromFS2020Server(sField, sVal, null);
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            base.ManageSimCardDigInputFS2020(oPin);
        }
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar sField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            // The list is stored here, and the base call receives null instead of the list.
            AllSimConnectDataList = AllSimConnectData;
            base.ReceiveSimConnectDataFromFS2020Server(sField, sVal, null);
        }

        /// <summary>
        /// Sync problems are logged as non-errors, prefixed with the module's denomination and the
        /// operation name.
        /// </summary>
        private void LogSyncIssue(string operation, string detail)
        {
            OnLogMessage(this, new FsLogEventArgs(
                $"Module {Denomination}: {operation}: {detail}", false));
        }

        private void LogSyncException(string operation, Exception ex)
        {
            // A null exception gives "Unknown error."; otherwise the message and the failing
            // method are joined.
            LogSyncIssue(operation, ex == null ? "Unknown error." : $"{ex.Message} / {ex.TargetSite}");
        }

        /// <summary>
        /// Succeeds only when the component is a ToggleSwitch and reports a position; either
        /// failure is logged under the caller's operation name.
        /// </summary>
        private bool TryGetToggleSwitchPosition(CompDen componentId, string operation,
            out ToggleSwitch toggleSwitch, out CompPin position)
        {
            toggleSwitch = FindComponent(componentId, CompType.Switch) as ToggleSwitch;
            position = null;
            if (toggleSwitch == null)
            {
                LogSyncIssue(operation, $"Toggle switch {componentId} was not found.");
                return false;
            }

            position = toggleSwitch.SwithPos();
            if (position == null)
            {
                LogSyncIssue(operation, $"Toggle switch {componentId} has no readable position.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false silently when no pin is on or the active pin is A. It returns false with a
        /// log when the rotary is missing, or, by tag, when the Tag is not a byte from 0 to 255.
        /// Otherwise the position is the parsed Tag or the pin number.
        /// </summary>
        private bool TryGetRotaryPosition(CompDen componentId, bool byTag, string operation,
            out Rotary rotary, out uint hardwarePosition)
        {
            rotary = FindComponent(componentId, CompType.Rotary) as Rotary;
            hardwarePosition = 0;
            if (rotary == null)
            {
                LogSyncIssue(operation, $"Rotary {componentId} was not found.");
                return false;
            }

            CompPin activePin = rotary.FindPinON();
            if (activePin == null || activePin.Den == CompPinDen.A)
                return false;

            if (byTag)
            {
                if (!byte.TryParse(activePin.Tag, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte parsedPosition))
                {
                    LogSyncIssue(operation, $"Rotary {componentId} has an invalid Tag value '{activePin.Tag}'.");
                    return false;
                }
                hardwarePosition = parsedPosition;
            }
            else
            {
                hardwarePosition = activePin.PinNo;
            }

            return true;
        }

        /// <summary>
        /// Accepts invariant-culture integers from 0 to 255. Anything else, null included, is
        /// logged and fails, so values such as "256" or "-1" stop the sync.
        /// </summary>
        private bool TryParsePmdgByte(string value, string operation, out byte parsedValue)
        {
            if (byte.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedValue))
                return true;

            LogSyncIssue(operation, $"Invalid PMDG value '{value ?? "<null>"}'.");
            return false;
        }

        /// <summary>
        /// Maps the hardware position to a zero-based simulator value and raises the event only
        /// when it differs from the current PMDG value. Parse failures, missing rotaries and
        /// out-of-range positions are logged and send nothing. Exceptions are logged rather than
        /// rethrown.
        /// </summary>
        protected void SyncroSC_RotPos(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt, bool bReverse, bool bByTag = false)
        {
            try
            {
                if (!TryParsePmdgByte(sCuPMDG_RotPos, nameof(SyncroSC_RotPos), out byte cuPmdgPos)
                    || !TryGetRotaryPosition(iID, bByTag, nameof(SyncroSC_RotPos), out Rotary rotary, out uint hwRotPos))
                {
                    return;
                }

                // The number of mapped I/O pins is taken as the number of positions.
                int positionCount = rotary.IOPinsList.Count;
                if (positionCount <= 0)
                {
                    LogSyncIssue(nameof(SyncroSC_RotPos), $"Rotary {iID} has no mapped I/O pins.");
                    return;
                }

                uint outEvt;
                if (bReverse)
                {
                    if (hwRotPos > positionCount)
                    {
                        LogSyncIssue(nameof(SyncroSC_RotPos), $"Rotary {iID} position {hwRotPos} is outside the mapped range 1..{positionCount}.");
                        return;
                    }
                    // Reversed, the value is the pin count minus the position: with four pins,
                    // position 1 gives 3, position 4 gives 0, and position 0 passes and gives 4.
                    outEvt = (uint)positionCount - hwRotPos;
                }
                else
                {
                    if (hwRotPos == 0 || hwRotPos > positionCount)
                    {
                        LogSyncIssue(nameof(SyncroSC_RotPos), $"Rotary {iID} position {hwRotPos} is outside the mapped range 1..{positionCount}.");
                        return;
                    }
                    // Not reversed, the value is the position minus 1, so position 3 gives 2, and
                    // position 0 has already been rejected.
                    outEvt = hwRotPos - 1;
                }

                // Equal values raise nothing, so repeated syncs with unchanged positions stay
                // silent.
                if (cuPmdgPos != outEvt)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, outEvt));
                }
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_RotPos), ex);
            }
        }
        /// <summary>
        /// Sends the current PMDG value back as the event argument whenever the rotary exists,
        /// without comparing it with the hardware.
        /// </summary>
        protected void SyncroSC_RotPos(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt)
        {
            try
            {
                if (!TryParsePmdgByte(sCuPMDG_RotPos, nameof(SyncroSC_RotPos), out byte cuPmdgPos))
                    return;

                if (!(FindComponent(iID, CompType.Rotary) is Rotary))
                {
                    LogSyncIssue(nameof(SyncroSC_RotPos), $"Rotary {iID} was not found.");
                    return;
                }

                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, cuPmdgPos));
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_RotPos), ex);
            }
        }
        /// <summary>
        /// In case 1, POS_ON2 low gives 10000, POS_ON3 low gives 20000, and released or centre
        /// gives 5000. In case 2, POS_ON2 low gives 20000 and released gives 5000, while POS_ON3
        /// low gives 10000 and released gives 5000. Unknown pins or cases give 0.
        /// </summary>
        public uint SetValSC_ToggleSW_3P_NON(BoardPin oPin, byte iCase = 1)
        {
            uint iVal = 0;
            switch (iCase)
            {
                case 1:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.POS_ON2:
                            if (oPin.State == false)
                                iVal = 10000;
                            else
                                iVal = 5000;
                            break;

                        case CompPinDen.POS_ON3:
                            if (oPin.State == false)
                                iVal = 20000;
                            else
                                iVal = 5000;
                            break;

                        case CompPinDen.A:
                            iVal = 5000;
                            break;
                    }
                    break;

                case 2:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.POS_ON2:
                            if (oPin.State == false)
                                iVal = 20000;
                            else
                                iVal = 5000;
                            break;

                        case CompPinDen.POS_ON3:
                            if (oPin.State == false)
                                iVal = 10000;
                            else
                                iVal = 5000;
                            break;

                        case CompPinDen.A:
                            iVal = 5000;
                            break;
                    }
                    break;
            }
            return iVal;
        }
        /// <summary>
        /// Turns a three-position switch pin into 0, 1 or 2. In case 1, POS_ON2 low gives 2 and
        /// POS_ON3 low gives 0; case 2 swaps these; a high pin or centre A gives 1 in both. Unknown
        /// pins or cases give 0, the same value as a low end position.
        /// </summary>
        public uint SetValSC_ToggleSW_3P(BoardPin oPin, byte iCase = 1)
        {
            uint iVal = 0;
            switch (iCase)
            {
                case 1:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.POS_ON2:
                            if (oPin.State == false)
                                iVal = 2;
                            else
                                iVal = 1;
                            break;

                        case CompPinDen.POS_ON3:
                            if (oPin.State == false)
                                iVal = 0;
                            else
                                iVal = 1;
                            break;

                        case CompPinDen.A:
                            iVal = 1;
                            break;
                    }
                    break;

                case 2:
                    switch (oPin.ConnectedPinDen)
                    {
                        case CompPinDen.POS_ON2:
                            if (oPin.State == false)
                                iVal = 0;
                            else
                                iVal = 1;
                            break;

                        case CompPinDen.POS_ON3:
                            if (oPin.State == false)
                                iVal = 2;
                            else
                                iVal = 1;
                            break;

                        case CompPinDen.A:
                            iVal = 1;
                            break;
                    }
                    break;
            }
            return iVal;
        }

        /// <summary>
        /// With the switch at MOM_UP_DN, normal mode raises guard 1 and then the switch event with
        /// the normal position, while inverted mode raises guard 0 only. At centre A the two modes
        /// swap. Other positions are logged, and exceptions are logged without being rethrown.
        /// </summary>
        protected void SyncroSC_ToggleSW_WithGuard2P(CompDen iID, PMDGEvents iGuardEvt, PMDGEvents iSWEvt, bool bInvert = false, bool bNormalON = false)
        {
            try
            {
                if (!TryGetToggleSwitchPosition(iID, nameof(SyncroSC_ToggleSW_WithGuard2P), out ToggleSwitch toggleSwitch, out CompPin position))
                {
                    return;
                }

                // The normal position is 1 when bNormalON is set and 0 otherwise; it is sent only
                // together with guard 1, after it.
                uint normalPosition = bNormalON ? 1u : 0u;
                switch (position.Den)
                {
                    case CompPinDen.MOM_UP_DN:
                        if (bInvert)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                            OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, normalPosition));
                        }
                        break;
                    case CompPinDen.A:
                        if (bInvert)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                            OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, normalPosition));
                        }
                        else
                            OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                        break;
                    default:
                        LogSyncIssue(nameof(SyncroSC_ToggleSW_WithGuard2P), $"Toggle switch {iID} returned unexpected position {position.Den}.");
                        break;
                }
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_ToggleSW_WithGuard2P), ex);
            }
        }
        /// <summary>
        /// MOM_UP_DN gives iOn and centre A gives 0, swapped when inverted. With iOn 2 and no
        /// inversion, MOM_UP_DN raises 2. Any other position is logged and raises nothing.
        /// </summary>
        protected void SyncroSC_ToggleSW_2P(CompDen iID, PMDGEvents iEvt, bool bInvert = false, uint iOn = 1)
        {
            try
            {
                if (!TryGetToggleSwitchPosition(iID, nameof(SyncroSC_ToggleSW_2P), out ToggleSwitch toggleSwitch, out CompPin position))
                {
                    return;
                }

                uint outEvt;
                switch (position.Den)
                {
                    case CompPinDen.MOM_UP_DN:
                        outEvt = bInvert ? 0u : iOn;
                        break;
                    case CompPinDen.A:
                        outEvt = bInvert ? iOn : 0u;
                        break;
                    default:
                        LogSyncIssue(nameof(SyncroSC_ToggleSW_2P), $"Toggle switch {iID} returned unexpected position {position.Den}.");
                        return;
                }

                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, outEvt));
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_ToggleSW_2P), ex);
            }
        }
        /// <summary>
        /// Raises an event on every call whenever the switch exists, regardless of the simulator
        /// value; a missing switch is logged.
        /// </summary>
        protected void SyncroSC_ToggleSW_Rot2P(CompDen iID, string sCuPMDG_RotPos, PMDGEvents iEvt, bool bInvert, bool bByTag = false)
        {
            try
            {
                if (!(FindComponent(iID, CompType.Switch) is ToggleSwitch cmp_sw))
                {
                    LogSyncIssue(nameof(SyncroSC_ToggleSW_Rot2P), $"Toggle switch {iID} was not found.");
                    return;
                }

                // State 0 gives 1 and any other state gives 0 when bInvert is false; bInvert
                // reverses both.
                uint outEvt = (cmp_sw.State == 0 ? !bInvert : bInvert) ? 1u : 0u;
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, outEvt));
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_ToggleSW_Rot2P), ex);
            }
        }

        /// <summary>
        /// A high pin always raises guard 1 and switch 1. A low pin is mapped through
        /// SetValSC_ToggleSW_3P. In case 1, POS_ON2 low maps to 2 and raises guard 0 alone, while
        /// POS_ON3 low maps to 0 and raises guard 1 and then switch 0. In case 2, POS_ON2 low maps
        /// to 0 with the same two events, and POS_ON3 low maps to 2 and raises guard 1 then switch
        /// 2. Other case numbers map to 0 and raise nothing.
        /// </summary>
        protected void SendSCEvent_ToggleSW_WithGuard_3P(BoardPin oPin, byte iCase, PMDGEvents iGuardEvt, PMDGEvents iSWEvt)
        {
            if (oPin == null)
            {
                LogSyncIssue(nameof(SendSCEvent_ToggleSW_WithGuard_3P), "The received hardware pin is null.");
                return;
            }

            if (oPin.State == false)
            {
                switch (SetValSC_ToggleSW_3P(oPin, iCase))
                {
                    case 1:
                        break;
                    case 0:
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
        /// <summary>
        /// Maps the switch's reported denomination without looking at its state. POS_ON2 raises
        /// guard 1 and switch 0, centre A raises guard 1 and switch 1. POS_ON3 raises guard 0 alone
        /// in case 1, or guard 1 and switch 2 in case 2. Unknown cases and positions are logged.
        /// </summary>
        protected void SyncroSC_ToggleSW_WithGuard3P(CompDen iID, PMDGEvents iGuardEvt, PMDGEvents iSWEvt, byte iCase)
        {
            try
            {
                if (!TryGetToggleSwitchPosition(iID, nameof(SyncroSC_ToggleSW_WithGuard3P), out ToggleSwitch toggleSwitch, out CompPin position))
                {
                    return;
                }

                switch (position.Den)
                {
                    case CompPinDen.POS_ON2:
                        OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                        OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 0));
                        break;
                    case CompPinDen.A:
                        OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                        OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 1));
                        break;
                    case CompPinDen.POS_ON3:
                        switch (iCase)
                        {
                            case 1:
                                OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 0));
                                break;
                            case 2:
                                OnPmdgEvt(this, new PmdgEvtArgs(iGuardEvt, 1));
                                OnPmdgEvt(this, new PmdgEvtArgs(iSWEvt, 2));
                                break;
                            default:
                                LogSyncIssue(nameof(SyncroSC_ToggleSW_WithGuard3P),
                                    $"Unsupported sync case {iCase} for {iID}.");
                                break;
                        }
                        break;
                    default:
                        LogSyncIssue(nameof(SyncroSC_ToggleSW_WithGuard3P),
                            $"Toggle switch {iID} returned unexpected position {position.Den}.");
                        break;
                }
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_ToggleSW_WithGuard3P), ex);
            }
        }
        /// <summary>
        /// Rebuilds a BoardPin from the reported position and raises the value SetValSC_ToggleSW_3P
        /// gives for it, on every call.
        /// </summary>
        protected void SyncroSC_ToggleSW_3P(CompDen iID, string sSwVal, PMDGEvents iEvt, byte iCase = 1, bool bByTag = false)
        {
            try
            {
                if (!TryGetToggleSwitchPosition(iID, nameof(SyncroSC_ToggleSW_3P), out ToggleSwitch toggleSwitch, out CompPin position))
                {
                    return;
                }

                BoardPin oPin = new BoardPin(position.Den, position.State, position.Function, position.Tag);
                uint out_evt = SetValSC_ToggleSW_3P(oPin, iCase);
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, out_evt));
            }
            catch (Exception ex)
            {
                LogSyncException(nameof(SyncroSC_ToggleSW_3P), ex);
            }
        }
        /// <summary>
        /// Raises one event per call whatever the speed. With bPmdgEvt, negative codes send 8192
        /// and positive codes 16384. Without it, both directions send 1, so they raise the same
        /// value. Code 0 or any other code sends nothing, and the code is returned.
        /// </summary>
        public int SendSC_EncoderEvt(BoardPin oPin, PMDGEvents iEvt, bool bPmdgEvt = true)
        {
            // 1 = aceleracion normal
            // 2 = aceleracion fuerte
            // 0 = no hay movimiento
            int iDirCode = GetEncoderDir(oPin);
            uint out_evt = 0;

            switch (iDirCode)
            {
                case -1:
                    if (bPmdgEvt)
                        out_evt = 8192;
                    else
                        out_evt = 1;
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, out_evt));
                    break;

                case -2:
                    if (bPmdgEvt)
                        out_evt = 8192;
                    else
                        out_evt = 1;
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, out_evt));
                    break;

                case 1:
                    if (bPmdgEvt)
                        out_evt = 16384;
                    else
                        out_evt = 1;
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, out_evt));
                    break;

                case 2:
                    if (bPmdgEvt)
                        out_evt = 16384;
                    else
                        out_evt = 1;
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, out_evt));
                    break;
            }
            return iDirCode;
        }

        /// <summary>
        /// When the field being handled is the bus itself, its incoming value decides. Otherwise
        /// the bus's first entry in the snapshot is parsed, with invariant culture first and then
        /// the current culture. Values above 0.5 count as powered, so "1" is on and "0.5" is off; a
        /// missing, blank or unparsable value is off.
        /// </summary>
        protected bool IsPmdgBusPowered(PMDG_NG3_SimVar currentField, float currentValue,
            List<PmdgData> snapshot, PMDG_NG3_SimVar busField)
        {
            if (currentField == busField)
                return currentValue > 0.5f;

            PmdgData value = snapshot?.Find(item => item != null && item.miField == busField);
            if (value == null || string.IsNullOrWhiteSpace(value.msVal))
                return false;

            // "1,0" fails the invariant parse, as NumberStyles.Float allows no group separators,
            // and it is read as 1 only where the current culture uses a comma for decimals.
            if (!(double.TryParse(value.msVal, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)
                || double.TryParse(value.msVal, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed)))
            {
                return false;
            }

            return parsed > 0.5;
        }

        /// <summary>
        /// Returns true as soon as any listed bus is powered; a null or empty bus list gives false.
        /// </summary>
        protected bool IsAnyPmdgBusPowered(PMDG_NG3_SimVar currentField, float currentValue,
            List<PmdgData> snapshot, params PMDG_NG3_SimVar[] busFields)
        {
            if (busFields == null)
                return false;

            foreach (PMDG_NG3_SimVar busField in busFields)
            {
                if (IsPmdgBusPowered(currentField, currentValue, snapshot, busField))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when the field is one of the listed buses; a null list gives false.
        /// </summary>
        protected bool IsPmdgPowerField(PMDG_NG3_SimVar field, params PMDG_NG3_SimVar[] busFields)
        {
            if (busFields == null)
                return false;

            foreach (PMDG_NG3_SimVar busField in busFields)
            {
                if (field == busField)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Re-feeds the stored value of one field through the virtual receive path, passing the
        /// snapshot along, so override handling runs as if the value had just arrived. A field
        /// absent from the snapshot is skipped.
        /// </summary>
        protected void ReplayPmdgField(List<PmdgData> snapshot, PMDG_NG3_SimVar field)
        {
            PmdgData value = snapshot?.Find(item => item != null && item.miField == field);
            if (value == null)
                return;

            ReceivePmdgDataFromFS2020Server(field, value.msVal, snapshot);
        }

        /// <summary>
        /// Always stores the snapshot. A field that is not a listed bus returns false and leaves
        /// Power untouched. For a bus field it sets display blanking, sets Power to 1 when any bus
        /// is powered and 0 otherwise, and returns whether Power changed. Outputs already written
        /// are reconciled only when CommitPowerStateFS2020 runs.
        /// </summary>
        protected bool ApplyPmdgModulePower(PMDG_NG3_SimVar currentField, float currentValue,
            List<PmdgData> snapshot, bool blankDisplaysWhenOff, params PMDG_NG3_SimVar[] busFields)
        {
            AllPmdgDataList = snapshot;
            if (!IsPmdgPowerField(currentField, busFields))
                return false;

            mbBlankDisplaysWithModulePower = blankDisplaysWhenOff;
            // With two buses, one at "0" in the snapshot and the current field being the other
            // with value 1, Power becomes 1.
            float newPower = IsAnyPmdgBusPowered(currentField, currentValue, snapshot, busFields) ? 1f : 0f;
            bool changed = Power != newPower;
            Power = newPower;
            return changed;
        }

        /// <summary>
        /// Only LED_DOME_BRIGHTNESS changes Power, taking its raw value. A fraction such as 0.5
        /// lets power-enforced digital outputs through, as they blank only at exactly 0, but it
        /// blanks displays, which need exactly 1. The list is stored for every field.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField == PMDG_NG3_SimVar.LED_DOME_BRIGHTNESS)
                Power = value;          

            AllPmdgDataList = oListVars2;
        }
    }
}
