/*
 * Turns IFly panel data into hardware values. It builds IFlyPanelCommand objects by looking up
 * IFlyCommand enum members from text, and maps raw simulator byte codes to characters, lamp states
 * and display strings.
 */
using System;
using System.Linq;
using SimDefinitions.IFly;

namespace VelneRex.IFly
{
    public static class IFlyMapping
    {
        public static IFlyPanelCommand Create(string prefix, string suffix, double value = 0, bool maintained = false)
        {
            // The enum name is "KEY_COMMAND_" plus prefix plus suffix; Enum.Parse throws
            // ArgumentException when no IFlyCommand member has that name.
            return new IFlyPanelCommand
            {
                Command = (IFlyCommand)Enum.Parse(typeof(IFlyCommand), "KEY_COMMAND_" + prefix + suffix),
                Value2 = value,
                Maintained = maintained
            };
        }

        public static IFlyPanelCommand Command(string name, double value = 0, bool maintained = false, double value3 = 0)
        {
            IFlyPanelCommand command = Create("", name, value, maintained);
            command.Value3 = value3;
            return command;
        }

        public static IFlyPanelCommand MomentaryPosition(string name, int value)
        {
            // Only position 1 is maintained. Any other position, e.g. 2, is sent unmaintained,
            // with ReconnectState holding a maintained position-1 command.
            IFlyPanelCommand command = Command(name, value, value == 1);
            if (value != 1)
                command.ReconnectState = Command(name, 1, true);
            return command;
        }

        public static char Digit(byte value)
        {
            return value > 9 ? ' ' : (char)('0' + value);
        }

        public static char Symbol(byte value)
        {
            switch (value)
            {
                case 13: return '8';
                case 12: return '+';
                case 11: return '-';
                case 10: return 'A';
                default: return Digit(value);
            }
        }

        public static bool ButtonLight(byte value)
        {
            // True for 1, 2, 4 and 5; false for 0, 3 and anything above 5.
            return value <= 5 && value % 3 != 0;
        }

        public static bool Lamp(byte value)
        {
            return value == 1 || value == 2;
        }

        public static string Digits(params byte[] values)
        {
            return new string(Array.ConvertAll(values, Digit));
        }

        public static byte Side(byte[] values, int side)
        {
            // Gives 0 unless the array has exactly two entries; side must then be 0 or 1.
            return values != null && values.Length == 2 ? values[side] : (byte)0;
        }

        public static byte ArrayValue(byte[] values, int index)
        {
            return values != null && (values.Length == 2 || values.Length == 3) && index >= 0 && index < values.Length ? values[index] : (byte)0;
        }

        public static bool CombinedLamp(byte value)
        {
            // True for 1, 2, 4, 5, 7, 8, 10 and 11.
            return value <= 11 && value % 3 != 0;
        }

        public static string AsciiDisplay(byte[] text, int start, int count)
        {
            // Only a 24-byte buffer is read; any other input gives count blanks.
            if (text == null || text.Length != 24 || start < 0 || start + count > text.Length)
                return new string(' ', count);
            // Byte 42 shows as '8'; space, '-', digits and uppercase letters pass through, and
            // other bytes become blanks, e.g. 65 66 42 63 gives "AB8 ".
            return new string(new System.ArraySegment<byte>(text, start, count).ToArray().Select(b =>
                b == 42 ? '8' : b == 32 || b == 45 || b >= 48 && b <= 57 || b >= 65 && b <= 90 ? (char)b : ' ').ToArray());
        }

        public static void DisplayGroup(SimDefinitions.CompDen id, string text, Action<SimDefinitions.CompDen, string, short> display, short point = 0)
        {
            display(id, text, point);
            for (int i = 0; i < text.Length; i++)
            {
                SimDefinitions.CompDen child;
                // Children are named id plus the position counted from the right, so "123" sends
                // '3' to id0 and '1' to id2. A point of 2 flags only the second character, and
                // child names absent from CompDen are skipped.
                if (Enum.TryParse(id + (text.Length - 1 - i).ToString(), out child))
                    display(child, text[i].ToString(), (short)(point == i + 1 ? 1 : 0));
            }
        }
    }
}
