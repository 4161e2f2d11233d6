/*
 * Connects one seat's audio control panel hardware, captain or first officer, to two simulators.
 * Under X-Plane, pin changes become ZiboCommands sent through the connector, and incoming
 * ZiboDataRefs values are written to the panel lamps. Under FS2020, pin changes become PMDGEvents
 * values raised through OnPmdgEvt, and received sim variables light the selected-mic lamp.
 * AddComps registers each pushbutton both as an input and as an LED under the same CompDen, so
 * every handler can address a button's lamp by that name. Each handler branches first on Location
 * and then on the dataref, sim variable or connected component. Per-instance state is kept in the
 * FS2020 toggle lists, the remembered mic lamp, and a one-time alpha decision that can stop
 * X-Plane lamp updates.
 */
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;
using SimCards;

namespace VelneRex.Modules.Pedestal
{
    /// <summary>
    /// One instance serves one seat, chosen through the configuration's Location. The same object
    /// also serves whichever simulator path the caller uses, X-Plane or FS2020. Its fields keep
    /// only the state that seat needs across calls.
    /// </summary>
    public class ACP_IDC : SimMod_IDC
    {
        // Here below are the local specific variables

        // *** Module variables
        bool mbAlpha;
        /// <summary>
        /// Stays true until the first dataref that goes through the alpha check arrives. One flag
        /// serves all such datarefs of the seat. So whichever of them arrives first decides mbAlpha
        /// for every other one.
        /// </summary>
        bool mbFirstTelegram;
        /// <summary>
        /// Holds the LED lit for the current mic selection on the FS2020 path. The value 0 means no
        /// lamp has been lit yet, which lets the first selection skip switching off a previous
        /// lamp.
        /// </summary>
        CompDen miSelectedMic;
        /// <summary>
        /// Gives eight indices, 0 to 7 in declaration order, into MicButtonsStateList. They must
        /// stay aligned with the eight entries the constructor creates. They follow the same order
        /// as the sVal mapping in ReceivePmdgDataFromFS2020Server: PB_Left, PB_Centre, PB_Right,
        /// PB_18, PB_20, PB_21, PB_Gen, PB_Gen2.
        /// </summary>
        private enum MicButtons : byte { MIC_VHF1, MIC_VHF2, MIC_VHF3, MIC_HF1, MIC_HF2, MIC_FLT, MIC_SVC, MIC_PA };
        /// <summary>
        /// Holds the remembered on or off state of each mic button. The captain FS2020 handler
        /// flips an entry on each State false pin event and reports the new state as the event
        /// value. The first officer handler neither reads nor writes this list.
        /// </summary>
        List<bool> MicButtonsStateList;
        /// <summary>
        /// Gives fourteen indices, 0 to 13 in declaration order, into VolButtonsStateList. A new
        /// member needs a matching entry in the list built by the constructor, or indexing with it
        /// goes out of range.
        /// </summary>
        private enum VolButtons : byte { VOL_VHF1, VOL_VHF2,VOL_VHF3, VOL_HF1, VOL_HF2, VOL_FLT, VOL_SVC, VOL_PA, VOL_NAV1, VOL_NAV2, VOL_ADF1, VOL_ADF2, VOL_MKR, VOL_SPKR };
        /// <summary>
        /// Holds the toggle state of the receiver volume buttons for this instance. Both seat
        /// handlers use it on the FS2020 path. Every entry starts false, so the first press of any
        /// volume button reports 1 and lights its lamp.
        /// </summary>
        List<bool> VolButtonsStateList;

        // *** Constructor
        public ACP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
                : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Both seats share this denomination. The seat is told apart only through Type and
            // Location.
            Denomination = "ACP";
            // Only CAP and FO get a seat-specific Type. For any other Location, Type keeps
            // whatever the base constructor set, and the seat switches in the input and dataref
            // handlers take no action.
            if (oIdcMod.Location == ModLoc.CAP)
            {
                Type = SimModType.ACP_IDC_Capt;
            }
            else if (oIdcMod.Location == ModLoc.FO)
            {
                Type = SimModType.ACP_IDC_FO;
            }
            // Alpha starts false and the first-telegram flag starts true. The first relevant
            // X-Plane telegram therefore always runs the check once before any gated lamp is
            // written.
            mbAlpha = false;
            mbFirstTelegram = true;
            // Zero marks that no selected-mic lamp has been lit yet.
            // ReceivePmdgDataFromFS2020Server tests this before it switches a lamp off.
            miSelectedMic = 0;
            // The toggle lists are created only when no X-Plane connector is passed, which is the
            // FS2020 case. The FS2020 input handlers index these lists directly, so they rely on
            // the module being built without a connector.
            if (oXPConnector == null) { 
                // Eight entries, one per MicButtons member. Index 0 is MIC_VHF1 and index 7 is
                // MIC_PA.
                MicButtonsStateList = new List<bool> { false, false, false, false, false, false, false, false };
                // Fourteen entries, one per VolButtons member. Index 0 is VOL_VHF1 and index 13 is
                // VOL_SPKR, the last one any handler uses.
                VolButtonsStateList = new List<bool> { false,false, false, false, false, false, false, false, false, false, false, false, false, false };
            }
        }

        /// <summary>
        /// Registers 22 two-state pushbuttons, two toggle switches, one three-position switch and
        /// one four-position rotary. It then registers a binary LED for each of the 22 pushbuttons
        /// under the same CompDen. The handlers write lamps with SendDigOut using the button's
        /// CompDen and CompType.Led, so any button a handler lights needs its LED entry registered
        /// here too.
        /// </summary>
        public override void AddComps()
        {
            //buttons
            AddComp(CompDen.PB_Left, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_Centre, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_Right, CompType.PB, PushbuttonType.PB2Dig);
            // PB_18 and PB_20 have cases only on the FS2020 path, as HF mic toggles. The X-Plane
            // pin handler has no case for them.
            AddComp(CompDen.PB_18, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_20, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_21, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_Gen, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_Gen2, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_1, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_2, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_3, CompType.PB, PushbuttonType.PB2Dig);
            // PB_8, PB_9, PB_13, PB_4, PB_5, PB_CAM, PB_6 and PB_10 act only on the FS2020 path,
            // as volume toggles. Under X-Plane, presses of these buttons send nothing.
            AddComp(CompDen.PB_8, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_9, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_13, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_4, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_5, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_CBL, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_PP, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_CAM, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_6, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_7, CompType.PB, PushbuttonType.PB2Dig);
            AddComp(CompDen.PB_10, CompType.PB, PushbuttonType.PB2Dig);
            //switches
            AddComp(CompDen.SW_13, CompType.SW, SwitchType.ToggSwDO);
            AddComp(CompDen.SW_12, CompType.SW, SwitchType.ToggSwDO);
            // On the FS2020 path, the value for this three-position switch comes from
            // SetValSC_ToggleSW_3P rather than from a mapping in this class.
            AddComp(CompDen.SC_6, CompType.SW, SwitchType.ToggleSw3PosCentre);
            //rotaries
            AddComp(CompDen.GAIN, CompType.RotBt, RotaryType.Rot4Pos);
            //leds
            AddComp(CompDen.PB_Left, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_Centre, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_Right, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_18, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_20, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_21, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_Gen, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_Gen2, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_1, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_2, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_3, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_8, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_9, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_13, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_4, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_5, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_CBL, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_PP, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_CAM, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_6, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_7, CompType.Led, LedType.Bin);
            AddComp(CompDen.PB_10, CompType.Led, LedType.Bin);
        }

        //Here below are the X-Plane Functions
        public override void SubscribeXP()
        {
            //---------------------------------
            // 1) Subscribe Datarefs for data INPUT
            //---------------------------------
            base.SubscribeXP();
            // The base subscriptions run first. Then only the current seat's datarefs are
            // subscribed, so a captain module never receives first officer lamp data and a first
            // officer module never receives captain lamp data. Every subscription here passes the
            // same 25.
            switch (Location)
            {
                case ModLoc.CAP:
                    // This dataref is subscribed only for the captain. ReceiveDataFromXplaneServer
                    // has no case for it, so its values reach only the base handler.
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAudioComSelection, 25);
                    // These five selector datarefs drive the PB_1, PB_2, PB_CBL, PB_PP and PB_7
                    // lamps on the captain side. Their values reach the LED without clamping.
                    SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_com1, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_com2, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_nav1, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_nav2, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_audio_sel_marker, 25);
                    // The six mic indicators drive PB_Left, PB_Centre, PB_Right, PB_21, PB_Gen and
                    // PB_Gen2, in that order. Of these, only the third is gated by the alpha
                    // check.
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator1, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator2, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator3, 25); //ALPHA
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator4, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator5, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_capt_mic_indicator6, 25);
                    break;
                case ModLoc.FO:
                    // The first officer list has the same eleven lamp datarefs as the captain list
                    // but no com selection dataref. Every one of these datarefs goes through the
                    // alpha check when it arrives.
                    SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_com1, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_com2, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_nav1, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_nav2, 25);
                    SubscribeXP(ZiboDataRefs.B738_comm_fo_audio_sel_marker, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator1, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator2, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator3, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator4, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator5, 25);
                    SubscribeXP(ZiboDataRefs.B738_audio_fo_mic_indicator6, 25);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called with each update of a subscribed dataref. It maps the dataref for this seat onto
        /// one LED, writes it, and then passes the same dataref and value to the base handler.
        /// While the module is disabled nothing runs, not even the base handler. Any exception is
        /// logged instead of propagating to the caller.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {

                    // The seat switch keeps the captain and first officer dataref names apart. A
                    // dataref of the other seat, or one with no case, reaches only the base call
                    // at the end.
                    switch (Location)
                    {
                        case ModLoc.CAP:
                            switch (dataref)
                            {
                                // Mic indicators are clamped so that any positive value becomes
                                // 1f. For example, 0.5f or 3f reaches the LED as 1f, while 0f, and
                                // any negative value, passes through as it is.
                                case ZiboDataRefs.B738_audio_capt_mic_indicator1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 6 = ACP_CAPT_PB_Left_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    SendDigOut(CompDen.PB_Left, CompType.Led, value);
                                    break;
                                case ZiboDataRefs.B738_audio_capt_mic_indicator2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 7 = ACP_CAPT_PB_Centre_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    SendDigOut(CompDen.PB_Centre, CompType.Led, value);
                                    break;
                                // Indicator3 is handled at the end of this switch, where it alone
                                // among the captain datarefs is gated by the alpha check.
                                // Indicator4, 5 and 6 write their lamps unconditionally.
                                case ZiboDataRefs.B738_audio_capt_mic_indicator4:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 11 = ACP_CAPT_PB_21_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    SendDigOut(CompDen.PB_21, CompType.Led, value);
                                    break;
                                case ZiboDataRefs.B738_audio_capt_mic_indicator5:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 12 = ACP_CAPT_PB_Gen_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    SendDigOut(CompDen.PB_Gen, CompType.Led, value);
                                    break;
                                case ZiboDataRefs.B738_audio_capt_mic_indicator6:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 13 = ACP_CAPT_PB_Gen2_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    SendDigOut(CompDen.PB_Gen2, CompType.Led, value);
                                    break;
                                // Captain selector datarefs are passed raw, without the
                                // positive-to-1 clamp the mic indicators use. A value of 2f
                                // therefore reaches SendDigOut as 2f.
                                case ZiboDataRefs.B738_comm_audio_sel_com1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 14 = ACP_CAPT_PB_1_Status
                                    //
                                    //===========================================
                                    SendDigOut(CompDen.PB_1, CompType.Led, value);
                                    break;
                                case ZiboDataRefs.B738_comm_audio_sel_com2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 15 = ACP_CAPT_PB_2_Status
                                    //
                                    //===========================================
                                    SendDigOut(CompDen.PB_2, CompType.Led, value);
                                    break;
                                // Nav1 selection lights PB_CBL and nav2 selection lights PB_PP.
                                // These button names don't follow the dataref names, so the
                                // pairing exists only in these cases and in
                                // ManageSimCardDigInputXP, which sends the matching nav commands
                                // for the same two buttons.
                                case ZiboDataRefs.B738_comm_audio_sel_nav1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 22 = ACP_CAPT_PB_CBL_Status
                                    //
                                    //===========================================
                                    SendDigOut(CompDen.PB_CBL, CompType.Led, value);
                                    break;
                                case ZiboDataRefs.B738_comm_audio_sel_nav2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 23 = ACP_CAPT_PB_PP_Status
                                    //
                                    //===========================================
                                    SendDigOut(CompDen.PB_PP, CompType.Led, value);
                                    break;
                                // Marker selection drives the PB_7 lamp. ManageSimCardDigInputXP
                                // sends the marker selection command from the same button.
                                case ZiboDataRefs.B738_comm_audio_sel_marker:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 26 = ACP_CAPT_PB_7_Status
                                    //
                                    //===========================================
                                    SendDigOut(CompDen.PB_7, CompType.Led, value);
                                    break;
                                // The first telegram of this dataref runs IsModuleAlpha once for
                                // the PB_Right LED. After that, the lamp is written only when
                                // mbAlpha is true; otherwise the dataref is unsubscribed. On a
                                // non-alpha captain panel, PB_Right therefore gets no X-Plane lamp
                                // updates while the other captain lamps keep theirs.
                                case ZiboDataRefs.B738_audio_capt_mic_indicator3:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 8 = ACP_CAPT_PB_Right_Status
                                    // ALPHA
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    // The flag is cleared before the check runs, so the check is
                                    // tried only once. If IsModuleAlpha throws, the catch below
                                    // logs it and mbAlpha stays false for every later telegram.
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Right, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Right, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                            }
                            break;
                        // Every first officer lamp dataref goes through the same gate, and all of
                        // them share mbFirstTelegram. For example, if indicator2 arrives first,
                        // IsModuleAlpha is asked about PB_Centre, and that answer then also gates
                        // indicator1, com1 and the rest. On a non-alpha panel, each dataref
                        // unsubscribes itself on first arrival and no first officer lamp is
                        // written from here.
                        case ModLoc.FO:
                            switch (dataref)
                            {
                                case ZiboDataRefs.B738_audio_fo_mic_indicator1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 6 = ACP_FO_PB_Left_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    // This block is reached only if indicator1 is the first gated
                                    // dataref to arrive. Later arrivals of any first officer
                                    // dataref skip it and reuse the stored mbAlpha.
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Left, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Left, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_audio_fo_mic_indicator2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 7 = ACP_FO_PB_Centre_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Centre, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Centre, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_audio_fo_mic_indicator3:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 8 = ACP_FO_PB_Right_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Right, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Right, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_audio_fo_mic_indicator4:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 11 = ACP_FO_PB_21_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_21, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_21, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_audio_fo_mic_indicator5:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 12 = ACP_FO_PB_Gen_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Gen, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Gen, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_audio_fo_mic_indicator6:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 13 = ACP_FO_PB_Gen2_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_Gen2, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_Gen2, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                // First officer selector datarefs are clamped like the mic
                                // indicators. This differs from the captain side, which passes its
                                // selector values raw.
                                case ZiboDataRefs.B738_comm_fo_audio_sel_com1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 14 = ACP_FO_PB_1_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_1, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_1, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_comm_fo_audio_sel_com2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 15 = ACP_FO_PB_2_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_2, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_2, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_comm_fo_audio_sel_nav1:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 22 = ACP_FO_PB_CBL_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_CBL, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_CBL, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                case ZiboDataRefs.B738_comm_fo_audio_sel_nav2:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 23 = ACP_FO_PB_PP_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_PP, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_PP, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                                // The marker dataref lights PB_7, matching the captain mapping.
                                // The only differences are the clamp and the alpha gate.
                                case ZiboDataRefs.B738_comm_fo_audio_sel_marker:
                                    //===========================================
                                    //
                                    // GartevoFlightSimModule 26 = ACP_FO_PB_7_Status
                                    //
                                    //===========================================
                                    if (value > 0f) value = 1f;
                                    if (mbFirstTelegram)
                                    {
                                        mbFirstTelegram = false;
                                        mbAlpha = IsModuleAlpha(CompDen.PB_7, CompType.Led);
                                    }
                                    if (mbAlpha) SendDigOut(CompDen.PB_7, CompType.Led, value);
                                    else UnSubscribeXP(dataref);
                                    break;
                            }
                            break;
                        default: break;
                    }
                    // Runs after the seat-specific lamp write for every dataref. That includes
                    // datarefs that matched no case and datarefs just unsubscribed. For the cases
                    // that clamp, it receives the clamped value.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception oEx)
            {
                // The exception is logged with Type, the message and TargetSite, then swallowed,
                // so one failing update doesn't stop later ones. These entries are logged with
                // isWarning false.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {oEx.Message} / {oEx.TargetSite}", isWarning: false));
            }
        }
        /// <summary>
        /// Maps a pin change on this seat's panel to one ZiboCommands command for X-Plane. It needs
        /// a connector, an enabled module and a non-null LocalEP; otherwise the pin change is
        /// dropped without a log. No lamp is written here. Within this class, lamps change only
        /// when the resulting dataref value arrives in ReceiveDataFromXplaneServer.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // ManageSimCardDigInputXP is called any time the button is pressed to send a command to X-Plane simulator.
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    // A null LocalEP is taken as no usable link, and the pin change is dropped.
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (Location)
                        {
                            case ModLoc.CAP:
                                // Only a pin reporting State false sends a command; State true is
                                // ignored. Buttons with no case here, such as PB_18, PB_20 and the
                                // FS2020 volume buttons, send nothing under X-Plane.
                                switch (oPin.ConnectedCompID)
                                {
                                    // The six mic buttons send push1 to push6 in the same order as
                                    // the six mic indicator datarefs that light them: PB_Left,
                                    // PB_Centre, PB_Right, PB_21, PB_Gen, PB_Gen2.
                                    case CompDen.PB_Left:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push1);
                                        break;
                                    case CompDen.PB_Centre:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push2);
                                        break;
                                    case CompDen.PB_Right:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push3);
                                        break;
                                    case CompDen.PB_21:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push4);
                                        break;
                                    case CompDen.PB_Gen:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push5);
                                        break;
                                    case CompDen.PB_Gen2:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_capt_mic_push6);
                                        break;
                                    // PB_1 and PB_2 send com1 and com2 selection. PB_CBL, PB_PP
                                    // and PB_7 send nav1, nav2 and marker selection, matching the
                                    // lamps each of those datarefs drives.
                                    case CompDen.PB_1:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_com1_audio_sel);
                                        break;
                                    case CompDen.PB_2:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_com2_audio_sel);
                                        break;
                                    case CompDen.PB_CBL:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_nav1_audio_sel);
                                        break;
                                    case CompDen.PB_PP:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_nav2_audio_sel);
                                        break;
                                    case CompDen.PB_7:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_mark_audio_sel);
                                        break;
                                }
                                break;
                            // The first officer mapping is the same, using the first officer
                            // commands. No alpha check gates input: a non-alpha first officer
                            // panel still sends every command even though its lamps get no dataref
                            // updates.
                            case ModLoc.FO:
                                switch (oPin.ConnectedCompID)
                                {
                                    case CompDen.PB_Left:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push1);
                                        break;
                                    case CompDen.PB_Centre:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push2);
                                        break;
                                    case CompDen.PB_Right:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push3);
                                        break;
                                    case CompDen.PB_21:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push4);
                                        break;
                                    case CompDen.PB_Gen:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push5);
                                        break;
                                    case CompDen.PB_Gen2:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_audio_fo_mic_push6);
                                        break;
                                    case CompDen.PB_1:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_com1_audio_sel);
                                        break;
                                    case CompDen.PB_2:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_com2_audio_sel);
                                        break;
                                    case CompDen.PB_CBL:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_nav1_audio_sel);
                                        break;
                                    case CompDen.PB_PP:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_nav2_audio_sel);
                                        break;
                                    case CompDen.PB_7:
                                        if (oPin.State == false)
                                            moXPConnector?.SendCommand(ZiboCommands.B738_comm_fo_mark_audio_sel);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                // Logged and swallowed like the dataref handler, so a failing command send doesn't
                // escape to the pin reader.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {oEx.Message} / {oEx.TargetSite}", isWarning: false));
            }
        }
        /// <summary>
        /// Power is read after base.SetModPowerXP(value) has run, and the seat switch runs only
        /// when Power equals 1f exactly. Neither seat case writes any output, so the lamps keep
        /// whatever the last datarefs set.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
            if (Power == 1f)
            {
                switch (Location)
                {
                    case ModLoc.CAP:
                        //As per v6, only the “Mic” related lights are managed in this SIM Module
                        break;
                    case ModLoc.FO:
                        //As per v6, only the “Mic” related lights are managed in this SIM Module
                        break;
                }
            }
        }
        /// <summary>
        /// Adds nothing to the base unsubscription. Datarefs dropped by the alpha gate were already
        /// unsubscribed one by one as they arrived.
        /// </summary>
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        // Here below are the PMDG FS2020 Functions
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Holds the LED chosen in this call. It is copied into miSelectedMic at the end so
            // that the next selection can switch it off.
            CompDen iSelectedMic = 0;
            // The base call receives only the field and the value, not AllPmdgData.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal); //manage ModEnabled
            switch (iField)
            {
                // Receiver switch variables are accepted but take no action. Unlike unknown
                // fields, they are not logged.
                case PMDG_NG3_SimVar.COMM_ReceiverSwitches_0:
                case PMDG_NG3_SimVar.COMM_ReceiverSwitches_1:
                case PMDG_NG3_SimVar.COMM_ReceiverSwitches_2:
                    break;
                // The three selected-mic variables share one case. The check below keeps index 0
                // for a captain module and index 1 for a first officer module, so
                // COMM_SelectedMic_2 never changes the lamps of either seat.
                case PMDG_NG3_SimVar.COMM_SelectedMic_0:
                case PMDG_NG3_SimVar.COMM_SelectedMic_1:
                case PMDG_NG3_SimVar.COMM_SelectedMic_2:
                    // Only the selection belonging to this seat drives the mic lamps.
                    if ((Location == ModLoc.CAP && iField != PMDG_NG3_SimVar.COMM_SelectedMic_0) ||
                        (Location == ModLoc.FO && iField != PMDG_NG3_SimVar.COMM_SelectedMic_1)) break;
                    // The lamp lit by the previous selection is switched off before the new one is
                    // lit, so this path keeps at most one mic lamp lit. For example, sVal "2"
                    // lights PB_Right; a later "5" turns PB_Right off and lights PB_21.
                    if (miSelectedMic != 0) SendDigOut(miSelectedMic, CompType.Led, 0f);
                    // The string index 0 to 7 maps in order onto the eight mic LEDs. This is the
                    // same order as the MicButtons enum, running from VHF1 on PB_Left to PA on
                    // PB_Gen2.
                    switch (sVal)
                    {
                        case "0": iSelectedMic = CompDen.PB_Left; break;
                        case "1": iSelectedMic = CompDen.PB_Centre; break;
                        case "2": iSelectedMic = CompDen.PB_Right; break;
                        case "3": iSelectedMic = CompDen.PB_18; break;
                        case "4": iSelectedMic = CompDen.PB_20; break;
                        case "5": iSelectedMic = CompDen.PB_21; break;
                        case "6": iSelectedMic = CompDen.PB_Gen; break;
                        case "7": iSelectedMic = CompDen.PB_Gen2; break;
                        default: break;
                    }
                    SendDigOut(iSelectedMic, CompType.Led, 1f);
                    // The stored value is what the next selection switches off. Nothing else
                    // resets it, including a power-off.
                    miSelectedMic = iSelectedMic;
                    break;
                default:
                    // Any other field is logged as not managed, with isWarning false.
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", isWarning: false));
                    break;
            }
        }
        /// <summary>
        /// Runs the base input handling first. The seat helper then turns the pin into a PMDGEvents
        /// value and an event argument. The event is raised only when the helper returns a value
        /// above 0. Unhandled components, and buttons whose case does nothing for the current pin
        /// state, leave it at 0 and produce no event.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Zero is the no-event marker checked below. A Location other than CAP or FO leaves it
            // there, so such a module raises nothing.
            PMDGEvents PMDGEventID = 0;
            uint iVal = 0;
            base.ManageSimCardDigInputFS2020(oPin); // Manage IDC:
                                                    //      - Power ON
            switch (Location)
            {
                case ModLoc.CAP:
                    PMDGEventID = ManageSimCardDigInputFS2020_CAP(oPin, out iVal);
                    break;
                case ModLoc.FO:
                    PMDGEventID = ManageSimCardDigInputFS2020_FO(oPin, out iVal);
                    break;
            }
            // This test is why the volume buttons raise an event only on State false: on State
            // true their case never assigns PMDGEventID.
            if (PMDGEventID > 0)
            {
                // We have to trigger the event only if one of the buttons, knob or selector is pressed/changed.
                OnPmdgEvt(this, new PmdgEvtArgs(PMDGEventID, iVal));
            }
        }
        /// <summary>
        /// Returns the event for the pin and passes its value out through iVal, or returns 0 with
        /// iVal 0 when the pin needs no event. Mic and volume pushbuttons act only on State false,
        /// flip a remembered toggle and report the new state. Switches and the gain rotary report
        /// both states.
        /// </summary>
        PMDGEvents ManageSimCardDigInputFS2020_CAP(BoardPin oPin, out uint iVal)
        {
            // -----------------------------------------------------
            // This routine is called when one of the buttons, switches or selectors in the
            //     CAPT ACP has been pressed or changed.
            //      Please note that the comment string (//...) after "case CompDen.xx_Name:"
            //            contains the SIM Module 6 number
            // -----------------------------------------------------
            PMDGEvents PMDGEventID = 0;
            // The out parameter gets 0 up front so every path assigns it. Cases that don't set
            // iVal therefore send 0.
            iVal = 0;
            // Holds the VolButtons position for the volume cases. Casting the byte enum gives the
            // list index directly.
            byte Index = 0;

            switch (oPin.ConnectedCompID)
            {
                // Each State false flips the remembered mic state and sends the new value. From
                // the initial false, the first press sends 1 and the second sends 0. The mic lamp
                // is not written here; on this path it follows COMM_SelectedMic_0.
                case CompDen.PB_Left:
                    //===========================================
                    //
                    // SIM Module 6: ACP_CAPT_PB_Left
                    //
                    //===========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        // The list entry must be flipped before iVal is read, because iVal reports
                        // the state after the flip, not before.
                        MicButtonsStateList[(byte)MicButtons.MIC_VHF1] = !MicButtonsStateList[(byte)MicButtons.MIC_VHF1];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_VHF1]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_VHF1_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                // Same toggle pattern as PB_Left, on the MIC_VHF2 entry at index 1.
                case CompDen.PB_Centre:
                    //===========================================
                    //
                    // SIM Module 7: ACP_CAPT_PB_Centre
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_VHF2] = !MicButtonsStateList[(byte)MicButtons.MIC_VHF2];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_VHF2]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_VHF2_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                // Same toggle pattern, on the MIC_VHF3 entry at index 2.
                case CompDen.PB_Right:
                    //===========================================
                    //
                    // SIM Module 8: ACP_CAPT_PB_Right
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_VHF3] = !MicButtonsStateList[(byte)MicButtons.MIC_VHF3];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_VHF3]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_VHF3_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                // PB_18 toggles MIC_HF1 at index 3. The same button is lit for sVal "3" in the
                // selected-mic mapping.
                case CompDen.PB_18:
                    //===========================================
                    //
                    // SIM Module 9: ACP_CAPT_PB_18   
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_HF1] = !MicButtonsStateList[(byte)MicButtons.MIC_HF1];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_HF1]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_HF1_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                // PB_20 toggles MIC_HF2 at index 4, matching sVal "4" in the selected-mic mapping.
                case CompDen.PB_20:
                    //===========================================
                    //
                    // SIM Module 10: ACP_CAPT_PB_20 
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_HF2] = !MicButtonsStateList[(byte)MicButtons.MIC_HF2];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_HF2]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_HF2_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                // There is no else branch here, but iVal already starts at 0 and PMDGEventID stays
                // 0. State true therefore yields no event, as it does for the other mic buttons.
                case CompDen.PB_21:
                    //===========================================
                    //
                    // SIM Module 11: ACP_CAPT_PB_21
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_FLT] = !MicButtonsStateList[(byte)MicButtons.MIC_FLT];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_FLT]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_FLT_MIC_SWITCH_TOGGLE;
                    }
                    break;
                // PB_Gen toggles MIC_SVC at index 6 and PB_Gen2 toggles MIC_PA at index 7,
                // matching sVal "6" and "7".
                case CompDen.PB_Gen:
                    //===========================================
                    //
                    // SIM Module 12: ACP_CAPT_PB_Gen
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_SVC] = !MicButtonsStateList[(byte)MicButtons.MIC_SVC];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_SVC]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_SVC_MIC_SWITCH_TOGGLE;
                    }
                    else iVal = 0;
                    break;
                case CompDen.PB_Gen2:
                    //===========================================
                    //
                    // SIM Module 13: ACP_CAPT_PB_Gen2
                    //
                    //==========================================
                    //ATTENTION: not in microcode 5.45
                    if (oPin.State == false)
                    {
                        MicButtonsStateList[(byte)MicButtons.MIC_PA] = !MicButtonsStateList[(byte)MicButtons.MIC_PA];
                        if (MicButtonsStateList[(byte)MicButtons.MIC_PA]) iVal = 1; //button light
                        else iVal = 0;
                        PMDGEventID = PMDGEvents.EVT_PA_MIC_SWITCH_TOGGLE; ;
                    }
                    else iVal = 0;
                    break;
                // Volume buttons flip their entry in VolButtonsStateList, light the LED with the
                // new state and send that same state. The lamp thus shows the local toggle; no
                // PMDG variable handled in this class sets these lamps.
                case CompDen.PB_1:
                    //===========================================
                    //
                    // SIM Module 14: ACP_CAPT_PB_1
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        // Index 0 is VOL_VHF1. Each volume case picks its own index, so the
                        // buttons toggle independently.
                        Index = (byte)VolButtons.VOL_VHF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_VHF1_VOLUME_SWITCH_TOGGLE;
                        // The cast turns the 0 or 1 into the LED value. The lamp is written before
                        // the caller raises the event.
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // Same pattern on VOL_VHF2 at index 1.
                case CompDen.PB_2:
                    //===========================================
                    //
                    // SIM Module 15: ACP_CAPT_PB_2
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_VHF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_VHF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_8 uses VOL_HF1 at index 3 and PB_9 uses VOL_HF2 at index 4.
                case CompDen.PB_8:
                    //===========================================
                    //
                    // SIM Module 17: ACP_CAPT_PB_8
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_HF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_HF1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_9:
                    //===========================================
                    //
                    // SIM Module 18: ACP_CAPT_PB_9
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_HF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_HF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_13 uses VOL_FLT at index 5.
                case CompDen.PB_13:
                    //===========================================
                    //
                    // SIM Module 19: ACP_CAPT_PB_13
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_FLT;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FLT_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_4 uses VOL_SVC at index 6 and PB_5 uses VOL_PA at index 7.
                case CompDen.PB_4:
                    //===========================================
                    //
                    // SIM Module 20: ACP_CAPT_PB_4
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_SVC;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_SVC_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_5:
                    //===========================================
                    //
                    // SIM Module 21: ACP_CAPT_PB_5
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_PA;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_PA_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_CBL uses VOL_NAV1 at index 8 and PB_PP uses VOL_NAV2 at index 9. This is the
                // same nav pairing as on the X-Plane path.
                case CompDen.PB_CBL:
                    //===========================================
                    //
                    // SIM Module 22: ACP_CAPT_PB_CBL
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_NAV1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_NAV1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_PP:
                    //===========================================
                    //
                    // SIM Module 23: ACP_CAPT_PB_PP
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_NAV2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_NAV2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_CAM uses VOL_ADF1 at index 10 and PB_6 uses VOL_ADF2 at index 11.
                case CompDen.PB_CAM:
                    //===========================================
                    //
                    // SIM Module 24: ACP_CAPT_PB_CAM
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_ADF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_ADF1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_6:
                    //===========================================
                    //
                    // SIM Module 25: ACP_CAPT_PB_6
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_ADF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_ADF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_7 uses VOL_MKR at index 12, the marker entry, matching the marker pairing on
                // the X-Plane path.
                case CompDen.PB_7:
                    //===========================================
                    //
                    // SIM Module 26: ACP_CAPT_PB_7
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_MKR;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_MKR_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_10 uses VOL_SPKR at index 13, the last entry of the fourteen-item list.
                case CompDen.PB_10:
                    //===========================================
                    //
                    // SIM Module 27: ACP_CAPT_PB_10
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_SPKR;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_SPKR_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // Switches report every state change. State true gives 1 and State false gives 0,
                // with no stored state, so the event carries the switch's current position.
                case CompDen.SW_13:
                    //===========================================
                    //
                    // SIM Module 31: ACP_CAPT_SW_13
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_FLT_INTERPHONE_TOGGLE;
                    if (oPin.State == false) iVal = 0; else iVal = 1;
                    break;
                // Service interphone follows the same rule as SW_13: both states raise
                // EVT_SVC_INTERPHONE_TOGGLE with 1 or 0.
                case CompDen.SW_12:
                    PMDGEventID = PMDGEvents.EVT_SVC_INTERPHONE_TOGGLE;
                    if (oPin.State == false) iVal = 0; else iVal = 1;
                    break;
                // The event value comes entirely from SetValSC_ToggleSW_3P for this pin. The event
                // id is set first, so every SC_6 pin change raises an event.
                case CompDen.SC_6:
                    //===========================================
                    //
                    // SIM Module 32: ACP_CAPT_SC_6
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_AUDIO_SELECTOR_TOGGLE;
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                // On State false, OUT1 sends 0 and OUT3 sends 2, and a State false on any other
                // pin keeps the default 0. Any State true sends 1. For example, State false on
                // OUT3 gives iVal 2, and the following State true on that pin gives 1.
                case CompDen.GAIN:
                    //===========================================
                    //
                    // SIM Module 33: ACP_CAPT_GAIN
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_GAIN_CONTROLS;
                    // The else below belongs to this if, not to the switch. State true therefore
                    // yields 1 whichever pin reported it.
                    if (oPin.State == false)
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen.OUT1:
                                iVal = 0;
                                break;
                            case CompPinDen.OUT3:
                                iVal = 2;
                                break;
                        }
                    else iVal = 1;
                    break;
                default: break;
            }
            // Returns 0 for any component without a case, so ManageSimCardDigInputFS2020 raises
            // nothing for it.
            return PMDGEventID;
        }
        /// <summary>
        /// Follows the same contract as the captain helper but produces first officer events. Mic
        /// buttons here keep no toggle state: State false sends 1 and State true sends 0. Both
        /// states raise an event, because the event id is set before the state test.
        /// </summary>
        PMDGEvents ManageSimCardDigInputFS2020_FO(BoardPin oPin, out uint iVal)
        {
            // -----------------------------------------------------
            // This routine is called when one of the buttons, switches or selectors in the
            //     FO ACP has been pressed or changed.
            //      Please note that the comment string (//...) after "case CompDen.xx_Name:"
            //            contains the SIM Module 6 number
            // -----------------------------------------------------
            PMDGEvents PMDGEventID = 0;
            // Every path assigns the out parameter through this default. Volume cases on State
            // true return it unchanged with event 0.
            iVal = 0;
            byte Index = 0;

            switch (oPin.ConnectedCompID)
            {
                // For a press and release, this yields two events for the same id, the first with
                // 1 and the second with 0. This differs from the captain side, which raises one
                // event per State false.
                case CompDen.PB_Left:
                    //===========================================
                    //
                    // SIM Module 6: ACP_FO_PB_Left
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_VHF1_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_Centre:
                    //===========================================
                    //
                    // SIM Module 7: ACP_FO_PB_Centre
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_VHF2_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_Right:
                    //===========================================
                    //
                    // SIM Module 8: ACP_FO_PB_Right
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_VHF3_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                // PB_18 and PB_20 map to the first officer HF1 and HF2 mic events with the same
                // stateless 1 and 0 values.
                case CompDen.PB_18:
                    //===========================================
                    //
                    // SIM Module 9: ACP_FO_PB_18
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_HF1_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_20:
                    //===========================================
                    //
                    // SIM Module 10: ACP_FO_PB_20
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_HF2_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_21:
                    //===========================================
                    //
                    // SIM Module 11: ACP_FO_PB_21
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_FLT_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_Gen:
                    //===========================================
                    //
                    // SIM Module 12: ACP_FO_PB_Gen
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_SVC_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                case CompDen.PB_Gen2:
                    //===========================================
                    //
                    // SIM Module 13: ACP_FO_PB_Gen2
                    //
                    //===========================================
                    PMDGEventID = PMDGEvents.EVT_FO_PA_MIC_SWITCH_TOGGLE;
                    if (oPin.State == false) iVal = 1;
                    else iVal = 0;
                    break;
                // Volume toggles behave as on the captain side. They use this instance's own
                // VolButtonsStateList, so each seat's volume states are independent of the other
                // seat.
                case CompDen.PB_1:
                    //===========================================
                    //
                    // SIM Module 14: ACP_FO_PB_1
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_VHF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_VHF1_VOLUME_SWITCH_TOGGLE;
                        // The lamp is written from the toggled state before the caller raises the
                        // event, exactly as in the captain handler.
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_2:
                    //===========================================
                    //
                    // SIM Module 15: ACP_FO_PB_2
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_VHF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_VHF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_8:
                    //===========================================
                    //
                    // SIM Module 17: ACP_FO_PB_8
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_HF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_HF1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_9:
                    //===========================================
                    //
                    // SIM Module 18: ACP_FO_PB_9
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_HF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_HF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_13:
                    //===========================================
                    //
                    // SIM Module 19: ACP_FO_PB_13
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_FLT;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_FLT_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_4 uses VOL_SVC at index 6, and PB_5 below uses VOL_PA at index 7.
                case CompDen.PB_4:
                    //===========================================
                    //
                    // SIM Module 20: ACP_FO_PB_4
                    //
                    //===========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_SVC;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_SVC_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_5:
                    //===========================================
                    //
                    // SIM Module 21: ACP_FO_PB_5
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_PA;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_PA_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_CBL and PB_PP toggle VOL_NAV1 and VOL_NAV2 at indices 8 and 9.
                case CompDen.PB_CBL:
                    //===========================================
                    //
                    // SIM Module 22: ACP_FO_PB_CBL
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_NAV1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_NAV1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_PP:
                    //===========================================
                    //
                    // SIM Module 23: ACP_FO_PB_PP
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_NAV2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_NAV2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_CAM and PB_6 toggle VOL_ADF1 and VOL_ADF2 at indices 10 and 11.
                case CompDen.PB_CAM:
                    //===========================================
                    //
                    // SIM Module 24: ACP_FO_PB_CAM
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_ADF1;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_ADF1_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_6:
                    //===========================================
                    //
                    // SIM Module 25: ACP_FO_PB_6
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_ADF2;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_ADF2_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                case CompDen.PB_7:
                    //===========================================
                    //
                    // SIM Module 26: ACP_FO_PB_7
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_MKR;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_MKR_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // PB_10 uses VOL_SPKR at index 13, the last list entry.
                case CompDen.PB_10:
                    //===========================================
                    //
                    // SIM Module 27: ACP_FO_PB_10
                    //
                    //==========================================
                    if (oPin.State == false)
                    {
                        Index = (byte)VolButtons.VOL_SPKR;
                        VolButtonsStateList[Index] = !VolButtonsStateList[Index];
                        if (VolButtonsStateList[Index]) iVal = 1; else iVal = 0; //button light

                        PMDGEventID = PMDGEvents.EVT_FO_SPKR_VOLUME_SWITCH_TOGGLE;
                        SendDigOut(oPin.ConnectedCompID, CompType.Led, (float)iVal);
                    }
                    break;
                // Interphone switches send 1 for State true and 0 for State false on every change,
                // with no stored state.
                case CompDen.SW_13:
                    //===========================================
                    //
                    // SIM Module 31: ACP_FO_SW_13
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_FO_FLT_INTERPHONE_TOGGLE;
                    if (oPin.State == false) iVal = 0; else iVal = 1;
                    break;
                case CompDen.SW_12:
                    PMDGEventID = PMDGEvents.EVT_FO_SVC_INTERPHONE_TOGGLE;
                    if (oPin.State == false) iVal = 0; else iVal = 1;
                    break;
                // As on the captain side, the value comes from SetValSC_ToggleSW_3P and every pin
                // change raises the event.
                case CompDen.SC_6:
                    //===========================================
                    //
                    // SIM Module 32: ACP_FO_SC_6
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_FO_AUDIO_SELECTOR_TOGGLE;
                    iVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.GAIN:
                    //===========================================
                    //
                    // SIM Module 33: ACP_FO_GAIN
                    //
                    //==========================================
                    PMDGEventID = PMDGEvents.EVT_FO_GAIN_CONTROLS;
                    // Same mapping as the captain GAIN case: on State false, OUT1 gives 0 and OUT3
                    // gives 2, another pin keeps 0, and any State true gives 1.
                    if (oPin.State == false)
                        switch (oPin.ConnectedPinDen)
                        {
                            case CompPinDen.OUT1:
                                iVal = 0;
                                break;
                            case CompPinDen.OUT3:
                                iVal = 2;
                                break;
                        }
                    else iVal = 1;
                    break;
                default: break;
            }
            return PMDGEventID;
        }
        /// <summary>
        /// Only MCPPowerTransition affects power; every other field is ignored. Power takes the
        /// received value, and when that value is exactly 0f, every digital component is driven
        /// off. Any other value only updates Power and leaves outputs as they are until later
        /// updates rewrite them.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField == PMDG_NG3_SimVar.MCPPowerTransition)
            {
                Power = value;
                // Power OFF?
                if (value == 0f)
                {
                    // Each component that FindComponents returns for CompClass.Digital gets
                    // outValue false. This includes lamps lit by the selected-mic and volume
                    // logic. Their remembered states in VolButtonsStateList, MicButtonsStateList
                    // and miSelectedMic are not reset, so the next toggle continues from the old
                    // state.
                    foreach (Component item in FindComponents(CompClass.Digital))
                        SendDigOut(item, outValue: false);
                }
            }
        }
    }
}
