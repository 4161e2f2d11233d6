/*
 * Checks the configuration in ModulesCfg. Config copies the config.ini beside the tests to a temp
 * file with some lines changed and makes it the active file. The tests then read it under each
 * application kind, write fields back, and expect bad or missing fields to be refused with their
 * name. All Config calls of one process reuse the same file, and each one starts again from the
 * unchanged maConfig.
 */
using SimDefinitions;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace VelneRex.Tests.Core
{
    public class ConfigTests
    {
        private static readonly string[] maConfig = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "config.ini"));

        /// <summary>
        /// Writes config.ini to a temp file with each "KEY=VALUE" of aChanges in place of the line
        /// of KEY (added when it has none; a bare "KEY" drops it), and makes it the configuration.
        /// </summary>
        private static string Config(params string[] aChanges)
        {
            var lLines = maConfig.ToList();
            foreach (string sChange in aChanges)
            {
                // A line is found by its "KEY=" prefix. So "MCP_BRIGHTNESS=16" replaces that line
                // in place, a key not found goes to the end, and a bare "CDU_PORT" only removes
                // the line.
                int i = lLines.FindIndex(item => item.StartsWith(sChange.Split('=')[0] + "="));
                if (i >= 0) lLines.RemoveAt(i);
                if (sChange.Contains('=')) lLines.Insert(i >= 0 ? i : lLines.Count, sChange);
            }
            string sPath = Path.Combine(Path.GetTempPath(), $"velnerex-{Environment.ProcessId}.ini");
            File.WriteAllLines(sPath, lLines);
            new ModulesCfg();
            ModulesCfg.SetConfigFilePath(sPath);
            return sPath;
        }

        [Theory]
        [InlineData("Connector")]
        [InlineData("Albatross")]
        public void EachApplicationKindStartsEveryPanel(string sApp)
        {
            // the Albatross list: NG, NG 2 and MAX sets of the five panels; only the first set is scanned
            string[] aPanels = { "MCP", "MIP", "PED", "FOH", "AOH" };
            // Set j runs 0 to 2 over NG_, NG_ and MAX_, the second NG_ set takes a "2" suffix, and
            // host ports are 1101 + i + 20j. So the MCP of set 1 is
            // SIMMOD737NG_MCP2=MCP1;ModLine_737CL;1121;V3.
            string sConfig = sApp == "Connector" ? "config.ini" : Config(new[] { "NG_", "NG_", "MAX_" }
                .SelectMany((sSet, j) => aPanels.Select((sPanel, i) => $"SIMMOD737{sSet}{sPanel}{(j == 1 ? "2" : "")}={sPanel}{j};ModLine_737CL;{1101 + i + 20 * j};V3"))
                .Append("SC_SCAN_LAST_HOSTPORT=1105").ToArray());
            using var oRig = new CockpitRig("fs2020", sApp, sConfig, new string[0]);
            Assert.Equal(5, oRig.CylaRix.PlugFlyModsList.Count);
        }

        [Fact]
        public void AWrittenFieldReadsBackAndTheRestOfTheFileStays()
        {
            string sPath = Config();
            ModulesCfg.WriteConfigField("WIRINGSCHEDULE_MCP", "my \"MCP\".xml");
            ModulesCfg.WriteConfigField("CAP_EFIS", false);
            ModulesCfg.WriteConfigField("MCP_BRIGHTNESS", 3);
            string[] aLines = File.ReadAllLines(sPath);
            // The three writes must change lines in place: the same line count, and exactly three
            // lines different from maConfig.
            Assert.Equal(maConfig.Length, aLines.Length);
            Assert.Equal(3, aLines.Where((item, i) => item != maConfig[i]).Count());

            ModulesCfg.ReadConfigData(GartevoApp.SismoConnectorApp);
            EthModCfg oMcp = ModulesCfg.Find(SimModPF.MCP);
            // The bare file name comes back under the temp folder, which is the folder of the
            // configuration file.
            Assert.Equal(Path.Combine(Path.GetTempPath(), "my \"MCP\".xml"), oMcp.WireScheduleXml);
            Assert.False(oMcp.Find(SimModType.EFIS_Left, ModLoc.Left).Enabled);
            Assert.True(oMcp.Find(SimModType.EFIS_Right, ModLoc.Right).Enabled);
            Assert.Equal(3, oMcp.DisplaysBrightness);
        }

        [Theory]
        [InlineData("CDU_PORT", "CDU_PORT")]
        [InlineData("SC_LOCAL_PORT=0", "SC_LOCAL_PORT")]
        [InlineData("SC_SCAN_LAST_HOSTPORT=1000", "SC_SC_SCAN_FIRST_HOSTPORT")]
        [InlineData("MCP_EFIS", "MCP_EFIS")]
        [InlineData("MCP_BRIGHTNESS=16", "MCP_BRIGHTNESS")]
        [InlineData("SERVER_CDU_IP=::1", "SERVER_CDU_IP")]
        [InlineData("SIMMOD737_MIP=1;MIP;ModLine_X;V3;127.0.0.102", "SIMMOD737_MIP")]
        [InlineData("CAP_EFIS=maybe", "CAP_EFIS")]
        [InlineData("CAP_COMM_TYPE=HF", "CAP_COMM_TYPE")]
        [InlineData("MIP_MODULES=1;maybe", "MIP_MODULES")]
        [InlineData("FLAPS_POSITIONS=0;256", "FLAPS_POSITIONS")]
        [InlineData("BASEPLATE_AOV", "BASEPLATE_AOV")]
        [InlineData("SIMMOD737NG_MCP=MCP;ModLine_737CL;x;V3", "SIMMOD737NG_MCP", GartevoApp.SismoAlbatrossAPP)]
        // a host port twice; a name twice (in any case) in one simulator band, but not in two bands
        [InlineData("SIMMOD737_MIP=1;MIP;ModLine_737CL;V3;10.0.0.101", "host port 1101")]
        [InlineData("SIMMOD737_MIP=1;mcp;ModLine_737CL;V3;127.0.0.102", "'mcp'")]
        [InlineData("SIMMOD737_MIP=1;MCP;ModLine_737CL;V3;127.0.0.165", null)]
        // every pedestal line has its rudder trim
        [InlineData("SIMMOD737_PED=1;PED;ModLine_GARMIN1000_EFIS_RMU;V3;127.0.0.103", null)]
        public void AMissingOrBadFieldIsRefusedWithItsName(string sChange, string sNamed, GartevoApp iApp = GartevoApp.SismoConnectorApp)
        {
            Config(sChange);
            // A null sNamed demands that the read throws nothing. Otherwise the message must
            // contain sNamed, and a read that throws nothing fails, since a null message contains
            // nothing.
            Exception oError = Record.Exception(() => ModulesCfg.ReadConfigData(iApp));
            if (sNamed == null) Assert.Null(oError);
            else Assert.Contains(sNamed, oError?.Message);
        }
    }
}
