/*
 * Runs a BoardRig, a simulated board on a local UDP-style endpoint, against SimCardsMger and
 * checks how telegrams become events. Connection and daughter presence raise events, and input
 * bits become InputsEventArgs. Output, display, servo and backlight calls come back as printed
 * lines. Tests read results in order through NextEvent and NextPrinted, optionally with a filter,
 * so an assert only sees the event or line it waits for. Each test uses its own port number.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System.Linq;
using Xunit;

namespace VelneRex.Tests.SimCards
{
    /// <summary>
    /// The board's first telegram registers the mother as B001 from 127.0.0.2. Daughters are then
    /// found as "B001-" plus their type.
    /// </summary>
    public class MotherBoardTests
    {
        [Fact]
        public void FirstTelegramConnectsTheBoardAndReportsThePressedPin()
        {
            using var oRig = new BoardRig(47101, "MCP");
            var oConnected = oRig.NextEvent<MotherEventArgs>();
            Assert.Equal("127.0.0.2", oConnected.IP);
            Assert.Equal("B001", oConnected.Den);

            // Setting an input true reports State false: a pressed pin is active low.
            oRig.Board.SetInput("MB", 13, true);
            oRig.Board.Send();
            DigInput oIn = Assert.Single(oRig.NextEvent<InputsEventArgs>().GetChangedInputs);
            Assert.Equal(13, oIn.SC_Pin.IOPinNo);
            Assert.False(oIn.SC_Pin.State);
        }

        [Fact]
        public void DaughtersConnectAndDisconnectByPresenceBits()
        {
            // Each daughter named after the board type produces its own DaughterEventArgs, in the
            // order given.
            using var oRig = new BoardRig(47102, "MCP", "DV3", "DY1");
            Assert.Equal("B001-DV3", oRig.NextEvent<DaughterEventArgs>().Den);
            Assert.Equal("B001-DY1", oRig.NextEvent<DaughterEventArgs>().Den);
            var oOuts = Assert.IsType<DigOutputsDaughter>(SimCardsMger.Find("B001-DV3"));
            // The daughter takes the board type as its Owner.
            Assert.Equal("MCP", oOuts.Owner);

            // Clearing DV3's presence bit raises a DaughterEventArgs for DV3 and unregisters only
            // that daughter.
            oRig.Board.SetDaughter("DV3", false);
            oRig.Board.Send();
            Assert.Equal(SimCardBoardID.DV3, oRig.NextEvent<DaughterEventArgs>().ID);
            Assert.Null(SimCardsMger.Find("B001-DV3"));
            Assert.NotNull(SimCardsMger.Find("B001-DY1"));
        }

        [Fact]
        public void PinsOfTheMotherAndOfAnInputDaughterArePressedAndReleased()
        {
            using var oRig = new BoardRig(47103, "MIP", "DV1");
            oRig.Board.SetInput("MB", 40, true);
            oRig.Board.Send();
            // Mother pin 40 pressed reads false.
            Assert.False(oRig.NextEvent<InputsEventArgs>(e => e.Den == "B001").GetChangedInputs.Single().SC_Pin.State);
            oRig.Board.SetInput("MB", 40, false);
            oRig.Board.SetInput("DV1", 3, true);
            // One telegram releases MB 40 and presses DV1 pin 3. Each board reports only its own
            // changed pin.
            oRig.Board.Send();
            var oPin = oRig.NextEvent<InputsEventArgs>(e => e.Den == "B001").GetChangedInputs.Single().SC_Pin;
            Assert.Equal((40, true), (oPin.IOPinNo, oPin.State));
            // The DV1 daughter also raises a snapshot event when it connects, and the filter skips
            // it to reach the press.
            var oDaughterIn = oRig.NextEvent<InputsEventArgs>(e => e.Den == "B001-DV1" && !e.IsInitialSnapshot);
            Assert.Equal((3, false), (oDaughterIn.GetChangedInputs.Single().SC_Pin.IOPinNo, oDaughterIn.GetChangedInputs.Single().SC_Pin.State));
            // The daughter's cached state agrees with the event.
            Assert.False(((DigInputsDaughter)SimCardsMger.Find("B001-DV1")).GetCuDigInput(3));
        }

        [Fact]
        public void SnapshotReportsEveryInputOnce()
        {
            using var oRig = new BoardRig(47104, "MCP");
            oRig.Board.SetInput("MB", 5, true);
            // The snapshot is requested before the next telegram, so that telegram reports all 64
            // motherboard inputs at once, pressed pin 5 included as false.
            oRig.Mother.RequestDigitalInputSnapshot();
            oRig.Board.Send();
            var oSnapshot = oRig.NextEvent<InputsEventArgs>(e => e.IsInitialSnapshot);
            Assert.Equal(64, oSnapshot.GetChangedInputs.Count);
            Assert.False(oSnapshot.GetChangedInputs.Single(item => item.SC_Pin.IOPinNo == 5).SC_Pin.State);
            // After the snapshot, only a real change is reported, here pin 6.
            oRig.Board.SetInput("MB", 6, true);
            oRig.Board.Send();
            Assert.Equal(6, oRig.NextEvent<InputsEventArgs>().GetChangedInputs.Single().SC_Pin.IOPinNo);
        }

        [Fact]
        public void PotValueReachesAnalogInputs()
        {
            using var oRig = new BoardRig(47105, "PED");
            // Pot values are only read once analog inputs are switched on.
            oRig.Mother.AnalogInputsActivated = true;
            oRig.Board.SetPot(2, 700);
            oRig.Board.Send();
            // The filter waits until pot 2's value of 700 appears at GetPotVal index 4. Index 0
            // stays 0.
            oRig.NextEvent<InputsEventArgs>(e => oRig.Mother.GetPotVal((byte)4) == 700);
            Assert.Equal(0, oRig.Mother.GetPotVal(0));
        }

        [Fact]
        public void OutputsPulsesDisplaysServosAndBacklightReachTheBoards()
        {
            using var oRig = new BoardRig(47106, "MCP", "DV3", "DY1", "SRV", "PWM1");
            // Waits for the last daughter, SRV, so that every daughter below can be found.
            oRig.NextEvent<DaughterEventArgs>(e => e.ID == SimCardBoardID.SRV);
            oRig.Mother.SendDigOut(13, true);
            Assert.Equal("B1 MB outputs on: 13", oRig.NextPrinted("B1 MB outputs"));
            ((DigOutputsDaughter)SimCardsMger.Find("B001-DV3")).SendDigOut(5, true);
            Assert.Equal("B1 DV3 outputs on: 5", oRig.NextPrinted("B1 DV3 outputs"));
            // Short command 7 pulses: output 7 turns on next to the held 13, then 13 is on alone
            // again.
            oRig.Mother.SendShortCmd(7);
            Assert.Equal("B1 MB outputs on: 7 13", oRig.NextPrinted("B1 MB outputs"));
            Assert.Equal("B1 MB outputs on: 13", oRig.NextPrinted("B1 MB outputs"));

            // From digit 1, "125" prints reversed as 1=5 2=2. 3=1 with the dot on digit 2. Digits
            // 4-8 are blank and the default brightness is 8.
            oRig.Mother.SendDisplays(1, "125", true, true, 1);
            Assert.Equal("B1 MB displays 1=5 2=2. 3=1 4=_ 5=_ 6=_ 7=_ 8=_ brightness 8", oRig.NextPrinted("B1 MB displays"));
            var oDisps = (DisplaysDaughter)SimCardsMger.Find("B001-DY1");
            // The brightness set here is printed with the DY1 digits below.
            oDisps.DisplaysBrightness = 3;
            // "AB" at digit 9 prints 9=A 10=B. Digits 11-16 are blank, and brightness is 3.
            oDisps.SendDisplays(9, "AB", true, false, 0);
            Assert.Equal("B1 DY1 displays 9=A 10=B 11=_ 12=_ 13=_ 14=_ 15=_ 16=_ brightness 3", oRig.NextPrinted("B1 DY1 displays"));

            ((ServosDaughter)SimCardsMger.Find("B001-SRV")).SendServo(ServoNo.Servo01, 128);
            // SendServo prints the position 128 with speed 0.
            Assert.Equal("B1 SRV servo 1 = 128 speed 0", oRig.NextPrinted("B1 SRV"));

            // Of backlight channels 1 and 2, only channel 1 has PWM on this board.
            Assert.True(oRig.Mother.SupportsBacklightPwm(1));
            Assert.False(oRig.Mother.SupportsBacklightPwm(2));
            oRig.Mother.SetBacklightBrightness(200, 1);
            Assert.Equal("B1 MB backlight 1 = 200", oRig.NextPrinted("B1 MB backlight"));

            // Clears the outputs of every active board under B001, the mother and DV3 in turn.
            SimCardsMger.SendAllDigOuts_ActiveBoards(false, "B001");
            Assert.Equal("B1 MB outputs on: none", oRig.NextPrinted("B1 MB outputs"));
            Assert.Equal("B1 DV3 outputs on: none", oRig.NextPrinted("B1 DV3 outputs"));
            // Blanks all displays. The motherboard group from digit 25 keeps brightness 8, and DY1
            // is blanked from digit 9.
            SimCardsMger.SendAllDisp_ActiveBoards(0, false, "B001");
            Assert.EndsWith("25=_ 26=_ 27=_ 28=_ 29=_ 30=_ 31=_ 32=_ brightness 8", oRig.NextPrinted("B1 MB displays 25="));
            Assert.StartsWith("B1 DY1 displays 9=_ 10=_", oRig.NextPrinted("B1 DY1 displays 9="));
        }

        [Fact]
        public void UnknownBoardsAndSourcesAreIgnoredAndASecondAddressReconnects()
        {
            using var oRig = new BoardRig(47107, "AOV");
            // An AOV board without daughters registers no DV3, and the unknown key "FFFF" finds
            // nothing.
            Assert.Null(SimCardsMger.Find("FFFF"));
            Assert.Null(SimCardsMger.Find("B001-DV3"));

            oRig.Connect(2);
            var oConnected = oRig.NextEvent<MotherEventArgs>(e => e.IP == "127.0.0.3");
            Assert.Equal("B002", oConnected.Den);
            Assert.Same(oRig.Mother, SimCardsMger.Find("B002"));
        }
    }
}
