/*
 * Drives a leading-edge devices panel made of one test pushbutton and 32 indicator LEDs, 16 per
 * side, from three simulator feeds. AddComps registers these components, and the same CompDen
 * names are the ones SendDigOut and SetLELight address later. For X-Plane, float updates of the
 * slat2 deploy ratio and of two annunciator datarefs switch fixed LED groups on or off, and the
 * test button begins or ends a connector command while lighting or clearing every LED. For IFly,
 * per-side status bytes are decoded into light states, and the test button maps to a panel
 * command. For the PMDG feed, the test button raises an event and module power goes through a
 * shared helper.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using VelneRex.Events;
using VelneRex.IFly;
using System;
using System.Collections.Generic;
using static XPGartevoConnector.ZiboDataRefs;

namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Overrides SimMod_IDC hooks for component setup, subscriptions, input handling and power, one
    /// set per feed; Enabled, Location, Type and the X-Plane connector come from the base class,
    /// and most overrides call the base implementation as well as doing their own work.
    /// </summary>
    public class LE_DEV_IDC : SimMod_IDC
    {
        /// <summary>
        /// The name must spell a CompDen member exactly, since Enum.Parse is used case-sensitively
        /// here; otherwise it throws an ArgumentException, which propagates out of
        /// ReceiveIFlyExtras and ReceiveIFlyData because neither catches.
        /// </summary>
        private void SetLELight(string name, bool value) =>
            SetExternalLight((CompDen)Enum.Parse(typeof(CompDen), name), value);

        /// <summary>
        /// Reports IFly support as always on for this panel.
        /// </summary>
        public override bool SupportsIFly => true;

        /// <summary>
        /// Returns true only for a pin wired to a biased three-position switch on input I1 or I2
        /// with a negative position. Example: position -1, the default MapIFlyInput uses, gives
        /// true there, while 0 or 1 gives false; any other component or pin always gives false.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == CompType.CompSwitch3PosBi &&
                (pin.ConnectedPinDen == CompPinDen.I1 || pin.ConnectedPinDen == CompPinDen.I2))
                return position < 0;
            return false;
        }

        /// <summary>
        /// Unpacks the pin's wiring, state and tag into the static MapIFlyInput, passing this
        /// module's Location for its location check.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position) =>
            MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);

        /// <summary>
        /// Maps one input event to an IFly panel command, or returns null when nothing applies, so
        /// callers must handle null.
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(SimDefinitions.ModLoc location, CompDen id, CompType type, CompPinDen pin,
            bool state, string tag, int direction = 0, int position = -1)
        {
            // Outside the AFT location no input of this panel produces a command.
            if (location != SimDefinitions.ModLoc.AFT) return null;
            // Example: pushbutton LE_Devices_Test on pin NC with state false gives the
            // FLTCTRL_LE_TEST command; the same pin with state true, or any other pin of that
            // button, falls through to null.
            if (id == CompDen.LE_Devices_Test && type == CompType.CompPushbutton &&
                pin == CompPinDen.NC && !state)
                return IFlyMapping.Command("FLTCTRL_LE_TEST", 0d, false, 0d);
            return null;
        }

        /// <summary>
        /// Runs the static applier first and then the per-side decoder; the lambda binds the
        /// applier's light callback to this instance's SetExternalLight.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? data)
        {
            ApplyIFlyData(Location, data, (id, value) => SetExternalLight(id, value));
            // Runs even when data is null; in that case every light it drives is switched off,
            // because the powered test below needs a snapshot.
            ReceiveIFlyExtras(data);
        }

        /// <summary>
        /// Decodes a flap and a slat status byte per side into 16 light states for that side; bank
        /// 0 is the left side with suffix _L, bank 1 the right side with _R.
        /// </summary>
        private void ReceiveIFlyExtras(IFlyData? data)
        {
            // With no snapshot this yields the default struct, whose bytes are all zero, so the
            // reads below never fail on null.
            IFlyData ifly = data.GetValueOrDefault();
            for (int bank = 0; bank < 2; bank++)
            {
                // Both status bytes are unsigned, so the range checks below only need an upper
                // bound.
                byte flapStatus = bank == 0 ? ifly.Flap_Left_Light_Status : ifly.Flap_Right_Light_Status;
                byte slatStatus = bank == 0 ? ifly.Slat_Left_Light_Status : ifly.Slat_Right_Light_Status;
                string side = bank == 0 ? "_L" : "_R";
                // A side counts as powered only when a snapshot exists, the flap status is at most
                // 6 and the slat status at most 8; any larger byte turns all 16 lights of that
                // side off. Example: slat status 9 with flap status 2 leaves even the flap lights
                // dark.
                bool powered = data.HasValue && flapStatus <= 6 && slatStatus <= 8;

                // All four slat positions of a side share one status byte, so within a side they
                // always show the same pattern.
                for (int i = 1; i <= 4; i++)
                {
                    // Transit light is on for slat status 1, 2, 7 or 8.
                    SetLELight($"SLATS_{i}T{side}", powered && (slatStatus == 1 || slatStatus == 2 || slatStatus == 7 || slatStatus == 8));
                    // E light is on for slat status 3, 4, 7 or 8.
                    SetLELight($"SLATS_{i}E{side}", powered && (slatStatus == 3 || slatStatus == 4 || slatStatus == 7 || slatStatus == 8));
                    // F light is on for slat status 5 to 8. Example: status 7 lights all three
                    // slat lights, status 2 only the transit light, status 0 none.
                    SetLELight($"SLATS_{i}F{side}", powered && slatStatus >= 5);
                }
                for (int i = 1; i <= 2; i++)
                {
                    // Flap transit light is on for flap status 1, 2, 5 or 6.
                    SetLELight($"FLAPS_{i}T{side}", powered && (flapStatus == 1 || flapStatus == 2 || flapStatus == 5 || flapStatus == 6));
                    // FE light is on for flap status 3 to 6. Example: status 5 lights both flap
                    // lights, status 3 only this one, status 1 only the transit light.
                    SetLELight($"FLAPS_{i}FE{side}", powered && flapStatus >= 3);
                }
            }
        }

        /// <summary>
        /// Receives the light setter as a callback; ReceiveIFlyData passes a lambda bound to this
        /// instance, and the method returns at once for any location other than AFT or for a null
        /// snapshot.
        /// </summary>
        public static void ApplyIFlyData(SimDefinitions.ModLoc location, IFlyData? snapshot, Action<CompDen, bool> light)
        {
            if (location != SimDefinitions.ModLoc.AFT || !snapshot.HasValue) return;
        }

        /// <summary>
        /// Hands every dependency to the base constructor, including the optional X-Plane
        /// connector, which defaults to null; with a null connector ManageSimCardDigInputXP does
        /// nothing.
        /// </summary>
        public LE_DEV_IDC(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod,
            string sRef, SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "LE Devices Panel";
            // Type also appears in every log message this class writes.
            Type = SimModType.LE_DEV_IDC;
        }

        /// <summary>
        /// Registers the test pushbutton and 32 LEDs, 16 for the left side and 16 for the right,
        /// listed in matching order and in two LED sizes; every LED that SendDigOut targets in this
        /// class is among them.
        /// </summary>
        public override void AddComps()
        {
            // Both pin states of this button are acted on, by the XP and the FS2020 input handlers
            // alike.
            this.AddComp(CompDen.LE_Devices_Test, CompType.CompPushbutton, PushbuttonType.NotAuto); // Test
            this.AddComp(CompDen.FLAP_1T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.FLAP_2T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_1T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_2T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_3T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_4T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_5T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_6T_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_7T_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_1F_FE_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.FLAP_1F_FE_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_2F_FE_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.FLAP_2F_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_6E_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_6F_L, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_7F_L, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.FLAP_1T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.FLAP_2T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_1T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_2T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_3T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_4T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_5T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_6T_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_7T_R, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_1F_FE_R, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.FLAP_1F_FE_R, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_2F_FE_R, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.FLAP_2F_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_6E_R, CompType.CompLED, LedType.Rect16X11);
            this.AddComp(CompDen.SLAT_6F_R, CompType.CompLED, LedType.Rect32X11);
            this.AddComp(CompDen.SLAT_7F_R, CompType.CompLED, LedType.Rect16X11);
        }

        /// <summary>
        /// Subscribes the slat transit and extend annunciators and both slat deploy ratios, each
        /// with the argument 25, then lets the base class add its own subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            this.SubscribeXP(B738_annunciator_slats_transit, 25);
            this.SubscribeXP(B738_annunciator_slats_extend, 25);
            // The float handler has no case for the slat1 ratio, so its updates reach only the
            // base handler.
            this.SubscribeXP(flightmodel2_controls_slat1_deploy_ratio, 25);
            this.SubscribeXP(flightmodel2_controls_slat2_deploy_ratio, 25);

            // Called after this class's subscriptions, so the base ones are added last.
            base.SubscribeXP();
        }

        /// <summary>
        /// String-valued dataref updates are dropped: no LED is set and the base handler is not
        /// called.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Handles float dataref updates only while Enabled is true: the slat2 deploy ratio selects
        /// one of five LED patterns, and each annunciator dataref copies its value onto a fixed
        /// group of 12 LEDs. The groups overlap, so an LED shows whichever of these datarefs
        /// updated it last. Any exception is logged with the module type and is not rethrown.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                // When disabled nothing is sent and the base handler is skipped as well.
                if (this.Enabled is true)
                {
                    // Matching is on the exact dataref path string delivered by the connector; any
                    // other path only reaches the base call below.
                    switch (dataref)
                    {
                        case "sim/flightmodel2/controls/slat2_deploy_ratio":
                            // Exact float comparisons: only exactly 1, 0.5 and 0 hit their
                            // branches, and a value above 1, below 0 or NaN matches no branch and
                            // changes no LED. Example: 0.75 takes the second branch, 0.5 the
                            // third, 0.25 the fourth.
                            if (value == 1)
                            {
                                // At exactly 1 the 12-LED transit group is cleared first, then the
                                // lights below are set from value, which is 1 here; SLAT_3T to
                                // SLAT_6T are left as they were.
                                SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 0f);
                                // Passing value rather than a literal is the same as passing 1,
                                // since this branch only runs when value equals 1.
                                SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, value);
                                SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, value);
                                SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, value);
                                SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, value);
                                SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, value);
                                SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, value);
                                SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, value);
                            }
                            else if (value > 0.5f && value < 1.0f)
                            {
                                // Between 0.5 and 1 the flap 1 and 2 and slat 1 and 2 T lights and
                                // SLAT_3T to SLAT_6T go off, then FLAP_2F, SLAT_6F, SLAT_7T and
                                // the three FE pairs come on; SLAT_6E and SLAT_7F keep whatever
                                // state they had.
                                SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 0f);
                                // From here every LED set is lit, a mix of both annunciator
                                // groups.
                                SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 1f);
                            }
                            else if (value == 0.5f)
                            {
                                // At exactly 0.5 the low-numbered T lights and the whole transit
                                // group go off, while FLAP_2F, SLAT_6F and SLAT_3T to SLAT_6T come
                                // on, which are the same 12 LEDs the slats_extend case drives.
                                SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 1f);
                            }
                            else if (value < 0.5f && value > 0.0f)
                            {
                                // Between 0 and 0.5 everything outside the transit group goes off,
                                // then the 12 LEDs of the slats_transit group come on.
                                SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 1f);
                                SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 1f);
                            }
                            else if (value == 0.0f)
                            {
                                // At exactly 0 all 32 LEDs are switched off, so this branch leaves
                                // no earlier state behind.
                                SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 0f);
                                SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 0f);
                            }
                            break;

                        // Copies the raw float onto the 12 transit-group LEDs, six per side; a
                        // value of 1 lights the same set as the 0-to-0.5 ratio branch, and 0
                        // clears it.
                        case "laminar/B738/annunciator/slats_transit":
                            SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, value);
                            SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, value);
                            SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, value);
                            break;

                        // Copies the raw float onto SLAT_3T to SLAT_6T, FLAP_2F and SLAT_6F on
                        // both sides, the same 12 LEDs the 0.5 ratio branch lights.
                        case "laminar/B738/annunciator/slats_extend":
                            SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, value);
                            SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, value);
                            SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, value);
                            SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, value);
                            break;
                    }

                    // Every float dataref, matched or not, is passed on to the base handler while
                    // enabled, after this class has set its LEDs.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Logging
                this.OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Only the test pushbutton is handled: a false state begins connector command 70 and
        /// lights all 32 LEDs, any other state ends the same command and clears them. Other pins
        /// get no action here and no base call. Exceptions are logged, not rethrown.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Verifications
            try
            {
                // Without a connector, or while disabled, the input is ignored.
                if (this.moXPConnector is not null && this.Enabled is true)
                {
                    // A connector whose local endpoint is null also causes the input to be
                    // ignored, so the begin and end calls below only run once it has one.
                    if (this.moXPConnector?.LocalEP() is not null)
                    {
                       if (oPin.ConnectedCompID == CompDen.LE_Devices_Test)
                        {
                            if (oPin.State is false)
                            {
                                // The same argument goes to BeginCommand here and EndCommand in
                                // the other branch, so each false state is paired with the end
                                // sent on the following true state.
                                this.moXPConnector?.BeginCommand(70f);
                                // These LED states last only until the next matching dataref
                                // update, which overwrites its group.
                                this.SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 1);
                                this.SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 1);
                            }
                            else
                            {
                                // Clears every LED; they stay dark until dataref updates set their
                                // groups again.
                                this.moXPConnector?.EndCommand(70f);
                                this.SendDigOut(CompDen.FLAP_1T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_2T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_1T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_2T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_3T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_4T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_5T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_7T_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_1F_FE_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_1F_FE_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_2F_FE_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_2F_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6E_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6F_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_7F_L, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_1T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_2T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_1T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_2T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_3T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_4T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_5T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_7T_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_1F_FE_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_1F_FE_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_2F_FE_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.FLAP_2F_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6E_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_6F_R, CompType.CompLED, 0);
                                this.SendDigOut(CompDen.SLAT_7F_R, CompType.CompLED, 0);
                            }
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging
                this.OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Forwards to the base; the catch rethrows with a bare throw, so the exception and its
        /// stack trace reach the caller unchanged.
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
        /// Only base unsubscription runs; this class keeps no subscription state of its own.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Handles no PMDG variable itself: each one goes to the base handler, with null passed in
        /// place of the caller's list, and is then logged as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
                // Logged for every field, since no variable is matched here; if the base throws,
                // the catch logs the exception instead of this message.
                this.OnLogMessage(this, new FsLogEventArgs($"Received Data in {this.Type.ToString()} / Variable: {iField.ToString()} not managed"));
            }
            catch (Exception ex)
            {
                // Logging
                this.OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ReceivePmdgDataFromFS2020Server: {ex.Message} / {ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Turns the test pushbutton into a PMDG event; other pins raise nothing here. A null pin
        /// is logged and ignored, and exceptions are logged, not rethrown.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // Verifications
                if (oPin is null)
                {
                    OnLogMessage(this, new FsLogEventArgs($"{this.Type}: null BoardPin received in ManageSimCardDigInputFS2020"));
                    return;
                }

                // Starts at None so that pins other than the test button leave nothing to send.
                PMDGEvents eReason = PMDGEvents.None;
                UInt32 eParam = 0;                
                // The base handler runs for every non-null pin before this panel's own mapping.
                base.ManageSimCardDigInputFS2020(oPin);
                if (oPin.ConnectedCompID == CompDen.LE_Devices_Test)
                {
                    eReason = PMDGEvents.EVT_LE_DEVICES_TEST_SWITCH;
                    // State true sends 0x00020000 and state false sends 0x20000000, so each edge
                    // of the button produces its own event.
                    eParam = oPin.State ? 0x00020000u : 0x20000000u;
                }
                // Only the test-pin branch above moves eReason off its None starting value, so
                // only that pin raises an event.
                if (eReason > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(eReason, eParam));
                }
            }
            catch (Exception ex)
            {
                // Logging
                this.OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ManageSimCardDigInputFS2020: {ex.Message} / {ex.TargetSite}"));
            }
        }

        /// <summary>
        /// Delegates module power to the shared PMDG helper, naming this panel's backlight
        /// brightness knob and EFIS panels light brightness knob, with the flag argument set to
        /// false.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            ApplyPmdgModulePower(miField, value, oListVars2, false,
                PMDG_NG3_SimVar.LE_DEVICES_BACKLIGHT_BRIGHTNESS_KNOB,
                PMDG_NG3_SimVar.LE_DEVICES_EFIS_PANELS_LIGHT_BRIGHTNESS_KNOB);
        }
    }
}
