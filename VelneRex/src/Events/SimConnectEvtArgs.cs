/*
 * Pairs a SimConnectEvent value with an unsigned 32-bit value, both exposed as public fields for
 * event handlers to read.
 */
using System;

using SimDefinitions;


namespace VelneRex.Events
{
    public class SimConnectEvtArgs : EventArgs
    {
        public SimConnectEvent miEvt;
        public UInt32 miVal;

        public SimConnectEvtArgs( SimConnectEvent iEvt, UInt32 iVal ) : base()
        {
            miEvt = iEvt;
            miVal = iVal;
        }
    }
}
