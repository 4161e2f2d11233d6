/*
 * Defines a plug-and-fly module variant marked as ModLine.Virtual that assigns its X-Plane
 * connector after the base constructor and keeps its own server address and release strings.
 * X-Plane data handling follows the parent's battery-position switch but logs any exception
 * through OnLogMessage instead of letting it escape. Its power overrides store Power and forward
 * the value to each child module.
 */
using System;
using SimDefinitions.Events;
using SimDefinitions;
using VelneRex.Modules;
using XPGartevoConnector;
using System.Collections.Generic;

namespace VelneRex.Modules
{
    public abstract class SimMod_Virtual : SimMod_PlugAndFly
    {
        public string ServerIP { get; set; }

        public int ServerPort { get; set; }

        public string Release { get; set; }


        public SimMod_Virtual(CylaRix oCylaRix, Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.Unknown) : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {
            // Overrides the Line the base constructor took from the config.
            Line = ModLine.Virtual;
            moXPConnector = oXPConnector;
        }

        /// <summary>
        /// Only stores the address; nothing here opens a connection.
        /// </summary>
        public void SetIP(string sIP, int iPort)
        {
            ServerIP = sIP;
            ServerPort = iPort;
        }
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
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
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs($"Error processing X-Plane data for virtual module {Denomination}: {ex.Message}", true));
            }
        }
        public override void SetModPowerXP(float value)
        {
            Power = value;
            foreach (var iIDCmod in ModulesList)
            {
                iIDCmod.SetModPowerXP(value);
            }
        }
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2=null)
        {
            Power = value;
            foreach (var iIDCmod in ModulesList)
            {
                iIDCmod.SetModPowerSC(miField, value, oListVars2);
            }
        }
    }
}
