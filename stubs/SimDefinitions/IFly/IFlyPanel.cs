// Stand-in for the maker's SimDefinitions.IFly: the iFly cockpit snapshot and the panel command
// sent to iFly.
namespace SimDefinitions.IFly
{
    /// <summary>
    /// A command for iFly: the key command, its values, whether the input is maintained, and the
    /// command that restores the position when iFly reconnects.
    /// </summary>
    public class IFlyPanelCommand
    {
        public IFlyCommand Command { get; set; }
        public double Value2 { get; set; }
        public double Value3 { get; set; }
        public bool Maintained { get; set; }
        public IFlyPanelCommand ReconnectState { get; set; }
        public IFlyPanelCommand Next { get; set; }
        public string SelectorKey { get; set; }
    }

    /// <summary>
    /// One iFly cockpit snapshot: lamp states, display digits and switch positions (bytes; per-side
    /// or per-engine values as byte arrays, ELEC_LED_TEXT as 24 characters) and gauge values.
    /// </summary>
    public struct IFlyData
    {
        public byte AFDS_Flood_Panel_Light_Switch_Status, AFT_CARGO_Light_Status,
            AFT_Cargo_FIRE_Switch_Status, AFT_ENTRY_Light_Status, AFT_SERVICE_Light_Status,
            AIRSTAIR_Light_Status, ALTN_Light_Status, ALT_10000_Status, ALT_1000_Status, ALT_100_Status,
            ALT_10_Status, ALT_1_Status, ALT_HLD_Switch_Status, ANTISKID_INOP_Light_Status,
            APP_Switch_Status, APU_GEN_OFF_BUS_Light_Status, AT_Light_Status, AT_Switch_Status,
            AUTO_BRAKE_DISARM_Light_Status, AUTO_FAIL_Light_Status, AUTO_SLAT_FAIL_Light_Status,
            AUTO_UNLK_Light_Status, AUX_PITOT_Light_Status, BAT_DISCHARGE_Light_Status,
            CAPT_Main_Panel_Light_Switch_Status, CAPT_PITOT_Light_Status, CARGO_FIRE_Discharge_Switch_Status,
            CMD_A_Switch_Status, CMD_B_Switch_Status, COWL_ANTI_ICE_1_Light_Status,
            COWL_ANTI_ICE_2_Light_Status, COWL_VALVE_1_Light_Status, COWL_VALVE_2_Light_Status,
            CWS_A_Switch_Status, CWS_B_Switch_Status, Cargo_Fire_Test_Light_AFT_Status,
            Cargo_Fire_Test_Light_FWD_Status, Course_1_100_Status, Course_1_10_Status, Course_1_1_Status,
            Course_2_100_Status, Course_2_10_Status, Course_2_1_Status, DETECTOR_FAULT_Light_Status,
            DUAL_BLEED_Light_Status, ELEC_1_HYD_LOW_PRESSURE_Light_Status, ELEC_1_HYD_OVERHEAT_Light_Status,
            ELEC_2_HYD_LOW_PRESSURE_Light_Status, ELEC_2_HYD_OVERHEAT_Light_Status, ELEC_Light_Status,
            ELT_Light_Status, ENG_1_HYD_LOW_PRESSURE_Light_Status, ENG_2_HYD_LOW_PRESSURE_Light_Status,
            EQUIP_Light_Status, EQUIP_SMOKE_Light_Status, Equip_Cooling_OFF_Light_1_Status,
            Equip_Cooling_OFF_Light_2_Status, FAULT_Light_Status, FEEL_DIFF_PRESS_Light_Status,
            FLT_CTL_A_LOW_PRESSURE_Light_Status, FLT_CTL_B_LOW_PRESSURE_Light_Status,
            FO_Main_Panel_Light_Switch_Status, FO_PITOT_Light_Status, FWD_CARGO_Light_Status,
            FWD_Cargo_FIRE_Switch_Status, FWD_ENTRY_Light_Status, FWD_SERVICE_Light_Status,
            Flap_Left_Light_Status, Flap_Right_Light_Status, Flight_Altitude_Indicator_10000_Status,
            Flight_Altitude_Indicator_1000_Status, Flight_Altitude_Indicator_100_Status,
            Flight_Altitude_Indicator_10_Status, Flight_Altitude_Indicator_1_Status,
            Flight_Recorder_Light_Status, GPS_Light_Status, GPWS_INOP_Light_Status,
            GRD_POWER_AVAILABLE_Light_Status, HDG_100_Status, HDG_10_Status, HDG_1_Status,
            HDG_SEL_Switch_Status, IRS_Window_L_1_Status, IRS_Window_L_2_Status, IRS_Window_L_3_Status,
            IRS_Window_L_4_Status, IRS_Window_L_5_Status, IRS_Window_L_6_Status, IRS_Window_L_point_1_Status,
            IRS_Window_L_point_2_Status, IRS_Window_R_1_Status, IRS_Window_R_2_Status, IRS_Window_R_3_Status,
            IRS_Window_R_4_Status, IRS_Window_R_5_Status, IRS_Window_R_6_Status, IRS_Window_R_7_Status,
            IRS_Window_R_point_1_Status, IRS_Window_R_point_2_Status, LEFT_AFT_OVERWING_Light_Status,
            LEFT_FWD_OVERWING_Light_Status, LEFT_GEAR_GreenLight_Status, LEFT_GEAR_RedLight_Status,
            LNAV_Switch_Status, LOCK_FAIL_Light_Status, LOW_OIL_PRESSURE_Light_Status,
            LOW_PRESSURE_CENTER_L_Light_Status, LOW_PRESSURE_CENTER_R_Light_Status,
            LOW_PRESSURE_L_AFT_Light_Status, LOW_PRESSURE_L_FWD_Light_Status,
            LOW_PRESSURE_R_AFT_Light_Status, LOW_PRESSURE_R_FWD_Light_Status, LVL_CHG_Switch_Status,
            L_ALPHA_VANE_Light_Status, L_ELEV_PITOT_Light_Status, L_VALVE_Light_Status,
            Landing_Altitude_Indicator_10000_Status, Landing_Altitude_Indicator_1000_Status,
            Landing_Altitude_Indicator_100_Status, Landing_Altitude_Indicator_10_Status,
            Landing_Altitude_Indicator_1_Status, MACH_TRIM_FAIL_Light_Status, MANUAL_Light_Status,
            MA_1_Light_Status, MA_2_Light_Status, Main_Background_Panel_Light_Switch_Status,
            N1_Switch_Status, NOSE_GEAR_GreenLight_Status, NOSE_GEAR_RedLight_Status, NOT_ARMED_Light_Status,
            OFF_SCHED_DESCENT_Light_Status, OVER_SPEED_Light_Status, PASS_OXY_ON_Light_Status,
            RIGHT_AFT_OVERWING_Light_Status, RIGHT_FWD_OVERWING_Light_Status, RIGHT_GEAR_GreenLight_Status,
            RIGHT_GEAR_RedLight_Status, R_ALPHA_VANE_Light_Status, R_ELEV_PITOT_Light_Status,
            R_VALVE_Light_Status, SPD_100_Status, SPD_10_Status, SPD_1_Status, SPD_Point_Status,
            SPD_Symbol_Status, SPEEDBRAKES_EXTENDED_Light_Status, SPEED_BRAKE_ARMED_Light_Status,
            SPEED_BRAKE_DO_NOT_ARM_Light_Status, SPEED_Switch_Status, SPEED_TRIM_FAIL_Light_Status,
            STAB_OUT_TRIM_Light_Status, STANDBY_PWR_OFF_Light_Status, STBY_HYD_LOW_PRESSURE_Light_Status,
            STBY_HYD_LOW_QUANTITY_Light_Status, STBY_RUD_ON_Light_Status, SYS2_LEFT_GEAR_GreenLight_Status,
            SYS2_NOSE_GEAR_GreenLight_Status, SYS2_RIGHT_GEAR_GreenLight_Status, Slat_Left_Light_Status,
            Slat_Right_Light_Status, TEMP_PROBE_Light_Status, TR_UNIT_Light_Status,
            Transponder_Fail_Light_Status, Transponder_Windows_Digital_1000_Status,
            Transponder_Windows_Digital_100_Status, Transponder_Windows_Digital_10_Status,
            Transponder_Windows_Digital_1_Status, Transponder_num_ATC_Index_Status, VALVE_OPEN_Light_Status,
            VNAV_Switch_Status, VOR_LOC_Switch_Status, VS_1000_Status, VS_100_Status, VS_10_Status,
            VS_1_Status, VS_Switch_Status, VS_Symbol_Status, Warning_AIR_COND_Light_Status,
            Warning_ANTIICE_Light_Status, Warning_APU_Light_Status, Warning_DOORS_Light_Status,
            Warning_ELEC_Light_Status, Warning_ENG_Light_Status, Warning_FLTCONT_Light_Status,
            Warning_FUEL_Light_Status, Warning_HYD_Light_Status, Warning_IRS_Light_Status,
            Warning_OVERHEAD_Light_Status, Warning_OVHT_Light_Status, Window_Heat_ON_1_Light_Status,
            Window_Heat_ON_2_Light_Status, Window_Heat_ON_3_Light_Status, Window_Heat_ON_4_Light_Status,
            Window_OVERHEAT_1_Light_Status, Window_OVERHEAT_2_Light_Status, Window_OVERHEAT_3_Light_Status,
            Window_OVERHEAT_4_Light_Status, YAW_DAMPER_Light_Status;
        public byte[] ADF_FLAG, ADF_num_01_Status, ADF_num_1000_Status, ADF_num_100_Status,
            ADF_num_10_Status, ADF_num_1_Status, ADF_num_point4_Status, ANT_FLAG, AP_Indicators_Light_Status,
            AT_Indicators_Light_Status, BLEED_Light_Status, CABIN_ALTITUDE_Light_Status, EEC_Switch_Status,
            ELEC_LED_TEXT, ENGINE_CONTROL_Light_Status, ENG_DRIVE_Light_Status, ENG_GEN_OFF_BUS_Light_Status,
            ENG_SOURCE_OFF_Light_Status, ENG_TRANSFER_BUS_OFF_Light_Status, ENG_VALVE_CLOSED_Light_Status,
            FILTER_BYPASS_Light_Status, FMC_Indicators_Light_Status, Fire_Warning_Light_Status,
            GS_Inhibit_Switch_Status, IRS_ALIGN_Light_Status, IRS_DC_FAIL_Light_Status,
            IRS_FAULT_Light_Status, IRS_ON_DC_Light_Status, Master_Caution_Light_Status, NAV_num_0001_Status,
            NAV_num_001_Status, NAV_num_01_Status, NAV_num_100_Status, NAV_num_10_Status, NAV_num_1_Status,
            NAV_num_Point1_Status, NAV_num_Point2_Status, PACK_Light_Status, REVERSER_LIMITED_Light_Status,
            SPAR_VALVE_CLOSED_Light_Status, TAKEOFF_CONFIG_Light_Status, WING_BODY_OVERHEAT_Light_Status,
            ZONE_TEMP_Light_Status;
        // Radio tuning and audio control panels, one block per side (0 captain, 1 first officer, 2 observer):
        // RTP_num_Status 12 digit codes (active then standby), RTP_Light_Status 7 lamps (VHF 1-3, HF 1, AM,
        // HF 2, offside tuning), ACP_MIC_Light_Status 8 (VHF 1-3, HF 1-2, FLT, SVC, PA),
        // ACP_Receiver_Light_Status 14 (the same, then NAV 1-2, ADF 1-2, MKR, SPKR).
        public byte[] ACP_MIC_Light_Status, ACP_Receiver_Light_Status, RTP_Light_Status, RTP_num_Status;
        public double Air_Temperature_Pointer_Status, CabinAltitude, CabinAltitudeRate, CabinDeltaPres,
            Hydraulic_Brake_Pressure_Status, Outflow_VALVE_Position_Indicator_Pointer_Status,
            Oxygen_Pointer_Status, Rudder_Trim_Pointer_Status;
        public double[] Duct_Pressure_Pointer_Status;
    }
}
