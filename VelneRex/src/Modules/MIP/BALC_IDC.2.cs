/*
 * Sets up a module that names itself "BALC" and takes the ST_IDC_MIP_BRAKE_ACC_LIGHT type,
 * overriding no component or input handlers, so its behaviour comes from the base class.
 */
using System;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using VelneRex.Modules;
using System.Timers;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    public class BALC_IDC : SimMod_IDC
    {
        public BALC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "BALC";

            // Type is fixed whatever the configured location, unlike modules that split by side.
            Type = SimDefinitions.SimModType.ST_IDC_MIP_BRAKE_ACC_LIGHT;
        }

        //Instance to send log events
        public static event LogHandler OnLog;

        //Delegate method
        public delegate void LogHandler(String message, bool bCritical);

    }
}
