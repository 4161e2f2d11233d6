/*
 * Drives the left duct pressure needle from iFly snapshots, an X-Plane dataref and a PMDG field,
 * all on a 0 to 80 scale. The iFly path uses TryMapLinearGaugeValue. The X-Plane and PMDG paths
 * compute the servo byte themselves: the GaugePos._0 calibration point plus the reading times the
 * span between the two calibration points, divided by 80. The PMDG path keeps the last accepted
 * reading in PrevValue and ignores moves of 1 or less.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;

namespace VelneRex.Gauges
{
    public class DUCT_PRESS_L_IndicatorByServo : Gauge_ByServo
    {
        public override bool SupportsIFly
        {
            get { return true; }
        }
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            // Array check before fetch data
            if (snapshot.HasValue)
                if (snapshot.Value.Duct_Pressure_Pointer_Status == null || snapshot.Value.Duct_Pressure_Pointer_Status.Length != 2)
                    return;

            // Index 0 of the pointer array is the left duct; with no snapshot the pressure is 0.
            double pressure = snapshot.HasValue ? snapshot.Value.Duct_Pressure_Pointer_Status[0] : 0;
            byte target;

            if (TryMapLinearGaugeValue(pressure, 0, 80, 0, 1, out target))
                SendIFlyServoPosition(target);
        }

        public DUCT_PRESS_L_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.GARTEVO_DUCT_PRESS_L_INDICATOR;
            Needles = 1;
        }
        public DUCT_PRESS_L_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod) : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.GARTEVO_DUCT_PRESS_L_INDICATOR;
            Needles = 1;
        }
        public override void AddComps()
        {

        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_indicators_duct_press_L, 25);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            double val = 0;

            if (dataref == "laminar/B738/indicators/duct_press_L")
            {
                // Example with calibration points 20 and 180: a reading of 40 gives 20 + 40 * 160
                // / 80 = 100. A reading of 0 gives the lower point, the same result the formula
                // would give.
                if (value == 0) val = GaugePosList[((int)GaugePos._0)];
                else val = GaugePosList[((int)GaugePos._0)] + ((value * (GaugePosList[((int)GaugePos._80)] - GaugePosList[((int)GaugePos._0)]) / 80));
                // Math.Abs turns a negative result positive; Convert.ToByte then rounds to the
                // nearest whole value and throws OverflowException above 255.
                SendServo(Convert.ToByte(Math.Abs(val)));
            }
            base.ReceiveDataFromXplaneServer(dataref, value);
        }
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double MinExe = 1;

            double PregceedingValue = this.PrevValue;

            // Only this gauge's field is compared with PrevValue, so other fields neither move it nor
            // have to be numbers.
            if (iField == PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURIZATION_DUCT_PRESSURE_L && ((PregceedingValue + MinExe < Convert.ToDouble(sVal)) || ((PregceedingValue - MinExe) > Convert.ToDouble(sVal))))
            {
                PrevValue = Convert.ToDouble(sVal);

                double xmin = GaugePosList[((int)GaugePos._0)];
                double ymin = GaugePosList[((int)GaugePos._80)];

                double cnt = ymin - xmin;         //角度数
                double xinmin = 0;
                double xinmax = 80;
                // val is an offset from xmin; the calibration point is added only when the byte is
                // sent.
                double val = (Convert.ToDouble(sVal) * cnt) / (xinmax - xinmin);

                // The base class hears only accepted readings, always with a null data list, and
                // before the servo moves.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                if (iField == PMDG_NG3_SimVar.PMDG_NG3_DATA_AIR_DUCT_PRESS_L)           //the same packed information
                {
                }
                else if (iField == PMDG_NG3_SimVar.PMDG_NG3_DATA_PRESSURIZATION_DUCT_PRESSURE_L)
                {
                    SendServo(Convert.ToByte(Math.Abs(xmin + val)));
                }
                else OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
            }

        }
        /// <summary>
        /// Indices into GaugePosList for the calibration points at 0 and at 80.
        /// </summary>
        private enum GaugePos : byte
        {
            _0 = 0,
            _80 = 1
        };
    }
}
