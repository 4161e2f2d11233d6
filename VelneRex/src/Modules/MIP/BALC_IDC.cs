/*
 * Declares the BALC module, whose constructor passes all setup to SimMod_IDC and then sets the
 * display name and module type, adding no further behavior.
 */
using System;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using VelneRex.IFly;
using GartevoComponents;

namespace VelneRex.Modules.MIP
{
    public class BALC_IDC : SimMod_IDC
    {
        #region Events
        /// <summary>
        /// Static log event shared by every BALC_IDC; subscribers get the message and whether it is
        /// critical.
        /// </summary>
        public delegate void LogHandler(string message, bool bCritical);
        public static event LogHandler OnLog;
        #endregion
        #region Structors
        public BALC_IDC(CylaRix oCylaRix, Aircraft iSimMod,
            IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "BALC";
            Type = SimModType.BALC;
        }
        #endregion // Structors
    }
}
