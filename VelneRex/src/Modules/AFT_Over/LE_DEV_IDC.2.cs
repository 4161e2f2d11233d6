/*
 * Drives a leading-edge devices annunciator panel that has one reversible pushbutton input and
 * thirty-two LED outputs, fed either by an X-Plane connection or by a PMDG data stream. AddComps
 * registers the components, SubscribeXP requests four datarefs, and ReceiveDataFromXplaneServer
 * turns incoming float values into SendDigOut calls that switch fixed groups of LEDs on or off.
 * The pushbutton goes out through ManageSimCardDigInputXP as a connector command plus direct LED
 * writes, or through ManageSimCardDigInputFS2020 as a PMDG event. Several datarefs write to
 * overlapping LED groups, so the panel shows whatever the most recently handled update set. The
 * X-Plane handlers act only while Enabled is true; the FS2020 paths shown here do not check it.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimCards;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// The LED outputs fall into fixed groups that the handlers always switch together: 1–4 with
    /// 17–20, 5–8 with 21–24, 13, 15, 29 and 31, 9–12 with 25–28, and 14, 16, 30 and 32. The last
    /// two groups make up the twelve outputs registered as amber-or-green; the other twenty are
    /// amber only.
    /// </summary>
    public class LE_DEV_IDC : SimMod_IDC
    {

        #region Constructor

        /// <summary>
        /// All arguments go straight to the SimMod_IDC base. The body only fixes the display name
        /// and the module type, and Type is the value that appears in every exception log line this
        /// class writes.
        /// </summary>
        public LE_DEV_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "LE Devices Panel";
            Type = SimModType.SIM_MOD_LE_DEV_IDC;
        }

        #endregion

        #region Methods

        public override void AddComps()
        {
            // The only input. Both pushbutton handlers react only to pins whose ConnectedCompID
            // matches this denomination, so any other pin routed to this module is ignored here.
            AddComp(CompDen.CMD_LE_DEVICES, CompType.CT_DIG_IN, PushbuttonType.PSB_REVERSIBLE);

            // Outputs 1–8 and 17–24 are amber only. In the ratio handler, 1–4 and 17–20 light only
            // at a ratio of exactly 1.0. Outputs 5–8 and 21–24 follow the extend annunciator and
            // the exactly-0.5 ratio case.
            AddComp(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            // 9–12 are amber-or-green. Together with 14, 16 and their partners 25–28, 30 and 32,
            // they form the twelve outputs driven by the transit annunciator.
            AddComp(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            // 13 and 15, with their partners 29 and 31, are amber only. They are shared by the
            // extend annunciator and by three ratio bands, so they end up lit for any ratio from
            // exactly 0.5 up to exactly 1.0.
            AddComp(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);

            // Outputs 17–32 repeat the 1–16 pattern of LED types one for one. Every handler writes
            // each output together with its partner sixteen higher, so the two halves always show
            // the same state.
            AddComp(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
            AddComp(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, LedType.LED_AMBER);
            AddComp(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, LedType.LED_AMBER_OR_GREEN);
        }

        public override void SubscribeXP()
        {
            // The two annunciator datarefs are copied onto their LED groups as they arrive,
            // without any banding. Each SubscribeXP call passes the same argument, 25.
            SubscribeXP(ZiboDataRefs.B738_annunciator_slats_transit, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_slats_extend, 25);

            // slat1 deploy ratio is subscribed but has no case in the float handler, so its
            // updates reach only the base handler. slat2 deploy ratio is the one split into bands.
            SubscribeXP(ZiboDataRefs.flightmodel2_controls_slat1_deploy_ratio, 25);
            SubscribeXP(ZiboDataRefs.flightmodel2_controls_slat2_deploy_ratio, 25);
            // The base overload is called after this module's own subscriptions are in place.
            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued updates are ignored entirely. Nothing is forwarded, so the base class does
        /// not see them either.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }
        /// <summary>
        /// Converts numeric dataref updates into LED states. Outputs are written one SendDigOut at
        /// a time, so the ratio and annunciator cases overwrite each other's LEDs and the last
        /// update handled wins. The base handler runs afterwards for every dataref, handled or not.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // When the module is disabled, nothing is sent and the base handler is skipped
                // too.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // The slat2 ratio is split into five bands by exact float comparisons:
                        // exactly 1.0; above 0.5 and below 1.0; exactly 0.5; above 0 and below
                        // 0.5; and exactly 0. A value below 0, above 1 or NaN matches no branch
                        // and leaves every LED as it was. Example: 0.75 takes the second branch,
                        // 0.5 the third and 0.25 the fourth.
                        case ZiboDataRefs.flightmodel2_controls_slat2_deploy_ratio:

                            // At exactly 1.0, the twelve amber-or-green outputs go off, and groups
                            // 1–4/17–20 and 13/15/29/31 are written with value. Outputs 5–8 and
                            // 21–24 are not touched, so they keep whatever an earlier ratio or
                            // extend update gave them.
                            if ((value) == 1.0f)
                            {
                                SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 0.0f);

                                // Here value is known to be exactly 1.0, so these writes are the
                                // same as passing 1.0f.
                                SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, value);
                                SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, value);
                            }
                            else if (value > 0.5f && value < 1.0f)
                            {
                                // Between 0.5 and 1.0, exclusive, 1–8 and 17–24 go off while
                                // 13/15/29/31 and 9–12/25–28 go on. Outputs 14, 16, 30 and 32 are
                                // not written in this band and keep their previous state, which
                                // may come from the transit annunciator.
                                SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 1.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 1.0f);

                            }
                            else if (value == 0.5f)
                            {
                                // At exactly 0.5, 1–4/17–20 and all twelve amber-or-green outputs
                                // go off, while 13/15/29/31 and 5–8/21–24 go on. A ratio that only
                                // comes close to 0.5 takes a neighbouring band instead: 0.4999
                                // takes the next one, 0.5001 the previous one.
                                SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 1.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 1.0f);

                            }
                            else if (value > 0.0f && value < 0.5f)
                            {
                                // Between 0 and 0.5, exclusive, every amber-only output goes off
                                // and all twelve amber-or-green outputs go on. This is the only
                                // band in which 14, 16, 30 and 32 are lit by the ratio.
                                SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 0.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 1.0f);

                                SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 1.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 1.0f);

                            } else if (value == 0.0f)
                            {
                                // At exactly 0, all thirty-two outputs go off. A fully zero ratio
                                // therefore clears any state left by earlier bands or by the
                                // annunciator datarefs.
                                SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 0.0f);
                                SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 0.0f);
                            }
                            break;

                        // The transit annunciator value goes unchanged to the twelve
                        // amber-or-green outputs, so whatever float the dataref carries is what
                        // SendDigOut receives. These outputs are shared with the ratio bands.
                        case ZiboDataRefs.B738_annunciator_slats_transit:

                            SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, value);
                            break;

                        // The extend annunciator value goes unchanged to 5–8/21–24 and
                        // 13/15/29/31, the same outputs that the exactly-0.5 ratio band lights.
                        case ZiboDataRefs.B738_annunciator_slats_extend:

                            SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, value);
                            SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, value);
                            break;

                        // Other datarefs, including slat1 deploy ratio, fall through without LED
                        // changes but still reach the base handler below.
                        default:
                            break;
                    }
                    // Runs after the switch, so the base class sees each value only after this
                    // module's LED writes. An exception from any SendDigOut above skips this call.
                    base.ReceiveDataFromXplaneServer(dataref, value);

                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the module type, the message and the throwing method,
                // then swallowed. A failure partway through leaves the LEDs partly written and
                // does not reach the caller.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                                                                                this.Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Handles the pushbutton on the X-Plane path. It needs a connector, Enabled, a non-null
        /// LocalEP and a pin wired to CMD_LE_DEVICES; if any of these is missing, nothing happens.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try {
                if ((moXPConnector != null) && Enabled)
                {
                    if ((moXPConnector?.LocalEP() != null) && (oPin.ConnectedCompID == CompDen.CMD_LE_DEVICES))
                    {
                        // A false pin state begins command 70.0 on the connector and lights all
                        // thirty-two outputs. A true state ends the same command and turns them
                        // all off. The command call comes first, so if it throws, no LED is
                        // changed and the exception is logged below.
                        if (!oPin.State)
                        {
                            // BeginCommand and EndCommand below receive the same 70.0f argument,
                            // so the two states act on the same command value.
                            moXPConnector?.BeginCommand(70.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 1.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 1.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 1.0f);
                        }
                        else{
                            // The true state clears every output whatever the datarefs last set.
                            // The panel then stays dark until the next dataref update rewrites its
                            // groups.
                            moXPConnector?.EndCommand(70.0f);

                            SendDigOut(CompDen.LE_APP_SLATS_1, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_2, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_3, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_4, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_5, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_6, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_7, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_8, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_9, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_10, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_11, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_12, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_13, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_14, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_15, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_16, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_17, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_18, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_19, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_20, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_21, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_22, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_23, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_24, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_25, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_26, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_27, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_28, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_29, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_30, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_31, CompType.CT_DIG_OUT, 0.0f);
                            SendDigOut(CompDen.LE_APP_SLATS_32, CompType.CT_DIG_OUT, 0.0f);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Same log-and-swallow handling as the dataref handler, with this method's name in
                // the message.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}",
                                                                                this.Type, e.Message, e.TargetSite), false));
            }
        }
        /// <summary>
        /// Only wraps the base call. The catch rethrows with a bare throw, which keeps the original
        /// stack trace, so callers see exactly what the base method raised.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// No module-specific cleanup; unsubscribing is left entirely to the base class.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }
        /// <summary>
        /// The base class handles the field first. Then every call logs that the variable is not
        /// managed, whatever the field, since this module maps no PMDG variable to its LEDs.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Event 0 acts as the "no event" marker. It stays 0 for pins other than
            // CMD_LE_DEVICES, and the check below then raises nothing.
            PMDGEvents Event = 0;
            UInt32 sEvtVal = 0;

            // The base class processes the pin before this module decides on an event.
            base.ManageSimCardDigInputFS2020(oPin);
            // Unlike the X-Plane path, this one checks neither Enabled nor a connector and writes
            // no LEDs; it only raises a PMDG event.
            if (oPin.ConnectedCompID == CompDen.CMD_LE_DEVICES)
            {
                Event = PMDGEvents.EVT_APP_LE_DEV_SET;
                // A false pin state sends 1 and a true state sends 0, in line with the XP path,
                // where a false state begins the command.
                if (!oPin.State)
                {
                    sEvtVal = 1;
                }
                else
                {
                    sEvtVal = 0;
                }
            }
            if (Event != 0)
            {
                // Raised only for the CMD_LE_DEVICES pin, and only after
                // base.ManageSimCardDigInputFS2020 has run.
                OnPmdgEvt(this, new Events.PmdgEvtArgs(Event, sEvtVal));
            }

        }
        /// <summary>
        /// Only the PMDG_NG3_DATA_PCTRL field updates Power, taking the float as it is. Other
        /// fields and the optional list are ignored, and Power keeps its last value.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField == PMDG_NG3_SimVar.PMDG_NG3_DATA_PCTRL)
            {
                Power = value;
            }
        }

        #endregion
    }
}
