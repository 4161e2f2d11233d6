/*
 * Drives a single-needle cabin climb-rate gauge servo. ReceiveDataFromXplaneServer forwards one
 * vertical-speed dataref to UpdateCabinClimb. That method gates the value with
 * ShouldProcessGaugeValue and maps it with TryMapCircularGaugeValue over -4000 to 4000 fpm. The
 * PMDG path in ReceivePmdgDataFromFS2020Server instead maps its field linearly over 0 to 200. Both
 * paths end in SendServo with a byte placed between the Zero and HalfDown calibration points.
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
    public class CABIN_CLIMB_IndicatorByServo : Gauge_ByServo
    {
        private const double MinimumCabinVviFpm = -4000;
        private const double MaximumCabinVviFpm = 4000;
        /// <summary>
        /// This negative step is passed to the circular mapping together with the fpm range and
        /// both calibration points.
        /// </summary>
        private const double CalibrationStepFpm = -500;

        public CABIN_CLIMB_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector)
            : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.Gauge_CABIN_CLIMB_Indicator_ByServo;
            Needles = 1;
        }

        public CABIN_CLIMB_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule)
            : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.Gauge_CABIN_CLIMB_Indicator_ByServo;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.Sim_indicators_cabin_vvi_fpm_altitude_ft, 10);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // The check compares a literal dataref string by ordinal comparison. It does not
            // depend on the name that SubscribeXP passes above.
            if (string.Equals(dataref, "sim/cockpit2/pressurization/indicators/cabin_vvi_fpm", StringComparison.Ordinal))
            {
                UpdateCabinClimb(value);
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateCabinClimb(double cabinVviFpm)
        {
            if (!ShouldProcessGaugeValue(cabinVviFpm, 10.0))
                return;

            byte gaugePosition;
            if (TryMapCircularGaugeValue(cabinVviFpm, MinimumCabinVviFpm, MaximumCabinVviFpm, CalibrationStepFpm, (int)GaugePos.Zero, (int)GaugePos.HalfDown, out gaugePosition))
            {
                SendServo(gaugePosition);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double gaugeValue;
            // Any other field, or text that cannot be parsed, returns early and skips the base
            // handler as well.
            if (field != PMDG_NG3_SimVar.CDU_CABIN_VERTICAL_SPEED || !TryParseGaugeValue(valueText, out gaugeValue))
                return;

            // This path uses a gate of 1.0, while the X-Plane path uses 10.0.
            if (!ShouldProcessGaugeValue(gaugeValue, 1.0))
                return;

            byte gaugePosition;
            // The PMDG value is mapped linearly over 0 to 200 rather than through the circular
            // helper used for X-Plane.
            if (TryMapLinearGaugeValue(gaugeValue, 0.0, 200.0, (int)GaugePos.Zero, (int)GaugePos.HalfDown, out gaugePosition))
            {
                SendServo(gaugePosition);
            }

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        /// <summary>
        /// These are the indexes of the two calibration points passed to both mapping helpers.
        /// </summary>
        private enum GaugePos : byte
        {
            Zero = 0,
            HalfDown = 1,
        }
    }
}
