/*
 * Handles the FOBC module on the FS2020 path. Incoming PMDG variables go to the base class first.
 * The speed brake lever and stab trim knob variables for either seat are then accepted without
 * further action, and any other variable is logged as non-critical together with the module type.
 * Digital pin changes are passed to the base class, but the local switch assigns no event, so ev
 * stays zero and nothing more is raised. Exceptions are logged rather than propagated.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    public class FOBC_IDC : SimMod_IDC
    {
        #region Structors
        public FOBC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
                SimMod_SCEth oFatherEthMod, XPGartevoConnector.XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "FOBC";
            Type = SimModType.FOBC;
        }
        #endregion // Structors


        #region External Events Handlers
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            int iVal = 0;
            switch (sVal)
            {
                case "0":
                    iVal = 0;
                    break;
                case "1":
                    iVal = 1;
                    break;
            }
            // AllPmdgData is not forwarded. The base call comes before the check, so unmanaged
            // variables still reach the base class.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_SPEED_BRAKE_LEVER_CPT:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_SPEED_BRAKE_LEVER_FO:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_STAB_TRIM_KNOB_CPT:
                case PMDG_NG3_SimVar.MIP_FLTCTRLS_STAB_TRIM_KNOB_FO:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + Type + " / Variable: " + iField + " not managed", false));
                    break;
            }

        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // A null pin returns before the base class sees it.
            if (oPin == null)
                return;
            try
            {
                var ev     = (PMDGEvents)0;
                var value  = (uint)0;

                base.ManageSimCardDigInputFS2020(oPin);

                switch (oPin.ConnectedCompID)
                {
                }

                if (ev > 0)
                    OnPmdgEvt(this, new PmdgEvtArgs(ev, value));
            }
            catch (Exception ex)
            {
                OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputFS2020: {1} / {2}", Type, ex.Message, ex.TargetSite), false));
            }
        }

        #endregion // External Events Handlers

    }
}
