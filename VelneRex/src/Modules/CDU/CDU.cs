/*
 * Builds the CDU Ethernet module and drives its TCP servers. The constructor fixes the module's
 * identity, sets the FSUIPC application and reads the server address and port from ModulesCfg.
 * AddIDC_Mods registers one IDC configuration at the captain-facing location. AddIDC_Mod creates a
 * CDU_Eth child for that location only when none exists, gives it the stored address and port, and
 * adds it to the module list. StartTcpServer and StopTcpServer later walk that list, so the
 * address must be set before any child is created.
 */
using System;
using System.Reflection;
using SimCards;
using SimDefinitions.Events;
using VelneRex.Events;
using static SimDefinitions.gff;
using XPGartevoConnector;
using SimDefinitions;

namespace VelneRex.Modules.CDU
{
    public class CDU : SimMod_Virtual
    {
        public CDU(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, ModLoc iLoc = ModLoc.NA1): base(oCylaRix, iSimMod , oCfgMod, sRef, oXPConnector, iLoc )
        {
            Denomination = "CDU";
            Module = SimModPF.CDU;
            Type = SimModType.CDU;
            GartevoApplication = GartevoApp.FSUIPC;
            // AddIDC_Mod passes ServerIP and ServerPort to each CDU_Eth child it creates.
            ServerIP = ModulesCfg.CduIP;
            ServerPort = ModulesCfg.CduPort;
        }

        public override void AddIDC_Mods()
        {
            IdcModCfg oIdcMod;
            try
            {
                base.AddIDC_Mods();
                    // Every version falls through to the default branch, including versions not
                    // listed, so all versions get the same captain-facing CDU configuration.
                    switch (this.Version)
                    {
                        case "V2":
                        case "V2.1":
                        case "V3":
                        case "V3.1":
                        default:
                        oIdcMod = new IdcModCfg(ModLoc.Facing_Captain, SimModType.CDU, "VX", true, "ALPHA", "NA", "");
                            // This calls the AddIDC_Mod override below, which reuses an existing
                            // CDU child if there is one.
                            AddIDC_Mod(oIdcMod, "S7NG-PED-M-AL-A10-1530");
                            break;
                    }
       

            }
            catch (Exception)
            {

                // A bare throw rethrows the same exception with its stack trace, so callers see
                // the original failure.
                throw;
            }
        }
        private void AddIDC_ModsV2()
        {
            try
            {
                foreach (IdcModCfg i in this.CfgMod.IdcModsList)
                {
                    switch (i.Type)
                    {
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        protected override SimMod_IDC AddIDC_Mod(IdcModCfg oIdcMod, string sRef)
        {
            SimMod_IDC moMod = null;
            try
            {
                // The lookup is by type and a fixed location, not by oIdcMod, so repeated calls
                // share one CDU child.
                moMod = FindMod_IDC(SimModType.CDU, ModLoc.Facing_Captain);
                if (moMod == null)
                {
                    // The child is cast to CDU_Eth because SetIP belongs to that type, not to the
                    // SimMod_IDC variable.
                    moMod = new CDU_Eth(moCylaRix, this.SimModel, oIdcMod, sRef, this, moXPConnector);
                    ((CDU_Eth)moMod).SetIP(this.ServerIP, this.ServerPort);
                    if (moMod != null)
                    {
                        // AddMod's return value replaces moMod, so the caller gets whatever
                        // instance AddMod keeps.
                        moMod = AddMod(moMod);
                    }
                }
                // The base registration runs on both paths, whether the child was found or newly
                // created.
                base.AddIDC_Mod(oIdcMod, sRef);
            }
            catch (Exception)
            {

                throw;
            }
            return moMod;
        }
        public void StartTcpServer()
        {
            try
            {
                // Every entry in ModulesList must be a CDU_Eth, because any other type makes the
                // cast throw and the catch rethrows it.
                foreach (SimMod_IDC m in ModulesList)
                {
                    ((CDU_Eth)m).StartTcpServer();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        public void StopTcpServer()
        {
            try
            {
                // The same rule holds here: every listed module is cast to CDU_Eth before its
                // server is stopped.
                foreach (SimMod_IDC m in ModulesList)
                {
                    ((CDU_Eth)m).StopTcpServer();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        public override void UnSubscribeXP()
        {
            try
            {
                base.UnSubscribeXP();
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
