using System.ComponentModel.Design;

using Microsoft.Win32;
using System.Runtime.CompilerServices;

using System.Linq.Expressions;

using System.Diagnostics.Eventing.Reader;


namespace VelneRex.Modules.FWD_Over
{
	public partial class FwdOver_WirSch737 : WireSchedule
	{
		/// <summary>
		/// oSC is passed unchanged to every call and nothing is returned, so the method's whole
		/// effect is whatever each MapDigIOWithSimCard call does with that card.
		/// </summary>
		protected override void MapDigOutsWithMotherSimCard_FreeWiring(SimCards.SimCardMother oSC)
		{
			// The values given on these two declarations are replaced by the two assignments that
			// follow, so the real starting point is connector H, pin 1.
			SimDefinitions.BoardConnID currentBoardConN = new SimDefinitions.BoardConnID();
			// A byte holds the pin number, and the highest pin reached here is 38, well inside its
			// range.
			byte currentPinN = 1;
			currentBoardConN = SimDefinitions.BoardConnID.H;
			currentPinN = 1;
			
			// currentPinN++ passes the current pin and then advances it, so this call maps H1 and
			// the next maps H2. After the eighth call of this run the cursor holds 9. Every LED in
			// this method uses COLUMN_1, and every switch uses COLUMN_2.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x15D, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x167, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x166, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x165, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x164, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x168, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x169, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x16C, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// Jumping from 9 to 11 leaves H9 and H10 unmapped. Pins are numbered in groups of ten,
			// and each run here uses at most the first eight pins of its group.
			currentPinN = 11;
			// Pins H11–H17. The module type changes within this block, from BIP to CDIP to the
			// electrical panel (its BAT DISCHARGE lamp), while the pin count stays continuous.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x16B, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x16A, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_CDIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x181, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_CDIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x180, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_CDIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x182, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.ELEC_Mod, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x18A, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.ELEC_Mod, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x18B, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// After the seven calls from H11 the cursor holds 18, so resetting it to 21 leaves H18
			// to H20 unmapped. This makes the run from 11 one pin shorter than the others on
			// connector H.
			currentPinN = 21;
			// H21 to H25 are LEDs on the SEG7 module, with component values in the order 0x211,
			// 0x210, 0x20E, 0x20F, 0x20D. Pins follow the order of the lines, not the numeric
			// order of the values, so reordering lines moves components onto other pins.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_SEG7, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x211, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_SEG7, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x210, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_SEG7, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x20E, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_SEG7, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x20F, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_SEG7, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x20D, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// H26 reuses the 0x15D value that H1 used, but here as a switch in COLUMN_2, so the
			// two pins differ in component type and pin column.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x15D, SimDefinitions.CompType.COMP_TYPE_SWITCH, SimDefinitions.CompPinDen.COLUMN_2, "", "");
			// The module type can change from one pin to the next. Each call names its module
			// explicitly, and no state carries between calls except the connector and pin cursor.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1B7, SimDefinitions.CompType.COMP_TYPE_SWITCH, SimDefinitions.CompPinDen.COLUMN_2, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_BIP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x162, SimDefinitions.CompType.COMP_TYPE_SWITCH, SimDefinitions.CompPinDen.COLUMN_2, "", "");
			currentPinN = 31;
			// Pin numbers restart at 1 on each connector, so a pin is identified by its connector
			// and pin number together.
			currentBoardConN = SimDefinitions.BoardConnID.I;
			currentPinN = 1;
			// I1 to I8 and I11 to I12 are LEDs on the LOG module. Their values mostly come in
			// pairs with the higher value first, such as 0x1B9 before 0x1B8 and 0x1BB before
			// 0x1BA. The exceptions are 0x1C0 before 0x1C1 on I7 and I8, while 0x1BF and 0x1BE
			// come only after the gap.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1B9, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1B8, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BB, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BA, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BD, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BC, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1C0, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1C1, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// This is the same skip as on connector H: I9 and I10 stay unmapped and the run
			// restarts at I11.
			currentPinN = 11;
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BF, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_LOG, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1BE, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// From I13 the module type switches to IP partway through the run while the pin count
			// continues. The IP LEDs then cover sixteen pins across three runs, from I13 through
			// I32.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D4, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D3, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D2, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D1, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D8, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D7, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// After six IP calls from I13 the cursor held 19, so I19 and I20 stay unmapped.
			currentPinN = 21;
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D6, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D5, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// The IP component values are not sequential across pins: I23 to I28 take 0x1CD,
			// 0x1C9, 0x1CE, 0x1CA, 0x1D0 and 0x1CC, and 0x1CF and 0x1CB follow on I31 and I32. Any
			// edit to one line must keep its value paired with its pin.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CD, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1C9, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CE, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CA, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1D0, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CC, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// I29 and I30 stay unmapped. This last run fills all eight pins from I31 to I38 and
			// mixes four module types.
			currentPinN = 31;
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CF, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.SIM_MOD_IP, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1CB, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// Pins I33–I35 are LEDs on D9 (Sim63, the zone lamps), components 0x200–0x202 in
			// ascending order. Pin I36 is an LED on Sim57, the D3 place (SimNN = enum value + 12).
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.Sim63, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x200, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.Sim63, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x201, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.Sim63, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x202, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, SimDefinitions.SimModType.D3, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x1AC, SimDefinitions.CompType.COMP_TYPE_LED, SimDefinitions.CompPinDen.COLUMN_1, "", "");
			// I37 and I38 give their module as the cast integer 46 rather than a named member. The
			// two calls differ only in pin number, and both pass component 0x135 as a switch in
			// COLUMN_2.
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, (SimDefinitions.SimModType)46, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x135, SimDefinitions.CompType.COMP_TYPE_SWITCH, SimDefinitions.CompPinDen.COLUMN_2, "", "");
			MapDigIOWithSimCard(oSC, currentBoardConN, currentPinN++, (SimDefinitions.SimModType)46, SimDefinitions.ModLoc.LOC_NONE, (SimDefinitions.CompDen)0x135, SimDefinitions.CompType.COMP_TYPE_SWITCH, SimDefinitions.CompPinDen.COLUMN_2, "", "");
		}
	}
}
