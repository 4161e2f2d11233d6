using SimDefinitions;
using System.Collections;
using System.Linq;

namespace SimCards
{
    /// <summary>
    /// Daughter board of 64 digital inputs on connectors DI1 (IO 1-32) and DI2 (IO 33-64). Its
    /// telegram has the mother's layout: bytes 8-15 are the 64 inputs, active low.
    /// </summary>
    public class DigInputsDaughter : SimCardDaughter
    {
        #region Properties

        public BitArray CuDigInputsBits { get; set; }
        public BitArray PrevDigInputsBits { get; set; }

        /// <summary>
        /// Set while the next telegram is to be reported whole, as the initial snapshot; a new
        /// daughter reports its first telegram so.
        /// </summary>
        public bool SnapshotRequested { get; set; }

        #endregion

        #region Constructors

        public DigInputsDaughter(SimCardMother oSC, SimCardBoardID iID) : base(oSC)
        {
            SetDen(iID, iID == SimCardBoardID.DV2 ? "DV2" : "DV1");
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DI1, "DI1", "64 Digital Inputs", BoardConnType.DB9, 40));
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DI2, "DI2", "64 Digital Inputs", BoardConnType.DB9, 40));
            CuDigInputsBits = new BitArray(64, true);
            PrevDigInputsBits = new BitArray(64, true);
            SnapshotRequested = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the 64 inputs and the pin states; true when they differ from PrevDigInputsBits,
        /// which the mother compares and then replaces.
        /// </summary>
        public bool ReadDI(byte[] receiveBytes)
        {
            CuDigInputsBits = new BitArray(receiveBytes.Skip(8).Take(8).ToArray());
            if (SnapshotRequested) PrevDigInputsBits = new BitArray(CuDigInputsBits).Not();
            FindConnector(BoardConnID.DI1).SetPinsState(new BitArray(receiveBytes.Skip(8).Take(4).ToArray()));
            FindConnector(BoardConnID.DI2).SetPinsState(new BitArray(receiveBytes.Skip(12).Take(4).ToArray()));
            return !CompareBitArrays(CuDigInputsBits, PrevDigInputsBits);
        }

        /// <summary>
        /// 1-based input; false out of range.
        /// </summary>
        public bool GetCuDigInput(int iInput)
        {
            if (iInput > 0 && CuDigInputsBits.Count > (iInput - 1)) return CuDigInputsBits.Get(iInput - 1);
            else return false;
        }

        #endregion
    }
}
