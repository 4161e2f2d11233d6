using SimDefinitions;
using System;

namespace SimCards
{
    /// <summary>
    /// Daughter board of 32 seven-segment displays on connectors DY1 and DY2, in four groups of
    /// eight. A telegram carries one group: byte 4 the group, 5-12 its digits, 13 brightness.
    /// </summary>
    public class DisplaysDaughter : SimCardDaughter
    {
        #region Members

        // digits of groups 1-4, index 0 unused
        private readonly byte[][] maGroups = { new byte[8], new byte[8], new byte[8], new byte[8], new byte[8] };

        public byte DisplaysBrightness { get; set; }

        #endregion

        #region Constructors

        public DisplaysDaughter(SimCardMother oSC, SimCardBoardID iID) : base(oSC)
        {
            SetDen(iID, iID == SimCardBoardID.DY2 ? "DY2" : "DY1");
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DY1, "DY1", "32 Displays", BoardConnType.DB9, 40));
            BoardConnectorsList.Add(new BoardConnector(BoardConnID.DY2, "DY2", "32 Displays", BoardConnType.DB9, 40));
            DisplaysBrightness = oSC.DisplaysBrightness;
        }

        #endregion

        #region Methods

        /// <summary>
        /// One character on display iDispNr (1-32), with its decimal point when bPoint.
        /// </summary>
        public int SendDisplay(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bPoint = false)
        {
            byte[] aDigits = SimCardsMger.ConvertAsciiToDisplays(sVal, false);
            if (aDigits.Length > 1) Array.Resize(ref aDigits, 1);
            if (bPoint && aDigits.Length > 0) aDigits[0] |= 0x80;
            return SendDigits(iDispNr, aDigits, bKeepPrevValInGroup);
        }

        /// <summary>
        /// A text from display iFirstDispNr upward, within its group; bReverse puts the last
        /// character on iFirstDispNr; the character at iPointPos (above 0) gets the point.
        /// </summary>
        public int SendDisplays(byte iFirstDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bReverse = false, short iPointPos = 0)
        {
            byte[] aDigits = SimCardsMger.ConvertAsciiToDisplays(sVal, bReverse);
            if ((iPointPos > 0) && (aDigits.Length > iPointPos)) aDigits[iPointPos] |= 0x80;
            return SendDigits(iFirstDispNr, aDigits, bKeepPrevValInGroup);
        }

        public int SendAllDisp(string sVal, bool bKeepPrevValInGroup = true)
        {
            byte[] aDigits = SimCardsMger.ConvertAsciiToDisplays(sVal, false);
            if (aDigits.Length != 0) return SendAllDisp(aDigits[0], bKeepPrevValInGroup, false);
            else return 0;
        }

        /// <summary>
        /// The same segments on every display; bKeepPrevValInGroup adds them to those lit.
        /// </summary>
        public int SendAllDisp(byte iVal, bool bKeepPrevValInGroup = true, bool bPoints = false)
        {
            int iRes = 0;
            if (bPoints) iVal |= 0x80;
            for (byte iGroup = 1; iGroup < maGroups.Length; iGroup++)
            {
                for (int i = 0; i < 8; i++)
                {
                    maGroups[iGroup][i] = bKeepPrevValInGroup ? (byte)(maGroups[iGroup][i] | iVal) : iVal;
                }
                iRes = SendGroup(iGroup);
            }
            return iRes;
        }

        private int SendDigits(byte iFirstDispNr, byte[] aDigits, bool bKeepPrevValInGroup)
        {
            byte iGroup = GetGroup(iFirstDispNr);
            int iInd = GetDispNr(iFirstDispNr) - 1;
            if (!bKeepPrevValInGroup) Array.Clear(maGroups[iGroup]);
            for (int i = 0; i < aDigits.Length && iInd + i < 8; i++)
            {
                maGroups[iGroup][iInd + i] = aDigits[i];
            }
            return SendGroup(iGroup);
        }

        private int SendGroup(byte iGroup)
        {
            byte[] aPayload = new byte[10];
            aPayload[0] = iGroup;
            maGroups[iGroup].CopyTo(aPayload, 1);
            aPayload[9] = DisplaysBrightness;
            return Send(CreateTel(OutType.Displays, aPayload));
        }

        #endregion
    }
}
