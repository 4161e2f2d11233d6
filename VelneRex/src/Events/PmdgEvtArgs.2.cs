using System;
using SimDefinitions;

namespace VelneRex.Events
{
    /// <summary> 
    /// PmdgEvtArgs: Event args related to PMDG Events 
    /// </summary> 
    public class PmdgEvtArgs : EventArgs
    {
        /// <summary> Event type. </summary> 
        public PMDGEvents miEvt;
        /// <summary> Value. </summary> 
        public UInt32 miVal;

        /// <summary> 
        /// Arguments 
        /// </summary>
        /// <param name="iEvt"> Event type  </param>
        /// <param name="iVal"> Value  </param>
        public PmdgEvtArgs(PMDGEvents iEvt, UInt32 iVal)
        {
            // The value is carried unsigned alongside the PMDG event to the father module.
            miEvt = iEvt;
            miVal = iVal;
        }
    }
}
