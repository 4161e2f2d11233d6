using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections;

namespace SimCards
{
    /// <summary>
    /// Daughter board of 64 digital outputs on connectors DO1 (IO 1-32) and DO2 (IO 33-64). Each
    /// telegram carries the whole output state, as the mother's does, with the daughter's ID.
    /// </summary>
    public class DigOutputsDaughter : SimCardDaughter
    {
        #region Members

        public BitArray CuDigOutputsBits { get; private set; }

        public event EventHandler<OutputEventArgs> DigOutChanged;

        #endregion

        #region Constructors

        public DigOutputsDaughter(SimCardMother oSC, SimCardBoardID iID) : base(oSC)
        {
            SetDen(iID, iID == SimCardBoardID.DV4 ? "DV4" : "DV3");
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DO1, "DO1", "64 Digital Outputs", BoardConnType.DB9, 40));
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DO2, "DO2", "64 Digital Outputs", BoardConnType.DB9, 40));
            CuDigOutputsBits = new BitArray(64);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the 1-based output and sends the whole state.
        /// </summary>
        public int SendDigOut(int iOutNr, bool bVal)
        {
            CuDigOutputsBits.Set(iOutNr - 1, bVal);
            int iRes = SendDigOuts();
            DigOutChanged?.Invoke(this, new OutputEventArgs(iOutNr, bVal));
            return iRes;
        }

        /// <summary>
        /// A pulse: the output on, iMils milliseconds, off.
        /// </summary>
        public int SendShortCmd(int iOutNr, int iMils = 100)
        {
            SendDigOut(iOutNr, true);
            System.Threading.Thread.Sleep(iMils);
            return SendDigOut(iOutNr, false);
        }

        public int SendAllDigOuts(bool bVal)
        {
            CuDigOutputsBits.SetAll(bVal);
            return SendDigOuts();
        }

        private int SendDigOuts()
        {
            byte[] aDigOut = new byte[8];
            CuDigOutputsBits.CopyTo(aDigOut, 0);
            return Send(CreateTel(OutType.DigOut, aDigOut));
        }

        #endregion
    }
}
