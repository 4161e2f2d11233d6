/*
 * Drives one side of an ADF radio panel, binding its seven-segment displays, switches, encoders
 * and LEDs to X-Plane datarefs and commands or to FS2020 events and sim variables. The constructor
 * fixes the side, AddComps registers the hardware for the aircraft model, and SubscribeXP asks for
 * the datarefs whose updates then flow into ReceiveDataFromXplaneServer. Hardware input goes the
 * other way: pin changes enter ManageSimCardDigInputXP or ManageSimCardDigInputFS2020 and are
 * turned into simulator commands or events for the matching side. The inherited Power value gates
 * LED output, and the cached FS2020 frequencies (msActFreq and the two standby parts) let the
 * power handlers rebuild the displays after they were blanked.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using XPGartevoConnector;
using GartevoComponents;
using SimCards;



namespace VelneRex.Modules.Pedestal
{
    public class ADF_IDC : SimMod_IDC
    {
        #region VARIABLES

        private float miPrevAdf1SelPos, miPrevAdf1OnPos;
        /// <summary>
        /// Last active frequency text taken from the FS2020 active-frequency variable;
        /// SetModPowerSC writes it back to the active display when power returns, so it must hold
        /// whatever was last shown.
        /// </summary>
        protected string msActFreq;
        /// <summary>
        /// Last two digits of the FS2020 standby frequency, kept in steps of 5 from 0 to 95 and
        /// printed with two digits, so 5 becomes "05" on the display.
        /// </summary>
        protected int miStbyInnFreq;
        /// <summary>
        /// Leading part of the FS2020 standby frequency, for example 20 of 2000; the encoder logic
        /// wraps it between 19 and 175, and it is printed ahead of miStbyInnFreq.
        /// </summary>
        protected int miStbyOutFreq;
        public int DigitsQuantity { get; set; }
        public bool RotAdf1SyncroRequired { get; set; }

        #endregion VARIABLES


        #region CONSTRUCTORS

        /// <summary>
        /// The panel location picks the module type: the captain side becomes ADF1 and the first
        /// officer side ADF2; any other location leaves the type as the base constructor set it.
        /// All cached frequency parts start at zero and the active frequency text starts empty
        /// until the simulator reports values.
        /// </summary>
        public ADF_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {

            Denomination = "ADF";
            if (oIdcMod.Location == ModLoc.Capitan)
            {
                this.Type = SimModType.ADF1;
            }
            else if (oIdcMod.Location == ModLoc.FirstOfficer)
            {
                this.Type = SimModType.ADF2;
            }

            RotAdf1SyncroRequired = false;
            msActFreq = "";
            miPrevAdf1SelPos = 0;
            miPrevAdf1OnPos = 0;
            miStbyInnFreq = 0;
            miStbyOutFreq = 0;
            DigitsQuantity = 5;

        }

        #endregion CONSTRUCTORS

        #region PUBLIC METHODS

        /// <summary>
        /// Both displays are registered for every model; the 737-800 model then adds the flip
        /// button, the two momentary switches, the two standby encoders and four small green LEDs,
        /// while the 747-400 model registers two 8-position rotaries under the LED names, a
        /// two-position selector and four standby encoders. Any other model ends up with the
        /// displays alone.
        /// </summary>
        public override void AddComps()
        {

            base.AddComp(CompDen.ADF_Disp, CompType.Display7Seg, Display7SegType.Yaw);
            base.AddComp(CompDen.ADF_DispStby, CompType.Display7Seg, Display7SegType.Yaw);

            if (this.Model == ModModel.Boe737_800)
            {
                base.AddComp(CompDen.ADF_RotAdf1FlipStby, CompType.PushButton, PushbuttonType.Pushbutton_OnNone);
                base.AddComp(CompDen.ADF_SwitchAntSw1, CompType.Switch2Pos, SwitchType.Switch2PosMom);
                base.AddComp(CompDen.ADF_SwitchPower1, CompType.Switch2Pos, SwitchType.Switch2PosMom);
                base.AddComp(CompDen.ADF_EncStbyFreqTotal, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);
                base.AddComp(CompDen.ADF_EncStbyFreqDecimal, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);


                base.AddComp(CompDen.ADF_LEDAnt, CompType.DigOut, LedType.LightGreenSmall);
                base.AddComp(CompDen.ADF_LEDAudio, CompType.DigOut, LedType.LightGreenSmall);
                base.AddComp(CompDen.ADF_LEDTest, CompType.DigOut, LedType.LightGreenSmall);
                base.AddComp(CompDen.ADF_LEDPower, CompType.DigOut, LedType.LightGreenSmall);
            }
            else if (this.Model == ModModel.Boe747_400)
            {
                base.AddComp(CompDen.ADF_LEDAnt, CompType.Rotary_8Pos, RotaryType.RotaryADF1);
                base.AddComp(CompDen.ADF_LEDTest, CompType.Rotary_8Pos, RotaryType.RotaryADF1);

                base.AddComp(CompDen.ADF_SwitchStbyAdf1Adf2, CompType.Switch2Pos, SwitchType.Switch2PosStd);
                base.AddComp(CompDen.ADF_EncStbyAdf1Faster, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);
                base.AddComp(CompDen.ADF_EncStbyAdf2Faster, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);
                base.AddComp(CompDen.ADF_EncStbyAdf1Normal, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);
                base.AddComp(CompDen.ADF_EncStbyAdf2Normal, CompType.Encoder, EncoderType.EncoderStdCircleAnalog);
            }
            return;
        }

        /// <summary>
        /// The 737-800 model subscribes only the power, active and standby frequency, and antenna
        /// switch datarefs of the side this module sits on. The 747-400 model subscribes a failure
        /// dataref plus the frequency datarefs of both ADFs whatever the location. The
        /// parameterless base call runs after these per-dataref subscriptions.
        /// </summary>
        public override void SubscribeXP()
        {
            if (this.Model == ModModel.Boe737_800)
            {
                if (this.Location == ModLoc.Capitan)
                {
                    //ADF of Capitan side "captain"
                    base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1Power);
                    base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz);
                    base.SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz);
                    base.SubscribeXP(ZiboDataRefs.B738_toggle_switch_adf_ant1);
                }
                else if (this.Location == ModLoc.FirstOfficer)
                {
                    //ADF of FirstOfficer side "copilot"
                    base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2Power);
                    base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz);
                    base.SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz);
                    base.SubscribeXP(ZiboDataRefs.B738_toggle_switch_adf_ant2);
                }
            }
            else if (this.Model == ModModel.Boe747_400)
            {
                base.SubscribeXP(DataRefs.OperationFailuresRelCom1);
                base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1Power);
                base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz);
                base.SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz);

                base.SubscribeXP(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz);
                base.SubscribeXP(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz);
            }
            base.SubscribeXP();
        }

        /// <summary>
        /// Handles numeric dataref updates only while the module is enabled; a disabled module
        /// drops the value without passing it to the base class. Any exception is logged with the
        /// module type and not rethrown, so a bad update cannot stop later ones.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (this.Enabled)
                {
                    switch (dataref)
                    {
                        /*
                        * ADF 1 (captain side)
                        * 
                        * */
                        case DataRefs.Cockpit2RadiosActuatorsAdf1Power:
                            this.SyncroHW_Switch2P_WithXplane(CompDen.ADF_SwitchPower1, value, ZiboCommands.B738_toggle_switch_off_on1, true);
                            this.SetModPowerXP(value); // MUST BE AT LAST BECAUSE OF ORDER OF VARIABLE RECEIVING
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz:
                            // Frequency values are multiplied by ten before display, and the
                            // product chooses the digit count: 379 becomes 3790 and is shown on 4
                            // digits, while 1750 becomes 17500, exceeds 10000 and is shown on 5.
                            value *= 10;
                            if (value > 10000)
                            {
                                this.SetModDisplays(CompDen.ADF_Disp, value, " ", 5);
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.ADF_Disp, value, " ", 4);
                            }
                            break;
                        case DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz:
                            // Same scaling as the active frequency, but aimed at the standby
                            // display.
                            value *= 10;
                            if (value > 10000)
                            {
                                this.SetModDisplays(CompDen.ADF_DispStby, value, " ", 5);
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.ADF_DispStby, value, " ", 4);
                            }
                            break;
                        case ZiboDataRefs.B738_toggle_switch_adf_ant1:
                            // The hardware antenna switch is synchronised first, then the LEDs
                            // follow the dataref value: 1 lights Audio and Power and darkens Ant
                            // and Test, 0 does the reverse. With module power not equal to 1, all
                            // four LEDs are forced off instead.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.ADF_SwitchAntSw1, value, ZiboCommands.B738_toggle_switch_adf_ant1, true);
                            float fValAntLeftLed = 1;
                            if (value == 1) fValAntLeftLed = 0;
                            if (this.Power == 1)
                            {
                                this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, fValAntLeftLed);
                                this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, value);
                                this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, fValAntLeftLed);
                                this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, value);

                            }
                            else
                            {
                                this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, 0);
                            }
                            break;

                        /*
                        * ADF 2 (first officer side)
                        * 
                        * */
                        case DataRefs.Cockpit2RadiosActuatorsAdf2Power:
                            // The first officer side reuses the same component IDs as the captain
                            // side (the power switch ID here) because each module instance owns
                            // one side's hardware; only the command sent back differs.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.ADF_SwitchPower1, value, ZiboCommands.B738_toggle_switch_off_on2, true);
                            this.SetModPowerXP(value); // MUST BE AT LAST BECAUSE OF ORDER OF VARIABLE RECEIVING
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz:
                            // Scaled and split into 4 or 5 digits exactly as for ADF 1, so a value
                            // of 200 shows 2000 and 1100 shows 11000.
                            value *= 10;
                            if (value > 10000)
                            {
                                this.SetModDisplays(CompDen.ADF_Disp, value, " ", 5);
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.ADF_Disp, value, " ", 4);
                            }
                            break;
                        case DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz:
                            value *= 10;
                            if (value > 10000)
                            {
                                this.SetModDisplays(CompDen.ADF_DispStby, value, " ", 5);
                            }
                            else
                            {
                                this.SetModDisplays(CompDen.ADF_DispStby, value, " ", 4);
                            }
                            break;
                        case ZiboDataRefs.B738_toggle_switch_adf_ant2:
                            // Same LED pattern as the captain antenna case: value 1 lights Audio
                            // and Power, value 0 lights Ant and Test, and no power darkens all
                            // four.
                            this.SyncroHW_Switch2P_WithXplane(CompDen.ADF_SwitchAntSw1, value, ZiboCommands.B738_toggle_switch_adf_ant2, true);
                            float fValLedanAudioOn = 1;
                            if (value == 1) fValLedanAudioOn = 0;
                            if (this.Power == 1)
                            {
                                this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, fValLedanAudioOn);
                                this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, value);
                                this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, fValLedanAudioOn);
                                this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, value);
                            }
                            else
                            {
                                this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, 0);
                                this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, 0);
                            }
                            break;

                        // Audio selection datarefs are recognised but only forwarded to the base
                        // class below.
                        case DataRefs.Cockpit2RadiosActuatorsAdf1AudioSelection:
                            break;
                        case DataRefs.Cockpit2RadiosActuatorsAdf2AudioSelection:
                            break;
                    }
                    // Every enabled update, including ones matched above, is handed on to the base
                    // handler after the local display and LED work.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        /// <summary>
        /// Hardware input reaches the side handlers only when a connector exists, the module is
        /// enabled and the connector has a local endpoint. The captain location goes to the captain
        /// handler; every other location goes to the first officer handler. Exceptions from either
        /// handler are logged here.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null)
                {
                    if (this.Enabled)
                    {
                        if (this.moXPConnector?.LocalEP() != null)
                        {
                            if (Location == ModLoc.Capitan)
                            {
                                ManageSimCardDigInputXPCapSide(oPin);
                            }
                            else
                            {
                                ManageSimCardDigInputXPFoSide(oPin);
                            }
						}
					}
                }
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        /// <summary>
        /// Requires the connector's X-Plane endpoint before sending anything. The flip button acts
        /// only when its pin state is false, while the antenna and power switches send their toggle
        /// command on every state change in either direction. Errors are rethrown to
        /// ManageSimCardDigInputXP, which logs them.
        /// </summary>
        private void ManageSimCardDigInputXPCapSide(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null)
                {
                    if (this.moXPConnector?.XplaneEP != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            /* 
                            * Refactoring ADF Boeing 737-800 IDC
                            *
                            */
                            case CompDen.ADF_RotAdf1FlipStby:
                                if (oPin.State == false)
                                {
                                    moXPConnector.SendCommand(Commands.sim_radios_adf1_standy_flip);
                                }
                                break;
                            case CompDen.ADF_SwitchAntSw1:
                                moXPConnector.SendCommand(ZiboCommands.B738_toggle_switch_adf_ant1);
                                break;
                            case CompDen.ADF_SwitchPower1:
                                moXPConnector.SendCommand(ZiboCommands.B738_toggle_switch_off_on1);
                                break;
                            // The encoder commands are sent only for pins whose origin is X-Plane;
                            // the outer encoder steps the hundreds and thousands of the ADF1
                            // standby frequency and the inner one steps the ones and tens.
                            case CompDen.ADF_EncStbyFreqTotal:
                                /* [IMPORTANT] Remark, coding these single full cycle 
                                 * analog encoders must be done in SimRealDeviceSensor, 
                                 * read comment there.
                                 * 
                                 * If fully coded in SimRealDeviceSensor then the code here must
                                 * be commented, otherwise the issues would continue. 
                                 * 
                                 * it was impossible to code these 4 quadratures 
                                 * completely in IdcEthernetBoard. because this encoders 
                                 * are singles and not connected to a second one.
                                 */
                                if (oPin.Origin == ModuleOrigin.Xplane)
                                {
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf1_hundreds_thous_up, Commands.sim_radios_stby_adf1_hundreds_thous_down);
                                }
                                break;
                            case CompDen.ADF_EncStbyFreqDecimal:
                                if (oPin.Origin == ModuleOrigin.Xplane)
                                {
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf1_ones_tens_up, Commands.sim_radios_stby_adf1_ones_tens_down);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Mirror of the captain handler that sends ADF2 commands: flip on a false pin state, a
        /// toggle on every antenna or power switch change, and encoder commands only for pins of
        /// X-Plane origin. Errors are rethrown to the caller for logging.
        /// </summary>
        private void ManageSimCardDigInputXPFoSide(BoardPin oPin)
        {
            try
            {
                if (this.moXPConnector != null)
                {
                    if (this.moXPConnector?.XplaneEP != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            /* 
                            * Refactoring ADF Boeing 737-800 IDC
                            * 
                            */
                            case CompDen.ADF_RotAdf1FlipStby:
                                if (oPin.State == false)
                                {
                                    moXPConnector.SendCommand(Commands.sim_radios_adf2_standy_flip);
                                }
                                break;
                            case CompDen.ADF_SwitchAntSw1:
                                moXPConnector.SendCommand(ZiboCommands.B738_toggle_switch_adf_ant2);
                                break;
                            case CompDen.ADF_SwitchPower1:
                                moXPConnector.SendCommand(ZiboCommands.B738_toggle_switch_off_on2);
                                break;
                            case CompDen.ADF_EncStbyFreqTotal:
                                /* [IMPORTANT] Remark, coding these single full cycle 
                                 * analog encoders must be done in SimRealDeviceSensor, 
                                 * read comment there.
                                 * 
                                 * If fully coded in SimRealDeviceSensor then the code here must
                                 * be commented, otherwise the issues would continue. 
                                 * 
                                 * it was impossible to code these 4 quadratures 
                                 * completely in IdcEthernetBoard. because this encoders 
                                 * are singles and not connected to a second one.
                                 */
                                if (oPin.Origin == ModuleOrigin.Xplane)
                                {
                                    // Outer encoder of the second ADF, stepping the hundreds and
                                    // thousands of its standby frequency through the up and down
                                    // commands.
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf2_hundreds_thous_up, Commands.sim_radios_stby_adf2_hundreds_thous_down);
                                }
                                break;
                            case CompDen.ADF_EncStbyFreqDecimal:
                                if (oPin.Origin == ModuleOrigin.Xplane)
                                {
                                    SendXP_EncCommand(oPin.ConnectedCompID, oPin, Commands.sim_radios_stby_adf2_ones_tens_up, Commands.sim_radios_stby_adf2_ones_tens_down);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Power above zero sets Power to 1, reads the side's antenna switch value from the
        /// connector cache to set the four LEDs, and redraws both frequencies; zero or below sets
        /// Power to 0, darkens all LEDs and blanks both displays. It is called last in the power
        /// dataref case so that the antenna and frequency values it reads are already cached.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            float fValLedanAudioOn;
            float fAntSwitchVal;

            switch (this.Location)
            {
                case ModLoc.Capitan:

                    if (value > 0)
                    {
                        this.Power = 1;
                        fAntSwitchVal = this.moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_adf_ant1);

                        fValLedanAudioOn = 1;
                        // Antenna value 1 darkens Ant and Test and lights Audio and Power; 0 does
                        // the reverse, matching the pattern used in ReceiveDataFromXplaneServer.
                        if (fAntSwitchVal == 1) fValLedanAudioOn = 0;
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, fValLedanAudioOn);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, fAntSwitchVal);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, fValLedanAudioOn);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, fAntSwitchVal);

                        // A cached reading equal to float.MinValue is skipped and leaves the
                        // display as it was. Unlike the receive handler, both frequencies are
                        // always redrawn here on 4 digits after the times-ten scaling.
                        float dVal = this.moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsAdf1FrequencyHz);
                        if (dVal > float.MinValue)
                        {
                            dVal *= 10;
                            this.SetModDisplays(CompDen.ADF_Disp, dVal, " ", 4);
                        }
                        dVal = this.moXPConnector.GetDataRefVal(DataRefs.sim_cockpit2_radios_actuators_adf1_standby_frequency_hz);
                        if (dVal > float.MinValue)
                        {
                            dVal *= 10;
                            this.SetModDisplays(CompDen.ADF_DispStby, dVal, " ", 4);
                        }
                    }
                    else
                    {
                        this.Power = 0;
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, Power);
                        // Zero digits are requested for both displays so that they show nothing
                        // while the radio is unpowered.
                        this.SetModDisplays(CompDen.ADF_Disp, 0, " ", 0, 0);
                        this.SetModDisplays(CompDen.ADF_DispStby, 0, " ", 0, 0);
                    }
                    break;

                case ModLoc.FirstOfficer:
                    if (value > 0)
                    {
                        this.Power = 1;
                        // Same power-on sequence as the captain case, reading the second antenna
                        // switch and the ADF2 active and standby frequencies.
                        fAntSwitchVal = this.moXPConnector.GetDataRefVal(ZiboDataRefs.B738_toggle_switch_adf_ant2);

                        fValLedanAudioOn = 1;
                        if (fAntSwitchVal == 1) fValLedanAudioOn = 0;
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, fValLedanAudioOn);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, fAntSwitchVal);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, fValLedanAudioOn);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, fAntSwitchVal);

                        float dVal = this.moXPConnector.GetDataRefVal(DataRefs.Cockpit2RadiosActuatorsAdf2FrequencyHz);
                        if (dVal > float.MinValue)
                        {
                            dVal *= 10;
                            this.SetModDisplays(CompDen.ADF_Disp, dVal, " ", 4);
                        }
                        dVal = this.moXPConnector.GetDataRefVal(DataRefs.sim_cockpit2_radios_actuators_adf2_standby_frequency_hz);
                        if (dVal > float.MinValue)
                        {
                            dVal *= 10;
                            this.SetModDisplays(CompDen.ADF_DispStby, dVal, " ", 4);
                        }
                    }
                    else
                    {
                        // Power off on the first officer side darkens the same four LEDs and
                        // blanks both displays.
                        this.Power = 0;
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, Power);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, Power);
                        this.SetModDisplays(CompDen.ADF_Disp, 0, " ", 0, 0);
                        this.SetModDisplays(CompDen.ADF_DispStby, 0, " ", 0, 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaves all unsubscribing to the base class; nothing extra is tracked here.
        /// </summary>
        public override void UnSubscribeXP()
        {
            //unsubscribe all managed datarefs for syncro HW during running state
            base.UnSubscribeXP();
            return;
        }

        #region FS2020

        /// <summary>
        /// Each 65536 * 5 = 327680 raw units is one 5-unit frequency step counted from index 380 at
        /// a base of 1900. Example: "131072000" / 327680 = 400, minus 380 gives 20, and 1900 + 20 *
        /// 5 = 2000, split into outer 20 and inner 00. The split is by text, with the last two
        /// characters forming the inner part, and both parts are cached for the encoder handler and
        /// for power restore.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            int iAdfStepVal = 65536 * 5;
            int iIndex380 = 380;
            int iIFreq;
            string sFreq;

            // The base handler sees every field first; only the left standby frequency is handled
            // here, and every other field is logged as not managed.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case global::SimDefinitions.PMDG_NG3_SimVar.left_adf_standby_frequency:
                    iIFreq = (Convert.ToInt32(sVal) / iAdfStepVal) - iIndex380;
                    double value = 1900 + (iIFreq * 5);
                    miStbyOutFreq = Convert.ToInt32(value.ToString().Substring(0, value.ToString().Length - 2));
                    miStbyInnFreq = Convert.ToInt32(value.ToString().Substring(value.ToString().Length - 2));
                    sFreq = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");

                    // Five-digit values fill the display with no padding, while shorter ones are
                    // padded with a space, so "2000" is shown right-aligned.
                    if (sFreq.Length > 4)
                    {
                        this.SetModDisplays(CompDen.ADF_DispStby, sFreq, "", sFreq.Length, 0);
                    }
                    else
                    {
                        this.SetModDisplays(CompDen.ADF_DispStby, sFreq, " ", sFreq.Length, 0);
                    }
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed",false));
                    break;
            }
        }

        /// <summary>
        /// The captain location goes to the captain handler; the first officer location produces no
        /// event. An event is raised only when the handler returned a nonzero event code, together
        /// with the value the handler set.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvent = PMDGEvents.KEY_UNKNOWN;
            uint iVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (Location)
            {
                case ModLoc.Capitan:
                    iEvent = ManageSimCardDigInputFS2020_CAP(oPin, out iVal);
                    break;
                case ModLoc.FirstOfficer:
                    break;
            }
            if ((uint)iEvent > 0)
            {
                /* Send event es Commands to SimConnectConnector ManageCommand */
                OnPmdgEvt(this, new PmdgEvtArgs(iEvent, iVal));
            }
        }
        /// <summary>
        /// Turns a captain-side pin change into one FS2020 event and an output value, and keeps the
        /// cached standby frequency and LEDs in step with the hardware. Events are built by switch;
        /// encoder rotations are sent from inside SendSC_EncoderEvt, and the standby display is
        /// rebuilt from the cached parts.
        /// </summary>
        private PMDGEvents ManageSimCardDigInputFS2020_CAP(BoardPin oPin, out uint iVal)
        {
            PMDGEvents iEvent = PMDGEvents.KEY_UNKNOWN;     // sends unknown command event so SimConnectConnector is not doing anything
            int iFuncRetVal = 0;
            int iChargingVal_2 = 0;
            string sDispVal;

            iVal = 0;   // sets function output value, which is needed on normal switches 
            switch (oPin.ConnectedCompID)
            {
                case CompDen.ADF_RotAdf1FlipStby:
                    // The event is set only when the pin state is false, while the value is set to
                    // 1 in both states.
                    if (oPin.State == false)
                    {
                        iEvent = PMDGEvents.EVT_MIP_EFIS_FSTD_BARO_PULL;
                    }
                    iVal = 1;
                    break;
                case CompDen.ADF_SwitchAntSw1:      /* left ADF btn */
                    iEvent = PMDGEvents.EVT_MCP_FUNCTIONSLEFT_ADF_BUTTON;
                    // Pin state true gives value 0 and lights Audio and Power while darkening Ant
                    // and Test; state false gives value 1 and the opposite pattern.
                    if (oPin.State == true)
                    {
                        iVal = 0;
                        iChargingVal_2 = 1;
                    }
                    else
                    {
                        iVal = 1;
                        iChargingVal_2 = 0;
                    }
                    if (Location == ModLoc.Capitan)
                    {
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, (float)iVal);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, (float)iVal);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, (float)iChargingVal_2);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, (float)iChargingVal_2);
                    }
                    else
                    {
                        this.SendDigOut(CompDen.ADF_LEDAnt, CompType.DigOut, (float)iChargingVal_2);
                        this.SendDigOut(CompDen.ADF_LEDTest, CompType.DigOut, (float)iChargingVal_2);
                        this.SendDigOut(CompDen.ADF_LEDAudio, CompType.DigOut, (float)iVal);
                        this.SendDigOut(CompDen.ADF_LEDPower, CompType.DigOut, (float)iVal);
                    }
                    break;
                case CompDen.ADF_SwitchPower1:      // off/on button
                    iEvent = PMDGEvents.EVT_MCP_FUNCTIONSLEFT_CMDB_BUTTON;
                    // The event value mirrors the pin state inversely: state true sends 0 and
                    // state false sends 1.
                    if (oPin.State == true)
                    {
                        iVal = 0;
                    }
                    else
                    {
                        iVal = 1;
                    }
                    break;
                case CompDen.ADF_EncStbyFreqTotal:

                    // The sign of the encoder result is taken as the turn direction: positive
                    // moves up, negative moves down and zero leaves the cache alone. When the
                    // outer part ends in 0 and the turn is down, or ends in 9 and the turn is up,
                    // the decimal event is sent as well and its result decides the direction.
                    iFuncRetVal = this.SendSC_EncoderEvt(oPin, PMDGEvents.UPDATE_ADF_FREQ_RT, true);
                    // check if decimal digit is 0 or 9 and sends decrement command instead
                    if (miStbyOutFreq.ToString().EndsWith("0")) // left decimal digit is 0
                    {
                        if (iFuncRetVal < 0)
                        {
                            iFuncRetVal = this.SendSC_EncoderEvt(oPin, PMDGEvents.UPDATE_ADF_FREQ_RT_DEC, true);
                        }
                    }
                    else if (miStbyOutFreq.ToString().EndsWith("9")) // left decimal digit is 9
                    {
                        if (iFuncRetVal > 0)
                        {
                            iFuncRetVal = this.SendSC_EncoderEvt(oPin, PMDGEvents.UPDATE_ADF_FREQ_RT_DEC, true);
                        }
                    }
                    // Outer part wraps from 175 up to 19 and from 19 down to 175; for example 175
                    // plus one step becomes 176, which exceeds 175 and resets to 19.
                    if (iFuncRetVal > 0)    // spin right to increment frequency
                    {
                        miStbyOutFreq++;
                        if (miStbyOutFreq > 175)    // wraps around to the lowest value
                        {
                            miStbyOutFreq = 19;
                        }
                    }
                    else if (iFuncRetVal < 0)    // spin left to decrement frequency
                    {
                        miStbyOutFreq--;
                        if (miStbyOutFreq < 19)    // wraps around to the highest value
                        {
                            miStbyOutFreq = 175;
                        }
                    }
                    break;
                case CompDen.ADF_EncStbyFreqDecimal:

                    // Inner part moves in steps of 5 and wraps at both ends: 95 + 5 = 100 resets
                    // to 0, and 0 - 5 = -5 resets to 95.
                    iFuncRetVal = this.SendSC_EncoderEvt(oPin, PMDGEvents.UPDATE_ADF_FREQ_DEC, true);
                    if (iFuncRetVal > 0)
                    {
                        // increments tens and ones in steps of 5
                        miStbyInnFreq = miStbyInnFreq + 5;
                        if (miStbyInnFreq > 95) // wraps around to 0
                        {
                            miStbyInnFreq = 0;
                        }
                    }
                    else if (iFuncRetVal < 0)
                    {
                        miStbyInnFreq = miStbyInnFreq - 5;
                        if (miStbyInnFreq < 0) // wraps around to 95
                        {
                            miStbyInnFreq = 95;
                        }
                    }
                    // Only a real step redraws the standby display: with outer 37 and inner 5 the
                    // text is "3705", shown on four digits.
                    if (iFuncRetVal != 0)
                    {
                        sDispVal = miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00");
                        this.SetModDisplays(CompDen.ADF_DispStby, sDispVal, "", sDispVal.Length, 0);
                        Console.WriteLine("ADF INNER_FREQ: " + sDispVal);
                    }
                    break;
            }

            return iEvent;
        }

        /// <summary>
        /// Returns no event and a zero output value for every pin; ManageSimCardDigInputFS2020 does
        /// not call it for the first officer location.
        /// </summary>
        private PMDGEvents ManageSimCardDigInputFS2020_FO(BoardPin oPin, out uint iVal)
        {
            PMDGEvents iEvent = PMDGEvents.KEY_UNKNOWN;     // unknown key event, nothing is sent
            iVal = 0;   // sets function output value, which is needed on normal switches

            return iEvent;
        }

        /// <summary>
        /// An unpowered radio reports "NaN", which is replaced by "000000" before the base class or
        /// the switch sees the value.
        /// </summary>
        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            if (sVal.Contains("NaN")) sVal = "000000"; // if unpowered then "NaN" is received from simcon instead digits
            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case SeveralModsSimVar.ADF_ACTIVE_FREQUENCY:
                    // Values above 1000000 keep their first five characters, so "1750000" shows
                    // "17500"; otherwise the first four are kept when the text is longer than
                    // five, so "379000" shows "3790" and "000000" shows "0000". Shorter text
                    // leaves msActFreq as it was, and the active display is redrawn from it in
                    // every case.
                    if (Convert.ToDouble(sVal) > 1000000)
                    {
                        if (sVal.Length > 5)
                        {
                            msActFreq = sVal.Substring(0, 5);
                        }
                    }
                    else
                    {
                        if (sVal.Length > 5) msActFreq = sVal.Substring(0, 4);
                        sVal = " " + sVal;
                    }
                    this.SetModDisplays(CompDen.ADF_Disp, msActFreq, "", msActFreq.Length, 0);
                    break;
                case SeveralModsSimVar.ADF_ADF1_SIGNAL:
                    if (sVal.Length > 5) sVal = sVal.Substring(0, 5);
                    break;
                case SeveralModsSimVar.ADF_ADF2_SIGNAL:
                    if (sVal.Length > 5) sVal = sVal.Substring(0, 5);
                    break;
                // Both ADF enabled variables drive the same flag: "1" enables the module and any
                // other text disables it, which also gates the X-Plane handlers above.
                case SeveralModsSimVar.ADF_ADF1_ENABLED:
                case SeveralModsSimVar.ADF_ADF2_ENABLED:
                    if (sVal == "1")
                    {
                        this.Enabled = true;
                    }
                    else
                    {
                        this.Enabled = false;
                    }
                    break;
                case SeveralModsSimVar.ADF_ADF2_POWER:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// The base power handler runs first for every field. The first field shown blanks every
        /// display component and sets Power to 0 on either side. Exceptions are rethrown unchanged
        /// to the caller.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                base.SetModPowerSC(miField, value);

                switch (miField)
                {
                    case PMDG_NG3_SimVar.eng1_fadec_n1_cmd:          // FAILED STATE positive logic PIN, Fail level on Low
                        foreach (var component in base.FindComponents(CompClass.Disp))
                        {
                            this.SetModDisplaysOFF(component.ID);
                        }
                        this.Power = 0;

                        break;
                    // Captain side only: the received value becomes the power level, zero blanks
                    // all displays, and any other value redraws the active display from msActFreq
                    // and the standby display from its cached parts, e.g. outer 20 and inner 0
                    // give "2000" on 2 + 2 = 4 digits.
                    case PMDG_NG3_SimVar.accumulator_pressure:      // PRIMARY Pwr
                        if (this.Location == ModLoc.Capitan)
                        {
                            this.Power = value;
                            if (value == 0)     // OFF power
                            {
                                foreach (var component in base.FindComponents(CompClass.Disp))
                                {
                                    this.SetModDisplaysOFF(component.ID);
                                }
                            }
                            else  // ON POWER
                            {
                                // restore unalterable values
                                this.SetModDisplays(CompDen.ADF_Disp, msActFreq, "", msActFreq.Length, 0);
                                this.SetModDisplays(CompDen.ADF_DispStby, miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00"), "", miStbyOutFreq.ToString().Length + 2, 0);
                            }
                        }
                        break;
                    // First officer side only: the received value is not read; the current Power
                    // value alone decides between blanking all displays and redrawing them from
                    // the cached frequencies, as in the captain case.
                    case PMDG_NG3_SimVar.font_control_left_value:      // PRIMARY Pwr
                        if (this.Location == ModLoc.FirstOfficer)
                        {
                            if (this.Power == 0)     // OFF power
                            {
                                foreach (var component in base.FindComponents(CompClass.Disp))
                                {
                                    this.SetModDisplaysOFF(component.ID);
                                }
                            }
                            else  // ON POWER
                            {
                                // turn on displays 
                                this.SetModDisplays(CompDen.ADF_Disp, msActFreq, "", msActFreq.Length, 0);
                                this.SetModDisplays(CompDen.ADF_DispStby, miStbyOutFreq.ToString() + miStbyInnFreq.ToString("00"), "", miStbyOutFreq.ToString().Length + 2, 0);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion FS2020

        #endregion PUBLIC METHODS
    }
}
