/*
 * Maps the digital output lines that leave the back panel onto two 64x64 connectors of one outputs
 * daughter card, all at the forward overhead location, by overriding a hook of the WireSchedule
 * base class. The method keeps two locals, the current connector and the current pin, and passes
 * each line to MapDigIOWithSimCard. Each call also carries a simulated module type, a component
 * denomination, a component type and pin, and two text labels. Pins are laid out in blocks whose
 * first pin is set explicitly. Within a block each call takes the next pin through a
 * post-increment, so the order of calls inside a block decides which pin each line gets.
 */
using SimDefinitions;
using SimCards;
using GartevoComponents;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Defines wire scheudle for Output Lines coming out of Back Panel
        /// </summary>
        /// <param name="oSC">Digital Outputs Simulator Card</param>
        override protected void MapDaughtersOuts01_Backpanel(DigOutputsDaughter oSC)
        {
            // Connector used by every following call; it is assigned at the start of blocks, and
            // the blocks on BDConn03 each repeat the same value so every block names its connector
            // on its own.
            BoardConnID curBdConn;
            // Pin counter on the current connector, a byte that each call reads and then advances,
            // so a block of n calls starting at pin p uses pins p through p+n-1.
            byte curPin;

            // Here Map each 64x64 OutputsDaughter

            curPin = 1; curBdConn = BoardConnID.BDConn03_64x64;
            // Argument order for every call below: card, connector, pin, simulated module type,
            // location, component denomination, component type, component pin, then two text
            // labels. Here curPin is 1, so this line takes pin 1 and leaves curPin at 2.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_468_FWDOVHD4654_MachTest_ReleaseTestBtn_AP_Failed, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD468Mach", "FO_LH_PB_AP_MachT_TEST");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_467_FWDOVHD4654_MachTest_AP_Fwd_MachTDisc, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD467Mach", "FO_LH_PB_AP_MachT_TEST");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_466_FWDOVHD4654_MachTest_AP_Aft_MachTDisc, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD466Mach", "FO_RH_PB_AP_MachT_TEST");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_465_FWDOVHD4654_MachTest_ReleaseTestBtn_MachThold, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD465Mach", "FO_LH_PB_AP_MachT_Rel");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_472_FWDOVHD4655_MachTest_AP_Fwd_AP_RegEng, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD472Mach", "FO_LH_PB_AP_MachT_Rel");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_471_FWDOVHD4655_MachTest_AP_Aft_AP_RegEng, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWDOVHD471Mach", "FO_LH_PB_AP_MachT_Rel");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_470_FWDOVHD4655_MachTest_ReleaseTestBtn_MachThold, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH470Mach", "FO_LH_PB_AP_MachT_Rel");

            // Last call of the first block takes pin 8; pins 9 and 10 on BDConn03 are not assigned
            // by this method because the next block restarts at 11.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_469_FWDOVHD4655_MachTest_ReleaseTestBtn_AP_Failed, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH469Mach", "FO_LH_PB_AP_MachT_Rel");

            // Restarting the counter at a fixed value, rather than continuing from 9, keeps each
            // block's pin range independent of how many calls the block before it holds; adding
            // lines to the first block still leaves this block on pins 11 to 18 as long as the
            // first block ends at pin 10 or below.
            curPin = 11; curBdConn = BoardConnID.BDConn03_64x64;

            // Eight lines in this block, all under the same module type and the same second label,
            // take pins 11 through 18 in call order.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_461_FWDOVHD4653_MachTest_FWD_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH461Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_457_FWDOVHD4652_MachTest_FAN_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH457Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_462_FWDOVHD4653_MachTest_AFT_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH462Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_458_FWDOVHD4652_MachTest_ENG_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH458Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_463_FWDOVHD4653_MachTest_ENG_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH463Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_460_FWDOVHD4652_MachTest_ENG_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH460Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_464_FWDOVHD4653_MachTest_ENG_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH464Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            // Pin 18, the last of this block, leaving curPin at 19; nothing uses pins 19 and 20 on
            // BDConn03 before the counter is reset.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_LH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_459_FWDOVHD4652_MachTest_ENG_MachThold_OK, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH459Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            // Third block on BDConn03: three calls take pins 21, 22 and 23, and pin 24 stays
            // unassigned before the next block starts at 25. Adding two calls here would push the
            // last one onto pin 25, the first pin of the next block.
            curPin = 21; curBdConn = BoardConnID.BDConn03_64x64;

            // From here the module type switches to the RH_Test variant while the location,
            // component type and component pin stay the same as in the two blocks above.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_RH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_512_FWDOVHD4656_MachTest_batttest_AP_Fwd_AP_Aft_Eng_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH512Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_RH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_513_FWDOVHD4657_MachTest_batttest_FWD_FAN_Eng_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH513Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            // Pin 23; curPin ends at 24 and is overwritten by the reset that follows, so the value
            // left here has no effect.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_740_PB_AP_MachTMC_RH_Test, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_514_FWDOVHD4657_MachTest_batttest_AFT_ENG_Eng_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH514Mach", "FO_OxLgT_AP_TestA_Fwd_MachT_ON_OK");

            // Fourth block: four calls take pins 25 through 28; the module type changes to
            // StdModID_737_Ther_DISCH_OverHeat, and the first two lines use
            // CompType.FLT_MASTER_WARNING with CompPinDen.In_01 instead of In_11.
            curPin = 25; curBdConn = BoardConnID.BDConn03_64x64;

            // Pin 25; the component pin argument is In_01 here, unlike the In_11 used by the lamp
            // lines around it.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.MSC_439_FWDOvrhd_MASTERWARNING_FLTControls_LH, CompType.FLT_MASTER_WARNING, CompPinDen.In_01,
                "FWOVH439Mach", "FO_Major_Warning");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.MSC_439_FWDOvrhd_MASTERWARNING_FLTControls_LH, CompType.FLT_MASTER_WARNING, CompPinDen.In_01,
                "FWOVH439Mach", "FO_Major_Warning");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_448_FWDOVHD4569_AUTO_LDG_LAND3_ARM_LOC, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH448Mach", "FO_OUT_AutolandWarn");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_449_FWDOVHD4569_AUTO_LDG_LAND3_ARM_LOC_FLARE, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH449Mach", "FO_IN_AmberLamp");


            // Fifth and last block on BDConn03: eight calls take pins 31 through 38, and pins 29
            // and 30 are left unassigned between this block and the one before it.
            curPin = 31; curBdConn = BoardConnID.BDConn03_64x64;
            // Pin 31, the first in this block; the eight lines here all use
            // StdModID_737_Ther_DISCH_OverHeat with FLT_MachTMC and In_11.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_441_FWDOH506_iCSG_Therm_GND_Cont_DISCH_ON, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH441Mach", "FO_RH_Tr_GnDisch");


            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_440_FWDOH506_iCSG_Therm_GND_Cont_DISCH_ARMED, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH440Mach", "FO_AFT_Tr_GnInAft");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_443_FWDOH506_iCSG_Therm_GND_Cont_OVHT_on_Disch_ON, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH443Mach", "FO_RH_Tr_GnDischOvH");


            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_442_FWDOH506_iCSG_Therm_GND_Cont_DISCH_ARMED_OVHT_AFT, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH442Mach", "FO_AFT_Tr_GnInAfDiscOvH");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_445_FWDOH506_iCSG_Therm_GND_Cont_OVHT_on_Disch_ARMED, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH445Mach", "FO_AFT_Tr_GnInAfOvH");


            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_444_FWDOH506_iCSG_Therm_OverHEAT_CONTINUOUS, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH444Mach", "FO_RH_Tr_GnOverHeat");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_447_FWDOH506_iCSG_Therm_GND_Cont_OVHT_Aft, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH447Mach", "53LP2FO_W3_Trim_ELEC");

            // Pin 38, the highest pin used on BDConn03; curPin ends at 39, and the switch to
            // BDConn04 discards that value.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_737_Ther_DISCH_OverHeat, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_446_FWDOH506_iCSG_Therm_GND_Cont_Disch_ON_OVHT_FWD, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH446Mach", "FO_FWD_Tr_GnOvH");

            // Switches to the second connector, BDConn04; every call after this line goes to
            // BDConn04 until the method ends, since later assignments only set the same value
            // again.
            curBdConn = BoardConnID.BDConn04_64x64;
            curPin = 1;
            // First block on BDConn04: eight calls take pins 1 through 8, the first five under
            // StdModID_733_Ther_MainGear and the last three under StdModID_732_Ther_Flaps.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                            CompDen.LIT_529_FWDOVHD4728_MLG_Ther_Fwd, CompType.FLT_MachTMC, CompPinDen.In_11,
                            "FWOVH529Mach", "MLG_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_528_FWDOVHD4728_MLG_Thermometer_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                            "FWOVH528Mach", "MLG_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_526_FWDOVHD4728_MLG_Thermometer, CompType.FLT_MachTMC, CompPinDen.In_11,
                            "FWOVH526Mach", "MLG_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_527_FWDOVHD4728_MLG_Thermometer_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                            "FWOVH527Mach", "MLG_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_525_FWDOVHD4728_MLG_Thermometer_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                            "FWOVH525Mach", "MLG_Thermometer");

            // Pin 6; the module type changes here without resetting the pin, so the flaps lines
            // follow straight on from the main gear lines at pins 6, 7 and 8.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_732_Ther_Flaps, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_236_FWDOH509_WingXBleedOVHT_Fwd_Gen, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH236Mach", "FLAPS_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_732_Ther_Flaps, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_394_FWDOH3707_WingXBleedOVHT_Fwd_SLAT_Thermometer, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH394Mach", "FLAPS_Thermometer");

            // Pin 8, closing the block; curPin is left at 9 and overwritten by the reset to 11.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_732_Ther_Flaps, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_395_FWDOH3707_WingXBleedOVHT_Fwd_FLAP_Thermometer, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH395Mach", "FLAPS_Thermometer");

            // Only the pin is reset here; curBdConn keeps the BDConn04 value set above, so this
            // block takes pins 11 through 18 on that connector.
            curPin = 11;
            // Pins 11 to 13 go to StdModID_731_Ther_NWheel.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_731_Ther_NWheel, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_385_FWDOVHD4730_NLG_AFT_Thermometer_overheat, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH385Mach", "NWHEEL_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_731_Ther_NWheel, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_384_FWDOVHD4730_NLG_AFT_Thermometer_overheat, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH384Mach", "NWHEEL_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_731_Ther_NWheel, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_386_FWDOVHD4730_NLG_Thermometer_overheat, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH386Mach", "NWHEEL_Thermometer");


            // The module type changes to StdModID_729_Engine_LH_Ther_Fire at pin 14; this type
            // continues through pins 14 to 18 and on into the next block.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_349_FWDOH523_EngLH_Therm, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH349Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_359_FWDOH526_EngLH_FireTest_NO_GND, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH359Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_358_FWDOH526_EngLH_FireTest, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH358Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_357_FWDOH526_EngLH_FireTest, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH357Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_356_FWDOH526_EngLH_FireTest, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH356Mach", "ENGINE_Left_Thermometer");

            // Third block on BDConn04 begins at 21, leaving pins 19 and 20 unassigned after pin
            // 18.
            curPin = 21;
            // Five calls take pins 21 through 25, leaving curPin at 26.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_360_FWDOH527_EngLH_FireTest_BIT, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH360Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_361_FWDOH527_EngLH_FireTest_Fire1, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH361Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_364_FWDOH523_EngLH_bhoop, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH364Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_363_FWDOH527_EngLH_FireTest_DISCH, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH363Mach", "ENGINE_Left_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_362_FWDOH527_EngLH_FireTest_Fire2, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH362Mach", "ENGINE_Left_Thermometer");

            // Advances the counter without a call, so pin 26 gets no line and the next two calls
            // take pins 27 and 28; removing this line would shift both of them down by one pin.
            curPin++;
            // Pin 27; like the first two lines of the fourth block on BDConn03, these two use
            // CompType.FLT_MASTER_WARNING with CompPinDen.In_01.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.MSC_354_FWDOH526_EngLH_FireTest, CompType.FLT_MASTER_WARNING, CompPinDen.In_01,
                "FWOVH354Mach", "MASTER_CAUTION");

            // Pin 28, the last pin of this block; curPin is left at 29 and overwritten below.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_729_Engine_LH_Ther_Fire, ModLoc.ML_070_FWD_Overhead,
                CompDen.MSC_349_FWDOH527_EngLH_FireTest_DISCH, CompType.FLT_MASTER_WARNING, CompPinDen.In_01,
                "FWOVH349Mach", "MASTER_CAUTION");

            // Last block: curBdConn is set to BDConn04 again, which it already holds, and the pin
            // restarts at 31; seven calls take pins 31 through 37.
            curPin = 31; curBdConn = BoardConnID.BDConn04_64x64;
            // Pins 31 to 36 use StdModID_734_Ther_EngineFire with FLT_MachTMC and In_11.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_433_FWDOH509_EngRH_Therm_Test, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH433Mach", "ERH_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_436_FWDOH509_EngRH_Therm_OVHT_LEFT, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH436Mach", "ENG_Right_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_438_FWDOH509_EngRH_Therm_OVHT_RIGHT, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH438Mach", "ERH_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_434_FWDOH509_EngRH_Therm, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH434Mach", "ERH_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_435_FWDOH509_EngRH_Therm_Stroke_N, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH435Mach", "ENG_Right_Thermometer");

            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_734_Ther_EngineFire, ModLoc.ML_070_FWD_Overhead,
                CompDen.LIT_437_FWDOH509_EngRH_Therm_Stroke_N_OVHT_RIGHT, CompType.FLT_MachTMC, CompPinDen.In_11,
                "FWOVH437Mach", "ENG_Right_Thermometer");

            // Pin 37, the last line mapped; it goes back to StdModID_733_Ther_MainGear and uses
            // the master warning component type with In_01, so its arguments differ from the six
            // lines just before it.
            MapDigIOWithSimCard(oSC, curBdConn, curPin++, SimModType.StdModID_733_Ther_MainGear, ModLoc.ML_070_FWD_Overhead,
                            CompDen.MSC_530_FWDOVHD4728_MLG_Ther_Fwd, CompType.FLT_MASTER_WARNING, CompPinDen.In_01,
                            "FWOVH529Mach", "MLG_Thermometer");
        }
    }
}
