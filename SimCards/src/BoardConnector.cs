using SimDefinitions;
using System.Collections;
using System.Collections.Generic;

namespace SimCards
{
    /// <summary>
    /// A connector of a board. A 40-pin connector carries 32 IO in four rows of ten pins, of which
    /// the first eight of each row are IO: pin 1-8 are IO 1-8, pin 11-18 IO 9-16, pin 21-28 IO
    /// 17-24, pin 31-38 IO 25-32. The second connector of a pair (DI2, DO2, DY2) carries IO 33-64.
    /// </summary>
    public class BoardConnector
    {
        #region Members

        private List<BoardPin> mlPins;

        public BoardConnID ID { get; }
        public string Den { get; }
        public string Description { get; }
        public BoardConnType Type { get; }

        #endregion

        #region Constructors

        public BoardConnector(BoardConnID iID, string sDen, string sDesc, BoardConnType iType, int iPinCount)
        {
            ID = iID;
            Den = sDen;
            Description = sDesc;
            Type = iType;
            mlPins = new List<BoardPin>();

            int iOffset = (iID == BoardConnID.DI2 || iID == BoardConnID.DO2 || iID == BoardConnID.DY2) ? 32 : 0;
            for (int iPin = 1; iPin <= iPinCount; iPin++)
            {
                int iRow = (iPin - 1) / 10;
                int iCol = (iPin - 1) % 10;
                byte iIOPin = (iType == BoardConnType.DB9 && iCol < 8) ? (byte)(iOffset + iRow * 8 + iCol + 1) : (byte)0;
                // inputs are active low: an open contact reads as set
                mlPins.Add(new BoardPin { PinNo = (byte)iPin, IOPinNo = iIOPin, State = true });
            }
        }

        #endregion

        #region Methods

        public BoardPin FindPin(byte iPinNo)
        {
            return mlPins.Find(item => item.PinNo == iPinNo);
        }

        public BoardPin FindPinByIOPin(byte iIOPinNo)
        {
            if (iIOPinNo == 0) return null;
            return mlPins.Find(item => item.IOPinNo == iIOPinNo);
        }

        /// <summary>
        /// Sets the state of the connector's 32 IO pins from 32 bits, bit 0 being its first IO.
        /// </summary>
        public void SetPinsState(BitArray oBits)
        {
            foreach (BoardPin oPin in mlPins)
            {
                if (oPin.IOPinNo == 0) continue;
                int iBit = (oPin.IOPinNo - 1) % 32;
                if (iBit < oBits.Length) oPin.State = oBits[iBit];
            }
        }

        #endregion
    }
}
