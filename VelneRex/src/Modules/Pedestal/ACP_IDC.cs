/*
 * Drives one audio control panel module for either the left or the right seat, with Location
 * choosing the branch in every handler. AddComps declares the buttons, switches, selector and
 * lamps, where each lamp shares its button's CompDen. On the XP path, subscribed datarefs are
 * mirrored onto lamps and button pin changes become commands. On the FS2020 path, pin changes
 * become PMDGEvents, and the selected-mic and receiver fields relight the lamps and refill the two
 * state lists. The IFly members pass input and output to IFlyRadioMapping with a seat index, and
 * avionics power at zero darkens every indicator lamp.
 */
using System;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using SimCards;
using XPGartevoConnector;
using GartevoComponents;
using VelneRex.Events;
using System.Collections.Generic;

namespace VelneRex.Modules.Pedestal
{
	/// <summary>
	/// One instance serves one seat. Nothing in this class sets Location; the constructor only
	/// reads oIdcMod.Location to choose Type.
	/// </summary>
	public class ACP_IDC : SimMod_IDC
	{
		/// <summary>
		/// Positions of the selected-microphone buttons in MicButtonsStateList. The order matches
		/// the 0 to 7 values decoded in SyncSelectedMicFromPmdg, so pos 5 is MIC_FLT.
		/// </summary>
		private enum MicButtons : byte
		{
			MIC_VHF1 = 0,
			MIC_VHF2 = 1,
			MIC_VHF3 = 2,
			MIC_HF1 = 3,
			MIC_HF2 = 4,
			MIC_FLT = 5,
			MIC_SVC = 6,
			MIC_PA = 7
		}

		/// <summary>
		/// Indices into VolButtonsStateList, written by SetReceiverState. There are fourteen
		/// entries, so the list must hold at least fourteen items, which EnsureButtonStateLists
		/// guarantees before any write.
		/// </summary>
		private enum VolButtons : byte
		{
			VOL_VHF1 = 0,
			VOL_VHF2 = 1,
			VOL_VHF3 = 2,
			VOL_HF1 = 3,
			VOL_HF2 = 4,
			VOL_FLT = 5,
			VOL_SVC = 6,
			VOL_PA = 7,
			VOL_NAV1 = 8,
			VOL_NAV2 = 9,
			VOL_ADF1 = 10,
			VOL_ADF2 = 11,
			VOL_MKR = 12,
			VOL_SPKR = 13
		}

		/// <summary>
		/// Value attached to every push-button event raised on the FS2020 path. The two-position
		/// switches send 1 or 0 instead, and the selector sends 0, 1 or 2.
		/// </summary>
		private const uint MOUSE_FLAG_LEFTSINGLE = 536870912u;

		/// <summary>
		/// Set once, by IsModuleAlpha, when the first gated dataref telegram arrives. While false,
		/// each gated dataref is unsubscribed when it arrives, instead of driving its lamp.
		/// </summary>
		private bool mbAlpha;

		/// <summary>
		/// True until the first gated telegram arrives. All gated datarefs share it, so whichever
		/// arrives first settles mbAlpha for all of them.
		/// </summary>
		private bool mbFirstTelegram;

		/// <summary>
		/// Mic lamp currently lit from the selected-microphone field. 0 means none has been lit
		/// yet, so SyncSelectedMicFromPmdg has no previous lamp to switch off.
		/// </summary>
		private CompDen miSelectedMic;

		/// <summary>
		/// One flag per MicButtons entry. After SyncSelectedMicFromPmdg, only the selected position
		/// holds true.
		/// </summary>
		private List<bool> MicButtonsStateList;

		/// <summary>
		/// One flag per VolButtons entry, mirroring the last receiver mask. The constructor builds
		/// it only when there is no XP connector; otherwise EnsureButtonStateLists creates it on
		/// first use.
		/// </summary>
		private List<bool> VolButtonsStateList;

		/// <summary>
		/// Maps the seat to the index the IFly helpers take: Left gives 0, Right gives 1, and any
		/// other location gives -1. A result of -1 also makes SupportsIFly false.
		/// </summary>
		private static int IFlyIndex(ModLoc location)
		{
			return location switch
			{
				ModLoc.Left => 0,
				ModLoc.Right => 1,
				_ => -1,
			};
		}

		public override bool SupportsIFly => IFlyIndex(Location) >= 0;

		/// <summary>
		/// Returns true only for a switch-zone pin on POS_1 or POS_2 with a negative position.
		/// Those same pins with position 0 or above return false, as does every other pin.
		/// </summary>
		public override bool ForgetIFlySelector(BoardPin pin, int position)
		{
			if (pin.ConnectedCompType == CompType.SWITCHZONE
				&& (pin.ConnectedPinDen == CompPinDen.POS_1 || pin.ConnectedPinDen == CompPinDen.POS_2))
			{
				return position < 0;
			}
			return false;
		}

		/// <summary>
		/// Unpacks the pin's fields and passes them, with this module's Location, to the static
		/// mapper, so live input and external callers share one mapping.
		/// </summary>
		protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
		{
			return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
		}

		/// <summary>
		/// Static, so input can be mapped without an instance. The location becomes 0, 1 or -1
		/// through IFlyIndex before IFlyRadioMapping.AudioInput sees it.
		/// </summary>
		public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
		{
			return VelneRex.IFly.IFlyRadioMapping.AudioInput(IFlyIndex(location), id, type, pin, state, tag, position);
		}

		/// <summary>
		/// SetExternalLight is the callback through which AudioOutputs sets lamps for this seat's
		/// index.
		/// </summary>
		public override void ReceiveIFlyData(IFlyData? data)
		{
			VelneRex.IFly.IFlyRadioMapping.AudioOutputs(IFlyIndex(Location), data, SetExternalLight);
		}

		/// <summary>
		/// Sets the fixed denomination and the seat's Type, then resets the XP gating flags and the
		/// selected mic.
		/// </summary>
		public ACP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
			: base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
		{
			Denomination = "ACP";
			// For any location other than Left or Right, Type is not assigned here.
			if (oIdcMod.Location == ModLoc.Left)
			{
				Type = SimModType.SC_ACP_CAP;
			}
			else if (oIdcMod.Location == ModLoc.Right)
			{
				Type = SimModType.SC_ACP_FO;
			}
			mbAlpha = false;
			mbFirstTelegram = true;
			// 0 marks that no mic lamp is lit, which SyncSelectedMicFromPmdg checks before
			// switching a previous lamp off.
			miSelectedMic = 0;
			// With an XP connector, both lists stay null here. The FS2020 handlers call
			// EnsureButtonStateLists before touching them.
			if (oXPConnector == null)
			{
				MicButtonsStateList = new List<bool>
				{
					false, false, false, false, false, false, false, false
				};
				VolButtonsStateList = new List<bool>
				{
					false, false, false, false, false, false, false, false, false, false,
					false, false, false, false
				};
			}
		}

		/// <summary>
		/// Registers 22 push buttons (8 MIC and 14 VOL), three switches, one five-position rotary
		/// selector and 22 lamps. Each lamp reuses its button's CompDen and differs only by
		/// CompType, so SendDigOut calls name LIGHTZONE to reach the lamp rather than the button.
		/// </summary>
		public override void AddComps()
		{
			AddComp(CompDen.ACP_MIC_VHF1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_VHF2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_VHF3, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_HF1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_HF2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_FLT, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_SVC, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_MIC_PA, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_VHF1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_VHF2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_VHF3, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_HF1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_HF2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_FLT, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_SVC, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_PA, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_NAV1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_NAV2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_ADF1, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_ADF2, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_MKR, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			AddComp(CompDen.ACP_VOL_SPKR, CompType.PUSHBUTTONZONE, PushbuttonType.Pos);
			// TEST and SEL_H are two-position switches and send 1 or 0 on the FS2020 path. STBY
			// has three positions, so its value goes through SetValSC_ToggleSW_3P there.
			AddComp(CompDen.ACP_TEST, CompType.SWITCHZONE, SwitchType.T_RGULAR);
			AddComp(CompDen.ACP_SEL_H, CompType.SWITCHZONE, SwitchType.T_RGULAR);
			AddComp(CompDen.ACP_STBY, CompType.SWITCHZONE, SwitchType.THREEPOSITIONTS);
			// Only pins POS_1 and POS_3 of this selector are decoded in the FS2020 handlers. A
			// true state on any of its pins sends 1.
			AddComp(CompDen.ACP_FREQ_SEL, CompType.ROTARYENCODER, RotaryType.SWITCH_5POS);
			// Lamps follow, one per push button, under the same CompDen values as the buttons
			// registered above.
			AddComp(CompDen.ACP_MIC_VHF1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_VHF2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_VHF3, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_HF1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_HF2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_FLT, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_SVC, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_MIC_PA, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_VHF1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_VHF2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_VHF3, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_HF1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_HF2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_FLT, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_SVC, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_PA, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_NAV1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_NAV2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_ADF1, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_ADF2, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_MKR, CompType.LIGHTZONE, LedType.OFFON);
			AddComp(CompDen.ACP_VOL_SPKR, CompType.LIGHTZONE, LedType.OFFON);
		}

		/// <summary>
		/// Subscribes the base datarefs first, then the seat's own. Locations other than Left and
		/// Right add nothing.
		/// </summary>
		public override void SubscribeXP()
		{
			base.SubscribeXP();
			switch (Location)
			{
			case ModLoc.Left:
			{
				// ReceiveDataFromXplaneServer has no case for this dataref, so its values reach
				// only the base handler.
				SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAudioComSelection, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_com1, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_com2, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_nav1, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_nav2, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_marker, 25);
				// Captain mic indicators 1 to 6 feed MIC lamps. Indicator 3 is the only captain
				// dataref gated by mbAlpha.
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator1, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator2, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator3, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator4, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator5, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator6, 25);
				break;
			}
			case ModLoc.Right:
				// The right seat has no counterpart to the Cockpit2 selection dataref. Every one
				// of its eleven datarefs is clamped and gated in the receive handler.
				SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_com1, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_com2, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_nav1, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_nav2, 25);
				SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_marker, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator1, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator2, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator3, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator4, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator5, 25);
				SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator6, 25);
				break;
			}
		}

		/// <summary>
		/// Maps each subscribed dataref to one lamp. While the module is disabled, nothing runs,
		/// including the base handler. Exceptions are logged with their target site and are not
		/// rethrown.
		/// </summary>
		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			try
			{
				if (!Enabled)
				{
					return;
				}
				switch (Location)
				{
				case ModLoc.Left:
					switch (dataref)
					{
					// Any positive value becomes 1, so an indicator value of 2 lights the lamp
					// exactly like 1. Zero and negative values pass unchanged.
					case "laminar/B738/audio/capt/mic_indicator1":
						if (value > 0f)
						{
							value = 1f;
						}
						SendDigOut(CompDen.ACP_MIC_VHF1, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/audio/capt/mic_indicator2":
						if (value > 0f)
						{
							value = 1f;
						}
						SendDigOut(CompDen.ACP_MIC_VHF2, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/audio/capt/mic_indicator4":
						if (value > 0f)
						{
							value = 1f;
						}
						SendDigOut(CompDen.ACP_MIC_FLT, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/audio/capt/mic_indicator5":
						if (value > 0f)
						{
							value = 1f;
						}
						SendDigOut(CompDen.ACP_MIC_SVC, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/audio/capt/mic_indicator6":
						if (value > 0f)
						{
							value = 1f;
						}
						SendDigOut(CompDen.ACP_MIC_PA, CompType.LIGHTZONE, value);
						break;
					// The captain's receiver selections are sent as received, with no clamping and
					// no mbAlpha gating.
					case "laminar/B738/comm/audio_sel_com1":
						SendDigOut(CompDen.ACP_VOL_VHF1, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/comm/audio_sel_com2":
						SendDigOut(CompDen.ACP_VOL_VHF2, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/comm/audio_sel_nav1":
						SendDigOut(CompDen.ACP_VOL_NAV1, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/comm/audio_sel_nav2":
						SendDigOut(CompDen.ACP_VOL_NAV2, CompType.LIGHTZONE, value);
						break;
					case "laminar/B738/comm/audio_sel_marker":
						SendDigOut(CompDen.ACP_VOL_MKR, CompType.LIGHTZONE, value);
						break;
					// The only gated captain dataref. The first gated telegram asks IsModuleAlpha
					// once for this lamp. If the answer is false, this dataref is unsubscribed on
					// arrival and its lamp is never driven.
					case "laminar/B738/audio/capt/mic_indicator3":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_VHF3, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_VHF3, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					}
					break;
				// Each first-officer case clamps and gates the same way. Because mbFirstTelegram
				// is shared, the dataref that arrives first decides for all of them. For example,
				// if fo_audio_sel_com1 comes first, the answer IsModuleAlpha gives for the VHF1
				// VOL lamp also governs the mic indicators.
				case ModLoc.Right:
					switch (dataref)
					{
					case "laminar/B738/audio/fo/mic_indicator1":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_VHF1, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_VHF1, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/audio/fo/mic_indicator2":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_VHF2, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_VHF2, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/audio/fo/mic_indicator3":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_VHF3, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_VHF3, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/audio/fo/mic_indicator4":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_FLT, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_FLT, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/audio/fo/mic_indicator5":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_SVC, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_SVC, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/audio/fo/mic_indicator6":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_MIC_PA, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_MIC_PA, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/comm/fo_audio_sel_com1":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_VHF1, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_VOL_VHF1, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/comm/fo_audio_sel_com2":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_VHF2, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_VOL_VHF2, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/comm/fo_audio_sel_nav1":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_NAV1, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_VOL_NAV1, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/comm/fo_audio_sel_nav2":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_NAV2, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_VOL_NAV2, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					case "laminar/B738/comm/fo_audio_sel_marker":
						if (value > 0f)
						{
							value = 1f;
						}
						if (mbFirstTelegram)
						{
							mbFirstTelegram = false;
							mbAlpha = IsModuleAlpha(CompDen.ACP_VOL_MKR, CompType.LIGHTZONE);
						}
						if (mbAlpha)
						{
							SendDigOut(CompDen.ACP_VOL_MKR, CompType.LIGHTZONE, value);
						}
						else
						{
							UnSubscribeXP(dataref);
						}
						break;
					}
					break;
				}
				// Runs after the switch, so the base sees the clamped value. Datarefs that match
				// no case reach only this call.
				base.ReceiveDataFromXplaneServer(dataref, value);
			}
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		/// <summary>
		/// Turns button pin changes into seat-specific commands. It returns with no effect when the
		/// connector is missing, the module is disabled or LocalEP() is null. Errors are logged
		/// rather than rethrown.
		/// </summary>
		public override void ManageSimCardDigInputXP(BoardPin oPin)
		{
			try
			{
				if (moXPConnector == null || !Enabled || moXPConnector?.LocalEP() == null)
				{
					return;
				}
				switch (Location)
				{
				case ModLoc.Left:
					switch (oPin.ConnectedCompID)
					{
					case CompDen.ACP_MIC_VHF1:
						// A command is sent only when the pin state is false; true states are
						// ignored. The same rule holds for every button handled in both seat
						// branches.
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push1);
						}
						break;
					case CompDen.ACP_MIC_VHF2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push2);
						}
						break;
					case CompDen.ACP_MIC_VHF3:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push3);
						}
						break;
					case CompDen.ACP_MIC_FLT:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push4);
						}
						break;
					case CompDen.ACP_MIC_SVC:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push5);
						}
						break;
					case CompDen.ACP_MIC_PA:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push6);
						}
						break;
					case CompDen.ACP_VOL_VHF1:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_com1_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_VHF2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_com2_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_NAV1:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_nav1_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_NAV2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_nav2_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_MKR:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_mark_audio_sel);
						}
						break;
					// These controls have no command on this path, so they are listed to end
					// quietly. The frequency selector has no case at all and is also ignored.
					case CompDen.ACP_MIC_HF1:
					case CompDen.ACP_MIC_HF2:
					case CompDen.ACP_VOL_VHF3:
					case CompDen.ACP_VOL_HF1:
					case CompDen.ACP_VOL_HF2:
					case CompDen.ACP_VOL_FLT:
					case CompDen.ACP_VOL_SVC:
					case CompDen.ACP_VOL_PA:
					case CompDen.ACP_VOL_ADF1:
					case CompDen.ACP_VOL_ADF2:
					case CompDen.ACP_VOL_SPKR:
					case CompDen.ACP_TEST:
					case CompDen.ACP_SEL_H:
					case CompDen.ACP_STBY:
						break;
					}
					break;
				// Mirrors the Left branch with the first-officer commands. Both branches must
				// change together when a button mapping changes.
				case ModLoc.Right:
					switch (oPin.ConnectedCompID)
					{
					case CompDen.ACP_MIC_VHF1:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push1);
						}
						break;
					case CompDen.ACP_MIC_VHF2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push2);
						}
						break;
					case CompDen.ACP_MIC_VHF3:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push3);
						}
						break;
					case CompDen.ACP_MIC_FLT:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push4);
						}
						break;
					case CompDen.ACP_MIC_SVC:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push5);
						}
						break;
					case CompDen.ACP_MIC_PA:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push6);
						}
						break;
					case CompDen.ACP_VOL_VHF1:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_com1_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_VHF2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_com2_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_NAV1:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_nav1_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_NAV2:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_nav2_audio_sel);
						}
						break;
					case CompDen.ACP_VOL_MKR:
						if (!oPin.State)
						{
							moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_mark_audio_sel);
						}
						break;
					case CompDen.ACP_MIC_HF1:
					case CompDen.ACP_MIC_HF2:
					case CompDen.ACP_VOL_VHF3:
					case CompDen.ACP_VOL_HF1:
					case CompDen.ACP_VOL_HF2:
					case CompDen.ACP_VOL_FLT:
					case CompDen.ACP_VOL_SVC:
					case CompDen.ACP_VOL_PA:
					case CompDen.ACP_VOL_ADF1:
					case CompDen.ACP_VOL_ADF2:
					case CompDen.ACP_VOL_SPKR:
					case CompDen.ACP_TEST:
					case CompDen.ACP_SEL_H:
					case CompDen.ACP_STBY:
						break;
					}
					break;
				}
			}
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		/// <summary>
		/// Adds nothing to the base power handling.
		/// </summary>
		public override void SetModPowerXP(float value)
		{
			base.SetModPowerXP(value);
		}

		/// <summary>
		/// Adds nothing to the base unsubscription, so the datarefs added in SubscribeXP are
		/// handled there too.
		/// </summary>
		public override void UnSubscribeXP()
		{
			base.UnSubscribeXP();
		}

		/// <summary>
		/// The base handler runs first and is passed null in place of AllPmdgData. Each of the four
		/// audio fields is acted on only by its own seat. The other seat's field ends quietly,
		/// while any other field is logged as not managed.
		/// </summary>
		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
		{
			try
			{
				base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
				switch (iField)
				{
					case PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_CAPT_MIC:
						if (Location == ModLoc.Left)
							SyncSelectedMicFromPmdg(sVal);
						break;
					case PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_FO_MIC:
						if (Location == ModLoc.Right)
							SyncSelectedMicFromPmdg(sVal);
						break;
					case PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_CAPT_RECV:
						if (Location == ModLoc.Left)
							SyncReceiverSwitchesFromPmdg(sVal);
						break;
					case PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_FO_RECV:
						if (Location == ModLoc.Right)
							SyncReceiverSwitchesFromPmdg(sVal);
						break;
					default:
						OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
						break;
				}
			}
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		/// <summary>
		/// A null pin is logged and dropped before the base sees it. The state lists are ensured
		/// before dispatch, because the constructor may have left them null. The base handler runs
		/// before the seat translation, and a zero event code means nothing is raised.
		/// </summary>
		public override void ManageSimCardDigInputFS2020(BoardPin oPin)
		{
			try
			{
				if (oPin == null)
				{
					OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type), false));
					return;
				}
				PMDGEvents iOpCode = PMDGEvents.NONE;
				uint iVal = 0u;
				base.ManageSimCardDigInputFS2020(oPin);
				EnsureButtonStateLists();
				switch (Location)
				{
					case ModLoc.Left:
						iOpCode = ManageSimCardDigInputFS2020_CAP(oPin, out iVal);
						break;
					case ModLoc.Right:
						iOpCode = ManageSimCardDigInputFS2020_FO(oPin, out iVal);
						break;
				}
				if (iOpCode != 0)
				{
					OnPmdgEvt(this, new PmdgEvtArgs(iOpCode, iVal));
				}
			}
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		/// <summary>
		/// Translates one captain pin change into an event and its value. The result starts as NONE
		/// and the value as 0, and NONE comes back for any CompDen not listed.
		/// </summary>
		private PMDGEvents ManageSimCardDigInputFS2020_CAP(BoardPin oPin, out uint iVal)
		{
			PMDGEvents result = PMDGEvents.NONE;
			iVal = 0u;
			switch (oPin.ConnectedCompID)
			{
				case CompDen.ACP_MIC_VHF1:
					// Push buttons raise their event only on a false state. A true state leaves
					// NONE, so ManageSimCardDigInputFS2020 raises nothing.
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_VHF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_VHF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_VHF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_VHF3:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_VHF3;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_HF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_HF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_HF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_HF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_FLT:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_FLT;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_SVC:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_SVC;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_PA:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_MIC_PA;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				// The VOL buttons raise the REC events, one per receiver, using the same
				// false-state rule and event value as the MIC buttons.
				case CompDen.ACP_VOL_VHF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_VHF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_VHF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_VHF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_VHF3:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_VHF3;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_HF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_HF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_HF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_HF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_FLT:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_FLT;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_SVC:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_SVC;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_PA:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_PA;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_NAV1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_NAV1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_NAV2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_NAV2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_ADF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_ADF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_ADF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_ADF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_MKR:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_MKR;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_SPKR:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_CAPT_REC_SPKR;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				// Two-position switches raise their event on both states: 1 for true and 0 for
				// false.
				case CompDen.ACP_TEST:
					result = PMDGEvents.EVT_ACP_CAPT_RT_IC_SWITCH;
					iVal = (oPin.State ? 1u : 0u);
					break;
				case CompDen.ACP_SEL_H:
					result = PMDGEvents.EVT_ACP_CAPT_ALT_NORM_SWITCH;
					iVal = (oPin.State ? 1u : 0u);
					break;
				// The three-position value comes from SetValSC_ToggleSW_3P, called with 2 as its
				// second argument.
				case CompDen.ACP_STBY:
					result = PMDGEvents.EVT_ACP_CAPT_MASK_BOOM_SWITCH;
					iVal = SetValSC_ToggleSW_3P(oPin, 2);
					break;
				// The selector always raises its event. A true pin gives 1, a false POS_1 gives 0
				// and a false POS_3 gives 2. A false state on any other pin keeps the default 0,
				// so POS_3 going false sends 2 and POS_2 going false sends 0.
				case CompDen.ACP_FREQ_SEL:
					result = PMDGEvents.EVT_ACP_CAPT_FILTER_SELECTOR;
					if (!oPin.State)
					{
						switch (oPin.ConnectedPinDen)
						{
							case CompPinDen.POS_1:
								iVal = 0u;
								break;
							case CompPinDen.POS_3:
								iVal = 2u;
								break;
						}
					}
					else
					{
						iVal = 1u;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Performs the same translation as the captain method, using the first-officer events. The
		/// two switches must change together when a mapping changes.
		/// </summary>
		private PMDGEvents ManageSimCardDigInputFS2020_FO(BoardPin oPin, out uint iVal)
		{
			PMDGEvents result = PMDGEvents.NONE;
			iVal = 0u;
			switch (oPin.ConnectedCompID)
			{
				case CompDen.ACP_MIC_VHF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_VHF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_VHF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_VHF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_VHF3:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_VHF3;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_HF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_HF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_HF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_HF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_FLT:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_FLT;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_SVC:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_SVC;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_MIC_PA:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_MIC_PA;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_VHF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_VHF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_VHF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_VHF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_VHF3:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_VHF3;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_HF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_HF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_HF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_HF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_FLT:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_FLT;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_SVC:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_SVC;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_PA:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_PA;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_NAV1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_NAV1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_NAV2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_NAV2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_ADF1:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_ADF1;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_ADF2:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_ADF2;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_MKR:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_MKR;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_VOL_SPKR:
					if (!oPin.State)
					{
						result = PMDGEvents.EVT_ACP_FO_REC_SPKR;
						iVal = MOUSE_FLAG_LEFTSINGLE;
					}
					break;
				case CompDen.ACP_TEST:
					result = PMDGEvents.EVT_ACP_FO_RT_IC_SWITCH;
					iVal = (oPin.State ? 1u : 0u);
					break;
				case CompDen.ACP_SEL_H:
					result = PMDGEvents.EVT_ACP_FO_ALT_NORM_SWITCH;
					iVal = (oPin.State ? 1u : 0u);
					break;
				// Same three-position conversion as the captain's STBY switch.
				case CompDen.ACP_STBY:
					result = PMDGEvents.EVT_ACP_FO_MASK_BOOM_SWITCH;
					iVal = SetValSC_ToggleSW_3P(oPin, 2);
					break;
				// Same decoding as the captain selector: true gives 1, a false POS_1 gives 0 and a
				// false POS_3 gives 2.
				case CompDen.ACP_FREQ_SEL:
					result = PMDGEvents.EVT_ACP_FO_FILTER_SELECTOR;
					if (!oPin.State)
					{
						switch (oPin.ConnectedPinDen)
						{
							case CompPinDen.POS_1:
								iVal = 0u;
								break;
							case CompPinDen.POS_3:
								iVal = 2u;
								break;
						}
					}
					else
					{
						iVal = 1u;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Replaces a list that is null, or shorter than its enum needs (8 or 14), with an
		/// all-false list of that length. A list of the right length or longer is kept with its
		/// values.
		/// </summary>
		private void EnsureButtonStateLists()
		{
			if (MicButtonsStateList == null || MicButtonsStateList.Count < 8)
			{
				MicButtonsStateList = new List<bool>(new bool[8]);
			}
			if (VolButtonsStateList == null || VolButtonsStateList.Count < 14)
			{
				VolButtonsStateList = new List<bool>(new bool[14]);
			}
		}

		/// <summary>
		/// Lights the MIC lamp for the selected position and records it. The input must parse as an
		/// integer from 0 to 7; for example, "9" or "x" is logged and ignored, leaving the lamps
		/// and lists unchanged.
		/// </summary>
		private void SyncSelectedMicFromPmdg(string value)
		{
			if (!int.TryParse(value, out var pos) || pos < 0 || pos > 7)
			{
				OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid selected microphone '{1}'", Type, value), false));
				return;
			}
			EnsureButtonStateLists();
			CompDen tmpComponentId;
			switch (pos)
			{
				case 0:
					tmpComponentId = CompDen.ACP_MIC_VHF1;
					break;
				case 1:
					tmpComponentId = CompDen.ACP_MIC_VHF2;
					break;
				case 2:
					tmpComponentId = CompDen.ACP_MIC_VHF3;
					break;
				case 3:
					tmpComponentId = CompDen.ACP_MIC_HF1;
					break;
				case 4:
					tmpComponentId = CompDen.ACP_MIC_HF2;
					break;
				case 5:
					tmpComponentId = CompDen.ACP_MIC_FLT;
					break;
				case 6:
					tmpComponentId = CompDen.ACP_MIC_SVC;
					break;
				case 7:
					tmpComponentId = CompDen.ACP_MIC_PA;
					break;
				default:
					return;
			}
			// The previous lamp goes off only if one was lit and it differs from the new one. If
			// VHF1 was lit, "5" turns VHF1 off and FLT on; a repeated "5" just sends FLT on again.
			if (miSelectedMic != 0 && miSelectedMic != tmpComponentId)
			{
				SendDigOut(miSelectedMic, CompType.LIGHTZONE, bVal: false);
			}
			SendDigOut(tmpComponentId, CompType.LIGHTZONE, bVal: true);
			miSelectedMic = tmpComponentId;
			// Rewrites the whole list so only index pos is true. For pos 5 the list becomes false
			// ×5, true, false, false.
			for (int i = 0; i < MicButtonsStateList.Count; i++)
			{
				MicButtonsStateList[i] = i == pos;
			}
		}

		/// <summary>
		/// Parses the mask as unsigned, so a negative or non-numeric string is logged and leaves
		/// the lamps unchanged. Otherwise all fourteen VOL lamps are set from their own flags on
		/// every call, so a flag missing from the mask turns its lamp off.
		/// </summary>
		private void SyncReceiverSwitchesFromPmdg(string value)
		{
			if (!uint.TryParse(value, out var mask))
			{
				OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid receiver mask '{1}'", Type, value), false));
				return;
			}
			EnsureButtonStateLists();
			SetReceiverState(CompDen.ACP_VOL_VHF1, VolButtons.VOL_VHF1, mask, ACP_SEL_RECV.RECEIVER_VOR1);
			SetReceiverState(CompDen.ACP_VOL_VHF2, VolButtons.VOL_VHF2, mask, ACP_SEL_RECV.RECEIVER_VOR2);
			SetReceiverState(CompDen.ACP_VOL_VHF3, VolButtons.VOL_VHF3, mask, ACP_SEL_RECV.RECEIVER_VOR3);
			SetReceiverState(CompDen.ACP_VOL_HF1, VolButtons.VOL_HF1, mask, ACP_SEL_RECV.RECEIVER_HF1);
			SetReceiverState(CompDen.ACP_VOL_HF2, VolButtons.VOL_HF2, mask, ACP_SEL_RECV.RECEIVER_HF2);
			SetReceiverState(CompDen.ACP_VOL_FLT, VolButtons.VOL_FLT, mask, ACP_SEL_RECV.RECEIVER_FLT);
			SetReceiverState(CompDen.ACP_VOL_SVC, VolButtons.VOL_SVC, mask, ACP_SEL_RECV.RECEIVER_SVC);
			SetReceiverState(CompDen.ACP_VOL_PA, VolButtons.VOL_PA, mask, ACP_SEL_RECV.RECEIVER_PA);
			SetReceiverState(CompDen.ACP_VOL_NAV1, VolButtons.VOL_NAV1, mask, ACP_SEL_RECV.RECEIVER_NAV1);
			SetReceiverState(CompDen.ACP_VOL_NAV2, VolButtons.VOL_NAV2, mask, ACP_SEL_RECV.RECEIVER_NAV2);
			SetReceiverState(CompDen.ACP_VOL_ADF1, VolButtons.VOL_ADF1, mask, ACP_SEL_RECV.RECEIVER_ADF1);
			SetReceiverState(CompDen.ACP_VOL_ADF2, VolButtons.VOL_ADF2, mask, ACP_SEL_RECV.RECEIVER_ADF2);
			SetReceiverState(CompDen.ACP_VOL_MKR, VolButtons.VOL_MKR, mask, ACP_SEL_RECV.RECEIVER_MKR);
			SetReceiverState(CompDen.ACP_VOL_SPKR, VolButtons.VOL_SPKR, mask, ACP_SEL_RECV.RECEIVER_SPKR);
		}

		/// <summary>
		/// ANDs the flag with the mask, so any shared bit counts as on. It then sends the lamp and
		/// stores the result at the button's index. A mask holding only the NAV1 flag lights NAV1
		/// and stores true at index 8, with the other thirteen set false.
		/// </summary>
		private void SetReceiverState(CompDen component, VolButtons button, uint mask, ACP_SEL_RECV flag)
		{
			bool isOn = (mask & (uint)flag) != 0;
			SendDigOut(component, CompType.LIGHTZONE, isOn);
			VolButtonsStateList[(int)button] = isOn;
		}

		/// <summary>
		/// Reacts only to avionics power; any other field returns before Power is stored. Power is
		/// updated before the zero check.
		/// </summary>
		public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
		{
			if (miField != PMDG_NG3_SimVar.PMDG_NG3_DATA_AVIONICS_POWER)
			{
				return;
			}
			Power = value;
			// At exactly zero, every indicator lamp is forced off and no field is replayed.
			if (Power == 0f)
			{
				foreach (Component searchedComponent in FindComponents(CompClass.INDICATORLIGHTZONE))
				{
					SendDigOut(searchedComponent, bVal: false);
				}
				return;
			}
			// Any other power value hands this seat's mic and receiver fields from oListVars2 to
			// ReplayPmdgField. Locations other than Left and Right replay nothing.
			if (Location == ModLoc.Left)
			{
				ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_CAPT_MIC);
				ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_CAPT_RECV);
			}
			else if (Location == ModLoc.Right)
			{
				ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_FO_MIC);
				ReplayPmdgField(oListVars2, PMDG_NG3_SimVar.PMDG_NG3_DATA_AUDIO_FO_RECV);
			}
		}
	}
}
