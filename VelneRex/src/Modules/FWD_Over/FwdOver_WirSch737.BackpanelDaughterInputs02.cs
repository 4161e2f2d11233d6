/*
 * Maps inputs on two backpanel connectors, J19 and J17, of a digital-input daughter card to
 * simulated components, one MapDigIOWithSimCard call per input. Every call shares the connector
 * local and a byte counter. The counter restarts at 1 for each connector and is reassigned to 11,
 * 21 or 31 to begin later groups, so the numbers between groups get no mapping. Which component
 * owns which input therefore depends on the order of the calls as well as on those restarts.
 */
using System;
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.FWD_Over
{
	public partial class FwdOver_WirSch737 : WireSchedule
	{   
		/// Class1 Control panel map
		public override void MapDaughtersInputs02_Backpanel(DigInputsDaughter oSC)
		{	
			BoardConnID BoardconnLoc = new BoardConnID();
			// Input is a Byte. The highest number passed is 32 on J17, which leaves Input at 33,
			// well inside its range.
			Byte Input = new Byte();
            
            // J19 numbering begins at 1, and the eight calls below take inputs 1 through 8.
            BoardconnLoc = BoardConnID.J19;
            Input = 1;

            // Input++ passes the current value and then adds one. Inserting or removing a call
            // therefore shifts every later input in the group, up to the next explicit
            // reassignment.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp450, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp451, CompType.Helicopter1_A, CompPinDen.pin05, "", "");

            // Comp240 occupies inputs 3 and 4, one per pin (pin30, then pin29), and each pin has
            // its own label.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp240, CompType.Helicopter1_A, CompPinDen.pin30, "PWR TEST", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp240, CompType.Helicopter1_A, CompPinDen.pin29, "OVHT", "");

            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp453, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp452, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp454, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp455, CompType.Helicopter1_A, CompPinDen.pin05, "", "");

            // Inputs 9 and 10 on J19 are skipped. Comp456 gets 11, and the Sim64 entry below gets
            // 12.
            Input = 11;
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim60, ModLoc.ModLocLanmerio, CompDen.Comp456, CompType.Helicopter4, CompPinDen.pin05, "", "");

            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim64, ModLoc.ModLocLanmerio, CompDen.Comp531, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            
            //Mapping 737 Bleed titles to corresponding output 63
            Input = 21;
            // The seven Comp510 calls on pins 29 to 35 take inputs 21 to 27. Each carries a label
            // and a position string from "0" to "6", in the same order as the pins.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin29, "SUPPLY CONT CAB", "0");  //SIM - 63 - 0
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin30, "SUPPLY DUCT FWD", "1");  //SIM - 63 - 1
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin31, "SUPPLY DUCT AFT", "2");  //SIM - 63 - 2
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin32, "FWD", "3");                //SIM - 63 - 3
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin33, "AFT", "4");                //SIM - 63 - 4
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin34, "PACK R", "5");            //SIM - 63 - 5
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp510, CompType.Helicopter13_11, CompPinDen.pin35, "PACK L", "6");            //SIM - 63 - 6


            // This call continues the 21 group without its own restart, so Comp511 lands on input
            // 28.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim63, ModLoc.ModLocLanmerio, CompDen.Comp511, CompType.Helicopter1_A, CompPinDen.pin05, "", "");
            
            // Because the counter restarts per connector, J17 input 1 is a different line from J19
            // input 1.
            BoardconnLoc = BoardConnID.J17;
            Input = 1;
            
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp517, CompType.Helicopter1_A, CompPinDen.pin05, "ON", "");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp518, CompType.Helicopter1_A, CompPinDen.pin05, "ON", "");

            /// Class13 4-Pos Switch
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp524, CompType.Helicopter13_11, CompPinDen.pin29, "PARK", "0");
            // With the PARK call above, Comp524's pins 29 to 32 become inputs 3 to 6, with
            // position strings "0" to "3". Inputs 7 and 8 then go to Comp522 and Comp523.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp524, CompType.Helicopter13_11, CompPinDen.pin30, "INT", "1");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp524, CompType.Helicopter13_11, CompPinDen.pin31, "LOW", "2");
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp524, CompType.Helicopter13_11, CompPinDen.pin32, "HIGH", "3");

            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp522, CompType.Helicopter4, CompPinDen.pin05, "", "");    //(522)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp523, CompType.Helicopter4, CompPinDen.pin05, "", "");    //(523)

            Input = 11;
            // Here pin30 ("ON") comes before pin29 ("OFF"). This gives Comp520 inputs 11 and 12,
            // and Comp521 inputs 13 and 14.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp520, CompType.Helicopter1_A, CompPinDen.pin30, "ON", "");   //(520)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp520, CompType.Helicopter1_A, CompPinDen.pin29, "OFF", "");  //(520)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp521, CompType.Helicopter1_A, CompPinDen.pin30, "ON", "");   //(521)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp521, CompType.Helicopter1_A, CompPinDen.pin29, "OFF", "");  //(521)
            
            // Comp519 lists pin29 ("OFF") first, so OFF is input 15 and ON is input 16. Swapping
            // these two calls would swap the inputs.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp519, CompType.Helicopter1_A, CompPinDen.pin29, "OFF", "");  //(519)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim54, ModLoc.ModLocLanmerio, CompDen.Comp519, CompType.Helicopter1_A, CompPinDen.pin30, "ON", "");   //(519)

            Input = 21;
            // The Sim49 group starts at 21: Comp349, Comp350 and Comp351 take 21 to 23, Comp355
            // takes 24 and 25, Comp352 takes 26 and 27, and Comp354 takes 28.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp349, CompType.Helicopter1_A, CompPinDen.pin05, "ON", "");   //(349)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp350, CompType.Helicopter1_A, CompPinDen.pin05, "ON", "");   //(350)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp351, CompType.Helicopter1_A, CompPinDen.pin05, "ON", "");   //(351)

            // Comp355 maps pin30 ("DN") before pin29 ("UP"), so DN is input 24 and UP is input 25.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp355, CompType.Helicopter1_A, CompPinDen.pin30, "DN", "");    //(355-1)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp355, CompType.Helicopter1_A, CompPinDen.pin29, "UP", "");    //(355-2)

            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp352, CompType.Helicopter1_A, CompPinDen.pin30, "A ON", "");       //(352)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp352, CompType.Helicopter1_A, CompPinDen.pin29, "STBY RUD A", "");       //(352)

            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp354, CompType.Helicopter1_A, CompPinDen.pin05, "ARM", "");     //(354)

            Input = 31;
            // Comp353 lists pin29 first, taking 31 for pin29 and 32 for pin30. These are the last
            // inputs assigned on J17.
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp353, CompType.Helicopter1_A, CompPinDen.pin29, "STBY RUD B", "");     //(353)
            MapDigIOWithSimCard(oSC, BoardconnLoc, Input++, SimModType.Sim49, ModLoc.ModLocLanmerio, CompDen.Comp353, CompType.Helicopter1_A, CompPinDen.pin30, "B ON", "");      //(353)
        }		
	}
}
