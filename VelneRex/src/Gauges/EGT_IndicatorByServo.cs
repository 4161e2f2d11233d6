/*
 * Drives an exhaust gas temperature needle from an X-Plane dataref and a PMDG field. The X-Plane
 * path scales the reading by a fixed factor above the GaugePos._0 calibration point. The PMDG path
 * spreads 0 to 1100 across the span between the two calibration points and acts only on moves of
 * more than 1 from PrevValue, updating it when it does.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;


namespace VelneRex.Gauges
{
	public class EGT_IndicatorByServo : Gauge_ByServo
	{
		public EGT_IndicatorByServo( ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iServoID,sAllPos,oFatherEthMod,oXPConnector)
		{
			Type = SimModType.GARTEVO_EGT_INDICATOR;
			Needles = 1;
		}
		public EGT_IndicatorByServo( ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod) : base(iServoID,sAllPos,oFatherEthMod)
		{
			Type = SimModType.GARTEVO_EGT_INDICATOR;
			Needles = 1;
		}
		public override void AddComps()
		{
		}

		public override void SubscribeXP()
		{
            // Subscribes to the APU temperature dataref, the name ReceiveDataFromXplaneServer
            // matches below.
            SubscribeXP(ZiboDataRefs.B738_electrical_apu_temp, 25);

			base.SubscribeXP();
		}

		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			double val = 0;

            if (dataref == "laminar/B738/electrical/apu_temp")
			{
				// Fixed scaling that ignores the second calibration point: a reading of 100 lands
				// 100 / 100 * 180 * 254 / 360 = 127 above the zero point, and 50 lands 63.5 above
				// it before Convert.ToByte rounds the sum.
				val = GaugePosList[((int)GaugePos._0)] + (value / 100) * 180 * 254 / 360;   //试转情况下是254/360  径向
				SendServo(Convert.ToByte(Math.Abs(val)));
			}
			
			base.ReceiveDataFromXplaneServer(dataref, value);
		}

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double MinExe = 1;

            double PregceedingValue = this.PrevValue;

            // This acts only on a move of more than 1 from PrevValue.
            // Only this gauge's field is compared with PrevValue, so other fields neither move it nor
            // have to be numbers.
            if (iField == PMDG_NG3_SimVar.PMDG_NG3_DATA_ENGINE_EXHAUST_GAS_TEMPERATURE1 && ((PregceedingValue + MinExe < Convert.ToDouble(sVal)) || ((PregceedingValue - MinExe) > Convert.ToDouble(sVal))))
            {
                PrevValue = Convert.ToDouble(sVal);

                double xmin = GaugePosList[((int)GaugePos._0)];
                double ymin = GaugePosList[((int)GaugePos._11)];

                double cnt = ymin - xmin;
                double xinmin = 0;
                double xinmax = 1100;

                // Example with calibration points 20 and 240: a reading of 550 gives 550 * 220 /
                // 1100 = 110, sent as 130.
                double val = (Convert.ToDouble(sVal) * cnt) / (xinmax - xinmin);

				// Called before the servo moves, with a null data list, and only for readings that
				// passed the change check.
				base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                if (iField == PMDG_NG3_SimVar.PMDG_NG3_DATA_ENGINE_EXHAUST_GAS_TEMPERATURE1)
                {
                    SendServo(Convert.ToByte(Math.Abs(xmin + val)));
                }
                else OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
            }                
        }

        /// <summary>
        /// Indices into GaugePosList: _0 for the zero point and _11 for the point reached at 1100.
        /// </summary>
        private enum GaugePos : byte
        {
            _0 = 0,
            _11 = 1
        }
	}
}
