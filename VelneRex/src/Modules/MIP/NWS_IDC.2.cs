using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using VelneRex.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XPSismoConnector;

namespace VelneRex.Modules.MIP
{
    /// <summary>
    /// Class managing the Nose Wheel Steering IDC of the MIP
    /// </summary>
    public class NWS_IDC : SimMod_IDC
    {
        #region Variables
        /// <summary>
        /// Cover status
        /// </summary>
        private float nws_Cover;

        /// <summary>
        /// NWS switch position
        /// </summary>
        private float nws_SW;
        #endregion

        #region Constructors
        /// <summary>
        /// Parent module constructor
        /// </summary>
        /// <param name="oCylaRix"></param>
        /// <param name="iSimMod"></param>
        /// <param name="oIdcMod"></param>
        /// <param name="sRef"></param>
        /// <param name="oFatherEthMod"></param>
        /// <param name="oXPConnector"></param>
        public NWS_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            // Denomination and Type identify this module; Type appears in every exception message
            // logged below.
            Denomination = "NWS";
            Type = SimModType.NWS;

            // Initialize datarefs receives
            nws_Cover = -1f;
            // -1 means "not yet received from X-Plane". Each sync below waits until the other
            // value is above -1, so the hardware is never driven from half-known cover and switch
            // states.
            nws_SW = -1f;
        }
        #endregion

        #region Module components declaration and dataref subscription
        /// <summary>
        /// Description of all the module's PIN
        /// </summary>
        public override void AddComps()
        {
            // The only component is the two-position NWS switch; the input handlers identify it by
            // component ID 270.
            AddComp(CompDen.NWS_Switch, CompType.HardwareSwitch, SwitchType.Switch2Positions);
        }

        /// <summary>
        /// Dataref subscriptions
        /// </summary>
        public override void SubscribeXP()
        {
                // Both datarefs are needed because the switch position is only applied together
                // with the cover state.
                SubscribeXP(ZiboDataRefs.B738_switches_nose_steer_pos, 25);
                SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position10, 25);
                // The base subscriptions are added after this module's own.
                base.SubscribeXP();
        }
        #endregion

        #region Receive data
        /// <summary>
        /// Treat the multiple datarefs one by one as they all come freely to that function
        /// </summary>
        /// <param name="dataref">dataref path</param>
        /// <param name="value">new dataref value</param>
        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            // While disabled, nothing is cached. Both values can stay at -1 until the next update
            // after the module is enabled.
            if (Enabled)
            {
                switch (dataref)
                {
                    case ZiboDataRefs.B738_button_switch_cover_position10:
                        // Set to 1 as soon as the value is greater than 0, as there are multiple possibilities for the cover to be open (228, 89 or 1), 0 is alway closed.
                        if ((value) > 0)
                        {
                            // Store 1 so that every open position reads as the same "open" value.
                            // For example, 228 and 89 both become 1.
                            nws_Cover = 1f;
                        }
                        else
                        {
                            // Zero or a negative value is kept as received. A negative value keeps
                            // the cover counted as unknown for the switch branch.
                            nws_Cover = value;
                        }
                        // SYNCHRONIZE IF NEW COVER STATUS && KNOWN SWITCH STATUS
                        if (nws_SW > -1)
                        {
                            SyncroHW_Switch2P_WithXplane(CompDen.NWS_Switch, nws_SW, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                        }
                        break;

                    // The switch position is cached first, so a later cover update can resync the
                    // hardware with it.
                    case ZiboDataRefs.B738_switches_nose_steer_pos:
                        // KEEP VALUE AS RECEIVE DFROM X-PLANE (VALUE 0 IS VALID AS WELL)
                        nws_SW = value;
                        // SYNCHRONIZE IF KNOWN COVER STATUS
                        if (nws_Cover > -1)
                        {
                            SyncroHW_Switch2P_WithXplane(CompDen.NWS_Switch, value, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                        }
                        break;
                }
                // The base handler receives every dataref, including the ones not handled above.
                base.ReceiveDataFromXplaneServer(dataref, value);
            }
        }

        /// <summary>
        /// String datarefs are ignored by this module.
        /// </summary>
        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }
        #endregion

        #region Manage hardware input from sim cards (Xplane)
        /// <summary>
        /// Manage hardware input from the SimCards for this module
        /// </summary>
        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                if (moXPConnector != null && Enabled)
                {
                    if (moXPConnector?.LocalEP() != null)
                    {
                        // 270 is the NWS switch; other pins on this module send nothing to
                        // X-Plane.
                        if (Convert.ToInt16(oPin.ConnectedCompID) == 270) // NWS switch
                        {
                            SendXP_SW2P_Pos(oPin, ZiboCommands.B738_switch_nose_steer_alt, ZiboCommands.B738_switch_nose_steer_norm, nws_Cover, ZiboCommands.B738_button_switch_cover10);
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failing pin does not propagate to
                // the caller.
                OnLogMessage(this, new FsLogEventArgs($"Exception {this.Type}: ManageSimCardDigInputXP: {ex.Message} / {ex.TargetSite}", false));
            }
        }
        #endregion

        #region Manage PMDG data ONLY
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // The base handler runs for every field, before the field check.
            base.ReceivePmdgDataFromFS2020Server(iField, sVal);

            // RECEIVE DATA FROM PMDG
            if (iField == PMDG_NG3_SimVar.NWS_Cover)
            {
                // A cover update resyncs both the guard and the switch, guard first, so the switch
                // is handled after its guard state.
                SyncroSC_ToggleSW_2P(CompDen.NWS_Switch, PMDGEvents.EVT_NOSE_WHEEL_STEERING_SWITCH_GUARD);

                SyncroSC_ToggleSW_2P(CompDen.NWS_Switch, PMDGEvents.EVT_NOSE_WHEEL_STEERING_SWITCH, true);

            }
            else
            {
                OnLogMessage(this, new FsLogEventArgs("Received Data from PMDG that is not for the NWS. Variable: " + iField.ToString()));
            }
        }
        #endregion

        #region Manage hardware inputs FS2020 PMDG
        /// <summary>
        /// Manage hardware input from the SimCards for this module to PMDG 
        /// </summary>
        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            // 0 means "no event". The final check sends the switch event only when it was set.
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            if ((int)oPin.ConnectedCompID == 270) // NWS switch
            {
                // SWITCH ON/ON, RELAY ON - MAKE SURE INVERSION IF NECESSARY
                if (oPin.State == false)
                {
                    // With the pin state false, the guard event gets 1 and the switch event is
                    // prepared. With state true, only the guard event is sent, with 0.
                    iVal = 1;
                    iEvt = PMDGEvents.EVT_NOSE_WHEEL_STEERING_SWITCH;
                }
                else
                {
                    iVal = 0;
                }
                // The guard event is sent for pin 270 in either state, before the switch event.
                OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_NOSE_WHEEL_STEERING_SWITCH_GUARD, iVal));

                // SWITCH ON/ON, RELAY ON - MAKE SURE INVERSION IF NECESSARY
                if (oPin.State == false)
                {
                    // The value is recomputed for the switch event. For example, pin false sends
                    // guard 1, then the switch event with 0. Pin true sends guard 0 only.
                    iVal = 0;
                }
                else
                {
                    iVal = 1;
                }
            }
            

            // Reached with an event only when pin 270 is false.
            if (iEvt > 0)
            {
                OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
            }
        }
        #endregion
    }
}
