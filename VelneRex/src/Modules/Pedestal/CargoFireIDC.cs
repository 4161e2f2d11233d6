/*
 * Connects a cargo fire pedestal panel's pushbuttons, three-position detector selectors and lamps
 * to three simulator back ends. The back ends are an IFly command/data mapping, X-Plane datarefs
 * and commands, and PMDG events and variables. Hardware pin changes are turned into simulator
 * commands or events, and simulator state is turned back into lamp outputs. The IFly mapping
 * methods are static and act only for the LOC_FMC1 location, so the same mapping can be reused
 * outside an instance. The X-Plane and PMDG paths run through overrides of the base module, and
 * each catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using SimCards;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.IFly;

namespace VelneRex.Modules.Pedestal
{
	public class CargoFireIDC : SimMod_IDC
	{
		/// <summary>
		/// Event values sent with PMDG events: the click value on a press, the release value when
		/// the cargo test button is let go.
		/// </summary>
		private const uint MouseLeftClick = 536870912;
		private const uint MouseLeftRelease = 131072;

		/// <summary>
		/// Handles the AFT discharge pushbutton, which MapIFlyInput does not match. Any other input
		/// returns null.
		/// </summary>
		private static IFlyPanelCommand MapAdditionalIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction, int position)
		{
			if (id == CompDen.SWT_AFT_CargoFireArm && type == CompType.SWT_Pushbutton && pin == CompPinDen.SWT_Pushbutton)
			{
				// A press (state false) sends value 1, and a release sends 0.
				IFlyPanelCommand oCommand = IFlyMapping.Command("FIRE_CARGO_FIRE_DISCH_SET", (!state) ? 1 : 0, state, 1d);
				// On a press, a ReconnectState command with value 0 is attached alongside the
				// value-1 command.
				if (!state)
					oCommand.ReconnectState = IFlyMapping.Command("FIRE_CARGO_FIRE_DISCH_SET", 0d, true, 1d);

				return oCommand;
			}
			else
				return null;
		}

		public override Boolean SupportsIFly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// For selector pins at index 1 or 2 of an S3 switch, returns true only when position is
		/// negative; every other pin returns false.
		/// </summary>
		public override bool ForgetIFlySelector(BoardPin pin, int position)
		{
			if (pin.ConnectedCompType == CompType.SWT_Switch)
				if (pin.ConnectedPinDen == CompPinDen.SWT_INDEX_S3_1 || pin.ConnectedPinDen == CompPinDen.SWT_INDEX_S3_2)
					return position < 0;
			return false;
		}

		protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
		{
			return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
		}

		/// <summary>
		/// Returns null for any location other than LOC_FMC1 and for any input not matched here or
		/// in MapAdditionalIFlyInput. Except for the AFT discharge button, only inputs whose state
		/// is false produce a command.
		/// </summary>
		public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
		{
			if (location != ModLoc.LOC_FMC1)
				return null;
			if (id == CompDen.SWT_FWD_CargoDetector && type == CompType.SWT_Selector && !state)
			{
				int selector;
				// The pin tag holds the 1-based selector position and is sent 0-based. For
				// example, tag "3" sends 2. A tag that is not a number in 1..3 yields null.
				if (Int32.TryParse(tag, out selector) && selector >= 1 && selector <= 3)
					return IFlyMapping.Command("FIRE_FWD_DET_SELECT_SET", selector - 1, true, 0d);
				return null;
			}
			else if (id == CompDen.SWT_AFT_CargoDetector && type == CompType.SWT_Selector && !state)
			{
				int selector;
				if (Int32.TryParse(tag, out selector) && selector >= 1 && selector <= 3)
					return IFlyMapping.Command("FIRE_AFT_DET_SELECT_SET", selector - 1, true, 0d);
				return null;
			}
			else if (id == CompDen.SWT_FWD_CargoTest && type == CompType.SWT_Pushbutton && pin == CompPinDen.SWT_Pushbutton && !state)
				return IFlyMapping.Command("FIRE_CARGO_FIRE_TEST", 0d, false, 0d);
			else if (id == CompDen.SWT_FWD_CargoFire && type == CompType.SWT_Pushbutton && pin == CompPinDen.SWT_Pushbutton && !state)
				return IFlyMapping.Command("FIRE_FWD_CARGO_FIRE_ARM", 0d, false, 0d);
			else if (id == CompDen.SWT_AFT_CargoFire && type == CompType.SWT_Pushbutton && pin == CompPinDen.SWT_Pushbutton && !state)
				return IFlyMapping.Command("FIRE_AFT_CARGO_FIRE_ARM", 0d, false, 0d);
			else
				return MapAdditionalIFlyInput(location, id, type, pin, state, tag, direction, position);
		}

		public override void ReceiveIFlyData(IFlyData? data)
		{
			// The lights are applied first, then ReceiveIFlyExtras sets the arm lamp, which
			// ApplyIFlyData does not touch.
			ApplyIFlyData(Location, data, (id, value) =>
			{
				SetExternalLight(id, value);
			});
			ReceiveIFlyExtras(data);
		}

		private void ReceiveIFlyExtras(IFlyData? data)
		{
			// Because of the HasValue check, a missing snapshot turns the lamp off rather than
			// throwing. The extras step runs even when ApplyIFlyData returned early for a location
			// other than LOC_FMC1.
			byte status = data.HasValue ? data.Value.CARGO_FIRE_Discharge_Switch_Status : (byte)0;
			// The lamp is on for status 2 to 5 or 8 to 11. For example, status 3 lights it and
			// status 6 does not.
			SetExternalLight(CompDen.LED_AFT_CargoFireArm,
				data.HasValue && ((status >= 2 && status <= 5) || (status >= 8 && status <= 11)));
		}

		/// <summary>
		/// The light callback lets the caller decide how a lamp state is output. The instance path
		/// passes SetExternalLight.
		/// </summary>
		public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
		{
			if (location != ModLoc.LOC_FMC1)
				return;
			bool hasData = snapshot.HasValue;
			// A null snapshot is replaced by a default struct only so the fields can be read;
			// hasData forces every lamp off in that case.
			var data = snapshot ?? default(IFlyData);
			light(CompDen.LED_FWD_CargoTestLight, hasData && IFlyMapping.Lamp(data.Cargo_Fire_Test_Light_FWD_Status));
			light(CompDen.LED_AFT_CargoTestLight, hasData && IFlyMapping.Lamp(data.Cargo_Fire_Test_Light_AFT_Status));
			light(CompDen.LED_FWD_CargoFire, hasData && IFlyMapping.CombinedLamp(data.FWD_Cargo_FIRE_Switch_Status));
			light(CompDen.LED_AFT_CargoFire, hasData && IFlyMapping.CombinedLamp(data.AFT_Cargo_FIRE_Switch_Status));
			light(CompDen.LED_GND_CargoFireDetFault, hasData && IFlyMapping.Lamp(data.DETECTOR_FAULT_Light_Status));
		}

		public CargoFireIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
		{
			this.Denomination = "Cargo Fire";
			this.Type = SimModType.CargoFire;
		}

		/// <summary>
		/// The IDs and types registered here are the ones matched by the input and output handlers
		/// below. The two selectors use the S3 index pins.
		/// </summary>
		public override void AddComps()
		{
			AddComp(CompDen.SWT_FWD_CargoTest, CompType.SWT_Pushbutton, PushbuttonType.SWT_LockNONE);
			AddComp(CompDen.SWT_AFT_CargoFire, CompType.SWT_Pushbutton, PushbuttonType.SWT_LockNONE);
			AddComp(CompDen.SWT_FWD_CargoFire, CompType.SWT_Pushbutton, PushbuttonType.SWT_LockNONE);
			AddComp(CompDen.SWT_AFT_CargoFireArm, CompType.SWT_Pushbutton, PushbuttonType.SWT_LockNONE);

			AddComp(CompDen.SWT_FWD_CargoDetector, CompType.SWT_Selector, RotaryType.SWT_INDEX_S3);
			AddComp(CompDen.SWT_AFT_CargoDetector, CompType.SWT_Selector, RotaryType.SWT_INDEX_S3);

			AddComp(CompDen.LED_FWD_CargoTestLight, CompType.LED_DigitalChannel, LedType.LED_12V_Halogen_Amber);
			AddComp(CompDen.LED_AFT_CargoTestLight, CompType.LED_DigitalChannel, LedType.LED_12V_Halogen_Amber);
			AddComp(CompDen.LED_FWD_CargoFire, CompType.LED_WarnLt_26V, LedType.LED_WarnLt_26V_None);
			AddComp(CompDen.LED_AFT_CargoFire, CompType.LED_WarnLt_26V, LedType.LED_WarnLt_26V_None);
			AddComp(CompDen.LED_AFT_CargoFireArm, CompType.LED_WarnLt_26V, LedType.LED_WarnLt_26V_Red);
			AddComp(CompDen.LED_GND_CargoFireDetFault, CompType.LED_WarnLt_26V, LedType.LED_WarnLt_26V_Red);
		}

		public override void SubscribeXP()
		{
			// The two datarefs are subscribed before the base subscriptions.
			SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_push_botton_cargo_fire_test, 25);
			SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_cargo_fire, 25);
			base.SubscribeXP();
		}

		/// <summary>
		/// String-valued X-Plane updates are ignored here.
		/// </summary>
		protected override void ReceiveDataFromXplaneServer(string dataref, String value)
		{
		}

		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			try
			{
				// Nothing, including the base handler, runs while the module is disabled.
				if (Enabled)
				{
					switch (dataref)
					{
						case XPGartevoConnector.ZiboDataRefs.B738_push_botton_cargo_fire_test:
							// The one test-button dataref drives both the forward and the aft test
							// lamps with the same value.
							SendDigOut(CompDen.LED_FWD_CargoTestLight, CompType.LED_DigitalChannel, value);
							SendDigOut(CompDen.LED_AFT_CargoTestLight, CompType.LED_DigitalChannel, value);
							break;
						case XPGartevoConnector.ZiboDataRefs.B738_annunciator_cargo_fire:
							// The one cargo fire annunciator dataref drives the forward, aft and
							// arm lamps with the same value.
							SendDigOut(CompDen.LED_FWD_CargoFire, CompType.LED_DigitalChannel, value);
							SendDigOut(CompDen.LED_AFT_CargoFire, CompType.LED_DigitalChannel, value);
							SendDigOut(CompDen.LED_AFT_CargoFireArm, CompType.LED_DigitalChannel, value);
							break;
					}

					base.ReceiveDataFromXplaneServer(dataref, value);
				}
			}
			catch (Exception exc)
			{
				OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, exc.Message, exc.TargetSite), false));
			}
		}

		public override void ManageSimCardDigInputXP(BoardPin oPin)
		{
			try
			{
				if (moXPConnector != null && Enabled)
				{
					if (moXPConnector?.LocalEP() != null)
					{
						if (oPin.ConnectedCompID == CompDen.SWT_FWD_CargoTest)
						{
							// A press begins the X-Plane command and the release ends it, so the
							// command is held for as long as the button is. Only the forward test
							// button is mapped on this path.
							if (!oPin.State) moXPConnector?.BeginCommand(XPGartevoConnector.ZiboCommands.B738_push_butt_cargo_fire_testL);
							else moXPConnector?.EndCommand(XPGartevoConnector.ZiboCommands.B738_push_butt_cargo_fire_testL);
						}
					}
				}
			}
			catch (Exception exc)
			{
				OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, exc.Message, exc.TargetSite), false));
			}
		}

		public override void SetModPowerXP(float value)
		{
			base.SetModPowerXP(value);
		}

		public override void UnSubscribeXP()
		{
			base.UnSubscribeXP();
		}

		/// <summary>
		/// Reads the selector position from the hardware rather than from the simulator. It finds
		/// the pin that is currently on and maps S3_1, S3_2 and S3_3 to 0, 1 and 2. It returns
		/// false and logs when no pin is on or the pin is not one of those three.
		/// </summary>
		private bool TryGetCargoDetectorSelectorPosition(CompDen componentId, out uint position)
		{
			position = 0;
			GartevoComponents.CompPin activePin = FindComponent(componentId, CompType.SWT_Selector)?.FindPinON();
			if (activePin == null)
			{
				OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: {1} has no active selector position", this.Type, componentId), false));
				return false;
			}

			switch (activePin.Den)
			{
				case CompPinDen.SWT_INDEX_S3_1:
					position = 0;
					return true;
				case CompPinDen.SWT_INDEX_S3_2:
					position = 1;
					return true;
				case CompPinDen.SWT_INDEX_S3_3:
					position = 2;
					return true;
				default:
					OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid {1} selector pin denomination {2}", this.Type, componentId, activePin.Den), false));
					return false;
			}
		}

		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
		{
			try
			{
				bool bSwitchOn = false;
				uint iPosition = 0;

				// Lamp variables read "1" as on. Any other string, including "0", leaves bSwitchOn
				// false, so the lamp goes off.
				if (sVal == "0") bSwitchOn = false;
				else if (sVal == "1") bSwitchOn = true;

				// The base handler sees every field before this module's own switch runs.
				base.ReceivePmdgDataFromFS2020Server(iField, sVal);

				switch (iField)
				{
					case PMDG_NG3_SimVar.SWICH_FWD_Cargo_Detect:
					{
						uint sel;
						// Detector values must parse as 0..2. Anything else is logged and ignored.
						if (!uint.TryParse(sVal, out sel) || sel > 2)
						{
							OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid FWD cargo detector PMDG value '{1}'", this.Type, sVal), false));
							break;
						}

						if (!TryGetCargoDetectorSelectorPosition(CompDen.SWT_FWD_CargoDetector, out iPosition))
							break;
						// When the simulator disagrees with the hardware selector, an event is
						// sent with the hardware position. For example, the simulator reports "0"
						// while pin S3_3 is on, giving iPosition 2, so the event carries 2. When
						// they agree, nothing is sent.
						if (iPosition != sel)
							OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.XCARGO_FWD_CARGO_DETECT_SELECTOR_SET, iPosition));
						break;
					}
					case PMDG_NG3_SimVar.SWICH_AFT_Cargo_Detect:
					{
						uint sel;
						if (!uint.TryParse(sVal, out sel) || sel > 2)
						{
							OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: invalid AFT cargo detector PMDG value '{1}'", this.Type, sVal), false));
							break;
						}

						if (!TryGetCargoDetectorSelectorPosition(CompDen.SWT_AFT_CargoDetector, out iPosition))
							break;
						if (iPosition != sel)
							OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.XCARGO_AFT_CARGO_DETECT_SELECTOR_SET, iPosition));
						break;
					}
					case PMDG_NG3_SimVar.LIGHT_FWD_CargoTest:
						SendDigOut(CompDen.LED_FWD_CargoTestLight, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					case PMDG_NG3_SimVar.LIGHT_AFT_CargoTest:
						SendDigOut(CompDen.LED_AFT_CargoTestLight, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					case PMDG_NG3_SimVar.LIGHT_FWD_CargoFire:
						SendDigOut(CompDen.LED_FWD_CargoFire, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					case PMDG_NG3_SimVar.LIGHT_AFT_CargoFire:
						SendDigOut(CompDen.LED_AFT_CargoFire, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					case PMDG_NG3_SimVar.LIGHT_CargoDetFault:
						SendDigOut(CompDen.LED_GND_CargoFireDetFault, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					case PMDG_NG3_SimVar.LIGHT_AFT_CargoFireArm:
						SendDigOut(CompDen.LED_AFT_CargoFireArm, CompType.LED_DigitalChannel, bSwitchOn);
						break;
					// These two switch fields are accepted without action, so they are not logged
					// as unmanaged.
					case PMDG_NG3_SimVar.SWICH_FWD_CargoArm:
					case PMDG_NG3_SimVar.SWICH_FWD_CargoDscharge:
						break;
					default:
						OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
						break;
				}
			}
			catch (Exception exc)
			{
				OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", this.Type, exc.Message, exc.TargetSite), false));
			}
		}

		public override void ManageSimCardDigInputFS2020(BoardPin oPin)
		{
			try
			{
				if (oPin == null)
				{
					OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", this.Type), false));
					return;
				}

				// iEvt stays XUnknown unless a case below assigns an event.
				PMDGEvents iEvt = PMDGEvents.XUnknown;
				uint iEvtValue = 0;
				base.ManageSimCardDigInputFS2020(oPin);

				switch (oPin.ConnectedCompID)
				{
					case CompDen.SWT_FWD_CargoTest:
						iEvt = PMDGEvents.XCARGO_FWD_CARGO_FIRE_CARGO_TEST_SET;
						// The test button sends the click value on a press and the release value
						// on a release. The other pushbuttons send only on a press.
						iEvtValue = oPin.State ? MouseLeftRelease : MouseLeftClick;
						break;
					case CompDen.SWT_AFT_CargoFire:
						if (!oPin.State)
						{
							iEvt = PMDGEvents.XCARGO_AFT_CARGO_FIRE_ARM_SET;
							iEvtValue = MouseLeftClick;
						}
						break;
					case CompDen.SWT_FWD_CargoFire:
						if (!oPin.State)
						{
							iEvt = PMDGEvents.XCARGO_FWD_CARGO_FIRE_ARM_SET;
							iEvtValue = MouseLeftClick;
						}
						break;
					case CompDen.SWT_AFT_CargoFireArm:
						if (!oPin.State)
						{
							// The card-close event with value 1 is sent first, then the discharge
							// click follows through the common send below.
							OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.XCARGO_AFT_CARGO_FIRE_DISCH_CARD_CLOSE_SET, 1));
							iEvt = PMDGEvents.XCARGO_AFT_CARGO_FIRE_DISCH_SET;
							iEvtValue = MouseLeftClick;
						}
						break;
					case CompDen.SWT_FWD_CargoDetector:
						iEvt = PMDGEvents.XCARGO_FWD_CARGO_DETECT_SELECTOR_SET;
						// The selector is read through two pins. When pin 1 reads false the value
						// is 0, and when pin 2 reads false it is 1. When pin 2 goes true the value
						// is 2. When pin 1 goes true the event is cleared, so nothing is sent for
						// that edge.
						if (!oPin.State)
							switch (oPin.ConnectedPinDen)
							{
								case CompPinDen.SWT_INDEX_S3_1: iEvtValue = 0; break;
								case CompPinDen.SWT_INDEX_S3_2: iEvtValue = 1; break;
							}
						else
							switch (oPin.ConnectedPinDen)
							{
								case CompPinDen.SWT_INDEX_S3_1:
									iEvt = PMDGEvents.XUnknown;
									break;
								case CompPinDen.SWT_INDEX_S3_2: iEvtValue = 2; break;
							}
						break;
					case CompDen.SWT_AFT_CargoDetector:
						iEvt = PMDGEvents.XCARGO_AFT_CARGO_DETECT_SELECTOR_SET;
						if (!oPin.State)
							switch (oPin.ConnectedPinDen)
							{
								case CompPinDen.SWT_INDEX_S3_1: iEvtValue = 0; break;
								case CompPinDen.SWT_INDEX_S3_2: iEvtValue = 1; break;
							}
						else
							switch (oPin.ConnectedPinDen)
							{
								case CompPinDen.SWT_INDEX_S3_1:
									iEvt = PMDGEvents.XUnknown;
									break;
								case CompPinDen.SWT_INDEX_S3_2: iEvtValue = 2; break;
							}
						break;
				}

				// The event is fired only when iEvt was set to a value greater than zero.
				if (iEvt > 0)
					OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iEvtValue));
			}
			catch (Exception exc)
			{
				OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", this.Type, exc.Message, exc.TargetSite), false));
			}
		}
	}
}
