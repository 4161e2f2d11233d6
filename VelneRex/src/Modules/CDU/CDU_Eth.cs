/*
 * Mirrors a simulated flight-management CDU between X-Plane and network clients. Text datarefs for
 * each display row and float datarefs for lights and flags come in through the two
 * ReceiveDataFromXplaneServer overloads, are cached in FmcLines and the fmc_ fields, and are
 * pushed to clients of a TCP server that this module owns. When a client connects, SendCuMessages
 * replays the cached rows and flags. Client text of the form command#button# is parsed in
 * OnNewClientMessage and routed to four handlers that send the matching key command to X-Plane.
 * SetIP must come before StartTcpServer, and StopTcpServer, also run by Dispose, allows a later
 * restart.
 */
using SimDefinitions;
using SimDefinitions.Events;
using GartevoTCP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using static XPGartevoConnector.ZiboDataRefs;

namespace VelneRex.Modules.CDU
{
    /// <summary>
    /// Each instance serves one CDU position, held in Location, which the constructor sets to
    /// Captain. SubscribeXP subscribes its own datarefs only for Captain or FirstOfficer. Every key
    /// handler sends fmc1 commands for Captain and fmc2 commands for any other location.
    /// </summary>
    public class CDU_Eth : SimMod_IDC
    {
        /// <summary>
        /// One CduLine per display row, indexed by the integer value of its FmcLine. The string
        /// handler updates an entry in place, and SendCuMessages walks the whole list in order to
        /// hand every row to the server for a new client.
        /// </summary>
        private List<CduLine> FmcLines;
        /// <summary>
        /// Member names double as wire text, because the four key handlers parse a client's
        /// parameter with Enum.TryParse, so renaming a member changes what clients must send.
        /// Members also carry byte values by position: NA is 0, LeftBar1 is 1 and A is 28. TryParse
        /// accepts those numbers as text too.
        /// </summary>
        private enum CduButs : byte
        {
            /// <summary>
            /// NA matches no case in any handler, so a client that sends "NA" or "0" causes no
            /// command.
            /// </summary>
            NA,
            /// <summary>
            /// LeftBar1 to LeftBar6 have values 1 to 6 and are handled only by LeftBarPushed.
            /// </summary>
            LeftBar1,
            LeftBar2,
            LeftBar3,
            LeftBar4,
            LeftBar5,
            LeftBar6,
            /// <summary>
            /// RightBar1 to RightBar6 have values 7 to 12 and are handled only by RightBarPushed.
            /// </summary>
            RightBar1,
            RightBar2,
            RightBar3,
            RightBar4,
            RightBar5,
            RightBar6,
            /// <summary>
            /// InitRef through NextPage have values 13 to 27 and are handled only by
            /// BigButtonPushed.
            /// </summary>
            InitRef,
            Rte,
            Clb,
            Crz,
            Des,
            Menu,
            Legs,
            DepArr,
            Hold,
            Prog,
            Exec,
            N1Limit,
            Fix,
            PrevPage,
            NextPage,
            /// <summary>
            /// A through Minus have values 28 to 69 and are handled only by KeyPadPushed: A is 28,
            /// Z is 53, SP is 54 and Minus is 69.
            /// </summary>
            A,
            B,
            C,
            D,
            E,
            F,
            G,
            H,
            I,
            J,
            K,
            L,
            M,
            N,
            O,
            P,
            Q,
            R,
            S,
            T,
            U,
            V,
            W,
            X,
            Y,
            Z,
            SP,
            Del,
            Slash,
            Clr,
            /// <summary>
            /// Digit keys start with an underscore because a C# identifier cannot begin with a
            /// digit, so a client must send "_1" for the 1 key. A plain "1" parses numerically to
            /// LeftBar1, and KeyPadPushed then ignores it.
            /// </summary>
            _1,
            _2,
            _3,
            _4,
            _5,
            _6,
            _7,
            _8,
            _9,
            Period,
            _0,
            Minus,
        }

        #region AutoIP
        // Server
        public string ServerIP { get; set; }
        /// <summary>
        /// StartTcpServer reads ServerIP and ServerPort only when it builds the server, so changing
        /// them while the server runs has no effect until a stop and restart. A null or blank
        /// ServerIP selects the port-only server constructor.
        /// </summary>
        public int ServerPort { get; set; }
        #endregion AutoIP
        /// <summary>
        /// This server is created in StartTcpServer and disposed and cleared in StopTcpServer. Both
        /// X-Plane handlers check it for null before sending, so updates that arrive with no server
        /// still refresh the cached values.
        /// </summary>
        private SismoAsyncTcpServer moTcpServer;
        /// <summary>
        /// This holds the task returned by StartServerAsync. StartTcpServer treats a non-null task
        /// that has not completed as a running server and will not start a second one.
        /// </summary>
        private Task moTcpServerTask;

        /// <summary>
        /// These six fields hold the last value of each flag dataref. The float handler writes them
        /// whichever position sent the value, and SendCuMessages replays them. Each stays 0 until
        /// its first update.
        /// </summary>
        private float fmc_dspy;
        private float fmc_fail;
        private float fmc_message;
        private float fmc_message_warn;
        private float fmc_offset;
        private float fmc_exec_lights;

        /// <summary>
        /// The string handler raises this after each display-row update. The event carries Type,
        /// the row's FmcLine value cast to byte, and the text after its character substitutions.
        /// Float flag updates do not raise it.
        /// </summary>
        public event EventHandler<ModEventArgs> DataRefChanged;

        #region Constructors and destructors

        /// <summary>
        /// Only sets identity fields and builds the row cache. No server starts and nothing is
        /// subscribed here, so StartTcpServer and SubscribeXP are separate steps for the caller.
        /// </summary>
        public CDU_Eth(CylaRix oCylaRix,
            SimDefinitions.Aircraft iSimMod,
            IdcModCfg oIdcMod,
            string sRef,
            SimMod_Virtual oFatherEthMod,
            XPGartevoConnector.XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, null, oXPConnector)
        {

            // Type also labels every DataRefChanged event and every exception log entry that this
            // module writes.
            Denomination = "CDU";
            Type = SimModType.CDU;
            // The connector may be null, since the parameter defaults to null. In that case every
            // key handler skips its SendCommand call through ?. and client presses have no effect.
            moXPConnector = oXPConnector;
            // Location starts as Captain. SubscribeXP and every key handler read it, so a
            // first-officer unit needs it changed before those run.
            Location = ModLoc.Captain;

            // The list gives rows the numbers 0 to 14 in order, and the string handler indexes
            // FmcLines by (int)FmcLine. Each entry must therefore sit at the position equal to its
            // FmcLine value, so keep this list in step with that enum when rows are added or
            // reordered.
            int iLineNum = 0;
            // Rows come in pairs that share an FmcLogicLine: 0 with 1, 2 with 3, and so on up to
            // 12 with 13. The entry row alone uses Line7. The last argument is the suffix letter
            // of the row's main dataref, matching the sCharSize that the string handler passes,
            // such as "X" for the even rows fed by LineNN_X.
            this.FmcLines = new List<CduLine>()
            {
                new CduLine(iLineNum++,FmcLine.Line0, FmcLogicLine.Line0,"L"),
                new CduLine(iLineNum++, FmcLine.Line1, FmcLogicLine.Line0,"S"),
                new CduLine(iLineNum++, FmcLine.Line2, FmcLogicLine.Line1,"X"),
                new CduLine(iLineNum++, FmcLine.Line3, FmcLogicLine.Line1,"L"),
                new CduLine(iLineNum++, FmcLine.Line4, FmcLogicLine.Line2,"X"),
                new CduLine(iLineNum++, FmcLine.Line5, FmcLogicLine.Line2,"L"),
                new CduLine(iLineNum++, FmcLine.Line6, FmcLogicLine.Line3,"X"),
                new CduLine(iLineNum++, FmcLine.Line7, FmcLogicLine.Line3,"L"),
                new CduLine(iLineNum++, FmcLine.Line8, FmcLogicLine.Line4,"X"),
                new CduLine(iLineNum++, FmcLine.Line9, FmcLogicLine.Line4,"L"),
                new CduLine(iLineNum++, FmcLine.Line10, FmcLogicLine.Line5,"X"),
                new CduLine(iLineNum++, FmcLine.Line11, FmcLogicLine.Line5,"L"),
                new CduLine(iLineNum++, FmcLine.Line12, FmcLogicLine.Line6,"X"),
                new CduLine(iLineNum++, FmcLine.Line13, FmcLogicLine.Line6,"L"),
                new CduLine(iLineNum++, FmcLine.Line_entry, FmcLogicLine.Line7,"L")
            };
        }



        #endregion Constructors and destructors

        #region Destructors
        /// <summary>
        /// Stops the server and detaches its handlers before base disposal, so the base is torn
        /// down after this module has let go of the TCP server.
        /// </summary>
        public override void Dispose()
        {
            // Server off
            StopTcpServer();
            base.Dispose();
        }
        #endregion Destructors

        #region Interface

        /// <summary>
        /// Only stores the values. Call it before StartTcpServer, which reads both when it creates
        /// the server.
        /// </summary>
        public void SetIP(string sIP, int iPort)
        {
            this.ServerIP = sIP;
            this.ServerPort = iPort;
        }

        /// <summary>
        /// Start TCP server and listen for client connection and messages, subscribing to events messages
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)] // each board's connection may start it at once
        public void StartTcpServer()
        {
            // Evitar doble arranque si ya está corriendo
            if (moTcpServerTask != null && !moTcpServerTask.IsCompleted)
                return;

            // Crear el servidor antes de lanzar la tarea
            moTcpServer = string.IsNullOrWhiteSpace(ServerIP)
                ? new SismoAsyncTcpServer(ServerPort)
                : new SismoAsyncTcpServer(ServerIP, ServerPort);

            // Suscribirse a los eventos de TCP
            moTcpServer.ServerConnected += OnServerConnected;
            moTcpServer.ServerDisconnected += OnServerDisconnected;
            moTcpServer.ClientConnected += OnClientConnected;
            moTcpServer.ClientDisconnected += OnClientDisconnected;
            // Every client message enters through OnNewClientMessage. The connect handler drives
            // the replay of cached state.
            moTcpServer.ClientMessageReceived += OnNewClientMessage;

            // Handlers are attached before StartServerAsync, so a client that connects at once
            // still gets its replay. Because the method is Synchronized, it holds the lock on this
            // instance, which StopTcpServer also takes, so a start and a stop never interleave.
            moTcpServerTask = moTcpServer.StartServerAsync();

            // This continuation runs only if the server task faults, and it runs on the thread
            // that completes that task.
            moTcpServerTask.ContinueWith(
                completed =>
                {
                    // Reading Exception marks the fault as observed, so it is not reported later
                    // as an unobserved task exception. The value itself is discarded. A faulted
                    // task counts as completed, so the next StartTcpServer passes the guard and
                    // builds a new server.
                    var oEx = completed.Exception;
                },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Tears down whatever server StartTcpServer created and clears both fields. A second call,
        /// or a call before any start, returns at the null check, and a later start builds a fresh
        /// server.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StopTcpServer()
        {
            // Local copies keep every step below working on the same server and task, even though
            // the fields are cleared at the end.
            var oServer = moTcpServer;
            var oTask = moTcpServerTask;

            if (oServer == null)
                return;

            // The server is told to stop before the wait, so the wait is for its task to wind down
            // rather than for a server that is still accepting work.
            oServer.StopServer();

            // Esperar hasta 3 s a que moTcpServerTask complete
            if (oTask != null && !oTask.IsCompleted && Task.CurrentId != oTask.Id)
            {
                // The wait is skipped when the current code is itself running as the server task,
                // since that task cannot complete while it waits on itself. A timeout after 3
                // seconds is not treated as an error, and cleanup continues either way.
                try
                {
                    oTask.Wait(TimeSpan.FromSeconds(3));
                }
                catch
                {
                    // Cuando se llama desde Dispose() durante el cierre de la app,
                    // la tarea puede haber sido cancelada — se ignora la excepción
                }
            }

            // Desuscribir eventos antes de liberar
            oServer.ServerConnected -= OnServerConnected;
            oServer.ServerDisconnected -= OnServerDisconnected;
            oServer.ClientConnected -= OnClientConnected;
            oServer.ClientDisconnected -= OnClientDisconnected;
            oServer.ClientMessageReceived -= OnNewClientMessage;

            // Handlers are detached before Dispose, so the disposed server keeps no delegates
            // pointing back at this module.
            oServer.Dispose();
            // Clearing both fields makes the X-Plane handlers skip sending, and lets the next
            // StartTcpServer pass its double-start guard.
            moTcpServer = null;
            moTcpServerTask = null;
        }

        /// <summary>
        /// Registers 69 push-button components with the base, one for each CduButs key except NA.
        /// Client presses received over TCP are turned into X-Plane commands by the key handlers
        /// without going through these components.
        /// </summary>
        public override void AddComps()
        {
            this.AddComp(CompDen.Bt_MCDU_L1, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_L2, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_L3, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_L4, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_L5, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_L6, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R1, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R2, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R3, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R4, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R5, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_R6, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Init_Ref, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_RTE, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Clb, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Crz, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Des, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Menu, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Legs, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Dep_Arr, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Hold, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Prog, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Exec, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_N1, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Fix, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Prev, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Next, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_A, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_B, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_C, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_D, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_E, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_F, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_G, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_H, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_I, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_J, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_K, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_L, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_M, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_N, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_O, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_P, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Q, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_R, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_S, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_T, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_U, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_V, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_W, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_X, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_SPC, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Y, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Z, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Del, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Slash, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Clr, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_1, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_2, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_3, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_4, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_5, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_6, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_7, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_8, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_9, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Period, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_0, CompType.Button, PushbuttonType.Button);
            this.AddComp(CompDen.Bt_MCDU_Key_Minus, CompType.Button, PushbuttonType.Button);
          
            
           
        }
        #endregion Interface

        #region Overrides

        /// <summary>
        /// The Captain case subscribes every fmc1 row dataref that the string handler maps, plus
        /// the six flag datarefs. The FirstOfficer case subscribes only the six flags under their 2
        /// or _fo names, and no fmc2 row dataref. Any other location adds nothing here.
        /// </summary>
        public override void SubscribeXP()
        {
            switch (Location)
            {
                case ModLoc.Captain:
                    // Every subscription in this method passes the same second argument, 25.
                    this.SubscribeXP(B738_fmc1_Line00_L, 25);
                    this.SubscribeXP(B738_fmc1_Line00_S, 25);
                    this.SubscribeXP(B738_fmc1_Line00_I, 25);
                    this.SubscribeXP(B738_fmc1_Line01_X, 25);
                    this.SubscribeXP(B738_fmc1_Line01_L, 25);
                    this.SubscribeXP(B738_fmc1_Line01_S, 25);
                    this.SubscribeXP(B738_fmc1_Line01_I, 25);
                    this.SubscribeXP(B738_fmc1_Line01_M, 25);
                    this.SubscribeXP(B738_fmc1_Line01_G, 25);
                    this.SubscribeXP(B738_fmc1_Line02_X, 25);
                    this.SubscribeXP(B738_fmc1_Line02_L, 25);
                    this.SubscribeXP(B738_fmc1_Line02_S, 25);
                    this.SubscribeXP(B738_fmc1_Line02_I, 25);
                    this.SubscribeXP(B738_fmc1_Line02_M, 25);
                    this.SubscribeXP(B738_fmc1_Line02_G, 25);
                    this.SubscribeXP(B738_fmc1_Line03_X, 25);
                    this.SubscribeXP(B738_fmc1_Line03_L, 25);
                    this.SubscribeXP(B738_fmc1_Line03_S, 25);
                    this.SubscribeXP(B738_fmc1_Line03_I, 25);
                    this.SubscribeXP(B738_fmc1_Line03_M, 25);
                    this.SubscribeXP(B738_fmc1_Line03_G, 25);
                    this.SubscribeXP(B738_fmc1_Line04_X, 25);
                    this.SubscribeXP(B738_fmc1_Line04_L, 25);
                    this.SubscribeXP(B738_fmc1_Line04_S, 25);
                    this.SubscribeXP(B738_fmc1_Line04_I, 25);
                    this.SubscribeXP(B738_fmc1_Line04_M, 25);
                    this.SubscribeXP(B738_fmc1_Line04_G, 25);
                    this.SubscribeXP(B738_fmc1_Line05_X, 25);
                    this.SubscribeXP(B738_fmc1_Line05_L, 25);
                    this.SubscribeXP(B738_fmc1_Line05_S, 25);
                    this.SubscribeXP(B738_fmc1_Line05_I, 25);
                    this.SubscribeXP(B738_fmc1_Line05_M, 25);
                    this.SubscribeXP(B738_fmc1_Line05_G, 25);
                    this.SubscribeXP(B738_fmc1_Line06_X, 25);
                    // Line06_LX is the only row dataref with a two-letter suffix. The string
                    // handler stores it on row 12 beside Line06_X.
                    this.SubscribeXP(B738_fmc1_Line06_LX, 25);
                    this.SubscribeXP(B738_fmc1_Line06_L, 25);
                    this.SubscribeXP(B738_fmc1_Line06_S, 25);
                    this.SubscribeXP(B738_fmc1_Line06_I, 25);
                    this.SubscribeXP(B738_fmc1_Line06_M, 25);
                    this.SubscribeXP(B738_fmc1_Line06_G, 25);
                    // The entry line has only the plain and _I variants, and both go to the
                    // Line_entry row.
                    this.SubscribeXP(B738_fmc1_Line_entry, 25);
                    this.SubscribeXP(B738_fmc1_Line_entry_I, 25);
                    // These six float datarefs and their first-officer variants are the only ones
                    // the float handler acts on itself. Everything else goes straight to the base.
                    this.SubscribeXP(B738_fmc_fmc_dspy, 25);
                    this.SubscribeXP(B738_fmc_fmc_fail, 25);
                    this.SubscribeXP(B738_fmc_fmc_message, 25);
                    this.SubscribeXP(B738_fmc_fmc_message_warn, 25);
                    this.SubscribeXP(B738_fmc_fmc_offset, 25);
                    this.SubscribeXP(B738_indicators_fmc_exec_lights, 25);                    
                    break;
                case ModLoc.FirstOfficer:
                    // The float handler stores and forwards these under the captain names, so a
                    // client sees the same message names from either position.
                    this.SubscribeXP(B738_fmc_fmc_dspy2, 25);
                    this.SubscribeXP(B738_fmc_fmc_fail2, 25);
                    this.SubscribeXP(B738_fmc_fmc_message2, 25);
                    this.SubscribeXP(B738_fmc_fmc_message_warn2, 25);
                    this.SubscribeXP(B738_fmc_fmc_offset2, 25);
                    this.SubscribeXP(B738_indicators_fmc_exec_lights_fo, 25);                   
                    break;
            }
            // Runs after the position-specific subscriptions for every location, including ones
            // that matched no case.
            base.SubscribeXP();
        }              

       
        /// <summary>
        /// Float datarefs carry the lights and flags. Captain values are stored and forwarded at
        /// once as "name#value#". First-officer values ending in 2 or _fo are stored and forwarded
        /// under the same names as the captain values.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // Each flag goes out as its name, then #, its value and #. float.ToString() uses the
            // current culture, so 0.5 can go out as "0.5" or "0,5" depending on the machine's
            // regional settings. A client has to parse it the same way.
            try
            {
                switch (dataref)
                {
                    // A first-officer value shares its field and name with the captain value, so
                    // whichever arrived last is the one a connecting client gets.
                    case "laminar/B738/fmc/fmc_dspy":
                    case "laminar/B738/fmc/fmc_dspy2":
                        
                        fmc_dspy = value;
                        // This goes to every connected client at once, not only to those at one
                        // address. Before StartTcpServer and after StopTcpServer moTcpServer is
                        // null, and only the field is updated.
                        moTcpServer?.SendToAllClients("B738_fmc_fmc_dspy#" + value.ToString() + "#");
                        break;
                    case "laminar/B738/fmc/fmc_fail":
                    case "laminar/B738/fmc/fmc_fail2":
                        fmc_fail = value;
                        moTcpServer?.SendToAllClients("B738_fmc_fmc_fail#" + value.ToString() + "#");
                        break;
                    case "laminar/B738/fmc/fmc_message":
                    case "laminar/B738/fmc/fmc_message2":
                        fmc_message = value;
                        moTcpServer?.SendToAllClients("B738_fmc_fmc_message#" + value.ToString() + "#");
                        break;
                    case "laminar/B738/fmc/fmc_message_warn":
                    case "laminar/B738/fmc/fmc_message_warn2":
                        fmc_message_warn = value;
                        moTcpServer?.SendToAllClients("B738_fmc_fmc_message_warn#" + value.ToString() + "#");
                        break;
                    case "laminar/B738/fmc/fmc_offset":
                    case "laminar/B738/fmc/fmc_offset2":
                        fmc_offset = value;
                        moTcpServer?.SendToAllClients("B738_fmc_fmc_offset#" + value.ToString() + "#");
                        break;
                    // The exec lights are the one flag whose first-officer name ends in _fo rather
                    // than 2.
                    case "laminar/B738/indicators/fmc_exec_lights":
                    case "laminar/B738/indicators/fmc_exec_lights_fo":
                        fmc_exec_lights = value;
                        moTcpServer?.SendToAllClients("B738_indicators_fmc_exec_lights#" + value.ToString() + "#");
                        break;
                }

                // The base sees every float dataref, including those handled above, and it runs
                // after the local field has been updated.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
            catch (Exception ex)
            {
                // Any exception from sending or from the base is logged with the module type, the
                // message and the throwing method, and is not rethrown, so later updates are still
                // processed.
                OnLogMessage(this,
                    new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Handles text datarefs for the display rows. The text is cleaned, the dataref is mapped
        /// to a row and a suffix, the row's CduLine is updated, DataRefChanged is raised, and the
        /// row goes to the server if one exists. This overload never calls the base. A dataref
        /// missing from the switch returns right after cleaning.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            // NA marks an unmapped dataref and is tested after the switch. In that case sCharSize
            // stays empty and is never used.
            FmcLine iLineNum = FmcLine.NA;
            string sCharSize = "";
            try
            {
                // Each substitution replaces one character with one space, so the string keeps its
                // length and text stays in its columns. Once two p appear together, every
                // lowercase p becomes a space: "ppApB" becomes "  A B". A null value throws at
                // this first Contains and is logged by the catch.
                if ( value.Contains( "pp" ) ) 
                    value = value.Replace( "p", " ");

                // Capitals follow the same rule but need a run of three: "PPX" is left as it is,
                // while "PPPX" becomes "   X".
                if (value.Contains("PPP"))
                    value = value.Replace("P", " ");

                // A pair of backticks becomes two spaces. A lone backtick is kept.
                if (value.Contains("``"))
                    value = value.Replace("``", "  ");

                if (value.Contains("\u0080"))
                    value = value.Replace("\u0080", " ");

                switch (dataref)
                {
                    case "laminar/B738/fmc1/Line00_L":
                        iLineNum = FmcLine.Line0;
                        sCharSize = "L";                      
                        break;
                    // Line00_L and Line00_I both land on row 0. They differ only in the sCharSize
                    // handed to UpdateString.
                    case "laminar/B738/fmc1/Line00_I":
                        iLineNum = FmcLine.Line0;
                        sCharSize = "I";
                        
                        break;
                    // Row 1 is fed only by Line00_S.
                    case "laminar/B738/fmc1/Line00_S":
                        iLineNum = FmcLine.Line1;
                        sCharSize = "S";
                       
                        break;
                    case "laminar/B738/fmc1/Line01_X":
                        iLineNum = FmcLine.Line2;
                        sCharSize = "X";
                        
                        break;
                    // From Line01 on, five suffixes, L, I, S, M and G, share each odd row and
                    // differ only in the letter passed to UpdateString.
                    case "laminar/B738/fmc1/Line01_L":
                        iLineNum = FmcLine.Line3;
                        sCharSize = "L";
                       
                        break;
                    case "laminar/B738/fmc1/Line01_I":
                        iLineNum = FmcLine.Line3;
                        sCharSize = "I";
                       
                        break;
                    case "laminar/B738/fmc1/Line01_S":
                        iLineNum = FmcLine.Line3;
                        sCharSize = "S";
                        
                        break;
                    case "laminar/B738/fmc1/Line01_M":
                        iLineNum = FmcLine.Line3;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line01_G":
                        iLineNum = FmcLine.Line3;
                        sCharSize = "G";
                        
                        break;
                    case "laminar/B738/fmc1/Line02_X":
                        iLineNum = FmcLine.Line4;
                        sCharSize = "X";
                        
                        break;
                    case "laminar/B738/fmc1/Line02_L":
                        iLineNum = FmcLine.Line5;
                        sCharSize = "L";
                       
                        break;
                    case "laminar/B738/fmc1/Line02_I":
                        iLineNum = FmcLine.Line5;
                        sCharSize = "I";
                        
                        break;
                    case "laminar/B738/fmc1/Line02_S":
                        iLineNum = FmcLine.Line5;
                        sCharSize = "S";
                        
                        break;
                    case "laminar/B738/fmc1/Line02_M":
                        iLineNum = FmcLine.Line5;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line02_G":
                        iLineNum = FmcLine.Line5;
                        sCharSize = "G";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_X":
                        iLineNum = FmcLine.Line6;
                        sCharSize = "X";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_L":
                        iLineNum = FmcLine.Line7;
                        sCharSize = "L";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_I":
                        iLineNum = FmcLine.Line7;
                        sCharSize = "I";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_S":
                        iLineNum = FmcLine.Line7;
                        sCharSize = "S";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_M":
                        iLineNum = FmcLine.Line7;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line03_G":
                        iLineNum = FmcLine.Line7;
                        sCharSize = "G";
                        
                        break;
                    case "laminar/B738/fmc1/Line04_X":
                        iLineNum = FmcLine.Line8;
                        sCharSize = "X";
                        
                        break;
                    case "laminar/B738/fmc1/Line04_L":
                        iLineNum = FmcLine.Line9;
                        sCharSize = "L";
                       
                        break;
                    case "laminar/B738/fmc1/Line04_I":
                        iLineNum = FmcLine.Line9;
                        sCharSize = "I";
                        
                        break;
                    case "laminar/B738/fmc1/Line04_S":
                        iLineNum = FmcLine.Line9;
                        sCharSize = "S";
                        
                        break;
                    case "laminar/B738/fmc1/Line04_M":
                        iLineNum = FmcLine.Line9;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line04_G":
                        iLineNum = FmcLine.Line9;
                        sCharSize = "G";
                       
                        break;
                    case "laminar/B738/fmc1/Line05_X":
                        iLineNum = FmcLine.Line10;
                        sCharSize = "X";
                        
                        break;
                    case "laminar/B738/fmc1/Line05_L":
                        iLineNum = FmcLine.Line11;
                        sCharSize = "L";
                       
                        break;
                    case "laminar/B738/fmc1/Line05_I":
                        iLineNum = FmcLine.Line11;
                        sCharSize = "I";
                       
                        break;
                    case "laminar/B738/fmc1/Line05_S":
                        iLineNum = FmcLine.Line11;
                        sCharSize = "S";
                       
                        break;
                    case "laminar/B738/fmc1/Line05_M":
                        iLineNum = FmcLine.Line11;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line05_G":
                        iLineNum = FmcLine.Line11;
                        sCharSize = "G";
                        
                        break;
                    case "laminar/B738/fmc1/Line06_X":
                        iLineNum = FmcLine.Line12;
                        sCharSize = "X";
                        
                        break;
                    case "laminar/B738/fmc1/Line06_LX":
                        iLineNum = FmcLine.Line12;
                        sCharSize = "LX";
                       
                        break;
                    case "laminar/B738/fmc1/Line06_L":
                        iLineNum = FmcLine.Line13;
                        sCharSize = "L";
                       
                        break;
                    case "laminar/B738/fmc1/Line06_I":
                        iLineNum = FmcLine.Line13;
                        sCharSize = "I";
                        
                        break;
                    case "laminar/B738/fmc1/Line06_S":
                        iLineNum = FmcLine.Line13;
                        sCharSize = "S";
                        
                        break;
                    case "laminar/B738/fmc1/Line06_M":
                        iLineNum = FmcLine.Line13;
                        sCharSize = "M";
                        
                        break;
                    case "laminar/B738/fmc1/Line06_G":
                        iLineNum = FmcLine.Line13;
                        sCharSize = "G";
                        
                        break;
                    // Both entry datarefs go to the Line_entry row, the fifteenth and last entry
                    // in FmcLines.
                    case "laminar/B738/fmc1/Line_entry":
                        iLineNum = FmcLine.Line_entry;
                        sCharSize = "L";
                        
                        break;
                    case "laminar/B738/fmc1/Line_entry_I":
                        iLineNum = FmcLine.Line_entry;
                        sCharSize = "I";
                        
                        break;


                }


                // Unmapped datarefs stop here, before the list is indexed, so NA is never used as
                // an index.
                if (iLineNum == FmcLine.NA)
                    return;

                // The row is updated whether or not a server exists. SendCuMessages later hands
                // the same CduLine objects to the server when a client connects.
                this.FmcLines[(int)iLineNum].UpdateString(sCharSize, value);
                // Subscribers get the cleaned text of this one dataref, not the whole row. For
                // example, an update to Line03_M reports row 7 with that text alone.
                DataRefChanged?.Invoke(this, new ModEventArgs(Type, (byte)iLineNum, value));

                // This check keeps updates working before StartTcpServer and after StopTcpServer.
                // SendLine receives the server object itself.
                if ( moTcpServer != null )
                    this.FmcLines[(int)iLineNum].SendLine(moTcpServer);
                

            }
            catch (Exception ex)
            {
                // This also logs the NullReferenceException raised by the Contains checks when
                // value is null.
                OnLogMessage(this,
                    new FsLogEventArgs(String.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, ex.Message, ex.TargetSite), false));
            }
        }

        /// <summary>
        /// Replays cached state after a client connects. Every row in FmcLines goes through
        /// SendLine, then the six flags go only to clients whose address equals sIP, in the same
        /// name#value# form the float handler uses. It reads moTcpServer without a null check, so
        /// it must be called while the server is set, as it is from the ClientConnected event.
        /// </summary>
        private void SendCuMessages(string sIP)
        {
            foreach (CduLine fmcLine in this.FmcLines)
                fmcLine.SendLine(this.moTcpServer);


            // A flag with no update since start goes out as 0, the default of its float field.
            // First-officer values replay under the captain names.
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_fmc_fmc_dspy#" + this.fmc_dspy.ToString() + "#");
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_fmc_fmc_fail#" + this.fmc_fail.ToString() + "#");
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_fmc_fmc_message#" + this.fmc_message.ToString() + "#");
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_fmc_fmc_message_warn#" + this.fmc_message_warn.ToString() + "#");
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_fmc_fmc_offset#" + this.fmc_offset.ToString() + "#");
            this.moTcpServer.SendToAllClientsWithSameIP(sIP, "B738_indicators_fmc_exec_lights#" + this.fmc_exec_lights.ToString() + "#");
        }

        /// <summary>
        /// Subscribed and detached together with the other server events; it takes no action.
        /// </summary>
        private void OnServerConnected(object sender, string e)
        {


        }


        /// <summary>
        /// Attached for symmetry with the other server events and does nothing.
        /// </summary>
        private void OnServerDisconnected(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// The string from ClientConnected becomes the address filter for the flag replay. Every
        /// client at that address, not only the new one, receives the six flags again.
        /// </summary>
        private void OnClientConnected(object sender, string e)
        {
            this.SendCuMessages(e);
        }

        /// <summary>
        /// Part of the subscribed event set; a client leaving needs no cleanup here.
        /// </summary>
        private void OnClientDisconnected(object sender, string e)
        {


        }


        /// <summary>
        /// Process commands from external client.
        /// </summary>
        private void OnNewClientMessage(object sender, string e)
        {

            // Empty or blank messages are dropped before splitting.
            if (string.IsNullOrWhiteSpace(e))
                return;

            // A message is a run of command#parameter# pairs. "KeyPadPusshed#A#" splits into three
            // parts, the last one empty. The loop takes KeyPadPusshed with A, and then stops
            // because only one part is left.
            string[] parts = e.Split(new[] { '#' }, StringSplitOptions.None);

            int i = 0;
            // The loop runs only while both a command and its parameter remain. A final command
            // with no parameter is dropped, and several pairs in one message run in order.
            while (i + 1 < parts.Length)
            {
                string orden = parts[i++];
                // An empty command moves ahead by one part only, which realigns the pairs after a
                // stray #. In "#KeyPadPusshed#A#" the leading empty part is skipped and the pair
                // that follows still parses.
                if (string.IsNullOrEmpty(orden))
                    continue;

                string par = parts[i++];

                // Commands must match exactly, including the spelling Pusshed. An unknown command
                // is skipped together with its parameter, and ClientConnected is accepted but does
                // nothing.
                switch (orden)
                {
                    case "ClientConnected":
                        break;                   
                    case "LeftBarPusshed":
                        LeftBarPushed(par);
                        break;
                    case "RightBarPusshed":
                        RightBarPushed(par);
                        break;
                    case "BigButtonPusshed":
                        BigButtonPushed(par);
                        break;
                    case "KeyPadPusshed":
                        KeyPadPushed(par);
                        break;

                }
            }

        }

        /// <summary>
        /// Enum.TryParse is case-sensitive, and text that is not a CduButs name is ignored. A valid
        /// name from another group, such as "A", is ignored because no case matches it.
        /// </summary>
        private void LeftBarPushed(string sBut)
        {
            CduButs iBut;
            // Enum.TryParse also accepts a number, so "1" becomes LeftBar1 and presses the first
            // left key just as the name would.
            if (!Enum.TryParse(sBut, out iBut))
                return;
            switch (iBut)
            {
                case CduButs.LeftBar1:
                    // The captain position sends FMC1 commands and any other location sends FMC2.
                    // With no connector, ?. skips the call and the press is lost.
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_1L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_1L);
                    break;
                case CduButs.LeftBar2:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_2L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_2L);
                    break;
                case CduButs.LeftBar3:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_3L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_3L);
                    break;
                case CduButs.LeftBar4:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_4L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_4L);
                    break;
                case CduButs.LeftBar5:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_5L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_5L);
                    break;
                case CduButs.LeftBar6:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_6L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_6L);
                    break;

            }
        }

        /// <summary>
        /// Uses the same parsing and position rule as LeftBarPushed, for RightBar1 to RightBar6. A
        /// number from 7 to 12 sent as text also selects a right key: "7" means RightBar1.
        /// </summary>
        private void RightBarPushed(string sBut)
        {
            CduButs iBut;
            if (!Enum.TryParse(sBut, out iBut))
                return;
            switch (iBut)
            {
                case CduButs.RightBar1:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_1R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_1R);
                    break;
                case CduButs.RightBar2:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_2R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_2R);
                    break;
                case CduButs.RightBar3:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_3R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_3R);
                    break;
                case CduButs.RightBar4:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_4R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_4R);
                    break;
                case CduButs.RightBar5:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_5R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_5R);
                    break;
                case CduButs.RightBar6:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_6R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_6R);
                    break;

            }
        }

        /// <summary>
        /// Handles InitRef through NextPage. Parsing is case-sensitive, so "initref" is ignored,
        /// and a name from another group such as "LeftBar1" parses but matches no case here.
        /// </summary>
        private void BigButtonPushed(string sBut)
        {
            CduButs iBut;
            if (!Enum.TryParse(sBut, out iBut))
                return;
            switch (iBut)
            {
                case CduButs.InitRef:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_INIT_REF);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_INIT_REF);
                    break;
                case CduButs.Rte:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_RTE);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_RTE);
                    break;
                case CduButs.Clb:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_CLB);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_CLB);
                    break;
                case CduButs.Crz:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_CRZ);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_CRZ);
                    break;
                case CduButs.Des:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_DES);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_DES);
                    break;
                case CduButs.Menu:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_MENU);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_MENU);
                    break;
                case CduButs.Legs:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_LEGS);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_LEGS);
                    break;
                case CduButs.DepArr:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_DEP_ARR);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_DEP_ARR);
                    break;
                case CduButs.Hold:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_HOLD);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_HOLD);
                    break;
                case CduButs.Prog:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_PROG);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_PROG);
                    break;
                case CduButs.Exec:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_EXEC);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_EXEC);
                    break;
                case CduButs.N1Limit:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_N1_LIMIT);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_N1_LIMIT);
                    break;
                case CduButs.Fix:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_FIX);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_FIX);
                    break;
                case CduButs.PrevPage:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_PREV_PAGE);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_PREV_PAGE);
                    break;
                case CduButs.NextPage:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_NEXT_PAGE);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_NEXT_PAGE);
                    break;
            }
        }

        /// <summary>
        /// Handles the letter, digit and editing keys. Parameters must use the member names
        /// exactly: "SP" for space and "_0" to "_9" for digits. "28" selects A, while "1" parses as
        /// LeftBar1 and is ignored here.
        /// </summary>
        private void KeyPadPushed(string sBut)
        {
            CduButs iBut;
            if (!Enum.TryParse(sBut, out iBut))
                return;
            switch (iBut)
            {
                case CduButs.A:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_A);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_A);
                    break;
                case CduButs.B:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_B);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_B);
                    break;
                case CduButs.C:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_C);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_C);
                    break;
                case CduButs.D:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_D);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_D);
                    break;
                case CduButs.E:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_E);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_E);
                    break;
                case CduButs.F:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_F);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_F);
                    break;
                case CduButs.G:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_G);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_G);
                    break;
                case CduButs.H:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_H);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_H);
                    break;
                case CduButs.I:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_I);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_I);
                    break;
                case CduButs.J:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_J);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_J);
                    break;
                case CduButs.K:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_K);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_K);
                    break;
                case CduButs.L:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_L);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_L);
                    break;
                case CduButs.M:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_M);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_M);
                    break;
                case CduButs.N:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_N);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_N);
                    break;
                case CduButs.O:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_O);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_O);
                    break;
                case CduButs.P:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_P);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_P);
                    break;
                case CduButs.Q:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_Q);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_Q);
                    break;
                case CduButs.R:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_R);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_R);
                    break;
                case CduButs.S:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_S);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_S);
                    break;
                case CduButs.T:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_T);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_T);
                    break;
                case CduButs.U:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_U);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_U);
                    break;
                case CduButs.V:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_V);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_V);
                    break;
                case CduButs.W:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_W);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_W);
                    break;
                case CduButs.X:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_X);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_X);
                    break;
                case CduButs.Y:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_Y);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_Y);
                    break;
                case CduButs.Z:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_Z);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_Z);
                    break;
                // The wire name is the enum member, not the command name: "SP" sends the SP key,
                // and "Del" below sends DEL.
                case CduButs.SP:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_SP);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_SP);
                    break;
                case CduButs.Del:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_DEL);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_DEL);
                    break;
                case CduButs.Slash:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_SLASH);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_SLASH);
                    break;
                case CduButs.Clr:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_CLR);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_CLR);
                    break;
                // The underscore is required in the parameter: "_1" presses 1, while "1" never
                // reaches this case.
                case CduButs._1:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_1);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_1);
                    break;
                case CduButs._2:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_2);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_2);
                    break;
                case CduButs._3:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_3);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_3);
                    break;
                case CduButs._4:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_4);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_4);
                    break;
                case CduButs._5:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_5);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_5);
                    break;
                case CduButs._6:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_6);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_6);
                    break;
                case CduButs._7:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_7);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_7);
                    break;
                case CduButs._8:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_8);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_8);
                    break;
                case CduButs._9:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_9);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_9);
                    break;
                case CduButs.Period:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_PERIOD);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_PERIOD);
                    break;
                // _0 follows Period in the enum, so its numeric value is 68, not 58. A numeric
                // parameter of 58 selects _1.
                case CduButs._0:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_0);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_0);
                    break;
                case CduButs.Minus:
                    if (Location == ModLoc.Captain)
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC1_Key_MINUS);
                    else
                        moXPConnector?.SendCommand(XPGartevoConnector.ZiboCommands.B738_FMC2_Key_MINUS);
                    break;
            }
        }
        #endregion
    }
}
