/*
 * Drives a rudder trim panel module. It declares the panel's switches, pushbuttons and
 * trim-position servo, turns simulator trim readings into a servo byte, and turns panel inputs
 * into simulator commands or events. X-Plane and FS2020 each have their own pair of paths. Trim
 * values arrive through ReceiveDataFromXplaneServer or ReceiveSimConnectDataFromFS2020Server and
 * end in SendServo, while pin and pot changes leave through BeginCommand/EndCommand or OnPmdgEvt.
 * RudTrimDir picks the mapping direction in each path, and the two began-flags carry held-command
 * state from one analog reading to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.Modules.Auxiliary;
using GartevoTCP_Sockets;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    /// <summary>
    /// Per-direction behaviour is chosen again on every call, so a change made through SetDir takes
    /// effect with the next reading.
    /// </summary>
    public class RudderTrimIDC : SimMod_IDC
    {
        #region Enumerations - Constants

        #endregion -------------------------------------------------

        #region Members

        /// <summary>
        /// Pot reading that ManageSimCardAnalogInputXP treats as centre; a reading within 25 of it
        /// counts as neutral and releases any held trim command.
        /// </summary>
        private int miRudderMiddleVal = 500;

        /// <summary>
        /// The left flag is set once command 4 has been begun and the right flag once command 5
        /// has. This way each command is begun once per excursion and ended only if it was begun.
        /// </summary>
        private bool mbLeftBegan, mbRightBegan;

        private CancellationTokenSource rudderToken;

        #endregion -------------------------------------------------

        #region Properties

        /// <summary>
        /// Set from the module config in the constructor and replaceable through SetDir; each input
        /// and servo path switches on it.
        /// </summary>
        public RudderDir RudTrimDir { get; set; }

        /// <summary>
        /// Indexes into ServoPosList. The clamp in ReceiveSimConnectDataFromFS2020Server uses L as
        /// the upper servo limit, _0 as the centre and R as the lower limit.
        /// </summary>
        private enum TrimPos : byte
        {
            L = 0,
            _0 = 1,
            R = 2,
        }

        #endregion -------------------------------------------------

        #region EventHandlers

        #endregion -------------------------------------------------

        #region Methods

        /// <summary>
        /// ServoPosList starts empty, but the SimConnect trim path reads three entries from it, so
        /// it must hold the L, centre and R positions before such data arrives.
        /// </summary>
        public RudderTrimIDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Rudder Trim";
            Type = SimModType.RUDDER_TRIM;
            miRudderMiddleVal = 500;
            RudTrimDir = oIdcMod.RudTrimDir;

            ServoPosList = new List<int>();
        }

        /// <summary>
        /// A Version containing "V3" adds a feedback pot on the main servo in place of the two
        /// individual pushbuttons, so only other versions have the pushbuttons the input handlers
        /// look for.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.SW_LEFT, CompType.TOGGLESWITCH, SwitchType.TOGGLE_MOM_1P3P);
            AddComp(CompDen.SW_RIGHT, CompType.TOGGLESWITCH, SwitchType.TOGGLE_MOM_1P3P);
            AddComp(CompDen.RT_MAIN_SERVO, CompType.SERVO, ServoType.MG996R);

            if (Version.Contains("V3"))
            {
                AddComp(CompDen.RT_MAIN_SERVO, CompType.SERVOFEEDBACK, PotType.CONSOLID25);
            }
            else
            {
                AddComp(CompDen.LT_INDIVID_SERVO, CompType.PUSHBUTTON, PushbuttonType.STD);
                AddComp(CompDen.RT_INDIVID_SERVO, CompType.PUSHBUTTON, PushbuttonType.STD);
            }
        }

        /// <summary>
        /// Any string other than the three options leaves RudTrimDir unchanged.
        /// </summary>
        public void SetDir(string sDir)
        {
            switch (sDir)
            {
                case "OPT1":
                    RudTrimDir = RudderDir.SERVO;
                    break;
                case "OPT2":
                    RudTrimDir = RudderDir.INVERTED_SERVO;
                    break;
                case "OPT3":
                    RudTrimDir = RudderDir.SERVO_PEDAL;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The trim dataref requested here comes back through the float overload of
        /// ReceiveDataFromXplaneServer.
        /// </summary>
        public override void SubscribeXP()
        {
            SubscribeXP(DataRefs.sim_cockpit2_controls_rudder_trim, 25);

            base.SubscribeXP();
        }

        // Gestion messages recus depuis XP GATE

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            float miAux = 0;

            try
            {
                if (Enabled)
                {
                    if (dataref == "sim/cockpit2/controls/rudder_trim")
                    {
                        switch (RudTrimDir)
                        {
                            case RudderDir.SERVO:
                            case RudderDir.INVERTED_SERVO:
                                if (value < 0)  // A izq hacia la mitad
                                {
                                    // Maps a trim value from -1 to 1 onto 0 to 254. For example,
                                    // -0.5 gives (90 - 45) * 254 / 180 = 63.5 and -1 gives 0; in
                                    // the positive branch, 0 gives 127 and 1 gives 254. SERVO and
                                    // INVERTED_SERVO share this mapping.
                                    miAux = (float)(90 - ((value * 90) * -1)) * 254 / 180;
                                }
                                else  // A la derecha desde la mitad
                                {
                                    miAux = (float)((value * 90) + 90) * 254 / 180;
                                }
                                break;
                            case RudderDir.SERVO_PEDAL:
                                if (value < 0)  // A izq hacia la mitad
                                {
                                    // Mirrored mapping: -1 gives 254, 0 gives 127 and 1 gives 0;
                                    // -0.5 gives (45 + 90) * 254 / 180 = 190.5.
                                    miAux = (float)(((value * 90) * -1) + 90) * 254 / 180;
                                }
                                else  // A la derecha desde la mitad
                                {
                                    miAux = (float)(90 - (value * 90)) * 254 / 180;
                                }
                                break;
                        }

                        // Keeps the result within 0 to 254 before Convert.ToByte. That conversion
                        // rounds a .5 tie to the even integer, so 63.5 is sent as 64 and 190.5 as
                        // 190.
                        if (miAux > 254) miAux = 254;
                        if (miAux < 0) miAux = 0;
                        SendServo(ServoNo.MAIN, Convert.ToByte(miAux));
                    }

                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        // Gestion de las entradas digitales XP Gate

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            // Acts only with a connector, an enabled module and a local endpoint. A pin reading
            // false begins the command and true ends it, so the command is held while the input
            // stays false. The pushbuttons use commands 4 and 5, and the toggle's LT and RT pins
            // use 2 and 3.
            try
            {
                if ((moXPConnector != null) && (this.Enabled == true))
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        switch (oPin.ConnectedCompID)
                        {
                            case CompDen.LT_INDIVID_SERVO:
                                if (oPin.State == false) { moXPConnector?.BeginCommand(4f); }
                                else { moXPConnector?.EndCommand(4f); }
                                break;

                            case CompDen.RT_INDIVID_SERVO:
                                if (oPin.State == false) { moXPConnector?.BeginCommand(5f); }
                                else { moXPConnector?.EndCommand(5f); }
                                break;

                            case CompDen.SW_LEFT:
                            case CompDen.SW_RIGHT:

                                // Both switch components share this path; the pin's own
                                // denomination decides the direction.
                                switch (oPin.ConnectedPinDen)
                                {
                                    case CompPinDen.LT:
                                        if (oPin.State == false) { moXPConnector?.BeginCommand(2f); }
                                        else { moXPConnector?.EndCommand(2f); }
                                        break;

                                    case CompPinDen.RT:
                                        if (oPin.State == false) { moXPConnector?.BeginCommand(3f); }
                                        else { moXPConnector?.EndCommand(3f); }
                                        break;
                                }

                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        // Gestion Entradas analogicas SimCards

        public override void ManageSimCardAnalogInputXP(Pot iPot, int iPotVal)
        {
            // A reading more than 25 from the centre leaves the neutral band, but it is acted on
            // only beyond 50. With the centre at 500, a reading of 440 begins the low-side command
            // and 460 returns early with no change. Only a reading from 475 to 525 ends a held
            // command, so a command stays held until the pot is back in the neutral band.
            int iDelta = 50;

            if (iPotVal < (miRudderMiddleVal - 25))
            {
                if ((miRudderMiddleVal - iPotVal) <= iDelta) return;

                // A low reading begins command 4 for SERVO and SERVO_PEDAL and command 5 for
                // INVERTED_SERVO; a high reading does the reverse.
                switch (RudTrimDir)
                {
                    case RudderDir.SERVO:
                    case RudderDir.SERVO_PEDAL:
                        if (!this.mbLeftBegan)
                        {
                            moXPConnector?.BeginCommand(4f);
                            this.mbLeftBegan = true;
                        }
                        break;
                    case RudderDir.INVERTED_SERVO:
                        if (!this.mbRightBegan)
                        {
                            moXPConnector?.BeginCommand(5f);
                            this.mbRightBegan = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (iPotVal > (miRudderMiddleVal + 25))
            {
                if ((iPotVal - miRudderMiddleVal) <= iDelta) return;

                switch (RudTrimDir)
                {
                    case RudderDir.SERVO:
                    case RudderDir.SERVO_PEDAL:
                        if (!this.mbRightBegan)
                        {
                            moXPConnector?.BeginCommand(5f);
                            this.mbRightBegan = true;
                        }
                        break;
                    case RudderDir.INVERTED_SERVO:
                        if (!this.mbLeftBegan)
                        {
                            moXPConnector?.BeginCommand(4f);
                            this.mbLeftBegan = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Ends only the commands that were begun, then clears both flags so the next
                // excursion begins afresh.
                if (this.mbLeftBegan) moXPConnector?.EndCommand(4f);
                this.mbLeftBegan = false;
                if (this.mbRightBegan) moXPConnector?.EndCommand(5f);
                this.mbRightBegan = false;
            }
        }

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Calls the base first. The trim indicator is accepted with no action, and any other
        /// variable is logged as unmanaged.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case PMDG_NG3_SimVar.PMDG_NG3_Data_TrimIndicator:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        // Gestion ordenes SimCards

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // Stays EVT_NONE for unrelated components; the check at the end raises an event only
            // for a value above zero.
            PMDGEvents iEvt = PMDGEvents.EVT_NONE;
            uint uiEvtVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                #region PB RUDDER TRIM LEFT ------------------

                // Both pushbuttons drive one event. It gets value 0 while the left one reads
                // false, 2 while the right one reads false, and 1 when either returns to true.
                case CompDen.LT_INDIVID_SERVO:
                    iEvt = PMDGEvents.EVT_OH_RUDDER_TRIM;

                    if (oPin.State == false) { uiEvtVal = 0; }
                    else { uiEvtVal = 1; }
                    break;
                #endregion -----------------------------------

                #region PB RUDDER TRIM RIGHT ------------------

                case CompDen.RT_INDIVID_SERVO:
                    iEvt = PMDGEvents.EVT_OH_RUDDER_TRIM;

                    if (oPin.State == false) { uiEvtVal = 2; }
                    else { uiEvtVal = 1; }
                    break;
                #endregion -----------------------------------

                #region SW RUDDER TRIM LEFT / RIGHT ------------------

                case CompDen.SW_LEFT:
                case CompDen.SW_RIGHT:
                    iEvt = PMDGEvents.EVT_OH_RUDDER_TRIM_CANCEL;

                    uiEvtVal = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                #endregion -----------------------------------

                default:
                    break;
            }

            if (iEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, uiEvtVal));
            }
        }

        // Gestion de mensajes desde el servidor SimConnect
        // https://docs.microsoft.com/es-es/previous-versions/microsoft-esp/cc526980(v%3Dmsdn.10)

        public override void ReceiveSimConnectDataFromFS2020Server(SeveralModsSimVar iField, string sVal, List<SimConnectData> AllSimConnectData = null)
        {
            double miValue = 0;
            double miAux = 0;

            base.ReceiveSimConnectDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case SeveralModsSimVar.SM_RUDDER_TRIM_POSITION:

                    miValue = Convert.ToDouble(sVal);

                    switch (RudTrimDir)
                    {
                        case RudderDir.SERVO:
                        case RudderDir.INVERTED_SERVO:
                            if (miValue < 0)  // A izq hacia la mitad
                            {
                                miAux = (90 - ((miValue * 90) * -1)) * 254 / 180;
                            }
                            else  // A la derecha desde la mitad
                            {
                                miAux = ((miValue * 90) + 90) * 254 / 180;
                            }
                            break;
                        case RudderDir.SERVO_PEDAL:
                            if (miValue < 0)  // A izq hacia la mitad
                            {
                                // Scales around the centre entry, so a trim of ±42 spans from zero
                                // to twice the centre. With a centre of 127, 21 gives 127 - 63.5 =
                                // 63.5 and -21 gives 190.5, so positive trim moves toward the
                                // lower R end.
                                miAux = (float)ServoPosList[(int)TrimPos._0] - (miValue / 42 * ServoPosList[(int)TrimPos._0]);
                            }
                            else  // A la derecha desde la mitad
                            {
                                miAux = (float)ServoPosList[(int)TrimPos._0] - (miValue / 42 * ServoPosList[(int)TrimPos._0]);
                            }
                            break;
                    }

                    // Clamps between the R (lower) and L (upper) entries. All three indices must
                    // be filled, and L must be at least R, for the byte sent to stay within them.
                    if (miAux < ServoPosList[(int)TrimPos.R]) miAux = ServoPosList[(int)TrimPos.R];
                    if (miAux > ServoPosList[(int)TrimPos.L]) miAux = ServoPosList[(int)TrimPos.L];
                    SendServo(ServoNo.MAIN, Convert.ToByte(miAux));
                    break;
                case SeveralModsSimVar.SM_RUDDER_TRIM_PCT:
                case SeveralModsSimVar.SM_RUDDER_TRIM_DISABLED:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        public override void ManageSimCardAnalogInputFS2020(Pot iPot, int iPotVal)
        {
        }

        #endregion -------------------------------------------------
    }
}
