/*
 * Connects a physical bleed-air and air-conditioning panel to two simulator back ends by mapping
 * its switches, pushbuttons and lamps to simulator data. AddComps registers each hardware
 * component under a CompDen id. Some ids, such as the pack switches, are registered both as a
 * switch and as a lamp, so one id is both an input and an LED output. For X-Plane, SubscribeXP
 * requests the datarefs, ReceiveDataFromXplaneServer drives lamps and passes switch positions to
 * the sync helpers, and ManageSimCardDigInputXP turns pin changes into commands. For FS2020,
 * ReceivePmdgDataFromFS2020Server handles incoming variables the same way, and
 * ManageSimCardDigInputFS2020 raises an event code with a value for each handled pin.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;
namespace VelneRex.Modules.FWD_Over
{
	public class D8_IDC : SimMod_IDC
	{
		/// <summary>
		/// All arguments go straight to the base; the constructor only sets Denomination and Type,
		/// and Type is the value printed in this module's exception and "not managed" log messages.
		/// </summary>
		public D8_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
		{
			Denomination = "Bleed Air Controls and Indicators Panel";
			Type = SimModType.CP_MAIN_RIGHT_BLEED_AIR_PANEL;
		}

		public override void AddComps()
		{
			// The two pushbuttons come first; in both input handlers their pin state matters,
			// giving a begin/end command pair on X-Plane and a 1/0 value on FS2020.
			AddComp(CompDen.BLEED_AIR_APU_DIS_SW, CompType.PUSHBUTTON, PushbuttonType.PUSHBUTTON_RELEASE_3P);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT_TEST, CompType.PUSHBUTTON, PushbuttonType.PUSHBUTTON_RELEASE_3P);
			// The recirc fans are two-position ON_OFF switches, while the three bleed-source
			// switches are ON_OFF_ON; on both simulators all five go through the two-position sync
			// and toggle paths.
			AddComp(CompDen.BLEED_AIR_RECIRC_FAN_LEFT_SW, CompType.SWITCH, SwitchType.SWITCH_ON_OFF);
			AddComp(CompDen.BLEED_AIR_RECIRC_FAN_RIGHT_SW, CompType.SWITCH, SwitchType.SWITCH_ON_OFF);
			AddComp(CompDen.BLEED_AIR_SOURCE_LEFT_SW, CompType.SWITCH, SwitchType.SWITCH_ON_OFF_ON);
			AddComp(CompDen.BLEED_AIR_SOURCE_APU_SW, CompType.SWITCH, SwitchType.SWITCH_ON_OFF_ON);
			AddComp(CompDen.BLEED_AIR_SOURCE_RIGTH_SW, CompType.SWITCH, SwitchType.SWITCH_ON_OFF_ON);
			// The packs and the isolation valve are centre-off three-position switches, and every
			// handler routes them through the 3P helpers with separate up and down commands or a
			// 3P value.
			AddComp(CompDen.BLEED_AIR_PACK_LEFT_SW, CompType.SWITCH, SwitchType.SWITCH_CENTER_OFF_3P);
			AddComp(CompDen.AIR_CONDITIONAL_ISOLATION_VALVE_SW, CompType.SWITCH, SwitchType.SWITCH_CENTER_OFF_3P);
			AddComp(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, CompType.SWITCH, SwitchType.SWITCH_CENTER_OFF_3P);
			// Lamps follow: the annunciators use LED_PANEL_RED, and the four ram-door lamps at the
			// end use LED_RED_X.
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_AUTO_FAIL, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_OFFSCB, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_ALTN, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_MAN, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			// BLEED_AIR_PACK_LEFT_SW is registered a second time here as a lamp, and the pack
			// annunciator output on both simulators is sent to this same id; the right pack switch
			// id is reused the same way below.
			AddComp(CompDen.BLEED_AIR_PACK_LEFT_SW, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_LEFT, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_LEFT, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_RIGHT, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_DUAL_BLEED, CompType.LAMP_TEST, LedType.LED_PANEL_RED);
			// On FS2020, one variable per side drives both the fault lamp and the open lamp of
			// that side, while on X-Plane only the open lamps have datarefs.
			AddComp(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_LEFT, CompType.LAMP_TEST, LedType.LED_RED_X);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_LEFT, CompType.LAMP_TEST, LedType.LED_RED_X);
			AddComp(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_RIGHT, CompType.LAMP_TEST, LedType.LED_RED_X);
			AddComp(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_RIGHT, CompType.LAMP_TEST, LedType.LED_RED_X);
		}

		/// <summary>
		/// Subscribes 21 datarefs, all with the same second argument of 25. Each one has a matching
		/// case in the float ReceiveDataFromXplaneServer; a dataref subscribed without a case would
		/// reach only the base handler.
		/// </summary>
		public override void SubscribeXP()
		{
			SubscribeXP(ZiboDataRefs.B738_annunciator_pack_left, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_pack_right, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_wing_body_ovht_left, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_wing_body_ovht_right, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_bleed_trip_1, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_bleed_trip_2, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_autofail, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_off_sched_descent, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_altn_press, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_manual_press, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_dual_bleed, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_ram_door_open1, 25);
			SubscribeXP(ZiboDataRefs.B738_annunciator_ram_door_open2, 25);
			SubscribeXP(ZiboDataRefs.B738_toggle_switch_bleed_air_1_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_toggle_switch_bleed_air_2_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_toggle_switchbleed_air_apu_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_air_l_recirc_fan_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_air_r_recirc_fan_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_air_l_pack_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_air_r_pack_pos, 25);
			SubscribeXP(ZiboDataRefs.B738_air_isolation_valve_pos, 25);
			base.SubscribeXP();
		}

		/// <summary>
		/// String-valued dataref updates are accepted but do nothing on this panel; all of its
		/// datarefs are handled in the float overload.
		/// </summary>
		protected override void ReceiveDataFromXplaneServer(string dataref, string value)
		{
		}

		/// <summary>
		/// Only while Enabled, this switch maps each annunciator dataref to its LED and hands each
		/// switch-position dataref to a sync helper together with the toggle command(s) for that
		/// switch. The base handler is then called with the same dataref, so the base sees every
		/// update, including those that fall to default.
		/// </summary>
		protected override void ReceiveDataFromXplaneServer(string dataref, float value)
		{
			try
			{
				//AIR CONDITIONING PANEL (D08)
				if (Enabled)
				{
					switch (dataref)
					{
						case ZiboDataRefs.B738_annunciator_autofail:
							// Any positive value is clamped to 1.0 before it is sent, so 0.7
							// becomes 1.0 and the LED gets a plain on; 0 and negative values are
							// not changed, so -1 would be sent as -1.
							if (value > 0.0f)
								value = 1.0f;
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_AUTO_FAIL, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_off_sched_descent:
							if (value > 0.0f)
								value = 1.0f;
							SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_OFFSCB, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_altn_press:
							if (value > 0.0f)
								value = 1.0f;
							SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_ALTN, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_manual_press:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_MAN, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_dual_bleed:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_DUAL_BLEED, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_ram_door_open1:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_LEFT, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_ram_door_open2:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_RIGHT, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_wing_body_ovht_right:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_bleed_trip_1:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_LEFT, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_bleed_trip_2:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_RIGHT, CompType.LED, value);
							break;
						case ZiboDataRefs.B738_annunciator_wing_body_ovht_left:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_LEFT, CompType.LED, value);
							break;
						//Left pack lamp
						case ZiboDataRefs.B738_annunciator_pack_left:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.BLEED_AIR_PACK_LEFT_SW, CompType.LED, value);
							break;
						//Right pack lamp
						case ZiboDataRefs.B738_annunciator_pack_right:
							if (value > 0.0f)
								value = 1.0f;
							this.SendDigOut(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, CompType.LED, value);
							break;
						// The two-position switches pass one toggle command and true to the
						// helper, unlike the three-position calls further down.
						case ZiboDataRefs.B738_toggle_switch_bleed_air_1_pos:
							base.SyncroHW_Switch2P_WithXplane(CompDen.BLEED_AIR_SOURCE_LEFT_SW, value, ZiboCommands.B738_toggle_switch_bleed_air_1, true);
							break;
						case ZiboDataRefs.B738_toggle_switchbleed_air_apu_pos:
							SyncroHW_Switch2P_WithXplane(CompDen.BLEED_AIR_SOURCE_APU_SW, value, ZiboCommands.B738_toggle_switch_bleed_air_apu, true);
							break;
						case ZiboDataRefs.B738_toggle_switch_bleed_air_2_pos:
							SyncroHW_Switch2P_WithXplane(CompDen.BLEED_AIR_SOURCE_RIGTH_SW, value, ZiboCommands.B738_toggle_switch_bleed_air_2, true);
							break;
						case ZiboDataRefs.B738_air_l_recirc_fan_pos:
							SyncroHW_Switch2P_WithXplane(CompDen.BLEED_AIR_RECIRC_FAN_LEFT_SW, value, ZiboCommands.B738_toggle_switch_l_recirc_fan, true);
							break;
						case ZiboDataRefs.B738_air_r_recirc_fan_pos:
							SyncroHW_Switch2P_WithXplane(CompDen.BLEED_AIR_RECIRC_FAN_RIGHT_SW, value, ZiboCommands.B738_toggle_switch_r_recirc_fan, true);
							break;
						case ZiboDataRefs.B738_air_l_pack_pos:
							// The three-position switches pass an up and a down command plus the
							// fixed arguments false, 2, -1f and null, the same for both packs and
							// the isolation valve.
							SyncroHW_Switch3P_WithXplane(CompDen.BLEED_AIR_PACK_LEFT_SW, value, ZiboCommands.B738_toggle_switch_l_pack_up, ZiboCommands.B738_toggle_switch_l_pack_dn, false, 2, -1f, null);
							break;
						case ZiboDataRefs.B738_air_r_pack_pos:
							SyncroHW_Switch3P_WithXplane(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, value, ZiboCommands.B738_toggle_switch_r_pack_up, ZiboCommands.B738_toggle_switch_r_pack_dn, false, 2, -1f, null);
							break;
						case ZiboDataRefs.B738_air_isolation_valve_pos:
							SyncroHW_Switch3P_WithXplane(CompDen.AIR_CONDITIONAL_ISOLATION_VALVE_SW, value, ZiboCommands.B738_toggle_switch_iso_valve_up, ZiboCommands.B738_toggle_switch_iso_valve_dn, false, 2, -1f, null);
							break;
						default: break;
					}
					// For annunciator datarefs, the value given to the base is the clamped one, so
					// a raw 0.7 reaches the base as 1.0.
					base.ReceiveDataFromXplaneServer(dataref, value);

				}
			}
			catch (Exception ex)
			{
				// The exception is logged with the module Type, the message and the failing
				// method, and is not rethrown, so one bad update does not stop the caller from
				// delivering later ones.
				OnLogMessage(this, new FsLogEventArgs(
				string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
			}
		}

		/// <summary>
		/// Runs only when a connector was given, the module is Enabled and the connector reports a
		/// local endpoint; otherwise pin changes are dropped without a message.
		/// </summary>
		public override void ManageSimCardDigInputXP(BoardPin oPin)
		{//Interruptores que solo tienen en cuenta el estado del pin
			try
			{
				// Only used if LSECard is connected to a SimCard which is connected to an XPlaneconnector (no PMDG aircraft)
				if (moXPConnector != null && Enabled)
				{
					if (moXPConnector?.LocalEP() != null)
					{
						switch (oPin.ConnectedCompID)
						{
							//CARD AIR CONDITIONING PANEL (D08) start
							case CompDen.AIR_CONDITIONING_ANNUN_AUTO_FAIL: break;
							case CompDen.AIR_CONDITIONING_ANNUN_OFFSCB: break;
							case CompDen.AIR_CONDITIONING_ANNUN_MAN: break;
							case CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_LEFT: break;
							case CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_LEFT: break;
							// Each two-position switch sends its single toggle command on every
							// pin change, whether the pin went high or low; the position dataref
							// for that switch then comes back through ReceiveDataFromXplaneServer.
							case CompDen.BLEED_AIR_SOURCE_LEFT_SW: moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_1);
								break;
							case CompDen.BLEED_AIR_SOURCE_APU_SW: moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_apu);
								break;
							case CompDen.BLEED_AIR_SOURCE_RIGTH_SW: moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_bleed_air_2);
								break;
							// Three-position switches pass the pin with both commands to
							// SendXP_SW3P_Pos, which chooses from the pin what to send.
							case CompDen.BLEED_AIR_PACK_LEFT_SW: this.SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_l_pack_up, ZiboCommands.B738_toggle_switch_l_pack_dn);
								break;
							case CompDen.AIR_CONDITIONAL_ISOLATION_VALVE_SW: this.SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_iso_valve_up, ZiboCommands.B738_toggle_switch_iso_valve_dn);
								break;
							case CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW: this.SendXP_SW3P_Pos(oPin, ZiboCommands.B738_toggle_switch_r_pack_up, ZiboCommands.B738_toggle_switch_r_pack_dn);
								break;
							case CompDen.BLEED_AIR_RECIRC_FAN_LEFT_SW: moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_l_recirc_fan);
								break;
							case CompDen.BLEED_AIR_RECIRC_FAN_RIGHT_SW: moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_r_recirc_fan);
								break;
							// A low pin (State false) begins the command and a high pin ends it,
							// so the command stays active for as long as the pin is low; both
							// pushbuttons use the same command.
							case CompDen.BLEED_AIR_APU_DIS_SW:  if (oPin.State == false) moXPConnector?.BeginCommand(ZiboCommands.B738_timer_light_reset_test_ac);
								else moXPConnector?.EndCommand(ZiboCommands.B738_timer_light_reset_test_ac);
								break;
							case CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT_TEST: if (oPin.State == false) moXPConnector?.BeginCommand(ZiboCommands.B738_timer_light_reset_test_ac);
								else moXPConnector?.EndCommand(ZiboCommands.B738_timer_light_reset_test_ac);
								break;
							default: break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Same logging as the receive path: the exception is recorded and the pin event is
				// otherwise dropped.
				OnLogMessage(this, new FsLogEventArgs(
				string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
			}
		}

		/// <summary>
		/// Power handling is left to the base; the catch only rethrows, so any exception from the
		/// base reaches the caller unchanged.
		/// </summary>
		public override void SetModPowerXP(float value)
		{
			try
			{
				base.SetModPowerXP(value);
				var bPower = Power;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Only the base implementation runs; this panel undoes nothing of its own.
		/// </summary>
		public override void UnSubscribeXP()
		{
			base.UnSubscribeXP();
		}

		//PMDG (FS2020) Section
		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
		{
			// Only "1" gives true; "0" and any other text, such as "2", leave bVal false. The
			// multi-state ram-door fields below therefore switch on sVal directly instead of bVal.
			bool bVal = false;                   //Legacy
			if (sVal == "0") bVal = false;
			else if (sVal == "1") bVal = true;
			//General Publish data
			base.ReceivePmdgDataFromFS2020Server(iField, sVal);

			// Every field has already been passed to the base by this point. Switch states go to
			// the SyncroSC helpers, and annunciators set LEDs from bVal; there is no Enabled check
			// on this path.
			switch (iField)
			{
				//AIR panel
				//Recirc Fans left
				case PMDG_NG3_SimVar.state_No_1RecircFan:
					// The two-position helper gets only the component, the event, false and 1, not
					// sVal, while the three-position calls below also pass sVal and 2.
					this.SyncroSC_ToggleSW_2P(CompDen.BLEED_AIR_RECIRC_FAN_LEFT_SW, PMDGEvents.EVT_OH_PNEUMATIC_RECIRCULATION_FAN_1, false, 1);
					break;
				//Recirc Fans right
				case PMDG_NG3_SimVar.state_No_2RecircFan:
					this.SyncroSC_ToggleSW_2P(CompDen.BLEED_AIR_RECIRC_FAN_RIGHT_SW, PMDGEvents.EVT_OH_PNEUMATIC_RECIRCULATION_FAN_2, false, 1);
					break;
				//Isolation Valves
				case PMDG_NG3_SimVar.state_IsolationValve:
					// The isolation valve and both packs use the three-position helper with the
					// raw sVal.
					this.SyncroSC_ToggleSW_3P(CompDen.AIR_CONDITIONAL_ISOLATION_VALVE_SW, sVal, PMDGEvents.EVT_OH_AIR_CONDITIONING_ISOLATION_VALVE, 2, false);
					break;
				//Bleed Source switches
				case PMDG_NG3_SimVar.state_BleedAir1:
					this.SyncroSC_ToggleSW_2P(CompDen.BLEED_AIR_SOURCE_LEFT_SW, PMDGEvents.EVT_OH_PNEUMATIC_BLEED1, false, 1);
					break;
				case PMDG_NG3_SimVar.state_BleedAir2:
					this.SyncroSC_ToggleSW_2P(CompDen.BLEED_AIR_SOURCE_RIGTH_SW, PMDGEvents.EVT_OH_PNEUMATIC_BLEED2, false, 1);
					break;
				case PMDG_NG3_SimVar.state_BleedAirAPU:
					this.SyncroSC_ToggleSW_2P(CompDen.BLEED_AIR_SOURCE_APU_SW, PMDGEvents.EVT_OH_PNEUMATIC_BLEEDAPU, false, 1);
					break;
				case PMDG_NG3_SimVar.state_AirCondPack1:
					this.SyncroSC_ToggleSW_3P(CompDen.BLEED_AIR_PACK_LEFT_SW, sVal, PMDGEvents.EVT_OH_AIR_COND_PACK_LEFT, 2, false);
					break;
				case PMDG_NG3_SimVar.state_AirCondPack2:
					this.SyncroSC_ToggleSW_3P(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, sVal, PMDGEvents.EVT_OH_AIR_COND_PACK_RIGHT, 2, false);
					break;
				//Air cond trip annunciator 
				case PMDG_NG3_SimVar.Annunciator_DualBleedValvesFaultL:
					// This field is Annunciator_DualBleedValvesFaultL, and it is the only one that
					// drives the single DUAL BLEED lamp.
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_DUAL_BLEED, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_RamAirTurbineDoorFault:
					// "1" lights only the fault lamp, "2" lights the fault and open lamps, and "0"
					// turns both off. Any other text leaves both lamps as they were, because the
					// default branch does nothing; it sits first only in layout.
					switch (sVal) //0 = off, 1 = fault, 2 = fault and open
					{
						default: break;
						case "0":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_LEFT, CompType.LED, false);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_LEFT, CompType.LED, false);
							break;
						case "1":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_LEFT, CompType.LED, true);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_LEFT, CompType.LED, false);
							break;
						case "2":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_LEFT, CompType.LED, true);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_LEFT, CompType.LED, true);
							break;
					}
					break;
				case PMDG_NG3_SimVar.Annunciator_RamAirTurbineDoorFaultR:
					switch (sVal) //0 = off, 1 = fault, 2 = fault and open
					{
						default: break;
						case "0":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_RIGHT, CompType.LED, false);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_RIGHT, CompType.LED, false);
							break;
						case "1":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_RIGHT, CompType.LED, true);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_RIGHT, CompType.LED, false);
							break;
						case "2":
							base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_RAM_DOOR_FAULT_RIGHT, CompType.LED, true);
							base.SendDigOut(CompDen.AIR_CONDITIONAL_INDICATION_LIGHT_RAM_DOOR_OPEN_RIGHT, CompType.LED, true);
							break;
					}
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditPackL:
					// The pack annunciator is sent to the pack switch's id, which AddComps also
					// registered as a lamp.
					base.SendDigOut(CompDen.BLEED_AIR_PACK_LEFT_SW, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditPackR:
					base.SendDigOut(CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW, CompType.LED, bVal);
					break;
				//Air cond Wing body overhead
				case PMDG_NG3_SimVar.Annunciator_AirConditWingBodyOvheatL:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_LEFT, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditWingBodyOvheatR:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT, CompType.LED, bVal);
					break;
				//Air trip-off lights
				case PMDG_NG3_SimVar.Annunciator_BleedTrip1:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_LEFT, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_BleedTrip2:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_RIGHT, CompType.LED, bVal);
					break;
				//Air cond other annunciators
				case PMDG_NG3_SimVar.Annunciator_AirConditAutoFail:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_AUTO_FAIL, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditOffSchedDescent:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_OFFSCB, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditAltn:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_ALTN, CompType.LED, bVal);
					break;
				case PMDG_NG3_SimVar.Annunciator_AirConditMan:
					base.SendDigOut(CompDen.AIR_CONDITIONING_ANNUN_MAN, CompType.LED, bVal);
					break;
				//Ignored without logging
				case PMDG_NG3_SimVar.state_TrimAirSwitch: break;
				case PMDG_NG3_SimVar.state_TempSelContCab: break;
				case PMDG_NG3_SimVar.state_TempSelFwdCab: break;
				case PMDG_NG3_SimVar.state_TempSelAftCab: break;
				case PMDG_NG3_SimVar.Annunciator_ZoneTempCont: break;
				case PMDG_NG3_SimVar.Annunciator_ZoneTempFwd: break;
				case PMDG_NG3_SimVar.Annunciator_ZoneTempAft: break;

				default:
					// Any other field is logged as "not managed", with the module Type and the
					// field name, and no output is changed.
					OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed",
						false));
					break;
			}
		}

		public override void ManageSimCardDigInputFS2020(BoardPin oPin)
		{
			// oEvt starts at 0, which the final check treats as "no event". uVal defaults to 0 for
			// any path that does not set it.
			PMDGEvents oEvt = 0;
			uint uVal = 0;
			// The generic base handling runs first for every pin, then this switch picks the event
			// code and value for this panel's ids.
			base.ManageSimCardDigInputFS2020(oPin);         //Generic management
			switch (oPin.ConnectedCompID)
			{
				//AIR panel
				case CompDen.BLEED_AIR_APU_DIS_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_RECIRCULATION_FANS;
					// For the pushbuttons and the two-position switches, a low pin (State false)
					// gives 1 and a high pin gives 0.
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				case CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_RIGHT_TEST:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_OVHT_TEST;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				//RECIRC FAN SW
				case CompDen.BLEED_AIR_RECIRC_FAN_LEFT_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_RECIRCULATION_FAN_1;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				case CompDen.BLEED_AIR_RECIRC_FAN_RIGHT_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_RECIRCULATION_FAN_2;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				//BLEED SOURCE SW
				case CompDen.BLEED_AIR_SOURCE_APU_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_BLEEDAPU;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				case CompDen.BLEED_AIR_SOURCE_LEFT_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_BLEED1;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				case CompDen.BLEED_AIR_SOURCE_RIGTH_SW:
					oEvt = PMDGEvents.EVT_OH_PNEUMATIC_BLEED2;
					if (oPin.State == false) uVal = 1;
					else uVal = 0;
					break;
				//PACK SW
				case CompDen.BLEED_AIR_PACK_LEFT_SW:
					oEvt = PMDGEvents.EVT_OH_AIR_COND_PACK_LEFT;
					// Three-position switches get their value from SetValSC_ToggleSW_3P with the
					// pin and 2, the same argument used in the three-position receive calls.
					uVal = SetValSC_ToggleSW_3P(oPin, 2);
					break;
				case CompDen.AIR_CONDITIONAL_PACK_RIGHT_SW:
					oEvt = PMDGEvents.EVT_OH_AIR_COND_PACK_RIGHT;
					uVal = SetValSC_ToggleSW_3P(oPin, 2);
					break;
				//ISOLATION VALVE
				case CompDen.AIR_CONDITIONAL_ISOLATION_VALVE_SW:
					oEvt = PMDGEvents.EVT_OH_AIR_CONDITIONING_ISOLATION_VALVE;
					uVal = SetValSC_ToggleSW_3P(oPin, 2);
					break;
				//Air cond annunciators READ ONLY
				case CompDen.AIR_CONDITIONING_ANNUN_AUTO_FAIL: break;//Aircraft\Systems panel\Air Conditioning Panel/Auto Fail - legacy_AirConditioningPanel
				case CompDen.AIR_CONDITIONING_ANNUN_OFFSCB: break;//Aircraft\Systems panel\Air Conditioning Panel/Off Schedule Descent - legacy_AirConditioningPanel
				case CompDen.AIR_CONDITIONING_ANNUN_MAN: break;//Aircraft\Systems panel\Air Conditioning Panel/Man - legacy_AirConditioningPanel
				case CompDen.AIR_CONDITIONING_ANNUN_WING_BODY_OVERHEAT_LEFT: break;//Aircraft\Systems panel\Pneumatic Annunciator Panel/Wing Body Overheat Left - legacy_OverHeatAnnunciators
				case CompDen.AIR_CONDITIONING_ANNUN_BLIGH_TRIPOFF_LEFT: break;//Aircraft\Systems panel\Pneumatic Bleed Trip Off Annunciator/1 - legacy_BleedTrip
		}
			// Only ids that set oEvt raise OnPmdgEvt, carrying that event and uVal. Ids without a
			// case, and the read-only ones, leave oEvt at 0, so no event is raised.
			if (oEvt != 0) OnPmdgEvt(this, new PmdgEvtArgs(oEvt, uVal));
		}

	}
}
