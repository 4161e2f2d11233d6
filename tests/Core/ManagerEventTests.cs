/*
 * Builds a full cockpit through CockpitRig and checks that CylaRix hands each board event to its
 * subscribers: digital and analog inputs, component changes, digital outputs, servo moves and CDU
 * dataref text. Each handler writes a tagged line into the rig's Printed queue. One Next call per
 * expectation then both waits for each event and checks the order in which they arrive.
 */
using GartevoComponents;
using SimCards;
using SimDefinitions;
using Xunit;

namespace VelneRex.Tests.Core
{
    /// <summary>
    /// The manager's observers, events and lookups on the cockpit as the start builds it for X-Plane.
    /// </summary>
    public class ManagerEventTests
    {
        [Fact]
        public void ObserversSeeEachInputAndRoutingOffKeepsTheSimulatorOut()
        {
            using var oRig = new CockpitRig("xplane");
            CylaRix oCylaRix = oRig.CylaRix;
            // Prints True only when the module is the Panel and the pin is wired to N1_Switch, so
            // a misrouted press shows up as "in N1 False".
            oCylaRix.ExternalDigitalInput += (m, p) => oRig.Printed.Add($"in N1 {m.Type == SimModType.Panel && p.ConnectedCompID == CompDen.N1_Switch} {p.State}");
            oCylaRix.ExternalDigitalInputWithSnapshot += (m, p, b) => oRig.Printed.Add($"in snapshot {b}");
            oCylaRix.ExternalAnalogInput += m => oRig.Printed.Add($"pot {m.Module}");
            object oChanged = null;
            // The sender is kept so the test can check that it is the very Component instance
            // FindComponent returns.
            oCylaRix.ComponentChangesEvent += (s, e) => oChanged = s;
            Component oN1 = oCylaRix.FindComponent("MCP", SimModType.Panel, ModLoc.CENTER, CompDen.N1_Switch, CompType.Pushbutton);

            oRig.Press(1, 5);
            Assert.NotNull(oRig.Next("in N1 True False"));
            Assert.NotNull(oRig.Next("in snapshot False"));
            Assert.NotNull(oRig.Next("XP command laminar/B738/MCP/PB_N1"));
            Assert.Same(oN1, oChanged);

            // With routing off, the release and the second press still reach the observers, but
            // the Null on Next shows that no simulator command follows.
            oCylaRix.SimulatorInputRoutingEnabled = false;
            oRig.Press(1, 5, false);
            oRig.Press(1, 5);
            Assert.NotNull(oRig.Next("in N1 True False"));
            Assert.Null(oRig.Next("XP command laminar/B738/MCP/PB_N1"));
            // Boards is indexed from zero, so Boards[1] is the board the MIP module reports on.
            oRig.Boards[1].SetPot(1, 700);
            Assert.NotNull(oRig.Next("pot MIP"));
        }

        [Fact]
        public void OutputsServosAndCduTextReachTheManagersSubscribers()
        {
            using var oRig = new CockpitRig("xplane", "", "SRV");
            CylaRix oCylaRix = oRig.CylaRix;
            oCylaRix.DigOutChanged += (s, e) => oRig.Printed.Add($"out {e.OutNr} {e.Value}");
            oCylaRix.ServoValChanged += (s, e) => oRig.Printed.Add("servo " + ((SimCard)s).Den);
            oCylaRix.DataRefChanged += (s, e) => oRig.Printed.Add($"cdu {((ModEventArgs)e).DataRefId} {((ModEventArgs)e).StringValue}");

            oCylaRix.FindMotherByIndex(SimModPF.MIP).SendDigOut(7, true);
            Assert.NotNull(oRig.Next("out 7 True"));
            oCylaRix.FindGauge(SimModPF.MIP, SimModType.FLAPS_INDICATOR).SendServo(100);
            Assert.NotNull(oRig.Next("servo B002-SRV"));
            Assert.True(oCylaRix.IsModEthConnected(SimModPF.CDU));
            // Setting Line00_L raises DataRefChanged with DataRefId 0 and the string exactly as
            // set.
            oRig.XPlane.Set("laminar/B738/fmc1/Line00_L", "HELLO");
            Assert.NotNull(oRig.Next("cdu 0 HELLO"));
        }
    }
}
