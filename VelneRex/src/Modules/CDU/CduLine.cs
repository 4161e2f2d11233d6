/*
 * Keeps one display row as a list of character cells, each holding several text layers, and turns
 * it into the string that clients are sent. UpdateString and UpdateChar write one layer into the
 * cells. GetTextToPrint then picks one character per cell by layer priority and broadcasts the row
 * keyed by LogLine and Mode. When inverted text is shown, it also sends a second highlight
 * message. SendLine runs that build and keeps the result in TextToShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GartevoTCP;

namespace VelneRex.Modules.CDU
{
    public class CduLine
    {
        public int LinePos { get; set; }

        public SimDefinitions.FmcLine Line { get; set; }
        public SimDefinitions.FmcLogicLine LogLine { get; set; }

        /// <summary>
        /// Holds the mode last passed to the constructor or UpdateString; when it contains "X",
        /// GetTextToPrint reads only the X layers of every cell.
        /// </summary>
        public string Mode { get; set; }

        public string Color { get; set; }

        public string TextToShow { get; set; }

        /// <summary>
        /// Holds one cell per column, starting as 24 blanks; nothing here removes cells, so the
        /// list only grows.
        /// </summary>
        private List<CharLine> CharList { get; set; }

        /// <summary>
        /// Set by GetTextToPrint whenever a green character is shown, and cleared only by the
        /// constructor.
        /// </summary>
        public bool GreenIsActivated { get; set; }
        public bool MagentaIsActivated { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iLinePos"></param>
        /// <param name="iLine"></param>
        /// <param name="logLine"></param>
        /// <param name="sMode"></param>
        public CduLine(int iLinePos, SimDefinitions.FmcLine iLine, SimDefinitions.FmcLogicLine logLine, string sMode)
        {
            TextToShow = "";
            LinePos = iLinePos;
            Line = iLine;
            LogLine = logLine;
            Mode = sMode;
            CharList = new List<CharLine>(24);
            // Every column starts as a blank in the L layer so that UpdateChar finds an existing
            // cell for positions 0 to 23.
            for (int c = 0; c < 24; c++)
            {
                CharList.Add(new CharLine("L", c, ' '));
            }

            GreenIsActivated = false;
            MagentaIsActivated = false;
        }

        /// <summary>
        /// Update Char
        /// </summary>
        /// <param name="sMode"></param>
        /// <param name="iCharPos"></param>
        /// <param name="c"></param>
        public void UpdateChar(string sMode, int iCharPos, char c)
        {
            // A position inside the list updates that cell; a position at or past the end adds one
            // new cell at the end of the list, so it lands at index Count rather than at iCharPos.
            if (CharList.Count > iCharPos)
            {
                CharList[iCharPos].UpdateChar(sMode, iCharPos, c);
            }
            else
            {
                CharLine newChar = new CharLine(sMode, iCharPos, c);
                CharList.Add(newChar);
            }
        }

        public void UpdateString(string sMode, string sVal)
        {
            int iCharPos = 0;
            Mode = sMode;
            // the value is the whole layer: the columns past its end are blanked
            foreach (char c in sVal.PadRight(CharList.Count))
            {
                // The position counts up from 0 with each character, so a value longer than the
                // row adds cells past column 23.
                UpdateChar(sMode, iCharPos, c);
                iCharPos++;
            }
        }

        public string GetTextToPrint(SismoAsyncTcpServer oTcpServer)
        {
            bool isInverted = false;
            StringBuilder textToShow = new StringBuilder();
            // In X mode a cell shows CharLX, or CharX when CharLX is blank; otherwise the first
            // non-blank layer in the order G, M, I, S wins, falling back to L. Example: a cell
            // with G blank and M 'A' shows 'A'.
            foreach (CharLine cli in CharList)
            {
                if (this.Mode.Contains("X"))
                {
                    if (cli.CharLX != ' ')
                        textToShow.Append(cli.CharLX);
                    else
                        textToShow.Append(cli.CharX);
                }
                else
                if (cli.CharG != ' ')
                {
                    GreenIsActivated = true;
                    textToShow.Append(cli.CharG);
                }
                else if (cli.CharM != ' ')
                {
                    textToShow.Append(cli.CharM);
                }
                else if (cli.CharI != ' ')
                {
                    // Set only when the inverted layer is the one shown, so X mode, or inverted
                    // text covered by G or M, sends no highlight message.
                    isInverted = true;
                    textToShow.Append(cli.CharI);
                }
                else if (cli.CharS != ' ')
                    textToShow.Append(cli.CharS);
                else
                    textToShow.Append(cli.CharL);
            }

            // The row message has the form LogLine#Mode#text#.
            oTcpServer.SendToAllClients(this.LogLine.ToString() + "#" + this.Mode + "#" + textToShow.ToString() + "#");

            string sLine = "";
            if (isInverted)
            {
                sLine = "";
                // The highlight is measured on the inverted layer alone across every column, not
                // on the shown text.
                foreach (CharLine cli in CharList)
                {
                    sLine += cli.CharI.ToString();
                }


                int diff = 0;
                int EndSpaceLength;
                int StartSpaceLength;
                int iPos;
                int lHighlight;
                // With two inverted groups only the first is highlighted. Example: "  AB CD "
                // gives start 2, length 2, iPos 1 (all inner spaces), diff 5, end 5 - 2 - 1 = 2.
                if (sLine.Trim().Contains(" "))
                {
                    //If line have two distinct subline, we highlight only first one
                    StartSpaceLength = sLine.Length - sLine.TrimStart().Length;
                    sLine = sLine.Trim();
                    iPos = sLine.Where(f => f == ' ').Count();
                    lHighlight = sLine.Substring(0, sLine.IndexOf(' ')).Length;
                    diff = StartSpaceLength + lHighlight + iPos;
                    EndSpaceLength = sLine.Length - lHighlight - iPos;
                }
                else
                {
                    // With one group, for example "   ABC  ", this gives length 3, start 3, end 0
                    // and diff 0.
                    lHighlight = sLine.Trim().Length;
                    StartSpaceLength = sLine.Length - sLine.TrimStart().Length;
                    EndSpaceLength = 0;
                }

                oTcpServer.SendToAllClients("Highlight#" + this.LogLine.ToString() + "#" + lHighlight.ToString() + "#" + StartSpaceLength.ToString() + "#" + EndSpaceLength.ToString() + "#" + diff.ToString() + "#");
            }

            return textToShow.ToString();
        }
        public void SendLine(SismoAsyncTcpServer oTcpServer)
        {
            // Building the text also broadcasts both messages, so each call sends them again.
            TextToShow = GetTextToPrint(oTcpServer);
        }
    }
}
