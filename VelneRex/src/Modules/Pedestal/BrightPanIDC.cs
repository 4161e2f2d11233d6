/*
 * Defines a module that passes all its construction to the SimMod_IDC base and then sets its own
 * display name and SimModType to mark it as the bright panel.
 */
using System;
using System.Net.Sockets;
using SimDefinitions;
using GartevoComponents;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class BrightPanIDC : SimMod_IDC
    {
		public delegate void LogHandler(string message, bool bCritical);
		/// <summary>
		/// Static, so one subscriber list is shared by every instance of this class.
		/// </summary>
		public static event LogHandler OnLog;
		private float miPrevMapPos;

		/// <summary>
		/// All arguments go to the base constructor first, so the two assignments below run after
		/// base setup.
		/// </summary>
		public BrightPanIDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
			: base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
		{
			Denomination = "Bright Panel";
			Type = SimModType.BRIGHTPAN;
        }
	}
}
