/*
 * Drives a one-needle cabin climb-rate servo from iFly snapshots, an X-Plane dataref and a PMDG
 * field. The iFly and X-Plane paths use TryMapCircularGaugeValue over -4000 to 4000 feet per
 * minute together with CalibrationStepFpm. The PMDG path uses TryMapLinearGaugeValue over 0 to
 * 200. In every path a servo position is sent only when the mapping call succeeds, and the X-Plane
 * and PMDG paths first consult ShouldProcessGaugeValue.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;

using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public class CABIN_CLIMB_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// The range is symmetric around zero, so a level cabin sits at its middle.
        /// </summary>
        private const double MinimumCabinVviFpm = -4000.0;
        private const double MaximumCabinVviFpm = 4000.0;
        /// <summary>
        /// Passed unchanged with the range into each circular mapping call; the PMDG linear path
        /// does not use it.
        /// </summary>
        private const double CalibrationStepFpm = -500.0;

        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // A missing snapshot reads as 0, the centre of the range.
            double rate = snapshot.HasValue ? snapshot.Value.CabinAltitudeRate : 0;
            byte target;

            if (TryMapCircularGaugeValue(
                rate,
                MinimumCabinVviFpm,
                MaximumCabinVviFpm,
                CalibrationStepFpm,
                0,
                1,
                out target))
            {
                SendIFlyServoPosition(target);
            }
        }

        public CABIN_CLIMB_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.GARTEVO_CABIN_CLIMB_INDICATOR;
            Needles = 1;
        }
        public CABIN_CLIMB_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.GARTEVO_CABIN_CLIMB_INDICATOR;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // This gauge's dataref is registered with 10 as the second argument, then the base
            // class adds its own.
            SubscribeXP(ZiboDataRefs.Sim_indicators_cabin_vvi_fpm_altitude_ft, 10);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Only an exact ordinal match updates the needle; all datarefs, matched or not, are
            // still passed to the base class.
            if (string.Equals(dataref, "sim/cockpit2/pressurization/indicators/cabin_vvi_fpm", StringComparison.Ordinal))
                UpdateCabinClimb(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateCabinClimb(double cabinVviFpm)
        {
            byte target;

            if (!ShouldProcessGaugeValue(cabinVviFpm, 10))
                return;

            if (TryMapCircularGaugeValue(
                cabinVviFpm,
                MinimumCabinVviFpm,
                MaximumCabinVviFpm,
                CalibrationStepFpm,
                0,
                1,
                out target))
            {
                SendServo(target);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double value;
            byte target;

            // Unmatched fields, unparsable text and, below, values that ShouldProcessGaugeValue
            // rejects all return before base.ReceivePmdgDataFromFS2020Server is reached.
            if (field != PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURIZATION_CABIN_ALTITUDE_RATE || !TryParseGaugeValue(valueText, out value))
                return;

            if (!ShouldProcessGaugeValue(value, 1))
                return;

            if (TryMapLinearGaugeValue(value, 0, 200, 0, 1, out target))
                SendServo(target);

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Zero = 0,
            HalfDown = 1
        }
    }
}
