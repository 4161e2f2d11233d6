/*
 * Builds the back-panel wiring schedule for the MIP panel variant named 737 by tying each
 * connector pin of its interface cards to a named cockpit component, its location, its component
 * type and the pin's role. CreateMotherWirSch_Backpanel walks every mother card held by the MIP
 * object. For each card it maps the digital inputs on connectors 13 and 14, then the outputs on
 * connectors 17 and 19. CreateDaughterWirSch_Backpanel looks up one daughter card by board ID and
 * maps either its inputs or its outputs. Every mapping goes through the inherited
 * MapDigIOWithSimCard helper with an explicit pin number, so where a call sits in its block
 * decides which pin it claims.
 */
using SimDefinitions;
using SimCards;
using VelneRex.Modules.MIP;


namespace VelneRex.Modules.MIP
{


    /// <summary>
    /// Wiring schedule for one panel type, built on WireSchedule. The base class supplies
    /// MapDigIOWithSimCard and the virtual entry points that this class overrides with fixed pin
    /// tables.
    /// </summary>
    public class MIP_WirSch737 : WireSchedule
    {

        /// <summary>
        /// MIP object passed in at construction. Only its SimCardMotherBoardsList is read here, to
        /// find the mother cards to wire.
        /// </summary>
        private MIP moMIP;


        /// <summary>
        /// The first, third and fourth arguments go straight to the WireSchedule base constructor.
        /// The MIP reference is kept locally because the base does not receive it.
        /// </summary>
        public MIP_WirSch737(CylaRix oCylaRix, MIP oMIP,
            string sRel, SimDefinitions.Aircraft iSimMod) : base(oCylaRix, sRel, iSimMod)
        {


            // Must be set before CreateMotherWirSch_Backpanel runs, since that method reads the
            // card list through this field.
            moMIP = oMIP;


        }


        /// <summary>
        /// Entry point for the mother cards. If the MIP card list is empty, nothing is wired and no
        /// error is raised.
        /// </summary>
        public override void CreateMotherWirSch_Backpanel()
        {
            // Basic initialization and wiring

            foreach (SimCardMother oSC in moMIP.SimCardMotherBoardsList)
            {
                // Analog inputs are switched on for every mother card in the list, even though
                // this class maps only digital pins.
                oSC.AnalogInputsActivated = true;
                // Inputs are mapped before outputs for each card. The two methods use different
                // connectors (13 and 14 for inputs, 17 and 19 for outputs), so their pin numbers
                // do not overlap on a card.
                MapDigInsWithMotherSimCard_Backpanel(oSC);

                MapDigOutsWithMotherSimCard_Backpanel(oSC);
            }

        }


        /// <summary>
        /// Fills connectors 13 and 14 of one mother card with switch, button, selector and encoder
        /// pins. Pins are grouped in blocks starting at 1, 11, 21, (27) and 31. Each block restarts
        /// the counter, so adding or removing a line shifts only the pins after it in that block.
        /// Free pins between blocks act as headroom. For example, connector 13 leaves 9, 10, 19,
        /// 20, 26, 29 and 30 unused.
        /// </summary>
        protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {

            // All calls up to the reassignment further down go to connector 13.
            BoardConnID bin = BoardConnID.BackPanConnector_13;

            //////////////////////////////////////////////////////////////////////

            byte i = 1;

            // The counter is a byte, and i++ passes the current value before incrementing. This
            // call therefore gets pin 1, the next one gets 2, and so on. The highest pin used in
            // this file is 38.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AFDS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_1, "1", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AFDS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_2, "2", "");

            // The same component name is used again for the right-hand side. The SimModType and
            // ModLoc arguments are what tell the two switches apart.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AFDS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_1, "1", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AFDS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_2, "2", "");

            // Pins 5 to 7 are push buttons, each wired on a single common pin. Their label and
            // value strings are left empty.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AP_PRST, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AT_PRST, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.FMC_PRST, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");

            // Pin 8 is the last pin of the first block. Pins 9 and 10 stay unassigned because the
            // counter jumps to 11 next.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Standby, ModLoc.Central, CompDen.ALTERNATE_PITOT_STATIC, CompType.Toggle_3pos, CompPinDen.FuncSwitch_Common, "ALT", "");



            // Restarting the counter at a fixed value pins this block to 11–18 however many lines
            // the block above holds.
            i = 11;

            // Each rotary position takes its own pin and carries a label plus a second string.
            // Here the labels run OPFD, NORM, ENG, PFD, MFD against "-1" to "3" on pins 11 to 15.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_1, "OPFD", "-1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_2, "NORM", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_3, "ENG", "1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_4, "PFD", "2");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_5, "MFD", "3");

            // The second selector continues the same block on pins 16 to 18. Its three positions
            // carry "-1", "0" and "1".
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_1, "ENG", "-1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_2, "NORM", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_Capt, ModLoc.Pilot_Left, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_3, "ND", "1");


            // Block at 21–25: three push buttons on pins 21 to 23, then the two switch positions
            // on pins 24 and 25.
            i = 21;

            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_RECALL, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.MASTER_CAUTION, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.FIRE_WARN, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");

            // The two positions of this three-position toggle use consecutive pins 24 and 25. Only
            // Pos_1 and Pos_2 are mapped.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.LIGHTS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_1, "TEST", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.LIGHTS_TEST, CompType.Toggle_3pos, CompPinDen.Pos_2, "DIM", "");


            // The block at 27 leaves pin 26 unassigned. The gear lever positions UP and DN sit on
            // pins 27 and 28.
            i = 27;

            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.GEAR_LEVER, CompType.Toggle_3pos, CompPinDen.Pos_1, "UP", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.GEAR_LEVER, CompType.Toggle_3pos, CompPinDen.Pos_2, "DN", "");


            // The right-side selectors mirror the left ones on pins 31 to 38.
            i = 31;

            // The pin order is reversed compared with the left side, running MFD to OPFD, but each
            // label keeps the same second string as on the left. MFD stays "3" and OPFD stays
            // "-1", while Pos_1 now means MFD.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_1, "MFD", "3");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_2, "PFD", "2");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_3, "ENG", "1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_4, "NORM", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.MAIN_PANEL_DUS, CompType.RotarySwitch, CompPinDen.Pos_5, "OPFD", "-1");

            // The lower selector is mirrored the same way. ND on Pos_1 keeps "1" and ENG on Pos_3
            // keeps "-1", on pins 36 to 38.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_1, "ND", "1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_2, "NORM", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_DU_Select_FO, ModLoc.Pilot_Right, CompDen.LOWER_DU, CompType.RotarySwitch, CompPinDen.Pos_3, "ENG", "-1");






            //////////////////////////////////////////////////////////////////////

            bin = BoardConnID.BackPanConnector_14;


            // Switching to connector 14 and resetting the counter means pin numbers start again at
            // 1 for the new connector.
            i = 1;
            // A rotary encoder takes two pins, A then B, here 1 and 2. Both must stay adjacent
            // entries for the same component.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_A, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_B, "", "");

            // Pin 3 carries the push function of the same knob as a separate push-button
            // component.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_PUSH, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");


            // Selector positions are spread over the connector rather than kept together. Pos_1
            // and Pos_2 are on pins 4 and 5, Pos_3 and Pos_4 on 7 and 8, Pos_5 and Pos_6 on 12 and
            // 13, and Pos_7 on 15. The second strings fall from "6" to "0" as the position number
            // rises.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_1, "SET", "6");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_2, "<", "5");



            // Pin 6 sits between selector positions, so moving this line would renumber Pos_3 and
            // Pos_4.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SIXPACK_FO_2, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_3, "VREF", "4");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_4, "WT", "3");



            // Pins 9 to 11 of connector 14 stay free. This block covers 12 to 18.
            i = 12;
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_5, "VR", "2");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_6, "V1", "1");



            // This entry reuses the component name of the side toggles but is registered as a push
            // button under a different module type, on pin 14.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Lower, ModLoc.Central, CompDen.AFDS_TEST, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");


            // Pin 15 holds the last selector position, "AUTO" with "0", after the push button on
            // 14.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.SPD_REF_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_7, "AUTO", "0");




            // Pins 16 to 18 hold three toggles, each wired on one common pin.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Lower, ModLoc.Central, CompDen.AUX_SWITCH_1, CompType.Toggle_3pos, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Lower, ModLoc.Central, CompDen.AUX_SWITCH_2, CompType.Toggle_3pos, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Lower, ModLoc.Central, CompDen.AUX_SWITCH_3, CompType.Toggle_3pos, CompPinDen.FuncSwitch_Common, "", "");




            // Block at 21–28 for the second knob group: encoder A/B on 21 and 22, its push on 23,
            // and selector positions interleaved with one push button on 26.
            i = 21;
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_A, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_B, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_PUSH, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            // Positions 1 and 2 ("BOTH"/"1" and "AUTO"/"0") take pins 24 and 25. Positions 3 and 4
            // come after the button on pin 26.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_1, "BOTH", "1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_2, "AUTO", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.MFD_ENG, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            // Pos_3 and Pos_4 carry "-1" and "-2" on pins 27 and 28, continuing the descending
            // values after "1" and "0".
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_3, "1", "-1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.N1_SET_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_4, "2", "-2");

            // Block at 31–38: six selector positions on 31 to 36, then two toggle positions on 37
            // and 38.
            i = 31;
            // The second string rises from "0" for RTO to "5" for MAX in the same order as Pos_1
            // to Pos_6 and pins 31 to 36.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_1, "RTO", "0");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_2, "OFF", "1");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_3, "1", "2");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_4, "2", "3");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_5, "3", "4");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTOBRAKE_SELECTOR, CompType.RotarySwitch, CompPinDen.Pos_6, "MAX", "5");

            // Pos_2 is listed before Pos_1, so RESET lands on pin 37 and USED on pin 38. Pin
            // assignment follows call order, not the position number.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.FUEL_FLOW_SWITCH, CompType.Toggle_3pos, CompPinDen.Pos_2, "RESET", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.FUEL_FLOW_SWITCH, CompType.Toggle_3pos, CompPinDen.Pos_1, "USED", "");


        }   // end method MapDigInsWithMotherSimCard_Backpanel



        /// <summary>
        /// Fills output connectors 17 and 19 of one mother card with LED and backlight pins. It
        /// uses the same fixed-block pattern as the inputs, with the counter reset at 11, 21 and 31
        /// or other set values.
        /// </summary>
        protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {

            // The initial Unknown connector and the starting counter value are replaced before the
            // first call below.
            BoardConnID bou = BoardConnID.Unknown;


            byte i = 1;


            // Connector 17 holds the outputs for the left side plus some central indicators.
            bou = BoardConnID.BackPanConnector_17;
            i = 1;

            // Pins 1 to 5 drive the left-side LEDs, two per red/amber pair plus one single LED.
            // The last shares its component name with the input push button on connector 13, so
            // input and output are registered separately by pin role.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AP_PRST_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AP_PRST_AMBER, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AT_PRST_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.AT_PRST_AMBER, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_Capt, ModLoc.Pilot_Left, CompDen.FMC_PRST, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 6 to 8 complete the first block with central indicator LEDs.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.LE_FLAPS_EXT, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.LE_FLAPS_TRANSIT, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.SPEEDBRAKE_ARMED, CompType.LED, CompPinDen.LED_Out, "", "");


            // Pins 9 and 10 stay unused. Pins 11 to 18 drive the left annunciator LEDs.
            i = 11;

            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_1, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_2, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_3, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_4, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_5, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.SIXPACK_CAPT_6, CompType.LED, CompPinDen.LED_Out, "", "");
            // FIRE_WARN and MASTER_CAUTION also appear as push-button inputs on connector 13.
            // These are their LED outputs on pins 17 and 18.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.FIRE_WARN, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_Capt, ModLoc.Pilot_Left, CompDen.MASTER_CAUTION, CompType.LED, CompPinDen.LED_Out, "", "");


            // Only pin 21 is used in this block. The jump to 23 leaves pin 22 unassigned.
            i = 21;

            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.STAB_OUT_OF_TRIM, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 23 to 28 drive panel lights as Backlight components with a Lamp_Out pin role
            // rather than LED_Out.
            i = 23;

            // PANEL_LIGHT_1 to PANEL_LIGHT_6 are on connector 17. Numbers 7 and 8 continue on
            // connector 19, pins 37 and 38.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_1, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_2, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_3, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_4, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_5, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_6, CompType.Backlight, CompPinDen.Lamp_Out, "", "");


            // Connector 19 holds the right-side outputs plus gear and other central indicators.
            // The counter starts over at 1.
            bou = BoardConnID.BackPanConnector_19;
            i = 1;

            // Pins 1 to 5 mirror the left-side LEDs of connector 17 in the same order. Only the
            // module type and location change.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AP_PRST_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AP_PRST_AMBER, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AT_PRST_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.AT_PRST_AMBER, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Side_FO, ModLoc.Pilot_Right, CompDen.FMC_PRST, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 6 to 8 are central LEDs, the last belonging to the lower-centre module.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.FLAPS_LOAD_RELIEF, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.SPEEDBRAKE_DO_NOT_ARM, CompType.LED, CompPinDen.LED_Out, "", "");

            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center_Lower, ModLoc.Central, CompDen.AUX_LIGHT, CompType.LED, CompPinDen.LED_Out, "", "");

            i = 11;

            // Pins 11 to 18 drive the right annunciator LEDs in the same order as the left ones on
            // connector 17.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_1, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_2, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_3, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_4, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_5, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.SIXPACK_FO_6, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.FIRE_WARN, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Annunc_FO, ModLoc.Pilot_Right, CompDen.MASTER_CAUTION, CompType.LED, CompPinDen.LED_Out, "", "");

            // Gear indicators take pins 21 to 26.
            i = 21;

            // All three green LEDs come first (nose, left, right), then the three red ones in the
            // same order.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.NOSE_GEAR_GREEN, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.LEFT_GEAR_GREEN, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.RIGHT_GEAR_GREEN, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.NOSE_GEAR_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.LEFT_GEAR_RED, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Gear, ModLoc.Central, CompDen.RIGHT_GEAR_RED, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 31 to 34 drive four single LEDs, two from the selector module and two from the
            // central module.
            i = 31;

            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.ANTI_SKID_INOP, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center_Selectors, ModLoc.Central, CompDen.AUTO_BRAKE_DISARM, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.BRAKE_TEMP, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.GPWS_INOP, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 35 and 36 are skipped. The last two panel lights go on pins 37 and 38.
            i = 37;

            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_7, CompType.Backlight, CompPinDen.Lamp_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Center, ModLoc.Central, CompDen.PANEL_LIGHT_8, CompType.Backlight, CompPinDen.Lamp_Out, "", "");



        }   // end method MapDigOutsWithMotherSimCard_Backpanel



        /// <summary>
        /// Maps one daughter card chosen by board ID. Only two IDs are handled, one for an input
        /// daughter and one for an output daughter. Any other ID returns without mapping anything.
        /// </summary>
        public override void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID)
        {
            // Only one of these two locals is assigned on any call, depending on the branch taken.
            DigInputsDaughter oDaughterIn;
            DigOutputsDaughter oDaughterOu;


            // The board ID decides both which daughter is fetched and whether it is treated as an
            // input or output board.
            switch (iBoardID)
            {
                // The input daughter is looked up on the given mother card and wired by
                // MapDaughtersDIO_Inputs.
                case SimCardBoardID.Board_MIP_GEAR_BRAKES:
                    {
                        // The explicit cast throws InvalidCastException if the found daughter is
                        // of another type. A null result passes through the cast as null.
                        oDaughterIn = (DigInputsDaughter)oSC.FindDaughter(iBoardID);
                        MapDaughtersDIO_Inputs(oDaughterIn);
                        break;
                    }

                // The output daughter is looked up the same way and wired by
                // MapDaughtersDIO_Outputs.
                case SimCardBoardID.Board_RIP_CENTRAL_FRONT:
                    {
                        // The same cast rule applies here, for DigOutputsDaughter.
                        oDaughterOu = (DigOutputsDaughter)oSC.FindDaughter(iBoardID);
                        MapDaughtersDIO_Outputs(oDaughterOu);
                        break;
                    }

                // Unlisted board IDs leave the daughter unmapped.
                default:
                    break;
            }


        }   // end method CreateDaughterWirSch_Backpanel






        /// <summary>
        /// Wires the input daughter card. It reuses connector ID 13 and pin numbers that also
        /// appear in the mother mapping, but the daughter card is passed as the first argument
        /// instead of the mother card.
        /// </summary>
        public override void MapDaughtersDIO_Inputs(SimCards.DigInputsDaughter oSC)
        {

            // The Unknown connector and zero counter are overwritten before any call uses them.
            BoardConnID bin = BoardConnID.Unknown;

            byte i = 0;

            // Every daughter input below goes to connector 13, in blocks at 1–7, 11–17 and 21–28.
            bin = BoardConnID.BackPanConnector_13;
            i = 1;


            // Pins 1 to 7 hold the left-side push buttons: six numbered ones, then BELOW_GS on pin
            // 7.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_1, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_2, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_3, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_4, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_5, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_PUSH_6, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.BELOW_GS, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");

            // Pins 8 to 10 stay free. The right side repeats the same layout from pin 11.
            i = 11;

            // The component names are identical to the left block. Module type MIP_Daughter_FO and
            // location Pilot_Right keep them distinct.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_1, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_2, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_3, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_4, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_5, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_PUSH_6, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.BELOW_GS, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");

            // Pins 21 to 28 hold the centre module: five push buttons, an encoder and its push.
            i = 21;

            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_PUSH_1, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_PUSH_2, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_PUSH_3, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_PUSH_4, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_PUSH_5, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");
            // The encoder's A and B phases take pins 26 and 27, and the knob's push switch follows
            // on pin 28.
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_A, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_KNOB, CompType.RotaryEncoder, CompPinDen.Encoder_B, "", "");
            MapDigIOWithSimCard(oSC, bin, i++, SimModType.MIP_Daughter_Center, ModLoc.Central, CompDen.CTR_KNOB_PUSH, CompType.PushButton, CompPinDen.FuncSwitch_Common, "", "");

        }   // end method MapDaughtersDIO_Inputs






        /// <summary>
        /// Wires the output daughter card on connector 17 with LED pins for both sides. The
        /// connector ID and pin numbers overlap those of the mother mapping, but they are applied
        /// to the daughter card passed in.
        /// </summary>
        protected override void MapDaughtersDIO_Outputs(DigOutputsDaughter oSC)
        {

            // The initial values are replaced before the first mapping call.
            BoardConnID bou = BoardConnID.Unknown;

            byte i = 1;

            // All daughter outputs go to connector 17, in blocks at 1–8, 11–13, 16–18 and 21–28.
            bou = BoardConnID.BackPanConnector_17;
            i = 1;

            // Pins 1 to 8 drive the left-side lights 1 to 6, then BELOW_GS on pin 7 and light 7 on
            // pin 8. BELOW_GS is also a push-button input on the input daughter.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_1, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_2, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_3, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_4, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_5, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_6, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.BELOW_GS, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_7, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 9 and 10 stay unused. The remaining three left-side lights take pins 11 to 13.
            i = 11;

            // The order is 10, 8, 9, so SIDE_LIGHT_10 gets pin 11, SIDE_LIGHT_8 pin 12 and
            // SIDE_LIGHT_9 pin 13. Pin follows call order, not the light number.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_10, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_8, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_Capt, ModLoc.Pilot_Left, CompDen.SIDE_LIGHT_9, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 14 and 15 are skipped. The right side's lights 10, 8 and 9 take pins 16 to 18
            // in the same order as the left.
            i = 16;

            // The same component names as the left block, told apart by MIP_Daughter_FO and
            // Pilot_Right.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_10, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_8, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_9, CompType.LED, CompPinDen.LED_Out, "", "");

            // Pins 19 and 20 are skipped. The right-side lights 1 to 7 and BELOW_GS fill pins 21
            // to 28.
            i = 21;

            // This block mirrors the left block at pins 1 to 8 line for line, so pin 21 matches
            // pin 1, pin 27 (BELOW_GS) matches pin 7, and pin 28 matches pin 8.
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_1, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_2, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_3, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_4, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_5, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_6, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.BELOW_GS, CompType.LED, CompPinDen.LED_Out, "", "");
            MapDigIOWithSimCard(oSC, bou, i++, SimModType.MIP_Daughter_FO, ModLoc.Pilot_Right, CompDen.SIDE_LIGHT_7, CompType.LED, CompPinDen.LED_Out, "", "");


        }   // end method MapDaughtersDIO_Outputs




    }   // end class MIP_WirSch737

}   // end namespace
