/*
 * Connects the aft overhead hardware (one two-position service interphone toggle and four lamps:
 * three gear-safe lamps and the cabin altitude horn cutout lamp) to three simulator back ends.
 * AddComps registers the components whose CompDen values every handler below switches on. On the
 * X-Plane path, SubscribeXP requests four datarefs, ReceiveDataFromXplaneServer turns their values
 * into lamp outputs or a switch resync, and ManageSimCardDigInputXP sends a toggle command when
 * the physical switch moves. On the PMDG path, ReceivePmdgDataFromFS2020Server drives the lamps
 * and ManageSimCardDigInputFS2020 raises PMDG events, while the static IFly mappers act only for
 * the Center location.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;

namespace VelneRex.Modules.AFT_Over
{
    //------------------ GartevoFlightSimModule "AFT_Over_Comps"  ---------------------
    // Used to manage the service interphone switch and the gear and altitude horn
    // lights on the aft overhead panel.
    //-------------------------------------------------------------------------------
    public class AFTO_Comps : SimMod_IDC
    {

        public override bool SupportsIFly => true;

        /// <summary>
        /// For switch pins whose denomination is SWITCHOFF or SWITCHON, this returns true only for
        /// a negative position, such as the -1 default that MapIFlyInput uses. Every other pin
        /// returns false.
        /// </summary>
        public override bool ForgetIFlySelector( SimCards.BoardPin pin, int position )
        {
            if( pin.ConnectedCompType == CompType.SWITCH )
                if( pin.ConnectedPinDen == CompPinDen.SWITCHOFF || pin.ConnectedPinDen == CompPinDen.SWITCHON )
                    return position < 0;

            return false;
        }

        /// <summary>
        /// Passes this module's Location and the pin's fields to the static mapper, so the same
        /// mapping can also be used without an instance.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput( SimCards.BoardPin pin, int direction, int position )
        {
            return MapIFlyInput( Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position );
        }

        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput( SimDefinitions.ModLoc location, SimDefinitions.CompDen id, SimDefinitions.CompType type,
                                                                         SimDefinitions.CompPinDen pin, bool state, string tag, int direction = 0, int position = -1 )
        {
            // Any location other than Center gives null, the same result as input that is not
            // mapped.
            if( location != SimDefinitions.ModLoc.Center )
                return null;

            // Only the SWITCHMOVED pin of the interphone switch is mapped, so its SWITCHON and
            // SWITCHOFF pins fall through to null. The value is inverted: state true sends 0 and
            // false sends 1.
            if( id == SimDefinitions.CompDen.SW_AFT_SERVICE_INTERPHONE && type == SimDefinitions.CompType.SWITCH && pin == SimDefinitions.CompPinDen.SWITCHMOVED )
                return IFly.IFlyMapping.Command( "COMMUNICATION_SERVICE_INTERPHONE_SET", state ? 0 : 1, true, 0.0 );

            return null;
        }

        public override void ReceiveIFlyData( SimDefinitions.IFly.IFlyData? data )
        {
            // SetExternalLight is passed as the callback, so the static mapping writes to this
            // module's lamps.
            ApplyIFlyData( Location, data, SetExternalLight );
        }

        public static void ApplyIFlyData( SimDefinitions.ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<SimDefinitions.CompDen, bool> light )
        {
            if( location != SimDefinitions.ModLoc.Center )
                return;

            // A null snapshot still drives all four lamps: valid is false, so each one is set off
            // rather than left in its last state. The default struct lets the field reads below
            // still run.
            var valid = snapshot.HasValue;
            var data = snapshot ?? new SimDefinitions.IFly.IFlyData();
            light( SimDefinitions.CompDen.LED_GEAR_NOSE, valid && IFly.IFlyMapping.Lamp( data.SYS2_NOSE_GEAR_GreenLight_Status ) );
            light( SimDefinitions.CompDen.LED_GEAR_LEFT, valid && IFly.IFlyMapping.Lamp( data.SYS2_LEFT_GEAR_GreenLight_Status ) );
            light( SimDefinitions.CompDen.LED_GEAR_RIGHT, valid && IFly.IFlyMapping.Lamp( data.SYS2_RIGHT_GEAR_GreenLight_Status ) );
            light( SimDefinitions.CompDen.LED_CABIN_ALT_HORN_CUTOUT, valid && IFly.IFlyMapping.Lamp( 0 ) );
        }

        /// <summary>
        /// Passes every dependency to the base class, then sets the module's name and type. Type is
        /// what the PMDG log messages below print.
        /// </summary>
        public AFTO_Comps( CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod,
                          string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null )
                          : base( oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector )
        {
            //DENOMINATION
            Denomination = "Some AFT Overhead Components";
            Type = SimDefinitions.SimModType.AFTOVERHEAD;
        }


        /// <summary>
        /// Registers one two-position toggle and four lamps. These IDs are the keys that the
        /// X-Plane, PMDG and IFly handlers match on.
        /// </summary>
        public override void AddComps()
        {
            AddComp(SimDefinitions.CompDen.SW_AFT_SERVICE_INTERPHONE, SimDefinitions.CompType.SWITCH, SimDefinitions.SwitchType.TOGGLE2P);
            AddComp(SimDefinitions.CompDen.LED_CABIN_ALT_HORN_CUTOUT, SimDefinitions.CompType.LED, SimDefinitions.LedType.TRANSP4);
            AddComp(SimDefinitions.CompDen.LED_GEAR_NOSE, SimDefinitions.CompType.LED, SimDefinitions.LedType.TRANSP1);
            AddComp(SimDefinitions.CompDen.LED_GEAR_LEFT, SimDefinitions.CompType.LED, SimDefinitions.LedType.TRANSP1);
            AddComp(SimDefinitions.CompDen.LED_GEAR_RIGHT, SimDefinitions.CompType.LED, SimDefinitions.LedType.TRANSP1);
        }

        /// <summary>
        /// Subscribes to the three gear-safe datarefs and the interphone switch dataref, then lets
        /// the base class add its own subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_left_gear_safe, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_right_gear_safe, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_annunciator_nose_gear_safe, 25);
            SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_toggle_switch_service_interphone, 25);
            
            base.SubscribeXP();
        }
        /// <summary>
        /// Incoming datarefs are matched against literal path strings, so a case only fires when
        /// the connector reports exactly that path.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                switch (dataref)
                {
                    case "laminar/B738/annunciator/left_gear_safe":
                        // Clamps any positive value to 1 (for example 0.5 becomes 1), while zero
                        // and negative values pass through unchanged.
                        if (value > 0) value = 1;
                        SendDigOut(CompDen.LED_GEAR_LEFT, CompType.LAMP, value);
                        break;
                    case "laminar/B738/annunciator/right_gear_safe":
                        if (value > 0) value = 1;
                        SendDigOut(CompDen.LED_GEAR_RIGHT, CompType.LAMP, value);
                        break;
                    case "laminar/B738/annunciator/nose_gear_safe":
                        if (value > 0) value = 1;
                        SendDigOut(CompDen.LED_GEAR_NOSE, CompType.LAMP, value);
                        break;
                    case "laminar/B738/toggle_switch/service_interphone":
                        // The interphone dataref is not shown on a lamp. Instead, the hardware
                        // switch is reconciled with the simulator value through the same toggle
                        // command that ManageSimCardDigInputXP sends.
                        SyncroHW_Switch2P_WithXplane(
                            CompDen.SW_AFT_SERVICE_INTERPHONE,
                            value,
                            XPGartevoConnector.ZiboCommands.B738_toggle_switch_service_interphone,
                            true
                            );
                        break;

                }
                // The base handler receives every dataref after the switch, including the ones
                // matched above. For gear datarefs it gets the value already clamped to 1.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // An exception from this handler or the base handler is logged with its message,
                // target site and stack trace, and is not rethrown.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception AFTO_Comps: ReceiveDataFromXplaneServer: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true));
            }
        }
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Both the connector and its local endpoint must be non-null; otherwise the switch
                // movement is dropped without a log entry.
                if (moXPConnector != null)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {

                            case CompDen.SW_AFT_SERVICE_INTERPHONE:
                                // The pin's state is not read, so each movement sends the same
                                // toggle command.
                                moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_toggle_switch_service_interphone);
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception AFTO_Comps: ManageSimCardDigInputXP: {0} \r\n {1} \r\n\r\n {2}", ex.Message, ex.TargetSite, ex.StackTrace), true));
            }
        }

        /// <summary>
        /// Only delegates to the base class; the catch rethrows any exception unchanged.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                // Change MODPower
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {                      
            try
            {
                // Only "0" and "1" are recognised. Any other string, such as "2", leaves bVal
                // false and so turns the target lamp off.
                bool bVal = false;
				
                if (sVal == "0") bVal = false;
                else if (sVal == "1") bVal = true;

                // The base class sees every field before the switch below, but without the
                // AllPmdgData list.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {                                                            
                    case PMDG_NG3_SimVar.AftCabinSwitch_ServiceInterphone:
                        // The interphone case does not use sVal; it resynchronises the hardware
                        // toggle with its PMDG event.
                        SyncroSC_ToggleSW_2P(CompDen.SW_AFT_SERVICE_INTERPHONE, PMDGEvents.EVT_OH_AFT_CABIN_SERVICE_INTERPHONE, false, 1);
                        break;
                    case PMDG_NG3_SimVar.OVHD_ALTITUDE_HORN_LIGHT_ON:
                        SendDigOut(CompDen.LED_CABIN_ALT_HORN_CUTOUT, CompType.LAMP, bVal);
                        break;
                    case PMDG_NG3_SimVar.AFT_annunGearSafe_L:
                        SendDigOut(CompDen.LED_GEAR_LEFT, CompType.LAMP, bVal);
                        break;
                    case PMDG_NG3_SimVar.AFT_annunGearSafe_N:
                        SendDigOut(CompDen.LED_GEAR_NOSE, CompType.LAMP, bVal);
                        break;
                    case PMDG_NG3_SimVar.AFT_annunGearSafe_R:
                        SendDigOut(CompDen.LED_GEAR_RIGHT, CompType.LAMP, bVal);
                        break;
                    default:
                        // Fields with no case here are only logged as non-errors, after the base
                        // class has already handled them.
                        OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the AFT Comps. Variable: " + iField.ToString(), false));                       
                        break;
                }
            }
            catch (Exception e)
            {

                // Exceptions are logged with the message and target site only, and are swallowed.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, e.Message, e.TargetSite), false));

            }

        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin) {
            try {
                // sanity check		
                if ( oPin == null ) {
                    // A null pin is logged and ignored before the base handler can run.
                    OnLogMessage( this, new FsLogEventArgs( string.Format( "{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type ), false ) );
                    return;
                }

                // An iEvent of 0 means no event; only the interphone case below sets one, so other
                // pins raise nothing.
                PMDGEvents iEvent    = 0;
                uint       iEventVal = 0;

                base.ManageSimCardDigInputFS2020( oPin );

                switch ( oPin.ConnectedCompID ) {
                    //switches
                    case CompDen.SW_AFT_SERVICE_INTERPHONE:
                        iEvent = PMDGEvents.EVT_OH_AFT_CABIN_SERVICE_INTERPHONE;
                        // The value is inverted: pin State false sends 1 and true sends 0, the
                        // same inversion that MapIFlyInput applies.
                        if ( oPin.State == false ) iEventVal = 1;
                        else iEventVal = 0;
                        break;
                    default:
                        break;
                }
                			
				// only send PMDG events if there's any pending
				if ( iEvent != 0 ) OnPmdgEvt( this, new PmdgEvtArgs( iEvent, iEventVal ) );
            }
            catch ( Exception e )
            {
                // Any exception, including one from the base handler, is logged and is not
                // rethrown.
                OnLogMessage( this, new FsLogEventArgs( String.Format( "Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, e.Message, e.TargetSite ), false ) );
            }
        }
    }
}
