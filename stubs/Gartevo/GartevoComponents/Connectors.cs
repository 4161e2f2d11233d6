// Stand-in for the maker's GartevoComponents library: the connectors of a module.
using System;

namespace GartevoComponents.Connectors
{
    public class Connector : IDisposable
    {
        public string Denomination { get; }
        public string Description { get; }
        public int Pins { get; }
        public int IOPins { get; }

        public Connector(string sDen, string sDescrip, int iPins, int iIOPins)
        {
            Denomination = sDen;
            Description = sDescrip;
            Pins = iPins;
            IOPins = iIOPins;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Screw terminal block of a module.
    /// </summary>
    public class ScrewTerminalBlock : Connector
    {
        public ScrewTerminalBlock(string sDen, string sDescrip, int iPins, int iIOPins) : base(sDen, sDescrip, iPins, iIOPins)
        {
        }
    }
}
