/*
 * Drives the twelve green LED outputs dig_out19 to dig_out30 of a door annunciator panel from
 * three simulator feeds: an IFly data snapshot, float values pushed by the X-Plane connector, and
 * PMDG FS2020 sim variables. Each feed has its own entry point, but all three pair a given door
 * with the same output, for example the equipment door with dig_out19 and the airstair with
 * dig_out30. IFly values go out through SetExternalLight, while the X-Plane and PMDG paths use
 * SendDigOut. X-Plane values are only acted on while the module is Enabled. Exceptions in the
 * input and PMDG handlers are written to the log rather than passed to the caller.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    public class DOOR_IDC : SimMod_IDC
    {
        public override bool SupportsIFly => true;

        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            // Returns true only when all three conditions hold: the pin's connected component is a
            // selector, its pin denomination is cpd29 or cpd30, and the position is negative. For
            // example, a selector on cpd30 at position -1 gives true, while the same selector at
            // position 0 gives false, as does any LED or non-selector pin.
            return pin.ConnectedCompType == CompType.selector && (pin.ConnectedPinDen == CompPinDen.cpd29 || pin.ConnectedPinDen == CompPinDen.cpd30) && position < 0;
        }

        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            // Unpacks the pin's connected id, type, pin denomination, state and tag and adds this
            // instance's Location, so the static mapper needs no instance to work.
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }

        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            // Returns null for every argument combination, so no IFly panel command is produced
            // from any pin or position on this panel.
            return null;
        }

        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            // The callback forwards each computed lamp state to SetExternalLight, which keeps
            // ApplyIFlyData static and lets it be driven with any receiver of (output id, on/off).
            ApplyIFlyData(Location, data, delegate (CompDen id, bool value)
            {
                SetExternalLight(id, value);
            });
        }

        public static void ApplyIFlyData(ModLoc location, SimDefinitions.IFly.IFlyData? snapshot, Action<CompDen, bool> light)
        {
            // Only location zero updates the lamps; for any other location the method returns
            // before the callback is called, so the lamps keep whatever state they last had.
            if (location != 0)
            {
                return;
            }

            // With a null snapshot, flag is false and every one of the twelve outputs below is
            // switched off. A missing feed therefore darkens the panel instead of freezing it.
            bool flag = snapshot.HasValue;
            // GetValueOrDefault avoids reading .Value on an empty nullable. Because &&
            // short-circuits, Lamp is never evaluated on this default struct when flag is false.
            SimDefinitions.IFly.IFlyData valueOrDefault = snapshot.GetValueOrDefault();
            // Each output from dig_out19 to dig_out30 is set exactly once per call, in ascending
            // id order, so a single snapshot rewrites the whole panel.
            light(CompDen.dig_out19, flag && IFly.IFlyMapping.Lamp(valueOrDefault.EQUIP_Light_Status));
            light(CompDen.dig_out20, flag && IFly.IFlyMapping.Lamp(valueOrDefault.AFT_ENTRY_Light_Status));
            light(CompDen.dig_out21, flag && IFly.IFlyMapping.Lamp(valueOrDefault.LEFT_AFT_OVERWING_Light_Status));
            light(CompDen.dig_out22, flag && IFly.IFlyMapping.Lamp(valueOrDefault.LEFT_FWD_OVERWING_Light_Status));
            light(CompDen.dig_out23, flag && IFly.IFlyMapping.Lamp(valueOrDefault.FWD_ENTRY_Light_Status));
            light(CompDen.dig_out24, flag && IFly.IFlyMapping.Lamp(valueOrDefault.AFT_SERVICE_Light_Status));
            light(CompDen.dig_out25, flag && IFly.IFlyMapping.Lamp(valueOrDefault.RIGHT_AFT_OVERWING_Light_Status));
            light(CompDen.dig_out26, flag && IFly.IFlyMapping.Lamp(valueOrDefault.RIGHT_FWD_OVERWING_Light_Status));
            light(CompDen.dig_out27, flag && IFly.IFlyMapping.Lamp(valueOrDefault.FWD_SERVICE_Light_Status));
            light(CompDen.dig_out28, flag && IFly.IFlyMapping.Lamp(valueOrDefault.AFT_CARGO_Light_Status));
            light(CompDen.dig_out29, flag && IFly.IFlyMapping.Lamp(valueOrDefault.FWD_CARGO_Light_Status));
            light(CompDen.dig_out30, flag && IFly.IFlyMapping.Lamp(valueOrDefault.AIRSTAIR_Light_Status));
        }
        //contructor of the class
        public DOOR_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
           : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Type is included in every log message this class writes, so these lines fix how its
            // entries are labelled.
            Denomination = "Exterior Door Annunciator Lights Panel";
            Type = SimModType.DOOR_IDC;
            ClearSyncro();
        }

        //adding comps of the class
        public override void AddComps()
        {
            // this will add all the output components of the class
            this.AddComp(CompDen.dig_out19, CompType.led, LedType.green_led);
            // All twelve outputs are declared as green LEDs; their ids match the ones written by
            // the IFly, X-Plane and PMDG paths, so adding or renaming a door means changing all
            // four places.
            this.AddComp(CompDen.dig_out20, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out21, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out22, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out23, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out24, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out25, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out26, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out27, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out28, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out29, CompType.led, LedType.green_led);
            this.AddComp(CompDen.dig_out30, CompType.led, LedType.green_led);
        }

        //////////////////////////////////////////////////////////////////////////
        //// XP FUNCS
        //////////////////////////////////////////////////////////////////////////


        /// <summary>
        /// Subscribe X-Plane dataref to be read by X-Plane connector
        /// </summary>
        public override void SubscribeXP()
        {
            
                //Subscribe to the Connector read datarefs
                SubscribeXP(ZiboDataRefs.B738_annunciator_equip_door, 25);
                // All twelve door datarefs are subscribed with the same argument, 25.
                SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_entry, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_aft_entry, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_left_aft_overwing, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_left_fwd_overwing, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_right_aft_overwing, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_right_fwd_overwing, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_aft_service, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_service, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_aft_cargo, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_fwd_cargo, 25);
                SubscribeXP(ZiboDataRefs.B738_annunciator_airstair, 25);
                // Runs after the door subscriptions so the base class can add its own
                // subscriptions as well.
                base.SubscribeXP();
        }


        /// <summary>
        /// Receive data received from X-plane when enabled
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {

        }

        /// <summary>
        /// Receive data received from X-plane when enabled
        /// </summary>
        /// <param name="dataref"></param>
        /// <param name="value"></param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            //Control module if it is enabled
            if (Enabled)
            {

                // Datarefs are matched by these literal names, not by the ZiboDataRefs members
                // used when subscribing. A name that matches no case changes no LED but still
                // reaches the base call below.
                switch (dataref)
                {

                    case "laminar/B738/annunciator/equip_door":  //Door warning
                        {
                            // Any positive value is clamped to 1 before sending; zero and negative
                            // values pass through unchanged. For example, 0.4 becomes 1, 0 stays
                            // 0, and -1 is sent as -1.
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out19, CompType.dig_out, value);
                            break;
                        }
                    // The cases are not in output order: aft_entry drives dig_out20 while
                    // fwd_entry drives dig_out23, mirroring the IFly and PMDG mappings.
                    case "laminar/B738/annunciator/aft_entry":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out20, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/fwd_entry":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out23, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/left_aft_overwing":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out21, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/left_fwd_overwing":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out22, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/fwd_service":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out27, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/aft_service":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out24, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/right_aft_overwing":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out25, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/right_fwd_overwing":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out26, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/aft_cargo":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out28, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/fwd_cargo":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out29, CompType.dig_out, value);
                            break;
                        }
                    case "laminar/B738/annunciator/airstair":
                        {
                            if (value > 0)
                            {
                                value = 1;
                            }
                            SendDigOut(CompDen.dig_out30, CompType.dig_out, value);
                            break;
                        }
                }

                // Called only while Enabled. For a matched dataref the base receives the clamped
                // value (e.g. 1 instead of 0.4); for an unmatched one it receives the raw value.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
        }

        /// <summary>
        /// Receives Gartevo Card value message and resends them to X-Plane
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Enters the body only when the connector exists, the module is Enabled and the
            // connector's local endpoint is not null. Within the shown code, no value is sent to
            // X-Plane from this handler.
            try
            {
                //If XPConnector is initialized
                if (this.moXPConnector != null)
                {
                    //If Module is enabled (via config file)
                    if (Enabled)
                    {
                        //If connector local endpoint is known
                        if (moXPConnector?.LocalEP() != null)
                        {
                            var compId = oPin.ConnectedCompID;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Manage log messages
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1}: {2} / {3}"
                       , Type
                       , "ManageSimCardDigInputXP"
                       , ex.Message
                       , ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Manage module power
        /// </summary>
        /// <param name="value"></param>
        public override void SetModPowerXP(float value)
        {
            try
            {
                // Power handling is left entirely to the base class. Any exception it throws is
                // rethrown to the caller, unlike the input and PMDG handlers in this class, which
                // log instead.
                base.SetModPowerXP(value);

                var power = Power;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void UnSubscribeXP()
        {
            // Adds nothing to the base unsubscription. The twelve door datarefs added in
            // SubscribeXP are not named here.
            base.UnSubscribeXP();
        }

        //////////////////////////////////////////////////////////////////////////
        //// FS2020 FUNCS
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Receive PMDG FS2020 Data, via PMDG SDK and on event, and dispatch them
        /// </summary>
        /// <param name="PMDGData"></param>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                // Only the exact string "1" turns the lamp on. "0", null, an empty string, "2" or
                // "true" all leave boolValue false, so any unexpected text switches the LED off.
                bool boolValue = false;

                if (sVal == "0")
                {
                    boolValue = false;
                }
                else if (sVal == "1")
                {
                    boolValue = true;
                }

                // The base runs before the switch, so base handling also happens for fields that
                // the default case reports as not managed. The AllPmdgData list is not forwarded.
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);

                switch (iField)
                {
                    // The same door-to-output pairing as the IFly and X-Plane paths. Here SRVC
                    // (forward service) maps to dig_out27 and AFT_SRVC maps to dig_out24.
                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_FWD_FLAG:
                        {
                            SendDigOut(CompDen.dig_out23, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_SRVC_FLAG:
                        {
                            SendDigOut(CompDen.dig_out27, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_AIRSTAIR_FLAG:
                        {
                            SendDigOut(CompDen.dig_out30, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_OVWG_L_FWD_FLAG:
                        {
                            SendDigOut(CompDen.dig_out22, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_OVWG_R_FWD_FLAG:
                        {
                            SendDigOut(CompDen.dig_out26, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_CARGO_FWD_FLAG:
                        {
                            SendDigOut(CompDen.dig_out29, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_EQUIP_FLAG:
                        {
                            SendDigOut(CompDen.dig_out19, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_OVWG_L_AFT_FLAG:
                        {
                            SendDigOut(CompDen.dig_out21, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_OVWG_R_AFT_FLAG:
                        {
                            SendDigOut(CompDen.dig_out25, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_CARGO_AFT_FLAG:
                        {
                            SendDigOut(CompDen.dig_out28, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_AFT_FLAG:
                        {
                            SendDigOut(CompDen.dig_out20, CompType.dig_out, boolValue);
                        }
                        break;

                    case PMDG_NG3_SimVar.OVERHEAD_ENTRY_DOOR_AFT_SRVC_FLAG:
                        {
                            SendDigOut(CompDen.dig_out24, CompType.dig_out, boolValue);
                        }
                        break;

                    // Every PMDG field other than the twelve door flags ends here and writes a log
                    // line each time it arrives, so frequent unrelated fields can add many log
                    // entries.
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"

                       , false));
                        break;
                } // switch end
            }
            catch (Exception Exc)
            {
                // Any exception, including one from the base call or SendDigOut, is logged with
                // the module type, method name, message and target site and is not passed to the
                // caller. Outputs already set before the throw stay as they are.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1}: {2} / {3}"
                       , Type
                       , "ReceivePmdgDataFromFS2020Server"
                       , Exc.Message
                       , Exc.TargetSite)
                       , false));
            }
        }

        /// <summary>
        /// Receives Gartevo Card value message and resends them to PMDG FS2020 via PMDG SDK
        /// </summary>
        /// <param name="oPin"></param>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and the method returns before the base call, so the base
                // never receives a null BoardPin from this module.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: null BoardPin received in {1}"
                         , Type, "ManageSimCardDigInputFS2020"), false));
                    return;
                }

                // All handling of a non-null pin is left to the base. Its exceptions are caught
                // and logged below with the same format as the other handlers.
                base.ManageSimCardDigInputFS2020(oPin);
            }
            catch (Exception ex)
            {
                //Manage log messages
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: {1}: {2} / {3}"
                       , Type
                       , "ManageSimCardDigInputFS2020"
                       , ex.Message
                       , ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Manage module sending out FS2020 PMDG related datarefs
        /// </summary>
        /// <param name="miField"></param>
        /// <param name="value"></param>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Passes the incoming field, value and variable list unchanged to
            // ApplyPmdgModulePower, together with the constant false and
            // ELEC_BusPowered_BATTERY_BUS as the fixed field for this panel.
            ApplyPmdgModulePower(
                miField,
                value,
                oListVars2,
                false,
                PMDG_NG3_SimVar.ELEC_BusPowered_BATTERY_BUS);
        }
    }
}
