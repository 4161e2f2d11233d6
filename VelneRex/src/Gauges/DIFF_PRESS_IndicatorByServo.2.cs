/*
 * Drives a single-needle cabin differential pressure gauge servo. SubscribeXP registers a dataref
 * described inline, using the DifferentialPressureDataRef constant. ReceiveDataFromXplaneServer
 * compares incoming names against that same constant before calling UpdateDifferentialPressure.
 * The X-Plane path and the PMDG path each gate a value through ShouldProcessGaugeValue and map it
 * linearly between the Zero and Ten calibration points with TryMapLinearGaugeValue. When the
 * mapping succeeds, each path sends the byte with SendServo.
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
    public class DIFF_PRESS_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// The subscription and the receive check both use this constant, so editing it keeps the
        /// two in step.
        /// </summary>
        private const string DifferentialPressureDataRef = "sim/cockpit2/pressurization/indicators/pressure_diffential_psi";
        /// <summary>
        /// The X-Plane input range is 0 to 10 psi, paired with GaugePos.Zero and GaugePos.Ten.
        /// </summary>
        private const double MinimumPressurePsi = 0;
        private const double MaximumPressurePsi = 10;

        public DIFF_PRESS_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule, XPlaneConnector xpConnector)
            : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.Gauge_DIFF_PRESS_Indicator_ByServo;
            Needles = 1;
        }

        public DIFF_PRESS_IndicatorByServo(ServoNo servoId, string allPositions, SimMod_SCEth fatherModule)
            : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.Gauge_DIFF_PRESS_Indicator_ByServo;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // The DataRefElement is built in place rather than taken from a predefined list. Both
            // its Frequency and the second argument are 10.
            SubscribeXP(new DataRefElement()
            {
                DataRef = DifferentialPressureDataRef,
                Units = "psi",
                Description = "Cabin differential pressure",
                Frequency = 10
            }, 10);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            if (string.Equals(dataref, DifferentialPressureDataRef, StringComparison.Ordinal))
            {
                UpdateDifferentialPressure(value);
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateDifferentialPressure(double pressurePsi)
        {
            // This gate of 0.01 is much finer than the 1.0 gate used on the PMDG path.
            if (!ShouldProcessGaugeValue(pressurePsi, 0.01))
                return;

            byte gaugePosition;
            if (TryMapLinearGaugeValue(pressurePsi, MinimumPressurePsi, MaximumPressurePsi, (int)GaugePos.Zero, (int)GaugePos.Ten, out gaugePosition))
            {
                SendServo(gaugePosition);
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field, string valueText, List<PmdgData> allPmdgData = null)
        {
            double gaugeValue;
            // Any other field, or unreadable text, returns before the base handler is called.
            if (field != PMDG_NG3_SimVar.CDU_DIFFERENTIAL_PRESSURE || !TryParseGaugeValue(valueText, out gaugeValue))
                return;

            if (!ShouldProcessGaugeValue(gaugeValue, 1.0))
                return;

            byte gaugePosition;
            // PMDG values use a 0 to 100 input range against the same two calibration points as
            // the X-Plane path.
            if (TryMapLinearGaugeValue(gaugeValue, 0.0, 100.0, (int)GaugePos.Zero, (int)GaugePos.Ten, out gaugePosition))
            {
                SendServo(gaugePosition);
            }

            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }

        private enum GaugePos : byte
        {
            Zero = 0,
            Ten = 1,
        }
    }
}
