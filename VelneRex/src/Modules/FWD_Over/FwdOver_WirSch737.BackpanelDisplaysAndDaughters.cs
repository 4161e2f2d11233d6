/*
 * Maps a 737 MCP backpanel's seven-segment displays and daughter boards onto a mother sim card.
 * The display method sets the card's brightness, then registers each display entry against a
 * module type and digit positions. It picks a grouped or a per-digit layout depending on the
 * configured application, and finally sends the digital outputs for that card's Den. The daughter
 * method takes a board ID, fetches that daughter from the mother card, casts it to an input or
 * output board and passes it to the matching mapping method.
 */
using SimCards;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {

        protected override void MapDisplaysWithMotherSimCard_Backpanel( SimCardMother oSC )
        {
            // The explicit cast to byte keeps only the low eight bits in C#'s default unchecked
            // context, so the module setting needs to stay within 0 to 255 to reach the card
            // unchanged.
            oSC.DisplaysBrightness = (byte)this.moFwdOver.DisplaysBrightness;
            
            // Two digit layouts share the same cards: this branch drives multi-digit groups from
            // one entry each (X-Plane and iFly, as the AC/DC metering panel builds them), the other
            // drives every digit singly (PMDG). The trailing argument pairs are
            // the start position and the digit count, e.g. 14 with 3 covers positions 14 to 16.
            if( moCylaRix.GartevoApplication != SimDefinitions.GartevoApp.FS2020 )
            {
                // Each grouped entry covers as many positions as its count. Here E_01 with 11 and
                // 2 drives positions 11 and 12, which the per-digit branch splits into E_02 and
                // E_03.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_01, 11, 2, SimDefinitions.Display._7SEG_01 );
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_05, 14, 3, SimDefinitions.Display._7SEG_04 );
                // This single-digit entry (E_09 at position 17, count 1) appears unchanged in both
                // branches, so position 17 is driven the same way whatever the application.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_09, 17, 1, SimDefinitions.Display._7SEG_07);
                // Positions 31 to 37 are a second run on the same module type. Grouped as 31–32,
                // 33–34 and 35–37, they match the per-digit entries E_0b through E_13.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0a, 31, 2, SimDefinitions.Display._7SEG_09);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0d, 33, 2, SimDefinitions.Display._7SEG_11);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_10, 35, 3, SimDefinitions.Display._7SEG_13);

                // The second module type reuses position numbers 11 and 31. These calls pass
                // SimMCP737_2 rather than SimMCP737, so the same numbers are registered against a
                // different module type. Five digits from 11 covers 11 to 15.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_1e, 11, 5, SimDefinitions.Display._7SEG_17);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_24, 31, 5, SimDefinitions.Display._7SEG_25);

            }
            else
            {
                // Every call in this branch has a count of 1, and the display IDs advance one per
                // position. For example, the grouped E_05 block at 14 with 3 digits becomes E_06,
                // E_07 and E_08 at 14, 15 and 16, on _7SEG_04 to _7SEG_06.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_02, 11, 1, SimDefinitions.Display._7SEG_01 );
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_03, 12, 1, SimDefinitions.Display._7SEG_02 );
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_06, 14, 1, SimDefinitions.Display._7SEG_04 );
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_07, 15, 1, SimDefinitions.Display._7SEG_05 );
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_08, 16, 1, SimDefinitions.Display._7SEG_06);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0b, 31, 1, SimDefinitions.Display._7SEG_09);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0c, 32, 1, SimDefinitions.Display._7SEG_10);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0e, 33, 1, SimDefinitions.Display._7SEG_11);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_0f, 34, 1, SimDefinitions.Display._7SEG_12);
                // This entry is identical to the one in the grouped branch. It sits out of
                // position order here, between the 31–34 and 35–37 runs.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_09, 17, 1, SimDefinitions.Display._7SEG_07);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_11, 35, 1, SimDefinitions.Display._7SEG_13);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_12, 36, 1, SimDefinitions.Display._7SEG_14);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_13, 37, 1, SimDefinitions.Display._7SEG_15);
        
                // These five single-digit entries replace the grouped E_1e block at 11 with 5, one
                // entry per position from 11 to 15 on _7SEG_17 to _7SEG_21.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_1f, 11, 1, SimDefinitions.Display._7SEG_17);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_20, 12, 1, SimDefinitions.Display._7SEG_18);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_21, 13, 1, SimDefinitions.Display._7SEG_19);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_22, 14, 1, SimDefinitions.Display._7SEG_20);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_23, 15, 1, SimDefinitions.Display._7SEG_21);

                // Likewise, E_25 to E_29 replace the grouped E_24 block at 31 with 5, covering
                // positions 31 to 35.
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_25, 31, 1, SimDefinitions.Display._7SEG_25);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_26, 32, 1, SimDefinitions.Display._7SEG_26);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_27, 33, 1, SimDefinitions.Display._7SEG_27);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_28, 34, 1, SimDefinitions.Display._7SEG_28);
                MapDisplaysWithSimCards(oSC, SimDefinitions.SimModType.SimMCP737_2, 
                                       SimDefinitions.ModLoc.Main, SimDefinitions.CompDen.E_29, 35, 1, SimDefinitions.Display._7SEG_29);
            }

            // This runs after either branch, so the outputs are sent once the whole display map
            // for this card is in place. The card's Den selects which board it applies to.
            SimCardsMger.SendAllDigOuts_ActiveBoards( false, oSC.Den );   
        }

        /// <summary>
        /// Called with one board ID at a time; each call handles only the daughter matching that
        /// ID.
        /// </summary>
        public override void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimDefinitions.SimCardBoardID iBoardID )
        {
            // Both variables are declared up front, but each call assigns at most one of them,
            // inside its own case.
            DigInputsDaughter leftDaughter;
            DigInputsDaughter rightDaughter;

            // Board IDs other than the three listed fall through the switch and map nothing,
            // without error.
            switch( iBoardID )
            {
                case SimDefinitions.SimCardBoardID.DIGITAL_INPUTS_01:
                    // This is a direct cast. A daughter of another type throws
                    // InvalidCastException, while a null result stays null and is passed on to the
                    // mapping method.
                    leftDaughter = (DigInputsDaughter)oSC.FindDaughter( iBoardID );
                    this.MapDaughtersInputs01_Backpanel( leftDaughter );
                    break;

                case SimDefinitions.SimCardBoardID.DIGITAL_INPUTS_02:
                    rightDaughter = (DigInputsDaughter)oSC.FindDaughter( iBoardID );
                    this.MapDaughtersInputs02_Backpanel( rightDaughter );
                    break;

                // The output daughter is cast to DigOutputsDaughter rather than the input type and
                // goes to the outputs mapping method.
                case SimDefinitions.SimCardBoardID.DO_GROUP_A_01:
                    DigOutputsDaughter doDaughter = (DigOutputsDaughter)oSC.FindDaughter( iBoardID );
                    this.MapDaughtersOuts01_Backpanel( doDaughter );
                    break;
            }
        }
    }
}
