using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
	/// <summary>
	/// Zibo 737 fuel temperature gauge indicator.
	///
	/// The Zibo model publishes "laminar/B738/engine/fuel_temp_real"
	/// as the fuel temperature indication in degrees Celsius.
	/// </summary>
	public class FUEL_TEMP_IndicatorByServo : Gauge_ByServo
	{
		#region local const definition

		// Exposed by the Zibo 737 flight model as the fuel temperature.
		private const string FuelTemperatureDataRef = "laminar/B738/engine/fuel_temp_real";

		// Temperature range represented by the two calibrated servo positions below.
		private const double MinimumTemperatureC = -55.0;
		/// <summary>
		/// The span is 110 degrees. Example: 0 °C gives ratio 0.5, so with positions 40 and 200 the
		/// servo goes to 120. Readings beyond ±55 clamp to the end positions.
		/// </summary>
		private const double MaximumTemperatureC = 55.0;

		// GaugePosList[0] corresponds to MinimumTemperatureC.
		// GaugePosList[1] corresponds to MaximumTemperatureC.
		private const int MinimumPositionIndex = 0;
		/// <summary>
		/// If either index is missing from the calibration, mapping fails and the error is logged
		/// once per gauge.
		/// </summary>
		private const int MaximumPositionIndex = 1;

		// Ignore very small oscillations in the reported temperature value.
		private const double MinimumServoTemperatureChange = 0.1;

		/// <summary>
		/// Used both as the DataRefElement frequency and as the subscription argument.
		/// </summary>
		private const int XPlaneSubscriptionFrequency = 10;

		#endregion

		#region Simpit servo parameter string positions definition

		// GaugePosList[0] = the temperature represented by the minimum value (-55).
		// GaugePosList[1] = the temperature represented by the maximum value (55)

		private enum GaugePos : byte
		{
			Minus55 = 0,
			Plus55 = 1,
		}

		public override void AddComps()
		{
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a fuel temperature gauge with an explicit calibration configuration.
		/// </summary>
		public FUEL_TEMP_IndicatorByServo(ServoNo servoId, string allPositions,
			SimMod_SCEth fatherModule, XPlaneConnector xpConnector)
			: base(servoId, allPositions, fatherModule, xpConnector)
		{
			Type = SimModType.FUEL_TEMP_INDICATOR;
			Needles = 1;
		}

		/// <summary>
		/// Initializes a fuel temperature gauge without an XPlaneConnector.
		/// </summary>
		public FUEL_TEMP_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule)
			: base(servoId, allPositions, fatherModule)
		{
			Type = SimModType.FUEL_TEMP_INDICATOR;
			Needles = 1;
		}

		#endregion

		#region XPlane Connect

		/// <summary>
		/// Subscribes to the Zibo 737 fuel temperature indication.
		/// </summary>
		public override void SubscribeXP()
		{
			SubscribeXP(new DataRefElement
			{
				DataRef = FuelTemperatureDataRef,
				Units = "degrees C",
				Description = "Zibo 737 fuel temperature indication",
				Frequency = XPlaneSubscriptionFrequency,
			}, XPlaneSubscriptionFrequency);

			base.SubscribeXP();
		}

		/// <summary>
		/// Receives the Zibo fuel temperature subscription from X-Plane.
		/// </summary>
		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			// Ordinal, case-sensitive match against the subscribed path.
			if (string.Equals(dataref, FuelTemperatureDataRef, StringComparison.Ordinal))
			{
				UpdateFuelTemperature(value);
			}

			base.ReceiveDataFromXplaneServer(dataref, value);
		}

		#endregion

		#region Gauge calculations

		/// <summary>
		/// Converts the fuel temperature into a calibrated servo position and sends
		/// it only when the reported value changes by a meaningful amount.
		/// </summary>
		private void UpdateFuelTemperature(double temperatureC)
		{
			// The first reading always passes, and later ones need a change of at least 0.1 °C.
			// NaN or infinite readings are dropped. PrevValue is updated even if the mapping below
			// then fails.
			if (!ShouldProcessGaugeValue(temperatureC, MinimumServoTemperatureChange))
			{
				return;
			}

			byte servoPosition;
			if (TryMapLinearGaugeValue(
				temperatureC,
				MinimumTemperatureC,
				MaximumTemperatureC,
				MinimumPositionIndex,
				MaximumPositionIndex,
				out servoPosition))
			{
				SendServo(servoPosition);
			}
		}

		#endregion

		#region FS2020 Pmdg

		/// <summary>
		/// This gauge handles no PMDG field, so everything is passed to the base.
		/// </summary>
		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
		{
			base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
		}

		#endregion
	}
}
