using System;

namespace VelneRex.Events
{
    /// <summary> 
    /// Event args related to Data Log Events 
    /// </summary> 
    public class DataEventArgs : EventArgs
    {
        public string StringData { get; set; }
        public string Owner { get; set; }

        /// <summary>
        /// The owner comes first and the data second.
        /// </summary>
        public DataEventArgs(string sOwner, string sStringData)
        {
            Owner = sOwner;
            StringData = sStringData;
        }
    }
}
