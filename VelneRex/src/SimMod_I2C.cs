/*
 * Abstract SimMod subclass that hands every constructor argument unchanged to the base and
 * replaces AddComps with a method that does nothing.
 */
using SimDefinitions;

namespace VelneRex
{
    namespace Modules
    {
        public abstract class SimMod_I2C : SimMod
        {
            public SimMod_I2C(CylaRix oCylaRix, Aircraft iSimMod, string sVer, string sRef, ModLoc iLoc) :
                base(oCylaRix, iSimMod, sVer, sRef, iLoc) { }
            /// <summary>
            /// Ignores all its arguments, so a subclass that needs components must override this
            /// again.
            /// </summary>
            public override void AddComps(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen,
                           byte[] iPins, byte iGndPin, byte iCompLoc) { }
        }
    }
}
