using SimCards;
using System;
using System.Collections.Generic;

namespace SimDefinitions.Events
{
    /// <summary>
    /// Inputs of one board (mother or daughter) that changed; IsInitialSnapshot marks the telegram
    /// that reports every input after a snapshot request.
    /// </summary>
    public class InputsEventArgs : EventArgs
    {
        private readonly List<DigInput> mlInputs = new List<DigInput>();

        public string IP { get; }
        public string Owner { get; }
        public string Den { get; }
        public SimCardBoardID ID { get; }
        public bool IsInitialSnapshot { get; set; }
        public List<DigInput> GetChangedInputs { get { return mlInputs; } }

        public InputsEventArgs(string sIP, string sOwner, string sDen, SimCardBoardID iID)
        {
            IP = sIP;
            Owner = sOwner;
            Den = sDen;
            ID = iID;
        }

        public void AddInput(BoardPin oPin, SimCardBoardID iID)
        {
            mlInputs.Add(new DigInput(oPin, iID));
        }
    }
}
