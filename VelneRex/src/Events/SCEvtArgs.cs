/*
 * Event data pairing a PMDGEvents value with an unsigned integer, both filled in by the
 * constructor.
 */
using System;
using SimDefinitions;
namespace VelneRex.Events {
    public class SCEvtArgs : EventArgs {
        public PMDGEvents miEvt;
        public uint miVal;
        public SCEvtArgs(PMDGEvents iEvt, uint iVal) {
            miEvt = iEvt;
            miVal = iVal;
        }
    }
}
