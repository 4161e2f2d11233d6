using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;

using SimCards;

using XPGartevoConnector;

namespace VelneRex.Gauges
{
    /// <summary>
    /// Defines a gauge that uses one more Servo
    /// </summary>
    public abstract class Gauge_ByServo : IDisposable
    {
        /// <summary>
        /// Guards PrevValue, gaugeValueInitialized, calibrationErrorLogged and GaugePosList reads,
        /// so XPlane callbacks, PMDG updates and disposal see a consistent state.
        /// </summary>
        private readonly object gaugeValueSync = new object();
        /// <summary>
        /// Keyed by dataref path with ordinal comparison; one live subscription per path, which
        /// SubscribeXP relies on to drop repeats.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDisposable> XpSubscriptions = new ConcurrentDictionary<string, IDisposable>(StringComparer.Ordinal);

        protected XPlaneConnector moXPConnector;
        protected SimMod_SCEth FatherEthernetModule;

        private bool disposedValue;

        /// <summary> 
        /// Type of the Instrument 
        /// </summary> 
        public SimModType Type { get; set; }
        /// <summary> 
        /// ServoID used for the instrument 
        /// </summary>  
        public ServoNo ServoID { get; set; }
        /// <summary> 
        /// Available needles for the specific instrument 
        /// </summary>  
        public byte Needles { get; set; }
        /// <summary> 
        /// Array containing needles positions  
        /// </summary>
        protected List<int> GaugePosList { get; set; }
        /// <summary> 
        /// DataRefs  Dictionary 
        /// </summary> 
        public ConcurrentDictionary<string, string> DataRefsDictionary { get; set; }
        /// <summary> 
        /// Previous received value  
        /// </summary>  
        protected double PrevValue;

        /// <summary>
        /// False until the first accepted value, so the first reading is always processed even when
        /// it equals the initial PrevValue of zero.
        /// </summary>
        private bool gaugeValueInitialized;
        /// <summary>
        /// Set once per gauge so a missing calibration logs a single message instead of one per
        /// incoming value.
        /// </summary>
        private bool calibrationErrorLogged;

        /// <summary> 
        /// Event that response to the Father model to showup a Log message  
        /// </summary>
        public event EventHandler<FsLogEventArgs> LogMessage;

        /// <summary> 
        /// Event that response to the Father model to process a PMDG event  
        /// </summary>
        public event EventHandler<Events.PmdgEvtArgs> PmdgEvt;

        #region CONSTRUCTOR
        /// <summary> 
        /// CONSTRUCTOR  
        /// </summary>
        /// <param name="iServoID"> Type of the device </param>
        /// <param name="sAllPos"> string containing comma separated values for needles positions  </param>
        /// <param name="oFatherEthMod"> Father Ethernet Module </param>
        /// <param name="oXPConnector">The XPConnector</param>
        /// /// 
        public Gauge_ByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
        {
            ServoID = iServoID;
            FatherEthernetModule = oFatherEthMod;
            PrevValue = 0;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
            GaugePosList = new List<int>();
            // Positions are parsed before the XPlane connector is stored, so a parse failure can
            // only log and never subscribe.
            AddPos(sAllPos);
            moXPConnector = oXPConnector;
        }
        public Gauge_ByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod)
        {
            ServoID = iServoID;
            FatherEthernetModule = oFatherEthMod;
            PrevValue = 0;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
            GaugePosList = new List<int>();
            AddPos(sAllPos);
        }
        #endregion CONSTRUCTOR

        #region DESTRUCTOR
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Unsubscribing first stops XPlane callbacks before the position list and
                    // events they use are cleared.
                    UnSubscribeXP();
                    DataRefsDictionary?.Clear();

                    lock (gaugeValueSync)
                    {
                        GaugePosList?.Clear();
                        gaugeValueInitialized = false;
                        calibrationErrorLogged = false;
                    }

                    // Dropping handlers releases the father module's references; later
                    // OnLogMessage calls become no-ops.
                    LogMessage = null;
                    PmdgEvt = null;
                    FatherEthernetModule = null;
                    moXPConnector = null;
                }

                // Set even when disposing is false, so a second Dispose call does nothing and
                // SendServo stops sending.
                disposedValue = true;
            }
        }
        /// <summary> 
        /// Dispose  
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion DESTRUCTOR

        #region METHODS
        #region EVENTS HANDLERS
        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnLogMessage(object sender, FsLogEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread cannot make the
            // null check stale.
            EventHandler<FsLogEventArgs> handlers = LogMessage;
            if (handlers == null)
            {
                return;
            }

            // Each handler runs in its own try, so one failing listener does not stop the rest
            // from receiving the message.
            foreach (EventHandler<FsLogEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch
                {
                    // Logging must never break XPlane callback or servo processing.
                }
            }
        }
        /// <summary> 
        /// OnPmdgEvt  
        /// </summary>
        /// <param name="sender"> Sender of the event  </param>
        /// <param name="e"> Event Arguments </param>
        protected virtual void OnPmdgEvt(object sender, Events.PmdgEvtArgs e)
        {
            EventHandler<Events.PmdgEvtArgs> handlers = PmdgEvt;
            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler<Events.PmdgEvtArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    // A failing PMDG handler is reported through the log event, which itself
                    // swallows exceptions, so this cannot recurse.
                    OnLogMessage(this, new FsLogEventArgs("Gauge PMDG event handler failed: " + ex.Message, true));
                }
            }
        }
        #endregion EVENTS HANDLERS

        #region XPSERVER EVENTS 

        protected SimCardMother GetSimCardMB()
        {
            // Only motherboard 0 of the father module is used; returns null once disposal has
            // cleared the module.
            return FatherEthernetModule?.FindSimCardMotherBoard(0);
        }

        protected ServosDaughter GetServosDaughter(SimCardBoardID iID)
        {
            return GetSimCardMB()?.FindDaughter(iID) as ServosDaughter;
        }

        #endregion XPSERVER EVENTS 

        #region PUBLIC METHODS
        /// <summary> 
        /// Performs his own components initialization 
        /// Usually called from the Ethenet Module to obtain data from configuration file and to initialize components 
        /// </summary>
        public virtual void AddComps() { }

        /// <summary> 
        /// Receives a string with comma separated positions and split each one and adding them to the needles collection 
        /// </summary>
        /// <param name="sPosCfg"> String with comma separated positions </param>
        public virtual void AddPos(string sPosCfg)
        {
            if (string.IsNullOrWhiteSpace(sPosCfg))
                return;

            // Entries are split on semicolons, not commas; empty entries such as in "10;;200" are
            // skipped and do not shift later indexes.
            var positions = sPosCfg.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string sPos in positions)
            {
                // An invalid entry is logged and skipped, so every later position moves down one
                // index and may map to the wrong calibration point.
                if (int.TryParse(sPos.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int pos))
                    GaugePosList.Add(pos);
                else
                    OnLogMessage(this, new FsLogEventArgs("Invalid gauge position '" + sPos + "' for servo " + ServoID.ToString(), true));
            }
        }

        /// <summary>
        /// Checks that a new gauge value is finite and not a duplicate update.
        /// The first value is always accepted, including zero, so gauges with a
        /// midpoint at zero are calibrated correctly.
        /// </summary>
        /// <param name="value">Raw value received from XPlane.</param>
        /// <param name="minimumDelta">Minimum accepted difference from the previous value.</param>
        /// <returns>True when the value should be processed.</returns>
        protected bool ShouldProcessGaugeValue(double value, double minimumDelta)
        {
            // NaN and infinity are rejected before touching PrevValue, so a bad sample never
            // becomes the comparison base.
            if (double.IsNaN(value) || double.IsInfinity(value))
                return false;

            // A negative delta is treated as zero, which accepts every finite value including
            // exact repeats.
            if (minimumDelta < 0.0)
                minimumDelta = 0.0;

            lock (gaugeValueSync)
            {
                // Example: with PrevValue 100 and delta 2, 101.5 is dropped and 102 is accepted
                // and becomes the new base.
                if (gaugeValueInitialized && Math.Abs(value - PrevValue) < minimumDelta)
                    return false;

                PrevValue = value;
                gaugeValueInitialized = true;
                return true;
            }
        }

        /// <summary>
        /// Parses numeric text produced by XPlane or by the FS2020 gauge client.
        /// Invariant formatting is tried first because XPlane sends decimal points.
        /// The current culture remains as a compatibility fallback.
        /// </summary>
        /// <param name="valueText">Textual numeric value.</param>
        /// <param name="value">Parsed value.</param>
        /// <returns>True when the value was parsed.</returns>
        protected bool TryParseGaugeValue(string valueText, out double value)
        {
            // Invariant first, so "12.5" parses the same on any machine; a comma-decimal text only
            // succeeds through the current-culture fallback.
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;

            return double.TryParse(valueText, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// Maps a clamped linear gauge input range to two configured servo
        /// positions using floating-point interpolation and rounding.
        /// </summary>
        /// <param name="inputValue">Input value.</param>
        /// <param name="inputMinimum">Minimum input value.</param>
        /// <param name="inputMaximum">Maximum input value.</param>
        /// <param name="minimumPositionIndex">Configured position reached at the minimum input.</param>
        /// <param name="maximumPositionIndex">Configured position reached at the maximum input.</param>
        /// <param name="servoPosition">Calculated servo position.</param>
        /// <returns>True when the servo position was calculated.</returns>
        protected bool TryMapLinearGaugeValue(double inputValue,
                                              double inputMinimum,
                                              double inputMaximum,
                                              int minimumPositionIndex,
                                              int maximumPositionIndex,
                                              out byte servoPosition)
        {
            servoPosition = 0;

            if (!TryGetGaugePositions(minimumPositionIndex,
                                      maximumPositionIndex,
                                      out int minimumPosition,
                                      out int maximumPosition))
                return false;

            // A reversed or empty input range would divide by zero or invert the ratio, so it is
            // refused.
            if (double.IsNaN(inputValue) || double.IsInfinity(inputValue) || inputMaximum <= inputMinimum)
                return false;

            // Inputs outside the range pin the needle at the end stop instead of extrapolating.
            double clampedValue = Math.Min(Math.Max(inputValue, inputMinimum), inputMaximum);
            double ratio = (clampedValue - inputMinimum) / (inputMaximum - inputMinimum);

            // Example: positions 40 and 200, range 0..2000, input 500 gives ratio 0.25 and 40 +
            // 0.25 * 160 = 80.
            double calculatedPosition = minimumPosition + ratio * (maximumPosition - minimumPosition);

            // Clamped to the byte range before the cast so miscalibrated positions cannot wrap
            // around.
            calculatedPosition = Math.Min(Math.Max(calculatedPosition, 0.0), 255.0);
            servoPosition = (byte)Math.Round(calculatedPosition, MidpointRounding.AwayFromZero);
            return true;
        }

        /// <summary>
        /// Maps a circular gauge input to a servo position. The reference position
        /// corresponds to input zero. The signed circular distance is normalized
        /// to the shortest range between -128 and +127 steps.
        /// </summary>
        /// <param name="inputValue">Input value.</param>
        /// <param name="inputMinimum">First known input calibration value.</param>
        /// <param name="inputMaximum">Second known input calibration value.</param>
        /// <param name="calibrationStepValue">Gauge input interval between calibration positions.</param>
        /// <param name="referencePositionIndex">Configured position reached at input zero.</param>
        /// <param name="stepPositionIndex">Configured position reached after one calibration step.</param>
        /// <param name="servoPosition">Calculated servo position.</param>
        /// <returns>True when the servo position was calculated.</returns>
        protected bool TryMapCircularGaugeValue(double inputValue,
                                                double inputMinimum,
                                                double inputMaximum,
                                                double calibrationStepValue,
                                                int referencePositionIndex,
                                                int stepPositionIndex,
                                                out byte servoPosition)
        {
            servoPosition = 0;

            if (!TryGetGaugePositions(referencePositionIndex,
                                      stepPositionIndex,
                                      out int referencePosition,
                                      out int stepPosition))
                return false;

            if (double.IsNaN(inputValue) ||
                double.IsInfinity(inputValue) ||
                inputMaximum <= inputMinimum ||
                calibrationStepValue == 0.0)
                return false;

            // The difference is folded into -128..127 so the needle takes the shorter way round;
            // 10 to 250 becomes -16.
            int signedPositionDistance = stepPosition - referencePosition;
            if (signedPositionDistance > 127)
                signedPositionDistance -= 256;
            else if (signedPositionDistance < -128)
                signedPositionDistance += 256;

            // A zero step distance would leave every input on the reference position, so it is
            // reported as a calibration error.
            if (signedPositionDistance == 0)
            {
                LogCalibrationError("The circular gauge reference and calibration-step positions are identical.");
                return false;
            }

            double clampedValue = Math.Min(Math.Max(inputValue, inputMinimum), inputMaximum);
            // Example: reference 200, signed distance 30, step value 10, input 25 gives 200 + 2.5
            // * 30 = 275, which wraps to 19.
            int calculatedPosition = (int)Math.Round(referencePosition + (clampedValue / calibrationStepValue) * signedPositionDistance,
                                                      MidpointRounding.AwayFromZero) % 256;

            // C# remainder keeps the sign of the dividend, so a negative result is brought back
            // into 0..255 here.
            if (calculatedPosition < 0)
                calculatedPosition += 256;

            servoPosition = (byte)calculatedPosition;
            return true;
        }

        private bool TryGetGaugePositions(int firstIndex, int secondIndex, out int firstPosition, out int secondPosition)
        {
            firstPosition = 0;
            secondPosition = 0;

            lock (gaugeValueSync)
            {
                // Both indexes must exist in the parsed list; a configuration with fewer than two
                // positions fails every mapping.
                if (firstIndex < 0 ||
                    secondIndex < 0 ||
                    GaugePosList == null ||
                    firstIndex >= GaugePosList.Count ||
                    secondIndex >= GaugePosList.Count)
                {
                    LogCalibrationError("Gauge calibration is incomplete. At least two valid servo positions are required.");
                    return false;
                }

                firstPosition = GaugePosList[firstIndex];
                secondPosition = GaugePosList[secondIndex];
                return true;
            }
        }

        private void LogCalibrationError(string message)
        {
            lock (gaugeValueSync)
            {
                // The flag is set inside the lock but the log event is raised outside it, so
                // handlers never run while the lock is held.
                if (calibrationErrorLogged)
                    return;

                calibrationErrorLogged = true;
            }

            OnLogMessage(this,
                         new FsLogEventArgs(message +
                                            " Gauge: " + Type.ToString() +
                                            ", servo: " + ServoID.ToString() + ".",
                                            true));
        }

        /// <summary> 
        /// Subscribes to XPlane Server to get data 
        /// </summary>
        public virtual void SubscribeXP() { }

        /// <summary>
        /// Subscribe to an XPlane datarefElem/frequency.
        /// </summary>
        /// <param name="datarefElem">Dataref element </param>
        /// <param name="frequency">-1 means that we don't set the frequency</param>
        protected virtual void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            if (datarefElem == null || moXPConnector == null)
                return;

            string sRef = datarefElem.DataRef;
            // A repeated subscription to the same dataref is ignored, so SubscribeXP can be called
            // more than once.
            if (XpSubscriptions.ContainsKey(sRef))
                return;

            IDisposable subscription = moXPConnector.Subscribe(datarefElem, frequency,
                (DataRefElement element, float value) => ReceiveDataFromXplaneServer(element.DataRef, value));

            // Another thread may have added the same path between the check and the add; the extra
            // subscription is disposed so only one stays live.
            if (!XpSubscriptions.TryAdd(sRef, subscription))
            {
                subscription.Dispose();
                return;
            }

            DataRefsDictionary[sRef] = sRef;
        }

        /// <summary> 
        /// This method should be overridden by the children to manage the data received from the XPSever
        /// </summary>
        /// <param name="dataref"> Variable that was received  </param>
        /// <param name="value"> Value received  </param>
        protected virtual void ReceiveDataFromXplaneServer(string dataref, float value) { }

        /// <summary> 
        /// Stop the Subscription to XPlaneServer
        /// </summary>
        public virtual void UnSubscribeXP()
        {
            // ConcurrentDictionary enumeration tolerates the removals made inside the loop.
            foreach (string sRef in XpSubscriptions.Keys)
                UnSubscribeXP(sRef);

            lock (gaugeValueSync)
            {
                // Resetting the initialized flag makes the first value after a resubscribe always
                // reach the servo.
                gaugeValueInitialized = false;
                PrevValue = 0;
            }
        }

        /// <summary> 
        /// Unsubscribe a dataref from XPlane server
        /// </summary>
        /// <param name="dataRefPath"> Dataref path </param>
        protected virtual void UnSubscribeXP(string dataRefPath)
        {
            if (string.IsNullOrWhiteSpace(dataRefPath))
                return;

            if (XpSubscriptions.TryRemove(dataRefPath, out IDisposable subscription))
                subscription.Dispose();

            DataRefsDictionary.TryRemove(dataRefPath, out _);
        }
        /// <summary> 
        /// Comunicates with the SimCard to send the value to the servo  
        /// </summary>
        /// <param name="iVal"> Value for the servo  </param>
        public virtual void SendServo(byte iVal)
        {
            // Stops late XPlane callbacks or a running sweep from driving hardware after disposal.
            if (disposedValue)
                return;

            try
            {
                var oServosDaughter = GetServosDaughter(SimCardBoardID.ServosDaughter);
                if (oServosDaughter == null)
                {
                    OnLogMessage(
                        this,
                        new FsLogEventArgs("SimCard Servos Daughter has not been configured for gauge "
                                            + Type.ToString(), true));
                    return;
                }

                // The ServoNo value doubles as the hardware channel number for activation.
                byte servoChannel = (byte)ServoID;

                // The servo is activated lazily on the first send, so configuration needs no
                // separate activation step.
                if (!oServosDaughter.IsServoActivated(servoChannel))
                    oServosDaughter.ActivateServo(servoChannel, true);

                oServosDaughter.SendServo(ServoID, iVal, 0);
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs("Error sending gauge servo "
                                                      + ServoID.ToString() + ": " + ex.Message, true));
            }
        }

        /// <summary> 
        /// This method receives data from PMDG FS2020 Server 
        /// </summary> 
        /// <param name="sField">Variable.</param>
        /// <param name="sVal">Value.</param>
        /// <param name="AllPmdgData">All PMDG data.</param>
        public virtual void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar sField, string sVal, List<PmdgData> AllPmdgData = null)
        {
        }

        /// <summary> 
        /// Manages a SimCard digital input for FS2020.
        /// </summary>
        /// <param name="oPin"></param>
        public virtual void ManageSimCardDigInputFS2020(BoardPin oPin) { }
        #endregion PUBLIC METHODS
        #endregion METHODS        
    }
}
