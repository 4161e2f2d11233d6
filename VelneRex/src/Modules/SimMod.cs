/*
 * Abstract base for modules that holds their hardware components, connectors and resync flags
 * behind one lock, and routes X-Plane dataref updates and PMDG, SimConnect, data and log events to
 * subscribers or overridable methods. Components are built by AddComp from msComponent
 * descriptions, one per ID and type, and read back through Find methods that search under the
 * lock, while the public list properties return copies. Each subscriber is called on its own, so
 * one that throws does not stop the rest. Dispose(true) acts once: it marks the module disposed
 * under the lock so later Add calls do nothing, and empties the lists. It then drops every X-Plane
 * subscription and disposes components and connectors outside the lock, logging failures item by
 * item. Derived modules fill in the empty virtual hooks for power, inputs and simulator data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using XPGartevoConnector;
using VelneRex.Events;

#region Documentation
//*** All modules definition classes inherit from this class ***
#endregion

namespace VelneRex.Modules
{
    public abstract class SimMod : IDisposable
    {
        #region Variables
        protected CylaRix moCylaRix;
        /// <summary>
        /// SubscribeXP does nothing while this is null.
        /// </summary>
        protected XPlaneConnector moXPConnector;
        /// <summary>
        /// Guards mlComponentsList, mlConnectorsList, mlSyncroRequired and disposedValue; every
        /// read or change of them in this class takes this lock.
        /// </summary>
        private readonly object moCollectionsSync = new object();
        private readonly List<GartevoComponents.Component> mlComponentsList = new List<GartevoComponents.Component>();
        private readonly List<GartevoComponents.Connectors.Connector> mlConnectorsList = new List<GartevoComponents.Connectors.Connector>();
        /// <summary>
        /// Resync flags indexed from 0; AddSyncro and SetSyncro grow the list as needed, and
        /// Dispose and ClearSyncro empty it.
        /// </summary>
        private readonly List<bool> mlSyncroRequired = new List<bool>();

        /// <summary>
        /// At most one live subscription per dataref name, matched ordinally; disposing the stored
        /// value is how UnSubscribeXP ends it.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDisposable> XpSubscriptions = new ConcurrentDictionary<string, IDisposable>(StringComparer.Ordinal);

        public SimMod Father;
        private bool disposedValue = false;
        /// <summary>
        /// Last args passed to OnPmdgEvt, kept to drop an immediate repeat of the same args.
        /// </summary>
        private PmdgEvtArgs miPrevPmdgArgs;
        private SimConnectEvtArgs miPrevSimConnectArgs;

        #endregion

        #region Properties
        public string Denomination { get; set; }
        public string Version { get; set; }
        public string Ref { get; set; }
        public SimDefinitions.Aircraft SimModel { get; set; }
        public SimDefinitions.SimModType Type { get; set; }
        public SimDefinitions.ModLine Line { get; set; }
        public SimDefinitions.ModModel Model { get; set; }
        public SimDefinitions.GartevoApp GartevoApplication { get; set; }
        public byte State { get; set; }
        public bool Enabled { get; set; }
        public SimDefinitions.ModLoc Location { get; set; }
        public bool Backlighting { get; }

        public float Power { get; set; }

        /// <summary>
        /// Returns a new copy taken under the lock, so callers can enumerate it while other threads
        /// add or clear components; the Component objects inside are the same instances, not
        /// copies.
        /// </summary>
        public List<GartevoComponents.Component> ComponentsList
        {
            get
            {
                lock (moCollectionsSync)
                {
                    return new List<GartevoComponents.Component>(mlComponentsList);
                }
            }
        }

        public List<GartevoComponents.Connectors.Connector> ConnectorsList
        {
            get
            {
                lock (moCollectionsSync)
                {
                    return new List<GartevoComponents.Connectors.Connector>(mlConnectorsList);
                }
            }
        }

        protected List<int> ServoPosList { get; set; }

        /// <summary>
        /// Mirror of the subscribed dataref names (key and value are the same string), kept in step
        /// by SubscribeXP and UnSubscribeXP.
        /// </summary>
        public ConcurrentDictionary<string, string> DataRefsDictionary { get; set; }
        #endregion

        #region Events
        public event EventHandler<SimDefinitions.Events.FsLogEventArgs> LogMessage;
        public event EventHandler<PmdgEvtArgs> PmdgEvt;
        public event EventHandler<SimConnectEvtArgs> SimConnectEvt;
        public event EventHandler<DataEventArgs> DataEvt;
        #endregion

        #region Events handlers
        /// <summary>
        /// Each log subscriber is called separately and any exception it throws is dropped; the
        /// failure cannot be reported, since reporting would mean logging through this same event.
        /// </summary>
        protected virtual void OnLogMessage(object sender, SimDefinitions.Events.FsLogEventArgs e)
        {
            EventHandler<SimDefinitions.Events.FsLogEventArgs> handlers = LogMessage;
            if (handlers == null)
                return;

            foreach (EventHandler<SimDefinitions.Events.FsLogEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception)
                {
                    // Internal subscriber fault must not break module disposal/log flow.
                }
            }
        }

        /// <summary>
        /// Used on disposal paths so that a failure while logging never interrupts the loop that
        /// disposes the remaining items.
        /// </summary>
        private void TryLog(string message)
        {
            try
            {
                OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs(message, false));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Suppresses an immediate repeat: if e equals the stored previous args, nothing is raised
        /// and the stored value is reset to null. Passing args A three times in a row therefore
        /// raises, skips, then raises again; A, B, A raises all three.
        /// </summary>
        protected virtual void OnPmdgEvt(object sender, PmdgEvtArgs e)
        {
            if (miPrevPmdgArgs != e)
            {
                InvokeEventHandlersSafely(PmdgEvt, sender, e, nameof(PmdgEvt));
                miPrevPmdgArgs = e;
            }
            else
                miPrevPmdgArgs = null;
        }

        /// <summary>
        /// Same repeat rule as OnPmdgEvt, with its own stored previous args.
        /// </summary>
        protected virtual void OnSimConnectEvt(object sender, SimConnectEvtArgs e)
        {
            if (miPrevSimConnectArgs != e)
            {
                InvokeEventHandlersSafely(SimConnectEvt, sender, e, nameof(SimConnectEvt));
                miPrevSimConnectArgs = e;
            }
            else
                miPrevSimConnectArgs = null;
        }

        /// <summary>
        /// Raised on every call, with no repeat check.
        /// </summary>
        protected virtual void OnDataEvt(object sender, DataEventArgs e)
        {
            InvokeEventHandlersSafely(DataEvt, sender, e, nameof(DataEvt));
        }

        /// <summary>
        /// GetInvocationList lets each handler run on its own, so one that throws is logged with
        /// the event name and the later handlers still receive the event.
        /// </summary>
        private void InvokeEventHandlersSafely<TEventArgs>(EventHandler<TEventArgs> handlers, object sender, TEventArgs e, string eventName) where TEventArgs : EventArgs
        {
            if (handlers == null)
                return;

            foreach (EventHandler<TEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("SimMod subscriber error in " + eventName + ": " + ex.Message, false));
                }
            }
        }
        #endregion

        #region Class constructors

        /// <summary>
        /// Type, release, location, line and model all come from oIdcMod, so it must not be null;
        /// Denomination stays null here, and AddComp copies that null into each component's Module.
        /// </summary>
        public SimMod(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, IdcModCfg oIdcMod, string sRef)
        {
            moCylaRix = oCylaRix;
            SimModel = iSimMod;
            Type = oIdcMod.Type;
            Version = oIdcMod.Release;
            Enabled = true;
            Ref = sRef;
            Location = oIdcMod.Location;
            Line = oIdcMod.Line;
            Model = oIdcMod.Model;
            DataRefsDictionary= new ConcurrentDictionary<string, string>();
        }

        /// <summary>
        /// Unlike the other constructors, this one leaves Type, Line and Model at their default
        /// values.
        /// </summary>
        public SimMod(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, string sVer, string sRef, SimDefinitions.ModLoc iLoc)
        {
            moCylaRix = oCylaRix;
            SimModel = iSimMod;
            Version = sVer;
            Enabled = true;
            Ref = sRef;
            Location = iLoc;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
        }

        /// <summary>
        /// The numeric TypeId and Loc are cast straight to their enums.
        /// </summary>
        public SimMod(CylaRix oCylaRix, SimDefinitions.msPanel strPanel)
        {
            moCylaRix = oCylaRix;
            Denomination = strPanel.Den;
            Version = strPanel.Ver;
            Type = (SimDefinitions.SimModType)strPanel.TypeId;
            Ref = strPanel.Ref;
            Location = (SimDefinitions.ModLoc) strPanel.Loc;
            Enabled = true;
            DataRefsDictionary = new ConcurrentDictionary<string, string>();
            // AddComps is virtual, so the most-derived override runs here, before the derived
            // class's own constructor body; Denomination is already set, so components created
            // here carry it as Module, and Power becomes 1 only after the call returns.
            AddComps();
            Power = 1;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Only the first call acts, because disposedValue is tested and set under the lock, so a
        /// repeated or concurrent call returns at once; with disposing false the flag is set but
        /// nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            List<GartevoComponents.Component> lComponents = null;
            List<GartevoComponents.Connectors.Connector> lConnectors = null;

            lock (moCollectionsSync)
            {
                if (disposedValue)
                    return;

                disposedValue = true;

                if (disposing)
                {
                    // The snapshots are taken and the lists emptied inside the lock, so the
                    // Dispose calls below run without holding it and other threads no longer find
                    // these items through the Find methods.
                    lComponents = new List<GartevoComponents.Component>(mlComponentsList);
                    lConnectors = new List<GartevoComponents.Connectors.Connector>(mlConnectorsList);
                    mlComponentsList.Clear();
                    mlConnectorsList.Clear();
                    mlSyncroRequired.Clear();
                }
            }

            if (!disposing)
                return;

            UnSubscribeAllXP();
            DataRefsDictionary?.Clear();

            // Each item is disposed in its own try block, so one failure is logged and the rest
            // are still disposed.
            foreach (GartevoComponents.Component oComp in lComponents)
            {
                try
                {
                    oComp?.Dispose();
                }
                catch (Exception ex)
                {
                    TryLog("Exception disposing component in " + Type + ": " + ex.Message);
                }
            }

            foreach (GartevoComponents.Connectors.Connector oConn in lConnectors)
            {
                try
                {
                    oConn?.Dispose();
                }
                catch (Exception ex)
                {
                    TryLog("Exception disposing connector in " + Type + ": " + ex.Message);
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        public virtual void Dispose()
        {
            Dispose(true);
            
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Component Methods

        public int ComponentsCount { get { lock (moCollectionsSync) { return mlComponentsList.Count; } } }      
        #endregion

        #region Syncro Methods
        /// <summary>
        /// iLastItem acts as a count: the list is padded with bVal up to iLastItem entries, then
        /// indexes 0 to iLastItem-1 are set to bVal and later entries keep their values. Example:
        /// [true, true, true, true, true] with AddSyncro(2, false) gives [false, false, true, true,
        /// true]; an empty list with AddSyncro(3, true) gives three true entries; 0 changes
        /// nothing.
        /// </summary>
        public void AddSyncro(byte iLastItem, bool bVal)
        {
            lock (moCollectionsSync)
            {
                if (disposedValue)
                    return;

                while (mlSyncroRequired.Count < iLastItem)
                    mlSyncroRequired.Add(bVal);

                for (int i = 0; i < iLastItem; i++)
                    mlSyncroRequired[i] = bVal;
            }
        }

        /// <summary>
        /// Same result as AddSyncro; the outer count check only skips a padding loop that would not
        /// run anyway.
        /// </summary>
        public void SetSyncro(byte iLastItem, bool bVal)
        {
            lock (moCollectionsSync)
            {
                if (disposedValue)
                    return;

                if (mlSyncroRequired.Count < iLastItem)
                {
                    while (mlSyncroRequired.Count < iLastItem)
                        mlSyncroRequired.Add(bVal);
                }

                for (int i = 0; i < iLastItem; i++)
                    mlSyncroRequired[i] = bVal;
            }
        }

        protected void ClearSyncro()
        {
            lock (moCollectionsSync)
            {
                mlSyncroRequired.Clear();
            }
        }
        #endregion

        #region Find/Add methods

        /// <summary>
        /// Components are taken out under the lock and disposed outside it, one try block each, so
        /// a failing Dispose is logged and the rest continue; connectors and resync flags are left
        /// as they are.
        /// </summary>
        public void ClearComponents()
        {
            List<GartevoComponents.Component> lComponents;
            lock (moCollectionsSync)
            {
                lComponents = new List<GartevoComponents.Component>(mlComponentsList);
                mlComponentsList.Clear();
            }

            foreach (GartevoComponents.Component oComp in lComponents)
            {
                try
                {
                    oComp?.Dispose();
                }
                catch (Exception ex)
                {
                    TryLog("Exception clearing component in " + Type + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// FindAll builds a new list, so the caller may keep the result without holding the lock.
        /// </summary>
        public List<GartevoComponents.Component> FindComponents(SimDefinitions.CompType iType)
        {
            lock (moCollectionsSync)
            {
                return mlComponentsList.FindAll(item => item != null && item.Type == iType);
            }
        }

        /// <summary>
        /// Only components of this class with at least one entry in IOPinsList are returned; those
        /// with a null or empty pin list are skipped.
        /// </summary>
        public List<GartevoComponents.Component> FindComponents(SimDefinitions.CompClass iClass)
        {
            lock (moCollectionsSync)
            {
                return mlComponentsList.FindAll(item => item != null && item.Class == iClass && item.IOPinsList != null && item.IOPinsList.Count > 0);
            }
        }

        /// <summary>
        /// Compares Number with the enum's underlying integer value and returns the first Pot that
        /// matches, or null.
        /// </summary>
        public GartevoComponents.Component FindPot(SimDefinitions.Pot potPos)
        {
            lock (moCollectionsSync)
            {
                return mlComponentsList.Find(item => item != null && item.Number == (int)potPos && item.Type == SimDefinitions.CompType.Pot);
            }
        }

        /// <summary>
        /// First component with this Number, whatever its type, or null.
        /// </summary>
        public GartevoComponents.Component FindComponent(int iNumber)
        {
            lock (moCollectionsSync)
            {
                return mlComponentsList.Find(item => item != null && item.Number == iNumber);
            }
        }

        public GartevoComponents.Component FindComponent(SimDefinitions.CompDen iID, SimDefinitions.CompType iType)
        {
            lock (moCollectionsSync)
            {
                return mlComponentsList.Find(item => item != null && item.ID == iID && item.Type == iType);
            }
        }

        /// <summary>
        /// The as cast gives null both when no encoder with this ID exists and when the stored
        /// component is not a RotaryEncoder.
        /// </summary>
        public GartevoComponents.RotaryEncoder FindEncoder(SimDefinitions.CompDen iID)
        {
            return FindComponent(iID, SimDefinitions.CompType.Encoder) as GartevoComponents.RotaryEncoder;
        }

        public GartevoComponents.ToggleSwitch FindSwitch(SimDefinitions.CompDen iID)
        {
            return FindComponent(iID, SimDefinitions.CompType.Switch) as GartevoComponents.ToggleSwitch;
        }

        public void SetState()
        {

        }

        /// <summary>
        /// Exact, case-sensitive ordinal match on Denomination; null or empty input returns null
        /// without taking the lock.
        /// </summary>
        public GartevoComponents.Connectors.Connector FindConnector(string sDen)
        {
            if (string.IsNullOrEmpty(sDen))
                return null;

            lock (moCollectionsSync)
            {
                return mlConnectorsList.Find(item => item != null && string.Equals(item.Denomination, sDen, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// A repeated denomination (ordinal match) is ignored along with its description and pin
        /// counts, so the first block added wins; null or empty sDen, or a call after Dispose, adds
        /// nothing.
        /// </summary>
        public void AddScrewTermBlock(string sDen, string sDescrip, int iPins, int iIOPins)
        {
            if (string.IsNullOrEmpty(sDen))
                return;

            lock (moCollectionsSync)
            {
                if (disposedValue)
                    return;

                if (mlConnectorsList.Find(item => item != null && string.Equals(item.Denomination, sDen, StringComparison.Ordinal)) == null)
                    mlConnectorsList.Add(new GartevoComponents.Connectors.ScrewTerminalBlock(sDen, sDescrip, iPins, iIOPins));
            }
        }

        //*** For SC connection input components ***
        //Adds predefined object for SC Eth
        private GartevoComponents.Component AddComp(SimDefinitions.msComponent strComp)
        {
            // The check for an existing component and the insert share one lock, so two threads
            // adding the same ID and type end up with one shared component.
            lock (moCollectionsSync)
            {
                if (disposedValue)
                    return null;

                // An existing component with the same ID and TypeId is returned unchanged; the
                // other fields of the new description are ignored.
                GartevoComponents.Component oExistingComp = mlComponentsList.Find(item => item != null && item.ID == strComp.ID && item.Type == strComp.TypeId);
                if (oExistingComp != null)
                    return oExistingComp;

                GartevoComponents.Component oComp = null;

                // Maps the type to its component class; a type that reaches a bare break creates
                // nothing, so the method returns null and the list is unchanged.
                switch (strComp.TypeId)
                {
                    case SimDefinitions.CompType.Disp7Seg:
                        oComp = new GartevoComponents.Display7Seg(strComp);
                        break;
                    // SevSegLED and SingleLED both become Led, just as both push-button types
                    // below become PushButton.
                    case SimDefinitions.CompType.SevSegLED:
                    case SimDefinitions.CompType.SingleLED:
                        oComp = new GartevoComponents.Led(strComp);
                        break;
                    case SimDefinitions.CompType.MultipStepRotary:
                        oComp = new GartevoComponents.Rotary(strComp);
                        break;
                    case SimDefinitions.CompType.Encoder:
                        oComp = new GartevoComponents.RotaryEncoder(strComp);
                        break;
                    case SimDefinitions.CompType.ServoGoTo:
                        oComp = new GartevoComponents.Servo(strComp);
                        break;
                    case SimDefinitions.CompType.Switch:
                        oComp = new GartevoComponents.ToggleSwitch(strComp);
                        break;
                    case SimDefinitions.CompType.PushButONOFF:
                    case SimDefinitions.CompType.HandlPushButONOnly:
                        oComp = new GartevoComponents.PushButton(strComp);
                        break;
                    case SimDefinitions.CompType.Pot:
                        oComp = new GartevoComponents.Potenciometer(strComp);
                        break;
                    case SimDefinitions.CompType.Relay:
                        oComp = new GartevoComponents.Rele(strComp);
                        break;
                    case SimDefinitions.CompType.LCD:
                        break;
                    case SimDefinitions.CompType.Compass:
                        break;
                    case SimDefinitions.CompType.AnalogPressureGauge:
                        break;
                    case SimDefinitions.CompType.AnalogVoltageGauge:
                        break;
                    case SimDefinitions.CompType.EncoderIRU:
                        break;
                    case SimDefinitions.CompType.Led4Digits:
                        break;
                    case SimDefinitions.CompType.BarGraphLeds:
                        break;
                    case SimDefinitions.CompType.PhysicalPin:
                        break;
                    default:
                        break;
                }

                if (oComp != null)
                    mlComponentsList.Add(oComp);

                return oComp;
            }
        }

        //Adds a new object  with as many new parameters as wished (non-flexible code) 
        protected GartevoComponents.Component AddComp(SimDefinitions.CompDen iID, SimDefinitions.CompType iTypeId, System.Enum iSubtypeId, string[] sBoardsDen, string[] sBoardConnsDen, string[] sModConnDens, byte[] iPins, byte iGndPin, byte iCompLoc)
        {
            // Fields not taken from the arguments get empty strings, and Module is copied from
            // Denomination, which is null unless the constructor used sets it.
            SimDefinitions.msComponent strComp = new SimDefinitions.msComponent();
            strComp.ID = iID;
            strComp.Function = "";
            strComp.TypeId = iTypeId;
            strComp.Type = "";
            strComp.SubypeId = iSubtypeId;
            strComp.Subtype = "";
            strComp.Module = Denomination;
            strComp.BoardsDen = sBoardsDen;
            strComp.BoardConnsDen = sBoardConnsDen;
            strComp.ModConnsDen = sModConnDens;
            strComp.Pins = iPins;
            strComp.GndPin = iGndPin;

            return AddComp(strComp);
        }

        //Adds a new object with no parameters (non-flexible code)
        protected GartevoComponents.Component AddComp(SimDefinitions.CompDen iID, SimDefinitions.CompType iTypeId, System.Enum iSubtypeId)
        {
            // Only ID, type, subtype and Module are filled; board, connector and pin fields keep
            // their default values.
            SimDefinitions.msComponent strComp = new SimDefinitions.msComponent();
            strComp.ID = iID;
            strComp.Function = "";
            strComp.TypeId = iTypeId;
            strComp.Type = "";
            strComp.SubypeId = iSubtypeId;
            strComp.Subtype = "";
            strComp.Module = Denomination;

            return AddComp(strComp);
        }

        //This must be overrided in childs
        public virtual void AddComps(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen, byte[] iPins, byte iGndPin, byte iCompLoc)
        {

        }

        /// <summary>
        /// Called from the msPanel constructor; the base does nothing.
        /// </summary>
        public virtual void AddComps()
        {

        }

        //Builds the arrays with the proper items positions
        public void GetArrays(string[] sSCsDen, string[] sSCConnsDen, string[] sModConnsDen, ref string[] sBoardsDen, ref string[] sBoardConnsDen, ref string[] sPanConnsDen)
        {
            // Each input entry has the form count;name and fills count consecutive slots with
            // name, continuing where the previous entry stopped. Example: sSCsDen {"3;A", "2;B"}
            // gives sBoardsDen slots 0-2 = A, 3-4 = B and slots 5-31 null. The three arrays are
            // replaced with new 32-slot arrays whatever the caller passed, so the counts in one
            // input must total at most 32.
            sBoardsDen = new string[32];
            sBoardConnsDen = new string[32];
            sPanConnsDen = new string[32];
            int j = 0;

            foreach (string s in sSCsDen)
            {
                var arrsSC = s.Split(';');
                int i;
                for (i = 0; i < System.Convert.ToInt32(arrsSC[0]); i++)
                {
                    sBoardsDen[i + j] = arrsSC[1];
                }
                // After the loop i equals the entry's count, so j moves to the next free slot; a
                // count of 0 or less adds nothing.
                j += i;
            }

            // Each of the three output arrays is filled from slot 0 on its own.
            j = 0;
            foreach (string s in sSCConnsDen)
            {
                var arrsSCConns = s.Split(';');
                int i;
                for (i = 0; i < System.Convert.ToInt32(arrsSCConns[0]); i++)
                {
                    sBoardConnsDen[i + j] = arrsSCConns[1];
                }
                j += i;
            }

            j = 0;
            foreach (string s in sModConnsDen)
            {
                var arrsModConns = s.Split(';');
                int i;
                for (i = 0; i < System.Convert.ToInt32(arrsModConns[0]); i++)
                {
                    sPanConnsDen[i + j] = arrsModConns[1];
                }
                j += i;
            }
        }

        //Adds positions for servo trains
        public virtual void AddPos(string sPosCfg)
        {
            // Each piece becomes one int in ServoPosList, in order, so ServoPosList must already
            // exist. An empty piece logs a message and stops, keeping the values already added:
            // "10;20;" adds 10 and 20, then logs because of the trailing separator. A non-numeric
            // piece throws a FormatException from Convert.ToInt32.
            string[] arrsPosCfg = sPosCfg.Split(';');
            foreach (string sPos in arrsPosCfg)
            {
                if (sPos == "")
                {
                    this.OnLogMessage(this, new SimDefinitions.Events.FsLogEventArgs("Servo positions non-configured properly in file config.ini of the module: " + Denomination, false));
                    return;
                }
                else
                {
                    ServoPosList.Add(System.Convert.ToInt32(sPos));
                }
            }
            return;
        }
        #endregion

        #region XP and FS Server Methods (They must be implemented in both classes)

        public virtual void SetModPowerXP(float value)
        {

        }

        public virtual void ManageSimCardDigInputXP(SimCards.BoardPin oPin)
        {

        }

        public virtual void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar sField, string sVal, List<SimDefinitions.PmdgData> AllPmdgData = null)
        {
            
        }

        public virtual void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {

        }

        public virtual void ReceiveSimConnectDataFromFS2020Server(SimDefinitions.SeveralModsSimVar sField, string sVal, List<SimDefinitions.SimConnectData> AllSimConnectData = null)
        {

        }

        public virtual void SyncroSimAndPMDG()
        {

        }
        #endregion

        #region SimMods Methods

        public virtual void SetModPowerSC(SimDefinitions.PMDG_NG3_SimVar miField, float sVal, List<SimDefinitions.PmdgData> oListVars2 = null)
        {

        }

        #endregion
        
        #region XPlane Methods

        protected virtual void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            // Without a connector or element nothing happens, and a dataref already subscribed
            // keeps its existing subscription and frequency.
            if (datarefElem == null || moXPConnector == null)
                return;

            string dataref = datarefElem.DataRef;
            if (XpSubscriptions.ContainsKey(dataref))
                return;

            // The callback passes each update, with the element's dataref name, to the
            // ReceiveDataFromXplaneServer overload that matches the value's type.
            IDisposable subscription = moXPConnector.Subscribe(datarefElem, frequency, (element, value) =>
            {
                ReceiveDataFromXplaneServer(element.DataRef, value);
            });

            // ContainsKey and TryAdd are separate steps, so another thread can register the same
            // dataref in between; the thread that loses disposes its own subscription, which
            // leaves one.
            if (!XpSubscriptions.TryAdd(dataref, subscription))
            {
                subscription.Dispose();
                return;
            }

            // The name is recorded only once the subscription has been stored.
            DataRefsDictionary[dataref] = dataref;
        }

        /// <summary>
        /// Same flow as the DataRefElement overload, for string-valued datarefs.
        /// </summary>
        protected virtual void SubscribeXP(StringDataRefElement datarefElem, int frequency = -1)
        {
            if (datarefElem == null || moXPConnector == null)
                return;

            string dataref = datarefElem.DataRef;
            if (XpSubscriptions.ContainsKey(dataref))
                return;

            IDisposable subscription = moXPConnector.Subscribe(datarefElem, frequency, (element, value) =>
            {
                ReceiveDataFromXplaneServer(element.DataRef, value);
            });

            if (!XpSubscriptions.TryAdd(dataref, subscription))
            {
                subscription.Dispose();
                return;
            }

            DataRefsDictionary[dataref] = dataref;
        }

        /// <summary>
        /// Blank names are ignored; the name is removed from DataRefsDictionary even when no
        /// subscription was stored for it.
        /// </summary>
        protected virtual void UnSubscribeXP(string dataref)
        {
            if (string.IsNullOrWhiteSpace(dataref))
                return;

            if (XpSubscriptions.TryRemove(dataref, out IDisposable subscription))
                subscription.Dispose();

            DataRefsDictionary.TryRemove(dataref, out _);
        }

        protected void UnSubscribeAllXP()
        {
            // ConcurrentDictionary.Keys returns a copy of the keys, so removing entries inside the
            // loop does not disturb the iteration.
            foreach (string dataref in XpSubscriptions.Keys)
                UnSubscribeXP(dataref); //Removes subscriptions
        }

        public virtual void SubscribeXP()
        {

        }

        /// <summary>
        /// Target of the subscription callbacks set up in SubscribeXP; the base ignores the
        /// updates, so a derived module overrides it to act on them.
        /// </summary>
        protected virtual void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            
        }

        protected virtual void ReceiveDataFromXplaneServer(string dataref, string value)
        {
            
        }
        #endregion
    }

    
}
