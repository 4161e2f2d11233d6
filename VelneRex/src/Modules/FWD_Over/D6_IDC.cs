/*
 * Connects the anti-ice panel's six toggle switches, its push button, the OVHT control and its
 * indicator LEDs to the simulator. The float handler sends light datarefs to SendDigOut and, for
 * the six switch-position datarefs, unsubscribes and calls SyncroHW_Switch2P_WithXplane with that
 * switch's toggle command, lining the hardware up once. After that, SendXP_Command turns pin
 * changes into simulator commands: one toggle per switch pin change, and for TAT_TEST and the two
 * OVHT pins a command held from the pin reading false until it reads true. The Syncro enum sizes
 * SyncroRequired to seven entries, all true.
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
    /// IDC for Anti-Ice Panel
    /// </summary>
    public class D6_IDC : SimMod_IDC
    {
        /// <summary>
        /// The order here differs from AddComps; only LastItem (7) matters for sizing, one
        /// SyncroRequired entry per value below it, so new values go before LastItem and raise it.
        /// </summary>
        private enum Syncro : byte                                                  // Must have sequential values beginning with 0
        {
            //put syncro values here
            SIDE_L = 0, FWD_L = 1, OVHT = 2, SIDE_R = 3, FWD_R = 4, PROBE_A = 5, PROBE_B = 6, LastItem = 7
        };


        /// <summary>
        /// Constructor
        /// </summary>
        public D6_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector)
            : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Anti-Ice Panel";
            this.Type = SimModType.D6;
            // Receives seven true entries from the loop below, LastItem being 7.
            this.SyncroRequired = new List<bool>();

            //put syncro defaults here
            for (byte n = 0; n < (byte)Syncro.LastItem; n++) this.SyncroRequired.Add(true);
        }


        /// <summary>
        /// AddComps
        /// </summary>
        public override void AddComps()
        {
            // Switch names must match the strings in SendXP_Command and in the float handler's
            // sync calls; LED names must match those given to SendDigOut.
            this.AddComp("SIDE_L", CompType.RotSwitch, 1);
            this.AddComp("FWD_L", CompType.RotSwitch, 1);
            // OVHT is registered with 4 where the other switches use 1; SendXP_Command tells its
            // pins 29 and 30 apart by ConnectedPinDen.
            this.AddComp("OVHT", CompType.RotSwitch, 4);
            this.AddComp("FWD_R", CompType.RotSwitch, 1);
            this.AddComp("SIDE_R", CompType.RotSwitch, 1);
            this.AddComp("PROBE_A", CompType.RotSwitch, 1);
            this.AddComp("PROBE_B", CompType.RotSwitch, 1);
            // The button's pin state drives a held command in SendXP_Command rather than a toggle.
            this.AddComp("TAT_TEST", CompType.PushBut, 1);
            this.AddComp("OVERHEAT_SIDE_L", CompType.Led);
            this.AddComp("OVERHEAT_FWD_L", CompType.Led);
            this.AddComp("OVERHEAT_SIDE_R", CompType.Led);
            this.AddComp("OVERHEAT_FWD_R", CompType.Led);
            // The ON lights are registered with an extra 3, passed as given, unlike the overheat
            // lights above.
            this.AddComp("ON_SIDE_L", CompType.Led, 3);
            this.AddComp("ON_FWD_L", CompType.Led, 3);
            this.AddComp("ON_SIDE_R", CompType.Led, 3);
            this.AddComp("ON_FWD_R", CompType.Led, 3);
            // CAPT_PITOT and FO_PITOT are driven from the pitot datarefs, and the ALPHA lights
            // from the AOA datarefs, in the float handler.
            this.AddComp("CAPT_PITOT", CompType.Led);
            this.AddComp("L_ELEV_PITOT", CompType.Led);
            this.AddComp("L_ALPHA_PITOT", CompType.Led);
            this.AddComp("TEMP_PROBE", CompType.Led);
            this.AddComp("FO_PITOT", CompType.Led);
            this.AddComp("R_ELEV_PITOT", CompType.Led);
            this.AddComp("R_ALPHA_PITOT", CompType.Led);
            this.AddComp("AUX_PITOT", CompType.Led);

        }


        /// <summary>
        /// Subscribe to xplane datarefs (sim events)
        /// </summary>
        public override void SubscribeXP()
        {
            // needs to subscribe for events IN ALPHABETICAL ORDER wuthout use of SUBSCRIBE
            // do this EXCLUSIVELY because o XPNET is asynchronous for subscribe calls but IS SYNCHRONOUS for Set calls

            // outputs

            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_l_side, 25);
            // Each subscribed dataref needs a matching case in the float handler, otherwise it
            // reaches only the base handler.
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_r_side, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_l_fwd, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_r_fwd, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_capt_pitot_off, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_fo_pitot_off, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_ovht_lf, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_ovht_ls, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_ovht_rf, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_window_heat_ovht_rs, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_capt_aoa_off, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_fo_aoa_off, 25);
            // inputs
            Subscribe(ZiboDataRefs.B738_ice_window_heat_l_side_pos, 25);
            // These position datarefs feed the switch sync; the float handler unsubscribes each
            // one as soon as a value for it arrives.
            Subscribe(ZiboDataRefs.B738_ice_window_heat_r_side_pos, 25);
            Subscribe(ZiboDataRefs.B738_ice_window_heat_l_fwd_pos, 25);
            Subscribe(ZiboDataRefs.B738_ice_window_heat_r_fwd_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_capt_probes_pos, 25);
            Subscribe(ZiboDataRefs.B738_toggle_switch_fo_probes_pos, 25);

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
            // The try covers the base call too, so an exception from either is logged and that
            // update is dropped.
            try
            {
                switch (dataref)
                {
                    // Window heat ON datarefs map by side and position: l_side to ON_SIDE_L, r_fwd
                    // to ON_FWD_R and so on, with the float passed unchanged.
                    case ZiboDataRefs.B738_annunciator_window_heat_l_side: SendDigOut("ON_SIDE_L", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_r_side: SendDigOut("ON_SIDE_R", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_l_fwd: SendDigOut("ON_FWD_L", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_r_fwd: SendDigOut("ON_FWD_R", CompType.DigOut, value); break;
                    // In the overheat datarefs the last two letters give side then position:
                    // ovht_lf feeds OVERHEAT_FWD_L and ovht_rs feeds OVERHEAT_SIDE_R.
                    case ZiboDataRefs.B738_annunciator_window_heat_ovht_lf: SendDigOut("OVERHEAT_FWD_L", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_ovht_ls: SendDigOut("OVERHEAT_SIDE_L", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_ovht_rf: SendDigOut("OVERHEAT_FWD_R", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_window_heat_ovht_rs: SendDigOut("OVERHEAT_SIDE_R", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_capt_pitot_off: SendDigOut("CAPT_PITOT", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_fo_pitot_off: SendDigOut("FO_PITOT", CompType.DigOut, value); break;
                    // The AOA datarefs drive the ALPHA lights: capt to L_ALPHA_PITOT, fo to
                    // R_ALPHA_PITOT.
                    case ZiboDataRefs.B738_annunciator_capt_aoa_off: SendDigOut("L_ALPHA_PITOT", CompType.DigOut, value); break;
                    case ZiboDataRefs.B738_annunciator_fo_aoa_off: SendDigOut("R_ALPHA_PITOT", CompType.DigOut, value); break;
                    // Unsubscribing first means this branch handles only the first position value;
                    // the hardware switch is then synced using the same toggle command
                    // SendXP_Command sends for SIDE_L.
                    case ZiboDataRefs.B738_ice_window_heat_l_side_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("SIDE_L", value, ZiboCommands.B738_toggle_switch_window_heat_l_side, true); break;
                    case ZiboDataRefs.B738_ice_window_heat_r_side_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("SIDE_R", value, ZiboCommands.B738_toggle_switch_window_heat_r_side, true); break;
                    case ZiboDataRefs.B738_ice_window_heat_l_fwd_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("FWD_L", value, ZiboCommands.B738_toggle_switch_window_heat_l_fwd, true); break;
                    case ZiboDataRefs.B738_ice_window_heat_r_fwd_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("FWD_R", value, ZiboCommands.B738_toggle_switch_window_heat_r_fwd, true); break;
                    // The probe switches use the _pos command constants both here and in
                    // SendXP_Command, so the two places must be changed together.
                    case ZiboDataRefs.B738_toggle_switch_capt_probes_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("PROBE_A", value, ZiboCommands.B738_toggle_switch_capt_probes_pos, true); break;
                    case ZiboDataRefs.B738_toggle_switch_fo_probes_pos: Unsubscribe(dataref); SyncroHW_Switch2P_WithXplane("PROBE_B", value, ZiboCommands.B738_toggle_switch_fo_probes_pos, true); break;

                }
                // Runs for every float update, matched or not, after any LED or switch handling
                // above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so one failed update does not stop later ones from being
                // processed.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: SendXP_Command: {1} / {2}", Type, ex.Message, ex.TargetSite)));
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

                        switch (oPin.ConnectedCompDen)
                        {
                            // Pin false begins command 53 and pin true ends it, so the command
                            // stays held for as long as the pin reads false.
                            case "TAT_TEST": if (!oPin.State) av.BeginCommand(53); else av.EndCommand(53); break; // tat test push button
                            // Switch pins send one toggle per change, whatever oPin.State is, so
                            // alignment with the simulator relies on the start-up sync.
                            case "SIDE_L": av.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_l_side); break; 
                            case "FWD_L": av.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_l_fwd); break; 
                            // OVHT picks its command by pin number: pin 29 holds 55 and pin 30
                            // holds 54, each begun while the pin reads false and ended when it
                            // reads true; any other pin number sends nothing.
                            case "OVHT":
                                switch (oPin.ConnectedPinDen) // 6.9 I'e tabled this mod because 2 pins are connected to a single command. This causes message Buffer Overflow (-1) from GartevoSmtp.SmtpParse
                                {
                                    case 29: if (!oPin.State) av.BeginCommand(55); else av.EndCommand(55); break;
                                    case 30: if (!oPin.State) av.BeginCommand(54); else av.EndCommand(54); break;
                                }
                                break;
                            case "SIDE_R": av.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_r_side); break; 
                            case "FWD_R": av.SendCommand(ZiboCommands.B738_toggle_switch_window_heat_r_fwd); break; 
                            // Sends the same constant the float handler passes when syncing
                            // PROBE_A.
                            case "PROBE_A": av.SendCommand(ZiboCommands.B738_toggle_switch_capt_probes_pos); break; 
                            case "PROBE_B": av.SendCommand(ZiboCommands.B738_toggle_switch_fo_probes_pos); break; 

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
