// Stand-in for the maker's SimDefinitions library: the board driver's enums. Values follow the
// telegrams of the SimCards driver (board ID in byte 2, output type in byte 3, input source in
// byte 4, presence bit order in byte 5); names that mean the same board or connector share a value.
namespace SimDefinitions
{
    /// <summary>
    /// Board IDs: 0 the mother, 1/2 the output daughters, 3 servos, 4/5 the display daughters,
    /// 6/7 the input daughters, 8/9 analog in/out, 10 configuration.
    /// </summary>
    public enum SimCardBoardID : byte
    {
        NONE = 0, SCMB = 0, MOTHER = 0, ID0 = 0, D0 = DV3, pnlMCP = 0,
        ID1 = 1, ID1_Dig_Out_1 = 1, DIG_OUTS_01 = 1, DIO_SIO_P1 = 1, Daughter1 = 1, DV3 = 1, DigIn_DS = 1, DO_GROUP_A_01 = 1,
        ID2 = 2, ID2_Dig_Out_2 = 2, DIG_OUTS_02 = 2, DV4 = 2, DigOut_DS = 2,
        ID3 = 3, SERVOS = 3, SRV = 3, Servo_DS = 3, ServosDaughter = 3, ID001 = 3,
        ID4 = 4, ID4_Dispos_1 = 4, DISPLAYS_01 = 4, DY1 = 4, DigDisp_DS = 4,
        ID5 = 5, ID5_Dispos_2 = 5, DISPLAYS_02 = 5, DY2 = 5, Inputs_DS = 5, D5 = DV1,
        ID6_Dig_In_1 = 6, InputBoard1 = 6, DV1 = 6, SysInit6 = 6, DO_DIO_P6 = 6, D6 = DV2, DIGITAL_INPUTS_01 = 6,
        ID7_Dig_In_2 = 7, InputBoard2 = 7, DV2 = 7, ID_IDC_7 = 7, DigInputs_105 = 7, DIGITAL_INPUTS_02 = 7, IDC_COL14_DIGINPUT_024 = 7,
        ADC = 8, ANALOG = 8, AnaIn_DS = 8,
        AnaOut_DS = 9,
        Conf_DS = 10
    }

    /// <summary>
    /// Mother board connectors: two of 32 inputs, two of 32 outputs, two of 32 displays and the
    /// analog terminal blocks. The panels' wiring names stand for the same connectors: the first and
    /// second connector of an input (DI) or output (DO) wiring method, placeholders that are
    /// overwritten before use are Unknown.
    /// </summary>
    public enum BoardConnID : byte
    {
        Unknown = 0, P0 = 0, bc_J03 = 0, NULL = 0, X01 = 0,
        DI1 = 1, InputBoard1 = 1, Backp_SW0 = 1, Mother_Conct_1 = 1, P1 = 1, bc_J04 = 1, Fbrd1 = 1, Connector1 = 1, J19 = 1, X02 = 1, CN1 = 1,
        DI2 = 2, InputBoard2 = 2, Backp_SW1 = 2, Mother_Conct_2 = 2, P2 = 2, bc_J05 = 2, Fbrd2 = 2, Connector2 = 2, J17 = 2, X03 = 2, CN2 = 2,
        DO1 = 3, OutputBoard1 = 3, Backp_Out0 = 3, Mother_Conct_3 = 3, P3 = 3, SIMCARDCONN3 = 3, H = 3, BDConn03_64x64 = 3, OD01 = 3,
        DO2 = 4, Backp_Out1 = 4, Mother_Conct_4 = 4, P4 = 4, SIMCARDCONN4 = 4, I = 4, BDConn04_64x64 = 4, OD02 = 4,
        DY1 = 5, CN6 = 5,
        DY2 = 6, CN7 = 6,
        TADC = 7
    }

    public enum BoardConnType : byte
    {
        DB9,
        TERMINAL
    }

    /// <summary>
    /// Telegram byte 3 of a telegram to a board.
    /// </summary>
    public enum OutType : byte
    {
        DigOut = 1,
        Displays = 2,
        Servos = 3,
        Backlight = 4
    }

    /// <summary>
    /// Telegram byte 4 of a telegram from a board: the board that sends it.
    /// </summary>
    public enum InputsSource : byte
    {
        SCMB = 0,
        Dig64IDaughter1 = 6,
        Dig64IDaughter2 = 7,
        ADC11Daughter = 8
    }

    /// <summary>
    /// Bit index of each daughter in the presence byte (telegram byte 5).
    /// </summary>
    public enum DaughterPos : byte
    {
        DV1,
        DV2,
        DV3,
        DV4,
        ADC,
        SRV
    }

    /// <summary>
    /// Groups of eight displays; the value is the group number of the display telegram.
    /// </summary>
    public enum SimCardDispGroup : byte
    {
        G1 = 1,
        G2,
        G3,
        G4
    }

    /// <summary>
    /// Simulator band of a board, from its host port.
    /// </summary>
    public enum GartevoSim : byte
    {
        TYPE_ALL = 0, None = 0,
        Polaris = 1, FlightSimMaster = 1,
        SimRonja1 = 2, FlightSimSlave = 2,
        SimRonja2 = 3, PlaneSimulator = 3
    }

    /// <summary>
    /// Servo number on a servo daughter; the value is the servo index of the servo telegram.
    /// </summary>
    public enum ServoNo : byte
    {
        Servo01 = 1, Servo1 = 1, T1 = 1, S01 = 1, SERVO1 = 1, MAIN = 1, ID001 = 1,
        Servo02 = 2, T2 = 2, S02 = 2, SERVO2 = 2,
        Servo03 = 3, S03 = 3,
        Servo04 = 4, S04 = 4,
        Servo05 = 5, S05 = 5,
        Servo06 = 6, S06 = 6,
        Servo07 = 7, S07 = 7,
        Servo08 = 8, S08 = 8,
        Servo11 = 11, S11 = 11
    }
}
