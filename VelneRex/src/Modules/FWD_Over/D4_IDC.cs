/*
 * Links the hydraulic panel's four switches and six warning LEDs to the simulator in both
 * directions. Light datarefs arrive in the float handler and go to SendDigOut; switch-position
 * datarefs are unsubscribed on arrival and handed to SyncroHW_Switch2P_WithXplane with that
 * switch's toggle command, lining the hardware up with the simulator. After that, each switch pin
 * change reaches SendXP_Command, which sends the same toggle command. The Syncro enum sizes
 * SyncroRequired to four entries, all true at construction.
 */
using System;
using System.Collections.Generic;
using Gartevo.Events;
using Gartevo.SmtpGlobals;
using GartevoComponents;
using SimCards;
using XPGartevoConnector;

namespace VelneRex.Modules.FWD_Over
{
    /// <summary>
    /// IDC for Hydraulic Panel
    /// </summary>
    public class D4_IDC : SimMod_IDC
    {
        /// <summary>
        /// Values must run 0 to LastItem-1 without gaps because the constructor adds one
        /// SyncroRequired entry per value below LastItem; a new switch goes before LastItem, which
        /// then rises by one.
        /// </summary>
        private enum Syncro : byte                                                  // Must have sequential values beginning with 0
        {
            //put syncro values here
            ENG1 = 0, ELEC2 = 1 , ELEC1 = 2 , ENG2 = 3, LastItem = 4
        };


        /// <summary>
        /// Constructor
        /// </summary>
        public D4_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector)
            : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Hydraulic Panel";
            this.Type = SimModType.D4;
            // Filled below with LastItem (4) entries, all true, one for each of ENG1, ELEC2, ELEC1
            // and ENG2.
            this.SyncroRequired = new List<bool>();

            //put syncro defaults here
            for (byte n = 0; n < (byte)Syncro.LastItem; n++) this.SyncroRequired.Add(true);
        }


        /// <summary>
        /// AddComps
        /// </summary>
        public override void AddComps()
        {
            // Switch names must match the strings in SendXP_Command and in the sync calls of the
            // float handler; LED names must match those given to SendDigOut.
            this.AddComp("ENG1", CompType.RotSwitch, 1);
            this.AddComp("ENG2", CompType.RotSwitch, 1);
            this.AddComp("ELEC1", CompType.RotSwitch, 1);
            this.AddComp("ELEC2", CompType.RotSwitch, 1);
            this.AddComp("LOW_PRESS_ENG1", CompType.Led);
            this.AddComp("LOW_PRESS_ELEC2", CompType.Led);
            this.AddComp("OVERHEAT_ELEC2", CompType.Led);
            this.AddComp("LOW_PRESS_ENG2", CompType.Led);
            this.AddComp("LOW_PRESS_ELEC1", CompType.Led);
            this.AddComp("OVERHEAT_ELEC1", CompType.Led);
        }


        /// <summary>
        /// Subscribe to xplane datarefs (sim events)
        /// </summary>
        public override void SubscribeXP()
        {
            // needs to subscribe for events IN ALPHABETICAL ORDER wuthout use of SUBSCRIBE
            // do this EXCLUSIVELY because o XPNET is asynchronous for subscribe calls but IS SYNCHRONOUS for Set calls

            // outputs

            Subscribe(ZiboDataRefs.B738_annunciator_hyd_el_press_a, 25);
            // Each dataref here needs a case in the float handler to reach an LED; otherwise it
            // only reaches the base handler.
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_el_press_b, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_press_a, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_hyd_press_b, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_el_hyd_ovht_1, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_el_hyd_ovht_2, 25);
            // inputs
            Subscribe(ZiboDataRefs.B738_toggle_switch_hydro_pumps1_pos, 25);
            // The float handler unsubscribes each of these position datarefs as soon as a value
            // for it arrives.
            Subscribe(ZiboDataRefs.B738_toggle_switch_hydro_pumps2_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps1_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps2_pos, 25);

            // The base class subscriptions are requested after this panel's own.
            base.SubscribeXP();
        }


        /// <summary>
        /// Process event from Xplane
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(String dataref, String value)
        {
            // String-valued updates are dropped here and, unlike the float overload, never reach
            // the base handler.
            switch (dataref)
            {
                default: break;
            }
        }


        /// <summary>
        /// Process event from Xplane
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(String dataref, float value)
        {
            // The try covers the base call as well, so an exception from either is logged and that
            // update is dropped.
            try
            {
                switch (dataref)
                {
                    // For the electric-pump pressure lights, letter A maps to ELEC2 and B to ELEC1
                    // (hyd_el_press_a feeds LOW_PRESS_ELEC2), while the overheat datarefs keep
                    // their numbers: ovht_1 feeds OVERHEAT_ELEC1.
                    case ZiboDataRefs.B738_annunciator_hyd_el_press_a: SendDigOut("LOW_PRESS_ELEC2", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_hyd_el_press_b: SendDigOut("LOW_PRESS_ELEC1", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_hyd_press_a : SendDigOut("LOW_PRESS_ENG1", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_hyd_press_b: SendDigOut("LOW_PRESS_ENG2", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_el_hyd_ovht_1 : SendDigOut("OVERHEAT_ELEC1", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_el_hyd_ovht_2 : SendDigOut("OVERHEAT_ELEC2", CompType.DigOut, value); break;
                    // Unsubscribe runs before the sync, so later changes of this position no
                    // longer arrive here; the hardware ENG1 switch is lined up from this one value
                    // using the same toggle command SendXP_Command sends for ENG1.
                    case ZiboDataRefs.B738_toggle_switch_hydro_pumps1_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("ENG1", value, ZiboCommands.B738_toggle_switch_hydro_pumps1, true); break;
                    case ZiboDataRefs.B738_toggle_switch_hydro_pumps2_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("ENG2", value, ZiboCommands.B738_toggle_switch_hydro_pumps2, true); break;
                    // The simulator's electric pump 1 position syncs the ELEC2 switch using the
                    // pump 1 command. This is the same cross-wiring as SendXP_Command, so both
                    // must be changed together.
                    case ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps1_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("ELEC2", value, ZiboCommands.B738_toggle_switch_electric_hydro_pumps1, true); break;
                    // ELEC1 is synced from electric pump 2 and its command, the mirror of the
                    // ELEC2 case above.
                    case ZiboDataRefs.B738_toggle_switch_electric_hydro_pumps2_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("ELEC1", value, ZiboCommands.B738_toggle_switch_electric_hydro_pumps2, true); break;
                }
                // Runs for every float update, matched or not, after any LED or switch handling
                // above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // Logs the panel type, message and failing method; the update is then lost but
                // later ones are still processed.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }


        /// <summary>
        /// Send data to Xplane
        /// </summary>
        public override void SendXP_Command(BoardPin oPin)
        {
            try
            {
                // If the connector or its local endpoint is null, the pin change is ignored
                // without logging.
                if (av != null)
                {
                    if (av.LocalEP() != null)
                    {

                        // The command sent does not depend on oPin.State: each switch pin change
                        // sends one toggle, so keeping hardware and simulator aligned relies on
                        // the sync done when the position datarefs first arrived.
                        switch (oPin.ConnectedCompDen)
                        {
                            case "ENG1": av.SendCommand(ZiboCommands.B738_toggle_switch_hydro_pumps1); break; // out 0 - eng 1
                            case "ENG2": av.SendCommand(ZiboCommands.B738_toggle_switch_hydro_pumps2); break; // out 1 - eng 2
                            case "ELEC1": av.SendCommand(ZiboCommands.B738_toggle_switch_electric_hydro_pumps2); break; // out 2 - elec 2
                            case "ELEC2": av.SendCommand(ZiboCommands.B738_toggle_switch_electric_hydro_pumps1); break; // out 3 - elec 1
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so a failed command does not reach the caller.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: SendXP_Command: {1} / {2}", Type, ex.Message, ex.TargetSite)));
            }
        }


        /// <summary>
        /// Process Power On event
        /// </summary>
        public override void PowerOn(float value)
        {
            try
            {
                // The Power == 1 branch below is empty, so power-on here does only what the base
                // does.
                base.PowerOn(value);

                // syncro settings must go after base.powerOn statement
                if (this.Power == 1)
                {

                }
            }
            catch (Exception ex)
            {
                // Unlike the send and receive methods, a failure here goes back to the caller
                // instead of being logged.
                throw ex;
            }
        }


        /// <summary>
        /// Close pending COM Port activity
        /// </summary>
        public override void Close()
        {
            // Closing is left entirely to the base class.
            base.Close();
        }
    }
}
