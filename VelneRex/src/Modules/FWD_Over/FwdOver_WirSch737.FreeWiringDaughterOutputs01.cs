/*
 * Assigns each output pin this method uses on two connectors of a digital-outputs daughter board
 * to a simulator module type and a panel component pin, with one MapDigIOWithSimCard call per pin.
 * The two connectors are filled in turn, OD01 first and then OD02, and both reuse the same conn
 * and iPin locals. On each connector the pins come in four runs of eight, starting at 1, 11, 21
 * and 31, so pins 9–10, 19–20, 29–30 and 39–40 are not mapped here. Inside a run the pin number
 * comes from iPin++, so the order of the calls decides which component goes to which pin. The
 * method maps 64 pins in total.
 */
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Every call receives the same daughter object oSC. The method returns nothing, keeps no
        /// state beyond its two locals, and discards any result of MapDigIOWithSimCard, so whatever
        /// the mapping records happens inside that call.
        /// </summary>
        protected override void MapDaughtersOuts01_FreeWiring(DigOutputsDaughter oSC)
        {
            // iPin is a byte. The highest value it reaches is 39, after pin 38 is passed and
            // post-incremented, which is well inside the byte range. The zero starting values of
            // both locals are overwritten before they are used.
            byte iPin = 0;
            BoardConnID conn = 0;

            conn = BoardConnID.OD01;

            // In the first run the eight calls take pins 1 to 8, and iPin ends at 9. If a ninth
            // and tenth call were added they would get pins 9 and 10. An eleventh call would get
            // pin 11, and so would the first call after the reset below, giving two components on
            // one pin.
            iPin = 1;
            // iPin++ passes the current value and then increments it, so this call gets pin 1 and
            // the next call sees 2. In every call in this method the fifth argument is 0 and the
            // last two are empty strings. Only the connector, pin, module type and the three
            // component enums change.
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum4good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum5good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum6good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum7good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum8good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnum9good__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnumCAB__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnumCAPT__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // The second run covers pins 11 to 18. Pins 11 to 13 keep module type ADG406__4096,
            // which makes 11 pins of that type on OD01. From pin 14 onward the type changes to
            // ADG406_MM4.
            iPin = 11;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnumFan__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnumFO__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406__4096, 0, CompDen.MINIPNL_MINImaxnumGood1__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum10left__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum11right__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum14spd__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum10right__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum11left__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // 1 + 20 is a constant expression equal to 21 and fits in a byte. It marks the start
            // of the third run. Pin 21 is the sixth and last ADG406_MM4 entry (pins 14–18 and 21).
            iPin = 1 + 20;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM4, 0, CompDen.MINIPNL_MINImaxnum12right__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            // ADG406_MM5 starts at pin 22 and runs without a break through pin 38. It covers 15
            // pins across this run and the next.
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNR__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnum16__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNC__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNNA__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNNR__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNNL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // The fourth run on OD01 covers pins 31 to 38, all with ADG406_MM5. iPin is left at
            // 39, but the assignment below resets it before it is used again.
            iPin = 1 + 30;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNR1__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNF2__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNF1__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNR2__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNC2__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNC1__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNT2__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM5, 0, CompDen.MINIPNL_MINImaxnumGWARNME__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // conn is reassigned in place, so every call from here on targets OD02. Pin numbering
            // starts again at 1 and follows the same layout of four runs of eight.
            conn = BoardConnID.OD02;

            // ADG406_MM1 is used for OD02 pins 1–8, 11–18, 21 and 22, which is 18 pins.
            iPin = 1;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNSR__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNSS__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNR3__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            // Every ADG406 call on both connectors passes the same pin descriptor,
            // MINIPNL_ADG406__CS1, and the same component type, MINIPNL. The component being
            // mapped is told apart only by its CompDen value together with the module type.
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNSP__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNCI__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNCN__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNBP__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNF3__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // The second run on OD02 covers pins 11 to 18, all still with ADG406_MM1.
            iPin = 11;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNOB__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNOC__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNFIRE__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNBB__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNFW__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNWW__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNC3__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGEA1__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // The third run on OD02 starts at pin 21. Only its first two pins use ADG406_MM1.
            iPin = 1 + 20;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNLE__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM1, 0, CompDen.MINIPNL_MINImaxnumGWARNA2__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            // ADG406_MM2 starts at pin 23 and continues through pin 36, which is 12 pins: 23–28 in
            // this run and 31–36 in the next.
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNFWAL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNAC__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumWingL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNSW__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNFWAR__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNCO__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");

            // The last run covers pins 31 to 38. The first six stay on ADG406_MM2, and the final
            // two are mapped differently.
            iPin = 1 + 30;
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNAW__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNFAIL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNFAIR__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNIP__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNEL__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.ADG406_MM2, 0, CompDen.MINIPNL_MINImaxnumGWARNBNP__ADG406, CompType.MINIPNL, CompPinDen.MINIPNL_ADG406__CS1, "", "");
            // Pins 37 and 38 are the only entries with module type HC4067__64. They also use
            // component type GLIMPNL and pin descriptor MINIPNL_4067__SIG instead of MINIPNL and
            // MINIPNL_ADG406__CS1, although their CompDen names still begin with MINIPNL. These
            // two calls are the last ones, so iPin ends at 39.
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.HC4067__64, 0, CompDen.MINIPNL_GLIM_AUTO__4067, CompType.GLIMPNL, CompPinDen.MINIPNL_4067__SIG, "", "");
            MapDigIOWithSimCard(oSC, conn, iPin++, SimModType.HC4067__64, 0, CompDen.MINIPNL_GLIM_LOAD__4067, CompType.GLIMPNL, CompPinDen.MINIPNL_4067__SIG, "", "");
        }
    }
}
