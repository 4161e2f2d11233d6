/*
 * A panel module with only an FS2020 path: it overrides neither AddComps nor any X-Plane method.
 * Incoming data and pin changes go to the base class, with little handling of its own.
 */
using System;
using System.Collections.Generic;
using XPGartevoConnector;
using SimDefinitions;
using SimCards;
using GartevoComponents;
using VelneRex.Events;
using SimDefinitions.Events;

namespace VelneRex.Modules.MIP
{
    public class FOBC_IDC : SimMod_IDC
    {
        public FOBC_IDC(
            CylaRix oCylaRix,
            Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "FOBC";
            Type = SimModType.SC_FOBC;
        }

        /// <summary>
        /// The four selected-value fields are accepted and dropped, so they are not logged. Every
        /// other field is reported as not managed.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            bool bOn = false;

            if (sVal == "0") bOn = false;
            else if (sVal == "1") bOn = true;

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            switch (iField)
            {
                case SimDefinitions.PMDG_NG3_SimVar.B738_FltInstr_Selected_Course:
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_FltInstr_HDG_Selected:
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_FltInstr_ALT_Selected:
                    break;
                case SimDefinitions.PMDG_NG3_SimVar.B738_FltInstr_IAS_Selected:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed"));
                    break;
            }
        }

        /// <summary>
        /// The switch has no cases, so iEvt stays PMDG_NG3_None and pin changes get only the base
        /// handling.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = PMDGEvents.PMDG_NG3_None;
            uint attPar = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
            }

            if ((uint)iEvt > 0)
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, attPar));
        }

    }
}
