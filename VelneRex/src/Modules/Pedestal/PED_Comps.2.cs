/*
 * Drives two pedestal digital outputs, the left-bottom light and its cover, from the power value
 * that each simulator path reports. AddComps registers both outputs, and the power handlers later
 * address them by the same CompDen and CompType. On the XP path, SetModPowerXP forwards every
 * power value to both outputs. On the FS2020 path, SetModPowerSC reacts only to the pedestal
 * background lighting variable and also stores that value in Power. The input handlers defer to
 * the base class or guard on the connector.
 */
using System;
using System.Collections.Generic;
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPSismoConnector;
using EA.TelmeLix.Components;
using EA.TelmeLix.FlightSimSuite;

namespace VelneRex.Modules.Pedestal
{
    public class PED_Comps : SimMod_IDC
    {

        /// <summary>
        /// The base constructor runs first; the Type set here later appears in the exception log
        /// text.
        /// </summary>
        public PED_Comps(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "Some PED Components";
            Type = SimModType.PED_Comps;
        }


        /// <summary>
        /// Both outputs are two-position normally-closed switches, so SendDigOut can drive each one
        /// from a single float.
        /// </summary>
        public override void AddComps()
        {
            AddComp(CompDen.LN_LEFT_BOTTOM, CompType.DigOut, ReleType.SW_2Pos_NC);
            AddComp(CompDen.LN_LEFT_BOTTOM_COVER, CompType.DigOut, ReleType.SW_2Pos_NC);
        }

        public override void SubscribeXP()
        {
            base.SubscribeXP();
        }


        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            base.ReceiveDataFromXplaneServer(dataref, value);
        }


        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                CompDen iDen = oPin.ConnectedCompID;
                // Nothing is handled unless a connector exists and its LocalEP call returns
                // non-null.
                if (null != moXPConnector && null != moXPConnector.LocalEP())
                {
                    switch (iDen)
                    {

                        default:
                            break;
                    }
                }
            }
            catch (Exception ee)
            {
                // The exception is logged with the module Type and the failing method, and it is
                // not rethrown, so one bad input does not stop the caller.
                string sMsg = string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", Type, ee.Message, ee.TargetSite);
                FsLogEventArgs oErrEvent = new FsLogEventArgs(sMsg, false);
                OnLogMessage(this, oErrEvent);
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                // The base power logic runs first, then the same value, such as 1, goes unchanged
                // to both outputs, so they always match.
                base.SetModPowerXP(value);
                SendDigOut(CompDen.LN_LEFT_BOTTOM, CompType.DigOut, value);
                SendDigOut(CompDen.LN_LEFT_BOTTOM_COVER, CompType.DigOut, value);
            }
            catch (Exception)
            {

                throw;
            }
        }
        #region FS2020--------------------------------------------------
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            switch (sVal)
            {
                case "0":
                    break;
                case "1":
                default:
                    break;
            }
            // sVal changes nothing here, and AllPmdgData is not passed on to the base.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            //First Manage the SimCards Inputs
            base.ManageSimCardDigInputFS2020(oPin);

            switch (oPin.ConnectedCompID)
            {
                default:
                    break;
            }
        }



        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            try
            {
                base.SetModPowerSC(miField, value);
                switch (miField)
                {
                    case PMDG_NG3_SimVar.LTS_AntiCollision:
                        break;
                    // Only this variable updates Power and the outputs; LTS_AntiCollision and all
                    // others reach only the base call above.
                    case PMDG_NG3_SimVar.LTS_PedestalBackground:
                        Power = value;
                        SendDigOut(CompDen.LN_LEFT_BOTTOM, CompType.DigOut, value);
                        SendDigOut(CompDen.LN_LEFT_BOTTOM_COVER, CompType.DigOut, value);

                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion

    }
}
