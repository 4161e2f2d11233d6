/*
 * Checks single rules of the pedestal logic with short scripts on a PedestalRig. One test builds
 * an ADF_IDC by hand and calls ReadIFlyInput directly, so no config or script is involved.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.IFly;
using VelneRex.Modules;
using VelneRex.Modules.Pedestal;
using Xunit;

namespace VelneRex.Tests.Pedestal
{
    /// <summary>
    /// The rules the pedestal jobs rest on: power, the radio a tuning panel has selected, the
    /// sub-panels PEDESTAL_MODULES turns off, and the 777 ADF layout that config.ini does not build.
    /// </summary>
    public class PedestalRuleTests
    {
        [Fact]
        public void BatteryOffDarkensLampsAndBlanksDisplays()
        {
            // X-Plane rig with default config.
            using var oPed = new PedestalRig("xplane");
            // Battery on, a cargo fire lamp and NAV1 digits appear. Battery off then blanks all
            // six DY1 digits and leaves no motherboard lamp on, even though the fire dataref was
            // not cleared.
            oPed.Run("X @electric/battery_pos=1;X @annunciator/cargo_fire=1;=MB outputs on:|41;"
                + "X ~nav1_frequency_hz=11030;=DY1 displays 1=0 2=3;"
                + "X @electric/battery_pos=0;=DY1 displays 1=_ 2=_ 3=_ 4=_ 5=_ 6=_;=MB outputs on: none");
        }

        [Fact]
        public void TuningPanelShowsOnlyTheSelectedRadio()
        {
            // RT layout, so the DV2 buttons select which radio the captain panel shows.
            using var oPed = new PedestalRig("xplane", "CAP_COMM_TYPE=RT");
            // Pressing DV2 pin 2 selects COM2, whose 121.500 shows on MB digits 1-6. The final "!"
            // step expects COM1's 118.275 never to reach those digits, because COM1 is not the
            // selected radio.
            oPed.Run("X @electric/battery_pos=1;X ~com1_power=1;P2:2;"
                + "X ~com2_frequency_hz_833=121500;=MB displays 1=0 2=0 3=5 4=1. 5=2 6=1;"
                + "X ~com1_frequency_hz_833=118275;!MB displays 1=5 2=7 3=2 4=8. 5=1 6=1");
        }

        [Fact]
        public void ASubPanelTurnedOffInPedestalModulesSendsNothing()
        {
            // Sixteen semicolon-separated flags, with only the first at 0.
            using var oPed = new PedestalRig("xplane", "PEDESTAL_MODULES=0;1;1;1;1;1;1;1;1;1;1;1;1;1;1;1");
            // The cargo fire press on MB 37 must send nothing, while NAV1's transfer press on MB
            // 61 still sends its command. This shows the other flags leave their panels working.
            oPed.Run("P37;!butt_cargo_fire_testL;P61;=@NAV1/PB_TFR_PRESS");
        }

        [Fact]
        public void Adf777LayoutSetsTheModeFromItsSelector()
        {
            using var oPed = new PedestalRig("ifly");
            // Built by hand from the rig's CylaRix and its pedestal module, because config.ini
            // does not create this layout.
            var oAdf = new ADF_IDC(oPed.CylaRix, Aircraft.B737NG, new IdcModCfg(ModLoc.Right, SimModType.VHFR, "VX", true, "ALPHA", "DUAL"), "",
                (SimMod_SCEth)oPed.CylaRix.FindModPlugAndFly(SimModPF.PEDESTAL));
            // DV-style input pin on the ADF1 mode selector's second data-in, tagged "2", with
            // State false. On these boards false is what a pressed pin reports, as the
            // MotherBoardTests show.
            var oPin = new BoardPin { ConnectedCompID = CompDen.ADF1_MODE, ConnectedCompType = CompType.CT_SwitchRotaryEncoder, ConnectedPinDen = CompPinDen.Dig_DataIn2, State = false, Tag = "2" };
            IFlyPanelCommand oCmd = oAdf.ReadIFlyInput(oPin, out _);
            // The selector position must come out as the left ADF mode-set command with value 1.
            Assert.Equal((IFlyCommand.KEY_COMMAND_FMS_ADF_L_MODE_SET, 1d), (oCmd.Command, oCmd.Value2));
        }
    }
}
