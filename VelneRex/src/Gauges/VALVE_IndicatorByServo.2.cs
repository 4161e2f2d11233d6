/*
 * Drives a single-needle outflow valve servo between a configured Closed position and Open
 * position. The XPlane path receives a 0–1 ratio from the subscribed dataref, and the PMDG path
 * receives a 0–100 percentage. Both paths map the value with the base's clamped linear
 * interpolation. Each path first passes its value through ShouldProcessGaugeValue, which keeps one
 * shared previous value, so mixing the two feeds compares values in different units.
 */
using System;
using System.Collections.Generic;

using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
    /// <summary>
    /// Pressurization outflow valve position gauge.
    /// Subscribes to XPlane's cockpit2/pressurization/indicators/outflow_valve
    /// dataref and drives a servo between a configurable Closed and Open position.
    /// </summary>
    public class VALVE_IndicatorByServo : Gauge_ByServo
    {
        private enum GaugePos : byte
        {
            /// <summary>
            /// Indexes into GaugePosList. Open may be lower than Closed, in which case the needle
            /// moves downward as the valve opens.
            /// </summary>
            Closed = 0,
            Open = 1,
        }

        /// <summary>
        /// Matched with an ordinal comparison in ReceiveDataFromXplaneServer.
        /// </summary>
        private const string OutflowValveDataRef =
            "sim/cockpit2/pressurization/indicators/outflow_valve";

        public VALVE_IndicatorByServo(ServoNo servoId,
                                      string allPositions,
                                      SimMod_SCEth fatherModule,
                                      XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.SO_VALVE;
            Needles = 1;
        }

        public VALVE_IndicatorByServo(ServoNo servoId,
                                      string allPositions,
                                      SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.SO_VALVE;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // The base records the subscription under its dataref string and skips a dataref that
            // is already subscribed.
            SubscribeXP(new DataRefElement
            {
                DataRef = OutflowValveDataRef,
                Units = "ratio",
                Description = "Pressurization outflow valve, 0 closed to 1 open",
                Frequency = 10,
            }, frequency: 10);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            if (string.Equals(dataref, OutflowValveDataRef, StringComparison.Ordinal))
                UpdateValveRatio(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateValveRatio(double valveRatio)
        {
            // A minimum change of 0.002 drops updates smaller than 0.2% of valve travel.
            if (!ShouldProcessGaugeValue(valveRatio, 0.002))
                return;

            byte servoPosition;
            // Example: Closed 40 and Open 200 with ratio 0.25 gives 40 + 0.25*160 = 80. With
            // Closed 200 and Open 40, the same ratio gives 160. Results are clamped to 0–255 and
            // rounded away from zero.
            if (TryMapLinearGaugeValue(inputValue: valveRatio,
                                       inputMinimum: 0.0,
                                       inputMaximum: 1.0,
                                       minimumPositionIndex: (int)GaugePos.Closed,
                                       maximumPositionIndex: (int)GaugePos.Open,
                                       servoPosition: out servoPosition))
            {
                SendServo(servoPosition);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field,
                                                             string valueText,
                                                             List<PmdgData> allPmdgData = null)
        {
            // Unmatched fields and text that parses in neither the invariant culture nor the
            // current culture are ignored without logging.
            if (field != PMDG_NG3_SimVar.PRESSURE_OUTFLOW_INDICATOR ||
                !TryParseGaugeValue(valueText, out double rawPercentage))
            {
                return;
            }

            if (!ShouldProcessGaugeValue(rawPercentage, 1.0))
                return;

            byte servoPosition;
            // Example: Closed 40 and Open 200 with 62.5 percent gives 40 + 0.625*160 = 140.
            if (TryMapLinearGaugeValue(inputValue: rawPercentage,
                                       inputMinimum: 0.0,
                                       inputMaximum: 100.0,
                                       minimumPositionIndex: (int)GaugePos.Closed,
                                       maximumPositionIndex: (int)GaugePos.Open,
                                       servoPosition: out servoPosition))
            {
                SendServo(servoPosition);
            }

            // Reached only when the value passed the change filter.
            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }
    }
}
