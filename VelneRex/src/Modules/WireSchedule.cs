/*
 * Base for wiring schedules that tie simulator card pins to components of IDC modules found
 * through the CylaRix manager. The create and map methods for mother and daughter cards, for
 * backpanel and free wiring, are empty virtual hooks for derived schedules; only the protected
 * mapping helpers do work. Each helper resolves the target component first, then maps board pins
 * to it and records the card pin on the component, returning null as soon as a lookup fails.
 */
using SimCards;
using SimDefinitions;
using GartevoComponents;
using System;

namespace VelneRex.Modules
{
    public class WireSchedule : IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Manager that the mapping helpers query for IDC modules and components.
        /// </summary>
        protected CylaRix moCylaRix;

        protected string Release { get; set; }

        protected Aircraft SimModel { get; set; }

        public WireSchedule(CylaRix oCylaRix, string sRel, Aircraft iSimMod)
        {
            moCylaRix = oCylaRix;
            Release = sRel;
            SimModel = iSimMod;
        }
        /// <summary>
        /// Only drops the manager reference. After Dispose every mapping method returns null,
        /// because each one checks moCylaRix first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    moCylaRix = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #region Main Wiring Schedules
        /// <summary>
        /// In the base, this and every other create and map hook do nothing; a derived schedule
        /// overrides the ones its wiring layout needs.
        /// </summary>
        public virtual void CreateMotherWirSch_Backpanel()
        {

        }
        public virtual void CreateMotherWirSch_FreeWiring()
        {

        }

        #endregion
        /// <summary>
        /// Overload that also receives comm types and the ADF model; it is empty here as well.
        /// </summary>
        public virtual void CreateMotherWirSch_Backpanel(CommType iCapCommType, CommType iFoCommType,  ModModel iAdfModel)
        {
        }

        #region Main Wiring Schedules - Mother Cards Mapping
        protected virtual void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {

        }
        protected virtual void MapDigInsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {

        }

        protected virtual void MapDigInsWithMotherSimCard_FreeWiring(SimCardMother oSC)
        {

        }

        protected virtual void MapDigOutsWithMotherSimCard_Backpanel(SimCardMother oSC)
        {

        }

        protected virtual void MapDigOutsWithMotherSimCard_FreeWiring(SimCardMother oSC)
        {

        }

        protected virtual void MapDisplaysWithMotherSimCard_Backpanel(SimCardMother oSC)
        {

        }
        protected virtual void MapDisplaysWithMotherSimCard_FreeWiring(SimCardMother oSC)
        {

        }

        protected virtual void MapDisplaysWithMotherSimCard_Backpanel(SimCardMother oSC, CommType iCapCommType, CommType iFoCommType)
        {

        }

        #endregion


        #region Daughters Wiring Schedules
        /// <summary>
        /// Daughter-card hooks, also empty in the base.
        /// </summary>
        public virtual void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID)
        {

        }

        public virtual void CreateDaughterWirSch_FreeWiring(SimCardMother oSC, SimCardBoardID iBoardID)
        {

        }
        public virtual void CreateDaughterWirSch_Backpanel(SimCardMother oSC, SimCardBoardID iBoardID, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {

        }

        public virtual void MapDaughtersInputs(DigInputsDaughter oSC)
        {

        }

        public virtual void MapDaughtersInputs01_Backpanel(DigInputsDaughter oSC)
        {
        }

        protected virtual void MapDaughtersInputs01_FreeWiring(DigInputsDaughter oSC)
        {

        }

        public virtual void MapDaughtersInputs01_Backpanel(DigInputsDaughter oSC, ModModel iAdfModel)
        {
        }
        public virtual void MapDaughtersInputs02_Backpanel(DigInputsDaughter oSC)
        {
        }

        protected virtual void MapDaughtersInputs02_FreeWiring(DigInputsDaughter oSC)
        {

        }

        public virtual void MapDaughtersInputs02_Backpanel(DigInputsDaughter oSC, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {
        }

        protected virtual void MapDaughtersInputs02_FreeWiring(DigInputsDaughter oSC, CommType iCapCommType, CommType iFoCommType, ModModel iAdfModel)
        {

        }


        protected virtual void MapDaughtersOuts01_Backpanel(DigOutputsDaughter oSC)
        {

        }

        protected virtual void MapDaughtersOuts01_FreeWiring(DigOutputsDaughter oSC)
        {

        }
        protected virtual void MapDaughtersOuts01_Backpanel(DigOutputsDaughter oSC, CommType iCapCommType, CommType iFoCommType)
        {

        }

        protected virtual void MapDaughtersOuts02_Backpanel(DigOutputsDaughter oSC)
        {

        }

        protected virtual void MapDaughtersDisplays01(DisplaysDaughter oSC)
        {

        }

        protected virtual void MapDaughtersDisplays02(DisplaysDaughter oSC)
        {

        }

        public virtual void MapDaughtersDIO_Inputs(DigInputsDaughter oSC)
        {

        }

        protected virtual void MapDaughtersDIO_Outputs(DigOutputsDaughter oSC)
        {

        }

        #endregion


        #region Wiring Schedules mapping methods
        /// <summary>
        /// Maps one board pin to one component pin. Order: resolve the owner module, find the
        /// component, find the board pin, map it, then record the card pin and data-ref tag on the
        /// component. Returns the mapped pin, or null at the first failed step.
        /// </summary>
        protected BoardPin MapDigIOWithSimCard(
                                SimCard oSC,
                                BoardConnID iBoardConnId,
                                byte iPin,
                                SimModType iModType,
                                ModLoc iLoc,
                                CompDen iCompID,
                                CompType iCompType,
                                CompPinDen iCompPinDen,
                                string sPinFunc = "",
                                string sXpDataRefTag = "")
        {

            if ((oSC == null) || (moCylaRix == null))
            {
                return null;
            }

            // An ownerless card is mapped only if it is a daughter with a mother board, whose
            // owner is used instead.
            string lModOwner = oSC.Owner;
            if (string.IsNullOrWhiteSpace(lModOwner))
            {
                if (!(oSC is SimCardDaughter lDaughter) || (lDaughter.GetMotherBoard == null))
                {
                    return null;
                }

                lModOwner = ((SimCard)lDaughter.GetMotherBoard).Owner;
            }

            // The owner text must parse as a SimModPF name with Enum.TryParse, which is
            // case-sensitive by default and also accepts a numeric string.
            if (string.IsNullOrWhiteSpace(lModOwner) || !Enum.TryParse(lModOwner, out SimModPF iModOwner))
            {
                return null;
            }

            // The component is found before the board pin is touched, so a missing module or
            // component leaves the pin unmapped.
            Component lSelComponent = moCylaRix.FindIDCMod(iModOwner, iModType, iLoc)?.FindComponent(iCompID, iCompType);
            if (lSelComponent == null)
            {
                return null;
            }

            BoardPin lIOPin = oSC.FindPin(iBoardConnId, iPin);
            if (lIOPin == null)
            {
                return null;
            }

            // The component stores the mapped pin's IOPinNo together with the card ID.
            BoardPin lSelIOPin = lIOPin.MapPin(iModType, iLoc, iCompID, iCompType, iCompPinDen, sPinFunc, sXpDataRefTag);
            lSelComponent.AddIOPin(new SimCardPin(lSelIOPin.IOPinNo, oSC.ID));
            CompPin lCompPin = lSelComponent.FindPinByDen(iCompPinDen);
            if (lCompPin != null)
            {
                // A null tag is stored as an empty string.
                lCompPin.Tag = sXpDataRefTag ?? string.Empty;
            }
            return lSelIOPin;
        }
        /// <summary>
        /// Maps a run of iQuantity consecutive card pins to one seven-segment display component,
        /// returning the last pin that was mapped, or null if none were found or a lookup failed.
        /// </summary>
        protected BoardPin MapDisplaysWithSimCards(
                                SimCard oSC,
                                SimModType iModType,
                                ModLoc iLoc,
                                CompDen iID,
                                byte iFirstPin,
                                byte iQuantity,
                                Display iFirstDisp)
        {

            if ((oSC == null) || (moCylaRix == null))
            {
                return null;
            }

            BoardPin lSelIOPin = null;
            Component oIDCmodDisp = null;
            // A card with its own owner is looked up directly; otherwise only a daughter with a
            // mother board can supply the owner.
            if (!(oSC.Owner is null || string.IsNullOrWhiteSpace(oSC.Owner)))
            {
                oIDCmodDisp = moCylaRix.FindComponent(oSC.Owner, iModType, iLoc, iID, CompType.Disp_7Sgs);
                if (oIDCmodDisp == null)
                {
                    return null;
                }
            }
            else
            {
                if (!(oSC is SimCardDaughter lDaughter) || (lDaughter.GetMotherBoard == null))
                {
                    return null;
                }

              
                oIDCmodDisp = moCylaRix.FindComponent(((SimCard)lDaughter.GetMotherBoard).Owner, iModType, iLoc, iID, CompType.Disp_7Sgs);
                if (oIDCmodDisp == null)
                {
                    return null;
                }
            }

            // Component pin denominations count down from iQuantity: the first mapped pin gets
            // (CompPinDen)iQuantity, the next one less.
            CompPinDen iPinDisp = (CompPinDen)iQuantity;
            // One connector serves the whole run, chosen by the first display alone: CN6 up to
            // Display.OVS_4 and CN7 beyond it.
            BoardConnID iPinConnSC = BoardConnID.CN6;
            if (iFirstDisp > Display.OVS_4)
            {
                iPinConnSC = BoardConnID.CN7;
            }

            // Example: iFirstPin 4 with iQuantity 3 visits pins 4, 5 and 6, giving them pin
            // denominations 3, 2 and 1 and display numbers iFirstDisp, iFirstDisp+1 and
            // iFirstDisp+2.
            for (byte i = iFirstPin; i < (iFirstPin + iQuantity); i++)
            {
                BoardPin lIOPin = oSC.FindPin(iPinConnSC, i);
                // The display number advances on every pin, found or not, so it stays tied to the
                // pin position; the pin denomination advances only on mapped pins.
                byte iDisp = (byte)iFirstDisp++;
                if (lIOPin != null)
                {
                    lSelIOPin = lIOPin.MapPin(iModType, iLoc, iID, CompType.Disp_7Sgs, iPinDisp--);
                    oIDCmodDisp.AddIOPin(new SimCardPin(iDisp, oSC.ID));
                }
            }

            return lSelIOPin;
        }

        /// <summary>
        /// Same as above for a DisplaysDaughter with a numeric first display, but the owner comes
        /// only from the card itself, with no mother-board fallback.
        /// </summary>
        protected BoardPin MapDisplaysWithSimCards(
                                DisplaysDaughter oSC,
                                SimModType iModType,
                                ModLoc iLoc,
                                CompDen iID,
                                byte iFirstPin,
                                byte iQuantity,
                                byte iFirstDisp)
        {

            if ((oSC == null) || (moCylaRix == null))
            {
                return null;
            }

            BoardPin lSelIOPin = null;

            Component oIDCmodDisp = moCylaRix.FindComponent(oSC.Owner, iModType, iLoc, iID, CompType.Disp_7Sgs);
            if (oIDCmodDisp == null)
            {
                return null;
            }

            CompPinDen iPinDisp = (CompPinDen)iQuantity;
            BoardConnID iPinConnSC = BoardConnID.CN6;
            // The same CN6/CN7 threshold, compared through the byte value of Display.OVS_4.
            if (iFirstDisp > (byte)Display.OVS_4)
            {
                iPinConnSC = BoardConnID.CN7;
            }

            for (byte i = iFirstPin; i < (iFirstPin + iQuantity); i++)
            {
                BoardPin lIOPin = oSC.FindPin(iPinConnSC, i);
                byte iDisp = iFirstDisp++;
                if (lIOPin != null)
                {
                    lSelIOPin = lIOPin.MapPin(iModType, iLoc, iID, CompType.Disp_7Sgs, iPinDisp--);
                    oIDCmodDisp.AddIOPin(new SimCardPin(iDisp, oSC.ID));
                }
            }

            return lSelIOPin;
        }

        #endregion

    }
}
