/*
 * Builds the pin-by-pin wiring map that ties the MCP panel and both EFIS panels to simulator card
 * connectors. CreateMotherWirSch_Backpanel walks the MCP module's mother cards. For each card it
 * switches analog inputs off, then maps digital inputs, digital outputs and displays in that
 * order. The display step ends with a SimCardsMger call for that card.
 * CreateDaughterWirSch_Backpanel looks up an input daughter for either input board ID and hands it
 * to MapDaughtersInputs, which maps both of that daughter's connectors. The stored MCP module
 * supplies the card list and the display brightness, and SimModel chooses between the 737 and A320
 * pin sets.
 */
using System;
using SimCards;
using SimDefinitions;
using GartevoComponents;
using VelneRex;

namespace VelneRex.Modules.MCP
{
    /// <summary>
    /// Wire schedule for MCP module & daughterboards
    /// </summary>
    public class MCP_WirSch737 : WireSchedule
    {
        /// <summary>
        /// Set once by the constructor and never reassigned here. CreateMotherWirSch_Backpanel
        /// reads its mother card list, and the display mapping reads its brightness value.
        /// </summary>
        private MCP moMCP; // Pointer to MCP module

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="oCylaRix">FlightSim modules manager</param>
        /// <param name="oMCP">MCP module</param>
        /// <param name="sRel">Release</param>
        /// <param name="iSimMod">Aircraft model</param>
        public MCP_WirSch737(CylaRix oCylaRix, MCP oMCP, string sRel, Aircraft iSimMod) : base(oCylaRix, sRel, iSimMod)
        {
            // Keeps the module so the backpanel methods can reach it later; all other arguments go
            // to the base constructor, which has already run by this point.
            moMCP = oMCP;
        }

        /// <summary>
        /// Create mother backpanel wire schedule
        /// </summary>
        public override void CreateMotherWirSch_Backpanel()
        {
            // Every mother card in the module's list gets the same full mapping, so two cards in
            // the list would carry identical pin assignments. An empty list maps nothing and makes
            // no SimCardsMger call.
            foreach (SimCardMother oSC in moMCP.SimCardMotherBoardsList)
            {
                // Analog inputs are switched off on each card before any mapping; this schedule
                // maps only digital pins and displays.
                oSC.AnalogInputsActivated = false;
                // Order matters. The display step ends with the SimCardsMger call, so this card's
                // inputs and outputs are already mapped when that call runs.
                MapDigInsWithMotherSimCard_Backpanel(oSC);
                MapDigOutsWithMotherSimCard_Backpanel(oSC);
                MapDisplaysWithMotherSimCard_Backpanel(oSC);
            }
        }

        /// <summary>
        /// Map digital inputs with mother board
        /// </summary>
        protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {
            // Pins are numbered in groups that start at 1, 11, 21 and 31. Post-increment passes
            // the current number and then advances it, so a block of eight calls fills pins n to
            // n+7. The gap before the next group, for example pins 9 and 10, stays unmapped.
            BoardConnID iBoardID;
            byte iPinID;

            iPinID = 1;
            iBoardID = BoardConnID.InputBoard1;
            // A rotary encoder takes two consecutive pins, EncoderL first and EncoderR next, so
            // CourseL lands on pins 1 and 2.
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CourseL, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CourseL, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.FlightDirectorL, CompType.ToggleSwitch, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.AutoThrottleArm, CompType.ToggleSwitch, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.N1, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Speed, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.ChangeOver, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.VNAV, CompType.PushButton, CompPinDen.Input, "", "");
            // The counter is reset rather than continued: after VNAV on pin 8 it holds 9, and the
            // next group starts at 11.
            iPinID = 11;
            // In this group the IasMach encoder takes pins 11 and 12 and the Heading encoder takes
            // 16 and 17, with LNAV closing the group on 18.
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.IasMach, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.IasMach, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.LevelChange, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.HeadingSelect, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Heading, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Heading, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.LNAV, CompType.PushButton, CompPinDen.Input, "", "");
            // Restarts at 21 after LNAV on 18. In this group the altitude and vertical speed wheel
            // encoders sit as consecutive pairs on 24–25 and 26–27, and the VertSpeed button sits
            // on 28.
            iPinID = 21;
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.VorLoc, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Approach, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.AltHold, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Altitude, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.Altitude, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.VertSpeedWheel, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.VertSpeedWheel, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.VertSpeed, CompType.PushButton, CompPinDen.Input, "", "");
            iPinID = 31;
            // Pins 31 to 38: the disengage toggle is on 31, and the right course encoder closes
            // the group on 37 and 38.
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.APDisengage, CompType.ToggleSwitch, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CmdA, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CmdB, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CwsA, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CwsB, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.FlightDirectorR, CompType.ToggleSwitch, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CourseR, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.MCP, ModLoc.Center, CompDen.CourseR, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            iPinID = 1;
            // The second input connector restarts numbering at 1. It carries the captain-side EFIS
            // on the left, while the first connector carried only MCP items at the center.
            iBoardID = BoardConnID.InputBoard2;
            // Each two-way selector maps Position2 first and then Position1, so VOR 1 sits on pin
            // 1 and ADF 1 on pin 2. The label string is the only extra value passed, and the last
            // argument stays empty.
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.VorAdf1, CompType.ToggleSwitch, CompPinDen.Position2, "VOR 1", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.VorAdf1, CompType.ToggleSwitch, CompPinDen.Position1, "ADF 1", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.MinsReset, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Minimums, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Minimums, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Baro, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Baro, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.BaroStd, CompType.PushButton, CompPinDen.Input, "", "");
            iPinID = 11;
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.FPV, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.MTRS, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.WXR, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.STA, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.WPT, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.ARPT, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.DATA, CompType.PushButton, CompPinDen.Input, "", "");
            // POS is mapped only for the A320 and takes pin 18, after DATA on 17; on the 737, pin
            // 18 stays unused.
            if (SimModel == Aircraft.AircraftA320)
                MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.POS, CompType.PushButton, CompPinDen.Input, "", "");
            // The fixed reset to 21 keeps the later groups on the same pins whether or not POS was
            // mapped.
            iPinID = 21;
            // The mode switch maps four positions on pins 21 to 24. Each position carries a label
            // and a digit string that counts down as the position number rises, from PLN with "3"
            // to APP with "0".
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position1, "PLN", "3");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position2, "MAP", "2");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position3, "VOR", "1");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position4, "APP", "0");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.CTR, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.TFC, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.VorAdf2, CompType.ToggleSwitch, CompPinDen.Position2, "VOR 2", "");
            MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.VorAdf2, CompType.ToggleSwitch, CompPinDen.Position1, "ADF 2", "");
            iPinID = 31;
            // Pins 31 onward depend on the aircraft. The 737 uses eight range-switch positions on
            // 31 to 38, and the A320 uses six pins on 31 to 36. Any other SimModel value leaves
            // this group unmapped.
            switch (SimModel)
            {
                case Aircraft.Aircraft737:
                    // Each range position pairs a label with a digit string, from "7" for
                    // Position1 down to "0" for Position8, in the same descending pattern as the
                    // mode switch.
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position1, "640", "7");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position2, "320", "6");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position3, "160", "5");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position4, "80", "4");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position5, "40", "3");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position6, "20", "2");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position7, "10", "1");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position8, "5", "0");
                    break;
                case Aircraft.AircraftA320:
                    // On the A320 the range control is an encoder on pins 35 and 36 instead of a
                    // switch. The four aux controls before it take pins 31 to 34, with AuxSwitch2
                    // wired ahead of AuxSwitch1.
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxButton1, CompType.PushButton, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxButton2, CompType.PushButton, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxSwitch2, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxSwitch1, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iPinID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.Range, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
                    break;
            }
        }

        /// <summary>
        /// Map digital outputs for the mother board
        /// </summary>
        /// <param name="oSC">Mother simulator card</param>
        protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {
            // Output numbering follows the input scheme: groups start at 1, 11 and 21, and a
            // single pin at 26 comes last.
            byte iDigOutID;
            BoardConnID iBoardID;

            iDigOutID = 1;
            iBoardID = BoardConnID.OutputBoard1;
            // Each lit MCP control gets one Led pin, and that pin number differs from the
            // control's input pin. For example, FlightDirectorL is input pin 3 but output pin 1.
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.FlightDirectorL, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.AutoThrottleArm, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.N1, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.Speed, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.VNAV, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.LevelChange, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.HeadingSelect, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.LNAV, CompType.Led, CompPinDen.Led, "", "");
            // Reset to 11 after the LNAV lamp on pin 8, matching the input grouping.
            iDigOutID = 11;
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.VorLoc, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.Approach, CompType.Led, CompPinDen.Led, "", "");
            // The altitude hold lamp is mapped under AltHoldLight, a component distinct from the
            // AltHold push button on input pin 23.
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.AltHoldLight, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.VertSpeed, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.CmdA, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.CmdB, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.CwsA, CompType.Led, CompPinDen.Led, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.CwsB, CompType.Led, CompPinDen.Led, "", "");
            iDigOutID = 21;
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.FlightDirectorR, CompType.Led, CompPinDen.Led, "", "");
            // This lamp is the only output here mapped with the LedAlt pin designation rather than
            // Led.
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.APDisengageLight, CompType.Led, CompPinDen.LedAlt, "", "");
            // Pins 23 to 25 are skipped: the counter holds 23 after the line above and is moved to
            // 26.
            iDigOutID = 26;
            // The only output that is not a lamp: a solenoid coil on pin 26.
            MapDigIOWithSimCard(oSC, iBoardID, iDigOutID++, SimModType.MCP, ModLoc.Center, CompDen.AutoThrottleSolenoid, CompType.Solenoid, CompPinDen.Coil, "", "");
        }

        /// <summary>
        /// Map displays for the mother board
        /// </summary>
        /// <param name="oSC">Mother simulator card</param>
        protected override void MapDisplaysWithMotherSimCard_Backpanel(SimCardMother oSC)
        {
            // The card's brightness is taken from the MCP module on every mapping pass. The
            // explicit cast narrows the module's value to the byte the card stores.
            oSC.DisplaysBrightness = (byte)moMCP.DisplaysBrightness;

            // The two numbers chain within each group: each first number equals the previous first
            // plus the previous second. So 11+3=14 and 14+3=17, then 31+3=34, and VertSpeed
            // restarts at 11 with CourseR following at 11+5=16.
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.CourseL, 11, 3, Display.MCP_CourseL);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.IasMach, 14, 3, Display.MCP_IasMach);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.IasMachFlag, 17, 1, Display.MCP_IasMachFlag);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.Heading, 31, 3, Display.MCP_Heading);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.Altitude, 34, 5, Display.MCP_Altitude);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.VertSpeed, 11, 5, Display.MCP_VertSpeed);
            MapDisplaysWithSimCards(oSC, SimModType.MCP, ModLoc.Center, CompDen.CourseR, 16, 3, Display.MCP_CourseR);

            // Runs after the displays are mapped. Because CreateMotherWirSch_Backpanel maps
            // outputs before displays, it also runs after this card's digital outputs are mapped.
            // It receives the card's Den.
            SimCardsMger.SendAllDigOuts_ActiveBoards(false, oSC.Den);
        }

        /// <summary>
        /// Create daughter backpanel wire schedule
        /// </summary>
        public override void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID)
        {
            // Stays null for any board ID other than the two input boards, which makes the method
            // do nothing for them.
            DigInputsDaughter oDaughterSC=null;
            switch (iBoardID)
            {
                // SimCardBoardID values select which daughter to look up, while the pins inside
                // are mapped with BoardConnID; the two are separate types.
                case SimCardBoardID.InputBoard1:
                case SimCardBoardID.InputBoard2:
                    // The cast throws InvalidCastException if FindDaughter returns a non-null
                    // object of another type. A null result passes through the cast and is caught
                    // by the check below.
                    oDaughterSC = (DigInputsDaughter)oSC.FindDaughter(iBoardID);
                    break;
            }
            // The same mapping runs for either input board ID, because MapDaughtersInputs fills
            // both the InputBoard1 and InputBoard2 connectors on whatever daughter it receives.
            if (oDaughterSC != null)
                MapDaughtersInputs(oDaughterSC);
        }

        /// <summary>
        /// Map daughter board inputs
        /// </summary>
        /// <param name="oSC">Daughter simulator card</param>
        public override void MapDaughtersInputs(DigInputsDaughter oSC)
        {
            // Uses the same grouping as the mother inputs: blocks start at 1, 11, 21 and 31, and
            // post-increment assigns one pin per call.
            byte iDigInID = 0;
            BoardConnID iBoardID;

            iDigInID = 1;
            // The first connector repeats the captain EFIS layout from the mother's second input
            // connector pin for pin, but as EFIS_FO on the right. Keeping the two sides aligned
            // means editing both blocks.
            iBoardID = BoardConnID.InputBoard1;
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.VorAdf1, CompType.ToggleSwitch, CompPinDen.Position2, "VOR 1", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.VorAdf1, CompType.ToggleSwitch, CompPinDen.Position1, "ADF 1", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.MinsReset, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Minimums, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Minimums, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Baro, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Baro, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.BaroStd, CompType.PushButton, CompPinDen.Input, "", "");
            iDigInID = 11;
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.FPV, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.MTRS, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.WXR, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.STA, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.WPT, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.ARPT, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.DATA, CompType.PushButton, CompPinDen.Input, "", "");
            // As on the captain side, the A320 POS button takes pin 18, and the reset to 21 below
            // keeps the later pins fixed.
            if (SimModel == Aircraft.AircraftA320)
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.POS, CompType.PushButton, CompPinDen.Input, "", "");
            iDigInID = 21;
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position1, "PLN", "3");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position2, "MAP", "2");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position3, "VOR", "1");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Mode, CompType.RotarySwitch, CompPinDen.Position4, "APP", "0");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.CTR, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.TFC, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.VorAdf2, CompType.ToggleSwitch, CompPinDen.Position2, "VOR 2", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.VorAdf2, CompType.ToggleSwitch, CompPinDen.Position1, "ADF 2", "");
            iDigInID = 31;
            // Same aircraft split as the captain side. The 737 gets eight range positions on 31 to
            // 38; the A320 gets four aux controls plus a range encoder on 31 to 36.
            switch (SimModel)
            {
                case Aircraft.Aircraft737:
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position1, "640", "7");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position2, "320", "6");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position3, "160", "5");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position4, "80", "4");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position5, "40", "3");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position6, "20", "2");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position7, "10", "1");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotarySwitch, CompPinDen.Position8, "5", "0");
                    break;
                case Aircraft.AircraftA320:
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxButton1, CompType.PushButton, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxButton2, CompType.PushButton, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxSwitch2, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxSwitch1, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotaryEncoder, CompPinDen.EncoderL, "", "");
                    MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.Range, CompType.RotaryEncoder, CompPinDen.EncoderR, "", "");
                    break;
            }
            iDigInID = 1;
            // The second connector restarts at 1. It holds MCP items that the mother card does not
            // map, then, for the 737 only, the aux controls of both EFIS sides.
            iBoardID = BoardConnID.InputBoard2;
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.SpeedIntv, CompType.PushButton, CompPinDen.Input, "", "");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.AltIntv, CompType.PushButton, CompPinDen.Input, "", "");
            // The bank angle switch uses five positions on pins 3 to 7, with labels running from
            // ANGLE30 with "4" down to ANGLE10 with "0". BankAngle also appears as a push button
            // on pin 15 of the mother's first input connector.
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.RotarySwitch, CompPinDen.Position1, "ANGLE30", "4");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.RotarySwitch, CompPinDen.Position2, "ANGLE25", "3");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.RotarySwitch, CompPinDen.Position3, "ANGLE20", "2");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.RotarySwitch, CompPinDen.Position4, "ANGLE15", "1");
            MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.MCP, ModLoc.Center, CompDen.BankAngle, CompType.RotarySwitch, CompPinDen.Position5, "ANGLE10", "0");
            iDigInID = 11;
            // Only the 737 maps aux controls on this connector. For the A320, the EFIS aux
            // controls sit on pins 31 to 34 of the mother's second input connector and of this
            // daughter's first connector, and pins 11 onward here stay unmapped.
            if (SimModel == Aircraft.Aircraft737)
            {
                // The captain aux controls take pins 11, 12 and 13.
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxButton1, CompType.PushButton, CompPinDen.Input, "", "");
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxButton2, CompType.PushButton, CompPinDen.Input, "", "");
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxSwitch3, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                // Skips pin 14, so AuxSwitch4 lands on 15. This block maps no AuxSwitch1 or
                // AuxSwitch2.
                iDigInID++;
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_Capt, ModLoc.Left, CompDen.AuxSwitch4, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                // The first officer block repeats the captain pattern from 21: buttons on 21 and
                // 22, AuxSwitch3 on 23, pin 24 skipped, and AuxSwitch4 on 25.
                iDigInID = 21;
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxButton1, CompType.PushButton, CompPinDen.Input, "", "");
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxButton2, CompType.PushButton, CompPinDen.Input, "", "");
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxSwitch3, CompType.ToggleSwitch, CompPinDen.Input, "", "");
                iDigInID++;
                MapDigIOWithSimCard(oSC, iBoardID, iDigInID++, SimModType.EFIS_FO, ModLoc.Right, CompDen.AuxSwitch4, CompType.ToggleSwitch, CompPinDen.Input, "", "");
            }
        }
    }
}
