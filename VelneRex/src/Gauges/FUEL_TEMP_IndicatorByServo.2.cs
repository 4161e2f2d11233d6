/*
 * Drives a single-needle fuel temperature gauge servo from one X-Plane dataref. SubscribeXP
 * registers FuelTemperatureDataRef, and ReceiveDataFromXplaneServer matches incoming names against
 * the same constant. UpdateFuelTemperature then gates the value with ShouldProcessGaugeValue. It
 * maps -55 to 55 °C onto the Minus55 and Plus55 calibration points with TryMapLinearGaugeValue.
 * The PMDG handler only forwards to the base class, so that source does not move this servo here.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using VelneRex.Base;
using VelneRex.Events;
using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
    public class FUEL_TEMP_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// The subscription and the receive check share this constant, so both change together if
        /// it is edited.
        /// </summary>
        private const string FuelTemperatureDataRef = "laminar/B738/engine/fuel_temp_real";
        /// <summary>
        /// The range is symmetric, so 0 °C sits at its midpoint.
        /// </summary>
        private const double MinimumTemperatureC = -55;
        private const double MaximumTemperatureC = 55;

        public FUEL_TEMP_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector)
            : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.Gauge_FUEL_TEMP_Indicator_ByServo;

            Needles = 1;
        }

        public FUEL_TEMP_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule)
            : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.Gauge_FUEL_TEMP_Indicator_ByServo;

            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            SubscribeXP(new DataRefElement()
            {
                DataRef = FuelTemperatureDataRef,
                Units = "degrees C",
                Description = "Zibo 737 fuel temperature indication",
                Frequency = 10
            }, 10);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // The match is ordinal. Any other dataref skips the update but still reaches the base
            // handler.
            if (string.Equals(dataref, FuelTemperatureDataRef, StringComparison.Ordinal))
            {
                UpdateFuelTemperature(value);
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateFuelTemperature(double temperatureC)
        {
            // The value is gated with a step of 0.1 degree before mapping.
            if (!ShouldProcessGaugeValue(temperatureC, 0.1))
                return;

            byte gaugePosition;
            if (TryMapLinearGaugeValue(temperatureC, MinimumTemperatureC, MaximumTemperatureC, (int)GaugePos.Minus55, (int)GaugePos.Plus55, out gaugePosition))
            {
                SendServo(gaugePosition);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            // No field is mapped to the servo on this path. Every call goes straight to the base
            // handler with the caller's list.
            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        /// <summary>
        /// These are the indexes of the calibration points used as the low and high ends of the
        /// mapping.
        /// </summary>
        private enum GaugePos : byte
        {
            Minus55 = 0,
            Plus55 = 1,
        }
    }
}
