/*
 * Drives a one-needle crew oxygen pressure servo from iFly snapshots, an X-Plane dataref and a
 * PMDG field. Every path maps its reading linearly onto calibration indices 0 and 1 with
 * TryMapLinearGaugeValue, sending a position only when that succeeds. X-Plane and iFly use 0 to
 * 2000 psi, with X-Plane passing 2.0 to ShouldProcessGaugeValue. PMDG uses 0 to 200 and passes
 * 1.0.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;

using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public class OXY_PRESS_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Used both to subscribe and to match incoming datarefs, so one edit keeps the two in
        /// step.
        /// </summary>
        private const string OxygenPressureDataRef = "sim/cockpit2/oxygen/indicators/o2_bottle_pressure_psi";
        /// <summary>
        /// Full scale for the iFly and X-Plane paths; the PMDG path uses 200 instead.
        /// </summary>
        private const double MaximumOxygenPressurePsi = 2000.0;

        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // No snapshot reads as 0 psi, the bottom of the range.
            double pressure = snapshot.HasValue ? snapshot.Value.Oxygen_Pointer_Status : 0;
            byte target;

            if (TryMapLinearGaugeValue(pressure, 0, MaximumOxygenPressurePsi, 0, 1, out target))
                SendIFlyServoPosition(target);
        }

        public OXY_PRESS_IndicatorByServo( ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.GARTEVO_OXY_PRESS_INDICATOR;
            Needles = 1;
        }
        public OXY_PRESS_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.GARTEVO_OXY_PRESS_INDICATOR;
            Needles = 1;
        }
        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // Frequency 5 is set in the element and passed again as the call's second argument.
            SubscribeXP(
                new DataRefElement
                {
                    DataRef = OxygenPressureDataRef,
                    Units = "psi",
                    Description = "Crew oxygen bottle pressure",
                    Frequency = 5
                },
                5
            );
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Exact ordinal match only; every dataref, matched or not, still reaches the base
            // class.
            if (string.Equals(dataref, OxygenPressureDataRef, StringComparison.Ordinal))
                UpdateOxygenPressure(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateOxygenPressure(double pressurePsi)
        {
            // A rejected reading returns before any mapping, so nothing is sent for it.
            if (!ShouldProcessGaugeValue(pressurePsi, 2.0))
                return;

            byte target;

            if (TryMapLinearGaugeValue(pressurePsi, 0.0, MaximumOxygenPressurePsi, 0, 1, out target))
                SendServo(target);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double value;
            byte target;

            // Other fields and unparsable text return before the base call, as do readings
            // rejected by the check below.
            if (field != PMDG_NG3_SimVar.PMDG_NG3_DATA_OXYGEN_YOKE || !TryParseGaugeValue(valueText, out value))
                return;

            if (!ShouldProcessGaugeValue(value, 1.0))
                return;

            if (TryMapLinearGaugeValue(value, 0.0, 200.0, 0, 1, out target))
                SendServo(target);

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Zero = 0,
            TwoThousand = 1
        }
    }
}
