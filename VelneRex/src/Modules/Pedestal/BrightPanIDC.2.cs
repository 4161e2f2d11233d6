/*
 * Defines the Bright Panel module, which only names and types itself in the constructor and adds
 * no components or simulator handling of its own.
 */
using JoystickConnector;
using PMDGConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.Utils;
using SimCards;
using GartevoComponents;
using GartevoFsUipc;
using VelneRex.Events;
using VelneRex.Utils;
using GartevoTCP;
using System;
using System.Net.Sockets;
using System.IO.Ports;
using System.Management;
using System.Xml.Serialization;


namespace VelneRex.Modules.Pedestal
{
    public class BrightPanIDC : SimMod_IDC
    {
        float miPrevMapPos = 0;
        public BrightPanIDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Bright Panel";
            Type = SimModType.BrightPanIDC;
        }

        public static event LogHandler OnLog;
        /// <summary>
        /// Static log event that carries a message and a critical flag, shared by all instances.
        /// </summary>
        public delegate void LogHandler(string message, bool bCritical);
    }
}
