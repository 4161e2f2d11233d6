using SimCards;
using SimDefinitions;
using StandIns;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace VelneRex.Tests.Core
{
    public class StartTests
    {
        [Fact]
        public void EachConfiguredPanelIsBuiltWithItsSubPanelsWhenItsBoardConnects()
        {
            var lBoards = Enumerable.Range(1, 5).Select(i => new SimBoard(i, 1100 + i, 1024, new string[0])).ToList();
            using var oSending = new Timer(_ => lBoards.ForEach(item => item.Send()), null, 0, 50);
            using CylaRix oCylaRix = Program.Start("fs2020", Path.Combine(AppContext.BaseDirectory, "config.ini"), "Link", "");
            try
            {
                for (int i = 0; i < 100 && oCylaRix.PlugFlyModsList.Count < 5; i++) Thread.Sleep(50);
                var lPanels = oCylaRix.PlugFlyModsList;
                Assert.Equal(new[] { SimModPF.MCP, SimModPF.MIP, SimModPF.PEDESTAL, SimModPF.FWD_OVERHEAD, SimModPF.AFT_OVERHEAD }.OrderBy(item => item),
                    lPanels.Select(item => item.Module).OrderBy(item => item));
                Assert.Contains(lPanels.Single(item => item.Module == SimModPF.MCP).ModulesList, item => item.Type == SimModType.Panel);
            }
            finally
            {
                SimCardsMger.Close();
                SimCardsMger.MotherBoardsList.Clear();
                lBoards.ForEach(item => item.Dispose());
            }
        }
    }
}
