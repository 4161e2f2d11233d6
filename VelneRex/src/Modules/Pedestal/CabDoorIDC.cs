/*
 * Binds a pedestal panel module to three simulator back ends: a guarded two-position switch
 * (CAB_COVER), a three-position selector (CabDoor_sel) and two yellow LEDs. For IFly, static
 * mapping methods turn hardware pin changes into named panel commands and set the LEDs from a data
 * snapshot. For X-Plane, dataref updates drive the LEDs and a one-time reconciliation of the
 * hardware switch and cover with the simulator. That reconciliation uses the cached fields
 * dcCover, dcSW and mbCover, which UnSubscribeXP resets. For FS2020, SimVar updates drive the LEDs
 * and push the simulator selector toward the hardware position, while pin changes become events
 * with numeric values.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class CabDoorIDC : SimMod_IDC
    {
		#region iFly

	    /// <summary>
	    /// Handles only the selector, and only when a pin reports state false. Each of its three
	    /// pins maps to a GENERAL_DOOR_LOCK_SET value: CAB_COVER1_ON to 0, CAB_COVER0_ON to 1 and
	    /// CAB_COVER2_ON to 2. Any other component, type or pin yields null.
	    /// </summary>
	    private static IFlyPanelCommand MapAdditionalIFlyInput(
		    ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state,
		    string tag, int direction, int position)
	    {
		    if (id != CompDen.CabDoor_sel || type != CompType.SELECTOR || state)
			    return null;

		    if (pin == CompPinDen.CAB_COVER1_ON)
			    return IFlyMapping.Command("GENERAL_DOOR_LOCK_SET", 0, true);
		    if (pin == CompPinDen.CAB_COVER0_ON)
			    return IFlyMapping.Command("GENERAL_DOOR_LOCK_SET", 1, true);
		    if (pin == CompPinDen.CAB_COVER2_ON)
			    return IFlyMapping.Command("GENERAL_DOOR_LOCK_SET", 2, true);

		    return null;
	    }

		public override bool SupportsIFly => true;
        /// <summary>
        /// Returns true only for a switch-typed pin wired to CAB_COVER1_ON or CAB_COVER0_ON with a
        /// negative position, such as the default -1 used by MapIFlyInput. Every other pin, and any
        /// position of zero or more, returns false.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
		{
			if (pin.ConnectedCompType == CompType.SWITCH &&
			    (pin.ConnectedPinDen == CompPinDen.CAB_COVER1_ON || pin.ConnectedPinDen == CompPinDen.CAB_COVER0_ON))
			{
				return position < 0;
			}
			return false;
		}

        /// <summary>
        /// Unpacks the pin into the static mapper, so the same mapping can be called without a
        /// module instance.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
	    {
		    return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen,
			    pin.State, pin.Tag, direction, position);
	    }

		/// <summary>
		/// Returns null for any location other than ModLoc.Panels. The override switch sends its
		/// state as 1 or 0, and everything else falls through to the selector mapping.
		/// </summary>
		public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type,
			CompPinDen pin, bool state, string tag,
			int direction = 0, int position = -1)
		{
			if (location != ModLoc.Panels)
				return null;
			if (id == CompDen.CAB_COVER && type == CompType.SWITCH && pin == CompPinDen.OVERRIDE1_ON)
				return IFlyMapping.Command("FLTCTRL_STAB_TRIM_OVERRIDE_SET", state ? 1 : 0, true, 1d);

			return MapAdditionalIFlyInput(location, id, type, pin, state, tag, direction, position);
		}

	    public override void ReceiveIFlyData(IFlyData? data)
	    {
		    ApplyIFlyData(Location, data, SetExternalLight);
	    }

	    /// <summary>
	    /// A null snapshot still yields a default struct from GetValueOrDefault, so reading its
	    /// fields is harmless. Because on is false in that case, both LEDs are switched off rather
	    /// than left at their last state.
	    /// </summary>
	    public static void ApplyIFlyData(ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
	    {
		    if (location != ModLoc.Panels)
			    return;
		    var on = snapshot.HasValue;
		    var s = snapshot.GetValueOrDefault();
		    light(CompDen.CabDoor_lock, on && IFlyMapping.Lamp(s.AUTO_UNLK_Light_Status));
		    light(CompDen.CabUnlock, on && IFlyMapping.Lamp(s.LOCK_FAIL_Light_Status));
	    }

		#endregion iFly

		#region Declaration

		/// <summary>
		/// Last cover position from X-Plane, with any positive value stored as 1. The value -1
		/// means no cover update has arrived since construction or unsubscribe.
		/// </summary>
		private float dcCover;
        /// <summary>
        /// Stays true until the first cover update has been handled, which limits the
        /// cover-triggered switch sync to that first update.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last switch position from X-Plane; -1 means none has arrived yet.
        /// </summary>
        private float dcSW;

        /// <summary>
        /// Starts all three caches in their unknown state, the same state UnSubscribeXP restores.
        /// </summary>
        public CabDoorIDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Cab Door";
            Type = SimModType.CAB_DOOR;
            dcSW = -1f;
            dcCover = -1f;
            mbCover = true;
        }
        #endregion

        /// <summary>
        /// Registers the components that the input and output handlers below address by CompDen.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.CAB_COVER, CompType.SWITCH, SwitchType.STANDARD);
            AddComp(CompDen.CabDoor_sel, CompType.SELECTOR, RotaryType.STANDARD);
            AddComp(CompDen.CabDoor_lock, CompType.LED, LedType.YEL);
            AddComp(CompDen.CabUnlock, CompType.LED, LedType.YEL);
        }

        public override void SubscribeXP()
        {
            SubscribeXP(ZiboDataRefs.B738_annunciator_door_lock_fail, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_door_auto_unlk, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_flt_dk_door, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_stab_trim_overide_cover_pos, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_stab_trim_overide_pos, 25);
	        base.SubscribeXP();
        }

        /// <summary>
        /// Text values are ignored; every dataref subscribed here is handled through the float
        /// overload.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
	        try
	        {
		        // Returns before the base call as well, so when the module is disabled the base
		        // class sees no data either.
		        if (!Enabled)
			        return;
		        switch (dataref)
		        {
			        case ZiboDataRefs.B738_toggle_switch_stab_trim_overide_cover_pos:
				        if (value > 0f)
					        dcCover = 1f;
				        else
					        dcCover = value;
				        // Whichever of the cover and switch updates arrives second triggers one
				        // hardware sync. Suppose the switch came first with 0: a first cover
				        // update of 0.5 stores dcCover = 1 and syncs with switch 0 and the raw
				        // cover 0.5. Later cover updates only refresh dcCover, because mbCover is
				        // then false.
				        if (dcSW > -1f && mbCover)
					        SyncroHW_Switch2P_WithXplane(CompDen.CAB_COVER, dcSW,
						        ZiboCommands.B738_toggle_switch_stab_trim_overide, value,
						        ZiboCommands.B738_toggle_switch_stab_trim_overide_cover, true);
				        mbCover = false;

				        break;

			        case ZiboDataRefs.B738_toggle_switch_stab_trim_overide_pos:
				        // Syncs only when the cover is already known and no switch value has been
				        // stored yet. Since dcSW is set right after, this runs at most once per
				        // subscription.
				        if (dcCover > -1f && dcSW == -1f)
					        SyncroHW_Switch2P_WithXplane(CompDen.CAB_COVER, value,
						        ZiboCommands.B738_toggle_switch_stab_trim_overide, dcCover,
						        ZiboCommands.B738_toggle_switch_stab_trim_overide_cover, true);
				        dcSW = value;
				        break;

			        case ZiboDataRefs.B738_annunciator_door_lock_fail:
				        // The annunciator float is passed straight to the LED output.
				        SendDigOut(CompDen.CabUnlock, CompType.ELED, value);
				        break;

			        case ZiboDataRefs.B738_annunciator_door_auto_unlk:
				        SendDigOut(CompDen.CabDoor_lock, CompType.ELED, value);
				        break;
		        }

		        // Every dataref, whether handled above or not, also reaches the base class.
		        base.ReceiveDataFromXplaneServer(dataref, value);
	        }
	        catch (Exception ex)
	        {
		        OnLogMessage(this,
			        new FsLogEventArgs(
				        $"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
	        }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
	    {
		    try
		    {
			    // Input is dropped when there is no connector, the module is disabled, or the
			    // connector has no local endpoint.
			    if (moXPConnector == null)
				    return;
			    if (!Enabled)
				    return;
			    if (moXPConnector?.LocalEP() == null)
				    return;

			    switch (oPin.ConnectedCompID)
			    {
				    case CompDen.CAB_COVER:
					    // Sends the switch position together with the cached cover position, so
					    // the command pair reflects whether the guard is open.
					    SendXP_SW2P_Pos(oPin, ZiboCommands.B738_toggle_switch_stab_trim_overide, dcCover,
						    ZiboCommands.B738_toggle_switch_stab_trim_overide_cover);
					    break;

				    case CompDen.CabDoor_sel:

					    switch (oPin.ConnectedPinDen)
					    {
						    case CompPinDen.CAB_COVER1_ON:

							    // State false begins the command and true ends it, so the command
							    // stays active while the selector is held here. CAB_COVER0_ON has
							    // no case, so that position sends nothing.
							    if (oPin.State == false)
								    moXPConnector?.BeginCommand(ZiboCommands.laminar_B738_buttons_cabin_doorPB_ups);
							    else
								    moXPConnector?.EndCommand(ZiboCommands.laminar_B738_buttons_cabin_doorPB_ups);

							    break;

						    case CompPinDen.CAB_COVER2_ON:

							    if (oPin.State == false)
								    moXPConnector?.BeginCommand(ZiboCommands.laminar_B738_buttons_cabin_doorPB_downs);
							    else
								    moXPConnector?.EndCommand(ZiboCommands.laminar_B738_buttons_cabin_doorPB_downs);

							    break;
					    }

					    break;
			    }
		    }
		    catch (Exception ex)
		    {
			    OnLogMessage(this,
				    new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
		    }
	    }

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        /// <summary>
        /// Resets the caches after the base unsubscribe, so the next subscription repeats the
        /// one-time sync.
        /// </summary>
        public override void UnSubscribeXP()
        {
	        base.UnSubscribeXP();
			dcSW = -1f;
            dcCover = -1f;
            mbCover = true;
        }

		public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
		{
            try
            {
	            // Only "0" and "1" set bVal; any other text leaves it false, which turns an LED
	            // off.
	            bool bVal = false;

                if (sVal == "0")
                    bVal = false;
                else if (sVal == "1")
                    bVal = true;

                // Base handling runs before this module's own cases, and is called without the
                // AllPmdgData list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

				switch (iField)
                {
                    case PMDG_NG3_SimVar.PED_FltDkDoorOverride:
                        SyncroSC_ToggleSW_WithGuard2P(CompDen.CAB_COVER, PMDGEvents.EVT_OVHD_TRIM_OVERRIDE_GUARD, PMDGEvents.EVT_OVHD_TRIM_OVERRIDE_GUARD_OPEN, false, true);
                        break;

                    case PMDG_NG3_SimVar.PED_FltDkDoorSel:
		                SyncFlightDeckDoorSelector(sVal);
		                break;

                    case PMDG_NG3_SimVar.PED_FltDkDoorUnlocked:
                        SendDigOut(CompDen.CabDoor_lock, CompType.ELED, bVal);
                        break;

                    case PMDG_NG3_SimVar.PED_FltDkDoorLockFault:
                        SendDigOut(CompDen.CabUnlock, CompType.ELED, bVal);
                        break;

                    default:
                        // Variables with no case here are logged rather than dropped silently.
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                        break;
                }
            }
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		private void SyncFlightDeckDoorSelector(string sVal)
		{
			// Accepts only values 0 to 3; text that fails to parse or exceeds 3 is logged and
			// ignored.
			if (!byte.TryParse(sVal, out var value) || value > 3)
			{
				OnLogMessage(this, new FsLogEventArgs($"{Type}: invalid PED_FltDkDoorSel value '{sVal}'", false));
				return;
			}

			// Value 1 has no matching hardware position, so it is left as is.
			if (value == 1)
				return;

			var pCab = FindComponent(CompDen.CabDoor_sel, CompType.SELECTOR);
			var pLocked = pCab?.FindPinON();
			if (pLocked == null)
				return;

			uint want;
			switch (pLocked.Den)
			{
				case CompPinDen.CAB_COVER1_ON:
					want = 0u;
					break;
				case CompPinDen.CAB_COVER0_ON:
					want = 2u;
					break;
				case CompPinDen.CAB_COVER2_ON:
					want = 3u;
					break;
				default:
					return;
			}

			// The hardware's active pin gives the wanted value. For example, hardware on
			// CAB_COVER2_ON wants 3, so a simulator value of 0 sends the selector event with 3. If
			// no pin is on, or its pin is unknown, nothing is sent.
			if (want != value)
				OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_CAB_PRESS_AUTO_SELECTOR, want));
		}

		public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
		{
            try
            {
                if (oPin == null)
                {
	                OnLogMessage(this, new FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020", false));
	                return;
                }

                // An evt of 0 means no event; only values above 0 are sent at the end.
                PMDGEvents evt = 0;
                uint uVal = 0;

                base.ManageSimCardDigInputFS2020(oPin);
                switch (oPin.ConnectedCompID)
                {
                    case CompDen.CAB_COVER:
                        // Opening the guard (State false) sends the guard event with 1 and then
                        // queues GUARD_OPEN with 1. Closing it sends only the guard event with 0.
                        if (oPin.State == false)
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_TRIM_OVERRIDE_GUARD, 1));
                            uVal = 1;
                            evt = PMDGEvents.EVT_OVHD_TRIM_OVERRIDE_GUARD_OPEN;
                        }
                        else
                        {
                            OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_TRIM_OVERRIDE_GUARD, 0)); 
                            uVal = 0;
                        }
                        break;

                    case CompDen.CabDoor_sel:                       
                        // Only a pin turning on (State false) sends an event. It uses the same
                        // 0/2/3 pin mapping as SyncFlightDeckDoorSelector, and an unknown pin
                        // clears evt so nothing is sent.
                        if (oPin.State == false)
                        {
                            evt = PMDGEvents.EVT_OVHD_CAB_PRESS_AUTO_SELECTOR;
                            switch (oPin.ConnectedPinDen)
                            {
                                case CompPinDen.CAB_COVER1_ON:
                                    uVal = 0u;
                                    break;
                                case CompPinDen.CAB_COVER0_ON:
                                    uVal = 2u;
                                    break;
                                case CompPinDen.CAB_COVER2_ON:
                                    uVal = 3u;
                                    break;
                                default:
                                    evt = 0;
                                    break;
                            }
                        }
                        break;
                }

                if (evt > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(evt, uVal));
            }
			catch (Exception ex)
			{
				OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {ex.Message} / {ex.TargetSite}", false));
			}
		}

		public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Delegates power handling, naming PED_FwdOvhdFltDkDoors as this module's power
            // variable.
            ApplyPmdgModulePower(miField, value, oListVars2, false, PMDG_NG3_SimVar.PED_FwdOvhdFltDkDoors);
        }
    }
}
