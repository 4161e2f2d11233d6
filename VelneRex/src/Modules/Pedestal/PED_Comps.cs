/*
 * Drives two panel-backlighting relays, C140 and C141, from three simulator paths. For IFly, both
 * relays follow MCP display power. For X-Plane, SetModPowerXP sends the module power value
 * straight to both relays. For FS2020 PMDG, the relays light only when the stored panel brightness
 * is above zero and the overhead main instrument panel bus is powered. Brightness updates and
 * bus-power updates arrive through separate calls, so miPanelBrightness carries the last
 * brightness into later bus-power checks.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using SimDefinitions.IFly;
using GartevoComponents;
using VelneRex.Modules;
using VelneRex.Modules.MCP;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class PED_Comps : SimMod_IDC
    {
        /// <summary>
        /// Last parsed PMDG main panel brightness; it stays 0 until a parseable value arrives,
        /// which keeps the PMDG backlight off.
        /// </summary>
        byte miPanelBrightness;

        public override bool SupportsIFly => true;

        /// <summary>
        /// Delegates to MCP display power so the pedestal backlight and the MCP displays switch
        /// together.
        /// </summary>
        public static bool IsIFlyBacklightOn(IFlyData? snapshot)
        {
            return MCP_IDC.AreIFlyDisplaysPowered(snapshot);
        }

        public override void ReceiveIFlyData(IFlyData? snapshot)
        {
            bool isOn = IsIFlyBacklightOn(snapshot);
            // Both relays always receive the same state, as in UpdatePanelBacklighting.
            SendDigOutIndependentPower(CompDen.C140, CompType.RELAY, isOn);
            SendDigOutIndependentPower(CompDen.C141, CompType.RELAY, isOn);
        }

        public PED_Comps(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector? oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Some PED Components";
            Type = SimModType.PED_COMPS;
        }

        // Component configuration
        public override void AddComps()
        {
            // Both relays are registered as panel backlighting; every handler below addresses them
            // by these same ids.
            AddComp(CompDen.C140, CompType.RELAY, ReleType.Panel_Backlighting);
            AddComp(CompDen.C141, CompType.RELAY, ReleType.Panel_Backlighting);
        }

        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            base.ReceiveDataFromXplaneServer(dataref, value);
        }
        /// XPlane
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null)
                {
                    // Returns without handling the pin when the connector has no local endpoint.
                    if (moXPConnector?.LocalEP() == null) return;

                    switch (oPin.ConnectedCompID)
                    {
                        default: break;
                    }
                }
            }
            catch (Exception error)
            {
                // Exceptions are logged rather than rethrown, so one bad input does not stop later
                // ones.
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputXP: {error.Message} / {error.TargetSite}", false));
            }
        }
        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                // In X-Plane the relays follow the float module power value, not a brightness
                // setting.
                SendDigOut(CompDen.C140, CompType.RELAY, value);
                SendDigOut(CompDen.C141, CompType.RELAY, value);
            }
            catch (Exception) { throw; }
        }

        // FS2020 PMDG
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData>? AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);

                if (iField == PMDG_NG3_SimVar.MAIN_PANEL_BRIGHTNESS)
                {
                    // A failed parse, such as "abc" or "300" (beyond the byte range), leaves the
                    // previous brightness in place, but the backlight is still recomputed below.
                    if (byte.TryParse(sVal, out byte panelBrightness))
                        miPanelBrightness = panelBrightness;

                    // Passes the brightness field with 0 and the data list, so IsPmdgBusPowered
                    // gets the overhead panel power state without a current bus value.
                    UpdatePanelBacklighting(iField, 0, AllPmdgData);
                }
            }
            catch (Exception error) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ReceivePmdgDataFromFS2020Server: {error.Message} / {error.TargetSite}", false)); }
        }
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and dropped before the base handler sees it.
                if (oPin == null) { OnLogMessage(this, new FsLogEventArgs($"{Type}: null BoardPin received in ManageSimCardDigInputFS2020", false)); return; }

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                    default: break;
                }
            }
            catch (Exception error)
            {
                OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: ManageSimCardDigInputFS2020: {error.Message} / {error.TargetSite}", false));
            }
        }

        void UpdatePanelBacklighting(PMDG_NG3_SimVar currentField, float currentValue, List<PmdgData>? snapshot)
        {
            bool panelBusPowered = IsPmdgBusPowered(currentField, currentValue, snapshot, PMDG_NG3_SimVar.OVERHEAD_MAIN_INST_PANEL_POWER_ON);
            // Both conditions are needed: brightness 0 with the bus powered gives off, and
            // brightness 40 with the bus unpowered also gives off.
            bool backlightOn = miPanelBrightness > 0 && panelBusPowered;

            SendDigOutIndependentPower(CompDen.C140, CompType.RELAY, backlightOn);
            SendDigOutIndependentPower(CompDen.C141, CompType.RELAY, backlightOn);
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData>? oListVars2 = null)
        {
            try
            {
                // The list is stored before the field check, so it refreshes even for fields that
                // do not affect backlighting.
                AllPmdgDataList = oListVars2;
                // Only the overhead panel power field re-evaluates the backlight, passing its
                // value as the current bus value.
                if (miField == PMDG_NG3_SimVar.OVERHEAD_MAIN_INST_PANEL_POWER_ON)
                    UpdatePanelBacklighting(miField, value, oListVars2);
            }
            catch (Exception error) { OnLogMessage(this, new FsLogEventArgs($"Exception {Type}: SetModPowerSC: {error.Message} / {error.TargetSite}", false)); }
        }
    }
}
