/*
 * Base class for gauges whose needle is one servo on a SimCard servo daughter board, reached
 * through the parent Ethernet module's motherboard. Construction parses a semicolon-separated list
 * of calibrated servo positions into GaugePosList. Subclasses then subscribe to X-Plane datarefs
 * or receive PMDG or iFly values, filter repeats with ShouldProcessGaugeValue, convert values with
 * the linear or circular mapper, and call SendServo. PrevValue, the initialized flag, the
 * calibration-error flag and GaugePosList access share one lock, gaugeValueSync. X-Plane
 * subscriptions are tracked per dataref path so they can be removed singly or all together, and
 * Dispose tears them down and turns SendServo into a no-op.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;
using System.Globalization;
using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public abstract class Gauge_ByServo : IDisposable
    {
        #region geters/seters

        protected XPlaneConnector moXPConnector;

        public SimModType Type { get; set; }

        public ServoNo ServoID { get; set; }

        public Byte Needles { get; set; }

        /// <summary>
        /// Indices follow the order of the valid entries in the configuration string; invalid
        /// entries are dropped, so later entries move down.
        /// </summary>
        protected List<int> GaugePosList { get; set; }

        /// <summary>
        /// Holds each subscribed dataref path mapped to itself, kept in step with XpSubscriptions.
        /// </summary>
        public ConcurrentDictionary<string, string> DataRefsDictionary { get; set; }

        protected SimMod_SCEth FatherEthernetModule;

        /// <summary>
        /// Gauges returning true here are expected to override ReceiveIFlyData; the base ignores
        /// iFly snapshots.
        /// </summary>
        public virtual bool SupportsIFly
        {
            get { return false; }
        }

        public virtual void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
        }

        /// <summary>
        /// Sends only when a servo daughter board is found, so a missing board skips the move
        /// without the log entry SendServo would write.
        /// </summary>
        protected virtual void SendIFlyServoPosition(byte position)
        {
            if (GetServosDaughter(SimCardBoardID.SERVOS) != null)
            {
                SendServo(position);
            }
        }

        #endregion

        #region LogMessage + connector standardConnToXPBuilder + moXPConnector

        public event EventHandler<FsLogEventArgs> LogMessage;

        // Event emitted when a PMDG special event needs to be sent.
        public event EventHandler<Events.PmdgEvtArgs> PmdgEvt;
        #endregion

        private bool disposedValue;
        /// <summary>
        /// Last value accepted by the change filter. Subclass PMDG handlers also compare and assign
        /// it directly.
        /// </summary>
        protected double PrevValue;
        private readonly object gaugeValueSync = new object();
        /// <summary>
        /// False until a first value passes ShouldProcessGaugeValue; cleared by UnSubscribeXP and
        /// Dispose so the next value always passes.
        /// </summary>
        private bool gaugeValueInitialized;
        /// <summary>
        /// Limits calibration errors to one log entry per gauge until Dispose clears it.
        /// </summary>
        private bool calibrationErrorLogged;
        /// <summary>
        /// Ordinal keys, so dataref paths differing only in letter case are separate subscriptions.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDisposable> XpSubscriptions =
            new ConcurrentDictionary<string, IDisposable>(StringComparer.Ordinal);

        #region constructors, distructors

        /// <summary>
        /// AddPos runs here, before the subclass constructor sets Type and before any handler can
        /// attach to LogMessage, so invalid entries found now are logged to no one.
        /// </summary>
        public Gauge_ByServo(
          ServoNo iServoID, string sAllPos,
          SimMod_SCEth oFatherEthMod,
          XPlaneConnector oXPConnector)
        {
            ServoID = iServoID;
            FatherEthernetModule = oFatherEthMod;
            PrevValue = 0.0;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
            GaugePosList = new List<int>();
            AddPos(sAllPos);
            moXPConnector = oXPConnector;
        }

        /// <summary>
        /// Without a connector, SubscribeXP(DataRefElement, ...) never registers anything.
        /// </summary>
        public Gauge_ByServo(
          ServoNo iServoID, string sAllPos,
          SimMod_SCEth oFatherEthMod)
        {
            ServoID = iServoID;
            FatherEthernetModule = oFatherEthMod;
            PrevValue = 0.0;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
            GaugePosList = new List<int>();
            AddPos(sAllPos);
        }

        /// <summary>
        /// Subscriptions are removed before the events are cleared, so teardown of X-Plane
        /// callbacks happens while listeners are still attached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Tear down subscriptions and release any remaining references.
                    UnSubscribeXP();
                    DataRefsDictionary?.Clear();
                    lock (gaugeValueSync)
                    {
                        GaugePosList?.Clear();
                        gaugeValueInitialized = false;
                        calibrationErrorLogged = false;
                    }

                    LogMessage = null;
                    PmdgEvt = null;
                    FatherEthernetModule = null;
                    moXPConnector = null;
                }

                // Set even when disposing is false, so SendServo stops sending from then on.
                disposedValue = true;
            }
        }
   
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        // Publish using try/catch around every subscriber so one faulty observer cannot cascade.
        protected virtual void OnLogMessage(object sender, FsLogEventArgs e)
        {
            // Working from a local copy lets the subscriber list change while this call iterates.
            var handler = LogMessage;
            if (handler == null)
            {
                return;
            }

            // Each subscriber is called separately so that an exception from one does not prevent
            // the rest from running.
            foreach (EventHandler<FsLogEventArgs> subscriber in handler.GetInvocationList())
            {
                try
                {
                    subscriber(sender, e);
                }
                catch
                {
                    // Keep gauge execution isolated from logger implementations.
                }
            }
        }

        protected SimCards.SimCardMother GetSimCardMB()
        {
            // Yields null when there is no parent module, which is the case after Dispose.
            return FatherEthernetModule?.FindSimCardMotherBoard(SimCardBoardID.MOTHER);
        }

        protected virtual void OnPmdgEvt(object sender, Events.PmdgEvtArgs e)
        {
            var handler = PmdgEvt;
            if (handler == null)
            {
                return;
            }

            foreach (EventHandler<Events.PmdgEvtArgs> subscriber in handler.GetInvocationList())
            {
                try
                {
                    subscriber(sender, e);
                }
                catch (Exception ex)
                {
                    // The failure is reported through the log event, whose own subscriber
                    // exceptions OnLogMessage swallows.
                    OnLogMessage(this, new FsLogEventArgs(
                        string.Format("Gauge PMDG event handler failed: {0}", ex.Message), true));
                }
            }
        }

        protected SimCards.ServosDaughter GetServosDaughter(SimCardBoardID iID)
        {
            // The as cast yields null when the found daughter board is not a servo board.
            return GetSimCardMB()?.FindDaughter(iID) as SimCards.ServosDaughter;
        }

        #region Common settings methods for all gauges

        public virtual void AddComps() { }

        /// <summary>
        /// Example: "10; 120 ;x;;240" gives [10, 120, 240]; the empty segment is removed by the
        /// split, and "x" is logged and skipped, so 240 lands at index 2.
        /// </summary>
        public virtual void AddPos(string sPosCfg)
        {
            if (string.IsNullOrWhiteSpace(sPosCfg))
            {
                return;
            }

            string[] aPositions = sPosCfg.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string position in aPositions)
            {
                int value;
                if (int.TryParse(position.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    GaugePosList.Add(value);
                }
                else
                {
                    OnLogMessage(this, new FsLogEventArgs(
                        string.Format("Invalid gauge position '{0}' for servo {1}", position, ServoID), true));
                }
            }
        }

        /// <summary>
        /// Returns true and records the value when it should drive the servo. NaN and infinity are
        /// always rejected and never stored.
        /// </summary>
        protected bool ShouldProcessGaugeValue(double value, double minimumDelta)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            // A negative delta is treated as 0, which accepts every finite value, repeats
            // included.
            if (minimumDelta < 0.0)
            {
                minimumDelta = 0.0;
            }

            lock (gaugeValueSync)
            {
                // The first value after initialization or reset always passes. Example: with delta
                // 0.1 and PrevValue 20.0, 20.05 is rejected and 20.15 is accepted and becomes
                // PrevValue.
                if (gaugeValueInitialized && Math.Abs(value - PrevValue) < minimumDelta)
                {
                    return false;
                }

                PrevValue = value;
                gaugeValueInitialized = true;
                return true;
            }
        }

        /// <summary>
        /// Tries the invariant culture first, then the current culture. NumberStyles.Float excludes
        /// thousands separators, so "1,5" fails the invariant parse and falls through to a culture
        /// that uses a decimal comma.
        /// </summary>
        protected bool TryParseGaugeValue(string valueText, out double value)
        {
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }

            return double.TryParse(valueText, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// Maps the input range linearly onto the servo positions at the two indices; the lower
        /// input maps to the first index even when its servo value is the larger one.
        /// </summary>
        protected bool TryMapLinearGaugeValue(
            double inputValue,
            double inputMinimum,
            double inputMaximum,
            int minimumPositionIndex,
            int maximumPositionIndex,
            out byte servoPosition)
        {
            servoPosition = 0;

            int servoMinimum;
            int servoMaximum;
            if (!TryGetGaugePositions(
                minimumPositionIndex,
                maximumPositionIndex,
                out servoMinimum,
                out servoMaximum))
            {
                return false;
            }

            // A span of zero or less is refused because it would divide by zero or invert the
            // ratio.
            if (double.IsNaN(inputValue) || double.IsInfinity(inputValue) || inputMaximum <= inputMinimum)
            {
                return false;
            }

            // Example: -55..55 with positions 20 and 220 maps 0 to ratio 0.5 and position 120; an
            // input of -80 is clamped to -55 and gives 20.
            double clampedInput = Math.Max(inputMinimum, Math.Min(inputMaximum, inputValue));
            double inputRatio = (clampedInput - inputMinimum) / (inputMaximum - inputMinimum);
            double calculatedPosition = servoMinimum + (inputRatio * (servoMaximum - servoMinimum));
            // Keeps the result inside the byte range before the cast.
            calculatedPosition = Math.Max(0.0, Math.Min(255.0, calculatedPosition));

            // Midpoints round away from zero, so 120.5 becomes 121.
            servoPosition = (byte)Math.Round(calculatedPosition, MidpointRounding.AwayFromZero);
            return true;
        }

        /// <summary>
        /// Maps onto a servo that wraps around its 0..255 range: the reference index holds the
        /// position for input 0 and the step index holds the position one calibrationStepValue
        /// further on.
        /// </summary>
        protected bool TryMapCircularGaugeValue(
            double inputValue,
            double inputMinimum,
            double inputMaximum,
            double calibrationStepValue,
            int referencePositionIndex,
            int stepPositionIndex,
            out byte servoPosition)
        {
            servoPosition = 0;

            int referencePosition;
            int stepPosition;
            if (!TryGetGaugePositions(
                referencePositionIndex,
                stepPositionIndex,
                out referencePosition,
                out stepPosition))
            {
                return false;
            }

            if (double.IsNaN(inputValue)
                || double.IsInfinity(inputValue)
                || inputMaximum <= inputMinimum
                || calibrationStepValue == 0.0)
            {
                return false;
            }

            // The raw difference is folded into -128..127 so the shorter way round is taken.
            // Example: reference 250 and step 5 give -245, folded to 11.
            int signedStepPerCalibrationUnit = stepPosition - referencePosition;
            if (signedStepPerCalibrationUnit > 127)
            {
                signedStepPerCalibrationUnit -= 256;
            }
            else if (signedStepPerCalibrationUnit < -128)
            {
                signedStepPerCalibrationUnit += 256;
            }

            // With no step there is no scale; the error is logged once per gauge.
            if (signedStepPerCalibrationUnit == 0)
            {
                LogCalibrationError("The circular gauge reference and calibration-step positions are identical.");
                return false;
            }

            double clampedInput = Math.Max(inputMinimum, Math.Min(inputMaximum, inputValue));
            // The input is not offset by inputMinimum. Example: reference 250, step 11 per unit,
            // calibrationStepValue 10, input 30 gives 250 + 3 * 11 = 283, which wraps to 27.
            int calculatedPosition = (int)Math.Round(
                referencePosition + ((clampedInput / calibrationStepValue) * signedStepPerCalibrationUnit),
                MidpointRounding.AwayFromZero);

            // Circular servos wrap on their 0..255 domain rather than saturating at 0 or 255.
            calculatedPosition %= 256;
            // C# remainder keeps the sign of the dividend, so -5 % 256 is -5 and is shifted to
            // 251.
            if (calculatedPosition < 0)
            {
                calculatedPosition += 256;
            }

            servoPosition = (byte)calculatedPosition;
            return true;
        }

        /// <summary>
        /// Both indices must exist in GaugePosList; on failure both outputs are 0 and a calibration
        /// error is logged once.
        /// </summary>
        private bool TryGetGaugePositions(int firstIndex, int secondIndex, out int firstPosition, out int secondPosition)
        {
            firstPosition = 0;
            secondPosition = 0;

            lock (gaugeValueSync)
            {
                if (firstIndex < 0
                    || secondIndex < 0
                    || GaugePosList == null
                    || firstIndex >= GaugePosList.Count
                    || secondIndex >= GaugePosList.Count)
                {
                    LogCalibrationError("Gauge calibration is incomplete. At least two valid servo positions are required.");
                    return false;
                }

                firstPosition = GaugePosList[firstIndex];
                secondPosition = GaugePosList[secondIndex];
                return true;
            }
        }

        /// <summary>
        /// The flag is checked and set under the lock, but the message is raised after leaving it,
        /// so log handlers never run while gaugeValueSync is held.
        /// </summary>
        private void LogCalibrationError(string message)
        {
            lock (gaugeValueSync)
            {
                if (calibrationErrorLogged)
                {
                    return;
                }

                calibrationErrorLogged = true;
            }

            OnLogMessage(this, new FsLogEventArgs(
                message + " Gauge: " + Type + ", servo: " + ServoID + ".", true));
        }

        #endregion

        #region XPlaneConnect

        //should be overrided
        public virtual void SubscribeXP() { }

        /// <summary>
        /// Does nothing without an element or a connector, and keys the subscription by the
        /// element's DataRef path.
        /// </summary>
        protected virtual void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            if (datarefElem == null || moXPConnector == null)
            {
                return;
            }

            string datarefPath = datarefElem.DataRef;
            // A path already subscribed is ignored, so the first frequency registered for it stays
            // in effect.
            if (XpSubscriptions.ContainsKey(datarefPath))
            {
                return;
            }

            // Each update is routed to ReceiveDataFromXplaneServer with the element's own path,
            // which subclasses compare against.
            IDisposable newSubscription = moXPConnector.Subscribe(
                datarefElem,
                frequency,
                (element, value) => ReceiveDataFromXplaneServer(element.DataRef, value));

            // If another thread registered the same path in the meantime, the extra subscription
            // is disposed and the existing one kept.
            if (!XpSubscriptions.TryAdd(datarefPath, newSubscription))
            {
                newSubscription.Dispose();
                return;
            }

            DataRefsDictionary[datarefPath] = datarefPath;
        }

        //Receiving data from Xplane
        protected virtual void ReceiveDataFromXplaneServer(string dataref, float value) { }

        /// <summary>
        /// ConcurrentDictionary.Keys returns a snapshot, so entries can be removed while it is
        /// iterated. The filter is reset afterwards so the first value after resubscribing always
        /// passes.
        /// </summary>
        public virtual void UnSubscribeXP()
        {
            foreach (string dataRefPath in XpSubscriptions.Keys)
            {
                UnSubscribeXP(dataRefPath);
            }

            lock (gaugeValueSync)
            {
                gaugeValueInitialized = false;
                PrevValue = 0.0;
            }
        }

        protected virtual void UnSubscribeXP(string dataRefPath)
        {
            if (string.IsNullOrWhiteSpace(dataRefPath))
            {
                return;
            }

            IDisposable subscription;
            if (XpSubscriptions.TryRemove(dataRefPath, out subscription))
            {
                subscription.Dispose();
            }
            // The path is removed from DataRefsDictionary even when no subscription was found for
            // it.
            DataRefsDictionary.TryRemove(dataRefPath, out _);
        }   //UnSubscribeXP()


        /// <summary>
        /// Does nothing after disposal. A missing servo board and any exception during sending are
        /// logged rather than thrown.
        /// </summary>
        public virtual void SendServo(byte iVal)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
                SimCards.ServosDaughter oSimCardDigitalOutput = this.GetServosDaughter(SimCardBoardID.SERVOS);
                if (oSimCardDigitalOutput != null)
                {
                    // The servo is activated on the board the first time it is seen inactive, then
                    // the value is sent with a third argument of 0.
                    byte servoIndex = (byte)ServoID;
                    if (!oSimCardDigitalOutput.IsServoActivated(servoIndex))
                    {
                        oSimCardDigitalOutput.ActivateServo(servoIndex, true);
                    }

                    oSimCardDigitalOutput.SendServo(ServoID, iVal, (byte)0);
                }
                else
                {
                    OnLogMessage(this, new FsLogEventArgs("SimCard Servos Daughter has not been configured for gauge " + Type, true));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Error sending gauge servo " + ServoID + ": " + ex.Message, true));
            }
        }
        #endregion

        #region FS2020 Pmdg

        /// <summary>
        /// Default ignores PMDG values; subclasses override it and call this for forwarding.
        /// </summary>
        public virtual void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null) { }

        #endregion

        #region FS2020 simconnect

        //For managing dig inputs specific to this module
        public virtual void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin) { }

        #endregion

    }
}
