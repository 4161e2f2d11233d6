/*
 * Drives a single-needle flap position gauge servo from either X-Plane or the FS2020 PMDG feed.
 * Both paths interpolate piecewise-linearly between nine calibrated servo positions in
 * GaugePosList, indexed through GaugePos, so the configuration string needs at least nine valid
 * entries in UP to 40 order or the indexing throws. The X-Plane path splits the handle deploy
 * ratio into eight equal 0.125 bands and sends a position on every update. The PMDG path splits
 * the flap angle at detent degrees and acts only when the angle differs from PrevValue. The
 * digital-input override forwards to the base and raises a PMDG event only when iEvt has been set.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
	public class Flaps_IndicatorByServo : Gauge_ByServo
	{
        #region constructors

        public Flaps_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector):
										base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
			Type = SimModType.FLAPS_INDICATOR;
			Needles = 1;
		}

		/// <summary>
		/// Leaves the base connector unset, so the base SubscribeXP(DataRefElement, ...) returns
		/// without subscribing.
		/// </summary>
		public Flaps_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod):
										base(iServoID, sAllPos, oFatherEthMod)
        {
			Type = SimModType.FLAPS_INDICATOR;
			Needles = 1;
		}
#endregion

        /// <summary>
        /// Each member's value is an index into GaugePosList, not degrees: _5 reads entry 3 and _40
        /// reads entry 8.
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

		public override void AddComps()
		{
		}

		//Actions registering for each servo to be sent to xplane
        public override void SubscribeXP()
		{

            //desired flap surface position in handle ratio (0 - 1)
            SubscribeXP(DataRefs.sim_flightmodel2_controls_flap_handle_deploy_ratio, 25);
			base.SubscribeXP();
		}

        //Receiving data from Xplane
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
			// Stays 0 when the ratio falls in no band (below 0 or above 1), so servo position 0 is
			// sent in that case.
			double dTotalPos = 0;
			if (dataref == "sim/flightmodel2/controls/flap_handle_deploy_ratio")
			{
				// Zero is matched on its own because every band below has a strict lower bound, so
				// 0 would otherwise fall through.
				if (value == 0f)
				{
					dTotalPos = GaugePosList[(int)GaugePos.UP];
				}
				else if ((value > 0f) && (value <= 0.125f))
				{
					// Each band spans 0.125 of the ratio and moves linearly between two
					// neighbouring detent positions. Example for a later band: a ratio of 0.3 lies
					// in 0.25..0.375, so with entries 2 and 3 at 40 and 60 the result is 40 + 20 *
					// 0.05 / 0.125 = 48.
					dTotalPos = GaugePosList[(int)GaugePos.UP] + (GaugePosList[(int)GaugePos._1] - GaugePosList[(int)GaugePos.UP]) * value / 0.125f;
				}
				else if ((value > 0.125f) && (value <= 0.25f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._1] + (GaugePosList[(int)GaugePos._2] - GaugePosList[(int)GaugePos._1]) * (value - 0.125f) / 0.125f;
				}
				else if ((value > 0.25f) && (value <= 0.375f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._2] + (GaugePosList[(int)GaugePos._5] - GaugePosList[(int)GaugePos._2]) * (value - 0.25f) / 0.125f;
				}
				else if ((value > 0.375f) && (value <= 0.5f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._5] + (GaugePosList[(int)GaugePos._10] - GaugePosList[(int)GaugePos._5]) * (value - 0.375f) / 0.125f;
				}
				else if ((value > 0.5f) && (value <= 0.625f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._10] + (GaugePosList[(int)GaugePos._15] - GaugePosList[(int)GaugePos._10]) * (value - 0.5f) / 0.125f;
				}
				else if ((value > 0.625f) && (value <= 0.75f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._15] + (GaugePosList[(int)GaugePos._25] - GaugePosList[(int)GaugePos._15]) * (value - 0.625f) / 0.125f;
				}
				else if ((value > 0.75f) && (value <= 0.875f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._25] + (GaugePosList[(int)GaugePos._30] - GaugePosList[(int)GaugePos._25]) * (value - 0.75f) / 0.125f;
				}
				else if ((value > 0.875f) && (value <= 1.0f))
				{
					dTotalPos = GaugePosList[(int)GaugePos._30] + (GaugePosList[(int)GaugePos._40] - GaugePosList[(int)GaugePos._30]) * (value - 0.875f) / 0.125f;
				}

                // Convert.ToByte rounds to the nearest integer with ties to even, and throws
                // OverflowException for results above 255 before SendServo runs.
                SendServo(Convert.ToByte(Math.Abs(dTotalPos)));
            }
            base.ReceiveDataFromXplaneServer(dataref, value);
        }

        //----------------------- FS2020 / PMDG -----------------------

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // These locals describe one band: the servo positions at its two ends and the flap
            // degrees at its two ends.
            double dTotalPos = 0;
            double GaugeSubRange = 0;
            double GaugeRangeExtent = 0;
            double GaugeVarRange = 0;
            double GaugeRangeStart = 0;
            double GaugeRangeEnd = 0;
            double GaugeVarValue = 0;

            //actualize max deviation to consider
            double dError = 0;

            // Only the flap angle may move the change filter; any other variable would reset
            // PrevValue and hide the next flap change of the same value.
            if (iField != PMDG_NG3_SimVar.PMDG_NG3_DATA_PDL_TE_FLAP_ANGLE)
                return;

            if ((PrevValue + dError) < Convert.ToDouble(sVal) || (PrevValue - dError) > Convert.ToDouble(sVal))
            {
                PrevValue = Convert.ToDouble(sVal);

                // The first band includes both 0 and 1, the middle bands exclude their upper
                // degree, and the last band includes 40.
                if ((Convert.ToDouble(sVal) >= 0.0) && (Convert.ToDouble(sVal) <= 1))
                {
                    GaugeRangeStart = GaugePosList[0];
                    GaugeRangeEnd = GaugePosList[1];                //dec value to be converted in IU
                    GaugeVarValue = 0;
                    GaugeVarRange = 1;
                }
                else if ((Convert.ToDouble(sVal) > 1) && (Convert.ToDouble(sVal) < 2))
                {
                    GaugeRangeStart = GaugePosList[1];
                    GaugeRangeEnd = GaugePosList[2];                //dec value to be converted in IU
                    GaugeVarValue = 1;
                    GaugeVarRange = 2;
                }
                else if ((Convert.ToDouble(sVal) >= 2) && (Convert.ToDouble(sVal) < 5))
                {
                    GaugeRangeStart = GaugePosList[2];
                    GaugeRangeEnd = GaugePosList[3];                //dec value to be converted in IU
                    GaugeVarValue = 2;
                    GaugeVarRange = 5;
                }
                else if ((Convert.ToDouble(sVal) >= 5) && (Convert.ToDouble(sVal) < 10))
                {
                    GaugeRangeStart = GaugePosList[3];
                    GaugeRangeEnd = GaugePosList[4];                //dec value to be converted in IU
                    GaugeVarValue = 5;
                    GaugeVarRange = 10;
                }
                else if ((Convert.ToDouble(sVal) >= 10) && (Convert.ToDouble(sVal) < 15))
                {
                    GaugeRangeStart = GaugePosList[4];
                    GaugeRangeEnd = GaugePosList[5];                //dec value to be converted in IU
                    GaugeVarValue = 10;
                    GaugeVarRange = 15;
                }
                else if ((Convert.ToDouble(sVal) >= 15) && (Convert.ToDouble(sVal) < 25))
                {
                    GaugeRangeStart = GaugePosList[5];
                    GaugeRangeEnd = GaugePosList[6];                //dec value to be converted in IU
                    GaugeVarValue = 15;
                    GaugeVarRange = 25;
                }
                else if ((Convert.ToDouble(sVal) >= 25) && (Convert.ToDouble(sVal) < 30))
                {
                    GaugeRangeStart = GaugePosList[6];
                    GaugeRangeEnd = GaugePosList[7];                //dec value to be converted in IU
                    GaugeVarValue = 25;
                    GaugeVarRange = 30;
                }
                else if ((Convert.ToDouble(sVal) >= 30) && (Convert.ToDouble(sVal) <= 40))
                {
                    GaugeRangeStart = GaugePosList[7];
                    GaugeRangeEnd = GaugePosList[8];                //dec value to be converted in IU
                    GaugeVarValue = 30;
                    GaugeVarRange = 40;
                }

                GaugeSubRange = GaugeRangeEnd - GaugeRangeStart;
                GaugeRangeExtent = GaugeVarRange - GaugeVarValue;
                // Offset inside the band, in servo units. Example: 12 degrees falls in 10..15;
                // with entries 4 and 5 at 100 and 130 this gives (12 - 10) * 30 / 5 = 12, so
                // dTotalPos is 112.
                double dVariable = (((Convert.ToDouble(sVal) - GaugeVarValue) * GaugeSubRange) / GaugeRangeExtent);

                dTotalPos = GaugeRangeStart + dVariable;

                //Mandatory for forwarding to other junks
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                // iField can only be the flap angle here, because every other field returned
                // before the change filter.
                switch (iField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_PDL_TE_FLAP_ANGLE:
                        SendServo(Convert.ToByte(Math.Abs(dTotalPos)));
                        // Echoes the byte sent to the console alongside the servo command.
                        Console.WriteLine("TotalPos: " + (Convert.ToByte(Math.Abs(dTotalPos))).ToString());
                        break;
                    case PMDG_NG3_SimVar.PMDG_NG3_DATA_PDL_LE_SLAT_POSITION_L:
                        break;
                    default:
                        OnLogMessage(this, new FsLogEventArgs(string.Format("Received Data in " + Type + " / Variable: " + iField.ToString() + " not managed"), false));
                        break;
                }
            }
        }

        //FS2020 simconnect -any module- card dig input managment for special buttons actions on pressing / turning
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // iEvt stays 0 unless a case in the switch below assigns an event; the switch has no
            // cases, so no PMDG event is raised.
            PMDGEvents iEvt = 0;
            uint value = 0;

            //Mandatory for forwarding to other junks
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
            }

            //sending the Event
            if (iEvt > 0)
            {
                OnPmdgEvt(this, new Events.PmdgEvtArgs(iEvt, value));
            }
        }
    }
}
