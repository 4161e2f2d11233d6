/*
 * Drives a single-needle crew oxygen pressure servo by linear interpolation between the first two
 * configured positions. The XPlane path maps 0–2000 psi from the bottle pressure dataref, and the
 * PMDG path maps the oxygen field over an input range of 0–200. Both paths use the same base
 * helpers. ShouldProcessGaugeValue drops small changes, TryMapLinearGaugeValue clamps and rounds,
 * and SendServo writes to the hardware. Both paths share the base's single previous-value slot.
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
    /// Crew oxygen bottle pressure gauge.
    /// XPlane provides cockpit2/oxygen/indicators/o2_bottle_pressure_psi.
    /// The gauge is calibrated from 0PSI to 2000PSI and does not extrapolate
    /// outside this range.
    /// </summary>
    public class OXY_PRESS_IndicatorByServo : Gauge_ByServo
    {
        private enum GaugePos : byte
        {
            Zero = 0,
            TwoThousand = 1,
        }

        /// <summary>
        /// ReceiveDataFromXplaneServer compares against this with an ordinal match, so the
        /// subscribed and compared strings must be identical.
        /// </summary>
        private const string OxygenPressureDataRef =
            "sim/cockpit2/oxygen/indicators/o2_bottle_pressure_psi";
        /// <summary>
        /// Inputs above this are clamped to the Open end. Example: with positions "20;220", 1000
        /// psi gives ratio 0.5 and servo position 120.
        /// </summary>
        private const double MaximumOxygenPressurePsi = 2000.0;

        public OXY_PRESS_IndicatorByServo(ServoNo servoId,
                                          string allPositions,
                                          SimMod_SCEth fatherModule,
                                          XPlaneConnector xpConnector) : base(servoId, allPositions, fatherModule, xpConnector)
        {
            Type = SimModType.SO_OXY_PRESS;
            Needles = 1;
        }

        public OXY_PRESS_IndicatorByServo(ServoNo servoId,
                                          string allPositions,
                                          SimMod_SCEth fatherModule) : base(servoId, allPositions, fatherModule)
        {
            Type = SimModType.SO_OXY_PRESS;
            Needles = 1;
        }

        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            // The base uses the frequency argument for the subscription, and it ignores a second
            // call for the same dataref, so calling this twice is harmless.
            SubscribeXP(new DataRefElement
            {
                DataRef = OxygenPressureDataRef,
                Units = "psi",
                Description = "Crew oxygen bottle pressure",
                Frequency = 5
            }, frequency: 5);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            if (string.Equals(dataref, OxygenPressureDataRef, StringComparison.Ordinal))
                UpdateOxygenPressure(value);

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        private void UpdateOxygenPressure(double pressurePsi)
        {
            // Changes smaller than 2 psi are dropped, but the first value after construction or
            // UnSubscribeXP is always accepted.
            if (!ShouldProcessGaugeValue(pressurePsi, 2.0))
                return;

            byte servoPosition;
            // Returns false when fewer than two positions are configured; that error is logged
            // only once per gauge.
            if (TryMapLinearGaugeValue(pressurePsi,
                                       0.0,
                                       MaximumOxygenPressurePsi,
                                       (int)GaugePos.Zero,
                                       (int)GaugePos.TwoThousand,
                                       out servoPosition))
            {
                SendServo(servoPosition);
            }
        }

        /// <summary>
        /// The PMDG oxygen field drives the gauge on the FS2020 path.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar field,
                                                             string valueText,
                                                             List<PmdgData> allPmdgData = null)
        {
            double oxygenPressure;
            // Other fields and unparsable text are ignored without logging.
            if (field != PMDG_NG3_SimVar.PMDG_NG3_DATA_OXYGEN_YOKE ||
                !TryParseGaugeValue(valueText, out oxygenPressure))
            {
                return;
            }

            if (!ShouldProcessGaugeValue(oxygenPressure, 1.0))
                return;

            byte servoPosition;
            // Example: with positions "20;220", a PMDG value of 150 gives ratio 0.75 and servo
            // position 170.
            if (TryMapLinearGaugeValue(oxygenPressure,
                                       0.0,
                                       200.0,
                                       (int)GaugePos.Zero,
                                       (int)GaugePos.TwoThousand,
                                       out servoPosition))
            {
                SendServo(servoPosition);
            }

            // Reached only when the value passed the change filter.
            base.ReceivePmdgDataFromFS2020Server(field, valueText, allPmdgData);
        }
    }
}
