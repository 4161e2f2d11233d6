/*
 * Pairs a PMDGEvents value with an unsigned 32-bit value, both exposed as public fields for event
 * handlers.
 */
using System;

using SimDefinitions;


namespace VelneRex.Events
{
    public class PmdgEvtArgs : EventArgs
    {
        public PMDGEvents miEvt;
        public UInt32 miVal;

        public PmdgEvtArgs( PMDGEvents iEvt, UInt32 iVal ) : base()
        {
            miEvt = iEvt;
            miVal = iVal;
        }
    }
}
