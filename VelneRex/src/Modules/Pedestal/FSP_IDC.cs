/*
 * Connects a fire suppression hardware panel to either X-Plane or FS2020, registering its
 * pushbuttons, switches and lamps and translating in both directions. Simulator values arrive in
 * the Receive methods and are turned into lamp outputs through SendDigOut, while panel pin changes
 * arrive in the ManageSimCardDigInput methods and become simulator commands or events. On the
 * X-Plane path, fire handle pulls are not sent at once: each becomes a task that a one-permit gate
 * runs one at a time, with timed delays between arm and move commands. A shared cancellation
 * source, replaced on unsubscribe and dropped on dispose, cancels tasks still waiting or delaying,
 * and all of this lever state is guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System.Threading;
using System.Threading.Tasks;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    /// <summary>
    /// B738 SimMod FSP_IDC Integrated Device Control: Fire Suppression Panel 
    /// </summary>
    public class FSP_IDC : SimMod_IDC
    {
        private float miPrevMapPos;
        /// <summary>
        /// Cancellation source for the current batch of lever tasks; every queued task takes its
        /// token from here. UnSubscribeXP replaces it with a fresh source and Dispose sets it to
        /// null, after which no new tasks are queued.
        /// </summary>
        private CancellationTokenSource moLeverCommandCancellation;
        /// <summary>
        /// Set once by Dispose under moLeverCommandSync; checked by QueueFireHandleCommand and
        /// CancelPendingLeverCommands so that nothing is queued or recreated after disposal.
        /// </summary>
        private bool mbLeverCommandsDisposed;
        /// <summary>
        /// Guards moLeverCommandCancellation, mbLeverCommandsDisposed and moLeverCommandTasks; all
        /// three are read and written only while this lock is held.
        /// </summary>
        private readonly object moLeverCommandSync = new object();
        /// <summary>
        /// One permit, so at most one fire handle command sequence, with its delays, runs at a time
        /// and the arm/move/re-arm steps of different presses never interleave.
        /// </summary>
        private readonly SemaphoreSlim moLeverCommandGate = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Tasks queued but not yet finished; entries are added under the lock when queued and
        /// removed by the continuation in ObserveLeverCommandTask, so lifecycle code can cancel and
        /// wait for exactly these.
        /// </summary>
        private readonly HashSet<Task> moLeverCommandTasks = new HashSet<Task>();

        #region Constructors and Destructors
        public FSP_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Fire Suppression Panel";
            Type = SimModType.SPM_FSP_PANEL;
            // Created here so handle presses made before any unsubscribe have a live token to
            // queue with.
            moLeverCommandCancellation = new CancellationTokenSource();
        }
        #endregion

        #region Component Management Methods
        /// <summary>
        /// Registers the panel's hardware: seven pull pushbuttons, four switches, eight lamps as
        /// plain outputs and six as annunciators; the identifiers used here are the ones the input
        /// and output handlers below switch on.
        /// </summary>
        public override void AddComps() 
        {
            AddComp (CompDen.FSP_INP_PULL_L				, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_F				, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_APU			, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_R				, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_LR			, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_RR			, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 
            AddComp (CompDen.FSP_INP_PULL_APURR			, CompType.SC_INP	, PushbuttonType.SPM_SF_PB_SQ); 

            AddComp (CompDen.FSP_INP_FIREHANDL_L		, CompType.SC_SW	, SwitchType.SPM_SF_3P_2) ; 
            AddComp (CompDen.FSP_INP_FIREHANDL_F		, CompType.SC_SW	, SwitchType.SPM_SF_2P_VERT) ; 
            AddComp (CompDen.FSP_INP_FIREHANDL_R		, CompType.SC_SW	, SwitchType.SPM_SF_2P_VERT) ; 
            AddComp (CompDen.FSP_INP_FIREHANDL_APU		, CompType.SC_SW	, SwitchType.SPM_SF_3P_2) ; 

            AddComp (CompDen.FSP_OUT_LED_LOHL			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5	) ; 
            AddComp (CompDen.FSP_OUT_LED_FAULT			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5) ; 
            AddComp (CompDen.FSP_OUT_LED_INOP			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_4) ; 
            AddComp (CompDen.FSP_OUT_LED_DIS_F			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5	) ; 
            AddComp (CompDen.FSP_OUT_LED_DIS_R			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5	) ; 
            AddComp (CompDen.FSP_OUT_LED_DIS_APU		, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5) ; 
            AddComp (CompDen.FSP_OUT_LED_DIS_RR			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5	) ; 
            AddComp (CompDen.FSP_OUT_LED_FOHL			, CompType.SC_OUT	, LedType.SPM_SF_LED_RD_3_5	) ; 

            AddComp (CompDen.FSP_OUT_LED_FAULT_F		, CompType.SC_ANN	, LedType.SPM_SF_LED_AMB_3	); 
            AddComp (CompDen.FSP_OUT_LED_APU_L			, CompType.SC_ANN	, LedType.SPM_SF_LED_AMB_3	); 
            AddComp (CompDen.FSP_OUT_LED_L				, CompType.SC_ANN	, LedType.SPM_SF_LED_AMB_3	); 
            AddComp (CompDen.FSP_OUT_LED_R				, CompType.SC_ANN	, LedType.SPM_SF_LED_RD_4	); 
            AddComp (CompDen.FSP_OUT_LED_FAULT_R		, CompType.SC_ANN	, LedType.SPM_SF_LED_RD_4	); 
            AddComp (CompDen.FSP_OUT_LED_APU_R			, CompType.SC_ANN	, LedType.SPM_SF_LED_RD_4	); 
        }
        #endregion

        #region XPlane Communication Methods
        public override void SubscribeXP() 
        {
            // Each annunciator and switch dataref is subscribed with the same second argument of
            // 25 before the base subscriptions run.
            SubscribeXP(ZiboDataRefs.B738_annunciator_wheel_well_fire, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_fire_fault_inop, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_apu_fire, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_engine1_fire, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_engine2_fire, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_engine1_ovht, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_engine2_ovht, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_l_bottle_discharge, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_r_bottle_discharge, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_apu_bottle_discharge, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_extinguisher_circuit_annun_apu, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_extinguisher_circuit_annun_left, 25);
            SubscribeXP(ZiboDataRefs.B738_annunciator_extinguisher_circuit_annun_right, 25);
            SubscribeXP(ZiboDataRefs.B738_toggle_switch_fire_test, 25);
            SubscribeXP(ZiboDataRefs.B738_fire_engine01_ext_switch_pos_arm, 25);
            SubscribeXP(ZiboDataRefs.B738_fire_engine02_ext_switch_pos_arm, 25);
            SubscribeXP(ZiboDataRefs.B738_fire_apu_ext_switch_pos_arm, 25);
            base.SubscribeXP();
            // After subscribing, the engine 1 and engine 2 extinguisher switches are sent their
            // arm command, so the lever sequences below start from an armed position; the APU
            // switch is not armed here.
            moXPConnector?.SendCommand(ZiboCommands.B738_fire_engine01_ext_switch_arm);
            moXPConnector?.SendCommand(ZiboCommands.B738_fire_engine02_ext_switch_arm);
        }
        #endregion

        #region Dataflow (FS => MOD) 
        /// <summary>
        /// The string overload handles no dataref; every value falls into the empty default.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            switch (dataref)
            {
                default:
                    break;
            }
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (Enabled)
                {
                    switch (dataref)
                    {
                            //Annunciators
                        case "laminar/B738/annunciator/wheel_well_fire":
                            // Any positive value becomes 1 so the lamp is driven fully on or off;
                            // 0 stays 0 and a negative value is passed unchanged, so 0.4 gives 1
                            // while 0 gives 0.
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_INOP	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_INOP 
                            break;
                        // One dataref drives two lamps with the same value.
                        case "laminar/B738/annunciator/fire_fault_inop":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_DIS_F	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_DIS_F 
                            SendDigOut(CompDen.FSP_OUT_LED_DIS_R	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_DIS_R 
                            break;
                        case "laminar/B738/annunciator/apu_fire":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_FAULT_R	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_FAULT_R 
                            break;
                        case "laminar/B738/annunciator/engine1_fire":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_R	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_R 
                            break;
                        case "laminar/B738/annunciator/engine2_fire":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_APU_R	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_APU_R 
                            break;
                        case "laminar/B738/annunciator/engine1_ovht":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_LOHL	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_LOHL 
                            break;
                        case "laminar/B738/annunciator/engine2_ovht":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_FAULT	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_FAULT 
                            break;
                        case "laminar/B738/annunciator/l_bottle_discharge":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_DIS_APU	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_DIS_APU 
                            break;
                        case "laminar/B738/annunciator/r_bottle_discharge":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_FOHL	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_FOHL 
                            break;
                        case "laminar/B738/annunciator/apu_bottle_discharge":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_DIS_RR	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_DIS_RR 
                            break;
                        case "laminar/B738/annunciator/extinguisher_circuit_annun_apu":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_L	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_L 
                            break;
                        case "laminar/B738/annunciator/extinguisher_circuit_annun_left":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_FAULT_F		, CompType.SC_ANN,  value) ; // FSP_OUT_LED_FAULT_F 
                            break;
                        case "laminar/B738/annunciator/extinguisher_circuit_annun_right":
                            if (value > 0) value = 1;
                            SendDigOut(CompDen.FSP_OUT_LED_APU_L	, CompType.SC_ANN,  value) ; // FSP_OUT_LED_APU_L 
                            break;
                        // The fire test and the two arm position datarefs are subscribed but drive
                        // no lamp; the arm positions are read on demand through GetDataRefVal when
                        // a pull is pressed.
                        case "laminar/B738/toggle_switch/fire_test":
                            break;
                        case "laminar/B738/fire/engine01/ext_switch/pos_arm":
                            break;
                        case "laminar/B738/fire/engine02/ext_switch/pos_arm":
                            break;
                        default:
                            break;
                    }
                    // The base class sees every dataref after the local lamp handling, but only
                    // while the module is enabled.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception ex)
            {
                // Any failure while driving outputs is logged with its message and method instead
                // of being thrown back to the caller.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceiveDataFromXplaneServer: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #endregion

        /// <summary>
        /// Pin levels are inverted: a low pin (State false) means the handle is pulled or the
        /// switch is engaged. Nothing is sent unless a connector exists, the module is enabled and
        /// the connector reports a local endpoint.
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            double dValue = 0;
            try
            {
                if ((moXPConnector != null) && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // Each engine or the APU has two pull inputs that read the same arm
                        // dataref but swap the active and release commands, so one input moves
                        // that extinguisher switch one way and the other the opposite way.
                        // PULL_APURR has no case here and is ignored on this path.
                        switch (oPin.ConnectedCompID) {
                            case CompDen.FSP_INP_PULL_L:
                                // The current arm position decides whether the arm command goes
                                // first: a reading of exactly 0 queues arm, a 500 ms pause, then
                                // the move.
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/engine01/ext_switch/pos_arm");
                                // Example: the pin drops low while the dataref reads 0, so
                                // activate and armBeforeMove are both true and the task sends arm,
                                // waits 500 ms, then sends the L command. When the pin goes high
                                // again, activate is false and the R command is sent, followed 500
                                // ms later by arm.
                                QueueFireHandleCommand(ZiboCommands.B738_fire_engine01_ext_switch_arm, ZiboCommands.B738_fire_engine01_ext_switch_L, ZiboCommands.B738_fire_engine01_ext_switch_R, !oPin.State, dValue == 0);
                                break;
                            case CompDen.FSP_INP_PULL_F:
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/engine01/ext_switch/pos_arm");
                                QueueFireHandleCommand(ZiboCommands.B738_fire_engine01_ext_switch_arm, ZiboCommands.B738_fire_engine01_ext_switch_R, ZiboCommands.B738_fire_engine01_ext_switch_L, !oPin.State, dValue == 0);
                                break;
                            case CompDen.FSP_INP_PULL_APU:
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/apu/ext_switch/pos_arm");
                                QueueFireHandleCommand(ZiboCommands.B738_fire_apu_ext_switch_arm, ZiboCommands.B738_fire_apu_ext_switch_L, ZiboCommands.B738_fire_apu_ext_switch_R, !oPin.State, dValue == 0);
                                break;
                            case CompDen.FSP_INP_PULL_R:
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/apu/ext_switch/pos_arm");
                                QueueFireHandleCommand(ZiboCommands.B738_fire_apu_ext_switch_arm, ZiboCommands.B738_fire_apu_ext_switch_R, ZiboCommands.B738_fire_apu_ext_switch_L, !oPin.State, dValue == 0);
                                break;
                            case CompDen.FSP_INP_PULL_LR:
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/engine02/ext_switch/pos_arm");
                                QueueFireHandleCommand(ZiboCommands.B738_fire_engine02_ext_switch_arm, ZiboCommands.B738_fire_engine02_ext_switch_L, ZiboCommands.B738_fire_engine02_ext_switch_R, !oPin.State, dValue == 0);
                                break;
                            case CompDen.FSP_INP_PULL_RR:
                                dValue = moXPConnector.GetDataRefVal("laminar/B738/fire/engine02/ext_switch/pos_arm");
                                QueueFireHandleCommand(ZiboCommands.B738_fire_engine02_ext_switch_arm, ZiboCommands.B738_fire_engine02_ext_switch_R, ZiboCommands.B738_fire_engine02_ext_switch_L, !oPin.State, dValue == 0);
                                break;

                            // The two positions of this switch begin a held command while the pin
                            // is low and end it when the pin goes high; the switch position comes
                            // from the pin's function text, and texts other than FAULT and FIRE
                            // are ignored.
                            case CompDen.FSP_INP_FIREHANDL_L:
                                switch (oPin.ConnectedPinsFunc)
                                {
                                    case "FAULT":
                                        if (!oPin.State) moXPConnector?.BeginCommand(10f); else moXPConnector?.EndCommand(10f);
                                        break;
                                    case "FIRE":
                                        if (!oPin.State) moXPConnector?.BeginCommand(11f); else moXPConnector?.EndCommand(11f);
                                        break;
                                }
                                break;
                            // Same begin/end handling for the APU switch, keyed by function texts
                            // "1" and "2"; the FIREHANDL_F and FIREHANDL_R switches have no case
                            // on this path.
                            case CompDen.FSP_INP_FIREHANDL_APU:
                                switch (oPin.ConnectedPinsFunc)
                                {
                                    case "1":
                                        if (!oPin.State) moXPConnector?.BeginCommand(12f); else moXPConnector?.EndCommand(12f);
                                        break;
                                    case "2":
                                        if (!oPin.State) moXPConnector?.BeginCommand(13f); else moXPConnector?.EndCommand(13f);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #region Lever synchronization and lifecycle

        /// <summary>
        /// Creates the command task and records it in the tracked set in one locked step, so a
        /// concurrent unsubscribe or dispose either sees the task and cancels it or happens first
        /// and stops it from being created.
        /// </summary>
        private void QueueFireHandleCommand(
            XPlaneCommand armCommand,
            XPlaneCommand activeCommand,
            XPlaneCommand releaseCommand,
            bool activate,
            bool armBeforeMove)
        {
            CancellationToken cancellationToken;
            Task commandTask;
            lock (moLeverCommandSync)
            {
                // Returns without queuing after Dispose, or whenever no cancellation source is
                // present.
                if (mbLeverCommandsDisposed || moLeverCommandCancellation == null)
                    return;

                cancellationToken = moLeverCommandCancellation.Token;
                // The async method starts running here, still inside the lock: everything up to
                // its first await that does not finish at once, such as a free gate and a command
                // sent with no delay, runs on the caller's thread.
                commandTask = ExecuteFireHandleCommandAsync(
                    armCommand,
                    activeCommand,
                    releaseCommand,
                    activate,
                    armBeforeMove,
                    cancellationToken);
                // Added before ObserveLeverCommandTask attaches its continuation, so the removal
                // there can never happen before this add.
                moLeverCommandTasks.Add(commandTask);
            }
            ObserveLeverCommandTask(commandTask);
        }

        /// <summary>
        /// Waits for the single gate permit, then sends arm (when asked) and the move command, and
        /// after a release re-sends arm. A full release with arming holds the gate for about one
        /// second: arm, 500 ms, release, 500 ms, arm. Cancellation of the token stops the wait or a
        /// delay, so later sends are skipped.
        /// </summary>
        private async Task ExecuteFireHandleCommandAsync(
            XPlaneCommand armCommand,
            XPlaneCommand activeCommand,
            XPlaneCommand releaseCommand,
            bool activate,
            bool armBeforeMove,
            CancellationToken cancellationToken)
        {
            bool gateEntered = false;
            try
            {
                await moLeverCommandGate
                    .WaitAsync(cancellationToken)
                    .ConfigureAwait(false);
                // Marks that the permit was taken so the finally block releases it only then; a
                // wait cancelled before entry must not release a permit it never held.
                gateEntered = true;

                // Reads the connector field once so the checks and sends below all use the same
                // instance even if the field changes during the delays.
                XPlaneConnector connector = moXPConnector;
                if (connector?.LocalEP() == null)
                    return;

                if (armBeforeMove)
                {
                    connector.SendCommand(armCommand);
                    await Task.Delay(500, cancellationToken).ConfigureAwait(false);
                }

                connector.SendCommand(activate ? activeCommand : releaseCommand);

                // A release always ends by returning the switch to the arm position after 500 ms,
                // leaving it armed for the next pull.
                if (!activate)
                {
                    await Task.Delay(500, cancellationToken).ConfigureAwait(false);
                    connector.SendCommand(armCommand);
                }
            }
            catch (OperationCanceledException)
            {
                // A dispose/unsubscribe call intentionally cancelled the pending delay.
            }
            catch (ObjectDisposedException)
            {
                // A tracked command landed during shutdown.
            }
            catch (Exception ex)
            {
                // Any other failure is logged; it is caught here, so the task itself completes
                // normally.
                OnLogMessage(this, new FsLogEventArgs(
                    $"Exception {Type}: ExecuteFireHandleCommandAsync: " +
                    $"{ex.Message} / {ex.TargetSite}", false));
            }
            finally
            {
                if (gateEntered)
                {
                    moLeverCommandGate.Release();
                }
            }
        }

        /// <summary>
        /// Attaches a continuation that removes the finished task from the tracked set and logs a
        /// base exception if the task faulted. It runs whatever the outcome, since its own token is
        /// None.
        /// </summary>
        private void ObserveLeverCommandTask(Task commandTask)
        {
            if (commandTask == null)
                return;

            // ExecuteSynchronously runs the cleanup on the thread that completed the task, so the
            // set is updated as soon as the task ends.
            commandTask.ContinueWith(
                completedTask =>
                {
                    lock (moLeverCommandSync)
                    {
                        moLeverCommandTasks.Remove(completedTask);
                    }

                    if (completedTask.IsFaulted)
                    {
                        Exception ex = completedTask.Exception?.GetBaseException();
                        OnLogMessage(this, new FsLogEventArgs(
                            $"Exception {Type}: fire-handle command task: {ex?.Message}",
                            false));
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Swaps in a new cancellation source (or null when recreate is false or after dispose),
        /// snapshots the tracked tasks and cancels the old source. It returns the snapshot so
        /// Dispose can wait for those same tasks.
        /// </summary>
        private Task[] CancelPendingLeverCommands(bool recreate)
        {
            CancellationTokenSource oldCancellation;
            Task[] pendingTasks;
            lock (moLeverCommandSync)
            {
                oldCancellation = moLeverCommandCancellation;
                // Example: UnSubscribeXP passes true before dispose, so a fresh source is
                // installed and later presses still queue; Dispose passes false, leaving null so
                // QueueFireHandleCommand refuses new work.
                moLeverCommandCancellation = recreate && !mbLeverCommandsDisposed
                    ? new CancellationTokenSource()
                    : null;
                // Copied under the lock so the returned array stays fixed while continuations keep
                // removing tasks from the set.
                pendingTasks = new List<Task>(moLeverCommandTasks).ToArray();
            }

            if (oldCancellation != null)
            {
                try
                {
                    // Cancel runs outside the lock; it can trigger callbacks from the waits and
                    // delays registered on the old token.
                    oldCancellation.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // Another lifecycle path already disposed the old epoch.
                }

                // The old source is not disposed at once because tasks in the snapshot may still
                // hold registrations on its token.
                DisposeCancellationWhenTasksFinish(oldCancellation, pendingTasks);
            }

            return pendingTasks;
        }

        /// <summary>
        /// Disposes the source immediately when there are no tasks or all are null or completed;
        /// otherwise it defers disposal until all of them finish.
        /// </summary>
        private static void DisposeCancellationWhenTasksFinish(
            CancellationTokenSource cancellation,
            Task[] tasks)
        {
            if (cancellation == null)
                return;

            if (tasks == null ||
                tasks.Length == 0 ||
                Array.TrueForAll(tasks, task => task == null || task.IsCompleted))
            {
                cancellation.Dispose();
                return;
            }

            // WhenAll's continuation runs on success, fault or cancellation alike, so the source
            // is disposed in every case; a second dispose is absorbed.
            Task.WhenAll(tasks).ContinueWith(
                _ =>
                {
                    try
                    {
                        cancellation.Dispose();
                    }
                    catch (ObjectDisposedException)
                    {
                        // Already disposed.
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }
        #endregion

        public override void SetModPowerXP(float value)
        {
            base.SetModPowerXP(value);
            bool PowerState = Power > 0;
        }

        /// <summary>
        /// Cancels pending lever tasks and installs a fresh source before the base unsubscribes; it
        /// does not wait for those tasks to finish.
        /// </summary>
        public override void UnSubscribeXP()
        {
            CancelPendingLeverCommands(true);
            base.UnSubscribeXP();
        }

        /// <summary>
        /// Runs at most once: the disposed flag is set under the lock before cancelling, so a press
        /// arriving meanwhile is refused, and a repeated call returns immediately.
        /// </summary>
        public override void Dispose()
        {
            lock (moLeverCommandSync)
            {
                if (mbLeverCommandsDisposed)
                    return;

                mbLeverCommandsDisposed = true;
            }

            Task[] pendingTasks = CancelPendingLeverCommands(recreate: false);
            if (pendingTasks?.Length > 0)
            {
                try
                {
                    // Waits at most one second for the cancelled tasks; on timeout WaitAll returns
                    // false, and disposal continues without logging.
                    Task.WaitAll(pendingTasks, TimeSpan.FromSeconds(1));
                }
                catch (AggregateException ex)
                {
                    foreach (Exception inner in ex.Flatten().InnerExceptions)
                    {
                        // Cancellation is the expected outcome here, so only other inner
                        // exceptions are logged.
                        if (!(inner is TaskCanceledException) &&
                            !(inner is OperationCanceledException))
                        {
                            OnLogMessage(this, new FsLogEventArgs(
                                $"Exception {Type}: stopping fire-handle tasks: {inner.Message}",
                                false));
                        }
                    }
                }
            }

            // The base is disposed whether or not the lever tasks finished in time.
            base.Dispose();
        }
        #region FS2020 Specific Code
        /// <summary>
        /// Only "1" is read as on; "0" and any other text, including an empty string, give off. The
        /// base handler is called first, without the full data list.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool value;
            if (sVal == "0") value = false; else if (sVal == "1") value = true; else value = false;
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // Possible components
            AddComp(CompDen.FSP_INP_FIREHANDL_L, CompType.SC_SW, SwitchType.SPM_SF_3P_2);
            // The four switch components are registered on each call, before the field is routed.
            AddComp(CompDen.FSP_INP_FIREHANDL_F, CompType.SC_SW, SwitchType.SPM_SF_2P_VERT);
            AddComp(CompDen.FSP_INP_FIREHANDL_R, CompType.SC_SW, SwitchType.SPM_SF_2P_VERT);
            AddComp(CompDen.FSP_INP_FIREHANDL_APU, CompType.SC_SW, SwitchType.SPM_SF_3P_2);

            // The four test and detection switch fields are synchronised against their physical
            // switches with a position count of 2, while the annunciator fields drive lamps. The
            // three fire handle fields are accepted and ignored, and any other field is logged as
            // not managed.
            switch (iField)
            {
                case PMDG_NG3_SimVar.ExtinguisherTestSwitch:
                    SyncroSC_ToggleSW_3P(CompDen.FSP_INP_FIREHANDL_APU, sVal, PMDGEvents.EVT_OVHD_ENGINE_FIRE_EXT_TEST_SWITCH, 2, false); break;
                case PMDG_NG3_SimVar.OvhtDetSwitch1:
                    SyncroSC_ToggleSW_3P(CompDen.FSP_INP_FIREHANDL_F, sVal, PMDGEvents.EVT_OVHD_ENGINE_FIRE_DET_SWITCH_1, 2, false); break;
                case PMDG_NG3_SimVar.OvhtDetSwitch2:
                    SyncroSC_ToggleSW_3P(CompDen.FSP_INP_FIREHANDL_R, sVal, PMDGEvents.EVT_OVHD_ENGINE_FIRE_DET_SWITCH_2, 2, false); break;
                case PMDG_NG3_SimVar.FireTestSwitch:
                    SyncroSC_ToggleSW_3P(CompDen.FSP_INP_FIREHANDL_L, sVal, PMDGEvents.EVT_OVHD_ENGINE_FIRE_TEST_SWITCH, 2, false); break;

                case PMDG_NG3_SimVar.EngFireHandlAnnun1:
                    SendDigOut(CompDen.FSP_OUT_LED_R, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.EngFireHandlAnnun2:
                    SendDigOut(CompDen.FSP_OUT_LED_APU_R, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.APUFireHandlAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_FAULT_R, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.EngFireOvht1Annun:
                    SendDigOut(CompDen.FSP_OUT_LED_LOHL, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.EngFireOvht2Annun:
                    SendDigOut(CompDen.FSP_OUT_LED_FAULT, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.WheelWellFireAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_INOP, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.FireFaultAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_DIS_F, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.APUDetInopAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_DIS_R, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.APUBtlDischargeAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_DIS_RR, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.LeftBtlDischargeAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_DIS_APU, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.RightBtlDischargeAnnun:
                    SendDigOut(CompDen.FSP_OUT_LED_FOHL, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.ExtinguisherTestAnnun1:
                    SendDigOut(CompDen.FSP_OUT_LED_FAULT_F, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.ExtinguisherTestAnnun2:
                    SendDigOut(CompDen.FSP_OUT_LED_L, CompType.SC_ANN, value); break;
                case PMDG_NG3_SimVar.ExtinguisherTestAnnun3:
                    SendDigOut(CompDen.FSP_OUT_LED_APU_L, CompType.SC_ANN, value); break;

                case PMDG_NG3_SimVar.FireHandleL:
                    break;
                case PMDG_NG3_SimVar.FireHandleR:
                    break;
                case PMDG_NG3_SimVar.FireHandleAPU:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }
        }

        /// <summary>
        /// Turns a panel pin change into FS2020 events after the base handler has processed the
        /// pin. Every pull input except PULL_APURR first emits a PULL event and then a handle
        /// event, and switches use the 3-position helper with a position count of 2.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents Event = 0;
            uint value = 0;
            base.ManageSimCardDigInputFS2020(oPin);
            switch (oPin.ConnectedCompID)
            {
                case CompDen.FSP_INP_PULL_L:
                    // value is still 0 at this point, so the PULL event always carries 0. Example:
                    // a low pin sends PULL with 0, then HANDLE_MECH with 1; a high pin sends PULL
                    // with 0, then HANDLE_MECH with 0.
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG1_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG1_HANDLE_MECH;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_F:
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG1_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG1_HANDLE;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_APU:
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENGAPU_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENGAPU_HANDLE_MECH;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_R:
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENGAPU_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENGAPU_HANDLE;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_LR:
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG2_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG2_HANDLE_MECH;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_RR:
                    OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG2_HANDLE_PULL, value));
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG2_HANDLE;
                    if (!oPin.State) value = 1; else value = 0;
                    break;
                case CompDen.FSP_INP_PULL_APURR:
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_ENG_DET_BTN;
                    if (!oPin.State) value = 1; else value = 0;
                    break;

                case CompDen.FSP_INP_FIREHANDL_L:
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_TEST_SWITCH;
                    // The switch position is computed by the shared helper from the pin, using a
                    // position count of 2.
                    value = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.FSP_INP_FIREHANDL_F:
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_DET_SWITCH_1;
                    value = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.FSP_INP_FIREHANDL_R:
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_DET_SWITCH_2;
                    value = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                case CompDen.FSP_INP_FIREHANDL_APU:
                    Event = PMDGEvents.EVT_OVHD_ENGINE_FIRE_EXT_TEST_SWITCH;
                    value = SetValSC_ToggleSW_3P(oPin, 2);
                    break;
                default:
                    // Components not listed return without sending any event.
                    return;
            }
            // An event is raised only when the chosen event is not the enum's zero value.
            if (Event != 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(Event, value));
            }
        }
        #endregion
    }

}
