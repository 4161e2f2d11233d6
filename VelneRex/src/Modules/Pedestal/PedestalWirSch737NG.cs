/*
 * Assigns every pedestal control, light, solenoid and display to a pin or display slot on the
 * pedestal's mother cards and their daughter boards. CreateMotherWirSch_Backpanel walks each
 * mother card held by the Pedestal, turns on its analog inputs and fills its digital inputs
 * (connectors 1 and 2), its digital outputs (connectors 3 and 4) and its comm displays.
 * CreateDaughterWirSch_Backpanel is called with one board ID, finds that daughter on the given
 * mother card and passes it to one of six mapping methods. The captain and FO comm types (ACARS or
 * Datalink) and the ADF model decide which optional blocks get wired. On each connector, blocks
 * restart at fixed pins 1, 11, 21 and 31, so an optional block can shrink or vanish without
 * shifting the blocks after it.
 */
using System.Linq;

using SimDefinitions;
using SimCards;

namespace VelneRex.Modules.Pedestal
{
    /// <summary>
    /// This class defines the wire schedule for the Pedestal of the B733 NG
    /// </summary>
    public class PedestalWirSch737NG : WireSchedule
    {
        #region Pedestal module class instance variable declaration
        //Module instance
        private Pedestal moPed;
        #endregion  //Pedestal module class instance variable declaration

        #region Constructor method
        /// <summary>
        /// Hands the CylaRix object, the sRel string and the aircraft model to WireSchedule and
        /// keeps the Pedestal for later mapping calls. moPed is dereferenced without a check in
        /// CreateMotherWirSch_Backpanel and in all three display methods, so a non-null Pedestal is
        /// a precondition for those calls.
        /// </summary>
        public PedestalWirSch737NG(CylaRix oCylaRix, Pedestal oPed, 
                                 string sRel, Aircraft iSimMod)
            : base(oCylaRix, sRel, iSimMod)
        {
            // The Pedestal supplies the list of mother cards to fill and the display brightness
            // that the display methods copy onto each card.
            moPed = oPed;
        }
        #endregion  //Constructor

        #region Mother board wires schedule
        /// <summary>
        /// Applies one schedule to every mother card in the Pedestal's list. Each pass enables
        /// analog inputs, then maps inputs, outputs and displays in that order. The comm types and
        /// ADF model are only passed down; this method does not inspect them. With an empty list,
        /// nothing is mapped and no card is touched.
        /// </summary>
        public override void CreateMotherWirSch_Backpanel(CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {   
            // Nothing in the loop body depends on which card is current. Two mother cards in the
            // list would therefore receive exactly the same pin assignments.
            foreach (SimCardMother oSimCardMother in moPed.SimCardMotherBoardsList)
            {
                //Enable all analog inputs for the Mother card
                oSimCardMother.AnalogInputsActivated = true;
                
                //Assign Dig-In pins to the Mother card connectors
                MapDigInsWithMotherSimCard_Backpanel(oSimCardMother, iCapCommType, iFoCommType, iAdfModel);

                //Assign Dig-Out pins to the Mother card connectors
                MapDigOutsWithMotherSimCard_Backpanel(oSimCardMother);

                //Assign Displays pins to the Mother card connectors
                MapDisplaysWithMotherSimCard_Backpanel(oSimCardMother, iCapCommType, iFoCommType);
            }
        }

        /// <summary>
        /// Fills connectors 1 and 2 of a mother card with input pins. Each MapDigIOWithSimCard call
        /// takes the current counter value through post-increment, so consecutive calls get
        /// consecutive pins. A rotary encoder always takes two adjacent pins, with EncoderIn1 first
        /// and EncoderIn2 second. A multi-position selector takes one pin per wired position, and
        /// the DataIn slot number matches the second string argument. Optional blocks depend on the
        /// ADF model and on each side's comm type.
        /// </summary>
        protected override void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {   
            // A byte is wide enough here. The highest pin reached on either connector is 38, for
            // the Datalink captain block (31 to 38) or the ADF2 mode pins (37 and 38), so the
            // counter never nears 255 and cannot wrap.
            byte bConnectorPinIdx;
            BoardConnID oConnID;

            //First connector
            oConnID = BoardConnID.Mother_Conct_1;
            // The first block starts at pin 1. NAV2 always takes pins 1 to 6. With the ADF2 model,
            // the ADF1 mode selector adds pins 7 and 8; otherwise pins 7 to 10 are left
            // unassigned.
            bConnectorPinIdx = 1;

            // Post-increment passes the current value and then advances it. This call gets pin 1
            // and leaves the counter at 2, so the second encoder channel of the same outer knob
            // lands on pin 2.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            // The inner frequency knob is a second two-channel encoder on pins 3 and 4. Each knob
            // occupies two adjacent pins, so inserting a new encoder shifts every later pin in the
            // block by two.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            // The transfer and test push buttons take pins 5 and 6. Push buttons use
            // Dig_UnknownDataIn with empty strings, unlike selectors, which carry a DataIn slot
            // and two strings.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.TRANSFER, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.TEST, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // Only ModModel.ADF2 adds pins here. Any other model leaves pins 7 to 10 empty on this
            // card. For non-ADF1 models, the remaining ADF1 mode position is wired on the first
            // input daughter instead.
            if (iAdfModel == ModModel.ADF2)
            {
                // Two selector positions share DataIn1 under different component names: ADF1_MODE
                // with "ADF"/"1" on pin 7 and ADF1_OFF with "OFF"/"3" on pin 8. Position "2" of
                // ADF1_MODE ("ANT1") is mapped on the first input daughter when the model is not
                // ADF1.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF1_MODE, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "ADF", "1");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF1_OFF, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "OFF", "3");
            }
                
            // The reset to 11 means the FO comm block always starts at pin 11, whether or not the
            // ADF2 branch used pins 7 and 8. Only ACARS and Datalink map anything below; any other
            // CommType leaves pins 11 to 20 empty.
            bConnectorPinIdx = 11;
            //FO comm
            if (iFoCommType == CommType.ACARS)
            {
                // The ACARS FO layout uses six pins, 11 to 16: the outer encoder pair on 11 and
                // 12, the inner pair on 13 and 14, then transfer on 15 and test on 16.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.TEST, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            }
            else if (iFoCommType == CommType.Datalink)
            {
                // Datalink repeats the ACARS layout on pins 11 to 16 under SM_DATALINK_FO. It then
                // adds a fine frequency encoder pair on pins 17 and 18, eight pins in all, which
                // still fits inside the 11 to 20 block.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.TEST, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_FINE_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_FINE_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            }

            // The weather radar block starts at 21 whichever FO branch ran. ACARS stops at 16 and
            // Datalink at 18, so pins 19 and 20, and possibly 17 and 18, stay empty.
            bConnectorPinIdx = 21;
            //Weather radar
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_WXR, ModLoc.Loc_Unknown, CompDen.WXR_MODE, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "TEST", "1");
            // The weather radar mode selector maps four positions, one pin each: TEST/1 on 21,
            // WX/2 on 22, WX_TURB/3 on 23 and MAP/4 on 24. The DataIn slot number matches the
            // position string.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_WXR, ModLoc.Loc_Unknown, CompDen.WXR_MODE, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "WX", "2");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_WXR, ModLoc.Loc_Unknown, CompDen.WXR_MODE, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn3, "WX_TURB", "3");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_WXR, ModLoc.Loc_Unknown, CompDen.WXR_MODE, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn4, "MAP", "4");

            // The trim block starts at 25, directly after the four radar pins rather than at a
            // multiple-of-ten boundary. It runs to pin 30.
            bConnectorPinIdx = 25;
            // Aileron trim uses two components, AIL_TRIM_BT and AIL_TRIM_UP. Each is a Switch with
            // left-wing and right-wing contacts on DataIn1 and DataIn2, per its labels. Together
            // they occupy pins 25 to 28.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.AIL_TRIM_BT, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "AIL LEFT WING DN BT", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.AIL_TRIM_BT, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "AIL RIGHT WING DN BT", "");
            // The UP component repeats the BT pattern on pins 27 and 28, with DataIn1 for the
            // left-wing label and DataIn2 for the right-wing label.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.AIL_TRIM_UP, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "AIL LEFT WING DN UP", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.AIL_TRIM_UP, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "AIL RIGHT WING DN UP", "");
            // The left and right trim push buttons take pins 29 and 30. The same two components
            // are also mapped on pins 37 and 38 of the second input daughter's first connector.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.TRIM_PUSH_L, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.TRIM_PUSH_R, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // The captain comm block starts at 31 and mirrors the FO block at 11, with CAPT module
            // types and Loc_UpR in place of Loc_DnR. ACARS ends at pin 36 and Datalink at 38. Any
            // other CommType leaves the block empty.
            bConnectorPinIdx = 31;
            //Captain comm
            if (iCapCommType == CommType.ACARS)
            {
                // ACARS captain: outer encoder on 31 and 32, inner encoder on 33 and 34, transfer
                // on 35, test on 36.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.TEST, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            }
            else if (iCapCommType == CommType.Datalink)
            {
                // Datalink captain uses the same six pins as ACARS, plus the fine encoder pair on
                // pins 37 and 38, the highest pins on this connector.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.TEST, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_FINE_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_FINE_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            }

            //Second connector
            oConnID = BoardConnID.Mother_Conct_2;
            // The second connector restarts the counter at 1. The cargo fire block fills pins 1 to
            // 8.
            bConnectorPinIdx = 1;
            //Cargo fire
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DET_SELECT_FWD, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "DET SELECT FWD A", "1");
            // Each detector selector wires two positions, "1" on DataIn1 and "2" on DataIn2. FWD
            // takes pins 1 and 2 and AFT takes pins 3 and 4; no other positions of these selectors
            // are mapped.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DET_SELECT_FWD, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "DET SELECT FWD NORM", "2");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DET_SELECT_AFT, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "DET SELECT AFT A", "1");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DET_SELECT_AFT, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "DET SELECT AFT NORM", "2");
            // Test, arm forward, arm aft and discharge are push buttons on pins 5 to 8. The DISCH
            // component is also mapped as an LED output on mother connector 4, pin 18.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.TEST, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.ARM_FWD, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.ARM_AFT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DISCH, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // The first fire panel block runs from pin 11 to 17; pins 18 to 20 stay unassigned.
            bConnectorPinIdx = 11;
            //Fire panel
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.TEST, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "FAULT", "");
            // Here TEST is a two-contact Switch under SM_FIREPANEL, with "FAULT" on DataIn1 at pin
            // 11 and "FIRE" on DataIn2 at pin 12. It is not the push button TEST used by the
            // radios and cargo fire.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.TEST, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "FIRE", "");
            // Each engine's overheat detector switch has an A contact on DataIn1 and a B contact
            // on DataIn2. Engine 1 uses pins 13 and 14, and engine 2 uses pins 15 and 16.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.OVHT_DET_ENG1, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "A", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.OVHT_DET_ENG1, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "B", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.OVHT_DET_ENG2, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "A", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.OVHT_DET_ENG2, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "B", "");
            // The bell cutout button takes pin 17, the last pin of this block.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.BELL_CUTOUT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // The second fire panel block runs from pin 21 to 28.
            bConnectorPinIdx = 21;
            // The extinguisher test switch has two contacts: "1" on DataIn1 at pin 21 and "2" on
            // DataIn2 at pin 22.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.EXT_TEST, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "1", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.EXT_TEST, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "2", "");
            // Fire handle push inputs come in ENG1, APU, ENG2 order on pins 23 to 25. The matching
            // rotation inputs follow in the same order on pins 26 to 28.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_ENG1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_APU, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_ENG2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_ENG1_ROT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_APU_ROT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_ENG2_ROT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // NAV1 takes pins 31 to 36 with the same six-pin layout as NAV2 on the first
            // connector, but with Loc_Left.
            bConnectorPinIdx = 31;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.TRANSFER, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.TEST, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // ADF2 mode pins follow NAV1 at 37 and 38, only for ModModel.ADF2. This mirrors the
            // ADF1 mode pins 7 and 8 on the first connector.
            if (iAdfModel == ModModel.ADF2)
            {
                // The pattern matches the ADF1 case: ADF2_MODE "ADF"/"1" and ADF2_OFF "OFF"/"3",
                // both on DataIn1. Position "2" ("ANT2") is mapped on the first input daughter
                // when the model is not ADF1.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF2_MODE, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "ADF", "1");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF2_OFF, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "OFF", "3");
            }
        }

        /// <summary>
        /// Fills connectors 3 and 4 with outputs. No parameter changes the result, so every light
        /// and the two lock solenoids are mapped for any comm type or ADF model. LEDs use
        /// Dig_UnknownDataOut; only the fire handle locks at the end use Dig_DataOut.
        /// </summary>
        protected override void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {
            byte bConnectorPinIdx;
            BoardConnID oConnID;

            //Third connector
            oConnID = BoardConnID.Mother_Conct_3;
            // The third connector's first block holds transponder lights on pins 1 to 4, then ADF
            // lights on pins 5 to 8.
            bConnectorPinIdx = 1;

            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_FAIL_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_REPLY_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_ATC1_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_ATC2_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // Pins 5 to 8 map ADF1_MODE, ADF1_ANT_LIGHT, ADF2_MODE and ADF2_ANT_LIGHT under
            // SM_ADF2 with Loc_Right. Connector 4, pins 5 to 8, maps the same four components
            // under SM_ADF1 with Loc_Left.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF1_MODE, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF1_ANT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF2_MODE, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF2_ANT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Captain audio panel MIC lights take pins 11 to 18, in the same order as the captain
            // MIC buttons on pins 1 to 8 of the first input daughter.
            bConnectorPinIdx = 11;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_FLT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SVC, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_HF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_HF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SAT1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SAT2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Captain REC lights take pins 21 to 28 in the order HF2, SAT1, NAV2, VHF3, FLT, SVC,
            // PA, HF1. This order differs from the REC buttons on the input daughter, so pair a
            // light with its button by component name, not by pin position.
            bConnectorPinIdx = 21;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_HF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SAT1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_NAV2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF3, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_FLT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SVC, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_PA, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_HF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // The two door lights take pins 31 and 32. No further pins on this connector are
            // assigned by this method.
            bConnectorPinIdx = 31;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_LOCK_FAIL_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_AUTO_UNLK_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            //Fourth connector
            oConnID = BoardConnID.Mother_Conct_4;
            // The fourth connector's first block holds the remaining captain REC lights (VHF1,
            // VHF2, SAT2, NAV1) on pins 1 to 4. With connector 3 pins 21 to 28, that makes twelve
            // captain REC lights across the two connectors.
            bConnectorPinIdx = 1;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SAT2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_NAV1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // Pins 5 to 8 repeat the four ADF lights from connector 3 pins 5 to 8, here registered
            // under SM_ADF1 and Loc_Left.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF1_MODE, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF1_ANT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF2_MODE, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF2_ANT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Cargo fire lights: forward armed, aft armed and detector fault take pins 11 to 13.
            bConnectorPinIdx = 11;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.FWD_ARMED_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.AFT_ARMED_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DETECTOR_FAULT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // The counter jumps from 14 to 15, so pin 14 gets no mapping.
            bConnectorPinIdx = 15;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.EXT_TEST_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // A second jump from 16 to 17 leaves pin 16 unmapped. The two discharge outputs then
            // take pins 17 and 18.
            bConnectorPinIdx = 17;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DISCH_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // DISCH is registered as an LED output here and as a push-button input on mother
            // connector 2, pin 8. The same CompDen value therefore names both an input and an
            // output of SM_CARGOFIRE.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_CARGOFIRE, ModLoc.Loc_Unknown, CompDen.DISCH, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Fire panel lights take pins 21 to 28: fault, both engine overheats, both engine
            // fires, APU detector inop, APU fire and APU bottle discharge.
            bConnectorPinIdx = 21;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.FIRE_FAULT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.ENG1_OVERHEAT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.ENG2_OVERHEAT_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.ENG1_FIRE_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.ENG2_FIRE_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.APU_DET_INOP_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.APU_FIRE_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.APU_BOTTLE_DISCH_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Bottle discharge, extinguisher test and wheel well lights take pins 31 to 36. The
            // last two pins, 37 and 38, drive solenoids.
            bConnectorPinIdx = 31;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.L_BOTTLE_DISCH_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.R_BOTTLE_DISCH_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.EXT_TEST_L_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.EXT_TEST_APU_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.EXT_TEST_R_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREPANEL, ModLoc.Loc_Unknown, CompDen.WHEEL_WELL_FIRE_LIGHT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // The fire handle locks are Solenoids with Dig_DataOut under SM_FIREHANDLES. This is a
            // different module type from SM_FIREPANEL, which owns the handle inputs on connector
            // 2.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREHANDLES, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_LOCK_ENG1, 
                                CompType.CT_Solenoid, CompPinDen.Dig_DataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_FIREHANDLES, ModLoc.Loc_Unknown, CompDen.FIRE_HANDLE_LOCK_ENG2, 
                                CompType.CT_Solenoid, CompPinDen.Dig_DataOut, "", "");
        }

        /// <summary>
        /// Maps the comm frequency displays on a mother card. The captain and FO sides are tested
        /// by separate if chains, so any mix of ACARS and Datalink is mapped. A side whose CommType
        /// is neither value gets no display.
        /// </summary>
        protected override void MapDisplaysWithMotherSimCard_Backpanel(SimCardMother oSC, CommType iCapCommType, CommType iFoCommType)
        {
            // i carries the starting index passed to each MapDisplaysWithSimCards call. It is set
            // before each group rather than advanced, with 11 for active and 31 for standby
            // frequencies.
            byte i;

            //Set Displays brightness from this module to the card 
            oSC.DisplaysBrightness = moPed.DisplaysBrightness;

            //Assign Displays pins to the Mother Card connectors
            //Captain comm
            if (iCapCommType == CommType.ACARS)
            {
                // ACARS captain: the active frequency is one group of width 6 starting at Disp1
                // with index 11. The standby frequency is width 6 from Disp9 with index 31.
                i = 11;
                MapDisplaysWithSimCards(oSC, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_ACTIVE, i, 6, Display.Disp1);
                i = 31;
                MapDisplaysWithSimCards(oSC, SimModType.SM_ACARS_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_STBY, i, 6, Display.Disp9);
            }
            else if (iCapCommType == CommType.Datalink)
            {
                // Datalink captain maps the full six-wide active entry and also HI and LO halves,
                // all with index 11.
                i = 11;
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_ACTIVE, i, 6, Display.Disp1);
                // HI is width 3 from Disp1, and LO is width 3 from Disp4 (1 + 3 = 4), so the two
                // halves line up end to end over the same span as the six-wide FREQ_ACTIVE entry.
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_ACTIVE_HI, i, 3, Display.Disp1);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_ACTIVE_LO, i, 3, Display.Disp4);
                // Standby follows the same split with index 31: the full entry at Disp9, HI at
                // Disp9 and LO at Disp12 (9 + 3).
                i = 31;
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_STBY, i, 6, Display.Disp9);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_STBY_HI, i, 3, Display.Disp9);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.FREQ_STBY_LO, i, 3, Display.Disp12);
            }        
            //FO comm
            if (iFoCommType == CommType.ACARS)
            {
                // The FO uses the same indices, 11 and 31, as the captain, but its display groups
                // start at Disp17 and Disp25. These are eight positions above the captain's Disp1
                // and Disp9.
                i = 11;
                MapDisplaysWithSimCards(oSC, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_ACTIVE, i, 6, Display.Disp17);
                i = 31;
                MapDisplaysWithSimCards(oSC, SimModType.SM_ACARS_FO, ModLoc.Loc_DnR, CompDen.FREQ_STBY, i, 6, Display.Disp25);
            }
            else if (iFoCommType == CommType.Datalink)
            {
                // Datalink FO mirrors the captain split: active HI at Disp17 and LO at Disp20 (17
                // + 3); standby HI at Disp25 and LO at Disp28 (25 + 3).
                i = 11;
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_ACTIVE, i, 6, Display.Disp17);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_ACTIVE_HI, i, 3, Display.Disp17);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_ACTIVE_LO, i, 3, Display.Disp20);
                i = 31;
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_STBY, i, 6, Display.Disp25);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_STBY_HI, i, 3, Display.Disp25);
                MapDisplaysWithSimCards(oSC, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.FREQ_STBY_LO, i, 3, Display.Disp28);
            }
        }
        #endregion

        #region Daughter board wires schedule
        /// <summary>
        /// Handles one daughter board per call, chosen by iBoardID. ID6 and ID7 are input
        /// daughters, ID1 and ID2 are output daughters, and ID4 and ID5 are display daughters. Only
        /// inputs 02 and outputs 01 use the comm types, and only inputs 01 uses the ADF model. A
        /// board ID with no case falls through the switch and maps nothing.
        /// </summary>
        public override void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {   
            // Each case looks up the daughter on the given mother card and casts it to the
            // concrete type its mapping method takes.
            switch (iBoardID)
            {
                case SimCardBoardID.ID6_Dig_In_1:
                    // The explicit cast throws InvalidCastException if the board found under this
                    // ID is a different daughter type. A null lookup result passes through the
                    // cast as null.
                    SimCards.DigInputsDaughter oDig1In1Sc = (SimCards.DigInputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersInputs01_Backpanel(oDig1In1Sc, iAdfModel);
                    break;
              
                case SimCardBoardID.ID7_Dig_In_2:
                    SimCards.DigInputsDaughter oDig1In2Sc = (SimCards.DigInputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersInputs02_Backpanel(oDig1In2Sc, iCapCommType, iFoCommType, iAdfModel);
                    break;

                case SimCardBoardID.ID1_Dig_Out_1:
                    SimCards.DigOutputsDaughter oDig1Out1Sc = (SimCards.DigOutputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersOuts01_Backpanel(oDig1Out1Sc, iCapCommType, iFoCommType);
                    break;
               
                case SimCardBoardID.ID2_Dig_Out_2:
                    SimCards.DigOutputsDaughter oDig1Out2Sc = (SimCards.DigOutputsDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersOuts02_Backpanel(oDig1Out2Sc);
                    break;           

                case SimCardBoardID.ID4_Dispos_1:
                    SimCards.DisplaysDaughter oDisp1Sc = (SimCards.DisplaysDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersDisplays01(oDisp1Sc);
                    break;

                case SimCardBoardID.ID5_Dispos_2:
                    SimCards.DisplaysDaughter oDisp2Sc = (SimCards.DisplaysDaughter)oSC.FindDaughter(iBoardID);
                    MapDaughtersDisplays02(oDisp2Sc);
                    break;
            }
        }

        /// <summary>
        /// Maps the first input daughter. Connector 1 carries most of the captain audio panel and
        /// the ADF2 controls; connector 2 carries the door, ADF1 and transponder inputs. The ADF
        /// model chooses between frequency knobs with transfer and ANT/ON switches (ADF1) and
        /// left/right knobs with mode and tone inputs (any other model). Connector IDs reuse the
        /// BoardConnID.Mother_Conct names.
        /// </summary>
        public override void MapDaughtersInputs01_Backpanel(DigInputsDaughter oSC, ModModel iAdfModel)
        {   
            byte bConnectorPinIdx;
            BoardConnID oConnID;

            //First connector (Captain audio control panel)
            oConnID = BoardConnID.Mother_Conct_1;
            // This block starts at pin 1; the captain MIC buttons follow.
            bConnectorPinIdx = 1;

            // Captain MIC buttons take pins 1 to 8, in the same order as the captain MIC lights on
            // mother connector 3, pins 11 to 18.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_FLT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SVC, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_HF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_HF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SAT1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_SAT2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // Captain REC buttons take pins 11 to 18: VHF1, VHF3, FLT, SVC, PA, HF1, HF2, SAT1.
            // Captain REC_VHF2 is not here; it is on the second input daughter, connector 2, pin
            // 37.
            bConnectorPinIdx = 11;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF3, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_FLT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SVC, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_PA, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_HF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_HF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SAT1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // Pins 21 to 28 hold the last three REC buttons, then the R/T contact, the mask/boom
            // and alt/norm switches, and two mode selector positions.
            bConnectorPinIdx = 21;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_SAT2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_NAV1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_NAV2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            // Only the "R/T" contact of ACP_RT_IC is on DataIn1 here. Its "I/C" contact on DataIn2
            // is mapped on pin 38 of the second input daughter's second connector.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_RT_IC, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "R/T", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MASK_BOOM, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_ALT_NORM, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "", "");
            // The mode selector maps only positions "1" (V, DataIn1, pin 27) and "3" (R, DataIn3,
            // pin 28). No pin carries position 2 or DataIn2 in this schedule.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "V", "1");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn3, "R", "3");

            // The ADF2 control block starts at 31. Both branches below use seven pins, 31 to 37,
            // and leave 38 empty.
            bConnectorPinIdx = 31;
            // This test checks for ADF1, while the mother card tests for ADF2. A model that is
            // neither takes the else branch here and adds no mode pins on the mother card.
            if (iAdfModel == ModModel.ADF1)
            {
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                // The antenna and on/off switches each use Dig_UnknownDataIn with a single label,
                // "ANT" or "ON", and an empty position string.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ANT_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "ANT", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ON_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "ON", "");
            }
            else
            {
                // For models other than ADF1, the right outer and inner encoders take pins 31 to
                // 34.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.RIGHT_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.RIGHT_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.RIGHT_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.RIGHT_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.TONE_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_DataIn1, "TONE 1", "");
                // The pins continue with TONE_SWITCH "TONE 1" on DataIn1 (pin 35), ADF2_MODE
                // "ANT2"/"2" on DataIn2 (pin 36) and TONE_SWITCH "TONE 2" on DataIn3 (pin 37).
                // ADF2_MODE position "2" joins positions "1" and "3", which are on mother
                // connector 2, pins 37 and 38, under the ADF2 model.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.ADF2_MODE, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "ANT2", "2");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.TONE_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_DataIn3, "TONE 2", "");
            }

            //Second connector
            oConnID = BoardConnID.Mother_Conct_2;
            // The second connector starts at 1 with the door panel: an override switch on pin 1,
            // then a three-position lock selector.
            bConnectorPinIdx = 1;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_OVRD, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "OVRD", "");
            // Lock selector positions UNLKD/1, AUTO/2 and DENY/3 sit on DataIn1 to DataIn3 at pins
            // 2 to 4. All three positions are mapped, unlike the partial selectors elsewhere in
            // this file.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_LOCK, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "UNLKD", "1");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_LOCK, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "AUTO", "2");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DOOR, ModLoc.Loc_Unknown, CompDen.DOOR_LOCK, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn3, "DENY", "3");

            // The ADF1 block starts at 11 and mirrors the ADF2 block on connector 1, with SM_ADF1
            // and Loc_Left.
            bConnectorPinIdx = 11;
            // The ADF1 branch uses seven pins, 11 to 17: two encoders, transfer, ANT and ON.
            if (iAdfModel == ModModel.ADF1)
            {
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.TRANSFER, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ANT_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "ANT", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ON_SWITCH, 
                                    CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "ON", "");
            }
            else
            {
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.LEFT_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.LEFT_OUTER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.LEFT_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.LEFT_INNER_KNOB, 
                                    CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
                // In the non-ADF1 branch, the left encoders take pins 11 to 14. The counter then
                // jumps to 17, leaving 15 and 16 empty. ADF1_MODE "ANT1"/"2" takes pin 17. Unlike
                // the ADF2 side, no tone switch is mapped here.
                bConnectorPinIdx = 17;
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.ADF1_MODE, 
                                    CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "ANT1", "2");
            }

            // The transponder block runs from 21 to 28: four encoders (left outer, left inner,
            // right outer, right inner), two pins each, under SM_XPDR with Loc_Unknown.
            bConnectorPinIdx = 21;
            //Transponder
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.LEFT_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.LEFT_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.LEFT_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.LEFT_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.RIGHT_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.RIGHT_OUTER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.RIGHT_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn1, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.RIGHT_INNER_KNOB, 
                                CompType.CT_RotaryEn, CompPinDen.Dig_EncoderIn2, "", "");

            // Transponder switches take pins 31 to 38: ATC select and altitude source switches,
            // each labelled "1", on 31 and 32, and the ident button on 33.
            bConnectorPinIdx = 31;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_ATC_SELECT, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "1", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_ALT_SOURCE, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "1", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_IDENT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            // The transponder mode selector maps all five positions on DataIn1 to DataIn5, from
            // STBY/1 on pin 34 to TA/RA/5 on pin 38, the last pin used on this connector.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "STBY", "1");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn2, "ALT RPTG", "2");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn3, "XPNDR", "3");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn4, "TA ONLY", "4");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn5, "TA/RA", "5");
        }

        /// <summary>
        /// Maps the second input daughter. Datalink radio panel buttons go on connector 1 only for
        /// a side whose comm type is Datalink. The trim push buttons go on pins 37 and 38 in every
        /// case. Connector 2 holds the FO audio panel plus four captain audio inputs that the first
        /// daughter does not map.
        /// </summary>
        public override void MapDaughtersInputs02_Backpanel(DigInputsDaughter oSC, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {
            byte bConnectorPinIdx;
            BoardConnID oConnID;

            //First connector
            oConnID = BoardConnID.Mother_Conct_1;
            // The captain RMP buttons take pins 1 to 7 only with Datalink. ACARS or any other type
            // leaves pins 1 to 10 of this connector empty.
            if (iCapCommType == CommType.Datalink)
            {
                bConnectorPinIdx = 1;
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF1, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF2, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF3, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_HF1, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_HF2, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_AM, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_NAV, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            }

            // The FO RMP buttons take pins 11 to 17, under the same rule as the captain block.
            if (iFoCommType == CommType.Datalink)
            {
                bConnectorPinIdx = 11;
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF1, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF2, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF3, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_HF1, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_HF2, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_AM, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_NAV, 
                                    CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            }

            // The trim block starts at a fixed 37, independent of the Datalink branches above.
            // Pins 18 to 36 are never mapped on this connector.
            bConnectorPinIdx = 37;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.TRIM_PUSH_L, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_TRIM, ModLoc.Loc_Unknown, CompDen.TRIM_PUSH_R, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            //Second connector (FO audio control panel)
            oConnID = BoardConnID.Mother_Conct_2;
            // FO MIC buttons take pins 1 to 8, in the same order as the captain MIC buttons on the
            // first input daughter.
            bConnectorPinIdx = 1;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_FLT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SVC, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_HF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_HF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SAT1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SAT2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // FO REC buttons take pins 11 to 18, in the same order as the captain REC buttons on
            // the first daughter, with REC_VHF2 absent here as well.
            bConnectorPinIdx = 11;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF3, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_FLT, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SVC, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_PA, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_HF1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_HF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SAT1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");

            // Pins 21 to 28 match the captain layout on the first daughter: SAT2, NAV1, NAV2, the
            // R/T contact, mask/boom, alt/norm, and mode selector positions "1" and "3".
            bConnectorPinIdx = 21;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SAT2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_NAV1, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_NAV2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_RT_IC, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn1, "R/T", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MASK_BOOM, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_ALT_NORM, 
                                CompType.CT_Switch, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn1, "V", "1");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.MODE_SELECTOR, 
                                CompType.CT_SwitchRotaryEncoder, CompPinDen.Dig_DataIn3, "R", "3");

            // Pins 31 to 38 collect the audio inputs left out of both main blocks. The FO gets
            // MIC_VHF3, MIC_PA, REC_VHF2 and the "I/C" contact on 31 to 34.
            bConnectorPinIdx = 31;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF3, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_PA, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_RT_IC, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "I/C", "");
            // The captain's matching four inputs take pins 35 to 38. These are the only
            // SM_ACP_CAPT entries on this daughter.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF3, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_PA, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_REC_VHF2, 
                                CompType.CT_PushButton, CompPinDen.Dig_UnknownDataIn, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_RT_IC, 
                                CompType.CT_Switch, CompPinDen.Dig_DataIn2, "I/C", "");
        }

        /// <summary>
        /// Maps the first output daughter. Connector 3 gets Datalink radio panel LEDs per side when
        /// that side is Datalink, with the captain on pins 1 to 7 and the FO on 11 to 17. Connector
        /// 4 always gets the FO audio panel LEDs, plus the captain MIC_VHF3 and MIC_PA LEDs.
        /// </summary>
        protected override void MapDaughtersOuts01_Backpanel(DigOutputsDaughter oSC, CommType iCapCommType, CommType iFoCommType)
        {
            byte bConnectorPinIdx;
            BoardConnID oConnID;

            //Third connector
            oConnID = BoardConnID.Mother_Conct_3;
            // The LED list follows the RMP button list on the second input daughter except for the
            // last entry. The buttons end with RMP_NAV, while the lights end with RMP_SEL_LIGHT.
            if (iCapCommType == CommType.Datalink)
            {
                bConnectorPinIdx = 1;
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF1, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF2, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_VHF3, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_HF1, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_HF2, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_AM, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                // RMP_SEL_LIGHT takes pin 7 for the captain and pin 17 for the FO. No LED is
                // mapped for RMP_NAV.
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_CAPT, ModLoc.Loc_UpR, CompDen.RMP_SEL_LIGHT, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            }

            // The FO RMP LEDs follow the same Datalink-only rule at pins 11 to 17. Another comm
            // type leaves those pins empty.
            if (iFoCommType == CommType.Datalink)
            {
                bConnectorPinIdx = 11;
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF1, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF2, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_VHF3, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_HF1, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_HF2, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_AM, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
                MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_DATALINK_FO, ModLoc.Loc_DnR, CompDen.RMP_SEL_LIGHT, 
                                    CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            }

            //Fourth connector (FO audio control panel)
            oConnID = BoardConnID.Mother_Conct_4;
            // FO MIC LEDs take pins 1 to 8, matching the captain MIC LEDs on mother connector 3,
            // pins 11 to 18.
            bConnectorPinIdx = 1;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_FLT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SVC, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_HF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_HF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SAT1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_SAT2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // FO REC LEDs take pins 11 to 18 in the order HF2, SAT1, NAV2, VHF3, FLT, SVC, PA,
            // HF1. This is the same order as the captain REC LEDs on mother connector 3, pins 21
            // to 28.
            bConnectorPinIdx = 11;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_HF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SAT1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_NAV2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF3, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_FLT, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SVC, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_PA, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_HF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");

            // Pins 21 to 24 finish the FO REC lights (VHF1, VHF2, SAT2, NAV1), as mother connector
            // 4 pins 1 to 4 do for the captain.
            bConnectorPinIdx = 21;
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_VHF2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_SAT2, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_REC_NAV1, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // FO MIC_VHF3 and MIC_PA LEDs take pins 25 and 26. They match the FO buttons on the
            // second input daughter, connector 2, pins 31 and 32.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_VHF3, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_FO, ModLoc.Loc_Right, CompDen.ACP_MIC_PA, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            // The captain MIC_VHF3 and MIC_PA LEDs take pins 27 and 28. These are the only captain
            // outputs on this daughter.
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_VHF3, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
            MapDigIOWithSimCard(oSC, oConnID, bConnectorPinIdx++, SimModType.SM_ACP_CAPT, ModLoc.Loc_Left, CompDen.ACP_MIC_PA, 
                                CompType.CT_LED, CompPinDen.Dig_UnknownDataOut, "", "");
        }

        /// <summary>
        /// Maps two solenoid outputs with literal pin numbers 1 and 2 instead of a counter. Nothing
        /// else on this daughter is assigned.
        /// </summary>
        protected override void MapDaughtersOuts02_Backpanel(DigOutputsDaughter oSC)
        {
            //Third connector: the two panel backlight relays of the pedestal components
            MapDigIOWithSimCard(oSC, BoardConnID.Mother_Conct_3, 1, SimModType.PED_COMPS, ModLoc.Loc_Unknown, CompDen.C140, 
                                CompType.CT_Solenoid, CompPinDen.Dig_DataOut, "", "");
            // The second solenoid shares the module type, connector and pin type with the first
            // and differs only in component and pin number.
            MapDigIOWithSimCard(oSC, BoardConnID.Mother_Conct_3, 2, SimModType.PED_COMPS, ModLoc.Loc_Unknown, CompDen.C141, 
                                CompType.CT_Solenoid, CompPinDen.Dig_DataOut, "", "");
        }

        /// <summary>
        /// Maps the first display daughter with NAV1, ADF1 and transponder displays, after copying
        /// the Pedestal brightness. Each index and its display number advance together by the width
        /// of the group before them, so the groups sit end to end.
        /// </summary>
        protected override void MapDaughtersDisplays01(DisplaysDaughter oSC)
        {
            byte i;

            //Set Displays brightness from this module to the card 
            oSC.DisplaysBrightness = moPed.DisplaysBrightness;

            // NAV1 active is width 6 from Disp1 with index 11, and NAV1 standby is width 6 from
            // Disp9 with index 31.
            i = 11;
            MapDisplaysWithSimCards(oSC, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_ACTIVE, i, 6, Display.Disp1);
            i = 31;
            MapDisplaysWithSimCards(oSC, SimModType.SM_NAV1, ModLoc.Loc_Left, CompDen.FREQ_STBY, i, 6, Display.Disp9);
            i = 11;
            // ADF1 active is width 5 from Disp17, reusing index 11.
            MapDisplaysWithSimCards(oSC, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_ACTIVE, i, 5, Display.Disp17);
            i = 16;
            // The squawk group follows the ADF1 active group: index 16 = 11 + 5 and Disp22 = 17 +
            // 5, width 2.
            MapDisplaysWithSimCards(oSC, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_SQUAWK, i, 2, Display.Disp22);
            i = 31;
            MapDisplaysWithSimCards(oSC, SimModType.SM_ADF1, ModLoc.Loc_Left, CompDen.FREQ_STBY, i, 5, Display.Disp25);
            i = 36;
            // ADF1 standby is width 5 at Disp25 with index 31. The target indicator follows at
            // index 36 (31 + 5) and Disp30 (25 + 5), width 2. The ident indicator follows at index
            // 38 (36 + 2) and Disp32 (30 + 2), width 1.
            MapDisplaysWithSimCards(oSC, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_TARGET_IND, i, 2, Display.Disp30);
            i = 38;
            MapDisplaysWithSimCards(oSC, SimModType.SM_XPDR, ModLoc.Loc_Unknown, CompDen.XPDR_IDENT_IND, i, 1, Display.Disp32);
        }

        /// <summary>
        /// Maps the second display daughter with NAV2 and ADF2, in the same layout as the first
        /// display daughter but without transponder groups. Disp22 and the slots from Disp30 onward
        /// get nothing here.
        /// </summary>
        protected override void MapDaughtersDisplays02 (DisplaysDaughter oSC)
        {
            byte i;

            //Set Displays brightness from this module to the card 
            oSC.DisplaysBrightness = moPed.DisplaysBrightness;

            i = 11;
            MapDisplaysWithSimCards(oSC, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_ACTIVE, i, 6, Display.Disp1);
            i = 31;
            MapDisplaysWithSimCards(oSC, SimModType.SM_NAV2, ModLoc.Loc_Right, CompDen.FREQ_STBY, i, 6, Display.Disp9);
            // ADF2 uses width 5 from Disp17 and Disp25, the same indices and display numbers as
            // ADF1 on the first display daughter.
            i = 11;
            MapDisplaysWithSimCards(oSC, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_ACTIVE, i, 5, Display.Disp17);
            i = 31;
            MapDisplaysWithSimCards(oSC, SimModType.SM_ADF2, ModLoc.Loc_Right, CompDen.FREQ_STBY, i, 5, Display.Disp25);
        }
        #endregion
    }
}
