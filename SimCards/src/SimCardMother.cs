using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;



namespace SimCards
{
    /// <summary>
    /// Stands for the mother board. It receives UDP input telegrams from the board and tracks which
    /// daughter boards are plugged in. It keeps the last known digital input, analog and display
    /// state, and builds output and display telegrams that it passes to Send(byte[]). Input
    /// handling fans out from ManageInputs by the source byte of each telegram, and state changes
    /// are reported through the events declared below.
    /// </summary>
    public class SimCardMother : SimCard
    {


        /// <summary>
        /// Daughter presence bits last stored by CheckDaughters; starts null, and CheckDaughters
        /// replaces it whenever the new presence bits compare as different.
        /// </summary>
        BitArray PrevDaughterBits = null;
        /// <summary>
        /// Bit image of the ten analog bytes last stored by ReadAI, starting null; ReadAI raises
        /// AnalogInputsChanged only when the new image compares as different from it.
        /// </summary>
        BitArray PrevAnalogInputBits = null;
        /// <summary>
        /// One 10-byte array per display group, indexed by group number 0 to 4. Each holds telegram
        /// bytes 4 to 13 of the last display telegram sent for that group: the group number, the
        /// display bytes and the brightness. CreateDispTel starts a new telegram from it when
        /// earlier values are kept.
        /// </summary>
        ArrayList CuDispBytesArrayList;

        /// <summary>
        /// Bit view of CuAnalogInputsBytes, rebuilt by ReadAI for each mother telegram while analog
        /// inputs are activated.
        /// </summary>
        BitArray CuAnalogInputBits;
        /// <summary>
        /// The ten analog bytes taken from telegram bytes 16 to 25; zero-filled until ReadAI runs,
        /// and read two bytes at a time by GetPotVal.
        /// </summary>
        byte[] CuAnalogInputsBytes;

        private string msTag = "";
        private int miNoCommCycles = 0;
        /// <summary>
        /// Client bound by AsyncReceiveInputs for the receive loop; null before that and after
        /// Close.
        /// </summary>
        private UdpClient moUdpClient;
        /// <summary>
        /// Set by ReceiveCallback after a telegram is handled and polled by AsyncReceiveInputs,
        /// which clears it before starting the receive.
        /// </summary>
        private bool MessageReceived = false;
        /// <summary>
        /// Set by RequestDigitalInputSnapshot and consumed by ReadDI, which clears it only once it
        /// has raised DigInputsChanged.
        /// </summary>
        private bool mbSnapshotRequested = false;
        /// <summary>
        /// Features byte from the first telegram of a new sender; zero before that, so IsNgMip and
        /// SupportsBacklightPwm report false until the board has been heard.
        /// </summary>
        private byte miFeatures = 0;

        IPAddress Mask, Gateway;

        public List<SimCardDaughter> DaughtersList { get; set; }
        /// <summary>
        /// Rebuilt by CheckDaughters from byte 5 of each mother telegram; null before the first
        /// one.
        /// </summary>
        public BitArray CuDaughterBits { get; set; }
        public BitArray CuDigInputsBits { get; set; } //!< current received dig inputs from the SimSerie
        public BitArray PrevDigInputsBits { get; set; } //!< last observed dig inputs from the SimSerie
        public BitArray CuDigOutputsBits { get; set; } //!< current sent dig outputs to the SimSerie
        public BitArray PrevDigOutputsBits { get; set; } //!< last set dig outputs to the SimSerie
        /// <summary>
        /// Gates ReadAI in SCMB_Inputs; while false, the analog bytes in mother telegrams are
        /// ignored and GetPotVal reads the last stored or zero values.
        /// </summary>
        public bool AnalogInputsActivated { get; set; }
        /// <summary>
        /// Written into byte 13 of every display telegram built by CreateDispTel; the constructor
        /// sets it to 8.
        /// </summary>
        public byte DisplaysBrightness { get; set; }

        /// <summary>
        /// The board is the NG main instrument panel; told by the board in its first telegram.
        /// </summary>
        public bool IsNgMip { get; set; }

        /// <summary>
        /// Receive timeout in milliseconds for the blocking ReceiveInputs; the async path uses its
        /// own fixed three-second limit instead.
        /// </summary>
        public int RecTimeout { get; set; }
        /// <summary>
        /// Raised only by ReceiveCallback, when a telegram arrives from an address other than
        /// MotherBoardIP; ReceiveInputs adopts a new address without raising it.
        /// </summary>
        public event EventHandler<MotherEventArgs> MotherConnected;
        public event EventHandler<InputsEventArgs> AllInputsChanged;
        public event EventHandler<InputsEventArgs> DigInputsChanged;
        public event EventHandler<InputsEventArgs> AnalogInputsChanged;
        /// <summary>
        /// Raised by CheckDaughters after it has reconciled DaughtersList with a changed presence
        /// byte, once Den is known.
        /// </summary>
        public event EventHandler<InputsEventArgs> DaughterConfChanged;
        /// <summary>
        /// Raised by the obsolete per-output Send and relayed from output daughters through
        /// OnDigOutChanged.
        /// </summary>
        public event EventHandler<OutputEventArgs> DigOutChanged;
        public event EventHandler<ServoEventArgs> ServoValChanged;
        public event EventHandler<DaughterEventArgs> DaughterConnected;
        public event EventHandler<DaughterEventArgs> DaughterDisconnected;
        public event EventHandler<FsLogEventArgs> LogMessage;
        static ManualResetEvent receiveDone =
                    new ManualResetEvent(false);
        /// <summary>
        /// Signalled by SendCallback when an asynchronous socket send completes; static, so every
        /// instance shares it.
        /// </summary>
        static ManualResetEvent sendDone =
                    new ManualResetEvent(false);



        public SimCardMother(int iHostPort, string sOwner)
        {
            BoardConnector oBoardConn = null;

            Owner = sOwner;
            ID = SimCardBoardID.SCMB;
            Firmware = "1.6";
            DisplaysBrightness = 8;
            SetHostIP(""); // Any
            HostPort = iHostPort;

            // Ports below 1160, from 1161 to 1169 and from 1171 to 1179 select a simulator. Ports
            // 1160 and 1170, and ports of 1180 and above, leave GartevoSimulator at its default.
            if (iHostPort < 1160) GartevoSimulator = GartevoSim.Polaris;
            if (iHostPort > 1160 & iHostPort < 1170) GartevoSimulator = GartevoSim.SimRonja1;
            if (iHostPort > 1170 & iHostPort < 1180) GartevoSimulator = GartevoSim.SimRonja2;

            RecTimeout = 100;

            AnalogInputsActivated = false;
            DaughtersList = new List<SimCardDaughter>();
            BoardConnectorsList = new List<BoardConnector>();
            // Current inputs start all false and previous inputs all true, so the first mother
            // telegram differs from the previous bits in every input that reads low, and ReadDI
            // reports exactly those inputs; inputs already high are not reported.
            CuDigInputsBits = new BitArray(64);
            PrevDigInputsBits = new BitArray(64, true);
            CuDigOutputsBits = new BitArray(64);
            PrevDigOutputsBits = new BitArray(64);

            // Each group gets its own clone, so writing one group's bytes never changes another's;
            // a single shared array would make all five groups alias.
            var arr = new byte[10];
            CuDispBytesArrayList = new ArrayList {arr.Clone(), arr.Clone(), arr.Clone(), arr.Clone(), arr.Clone()};
            CuAnalogInputsBytes = new byte[10];

            oBoardConn = new BoardConnector(BoardConnID.DI1, "DI1", "64 Digital Inputs", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);
            oBoardConn = new BoardConnector(BoardConnID.DI2, "DI2", "64 Digital Inputs", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);
            oBoardConn = new BoardConnector(BoardConnID.DO1, "DO1", "64 Digital Outputs", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);
            oBoardConn = new BoardConnector(BoardConnID.DO2, "DO2", "64 Digital Outputs", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);
            oBoardConn = new BoardConnector(BoardConnID.DY1, "DY1", "32 Displays", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);
            oBoardConn = new BoardConnector(BoardConnID.DY2, "DY2", "32 Displays", BoardConnType.DB9, 40);
            BoardConnectorsList.Add(oBoardConn);


            // Adds five terminal blocks TADC1 to TADC5 that share BoardConnID.TADC; List.Find
            // returns the first match, so FindConnector by ID reaches only TADC1 and the others
            // must be found by name.
            for (int i = 1; i < 6; i++)
            {
                oBoardConn = new BoardConnector(BoardConnID.TADC, "TADC" + i.ToString(), "ADC Terminal Block", BoardConnType.TERMINAL, 3);
                BoardConnectorsList.Add(oBoardConn);
            }
        }



        /// <summary>
        /// Relays log messages, including those of daughters, which OnDaughterConnected subscribes
        /// here.
        /// </summary>
        private void OnLogMessage(object sender, FsLogEventArgs e)
        {
            LogMessage?.Invoke(sender, e);
        }



        private void OnDigOutChanged(object sender, OutputEventArgs e)
        {
            DigOutChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Display changes go out through DigOutChanged as well, the same event used for digital
        /// outputs.
        /// </summary>
        private void OnDisplaysChanged(object sender, OutputEventArgs e)
        {
            DigOutChanged?.Invoke(sender, e);
        }

        private void OnServoChanged(object sender, ServoEventArgs e)
        {
            ServoValChanged?.Invoke(sender, e);
        }




        private void MapConnectorsWithIO()
        {
        }




        /// <summary>
        /// List.Find returns null when no connector has that ID.
        /// </summary>
        public override BoardConnector FindConnector(BoardConnID iConnID)
        {
            return BoardConnectorsList.Find(item => item.ID == iConnID);
        }

        public override BoardConnector FindConnector(string sDen)
        {
            return BoardConnectorsList.Find(item => item.Den == sDen);
        }

        /// <summary>
        /// Yields null when the connector is missing, through the null-conditional call; otherwise
        /// whatever the connector's FindPin returns.
        /// </summary>
        public override BoardPin FindPin(BoardConnID iConnID, byte iPinNo)
        {
            return BoardConnectorsList.Find(item => item.ID == iConnID)?.FindPin(iPinNo);
        }



        public UdpClient UdpClient
        {
            get { return moUdpClient; }
        }

        /// <summary>
        /// Input numbers are 1-based: 1 reads bit 0 and 64 reads bit 63. Zero, negative numbers and
        /// numbers past the bit count return false rather than throwing.
        /// </summary>
        public bool GetCuDigInput(int iInput)
        {
            if (iInput > 0 && CuDigInputsBits.Count > (iInput - 1)) return CuDigInputsBits.Get(iInput - 1);
            else return false;
        }

        /// <summary>
        /// Also 1-based, but with no range check; BitArray.Get throws ArgumentOutOfRangeException
        /// for 0 or for a number above the bit count, which is 64 unless CreateOutTel rebuilt it
        /// from a shorter array.
        /// </summary>
        public bool GetCuDigOut(int iOut)
        {
            return CuDigOutputsBits.Get(iOut - 1);

        }

        /// <summary>
        /// Returns the stored array itself, so the Array.Copy calls in the display senders that
        /// target it update the kept state in place. A group outside 0 to 4 makes ArrayList throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public byte[] GetCuDispBytes(byte iGroup)
        {
            return (byte[]) CuDispBytesArrayList[iGroup];
        }



        void SetHostIP(string sIP)
        {

            if (!string.IsNullOrEmpty(sIP)) MotherBoardIP = IPAddress.Parse(sIP);
            else MotherBoardIP = new IPAddress(0);

            Mask = IPAddress.Parse("255.255.255.0");
            Gateway = IPAddress.Parse("192.168.1.1");
        }


        /// <summary>
        /// Adopts the telegram's sender as the board when its address differs. Den becomes bytes 2
        /// and 3 as four hex digits, so 0x0A and 0x3F give "0A3F" and FullDen "SimCard SC-MB0A3F".
        /// The features byte is kept, and a fresh UdpClient and an endpoint at
        /// SimCardsMger.ClientPort on the board's address replace moListener and moGroupEp. A
        /// telegram too short for these indexes throws IndexOutOfRangeException, which both callers
        /// catch and log.
        /// </summary>
        void SetHostIP(IPEndPoint e, byte[] receiveBytes)
        {
            if (MotherBoardIP.ToString() != e.Address.ToString())
            {
                MotherBoardIP = e.Address;
                Den = receiveBytes[2].ToString("X2") + receiveBytes[3].ToString("X2");
                FullDen = "SimCard SC-MB" + Den;
                miFeatures = receiveBytes[ConsS.FEATURES_BYTE];
                IsNgMip = (miFeatures & ConsS.FEAT_NG_MIP) != 0;
                moListener = new UdpClient();
                moGroupEp = new IPEndPoint(MotherBoardIP, SimCardsMger.ClientPort);
            }
        }

        /// <summary>
        /// The next input telegram of the mother and of each input daughter is reported whole,
        /// every input as changed, with IsInitialSnapshot set.
        /// </summary>
        public void RequestDigitalInputSnapshot()
        {
            mbSnapshotRequested = true;
            // Only input daughters already in DaughtersList are flagged; one connected after this
            // call is not touched here.
            foreach (DigInputsDaughter oDaughter in DaughtersList.OfType<DigInputsDaughter>())
            {
                oDaughter.SnapshotRequested = true;
            }
        }

        /// <summary>
        /// True when the board drives backlight PWM channel iChannel (1 or 2).
        /// </summary>
        public bool SupportsBacklightPwm(byte iChannel)
        {
            // Channels other than 1 and 2 always return false, and so does every channel while
            // miFeatures is still zero.
            return (iChannel == 1 && (miFeatures & ConsS.FEAT_PWM_CH1) != 0) ||
                   (iChannel == 2 && (miFeatures & ConsS.FEAT_PWM_CH2) != 0);
        }

        /// <summary>
        /// Sets backlight PWM channel iChannel to iLevel (0-255).
        /// </summary>
        public int SetBacklightBrightness(byte iLevel, int iChannel)
        {
            // The payload is the channel byte then the level byte; iChannel is cast to a byte, so
            // only its low eight bits reach the board. Returns Send's result.
            return Send(CreateTel(OutType.Backlight, new byte[] { (byte)iChannel, iLevel }));
        }

        /// <summary>
        /// First listed daughter with that ID, or null when none is listed.
        /// </summary>
        public SimCardDaughter FindDaughter(SimCardBoardID iID)
        {
            return DaughtersList.Find(item => item.ID == iID);
        }



        /// <summary>
        /// Handles one telegram synchronously: binds a fresh UdpClient on HostPort, waits up to
        /// RecTimeout milliseconds, adopts a new sender, dispatches when bManageInputs is set, and
        /// closes the client. A timeout, or a port already bound such as by the async receive loop,
        /// surfaces as a SocketException that is logged, so the call returns with nothing handled.
        /// </summary>
        public void ReceiveInputs(bool bManageInputs = true, bool bConsole = false)
        {
            UdpClient listener = null;

            try
            {
                ShowMessInConsole = bConsole;
                if (ShowMessInConsole) Console.WriteLine("listening sync for messages");
                listener = new UdpClient(HostPort);
                IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, HostPort);

                // Socket ReceiveTimeout is in milliseconds; with the default 100, a silent board
                // ends the wait after about a tenth of a second.
                listener.Client.ReceiveTimeout = RecTimeout;

                byte[] receiveBytes = listener.Receive(ref groupEP);
                // A changed sender is adopted before dispatch, so the events raised by
                // ManageInputs carry the new address and Den.
                if (MotherBoardIP.ToString() != groupEP.Address.ToString()) SetHostIP(groupEP, receiveBytes);

                if (bManageInputs) ManageInputs(receiveBytes);
                listener.Close();
                if (ShowMessInConsole) Console.WriteLine("Received: {0}", PrintBytes(receiveBytes));
            }
            catch (SocketException e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ReceiveInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                if (listener != null) listener.Close();
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ReceiveInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                if (listener != null) listener.Close();
            }
        }



        /// <summary>
        /// Starts the continuous receive loop and blocks until its first telegram is handled. It
        /// binds moUdpClient on HostPort, arms BeginReceive with ReceiveCallback, and polls
        /// MessageReceived every 10 ms. It returns true once the callback sets the flag, and false
        /// after more than 3 seconds or on an exception. On timeout the pending receive stays
        /// armed, so a later telegram is still handled by the callback.
        /// </summary>
        public bool AsyncReceiveInputs(bool bConsole = false)
        {
            DateTime oPrevDate, oNextDate;
            bool bRes = true;

            try
            {
                ShowMessInConsole = bConsole;
                // Cleared first so a flag left true by an earlier loop cannot end the wait at
                // once.
                MessageReceived = false;
                IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, HostPort);
                moUdpClient = new UdpClient(groupEP);

                if (ShowMessInConsole) Console.WriteLine("listening for messages");
                moUdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), null);

                //<<<<<<<<<<<<<<<<<<<<  timeout protection start >>>>>>>>>>>>>>>>>>>>>>>
                oPrevDate = DateTime.Now;
                // Elapsed time is measured from oPrevDate with wall-clock DateTime.Now; the loop
                // ends when TotalSeconds exceeds 3, so the wait lasts a little over three seconds
                // at most, in 10 ms steps.
                while (!MessageReceived)
                {
                    System.Threading.Thread.Sleep(10);
                    oNextDate = DateTime.Now;
                    if ((oNextDate - oPrevDate).TotalSeconds > 3)
                    {
                        bRes = false;
                        break;
                    }
                }

                //<<<<<<<<<<<<<<<<<<<<  timeout protection end >>>>>>>>>>>>>>>>>>>>>>>
            }
            catch (SocketException e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: AsyncReceiveInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                bRes = false;
                if (moUdpClient != null) moUdpClient.Close();
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: AsyncReceiveInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Completes one receive, handles the datagram, flags MessageReceived and re-arms
        /// BeginReceive, so each callback schedules the next and the loop runs until an exception
        /// closes the client or Close clears moUdpClient. A null moUdpClient makes the callback do
        /// nothing and not re-arm.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Placeholder endpoint; EndReceive replaces it with the sender's address and port.
                IPEndPoint groupEP = new IPEndPoint(0, 0);

                if (moUdpClient != null)
                {
                    Byte[] receiveBytes = moUdpClient.EndReceive(ar, ref groupEP);
                    string receiveString = Encoding.ASCII.GetString(receiveBytes);
                    if (ShowMessInConsole) Console.WriteLine("Received: {0}", PrintBytes(receiveBytes));
                    // A new sender is adopted and announced through MotherConnected before its
                    // inputs are handled, so subscribers learn of the board first.
                    if (MotherBoardIP.ToString() != groupEP.Address.ToString())
                    {
                        SetHostIP(groupEP, receiveBytes);
                        MotherConnected?.Invoke(this, new MotherEventArgs(MotherBoardIP.ToString(), Owner, Den));
                    }

                    ManageInputs(receiveBytes);
                    // Set only after ManageInputs returns, so AsyncReceiveInputs returns once the
                    // first telegram has been fully processed.
                    MessageReceived = true;
                    moUdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), null);
                }
            }
            catch (SocketException e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ReceiveCallback: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                // After closing, no receive is armed any more; a new AsyncReceiveInputs call is
                // needed to resume.
                if (moUdpClient != null) moUdpClient.Close();
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ReceiveCallback: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
                if (moUdpClient != null) moUdpClient.Close();
            }
        }



        /// <summary>
        /// Routes a telegram by its source byte at index 4 to the mother or a daughter handler;
        /// unknown sources are ignored. The handlers' exceptions all end here as log messages, so a
        /// malformed telegram, for example one shorter than five bytes, never reaches the receive
        /// loop as an exception.
        /// </summary>
        void ManageInputs(byte[] receiveBytes)
        {
            InputsSource oEvSource;

            try
            {
                oEvSource = (InputsSource)receiveBytes[4];
                switch (oEvSource)
                {
                    case InputsSource.SCMB:
                        SCMB_Inputs(receiveBytes);
                        break;
                    case InputsSource.Dig64IDaughter1:
                        Inp64Daughter_Inputs(receiveBytes, SimCardBoardID.DV1);
                        break;
                    case InputsSource.Dig64IDaughter2:
                        Inp64Daughter_Inputs(receiveBytes, SimCardBoardID.DV2);
                        break;
                    case InputsSource.ADC11Daughter:
                        ADC11Daughter_Inputs(receiveBytes);
                        break;
                    default:
                        break;
                }

            }
            catch (SocketException e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ManageInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
            }
            catch (Exception e)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception SimCardMother: ManageInputs: {0} \r\n {1} \r\n\r\n {2}",
                           e.Message, e.TargetSite, e.StackTrace), true));
            }
        }


        //!< All inputs
        void SCMB_Inputs(byte[] receiveBytes)
        {
            // Daughters are reconciled first, from the presence byte, so DaughterConnected and
            // DaughterDisconnected come before the input events of the same telegram; analog
            // inputs are read only while AnalogInputsActivated is set.
            try
            {
                CheckDaughters(receiveBytes);
                ReadDI(receiveBytes);                                                //!< Read and Manage Digital Inputs
                if (AnalogInputsActivated) ReadAI(receiveBytes);                      //!< Read and Manage Analog Inputs
            }
            catch (Exception e)
            {
                throw e;
            }

        }



        /// <summary>
        /// Handles telegrams from the two 64-input daughters. A daughter absent from the list is
        /// created through OnDaughterConnected, which raises DaughterConnected, before its inputs
        /// are read. The daughter's ReadDI says whether anything changed; only then is
        /// DigInputsChanged raised, listing each input whose bit differs from the last stored bits.
        /// </summary>
        void Inp64Daughter_Inputs(byte[] receiveBytes, SimCardBoardID iID)
        {
            bool bHasChanges;
            try
            {
                DigInputsDaughter oDaughter = (DigInputsDaughter)FindDaughter(iID);
                if (oDaughter == null)
                {
                    // OnDaughterConnected builds a DigInputsDaughter for DV1 and DV2, so the cast
                    // holds for the IDs passed here.
                    oDaughter = (DigInputsDaughter)OnDaughterConnected(iID);
                }

                bHasChanges = oDaughter.ReadDI(receiveBytes);

                if (bHasChanges)
                {
                    // The snapshot flag is copied into the event and then cleared, so only one
                    // telegram per request is marked as the initial snapshot.
                    InputsEventArgs oArgs = new InputsEventArgs(MotherBoardIP.ToString(), Owner, oDaughter.Den, iID) { IsInitialSnapshot = oDaughter.SnapshotRequested };
                    oDaughter.SnapshotRequested = false;
                    if (oDaughter.PrevDigInputsBits != null)
                    {
                        // CheckChanges is the same object as PrevDigInputsBits, and BitArray.Xor
                        // works in place, so after this step the previous bits hold the change
                        // mask and every set bit marks an input that flipped. For example, bit 4
                        // set means input 5 changed, and pin DI 5 receives the current state.
                        BitArray CheckChanges = oDaughter.PrevDigInputsBits;
                        CheckChanges.Xor(oDaughter.CuDigInputsBits);
                        Byte Ind = 0;
                        foreach (bool bVal in CheckChanges)
                        {
                            if (bVal)
                            {
                                BoardPin pin = oDaughter.FindIOPin((byte)(Ind + 1), "DI");
                                pin.State = oDaughter.CuDigInputsBits[Ind];
                                oArgs.AddInput(pin, iID);
                            }
                            Ind++;
                        }
                    }
                    DigInputsChanged?.Invoke(this, oArgs);
                    // The current bits become the baseline for the next telegram's comparison,
                    // replacing the mask left by the XOR.
                    oDaughter.PrevDigInputsBits = oDaughter.CuDigInputsBits;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Handles analog daughter telegrams. A missing daughter is created and listed here
        /// directly rather than through OnDaughterConnected, so no DaughterConnected is raised and
        /// its LogMessage is not relayed. AnalogInputsChanged is raised for every such telegram,
        /// with no change check.
        /// </summary>
        void ADC11Daughter_Inputs(byte[] receiveBytes)
        {
            AnalogInputsDaughter oDaughter = (AnalogInputsDaughter)FindDaughter(SimCardBoardID.ADC);
            if (oDaughter == null)
            {
                oDaughter = new AnalogInputsDaughter(this);
                DaughtersList.Add(oDaughter);
            }
            oDaughter.ReadAnalogInputs(receiveBytes);
            AnalogInputsChanged?.Invoke(this, new InputsEventArgs(MotherBoardIP.ToString(), Owner, oDaughter.Den, SimCardBoardID.ADC));
        }



        /// <summary>
        /// Turns byte 5 of a mother telegram into presence bits and, when they differ from the
        /// stored bits, walks them in DaughterPos order. It connects a daughter whose bit is set
        /// but who is missing, and removes one whose bit is clear but who is listed. Positions with
        /// no case are skipped. Returns true only when the bits changed.
        /// </summary>
        bool CheckDaughters(byte[] receiveBytes)
        {
            bool bHasChanges = false;

            CuDaughterBits = null;
            // The byte widened to Int16 gives a 16-bit array, but only eight of those bits can
            // ever be set, so the other positions always read as absent.
            CuDaughterBits = new BitArray(BitConverter.GetBytes((Int16)receiveBytes[5]));
            if (!CompareBitArrays(CuDaughterBits, PrevDaughterBits))
            {
                PrevDaughterBits = CuDaughterBits;

                SimCardDaughter oDaughter = null;
                DaughterPos iDaughterPos = (DaughterPos)0;

                // The position is counted alongside the bits, so the n-th bit is matched with the
                // DaughterPos whose value is n. Each position maps to another board ID: DV1 to
                // DV3, DV2 to DV4, DV3 to SRV, DV4 to DY1, ADC to ADC and SRV to DY2. For example,
                // a set bit at the ADC position with no ADC daughter listed calls
                // OnDaughterConnected(ADC).
                foreach (bool bStatus in CuDaughterBits)
                {

                    switch (iDaughterPos)
                    {
                        case DaughterPos.DV1:
                            oDaughter = FindDaughter(SimCardBoardID.DV3);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.DV3); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.DV3); }
                            break;
                        case DaughterPos.DV2:
                            oDaughter = FindDaughter(SimCardBoardID.DV4);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.DV4); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.DV4); }
                            break;
                        case DaughterPos.DV3:
                            oDaughter = FindDaughter(SimCardBoardID.SRV);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.SRV); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.SRV); }
                            break;
                        case DaughterPos.DV4:
                            oDaughter = FindDaughter(SimCardBoardID.DY1);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.DY1); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.DY1); }
                            break;
                        case DaughterPos.ADC: // ADC
                            oDaughter = FindDaughter(SimCardBoardID.ADC);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.ADC); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.ADC); }
                            break;
                        case DaughterPos.SRV:
                            oDaughter = FindDaughter(SimCardBoardID.DY2);
                            if (oDaughter == null & bStatus) { OnDaughterConnected(SimCardBoardID.DY2); }
                            else
                                if (oDaughter != null && !bStatus) { RemoveDaughter(SimCardBoardID.DY2); }
                            break;
                        default:
                            break;
                    }
                    iDaughterPos++;
                }
                bHasChanges = true;
                // DaughterConfChanged waits until SetHostIP has set Den, and passes board ID 0 as
                // the mother's own input events do.
                if (!string.IsNullOrEmpty(Den)) { DaughterConfChanged?.Invoke(this, new InputsEventArgs(MotherBoardIP.ToString(), Owner, Den, 0)); }
            }
            return bHasChanges;
        }



        /// <summary>
        /// Reads the mother's 64 digital inputs from telegram bytes 8 to 15, bit 0 of byte 8 being
        /// input 1. When they differ from the previous bits, DI1 gets bytes 8 to 11 and DI2 bytes
        /// 12 to 15, and DigInputsChanged lists each changed input. Returns true when anything
        /// changed.
        /// </summary>
        bool ReadDI(byte[] receiveBytes)
        {
            bool bHasChanges = false;
            try
            {
                CuDigInputsBits = null;
                CuDigInputsBits = new BitArray(receiveBytes.Skip(8).Take(8).ToArray());
                bool bSnapshot = mbSnapshotRequested;
                // For a snapshot, the previous bits are made the inverse of the current ones, so
                // every one of the 64 bits differs and the XOR below reports every input.
                if (bSnapshot) PrevDigInputsBits = new BitArray(CuDigInputsBits).Not();
                if (!CompareBitArrays(CuDigInputsBits, PrevDigInputsBits))
                {
                    FindConnector(BoardConnID.DI1).SetPinsState(new BitArray(receiveBytes.Skip(8).Take(4).ToArray()));
                    FindConnector(BoardConnID.DI2).SetPinsState(new BitArray(receiveBytes.Skip(12).Take(4).ToArray()));
                    bHasChanges = true;
                    // Without a Den, no event is raised and the snapshot request stays pending,
                    // yet the previous bits are still updated below.
                    if (!string.IsNullOrEmpty(Den))
                    {
                        InputsEventArgs oArgs = new InputsEventArgs(MotherBoardIP.ToString(), Owner, Den, (0)) { IsInitialSnapshot = bSnapshot };
                        mbSnapshotRequested = false;
                        if (PrevDigInputsBits != null)
                        {
                            // Same aliasing as in the daughter path: Xor rewrites
                            // PrevDigInputsBits in place into a change mask. For example, byte 8
                            // going from 0x00 to 0x04 sets only bit 2, and pin DI 3 is reported
                            // with state true.
                            BitArray CheckChanges = PrevDigInputsBits;
                            CheckChanges.Xor(CuDigInputsBits);
                            Byte Ind = 0;
                            foreach (bool bVal in CheckChanges)
                            {
                                if (bVal)
                                {
                                    BoardPin pin = FindIOPin((byte)(Ind + 1), "DI");
                                    pin.State = CuDigInputsBits[Ind];
                                    oArgs.AddInput(pin, 0);
                                }
                                Ind++;
                            }
                        }
                        DigInputsChanged?.Invoke(this, oArgs);
                    }
                    // Previous and current now share one BitArray until the next telegram builds a
                    // new CuDigInputsBits.
                    PrevDigInputsBits = CuDigInputsBits;
                }
            }
            catch (Exception e)
            {
                throw e;
            }


            return bHasChanges;
        }


        /// <summary>
        /// Copies telegram bytes 16 to 25 as the analog values and raises AnalogInputsChanged, with
        /// board ID 0, only when their bit image changed and Den is known; the stored bytes are
        /// updated either way.
        /// </summary>
        bool ReadAI(byte[] receiveBytes)
        {
            bool bHasChanges = false;
            CuAnalogInputsBytes = receiveBytes.Skip(16).Take(10).ToArray();
            CuAnalogInputBits = null;
            CuAnalogInputBits = new BitArray(CuAnalogInputsBytes);
            if (!CompareBitArrays(CuAnalogInputBits, PrevAnalogInputBits))
            {
                PrevAnalogInputBits = CuAnalogInputBits;
                bHasChanges = true;
                if (!string.IsNullOrEmpty(Den))
                {
                    AnalogInputsChanged?.Invoke(this, new InputsEventArgs(MotherBoardIP.ToString(), Owner, Den, (0)));
                }
            }
            return bHasChanges;
        }


        public int GetPotVal(byte iPot)
        {
            // iPot is a byte offset into the ten analog bytes, not a channel number; two bytes are
            // read low byte first. Offset 2 holding 0x34 and 0x12 gives 0x1234, which is 4660. At
            // offset 9 only one byte remains, and its value is returned alone.
            byte[] value = CuAnalogInputsBytes.Skip(iPot).Take(2).ToArray();
            BitArray potVal = new BitArray(value);
            return getIntFromBitArray(potVal);
        }


        int getIntFromBitArray(BitArray bitArray)
        {
            // BitArray.CopyTo packs bit 0 into the lowest bit of the int, so the bits read back as
            // a little-endian number; arrays longer than 32 bits do not fit the one-int buffer and
            // CopyTo throws ArgumentException.
            int[] array = new int[1];
            bitArray.CopyTo(array, 0);
            return array[0];
        }



        /// <summary>
        /// Sets one output, numbered from 1, in CuDigOutputsBits and builds the telegram from all
        /// 64 output bits. Layout shared with the other builders here: header from byte 0, board ID
        /// at byte 2, type at byte 3, a 10-byte payload from byte 4 and the footer from byte 14.
        /// The payload is the eight output bytes and two zero bytes. Output 10 set to true lands in
        /// bit 1 of telegram byte 5. The stored state changes before anything is sent.
        /// </summary>
        byte[] CreateOutTel(OutType iOutsType, int iOutNr, bool bVal) //!< Create dig outputs SimCard telegram
        {

            byte[] aBytes = new byte[ConsS.TEL_LENGTH];
            byte[] aDigOut = new byte[10];

            CuDigOutputsBits.Set(iOutNr - 1, bVal);         //!< iOutNr is instead of Index
            CuDigOutputsBits.CopyTo(aDigOut, 0);            //!< aDigOut has all outputs status

            ConsS.SCTEL_HEAD.CopyTo(aBytes, 0);             //!< SimCard telegram header
            aBytes[2] = (byte)ID;                           //!< Board ID - SimCard Mother 
            aBytes[3] = (byte)iOutsType;                    //!< digit outputs
            aDigOut.CopyTo(aBytes, 4);                      //!< Digital Outputs
            ConsS.SCTEL_FOOT.CopyTo(aBytes, 14);            //!< SimCard telegram footer
            return aBytes;
        }

        /// <summary>
        /// Rebuilds CuDigOutputsBits from the first eight payload bytes and makes it the previous
        /// state too, then copies the whole payload from byte 4. A payload shorter than eight bytes
        /// leaves fewer than 64 output bits.
        /// </summary>
        byte[] CreateOutTel(OutType iOutsType, byte[] bytesToSend) //!< Create dig outputs SimCard telegram
        {

            byte[] aBytes = new byte[ConsS.TEL_LENGTH];
            CuDigOutputsBits = new BitArray(bytesToSend.Skip(0).Take(8).ToArray());  //!< CuDigOutputsBits has all outputs status
            PrevDigOutputsBits = CuDigOutputsBits;

            ConsS.SCTEL_HEAD.CopyTo(aBytes, 0);             //!< SimCard telegram header
            aBytes[2] = (byte)ID;                           //!< Board ID - SimCard Mother 
            aBytes[3] = (byte)iOutsType;                    //!< digit outputs
            bytesToSend.CopyTo(aBytes, 4);                      //!< Digital Outputs
            ConsS.SCTEL_FOOT.CopyTo(aBytes, 14);            //!< SimCard telegram footer
            return aBytes;
        }



        /// <summary>
        /// Starts a display telegram from the group's stored bytes when bKeepPrevValInGroup is set,
        /// or from ten zero bytes otherwise. The stored bytes are copied into the new buffer, so
        /// edits to the telegram leave the kept state alone until the caller copies them back. Byte
        /// 13 is then overwritten with DisplaysBrightness; callers set the group number at byte 4.
        /// </summary>
        byte[] CreateDispTel(bool bKeepPrevValInGroup, byte iGroup) //!< Create displays SimCard telegram
        {
            byte[] aBytes = new byte[ConsS.TEL_LENGTH];
            try
            {
                byte[] aDispGr0 = null;

                if (bKeepPrevValInGroup) aDispGr0 = GetCuDispBytes(iGroup);
                else aDispGr0 = new byte[10];
                if (aDispGr0 == null) aDispGr0 = new byte[10];
                ConsS.SCTEL_HEAD.CopyTo(aBytes, 0);             //!< SimCard telegram header
                aBytes[2] = (byte)ID;                           //!< Board ID - SimCard Mother 
                aBytes[3] = (byte)OutType.Displays;                 //!< displays
                aDispGr0.CopyTo(aBytes, 4);                      //!< Displays
                aBytes[13] = DisplaysBrightness;                //!< Brightness
                ConsS.SCTEL_FOOT.CopyTo(aBytes, 14);            //!< SimCard telegram footer
            }
            catch (Exception e)
            {
                throw e;
            }
            return aBytes;
        }


        /// <summary>
        /// Sends a full output image and records it as the previous outputs; returns Send's result
        /// unchanged.
        /// </summary>
        public int Send(OutType iOutsType, byte[] bytesToSend) //!< Update digital outputs and SS and set PrevOutBits
        {
            int iRes = 0;
            byte[] aBytes = CreateOutTel(iOutsType, bytesToSend);
            iRes = Send(aBytes);
            PrevDigOutputsBits = CuDigOutputsBits;
            return iRes;
        }

        /// <summary>
        /// Sends after changing one output, and raises DigOutChanged with the output number and
        /// value whatever Send returned.
        /// </summary>
        [Obsolete]
        public int Send(OutType iOutsType, int iOutNr, bool bVal) //!< Update digital outputs and SS and set PrevOutBits
        {
            int iRes = 0;
            byte[] aBytes = CreateOutTel(iOutsType, iOutNr, bVal);
            iRes = Send(aBytes);
            PrevDigOutputsBits = CuDigOutputsBits;
            DigOutChanged?.Invoke(this, new OutputEventArgs(iOutNr, bVal));
            return iRes;
        }


        [Obsolete]
        public int SendDigOut(int iOutNr, bool bVal)
        {
            int iRes = 0;
            iRes = Send(OutType.DigOut, iOutNr, bVal);
            return iRes;
        }



        /// <summary>
        /// Pulses an output: on, a blocking sleep of iMils milliseconds on the calling thread, then
        /// off. Only the result of the second send is returned.
        /// </summary>
        [Obsolete]
        public int SendShortCmd(int iOutNr, int iMils = 100)
        {
            int iRes;
            iRes = SendDigOut(iOutNr, true);
            System.Threading.Thread.Sleep(iMils);
            iRes = SendDigOut(iOutNr, false);
            return iRes;
        }


        /// <summary>
        /// The all-on or all-off image goes through CreateOutTel, so CuDigOutputsBits is rebuilt
        /// from its first eight bytes.
        /// </summary>
        public int SendAllDigOuts(bool bVal)
        {
            byte[] aBytes;
            int iRes = 0;
            if (bVal) aBytes = ConsS.DOUTS_ALLON;
            else aBytes = ConsS.DOUTS_ALLOFF;
            iRes = Send(OutType.DigOut, aBytes);
            return iRes;
        }



        /// <summary>
        /// Writes one display value into its group and sends the whole group. With bPoint, bit 7 is
        /// set, so 0x06 becomes 0x86. The sent bytes 4 to 13 are then copied into the group's
        /// stored array in place.
        /// </summary>
        [Obsolete]
        public int SendDisplay(byte iDispNr, byte iVal, bool bKeepPrevValInGroup = true, bool bPoint = false)
        {
            int iRes = 0;
            try
            {
                byte[] aDispGr = CreateDispTel(bKeepPrevValInGroup, GetGroup(iDispNr));
                aDispGr[4] = GetGroup(iDispNr);                 //!< Group No.
                int iDispInd = GetDispNr(iDispNr);
                if (bPoint) iVal |= 0x80;
                aDispGr[iDispInd + 4] = iVal;
                iRes = Send(aDispGr);
                Array.Copy(aDispGr, 4, GetCuDispBytes(GetGroup(iDispNr)), 0, 10);
            }
            catch (Exception e)
            {
                throw e;
            }
            return iRes;
        }
        /// <summary>
        /// Like the byte version, but only the first byte converted from sVal is used; if the
        /// conversion is empty, the slot keeps its start value and the group is still sent.
        /// </summary>
        [Obsolete]
        public int SendDisplay(byte iDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bPoint = false)
        {
            int iRes = 0;
            try
            {
                byte[] aDispGr = CreateDispTel(bKeepPrevValInGroup, GetGroup(iDispNr));
                aDispGr[4] = GetGroup(iDispNr);     //!< Group No.
                int iDispInd = GetDispNr(iDispNr);

                byte[] bytesDisplays = SimCardsMger.ConvertAsciiToDisplays(sVal, false);
                if (bytesDisplays.Length != 0)
                {
                    if (bPoint) bytesDisplays[0] |= 0x80;
                    aDispGr[iDispInd + 4] = bytesDisplays[0];
                }

                iRes = Send(aDispGr);
                Array.Copy(aDispGr, 4, GetCuDispBytes(GetGroup(iDispNr)), 0, 10);
            }
            catch (Exception e)
            {
                throw e;
            }
            return iRes;
        }


        /// <summary>
        /// Writes the converted bytes of sVal into consecutive slots from the first display's
        /// position. iPointPos marks one converted byte with bit 7; position 0 is never marked,
        /// because the check requires a value above zero. More bytes than fit in the telegram make
        /// Array.Copy throw ArgumentException, which is rethrown.
        /// </summary>
        [Obsolete]
        public int SendDisplays(byte iFirstDispNr, string sVal, bool bKeepPrevValInGroup = true, bool bReverse = false, short iPointPos = 0)
        {
            int iRes = 0;
            try
            {
                byte gr = GetGroup(iFirstDispNr);
                byte[] aDispGr = CreateDispTel(bKeepPrevValInGroup, gr);
                aDispGr[4] = gr;            //!< Group No.
                int iDispInd = GetDispNr(iFirstDispNr);

                byte[] bytesDisplays = SimCardsMger.ConvertAsciiToDisplays(sVal, bReverse);
                if ((iPointPos > 0) && (bytesDisplays.Length > iPointPos)) { bytesDisplays[iPointPos] |= 0x80; }
                Array.Copy(bytesDisplays, 0, aDispGr, iDispInd + 4, bytesDisplays.Length);

                iRes = Send(aDispGr);

                // The group's stored array is replaced by a new one rather than written in place,
                // so an array obtained earlier from GetCuDispBytes for this group no longer shows
                // the current state.
                byte[] Group = new byte[10];
                Array.Copy(aDispGr, 4, Group, 0, 10);
                CuDispBytesArrayList.RemoveAt(gr);
                CuDispBytesArrayList.Insert(gr, Group);
            }
            catch (Exception e)
            {
                throw e;
            }
            return iRes;
        }
        /// <summary>
        /// Copies raw display bytes into the group from the first display's slot, sends it and
        /// stores bytes 4 to 13 in place.
        /// </summary>
        [Obsolete]
        public int SendDisplays(byte iFirstDispNr, byte[] bytesDisplays, bool bKeepPrevValInGroup = true, bool bReverse = false)
        {
            int iRes = 0;
            try
            {
                byte[] aDispGr = CreateDispTel(bKeepPrevValInGroup, GetGroup(iFirstDispNr));
                aDispGr[4] = GetGroup(iFirstDispNr);         //!< Group No.
                int iDispInd = GetDispNr(iFirstDispNr);
                Array.Copy(bytesDisplays, 0, aDispGr, iDispInd + 4, bytesDisplays.Length);

                iRes = Send(aDispGr);
                Array.Copy(aDispGr, 4, GetCuDispBytes(GetGroup(iFirstDispNr)), 0, 10);
            }
            catch (Exception e)
            {
                throw e;
            }
            return iRes;
        }

        /// <summary>
        /// Uses only the first converted byte; an empty conversion returns 0 without sending.
        /// </summary>
        [Obsolete]
        public int SendAllDisp(string sVal, bool bKeepPrevValInGroup = true, bool bPoints = false)
        {
            byte[] bytesDisplays = SimCardsMger.ConvertAsciiToDisplays(sVal, false);
            if (bytesDisplays.Length != 0) return SendAllDisp(bytesDisplays[0], bKeepPrevValInGroup, bPoints);
            else return 0;
        }
        /// <summary>
        /// Fills the display slots at telegram bytes 5 to 12 with iVal and sends the same buffer
        /// once per SimCardDispGroup value, changing only the group byte. With keep-previous set,
        /// the start values come from group 1 alone and iVal is ORed onto them. Every group then
        /// ends with group 1's values combined with iVal: a slot holding 0x01 with iVal 0x02
        /// becomes 0x03 in all groups. Returns the last send's result.
        /// </summary>
        [Obsolete]
        public int SendAllDisp(byte iVal, bool bKeepPrevValInGroup = true, bool bPoints = false)
        {
            int iRes = 0;


            try
            {
                byte[] bytesDisplays = new byte[10];

                if (bPoints) iVal |= 0x80;
                byte[] aDispGr = CreateDispTel(bKeepPrevValInGroup, 1);

                for (int i = 5; i < 13; i++)
                {
                    if (bKeepPrevValInGroup) aDispGr[i] |= iVal;
                    else aDispGr[i] = iVal;
                }

                foreach (SimDefinitions.SimCardDispGroup g in Enum.GetValues(typeof(SimDefinitions.SimCardDispGroup)))
                {
                    aDispGr[4] = Convert.ToByte(g);
                    iRes = Send(aDispGr);
                    // Each group's stored array receives the same bytes, so every SimCardDispGroup
                    // value must lie in 0 to 4 for GetCuDispBytes.
                    Array.Copy(aDispGr, 4, GetCuDispBytes((byte)g), 0, 10);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return iRes;
        }



        /// <summary>
        /// Completion callback for a Socket.BeginSend whose state object is the Socket: it finishes
        /// the send and signals sendDone.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;

                // Complete sending the data to the remote device.
                int bytesSent = client.EndSend(ar);
                sendDone.Set();
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Builds the daughter object for an ID and relays its log messages, plus the change events
        /// of output and servo daughters, through this mother's events. It then lists the daughter
        /// and raises DaughterConnected with the daughter as sender. It does not check for an
        /// existing daughter with the ID; the callers in this class call it only after FindDaughter
        /// returned null.
        /// </summary>
        public SimCardDaughter OnDaughterConnected(SimCardBoardID iID)
        {
            SimCardDaughter oDaughter = null;

            switch (iID)
            {
                case SimCardBoardID.DV1:
                case SimCardBoardID.DV2:
                    oDaughter = (SimCardDaughter)new DigInputsDaughter(this, iID);
                    oDaughter.LogMessage += OnLogMessage;
                    break;
                case SimCardBoardID.DV3:
                case SimCardBoardID.DV4:
                    oDaughter = new DigOutputsDaughter(this, iID);
                    ((DigOutputsDaughter)oDaughter).DigOutChanged += OnDigOutChanged;
                    oDaughter.LogMessage += OnLogMessage;
                    break;
                case SimCardBoardID.SRV:
                    oDaughter = new ServosDaughter(this);
                    ((ServosDaughter)oDaughter).ServoValChanged += OnServoChanged;
                    oDaughter.LogMessage += OnLogMessage;
                    break;
                case SimCardBoardID.DY1:
                case SimCardBoardID.DY2:
                    oDaughter = new DisplaysDaughter(this, iID);
                    oDaughter.LogMessage += OnLogMessage;
                    break;
                case SimCardBoardID.ADC:
                    oDaughter = new AnalogInputsDaughter(this);
                    oDaughter.LogMessage += OnLogMessage;
                    break;
                default:
                    break;
            }
            DaughtersList.Add(oDaughter);
            DaughterConnected?.Invoke(oDaughter, new DaughterEventArgs(Owner, MotherBoardIP.ToString(), Den, oDaughter.Den, iID));
            return oDaughter;

        }


        /// <summary>
        /// Removes the first listed daughter with the ID and raises DaughterDisconnected with it as
        /// sender; returns false when none is listed.
        /// </summary>
        bool RemoveDaughter(SimCardBoardID iID = 0)
        {
            bool bRes = true;
            SimCardDaughter oDaughter = null;

            oDaughter = FindDaughter(iID);
            if (oDaughter != null)
            {
                DaughtersList.Remove(oDaughter);
                DaughterDisconnected?.Invoke(oDaughter, new DaughterEventArgs(Owner, MotherBoardIP.ToString(), Den, oDaughter.Den, iID));
            }
            else bRes = false;
            return bRes;
        }



        /// <summary>
        /// Closes the base connection and the async receive client. Clearing moUdpClient makes a
        /// later ReceiveCallback skip handling and not re-arm, and makes the UdpClient property
        /// return null. Always returns true.
        /// </summary>
        public override Boolean Close()
        {
            bool bRes = true; ;
            base.Close();

            if (moUdpClient != null)
            {
                moUdpClient.Close();
                moUdpClient.Dispose();
                moUdpClient = null;
            }

            return bRes;
        }



    }
}
