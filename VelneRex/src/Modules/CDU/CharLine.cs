/*
 * Holds one character cell of a CDU screen, with a separate slot for each mode X, LX, L, S, I, M
 * and G, and every slot starts as a space. UpdateChar writes the character only into the slot that
 * matches the given mode and records that mode and position as the latest. Slots for the other
 * modes keep their earlier characters.
 */
using SimDefinitions;
using static SimDefinitions.gff;

namespace VelneRex.Modules.CDU
{
    public class CharLine
    {
        public char CharX { get; set; }
        public char CharLX { get; set; }
        public char CharL { get; set; }
        public char CharS { get; set; }
        public char CharI { get; set; }
        public char CharM { get; set; }
        public char CharG { get; set; }
        public string Mode { get; set; }
        /// <summary>
        /// Mode and Pos reflect only the most recent UpdateChar call, not the mode of every filled
        /// slot.
        /// </summary>
        public int Pos { get; set; }

        public CharLine(string sMode, int iCharPos, char c)
        {
            this.Mode = sMode;
            this.Pos = iCharPos;
            this.CharX = ' ';
            this.CharLX = ' ';
            this.CharL = ' ';
            this.CharS = ' ';
            this.CharI = ' ';
            this.CharM = ' ';
            this.CharG = ' ';
        }
        public void UpdateChar(string sMode, int iCharPos, char c)
        {
            this.Mode = sMode;
            this.Pos = iCharPos;
            // A mode that matches no case changes no slot, but Mode and Pos above are still
            // overwritten.
            switch (sMode)
            {
                case CduModes.X:
                    this.CharX = c;
                    break;
                case CduModes.LX:
                    this.CharLX = c;
                    break;
                case CduModes.L:
                    this.CharL = c;
                    break;
                case CduModes.S:
                    this.CharS = c;
                    break;
                case CduModes.I:
                    this.CharI = c;
                    break;
                case CduModes.M:
                    this.CharM = c;
                    break;
                case CduModes.G:
                    this.CharG = c;
                    break;

            }
        }
    }
}
