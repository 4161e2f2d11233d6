/*
 * Drives the left duct pressure gauge servo. It interpolates between two calibrated servo
 * positions, which are read from GaugePosList at the GaugePos indexes. The X-Plane path recomputes
 * and sends a position on every update of its dataref, with no change filter. The PMDG path reacts
 * to one field only. It keeps the last accepted value in base.PrevValue and moves the servo when a
 * new reading differs from it by more than one unit. Both paths scale the reading over 0 to 80 and
 * write the result through SendServo.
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
    public class DUCT_PRESS_L_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Servo gauge position indexes
        /// </summary>
        private enum GaugePos : byte
        {
            _0 = 0,
            _80 = 1
        }
        public DUCT_PRESS_L_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.Gauge_DUCT_PRESS_L_Indicator_ByServo;

            this.Needles = 1;
        }

        public DUCT_PRESS_L_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod)
            : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.Gauge_DUCT_PRESS_L_Indicator_ByServo;

            this.Needles = 1;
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
            switch (dataref)
            {
                case ZiboDataRefs.B738_indicators_duct_press_L:
                    double iPos1 = 0;
                    // A reading of 0 sends the _0 position directly. Any other reading is scaled
                    // by the span between _0 and _80 divided by 80. For example, positions 20 and
                    // 220 with a reading of 40 give 20 + 40 * 200 / 80 = 120.
                    if (value == 0) { iPos1 = GaugePosList[(int)GaugePos._0]; }
                    else { iPos1 = GaugePosList[(int)GaugePos._0] + (value * (GaugePosList[(int)GaugePos._80] - GaugePosList[(int)GaugePos._0]) / 80f); }
                    // Math.Abs turns a negative result positive. Convert.ToByte rounds to the
                    // nearest whole number and throws OverflowException for any result above 255.
                    SendServo(Convert.ToByte(Math.Abs(iPos1)));
                    break;
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double iSimVarDelta = 1;
            // PrevValue is state held by the base class, and this handler both reads it and writes
            // it.
            double iPrevVal = base.PrevValue;

            // Only changes of this gauge's field larger than 1 unit from the stored previous value
            // are processed; equal values are skipped.
            if (iField == PMDG_NG3_SimVar.CDU_DUCT_PRESSURE_2 &&
                (iPrevVal + iSimVarDelta < Convert.ToDouble(sVal) ||
                iPrevVal - iSimVarDelta > Convert.ToDouble(sVal)))
            {
                // The value is stored before the servo moves, so the next reading is compared
                // against this one.
                base.PrevValue = Convert.ToDouble(sVal);
                double ServoMinPos = GaugePosList[(int)GaugePos._0];
                double ServoMaxPos = GaugePosList[(int)GaugePos._80];
                double ServoRange = ServoMaxPos - ServoMinPos;

                double ValueMinPos = 0;
                double ValueMaxPos = 80;
                double ValuesRange = ValueMaxPos - ValueMinPos;

                double PosVale = Convert.ToDouble(sVal);
                // This is the offset from _0 for the parsed value, using the same 0 to 80 scaling
                // as the X-Plane path. A reading of 80 lands exactly on _80.
                double NeedlePosCalc = (PosVale * ServoRange) / ValuesRange;


                // The base handler receives a null list and runs only for readings that pass the
                // change test.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.CDU_DUCT_PRESSURE_1:
                        break;
                    case PMDG_NG3_SimVar.CDU_DUCT_PRESSURE_2:

                        // The same rounding and overflow rules apply here as on the X-Plane path.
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
