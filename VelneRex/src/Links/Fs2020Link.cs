using SimDefinitions;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRex.Modules;

namespace VelneRex.Links
{
    /// <summary>
    /// The link to MSFS 2020 with the PMDG 737: "&lt;PMDG_NG3_SimVar&gt; &lt;value&gt;" and
    /// "&lt;SeveralModsSimVar&gt; &lt;value&gt;" come in, "&lt;PMDGEvents&gt; &lt;value&gt;" and
    /// "&lt;SimConnectEvent&gt; &lt;value&gt;" go out.
    /// </summary>
    public class Fs2020Link : SimLink
    {
        #region Members

        // the current values, indexed by variable (null until received), as the panels read them
        private readonly PmdgData[] maPmdgData = new PmdgData[(int)Enum.GetValues<PMDG_NG3_SimVar>().Max() + 1];
        private readonly SimConnectData[] maSimConnectData = new SimConnectData[(int)Enum.GetValues<SeveralModsSimVar>().Max() + 1];

        #endregion

        #region Constructors

        public Fs2020Link(CylaRix oCylaRix, int iPort) : base(oCylaRix, iPort)
        {
            oCylaRix.PmdgEvt += (s, e) => SendLine(e.miEvt + " " + e.miVal);
            oCylaRix.SimConnectEvt += (s, e) => SendLine(e.miEvt + " " + e.miVal);
        }

        #endregion

        #region Methods

        protected override void OnSimulatorConnected()
        {
            moCylaRix.SynchronizeDigitalInputsFS2020();
            moCylaRix.SynchronizeAnalogInputsFS2020();
        }

        protected override void OnSimulatorGone()
        {
            moCylaRix.ResetDigitalSynchronizationFS2020();
            moCylaRix.ResetHardwareStateFS2020();
        }

        /// <summary>
        /// A PMDG variable goes to the power of every panel, then with the list of current values
        /// to every sub-panel and gauge; a SimConnect variable to every sub-panel and gauge.
        /// </summary>
        protected override void OnValue(string sName, string sVal)
        {
            if (Enum.TryParse(sName, out PMDG_NG3_SimVar iField))
            {
                maPmdgData[(int)iField] = new PmdgData { miField = iField, msVal = sVal };
                List<PmdgData> lAll = new List<PmdgData>(maPmdgData);
                moCylaRix.SetPower(iField, sVal, lAll);
                foreach (SimMod_PlugAndFly oPanel in moCylaRix.PlugFlyModsList)
                {
                    oPanel.ModulesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
                    oPanel.GaugesList.ForEach(item => item.ReceivePmdgDataFromFS2020Server(iField, sVal, lAll));
                }
            }
            else if (Enum.TryParse(sName, out SeveralModsSimVar iVar))
            {
                maSimConnectData[(int)iVar] = new SimConnectData { miField = iVar, msVal = sVal };
                List<SimConnectData> lAll = new List<SimConnectData>(maSimConnectData);
                foreach (SimMod_PlugAndFly oPanel in moCylaRix.PlugFlyModsList)
                {
                    oPanel.ModulesList.ForEach(item => item.ReceiveSimConnectDataFromFS2020Server(iVar, sVal, lAll));
                }
            }
            else
            {
                Console.WriteLine("ERROR unknown FS2020 variable " + sName);
            }
        }

        #endregion
    }
}
