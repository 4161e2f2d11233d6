/*
 * Keeps a guarded passenger oxygen switch and its annunciator in step with either an X-Plane feed
 * or a PMDG NG3 feed. For X-Plane, it subscribes to the annunciator, the cover position and the
 * switch position, and stores the last cover and switch values in fields that hold -1 until the
 * first update. These fields decide when the hardware switch is first synchronized with the
 * simulator, and the pin handler receives the cover value with each toggle. UnSubscribeXP restores
 * the initial values, so a new subscription repeats the first-sync logic. The PMDG path maps the
 * light and switch variables and turns pin edges into oxygen events.
 */
using VelneRex.Events;

using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    public class OXY_IDC : SimMod_IDC
    {
        /// <summary>
        /// Last cover position from X-Plane. Any positive value is stored as 1, and -1 means no
        /// cover update has arrived yet.
        /// </summary>
        private float dcCover;
        /// <summary>
        /// True until the first cover update is handled, so the cover case syncs the switch at most
        /// once per subscription.
        /// </summary>
        private bool mbCover;
        /// <summary>
        /// Last switch position from X-Plane, or -1 until the first switch update arrives.
        /// </summary>
        private float dcSW;

        // ***********************************************************
        // Metodos de inicializacion
        // ***********************************************************

        public OXY_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef,
            SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null)
            : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            this.Denomination = "Oxygen Panel";
            this.Type = SimModType.OXY_IDC;
            this.dcSW = -1f;
            this.dcCover = -1f;
            this.mbCover = true;
        }

        public override void AddComps()
        {
            this.AddComp(CompDen.OXY_SWITCH, CompType.SW, SwitchType.NORMAL);
            this.AddComp(CompDen.OXY_MAIN_LT, CompType.LIGHT, LedType.MainAnnunciator);
        }

        // ***********************************************************
        // Metodos de Sim XPlane
        // ***********************************************************

        public override void SubscribeXP()
        {
            this.SubscribeXP(ZiboDataRefs.B738_annunciator_pax_oxy, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_button_switch_cover_position7, 25.0f);
            this.SubscribeXP(ZiboDataRefs.B738_one_way_switch_pax_oxy_pos, 25.0f);
            base.SubscribeXP();
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, string value)
        {
        }

        protected override void ReceiveDataFromXplaneServer(string dataref, float value)
        {
            try
            {
                if (this.Enabled == true)
                {
                    switch (dataref)
                    {
                        // Whichever of the cover and switch updates arrives second triggers the
                        // cover-aware sync. If the switch came first, so dcSW is 0 or 1, the first
                        // cover update syncs using the raw cover value, and later cover updates
                        // only refresh dcCover because mbCover is now false. For example, a cover
                        // value of 0.5 is stored as 1 but passed to the sync as 0.5.
                        case ZiboDataRefs.B738_button_switch_cover_position7:
                            if (value > 0f)
                                this.dcCover = 1f;
                            else
                                this.dcCover = value;
                            if (this.dcSW > -1f)
                            {
                                if (this.mbCover == true)
                                    this.SyncroHW_Switch2P_WithXplane(CompDen.OXY_SWITCH, this.dcSW,
                                        ZiboCommands.B738_one_way_switch_pax_oxy_on, ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                        value, ZiboCommands.B738_button_switch_cover07, true);
                            }
                            this.mbCover = false;
                            break;
                        case ZiboDataRefs.B738_annunciator_pax_oxy:
                            this.SendDigOut(CompDen.OXY_MAIN_LT, CompType.LED, value);
                            break;
                        case ZiboDataRefs.B738_one_way_switch_pax_oxy_pos:
                            // When the cover is known and this is the first switch update, the
                            // sync includes the stored cover. Every other switch update, including
                            // one that arrives before any cover value, uses the overload without
                            // cover data.
                            if (this.dcCover > -1f && this.dcSW == -1f)
                                this.SyncroHW_Switch2P_WithXplane(CompDen.OXY_SWITCH, value,
                                                    ZiboCommands.B738_one_way_switch_pax_oxy_on, ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                                    this.dcCover, ZiboCommands.B738_button_switch_cover07, true);
                            else
                                this.SyncroHW_Switch2P_WithXplane(CompDen.OXY_SWITCH, value,
                                                    ZiboCommands.B738_one_way_switch_pax_oxy_on, ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                                    true, true);
                            // dcSW is set after the sync, so the test above sees -1 only on the
                            // first switch update.
                            this.dcSW = value;
                            break;
                    }

                    // The base handler also receives every dataref while the module is Enabled.
                    // Exceptions are logged with the module Type.
                    base.ReceiveDataFromXplaneServer(dataref, value);
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ReceiveDataFromXplaneServer: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        public override void ManageSimCardDigInputXP(BoardPin oPin)
        {
            try
            {
                // Returns without action when there is no connector, when the module is disabled,
                // or when LocalEP returns null.
                if (this.moXPConnector == null)
                    return;

                if (this.Enabled == false)
                    return;

                if (this.moXPConnector?.LocalEP() != null)
                {
                    switch (oPin.ConnectedCompID)
                    {
                        case CompDen.OXY_SWITCH:
                            // The current dcCover is passed along with the cover command and can
                            // still be -1 if no cover update has arrived.
                            this.SendXP_SW2P_Pos(oPin,
                                ZiboCommands.B738_one_way_switch_pax_oxy_on, ZiboCommands.B738_one_way_switch_pax_oxy_norm,
                                this.dcCover, ZiboCommands.B738_button_switch_cover07);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                this.OnLogMessage(this, new FsLogEventArgs(string.Format("Exception {0}: ManageSimCardDigInputXP: {1} / {2}", this.Type, e.Message, e.TargetSite), false));
            }
        }

        public override void SetModPowerXP(float value)
        {
            try
            {
                base.SetModPowerXP(value);
                if (this.Power == 1) { }
            }
            catch (Exception) { throw; }
        }

        public override void UnSubscribeXP()
        {
            base.UnSubscribeXP();
            // Resetting to the constructor values makes the next subscription treat both the cover
            // and the switch as unknown again.
            this.dcSW = -1f;
            this.dcCover = -1f;
            this.mbCover = true;
        }

        // ***********************************************************
        // Metodos de Sim PMDG NG3
        // ***********************************************************
        public override void ReceivePmdgDataFromFS2020Server(PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            // Only "0" and "1" are recognised; any other string leaves Val false.
            Boolean Val = false;

            if (sVal == "0")
                Val = false;
            else
            {
                if (sVal == "1")
                    Val = true;
            }

            base.ReceivePmdgDataFromFS2020Server(iField, sVal);
            switch (iField)
            {
                // The switch case calls the guarded toggle sync without using Val, so only the
                // light case depends on the parsed value.
                case PMDG_NG3_SimVar.var_copilot_PassengerOxygenSwitch:
                    this.SyncroSC_ToggleSW_WithGuard2P(CompDen.OXY_SWITCH, PMDGEvents.EVT_OH_OXYGEN_PASS_ON, PMDGEvents.EVT_OH_OXYGEN_PASS_NORMAL, false, true);
                    break;
                case PMDG_NG3_SimVar.var_copilot_PassengerOxygenLight:
                    this.SendDigOut(CompDen.OXY_MAIN_LT, CompType.LED, Val);
                    break;
                default:
                    this.OnLogMessage(this, new FsLogEventArgs("Received Data in " + this.Type.ToString() + " / Variable: " + iField.ToString() + " not managed", false));
                    break;
            }

        }

        public override void ManageSimCardDigInputFS2020(BoardPin oPin)
        {
            PMDGEvents iEvt = 0;
            uint iVal = 0;

            base.ManageSimCardDigInputFS2020(oPin);

            // A press sends PASS_ON with 1 and then, through the final block, PASS_NORMAL with 1.
            // A release sends only PASS_ON with 0 and leaves iEvt at 0, so the final block is
            // skipped.
            if ((CompDen)oPin.ConnectedCompID == CompDen.OXY_SWITCH)
            {
                if (oPin.State == false)
                {
                    this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_OXYGEN_PASS_ON, 1));
                    iVal = 1;
                    iEvt = PMDGEvents.EVT_OH_OXYGEN_PASS_NORMAL;
                }
                else
                {
                    this.OnPmdgEvt(this, new PmdgEvtArgs(PMDGEvents.EVT_OH_OXYGEN_PASS_ON, 0));
                    iVal = 0;
                }
            }
            if (iEvt > 0)
            {
                this.OnPmdgEvt(this, new PmdgEvtArgs(iEvt, iVal));
            }
        }

        public override void SetModPowerSC(PMDG_NG3_SimVar miField, float value, List<PmdgData> oListVars2 = null)
        {
            // Only the passenger oxygen switch variable changes Power, and its float value is
            // stored as is. Other fields leave Power unchanged, and the base is not called.
            if (miField == PMDG_NG3_SimVar.SWITCH_pass_Oxygen)
                this.Power = value;
        }
    }
}
