/*
 * Drives a radio tuning panel that can sit on the captain, first officer or observer side, and
 * keeps its buttons, LEDs and seven-segment frequency displays in step with X-Plane, FS2020 or an
 * IFly feed. SelLoc records which of the three VHF radios the panel shows, using panel locations
 * as codes: captain stands for VHF1, first officer for VHF2 and observer for VHF3. Simulator
 * status events and local button presses both move it. X-Plane sends COM1 and COM2 frequencies as
 * whole values, but COM3 as separate MHz and kHz parts, which are cached as padded strings and
 * joined into one six-digit string. For FS2020 each radio's last active and standby frequencies
 * are cached by index, so selecting a radio can redraw at once. SubscribeXP picks the datarefs by
 * Location, and the receive and input handlers route data and commands by that same Location.
 */
using System.Collections.Generic;
using System.Globalization;

namespace VelneRex.Modules.Pedestal
{
    // Modulo para Radio Transmission Panel (VHF). Hereda VHF_IDC.
    public class RT_IDC : VHF_IDC
    {
        #region Attributes

        /// <summary>
        /// Radio currently shown on the displays, coded as a panel location: captain means VHF1,
        /// first officer VHF2, observer VHF3. It starts as the panel's own Location. It changes on
        /// any vhf status dataref that arrives with value 1, on local VHF button presses in both
        /// the X-Plane and FS2020 paths, and in SelectComFS2020. GetSelectedComIndexFS2020 turns it
        /// into 0, 1, 2, or -1 for any other value.
        /// </summary>
        private SimDefinitions.ModLoc SelLoc;

        /// <summary>
        /// The four COM3 part strings are each kept three characters long and zero-padded. They are
        /// joined MHz first, then kHz, into a six-digit display string; MHz 118 and kHz 25 give
        /// "118" + "025" = "118025". Each starts as "000", so a frequency whose second part has not
        /// arrived yet still forms six digits.
        /// </summary>
        private string msActMHzFreq;     // Active COM3 freq, MHz part
        private string msActKHzFreq;     // Active COM3 freq, kHz part
        private string msStbMHzFreq;     // Standby COM3 freq, MHz part
        private string msStbKHzFreq;     // Standby COM3 freq, kHz part

        /// <summary>
        /// FS2020 frequency caches indexed by radio: 0 for VHF1, 1 for VHF2, 2 for VHF3. Each slot
        /// holds whole kHz rounded from the Hz SimVar, for example 118025 for 118025000 Hz. Active
        /// and standby are kept apart, so a radio that is not selected still keeps both of its
        /// values.
        /// </summary>
        private readonly double[] maFsActFreq = new double[3];
        private readonly double[] maFsStbyFreq = new double[3];

        /// <summary>
        /// A flag becomes true once its matching slot has been written, either by a received SimVar
        /// or, for standby, by a dial turn. SelectComFS2020 redraws a display only from a slot
        /// whose flag is true, so a radio never heard from leaves the display as it was. Nothing in
        /// this class sets a flag back to false.
        /// </summary>
        private readonly bool[] maFsActFreqValid = new bool[3];
        private readonly bool[] maFsStbyFreqValid = new bool[3];

        #endregion
        #region IFly Metadata
        /// <summary>
        /// Maps a panel location to the radio index used by the IFly radio mapping. A negative
        /// result marks a location the mapping does not handle, and SupportsIFly and the other IFly
        /// members pass this index on unchanged.
        /// </summary>
        private static int IFlyIndex(SimDefinitions.ModLoc location)
        {
            return IFly.IFlyRadioMapping.RadioIndex(location);
        }

        /// <summary>
        /// True only when the current Location maps to a non-negative IFly radio index.
        /// </summary>
        public override bool SupportsIFly
        {
            get { return IFlyIndex(Location) >= 0; }
        }

        /// <summary>
        /// Returns true only for an encoder pin connected to DNC1 or NAV2 while position is
        /// negative. Any other pin type or pin name, or a position of zero or more, gives false.
        /// </summary>
        public override bool ForgetIFlySelector(SimCards.BoardPin pin, int position)
        {
            if (pin.ConnectedCompType == SimDefinitions.CompType.Encoder &&
                (pin.ConnectedPinDen == SimDefinitions.CompPinDen.DNC1 ||
                 pin.ConnectedPinDen == SimDefinitions.CompPinDen.NAV2))
            {
                return position < 0;
            }

            return false;
        }

        /// <summary>
        /// Unpacks the board pin into the separate fields that MapIFlyInput takes, together with
        /// this panel's Location.
        /// </summary>
        protected override SimDefinitions.IFly.IFlyPanelCommand TranslateIFlyInput(SimCards.BoardPin pin, int direction, int position)
        {
            return MapIFlyInput(
                Location,
                pin.ConnectedCompID,
                pin.ConnectedCompType,
                pin.ConnectedPinDen,
                pin.State,
                pin.Tag,
                direction,
                position);
        }

        /// <summary>
        /// Static, so the mapping can be used without an instance. It turns the location into the
        /// IFly radio index and forwards id, type, pin, state and direction to the radio mapping,
        /// returning that mapping's command unchanged.
        /// </summary>
        public static SimDefinitions.IFly.IFlyPanelCommand MapIFlyInput(SimDefinitions.ModLoc location, SimDefinitions.CompDen id, SimDefinitions.CompType type, SimDefinitions.CompPinDen pin, bool state, string tag, int direction = 0, int position = -1)
        {
            return IFly.IFlyRadioMapping.RtpInput(IFlyIndex(location), id, type, pin, state, direction);
        }

        /// <summary>
        /// Hands the IFly data, which may be null, to the mapping along with this panel's radio
        /// index. SetExternalLight and SetExternalDisplay are passed as callbacks, so the mapping
        /// decides which lights and displays to set.
        /// </summary>
        public override void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? data)
        {
            IFly.IFlyRadioMapping.RtpOutputs(
                IFlyIndex(Location),
                data,
                SetExternalLight,
                SetExternalDisplay);
        }
        #endregion
        //Constructor principal
        public RT_IDC(CylaRix oCylaRix,
            SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_SCEth oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Only the captain and first officer locations change Type here. Any other location,
            // such as the observer panel, keeps whatever Type it already had.
            Denomination = "RT";
            // El tipo de modulo depende del sitio en que esta instalado.
            if (oIdcMod.Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation)
                Type = SimDefinitions.SimModType.RT_CPT_Panel;
            else if (oIdcMod.Location == SimDefinitions.ModLoc.RT_FO_PanelLocation)
                Type = SimDefinitions.SimModType.RT_FO_Panel;

            // Inicialmente el selector apunta al propio panel (despues se actualiza con el primer evento recibido de Xplane)
            SelLoc = Location;

            // Both frequencies start at zero and the COM3 part strings at "000". This gives the
            // first display update defined values before any simulator data arrives.
            miActFreq = 0.0;

            miStbyFreq = 0.0;

            msActMHzFreq = "000";
            msActKHzFreq = "000";

            msStbMHzFreq = "000";
            msStbKHzFreq = "000";
        }

        //Funcion para anhadir los componentes del modulo.
        public override void AddComps()
        {
            // Base components are added first; the calls below add this panel's own parts. Each
            // selection button name is registered twice, once as a latching pushbutton and once as
            // a yellow LED. The CompType passed with later SendDigOut calls tells the two apart.
            // OffButton is added only as a pushbutton, with no LED.
            base.AddComps();

            // Selector de frecuencia
            AddComp(SimDefinitions.CompDen.FrequencySelector, SimDefinitions.CompType.DualEncoder, SimDefinitions.EncoderType.DualConcentric);

            // Botones
            AddComp(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.HF1Button, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.AMButton, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.HF2Button, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);
            AddComp(SimDefinitions.CompDen.OffButton, SimDefinitions.CompType.Pushbutton, SimDefinitions.PushbuttonType.Latching);

            // Leds de los botones
            AddComp(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);
            AddComp(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);
            AddComp(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);
            AddComp(SimDefinitions.CompDen.HF1Button, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);
            AddComp(SimDefinitions.CompDen.AMButton, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);
            AddComp(SimDefinitions.CompDen.HF2Button, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);

            // Estado del modulo                        
            AddComp(SimDefinitions.CompDen.FailureLed, SimDefinitions.CompType.Led, SimDefinitions.LedType.Yellow);

            // 7-Segment displays
            AddComp(SimDefinitions.CompDen.ActiveDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.Standard7SegDisplay);
            AddComp(SimDefinitions.CompDen.StandbyDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.Standard7SegDisplay);
            // The four legacy displays use the three-digit LCD type. The observer branches write
            // the MHz and kHz parts to them separately, while ActiveDisplay and StandbyDisplay
            // take a full frequency.
            AddComp(SimDefinitions.CompDen.LegacyActiveFrequencyDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.MM3DigLCDdisplay);
            AddComp(SimDefinitions.CompDen.LegacyActiveDecimalDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.MM3DigLCDdisplay);
            AddComp(SimDefinitions.CompDen.LegacyStandbyFrequencyDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.MM3DigLCDdisplay);
            AddComp(SimDefinitions.CompDen.LegacyStandbyDecimalDisplay, SimDefinitions.CompType.Segment7Display, SimDefinitions.Display7SegType.MM3DigLCDdisplay);
        }

        #region Metodos relacionados con el Xplane
        //Funcion que se suscribe a los eventos del Xplane
        public override void SubscribeXP()
        {

            // Each location subscribes to its own side's selector status datarefs plus the power
            // and frequency datarefs it may display. The second argument differs between groups
            // and is passed through as written. A location outside the three subscribes to nothing
            // here but still reaches the base call.
            switch (Location)
            {
                // Captain side: the L-side selector and offside tuning status, COM1 failure and
                // power, and the active and standby frequencies of all three radios. All three are
                // needed because any of them can be selected on this panel.
                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:

                    // To turn on COM1 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_1_status, 20);
                    // To turn on COM2 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_2_status, 20);
                    // To turn on COM3 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_3_status, 20);
                    // COM1 failure
                    SubscribeXP(XPGartevoConnector.DataRefs.OperationFailuresRelCom1, 25);
                    // To know if COM1 (C-VHF1) is powered
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1Power, 25);
                    // Active Frequency COM1
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833, 25);
                    // Standby Frequency COM1
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833, 25);
                    // Active Frequency COM2
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833, 25);
                    // Standby Frequency COM2
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833, 25);
                    // Active COM3 kHz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    // Active COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);
                    // Standby COM3 Khz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    // Standby COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    // Offside tuning status (fail light)
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_offside_tuning_status, 25);
                    break;
                // The first officer side mirrors the captain list using R-side datarefs. It takes
                // its power from COM2 and subscribes to no failure dataref.
                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                    // To turn on COM1 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_1_status, 20);
                    // To turn on COM2 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_2_status, 20);
                    // To turn on COM3 radio indicatio light
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_3_status, 20);
                    // To know if COM2 (C-VHF2) is powered
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2Power, 25);
                    // Active Frequency COM2
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833, 25);
                    // Standby Frequency COM2
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833, 25);
                    // Active Frequency COM1
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833, 25);
                    // Standby Frequency COM1
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833, 25);
                    // Active COM3 kHz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    // Active COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);
                    // Standby COM3 Khz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    // Standby COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    // Offside tuning status (fail light)
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_offside_tuning_status, 25);
                    break;
                // Observer side: COM2 power, the COM3 data and part datarefs, and the D-side
                // selector status. It does not subscribe to the COM1 or COM2 frequencies or to an
                // offside tuning status.
                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                    // To know if COM2 (C-VHF2) is powered
                    SubscribeXP(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2Power, 25);
                    // COM3 knobs values
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_data, 25);
                    // Active COM3 kHz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz, 25);
                    // Active COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz, 25);

                    // Standby COM3 values
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_data, 25);
                    // Standby COM3 Khz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz, 25);
                    // Standby COM3 Mhz last 2 digits
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz, 25);

                    // To detect the radio selection
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_1_status, 25);
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_2_status, 25);
                    SubscribeXP(XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_3_status, 25);
                    break;
                default:
                    break;
            }

            // The base subscriptions are added after this panel's own ones.
            base.SubscribeXP();
        }

        //Funcion de recibe el evento suscrito del Xplane y se envia o actualiza el componente correspondiente
        //al cambio que ocurre. Se ejecuta en el Loop principal
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Any exception is logged with the panel Type and is not rethrown, so the caller never
            // sees it.
            try
            {
                // Values that arrive while the panel is disabled are dropped entirely, including
                // selector changes, so SelLoc is not updated either until a later status event
                // arrives while enabled.
                if (Enabled)
                {
                    switch (dataref)
                    {
                        // The offside tuning value goes to the failure LED exactly as received.
                        // The R-side case below does the same.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_offside_tuning_status:
                            SendDigOut(SimDefinitions.CompDen.FailureLed, SimDefinitions.CompType.Led, value);
                            break;
                        // COM1 power, subscribed by the captain panel, and COM2 power, subscribed
                        // by the first officer and observer panels, both go to SetModPowerXP. That
                        // method reloads or blanks the displays.
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1Power:
                            SetModPowerXP(value);
                            break;
                        // COM1 is VHF1. The captain panel shows it only while its own location
                        // (VHF1) is selected, and the first officer panel only while SelLoc is the
                        // captain location. The observer panel writes the same value to both of
                        // its legacy active displays.
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                    if (SelLoc == Location)
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_CPT_PanelLocation)
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveFrequencyDisplay, value, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Same routing as the active COM1 value, applied to the standby displays.
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                    if (SelLoc == Location)
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_CPT_PanelLocation)
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyFrequencyDisplay, value, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }                            
                            break;
                        // A status of 1 lights the LED and moves SelLoc to the matching radio. A 0
                        // only turns the LED off and leaves SelLoc unchanged. Any other value also
                        // goes to the LED as it is, without moving SelLoc.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_1_status:
                            SendDigOut(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                            break;
                        // The VHF2 and VHF3 cases work the same way, setting SelLoc to the first
                        // officer and observer locations.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_2_status:
                            SendDigOut(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_L_vhf_3_status:
                            SendDigOut(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                            break;

                        //R side
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_offside_tuning_status:
                            SendDigOut(SimDefinitions.CompDen.FailureLed, SimDefinitions.CompType.Led, value);
                            break;
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2Power:
                            SetModPowerXP(value);
                            break;
                        // COM2 is VHF2. The captain panel shows it only while SelLoc is the first
                        // officer location, and the first officer panel only while its own
                        // location is selected.
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_FO_PanelLocation)
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == Location)
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveFrequencyDisplay, value, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Standby counterpart of the COM2 active routing.
                        case XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_FO_PanelLocation)
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == Location)
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, value, 3, false);
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyFrequencyDisplay, value, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // R-side selector status updates the LEDs and SelLoc exactly as the L-side
                        // cases do.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_1_status:
                            SendDigOut(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_2_status:
                            SendDigOut(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_R_vhf_3_status:
                            SendDigOut(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                            break;

                        //COM3 de D-Side (Observer)
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz:
                            // On the captain and first officer panels, the COM3 MHz part is stored
                            // and redrawn only while VHF3 (observer location) is selected. The new
                            // part is joined to the stored kHz part; 121 with a stored "500" gives
                            // "121500", drawn through the string overload. The observer panel
                            // sends the raw value to its legacy MHz display instead.
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_Observer_PanelLocation)
                                    {
                                        // For a whole number, float.ToString gives digits with no
                                        // separator, and PadLeft brings short values up to three
                                        // characters, so 8 becomes "008". A string already three
                                        // or more characters long is left as it is.
                                        msActMHzFreq = value.ToString().PadLeft(3, '0');
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, msActMHzFreq + msActKHzFreq, "", 6, 3, false);
                                    }
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveFrequencyDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // kHz counterpart: the kHz part is stored and joined after the stored MHz
                        // part. The observer panel writes it to its legacy decimal display.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_Observer_PanelLocation)
                                    {
                                        // A kHz value of 25 pads to "025", so a stored MHz "118"
                                        // gives "118025" rather than "11825".
                                        msActKHzFreq = value.ToString().PadLeft(3, '0');
                                        SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, msActMHzFreq + msActKHzFreq, "", 6, 3, false);
                                    }
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyActiveDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Standby COM3 parts follow the same store-and-join scheme on
                        // StandbyDisplay. They have their own strings, so active and standby parts
                        // never mix.
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_Observer_PanelLocation)
                                    {
                                        msStbMHzFreq = value.ToString().PadLeft(3, '0');
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, msStbMHzFreq + msStbKHzFreq, "", 6, 3, false);
                                    }
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyFrequencyDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz:
                            switch (Location)
                            {
                                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                    if (SelLoc == SimDefinitions.ModLoc.RT_Observer_PanelLocation)
                                    {
                                        msStbKHzFreq = value.ToString().PadLeft(3, '0');
                                        SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, msStbMHzFreq + msStbKHzFreq, "", 6, 3, false);
                                    }
                                    break;
                                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                    SetModDisplays(SimDefinitions.CompDen.LegacyStandbyDecimalDisplay, value, 3, false);
                                    break;
                                default:
                                    break;
                            }
                            break;

                        // Selector del D-Side
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_1_status:
                            // The D-side selector status, subscribed only by the observer panel,
                            // updates the LEDs and SelLoc in the same way as the L and R cases.
                            SendDigOut(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_2_status:
                            SendDigOut(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                            break;
                        case XPGartevoConnector.ZiboDataRefs.B738_comm_rtp_D_vhf_3_status:
                            SendDigOut(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Led, value);
                            if (value == 1)
                                SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                            break;
                        default:
                            break;
                    }

                    // The VHF base is not called: it writes the COM1/COM2 values to the same two
                    // displays whichever radio this panel has selected.
                }
            }
            catch (System.Exception e)
            {
                // The log line adds TargetSite, the method that threw, to the message.
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        //Funcion que recibe el valor del SimCard y lo manda al Xplane
        public override void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {
            // Routes a hardware input to the handler for this panel's side. Nothing is sent when
            // there is no connector, the panel is disabled, or LocalEP returns null. Exceptions
            // are passed on to the caller.
            try
            {
                // Solo si tenemos Xplane y el modulo esta habilitado
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Location, not SelLoc, picks the handler. A panel therefore sends its own
                        // side's L, R or D commands, whichever radio it is currently showing.
                        switch (Location)
                        {
                            // Es el panel del CAPT
                            case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                                ManageSimCardDigInputXPCapSide(oPin);
                                break;
                            // Es el panel del FO
                            case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                                ManageSimCardDigInputXPFoSide(oPin);
                                break;
                            // Es el que esta instalado detras (Observer)
                            case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                                ManageSimCardDigInputXPDSide(oPin);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        // Funcion que recibe el valor del SimCard del Capt y lo manda al Xplane.
        private void ManageSimCardDigInputXPCapSide(SimCards.BoardPin oPin)
        {
            // Inputs act when the pin state is false; a true state does nothing except for
            // Encoder2. This method also requires XplaneEP, in addition to the LocalEP check in
            // the caller.
            try
            {
                // Si hay Xplane        
                if (moXPConnector != null)
                    if (moXPConnector?.XplaneEP != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {

                            // While Encoder2 reads false, both displays are filled with 888888.
                            // When it reads true again, SetModDisplays(SelLoc) reloads the
                            // selected radio's current dataref values onto the displays.
                            case SimDefinitions.CompDen.Encoder2:
                                if (!oPin.State)
                                {
                                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, 888888.0f, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, 888888.0f, 3, false);
                                }
                                else
                                    SetModDisplays(SelLoc);
                                break;
                            // Encoder1 sends the L-side frequency transfer command.
                            case SimDefinitions.CompDen.Encoder1:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_freq_txfr_sel_switch);
                                break;


                            case SimDefinitions.CompDen.OffButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_off_switch);
                                break;
                            // Encendido del VHF1
                            case SimDefinitions.CompDen.VHF1Button:
                                // Besides sending the selection command, the handler sets SelLoc
                                // and reloads the displays right away from the current dataref
                                // values, without waiting for a status event.
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_vhf_1_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF2
                            case SimDefinitions.CompDen.VHF2Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_vhf_2_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF3
                            case SimDefinitions.CompDen.VHF3Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_vhf_3_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;

                            // HF and AM buttons only send commands. They do not change SelLoc or
                            // touch the displays.
                            case SimDefinitions.CompDen.HF1Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_hf_1_sel_switch);
                                break;
                            case SimDefinitions.CompDen.HF2Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_hf_2_sel_switch);
                                break;
                            case SimDefinitions.CompDen.AMButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_L_am_sel_switch);
                                break;

                            // Encoder for Mhz
                            case SimDefinitions.CompDen.EncoderLeft:
                                // Both dials of the dual encoder go through SendXP_EncCommand with
                                // an up and a down command. Choosing between the two is left to
                                // that method.
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_L_freq_MHz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_L_freq_MHz_sel_dial_dn);
                                break;
                            // Encoder for Khz
                            case SimDefinitions.CompDen.EncoderRight:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_L_freq_khz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_L_freq_khz_sel_dial_dn);
                                break;

                            default:
                                break;
                        }
                    }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        // Funcion que recibe el valor del SimCard del FO y lo manda al Xplane
        private void ManageSimCardDigInputXPFoSide(SimCards.BoardPin oPin)
        {
            // Same handling as the captain method, using R-side commands.
            try
            {
                // Si hay Xplane        
                if (moXPConnector != null)
                    if (moXPConnector?.XplaneEP != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {

                            case SimDefinitions.CompDen.Encoder2:
                                if (!oPin.State)
                                {
                                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, 888888.0f, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, 888888.0f, 3, false);
                                }
                                else
                                    SetModDisplays(SelLoc);
                                break;
                            case SimDefinitions.CompDen.Encoder1:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_freq_txfr_sel_switch);
                                break;

                            case SimDefinitions.CompDen.OffButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_off_switch);
                                break;
                            // Encendido del VHF1
                            case SimDefinitions.CompDen.VHF1Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_vhf_1_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF2
                            case SimDefinitions.CompDen.VHF2Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_vhf_2_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF3
                            case SimDefinitions.CompDen.VHF3Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_vhf_3_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;

                            case SimDefinitions.CompDen.HF1Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_hf_1_sel_switch);
                                break;
                            case SimDefinitions.CompDen.HF2Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_hf_2_sel_switch);
                                break;
                            case SimDefinitions.CompDen.AMButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_R_am_sel_switch);
                                break;

                            // Encoder for Mhz
                            case SimDefinitions.CompDen.EncoderLeft:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_R_freq_MHz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_R_freq_MHz_sel_dial_dn);
                                break;
                            // Encoder for Khz
                            case SimDefinitions.CompDen.EncoderRight:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_R_freq_khz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_R_freq_khz_sel_dial_dn);
                                break;

                            default:
                                break;
                        }
                    }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        // Funcion que recibe el valor del SimCard del D-Side (Observer) y lo manda al Xplane
        private void ManageSimCardDigInputXPDSide(SimCards.BoardPin oPin)
        {
            // Same handling again, using D-side commands for the observer panel.
            try
            {
                // Si hay Xplane 
                if (moXPConnector != null)
                    if (moXPConnector?.XplaneEP != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {

                            case SimDefinitions.CompDen.Encoder2:
                                if (!oPin.State)
                                {
                                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, 888888.0f, 3, false);
                                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, 888888.0f, 3, false);
                                }
                                else
                                    SetModDisplays(SelLoc);
                                break;
                            case SimDefinitions.CompDen.Encoder1:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_freq_txfr_sel_switch);
                                break;

                            case SimDefinitions.CompDen.OffButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_off_switch);
                                break;
                            // Encendido del VHF1
                            case SimDefinitions.CompDen.VHF1Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_vhf_1_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_CPT_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF2
                            case SimDefinitions.CompDen.VHF2Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_vhf_2_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_FO_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;
                            // Encendido del VHF3
                            case SimDefinitions.CompDen.VHF3Button:
                                if (!oPin.State)
                                {
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_vhf_3_sel_switch);
                                    SelLoc = SimDefinitions.ModLoc.RT_Observer_PanelLocation;
                                    SetModDisplays(SelLoc);
                                }
                                break;

                            case SimDefinitions.CompDen.HF1Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_hf_1_sel_switch);
                                break;
                            case SimDefinitions.CompDen.HF2Button:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_hf_2_sel_switch);
                                break;
                            case SimDefinitions.CompDen.AMButton:
                                if (!oPin.State)
                                    moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_rtp_D_am_sel_switch);
                                break;

                            // Encoder for Mhz
                            case SimDefinitions.CompDen.EncoderLeft:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_D_freq_MHz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_D_freq_MHz_sel_dial_dn);
                                break;
                            // Encoder for Khz
                            case SimDefinitions.CompDen.EncoderRight:
                                SendXP_EncCommand(oPin.ConnectedCompID, oPin, XPGartevoConnector.ZiboCommands.B738_rtp_D_freq_khz_sel_dial_up, XPGartevoConnector.ZiboCommands.B738_rtp_D_freq_khz_sel_dial_dn);
                                break;

                            default:
                                break;
                        }
                    }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        // Funcion que envia al simcard para que muestre en 7SegDisplays los valores de frecuecnia de los 2 VHF
        private void SetModDisplays(SimDefinitions.ModLoc iLoc)
        {
            // Reads current values from the connector instead of cached fields, so it can redraw
            // right after any selection change. VHF1 and VHF2 are drawn as whole values. VHF3 is
            // rebuilt from its MHz and kHz parts into a six-digit string, as in the receive
            // handler, so 118 and 5 give "118005". Any other location leaves the displays alone.
            float lVal = 0.0f;
            switch (iLoc)
            {
                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, lVal, 3, false);
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, lVal, 3, false);
                    break;
                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, lVal, 3, false);
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, lVal, 3, false);
                    break;
                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                    // active
                    string lsMHFreqVal = "";
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz);
                    lsMHFreqVal = lVal.ToString().PadLeft(3, '0');
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz);
                    string lsKHFreqVal = "";
                    lsKHFreqVal = lVal.ToString().PadLeft(3, '0');
                    SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, lsMHFreqVal + lsKHFreqVal, "", 6, 3, false);
                    // standby
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz);
                    lsMHFreqVal = lVal.ToString().PadLeft(3, '0');
                    lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz);
                    lsKHFreqVal = lVal.ToString().PadLeft(3, '0');
                    SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, lsMHFreqVal + lsKHFreqVal, "", 6, 3, false);
                    break;
                default:
                    break;
            }
        }

        //Funcion ejecutada cuando el Host envia informacion del estado de la unidad
        // Carga los valores de Display si se enciende y no estuviera en Failure
        public override void SetModPowerXP(float value)
        {
            // Calls the base first, then reads Power and compares it with exactly 1.0f. Any other
            // value blanks both main displays with zero and zero decimals.
            float lVal = 0.0f;
            // Si se enciende y no ha fallado
            base.SetModPowerXP(value);
            if (Power == 1.0f)
            {
                // A panel with another side's radio selected shows that radio.
                if (SelLoc != Location)
                {
                    // Returns right after drawing the selected radio, so the loading of the
                    // panel's own radio below does not overwrite it.
                    SetModDisplays(SelLoc);
                    return;
                }
                switch (Location)
                {
                    case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1FrequencyHz833);
                        // A reading not greater than float.MinValue is skipped and that display
                        // keeps its value. Each of the readings below is checked separately, so
                        // one can update while another is skipped.
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, lVal, 3, false);
                        }
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom1StandbyFrequencyHz833);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, lVal, 3, false);
                        }
                        break;
                    case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2FrequencyHz833);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, lVal, 3, false);
                        }
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.DataRefs.Cockpit2RadiosActuatorsCom2StandbyFrequencyHz833);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, lVal, 3, false);
                        }
                        break;
                    // The observer panel loads its own COM3 parts into the four legacy displays,
                    // not into the combined active and standby displays.
                    case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_MHz);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.LegacyActiveFrequencyDisplay, lVal, 3, false);
                        }
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_act_freq_kHz);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.LegacyActiveDecimalDisplay, lVal, 3, false);
                        }
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_MHz);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.LegacyStandbyFrequencyDisplay, lVal, 3, false);
                        }
                        lVal = moXPConnector.GetDataRefVal(XPGartevoConnector.ZiboDataRefs.B738_comm_com3_stdby_freq_kHz);
                        if (lVal > float.MinValue)
                        {
                            SetModDisplays(SimDefinitions.CompDen.LegacyStandbyDecimalDisplay, lVal, 3, false);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The blanked state passes zero as the third argument, where the powered paths
                // pass 3.
                SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, 0, 0, false);
                SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, 0, 0, false);
            }
        }

        //Funcion que se des-suscribe a los eventos del Xplane
        public override void UnSubscribeXP()
        {
            // Only delegates to the base.
            base.UnSubscribeXP();
        }
        #endregion

        #region Metodos relacionados con MSFS2020

        /// <summary>
        /// PMDG data is handled entirely by the base; exceptions are logged instead of thrown.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar iField, string sVal, List<SimDefinitions.PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, AllPmdgData);
            }
            catch (System.Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// COM frequency fields are handled here and never reach the base; every other field is
        /// passed on. A handled value updates the per-radio cache. Only when that radio is selected
        /// does it also update miActFreq or miStbyFreq and the matching display.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SimDefinitions.SeveralModsSimVar iField, string sVal, List<SimDefinitions.SimConnectData> AllSimConnectData = null)
        {
            try
            {
                if (TryGetComFrequencyField(iField, out int radioIndex, out bool standby))
                {
                    // A value that parses neither way is logged and ignored, so the cache and
                    // displays stay unchanged.
                    if (!TryParseFrequencyHzFS2020(sVal, out double frequencyHz))
                    {
                        OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: invalid COM frequency '{1}' for {2}", Type, sVal, iField)));
                        return;
                    }

                    // The SimVar is in Hz and the cache holds whole kHz: 121500000 becomes 121500,
                    // and 118025000 becomes 118025. Rounding absorbs small float errors, so
                    // 118024999.7 also gives 118025.
                    double frequencyKHz = System.Math.Round(frequencyHz / 1000.0);
                    if (standby)
                    {
                        maFsStbyFreq[radioIndex] = frequencyKHz;
                        maFsStbyFreqValid[radioIndex] = true;
                    }
                    else
                    {
                        maFsActFreq[radioIndex] = frequencyKHz;
                        maFsActFreqValid[radioIndex] = true;
                    }

                    // A radio that is not selected still updates its cache, so a later
                    // SelectComFS2020 can show it. If SelLoc maps to -1, it never equals a valid
                    // radioIndex and no display changes.
                    int selectedRadioIndex = GetSelectedComIndexFS2020();
                    if (selectedRadioIndex == radioIndex)
                    {
                        if (standby)
                        {
                            miStbyFreq = frequencyKHz;
                            // The six-digit string is passed with DigitsQuantity and zero
                            // decimals, so 121500 is sent as "121500".
                            SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, FormatComFrequencyFS2020(miStbyFreq), "", DigitsQuantity, 0, false);
                        }
                        else
                        {
                            miActFreq = frequencyKHz;
                            SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, FormatComFrequencyFS2020(miActFreq), "", DigitsQuantity, 0, false);
                        }
                    }
                    // Returning here keeps COM frequency fields away from the base handler.
                    return;
                }

                base.ReceiveSimConnectDataFromFS2020Server(iField, sVal, AllSimConnectData);
            }
            catch (System.Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ReceiveSimConnectDataFromFS2020Server: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            try
            {
                // A null pin is logged and ignored instead of thrown.
                if (oPin == null)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }

                SimDefinitions.PMDGEvents pmdgEvent = SimDefinitions.PMDGEvents.Unknown;
                uint eventData = 0;

                // The base handles the input first. For the two dials, whatever miStbyFreq holds
                // afterwards is copied into the selected radio's standby cache and marked valid,
                // so reselecting that radio later shows the dialled value. If SelLoc maps to -1,
                // nothing is cached.
                base.ManageSimCardDigInputFS2020(oPin);

                if (oPin.ConnectedCompID == SimDefinitions.CompDen.EncoderLeft ||
                    oPin.ConnectedCompID == SimDefinitions.CompDen.EncoderRight)
                {
                    int radioIndex = GetSelectedComIndexFS2020();
                    if (radioIndex >= 0)
                    {
                        maFsStbyFreq[radioIndex] = miStbyFreq;
                        maFsStbyFreqValid[radioIndex] = true;
                    }
                }

                // Each button maps to a PMDG event chosen by Location: the captain panel gets the
                // CAPT variant, and any other location, observer included, gets the plain one. For
                // most buttons eventData is 1 when the pin reads false and 0 when it reads true.
                switch (oPin.ConnectedCompID)
                {
                    case SimDefinitions.CompDen.OffButton:
                        // OffButton maps to the COMM1 radio event on the captain panel and to the
                        // COMM2 radio event everywhere else.
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM1_RADIO_ON
                            : SimDefinitions.PMDGEvents.EVT_MIP_COMM2_RADIO_ON;
                        eventData = oPin.State ? 0u : 1u;
                        break;

                    // The VHF buttons also switch the local selection on a false reading, which
                    // relights the LEDs and redraws from the cache. A true reading still sends the
                    // event, with data 0.
                    case SimDefinitions.CompDen.VHF1Button:
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM1_T_R_SWITCH_CAPT
                            : SimDefinitions.PMDGEvents.EVT_OH_COMM1_T_R_SWITCH;
                        eventData = oPin.State ? 0u : 1u;
                        if (!oPin.State)
                            SelectComFS2020(SimDefinitions.ModLoc.RT_CPT_PanelLocation);
                        break;

                    // VHF2 selects the first officer location and VHF3 the observer location,
                    // matching cache indexes 1 and 2.
                    case SimDefinitions.CompDen.VHF2Button:
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM2_T_R_SWITCH_CAPT
                            : SimDefinitions.PMDGEvents.EVT_OH_COMM2_T_R_SWITCH;
                        eventData = oPin.State ? 0u : 1u;
                        if (!oPin.State)
                            SelectComFS2020(SimDefinitions.ModLoc.RT_FO_PanelLocation);
                        break;

                    case SimDefinitions.CompDen.VHF3Button:
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM3_T_R_SWITCH_CAPT
                            : SimDefinitions.PMDGEvents.EVT_OH_COMM3_T_R_SWITCH;
                        eventData = oPin.State ? 0u : 1u;
                        if (!oPin.State)
                            SelectComFS2020(SimDefinitions.ModLoc.RT_Observer_PanelLocation);
                        break;

                    // HF1 and HF2 map to the COMM1 voice and data events. They send the same
                    // 1-or-0 data but do not change the selection.
                    case SimDefinitions.CompDen.HF1Button:
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM1_VOICE_CAPT
                            : SimDefinitions.PMDGEvents.EVT_OH_COMM1_VOICE;
                        eventData = oPin.State ? 0u : 1u;
                        break;

                    case SimDefinitions.CompDen.HF2Button:
                        pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                            ? SimDefinitions.PMDGEvents.EVT_OH_COMM1_DATA1_CAPT
                            : SimDefinitions.PMDGEvents.EVT_OH_COMM1_DATA1;
                        eventData = oPin.State ? 0u : 1u;
                        break;

                    // AM sends its reset event only on a false reading, with data 1. A true
                    // reading leaves pmdgEvent at its starting value.
                    case SimDefinitions.CompDen.AMButton:
                        if (!oPin.State)
                        {
                            pmdgEvent = Location == SimDefinitions.ModLoc.RT_CPT_PanelLocation
                                ? SimDefinitions.PMDGEvents.EVT_OH_COMM1_RESET_CAPT
                                : SimDefinitions.PMDGEvents.EVT_OH_COMM1_RESET;
                            eventData = 1;
                        }
                        break;

                    default:
                        break;
                }

                // Sends the event only when its numeric value is above zero.
                if ((uint)pmdgEvent > 0)
                    OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(pmdgEvent, eventData));
            }
            catch (System.Exception e)
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, e.Message, e.TargetSite)));
            }
        }

        /// <summary>
        /// Sets SelLoc first so the index lookup sees the new selection; an unmapped location stops
        /// right after that assignment. Exactly one of the three VHF LEDs is lit, so index 1 gives
        /// 0, 1, 0. Each display is redrawn only if its cache slot is valid. Otherwise miActFreq or
        /// miStbyFreq and that display keep the previous radio's value.
        /// </summary>
        private void SelectComFS2020(SimDefinitions.ModLoc selectedLocation)
        {
            SelLoc = selectedLocation;
            int radioIndex = GetSelectedComIndexFS2020();
            if (radioIndex < 0)
                return;

            SendDigOut(SimDefinitions.CompDen.VHF1Button, SimDefinitions.CompType.Led, radioIndex == 0 ? 1 : 0);
            SendDigOut(SimDefinitions.CompDen.VHF2Button, SimDefinitions.CompType.Led, radioIndex == 1 ? 1 : 0);
            SendDigOut(SimDefinitions.CompDen.VHF3Button, SimDefinitions.CompType.Led, radioIndex == 2 ? 1 : 0);

            if (maFsActFreqValid[radioIndex])
            {
                miActFreq = maFsActFreq[radioIndex];
                SetModDisplays(SimDefinitions.CompDen.ActiveDisplay, FormatComFrequencyFS2020(miActFreq), "", DigitsQuantity, 0, false);
            }

            if (maFsStbyFreqValid[radioIndex])
            {
                miStbyFreq = maFsStbyFreq[radioIndex];
                SetModDisplays(SimDefinitions.CompDen.StandbyDisplay, FormatComFrequencyFS2020(miStbyFreq), "", DigitsQuantity, 0, false);
            }
        }

        /// <summary>
        /// The index order matches the cache arrays and TryGetComFrequencyField: captain 0, first
        /// officer 1, observer 2. Anything else gives -1, which callers check before indexing the
        /// arrays.
        /// </summary>
        private int GetSelectedComIndexFS2020()
        {
            switch (SelLoc)
            {
                case SimDefinitions.ModLoc.RT_CPT_PanelLocation:
                    return 0;
                case SimDefinitions.ModLoc.RT_FO_PanelLocation:
                    return 1;
                case SimDefinitions.ModLoc.RT_Observer_PanelLocation:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Both outputs get defaults before the switch, so a false return still leaves them
        /// assigned as -1 and false. Active and standby fields for the same VHF share one index.
        /// </summary>
        private static bool TryGetComFrequencyField(SimDefinitions.SeveralModsSimVar iField, out int radioIndex, out bool standby)
        {
            radioIndex = -1;
            standby = false;

            switch (iField)
            {
                case SimDefinitions.SeveralModsSimVar.VHF1ActiveFreqHz833:
                    radioIndex = 0;
                    return true;
                case SimDefinitions.SeveralModsSimVar.VHF2ActiveFreqHz833:
                    radioIndex = 1;
                    return true;
                case SimDefinitions.SeveralModsSimVar.VHF3ActiveFreqHz833:
                    radioIndex = 2;
                    return true;
                case SimDefinitions.SeveralModsSimVar.VHF1StandbyFreqHz833:
                    radioIndex = 0;
                    standby = true;
                    return true;
                case SimDefinitions.SeveralModsSimVar.VHF2StandbyFreqHz833:
                    radioIndex = 1;
                    standby = true;
                    return true;
                case SimDefinitions.SeveralModsSimVar.VHF3StandbyFreqHz833:
                    radioIndex = 2;
                    standby = true;
                    return true;
                default:
                    return false;
            }
        }

        private static bool TryParseFrequencyHzFS2020(string value, out double frequencyHz)
        {
            // Tries the invariant culture first, so "118025000" or "1.18025E8" parse the same on
            // any machine; only then does it fall back to the current culture. If both fail,
            // frequencyHz is 0 and false is returned.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out frequencyHz))
                return true;

            return double.TryParse(value, out frequencyHz);
        }

        private static string FormatComFrequencyFS2020(double frequencyKHz)
        {
            // Rounds to whole kHz and pads to six digits with the invariant culture: 121500.4
            // gives "121500" and 8330 gives "008330". A value above 999999 keeps all its digits.
            return System.Math.Round(frequencyKHz).ToString("000000", CultureInfo.InvariantCulture);
        }
        #endregion



    }
}
