using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace VelneRex.Tests.SimCards
{
    public class MotherBoardTests
    {
        [Fact]
        public void FirstTelegramConnectsTheBoardAndReportsThePressedPin()
        {
            const int iHostPort = 47101;
            var oEvents = new BlockingCollection<EventArgs>();
            SimCardMother oSC = SimCardsMger.CreateMotherBoard(iHostPort, "MCP");
            oSC.MotherConnected += (s, e) => oEvents.Add(e);
            oSC.DigInputsChanged += (s, e) => oEvents.Add(e);
            try
            {
                using var oBoard = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0));
                byte[] aTel = new byte[28];
                aTel[2] = 0x1A; aTel[3] = 0x05;
                for (int i = 8; i < 16; i++) aTel[i] = 0xFF;
                aTel[9] = 0xEF;                                   // input 13 pressed (active low)
                var tReceiving = Task.Run(() => oSC.AsyncReceiveInputs());
                EventArgs oFirst = null;
                for (int i = 0; i < 20 && oFirst == null; i++)
                {
                    oBoard.Send(aTel, aTel.Length, new IPEndPoint(IPAddress.Loopback, iHostPort));
                    oEvents.TryTake(out oFirst, 200);
                }
                Assert.True(tReceiving.Result);
                var oConnected = Assert.IsType<MotherEventArgs>(oFirst);
                Assert.Equal("127.0.0.2", oConnected.IP);
                Assert.Equal("1A05", oConnected.Den);
                Assert.True(oEvents.TryTake(out EventArgs oSecond, 2000));
                var oInputs = Assert.IsType<InputsEventArgs>(oSecond);
                DigInput oIn = Assert.Single(oInputs.GetChangedInputs);
                Assert.Equal(13, oIn.SC_Pin.IOPinNo);
                Assert.False(oIn.SC_Pin.State);
            }
            finally
            {
                SimCardsMger.DeleteMotherBoard(oSC);
            }
        }
    }
}
