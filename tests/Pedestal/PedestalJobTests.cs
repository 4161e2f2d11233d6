/*
 * Drives every pedestal job through a PedestalRig, one theory row per simulator and job. Each row
 * gives the simulator name, config lines joined by '|', and a script of semicolon-separated steps
 * that Job hands to the rig's Run. Bare pin numbers in a script are motherboard inputs, and a "1:"
 * or "2:" prefix names a DV1 or DV2 pin. For example, "P1:45" is DV1 pin 45, inside the captain
 * ADF range 41-47, and "P2:33" is the first FO ACP pin on DV2. The rig is created and disposed per
 * row, so no row sees another's state.
 */
using Xunit;

namespace VelneRex.Tests.Pedestal
{
    /// <summary>
    /// Each pedestal job through the running program, for each simulator its code serves. Board 3
    /// inputs: MB 1-6 NAV2, 13-14 FO VHF transfer/test, 21-24 aileron trim, 25-30 captain VHF/RT,
    /// 33-40 cargo fire, 41-56 fire panel, 57-62 NAV1; DV1 1-24 captain ACP, 25-31 FO ADF, 33-36
    /// door, 41-47 captain ADF, 49-64 transponder; DV2 1-7 captain RT buttons, 31-32 rudder trim
    /// buttons (V2), 33- FO ACP. Outputs: MB 1-4 transponder lamps, 9-24 captain ACP lamps, 25-26
    /// door lamps, 37-40 captain ADF lamps, 41-48 cargo fire lamps, 49-62 fire panel lamps; DV3 1-7
    /// captain RT lamps; DV4 1-2 backlight relays.
    /// </summary>
    public class PedestalJobTests
    {
        /// <summary>
        /// Most X-Plane rows begin with this step. BatteryOffDarkensLampsAndBlanksDisplays shows
        /// that with the battery at 0 the displays read blank and no lamp is on, so rows that
        /// expect lamps or digits must set it first. The aileron and rudder trim rows check
        /// commands and a servo, and they leave it out.
        /// </summary>
        private const string BAT = "X @electric/battery_pos=1;";
        /// <summary>
        /// Config line that switches the captain's comm panel to the RT layout. It is used by the
        /// rows whose scripts press the captain RT buttons on DV2 1-7 and expect their lamps on
        /// DV3.
        /// </summary>
        private const string RT = "CAP_COMM_TYPE=RT";

        /// <summary>
        /// Rows are grouped by simulator: xplane, fs2020, ifly. Within each simulator they follow
        /// the same order of jobs, so one pedestal sub-panel can be compared across the three. The
        /// last row of each group checks the DV4 backlight relays. In X-Plane, turning the battery
        /// off turns both relays off. In iFly, "I-" is the step after which the relays read none.
        /// </summary>
        [Theory]
        [InlineData("xplane", "", BAT + "P61;=@NAV1/PB_TFR_PRESS;T1,2;=sim/radios/nav2_stb_course_up;X ~nav1_frequency_hz=11030;=DY1 displays 1=0 2=3 3=0. 4=1 5=1 6=_;P62;=DY1 displays 1=8 2=8 3=8. 4=8 5=8 6=8;R62;=DY1 displays 1=0 2=3 3=0. 4=1 5=1 6=_")]
        [InlineData("xplane", "", BAT + "T25,26;=sim/radios/stby_com1_coarse_up;P13;=sim/radios/com2_standy_flip;X ~com2_frequency_hz_833=121500;=MB displays 17=0 18=0 19=5 20=1. 21=2 22=1")]
        [InlineData("xplane", RT, BAT + "X ~com1_power=1;T25,26;=@rtp/L_freq_MHz_sel_dial_up;P2:2;=@rtp/L_vhf_2_sel_switch;X @comm/rtp_L_vhf_2_status=1;=DV3 outputs on:|2;X ~com2_frequency_hz_833=121500;=MB displays 1=0 2=0 3=5 4=1. 5=2 6=1;X @comm/com3_act_freq_kHz=25;!MB displays 1=;X @comm/rtp_L_offside_tuning_status=1;=DV3 outputs on:|2 7")]
        [InlineData("xplane", "", BAT + "P1:1;=@audio/capt/mic_push1;P1:9;=@comm/com1_audio_sel;P2:33;=@audio/fo/mic_push1;X @audio/capt/mic_indicator1=1;=MB outputs on:|9;X @comm/audio_sel_com1=1;=MB outputs on:|9 33")]
        [InlineData("xplane", "", BAT + "P1:45;=sim/radios/adf1_standy_flip;P1:46;=@toggle_switch/adf_ant1;P1:47;=@toggle_switch/off_on1;T1:41,1:42;=sim/radios/stby_adf1_hundreds_thous_up;X ~adf1_frequency_hz=350;=DY1 displays 17=0 18=0 19=5 20=3 21=_;X @toggle_switch/adf_ant1=1;=MB outputs on:|38")]
        [InlineData("xplane", "", BAT + "T1:49,1:50;=@knob/xpndr_1000_up;P1:59;=@push/button_transponder_ident_dn;P1:62;=@knob/transponder_mode_up;X ~transponder_code=1200;=22=2 23=1;X @transponder/indicators/xpond_fail=1;=MB outputs on:|1;X @switch/xpndr_atc_pos=1;=MB outputs on:|1 2 4")]
        [InlineData("xplane", "", BAT + "P1:33;=@toggle_switch/stab_trim_overide;P1:34;=begin @buttons/cabin_doorPB_ups;R1:34;=end @buttons/cabin_doorPB_ups;X @annunciator/door_lock_fail=1;=MB outputs on:|25")]
        [InlineData("xplane", "", BAT + "P37;=begin @push/butt_cargo_fire_testL;X @annunciator/cargo_fire=1;=MB outputs on:|41 42 48;X @push_botton/cargo_fire_test=1;=MB outputs on:|45 47")]
        [InlineData("xplane", "", BAT + "P41;=begin @toggle_switch/fire_test_fault;P51;=@fire/engine01/ext_switch/L;X @annunciator/engine1_fire=1;=MB outputs on:|52;X @annunciator/wheel_well_fire=1;=MB outputs on:|52 62")]
        [InlineData("xplane", "", "P21;=begin sim/flight/controls_rudder_trim_center_down;A 512;A 900;=begin sim/flight/controls_rudder_trim_right;X sim/cockpit2/controls/rudder_trim=0.5;=SRV servo 1 = 190")]
        [InlineData("xplane", "RUDDER_TRIM_VER=V2", "P2:31;=begin sim/flight/controls_rudder_trim_left;R2:31;=end sim/flight/controls_rudder_trim_left")]
        [InlineData("xplane", "", BAT + "=DV4 outputs on: 1 2;X @electric/battery_pos=0;=DV4 outputs on: none")]
        [InlineData("fs2020", "", "P61;=PMDG EVT_NAV1_TRANSFER_SWITCH 536870912;T1,2;=PMDG EVT_NAV2_OUTER_SELECTOR 16384;W OVERHEAD_AUDIOTUNEFREQ_CONTROLS_POWER=1;S NAV_1_ACT_FREQ=110300000;=DY1 displays 1=0 2=0 3=3 4=0 5=1 6=1;W OVERHEAD_AUDIOTUNEFREQ_CONTROLS_POWER=0;=DY1 displays 1=_ 2=_ 3=_ 4=_ 5=_ 6=_")]
        [InlineData("fs2020", "", "T25,26;=PMDG EVT_FCU_COM1_OUTER_DEC 16384;P29;=PMDG EVT_FCU_COM1_SWAP_LEFT 536870912;W I_FCU_AVIONICS_SWITCH_COM1=1;S COMACTIVEFREQ1=118275000;=MB displays 1=5 2=7 3=2 4=8 5=1 6=1")]
        [InlineData("fs2020", RT, "W I_FCU_AVIONICS_SWITCH_COM1=1;P2:2;=DV3 outputs on: 2;S VHF2ActiveFreqHz833=121500000;=MB displays 1=0 2=0 3=5 4=1 5=2 6=1;P2:7;=PMDG EVT_OH_COMM1_RADIO_ON 1")]
        [InlineData("fs2020", "", "P1:1;=PMDG EVT_ACP_CAPT_MIC_VHF1 536870912;P2:33;=PMDG EVT_ACP_FO_MIC_VHF1 536870912;P1:24;=PMDG EVT_ACP_CAPT_FILTER_SELECTOR 2;W PMDG_NG3_DATA_AVIONICS_POWER=1;F PMDG_NG3_DATA_AUDIO_CAPT_MIC=0;=MB outputs on:|9")]
        [InlineData("fs2020", "", "P1:45;=PMDG EVT_MCP_ADF_BOTH 536870912;P1:46;=PMDG EVT_MCP_ADF_AUDIO 1;T1:41,1:42;=PMDG EVT_MCP_ADF_OUTER_FREQ_DEC 16384;W PMDG_NG3_Data_ADF1_Bus_Powered=1;S ADF_ACTIVE_FREQUENCY=350000;=DY1 displays 17=0 18=0 19=5 20=3")]
        [InlineData("fs2020", "", "W I_FCU_AVIONICS_SWITCH_COM1=1;W I_FCU_AVIONICS_SWITCH_COM2=1;W PMDG_NG3_Data_ADF1_Bus_Powered=1;W PMDG_NG3_Data_ADF2_Bus_Powered=1;S COMACTIVEFREQ1=118275000;=MB displays 1=5 2=7 3=2 4=8 5=1 6=1;!MB displays 17=;S COMACTIVEFREQ2=121500000;=MB displays 17=0 18=0 19=5 20=1 21=2 22=1;!MB displays 1=;S ADF_ACTIVE_FREQUENCY=350000;=DY1 displays 17=0 18=0 19=5 20=3;!DY2 displays 17=;S ADF2_ACTIVE_FREQUENCY=1750000;=DY2 displays 17=0 18=0 19=5 20=7 21=1;!DY1 displays 17=")]
        [InlineData("fs2020", "", "T1:49,1:50;=PMDG EVT_OH_TRANSPONDER_XPNDR 16384;P1:59;=PMDG EVT_OH_TRANSPONDER_IDENT 536870912;P1:60;=PMDG EVT_OH_TRANSPONDER_MODE 0;R1:60;P1:64;=PMDG EVT_OH_TRANSPONDER_MODE 4;W XPDR_POWER=1;=MB outputs on:|2;S TRANSPONDER_CODE_BCO16=4608;=22=2 23=1;F XPDR_22_FAIL=1;=MB outputs on:|1 2")]
        [InlineData("fs2020", "", "W PED_FwdOvhdFltDkDoors=1;P1:33;=PMDG EVT_OVHD_TRIM_OVERRIDE_GUARD_OPEN 1;P1:35;=PMDG EVT_OVHD_CAB_PRESS_AUTO_SELECTOR 2;F PED_FltDkDoorLockFault=1;=MB outputs on:|25")]
        [InlineData("fs2020", "", "W LED_DOME_BRIGHTNESS=1;P33;=PMDG XCARGO_FWD_CARGO_DETECT_SELECTOR_SET 0;P40;=PMDG XCARGO_AFT_CARGO_FIRE_DISCH_SET 536870912;F LIGHT_FWD_CargoFire=1;=MB outputs on:|41")]
        [InlineData("fs2020", "", "W LED_DOME_BRIGHTNESS=1;P41;=PMDG EVT_OVHD_ENGINE_FIRE_TEST_SWITCH 0;P51;=PMDG EVT_OVHD_ENGINE_FIRE_ENG1_HANDLE_MECH 1;F EngFireHandlAnnun1=1;=MB outputs on:|52")]
        [InlineData("fs2020", "", "P21;=PMDG EVT_FLIGHT_INSTRUMENTS_AIL_TRIM 0;A 512;A 900;=PMDG EVT_GAUGES_RUD_TRIM;S RUDDER_TRIM_PCT=0.5;=SRV servo 1 = 190")]
        [InlineData("fs2020", "", "F MAIN_PANEL_BRIGHTNESS=50;W OVERHEAD_MAIN_INST_PANEL_POWER_ON=1;=DV4 outputs on: 1 2")]
        [InlineData("ifly", "", "P61;=IFLY FMS_NAV_1_TFR 0;P6;=IFLY FMS_NAV_2_TEST 0;I NAV_num_100_Status[0,4]=1;=DY1 displays 1=_ 2=_ 3=_ 4=_ 5=_ 6=1")]
        [InlineData("ifly", "", "P29;=IFLY COMMUNICATION_RTP_CAPT_TFR 0;T25,26;=IFLY COMMUNICATION_RTP_CAPT_OUTER_INC 0;I RTP_num_Status[0,36]=1;=MB displays 1=0 2=0 3=0 4=0. 5=0 6=1")]
        [InlineData("ifly", RT, "P2:2;=IFLY COMMUNICATION_RTP_CAPT_VHF_2 0;I RTP_Light_Status[1,21]=1;=DV3 outputs on: 2")]
        [InlineData("ifly", "", "P1:1;=IFLY COMMUNICATION_ACP_CAPT_MIC 0;P1:21;=IFLY COMMUNICATION_ACP_CAPT_MASK_BOOM_SET 0;P1:24;=IFLY COMMUNICATION_ACP_CAPT_FILTER_SET 2;I ACP_MIC_Light_Status[0,24]=1;=MB outputs on:|9")]
        [InlineData("ifly", "", "T1:41,1:42;=IFLY FMS_ADF_L_OUTER_INC 0;P1:46;P1:47;R1:47;=IFLY FMS_ADF_L_MODE_SET 2;I ADF_FLAG[0]=1;=MB outputs on:|37")]
        [InlineData("ifly", "", "P1:59;=IFLY FMS_XPNDR_IDENT 0;P1:62;=IFLY FMS_XPNDR_MODE_SET 1;I Transponder_Windows_Digital_1000_Status=7;=22=0 23=7;I Transponder_Fail_Light_Status=1;=MB outputs on:|1")]
        [InlineData("ifly", "", "P1:33;=IFLY FLTCTRL_STAB_TRIM_OVERRIDE_SET 0;P1:34;=IFLY GENERAL_DOOR_LOCK_SET 0;I LOCK_FAIL_Light_Status=1;=MB outputs on:|25")]
        [InlineData("ifly", "", "P33;=IFLY FIRE_FWD_DET_SELECT_SET 0;P40;=IFLY FIRE_CARGO_FIRE_DISCH_SET 1;I DETECTOR_FAULT_Light_Status=1;=MB outputs on:|43")]
        [InlineData("ifly", "", "P21;=IFLY FLTCTRL_AILERON_TRIM_DEC 0;I Rudder_Trim_Pointer_Status=1;=SRV servo 1 = 254")]
        [InlineData("ifly", "RUDDER_TRIM_VER=V2", "P2:31;=IFLY FLTCTRL_RUDDER_TRIM_DEC 0")]
        [InlineData("ifly", "", "I LOCK_FAIL_Light_Status=1;=DV4 outputs on: 1 2;=MB outputs on:|25;I-;=DV4 outputs on: none")]
        public void Job(string sSim, string sConfig, string sScript)
        {
            // A row with "" config splits to an empty array because of RemoveEmptyEntries, so the
            // rig starts with default settings. "RUDDER_TRIM_VER=V2" gives a single entry. Rows
            // never hold more than one config line, but the '|' split lets a row carry several.
            using var oPed = new PedestalRig(sSim, sConfig.Split('|', System.StringSplitOptions.RemoveEmptyEntries));
            oPed.Run(sScript);
        }
    }
}
