/*
 * Abstract base for a module kind that forwards aircraft, reference and location to the SimMod
 * constructor.
 */
using SimDefinitions;
using System.Diagnostics.Eventing.Reader;
using System.Net.Sockets;
using XPGartevoConnector;

namespace VelneRex.Modules
{
    public abstract class SimMod_RaspberryPi4 : SimMod
    {
        public SimMod_RaspberryPi4(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.Unknown) : base(oCylaRix, iSimMod, "", sRef, iLoc)
        {
        }
    }
}
