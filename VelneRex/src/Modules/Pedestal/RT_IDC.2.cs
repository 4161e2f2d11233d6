/*
 * Runs one radio tuning panel for the left, right or D position (its Location). It shows the
 * simulator's radio state on button LEDs and seven-segment displays, and turns panel input into
 * simulator commands or events. X-Plane values arrive in ReceiveDataFromXplaneServer, which lights
 * the LEDs, records which radio is selected in SelLoc and redraws only the frequencies that match
 * that selection. Hardware pins enter through ManageSimCardDigInputXP, which hands them to one
 * handler per Location; each handler sends the matching command and redraws at once through
 * SetModDisplays(ModLoc). The Com3 frequency arrives as separate MHz and kHz values, so the four
 * string fields keep the last half of each and are joined into six digits. On the FS2020 path,
 * buttons become PMDGEvents, and SimConnect values containing NaN are replaced before the base
 * class sees them.
 */
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class RT_IDC : VHF_IDC
    {
        #region Private Variables

        /// <summary>
        /// The radio whose frequencies this panel is currently drawing: LATGRVIDCL stands for
        /// VHF1/Com1, LATGRVIDCR for VHF2/Com2 and LATGRVIDCD for VHF3/Com3. It changes when a
        /// selection status dataref reports 1 or when L, R or VHF3 is pressed on the panel. Every
        /// frequency case in ReceiveDataFromXplaneServer compares it with Location to decide
        /// whether to draw.
        /// </summary>
        private ModLoc SelLoc;

        /// <summary>
        /// The four strings hold the latest three-character MHz and kHz halves of the Com3 active
        /// and standby frequencies. A change to one half is joined with the stored other half,
        /// because each half arrives as its own dataref. They are written only on the L and R
        /// panels, and only while Com3 is selected.
        /// </summary>
        private string msActMHzFreq;
        private string msActKHzFreq;
        private string msStbMHzFreq;
        private string msStbKHzFreq;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the L or R display Type, starts the selection on the panel's own radio, and seeds
        /// the stored Com3 halves with "000". A six-digit string can then be built before both
        /// halves of a frequency have arrived.
        /// </summary>
        public RT_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "RT";

            // Only the left and right locations set Type here. For LATGRVIDCD, or any other
            // location, Type keeps whatever value the base constructor gave it.
            if (oIdcMod.Location == ModLoc.LATGRVIDCL)
            {
                Type = SimModType.IDC_RT_LBL;
            }
            else if (oIdcMod.Location == ModLoc.LATGRVIDCR)
            {
                Type = SimModType.IDC_RT_RBL;
            }

            // Each panel first draws its own radio. L starts on Com1, R on Com2 and D on the Com3
            // branch, until a status dataref or a button press changes SelLoc.
            SelLoc = Location;

            // The active and standby values inherited from the base class start at zero here, and
            // nothing else in this class writes them.
            miActFreq = 00.00;

            miStbyFreq = 00.00;

            // With these seeds, the first Com3 MHz update of 118 draws "118" + "000" = "118000"
            // until the kHz half arrives and replaces the trailing "000".
            msActMHzFreq = "000";
            msActKHzFreq = "000";
            msStbMHzFreq = "000";
            msStbKHzFreq = "000";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the panel's hardware with the base component list after the base class has
        /// added its own. The same CompDen can appear twice with different CompTypes: each selector
        /// button has a push-button entry and an LED entry under the same ID. That is why
        /// ReceiveDataFromXplaneServer can light a button with SendDigOut(IDC_L_BTN, CompType.Led,
        /// ...).
        /// </summary>
        public override void AddComps()
        {
            base.AddComps();

            // A single encoder with memory of type OptEncN20P10 is registered under IDC_RTMM. The
            // XP input handlers react to ENCODER1_A_B and ENCODER2_A_B.
            AddComp(CompDen.IDC_RTMM, CompType.EncWithMem, EncoderType.OptEncN20P10);

            // Seven push buttons share one button type. The transfer button and the on/off switch
            // handled in the XP input methods are not registered here.
            AddComp(CompDen.IDC_L_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_R_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_VHF3_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_HF1_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_AM_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_HF2_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);
            AddComp(CompDen.IDC_OFF_BTN, CompType.PushBtn, PushbuttonType.A800_03weight);

            // The LEDs reuse the button IDs, so a status dataref and the button press for the same
            // radio act on the same CompDen.
            AddComp(CompDen.IDC_L_BTN, CompType.Led, LedType.A800_RMP);          // 48 -> L BTN LED
            AddComp(CompDen.IDC_R_BTN, CompType.Led, LedType.A800_RMP);          // 49 -> R BTN LED
            AddComp(CompDen.IDC_VHF3_BTN, CompType.Led, LedType.A800_RMP);       // 50 -> VHF3 BTN LED
            AddComp(CompDen.IDC_HF1_BTN, CompType.Led, LedType.A800_RMP);        // 51 -> HF1 BTN LED
            AddComp(CompDen.IDC_AM_BTN, CompType.Led, LedType.A800_RMP);         // 52 -> AM BTN LED
            AddComp(CompDen.IDC_HF2_BTN, CompType.Led, LedType.A800_RMP);        // 53 -> HF2 BTN LED
            // The OFF lamp uses its own ID, IDC_OFF_LED, rather than IDC_OFF_BTN. This is the ID
            // the offside tuning status datarefs drive.
            AddComp(CompDen.IDC_OFF_LED, CompType.Led, LedType.A800_RMP);        // 15 -> OFF LED

            // The SEG7_13 pair carries the full active and standby frequencies, drawn as
            // three-digit values for Com1/Com2 or as six-character strings for Com3. The L and R
            // panels, and the D panel whenever another radio is selected, draw only to this pair.
            AddComp(CompDen.SEG7_13_COM_ACTFREQ, CompType.DispAN7Seg, Display7SegType.A800_09_2);
            AddComp(CompDen.SEG7_13_COM_STBFREQ, CompType.DispAN7Seg, Display7SegType.A800_09_2);
            // The SEG7_2 and SEG7_1 pairs are drawn only by the D-panel branches. SEG7_2 gets the
            // MHz half and SEG7_1 the kHz half of Com3. For a Com1 or Com2 frequency, both receive
            // the same whole value.
            AddComp(CompDen.SEG7_2_COM_ACTFREQ, CompType.DispAN7Seg, Display7SegType.A800_02);
            AddComp(CompDen.SEG7_1_COM_ACTFREQ, CompType.DispAN7Seg, Display7SegType.A800_02);
            AddComp(CompDen.SEG7_2_COM_STBFREQ, CompType.DispAN7Seg, Display7SegType.A800_02);
            AddComp(CompDen.SEG7_1_COM_STBFREQ, CompType.DispAN7Seg, Display7SegType.A800_02);
        }

        /// <summary>
        /// Each side subscribes to its selection status datarefs, its own radio's power, and every
        /// frequency the panel can show. D subscribes to the D-side status datarefs. The shared
        /// datarefs are added by the base class last.
        /// </summary>
        public override void SubscribeXP()
        {
            // Each case subscribes its side's status datarefs, its own radio's power, and the
            // frequencies the panel can show. A Location outside the three cases subscribes only
            // what base.SubscribeXP adds.
            switch (Location)
            {
                case ModLoc.LATGRVIDCL:

                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_L_vhf_1_status, 20);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_L_vhf_2_status, 20);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_L_vhf_3_status, 20);

                    // OperationFailuresRelCom1 is subscribed only on the left panel and has no
                    // case in this class's ReceiveDataFromXplaneServer. It reaches this class only
                    // through the base call at the end of that method.
                    SubscribeXP(DataRefs.OperationFailuresRelCom1, 25);

                    // Only the left panel subscribes to Com1 power. The Com1Power case in
                    // ReceiveDataFromXplaneServer is what turns the L panel on and off through
                    // SetModPowerXP.
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833, 25);

                    // The left panel also follows Com2, because pressing R makes it draw VHF2. The
                    // guards in ReceiveDataFromXplaneServer skip these values unless SelLoc is
                    // LATGRVIDCR.
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833, 25);

                    // Com3 comes in MHz and kHz halves. When VHF3 is selected, the L panel joins
                    // them into the six-digit active and standby strings.
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);

                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    // Drives the OFF LED on the left panel.
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_L_offside_tuning_status, 25);

                    break;
                case ModLoc.LATGRVIDCR:

                    // The right side subscribes its own R status datarefs. These map onto the same
                    // LEDs and SelLoc values as the L ones, so the two panels share one handler.
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_R_vhf_1_status, 20);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_R_vhf_2_status, 20);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_R_vhf_3_status, 20);

                    // The right panel is powered by Com2, and it follows Com1 and Com3 so that it
                    // can show whichever radio is selected.
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833, 25);

                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833, 25);

                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);

                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_R_offside_tuning_status, 25);
                    break;
                case ModLoc.LATGRVIDCD:

                    // The D panel also takes its power from Com2, and both the D panel and the R
                    // panel go through the Com2Power case.
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsCom2Power, 25);
                    //	Com3 active
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_data, 25);
                    // The Com3 *_data datarefs subscribed just above have no case in this class.
                    // Only the MHz and kHz halves are drawn here, and the rest go to the base
                    // handler.
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);

                    //	Com3 standby
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_data, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    // The D status datarefs use 25 for the second argument, where the L and R
                    // status datarefs use 20.
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_D_vhf_1_status, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_D_vhf_2_status, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_rtp_D_vhf_3_status, 25);

                    break;
            }

            //	mod common variable
            base.SubscribeXP();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs for every subscribed X-Plane dataref while the module is Enabled. It lights LEDs,
        /// tracks SelLoc, and draws frequencies on the displays this panel's Location and selection
        /// allow, then always forwards the dataref to the base class. A disabled module ignores the
        /// value completely, base call included.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    // The switch holds the datarefs of all three sides in one place. Each panel
                    // sees only the ones its SubscribeXP requested, plus any the base subscribes,
                    // so the L, R and D status cases act on the panel that asked for them.
                    switch (dataref)
                    {
                        //  Left Side
                        case ZiboDataRefs.B738_comm_rtp_L_offside_tuning_status:
                            // Sends the raw dataref value to the OFF LED as its digital output.
                            SendDigOut(CompDen.IDC_OFF_LED, CompType.Led, value);
                            break;
                        // Both power datarefs go through SetModPowerXP. That method calls the base
                        // and then redraws, or clears, the frequency displays.
                        case DataRefs.Cockpit2RadiosActuatorsCom1Power:
                            SetModPowerXP(value);
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833:
                            // Cases are tested in order, so the two guarded labels come before the
                            // plain L and R labels. Example: an R panel with SelLoc = L fails its
                            // guard, because SelLoc equals LATGRVIDCL, falls through to the
                            // LATGRVIDCR label and draws Com1. With SelLoc = R, the guard matches
                            // and the value is dropped.
                            switch (Location)
                            {
                                //	VHF1
                                case ModLoc.LATGRVIDCL when SelLoc != Location:
                                // On the L panel, Com1 is dropped unless L is selected. On the R
                                // panel, Com1 is also dropped unless L is selected. Com1 is
                                // therefore drawn only while VHF1 is the active selection.
                                case ModLoc.LATGRVIDCR when SelLoc != ModLoc.LATGRVIDCL:
                                    break;
                                // The D panel has no selection guard here and writes the same full
                                // value to both three-digit displays.
                                case ModLoc.LATGRVIDCD:
                                    SetModDisplays(CompDen.SEG7_2_COM_ACTFREQ, value, 3);
                                    SetModDisplays(CompDen.SEG7_1_COM_ACTFREQ, value, 3);
                                    break;

                                //	VHF1
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, value, 3);
                                    break;
                            }
                            break;
                        // Same guard scheme as the active Com1 frequency, but drawn on the standby
                        // display.
                        case DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833:
                            switch (Location)
                            {

                                //	VHF1
                                case ModLoc.LATGRVIDCL when SelLoc != Location:
                                case ModLoc.LATGRVIDCR when SelLoc != ModLoc.LATGRVIDCL:
                                    break;

                                case ModLoc.LATGRVIDCD:
                                    SetModDisplays(CompDen.SEG7_2_COM_STBFREQ, value, 3);
                                    SetModDisplays(CompDen.SEG7_1_COM_STBFREQ, value, 3);
                                    break;
                                //	VHF1
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, value, 3);
                                    break;
                            }
                            break;
                        //------------------------------------------------------
                        case ZiboDataRefs.B738_comm_rtp_L_vhf_1_status:
                            // A status of 1 both lights the L button and moves SelLoc to VHF1. A
                            // status of 0 only turns the LED off and leaves SelLoc unchanged, so
                            // the selection follows the radio that most recently reported 1.
                            SendDigOut(CompDen.IDC_L_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCL;
                            }
                            break;
                        case ZiboDataRefs.B738_comm_rtp_L_vhf_2_status:
                            SendDigOut(CompDen.IDC_R_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCR;
                            }
                            break;
                        // Selecting VHF3 switches the L and R panels into joined Com3 mode. From
                        // then on the MHz and kHz cases below draw on SEG7_13, and the Com1/Com2
                        // frequency cases are skipped.
                        case ZiboDataRefs.B738_comm_rtp_L_vhf_3_status:
                            SendDigOut(CompDen.IDC_VHF3_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCD;
                            }
                            break;

                        //------------------------------------------------------

                        //  Right Side
                        case ZiboDataRefs.B738_comm_rtp_R_offside_tuning_status:
                            // Same as the left offside case, for the right panel's OFF LED.
                            SendDigOut(CompDen.IDC_OFF_LED, CompType.Led, value);
                            break;
                        // Used by both the R and D panels, since both subscribe to Com2 power.
                        case DataRefs.Cockpit2RadiosActuatorsCom2Power:
                            SetModPowerXP(value);
                            break;
                        // Mirror of the Com1 case. Both the L and R panels draw Com2 only while
                        // SelLoc is LATGRVIDCR, and the D panel draws it on both halves with no
                        // guard.
                        case DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833:
                            switch (Location)
                            {

                                //	VHF2
                                case ModLoc.LATGRVIDCL when SelLoc != ModLoc.LATGRVIDCR:
                                case ModLoc.LATGRVIDCR when SelLoc != Location:
                                    break;

                                case ModLoc.LATGRVIDCD:
                                    SetModDisplays(CompDen.SEG7_2_COM_ACTFREQ, value, 3);
                                    SetModDisplays(CompDen.SEG7_1_COM_ACTFREQ, value, 3);
                                    break;
                                //	VHF2
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, value, 3);
                                    break;
                            }
                            break;
                        // Standby counterpart of the Com2 active case, using the same guards.
                        case DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833:
                            switch (Location)
                            {

                                //	VHF2
                                case ModLoc.LATGRVIDCL when SelLoc != ModLoc.LATGRVIDCR:
                                case ModLoc.LATGRVIDCR when SelLoc != Location:
                                    break;

                                case ModLoc.LATGRVIDCD:
                                    SetModDisplays(CompDen.SEG7_2_COM_STBFREQ, value, 3);
                                    SetModDisplays(CompDen.SEG7_1_COM_STBFREQ, value, 3);
                                    break;

                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, value, 3);
                                    break;
                            }
                            break;
     
                        // The right-side status datarefs set the same LEDs and SelLoc values as
                        // the left-side ones.
                        case ZiboDataRefs.B738_comm_rtp_R_vhf_1_status:
                            SendDigOut(CompDen.IDC_L_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCL;
                            }
                            break;
                        case ZiboDataRefs.B738_comm_rtp_R_vhf_2_status:
                            SendDigOut(CompDen.IDC_R_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCR;
                            }
                            break;
                        case ZiboDataRefs.B738_comm_rtp_R_vhf_3_status:
                            SendDigOut(CompDen.IDC_VHF3_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCD;
                            }
                            break;

                        //------------------------------------------------------

                        case ZiboDataRefs.B738_comm_com3_act_freq_MHz:
                            // On the L and R panels, Com3 is drawn only when VHF3 (D) is
                            // selected. The two halves are joined into six
                            // digits on one display. On the D panel, each half goes to its own
                            // three-digit display.
                            switch (Location)
                            {

                                //	VHF1 & VHF2
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    // Outside VHF3 selection the MHz value is not stored at all.
                                    // After a later switch to VHF3, SetModDisplays(ModLoc) reads
                                    // both halves fresh, but these fields keep older values until
                                    // each half changes again.
                                    if (SelLoc == ModLoc.LATGRVIDCD)
                                    {
                                        // The MHz value is kept in msActMHzFreq and always placed
                                        // first in the join. For example, 118 and 25 give "118" +
                                        // "025" = "118025". PadLeft only adds digits and never
                                        // cuts them. A value with decimals, or one formatted in a
                                        // culture with another separator, yields more than three
                                        // characters and shifts the six-digit string.
                                        msActMHzFreq = value.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                                        // The fourth argument 6 sets the digit count for the
                                        // joined string. The three-digit numeric calls elsewhere
                                        // pass 3.
                                        SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, msActMHzFreq + msActKHzFreq, "", 6);
                                    }

                                    break;

                                //	VHF3
                                case ModLoc.LATGRVIDCD:
                                    // On the D panel no join is needed: the MHz half goes straight
                                    // to SEG7_2 as a three-digit number.
                                    SetModDisplays(CompDen.SEG7_2_COM_ACTFREQ, value, 3);
                                    break;

                                default:
                                    break;
                            }
                            break;
                        // The kHz half follows the same pattern as the MHz half. Example: with
                        // msActMHzFreq = "121", a kHz value of 5 becomes "005" and the display
                        // shows "121005".
                        case ZiboDataRefs.B738_comm_com3_act_freq_kHz:
                            switch (Location)
                            {
                                //	VHF1 & VHF2
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:

                                    if (SelLoc == ModLoc.LATGRVIDCD)
                                    {
                                        // The kHz value is kept in msActKHzFreq, which is the
                                        // second half of the joined string.
                                        msActKHzFreq = value.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                                        // The stored MHz half is reused, so the joined string is
                                        // only correct once both halves have arrived since VHF3
                                        // was selected.
                                        SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, msActMHzFreq + msActKHzFreq, "", 6);
                                    }

                                    break;

                                //	VHF3
                                case ModLoc.LATGRVIDCD:
                                    // On the D panel the kHz half goes to SEG7_1, next to the MHz
                                    // half on SEG7_2.
                                    SetModDisplays(CompDen.SEG7_1_COM_ACTFREQ, value, 3);
                                    break;

                                default:
                                    break;
                            }
                            break;
                        // Standby MHz half. It is stored and joined only while Com3 is selected on
                        // an L or R panel, and otherwise goes to SEG7_2 on the D panel.
                        case ZiboDataRefs.B738_comm_com3_stdby_freq_MHz:
                            switch (Location)
                            {
                                //	VHF1 & VHF2
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    if (SelLoc == ModLoc.LATGRVIDCD)
                                    {
                                        // Same pattern as the active frequency: the MHz value goes
                                        // to msStbMHzFreq and is placed first.
                                        msStbMHzFreq = value.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                                        // The kHz half already stored in msStbKHzFreq is reused.
                                        // It is still "000" if no standby kHz update has arrived
                                        // while VHF3 was selected.
                                        SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, msStbMHzFreq + msStbKHzFreq, "", 6);
                                    }
                                    break;

                                //	VHF3
                                case ModLoc.LATGRVIDCD:
                                    // The D panel draws the standby MHz half by itself on
                                    // SEG7_2_COM_STBFREQ.
                                    SetModDisplays(CompDen.SEG7_2_COM_STBFREQ, value, 3);
                                    break;

                                default:
                                    break;
                            }
                            break;
                        // Standby kHz half. It is the trailing three characters of the joined
                        // standby string, or SEG7_1 on the D panel.
                        case ZiboDataRefs.B738_comm_com3_stdby_freq_kHz:
                            switch (Location)
                            {
                                //	VHF1 & VHF2
                                case ModLoc.LATGRVIDCL:
                                case ModLoc.LATGRVIDCR:
                                    if (SelLoc == ModLoc.LATGRVIDCD)
                                    {
                                        // The kHz value is kept in msStbKHzFreq, which is the
                                        // second half of the joined standby string.
                                        msStbKHzFreq = value.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                                        // Example: msStbMHzFreq = "132" and a kHz value of 450
                                        // draw "132450".
                                        SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, msStbMHzFreq + msStbKHzFreq, "", 6);
                                    }
                                    break;
                                //	VHF3
                                case ModLoc.LATGRVIDCD:
                                    // The D panel draws the standby kHz half by itself on
                                    // SEG7_1_COM_STBFREQ.
                                    SetModDisplays(CompDen.SEG7_1_COM_STBFREQ, value, 3);
                                    break;

                                default:
                                    break;
                            }
                            break;

                        //------------------------------------------------------

                        //  D Side
                        case ZiboDataRefs.B738_comm_rtp_D_vhf_1_status:
                            // The D-side status datarefs update the same three LEDs and SelLoc
                            // values as the L and R ones.
                            SendDigOut(CompDen.IDC_L_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCL;
                            }
                            break;
                        case ZiboDataRefs.B738_comm_rtp_D_vhf_2_status:
                            SendDigOut(CompDen.IDC_R_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCR;
                            }
                            break;
                        case ZiboDataRefs.B738_comm_rtp_D_vhf_3_status:
                            SendDigOut(CompDen.IDC_VHF3_BTN, CompType.Led, value);
                            if (value == 1)
                            {
                                SelLoc = ModLoc.LATGRVIDCD;
                            }
                            break;
                    }

                    // Every dataref, whether handled above or not, is forwarded to the base class
                    // after this class's own handling, while Enabled is true.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Any exception from drawing or from the base call is logged with the module Type,
                // the message and the failing method, and is not rethrown. One bad value therefore
                // does not stop later datarefs.
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}",
                    Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Entry point for hardware input on the X-Plane path. It does nothing unless a connector
        /// exists, the module is Enabled and the connector's LocalEP is set, and then it hands the
        /// pin to the handler for this panel's Location. A Location outside the three cases ignores
        /// the pin.
        /// </summary>
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            try
            {
                // The null-conditional in the next check is redundant after this test, but it
                // keeps the LocalEP call from throwing if the connector is null.
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // The three handlers differ only in which side's ZiboCommands they send.
                        // All of them update SelLoc and redraw the same way.
                        switch (Location)
                        {
                            case ModLoc.LATGRVIDCL:
                                ManageSimCardDigInputXPCapSide(oPin);
                                break;
                            case ModLoc.LATGRVIDCR:
                                ManageSimCardDigInputXPFoSide(oPin);
                                break;
                            case ModLoc.LATGRVIDCD:
                                ManageSimCardDigInputXPDSide(oPin);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Handles the left panel's pins. Most buttons act only when oPin.State is false, and the
        /// encoders send up or down commands through SendXP_EncCommand. A second gate requires the
        /// connector's XplaneEP to be set, in addition to the LocalEP check made by the caller.
        /// </summary>
        private void ManageSimCardDigInputXPCapSide(SimCards.BoardPin oPin)
        {
            try
            {
                if ((moXPConnector != null) && (moXPConnector?.XplaneEP != null))
                {
                    // Pins not listed, including the IDC_RTMM encoder registered in AddComps, fall
                    // through and do nothing here.
                    switch (oPin.ConnectedCompID)
                    {
                        // A false state fills both displays with 8s. The true state redraws from
                        // the sim for the selected radio, SelLoc.
                        case CompDen.IDC_ONOFF_SW:
                            if (!oPin.State)
                            {
                                SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, 888888, 3);
                                SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, 888888, 3);
                            }
                            else
                            {
                                SetModDisplays(SelLoc);
                            }
                            break;
                        // The transfer and OFF buttons only send a command. The displays change
                        // when the simulator sends the resulting datarefs back.
                        case CompDen.IDC_TFR_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_freq_txfr_sel_switch);
                            }
                            break;
                        case CompDen.IDC_OFF_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_off_switch);
                            }
                            break;
                        // The selector buttons change SelLoc and redraw immediately instead of
                        // waiting for the status dataref. The status dataref sets the same SelLoc
                        // again when it arrives, so the two agree.
                        case CompDen.IDC_L_BTN:
                            if (!oPin.State)
                            {
                                // The command is sent first, then the local selection is changed
                                // and the display redrawn from the connector's current dataref
                                // values through SetModDisplays(ModLoc).
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_vhf_1_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCL;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_R_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_vhf_2_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCR;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_VHF3_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_vhf_3_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCD;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        // HF and AM buttons send their select command but leave SelLoc and the
                        // displays unchanged, because this class draws only the VHF radios.
                        case CompDen.IDC_HF1_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_hf_1_sel_switch);
                            }
                            break;
                        case CompDen.IDC_HF2_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_hf_2_sel_switch);
                            }
                            break;
                        case CompDen.IDC_AM_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_L_am_sel_switch);
                            }
                            break;
                        // ENCODER1 drives the MHz selector and ENCODER2 the kHz selector.
                        // SendXP_EncCommand gets both the up and down command, plus the pin, so it
                        // can choose one by direction.
                        case CompDen.ENCODER1_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_L_freq_MHz_sel_dial_up,
                                ZiboCommands.B738_rtp_L_freq_MHz_sel_dial_dn);
                            break;
                        // kHz selector dial for the left side. The up and down commands are passed
                        // in the same order as for the MHz dial.
                        case CompDen.ENCODER2_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_L_freq_khz_sel_dial_up,
                                ZiboCommands.B738_rtp_L_freq_khz_sel_dial_dn);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Right-panel version of the left handler. Every command comes from the R set of
        /// ZiboCommands, and the SelLoc and redraw behaviour is identical.
        /// </summary>
        private void ManageSimCardDigInputXPFoSide(SimCards.BoardPin oPin)
        {
            try
            {
                if ((moXPConnector != null) && (moXPConnector?.XplaneEP != null))
                {
                    switch (oPin.ConnectedCompID)
                    {
                        // The on/off switch behaves as on the left panel: State false fills both
                        // SEG7_13 displays with 8s, and true redraws the selected radio.
                        case CompDen.IDC_ONOFF_SW:
                            if (!oPin.State)
                            {
                                SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, 888888, 3);
                                SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, 888888, 3);
                            }
                            else
                            {
                                SetModDisplays(SelLoc);
                            }
                            break;

                        case CompDen.IDC_TFR_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_freq_txfr_sel_switch);
                            }
                            break;
                        case CompDen.IDC_OFF_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_off_switch);
                            }
                            break;
                        case CompDen.IDC_L_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_vhf_1_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCL;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_R_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_vhf_2_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCR;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_VHF3_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_vhf_3_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCD;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_HF1_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_hf_1_sel_switch);
                            }
                            break;
                        case CompDen.IDC_HF2_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_hf_2_sel_switch);
                            }
                            break;
                        case CompDen.IDC_AM_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_R_am_sel_switch);
                            }
                            break;
                        case CompDen.ENCODER1_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_R_freq_MHz_sel_dial_up,
                                ZiboCommands.B738_rtp_R_freq_MHz_sel_dial_dn);
                            break;
                        case CompDen.ENCODER2_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_R_freq_khz_sel_dial_up,
                                ZiboCommands.B738_rtp_R_freq_khz_sel_dial_dn);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// D-panel version of the handler, sending the D set of commands. Its on/off switch and
        /// selector redraws still write only to the SEG7_13 displays through
        /// SetModDisplays(ModLoc), not to the SEG7_2/SEG7_1 halves.
        /// </summary>
        private void ManageSimCardDigInputXPDSide(SimCards.BoardPin oPin)
        {
            try
            {
                if ((moXPConnector != null) && (moXPConnector?.XplaneEP != null))
                {
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.IDC_ONOFF_SW:
                            if (!oPin.State)
                            {
                                SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, 888888, 3);
                                SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, 888888, 3);
                            }
                            else
                            {
                                SetModDisplays(SelLoc);
                            }
                            break;

                        // The D panel's transfer and OFF buttons work like the L and R ones: they
                        // send only a command and wait for the datarefs to return.
                        case CompDen.IDC_TFR_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_freq_txfr_sel_switch);
                            }
                            break;
                        case CompDen.IDC_OFF_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_off_switch);
                            }
                            break;
                        case CompDen.IDC_L_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_vhf_1_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCL;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_R_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_vhf_2_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCR;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_VHF3_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_vhf_3_sel_switch);
                                SelLoc = ModLoc.LATGRVIDCD;
                                SetModDisplays(SelLoc);
                            }
                            break;
                        case CompDen.IDC_HF1_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_hf_1_sel_switch);
                            }
                            break;
                        case CompDen.IDC_HF2_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_hf_2_sel_switch);
                            }
                            break;
                        case CompDen.IDC_AM_BTN:
                            if (!oPin.State)
                            {
                                moXPConnector?.SendCommand(ZiboCommands.B738_rtp_D_am_sel_switch);
                            }
                            break;
                        case CompDen.ENCODER1_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_D_freq_MHz_sel_dial_up,
                                ZiboCommands.B738_rtp_D_freq_MHz_sel_dial_dn);
                            break;
                        case CompDen.ENCODER2_A_B:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, ZiboCommands.B738_rtp_D_freq_khz_sel_dial_up,
                                ZiboCommands.B738_rtp_D_freq_khz_sel_dial_dn);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Redraws the SEG7_13 active and standby displays for the given radio, reading current
        /// values from the connector rather than waiting for datarefs. L shows Com1, R shows Com2
        /// and D joins the Com3 halves into six digits. It writes nothing for any other value and
        /// never touches the SEG7_2/SEG7_1 displays.
        /// </summary>
        private void SetModDisplays(ModLoc iLoc)
        {
            // The connector is used without a null check. The XP input handlers that call this
            // method have already checked it.
            float fValue = 0;

            switch (iLoc)
            {                
                // VHF1 draws as whole three-digit values from the Com1 active and standby
                // datarefs.
                case ModLoc.LATGRVIDCL:

                    //  VHF1
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                    SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, fValue, 3);

                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                    SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, fValue, 3);

                    break;

                // VHF2 uses the same drawing as VHF1 but reads the Com2 datarefs.
                case ModLoc.LATGRVIDCR:

                    //  VHF2
                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                    SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, fValue, 3);

                    fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                    SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, fValue, 3);

                    break;

                //  D
                case ModLoc.LATGRVIDCD:

                    // The Com3 branch pads each half to three characters and joins MHz before kHz,
                    // as the dataref handler does. Example: 118 and 25 give "118025". The results
                    // are not stored in msActMHzFreq and the other fields, so a later single-half
                    // dataref update still joins with whatever those fields last held.
                    string sFreq = "";

                    //  ACT Freq
                    fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_act_freq_MHz);
                    sFreq = fValue.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                    fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_act_freq_kHz);
                    string sFreq2 = "";
                    sFreq2 = fValue.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                    // The joined active frequency is drawn with a digit count of 6, the same as in
                    // the dataref handler.
                    SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, sFreq + sFreq2, "", 6);

                    //  STB Freq
                    fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_stdby_freq_MHz);
                    sFreq = fValue.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                    fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_stdby_freq_kHz);
                    sFreq2 = fValue.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');

                    // The standby string is built from fresh reads in the same way and drawn on
                    // the standby display.
                    SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, sFreq + sFreq2, "", 6);

                    break;
            }
        }

        /// <summary>
        /// Applies a power change. After the base class updates Power, a powered panel redraws its
        /// frequencies from the connector and an unpowered one clears the two SEG7_13 displays. It
        /// is called from the power dataref cases in ReceiveDataFromXplaneServer.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float fValue;

            // The base call comes first because the Power check below reads the state it sets. Any
            // value other than exactly 1 after that call takes the clearing branch.
            base.SetModPowerXP(value);

            if (Power == 1)
            {
                // A panel with another side's radio selected shows that radio.
                if (SelLoc != Location)
                {
                    SetModDisplays(SelLoc);
                    return;
                }
                // Reached only when SelLoc equals Location, so each panel draws its own radio.
                // Unlike SetModDisplays(ModLoc), this draws the D panel's Com3 as separate
                // three-digit halves.
                switch (Location)
                {
                    case ModLoc.LATGRVIDCL:

                        fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                        // A reading equal to float.MinValue is not drawn, so that display keeps
                        // its previous contents.
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, fValue, 3);
                        }

                        fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, fValue, 3);
                        }

                        break;
                    case ModLoc.LATGRVIDCR:

                        fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, fValue, 3);
                        }

                        fValue = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, fValue, 3);
                        }

                        break;
                    // With its own radio selected, the D panel draws MHz on SEG7_2 and kHz on
                    // SEG7_1 for both active and standby, each behind the same float.MinValue
                    // check.
                    case ModLoc.LATGRVIDCD:

                        fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_act_freq_MHz);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_2_COM_ACTFREQ, fValue, 3);
                        }

                        fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_act_freq_kHz);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_1_COM_ACTFREQ, fValue, 3);
                        }

                        fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_stdby_freq_MHz);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_2_COM_STBFREQ, fValue, 3);
                        }

                        fValue = moXPConnector.GetDataRefVal(ZiboDataRefs.B738_comm_com3_stdby_freq_kHz);
                        if (fValue > float.MinValue)
                        {
                            SetModDisplays(CompDen.SEG7_1_COM_STBFREQ, fValue, 3);
                        }

                        break;
                }
            }
            else
            {
                // Both SEG7_13 displays are drawn with value 0 and a digit count of 0. The D
                // panel's SEG7_2 and SEG7_1 displays are not touched in this branch.
                SetModDisplays(CompDen.SEG7_13_COM_ACTFREQ, 0F, 0);
                SetModDisplays(CompDen.SEG7_13_COM_STBFREQ, 0F, 0);
            }
        }

        /// <summary>
        /// Adds nothing beyond the base unsubscribe.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();

        }

        /// <summary>
        /// Calls the base with a null list instead of AllPmdgData and then logs the field as not
        /// managed, whatever the field is. Every value that reaches this override is logged.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

            OnLogMessage(this, new FsLogEventArgs($"Received Data in {Type} / Variable: {iField} not managed"));
        }

        /// <summary>
        /// Turns FS2020 button presses into PMDGEvents after the base class has handled the pin.
        /// The left panel uses COMM1 events and any other Location, R or D, uses COMM2. Most
        /// buttons send 1 on press (State false) and 0 on release, so a press and release send the
        /// same event twice with different values.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            // iSimEvt starts at 0 and stays 0 for any pin not matched below, such as the transfer
            // button or the encoders. The check at the end then sends nothing.
            PMDGEvents iSimEvt = 0;
            uint iSimEvtVal = 0;

            // The base handler runs first, for every pin, before any event is chosen here.
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                // Example: on the R panel, pressing OFF sends EVT_OH_COMM2_RADIO_OFF with 1, and
                // releasing it sends the same event with 0.
                case CompDen.IDC_OFF_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_OFF;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_OFF;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                // The selector buttons map onto the VHF1, VHF2 and VHF3 events but do not change
                // SelLoc on this path. SelLoc changes only through the X-Plane handlers.
                case CompDen.IDC_L_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_VHF1;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_VHF1;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                case CompDen.IDC_R_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_VHF2;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_VHF2;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                case CompDen.IDC_VHF3_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_VHF3;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_VHF3;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                case CompDen.IDC_HF1_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_HF1;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_HF1;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                case CompDen.IDC_HF2_BTN:
                    if (Location == ModLoc.LATGRVIDCL)
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_HF2;
                    }
                    else
                    {
                        iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_HF2;
                    }

                    if (!oPin.State)
                    {
                        iSimEvtVal = 1;
                    }
                    else
                    {
                        iSimEvtVal = 0;
                    }

                    break;
                // AM chooses an event only on press. A release leaves iSimEvt at 0, so no event is
                // sent.
                case CompDen.IDC_AM_BTN:
                    if (!oPin.State)
                    {
                        if (Location == ModLoc.LATGRVIDCL)
                        {
                            iSimEvt = PMDGEvents.EVT_OH_COMM1_RADIO_AM;
                        }
                        else
                        {
                            iSimEvt = PMDGEvents.EVT_OH_COMM2_RADIO_AM;
                        }

                        iSimEvtVal = 1;
                    }

                    break;
            }

            // Only a chosen event (iSimEvt > 0) is raised, with its value, through OnPmdgEvt.
            if (iSimEvt > 0)
            {

                OnPmdgEvt(this, new PmdgEvtArgs(iSimEvt, iSimEvtVal));
            }

        }

        /// <summary>
        /// Replaces any value containing "NaN" with "000000" before passing it on, so the base
        /// receives a six-zero string. The list argument is always replaced by null.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            if (sVal.Contains("NaN"))
            {
                sVal = "000000";
            }

            // The base receives the possibly replaced value together with iField, and all further
            // handling happens there.
            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal, null);
        }

        #endregion
    }
}
