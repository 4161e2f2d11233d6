using System;
using SimDefinitions;

namespace VelneRex.Events
{
    /// <summary> SimConnect event arguments. </summary>
    public class SimConnectEvtArgs : EventArgs
    {
        /// <summary> Event type. </summary> 
        public SimConnectEvent miEvt;
        /// <summary> Value. </summary> 
        public UInt32 miVal;
        /// <summary> Constructor with event type and value. </summary>
        public SimConnectEvtArgs(SimConnectEvent iEvt, UInt32 iVal)
        {
            // The value is unsigned and passed with the SimConnect event unchanged.
            miEvt = iEvt;
            miVal = iVal;
        }
    }
}
