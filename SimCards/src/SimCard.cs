/*
 * Models a simulated board card that talks over UDP, holding identity and network settings, a
 * connector list, and helpers that build fixed-layout telegrams and send them through a UdpClient
 * to a stored endpoint. Derived cards must fill BoardConnectorsList and set moListener and
 * moGroupEp before Send is called, since both Send overloads use them directly. The connector and
 * pin lookups return null here and are overridden by derived cards, while FindIOPin searches the
 * list itself.
 */
using SimDefinitions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SimCards
{
    public abstract class SimCard : IDisposable
    {
        // members
        public string Den { get; set; }

        // full device denomination
        public string FullDen { get; set; }
        public string Owner { get; set; }
        public GartevoSim GartevoSimulator { get; set; }
        public string Firmware { get; set; }
        public SimCardBoardID ID { get; set; }
        public bool Enabled { get; }
        public bool ShowMessInConsole { get; set; }
        public int LastInput { get; set; }
        public int LastOutput { get; }
        public int HostPort { get; set; }
        public IPAddress MotherBoardIP { get; set; }

        /// <summary>
        /// Both Send overloads use this client and endpoint; daughter cards copy these references
        /// from their mother, so they all send through one client.
        /// </summary>
        public UdpClient moListener { get; set; }
        public IPEndPoint moGroupEp { get; set; }  // groupCast

        // list of connectors
        protected List<BoardConnector> BoardConnectorsList;

        private bool disposedValue = false;

        // constructors
        protected SimCard()
        {
            // Get-only properties such as Enabled and LastOutput can be assigned only here;
            // GartevoSimulator starts as TYPE_ALL until a derived card changes it.
            Enabled = true;
            LastInput = 0;
            LastOutput = 0;
            HostPort = 0;
            GartevoSimulator = GartevoSim.TYPE_ALL;
        }

        // Dispose() calls Dispose(true)

        protected virtual void Dispose(bool disposing)
        {
            // The flag keeps the connector list from being cleared more than once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    BoardConnectorsList.Clear();  
                }
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // virtual methods
        virtual public string GetIP()
        {
            // MotherBoardIP must be set before this is called, because ToString is called on it
            // directly.
            return MotherBoardIP.ToString();
        }

        // methods
        static protected string PrintBytes(byte[] byteArray)
        {
            // Produces array-literal text, e.g. {1, 2, 255} gives "new byte[] { 1, 2, 255 }"; an
            // empty array gives the prefix followed directly by " }".
            StringBuilder builder = new StringBuilder("new byte[] { ");
            for (int i = 0; i < byteArray.Length; i++)
            {
                var b = byteArray[i];
                builder.Append(b);
                if (i < byteArray.Length - 1) builder.Append(", ");
            }
            builder.Append(" }");
            return builder.ToString();
        }

        protected bool CompareBitArrays(BitArray input1, BitArray input2)
        {
            // A null second array or a length mismatch counts as unequal before any bit is
            // compared.
            if (input2 == null) return false;
            if (input1.Length != input2.Length) return false;

            // Xor changes the BitArray it is called on, so a copy keeps input1 unchanged; any set
            // bit means a difference, e.g. 101 against 100 gives 001 and returns false.
            BitArray result = new BitArray(input1);
            result = result.Xor(input2);
            if (result.Cast<bool>().Contains(true)) return false;
            return true;
        }

        protected int Send(string sData)
        {
            int iRet = 0;

            try
            {
                // Sends a message using this instance's Socket.
                byte[] sendBytes = Encoding.ASCII.GetBytes(sData);
                // Encoding.ASCII turns non-ASCII characters into '?'; the result is the byte count
                // the UdpClient reports as sent.
                iRet = moListener.Send(sendBytes, sendBytes.Length, moGroupEp);
            }
            catch (SocketException se)
            {
                // The error is written to the console and then passed on, so the caller still sees
                // it.
                System.Console.WriteLine(se.ToString());
                throw se;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                throw e;
            }

            return iRet;
        }

        [Obsolete]
        protected int Send(byte[] sendBytes)
        {
            int iRet = 0;

            // Nothing is sent and 0 is returned while the Address value of MotherBoardIP is 0.
            try
            {
                // Sends a message using this instance's Socket.
                if (MotherBoardIP.Address != 0)
                {
                    iRet = moListener.Send(sendBytes, sendBytes.Length, moGroupEp);
                }
            }
            catch (SocketException se)
            {
                System.Console.WriteLine(se.ToString());
                throw se;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                throw e;
            }

            return iRet;
        }

        /// <summary>
        /// Builds a 28-byte telegram to this board: header, board ID, kind, payload (at most 10
        /// bytes) from byte 4 and footer.
        /// </summary>
        protected byte[] CreateTel(OutType iOutsType, byte[] aPayload)
        {
            // Bytes 2 and 3 are written after the head is copied, so they replace whatever the
            // head holds there; the footer is copied last from byte 14, so any payload bytes from
            // there on are overwritten.
            byte[] aBytes = new byte[ConsS.TEL_LENGTH];
            ConsS.SCTEL_HEAD.CopyTo(aBytes, 0);
            aBytes[2] = (byte)ID;
            aBytes[3] = (byte)iOutsType;
            aPayload.CopyTo(aBytes, 4);
            ConsS.SCTEL_FOOT.CopyTo(aBytes, 14);
            return aBytes;
        }

        // Get display nr 1 - 8

        protected int GetDispNr(int iDisplay)
        {
            // With 8 displays per group, display 9 is in group 2 and gives 9 - 8 = 1, and display
            // 16 is in group 2 and gives 8.
            byte iGroup = GetGroup(iDisplay);
            return iDisplay - (iGroup - 1) * 8;
        }

        protected byte GetGroup(int iDisplay)
        {
            // Integer division counts whole groups below; exact multiples 8 to 32 keep that count
            // and other values add 1, e.g. 5 gives 1, 8 gives 1, 9 gives 2. Convert.ToByte throws
            // OverflowException above 255.
            int iDisplayGroup = Convert.ToInt32(iDisplay / 8);
            switch (iDisplay)
            {
                case 8:
                case 16:
                case 24:
                case 32:
                    break;
                default:
                    iDisplayGroup++;
                    break;
            }
            return Convert.ToByte(iDisplayGroup);
        }

        // method for finding connectors inside/through are-connectors

        // Mother board interface
        virtual public BoardConnector FindConnector(BoardConnID iConnID) { return null; }

        // Pcb assembly interface
        virtual public BoardConnector FindConnector(string sDen) { return null; }

        // Mother board interface
        virtual public BoardPin FindPin(BoardConnID iConnID, byte iPinNo) { return null; }

        // Pcb assembly interface
        virtual public BoardPin FindIOPin(byte iIOPinNo, string sConnSubDen)
        {
            BoardPin oPin = null;

            // extract connectors whose names contain the connector subdenomination
            List<BoardConnector> oConnectors = BoardConnectorsList.FindAll(item => item.Den.Contains(sConnSubDen));

            // look for io pin no. on each of the connectors 
            foreach (BoardConnector oConnector in oConnectors)
            {
                // Connectors are matched by substring of Den, and the first one in list order that
                // holds the IO pin wins; null comes back when none does.
                oPin = oConnector.FindPinByIOPin(iIOPinNo);
                if (oPin != null)
                    return oPin;
            }

            return oPin;
        }

        virtual public bool Close()
        {
            return true;
        }
    }
}
