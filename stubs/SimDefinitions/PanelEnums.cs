// Stand-in for the maker's SimDefinitions library: enums of the panels (displays, pots, radios, CDU rows) and of the
// simulator links (PMDG events and variables, SimConnect variables).
namespace SimDefinitions
{
    /// <summary>
    /// Display numbers of a board: 1..16 on connector CN6 (up to OVS_4), 17..32 on CN7. The panel
    /// names give the first display of a group, counted from its first pin (pins 11.. and 31.. of a
    /// connector hold displays 1.. and 9..).
    /// </summary>
    public enum Display : byte
    {
        Disp1 = 1, MCP_CourseL = Disp1, SEVEN_SEGMENT_DISPLAY_0 = Disp1, _7SEG_01 = Disp1, ALTIMETER_NO_1 = Disp1, ISIS_IAS_GS = Disp17,
        Disp2 = 2, SEVEN_SEGMENT_DISPLAY_1 = Disp2, _7SEG_02 = Disp2, ALTIMETER_NO_1_LEFT = Disp2, ISIS_IAS_GS_LEFT = Disp18,
        Disp3 = 3, SEVEN_SEGMENT_DISPLAY_2 = Disp3, ISIS_IAS_GS_RIGHT = Disp19,
        Disp4 = 4, MCP_IasMach = Disp4, SEVEN_SEGMENT_DISPLAY_3 = Disp4, _7SEG_04 = Disp4, ALTIMETER_NO_2 = Disp4, ISIS_IAS_GS_L_LEFT = Disp20,
        Disp5 = 5, SEVEN_SEGMENT_DISPLAY_4 = Disp5, _7SEG_05 = Disp5, ALTIMETER_NO_2_LEFT = Disp5, ISIS_IAS_GS_R_RIGHT = Disp21,
        Disp6 = 6, SEVEN_SEGMENT_DISPLAY_5 = Disp6, _7SEG_06 = Disp6, ALTIMETER_NO_2_RIGHT = Disp6,
        Disp7 = 7, MCP_IasMachFlag = Disp7, SEVEN_SEGMENT_DISPLAY_6 = Disp7, _7SEG_07 = Disp7, ALTIMETER_BARO = Disp7,
        Disp8 = 8,
        Disp9 = 9, MCP_Heading = Disp9, SEVEN_SEGMENT_DISPLAY_8 = Disp9, _7SEG_09 = Disp9, RUDDER_TRIM = Disp9, ISIS_TAS_TIMER = Disp25,
        Disp10 = 10, SEVEN_SEGMENT_DISPLAY_9 = Disp10, _7SEG_10 = Disp10, RUDDER_TRIM_LEFT = Disp10, ISIS_TAS_TIMER_LEFT = Disp26,
        Disp11 = 11, SEVEN_SEGMENT_DISPLAY_10 = Disp11, _7SEG_11 = Disp11, GEAR_LED_NOSE = Disp11, ISIS_TAS_TIMER_RIGHT = Disp27,
        Disp12 = 12, MCP_Altitude = Disp12, SEVEN_SEGMENT_DISPLAY_11 = Disp12, _7SEG_12 = Disp12, GEAR_LED_NOSE_LEFT = Disp12, ISIS_TAS_TIMER_L_LEFT = Disp28,
        Disp13 = 13, SEVEN_SEGMENT_DISPLAY_12 = Disp13, _7SEG_13 = Disp13, GEAR_LED_RIGHT = Disp13, ISIS_TAS_TIMER_R_RIGHT = Disp29,
        Disp14 = 14, SEVEN_SEGMENT_DISPLAY_13 = Disp14, _7SEG_14 = Disp14, GEAR_LED_RIGHT_LEFT = Disp14,
        Disp15 = 15, _7SEG_15 = Disp15, GEAR_LED_RIGHT_RIGHT = Disp15,
        Disp16 = 16, OVS_4 = Disp16,
        Disp17 = 17, MCP_VertSpeed = Disp17, _7SEG_17 = Disp17,
        Disp18 = 18, _7SEG_18 = Disp18,
        Disp19 = 19, _7SEG_19 = Disp19,
        Disp20 = 20, _7SEG_20 = Disp20,
        Disp21 = 21, _7SEG_21 = Disp21,
        Disp22 = 22, MCP_CourseR = Disp22,
        Disp23 = 23,
        Disp24 = 24,
        Disp25 = 25, _7SEG_25 = Disp25,
        Disp26 = 26, _7SEG_26 = Disp26,
        Disp27 = 27, _7SEG_27 = Disp27,
        Disp28 = 28, _7SEG_28 = Disp28,
        Disp29 = 29, _7SEG_29 = Disp29,
        Disp30 = 30,
        Disp31 = 31,
        Disp32 = 32
    }

    /// <summary>
    /// Analog channel: the value is the byte offset of the channel in the analog data (GetPotVal).
    /// </summary>
    public enum Pot : byte
    {
        Pot0 = 0, Adc0 = Pot0, BRIGHTNESS_1 = Pot0, POT_BRIGHT_CIRCUIT_BREAKERS = Pot0, RUDDER_TRIM = Pot0, Pot_Pin1 = Pot0,
        Pot2 = 2, Adc2 = Pot2, BRIGHTNESS_2 = Pot2, POT_BRIGHT_EMER = Pot2,
        Pot4 = 4, Adc4 = Pot4, BRIGHTNESS_3 = Pot4, Pot_AUTO = Pot4,
        Pot6 = 6, Adc6 = Pot6, BRIGHTNESS_4 = Pot6, Pot_NNCL = Pot6,
        Pot8 = 8, Adc8 = Pot8, BRIGHTNESS_5 = Pot8, Pot_TERO = Pot8
    }

    public enum CommType : byte
    {
        ACARS,
        Datalink,
        JACK,
        ARINC = ACARS,
        VHF = Datalink
    }

    /// <summary>
    /// CDU display rows; the value is the row index (Line0..Line13, then the entry line).
    /// </summary>
    public enum FmcLine : byte
    {
        Line0 = 0,
        Line1 = 1,
        Line2 = 2,
        Line3 = 3,
        Line4 = 4,
        Line5 = 5,
        Line6 = 6,
        Line7 = 7,
        Line8 = 8,
        Line9 = 9,
        Line10 = 10,
        Line11 = 11,
        Line12 = 12,
        Line13 = 13,
        Line_entry = 14,
        NA = 255
    }

    /// <summary>
    /// Pairs of CDU rows; the name goes on the wire to the CDU clients.
    /// </summary>
    public enum FmcLogicLine : byte
    {
        Line0 = 0,
        Line1 = 1,
        Line2 = 2,
        Line3 = 3,
        Line4 = 4,
        Line5 = 5,
        Line6 = 6,
        Line7 = 7
    }

    /// <summary>
    /// Audio control panel channels as bits of a mask; the receiver and volume names of a channel share its bit.
    /// </summary>
    [System.Flags]
    public enum ACP_SEL_RECV : uint
    {
        VOL_VHF1 = 0x1, RECEIVER_VOR1 = VOL_VHF1,
        VOL_VHF2 = 0x2, RECEIVER_VOR2 = VOL_VHF2,
        VOL_VHF3 = 0x4, RECEIVER_VOR3 = VOL_VHF3,
        VOL_HF1 = 0x8, RECEIVER_HF1 = VOL_HF1,
        VOL_HF2 = 0x10, RECEIVER_HF2 = VOL_HF2,
        VOL_FLT = 0x20, RECEIVER_FLT = VOL_FLT,
        VOL_SVC = 0x40, RECEIVER_SVC = VOL_SVC,
        VOL_PA = 0x80, RECEIVER_PA = VOL_PA,
        VOL_NAV1 = 0x100, RECEIVER_NAV1 = VOL_NAV1,
        VOL_NAV2 = 0x200, RECEIVER_NAV2 = VOL_NAV2,
        VOL_ADF1 = 0x400, RECEIVER_ADF1 = VOL_ADF1,
        VOL_ADF2 = 0x800, RECEIVER_ADF2 = VOL_ADF2,
        VOL_MKR = 0x1000, RECEIVER_MKR = VOL_MKR,
        VOL_SPKR = 0x2000, RECEIVER_SPKR = VOL_SPKR
    }

    /// <summary>
    /// Mouse flags sent as the value of a PMDG click event: left press and left release.
    /// </summary>
    public enum PMDGevar : uint
    {
        MOUSE_FLAG_LEFTSINGLE = 0x20000000,
        MOUSE_FLAG_LEFTRELEASE = 0x20000
    }

    public enum MOUSE_FLAG : uint
    {
        MOUSE_FLAG_LEFTSINGLE = 0x20000000,
        MOUSE_FLAG_LEFTRELEASE = 0x20000
    }

    public enum Pushbutton_Event_Param : uint
    {
        PUSHBUTTON_PRESS = 0x20000000,
        PUSHBUTTON_RELEASE = 0x20000
    }

    /// <summary>
    /// Value of a two-position PMDG switch event.
    /// </summary>
    public enum TOGGLE_STATE_2POS : uint
    {
        TOGGLE_POS_1 = 0,
        TOGGLE_POS_2 = 1
    }

    /// <summary>
    /// Value of the PMDG rudder trim knob event: left, neutral, right.
    /// </summary>
    public enum SD_RUDDER_TRIM : uint
    {
        PMDG_NG3_Rudder_Trim_LEFT = 0,
        PMDG_NG3_Rudder_Trim_OFF = 1,
        PMDG_NG3_Rudder_Trim_RIGHT = 2
    }

    public enum DispNo : byte
    {
    }

    /// <summary>
    /// SimConnect variables read by the radio panels.
    /// </summary>
    public enum SeveralModsSimVar
    {
        COMACTIVEFREQ1,
        COMACTIVEFREQ2,
        COMSTANDBYFREQ1,
        COMSTANDBYFREQ2,
        COM1STATUS,
        COM2STATUS,
        COM3STATUS,
        TRANSPONDER_CODE_BCO16,
        VHF1ActiveFreqHz833,
        VHF2ActiveFreqHz833,
        VHF3ActiveFreqHz833,
        VHF1StandbyFreqHz833,
        VHF2StandbyFreqHz833,
        VHF3StandbyFreqHz833,
        ADF_ACTIVE_FREQUENCY,
        ADF2_ACTIVE_FREQUENCY,
        ADF_STANDBY_FREQUENCY,
        ADF2_STANDBY_FREQUENCY,
        MODEL_ELECTRIC_ADF1_ON,
        MODEL_ELECTRIC_ADF2_ON,
        RUDDER_TRIM_PCT,
        NAV_1_ACT_FREQ,
        NAV_2_ACT_FREQ,
        NAV_1_STB_FREQ,
        NAV_2_STB_FREQ,
        NAV_1_AVAILABLE,
        NAV_2_AVAILABLE
    }

    public enum SimConnectEvent
    {
    }
}
