/*
 * Maps the mother sim card's backpanel pins, one by one, onto panel components through a single
 * overridden method in a partial WireSchedule class. Each MapDigIOWithSimCard call passes the
 * card, a board connector, a pin number, a module type, a location, a component denomination, a
 * component type and a pin role, plus two empty trailing strings. Two locals hold the running
 * state: the current connector and a byte pin counter that every call post-increments, so a run of
 * calls fills consecutive pins. The counter is reset at the start of each group, which places the
 * groups at pins 1, 11, 21 and 31 of each connector.
 */
using VelneRex.Modules;
using SimCards;
using SimDefinitions;

namespace VelneRex.Modules.FWD_Over
{
    public partial class FwdOver_WirSch737 : WireSchedule
    {
        /// <summary>
        /// The method has no branches or loops. Connector 3 receives 32 mappings and connector 4
        /// receives 28, so moving a call within a group changes which pin that component lands on.
        /// </summary>
        protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCards.SimCardMother oSC)
        {
            // Both starting values are overwritten before the first call, so the NULL connector
            // and pin 1 set here never reach MapDigIOWithSimCard. A byte is enough for the counter
            // because the highest value it reaches here is 39.
            BoardConnID oConnID = BoardConnID.NULL;
            byte ConnPin = 1;
            //Connector 3
            oConnID = BoardConnID.SIMCARDCONN3;
            // The counter restarts at 1 for connector 3. The oConnID assignment just above must
            // come before these calls, because each call reads oConnID as it stands at that
            // moment.
            ConnPin = 1;
            // ConnPin++ passes the current value and then advances it, so these eight 74HC541
            // lines take pins 1 to 8 and leave the counter at 9. Every entry in this method uses
            // ModLoc.UNKNOWN.
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_GEARBYPASSVALVE, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_ELEVATORTRIMASSYMETRY, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_FLAPSFAILURE, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_MIDDLEAILERONJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_ELEVATORJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTOUTERAILERONJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RUDDERTRIMASSYMETRY, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RUDDERTRIMJAM, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // The counter jumps from 9 to 11, so pins 9 and 10 of connector 3 get no mapping here.
            // Pins 11 to 14 continue the 74HC541 inputs.
            ConnPin = 11;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTINNERAILERONJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTOUTBDSPOILERJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTINBDSPOILERJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_74HC541, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTOUTBDSPOILERJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // Pins 15 and 16 are backlight components, typed BACKLIGHT with the PWR_SUPPLY pin
            // role rather than INPUT with IC_CONTROL. After them, pins 17 and 18 switch to the
            // FWD3B annunciator module.
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_BACKLIGHT_FWD3, ModLoc.UNKNOWN, CompDen.FWD3_CE_BACKLIGHT1, CompType.BACKLIGHT, CompPinDen.PWR_SUPPLY, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_BACKLIGHT_FWD3, ModLoc.UNKNOWN, CompDen.FWD3_CE_BACKLIGHT2, CompType.BACKLIGHT, CompPinDen.PWR_SUPPLY, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTINBDSPOILERJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTINNERAILERONJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // The counter reaches 19 after pin 18 and is reset to 21, so pins 19 and 20 are
            // skipped. This group fills pins 21 to 28 with FWD3B annunciator inputs.
            ConnPin = 21;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_RUDDERRATIOCHANGER, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTOUTERAILERONJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_ELEVATORFEEL, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_OUTERAILERONFEEL, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_FEELDIFFPRESS, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_INNERAILERONFEEL, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_RUDDERFEEL, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTAILERONTRIMJAM, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // This group repeats the pattern for pins 31 to 38. The counter ends at 39 and is not
            // read again before connector 4 resets it.
            ConnPin = 31;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTAILERONTRIMJAM, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_STABTRIMJAM, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTFLAPJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTFLAPJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTSLATJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTSLATJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_SPEEDBRAKEJAMMING, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3B, ModLoc.UNKNOWN, CompDen.FWD3_CE_YAWDAMPERFAIL, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            //Connector 4
            oConnID = BoardConnID.SIMCARDCONN4;
            // Connector 4 starts again at pin 1, using the FWD6 annunciator module for pins 1 to
            // 8. The oConnID assignment just above switches every following call to this
            // connector.
            ConnPin = 1;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_GEARLANDINGLIGHT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_GEARNOSELIGHT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_GEARRIGHTLIGHT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_GEARLEFTLIGHT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_FLAPANGLE, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_LEFTINNERAILERON, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_LEFTOUTERAILERON, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_FLAPSASYMETRY, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // Only seven calls follow, so this group covers pins 11 to 17 and leaves pins 18 to 20
            // without a mapping.
            ConnPin = 11;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_RIGHTELEVATOR, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_LEFTELEVATOR, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_RUDDERPOSITION, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_RIGHTINNERAILERON, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_RIGHTOUTERAILERON, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_STABILIZERPOSITION, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_SPEEDBRAKEPOSITION, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // Components with the FWD3 prefix appear again here, but on the FWD3C module, so that
            // panel's denominations are split across both connectors. This group covers pins 21 to
            // 28.
            ConnPin = 21;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_ELEVATORINBDLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_ELEVATOROUTBDLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTSPOILERDUMP, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTSPOILERDUMP, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTOUTERAILERONLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTINNERAILERONLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTOUTERAILERONLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTINNERAILERONLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // Pins 31 to 34 complete the FWD3C inputs, and pin 35 carries the FWD6 backlight.
            // Nothing on connector 4 is mapped past pin 35.
            ConnPin = 31;
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_RUDDERLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_LEFTDECELERATION, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_RIGHTDECELERATION, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_ANNUNC_FWD3C, ModLoc.UNKNOWN, CompDen.FWD3_CE_STABILIZERLOCKOUT, CompType.INPUT, CompPinDen.IC_CONTROL, "", "");
            // This is the only BACKLIGHT entry on connector 4, matching the PWR_SUPPLY role used
            // for the two backlight pins on connector 3. The counter moves to 36, but the method
            // returns without reading it.
            MapDigIOWithSimCard(oSC, oConnID, ConnPin++, SimModType.M_BACKLIGHT_FWD6, ModLoc.UNKNOWN, CompDen.FWD6_C_BACKLIGHT, CompType.BACKLIGHT, CompPinDen.PWR_SUPPLY, "", "");
        }
    }
}
