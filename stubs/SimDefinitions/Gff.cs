// Stand-in for the maker's SimDefinitions library: gff, the reader of flat KEY=VALUE
// configuration lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SimDefinitions
{
    /// <summary>
    /// Reads fields from configuration lines. The first line whose text before '=' equals the key
    /// (trimmed, case-sensitive) gives the value, trimmed and without surrounding quotes (\" inside
    /// becomes "). Blank lines and lines starting with ';', '#' or '[' are skipped. A missing key
    /// gives false, an empty array or null.
    /// </summary>
    public static class gff
    {
        #region Field readers
        public static bool TryReadField(List<string> lLines, string sKey, out string sValue)
        {
            sValue = null;
            if (lLines == null || string.IsNullOrEmpty(sKey))
                return false;

            foreach (string sRaw in lLines)
            {
                string sLine = sRaw?.Trim();
                if (string.IsNullOrEmpty(sLine) || sLine[0] == ';' || sLine[0] == '#' || sLine[0] == '[')
                    continue;

                int iSep = sLine.IndexOf('=');
                if (iSep < 0 || sLine.Substring(0, iSep).Trim() != sKey)
                    continue;

                sValue = sLine.Substring(iSep + 1).Trim();
                if (sValue.Length >= 2 && sValue[0] == '"' && sValue[sValue.Length - 1] == '"')
                    sValue = sValue.Substring(1, sValue.Length - 2).Replace("\\\"", "\"");
                return true;
            }

            return false;
        }

        public static bool TryReadInt32(List<string> lLines, string sKey, out int iValue)
        {
            iValue = 0;
            return TryReadField(lLines, sKey, out string sValue)
                && int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
        }

        public static bool TryReadByte(List<string> lLines, string sKey, out byte iValue)
        {
            iValue = 0;
            return TryReadField(lLines, sKey, out string sValue)
                && byte.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
        }

        /// <summary>
        /// Accepts True/False, 1/0, Yes/No and On/Off, in any case.
        /// </summary>
        public static bool TryReadBoolean(List<string> lLines, string sKey, out bool bValue)
        {
            bValue = false;
            if (!TryReadField(lLines, sKey, out string sValue))
                return false;

            switch (sValue.ToLowerInvariant())
            {
                case "true": case "1": case "yes": case "on":
                    bValue = true;
                    return true;
                case "false": case "0": case "no": case "off":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Splits the value at cSep and trims each entry; empty entries are kept.
        /// </summary>
        public static string[] ReadArrays(List<string> lLines, string sKey, char cSep)
        {
            if (!TryReadField(lLines, sKey, out string sValue))
                return new string[0];

            return Array.ConvertAll(sValue.Split(cSep), s => s.Trim());
        }

        /// <summary>
        /// Reads sKey from the file sFile in the user's configuration folder for sApp
        /// (~/.config/sApp/sFile). Returns null when the file or the key is missing.
        /// </summary>
        public static string ReadFromUserFolder(string sApp, string sFile, string sKey)
        {
            string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), sApp, sFile);
            if (!File.Exists(sPath))
                return null;

            return TryReadField(new List<string>(File.ReadAllLines(sPath)), sKey, out string sValue) ? sValue : null;
        }
        #endregion
    }
}
