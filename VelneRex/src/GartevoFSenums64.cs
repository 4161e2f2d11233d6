/*
 * Declares enumerations that give names to small integer codes for display lines, gauges, board
 * data modes, module lines, locations, models and types, connection state, port types, script
 * state, panel families, simulated module kinds and client applications. All but one are stored in
 * a byte. SimModType uses ushort because its codes run past 255. Many types give several names to
 * one value. When such a value is turned back into text, .NET may return any one of those names.
 * Zero is the no-data member everywhere except OrbitXPStatus, so zero-initialized fields land on
 * it.
 */
using System;

namespace SimDefinitions
{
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

    /// <summary>
    /// NA is 0 and the rest count up to OXY_PRESS at 12. The matching gauge codes in SimModType are
    /// not these values plus a fixed offset. FLAPS 1 pairs by name with FlapsGauge 68, but VALVE 8
    /// pairs with PressValveGauge 78, while 75 is the left duct gauge.
    /// </summary>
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

    /// <summary>
    /// NoData 0 and Outs 1 take the low codes. The board-description members then jump to 252 and
    /// count on to ModuleData at 255, the byte maximum, so another implicit member after ModuleData
    /// would not compile.
    /// </summary>
    public enum MCPinps : byte
    {
        //Base modes to interpret the INPUTS from the MCP
        NoData,
        Outs,
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    /// <summary>
    /// Values match MCPinps member for member, so casting a code between the three MCP enums by
    /// number keeps the same name.
    /// </summary>
    public enum MCPdisps : byte
    {
        NoData,
        Outs,
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    /// <summary>
    /// Same layout again: NoData 0, Outs 1, then 252 to 255.
    /// </summary>
    public enum MCPouts : byte
    {
        NoData,
        Outs,
        BoardFamily = 252,
        BoardType,
        ExtBoards,
        ModuleData
    }

    /// <summary>
    /// The first seven members are implicit, 0 to 6. The explicit numbers 7 to 14 continue that
    /// sequence with no gap, so valid codes run 0 to 14.
    /// </summary>
    public enum ModLine :byte
    { 
        NA,
        ALPHA,
        BRAVO,
        CHARLIE,
        DELTA,
        ECHO,
        CUSTOM,
        ModLine_737CL = 7, ModLine_CDU_MCDU = 8, ModLine_BC_101_114 = 9, ModLine_PMDG737X = 10,
        ModLine_SAITECH737X = 11, ModLine_GARMIN1000_EFIS_RMU = 12, Virtual = 13, POINTS2 = 14
    }
    /// <summary>
    /// The base codes are NA 0, CAP 1, FO 2, L 3, R 4 and D 5. Every later name is either an alias
    /// of an existing value or one of the explicit new codes Center 6, Overhead 8, OH 18, P_8 19,
    /// MIP_C 22, MIP_R 23, Facing_Captain 24, RT_Observer_PanelLocation 32 and Pedestal 41. All
    /// other numbers in range belong to no member.
    /// </summary>
    public enum ModLoc : byte
    {
        NA,
        CAP,
        FO,
        L,
        R,
        D,
        /// <summary>
        /// An alias may name a member declared further down, such as Center, because C# resolves
        /// enum constants across the whole declaration. Enum.Parse accepts any alias and yields the
        /// shared number, so "Captain" and "CAP" both give 1.
        /// </summary>
        NONE = NA, Unknown = NA, None = Center, UNK = Center, Loc_Unknown = Center, UNKNOWN = NA, LOC_NONE = NA,
        NO_LOCATION = NA, NA1 = NA, Captain = CAP, CAPTAIN = CAP, CAPT = Center, FirstOfficer = FO,
        FIRSTOFFICER = FO, Left = L, LEFT = L, Loc_Left = L, SimMod1 = L, Right = R, RIGHT = R,
        /// <summary>
        /// Center is pinned at 6, right after D, so it collides with no base code. Many aliases
        /// here resolve to 6, among them MIP, Panels, LOC_MAIN and FlightDeck.
        /// </summary>
        Loc_Right = R, SimMod2 = R, Center = 6, CENTER = Center, CTR = Center, FwrdOfTheWing = Center,
        SimMod0 = Center, FWD_OVER = NA, FWD_Over = FWD_OVER, Overhead = 8, OVERHEAD = Overhead, PC_CENTER = NA,
        FWD_OVERHEAD = NA, FWD_Overhead = FWD_OVERHEAD, FWD_Ove = NA, DOOR_7 = NA, Fwd = NA, FWD = Fwd, seat = NA,
        RightSIdc = L, LeftSIdc = R, MIP = Center, OH = 18, P_8 = 19, FlightDeck = Center, MIP_L = Center, MIP_C = 22,
        MIP_R = 23, Facing_Captain = 24, Loc_DnR = FO, Loc_UpR = CAP, F = CAP, G = FO, LOC_FMC1 = Center,
        RT_CPT_PanelLocation = CAP, RT_FO_PanelLocation = FO, RT_Observer_PanelLocation = 32, MCP_LEFT = Center,
        LFTPD = L, RTPD = R, Panels = Center, L_UPPER_ELEC_RACK_FRONT = Center, LOC_MAIN = Center, HUDI = Center,
        Behind = Center, Pedestal = 41, AFT = Center, ModLocLanmerio = NA, BP1 = NA, Main = NA,
        ML_070_FWD_Overhead = NA, ML1 = NA, OnBoard = NA,
    }

    /// <summary>
    /// Only the values 0 to 2 exist; the named variants are aliases. A comparison against one
    /// therefore matches every other name with the same number, so ADF1 equals B737NG because both
    /// are 1.
    /// </summary>
    public enum ModModel : byte
    {
        NA,
        SINGLE,
        DUAL,
        ADF2 = DUAL, ADF1 = SINGLE, PMDG777 = DUAL, B737NG = SINGLE
    }

    /// <summary>
    /// Explicit anchors leave gaps. NA is 0, Gauge 4, Component 7 and IDC 9; Ethernet 10 and
    /// SimCard 11 follow implicitly. ArsiCard restarts at 21, giving I2C 22, Expansion 23 and
    /// Shield 24. Casting a gap number such as 5 yields a value equal to no member.
    /// </summary>
    public enum ModType : byte
    {
        NA,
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

    /// <summary>
    /// There is no no-data member here, so a zero-initialized field reads as Init. The states run
    /// from Init 0 to Exit 4.
    /// </summary>
    public enum OrbitXPStatus: byte
    {
        Init,
        Run,
        Restore,
        Disconnected,
        Exit
    }
    /// <summary>
    /// Eth is an alias of Ethernet (1), so both names compare equal.
    /// </summary>
    public enum PortType:byte
    {
        NA,
        Ethernet,
        USB,
        Eth = Ethernet
    }

    /// <summary>
    /// Unknown shares 0 with NA, so an unset field reports as either name.
    /// </summary>
    public enum RudderDir : byte
    {
        NA,
        OPT1,
        OPT2,
        OPT3,
        Unknown = NA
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

    /// <summary>
    /// The nine base members 0 to 8 have the same names and numbers as the first nine members of
    /// SimModType, so a cast by number between the two keeps the meaning for those codes. The names
    /// after CDU are aliases only and add no values.
    /// </summary>
    public enum SimModPF : byte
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
        NONE = NA, CPT_FLT_PNL_COMMANDS = MCP, AOV = AFT_Overhead, AFT_OVERHEAD = AFT_Overhead,
        BACK_OVERHEAD = AFT_Overhead, FOV = FWD_Overhead, FWD_OVERHEAD = FWD_Overhead, FOver = FWD_Overhead,
        PED = Pedestal, PEDESTAL = Pedestal
    }

    /// <summary>
    /// Explicit codes here go up to 346, so a byte cast loses the high bits; BRIGHT_PANEL 273
    /// becomes 17. The implicit block counts from NA 0 to AFTO_COMPS 65. Inserting a member inside
    /// it shifts every later implicit code and every alias that points at one.
    /// </summary>
    public enum SimModType : ushort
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
        /// <summary>
        /// D1 is 43 in the implicit count (I1 35 through I7 41, then CP 42), and D1_IDC further
        /// down reuses that same number.
        /// </summary>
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
        AFTO_COMPS,
        /// <summary>
        /// From here on, members are aliases or explicit codes. An alias may point forward to a
        /// later name, as AirspeedModule = MST does with MST = 172 below; this compiles as long as
        /// no name ends up depending on itself.
        /// </summary>
        NONE = NA, AFT_OVERHEAD = AFT_Overhead, FOver = FWD_Overhead, PED = Pedestal, MIP_Comps = MIP_COMPS,
        /// <summary>
        /// EFIS_MCP_L 66 starts the explicit run just past AFTO_COMPS 65. Codes 66 to 79 then hold
        /// the two EFIS sides and the twelve gauge codes.
        /// </summary>
        EFIS_MCP_L = 66, EFIS_Capt = EFIS_MCP_L, EFIS_MCP_R = 67, EFIS_FO = EFIS_MCP_R, FlapsGauge = 68,
        Flaps_Indicator = FlapsGauge, FLAPS_INDICATOR = FlapsGauge, HBPGauge = 69, HBP_Indicator = HBPGauge,
        HBP_INDICATOR = HBPGauge, FuelTempGauge = 70, FUEL_TEMP_Gauge = FuelTempGauge,
        FUEL_TEMP_INDICATOR = FuelTempGauge, EngineTempGauge = 71, EGT_Gauge = EngineTempGauge,
        GARTEVO_EGT_INDICATOR = EngineTempGauge, CabinClimbGauge = 72, CABIN_CLIMB_Gauge = CabinClimbGauge,
        GARTEVO_CABIN_CLIMB_INDICATOR = CabinClimbGauge, CabinDifferentialPressure = 73,
        DIFF_PRESS_Gauge = CabinDifferentialPressure,
        GARTEVO_DIFF_PRESS_INDICATOR = CabinDifferentialPressure, CabinAlt = 74, CABIN_ALT_Gauge = CabinAlt,
        GARTEVO_CABIN_ALT_INDICATOR = CabinAlt, PackPressureL = 75, DUCT_PRESS_L_Gauge = PackPressureL,
        GARTEVO_DUCT_PRESS_L_INDICATOR = PackPressureL, PackPressureR = 76,
        DUCT_PRESS_R_Gauge = PackPressureR, GARTEVO_DUCT_PRESS_R_INDICATOR = PackPressureR,
        PackTempGauge = 77, TEMP_Gauge = PackTempGauge, GARTEVO_TEMP_INDICATOR = PackTempGauge,
        PressValveGauge = 78, VALVE_Gauge = PressValveGauge, GARTEVO_VALVE_INDICATOR = PressValveGauge,
        OxyGauge = 79, OXY_PRESS_INDICATOR = OxyGauge, GARTEVO_OXY_PRESS_INDICATOR = OxyGauge,
        EFIS_Left = EFIS_MCP_L, EFIS_Right = EFIS_MCP_R, TransponderModule = DS, AirspeedModule = MST,
        AltimeterModule = AFDS, FuelModule = EDC, FuelQtyFModule = NwStSwitches, GwModule = GPWS,
        TransponderModifierModule = DSAndSWS, HdgDisplayModule = MSG, VertSpeedModule = AFDSwithSPD,
        HBPressModule = LG_AND_GEARLEVER, ISPmodule = ISFD,
        FWD_CAPTAIN_DOORL_L1 = Door_IDC, FWD_CAPTAIN_DOORS_L2 = D7_IDC, FWD_CAPTAIN_LIGHTS_L3 = Brakepressure_IDC,
        FWD_CAPTAIN_MISC_L4 = CabinPressures_IDC, FWD_CAPTAIN_DOORR_R1 = D2_IDC, FWD_CAPTAIN_DOORS_R2 = D1_IDC,
        FWD_OVERHEAD_CDU_LTS_L1 = Fctls_IDC, FWD_OVERHEAD_CDU_LTS_L2 = I2_IDC, FWD_OVERHEAD_CDU_LTS_L3 = I5_IDC,
        FWD_OVERHEAD_CDU_LTS_L4 = I4_IDC, FWD_OVERHEAD_CDU_LOWER_L5 = ICE_IDC, FWD_OVERHEAD_CDU_LOWER_L6 = Hydraulics_IDC,
        FWD_OVERHEAD_CDU_LOWER_R6 = D8_IDC, FWD_OVERHEAD_CDU_LOWER_R5 = D9_IDC, FWD_OVERHEAD_CDU_LTS_R1 = EngFire_IDC,
        FWD_OVERHEAD_CDU_LTS_R2 = D10_IDC, FWD_OVER_AC = ELEC_IDC, FWD_OVER_FUEL = Fuel_IDC, AFT_OVERHEAD_0 = LE_DEV,
        AFT_OVERHEAD_1 = ELT, AFT_OVERHEAD_2 = IRS_MODE, AFT_OVERHEAD_3 = IRS_DISP, AFT_OVERHEAD_5 = OXY,
        AFT_OVERHEAD_6 = ENGINE, AFT_OVERHEAD_7 = AFT_ACP, AFT_OVERHEAD_8 = SWT, AFT_OVERHEAD_9 = FLIGHT_REC,
        /// <summary>
        /// RadioTunningModule 122 begins a radio and pedestal block. Its explicit codes run 122 to
        /// 126 for the left side and 131 to 135 for the right, while aliases such as RAD_RM and
        /// ANTI_ICE_LIGHT map onto earlier implicit codes.
        /// </summary>
        AFT_OVERHEAD_4 = DOME, HydPressModule = CARGO_FIRE, RadioTunningModule = 122, VHF_LEFT = 123, NAV1_Left = 124,
        PEDESTAL_LIGHT_LEFT = 125, XPDRLeft = 126, AUTOPILOT_PMDG_MODULE = CAB_DOOR, AVIONICS_MODULE = ATC,
        ANTI_ICE_LIGHT = FSP, RAD_RM = WXR, RAD_RT = 131, VHF_RIGHT = 132, NAV2_Right = 133,
        PEDESTAL_LIGHT_RIGHT = 134, XPDRRight = 135, PEDESTAL_LEFT = PED_COMPS, OXY_1 = 137,
        FlapsDisplayModule = MIPCompsNG, OpsModule = 139, FuelQtyModule = 140, FLAPLEFT = CHRONO,
        FLAPRIGHT = UndergndFireLight, Brightness = CWP, FWD_OVER_BRIGHTNESS = Clock_Comps, AFT_OVER_BRIGHTNESS = AFTO_COMPS,
        FWD_Overhead_ICE_Panel = ICE_IDC, Panel = MCP, DOOR_IDC = 148, Door_IDC = DOOR_IDC, CP_IDC = CabinPressures_IDC,
        I4_Comp = I4_IDC, PC_ST_FUEL_MOD = Fuel_IDC, NAV_PANEL = I2_IDC, I5_IDC = 153, AFT_Over_p1 = Hydraulics_IDC,
        TWR_Pressurization_Panel_Door_07 = D7_IDC, ELEC_Mod = ELEC_IDC, Flight_Control = Fctls_IDC,
        SIMMOD_TYPE_IDC_REFCTLI9_PANEL = D9_IDC, D5_IDC = EngFire_IDC,
        D8_IDC = 160, FWD_Exterior_Lights_Control_Panel = Brakepressure_IDC, smt_PCU8 = Brakepressure_IDC, smt_PCU11 = D2_IDC,
        smt_PCU10 = D1_IDC, smt_PCU7 = I5_IDC, smt_PCU6 = I4_IDC, smt_PCU9 = Fuel_IDC, SIXPACK_LEFT = 168,
        SIXPACK_RIGHT = 169, DSAndSWS = 170, NwStSwitches = 171, MST = 172, MSG = 173, AFDSwithSPD = 174,
        /// <summary>
        /// MIPCompsNG = MIP_Comps, which is itself MIP_COMPS, so the alias chain still ends at
        /// implicit code 19.
        /// </summary>
        LG_AND_GEARLEVER = 175, MIPCompsNG = MIP_Comps, ISFD = 177, CHRONO = 178, UndergndFireLight = 179, CWP = CBC,
        FLARE = 181, MW = 182, LG_IDC = 183, MIP_608T = MIP_Autoflight_L, CIDU = MIP_Autoflight_R,
        MIP_608B_FLAPS = FMSPanel, NetAdapter66 = DS, MIP_608A_1 = SIXPACK_LEFT, IdleMod = MIP_Comps,
        MIP_608P = LG_IDC, MIP_608T_CDU_L = DSAndSWS, MIP_608T_EFIS = EDC, MIP_608T_EICAS = MCPPanel,
        MIP_608T_CDU_R = SIXPACK_RIGHT, MIP_608B = COCKPIT_CLOCK, MIP_VGCP = COCKPIT_CLOCK_FO,
        MIP_608D_AFT_CABIN = ISFD, FMSPanel = 198, MIP_Autoflight_L = 199, MIP_Autoflight_R = 200, COCKPIT_CLOCK = 201,
        COCKPIT_CLOCK_FO = 202, MCPPanel = 203, AFT_OVERHEAD_LE_DEV = LE_DEV, AFT_OVERHEAD_ELT = ELT,
        AFT_OVERHEAD_IRS = IRS_MODE, AFT_OVERHEAD_IRS_DISP = IRS_DISP, AFT_OVERHEAD_DOME = DOME,
        AFT_OVERHEAD_OXY = OXY, AFT_OVERHEAD_ENGINE = ENGINE, AFT_OVERHEAD_ACP = AFT_ACP, AFT_OVERHEAD_SWT = SWT,
        AFT_OVERHEAD_FLIGHT_REC = FLIGHT_REC, AFT_OVERHEAD_COMPS = AFTO_COMPS, OVERHEAD_AFT_I_B = 215,
        EFIS_BOARD = 216,
        /// <summary>
        /// This block sets explicit codes from 219 to 235. The exceptions are D1_IDC, D2_IDC and
        /// D10_IDC, which take the implicit D-codes 43, 44 and 52 instead. Many names below reach
        /// these codes through a single alias step.
        /// </summary>
        MCP_BOARD = 217, Plug_Fly = 218, CabinPressures_IDC = 219, D9_IDC = 220, Brakepressure_IDC = 221,
        Fuel_IDC = 222, I2_IDC = 223, Fctls_IDC = 224, I4_IDC = 225, ELEC_IDC = 226, D1_IDC = D1,
        D2_IDC = D2, Hydraulics_IDC = 229, EngFire_IDC = 230, ICE_IDC = 231, D7_IDC = 232, D10_IDC = D10,
        Clock_Comps = 234, D3_IDC = 235, SM_NAV2 = NAV2_Right, SM_ADF1 = XPDRLeft, SM_ACARS_FO = VHF_RIGHT,
        SM_DATALINK_FO = RAD_RT, SM_WXR = WXR, SM_TRIM = RUDDER_TRIM, SM_ACARS_CAPT = VHF_LEFT,
        SM_DATALINK_CAPT = RadioTunningModule, SM_CARGOFIRE = CARGO_FIRE, SM_FIREPANEL = FSP, SM_NAV1 = NAV1_Left,
        SM_ADF2 = XPDRRight, SM_XPDR = ATC, SM_ACP_CAPT = PEDESTAL_LIGHT_LEFT, SM_DOOR = CAB_DOOR,
        SM_FIREHANDLES = 251, SM_ACP_FO = PEDESTAL_LIGHT_RIGHT, SPM_FSP_PANEL = FSP, VHF_1_IDC = VHF_LEFT,
        VHF_2_IDC = VHF_RIGHT, CargoFire = CARGO_FIRE, _ATC = ATC, SC_ACP_CAP = PEDESTAL_LIGHT_LEFT,
        SC_ACP_FO = PEDESTAL_LIGHT_RIGHT, RT_CPT_Panel = RadioTunningModule, RT_FO_Panel = RAD_RT, ADF_CAP = XPDRLeft,
        ADF_FO = XPDRRight, T42_RudderTrim = RUDDER_TRIM, VOR = NAV1_Left, ILS = NAV2_Right, CAPCOMM = VHF_LEFT,
        FOCOMM = VHF_RIGHT, CAPVHF = RadioTunningModule, FOVHF = RAD_RT, VHFL = XPDRLeft, VHFR = XPDRRight,
        BRIGHT_PANEL = 273, CAPACP = PEDESTAL_LIGHT_LEFT, FOACP = PEDESTAL_LIGHT_RIGHT, Comps = PED_COMPS,
        PNL_LFT_COM_NAV = NAV1_Left, PNL_RGT_COM_NAV = NAV2_Right, FLIGHTREC_IDC = FLIGHT_REC, ENGINE_IDC = ENGINE,
        AFTOVERHEAD = AFTO_COMPS, AFT_OVHD_AIG_LEFT = SWT, AFT_OVHD_ANNUNCIATORS = LE_DEV, AFT_OVHD_LANDING_GEAR = ELT,
        GENERIC_OVHD_P5 = IRS_DISP, AFT_OVHD_IRS_MODE = IRS_MODE, AFT_OVHD_AIG_RIGHT = FLIGHT_REC, GENERIC = AFT_ACP,
        AFT_OVHD_ENGINE = ENGINE, GENERIC_OVHD_P70 = DOME, AFT_OVHD_WHEEL_WELL = OXY, AFT_OVHD_MISC = AFTO_COMPS,
        AFT_OVHD_STATUS = 293, AFT_ACP_IDC = AFT_ACP, IDC_IRS = IRS_MODE, _932 = IRS_DISP, LE_DEV_IDC = LE_DEV,
        IDC_SWT = SWT,
        /// <summary>
        /// From here to the end, only CABIN_PRESSURE_PANEL 342 and APU_PANEL_INT_LTS 346 add new
        /// codes. Every other name maps onto an existing code, so SIM_CARD_DISPLAY_1, DIG_IN64BIT
        /// and SimMCP737 are all ELEC_IDC, 226.
        /// </summary>
        SIM_MOD_BIP = Fctls_IDC, SIM_MOD_CDIP = I5_IDC, SIM_MOD_SEG7 = CabinPressures_IDC, SIM_MOD_LOG = EngFire_IDC, SIM_MOD_IP = ICE_IDC,
        Sim60 = ICE_IDC, Sim64 = D10_IDC, Sim63 = D9_IDC, Sim54 = CabinPressures_IDC, Sim49 = Fctls_IDC, FWD_OVH_737_R_IND_LTS = EngFire_IDC,
        FWD_OVH_737_L_IND_LTS = Hydraulics_IDC, FWD_OVH_737_C_IND_LTS = D8_IDC, FWD_OVH_737_C_OTHERS = D7_IDC,
        FWD_OVH_737_L_SC_EICAS_DISPLAY = I2_IDC, FWD_OVH_737_L_OTHERS = ELEC_IDC, SimMCP737 = ELEC_IDC, SimMCP737_2 = D7_IDC,
        StdModID_740_PB_AP_MachTMC_LH_Test = ICE_IDC, StdModID_740_PB_AP_MachTMC_RH_Test = D9_IDC,
        StdModID_737_Ther_DISCH_OverHeat = EngFire_IDC, StdModID_733_Ther_MainGear = CabinPressures_IDC,
        StdModID_732_Ther_Flaps = ELEC_IDC, StdModID_731_Ther_NWheel = I5_IDC,
        StdModID_729_Engine_LH_Ther_Fire = Fctls_IDC, StdModID_734_Ther_EngineFire = Hydraulics_IDC, ADG406__4096 = I4_IDC,
        ADG406_MM4 = Hydraulics_IDC, ADG406_MM5 = D8_IDC, ADG406_MM1 = Fuel_IDC, ADG406_MM2 = Door_IDC, HC4067__64 = Clock_Comps,
        DIG_IN128BIT = Fuel_IDC, DIG_IN4BIT = I2_IDC, DIG_IN8BIT = Fctls_IDC, DIG_IN16BIT = I4_IDC, DIG_IN32BIT = I5_IDC,
        DIG_IN64BIT = ELEC_IDC, SIM_CARD_DISPLAY_1 = ELEC_IDC, SIM_CARD_DISPLAY_2 = D7_IDC, SIM_CARD_FWDO_1 = D8_IDC,
        SIM_CARD_FWDO_2 = D9_IDC, SIM_CARD_FWDO_3 = D10_IDC, SIM_CARD_LED_DECK_1 = EngFire_IDC, SIM_CARD_LED_DECK_2 = ICE_IDC,
        SIM_CARD_FCU03 = CabinPressures_IDC, SIM_CARD_FCU01 = I4_IDC, FORWARD_OVERHEAD = D7_IDC, CABIN_PRESSURE_PANEL = 342,
        FWD_OVTEST = D1_IDC, FWD_OVTEST_RIGHT = D2_IDC, FIRE_HANDLE_PANEL = Hydraulics_IDC, APU_PANEL_INT_LTS = 346,
        FIRE_BELL_CUTOUT_PANEL = Brakepressure_IDC, LDG_LIGHTS_RETRACT = Fuel_IDC, M_74HC541 = I4_IDC, M_BACKLIGHT_FWD3 = Clock_Comps,
        M_ANNUNC_FWD3B = Fuel_IDC, M_ANNUNC_FWD6 = D8_IDC, M_ANNUNC_FWD3C = Door_IDC, M_BACKLIGHT_FWD6 = Brakepressure_IDC
    }

    /// <summary>
    /// The base codes run NA 0, Albatross 1 and OrbitXP 2, then explicit values from XPL 3 up to
    /// SismoConnectorApp 13 with no gap. Every other name is an alias of one of these, so several
    /// names compare equal, for example SismoAppNA and NA at 0.
    /// </summary>
    public enum GartevoApp: byte
    {
        NA,
        Albatross,
        OrbitXP,
        SismoAppNA = NA, SismoAlbatrossAPP = Albatross, XPL = 3, XPlane11 = XPL, XPLANE = XPL, XPlane = XPL,
        SIMMODCONFIG = XPL, FS2020 = 4, XPlane10 = FS2020, FS2020_SIM = FS2020,
        SERVICEMODAPP_FS2020 = FS2020, Desktop = 5, GartevoStudio = 6, FSUIPC = 7, DDC = 8, IFlyClient = 9,
        GartevoFlight737 = 10, FSX_P3D_LINE_737 = 11, SismoLinkAPP = 12, SismoConnectorApp = 13
    }
}
