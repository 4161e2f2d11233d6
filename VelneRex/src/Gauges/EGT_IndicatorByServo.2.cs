/*
 * Drives a single-needle temperature gauge servo. Its source is the APU temperature dataref in
 * X-Plane or the CDU_EGT_APU field in PMDG. The X-Plane path offsets from the _0 calibration
 * position by a fixed scale factor and never reads the _11 position. The PMDG path interpolates
 * between _0 and _11 over 0 to 1100. It acts only on readings that differ from base.PrevValue by
 * more than one unit and records each accepted reading there.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Base;
using VelneRex.Events;
using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
    public class EGT_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Servo gauge position indexes
        /// </summary>
        private enum GaugePos : byte
        {
            _0 = 0,
            _11 = 1
        }
        public EGT_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.Gauge_EGT_Indicator_ByServo;

            this.Needles = 1;
        }

        public EGT_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod)
            : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.Gauge_EGT_Indicator_ByServo;

            this.Needles = 1;
        }


        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_temp, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            switch (dataref)
            {
                case ZiboDataRefs.B738_electrical_apu_temp:

                    // The arithmetic reduces to value * 1.27 steps above _0. For example, a
                    // reading of 100 adds 127. This runs on every update, with no change filter.
                    double iPos1 = GaugePosList[(int)GaugePos._0] + ((value / 100f) * 180f * 254f / 360f);
                    // Convert.ToByte rounds fractions to the nearest whole number and throws
                    // OverflowException once the absolute result passes 255.
                    SendServo(Convert.ToByte(Math.Abs(iPos1)));
                    break;
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double iSimVarDelta = 1;
            // This is the last accepted reading, kept by the base class between calls.
            double iPrevVal = base.PrevValue;

            // Only changes of this gauge's field larger than 1 degree from the stored previous value
            // are processed.
            if (iField == PMDG_NG3_SimVar.CDU_EGT_APU &&
                (iPrevVal + iSimVarDelta < Convert.ToDouble(sVal) ||
                iPrevVal - iSimVarDelta > Convert.ToDouble(sVal)))
            {
                // The reading is recorded before the servo moves, so later comparisons use it.
                base.PrevValue = Convert.ToDouble(sVal);
                double ServoMinPos = GaugePosList[(int)GaugePos._0];
                double ServoMaxPos = GaugePosList[(int)GaugePos._11];
                double ServoRange = ServoMaxPos - ServoMinPos;

                double ValueMinPos = 0;
                double ValueMaxPos = 1100;
                double ValuesRange = ValueMaxPos - ValueMinPos;

                double PosVale = Convert.ToDouble(sVal);
                // For example, positions 10 and 230 with a reading of 550 give 550 * 220 / 1100 =
                // 110, so the servo is sent 10 + 110 = 120.
                double NeedlePosCalc = (PosVale * ServoRange) / ValuesRange;


                // The base handler receives a null list and runs only when the change test passes.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.CDU_EGT_APU:

                        // The sent byte is subject to the same rounding and overflow rules as the
                        // X-Plane path.
                        SendServo(Convert.ToByte(Math.Abs(ServoMinPos + NeedlePosCalc)));

                        break;
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }

            }

        }

    }
}
