/*
 * Drives a hydraulic brake pressure gauge servo calibrated by two GaugePosList entries for
 * pressures 0 and 4000, fed from iFly snapshots or PMDG brake-pressure values. iFly values are
 * mapped linearly and sent at once. A PMDG value starts an asynchronous sweep that steps the servo
 * one unit every 20 ms, and each new value cancels the sweep in progress. moBrakePressureSweepSync
 * guards the current cancellation source, the current task and the disposed flag. Dispose cancels
 * the running sweep and waits briefly for it before the base teardown.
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
	public class HBP_IndicatorByServo : Gauge_ByServo
	{
		/// <summary>
		/// Member values are GaugePosList indices: entry 0 is the position for pressure 0, entry 1
		/// for pressure 4000.
		/// </summary>
		private enum GaugePos : byte
		{
			_0 = 0,
			_4 = 1,
		}

		public override bool SupportsIFly
		{
			get { return true; }
		}

		public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
		{
			// A missing snapshot is treated as pressure 0, which maps to the first calibrated
			// position.
			double dPressure = snapshot.HasValue ? snapshot.Value.Hydraulic_Brake_Pressure_Status : 0.0;
			byte byGaugePosition;
			// Negative pressures are skipped rather than clamped; values above 4000 are clamped by
			// the mapper.
			if (dPressure < 0.0 || !TryMapLinearGaugeValue(
				dPressure,
				0.0,
				4000.0,
				(int)GaugePos._0,
				(int)GaugePos._4,
				out byGaugePosition))
			{
				return;
			}

			SendIFlyPressureServo(byGaugePosition);
		}

		/// <summary>
		/// Sends only when a servo board is present, so iFly updates without a board are dropped
		/// without logging.
		/// </summary>
		protected virtual void SendIFlyPressureServo(byte position)
		{
			if (GetServosDaughter(SimCardBoardID.SERVOS) != null)
			{
				SendServo(position);
			}
		}

		#region Constructors

		public HBP_IndicatorByServo(
		  ServoNo iServoID, string sAllPos,
		  SimMod_SCEth oFatherEthMod,
		  XPGartevoConnector.XPlaneConnector oXPConnector) : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
			Type = SimModType.HBP_INDICATOR;
			Needles = 1;
		}

		public HBP_IndicatorByServo(
		  ServoNo iServoID, string sAllPos,
		  SimMod_SCEth oFatherEthMod) : base(iServoID, sAllPos, oFatherEthMod)
        {
			Type = SimModType.HBP_INDICATOR;
			Needles = 1;
		}
		#endregion

		public override void AddComps()
		{
		}

		//Actions registering for each servo to be sent to xplane
		public override void SubscribeXP()
		{
			base.SubscribeXP();
		}

		//Receiving data from Xplane
		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			base.ReceiveDataFromXplaneServer(dataref, value);
		}

		#region FS2020 Pmdg

		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
		{
			//actualize max deviation to consider
            double dError = 0;

			// Only the brake pressure may move the change filter; any other variable would reset
			// PrevValue and hide the next pressure of the same value.
			if (iField != PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURE_BRAKE)
				return;

			if ((PrevValue + dError) < Convert.ToDouble(sVal) || (PrevValue - dError) > Convert.ToDouble(sVal))
			{
				PrevValue = Convert.ToDouble(sVal);
				double dGaugeRangeStart = GaugePosList[(int)GaugePos._0];
				// Despite its name this is the servo span between the two calibrated positions,
				// not an end position.
				double dGaugeRangeEnd = GaugePosList[(int)GaugePos._4] - dGaugeRangeStart;
				double dGaugeVarValue = 0;
				double dGaugeVarRange = 4000 - dGaugeVarValue;
				// Servo units above the zero position. Example: positions 10 and 210 and pressure
				// 2000 give 2000 * 200 / 4000 = 100.
				double dVariable = ((Convert.ToDouble(sVal) * dGaugeRangeEnd) / dGaugeVarRange);

				//Mandatory for forwarding to other junks
				base.ReceivePmdgDataFromFS2020Server(iField, sVal);

				switch (iField)
				{
					case PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURE_BRAKE:
						QueueBrakePressureSweep(dVariable, dGaugeRangeStart, dGaugeRangeEnd, dGaugeVarRange);
						break;
					default:
						OnLogMessage(this, new FsLogEventArgs(string.Format("Received Data in " + Type + " / Variable: " + iField.ToString() + " not managed"), false));
						break;
				}
			}
		}

		// Cancel a superseded sweep before queueing its replacement. All mutable sweep state
		// is captured by the task, so an older task cannot restore or advance a newer value.
		private readonly object moBrakePressureSweepSync = new object();
		/// <summary>
		/// Source of the current sweep; the sweep task disposes it when it ends.
		/// </summary>
		private CancellationTokenSource moBrakePressureSweepCancellation;
		private Task moBrakePressureSweepTask;
		/// <summary>
		/// Once set by Dispose, no further sweeps are started.
		/// </summary>
		private bool mbBrakePressureSweepDisposed;

		private void QueueBrakePressureSweep(
			double servoPosition,
			double hardwareMinimum,
			double hardwareRange,
			double pmdgRange)
		{
			// Created before the lock so that the lock only covers swapping the current sweep.
			CancellationTokenSource cancellation = new CancellationTokenSource();
			CancellationTokenSource previousCancellation = null;
			Task sweepTask;

			lock (moBrakePressureSweepSync)
			{
				if (mbBrakePressureSweepDisposed)
				{
					cancellation.Dispose();
					return;
				}

				previousCancellation = moBrakePressureSweepCancellation;
				moBrakePressureSweepCancellation = cancellation;
				// The async method runs synchronously up to its first await, so the new sweep
				// sends its first step before the previous sweep is cancelled.
				sweepTask = RunBrakePressureSweepAsync(
					servoPosition,
					hardwareMinimum,
					hardwareRange,
					pmdgRange,
					cancellation);
				moBrakePressureSweepTask = sweepTask;
			}

			try
			{
				// Cancelled outside the lock; an old sweep that has already finished may have
				// disposed its source.
				previousCancellation?.Cancel();
			}
			catch (ObjectDisposedException)
			{
				// The previous sweep already finished and disposed its own source.
			}
			// Failures are logged through a continuation because this method does not await the
			// sweep.
			ObserveBrakePressureSweep(sweepTask);
		}

		private async Task RunBrakePressureSweepAsync(
			double servoPosition,
			double hardwareMinimum,
			double hardwareRange,
			double pmdgRange,
			CancellationTokenSource cancellation)
		{
			CancellationToken token = cancellation.Token;
			try
			{
				// A positive offset sweeps upward from the zero position. Example: zero position
				// 10 and offset 100 send 10, 11 … 110, about 101 steps over two seconds.
				if (servoPosition > 0.0)
				{
					for (double position = 0.0; position <= servoPosition; position++)
					{
						token.ThrowIfCancellationRequested();
						SendServo(Convert.ToByte(Math.Abs(hardwareMinimum + position)));
						await Task.Delay(20, token).ConfigureAwait(false);
					}
				}
				else
				{
					// A zero or negative offset sweeps downward from the position for pressure
					// 3150. Example: span 200 over 4000 gives 157.5, so the sweep starts at 167.5
					// above a zero position of 10 and stops after 10.5.
					double pmdgScaledValue = (Convert.ToDouble(3150) * hardwareRange) / pmdgRange;
					double highestPosition = pmdgScaledValue + hardwareMinimum;
					for (double position = highestPosition; position >= hardwareMinimum; position--)
					{
						token.ThrowIfCancellationRequested();
						SendServo(Convert.ToByte(Math.Abs(position)));
						await Task.Delay(20, token).ConfigureAwait(false);
					}
				}
			}
			catch (OperationCanceledException)
			{
				// A newer brake-pressure value superseded this sweep.
			}
			finally
			{
				lock (moBrakePressureSweepSync)
				{
					// Only the sweep that is still current clears the shared fields; a superseded
					// sweep leaves its replacement untouched.
					if (ReferenceEquals(moBrakePressureSweepCancellation, cancellation))
					{
						moBrakePressureSweepCancellation = null;
						moBrakePressureSweepTask = null;
					}
				}

				// Each sweep disposes its own source, which is why callers of Cancel catch
				// ObjectDisposedException.
				cancellation.Dispose();
			}
		}

		private void ObserveBrakePressureSweep(Task sweepTask)
		{
			if (sweepTask == null)
			{
				return;
			}

			// Runs only when the sweep faults; cancellation is handled inside the sweep and never
			// logged.
			_ = sweepTask.ContinueWith(
				task => OnLogMessage(
					this,
					new FsLogEventArgs(
						"Exception " + Type + ": brake pressure servo sweep: " +
							task.Exception?.GetBaseException().Message,
						false)),
				CancellationToken.None,
				TaskContinuationOptions.OnlyOnFaulted |
					TaskContinuationOptions.NotOnCanceled |
					TaskContinuationOptions.ExecuteSynchronously,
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
					if (mbBrakePressureSweepDisposed)
					{
						cancellation = null;
						sweepTask = null;
					}
					else
					{
						// The flag and the snapshot of the current sweep are taken together, so no
						// new sweep can start after this point.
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
						// The task owns disposal, but disposal may win the race before it observes cancellation.
					}
				}

				if (sweepTask != null && !sweepTask.IsCompleted)
				{
					try
					{
						// Waits at most 500 ms for the sweep to stop before the base Dispose makes
						// SendServo a no-op.
						sweepTask.Wait(500);
					}
					catch (AggregateException exception)
					{
						foreach (Exception inner in exception.Flatten().InnerExceptions)
						{
							// Cancellation exceptions are expected here and not logged; anything
							// else is reported as a log message.
							if (!(inner is TaskCanceledException) && !(inner is OperationCanceledException))
							{
								OnLogMessage(this, new FsLogEventArgs(
									"Exception " + Type + ": stopping brake pressure servo sweep: " + inner.Message,
									false));
							}
						}
					}
				}
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
