/*
 * Connects SimCard hardware events to simulator modules and keeps a registry of those modules,
 * holding at most one per SimModPF owner. When a mother board connects, AddModPF creates or reuses
 * the owner's module: it reserves the owner, builds the module fully, publishes it to the list and
 * only then schedules wiring, while daughter connections schedule their own wiring on the
 * published module. Input events resolve the owner and its IDC module and push the change to the
 * X-Plane or FS2020 handlers. One lock guards all registry state and also serves as a monitor, so
 * concurrent creators of the same owner and Dispose wait for in-flight creation. Each handled
 * event is then relayed to this class's own subscribers, one handler at a time.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using GartevoComponents;
using GartevoComponents.ENUMs;
using GartevoComponents.EVENTs;
using VelneRex.Events;
using VelneRex.Modules;
using VelneRex.Modules.AOVER;
using VelneRex.Modules.CDU;
using VelneRex.Modules.FOVER;
using VelneRex.Modules.MCP;
using VelneRex.Modules.MIP;
using VelneRex.Modules.Pedestal;
using VelneRex.Modules.Virtual;
using VelneRex.XP_Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using XPGartevoConnector;

namespace VelneRex
{
    // Top-level manager. Owns module creation, SimConnect/XPlane callback routing, and
    // SimCard-to-mod wiring.
    public class CylaRix : IDisposable
    {
        /// <summary>
        /// Set once, under moPlugFlyModsSync, by Dispose. Once true, no new reservation or
        /// publication succeeds, and creators waiting on the monitor stop waiting.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Guards the module list, the creation set and disposedValue. It is also the monitor for
        /// Wait/PulseAll, so every state change that a waiter depends on must pulse while holding
        /// it.
        /// </summary>
        private readonly object moPlugFlyModsSync = new object();
        /// <summary>
        /// Published modules, at most one per SimModPF key. TryBeginModuleCreation and
        /// PublishCreatedModule together keep this invariant. Read it only through a lock or a
        /// snapshot.
        /// </summary>
        private readonly List<SimMod_PlugAndFly> mlPlugFlyModsList = new List<SimMod_PlugAndFly>();
        /// <summary>
        /// Owners whose module is currently being built. An entry stays here from
        /// TryBeginModuleCreation until CompleteModuleCreation or CancelModuleCreation removes it,
        /// and other creators of the same key block until then.
        /// </summary>
        private readonly HashSet<SimModPF> mlPlugFlyModsBeingCreated = new HashSet<SimModPF>();
        #region Properties
        /// <summary>
        /// Raised by RaiseAddEthMod with the mother SimCard as sender. A null ModEventArgs signals
        /// that wiring scheduling failed.
        /// </summary>
        public event EventHandler<ModEventArgs> AddEthMod;
        public event EventHandler SimMod_RaspberryAdded_Event;
        public event EventHandler ModuleChangesEvent;
        public event EventHandler ComponentChangesEvent;                    // Dispatcher Event for components state change                                                                     
        public event EventHandler NewItemAddedEvent;
        public event EventHandler SimModEthInputsChanged_Event;             // Dispatcher Event for SimMod external inputs changed state
        //GAUGES
        public event EventHandler DataRefChanged;

        //FS_SimCards
        public event EventHandler<MotherEventArgs> MotherConnected;
        /// <summary>
        /// The SimCard events below are re-raised from the matching SimCardsMger handlers after any
        /// routing work. They are raised from the finally block, so subscribers get them even when
        /// routing fails or returns early.
        /// </summary>
        public event EventHandler<InputsEventArgs> AllInputsChanged;
        public event EventHandler<InputsEventArgs> DigInputsChanged;
        public event EventHandler<InputsEventArgs> AnalogInputsChanged;
        public event EventHandler<InputsEventArgs> DaughterConfChanged;
        public event EventHandler<OutputEventArgs> DigOutChanged;
        public event EventHandler<ServoEventArgs> ServoValChanged;
        public event EventHandler<DaughterEventArgs> DaughterConnected;
        public event EventHandler<DaughterEventArgs> DaughterDisconnected;        

        /// <summary>
        /// Carries both relayed SimCardsMger and module log messages and the routing and subscriber
        /// errors reported by this class.
        /// </summary>
        public event EventHandler<FsLogEventArgs> LogMessage;        

        /// <summary>
        /// Relayed from each created module through OnPmdgEvt and OnSimConnectEvt.
        /// </summary>
        public event EventHandler<PmdgEvtArgs> PmdgEvt;
        public event EventHandler<SimConnectEvtArgs> SimConnectEvt;

        /// <summary>
        /// Set only by the four-argument constructor. Dispose clears it and then disposes the old
        /// instance, so after disposal this reads null.
        /// </summary>
        public XPlaneConnector XPConnector { get; private set; }
        public string XplaneIP { get; set; }
        public int XplanePort { get; set; }          

        /// <summary>
        /// Returns a fresh copy on every read. Adding to or removing from the returned list does
        /// not change the registry, and iterating it never holds the lock.
        /// </summary>
        public List<SimMod_PlugAndFly> PlugFlyModsList => GetPlugFlyModsSnapshot();

        public Aircraft SimModel { get; set; } 
        public bool IsConnected { get; set; } 
        public GartevoApp GartevoApplication { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the X-Plane connection from the given endpoint and subscribes to the SimCardsMger
        /// events. Dispose removes each of these subscriptions again.
        /// </summary>
        public CylaRix(GartevoApp iApp, Aircraft iSimMod, string sIP, int iPort)
        {
            GartevoApplication = iApp;
            SimModel = iSimMod;

            this.XplaneIP = sIP;
            this.XplanePort = iPort;

            // This connector is passed to every X-Plane module constructor in AddModPF and AddFMC.
            this.XPConnector = new XPlaneConnector("CylaRix", sIP, iPort);

            SimCardsMger.MotherConnected += new EventHandler<MotherEventArgs>(OnMotherConnected);
            SimCardsMger.DaughterConnected += new EventHandler<DaughterEventArgs>(OnDaughterConnected);
            SimCardsMger.DaughterDisconnected += new EventHandler<DaughterEventArgs>(OnDaughterDisconnected);

            SimCardsMger.AllInputsChanged += new EventHandler<InputsEventArgs>(OnAllInputsChanged);
            SimCardsMger.DigInputsChanged += new EventHandler<InputsEventArgs>(OnDigInputsChanged);
            SimCardsMger.AnalogInputsChanged += new EventHandler<InputsEventArgs>(OnAnalogInputsChanged);

            SimCardsMger.DaughterConfChanged += new EventHandler<InputsEventArgs>(OnDaughterConfChanged);

            SimCardsMger.LogMessage += new EventHandler<FsLogEventArgs>(OnLogMessage);
        }

        /// <summary>
        /// Leaves XPConnector, XplaneIP and XplanePort unset. It subscribes to the same
        /// SimCardsMger events as the other constructor except AllInputsChanged.
        /// </summary>
        public CylaRix(GartevoApp iApp, Aircraft iSimMod)
        {
            GartevoApplication = iApp;
            SimModel = iSimMod;
            SimCardsMger.MotherConnected += new EventHandler<MotherEventArgs>(OnMotherConnected);
            SimCardsMger.DaughterConnected += new EventHandler<DaughterEventArgs>(OnDaughterConnected);
            SimCardsMger.DaughterDisconnected += new EventHandler<DaughterEventArgs>(OnDaughterDisconnected);

            SimCardsMger.DigInputsChanged += new EventHandler<InputsEventArgs>(OnDigInputsChanged);
            SimCardsMger.AnalogInputsChanged += new EventHandler<InputsEventArgs>(OnAnalogInputsChanged);

            SimCardsMger.DaughterConfChanged += new EventHandler<InputsEventArgs>(OnDaughterConfChanged);

            SimCardsMger.LogMessage += new EventHandler<FsLogEventArgs>(OnLogMessage);
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Runs in three phases: mark disposed and drain in-flight creations under the lock, then
        /// unsubscribe, then dispose the captured modules and connector outside the lock. Module
        /// Dispose calls therefore never run while the lock is held. It waits for the creation set
        /// to empty, so it must not be called from a thread that is itself between
        /// TryBeginModuleCreation and Complete/CancelModuleCreation.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            List<SimMod_PlugAndFly> modules;
            XPlaneConnector connector;
            lock (moPlugFlyModsSync)
            {
                // A second Dispose call returns here, so the modules and connector are disposed
                // only once.
                if (disposedValue)
                    return;

                disposedValue = true;
                // Wakes creators blocked in TryBeginModuleCreation. They see disposedValue and
                // return false instead of waiting for a reservation.
                Monitor.PulseAll(moPlugFlyModsSync);

                // Waits until every in-flight AddModPF/AddFMC has completed or cancelled. Because
                // disposedValue is set, each of them ends by disposing its candidate in
                // PublishCreatedModule, so no module is added after the list is captured below.
                while (mlPlugFlyModsBeingCreated.Count > 0)
                {
                    Monitor.Wait(moPlugFlyModsSync);
                }

                modules = new List<SimMod_PlugAndFly>(mlPlugFlyModsList);
                mlPlugFlyModsList.Clear();
                connector = XPConnector;
                XPConnector = null;
            }

            // Removing a handler that is not subscribed is a no-op. Delegate equality compares
            // target and method, so these fresh delegates match the ones added in the
            // constructors.
            SimCardsMger.MotherConnected -= new EventHandler<MotherEventArgs>(OnMotherConnected);
            SimCardsMger.DaughterConnected -= new EventHandler<DaughterEventArgs>(OnDaughterConnected);
            SimCardsMger.DaughterDisconnected -= new EventHandler<DaughterEventArgs>(OnDaughterDisconnected);
            SimCardsMger.AllInputsChanged -= new EventHandler<InputsEventArgs>(OnAllInputsChanged);
            SimCardsMger.DigInputsChanged -= new EventHandler<InputsEventArgs>(OnDigInputsChanged);
            SimCardsMger.AnalogInputsChanged -= new EventHandler<InputsEventArgs>(OnAnalogInputsChanged);
            SimCardsMger.DaughterConfChanged -= new EventHandler<InputsEventArgs>(OnDaughterConfChanged);
            SimCardsMger.LogMessage -= new EventHandler<FsLogEventArgs>(OnLogMessage);

            foreach (SimMod_PlugAndFly module in modules)
            {
                DisposeModuleSafely(module);
            }

            connector?.Dispose();
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies under the lock, so callers can enumerate while other threads publish or remove
        /// modules.
        /// </summary>
        private List<SimMod_PlugAndFly> GetPlugFlyModsSnapshot()
        {
            lock (moPlugFlyModsSync)
            {
                return new List<SimMod_PlugAndFly>(mlPlugFlyModsList);
            }
        }

        /// <summary>
        /// Matches on the module's Module key and returns null when no module for that owner is
        /// published.
        /// </summary>
        private SimMod_PlugAndFly FindPlugFlyMod(SimModPF module)
        {
            lock (moPlugFlyModsSync)
            {
                return mlPlugFlyModsList.Find(item => item.Module == module);
            }
        }

        /// <summary>
        /// Reserves the owner for creation. It first waits while another thread holds the
        /// reservation, then re-checks the list. For example, two MotherConnected callbacks for
        /// FCP: the second blocks here until the first completes, then finds the published FCP
        /// module and returns false with it as existingModule. After disposal it returns false, and
        /// existingModule may be null.
        /// </summary>
        private bool TryBeginModuleCreation(SimModPF module, out SimMod_PlugAndFly existingModule)
        {
            lock (moPlugFlyModsSync)
            {
                // This is a loop rather than a single wait because PulseAll wakes every waiter
                // whatever key changed, so each waiter must re-test its own key.
                while (!disposedValue && mlPlugFlyModsBeingCreated.Contains(module))
                {
                    Monitor.Wait(moPlugFlyModsSync);
                }

                existingModule = mlPlugFlyModsList.Find(item => item.Module == module);
                if (disposedValue || existingModule != null)
                    return false;

                mlPlugFlyModsBeingCreated.Add(module);
                return true;
            }
        }

        /// <summary>
        /// Adds the candidate only if the registry is still open and holds no module for the key.
        /// Otherwise it disposes the candidate outside the lock and returns whatever is registered,
        /// which is null after disposal. Callers compare the result with their candidate by
        /// reference to learn whether theirs was published.
        /// </summary>
        private SimMod_PlugAndFly PublishCreatedModule(SimModPF module, SimMod_PlugAndFly candidate)
        {
            SimMod_PlugAndFly publishedModule;
            bool ownedByAnotherInstance;
            lock (moPlugFlyModsSync)
            {
                publishedModule = mlPlugFlyModsList.Find(item => item.Module == module);
                if (!disposedValue && publishedModule == null && candidate != null)
                {
                    mlPlugFlyModsList.Add(candidate);
                    publishedModule = candidate;
                }

                // True whenever a non-null candidate was not the one registered, including the
                // disposed case where publishedModule is null.
                ownedByAnotherInstance = candidate != null && !ReferenceEquals(publishedModule, candidate);
            }

            if (ownedByAnotherInstance)
            {
                DisposeModuleSafely(candidate);
            }

            return publishedModule;
        }

        /// <summary>
        /// Releases the reservation after a successful or superseded creation and wakes all
        /// waiters. They then find the published module, or none, in TryBeginModuleCreation.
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
        /// Same release as CompleteModuleCreation, used on failure paths. Waiters that find no
        /// module may then reserve the owner and try creating it themselves.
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
        /// Removes the candidate only if it is still the entry registered for the key, so a module
        /// that a later creator published under the same owner is never withdrawn by mistake.
        /// </summary>
        private bool RemovePublishedModule(SimModPF module, SimMod_PlugAndFly candidate)
        {
            lock (moPlugFlyModsSync)
            {
                if (!ReferenceEquals(mlPlugFlyModsList.Find(item => item.Module == module), candidate))
                    return false;

                return mlPlugFlyModsList.Remove(candidate);
            }
        }

        /// <summary>
        /// Exceptions from a module's Dispose are caught and dropped, so one failing module does
        /// not stop Dispose or a creation rollback from finishing.
        /// </summary>
        private static void DisposeModuleSafely(SimMod_PlugAndFly module)
        {
            if (module == null)
                return;

            try
            {
                module.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes a local copy of the delegate and calls each subscriber separately. A throwing
        /// subscriber does not stop the others, and its exception is dropped rather than logged,
        /// because logging would go back through this same method.
        /// </summary>
        private void InvokeLogHandlersSafely(object sender, FsLogEventArgs e)
        {
            var handlers = LogMessage;
            if (handlers == null)
                return;

            foreach (EventHandler<FsLogEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception)
                {
                    // A UI subscriber must never crash the manager or IOCore callback thread.
                }
            }
        }

        /// <summary>
        /// Calls each subscriber in its own try block, so one failure does not skip the rest. The
        /// failure is reported through LogMessage, tagged with eventName.
        /// </summary>
        private void InvokeHandlersSafely<T>(EventHandler<T> handlers, object sender, T e, string eventName) where T : EventArgs
        {
            if (handlers == null)
                return;

            foreach (EventHandler<T> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(this, new FsLogEventArgs(
                        "CylaRix subscriber error in " + eventName + ": " + ex.Message, false));
                }
            }
        }

        /// <summary>
        /// Non-generic form of the method above, for plain EventHandler events such as
        /// ComponentChangesEvent.
        /// </summary>
        private void InvokeHandlersSafely(EventHandler handlers, object sender, EventArgs e, string eventName)
        {
            if (handlers == null)
                return;

            foreach (EventHandler handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(this, new FsLogEventArgs(
                        "CylaRix subscriber error in " + eventName + ": " + ex.Message, false));
                }
            }
        }

        /// <summary>
        /// Appends the exception message when one is given and sends the text to LogMessage.
        /// </summary>
        private void ReportRoutingError(string message, Exception ex = null)
        {
            string text = ex == null ? message : message + ": " + ex.Message;
            InvokeLogHandlersSafely(this, new FsLogEventArgs(text, false));
        }

        /// <summary>
        /// A daughter card takes its owner from its mother board. When the daughter has no mother,
        /// ownerText becomes null and the card is rejected. Parsing ignores case, so "fcp" yields
        /// FCP. Enum.TryParse also accepts numeric text such as "99", which is why the IsDefined
        /// check follows, and the default value is rejected as meaning no owner.
        /// </summary>
        private bool TryGetModuleOwner(SimCard simCard, out SimModPF owner)
        {
            owner = default(SimModPF);
            if (simCard == null)
                return false;

            string ownerText = simCard.Owner;
            if (simCard is SimCardDaughter daughter)
            {
                ownerText = daughter.GetMotherBoard?.Owner;
            }

            if (string.IsNullOrWhiteSpace(ownerText) ||
                !Enum.TryParse(ownerText, true, out owner) ||
                owner == default(SimModPF) ||
                !Enum.IsDefined(typeof(SimModPF), owner))
            {
                ReportRoutingError("SimCard " + (simCard.Den ?? "<unknown>") +
                    " has an invalid module owner: " + (ownerText ?? "<null>"));
                // Resets owner so that a failed call never exposes a value that parsed but failed
                // validation.
                owner = default(SimModPF);
                return false;
            }

            return true;
        }

        private void OnLogMessage(object sender, FsLogEventArgs e)
        {
            InvokeLogHandlersSafely(sender, e);
        }

        private void OnPmdgEvt(object sender, PmdgEvtArgs e)
        {
            InvokeHandlersSafely(PmdgEvt, sender, e, "PmdgEvt");
        }

        private void OnSimConnectEvt(object sender, SimConnectEvtArgs e)
        {
            InvokeHandlersSafely(SimConnectEvt, sender, e, "SimConnectEvt");
        }

        /// <summary>
        /// A null EventArgs becomes EventArgs.Empty before relaying, so subscribers always get a
        /// non-null argument.
        /// </summary>
        private void ComponentStateChangeHandler(object sender, System.EventArgs e)
        {
            InvokeHandlersSafely(ComponentChangesEvent, sender, e ?? System.EventArgs.Empty, "ComponentChangesEvent");
        }

        #region SimCards Functions
        /// <summary>
        /// Looks up the card by e.Den and works only with mother boards; for any other card type
        /// the cast yields null and nothing is processed. The event is relayed in finally whatever
        /// happened.
        /// </summary>
        private void OnAllInputsChanged(object sender, InputsEventArgs e)
        {
            try
            {
                SimCardMother oSC = (e == null) ? null : SimCardsMger.Find(e.Den) as SimCardMother;
                if (oSC != null)
                {
                    Check_SCAllInputs(oSC);
                }
            }
            catch (Exception ex)
            {
                this.ReportRoutingError("Error processing all SimCard inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(AllInputsChanged, sender, e, "AllInputsChanged");
            }
        }
        // Placeholder for mother-board aggregate handling; per-pin routing remains below.
        private void Check_SCAllInputs(SimCardMother oSC)
        {
        }

        // Digital input changed on a SimCard. Update only COMP with the same pin metadata,
        // then ask the owner module to route the already-updated component to the simulator.
        private void OnDigInputsChanged(object sender, InputsEventArgs e)
        {
            // The early returns below still run the finally block, so DigInputsChanged subscribers
            // get every event, even unroutable ones.
            try
            {
                if (e == null || e.GetChangedInputs == null || e.GetChangedInputs.Count == 0)
                    return;

                // Resolved again from SimCardsMger by name, so an event for a card the manager no
                // longer knows is reported and not routed.
                SimCard daughter = SimCardsMger.Find(e.Den);
                if (daughter == null)
                {
                    ReportRoutingError("Digital input received for an unknown SimCard: " + (e.Den ?? "<null>"));
                    return;
                }

                if (!TryGetModuleOwner(daughter, out SimModPF owner))
                    return;

                // Iterates a copy, so the event's list can change during routing without breaking
                // the enumeration.
                foreach (DigInput din in new List<DigInput>(e.GetChangedInputs))
                {
                    BoardPin pin = din?.SC_Pin;
                    // A pin whose ConnectedModType is the default value has no module mapping and
                    // is skipped without a report.
                    if (pin == null || pin.ConnectedModType == default(SimModType))
                        continue;

                    SimModType moduleType = pin.ConnectedModType;
                    ModLoc moduleLocation = pin.ConnectedModLoc;
                    // The mapping comes from board data, so an out-of-range enum value is reported
                    // per pin instead of being looked up.
                    if (!Enum.IsDefined(typeof(SimModType), moduleType) || !Enum.IsDefined(typeof(ModLoc), moduleLocation))
                    {
                        ReportRoutingError("Invalid digital-input mapping in SimCard " + daughter.Den +
                            ", pin " + pin.PinNo);
                        continue;
                    }

                    // Looks inside the card owner's plug-and-fly module, so the same module type
                    // and location under a different owner routes elsewhere.
                    SimMod_IDC module = FindIDCMod(owner, moduleType, moduleLocation);
                    if (module == null)
                    {
                        ReportRoutingError("Mapped module not found for SimCard " + daughter.Den +
                            ", pin " + pin.PinNo + ", module " + moduleType + "/" + moduleLocation);
                        continue;
                    }

                    // Each pin has its own try block, so one failing pin is reported and the
                    // remaining pins are still routed.
                    try
                    {
                        // The component state is updated first, so the simulator-specific handler
                        // reads the new state. For any application other than X-Plane 11 and
                        // FS2020, only this update happens.
                        module.UpdateCompState(din);
                        if (GartevoApplication == GartevoApp.XPlane11)
                            module.ManageSimCardDigInputXP(pin);
                        else if (GartevoApplication == GartevoApp.FS2020)
                            module.ManageSimCardDigInputFS2020(pin);
                    }
                    catch (Exception ex)
                    {
                        ReportRoutingError("Error routing digital input from " + daughter.Den +
                            ", pin " + pin.PinNo + " to " + moduleType + "/" + moduleLocation, ex);
                    }
                }

                // Runs after all pins have been routed.
                Check_DigInputs(daughter, e);
            }
            catch (Exception ex)
            {
                this.ReportRoutingError("Error processing SimCard digital inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(DigInputsChanged, sender, e, "DigInputsChanged");
            }
        }

        // Analog inputs are delivered per SimCard; resolve the owner so its Ethernet module handles them.
        private void OnAnalogInputsChanged(object sender, InputsEventArgs e)
        {
            // No input data is passed on. The call only tells the owner's Ethernet module to
            // handle analog input for the current application.
            try
            {
                if (e == null) return;
                SimCard daughter = SimCardsMger.Find(e.Den);
                if (daughter == null)
                {
                    ReportRoutingError("Analog input received for an unknown SimCard: " + (e.Den ?? "<null>"));
                    return;
                }

                if (!TryGetModuleOwner(daughter, out SimModPF owner))
                    return;

                // The "as" cast yields null for a module that is not a SimMod_SCEth, such as the
                // FMC virtual module. That case is reported like a missing module.
                SimMod_SCEth oEth = FindModPlugAndFly(owner) as SimMod_SCEth;
                if (oEth == null)
                {
                    ReportRoutingError("Ethernet module not found for analog input owner " + owner);
                    return;
                }

                if (GartevoApplication == GartevoApp.XPlane11)
                    oEth.ManageSimCardAnalogInputXP();
                else if (GartevoApplication == GartevoApp.FS2020)
                    oEth.ManageSimCardAnalogInputFS2020();
            }
            catch (Exception ex)
            {
                this.ReportRoutingError("Error processing SimCard analog inputs", ex);
            }
            finally
            {
                InvokeHandlersSafely(AnalogInputsChanged, sender, e, "AnalogInputsChanged");
            }
        }

        private void OnDaughterConfChanged(object sender, InputsEventArgs e)
        {
            InvokeHandlersSafely(DaughterConfChanged, sender, e, "DaughterConfChanged");
        }

        /// <summary>
        /// The sender must be the connecting mother card, and the owner comes from the event rather
        /// than from the card. On success, the owner's module is created or reused, daughters
        /// already listed on the mother are wired, and the FMC module is ensured.
        /// </summary>
        private void OnMotherConnected(object sender, MotherEventArgs e)
        {
            try
            {
                SimCardMother oSC = sender as SimCardMother;
                if (oSC == null || e == null)
                {
                    ReportRoutingError("Invalid MotherConnected event data");
                    return;
                }

                // Same validation as TryGetModuleOwner: case-insensitive parse, then rejection of
                // the default and undefined values.
                if (!Enum.TryParse(e.Owner, true, out SimModPF owner) ||
                    owner == default(SimModPF) ||
                    !Enum.IsDefined(typeof(SimModPF), owner))
                {
                    ReportRoutingError("Invalid SimCard owner in MotherConnected: " + (e.Owner ?? "<null>"));
                    return;
                }

                // AddModPF returns the new or existing module, or null on failure or after
                // disposal. Reconciliation needs a published module, so it is skipped on null.
                if (AddModPF(owner, oSC) != null)
                {
                    ReconcileDaughterWiring(owner, oSC);
                }

                // This call is made on every mother connection. After the first success,
                // TryBeginModuleCreation finds the existing FMC and returns it, and for
                // non-X-Plane apps it creates nothing.
                AddFMC(SimModPF.FMC);  // Create the managed module if needed.
            }
            catch (Exception ex)
            {
                ReportRoutingError("Error creating flight-simulator modules after SimCard connection", ex);
            }
            finally
            {
                InvokeHandlersSafely(MotherConnected, sender, e, "MotherConnected");
            }
        }

        /// <summary>
        /// Schedules wiring for each daughter the mother already lists. This covers daughters whose
        /// DaughterConnected callback arrived before the module was published.
        /// </summary>
        private void ReconcileDaughterWiring(SimModPF owner, SimCardMother mother)
        {
            if (mother?.DaughtersList == null)
                return;

            SimCardDaughter[] daughters;
            // The daughters are copied while holding the list's lock, and UpdateModPF runs on the
            // copy outside it, so the lock is not held during wiring calls.
            lock (mother.DaughtersList)
            {
                daughters = new List<SimCardDaughter>(mother.DaughtersList).ToArray();
            }

            foreach (SimCardDaughter daughter in daughters)
            {
                if (daughter == null)
                    continue;

                // Returns null only when no module is published for the owner, for example after
                // Dispose has cleared the registry.
                if (UpdateModPF(owner, mother.Den, daughter) == null)
                {
                    ReportRoutingError("Daughter wiring reconciliation deferred: owner=" + owner +
                        ", mother=" + (mother.Den ?? "<null>") + ", daughter=" + (daughter.Den ?? daughter.ID.ToString()));
                }
            }
        }

        // Daughter link setup runs on SimCard sender callbacks.
        private void OnDaughterConnected(object sender, DaughterEventArgs e)
        {
            try
            {
                // If the owner's module is not published yet, UpdateModPF returns null. The
                // daughter is then only logged, and its wiring is picked up by
                // ReconcileDaughterWiring when the mother connects.
                SimCardDaughter oSC = sender as SimCardDaughter;
                if (oSC == null || e == null)
                {
                    ReportRoutingError("Invalid DaughterConnected event data");
                    return;
                }

                if (Enum.TryParse(e.Owner, true, out SimModPF owner) &&
                    owner != default(SimModPF) &&
                    Enum.IsDefined(typeof(SimModPF), owner))
                {
                    if (UpdateModPF(owner, e.SCMotherDen, oSC) == null)
                    {
                        ReportRoutingError("Daughter connected before simulator module was ready; wiring " +
                            "will be reconciled on MotherConnected. owner=" + owner +
                            ", mother=" + (e.SCMotherDen ?? "<null>") + ", daughter=" + (oSC.Den ?? oSC.ID.ToString()));
                    }
                }
                else
                {
                    ReportRoutingError("Invalid SimCard owner in DaughterConnected: " + (e.Owner ?? "<null>"));
                }
            }
            catch (Exception ex)
            {
                this.ReportRoutingError("Error updating module after daughter-board connection", ex);
            }
            finally
            {
                InvokeHandlersSafely(DaughterConnected, sender, e, "DaughterConnected");
            }
        }

        private void OnDaughterDisconnected(object sender, DaughterEventArgs e)
        {
            InvokeHandlersSafely(DaughterDisconnected, sender, e, "DaughterDisconnected");
        }
        #endregion

        private  void OnDataRefChanged(object sender, ModEventArgs e)
        {
            InvokeHandlersSafely(DataRefChanged, sender, e, "DataRefChanged");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Two-level lookup: the owner's plug-and-fly module, then the IDC module by type and
        /// location. Returns null if either level is missing.
        /// </summary>
        public SimMod_IDC FindIDCMod(SimModPF iEthModType, SimModType iIdcModType, ModLoc iLoc)
        {
            return FindPlugFlyMod(iEthModType)?.FindMod_IDC(iIdcModType, iLoc);
        }

        public Gauges.Gauge_ByServo FindGauge(SimModPF iEthModType, SimModType iType)
        {
            return FindPlugFlyMod(iEthModType)?.FindGauge(iType);
        }

        public Gauges.Gauge_ByServo FindGauge(SimModPF iEthModType, ServoNo iID)
        {
            return FindPlugFlyMod(iEthModType)?.FindGauge(iID);
        }

        public SimMod_PlugAndFly FindModPlugAndFly(SimModPF iEthModType)
        {
            return FindPlugFlyMod(iEthModType);
        }

        /// <summary>
        /// Only means a module is registered for the owner. Registration happens in AddModPF before
        /// the wiring schedule is checked, so a module that is later withdrawn is reported as
        /// connected for that short window.
        /// </summary>
        public bool IsModEthConnected (SimModPF iEthModType)
        {
            return FindPlugFlyMod(iEthModType) != null;            
        }

        /// <summary>
        /// Returns null for owners whose module is not a SimMod_SCEth, such as FMC.
        /// </summary>
        public SimCardMother FindMotherByIndex(SimModPF iEthModType, int iIndex = 0)
        {
            return (FindPlugFlyMod(iEthModType) as SimMod_SCEth)?.FindSimCardMotherBoard(iIndex);
        }
        
        /// <summary>
        /// Enum.Parse is case-sensitive and throws for null, empty or unknown owner text, unlike
        /// the validated parsing used in the event handlers.
        /// </summary>
        public Component FindComponent(string sOwner, SimModType iModType, ModLoc iLoc, CompDen iID, CompType iCompType)
        {
            SimMod_IDC oMod = FindIDCMod((SimModPF)Enum.Parse(typeof(SimModPF), sOwner), iModType, iLoc);
            return oMod?.FindComponent(iID, iCompType);
        }
        #endregion

        #region Not_in_use
        private void Check_AnalogInputs(SimCard oSC) 
        {
            switch (oSC.ID) 
            {
                case SimCardBoardID.pnlMCP: 
                    SimCardMother oPnlMCP = (SimCardMother)oSC;
                    break;
            }
        }

        private void Check_DigInputs(SimCard oSC, InputsEventArgs ev, int iPos = 0)
        { 
        }

        /// <summary>
        /// Writes a diagnostic line with the subscriber count first, and labels a null args as
        /// WIRING_ERROR. It then calls each subscriber with the SimCard as sender, catching and
        /// logging each subscriber's exception.
        /// </summary>
        private void RaiseAddEthMod(SimCardMother simCard, ModEventArgs args)
        {
            EventHandler<ModEventArgs> handlers = AddEthMod;
            int subscriberCount = handlers == null ? 0 : handlers.GetInvocationList().Length;
            InvokeLogHandlersSafely(this, new FsLogEventArgs(
                "AddEthMod: owner=" + (simCard?.Owner ?? "<null>") +
                ", den=" + (simCard?.Den ?? "<null>") +
                ", subscribers=" + subscriberCount +
                ", event=" + (args == null ? "WIRING_ERROR" : "MODULE_ADDED"), false));

            if (handlers == null)
                return;

            foreach (EventHandler<ModEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(simCard, args);
                }
                catch (Exception ex)
                {
                    InvokeLogHandlersSafely(this, new FsLogEventArgs(
                        "CylaRix subscriber error in AddEthMod: " + ex.Message, false));
                }
            }
        }

        /// <summary>
        /// Returns the owner's Ethernet module, creating it if needed. On the existing path, the
        /// mother is only registered on the module. On the new path, the module is fully built
        /// before it is published, so no thread can find it half-configured. The finally block
        /// rolls back every exit that did not set creationFinished: it withdraws the module if
        /// published, releases the reservation and disposes the candidate.
        /// </summary>
        private SimMod_SCEth AddModPF(SimModPF iOwner, SimCardMother oSC)
        {
            if (oSC == null) return null;

            if (!TryBeginModuleCreation(iOwner, out SimMod_PlugAndFly existingModule))
            {
                // existingModule is null after disposal and for a module of another type, and then
                // null is returned without registering the mother.
                SimMod_SCEth existingSimMod = existingModule as SimMod_SCEth;
                if (existingSimMod != null)
                {
                    // A module can appear through a sibling SimCard callback before this mother's daughters arrive.
                    // Register the mother immediately, then reconcile daughters after this callback's creator returns.
                    existingSimMod.AddSimCardMotherBoard(ref oSC);
                    RaiseAddEthMod(oSC, new ModEventArgs(existingSimMod.Type, iOwner));
                }

                return existingSimMod;
            }

            SimMod_SCEth oSimMod = null;
            bool published = false;
            bool creationFinished = false;
            try
            {
                // A missing configuration returns inside try. The finally block then releases the
                // reservation, and disposing a null candidate is a no-op.
                EthModCfg oCfg = ModulesCfg.Find(iOwner);
                if (oCfg == null)
                {
                    ReportRoutingError("Configuration not found for simulator module " + iOwner);
                    return null;
                }

                // Only these five owners get a module here. Any other owner leaves oSimMod null
                // and falls through to the null return.
                switch (iOwner)
                {
                    case SimModPF.FCP:
                        oSimMod = (GartevoApplication == GartevoApp.XPlane11) ?
                            new MCP(this, SimModel, oCfg, "", XPConnector, ModLoc.Main) :
                            new MCP(this, SimModel, oCfg, "", ModLoc.Main);
                        break;
                    case SimModPF.PFD:
                        oSimMod = (GartevoApplication == GartevoApp.XPlane11) ?
                            new MIP(this, SimModel, oCfg, "", XPConnector, ModLoc.Main) :
                            new MIP(this, SimModel, oCfg, "", ModLoc.Main);
                        break;
                    case SimModPF.ADNPed:
                        oSimMod = (GartevoApplication == GartevoApp.XPlane11) ?
                            new Pedestal(this, SimModel, oCfg, "", XPConnector, ModLoc.Main) :
                            new Pedestal(this, SimModel, oCfg, "", ModLoc.Main);
                        break;
                    case SimModPF.FOVHD:
                        oSimMod = (GartevoApplication == GartevoApp.XPlane11) ?
                            new FWD_Overhead(this, SimModel, oCfg, "", XPConnector, ModLoc.Main) :
                            new FWD_Overhead(this, SimModel, oCfg, "", ModLoc.Main);
                        break;
                    case SimModPF.AOVHD:
                        oSimMod = (GartevoApplication == GartevoApp.XPlane11) ?
                            new AFT_Overhead(this, SimModel, oCfg, "", XPConnector, ModLoc.Main) :
                            new AFT_Overhead(this, SimModel, oCfg, "", ModLoc.Main);
                        break;
                }

                // Reached for owners with no case above. The finally block cancels the reservation
                // so other creators are not left waiting.
                if (oSimMod == null)
                    return null;

                // Configure, register the raw mother, and build every child module before publication.
                oSimMod.LogMessage += new EventHandler<FsLogEventArgs>(OnLogMessage);
                oSimMod.PmdgEvt += new EventHandler<PmdgEvtArgs>(OnPmdgEvt);
                oSimMod.SimConnectEvt += new EventHandler<SimConnectEvtArgs>(OnSimConnectEvt);

                // Every step up to AddIDC_Mods runs before PublishCreatedModule. An exception here
                // leaves published false, so the finally block only cancels and disposes.
                oSimMod.BaseplateVer = oCfg.BaseplateVer;
                oSimMod.AddSimCardMotherBoard(ref oSC);
                if (GartevoApplication == GartevoApp.XPlane11)
                    oSimMod.SetXP_Data(XplaneIP, XplanePort);

                oSimMod.AddIDC_Mods();

                // If this candidate lost to another registered instance, or the registry was
                // disposed, PublishCreatedModule has already disposed it. That is why this path
                // only releases the reservation and returns the registered module, which may be
                // null.
                SimMod_SCEth publishedModule = PublishCreatedModule(iOwner, oSimMod) as SimMod_SCEth;
                published = ReferenceEquals(publishedModule, oSimMod);
                if (!published)
                {
                    CompleteModuleCreation(iOwner);
                    creationFinished = true;
                    return publishedModule;
                }

                // The module (and the mother that created it) is now visible so its daughters can connect.
                // Schedule the mother's wiring; on failure the module is withdrawn again.
                if (!oSimMod.CreateMotherWiringSchedule())
                {
                    // The module is withdrawn before the reservation is released, so waiters woken
                    // by CancelModuleCreation find no module and may retry creation. published is
                    // cleared first so the finally block does not repeat this work.
                    RemovePublishedModule(iOwner, oSimMod);
                    published = false;
                    DisposeModuleSafely(oSimMod);
                    oSimMod = null;
                    CancelModuleCreation(iOwner);
                    creationFinished = true;
                    RaiseAddEthMod(oSC, null);
                    ReportRoutingError("Error creating wiring schedule for simulator module " + iOwner);
                    return null;
                }

                // The reservation is released before the event is raised, so AddEthMod subscribers
                // that look the module up find it and are not blocked.
                CompleteModuleCreation(iOwner);
                creationFinished = true;
                RaiseAddEthMod(oSC, new ModEventArgs(oSimMod.Type, iOwner));
                return oSimMod;
            }
            finally
            {
                if (!creationFinished)
                {
                    if (published)
                    {
                        RemovePublishedModule(iOwner, oSimMod);
                    }
                    CancelModuleCreation(iOwner);
                    DisposeModuleSafely(oSimMod);
                }
            }
        }

        /// <summary>
        /// Uses the same reservation protocol as AddModPF. It returns the existing module if one is
        /// registered, and null after disposal or when the registered module is not a
        /// SimMod_Virtual.
        /// </summary>
        public SimMod_Virtual AddFMC(SimModPF iOwner)
        {
            if (!TryBeginModuleCreation(iOwner, out SimMod_PlugAndFly existingModule))
            {
                return existingModule as SimMod_Virtual;
            }

            CDU oCdu = null;
            bool creationFinished = false;
            try
            {
                // The FMC/CDU module is only created for X-Plane.
                if (iOwner == SimModPF.FMC && GartevoApplication == GartevoApp.XPlane11)
                {
                    // Built from a fixed in-code configuration rather than from ModulesCfg.
                    EthModCfg oCfg = new EthModCfg("FMC/CDU", iOwner, ModLine.CRUISE, "VX");
                    oCdu = new CDU(this, SimModel, oCfg, "", XPConnector, ModLoc.Main);
                }

                if (oCdu == null)
                    return null;

                oCdu.LogMessage += new EventHandler<FsLogEventArgs>(OnLogMessage);
                oCdu.PmdgEvt += new EventHandler<PmdgEvtArgs>(OnPmdgEvt);
                oCdu.SimConnectEvt += new EventHandler<SimConnectEvtArgs>(OnSimConnectEvt);
                oCdu.AddIDC_Mods();

                // Unlike AddModPF, no wiring step follows publication. If another instance is
                // registered or the registry is disposed, the candidate has already been disposed
                // and that result is returned.
                SimMod_Virtual publishedModule = PublishCreatedModule(iOwner, oCdu) as SimMod_Virtual;
                CompleteModuleCreation(iOwner);
                creationFinished = true;
                return publishedModule;
            }
            finally
            {
                if (!creationFinished)
                {
                    CancelModuleCreation(iOwner);
                    DisposeModuleSafely(oCdu);
                }
            }
        }

        /// <summary>
        /// Does nothing unless a CDU is registered as the FMC module.
        /// </summary>
        public void StartTcpServer()
        {
            (FindPlugFlyMod(SimModPF.FMC) as CDU)?.StartTcpServer();
        }

        public void StopTcpServer()
        {
            (FindPlugFlyMod(SimModPF.FMC) as CDU)?.StopTcpServer();
        }

        /// <summary>
        /// Creates nothing. It only asks the owner's published module to schedule wiring for this
        /// daughter under the named mother. It returns null when no module is registered, which
        /// callers treat as deferred wiring. A scheduling failure is logged, but the module is
        /// still returned.
        /// </summary>
        private SimMod_SCEth UpdateModPF(SimModPF iOwner, string SMotherDen, SimCardDaughter oSC)
        {
            SimMod_SCEth oSimMod = null;
            EthModCfg oCfg = ModulesCfg.Find(iOwner);  // Can return null because there are custom modules, (it was checked using PlugFly list, so it should found here...)
            // This is a direct cast, so a registered module of another type, such as the FMC
            // virtual module, throws InvalidCastException here. Both callers catch and report it.
            oSimMod = (SimMod_SCEth)FindModPlugAndFly(iOwner);
            // Only schedule the daughter's wiring on the owning module; nothing is created here.
            if (oSimMod != null && !oSimMod.CreateDaughterWiringSchedule(SMotherDen, oSC.ID))
            {
                OnLogMessage(null, new FsLogEventArgs("Error creating wiring schedule for " + oSimMod.Denomination, false));
            }

            return oSimMod;
        }
        #endregion

        #region PMDG 777 Methods
        /// <summary>
        /// Sets the given power value on every plug-and-fly module.
        /// </summary>
        public void SetPower(PMDG_NG3_SimVar miField, string sVal, List<PmdgData> oListVars2)
        {
            float fVal = (float)Convert.ToDouble(sVal);
            // Iterates the snapshot from PlugFlyModsList, so each module's SetModPowerSC runs
            // without holding the registry lock.
            foreach (SimMod_PlugAndFly oPlugFly in PlugFlyModsList)
            {
                oPlugFly.SetModPowerSC(miField, fVal, oListVars2);
            }
        }
        #endregion
    }
}
