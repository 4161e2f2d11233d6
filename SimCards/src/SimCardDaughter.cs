/*
 * Base for cards that hang off a mother card: the constructor copies the mother's owner, port,
 * simulator type and IP, and reuses its UdpClient and endpoint, so daughter telegrams leave
 * through the mother's socket. Connector and pin lookups search the daughter's own list, which
 * starts empty, and GetIP asks the mother each time.
 */
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections.Generic;

namespace SimCards
{
    public abstract class SimCardDaughter : SimCard
    {
        protected SimCardMother moSCMother;

        public event EventHandler<FsLogEventArgs> LogMessage;

        public SimCardDaughter(SimCardMother oSC)
        {
            moSCMother = oSC;
            Owner = oSC.Owner;
            HostPort = oSC.HostPort;
            GartevoSimulator = oSC.GartevoSimulator;
            BoardConnectorsList = new List<BoardConnector>();
            MotherBoardIP = oSC.MotherBoardIP;
            moListener = oSC.moListener;
            moGroupEp = oSC.moGroupEp;
        }
        /// <summary>
        /// Names the daughter after its mother, "<mother>-<name>", so that SimCardsMger.Find
        /// reaches it through the mother.
        /// </summary>
        protected void SetDen(SimCardBoardID iID, string sName)
        {
            ID = iID;
            // For example, a mother with Den "MB" and the name "IO" gives "MB-IO"; FullDen is
            // built the same way.
            Den = moSCMother.Den + "-" + sName;
            FullDen = moSCMother.FullDen + "-" + sName;
        }

        protected void OnLogMessage(object sender, FsLogEventArgs e)
        {
            // Nothing happens when no handler is attached, and the sender is passed through
            // unchanged.
            LogMessage?.Invoke(sender, e);
        }

        // GETTERS

        // return motherboard simcard instance
        public SimCardMother GetMotherBoard { get { return moSCMother; } }
        public override string GetIP()
        {
            return moSCMother.GetIP();
        }

        // REDEFINITIONS

        // Daughter Board interface
        public override BoardConnector FindConnector(BoardConnID iConnID)
        {
            return BoardConnectorsList.Find(item => item.ID == iConnID);
        }

        // Pcb assembly interface
        public override BoardConnector FindConnector(string sDen)
        {
            return BoardConnectorsList.Find(item => item.Den == sDen);
        }

        public override BoardPin FindPin(BoardConnID iConnID, byte iPinNo)
        {
            // Returns null when no connector has the ID, otherwise whatever that connector's
            // FindPin returns.
            return BoardConnectorsList.Find(item => item.ID == iConnID)?.FindPin(iPinNo);
        }
    }
}
