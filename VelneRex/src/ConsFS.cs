/*
 * Declares one static class that holds only public string constants. These are two model labels
 * and a list of panel names, then control, lamp, switch and display names grouped by cockpit area,
 * ending with single digits, letters and multi-word key labels. There is no logic, no mutable
 * state and no call order to respect; every member is a compile-time literal. C# copies a const's
 * value into each assembly that references it, so a change here reaches those assemblies only
 * after they are rebuilt. Some names share one text (BANK and BANK_ANGLE), so matching on the
 * string cannot tell them apart.
 */
using System;
using GartevoComponents;
using XPGartevoConnector;

namespace VelneRex
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited, and members are read as
    /// ConsFS.Name. Every value is a literal, so any of them can serve as a switch case label or an
    /// attribute argument, which non-const fields cannot.
    /// </summary>
    public static  class ConsFS
    {
        /// <summary>
        /// The two model labels differ in punctuation as well as suffix: the first joins its suffix
        /// with a hyphen, the second with a space. Comparison with == or string.Equals is ordinal
        /// and case-sensitive, so a string matches only if it has exactly this spelling, separator
        /// included.
        /// </summary>
        public const String B737NG = "Boeing 737-NG";
        public const String B737MAX = "Boeing 737 MAX";
        /// <summary>
        /// Panel names start here, and their text follows no single pattern. Most are plain words,
        /// FWD_OVER and AFT_OVER hold mixed case with an underscore, and CAP_DS contains a space.
        /// The identifier is therefore no guide to the exact text, and any new entry should be
        /// checked against the literal rather than the name.
        /// </summary>
        public const String MCP = "MCP";
        public const String PEDESTAL = "Pedestal";
        public const String MIP = "MIP";
        public const String FWD_OVER = "FWD_Overhead";
        public const String AFT_OVER = "AFT_Overhead";
        public const String CDU = "CDU";
        public const String EFIS = "EFIS";
        public const String CAP_DS = "CAP DS";
        public const String RT = "RT";
        public const String VHF = "VHF";
        public const String NAV = "NAV";
        public const String ATC = "ATC";
        public const String DUAL_ADF = "DUAL ADF";
        public const String ADF = "ADF";
        public const String RADAR = "RADAR";
        public const String TRIM = "TRIM";
        public const String SELCAL = "SELCAL";
        public const String CARGO = "CARGO";
        public const String FSP = "FSP";
        public const String I1 = "I1";
        public const String KEYBOARD = "";

        /// <summary>
        /// The active and standby display names keep spaces in their text where the identifiers use
        /// underscores. The KHZ/MHZ, numbered and sided groups below repeat these words with a
        /// prefix or suffix added, which makes each of them a different value.
        /// </summary>
        public const String ACT = "ACT";
        public const String ACT_DISP = "ACT DISP";
        public const String STB_DISP = "STB DISP";

        /// <summary>
        /// Each display is split into a KHZ and an MHZ variant for both the active and the standby
        /// side, giving four distinct texts. The unit word comes first, so "KHZ ACT DISP" and "ACT
        /// DISP" do not compare equal.
        /// </summary>
        public const String KHZ_ACT_DISP = "KHZ ACT DISP";
        public const String MHZ_ACT_DISP = "MHZ ACT DISP";

        public const String KHZ_STB_DISP = "KHZ STB DISP";
        public const String MHZ_STB_DISP = "MHZ STB DISP";

        /// <summary>
        /// OUTER_FREQ and INNER_FREQ carry no side marker. The sided forms below add " L" or " R"
        /// after a space rather than an underscore suffix.
        /// </summary>
        public const String OUTER_FREQ = "OUTER FREQ";
        public const String INNER_FREQ = "INNER FREQ";

        /// <summary>
        /// Two numbered groups follow, each holding an active and a standby display plus an outer
        /// and an inner frequency name. The displays end in a digit with no space ("ACT DISP1"),
        /// while the frequency names end in a letter after a space ("OUTER FREQ L"). Keep the two
        /// styles apart when building or comparing these texts.
        /// </summary>
        public const String ACT_DISP1 = "ACT DISP1";
        public const String STB_DISP1 = "STB DISP1";
        public const String OUTER_FREQL = "OUTER FREQ L";
        public const String INNER_FREQL = "INNER FREQ L";

        public const String ACT_DISP2 = "ACT DISP2";
        public const String STB_DISP2 = "STB DISP2";
        public const String OUTER_FREQR = "OUTER FREQ R";
        public const String INNER_FREQR = "INNER FREQ R";


        public const String TFR = "TFR";
        public const String TEST = "TEST";

        /// <summary>
        /// The ADF selector names come in two sets of three, ending in 1 and 2 with no space before
        /// the digit. ADF and DUAL_ADF in the panel list hold different texts and match neither
        /// set.
        /// </summary>
        public const String ADF1 = "ADF1";
        public const String ANT1 = "ANT1";
        public const String OFF1 = "OFF1";

        public const String ADF2 = "ADF2";
        public const String ANT2 = "ANT2";
        public const String OFF2 = "OFF2";

        /// <summary>
        /// ON holds the bare word. OFF, declared much further down, is its plain counterpart, while
        /// OFF1 and OFF2 above are separate values.
        /// </summary>
        public const String TONE = "TONE";
        public const String ON = "ON";

        public const String HF_SENS = "HF SENS";

        /// <summary>
        /// The three VHF names and the two HF names end in a digit with no separator. AM sits
        /// between HF1 and HF2 but is a separate value and not part of either numbered series.
        /// </summary>
        public const String VHF1 = "VHF1";
        public const String VHF2 = "VHF2";
        public const String VHF3 = "VHF3";

        public const String HF1 = "HF1";
        public const String AM = "AM";
        public const String HF2 = "HF2";

        /// <summary>
        /// Several texts here differ from their identifiers by more than an underscore-to-space
        /// swap: ALT_SCR holds "ALT SOURCE" and SEL holds "ROT SEL". A text search for one form
        /// will not find the other.
        /// </summary>
        public const String PLN_OFF = "PLN OFF";
        public const String XPNDR_FAIL = "XPNDR FAIL";
        public const String ALT_SCR = "ALT SOURCE";
        public const String SEL = "ROT SEL";
        /// <summary>
        /// The three ATC display names drop the ATC_ prefix from their text and keep only "DISP_"
        /// plus a digit group. Nothing in the text itself marks them as belonging to this block.
        /// </summary>
        public const String ATC_DISP_10_1 = "DISP_10_1";
        public const String ATC_DISP_1000_100 = "DISP_1000_100";
        public const String ATC_DISP_5 = "DISP_5";
        public const String IDENT = "IDENT";
        /// <summary>
        /// ONE and TWO hold the same texts as _1 and _2 in the digit group near the end. A
        /// comparison by value therefore cannot tell ONE from _1 or TWO from _2.
        /// </summary>
        public const String ONE = "1";
        public const String TWO = "2";

        /// <summary>
        /// In this audio block each text equals its identifier, underscores included. The MIC_,
        /// VOL_ and CALL_ prefixes turn one channel name into separate values: for example,
        /// MIC_VHF1, VOL_VHF1 and CALL_VHF1 are three distinct strings.
        /// </summary>
        public const String MIC_VHF1 = "MIC_VHF1";
        public const String MIC_VHF2 = "MIC_VHF2";
        public const String MIC_VHF3 = "MIC_VHF3";
        public const String VOL_VHF1 = "VOL_VHF1";
        public const String VOL_VHF2 = "VOL_VHF2";
        public const String VOL_VHF3 = "VOL_VHF3";
        public const String VOL_NAV1 = "VOL_NAV1";
        public const String VOL_NAV2 = "VOL_NAV2";
        public const String VOL_ADF1 = "VOL_ADF1";
        public const String VOL_ADF2 = "VOL_ADF2";
        public const String VOL_HF1 = "VOL_HF1";
        public const String VOL_HF2 = "VOL_HF2";
        public const String MIC_HF1 = "MIC_HF1";
        public const String MIC_HF2 = "MIC_HF2";
        public const String MIC_FLT = "MIC_FLT";
        public const String MIC_SVC = "MIC_SVC";
        public const String MIC_PA = "MIC_PA";
        public const String VOL_MKR = "VOL_MKR";
        public const String VOL_FLT = "VOL_FLT";
        public const String VOL_SVC = "VOL_SVC";
        public const String VOL_PA = "VOL_PA";
        public const String VOL_SPKR = "VOL_SPKR";
        /// <summary>
        /// RTIC is the exception in this block. Its text contains a slash, spaces and an ampersand
        /// and does not resemble the identifier, so it must be reproduced character for character.
        /// AFT_RTIC repeats it behind an "AFT " prefix followed by a space, not an underscore.
        /// </summary>
        public const String RTIC = "R/ & TIC";
        public const String MASK = "MASK";
        public const String MIC_SAT1 = "MIC_SAT1";
        public const String MIC_SAT2 = "MIC_SAT2";

        /// <summary>
        /// The CALL_ entries cover the same VHF, HF and SAT channels as the MIC_ and VOL_ entries,
        /// plus INT and CABIN, which have no MIC_ or VOL_ counterpart in this class.
        /// </summary>
        public const String CALL_VHF1 = "CALL_VHF1";
        public const String CALL_VHF2 = "CALL_VHF2";
        public const String CALL_VHF3 = "CALL_VHF3";
        public const String CALL_HF1 = "CALL_HF1";
        public const String CALL_HF2 = "CALL_HF2";
        public const String CALL_INT = "CALL_INT";
        public const String VOL_SAT1 = "VOL_SAT1";
        public const String VOL_SAT2 = "VOL_SAT2";
        public const String CALL_CABIN = "CALL_CABIN";
        public const String CALL_SAT1 = "CALL_SAT1";
        public const String CALL_SAT2 = "CALL_SAT2";

        /// <summary>
        /// AIL_UP and AIL_BT stand for longer texts that share the prefix "AIL WING DN" and differ
        /// only in the last word, "UP" versus "BOT".
        /// </summary>
        public const String AIL_UP = "AIL WING DN UP";
        public const String AIL_BT = "AIL WING DN BOT";
        public const String RUDDER = "RUDDER";
        public const String RUDDER_LEFT = "RUDDER_LEFT";
        public const String RUDDER_RIGHT = "RUDDER_RIGHT";
        public const String EXT_FWD = "EXT_FWD";
        public const String EXT_AFT = "EXT_AFT";
        public const String ARM_FWD = "ARM_FWD";
        public const String ARM_AFT = "ARM_AFT";
        public const String DISCH = "DISCH";
        public const String STAB_TRIM = "STAB_TRIM";
        public const String FLT_DK_DOOR = "FLT_DK_DOOR";
        public const String AUTO_UNLK = "AUTO_UNLK";
        public const String LOCK_FAIL = "LOCK_FAIL";
        public const String CAP_OVHT_DET = "CAP_OVHT_DET";
        public const String FO_OVHT_DET = "FO_OVHT_DET";
        public const String BELL_CUTOUT = "BELL_CUTOUT";
        public const String EXT_TEST = "EXT_TEST";
        /// <summary>
        /// The six LEVER_ names cover three positions (1, APU and 2), each with an L and an R form
        /// appended directly after the position with no separator.
        /// </summary>
        public const String LEVER_1L = "LEVER_1L";
        public const String LEVER_1R = "LEVER_1R";
        public const String LEVER_APUL = "LEVER_APUL";
        public const String LEVER_APUR = "LEVER_APUR";
        public const String LEVER_2L = "LEVER_2L";
        public const String LEVER_2R = "LEVER_2R";
        public const String ENG1_OVHT = "ENG1_OVHT";
        public const String ENG2_OVHT = "ENG2_OVHT";
        public const String WHELL = "WHELL";
        public const String FAULT = "FAULT";
        public const String APU_DET = "APU_DET";
        public const String L_BOT_DIS = "L_BOT_DIS";
        public const String APU_BOT_DIS = "APU_BOT_DIS";
        public const String R_BOT_DIS = "R_BOT_DIS";
        public const String EXT_L = "EXT_L";
        public const String EXT_R = "EXT_R";
        public const String EXT_APU = "EXT_APU";
        /// <summary>
        /// FIRE1, FIRE_APU and FIRE2 follow the same 1/APU/2 sequence as the LEVER_ names above.
        /// Each family spells the position differently, though (FIRE1, LEVER_1L, L_BOT_DIS, EXT_L),
        /// so no single pattern produces all of them.
        /// </summary>
        public const String FIRE1 = "FIRE1";
        public const String FIRE_APU = "FIRE_APU";
        public const String FIRE2 = "FIRE2";

        /// <summary>
        /// BACKLIGHT2 is a text distinct from BACKLIGHT. Apart from the shared stem, nothing in the
        /// code links the two.
        /// </summary>
        public const String BACKLIGHT = "BACKLIGHT";
        public const String BACKLIGHT2 = "BACKLIGHT2";

        public const String CRS = "CRS";

        /// <summary>
        /// CAP_FD holds "CAP F/D" with a slash, and so do FO_FD, CO and VS. The identifiers drop
        /// the slash, so these texts cannot be rebuilt from the name by swapping underscores for
        /// spaces.
        /// </summary>
        public const String CAP_FD = "CAP F/D";
        public const String AT = "AT";
        public const String N1 = "N1";
        public const String SPEED = "SPEED";
        public const String CO = "C/O";
        public const String SPD_INTV = "SPD INTV";
        public const String ALT_INTV = "ALT INTV";
        public const String LVL_CHG = "LVL CHG";
		public const String IAS = "IAS";
        /// <summary>
        /// IAS_DIGIT8 and IAS_DIGITA are shortened to "IAS8" and "IASA", which append one character
        /// to "IAS" with no separator.
        /// </summary>
        public const String IAS_DIGIT8 = "IAS8";
        public const String IAS_DIGITA = "IASA";
        public const String VNAV = "VNAV";
        public const String HDG_SEL = "HDG SEL";
        /// <summary>
        /// BANK and BANK_ANGLE, declared further down, both hold "BANK ANGLE" and are
        /// interchangeable by value. Changing only one of them would give the two names different
        /// texts.
        /// </summary>
        public const String BANK = "BANK ANGLE";
        /// <summary>
        /// The five ANGLE values step from 10 to 30 in increments of 5. Each is "ANGLE " followed
        /// by the number.
        /// </summary>
        public const String ANGLE10 = "ANGLE 10";
        public const String ANGLE15 = "ANGLE 15";
        public const String ANGLE20 = "ANGLE 20";
        public const String ANGLE25 = "ANGLE 25";
        public const String ANGLE30 = "ANGLE 30";
        public const String HDG = "HDG";
        public const String APP = "APP";
        public const String VOR_LOC = "VOR LOC";
        public const String LNAV = "LNAV";
        /// <summary>
        /// ALT_HOLD ("ALT HOLD") and ALT_HLD ("ALT HLD") are different texts despite their similar
        /// names. ALT is a third value and a prefix of both, so a StartsWith or Contains check for
        /// "ALT" also matches them, as well as ALT_INTV and ALTN.
        /// </summary>
        public const String ALT_HOLD = "ALT HOLD";
        public const String ALT = "ALT";
        /// <summary>
        /// VS holds "V/S" and VS_ENC holds "VS", so the identifier VS does not equal its own text,
        /// and the two values never compare equal.
        /// </summary>
        public const String VS = "V/S";
        public const String VS_ENC = "VS";
        public const String DISENGAGE = "DISENGAGE";
        /// <summary>
        /// The engage names pair CWS and CMD with A and B, separated by a space in the text.
        /// </summary>
        public const String CWSA = "CWS A";
        public const String CMDA = "CMD A";
        public const String CWSB = "CWS B";
        public const String CMDB = "CMD B";
        public const String FO_FD = "F/O F/D";
        public const String FO_CRS = "F/O CRS";
        public const String BANK_ANGLE = "BANK ANGLE";
        public const String ALT_HLD = "ALT HLD";
        /// <summary>
        /// Like SOLENOID_AT_ON, BUTTONS_TEXT_ON holds mixed case. Ordinal comparison is
        /// case-sensitive, so an all-uppercase or all-lowercase spelling of the same words would
        /// not match.
        /// </summary>
        public const String BUTTONS_TEXT_ON = "Buttons Text ON";

        /// <summary>
        /// SOLENOID_AT_ON holds "Solenoid AT" without the word ON, whereas the text of
        /// BUTTONS_TEXT_ON does end in ON.
        /// </summary>
        public const String SOLENOID_AT_ON = "Solenoid AT";

        /// <summary>
        /// VORADF1 and VORADF2 put a space before the digit, unlike ADF1/ADF2 and VHF1/VHF2, which
        /// append the digit directly.
        /// </summary>
        public const String VORADF1 = "VORADF 1";
        public const String VORADF2 = "VORADF 2";
        public const String RST = "RST";
        public const String MINS = "MINS";
        public const String BARO = "BARO";
        public const String STD = "STD";
        public const String WXR = "WXR";
        public const String STA = "STA";
        public const String WPT = "WPT";
        public const String ARPT = "ARPT";
        public const String DATA = "DATA";
        public const String POS = "POS";
        public const String TERR = "TERR";
        public const String VSD = "VSD";
        public const String FPV = "FPV";
        public const String MTRS = "MTRS";
        public const String RANGE = "RANGE";
        public const String MODE = "MODE";
        public const String CTR = "CTR";
        public const String TFC = "TFC";
        /// <summary>
        /// ROT_MINS and ROT_BARO hold texts unrelated to their identifiers ("RADIO" and "HPA"),
        /// while MINS and BARO above hold their own names. The four are distinct values.
        /// </summary>
        public const String ROT_MINS = "RADIO";
        public const String ROT_BARO = "HPA";
        public const String LIGHTS = "LIGHTS";
        /// <summary>
        /// TAKEOFF_CFG, CABIN_ALT and BELOW_GS reappear below with an _FO suffix. Each suffixed
        /// form is a separate value and does not match its base text.
        /// </summary>
        public const String TAKEOFF_CFG = "TAKEOFF_CFG";
        public const String CABIN_ALT = "CABIN_ALT";
        public const String SPDBRK_NOT_ARM = "SPDBRK_NOT_ARM";
        public const String SPDBRK_ARMED = "SPDBRK_ARMED";
        public const String SPDBRK_EXTEND = "SPDBRK_EXTEND";
        public const String STAB_OUT_OF_TRIM = "STAB_OUT_OF_TRIM";
        public const String BELOW_GS = "BELOW_GS";


        //FO
        public const String BELOW_GS_FO = "BELOW_GS_FO";
        public const String TAKEOFF_CFG_FO = "TAKEOFF_CFG_FO";
        public const String CABIN_ALT_FO = "CABIN_ALT_FO";

        //New options from B737MAX
        public const String BL_BALC_AFDS = "BL_BALC_AFDS";
        public const String BL_BALC_BACKGRD = "BL_BALC_BACKGRD";
        public const String BL_CBC = "BL_CBC";
        /// <summary>
        /// The 2-suffixed names repeat BL_BALC_AFDS, BL_BALC_BACKGRD and BL_CBC with a trailing
        /// digit, and BL_FOBC2 does the same for BL_FOBC. Each text equals its identifier.
        /// </summary>
        public const String BL_BALC_AFDS2 = "BL_BALC_AFDS2";
        public const String BL_BALC_BACKGRD2 = "BL_BALC_BACKGRD2";
        public const String BL_CBC2 = "BL_CBC2";
        public const String BL_FOBC = "BL_FOBC";
        public const String BL_FOBC2 = "BL_FOBC2";



        public const String AP = "AP";
        public const String FMC = "FMC";
        /// <summary>
        /// AP_OR and AT_OR hold the word "AMBER" although their identifiers say OR. AP_RED and
        /// AT_RED use the colour word in both name and text.
        /// </summary>
        public const String AP_OR = "AP AMBER";
        public const String AP_RED = "AP RED";
        public const String AT_OR = "AT AMBER";
        public const String AT_RED = "AT RED";
        public const String CHECK = "CHECK";
        //AVIONICS_STATUS
        public const String MC = "MC";
        public const String FW = "FW";
        //FLT_CNTR_STATUS
        public const String FLT_CONT = "FLT_CONT";
        //ELEC_STATUS
        public const String ELEC = "ELEC";
        //IRS_STATUS
        public const String IRS = "IRS";
        //APU_STATUS
        public const String APU = "APU";
        //FUEL_STATUS
        public const String FUEL = "FUEL";
        //OBST_STATUS
        public const String OVHT = "OVHT";
        //ANTI_ICE_STATUS
        public const String ANTI_ICE = "ANTI_ICE";
        //ENG_STATUS
        public const String ENG = "ENG";
        //HYD_STATUS
        public const String HYD = "HYD";
        //OVHD_STATUS
        public const String OVHD = "OVHD";
        //DOORS_STATUS
        public const String DOORS = "DOORS";
        //AIR_COND_STATUS
        public const String AIR_COND = "AIR_COND";
        //MAIN DU
        public const String MAIN_DU = "MAIN_DU";
        public const String LOWER_DU = "LOWER_DU";

        //GEAR
        public const String GEAR_UP = "GEAR_UP";
        public const String GEAR_DN = "GEAR_DN";

        /// <summary>
        /// Each gear position has an _R and a _G name. The AFT_ gear names near the end of the
        /// class exist only with the _G ending.
        /// </summary>
        public const String RIGHT_GEAR_R = "RIGHT_GEAR_R";
        public const String RIGHT_GEAR_G = "RIGHT_GEAR_G";
        public const String LEFT_GEAR_R = "LEFT_GEAR_R";
        public const String LEFT_GEAR_G = "LEFT_GEAR_G";
        public const String NOSE_GEAR_R = "NOSE_GEAR_R";
        public const String NOSE_GEAR_G = "NOSE_GEAR_G";

        //THROTTLE LIMIT
        public const String SPD_REF_ENC = "SPD_REF_ENC";
        /// <summary>
        /// The speed-reference and N1-set controls each have three names ending in ENC, PB and ROT,
        /// and each text equals its identifier.
        /// </summary>
        public const String SPD_REF_PB = "SPD_REF_PB";
        public const String SPD_REF_ROT = "SPD_REF_ROT";
        public const String N1_SET_ENC = "N1_SET_ENC";
        public const String N1_SET_PB = "N1_SET_PB";
        public const String N1_SET_ROT = "N1_SET_ROT";

        //CHECKLIST-LOWER-DU
        public const String SYS = "SYS";
        public const String CR = "CR";

        //NAV-LWR-DU
        public const String ANTISKID = "ANTISKID";
        public const String FUEL_FLOW = "FUEL_FLOW";
        public const String AUTO_BRAKE = "AUTO_BRAKE";
        public const String AUTOBRAKE_DISARM = "AUTOBRAKE_DISARM";
        public const String LE_FLAPS_TRANSIT = "LE_FLAPS_TRANSIT";
        public const String LE_FLAPS_EXT = "LE_FLAPS_EXT";
        public const String NWS = "NWS";
        public const String FLAP_IHT = "FLAP_IHT";
        public const String GEAR_IHT = "GEAR_IHT";
        public const String TERR_IHT = "TERR_IHT";
        public const String INOP = "INOP";
        public const String RETRACT_LEFT = "RETRACT_LEFT";
        public const String RETRACT_RIGHT = "RETRACT_RIGHT";

        //EXTERNAL-LIGHTS
        public const String TAXI = "TAXI";
        /// <summary>
        /// FIXED_L/FIXED_R and RUNWAY_TURNOFF_L/_R use one-letter side suffixes, while
        /// RUNWAY_TURNOFF_LEFT and RUNWAY_TURNOFF_RIGHT further down spell the side out. The short
        /// and long forms are four distinct texts, not aliases.
        /// </summary>
        public const String FIXED_L = "FIXED_L";
        public const String FIXED_R = "FIXED_R";
        public const String RUNWAY_TURNOFF_L = "RUNWAY_TURNOFF_L";
        public const String RUNWAY_TURNOFF_R = "RUNWAY_TURNOFF_R";
        /// <summary>
        /// ENG_STARTER1, ENG_STARTER2 and the unnumbered ENG_STARTER are three separate values.
        /// </summary>
        public const String ENG_STARTER1 = "ENG_STARTER1";
        public const String ENG_STARTER2 = "ENG_STARTER2";
        public const String ENG_STARTER = "ENG_STARTER";
        public const String LOGO_LIGHT = "LOGO_LIGHT";
        public const String POS_STEADY = "POS_STEADY";
        public const String POS_STROBE_STEADY = "POS_STROBE_STEADY";
        public const String ANTI_COLLISION = "ANTI_COLLISION";
        public const String WING_LIGHT = "WING_LIGHT";
        public const String WELL_LIGHT_IN = "WELL_LIGHT_IN";
        public const String INBOARD_LEFT = "INBOARD_LEFT";
        public const String INBOARD_RIGHT = "INBOARD_RIGHT";
        public const String RUNWAY_TURNOFF_LEFT = "RUNWAY_TURNOFF_LEFT";
        public const String RUNWAY_TURNOFF_RIGHT = "RUNWAY_TURNOFF_RIGHT";
        public const String TAXI_AUTO = "TAXI_AUTO";


        //FUEL FUNCTIONALIY
        public const String CROSS_FEED = "CROSS_FEED";
        /// <summary>
        /// The four pump names combine AFT/FWD with 1/2. The LOWPRESS_ names below reuse the same
        /// four combinations but declare them in a different order (AFT1, FWD1, FWD2, AFT2).
        /// Declaration order has no effect on const values.
        /// </summary>
        public const String FUELPUMP_AFT1 = "FUELPUMP_AFT1";
        public const String FUELPUMP_FWD1 = "FUELPUMP_FWD1";
        public const String FUELPUMP_AFT2 = "FUELPUMP_AFT2";
        public const String FUELPUMP_FWD2 = "FUELPUMP_FWD2";
        public const String CTR_LEFT = "CTR_LEFT";
        public const String CTR_RIGHT = "CTR_RIGHT";
        /// <summary>
        /// The lamp names here come in pairs: a base name and a form with _BRIGHT appended, such as
        /// VALVE_OPEN_BRIGHT and VALVE_OPEN. The engine and spar valve names below follow the same
        /// pairing, as do the valve, cowl and ram-door names in the air-conditioning and
        /// cabin-pressure blocks.
        /// </summary>
        public const String VALVE_OPEN_BRIGHT = "VALVE_OPEN_BRIGHT";
        public const String VALVE_OPEN = "VALVE_OPEN";
        public const String LOWPRESS_AFT1 = "LOWPRESS_AFT1";
        public const String LOWPRESS_FWD1 = "LOWPRESS_FWD1";
        public const String LOWPRESS_FWD2 = "LOWPRESS_FWD2";
        public const String LOWPRESS_AFT2 = "LOWPRESS_AFT2";
        public const String LOWPRESS_PUMPL = "LOWPRESS_PUMPL";
        public const String LOWPRESS_PUMPR = "LOWPRESS_PUMPR";
        public const String FILTER_BYPASSL = "FILTER_BYPASSL";
        public const String FILTER_BYPASSR = "FILTER_BYPASSR";
        public const String ENG_VALVE_CLOSED_L_BRIGHT = "ENG_VALVE_CLOSED_L_BRIGHT";
        public const String ENG_VALVE_CLOSED_L = "ENG_VALVE_CLOSED_L";
        public const String SPAR_VALVE_CLOSED_L_BRIGHT = "SPAR_VALVE_CLOSED_L_BRIGHT";
        public const String SPAR_VALVE_CLOSED_L = "SPAR_VALVE_CLOSED_L";
        public const String ENG_VALVE_CLOSED_R_BRIGHT = "ENG_VALVE_CLOSED_R_BRIGHT";
        public const String ENG_VALVE_CLOSED_R = "ENG_VALVE_CLOSED_R";
        public const String SPAR_VALVE_CLOSED_R_BRIGHT = "SPAR_VALVE_CLOSED_R_BRIGHT";
        public const String SPAR_VALVE_CLOSED_R = "SPAR_VALVE_CLOSED_R";


        //AVIONICS SYSTEM FUNCTIONALITY
        public const String DISP_CTRL_PAN = "DISP_CTRL_PAN";
        public const String NAV_FMC = "NAV_FMC";
        public const String NAV_IRS = "NAV_IRS";
        public const String NAV_VHF = "NAV_VHF";
        public const String DISP_SRC = "DISP_SRC";

        //FLT CONTROLLS
        public const String YAW_DUMPER = "YAW_DUMPER";
        public const String SPOILER_A = "SPOILER_A";
        public const String SPOILER_B = "SPOILER_B";
        public const String FLT_CTRL_A = "FLT_CTRL_A";
        public const String FLT_CTRL_B = "FLT_CTRL_B";
        public const String ALT_FLAPS = "ALT_FLAPS";
        public const String ALT_FLAPS_CTRL = "ALT_FLAPS_CTRL";
        public const String FEEL_DIFF_PRESS = "FEEL_DIFF_PRESS";
        public const String SPEED_TRIM_FAIL = "SPEED_TRIM_FAIL";
        public const String MACH_TRIM_FAIL = "MACH_TRIM_FAIL";
        public const String AUTO_SLAT_FAIL = "AUTO_SLAT_FAIL";

        //HYTRAULICS SYSTEM FUNCTIONALITY
        public const String LOW_PRESS_A = "LOW_PRESS_A";
        public const String LOW_PRESS_B = "LOW_PRESS_B";
        public const String LOW_QUANT = "LOW_QUANT";
        public const String LOW_PRESS = "LOW_PRESS";
        public const String STBY_RUD_ON = "STBY_RUD_ON";
        /// <summary>
        /// GEN1 and GEN2 bracket the two APU_GEN names, and all four are distinct texts.
        /// GEN_OFF_BUS_1 and GEN_OFF_BUS_2 below put an underscore before the digit, which these
        /// names do not.
        /// </summary>
        public const String GEN1 = "GEN1";
        public const String APU_GEN1 = "APU_GEN1";
        public const String APU_GEN2 = "APU_GEN2";
        public const String GEN2 = "GEN2";
        public const String BUS_TRANS = "BUS_TRANS";
        public const String GRD_PWR = "GRD_PWR";
        public const String L_WIPER = "L_WIPER";
        public const String MAINT_DOOR = "MAINT_DOOR";

        //ELEC SIMULATION
        public const String GEN_OFF_BUS_1 = "GEN_OFF_BUS_1";
        public const String APU_GEN_OFF_BUS = "APU_GEN_OFF_BUS";
        public const String GEN_OFF_BUS_2 = "GEN_OFF_BUS_2";
        public const String GRD_POWER_AVAILABLE = "GRD_POWER_AVAILABLE";
        public const String LOW_OIL_PRESS = "LOW_OIL_PRESS";
        public const String OVER_SPEED = "OVER_SPEED";
        /// <summary>
        /// SCR_OFF and TRANSFER_BUS_OFF come in numbered pairs with the digit appended directly.
        /// </summary>
        public const String SCR_OFF1 = "SCR_OFF1";
        public const String TRANSFER_BUS_OFF1 = "TRANSFER_BUS_OFF1";
        public const String SCR_OFF2 = "SCR_OFF2";
        public const String TRANSFER_BUS_OFF2 = "TRANSFER_BUS_OFF2";
        public const String STB_POWER = "STB_POWER";
        public const String STB_POWER_OFF = "STB_POWER_OFF";
        public const String DRIVE1 = "DRIVE1";
        public const String DRIVE2 = "DRIVE2";
        public const String DIS1 = "DIS1";
        public const String DIS2 = "DIS2";
        public const String CAB_UTIL = "CAB_UTIL";
        public const String IFE_PASS = "IFE_PASS";
        public const String MAIN = "MAIN";
        public const String DC = "DC";
        public const String AC = "AC";
        public const String DC_BAT = "DC_BAT";
        public const String BAT_DIS = "BAT_DIS";
        public const String TR_UNIT = "TR_UNIT";
        public const String DC_AMPS = "DC_AMPS";
        public const String CPS_FREQ = "CPS_FREQ";
        /// <summary>
        /// AC_AMPS2 is declared before AC_AMPS and is a separate text. Only the value matters, not
        /// the declaration order.
        /// </summary>
        public const String AC_AMPS2 = "AC_AMPS2";
        public const String DC_VOLTS = "DC_VOLTS";
        public const String AC_AMPS = "AC_AMPS";
        public const String AC_VOLTS = "AC_VOLTS";
        public const String ALT_HORN_CUTOUT = "ALT_HORN_CUTOUT";

        //EICAS DISPLAY
        public const String ERASE = "ERASE";
        public const String EQUIP = "EQUIP";
        public const String AFT_ENTRY = "AFT_ENTRY";
        public const String LEFT_AFT_OVERWING = "LEFT_AFT_OVERWING";
        public const String LEFT_FWD_OVERWING = "LEFT_FWD_OVERWING";
        public const String FWD_ENTRY = "FWD_ENTRY";
        public const String AFT_SERVICE = "AFT_SERVICE";
        public const String RIGHT_AFT_OVERWING = "RIGHT_AFT_OVERWING";
        public const String RIGHT_FWD_OVERWING = "RIGHT_FWD_OVERWING";
        public const String FWD_SERVICE = "FWD_SERVICE";
        public const String AFT_CARGO = "AFT_CARGO";
        public const String FWD_CARGO = "FWD_CARGO";
        public const String AIR_STAIR = "AIR_STAIR";
        public const String ENG1 = "ENG1";
        public const String ENG2 = "ENG2";
        public const String ELEC1 = "ELEC1";
        public const String ELEC2 = "ELEC2";
        /// <summary>
        /// The pump lamp names combine LOW_PRESS_ or OVERHEAT_ with ENG1/ENG2 or ELEC1/ELEC2.
        /// OVERHEAT_ exists only with ELEC1 and ELEC2.
        /// </summary>
        public const String LOW_PRESS_ENG1 = "LOW_PRESS_ENG1";
        public const String LOW_PRESS_ELEC1 = "LOW_PRESS_ELEC1";
        public const String OVERHEAT_ELEC1 = "OVERHEAT_ELEC1";
        public const String LOW_PRESS_ELEC2 = "LOW_PRESS_ELEC2";
        public const String LOW_PRESS_ENG2 = "LOW_PRESS_ENG2";
        public const String OVERHEAT_ELEC2 = "OVERHEAT_ELEC2";

        //AIR CONDITIONING
        public const String WING = "WING";
        public const String L_VALVE_OPEN = "L_VALVE_OPEN";
        public const String L_VALVE_OPEN_BRIGHT = "L_VALVE_OPEN_BRIGHT";
        public const String R_VALVE_OPEN = "R_VALVE_OPEN";
        public const String R_VALVE_OPEN_BRIGHT = "R_VALVE_OPEN_BRIGHT";
        /// <summary>
        /// In the cowl valve names the digit comes before _BRIGHT, so COWL_VALVE_OPEN1_BRIGHT is
        /// the bright form of COWL_VALVE_OPEN1. The L_ and R_ valve names above put the side first
        /// instead.
        /// </summary>
        public const String COWL_VALVE_OPEN1 = "COWL_VALVE_OPEN1";
        public const String COWL_VALVE_OPEN1_BRIGHT = "COWL_VALVE_OPEN1_BRIGHT";
        public const String COWL_VALVE_OPEN2 = "COWL_VALVE_OPEN2";
        public const String COWL_VALVE_OPEN2_BRIGHT = "COWL_VALVE_OPEN2_BRIGHT";
        public const String COWL_ANTI_ICE1 = "COWL_ANTI_ICE1";
        public const String COWL_ANTI_ICE2 = "COWL_ANTI_ICE2";

        //ANTI ICE
        public const String SIDE_L = "SIDE_L";
        public const String FWD_L = "FWD_L";
        public const String SIDE_R = "SIDE_R";
        public const String FWD_R = "FWD_R";
        public const String PROBE_A = "PROBE_A";
        public const String PROBE_B = "PROBE_B";
        public const String TAT_TEST = "TAT_TEST";
        /// <summary>
        /// The OVERHEAT_ and ON_ names prefix the same four positions as SIDE_L, FWD_L, SIDE_R and
        /// FWD_R, giving eight further distinct values.
        /// </summary>
        public const String OVERHEAT_SIDE_L = "OVERHEAT_SIDE_L";
        public const String OVERHEAT_FWD_L = "OVERHEAT_FWD_L";
        public const String OVERHEAT_SIDE_R = "OVERHEAT_SIDE_R";
        public const String OVERHEAT_FWD_R = "OVERHEAT_FWD_R";
        public const String ON_SIDE_L = "ON_SIDE_L";
        public const String ON_FWD_L = "ON_FWD_L";
        public const String ON_SIDE_R = "ON_SIDE_R";
        public const String ON_FWD_R = "ON_FWD_R";

        //PITOT
        public const String CAPT_PITOT = "CAPT_PITOT";
        public const String L_ELEV_PITOT = "L_ELEV_PITOT";
        public const String L_ALPHA_PITOT = "L_ALPHA_PITOT";
        public const String TEMP_PROBE = "TEMP_PROBE";
        public const String FO_PITOT = "FO_PITOT";
        public const String R_ELEV_PITOT = "R_ELEV_PITOT";
        public const String R_ALPHA_PITOT = "R_ALPHA_PITOT";
        public const String AUX_PITOT = "AUX_PITOT";

        //CABIN PRESSURE
        public const String FLT_ALT = "FLT_ALT";
        public const String LAND_ALT = "LAND_ALT";
        public const String VALVE = "VALVE";
        public const String ALTN = "ALTN";
        public const String BLEED_L = "BLEED_L";
        public const String BLEED_R = "BLEED_R";
        /// <summary>
        /// L_PACK and R_PACK, with ISO_VALVE declared between them, put the side first, while
        /// PACK_L and PACK_R further down put it last. The two forms are four distinct values.
        /// </summary>
        public const String L_PACK = "L_PACK";
        public const String ISO_VALVE = "ISO_VALVE";
        public const String R_PACK = "R_PACK";
        public const String L_RECIRC_FAN = "L_RECIRC_FAN";
        public const String R_RECIRC_FAN = "R_RECIRC_FAN";
        public const String TRIP = "TRIP";
        public const String AUTO_FAIL = "AUTO_FAIL";
        public const String OFF_SCHED_DESC = "OFF_SCHED_DESC";
        public const String MANUAL = "MANUAL";
        public const String PACK_L = "PACK_L";
        public const String WING_BODY_OVHT_L = "WING_BODY_OVHT_L";
        public const String BLEED_TRIM_OFF_L = "BLEED_TRIM_OFF_L";
        public const String PACK_R = "PACK_R";
        public const String WING_BODY_OVHT_R = "WING_BODY_OVHT_R";
        public const String BLEED_TRIM_OFF_R = "BLEED_TRIM_OFF_R";
        public const String DUAL_BLEED = "DUAL_BLEED";
        public const String RAM_DOOR_FULL_OPEN_L = "RAM_DOOR_FULL_OPEN_L";
        public const String RAM_DOOR_FULL_OPEN_L_BRIGHT = "RAM_DOOR_FULL_OPEN_L_BRIGHT";
        public const String RAM_DOOR_FULL_OPEN_R = "RAM_DOOR_FULL_OPEN_R";
        public const String RAM_DOOR_FULL_OPEN_R_BRIGHT = "RAM_DOOR_FULL_OPEN_R_BRIGHT";
        public const String CONT_CAB = "CONT_CAB";
        public const String FWD_CAB = "FWD_CAB";
        public const String AFT_CAB = "AFT_CAB";
        public const String AIR_TEMP = "AIR_TEMP";
        public const String TRIM_AIR = "TRIM_AIR";
        /// <summary>
        /// The three ZONE_TEMP_ names use the same zones as CONT_CAB, FWD_CAB and AFT_CAB but in a
        /// different word order. No text in one set equals a text in the other.
        /// </summary>
        public const String ZONE_TEMP_CONT = "ZONE_TEMP_CONT";
        public const String ZONE_TEMP_FWD = "ZONE_TEMP_FWD";
        public const String ZONE_TEMP_AFT = "ZONE_TEMP_AFT";
        public const String BRIGHT = "BRIGHT";
        public const String PANEL_BRIGHT = "PANEL_BRIGHT";
        public const String SUPPLY = "SUPPLY";
        public const String EXHAUST = "EXHAUST";


        public const String EMER_EXIT_LIGHTS = "EMER_EXIT_LIGHTS";
        public const String NO_SMOKING = "NO_SMOKING";
        public const String FASTEN_BELTS = "FASTEN_BELTS";

        //OVERHEAD PANEL
        public const String ATTEND = "ATTEND";
        public const String GRD_CALL = "GRD_CALL";
        /// <summary>
        /// R_WIPER here and L_WIPER in the hydraulics block form the side pair even though they sit
        /// under different section comments. The section comments do not affect the values.
        /// </summary>
        public const String R_WIPER = "R_WIPER";
        public const String SMOKE = "SMOKE";
        public const String SUPPLY_OFF = "SUPPLY_OFF";
        public const String EXHAUST_OFF = "EXHAUST_OFF";
        public const String NOT_ARMED = "NOT_ARMED";

        //ALARM TRIGGER
        public const String CALL = "CALL";

        //READ_LIGHTS
        public const String READ_LIGHT = "READ_LIGHT";

        //FLAPS and SLATS

        public const String SLATS_1F_L = "SLATS_1F_L";
        /// <summary>
        /// The slat names form a grid of four slat numbers, three letters (F, E and T) and two
        /// sides (L and R), for 24 names. The number comes before the letter, as in SLATS_2F_L.
        /// </summary>
        public const String SLATS_2F_L = "SLATS_2F_L";
        public const String SLATS_3F_L = "SLATS_3F_L";
        public const String SLATS_4F_L = "SLATS_4F_L";

        public const String SLATS_1E_L = "SLATS_1E_L";
        public const String SLATS_2E_L = "SLATS_2E_L";
        public const String SLATS_3E_L = "SLATS_3E_L";
        public const String SLATS_4E_L = "SLATS_4E_L";

        public const String SLATS_1T_L = "SLATS_1T_L";
        public const String SLATS_2T_L = "SLATS_2T_L";
        public const String SLATS_3T_L = "SLATS_3T_L";
        public const String SLATS_4T_L = "SLATS_4T_L";

        /// <summary>
        /// The flap names use two numbers and two letter groups, FE and T, so each side has four
        /// flap names against the slat grid's twelve.
        /// </summary>
        public const String FLAPS_1FE_L = "FLAPS_1FE_L";
        public const String FLAPS_1T_L = "FLAPS_1T_L";

        public const String FLAPS_2FE_L = "FLAPS_2FE_L";
        public const String FLAPS_2T_L = "FLAPS_2T_L";

        /// <summary>
        /// The right side repeats every left-side slat and flap name with _R in place of _L.
        /// </summary>
        public const String SLATS_1F_R = "SLATS_1F_R";
        public const String SLATS_2F_R = "SLATS_2F_R";
        public const String SLATS_3F_R = "SLATS_3F_R";
        public const String SLATS_4F_R = "SLATS_4F_R";

        public const String SLATS_1E_R = "SLATS_1E_R";
        public const String SLATS_2E_R = "SLATS_2E_R";
        public const String SLATS_3E_R = "SLATS_3E_R";
        public const String SLATS_4E_R = "SLATS_4E_R";

        public const String SLATS_1T_R = "SLATS_1T_R";
        public const String SLATS_2T_R = "SLATS_2T_R";
        public const String SLATS_3T_R = "SLATS_3T_R";
        public const String SLATS_4T_R = "SLATS_4T_R";

        public const String FLAPS_1FE_R = "FLAPS_1FE_R";
        public const String FLAPS_1T_R = "FLAPS_1T_R";

        public const String FLAPS_2FE_R = "FLAPS_2FE_R";
        public const String FLAPS_2T_R = "FLAPS_2T_R";

        //IRS_
        public const String ELT = "ELT";

        public const String IRS_L = "IRS_L";
        public const String IRS_R = "IRS_R";

        /// <summary>
        /// The L and R IRS status groups mirror each other using the ALIGN_, FAULT_, ON_DC_ and
        /// DC_FAIL_ prefixes. GPS follows the left group and ILS and GLS follow the right, but
        /// those three carry no side marker.
        /// </summary>
        public const String ALIGN_L = "ALIGN_L";
        public const String FAULT_L = "FAULT_L";
        public const String ON_DC_L = "ON_DC_L";
        public const String DC_FAIL_L = "DC_FAIL_L";
        public const String GPS = "GPS";

        public const String ALIGN_R = "ALIGN_R";
        public const String FAULT_R = "FAULT_R";
        public const String ON_DC_R = "ON_DC_R";
        public const String DC_FAIL_R = "DC_FAIL_R";
        public const String ILS = "ILS";
        public const String GLS = "GLS";

        public const String DSPL_SEL = "DSPL_SEL";
        public const String SYS_DSPL = "SYS_DSPL";

        //CDU KEYPAD
        public const String KEY_0 = "KEY_0";
        /// <summary>
        /// There are ten digit keys plus ENT and CLR. KEY_CLR holds "KEY_CLR" and is a different
        /// value from CLR in the key-label group near the end.
        /// </summary>
        public const String KEY_1 = "KEY_1";
        public const String KEY_2 = "KEY_2";
        public const String KEY_3 = "KEY_3";
        public const String KEY_4 = "KEY_4";
        public const String KEY_5 = "KEY_5";
        public const String KEY_6 = "KEY_6";
        public const String KEY_7 = "KEY_7";
        public const String KEY_8 = "KEY_8";
        public const String KEY_9 = "KEY_9";
        public const String KEY_ENT = "KEY_ENT";
        public const String KEY_CLR = "KEY_CLR";

        //IRS CONTROLL PANEL
        public const String IRS_LEFT = "IRS_LEFT";
        /// <summary>
        /// Each IRS selector has an unnumbered name plus three numbered positions, 0 to 2, with the
        /// digit appended directly.
        /// </summary>
        public const String IRS_LEFT0 = "IRS_LEFT0";
        public const String IRS_LEFT1 = "IRS_LEFT1";
        public const String IRS_LEFT2 = "IRS_LEFT2";

        public const String IRS_RIGHT = "IRS_RIGHT";
        public const String IRS_RIGHT0 = "IRS_RIGHT0";
        public const String IRS_RIGHT1 = "IRS_RIGHT1";
        public const String IRS_RIGHT2 = "IRS_RIGHT2";

        //OTHER
        public const String BRT = "BRT";

        //PASSENGER
        public const String PASS_OXY = "PASS_OXY";
        public const String PASS_OXY_ON = "PASS_OXY_ON";

        //ENGINE
        public const String EEC_1 = "EEC_1";
        /// <summary>
        /// EEC_1, EEC_2, ENG_CONTROL_ and REVERSER_ put an underscore before the digit, while
        /// ENG1/ENG2 and REVERSER_LIMITED1/2 append it directly. The two styles never compare
        /// equal.
        /// </summary>
        public const String EEC_2 = "EEC_2";
        public const String ENG_CONTROL_1 = "ENG_CONTROL_1";
        public const String REVERSER_1 = "REVERSER_1";
        public const String ENG_CONTROL_2 = "ENG_CONTROL_2";
        public const String REVERSER_2 = "REVERSER_2";
        public const String ALTN_1 = "ALTN_1";
        public const String ALTN_2 = "ALTN_2";
        public const String REVERSER_LIMITED1 = "REVERSER_LIMITED1";
        public const String REVERSER_LIMITED2 = "REVERSER_LIMITED2";

        //AFT

        //AFT RADIO
        public const String AFT_MIC_VHF1 = "AFT_MIC_VHF1";
        /// <summary>
        /// The AFT_ radio block mirrors the MIC_, VOL_ and CALL_ names declared earlier. Adding
        /// "AFT_" to an earlier text gives the matching text here for every entry except AFT_RTIC,
        /// whose prefix ends in a space.
        /// </summary>
        public const String AFT_MIC_VHF2 = "AFT_MIC_VHF2";
        public const String AFT_MIC_VHF3 = "AFT_MIC_VHF3";
        public const String AFT_VOL_VHF1 = "AFT_VOL_VHF1";
        public const String AFT_VOL_VHF2 = "AFT_VOL_VHF2";
        public const String AFT_VOL_VHF3 = "AFT_VOL_VHF3";
        public const String AFT_VOL_NAV1 = "AFT_VOL_NAV1";
        public const String AFT_VOL_NAV2 = "AFT_VOL_NAV2";
        public const String AFT_VOL_ADF1 = "AFT_VOL_ADF1";
        public const String AFT_VOL_ADF2 = "AFT_VOL_ADF2";
        public const String AFT_VOL_HF1 = "AFT_VOL_HF1";
        public const String AFT_VOL_HF2 = "AFT_VOL_HF2";
        public const String AFT_MIC_HF1 = "AFT_MIC_HF1";
        public const String AFT_MIC_HF2 = "AFT_MIC_HF2";
        public const String AFT_MIC_FLT = "AFT_MIC_FLT";
        public const String AFT_MIC_SVC = "AFT_MIC_SVC";
        public const String AFT_MIC_PA = "AFT_MIC_PA";
        public const String AFT_VOL_MKR = "AFT_VOL_MKR";
        public const String AFT_VOL_FLT = "AFT_VOL_FLT";
        public const String AFT_VOL_SVC = "AFT_VOL_SVC";
        public const String AFT_VOL_PA = "AFT_VOL_PA";
        public const String AFT_VOL_SPKR = "AFT_VOL_SPKR";
        public const String AFT_RTIC = "AFT R/ & TIC";
        public const String AFT_MASK = "AFT_MASK";
        public const String AFT_VOL_SAT1 = "AFT_VOL_SAT1";
        public const String AFT_VOL_SAT2 = "AFT_VOL_SAT2";
        public const String AFT_MIC_SAT1 = "AFT_MIC_SAT1";
        public const String AFT_MIC_SAT2 = "AFT_MIC_SAT2";

        public const String AFT_CALL_VHF1 = "AFT_CALL_VHF1";
        public const String AFT_CALL_VHF2 = "AFT_CALL_VHF2";
        public const String AFT_CALL_VHF3 = "AFT_CALL_VHF3";
        public const String AFT_CALL_HF1 = "AFT_CALL_HF1";
        public const String AFT_CALL_HF2 = "AFT_CALL_HF2";
        public const String AFT_CALL_INT = "AFT_CALL_INT";
        public const String AFT_CALL_CABIN = "AFT_CALL_CABIN";
        public const String AFT_CALL_SAT1 = "AFT_CALL_SAT1";
        public const String AFT_CALL_SAT2 = "AFT_CALL_SAT2";

        //TFR
        public const String AFT_ALT = "AFT_ALT";
        /// <summary>
        /// AFT_ALT and AFT_SEL keep the underscore form, so AFT_SEL holds "AFT_SEL" and is not
        /// derived from SEL, whose text is "ROT SEL".
        /// </summary>
        public const String AFT_SEL = "AFT_SEL";

        //VOICE RECORDER
        public const String NO_1 = "NO_1";
        public const String NO_2 = "NO_2";
        public const String REC = "REC";

        //LEFT_DUR AND RIGTH_DUR

        public const String DOME_WHITE = "DOME_WHITE";

        //CABIN_INT_LIG

        public const String OFF = "OFF";

        //PA_FO
        public const String ASSIST = "ASSIST";

        //SERVICE_INTERPHONE_PA_PAS_O2
        public const String SERVICE_INTERPHONE = "SERVICE_INTERPHONE";
        public const String PSEU = "PSEU";

        //Gear aft
        public const String AFT_LEFT_GEAR_G = "AFT_LEFT_GEAR_G";
        /// <summary>
        /// Only green (_G) names exist for this gear group, unlike the main gear names, which pair
        /// _R with _G.
        /// </summary>
        public const String AFT_RIGHT_GEAR_G = "AFT_RIGHT_GEAR_G";
        public const String AFT_NOSE_GEAR_G = "AFT_NOSE_GEAR_G";

        //8 SEG DIGITS 
        public const String _0 = "0";
        /// <summary>
        /// The digit texts "0" to "9" are one character each. _1 and _2 equal ONE and TWO from the
        /// ATC block.
        /// </summary>
        public const String _1 = "1";
        public const String _2 = "2";
        public const String _3 = "3";
        public const String _4 = "4";
        public const String _5 = "5";
        public const String _6 = "6";
        public const String _7 = "7";
        public const String _8 = "8";
        public const String _9 = "9";
        /// <summary>
        /// PERIOD is a single character, but PLUSMINUS is three characters, so unlike the digits it
        /// cannot be held in a single char.
        /// </summary>
        public const String PERIOD = ".";
        public const String PLUSMINUS = "+/-";

        //FMC LCD
        public const String _A = "A";
        /// <summary>
        /// The letter texts run from A to Z, one uppercase character each, 26 in all, and each
        /// identifier prefixes its letter with an underscore.
        /// </summary>
        public const String _B = "B";
        public const String _C = "C";
        public const String _D = "D";
        public const String _E = "E";
        public const String _F = "F";
        public const String _G = "G";
        public const String _H = "H";
        public const String _I = "I";
        public const String _J = "J";
        public const String _K = "K";
        public const String _L = "L";
        public const String _M = "M";
        public const String _N = "N";
        public const String _O = "O";
        public const String _P = "P";
        public const String _Q = "Q";
        public const String _R = "R";
        public const String _S = "S";
        public const String _T = "T";
        public const String _U = "U";
        public const String _V = "V";
        public const String _W = "W";
        public const String _X = "X";
        public const String _Y = "Y";
        public const String _Z = "Z";
        /// <summary>
        /// SPACE holds a single space character. string.IsNullOrWhiteSpace returns true for it and
        /// Trim reduces it to an empty string, so it must be compared without trimming.
        /// </summary>
        public const String SPACE = " ";
        public const String SLASH = "/";
        /// <summary>
        /// CLR and DEL are three-letter words, not single characters like the letters above.
        /// </summary>
        public const String CLR = "CLR";
        public const String DEL = "DEL";
        /// <summary>
        /// INITREF, DEPARR, N1LIMIT, PREVPAGE and NEXTPAGE hold a space that their identifiers
        /// lack. RTE, CLB and the other single-word keys use their identifier as their text.
        /// </summary>
        public const String INITREF = "INIT REF";
        public const String RTE = "RTE";
        public const String CLB = "CLB";
        public const String CRZ = "CRZ";
        public const String DES = "DES";
        public const String MENU = "MENU";
        public const String LEGS = "LEGS";
        public const String DEPARR = "DEP ARR";
        public const String HOLD = "HOLD";
        public const String PROG = "PROG";
        public const String N1LIMIT = "N1 LIMIT";
        public const String FIX = "FIX";
        public const String PREVPAGE = "PREV PAGE";
        public const String NEXTPAGE = "NEXT PAGE";
        public const String EXEC = "EXEC";
        
        /// <summary>
        /// There are six line-select names per side, each a number followed by L or R. "1L" starts
        /// with "1", so a StartsWith check for the text of _1 also matches it.
        /// </summary>
        public const String _1L = "1L";
        public const String _2L = "2L";
        public const String _3L = "3L";
        public const String _4L = "4L";
        public const String _5L = "5L";
        public const String _6L = "6L";

        /// <summary>
        /// The right column repeats the left one with R in place of L, and each text again starts
        /// with its digit.
        /// </summary>
        public const String _1R = "1R";
        public const String _2R = "2R";
        public const String _3R = "3R";
        public const String _4R = "4R";
        public const String _5R = "5R";
        public const String _6R = "6R";




    }
}
