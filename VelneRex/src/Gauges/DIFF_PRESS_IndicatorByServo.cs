/*
 * Drives a one-needle cabin differential pressure servo from iFly snapshots, an X-Plane dataref
 * and a PMDG field. Each reading is mapped onto calibration indices 0 and 1 with
 * TryMapLinearGaugeValue. X-Plane and iFly use the 0 to 10 psi range, and X-Plane passes 0.01 to
 * ShouldProcessGaugeValue. PMDG uses 0 to 100 and passes 1. A position is sent only when mapping
 * succeeds.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;

using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public class DIFF_PRESS_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Shared by SubscribeXP and ReceiveDataFromXplaneServer, so changing it changes both the
        /// subscription and the name that is matched.
        /// </summary>
        private const string DifferentialPressureDataRef = "sim/cockpit2/pressurization/indicators/pressure_diffential_psi";
        private const double MinimumPressurePsi = 0;
        private const double MaximumPressurePsi = 10;

        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // No snapshot means 0 psi, the lower end of the range.
            double delta = snapshot.HasValue ? snapshot.Value.CabinDeltaPres : 0;
            byte target;

            if (TryMapLinearGaugeValue(delta, MinimumPressurePsi, MaximumPressurePsi, 0, 1, out target))
                SendIFlyServoPosition(target);
        }

        public DIFF_PRESS_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.GARTEVO_DIFF_PRESS_INDICATOR;
            Needles = 1;
        }
        public DIFF_PRESS_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.GARTEVO_DIFF_PRESS_INDICATOR;
            Needles = 1;
        }
        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // The subscription is built inline, with Frequency 10 in the element and 10 again as
            // the call's second argument.
            SubscribeXP(
                new DataRefElement {
                    DataRef = DifferentialPressureDataRef,
                    Units = "psi",
                    Description = "Cabin differential pressure",
                    Frequency = 10
                },
                10
            );

            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Exact ordinal match only; every dataref still goes to the base class afterward.
            if (string.Equals(dataref, DifferentialPressureDataRef, StringComparison.Ordinal))
                UpdateDifferentialPressure(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateDifferentialPressure(double pressurePsi)
        {
            byte target;

            if (!ShouldProcessGaugeValue(pressurePsi, 0.01))
                return;

            if (TryMapLinearGaugeValue(pressurePsi, MinimumPressurePsi, MaximumPressurePsi, 0, 1, out target))
                SendServo(target);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double value;
            byte target;

            // Other fields and unparsable text return before the base call, as do values
            // ShouldProcessGaugeValue rejects just below.
            if (field != PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURIZATION_DIFFERENTIAL_PRESSURE || !TryParseGaugeValue(valueText, out value))
                return;

            if (!ShouldProcessGaugeValue(value, 1))
                return;

            if (TryMapLinearGaugeValue(value, 0, 100, 0, 1, out target))
                SendServo(target);

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Zero = 0,
            Ten = 1
        }
    }
}
