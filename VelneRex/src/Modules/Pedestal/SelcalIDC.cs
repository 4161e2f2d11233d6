/*
 * Declares the SELCAL pedestal submodule, which only sets its name and type on top of the shared
 * base behaviour. Pedestal.AddIDC_Mod creates it for SELCAL entries.
 */
using System;
using SimDefinitions;
using GartevoTCP;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class SelcalIDC : SimMod_IDC
    {
        private float miPrevMapPos ;

        public delegate void LogHandler(string message, bool bCritical);
        public static event LogHandler OnLog ;

        public SelcalIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
                            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "SELCAL";
            Type = SimModType.SELCAL;
        }
    }
}
