/*
 * Drives a one-needle cabin altitude servo from three sources: iFly snapshots, an X-Plane dataref
 * and a PMDG field. Each source maps its reading with TryMapLinearGaugeValue onto calibration
 * indices 0 and 1, and a position is sent only when that call succeeds. The X-Plane and PMDG paths
 * first pass the reading through ShouldProcessGaugeValue, while the iFly path maps every snapshot
 * it gets. SubscribeXP registers the dataref that ReceiveDataFromXplaneServer later matches by
 * name.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;

using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public class CABIN_ALT_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Feet range used by the iFly and X-Plane paths; the PMDG path maps its own 0 to 250 range
        /// instead.
        /// </summary>
        private const double MinimumCabinAltitudeFt = 0.0;
        private const double MaximumCabinAltitudeFt = 50000.0;

        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // With no snapshot the altitude is taken as 0, the bottom of the range.
            double altitude = snapshot.HasValue ? snapshot.Value.CabinAltitude : 0;
            byte target;

            if (TryMapLinearGaugeValue(altitude, MinimumCabinAltitudeFt, MaximumCabinAltitudeFt, 0, 1, out target))
                SendIFlyServoPosition(target);
        }

        public CABIN_ALT_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.GARTEVO_CABIN_ALT_INDICATOR;
            Needles = 1;
        }
        public CABIN_ALT_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.GARTEVO_CABIN_ALT_INDICATOR;
            Needles = 1;
        }
        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // This gauge's dataref is registered first, then the base class adds its own
            // registrations.
            SubscribeXP(ZiboDataRefs.Sim_indicators_cabin_altitude_ft, 10);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Ordinal comparison means only an exact, case-sensitive dataref name moves the
            // needle, but every dataref still reaches the base class below.
            if (string.Equals(dataref, "sim/cockpit2/pressurization/indicators/cabin_altitude_ft", StringComparison.Ordinal))
                UpdateCabinAltitude(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateCabinAltitude(double cabinAltitudeFt)
        {
            byte target;

            if (!ShouldProcessGaugeValue(cabinAltitudeFt, 10))
                return;

            if (TryMapLinearGaugeValue(cabinAltitudeFt, MinimumCabinAltitudeFt, MaximumCabinAltitudeFt, 0, 1, out target))
                SendServo(target);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double value;
            byte target;

            // Other fields and text that does not parse return here, before the base call, so the
            // base class only sees cabin altitude updates that pass both checks.
            if (field != PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURIZATION_CABIN_ALTITUDE_IN_FT || !TryParseGaugeValue(valueText, out value))
                return;

            if (!ShouldProcessGaugeValue(value, 0.5))
                return;

            // PMDG feet range is still handled on a 0-250 deflection scale.
            if (TryMapLinearGaugeValue(value, 0.0, 250.0, 0, 1, out target))
                SendServo(target);

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Zero = 0,
            FiftyThousand = 1
        }
    }
}
