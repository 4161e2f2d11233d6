/*
 * Defines the SELCAL pedestal module. The constructor sets only its display name and module type,
 * and the class adds no components, subscriptions or input handling of its own, so all its
 * behaviour comes from SimMod_IDC.
 */
using System;
using System.Net.Sockets;

using GartevoComponents;
using SimCards;
using GartevoTCP_Sockets;
using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.DataTypes;
using VelneRex.Events;

namespace VelneRex.Modules.Pedestal
{
    public class SelcalIDC : SimMod_IDC
    {
        #region Enumerations - Constants

        #endregion -------------------------------------------------

        #region Delegates

        /// <summary>
        /// Manages the External Log. 
        /// </summary>
        /// <param name="message">The Message written on the Log.</param>
        public delegate void LogHandler(string message, bool bCritical);

        #endregion -------------------------------------------------

        #region Members
              
        private float miPrevMapPos;
        
        #endregion -------------------------------------------------

        #region Properties
        
        #endregion -------------------------------------------------

        #region EventHandlers

        /// <summary>
        /// Because the event is static, a handler attached here is shared by every SelcalIDC
        /// instance and stays attached until it is removed; nothing in this class raises it.
        /// </summary>
        public static event LogHandler OnLog;

        #endregion -------------------------------------------------

        #region Methods

        /// <summary>
        /// Passes every argument to the base constructor, then names the module.
        /// </summary>
        public SelcalIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "SELCAL";
            // Uses the SELCAL module type, so code that switches on Type treats this module as
            // that type.
            this.Type = SimModType.SELCAL;
        }   // SELCALIDC/2

        #endregion -------------------------------------------------
    }
}
