/*
 * Carries a string payload and the name of its owner as event data, both settable after
 * construction.
 */
using System;


namespace VelneRex.Events
{
    public class DataEventArgs : EventArgs
    {
        public string StringData { get; set; }
        public string Owner { get; set; }


        public DataEventArgs( string sOwner, string sStringData ) : base()
        {
            Owner = sOwner;
            StringData = sStringData;
        }
    }
}
