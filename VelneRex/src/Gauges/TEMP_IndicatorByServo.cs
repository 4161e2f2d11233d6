/*
 * Turns temperature readings from iFly snapshots, X-Plane and PMDG into a needle position measured
 * from the lower GaugePosList calibration point. iFly maps -30 to 200 through
 * TryMapLinearGaugeValue. X-Plane scales the reading by a hundredth of the calibration span, and
 * PMDG scales it by a two-hundredth. PMDG readings within 1 of PrevValue are skipped, and
 * PrevValue is updated only when a reading is accepted.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;


namespace VelneRex.Gauges
{
	/// <summary>
	/// Temperature needle between the -30 and 200 calibration points. X-Plane feeds the zone
	/// temperature and PMDG feeds the left temperature indicator field.
	/// </summary>
	public class TEMP_IndicatorByServo : Gauge_ByServo
	{
		public override bool SupportsIFly
		{
			get { return true; }
		}
		public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
		{
			// With no snapshot the needle goes to -30, the lower calibration point, rather than 0.
			double temp = snapshot.HasValue ? snapshot.Value.Air_Temperature_Pointer_Status : -30; // min temp
			byte target;

			if (TryMapLinearGaugeValue(temp, -30, 200, 0, 1, out target))
				SendIFlyServoPosition(target);
		}

		public TEMP_IndicatorByServo( ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iServoID,sAllPos,oFatherEthMod,oXPConnector)
		{
			Type = SimModType.GARTEVO_TEMP_INDICATOR;
			Needles = 1;
		}
		public TEMP_IndicatorByServo( ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod) : base(iServoID,sAllPos,oFatherEthMod)
		{
			Type = SimModType.GARTEVO_TEMP_INDICATOR;
			Needles = 1;
		}
		public override void AddComps()
		{
		}

		public override void SubscribeXP()
		{
			
			// Uses DataRefs rather than ZiboDataRefs for the zone temperature dataref matched
			// below.
			SubscribeXP(DataRefs.B738_zone_temp, 25);
			base.SubscribeXP();
		}
		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
            double val = 0;

			if (dataref == "laminar/B738/zone_temp")
			{
				double cnt = GaugePosList[((int)GaugePos._200)] - GaugePosList[((int)GaugePos._30)];         //角度数
				// Example with calibration points 10 and 210: a reading of 25 gives 25 * 200 / 100
				// + 10 = 60.
				val = (value * cnt / 100) + GaugePosList[((int)GaugePos._30)];
				SendServo(Convert.ToByte(Math.Abs(val)));
			}
			
			base.ReceiveDataFromXplaneServer(dataref,value);
		}

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double MinExe = 1;
            double PregceedingValue = PrevValue;

            // Only this gauge's field is compared with PrevValue, so other fields neither move it nor
            // have to be numbers.
            if (iField == PMDG_NG3_SimVar.LEFT_TEMP_IND && (PregceedingValue + MinExe < Convert.ToDouble(sVal) || PregceedingValue - MinExe > Convert.ToDouble(sVal)))
            {
                PrevValue = Convert.ToDouble(sVal);

                double xmin = GaugePosList[((int)GaugePos._30)];
                double ymin = GaugePosList[((int)GaugePos._200)];
                double cnt = ymin - xmin;
                double xinmin = 0;
                double xinmax = 200;
                // Example with calibration points 10 and 210: a reading of 100 gives 100 * 200 /
                // 200 = 100, sent as 110.
                double val = Convert.ToDouble(sVal) * cnt / (xinmax - xinmin);
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                if (iField == PMDG_NG3_SimVar.LEFT_TEMP_IND)
                {
                    // Math.Abs makes the sum non-negative; Convert.ToByte rounds it and throws
                    // OverflowException above 255.
                    SendServo(Convert.ToByte(Math.Abs(xmin + val)));
                }
                else OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
            }
        }

        /// <summary>
        /// Indices into GaugePosList: _30 for the lower calibration point and _200 for the upper
        /// one.
        /// </summary>
        private enum GaugePos : byte
        {
            _30 = 0,
            _200 = 1
        }
	}
}
