/*
 * Manages an Ethernet plug-and-fly module that owns child IDC modules and servo gauges and is
 * built from an EthModCfg. Both child lists and the disposed flag share one lock, and the public
 * getters hand out copies, so the fan-out methods for X-Plane subscription, power and hardware
 * reset loop over snapshots without holding that lock. AddMod and AddGauge keep one child per key,
 * hook its log and simulator events, and dispose any duplicate or late arrival. Dispose drains
 * both lists under the lock, then unhooks and disposes each child outside it before calling the
 * base.
 */
using System;
using System.Collections.Generic;
using GartevoComponents;
using VelneRex.Events;
using VelneRex.Gauges;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;

namespace VelneRex.Modules
{
    /// <summary>
    /// Derived modules can fill the child lists only through AddMod and AddGauge, since both lists
    /// are private.
    /// </summary>
    public abstract class SimMod_PlugAndFly : SimMod
    {
        /// <summary>
        /// Guards mlModulesList, mlGaugesList and mbPlugAndFlyDisposed; every read or write of them
        /// in this class takes this lock.
        /// </summary>
        private readonly object moChildrenSync = new object();
        private readonly List<SimMod_IDC> mlModulesList = new List<SimMod_IDC>();
        private readonly List<Gauge_ByServo> mlGaugesList = new List<Gauge_ByServo>();
        /// <summary>
        /// Set by SetScript, its status changed by SetScriptStatus, and dropped on Dispose.
        /// </summary>
        protected Script moSelScript;
        /// <summary>
        /// Once true it stays true: a second Dispose returns early, and AddMod and AddGauge dispose
        /// new children instead of keeping them.
        /// </summary>
        private bool mbPlugAndFlyDisposed;

        public string XplaneIP { get; set; }

        public int XplanePort { get; set; }

        protected PortType PortType { get; set; }
        protected string WiringSchVer { get; set; }

        public SimModPF Module { get; set; }

        public string BaseplateVer { get; set; }

        protected EthModCfg CfgMod { get; }

        public byte DisplaysBrightness { get; }

        /// <summary>
        /// Returns a new list on each read, so callers can iterate while other threads add
        /// children; edits to the returned list do not reach the module.
        /// </summary>
        public List<SimMod_IDC> ModulesList
        {
            get { lock (moChildrenSync) { return new List<SimMod_IDC>(mlModulesList); }  }
        }

        public List<Gauge_ByServo> GaugesList
        {
            get { lock (moChildrenSync) { return new List<Gauge_ByServo>(mlGaugesList); }  }
        }

        /// <summary>
        /// Release, line and displays brightness come from the config, with Line cast from the
        /// config's Line value; this overload also stores the X-Plane connector.
        /// </summary>
        public SimMod_PlugAndFly(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.Unknown) : base(oCylaRix, iSimMod, oCfgMod.Release, sRef, iLoc)
        {
            PortType = PortType.Eth;
            CfgMod = oCfgMod;
            Line = (ModLine)CfgMod.Line;
            Type = SimModType.Plug_Fly;
            moXPConnector = oXPConnector;
            DisplaysBrightness = oCfgMod.DisplaysBrightness;
        }
        /// <summary>
        /// Same as the overload above but leaves moXPConnector unassigned; SimMod_Virtual uses this
        /// one and assigns the connector itself.
        /// </summary>
        public SimMod_PlugAndFly(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, ModLoc iLoc = ModLoc.Unknown) : base(oCylaRix, iSimMod, oCfgMod.Release, sRef, iLoc)
        {
            PortType = PortType.Eth;
            CfgMod = oCfgMod;
            Line = (ModLine)CfgMod.Line;
            Type = SimModType.Plug_Fly;
            DisplaysBrightness = oCfgMod.DisplaysBrightness;
        }

        public override void Dispose()
        {
            List<SimMod_IDC> lCleanupMods;
            List<Gauge_ByServo> lCleanupGauges;

            // The flag check, copy and clear form one locked step, so a concurrent AddMod either
            // lands first and is disposed here, or sees the flag and disposes its own child.
            lock (moChildrenSync)
            {
                if (mbPlugAndFlyDisposed)
                {
                    return;
                }

                mbPlugAndFlyDisposed = true;
                lCleanupMods = new List<SimMod_IDC>(mlModulesList);
                lCleanupGauges = new List<Gauge_ByServo>(mlGaugesList);
                mlModulesList.Clear();
                mlGaugesList.Clear();
            }

            // Each child's handlers are removed before its Dispose, and this whole loop runs
            // without holding moChildrenSync.
            foreach (SimMod_IDC oModIDC in lCleanupMods)
            {
                if (oModIDC == null)
                {
                    continue;
                }

                oModIDC.PmdgEvt -= OnPmdgEvt;
                oModIDC.SimConnectEvt -= OnSimConnectEvt;
                oModIDC.LogMessage -= OnLogMessage;
                oModIDC.Dispose();
            }

            // AddGauge hooks gauges only to PmdgEvt and LogMessage, so no SimConnectEvt handler is
            // removed here.
            foreach (Gauge_ByServo oGauge in lCleanupGauges)
            {
                if (oGauge == null)
                {
                    continue;
                }

                oGauge.PmdgEvt -= OnPmdgEvt;
                oGauge.LogMessage -= OnLogMessage;
                oGauge.Dispose();
            }

            moSelScript = null;
            // The base is disposed last, after every child has been released.
            base.Dispose();
        }

        public void SetXP_Data(string sIP, int iPort)
        {
            XplaneIP = sIP;
            XplanePort = iPort;
        }

        /// <summary>
        /// Omitting sBasePlatesVer overwrites BaseplateVer with an empty string rather than keeping
        /// the previous value.
        /// </summary>
        public virtual void UpdateMod(string sVer, string sRef, string sBasePlatesVer = "")
        {
            Version = sVer;
            Ref = sRef;
            BaseplateVer = sBasePlatesVer;
        }

        /// <summary>
        /// The default has no wiring to build and reports success; the daughter variant below does
        /// the same.
        /// </summary>
        public virtual bool CreateMotherWiringSchedule()
        {
            return true;
        }

        public virtual bool CreateDaughterWiringSchedule(string sMotherDen, SimCardBoardID iBoardID)
        {
            return true;
        }

        /// <summary>
        /// Replaces any previously selected script.
        /// </summary>
        public void SetScript(string sDenomination, string sVersion, byte iAddOn)
        {
            moSelScript = new Script(sDenomination, sVersion, iAddOn);
        }

        public void SetScriptStatus(byte iStatus)
        {
            // Without a prior SetScript the status is dropped.
            if (moSelScript != null)
            {
                moSelScript.Status = iStatus;
            }
        }

        public virtual void AddIDC_Mods()
        {
        }

        /// <summary>
        /// Creates nothing: returns the already added child whose Type and Location match the
        /// config, or null for a null config or no match.
        /// </summary>
        protected virtual SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
        {
            if (oIdcMod == null)
            {
                return null;
            }

            return FindMod_IDC(oIdcMod.Type, oIdcMod.Location);

        }

        protected SimMod_IDC AddMod(SimMod_IDC oMod)
        {
            if (oMod == null)
            {
                return null;
            }

            SimMod_IDC lSel;
            bool bDisposeIncoming = false;

            lock (moChildrenSync)
            {
                if (mbPlugAndFlyDisposed)
                {
                    bDisposeIncoming = true;
                    lSel = null;
                }
                else
                {
                    // Type plus Location identifies a child module; a match means that slot is
                    // already taken.
                    lSel = mlModulesList.Find(item => (item != null) && (item.Type == oMod.Type) && (item.Location == oMod.Location));
                    if (lSel == null)
                    {
                        lSel = oMod;
                        mlModulesList.Add(lSel);
                        lSel.LogMessage += OnLogMessage;
                        lSel.PmdgEvt += OnPmdgEvt;
                        lSel.SimConnectEvt += OnSimConnectEvt;
                    }
                    else if (!ReferenceEquals(lSel, oMod))
                    {
                        bDisposeIncoming = true;
                    }
                }

            }

            // A rejected module is disposed after the lock is released. Example: if a child with
            // the same Type and Location exists, it is returned and the new instance disposed;
            // passing the same instance again returns it without subscribing twice.
            if (bDisposeIncoming)
            {
                oMod.Dispose();
            }
            return lSel;
        }
        public SimMod_IDC FindMod_IDC(SimModType iIdcModType, ModLoc iLoc)
        {
            lock (moChildrenSync)
            {
                return mlModulesList.Find(item => (item != null) && (item.Type == iIdcModType) && (item.Location == iLoc));
            }
        }
        public Gauge_ByServo FindGauge(SimModType iType)
        {
            lock (moChildrenSync)
            {
                return mlGaugesList.Find(item => (item != null) && (item.Type == iType));
            }
        }
        public Gauge_ByServo FindGauge(ServoNo iID)
        {
            lock (moChildrenSync)
            {
                return mlGaugesList.Find(item => (item != null) && (item.ServoID == iID));
            }
        }

        public CompPin FindModPin(string sModDen, CompDen iID, CompType iType, CompPinDen iPinID)
        {
            SimMod_IDC oSimIDC;

            lock (moChildrenSync)
            {
                // Takes the first module whose Denomination equals sModDen; the component and pin
                // lookups run after the lock is released.
                oSimIDC = mlModulesList.Find(item => (item != null) && (item.Denomination == sModDen));
            }

            Component lComponent = oSimIDC?.FindComponent(iID, iType);
            return lComponent?.FindPinByDen(iPinID);
        }

        protected Gauge_ByServo AddGauge(Gauge_ByServo oGauge)
        {
            if (oGauge == null)
            {
                return null;
            }

            Gauge_ByServo lSel;
            bool bDisposeIncoming = false;

            lock (moChildrenSync)
            {
                if (mbPlugAndFlyDisposed)
                {
                    bDisposeIncoming = true;
                    lSel = null;
                }
                else
                {
                    // Unlike AddMod, a match on either ServoID or Type blocks the add: with a
                    // gauge on servo A of type X present, a new gauge on servo B of type X is
                    // disposed and the existing one returned.
                    lSel = mlGaugesList.Find(item => (item != null) && ((item.ServoID == oGauge.ServoID) || (item.Type == oGauge.Type)));
                    if (lSel == null)
                    {
                        lSel = oGauge;
                        mlGaugesList.Add(lSel);
                        lSel.LogMessage += OnLogMessage;
                        lSel.PmdgEvt += OnPmdgEvt;
                    }
                    else if (!ReferenceEquals(lSel, oGauge))
                    {
                        bDisposeIncoming = true;
                    }
                }

            }

            if (bDisposeIncoming)
            {
                oGauge.Dispose();
            }
            return lSel;
        }
        /// <summary>
        /// Both SubscribeXP overloads only forward to the base.
        /// </summary>
        protected override void SubscribeXP(DataRefElement datarefElem, int frequency = -1)
        {
            base.SubscribeXP(datarefElem, frequency);
        }
        protected override void SubscribeXP(StringDataRefElement datarefElem, int frequency = -1)
        {
            base.SubscribeXP(datarefElem, frequency);
        }

        /// <summary>
        /// The module's own datarefs are subscribed after the base call, both with frequency 25;
        /// then each child subscribes itself, walking snapshots of the child lists.
        /// </summary>
        public override void SubscribeXP()
        {
            base.SubscribeXP();
            SubscribeXP(DataRefs.CockpitElectricalAvionicsOn, 25);
            SubscribeXP(ZiboDataRefs.B738_electric_battery_pos, 25);
            // Iniciar la subscripción a las variables de X-Plane
            foreach (SimMod_IDC iChild in ModulesList)
            {
                iChild?.SubscribeXP();
            }
            foreach (Gauge_ByServo oGauge in GaugesList)
            {
                oGauge?.SubscribeXP();
            }
        }

        /// <summary>
        /// Children unsubscribe first, then this module drops all of its own subscriptions.
        /// </summary>
        public virtual void UnSubscribeXP()
        {
            foreach (SimMod_IDC iChild in ModulesList)
            {
                iChild?.UnSubscribeXP();
            }
            foreach (Gauge_ByServo oGauge in GaugesList)
            {
                oGauge?.UnSubscribeXP();
            }

            UnSubscribeAllXP();
        }
        /// <summary>
        /// Every sub-panel's lamps off and displays blank, when the simulator goes away.
        /// </summary>
        public void ResetHardwareStateFS2020()
        {
            foreach (SimMod_IDC iChild in ModulesList)
            {
                iChild?.ResetHardwareStateFS2020();
            }
        }
        /// <summary>
        /// Only the battery position dataref changes state, setting power from its value;
        /// avionics_on is matched but does nothing.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            switch (dataref)
            {
                case "laminar/B738/electric/battery_pos":
                    SetModPowerXP(value);
                    break;
                case "sim/cockpit/electrical/avionics_on":
                    break;
            }
        }
        /// <summary>
        /// Stores the raw value as Power, then pushes the same value to every non-null child
        /// module; gauges are not updated here.
        /// </summary>
        public override void SetModPowerXP(float value)
        {
            Power = value;
            foreach (var iIDCmod in ModulesList)
            {
                iIDCmod?.SetModPowerXP(value);
            }
        }
        /// <summary>
        /// For each child, power is set before CommitPowerStateFS2020, so the commit works on the
        /// new state.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            Power = value;
            foreach (var iIDCmod in ModulesList)
            {
                iIDCmod?.SetModPowerSC(miField, value, oListVars2);
                // The sub-panel's lamps and displays follow its new power state.
                iIDCmod?.CommitPowerStateFS2020();
            }
        }
    }
}
