/*
 * Connects SimCards hardware events to per-owner simulator modules and forwards every event to its
 * own subscribers. Static SimCardsMger events arrive in the On* handlers. A mother-board
 * connection creates or refreshes the module for its owner. Digital and analog input changes are
 * routed through that module's sub-modules to X-Plane or FS2020, and each event is then re-raised
 * with per-subscriber exception containment. The published module list and the set of owners still
 * being built are shared state guarded by one monitor. Module creation must run
 * TryBeginModuleCreation, PublishCreatedModule, then CompleteModuleCreation or
 * CancelModuleCreation, and Dispose waits for any creation in progress before releasing modules.
 */
using SimCards;
using SimDefinitions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.Gauges;
using VelneRex.Modules;
using VelneRex.Modules.AOVER;
using VelneRex.Modules.CDU;
using VelneRex.Modules.FOVER;
using VelneRex.Modules.MCP;
using VelneRex.Modules.MIP;
using VelneRex.Modules.Pedestal;
using SimDefinitions.Events;
using XPGartevoConnector;

namespace VelneRex
{
    /// <summary>
    /// Subscribes to static SimCardsMger events in both constructors, and those delegates keep this
    /// instance reachable until Dispose detaches them.
    /// </summary>
    public class CylaRix : IDisposable
    {
        /// <summary>
        /// Serves as both the lock and the Monitor wait/pulse object for the module list, the
        /// creation set and the disposedValue transition.
        /// </summary>
        private readonly object moPlugFlyModsSync = new object();
        /// <summary>
        /// Published modules, looked up by their Module owner. The creation protocol allows at most
        /// one module per SimModPF value in this list.
        /// </summary>
        private readonly List<SimMod_PlugAndFly> mlPlugFlyModsList =
            new List<SimMod_PlugAndFly>();
        /// <summary>
        /// Owners whose module is being built outside the lock. Other creators for the same owner
        /// wait until the entry is removed, and Dispose waits until the set is empty.
        /// </summary>
        private readonly HashSet<SimModPF> mlPlugFlyModsBeingCreated =
            new HashSet<SimModPF>();
        /// <summary>
        /// Set by SynchronizeDigitalInputsFS2020 and cleared by ResetDigitalSynchronizationFS2020.
        /// While false, FS2020 initial-snapshot pins are not sent to the simulator.
        /// </summary>
        private volatile bool pmdgDigitalSyncReady;

        #region "PROPERTIES"
        /// <summary>
        /// Null when the second constructor is used, and reset to null by Dispose. AddModPF and
        /// AddFMC pass it to the X-Plane module constructors.
        /// </summary>
        public XPlaneConnector XPConnector { get; private set; }
        public string XplaneIP { get; set; }
        public int XplanePort { get; set; }

        // Returns a snapshot.
        public List<SimMod_PlugAndFly> PlugFlyModsList => GetPlugFlyModsSnapshot();
        /// <summary>
        /// When false, the External* events still fire for mapped inputs, but nothing is dispatched
        /// to X-Plane or FS2020.
        /// </summary>
        public bool SimulatorInputRoutingEnabled { get; set; } = true;

        public Aircraft SimModel { get; set; }
        public bool IsConnected { get; set; }
        /// <summary>
        /// These three events are invoked directly rather than through InvokeHandlersSafely. A
        /// subscriber exception is therefore caught by the routing code's per-pin or per-event
        /// catch, and any later steps for that pin are skipped.
        /// </summary>
        public event Action<SimMod_IDC, BoardPin> ExternalDigitalInput;
        public event Action<SimMod_IDC, BoardPin, bool> ExternalDigitalInputWithSnapshot;
        public event Action<SimMod_SCEth> ExternalAnalogInput;
        

        /// <summary>
        /// Selects the XPL or FS2020 branch in every routing method. Any other value gets no
        /// simulator dispatch.
        /// </summary>
        public GartevoApp GartevoApplication { get; set; }
        #endregion

        #region "EVENTS"
        /// <summary>
        /// Raised by RaiseAddEthMod with the SimCardMother as sender. A null ModEventArgs signals
        /// that the wiring schedule failed.
        /// </summary>
        public event EventHandler<ModEventArgs> AddEthMod;
        public event EventHandler SimMod_RaspberryAdded_Event;

        public event EventHandler ModuleChangesEvent;
        /// <summary>
        /// Raised from ComponentStateChangeHandler with the component found for the pin as sender.
        /// That sender can be null if the lookup fails.
        /// </summary>
        public event EventHandler ComponentChangesEvent;
        public event EventHandler NewItemAddedEvent;
        public event EventHandler SimModEthInputsChanged_Event;
        /// <summary>
        /// Re-raised from the DataRefChanged events of the CDU_Eth sub-modules that AddFMC
        /// subscribes to.
        /// </summary>
        public event EventHandler DataRefChanged;
        public event EventHandler<MotherEventArgs> MotherConnected;
        public event EventHandler<InputsEventArgs> AllInputsChanged;
        public event EventHandler<InputsEventArgs> DigInputsChanged;
        public event EventHandler<InputsEventArgs> AnalogInputsChanged;
        public event EventHandler<InputsEventArgs> DaughterConfChanged;
        public event EventHandler<OutputEventArgs> DigOutChanged;
        public event EventHandler<ServoEventArgs> ServoValChanged;
        public event EventHandler<DaughterEventArgs> DaughterConnected;
        public event EventHandler<DaughterEventArgs> DaughterDisconnected;
        public event EventHandler<FsLogEventArgs> LogMessage;
        public event EventHandler<PmdgEvtArgs> PmdgEvt;
        public event EventHandler<SimConnectEvtArgs> SimConnectEvt;
        #endregion

        #region "CONSTRUCTOR"
        /// <summary>
        /// Creates the X-Plane connector and subscribes to SimCardsMger, including
        /// AllInputsChanged.
        /// </summary>
        public CylaRix(GartevoApp iApp, Aircraft iSimMod, string sIP, int iPort)
        {
            GartevoApplication = iApp;
            SimModel = iSimMod;
            XplaneIP = sIP;
            XplanePort = iPort;
            XPConnector = new XPlaneConnector("CylaRix", sIP, iPort);

            AttachSimCardsManagerEvents(true);
        }

        /// <summary>
        /// Leaves XPConnector null and the X-Plane address unset, and subscribes without
        /// AllInputsChanged.
        /// </summary>
        public CylaRix(GartevoApp iApp, Aircraft iSimMod)
        {
            GartevoApplication = iApp;
            SimModel = iSimMod;

            AttachSimCardsManagerEvents(false);
        }

        /// <summary>
        /// Copies the list under the lock, so callers can iterate without holding the lock while
        /// modules are added or removed.
        /// </summary>
        private List<SimMod_PlugAndFly> GetPlugFlyModsSnapshot()
        {
            lock (moPlugFlyModsSync)
            {
                return new List<SimMod_PlugAndFly>(mlPlugFlyModsList);
            }
        }

        /// <summary>
        /// Returns null when no module is published for that owner.
        /// </summary>
        private SimMod_PlugAndFly FindPlugFlyMod(SimModPF module)
        {
            lock (moPlugFlyModsSync)
            {
                return mlPlugFlyModsList.Find(item => item.Module == module);
            }
        }

        /// <summary>
        /// Reserves an owner for creation. The method waits while another thread is building the
        /// same owner. It returns false with the already published module, possibly null once
        /// disposed. It returns true after adding the reservation, and the caller must then call
        /// CompleteModuleCreation or CancelModuleCreation, or later creators and Dispose wait
        /// forever.
        /// </summary>
        private bool TryBeginModuleCreation(SimModPF module, out SimMod_PlugAndFly existingModule)
        {
            lock (moPlugFlyModsSync)
            {
                // Monitor.Wait releases the lock while waiting. PulseAll wakes waiters for every
                // owner, so the condition is checked again after each wake-up.
                while (!disposedValue && mlPlugFlyModsBeingCreated.Contains(module))
                {
                    Monitor.Wait(moPlugFlyModsSync);
                }

                existingModule = mlPlugFlyModsList.Find(item => item.Module == module);
                // A disposed instance takes no new reservation, even when no module exists yet for
                // this owner.
                if (disposedValue || existingModule != null)
                {
                    return false;
                }

                mlPlugFlyModsBeingCreated.Add(module);
                return true;
            }
        }

        /// <summary>
        /// Adds the candidate only if the instance is not disposed and no module is listed for the
        /// owner. Otherwise the listed module, or null, is returned and the candidate is disposed.
        /// Example: disposedValue true with nothing listed gives null, and the candidate is
        /// released.
        /// </summary>
        private SimMod_PlugAndFly PublishCreatedModule(SimModPF module, SimMod_PlugAndFly candidate)
        {
            SimMod_PlugAndFly publishedModule;
            bool disposeCandidate;

            lock (moPlugFlyModsSync)
            {
                publishedModule = mlPlugFlyModsList.Find(item => item.Module == module);
                if (!disposedValue && publishedModule == null && candidate != null)
                {
                    mlPlugFlyModsList.Add(candidate);
                    publishedModule = candidate;
                }

                // Disposal happens after the lock is released, so a module's Dispose never runs
                // while the monitor is held.
                disposeCandidate = candidate != null && !ReferenceEquals(publishedModule, candidate);
            }

            if (disposeCandidate)
            {
                DisposeModuleSafely(candidate);
            }

            return publishedModule;
        }

        /// <summary>
        /// Releases the reservation after a successful publish and wakes every waiter, including a
        /// Dispose waiting for the creation set to empty.
        /// </summary>
        private void CompleteModuleCreation(SimModPF module)
        {
            lock (moPlugFlyModsSync)
            {
                mlPlugFlyModsBeingCreated.Remove(module);
                Monitor.PulseAll(moPlugFlyModsSync);
            }
        }

        /// <summary>
        /// Same release and wake-up as CompleteModuleCreation; callers use it on the failure and
        /// early-exit paths.
        /// </summary>
        private void CancelModuleCreation(SimModPF module)
        {
            lock (moPlugFlyModsSync)
            {
                mlPlugFlyModsBeingCreated.Remove(module);
                Monitor.PulseAll(moPlugFlyModsSync);
            }
        }

        /// <summary>
        /// Removes the candidate only if it is the instance listed for the owner, so another module
        /// for that owner is never removed by mistake.
        /// </summary>
        private bool RemovePublishedModule(SimModPF module, SimMod_PlugAndFly candidate)
        {
            lock (moPlugFlyModsSync)
            {
                SimMod_PlugAndFly publishedModule = mlPlugFlyModsList.Find(item => item.Module == module);
                if (!ReferenceEquals(publishedModule, candidate))
                {
                    return false;
                }

                return mlPlugFlyModsList.Remove(candidate);
            }
        }

        /// <summary>
        /// Removes each handler before adding it, so calling this more than once never subscribes
        /// twice. AllInputsChanged is added only when requested, but it is always removed first.
        /// </summary>
        private void AttachSimCardsManagerEvents(bool includeAllInputs)
        {
            SimCardsMger.MotherConnected -= OnMotherConnected;
            SimCardsMger.DaughterConnected -= OnDaughterConnected;
            SimCardsMger.DaughterDisconnected -= OnDaughterDisconnected;
            SimCardsMger.AllInputsChanged -= OnAllInputsChanged;
            SimCardsMger.DigInputsChanged -= OnDigInputsChanged;
            SimCardsMger.AnalogInputsChanged -= OnAnalogInputsChanged;
            SimCardsMger.DaughterConfChanged -= OnDaughterConfChanged;
            SimCardsMger.DigOutChanged -= OnDigOutChanged;
            SimCardsMger.ServoValChanged -= OnServoValChanged;
            SimCardsMger.LogMessage -= OnLogMessage;

            SimCardsMger.MotherConnected += OnMotherConnected;
            SimCardsMger.DaughterConnected += OnDaughterConnected;
            SimCardsMger.DaughterDisconnected += OnDaughterDisconnected;
            if (includeAllInputs)
            {
                SimCardsMger.AllInputsChanged += OnAllInputsChanged;
            }
            SimCardsMger.DigInputsChanged += OnDigInputsChanged;
            SimCardsMger.AnalogInputsChanged += OnAnalogInputsChanged;
            SimCardsMger.DaughterConfChanged += OnDaughterConfChanged;
            SimCardsMger.DigOutChanged += OnDigOutChanged;
            SimCardsMger.ServoValChanged += OnServoValChanged;
            SimCardsMger.LogMessage += OnLogMessage;
        }

        /// <summary>
        /// Must run on dispose, because the static events would otherwise keep calling into this
        /// instance.
        /// </summary>
        private void DetachSimCardsManagerEvents()
        {
            SimCardsMger.MotherConnected -= OnMotherConnected;
            SimCardsMger.DaughterConnected -= OnDaughterConnected;
            SimCardsMger.DaughterDisconnected -= OnDaughterDisconnected;
            SimCardsMger.AllInputsChanged -= OnAllInputsChanged;
            SimCardsMger.DigInputsChanged -= OnDigInputsChanged;
            SimCardsMger.AnalogInputsChanged -= OnAnalogInputsChanged;
            SimCardsMger.DaughterConfChanged -= OnDaughterConfChanged;
            SimCardsMger.DigOutChanged -= OnDigOutChanged;
            SimCardsMger.ServoValChanged -= OnServoValChanged;
            SimCardsMger.LogMessage -= OnLogMessage;
        }

        /// <summary>
        /// Forwards the module's log, PMDG and SimConnect events into this instance's handlers.
        /// </summary>
        private void AttachModuleEvents(SimMod_PlugAndFly module)
        {
            if (module == null)
            {
                return;
            }

            // Detach first so repeated calls do not subscribe twice.
            module.LogMessage -= OnLogMessage;
            module.PmdgEvt -= OnPmdgEvt;
            module.SimConnectEvt -= OnSimConnectEvt;

            module.LogMessage += OnLogMessage;
            module.PmdgEvt += OnPmdgEvt;
            module.SimConnectEvt += OnSimConnectEvt;
        }

        private void DetachModuleEvents(SimMod_PlugAndFly module)
        {
            if (module == null)
            {
                return;
            }

            module.LogMessage -= OnLogMessage;
            module.PmdgEvt -= OnPmdgEvt;
            module.SimConnectEvt -= OnSimConnectEvt;
        }

        /// <summary>
        /// Swallows any exception from a module's Dispose, so a loop over several modules always
        /// reaches the rest.
        /// </summary>
        private static void DisposeModuleSafely(SimMod_PlugAndFly module)
        {
            if (module == null)
            {
                return;
            }

            try
            {
                module.Dispose();
            }
            catch (Exception)
            {
                // Continue releasing the remaining modules.
            }
        }
        #endregion

        #region "DESTRUCTOR"
        // Para detectar llamadas redundantes
        private volatile bool disposedValue = false;

        /// <summary>
        /// Runs only for disposing true. Under the lock it sets the flag and wakes creators, so
        /// they stop. It then waits for in-flight creations and takes the modules and the
        /// connector. Outside the lock it detaches events and disposes each item.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            List<SimMod_PlugAndFly> modulesToDispose;
            XPlaneConnector connectorToDispose;

            lock (moPlugFlyModsSync)
            {
                // A second call returns here, so modules and the connector are released only once.
                if (disposedValue)
                {
                    return;
                }

                disposedValue = true;
                // Wakes threads blocked in TryBeginModuleCreation, so they see disposedValue and
                // return false instead of reserving.
                Monitor.PulseAll(moPlugFlyModsSync);

                // Wait for any module creation in progress to publish or cancel.
                while (mlPlugFlyModsBeingCreated.Count > 0)
                {
                    // Woken by the PulseAll in CompleteModuleCreation or CancelModuleCreation. The
                    // list is taken only after every reservation is gone, so no module can be
                    // published after this snapshot.
                    Monitor.Wait(moPlugFlyModsSync);
                }

                modulesToDispose = new List<SimMod_PlugAndFly>(mlPlugFlyModsList);
                mlPlugFlyModsList.Clear();
                connectorToDispose = XPConnector;
                XPConnector = null;
            }

            // Detaching happens outside the lock, after the list has been emptied, so event
            // handlers that read the list see no modules.
            DetachSimCardsManagerEvents();
            foreach (SimMod_PlugAndFly module in modulesToDispose)
            {
                DetachModuleEvents(module);
                DisposeModuleSafely(module);
            }

            if (connectorToDispose != null)
            {
                try
                {
                    connectorToDispose.Dispose();
                }
                catch (Exception)
                {
                }
            }

            // Clearing every event drops the references to subscribers held by this instance.
            AddEthMod = null;
            SimMod_RaspberryAdded_Event = null;
            ModuleChangesEvent = null;
            ComponentChangesEvent = null;
            NewItemAddedEvent = null;
            SimModEthInputsChanged_Event = null;
            DataRefChanged = null;
            MotherConnected = null;
            AllInputsChanged = null;
            ExternalDigitalInput = null;
            ExternalDigitalInputWithSnapshot = null;
            ExternalAnalogInput = null;
            DigInputsChanged = null;
            AnalogInputsChanged = null;
            DaughterConfChanged = null;
            DigOutChanged = null;
            ServoValChanged = null;
            DaughterConnected = null;
            DaughterDisconnected = null;
            LogMessage = null;
            PmdgEvt = null;
            SimConnectEvt = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls each log subscriber separately, so one throwing handler does not stop the rest.
        /// Failures are swallowed rather than logged, because logging would go back through these
        /// same handlers.
        /// </summary>
        private void InvokeLogHandlersSafely(object sender, FsLogEventArgs e)
        {
            EventHandler<FsLogEventArgs> handlers = LogMessage;
            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler<FsLogEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception)
                {
                    // Subscriber failures must not cascade into SimCardsMger.
                }
            }
        }

        /// <summary>
        /// Calls each subscriber separately and reports a failure as a log message naming the
        /// event. Example: a throwing DigInputsChanged handler produces "CylaRix subscriber error
        /// in DigInputsChanged: ...".
        /// </summary>
        private void InvokeHandlersSafely<T>(
            EventHandler<T> handlers,
            object sender,
            T e,
            string eventName) where T : EventArgs
        {
            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler<T> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(
                        this,
                        new FsLogEventArgs($"CylaRix subscriber error in {eventName}: {ex.Message}", false));
                }
            }
        }

        private void InvokeHandlersSafely(EventHandler handlers, object sender, EventArgs e, string eventName)
        {
            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(
                        this,
                        new FsLogEventArgs($"CylaRix subscriber error in {eventName}: {ex.Message}", false));
                }
            }
        }

        /// <summary>
        /// Appends the exception message when one is given, and sends the text through the log
        /// handlers only.
        /// </summary>
        private void ReportRoutingError(string message, Exception ex = null)
        {
            string detail = ex == null ? message : $"{message}: {ex.Message}";
            InvokeLogHandlersSafely(this, new FsLogEventArgs(detail, false));
        }

        /// <summary>
        /// Resolves the module owner for a card. A daughter board uses its mother's Owner, so a
        /// daughter with no mother yields null and fails. Enum.TryParse ignores case and also
        /// accepts numeric text, so IsDefined rejects values like "99". NONE counts as invalid.
        /// </summary>
        private bool TryGetModuleOwner(SimCard simCard, out SimModPF owner)
        {
            owner = SimModPF.NONE;

            if (simCard == null)
            {
                return false;
            }

            string ownerText = simCard.Owner;
            if (simCard is SimCardDaughter daughter)
            {
                ownerText = daughter.GetMotherBoard?.Owner;
            }

            if (string.IsNullOrWhiteSpace(ownerText) ||
                !Enum.TryParse(ownerText, true, out owner) ||
                owner == SimModPF.NONE ||
                !Enum.IsDefined(typeof(SimModPF), owner))
            {
                ReportRoutingError($"SimCard {simCard.Den ?? "<unknown>"} has an invalid module owner: {ownerText ?? "<null>"}");
                owner = SimModPF.NONE;
                return false;
            }

            return true;
        }

        /// <summary>
        /// After dispose, log messages from SimCardsMger or modules are dropped.
        /// </summary>
        private void OnLogMessage(object sender, FsLogEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeLogHandlersSafely(sender, e);
        }

        private void OnPmdgEvt(object sender, PmdgEvtArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(PmdgEvt, sender, e, nameof(PmdgEvt));
        }

        private void OnSimConnectEvt(object sender, SimConnectEvtArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(SimConnectEvt, sender, e, nameof(SimConnectEvt));
        }

        /// <summary>
        /// Substitutes EventArgs.Empty for a null argument before forwarding.
        /// </summary>
        private void ComponentStateChangeHandler(object sender, EventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(ComponentChangesEvent, sender, e ?? EventArgs.Empty, nameof(ComponentChangesEvent));
        }

        /// <summary>
        /// The finally block forwards AllInputsChanged even when e is null or processing fails.
        /// After dispose, the early return skips forwarding.
        /// </summary>
        private void OnAllInputsChanged(object sender, InputsEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
            // Only a card found as a SimCardMother is processed; any other card type is skipped.
            if (e != null && SimCardsMger.Find(e.Den) is SimCardMother oSC)
            {
                Check_SCAllInputs(oSC);
            }
            }
            catch (Exception ex)
            {
                // Never allow a module callback or subscriber exception to abort SimCard polling.
                ReportRoutingError("Error processing all SimCard inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(AllInputsChanged, sender, e, nameof(AllInputsChanged));
            }
        }

        private void Check_SCAllInputs(SimCardMother oSC)
        {
        }

        /// <summary>
        /// Routes changed digital inputs in two passes. The first pass updates component state for
        /// every mapped pin and collects the pairs. The second pass sends each pair to the external
        /// events and the simulator. Returns inside try still run the finally block, so
        /// DigInputsChanged is forwarded on every path except the disposed one.
        /// </summary>
        private void OnDigInputsChanged(object sender, InputsEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
            // An event with no changed inputs is still forwarded by the finally block.
            if (e == null || e.GetChangedInputs == null || e.GetChangedInputs.Count == 0)
            {
                return;
            }

            SimCard oSC = SimCardsMger.Find(e.Den);
            if (oSC == null)
            {
                ReportRoutingError($"Digital input received for an unknown SimCard: {e.Den ?? "<null>"}");
                return;
            }

            if (!TryGetModuleOwner(oSC, out SimModPF rOwner))
            {
                return;
            }

            // Update every mapped component first, then dispatch the mapped inputs.
            List<DigInput> lChangedInputs = new List<DigInput>(e.GetChangedInputs);
            // The mapped module and pin of each input whose state update succeeded; only these
            // reach the dispatch pass.
            List<Tuple<SimMod_IDC, BoardPin>> lMappedInputs = new List<Tuple<SimMod_IDC, BoardPin>>();

            foreach (DigInput oIn in lChangedInputs)
            {
                BoardPin oPin = oIn?.SC_Pin;
                // Pins not wired to any module are skipped without a report.
                if (oPin == null || oPin.ConnectedModType == SimModType.NONE)
                {
                    continue;
                }

                SimModType rModType = oPin.ConnectedModType;
                ModLoc rModLoc = oPin.ConnectedModLoc;

                // Rejects enum values outside the declared members, which can appear when a number
                // was cast into these enum types.
                if (!Enum.IsDefined(typeof(SimModType), rModType) ||
                    !Enum.IsDefined(typeof(ModLoc), rModLoc))
                {
                    ReportRoutingError(
                        $"Invalid digital-input mapping in SimCard {oSC.Den}, pin {oPin.PinNo}");
                    continue;
                }

                // Looks up the sub-module through the owner's published module. Null also covers
                // an owner whose module has not been created yet.
                SimMod_IDC oModIO = FindIDCMod(rOwner, rModType, rModLoc);
                if (oModIO == null)
                {
                    ReportRoutingError(
                        $"Mapped module not found for SimCard {oSC.Den}, pin {oPin.PinNo}, module {rModType}/{rModLoc}");
                    continue;
                }

                try
                {
                    // Component state is updated even when the module is disabled.
                    oModIO.UpdateCompState(oIn);
                    lMappedInputs.Add(Tuple.Create(oModIO, oPin));
                    // Raised only after UpdateCompState succeeds. If the component lookup fails,
                    // subscribers get a null sender.
                    ComponentStateChangeHandler(oModIO.FindComponent(oPin.ConnectedCompID, oPin.ConnectedCompType), EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    // One malformed input must not prevent processing of the remaining pins.
                    ReportRoutingError(
                        $"Error routing digital input from {oSC.Den}, pin {oPin.PinNo} to {rModType}/{rModLoc}",
                        ex);
                }
            }

            // Dispatch happens only after every pin's state is updated, so the simulator code sees
            // the whole batch applied.
            foreach (Tuple<SimMod_IDC, BoardPin> mappedInput in lMappedInputs)
            {
                SimMod_IDC oModIO = mappedInput.Item1;
                BoardPin oPin = mappedInput.Item2;

                // A disabled module keeps the state updated in the first pass but sends nothing
                // outward.
                if (!oModIO.Enabled)
                {
                    continue;
                }

                // For encoder pins this runs on every initial snapshot of an enabled module,
                // before the maintained-input filter below, even if the pin is not dispatched.
                if (e.IsInitialSnapshot && oPin.ConnectedCompType == CompType.ROT_ENCODER)
                {
                    oModIO.GetEncoderDir(oPin);
                }

                if (e.IsInitialSnapshot && !oModIO.IsMaintainedSimulatorInput(oPin))
                {
                    // Initial snapshots only dispatch maintained simulator inputs.
                    continue;
                }

                // The match compares only component ID, component type and connected pin
                // denomination. The pin's current state is not compared.
                if (e.IsInitialSnapshot)
                {
                    // The input must be part of the module's synchronization snapshot.
                    BoardPin[] snapshotPins =
                        oModIO.GetDigitalSynchronizationSnapshot();
                    bool valueMatchesInitialSnapshot = Array.Exists(
                        snapshotPins,
                        candidate =>
                            candidate.ConnectedCompID == oPin.ConnectedCompID &&
                            candidate.ConnectedCompType == oPin.ConnectedCompType &&
                            candidate.ConnectedPinDen == oPin.ConnectedPinDen);
                    if (!valueMatchesInitialSnapshot)
                    {
                        continue;
                    }
                }

                try
                {
                    // Notify external observers before dispatching to the simulator.
                    ExternalDigitalInput?.Invoke(oModIO, oPin);
                    // Tells subscribers whether the input came from an initial snapshot, while
                    // ExternalDigitalInput receives no such flag.
                    ExternalDigitalInputWithSnapshot?.Invoke(
                        oModIO,
                        oPin,
                        e.IsInitialSnapshot);

                    // Continues after the external events have fired, so observers still see
                    // inputs while simulator routing is off.
                    if (!SimulatorInputRoutingEnabled)
                    {
                        continue;
                    }

                    // X-Plane receives initial-snapshot inputs as soon as they pass the filters
                    // above. FS2020 also needs pmdgDigitalSyncReady.
                    if (GartevoApplication == GartevoApp.XPL)
                    {
                        oModIO.ManageSimCardDigInputXP(oPin);
                    }
                    else if (GartevoApplication == GartevoApp.FS2020)
                    {
                        // Initial snapshots wait until digital synchronization is ready.
                        if (e.IsInitialSnapshot && !pmdgDigitalSyncReady)
                        {
                            // Skips the pin until SynchronizeDigitalInputsFS2020 has run. Live
                            // changes, where IsInitialSnapshot is false, are not held back.
                            continue;
                        }

                        if (e.IsInitialSnapshot)
                        {
                            // Called for every initial-snapshot pin just before its dispatch, not
                            // once per module.
                            oModIO.PrepareDigitalSynchronizationFS2020();
                        }

                        oModIO.ManageSimCardDigInputFS2020(oPin);
                    }
                }
                catch (Exception ex)
                {
                    ReportRoutingError(
                        $"Error routing simulator input {oModIO.Type}/{oPin.ConnectedCompID}",
                        ex);
                }
            }

            Check_DigInputs(oSC, e);
            }
            catch (Exception ex)
            {
                // Contain every SimCards change-processing failure at this background handler boundary.
                ReportRoutingError("Error processing SimCard digital inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(DigInputsChanged, sender, e, nameof(DigInputsChanged));
            }
        }

        /// <summary>
        /// Analog changes are routed per owner module rather than per pin. The Ethernet module
        /// handles its own analog inputs, and the finally block always forwards
        /// AnalogInputsChanged.
        /// </summary>
        private void OnAnalogInputsChanged(object sender, InputsEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
            if (e == null)
            {
                return;
            }

            SimCard oSC = SimCardsMger.Find(e.Den);
            if (oSC == null)
            {
                ReportRoutingError($"Analog input received for an unknown SimCard: {e.Den ?? "<null>"}");
                return;
            }

            if (!TryGetModuleOwner(oSC, out SimModPF rOwner))
            {
                return;
            }

            // A module of another plug-and-fly type for this owner is treated like a missing one.
            SimMod_SCEth oModIO = FindModPlugAndFly(rOwner) as SimMod_SCEth;
            if (oModIO == null)
            {
                ReportRoutingError($"Ethernet module not found for analog input owner {rOwner}");
                return;
            }

            // Fires before the simulator routing check, like the digital path.
            ExternalAnalogInput?.Invoke(oModIO);

            if (!SimulatorInputRoutingEnabled)
            {
                return;
            }

            if (GartevoApplication == GartevoApp.XPL)
            {
                oModIO.ManageSimCardAnalogInputXP();
            }
            else if (GartevoApplication == GartevoApp.FS2020)
            {
                oModIO.ManageSimCardAnalogInputFS2020();
            }
            }
            catch (Exception ex)
            {
                // Never allow one malformed analog event or module callback failure to escape the
                // SimCard polling path.
                ReportRoutingError("Error processing SimCard analog inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(AnalogInputsChanged, sender, e, nameof(AnalogInputsChanged));
            }
        }

        private void OnDaughterConfChanged(object sender, InputsEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(DaughterConfChanged, sender, e, nameof(DaughterConfChanged));
        }

        private void OnDigOutChanged(object sender, OutputEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(DigOutChanged, sender, e, nameof(DigOutChanged));
        }

        private void OnServoValChanged(object sender, ServoEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(ServoValChanged, sender, e, nameof(ServoValChanged));
        }

        /// <summary>
        /// Handles a mother connection. It validates the sender and owner, creates or refreshes the
        /// owner's module, and reconciles daughter wiring. It then requests a digital snapshot, and
        /// on X-Plane it ensures the CDU module exists. Every step runs inside try, and the finally
        /// block always forwards MotherConnected.
        /// </summary>
        private void OnMotherConnected(object sender, MotherEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
            if (!(sender is SimCardMother))
            {
                ReportRoutingError("Invalid MotherConnected event data");
                return;
            }

            SimCardMother oSC = sender as SimCardMother;

            if (oSC == null || e == null)
            {
                ReportRoutingError("Invalid MotherConnected event data");
                return;
            }

            SimModPF rOwner;
            // The owner comes from the event arguments, not from the card's Owner property.
            // Matching ignores case, and NONE or undeclared numeric values are rejected.
            if (!Enum.TryParse(e.Owner, true, out rOwner) ||
                rOwner == SimModPF.NONE ||
                !Enum.IsDefined(typeof(SimModPF), rOwner))
            {
                ReportRoutingError($"Invalid SimCard owner in MotherConnected: {e.Owner ?? "<null>"}");
                return;
            }

            // Returns the new module or the already published one. It returns null when
            // configuration, construction or wiring fails, or after dispose.
            SimMod_SCEth createdModule = AddModPF(rOwner, oSC);
            if (createdModule != null)
            {
                // Daughter boards may have connected before this module existed.
                ReconcileDaughterWiring(rOwner, oSC);
            }

            // Requested even when no module was obtained. The resulting digital-input event then
            // finds no module, and reports it, for each mapped pin.
            oSC.RequestDigitalInputSnapshot();

            // AddFMC returns the existing CDU on later calls, so repeated mother connections
            // create it only once.
            if (GartevoApplication == GartevoApp.XPL)
            {
                //Add CDU Emulator
                AddFMC(SimModPF.CDU);
            }
            }
            catch (Exception ex)
            {
                // Contain factory or event-subscriber failures instead of aborting the SimCards thread.
                ReportRoutingError("Error creating flight-simulator modules after SimCard connection", ex);
            }
            finally
            {
                // Other logic suscribed to this event may need it even if AddModPF did not create a module.
                InvokeHandlersSafely(MotherConnected, sender, e, nameof(MotherConnected));
            }
        }

        /// <summary>
        /// Rebuilds daughter wiring for boards already attached to the mother. It copies the list
        /// while holding a lock on the list object, then wires each daughter outside that lock.
        /// </summary>
        private void ReconcileDaughterWiring(SimModPF owner, SimCardMother mother)
        {
            if (mother?.DaughtersList == null)
            {
                return;
            }

            SimCardDaughter[] daughters;
            lock (mother.DaughtersList)
            {
                daughters = new List<SimCardDaughter>(mother.DaughtersList).ToArray();
            }

            foreach (SimCardDaughter daughter in daughters)
            {
                // UpdateModPF returns null only when disposed, when the mother denomination is
                // blank or when the module is missing. A failed schedule returns the module and is
                // reported inside UpdateModPF.
                if (daughter != null &&
                    UpdateModPF(owner, mother.Den, daughter) == null)
                {
                    ReportRoutingError(
                        $"Daughter wiring reconciliation deferred: owner={owner}, mother={mother.Den ?? "<null>"}, daughter={daughter.Den ?? daughter.ID.ToString()}");
                }
            }
        }

        /// <summary>
        /// Wires a newly connected daughter into its owner's module using the mother denomination
        /// from the event. The finally block always forwards DaughterConnected.
        /// </summary>
        private void OnDaughterConnected(object sender, DaughterEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            try
            {
            if (!(sender is SimCardDaughter))
            {
                ReportRoutingError("Invalid DaughterConnected event data");
                return;
            }

            SimCardDaughter oSC = sender as SimCardDaughter;

            if (oSC == null || e == null)
            {
                ReportRoutingError("Invalid DaughterConnected event data");
                return;
            }

            if (Enum.TryParse(e.Owner, true, out SimModPF rOwner) &&
                rOwner != SimModPF.NONE &&
                Enum.IsDefined(typeof(SimModPF), rOwner))
            {
                // Null here normally means the module does not exist yet. ReconcileDaughterWiring
                // retries when the mother's module is created or found.
                if (UpdateModPF(rOwner, e.SCMotherDen, oSC) == null)
                {
                    ReportRoutingError(
                        $"Daughter connected before simulator module was ready; wiring will be reconciled on MotherConnected. owner={rOwner}, mother={e.SCMotherDen ?? "<null>"}, daughter={oSC.Den ?? oSC.ID.ToString()}");
                }
            }
            else
            {
                ReportRoutingError($"Invalid SimCard owner in DaughterConnected: {e.Owner ?? "<null>"}");
            }
            }
            catch (Exception ex)
            {
                // A wiring failure must not propagate into the SimCards callback thread.
                ReportRoutingError("Error updating module after daughter-board connection", ex);
            }
            finally
            {
                InvokeHandlersSafely(DaughterConnected, sender, e, nameof(DaughterConnected));
            }
        }

        private void OnDaughterDisconnected(object sender, DaughterEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(DaughterDisconnected, sender, e, nameof(DaughterDisconnected));
        }

        /// <summary>
        /// Forwards data-ref changes from the CDU_Eth sub-modules that AddFMC subscribed.
        /// </summary>
        private void OnDataRefChanged(object sender, ModEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }

            InvokeHandlersSafely(DataRefChanged, sender, e, nameof(DataRefChanged));
        }

        #endregion

        #region "VIRTUAL COCKPIT MODULES METHODS"
        //Find Modules
        public SimMod_IDC FindIDCMod(SimModPF iEthModType, SimModType iIdcModType, ModLoc iLoc)
        {
            // Returns null when the owner has no published module or the module has no sub-module
            // of that type at that location.
            SimMod_PlugAndFly oModEth = FindModPlugAndFly(iEthModType);

            return oModEth?.FindMod_IDC(iIdcModType, iLoc);
        }
        
        /// <summary>
        /// Looks up a servo gauge by module type within the owner's module; null if either is
        /// missing.
        /// </summary>
        public Gauge_ByServo FindGauge(SimModPF iEthModType, SimModType iType)
        {
            SimMod_PlugAndFly oModEth = FindModPlugAndFly(iEthModType);

            return oModEth?.FindGauge(iType);
        }
        
        /// <summary>
        /// Same lookup, keyed by servo number.
        /// </summary>
        public Gauge_ByServo FindGauge(SimModPF iEthModType, ServoNo iID)
        {
            SimMod_PlugAndFly oModEth = FindModPlugAndFly(iEthModType);

            return oModEth?.FindGauge(iID);
        }
        
        /// <summary>
        /// Public wrapper over the locked lookup; the result can be removed from the list right
        /// after it is returned.
        /// </summary>
        public SimMod_PlugAndFly FindModPlugAndFly(SimModPF iEthModType)
        {
            return FindPlugFlyMod(iEthModType);
        }

        /// <summary>
        /// Pushes one iFly snapshot to every enabled sub-module and every gauge that report iFly
        /// support. It iterates a copy of the module list, and each call has its own try, so one
        /// failure does not stop the others.
        /// </summary>
        public void ReceiveIFlyData(SimDefinitions.IFly.IFlyData? snapshot)
        {
            if (disposedValue)
            {
                return;
            }

            List<SimMod_PlugAndFly> modules = GetPlugFlyModsSnapshot();
            foreach (SimMod_PlugAndFly module in modules)
            {
                foreach (SimMod_IDC idcModule in module.ModulesList)
                {
                    if (idcModule == null || !idcModule.Enabled || !idcModule.SupportsIFly)
                    {
                        continue;
                    }

                    try
                    {
                        idcModule.ReceiveIFlyData(snapshot);
                    }
                    catch (Exception ex)
                    {
                        // A module failure is reported but does not stop the other modules and
                        // gauges from receiving the same snapshot.
                        ReportRoutingError($"Error updating iFly module {idcModule.Type}/{idcModule.Location}", ex);
                    }
                }

                // Gauges are filtered only on SupportsIFly; there is no Enabled check as there is
                // for sub-modules.
                foreach (Gauge_ByServo gauge in module.GaugesList)
                {
                    if (gauge == null || !gauge.SupportsIFly)
                    {
                        continue;
                    }

                    try
                    {
                        gauge.ReceiveIFlyData(snapshot);
                    }
                    catch (Exception ex)
                    {
                        ReportRoutingError($"Error updating iFly gauge {gauge.Type}", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ready flag first, then asks each enabled sub-module to synchronize.
        /// Initial-snapshot pins arriving from now on are dispatched to FS2020. Nothing happens
        /// when disposed, not on FS2020, or when routing is off.
        /// </summary>
        public void SynchronizeDigitalInputsFS2020()
        {
            if (disposedValue || GartevoApplication != GartevoApp.FS2020 ||
                !SimulatorInputRoutingEnabled)
            {
                return;
            }

            pmdgDigitalSyncReady = true;

            foreach (SimMod_PlugAndFly module in GetPlugFlyModsSnapshot())
            {
                foreach (SimMod_IDC child in module.ModulesList)
                {
                    if (child != null && child.Enabled)
                    {
                        child.SynchronizeDigitalInputsFS2020();
                    }
                }
            }
        }

        /// <summary>
        /// No disposed check. After Dispose the list is empty, so only the flag changes.
        /// </summary>
        public void ResetDigitalSynchronizationFS2020()
        {
            // Initial snapshots are no longer sent to the simulator until the next synchronization.
            pmdgDigitalSyncReady = false;

            foreach (SimMod_PlugAndFly module in GetPlugFlyModsSnapshot())
            {
                foreach (SimMod_IDC child in module.ModulesList)
                {
                    child?.ResetDigitalSynchronizationFS2020();
                }
            }
        }

        /// <summary>
        /// Only Ethernet modules take part. Each call is wrapped, so one failing module is reported
        /// and the loop continues.
        /// </summary>
        public void SynchronizeAnalogInputsFS2020()
        {
            if (disposedValue || GartevoApplication != GartevoApp.FS2020)
            {
                return;
            }

            foreach (SimMod_PlugAndFly module in GetPlugFlyModsSnapshot())
            {
                if (module is SimMod_SCEth ethernet)
                {
                    try
                    {
                        ethernet.SynchronizeAnalogInputsFS2020();
                    }
                    catch (Exception ex)
                    {
                        // One failing module must not stop the remaining modules.
                        ReportRoutingError($"Error synchronizing FS2020 analog inputs for {ethernet.Module}", ex);
                    }
                }
            }
        }

        #endregion

        #region "COCKPIT SIMULATOR METHODS"
        //Methods
        public bool IsModEthConnected(SimModPF iEthModType)
        {
            // True as soon as a module is published for the owner, whatever the state of its
            // hardware link.
            return FindPlugFlyMod(iEthModType) != null;
        }
        
        /// <summary>
        /// Returns null when the owner has no module or its module is not an Ethernet module.
        /// </summary>
        public SimCardMother FindMotherByIndex(SimModPF iEthModType, int iIndex = 0)
        {
            return (FindPlugFlyMod(iEthModType) as SimMod_SCEth)?.FindSimCardMotherBoard(iIndex);
        }
        
        /// <summary>
        /// Parses the owner text the same way as TryGetModuleOwner, reporting and returning null
        /// for blank, unknown or NONE owners.
        /// </summary>
        public Component FindComponent(
            string sOwner,
            SimModType iModType,
            ModLoc iLoc,
            CompDen iID,
            CompType iCompType)
        {
            if (string.IsNullOrWhiteSpace(sOwner) ||
                !Enum.TryParse(sOwner, true, out SimModPF owner) ||
                owner == SimModPF.NONE ||
                !Enum.IsDefined(typeof(SimModPF), owner))
            {
                ReportRoutingError($"Invalid component owner: {sOwner ?? "<null>"}");
                return null;
            }

            SimMod_IDC oModIDC = FindIDCMod(owner, iModType, iLoc);

            return oModIDC?.FindComponent(iID, iCompType);
        }
        #endregion

        #region "OTHER METHODS"
        private void Check_AnalogInputs(SimCard oSC)
        {

            switch (oSC.ID)
            {
                case SimCardBoardID.MOTHER:
                    SimCardMother oSCMot = (SimCardMother)oSC;
                    double dPotVal = oSCMot.GetPotVal(0);
                    break;

                case SimCardBoardID.ANALOG:
                    AnalogInputsDaughter oDAnaBoard = (AnalogInputsDaughter)oSC;
                    break;

            }
        }

        private void Check_DigInputs(SimCard oSC, InputsEventArgs ev, int iPos = 0)
        {
        }

        /// <summary>
        /// Logs the owner, denomination, subscriber count and event kind before notifying. The
        /// mother board is passed as sender, and each subscriber failure is logged separately.
        /// </summary>
        private void RaiseAddEthMod(SimCardMother simCard, ModEventArgs args)
        {
            EventHandler<ModEventArgs> handlers = AddEthMod;
            int subscriberCount = handlers?.GetInvocationList().Length ?? 0;
            // A null args value marks the wiring-failure notification sent by AddModPF.
            string eventKind = args == null ? "WIRING_ERROR" : "MODULE_ADDED";
            InvokeLogHandlersSafely(
                this,
                new FsLogEventArgs($"AddEthMod: owner={simCard?.Owner ?? "<null>"}, den={simCard?.Den ?? "<null>"}, subscribers={subscriberCount}, event={eventKind}", false));

            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler<ModEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(simCard, args);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(
                        this,
                        new FsLogEventArgs($"CylaRix subscriber error in {nameof(AddEthMod)}: {ex.Message}", false));
                }
            }
        }
        
        /// <summary>
        /// Returns the Ethernet module for an owner, creating it if needed. If a module is already
        /// published, it refreshes the mother board and returns that module. Otherwise it reserves
        /// the owner, builds and publishes the module, then builds its wiring. The finally block
        /// releases the reservation and the candidate on any exception or early return.
        /// </summary>
        private SimMod_SCEth AddModPF(SimModPF iOwner, SimCardMother oSC)
        {
            if (oSC == null)
            {
                return null;
            }

            // False means another creator finished first or the instance is disposed. In both
            // cases no reservation is held, so nothing must be released here.
            if (!TryBeginModuleCreation(iOwner, out SimMod_PlugAndFly existingModule))
            {
                // The module already exists: refresh its mother board and rebuild the mother
                // wiring if the board object was replaced.
                if (existingModule is SimMod_SCEth existingEthernet)
                {
                    SimCardMother preservedMother = existingEthernet.FindSimCardMotherBoard(oSC.Den);
                    // True only when a board with the same denomination was already known and this
                    // is a different object, as after a reconnection.
                    bool replacedMother = preservedMother != null && !ReferenceEquals(preservedMother, oSC);

                    // Update the existing module's SimCard list before notifying subscribers.
                    existingEthernet.AddSimCardMotherBoard(ref oSC);

                    // The wiring schedule is rebuilt only for a replaced board object; a first or
                    // identical board skips it through short-circuit evaluation.
                    if (replacedMother && !existingEthernet.CreateMotherWiringSchedule())
                    {
                        ReportRoutingError(
                            $"Error rebuilding mother wiring after SimCard reconnection for simulator module {iOwner}");
                    }

                    // Subscribers are notified on reconnection too, not only when a module is
                    // created.
                    RaiseAddEthMod(oSC, new ModEventArgs(existingEthernet.Type, iOwner));
                }

                // Null when the existing module is not an Ethernet module, or when disposal made
                // the reservation fail with nothing published.
                return existingModule as SimMod_SCEth;
            }

            SimMod_SCEth oModEth = null;
            bool publishedCreatedModule = false;
            bool creationCompleted = false;
            try
            {
            // Returning here leaves creationCompleted false, so the finally block cancels the
            // reservation. DisposeModuleSafely ignores the null candidate.
            EthModCfg oEthCfg = ModulesCfg.Find(iOwner);
            if (oEthCfg == null)
            {
                ReportRoutingError($"Configuration not found for simulator module {iOwner}");
                return null;
            }

            // Only these five owners produce an Ethernet module. Any other owner, such as CDU,
            // returns null below and the reservation is cancelled.
            switch (iOwner)
            {
                case SimModPF.MCP:
                    // The X-Plane build passes the shared connector, while the other build uses
                    // the constructor without it.
                    oModEth = GartevoApplication == GartevoApp.XPL
                        ? new MCP(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE)
                        : new MCP(this, SimModel, oEthCfg, "", ModLoc.NONE);
                    break;
                case SimModPF.MIP:
                    oModEth = GartevoApplication == GartevoApp.XPL
                        ? new MIP(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE)
                        : new MIP(this, SimModel, oEthCfg, "", ModLoc.NONE);
                    break;
                case SimModPF.PEDESTAL:
                    oModEth = GartevoApplication == GartevoApp.XPL
                        ? new Pedestal(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE)
                        : new Pedestal(this, SimModel, oEthCfg, "", ModLoc.NONE);
                    break;
                case SimModPF.FWD_OVERHEAD:
                    oModEth = GartevoApplication == GartevoApp.XPL
                        ? new FWD_Overhead(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE)
                        : new FWD_Overhead(this, SimModel, oEthCfg, "", ModLoc.NONE);
                    break;
                case SimModPF.AFT_OVERHEAD:
                    oModEth = GartevoApplication == GartevoApp.XPL
                        ? new AFT_Overhead(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE)
                        : new AFT_Overhead(this, SimModel, oEthCfg, "", ModLoc.NONE);
                    break;
            }

            if (oModEth == null)
            {
                return null;
            }

                // Events are attached before the board, the sub-modules and the wiring are set up,
                // so log messages from those steps are forwarded.
                AttachModuleEvents(oModEth);
            oModEth.BaseplateVer = oEthCfg.BaseplateVer;
            oModEth.AddSimCardMotherBoard(ref oSC);
            if (GartevoApplication == GartevoApp.XPL)
            {
                oModEth.SetXP_Data(XplaneIP, XplanePort);
            }
            // Sub-modules are created before publishing, so input routing never sees a published
            // module without them.
            oModEth.AddIDC_Mods();

            // If the instance was disposed, or another module is listed for the owner, the
            // candidate is disposed inside PublishCreatedModule and the listed module, or null, is
            // returned.
            SimMod_SCEth publishedModule = PublishCreatedModule(iOwner, oModEth) as SimMod_SCEth;
                publishedCreatedModule = ReferenceEquals(publishedModule, oModEth);
                if (!publishedCreatedModule)
                {
                    CompleteModuleCreation(iOwner);
                    creationCompleted = true;
                    return publishedModule;
                }

                // On wiring failure the module is unlisted, disposed and its reservation
                // cancelled. Subscribers then get a null-args notification and null is returned.
                if (!oModEth.CreateMotherWiringSchedule())
                {
                    RemovePublishedModule(iOwner, oModEth);
                    publishedCreatedModule = false;
                    DisposeModuleSafely(oModEth);
                    oModEth = null;
                    CancelModuleCreation(iOwner);
                    creationCompleted = true;
                    RaiseAddEthMod(oSC, null);
                    ReportRoutingError(
                        $"Error creating wiring schedule for simulator module {iOwner}");
                    return null;
                }

                // The reservation is released before subscribers run. A subscriber that calls
                // AddModPF or AddFMC for the same owner on this thread would otherwise wait on its
                // own reservation.
                CompleteModuleCreation(iOwner);
                creationCompleted = true;
                RaiseAddEthMod(oSC, new ModEventArgs(oModEth.Type, iOwner));
                return oModEth;
            }
            finally
            {
                // Covers exceptions and early returns. A published candidate is unlisted first, so
                // the list never keeps a disposed module.
                if (!creationCompleted)
                {
                    if (publishedCreatedModule)
                    {
                        RemovePublishedModule(iOwner, oModEth);
                    }
                    CancelModuleCreation(iOwner);
                    DisposeModuleSafely(oModEth);
                }
            }
        }
        
        /// <summary>
        /// Creates the CDU module for X-Plane, or returns the one already published. Any other
        /// owner or application reserves, builds nothing, and returns null after the finally block
        /// cancels the reservation.
        /// </summary>
        public SimMod_Virtual AddFMC(SimModPF iOwner)
        {
            // Safe to call more than once: an existing module is returned.
            if (!TryBeginModuleCreation(iOwner, out SimMod_PlugAndFly existingModule))
            {
                return existingModule as SimMod_Virtual;
            }

            CDU oModEth = null;
            bool creationCompleted = false;
            try
            {
            //FMC/CDU
            if (iOwner == SimModPF.CDU && GartevoApplication == GartevoApp.XPL)
            {
                // The configuration is built here rather than looked up in ModulesCfg.
                EthModCfg oEthCfg = new EthModCfg("FMC/CDU", iOwner, ModLine.POINTS2, "VX");
                oModEth = new CDU(this, SimModel, oEthCfg, "", XPConnector, ModLoc.NONE);
            }

            if (oModEth == null)
            {
                return null;
            }

                AttachModuleEvents(oModEth);
                oModEth.AddIDC_Mods();
                foreach (SimMod_IDC oMod in oModEth.ModulesList)
                {
                    if (oMod is CDU_Eth oCduEth)
                    {
                        // Lets DataRefChanged subscribers receive data-ref changes from each
                        // CDU_Eth sub-module.
                        oCduEth.DataRefChanged += OnDataRefChanged;
                    }
                }

                // If disposal happened during construction, the candidate is disposed and null or
                // the listed module is returned. The reservation is completed in every case.
                SimMod_Virtual publishedModule = PublishCreatedModule(iOwner, oModEth) as SimMod_Virtual;
                    CompleteModuleCreation(iOwner);
                    creationCompleted = true;
                return publishedModule;
            }
            finally
            {
                if (!creationCompleted)
                {
                    CancelModuleCreation(iOwner);
                    DisposeModuleSafely(oModEth);
                }
            }
        }

        /// <summary>
        /// Does nothing when no CDU module is published.
        /// </summary>
        public void StartTcpServer()
        {
            (FindPlugFlyMod(SimModPF.CDU) as CDU)?.StartTcpServer();
        }

        /// <summary>
        /// Does nothing when no CDU module is published.
        /// </summary>
        public void StopTcpServer()
        {
            (FindPlugFlyMod(SimModPF.CDU) as CDU)?.StopTcpServer();
        }

        /// <summary>
        /// Builds the daughter wiring schedule on the owner's Ethernet module. It returns null only
        /// when disposed, when input is missing or when the module is absent. A failed or throwing
        /// schedule build is reported, and the module is still returned.
        /// </summary>
        private SimMod_SCEth UpdateModPF(SimModPF iOwner, string SMotherDen, SimCardDaughter oSC)
        {
            if (disposedValue || oSC == null || string.IsNullOrWhiteSpace(SMotherDen))
            {
                return null;
            }

            SimMod_SCEth oMod = FindModPlugAndFly(iOwner) as SimMod_SCEth;
            if (oMod == null)
            {
                return null;
            }

            try
            {
                if (!oMod.CreateDaughterWiringSchedule(SMotherDen, oSC.ID))
                {
                    ReportRoutingError(
                        $"Error creating daughter wiring schedule for {oMod.Denomination}, mother={SMotherDen}, daughter={oSC.ID}");
                }
            }
            catch (Exception ex)
            {
                // A module-specific wiring error must not terminate the SimCards thread.
                ReportRoutingError(
                    $"Exception creating daughter wiring schedule for {oMod.Denomination}, mother={SMotherDen}, daughter={oSC.ID}",
                    ex);
            }

            return oMod;
        }

        /// <summary>
        /// Parses with the invariant culture first, then the current one. Example: "1.5" parses
        /// invariantly. "1,5" fails there because NumberStyles.Float does not allow group
        /// separators, and it then parses as 1.5 under a comma-decimal culture. The value is
        /// narrowed to float and passed to every module.
        /// </summary>
        public void SetPower(PMDG_NG3_SimVar miField, string sVal, List<PmdgData> oListVars2)
        {
            if (!double.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out double dVal) &&
                !double.TryParse(sVal, NumberStyles.Float, CultureInfo.CurrentCulture, out dVal))
            {
                // Goes through OnLogMessage, so the message is dropped when the instance is
                // disposed.
                OnLogMessage(
                    this,
                    new FsLogEventArgs($"Invalid PMDG electrical bus value {miField}: '{sVal}'", false));
                return;
            }

            float value = (float)dVal;

            // Iterates a snapshot, so modules published or removed meanwhile do not disturb the
            // loop.
            foreach (var mod in PlugFlyModsList)
            {
                mod?.SetModPowerSC(miField, value, oListVars2);
            }
        }

        /// <summary>
        /// Runs on the current snapshot with no application or disposed check; after Dispose the
        /// list is empty.
        /// </summary>
        public void ResetHardwareStateFS2020()
        {
            foreach (var module in PlugFlyModsList)
            {
                module?.ResetHardwareStateFS2020();
            }
        }
        #endregion
    }
}
