/*
 * Drives a flap position gauge servo whose scale is not linear. Nine GaugePos entries index
 * calibrated positions in GaugePosList, and each reading is interpolated only between its two
 * neighbouring marks. The X-Plane path takes the flap handle deploy ratio, splits 0 to 1 into
 * eight equal steps of 0.125, and sends a position on every update. The PMDG path reads the flap
 * indication in detent units from UP to 40 and interpolates within the matching detent interval.
 * It keeps the last accepted value in base.PrevValue. The digital-input override delegates to the
 * base class.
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
    public class Flaps_IndicatorByServo : Gauge_ByServo
    {
        /// <summary>
        /// Servo gauge position indexes
        /// </summary>
        private enum GaugePos : byte
        {
            UP = 0,
            _1 = 1,
            _2 = 2,
            _5 = 3,
            _10 = 4,
            _15 = 5,
            _25 = 6,
            _30 = 7,
            _40 = 8,
        }
        public Flaps_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector)
            : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.Gauge_Flaps_Indicator_ByServo;

            this.Needles = 1;
        }

        public Flaps_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod)
            : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.Gauge_Flaps_Indicator_ByServo;

            this.Needles = 1;
        }


        public override void AddComps()
        {
        }

        public override void SubscribeXP()
        {
            SubscribeXP(DataRefs.sim_flightmodel2_controls_flap_handle_deploy_ratio, 25);

            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            switch (dataref)
            {
                case DataRefs.sim_flightmodel2_controls_flap_handle_deploy_ratio:
                    double iPos1 = 0;
                    // A ratio of exactly 0 sends UP. Ratios below 0 or above 1 match no branch and
                    // leave iPos1 at 0.
                    if (value == 0) { iPos1 = GaugePosList[(int)GaugePos.UP]; }
                    else
                    {
                        // Each 0.125 step covers one pair of adjacent marks. For example, a ratio
                        // of 0.3 falls in the third branch, 0.4 of the way from _2 to _5. With
                        // positions 60 and 100 it gives 60 + 40 * 0.05 / 0.125 = 76.
                        if (value > 0 && value <= 0.125f) { iPos1 = GaugePosList[(int)GaugePos.UP] + ((GaugePosList[(int)GaugePos._1] - GaugePosList[(int)GaugePos.UP]) * (value / 0.125f)); }
                        else if (value > 0.125f && value <= 0.25f) { iPos1 = GaugePosList[(int)GaugePos._1] + ((GaugePosList[(int)GaugePos._2] - GaugePosList[(int)GaugePos._1]) * (value - 0.125f) / 0.125f); }
                        else if (value > 0.25f && value <= 0.375f) { iPos1 = GaugePosList[(int)GaugePos._2] + ((GaugePosList[(int)GaugePos._5] - GaugePosList[(int)GaugePos._2]) * (value - 0.25f) / 0.125f); }
                        else if (value > 0.375f && value <= 0.5f) { iPos1 = GaugePosList[(int)GaugePos._5] + ((GaugePosList[(int)GaugePos._10] - GaugePosList[(int)GaugePos._5]) * (value - 0.375f) / 0.125f); }
                        else if (value > 0.5f && value <= 0.625f) { iPos1 = GaugePosList[(int)GaugePos._10] + ((GaugePosList[(int)GaugePos._15] - GaugePosList[(int)GaugePos._10]) * (value - 0.5f) / 0.125f); }
                        else if (value > 0.625f && value <= 0.75f) { iPos1 = GaugePosList[(int)GaugePos._15] + ((GaugePosList[(int)GaugePos._25] - GaugePosList[(int)GaugePos._15]) * (value - 0.625f) / 0.125f); }
                        else if (value > 0.75f && value <= 0.875f) { iPos1 = GaugePosList[(int)GaugePos._25] + ((GaugePosList[(int)GaugePos._30] - GaugePosList[(int)GaugePos._25]) * (value - 0.75f) / 0.125f); }
                        else if (value > 0.875f && value <= 1f) { iPos1 = GaugePosList[(int)GaugePos._30] + ((GaugePosList[(int)GaugePos._40] - GaugePosList[(int)GaugePos._30]) * (value - 0.875f) / 0.125f); }
                    }
                    // Convert.ToByte rounds to the nearest whole number and throws
                    // OverflowException above 255.
                    SendServo(Convert.ToByte(Math.Abs(iPos1)));
                    break;
            }

            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // With a delta of 0, any reading that differs from PrevValue at all is processed. Only
            // an exact repeat is skipped.
            double iSimVarDelta = 0;
            double iPrevVal = base.PrevValue;
            // The text is parsed before the field test, so every incoming field is converted, not
            // only the flap field.
            double PosVale = Convert.ToDouble(sVal);
            double ServoMinPos = 0, ServoMaxPos = 0, ValueMinPos = 0, ValueMaxPos = 0, ServoRange = 0, ValuesRange = 0, NeedlePosCalc = 0;

            if (iField == PMDG_NG3_SimVar.CDU_FLAPS_RATIO_INDICATION &&
                (iPrevVal + iSimVarDelta < PosVale ||
                iPrevVal - iSimVarDelta > PosVale))
            {
                // The reading is saved before the servo moves, so the next comparison uses it.
                base.PrevValue = PosVale;

                // This chain picks the detent interval that holds the reading. The range 0 to 1
                // maps UP to _1, and later intervals are half-open, so a reading of exactly 5 uses
                // the _5 to _10 interval. Readings outside 0 to 40 match no interval and leave all
                // bounds at 0.
                if (PosVale >= 0 && PosVale <= 1) { ServoMinPos = GaugePosList[(int)GaugePos.UP]; ServoMaxPos = GaugePosList[(int)GaugePos._1]; ValueMinPos = 0; ValueMaxPos = 1; }
                else if (PosVale > 1 && PosVale < 2) { ServoMinPos = GaugePosList[(int)GaugePos._1]; ServoMaxPos = GaugePosList[(int)GaugePos._2]; ValueMinPos = 1; ValueMaxPos = 2; }
                else if (PosVale >= 2 && PosVale < 5) { ServoMinPos = GaugePosList[(int)GaugePos._2]; ServoMaxPos = GaugePosList[(int)GaugePos._5]; ValueMinPos = 2; ValueMaxPos = 5; }
                else if (PosVale >= 5 && PosVale < 10) { ServoMinPos = GaugePosList[(int)GaugePos._5]; ServoMaxPos = GaugePosList[(int)GaugePos._10]; ValueMinPos = 5; ValueMaxPos = 10; }
                else if (PosVale >= 10 && PosVale < 15) { ServoMinPos = GaugePosList[(int)GaugePos._10]; ServoMaxPos = GaugePosList[(int)GaugePos._15]; ValueMinPos = 10; ValueMaxPos = 15; }
                else if (PosVale >= 15 && PosVale < 25) { ServoMinPos = GaugePosList[(int)GaugePos._15]; ServoMaxPos = GaugePosList[(int)GaugePos._25]; ValueMinPos = 15; ValueMaxPos = 25; }
                else if (PosVale >= 25 && PosVale < 30) { ServoMinPos = GaugePosList[(int)GaugePos._25]; ServoMaxPos = GaugePosList[(int)GaugePos._30]; ValueMinPos = 25; ValueMaxPos = 30; }
                else if (PosVale >= 30 && PosVale <= 40) { ServoMinPos = GaugePosList[(int)GaugePos._30]; ServoMaxPos = GaugePosList[(int)GaugePos._40]; ValueMinPos = 30; ValueMaxPos = 40; }

                ServoRange = ServoMaxPos - ServoMinPos;
                ValuesRange = ValueMaxPos - ValueMinPos;
                // For example, a reading of 7.5 falls in the 5 to 10 interval. With positions 100
                // and 140 this gives (7.5 - 5) * 40 / 5 = 20, so the servo is sent 120.
                NeedlePosCalc = ((PosVale - ValueMinPos) * ServoRange) / ValuesRange;


                // The base handler is called with a null list, and only after the change test
                // passes.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                switch (iField)
                {
                    case PMDG_NG3_SimVar.CDU_FLAPS_RATIO_INDICATION:
                        SendServo(Convert.ToByte(Math.Abs(ServoMinPos + NeedlePosCalc)));
                        // The same byte that went to the servo is written to the console on each
                        // accepted update.
                        Console.WriteLine("TotalPos: " + Convert.ToByte(Math.Abs(ServoMinPos + NeedlePosCalc)));
                        break;
                    case PMDG_NG3_SimVar.CDU_FLAPS_HANDLE_PERCENT_MOVED:
                        break;
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }

            }


        }

        /// <summary>
        /// The pin is passed to the base handler. The event at the end is raised only when iPmdgEvt
        /// is positive.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            PMDGEvents iPmdgEvt = 0;
            uint iPmdgActVal = 0;
            
            base.ManageSimCardDigInputFS2020(oPin);

            int iConnectedCompID = oPin.ConnectedCompID;
            
            if (iPmdgEvt > 0) OnPmdgEvt(this, new Events.PmdgEvtArgs(iPmdgEvt, iPmdgActVal));
        }
    }
}
