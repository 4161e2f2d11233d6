/*
 * Builds the wire schedule for one overhead panel module. It maps each cockpit control onto a
 * numbered position of a connector on every mother SimCard board the module holds. Two passes are
 * offered, backpanel and free wiring. Each walks the module's board list, switches on the board's
 * analog inputs, and then maps digital inputs, digital outputs and displays in that order. The
 * constructor hands the CylaRix object, the release string and the aircraft model to the
 * WireSchedule base and keeps the module, whose board list drives both passes. The backpanel
 * digital-input map is a fixed table in which each call ties one card position to a component, a
 * pin, a label and a value string.
 */
using SimCards;
using SimDefinitions;
using VelneRex.Modules.FOVER;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        #region global variables

        /// <summary>
        /// Holds the overhead module whose SimCardMotherBoardsList both Create methods iterate, so
        /// it has to be set by the constructor before either pass runs.
        /// </summary>
        private FWD_Overhead moFwdOver;

        #endregion global variables

        /// <summary>
        /// Stores the overhead module as given, with no null check, and leaves the other three
        /// arguments to the WireSchedule base constructor.
        /// </summary>
        public FwdOver_WirSch737(CylaRix oCylaRix,
            FWD_Overhead oFwdOver, string sRel, SimDefinitions.Aircraft iSimMod)
            : base(oCylaRix, sRel, iSimMod)
        {
            moFwdOver = oFwdOver;
        }

        //######################### DigIn - DigOut - Displ - Backpanel  #########################################################
        /// <summary>
        /// Create the Backpanel Wire Schedule Mapping<br/>
        /// between the Cockpit User controls(cards & displays) and<br/>
        /// the assiociated SimCard boards(seat,mother,simulation I/O)<br/>
        /// </summary>
        public override void CreateMotherWirSch_Backpanel()
        {
            // Sets the analog flag on each board before its mapping calls, then maps inputs,
            // outputs and displays in that fixed order. An empty board list leaves nothing mapped.
            foreach (SimCardMother oSC in moFwdOver.SimCardMotherBoardsList)
            {
                // The temperature selectors and brightness pots are read from the analog inputs.
                oSC.AnalogInputsActivated = true;
                MapDigInsWithMotherSimCard_Backpanel(oSC);
                MapDigOutsWithMotherSimCard_Backpanel(oSC);
                MapDisplaysWithMotherSimCard_Backpanel(oSC);
            }//end foreach
        }//end CreateMotherWirSch_Backpanel

        /// <summary>
        /// Create the Free wiring Wire Schedule Mapping<br/>
        /// between the Cockpit User controls(cards & displays) and<br/>
        /// the assiociated SimCard boards(seat,mother,simulation I/O)<br/>
        /// </summary>
        public override void CreateMotherWirSch_FreeWiring()
        {
            // Walks the same board list and sets the same analog flag as the backpanel pass, but
            // calls the free-wiring variants. Which of the two Create methods runs decides the
            // wiring style applied to every board.
            foreach (SimCardMother oSC in moFwdOver.SimCardMotherBoardsList)
            {
                oSC.AnalogInputsActivated = true;
                MapDigInsWithMotherSimCard_FreeWiring(oSC);
                MapDigOutsWithMotherSimCard_FreeWiring(oSC);
                MapDisplaysWithMotherSimCard_FreeWiring(oSC);
            }//end foreach
        }//end CreateMotherWirSch_FreeWiring

        //############################################### Backpanel WirSch ########################################################

        protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {
            BoardConnID eBoard = BoardConnID.bc_J03;
            // Every call up to the end of the next three blocks uses connector J04. iCard is a
            // byte that starts at 1 and is post-incremented, so the first call gets position 1 and
            // the next gets 2. For example, these eight calls take positions 1 to 8 and leave
            // iCard at 9. Each of the two three-position toggles maps its four pins, p01 to p04,
            // with the value strings "0" to "3".
            eBoard = BoardConnID.bc_J04;	byte iCard = 1;	MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0003, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p01, "GRD1", "0");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0003, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p02, "OFF1", "1");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0003, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p03, "CON1", "2");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0003, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p04, "FLT1", "3");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0004, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p01, "GRD2", "0");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0004, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p02, "OFF2", "1");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0004, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p03, "CON2", "2");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0004, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p04, "FLT2", "3");
            // Resetting iCard to 11 skips positions 9 and 10, so each block starts at ten times n
            // plus one. The eight calls here take positions 11 to 18.
            iCard = 11;
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0006, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "BOTHL", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_sw_101066_001_0006, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "BOTHR", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0005, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0024, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "POS STEADY", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0024, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "POS STROBE STEADY", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0025, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0027, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0028, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            // This block again starts at 21 and takes positions 21 to 28. These on/off actuators
            // pass an empty value string, and several also pass an empty label.
            iCard = 21;
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0037, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101600_001_0023, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0006, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101600_001_0022, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0009, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0018, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            // START is mapped to pin p02 at position 27 and OFF to pin p01 at position 28, so card
            // order does not follow pin order. The bleed isolation switch at positions 35 and 36
            // follows the same pattern.
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_phase_Start, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "START", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_phase_Start, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "OFF", "");
            // Positions 31 to 38 mix module types, PCU8, PCU11, PCU10 and PCU7. The module type is
            // set per call and not per connector.
            iCard = 31;
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU8, ModLoc.seat, CompDen.cd_ctl_101000_001_0039, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            // The three fire-agent switches use the ARM/DSCH push type, and each maps only its
            // single ON pin.
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU11, ModLoc.seat, CompDen.cd_apuAgentSysFire, CompType.ct_sw_ARM_DSCH_push, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU11, ModLoc.seat, CompDen.cd_eng1AgentSysFire, CompType.ct_sw_ARM_DSCH_push, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU10, ModLoc.seat, CompDen.cd_eng2AgentSysFire, CompType.ct_sw_ARM_DSCH_push, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU7, ModLoc.seat, CompDen.cd_bleedIsolSw, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "AUTO", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU7, ModLoc.seat, CompDen.cd_bleedIsolSw, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "BAT", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU7, ModLoc.seat, CompDen.cd_ctl_101341_001_0023, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard, iCard++, SimModType.smt_PCU7, ModLoc.seat, CompDen.cd_ctl_101341_001_0026, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            // The second connector gets its own variable, and iCard goes back to 1, so position
            // numbers restart for each connector. Positions 1 to 8 here map four two-pin switches,
            // with ON on p01 and OFF on p02.
            BoardConnID eBoard2 = BoardConnID.bc_J05;
            iCard = 1;
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "OFF", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw1, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw1, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "OFF", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw2, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw2, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "OFF", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw3, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw3, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "OFF", "");
            iCard = 11;
            // Positions 11 to 17 hold the master switch's single ON pin, switch 4's two pins, and
            // the four-position APU switch, whose pins p01 to p04 carry the values "0" to "3".
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSwMaster, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw4, CompType.ct_OnOffAct, CompPinDen.cpd_p01, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_grComSw4, CompType.ct_OnOffAct, CompPinDen.cpd_p02, "OFF", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_APU, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p01, "PARK", "0");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_APU, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p02, "INT", "1");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_APU, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p03, "LOW", "2");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU6, ModLoc.seat, CompDen.cd_APU, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p04, "HIGH", "3");
            iCard = 21;
            // Positions 21 to 28 start with the transfer switch. It maps only two pins, with the
            // values "1" and "2", unlike the four-position switches whose values start at "0". The
            // six single-pin ON controls that follow complete the block.
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_acComTransferSw, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p01, "CROSS", "1");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_acComTransferSw, CompType.ct_3P3T_toggle_sw, CompPinDen.cpd_p02, "FEED", "2");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101345_001_0037, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101342_001_0023, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101342_001_0030, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101342_001_0033, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101342_001_0036, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            MapDigIOWithSimCard(oSC, eBoard2, iCard++, SimModType.smt_PCU9, ModLoc.seat, CompDen.cd_ctl_101342_001_0039, CompType.ct_OnOffAct, CompPinDen.cpd_ON, "ON", "");
            iCard = 31;
        }//end MapDigInsWithMotherSimCard_Backpanel
    }//end...
}//end VelneRex.Modules.FWD_Over
