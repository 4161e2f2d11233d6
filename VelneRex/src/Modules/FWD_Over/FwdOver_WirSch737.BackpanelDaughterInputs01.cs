/*
 * Assigns the digital inputs on two connectors of a backpanel daughter board to simulator
 * components by calling the inherited MapDigIOWithSimCard once per input. Each call passes the
 * connector, the input number, the module, location BP1, the component, its type, a component pin
 * and two strings. The method's only state is a connector variable and a byte counter. The counter
 * is passed with post-increment, so consecutive calls take consecutive inputs. It is reset before
 * each group, which leaves some input numbers unassigned.
 */
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Every mapping is made by the calls below; nothing is returned, so the result depends
        /// entirely on MapDigIOWithSimCard acting on oSC with the arguments given here.
        /// </summary>
        public override void MapDaughtersInputs01_Backpanel(DigInputsDaughter oSC)
        {
            BoardConnID eBoardConnID = default(BoardConnID);
            byte num = 0;
            eBoardConnID = BoardConnID.Connector1;
            // The counter is passed as num++, so each call receives the current value and the next
            // call gets one more; for example, the three calls below take inputs 1, 2 and 3 and
            // leave num at 4.
            num = 1;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_R_IND_LTS, ModLoc.BP1, CompDen.BP_AirBleed_Test, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_R_IND_LTS, ModLoc.BP1, CompDen.DIG32, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_R_IND_LTS, ModLoc.BP1, CompDen.DIG33, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            // The reset skips input 4; the four left-module calls take inputs 5 to 8, leaving num
            // at 9, and inputs 9 and 10 stay unmapped because the next group restarts at 11.
            num = 5;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_IND_LTS, ModLoc.BP1, CompDen.BP_AirBleed_Fault, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_IND_LTS, ModLoc.BP1, CompDen.BP_AirBleed_Wing, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_IND_LTS, ModLoc.BP1, CompDen.BP_AirBleed_Body, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_IND_LTS, ModLoc.BP1, CompDen.BP_AirBleed_OffNotNormal, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            // These eight calls take inputs 11 to 18. Inserting or removing a call here shifts
            // every later input in the group but not the next group, which restarts at 21.
            num = 11;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCFuelLowPressureFeedC, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCCenterPumpC, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCFuelLowPressureFeedR, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCLeftPumpC, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            // One component spans two inputs, 15 on PIN30 and 16 on PIN29, each with its own label
            // and numeric string (2 and 0); the two calls must stay adjacent to keep those input
            // numbers.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCRightPumpC, CompType.SwitchOFF_ON, CompPinDen.PIN30, "HIGH", "2");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCRightPumpC, CompType.SwitchOFF_ON, CompPinDen.PIN29, "OFF", "0");
            // The same two-pin pattern as above, on PIN30 and PIN29, but with an empty second
            // string. Inputs 17 and 18 end the group.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCFuelFirstStageLP, CompType.SwitchOFF_ON, CompPinDen.PIN30, "OPEN", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCFuelFirstStageLP, CompType.SwitchOFF_ON, CompPinDen.PIN29, "CLOSE", "");
            // Restarting at 21 leaves inputs 19 and 20 unassigned; the seven calls of this group
            // take 21 to 27.
            num = 21;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCLowPressureValveStandby, CompType.SwitchOFF_ON, CompPinDen.PIN30, "HIGH", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCLowPressureValveStandby, CompType.SwitchOFF_ON, CompPinDen.PIN29, "OFF", "");
            // The component type passed for these two is Pushbutton rather than SwitchOFF_ON,
            // while the connector and counter handling is unchanged.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCCenterPumpLight, CompType.Pushbutton, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCLowPressureLight, CompType.Pushbutton, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_IND_LTS, ModLoc.BP1, CompDen.BP_FCFuelSecondStageLP, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            // The same component is mapped twice, on PIN6 and ENC_B. That puts it on inputs 26 and
            // 27, with num left at 28.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCCenterPumpR, CompType.LedBicolor, CompPinDen.PIN6, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCCenterPumpR, CompType.LedBicolor, CompPinDen.ENC_B, "", "");
            // Inputs 28 to 30 stay unmapped; the two calls for the other bicolor component take 31
            // and 32 with the same PIN6 and ENC_B pair.
            num = 31;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCCenterPumpL, CompType.LedBicolor, CompPinDen.PIN6, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCCenterPumpL, CompType.LedBicolor, CompPinDen.ENC_B, "", "");
            // Input 33 is skipped; this final Connector1 group runs from 34 to 38, the highest
            // input used on this connector.
            num = 34;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCFuelCrossFeedValve, CompType.SwitchOFF_ON, CompPinDen.PIN30, "CLOSE", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCFuelCrossFeedValve, CompType.SwitchOFF_ON, CompPinDen.PIN29, "OPEN", "");
            // A three-position selector takes three consecutive inputs, 36 to 38, one per pin
            // (PIN5, PIN7, PIN9), with numeric strings 0, 1 and 2 in that order.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCFuelRefuelIsolationValve, CompType.SelectorAuto_Man, CompPinDen.PIN5, "AUTO", "0");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCFuelRefuelIsolationValve, CompType.SelectorAuto_Man, CompPinDen.PIN7, "ALTN", "1");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_C_OTHERS, ModLoc.BP1, CompDen.BP_FCFuelRefuelIsolationValve, CompType.SelectorAuto_Man, CompPinDen.PIN9, "MAN", "2");
            // From here every call targets Connector2, and the counter restarts at 1, so input
            // numbers repeat those of Connector1 but refer to different pins.
            eBoardConnID = BoardConnID.Connector2;
            num = 1;
            // Four components each take two inputs on PIN29 and PIN30. This gives inputs 1 to 8,
            // with num left at 9.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_1, CompType.SwitchOFF_ON, CompPinDen.PIN29, "1 ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_1, CompType.SwitchOFF_ON, CompPinDen.PIN30, "2 ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_2, CompType.SwitchOFF_ON, CompPinDen.PIN29, "L ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_2, CompType.SwitchOFF_ON, CompPinDen.PIN30, "R ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_3, CompType.SwitchOFF_ON, CompPinDen.PIN29, "L ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_3, CompType.SwitchOFF_ON, CompPinDen.PIN30, "R ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_4, CompType.SwitchOFF_ON, CompPinDen.PIN29, "L ON", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_4, CompType.SwitchOFF_ON, CompPinDen.PIN30, "R ON", "");
            num = 11;
            // This selector is numbered -1, 0 and 1 across PIN5, PIN7 and PIN9 on inputs 11 to 13,
            // unlike the other selectors in this method, which start at 0.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_5, CompType.SelectorAuto_Man, CompPinDen.PIN5, "ALL 1 ON", "-1");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_5, CompType.SelectorAuto_Man, CompPinDen.PIN7, "AUTO", "0");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_SC_EICAS_DISPLAY, ModLoc.BP1, CompDen.BP_EICAS_1_5, CompType.SelectorAuto_Man, CompPinDen.PIN9, "ALL 2 ON", "1");
            // Inputs 14 and 15 are skipped; these three single-pin components take inputs 16 to
            // 18.
            num = 16;
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EXT_PWR_AVAILABLE, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EXT_PWR_CONNECTED, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
            // This input is mapped with component type Led, in the same way as the switch inputs
            // around it.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EMER_EXIT_LIGHTS, CompType.Led, CompPinDen.PIN2, "", "");
            num = 21;
            // An eight-position selector is mapped one call per pin, PIN5, PIN7, PIN9 and then
            // PIN20 to PIN24, on inputs 21 to 28, with numeric strings 0 to 7. The order of these
            // calls fixes which input each position uses.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN5, "STBY PWR", "0");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN7, "BUS", "1");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN9, "BAT", "2");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN20, "AUX BAT", "3");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN21, "TR1", "4");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN22, "TR2", "5");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN23, "TR3", "6");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_STBY_PWR, CompType.SelectorAuto_Man, CompPinDen.PIN24, "TEST", "7");
            num = 31;
            // A seven-position selector follows the same pin pattern, from PIN5 to PIN23, on
            // inputs 31 to 37 with numeric strings 0 to 6.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN5, "STBY PWR", "0");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN7, "GRD PWR", "1");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN9, "GEN1", "2");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN20, "APU GEN", "3");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN21, "GEN2", "4");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN22, "INV", "5");
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_1, CompType.SelectorAuto_Man, CompPinDen.PIN23, "TEST", "6");
            // The last call takes input 38 on Connector2. This leaves num at 39, which is never
            // read, and well within the byte range.
            MapDigIOWithSimCard(oSC, eBoardConnID, num++, SimModType.FWD_OVH_737_L_OTHERS, ModLoc.BP1, CompDen.BP_EICAS_2_2, CompType.SwitchOFF_ON, CompPinDen.PIN2, "", "");
        }
    }
}
