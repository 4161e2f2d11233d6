// Stand-in for the maker's GartevoComponents library: a panel component (switch, lamp, display,
// rotary, encoder ...) with its board pins and its named pins and their states.
using System;
using System.Collections.Generic;
using SimDefinitions;

namespace GartevoComponents
{
    /// <summary>
    /// A board pin (or display number) and the board that holds it.
    /// </summary>
    public class SimCardPin
    {
        public SimCardBoardID SimCardID { get; }
        public byte PinNo { get; }

        public SimCardPin(byte iIOPinOrDisplayNo, SimCardBoardID iSimCardID)
        {
            PinNo = iIOPinOrDisplayNo;
            SimCardID = iSimCardID;
        }
    }

    /// <summary>
    /// A named pin of a component. State false means the contact is engaged (board inputs are
    /// active low); PinNo is the 1-based position of its board pin within the component.
    /// </summary>
    public class CompPin
    {
        public CompPinDen Den { get; set; }
        public bool State { get; set; } = true;
        public string Tag { get; set; } = string.Empty;
        public string Function { get; set; } = string.Empty;
        public byte PinNo { get; set; }
    }

    /// <summary>
    /// Base of all components. Board pins come in through AddIOPin as the wiring schedule maps
    /// them; the next FindPinByDen for a name that has no pin yet gives that board pin its name.
    /// </summary>
    public class Component : IDisposable
    {
        #region Variables
        private readonly List<SimCardPin> mlIOPinsList = new List<SimCardPin>();
        private readonly List<CompPin> mlPinsList = new List<CompPin>();
        private bool mbUnnamedIOPin;
        #endregion

        #region Properties
        public CompDen ID { get; }
        public CompType Type { get; }
        public CompClass Class { get; protected set; }
        /// <summary>
        /// First pin of the description (a pot's channel), 0 when it has none.
        /// </summary>
        public int Number { get; }
        public Enum SubType { get; }
        public string Function { get; }
        public string Module { get; }
        /// <summary>
        /// 0 while a pin is engaged (the component is on), 1 otherwise.
        /// </summary>
        public byte State => FindPinON() != null ? (byte)0 : (byte)1;
        /// <summary>
        /// Last text written to the component (display text).
        /// </summary>
        public string Value { get; private set; } = string.Empty;
        public IReadOnlyList<SimCardPin> IOPinsList => mlIOPinsList;
        public IReadOnlyList<CompPin> PinsList => mlPinsList;
        #endregion

        public Component(msComponent strComp)
        {
            ID = strComp.ID;
            Type = strComp.TypeId;
            SubType = strComp.SubypeId;
            Function = strComp.Function ?? string.Empty;
            Module = strComp.Module;
            Number = strComp.Pins != null && strComp.Pins.Length > 0 ? strComp.Pins[0] : 0;
        }

        #region Pins
        public void AddIOPin(SimCardPin oPin)
        {
            if (oPin == null)
                return;

            mlIOPinsList.Add(oPin);
            mbUnnamedIOPin = true;
        }

        /// <summary>
        /// Returns the pin named iDen. When there is none and the last board pin added has no name
        /// yet, that board pin gets iDen and its new pin is returned; otherwise null.
        /// </summary>
        public CompPin FindPinByDen(CompPinDen iDen)
        {
            CompPin oPin = mlPinsList.Find(item => item.Den == iDen);
            if (oPin == null && mbUnnamedIOPin)
            {
                mbUnnamedIOPin = false;
                oPin = new CompPin { Den = iDen, PinNo = (byte)mlIOPinsList.Count };
                mlPinsList.Add(oPin);
            }
            return oPin;
        }

        /// <summary>
        /// The first engaged pin (State false), or null.
        /// </summary>
        public CompPin FindPinON()
        {
            return mlPinsList.Find(item => !item.State);
        }

        public void SetPinState(CompPinDen iDen, bool bState)
        {
            CompPin oPin = mlPinsList.Find(item => item.Den == iDen);
            if (oPin != null)
                oPin.State = bState;
        }

        public bool IsON()
        {
            return FindPinON() != null;
        }

        public void SetState(string sState)
        {
            Value = sState ?? string.Empty;
        }
        #endregion

        public virtual void Dispose()
        {
            mlIOPinsList.Clear();
            mlPinsList.Clear();
        }
    }
}
