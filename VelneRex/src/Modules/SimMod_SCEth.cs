/*
 * Extends SimMod_PlugAndFly with a list of SimCardMother boards and a WireSchedule that the module
 * owns and disposes. The board list has its own lock, separate from the base class's collections
 * lock, and every lookup and the SimCardMotherBoardsList copy read it under that lock.
 * AddSimCardMotherBoard replaces a board already present, found by reference or by the same
 * non-empty Den, instead of adding it twice. Boards are looked up by ID, by index or by Den.
 * Dispose empties the list and releases the schedule before passing on to the base Dispose chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPGartevoConnector;
using System.Net.Sockets;
using System.Dynamic;

using System.Security.Principal;

namespace VelneRex.Modules
{
    public abstract class SimMod_SCEth : SimMod_PlugAndFly
    {
        #region Variables
        /// <summary>
        /// Owned here: ReplaceWireSchedule and Dispose both dispose the instance they let go of.
        /// </summary>
        protected WireSchedule moWireSchedule;

        /// <summary>
        /// Guards mlSimCardMotherBoards and mbScEthDisposed; it is not the lock used by the base
        /// class.
        /// </summary>
        private readonly object moSimCardsSync = new object();
        private readonly List<SimCards.SimCardMother> mlSimCardMotherBoards = new List<SimCards.SimCardMother>();
        private bool mbScEthDisposed = false;
        #endregion

        #region Properties
        public List<SimCards.SimCardMother> SimCardMotherBoardsList
        {
            get
            {
                lock (moSimCardsSync)
                {
                    return new List<SimCards.SimCardMother>(mlSimCardMotherBoards);
                }
            }
        }
        #endregion

        #region Class constructors
        /// <summary>
        /// Both constructors pass everything to the base; this one also passes on the X-Plane
        /// connector.
        /// </summary>
        public SimMod_SCEth(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, XPlaneConnector oXPConnector, SimDefinitions.ModLoc iLoc = 0) : base(oCylaRix, iSimMod, oCfgMod, sRef, oXPConnector, iLoc)
        {

        }

        public SimMod_SCEth(CylaRix oCylaRix, SimDefinitions.Aircraft iSimMod, EthModCfg oCfgMod, string sRef, SimDefinitions.ModLoc iLoc = 0) : base(oCylaRix, iSimMod, oCfgMod, sRef, iLoc)
        {

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Acts once: a repeated call returns before reaching base.Dispose. Boards are only removed
        /// from the list, not disposed, and the wire schedule is disposed before the base chain
        /// runs.
        /// </summary>
        public override void Dispose()
        {
            lock (moSimCardsSync)
            {
                if (mbScEthDisposed)
                    return;

                mbScEthDisposed = true;
                mlSimCardMotherBoards.Clear();
            }

            moWireSchedule?.Dispose();
            moWireSchedule = null;
            base.Dispose();
        }
        #endregion

        #region SerDef methods

        /// <summary>
        /// Disposes the current wiring schedule and keeps oWireSchedule in its place.
        /// </summary>
        protected void ReplaceWireSchedule(WireSchedule oWireSchedule)
        {
            moWireSchedule?.Dispose();
            moWireSchedule = oWireSchedule;
        }

        //In order to transfer in the form of reference
        public void AddSimCardMotherBoard(ref SimCards.SimCardMother oSC) //Called in CylaRix
        {
            //*** Usually called from CylaRix just after being created, but it must not be null or empty ***
            AddSimCardMotherBoard(oSC);
        }

        //Normal version
        public void AddSimCardMotherBoard(SimCards.SimCardMother oSC) //Called in CylaRix
        {
            if (oSC == null)
                return;

            lock (moSimCardsSync)
            {
                if (mbScEthDisposed)
                    return;

                // A board matches when it is the same object or has the same non-empty Den, and a
                // match is replaced in place so it keeps its index for
                // FindSimCardMotherBoard(int). Example: list [X with Den M1]; adding Y with Den M1
                // leaves [Y], while a board with an empty Den is appended unless that same object
                // is already listed.
                int iIndex = mlSimCardMotherBoards.FindIndex(item => item != null && (ReferenceEquals(item, oSC) || (!string.IsNullOrEmpty(item.Den) && item.Den == oSC.Den)));
                if (iIndex < 0)
                {
                    mlSimCardMotherBoards.Add(oSC);
                    return;
                }

                if (!ReferenceEquals(mlSimCardMotherBoards[iIndex], oSC))
                    mlSimCardMotherBoards[iIndex] = oSC;
            }
        }

        public SimCards.SimCardMother FindSimCardMotherBoard(SimDefinitions.SimCardBoardID iID)
        {
            lock (moSimCardsSync)
            {
                return mlSimCardMotherBoards.Find(item => item != null && item.ID == iID);
            }
        }

        /// <summary>
        /// An index out of range gives null; the default 0 is the first board added.
        /// </summary>
        public SimCards.SimCardMother FindSimCardMotherBoard(int iIndex = 0)
        {
            lock (moSimCardsSync)
            {
                if (iIndex < 0 || iIndex >= mlSimCardMotherBoards.Count)
                    return null;

                return mlSimCardMotherBoards[iIndex];
            }
        }

        /// <summary>
        /// Null when no board sits at iIndex.
        /// </summary>
        public SimCards.SimCardDaughter FindSimCardDaughterBoard(int iIndex, SimDefinitions.SimCardBoardID iID)
        {
            return FindSimCardMotherBoard(iIndex)?.FindDaughter(iID);
        }

        public SimCards.SimCardMother FindSimCardMotherBoard(string sMotherDen)
        {
            if (string.IsNullOrEmpty(sMotherDen))
                return null;

            lock (moSimCardsSync)
            {
                // Den is compared with ==, an exact, case-sensitive match.
                return mlSimCardMotherBoards.Find(item => item != null && item.Den == sMotherDen);
            }
        }
        #endregion

        #region XP Server Methods
        public virtual void ManageSimCardAnalogInputXP()
        {

        }
        #endregion

        #region FS Server Methods
        public virtual void ManageSimCardAnalogInputFS2020()
        {

        }

        /// <summary>
        /// Sends the analog inputs once, when the simulator is ready; panels with pots override it.
        /// </summary>
        public virtual void SynchronizeAnalogInputsFS2020()
        {
        }
        #endregion
    }
}
