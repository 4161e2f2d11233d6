using System;

namespace SimDefinitions
{
    /// <summary>
    /// Zero is the "no data" value, so a default FMCLine reads as NN.
    /// </summary>
    public enum FMCLine : byte
    {
        NN, //in case no data available
        Line00_L,
        Line00_S,
        Line01_L,
        Line01_M,
        Line01_S,
        Line01_X,
        Line02_L,
        Line02_M,
        Line02_S,
        Line02_X,
        Line03_L,
        Line03_M,
        Line03_S,
        Line03_X,
        Line04_L,
        Line04_M,
        Line04_X,
        Line05_L,
        Line05_M,
        Line05_X,
        Line06_L,
        Line06_M,
        Line06_X,
        LineEntry
    }

    public enum GaugeType:byte
    {
        NA, //in case no data available
        FLAPS,
        HBP, 
        FUEL_TEMP,
        EGT,
        CABIN_CLIMB,
        DIFF_PRESS,
        CABIN_ALT,
        VALVE,
        DUCT_PRESS_L,
        DUCT_PRESS_R,
        TEMP,
        OXY_PRESS
    }

    public enum MCPinps : byte
    {
        //Base modes to interpret the INPUTS from the MCP
        NoData,
        Outs,
        /// <summary>
        /// Values from 252 up are set explicitly so that the mode codes stay apart from the low
        /// codes; BoardType, ExtBoards and ModuleData follow as 253, 254 and 255, which fills the
        /// byte range.
        /// </summary>
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    public enum MCPdisps : byte
    {
        NoData,
        Outs,
        /// <summary>
        /// This uses the same numbering as MCPinps, 252 to 255 for the four board and module codes,
        /// so a code read as either enum has the same meaning.
        /// </summary>
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    public enum MCPouts : byte
    {
        NoData,
        Outs,
        /// <summary>
        /// This is the same 252 to 255 layout as MCPinps and MCPdisps, so the three enums stay
        /// numerically interchangeable.
        /// </summary>
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    public enum ModLine :byte
    { 
        NA,
        ALPHA,
        BRAVO,
        CHARLIE,
        DELTA,
        ECHO,
        CUSTOM
    }
    public enum ModLoc : byte
    {
        NA,
        CAP,
        FO,
        L,
        R,
        D
    }

    public enum ModModel : byte
    {
        NA,
        SINGLE,
        DUAL
    }

    public enum ModType : byte
    {
        NA,
        /// <summary>
        /// The numbering has gaps on purpose, so each member keeps its stated code. Ethernet and
        /// SimCard take 10 and 11 after IDC, and I2C, Expansion and Shield take 22 to 24 after
        /// ArsiCard.
        /// </summary>
        Gauge = 4,
        Component = 7,
        IDC = 9,
        Ethernet,
        SimCard,
        ArsiCard = 21,
        I2C,
        Expansion,
        Shield
    }

    public enum OrbitXPStatus: byte
    {
        Init,
        Run,
        Restore,
        Disconnected,
        Exit
    }
    public enum PortType:byte
    {
        NA,
        Ethernet,
        USB
    }

    public enum RudderDir : byte
    {
        NA,
        OPT1,
        OPT2,
        OPT3
    }

    public enum ScriptState : byte
    {
        NN,
        Valid,
        Blocked,
        Obsolete
    }

    public enum ScriptStatus : byte
    {
        NN,
        Stopped,
        Running
    }

    public enum SimModPF : byte
    { 
        /// <summary>
        /// These members match the first nine SimModType members by value, MCP = 1 through CDU = 8,
        /// so converting a value between the two enums keeps its meaning.
        /// </summary>
        NA,
        MCP,
        EFIS,
        MIP,
        AFT_Overhead,
        FWD_Overhead,
        Pedestal,
        Throttle,
        CDU
    }

    public enum SimModType : byte
    {
        NA,
        MCP,
        EFIS,
        MIP,
        AFT_Overhead,
        FWD_Overhead,
        Pedestal,
        Throttle,
        CDU,
        DS,
        EDC,
        NWS,
        FOBC,
        GPWS,
        BALC,
        CBC,
        SixPack,
        AFDS,
        LG,
        MIP_COMPS,
        VHF,
        RT,
        NAV,
        ADF,
        SELCAL,
        CARGO_FIRE,
        WXR,
        ATC,
        ACP,
        BRIGHTPAN,
        RUDDER_TRIM,
        CAB_DOOR,
        FSP,
        PED_COMPS,
        BP,
        I1,
        I2,
        I3,
        I4,
        I5,
        I6,
        I7,
        CP,
        D1,
        D2,
        D3,
        D4,
        D5,
        D6,
        D7,
        D8,
        D9,
        D10,
        FWDO_COMPS,
        LE_DEV,
        ELT,
        IRS_MODE,
        IRS_DISP,
        DOME,
        OXY,
        ENGINE,
        AFT_ACP,
        SWT,
        FLIGHT_REC,
        ELEV_JAM,
        AFTO_COMPS
    }

    public enum GartevoApp: byte
    {
        NA,
        Albatross,
        OrbitXP
    }
}
