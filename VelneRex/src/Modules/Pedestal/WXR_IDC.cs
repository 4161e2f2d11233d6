/*
 * Declares the WXR pedestal submodule. It registers a gain encoder, logs incoming PMDG fields as
 * unmanaged, passes digital inputs to the base handler and tracks its power from one PMDG
 * variable; exceptions in the FS2020 handlers are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.Pedestal
{
    public class WXR_IDC : SimMod_IDC
    {
        public delegate void LogHandler(string message, bool bCritical);
        public static event LogHandler OnLog;

        public WXR_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
                            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "WXR";
            Type = SimModType.WXR;
            // The gain knob is an SC_ENC component of rotary type GAIN, the one component this
            // constructor adds.
            AddComp(CompDen.WXR_GAIN, CompType.SC_ENC, RotaryType.GAIN);
        }

        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            try
            {
                base.ReceivePmdgDataFromFS2020Server(iField, sVal);
                // Each field reaching this override is logged as not managed, after the base
                // handler has run.
                OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type + " / Variable: " + iField + " not managed"));
            }
            catch (Exception ex)
            {
                // Failures are logged with the exception message and the throwing method instead
                // of propagating to the caller.
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ReceivePmdgDataFromFS2020Server: {1} / {2}",
                                                                                           Type, ex.Message, ex.TargetSite)));
            }
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            try
            {
                // A null pin is logged and dropped before the base handler sees it.
                if (oPin == null)
                {
                    OnLogMessage(this, new FsLogEventArgs(String.Format("{0}: null BoardPin received in ManageSimCardDigInputFS2020", Type)));
                    return;
                }
                PMDGEvents wxrEvent = PMDGEvents.NULL;
                uint value = 0;

                base.ManageSimCardDigInputFS2020(oPin);

                if(wxrEvent != PMDGEvents.NULL)
                {
                    OnPmdgEvt(this, new VelneRex.Events.PmdgEvtArgs(wxrEvent, value));
                }
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(String.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}",
                                                                                       Type, ex.Message, ex.TargetSite)));
            }
        }


        /// <summary>
        /// Only ERJ_WXR_POWER updates Power, storing the simulator value as given. Every other
        /// field is ignored, and the base method is not called.
        /// </summary>
        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            if (miField == PMDG_NG3_SimVar.ERJ_WXR_POWER)
                Power = value;
        }
    }
}
