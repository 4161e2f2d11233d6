/*
 * Binds the forward overhead panel's free-wiring hardware to simulator components for this wire
 * schedule. The display method copies the configured brightness to the mother card. It then
 * registers each seven-segment and triple seven-segment display position under one of two layouts,
 * chosen by the running application, and finally sends the digital outputs of the card's active
 * boards. The daughter method looks up a daughter board by ID and hands it to a per-board mapping
 * method. The input mapping shown walks connector pins with a running counter, giving each switch
 * position, push button and rotary position its own pin.
 */
using SimCards;
using SimDefinitions;
using VelneRex.Modules.FOVER;


namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Builds the display layout for one mother card. The layout branch is picked by the
        /// application read from moCylaRix. Each MapDisplaysWithSimCards call takes a module type,
        /// a location, a component, a first position, a number of consecutive positions and a
        /// display.
        /// </summary>
        protected override void MapDisplaysWithMotherSimCard_FreeWiring(SimCards.SimCardMother oSC)
        {
            // Brightness is copied to the card before any display is mapped; the explicit cast
            // narrows the configured value to a byte.
            oSC.DisplaysBrightness = (byte)(moFwdOver.DisplaysBrightness);
			
			// Both branches drive the same display positions. In this branch (X-Plane and iFly, as
			// the metering and pressurization panels build them) one entry spans
			// several consecutive positions, for example altimeter 2 at 14 with 3. The other
			// branch maps the same span one position at a time, here 14, 15 and 16. If a position
			// changes in one branch, the matching entries in the other branch must change too.
			if (moCylaRix.GartevoApplication != GartevoApp.FS2020)
			{
						//7-Segments
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._396_00_71_ALTIMETER_NO_1, 11, 2, Display.ALTIMETER_NO_1);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._400_00_72_ALTIMETER_NO_2, 14, 3, Display.ALTIMETER_NO_2);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._404_00_73_ALTIMETER_BARO, 17, 1, Display.ALTIMETER_BARO);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._405_00_74_RUDRTRIM, 31, 2, Display.RUDDER_TRIM);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._408_00_75_GEAR_LED_LG, 33, 2, Display.GEAR_LED_NOSE);
						// Spans in this branch sit side by side: altimeter 1 takes 11-12,
						// altimeter 2 14-16, baro 17, rudder trim 31-32, nose gear 33-34 and right
						// gear 35-37. Raising rudder trim to a count of 3, for example, would
						// reach 33, the nose gear's first position.
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._411_00_75_GEAR_LED_NG, 35, 3, Display.GEAR_LED_RIGHT);
						//Triple7Segments
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._473_00_00_ISIS_IAS_GS_3DIG7SEGMENTS, 11, 5, Display.ISIS_IAS_GS);
						// Spans of five cover 11-15 and 31-35 on SIM_CARD_DISPLAY_2, matching the
						// five single positions per display in the other branch. These numbers
						// repeat ones used on SIM_CARD_DISPLAY_1, and the calls differ there only
						// in the module type argument.
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._479_00_00_ISIS_TAS_TIMER_3DIG7SEGMENTS, 31, 5, Display.ISIS_TAS_TIMER);
			}
			else
			{
						//7-Segments
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._397_00_21_ALTIMETER_NO_1_CTR, 11, 1, Display.ALTIMETER_NO_1);
						// Every entry in this branch has a count of 1 and its own component, so
						// each digit group is addressed separately. Position 13 stays unmapped on
						// the first display card, as in the other branch where altimeter 1 spans
						// only 11 and 12.
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._398_00_33_ALTIMETER_NO_1_LEFT, 12, 1, Display.ALTIMETER_NO_1_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._401_00_22_ALTIMTER_NO_2_CTR, 14, 1, Display.ALTIMETER_NO_2);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._402_00_34_ALTIMTER_NO_2_LEFT, 15, 1, Display.ALTIMETER_NO_2_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._403_00_35_ALITMETER_NO_2_RIGHT, 16, 1, Display.ALTIMETER_NO_2_RIGHT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._406_00_24_RUDDERTRIM_CTR, 31, 1, Display.RUDDER_TRIM);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._407_00_36_RUDDERTRIM_LEFT, 32, 1, Display.RUDDER_TRIM_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._409_00_25_GEAR_LED_LG_CTR, 33, 1, Display.GEAR_LED_NOSE);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._410_00_37_GEAR_LED_LG_L, 34, 1, Display.GEAR_LED_NOSE_LEFT);
						// The baro entry is the only one identical in both branches: same
						// component, position 17 and count 1.
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._404_00_73_ALTIMETER_BARO, 17, 1, Display.ALTIMETER_BARO);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._412_00_27_GEAR_LED_NG_CTR, 35, 1, Display.GEAR_LED_RIGHT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._413_00_38_GEAR_LED_NG_L, 36, 1, Display.GEAR_LED_RIGHT_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_1, ModLoc.ML1, CompDen._414_00_26_GEAR_LED_NG_R, 37, 1, Display.GEAR_LED_RIGHT_RIGHT);
						//Triple7Segments
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._474_00_00_ISIS_IAS_GS_CTR_3DIG7SEGMENTS, 11, 1, Display.ISIS_IAS_GS);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._475_00_00_ISIS_IAS_GS_LEFT_3DIG7SEGMENTS, 12, 1, Display.ISIS_IAS_GS_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._476_00_00_ISIS_IAS_GS_RIGHT_3DIG7SEGMENTS, 13, 1, Display.ISIS_IAS_GS_RIGHT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._477_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 14, 1, Display.ISIS_IAS_GS_L_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._478_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 15, 1, Display.ISIS_IAS_GS_R_RIGHT);
						// TAS timer positions 31 to 35 match the span of five that starts at 31 in
						// the other branch.
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._480_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 31, 1, Display.ISIS_TAS_TIMER);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._481_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 32, 1, Display.ISIS_TAS_TIMER_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._482_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 33, 1, Display.ISIS_TAS_TIMER_RIGHT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._483_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 34, 1, Display.ISIS_TAS_TIMER_L_LEFT);
						MapDisplaysWithSimCards(oSC,SimModType.SIM_CARD_DISPLAY_2, ModLoc.ML1, CompDen._484_00_00_ISIS_TAS_TIMER_CTR_3DIG7SEGMENTS, 35, 1, Display.ISIS_TAS_TIMER_R_RIGHT);
			}

            // Runs after either branch has registered its displays, so the send covers the
            // finished layout; oSC.Den selects the card whose active boards are sent.
            SimCardsMger.SendAllDigOuts_ActiveBoards(false, oSC.Den);
        }

        /// <summary>
        /// Dispatches on the board ID. D0 is treated as a digital output daughter, and D5 and D6 as
        /// digital input daughters. Any other ID falls through the switch with nothing mapped.
        /// </summary>
        public override void CreateDaughterWirSch_FreeWiring(SimCards.SimCardMother oSC, SimCardBoardID iBoardID)
        {
            // Both locals start null, and each case assigns only the one its board kind needs.
            SimCards.DigInputsDaughter oDgInSC = null;
            SimCards.DigOutputsDaughter oDgOutSC = null;

            switch (iBoardID)
            {
                case SimCardBoardID.D0:
                    // The direct cast throws InvalidCastException if the board found is not a
                    // DigOutputsDaughter; a null result passes through the cast as null to the
                    // mapping method.
                    oDgOutSC = (SimCards.DigOutputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersOuts01_FreeWiring(oDgOutSC);
                    break;

                // D5 and D6 share the input daughter type but get different pin maps, Inputs01 and
                // Inputs02 respectively.
                case SimCardBoardID.D5:
                    oDgInSC = (SimCards.DigInputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersInputs01_FreeWiring(oDgInSC);
                    break;

                case SimCardBoardID.D6:
                    oDgInSC = (SimCards.DigInputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersInputs02_FreeWiring(oDgInSC);
                    break;
            }
        }

        /// <summary>
        /// Maps the inputs of the daughter that CreateDaughterWirSch_FreeWiring passes for board
        /// D5. Each MapDigIOWithSimCard call ties one connector pin to a module, location,
        /// component, component type and pin meaning, followed by two strings such as "HIGH" and
        /// "2". Both strings are empty for the push buttons and for several switches.
        /// </summary>
        protected override void MapDaughtersInputs01_FreeWiring(SimCards.DigInputsDaughter oSC)
        {
            //View Left Switch
            BoardConnID _lIndex = BoardConnID.CN1;
            // _Ncn++ passes the current pin and then advances it, so the first call uses pin 1 on
            // CN1 and each later call uses the next pin. A two-position switch therefore takes two
            // consecutive pins, one per ButtonPosition.
            byte _Ncn = 1;
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._496_00_28_VIEW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition2, "HIGH", "2");
            // The view left switch takes pins 1 and 2: ButtonPosition2 with "2" on pin 1, and
            // ButtonPosition1 with "0" on pin 2.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._496_00_28_VIEW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition1, "OFF", "0");

            //View Right Switch
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._489_00_27_VIEW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition2, "OPEN", "");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._489_00_27_VIEW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition1, "CLOSE", "");

            //TOW SWITCH FIRE SWITCH
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._499_00_29_TOW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition2, "HIGH", "");
            // The tow switch takes pins 5 and 6; the right view switch before it takes pins 3 and
            // 4 and leaves both of its value strings empty.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._499_00_29_TOW_SWITCH, CompType.Switch, CompPinDen.ButtonPosition1, "OFF", "");

            //FIRE SWITCH
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._240_FIRE, CompType.Push, CompPinDen.ButtonPushed, "", "");
            // _240_FIRE is mapped as a push on pin 7 under SIM_CARD_FWDO_1, and again below as a
            // two-position switch on pins 33 and 34 under SIM_CARD_LED_DECK_2. The fire test
            // switch takes pin 8.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._491_00_41_FIRE_TEST_SWITCH, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            // Resetting the counter fixes each group's first pin, so one group does not shift when
            // another grows. Pins 9 and 10 stay free, and a third extra entry after pin 8 would
            // reach pin 11 and share it with the fire test handle.
            _Ncn = 11;
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_1, ModLoc.ML1, CompDen._490_00_40_FIRE_TEST_HANDLE, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //AIR PANEL		
            //ROTARY OLD STYLE
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition1, "SUPPLY CONT CAB", "0");
            // The air panel rotary takes pins 12 to 18, with ButtonPosition1 through
            // ButtonPosition7 carrying the values "0" to "6" in order; pins 19 and 20 remain free
            // before the next reset.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition2, "SUPPLY DUCT FWD", "1");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition3, "SUPPLY DUCT AFT", "2");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition4, "FWD", "3");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition5, "AFT", "4");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition6, "PACK R", "5");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._510_00_00_AIR_PANEL, CompType.Rotary6Positions, CompPinDen.ButtonPosition7, "PACK L", "6");

            // The group starting at 21 uses pins 21 to 26: rudder trim, display lighting, date
            // lighting, the two LED deck 1 entries and master dim. That leaves 27 to 30 free
            // before the reset to 31.
            _Ncn = 21;
            //RUDDER TRIM ON/OFF
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_2, ModLoc.ML1, CompDen._511_00_41_RUDDER_TRIM_SWITCH, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //BRIGHTNESS
            //DISPLAYS
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FWDO_3, ModLoc.ML1, CompDen._531_00_00_DISPLAYS_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //DATES
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_1, ModLoc.ML1, CompDen._439_00_00_DATE_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //LED DECK 1
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_1, ModLoc.ML1, CompDen._429_00_00_GENERAL_FORWARD_OVERHEAD_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");
            // Pins 24 and 25 carry two separate lighting components, both on SIM_CARD_LED_DECK_1.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_1, ModLoc.ML1, CompDen._430_00_00_GENERAL_FORWARD_OVERHEAD_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");
            //LED DECK 2
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._456_00_41_MASTER_DIM, CompType.Push, CompPinDen.ButtonPushed, "", "");

            // The last group on CN1 runs from pin 31 to pin 40. The master and caution entries at
            // 39 and 40 use SIM_CARD_FCU03, while the rest of the group uses SIM_CARD_LED_DECK_2.
            _Ncn = 31;
            //ENG1 LED3     CAUTION
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._450_00_29_ENGINE_CAUTION_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");
            //ENG2 LED1
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._451_00_30_ENGINE_CAUTION_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");
            //FIRE TEST SWITCH
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._240_FIRE, CompType.Switch, CompPinDen.ButtonPosition2, "PWR TEST", "");
            // Pins 33 and 34 carry the two positions of _240_FIRE, PWR TEST on ButtonPosition2 and
            // OVHT on ButtonPosition1, with empty values.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._240_FIRE, CompType.Switch, CompPinDen.ButtonPosition1, "OVHT", "");

            //ANN
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._453_00_32_ANNUNCIATORS_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //EFIS CTLS
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._452_00_31_EFIS_CTRLS_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //ANN
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._454_00_33_GEAR_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            // Pins 37 and 38 carry gear lighting and the glare shield lighting, each as a single
            // ButtonPushed pin.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_LED_DECK_2, ModLoc.ML1, CompDen._455_00_34_GLARE_SHIELD_AMBERBACK_LIGHTING, CompType.Switch, CompPinDen.ButtonPushed, "", "");

            //MASTER TEST
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._517_MASTER, CompType.Switch, CompPinDen.ButtonPushed, "ON", "");
            // Master on pin 39 and caution on pin 40 both map ButtonPushed with the label "ON" and
            // an empty value.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._518_CAUTION, CompType.Switch, CompPinDen.ButtonPushed, "ON", "");


            // Pin numbers restart at 1 on CN2, so a pin is identified by its connector and its
            // number together.
            _lIndex = BoardConnID.CN2;
            _Ncn = 1;
            //WIPERS
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU01, ModLoc.ML1, CompDen._371_Wipers, CompType.Rotary6Positions, CompPinDen.ButtonPosition1, "PARK", "0");
            // The wipers rotary takes pins 1 to 4 on CN2, with ButtonPosition1 through
            // ButtonPosition4 carrying "0" to "3".
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU01, ModLoc.ML1, CompDen._371_Wipers, CompType.Rotary6Positions, CompPinDen.ButtonPosition2, "INT", "1");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU01, ModLoc.ML1, CompDen._371_Wipers, CompType.Rotary6Positions, CompPinDen.ButtonPosition3, "LOW", "2");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU01, ModLoc.ML1, CompDen._371_Wipers, CompType.Rotary6Positions, CompPinDen.ButtonPosition4, "HIGH", "3");

            //CDUs BRT
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._524_CDU_BRT, CompType.Rotary6Positions, CompPinDen.ButtonPosition1, "PARK", "0");
            // The CDU brightness rotary takes pins 5 to 8 with the same four labels and values as
            // the wipers, but under SIM_CARD_FCU03 instead of SIM_CARD_FCU01.
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._524_CDU_BRT, CompType.Rotary6Positions, CompPinDen.ButtonPosition2, "INT", "1");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._524_CDU_BRT, CompType.Rotary6Positions, CompPinDen.ButtonPosition3, "LOW", "2");
            MapDigIOWithSimCard(oSC, _lIndex, _Ncn++, SimModType.SIM_CARD_FCU03, ModLoc.ML1, CompDen._524_CDU_BRT, CompType.Rotary6Positions, CompPinDen.ButtonPosition4, "HIGH", "3");
        }
    }
}
