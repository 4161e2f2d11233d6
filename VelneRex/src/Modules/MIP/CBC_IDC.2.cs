/*
 * Registers five potentiometer components of one type and listens to a set of FS2020 variables
 * without acting on them. Each FS2020 value is passed to the base and printed to the console.
 * Known variables are then ignored and all others are logged. FS2020 pin input does nothing, and
 * X-Plane analog input only prints readings from Pot_4.
 */
using System;
using System.Collections.Generic;
using SimDefinitions;
using SimDefinitions.Events;
using SimCards;
using VelneRex.Modules;
using System.Timers;
using XPGartevoConnector;
using VelneRex.Events;

namespace VelneRex.Modules.MIP
{
    //Class for MIP POT modules
    public class CBC_IDC : SimMod_IDC
    {
        public CBC_IDC(CylaRix oCylaRix, Aircraft iSimMod, IdcModCfg oIdcMod, string sRef, SimMod_SCEth oFatherEthMod, XPlaneConnector oXPConnector = null) : base(oCylaRix, iSimMod, oIdcMod, sRef, oFatherEthMod, oXPConnector)
        {
            Denomination = "CBC";

            Type = SimDefinitions.SimModType.ST_IDC_MIP_CBC;
        }
        public override void AddComps()
        {
            // Five pots, all registered as PT_MID_SECTOR.
            AddComp(CompDen.MIP_CBC_DU, CompType.CT_POT, PotType.PT_MID_SECTOR);
            AddComp(CompDen.MIP_CBC_L_POWER, CompType.CT_POT, PotType.PT_MID_SECTOR);
            AddComp(CompDen.MIP_CBC_L_SIGNAL, CompType.CT_POT, PotType.PT_MID_SECTOR);
            AddComp(CompDen.MIP_CBC_R_POWER, CompType.CT_POT, PotType.PT_MID_SECTOR);
            AddComp(CompDen.MIP_CBC_R_SIGNAL, CompType.CT_POT, PotType.PT_MID_SECTOR);
        }

        /// <summary>
        /// The listed cases are accepted with no action. Any other variable is logged as not for
        /// this module, after the base handler has already seen it.
        /// </summary>
        public override void ReceivePmdgDataFromFS2020Server(SimDefinitions.PMDG_NG3_SimVar iField, string sVal, List<PmdgData> AllPmdgData = null)
        {
            base.ReceivePmdgDataFromFS2020Server(iField, sVal, null);
            // Prints every incoming value before the switch, including values that end up logged
            // as unmanaged.
            Console.WriteLine("BRT: " + sVal);
            switch (iField)
            {
                case PMDG_NG3_SimVar.B738_BrightnessSelector_DU:
                    break;
                case PMDG_NG3_SimVar.B738_BrightnessSelector_LEFT_AFDS_POWER:
                    break;
                case PMDG_NG3_SimVar.B738_BrightnessSelector_LEFT_AFDS_SIGNAL:
                    break;
                case PMDG_NG3_SimVar.B738_BrightnessSelector_RIGHT_AFDS_POWER:
                    break;
                case PMDG_NG3_SimVar.B738_BrightnessSelector_RIGHT_AFDS_SIGNAL:
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_DETENT_LIGHTS:
                    break;
                case PMDG_NG3_SimVar.B738_ANNUNCIATOR_MASTER_CAUTION_LIGHT:
                    break;
                case PMDG_NG3_SimVar.B738_BackupALT_Trim:
                    break;
                case PMDG_NG3_SimVar.B738_OUTFLOW_VALVE_MANUAL:
                    break;
                case PMDG_NG3_SimVar.B738_UPPER_DU_BRT:
                    break;
                case PMDG_NG3_SimVar.B738_LOWER_DU_BRT:
                    break;
                default:
                    OnLogMessage(this, new FsLogEventArgs(message: "Received Data from PMDG that is not for the MIP. Variable: " + iField.ToString(), bCritical: false));
                    break;
            }
        }

        /// <summary>
        /// An empty override, so a pin change on this module does nothing for FS2020 and the base
        /// handler is not called.
        /// </summary>
        public override void ManageSimCardDigInputFS2020(SimCards.BoardPin oPin)
        {
            
        }

        

        /// <summary>
        /// Only Pot_4 is handled, and only by printing its reading. Other pots are ignored and the
        /// base handler does not run.
        /// </summary>
        public override void ManageSimCardAnalogInputXP(SimDefinitions.Pot iPot, int iPotVal)
        {
            switch (iPot)
            {
                case SimDefinitions.Pot.Pot_4:
                    Console.WriteLine("UPPER_DU_BRT: " + iPotVal.ToString());
                    break ;
            }
        }
    }
}
