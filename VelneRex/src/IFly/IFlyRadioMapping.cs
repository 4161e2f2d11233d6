using System;
using SimDefinitions;
using SimDefinitions.IFly;

namespace VelneRex.IFly
{
    /// <summary>
    /// iFly mapping of the radio tuning panels (RT_IDC and the simple VHF head VHF_IDC) and of the
    /// audio control panels (ACP_IDC, AFT_ACP_IDC). A panel index is one side: 0 captain, 1 first
    /// officer, 2 observer. The side names the command, e.g. "COMMUNICATION_RTP_CAPT_TFR", and
    /// picks the side's block in the IFlyData arrays.
    /// </summary>
    public static class IFlyRadioMapping
    {
        #region Tables

        private static readonly string[] Sides = { "CAPT", "FO", "OBS" };

        /// <summary>
        /// Radio tuning panel buttons and the command suffix each press sends.
        /// </summary>
        private static readonly CompDen[] RtpButtons =
        {
            CompDen.VHF1Button, CompDen.VHF2Button, CompDen.VHF3Button, CompDen.HF1Button, CompDen.AMButton,
            CompDen.HF2Button, CompDen.OffButton
        };
        private static readonly string[] RtpButtonNames = { "VHF_1", "VHF_2", "VHF_3", "HF_1", "AM", "HF_2", "OFF" };

        /// <summary>
        /// Radio tuning panel lamps in RTP_Light_Status order: the six radio buttons and the
        /// offside tuning lamp.
        /// </summary>
        private static readonly CompDen[] RtpLamps =
        {
            CompDen.VHF1Button, CompDen.VHF2Button, CompDen.VHF3Button, CompDen.HF1Button, CompDen.AMButton,
            CompDen.HF2Button, CompDen.FailureLed
        };

        /// <summary>
        /// Mic buttons in mic selector order (VHF 1-3, HF 1-2, FLT, SVC, PA) and receiver buttons in
        /// ACP_SEL_RECV order (VHF 1-3, HF 1-2, FLT, SVC, PA, NAV 1-2, ADF 1-2, MKR, SPKR). On the
        /// captain and first officer panels button and lamp share one id.
        /// </summary>
        private static readonly CompDen[] AcpMics =
        {
            CompDen.ACP_MIC_VHF1, CompDen.ACP_MIC_VHF2, CompDen.ACP_MIC_VHF3, CompDen.ACP_MIC_HF1,
            CompDen.ACP_MIC_HF2, CompDen.ACP_MIC_FLT, CompDen.ACP_MIC_SVC, CompDen.ACP_MIC_PA
        };
        private static readonly CompDen[] AcpReceivers =
        {
            CompDen.ACP_VOL_VHF1, CompDen.ACP_VOL_VHF2, CompDen.ACP_VOL_VHF3, CompDen.ACP_VOL_HF1,
            CompDen.ACP_VOL_HF2, CompDen.ACP_VOL_FLT, CompDen.ACP_VOL_SVC, CompDen.ACP_VOL_PA,
            CompDen.ACP_VOL_NAV1, CompDen.ACP_VOL_NAV2, CompDen.ACP_VOL_ADF1, CompDen.ACP_VOL_ADF2,
            CompDen.ACP_VOL_MKR, CompDen.ACP_VOL_SPKR
        };

        /// <summary>
        /// The observer panel in the same orders, with a digin button and a digout lamp of the same
        /// number (MIC1-8 = VHF1..PA, as the PMDG mic selector events give them).
        /// </summary>
        private static readonly CompDen[] ObsMicInputs =
        {
            CompDen.digin_01, CompDen.digin_02, CompDen.digin_03, CompDen.digin_13,
            CompDen.digin_14, CompDen.digin_15, CompDen.digin_16, CompDen.digin_17
        };
        private static readonly CompDen[] ObsMicLamps =
        {
            CompDen.digout_01, CompDen.digout_02, CompDen.digout_03, CompDen.digout_13,
            CompDen.digout_14, CompDen.digout_15, CompDen.digout_16, CompDen.digout_17
        };
        private static readonly CompDen[] ObsReceiverInputs =
        {
            CompDen.digin_04, CompDen.digin_05, CompDen.digin_06, CompDen.digin_11, CompDen.digin_12,
            CompDen.digin_19, CompDen.digin_20, CompDen.digin_21, CompDen.digin_07, CompDen.digin_08,
            CompDen.digin_09, CompDen.digin_10, CompDen.digin_18, CompDen.digin_22
        };
        private static readonly CompDen[] ObsReceiverLamps =
        {
            CompDen.digout_04, CompDen.digout_05, CompDen.digout_06, CompDen.digout_11, CompDen.digout_12,
            CompDen.digout_19, CompDen.digout_20, CompDen.digout_21, CompDen.digout_07, CompDen.digout_08,
            CompDen.digout_09, CompDen.digout_10, CompDen.digout_18, CompDen.digout_22
        };

        #endregion

        #region Radio tuning panels

        /// <summary>
        /// 0 for the captain side (VHF head F, captain RT), 1 for the first officer side (G, FO RT),
        /// 2 for the observer RT, -1 for any other location. Compared one by one, not switched on,
        /// since names of one side may share a value.
        /// </summary>
        public static int RadioIndex(ModLoc location)
        {
            if (location == ModLoc.F || location == ModLoc.RT_CPT_PanelLocation)
                return 0;
            if (location == ModLoc.G || location == ModLoc.RT_FO_PanelLocation)
                return 1;
            return location == ModLoc.RT_Observer_PanelLocation ? 2 : -1;
        }

        /// <summary>
        /// Knobs (ENCODER_1 MHz, ENCODER_2 kHz) send one OUTER/INNER INC or DEC per detent. Buttons
        /// send on the press (state false) only: PB_1 TFR, PB_2 TEST, the radio buttons and OFF
        /// their own command. Anything else gives null.
        /// </summary>
        public static IFlyPanelCommand RtpInput(int index, CompDen id, CompType type, CompPinDen pin, bool state, int direction)
        {
            if (index < 0 || index >= Sides.Length)
                return null;
            string prefix = "COMMUNICATION_RTP_" + Sides[index] + "_";
            if (id == CompDen.ENCODER_1 || id == CompDen.ENCODER_2)
                return direction == 0 ? null : IFlyMapping.Command(prefix + (id == CompDen.ENCODER_1 ? "OUTER" : "INNER") + (direction > 0 ? "_INC" : "_DEC"));
            if (state)
                return null;
            if (id == CompDen.PB_1)
                return IFlyMapping.Command(prefix + "TFR");
            if (id == CompDen.PB_2)
                return IFlyMapping.Command(prefix + "TEST");
            int button = Array.IndexOf(RtpButtons, id);
            return button < 0 ? null : IFlyMapping.Command(prefix + RtpButtonNames[button]);
        }

        /// <summary>
        /// Lamps from this side's seven RTP_Light_Status entries. The displays show this side's
        /// twelve RTP_num_Status digits (active then standby, six each, e.g. 1 1 8 2 7 5) with the
        /// point before the kHz; codes above 9 are blank. No snapshot puts lamps off and displays
        /// blank.
        /// </summary>
        public static void RtpOutputs(int index, IFlyData? data, Action<CompDen, bool> light, Action<CompDen, string, short> display)
        {
            if (index < 0 || index >= Sides.Length)
                return;
            IFlyData d = data.GetValueOrDefault();
            for (int i = 0; i < RtpLamps.Length; i++)
                light(RtpLamps[i], data.HasValue && IFlyMapping.Lamp(At(d.RTP_Light_Status, index * RtpLamps.Length + i, 0)));
            for (int k = 0; k < 2; k++)
            {
                char[] digits = new char[6];
                for (int i = 0; i < digits.Length; i++)
                    digits[i] = IFlyMapping.Digit(data.HasValue ? At(d.RTP_num_Status, index * 12 + k * 6 + i, 10) : (byte)10);
                string text = new string(digits);
                display(k == 0 ? CompDen.DISPLAY_1 : CompDen.DISPLAY_2, text, (short)(text.Trim().Length > 0 ? 3 : 0));
            }
        }

        #endregion

        #region Audio control panels

        /// <summary>
        /// Mic and receiver buttons send MIC or RECEIVER with the button's number in the orders
        /// above, on the press only. Switches send their position, maintained: captain and first
        /// officer R/T-I/C and ALT-NORM the pin state, MASK-BOOM 2 - position, the filter selector
        /// 0 (POS_1 made), 2 (POS_3 made) or 1 (a pin released); observer CABIN and CAPTAIN the pin
        /// state, INTERPHONE the position, VOLUME the tag 0-2 when made. An unknown position gives
        /// null.
        /// </summary>
        public static IFlyPanelCommand AudioInput(int index, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int position)
        {
            if (index < 0 || index >= Sides.Length)
                return null;
            string prefix = "COMMUNICATION_ACP_" + Sides[index] + "_";
            bool observer = index == 2;
            int button = Array.IndexOf(observer ? ObsMicInputs : AcpMics, id);
            if (button >= 0)
                return state ? null : IFlyMapping.Command(prefix + "MIC", button);
            button = Array.IndexOf(observer ? ObsReceiverInputs : AcpReceivers, id);
            if (button >= 0)
                return state ? null : IFlyMapping.Command(prefix + "RECEIVER", button);
            if (observer)
            {
                int volume;
                if (id == CompDen.digin_0 || id == CompDen.digin_1)
                    return IFlyMapping.Command(prefix + (id == CompDen.digin_0 ? "CABIN_SET" : "CAPTAIN_SET"), state ? 1 : 0, true);
                if (id == CompDen.digin_2)
                    return position < 0 ? null : IFlyMapping.Command(prefix + "INTERPHONE_SET", position, true);
                if (id == CompDen.digin_29 && !state && int.TryParse(tag, out volume) && volume >= 0 && volume <= 2)
                    return IFlyMapping.Command(prefix + "VOLUME_SET", volume, true);
                return null;
            }
            if (id == CompDen.ACP_TEST || id == CompDen.ACP_SEL_H)
                return IFlyMapping.Command(prefix + (id == CompDen.ACP_TEST ? "RT_IC_SET" : "ALT_NORM_SET"), state ? 1 : 0, true);
            if (id == CompDen.ACP_STBY)
                return position < 0 ? null : IFlyMapping.Command(prefix + "MASK_BOOM_SET", 2 - position, true);
            if (id == CompDen.ACP_FREQ_SEL)
            {
                int filter = state ? 1 : pin == CompPinDen.POS_1 ? 0 : pin == CompPinDen.POS_3 ? 2 : -1;
                return filter < 0 ? null : IFlyMapping.Command(prefix + "FILTER_SET", filter, true);
            }
            return null;
        }

        /// <summary>
        /// Mic lamps from this side's eight ACP_MIC_Light_Status entries and receiver lamps from its
        /// fourteen ACP_Receiver_Light_Status entries. No snapshot puts them off.
        /// </summary>
        public static void AudioOutputs(int index, IFlyData? data, Action<CompDen, bool> light)
        {
            if (index < 0 || index >= Sides.Length)
                return;
            IFlyData d = data.GetValueOrDefault();
            CompDen[] mics = index == 2 ? ObsMicLamps : AcpMics;
            CompDen[] receivers = index == 2 ? ObsReceiverLamps : AcpReceivers;
            for (int i = 0; i < mics.Length; i++)
                light(mics[i], data.HasValue && IFlyMapping.Lamp(At(d.ACP_MIC_Light_Status, index * mics.Length + i, 0)));
            for (int i = 0; i < receivers.Length; i++)
                light(receivers[i], data.HasValue && IFlyMapping.Lamp(At(d.ACP_Receiver_Light_Status, index * receivers.Length + i, 0)));
        }

        #endregion

        /// <summary>
        /// values[index], or missing when the array is absent or too short.
        /// </summary>
        private static byte At(byte[] values, int index, byte missing)
        {
            return values != null && index < values.Length ? values[index] : missing;
        }
    }
}
