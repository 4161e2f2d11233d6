/*
 * Drives a one-needle pressurization outflow valve servo from iFly snapshots, an X-Plane dataref
 * and a PMDG field. Each reading is mapped linearly onto calibration indices 0 and 1 with
 * TryMapLinearGaugeValue, and a position is sent only when that succeeds. X-Plane supplies a 0 to
 * 1 ratio and passes 0.002 to ShouldProcessGaugeValue. iFly and PMDG use a 0 to 100 scale, and
 * PMDG passes 1.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;

using VelneRex.Modules;


namespace VelneRex.Gauges
{
    public class VALVE_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Shared by the subscription and the incoming-name match, so both follow any change here.
        /// </summary>
        private const string OutflowValveDataRef = "sim/cockpit2/pressurization/indicators/outflow_valve";

        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // No snapshot reads as 0, the lower end of the range.
            double valveRatio = snapshot.HasValue ? snapshot.Value.Outflow_VALVE_Position_Indicator_Pointer_Status : 0;
            byte target;

            if (TryMapLinearGaugeValue(valveRatio, 0, 100, 0, 1, out target))
                SendIFlyServoPosition(target);
        }

        public VALVE_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.GARTEVO_VALVE_INDICATOR;
            Needles = 1;
        }

        public VALVE_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.GARTEVO_VALVE_INDICATOR;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // Units and description mark this dataref as a ratio; Frequency 10 appears in the
            // element and again as the second argument.
            SubscribeXP(
                new DataRefElement
                {
                    DataRef = OutflowValveDataRef,
                    Units = "ratio",
                    Description = "Pressurization outflow valve, 0 closed to 1 open",
                    Frequency = 10
                },
                10
            );

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Exact ordinal match only; every dataref still goes on to the base class.
            if (string.Equals(dataref, OutflowValveDataRef, StringComparison.Ordinal))
                UpdateValveRatio(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateValveRatio(double valveRatio)
        {
            byte target;

            if (!ShouldProcessGaugeValue(valveRatio, 0.002))
                return;

            // The ratio is mapped over 0 to 1, so 0.5 here lands where 50 does on the iFly and
            // PMDG scales.
            if (TryMapLinearGaugeValue(valveRatio, 0, 1, 0, 1, out target))
                SendServo(target);
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double value;
            byte target;

            // Other fields and unparsable text return before the base call, as do values the check
            // below rejects.
            if (field != PMDG_NG3_SimVar.PRESSURE_OUTFLOW_INDICATOR || !TryParseGaugeValue(valueText, out value))
                return;

            if (!ShouldProcessGaugeValue(value, 1))
                return;

            if (TryMapLinearGaugeValue(value, 0, 100, 0, 1, out target))
                SendServo(target);

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Closed = 0,
            Open = 1
        }
    }
}
