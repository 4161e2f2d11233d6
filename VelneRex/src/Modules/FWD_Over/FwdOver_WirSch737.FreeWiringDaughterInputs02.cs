/*
 * Binds each input pin on two connectors of a digital-input daughter card to a simulated cockpit
 * control. Each MapDigIOWithSimCard call passes the card, the connector in oBC and the current
 * PinCount, then the module type, location, component, component type and pin role, and finally a
 * label string and an index string. PinCount is post-incremented, so consecutive calls take
 * consecutive pins. Each group of calls starts by resetting PinCount to 1, 11, 21 or 31, so the
 * pins left between groups get no mapping. The method is a protected override in the partial class
 * FwdOver_WirSch737, so the WireSchedule base decides when it runs.
 */
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.FWD_Over
{
	public partial class FwdOver_WirSch737 : WireSchedule
	{
		protected override void MapDaughtersInputs02_FreeWiring(SimCards.DigInputsDaughter oSC)
		{
			BoardConnID oBC = BoardConnID.X01;
			// oBC ends up as X02 before any mapping call, so every mapping up to the switch to X03
			// goes to connector X02.
			oBC = BoardConnID.X02;

			// PinCount++ passes the current value and then increments it. The first call gets pin
			// 1 and the eighth gets pin 8, leaving PinCount at 9; pins 9 and 10 stay unmapped
			// because the count is reset to 11 next.
			byte PinCount = 1;
			// A DOUBLEPUTTON component takes two consecutive pins, one with role GRD1 and one with
			// CLOSE1, so RESET uses pins 1 and 2. Both string arguments are empty.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.RESET, CompType.DOUBLEPUTTON, CompPinDen.GRD1, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.RESET, CompType.DOUBLEPUTTON, CompPinDen.CLOSE1, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, CompType.DOUBLEPUTTON, CompPinDen.GRD1, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.PRESSURE_ALTITUDE_FL_REF_IND_ON_DOR7_DIG_IND1_127, CompType.DOUBLEPUTTON, CompPinDen.CLOSE1, "", "");
			// Each two-position toggle in this group takes a single pin with role CLOSE and empty
			// strings. The four controls here all belong to CABIN_PRESSURE_PANEL, although they
			// share connector X02 with FORWARD_OVERHEAD controls.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.CABIN_PRESSURE_PANEL, ModLoc.OnBoard, CompDen.CABIN_PRESSURE_LDG_ELEV, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.CABIN_PRESSURE_PANEL, ModLoc.OnBoard, CompDen.CABIN_PRESSURE_SOURCE_SELECTOR, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.CABIN_PRESSURE_PANEL, ModLoc.OnBoard, CompDen.OUTFLOW_VALVE_MANUAL, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.CABIN_PRESSURE_PANEL, ModLoc.OnBoard, CompDen.AFT_FLOW_LDG_ELEV, CompType.PUTTON, CompPinDen.CLOSE, "", "");

			// This group covers pins 11 through 15 of X02.
			PinCount = 11;
			// The rotary selector takes one pin per position, POS1 to POS3, on pins 11, 12 and 13.
			// Each pin carries a position label and an index string one less than its position
			// number, so POS1 is "0" and POS3 is "2".
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.WING_ANTI_ICE_INFO_SOURCE_SELECTOR, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS1, "AUTO", "0");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.WING_ANTI_ICE_INFO_SOURCE_SELECTOR, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS2, "ALTN", "1");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.WING_ANTI_ICE_INFO_SOURCE_SELECTOR, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS3, "MAN", "2");
			// WENT_ANTI_ICE takes two pins with labels: POS2 "CLOSE" on pin 14 and POS1 "OPEN" on
			// pin 15. The pin role, not the pin order, says which position a pin reports.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.WENT_ANTI_ICE, CompType._2POSTOGGLE, CompPinDen.POS2, "CLOSE", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FORWARD_OVERHEAD, ModLoc.OnBoard, CompDen.WENT_ANTI_ICE, CompType._2POSTOGGLE, CompPinDen.POS1, "OPEN", "");

			// This group covers pins 21 through 27, leaving pins 28 to 30 of X02 unmapped.
			PinCount = 21;
			// The module type is set on each call, so pins in one group can feed different
			// modules. Pin 21 goes to FWD_OVTEST, pins 22 and 23 to FWD_OVTEST_RIGHT, and pins 24
			// to 27 to FIRE_HANDLE_PANEL.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FWD_OVTEST, ModLoc.OnBoard, CompDen.RESET_LEFT, CompType.PUTTON, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FWD_OVTEST_RIGHT, ModLoc.OnBoard, CompDen.RESET_RIGHT, CompType.PUTTON, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FWD_OVTEST_RIGHT, ModLoc.OnBoard, CompDen.FIRE_TEST, CompType.PUTTON, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_HANDLE_PANEL, ModLoc.OnBoard, CompDen.LEFT_FIRE_HANDLE, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_HANDLE_PANEL, ModLoc.OnBoard, CompDen.RIGHT_FIRE_HANDLE, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_HANDLE_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_HANDLE, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_HANDLE_PANEL, ModLoc.OnBoard, CompDen.CARGO_FIRE_HANDLE, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");

			// This group covers pins 31 through 38 and is the last one on X02.
			PinCount = 31;
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTING_LIGHTS_DIM, CompType.PUTTON, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTING_LIGHTS_FULL, CompType.PUTTON, CompPinDen.CLOSE, "", "");
			// The two-pin toggles here do not share one pin order. EXTERNAL_POWER_POWER_SWITCH and
			// APU_LTD_INLET_GEN_SWITCH put POS2 "ON" first (pins 33 and 35), while
			// APU_EMER_SHUT_OFF_SWITCH puts POS1 "OFF" first on pin 37 and POS2 "ON" on pin 38.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.EXTERNAL_POWER_POWER_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS2, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.EXTERNAL_POWER_POWER_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS1, "OFF", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.APU_LTD_INLET_GEN_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS2, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.APU_LTD_INLET_GEN_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS1, "OFF", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.APU_EMER_SHUT_OFF_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS1, "OFF", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.APU_PANEL_INT_LTS, ModLoc.OnBoard, CompDen.APU_EMER_SHUT_OFF_SWITCH, CompType._2POSTOGGLE, CompPinDen.POS2, "ON", "");

			// Pin numbers restart at 1 on connector X03, so a pin is identified by the connector
			// and the number together. Pin 1 here is a different input from pin 1 on X02.
			oBC = BoardConnID.X03;
			PinCount = 1;
			// Pins 1 through 7 of X03 are single-pin CLOSE toggles on FIRE_BELL_CUTOUT_PANEL with
			// empty strings; pins 8 to 10 stay unmapped.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_ENGINE_FWD_ENGINE_FIRE_WARN, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_WARNING_APU_FIRE_WARN, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.STANDBY_POWER_FUEL_APU, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.STANDBY_POWER_TEST, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.STANDBY_POWER_BAT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.STANDBY_POWER_AUTO, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_OVHT_TEST, CompType._2POSTOGGLE, CompPinDen.CLOSE, "", "");

			PinCount = 11;
			// CABIN_PRESSURE_SOURCE_SELECTOR is also mapped on X02 pin 6 as a single CLOSE pin
			// under CABIN_PRESSURE_PANEL. Here it takes pins 11 and 12 under
			// FIRE_BELL_CUTOUT_PANEL, with POS2 "START" and POS1 "OFF".
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.CABIN_PRESSURE_SOURCE_SELECTOR, CompType._2POSTOGGLE, CompPinDen.POS2, "START", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.CABIN_PRESSURE_SOURCE_SELECTOR, CompType._2POSTOGGLE, CompPinDen.POS1, "OFF", "");
			// This selector takes four pins, 13 to 16, for roles POS1 to POS4. Its index strings
			// run "0" to "3", again one less than the position number.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_ENGINE_FIRE_BELL_CUTOUT, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS1, "GRD1", "0");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_ENGINE_FIRE_BELL_CUTOUT, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS2, "OFF1", "1");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_ENGINE_FIRE_BELL_CUTOUT, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS3, "CON1", "2");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_ENGINE_FIRE_BELL_CUTOUT, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS4, "FLT1", "3");
			// APU_FIRE_BELL_CONTROL takes pins 17 and 18, with POS1 labelled "BOTHL" and POS2
			// labelled "BOTHR" and no index.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_APU_FIRE_BELL_CONTROL, CompType._2POSTOGGLE, CompPinDen.POS1, "BOTHL", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.FWD_ENGINE_FIRE_WARNING_APU_FIRE_BELL_CONTROL, CompType._2POSTOGGLE, CompPinDen.POS2, "BOTHR", "");

			// This group covers pins 21 through 28 of X03. Pins 21 to 24 take the four positions
			// of APU_FIRE_WARNING_GRD, with indices "0" to "3".
			PinCount = 21;
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_WARNING_GRD, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS1, "GRD2", "0");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_WARNING_GRD, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS2, "OFF2", "1");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_WARNING_GRD, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS3, "CON2", "2");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.APU_FIRE_WARNING_GRD, CompType.THREEPOSROTARYSWITCH, CompPinDen.POS4, "FLT2", "3");
			// BEACON and STROBES each take one CLOSE pin but carry the label "ON", unlike the
			// earlier single-pin toggles that pass empty strings. EXTERNAL_LIGHTS_POSITION uses
			// two pins, 26 and 27, for its two labelled positions.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTS_BEACON, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTS_POSITION, CompType._2POSTOGGLE, CompPinDen.POS1, "POS STEADY", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTS_POSITION, CompType._2POSTOGGLE, CompPinDen.POS2, "POS STROBE STEADY", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.EXTERNAL_LIGHTS_STROBES, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");

			// This group covers pins 31 through 38 of X03. The module type changes from
			// FIRE_BELL_CUTOUT_PANEL to LDG_LIGHTS_RETRACT at pin 33, even though the pins stay
			// consecutive.
			PinCount = 31;
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_LEFT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.FIRE_BELL_CUTOUT_PANEL, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_RIGHT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_NOSE, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_LEFT_RETRACT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_RIGHT_RETRACT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.LANDING_LIGHTS_NOSE_RETRACT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.RUNWAY_TURNOFF_LEFT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
			// This is the last mapping: pin 38 of X03, after which PinCount is 39 and is not used
			// again.
			MapDigIOWithSimCard(oSC, oBC, PinCount++, SimModType.LDG_LIGHTS_RETRACT, ModLoc.OnBoard, CompDen.RUNWAY_TURNOFF_RIGHT, CompType._2POSTOGGLE, CompPinDen.CLOSE, "ON", "");
		}
	}
}
