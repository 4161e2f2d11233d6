using SimDefinitions;
using SimDefinitions.Events;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace SimCards
{
    public class SimCardsMger
    {
        /// <summary>
        /// Set from the bKeep argument of AsyncRecInputs_AllSC.
        /// </summary>
        private static bool KeepReceiving = true;

        private static List<SimCardMother> mlMotherBoards;  //list of Mother Boards in the application
        public static string ActiveMotherBoard { get; set; }  // the name of the mother board that the user uses now (running)
        /// <summary>
        /// The cast requires ActiveMotherBoard to name a mother board, meaning no dash in it. A
        /// daughter name makes Find return a daughter and the cast throw.
        /// </summary>
        public static SimCardMother GetActiveMotherBoard { get => (SimCardMother)Find(ActiveMotherBoard); }
        public static int ClientPort { get; set; } = 1024;
        // current telegram buffer
        private static byte[] miTelegram = new byte[28];

        public static event EventHandler<MotherEventArgs> MotherConnected;
        public static event EventHandler<InputsEventArgs> AllInputsChanged;
        public static event EventHandler<InputsEventArgs> DigInputsChanged;
        public static event EventHandler<InputsEventArgs> AnalogInputsChanged;
        public static event EventHandler<InputsEventArgs> DaughterConfChanged;
        public static event EventHandler<OutputEventArgs> DigOutChanged;
        public static event EventHandler<ServoEventArgs> ServoValChanged;
        public static event EventHandler<DaughterEventArgs> DaughterConnected;
        public static event EventHandler<DaughterEventArgs> DaughterDisconnected;

        public static event EventHandler<FsLogEventArgs> LogMessage;

        // constructor creates the empty list of Motherboard objects
        public SimCardsMger(int iQuantity = 10)
        {
            // These fields are static, so each new instance drops every board already created and
            // resets the port. Static methods called before any instance or CreateMotherBoard see
            // a null list in the Find methods and return null.
            mlMotherBoards = new List<SimCardMother>();
            KeepReceiving = true;
            ClientPort = 1024;
        }

        private static void OnLogMessage(object sender, FsLogEventArgs e) => LogMessage?.Invoke(sender, e);

        private static void OnMotherConnected(object sender, MotherEventArgs e) => MotherConnected?.Invoke(sender, e);

        private static void OnDaughterConnected(object sender, DaughterEventArgs e) => DaughterConnected?.Invoke(sender, e);

        private static void OnDaughterConfChanged(object sender, InputsEventArgs e) => DaughterConfChanged?.Invoke(sender, e);

        private static void OnDaughterDisconnected(object sender, DaughterEventArgs e) => DaughterDisconnected?.Invoke(sender, e);

        private static void OnAllInputsChanged(object sender, InputsEventArgs e) => AllInputsChanged?.Invoke(sender, e);

        private static void OnDigInputsChanged(object sender, InputsEventArgs e) => DigInputsChanged?.Invoke(sender, e);

        private static void OnAnalogInputsChanged(object sender, InputsEventArgs e) => AnalogInputsChanged?.Invoke(sender, e);

        private static void OnDigOutChanged(object sender, OutputEventArgs e) => DigOutChanged?.Invoke(sender, e);

        private static void OnServoChanged(object sender, ServoEventArgs e) => ServoValChanged?.Invoke(sender, e);

        /// <summary>
        /// List of all active sim cards boards in the mother board
        /// </summary>
        public static List<SimCardMother> MotherBoardsList { get => mlMotherBoards; }

        /// <summary>
        /// Find Mother Board object by port
        /// </summary>
        /// <param name="iHostPort">given Port for the mother board</param>
        /// <returns>SimCard object</returns>
        public static SimCardMother FindMother(int iHostPort)
        {
            if (mlMotherBoards != null)
                return mlMotherBoards.Find(item => item.HostPort == iHostPort);
            else
                return null;
        }

        /// <summary>
        /// Find Mother Board object by IP
        /// </summary>
        /// <param name="sIP">given IP for the mother board</param>
        /// <returns>SimCard object</returns>
        public static SimCardMother FindMother(string sIP)
        {
            if (mlMotherBoards != null)
            {
                foreach (SimCardMother oSC in mlMotherBoards)
                {
                    // The first board whose GetIP matches is returned. Duplicate IPs never reach
                    // later boards.
                    if (sIP == oSC.GetIP())
                        return oSC;
                }
            }
            return null;
        }

        /// <summary>
        /// Find Sim Card object by it's id
        /// </summary>
        /// <param name="iID">given id for the function, can be one board type of all types</param>
        /// <returns>SimCard object</returns>
        public static SimCard Find(SimCardBoardID iID)
        {
            if (mlMotherBoards != null)
                return mlMotherBoards.Find(item => item.ID == iID);
            else
                return null;
        }

        /// <summary>
        /// Find Sim Card object by it's Denomination
        /// </summary>
        /// <param name="sDen">given name for daugther boards and main name for main boards</param>
        /// <returns>SimCard object</returns>
        public static SimCard Find(string sDen)
        {
            SimCardMother oSC = null;
            if (string.IsNullOrEmpty(sDen) != true)
            {
                // A dash marks a daughter name. The text before the first dash is the mother's
                // name. For "MB1-D2", mother "MB1" is looked up first, then a daughter with the
                // full name "MB1-D2" in its list.
                if (sDen.IndexOf("-") > -1)
                {
                    string sMotherDen = sDen.Substring(0, sDen.IndexOf("-"));
                    if (mlMotherBoards != null)
                    {
                        oSC = mlMotherBoards.Find(item => item.Den == sMotherDen);
                        if (oSC != null)
                            return oSC.DaughtersList.Find(item => item.Den == sDen);
                        else
                            return null;
                    }
                    else
                        return null;
                }
                else
                {
                    if (mlMotherBoards != null)
                        return mlMotherBoards.Find(item => item.Den == sDen);
                    else
                        return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Find Mother Board object by it's Owner
        /// </summary>
        /// <param name="sOwner">given Owner for the function</param>
        /// <returns>SimCard object</returns>
        public static SimCardMother FindByOwner(string sOwner)
        {
            SimCardMother oSC = null;
            // A null or empty owner returns null. Otherwise the first board with that owner is
            // returned.
            if (string.IsNullOrEmpty(sOwner) != true)
            {
                if (mlMotherBoards != null)
                    return mlMotherBoards.Find(item => item.Owner == sOwner);
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Find Sim Card object by it's Id and Denomination
        /// </summary>
        /// <param name="iBoardID">given id for the function</param>
        /// <param name="sDen">given name for daugther boards and main name for main boards</param>
        /// <returns>SimCard object</returns>
        public static SimCard Find(SimCardBoardID iBoardID, string sDen)
        {
            SimCardMother oSC = null;
            if (mlMotherBoards != null)
            {
                // The mother name is the text before the first dash, or the whole name if there is
                // none. sDen must not be null, since IndexOf is called on it.
                string sMotherDen = sDen.IndexOf("-") > -1 ? sDen.Substring(0, sDen.IndexOf("-")) : sDen;

                switch (iBoardID)
                {

                    // NONE searches only the mother list and matches the full name. Daughter IDs
                    // go through their mother. Any other ID returns null.
                    case SimCardBoardID.NONE:
                        return mlMotherBoards.Find(item => item.ID == iBoardID && item.Den == sDen);
                    case SimCardBoardID.DigIn_DS:
                    case SimCardBoardID.DigOut_DS:
                    case SimCardBoardID.DigDisp_DS:
                    case SimCardBoardID.AnaIn_DS:
                    case SimCardBoardID.AnaOut_DS:
                    case SimCardBoardID.Inputs_DS:
                    case SimCardBoardID.Servo_DS:
                    case SimCardBoardID.Conf_DS:
                        if (mlMotherBoards != null)
                        {
                            oSC = mlMotherBoards.Find(item => item.Den == sMotherDen);
                            if (oSC != null)
                                return oSC.DaughtersList.Find(item => item.Den == sDen);
                            else
                                return null;
                        }
                        else
                            return null;
                }
            }
            else
                return null;
            return null;
        }

        public static List<SimCardMother> FindAll(SimCardBoardID iBoardID)
        {
            // This returns the matching mother boards only. Daughter IDs never match here, since
            // only the mother list is searched.
            if (mlMotherBoards != null)
                return mlMotherBoards.FindAll(item => item.ID == iBoardID);
            else
                return null;
        }

        /// <summary>
        /// Constructor for new mother boards
        /// </summary>
        /// <param name="iHostPort">given Port for the mother board</param>
        /// <param name="sOwner">given Owner for the mother board</param>
        /// <returns>the created mother board</returns>
        public static SimCardMother CreateMotherBoard(int iHostPort, string sOwner)
        {
            SimCardMother oSC = null;
            try
            {
                // The list is created lazily, so boards can be made without constructing the
                // manager.
                if (mlMotherBoards == null) mlMotherBoards = new List<SimCardMother>();
                oSC = new SimCardMother(iHostPort, sOwner);
                // The board is added before its events are wired. Each board's events are
                // forwarded to the matching static events, so listeners subscribe once on the
                // manager rather than per board.
                mlMotherBoards.Add(oSC);
                oSC.MotherConnected += OnMotherConnected;
                oSC.DaughterConnected += OnDaughterConnected;
                oSC.DaughterDisconnected += OnDaughterDisconnected;
                oSC.AllInputsChanged += OnAllInputsChanged;
                oSC.DigInputsChanged += OnDigInputsChanged;
                oSC.AnalogInputsChanged += OnAnalogInputsChanged;
                oSC.DaughterConfChanged += OnDaughterConfChanged;
                oSC.DigOutChanged += OnDigOutChanged;
                oSC.ServoValChanged += OnServoChanged;
                oSC.LogMessage += OnLogMessage;
            }
            catch (SocketException oE)
            {
                // notify the user
                OnLogMessage(null, new FsLogEventArgs(string.Format("Exception SimCardsMger: CreateMotherBoard: {0} / {1}", oE.Message, oE.TargetSite), true));
                throw oE;
            }
            catch (Exception oE)
            {
                // notify the user
                OnLogMessage(null, new FsLogEventArgs(string.Format("Exception SimCardsMger: CreateMotherBoard: {0} / {1}", oE.Message, oE.TargetSite), true));
                throw oE;
            }
            return oSC;
        }

        /// <summary>
        /// Destructor for mother boards
        /// </summary>
        /// <param name="oSC">the mother board to close</param>
        public static bool DeleteMotherBoard(SimCardMother oSC)
        {
            bool bReturn = false;
            try
            {
                // Every handler attached in CreateMotherBoard is detached before Close. Otherwise
                // the static events would keep firing for a closed board.
                oSC.MotherConnected -= OnMotherConnected;
                oSC.DaughterConnected -= OnDaughterConnected;
                oSC.DaughterDisconnected -= OnDaughterDisconnected;
                oSC.AllInputsChanged -= OnAllInputsChanged;
                oSC.DigInputsChanged -= OnDigInputsChanged;
                oSC.AnalogInputsChanged -= OnAnalogInputsChanged;
                oSC.DaughterConfChanged -= OnDaughterConfChanged;
                oSC.DigOutChanged -= OnDigOutChanged;
                oSC.ServoValChanged -= OnServoChanged;
                oSC.LogMessage -= OnLogMessage;
                oSC.Close();
                // This only clears the local copy. The board stays in mlMotherBoards, and Close
                // depends on that, because removing items inside its foreach would throw.
                oSC = null;
            }
            catch (SocketException oE)
            {
                // notify the user
                OnLogMessage(null, new FsLogEventArgs(string.Format("Exception SimCardsMger: DeleteMotherBoard: {0} / {1}", oE.Message, oE.TargetSite), true));
                throw oE;
            }
            catch (Exception oE)
            {
                // notify the user
                OnLogMessage(null, new FsLogEventArgs(string.Format("Exception SimCardsMger: DeleteMotherBoard: {0} / {1}", oE.Message, oE.TargetSite), true));
                throw oE;
            }
            return bReturn;
        }

        /// <summary>
        /// Listen for arriving data in the Asynchronous mode from all the SimCard boards.
        /// This operation is running infinity until closing or deleting any SimCard object
        /// </summary>
        /// <param name="bKeep">The Keep receiving operation may be interrupted</param>
        /// <param name="bConsole">Display the telegram in the console window or not</param>
        public static void AsyncRecInputs_AllSC(bool bKeep = true, bool bConsole = false)
        {
            // Only boards without a UdpClient start receiving. This keeps a repeated call from
            // opening a second receiver on a board that already listens.
            foreach (SimCardMother oSC in mlMotherBoards)
            {
                if (oSC.UdpClient == null)
                    oSC.AsyncReceiveInputs(bConsole);
            }
            System.Threading.Thread.Sleep(5);
            KeepReceiving = bKeep;
        }

        /// <summary>
        /// Sync receive the data from all the SimCard boards.
        /// This operation blocks the thread until receiving the telegram
        /// </summary>
        /// <param name="bConsole">Display the telegram in the console window</param>
        public static void ReceiveInputs_AllSC(bool bManageInputs = true, bool bConsole = false)
        {
            // Each call blocks until that board's telegram arrives, so boards are served one after
            // another in list order.
            foreach (SimCardMother oSC in mlMotherBoards)
            {
                oSC.ReceiveInputs(bManageInputs, bConsole);
            }
        }

        public static void SetAllBrightness_ActiveBoards(byte iBrightness, string sMotherBoardDen = "")
        {
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            // The cast holds only when the name has no dash. A daughter name here makes the cast
            // throw InvalidCastException.
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            if (oSC != null)
            {
                // Brightness is stored on the mother and on each display daughter. Whether it
                // reaches the hardware depends on their later sends.
                oSC.DisplaysBrightness = iBrightness;
                List<SimCardDaughter> oDaughterDispsList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                // The cast requires every DigDisp_DS or Inputs_DS daughter to be a
                // DisplaysDaughter.
                foreach (DisplaysDaughter oDispsSC in oDaughterDispsList)
                {
                    oDispsSC.DisplaysBrightness = iBrightness;
                }
            }
        }

        /// <summary>
        /// Switch on all the Digital Outputs of all inserted SimCard boards 
        /// </summary>
        /// <param name="bVal">true = ON, false = OFF</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendAllDigOuts_ActiveBoards(bool bVal, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            if (oSC != null)
            {
                iSentBytes = oSC.SendAllDigOuts(bVal);
                List<SimCardDaughter> oDaughterOutsList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigIn_DS || item.ID == SimCardBoardID.DigOut_DS);
                foreach (DigOutputsDaughter oOutsSC in oDaughterOutsList)
                {
                    oOutsSC.SendAllDigOuts(bVal);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Switch all Digital outputs on or off in all the boards
        /// </summary>
        /// <param name="bVal">true = ON, false = OFF</param>
        public static int SendAllDigOuts_AllBoards(bool bVal)
        {
            // This is overwritten per mother board, so it holds the count of the last mother's
            // send only. Daughter send results are not counted.
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                if (oSC != null)
                {
                    iSentBytes = oSC.SendAllDigOuts(bVal);
                    List<SimCardDaughter> oDaughterOutsList =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigIn_DS || item.ID == SimCardBoardID.DigOut_DS);
                    foreach (DigOutputsDaughter oOutsSC in oDaughterOutsList)
                    {
                        oOutsSC.SendAllDigOuts(bVal);
                    }
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Switch ON only one given Digital Output of all inserted SimCard boards 
        /// </summary>
        /// <param name="iOutNr">Digital output number from 1 to 8</param>
        /// <param name="bPrevOff">Will the previous outputs be switched off automatically</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendOnDigOut_ActiveBoards(int iOutNr, bool bPrevOff = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            // The work runs on a thread-pool task, and this method returns before it finishes. The
            // value returned is whatever iSentBytes holds at that moment.
            var _ = System.Threading.Tasks.Task.Run(async () =>
            {
                if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                    sMotherBoardDen = ActiveMotherBoard;
                SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
                if (oSC != null)
                {
                    // With bPrevOff, only the output just below iOutNr is switched off, not all
                    // earlier ones. For iOutNr 1 nothing is switched off.
                    if (bPrevOff == true && iOutNr > 1)
                        iSentBytes = oSC.SendDigOut(iOutNr - 1, false);
                    iSentBytes = oSC.SendDigOut(iOutNr, true);
                    List<SimCardDaughter> oSCOuts =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigIn_DS || item.ID == SimCardBoardID.DigOut_DS);
                    // The foreach casts each found daughter. Boards with the DigIn_DS or DigOut_DS
                    // ID must be DigOutputsDaughter instances, or the cast throws.
                    foreach (DigOutputsDaughter oOutSC in oSCOuts)
                    {
                        if (bPrevOff == true && iOutNr > 1)
                            iSentBytes = oOutSC.SendDigOut(iOutNr - 1, false);
                        oOutSC.SendDigOut(iOutNr, true);
                    }
                }
            });
            return iSentBytes;
        }

        public static int SendOnDigOut_ActiveMother(int iOutNr, bool bPrevOff = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            // This sends on the mother board only and skips the daughters. It runs on a
            // thread-pool task, like SendOnDigOut_ActiveBoards.
            var _ = System.Threading.Tasks.Task.Run(async () =>
            {
                if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                    sMotherBoardDen = ActiveMotherBoard;
                SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
                if (oSC != null)
                {
                    if (bPrevOff == true && iOutNr > 1)
                        iSentBytes = oSC.SendDigOut(iOutNr - 1, false);
                    iSentBytes = oSC.SendDigOut(iOutNr, true);
                }
            });
            return iSentBytes;
        }

        /// <summary>
        /// Switch ON only one given Digital Output of all the boards
        /// </summary>
        /// <param name="iOutNr">Digital output number from 1 to 8</param>
        /// <param name="bPrevOff">Will the previous outputs be switched off automatically</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendOnDigOut_AllBoards(int iOutNr, bool bPrevOff = true)
        {
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                if (oSC != null)
                {
                    if (bPrevOff == true && iOutNr > 1)
                        iSentBytes = oSC.SendDigOut(iOutNr - 1, false);
                    iSentBytes = oSC.SendDigOut(iOutNr, true);
                    List<SimCardDaughter> oSCOuts =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigIn_DS || item.ID == SimCardBoardID.DigOut_DS);
                    foreach (DigOutputsDaughter oOutSC in oSCOuts)
                    {
                        if (bPrevOff == true && iOutNr > 1)
                            iSentBytes = oOutSC.SendDigOut(iOutNr - 1, false);
                        oOutSC.SendDigOut(iOutNr, true);
                    }
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Send txt variable to all displays. Displays might be inserted in the main SimCard
        /// board or/and in the daughter SimCard board.
        /// </summary>
        /// <param name="sVal">Transmitted data: 8 bytes of data for 8 displays in a buffer</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text, that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendAllDisp_ActiveBoards(string sVal, bool bKeepPrevValInGroup = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            // A null or empty text sends nothing and returns 0.
            if (oSC != null && string.IsNullOrEmpty(sVal) == false)
            {
                iSentBytes = oSC.SendAllDisp(sVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDaughtersList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDaughtersList)
                {
                    oDispsSC.SendAllDisp(sVal, bKeepPrevValInGroup);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sends all digital displays the same byte values either in the main board and eventually in the daughter board.
        /// the display will shift the sent number into it's internal 7-segment array to see the number.
        /// This function is usefull for quick check when maximum data to transmit is needed and accuracy is not yet important 
        /// </summary>
        /// <param name="iVal">ASCII coded number that will be converted by the displays into the internal 7-segment array</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text, that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendAllDisp_ActiveBoards(byte iVal, bool bKeepPrevValInGroup = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            if (oSC != null)
            {
                iSentBytes = oSC.SendAllDisp(iVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDaughtersList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDaughtersList)
                {
                    oDispsSC.SendAllDisp(iVal, bKeepPrevValInGroup, false);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sends all digital displays the same txt value. Displays might be inserted in the main SimCard
        /// board or/and in the daughterboard.
        /// The displays will shift the sent number into it's internal 7-segment array to see the number.
        /// This function is usefull for quick check when maximum data to transmit is needed and accuracy is not yet important 
        /// </summary>
        /// <param name="sVal">Transmitted data string: 8 bytes of data for 8 displays in a buffer</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text, that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendAllDisp_AllBoards(string sVal, bool bKeepPrevValInGroup = true)
        {
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                // The empty check is repeated per board, so an empty text skips every board and
                // returns 0.
                if (string.IsNullOrEmpty(sVal) == false)
                {
                    iSentBytes = oSC.SendAllDisp(sVal, bKeepPrevValInGroup, false);
                    List<SimCardDaughter> oDaughtersList =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                    foreach (DisplaysDaughter oDispsSC in oDaughtersList)
                    {
                        oDispsSC.SendAllDisp(sVal, bKeepPrevValInGroup);
                    }
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sends all digital displays the same byte values. Displays might be inserted in the main SimCard
        /// board or/and in the daughterboard.
        /// The displays will shift the sent number into it's internal 7-segment array to see the number.
        /// This function is usefull for quick check when maximum data to transmit is needed and accuracy is not yet important 
        /// </summary>
        /// <param name="iVal">Transmitted data byte: 8 bit for 7 segments of one display in a buffer</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text, that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendAllDisp_AllBoards(byte iVal, bool bKeepPrevValInGroup = true)
        {
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                iSentBytes = oSC.SendAllDisp(iVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDaughtersList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDaughtersList)
                {
                    oDispsSC.SendAllDisp(iVal, bKeepPrevValInGroup, false);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sends a text value to one display figure in the active board in the application.
        /// Displays might be inserted in the main SimCard board or/and in the daughterboard.
        /// The displays will shift the sent number into it's internal 7-segment array to see the number.
        /// </summary>
        /// <param name="iDispNr">Number of the display, must be from 0 to 7</param>
        /// <param name="sVal">Transmitted text for the display</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text, 
        /// that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendOnDisp_ActiveBoards(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            if (oSC != null)
            {
                iSentBytes = oSC.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDispsList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDispsList)
                {
                    oDispsSC.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, false);
                }
            }
            return iSentBytes;
        }

        public static int SendOnDisp_ActiveMother(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            var _ = System.Threading.Tasks.Task.Run(async () =>
            {
                if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                    sMotherBoardDen = ActiveMotherBoard;
                SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
                if (oSC != null)
                {
                    iSentBytes = oSC.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, false);
                }
            });
            return iSentBytes;
        }

        /// <summary>
        /// Sends a text value to one display figure in all active boards in the application.
        /// Displays might be inserted in the main SimCard board or/and in the daughterboard.
        /// The displays will shift the sent number into it's internal 7-segment array to see the number.
        /// </summary>
        /// <param name="iDispNr">Number of the display, must be from 0 to 7</param>
        /// <param name="sVal">Transmitted text for the display</param>
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text,
        /// that will be replaced by shorter text</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendDisp_AllBoards(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true)
        {
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                iSentBytes = oSC.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDispsList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDispsList)
                {
                    oDispsSC.SendDisplay(iDispNr, sVal, bKeepPrevValInGroup, false);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sets the brightness and sends a text value to all displays in all boards.
        /// Displays might be inserted in the main SimCard board or/and in the daughterboard.
        /// The displays will shift the sent number into it's internal 7-segment array to see the number.
        /// </summary>
        /// <param name="sVal">Transmitted text for the displays</param>
        /// <param name="iBrightness">Brightness from 0 to 4</param>  
        /// <param name="bKeepPrevValInGroup">If true, than send only the displays with a longer text,
        /// that will be replaced by shorter text</param>
        public static int SendBrightness_AllBoards(string sVal, byte iBrightness, bool bKeepPrevValInGroup = true)
        {
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                oSC.DisplaysBrightness = iBrightness;
                // Brightness is set before the text is sent, so the new brightness travels with
                // this send. The returned count is that of the last daughter, or of the last
                // mother if it has no display daughters.
                iSentBytes = oSC.SendAllDisp(sVal, bKeepPrevValInGroup, false);
                List<SimCardDaughter> oDispsList =
                    oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.DigDisp_DS || item.ID == SimCardBoardID.Inputs_DS);
                foreach (DisplaysDaughter oDispsSC in oDispsList)
                {
                    oDispsSC.DisplaysBrightness = iBrightness;
                    iSentBytes = oDispsSC.SendAllDisp(sVal, bKeepPrevValInGroup);
                }
            }
            return iSentBytes;
        }

        /// <summary>
        /// Sends the posotion of one servo in one servo daughterboard in one active mother board.
        /// It is necessary to check if the right mother board is active and named in the mger already.
        /// </summary>
        /// <param name="iServo">One of the  Servo number on the SimCardboard</param>
        /// <param name="iVal">Position value from 0 to 255 for one of the servos on the daughter</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendServo_ActiveBoard(ServoNo iServo, byte iVal, string sMotherBoardDen = "")
        {
            int iSentBytes = 0;
            // This runs on a thread-pool task, and iSentBytes is never set, so the method returns
            // 0.
            var _ = System.Threading.Tasks.Task.Run(async () =>
            {
                if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                    sMotherBoardDen = ActiveMotherBoard;
                SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
                if (oSC != null)
                {
                    List<SimCardDaughter> oServosList =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.Servo_DS);
                    foreach (ServosDaughter oServosSC in oServosList)
                    {
                        // All servos on the daughter are activated before each position is sent.
                        oServosSC.ActivateAllServos(true);
                        oServosSC.SendServo(iServo, iVal, 0);
                    }
                }
            });
            return iSentBytes;
        }

        /// <summary>
        /// Sends the posotion of one servo in all servo daughterboards in all active mother boards.
        /// It is necessary to check if the right mother board is active and named in the mger already.
        /// </summary>
        /// <param name="iServo">One of the  Servo number on the SimCardboard</param>
        /// <param name="iVal">Position value from 0 to 255 for one of the servos on the daughter</param>
        /// <returns>positive: successfully sent bytes, negative: send error</returns>
        public static int SendServo_AllBoards(ServoNo iServo, byte iVal)
        {
            // No send result is stored here, so the method returns 0.
            int iSentBytes = 0;
            foreach (SimCardMother oSC in MotherBoardsList)
            {
                if (oSC != null)
                {
                    List<SimCardDaughter> oServosList =
                        oSC.DaughtersList.FindAll(item => item.ID == SimCardBoardID.Servo_DS);
                    foreach (ServosDaughter oServosSC in oServosList)
                    {
                        oServosSC.ActivateAllServos(true);
                        oServosSC.SendServo(iServo, iVal, 0);
                    }
                }
            }
            return iSentBytes;
        }

        // get potentiometer value from the h/w potentiometer board
        private int GetPotVal(byte iPot, string sMotherBoardDen = "")
        {
            // The result is 0 when no matching mother board is found.
            int iVal = 0;
            if (string.IsNullOrEmpty(sMotherBoardDen) == true)
                sMotherBoardDen = ActiveMotherBoard;
            SimCardMother oSC = (SimCardMother)Find(sMotherBoardDen);
            if (oSC != null)
                iVal = oSC.GetPotVal(iPot);
            return iVal;
        }

        /// <summary>
        /// Converts txt string to byte array with the corresponding codes for
        /// the Simcard displays
        /// </summary>
        /// <param name="sVal">transmitted ASCII code</param>
        /// <param name="bReverse">reversing the final code</param>
        public static byte[] ConvertAsciiToDisplays(string sVal, bool bReverse = false)
        {
            int iPos = 0;
            // The text is upper-cased first, so the table is indexed only by upper-case codes.
            // Encoding.ASCII turns any non-ASCII character into '?'.
            sVal = sVal.ToUpper();
            byte[] AsciiBytes = Encoding.ASCII.GetBytes(sVal);
            byte[] ResultingBytes = new byte[AsciiBytes.Length];
            // When reversing, the first character is written to the last slot. For "AB", the code
            // for 'B' ends up first.
            if (bReverse == true)
                iPos = AsciiBytes.Length - 1;
            else
                iPos = 0;
            for (int iBytes = 0; iBytes < AsciiBytes.Length; iBytes++)
            {
                // A code beyond the end of the table gets the fixed byte 90 instead of throwing.
                if (ConsS.ConvertAsciiToDisp.Length > AsciiBytes[iBytes])
                    ResultingBytes[iPos] = ConsS.ConvertAsciiToDisp[AsciiBytes[iBytes]];
                else
                    ResultingBytes[iPos] = 90;
                if (bReverse == true)
                    iPos--;
                else
                    iPos++;
            }
            return ResultingBytes;
        }

        /// <summary>
        /// Converts one ascii Char to one Segment byte
        /// </summary>
        /// <param name="iVal">transmitted ASCII code</param>
        public static byte ConvertAsciiToSegment(int iVal)
        {
            // There is no range check here, so a value outside the table throws
            // IndexOutOfRangeException.
            return ConsS.ConvertAsciiToDisp[iVal];
        }

        #region Support Methods for pinging, ARP, find local IP etc.
        ///<summary>
        ///Checks the avaiability of the IP address
        ///</summary>
        ///<param name="sIP">IP address to check</param>
        public static bool Ping(string sIP)
        {
            try
            {
                // The address of a known mother board is never pinged, and false is returned for
                // it. Only other addresses are tested.
                SimCardMother oSC = FindMother(sIP);
                if (oSC == null)
                {
                    System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                    PingOptions options = new PingOptions();
                    options.DontFragment = false;
                    string data = "ping";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);
                    // The timeout is in milliseconds, so hosts slower than 120 ms to answer count
                    // as unavailable.
                    int iTimeout = 120;
                    PingReply reply = ping.Send(sIP, iTimeout, buffer, options);
                    if (reply.Status == IPStatus.Success)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        ///<summary>
        /// Find the local IP address in the current host
        /// var IpList = FindLocalIPAddresses(IPGlobalProperties.GetIPGlobalProperties().GetHostEntry(Dns.GetHostName()));
        ///</summary>
        ///<param name="host">var host = Dns.GetHostEntry(Dns.GetHostName());</param>
        public static List<string> FindLocalIPAddresses(IPHostEntry host)
        {
            List<String> IpAddress = new List<string>();
            // Only IPv4 addresses are kept, in the order the host entry lists them.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    IpAddress.Add(ip.ToString());
            }
            return IpAddress;
        }

        ///<summary>
        ///Retrieves the DNS name from IP Address 
        ///</summary>
        ///<param name="ipAddress">IP address to resolve</param>
        public static string GetHostName(string ipAddress)
        {
            try
            {
                // An address that does not resolve throws SocketException, which leads to the null
                // return. Other exception types still propagate.
                IPHostEntry entry = Dns.GetHostEntry(ipAddress);

                if (entry != null)
                {
                    return entry.HostName;
                }
            }
            catch (SocketException)
            {
            }

            return null;
        }
        ///<summary>
        ///Determines the physical address with the help of Address Resolution Protocol (ARP)
        ///</summary>
        ///<param name="ipAddress">IP address to look up</param>
        public static string GetMacAddress(string ipAddress)
        {
            string macAddress = string.Empty;

            IPAddress oIP;
            // Unparsable input returns an empty string before arp is started. Only a parsed
            // address is passed on the command line.
            if (IPAddress.TryParse(ipAddress, out oIP) == false)
                return macAddress;

            Process p = new Process();
            p.StartInfo.FileName = "arp";
            p.StartInfo.Arguments = "-a " + oIP.ToString();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            string output = p.StandardOutput.ReadToEnd();

            // Splitting on '-' breaks the MAC into its octets, but any dash elsewhere in the arp
            // output also shifts the part indexes.
            string[] parts = output.Split(new char[] { '-' });
            // With fewer parts, no MAC line was found, and the method reports the address as this
            // machine.
            if (parts.Length >= 9)
            {
                // This assumes the arp output holds exactly three dashes before the MAC address,
                // so its six octets land in parts 3 to 8. The first octet is the last two
                // characters of part 3, and the last octet is the first two characters of part 8.
                macAddress = parts[3].Substring(Math.Max(0, parts[3].Length - 2)) + "-" + parts[4] + "-" + parts[5] + "-" + parts[6] + "-" + parts[7] + "-" + parts[8].Substring(0, 2);
                return macAddress;
            }
            else { return "OWN Machine"; }
        }

        /// <summary>
        /// Get list of all local IP objects, where already Host and all IP addresses can be praised together
        /// </summary>
        /// <param name="sIPBody">fist three bytes from the IP address</param>
        public static List<IpAddressStr> GetLocalIPList_ByUDP(string sIPBody)
        {
            List<IpAddressStr> ipList = new List<IpAddressStr>();
            string strHostIPBody = "12700";
            string strIPBody = "";
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties ipProps = n.GetIPProperties();
                foreach (UnicastIPAddressInformation addr in ipProps.UnicastAddresses)
                {
                    string strLocalIP = (addr.Address.ToString());
                    string[] saStrLocalIPBytes = strLocalIP.Split(new Char[] { '.' });
                    if (saStrLocalIPBytes.Length > 3)
                        strIPBody = saStrLocalIPBytes[0] + saStrLocalIPBytes[1] + saStrLocalIPBytes[2];
                    else
                        strIPBody = "";
                    // IPv6 addresses are skipped here. Their dot split yields too few parts, so
                    // their body is empty.
                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork && strIPBody != strHostIPBody)
                    {
                        IpAddressStr ip = new IpAddressStr()
                        {
                            IP = addr.Address.ToString(),
                            Den = n.Description
                        };
                        // An empty sIPBody returns every IPv4 address found. Otherwise only
                        // addresses whose first three octets match are returned.
                        if (sIPBody == "")
                            ipList.Add(ip);
                        else if (sIPBody == strIPBody)
                            ipList.Add(ip);
                    }
                }
            }
            return ipList;
        }

        #endregion

        /// <summary>
        /// Close all sockets in thisdapplication
        /// </summary>
        public static void Close()
        {
            if (mlMotherBoards != null)
            {
                // Each board is closed in turn, and an exception from one stops the loop for the
                // rest.
                foreach (SimCardMother oSC in mlMotherBoards)
                {
                    DeleteMotherBoard(oSC);
                }
            }
        }
    }
}
