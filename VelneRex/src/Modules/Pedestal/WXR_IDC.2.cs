/*
 * Weather radar pedestal module that registers one digital rotary selector and otherwise relies on
 * its base module. Simulator variable updates go to the base handler first, then get logged as
 * unmanaged in this module. Digital board input likewise runs the base rule first, after which a
 * PMDG event is raised only if a non-zero event has been chosen.
 */
using SimCards;
using GartevoComponents.Components;
using GartevoComponents.Components.Board;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using XPGartevoConnector;
using System;
using System.Collections.Generic;

namespace VelneRex.Modules.Pedestal
{
	public class WXR_IDC : SimMod_IDC
	{
		//To log events
		public delegate void LogHandler(string message, bool bCritical);
		public static event LogHandler OnLog;

		/// <summary>
		/// All arguments go unchanged to the base module, and the XPlane connector may be omitted.
		/// </summary>
		public WXR_IDC(
			CylaRix oCylaRix,
			Aircraft iSimMod,
			IdcModCfg oIdcMod,
			string sRef,
			SimMod_SCEth oFatherEthMod,
			XPlaneConnector oXPConnector = null)
			: base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
		{
			// Identifying the Process
			Denomination = "WXR";
			// Type also appears in the unmanaged-variable log text.
			Type = SimModType.WXR;

			//Adding Components
			AddComp(CompDen.WeatherRadarSel,
					CompType.Rotary,
					RotaryType.Dig);
		}

		// ========================================================

		// ReceivePmdgDataFromFS2020Server
		// Manages simulator variable changes
		// Inputs: Variable, value
		// ---------------------------------------------------------
		public override void ReceivePmdgDataFromFS2020Server(
			PMDG_NG3_SimVar iField,
			string sVal,
			List<PmdgData> AllPmdgData = null)
		{
			// Forward to base module
			base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

			// Log unmanaged variable
			OnLogMessage(this,
						 new FsLogEventArgs($"Received Data in {Type.ToString()} / Variable: {iField.ToString()} not managed", false));
		}
		// ManageSimCardDigInputFS2020:
		// ---------------------------------------------------------
		public override void ManageSimCardDigInputFS2020(BoardPin oPin)
		{
			// Event to send
			PMDGEvents iEvent = PMDGEvents.EVT_NONE;
			// Value sent with the event; it stays zero unless assigned.
			uint uiSendValue = 0;

			// Manage base rule
			base.ManageSimCardDigInputFS2020(oPin);

			// Casting the enum to uint treats zero as "no event", so nothing is sent in that case.
			if ((uint)iEvent > 0)
			{
				// Passes this module as the sender.
				OnPmdgEvt(
						  this,
						  new PmdgEvtArgs(iEvent, uiSendValue));
			}
		}
	}
}
