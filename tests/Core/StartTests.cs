/*
 * Checks that the fs2020 start builds exactly the five configured panels and that every panel owns
 * more than one module.
 */
using SimDefinitions;
using System.Linq;
using Xunit;

namespace VelneRex.Tests.Core
{
    public class StartTests
    {
        [Fact]
        public void EachConfiguredPanelIsBuiltWithItsSubPanelsWhenItsBoardConnects()
        {
            using var oRig = new CockpitRig("fs2020");
            var lPanels = oRig.CylaRix.PlugFlyModsList;
            // Both sides are sorted, so the order of PlugFlyModsList does not matter.
            Assert.Equal(new[] { SimModPF.MCP, SimModPF.MIP, SimModPF.PEDESTAL, SimModPF.FWD_OVERHEAD, SimModPF.AFT_OVERHEAD }.OrderBy(item => item),
                lPanels.Select(item => item.Module).OrderBy(item => item));
            Assert.Contains(lPanels.Single(item => item.Module == SimModPF.MCP).ModulesList, item => item.Type == SimModType.Panel);
            Assert.All(lPanels, item => Assert.True(item.ModulesList.Count > 1, item.Module + " has no sub-panels"));
        }
    }
}
