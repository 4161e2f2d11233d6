/*
 * Connects an ADF radio panel module (displays, LEDs, switches and encoders) to three simulator
 * paths: X-Plane datarefs and commands, FS2020 PMDG and SimConnect variables, and iFly panel
 * commands. Incoming sim values are scaled into display digits and pushed out through
 * SetModDisplays or SetExternalDisplay. Hardware pin changes go back out as X-Plane commands, PMDG
 * events or iFly commands, depending on the path in use. Model (B737NG or PMDG777) and Location
 * (Left or Right) decide which components are registered and which branches run. The standby
 * frequency is held as two shared numbers, hundreds and last two digits: the FS2020 receive
 * handlers set them, the encoder handler steps them, and the power handler replays them. The
 * active frequency text is cached the same way for replay.
 */
using System;
using System.Collections.Generic;

using XPGartevoConnector;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using SimCards;
using VelneRex.Events;
using VelneRex.IFly;

namespace VelneRex.Modules.Pedestal
{
    /// <summary>
    /// One instance serves one panel side. The constructor maps Left to ADF_CAP and Right to
    /// ADF_FO, and most handlers below branch on Location again to pick ADF1 or ADF2.
    /// </summary>
    public class ADF_IDC : SimMod_IDC
    {
        private float miPrevAdf1SelPos = 0, miPrevAdf1OnPos = 0;

        /// <summary>
        /// Holds the last active frequency text accepted from SimConnect, as produced by
        /// TryGetAdfDisplayFrequency (for example "3500"). It stays empty until the first valid
        /// value, and SetModPowerSC writes it back to the first display when power returns.
        /// </summary>
        protected string msActFreq = "";
        /// <summary>
        /// Holds the standby frequency in display units, split into hundreds and last two digits,
        /// so 2000 is stored as 20 and 0. The PMDG and SimConnect receive handlers set both parts,
        /// the FS2020 encoder handler steps them, and SetModPowerSC rebuilds the display from them.
        /// With nothing received yet they give "000".
        /// </summary>
        protected int miStbyInnFreq = 0, miStbyOutFreq = 0;

        // Properties
        public int DigitsQuantity { get; set; }
        public bool RotAdf1SyncroRequired { get; set; } // Do syncro in ADF1??? (Active->OFF, 0; ADF1->Active, 1; ADF2->Active, andar entre 0 y 1)

        /// <summary>
        /// Type is set only for Left and Right; any other location keeps whatever the base
        /// constructor set. Cached frequency text and standby parts all start empty or zero, so a
        /// power restore before any sim data shows "000" on the standby display.
        /// </summary>
        public ADF_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "ADF";

            if (oIdcMod.Location == ModLoc.Left)
            {
                Type = SimModType.ADF_CAP;
            }
            else if (oIdcMod.Location == ModLoc.Right)
            {
                Type = SimModType.ADF_FO;
            }

            // Efectuar Syncro en ADF1? inicialmente, siempre tratar de igualar ambas a
            RotAdf1SyncroRequired = false;

            // InitializeComp() -----------------------------------------
            msActFreq = "";

            miPrevAdf1SelPos = 0;
            miPrevAdf1OnPos = 0;

            miStbyInnFreq = 0;
            miStbyOutFreq = 0;

            // Add Specific Variables
            DigitsQuantity = 5;
        }
        /// <summary>
        /// Returns true for every PMDG777 module and for any Left or Right module of other models.
        /// Only a non-777 module at some other location stays off the iFly path.
        /// </summary>
        public override bool SupportsIFly
        {
            get
            {
                return Model == ModModel.PMDG777 || Location == ModLoc.Left || Location == ModLoc.Right;
            }
        }
        /// <summary>
        /// Handles switches whose meaning depends on more than the pin that changed by reading the
        /// whole maintained input snapshot. Every other pin goes through MapIFlyInput with the
        /// pin's own fields.
        /// </summary>
        protected override IFlyPanelCommand TranslateIFlyInput(BoardPin pin, int direction, int position)
        {
            if (pin.ConnectedCompID == CompDen.ADF_TONE_biSwitch && pin.ConnectedCompType == CompType.Switch3P)
            {
                // A -1 from GetIFlyTonePosition means the position cannot be resolved, so no
                // command is sent. ForgetIFlySelector then reports the same selector as
                // forgettable.
                int iTone = GetIFlyTonePosition();
                return iTone >= 0 ? IFlyMapping.Command("FMS_ADF_TONE_SET", iTone) : null;
            }
            if (Model == ModModel.B737NG && pin.ConnectedCompType == CompType.Switch3P)
            {
                if (pin.ConnectedCompID == CompDen.ADF_Swap_Switch || pin.ConnectedCompID == CompDen.ADF_Swap_Switch_RHS)
                {
                    BoardPin[] aoInputs = GetMaintainedInputSnapshot();
                    BoardPin oManual = Array.Find(aoInputs, p => p.ConnectedCompID == CompDen.ADF_Swap_Switch_RHS && p.ConnectedPinDen == CompPinDen.SwOn);
                    BoardPin oAutoOn = Array.Find(aoInputs, p => p.ConnectedCompID == CompDen.ADF_Swap_Switch && p.ConnectedPinDen == CompPinDen.SwOn);
                    // Both SwOn pins must be present in the snapshot. If either is missing the
                    // combined mode cannot be derived, and nothing is sent.
                    if (oManual == null || oAutoOn == null)
                    {
                        return null;
                    }
                    // The two switches combine into one mode, with the RHS switch taking priority:
                    // RHS on gives 2; RHS off with the other switch on gives 1; both off give 0.
                    IFlyPanelCommand oMode = IFlyMapping.Command(Location == ModLoc.Left ? "FMS_ADF_L_MODE_SET" : "FMS_ADF_R_MODE_SET", oManual.State ? 2 : (oAutoOn.State ? 1 : 0));
                    // Both swap switches share one selector key, so either of them updates the
                    // same selector entry.
                    oMode.SelectorKey = "ADF_MODE";
                    return oMode;
                }
            }
            return MapIFlyInput(Location, pin.ConnectedCompID, pin.ConnectedCompType, pin.ConnectedPinDen, pin.State, pin.Tag, direction, position);
        }
        /// <summary>
        /// Only the tone switch in an unresolved state is forgotten, which is the case where
        /// TranslateIFlyInput returns null for it.
        /// </summary>
        public override bool ForgetIFlySelector(BoardPin pin, int position)
        {
            return pin.ConnectedCompID == CompDen.ADF_TONE_biSwitch && pin.ConnectedCompType == CompType.Switch3P && GetIFlyTonePosition() < 0;
        }
        /// <summary>
        /// Reduces the tone switch to 0, 1 or 2, or -1 when unknown, from two pins in the
        /// maintained snapshot. The lower pin is SwInf. The upper pin is SwSup, or SwSmInf when no
        /// SwSup pin exists.
        /// </summary>
        private int GetIFlyTonePosition()
        {
            BoardPin[] aoInputs = GetMaintainedInputSnapshot();
            BoardPin left = Array.Find(aoInputs, p => p.ConnectedCompID == CompDen.ADF_TONE_biSwitch && p.ConnectedPinDen == CompPinDen.SwInf);
            BoardPin right = Array.Find(aoInputs, p => p.ConnectedCompID == CompDen.ADF_TONE_biSwitch && p.ConnectedPinDen == CompPinDen.SwSup);
            if (right == null)
            {
                right = Array.Find(aoInputs, p => p.ConnectedCompID == CompDen.ADF_TONE_biSwitch && p.ConnectedPinDen == CompPinDen.SwSmInf);
            }
            // Trace: lower and upper both on gives 1, lower on only gives 2, and upper on only
            // gives 0. A missing pin, or both pins off, gives -1.
            return left == null || right == null || (!left.State && !right.State) ? -1 : left.State ? (right.State ? 1 : 2) : 0;
        }
        /// <summary>
        /// Static, so it needs no instance, and it returns null whenever no mapping applies. The
        /// side letter comes from the component id when the id belongs to one side, and otherwise
        /// from location. A left-side id on a Right module therefore still targets "L".
        /// </summary>
        public static IFlyPanelCommand MapIFlyInput(ModLoc location, CompDen id, CompType type, CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            string side =
                id == CompDen.ADF_AUDIO_Led || id == CompDen.PMDG777_ADF_L || id == CompDen.PMDG777_ADF_L_NUM_100 || id == CompDen.PMDG777_ADF_L_NUM_1 ? "L" :
                id == CompDen.ADF_AUDIO_Led_RHS || id == CompDen.PMDG777_ADF_R || id == CompDen.PMDG777_ADF_R_NUM_100 || id == CompDen.PMDG777_ADF_R_NUM_1 ? "R" :
                location == ModLoc.Right ? "R" : location == ModLoc.Left ? "L" : null;
            // A location that is neither Left nor Right, combined with a side-neutral id, leaves
            // no side, so no command can be named.
            if (side == null)
            {
                return null;
            }

            // The ADF mode selector sets the active ADF mode.
            if (type == CompType.RotarySw && (id == CompDen.ADF_AUDIO_Led || id == CompDen.ADF_AUDIO_Led_RHS || id == CompDen.PMDG777_ADF_L || id == CompDen.PMDG777_ADF_R))
            {
                int iMode;
                // Only the pin going false with a numeric tag from 1 to 3 counts, and the mode is
                // one less than the tag. Tag "3" sends mode 2 under the selector key for that
                // side. Any other tag or state falls through to the checks below and ends as null.
                if (!state && int.TryParse(tag, out iMode) && iMode >= 1 && iMode <= 3)
                {
                    IFlyPanelCommand oCommand = IFlyMapping.Command("FMS_ADF_" + side + "_MODE_SET", iMode - 1);
                    oCommand.SelectorKey = "ADF_MODE_" + side;
                    return oCommand;
                }
            }

            // The ADF tone switch is a three-position selector.
            if (type == CompType.Switch3P && id == CompDen.ADF_TONE_biSwitch)
            {
                // Only the two lower pins react, and the position is reversed: position 0 sends
                // tone 2, 1 sends 1 and 2 sends 0. Positions outside 0 to 2 give null.
                if (pin == CompPinDen.SwSmInf || pin == CompPinDen.SwInf)
                {
                    return position >= 0 && position <= 2 ? IFlyMapping.Command("FMS_ADF_TONE_SET", 2 - position) : null;
                }
            }

            // A direction of zero means no movement and yields null.
            if (type == CompType.Encoder && direction != 0)
            {
                // The hundreds knobs (ADF_Freq_1_Encoder and the NUM_100 ids) form the OUTER
                // group. The ones knobs (ADF_Freq_2_Encoder and the NUM_1 ids) form the INNER
                // group. Any other encoder id gives null.
                string actionGroup =
                    id == CompDen.ADF_Freq_1_Encoder || id == CompDen.PMDG777_ADF_L_NUM_100 || id == CompDen.PMDG777_ADF_R_NUM_100 ? "OUTER" :
                    id == CompDen.ADF_Freq_2_Encoder || id == CompDen.PMDG777_ADF_L_NUM_1 || id == CompDen.PMDG777_ADF_R_NUM_1 ? "INNER" :
                    null;
                if (actionGroup != null)
                {
                    // The name is built from side, group and direction. For example,
                    // PMDG777_ADF_R_NUM_1 turned down gives "FMS_ADF_R_INNER_DEC".
                    return IFlyMapping.Command("FMS_ADF_" + side + "_" + actionGroup + (direction > 0 ? "_INC" : "_DEC"), 0d, false, 0d);
                }
            }
            return null;
        }
        /// <summary>
        /// A null snapshot is replaced by an empty IFlyData so array reads are defined. In that
        /// case all four lights are forced off and PutIFlyAdf blanks the displays. On the 777 ADF1
        /// goes on the first display and ADF2 on the second. Other models show their own side's ADF
        /// on the first display and blank the second with six spaces.
        /// </summary>
        public override void ReceiveIFlyData(IFlyData? snapshot)
        {
            IFlyData data = snapshot ?? new IFlyData();
            if (Model == ModModel.PMDG777)
            {
                PutIFlyAdf(0, CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, snapshot);
                PutIFlyAdf(1, CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, snapshot);
            }
            else
            {
                PutIFlyAdf(Location == ModLoc.Left ? 0 : 1, CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, snapshot);
                SetExternalDisplay(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, "      ", 0);
            }
            // Array index 0 drives the left LEDs and index 1 the right ones, whatever this
            // module's Location.
            SetExternalLight(CompDen.ADF_AUDIO_Led, snapshot != null && IFlyMapping.ArrayValue(data.ADF_FLAG, 0) == 1);
            SetExternalLight(CompDen.ADF_AUDIO_Led_RHS, snapshot != null && IFlyMapping.ArrayValue(data.ADF_FLAG, 1) == 1);
            SetExternalLight(CompDen.ADF_ANT_Led, snapshot != null && IFlyMapping.ArrayValue(data.ANT_FLAG, 0) == 1);
            SetExternalLight(CompDen.ADF_ANT_Led_RHS, snapshot != null && IFlyMapping.ArrayValue(data.ANT_FLAG, 1) == 1);
        }

        /// <summary>
        /// Builds a six-character text for one ADF: a leading space, then one digit each from the
        /// 1000, 100, 10, 1 and 0.1 status arrays at index side. An array that is null, or not
        /// exactly two entries long, yields code 10 for that digit, which then goes through
        /// AdfDigit like any other code.
        /// </summary>
        private void PutIFlyAdf(int side, CompDen id, IFlyData? snapshot)
        {
            IFlyData data = snapshot ?? new IFlyData();
            Func<byte[], byte> value = array => array == null || array.Length != 2 ? (byte)10 : array[side];
            // Each digit position passes its own second argument to AdfDigit, and a matching code
            // is drawn as '8'.
            string display = " " + new string(new[] { AdfDigit(value(data.ADF_num_1000_Status), 255), AdfDigit(value(data.ADF_num_100_Status), 11), AdfDigit(value(data.ADF_num_10_Status), 12), AdfDigit(value(data.ADF_num_1_Status), 11), AdfDigit(value(data.ADF_num_01_Status), 255) });
            // The third argument is 5 when this side's point flag is 1 in a real snapshot, and 0
            // otherwise. With no snapshot six spaces are shown.
            SetExternalDisplay(id, snapshot == null ? "      " : display, snapshot != null && IFlyMapping.ArrayValue(data.ADF_num_point4_Status, side) == 1 ? (short)5 : (short)0);
        }
        /// <summary>
        /// A value equal to fullCode is drawn as '8'. Any other value is passed to
        /// IFlyMapping.Digit.
        /// </summary>
        private static char AdfDigit(byte value, byte fullCode)
        {
            return value == fullCode ? '8' : IFlyMapping.Digit(value);
        }

        // Topics Implementations
        public override void AddComps()
        {
            // The 777 mode rotaries are added only when routing is explicitly false. A null
            // moCylaRix leaves them out, because null compared with false is false.
            if (Model == ModModel.PMDG777)
            {
                if (moCylaRix?.SimulatorInputRoutingEnabled == false)
                {
                    AddComp(CompDen.PMDG777_ADF_L, CompType.RotarySw, RotaryType.FiveSwDigitalBit);
                    AddComp(CompDen.PMDG777_ADF_R, CompType.RotarySw, RotaryType.FiveSwDigitalBit);
                }
            }
            // Both displays are registered for every model. On the 777 the second one shows ADF2
            // rather than a standby value.
            AddComp(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, CompType.Display7Seg, Display7SegType.SixDigLeftAlign);
            AddComp(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, CompType.Display7Seg, Display7SegType.SixDigLeftAlign);
            if (Model == ModModel.B737NG)
            {
                AddComp(CompDen.ADF_Com1_PbSw, CompType.Pushbutton, PushbuttonType.TypicalNG);
                AddComp(CompDen.ADF_Swap_Switch, CompType.Switch3P, SwitchType.SW_3P_NON);
                AddComp(CompDen.ADF_Swap_Switch_RHS, CompType.Switch3P, SwitchType.SW_3P_NON);
                AddComp(CompDen.ADF_Freq_1_Encoder, CompType.Encoder, EncoderType.Digital_2Bits);
                AddComp(CompDen.ADF_Freq_2_Encoder, CompType.Encoder, EncoderType.Digital_2Bits);
                AddComp(CompDen.ADF_AUDIO_Led, CompType.Led, LedType.Bit_3v3);
                AddComp(CompDen.ADF_ANT_Led, CompType.Led, LedType.Bit_3v3);
                AddComp(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, LedType.Bit_3v3);
                AddComp(CompDen.ADF_ANT_Led_RHS, CompType.Led, LedType.Bit_3v3);
            }
            else if (Model == ModModel.PMDG777)
            {
                // On the 777 the ADF_AUDIO_Led ids are registered as rotary selectors, not LEDs.
                // MapIFlyInput reads them as the left and right mode selectors.
                AddComp(CompDen.ADF_AUDIO_Led, CompType.RotarySw, RotaryType.FiveSwDigitalBit);
                AddComp(CompDen.ADF_AUDIO_Led_RHS, CompType.RotarySw, RotaryType.FiveSwDigitalBit);
                AddComp(CompDen.ADF_TONE_biSwitch, CompType.Switch3P, SwitchType.SW_3P_NON);
                AddComp(CompDen.PMDG777_ADF_L_NUM_100, CompType.Encoder, EncoderType.Digital_2Bits);
                AddComp(CompDen.PMDG777_ADF_L_NUM_1, CompType.Encoder, EncoderType.Digital_2Bits);
                AddComp(CompDen.PMDG777_ADF_R_NUM_100, CompType.Encoder, EncoderType.Digital_2Bits);
                AddComp(CompDen.PMDG777_ADF_R_NUM_1, CompType.Encoder, EncoderType.Digital_2Bits);
            }
        }
        /// <summary>
        /// A 737NG module subscribes only its own side's ADF datarefs, picked by Location. A 777
        /// module subscribes both ADFs' frequencies, but only ADF1 power. Other models add nothing
        /// here. The base subscriptions run after these in every case.
        /// </summary>
        public override void SubscribeXP()
        {
            if (Model == ModModel.B737NG)
            {

                if (Location == ModLoc.Left)
                {
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz, 25);
                    SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz, 25);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_adf_ant1, 25);
                }
                else if (Location == ModLoc.Right)
                {
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2Power, 25);
                    SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz, 25);
                    SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz, 25);
                    SubscribeXP(ZiboDataRefs.B738_toggle_switch_adf_ant2, 25);
                }
            }
            else if (Model == ModModel.PMDG777)
            {
                SubscribeXP(DataRefs.OperationFailuresRelCom1, 25);
                SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1Power, 25);
                SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz, 25);
                SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz, 25);
                SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz, 25);
                SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz, 25);
            }
            base.SubscribeXP();
        }
        /// <summary>
        /// Runs only while Enabled, and exceptions are logged rather than rethrown. The frequency
        /// cases reassign value, so the base handler called at the end receives the multiplied
        /// number for those datarefs.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // CAPTAIN ADF
                        case DataRefs.Cockpit2RadiosActuatorsAdf1Power:
                            // Aligns the RHS swap switch with the power dataref through the given
                            // toggle command, then applies power via SetModPowerXP, which repaints
                            // or blanks the LEDs and displays.
                            SyncroHW_Switch2P_WithXplane(CompDen.ADF_Swap_Switch_RHS, value, ZiboCommands.B738_toggle_switch_off_on1, true);// Cambios de posicion de la barra Standby->Active->Rot Encoder
                            SetModPowerXP(value);
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz:
                            // The value is multiplied by 10, then drawn with 5 digits above 10000
                            // and with 4 otherwise. For example, 350 becomes 3500 with 4 digits,
                            // and 1750 becomes 17500 with 5.
                            value = value * 10;
                            if (value > 10000)
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, value, " ", 5);
                            }
                            else
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, value, " ", 4);
                            }

                            break;
                        case DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz:
                            // The 777 panel has no standby display: its second display shows ADF2.
                            if (Model == ModModel.PMDG777) break;
                            value = value * 10;
                            if (value > 10000)
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, value, " ", 5);
                            }
                            else
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, value, " ", 4);
                            }
                            break;
                        // ADF Audio toggle switches
                        case "laminar/B738/toggle_switch/adf_ant1":	// CAPTAIN ADF audio
                            SyncroHW_Switch2P_WithXplane(CompDen.ADF_Swap_Switch, value, ZiboCommands.B738_toggle_switch_adf_ant1, true);

                            // The AUDIO LEDs get the inverse of the dataref and the ANT LEDs get
                            // the dataref itself, so 1 lights ANT and clears AUDIO. The LHS and
                            // RHS pairs receive the same values. Without power all four stay dark.
                            float val1 = 1;
                            if (value == 1)
                            {
                                val1 = 0;
                            }
                            if (Power == 1)
                            {
                                SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, val1);
                                SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, value);
                                SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, val1);
                                SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, value);
                            }
                            else
                            {
                                SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, 0);
                            }
                            break;
                        // FO ADF
                        case DataRefs.Cockpit2RadiosActuatorsAdf2Power:
                            SyncroHW_Switch2P_WithXplane(CompDen.ADF_Swap_Switch_RHS, value, ZiboCommands.B738_toggle_switch_off_on2, true);// Cambios de posicion de la barra Standby->Active->Rot Encoder
                            SetModPowerXP(value);
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz:
                            value = value * 10;
                            // On the 777 panel ADF2 has the second display, as on the iFly path.
                            CompDen iAdf2Disp = Model == ModModel.PMDG777 ? CompDen.ADF_STDBYFree_Frequency_2Dig_Disp : CompDen.ADF_STDBYFree_Frequency_3Dig_Disp;
                            if (value > 10000)
                            {
                                SetModDisplays(iAdf2Disp, value, " ", 5);
                            }
                            else
                            {
                                SetModDisplays(iAdf2Disp, value, " ", 4);
                            }

                            break;
                        case DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz:
                            // As with the ADF1 standby case, the 777 skips this dataref because
                            // its second display belongs to the ADF2 active frequency.
                            if (Model == ModModel.PMDG777) break;
                            value = value * 10;
                            if (value > 10000)
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, value, " ", 5);
                            }
                            else
                            {
                                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, value, " ", 4);
                            }

                            break;
                        // ADF Audio toggle switches
                        case "laminar/B738/toggle_switch/adf_ant2":	// FO ADF audio
                            SyncroHW_Switch2P_WithXplane(CompDen.ADF_Swap_Switch, value, ZiboCommands.B738_toggle_switch_adf_ant2, true);
                            // Same LED logic as the adf_ant1 case, driven by the adf_ant2 dataref.
                            float val2 = 1;
                            if (value == 1)
                            {
                                val2 = 0;
                            }

                            if (Power == 1)
                            {
                                SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, val2);
                                SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, value);
                                SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, val2);
                                SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, value);
                            }
                            else
                            {
                                SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, 0);
                                SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, 0);
                            }
                            break;
                        // Audio selection datarefs are accepted but change nothing locally; they
                        // still reach the base handler below.
                        case "sim/cockpit2/radios/actuators/audio_selection_adf1":
                            break;
                        case "sim/cockpit2/radios/actuators/audio_selection_adf2":
                            break;
                    }
                    // Every dataref reaches the base handler after local handling, whether or not
                    // a case above matched it.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// String-valued datarefs are accepted and ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            switch (dataref)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends a pin change to X-Plane only when a connector exists, the module is Enabled and
        /// the connector reports a local endpoint. Left goes to the captain handler and every other
        /// location goes to the FO handler. Exceptions rethrown by either handler are logged here.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() == null)
                    { return; }
                    if (Location == ModLoc.Left)
                    {
                        ManageSimCardDigInputXPCapSide(oPin);
                    }
                    else // if FO
                    {
                        ManageSimCardDigInputXPFoSide(oPin);
                    }

                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ex.Message, ex.TargetSite), false));

            }
        }
        /// <summary>
        /// Maps captain-side pins to ADF1 commands and needs the X-Plane endpoint. Caught
        /// exceptions are rethrown, so the caller logs them.
        /// </summary>
        private void ManageSimCardDigInputXPCapSide(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (moXPConnector?.XplaneEP == null)
                    { return; }
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.ADF_Com1_PbSw:
                            if (oPin.State == false) // Solo con el flanco de subida
                            {
                                moXPConnector?.SendCommand(Commands.sim_radios_adf1_standy_flip);
                            }
                            break;
                        // The swap switches send their toggle command on every pin change, so each
                        // transition in either direction toggles the sim state once.
                        case CompDen.ADF_Swap_Switch:
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_adf_ant1);
                            break;
                        case CompDen.ADF_Swap_Switch_RHS:
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_off_on1);
                            break;
                        // The first encoder steps the hundreds and thousands of the ADF1 standby
                        // frequency, and the second steps the ones and tens. SendXP_EncCommand
                        // picks the up or down command from the pin.
                        case CompDen.ADF_Freq_1_Encoder:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf1_hundreds_thous_up, Commands.sim_radios_stby_adf1_hundreds_thous_down);
                            break;
                        case CompDen.ADF_Freq_2_Encoder:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf1_ones_tens_up, Commands.sim_radios_stby_adf1_ones_tens_down);
                            break;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Same mapping as the captain side, but targeting the ADF2 standby commands and the ant2
        /// and off_on2 toggles.
        /// </summary>
        private void ManageSimCardDigInputXPFoSide(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    if (moXPConnector?.XplaneEP == null)
                    { return; }
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.ADF_Com1_PbSw:
                            if (oPin.State == false) // Solo con el flanco de subida
                            {
                                moXPConnector?.SendCommand(Commands.sim_radios_adf2_standy_flip);
                            }
                            break;
                        case CompDen.ADF_Swap_Switch:
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_adf_ant2);
                            break;
                        case CompDen.ADF_Swap_Switch_RHS:
                            moXPConnector?.SendCommand(ZiboCommands.B738_toggle_switch_off_on2);
                            break;
                        case CompDen.ADF_Freq_1_Encoder:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf2_hundreds_thous_up, Commands.sim_radios_stby_adf2_hundreds_thous_down);
                            break;
                        case CompDen.ADF_Freq_2_Encoder:
                            SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf2_ones_tens_up, Commands.sim_radios_stby_adf2_ones_tens_down);
                            break;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Reached from the ADF power dataref cases. On power-on it repaints from the connector's
        /// cached datarefs: LEDs from the ant toggle with AUDIO inverted, then both frequencies
        /// times 10. A read of float.MinValue skips that display. This path always draws 4 digits;
        /// the next frequency dataref update chooses 4 or 5 by value. Power-off clears all four
        /// LEDs and turns both displays off. Locations other than Left and Right change nothing.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float val;

            switch (Location) // Returns the corresponding model based 'location'
            {
                case ModLoc.Left:
                    if (value > 0)
                    {
                        Power = 1;
                        val = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/adf_ant1");
                        float fVal = 1;
                        if (val == 1)
                        {
                            fVal = 0;
                        }
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, fVal);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, val);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, fVal);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, val);

                        val = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz);
                        if (val > float.MinValue)
                        {
                            val = val * 10;
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, val, " ", 4);
                        }
                        val = moXPConnector.GetDataRefVal(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz);
                        if (val > float.MinValue)
                        {
                            val = val * 10;
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, val, " ", 4);
                        }
                    }
                    else
                    {
                        // Power is 0 here, so the LED calls below pass 0.
                        Power = 0;
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, Power);
                        SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, 0f, " ", 0, 0, false);
                        SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, 0f, " ", 0, 0, false);
                    }
                    break;
                case ModLoc.Right:
                    if (value > 0)
                    {
                        Power = 1;
                        val = moXPConnector.GetDataRefVal("laminar/B738/toggle_switch/adf_ant2");
                        float fVal = 1;
                        if (val == 1)
                        {
                            fVal = 0;
                        }
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, fVal);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, val);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, fVal);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, val);

                        val = moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz);
                        if (val > float.MinValue)
                        {
                            val = val * 10;
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, val, " ", 4);
                        }
                        val = moXPConnector.GetDataRefVal(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz);
                        if (val > float.MinValue)
                        {
                            val = val * 10;
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, val, " ", 4);
                        }
                    }
                    else
                    {
                        Power = 0;
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, Power);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, Power);
                        SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, 0f, " ", 0, 0, false);
                        SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, 0f, " ", 0, 0, false);
                    }
                    break;
            }
        }
        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// The base handler always runs first, through the switch default. Only the PMDG standby
        /// frequency is decoded; every other field is logged as not managed, and exceptions are
        /// logged.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            const int kiFrequencyScale = 0x50000;
            const int kiStandbyOffset = 380;
            try
            {
                // Modificar la variable local
                switch (sVal)
                {
                    default:
                        base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                        break;
                }
                switch (iField)
                {
                    case PMDG_NG3_SimVar.PMDG_NG3_Data_RAD_ADF_StdbyFREQ:
                        if (!int.TryParse(sVal, out int iScaledFrequency))
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid PMDG ADF standby frequency '{1}'", Type, sVal)));
                            break;
                        }
                        // Example: a raw value of 0x50000 times 400 gives 400 minus 380, which is
                        // 20. Then 1900 plus 20 times 5 gives 2000, stored as 20 and 0 and shown
                        // as "2000". Integer division drops any remainder below kiFrequencyScale.
                        int iFrequency = iScaledFrequency / kiFrequencyScale - kiStandbyOffset;
                        int iFrequencyDisplay = 1900 + (iFrequency * 5);
                        // A raw value low enough to push the result below zero is logged and
                        // ignored, and the tracked standby parts stay as they were.
                        if (iFrequencyDisplay < 0)
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid converted ADF standby frequency '{1}'", Type, iFrequencyDisplay)));
                            break;
                        }
                        miStbyOutFreq = iFrequencyDisplay / 100;
                        miStbyInnFreq = iFrequencyDisplay % 100;
                        string sDisp = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                        // Five-digit results get no pad and shorter ones get a single space,
                        // matching SetAdfDisplay with a width of 5.
                        if (sDisp.Length > 4)
                        {
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, sDisp, "", sDisp.Length, 0);
                        }
                        else
                        {
                            SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, sDisp, " ", sDisp.Length, 0);
                        }
                        break;
                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// A null pin is logged and ignored. The base handler runs before the ADF mapping, and an
        /// event is raised only when the mapping returns a non-zero event, with iVal as its
        /// parameter.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }
                PMDGEvents iEvt = 0;
                uint iVal = 0;

                base.ManageSimCardDigInputFS2020(oPin);
                switch (Location) // Returns the corresponding model based 'location'
                {
                    case ModLoc.Left:
                        // Left and Right both use this handler; it branches on Location internally
                        // where the LED wiring differs.
                        iEvt = ManageSimCardDigInputFS2020_CAP(oPin, ref iVal);
                        break;
                    case ModLoc.Right:
                        iEvt = ManageSimCardDigInputFS2020_CAP(oPin, ref iVal);
                        break;

                }
                if (iEvt > 0)
                {
                    OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        /// <summary>
        /// Turns one pin change into a PMDG event and value, updating local LEDs and the tracked
        /// standby digits on the way. The encoder cases leave iEvt at 0, so the caller raises no
        /// PmdgEvt for them.
        /// </summary>
        private PMDGEvents ManageSimCardDigInputFS2020_CAP(BoardPin oPin, ref uint iVal)
        {
            PMDGEvents iEvt = 0;
            int iAux_1 = 0, iAux_2 = 0;
            string sDisp = "";

            iVal = 0;

            switch (oPin.ConnectedCompID)
            {
                case CompDen.ADF_Com1_PbSw:
                    if (oPin.State == false) // Send Event only with push down
                    {
                        // The fixed value goes with the event on the push-down edge only; release
                        // sends nothing.
                        iEvt = PMDGEvents.EVT_MCP_ADF_BOTH;
                        iVal = 536870912;
                    }
                    break;
                // Pin false gives value 1 with auxiliary 0, and pin true the reverse. On a Left
                // module the AUDIO LEDs follow the value and the ANT LEDs the auxiliary; a Right
                // module swaps them.
                case CompDen.ADF_Swap_Switch:
                    iEvt = PMDGEvents.EVT_MCP_ADF_AUDIO;
                    if (oPin.State == false)
                    {
                        // 2 Vars to send em PMDG
                        iVal = 1;
                        iAux_1 = 0;
                    }
                    else
                    {
                        iVal = 0;
                        iAux_1 = 1;
                    }
                    if (Location == ModLoc.Left)
                    {
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, iVal);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, iVal);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, iAux_1);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, iAux_1);
                    }
                    else
                    {
                        SendDigOut(CompDen.ADF_AUDIO_Led, CompType.Led, iAux_1);
                        SendDigOut(CompDen.ADF_AUDIO_Led_RHS, CompType.Led, iAux_1);
                        SendDigOut(CompDen.ADF_ANT_Led, CompType.Led, iVal);
                        SendDigOut(CompDen.ADF_ANT_Led_RHS, CompType.Led, iVal);
                    }
                    break;
                case CompDen.ADF_Swap_Switch_RHS:
                    // The value is 1 when the pin is false and 0 otherwise; no LEDs change for
                    // this switch.
                    iEvt = PMDGEvents.EVT_MCP_ADF_ACTIVE;
                    if (oPin.State == false)
                    {
                        // 1 Var to send em PMDG
                        iVal = 1;
                    }
                    else
                    {
                        iVal = 0;
                    }
                    break;
                // iAux_1 holds the step returned by SendSC_EncoderEvt, and only its sign is used
                // below.
                case CompDen.ADF_Freq_1_Encoder:
                    // Update every encoder change with only 1 SimVar
                    iAux_1 = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_ADF_OUTER_FREQ_DEC);

                    // If the tracked hundreds end in 0 and the step is down, or end in 9 and the
                    // step is up, SendSC_EncoderEvt is called a second time. iAux_1 then holds
                    // that second result.
                    if (miStbyOutFreq.ToString().EndsWith("0")) // 190-195-200-205-210-215-220                ;1750
                    {
                        if (iAux_1 < 0)
                        {
                            iAux_1 = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_ADF_OUTER_FREQ_DEC);
                        }
                    }
                    else if (miStbyOutFreq.ToString().EndsWith("9") && iAux_1 > 0)
                    {
                        iAux_1 = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_ADF_OUTER_FREQ_DEC);
                    }

                    // The tracked hundreds move by one and wrap: above 175 they go to 19, and
                    // below 19 they go to 175. The display is not redrawn here; the next inner
                    // change or standby message draws it.
                    if (iAux_1 > 0)
                    {
                        miStbyOutFreq++;
                        if (miStbyOutFreq > 175)
                        {
                            miStbyOutFreq = 19;
                        }
                    }
                    else if (iAux_1 < 0)
                    {
                        miStbyOutFreq--;
                        if (miStbyOutFreq < 19)
                        {
                            miStbyOutFreq = 175;
                        }
                    }
                    break;
                case CompDen.ADF_Freq_2_Encoder:
                    // Update every encoder change with only 1 SimVar
                    iAux_1 = SendSC_EncoderEvt(oPin, PMDGEvents.EVT_MCP_ADF_INNER_FREQ_DEC);

                    // Inner digits step by 5 and wrap without carrying into the hundreds: 95 up
                    // gives 0, and 0 down gives 95. For example, hundreds 20 with inner 95 turned
                    // up shows "2000".
                    if (iAux_1 > 0)
                    {
                        miStbyInnFreq += 5;
                        if (miStbyInnFreq > 95)
                        {
                            miStbyInnFreq = 0;
                        }
                    }
                    else if (iAux_1 < 0)
                    {
                        miStbyInnFreq -= 5;
                        if (miStbyInnFreq < 0)
                        {
                            miStbyInnFreq = 95;
                        }
                    }
                    if (iAux_1 != 0)
                    {
                        sDisp = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                        SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, sDisp, "", sDisp.Length, 0);
                        Console.WriteLine("ADF INNER_FREQ: " + sDisp);
                    }
                    break;
            }
            return iEvt;
        }
        private PMDGEvents ManageSimCardDigInputFS2020_FO(BoardPin oPin, ref uint iVal)
        {
            PMDGEvents iEvt = 0;
            iVal = 0;
            return iEvt;
        }
        /// <summary>
        /// The base handler runs first. The case guards route by side: Left takes ADF1 fields,
        /// Right takes ADF2 fields, and a location that is neither takes both. A field for the
        /// other side falls to the not-managed log.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            try
            {
                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);
                switch (iField)
                {
                    // Each side takes only its own ADF (Left ADF1, Right ADF2); the other side's
                    // value goes to the default below.
                    case SeveralModsSimVar.ADF_ACTIVE_FREQUENCY when Location != ModLoc.Right:
                    case SeveralModsSimVar.ADF2_ACTIVE_FREQUENCY when Location != ModLoc.Left:
                        // An unparsable or out-of-range value is logged, and the cached text and
                        // display stay unchanged.
                        if (!TryGetAdfDisplayFrequency(sVal, out string sActiveFrequency, out int iActiveFrequency))
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid ADF active frequency '{1}'", Type, sVal)));
                            break;
                        }
                        msActFreq = sActiveFrequency;
                        SetAdfDisplay(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, sActiveFrequency);
                        break;

                    case SeveralModsSimVar.ADF_STANDBY_FREQUENCY when Location != ModLoc.Right:
                    case SeveralModsSimVar.ADF2_STANDBY_FREQUENCY when Location != ModLoc.Left:
                        if (!TryGetAdfDisplayFrequency(sVal, out string sStandbyFrequency, out int iStandbyFrequency))
                        {
                            OnLogMessage(this, new FsLogEventArgs(string.Format("{0}: invalid ADF standby frequency '{1}'", Type, sVal)));
                            break;
                        }
                        // Example: a standby value of 2155 gives hundreds 21 and inner 55, used
                        // later by the encoder and power handlers.
                        miStbyOutFreq = iStandbyFrequency / 100;
                        miStbyInnFreq = iStandbyFrequency % 100;
                        SetAdfDisplay(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, sStandbyFrequency);
                        break;

                    // Either ADF electric field sets Enabled for this module, whatever its
                    // Location, and only the exact text "1" enables it. Enabled gates the X-Plane
                    // receive and input paths above.
                    case SeveralModsSimVar.MODEL_ELECTRIC_ADF1_ON:
                    case SeveralModsSimVar.MODEL_ELECTRIC_ADF2_ON:
                        Enabled = sVal == "1";
                        break;

                    default:
                        OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                        break;
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }
        /// <summary>
        /// Parses with the invariant culture first, then the current culture. It then converts Hz
        /// to display units by dividing by 100, rounding midpoints away from zero. Only 1900 to
        /// 17500 are accepted: "350000" gives 3500 and "3500", while "175000" gives 1750 and fails.
        /// On failure the outputs are empty and 0.
        /// </summary>
        private bool TryGetAdfDisplayFrequency(string value, out string displayFrequency, out int displayValue)
        {
            displayFrequency = string.Empty;
            displayValue = 0;

            if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double rawFrequencyHz) &&
                !double.TryParse(value, out rawFrequencyHz))
            {
                return false;
            }

            displayValue = (int)Math.Round(rawFrequencyHz / 100.0, MidpointRounding.AwayFromZero);
            if (displayValue < 1900 || displayValue > 17500)
            {
                return false;
            }

            displayFrequency = displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        private void SetAdfDisplay(CompDen display, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // DigitsQuantity is 5 from the constructor, so "3500" gets a single space pad and
            // "12000" gets none. Null or empty text is skipped above.
            string space = value.Length < DigitsQuantity ? " " : "";
            SetModDisplays(display, value, space, value.Length, 0);
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Picks this module's power sources: a 777 module uses both ADF buses, a Left module
            // ADF1 and a Right module ADF2. Any other location gets null and the method returns at
            // once.
            PMDG_NG3_SimVar[] aoPowerSources = Model == ModModel.PMDG777 ? new[] { PMDG_NG3_SimVar.PMDG_NG3_Data_ADF1_Bus_Powered, PMDG_NG3_SimVar.PMDG_NG3_Data_ADF2_Bus_Powered } : Location == ModLoc.Left ? new[] { PMDG_NG3_SimVar.PMDG_NG3_Data_ADF1_Bus_Powered } : Location == ModLoc.Right ? new[] { PMDG_NG3_SimVar.PMDG_NG3_Data_ADF2_Bus_Powered } : null;
            // Fields that are not one of the chosen power sources leave Power untouched.
            if (aoPowerSources == null || !IsPmdgPowerField(miField, aoPowerSources))
            {
                return;
            }

            // Power becomes 1 when IsAnyPmdgBusPowered reports any of the chosen buses powered,
            // and 0 otherwise.
            Power = (byte)(IsAnyPmdgBusPowered(miField, value, oListVars2, aoPowerSources) ? 1 : 0);
            // Off turns every display component off. On redraws the displays from the cached
            // active text and the tracked standby parts, since values may have arrived while the
            // power was off.
            if (Power == 0f)
            {
                foreach (GartevoComponents.Component OComp in FindComponents(CompClass.Display))
                {
                    SetModDisplaysOFF(OComp.ID);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(msActFreq))
                {
                    SetModDisplays(CompDen.ADF_STDBYFree_Frequency_3Dig_Disp, msActFreq, "", msActFreq.Length, 0);
                }
                string sDisp = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                SetModDisplays(CompDen.ADF_STDBYFree_Frequency_2Dig_Disp, sDisp, "", sDisp.Length, 0);
            }
        }
    }
}
