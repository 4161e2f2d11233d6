// Stand-in for the maker's SimDefinitions.Events: the event arguments that the board driver raises.
using System;

namespace SimDefinitions.Events
{
    /// <summary>
    /// A log line; IsError marks a failure.
    /// </summary>
    public class FsLogEventArgs : EventArgs
    {
        public string Message { get; }
        public bool IsError { get; }

        public FsLogEventArgs(string sMessage, bool bIsError = false)
        {
            Message = sMessage;
            IsError = bIsError;
        }
    }

    /// <summary>
    /// A mother board sent its first telegram from a new address.
    /// </summary>
    public class MotherEventArgs : EventArgs
    {
        public string IP { get; }
        public string Owner { get; }
        public string Den { get; }

        public MotherEventArgs(string sIP, string sOwner, string sDen)
        {
            IP = sIP;
            Owner = sOwner;
            Den = sDen;
        }
    }

    /// <summary>
    /// A daughter board appeared on or left its mother board.
    /// </summary>
    public class DaughterEventArgs : EventArgs
    {
        public string Owner { get; }
        public string IP { get; }
        public string SCMotherDen { get; }
        public string Den { get; }
        public SimCardBoardID ID { get; }

        public DaughterEventArgs(string sOwner, string sIP, string sMotherDen, string sDaughterDen, SimCardBoardID iID)
        {
            Owner = sOwner;
            IP = sIP;
            SCMotherDen = sMotherDen;
            Den = sDaughterDen;
            ID = iID;
        }
    }

    /// <summary>
    /// One digital output changed.
    /// </summary>
    public class OutputEventArgs : EventArgs
    {
        public int OutNr { get; }
        public bool Value { get; }

        public OutputEventArgs(int iOutNr, bool bVal)
        {
            OutNr = iOutNr;
            Value = bVal;
        }
    }

    /// <summary>
    /// A servo position changed.
    /// </summary>
    public class ServoEventArgs : EventArgs
    {
    }
}
