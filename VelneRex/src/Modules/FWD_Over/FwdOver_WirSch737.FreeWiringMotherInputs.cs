/*
 * Registers the digital inputs of a cockpit overhead wiring schedule against a mother sim card,
 * with one MapDigIOWithSimCard call per input pin in a fixed order. Each call passes the card, a
 * board connection, a module number, a module type, a component designator, component type, pin
 * designator, a label and a value string. The module number is a running counter that every call
 * post-increments, and it is reset to 1, 11, 21 or 31 at the start of each group, so a call's
 * number depends on its position within its group. The board connection starts at Fbrd1 and
 * switches once to Fbrd2, after which numbering restarts at 1.
 */
namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Overrides the free-wiring digital input step of WireSchedule for this schedule. oSC is
        /// handed unchanged to every mapping call and is not checked for null here, so what happens
        /// on a null card is decided inside MapDigIOWithSimCard. The method returns nothing and
        /// keeps no state beyond its two locals.
        /// </summary>
        protected override void MapDigInsWithMotherSimCard_FreeWiring(SimCards.SimCardMother oSC)
        {
            // Board connection shared by every call that follows until it is reassigned. Only two
            // values are used: Fbrd1 for the first half and Fbrd2 from the B1 group on.
            SimDefinitions.BoardConnID BrdConn;
            // Module counter passed to each call and then incremented by the post-increment, so
            // the first call receives 1 and leaves 2 for the next. The highest value passed in
            // this method is 37, well inside the byte range.
            byte BrdModNum = 1;

            // All inputs from P114 through P8 go on this connection, taking module numbers 1 to 6,
            // 11 to 18, 21 to 28 and 31 to 35.
            BrdConn = SimDefinitions.BoardConnID.Fbrd1;

            // First Front Overhead Panel

            // AFT UPPER

            // P114 / Crossfeed Fuel Valve
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN128BIT, 0, SimDefinitions.CompDen.P114_05_000, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_START, "CROSS", "1");
            // Second pin of the same component as the call above; only the pin designator, label
            // and value string change. The counter has moved on, so this input gets module 2 while
            // the call above got module 1.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN128BIT, 0, SimDefinitions.CompDen.P114_05_000, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_UPPER, "FEED", "2");

            // P6
            // Generator Bus Tie Switch
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P6_01_020, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_START, "ALL 1 ON", "-1");
            // The three P6_01_020 pins carry value strings -1, 0 and 1 in pin order and take
            // modules 3, 4 and 5, leaving 6 for the battery input below.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P6_01_020, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_UPPER, "AUTO", "0");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P6_01_020, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_LOWER, "ALL 2 ON", "1");

            // Battery & Standby Power
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.P6_01_021, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "ON", "");

            // P18
            BrdModNum = 11;
            // After the reset the first call gets 11, and the eight calls up to Remote Power use
            // 11 to 18. Adding three more calls before the reset to 21 would make the counter
            // reach 21, the number the P8 group below also starts with.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_005, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "L ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_005, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "R ON", "");
            // Each of the three P18 components passes MAG3_START then MAG3_UPPER with labels L ON
            // and R ON; this pair takes modules 13 and 14.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_007, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "L ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_007, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "R ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_006, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "L ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN4BIT, 0, SimDefinitions.CompDen.P18_02_006, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "R ON", "");

            // This input gets module 17 and the Remote Power input below gets 18. Both pass an
            // empty value string, as every single-pin input in this method does.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.P6_02_008, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "ON", "");

            // Remote Power and EQ BUS 
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.P6_02_009, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "ON", "");

            // P8
            BrdModNum = 21;
            // Eight calls on modules 21 to 28, paired per component: the first pin of each pair is
            // MAG3_START with label ON, the second is MAG3_UPPER with label OFF. Swapping the two
            // lines of a pair swaps their module numbers.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_002, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_002, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "OFF", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_004, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_004, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "OFF", "");

            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_006, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_006, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "OFF", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_008, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_008, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "OFF", "");

            // New group at 31 with five calls, ending at 35. P8_01_010 passes empty label and
            // value strings.
            BrdModNum = 31;
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_010, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_011, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN16BIT, 0, SimDefinitions.CompDen.P8_01_011, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "OFF", "");

            // Unlike the rest of P8, these two calls use the DIG_IN32BIT module type. They receive
            // modules 34 and 35.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN32BIT, 0, SimDefinitions.CompDen.P8_01_015, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "BAT", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN32BIT, 0, SimDefinitions.CompDen.P8_01_015, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "AUTO", "");

            // B1

            BrdModNum = 1;
            // Because the counter goes back to 1 on Fbrd2, module numbers are reused, so an input
            // here differs from the same-numbered one on Fbrd1 only in the board connection passed
            // with it. The seven Section 14 calls take modules 1 to 7.
            BrdConn = SimDefinitions.BoardConnID.Fbrd2;
            // Section 14
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_015, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "ARM", "");
            // The module number follows the listed order and not the pin designator. B1_02_020
            // lists MAG3_UPPER before MAG3_START, so DN gets 2 and UP gets 3. B1_02_016 does the
            // same, so A ON gets 4. B1_02_017 lists START first, so STBY RUD B gets 6 and B ON
            // gets 7.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_020, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "DN", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_020, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "UP", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_016, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "A ON", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_016, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "STBY RUD A", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_017, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_START, "STBY RUD B", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN8BIT, 0, SimDefinitions.CompDen.B1_02_017, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.MAG3_UPPER, "B ON", "");

            // B1 second half of first section 
            BrdModNum = 11;
            // Four inputs on modules 11 to 14, all with empty label and value strings. The fourth
            // passes the TOGGLE_3POS component type.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_01_025, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_01_021, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_01_022, SimDefinitions.CompType.TOGGLE, SimDefinitions.CompPinDen.TOGGLE_INPUT, "", "");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_01_004, SimDefinitions.CompType.TOGGLE_3POS, SimDefinitions.CompPinDen.TOGGLE_INPUT, "", "");

            BrdModNum = 21;
            // Eight pins of B1_02_028 on modules 21 to 28 carry value strings 0 to 7 in the same
            // order, so each value is the module number minus 21. For example, BAT gets module 23
            // and value 2.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_START, "STBY PWR", "0");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_UPPER, "BUS", "1");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_LOWER, "BAT", "2");
            // From the fourth pin on, ROTARY_POS4 to ROTARY_POS8 designators follow the three MAG3
            // ones, while the component type stays MAGNETO_3POS throughout the group.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS4, "AUX BAT", "3");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS5, "TR1", "4");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS6, "TR2", "5");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS7, "TR3", "6");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_028, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS8, "TEST", "7");

            BrdModNum = 31;
            // Seven pins of B1_02_029 on modules 31 to 37 carry values 0 to 6. For example, APU
            // GEN gets module 34 and value 3.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_START, "STBY PWR", "0");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_UPPER, "GRD PWR", "1");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.MAG3_LOWER, "GEN1", "2");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS4, "APU GEN", "3");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS5, "GEN2", "4");
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS6, "INV", "5");
            // Last mapping; the counter is left at 38, which nothing in this method reads after
            // this call.
            MapDigIOWithSimCard(oSC, BrdConn, BrdModNum++, SimDefinitions.SimModType.DIG_IN64BIT, 0, SimDefinitions.CompDen.B1_02_029, SimDefinitions.CompType.MAGNETO_3POS, SimDefinitions.CompPinDen.ROTARY_POS7, "TEST", "6");
        } //  MapDigInsWithMotherSimCard_FreeWiring

    }  // end class
} // end namespace
