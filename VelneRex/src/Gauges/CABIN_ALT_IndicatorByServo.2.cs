/*
 * Drives a single-needle cabin altitude gauge servo from either of two simulator feeds.
 * SubscribeXP registers the cabin altitude dataref and then calls the base version. X-Plane values
 * reach UpdateCabinAltitude through ReceiveDataFromXplaneServer, and PMDG values are handled in
 * ReceivePmdgDataFromFS2020Server. Both paths follow the same steps: they gate the value through
 * ShouldProcessGaugeValue, convert it with TryMapLinearGaugeValue between the two GaugePos
 * calibration points, and send the resulting byte with SendServo.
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
    public class CABIN_ALT_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// These bounds are the input range for the X-Plane path only: 0 ft pairs with
        /// GaugePos.Zero and 50000 ft pairs with GaugePos.FiftyThousand.
        /// </summary>
        private const double MinimumCabinAltitudeFt = 0;
        private const double MaximumCabinAltitudeFt = 50000;

        public CABIN_ALT_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector)
            : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.Gauge_CABIN_ALT_Indicator_ByServo;
            Needles = 1;
        }

        public CABIN_ALT_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule)
            : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.Gauge_CABIN_ALT_Indicator_ByServo;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.Sim_indicators_cabin_altitude_ft, 10);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // The dataref is matched by ordinal comparison against a literal name. Any other
            // dataref skips the gauge update but still reaches the base handler below.
            if (string.Equals(dataref, "sim/cockpit2/pressurization/indicators/cabin_altitude_ft", StringComparison.Ordinal))
            {
                UpdateCabinAltitude(value);
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateCabinAltitude(double cabinAltitudeFt)
        {
            // The X-Plane path uses a gate of 10.0, while the PMDG path uses 0.5.
            if (!ShouldProcessGaugeValue(cabinAltitudeFt, 10.0))
                return;

            byte gaugePosition;
            if (TryMapLinearGaugeValue(cabinAltitudeFt, MinimumCabinAltitudeFt, MaximumCabinAltitudeFt, (int)GaugePos.Zero, (int)GaugePos.FiftyThousand, out gaugePosition))
            {
                SendServo(gaugePosition);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double gaugeValue;
            // The method returns early for any other field, or for text that TryParseGaugeValue
            // cannot read, so the base handler is not called in those cases.
            if (field != PMDG_NG3_SimVar.CDU_CABIN_ALTITUDE || !TryParseGaugeValue(valueText, out gaugeValue))
                return;

            if (!ShouldProcessGaugeValue(gaugeValue, 0.5))
                return;

            byte gaugePosition;
            // This path uses its own 0 to 250 input range instead of the foot constants, but maps
            // onto the same two calibration points.
            if (TryMapLinearGaugeValue(gaugeValue, 0.0, 250.0, (int)GaugePos.Zero, (int)GaugePos.FiftyThousand, out gaugePosition))
            {
                SendServo(gaugePosition);
            }

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        /// <summary>
        /// These index values are passed to the mapping helper as the low and high calibration
        /// points.
        /// </summary>
        private enum GaugePos : byte
        {
            Zero = 0,
            FiftyThousand = 1,
        }
    }
}
