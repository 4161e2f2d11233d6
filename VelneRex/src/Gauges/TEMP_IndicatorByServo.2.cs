using System;
using System.Collections.Generic;

using SimDefinitions;
using SimDefinitions.Events;

using VelneRex.Modules;
using XPGartevoConnector;

namespace VelneRex.Gauges
{
    /// <summary>
    /// Defines the temperature gauge
    /// </summary>
    public class TEMP_IndicatorByServo : Gauge_ByServo
    {
        private enum GaugePos : byte
        {
            /// <summary>
            /// Index 0 is the servo position for the 30 mark and index 1 for the 200 mark.
            /// </summary>
            _30 = 0,
            _200 = 1
        }

        #region CONSTRUCTOR
        /// <summary> 
        /// CONSTRUCTOR 
        /// </summary> 
        /// <param name="iServoID"> Type of the device </param>  
        /// <param name="sAllPos"> string containing comma separated values for needles positions  </param>
        /// <param name="oFatherEthMod"> Father Ethernet Module </param>
        /// <param name="oXPConnector">Referance to XPlane Connector object</param>
        /// 
        public TEMP_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector) : base(iServoID, sAllPos, oFatherEthMod, oXPConnector)
        {
            Type = SimModType.SO_TEMP;
            Needles = 1;
        }
        /// <summary>
        /// LEGACY CONSTRUCTOR - DOESN'T ACCEPT REFERENCE TO XPLANE SERVER
        /// </summary>
        /// <param name="iServoID"> Type of the device </param>  
        /// <param name="sAllPos"> string containing comma separated values for needles positions  </param>
        /// <param name="oFatherEthMod"> Father Ethernet Module </param>
        /// 
        public TEMP_IndicatorByServo(ServoNo iServoID, string sAllPos, SimMod_SCEth oFatherEthMod) : base(iServoID, sAllPos, oFatherEthMod)
        {
            Type = SimModType.SO_TEMP;
            Needles = 1;
        }
        #endregion CONSTRUCTOR

        #region METHODS
        #region EVENTS HANDLERS
        #endregion EVENTS HANDLERS
        #region XPSERVER EVENTS 
        #endregion XPSERVER EVENTS 
        #region PUBLIC METHODS
        /// <summary> 
        /// AddComps  
        /// </summary>
        public override void AddComps()
        {
        }
        public override void SubscribeXP()
        {
            // Requests the zone temperature dataref at a rate of 25.
            SubscribeXP(DataRefs.B738_zone_temp, 25);
            base.SubscribeXP();
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            double dSum = 0;
            if (dataref == "laminar/B738/zone_temp")
            {
                double dPosRange = GaugePosList[(int)GaugePos._200] - GaugePosList[(int)GaugePos._30];

                // Example: positions 40 and 200 with value 50 give 50 * 160 / 100 + 40 = 120.
                dSum = (value * dPosRange / 100) + GaugePosList[(int)GaugePos._30];
                // Convert.ToByte throws above 255; SendServo is not reached and the exception goes
                // back to the XPlane callback.
                SendServo(Convert.ToByte(Math.Abs(dSum)));
            }
            base.ReceiveDataFromXplaneServer(dataref, value);
        }
        /// <summary> 
        /// ReceiveDataFromFS2020Server  
        /// </summary>
        /// <param name="iField"> Variable  </param>
        /// <param name="sVal"> Value  </param>
        /// <param name="AllPmdgData"> All PMDG data </param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            double dDelta = 1;
            double dPrev = PrevValue;
            if (iField == PMDG_NG3_SimVar.LEFT_TEMP_IND && (dPrev + dDelta < Convert.ToDouble(sVal) || dPrev - dDelta > Convert.ToDouble(sVal)))
                {
                    PrevValue = Convert.ToDouble(sVal);
                    double dMinPos = GaugePosList[(int)GaugePos._30];
                    double dPosRange = GaugePosList[(int)GaugePos._200] - GaugePosList[(int)GaugePos._30];
                    double dMinLabel = 0;
                    double dMaxLabel = 200 - dMinLabel;
                    // Full scale is 200 from a minimum label of 0; example: positions 40 and 200
                    // with 100 give 80, sent as 120.
                    double dPrcPos = (Convert.ToDouble(sVal) * dPosRange) / dMaxLabel;
                    base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                    if (iField == PMDG_NG3_SimVar.LEFT_TEMP_IND)
                    {
                        SendServo(Convert.ToByte(Math.Abs(dMinPos + dPrcPos)));
                    }
                    else
                    {
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    }
                }
        }
        #endregion PUBLIC METHODS
        #endregion METHODS
    }
}
