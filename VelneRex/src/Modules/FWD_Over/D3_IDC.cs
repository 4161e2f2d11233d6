/*
 * Drives the annunciator panel's twelve indicator LEDs from simulator values. AddComps registers
 * one LED per indicator, SubscribeXP requests the matching annunciator datarefs, and each float
 * update is routed by dataref to SendDigOut under that LED's name. The component name string is
 * the only link between registration and output, so renaming it in one place alone stops that
 * light. The panel has no switch pins mapped to commands and no syncro entries, so SendXP_Command
 * and PowerOn do nothing beyond their guards and base calls.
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
    /// IDC for Annunciator Panel
    /// </summary>
    public class D3_IDC : SimMod_IDC
    {
        /// <summary>
        /// LastItem doubles as the count of syncro entries; with no values before it, that count is
        /// 0.
        /// </summary>
        private enum Syncro : byte                                                  // Must have sequential values beginning with 0
        {
            //put syncro values here
            LastItem = 0
        };


        /// <summary>
        /// Constructor
        /// </summary>
        public D3_IDC(Aircraft iSimMod, IdcModCfg oIdcMod, String sRef, SimMod_SCEth oFatherEthMod,
            XPlaneConnector oXPConnector)
            : base(iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Annunciator Panel";
            this.Type = SimModType.D3;
            // Left empty, since LastItem is 0 and there are no syncro defaults to add.
            this.SyncroRequired = new List<bool>();
        }


        /// <summary>
        /// AddComps
        /// </summary>
        public override void AddComps()
        {
            // Each name registered here must match, character for character, the name SendDigOut
            // is given in the float handler; that string is how a dataref reaches its LED.
            this.AddComp("EQUIP", CompType.Led);
            this.AddComp("AFT_ENTRY", CompType.Led);
            this.AddComp("LEFT_AFT_OVERWING", CompType.Led);
            this.AddComp("LEFT_FWD_OVERWING", CompType.Led);
            this.AddComp("FWD_ENTRY", CompType.Led);
            this.AddComp("AFT_SERVICE", CompType.Led);
            this.AddComp("RIGHT_AFT_OVERWING", CompType.Led);
            this.AddComp("RIGHT_FWD_OVERWING", CompType.Led);
            this.AddComp("FWD_SERVICE", CompType.Led);
            this.AddComp("AFT_CARGO", CompType.Led);
            this.AddComp("FWD_CARGO", CompType.Led);
            this.AddComp("AIR_STAIR", CompType.Led);
        }


        /// <summary>
        /// Subscribe to xplane datarefs (sim events)
        /// </summary>
        public override void SubscribeXP()
        {
            // needs to subscribe for events IN ALPHABETICAL ORDER wuthout use of SUBSCRIBE
            // do this EXCLUSIVELY because o XPNET is asynchronous for subscribe calls but IS SYNCHRONOUS for Set calls

            // outputs

            Subscribe(ZiboDataRefs.B738_annunciator_equip_door, 25);
            // Every dataref subscribed here needs a case in the float handler, otherwise its
            // updates are passed only to base.ReceiveDataFromXplaneServer.
            Subscribe(ZiboDataRefs.B738_annunciator_fwd_entry, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_aft_entry, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_left_aft_overwing, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_left_fwd_overwing, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_right_aft_overwing, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_right_fwd_overwing, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_aft_service, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_fwd_service, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_aft_cargo, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_fwd_cargo, 25);
            Subscribe(ZiboDataRefs.B738_annunciator_airstair, 25);

            // The base class subscriptions are requested after this panel's own list.
            base.SubscribeXP();
        }


        /// <summary>
        /// Process event from Xplane
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(String dataref, String value)
        {
            // String-valued updates stop here: the only branch is default and, unlike the float
            // overload, the base handler is not called.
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
            switch (dataref)
            {
                // The float value is forwarded unchanged; e.g. an update of 1 on the equipment
                // door dataref goes to SendDigOut as 1 for EQUIP, and a later 0 goes through as 0.
                case ZiboDataRefs.B738_annunciator_equip_door: SendDigOut("EQUIP", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_aft_entry: SendDigOut("AFT_ENTRY", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_left_aft_overwing: SendDigOut("LEFT_AFT_OVERWING", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_left_fwd_overwing: SendDigOut("LEFT_FWD_OVERWING", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_fwd_entry: SendDigOut("FWD_ENTRY", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_aft_service: SendDigOut("AFT_SERVICE", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_right_aft_overwing: SendDigOut("RIGHT_AFT_OVERWING", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_right_fwd_overwing: SendDigOut("RIGHT_FWD_OVERWING", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_fwd_service: SendDigOut("FWD_SERVICE", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_aft_cargo: SendDigOut("AFT_CARGO", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_fwd_cargo: SendDigOut("FWD_CARGO", CompType.DigOut, value); break;
                case ZiboDataRefs.B738_annunciator_airstair: SendDigOut("AIR_STAIR", CompType.DigOut, value); break;
            }
            // Runs for every float update, matched or not, so the base class still sees each
            // dataref after the LED has been set.
            base.ReceiveDataFromXplaneServer(dataref, value);
        }


        /// <summary>
        /// Send data to Xplane
        /// </summary>
        public override void SendXP_Command(BoardPin oPin)
        {
            try
            {
                // If the connector or its local endpoint is null, the method returns without
                // sending or logging anything.
                if (av != null)
                {
                    if (av.LocalEP() != null)
                    {

                        // No component names are listed, so no pin change on this panel produces a
                        // simulator command.
                        switch (oPin.ConnectedCompDen)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the panel type, message and failing method, then
                // swallowed so the caller carries on.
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
                // The Power == 1 branch below is empty, so on this panel power-on does only what
                // the base does.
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
