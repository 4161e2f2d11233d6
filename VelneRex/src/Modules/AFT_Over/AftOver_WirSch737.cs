/*
 * Binds every back-panel pin of the aft overhead hardware to a simulator component, giving each
 * binding its module type, location, component ID, component type, pin role and optional position
 * label and tag. CreateMotherWirSch_Backpanel walks the overhead's mother-board list. For each
 * board it maps switch inputs on connectors P1 and P2, then lights on P3 and P4, then
 * seven-segment displays, and the display step ends with a SendAllDigOuts_ActiveBoards call for
 * that board. CreateDaughterWirSch_Backpanel picks the input table or the output table from the
 * daughter's board ID. The AFT_Overhead given to the constructor is the one shared source of the
 * board list, brightness and display layout choice.
 */
using SimCards;
using SimDefinitions;
using GartevoComponents;


namespace VelneRex.Modules.AFT_Over
{
    /// <summary>
    /// Specialises WireSchedule for this panel. The overrides only supply pin tables, and each row
    /// is handed to the base class's MapDigIOWithSimCard or MapDisplaysWithSimCards.
    /// </summary>
    public class AftOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Overhead module read for its SimCardMotherBoardsList, DisplaysBrightness and
        /// GartevoApplication. It is assigned once in the constructor and read only by the
        /// mother-board mapping methods below.
        /// </summary>
        private VelneRex.Modules.AOVER.AFT_Overhead moAftOver;
        //==============================================================================================================
        public AftOver_WirSch737(CylaRix oCylaRix, VelneRex.Modules.AOVER.AFT_Overhead oAftOver, string sRel, Aircraft iSimMod)
            : base(oCylaRix, sRel, iSimMod)
        {
            // The base constructor takes the other arguments. This reference must be set before
            // CreateMotherWirSch_Backpanel runs, because that loop and the display method both
            // dereference it.
            moAftOver = oAftOver;
        }
        //==============================================================================================================
        public override void CreateMotherWirSch_Backpanel()
        {
            // Each board in the list receives the identical set of calls, so two boards would get
            // the same component bindings. An empty list maps nothing and skips the send step at
            // the end of the display mapping.
            foreach (SimCardMother objCD in moAftOver.SimCardMotherBoardsList)
            {
                // Analog inputs are switched off before any mapping. No call in this class binds
                // an analog channel, only digital pins and displays.
                objCD.AnalogInputsActivated = false;
                // Per board the order is inputs, outputs, then displays. The display method ends
                // with SendAllDigOuts_ActiveBoards, so keeping it last makes that call come after
                // this board's P3 and P4 lights are bound.
                MapDigInsWithMotherSimCard_Backpanel(objCD);
                MapDigOutsWithMotherSimCard_Backpanel(objCD);
                MapDisplaysWithMotherSimCard_Backpanel(objCD);
            }
        }
        //======================================================================================================
        protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother objSC)
        {
            BoardConnID oBoardConn = BoardConnID.P0;
            oBoardConn = BoardConnID.P1;
            // Pins are 1-based and passed with post-increment: each call receives the current
            // value and leaves the next value for the following line. Every connector filled here
            // uses four groups of eight pins: 0x01-0x08, 0x0B-0x12, 0x15-0x1C and 0x1F-0x26. The
            // explicit resets skip 0x09-0x0A, 0x13-0x14 and 0x1D-0x1E.
            byte Pin = 0x01;
            // BEGIN FILE

            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_LEFT, ModLoc.HUDI, CompDen.AIG_AUTO_STAB_OFF, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_LEFT, ModLoc.HUDI, CompDen.AIG_YD_DAMPER, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.APU_FUEL_ON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // LANDING_GEAR_BYPASS_GEAR_DOOR is also mapped as a Light on P4 pin 0x0D. The
            // CompType, Selector_OFF_ON here and Light there, is what separates the input binding
            // from the output binding of one CompDen.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_LANDING_GEAR, ModLoc.HUDI, CompDen.LANDING_GEAR_BYPASS_GEAR_DOOR, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_APU_BLD_CLOSE, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_APU_BLD_AUTO, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // The isolation CLOSED entries sit on pins 0x07 and 0x08. Their AUTO counterparts open
            // the next group on 0x0B and 0x0C.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_LEFT_ISOLATION_CLOSED, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_RIGHT_ISOLATION_CLOSED, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // 0x0B is 11, so this group covers pins 11 through 18 (0x12). It ends with the two
            // isolation identification symbol entries.
            Pin = 0x0B;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_LEFT_ISOLATION_AUTO, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_RIGHT_ISOLATION_AUTO, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENGINE1_CLOSE, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENGINE2_CLOSE, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_LEFT_PUSHBUTTON_OPEN, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_RIGHT_PUSHBUTTON_OPEN, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_LEFT_ISOLATION_IDENTIFICATION_SYMBOL_ON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_RIGHT_ISOLATION_IDENTIFICATION_SYMBOL_ON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // 0x15 is 21. The encoder pair takes 21-22, the five IRS display selector positions
            // take 23-27, and the system display selector takes 28 (0x1C), closing the group at
            // eight.
            Pin = 0x15;
            // Both entries on pins 0x15 and 0x16 map one component, told apart by ENC_A and ENC_B.
            // Both must stay on the same CompDen to act as one control.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.GROUND_COMMAND_APU_GEN_RESET, CompType.Selector_OFF_ON_RHEO, CompPinDen.ENC_A, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.GROUND_COMMAND_APU_GEN_RESET, CompType.Selector_OFF_ON_RHEO, CompPinDen.ENC_B, sPinFunc: "", sXpDataRefTag: "");
            // These five entries form one selector with one position per pin. Pin 0x17 is PIN33,
            // "HDG", tag "4", and pin 0x1B is PIN29, "TEST", tag "0". The pin order runs opposite
            // to the CompPinDen and tag order, so a reordering must keep each label, role and tag
            // together on a line.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_DISPLAY_SELECTOR, CompType.Selector_OFF_ON_ON, CompPinDen.PIN33, sPinFunc: "HDG", sXpDataRefTag: "4");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_DISPLAY_SELECTOR, CompType.Selector_OFF_ON_ON, CompPinDen.PIN32, sPinFunc: "WIND", sXpDataRefTag: "3");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_DISPLAY_SELECTOR, CompType.Selector_OFF_ON_ON, CompPinDen.PIN31, sPinFunc: "PPOS", sXpDataRefTag: "2");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_DISPLAY_SELECTOR, CompType.Selector_OFF_ON_ON, CompPinDen.PIN30, sPinFunc: "TK/GS", sXpDataRefTag: "1");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_DISPLAY_SELECTOR, CompType.Selector_OFF_ON_ON, CompPinDen.PIN29, sPinFunc: "TEST", sXpDataRefTag: "0");
            // IRS_SYSTEM_DISPLAY_SELECTOR is a plain two-state selector on PIN05 with no label or
            // tag. It takes the last pin of the group, 0x1C.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.IRS_SYSTEM_DISPLAY_SELECTOR, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // 0x1F is 31. The two IRS mode selectors take four pins each: selector one on 31-34
            // and selector two on 35-38 (0x26). Both use PIN29 to PIN32 with labels OFF, ALIGN,
            // NAV, ATT and tags "0" to "3".
            Pin = 0x1F;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_ONE, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN29, sPinFunc: "OFF", sXpDataRefTag: "0");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_ONE, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN30, sPinFunc: "ALIGN", sXpDataRefTag: "1");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_ONE, CompType.Selector_OFF_ON_ON,
               CompPinDen.PIN31, sPinFunc: "NAV", sXpDataRefTag: "2");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_ONE, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN32, sPinFunc: "ATT", sXpDataRefTag: "3");
            // The second selector repeats the first one's roles, labels and tags exactly. Only
            // CompDen and the pins (0x23-0x26) tell the two apart.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_TWO, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN29, sPinFunc: "OFF", sXpDataRefTag: "0");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_TWO, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN30, sPinFunc: "ALIGN", sXpDataRefTag: "1");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_TWO, CompType.Selector_OFF_ON_ON,
               CompPinDen.PIN31, sPinFunc: "NAV", sXpDataRefTag: "2");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_SELECT_TWO, CompType.Selector_OFF_ON_ON,
                CompPinDen.PIN32, sPinFunc: "ATT", sXpDataRefTag: "3");
            // P2 restarts the numbering at 0x01, so a pin number alone repeats across connectors.
            // Board, connector and pin together identify one binding.
            oBoardConn = BoardConnID.P2;
            Pin = 0x01;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_RIGHT, ModLoc.HUDI, CompDen.AIG_MACH_TRIM_OFF, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_RIGHT, ModLoc.HUDI, CompDen.ID__628, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_RIGHT, ModLoc.HUDI, CompDen.ID__629, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // These GENERIC entries on pins 0x04-0x08 have matching lights elsewhere. The engine
            // fire detection and autothrottle disconnect button lights are on the daughter output
            // board, and the two autopilot off lights are on P4 pins 0x1F-0x20.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_FIRE_ENGINE1_DETECTION, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_FIRE_ENGINE2_DETECTION, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOTHROTTLE_DISCONNECT_BUTTON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LEFT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_RIGHT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // Second P2 group, pins 0x0B-0x12. The first six buttons (0x0B-0x10) have Light
            // entries in the same order on P4 pins 0x21-0x26. The left disengage and yaw damper
            // off buttons (0x11-0x12) have theirs on daughter outputs 0x01-0x02.
            Pin = 0x0B;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_DISEGAGE_RIGHT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_FMC_DATA_LEFT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_FMC_DATA_RIGHT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_DATA, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_L, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_R, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_DISEGAGE_LEFT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD_DAMPER_OFF, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // Third P2 group, pins 0x15-0x1C. Six momentary entries here have lights on the
            // daughter output board; the window heat low lights are on pins 0x0C and 0x0F.
            Pin = 0x15;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTO_THROTTLE_DISCONNECT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LIGHT, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_RUDDER_TRIM, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_HEAT_LOW, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_HEAT_LOW, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // The VOR approach switch is split across boards. This entry is the "RT" position on
            // PIN30, and the daughter input board maps "I/C" on PIN29 under the same CompDen. Both
            // entries must keep that CompDen to act as one switch.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_APPROACH_SWITCH, CompType.Selector_OFF_ON, CompPinDen.PIN30, sPinFunc: "RT", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_TEST_YD_BLOCKED, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // Last P2 group, pins 0x1F-0x26. It holds the test music-note selector, a
            // three-position selector, the two EEC inputs, a dimmer position and the wheel well
            // indication.
            Pin = 0x1F;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_TEST_MUSIC_NOTE, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // AIG_VOR_APPROACH takes pins 0x20-0x22 as positions OFF, ALIGN and NAV on
            // PIN29-PIN31, with tags "0" to "2".
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_APPROACH, CompType.Selector_OFF_ON_ON, CompPinDen.PIN29, sPinFunc: "OFF", sXpDataRefTag: "0");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_APPROACH, CompType.Selector_OFF_ON_ON, CompPinDen.PIN30, sPinFunc: "ALIGN", sXpDataRefTag: "1");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_APPROACH, CompType.Selector_OFF_ON_ON, CompPinDen.PIN31, sPinFunc: "NAV", sXpDataRefTag: "2");
            // The EEC inputs land on 0x23 and 0x24. Their Light entries under the same CompDen are
            // on P4 pins 0x1B and 0x1C.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_EEC_1, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_EEC_2, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // This is the "DIM" position on PIN29. The "BRT" position on PIN30 is daughter input
            // pin 0x06 under the same CompDen, so the two form one selector across boards.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P70, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LIGHT_DIMM, CompType.Selector_OFF_ON, CompPinDen.PIN29, sPinFunc: "DIM", sXpDataRefTag: "");
            // Final P2 input, pin 0x26. The matching wheel well fire warning light is a separate
            // CompDen on P4 pin 0x0E.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_WHEEL_WELL, ModLoc.HUDI, CompDen.OH_FIRE_WHEEL_WELL_FIRE_WARNING_INDICATION, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // FIN FILE
        }
        //================================================================================================
        protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother objSC)
        {
            // Uses the same pin scheme as the inputs, on connectors P3 and P4. Every entry in this
            // method is CompType.Light on PIN9 with empty label and tag, so the CompDen and its
            // position decide each output.
            byte Pin = 0x01;
            BoardConnID oBoardConn = BoardConnID.P0;
            // BEGIN FILE
            oBoardConn = BoardConnID.P3;
            Pin = 0x01;
            // P3 carries annunciators 01 to 32, each exactly once. They are not in numeric order
            // along the pins; this group takes 13, 15, 29, 31, 14, 16, 30, 32. The pin for a given
            // annunciator has to be read from this table, not computed from its number.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_13, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_15, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_29, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_31, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_14, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_16, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_30, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_32, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            // The second and third groups each pair a low run with a high run. Here 05-08 go on
            // pins 0x0B-0x0E and 21-24 on 0x0F-0x12. The next group repeats this with 09-12 and
            // 25-28.
            Pin = 0x0B;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_05, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_06, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_07, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_08, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_21, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_22, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_23, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_24, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x15;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_09, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_10, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_11, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_12, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_25, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_26, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_27, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_28, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            // The last group puts 01-04 on pins 0x1F-0x22 and 17-20 on 0x23-0x26, completing the
            // 32 annunciators.
            Pin = 0x1F;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_01, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_02, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_03, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_04, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_17, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_18, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_19, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ANNUNCIATORS, ModLoc.HUDI, CompDen.AFT_ANNUNCIATOR_20, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");

            // P4 starts with IRS mode lights in pin order 01, 03, 02, 04, 06, 08, 07, 09. Light 05
            // follows on 0x0B, and lights 10 and 11 are on daughter outputs 0x23-0x24.
            oBoardConn = BoardConnID.P4;
            Pin = 0x01;
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_01, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_03, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_02, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_04, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_06, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_08, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_07, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_09, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x0B;
            // The miscellaneous lights are not in pin order either. Light 1 is on 0x0C, and 4, 2,
            // 3 are on 0x10-0x12. The gear door and wheel well lights match inputs on P1 and P2.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_05, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_MISC, ModLoc.HUDI, CompDen.AFT_OVHD_MISC_LIGHT_1, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_LANDING_GEAR, ModLoc.HUDI, CompDen.LANDING_GEAR_BYPASS_GEAR_DOOR, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_WHEEL_WELL, ModLoc.HUDI, CompDen.OH_FIRE_WHEEL_WELL_FIRE_WARNING_LIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_AIG_RIGHT, ModLoc.HUDI, CompDen.AIG_MACH_TRIM_OFF_LIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_MISC, ModLoc.HUDI, CompDen.AFT_OVHD_MISC_LIGHT_4, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_MISC, ModLoc.HUDI, CompDen.AFT_OVHD_MISC_LIGHT_2, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_MISC, ModLoc.HUDI, CompDen.AFT_OVHD_MISC_LIGHT_3, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x15;
            // Engine panel lights go in pin order 01, 03, 02, 04, 05, 06, then the two EEC lights
            // on 0x1B-0x1C. Panel lights 07 and 08 are on daughter outputs 0x25-0x26.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_01, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_03, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_02, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_04, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_05, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_06, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_EEC_1, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_EEC_2, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x1F;
            // These eight lights follow the same order as their buttons on P2 pins 0x07-0x08 and
            // 0x0B-0x10. Autopilot off left sits on 0x1F here and on 0x07 there.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LEFT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_RIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_DISEGAGE_RIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_FMC_DATA_LEFT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_FMC_DATA_RIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_DATA, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_L, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_R, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
        }
        //============================================================================================
        protected override void MapDisplaysWithMotherSimCard_Backpanel(SimCardMother objSC)
        {
            // The board's brightness is a byte, so the overhead's value is cast down. Keep the
            // source within 0 to 255 for it to carry through unchanged.
            objSC.DisplaysBrightness = (byte)moAftOver.DisplaysBrightness;
            // Only GartevoApp.DDC takes this first layout, with eight entries, most of them with
            // iQuantity above 1. Every other application value takes the else layout of thirteen
            // single-count entries.
            if (moAftOver.GartevoApplication == GartevoApp.DDC)
            {
                // In both layouts the display index follows the first pin: index = pin - 11 for
                // pins 11 to 17, and index = pin - 23 for pins 31 to 36. Here pin 11 gives index
                // 0, 14 gives 3, 17 gives 6, 31 gives 8, 34 gives 11 and 36 gives 13.
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FUEL_LEFT_LOW_PRESSURE_SEC, iFirstPin: 11, iQuantity: 7, Display.SEVEN_SEGMENT_DISPLAY_0);
                // This entry shares first pin 11 and display index 0 with the line above,
                // differing in CompDen and in iQuantity (3 against 7). The next first pin, 14,
                // equals 11 + 3.
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FUEL_RIGHT_LOW_PRESSURE_SEC, iFirstPin: 11, iQuantity: 3, Display.SEVEN_SEGMENT_DISPLAY_0);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FIRE_REMAINING_ARM_COUNTER, iFirstPin: 14, iQuantity: 3, Display.SEVEN_SEGMENT_DISPLAY_3);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.CDU_ALTERNATE_NAV_DISPLAY, iFirstPin: 17, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_6);
                // The right and left ADIRS entries both start at pin 31 with index 8, with
                // iQuantity 6 and 3. The following first pins match the smaller counts: 31 + 3 =
                // 34, then 34 + 2 = 36.
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.ADIRS_DISPLAY_RIGHT, iFirstPin: 31, iQuantity: 6, Display.SEVEN_SEGMENT_DISPLAY_8);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.ADIRS_DISPLAY_LEFT, iFirstPin: 31, iQuantity: 3, Display.SEVEN_SEGMENT_DISPLAY_8);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENG1_OPEN_TIME, iFirstPin: 34, iQuantity: 2, Display.SEVEN_SEGMENT_DISPLAY_11);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLCOCK_AIR_R_OPEN_TIME, iFirstPin: 36, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_13);
            }
            else
            {
                // In this branch each display has its own iFirstPin: 11 to 17, then 31 to 36, each
                // with startMax7219 1. The SEVEN_SEGMENT_DISPLAY index runs 0-6 and 8-13, and
                // index 7 is not used.
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FUEL_LEFT_LOW_PRESSURE_SEC_2, iFirstPin: 11, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_0);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FUEL_RIGHT_LOW_PRESSURE_SEC_2, iFirstPin: 12, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_1);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.FIRE_REMAINING_ARM_COUNTER_2, iFirstPin: 13, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_2);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.CDU_ALTERNATE_NAV_DISPLAY_2, iFirstPin: 14, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_3);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.ADIRS_DISPLAY_RIGHT_2, iFirstPin: 15, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_4);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.ADIRS_DISPLAY_LEFT_2, iFirstPin: 16, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_5);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENG1_OPEN_TIME_2, iFirstPin: 17, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_6);
                // The second run of this layout starts at pin 31 with index 8. Each later bleed
                // timer adds one to both, ending at pin 36 with index 13.
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_APU_BLD_OPEN_TIME, iFirstPin: 31, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_8);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENG_R_OPEN_TIME, iFirstPin: 32, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_9);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_R_OPEN_TIME, iFirstPin: 33, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_10);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_L_OPEN_TIME, iFirstPin: 34, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_11);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENG_L_OPEN_TIME, iFirstPin: 35, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_12);
                MapDisplaysWithSimCards(objSC, SimModType.GENERIC_OVHD_P5, ModLoc.HUDI, CompDen.BLEED_AIR_ENG2_OPEN_TIME, iFirstPin: 36, iQuantity: 1, Display.SEVEN_SEGMENT_DISPLAY_13);
            }
            // Runs once per mother board, whichever layout was taken, and passes that board's Den.
            // Because CreateMotherWirSch_Backpanel calls the output mapping first, the call comes
            // after this board's P3 and P4 lights are bound.
            SimCards.SimCardsMger.SendAllDigOuts_ActiveBoards(false, objSC.Den);
        }
        //========================================================================================
        public override void CreateDaughterWirSch_Backpanel(SimCardMother objSC, SimCardBoardID iBoardID)
        {
            DigInputsDaughter pSwInput;
            // Only two daughter IDs are mapped. Any other ID falls to default and leaves that
            // daughter without bindings. The mother board passed in is searched for the daughter
            // under the given ID.
            switch (iBoardID)
            {
                case SimCardBoardID.DO_DIO_P6:
                    // FindDaughter's result is cast explicitly, so the daughter registered as
                    // DO_DIO_P6 must be a DigInputsDaughter or the cast throws
                    // InvalidCastException. The same holds for DIO_SIO_P1 and DigOutputsDaughter.
                    pSwInput = (DigInputsDaughter)objSC.FindDaughter(iBoardID);
                    MapDaughtersDIO_Inputs(pSwInput);
                    break;

                case SimCardBoardID.DIO_SIO_P1:
                    DigOutputsDaughter pSwOutput = (DigOutputsDaughter)objSC.FindDaughter(iBoardID);
                    MapDaughtersDIO_Outputs(pSwOutput);
                    break;
                default:
                    break;
            }
        }
        //======================================================================================================================================
        public override void MapDaughtersDIO_Inputs(DigInputsDaughter objSC)
        {
            BoardConnID oBoardConn = BoardConnID.P0;
            // Only connector P1 is mapped on this board. The first group fills pins 0x01-0x06,
            // leaving 0x07-0x0A free, and the second group runs 0x0B-0x0E. The initial P0 and 0
            // values are replaced before any call.
            byte Pin = 0x0;

            // BEGIN FILE
            oBoardConn = BoardConnID.P1;
            Pin = 0x1;
            // These pair with the mother board's AIG_AUTO_STAB_OFF and AIG_YD_DAMPER inputs on P1
            // pins 0x01-0x02. Their lights are on daughter outputs 0x08 and 0x0B.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTO_STAB_ON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD_DAMPER_ON, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");

            // The mach trim input's Light entry under the same CompDen is daughter output pin
            // 0x07.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_MACH_TRIM, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // This is the "I/C" position on PIN29 of the VOR approach switch. Its "RT" position is
            // mother P2 pin 0x1B.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_VOR_APPROACH_SWITCH, CompType.Selector_OFF_ON, CompPinDen.PIN29, sPinFunc: "I/C", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_MISC, ModLoc.HUDI, CompDen.AFT_OVHD_MISC_SWITCH, CompType.Selector_OFF_ON, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            // This is the "BRT" position on PIN30 of the autopilot off light dimmer. Its "DIM"
            // position is mother P2 pin 0x25.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC_OVHD_P70, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LIGHT_DIMM, CompType.Selector_OFF_ON, CompPinDen.PIN30, sPinFunc: "BRT", sXpDataRefTag: "");
            Pin = 0x0b;
            // The window mode buttons run left OFF, left NORM, right NORM, right OFF on pins
            // 0x0B-0x0E. Their lights are placed differently: left OFF and NORM on outputs
            // 0x11-0x12, right NORM and OFF on 0x20-0x21.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_MODE_OFF, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_MODE_NORM, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_MODE_NORM, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_MODE_OFF, CompType.Momentary, CompPinDen.PIN05, sPinFunc: "", sXpDataRefTag: "");
        }
        //====================================================================================================
        protected override void MapDaughtersDIO_Outputs(DigOutputsDaughter objSC)
        {
            // The values actually used are connector P3 and pin 0x01. All four groups of eight are
            // filled, 32 lights in total.
            byte Pin = 0x1;
            BoardConnID oBoardConn = BoardConnID.P0;

            oBoardConn = BoardConnID.P3;
            Pin = 0x01;
            // The first group lights buttons whose inputs are on mother P2 (disengage left, yaw
            // damper off, autothrottle disconnect, autopilot off light, rudder trim, yaw damper).
            // It also lights two on this card's input side: mach trim and auto stab on.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_DISEGAGE_LEFT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD_DAMPER_OFF, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTO_THROTTLE_DISCONNECT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_OFF_LIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_RUDDER_TRIM, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_MACH_TRIM, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTO_STAB_ON, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x0b;
            // Second group, pins 0x0B-0x12. It mixes the yaw damper on light, window heat low
            // lights, engine fire detection lights and the left window mode lights.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD_DAMPER_ON, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_HEAT_LOW, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_FIRE_ENGINE1_DETECTION, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_FIRE_ENGINE2_DETECTION, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_HEAT_LOW, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOTHROTTLE_DISCONNECT_BUTTON, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_MODE_OFF, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_MODE_NORM, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x15;
            // Master caution and master warning are mapped only here in this class, as lights with
            // no matching input entry.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.FWC_MASTER_CAUTION, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.FWC_MASTER_WARN, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_LEFT_WINDOW_HEAT_INOP, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_HEAT_INOP, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_AUTOPILOT_ON_LIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_YD_ON_OPERATION, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_FMC_ANSWER_BIG_BLUE_BUTTON, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_BROWN_MUSIC_NOTE, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            Pin = 0x1F;
            // The last group continues numbering that the mother board's P4 runs stop short of.
            // IRS mode lights 10 and 11 follow 01-09, and engine panel lights 07 and 08 follow
            // 01-06.
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.AIG_MACH_TRIM_ON, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_MODE_NORM, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.GENERIC, ModLoc.HUDI, CompDen.OH_ANTI_ICE_RIGHT_WINDOW_MODE_OFF, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_STATUS, ModLoc.HUDI, CompDen.AFT_OVHD_STATUS_LIGHT, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_10, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_IRS_MODE, ModLoc.HUDI, CompDen.IRS_MODE_LIGHT_11, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_07, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");
            MapDigIOWithSimCard(objSC, oBoardConn, Pin++, SimModType.AFT_OVHD_ENGINE, ModLoc.HUDI, CompDen.ENGINE_PANEL_LIGHT_08, CompType.Light, CompPinDen.PIN9, sPinFunc: "", sXpDataRefTag: "");

            // FIN FILE
        }
    }
}
