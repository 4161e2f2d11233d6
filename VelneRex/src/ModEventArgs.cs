using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;

namespace VelneRex
{
    /// <summary>
    /// Event data for either a network board (IP, owner, pins) or a simulator data value (DataRefId
    /// with a float or string value); properties of the other kind stay at their defaults.
    /// </summary>
    public class ModEventArgs : EventArgs
    {
        public SimModType ModType { get; set; }

        // Ethernet-connected modules
        public string SC_IP { get; } // IP Address of the SC
        public SimModPF Owner { get; } // Type of module
        public List<BoardPin> SC_Pins { get; }  // List of pins with state and direction

        // XP Connections
        public byte DataRefId { get; }
        public float Value { get; }
        public string StringValue { get; }

        /// <summary>
        /// Only this constructor creates SC_Pins, so AddPin throws on instances built by the
        /// others. iPinsCount does not presize the list.
        /// </summary>
        public ModEventArgs(string sIP, SimModPF iOwner, int iPinsCount)
        {
            SC_IP = sIP;
            Owner = iOwner;
            SC_Pins = new List<BoardPin>();
        }

        public ModEventArgs(SimModType iModType, SimModPF iOwner)
        {
            ModType = iModType;
            Owner = iOwner;
        }

        /// <summary>
        /// A float value leaves StringValue null; the string overload below leaves Value at 0.
        /// </summary>
        public ModEventArgs(SimModType iModType, byte iDataRefId, float value)
        {
            ModType = iModType;
            DataRefId = iDataRefId;
            Value = value;
        }

        public ModEventArgs(SimModType iModType, byte iDataRefId, string value)
        {
            ModType = iModType;
            DataRefId = iDataRefId;
            StringValue = value;
        }

        public void AddPin(BoardPin oPin)
        {
            SC_Pins.Add(oPin);
        }
    }
}
