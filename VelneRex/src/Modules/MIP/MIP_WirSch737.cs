/*
 * Builds the backpanel wiring tables for a MIP. Each mother sim card in the MIP's board list gets
 * its analog inputs switched on and then a fixed table of digital inputs and outputs. The two
 * daughter cards with IDs SysInit6 and Daughter1 get their own tables when
 * CreateDaughterWirSch_Backpanel is called with that ID. Every entry is one MapDigIOWithSimCard
 * call naming the card, a connector, a pin number, the module type and location, the component,
 * its type, its component pin and two strings. Pins come from a byte counter that each call
 * post-increments and that is reset at the start of each block, so blocks begin at fixed pins. The
 * daughter tables branch on the mother board's IsNgMip flag.
 */
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.MIP
{
	/// <summary>
	/// Concrete WireSchedule whose overrides hold the fixed tables; oCylaRix, sRel and iSimMod go
	/// straight to the base constructor, and this class adds only the MIP reference.
	/// </summary>
	public class MIP_WirSch737 : WireSchedule
	{
		/// <summary>
		/// Holds the board list walked by CreateMotherWirSch_Backpanel. It is set once in the
		/// constructor and not reassigned in this class.
		/// </summary>
		private MIP moMIP;

		/// <summary>
		/// The constructor does no argument checks, so a null oMIP is accepted here and only fails
		/// later when the mother tables are built.
		/// </summary>
		public MIP_WirSch737(CylaRix oCylaRix, MIP oMIP, string sRel, SimDefinitions.Aircraft iSimMod)
			: base(oCylaRix, sRel, iSimMod)
		{
			// CreateMotherWirSch_Backpanel reads SimCardMotherBoardsList from this field without a
			// null check, so it must be non-null by the time that method runs.
			moMIP = oMIP;
		}

		//================================================
		//===================BOARD 737====================
		//================================================
		public override void CreateMotherWirSch_Backpanel()
		{
			// Every board in the list receives the same two tables; an empty list simply maps
			// nothing.
			foreach (SimCardMother oBoard in moMIP.SimCardMotherBoardsList)
			{
				// Analog inputs are enabled on each board before its digital tables are applied,
				// whatever those tables contain.
				oBoard.AnalogInputsActivated = true;
				// Inputs are mapped before outputs for each board; the input table uses only
				// Backp_SW0 and Backp_SW1, and the output table uses only Backp_Out0 and
				// Backp_Out1.
				MapDigInsWithMotherSimCard_Backpanel(oBoard);
				MapDigOutsWithMotherSimCard_Backpanel(oBoard);
			}
		}

		/// <summary>
		/// Mother input table. Switch-type components pass pSW or pSC pins, and A4 components and
		/// the p30 switches pass p30. Because of the post-increment, a call with iPin at 5 passes
		/// pin 5 and leaves iPin at 6 for the next call.
		/// </summary>
		protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC)
		{
			BoardConnID iID = default(BoardConnID);
			// Both locals are reassigned before any call reads them. The highest pin any call in
			// this method receives is 38, far inside byte range.
			byte iPin = 1;

			//-------------800---------------
			//MIP_608T PB (656 602002 005 000)
			iID = BoardConnID.Backp_SW0;
			// The first Backp_SW0 block makes eight calls on pins 1 to 8: two S8 switches, two
			// CIDU push-buttons, three A4 inputs and the flaps switch. The counter ends at 9 and
			// is then set to 11, so no call here uses pins 9 and 10.
			iPin = 1;
			//S8-1 FLAT RIGHT ENG1 BLEED AIR CNTL
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_33, CompType.Sw31, CompPinDen.pSW1, "1", "");
			//S8-2 FLAT RIGHT ENG2 BLEED AIR CNTL
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_33, CompType.Sw31, CompPinDen.pSW2, "2", "");
			//CIDU
			//J2-15 PILOTS CURSOR CONTROL DEVICE (CCD) PUSH-BUTTON (padj_9)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_33, CompType.Sw31, CompPinDen.pSW1, "1", "");
			//J2-16 FIRST OFFICERS CURSOR CONTROL DEVICE (CCD) PUSH-BUTTON (padj_9)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_33, CompType.Sw31, CompPinDen.pSW2, "2", "");
			//S1 FAULT DARK LEFT MIP FAULT 30V
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_226, CompType.A4, CompPinDen.p30, "", "");
			//S2 FAULT DARK RIGHT MIP FAULT 30V
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_144, CompType.A4, CompPinDen.p30, "", "");
			//S3 ON LAMPS ON 30V
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_227, CompType.A4, CompPinDen.p30, "", "");
			//MIP_608B FLAPS (PADJ_23)
			//S1 FLAPS GEARS UP
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B_FLAPS, ModLoc.SimMod0, CompDen.Compij_270, CompType.Sw31, CompPinDen.p30, "ALT", "");
			//GCU
			//J2-19 NOSE UP
			iPin = 11;
			// Two NetAdapter66 rotary components fill pins 11 to 18: Compij_247 on pSW1 to pSW5,
			// then Compij_248 on pSW1 to pSW3. The last string pairs each switch pin with a value;
			// for Compij_247 it counts up by one from "-1" at pSW1 to "3" at pSW5.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW1, "OPFD", "-1");
			//J2-20 NOSE NORM
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW2, "NORM", "0");
			//J2-33 NOSE DN
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW3, "ENG", "1");
			//J2-34 NOSE LEFT
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW4, "PFD", "2");
			//J2-35 NOSE RIGHT
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW5, "MFD", "3");
			//J2-21 EFIS NORM
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW1, "ENG", "-1");
			//J2-22 EFIS NORM
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW2, "NORM", "0");
			//J2-23 EFIS NORM
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.NetAdapter66, ModLoc.SimMod1, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW3, "ND", "1");
			//---------------------------------------
			//AHCU LAMP TEST
			iPin = 21;
			// Block at pin 21: three MIP_608A_1 A4 inputs at 21 to 23, then the two MIP_608C
			// switches at 24 and 25. The counter is left at 26 and reset to 27, so pin 26 gets no
			// call.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_232, CompType.A4, CompPinDen.p30, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_234, CompType.A4, CompPinDen.p30, "", "");
			// Compij_233 and Compij_234 also appear as MIP_608A_1 BulbGPrim outputs on Backp_Out0,
			// so one component carries both an input and an output entry.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_233, CompType.A4, CompPinDen.p30, "", "");
			//MIP_608C
			//S1 TEST
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_207, CompType.Sw31, CompPinDen.pSW1, "TEST", "");
			//S2 DIM
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_207, CompType.Sw31, CompPinDen.pSW2, "DIM", "");
			//MIP_608S (656 611002 021 000)
			//SW1 SPEED BRAKE UP
			iPin = 27;
			// The speed brake pair takes pins 27 and 28, with "UP" on pSW1 and "DN" on pSW2. The
			// counter then goes from 29 to 31, so pins 29 and 30 get no call.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_249, CompType.Sw31, CompPinDen.pSW1, "UP", "");
			//SW2 SPEED BRAKE DN
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_249, CompType.Sw31, CompPinDen.pSW2, "DN", "");
			//MIP_608T_CDU_L
			iPin = 31;
			// MIP_608T_CDU_L uses Compij_247 with the same label and value pairs as NetAdapter66,
			// but in reverse pin order. Here pSW1 carries "MFD"/"3" and pSW5 carries "OPFD"/"-1",
			// while on NetAdapter66 pSW1 carries "OPFD"/"-1". Each label keeps its value on both
			// modules; only the switch pin that reports it differs.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW1, "MFD", "3");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW2, "PFD", "2");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW3, "ENG", "1");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW4, "NORM", "0");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_247, CompType.ROTENC1, CompPinDen.pSW5, "OPFD", "-1");
			// Compij_248 is mirrored the same way: pSW1 is "ND"/"1" here but "ENG"/"-1" on
			// NetAdapter66, and pSW3 swaps the other way. This block fills pins 31 to 38, the last
			// on Backp_SW0.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW1, "ND", "1");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW2, "NORM", "0");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_L, ModLoc.SimMod2, CompDen.Compij_248, CompType.ROTENC1, CompPinDen.pSW3, "ENG", "-1");

			//-------------900---------------
			//MIP_608T_EFIS PB (656 612002 012 000)
			iID = BoardConnID.Backp_SW1;
			// Backp_SW1 numbers its pins from 1 again, so a pin value is only meaningful together
			// with its connector ID.
			iPin = 1;
			// SwFlat5 components take pSC1 and pSC2 on two consecutive pins. Compij_259 and the
			// daughter's Compij_302 use the same pattern.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_256, CompType.SwFlat5, CompPinDen.pSC1, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_256, CompType.SwFlat5, CompPinDen.pSC2, "", "");
			//FLAP MOTOR CONTROL
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_257, CompType.A4, CompPinDen.p30, "", "");
			//EFIS MINIMUMS TEST
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW1, "SET", "6");
			// Compij_258 is a seven-pin rotary whose pins are spread through the table rather than
			// kept together: pSW1 and pSW2 at pins 4 and 5, pSW3 and pSW4 at 7 and 8, pSW5 and
			// pSW6 at 12 and 13, and pSW7 at 15. Its values count down from "6" at pSW1 to "0" at
			// pSW7.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW2, "<", "5");
			//AIRPLANE PARKED BRAKE
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_242, CompType.A4, CompPinDen.p30, "", "");
			//VREF AND V SPEEDS DISPLAY
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW3, "VREF", "4");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW4, "WT", "3");
			// After pin 8 the counter stands at 9, so this reset leaves pins 9, 10 and 11 on
			// Backp_SW1 without a call. Every other block here starts at 1, 11, 21, 27 or 31.
			iPin = 12;
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW5, "VR", "2");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW6, "V1", "1");
			//TEMPERATURE DISPLAY
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EICAS, ModLoc.SimMod0, CompDen.Compij_33, CompType.A4, CompPinDen.p30, "", "");
			// The module type can change from one call to the next within a block: a single
			// MIP_608T_EICAS input at pin 14 sits between two Compij_258 pins of MIP_608T_EFIS.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_258, CompType.ROTENC1, CompPinDen.pSW7, "AUTO", "0");
			//OPTION GAUGES
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EICAS, ModLoc.SimMod0, CompDen.Compij_271, CompType.Sw31, CompPinDen.p30, "", "");
			// The three option-gauge inputs, Compij_271 to Compij_273 on pins 16 to 18, are Sw31
			// on p30 with empty strings. The counter then goes from 19 to 21.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EICAS, ModLoc.SimMod0, CompDen.Compij_272, CompType.Sw31, CompPinDen.p30, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EICAS, ModLoc.SimMod0, CompDen.Compij_273, CompType.Sw31, CompPinDen.p30, "", "");
			//FMC RIGHT ALTERNATE
			iPin = 21;
			// The FMC block fills pins 21 to 28. The first two pins are Compij_259's pSC1 and
			// pSC2, and pin 23 is the A4 input Compij_260.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_259, CompType.SwFlat5, CompPinDen.pSC1, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_259, CompType.SwFlat5, CompPinDen.pSC2, "", "");
			//FMC CONTROL
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_260, CompType.A4, CompPinDen.p30, "", "");
			// Compij_261 takes pins 24 and 25 ("BOTH"/"1", "AUTO"/"0") and then, after the A4
			// input Compij_262 at pin 26, pins 27 and 28 ("1"/"-1", "2"/"-2"). Its four values
			// therefore run 1, 0, -1, -2 in pSW order.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_261, CompType.ROTENC1, CompPinDen.pSW1, "BOTH", "1");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_261, CompType.ROTENC1, CompPinDen.pSW2, "AUTO", "0");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_262, CompType.A4, CompPinDen.p30, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_261, CompType.ROTENC1, CompPinDen.pSW3, "1", "-1");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_261, CompType.ROTENC1, CompPinDen.pSW4, "2", "-2");
			//AMM AUTO BRAKE
			iPin = 31;
			// The auto brake rotary Compij_266 takes pins 31 to 36, pSW1 to pSW6, with values "0"
			// to "5" from "RTO" to "MAX".
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW1, "RTO", "0");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW2, "OFF", "1");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW3, "1", "2");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW4, "2", "3");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW5, "3", "4");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_266, CompType.ROTENC1, CompPinDen.pSW6, "MAX", "5");
			// Compij_265 puts pSW2 ("RESET") on pin 37 before pSW1 ("USED") on pin 38, so
			// connector pin order need not follow component pin order. The last increment, to 39,
			// is never read.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_265, CompType.Sw31, CompPinDen.pSW2, "RESET", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_265, CompType.Sw31, CompPinDen.pSW1, "USED", "");
		}

		/// <summary>
		/// Mother output table on Backp_Out0 and Backp_Out1. Every output is a BulbGPrim on p0V or
		/// a GaugeLin1 on pPL2, and all pass two empty strings.
		/// </summary>
		protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother oSC)
		{
			BoardConnID iID = default(BoardConnID);
			// Both locals are overwritten before the first call, and the highest pin used is 38.
			byte iPin = 1;

			//BACKPAN_MAIN
			iID = BoardConnID.Backp_Out0;
			// The first Backp_Out0 block has eight lamps on pins 1 to 8: five MIP_608T and then
			// three IdleMod. The counter then jumps from 9 to 11.
			iPin = 1;
			//-------------800---------------
			//MIP_608 1 LAMP all
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_228, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_229, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608 2 LAMPS all
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_230, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			// Compij_227, the next lamp, is also the A4 input at Backp_SW0 pin 7 for the same
			// MIP_608T module and location.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_231, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608P_2 LAMP PANEL all
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T, ModLoc.SimMod1, CompDen.Compij_227, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608B FP (656 604002 002 000)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_211, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			// IdleMod is paired with ModLoc.SimMod0 on every call in this file, in both the mother
			// and the daughter tables.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_210, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_213, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//AHCU LAMPS
			iPin = 11;
			// The MIP_608A_1 lamps fill pins 11 to 18: Compij_235 to Compij_240, then Compij_233
			// and Compij_234, which are also inputs on Backp_SW0.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_235, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_236, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_237, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_238, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_239, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_240, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_233, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608A_1, ModLoc.SimMod1, CompDen.Compij_234, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608C
			iPin = 21;
			// A single MIP_608C lamp sits on pin 21. The counter is left at 22 and reset to 23, so
			// pin 22 has no output.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_214, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608D
			iPin = 23;
			// Six GaugeLin1 outputs on pPL2 take pins 23 to 28, Compij_218 to Compij_223 in order.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_218, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_219, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_220, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_221, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_222, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_223, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			//BACKPAN_MAIN2
			iID = BoardConnID.Backp_Out1;
			// Backp_Out1 numbers its pins from 1 again.
			iPin = 1;
			// These five CIDU lamps use the same component values, in the same order, as
			// Backp_Out0 pins 1 to 5 under MIP_608T; only the module type and location (SimMod2
			// instead of SimMod1) tell the two sets apart.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_228, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_229, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_230, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_231, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_227, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_215, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_212, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			// One MIP_608T_EICAS lamp on pin 8 ends the block, and the counter then jumps from 9
			// to 11.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EICAS, ModLoc.SimMod0, CompDen.Compij_274, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//MIP_608T_CDU_R
			iPin = 11;
			// The MIP_608T_CDU_R lamps fill pins 11 to 18: Compij_241 to Compij_246, then
			// Compij_233 and Compij_234. This matches the shape of the MIP_608A_1 block on
			// Backp_Out0.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_241, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_242, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_243, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_244, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_245, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_246, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_233, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_234, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//--------------900---------------
			iPin = 21;
			// Six MIP_608P lamps, Compij_250 to Compij_255, take pins 21 to 26. The counter then
			// goes from 27 to 31.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_250, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_251, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_252, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_253, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_254, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608P, ModLoc.SimMod0, CompDen.Compij_255, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//PB
			iPin = 31;
			// Four lamps take pins 31 to 34, two MIP_608T_EFIS and two IdleMod. The reset to 37
			// leaves pins 35 and 36 with no output.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_267, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_264, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_268, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_269, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			//PANEL
			iPin = 37;
			// Two GaugeLin1 outputs on pins 37 and 38 close the table.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_224, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_225, CompType.GaugeLin1, CompPinDen.pPL2, "", "");
		}

		/// <summary>
		/// Only SysInit6 and Daughter1 are handled; any other board ID matches no case and maps
		/// nothing.
		/// </summary>
		public override void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID)
		{
			switch (iBoardID)
			{
				case SimCardBoardID.SysInit6:
					// The explicit cast requires the daughter found for SysInit6 to be a
					// DigInputsDaughter.
					DigInputsDaughter oSC6 = (DigInputsDaughter)oSC.FindDaughter(iBoardID);
					MapDaughtersDIO_Inputs(oSC6);
					break;
				case SimCardBoardID.Daughter1:
					// Daughter1 is expected to be a DigOutputsDaughter and is given the output
					// table.
					DigOutputsDaughter oSC1 = (DigOutputsDaughter)oSC.FindDaughter(iBoardID);
					MapDaughtersDIO_Outputs(oSC1);
					break;
			}
		}

		/// <summary>
		/// Daughter input table. Without IsNgMip, the gear panel blocks fill pins 1 to 7 and 11 to
		/// 17. The AFT CABIN inputs on pins 21 to 28 are mapped in both cases. With IsNgMip, seven
		/// more inputs are added at fixed pins.
		/// </summary>
		public override void MapDaughtersDIO_Inputs(DigInputsDaughter oSC)
		{
			BoardConnID iID = default(BoardConnID);
			// The counter starts at 0 here but is set to 1 before any call reads it.
			byte iPin = 0;
			//BACKPAN_DAUGHT0
			iID = BoardConnID.Backp_SW0;
			// Each call in this method passes the daughter card oSC, and Backp_SW0 is numbered
			// from 1 again.
			iPin = 1;
			//GEAR PANEL (617 0 021 0)
			if (!oSC.GetMotherBoard.IsNgMip)
			{
				// Seven A4 gear inputs, Compij_281 to Compij_287, take pins 1 to 7 for MIP_608B on
				// SimMod1. The counter ends at 8 and is reset to 11.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_281, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_282, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_283, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_284, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_285, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_286, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_287, CompType.A4, CompPinDen.p30, "", "");
				iPin = 11;
				// The same seven components are mapped again for MIP_VGCP on SimMod2, at pins 11
				// to 17. The counter is reset to 21 after the branch, so the AFT CABIN pins do not
				// depend on whether this branch ran.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_281, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_282, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_283, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_284, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_285, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_286, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_287, CompType.A4, CompPinDen.p30, "", "");
			}
			//AFT CABIN (617 029)
			iPin = 21;
			//L7-13 PARK RELEASE (Pin13)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_297, CompType.A4, CompPinDen.p30, "", "");
			//L7-15 MECH LIGHT (Pin15)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_298, CompType.A4, CompPinDen.p30, "", "");
			//L8-8 AP DISENGAGE (Pin8)
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_299, CompType.A4, CompPinDen.p30, "", "");
			//L9-6 AP MODES ENGAGED
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_300, CompType.A4, CompPinDen.p30, "", "");
			// Compij_301 is on pin 25, after the AP MODES ENGAGED input on 24. Because the AFT
			// CABIN calls are not inside a condition, both kinds of mother board get pins 21 to
			// 28.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_301, CompType.A4, CompPinDen.p30, "", "");
			//L3-2 GLARESHIELD
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_302, CompType.SwFlat5, CompPinDen.pSC1, "", "");
			// The glareshield SwFlat5 takes pins 26 and 27. The scroll wheel input on 28 is the
			// last counter-driven call here.
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_302, CompType.SwFlat5, CompPinDen.pSC2, "", "");
			//L3-16 SCROLL WHEEL
			MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608D_AFT_CABIN, ModLoc.SimMod0, CompDen.Compij_303, CompType.A4, CompPinDen.p30, "", "");
			// This branch passes its connectors and pins as literals, so it neither reads nor
			// advances iPin.
			if (oSC.GetMotherBoard.IsNgMip)
			{
				// The CIDU inputs on pins 31 to 33, Compij_226, Compij_144 and Compij_227, are the
				// same components as the MIP_608T A4 inputs at mother Backp_SW0 pins 5 to 7, here
				// under CIDU on SimMod2.
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 31, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_226, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 32, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_144, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 33, SimModType.CIDU, ModLoc.SimMod2, CompDen.Compij_227, CompType.A4, CompPinDen.p30, "", "");
				// The MIP_608T_CDU_R inputs on pins 34 to 36 use Compij_232, Compij_234 and
				// Compij_233, the same components in the same order as the MIP_608A_1 inputs at
				// mother Backp_SW0 pins 21 to 23.
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 34, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_232, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 35, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_234, CompType.A4, CompPinDen.p30, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW0, 36, SimModType.MIP_608T_CDU_R, ModLoc.SimMod2, CompDen.Compij_233, CompType.A4, CompPinDen.p30, "", "");
				// This is the only Backp_SW1 entry in the daughter input table: Compij_263 on pin
				// 5, mapped against the daughter card oSC.
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_SW1, 5, SimModType.MIP_608T_EFIS, ModLoc.SimMod0, CompDen.Compij_263, CompType.A4, CompPinDen.p30, "", "");
			}
		}

		/// <summary>
		/// Daughter output table. Without IsNgMip, Backp_Out0 gets the gear panel lamps for
		/// MIP_608B and MIP_VGCP. With IsNgMip, it gets only four IdleMod lamps at fixed pins. The
		/// two conditions are opposites, so exactly one of the two blocks runs.
		/// </summary>
		protected override void MapDaughtersDIO_Outputs(DigOutputsDaughter oSC)
		{
			// The counter is set to 1 again before the first call, so this initial value has no
			// effect.
			byte iPin = 1;
			BoardConnID iID = default(BoardConnID);
			//BACKPAN_DAUGHT1
			iID = BoardConnID.Backp_Out0;
			iPin = 1;
			//GEAR PANEL (617 0 021 0)
			if (!oSC.GetMotherBoard.IsNgMip)
			{
				// Eight MIP_608B lamps take pins 1 to 8: Compij_288 to Compij_293, then Compij_287
				// (also a gear input at daughter pin 7) and Compij_294.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_288, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_289, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_290, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_291, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_292, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_293, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_287, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_294, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				iPin = 11;
				// The counter goes from 9 to 11, and three more MIP_608B lamps, Compij_689,
				// Compij_295 and Compij_296, take pins 11 to 13.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_689, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_295, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_608B, ModLoc.SimMod1, CompDen.Compij_296, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				iPin = 16;
				// The counter is at 14 and is reset to 16, leaving pins 14 and 15 without a call.
				// MIP_VGCP's copies of the same three lamps take pins 16 to 18.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_689, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_295, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_296, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				iPin = 21;
				// The counter goes from 19 to 21. MIP_VGCP's copies of the eight lamps from pins 1
				// to 8 follow on pins 21 to 28, in the same component order.
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_288, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_289, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_290, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_291, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_292, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_293, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_287, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, iID, iPin++, SimModType.MIP_VGCP, ModLoc.SimMod2, CompDen.Compij_294, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			}
			//AFT CABIN (617 029)
			if (oSC.GetMotherBoard.IsNgMip)
			{
				// With IsNgMip the gear block above is skipped, so Backp_Out0 on this daughter
				// carries only pins 31 to 34: the IdleMod lamps Compij_208, Compij_209, Compij_216
				// and Compij_217, given as literal pins.
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_Out0, 31, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_208, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_Out0, 32, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_209, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_Out0, 33, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_216, CompType.BulbGPrim, CompPinDen.p0V, "", "");
				MapDigIOWithSimCard(oSC, BoardConnID.Backp_Out0, 34, SimModType.IdleMod, ModLoc.SimMod0, CompDen.Compij_217, CompType.BulbGPrim, CompPinDen.p0V, "", "");
			}
		}
	}
}
