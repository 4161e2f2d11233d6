using SimCards;
using StandIns;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Xunit;

namespace VelneRex.Tests.SimCards
{
    /// <summary>
    /// A mother board of the driver on iHostPort, joined to the board stand-in: the driver's events
    /// and the lines the stand-in prints are collected.
    /// </summary>
    public sealed class BoardRig : IDisposable
    {
        public SimCardMother Mother { get; }
        public SimBoard Board { get; private set; }
        public BlockingCollection<EventArgs> Events { get; } = new BlockingCollection<EventArgs>();
        public BlockingCollection<string> Printed { get; } = new BlockingCollection<string>();

        public BoardRig(int iHostPort, string sOwner, params string[] aOptions)
        {
            Mother = SimCardsMger.CreateMotherBoard(iHostPort, sOwner);
            Mother.MotherConnected += (s, e) => Events.Add(e);
            Mother.DaughterConnected += (s, e) => Events.Add(e);
            Mother.DaughterDisconnected += (s, e) => Events.Add(e);
            Mother.DigInputsChanged += (s, e) => Events.Add(e);
            Mother.AnalogInputsChanged += (s, e) => Events.Add(e);
            var tReceiving = Task.Run(() => Mother.AsyncReceiveInputs());
            Connect(1, aOptions);
            Assert.True(tReceiving.Result);
        }

        /// <summary>
        /// Plays board iNumber on the mother's port, sending until the mother knows its address.
        /// </summary>
        public void Connect(int iNumber, params string[] aOptions)
        {
            Board?.Dispose();
            Board = new SimBoard(iNumber, Mother.HostPort, SimCardsMger.ClientPort, aOptions);
            Board.Received += Printed.Add;
            for (int i = 0; i < 50 && Mother.GetIP() != Board.Address.ToString(); i++)
            {
                Board.Send();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The next collected item of type T that fulfils bMatch, skipping others.
        /// </summary>
        public static T Next<T>(BlockingCollection<T> oItems, Func<T, bool> bMatch)
        {
            while (oItems.TryTake(out T oItem, 2000))
            {
                if (bMatch(oItem)) return oItem;
            }
            throw new Xunit.Sdk.XunitException("expected item not seen");
        }

        public TArgs NextEvent<TArgs>(Func<TArgs, bool> bMatch = null) where TArgs : EventArgs
        {
            return (TArgs)Next(Events, e => e is TArgs oArgs && (bMatch == null || bMatch(oArgs)));
        }

        public string NextPrinted(string sStart)
        {
            return Next(Printed, s => s.StartsWith(sStart));
        }

        public void Dispose()
        {
            SimCardsMger.DeleteMotherBoard(Mother);
            SimCardsMger.MotherBoardsList.Remove(Mother);
            Board.Dispose();
        }
    }
}
