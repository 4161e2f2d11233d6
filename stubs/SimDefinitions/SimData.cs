// Stand-in for the maker's SimDefinitions library: the data records that the panels pass around
// (simulator values, component and panel descriptions, CDU character sizes).
namespace SimDefinitions
{
    /// <summary>
    /// One PMDG variable and its value as text.
    /// </summary>
    public class PmdgData
    {
        public PMDG_NG3_SimVar miField;
        public string msVal;
    }

    /// <summary>
    /// One SimConnect variable and its value as text.
    /// </summary>
    public class SimConnectData
    {
        public SeveralModsSimVar miField;
        public string msVal;
    }

    /// <summary>
    /// Description of a component: ID, kind and subtype, and where it is wired (boards, board
    /// connectors, module connectors, pins, ground pin).
    /// </summary>
    public struct msComponent
    {
        public CompDen ID;
        public string Function;
        public CompType TypeId;
        public string Type;
        public System.Enum SubypeId;
        public string Subtype;
        public string Module;
        public string[] BoardsDen;
        public string[] BoardConnsDen;
        public string[] ModConnsDen;
        public byte[] Pins;
        public byte GndPin;
    }

    /// <summary>
    /// Description of a panel module: denomination, version, type (a SimModType value), reference
    /// and location (a ModLoc value).
    /// </summary>
    public struct msPanel
    {
        public string Den;
        public string Ver;
        public ushort TypeId;
        public string Ref;
        public byte Loc;
    }

    /// <summary>
    /// Character sizes of a CDU row, as the CDU text names them.
    /// </summary>
    public static class CduModes
    {
        public const string X = "X";
        public const string LX = "LX";
        public const string L = "L";
        public const string S = "S";
        public const string I = "I";
        public const string M = "M";
        public const string G = "G";
    }

    /// <summary>
    /// Number helpers.
    /// </summary>
    public static class SimDefs
    {
        /// <summary>
        /// True when a and b differ by less than fEpsilon.
        /// </summary>
        public static bool ApproximatelyEqualEpsilon(float a, float b, float fEpsilon)
        {
            return System.Math.Abs(a - b) < fEpsilon;
        }
    }
}
