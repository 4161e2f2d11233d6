/*
 * Drives a single-needle brake pressure servo from the PMDG FS2020 feed, moving the needle in
 * timed steps rather than in one jump. Each new FO_BRAKE_PRESSURE_IND value is scaled against the
 * first two configured positions and passed to QueueBrakePressureSweep, which cancels any running
 * sweep and starts RunBrakePressureSweepAsync. The sweep fields are shared under one lock, and a
 * sweep clears them only while it is still the current one. A sweep sends one servo step every 20
 * ms through the base SendServo. Dispose cancels the current sweep and waits briefly for it, then
 * lets the base release subscriptions and hardware references.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
    /// <summary>
    /// Brake pressure gauge.
    /// </summary>
    public class HBP_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// The cancellation source and task of the sweep now running; both are read and replaced
        /// only under moBrakePressureSweepSync.
        /// </summary>
        private CancellationTokenSource moBrakePressureSweepCancellation;
        private Task moBrakePressureSweepTask;
        /// <summary>
        /// Once set by Dispose, QueueBrakePressureSweep starts no new sweep.
        /// </summary>
        private bool mbBrakePressureSweepDisposed;
        private readonly object moBrakePressureSweepSync = new object();

        /// <summary>
        /// Indexes into GaugePosList: entry 0 is the needle's low calibration point and entry 1 its
        /// high one, so the configuration needs at least two positions.
        /// </summary>
        private enum GaugePos : byte
        {
            _0 = 0,
            _4 = 1
        }

        #region CONSTRUCTOR
        /// <summary> 
        /// CONSTRUCTOR 
        /// </summary> 
        /// <param name="iServoID"> Type of the device </param>  
        /// <param name="sAllPos"> string containing comma separated values for needles positions  </param>
        /// <param name="oFatherEthMod"> Father Ethernet Module </param>
        /// <param name="oXPConnector">Referance to XPlane Connector object</param>
        /// 
        public HBP_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.SI2_HBP;
            Needles = 1;
        }
        /// <summary>
        /// LEGACY CONSTRUCTOR - DOESN'T ACCEPT REFERENCE TO XPLANE SERVER
        /// </summary>
        /// <param name="iServoID"> Type of the device </param>  
        /// <param name="sAllPos"> string containing comma separated values for needles positions  </param>
        /// <param name="oFatherEthMod"> Father Ethernet Module </param>
        /// 
        public HBP_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod) : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.SI2_HBP;
            Needles = 1;
        }
        #endregion CONSTRUCTOR

        #region METHODS
        #region EVENTS HANDLERS
        #endregion EVENTS HANDLERS
        #region XPSERVER EVENTS 
        #endregion XPSERVER EVENTS 
        #region PUBLIC METHODS
        /// <summary> 
        /// AddComps  
        /// </summary>
        public override void AddComps()
        {
        }
        /// <summary>
        /// The parameterless base SubscribeXP is empty and no dataref is subscribed here, so
        /// nothing reaches the XPlane handler below unless subscribed elsewhere.
        /// </summary>
        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            base.ReceiveDataFromXplaneServer(dataref, value);
        }
        /// <summary> 
        /// ReceiveDataFromFS2020Server  
        /// </summary>
        /// <param name="iField"> Variable  </param>
        /// <param name="sVal"> Value  </param>
        /// <param name="AllPmdgData"> All PMDG data </param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double dDelta = 0;
            // PrevValue is read and written directly here instead of through
            // ShouldProcessGaugeValue.
            double dPrev = PrevValue;
            // With a zero delta, any change of this gauge's field passes and only an exact repeat is
            // ignored.
            if (iField == PMDG_NG3_SimVar.FO_BRAKE_PRESSURE_IND && (dPrev + dDelta < Convert.ToDouble(sVal) || dPrev - dDelta > Convert.ToDouble(sVal)))
                {
                    PrevValue = Convert.ToDouble(sVal);
                    double dMinPos = GaugePosList[(int)GaugePos._0];
                    double dPosRange = GaugePosList[(int)GaugePos._4] - GaugePosList[(int)GaugePos._0];
                    double dMinLabel = 0;
                    double dMaxLabel = 4000 - dMinLabel;
                    // Example: with positions "10;210", dPosRange is 200; a value of 2000 gives
                    // 2000*200/4000 = 100 steps above dMinPos.
                    double dPrcPos = (Convert.ToDouble(sVal) * dPosRange) / dMaxLabel;
                    base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                    if (iField == PMDG_NG3_SimVar.FO_BRAKE_PRESSURE_IND)
                    {
                        QueueBrakePressureSweep(dPrcPos, dMinPos, dPosRange, dMaxLabel);
                    }
                    else
                    {
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    }
                }
        }

        private void QueueBrakePressureSweep(double servoPosition,
                                              double hardwareMinimum,
                                              double hardwareRange,
                                              double pmdgRange)
        {
            // The new source is created before taking the lock and disposed at once if the gauge
            // is already disposed.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            CancellationTokenSource previous = null;
            Task sweepTask;

            lock (moBrakePressureSweepSync)
            {
                if (mbBrakePressureSweepDisposed)
                {
                    cancellation.Dispose();
                    return;
                }

                previous = moBrakePressureSweepCancellation;
                moBrakePressureSweepCancellation = cancellation;
                // Calling the async method runs it up to its first await while this lock is held,
                // so the first servo step is sent here. Monitor locks are reentrant, so a sweep
                // that finishes without awaiting can still run its finally block on this thread.
                sweepTask = RunBrakePressureSweepAsync(servoPosition,
                                                       hardwareMinimum,
                                                       hardwareRange,
                                                       pmdgRange,
                                                       cancellation);
                moBrakePressureSweepTask = sweepTask;
            }

            try
            {
                // The previous sweep is cancelled only after the new one is installed, so its
                // finally block sees it is no longer current and leaves the new fields alone. Its
                // source may already be disposed by that finally block, hence the caught
                // ObjectDisposedException.
                previous?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
            ObserveBrakePressureSweep(sweepTask);
        }

        private async Task RunBrakePressureSweepAsync(double servoPosition,
                                                      double hardwareMinimum,
                                                      double hardwareRange,
                                                      double pmdgRange,
                                                      CancellationTokenSource cancellation)
        {
            CancellationToken token = cancellation.Token;

            try
            {
                // Example upward sweep: dMinPos 10 and servoPosition 100 send 10, 11, … 110, which
                // is 101 steps taking about 2 s.
                if (servoPosition > 0)
                {
                    for (double n = 0; n <= servoPosition; ++n)
                    {
                        token.ThrowIfCancellationRequested();
                        // Convert.ToByte rounds to the nearest even number and throws
                        // OverflowException above 255. That exception is not caught here, so it
                        // faults the task, and ObserveBrakePressureSweep logs it.
                        SendServo(Convert.ToByte(Math.Abs(hardwareMinimum + n)));
                        await Task.Delay(20, token).ConfigureAwait(false);
                    }
                }
                else
                {
                    // A zero or negative target sweeps down from the position the same formula
                    // gives for an input of 3150. Example: with range 200 and minimum 10, that is
                    // 3150*200/4000 + 10 = 167.5, then 166.5 and so on down to 10.5.
                    double position = (Convert.ToDouble(3150) * hardwareRange) / pmdgRange + hardwareMinimum;
                    while (position >= hardwareMinimum)
                    {
                        token.ThrowIfCancellationRequested();
                        SendServo(Convert.ToByte(Math.Abs(position)));
                        await Task.Delay(20, token).ConfigureAwait(false);
                        --position;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (moBrakePressureSweepSync)
                {
                    // Only the sweep that is still current clears the shared fields; a replaced
                    // sweep must not null out its successor's.
                    if (ReferenceEquals(moBrakePressureSweepCancellation, cancellation))
                    {
                        moBrakePressureSweepCancellation = null;
                        moBrakePressureSweepTask = null;
                    }
                }

                // Disposed here because no other code disposes the source. This is why cancelling
                // it elsewhere can raise ObjectDisposedException.
                cancellation.Dispose();
            }
        }

        private void ObserveBrakePressureSweep(Task sweepTask)
        {
            if (sweepTask == null)
                return;

            // Runs only for faulted sweeps; cancellation is caught inside the sweep, so a
            // cancelled sweep completes normally and logs nothing.
            sweepTask.ContinueWith(task =>
            {
                Exception exception = task.Exception?.GetBaseException();
                OnLogMessage(this, new FsLogEventArgs("Exception "
                                                      + Type.ToString()
                                                      + ": brake pressure servo sweep: "
                                                      + exception?.Message, false));
            },
            CancellationToken.None,
            TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CancellationTokenSource cancellation;
                Task sweepTask;
                lock (moBrakePressureSweepSync)
                {
                    // The flag makes a second Dispose skip the cancel and wait.
                    if (mbBrakePressureSweepDisposed)
                    {
                        cancellation = null;
                        sweepTask = null;
                    }
                    else
                    {
                        mbBrakePressureSweepDisposed = true;
                        cancellation = moBrakePressureSweepCancellation;
                        sweepTask = moBrakePressureSweepTask;
                        moBrakePressureSweepCancellation = null;
                        moBrakePressureSweepTask = null;
                    }
                }

                if (cancellation != null)
                {
                    try
                    {
                        cancellation.Cancel();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }

                if (sweepTask != null && !sweepTask.IsCompleted)
                {
                    try
                    {
                        // The wait lasts at most 500 ms. If the sweep outlives it, its later steps
                        // do nothing, because base.Dispose marks the gauge disposed and SendServo
                        // then returns early.
                        sweepTask.Wait(500);
                    }
                    catch (AggregateException ex)
                    {
                        foreach (Exception exception in ex.Flatten().InnerExceptions)
                        {
                            if (!(exception is TaskCanceledException)
                                && !(exception is OperationCanceledException))
                            {
                                OnLogMessage(this,
                                             new FsLogEventArgs("Exception "
                                                                + Type.ToString()
                                                                + ": stopping brake pressure servo sweep: "
                                                                + exception.Message,
                                                                false));
                            }
                        }
                    }
                }
            }

            // Runs even when disposing is false, so the base always records disposal.
            base.Dispose(disposing);
        }

        #endregion PUBLIC METHODS
        #endregion METHODS
    }
}
