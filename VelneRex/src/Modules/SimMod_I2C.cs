/*
 * Abstract module base for I2C-connected hardware that only forwards its constructor arguments to
 * SimMod and registers no components.
 */
using System.Collections.Concurrent;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;

namespace VelneRex.Modules
{
    #region SimMod_I2C
    public abstract class SimMod_I2C : SimMod
    {
        #region constructors
        public SimMod_I2C(
          CylaRix oCylaRix,
          Aircraft iSimMod, string sVer, string sRef, ModLoc iLoc) : base(oCylaRix, iSimMod, sVer, sRef, iLoc)
        {
        }
        #endregion

        /// <summary>
        /// Accepts the component layout and does nothing with it.
        /// </summary>
        public override void AddComps(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen, byte[] iPins, byte iGndPin, byte iCompLoc)
        {
        }
    }
    #endregion
}
